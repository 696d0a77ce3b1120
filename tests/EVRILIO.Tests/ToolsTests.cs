/*
 * Exercises the shared helper layer against a live database and process-wide state. It covers
 * configured SQL lookup with placeholder filling, string-to-condition builders, number and date
 * conversions, stored-procedure calls, paged read-only queries, logging, the cached login user and
 * PDF watermarking. Some tests call GetConfigSQL.GetSQL with an empty value set before adding
 * their own entries to GetConfigSQL.dicDMSConfig, then read those entries back through DBHelper.
 * Tests that write log rows remove them in finally blocks. The login tests sign in as admin again
 * afterwards, so later tests see that user.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Threading;
using EVRILIO.Tools;
using EVRILIO.Tools.Watermark;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Xunit;

namespace EVRILIO.Tests
{
    public class ToolsTests
    {
        [Fact]
        public void GetConfigSqlFillsConfiguredStatementAndDropsConditionWithoutValue()
        {
            // Only #EMP_ID# gets a value, so the expected text keeps the condition that uses it
            // and loses the condition on the schedule ID, with no unfilled '#' placeholder left
            // behind.
            IDictionary<string, string> values = new Dictionary<string, string> { { "#EMP_ID#", "E01" } };
            string sql = GetConfigSQL.GetSQL("CYVATRA/系统公共/工作日程/查询待办事宜", values);
            Assert.Contains("AND EMP_ID = 'E01'", sql);
            Assert.DoesNotContain("SCHEDULE_ID =", sql);
            Assert.DoesNotContain("#", sql);
        }

        [Fact]
        public void StringHelperBuildsInAndLikeConditions()
        {
            // "A, B" gives the quoted IN list 'A','B', so the space after the comma is not kept.
            // The next assertion shows that a second argument of 1 splits "1,2,3" into an IN list
            // of two items and one of one item, joined by OR inside brackets.
            Assert.Equal(" AND T.ID IN('A','B')", "A, B".GetQueryConditionUseOr("T.ID"));
            Assert.Equal(" AND ( T.ID IN('1','2') OR T.ID IN('3'))", "1,2,3".GetQueryConditionUseOr("T.ID", 1));
            // The spaces around the input and the empty item between the double comma give no
            // term. Each remaining term becomes a LIKE '%term%' condition, joined by OR after a
            // 1=1 anchor.
            Assert.Equal(" AND (1=1 AND M.VIN LIKE '%A1%' OR M.VIN LIKE '%B2%')", " A1,,B2 ".SplitQueryConditionUseLike("M.VIN"));
        }

        [Fact]
        public void StringHelperIsLargeInterRefusesAFraction()
        {
            // A whole number passes, and a value with a fractional part is refused.
            Assert.True(StringHelper.IsLargeInter("3"));
            Assert.False(StringHelper.IsLargeInter("1.5"));
        }

        [Fact]
        public void StringHelperToIntRoundsANegativeHalfAwayFromZero()
        {
            // The expected values rule out truncation, which would give 1 and -1: both halves move
            // away from zero.
            Assert.Equal(2, StringHelper.ToInt("1.5"));
            Assert.Equal(-2, StringHelper.ToInt("-1.5"));
        }

        [Fact]
        public void StringHelperLikeConditionSplitsTermsSeparatedByACommaAndASpace()
        {
            Assert.Equal(" AND (1=1 AND M.VIN LIKE '%A1%' OR M.VIN LIKE '%B2%')", "A1, B2".SplitQueryConditionUseLike("M.VIN"));
        }

        [Fact]
        public void GetConfigSqlCompDropsATwoValueConditionWhoseSecondKeyIsAbsent()
        {
            GetConfigSQL.GetSQL("CYVATRA/系统公共/工作日程/查询待办事宜", new Dictionary<string, string>());
            GetConfigSQL.dicDMSConfig["CYVATRA/测试/两个值的条件"] = "SELECT COUNT(1) FROM T_CYVATRA_LOOKUP_VALUE V WHERE V.LOOKUP_TYPE_CODE = 'DB0022' <if> AND V.ORDER_NO BETWEEN #FROM_NO# AND #TO_NO# <endif>";
            object count = DBHelper.QueryDataToScalar(new Dictionary<string, string> { { "#FROM_NO#", "1" } }, "CYVATRA/测试/两个值的条件");
            Assert.Equal(2, Convert.ToInt32(count));
        }

        [Fact]
        public void DBVairableCallsAProcedureConfiguredWithoutParameters()
        {
            // The procedure text is passed directly, with an empty parameter array and an empty
            // connection key; the test only needs a non-null result.
            Assert.NotNull(DBVairable.CallStoredProcedure("SYS_GUID--EXECUTENONQUERY", new string[0], ""));
        }

        [Fact]
        public void DBHelperCallsAConfiguredProcedureWithoutParameters()
        {
            GetConfigSQL.GetSQL("CYVATRA/系统公共/工作日程/查询待办事宜", new Dictionary<string, string>());
            GetConfigSQL.dicDMSConfig["CYVATRA/测试/无参数的存储过程"] = "SYS_GUID--EXECUTENONQUERY";
            Assert.NotNull(DBHelper.CallStoredProcedure("CYVATRA/测试/无参数的存储过程", new string[0], ""));
        }

        [Fact]
        public void DBVairableReadOnlyPageWithoutConnKeyUsesTheDefaultGateway()
        {
            // This asks for page 1 with one named bind parameter, :TYPE, and an empty connection
            // key.
            IDictionary<string, object> page = DBVairable.QueryPageDataByVairableFromRO("select v.lookup_value_code from t_cyvatra_lookup_value v where v.lookup_type_code = :TYPE",
                1, new List<Parameter> { new Parameter { parameterName = "TYPE", parameterValue = "DB0022" } }, "");
            // Both the total and the page's row count are 2, so one page holds every DB0022 row.
            Assert.Equal(2, page["TOTAL_COUNT"]);
            Assert.Equal(2, ((DataTable)page["DT_RESULT"]).Rows.Count);
        }

        [Fact]
        public void LogHelperWriteLogKeepsTheOperationAndErrorRows()
        {
            // A random eight-character table name makes the log rows unique to this run, so the
            // queries and the finally cleanup touch only them.
            string table = "T_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            IDictionary<string, string> key = new Dictionary<string, string> { { "TABLE", table } };
            try
            {
                new LogHelper().WriteLog("U001", table, "update of O'Brien");
                try { throw new InvalidOperationException(table); }
                catch (InvalidOperationException e) { new LogHelper().WriteLog(e); }

                DataTable operation = DBVairable.QueryDataByVairable("select content from t_db_sys_operation_log where tablename = :TABLE", key, "");
                Assert.Single(operation.Rows);
                Assert.Equal("update of O'Brien", operation.Rows[0]["CONTENT"]);
                Assert.Single(DBVairable.QueryDataByVairable("select id from t_db_sys_error_log where content = :TABLE", key, "").Rows);
            }
            finally
            {
                // Cleanup runs in finally, so the rows are removed even when an assertion fails.
                DBVairable.UpdateDataByVairable("delete from t_db_sys_operation_log where tablename = :TABLE", key, "");
                DBVairable.UpdateDataByVairable("delete from t_db_sys_error_log where content = :TABLE", key, "");
            }
        }

        [Fact]
        public void UserBusiInfoSecondLoginReplacesTheCachedUserAndKeepsOneClock()
        {
            try
            {
                // Two logins in a row; the cache checks below must show the second user, not the
                // first.
                UserBusiInfo.SetLoginUerInfo(Login("U8801", "SALES"));
                UserBusiInfo.SetLoginUerInfo(Login("U8802", "SERVICE"));
                // The clock is read after the second login. After the 3.5-second sleep it must
                // have advanced between 2 and 4 seconds, which allows for timing slack.
                DateTime start = UserBusiInfo.Server_TimeNow;
                Assert.Equal("U8802", Cached("系统变量.自定义变量.USER_ID"));
                Assert.Equal("SERVICE", Cached("系统变量.自定义变量.POSITION"));
                Thread.Sleep(3500);
                Assert.InRange((UserBusiInfo.Server_TimeNow - start).TotalSeconds, 2, 4);
            }
            finally
            {
                // Signing in as admin again restores the user the other tests expect.
                EVRILIO.Main.Program.SignIn("admin");
            }
        }

        [Fact]
        public void UserBusiInfoAdministratorFallbackTakesTheBrands()
        {
            try
            {
                // The admin sign-in comes first. The login info then has an empty user table and a
                // brand table with one row of relation type "0".
                EVRILIO.Main.Program.SignIn("admin");
                DataTable brand = new DataTable();
                brand.Columns.Add("RELATION_TYPE");
                brand.Columns.Add("CAR_BRAND_CODE");
                brand.Rows.Add("0", "NISSAN");
                UserBusiInfo.SetLoginUerInfo(new Dictionary<string, object> { { "LOGIN_INFO", new DataTable() }, { "LOGIN_BRAND", brand }, { "LOGIN_TIME", DateTime.Now } });
                // With no user row, the dealer ID is expected to be "HOST" and the OEM brands are
                // taken from LOGIN_BRAND.
                Assert.Equal("HOST", UserBusiInfo.DLR_ID);
                Assert.Equal(new[] { "NISSAN" }, UserBusiInfo.IOemBrand);
            }
            finally
            {
                EVRILIO.Main.Program.SignIn("admin");
            }
        }

        /// <summary>An entry of the process's MemoryCache.Default (System.Runtime.Caching, which this project doesn't reference).</summary>
        private static object Cached(string key)
        {
            // The type is loaded by its assembly-qualified name. The true argument makes a missing
            // type throw instead of returning null.
            Type type = Type.GetType("System.Runtime.Caching.MemoryCache, System.Runtime.Caching, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", true);
            object cache = type.GetProperty("Default").GetValue(null);
            // This calls MemoryCache.Get(key, regionName) with a null region.
            return type.GetMethod("Get").Invoke(cache, new object[] { key, null });
        }

        /// <summary>The login information of a registered user, as the start reads it.</summary>
        private static Dictionary<string, object> Login(string userId, string position)
        {
            // The table has the twenty columns of the login row, each filled as
            // "<column>_<userId>" so that values differ between users. For example, DLR_ID for
            // U8801 becomes "DLR_ID_U8801".
            DataTable dt = new DataTable();
            foreach (string column in new[] { "USER_ID", "USER_NAME", "EMP_ID", "EMP_NAME", "DEPT_ID", "DEPT_NAME", "DLR_ID", "DLR_CODE", "DLR_NAME", "PARENT_DLR_ID", "PARENT_DLR_CODE",
                "PARENT_DLR_NAME", "ORG_TYPE", "DLR_TYPE", "BRAND_CODE", "COMPANY_ID", "COMPANY_CODE", "COMPANY_NAME", "HEAD_MANAGER", "BUSIROOT" })
                dt.Columns.Add(column);
            DataRow row = dt.Rows.Add();
            foreach (DataColumn column in dt.Columns)
                row[column] = column.ColumnName + "_" + userId;
            // USER_ID, ORG_TYPE and BUSIROOT are overwritten after the fill, so the cached USER_ID
            // and POSITION can be checked against the plain values.
            row["USER_ID"] = userId;
            row["ORG_TYPE"] = "2";
            row["BUSIROOT"] = position;
            return new Dictionary<string, object> { { "LOGIN_INFO", dt }, { "LOGIN_TIME", DateTime.Now } };
        }

        [Fact]
        public void DateHelperRules()
        {
            DateTime begin = new DateTime(2024, 1, 1, 8, 0, 0);
            Assert.Equal(123004, DateHelper.CalRunTime(begin, begin.AddHours(1).AddMinutes(2).AddSeconds(3).AddMilliseconds(4)));
            // An empty begin date and a null end date become fixed lower and upper bounds. A
            // string that doesn't parse becomes DateTime.MinValue rather than throwing.
            Assert.Equal("0001-01-01", DateHelper.HandleBeginDate(""));
            Assert.Equal("9999-01-01", DateHelper.HandleEndDate(null));
            Assert.Equal(DateTime.MinValue, DateHelper.ToDateTime("not a date"));
        }

        [Fact]
        public void PdfWatermarkerStampsEveryPage()
        {
            // A fresh folder under the temp path keeps the input and output PDFs apart from other
            // runs.
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string source = Path.Combine(dir, "in.pdf"), target = Path.Combine(dir, "out.pdf");
            // This writes a two-page A4 source. Closing the Document finishes the file before the
            // using block disposes the stream.
            using (FileStream fs = new FileStream(source, FileMode.Create))
            {
                Document doc = new Document(PageSize.A4);
                PdfWriter.GetInstance(doc, fs);
                doc.Open();
                doc.Add(new Paragraph("page 1"));
                doc.NewPage();
                doc.Add(new Paragraph("page 2"));
                doc.Close();
            }

            // The text stamp is applied in gray, and 20 is passed as the second argument.
            new PdfWatermarker(source, target, "CONFIDENTIAL").Generate(System.Drawing.Color.Gray, 20);

            // The page count must stay at 2. Each page's content stream must be longer than the
            // source's, which shows something was added to both pages.
            PdfReader original = new PdfReader(source), stamped = new PdfReader(target);
            Assert.Equal(2, stamped.NumberOfPages);
            for (int page = 1; page <= 2; page++)
                Assert.True(stamped.GetPageContent(page).Length > original.GetPageContent(page).Length);
            original.Close();
            stamped.Close();
            Directory.Delete(dir, true);
        }
    }
}
