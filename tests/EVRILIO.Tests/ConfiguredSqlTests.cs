/*
 * Runs data-access classes whose SQL comes from configuration against a live database. Each test
 * writes through the class under test, reads the rows back and compares exact column values. The
 * static helpers build parameter dictionaries that always carry the unique flag, run ad hoc SQL
 * with an empty parameter set, and wrap writes in a transaction that commits on success and rolls
 * back on any exception. The vehicle base-data tests reuse Values, Query and the generic
 * InTransaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using EVRILIO.DataAccess.Common;
using EVRILIO.DataAccess.Common.BaseData;
using EVRILIO.DataAccess.Common.OrgManage;
using EVRILIO.Tools;
using VELTALIX.TEC.Data.Data2;
using Xunit;

namespace EVRILIO.Tests
{
    /// <summary>The jobs whose SQL stands in the shipped config (EVRILIO.Main/config/VELTALIX.TEC.config), through their 005 classes, against the database test.sh starts.</summary>
    public class ConfiguredSqlTests
    {
        /// <summary>A call's dictionary: the unique flag, then the key/value pairs given (the configured-SQL tests share it).</summary>
        internal static Dictionary<string, string> Values(params string[] pairs)
        {
            // The unique flag is seeded first with an empty value. A later pair naming the same
            // key overwrites it, and repeated keys keep the last value given.
            Dictionary<string, string> dic = new Dictionary<string, string> { { StaticConstant.UNIQUE_FLAG, "" } };
            // The loop runs only while i + 1 < Length, so an odd trailing key is dropped. For five
            // strings, only the pairs at (0,1) and (2,3) are taken.
            for (int i = 0; i + 1 < pairs.Length; i += 2)
                dic[pairs[i]] = pairs[i + 1];
            return dic;
        }

        /// <summary>The rows a test's own SQL reads.</summary>
        internal static DataTable Query(string sql)
        {
            // No parameter entries are supplied, so callers write literal values straight into the
            // SQL text.
            return DBVairable.QueryDataByVairable(sql, new Dictionary<string, string>(), "");
        }

        /// <summary>Runs the work in a transaction, committed when it ends and rolled back when it throws (the configured-SQL tests share it).</summary>
        internal static T InTransaction<T>(Func<DbTransaction, T> work)
        {
            // The transaction is begun before the try, so a failure to begin it propagates without
            // any rollback attempt.
            DbTransaction tran = Gateway.Default.BeginTransaction();
            try
            {
                T result = work(tran);
                tran.Commit();
                return result;
            }
            catch
            {
                // Commit sits inside the try, so any exception, including a failed Commit, leads
                // to Rollback. The bare throw; keeps the original stack trace.
                tran.Rollback();
                throw;
            }
        }

        internal static void InTransaction(Action<DbTransaction> work)
        {
            // Wraps the action so it returns a dummy 0. Both overloads then share one commit and
            // rollback path.
            InTransaction(tran => { work(tran); return 0; });
        }

        /// <summary>Runs a test's own SQL.</summary>
        internal static void Execute(string sql)
        {
            DBVairable.UpdateDataByVairable(sql, new Dictionary<string, string>(), "");
        }

        [Fact]
        public void ScheduleItemIsAddedThenListedAndUpdatedOnceItHasAnId()
        {
            DSchedule schedule = new DSchedule();
            Dictionary<string, string> item = Values("#EMP_ID#", "E801", "#USER_ID#", "U001", "#Subject#", "周会", "#DISCRIPTION#", "销售例会", "#COLOR#", "Default",
                "#BEGIN_DATE#", "2024-03-05 14:30:00", "#END_DATE#", "2024-03-05 15:30:00");
            // The first write carries no schedule id and is expected to add exactly one row.
            Assert.Equal(1, schedule.WriteSchdule(item));

            DataTable dt = schedule.ReadSchedule(Values("#EMP_ID#", "E801"));
            Assert.Single(dt.Rows);
            // BEGIN_DATE comes back as a DateTime, so the text 2024-03-05 14:30:00 is compared as
            // new DateTime(2024, 3, 5, 14, 30, 0).
            Assert.Equal(new object[] { "周会", new DateTime(2024, 3, 5, 14, 30, 0) }, new[] { dt.Rows[0]["SUBJECT"], dt.Rows[0]["BEGIN_DATE"] });

            // The generated id is stored under both the plain key and the #-wrapped key. The
            // second write is then expected to change that row, so the reread still finds a single
            // row.
            item["SCHEDULE_ID"] = item["#SCHEDULE_ID#"] = dt.Rows[0]["SCHEDULE_ID"].ToString();
            item["#Subject#"] = "周会改期";
            Assert.Equal(1, schedule.WriteSchdule(item));
            dt = schedule.ReadSchedule(Values("#EMP_ID#", "E801"));
            Assert.Equal("周会改期", Assert.Single(dt.Rows.Cast<DataRow>())["SUBJECT"]);
        }

        [Fact]
        public void OrgPositionsOfADepartmentAreListed()
        {
            // Seeds two stations of D801, inserted out of order, and one station of D802.
            DBVairable.UpdateDataByVairable(@"insert into t_mdm_org_station (station_id, station_code, station_name, dept_id) values
                ('S802', 'S802', '展厅经理', 'D801'), ('S801', 'S801', '销售顾问', 'D801'), ('S803', 'S803', '服务顾问', 'D802')", new Dictionary<string, string>(), "");
            DataTable dt = new DOrganizationMgr().GetAllPositionByDeptID(Values("#DEPT_ID#", "D801"));
            // Only the D801 stations come back, ordered S801 then S802 despite the insert order.
            Assert.Equal(new object[] { "S801", "S802" }, dt.Rows.Cast<DataRow>().Select(r => r["STATION_ID"]).ToArray());
        }

        [Fact]
        public void SmsAccountOfTheOrgIsReadAndTheSendLogged()
        {
            // Both accounts belong to org D8801, but only A801 has is_enable '1'.
            DBVairable.UpdateDataByVairable(@"insert into t_cyvatra_sys_sending_account (send_acc_id, org_code, server_ip_addr, server_port, user_name, user_password, is_enable)
                values ('A801', 'D8801', '127.0.0.1', '9001', 'mas', 'pw', '1'), ('A802', 'D8801', '127.0.0.1', '9002', 'old', 'pw', '0')", new Dictionary<string, string>(), "");
            DSendMessage sms = new DSendMessage();
            DataTable account = sms.GetMASM(Values("#ORG_CODE#", "D8801"));
            // A single row with port 9001 shows that the disabled account A802 is left out.
            Assert.Equal("9001", Assert.Single(account.Rows.Cast<DataRow>())["SERVER_PORT"]);

            // The log insert runs inside the committing helper, which hands back the affected
            // count 1.
            Assert.Equal(1, InTransaction(tran => sms.InsertMessageLog(Values("#SEND_ACC_ID#", "A801", "#MOBILE#", "13800000000", "#SEND_CONTENT#", "您的车辆已到店", "#SEND_STATUS#", "1",
                "#DLR_ID#", "D8801", "#USER_ID#", "U001"), tran)));
            DataTable log = DBVairable.QueryDataByVairable("select mobile, send_content from t_cyvatra_sys_sms_log where send_acc_id = 'A801'", new Dictionary<string, string>(), "");
            // ItemArray holds exactly the two selected columns, mobile then send_content.
            Assert.Equal(new object[] { "13800000000", "您的车辆已到店" }, Assert.Single(log.Rows.Cast<DataRow>()).ItemArray);
        }

        [Fact]
        public void SmsTemplateIsAddedListedChangedAndDeleted()
        {
            DSendMessage sms = new DSendMessage();
            Dictionary<string, string> template = Values("#MODULE_CODE#", "SMS801", "#MODULE_NAME#", "交车提醒", "#BELONGTO_CODE#", "VE", "#CONTENT_MODULE#", "您的车辆已到店", "#USER_ID#", "U001");
            Assert.Equal(1, InTransaction(tran => sms.InsertMessageModel(template, tran)));
            // The insert returns only a count, so the generated MODULE_ID is looked up by module
            // code.
            string id = Assert.Single(sms.GetMessageModel(Values("#MODULE_CODE#", "SMS801")).Rows.Cast<DataRow>())["MODULE_ID"].ToString();

            // Update and delete reuse the template dictionary, now keyed by the id found above.
            template["#MODULE_ID#"] = id;
            template["#CONTENT_MODULE#"] = "您的车辆已到店，请来店交车";
            Assert.Equal(1, InTransaction(tran => sms.UpdateMessageModel(template, tran)));
            Assert.Equal("您的车辆已到店，请来店交车", Assert.Single(sms.GetMessageModel(Values("#MODULE_ID#", id)).Rows.Cast<DataRow>())["CONTENT_MODULE"]);

            Assert.Equal(1, InTransaction(tran => sms.DeleteMessageModel(Values("#MODULE_ID#", id), tran)));
            // After the delete, the lookup by code returns no rows.
            Assert.Empty(sms.GetMessageModel(Values("#MODULE_CODE#", "SMS801")).Rows);
        }
    }
}
