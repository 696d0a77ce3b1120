using System.Collections.Generic;
using System.Data;
using EVRILIO.Caching;
using EVRILIO.Tools;

namespace EVRILIO.CacheData.COMMON
{
    /// <summary>
    /// The lookup values (T_CYVATRA_LOOKUP_VALUE) of each type code, read once from the database
    /// and kept in the cache under CacheTypeHead.LookupType + code.
    /// </summary>
    public static class CYVATRALookupValue
    {
        /// <summary>The enabled values of the type (CODE, NAME ...), filtered and sorted as a DataTable.Select.</summary>
        public static DataTable GetSingleTypeValue(string typeCode, string filter, string sort)
        {
            DataTable values = Load(typeCode);
            if (string.IsNullOrEmpty(filter) && string.IsNullOrEmpty(sort))
                return values.Copy();
            DataTable result = values.Clone();
            foreach (DataRow row in values.Select(filter, sort))
                result.ImportRow(row);
            return result;
        }

        /// <summary>The values of each type, by type code.</summary>
        public static IDictionary<string, object> GetMutiTypeValue(List<string> typeCodes)
        {
            IDictionary<string, object> result = new Dictionary<string, object>();
            foreach (string typeCode in typeCodes)
                result[typeCode] = Load(typeCode).Copy();
            return result;
        }

        /// <summary>Whether <paramref name="valueCode"/> is an enabled value of the type.</summary>
        public static bool CheckValueList(string typeCode, string valueCode)
        {
            foreach (DataRow row in Load(typeCode).Rows)
            {
                if (row["CODE"].ToString() == valueCode)
                    return true;
            }
            return false;
        }

        private static DataTable Load(string typeCode)
        {
            CacheClient cache = new CacheClient();
            DataTable values = cache.Get(CacheTypeHead.LookupType + typeCode) as DataTable;
            if (values == null)
            {
                IDictionary<string, string> dic = new Dictionary<string, string>();
                dic["LOOKUP_TYPE_CODE"] = typeCode;
                values = DBVairable.QueryDataByVairable(@"SELECT LOOKUP_VALUE_CODE AS CODE, LOOKUP_VALUE_NAME AS NAME, LOOKUP_TYPE_CODE, ORDER_NO
  FROM T_CYVATRA_LOOKUP_VALUE
 WHERE LOOKUP_TYPE_CODE = :LOOKUP_TYPE_CODE
   AND IS_ENABLE = '1'
 ORDER BY ORDER_NO", dic, string.Empty);
                cache.Set(CacheTypeHead.LookupType + typeCode, values);
            }
            return values;
        }
    }

    /// <summary>The car brands (T_MDM_CAR_BRAND), kept in the cache under CacheTypeHead.BrandInfo.</summary>
    public static class Brand
    {
        public static DataTable GetBrandInfo()
        {
            CacheClient cache = new CacheClient();
            DataTable brands = cache.Get(CacheTypeHead.BrandInfo) as DataTable;
            if (brands == null)
            {
                brands = DBVairable.QueryDataByVairable(@"SELECT CAR_BRAND_CODE, CAR_BRAND_CN, CAR_BRAND_EN
  FROM T_MDM_CAR_BRAND
 WHERE IS_ENABLE = '1'
 ORDER BY CAR_BRAND_CODE", new Dictionary<string, string>(), string.Empty);
                cache.Set(CacheTypeHead.BrandInfo, brands);
            }
            return brands.Copy();
        }

        /// <summary>The brands whose codes are listed.</summary>
        public static DataTable GetBrandInfo(IList<string> brandCodes)
        {
            DataTable brands = GetBrandInfo();
            DataTable result = brands.Clone();
            foreach (DataRow row in brands.Rows)
            {
                if (brandCodes.Contains(row["CAR_BRAND_CODE"].ToString()))
                    result.ImportRow(row);
            }
            return result;
        }
    }

    /// <summary>The provinces, cities and counties (T_MDM_ORG_PROVINCE, _CITY, _COMMUNITY) kept in the cache.</summary>
    public static class CountryArea
    {
        public static void RefreshProvinceInfo()
        {
            Refresh("ProvinceInfo", "T_MDM_ORG_PROVINCE");
        }

        public static void RefreshCityInfo()
        {
            Refresh("CityInfo", "T_MDM_ORG_CITY");
        }

        public static void RefreshCommunityInfo()
        {
            Refresh("CommunityInfo", "T_MDM_ORG_COMMUNITY");
        }

        private static void Refresh(string key, string table)
        {
            new CacheClient().Set(key, DBVairable.QueryDataByVairable("SELECT * FROM " + table + " WHERE IS_ENABLE = '1'", new Dictionary<string, string>(), string.Empty));
        }
    }
}
