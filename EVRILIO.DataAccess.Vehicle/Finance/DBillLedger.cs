/*
 * Reads vehicle bill ledger data for dealers and returns each result as a DataTable. Bill lists
 * come from configured queries. QueryBill picks a node name, and QueryFunction adds it to the
 * strPath prefix and runs it through DBHelper. Discount-interest (贴息) lists are built in place
 * with SqlQueryParser: a base SELECT over a bill source left-joined to T_FI_ACCURAL, then AND
 * fragments driven by dicData keys, then Query runs it with dicData as the parameter values. Every
 * method passes the caller's DbTransaction straight through, and the class holds no state other
 * than the constant path prefix.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data;
using EVRILIO.Tools;
using System.Data.Common;

namespace EVRILIO.DataAccess.Vehicle.Finance
{
    /// <summary>
    /// 车辆票据台帐
    /// </summary>
    public partial class DBillLedger
    {
        /// <summary>
        /// Prefix of the configuration node keys; QueryFunction appends a node name to it, so
        /// "查询历史票据" gives the key CYVATRA/整车管理/车辆/台账/查询历史票据.
        /// </summary>
        private string strPath = "CYVATRA/整车管理/车辆/台账/";
        /// <summary>
        /// 构造函数
        /// </summary>
        public DBillLedger()
        { 
        }

        /// <summary>
        /// 查询业务封装
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="nodeText"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private DataTable QueryFunction(DbTransaction tran, string nodeText, IDictionary<string, string> dicData)
        {
            DataTable dt = null;
            // The node key is strPath plus nodeText, and dicData and tran go to DBHelper
            // unchanged, so parameters for the configured query come only from dicData.
            dt = DBHelper.QueryDataFromConfig(strPath + nodeText, dicData, tran);
            return dt; 
        }

        /// <summary>
        /// 查询票据
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryBill(DbTransaction tran, IDictionary<string, string> dicData)
        {
            DataTable dt = null;
            // Only the exact value "HIS" under the key "#BILLSTATUS#" selects the history node; a
            // missing key or any other value, including "his", falls to the held-bills node. The
            // other methods in this class read a plain "BILLSTATUS" key instead.
            if (dicData.ContainsKey("#BILLSTATUS#") && dicData["#BILLSTATUS#"] == "HIS")
            {
                dt = QueryFunction(tran, "查询历史票据", dicData);
            }
            else
            {
                dt = QueryFunction(tran, "查询持有票据", dicData);
            }
            return dt;
        }

        /// <summary>
        /// 查询贴息
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryAccural(DbTransaction tran, IDictionary<string, string> dicData)
        {
            DataTable dt = null;
            // sqlT becomes the derived table A in the FROM clause, chosen by the Chinese
            // BILLSTATUS value: 历史票据 reads the history table, 持有票据 the current table, 全部 both.
            // Only these three values fill sqlT, so callers must send one of them.
            string sqlT = "";
            if (dicData.ContainsKey("BILLSTATUS") && dicData["BILLSTATUS"] == "历史票据")
            {
                // The TO_CHAR/TO_DATE round trip cuts CREATED_DATE to midnight, and the
                // ACCRUAL_DAYS default relies on this. Take a bill created at 15:30 and due at
                // midnight 30 days later: the difference is exactly 30 rather than about 29.35,
                // and TRUNC keeps 30. H_STATE '0' marks rows from the history table.
                sqlT = @"(select PV_COMP_CODE,
                            TO_DATE(TO_CHAR(CREATED_DATE,'YYYY-MM-DD'),'YYYY/MM/DD') CREATED_DATE,
                            PRE_SAP_DLR_ID,
                            BILL_NO,
                            SIGN_DATE,
                            BILL_DUE_DATE,
                            BILL_OPEN_DATE,
                              AMOUNT,
                            BILL_INFO_ID,
                            IS_ELECTRO,
                            BILL_STATE,
                            BILL_OPEN_BANK,
                            DLR_ID,
                            IS_ENABLE,
                            BILL_HOLD_BANK,
                            BILL_HOLD_ACCOUNT,
                            DLR_ACCOUNT_CODE,
                            '0' AS H_STATE
                            from T_FI_BILL_INFO_HIS) A";
            }
            else if (dicData.ContainsKey("BILLSTATUS") && dicData["BILLSTATUS"] == "持有票据")
            {
                // Same column list as the history branch, with H_STATE '1' marking rows from the
                // current bill table.
                sqlT = @"(select PV_COMP_CODE,
                            TO_DATE(TO_CHAR(CREATED_DATE,'YYYY-MM-DD'),'YYYY/MM/DD') CREATED_DATE,
                            PRE_SAP_DLR_ID,
                            BILL_NO,
                            SIGN_DATE,
                            BILL_DUE_DATE,
                            BILL_OPEN_DATE,
                              AMOUNT,
                            BILL_INFO_ID,
                            IS_ELECTRO,
                            BILL_STATE,
                            BILL_OPEN_BANK,
                            DLR_ID,
                            IS_ENABLE,
                            BILL_HOLD_BANK,
                            BILL_HOLD_ACCOUNT,
                            DLR_ACCOUNT_CODE,
                            '1' AS H_STATE
                           from T_FI_BILL_INFO) A ";
            }
            else if (dicData.ContainsKey("BILLSTATUS") && dicData["BILLSTATUS"] == "全部")
            {
                // UNION rather than UNION ALL removes duplicate rows. H_STATE is '0' in one half
                // and '1' in the other, so a history row and a current row never merge; only
                // identical rows from the same table collapse into one.
                sqlT = @"(select PV_COMP_CODE,
                            TO_DATE(TO_CHAR(CREATED_DATE,'YYYY-MM-DD'),'YYYY/MM/DD') CREATED_DATE,
                            PRE_SAP_DLR_ID,
                            BILL_NO,
                            SIGN_DATE,
                            BILL_DUE_DATE,
                            BILL_OPEN_DATE,
                         AMOUNT,
                            BILL_INFO_ID,
                            IS_ELECTRO,
                            BILL_STATE,
                            BILL_OPEN_BANK,
                            DLR_ID,
                            IS_ENABLE,
                            BILL_HOLD_BANK,
                            BILL_HOLD_ACCOUNT,
                            DLR_ACCOUNT_CODE,
                            '0' AS H_STATE
                        from T_FI_BILL_INFO_HIS
                        union
                        select PV_COMP_CODE,
                            TO_DATE(TO_CHAR(CREATED_DATE,'YYYY-MM-DD'),'YYYY/MM/DD') CREATED_DATE,
                            PRE_SAP_DLR_ID,
                            BILL_NO,
                            SIGN_DATE,
                            BILL_DUE_DATE,
                            BILL_OPEN_DATE,
                           AMOUNT,
                            BILL_INFO_ID,
                            IS_ELECTRO,
                            BILL_STATE,
                            BILL_OPEN_BANK,
                            DLR_ID,
                            IS_ENABLE,
                            BILL_HOLD_BANK,
                            BILL_HOLD_ACCOUNT,
                            DLR_ACCOUNT_CODE,
                            '1' AS H_STATE
                        from T_FI_BILL_INFO) A ";

            }

            // The parser collects the base SELECT and every filter fragment in the order they are
            // added, and nothing runs until Query is called at the end.
            SqlQueryParser accuralParser = new SqlQueryParser();

            #region 查询专营店贴息
            // The ON clause holds B.IS_ENABLE='1', so bills with no enabled accrual row still
            // appear with null B columns. For them ACCRUAL_DAYS and both rates fall back to values
            // derived from the bill, EXEMPT_DAYS becomes 0 and ACCRUAL_AMOUNT becomes 0.00. AMOUNT
            // and ACCRUAL_AMOUNT come back as text from the number mask, so 1234.5 becomes
            // "1,234.50" left-padded with blanks. TOTAL_NO_STATES turns a null TOTAL_NO into 0
            // through NVL, which DECODE matches against '0' to give 未汇总.
            accuralParser.Sql(@"  SELECT 0 IS_SELECTED,
                                A.CREATED_DATE,
                                (SELECT D.DLR_ACCOUNT_NAME FROM T_VE_DB_DLR_ACCOUNT D WHERE D.MODEL_NAME='VE' AND D.IS_ENABLE='1' AND D.DLR_ACCOUNT_CODE=A.DLR_ACCOUNT_CODE) DLR_ACCOUNT_NAME,
                                A.H_STATE,/*状态标志*/
                                B.DLR_ACCRUAL_ID,   /*ID*/
                                B.TOTAL_NO,   /*汇总单号*/
                                A.PV_COMP_CODE,/*公司代码*/
                                A.PRE_SAP_DLR_ID,   /*SAP*/
                                A.BILL_NO,/*票据号码*/
                                TO_CHAR(A.SIGN_DATE,'YYYY-MM-DD') AS SIGN_DATE,/*签收日期*/
                                TO_CHAR(A.BILL_DUE_DATE,'YYYY-MM-DD') AS BILL_DUE_DATE,/*到期日*/
                                TO_CHAR(A.BILL_OPEN_DATE,'YYYY-MM-DD') AS BILL_OPEN_DATE ,/*出票日期*/
                             --   A.AMOUNT,/*金额*/
 to_char( A.AMOUNT ,'999,999,999,999,999,999,999,990.00')  AS AMOUNT,
                                A.BILL_INFO_ID,/*票据ID*/
                                A.IS_ELECTRO,  /*票据形式ID*/
                                A.BILL_STATE,  /*票据状态*/
                                (SELECT LOOKUP_VALUE_NAME FROM T_CYVATRA_LOOKUP_VALUE P WHERE P.LOOKUP_TYPE_CODE='VE0143' AND P.LOOKUP_VALUE_CODE=A.IS_ELECTRO) AS IS_ELECTRO_CN, /*区分电子票（1）据和纸票（0）*/
                                (SELECT LOOKUP_VALUE_NAME FROM T_CYVATRA_LOOKUP_VALUE P WHERE P.LOOKUP_TYPE_CODE='VE0158' AND P.LOOKUP_VALUE_CODE=A.BILL_STATE) AS BILL_STATE_CN,  /*票据状态*/
                                B.CREATED_DATE,
                                TO_CHAR(B.CREATED_DATE,'YYYY-MM-DD') CREATED_DATE_CN,   /*贴息时间*/
                                A.BILL_OPEN_BANK,/*出票银行*/
                                TRUNC(NVL(B.ACCRUAL_DAYS,A.BILL_DUE_DATE-A.CREATED_DATE)) ACCRUAL_DAYS,/*贴息天数*/
                                NVL(B.EXEMPT_DAYS,0) AS EXEMPT_DAYS,/*免息天数*/
                                NVL(B.ACCRUAL_RATE,
                           PACK_VE_BASE_DATA.FUN_GET_DISCOUNT_RATE(A.DLR_ID,A.IS_ELECTRO,1)) AS ACCRUAL_RATE,/*贴息率*/
                                NVL(B.PREFERENCE_RATE,
                               PACK_VE_BASE_DATA.FUN_GET_DISCOUNT_RATE(A.DLR_ID,A.IS_ELECTRO,2)) AS PREFERENCE_RATE,/*优惠率*/
                           to_char(     NVL(B.ACCRUAL_AMOUNT,0) ,'999,999,999,999,999,999,999,990.00') as ACCRUAL_AMOUNT,/*贴息金额*/
                                '1' DISTRIBUTE_OBJECT_TYPE,  /*分配类型*/
                                B.CAR_SERIES_ID DISTRIBUTE_OBJECT_ID,/*分配对象*/
                                B.CAR_SERIES_ID,/*车系ID*/
                                (SELECT CS.CAR_SERIES_CN FROM T_MDM_VE_CAR_SERIES CS WHERE CS.CAR_SERIES_ID=B.CAR_SERIES_ID) CAR_SERIES_CN,
                                (SELECT D.DLR_SHORT_NAME FROM V_CYVATRA_ORGANIZATION_ALL D WHERE D.DLR_ID=A.DLR_ID) DLR_SHORT_NAME,/*专营店全称*/
                                (SELECT D.SAP_DLR_ID FROM V_CYVATRA_ORGANIZATION_ALL D WHERE D.DLR_ID=A.DLR_ID) SAP_DLR_ID/*专营店SAP代码*/
                                ,B.UPDATE_CONTROL_ID /*并发控制字段*/
                                ,B.TOTAL_NO  /*汇总单号*/
                                ,DECODE(NVL(B.TOTAL_NO,0),'0','未汇总','已汇总')  TOTAL_NO_STATES /*汇总状态*/
                                ,B.TOTAL_DATE /*汇总日期*/
                                ,DECODE(B.SEND_FLAG,'1','已发送','未发送') SEND_FLAG  ,/*发送状态*/
