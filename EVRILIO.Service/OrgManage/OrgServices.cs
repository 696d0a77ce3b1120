/*
 * Selection-dialog services for employees and organisations. The employee dialog's first load
 * bundles the user's organisation id, the company's department nodes and the position list into
 * one ServiceHelper result. Later page and position queries pass straight through to DEmployeeMgr.
 */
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
            // 界面按 COMPANYID 取本公司的部门节点，读 org_name、dept_id：组织树节点
            result["DeptList"] = new DOrganizationMgr().GetMDMOrgInfo(dic);
            // The same query that GetPositionList serves on its own, so a later refresh returns
            // the same shape.
            result["PositionList"] = da.GetDeptPositionList(dic);
            return result;
        }

        public IDictionary<string, object> GetEmployeeListSimplePage(IDictionary<string, object> dic) { return da.GetEmployeeListSimplePage(dic); }
        public DataTable GetPositionList(IDictionary<string, string> dic) { return da.GetDeptPositionList(dic); }
    }

    /// <summary>组织选择</summary>
    public class OrganizationMgrService : IOrganizationMgr
    {
        /// <summary>
        /// Only the organisation-category lookup is loaded; the input dictionary is not read.
        /// </summary>
        public IDictionary<string, object> InitOrgInfoSelect(IDictionary<string, object> dic) { return ServiceHelper.LookupByName("组织类别"); }
        public IDictionary<string, object> QueryOrgInfo(IDictionary<string, object> dic) { return ServiceHelper.Table(new DOrganizationMgr().QueryOrgInfo(dic)); }
    }
}
