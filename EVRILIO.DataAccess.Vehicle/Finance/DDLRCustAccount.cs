/*
 * Reads and writes prepaid collection accounts, their sub-accounts keyed by business type, the
 * links between customers and accounts, and the income and expense detail ledger, using
 * SqlQueryParser against the four T_FI_BU_COLLECT_* tables. Every public method except
 * QueryCollectAccountCustList takes a string dictionary of named parameters and the caller's
 * DbTransaction, so a series of calls can run inside one transaction the caller owns. Each UPDATE
 * matches the UPDATE_CONTROL_ID the caller last read and replaces it with SYS_GUID(), and a zero
 * row count raises ConcurrencyException. DoGathering, DoPay and DoTransfer combine the
 * single-table methods in a fixed order: check the account, find or create the sub-account, move
 * its balance, append a detail row, and for gathering and pay also move the account balance.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Text;
using System.Data.Common;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common.Finance;

namespace EVRILIO.DataAccess.Vehicle.Finance
{
    /// <summary>
    /// 预收款账户基本数据处理类
    /// </summary>
    public class DDLRCustAccount
    {
        #region 查询
        /// <summary>
        /// 查询:预收款客户账户关联关系
        /// [客户编码]未作为查询条件可能存在多条记录,请注意.
        /// 所有参数非必需
        /// 默认条件：[预收款客户关联关系状态]是1:可用
        /// 默认条件：[预收款账户状态]是1:可用
        /// 
        /// 入参：设定输入下列键值对的其中一项或几项值
        /// 键="CUST_ACCOUNT_ID" 值="客户账户关联ID"
        /// 键="CUST_ID" 值="客户编码"
        /// 键="ACCOUNT_ID" 值="账户ID"
        /// 键="DLR_ID" 值="专营店ID"
        /// 键="IS_ENABLE" 值="预收款客户关联关系状态1可用、0停用、2删除"
        /// 
        /// 非设定的键将被忽略.
        /// 
        /// 返回：客户账户关联ID,客户编码,客户名称,客户类型,账户ID,专营店ID,是否可用,并发控制字段,账户编码,帐户类型,帐户名称,帐户余额
        /// </summary>
        /// <param name="dicParam">参数型字典.</param>
        /// <param name="tran">数据库事物.</param>
        /// <returns>客户账户信息</returns>
        public DataTable QueryCollectCust(DbTransaction tran, IDictionary<string, string> dicParam)
        {

            // 数据读取
            SqlQueryParser dq = new SqlQueryParser();
            // The link and account tables are joined on ACCOUNT_ID, and both IS_ENABLE='1' filters
            // are literal text, so a link or account in state 0 or 2 can't appear in this result
            // whatever the caller passes. WHERE 1 = 1 lets every optional fragment below begin
            // with AND.
            dq.Sql
            (
                @"SELECT CC.CUST_ACCOUNT_ID /*客户账户关联ID*/,
       CC.CUST_ID /*客户编码*/,
       CC.CUST_NAME /*客户名称*/,
       CC.CUST_CLASS /*客户类型*/,
       CC.ACCOUNT_ID /*账户ID*/,
       CC.DLR_ID /*专营店ID*/,
       CC.IS_ENABLE /*是否可用*/,
       CC.UPDATE_CONTROL_ID /*并发控制字段*/ ,
       CA.ACCOUNT_CODE,
       CA.ACCOUNT_TYPE,
       CA.ACCOUNT_NAME,
       CA.ACCOUNT_BALANCE
  FROM T_FI_BU_COLLECT_CUST CC
  JOIN T_FI_BU_COLLECT_ACCOUNT CA ON CC.ACCOUNT_ID=CA.ACCOUNT_ID
 WHERE 1 = 1
 AND CC.IS_ENABLE='1' 
 AND CA.IS_ENABLE='1'"
            );
            // Each keyed fragment is tied to the dictionary key of the same name, so the caller
            // picks the filters by choosing which keys to supply; with neither CUST_ACCOUNT_ID nor
            // CUST_ID, one account or dealer can return several links.
            dq.Sql("CUST_ACCOUNT_ID", "   AND CC.CUST_ACCOUNT_ID = @CUST_ACCOUNT_ID");
            dq.Sql("CUST_ID", "   AND CC.CUST_ID = @CUST_ID");
            dq.Sql("ACCOUNT_ID", "   AND CC.ACCOUNT_ID = @ACCOUNT_ID");
            dq.Sql("DLR_ID", "   AND CC.DLR_ID = @DLR_ID");
            // This filter only narrows the fixed CC.IS_ENABLE='1' above: passing IS_ENABLE "0"
            // gives '0' = '1' on every row and so an empty table.
            dq.Sql("IS_ENABLE", "   AND CC.IS_ENABLE = @IS_ENABLE");
            // Newest links come first, so a caller that reads Rows[0] from several matches gets
            // the most recently created link.
            dq.Sql(" ORDER BY CC.CREATED_DATE DESC");
            DataTable dt = dq.Query(dicParam, tran);
            return dt;

        }

        /// <summary>
        /// 查询:预收款账户
        /// 所有参数非必需
        /// 查询:预收款账户
        /// [账户ID]是主键，至多只有一条记录.
        /// [账户编码]是业务主键,至多只有一条记录.
        /// 入参：设定输入下列键值对的其中一项或几项值
        /// 键="ACCOUNT_ID" 值="账户ID"
        /// 键="ACCOUNT_CODE" 值="账户编码"
        /// 键="ACCOUNT_TYPE" 值="帐户类型"
        /// 键="ACCOUNT_NAME" 值="帐户名称"
        /// 键="DLR_ID" 值="专营店ID"
        /// 键="IS_ENABLE" 值="是否可用"
        /// 非设定的键将被忽略.
        /// 返回：账户ID,账户编码,帐户类型,帐户名称,帐户余额,专营店ID,是否可用,冻结保证金,并发控制字段
        /// </summary>
        /// <param name="dicParam">参数型字典.</param>
        /// <param name="tran">数据库事物.</param>
        /// <returns>账户信息</returns>
        public DataTable QueryCollectAccount(DbTransaction tran, IDictionary<string, string> dicParam)
        {

            // 数据读取
            SqlQueryParser dq = new SqlQueryParser();
            // Unlike QueryCollectCust, no status is fixed in the text, so disabled and deleted
            // accounts are returned too. QueryCollectAccountStatus, UpdateCollectAccountStatus,
            // UpdateCollectAccountBalance and the three Do methods depend on this to read
            // IS_ENABLE in any state and then reject 0 or 2 themselves.
            dq.Sql
            (
                @"SELECT A.ACCOUNT_ID /*账户ID*/,
       A.ACCOUNT_CODE /*账户编码*/,
       A.ACCOUNT_TYPE /*帐户类型*/,
       A.ACCOUNT_NAME /*帐户名称*/,
       A.ACCOUNT_BALANCE /*帐户余额*/,
       A.DLR_ID /*专营店ID*/,
       A.IS_ENABLE /*是否可用*/,
A.FREEZE_BAIL,
       A.UPDATE_CONTROL_ID /*并发控制字段*/
  FROM T_FI_BU_COLLECT_ACCOUNT A
 WHERE 1 = 1
                        "
            );
            // ACCOUNT_ID and ACCOUNT_CODE each match at most one account, so callers that pass
            // either one read Rows[0] or require Rows.Count == 1.
            dq.Sql("ACCOUNT_ID", "   AND A.ACCOUNT_ID = @ACCOUNT_ID");
            dq.Sql("ACCOUNT_CODE", "   AND A.ACCOUNT_CODE = @ACCOUNT_CODE");
            dq.Sql("ACCOUNT_TYPE", "   AND A.ACCOUNT_TYPE = @ACCOUNT_TYPE");
            dq.Sql("ACCOUNT_NAME", "   AND A.ACCOUNT_NAME = @ACCOUNT_NAME");
            dq.Sql("DLR_ID", "   AND A.DLR_ID = @DLR_ID");
            dq.Sql("IS_ENABLE", "   AND A.IS_ENABLE = @IS_ENABLE");

            // The balance comparison needs both COMPARE_TYPE and REST_MONEY. "1" keeps balances
            // above REST_MONEY, "2" below and "3" equal; any other COMPARE_TYPE adds no balance
            // filter. Example: COMPARE_TYPE "2" with REST_MONEY "100" adds ACCOUNT_BALANCE <
            // TO_NUMBER('100'), so an account holding 80 is kept and one holding 100 is not.
            if (dicParam.ContainsKey("COMPARE_TYPE") && dicParam.ContainsKey("REST_MONEY"))
            {
                if (dicParam["COMPARE_TYPE"] == "1")
                {
                    dq.Sql("REST_MONEY", " AND A.ACCOUNT_BALANCE > TO_NUMBER(@REST_MONEY)");
                }
                else if (dicParam["COMPARE_TYPE"] == "2")
                {
                    dq.Sql("REST_MONEY", " AND A.ACCOUNT_BALANCE < TO_NUMBER(@REST_MONEY)");
                }
                else if (dicParam["COMPARE_TYPE"] == "3")
                {
                    dq.Sql("REST_MONEY", " AND A.ACCOUNT_BALANCE = TO_NUMBER(@REST_MONEY)");
                }
            }
            //按关联客户名称模糊查询
            dq.Like("CUST_NAME", " AND EXISTS(SELECT 1 FROM T_FI_BU_COLLECT_CUST AC WHERE AC.ACCOUNT_ID=A.ACCOUNT_ID AND AC.CUST_NAME LIKE @CUST_NAME)");
            // 业务类别(子账户)
            dq.Sql("BUSINESS_TYPE", "  AND EXISTS(SELECT 1 FROM T_FI_BU_COLLECT_BALANCE B WHERE B.ACCOUNT_ID=A.ACCOUNT_ID AND B.BUSINESS_TYPE= @BUSINESS_TYPE)");
            
            // 客户类型：转换后根据客户类型来查询.
            dq.Sql("CUST_TYPE", " AND EXISTS (SELECT 1 FROM T_MDM_DLR_CUST_INFO C JOIN T_FI_BU_COLLECT_CUST LC ON LC.CUST_ID = C.DLR_CUST_NO WHERE LC.ACCOUNT_ID = A.ACCOUNT_ID AND C.CUST_CLASS_CODE = @CUST_TYPE)");
            // The EXISTS filters above on linked customer name (pattern match), sub-account
            // business type and customer class keep an account when at least one related row
            // matches, so an account with several matching links still appears once. CREATED_DATE
            // is unqualified but resolves to the account table, the only table in the outer FROM.
            dq.Sql(" ORDER BY CREATED_DATE DESC");


            DataTable dt = dq.Query(dicParam, tran);

            return dt;

        }

        /// <summary>
        /// 查询:子账户信息
        /// 必要条件，[子账户ID][账户ID][业务类别][专营店ID][是否可用]至少需要填写一项;
        /// 设定输入下列键值对的其中一项或几项值
        /// 键="BALANCE_ID" 值="子账户ID"
        /// 键="ACCOUNT_ID" 值="账户ID"
        /// 键="BUSINESS_TYPE" 值="业务类别"
        /// 键="DLR_ID" 值="专营店ID"
        /// 键="IS_ENABLE" 值="是否可用"
        /// 非设定的键将被忽略.
        /// 附带处理:返回：子账户ID,账户ID,业务类别,账户余额,专营店ID,是否可用,
        /// 创建时间,创建人,最后更新时间,最后更新人,SDP用户ID,
        /// SDP组织ID,并发控制字段
        /// 业务类别对应的值存储在代码表[F_DB_GETLOOKVALUE('VE0161', BUSINESS_TYPE, '') BUSINESS_TYPE_NAME]中
        /// </summary>
        /// <param name="dicParam">参数型字典.</param>
        /// <param name="tran">数据库事物.</param>
        /// <returns>预存款子账户信息</returns>
        public DataTable QueryCollectBalance(DbTransaction tran, IDictionary<string, string> dicParam)
        {

            // 检查必填参数
            StringBuilder stbErrMsg = new StringBuilder();
            // At least one of the five keys must have a non-empty value, so the sub-account table
            // is never read without a filter. Example: a dictionary holding only CUST_NAME gives
            // blterm false and the method throws before any SQL is built.
            bool blterm = (dicParam.ContainsKey("BALANCE_ID") && !string.IsNullOrEmpty(dicParam["BALANCE_ID"]))
                || (dicParam.ContainsKey("ACCOUNT_ID") && !string.IsNullOrEmpty(dicParam["ACCOUNT_ID"]))
                || (dicParam.ContainsKey("BUSINESS_TYPE") && !string.IsNullOrEmpty(dicParam["BUSINESS_TYPE"]))
                || (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"]))
                || (dicParam.ContainsKey("IS_ENABLE") && !string.IsNullOrEmpty(dicParam["IS_ENABLE"]));
            if (!blterm)
            {   
                //必要条件，查询条件至少需要填写一项;
                stbErrMsg.Append("查询条件至少需要填写一项;");
                // Each message ends with "$", which separates messages when several checks fail
                // and the joined text goes into a single DataAccessException.
                stbErrMsg.Append("$");
            }
            if (stbErrMsg.Length > 0)
            {
                throw new DataAccessException(stbErrMsg.ToString());
            }

            // 数据读取
            SqlQueryParser dq = new SqlQueryParser();
            // BUSINESS_TYPE_NAME comes from the database function F_DB_GETLOOKVALUE applied to
            // each row's BUSINESS_TYPE. No status is fixed here, so DoTransfer, DoGathering and
            // QueryCollectBalanceAccountBalance set IS_ENABLE themselves when they need enabled
            // sub-accounts only.
            dq.Sql
            (
                  @"SELECT BALANCE_ID /*子账户ID*/,
                               ACCOUNT_ID /*账户ID*/,
                               BUSINESS_TYPE /*业务类别*/,
                               F_DB_GETLOOKVALUE('VE0161', BUSINESS_TYPE, '') BUSINESS_TYPE_NAME, /*业务类别名称*/
                               ACCOUNT_BALANCE /*帐户余额*/,
                               DLR_ID /*专营店ID*/,
                               IS_ENABLE /*是否可用*/,
                               CREATED_DATE /*创建时间*/,
                               CREATOR /*创建人*/,
                               LAST_UPDATED_DATE /*最后更新时间*/,
                               MODIFIER /*最后更新人*/,
                               SDP_USER_ID /*SDP用户ID*/,
                               SDP_ORG_ID /*SDP组织ID*/,
                               UPDATE_CONTROL_ID /*并发控制字段*/
                          FROM T_FI_BU_COLLECT_BALANCE
                         WHERE 1 = 1
                        "
            );
            dq.Sql("BALANCE_ID", "   AND BALANCE_ID = @BALANCE_ID");
            dq.Sql("ACCOUNT_ID", "   AND ACCOUNT_ID = @ACCOUNT_ID");
            dq.Sql("BUSINESS_TYPE", "   AND BUSINESS_TYPE = @BUSINESS_TYPE");
            dq.Sql("DLR_ID", "   AND DLR_ID = @DLR_ID");
            dq.Sql("IS_ENABLE", "   AND IS_ENABLE = @IS_ENABLE");
            // Newest sub-account first: DoTransfer and DoGathering read Rows[0], which is the most
            // recently created match when more than one row qualifies.
            dq.Sql(" ORDER BY CREATED_DATE DESC");
            DataTable dt = dq.Query(dicParam, tran);
            return dt;

        }

        /// <summary>
        /// 查询:预存款计算金额
        /// 设定输入下列键值对的其中一项或几项值
        /// 键="ACCOUNT_ID" 值="账户ID"
        /// 返回：账户余额
        /// </summary>
        /// <param name="dicParam">参数型字典.</param>
        /// <param name="tran">数据库事物.</param>
        /// <returns>返回：账户余额</returns>
        public string QueryCollectAccountBalance(DbTransaction tran, IDictionary<string, string> dicParam)
        {

            // 构造入参调用QueryCollectAccount
            IDictionary<string, string> dic = new Dictionary<string, string>();
            // IS_ENABLE is forced to "1", so a disabled or deleted account falls into the
            // not-found branch below instead of returning a balance.
            dic = ObjectExtentions.DicConstruct(dicParam);
            dic["IS_ENABLE"] = "1"; //可用

            // 检查必填参数
            StringBuilder stbErrMsg = new StringBuilder();
            // Validation looks at the caller's dicParam, not at dic, and ACCOUNT_ID is then copied
            // into dic so the lookup always filters on it.
            if (!dicParam.ContainsKey("ACCOUNT_ID") || string.IsNullOrEmpty(dicParam["ACCOUNT_ID"]))
            {   //账户ID
                stbErrMsg.Append("账户ID[ACCOUNT_ID]不能为空;");
                stbErrMsg.Append("$");
            }
            if (stbErrMsg.Length > 0)
            {
                throw new DataAccessException(stbErrMsg.ToString());
            }
            dic["ACCOUNT_ID"] = dicParam["ACCOUNT_ID"];
            DataTable dt = this.QueryCollectAccount(tran, dic);
            // ACCOUNT_ID identifies one account, so zero rows here means either no such account or
            // one whose IS_ENABLE isn't '1'; both cases throw the same message. The balance comes
            // back as text from the ToString call on the cell.
            if (dt.Rows.Count==1)
            {
                return dt.Rows[0]["ACCOUNT_BALANCE"].ToString(); //预存款账户余额
            }
            else
            {
                throw new DataAccessException("预收款账户不存在或者状态异常.");
            }
        }

        /// <summary>
        /// 查询:预存款账户状态
        /// 设定输入下列键值对的其中一项或几项值
        /// 键="ACCOUNT_ID" 值="账户ID"
        /// 返回：账户状态
        /// </summary>
        /// <param name="dicParam">参数型字典.</param>
        /// <param name="tran">数据库事物.</param>
        /// <returns>账户状态</returns>
        public string QueryCollectAccountStatus(DbTransaction tran, IDictionary<string, string> dicParam)
        {

            // 检查必填参数
            StringBuilder stbErrMsg = new StringBuilder();
            // No IS_ENABLE is forced here, unlike QueryCollectAccountBalance, because the point is
            // to report whatever state the account is in, including 0 and 2.
            if (!dicParam.ContainsKey("ACCOUNT_ID") || string.IsNullOrEmpty(dicParam["ACCOUNT_ID"]))
            {   //账户ID
                stbErrMsg.Append("账户ID[ACCOUNT_ID]不能为空;");
                stbErrMsg.Append("$");
            }
            if (stbErrMsg.Length > 0)
            {
                throw new DataAccessException(stbErrMsg.ToString());
            }
            IDictionary<string, string> dic = new Dictionary<string, string>();
            dic = ObjectExtentions.DicConstruct(dicParam);
            dic["ACCOUNT_ID"] = dicParam["ACCOUNT_ID"];
            DataTable dt = this.QueryCollectAccount(tran, dic);
            if (dt.Rows.Count == 0)
            {
                throw new DataAccessException("预收款账户不存在.");
            }

            // Rows[0] is safe because the zero-row case has already thrown; with a single
            // ACCOUNT_ID filter at most one row is expected.
            string status = dt.Rows[0]["IS_ENABLE"].ToString();
            return status;

        }

        /// <summary>
        /// 查询:客户账户ID
        /// 用于界面的预收款账户信息
        /// 设定输入下列键值对的其中一项或几项值
        /// 键="CUST_ID" 值="客户编码"
        /// 返回：账户ID
        /// </summary>
        /// <param name="dicParam">参数型字典.</param>
        /// <param name="tran">数据库事物.</param>
        /// <returns>账户ID</returns>
        public string QueryCustAccountID(DbTransaction tran, IDictionary<string, string> dicParam)
        {

            // 构造入参调用QueryCollectCust
            IDictionary<string, string> dic = new Dictionary<string, string>();
            // IS_ENABLE "1" is added on top of the fixed link and account filters in
            // QueryCollectCust, so only an enabled link to an enabled account counts.
            dic = ObjectExtentions.DicConstruct(dicParam);
            dic["IS_ENABLE"] = "1"; //关联信息可用

            // 检查必填参数
            StringBuilder stbErrMsg = new StringBuilder();
            if (!dicParam.ContainsKey("CUST_ID") || string.IsNullOrEmpty(dicParam["CUST_ID"]))
            {   //客户编码
                stbErrMsg.Append("客户编码[CUST_ID]不能为空;");
                stbErrMsg.Append("$");
            }
            if (stbErrMsg.Length > 0)
            {
                throw new DataAccessException(stbErrMsg.ToString());
            }
            dic["CUST_ID"] = dicParam["CUST_ID"];
            DataTable dt = this.QueryCollectCust(tran, dic);
            // Exactly one row is needed; with zero links or with more than one the method returns
            // null rather than throwing, so callers must check for null. Example: a customer
            // linked to two enabled accounts gets null, not either ID.
            if (dt.Rows.Count == 1)
            {
                return dt.Rows[0]["ACCOUNT_ID"].ToString();
            }
            else
            {
                return null;
            }

        }

        /// <summary>
        /// 查询:预存款账户
        /// 设定输入下列键值对的其中一项或几项值
        /// 键="DLR_ID" 值="专营店ID"
        /// 可选输入下列键值对的其中一项或几项值
        /// 键="IS_ENABLE" 值="是否可用，可选"
        /// 非设定的键将被忽略.
        /// 返回：账户ID,账户编码,帐户类型,帐户名称,帐户余额,专营店ID,是否可用,创建时间,
        /// 创建人,最后更新时间,最后更新人,SDP用户ID,SDP组织ID,并发控制字段
        /// </summary>
        /// <param name="dicParam">参数型字典.</param>
        /// <param name="tran">数据库事物.</param>
        /// <returns>预存款账户信息</returns>
        public DataTable QueryCollectAccountList(DbTransaction tran, IDictionary<string, string> dicParam)
        {

            // 检查必填参数
            StringBuilder stbErrMsg = new StringBuilder();
            // DLR_ID is required so the account table is always read for one dealer; IS_ENABLE is
            // optional and without it accounts in every state are listed.
            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {   //专营店ID
                stbErrMsg.Append("专营店ID[DLR_ID]不能为空;");
                stbErrMsg.Append("$");
            }
            if (stbErrMsg.Length > 0)
            {
                throw new DataAccessException(stbErrMsg.ToString());
            }

            // 数据读取
            SqlQueryParser dq = new SqlQueryParser();
            dq.Sql
            (
                  @"SELECT ACCOUNT_ID /*账户ID*/,
                               ACCOUNT_CODE /*账户编码*/,
                               ACCOUNT_TYPE /*帐户类型*/,
                               ACCOUNT_NAME /*帐户名称*/,
                               ACCOUNT_BALANCE /*帐户余额*/,
                               DLR_ID /*专营店ID*/,
                               IS_ENABLE /*是否可用*/,
                               CREATED_DATE /*创建时间*/,
                               CREATOR /*创建人*/,
                               LAST_UPDATED_DATE /*最后更新时间*/,
                               MODIFIER /*最后更新人*/,
                               SDP_USER_ID /*SDP用户ID*/,
                               SDP_ORG_ID /*SDP组织ID*/,
                               UPDATE_CONTROL_ID /*并发控制字段*/
                          FROM T_FI_BU_COLLECT_ACCOUNT
                         WHERE 1 = 1
                        "
            );
            // This query has no ORDER BY, so the row order is whatever the database returns.
            dq.Sql("DLR_ID", "   AND DLR_ID = @DLR_ID");
            dq.Sql("IS_ENABLE", "   AND IS_ENABLE = @IS_ENABLE");
            DataTable dt = dq.Query(dicParam, tran);
            return dt;


        }
        /// <summary>
        /// 查询:收支明细账
        /// 
        /// 设定输入下列键值对的其中一项或几项值
        /// 键="BALANCE_ID" 值="子账户ID"
        /// 键="ACCOUNT_ID" 值="账户ID"
        /// 非设定的键将被忽略.
        /// 附带处理:返回：收支明细ID,账户余额信息ID,账户ID,摘要,业务类别,发生金额,
        /// 余额,业务单据编号,类型,用途,发生日期,是否可用,创建时间,
        /// 创建人,最后更新时间,最后更新人,SDP用户ID,SDP组织ID,
        /// 并发控制字段
        /// 业务类别对应的值存储在代码表[F_DB_GETLOOKVALUE('VE0161', BUSINESS_TYPE, '') BUSINESS_TYPE_NAME]中
        /// </summary>
        /// <param name="dicParam">参数型字典.</param>
        /// <param name="tran">数据库事物.</param>
        /// <returns>收支明细信息</returns>
        public DataTable QueryCollectDetial(DbTransaction tran, IDictionary<string, string> dicParam)
        {

            // 检查必填参数
            StringBuilder stbErrMsg = new StringBuilder();
            // Either BALANCE_ID or ACCOUNT_ID must be non-empty; the error is raised only when
            // both are missing or empty, so detail rows are always read for one sub-account or one
            // account.
            if ((!dicParam.ContainsKey("BALANCE_ID") || string.IsNullOrEmpty(dicParam["BALANCE_ID"]))
                && (!dicParam.ContainsKey("ACCOUNT_ID") || string.IsNullOrEmpty(dicParam["ACCOUNT_ID"])))
            {   //子账户ID、账户ID至少填写一项
                stbErrMsg.Append("子账户ID[BALANCE_ID]、账户ID[ACCOUNT_ID]至少填写一项;");
                stbErrMsg.Append("$");
            }
            if (stbErrMsg.Length > 0)
            {
                throw new DataAccessException(stbErrMsg.ToString());
            }

            // 数据读取
            SqlQueryParser dq = new SqlQueryParser();
            // SUMMARY is returned as the stored summary, a hyphen and the business type name;
            // Oracle's || treats NULL as empty, so a missing name leaves a trailing hyphen. DECODE
            // splits CHANGE_AMOUNT by COLLECT_TYPE: '1' and '3' go to GATHERING_AMOUNT as stored,
            // '2' to REFUND_AMOUNT and '4' to CONSUME_AMOUNT as absolute values, and other columns
            // get 0. Example: COLLECT_TYPE '2' with CHANGE_AMOUNT -300 gives REFUND_AMOUNT 300,
            // GATHERING_AMOUNT 0 and CONSUME_AMOUNT 0. The E subquery groups login/employee-name
            // pairs so duplicate pairs don't repeat a detail row.
            dq.Sql
            (
                  @"SELECT COLLECT_DETIAL_ID /*收支明细ID*/,
                               BALANCE_ID /*账户余额信息ID*/,
                               ACCOUNT_ID /*账户ID*/,
                               SUMMARY||'-'||F_DB_GETLOOKVALUE('VE0161', BUSINESS_TYPE, '') SUMMARY /*摘要*/,
                               BUSINESS_TYPE /*业务类别*/,
                               F_DB_GETLOOKVALUE('VE0161', BUSINESS_TYPE, '') BUSINESS_TYPE_NAME, /*业务类别名称*/
                               CHANGE_AMOUNT /*发生金额*/,
                               BALNACE_AMOUNT /*余额*/,
                               BILL_CODE /*业务单据编号*/,
                               COLLECT_TYPE /*类型*/,
                               COLLECT_USE /*用途*/,
                               TO_CHAR(CHANGE_DATE,'YYYY-MM-DD HH24:MI:SS') CHANGE_DATE /*发生日期*/,
                               IS_ENABLE /*是否可用*/,
                               CREATED_DATE /*创建时间*/,
                               CREATOR /*创建人*/,
                               LAST_UPDATED_DATE /*最后更新时间*/,
                               MODIFIER /*最后更新人*/,
                               SDP_USER_ID /*SDP用户ID*/,
                               SDP_ORG_ID /*SDP组织ID*/,
                               UPDATE_CONTROL_ID /*并发控制字段*/,
                               DECODE(COLLECT_TYPE, '1', CHANGE_AMOUNT, '3', CHANGE_AMOUNT, 0) GATHERING_AMOUNT /*收款金额*/,
                               DECODE(COLLECT_TYPE, '2', abs(CHANGE_AMOUNT), 0) REFUND_AMOUNT /*退款金额*/,
                               DECODE(COLLECT_TYPE, '4', abs(CHANGE_AMOUNT), 0) CONSUME_AMOUNT /*消费金额*/,
                               F_CYVATRA_GET_EMPNAME_BY_USERID(CREATOR) CREATOR_NAME,
       E.EMP_NAME
  FROM T_FI_BU_COLLECT_DETIAL
  LEFT JOIN (SELECT A.LOGIN_NAME, B.EMP_NAME
               FROM T_MDM_ORG_ACCOUNT A
               LEFT JOIN T_MDM_ORG_EMPLOYEE B ON A.EMP_ID = B.EMP_ID where a.is_enable='1' and b.is_enable='1' GROUP BY A.LOGIN_NAME, B.EMP_NAME) E ON E.LOGIN_NAME = CREATOR
  WHERE 1=1                      "
            );
            // Passing both keys narrows to rows matching both; the check above guarantees at least
            // one of them filters.
            dq.Sql("BALANCE_ID", "   AND BALANCE_ID = @BALANCE_ID");
            dq.Sql("ACCOUNT_ID", "   AND ACCOUNT_ID = @ACCOUNT_ID");
            // Newest detail first; CHANGE_DATE is returned as formatted text, so sort on
            // CREATED_DATE rather than on that column.
            dq.Sql(" ORDER BY CREATED_DATE DESC");
            DataTable dt = dq.Query(dicParam, tran);
            return dt;

        }

        /// <summary>
        /// 查询:预存款子账户余额信息
        /// 
        /// 必要条件：查询条件子账户ID[BALANCE_ID]和(账户ID[ACCOUNT_ID]+业务类别[BUSINESS_TYPE])不能同时为空;"
        /// 设定输入下列键值对的其中一项或几项值
        /// 键="BALANCE_ID" 值="子账户ID"
        /// 键="ACCOUNT_ID" 值="账户ID"
        /// 键="BUSINESS_TYPE" 值="业务类别ID"
        /// 缺省条件：子账户是可用的的
        /// 返回账户余额
        /// </summary>
        /// <param name="dicParam">参数型字典.</param>
        /// <param name="tran">数据库事物.</param>
        /// <returns>账户余额</returns>
        public string QueryCollectBalanceAccountBalance(DbTransaction tran, IDictionary<string, string> dicParam)
        {

            // 构造入参调用QueryCollectBalance
            IDictionary<string, string> dic = new Dictionary<string, string>();
            // IS_ENABLE "1" makes a stopped or deleted sub-account fall into the final not-found
            // exception.
            dic = ObjectExtentions.DicConstruct(dicParam);
            dic["IS_ENABLE"] = "1"; //可用

            // 检查必填参数
            StringBuilder stbErrMsg = new StringBuilder();
            // Accepted inputs are a non-empty BALANCE_ID, or both ACCOUNT_ID and BUSINESS_TYPE
            // non-empty. Example: ACCOUNT_ID alone fails the test and throws; ACCOUNT_ID with
            // BUSINESS_TYPE passes; BALANCE_ID alone passes.
            if ((!dicParam.ContainsKey("BALANCE_ID") || string.IsNullOrEmpty(dicParam["BALANCE_ID"]))
                && ((!dicParam.ContainsKey("ACCOUNT_ID") || string.IsNullOrEmpty(dicParam["ACCOUNT_ID"])
                || !dicParam.ContainsKey("BUSINESS_TYPE") || string.IsNullOrEmpty(dicParam["BUSINESS_TYPE"]))))
            {   //查询条件子账户ID[BALANCE_ID]和(账户ID[ACCOUNT_ID]+业务类别[BUSINESS_TYPE])不能同时为空;"
                stbErrMsg.Append("查询条件子账户ID[BALANCE_ID]和(账户ID[ACCOUNT_ID]+业务类别[BUSINESS_TYPE])不能同时为空;");
                stbErrMsg.Append("$");
            }
            if (stbErrMsg.Length > 0)
            {
                throw new DataAccessException(stbErrMsg.ToString());
            }
            // Each present key is copied into dic so QueryCollectBalance filters on it; keys the
            // caller omits add no filter.
            if (dicParam.ContainsKey("BALANCE_ID"))
            {   //子账户ID
                dic["BALANCE_ID"] = dicParam["BALANCE_ID"];
            }
            if (dicParam.ContainsKey("ACCOUNT_ID"))
            {   //账户ID
                dic["ACCOUNT_ID"] = dicParam["ACCOUNT_ID"];
            }
            if (dicParam.ContainsKey("BUSINESS_TYPE"))
            {   //业务类别ID
                dic["BUSINESS_TYPE"] = dicParam["BUSINESS_TYPE"];
            }
            DataTable dt = this.QueryCollectBalance(tran, dic);
            // More than one enabled row for the given filters is treated as bad data and rejected
            // rather than returning one of them arbitrarily; the pair ACCOUNT_ID and BUSINESS_TYPE
            // is expected to match at most one enabled sub-account.
            if (dt.Rows.Count > 1)
            {
                throw new DataAccessException("数据表记录异常:符合条件的记录多于1条;");
            }
            // Zero rows means no sub-account with these filters is in state '1'.
            if (dt.Rows.Count == 1)
            {
                return dt.Rows[0]["ACCOUNT_BALANCE"].ToString(); //预存款账户余额
            }
            else
            {
                throw new DataAccessException("子账户不存在或者已停用、已删除;");
            }
        }

        /// <summary>
        /// 查询:预存款账户下的所有账户
        /// 
        /// 否要条件：账户ID[ACCOUNT_ID]不能为空;"
        /// 设定输入下列键值对的其中一项或几项值
        /// 键="ACCOUNT_ID" 值="账户ID"
        /// 键="IS_ENABLE" 值="查询的账户状态1正常，0停用，2删除"
        /// 返回：子账户ID,账户ID,业务类别,账户余额,专营店ID,是否可用,创建时间,创建人,
        /// 最后更新时间,最后更新人,SDP用户ID,SDP组织ID,并发控制字段
        /// </summary>
        /// <param name="dicParam">参数型字典.</param>
        /// <param name="tran">数据库事物.</param>
        /// <returns>预存款子账户信息</returns>
        public DataTable QueryCollectBalanceList(DbTransaction tran, IDictionary<string, string> dicParam)
        {

            // 构造入参调用QueryCollectBalance
            IDictionary<string, string> dic = new Dictionary<string, string>();
            // No status is forced: without IS_ENABLE from the caller, sub-accounts in every state
            // are listed, newest first.
            dic = ObjectExtentions.DicConstruct(dicParam);

            // 检查必填参数
            StringBuilder stbErrMsg = new StringBuilder();
            // ACCOUNT_ID is required so the list always belongs to one account; it also satisfies
            // the at-least-one-filter rule in QueryCollectBalance.
            if ((!dicParam.ContainsKey("ACCOUNT_ID") || string.IsNullOrEmpty(dicParam["ACCOUNT_ID"])))
            {   //必要条件：账户ID[ACCOUNT_ID]不能为空;
                stbErrMsg.Append("账户ID[ACCOUNT_ID]不能为空;");
                stbErrMsg.Append("$");
            }
            if (stbErrMsg.Length > 0)
            {
                throw new DataAccessException(stbErrMsg.ToString());
            }
            //账户ID
            dic["ACCOUNT_ID"] = dicParam["ACCOUNT_ID"];
            //账户状态
            if (dicParam.ContainsKey("IS_ENABLE"))
                dic["IS_ENABLE"] = dicParam["IS_ENABLE"]; 
            // IS_ENABLE is copied only when the caller supplied the key, so an absent key leaves
            // the status unfiltered.
            DataTable dt = this.QueryCollectBalance(tran, dic);
   
            return dt;
        }

        /// <summary>
        /// 查询:预存款账户下的子账户状态
        /// 
        /// 否要条件：子账户ID[BALANCE_ID]不能为空;"
        /// 设定输入下列键值对的其中一项或几项值
        /// 键="BALANCE_ID" 值="子账户ID"
        /// 返回子账户状态
        /// </summary>
        /// <param name="dicParam">参数型字典.</param>
        /// <param name="tran">数据库事物.</param>
        /// <returns>子账户状态</returns>
        public string QueryCollectBalanceStatus(DbTransaction tran, IDictionary<string, string> dicParam)
        {

            // 构造入参调用QueryCollectBalance
            IDictionary<string, string> dic = new Dictionary<string, string>();
            // No IS_ENABLE is forced, so the sub-account is found in any state;
            // UpdateCollectBalanceStatus relies on this to see state 2.
            dic = ObjectExtentions.DicConstruct(dicParam);

            // 检查必填参数
            StringBuilder stbErrMsg = new StringBuilder();
            // BALANCE_ID is required and is the only filter set on dic, which also satisfies
            // QueryCollectBalance's own check.
            if ((!dicParam.ContainsKey("BALANCE_ID") || string.IsNullOrEmpty(dicParam["BALANCE_ID"])))
            {   //必要条件：子账户ID[BALANCE_ID]不能为空;
                stbErrMsg.Append("子账户ID[BALANCE_ID]不能为空;");
                stbErrMsg.Append("$");
            }
            if (stbErrMsg.Length > 0)
            {
                throw new DataAccessException(stbErrMsg.ToString());
            }
            //子账户ID
            dic["BALANCE_ID"] = dicParam["BALANCE_ID"];
            DataTable dt = this.QueryCollectBalance(tran, dic);
            // Exactly one row is required; anything else throws, so callers get a status string or
            // an exception, never null.
            if (dt.Rows.Count == 1)
            {
                return dt.Rows[0]["IS_ENABLE"].ToString();
            }
            else
            {
                throw new DataAccessException("子账户不存在.");
            }

        }

        /// <summary>
        /// 查询客户已关联的可用预收款账户数
        /// 设定输入下列键值对的其中一项或几项值
        /// 键="CUST_ID" 值="客户编码"
        /// 返回：关联账户数
        /// </summary>
        /// <param name="dicParam">参数型字典.</param>
        /// <param name="tran">数据库事物.</param>
        /// <returns>关联账户数</returns>
        public int QueryCustAccountIDAmount(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            

            // 检查必填参数
            StringBuilder stbErrMsg = new StringBuilder();
            // CUST_ID is required so the count is for one customer; without it the count would
            // cover every enabled link.
            if (!dicParam.ContainsKey("CUST_ID") || string.IsNullOrEmpty(dicParam["CUST_ID"]))
            {   //客户编码
                stbErrMsg.Append("客户编码[CUST_ID]不能为空;");
                stbErrMsg.Append("$");
            }
            if (stbErrMsg.Length > 0)
            {
                throw new DataAccessException(stbErrMsg.ToString());
            }
      
            // 数据读取
            SqlQueryParser dq = new SqlQueryParser();
            // Only links in state '1' are counted, and the account's own status isn't checked
            // here, unlike QueryCollectCust.
            dq.Sql
            (
                  @"SELECT COUNT(ACCOUNT_ID) AS AMNT /*账户ID*/
                          FROM T_FI_BU_COLLECT_CUST
                         WHERE 1 = 1
                           AND IS_ENABLE='1'
                        "
            );
            dq.Sql("CUST_ID", "   AND CUST_ID = @CUST_ID");
            DataTable dt = dq.Query(dicParam, tran);

            // COUNT without GROUP BY returns exactly one row even when nothing matches, so Rows[0]
            // exists and holds 0 in that case.
            return Convert.ToInt32(dt.Rows[0]["AMNT"].ToString());
        }

        /// <summary>
        /// 查询:预存款客户关联关系
        /// [客户编码]未作为查询条件可能存在多条记录,请注意.
        /// 
        /// 入参：设定输入下列键值对的其中一项或几项值
        /// 键="DLR_ID" 值="专营店ID" 必填
        /// 键="IS_ENABLE" 值="是否可用"
        /// 返回：客户账户关联ID,客户编码,客户名称,客户类型,账户ID,专营店ID,是否可用,创建时间,创建人,最后更新时间,最后更新人,SDP用户ID,SDP组织ID,并发控制字段
        /// </summary>
        /// <param name="dicParam">参数型字典.</param>
        /// <param name="tran">数据库事物.</param>
        /// <returns>客户账户信息</returns>
        public DataTable QueryCollectCustList(DbTransaction tran, IDictionary<string, string> dicParam)
        {

            // 检查必填参数
            StringBuilder stbErrMsg = new StringBuilder();
            // DLR_ID is required so the list is always scoped to one dealer.
            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {   //专营店ID
                stbErrMsg.Append("专营店ID[DLR_ID]不能为空;");
                stbErrMsg.Append("$");
            }
            if (stbErrMsg.Length > 0)
            {
                throw new DataAccessException(stbErrMsg.ToString());
            }

            // 数据读取
            SqlQueryParser dq = new SqlQueryParser();
            // Unlike QueryCollectCust, no status is fixed and the account table isn't joined, so
            // links in every state are returned unless IS_ENABLE is passed.
            dq.Sql
            (
                @"SELECT CUST_ACCOUNT_ID /*客户账户关联ID*/,
                               CUST_ID /*客户编码*/,
                               CUST_NAME /*客户名称*/,
                               CUST_CLASS /*客户类型*/,
                               ACCOUNT_ID /*账户ID*/,
                               DLR_ID /*专营店ID*/,
                               IS_ENABLE /*是否可用*/,
                               CREATED_DATE /*创建时间*/,
                               CREATOR /*创建人*/,
                               LAST_UPDATED_DATE /*最后更新时间*/,
                               MODIFIER /*最后更新人*/,
                               SDP_USER_ID /*SDP用户ID*/,
                               SDP_ORG_ID /*SDP组织ID*/,
                               UPDATE_CONTROL_ID /*并发控制字段*/
                          FROM T_FI_BU_COLLECT_CUST
                         WHERE 1 = 1
                        "
            );
            dq.Sql("DLR_ID", "   AND DLR_ID = @DLR_ID");
            dq.Sql("IS_ENABLE", "   AND IS_ENABLE = @IS_ENABLE");
            // Newest link first by the link's own CREATED_DATE.
            dq.Sql(" ORDER BY CREATED_DATE DESC");
            DataTable dt = dq.Query(dicParam, tran);
            return dt;

        }

        /// <summary>
        /// 查询:预存款客户账户关联关系
        /// [客户编码]未作为查询条件可能存在多条记录,请注意.
        /// 默认条件：[预收款客户关联关系状态]是1:可用
        /// 
        /// 入参：设定输入下列键值对的其中一项或几项值
        /// 键="ACCOUNT_ID" 值="账户ID" 必填
        /// 键="CUST_ID" 值="客户编码"
        /// 键="CUST_NAME" 值="客户名称"
        /// 键="DLR_ID" 值="专营店ID"
        /// 返回：账户ID,客户名称,客户类型,客户编码,TEL电话
        /// </summary>
        /// <param name="dicParam">参数型字典.</param>
        /// <returns>客户账户信息</returns>
        public DataTable QueryCollectAccountCustList(IDictionary<string, string> dicParam)
        {

            // 检查必填参数
            StringBuilder stbErrMsg = new StringBuilder();
            // ACCOUNT_ID is required so both branches of the UNION are limited to one account.
            if (!dicParam.ContainsKey("ACCOUNT_ID") || string.IsNullOrEmpty(dicParam["ACCOUNT_ID"]))
            {   //账户ID
                stbErrMsg.Append("账户ID[ACCOUNT_ID]不能为空;");
                stbErrMsg.Append("$");
            }
            if (stbErrMsg.Length > 0)
            {
                throw new DataAccessException(stbErrMsg.ToString());
            }

            // 数据读取
            SqlQueryParser dq = new SqlQueryParser();
            // The first branch finds the customer's phone through T_MDM_DLR_CUST_INFO, matching
            // DLR_CUST_NO to the link's CUST_ID; CUST_CLASS '1' maps to one label and every other
            // value to the other.
            dq.Sql
            (@"SELECT A.ACCOUNT_ID,
       LC.CUST_NAME,
       LC.CUST_CLASS,
       LC.UPDATE_CONTROL_ID,
       LC.CUST_ID,
       CASE WHEN LC.CUST_CLASS = '1' THEN '公司' else  '个人' end CUST_CLASS_CN,
       C.PHONE
  FROM T_FI_BU_COLLECT_ACCOUNT A
  JOIN T_FI_BU_COLLECT_CUST LC ON A.ACCOUNT_ID = LC.ACCOUNT_ID
  JOIN T_MDM_DLR_CUST_INFO C ON C.DLR_CUST_NO=LC.CUST_ID
 WHERE 1 = 1  AND A.IS_ENABLE='1' AND LC.IS_ENABLE='1' "
            );
            // These fragments sit inside the first SELECT, before UNION, so they filter only that
            // branch; the same keys are repeated for the second branch below.
            dq.Sql("ACCOUNT_ID", "AND A.ACCOUNT_ID=@ACCOUNT_ID");
            dq.Sql("CUST_ID", "AND LC.CUST_ID=@CUST_ID");
            dq.Sql("CUST_NAME", "AND LC.CUST_NAME=@CUST_NAME");
            dq.Sql("DLR_ID", " AND A.DLR_ID=@DLR_ID");
            // The second branch takes the phone from T_PA_DB_DLR_CUST through PA_CUST_ID instead.
            // UNION removes rows that are identical in every column, so a customer found in both
            // sources with the same phone appears once, and with different phones twice.
            dq.Sql(@"UNION
SELECT A.ACCOUNT_ID,
       LC.CUST_NAME,
       LC.CUST_CLASS,
       LC.UPDATE_CONTROL_ID,
       LC.CUST_ID,
       CASE WHEN LC.CUST_CLASS = '1' THEN '公司' else  '个人' end CUST_CLASS_CN,
       PC.CUST_TEL PHONE
  FROM T_FI_BU_COLLECT_ACCOUNT A
  JOIN T_FI_BU_COLLECT_CUST LC ON A.ACCOUNT_ID = LC.ACCOUNT_ID
  JOIN T_PA_DB_DLR_CUST PC ON PC.PA_CUST_ID=LC.CUST_ID 
 WHERE 1 = 1  AND A.IS_ENABLE='1' AND LC.IS_ENABLE='1' "
            );
            // The same four keys filter the second branch; both branches must get the same filters
            // or the UNION would mix scoped and unscoped rows.
            dq.Sql("ACCOUNT_ID", "AND A.ACCOUNT_ID=@ACCOUNT_ID");
            dq.Sql("CUST_ID", "AND LC.CUST_ID=@CUST_ID");
            dq.Sql("CUST_NAME", "AND LC.CUST_NAME=@CUST_NAME");
            dq.Sql("DLR_ID", " AND A.DLR_ID=@DLR_ID");
            // Null is passed as the transaction, since this method has no transaction parameter.
            DataTable dt = dq.Query(dicParam, null);
            return dt;

        }

        /// <summary>
        /// 查询:子账户记录数
        /// 所有参数非必需
        /// 
        /// 入参：设定输入下列键值对的其中一项或几项值
        /// 键="CUST_ACCOUNT_ID" 值="客户账户关联ID"
        /// 键="CUST_ID" 值="客户编码"
        /// 键="BUSINESS_TYPE" 值="业务类别"
        /// 键="ACCOUNT_ID" 值="账户ID"
        /// 键="DLR_ID" 值="专营店ID"
        /// 键="IS_ENABLE" 值="状态1可用、0停用、2删除"
        /// 
        /// 非设定的键将被忽略.
        /// 
        /// 返回：符合条件的记录数
        /// </summary>
        /// <param name="dicParam">参数型字典.</param>
        /// <param name="tran">数据库事物.</param>
        /// <returns>记录数</returns>
        public int QueryCollectCustCount(DbTransaction tran, IDictionary<string, string> dicParam)
        {

            // 数据读取
            SqlQueryParser dq = new SqlQueryParser();
            // Counts rows in the sub-account table T_FI_BU_COLLECT_BALANCE, not the link table;
            // AddCollectBalance uses it to find existing sub-accounts of one business type.
            dq.Sql
            (
                @"SELECT COUNT(1) AS AMNT
                          FROM T_FI_BU_COLLECT_BALANCE
                         WHERE 1 = 1
                        "
            );
            // No key is required; with an empty dictionary every sub-account row is counted.
            dq.Sql("CUST_ACCOUNT_ID", "   AND CUST_ACCOUNT_ID = @CUST_ACCOUNT_ID");
            dq.Sql("CUST_ID", "   AND CUST_ID = @CUST_ID");
            dq.Sql("BUSINESS_TYPE", "   AND BUSINESS_TYPE = @BUSINESS_TYPE");
            dq.Sql("ACCOUNT_ID", "   AND ACCOUNT_ID = @ACCOUNT_ID");
            dq.Sql("DLR_ID", "   AND DLR_ID = @DLR_ID");
            dq.Sql("IS_ENABLE", "   AND IS_ENABLE = @IS_ENABLE");
            DataTable dt = dq.Query(dicParam, tran);
            // COUNT returns one row even with no matches, so Rows[0] is present and 0 means none.
            return Convert.ToInt32(dt.Rows[0]["AMNT"].ToString());

        }
        #endregion
        #region 查询并发控制字段
        /// <summary>
        /// 查询:子账户并发控制字段
        /// 设定输入下列键值对的其中一项或几项值
        /// 键="BALANCE_ID" 值="子账户ID"
        /// 返回：并发控制字段值
        /// </summary>
        /// <param name="dicParam">参数型字典.</param>
        /// <param name="tran">数据库事物.</param>
        /// <returns>子账户并发控制字段值</returns>
        public string QueryCollectBalanceControlID(DbTransaction tran, IDictionary<string, string> dicParam)
        {

            // 检查必填参数
            StringBuilder stbErrMsg = new StringBuilder();
            // BALANCE_ID is required; without it the query would read the control id of every
            // sub-account.
            if (!dicParam.ContainsKey("BALANCE_ID") || string.IsNullOrEmpty(dicParam["BALANCE_ID"]))
            {   //子账户ID
                stbErrMsg.Append("子账户ID[BALANCE_ID]不能为空;");
                stbErrMsg.Append("$");
            }
            if (stbErrMsg.Length > 0)
            {
                throw new DataAccessException(stbErrMsg.ToString());
            }

            // 数据读取
            SqlQueryParser dq = new SqlQueryParser();
            // Reads the current control id in any status, so a caller can fetch it just before an
            // update that must match it.
            dq.Sql
            (
                  @"SELECT UPDATE_CONTROL_ID /*并发控制字段*/
                          FROM T_FI_BU_COLLECT_BALANCE
                         WHERE 1 = 1
                        "
            );
            dq.Sql("BALANCE_ID", "   AND BALANCE_ID = @BALANCE_ID");
            DataTable dt = dq.Query(dicParam, tran);
            // Exactly one row is required; a missing sub-account throws rather than returning an
            // empty control id that could never match.
            if (dt.Rows.Count==1)
            {
                return dt.Rows[0]["UPDATE_CONTROL_ID"].ToString();
            }
            else
            {
                throw new DataAccessException("预存款子账户不存在.");
            }

        }

        /// <summary>
        /// 查询:预收款账户并发控制字段
        /// 设定输入下列键值对的其中一项或几项值
        /// 键="ACCOUNT_ID" 值="预收款账户ID"
        /// 返回：并发控制字段值
        /// </summary>
        /// <param name="dicParam">参数型字典.</param>
        /// <param name="tran">数据库事物.</param>
        /// <returns>预收款账户并发控制字段值</returns>
        public string QueryCollectAccountControlID(DbTransaction tran, IDictionary<string, string> dicParam)
        {

            // 检查必填参数
            StringBuilder stbErrMsg = new StringBuilder();
            // ACCOUNT_ID is required; without it the query would read every account's control id.
            if (!dicParam.ContainsKey("ACCOUNT_ID") || string.IsNullOrEmpty(dicParam["ACCOUNT_ID"]))
            {   //预收款账户ID
                stbErrMsg.Append("预收款账户ID[ACCOUNT_ID]不能为空;");
                stbErrMsg.Append("$");
            }
            if (stbErrMsg.Length > 0)
            {
                throw new DataAccessException(stbErrMsg.ToString());
            }

            // 数据读取
            SqlQueryParser dq = new SqlQueryParser();
            // Reads the control id regardless of IS_ENABLE; DoPay and DoGathering call this right
            // before UpdateCollectAccountBalance so the update matches the latest value.
            dq.Sql
            (
                  @"SELECT UPDATE_CONTROL_ID /*并发控制字段*/
                          FROM T_FI_BU_COLLECT_ACCOUNT
                         WHERE 1 = 1
                        "
            );
            dq.Sql("ACCOUNT_ID", "   AND ACCOUNT_ID = @ACCOUNT_ID");
            DataTable dt = dq.Query(dicParam, tran);
            // One row means the account exists; otherwise the method throws instead of returning a
            // value no update could match.
            if (dt.Rows.Count == 1)
            {
                return dt.Rows[0]["UPDATE_CONTROL_ID"].ToString();
            }
            else
            {
                throw new DataAccessException("预收款账户不存在.");
            }

        }
        #endregion
        #region 修改
        /// <summary>
        /// 添加:预存款收支明细记录
        /// 入参：设定输入下列键值对的所有有效值
        /// 键="BALANCE_ID" 值="子账户ID"
        /// 键="ACCOUNT_ID" 值="账户ID"
        /// 键="SUMMARY" 值="摘要"
        /// 键="BUSINESS_TYPE" 值="业务类别"
        /// 键="CHANGE_AMOUNT" 值="发生金额"
        /// 键="BALNACE_AMOUNT" 值="余额"
        /// 键="BILL_CODE" 值="业务单据编号"
        /// 键="COLLECT_TYPE" 值="类型"
        /// 键="COLLECT_USE" 值="用途"
        /// 键="CREATOR" 值="创建人"
        /// 非设定的键将被忽略.
        /// 自动生成：收支明细ID,发生日期
        /// </summary>
        /// <param name="dicParam">参数型字典.</param>
        /// <param name="tran">数据库事物.</param>
        /// <returns>收支明细ID</returns>
        public string AddCollectDetial(DbTransaction tran, IDictionary<string, string> dicParam)
        {

            // 生成主键增加记录
            string uuid = StringHelper.GetGUID();   //获取GUID
            // The new primary key is written into the caller's own dictionary, before validation,
            // so the caller sees COLLECT_DETIAL_ID afterwards even when a check below fails.
            dicParam["COLLECT_DETIAL_ID"] = uuid;  //用GUID写入主键值

            // 检查必填参数
            StringBuilder stbErrMsg = new StringBuilder();
            // BALANCE_ID, ACCOUNT_ID, CHANGE_AMOUNT and CREATOR are required; SUMMARY,
            // BUSINESS_TYPE, BALNACE_AMOUNT, BILL_CODE, COLLECT_TYPE and COLLECT_USE are optional.
            if (!dicParam.ContainsKey("BALANCE_ID") || string.IsNullOrEmpty(dicParam["BALANCE_ID"]))
            {   //子账户ID
                stbErrMsg.Append("子账户ID[BALANCE_ID]不能为空;");
                stbErrMsg.Append("$");
            }
            if (!dicParam.ContainsKey("ACCOUNT_ID") || string.IsNullOrEmpty(dicParam["ACCOUNT_ID"]))
            {   //账户ID
                stbErrMsg.Append("账户ID[ACCOUNT_ID]不能为空;");
                stbErrMsg.Append("$");
            }
            if (!dicParam.ContainsKey("CHANGE_AMOUNT") || string.IsNullOrEmpty(dicParam["CHANGE_AMOUNT"]))
            {   //发生金额
                stbErrMsg.Append("发生金额[CHANGE_AMOUNT]不能为空;");
                stbErrMsg.Append("$");
            }
            if (!dicParam.ContainsKey("CREATOR") || string.IsNullOrEmpty(dicParam["CREATOR"]))
            {   //创建人
                stbErrMsg.Append("创建人[CREATOR]不能为空;");
                stbErrMsg.Append("$");
            }
            if (stbErrMsg.Length > 0)
            {
                throw new DataAccessException(stbErrMsg.ToString());
            }

            // 数据写入
            int int_chg_num = SqlQueryParser.Update
            (
                @"INSERT INTO T_FI_BU_COLLECT_DETIAL
                (COLLECT_DETIAL_ID /*收支明细ID*/,
                 BALANCE_ID /*账户余额信息ID*/,
                 ACCOUNT_ID /*账户ID*/,
                 SUMMARY /*摘要*/,
                 BUSINESS_TYPE /*业务类别*/,
                 CHANGE_AMOUNT /*发生金额*/,
                 BALNACE_AMOUNT /*余额*/,
                 BILL_CODE /*业务单据编号*/,
                 COLLECT_TYPE /*类型*/,
                 COLLECT_USE /*用途*/,
                 CHANGE_DATE /*发生日期*/,
                 CREATOR /*创建人*/,
                 MODIFIER /*最后更新人*/)
              VALUES
                (@COLLECT_DETIAL_ID,
                 @BALANCE_ID,
                 @ACCOUNT_ID,
                 @SUMMARY,
                 @BUSINESS_TYPE,
                 @CHANGE_AMOUNT,
                 @BALNACE_AMOUNT,
                 @BILL_CODE,
                 @COLLECT_TYPE,
                 @COLLECT_USE,
                 SYSDATE,
                 @CREATOR,
                 @CREATOR)"
                , dicParam, tran
                , "COLLECT_DETIAL_ID", "BALANCE_ID", "ACCOUNT_ID", "SUMMARY", "BUSINESS_TYPE", "CHANGE_AMOUNT", "BALNACE_AMOUNT",
                "BILL_CODE", "COLLECT_TYPE", "COLLECT_USE", "CREATOR"
            ); //新增SQL执行

            // 检查是否发生并发异常
            if (int_chg_num == 0)
            {
                // The INSERT binds the listed keys, sets CHANGE_DATE to SYSDATE and writes CREATOR
                // into MODIFIER as well. A zero row count is reported as ConcurrencyException with
                // text naming this method.
                throw new ConcurrencyException("AddCollectDetial:num=0");
            }
            return uuid;  //返回主键uuid
        }
        /// <summary>
        /// 添加:预存款余额记录
        /// 入参：设定输入下列键值对的所有有效值
        /// 键="ACCOUNT_ID" 值="账户ID"
        /// 键="BUSINESS_TYPE" 值="业务类别ID"
        /// 键="DLR_ID" 值="专营店ID"
        /// 键="CREATOR" 值="创建人"
        /// 键="UPDATE_CONTROL_ID" 值="并发控制字段"
        /// 非设定的键将被忽略.
        /// 自动生成：子账户ID,帐户余额,创建时间,最后更新时间,最后更新人,SDP用户ID,
        /// SDP组织ID.
        /// 默认：是否可用状态是启用.
        /// </summary>
        /// <param name="dicParam">参数型字典.</param>
        /// <param name="tran">数据库事物.</param>
        /// <returns>子账户ID</returns>
        public string AddCollectBalance(DbTransaction tran, IDictionary<string, string> dicParam)
        {

            // A second dictionary is built from the caller's input before BALANCE_ID is added, and
            // the duplicate check below runs on it so the check's IS_ENABLE values don't land in
            // the caller's dictionary.
            IDictionary<string, string> dicParamCopy = new Dictionary<string, string>();
            dicParamCopy = ObjectExtentions.DicConstruct(dicParam);

            // 生成主键增加记录
            string uuid = StringHelper.GetGUID();   //获取GUID
            // The generated BALANCE_ID is written into the caller's dictionary and is also the
            // value returned.
            dicParam["BALANCE_ID"] = uuid;  //用GUID写入主键值

            // 检查必填参数
            StringBuilder stbErrMsg = new StringBuilder();
            if (!dicParam.ContainsKey("BALANCE_ID") || string.IsNullOrEmpty(dicParam["BALANCE_ID"]))
            {   //子账户ID
                stbErrMsg.Append("子账户ID[BALANCE_ID]不能为空;");
                stbErrMsg.Append("$");
            }
            if (!dicParam.ContainsKey("ACCOUNT_ID") || string.IsNullOrEmpty(dicParam["ACCOUNT_ID"]))
            {   //账户ID
                stbErrMsg.Append("账户ID[ACCOUNT_ID]不能为空;");
                stbErrMsg.Append("$");
            }
            if (!dicParam.ContainsKey("BUSINESS_TYPE") || string.IsNullOrEmpty(dicParam["BUSINESS_TYPE"]))
            {   //业务类别ID
                stbErrMsg.Append("业务类别ID[BUSINESS_TYPE]不能为空;");
                stbErrMsg.Append("$");
            }
            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {   //专营店ID
                stbErrMsg.Append("专营店ID[DLR_ID]不能为空;");
                stbErrMsg.Append("$");
            }
            if (!dicParam.ContainsKey("CREATOR") || string.IsNullOrEmpty(dicParam["CREATOR"]))
            {   //创建人
                stbErrMsg.Append("创建人[CREATOR]不能为空;");
                stbErrMsg.Append("$");
            }
            // The caller supplies the initial UPDATE_CONTROL_ID, which the INSERT stores.
            // DoGathering and DoTransfer generate it, and DoGathering later reuses the same value
            // in UpdateCollectBalanceAccountBalance so that update's control-id match succeeds on
            // the new row.
            if (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {   //并发控制字段
                stbErrMsg.Append("并发控制字段[UPDATE_CONTROL_ID]不能为空;");
                stbErrMsg.Append("$");
            }
            if (stbErrMsg.Length > 0)
            {
                throw new DataAccessException(stbErrMsg.ToString());
            }

            //创建时候，检查这个账户是否已经存在相同的业务类型.
            dicParamCopy["ACCOUNT_ID"]=dicParam["ACCOUNT_ID"];
            dicParamCopy["BUSINESS_TYPE"] = dicParam["BUSINESS_TYPE"] ;
            dicParamCopy["IS_ENABLE"] = "1";
            // Sub-accounts of this account and business type are counted in state '1' and then in
            // state '0'; state '2' rows are not counted. Example: one existing row in state '2'
            // gives 0 + 0, so a new sub-account of that type is created; one row in state '0'
            // gives 0 + 1 and the method throws.
            int int_rows_exists = this.QueryCollectCustCount(tran, dicParamCopy);
            dicParamCopy["IS_ENABLE"] = "0";
            int int_rows_exists_2 = this.QueryCollectCustCount(tran, dicParamCopy);
            if (int_rows_exists + int_rows_exists_2 > 0)
            {
                throw new DataAccessException("该账户下已存在相同业务类别的非删除状态的子账户.");
            }

            // 数据写入
            int int_chg_num = SqlQueryParser.Update
            (
                @"INSERT INTO T_FI_BU_COLLECT_BALANCE
                (BALANCE_ID /*子账户ID*/,
                 ACCOUNT_ID /*账户ID*/,
                 BUSINESS_TYPE /*业务类别*/,
                 ACCOUNT_BALANCE /*帐户余额*/,
                 DLR_ID /*专营店ID*/,
                 CREATOR /*创建人*/,
                 MODIFIER /*最后更新人*/,
                 UPDATE_CONTROL_ID /*并发控制字段*/)
              VALUES
                (@BALANCE_ID,
                 @ACCOUNT_ID,
                 @BUSINESS_TYPE,
                 '0',
                 @DLR_ID,
                 @CREATOR,
                 @CREATOR,
                 @UPDATE_CONTROL_ID)"
                , dicParam, tran
                , "BALANCE_ID", "ACCOUNT_ID", "BUSINESS_TYPE", "DLR_ID", "CREATOR", "UPDATE_CONTROL_ID"
            ); //新增SQL执行

            // 检查是否发生并发异常
            if (int_chg_num <= 0)
            {
                // The new sub-account starts with ACCOUNT_BALANCE '0', and IS_ENABLE isn't in the
                // column list.
                throw new ConcurrencyException();
            }
            return uuid;  //返回主键uuid

        }
        /// <summary>
        /// 添加:客户预存款账户关联关系
        /// 否要条件：同一客户不能重复关联可用的预收款账户.
        /// 入参：设定输入下列键值对的所有有效值
        /// 键="CUST_ID" 值="客户编码"
        /// 键="CUST_NAME" 值="客户名称"
        /// 键="CUST_CLASS" 值="客户类型 2个人、1公司"
        /// 键="ACCOUNT_ID" 值="账户ID"
        /// 键="DLR_ID" 值="专营店ID"
        /// 键="CREATOR" 值="创建人"
        /// 非设定的键将被忽略.
        /// 自动生成：客户账户关联ID,创建时间,最后更新时间,最后更新人,SDP用户ID,SDP组织ID,并发控制字段
        /// 默认：是否可用状态是启用.
        /// </summary>
        /// <param name="dicParam">参数型字典.</param>
        /// <param name="tran">数据库事物.</param>
        /// <returns>客户账户关联ID</returns>
        public string AddCollectCust(DbTransaction tran, IDictionary<string, string> dicParam)
        {

            // 生成主键增加记录
            string uuid = StringHelper.GetGUID();   //获取GUID
            // The generated link ID goes into the caller's dictionary and is returned.
            dicParam["CUST_ACCOUNT_ID"] = uuid;  //用GUID写入主键值

            // 检查必填参数
            StringBuilder stbErrMsg = new StringBuilder();
            if (!dicParam.ContainsKey("CUST_ACCOUNT_ID") || string.IsNullOrEmpty(dicParam["CUST_ACCOUNT_ID"]))
            {   //客户账户关联ID
                stbErrMsg.Append("客户账户关联ID[CUST_ACCOUNT_ID]不能为空;");
                stbErrMsg.Append("$");
            }
            // CUST_ID, CUST_CLASS, ACCOUNT_ID and DLR_ID are required here; the duplicate check
            // that follows depends on CUST_ID being present.
            if (!dicParam.ContainsKey("CUST_ID") || string.IsNullOrEmpty(dicParam["CUST_ID"]))
            {   //客户编码
                stbErrMsg.Append("客户编码[CUST_ID]不能为空;");
                stbErrMsg.Append("$");
            }
            if (!dicParam.ContainsKey("CUST_CLASS") || string.IsNullOrEmpty(dicParam["CUST_CLASS"]))
            {   //客户类型
                stbErrMsg.Append("客户类型[CUST_CLASS]不能为空;");
                stbErrMsg.Append("$");
            }
            if (!dicParam.ContainsKey("ACCOUNT_ID") || string.IsNullOrEmpty(dicParam["ACCOUNT_ID"]))
            {   //账户ID
                stbErrMsg.Append("账户ID[ACCOUNT_ID]不能为空;");
                stbErrMsg.Append("$");
            }
            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {   //专营店ID
                stbErrMsg.Append("专营店ID[DLR_ID]不能为空;");
                stbErrMsg.Append("$");
            }
            if (stbErrMsg.Length > 0)
            {
                throw new DataAccessException(stbErrMsg.ToString());
            }

            //检查该客户是否已关联可用的预收款账户
            int numExistAccount = QueryCustAccountIDAmount(tran, dicParam);
            // QueryCustAccountIDAmount counts this customer's links in state '1' across all
            // accounts. Example: a customer whose only link was set to '0' counts 0 and can be
            // linked again; one enabled link anywhere counts 1 and blocks the insert.
            if (numExistAccount > 0)
            {
                throw new DataAccessException("该客户已关联预收款账户，不能重复关联.");
            }

            // 数据写入
            int int_chg_num = SqlQueryParser.Update
            (
                @"INSERT INTO T_FI_BU_COLLECT_CUST
                (CUST_ACCOUNT_ID /*客户账户关联ID*/,
                 CUST_ID /*客户编码*/,
                 CUST_NAME /*客户名称*/,
                 CUST_CLASS /*客户类型*/,
                 ACCOUNT_ID /*账户ID*/,
                 DLR_ID /*专营店ID*/,
                 CREATOR /*创建人*/,
                 MODIFIER /*最后更新人*/)
              VALUES
                (@CUST_ACCOUNT_ID,
                 @CUST_ID,
                 @CUST_NAME,
                 @CUST_CLASS,
                 @ACCOUNT_ID,
                 @DLR_ID,
                 @CREATOR,
                 @CREATOR)"
                , dicParam, tran
                , "CUST_ACCOUNT_ID", "CUST_ID", "CUST_NAME", "CUST_CLASS", "ACCOUNT_ID", "DLR_ID", "CREATOR"
            ); //新增SQL执行

            // 检查是否发生并发异常
            if (int_chg_num <= 0)
            {
                // The insert writes no IS_ENABLE value, and CREATOR fills both CREATOR and
                // MODIFIER.
                throw new ConcurrencyException();
            }
            return uuid;  //返回主键uuid
        }
        /// <summary>
        /// 添加:预收款账户
        /// 设定输入下列键值对的其中一项或几项值
        /// 键="ACCOUNT_ID" 值="账户ID"可填,未填时自动生成
        /// 键="ACCOUNT_CODE" 值="账户编码"必填
        /// 键="ACCOUNT_TYPE" 值="帐户类型"必填
        /// 键="ACCOUNT_NAME" 值="帐户名称"必填
        /// 键="DLR_ID" 值="专营店ID"
        /// 键="CREATOR" 值="创建人"
        /// 非设定的键将被忽略.
        /// 自动生成：帐户余额,创建时间,最后更新时间,最后更新人,SDP用户ID,
        /// SDP组织ID,并发控制字段
        /// </summary>
        /// <param name="dicParam">参数型字典.</param>
        /// <param name="tran">数据库事物.</param>
        /// <returns>账户ID</returns>
        public string AddCollectAccount(DbTransaction tran, IDictionary<string, string> dicParam)
        {

            // 生成主键增加记录
            string uuid = StringHelper.GetGUID();   //获取GUID
            // A caller-supplied ACCOUNT_ID is kept, so the generated GUID is used only when the
            // key is absent. A key that is present but empty is kept as-is and then fails the
            // check below.
            if (!dicParam.ContainsKey("ACCOUNT_ID"))
                dicParam["ACCOUNT_ID"] = uuid;  //用GUID写入主键值
            // The opening balance is forced to "0", overwriting any ACCOUNT_BALANCE the caller
            // passed; balances change afterwards only through UpdateCollectAccountBalance.
            dicParam["ACCOUNT_BALANCE"] = "0"; //余额是零

            // 检查必填参数
            StringBuilder stbErrMsg = new StringBuilder();
            if (!dicParam.ContainsKey("ACCOUNT_ID") || string.IsNullOrEmpty(dicParam["ACCOUNT_ID"]))
            {   //账户ID
                stbErrMsg.Append("账户ID[ACCOUNT_ID]不能为空;");
                stbErrMsg.Append("$");
            }
            if (!dicParam.ContainsKey("ACCOUNT_CODE") || string.IsNullOrEmpty(dicParam["ACCOUNT_CODE"]))
            {   //账户编码
                stbErrMsg.Append("账户编码[ACCOUNT_CODE]不能为空;");
                stbErrMsg.Append("$");
            }
            if (!dicParam.ContainsKey("ACCOUNT_TYPE") || string.IsNullOrEmpty(dicParam["ACCOUNT_TYPE"]))
            {   //帐户类型
                stbErrMsg.Append("帐户类型[ACCOUNT_TYPE]不能为空;");
                stbErrMsg.Append("$");
            }
            if (!dicParam.ContainsKey("ACCOUNT_NAME") || string.IsNullOrEmpty(dicParam["ACCOUNT_NAME"]))
            {   //帐户名称
                stbErrMsg.Append("帐户名称[ACCOUNT_NAME]不能为空;");
                stbErrMsg.Append("$");
            }
            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {   //专营店ID
                stbErrMsg.Append("专营店ID[DLR_ID]不能为空;");
                stbErrMsg.Append("$");
            }
            if (!dicParam.ContainsKey("CREATOR") || string.IsNullOrEmpty(dicParam["CREATOR"]))
            {   //创建人
                stbErrMsg.Append("创建人[CREATOR]不能为空;");
                stbErrMsg.Append("$");
            }
            if (stbErrMsg.Length > 0)
            {
                throw new DataAccessException(stbErrMsg.ToString());
            }

            //排除账户编码冲突的可能性.
            IDictionary<string, string> dic = new Dictionary<string, string>();
            // The code-collision check uses QueryCollectAccount with ACCOUNT_CODE set. Because
            // that query has no status filter, a code held by a disabled or deleted account also
            // counts as taken.
            dic = ObjectExtentions.DicConstruct(dicParam);
            dic["ACCOUNT_CODE"] = dicParam["ACCOUNT_CODE"];
            DataTable dt = this.QueryCollectAccount(tran, dic);
            if (dt.Rows.Count > 0)
            {
                throw new DataAccessException("账户编码已存在.");
            }

            // 数据写入
            int int_chg_num = SqlQueryParser.Update
            (
                @"INSERT INTO T_FI_BU_COLLECT_ACCOUNT
                (ACCOUNT_ID /*账户ID*/,
                 ACCOUNT_CODE /*账户编码*/,
                 ACCOUNT_TYPE /*帐户类型*/,
                 ACCOUNT_NAME /*帐户名称*/,
                 ACCOUNT_BALANCE /*帐户余额*/,
                 DLR_ID /*专营店ID*/,
                 CREATOR /*创建人*/,
                 MODIFIER /*最后更新人*/)
              VALUES
                (@ACCOUNT_ID,
                 @ACCOUNT_CODE,
                 @ACCOUNT_TYPE,
                 @ACCOUNT_NAME,
                 @ACCOUNT_BALANCE,
                 @DLR_ID,
                 @CREATOR,
                 @CREATOR)"
                , dicParam, tran
                , "ACCOUNT_ID", "ACCOUNT_CODE", "ACCOUNT_TYPE", "ACCOUNT_NAME", "ACCOUNT_BALANCE", "DLR_ID", "CREATOR"
            ); //新增SQL执行

            // 检查是否发生并发异常
            if (int_chg_num <= 0)
            {
                throw new ConcurrencyException();
            }
            // The returned value is whichever ACCOUNT_ID was inserted, the caller's or the
            // generated GUID.
            return dicParam["ACCOUNT_ID"];  //返回写入的主键
        }

        /// <summary>
        /// 更新:子账户状态为1可用
        /// 设定输入下列键值对的其中一项或几项值
        /// 键="BALANCE_ID" 值="子账户ID"必填
        /// 键="MODIFIER" 值="操作人"必填
        /// 键="UPDATE_CONTROL_ID" 值="当前并发控制字段"必填
        /// 非设定的键将被忽略.
        /// </summary>
        /// <param name="dicParam">参数型字典.</param>
        /// <param name="tran">数据库事物.</param>
        /// <returns>返回：更新结果1:成功执行</returns>
        public string UpdateCollectBalanceStatus_Enable(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The target status is written into the caller's dictionary before delegating,
            // overwriting any IS_ENABLE the caller put there.
            dicParam["IS_ENABLE"] = "1"; //由该方法确定的状态值.
            return this.UpdateCollectBalanceStatus(tran, dicParam);
        }


        /// <summary>
        /// 更新:子账户状态为0停用
        /// 设定输入下列键值对的其中一项或几项值
        /// 键="BALANCE_ID" 值="子账户ID"必填
        /// 键="MODIFIER" 值="操作人"必填
        /// 键="UPDATE_CONTROL_ID" 值="当前并发控制字段"必填
        /// 非设定的键将被忽略.
        /// </summary>
        /// <param name="dicParam">参数型字典.</param>
        /// <param name="tran">数据库事物.</param>
        /// <returns>返回：更新结果1:成功执行</returns>
        public string UpdateCollectBalanceStatus_Disable(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Same pattern as the enable wrapper, with target status "0".
            dicParam["IS_ENABLE"] = "0"; //由该方法确定的状态值.
            return this.UpdateCollectBalanceStatus(tran, dicParam);
        }

        /// <summary>
        /// 更新:子账户删除,状态置为0停用
        /// 设定输入下列键值对的其中一项或几项值
        /// 键="BALANCE_ID" 值="子账户ID"必填
        /// 键="MODIFIER" 值="操作人"必填
        /// 键="UPDATE_CONTROL_ID" 值="当前并发控制字段"必填
        /// 非设定的键将被忽略.
        /// </summary>
        /// <param name="dicParam">参数型字典.</param>
        /// <param name="tran">数据库事物.</param>
        /// <returns>返回：更新结果1:成功执行</returns>
        public string UpdateCollectBalanceStatus_Delete(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            dicParam["IS_ENABLE"] = "0"; //由该方法确定的状态值.
            return this.UpdateCollectBalanceStatus(tran, dicParam);
        }

        /// <summary>
        /// 更新:子账户状态
        /// 设定输入下列键值对的其中一项或几项值
        /// 键="BALANCE_ID" 值="子账户ID"必填
        /// 键="IS_ENABLE" 值="是否可用"必填
        /// 键="MODIFIER" 值="操作人"必填
        /// 键="UPDATE_CONTROL_ID" 值="当前并发控制字段"必填
        /// 非设定的键将被忽略.
        /// </summary>
        /// <param name="dicParam">参数型字典.</param>
        /// <param name="tran">数据库事物.</param>
        /// <returns>返回：更新结果1:成功执行</returns>
        public string UpdateCollectBalanceStatus(DbTransaction tran, IDictionary<string, string> dicParam)
        {

            // 检查必填参数
            StringBuilder stbErrMsg = new StringBuilder();
            // IS_ENABLE, BALANCE_ID, MODIFIER and UPDATE_CONTROL_ID are all required because each
            // one is bound in the UPDATE below.
            if (!dicParam.ContainsKey("IS_ENABLE") || string.IsNullOrEmpty(dicParam["IS_ENABLE"]))
            {   //状态值
                stbErrMsg.Append("状态值[IS_ENABLE]不能为空;");
                stbErrMsg.Append("$");
            }
            if (!dicParam.ContainsKey("BALANCE_ID") || string.IsNullOrEmpty(dicParam["BALANCE_ID"]))
            {   //子账户ID
                stbErrMsg.Append("子账户ID[BALANCE_ID]不能为空;");
                stbErrMsg.Append("$");
            }
            if (!dicParam.ContainsKey("MODIFIER") || string.IsNullOrEmpty(dicParam["MODIFIER"]))
            {   //操作人
                stbErrMsg.Append("最后更新人[MODIFIER]不能为空;");
                stbErrMsg.Append("$");
            }
            if (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {   //并发控制字段
                stbErrMsg.Append("并发控制字段[UPDATE_CONTROL_ID]不能为空;");
                stbErrMsg.Append("$");
            }
            if (stbErrMsg.Length > 0)
            {
                throw new DataAccessException(stbErrMsg.ToString());
            }

            // 检查必填业务参数
            if ("012".IndexOf(dicParam["IS_ENABLE"]) < 0)
            {
                // The new status is checked with IndexOf against "012"; a value such as "3" gives
                // -1 and is rejected here.
                throw new DataAccessException("[IS_ENABLE]的值不在定义范围内.");
            }


            //检查状态是不是没有变化.
            string statusCurr = this.QueryCollectBalanceStatus(tran, dicParam);
            // QueryCollectBalanceStatus throws if the sub-account doesn't exist. When the status
            // already equals the target, "1" is returned without a write, so the control id is
            // neither checked nor changed in that case.
            if (statusCurr.Equals(dicParam["IS_ENABLE"]))
            {
                return "1";
            }
            // A deleted sub-account (state 2) can't change status; this gives a clear message
            // before the UPDATE, which also excludes state 2 through IS_ENABLE IN ('0', '1').
            if (statusCurr.Equals("2"))
            {
                throw new DataAccessException("该子账户已删除,不允许更新状态.");
            }
            // 数据写入
            int int_chg_num = SqlQueryParser.Update
            (
                @"UPDATE T_FI_BU_COLLECT_BALANCE
                 SET IS_ENABLE         = @IS_ENABLE /*是否可用*/,
                     LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/,
                     MODIFIER          = @MODIFIER /*最后更新人*/,
                     UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
               WHERE 1 = 1
                 AND IS_ENABLE IN ('0', '1')
                 AND BALANCE_ID = @BALANCE_ID
                 AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID"
                , dicParam, tran
                , "IS_ENABLE", "MODIFIER", "BALANCE_ID", "UPDATE_CONTROL_ID"
            ); //修改SQL执行

            // 检查是否发生并发异常
            if (int_chg_num <= 0)
            {
                // Zero rows means the control id no longer matches (someone updated the row since
                // it was read) or the row moved to state 2 in between.
                throw new ConcurrencyException();
            }
            return "1";
        }


        /// <summary>
        /// 更新:预存款子账户余额
        /// 更新:预存款子账户余额
        /// 设定输入下列键值对的其中一项或几项值
        /// 键="BALANCE_ID" 值="子账户ID"
        /// 键="ACCOUNT_BALANCE" 值="余额"
        /// 键="MODIFIER" 值="操作人"
        /// 键="UPDATE_CONTROL_ID" 值="当前并发控制字段"
        /// 非设定的键将被忽略.
        /// 检查 变动金额不能是0
        /// </summary>
        /// <param name="dicParam">参数型字典.</param>
        /// <param name="tran">数据库事物.</param>
        /// <returns>返回：更新结果1:成功执行</returns>
        public string UpdateCollectBalanceAccountBalance(DbTransaction tran, IDictionary<string, string> dicParam)
        {

            // 检查必填参数
            StringBuilder stbErrMsg = new StringBuilder();
            // ACCOUNT_BALANCE here is a change to add, not a new balance; a negative value takes
            // money out.
            if (!dicParam.ContainsKey("BALANCE_ID") || string.IsNullOrEmpty(dicParam["BALANCE_ID"]))
            {   //子账户ID
                stbErrMsg.Append("子账户ID[BALANCE_ID]不能为空;");
                stbErrMsg.Append("$");
            }
            if (!dicParam.ContainsKey("ACCOUNT_BALANCE") || string.IsNullOrEmpty(dicParam["ACCOUNT_BALANCE"]))
            {   //变动金额
                stbErrMsg.Append("变动金额[ACCOUNT_BALANCE]不能为空;");
                stbErrMsg.Append("$");
            }
            if (!dicParam.ContainsKey("MODIFIER") || string.IsNullOrEmpty(dicParam["MODIFIER"]))
            {   //操作人
                stbErrMsg.Append("更新人[MODIFIER]不能为空;");
                stbErrMsg.Append("$");
            }
            if (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {   //并发控制字段
                stbErrMsg.Append("并发控制字段[UPDATE_CONTROL_ID]不能为空;");
                stbErrMsg.Append("$");
            }
            if (stbErrMsg.Length > 0)
            {
                throw new DataAccessException(stbErrMsg.ToString());
            }

            //业务规则...
            if (Convert.ToDouble(dicParam["ACCOUNT_BALANCE"]) == 0)
            {
                throw new DataAccessException("变动金额不能为零0.");
            }


            // 数据写入
            int int_chg_num = SqlQueryParser.Update
            (
                @"UPDATE T_FI_BU_COLLECT_BALANCE
                 SET ACCOUNT_BALANCE   = ACCOUNT_BALANCE + TO_NUMBER(@ACCOUNT_BALANCE) /*帐户余额*/,
                     LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/,
                     MODIFIER          = @MODIFIER /*最后更新人*/,
                     UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
               WHERE 1 = 1
                 AND BALANCE_ID = @BALANCE_ID
                 AND IS_ENABLE = '1'
                 AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID"
                , dicParam, tran
                , "ACCOUNT_BALANCE", "MODIFIER", "BALANCE_ID", "UPDATE_CONTROL_ID"
            ); //修改SQL执行

            // 检查是否发生并发异常
            if (int_chg_num <= 0)
            {
                // The UPDATE adds the delta to the stored balance and matches only enabled
                // sub-accounts with the given control id. Example: balance 500 with
                // ACCOUNT_BALANCE "-200" becomes 300. A stopped sub-account matches no row and
                // ends here as ConcurrencyException rather than a status message.
                throw new ConcurrencyException();
            }
            return "1";
        }


        /// <summary>
        /// 更新:预收款账户
        /// 设定输入下列键值对的其中一项或几项值
        /// 键="ACCOUNT_ID" 值="账户ID" "账户编码不能修改"
        /// 键="ACCOUNT_TYPE" 值="帐户类型"
        /// 键="ACCOUNT_NAME" 值="帐户名称"
        /// 键="MODIFIER" 值="最后更新人"
        /// 键="UPDATE_CONTROL_ID" 值="并发控制字段"
        /// 非设定的键将被忽略.
        /// </summary>
        /// <param name="dicParam">参数型字典.</param>
        /// <param name="tran">数据库事物.</param>
        /// <returns>返回：更新结果1:成功执行</returns>
        public string UpdateCollectAccount(DbTransaction tran, IDictionary<string, string> dicParam)
        {

            // 检查必填参数
            StringBuilder stbErrMsg = new StringBuilder();
            // ACCOUNT_ID, ACCOUNT_TYPE, ACCOUNT_NAME and UPDATE_CONTROL_ID are checked;
            // ACCOUNT_CODE and ACCOUNT_BALANCE are not in the SET list, so this method never
            // changes them.
            if (!dicParam.ContainsKey("ACCOUNT_ID") || string.IsNullOrEmpty(dicParam["ACCOUNT_ID"]))
            {   //账户ID
                stbErrMsg.Append("账户ID[ACCOUNT_ID]不能为空;");
                stbErrMsg.Append("$");
            }
            if (!dicParam.ContainsKey("ACCOUNT_TYPE") || string.IsNullOrEmpty(dicParam["ACCOUNT_TYPE"]))
            {   //帐户类型
                stbErrMsg.Append("帐户类型[ACCOUNT_TYPE]不能为空;");
                stbErrMsg.Append("$");
            }
            if (!dicParam.ContainsKey("ACCOUNT_NAME") || string.IsNullOrEmpty(dicParam["ACCOUNT_NAME"]))
            {   //帐户名称
                stbErrMsg.Append("帐户名称[ACCOUNT_NAME]不能为空;");
                stbErrMsg.Append("$");
            }
            if (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {   //并发控制字段
                stbErrMsg.Append("并发控制字段[UPDATE_CONTROL_ID]不能为空;");
                stbErrMsg.Append("$");
            }
            if (stbErrMsg.Length > 0)
            {
                throw new DataAccessException(stbErrMsg.ToString());
            }


            // 数据写入
            int int_chg_num = SqlQueryParser.Update
            (
                @"UPDATE T_FI_BU_COLLECT_ACCOUNT
                 SET ACCOUNT_TYPE      = @ACCOUNT_TYPE /*帐户类型*/,
                     ACCOUNT_NAME      = @ACCOUNT_NAME /*帐户名称*/,
                     LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/,
                     MODIFIER          = @MODIFIER /*最后更新人*/,
                     UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
               WHERE 1 = 1
                 AND ACCOUNT_ID = @ACCOUNT_ID
                 AND IS_ENABLE IN ('0', '1')
                 AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID"
                , dicParam, tran
                , "ACCOUNT_TYPE", "ACCOUNT_NAME", "MODIFIER", "ACCOUNT_ID", "UPDATE_CONTROL_ID"
            ); //修改SQL执行

            // 检查是否发生并发异常
            if (int_chg_num <= 0)
            {
                // The UPDATE matches only accounts in state '0' or '1' with the given control id,
                // so a deleted account or a stale control id both end here.
                throw new ConcurrencyException();
            }
            return "1";
        }


        /// <summary>
        /// 查询:账户专营店
        /// 
        /// 必要条件：账户ID[ACCOUNT_ID]不能为空;
        /// 设定输入下列键值对的其中一项或几项值
        /// 键="ACCOUNT_ID" 值="账户ID"
        /// 返回专营店ID
        /// </summary>
        /// <param name="dicParam">参数型字典.</param>
        /// <param name="tran">数据库事物.</param>
        /// <returns>专营店ID</returns>
        public string QueryCollectAccountDLR_ID(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // 检查必填参数
            StringBuilder stbErrMsg = new StringBuilder();
            // ACCOUNT_ID is required; without it QueryCollectAccount would return many accounts
            // and the one-row test below would fail.
            if  ((!dicParam.ContainsKey("ACCOUNT_ID") || string.IsNullOrEmpty(dicParam["ACCOUNT_ID"])))
            {   //必要条件：必填ACCOUNT_ID
                stbErrMsg.Append("账户ID[ACCOUNT_ID]不能为空;");
                stbErrMsg.Append("$");
            }
            if (stbErrMsg.Length > 0)
            {
                throw new DataAccessException(stbErrMsg.ToString());
            }

            // 构造入参调用QueryCollectAccount
            IDictionary<string, string> dic = new Dictionary<string, string>();
            dic = ObjectExtentions.DicConstruct(dicParam);
            dic["ACCOUNT_ID"] = dicParam["ACCOUNT_ID"];
           
            DataTable dt = this.QueryCollectAccount(tran, dic);
            // No status filter applies, so the dealer of a disabled or deleted account is returned
            // as well; zero rows throws.
            if (dt.Rows.Count == 1)
            {
                return dt.Rows[0]["DLR_ID"].ToString(); //专营店ID
            }
            else
            {
                throw new DataAccessException("预收款账户不存在.");
            }

        }

        /// <summary>
        /// 更新:预存款客户账户关联关系
        /// 设定输入下列键值对的其中一项或几项值
        /// 键="CUST_ACCOUNT_ID" 值="客户账户关联ID"
        /// 键="IS_ENABLE" 值="新状态:1可用、0停用、2删除"
        /// 键="MODIFIER" 值="最后更新人"
        /// 键="UPDATE_CONTROL_ID" 值="并发控制字段"
        /// 非设定的键将被忽略.
        /// 
        /// 如果该关联关系的状态当前已经是输入的值，则直接返回1成功
        /// </summary>
        /// <param name="dicParam">参数型字典.</param>
        /// <param name="tran">数据库事物.</param>
        /// <returns>返回：更新结果1:成功执行</returns>
        public string UpdateCollectCustStatus(DbTransaction tran, IDictionary<string, string> dicParam)
        {

            // 检查必填参数
            StringBuilder stbErrMsg = new StringBuilder();
            // All four keys are bound in the UPDATE or used by the lookup, so each must be present
            // and non-empty.
            if (!dicParam.ContainsKey("CUST_ACCOUNT_ID") || string.IsNullOrEmpty(dicParam["CUST_ACCOUNT_ID"]))
            {   //客户账户关联ID
                stbErrMsg.Append("客户账户关联ID[CUST_ACCOUNT_ID]不能为空;");
                stbErrMsg.Append("$");
            }
            if (!dicParam.ContainsKey("IS_ENABLE") || string.IsNullOrEmpty(dicParam["IS_ENABLE"]))
            {   //状态值
                stbErrMsg.Append("新状态值[IS_ENABLE]不能为空;");
                stbErrMsg.Append("$");
            }
            if (!dicParam.ContainsKey("MODIFIER") || string.IsNullOrEmpty(dicParam["MODIFIER"]))
            {   //操作人
                stbErrMsg.Append("更新人[MODIFIER]不能为空;");
                stbErrMsg.Append("$");
            }
            if (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {   //并发控制字段
                stbErrMsg.Append("并发控制字段[UPDATE_CONTROL_ID]不能为空;");
                stbErrMsg.Append("$");
            }
            if (stbErrMsg.Length > 0)
            {
                throw new DataAccessException(stbErrMsg.ToString());
            }

            // 检查必填业务参数
            if ("012".IndexOf(dicParam["IS_ENABLE"]) < 0)
            {
                // Checked with IndexOf against "012"; "3" gives -1 and is rejected.
                throw new DataAccessException("新状态[IS_ENABLE]的值不在定义范围内.");
            }

            //检查状态是不是没有变化.

            IDictionary<string, string> dic = new Dictionary<string, string>();
            // dic carries CUST_ACCOUNT_ID for the inline lookup below, which reads the link's
            // current IS_ENABLE.
            dic = ObjectExtentions.DicConstruct(dicParam);
            dic["CUST_ACCOUNT_ID"] = dicParam["CUST_ACCOUNT_ID"];
            // The lookup reads the link in any state, but requires its account to be enabled. A
            // link whose account is disabled is reported as missing.
            SqlQueryParser dq = new SqlQueryParser();
            dq.Sql
            (
                @"SELECT CC.IS_ENABLE /*是否可用*/
  FROM T_FI_BU_COLLECT_CUST CC
  JOIN T_FI_BU_COLLECT_ACCOUNT CA ON CC.ACCOUNT_ID=CA.ACCOUNT_ID
 WHERE 1 = 1
 AND CA.IS_ENABLE='1'"
            );
            dq.Sql("CUST_ACCOUNT_ID", "   AND CC.CUST_ACCOUNT_ID = @CUST_ACCOUNT_ID");
            // The lookup runs in the caller's transaction with dic, whose CUST_ACCOUNT_ID key adds
            // the one filter on the link ID.
            DataTable dt = dq.Query(dic, tran);
            if (dt.Rows.Count == 0)
            {
                throw new DataAccessException("关联信息不存在.");
            }

            // Unchanged status returns "1" without a write, leaving the control id as it was.
            string status = dt.Rows[0]["IS_ENABLE"].ToString();
            if (status == dicParam["IS_ENABLE"])
            {
                return "1";
            }
            // A link in state 2 can't be changed; the UPDATE itself has no status filter, so this
            // check is what enforces it.
            if (status == "2")
            {
                throw new DataAccessException("该记录的状态是:已删除,不能修改状态.");
            }

            // 数据写入
            int int_chg_num = SqlQueryParser.Update
            (
                @"UPDATE T_FI_BU_COLLECT_CUST
                 SET IS_ENABLE         = @IS_ENABLE /*是否可用*/,
                     LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/,
                     MODIFIER          = @MODIFIER /*最后更新人*/,
                     UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
               WHERE 1 = 1
                 AND CUST_ACCOUNT_ID = @CUST_ACCOUNT_ID
                 AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID"
                , dicParam, tran
                , "IS_ENABLE", "MODIFIER", "CUST_ACCOUNT_ID", "UPDATE_CONTROL_ID"
            ); //修改SQL执行

            // 检查是否发生并发异常
            if (int_chg_num <= 0)
            {
                // Zero rows means the control id no longer matches the stored one.
                throw new ConcurrencyException();
            }
            return "1";
        }


        /// <summary>
        /// 更新:预收款账户状态
        /// 设定输入下列键值对的其中一项或几项值
        /// 键="ACCOUNT_ID" 值="账户ID"
        /// 键="IS_ENABLE" 值="新状态:1可用、0停用、2删除"
        /// 键="MODIFIER" 值="最后更新人"
        /// 键="UPDATE_CONTROL_ID" 值="并发控制字段"
        /// 非设定的键将被忽略.
        /// 
        /// 如果该账户的状态当前已经是输入的值，则直接返回1成功
        /// </summary>
        /// <param name="dicParam">参数型字典.</param>
        /// <param name="tran">数据库事物.</param>
        /// <returns>返回：更新结果1:成功执行</returns>
        public string UpdateCollectAccountStatus(DbTransaction tran, IDictionary<string, string> dicParam)
        {

            // 检查必填参数
            StringBuilder stbErrMsg = new StringBuilder();
            // ACCOUNT_ID, IS_ENABLE, MODIFIER and UPDATE_CONTROL_ID are each required for the
            // lookup or the UPDATE.
            if (!dicParam.ContainsKey("ACCOUNT_ID") || string.IsNullOrEmpty(dicParam["ACCOUNT_ID"]))
            {   //账户ID
                stbErrMsg.Append("账户ID[ACCOUNT_ID]不能为空;");
                stbErrMsg.Append("$");
            }
            if (!dicParam.ContainsKey("IS_ENABLE") || string.IsNullOrEmpty(dicParam["IS_ENABLE"]))
            {   //状态值
                stbErrMsg.Append("新状态值[IS_ENABLE]不能为空;");
                stbErrMsg.Append("$");
            }
            if (!dicParam.ContainsKey("MODIFIER") || string.IsNullOrEmpty(dicParam["MODIFIER"]))
            {   //操作人
                stbErrMsg.Append("更新人[MODIFIER]不能为空;");
                stbErrMsg.Append("$");
            }
            if (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {   //并发控制字段
                stbErrMsg.Append("并发控制字段[UPDATE_CONTROL_ID]不能为空;");
                stbErrMsg.Append("$");
            }
            if (stbErrMsg.Length > 0)
            {
                throw new DataAccessException(stbErrMsg.ToString());
            }

            // 检查必填业务参数
            if ("012".IndexOf(dicParam["IS_ENABLE"]) < 0)
            {
                // IndexOf against "012": a value like "5" returns -1 and is rejected before any
                // read.
                throw new DataAccessException("[IS_ENABLE]的值不在定义范围内.");
            }

            //检查状态是不是没有变化.
            IDictionary<string, string> dic = new Dictionary<string, string>();
            dic = ObjectExtentions.DicConstruct(dicParam);
            dic["ACCOUNT_ID"] = dicParam["ACCOUNT_ID"];
            // QueryCollectAccount has no status filter, so the current state is read even for
            // disabled or deleted accounts.
            DataTable dt = QueryCollectAccount(tran, dic);
            if (dt.Rows.Count == 0)
            {
                throw new DataAccessException("预收款账户信息不存在.");
            }

            string status = dt.Rows[0]["IS_ENABLE"].ToString();
            // Same status returns "1" with no write and no control-id check.
            if (status == dicParam["IS_ENABLE"])
            {
                return "1";
            }
            // This is reached only when the target differs from the current status, so an account
            // in state 2 is refused any change here.
            if (status == "2" && dicParam["IS_ENABLE"] != "2")
            {
                throw new DataAccessException("该记录的状态是:已删除,不能修改状态.");
            }

            // 数据写入
            int int_chg_num = SqlQueryParser.Update
            (
                @"UPDATE T_FI_BU_COLLECT_ACCOUNT
                 SET IS_ENABLE         = @IS_ENABLE /*是否可用*/,
                     LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/,
                     MODIFIER          = @MODIFIER /*最后更新人*/,
                     UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
               WHERE 1 = 1
                 AND ACCOUNT_ID = @ACCOUNT_ID
                 AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID"
                , dicParam, tran
                , "IS_ENABLE", "MODIFIER", "ACCOUNT_ID", "UPDATE_CONTROL_ID"
            ); //修改SQL执行

            // 检查是否发生并发异常
            if (int_chg_num <= 0)
            {
                // The UPDATE has no status filter, so a zero row count here means the control id
                // changed since it was read.
                throw new ConcurrencyException();
            }
            return "1";
        }

        /// <summary>
        /// 更新:预存款账户状态为1可用
        /// 设定输入下列键值对的其中一项或几项值
        /// 键="ACCOUNT_ID" 值="账户ID"必填
        /// 键="MODIFIER" 值="操作人"必填
        /// 键="UPDATE_CONTROL_ID" 值="当前并发控制字段"必填
        /// 非设定的键将被忽略.
        /// </summary>
        /// <param name="dicParam">参数型字典.</param>
        /// <param name="tran">数据库事物.</param>
        /// <returns>返回：更新结果1:成功执行</returns>
        public string UpdateCollectAccountStatus_Enable(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Writes the target status "1" into the caller's dictionary before delegating,
            // replacing any IS_ENABLE already there.
            dicParam["IS_ENABLE"] = "1"; //由该方法确定的状态值.
            return this.UpdateCollectAccountStatus(tran, dicParam);
        }


        /// <summary>
        /// 更新:预存款账户状态为0停用
        /// 设定输入下列键值对的其中一项或几项值
        /// 键="ACCOUNT_ID" 值="账户ID"必填
        /// 键="MODIFIER" 值="操作人"必填
        /// 键="UPDATE_CONTROL_ID" 值="当前并发控制字段"必填
        /// 非设定的键将被忽略.
        /// </summary>
        /// <param name="dicParam">参数型字典.</param>
        /// <param name="tran">数据库事物.</param>
        /// <returns>返回：更新结果1:成功执行</returns>
        public string UpdateCollectAccountStatus_Disable(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Same pattern with target status "0".
            dicParam["IS_ENABLE"] = "0"; //由该方法确定的状态值.
            return this.UpdateCollectAccountStatus(tran, dicParam);
        }

        /// <summary>
        /// 更新:预存款账户删除,状态置为0停用
        /// 设定输入下列键值对的其中一项或几项值
        /// 键="ACCOUNT_ID" 值="账户ID"必填
        /// 键="MODIFIER" 值="操作人"必填
        /// 键="UPDATE_CONTROL_ID" 值="当前并发控制字段"必填
        /// 非设定的键将被忽略.
        /// </summary>
        /// <param name="dicParam">参数型字典.</param>
        /// <param name="tran">数据库事物.</param>
        /// <returns>返回：更新结果1:成功执行</returns>
        public string UpdateCollectAccountStatus_Delete(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            dicParam["IS_ENABLE"] = "0"; //由该方法确定的状态值.
            return this.UpdateCollectAccountStatus(tran, dicParam);
        }



        /// <summary>
        /// 更新:预存款账户余额
        /// 设定输入下列键值对的其中一项或几项值
        /// 键="ACCOUNT_ID" 值="账户ID"
        /// 键="ACCOUNT_BALANCE" 值="余额"
        /// 键="MODIFIER" 值="操作人"
        /// 键="UPDATE_CONTROL_ID" 值="当前并发控制字段"
        /// 非设定的键将被忽略.
        /// </summary>
        /// <param name="dicParam">参数型字典.</param>
        /// <param name="tran">数据库事物.</param>
        /// <returns>返回：更新结果1:成功执行</returns>
        public string UpdateCollectAccountBalance(DbTransaction tran, IDictionary<string, string> dicParam)
        {

            // 检查必填参数
            StringBuilder stbErrMsg = new StringBuilder();
            // ACCOUNT_BALANCE is a delta added to the stored balance, as in
            // UpdateCollectBalanceAccountBalance.
            if (!dicParam.ContainsKey("ACCOUNT_ID") || string.IsNullOrEmpty(dicParam["ACCOUNT_ID"]))
            {   //账户ID
                stbErrMsg.Append("账户ID[ACCOUNT_ID]不能为空;");
                stbErrMsg.Append("$");
            }
            if (!dicParam.ContainsKey("ACCOUNT_BALANCE") || string.IsNullOrEmpty(dicParam["ACCOUNT_BALANCE"]))
            {   //变动金额
                stbErrMsg.Append("变动金额[ACCOUNT_BALANCE]不能为空;");
                stbErrMsg.Append("$");
            }
            if (!dicParam.ContainsKey("MODIFIER") || string.IsNullOrEmpty(dicParam["MODIFIER"]))
            {   //操作人
                stbErrMsg.Append("更新人[MODIFIER]不能为空;");
                stbErrMsg.Append("$");
            }
            if (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {   //并发控制字段
                stbErrMsg.Append("并发控制字段[UPDATE_CONTROL_ID]不能为空;");
                stbErrMsg.Append("$");
            }
            if (stbErrMsg.Length > 0)
            {
                throw new DataAccessException(stbErrMsg.ToString());
            }

            //业务规则检查...
            if (!StringHelper.IsDouble(dicParam["ACCOUNT_BALANCE"]))
            {
                throw new DataAccessException("变动金额须是数字.");
            }
            if (Convert.ToDouble(dicParam["ACCOUNT_BALANCE"]) == 0)
            {
                throw new DataAccessException("变动金额不能是0.");
            }

            //检查账户是否不存在或者已经删除.
            IDictionary<string, string> dic = new Dictionary<string, string>();
            dic = ObjectExtentions.DicConstruct(dicParam);
            dic["ACCOUNT_ID"] = dicParam["ACCOUNT_ID"];
            // The account is read in any state so that missing, deleted and stopped accounts each
            // get their own message before the write.
            DataTable dt = QueryCollectAccount(tran, dic);
            if (dt.Rows.Count == 0)
            {
                throw new DataAccessException("预收款账户不存在.");
            }
            string status = dt.Rows[0]["IS_ENABLE"].ToString();
            // The UPDATE below has no status filter, so these two checks are what stop balance
            // changes on deleted or stopped accounts.
            if (status.Equals("2"))
            {
                throw new DataAccessException("预收款账户已删除,不允许更新余额.");
            }
            if (status.Equals("0"))
            {
                throw new DataAccessException("预收款账户已停用,不允许更新余额.");
            }

            // 数据写入
            int int_chg_num = SqlQueryParser.Update
            (
                @"UPDATE T_FI_BU_COLLECT_ACCOUNT
                 SET ACCOUNT_BALANCE   = ACCOUNT_BALANCE + TO_NUMBER(@ACCOUNT_BALANCE) /*帐户余额*/,
                     LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/,
                     MODIFIER          = @MODIFIER /*最后更新人*/,
                     UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
               WHERE 1 = 1
                 AND ACCOUNT_ID = @ACCOUNT_ID
                 AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID"
                , dicParam, tran
                , "ACCOUNT_BALANCE", "MODIFIER", "ACCOUNT_ID", "UPDATE_CONTROL_ID"
            ); //修改SQL执行

            // 检查是否发生并发异常
            if (int_chg_num <= 0)
            {
                // Example: balance 1000 with ACCOUNT_BALANCE "-250" becomes 750. Zero rows means
                // the control id is stale, and the message names this method.
                throw new ConcurrencyException("UpdateCollectAccountBalance:num=0");
            }
            return "1";
        }








        /// <summary>
        /// 执行预收款划转
        /// 设定输入下列键值对的其中一项或几项值
        /// 键="ACCOUNT_ID" 值="账户ID" 必填
        /// 键="BUSINESS_TYPE_OUT" 值="转出子账户类别ID" 必填
        /// 键="BUSINESS_TYPE_IN" 值="转入子账户类别ID" 必填
        /// 键="BALANCE" 值="转账金额" 必填 大于0
        /// 键="MODIFIER" 值="操作人" 必填
        /// 非设定的键将被忽略.
        /// 隐含条件：如果预存款子账户关联的预存款账户被停用或者删除，则不能划出资金.
        /// </summary>
        /// <param name="dicParam">参数型字典.</param>
        /// <param name="tran">数据库事物.</param>
        /// <returns>返回：更新结果1:成功执行</returns>
        public string DoTransfer(DbTransaction tran, IDictionary<string, string> dicParam)
        {

            // 用其他语言语法变通.
            IDictionary<string, string> dic;
            // Declared up front because they're assigned in branches and used after them;
            // balance_in stays 0 when the in sub-account is created during the call.
            string balance_id_out;
            string balance_id_in;
            string dlr_id = "";
            double balance_out = 0;
            double balance_in = 0;
            double amount = 0;
            //操作账户ID账户类型的UPDATE_CONTROL_ID暂存
            string control_id = "";
            //生成新的UPDATE_CONTROL_ID
            string control_id_new = StringHelper.GetGUID();
            // 检查必填参数
            StringBuilder stbErrMsg = new StringBuilder();
            // control_id_new, generated just above, becomes the initial control id if the in
            // sub-account has to be created.
            if (!dicParam.ContainsKey("ACCOUNT_ID") || string.IsNullOrEmpty(dicParam["ACCOUNT_ID"]))
            {   //账户ID
                stbErrMsg.Append("账户ID[ACCOUNT_ID]不能为空;");
                stbErrMsg.Append("$");
            }
            if (!dicParam.ContainsKey("BUSINESS_TYPE_OUT") || string.IsNullOrEmpty(dicParam["BUSINESS_TYPE_OUT"]))
            {   //转出子账户类别ID
                stbErrMsg.Append("转出子账户类别ID[BUSINESS_TYPE_OUT]不能为空;");
                stbErrMsg.Append("$");
            }
            if (!dicParam.ContainsKey("BUSINESS_TYPE_IN") || string.IsNullOrEmpty(dicParam["BUSINESS_TYPE_IN"]))
            {   //转入子账户类别ID
                stbErrMsg.Append("转入子账户类别ID[BUSINESS_TYPE_IN]不能为空;");
                stbErrMsg.Append("$");
            }
            if (!dicParam.ContainsKey("BALANCE") || string.IsNullOrEmpty(dicParam["BALANCE"]))
            {   //转账金额
                stbErrMsg.Append("转账金额[BALANCE]不能为空;");
                stbErrMsg.Append("$");
            }
            if (!dicParam.ContainsKey("MODIFIER") || string.IsNullOrEmpty(dicParam["MODIFIER"]))
            {   //操作人
                stbErrMsg.Append("操作人[MODIFIER]不能为空;");
                stbErrMsg.Append("$");
            }
            if (stbErrMsg.Length > 0)
            {
                throw new DataAccessException(stbErrMsg.ToString());
            }

            // 检查必填业务参数
            stbErrMsg = new StringBuilder();
            // Moving money between two sub-accounts of the same business type is refused.
            if (dicParam["BUSINESS_TYPE_IN"] == dicParam["BUSINESS_TYPE_OUT"])
            {
                stbErrMsg.Append("转入子账户类别、转出子账户类别不能相同;");
                stbErrMsg.Append("$");
            }
            if (!StringHelper.IsDouble(dicParam["BALANCE"]))
            {
                stbErrMsg.Append("转账金额须是数字;");
                stbErrMsg.Append("$");
            }
            else
            {
                // amount is parsed only after IsDouble succeeds, and must be above 0. Example: "0"
                // and "-5" both give the must-be-greater-than-zero message.
                amount = Convert.ToDouble(dicParam["BALANCE"]);
                if (amount <= 0)
                {
                    stbErrMsg.Append("转账金额须大于0.");
                    stbErrMsg.Append("$");
                }
            }
            if (stbErrMsg.Length > 0)
            {
                throw new DataAccessException(stbErrMsg.ToString());
            }

            //检查账户是否可用.
            dic = new Dictionary<string, string>();
            dic = ObjectExtentions.DicConstruct(dicParam);
            dic["ACCOUNT_ID"] = dicParam["ACCOUNT_ID"];
            // The account is read in any state so stopped and deleted accounts each get a message
            // before any sub-account is touched.
            DataTable dt = QueryCollectAccount(tran, dic);
            if (dt.Rows.Count == 0)
            {
                throw new DataAccessException("预收款账户不存在.");
            }
            string status = dt.Rows[0]["IS_ENABLE"].ToString();
            dlr_id = dt.Rows[0]["DLR_ID"].ToString();
            //账户不可用.
            if (status.Equals("0"))
            {
                throw new DataAccessException("预收款账户已停用,不能收款.");
            }
            //账户不可用.
            if (status.Equals("2"))
            {
                throw new DataAccessException("预收款账户已删除,不能收款.");
            }


            //检查转出的子账户状态和余额
            dic = new Dictionary<string, string>();
            dic = ObjectExtentions.DicConstruct(dicParam);
            dic["ACCOUNT_ID"] = dicParam["ACCOUNT_ID"];
            dic["BUSINESS_TYPE"] = dicParam["BUSINESS_TYPE_OUT"];
            dic["IS_ENABLE"] = "1"; //状态可用
            // The out sub-account must be in state '1'; the newest match is taken, and its
            // balance, dealer and control id are captured for the update and detail row below.
            DataTable dt_chg_out = QueryCollectBalance(tran, dic);
            if (dt_chg_out.Rows.Count == 0)
            {
                throw new DataAccessException("转出子账户不存在，或者状态为停用、删除.");
            }
            balance_id_out = dt_chg_out.Rows[0]["BALANCE_ID"].ToString();
            balance_out = Convert.ToDouble(dt_chg_out.Rows[0]["ACCOUNT_BALANCE"].ToString());
            // dlr_id from the account is replaced by the out sub-account's DLR_ID, and that value
            // is used if the in sub-account has to be created.
            dlr_id = dt_chg_out.Rows[0]["DLR_ID"].ToString();
            control_id = dt_chg_out.Rows[0]["UPDATE_CONTROL_ID"].ToString();

            //检查转出账户是否足额.
            if (amount > balance_out)
            {
                // The balance read above is the check. Example: balance_out 1000 allows an amount
                // of 1000 but not 1000.01.
                throw new DataAccessException("转出子账户余额不足.");
            }


            //检查转入的子账户状态和余额
            dic = new Dictionary<string, string>();
            dic = ObjectExtentions.DicConstruct(dicParam);
            dic["ACCOUNT_ID"] = dicParam["ACCOUNT_ID"];
            dic["BUSINESS_TYPE"] = dicParam["BUSINESS_TYPE_IN"];
            DataTable dt_chg_in = QueryCollectBalance(tran, dic);
            // An existing in sub-account supplies its ID and balance; otherwise a stopped one
            // blocks the transfer, and if none exists a new one is created.
            if (dt_chg_in.Rows.Count > 0)
            {
                balance_id_in = dt_chg_in.Rows[0]["BALANCE_ID"].ToString();
                balance_in = Convert.ToDouble(dt_chg_in.Rows[0]["ACCOUNT_BALANCE"].ToString());
            }
            else
            {
                //检查是不是存在的状态为0的记录.
                dic["IS_ENABLE"] = "0"; //状态停用
                DataTable dt_chg_in_dis = QueryCollectBalance(tran, dic);
                if (dt_chg_in_dis.Rows.Count > 0)
                {
                    //记录已存在，但是停用
                    throw new Exception("收款子账户已停用,不能收款.");
                }

                //添加一个新账户
                dic = new Dictionary<string, string>();
                dic = ObjectExtentions.DicConstruct(dicParam);
                dic["ACCOUNT_ID"] = dicParam["ACCOUNT_ID"];
                dic["BUSINESS_TYPE"] = dicParam["BUSINESS_TYPE_IN"];
                // A created in sub-account takes the out sub-account's dealer, the operator as
                // creator, and control_id_new as its first control id.
                dic["DLR_ID"] = dlr_id;
                dic["CREATOR"] = dicParam["MODIFIER"];
                dic["UPDATE_CONTROL_ID"] = control_id_new;
                balance_id_in = AddCollectBalance(tran, dic);
                // A new sub-account starts at 0, which keeps the detail row's running balance
                // right: 0 + amount.
                balance_in = 0;
            }

            //更新转出的账户余额
            dic = new Dictionary<string, string>();
            dic = ObjectExtentions.DicConstruct(dicParam);
            // The out sub-account gets the negative delta, matched against the control id read
            // when it was found.
            dic["BALANCE_ID"] = balance_id_out; //转出账户子账户ID
            dic["ACCOUNT_BALANCE"] = (-amount).ToString(); //减去转账金额
            dic["MODIFIER"] = dicParam["MODIFIER"]; //操作人
            dic["UPDATE_CONTROL_ID"] = control_id;
            UpdateCollectBalanceAccountBalance(tran, dic);

            //更新收支明细-从转出账户
            dic = new Dictionary<string, string>();
            dic = ObjectExtentions.DicConstruct(dicParam);
            dic["BALANCE_ID"] = balance_id_out; // 子账户ID
            dic["ACCOUNT_ID"] = dicParam["ACCOUNT_ID"];  // 账户ID
            dic["SUMMARY"] = "资金转出";  // 摘要
            dic["BUSINESS_TYPE"] = dicParam["BUSINESS_TYPE_OUT"];  // 业务类别
            dic["CHANGE_AMOUNT"] = (-amount).ToString();  // 发生金额
            // The detail row records the balance after the move. Example: balance_out 1000 and
            // amount 300 give CHANGE_AMOUNT -300 and BALNACE_AMOUNT 700.
            dic["BALNACE_AMOUNT"] = (balance_out - amount).ToString();  // 余额
            // BILL_CODE holds the other side's business type, so each detail row of a transfer
            // names its counterpart.
            dic["BILL_CODE"] = dicParam["BUSINESS_TYPE_IN"];  // 业务单据编号
            // COLLECT_TYPE '2' makes QueryCollectDetial show this row under REFUND_AMOUNT as 300
            // for a transfer of 300.
            dic["COLLECT_TYPE"] = "2";  // 类型
            dic["COLLECT_USE"] = "用途";  // 用途
            dic["CHANGE_DATE"] = DateTime.Now.ToString();  // 发生日期
            dic["CREATOR"] = dicParam["MODIFIER"];  // 创建人
            this.AddCollectDetial(tran, dic);

            //更新转入的账户余额
            dic = new Dictionary<string, string>();
            dic = ObjectExtentions.DicConstruct(dicParam);
            // The in sub-account's control id is read again just before its update, because in the
            // existing-row path it was never captured, and in the created-row path this read must
            // see the row AddCollectBalance inserted earlier in the same transaction.
            dic["BALANCE_ID"] = balance_id_in; //转入账户子账户ID
            //获取当前子账户并发控制
            control_id_new = this.QueryCollectBalanceControlID(tran, dic);
            dic["ACCOUNT_BALANCE"] = amount.ToString(); //加上转账金额
            dic["MODIFIER"] = dicParam["MODIFIER"]; //操作人
            dic["UPDATE_CONTROL_ID"] = control_id_new;
            UpdateCollectBalanceAccountBalance(tran, dic);

            //更新收支明细-至转入账户
            dic = new Dictionary<string, string>();
            dic = ObjectExtentions.DicConstruct(dicParam);
            dic["BALANCE_ID"] = balance_id_in; // 子账户ID
            dic["ACCOUNT_ID"] = dicParam["ACCOUNT_ID"];  // 账户ID
            dic["SUMMARY"] = "资金转入";  // 摘要
            dic["BUSINESS_TYPE"] = dicParam["BUSINESS_TYPE_IN"];  // 业务类别
            dic["CHANGE_AMOUNT"] = amount.ToString();  // 发生金额
            dic["BALNACE_AMOUNT"] = (balance_in + amount).ToString();  // 余额
            dic["BILL_CODE"] = dicParam["BUSINESS_TYPE_OUT"];  // 业务单据编号
            // COLLECT_TYPE '1' makes QueryCollectDetial show this row under GATHERING_AMOUNT.
            dic["COLLECT_TYPE"] = "1";  // 类型
            dic["COLLECT_USE"] = "用途";  // 用途
            dic["CHANGE_DATE"] = DateTime.Now.ToString();  // 发生日期
            dic["CREATOR"] = dicParam["MODIFIER"];  // 创建人
            this.AddCollectDetial(tran, dic);
            // Only the two sub-account balances move, by -amount and +amount, so their sum is
            // unchanged and the account-level ACCOUNT_BALANCE isn't updated here.
            return "1";
        }









        /// <summary>
        /// 执行预收款支出
        /// 设定输入下列键值对的其中一项或几项值
        /// 键="ACCOUNT_ID" 值="账户ID" 必填
        /// 键="BUSINESS_TYPE_OUT" 值="付款转出子账户类别ID" 必填
        /// 键="BALANCE" 值="付款金额" 必填 大于0
        /// 键="MODIFIER" 值="操作人" 必填
        /// 非设定的键将被忽略.
        /// 隐含条件：如果预存款子账户关联的预存款账户被停用或者删除，则不能付款.
        /// </summary>
        /// <param name="dicParam">参数型字典.</param>
        /// <param name="tran">数据库事物.</param>
        /// <returns>返回：更新结果1:成功执行</returns>
        public string DoPay(DbTransaction tran, IDictionary<string, string> dicParam)
        {

            // 用其他语言语法变通.
            IDictionary<string, string> dic;
            // dlr_id is kept for the log entry at the end; control_id holds the out sub-account's
            // control id and is later reused for the account's control id.
            string balance_id_out;
            string dlr_id = "";
            double balance_out = 0;
            double amount = 0;
            //操作账户ID账户类型的UPDATE_CONTROL_ID暂存
            string control_id = "";

            // 检查必填参数
            StringBuilder stbErrMsg = new StringBuilder();
            if (!dicParam.ContainsKey("ACCOUNT_ID") || string.IsNullOrEmpty(dicParam["ACCOUNT_ID"]))
            {   //账户ID
                stbErrMsg.Append("账户ID[ACCOUNT_ID]不能为空;");
                stbErrMsg.Append("$");
            }
            if (!dicParam.ContainsKey("BUSINESS_TYPE_OUT") || string.IsNullOrEmpty(dicParam["BUSINESS_TYPE_OUT"]))
            {   //付款子账户类别ID,后端自定义采用2 应付
                stbErrMsg.Append("付款子账户类别[BUSINESS_TYPE_OUT]不能为空;");
                stbErrMsg.Append("$");
            }
            if (!dicParam.ContainsKey("BALANCE") || string.IsNullOrEmpty(dicParam["BALANCE"]))
            {   //付款金额
                stbErrMsg.Append("付款金额[BALANCE]不能为空;");
                stbErrMsg.Append("$");
            }
            if (!dicParam.ContainsKey("MODIFIER") || string.IsNullOrEmpty(dicParam["MODIFIER"]))
            {   //操作人
                stbErrMsg.Append("操作人[MODIFIER]不能为空;");
                stbErrMsg.Append("$");
            }
            if (stbErrMsg.Length > 0)
            {
                throw new DataAccessException(stbErrMsg.ToString());
            }

            // 检查必填业务参数
            stbErrMsg = new StringBuilder();
            // IsDouble guards the conversion; amount must then be above 0.
            if (!StringHelper.IsDouble(dicParam["BALANCE"]))
            {
                stbErrMsg.Append("付款金额须是数字;");
                stbErrMsg.Append("$");
            }
            else
            {
                amount = Convert.ToDouble(dicParam["BALANCE"]);
                if (amount <= 0)
                {
                    stbErrMsg.Append("转账金额须大于0.");
                    stbErrMsg.Append("$");
                }
            }
            if (stbErrMsg.Length > 0)
            {
                throw new DataAccessException(stbErrMsg.ToString());
            }

            //检查账户是否可用.
            dic = new Dictionary<string, string>();
            dic = ObjectExtentions.DicConstruct(dicParam);
            dic["ACCOUNT_ID"] = dicParam["ACCOUNT_ID"];
            // Account state is read first so stopped or deleted accounts are rejected before any
            // balance moves.
            DataTable dt = QueryCollectAccount(tran, dic);
            if (dt.Rows.Count == 0)
            {
                throw new DataAccessException("预收款账户不存在.");
            }
            string status = dt.Rows[0]["IS_ENABLE"].ToString();
            dlr_id = dt.Rows[0]["DLR_ID"].ToString();
            //账户不可用.
            if (status.Equals("0"))
            {
                throw new DataAccessException("预收款账户已停用,不能收款.");
            }
            //账户不可用.
            if (status.Equals("2"))
            {
                throw new DataAccessException("预收款账户已删除,不能收款.");
            }


            //检查转出的子账户状态和余额
            dic = new Dictionary<string, string>();
            dic = ObjectExtentions.DicConstruct(dicParam);
            dic["ACCOUNT_ID"] = dicParam["ACCOUNT_ID"];
            dic["BUSINESS_TYPE"] = dicParam["BUSINESS_TYPE_OUT"];
            dic["IS_ENABLE"] = "1"; //状态可用
            // The paying sub-account must be in state '1'; the newest match is used.
            DataTable dt_chg_out = QueryCollectBalance(tran, dic);
            if (dt_chg_out.Rows.Count == 0)
            {
                throw new DataAccessException("付款子账户不存在，或者状态为停用、删除.");
            }
            balance_id_out = dt_chg_out.Rows[0]["BALANCE_ID"].ToString();
            balance_out = Convert.ToDouble(dt_chg_out.Rows[0]["ACCOUNT_BALANCE"].ToString());
            dlr_id = dt_chg_out.Rows[0]["DLR_ID"].ToString();
            // This control id must still match when UpdateCollectBalanceAccountBalance runs below,
            // inside the same transaction.
            control_id = dt_chg_out.Rows[0]["UPDATE_CONTROL_ID"].ToString();

            //检查转出账户是否足额.
            if (amount > balance_out)
            {
                // Example: balance_out 200 and amount 250 throws; amount 200 is allowed and leaves
                // 0.
                throw new DataAccessException("付款子账户余额不足.");
            }

            //更新转出的账户余额- 转账金额=负.
            dic = new Dictionary<string, string>();
            dic = ObjectExtentions.DicConstruct(dicParam);
            dic["BALANCE_ID"] = balance_id_out; //转出账户子账户ID
            dic["ACCOUNT_BALANCE"] = (-amount).ToString(); //减去转账金额
            dic["MODIFIER"] = dicParam["MODIFIER"]; //操作人
            dic["UPDATE_CONTROL_ID"] = control_id;
            // The sub-account is debited first; any failure here throws before the detail row or
            // the account balance is written.
            UpdateCollectBalanceAccountBalance(tran, dic);

            //更新收支明细-从转出账户
            dic = new Dictionary<string, string>();
            dic = ObjectExtentions.DicConstruct(dicParam);
            dic["BALANCE_ID"] = balance_id_out; // 子账户ID
            dic["ACCOUNT_ID"] = dicParam["ACCOUNT_ID"];  // 账户ID
            // SUMMARY falls back to a fixed text when the caller gives none, and the business type
            // comes from BUSINESS_TYPE_OUT.
            dic["SUMMARY"] = dicParam.ContainsKey("SUMMARY") ? dicParam["SUMMARY"] : "预存款支付";  // 摘要
            dic["BUSINESS_TYPE"] = dicParam.ContainsKey("BUSINESS_TYPE_OUT") ? dicParam["BUSINESS_TYPE_OUT"] : "2";  // 业务类别
            dic["CHANGE_AMOUNT"] = (-amount).ToString();  // 发生金额
            dic["BALNACE_AMOUNT"] = (balance_out - amount).ToString();  // 余额
            // BILL_CODE, COLLECT_TYPE and COLLECT_USE are optional and are left empty when a key
            // is missing.
            dic["BILL_CODE"] = dicParam.ContainsKey("BILL_CODE") ? dicParam["BILL_CODE"] : "";  // 业务单据编号
            dic["COLLECT_TYPE"] = dicParam.ContainsKey("COLLECT_TYPE") ? dicParam["COLLECT_TYPE"] : "";  // 类型
            dic["COLLECT_USE"] = dicParam.ContainsKey("COLLECT_USE") ? dicParam["COLLECT_USE"] : "";  // 用途
            dic["CHANGE_DATE"] = DateTime.Now.ToString();  // 发生日期
            dic["CREATOR"] = dicParam["MODIFIER"];  // 创建人
            // balanceID holds the new detail row's ID returned by AddCollectDetial, not a
            // sub-account ID; it is sent as V_BIZ_KEY2 in the log below.
            string balanceID = this.AddCollectDetial(tran, dic);

            //更新账户余额： 预收款账户余额负数，代表支出
            dic = new Dictionary<string, string>();
            dic = ObjectExtentions.DicConstruct(dicParam);
            dic["ACCOUNT_ID"] = dicParam["ACCOUNT_ID"]; //账户ID
            // The account's control id is read just before its update so the optimistic match uses
            // the current value.
            control_id = QueryCollectAccountControlID(tran, dic); //获取并发控制
            dic["ACCOUNT_BALANCE"] = (-amount).ToString();
            dic["MODIFIER"] = dicParam["MODIFIER"]; //操作人
            dic["UPDATE_CONTROL_ID"] = control_id;
            // The account balance moves by the same negative amount as the sub-account, keeping
            // the account total in step with its sub-accounts.
            UpdateCollectAccountBalance(tran, dic);

            #region 业务日志
            // The business-log call is skipped when SafeGet returns "1" for ESCAPE_DFI; any other
            // result sends it.
            if (!ObjectExtentions.SafeGet(dicParam, "ESCAPE_DFI").Equals("1"))
            {
                IDictionary<string, object> paras = new Dictionary<string, object>(); ;

                // UNIQUE_FLAG gets a new GUID for each call; the remaining entries are fixed
                // values or values taken from this payment.
                paras[StaticConstant.UNIQUE_FLAG] = StringHelper.GetGUID();
                paras["V_IF_CODE"] = "DS0036";
                // DLR_ID is taken from the caller's dictionary, or from the sub-account's dealer
                // when the caller gives none; BILL_CODE is left empty when missing.
                paras["DLR_ID"] = dicParam.ContainsKey("DLR_ID") ? dicParam["DLR_ID"] : dlr_id;
                paras["V_BIZ_KEY1"] = dicParam.ContainsKey("BILL_CODE") ? dicParam["BILL_CODE"] : "";
                paras["V_BIZ_KEY2"] = balanceID;
                paras["V_BIZ_KEY3"] = 15;
                paras["V_BIZ_KEY4"] = "";
                paras["V_BIZ_KEY5"] = "";
                DDFI ddfi = new DDFI();

                // Sent in the same transaction as the balance writes.
                IDictionary<string, object> dic2 = ddfi.Send(tran, paras);
            }
            #endregion
            return "1";
        }




        /// <summary>
        /// 执行预收款收款
        /// 设定输入下列键值对的其中一项或几项值
        /// 键="ACCOUNT_ID" 值="账户ID" 必填
        /// 键="BUSINESS_TYPE_IN" 值="收款转入子账户类别ID" 必填
        /// 键="BALANCE" 值="收款金额" 必填 大于0
        /// 键="MODIFIER" 值="操作人" 必填
        /// 非设定的键将被忽略.
        /// 隐含条件：如果预存款子账户关联的预存款账户被停用或者删除，则不能收款.
        /// </summary>
        /// <param name="dicParam">参数型字典.</param>
        /// <param name="tran">数据库事物.</param>
        /// <returns>返回：更新结果1:成功执行</returns>
        public string DoGathering(DbTransaction tran, IDictionary<string, string> dicParam)
        {

            // 用其他语言语法变通.
            IDictionary<string, string> dic;
            // balance_in stays 0 when the receiving sub-account is created in this call;
            // control_id then holds the value used to create it.
            string balance_id_in;
            string dlr_id = "";
            double balance_in = 0;
            double amount = 0;
            //操作账户ID账户类型的UPDATE_CONTROL_ID暂存
            string control_id = "";

            // 检查必填参数
            StringBuilder stbErrMsg = new StringBuilder();
            if (!dicParam.ContainsKey("ACCOUNT_ID") || string.IsNullOrEmpty(dicParam["ACCOUNT_ID"]))
            {   //账户ID
                stbErrMsg.Append("账户ID[ACCOUNT_ID]不能为空;");
                stbErrMsg.Append("$");
            }
            if (!dicParam.ContainsKey("BUSINESS_TYPE_IN") || string.IsNullOrEmpty(dicParam["BUSINESS_TYPE_IN"]))
            {   //收款转入子账户类别ID
                stbErrMsg.Append("收款子账户类别[BUSINESS_TYPE_IN]不能为空;");
                stbErrMsg.Append("$");
            }
            if (!dicParam.ContainsKey("BALANCE") || string.IsNullOrEmpty(dicParam["BALANCE"]))
            {   //收款金额
                stbErrMsg.Append("收款金额[BALANCE]不能为空;");
                stbErrMsg.Append("$");
            }
            if (!dicParam.ContainsKey("MODIFIER") || string.IsNullOrEmpty(dicParam["MODIFIER"]))
            {   //操作人
                stbErrMsg.Append("操作人[MODIFIER]不能为空;");
                stbErrMsg.Append("$");
            }
            if (stbErrMsg.Length > 0)
            {
                throw new DataAccessException(stbErrMsg.ToString());
            }

            // 检查必填业务参数
            stbErrMsg = new StringBuilder();
            if (!StringHelper.IsDouble(dicParam["BALANCE"]))
            {
                stbErrMsg.Append("收款金额须是数字;");
                stbErrMsg.Append("$");
            }
            else
            {
                amount = Convert.ToDouble(dicParam["BALANCE"]);
                if (amount <= 0)
                {
                    stbErrMsg.Append("收款金额须大于0.");
                    stbErrMsg.Append("$");
                }
            }
            if (stbErrMsg.Length > 0)
            {
                throw new DataAccessException(stbErrMsg.ToString());
            }

            //检查账户是否可用.
            dic = new Dictionary<string, string>();
            dic = ObjectExtentions.DicConstruct(dicParam);
            dic["ACCOUNT_ID"] = dicParam["ACCOUNT_ID"];
            // The account is read in any state so stopped and deleted accounts get distinct
            // messages before anything is written.
            DataTable dt = QueryCollectAccount(tran, dic);
            if (dt.Rows.Count == 0)
            {
                throw new DataAccessException("预收款账户不存在.");
            }
            string status = dt.Rows[0]["IS_ENABLE"].ToString();
            dlr_id = dt.Rows[0]["DLR_ID"].ToString();
            //账户不可用.
            if (status.Equals("0"))
            {
                throw new DataAccessException("预收款账户已停用,不能收款.");
            }
            //账户不可用.
            if (status.Equals("2"))
            {
                throw new DataAccessException("预收款账户已删除,不能收款.");
            }


            //检查转入的子账户状态和余额
            dic = new Dictionary<string, string>();
            dic = ObjectExtentions.DicConstruct(dicParam);
            dic["ACCOUNT_ID"] = dicParam["ACCOUNT_ID"];
            dic["BUSINESS_TYPE"] = dicParam["BUSINESS_TYPE_IN"];
            dic["IS_ENABLE"] = "1"; //状态可用
            // Only enabled receiving sub-accounts are searched first; the newest match is used.
            DataTable dt_chg_in = QueryCollectBalance(tran, dic);
            if (dt_chg_in.Rows.Count > 0)
            {
                balance_id_in = dt_chg_in.Rows[0]["BALANCE_ID"].ToString();
                balance_in = Convert.ToDouble(dt_chg_in.Rows[0]["ACCOUNT_BALANCE"].ToString());
                // The captured control id must match at the balance update below.
                control_id = dt_chg_in.Rows[0]["UPDATE_CONTROL_ID"].ToString();
            }
            else
            {
                //检查是不是存在的状态为0的记录.
                dic["IS_ENABLE"] = "0"; //状态停用
                // No enabled sub-account: a stopped one of this type blocks the gathering rather
                // than a second one being created.
                DataTable dt_chg_in_dis = QueryCollectBalance(tran, dic);
                if (dt_chg_in_dis.Rows.Count > 0)
                {
                    //记录已存在，但是停用
                    throw new DataAccessException("收款子账户已停用,不能收款.");
                }

                // A new control id is generated and stored by AddCollectBalance, and the same
                // value is used at the balance update below, so that update matches the row just
                // inserted without another read.
                control_id = StringHelper.GetGUID();

                //添加一个新账户
                dic = new Dictionary<string, string>();
                dic = ObjectExtentions.DicConstruct(dicParam);
                dic["ACCOUNT_ID"] = dicParam["ACCOUNT_ID"];
                dic["BUSINESS_TYPE"] = dicParam["BUSINESS_TYPE_IN"];
                dic["DLR_ID"] = dlr_id;
                dic["CREATOR"] = dicParam["MODIFIER"];
                // The new sub-account takes the account's dealer, read above, and the operator as
                // creator.
                dic["UPDATE_CONTROL_ID"] = control_id;
                balance_id_in = AddCollectBalance(tran, dic);
                balance_in = 0;
            }

            //更新转入账户余额
            dic = new Dictionary<string, string>();
            dic = ObjectExtentions.DicConstruct(dicParam);
            dic["BALANCE_ID"] = balance_id_in; //转入账户子账户ID
            dic["ACCOUNT_BALANCE"] = amount.ToString(); //加上转账金额
            dic["MODIFIER"] = dicParam["MODIFIER"]; //操作人
            dic["UPDATE_CONTROL_ID"] = control_id;
            // Adds the positive amount; the sub-account must be in state '1', which holds for both
            // found and created rows.
            UpdateCollectBalanceAccountBalance(tran, dic);

            //更新收支明细-至转入账户
            dic = new Dictionary<string, string>();
            dic = ObjectExtentions.DicConstruct(dicParam);
            dic["BALANCE_ID"] = balance_id_in; // 子账户ID
            dic["ACCOUNT_ID"] = dicParam["ACCOUNT_ID"];  // 账户ID
            dic["SUMMARY"] = "收预存款";  // 摘要
            dic["BUSINESS_TYPE"] = dicParam["BUSINESS_TYPE_IN"];  // 业务类别
            dic["CHANGE_AMOUNT"] = amount.ToString();  // 发生金额
            // Example: an existing balance of 200 and an amount of 500 give BALNACE_AMOUNT 700; a
            // created sub-account gives 500.
            dic["BALNACE_AMOUNT"] = (amount + balance_in).ToString();  // 余额
            // BILL_CODE is fixed text here, COLLECT_TYPE '1' shows the row as GATHERING_AMOUNT in
            // QueryCollectDetial, and COLLECT_USE is "0".
            dic["BILL_CODE"] = "业务单据编号";  // 业务单据编号
            dic["COLLECT_TYPE"] = "1";  // 类型
            dic["COLLECT_USE"] = "0";  // 用途
            dic["CHANGE_DATE"] = DateTime.Now.ToString();  // 发生日期
            dic["CREATOR"] = dicParam["MODIFIER"];  // 创建人
            this.AddCollectDetial(tran, dic);

            //更新账户余额
            dic = new Dictionary<string, string>();
            dic = ObjectExtentions.DicConstruct(dicParam);
            dic["ACCOUNT_ID"] = dicParam["ACCOUNT_ID"]; //账户ID
            // The account's control id is read just before the update so the match uses the
            // current value.
            string control_id_2 = QueryCollectAccountControlID(tran, dic);
            dic["ACCOUNT_BALANCE"] = amount.ToString();
            dic["MODIFIER"] = dicParam["MODIFIER"]; //操作人
            dic["UPDATE_CONTROL_ID"] = control_id_2;
            // The account balance rises by the same amount as the sub-account.
            UpdateCollectAccountBalance(tran, dic);
            return "1";
        }

        /// <summary>
        /// 删除:账户预存款客户关联关系
        /// 入参：设定输入下列键值对的所有有效值.
        /// 键="CUST_ID" 值="客户编码"
        /// 键="MODIFIER" 值="操作人"
        /// 键="UPDATE_CONTROL_ID" 值="并发控制字段"
        /// 非设定的键将被忽略.
        /// 
        /// 将该客户编码对应的可用关联关系状态置为0停用.
        /// </summary>
        /// <param name="dicParam">参数型字典.</param>
        /// <param name="tran">数据库事物.</param>
        /// <returns>返回：更新结果1:成功执行</returns>
        public string DeleteCollectCust(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The target status "0" is written into the caller's dictionary before validation.
            dicParam["IS_ENABLE"] = "0";
            // 检查必填参数
            StringBuilder stbErrMsg = new StringBuilder();
            // CUST_ID, UPDATE_CONTROL_ID and MODIFIER are required; the UPDATE matches the
            // customer's enabled link by CUST_ID and control id, not by CUST_ACCOUNT_ID.
            if (!dicParam.ContainsKey("CUST_ID") || string.IsNullOrEmpty(dicParam["CUST_ID"]))
            {   //客户编码
                stbErrMsg.Append("客户编码[CUST_ID]不能为空;");
                stbErrMsg.Append("$");
            }
            if (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {   //并发控制字段
                stbErrMsg.Append("并发控制字段[UPDATE_CONTROL_ID]不能为空;");
                stbErrMsg.Append("$");
            }
            if (!dicParam.ContainsKey("MODIFIER") || string.IsNullOrEmpty(dicParam["MODIFIER"]))
            {   //操作人
                stbErrMsg.Append("操作人[MODIFIER]不能为空;");
                stbErrMsg.Append("$");
            }
            if (stbErrMsg.Length > 0)
            {
                throw new DataAccessException(stbErrMsg.ToString());
            }

            // 数据写入
            int int_chg_num = SqlQueryParser.Update
            (
                @"UPDATE T_FI_BU_COLLECT_CUST
                 SET IS_ENABLE         = @IS_ENABLE /*是否可用*/,
                     LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/,
                     MODIFIER          = @MODIFIER /*最后更新人*/,
                     UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
               WHERE 1 = 1
                 AND IS_ENABLE = 1
                 AND CUST_ID = @CUST_ID
                 AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID"
                , dicParam, tran
                , "IS_ENABLE", "MODIFIER", "CUST_ID", "UPDATE_CONTROL_ID"
            ); //修改SQL执行

            // 检查是否发生并发异常
            if (int_chg_num <= 0)
            {
                // Zero rows means the customer has no enabled link or the control id is stale.
                throw new ConcurrencyException();
            }
            return "1";
        }
        #endregion


    }
}
