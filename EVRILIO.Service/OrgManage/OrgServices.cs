using System.Collections.Generic;
using System.Data;
using EVRILIO.DataAccess.Common.OrgManage;
using EVRILIO.Interface.Common.OrgManage;

namespace EVRILIO.Service.OrgManage
{
    /// <summary>员工选择</summary>
    public class EmployeeMgrService : IEmployeeMgr
    {
        private readonly DEmployeeMgr da = new DEmployeeMgr();

        public IDictionary<string, object> EmployeeSelInitData(IDictionary<string, string> dic)
        {
            IDictionary<string, object> result = ServiceHelper.Flag(true, "查询成功！");
            result["ORG_ID"] = da.GetOrgRelIDByUser(dic);
            IDictionary<string, object> deptParam = new Dictionary<string, object>();
            foreach (KeyValuePair<string, string> pair in dic)
            {
                deptParam[pair.Key] = pair.Value;
            }
            result["DeptList"] = new DSysDept().QueryDeptList(deptParam);
            result["PositionList"] = da.GetDeptPositionList(dic);
            return result;
        }

        public IDictionary<string, object> GetEmployeeListSimplePage(IDictionary<string, object> dic) { return da.GetEmployeeListSimplePage(dic); }
        public DataTable GetPositionList(IDictionary<string, string> dic) { return da.GetDeptPositionList(dic); }
    }

    /// <summary>组织选择</summary>
    public class OrganizationMgrService : IOrganizationMgr
    {
        public IDictionary<string, object> InitOrgInfoSelect(IDictionary<string, object> dic) { return ServiceHelper.LookupByName("组织类别"); }
        public IDictionary<string, object> QueryOrgInfo(IDictionary<string, object> dic) { return ServiceHelper.Table(new DOrganizationMgr().QueryOrgInfo(dic)); }
    }
}
