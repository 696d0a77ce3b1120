/*
 * Reads dealer fund account data for the 'VE' model: a list of enabled accounts, and the dealer
 * fund rows whose remaining amount is below zero, shown with account name, dealer short name and
 * cash type name. Optional filters arrive as comma-separated lists. Each list is split into
 * numbered parameters that are added to the caller's dictionary, which is then passed to the
 * query.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    public class DDLRAccountQuery
    {
        /// <summary>
        /// Takes no filters, so an empty parameter set and a null transaction are passed.
        /// </summary>
        public DataTable VEAccountQuery()
        {
            var param = new Dictionary<string, string>();
            var sqlPar = new SqlQueryParser();
            sqlPar.Sql(@"SELECT X.dlr_account_code,X.Dlr_Account_Name,X.dlr_account_id FROM T_VE_DB_DLR_ACCOUNT X WHERE X.IS_ENABLE='1' AND X.MODEL_NAME='VE'");
            return sqlPar.Query(param, null); 
        }

        public DataTable AccountDetailQuery(IDictionary<string, string> dicParam)
        {
            var sqlPar = new SqlQueryParser();
            // Funds are linked to accounts through CAR_BRAND_CODE equal to DLR_ACCOUNT_CODE, and
            // only rows with REMAIN_AMOUNT below zero are kept.
            sqlPar.Sql(@"SELECT Y.DLR_ACCOUNT_NAME ,
                            Z.DLR_SHORT_NAME ,
                            P.PURCASH_TYPE_NAME,
                            NVL(X.REMAIN_AMOUNT, 0) AS REMAIN_AMOUNT
                         FROM T_VE_DB_DLR_OTH_FUND X,
                            T_VE_DB_DLR_ACCOUNT  Y,
                            T_MDM_ORG_DLR        Z,
                            T_VE_DB_PURCASH_TYPE P
                         WHERE Y.MODEL_NAME = 'VE'
                            AND X.DLR_ID = Z.DLR_ID
                            AND X.CAR_BRAND_CODE = Y.DLR_ACCOUNT_CODE
                            AND X.CASH_TYPE = P.PURCASH_TYPE_ID 
                            AND X.REMAIN_AMOUNT < 0");

            // Each filter is added only when its key is present and non-empty, and single quotes
            // are stripped from the list before it is split.
            if (dicParam.Keys.Contains("DLR_ACCOUNT_CODE") && !string.IsNullOrEmpty(dicParam["DLR_ACCOUNT_CODE"]))
            {
                sqlPar.Sql(BuildInCondition(dicParam, "X.CAR_BRAND_CODE", "DLR_ACCOUNT_CODE", dicParam["DLR_ACCOUNT_CODE"]
               .Replace("'", "")));
            }

            if (dicParam.Keys.Contains("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                sqlPar.Sql(BuildInCondition(dicParam, "X.DLR_ID", "DLR_ID", dicParam["DLR_ID"]
               .Replace("'", "")));
            }

            if (dicParam.Keys.Contains("CASH_TYPE") && !string.IsNullOrEmpty(dicParam["CASH_TYPE"]))
            {
                sqlPar.Sql(BuildInCondition(dicParam, "X.CASH_TYPE", "CASH_TYPE", dicParam["CASH_TYPE"]
               .Replace("'", "")));
            }
            return sqlPar.Query(dicParam, null);
        }

        private static string BuildInCondition(IDictionary<string, string> param, string column, string key, string values)
        {
            string[] items = values.Split(',');
            var names = new List<string>();
            for (int i = 0; i < items.Length; i++)
            {
                string name = key + "_IN" + i;
                param[name] = items[i];
                names.Add("@" + name);
            }
            return string.Format(" AND {0} IN ({1})", column, string.Join(",", names.ToArray()));
        }
    }
}
