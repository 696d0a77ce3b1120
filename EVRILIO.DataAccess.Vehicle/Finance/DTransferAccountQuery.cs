/*
 * Builds and runs Oracle-style SQL through SqlQueryParser to list enabled dealer accounts and the
 * sent transfer records. QueryData and QueryDataExport share the same join and the same optional
 * filters; they differ only in column naming and in how the parser returns results. Each method
 * creates a new parser, sets the base SQL first, then adds filter fragments, then runs the query
 * with the caller's dictionary.
 */
using System;
using System.Collections.Generic;
using System.Data;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Finance
{
    /// <summary>
    /// 说明：划款记录查询
    /// </summary>
    public class DTransferAccountQuery
    {
        /// <summary>
        /// 查询当前后台登陆人的信息
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryUser(IDictionary<string, string> dicParam)
        {
            var oSqlQueryParser = new SqlQueryParser();
            // Returns code, name and id of dealer accounts whose IS_ENABLE is '1' and MODEL_NAME
            // is 'VE'; the SQL has no @ placeholders.
            oSqlQueryParser.Sql(@"SELECT  X.DLR_ACCOUNT_CODE, X.DLR_ACCOUNT_NAME,X.DLR_ACCOUNT_ID
                          FROM T_VE_DB_DLR_ACCOUNT X
                         WHERE X.IS_ENABLE = '1'
                           AND X.MODEL_NAME = 'VE'
                        ");
            return oSqlQueryParser.Query(dicParam);
        }
        /// <summary>
        /// 查询数据
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryData(IDictionary<string, string> dicParam)
        {
            var oSqlQueryParser = new SqlQueryParser();
            // Subquery C inner-joins bank messages to send records on ELECTRO_MONEY_ID, so only
            // messages with a send row flagged 'Y' survive. The LEFT JOIN keeps those rows when no
            // history row exists; CAR_BRAND_CODE is then null. The trailing WHERE 1 = 1 lets each
            // added fragment begin with AND.
            oSqlQueryParser.Sql(@"SELECT H.CAR_BRAND_CODE /*专营店账户*/,
                               C.DEAL_DATE      /*交易日期*/,
                               C.ACCOUNT_NO     /*风神帐号*/,
                               C.AMOUNT         /*金额*/,
                               C.RECIPIENT_NAME /*客户名称*/,
                               C.SYSTEM_CODE    /*发送系统*/,
                               C.SUMMARY        /*摘要*/,
                               C.ADD_INFO       /*附件信息*/
                          FROM (SELECT A.DEAL_DATE        AS DEAL_DATE,
                                       A.ACCOUNT_NO       AS ACCOUNT_NO,
                                       A.AMOUNT           AS AMOUNT,
                                       A.RECIPIENT_NAME   AS RECIPIENT_NAME,
                                       B.SYSTEM_CODE      AS SYSTEM_CODE,
                                       A.SUMMARY          AS SUMMARY,
                                       A.ADD_INFO         AS ADD_INFO,
                                       A.ELECTRO_MONEY_ID AS ELECTRO_MONEY_ID
                                  FROM T_FI_BANK_MSG A, T_FI_MONEY_SEND B
                                 WHERE A.ELECTRO_MONEY_ID = B.ELECTRO_MONEY_ID
                                   AND B.SEND_FLAG = 'Y') C
                          LEFT JOIN T_IFR_VE_FI_Y2V_YQ_HIS H
                            ON H.SENDID = C.ELECTRO_MONEY_ID
                         WHERE 1 = 1
                        ");
            // Each fragment is registered under the dictionary key whose value binds its @
            // placeholder of the same name. Filtering on H.CAR_BRAND_CODE by equality drops the
            // rows where the left join found no history row.
            oSqlQueryParser.Sql("CAR_BRAND_CODE", "      AND H.CAR_BRAND_CODE = @CAR_BRAND_CODE/*品牌*/", DbDataType.String);
            oSqlQueryParser.Sql("RECIPIENT_NAME", "      AND C.RECIPIENT_NAME = @RECIPIENT_NAME/*客户名称*/", DbDataType.String);
            oSqlQueryParser.Sql("ACCOUNT_NO", "      AND C.ACCOUNT_NO = @ACCOUNT_NO/*风神帐号*/", DbDataType.String);
            oSqlQueryParser.Sql("SYSTEM_CODE", "      AND C.SYSTEM_CODE = @SYSTEM_CODE/*发送系统*/", DbDataType.String);
            // Both amount bounds are inclusive and are bound as strings, so the database converts
            // them when comparing with AMOUNT.
            oSqlQueryParser.Sql("S_AMOUNT", "      AND C.AMOUNT >= @S_AMOUNT/*金额开始*/", DbDataType.String);
            oSqlQueryParser.Sql("E_AMOUNT", "      AND C.AMOUNT <= @E_AMOUNT/*金额结束*/", DbDataType.String);
            // The start date is parsed as YYYY-MM-DD at midnight, so every transaction on that day
            // passes the >= test.
            oSqlQueryParser.Sql("S_TIME", "      AND C.DEAL_DATE >= TO_DATE( @S_TIME,'YYYY-MM-DD')/*交易开始日期*/", DbDataType.String);
            // Adding 1 to the end date and testing with < keeps the whole end day. For end date D,
            // a deal at 23:59 on D passes, while midnight of D+1 is excluded.
            oSqlQueryParser.Sql("E_TIME", "      AND C.DEAL_DATE < TO_DATE( @E_TIME,'YYYY-MM-DD')+1/*交易结束日期*/", DbDataType.String);
            // Uses QueryPage and returns a dictionary, not the DataTable that Query returns in the
            // other methods.
            return oSqlQueryParser.QueryPage(dicParam);
        }
        /// <summary>
        /// 导出数据
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryDataExport(IDictionary<string, string> dicParam)
        {
            var oSqlQueryParser = new SqlQueryParser();
            // Uses the same SQL as QueryData except that the output columns take Chinese aliases,
            // which become the exported column names. Changes to the join or filters must be
            // repeated in both methods, or the export will not match the on-screen list.
            oSqlQueryParser.Sql(@"SELECT H.CAR_BRAND_CODE AS 专营店账户,
                               C.DEAL_DATE      AS 交易日期,
                               C.ACCOUNT_NO     AS 风神帐号,
                               C.AMOUNT         AS 金额,
                               C.RECIPIENT_NAME AS 客户名称,
                               C.SYSTEM_CODE    AS 发送系统,
                               C.SUMMARY        AS 摘要,
                               C.ADD_INFO       AS 附件信息
                          FROM (SELECT A.DEAL_DATE        AS DEAL_DATE,
                                       A.ACCOUNT_NO       AS ACCOUNT_NO,
                                       A.AMOUNT           AS AMOUNT,
                                       A.RECIPIENT_NAME   AS RECIPIENT_NAME,
                                       B.SYSTEM_CODE      AS SYSTEM_CODE,
                                       A.SUMMARY          AS SUMMARY,
                                       A.ADD_INFO         AS ADD_INFO,
                                       A.ELECTRO_MONEY_ID AS ELECTRO_MONEY_ID
                                  FROM T_FI_BANK_MSG A, T_FI_MONEY_SEND B
                                 WHERE A.ELECTRO_MONEY_ID = B.ELECTRO_MONEY_ID
                                   AND B.SEND_FLAG = 'Y') C
                          LEFT JOIN T_IFR_VE_FI_Y2V_YQ_HIS H
                            ON H.SENDID = C.ELECTRO_MONEY_ID
                         WHERE 1 = 1
                        ");
            // These fragments and keys must match QueryData's, so the same dictionary gives the
            // same row set in both methods.
            oSqlQueryParser.Sql("CAR_BRAND_CODE", "      AND H.CAR_BRAND_CODE = @CAR_BRAND_CODE/*品牌*/", DbDataType.String);
            oSqlQueryParser.Sql("RECIPIENT_NAME", "      AND C.RECIPIENT_NAME = @RECIPIENT_NAME/*客户名称*/", DbDataType.String);
            oSqlQueryParser.Sql("ACCOUNT_NO", "      AND C.ACCOUNT_NO = @ACCOUNT_NO/*风神帐号*/", DbDataType.String);
            oSqlQueryParser.Sql("SYSTEM_CODE", "      AND C.SYSTEM_CODE = @SYSTEM_CODE/*发送系统*/", DbDataType.String);
            oSqlQueryParser.Sql("S_AMOUNT", "      AND C.AMOUNT >= @S_AMOUNT/*金额开始*/", DbDataType.String);
            oSqlQueryParser.Sql("E_AMOUNT", "      AND C.AMOUNT <= @E_AMOUNT/*金额结束*/", DbDataType.String);
            oSqlQueryParser.Sql("S_TIME", "      AND C.DEAL_DATE >= TO_DATE( @S_TIME,'YYYY-MM-DD')/*交易开始日期*/", DbDataType.String);
            oSqlQueryParser.Sql("E_TIME", "      AND C.DEAL_DATE < TO_DATE( @E_TIME,'YYYY-MM-DD')+1/*交易结束日期*/", DbDataType.String);
            // Calls Query rather than QueryPage, returning the result as one DataTable for export.
            return oSqlQueryParser.Query(dicParam);
        }

    }
}
