/*
 * Lists dealer cash bills for review and turns one reviewed dealer receipt into a new cash bill.
 * QueryDlrAuditRecord builds a SELECT over T_VE_FI_FINANCE_CASH_BILL step by step through
 * SqlQueryParser, adding a filter for each non-empty key in the caller's dictionary, and runs it
 * inside the supplied transaction. DlrAuditRecordHandle gets a 12-character number that no
 * existing bill number ends with. It then copies either a T_VE_BU_DLR_ACCOUNT_R_INFO row or a
 * T_VE_BU_DLR_ACCOUNT_R_DRAFT row into the cash bill table and marks the source row with
 * AUDIT_STATUS '4'. The UNAUDIT filter of the query looks for source rows in that same status, so
 * the two methods share this status value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using EVRILIO.Tools;
using System.Data.Common;

namespace EVRILIO.DataAccess.Common.Finance
{
    public partial class DDLRCashEnter
    {
        /// <summary>
        /// Builds and runs the review list query; every filter is optional and is chosen by whether
        /// its key is present and non-empty in dic.
        /// </summary>
        public DataTable QueryDlrAuditRecord(DbTransaction tran, IDictionary<string, string> dic)
        {
            DataTable dt = null;
            IDictionary<string, string> tempDic = new Dictionary<string, string>();

            SqlQueryParser Qd = new SqlQueryParser();
            // IS_SELECTED and TOTAL_NO_STATES are constant columns (0 and an empty string) and are
            // not read from the table.
            Qd.Sql(@"SELECT 	0 AS IS_SELECTED, A.CASH_BILL_ID,	/*序号*/
                        	                A.CASH_BILL_NO,	/*单号*/
                        	                A.GATHER_BILL_NO,	/*汇总单号*/
                                            '' TOTAL_NO_STATES,
                        	                A.LINK_ORDER_ID,	/*关联单据ID*/
                        	                A.DLR_ID,	/*专营店ID*/
                                            D.DLR_SHORT_NAME,/*专营店简称*/
                        ");
            // Puts the account name into the select list, looked up by the bill's CAR_BRAND_CODE
            // and the @MODEL_NAME parameter, so the value bound to MODEL_NAME affects this column
            // as well as the MODEL_NAME filter added further down.
            Qd.Sql("MODEL_NAME", @"      (SELECT T.DLR_ACCOUNT_NAME FROM T_VE_DB_DLR_ACCOUNT T WHERE T.DLR_ACCOUNT_CODE=A.CAR_BRAND_CODE AND T.MODEL_NAME=@MODEL_NAME AND T.IS_ENABLE='1') AS DLR_ACCOUNT_NAME, ", DbDataType.VarChar2);
            Qd.Sql(@"	                A.PV_BANK_NAME,	/*PV银行名称*/
                                       
                                            A.CAR_BRAND_CODE AS DLR_ACCOUNT_CODE,   /*帐户*/
                        	                A.PV_ACCOUNT,	/*PV银行账号*/ ");
            // A module of "VE" picks the VE0138/VE0137 lookup groups for the two label columns;
            // any other value, or no MODEL_NAME at all, picks PA0036/PA0032.
            if (dic.ContainsKey("MODEL_NAME") && dic["MODEL_NAME"].ToString().Equals("VE"))
            {
                Qd.Sql(@"    CYVATRA.F_DB_GETLOOKVALUE('VE0138',A.CASH_TYPE_NO,'')  CASH_TYPE_NO,	/*明细类别*/");
                // When the lookup returns null, DECODE maps the raw codes AI and EC to a fixed
                // label and otherwise shows the raw OPERATION_TYPE.
                Qd.Sql(@"   NVL(CYVATRA.F_DB_GETLOOKVALUE('VE0137',A.OPERATION_TYPE,''),
                    DECODE(A.OPERATION_TYPE,'AI','到款','EC','到款',A.OPERATION_TYPE))  OPERATION_TYPE,	/*资金操作类型*/");
            }
            else
            {
                Qd.Sql(@"    CYVATRA.F_DB_GETLOOKVALUE('PA0036',A.CASH_TYPE_NO,'')  CASH_TYPE_NO,	/*明细类别*/");
                // The fallback here maps AI and 10 instead, so one code can get a different label
                // depending on the module branch.
                Qd.Sql(@"   NVL(CYVATRA.F_DB_GETLOOKVALUE('PA0032', A.OPERATION_TYPE, ''),
                    DECODE(A.OPERATION_TYPE,
                     'AI',
                     '到款',
                     '10',
                     '手工上账',
                  A.OPERATION_TYPE)) OPERATION_TYPE,	/*资金操作类型*/");
            }
            // The LEFT JOIN keeps bills that have no matching sale-info row, with a null short
            // name. IS_ENABLE='1' is always applied, so disabled bills never appear. "1=1" lets
            // every later filter begin with AND.
            Qd.Sql(@"                 A.CASH_TYPE_NO AS CASH_TYPE_NO_ID,    /*类型ID*/
                        	                TO_CHAR( A.BUSINESS_DATE,'YYYY-MM-DD') AS BUSINESS_DATE ,	/*日期*/
                        	                A.TRAN_AMOUNT,	/*金额*/
                        	                TO_CHAR(A.OUT_TICKET_DATE,'YYYY-MM-DD') AS OUT_TICKET_DATE,	/*出票日期*/
                        	                TO_CHAR(A.END_TICKET_DATE,'YYYY-MM-DD') AS END_TICKET_DATE ,	/*到期日*/
                        	                A.TICKET_NO,	/*票据号码*/
                        	                A.COMP_CODE,	/*公司代码*/
                        	                A.SAP_ORGID,	/*SAP的公司代码*/
                                            A.MODEL_NAME,   /*模块名称*/
                                             CASE A.MODEL_NAME WHEN 'VE' THEN '整车' WHEN 'PA' THEN '备件' END AS MODEL_NAME_CN,
                                          A.OPERATION_TYPE AS OPERATION_TYPE_ID ,  /*类别*/
                                         
                                          A.SEND_STATUS,  /*发送状态*/
                                          A.REMARK,  /*备注*/
                                          A.STATUS,  /*状态*/
                                          A.BANK_TRAN_SERIAL,  /*银行流水号*/
                                          A.IS_ENABLE,  /*是否可用*/
                                           F_CYVATRA_GET_EMPNAME_BY_USERID(A.FI_ADUIT_PERSON) AS FI_ADUIT_PERSON,   /*审核人*/
                                            TO_CHAR(A.FI_AUDIT_TIME,'YYYY-MM-DD') FI_AUDIT_TIME,  /*审核时间*/
                                            TO_CHAR(A.CREATED_DATE,'YYYY-MM-DD') AS CREATED_DATE,  /*会计复核日期*/
                                           DECODE( A.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME  /*是否可用*/   
                                            ,A.UPDATE_CONTROL_ID             
                                            FROM   T_VE_FI_FINANCE_CASH_BILL A   /*收款单汇总表*/
                                            LEFT JOIN T_VE_DB_DLR_SALEINFO D ON D.DLR_ID=A.DLR_ID
                                            WHERE 1=1 AND A.IS_ENABLE='1'                                            
                        ");

            // Each keyed Qd.Sql call names the parameter that its @placeholder needs. The values
            // are read from dic when the query runs, not from tempDic.
            if (dic.ContainsKey("STATUS") && dic["STATUS"].ToString() != "")
            {
                Qd.Sql("STATUS", " AND A.STATUS=@STATUS ", DbDataType.VarChar2);
                tempDic.Add("STATUS", dic["STATUS"].ToString());
            }

            if (dic.ContainsKey("MODEL_NAME") && dic["MODEL_NAME"].ToString() != "")
            {
                Qd.Sql("MODEL_NAME", " AND A.MODEL_NAME=@MODEL_NAME ", DbDataType.VarChar2);
                tempDic.Add("MODEL_NAME", dic["MODEL_NAME"].ToString());
            }

            if (dic.ContainsKey("DLR_ID") && dic["DLR_ID"].ToString() != "")
            {
                // The trimmed value is written back into the caller's dictionary, so the caller
                // sees the change after the call.
                dic["DLR_ID"] = dic["DLR_ID"].ToString().Trim();
                // Both branches append the same IN clause; the list text comes from
                // InStringCondition and is placed straight into the SQL rather than bound as a
                // parameter.
                if (dic["DLR_ID"].Substring(0, 1) == "'")
                    Qd.Sql(" AND A.DLR_ID IN (" + InStringCondition(dic["DLR_ID"].ToString()) + ")");
                else
                    Qd.Sql(" AND A.DLR_ID IN (" + InStringCondition(dic["DLR_ID"].ToString()) + ")");
            }

            if (dic.ContainsKey("CASH_TYPE_NO_ID") && dic["CASH_TYPE_NO_ID"].ToString() != "")
            {
                Qd.Sql("CASH_TYPE_NO_ID", " AND A.CASH_TYPE_NO=@CASH_TYPE_NO_ID ", DbDataType.VarChar2);
                tempDic.Add("CASH_TYPE_NO_ID", dic["CASH_TYPE_NO_ID"].ToString());
            }

            if (dic.ContainsKey("CASH_TYPE_NO_ID_CN") && dic["CASH_TYPE_NO_ID_CN"].ToString() != "")
            {
                // CASH_TYPE_NO_ID_CN filters by a list of type codes, while CASH_TYPE_NO_ID above
                // filters by one exact code; both can be applied together.
                Qd.Sql(" AND A.CASH_TYPE_NO IN (" + InStringCondition(dic["CASH_TYPE_NO_ID_CN"].ToString()) + ")");
                tempDic.Add("CASH_TYPE_NO_ID_CN", dic["CASH_TYPE_NO_ID_CN"].ToString());
            }

            if (dic.ContainsKey("BUSINESS_DATE_BEG") && dic["BUSINESS_DATE_BEG"].ToString() != "")
            {
                // Both date bounds are parsed from 'YYYY-MM-DD' text. The begin bound is inclusive
                // from midnight of that day.
                Qd.Sql("BUSINESS_DATE_BEG", " AND A.BUSINESS_DATE>=TO_DATE(@BUSINESS_DATE_BEG,'YYYY-MM-DD') ", DbDataType.VarChar2);
                tempDic.Add("BUSINESS_DATE_BEG", dic["BUSINESS_DATE_BEG"].ToString());
            }

            if (dic.ContainsKey("BUSINESS_DATE_END") && dic["BUSINESS_DATE_END"].ToString() != "")
            {
                // The end bound is "< end day + 1", so rows stamped at any time during the end day
                // still match, which a plain "<= end day" would not do for times after midnight.
                Qd.Sql("BUSINESS_DATE_END", " AND A.BUSINESS_DATE<TO_DATE(@BUSINESS_DATE_END,'YYYY-MM-DD')+1 ", DbDataType.VarChar2);
                tempDic.Add("BUSINESS_DATE_END", dic["BUSINESS_DATE_END"].ToString());
            }

            if (dic.ContainsKey("PV_ACCOUNT") && dic["PV_ACCOUNT"].ToString() != "")
            {
                Qd.Sql("PV_ACCOUNT", " AND A.PV_ACCOUNT=@PV_ACCOUNT ", DbDataType.VarChar2);
                tempDic.Add("PV_ACCOUNT", dic["PV_ACCOUNT"].ToString());
            }

            if (dic.ContainsKey("DLR_ACCOUNT_CODE") && dic["DLR_ACCOUNT_CODE"].ToString() != "")
            {
                Qd.Sql("DLR_ACCOUNT_CODE", " AND A.CAR_BRAND_CODE=@DLR_ACCOUNT_CODE ", DbDataType.VarChar2);
                tempDic.Add("DLR_ACCOUNT_CODE", dic["DLR_ACCOUNT_CODE"].ToString());
            }

            if (dic.ContainsKey("PV_BANK_NAME") && dic["PV_BANK_NAME"].ToString() != "")
            {
                // Free-text fields go through Qd.Like instead of Qd.Sql, and the matching pattern
                // for @PV_BANK_NAME is built by that helper.
                Qd.Like("PV_BANK_NAME", " AND A.PV_BANK_NAME LIKE @PV_BANK_NAME ");
                tempDic.Add("PV_BANK_NAME", dic["PV_BANK_NAME"].ToString());
            }

            // IS_COLLECT "0" keeps only bills without a gather bill number, "1" keeps only bills
            // that have one, and any other value or a missing key applies no gather filter.
            if (dic.ContainsKey("IS_COLLECT") && dic["IS_COLLECT"].ToString() == "0")
            {
                Qd.Sql(" AND A.GATHER_BILL_NO IS NULL ");
            }
            else if (dic.ContainsKey("IS_COLLECT") && dic["IS_COLLECT"].ToString() == "1")
            {
                Qd.Sql(" AND A.GATHER_BILL_NO IS  NOT NULL ");
            }

            if (dic.ContainsKey("BANK_TRAN_SERIAL") && dic["BANK_TRAN_SERIAL"].ToString() != "")
            {
                Qd.Like("BANK_TRAN_SERIAL", " AND A.BANK_TRAN_SERIAL LIKE @BANK_TRAN_SERIAL ");
                tempDic.Add("BANK_TRAN_SERIAL", dic["BANK_TRAN_SERIAL"].ToString());
            }

            if (dic.ContainsKey("TICKET_NO") && dic["TICKET_NO"].ToString() != "")
            {
                Qd.Like("TICKET_NO", " AND A.TICKET_NO LIKE @TICKET_NO ");
                tempDic.Add("TICKET_NO", dic["TICKET_NO"].ToString());
            }

            if (dic.ContainsKey("OUT_DATE_BEG") && dic["OUT_DATE_BEG"].ToString() != "")
            {
                // Ticket-issue, due and created date ranges use the same inclusive-begin and
                // next-day-exclusive-end pattern as the business date.
                Qd.Sql("OUT_DATE_BEG", @"  AND  A.OUT_TICKET_DATE >=TO_DATE(@OUT_DATE_BEG,'YYYY-MM-DD')   ", DbDataType.VarChar2);
                tempDic.Add("OUT_DATE_BEG", dic["OUT_DATE_BEG"].ToString());
            }

            if (dic.ContainsKey("OUT_DATE_END") && dic["OUT_DATE_END"].ToString() != "")
            {
                Qd.Sql("OUT_DATE_END", @"  AND  A.OUT_TICKET_DATE <TO_DATE(@OUT_DATE_END,'YYYY-MM-DD')+1   ", DbDataType.VarChar2);
                tempDic.Add("OUT_DATE_END", dic["OUT_DATE_END"].ToString());
            }

            if (dic.ContainsKey("DUE_DATE_BEG") && dic["DUE_DATE_BEG"].ToString() != "")
            {
                Qd.Sql("DUE_DATE_BEG", @"  AND  A.END_TICKET_DATE >= TO_DATE(@DUE_DATE_BEG,'YYYY-MM-DD') ", DbDataType.VarChar2);
                tempDic.Add("DUE_DATE_BEG", dic["DUE_DATE_BEG"].ToString());
            }

            if (dic.ContainsKey("DUE_DATE_END") && dic["DUE_DATE_END"].ToString() != "")
            {
                Qd.Sql("DUE_DATE_END", @"  AND  A.END_TICKET_DATE< TO_DATE(@DUE_DATE_END,'YYYY-MM-DD')+1 ", DbDataType.VarChar2);
                tempDic.Add("DUE_DATE_END", dic["DUE_DATE_END"].ToString());
            }
            if (dic.ContainsKey("CREATED_DATE_BEG") && dic["CREATED_DATE_BEG"].ToString() != "")
            {
                Qd.Sql("CREATED_DATE_BEG", " AND A.CREATED_DATE>=TO_DATE(@CREATED_DATE_BEG,'YYYY-MM-DD') ", DbDataType.VarChar2);
                tempDic.Add("CREATED_DATE_BEG", dic["CREATED_DATE_BEG"].ToString());
            }
            if (dic.ContainsKey("CREATED_DATE_END") && dic["CREATED_DATE_END"].ToString() != "")
            {
                Qd.Sql("CREATED_DATE_END", " AND A.CREATED_DATE< TO_DATE(@CREATED_DATE_END,'YYYY-MM-DD') + 1 ", DbDataType.VarChar2);
                tempDic.Add("CREATED_DATE_END", dic["CREATED_DATE_END"].ToString());
            }

            if (dic.ContainsKey("TRAN_AMOUNT_BEGIN") && dic["TRAN_AMOUNT_BEGIN"].ToString() != "")
            {
                // The amount bounds are inclusive on both ends and are bound as VarChar2 text, so
                // the comparison with TRAN_AMOUNT depends on Oracle's conversion of that text.
                Qd.Sql("TRAN_AMOUNT_BEGIN", " AND A.TRAN_AMOUNT>=@TRAN_AMOUNT_BEGIN ", DbDataType.VarChar2);
                tempDic.Add("TRAN_AMOUNT_BEGIN", dic["TRAN_AMOUNT_BEGIN"].ToString());
            }

            if (dic.ContainsKey("TRAN_AMOUNT_END") && dic["TRAN_AMOUNT_END"].ToString() != "")
            {
                Qd.Sql("TRAN_AMOUNT_END", " AND A.TRAN_AMOUNT<=@TRAN_AMOUNT_END ", DbDataType.VarChar2);
                tempDic.Add("TRAN_AMOUNT_END", dic["TRAN_AMOUNT_END"].ToString());
            }

            // UNAUDIT must be exactly "1". It keeps ungathered bills whose LINK_ORDER_ID points to
            // an info or draft row in AUDIT_STATUS '4', the status that DlrAuditRecordHandle sets
            // after it creates the bill.
            if (dic.ContainsKey("UNAUDIT") && dic["UNAUDIT"] == "1")
            {
                Qd.Sql(@" AND A.GATHER_BILL_NO IS NULL AND (EXISTS(SELECT 1 FROM T_VE_BU_DLR_ACCOUNT_R_INFO R 
                 WHERE R.DLR_ACCOUNT_R_INFO_ID=A.LINK_ORDER_ID AND R.AUDIT_STATUS='4')
                  OR EXISTS(SELECT 1 FROM T_VE_BU_DLR_ACCOUNT_R_DRAFT R 
                   WHERE R.DLR_ACCOUNT_R_DRAFT_ID=A.LINK_ORDER_ID AND R.AUDIT_STATUS='4'))");
            }
// This check uses IsNullOrWhiteSpace, so a value made only of spaces is ignored here, while the
// other filters accept any value that is not exactly "".
if (dic.ContainsKey("OPERATION_TYPE_PA") && !string.IsNullOrWhiteSpace(dic["OPERATION_TYPE_PA"]))
            {
                Qd.Sql("OPERATION_TYPE_PA", " AND  A.OPERATION_TYPE =@OPERATION_TYPE_PA ", DbDataType.VarChar2);
            }

            // The whole caller dictionary is handed to the query, so every @placeholder above
            // takes its value from dic.
            return Qd.Query(dic, tran);
        }
/// <summary>
/// Reviews one dealer receipt. DLR_ACCOUNT_R_ID, USER_ID, UPDATE_CONTROL_ID and the
/// StaticConstant.UNIQUE_FLAG entry must be in dicData. MAXNO is optional and is generated when it
/// is absent. The presence of TICKET_NO picks the draft path over the info path.
/// </summary>
public IDictionary<string, object> DlrAuditRecordHandle(DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, object> retDic = new Dictionary<string, object>();
            StringBuilder sbSql = new StringBuilder();
            int result = 0;
            bool ISTICKETNO = true;
            // With no receipt ID there is no source row to copy, so the method stops before it
            // requests a number.
            if (!dicData.ContainsKey("DLR_ACCOUNT_R_ID") || string.IsNullOrEmpty(dicData["DLR_ACCOUNT_R_ID"]))
            {
                throw new DataAccessException("收款单ID字段为空");
            }

            // A MAXNO supplied by the caller is used as given and is not checked for uniqueness;
            // only a generated one goes through the collision loop.
            if (!dicData.ContainsKey("MAXNO") || string.IsNullOrEmpty(dicData["MAXNO"]))
            {
                IDictionary<string, string> tempDic = dicData.DicConstruct();
                tempDic["DLR_ID"] = StaticConstant.MAIN_ID;
                // The number is requested under StaticConstant.MAIN_ID and the review form type,
                // not under the dealer in dicData.
                tempDic["FORM_TYPE_ID"] = OrderCodeType.收款单复核;

                bool maxCode = true;
                while (maxCode)
                {
                    dicData["MAXNO"] = GetOrderCode(tempDic);
                    dicData["MAXNO"] = dicData["MAXNO"].Trim();
                    // Only the last 12 characters of the trimmed code are kept. For example, a
                    // 20-character code gives Substring(8, 12). A code shorter than 12 characters
                    // would make Substring throw.
                    dicData["MAXNO"] = dicData["MAXNO"].Substring(dicData["MAXNO"].Length - 12, 12);

                    SqlQueryParser Qd = new SqlQueryParser();
                    Qd.Sql(@"SELECT 1 FROM VE.T_VE_FI_FINANCE_CASH_BILL M WHERE 1=1 ");
                    // The LIKE '%' || @MAXNO test matches any existing bill number that ends with
                    // these 12 characters, whatever prefix it has, because the insert later puts a
                    // prefix in front of MAXNO.
                    Qd.Sql("MAXNO", " AND M.CASH_BILL_NO LIKE '%' || @MAXNO ", DbDataType.VarChar2);
                    DataTable temptb = Qd.Query(dicData, tran);

                    // If such a bill exists, the loop asks GetOrderCode for another code; the loop
                    // ends only when the suffix matches no bill.
                    if (temptb != null && temptb.Rows.Count >= 1)
                    {
                        maxCode = true;
                    }
                    else
                    {
                        maxCode = false;
                    }
                }
            }

            if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"]))
            {
                throw new DataAccessException("操作人字段为空");
            }

            // A missing or empty TICKET_NO sends the receipt down the T_VE_BU_DLR_ACCOUNT_R_INFO
            // path; otherwise it goes down the T_VE_BU_DLR_ACCOUNT_R_DRAFT path.
            if (!dicData.ContainsKey("TICKET_NO") || string.IsNullOrEmpty(dicData["TICKET_NO"]))
            {
                ISTICKETNO = false;
            }

            if (!ISTICKETNO)
            {
                // The insert parameters are taken from these four keys; DLR_ACCOUNT_CODE is added
                // below only when the filter is used.
                IDictionary<string, string> dic = dicData.DicFilterToNew("MAXNO,USER_ID,DLR_ACCOUNT_R_ID,UPDATE_CONTROL_ID");

                // The bill number is built as prefix plus MAXNO. For example, DLR_TYPE '4911' with
                // BUSINESS_CLASS 'P1' gives "SZZCDH" + MAXNO, and any other dealer type with class
                // 'P5' gives "GZZCYC" + MAXNO. COMP_CODE falls back from HC.TOPORGNO to
                // A.COMP_CODE to B.PV_COMP_CODE whenever the earlier value is null or the
                // full-width blank. The source row is found only while it is in AUDIT_STATUS '2',
                // still has the caller's UPDATE_CONTROL_ID, has one of the listed BUSINESS_TYPE
                // values and has an enabled host account.
                sbSql.Append(@"INSERT INTO  T_VE_FI_FINANCE_CASH_BILL	/*收款单汇总表*/
                (
	         CASH_BILL_ID,
	         CASH_BILL_NO,
	         LINK_ORDER_ID,
	         DLR_ID,
	         PV_BANK_NAME,
	         PV_ACCOUNT,
	         CASH_TYPE_NO,
	         BUSINESS_DATE,
	         TRAN_AMOUNT,
	         OUT_TICKET_DATE,
	         END_TICKET_DATE,
	         TICKET_NO,
	         COMP_CODE,
	         SAP_ORGID,
	         OPERATION_TYPE,
	         SEND_STATUS,
	         REMARK,
	         STATUS,
	         BANK_TRAN_SERIAL,
	         CREATOR,
	         MODIFIER,
             CAR_BRAND_CODE,
             MODEL_NAME,
            FI_ADUIT_PERSON,
            FI_AUDIT_TIME
         )
         SELECT SYS_GUID(),
         DECODE(B.DLR_TYPE,'4911','SZ','GZ') || 'ZC' || DECODE(A.BUSINESS_CLASS,'P1','DH','YC') 
             || @MAXNO ,
         A.DLR_ACCOUNT_R_INFO_ID,A.DLR_ID,NVL(A.PV_BANK,'DNAF'),DECODE(A.BUSINESS_CLASS,'P5','RRCJR',A.PV_ACCOUNT),
         A.BUSINESS_CLASS,
         A.BUSINESS_DATE,A.TRAN_AMOUNT,null as OUT_TICKET_DATE,null as END_TICKET_DATE,'　' as TICKET_NO,
          (CASE WHEN HC.TOPORGNO IS NULL OR HC.TOPORGNO='　' THEN 
              CASE WHEN A.COMP_CODE IS NULL OR A.COMP_CODE='　' THEN NVL(B.PV_COMP_CODE,'　') 
            ELSE A.COMP_CODE END ELSE HC.TOPORGNO END),
         NVL(B.SAP_DLR_ID,'　'),A.BUSINESS_TYPE,'0',
         TO_CHAR(A.BUSINESS_DATE, 'YYYY.MM.DD ') || CASE WHEN INSTR(A.PV_BANK,'工商')>=1 THEN '工行' ELSE CASE WHEN INSTR(A.PV_BANK,'招商')>=1 THEN '招行' ELSE A.PV_BANK END END || DECODE(A.MODEL_NAME,'VE','整车','备件') || '电汇到款',
         '1',A.BANK_NUMBER,@USER_ID,@USER_ID,A.CAR_BRAND_CODE,A.MODEL_NAME,@USER_ID,SYSDATE
         FROM T_VE_BU_DLR_ACCOUNT_R_INFO A,T_MDM_ORG_DLR B, VE.T_VE_BU_HOST_ACCOUNTNO HC
         WHERE A.DLR_ID=B.DLR_ID  AND AUDIT_STATUS='2' AND HC.HOST_ACCOUNT=A.PV_ACCOUNT AND HC.IS_ENABLE='1'
         AND A.BUSINESS_TYPE IN ('10','AI','EC','DH')
         AND A.DLR_ACCOUNT_R_INFO_ID=@DLR_ACCOUNT_R_ID
          AND A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");

                // The optional brand/account code narrows the source row further, and its value is
                // copied into dic so that @DLR_ACCOUNT_CODE can be bound.
                if (dicData.ContainsKey("DLR_ACCOUNT_CODE") && dicData["DLR_ACCOUNT_CODE"].ToString() != "")
                {
                    sbSql.Append(@" AND A.CAR_BRAND_CODE=@DLR_ACCOUNT_CODE ");
                    dic["DLR_ACCOUNT_CODE"] = dicData["DLR_ACCOUNT_CODE"];
                }
                result = DBVairable.UpdateDataByVairableWithTrans(sbSql.ToString(), dic, dicData[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                // Exactly one inserted row is required. Zero means the source row was already
                // reviewed, was changed since it was read, or failed a join. More than one, for
                // example several enabled host accounts matching the account, also fails. In both
                // cases the method throws and leaves rollback to whoever owns tran.
                if (result != 1)
                {
                    throw new ConcurrencyException("收款单复核失败" + dic["DLR_ACCOUNT_R_ID"]);
                }

                sbSql = new StringBuilder();
                dic = dicData.DicFilterToNew("USER_ID,DLR_ACCOUNT_R_ID,UPDATE_CONTROL_ID");
                // The status is set to '4' only after the bill exists. The same UPDATE_CONTROL_ID
                // check makes this a compare-and-set against the row that was just copied.
                sbSql.Append(@" UPDATE T_VE_BU_DLR_ACCOUNT_R_INFO SET AUDIT_STATUS='4',MODIFIER=@USER_ID,LAST_UPDATED_DATE=SYSDATE
                 WHERE IS_ENABLE='1' AND DLR_ACCOUNT_R_INFO_ID=@DLR_ACCOUNT_R_ID AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ");
                result = DBVairable.UpdateDataByVairableWithTrans(sbSql.ToString(), dic, dicData[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                if (result != 1)
                {
                    throw new ConcurrencyException("新增电汇复核同步收款单状态失败");
                }
            }
            else
            {
                IDictionary<string, string> dic = dicData.DicFilterToNew("MAXNO,USER_ID,DLR_ACCOUNT_R_ID,UPDATE_CONTROL_ID");

                // The draft path builds its number without "ZC", for example "SZDH" + MAXNO. It
                // copies the ticket dates and the ticket number, and its remark is the ticket
                // receive date followed by the ticket number.
                sbSql.Append(@"INSERT INTO  T_VE_FI_FINANCE_CASH_BILL	/*收款单汇总表*/
                (
	          CASH_BILL_ID,
	          CASH_BILL_NO,
	          LINK_ORDER_ID,
	          DLR_ID,
	          PV_BANK_NAME,
	          PV_ACCOUNT,
	          CASH_TYPE_NO,
	          BUSINESS_DATE,
	          TRAN_AMOUNT,
	          OUT_TICKET_DATE,
	          END_TICKET_DATE,
	          TICKET_NO,
	          COMP_CODE,
	          SAP_ORGID,
	          OPERATION_TYPE,
	          SEND_STATUS,
	          REMARK,
	          STATUS,
	          BANK_TRAN_SERIAL,
	          CREATOR,
	          MODIFIER,
             CAR_BRAND_CODE,
             MODEL_NAME,
             FI_ADUIT_PERSON,
             FI_AUDIT_TIME

          )
          SELECT SYS_GUID(),
          DECODE(B.DLR_TYPE,'4911','SZ','GZ') || DECODE(A.BUSINESS_CLASS,'P1','DH','YC') || @MAXNO ,
          A.DLR_ACCOUNT_R_DRAFT_ID,A.DLR_ID,
          NVL(A.PV_BANK,'DNAF') PV_BANK,
          DECODE(A.BUSINESS_CLASS,'P5','RRCJR',A.PV_ACCOUNT),
          A.BUSINESS_CLASS,
          A.BUSINESS_DATE,A.TRAN_AMOUNT,A.OUT_TICKET_DATE,A.END_TICKET_DATE,A.TICKET_NO,       
           (CASE WHEN HC.TOPORGNO IS NULL OR HC.TOPORGNO='　' THEN 
              CASE WHEN A.COMP_CODE IS NULL OR A.COMP_CODE='　' THEN NVL(B.PV_COMP_CODE,'　') 
            ELSE A.COMP_CODE END ELSE HC.TOPORGNO END),
           NVL(B.SAP_DLR_ID,'　'),A.BUSINESS_TYPE,'0',
           TO_CHAR(A.RECEIVE_TICKET_DATE, 'YYYY.MM.DD ') || A.TICKET_NO || '收票',
          '1',A.BANK_NUMBER,@USER_ID,@USER_ID,A.CAR_BRAND_CODE,A.MODEL_NAME,@USER_ID,SYSDATE
          FROM T_VE_BU_DLR_ACCOUNT_R_DRAFT A,T_MDM_ORG_DLR B, VE.T_VE_BU_HOST_ACCOUNTNO HC
          WHERE A.DLR_ID=B.DLR_ID AND AUDIT_STATUS='2' AND HC.HOST_ACCOUNT=A.PV_ACCOUNT AND HC.IS_ENABLE='1'
          AND A.DLR_ACCOUNT_R_DRAFT_ID=@DLR_ACCOUNT_R_ID
          AND A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");

                result = DBVairable.UpdateDataByVairableWithTrans(sbSql.ToString(), dic, dicData[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                // Same one-row rule as the info path. A draft not in status '2' or with a changed
                // UPDATE_CONTROL_ID makes the insert affect no row, and the method throws.
                if (result != 1)
                {
                    throw new ConcurrencyException("收款单复核失败," + dic["DLR_ACCOUNT_R_ID"]);
                }


                dic = dicData.DicFilterToNew("USER_ID,DLR_ACCOUNT_R_ID,UPDATE_CONTROL_ID");
                sbSql = new StringBuilder();
                // Besides setting status '4', this update gives the draft a new UPDATE_CONTROL_ID,
                // so any later call still holding the old token matches no row.
                sbSql.Append(@" UPDATE T_VE_BU_DLR_ACCOUNT_R_DRAFT SET AUDIT_STATUS='4',MODIFIER=@USER_ID,LAST_UPDATED_DATE=SYSDATE,
                         UPDATE_CONTROL_ID=SYS_GUID()
                 WHERE IS_ENABLE='1' AND DLR_ACCOUNT_R_DRAFT_ID=@DLR_ACCOUNT_R_ID 
                   AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
                result = DBVairable.UpdateDataByVairableWithTrans(sbSql.ToString(), dic, dicData[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                if (result != 1)
                {
                    throw new ConcurrencyException("新增票据复核同步收款单状态失败");
                }

            }

            // This success result is reached only when both statements of the chosen path affected
            // exactly one row each; every other outcome has already thrown.
            retDic[MessageType.消息返回标记] = "1";
            retDic[MessageType.用户提醒信息] = "复核成功！";
            return retDic;
        }
    }
}
