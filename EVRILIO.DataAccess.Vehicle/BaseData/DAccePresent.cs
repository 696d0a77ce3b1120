/*
 * Builds an in-memory accessory table for a transaction-bound query, with three text columns and a
 * boolean selection flag, and fills it with two fixed rows whose flag starts false. The query
 * needs a transaction, while the add and delete methods take the same arguments and have empty
 * bodies.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    public class DAccePresent
    {
        private readonly string SQLPATH = @"CYVATRA/整车管理/基础数据/精品赠送/";

        public DataTable QueryAccePresent(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // The transaction is checked before the table is built, so a caller without a
            // transaction gets an exception and no rows.
            if (tran == null)
                throw new DataAccessException("数据库事务不能为空");
            
            DataTable table = new DataTable();

            table.Columns.Add("ACCE_NO");
            table.Columns.Add("ACCE_NAME");
            table.Columns.Add("ACCE_PRICE");
            table.Columns.Add("IS_SELECTED",typeof (bool));
            table.Rows.Add(table.NewRow());
            table.Rows[0][0] = "DFL7166AAD2";
            table.Rows[0][1] = @"抱枕";
            table.Rows[0][2] = "1000";
            table.Rows[0][3] = false;
            
            table.Rows.Add(table.NewRow());
            table.Rows[1][0] = "DFL7166AAD2";
            table.Rows[1][1] = @"美女";
            table.Rows[1][2] = ("10010");
            table.Rows[1][3] = false;

            // AcceptChanges sets both added rows to Unchanged, so GetChanges or a row-state check
            // by the caller sees only edits made after this method returns.
            table.AcceptChanges();
            return table;
        }

        public void AddAccePresent(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
        }


        public void DeleteAccePresent(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
        }
    }
}
