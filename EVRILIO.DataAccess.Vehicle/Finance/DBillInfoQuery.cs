/*
 * Queries commercial bills (drafts) and their transfer records in Oracle, taking optional filters
 * from the caller's string dictionary. QueryBillInfo lists bills with Chinese captions and decoded
 * type, state and endorsement flags. It returns either a paged result or a full table wrapped in a
 * success result. QueryBackInfo pages a bill's endorsement history, newest first. QueryFrontInfo
 * returns plain bill detail columns for a bill number as an unpaged DataTable. Each method builds
 * its own SqlQueryParser and runs it once, so no state is shared between calls.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections;
using System.Collections.Generic;
using EVRILIO.Tools;
using EVRILIO.DataAccess;
using EVRILIO.DataAccess.Common;

namespace EVRILIO.DataAccess.Vehicle.Finance
{
    /// <summary>
    /// 票据信息查询
    /// </summary>
    public class DBillInfoQuery
    {
        /// <summary>
        /// 票据信息查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryBillInfo(IDictionary<string, string> dicParam)
        {
            // Overwritten in both branches below; this initial dictionary is never returned.
            IDictionary<string, object> dicRes = new Dictionary<string, object>();
            //查询
            SqlQueryParser sqlpQuery = new SqlQueryParser();

            // The inner join on the lookup subquery supplies the state name. A bill whose
            // BILL_STATE has no lookup value of that type drops out of the result. Each DECODE
            // maps one code and sends everything else, null included, to the other label. A
            // BILL_TYPE of AC02 or null therefore shows as 商承.
            sqlpQuery.Sql(@"SELECT A.BILL_DETAIL_ID,/*电子票据单_详细单ID*/
                               A.BILL_NO AS 票据号码,/*票据号码*/
                               A.SIGN_DATE AS 签收日期,/*签收日期*/
                               A.BILL_OPEN_DATE AS 开票日期,/*开票日期*/
                               A.BILL_DUE_DATE AS 到期日,/*到期日*/
                               A.AMOUNT AS 金额,/*金额*/
                               A.BILL_OPEN_NAME AS 出票人,/*出票人*/
                               A.BILL_OPEN_ACCOUNT AS 出票账号,/*出票账号*/
                               A.BILL_OPEN_BANK AS 出票银行,/*出票银行*/
                               A.BILL_HOLD_NAME AS 持票人,/*持票人*/
                               DECODE(A.BILL_TYPE, 'AC01', '银承', '商承') AS 票据类别,/*票据类别*/
                               B.LOOKUP_VALUE_NAME AS 票据状态,/*票据状态*/
                               DECODE(A.RECITE_FLAG, 'EM00', '可再转让', '不得转让') AS 禁止背书标识/*禁止背书标识*/
                          FROM CYVATRA.T_FI_BILL_DETAIL A,
                               (SELECT T.LOOKUP_TYPE_CODE, T.LOOKUP_VALUE_CODE, T.LOOKUP_VALUE_NAME
                                  FROM T_CYVATRA_LOOKUP_VALUE T
                                 WHERE T.LOOKUP_TYPE_CODE = 'VE0158') B
                         WHERE A.BILL_STATE = B.LOOKUP_VALUE_CODE
                        ");
            sqlpQuery.Sql("BILL_TYPE", "         AND A.BILL_TYPE = @BILL_TYPE/*票据种类：AC01银承；AC02商承*/", DbDataType.String);
            // The name filters go through Like rather than an equality fragment. The pattern
            // handling belongs to SqlQueryParser.Like.
            sqlpQuery.Like("BILL_NO", "        AND A.BILL_NO LIKE @BILL_NO/*票据号码*/");
            sqlpQuery.Like("BILL_OPEN_NAME", "        AND A.BILL_OPEN_NAME LIKE @BILL_OPEN_NAME/*出票名称*/");
            sqlpQuery.Like("BILL_HOLD_NAME", "        AND A.BILL_HOLD_NAME LIKE @BILL_HOLD_NAME/*当前持票人名称*/");
            // Each date range is inclusive of the start date. The end bound is midnight after the
            // end date, so rows on the end day itself are kept.
            sqlpQuery.Sql("S_BILL_DUE_DATE", "        AND A.BILL_DUE_DATE >= TO_DATE(@S_BILL_DUE_DATE,'YYYY-MM-DD')/*到期日*/", DbDataType.String);
            sqlpQuery.Sql("E_BILL_DUE_DATE", "        AND A.BILL_DUE_DATE < TO_DATE(@E_BILL_DUE_DATE,'YYYY-MM-DD')+1/*到期日*/", DbDataType.String);
            sqlpQuery.Sql("S_BILL_OPEN_DATE", "        AND A.BILL_OPEN_DATE >= TO_DATE(@S_BILL_OPEN_DATE,'YYYY-MM-DD')/*出票日期*/", DbDataType.String);
            sqlpQuery.Sql("E_BILL_OPEN_DATE", "        AND A.BILL_OPEN_DATE < TO_DATE(@E_BILL_OPEN_DATE,'YYYY-MM-DD')+1/*出票日期*/", DbDataType.String);
            sqlpQuery.Sql("S_SIGN_DATE", "        AND A.SIGN_DATE >= TO_DATE(@S_SIGN_DATE,'YYYY-MM-DD')/*签收日期*/", DbDataType.String);
            sqlpQuery.Sql("E_SIGN_DATE", "        AND A.SIGN_DATE < TO_DATE(@E_SIGN_DATE,'YYYY-MM-DD')+1/*签收日期*/", DbDataType.String);

            // The presence of a PAGE key alone selects paging. Otherwise the whole result is
            // fetched and placed under StaticConstant.DT_RESULT in a success result, so both
            // branches return the same dictionary shape.
            if (dicParam.Keys.Contains("PAGE"))
            {
                dicRes = sqlpQuery.QueryPage(dicParam);
            }
            else
            {
                dicRes = ExecutionResult.QuerySuccess();
                dicRes[StaticConstant.DT_RESULT] = sqlpQuery.Query(dicParam);
            }

            return dicRes;
        }

        /// <summary>
        /// 背书信息查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryBackInfo(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlpSel = new SqlQueryParser();
            // Reads the endorsement records table. The columns keep their database names because
            // the result is paged rather than exported.
            sqlpSel.Sql(@"SELECT B.BILL_OPEN_NAME         AS BILL_OPEN_NAME,/*出票人姓名*/
                               B.SIGN_DATE              AS SIGN_DATE,/*背书日期*/
                               B.BILL_OPEN_ACCOUNT      AS BILL_OPEN_ACCOUNT,/*出票帐号*/
                               B.NEXT_BILL_OPEN_NAME    AS NEXT_BILL_OPEN_NAME,/*交易后手名称*/
                               B.NEXT_BILL_OPEN_ACCOUNT AS NEXT_BILL_OPEN_ACCOUNT/*交易后手帐号*/
                          FROM T_FI_BILL_DETAIL_RD B
                         WHERE 1 = 1
                        ");
            sqlpSel.Sql("BILLNO", "   AND B.BILL_NO = @BILL_NO/*票据号码*/", DbDataType.String);
            // Sorted by endorsement date descending, so the latest transfer comes first on page
            // one.
            sqlpSel.Sql(@" ORDER BY B.SIGN_DATE DESC
                        ");

            return sqlpSel.QueryPage(dicParam);
        }

        /// <summary>
        /// 前手信息查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryFrontInfo(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlpSel = new SqlQueryParser();
            // Returns the bill detail columns with their database names and no paging. The only
            // optional filter is an exact bill-number match.
            sqlpSel.Sql(@"SELECT A.RECEIVE_ACCOUNT   AS RECEIVE_ACCOUNT,
                               A.RECEIVE_BANK      AS RECEIVE_BANK,
                               A.BILL_OPEN_DATE    AS BILL_OPEN_DATE,
                               A.BILL_DUE_DATE     AS BILL_DUE_DATE,
                               A.BILL_STATE        AS BILL_STATE,
                               A.BILL_NO           AS BILL_NO,
                               A.BILL_OPEN_NAME    AS BILL_OPEN_NAME,
                               A.BILL_OPEN_ACCOUNT AS BILL_OPEN_ACCOUNT,
                               A.BILL_OPEN_BANK    AS BILL_OPEN_BANK,
                               A.BILL_HOLD_NAME    AS BILL_HOLD_NAME,
                               A.AMOUNT            AS AMOUNT,
                               A.ACCEPT_NAME       AS ACCEPT_NAME,
                               A.ACCEPT_ACCOUNT    AS ACCEPT_ACCOUNT,
                               A.ACCEPT_BANK_NO    AS ACCEPT_BANK_NO
                          FROM T_FI_BILL_DETAIL A
                         WHERE 1 = 1
                        ");
            sqlpSel.Sql("BILL_NO", "   AND A.BILL_NO = @BILL_NO", DbDataType.String);

            return sqlpSel.Query(dicParam);
        }
    }
}
