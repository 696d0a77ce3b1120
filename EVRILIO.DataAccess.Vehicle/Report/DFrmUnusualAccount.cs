/*
 * Lists dealer account flow records of business type E with dealer, account name, fund type,
 * status label, scaled amount and creator, narrowed by optional filters from the dictionary. Each
 * filter is appended only when its key exists with a non-null value, and the dealer list is
 * checked by CheckInList before being pasted into the SQL as literal text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.DataAccess.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    ///（车辆）异常资金流水查询
    /// </summary>
    public class DFrmUnusualAccount
    {
        /// <summary>
        /// （车辆）异常资金流水查询
        /// </summary>
        public DataTable QueryUnusualAccount(IDictionary<string, string> dicParam)
        {
            SqlQueryParser parser = new SqlQueryParser();
            // Amounts are shown divided by 10000 and rounded to 6 places, so a stored 125000
            // appears as 12.5. Account and dealer names come from scalar subqueries, and the
            // status label from F_DB_GETLOOKVALUE with lookup VE0141.
            parser.Sql(@"  SELECT O.DLR_CODE,  /*客户编号*/
                                 O.DLR_SHORT_NAME, /*客户名*/
                                 (SELECT D.DLR_SHORT_NAME FROM  T_MDM_ORG_DLR D WHERE D.DLR_ID=R.DLR_ID) DLR_NAME, /*专营店名称*/
                                 R.DLR_ID,
                                 R.CAR_BRAND_CODE,  /*帐户*/
                                (SELECT T.DLR_ACCOUNT_NAME FROM T_VE_DB_DLR_ACCOUNT T WHERE T.DLR_ACCOUNT_CODE=R.CAR_BRAND_CODE AND T.MODEL_NAME='VE') DLR_ACCOUNT_NAME,/*账户*/
                                 R.PURCASH_TYPE_ID,  /*资金类型*/
                                 P.PURCASH_TYPE_NAME,  /*资金类型名称*/
                                 F_DB_GETLOOKVALUE('VE0141', R.AUDIT_STATUS, '') AUDIT_STATUS_NAME,  /*状态名*/
                                 TO_CHAR(R.BUSINESS_DATE,'YYYY-MM-DD') BUSINESS_DATE ,  /*发生日期*/
                                 ROUND(NVL(R.TRAN_AMOUNT, 0) / 10000, 6) AS TRAN_AMOUNT,  /*金额*/
                                 R.PV_BANK,   /*开户行*/
                                 R.PV_ACCOUNT,  /*开户帐号*/
                                 F_CYVATRA_GET_EMPNAME_BY_USERID(R.CREATOR) CREATOR,  /*记录人*/
                                 TO_CHAR(R.CREATED_DATE,'YYYY-MM-DD') CREATED_DATE
                                 FROM T_VE_BU_DLR_ACCOUNT_R_INFO R,
                                 T_MDM_ORG_DLR              O,
                                 T_VE_DB_PURCASH_TYPE       P
                           WHERE R.DLR_ID = O.DLR_ID
                             AND R.PURCASH_TYPE_ID = P.PURCASH_TYPE_ID
                             AND R.BUSINESS_TYPE = 'E'
                        ");
            // Only null is checked here, so an empty DLR_ID string reaches CheckInList and throws,
            // since an empty unquoted item is rejected.
            if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"] != null)
            {
                parser.Sql("     AND R.DLR_ID  IN (" + CheckInList(dicParam["DLR_ID"].ToString()) + ")");
            }        
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && dicParam["CAR_BRAND_CODE"] != null)
            {
                parser.Sql("CAR_BRAND_CODE", "     AND R.CAR_BRAND_CODE=@CAR_BRAND_CODE", DbDataType.NVarChar);
            }
            if (dicParam.ContainsKey("AUDIT_STATUS") && dicParam["AUDIT_STATUS"] != null)
            {
                parser.Sql("AUDIT_STATUS", "     AND R.AUDIT_STATUS=@AUDIT_STATUS", DbDataType.NVarChar);
            }
            if (dicParam.ContainsKey("BUSINESS_DATE_BEGIN") && dicParam["BUSINESS_DATE_BEGIN"] != null)
            {
                // Dates are parsed as YYYY-MM-DD at midnight; the end bound uses <=, so it covers
                // only the midnight instant of the end day for any BUSINESS_DATE carrying a time
                // part.
                parser.Sql("BUSINESS_DATE_BEGIN", "     AND R.BUSINESS_DATE >= TO_DATE(@BUSINESS_DATE_BEGIN,'YYYY-MM-DD')", DbDataType.NVarChar);
            }
            if (dicParam.ContainsKey("BUSINESS_DATE_END") && dicParam["BUSINESS_DATE_END"] != null)
            {
                parser.Sql("BUSINESS_DATE_END", "     AND R.BUSINESS_DATE <= TO_DATE(@BUSINESS_DATE_END,'YYYY-MM-DD')", DbDataType.NVarChar);
            }
            if (dicParam.ContainsKey("TRAN_AMOUNT_BEGIN") && dicParam["TRAN_AMOUNT_BEGIN"] != null)
            {
                // Amount bounds are bound as NVarChar text and compared with the stored, unscaled
                // column, so a row shown as 12.5 needs bounds around 125000.
                parser.Sql("TRAN_AMOUNT_BEGIN", "     AND R.TRAN_AMOUNT >= @TRAN_AMOUNT_BEGIN", DbDataType.NVarChar);
            }
            if (dicParam.ContainsKey("TRAN_AMOUNT_END") && dicParam["TRAN_AMOUNT_END"] != null)
            {
                parser.Sql("TRAN_AMOUNT_END", "     AND R.TRAN_AMOUNT <= @TRAN_AMOUNT_END", DbDataType.NVarChar);
            }
            return parser.Query(dicParam);
        }

        /// <summary>
        /// 校验 IN 列表内容，以逗号分隔，每一项须为单引号括起的字母、数字、下划线、横线和空格，或纯数字
        /// </summary>
        private static string CheckInList(string value)
        {
            // Same rules as the copy in DDLRCarTurnReport: quoted items of letters, digits,
            // underscore, hyphen and space, or unquoted digit-only items; any other item throws
            // ArgumentException.
            foreach (string item in value.Split(','))
            {
                string token = item.Trim();
                bool quoted = token.Length >= 2 && token[0] == '\'' && token[token.Length - 1] == '\'';
                string body = quoted ? token.Substring(1, token.Length - 2) : token;
                if (!quoted && body.Length == 0)
                    throw new ArgumentException("Invalid list value.");
                foreach (char ch in body)
                {
                    bool ok = quoted
                        ? (char.IsLetterOrDigit(ch) || ch == '_' || ch == '-' || ch == ' ')
                        : (ch >= '0' && ch <= '9');
                    if (!ok)
                        throw new ArgumentException("Invalid list value.");
                }
            }
            // The validated string is returned as given and used directly inside the IN list.
            return value;
        }
    }
}