BILL_HOLD_BANK,
BILL_HOLD_ACCOUNT
                                FROM " + sqlT + @" LEFT JOIN T_FI_ACCURAL B ON A.BILL_INFO_ID=B.BILL_INFO_ID AND B.IS_ENABLE='1'
                                WHERE 1=1 
                                AND A.IS_ENABLE='1' /*  AND B.IS_ENABLE='1'*/
                              
                        ");
            #region 过滤条件
            // Unlike the keyed fragments below, the dealer condition is built as SQL text by
            // StringHelper from the DLR_ID value and appended as it is.
            if (dicData.ContainsKey("DLR_ID"))
            {
                accuralParser.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID"], "A.DLR_ID", 600));
            } 
            // Each keyed fragment names the same dicData key that its @ parameter uses, so the
            // value bound when Query runs comes from that key.
            accuralParser.Like("BILL_NO", @"        AND A.BILL_NO  LIKE @BILL_NO");
            // Filters on B columns such as TOTAL_NO, CREATED_DATE and SEND_FLAG compare against
            // null for bills without an accrual row, so setting any of them removes those bills
            // from the result.
            accuralParser.Like("TOTAL_NO", @"        AND B.TOTAL_NO  LIKE @TOTAL_NO");
            accuralParser.Sql("SIGN_DATE_BEG", @"          AND A.SIGN_DATE>=TO_DATE(@SIGN_DATE_BEG,'YYYY-MM-DD')");
            // The end bound is exclusive at the next midnight, which makes the end day inclusive.
            // With SIGN_DATE_END on day D, a sign time of D 23:59 passes and D+1 00:00 does not.
            // Due and created dates use the same pattern.
            accuralParser.Sql("SIGN_DATE_END", @"          AND A.SIGN_DATE<TO_DATE(@SIGN_DATE_END,'YYYY-MM-DD')+1 ");
            accuralParser.Sql("BILL_DUE_DATE_BEGIN", @"          AND A.BILL_DUE_DATE >= TO_DATE(@BILL_DUE_DATE_BEGIN,'YYYY-MM-DD')");
            accuralParser.Sql("BILL_DUE_DATE_END", @"         AND A.BILL_DUE_DATE < TO_DATE(@BILL_DUE_DATE_END,'YYYY-MM-DD')+1 ");
            accuralParser.Sql("CREATED_DATE_BEGIN", @"          AND B.CREATED_DATE >= TO_DATE(@CREATED_DATE_BEGIN,'YYYY-MM-DD')");
            accuralParser.Sql("CREATED_DATE_END", @"         AND B.CREATED_DATE < TO_DATE(@CREATED_DATE_END,'YYYY-MM-DD')+1");
            accuralParser.Sql("IS_ELECTRO", @"          AND A.IS_ELECTRO=@IS_ELECTRO");
            // BILL_STATES '0' keeps unsummarized rows, which includes bills with no accrual row at
            // all. '1' keeps summarized ones. Any other value, or a missing key, adds no
            // condition.
            if (dicData.ContainsKey("BILL_STATES") && dicData["BILL_STATES"] == "0")
            {
                accuralParser.Sql(" AND B.TOTAL_NO IS NULL");
            }
            else if (dicData.ContainsKey("BILL_STATES") && dicData["BILL_STATES"] == "1")
            {
                accuralParser.Sql(" AND B.TOTAL_NO IS NOT  NULL");
            }
            // '0' keeps rows with no car series on the accrual, including bills without an accrual
            // row; '1' keeps only rows where a series is set.
            if (dicData.ContainsKey("INPUT_SERIES_ID") && dicData["INPUT_SERIES_ID"] == "0")
            {
                accuralParser.Sql(" AND B.CAR_SERIES_ID IS NULL");
            }
            else if (dicData.ContainsKey("INPUT_SERIES_ID") && dicData["INPUT_SERIES_ID"] == "1")
            {
                accuralParser.Sql(" AND B.CAR_SERIES_ID IS NOT NULL");
            }
            // '0' matches a null B.ACCRUAL_AMOUNT, which includes bills with no accrual row. Those
            // bills still display 0.00 because the SELECT wraps the column in NVL.
            if (dicData.ContainsKey("INPUT_ACCRUAL_AMOUNT") && dicData["INPUT_ACCRUAL_AMOUNT"] == "0")
            {
                accuralParser.Sql(" AND B.ACCRUAL_AMOUNT IS NULL");
            }
            else if (dicData.ContainsKey("INPUT_ACCRUAL_AMOUNT") && dicData["INPUT_ACCRUAL_AMOUNT"] == "1")
            {
                accuralParser.Sql(" AND B.ACCRUAL_AMOUNT IS NOT NULL");
            }
            // Keeps bills that either have no enabled accrual row or have one that has not yet
            // been given a summary number; any value other than "1" adds nothing.
            if (dicData.ContainsKey("BILL_INPUT") && dicData["BILL_INPUT"] == "1")
            {
                accuralParser.Sql(" AND (B.DLR_ACCRUAL_ID IS  NULL OR (B.DLR_ACCRUAL_ID IS NOT NULL AND B.TOTAL_NO IS NULL))");
            }

            // TO_CHAR turns ORGID into text so it can be compared with A.DLR_ID. "0" drops bills
            // whose dealer appears in T_VORG_ORGANIZATION and "1" keeps only those; any other
            // value leaves both groups in.
            if (dicData.ContainsKey("QUERY_INFI"))
            {
                if (dicData["QUERY_INFI"] == "0")
                    accuralParser.Sql("AND NOT EXISTS(SELECT 1 FROM T_VORG_ORGANIZATION INFI WHERE TO_CHAR(INFI.ORGID)=A.DLR_ID)");
                else if (dicData["QUERY_INFI"] == "1")
                    accuralParser.Sql("AND EXISTS(SELECT 1 FROM T_VORG_ORGANIZATION INFI WHERE TO_CHAR(INFI.ORGID)=A.DLR_ID)");
            }

            accuralParser.Like("BILL_HOLD_BANK", " AND A.BILL_HOLD_BANK LIKE @BILL_HOLD_BANK ");
            accuralParser.Like("BILL_HOLD_ACCOUNT", " AND A.BILL_HOLD_ACCOUNT LIKE @BILL_HOLD_ACCOUNT ");
            accuralParser.Like("DLR_ACCOUNT_CODE", " AND A.DLR_ACCOUNT_CODE LIKE @DLR_ACCOUNT_CODE");
            // The amount bounds compare the numeric A.AMOUNT column of the derived table, not the
            // formatted text in the SELECT list, so both are inclusive numeric limits.
            accuralParser.Sql("AMOUNT_BEGIN", @"          AND A.AMOUNT>=@AMOUNT_BEGIN");
            accuralParser.Sql("AMOUNT_END", @"          AND A.AMOUNT<=@AMOUNT_END");
            accuralParser.Like("BILL_OPEN_BANK", @"          AND A.BILL_OPEN_BANK LIKE @BILL_OPEN_BANK");
            accuralParser.Sql("SEND_FLAG", @"          AND B.SEND_FLAG=@SEND_FLAG");
            // Always appended. Only bills whose dealer exists in T_MDM_ORG_DLR with a COMP_TYPE
            // other than 'P' survive, so a dealer missing from that table hides its bills whatever
            // the other filters say.
            accuralParser.Sql(@" AND EXISTS(SELECT 1 FROM T_MDM_ORG_DLR O WHERE 1 = 1 
                               AND O.COMP_TYPE<>'P' AND O.DLR_ID=A.DLR_ID) ");
            #endregion

            // Runs the assembled SQL inside the caller's transaction, with dicData supplying the @
            // parameter values.
            dt = accuralParser.Query(dicData, tran);
            #endregion


            return dt;
        }


        /// <summary>
        /// 查询被废弃贴息操作记录
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private DataTable QueryAccural_Disenable(DbTransaction tran, IDictionary<string, string> dicData)
        {
            DataTable dt = null;
            // Unlike QueryAccural, this method switches on BILLSTATUS equal to "HIS" and builds a
            // whole statement in each branch. A missing key or any other value takes the
            // current-table branch.
            if (dicData.ContainsKey("BILLSTATUS") && dicData["BILLSTATUS"] == "HIS")
            {
                /*查询专营店贴息_历史*/
                SqlQueryParser accuralParser = new SqlQueryParser();
                // The join here has no IS_ENABLE condition on B, so accrual rows of any enabled
                // state are returned, and bills without one still appear. Only bills with a
                // non-null dealer and A.IS_ENABLE='1' are kept. Amounts, days and rates come back
                // as raw column values, with no NVL fallback and no number mask, and the dealer
                // name is DLR_FULL_NAME from T_MDM_ORG_DLR.
                accuralParser.Sql(@" /*查询专营店贴息_历史*/
                             SELECT 0 IS_SELECTED,
                                B.DLR_ACCRUAL_ID,   /*ID*/
                                A.PV_COMP_CODE,/*公司代码*/
                                A.PRE_SAP_DLR_ID,   /*SAP*/
                                A.BILL_NO,/*票据号码*/
                                TO_CHAR(A.SIGN_DATE,'YYYY-MM-DD') AS SIGN_DATE,/*签收日期*/
                                TO_CHAR(A.BILL_DUE_DATE,'YYYY-MM-DD') AS BILL_DUE_DATE ,/*到期日*/
                                TO_CHAR(A.BILL_OPEN_DATE,'YYYY-MM-DD') AS BILL_OPEN_DATE ,/*出票日期*/
                                A.AMOUNT,/*金额*/
                                A.BILL_INFO_ID,/*票据ID*/
                                A.IS_ELECTRO,  /*票据形式ID*/
                                A.BILL_STATE,  /*票据状态*/
                                B.CREATED_DATE,
                                TO_CHAR(B.CREATED_DATE,'YYYY-MM-DD') CREATED_DATE_CN,   /*贴息时间*/
                                (SELECT LOOKUP_VALUE_NAME FROM T_CYVATRA_LOOKUP_VALUE P WHERE P.LOOKUP_TYPE_CODE='VE0143' AND P.LOOKUP_VALUE_CODE=A.IS_ELECTRO) AS IS_ELECTRO_CN, /*区分电子票（1）据和纸票（0）*/
                                (SELECT LOOKUP_VALUE_NAME FROM T_CYVATRA_LOOKUP_VALUE P WHERE P.LOOKUP_TYPE_CODE='VE0158' AND P.LOOKUP_VALUE_CODE=A.BILL_STATE) AS BILL_STATE_CN,  /*票据状态*/
                                A.BILL_OPEN_BANK,/*出票银行*/
                                B.ACCRUAL_DAYS,/*贴息天数*/
                                B.EXEMPT_DAYS,/*免息天数*/
                                B.ACCRUAL_RATE,/*贴息率*/
                                B.PREFERENCE_RATE,/*优惠率*/
                                B.ACCRUAL_AMOUNT,/*贴息金额*/
                                '1' DISTRIBUTE_OBJECT_TYPE,  /*分配类型*/
                                B.CAR_SERIES_ID DISTRIBUTE_OBJECT_ID,/*分配对象*/
                                B.CAR_SERIES_ID,/*车系ID*/
                                (SELECT CS.CAR_SERIES_CN FROM T_MDM_VE_CAR_SERIES CS WHERE CS.CAR_SERIES_ID=B.CAR_SERIES_ID) CAR_SERIES_CN,
                                (SELECT D.DLR_FULL_NAME FROM T_MDM_ORG_DLR D WHERE D.DLR_ID=A.DLR_ID) DLR_FULL_NAME,/*专营店全称*/
                                (SELECT D.SAP_DLR_ID FROM T_MDM_ORG_DLR D WHERE D.DLR_ID=A.DLR_ID) SAP_DLR_ID, /*专营店SAP代码*/
                                B.UPDATE_CONTROL_ID, /*并发控制字段*/
                                B.TOTAL_NO,  /*汇总单号*/
                                ' ' TOTAL_NO_STATES,
                                B.TOTAL_DATE, /*汇总日期*/
                                DECODE(B.SEND_FLAG,'1','已发送','未发送') SEND_FLAG  /*发送状态*/
                                FROM T_FI_BILL_INFO_HIS A LEFT JOIN T_FI_ACCURAL B ON A.BILL_INFO_ID=B.BILL_INFO_ID
                                WHERE 1=1
                                AND A.DLR_ID IS NOT NULL AND A.IS_ENABLE='1'
                        ");
                // Same dealer condition as in QueryAccural, built as SQL text from the DLR_ID
                // value.
                if (dicData.ContainsKey("DLR_ID"))
                {
                    accuralParser.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID"], "A.DLR_ID", 600));
                }
                accuralParser.Like("BILL_NO", @"        AND A.BILL_NO  LIKE @BILL_NO");
                accuralParser.Like("BILL_OPEN_BANK", @"          AND A.BILL_OPEN_BANK LIKE @BILL_OPEN_BANK ");
                accuralParser.Like("TOTAL_NO", @"        AND B.TOTAL_NO  LIKE @TOTAL_NO");
                accuralParser.Sql("SIGN_DATE_BEG", @"          AND A.SIGN_DATE>=TO_DATE(@SIGN_DATE_BEG,'YYYY-MM-DD')");
                accuralParser.Sql("SIGN_DATE_END", @"         AND A.SIGN_DATE<TO_DATE(@SIGN_DATE_END,'YYYY-MM-DD')+1 ");
                accuralParser.Sql("BILL_DUE_DATE_BEGIN", @"          AND A.BILL_DUE_DATE>=TO_DATE(@BILL_DUE_DATE_BEGIN,'YYYY-MM-DD')");
                accuralParser.Sql("BILL_DUE_DATE_END", @"          AND A.BILL_DUE_DATE<TO_DATE(@BILL_DUE_DATE_END,'YYYY-MM-DD')+1");
                accuralParser.Sql("CREATED_DATE_BEGIN", @"          AND B.CREATED_DATE >= TO_DATE(@CREATED_DATE_BEGIN,'YYYY-MM-DD')");
                accuralParser.Sql("CREATED_DATE_END", @"         AND B.CREATED_DATE < TO_DATE(@CREATED_DATE_END,'YYYY-MM-DD')+1");
                accuralParser.Sql("IS_ELECTRO", @"     AND A.IS_ELECTRO =@IS_ELECTRO");
                if (dicData.ContainsKey("BILL_STATES") && dicData["BILL_STATES"] == "0")
                {
                    accuralParser.Sql(" AND B.TOTAL_NO IS NULL");
                }
                else if (dicData.ContainsKey("BILL_STATES") && dicData["BILL_STATES"] == "1")
                {
                    accuralParser.Sql(" AND B.TOTAL_NO IS NOT  NULL");
                }
                // This branch reads the lower amount bound from AMOUNT_BEG, while the other branch
                // and QueryAccural read AMOUNT_BEGIN.
                accuralParser.Sql("AMOUNT_BEG", @"          AND A.AMOUNT>=@AMOUNT_BEG");
                accuralParser.Sql("AMOUNT_END", @"          AND A.AMOUNT<=@AMOUNT_END");
                accuralParser.Like("BILL_OPEN_BANK", @"          AND A.BILL_OPEN_BANK LIKE @BILL_OPEN_BANK");
                accuralParser.Sql("SEND_FLAG", @"          AND B.SEND_FLAG=@SEND_FLAG");
                // Each branch runs its own parser and returns directly, so the two statements
                // never mix.
                dt = accuralParser.Query(dicData, tran);
                return dt;
            }
            else
            {
                /*查询专营店贴息*/
                SqlQueryParser accuralParser = new SqlQueryParser();
                // Here B.IS_ENABLE='1' sits in WHERE rather than in the join condition. Bills
                // without an enabled accrual row have a null B.IS_ENABLE and are dropped, leaving
                // only bills that have an enabled accrual. A.IS_ENABLE is not checked in this
                // branch. TOTAL_NO_STATES is a constant empty string, which Oracle treats as null.
                accuralParser.Sql(@"  SELECT 0 IS_SELECTED,
                                B.DLR_ACCRUAL_ID,   /*ID*/
                                B.TOTAL_NO,   /*汇总单号*/
                                A.PV_COMP_CODE,/*公司代码*/
                                A.PRE_SAP_DLR_ID,   /*SAP*/
                                A.BILL_NO,/*票据号码*/
                                TO_CHAR(A.SIGN_DATE,'YYYY-MM-DD') AS SIGN_DATE,/*签收日期*/
                                TO_CHAR(A.BILL_DUE_DATE,'YYYY-MM-DD') AS BILL_DUE_DATE,/*到期日*/
                                TO_CHAR(A.BILL_OPEN_DATE,'YYYY-MM-DD') AS BILL_OPEN_DATE ,/*出票日期*/
                                A.AMOUNT,/*金额*/
                                A.BILL_INFO_ID,/*票据ID*/
                                A.IS_ELECTRO,  /*票据形式ID*/
                                A.BILL_STATE,  /*票据状态*/
                                (SELECT LOOKUP_VALUE_NAME FROM T_CYVATRA_LOOKUP_VALUE P WHERE P.LOOKUP_TYPE_CODE='VE0143' AND P.LOOKUP_VALUE_CODE=A.IS_ELECTRO) AS IS_ELECTRO_CN, /*区分电子票（1）据和纸票（0）*/
                                (SELECT LOOKUP_VALUE_NAME FROM T_CYVATRA_LOOKUP_VALUE P WHERE P.LOOKUP_TYPE_CODE='VE0158' AND P.LOOKUP_VALUE_CODE=A.BILL_STATE) AS BILL_STATE_CN,  /*票据状态*/
                                B.CREATED_DATE,
                                TO_CHAR(B.CREATED_DATE,'YYYY-MM-DD') CREATED_DATE_CN,   /*贴息时间*/
                                A.BILL_OPEN_BANK,/*出票银行*/
                                B.ACCRUAL_DAYS,/*贴息天数*/
                                B.EXEMPT_DAYS,/*免息天数*/
                                B.ACCRUAL_RATE,/*贴息率*/
                                B.PREFERENCE_RATE,/*优惠率*/
                                B.ACCRUAL_AMOUNT,/*贴息金额*/
                                '1' DISTRIBUTE_OBJECT_TYPE,  /*分配类型*/
                                B.CAR_SERIES_ID DISTRIBUTE_OBJECT_ID,/*分配对象*/
                                B.CAR_SERIES_ID,/*车系ID*/
                                (SELECT CS.CAR_SERIES_CN FROM T_MDM_VE_CAR_SERIES CS WHERE CS.CAR_SERIES_ID=B.CAR_SERIES_ID) CAR_SERIES_CN,
                                (SELECT D.DLR_FULL_NAME FROM T_MDM_ORG_DLR D WHERE D.DLR_ID=A.DLR_ID) DLR_FULL_NAME,/*专营店全称*/
                                (SELECT D.SAP_DLR_ID FROM T_MDM_ORG_DLR D WHERE D.DLR_ID=A.DLR_ID) SAP_DLR_ID/*专营店SAP代码*/
                                ,B.UPDATE_CONTROL_ID /*并发控制字段*/
                                ,B.TOTAL_NO  /*汇总单号*/
                                ,''  TOTAL_NO_STATES /*汇总状态*/
                                ,B.TOTAL_DATE /*汇总日期*/
                                ,DECODE(B.SEND_FLAG,'1','已发送','未发送') SEND_FLAG  /*发送状态*/
                                FROM T_FI_BILL_INFO A LEFT JOIN T_FI_ACCURAL B ON A.BILL_INFO_ID=B.BILL_INFO_ID
                                WHERE 1=1 
                                AND B.IS_ENABLE='1' 
                        ");
                if (dicData.ContainsKey("DLR_ID"))
                {
                    accuralParser.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID"], "A.DLR_ID", 600));
                }
                accuralParser.Like("BILL_NO", @"        AND A.BILL_NO  LIKE @BILL_NO");
                accuralParser.Like("TOTAL_NO", @"        AND B.TOTAL_NO  LIKE @TOTAL_NO");
                accuralParser.Sql("SIGN_DATE_BEG", @"          AND A.SIGN_DATE>=TO_DATE(@SIGN_DATE_BEG,'YYYY-MM-DD')");
                accuralParser.Sql("SIGN_DATE_END", @"          AND A.SIGN_DATE<TO_DATE(@SIGN_DATE_END,'YYYY-MM-DD')+1 ");
                accuralParser.Sql("BILL_DUE_DATE_BEGIN", @"          AND A.BILL_DUE_DATE >= TO_DATE(@BILL_DUE_DATE_BEGIN,'YYYY-MM-DD')");
                accuralParser.Sql("BILL_DUE_DATE_END", @"         AND A.BILL_DUE_DATE < TO_DATE(@BILL_DUE_DATE_END,'YYYY-MM-DD')+1 ");
                accuralParser.Sql("CREATED_DATE_BEGIN", @"          AND B.CREATED_DATE >= TO_DATE(@CREATED_DATE_BEGIN,'YYYY-MM-DD')");
                accuralParser.Sql("CREATED_DATE_END", @"         AND B.CREATED_DATE <TO_DATE(@CREATED_DATE_END,'YYYY-MM-DD')+1 ");
                accuralParser.Sql("IS_ELECTRO", @"          AND A.IS_ELECTRO=@IS_ELECTRO");
                // As in QueryAccural, '0' and '1' select unsummarized or summarized accruals.
                // Every row here has a matched accrual, so '0' no longer brings in bills that have
                // none.
                if (dicData.ContainsKey("BILL_STATES") && dicData["BILL_STATES"] == "0")
                {
                    accuralParser.Sql(" AND B.TOTAL_NO IS NULL");
                }
                else if (dicData.ContainsKey("BILL_STATES") && dicData["BILL_STATES"] == "1")
                {
                    accuralParser.Sql(" AND B.TOTAL_NO IS NOT  NULL");
                }
                accuralParser.Sql("AMOUNT_BEGIN", @"          AND A.AMOUNT>=@AMOUNT_BEGIN");
                accuralParser.Sql("AMOUNT_END", @"          AND A.AMOUNT<=@AMOUNT_END");
                accuralParser.Like("BILL_OPEN_BANK", @"          AND A.BILL_OPEN_BANK LIKE @BILL_OPEN_BANK");
                accuralParser.Sql("SEND_FLAG", @"          AND B.SEND_FLAG=@SEND_FLAG");
                // Runs inside the caller's transaction with dicData as the parameter values.
                dt = accuralParser.Query(dicData, tran);
                return dt;
            }
        }


    
    }
}
