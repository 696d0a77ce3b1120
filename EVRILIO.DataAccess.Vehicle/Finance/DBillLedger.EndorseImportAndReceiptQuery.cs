/*
 * Handles bank-bill data: recording an endorsement of a bill, filling an endorsement entry grid
 * from bill numbers, searching bills with their receipts, editing or disabling receipt records,
 * and totaling an endorsement along with its state change and follow-on posting. The write methods
 * take the caller's DbTransaction and pass it to each statement they run themselves, so nothing is
 * committed here. GetBillInfo and QueryBillReceipt query without a transaction. Receipt and
 * endorsement updates use UPDATE_CONTROL_ID: an update matches the value the caller read and
 * replaces it with SYS_GUID(), so a stale copy updates zero rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Linq;
using System.Text;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Finance
{
	public partial class DBillLedger
	{


        /// <summary>
        ///  背书
        /// </summary>
        public int EndorseImport(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The three required inputs are checked before any database access, so a missing
            // endorsee, date or reason fails without touching tran. BILL_NO is not checked and is
            // read directly below, so a missing BILL_NO key throws KeyNotFoundException.
            if (!dicParam.ContainsKey("ENDORSER") || string.IsNullOrEmpty(dicParam["ENDORSER"]))
            {
                throw new DataAccessException("被背书人为空");
            }
            
            if (!dicParam.ContainsKey("ENDORSEMENT_DATE") || string.IsNullOrEmpty(dicParam["ENDORSEMENT_DATE"]))
            {
                throw new DataAccessException("背书日期为空");
            }

            DateTime dt;
            // TryParse only proves that .NET can read the text. The original string, not dt, goes
            // into the INSERT, where TO_DATE applies the 'YYYY-MM-DD' mask, so callers must send
            // the date in that form.
            bool b= DateTime.TryParse( dicParam["ENDORSEMENT_DATE"],out dt);
            if (!b)
            {
                throw new DataAccessException("背书日期不符合日期格式！");
            }
            
            if (!dicParam.ContainsKey("ENDORSEMENT_REASON") || string.IsNullOrEmpty(dicParam["ENDORSEMENT_REASON"]))
            {
                throw new DataAccessException("背书原因为空");
            }
            SqlQueryParser queryParser = new SqlQueryParser();
            
            string sql = "";

            // The reason picks where the bill's DLR_ID is looked up. "背书退票" checks the dealer
            // organization table and its SAP_DLR_ID; any other reason checks t_fi_nondlr and
            // SAP_ORGID. Both count only enabled rows.
            if (dicParam["ENDORSEMENT_REASON"] == "背书退票")
            {
                sql = @"SELECT B.SAP_DLR_ID as SAP_ID,A.BILL_INFO_ID
                                   FROM T_FI_BILL_INFO A, T_MDM_ORG_DLR B
                                   WHERE B.IS_ENABLE='1' AND A.DLR_ID=B.DLR_ID ";
            }
            else
            {
                sql = @"SELECT B.SAP_ORGID as SAP_ID,A.BILL_INFO_ID
                                   FROM T_FI_BILL_INFO A, t_fi_nondlr B
                                   WHERE B.IS_ENABLE='1' AND A.DLR_ID=B.DLR_ID  ";
            }

            queryParser.Clear();
            queryParser.Sql(sql);
            // With the join, a returned row proves that the bill number exists and that its party
            // has an enabled record of the chosen kind.
            queryParser.Sql("BILL_NO", "   AND A.BILL_NO =@BILL_NO ", DbDataType.VARCHAR2);


            IDictionary<string, string> dicParam1 = new Dictionary<string, string>();
            dicParam1["BILL_NO"] = dicParam["BILL_NO"].ToString();
            DataTable dt1 = queryParser.Query(dicParam1, tran);
            // No row means either the bill number is unknown or its party has no enabled record.
            // Both cases give the same missing-SAP-number message, and nothing has been written
            // yet.
            if ((null == dt1) || (dt1.Rows.Count <= 0))
            {
                throw new DataAccessException("'" + dicParam["BILL_NO"].ToString() + "'的SAP客户号为空，请维护。");
            }


            // The endorsement id comes from SYS_GUID(). BILL_INFO_ID is bound from dicParam, not
            // from the looked-up row, and USER_ID fills both CREATOR and MODIFIER.
            String sqlInsert = @"   INSERT INTO T_FI_ENDORSEMENT /*票据背书单*/
                                (BILL_ENDORSEMENT_ID,
                                 BILL_INFO_ID,
                                 ENDORSEMENT_REASON,
                                 ENDORSER,
                                 ENDORSEMENT_DATE,
                                 CERTIFICATE_NO,
                                 CERTIFICATE_YEAR,
                                 ARCHIVE_FLAG,
                                 CREATOR,
                                 MODIFIER
                                 )
                              VALUES
                                (SYS_GUID(), /*BILL_ENDORSEMENT_ID:票据背书ID*/
                                 @BILL_INFO_ID, /*BILL_INFO_ID:票据ID*/
                                 @ENDORSEMENT_REASON, /*ENDORSEMENT_REASON:背书原因*/
                                 @ENDORSER, /*ENDORSER:被背书人*/
                                 TO_DATE(@ENDORSEMENT_DATE, 'YYYY-MM-DD'), /*ENDORSEMENT_DATE:背书日期*/
                                 @CERTIFICATE_NO, /*CERTIFICATE_NO:会计凭证号*/
                                 @CERTIFICATE_YEAR, /*CERTIFICATE_YEAR:凭证年份*/
                                 @ARCHIVE_FLAG, /*ARCHIVE_FLAG:归档标识*/
                                 @USER_ID, /*CREATOR:创建人*/
                                 @USER_ID /*MODIFIER:最后更新人员*/
                                 )";

            // The row count of this INSERT is the method's return value; the status update and
            // delete below do not affect it.
            int result = SqlQueryParser.Update(sqlInsert, dicParam, tran, new[] { "BILL_INFO_ID", "ENDORSEMENT_REASON",  "ENDORSER",  "ENDORSEMENT_DATE",  "CERTIFICATE_NO",  "CERTIFICATE_YEAR",  "ARCHIVE_FLAG", "USER_ID" });

 
            // Sets state 530006 on every bill row with this number, before the row is deleted.
            string sqlUpdate = "UPDATE T_FI_BILL_INFO I SET I.BILL_STATE='530006' WHERE I.BILL_NO=@BILL_NO";

            SqlQueryParser.Update(sqlUpdate, dicParam, tran, new[] { "BILL_NO" });

            //背书一次后直接删除
            IDictionary<string, string> dicParam2 = new Dictionary<string, string>();
            // The id comes from the lookup result read earlier, because the bill row is deleted
            // next. If the lookup matched several rows, only the first is used.
            dicParam2["BILL_INFO_ID"] = dt1.Rows[0]["BILL_INFO_ID"].ToString();

            string sqlDelete = @"DELETE T_FI_BILL_INFO T WHERE  T.BILL_INFO_ID=@BILL_INFO_ID  ";

            // Runs last, so the insert and status update above still see the bill row. All three
            // writes stay in tran until the caller commits.
            SqlQueryParser.Update(sqlDelete, dicParam2, tran, new[] { "BILL_INFO_ID" });
            return result;
        }

        /// <summary>
        /// 用于背书输入界面，根据输入票据号填充界面。
        /// </summary>
        public void GetBillInfo(DataTable dt)
        {
            // Records which columns the caller's table had before any are added. Values in these
            // columns are never overwritten, so entered fields survive; only columns that come
            // from the query alone are filled.
            IDictionary<string, int> columnOriginalColumn = new Dictionary<string, int>();
            foreach (DataColumn column in dt.Columns)
            {
              columnOriginalColumn[column.ColumnName] = 0;
            }

            // Accepts only enabled bills that have no receipt and no discount row at all, whether
            // enabled or not, and whose enabled endorsement is absent or not yet totaled. A bill
            // with several enabled untotaled endorsements yields several rows.
            string sqlFormat = @"SELECT 
                   F.BILL_INFO_ID, /*票据*/
                   T.BILL_ENDORSEMENT_ID, /*背书ID*/
                   T.UPDATE_CONTROL_ID, /*并发ID*/
                   F.BILL_STATE, /*状态*/
                   F.IS_ELECTRO, /*票据形式*/
       
                   F.PV_COMP_CODE, /*工司代码*/
      
                   F.BILL_NO, /*票据号码*/
                   TO_CHAR(F.BILL_OPEN_DATE, 'YYYY-MM-DD') AS BILL_OPEN_DATE, /*出票日期*/
                   F.AMOUNT,
                   TO_CHAR(F.BILL_DUE_DATE, 'YYYY-MM-DD') BILL_DUE_DATE, /*到期日期*/
                   -- to_char(  F.AMOUNT  ,'999,999,999,999,999,999,999,999.00')  as AMOUNT, /*金额*/
                   F.DLR_ID, /*专营店ID*/
     
                   TO_CHAR(F.SIGN_DATE, 'YYYY-MM-DD') AS SIGN_DATE, /*签收日期*/
                   F.BILL_OPEN_BANK, /*出票银行*/
                   F.SEND_FLAG, /*发送标记*/
     
                   T.ENDORSER, /*被被书人*/
                   F.DLR_ACCOUNT_CODE, /*专营店帐户*/
     
                   TO_CHAR(T.ENDORSEMENT_DATE, 'YYYY-MM-DD') ENDORSEMENT_DATE_CN, /*背书日期*/
                   T.ENDORSEMENT_DATE,
                   T.ENDORSEMENT_REASON, /*背书原因*/
                   T.CERTIFICATE_NO, /*会计凭证号*/
                   T.TOTAL_NO, /*汇总单号*/
     
                   F.MODEL_NAME,
       
                   F.PRE_SAP_DLR_ID, /*SAP*/
                   T.CERTIFICATE_YEAR /*凭证年份*/,
     
                   BILL_HOLD_BANK,
                   BILL_HOLD_ACCOUNT
              FROM T_FI_BILL_INFO F
              LEFT JOIN T_FI_ENDORSEMENT T
                ON F.BILL_INFO_ID = T.BILL_INFO_ID
               AND T.IS_ENABLE = '1'
             WHERE 1 = 1
               AND F.IS_ENABLE = 1
               AND NOT EXISTS
             (SELECT 1 FROM T_FI_RECEIPT S WHERE S.BILL_INFO_ID = F.BILL_INFO_ID) /*收款*/
               AND NOT EXISTS
             (SELECT 1 FROM T_FI_DISCOUNT N WHERE N.BILL_INFO_ID = F.BILL_INFO_ID) /**/

               AND (T.BILL_ENDORSEMENT_ID IS NULL OR
                   (T.BILL_ENDORSEMENT_ID IS NOT NULL AND T.TOTAL_NO IS NULL))
            ";

            SqlQueryParser parser = new SqlQueryParser();
            IDictionary<string, string> dicParam = new Dictionary<string, string>();
            // Each row is looked up by its own BILL_NO. The same parser and parameter dictionary
            // are cleared and reused for every row, and no transaction is passed.
            foreach (DataRow dr in dt.Rows)
            {
                parser.Clear();
                parser.Sql(sqlFormat);
                parser.Condition("BILL_NO", " AND F.BILL_NO=@BILL_NO", DbDataType.VARCHAR2);
                // A DBNull BILL_NO becomes an empty string through ToString.
                dicParam["BILL_NO"] = dr["BILL_NO"].ToString();
                DataTable dtResult = parser.Query(dicParam);
                // One unmatched bill number stops the whole fill with a general Exception. Rows
                // handled before it have already been changed in place.
                if ((null == dtResult) || (0 == dtResult.Rows.Count))
                {
                    throw new Exception(string.Format("票据号“{0}”不存在或不符合登记条件，请检查！", dicParam["BILL_NO"]));
                }
                // Columns are added by name only, so they get the default string type and values
                // such as AMOUNT are stored as strings. Columns added while handling the first row
                // exist for every later row.
                foreach (DataColumn column in dtResult.Columns)
                {
                    if (!dt.Columns.Contains(column.ColumnName))
                    {
                        dt.Columns.Add(column.ColumnName);
                    }
                  
                    if (!columnOriginalColumn.ContainsKey(column.ColumnName))
                    {
                        // Only the first result row is copied, so when several endorsements match,
                        // the row the database returns first wins.
                        dr[column.ColumnName] = dtResult.Rows[0][column.ColumnName];
                    }
                }

            }
        }


		/// <summary>
		/// 查询收款信息
		/// </summary>
		/// <param name="dicData">查询参数</param>
		/// <returns>收款信息</returns>
        public DataTable QueryBillReceipt(IDictionary<string, string> dicData)
		{
			// The SELECT is built by appending fragments in order: fixed joins first, then
			// optional filters driven by dicData keys, then ORDER BY last.
			SqlQueryParser dbHelper = new SqlQueryParser();
			// Receipts are left-joined, so bills without an enabled receipt still appear with
			// empty receipt fields. Oracle assigns ROWNUM before ORDER BY, so ROWNO follows fetch
			// order, not due-date order. AMOUNT comes back as text: 1234.5 becomes 1,234.50 and
			// 0.5 becomes 0.50 because of the 990 ending, padded with leading spaces.
			dbHelper.Sql(@"SELECT 0                   AS IS_SELECTED,
                           ROWNUM              AS ROWNO, /*行号*/
                           A.UPDATE_CONTROL_ID AS UPDATE_CONTROL_ID /*并发控制字段*/,
                           A.BILL_RECEIPT_ID   AS BILL_RECEIPT_ID /*票据收款登记单ID*/,
                           A.TOTAL_NO          AS TOTAL_NO /*汇总单号*/,
                           B.BILL_INFO_ID      AS BILL_INFO_ID /*票据ID*/,
                           A.BANK_SERIAL_NO    AS BANK_SERIAL_NO /*银行流水号*/,
                           B.PV_COMP_CODE      AS PV_COMP_CODE /*所属公司代码*/,
                           B.BILL_STATE        AS BILL_STATE /*票据状态*/,
                           B.BILL_NO           AS BILL_NO /*票据号码*/,
                           B.IS_ELECTRO        AS IS_ELECTRO /*区分电子票（1）据和纸票（0）*/,
                           B.BILL_STATE        AS BILL_STATE /*票据状态*/,
                           B.BILL_OPEN_BANK    AS BILL_OPEN_BANK /*出票人银行名称*/,
                           B.SEND_FLAG         AS SEND_FLAG /*发送标记*/,
                           B.DLR_ID            AS DLR_ID /*专营店ID*/,
                           C.DLR_SHORT_NAME    AS DLR_SHORT_NAME,
                           E.DLR_ACCOUNT_NAME  AS DLR_ACCOUNT_NAME,
       
                          A.GATHERING_DATE AS GATHERING_DATE /*收款日期*/,
                           TO_CHAR(B.SIGN_DATE, 'YYYY-MM-DD') AS SIGN_DATE /*签收日期*/,
                           TO_CHAR(B.BILL_OPEN_DATE, 'YYYY-MM-DD') AS BILL_OPEN_DATE /*出票日*/,
                           TO_CHAR(B.BILL_DUE_DATE, 'YYYY-MM-DD') AS BILL_DUE_DATE /*到期日*/,
       
                           DECODE(A.TOTAL_NO, NULL, '未汇总', '已汇总') COLLECT_SATE,
                           DECODE(B.SEND_FLAG, NULL, '未发送', '已发送') SEND_FLAG_CN,
       
                         to_char(  NVL(B.AMOUNT, 0),   '999,999,999,999,999,999,999,990.00')  AS AMOUNT /*金额*/,
       
                           (SELECT LV.LOOKUP_VALUE_NAME
                              FROM T_CYVATRA_LOOKUP_VALUE LV
                             WHERE LV.LOOKUP_TYPE_CODE = 'VE0158'
                               AND LV.LOOKUP_VALUE_CODE = B.BILL_STATE) AS BILL_STATE_CN,
                           (SELECT LV.LOOKUP_VALUE_NAME
                              FROM T_CYVATRA_LOOKUP_VALUE LV
                             WHERE LV.LOOKUP_TYPE_CODE = 'VE0143'
                               AND LV.LOOKUP_VALUE_CODE = B.IS_ELECTRO) ELECTRO
                          ,BILL_HOLD_BANK,BILL_HOLD_ACCOUNT
                      FROM T_FI_BILL_INFO B
                      LEFT JOIN T_FI_RECEIPT A
                        ON A.BILL_INFO_ID = B.BILL_INFO_ID
                       AND A.IS_ENABLE = '1'
                      LEFT JOIN V_VORG_ORGANIZATION_ALL C
                        ON C.DLR_ID = B.DLR_ID         
                      LEFT JOIN T_VE_DB_DLR_ACCOUNT E
                        ON E.DLR_ACCOUNT_CODE = B.DLR_ACCOUNT_CODE
                       AND E.MODEL_NAME = 'VE'
                       AND E.IS_ENABLE = '1'
                     WHERE B.IS_ENABLE = '1'
                        "); 

			// Only "1" and "0" filter; any other value adds nothing. Because A is left-joined, "0"
			// also returns bills with no enabled receipt, since their TOTAL_NO is null.
			if (dicData.ContainsKey("IS_COLLECTED"))//是否已汇总
			{
				if (dicData["IS_COLLECTED"] == "1")
					dbHelper.Sql(" AND A.TOTAL_NO IS NOT NULL");
				else if (dicData["IS_COLLECTED"] == "0")
					dbHelper.Sql(" AND A.TOTAL_NO IS NULL");
			}

			if (dicData.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicData["DLR_ID"]))//专营店ID
			{
				dbHelper.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID"], "B.DLR_ID", 600));
			}

			if (dicData.ContainsKey("IS_ELECTRO") && !string.IsNullOrEmpty(dicData["IS_ELECTRO"]))//票据形式
			{
				// A comma-separated list becomes an IN list. Single quotes are stripped, then each
				// comma becomes "','", so "0,1" gives AND B.IS_ELECTRO IN ('0','1').
				dbHelper.Sql(string.Format("AND B.IS_ELECTRO IN ('{0}')", dicData["IS_ELECTRO"].Replace("'", "").Replace(",", "','")));
			}
			if (dicData.ContainsKey("BILL_STATE") && !string.IsNullOrEmpty(dicData["BILL_STATE"]))//票据状态
			{
				// Built the same way as IS_ELECTRO. A space after a comma stays inside the next
				// quoted value, so it would not match a code without that space.
				dbHelper.Sql(string.Format("AND B.BILL_STATE IN ('{0}')", dicData["BILL_STATE"].Replace("'", "").Replace(",", "','")));
			}
			// The endorsement and discount filters look only at enabled rows. Values other than
			// "0" or "1" add no condition.
			if (dicData.ContainsKey("IS_ENDORSEMENT"))//是否已背书。
			{
				if (dicData["IS_ENDORSEMENT"] == "0")
				{
                    dbHelper.Sql(@"AND NOT EXISTS (SELECT 1
                          FROM T_FI_ENDORSEMENT T
                         WHERE T.BILL_INFO_ID = B.BILL_INFO_ID
                           AND T.IS_ENABLE = '1')");
				}
				else if (dicData["IS_ENDORSEMENT"] == "1")
				{
                    dbHelper.Sql(@"AND EXISTS (SELECT 1
                          FROM T_FI_ENDORSEMENT T
                         WHERE T.BILL_INFO_ID = B.BILL_INFO_ID
                           AND T.IS_ENABLE = '1')");
				}
			}
			if (dicData.ContainsKey("IS_DISCOUNT"))//是否已贴现。
			{
				if (dicData["IS_DISCOUNT"] == "0")
				{
                    dbHelper.Sql(@"AND NOT EXISTS (SELECT 1
                              FROM T_FI_DISCOUNT T
                             WHERE T.BILL_INFO_ID = B.BILL_INFO_ID
                               AND T.IS_ENABLE = '1')");
				}
				else if (dicData["IS_DISCOUNT"] == "1")
				{
					dbHelper.Sql(@"AND  EXISTS (SELECT 1
                              FROM T_FI_DISCOUNT T
                             WHERE T.BILL_INFO_ID = B.BILL_INFO_ID
                               AND T.IS_ENABLE = '1')");
				}
			}
			// These LIKE conditions match anywhere in the column, so a BILL_NO of "123" matches
			// "A12345".
			dbHelper.Condition("BILL_NO", "AND B.BILL_NO LIKE '%' || @BILL_NO || '%'", DbDataType.VARCHAR2);//票据号码
			dbHelper.Condition("BILL_HOLD_BANK", "AND B.BILL_HOLD_BANK LIKE '%' || @BILL_HOLD_BANK || '%'", DbDataType.VARCHAR2);//收款银行
			dbHelper.Condition("BILL_HOLD_ACCOUNT", "AND B.BILL_HOLD_ACCOUNT LIKE '%' || @BILL_HOLD_ACCOUNT || '%'", DbDataType.VARCHAR2);//收款银行账号
            dbHelper.Condition("BILL_OPEN_BANK", "AND B.BILL_OPEN_BANK LIKE '%' || @BILL_OPEN_BANK || '%'", DbDataType.VARCHAR2);//出票人银行

            // The amount limits are bound as VARCHAR2 and compared with B.AMOUNT, which relies on
            // the database's implicit conversion.
            dbHelper.Condition("AMOUNT_MIN", " AND B.AMOUNT >= @AMOUNT_MIN", DbDataType.VARCHAR2);
            dbHelper.Condition("AMOUNT_MAX", " AND B.AMOUNT <= @AMOUNT_MAX", DbDataType.VARCHAR2);

			dbHelper.Condition("BILL_DUE_DATE_MIN", "and B.BILL_DUE_DATE >= TO_DATE(@BILL_DUE_DATE_MIN,'YYYY-MM-DD')", DbDataType.VARCHAR2);//到期日期
			// Upper date limits use "< date + 1" so the whole last day is included. A maximum of
			// day D keeps any time before midnight at the start of the next day, while ">= min"
			// starts at midnight of the minimum day.
			dbHelper.Condition("BILL_DUE_DATE_MAX", "and B.BILL_DUE_DATE < TO_DATE(@BILL_DUE_DATE_MAX,'YYYY-MM-DD')+1", DbDataType.VARCHAR2);
			dbHelper.Condition("SIGN_DATE_MIN", "AND B.SIGN_DATE >= TO_DATE(@SIGN_DATE_MIN,'YYYY-MM-DD')", DbDataType.VARCHAR2);//签收日期
			dbHelper.Condition("SIGN_DATE_MAX", "AND B.SIGN_DATE < TO_DATE(@SIGN_DATE_MAX,'YYYY-MM-DD')+1", DbDataType.VARCHAR2);
			// Conditions on A's columns in WHERE drop bills with no enabled receipt, because their
			// A columns are null. The same holds for TOTAL_NO and ISTOTAL below.
			dbHelper.Condition("GATHERING_DATE_MIN", "AND A.GATHERING_DATE >= TO_DATE(@GATHERING_DATE_MIN,'YYYY-MM-DD')", DbDataType.VARCHAR2);//收款日期
			dbHelper.Condition("GATHERING_DATE_MAX", "AND A.GATHERING_DATE < TO_DATE(@GATHERING_DATE_MAX,'YYYY-MM-DD') + 1", DbDataType.VARCHAR2);
			dbHelper.Condition("TOTAL_NO", "AND A.TOTAL_NO LIKE '%' || @TOTAL_NO || '%'", DbDataType.VARCHAR2);//汇总单号
            // Any non-empty ISTOTAL value, not only "1", requires both the gathering date and the
            // bank serial number to be filled.
            if (dicData.ContainsKey("ISTOTAL") && !string.IsNullOrEmpty(dicData["ISTOTAL"]))//汇总票据
            {
                dbHelper.Sql(" AND A.GATHERING_DATE IS NOT NULL AND A.BANK_SERIAL_NO IS NOT NULL ");
            }
			dbHelper.Sql("PV_COMP_CODE", "      AND B.PV_COMP_CODE = @PV_COMP_CODE/*公司代码*/", DbDataType.VARCHAR2);
            // Must stay the last append, because each fragment is added to the end of the SQL
            // text.
            dbHelper.Sql(" order by B.BILL_DUE_DATE");
			DataTable dt = dbHelper.Query(dicData);
			return dt;
		}

		/// <summary>
		/// 修改收票记录数据
		/// </summary>
		/// <param name="dicParam">参数</param>
		/// <param name="tran">事务</param>
		/// <returns>执行结果</returns>
		public string AlterDlrAmountRecort(DbTransaction tran, IDictionary<string, string> dicParam)
		{
			// The row changes only if UPDATE_CONTROL_ID still matches what the caller read, and a
			// new SYS_GUID() replaces it. It also sets IS_ENABLE to '1', so editing re-enables a
			// disabled receipt. GATHERING_DATE must match 'YYYY-MM-DD HH24:MI:SS', unlike the
			// date-only masks elsewhere.
			StringBuilder sqlUpdate = new StringBuilder();
			sqlUpdate.Append(@"UPDATE T_FI_RECEIPT A
                               SET A.IS_ENABLE         = '1' /*是否可用*/,
                                   A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/,
                                   A.MODIFIER          = @MODIFIER /*最后更新人员*/,
                                   A.LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/,
                                   A.GATHERING_DATE=TO_DATE(@GATHERING_DATE,'YYYY-MM-DD HH24:MI:SS')/*收款日期*/,
                                   A.BANK_SERIAL_NO=@BANK_SERIAL_NO/*银行流水号*/
                             WHERE 1 = 1
                               AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                               AND A.BILL_RECEIPT_ID = @BILL_RECEIPT_ID");
			int result = SqlQueryParser.Update(sqlUpdate.ToString(), dicParam, tran, new[] { "BILL_RECEIPT_ID", "UPDATE_CONTROL_ID", "MODIFIER", "GATHERING_DATE", "BANK_SERIAL_NO" });
			// Zero rows means the control id changed or the receipt id is unknown; both are
			// reported as ConcurrencyException.
			if (result == 0)
				   throw new ConcurrencyException();
			return string.Empty;
		}

		/// <summary>
		/// 删除收票记录数据
		/// </summary>
		/// <param name="dicParam">参数</param>
		/// <param name="tran">事务</param>
		/// <returns>执行结果</returns>
		public string DelDlrAmountRecort(DbTransaction tran, IDictionary<string, string> dicParam)
		{
			StringBuilder sqlUpdate = new StringBuilder();
			// Disables the receipt by setting IS_ENABLE to '0', under the same control-id match.
			// QueryBillReceipt joins only enabled receipts, so the bill then shows without this
			// receipt.
			sqlUpdate.Append(@"UPDATE T_FI_RECEIPT B
                               SET B.IS_ENABLE         = '0' /*是否可用*/,
                                   B.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/,
                                   B.MODIFIER          = @MODIFIER /*最后更新人员*/,
                                   B.LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/
                             WHERE 1 = 1
                               AND B.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                               AND B.BILL_RECEIPT_ID = @BILL_RECEIPT_ID");
			int result = SqlQueryParser.Update(sqlUpdate.ToString(), dicParam, tran, new[] { "BILL_RECEIPT_ID", "UPDATE_CONTROL_ID", "MODIFIER" });
			return string.Empty;
		}

        /// <summary>
        /// 汇总票据背书数据
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicData">参数</param>
        /// <returns>执行结果</returns>
        public IDictionary<string, object> TotalBillEndorsement(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Holds the success flag, message and endorsement id; every failure path throws
            // instead of returning a failure flag.
            IDictionary<string, object> dic = new Dictionary<string, object>();
            string totalNo = string.Empty;
            int result = 0;
            if (!dicData.ContainsKey("BILL_ENDORSEMENT_ID") || string.IsNullOrEmpty(dicData["BILL_ENDORSEMENT_ID"]))
            {
                throw new DataAccessException("票据背书ID为空");
            }

            if (!dicData.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicData["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("并发控制字段为空");
            }

            // When no TOTAL_NO is supplied, a new one is requested from DBHelper.GetOrderCode
            // using the dictionary DicConstruct builds from dicData, with DLR_ID set to
            // StaticConstant.MAIN_ID and the endorsement-total form type. The result is stored
            // back into dicData, so the caller's dictionary sees it. This runs before the USER_ID
            // check.
            if (!dicData.ContainsKey("TOTAL_NO") || string.IsNullOrEmpty(dicData["TOTAL_NO"]))
            {
                var pamramater = dicData.DicConstruct();
                pamramater["DLR_ID"] = StaticConstant.MAIN_ID;
                pamramater["FORM_TYPE_ID"] = OrderCodeType.背书汇总单号;
                dicData["TOTAL_NO"] = DBHelper.GetOrderCode(pamramater);
            }
            
            if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"]))
            {
                throw new DataAccessException("操作人为空");
            }
            SqlQueryParser queryParser = new SqlQueryParser();
            // The stored endorsement, not the caller's input, supplies the BILL_INFO_ID and reason
            // used in the rest of the method.
            queryParser.Sql(@"  SELECT A.BILL_ENDORSEMENT_ID ID,/*票据背书登记单ID*/
                                    A.BILL_INFO_ID,/*票据ID*/
                                    A.UPDATE_CONTROL_ID,/*并发控制字段*/
                                    A.TOTAL_NO,/*汇总单号*/
                                    A.ENDORSEMENT_REASON,/*背书原因*/
                                    A.ENDORSER,/*背书人*/
                                    A.DLR_ID /*背书专营店ID*/
                            FROM T_FI_ENDORSEMENT A WHERE 1=1 
                        ");
            queryParser.Sql("BILL_INFO_ID", @"              AND A.BILL_INFO_ID=@BILL_INFO_ID", DbDataType.VARCHAR2);
            queryParser.Sql("BILL_ENDORSEMENT_ID", @"              AND A.BILL_ENDORSEMENT_ID=@BILL_ENDORSEMENT_ID", DbDataType.VARCHAR2);
            DataTable dtBill =queryParser.Query(dicData,tran);
            // A missing endorsement throws before anything is written. Only the first row is used.
            if (dtBill == null || dtBill.Rows.Count <= 0)
            {
                throw new DataAccessException("查询票据背书失败");
            }

           
            if (dicData.ContainsKey("ENDORSEMENT_REASON"))
            {
                dicData.Remove("ENDORSEMENT_REASON");
            }
            dicData["BILL_INFO_ID"]=dtBill.Rows[0]["BILL_INFO_ID"].ToString();
            // The stored reason replaces any value the caller sent, so the branches below follow
            // what was recorded. It may be stored as text or as a code, and both forms are checked
            // below.
            dicData["ENDORSEMENT_REASON"] = dtBill.Rows[0]["ENDORSEMENT_REASON"].ToString();
            string endorser = dtBill.Rows[0]["ENDORSER"].ToString();
            // Catches an endorsement stored with no reason, because DBNull becomes an empty
            // string.
            if (!dicData.ContainsKey("ENDORSEMENT_REASON") || string.IsNullOrEmpty(dicData["ENDORSEMENT_REASON"]))
            {
                throw new DataAccessException("背书原因为空");
            }

            // The update succeeds only if the control id matches, the endorsement has no TOTAL_NO
            // yet and its SEND_FLAG is '0'. An already totaled or sent endorsement therefore fails
            // the same way as a stale one. Setting TOTAL_NO also removes it from GetBillInfo's
            // candidates.
            result = SqlQueryParser.Update(@"      UPDATE  T_FI_ENDORSEMENT A   /*单*/
                            SET  A.TOTAL_DATE=SYSDATE,  /*汇总日期*/
                            A.TOTAL_NO=@TOTAL_NO,  /*汇总单号*/             
                            A.MODIFIER=@USER_ID,  /*最后更新人员*/
                            A.LAST_UPDATED_DATE=SYSDATE,  /*最后更新时间*/             
                            A.UPDATE_CONTROL_ID=SYS_GUID()  /*并发控制字段*/
                           WHERE 1=1 AND A.BILL_ENDORSEMENT_ID=@BILL_ENDORSEMENT_ID
                            AND  A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID
                            AND  A.TOTAL_NO IS NULL
                            AND  A.SEND_FLAG ='0'", dicData, tran, new[] { "TOTAL_NO", "USER_ID", "BILL_ENDORSEMENT_ID", "UPDATE_CONTROL_ID" });
            // BILL_ENDORSEMENT_ID selects at most one row, so 0 is the expected failure count.
            if (result!=1)
            {
                throw new ConcurrencyException("汇总票据背书失败");
            }


            if (dicData.ContainsKey("BILL_STATE"))
            {
                dicData.Remove("BILL_STATE");
            }
            // BILL_STATE is replaced with the state GetBillState returns for endorsement totaling.
            // UpdateBillStatus receives all of dicData, including BILL_INFO_ID from the stored
            // endorsement.
            dicData["BILL_STATE"] = GetBillState("背书", "汇总");
            IDictionary<string, object> dictionary =UpdateBillStatus(tran,dicData);
            // UpdateBillStatus reports through its flag, which must read "1" after trimming.
            // Anything else throws, and the TOTAL_NO update stays uncommitted in tran.
            if (dictionary[MessageType.消息返回标记].ToString().Trim()!="1")
            {
                throw new DataAccessException("同步票据状态失败");
            }

            // The two checks are separate ifs. So an internal-company endorsement ("背书内部公司" or
            // "4") runs EndorsementCompOfBill and then also reaches the else branch below; only
            // return reasons skip it.
            if (dicData["ENDORSEMENT_REASON"].ToString().Trim() == "背书内部公司"||dicData["ENDORSEMENT_REASON"].ToString().Trim()=="4")
            {
                //背书内部公司
                if (!EndorsementCompOfBill(tran, dicData))
                {
                    throw new DataAccessException("背书内部公司失败");
                }
            }
            // Return endorsements ("背书退票" or "2") go through EndorsementRejectOfBill instead of
            // the InsertSAPS002 call.
            if (dicData["ENDORSEMENT_REASON"].ToString().Trim() == "背书退票"|| dicData["ENDORSEMENT_REASON"].ToString().Trim() == "2")
            {
                //背书退票
                if (!EndorsementRejectOfBill(tran, dicData))
                {
                    throw new DataAccessException("背书退票失败");
                }
            }
            else
            {
                IDictionary<string, string> dictionary2 = new Dictionary<string, string>();
                // The SAP record is keyed by the endorsement id, passed under the name
                // CASH_BILL_ID.
                dictionary2["CASH_BILL_ID"] = dicData["BILL_ENDORSEMENT_ID"];
                var sapInterface = new Common.Interface.DSAPInterface();
                 sapInterface.InsertSAPS002(tran, dictionary2);
            }

            // Reached only after every step above succeeds. Commit is left to the caller's
            // transaction.
            dic[MessageType.消息返回标记] = "1";
            dic[MessageType.用户提醒信息] = "汇总票据背书成功！";
            dic["BILL_ENDORSEMENT_ID"] = dicData["BILL_ENDORSEMENT_ID"];
            return dic;
        }
    }
}
