/*
 * Writes and reads work-schedule items through DBHelper statements named by configuration path;
 * the catch blocks rethrow unchanged.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Data;
using EVRILIO.Tools;
using System.Collections;

namespace EVRILIO.DataAccess.Common.BaseData
{
    public class DSchedule
    {
        public int WriteSchdule(IDictionary<string, string> dic)
        {
            try
            {
                // A missing or empty SCHEDULE_ID means a new item, so the insert statement runs;
                // any other value selects the update statement. Both paths return DBHelper's
                // count.
                if (!dic.ContainsKey("SCHEDULE_ID") || dic["SCHEDULE_ID"] == "")
                {
                    return DBHelper.UpdateDataInfo("CYVATRA/系统公共/工作日程/新增待办事宜", dic);

                }
                else
                    return DBHelper.UpdateDataInfo("CYVATRA/系统公共/工作日程/更新待办事宜", dic);
            }
            catch
            {
                throw;
            }
        }
        public DataTable ReadSchedule(IDictionary<string, string> dic)
        {
            try
            {
                return DBHelper.QueryDataFromConfig("CYVATRA/系统公共/工作日程/查询待办事宜", dic);
            }
            catch
            {
                throw;
            }

        }

    }
}
