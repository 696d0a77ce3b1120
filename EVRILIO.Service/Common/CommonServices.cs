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
        private readonly DOrganizationMgr da = new DOrganizationMgr();

        public DataTable GetProvinceInfo() { return da.GetProvinceList(EVRILIO.Tools.UIHelper.DictionaryNew.CreateStringDictionary()); }
        public DataTable GetCityInfo(IDictionary<string, string> dic) { return da.GetCityList(dic); }
        public DataTable GetSinAreaInfo(IDictionary<string, string> dic) { return da.GetALLSmallAreaList(dic); }

        /// <summary>"Province"、"BigArea" 为 "1" 时分别取省份、大区，结果放在同名键下</summary>
        public IDictionary<string, object> GetAreaInfo(IDictionary<string, string> dic)
        {
            IDictionary<string, object> result = ServiceHelper.Flag(true, "查询成功！");
            if (dic.SafeGet("Province") == "1") result["Province"] = da.GetProvinceList(EVRILIO.Tools.UIHelper.DictionaryNew.CreateStringDictionary());
            if (dic.SafeGet("BigArea") == "1") result["BigArea"] = da.GetALLBigAreaList(EVRILIO.Tools.UIHelper.DictionaryNew.CreateStringDictionary());
            return result;
        }
    }

    /// <summary>品牌、大区</summary>
    public class BrandInfoService : IBrandInfo
    {
        public IDictionary<string, object> GetBrandInfo() { return GetBrandInfoFromDB(); }

        /// <summary>有效品牌，及查询用时（毫秒）</summary>
        public IDictionary<string, object> GetBrandInfoFromDB()
        {
            Stopwatch watch = Stopwatch.StartNew();
            DataTable dt = new DLookupHelper().QueryLookupBySql("SELECT CAR_BRAND_CODE, CAR_BRAND_CN FROM T_MDM_CAR_BRAND WHERE IS_ENABLE = '1' ORDER BY CAR_BRAND_CODE");
            IDictionary<string, object> result = ServiceHelper.Flag(true, "查询成功！");
            result["dt"] = dt;
            result["lastTime"] = watch.ElapsedMilliseconds;
            return result;
        }

        public IDictionary<string, object> GetAreaInfo(IDictionary<string, string> dic) { return ServiceHelper.Table(new DOrganizationMgr().GetALLBigAreaList(dic)); }
    }

    /// <summary>专营店</summary>
    public class DealerInfoService : IDealerInfo
    {
        private readonly DDealerInfo da = new DDealerInfo();

        public DataTable GetDealerInfo(IDictionary<string, string> dic) { return GetDealerInfoFromDB(dic); }
        public DataTable GetDealerInfoFromDB(IDictionary<string, string> dic) { return da.QueryDealerInfo(ToObject(dic)); }
        public DataTable GetMutiBrandDealerInfo(IDictionary<string, object> dic) { return da.QueryDealerInfo(dic); }
        public DataTable GetProvinceDealer(IDictionary<string, string> dic) { return da.GetProvinceDealer(dic); }
        public DataTable GetProvinceDealerInfo(IDictionary<string, object> dic) { return da.GetAreaDealerInfo(ServiceHelper.ToStringDict(dic)); }

        private static IDictionary<string, object> ToObject(IDictionary<string, string> dic)
        {
            IDictionary<string, object> result = new Dictionary<string, object>();
            foreach (KeyValuePair<string, string> pair in dic)
            {
                result[pair.Key] = pair.Value;
            }
            return result;
        }
    }

    /// <summary>员工角色</summary>
    public class EmployeeInfoService : IEmployeeInfo
    {
        public DataTable GetEmployeeRole(IDictionary<string, string> dic) { return new DEmployeeMgr().GetEmpRoleList(dic); }
    }

    /// <summary>下拉值</summary>
    public class LookupValueService : ILookupValue
    {
        private readonly DLookupValue da = new DLookupValue();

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
        public IDictionary<string, object> LoadCompData(IDictionary<string, object> dic)
        {
            IDictionary<string, object> result = ServiceHelper.Flag(true, "查询成功！");
            LookupValueService lookup = new LookupValueService();
            MDMLookupValueService mdm = new MDMLookupValueService();
            AreaInfoService area = new AreaInfoService();
            DealerInfoService dealer = new DealerInfoService();
            foreach (KeyValuePair<string, object> pair in dic)
            {
                IDictionary<string, string> arg = pair.Value as IDictionary<string, string> ?? new Dictionary<string, string>();
                switch (pair.Key)
                {
                    case "GetProvinceInfo": case "GetProvinceInfoFromDB": result[pair.Key] = area.GetProvinceInfo(); break;
                    case "GetBrandInfo": case "GetBrandInfoFromDB": result[pair.Key] = new BrandInfoService().GetBrandInfoFromDB()["dt"]; break;
                    case "GetValueTypeListFromCache": case "GetValueTypeListFromDB": result[pair.Key] = lookup.GetValueTypeListFromDB(); break;
                    case "QueryTypeListFromCache": case "QueryTypeListFromDB": result[pair.Key] = mdm.QueryTypeListFromDB(); break;
                    case "GetCityInfo": case "GetCityInfoFromDB": result[pair.Key] = area.GetCityInfo(arg); break;
                    case "GetSinAreaInfo": case "GetAreaInfoFromDB": result[pair.Key] = area.GetSinAreaInfo(arg); break;
                    case "GetDealerInfo": case "GetDealerInfoFromDB": result[pair.Key] = dealer.GetDealerInfoFromDB(arg); break;
                    case "QuerySingleValueList": result[pair.Key] = lookup.QuerySingleValueList(pair.Value.ToString()); break;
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
        private readonly CacheManage da = new CacheManage();

        public DataTable QueryPeriod() { return da.QueryPeriod(); }
        public int SavePeriod(IDictionary<string, object> dicInfo) { return da.SavePeriod(dicInfo); }
        public DataTable GetCategory() { return da.QueryPeriod().DefaultView.ToTable(true, "CATEGORY_NAME"); }

        public IDictionary<string, string> GetTraceFlag()
        {
            IDictionary<string, string> result = new Dictionary<string, string>();
            result["TRACE_FLAG"] = DBHelper.GetTraceConfig() ? "1" : "0";
            result["TRACE_TXT"] = DBHelper.GetTraceConfig() ? "跟踪已开启" : "跟踪未开启";
            return result;
        }

        public DataTable GetRefreshRecord() { throw new NotSupportedException("ICacheManage.GetRefreshRecord: 005 has no data access of this purpose"); }
        public DataTable GetCacheData(string categoryName) { throw new NotSupportedException("ICacheManage.GetCacheData: 005 has no data access of this purpose"); }
        public DataTable GetServerStatus() { throw new NotSupportedException("ICacheManage.GetServerStatus: 005 has no data access of this purpose"); }
        public void RefreshCategoryData(string categoryName) { throw new NotSupportedException("ICacheManage.RefreshCategoryData: 005 has no data access of this purpose"); }
    }

    /// <summary>进入功能页面的记录</summary>
    public class MDS_BaseFormService : IMDS_BaseForm
    {
        public IDictionary<string, string> RecordUserAction(IDictionary<string, object> dic)
        {
            int rows = new DOperLog().WriteCocOpenScreenLog(ServiceHelper.ToStringDict(dic));
            IDictionary<string, string> result = new Dictionary<string, string>();
            result[MessageType.消息返回标记] = rows > 0 ? "1" : "0";
            return result;
        }
    }

    /// <summary>会员与信用卡支付</summary>
    public class MemberHelperService : IMemberHelperService
    {
        private readonly DMemberHelperService da = new DMemberHelperService();
        private readonly DMemberPointChange daPoint = new DMemberPointChange();

        public IDictionary<string, object> QueryMemberInfo(IDictionary<string, string> dic) { return ServiceHelper.Table(da.QueryMemberInfo(dic)); }
        public IDictionary<string, object> QueryCreditCard(IDictionary<string, string> dic) { return ServiceHelper.Table(da.QueryCreditCard(dic)); }
        public DataTable GetSceneInfo(IDictionary<string, string> dic) { return daPoint.GetSceneInfo(dic); }
        public IDictionary<string, object> QueryMaintainGroupFlag(IDictionary<string, string> dic) { return ServiceHelper.Table(da.QueryMaintainGroupFlag(dic)); }

        public IDictionary<string, object> UpdateWaitBill(IDictionary<string, string> dic)
        {
            return ServiceHelper.Saved(ServiceHelper.InTransaction(tran => daPoint.UpdateWaitBill(dic, tran)));
        }

        public IDictionary<string, object> AddCreditConsume(IDictionary<string, object> dic)
        {
            IDictionary<string, string> param = ServiceHelper.ToStringDict(dic);
            return ServiceHelper.Saved(ServiceHelper.InTransaction(tran =>
            {
                da.DeleteCreditConsume(tran, param);
                return da.InsertCreditConsume(tran, param);
            }));
        }

        public string DES_Encrypt(IDictionary<string, string> dic) { throw new NotSupportedException("IMemberHelperService.DES_Encrypt: 005 has no data access of this purpose"); }
        public IDictionary<string, object> GetWaitBillInfo(IDictionary<string, string> dic) { return ServiceHelper.Table(daPoint.GetWaitBill(dic)); }
        public IDictionary<string, object> GetWsMemberPointDetail(IDictionary<string, string> dic) { throw new NotSupportedException("IMemberHelperService.GetWsMemberPointDetail: 005 has no data access of this purpose"); }
        public string Get_WS_Point(IDictionary<string, object> dic) { throw new NotSupportedException("IMemberHelperService.Get_WS_Point: 005 has no data access of this purpose"); }
        public bool IsMemberDLR(IDictionary<string, string> dic) { throw new NotSupportedException("IMemberHelperService.IsMemberDLR: 005 has no data access of this purpose"); }
    }

    /// <summary>查询期限配置</summary>
    public class ReadConfigSetService : IReadConfigSet
    {
        private readonly DReadConfigSet da = new DReadConfigSet();

        public IDictionary<string, object> QueryDBReadConfig(IDictionary<string, string> dic)
        {
            IDictionary<string, object> result = ServiceHelper.Table(da.QueryDBReadConfig(dic));
            result["FLAG"] = "1";
            return result;
        }

        public IDictionary<string, object> InsertDBReadConfig(IDictionary<string, string> dic)
        {
            if (da.QueryHasExistsMenu(dic))
            {
                return Flag(0, "该菜单已配置！");
            }
            return Flag(da.InsertDBReadConfig(dic), "保存");
        }

        public IDictionary<string, object> UpdateDBReadConfig(IDictionary<string, string> dic) { return Flag(da.UpdateDBReadConfig(dic), "保存"); }
        public IDictionary<string, object> DeleteDBReadConfig(IDictionary<string, string> dic) { return Flag(da.DeleteDBReadConfig(dic), "删除"); }
        public string GetServiceTime() { return da.GetServiceTime(); }
        public DataTable QueryMenu(IDictionary<string, string> dic) { return da.QueryMenuTable(dic); }

        private static IDictionary<string, object> Flag(int rows, string action)
        {
            IDictionary<string, object> result = new Dictionary<string, object>();
            result["FLAG"] = rows > 0 ? "1" : "0";
            result["USER_MSG"] = rows > 0 ? action + "成功！" : action + "失败！";
            return result;
        }
    }
}
