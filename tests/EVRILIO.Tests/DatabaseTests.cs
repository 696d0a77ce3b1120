using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;
using VELTALIX.TEC.Data.Data2;
using Xunit;

namespace EVRILIO.Tests
{
    /// <summary>The data framework's paths against the database that test.sh starts (schema.sql's rows).</summary>
    public class DatabaseTests
    {
        private const string Genders = "select v.lookup_value_code, v.lookup_value_name from t_cyvatra_lookup_value v where v.lookup_type_code = :TYPE order by v.order_no";

        [Fact]
        public void QueryBindsNamedValuesAndNamesColumnsAsOracle()
        {
            DataTable dt = DBVairable.QueryDataByVairable(Genders, new Dictionary<string, string> { { "TYPE", "DB0022" } }, "");

            Assert.Equal(new[] { "LOOKUP_VALUE_CODE", "LOOKUP_VALUE_NAME" }, new[] { dt.Columns[0].ColumnName, dt.Columns[1].ColumnName });
            Assert.Equal(2, dt.Rows.Count);
            Assert.Equal("男", dt.Rows[0]["LOOKUP_VALUE_NAME"]);
        }

        [Fact]
        public void ParserKeepsOnlyThePiecesWhoseKeysHaveValues()
        {
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql("select v.lookup_value_code from t_cyvatra_lookup_value v where v.is_enable = '1' and v.lookup_type_code in ('DB0001', 'DB0022')")
                  .Sql("TYPE", " and v.lookup_type_code = @TYPE")
                  .Sql("CODE", " and v.lookup_value_code = @CODE");

            Assert.Equal(5, parser.Query(new Dictionary<string, string> { { "CODE", "" } }).Rows.Count);
            Assert.Equal(3, parser.Query(new Dictionary<string, string> { { "TYPE", "DB0001" } }).Rows.Count);
            Assert.Single(parser.Query(new Dictionary<string, string> { { "TYPE", "DB0001" }, { "CODE", "SE" } }).Rows);
        }

        [Fact]
        public void UpdateWritesARowThatIsReadBack()
        {
            IDictionary<string, string> msg = new Dictionary<string, string> { { "TITLE", "UpdateWritesARow" }, { "EMP_ID", "E001" } };
            int n = DBVairable.UpdateDataByVairable("insert into t_cyvatra_sys_sending_msg (msg_id, msg_title, sending_flag, creator, created_date) values (sys_guid(), :TITLE, '1', :EMP_ID, sysdate)", msg, "");
            try
            {
                Assert.Equal(1, n);
                DataTable dt = DBVairable.QueryDataByVairable("select t.msg_title, t.created_date from t_cyvatra_sys_sending_msg t where t.msg_title = :TITLE and t.creator = :EMP_ID", msg, "");
                Assert.Single(dt.Rows);
                Assert.IsType<System.DateTime>(dt.Rows[0]["CREATED_DATE"]);
            }
            finally
            {
                DBVairable.UpdateDataByVairable("delete from t_cyvatra_sys_sending_msg where msg_title = :TITLE", msg, "");
            }
        }

        [Fact]
        public void RolledBackTransactionLeavesNothingBehind()
        {
            IDictionary<string, string> msg = new Dictionary<string, string> { { "TITLE", "RolledBack" } };
            const string count = "select count(1) from t_cyvatra_sys_sending_msg t where t.msg_title = :TITLE";
            DbTransaction tran = Gateway.Default.BeginTransaction();
            try
            {
                DBVairable.UpdateDataByVairableWithTrans("insert into t_cyvatra_sys_sending_msg (msg_id, msg_title) values (sys_guid(), :TITLE)", msg, "", tran);
                Assert.Equal("1", DBVairable.QueryDataByVairableWithTrans(count, msg, "", tran).Rows[0][0].ToString());
            }
            finally
            {
                tran.Rollback();
            }
            Assert.Equal("0", DBVairable.QueryDataByVairable(count, msg, "").Rows[0][0].ToString());
        }

        [Fact]
        public void PagingReturnsTheAskedPageAndTheTotals()
        {
            const string values = "select v.lookup_value_code from t_cyvatra_lookup_value v where v.lookup_type_code in ('DB0001', 'DB0022') order by v.lookup_type_code, v.order_no";
            IDictionary<string, object> page = DBVairable.QueryPageDataByVairable(values, 2, new Dictionary<string, object>(), "", null, 2);

            Assert.Equal(5, page["TOTAL_COUNT"]);
            Assert.Equal(3, page["TOTAL_PAGE"]);
            DataTable dt = (DataTable)page["DT_RESULT"];
            Assert.Equal(new[] { "3", "4" }, new[] { dt.Rows[0]["ROWNO"].ToString(), dt.Rows[1]["ROWNO"].ToString() });
            Assert.Equal(new[] { "FI", "1" }, new[] { dt.Rows[0]["LOOKUP_VALUE_CODE"], dt.Rows[1]["LOOKUP_VALUE_CODE"] });

            IDictionary<string, object> last = new SqlQueryParser().Sql(values).QueryPage(new Dictionary<string, string> { { "#PAGE_NO#", "3" }, { "#PAGE_NUM#", "2" } });
            Assert.Single(((DataTable)last["DT_RESULT"]).Rows);
        }

        [Fact]
        public void OrderCodeProcedureCountsUpPerDealerAndType()
        {
            string first = DBHelper.GetOrderCode("9001", "HOST");
            string second = DBHelper.GetOrderCode("9001", "HOST");

            Assert.StartsWith("9001", first);
            Assert.Equal(long.Parse(first) + 1, long.Parse(second));
        }
    }
}
