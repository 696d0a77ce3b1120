/*
 * Reads and writes bank-bill, endorsement, account and payment-import data in an Oracle database,
 * and sends bill actions to the bank service. Queries start from a fixed SQL text and append keyed
 * fragments from SqlQueryParser, each tied to the dictionary entry that supplies its @ parameter.
 * Writes run through SqlQueryParser.Update inside the caller's DbTransaction and match
 * UPDATE_CONTROL_ID for optimistic concurrency. The sign-in, prompt-payment and cancel methods
 * split a comma-separated BILL_NO list, look up each bill's operation rows through the BankService
 * DataAccess, and pass a transaction code to QueryCanOP. The two Get…Paras methods turn one
 * imported row's display names into codes and throw on the first value that does not resolve.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;

using EVRILIO.Tools;
using VELTALIX.TEC.Data.Data2;
using EVRILIO.DataAccess.Common;
using EVRILIO.DataAccess;
using EVRILIO.DataAccess.Common.BankService.IcbcBillClass;
using EVRILIO.DataAccess.Common.BankService.Public;
using EVRILIO.DataAccess.Common.Finance;

namespace EVRILIO.DataAccess.Vehicle.Finance
{
    /// <summary>
    /// 银行相关数据访问
    /// </summary>
    public class DBankBusiness
    {
        #region 发票登记
        /// <summary>
        /// 基础函数
        /// </summary>
        private DPubFunFinance pfun = new DPubFunFinance();
        #endregion

        #region 银行发票接收和签发
        public string UnSignInDraft(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            return string.Empty;
        }

        public string OnlineReceiveDraft(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            return string.Empty;
        }

        public string OnlineReceiptPaymentNotice(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            return string.Empty;
        }
        #endregion

        #region 银行汇款
        /// <summary>
        /// 查询已签发但未审批的付款票据通知
        /// </summary>
        /// <param name="tran">事务控制</param>
        /// <param name="dicData">查询条件集合</param>
        /// <returns>查询付款票据通知结果</returns>
        public DataTable QueryPaymentNotice(DbTransaction tran, IDictionary<string, string> dicData)
        {
            return new DataTable("TABLE");
        }

        /// <summary>
        /// 提示付款
        /// </summary>
        /// <param name="tran">事务控制</param>
        /// <param name="dicData">查询条件集合</param>
        /// <returns>查询提示付款结果</returns>
        public DataTable PaymentNotice(DbTransaction tran, IDictionary<string, string> dicData)
        {
            return new DataTable("TABLE");
        }
        /// <summary>
        /// 取消提示付款
        /// </summary>
        /// <param name="tran">事务控制</param>
        /// <param name="dicData">查询条件集合</param>
        /// <returns>查询取消提示付款结果</returns>
        public DataTable PaymentNoticeCancel(DbTransaction tran, IDictionary<string, string> dicData)
        {

            return new DataTable("TABLE");
        }
        #endregion

        #region  入账确认
        /// <summary>
        /// 专营店  查询入账确认
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryReceiveAccountant(DbTransaction tran, IDictionary<string, string> dicData)
        {
            return new DataTable("TABLE");
        }
        /// <summary>
        /// 专营店入账确认
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string AuditReceiveAccountant(DbTransaction tran, IDictionary<string, string> dicParam)
        {

            return string.Empty;
        }

        /// <summary>
        /// 专营店入账反确认
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string UnAuditReceiveAccountant(DbTransaction tran, IDictionary<string, string> dicParam)
        {

            return string.Empty;
        }
        /// <summary>
        /// 查询当前专营店名称对应的专营店ID
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryDLR_ID(IDictionary<string, string> dicParam)
        {
            // Selects every column from the organization view; the WHERE keyword is carried inside
            // the DLR_SHORT_NAME fragment, and the table can hold more than one row if several
            // organizations share a short name.
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"SELECT  * FROM V_CYVATRA_ORGANIZATION_ALL 
                        ");
            parser.Sql("DLR_SHORT_NAME", @"WHERE DLR_SHORT_NAME=@DLR_SHORT_NAME   /*专营店简称*/", DbDataType.NVarChar);
            return parser.Query(dicParam);
        }
        /// <summary>
        /// 查询数据字典里面的值
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryLookupValue(IDictionary<string, string> dicParam)
        {
            // Reads lookup values by value name and type code. The two keyed fragments are joined
            // by the literal AND placed between them, so the WHERE clause is built from both the
            // LOOKUP_VALUE_NAME and the LOOKUP_TYPE_CODE entries.
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@" SELECT * FROM 
                         T_CYVATRA_LOOKUP_VALUE
                         WHERE 
                        ");
            parser.Sql("LOOKUP_VALUE_NAME", @" LOOKUP_VALUE_NAME=@LOOKUP_VALUE_NAME   /*专营店简称*/", DbDataType.NVarChar);
            parser.Sql(@" AND
                        ");
            parser.Sql("LOOKUP_TYPE_CODE", @" LOOKUP_TYPE_CODE=@LOOKUP_TYPE_CODE    /*值编码*/", DbDataType.NVarChar);
            return parser.Query(dicParam);
        }
        /// <summary>
        /// 账户类型
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryPurcash_type(IDictionary<string, string> dicParam)
        {
            // Restricts account types to enabled ones whose ACCOUNT_MARK is '1' and then matches
            // PURCASH_TYPE_NAME. A type that exists but carries a different mark is treated the
            // same as a missing one.
            SqlQueryParser parser = new SqlQueryParser();

            parser.Sql(@"  SELECT
                                       *
                                       FROM T_VE_DB_PURCASH_TYPE
                                       WHERE IS_ENABLE='1'
                                       AND ACCOUNT_MARK='1'
                                       AND 
                        ");
            parser.Sql("PURCASH_TYPE_NAME", @"               PURCASH_TYPE_NAME=@PURCASH_TYPE_NAME", DbDataType.NVarChar);
            DataTable dt =  parser.Query(dicParam);
            // An empty result is raised as a ConcurrencyException rather than returned. For
            // example, importing the name of an enabled type whose ACCOUNT_MARK is '0' gets zero
            // rows here and stops the caller with this message.
            if(dt.Rows.Count <1)
            {
                throw new ConcurrencyException("请确认导入的账户类型是否现金账户！");
            }
            return dt;
        }
        /// <summary>
        /// 查询主机帐号
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryReceive_Account(IDictionary<string, string> dicParam)
        {
            // Returns the host-account rows whose HOST_ACCOUNT equals the given value. The base
            // text ends with WHERE, and the keyed fragment supplies the only condition.
            SqlQueryParser parser = new SqlQueryParser();
           
            parser.Sql(@"SELECT 
                        *
                         FROM
                        T_VE_BU_HOST_ACCOUNTNO
                        WHERE
                        ");
            parser.Sql("HOST_ACCOUNT", @"HOST_ACCOUNT=@HOST_ACCOUNT", DbDataType.NVarChar);

            return parser.Query(dicParam);
        }
        /// <summary>
        /// 查询主机帐号对应的帐号名称
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryReceive_Bank(IDictionary<string, string> dicParam)
        {
          
            // DISTINCT collapses several host accounts at the same bank into one name row. WHERE
            // 1=1 lets the optional bank-name fragment start with AND.
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"SELECT DISTINCT R.HOST_BANK_NAME FROM T_VE_BU_HOST_ACCOUNTNO R WHERE 1=1
                        ");
            parser.Sql("HOST_BANK_NAME", "AND R.HOST_BANK_NAME=@HOST_BANK_NAME", DbDataType.NVarChar);
            return parser.Query(dicParam);
        }
        /// <summary>
        /// 查询主机账户
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryHost_Accountno(IDictionary<string, string> dicParam)
        {
            // Same table and filter as QueryReceive_Account, except that the WHERE keyword sits
            // inside the HOST_ACCOUNT fragment instead of the base text.
            SqlQueryParser parser = new SqlQueryParser();

            parser.Sql(@"SELECT
                         *
                        FROM
                        T_VE_BU_HOST_ACCOUNTNO
                        ");
            parser.Sql("HOST_ACCOUNT", @"WHERE HOST_ACCOUNT=@HOST_ACCOUNT", DbDataType.NVarChar);
            return parser.Query(dicParam);
        }

        #endregion

        #region 票据贴现结算
        /// <summary>
        /// 查询票据贴现结算记录
        /// </summary>
        /// <param name="tran">事务控制</param>
        /// <param name="dicData">查询集合</param>
        /// <returns>查询结果</returns>
        public DataTable QueryCreditSettle(DbTransaction tran, IDictionary<string, string> dicData)
        {
            return new DataTable("TABLE");
        }

        /// <summary>
        /// 批量贴现结算
        /// </summary>
        /// <param name="tran">事务控制</param>
        /// <param name="dicParam">查询集合</param>
        /// <returns>查询结果</returns>
        public string CreditSettle(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            return string.Empty;
        } 
        /// <summary>
        /// 贴现结算自动检查
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string CreditAutoSettle(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            return string.Empty;
        }
        #endregion

        #region 优惠率和贴现率
        /// <summary>
        /// 银行汇款导入
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string BankReceiveImport(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Both guards throw DataAccessException before any SQL is built, so a call without a
            // transaction or parameters never reaches the database.
            if (tran == null)
                throw new Tools.DataAccessException("数据库事务不能为空");
            if (dicParam == null)
                throw new Tools.DataAccessException("参数dicParameter不能为空");
          
              StringBuilder sb = new StringBuilder();
              // Inserts one discount-rate row. SYS_GUID gives both the record code and a fresh
              // UPDATE_CONTROL_ID, and both timestamps come from the database clock. BEGIN_DATE
              // and END_DATE must arrive as 'YYYY-MM-DD' text for TO_DATE. The SDP user and org
              // columns fall back to the fixed codes in NVL when the SDP_CONTEXT session values
              // are not set.
              sb.Append(@"
                                   Insert into
                                  T_FI_DISCOUNT_RATE
                                  (
                                  preference_code,  /*优惠率与贴现率维护单号*/
                                  begin_date,     /*开始时间*/
                                  preference_rate,  /*优惠率*/
                                  accrual_rate,   /*贴现率*/
                                  end_date,    /*结束时间*/
                                  creator,   /*创建人*/
                                  created_date,  /*创建时间*/
                                  modifier,   /*最后更新人员*/
                                  last_updated_date,  /*最后更新时间*/
                                  is_enable,  /*是否可用*/  
                                  sdp_user_id,  /*SDP用户ID*/
                                  sdp_org_id,  /*SDP组织ID*/
                                  update_control_id,   /*并发字段*/
                                  dlr_id,   /*专营店ID*/
                                  is_electro   /*票据类型-0:纸票  1:电票*/
                                  )
                                  values
                                  (
                                  sys_guid(),
                                  to_date(@BEGIN_DATE,'YYYY-MM-DD'),
                                  @PREFERENCE_RATE,
                                  @ACCRUAL_RATE,
                                  to_date(@END_DATE,'YYYY-MM-DD'),
                                  @CREATOR,
                                  systimestamp,
                                  @MODIFIER,
                                  systimestamp,
                                  @IS_ENABLE,
                                  nvl(SYS_CONTEXT('SDP_CONTEXT','userid'),'88888'),
                                  nvl(SYS_CONTEXT('SDP_CONTEXT','orgid'),'2'),
                                  sys_guid(),
                                  @DLR_ID,
                                  @IS_ELECTRO
                                  )
            ");
              // Names the dictionary entries that fill the @ placeholders in the insert; each name
              // matches a placeholder in the SQL above.
              string[] fields = { "BEGIN_DATE", "PREFERENCE_RATE", "ACCRUAL_RATE", "END_DATE", "CREATOR", "MODIFIER", "DLR_ID", "IS_ELECTRO", "IS_ENABLE" };
              // Update runs the statement on the caller's transaction and returns the affected-row
              // count, so committing or rolling back stays with the caller.
              int result= SqlQueryParser.Update(sb.ToString(), dicParam, tran, fields);
              string tradeCode = StringHelper.GetGUID();
              // A single VALUES insert affects one row, so a successful call returns the string
              // "1".
              return result.ToString();
            
        }
        #endregion

        #region 检查银行状态
        /// <summary>
        /// 检查银行状态
        /// </summary>
        /// <param name="dicData">查询条件</param>
        /// <returns>返回查询结果</returns>
        public DataTable CheckBankStatus(IDictionary<string, string> dicData)
        {
            // Returns up to three rows, each holding the LAST_RUN_TIME lookup value for the CMB,
            // ICBC or ICBCBILL lookup type. The SQL has no placeholders, so dicData adds no
            // condition to it.
            SqlQueryParser temp = new SqlQueryParser();
            temp.Sql(@"   
                           SELECT LOOKUP_VALUE_NAME,LOOKUP_TYPE_CODE
                             FROM T_FI_LOOKUP_VALUE
                            WHERE LOOKUP_TYPE_CODE = 'CMB'
                              AND LOOKUP_VALUE_CODE = 'LAST_RUN_TIME'    /*银行电汇*/
                           UNION ALL
                           SELECT LOOKUP_VALUE_NAME,LOOKUP_TYPE_CODE
                             FROM T_FI_LOOKUP_VALUE
                            WHERE LOOKUP_TYPE_CODE = 'ICBC'
                              AND LOOKUP_VALUE_CODE = 'LAST_RUN_TIME'    /*工行电汇*/
                           UNION ALL
                           SELECT LOOKUP_VALUE_NAME,LOOKUP_TYPE_CODE
                             FROM T_FI_LOOKUP_VALUE
                            WHERE LOOKUP_TYPE_CODE = 'ICBCBILL'
                              AND LOOKUP_VALUE_CODE = 'LAST_RUN_TIME'   /*工行票据*/
                            
                        ");
            return temp.Query(dicData);
        }

        /// <summary>
        /// 贴现审核异常检查时间间隔维护
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string SetCreditExceptionInterval(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            return string.Empty;
        }
        #endregion

        #region 入池抵押
        /// <summary>
        /// 查询即将逾期，录入未签收的数据
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryDraft(IDictionary<string, string> dicParam)
        {
            // Lists bills whose operation row has a QBENDOS or QBPCOLS transaction code and whose
            // detail state is '010001' or '030001'. BILL_SATAS and the keyed fragments narrow the
            // list further.
            SqlQueryParser parser = new SqlQueryParser();
            // BILL_STATE_ES buckets each bill by due date against today, comparing 'YYYY-MM-DD'
            // strings, which sort like dates. State '000000' gives 已完成. Otherwise a bill due 15
            // days from now gives 未到期, one due in 5 days gives 手动期, one due 5 days ago gives 自动期,
            // and one due 11 days ago gives 已逾期. SELECTED starts at '0' for a grid check box.
            parser.Sql(@"  /* 查询查询电子汇票-属银企，未签收的数据*/
                        SELECT 
                        '0' AS SELECTED,
                        N.BILL_NO,   /*电子票据号码*/
                        L.BILL_OPEN_NAME,   /*出票名称*/
                        L.BILL_OPEN_ACCOUNT,   /*出票人帐号*/
                        L.AMOUNT,  /*票据金额*/
                        L.BILL_TYPE,  /*票据种类-票据种类：AC01银承；AC02商承*/
                        (CASE L.BILL_TYPE WHEN 'AC01' THEN '银承' WHEN 'AC02' THEN '商承' ELSE '' end) AS  BILL_TYPE_CN,   /*票据种类*/
                        TO_CHAR(L.BILL_OPEN_DATE,'YYYY-MM-DD') AS BILL_OPEN_DATE,  /*出票日期*/
                        TO_CHAR(L.BILL_DUE_DATE,'YYYY-MM-DD') AS BILL_DUE_DATE,  /*到期日*/
                        L.RECEIVE_NAME,   /*收票人名称*/
                        N.TRANS_CODE,  /*交易码*/
                        L.RECEIVE_ACCOUNT,  /*收票人账号*/
                        L.ACCEPT_NAME,  /*承兑人名称*/
                        TO_CHAR(N.OPERATE_DATE,'YYYY-MM-DD') AS OPERATE_DATE,  /*业务日期*/
                        L.BILL_STATE,  /*票据状态*/
                       (SELECT LOOKUP_VALUE_NAME FROM T_CYVATRA_LOOKUP_VALUE P WHERE P.LOOKUP_TYPE_CODE='VE0158' AND P.LOOKUP_VALUE_CODE=L.BILL_STATE) AS BILL_STATE_CN,  /*票据状态*/
                        '' BILL_STATE_CN_2, /*票据状态2*/
                        L.BILL_OPEN_BANK,   /*出票人开户银行*/
                        L.RECEIVE_BANK,  /*收票人开户银行*/
                        decode(L.BILL_STATE,'000000','已完成',case when TO_CHAR(L.BILL_DUE_DATE,'YYYY-MM-DD')>to_char(SYSDATE+10,'YYYY-MM-DD') then '未到期'
                        when TO_CHAR(L.BILL_DUE_DATE,'YYYY-MM-DD')>to_char(SYSDATE+1,'YYYY-MM-DD') then '手动期' when TO_CHAR(L.BILL_DUE_DATE,'YYYY-MM-DD')>=to_char(SYSDATE-10,'YYYY-MM-DD') then '自动期' else '已逾期' end) as BILL_STATE_ES,
                        L.ACCEPT_ACCOUNT,   /*承兑人帐号*/
                        L.BILL_FLAG,   /*付款票据通知*/
                        L.ACCEPT_BANK,  /*承兑人银行名称*/
                        L.CONTRACT_CODE,  /*交易合同号*/
                        L.COMPANY_CODE,  /*公司编码*/
                        TO_CHAR(L.SIGN_DATE,'YYYY-MM-DD') SIGN_DATE,   /*交易日期*/
                        L.BILL_HOLD_ACCOUNT   /*当前持票人帐号*/,
                        M.NEXT_BILL_OPEN_NAME,/*交易后手名称*/
                        M.BILL_OPEN_NAME PREV_BILL_OPEN_NAME,/*交易前手名称*/
                        '' BS_BILL_OPEN_NAME /*前手背书人名称*/,
                        N.SIGN_FLAG  /*签收结果*/,
                       CASE WHEN L.BILL_STATE IN ('010001','030001') THEN '未签收' ELSE '已签收' END  OVERDUE_FLAG 
                        FROM T_FI_BILL_OPERATION N 
                        LEFT JOIN T_FI_BILL_DETAIL L 
                        
                         ON N.BILL_NO=L.BILL_NO
                        LEFT JOIN T_FI_BILL_DETAIL_RD M
                        ON N.Bill_No=M.Bill_No
                        
                        WHERE N.TRANS_CODE IN ('QBENDOS','QBPCOLS')
                         AND N.TRANS_CODE LIKE 'Q%' AND L.BILL_STATE IN ('010001','030001') 
                        ");

            // Each date bound is parsed with TO_DATE in 'YYYY-MM-DD' form, and both ends are
            // inclusive. For example, SIGN_DATE_BEGIN and SIGN_DATE_END set to the same day select
            // bills signed at midnight of that day.
            parser.Sql("BILL_TYPE", " AND L.BILL_TYPE = @BILL_TYPE", DbDataType.NVarChar);
            parser.Sql("SIGN_DATE_BEGIN", " AND L.SIGN_DATE >= TO_DATE(@SIGN_DATE_BEGIN,'YYYY-MM-DD') /*交易日期*/", DbDataType.NVarChar);
            parser.Sql("SIGN_DATE_END", " AND L.SIGN_DATE <= TO_DATE(@SIGN_DATE_END,'YYYY-MM-DD')", DbDataType.NVarChar);
            parser.Sql("COMPANY_CODE", " AND L.COMPANY_CODE=@COMPANY_CODE", DbDataType.NVarChar);
            parser.Sql("REJECT_REASON", " AND N.REJECT_REASON=@REJECT_REASON", DbDataType.NVarChar);
            // PercentSignStyle.Both marks these LIKE filters for wildcards on both sides, so a
            // partial bill number or name matches anywhere in the column.
            parser.Like("BILL_NO", " AND N.BILL_NO LIKE @BILL_NO", PercentSignStyle.Both);
            parser.Like("REJECT_REMARK", " AND N.REJECT_REMARK LIKE @REJECT_REMARK", PercentSignStyle.Both);
            // The amount bounds are bound as NVarChar text and compared with the numeric AMOUNT
            // column, which relies on Oracle converting the text to a number.
            parser.Sql("AMOUNT_BEGIN", " AND L.AMOUNT >=@AMOUNT_BEGIN", DbDataType.NVarChar);
            parser.Sql("AMOUNT_END", " AND L.AMOUNT <= @AMOUNT_END", DbDataType.NVarChar);
            parser.Like("BILL_OPEN_NAME", " AND L.BILL_OPEN_NAME LIKE @BILL_OPEN_NAME", PercentSignStyle.Both);
            parser.Sql("BILL_HOLD_ACCOUNT", " AND L.BILL_HOLD_ACCOUNT = @BILL_HOLD_ACCOUNT", DbDataType.NVarChar);
            parser.Sql("BILL_DUE_DATE_BEGIN", " AND L.BILL_DUE_DATE >= TO_DATE(@BILL_DUE_DATE_BEGIN,'YYYY-MM-DD')", DbDataType.NVarChar);
            parser.Sql("BILL_DUE_DATE_END", " AND L.BILL_DUE_DATE <= TO_DATE(@BILL_DUE_DATE_END,'YYYY-MM-DD')", DbDataType.NVarChar);
            parser.Sql("BILL_OPEN_DATE_BEGIN", " AND L.BILL_OPEN_DATE >= TO_DATE(@BILL_OPEN_DATE_BEGIN,'YYYY-MM-DD')", DbDataType.NVarChar);
            parser.Sql("BILL_OPEN_DATE_END", " AND L.BILL_OPEN_DATE <= TO_DATE(@BILL_OPEN_DATE_END,'YYYY-MM-DD')", DbDataType.NVarChar);

            // BILL_SATAS "0" keeps bills due more than ten days before today, which is the 已逾期
            // bucket above. "1" keeps bills due ten days ago or later. Any other value, or a
            // missing key, adds no due-date filter.
            if (dicParam.ContainsKey("BILL_SATAS") && dicParam["BILL_SATAS"] == "0")
            {
                parser.Sql(@" AND  TO_CHAR(L.BILL_DUE_DATE,'YYYY-MM-DD') < to_char(SYSDATE-10,'YYYY-MM-DD')");
            }
            else if (dicParam.ContainsKey("BILL_SATAS") && dicParam["BILL_SATAS"] == "1")
            {
                parser.Sql(@" AND  TO_CHAR(L.BILL_DUE_DATE,'YYYY-MM-DD') >= to_char(SYSDATE-10,'YYYY-MM-DD')");
            }
            return parser.Query(dicParam);
        }
        /// <summary>
        /// 提示付款查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryDraftPayment(IDictionary<string, string> dicParam)
        {
            // Same column layout and filters as QueryDraft, but it reads T_FI_BILL_DETAIL alone,
            // with no operation or transfer-record join and no state filter. The REJECT_* filters
            // and the prior/next-holder columns are therefore absent.
            SqlQueryParser parser = new SqlQueryParser();
            // BILL_STATE_ES uses the same due-date buckets as QueryDraft: beyond today+10 gives
            // 未到期, beyond today+1 gives 手动期, on or after today-10 gives 自动期, anything earlier
            // gives 已逾期, and state '000000' gives 已完成.
            parser.Sql(@"  /* 提示付款*/
                        SELECT 
                        '0' AS SELECTED,
                        L.BILL_NO,   /*电子票据号码*/
                        L.BILL_OPEN_NAME,   /*出票名称*/
                        L.BILL_OPEN_ACCOUNT,   /*出票人帐号*/
                        L.AMOUNT,  /*票据金额*/
                        L.BILL_TYPE,  /*票据种类-票据种类：AC01银承；AC02商承*/
                        (CASE L.BILL_TYPE WHEN 'AC01' THEN '银承' WHEN 'AC02' THEN '商承' ELSE '' end) AS  BILL_TYPE_CN,   /*票据种类*/
                        TO_CHAR(L.BILL_OPEN_DATE,'YYYY-MM-DD') AS BILL_OPEN_DATE,  /*出票日期*/
                        TO_CHAR(L.BILL_DUE_DATE,'YYYY-MM-DD') AS BILL_DUE_DATE,  /*到期日*/
                        L.RECEIVE_NAME,   /*收票人名称*/                       
                        L.RECEIVE_ACCOUNT,  /*收票人账号*/
                        L.ACCEPT_NAME,  /*承兑人名称*/               
                        L.BILL_STATE,  /*票据状态*/
                       (SELECT LOOKUP_VALUE_NAME FROM T_CYVATRA_LOOKUP_VALUE P WHERE P.LOOKUP_TYPE_CODE='VE0158' AND P.LOOKUP_VALUE_CODE=L.BILL_STATE) AS BILL_STATE_CN,  /*票据状态*/       
                        L.BILL_OPEN_BANK,   /*出票人开户银行*/
                        L.RECEIVE_BANK,  /*收票人开户银行*/
                        decode(L.BILL_STATE,'000000','已完成',case when TO_CHAR(L.BILL_DUE_DATE,'YYYY-MM-DD')>to_char(SYSDATE+10,'YYYY-MM-DD') then '未到期'
                        when TO_CHAR(L.BILL_DUE_DATE,'YYYY-MM-DD')>to_char(SYSDATE+1,'YYYY-MM-DD') then '手动期' when TO_CHAR(L.BILL_DUE_DATE,'YYYY-MM-DD')>=to_char(SYSDATE-10,'YYYY-MM-DD') then '自动期' else '已逾期' end) as BILL_STATE_ES,
                        L.ACCEPT_ACCOUNT,   /*承兑人帐号*/
                        L.BILL_FLAG,   /*付款票据通知*/
                        L.ACCEPT_BANK,  /*承兑人银行名称*/
                        L.CONTRACT_CODE,  /*交易合同号*/
                        L.COMPANY_CODE,  /*公司编码*/
                        TO_CHAR(L.SIGN_DATE,'YYYY-MM-DD') SIGN_DATE,   /*交易日期*/
                        L.BILL_HOLD_ACCOUNT   /*当前持票人帐号*/
                      FROM T_FI_BILL_DETAIL L WHERE 1=1 
                        ");

            parser.Sql("BILL_TYPE", " AND L.BILL_TYPE = @BILL_TYPE", DbDataType.NVarChar);
            parser.Sql("SIGN_DATE_BEGIN", " AND L.SIGN_DATE >= TO_DATE(@SIGN_DATE_BEGIN,'YYYY-MM-DD') /*交易日期*/", DbDataType.NVarChar);
            parser.Sql("SIGN_DATE_END", " AND L.SIGN_DATE <= TO_DATE(@SIGN_DATE_END,'YYYY-MM-DD')", DbDataType.NVarChar);
            parser.Sql("COMPANY_CODE", " AND L.COMPANY_CODE=@COMPANY_CODE", DbDataType.NVarChar);
            parser.Like("BILL_NO", " AND L.BILL_NO LIKE @BILL_NO", PercentSignStyle.Both);
            parser.Sql("AMOUNT_BEGIN", " AND L.AMOUNT >=@AMOUNT_BEGIN", DbDataType.NVarChar);
            parser.Sql("AMOUNT_END", " AND L.AMOUNT <= @AMOUNT_END", DbDataType.NVarChar);
            parser.Like("BILL_OPEN_NAME", " AND L.BILL_OPEN_NAME LIKE @BILL_OPEN_NAME", PercentSignStyle.Both);
            parser.Sql("BILL_HOLD_ACCOUNT", " AND L.BILL_HOLD_ACCOUNT = @BILL_HOLD_ACCOUNT", DbDataType.NVarChar);
            parser.Sql("BILL_DUE_DATE_BEGIN", " AND L.BILL_DUE_DATE >= TO_DATE(@BILL_DUE_DATE_BEGIN,'YYYY-MM-DD')", DbDataType.NVarChar);
            parser.Sql("BILL_DUE_DATE_END", " AND L.BILL_DUE_DATE <= TO_DATE(@BILL_DUE_DATE_END,'YYYY-MM-DD')", DbDataType.NVarChar);
            parser.Sql("BILL_OPEN_DATE_BEGIN", " AND L.BILL_OPEN_DATE >= TO_DATE(@BILL_OPEN_DATE_BEGIN,'YYYY-MM-DD')", DbDataType.NVarChar);
            parser.Sql("BILL_OPEN_DATE_END", " AND L.BILL_OPEN_DATE <= TO_DATE(@BILL_OPEN_DATE_END,'YYYY-MM-DD')", DbDataType.NVarChar);

            // The BILL_SATAS split matches QueryDraft: "0" keeps bills due before today-10, "1"
            // keeps the rest, and other values leave the list unfiltered by due date.
            if (dicParam.ContainsKey("BILL_SATAS") && dicParam["BILL_SATAS"] == "0")
            {
                parser.Sql(@" AND  TO_CHAR(L.BILL_DUE_DATE,'YYYY-MM-DD') < to_char(SYSDATE-10,'YYYY-MM-DD')");
            }
            else if (dicParam.ContainsKey("BILL_SATAS") && dicParam["BILL_SATAS"] == "1")
            {
                parser.Sql(@" AND  TO_CHAR(L.BILL_DUE_DATE,'YYYY-MM-DD') >= to_char(SYSDATE-10,'YYYY-MM-DD')");
            }
            return parser.Query(dicParam);
        }
        /// <summary>
        /// 签收主方法
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string SignInDraft(IDictionary<string, string> dicParam, DbTransaction tran)
        {
            // Signs in each listed bill at the bank. For every non-blank bill number, it fetches
            // the bill's QBPCOLS or QBENDOS operation rows and sends the matching sign-in code
            // with the requested sign state through QueryCanOP.
            IDictionary<string, string> dicData = new Dictionary<string, string>();
            QueryCanOP BIPService = new QueryCanOP();
            string result = string.Empty;
            if (tran == null)
            {
                throw new ConcurrencyException("事物不能为空！");
            }
            // A missing key or a null value stops the call. An empty string passes this check,
            // splits into one blank entry, is skipped by the loop, and leaves the result empty.
            if (!dicParam.ContainsKey("BILL_NO") || dicParam["BILL_NO"] == null)
            {
                throw new ConcurrencyException("票据号码不能为空！");
            }
            // Numbers are comma-separated and trimmed one by one. For example, "B1, ,B2 " yields
            // B1 and B2 and skips the blank middle entry.
            string[] billListNo = dicParam["BILL_NO"].ToString().Split(',');
            string tmpSignState = string.Empty;
            // SIGNSTATE defaults to "1" when the key is absent, and that value is passed through
            // unchanged as the last argument of every bank call in this loop.
            if (!dicParam.ContainsKey("SIGNSTATE"))
            {
                tmpSignState = "1";
            }
            else
            {
                tmpSignState = dicParam["SIGNSTATE"];
            }
            for (int i = 0; i < billListNo.Length; i++)
            {
                if (billListNo[i].Trim() != string.Empty)
                {
                    // The first argument is a ready-quoted, comma-separated list of transaction
                    // codes. Only the first returned row is used, and a bill with no such row is
                    // passed over without an error.
                    DataTable dtOperator = new EVRILIO.DataAccess.Common.BankService.Public.DataAccess().GetBillOperationDt("'QBPCOLS','QBENDOS'", billListNo[i].Trim());
                    if (dtOperator != null && dtOperator.Rows.Count >= 1)
                    {
                        // QBPCOLS operations are answered with BSPCOL, and every other returned
                        // code, which here can only be QBENDOS, is answered with BSENDO. Account
                        // number, bill number and sign code come from that same row.
                        if (dtOperator.Rows[0]["TRANS_CODE"].ToString().Trim() == "QBPCOLS")
                        {
                            result = BIPService.OpertatorBIll("BSPCOL", dtOperator.Rows[0]["ACCOUNT_NO"].ToString().Trim(), dtOperator.Rows[0]["BILL_NO"].ToString().Trim(), dtOperator.Rows[0]["BILL_SIGN_CODE"].ToString().Trim(), tmpSignState);
                        }
                        else
                        {
                            result = BIPService.OpertatorBIll("BSENDO", dtOperator.Rows[0]["ACCOUNT_NO"].ToString().Trim(), dtOperator.Rows[0]["BILL_NO"].ToString().Trim(), dtOperator.Rows[0]["BILL_SIGN_CODE"].ToString().Trim(), tmpSignState);
                        }
                    }
                }
            }
            // result is overwritten on each bank call, so with several bills only the last call's
            // reply is returned. It stays empty when no bill had an operation row.
            return result;
        }
        /// <summary>
        /// 取消提示付款主方法
        /// </summary>
        /// <param name="dicParam"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
        public string PaymentNoticeCancel(IDictionary<string, string> dicParam, DbTransaction tran)
        {
            // Sends the cancel for each listed bill. A bill that already has a payment or sign-in
            // operation gets BIPPAY. Otherwise the method falls back to a sign-in reply with state
            // "1", chosen by the QBPCOLS or QBENDOS operation found.
            IDictionary<string, string> dicData = new Dictionary<string, string>();
            QueryCanOP BIPService = new QueryCanOP();
            string result = string.Empty;
            if (tran == null)
            {
                throw new ConcurrencyException("事物不能为空！");
            }
            if (!dicParam.ContainsKey("BILL_NO") || dicParam["BILL_NO"] == null)
            {
                throw new ConcurrencyException("票据号码不能为空！");
            }
            string[] billListNo = dicParam["BILL_NO"].ToString().Split(',');
            for (int i = 0; i < billListNo.Length; i++)
            {
                if (billListNo[i].Trim() != string.Empty)
                {
                    // First lookup: any QBPPAYL, QBPPAYS, BSPCOL or BSENDO operation row for the
                    // bill decides the BIPPAY path, using that row's account and bill number.
                    DataTable dtOperator = new EVRILIO.DataAccess.Common.BankService.Public.DataAccess().GetBillOperationDt("'QBPPAYL','QBPPAYS','BSPCOL','BSENDO'", billListNo[i].Trim());
                    if (dtOperator != null && dtOperator.Rows.Count >= 1)
                    {
                        // BIPPAY is sent with an empty sign code and a fixed state of "1".
                        result = BIPService.OpertatorBIll("BIPPAY", dtOperator.Rows[0]["ACCOUNT_NO"].ToString().Trim(), dtOperator.Rows[0]["BILL_NO"].ToString().Trim(), "", "1");
                    }
                    else
                    {
                        // Fallback when no payment or sign operation exists: the QBPCOLS or
                        // QBENDOS row picks BSPCOL or BSENDO, just as in SignInDraft but with the
                        // state fixed at "1".
                        dtOperator = new EVRILIO.DataAccess.Common.BankService.Public.DataAccess().GetBillOperationDt("'QBPCOLS','QBENDOS'", billListNo[i].Trim());
                        if (dtOperator != null && dtOperator.Rows.Count >= 1)
                        {
                            if (dtOperator.Rows[0]["TRANS_CODE"].ToString().Trim() == "QBPCOLS")
                            {
                                result = BIPService.OpertatorBIll("BSPCOL", dtOperator.Rows[0]["ACCOUNT_NO"].ToString().Trim(), dtOperator.Rows[0]["BILL_NO"].ToString().Trim(), dtOperator.Rows[0]["BILL_SIGN_CODE"].ToString().Trim(), "1");
                            }
                            else
                            {
                                result = BIPService.OpertatorBIll("BSENDO", dtOperator.Rows[0]["ACCOUNT_NO"].ToString().Trim(), dtOperator.Rows[0]["BILL_NO"].ToString().Trim(), dtOperator.Rows[0]["BILL_SIGN_CODE"].ToString().Trim(), "1");
                            }
                        }
                    }
                }
            }
            // As in SignInDraft, the returned string is the reply of the last bank call, or empty
            // when no listed bill matched either lookup.
            return result;
        }
        /// <summary>
        /// 提示付款主方法
        /// </summary>
        /// <param name="dicParam"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
        public string PaymentNotice(IDictionary<string, string> dicParam, DbTransaction tran)
        {
            // The argument order (dictionary first) selects this overload over the one taking the
            // transaction first. For each non-blank bill number with a QBPCOLS or QBENDOS
            // operation row, it sends BIPPAY.
            IDictionary<string, string> dicData = new Dictionary<string, string>();
            QueryCanOP BIPService = new QueryCanOP();
            string result = string.Empty;
            if (tran == null)
            {
                throw new ConcurrencyException("事物不能为空！");
            }
            if (!dicParam.ContainsKey("BILL_NO") || dicParam["BILL_NO"] == null)
            {
                throw new ConcurrencyException("票据号码不能为空！");
            }
            string[] billListNo = dicParam["BILL_NO"].ToString().Split(',');
            for (int i = 0; i < billListNo.Length; i++)
            {
                if (billListNo[i].Trim() != string.Empty)
                {
                    // Only bills that have an incoming endorsement or collection operation are
                    // sent. Other numbers in the list are skipped without an error.
                    DataTable dtOperator = new EVRILIO.DataAccess.Common.BankService.Public.DataAccess().GetBillOperationDt("'QBPCOLS','QBENDOS'", billListNo[i].Trim());
                    if (dtOperator != null && dtOperator.Rows.Count >= 1)
                    {
                        // Sign code is empty and the state is "1", as in the BIPPAY call of
                        // PaymentNoticeCancel.
                        result = BIPService.OpertatorBIll("BIPPAY", dtOperator.Rows[0]["ACCOUNT_NO"].ToString().Trim(), dtOperator.Rows[0]["BILL_NO"].ToString().Trim(), "", "1");
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// 签收时，查询票据前手后手
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable Query_DETAIL_RD(IDictionary<string, string> dicParam)
        {
            // Returns the prior and next holder names with the bill number from the
            // transfer-record table. The SQL has no WHERE clause and no keyed fragment.
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"/*通过票据号码查询前后手人名称*/
                        SELECT 
                        D.BILL_OPEN_NAME,  /*交易前手名称*/
                        D.BILL_NO,   /*票据号码*/
                        D.NEXT_BILL_OPEN_NAME  /*交易后手名称*/
                        FROM T_FI_BILL_DETAIL_RD D
                        ");
            return parser.Query(dicParam);
        }
        #endregion

        #region 票据及背书
        /// <summary>
        /// 查询专营店背书
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryEndorse(IDictionary<string, string> dicParam)
        {
            // Lists enabled bills with any active endorsement, excluding bills already used by a
            // receipt or a discount. Status flags, reason codes and holder details are decoded
            // into display columns, and the keyed and flag filters below narrow the result.
            SqlQueryParser parser = new SqlQueryParser();
            // Oracle treats '' as NULL, and DECODE matches NULL to NULL. An unsummarized row (null
            // TOTAL_NO) therefore hands NULL to the outer DECODE and shows 未发送, while a summarized
            // row shows 已发送 only when SEND_FLAG is '1'. GATHER_STATUS_CN likewise gives 未汇总 for a
            // null TOTAL_NO and 已汇总 otherwise.
            parser.Sql(@"/*查询专营店背书*/
                        SELECT 
                        '0' AS IS_SELECTED,
                       F.BILL_INFO_ID,  /*票据*/
                       T.BILL_ENDORSEMENT_ID,   /*背书ID*/
                       T.UPDATE_CONTROL_ID,   /*并发ID*/
                        F.BILL_STATE,  /*状态*/
                       (SELECT LOOKUP_VALUE_NAME FROM T_CYVATRA_LOOKUP_VALUE P WHERE P.LOOKUP_TYPE_CODE='VE0158' AND P.LOOKUP_VALUE_CODE=F.BILL_STATE) AS BILL_STATE_CN,  /*票据状态*/
                        F.IS_ELECTRO,   /*票据形式*/
                        (SELECT LOOKUP_VALUE_NAME FROM T_CYVATRA_LOOKUP_VALUE P WHERE P.LOOKUP_TYPE_CODE='VE0143' AND P.LOOKUP_VALUE_CODE=F.IS_ELECTRO) AS IS_ELECTRO_CN,  
                        F.PV_COMP_CODE,  /*工司代码*/
                         (SELECT LOOKUP_VALUE_NAME FROM T_CYVATRA_LOOKUP_VALUE P WHERE P.LOOKUP_TYPE_CODE='VE0217' AND P.LOOKUP_VALUE_CODE=T.ENDORSEMENT_REASON) AS ENDORSEMENT_REASON_CN,   /*背书原因名称*/
                        F.BILL_NO,   /*票据号码*/
                        TO_CHAR( F.BILL_OPEN_DATE,'YYYY-MM-DD') AS BILL_OPEN_DATE ,  /*出票日期*/
 F.AMOUNT  ,
                        TO_CHAR( F.BILL_DUE_DATE,'YYYY-MM-DD') BILL_DUE_DATE,   /*到期日期*/
                     -- to_char(  F.AMOUNT  ,'999,999,999,999,999,999,999,999.00')  as AMOUNT, /*金额*/
                        F.DLR_ID,   /*专营店ID*/
                         (SELECT D.DLR_SHORT_NAME FROM  V_CYVATRA_ORGANIZATION_ALL D WHERE D.DLR_ID=F.DLR_ID) DLR_NAME, /*专营店名称*/
                        TO_CHAR(F.SIGN_DATE,'YYYY-MM-DD') AS SIGN_DATE,   /*签收日期*/
                        F.BILL_OPEN_BANK,  /*出票银行*/
                        T.SEND_FLAG,  /*发送标记*/
                        DECODE(DECODE(T.TOTAL_NO, '', '', T.SEND_FLAG),
                              '1',
                              '已发送',
                              '未发送') SEND_FLAG_CN, /*发送状态*/
                       DECODE(T.TOTAL_NO, '', '未汇总', '已汇总') GATHER_STATUS_CN,
                        T.ENDORSER,  /*被被书人*/
                        F.DLR_ACCOUNT_CODE,   /*专营店帐户*/ ");
            // Inside this subquery the alias T means T_VE_DB_DLR_ACCOUNT, not the endorsement
            // table, so T.DLR_ACCOUNT_CODE here is the account table's column matched against the
            // bill's account code for module VE.
            parser.Sql(@"(SELECT T.DLR_ACCOUNT_NAME FROM T_VE_DB_DLR_ACCOUNT T WHERE T.DLR_ACCOUNT_CODE=F.DLR_ACCOUNT_CODE AND T.MODEL_NAME='VE') DLR_ACCOUNT_NAME,  /*账户*/");
            // ENDORSER_SAP_ORGID takes the organization view's SAP_DLR_ID when the reason is
            // '背书退票' or '2', and T_FI_NONDLR's SAP_ORGID for any other reason. Keeping
            // T.IS_ENABLE='1' in the join condition lets bills with no active endorsement still
            // appear, with null endorsement columns.
            parser.Sql(@"   
                        TO_CHAR(T.ENDORSEMENT_DATE,'YYYY-MM-DD') ENDORSEMENT_DATE_CN,  /*背书日期*/
                        T.ENDORSEMENT_DATE,
                        T.ENDORSEMENT_REASON,  /*背书原因*/
                        T.CERTIFICATE_NO,  /*会计凭证号*/
                        T.TOTAL_NO,    /*汇总单号*/ 
                        '' TOTAL_NO_STATES,   /*汇总状态*/
                        F.MODEL_NAME,
                        CASE F.MODEL_NAME WHEN 'PA' THEN '备件' WHEN 'VE' THEN '整车' END AS MODEL_NAME_CN,
                        F.PRE_SAP_DLR_ID,   /*SAP*/
                        T.CERTIFICATE_YEAR   /*凭证年份*/
                        ,DECODE(T.ENDORSEMENT_REASON,'背书退票',(SELECT O.SAP_DLR_ID FROM V_CYVATRA_ORGANIZATION_ALL O WHERE O.DLR_ID=T.DLR_ID),'2',(SELECT O.SAP_DLR_ID FROM V_CYVATRA_ORGANIZATION_ALL O WHERE O.DLR_ID=T.DLR_ID),
(SELECT N.SAP_ORGID FROM T_FI_NONDLR N WHERE N.DLR_ID=T.DLR_ID))  ENDORSER_SAP_ORGID,
                        BILL_HOLD_BANK,
                        BILL_HOLD_ACCOUNT
                        FROM T_FI_BILL_INFO F
                        LEFT JOIN  T_FI_ENDORSEMENT T
                        ON F.BILL_INFO_ID=T.BILL_INFO_ID AND T.IS_ENABLE='1'
                         WHERE 1=1
                         AND F.IS_ENABLE=1
                        ");
            // A bill that already has a receipt row or a discount row is left out, so each listed
            // bill is still free to be endorsed.
            parser.Sql(@" AND NOT EXISTS(SELECT 1 FROM T_FI_RECEIPT S WHERE S.BILL_INFO_ID=F.BILL_INFO_ID)  /*收款*/");
            parser.Sql(@" AND NOT EXISTS(SELECT 1 FROM T_FI_DISCOUNT N WHERE N.BILL_INFO_ID=F.BILL_INFO_ID)   /**/");
            parser.Sql("IS_ELECTRO", " AND F.IS_ELECTRO=@IS_ELECTRO", DbDataType.NVarChar);
            parser.Like("BILL_OPEN_BANK", " AND F.BILL_OPEN_BANK LIKE @BILL_OPEN_BANK", PercentSignStyle.Both);
            parser.Like("BILL_NO", " AND F.BILL_NO LIKE @BILL_NO", PercentSignStyle.Both);
            parser.Like("ENDORSER", " AND T.ENDORSER LIKE @ENDORSER", PercentSignStyle.Both);
            parser.Sql("ENDORSEMENT_REASON", " AND T.ENDORSEMENT_REASON=@ENDORSEMENT_REASON", DbDataType.NVarChar);
            // BILL_OPEN_DATE acts only as a lower bound on the open date, and BILL_DUE_DATE only
            // as an upper bound on the due date. Each is a single value, not a range pair.
            parser.Sql("BILL_OPEN_DATE", " AND F.BILL_OPEN_DATE >= TO_DATE(@BILL_OPEN_DATE,'YYYY-MM-DD')", DbDataType.NVarChar);
            parser.Sql("BILL_DUE_DATE", " AND F.BILL_DUE_DATE <= TO_DATE(@BILL_DUE_DATE,'YYYY-MM-DD')", DbDataType.NVarChar);
            // The key is spelled SIGN_DATE_GEGIN, so callers must send that exact key for the
            // sign-date lower bound to bind.
            parser.Sql("SIGN_DATE_GEGIN", " AND F.SIGN_DATE >= TO_DATE(@SIGN_DATE_GEGIN,'YYYY-MM-DD')", DbDataType.NVarChar);
            parser.Sql("SIGN_DATE_END", " AND F.SIGN_DATE <= TO_DATE(@SIGN_DATE_END,'YYYY-MM-DD')     /*收票时间*/", DbDataType.NVarChar);
            parser.Sql("ENDORSEMENT_DATE_BEGIN", " AND T.ENDORSEMENT_DATE >= TO_DATE(@ENDORSEMENT_DATE_BEGIN,'YYYY-MM-DD')", DbDataType.NVarChar);
            parser.Sql("ENDORSEMENT_DATE_END", " AND T.ENDORSEMENT_DATE <= TO_DATE(@ENDORSEMENT_DATE_END,'YYYY-MM-DD') ", DbDataType.NVarChar);
            parser.Sql("AMOUNT_BEGIN", " AND F.AMOUNT >= @AMOUNT_BEGIN", DbDataType.NVarChar);
            parser.Sql("AMOUNT_END", " AND F.AMOUNT <= @AMOUNT_END", DbDataType.NVarChar);
            parser.Like("BILL_HOLD_BANK", " AND F.BILL_HOLD_BANK LIKE @BILL_HOLD_BANK ", PercentSignStyle.Both);
            parser.Like("BILL_HOLD_ACCOUNT", " AND F.BILL_HOLD_ACCOUNT LIKE @BILL_HOLD_ACCOUNT ", PercentSignStyle.Both);
            // DLR_ID is expanded by pfun.InStringCondition and its output is placed inside the IN
            // list. This is the only use of the pfun field in the class.
            if (dicParam.ContainsKey("DLR_ID"))
            {
                parser.Sql("AND F.DLR_ID IN (" + pfun.InStringCondition(dicParam["DLR_ID"].ToString()) + ")");
            }
            parser.Sql("PV_COMP_CODE", "AND F.PV_COMP_CODE = @PV_COMP_CODE", DbDataType.NVarChar);
            parser.Sql("TOTAL_NO", "AND T.TOTAL_NO = @TOTAL_NO", DbDataType.NVarChar);
            // BILL_STATES "1" keeps endorsements already summarized (TOTAL_NO set). "0" keeps
            // existing endorsements not yet summarized. Any other value adds neither condition.
            if (dicParam.ContainsKey("BILL_STATES") && dicParam["BILL_STATES"] == "1")
            {
                parser.Sql(" AND T.TOTAL_NO IS NOT NULL");
            }
            else if (dicParam.ContainsKey("BILL_STATES") && dicParam["BILL_STATES"] == "0")
            {
                parser.Sql(" AND T.TOTAL_NO IS  NULL AND T.BILL_ENDORSEMENT_ID IS NOT NULL ");
            }
            // BILL_INPUT "1" keeps bills with no endorsement plus bills whose endorsement is not
            // yet summarized, which are the rows still open for entry or editing.
            if (dicParam.ContainsKey("BILL_INPUT") && dicParam["BILL_INPUT"] == "1")
            {
                parser.Sql(" AND (T.BILL_ENDORSEMENT_ID IS  NULL OR (T.BILL_ENDORSEMENT_ID IS NOT NULL AND T.TOTAL_NO IS NULL))");
            }
            return parser.Query(dicParam);
        }

        /// <summary>
        /// 删除背书
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int DeleteEndorse(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Resets the bill behind the endorsement to state '030006'. The subquery ties the
            // update to the endorsement row carrying both the given id and UPDATE_CONTROL_ID, so a
            // stale control id updates no bill.
            string strSql = @"UPDATE T_FI_BILL_INFO I
                    SET I.BILL_STATE='030006' WHERE I.BILL_INFO_ID=(SELECT  D.BILL_INFO_ID FROM T_FI_ENDORSEMENT D 
                        WHERE D.BILL_INFO_ID=I.BILL_INFO_ID AND D.BILL_ENDORSEMENT_ID=@BILL_ENDORSEMENT_ID AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID) ";
            string[] fields = { "BILL_ENDORSEMENT_ID", "UPDATE_CONTROL_ID" };
            // The update must run before the delete below, because its subquery reads the
            // endorsement row that the delete removes.
            int result1 = SqlQueryParser.Update(strSql, dicParam, tran, fields);
            string sql = @"DELETE FROM T_FI_ENDORSEMENT
            WHERE 1=1
            AND BILL_ENDORSEMENT_ID=@BILL_ENDORSEMENT_ID
            AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID";

            // result1 is reassigned, so the method returns the delete's count: 1 when the id and
            // control id match, 0 when the row was changed or removed meanwhile. The earlier
            // update count is not returned.
            result1 = SqlQueryParser.Update(sql, dicParam, tran, fields);
            return result1;
        }
        #endregion

        #region 贴现资金账户管理
        /// <summary>
        /// 查询账户
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryAccount(IDictionary<string, string> dicParam)
        {
            // Lists account rows with the creator's name resolved from the user id and display
            // texts for the enable flag and the module. Filters cover a partial account name, the
            // enable flag and the module.
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"   --查询语句
                            SELECT 
                            T.DLR_ACCOUNT_ID,   /*ID*/
                            T.UPDATE_CONTROL_ID,  /*并发*/
                           F_CYVATRA_GET_EMPNAME_BY_USERID(T.CREATOR) CREATOR,  
                            TO_CHAR(T.CREATED_DATE,'YYYY-MM-DD') CREATED_DATE,
                             CASE T.IS_ENABLE WHEN '1' THEN '启用' WHEN '0' THEN '禁用' END IS_ENABLE_CN,
                            T.DLR_ACCOUNT_CODE,   /*帐户ID*/
                            T.DLR_ACCOUNT_NAME,  /*帐户名*/
                            T.IS_ENABLE,    /*是否可用*/
                            T.MODEL_NAME,   /*模块名称*/
                            CASE T.MODEL_NAME WHEN 'VE' THEN '整车' WHEN 'PA'  THEN '备件' END AS MODEL_NAME_CN
                            FROM
                            T_VE_DB_DLR_ACCOUNT T
                            WHERE 1=1
                        ");
            parser.Like("DLR_ACCOUNT_NAME", @"    AND T.DLR_ACCOUNT_NAME LIKE @DLR_ACCOUNT_NAME", PercentSignStyle.Both);
            parser.Sql("IS_ENABLE", @"    AND T.IS_ENABLE=@IS_ENABLE", DbDataType.NVarChar);
            parser.Sql("MODEL_NAME", @"    AND T.MODEL_NAME=@MODEL_NAME", DbDataType.NVarChar);
            // Sorting by module and then account code keeps the VE and PA accounts grouped in the
            // grid.
            parser.Sql(" ORDER BY T.MODEL_NAME,T.DLR_ACCOUNT_CODE");
            return parser.Query(dicParam);
        }
        /// <summary>
        /// 新增修改保存
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int SaveAccount(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Saves one account. An edit is done as delete-then-insert within the caller's
            // transaction, so the saved record always gets a fresh DLR_ACCOUNT_ID and
            // UPDATE_CONTROL_ID.
            int result = 0;
            if (tran == null)
            {
                throw new ConcurrencyException("事物不能为空");
            }
            // When DLR_ACCOUNT_ID is supplied, the old row is removed first, so the duplicate
            // check below does not count the record against itself.
            if (dicParam.ContainsKey("DLR_ACCOUNT_ID") && dicParam["DLR_ACCOUNT_ID"] != null)
            {
                string sqlDel = @"DELETE T_VE_DB_DLR_ACCOUNT T
               WHERE T.DLR_ACCOUNT_ID = @DLR_ACCOUNT_ID
                 AND T.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";
                string[] flds = { "DLR_ACCOUNT_ID", "UPDATE_CONTROL_ID" };
                int resultDel = SqlQueryParser.Update(sqlDel, dicParam, tran, flds);
                // Anything other than exactly one deleted row means the id or control id no longer
                // matches, and the save stops before any insert.
                if (resultDel != 1)
                {
                    throw new ConcurrencyException("帐户信息修改失败！");
                }
            }
            // Two counts are stacked with UNION ALL: the first row counts accounts with the same
            // code, and the second counts accounts with the same name, each within the same
            // MODEL_NAME.
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"SELECT COUNT(1) AS COUNTS FROM T_VE_DB_DLR_ACCOUNT T WHERE 1=1");
            parser.Sql("MODEL_NAME", " AND T.MODEL_NAME=@MODEL_NAME ", DbDataType.NVarChar);
            parser.Sql("DLR_ACCOUNT_CODE", @"  AND T.DLR_ACCOUNT_CODE=@DLR_ACCOUNT_CODE", DbDataType.NVarChar);
            parser.Sql(" UNION ALL ");
            parser.Sql(@"SELECT COUNT(1) AS COUNTS FROM T_VE_DB_DLR_ACCOUNT T WHERE 1=1");
            parser.Sql("MODEL_NAME", " AND T.MODEL_NAME=@MODEL_NAME ", DbDataType.NVarChar);
            parser.Sql("DLR_ACCOUNT_NAME", @"  AND T.DLR_ACCOUNT_NAME=@DLR_ACCOUNT_NAME", DbDataType.NVarChar);
            // The query runs on the same transaction, so it sees the delete above and does not
            // count the row being edited.
            DataTable dt = parser.Query(dicParam, tran);
            // For example, saving code A01 in module VE while another VE row already has A01 gives
            // COUNTS 1 in the first row and raises the code message. A clash on name alone raises
            // the second message.
            if (Convert.ToInt32(dt.Rows[0]["COUNTS"]) >= 1)
            {
                throw new ConcurrencyException("输入的帐户代码已存在，请确认后再操作！");
            }
            if (Convert.ToInt32(dt.Rows[1]["COUNTS"]) >= 1)
            {
                throw new ConcurrencyException("输入的帐名称码已存在，请确认后再操作！");
            }
            // The new row uses USER_ID as both creator and modifier, and SYS_GUID for both the key
            // and the concurrency id.
            string sql = @"  --新增
                  INSERT INTO T_VE_DB_DLR_ACCOUNT
                  (
                  DLR_ACCOUNT_ID,
                  DLR_ACCOUNT_CODE,
                  DLR_ACCOUNT_NAME,
                  CREATOR,
                  CREATED_DATE,
                  MODIFIER,
                  LAST_UPDATED_DATE,
                  IS_ENABLE,
                  UPDATE_CONTROL_ID,
                  MODEL_NAME
                  )
                  VALUES
                  (
                  SYS_GUID(),
                  @DLR_ACCOUNT_CODE,
                  @DLR_ACCOUNT_NAME,
                  @USER_ID,
                  SYSTIMESTAMP,
                  @USER_ID,
                  SYSTIMESTAMP,
                  @IS_ENABLE,
                  SYS_GUID(),
                  @MODEL_NAME
                  )";
            string[] fields = { "DLR_ACCOUNT_CODE", "DLR_ACCOUNT_NAME", "USER_ID", "IS_ENABLE", "MODEL_NAME" };

            result = SqlQueryParser.Update(sql, dicParam, tran, fields);
            // A row count other than 1 is raised as an error; the earlier delete is undone only if
            // the caller rolls back the transaction.
            if (result != 1)
            {
                throw new ConcurrencyException("帐户信息新增失败！");
            }
            return result;
        }
        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int UpdateXX(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Deletes the account row matching both DLR_ACCOUNT_ID and UPDATE_CONTROL_ID and
            // returns the affected-row count, which is 0 when the control id is stale.
            int result = SqlQueryParser.Update(@"DELETE T_VE_DB_DLR_ACCOUNT T
               WHERE T.DLR_ACCOUNT_ID = @DLR_ACCOUNT_ID
                 AND T.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID", dicParam, tran, new string[] { "DLR_ACCOUNT_ID", "UPDATE_CONTROL_ID" });
            return result;
        }

        #region 库存进销存网上支付单
        public Dictionary<string, string> GetDlrAmountRecortParas(Dictionary<string, string> paras)
        {
            // Builds one SELECT … FROM DUAL whose columns turn an imported payment row's display
            // names into codes. Subqueries resolve the dealer, account, account type, operation
            // type, detail class, bank, host account and bill form. Plain values are echoed back
            // under new column names.
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"SELECT");
            // A subquery that finds no row yields NULL, which becomes an empty string in the
            // dictionary below and triggers the matching 不存在 error.
            parser.Sql("DLR_SHORT_NAME", @"(SELECT A.DLR_ID FROM V_CYVATRA_ORGANIZATION_ALL A WHERE A.DLR_SHORT_NAME = @DLR_SHORT_NAME) AS DLR_ID,", DbDataType.NVarChar);
            parser.Sql("DLR_ACCOUNT_NAME", @"(SELECT DISTINCT DA.DLR_ACCOUNT_CODE
                  FROM T_VE_DB_DLR_ACCOUNT DA
                 WHERE DA.IS_ENABLE = '1'
                   AND DA.MODEL_NAME = 'VE'
                   AND DA.DLR_ACCOUNT_NAME = @DLR_ACCOUNT_NAME)  AS DLR_ACCOUNT_CODE,/*账户*/", DbDataType.NVarChar);
            // The account-type name may match either an enabled, account-marked purchase type or a
            // VE0173 lookup value. UNION merges both sources into one name-to-id list.
            parser.Sql("PURCASH_TYPE_NAME", @"(SELECT B.PURCASH_TYPE_ID
                  FROM (SELECT TT.PURCASH_TYPE_ID, TT.PURCASH_TYPE_NAME
                          FROM T_VE_DB_PURCASH_TYPE TT
                         WHERE TT.IS_ENABLE = '1'
                           AND TT.ACCOUNT_MARK = '1'
                        UNION
                        SELECT TT.LOOKUP_VALUE_CODE AS PURCASH_TYPE_ID,
                               TT.LOOKUP_VALUE_NAME
                          FROM T_CYVATRA_LOOKUP_VALUE TT
                         WHERE TT.LOOKUP_TYPE_CODE = 'VE0173'
                           AND TT.IS_ENABLE = '1') B
                 WHERE B.PURCASH_TYPE_NAME = @PURCASH_TYPE_NAME) AS PURCASH_TYPE_ID,", DbDataType.NVarChar);
            // The amount arrives in units of ten thousand and is scaled, for example 12.5 becomes
            // TRAN_AMOUNT 125000.
            parser.Sql("BILL_AMOUNT", @"TO_NUMBER(@BILL_AMOUNT) * 10000 AS TRAN_AMOUNT, /*汇款数:(万元)BILL_AMOUNT*/", DbDataType.NVarChar);
            parser.Sql("PURCASH_OPERATE_TYPE", @" (SELECT C.LOOKUP_VALUE_CODE
                  FROM T_CYVATRA_LOOKUP_VALUE C
                 WHERE C.LOOKUP_TYPE_CODE='VE0137'
                   AND C.IS_ENABLE = '1'
                   and C.LOOKUP_VALUE_NAME = @PURCASH_OPERATE_TYPE) AS BUSINESS_TYPE, /*资金操作类型*/", DbDataType.NVarChar);
            parser.Sql("PURCASH_TYPE", @"(SELECT C.LOOKUP_VALUE_CODE
                  FROM T_CYVATRA_LOOKUP_VALUE C
                 WHERE C.LOOKUP_TYPE_CODE='VE0138'
                   AND C.IS_ENABLE = '1'
                   and C.LOOKUP_VALUE_NAME = @PURCASH_TYPE) AS BUSINESS_CLASS, /*明细类别*/", DbDataType.NVarChar);
            parser.Sql("BILL_DATE", @" @BILL_DATE AS BUSINESS_DATE, /*单据日期*/", DbDataType.NVarChar);
            parser.Sql("TICKET_NO", @" @TICKET_NO AS TICKET_NO, /*票据号*/", DbDataType.NVarChar);
            parser.Sql("BILL_RECE_DATE", @" @BILL_RECE_DATE AS RECEIVE_TICKET_DATE, /*收票日*/", DbDataType.NVarChar);
            parser.Sql("BILL_OPEN_DATE", @" @BILL_OPEN_DATE AS OUT_TICKET_DATE, /*出票日*/", DbDataType.NVarChar);
            parser.Sql("BILL_DUE_DATE", @" @BILL_DUE_DATE AS END_TICKET_DATE, /*到期日*/", DbDataType.NVarChar);
            parser.Sql("RECEIVE_BANK", @"(SELECT DISTINCT D.HOST_BANK_NAME
                FROM T_VE_BU_HOST_ACCOUNTNO D
               WHERE 1 = 1
                 AND D.HOST_BANK_NAME = @RECEIVE_BANK) AS PV_BANK, /*到款银行*/", DbDataType.NVarChar);
            parser.Sql("RECEIVE_ACCOUNT", @"(SELECT MAX(E.HOST_ACCOUNT)
                FROM T_VE_BU_HOST_ACCOUNTNO E
               WHERE E.HOST_ACCOUNT = @RECEIVE_ACCOUNT) AS PV_ACCOUNT, /*到款帐户*/", DbDataType.NVarChar);
            parser.Sql("BANK_SERIES_NO", @" @BANK_SERIES_NO AS BANK_NUMBER, /*银行流水号*/", DbDataType.NVarChar);
            parser.Sql("BILL_TYPE", @"(SELECT C.LOOKUP_VALUE_CODE
                FROM T_CYVATRA_LOOKUP_VALUE C
               WHERE C.LOOKUP_TYPE_CODE = 'VE0143'
                 AND C.IS_ENABLE = '1'
                 AND C.LOOKUP_VALUE_NAME = @BILL_TYPE) AS TICKET_TYPE, /*票据形式*/", DbDataType.NVarChar);
            // IS_BILL_OPEN_NAM '是' maps to '1'. Any other text, including an empty value, maps to
            // '0'.
            parser.Sql("IS_BILL_OPEN_NAM", @"DECODE(@IS_BILL_OPEN_NAM, '是', '1', '0') AS IS_OUT_TICKET_MAN, /*是否出票人*/", DbDataType.NVarChar);
            parser.Sql("BILL_BANK", @"@BILL_BANK AS OUT_TICKET_BANK, /*出票银行*/", DbDataType.NVarChar);
            parser.Sql("BILL_OPEN_NAME", @"@BILL_OPEN_NAME AS DLR_NAME, /*出票人*/", DbDataType.NVarChar);
            // MODEL_NAME is fixed to 'VE' and ends with a comma because the REMARK fragment
            // follows as the last select column.
            parser.Sql(@"'VE' AS MODEL_NAME,");
            parser.Sql("REMARK", "@REMARK AS REMARK", DbDataType.NVarChar);
            parser.Sql("FROM DUAL");
            // The query is run without a transaction and returns the single DUAL row, which is
            // read as Rows[0] below.
            DataTable tmp = parser.Query(paras);
            Dictionary<string, string> ret = new Dictionary<string, string>();
            // Each column is copied as text. DBNull.ToString() gives an empty string, which the
            // checks below treat as not found.
            foreach (DataColumn col in tmp.Columns)
            {
                ret[col.ColumnName] = tmp.Rows[0][col.ColumnName].ToString();
            }
            // ROWNO, when present and non-empty, prefixes every message with the row position, for
            // example "3" gives 第3行，.
            string rowno = "";
            if (paras.ContainsKey("ROWNO") && paras["ROWNO"] != "")
                rowno = "第" + paras["ROWNO"] + "行，";
            // Checks run in this order and the first empty value throws. Dealer is checked first
            // and receiving account last. Each message starts with '@' and quotes the original
            // display value from paras.
            if (ret["DLR_ID"] == "")
                throw new Exception(string.Format("@{0}专营店“{1}”不存在！", rowno, paras["DLR_SHORT_NAME"]));
            if (ret["DLR_ACCOUNT_CODE"] == "")
                throw new Exception(string.Format("@{0}账户“{1}”不存在！", rowno, paras["DLR_ACCOUNT_NAME"]));
            if (ret["PURCASH_TYPE_ID"] == "")
                throw new Exception(string.Format("@{0}账户类型“{1}”不存在！", rowno, paras["PURCASH_TYPE_NAME"]));
            if (ret["BUSINESS_TYPE"] == "")
                throw new Exception(string.Format("@{0}资金操作类型“{1}”不存在！", rowno, paras["PURCASH_OPERATE_TYPE"]));
            if (ret["BUSINESS_CLASS"] == "")
                throw new Exception(string.Format("@{0}明细类别“{1}”不存在！", rowno, paras["PURCASH_TYPE"]));
            if (ret["PV_BANK"] == "")
                throw new Exception(string.Format("@{0}到款银行“{1}”不存在！", rowno, paras["RECEIVE_BANK"]));
            if (ret["PV_ACCOUNT"] == "")
                throw new Exception(string.Format("@{0}到款账号“{1}”不存在！", rowno, paras["RECEIVE_ACCOUNT"]));
            return ret;
        }
        #endregion

        #region 信息管理导入库存进销存网上支付单
        public Dictionary<string, string> GetInfiDlrAmountRecortParas(Dictionary<string, string> paras)
        {
            // Same conversion as GetDlrAmountRecortParas, but against the organization,
            // bankroll-type and base-data tables. It adds DLRTYPECOUNT, which counts the dealer's
            // active bankroll types in big types 1, 4 and 5.
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"SELECT");
            // The DLR_SHORT_NAME key feeds two fragments, one resolving the organization id and
            // one counting its active bankroll types.
            parser.Sql("DLR_SHORT_NAME", @"(SELECT A.ORGID FROM T_VORG_ORGANIZATION A WHERE A.STATUS='1' AND A.COPNAME_S = @DLR_SHORT_NAME) AS DLR_ID,", DbDataType.NVarChar);
            parser.Sql("DLR_SHORT_NAME", @"(SELECT COUNT(1) from T_VCAR_BANKROLL_TYPE T, t_vcar_bankroll_orgidtype OT
 WHERE T.STATUS = '1'
   AND T.CASHTYPEID = OT.CASHTYPEID
   AND OT.STATUS='1'
   AND T.CASHBIGTYPE IN ('1', '4', '5') AND OT.ORGID IN (SELECT A.ORGID
          FROM T_VORG_ORGANIZATION A
         WHERE A.STATUS = '1'
           AND A.COPNAME_S = @DLR_SHORT_NAME)) AS DLRTYPECOUNT,", DbDataType.NVarChar);
            parser.Sql("DLR_ACCOUNT_NAME", @"(SELECT DISTINCT DA.DLR_ACCOUNT_CODE
                  FROM T_VE_DB_DLR_ACCOUNT DA
                 WHERE DA.IS_ENABLE = '1'
                   AND DA.MODEL_NAME = 'VE'
                   AND DA.DLR_ACCOUNT_NAME = @DLR_ACCOUNT_NAME)  AS DLR_ACCOUNT_CODE,/*账户*/", DbDataType.NVarChar);
            // CASHTYPEID is converted with TO_CHAR so the id reaches the dictionary as text, like
            // the other codes.
            parser.Sql("PURCASH_TYPE_NAME", @"(SELECT TO_CHAR(CASHTYPEID) AS PURCASH_TYPE_ID
          FROM T_VCAR_BANKROLL_TYPE T
         WHERE T.STATUS = '1'
           AND T.CASHTYPE=@PURCASH_TYPE_NAME ) AS PURCASH_TYPE_ID,", DbDataType.NVarChar);
            parser.Sql("BILL_AMOUNT", @"TO_NUMBER(@BILL_AMOUNT) * 10000 AS TRAN_AMOUNT, /*汇款数:(万元)BILL_AMOUNT*/", DbDataType.NVarChar);
            // Operation type resolves through T_BASE_DATA type 59, and detail class through
            // T_BASE_CASH_TYPE rows with PAYTYPECODE '1', both limited to status '1'.
            parser.Sql("PURCASH_OPERATE_TYPE", @" (SELECT C.CODE
                FROM T_BASE_DATA C
               WHERE C.TYPE = 59
                 AND C.STATUS = '1'
                 and C.NAME = @PURCASH_OPERATE_TYPE) AS BUSINESS_TYPE, /*资金操作类型*/", DbDataType.NVarChar);
            parser.Sql("PURCASH_TYPE", @"(SELECT D.CASH_TYPE_NO
                FROM T_BASE_CASH_TYPE D
               WHERE D.STATUS = '1'
                 AND D.PAYTYPECODE = '1'
                 AND D.CASH_TYPE_NAME = @PURCASH_TYPE) AS BUSINESS_CLASS, /*明细类别*/", DbDataType.NVarChar);
            parser.Sql("BILL_DATE", @" @BILL_DATE AS BUSINESS_DATE, /*单据日期*/", DbDataType.NVarChar);
            parser.Sql("TICKET_NO", @" @TICKET_NO AS TICKET_NO, /*票据号*/", DbDataType.NVarChar);
            // The three dates and REMARK are written into the SQL as quoted literals with single
            // quotes doubled, for example a'b becomes 'a''b'. These keys must be present with
            // non-null values, or the indexer or ToString throws before the query runs.
            parser.Sql("'" + paras["BILL_RECE_DATE"].ToString().Replace("'", "''") + "' AS RECEIVE_TICKET_DATE,");
            parser.Sql("'" + paras["BILL_OPEN_DATE"].ToString().Replace("'", "''") + "' AS OUT_TICKET_DATE,");
            parser.Sql("'" + paras["BILL_DUE_DATE"].ToString().Replace("'", "''") + "' AS END_TICKET_DATE,");
            parser.Sql("RECEIVE_BANK", @"(SELECT DISTINCT D.HOST_BANK_NAME
                FROM T_VE_BU_HOST_ACCOUNTNO D
               WHERE 1 = 1
                 AND D.HOST_BANK_NAME = @RECEIVE_BANK) AS PV_BANK, /*到款银行*/", DbDataType.NVarChar);
            parser.Sql("RECEIVE_ACCOUNT", @"(SELECT MAX(E.HOST_ACCOUNT)
                FROM T_VE_BU_HOST_ACCOUNTNO E
               WHERE E.HOST_ACCOUNT = @RECEIVE_ACCOUNT) AS PV_ACCOUNT, /*到款帐户*/", DbDataType.NVarChar);
            parser.Sql("BANK_SERIES_NO", @" @BANK_SERIES_NO AS BANK_NUMBER, /*银行流水号*/", DbDataType.NVarChar);
            parser.Sql("BILL_TYPE", @"(SELECT C.LOOKUP_VALUE_CODE
                FROM T_CYVATRA_LOOKUP_VALUE C
               WHERE C.LOOKUP_TYPE_CODE = 'VE0143'
                 AND C.IS_ENABLE = '1'
                 AND C.LOOKUP_VALUE_NAME = @BILL_TYPE) AS TICKET_TYPE, /*票据形式*/", DbDataType.NVarChar);
            parser.Sql("IS_BILL_OPEN_NAM", @"DECODE(@IS_BILL_OPEN_NAM, '是', '1', '0') AS IS_OUT_TICKET_MAN, /*是否出票人*/", DbDataType.NVarChar);
            parser.Sql("BILL_BANK", @"@BILL_BANK AS OUT_TICKET_BANK, /*出票银行*/", DbDataType.NVarChar);
            parser.Sql("BILL_OPEN_NAME", @"@BILL_OPEN_NAME AS DLR_NAME, /*出票人*/", DbDataType.NVarChar);
            // REMARK ends with a comma here because MODEL_NAME is the last select column in this
            // method.
            parser.Sql("'" + paras["REMARK"].ToString().Replace("'", "''") + "' AS REMARK,");
            parser.Sql(@"'VE' AS MODEL_NAME");
            parser.Sql("FROM DUAL");
            // As above, the DUAL row is copied column by column, with NULL subquery results
            // becoming empty strings.
            DataTable tmp = parser.Query(paras);
            Dictionary<string, string> ret = new Dictionary<string, string>();
            foreach (DataColumn col in tmp.Columns)
            {
                ret[col.ColumnName] = tmp.Rows[0][col.ColumnName].ToString();
            }
            string rowno = "";
            if (paras.ContainsKey("ROWNO") && paras["ROWNO"] != "")
                rowno = "第" + paras["ROWNO"] + "行，";
            if (ret["DLR_ID"] == "")
                throw new Exception(string.Format("@{0}专营店“{1}”不存在！", rowno, paras["DLR_SHORT_NAME"]));
            // A dealer that exists but has no active bankroll type in big types 1, 4 or 5 gives
            // DLRTYPECOUNT "0" and fails with the account-type message, after the existence check
            // above.
            if (ret["DLRTYPECOUNT"] == "0")
                throw new Exception(string.Format("@{0}专营店“{1}”帐户类型异常！", rowno, paras["DLR_SHORT_NAME"]));
            if (ret["DLR_ACCOUNT_CODE"] == "")
                throw new Exception(string.Format("@{0}账户“{1}”不存在！", rowno, paras["DLR_ACCOUNT_NAME"]));
            if (ret["PURCASH_TYPE_ID"] == "")
                throw new Exception(string.Format("@{0}账户类型“{1}”不存在！", rowno, paras["PURCASH_TYPE_NAME"]));
            if (ret["BUSINESS_TYPE"] == "")
                throw new Exception(string.Format("@{0}资金操作类型“{1}”不存在！", rowno, paras["PURCASH_OPERATE_TYPE"]));
            if (ret["BUSINESS_CLASS"] == "")
                throw new Exception(string.Format("@{0}明细类别“{1}”不存在！", rowno, paras["PURCASH_TYPE"]));
            if (ret["PV_BANK"] == "")
                throw new Exception(string.Format("@{0}到款银行“{1}”不存在！", rowno, paras["RECEIVE_BANK"]));
            if (ret["PV_ACCOUNT"] == "")
                throw new Exception(string.Format("@{0}到款账号“{1}”不存在！", rowno, paras["RECEIVE_ACCOUNT"]));
            return ret;
        }
        #endregion
        #endregion
    }
}
