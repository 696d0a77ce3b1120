/*
 * Services for the operation log, online users, version announcements, schedule entries and value
 * lists. Each service forwards the screen's parameter dictionary to a data-access object, and some
 * methods wrap the result through ServiceHelper (Table, Flag, Saved, LookupByName) into the
 * dictionary the screens read. Value-list saves run inside ServiceHelper.InTransaction: the
 * callback gets the transaction and returns the row count that Saved reports.
 */
using System.Collections.Generic;
using System.Data;
using EVRILIO.DataAccess.Common;
using EVRILIO.DataAccess.Common.BaseData;
using EVRILIO.Interface.Common.BaseData;
using EVRILIO.Tools;

namespace EVRILIO.Service.BaseData
{
    /// <summary>操作日志、在线用户、版本公告</summary>
    public class OperLogService : IOperLog
    {
        /// <summary>
        /// A single DOperLog is shared by every method of one service instance.
        /// </summary>
        private readonly DOperLog da = new DOperLog();

        public int DeleteVerAnnouncement(DataTable dt) { return da.DeleteVerAnnouncement(dt); }
        public IDictionary<string, object> GetALLOperLog(IDictionary<string, string> dic) { return ServiceHelper.Table(da.GetALLOperLogInfo(dic)); }
        public DataTable GetAllUserList(IDictionary<string, object> dic) { return da.QueryToExcelUserList(dic); }
        /// <summary>QUERY_TYPE "DETAIL"：所选员工（QUERY_EMP_ID）或条件下各用户的 IP 与最后操作时间；否则在线用户</summary>
        public IDictionary<string, object> GetOnLineUserList(IDictionary<string, object> dic) { return dic.SafeGet("QUERY_TYPE") == "DETAIL" ? da.QueryUserList2(dic) : da.QueryUserList(dic); }

        public IDictionary<string, object> GetOperDetailLog(IDictionary<string, string> dic)
        {
            IDictionary<string, object> result = ServiceHelper.Flag(true, "查询成功！");
            // The detail table sits alongside the success flag and message under this key.
            result["执行详细信息"] = da.GetOperLogDetail(dic);
            return result;
        }

        public IDictionary<string, object> GetOperLog(IDictionary<string, string> dic) { return da.GetOperLogInfo(dic); }
        public DataTable GetRepeatItems(DataTable dt) { return da.GetRepeatItems(dt); }
        public DataTable GetVersionAnnouncement(IDictionary<string, string> dic) { return da.GetVersionAnnouncement(dic); }

        public IDictionary<string, object> InitUserOnlineForm(IDictionary<string, object> dic)
        {
            // The screen's 组织类别 filters the users by their dealer's COMP_TYPE, whose codes the lookup 用户类别 holds.
            IDictionary<string, object> result = ServiceHelper.LookupByName("用户类别");
            // Both keys now point to the same table object, not to a copy.
            result["组织类别"] = result["用户类别"];
            DataTable orgCount = da.QueryOrgTypeCount(dic), hourOp = da.QueryHourOpInfo(dic);
            // The screen reads the count as ONLINE_ALL_NUM, its share as ONLINE_RATIO and the hourly count as NU_RATE; the queries name them QTY and NU.
            orgCount.Columns.Add("ONLINE_ALL_NUM", typeof(decimal), "QTY");
            // This is a DataColumn expression, so Sum(QTY) runs over every row and the values
            // recompute when rows change. For example, QTY 30 and 10 give ratios 0.75 and 0.25.
            orgCount.Columns.Add("ONLINE_RATIO", typeof(decimal), "QTY / Sum(QTY)");
            // NU_RATE simply repeats NU under the name the screen expects.
            hourOp.Columns.Add("NU_RATE", typeof(decimal), "NU");
            result["ORG_COUNT"] = orgCount;
            result["HOUR_OP"] = hourOp;
            return result;
        }

        public IDictionary<string, object> QuerySysSqlExecInfo(IDictionary<string, string> dic) { return da.QuerySysSqlExecInfo(dic); }
        public int SaveVersionAnnouncPatch(DataTable dt) { return da.SaveVersionAnnouncPatch(dt); }
        public int SaveVersionAnnouncement(IDictionary<string, string> dic) { return da.SaveVersionAnnouncement(dic); }
    }

    /// <summary>日程</summary>
    public class ScheduleService : ISchedule
    {
        /// <summary>
        /// A new DSchedule is created on each call, and the result is the row count it returns.
        /// </summary>
        public int WriteSchdule(IDictionary<string, string> dic) { return new DSchedule().WriteSchdule(dic); }
    }

    /// <summary>下拉值维护</summary>
    public class ValueListsManageService : IValueListsManage
    {
        private readonly DValueListsManage da = new DValueListsManage();

        public IDictionary<string, object> InitFormInfo(IDictionary<string, object> dic)
        {
            IDictionary<string, object> result = ServiceHelper.LookupByName("是否启用");
            // GetBrandInfo queries the database on each call, and its table sits under the key
            // "dt".
            result["品牌信息"] = new Common.BrandInfoService().GetBrandInfo()["dt"];
            return result;
        }

        public IDictionary<string, object> QueryInfo(IDictionary<string, object> dic) { return ServiceHelper.Table(da.QueryInfo(dic)); }
        public DataTable QueryInfoDetail(IDictionary<string, object> dic) { return da.QueryInfoDetail(dic); }
        /// <summary>
        /// The row count returned inside the transaction is what Saved turns into the result flag.
        /// </summary>
        public IDictionary<string, object> SaveData(IDictionary<string, object> dic) { return ServiceHelper.Saved(ServiceHelper.InTransaction(tran => da.SaveData(dic, tran))); }
    }
}
