/*
 * Data-access helpers for the bank services, reached through the static instance lyDB. They read
 * and update enabled rows of the lookup table, and read the bill operation, bill message, bill
 * simple and bill detail tables. They also map transaction codes to operation type numbers and
 * display names. SQL is built as text, with every quoted value passed through EscapeSql. Queries
 * run either through SqlQueryParser with an empty parameter dictionary or through
 * DBVairable.QueryDataByVairable, which receives a fresh GUID stored in the instance field dic.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using EVRILIO.Tools;
namespace EVRILIO.DataAccess.Common.BankService.Public
{
    /// <summary>
    /// 公共函数
    /// </summary>
    public class DataAccess
    {
        /// <summary>
        /// The one shared instance the other bank-service classes call, so its dic field is shared
        /// by every caller of lyDB.
        /// </summary>
        public static DataAccess lyDB = new DataAccess();
        /// <summary>
        /// Holds only the UNIQUE_FLAG entry. GetBankAccount and GetBillOperationDt overwrite it
        /// with a new GUID before they run and pass it as the last argument of QueryDataByVairable.
        /// </summary>
        IDictionary<string, string> dic = new Dictionary<string, string>();
        public DataAccess()
        {
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside the quoted SQL literal it is placed
        /// in: ab'c becomes ab''c. Null is returned unchanged.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// Any value other than "2" or "3", including "1" and null, takes the default query, which
        /// also returns AREA_CODE. Rows are the enabled lookup rows whose value code starts with
        /// ACCOUNT_NO. BANKCODE, CIS, ID and AREA_CODE come from scalar subqueries on the same
        /// lookup type, so each row repeats them, and each of those codes may occur only once per
        /// type or the subquery fails.
        /// </summary>
        public DataTable GetBankAccount(string bankType)
        {
            dic[StaticConstant.UNIQUE_FLAG] = StringHelper.GetGUID();
            DataTable outdt = null;
            string strSql = string.Empty;
            switch (bankType)
            {
                case "2":
                    //招商银行
                    strSql = @"SELECT LOOKUP_VALUE_NAME AS BANK_ACCOUNT,ATTRIBUTE2 AS BRANCH_BANK FROM T_FI_LOOKUP_VALUE WHERE IS_ENABLE='1' 
                        AND LOOKUP_TYPE_CODE='CMB' AND LOOKUP_VALUE_CODE LIKE 'ACCOUNT_NO%'";
                    break;
                case "3":
                    //工行电票
                    strSql = @"SELECT  A.LOOKUP_VALUE_NAME AS BANK_ACCOUNT,(SELECT S.LOOKUP_VALUE_NAME FROM T_FI_LOOKUP_VALUE S WHERE S.LOOKUP_TYPE_CODE=A.LOOKUP_TYPE_CODE AND S.LOOKUP_VALUE_CODE='BANKCODE') AS BANKCODE, (SELECT S.LOOKUP_VALUE_NAME FROM T_FI_LOOKUP_VALUE S WHERE S.LOOKUP_TYPE_CODE=A.LOOKUP_TYPE_CODE AND S.LOOKUP_VALUE_CODE='CIS') AS CIS, (SELECT S.LOOKUP_VALUE_NAME FROM T_FI_LOOKUP_VALUE S WHERE S.LOOKUP_TYPE_CODE=A.LOOKUP_TYPE_CODE AND S.LOOKUP_VALUE_CODE='ID') AS ID  FROM T_FI_LOOKUP_VALUE A  WHERE IS_ENABLE='1' AND LOOKUP_TYPE_CODE='ICBCBILL' AND LOOKUP_VALUE_CODE LIKE 'ACCOUNT_NO%'";
                    break;
                case "1":
                    //光大银行
                default:
                    //工行
                    strSql = @"SELECT  A.LOOKUP_VALUE_NAME AS BANK_ACCOUNT,(SELECT S.LOOKUP_VALUE_NAME FROM T_FI_LOOKUP_VALUE S WHERE S.LOOKUP_TYPE_CODE=A.LOOKUP_TYPE_CODE AND S.LOOKUP_VALUE_CODE='BANKCODE') AS BANKCODE, (SELECT S.LOOKUP_VALUE_NAME FROM T_FI_LOOKUP_VALUE S WHERE S.LOOKUP_TYPE_CODE=A.LOOKUP_TYPE_CODE AND S.LOOKUP_VALUE_CODE='CIS') AS CIS, (SELECT S.LOOKUP_VALUE_NAME FROM T_FI_LOOKUP_VALUE S WHERE S.LOOKUP_TYPE_CODE=A.LOOKUP_TYPE_CODE AND S.LOOKUP_VALUE_CODE='ID') AS ID ,(SELECT S.LOOKUP_VALUE_NAME FROM T_FI_LOOKUP_VALUE S WHERE S.LOOKUP_TYPE_CODE=A.LOOKUP_TYPE_CODE AND S.LOOKUP_VALUE_CODE='AREA_CODE') AS AREA_CODE  FROM T_FI_LOOKUP_VALUE A  WHERE IS_ENABLE='1' AND LOOKUP_TYPE_CODE='ICBC' AND LOOKUP_VALUE_CODE LIKE 'ACCOUNT_NO%'";

                    break;
            }
            // The SQL carries no parameters, so an empty dictionary is passed together with the
            // GUID stored above.
            return DBVairable.QueryDataByVairable(strSql, new Dictionary<string, string>(), dic[StaticConstant.UNIQUE_FLAG].ToString());
        }

        /// <summary>
        /// 获取票号
        /// </summary>
        /// <param name="type_code"></param>
        /// <param name="value_code"></param>
        /// <returns></returns>
        public string GetLookupValueName(string type_code, string value_code)
        {
            // Returns an empty string when no enabled row matches. With several matches, only the
            // first row's value is used, trimmed. A null argument throws at Trim.
            string valuename = string.Empty;
            // Both codes are trimmed and escaped, and the value code must match exactly.
            string strSql = "SELECT LOOKUP_VALUE_NAME FROM T_FI_LOOKUP_VALUE WHERE IS_ENABLE='1' " +
                "AND LOOKUP_TYPE_CODE='" + EscapeSql(type_code.Trim()) + "' AND LOOKUP_VALUE_CODE = '" + EscapeSql(value_code.Trim()) + "'";
            SqlQueryParser sqlParser = new SqlQueryParser();
            IDictionary<string, string> idic = new Dictionary<string, string>();
            DataTable outdt = sqlParser.Sql(strSql).Query(idic);
            if (outdt != null && outdt.Rows.Count >= 1)
            {
                valuename = outdt.Rows[0]["LOOKUP_VALUE_NAME"].ToString().Trim();
            }
            return valuename;
        }

        /// <summary>
        /// 根据列名获取票号
        /// </summary>
        /// <param name="type_code"></param>
        /// <param name="value_code"></param>
        /// <returns></returns>
        public string GetLookupValueSelfName(string type_code, string value_code, string valuename, string selfName)
        {
            // Returns an empty string both when selfName is rejected and when no row matches.
            string valuesnames = string.Empty;
            // selfName becomes a column name in the SQL text, so it must be a plain identifier:
            // ATTRIBUTE2 passes, while A.B or a name with spaces returns empty without querying.
            if (!Regex.IsMatch(selfName.Trim(), "^[A-Za-z_][A-Za-z0-9_]*$"))
            {
                return valuesnames;
            }
            // value_code is a LIKE prefix, so ACCOUNT_NO matches ACCOUNT_NO1 and ACCOUNT_NO2, and
            // an underscore in it matches any single character. valuename must match exactly.
            string strSql = "SELECT " + selfName.Trim() + " FROM T_FI_LOOKUP_VALUE WHERE IS_ENABLE='1' " +
                "AND LOOKUP_TYPE_CODE='" + EscapeSql(type_code.Trim()) + "' AND LOOKUP_VALUE_CODE LIKE '" + EscapeSql(value_code.Trim()) + "%' AND LOOKUP_VALUE_NAME='" + EscapeSql(valuename.Trim()) + "'";
            SqlQueryParser sqlParser = new SqlQueryParser();
            IDictionary<string, string> idic = new Dictionary<string, string>();
            DataTable outdt = sqlParser.Sql(strSql).Query(idic);
            if (outdt != null && outdt.Rows.Count >= 1)
            {
                // The column is read by index because its name varies with selfName.
                valuesnames = outdt.Rows[0][0].ToString().Trim();
            }
            return valuesnames;
        }


        /// <summary>
        /// 更新票号
        /// </summary>
        /// <param name="type_code"></param>
        /// <param name="value_code"></param>
        /// <param name="nameValue"></param>
        /// <returns></returns>
        public bool UpdateLookupValueName(string type_code, string value_code, string nameValue)
        {
            string valuename = string.Empty;
            // Changes every enabled row with this type and value code. The result is true when at
            // least one row changed and false when none matched.
            string strSql = "UPDATE T_FI_LOOKUP_VALUE SET LOOKUP_VALUE_NAME='" + EscapeSql(nameValue.Trim()) + "' WHERE IS_ENABLE='1' " +
                "AND LOOKUP_TYPE_CODE='" + EscapeSql(type_code.Trim()) + "' AND LOOKUP_VALUE_CODE = '" + EscapeSql(value_code.Trim()) + "'";
            SqlQueryParser sqlParser = new SqlQueryParser();
            IDictionary<string, string> idic = new Dictionary<string, string>();
            int outdt = sqlParser.Sql(strSql).Update(idic);
            if (outdt >= 1)
                return true;
            else
                return false;
        }


        /// <summary>
        /// 获取下载电子票据的查询条件
        /// </summary>
        /// <returns></returns>
        public DataTable GetDownEBillDt(string accno)
        {
            // Only enabled rows with business type '1', a non-null RETURN_BILL and this exact
            // account number are returned. DEAL_DATE comes back as yyyyMMdd text through TO_CHAR.
            string sqlString = "SELECT RETURN_BILL,BANK_SERIAL_NO,TO_CHAR(DEAL_DATE,'YYYYMMDD') DEAL_DATE FROM T_FI_BANK_MSG WHERE IS_ENABLE='1' " +
                "AND RETURN_BILL IS NOT NULL AND BUSINESS_TYPE='1'  AND ACCOUNT_NO='" + EscapeSql(accno) + "'";
            SqlQueryParser sqlParser = new SqlQueryParser();
            IDictionary<string, string> dic = new Dictionary<string, string>();
            DataTable retDt = sqlParser.Sql(sqlString).Query(dic);
            return retDt;
        }

        public DataTable GetPaymentDt()
        {
            // Fixed query with no arguments: every signed-flag row with transaction code QBPPAYL,
            // across all accounts.
            string sqlString = "SELECT ACCOUNT_NO,BILL_NO,BILL_SIGN_CODE FROM T_FI_BILL_OPERATION WHERE SIGN_FLAG='1' AND TRANS_CODE='QBPPAYL'";
            SqlQueryParser sqlParser = new SqlQueryParser();
            IDictionary<string, string> dic = new Dictionary<string, string>();
            DataTable retDt = sqlParser.Sql(sqlString).Query(dic);
            return retDt;
        }

        public DataTable GetSignbillDt()
        {
            // Same shape for the two sign-off codes; TRANS_CODE is returned so callers can tell
            // the two kinds of row apart.
            string sqlString = "SELECT TRANS_CODE,ACCOUNT_NO,BILL_NO,BILL_SIGN_CODE FROM T_FI_BILL_OPERATION WHERE SIGN_FLAG='1' AND TRANS_CODE IN ('QBENDOS','QBPCOLS')";
            SqlQueryParser sqlParser = new SqlQueryParser();
            IDictionary<string, string> dic = new Dictionary<string, string>();
            DataTable retDt = sqlParser.Sql(sqlString).Query(dic);
            return retDt;
        }


        /// <summary>
        /// 获取系统中票据的信息
        /// </summary>
        /// <param name="trans_code"></param>
        /// <param name="billno"></param>
        /// <returns></returns>
        public DataTable GetBillOperationDt(string trans_code, string billno)
        {
            // Both queries below reuse this one GUID.
            dic[StaticConstant.UNIQUE_FLAG] = StringHelper.GetGUID();

            // trans_code is a comma-separated list. Each item is trimmed, stripped of surrounding
            // single quotes, escaped and requoted, so " QBENDOS,'QBPCOLS' " becomes
            // 'QBENDOS','QBPCOLS'. An empty string gives IN (''), which matches nothing and leads
            // to the fallback query.
            string[] codes = trans_code.Trim().Split(',');
            for (int i = 0; i < codes.Length; i++)
            {
                codes[i] = "'" + EscapeSql(codes[i].Trim().Trim('\'')) + "'";
            }
            // Besides the IN list, TRANS_CODE must start with Q. BILL_TYPE comes from the bill
            // detail row with the same bill number.
            string strSql = "SELECT TRANS_CODE,ACCOUNT_NO,BILL_NO,BILL_SIGN_CODE,(SELECT BD.BILL_TYPE FROM T_FI_BILL_DETAIL BD WHERE BD.BILL_NO=BO.BILL_NO) AS BILL_TYPE FROM T_FI_BILL_OPERATION BO "
                + " WHERE SIGN_FLAG='1' AND TRANS_CODE  in (" + string.Join(",", codes) + @")  AND BO.BILL_NO='" + EscapeSql(billno.Trim()) + @"' AND (TRANS_CODE LIKE 'Q%')";
            DataTable retDt = DBVairable.QueryDataByVairable(strSql, new Dictionary<string, string>(), dic[StaticConstant.UNIQUE_FLAG].ToString());
            // When no operation row exists, the fallback reads the bill simple table. It returns
            // the same five columns, with empty TRANS_CODE and BILL_SIGN_CODE and the account
            // taken from HOLD_ACCOUNT, or BILL_HOLD_ACCOUNT when that is null.
            if (retDt == null || retDt.Rows.Count <= 0)
            {
                strSql = "SELECT '' AS TRANS_CODE, NVL(BS.HOLD_ACCOUNT,BS.BILL_HOLD_ACCOUNT) AS ACCOUNT_NO,BS.BILL_NO,'' AS BILL_SIGN_CODE,BS.BILL_TYPE FROM T_FI_BILL_SIMPLE BS WHERE 1=1 AND BILL_NO='" + EscapeSql(billno) + "'";
                retDt = DBVairable.QueryDataByVairable(strSql, new Dictionary<string, string>(), dic[StaticConstant.UNIQUE_FLAG].ToString());
            }
            return retDt;
        }

        public DataTable GetSimplebillDt()
        {
            // TO_DATE(TO_CHAR(SYSDATE,'YYYYMMDD'),'YYYYMMDD') is midnight today, so only enabled
            // rows updated since the start of the current day are returned.
            string sqlString = "SELECT BILL_NO, SIGN_ACCOUNT FROM T_FI_BILL_SIMPLE WHERE IS_ENABLE='1' AND LAST_UPDATED_DATE>=TO_DATE(TO_CHAR(SYSDATE,'YYYYMMDD'),'YYYYMMDD')";
            SqlQueryParser sqlParser = new SqlQueryParser();
            IDictionary<string, string> dic = new Dictionary<string, string>();
            DataTable retDt = sqlParser.Sql(sqlString).Query(dic);
            return retDt;
        }



        /// <summary>
        /// 操作类型
        /// </summary>
        /// <param name="tradecode"></param>
        /// <returns></returns>
        public string GetOptype(string tradecode)
        {
            // Codes map to "1" through "16" in the listed order. Any other code, including an
            // empty one, yields "11", the same as QBPCOLS. A null argument throws at Trim.
            tradecode = tradecode.Trim();
            string optype = string.Empty;
            switch (tradecode)
            {
                case "QBENDOL":
                    optype = "1";
                    break;
                case "QBDISCL":
                    optype = "2";
                    break;
                case "QBPPAYL":
                    optype = "3";
                    break;
                case "QBPCOLL":
                    optype = "4";
                    break;
                case "QBDISCR":
                    optype = "5";
                    break;
                case "QBBILLC":
                    optype = "6";
                    break;
                case "QBPCOLC":
                    optype = "7";
                    break;
                case "QBENDOC":
                    optype = "8";
                    break;
                case "QBDISCC":
                    optype = "9";
                    break;
                case "QBPPAYC":
                    optype = "10";
                    break;
                case "QBPCOLS":
                    optype = "11";
                    break;
                case "QBENDOS":
                    optype = "12";
                    break;
                case "QBDISCS":
                    optype = "13";
                    break;
                case "QBPPAYS":
                    optype = "14";
                    break;
                case "QBIMPL":
                    optype = "15";
                    break;
                case "QBCHCKL":
                    optype = "16";
                    break;
                default:
                    optype = "11";
                    break;
            }
            return optype;
        }



        /// <summary>
        /// 工行操作名称转换
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public string GetTransName(string code)
        {
            // Returns the display name for the listed codes and an empty string for any other
            // code. A null argument throws at Trim.
            string transname = string.Empty;
            switch (code.Trim())
            {
                case "QBENDOS":
                    transname = "可背书转让签收";
                    break;
                case "QBPCOLS":
                    transname = "可提示收票签收";
                    break;
                case "QBPPAYS":
                    transname = "可提示付款签收";
                    break;
                case "QBPPAYL":
                    transname = "可提示付款";
                    break;
                case "QBSINFO":
                    transname = "票据简单信息查询";
                    break;
                case "QBIINFO":
                    transname = "票据详细信息查询";
                    break;
                case "QBDISCL":
                    transname = "可贴现";
                    break;
                case "BIPPAY":
                    transname = "提示付款";
                    break;
                case "BSPCOL":
                    transname = "提示收票签收";
                    break;
                case "BSENDO":
                    transname = "背书转让签收";
                    break;
            }
            return transname;
        }
    }
}
