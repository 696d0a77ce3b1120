/*
 * Services behind the shared lookups (areas, brands, dealers, employees by position, value lists),
 * plus cache administration, screen-open logging, member and credit-card payment, and query-period
 * settings. Most methods pass the parameter dictionary to a data-access object and wrap tables
 * with ServiceHelper. CompLoadService fans one request out to the area, brand, lookup and dealer
 * services, choosing each by its key name. CacheManageService keeps a fixed map from category name
 * to cache key and refresh action. RefreshCategoryData runs the action, records the time through
 * DCacheRefresh, then rebuilds the category table and stores it under CacheDataManage. Multi-row
 * writes go through ServiceHelper.InTransaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using EVRILIO.DataAccess.Common;
using EVRILIO.DataAccess.Common.BaseData;
using EVRILIO.DataAccess.Common.DC;
using EVRILIO.DataAccess.Common.Finance;
using EVRILIO.DataAccess.Common.OrgManage;
using EVRILIO.Interface.Common;
using EVRILIO.Tools;

namespace EVRILIO.Service.Common
{
    /// <summary>省、市、小区</summary>
    public class AreaInfoService : IAreaInfo
    {
        /// <summary>
        /// Areas are read through the organization data-access class; that same class also serves
        /// the big-area list used by BrandInfoService.
        /// </summary>
        private readonly DOrganizationMgr da = new DOrganizationMgr();

        /// <summary>
        /// The province query gets a fresh empty dictionary, so it has no filter; the city and
        /// small-area queries pass the caller's dictionary through ServiceHelper.WithUniqueFlag.
        /// </summary>
        public DataTable GetProvinceInfo() { return da.GetProvinceList(EVRILIO.Tools.UIHelper.DictionaryNew.CreateStringDictionary()); }
        public DataTable GetCityInfo(IDictionary<string, string> dic) { return da.GetCityList(ServiceHelper.WithUniqueFlag(dic)); }
        public DataTable GetSinAreaInfo(IDictionary<string, string> dic) { return da.GetALLSmallAreaList(ServiceHelper.WithUniqueFlag(dic)); }

        /// <summary>"Province"、"BigArea" 为 "1" 时分别取省份、大区，结果放在同名键下</summary>
        public IDictionary<string, object> GetAreaInfo(IDictionary<string, string> dic)
        {
            IDictionary<string, object> result = ServiceHelper.Flag(true, "查询成功！");
            // A key is only added when its flag is "1", so callers must check whether Province or
            // BigArea is present before reading it.
            if (dic.SafeGet("Province") == "1") result["Province"] = da.GetProvinceList(EVRILIO.Tools.UIHelper.DictionaryNew.CreateStringDictionary());
            // 大区按组织树（TREE_TYPE）取：专营店挂在该树上的大区
            if (dic.SafeGet("BigArea") == "1") result["BigArea"] = new DLookupHelper().QueryLookupBySql("SELECT DISTINCT BIG_AREA_ID, BIG_AREA_NAME, CAR_BRAND_CODE, TREE_TYPE FROM V_CYVATRA_DLR_ORG_INFO WHERE BIG_AREA_ID IS NOT NULL ORDER BY CAR_BRAND_CODE, BIG_AREA_ID");
            return result;
        }
    }

    /// <summary>品牌、大区</summary>
    public class BrandInfoService : IBrandInfo
    {
        /// <summary>
        /// Nothing is cached at this level: each call runs the brand query again.
        /// </summary>
        public IDictionary<string, object> GetBrandInfo() { return GetBrandInfoFromDB(); }

        /// <summary>有效品牌，及查询用时（毫秒）</summary>
        public IDictionary<string, object> GetBrandInfoFromDB()
        {
            // The watch starts before the query, so lastTime covers both the query and the filling
            // of the table.
            Stopwatch watch = Stopwatch.StartNew();
            DataTable dt = new DLookupHelper().QueryLookupBySql("SELECT CAR_BRAND_CODE, CAR_BRAND_CN, CAR_BRAND_EN FROM T_MDM_CAR_BRAND WHERE IS_ENABLE = '1' ORDER BY CAR_BRAND_CODE");
            IDictionary<string, object> result = ServiceHelper.Flag(true, "查询成功！");
            result["dt"] = dt;
            result["lastTime"] = watch.ElapsedMilliseconds;
            return result;
        }

        /// <summary>
        /// Unlike AreaInfoService.GetAreaInfo, this returns the big-area list wrapped by
        /// ServiceHelper.Table, filtered by the caller's dictionary.
        /// </summary>
        public IDictionary<string, object> GetAreaInfo(IDictionary<string, string> dic) { return ServiceHelper.Table(new DOrganizationMgr().GetALLBigAreaList(dic)); }
    }

    /// <summary>专营店</summary>
    public class DealerInfoService : IDealerInfo
    {
        private readonly DDealerInfo da = new DDealerInfo();

        /// <summary>界面传 BrandCode、TREE_TYPE、IS_ENABLE、DLRName、DLRCODE、ProvinceID、BigAreaID，要全称、地址、负责人：数据层 GetAreaDealerInfo</summary>
        public DataTable GetDealerInfo(IDictionary<string, string> dic) { return GetDealerInfoFromDB(dic); }
        /// <summary>
        /// GetDealerInfo and GetMutiBrandDealerInfo both end up in GetAreaDealerInfo; the
        /// object-valued dictionary is converted to strings first.
        /// </summary>
        public DataTable GetDealerInfoFromDB(IDictionary<string, string> dic) { return da.GetAreaDealerInfo(dic); }
        /// <summary>按大区选择：界面传 BrandCode、TREE_TYPE、ORG_TYPE、IS_ENABLE，要大区、小区：数据层 GetAreaDealerInfo</summary>
        public DataTable GetMutiBrandDealerInfo(IDictionary<string, object> dic) { return da.GetAreaDealerInfo(dic.ToStringDict()); }
        /// <summary>
        /// Province-level dealer lists come from two separate data-access queries, one taking
        /// string parameters and one taking object parameters.
        /// </summary>
        public DataTable GetProvinceDealer(IDictionary<string, string> dic) { return da.GetProvinceDealer(dic); }
        public DataTable GetProvinceDealerInfo(IDictionary<string, object> dic) { return da.QueryDealerInfo(dic); }
    }

    /// <summary>按岗位选员工：界面传 DLR_ID、POSITION_CODE，按专营店（dlr_id、dlr_name）列员工（emp_id、emp_name、dept_id）</summary>
    public class EmployeeInfoService : IEmployeeInfo
    {
        public DataTable GetEmployeeRole(IDictionary<string, string> dic)
        {
            // The query is reused from the sale-order data-access class.
            DataTable dt = new EVRILIO.DataAccess.Vehicle.Bill.DSaleOrder().QueryEMPByPosition(dic);
            // The column is renamed in place on the returned table so the screen can read
            // DLR_NAME. If DLR_SHORT_NAME is absent, Columns[...] returns null and this line
            // throws.
            dt.Columns["DLR_SHORT_NAME"].ColumnName = "DLR_NAME";
            return dt;
        }
    }

    /// <summary>下拉值</summary>
    public class LookupValueService : ILookupValue
    {
        private readonly DLookupValue da = new DLookupValue();

        /// <summary>
        /// Both type-list methods call the same da.QueryTypeList(); no separate cache path is taken
        /// here.
        /// </summary>
        public DataTable GetValueTypeListFromCache() { return da.QueryTypeList(); }
        public DataTable GetValueTypeListFromDB() { return da.QueryTypeList(); }
        public DataTable QuerySingleValueList(string typeCode) { return da.QuerySingleValueList(typeCode); }
        public DataTable QuerySingleValueListFromDB(string typeCode) { return da.QuerySingleValueListFromDB(typeCode); }
        public IDictionary<string, object> QueryValueList(List<string> typeCodeList) { return da.QueryValueList(typeCodeList); }
    }

    /// <summary>主数据下拉值</summary>
    public class MDMLookupValueService : IMDMLookupValue
    {
        private readonly DMDMLookupValue da = new DMDMLookupValue();

        public DataTable QuerySingleValueList(string typeCode) { return da.QuerySingleValueList(typeCode); }
        public DataTable QuerySingleValueListFromDB(string typeCode) { return da.QuerySingleValueListFromDB(typeCode); }
        public DataTable QueryTypeListFromDB() { return da.QueryTypeListFromDB(); }
    }

    /// <summary>缓存测试：按键名一次取多项基础数据</summary>
    public class CompLoadService : ICompLoad
    {
        /// <summary>
        /// Each key in dic selects a query, and the result holds that table under the same key,
        /// next to the success flag. Area, city, small-area and dealer keys take a string
        /// dictionary as their value. Single-value keys use the value's ToString() as the type
        /// code, so a null value there throws. Keys that match no case are skipped silently.
        /// </summary>
        public IDictionary<string, object> LoadCompData(IDictionary<string, object> dic)
        {
            IDictionary<string, object> result = ServiceHelper.Flag(true, "查询成功！");
            LookupValueService lookup = new LookupValueService();
            MDMLookupValueService mdm = new MDMLookupValueService();
            AreaInfoService area = new AreaInfoService();
            DealerInfoService dealer = new DealerInfoService();
            foreach (KeyValuePair<string, object> pair in dic)
            {
                // For any value that is not a string dictionary, "as" gives null and an empty
                // dictionary is used instead. For example, a string value under GetCityInfo runs
                // the city query with no caller filter.
                IDictionary<string, string> arg = pair.Value as IDictionary<string, string> ?? new Dictionary<string, string>();
                switch (pair.Key)
                {
                    case "GetProvinceInfo": case "GetProvinceInfoFromDB": result[pair.Key] = area.GetProvinceInfo(); break;
                    // A new BrandInfoService hits the database, and only its "dt" table is kept.
                    case "GetBrandInfo": case "GetBrandInfoFromDB": result[pair.Key] = new BrandInfoService().GetBrandInfoFromDB()["dt"]; break;
                    case "GetValueTypeListFromCache": case "GetValueTypeListFromDB": result[pair.Key] = lookup.GetValueTypeListFromDB(); break;
                    case "QueryTypeListFromCache": case "QueryTypeListFromDB": result[pair.Key] = mdm.QueryTypeListFromDB(); break;
                    case "GetCityInfo": case "GetCityInfoFromDB": result[pair.Key] = area.GetCityInfo(arg); break;
                    // The key GetAreaInfoFromDB maps to the small-area query, not to
                    // AreaInfoService.GetAreaInfo.
                    case "GetSinAreaInfo": case "GetAreaInfoFromDB": result[pair.Key] = area.GetSinAreaInfo(arg); break;
                    case "GetDealerInfo": case "GetDealerInfoFromDB": result[pair.Key] = dealer.GetDealerInfoFromDB(arg); break;
                    case "QuerySingleValueList": result[pair.Key] = lookup.QuerySingleValueList(pair.Value.ToString()); break;
                    // A new DLookupValue is used here instead of the lookup service, but it makes
                    // the same data-access call as lookup.QuerySingleValueListFromDB.
                    case "QuerySingleValueListFromDB": result[pair.Key] = new DLookupValue().QuerySingleValueListFromDB(pair.Value.ToString()); break;
                    case "MQuerySingleValueList": result[pair.Key] = mdm.QuerySingleValueList(pair.Value.ToString()); break;
                    case "MQuerySingleValueListFromDB": result[pair.Key] = mdm.QuerySingleValueListFromDB(pair.Value.ToString()); break;
                }
            }
            return result;
        }
    }

    /// <summary>刷新周期（缓存管理）</summary>
    public class CacheManageService : ICacheManage
    {
        /// <summary>
        /// The refresh-period settings are handled by CacheManage, and the refresh-time records by
        /// DCacheRefresh.
        /// </summary>
        private readonly CacheManage da = new CacheManage();

        public DataTable QueryPeriod() { return da.QueryPeriod(); }
        public int SavePeriod(IDictionary<string, object> dicInfo) { return da.SavePeriod(dicInfo); }
        private readonly DCacheRefresh daRefresh = new DCacheRefresh();

        /// <summary>程序缓存的类别：名称、缓存键、刷新方法</summary>
        private static readonly Dictionary<string, KeyValuePair<string, Action>> Categories = new Dictionary<string, KeyValuePair<string, Action>>
        {
            { "品牌信息", new KeyValuePair<string, Action>(EVRILIO.CacheData.CacheTypeHead.BrandInfo, () => { new EVRILIO.Caching.CacheClient().Remove(EVRILIO.CacheData.CacheTypeHead.BrandInfo); EVRILIO.CacheData.COMMON.Brand.GetBrandInfo(); }) },
            { "地区信息", new KeyValuePair<string, Action>("ProvinceInfo", () => { EVRILIO.CacheData.COMMON.CountryArea.RefreshProvinceInfo(); EVRILIO.CacheData.COMMON.CountryArea.RefreshCityInfo(); EVRILIO.CacheData.COMMON.CountryArea.RefreshCommunityInfo(); }) },
        };

        /// <summary>缓存类别：TYPE_NAME、TYPE_VALUE（缓存键）、UPDATE_TIME（上次刷新时间）</summary>
        public DataTable GetCategory()
        {
            // Each record carries TYPE_NAME and UPDATE_TIME. Records whose names are not in
            // Categories are ignored.
            DataTable records = GetRefreshRecord();
            DataTable dt = new DataTable();
            dt.Columns.Add("TYPE_NAME");
            dt.Columns.Add("TYPE_VALUE");
            dt.Columns.Add("UPDATE_TIME");
            foreach (KeyValuePair<string, KeyValuePair<string, Action>> category in Categories)
            {
                // The category name is spliced into the filter expression, and the first matching
                // record supplies the time.
                DataRow[] rows = records.Select("TYPE_NAME = '" + category.Key + "'");
                // For example, if 品牌信息 has never been refreshed, its row holds the name, its cache
                // key and DBNull as the time.
                dt.Rows.Add(category.Key, category.Value.Key, rows.Length > 0 ? rows[0]["UPDATE_TIME"] : DBNull.Value);
            }
            return dt;
        }

        public IDictionary<string, string> GetTraceFlag()
        {
            IDictionary<string, string> result = new Dictionary<string, string>();
            // The trace setting is read once for the flag and again for the text.
            result["TRACE_FLAG"] = DBHelper.GetTraceConfig() ? "1" : "0";
            result["TRACE_TXT"] = DBHelper.GetTraceConfig() ? "跟踪已开启" : "跟踪未开启";
            return result;
        }

        public DataTable GetRefreshRecord() { return daRefresh.GetRefreshRecord(); }

        /// <summary>类别缓存着的表（未缓存时先刷新）</summary>
        public DataTable GetCacheData(string categoryName)
        {
            // An unknown category name throws KeyNotFoundException.
            KeyValuePair<string, Action> category = Categories[categoryName];
            // A cached value that is not a DataTable is treated the same as a missing one.
            DataTable dt = new EVRILIO.Caching.CacheClient().Get(category.Key) as DataTable;
            if (dt == null)
            {
                // Runs the category's refresh action and then reads the key again. For 地区信息 the
                // key is ProvinceInfo, so the table returned is the province one, even though the
                // action also refreshes cities and communities.
                category.Value();
                // A direct cast: if the key still holds something other than a DataTable, this
                // throws InvalidCastException; if it holds nothing, null is returned.
                dt = (DataTable)new EVRILIO.Caching.CacheClient().Get(category.Key);
            }
            return dt;
        }

        /// <summary>memcached 服务器的 stats：NAME、VALUE</summary>
        public DataTable GetServerStatus()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("NAME");
            dt.Columns.Add("VALUE");
            // Each statistic from the default memcached cache becomes one NAME/VALUE row.
            foreach (KeyValuePair<string, string> stat in VELTALIX.TEC.Framework.Component.Cache.MemcachedCache.Default.Stats())
                dt.Rows.Add(stat.Key, stat.Value);
            return dt;
        }

        /// <summary>重新读入类别的缓存，并记下刷新时间；缓存的类别（缓存查看读的 CacheDataManage）随之更新</summary>
        public void RefreshCategoryData(string categoryName)
        {
            // The order matters. The refresh runs first, the time is recorded next, and
            // GetCategory runs last so that it reads the new record, letting the stored
            // CacheDataManage table show the new UPDATE_TIME.
            Categories[categoryName].Value();
            daRefresh.WriteRefreshRecord(categoryName);
            new EVRILIO.Caching.CacheClient().Set("CacheDataManage", GetCategory());
        }
    }

    /// <summary>进入功能页面的记录</summary>
    public class MDS_BaseFormService : IMDS_BaseForm
    {
        public IDictionary<string, string> RecordUserAction(IDictionary<string, object> dic)
        {
            int rows = new DOperLog().WriteCocOpenScreenLog(dic.ToStringDict());
            IDictionary<string, string> result = new Dictionary<string, string>();
            // "1" means the open-screen log wrote at least one row; otherwise the value is "0".
            result[MessageType.消息返回标记] = rows > 0 ? "1" : "0";
            return result;
        }
    }

    /// <summary>会员与信用卡支付</summary>
    public class MemberHelperService : IMemberHelperService
    {
        private readonly DMemberHelperService da = new DMemberHelperService();
        /// <summary>
        /// Waiting bills and scene info come from the point-change data-access class; member and
        /// credit-card data come from the other one.
        /// </summary>
        private readonly DMemberPointChange daPoint = new DMemberPointChange();

        public IDictionary<string, object> QueryMemberInfo(IDictionary<string, string> dic) { return ServiceHelper.Table(da.QueryMemberInfo(dic)); }
        public IDictionary<string, object> QueryCreditCard(IDictionary<string, string> dic) { return ServiceHelper.Table(da.QueryCreditCard(dic)); }
        public DataTable GetSceneInfo(IDictionary<string, string> dic) { return daPoint.GetSceneInfo(dic); }
        public IDictionary<string, object> QueryMaintainGroupFlag(IDictionary<string, string> dic) { return ServiceHelper.Table(da.QueryMaintainGroupFlag(dic)); }

        public IDictionary<string, object> UpdateWaitBill(IDictionary<string, string> dic)
        {
            // The waiting-bill update runs inside a transaction, and its row count feeds Saved.
            return ServiceHelper.Saved(ServiceHelper.InTransaction(tran => daPoint.UpdateWaitBill(dic, tran)));
        }

        public IDictionary<string, object> AddCreditConsume(IDictionary<string, object> dic)
        {
            // One string dictionary is shared by the delete and every insert; the card fields are
            // overwritten in it for each row.
            IDictionary<string, string> param = dic.ToStringDict();
            return ServiceHelper.Saved(ServiceHelper.InTransaction(tran =>
            {
                // Existing consumption rows are deleted first, on the same transaction as the
                // inserts, so the saved set becomes exactly the rows in the table.
                da.DeleteCreditConsume(tran, param);
                int rows = 0;
                // 信用卡消费：每张卡一行（BANK_CODE, CARD_NAME, CARD_DEGREE_NAME, CONSUME_AMOUNT）
                foreach (DataRow card in ((DataTable)dic["信用卡消费"]).Rows)
                {
                    // Only the four CREDIT/CONSUME keys change per card; every other key from dic
                    // stays the same on each insert.
                    param["CREDIT_CODE"] = card["BANK_CODE"].ToString();
                    param["CREDIT_NAME"] = card["CARD_NAME"].ToString();
                    param["CREDIT_DGREE"] = card["CARD_DEGREE_NAME"].ToString();
                    param["CONSUME_AMOUNT"] = card["CONSUME_AMOUNT"].ToString();
                    // The total is the sum of the insert counts. An empty card table leaves only
                    // the delete, and the count is 0.
                    rows += da.InsertCreditConsume(tran, param);
                }
                return rows;
            }));
        }

        /// <summary>PASS 以会员密码密钥（设置 DcrmDesKey）DES 加密，与 DCRM 的 PAY_PASSWORD 相比</summary>
        public string DES_Encrypt(IDictionary<string, string> dic)
        {
            VELTALIX.TEC.Framework.Component.Security.Secret secret = new VELTALIX.TEC.Framework.Component.Security.Secret();
            secret.Password = System.Configuration.ConfigurationManager.AppSettings["DcrmDesKey"];
            // A missing PASS key throws KeyNotFoundException. The result is the encrypted string,
            // not a comparison.
            return secret.EncryptDES(dic["PASS"]);
        }
        public IDictionary<string, object> GetWaitBillInfo(IDictionary<string, string> dic) { return ServiceHelper.Table(daPoint.GetWaitBill(dic)); }
        /// <summary>
        /// Each call builds a new web-service client with the URL read at that moment.
        /// </summary>
        public IDictionary<string, object> GetWsMemberPointDetail(IDictionary<string, string> dic) { return Dcrm().GetMemberPointDetail(dic); }
        /// <summary>
        /// The points request is the table stored under 获取积分.
        /// </summary>
        public string Get_WS_Point(IDictionary<string, object> dic) { return Dcrm().Get_Point((DataTable)dic["获取积分"]); }

        /// <summary>专营店有启用的会员卡级别即为会员网点</summary>
        public bool IsMemberDLR(IDictionary<string, string> dic) { return da.QueryCardDegreeInfo(dic).Rows.Count > 0; }

        /// <summary>DCRM 会员服务，地址为设置 DcrmWebServiceUrl</summary>
        private static EVRILIO.Tools.Interface.DcrmWebService Dcrm() { return new EVRILIO.Tools.Interface.DcrmWebService(System.Configuration.ConfigurationManager.AppSettings["DcrmWebServiceUrl"]); }
    }

    /// <summary>查询期限配置</summary>
    public class ReadConfigSetService : IReadConfigSet
    {
        private readonly DReadConfigSet da = new DReadConfigSet();

        public IDictionary<string, object> QueryDBReadConfig(IDictionary<string, string> dic)
        {
            // FLAG is set to "1" after wrapping, whatever rows the query returned.
            IDictionary<string, object> result = ServiceHelper.Table(da.QueryDBReadConfig(dic));
            result["FLAG"] = "1";
            return result;
        }

        public IDictionary<string, object> InsertDBReadConfig(IDictionary<string, string> dic)
        {
            // The duplicate check runs only on insert. Updates do not check for a menu that is
            // already configured.
            if (da.QueryHasExistsMenu(dic))
            {
                return ServiceHelper.UserFlag(false, "该菜单已配置！");
            }
            return Flag(da.InsertDBReadConfig(dic), "保存");
        }

        public IDictionary<string, object> UpdateDBReadConfig(IDictionary<string, string> dic) { return Flag(da.UpdateDBReadConfig(dic), "保存"); }
        public IDictionary<string, object> DeleteDBReadConfig(IDictionary<string, string> dic) { return Flag(da.DeleteDBReadConfig(dic), "删除"); }
        public string GetServiceTime() { return da.GetServiceTime(); }
        public DataTable QueryMenu(IDictionary<string, string> dic) { return da.QueryMenuTable(dic); }

        private static IDictionary<string, object> Flag(int rows, string action)
        {
            // For example, rows 1 with "保存" gives true and 保存成功！, while rows 0 gives false and
            // 保存失败！.
            return ServiceHelper.UserFlag(rows > 0, rows > 0 ? action + "成功！" : action + "失败！");
        }
    }
}
