/*
 * Manages invoice-number stock and vehicle sale invoices through Oracle SQL run by SqlQueryParser,
 * with string dictionaries as parameters. A batch row in T_FI_BU_INVOICE covers a numeric range.
 * AddInvoiceInfo validates a range, rejects any overlap through IsInvoiceNoExist, then inserts the
 * batch and one T_FI_BU_INVOICE_D row per number, all inside the caller's transaction.
 * UpdateNextInvoiceNoForAll keeps a batch's NEXT_INVOICE_NO on an unused number, closes an
 * exhausted batch and activates the next one found by QueryMinInvoiceNo. Most updates match on
 * UPDATE_CONTROL_ID, renew it with SYS_GUID() and throw ConcurrencyException when no row changes,
 * so callers must pass the value they last read. The sale invoice methods create, number and
 * invalidate rows in T_FI_BU_CAR_SALE_INVOICE and copy the result onto the sale order detail.
 */
using System;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using EVRILIO.Tools;
using VELTALIX.TEC.Data.Data2;

namespace EVRILIO.DataAccess.Vehicle.Finance
{
	/// <summary>
	/// 发票
	/// </summary>
	public class DDLRInvoice
	{
        #region 发票批次信息表操作

        /// <summary>
        /// 根据发票明细信息ID查询对应的发票批次信息(发票明细表查询的途径)
        /// </summary>
        /// <param name="dicParam"></param>
        /// <param name="tran"></param>
        public DataTable QueryInvoiceMInfoByInvoiceNo(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The outer query returns the batch whose INVOICE_ID equals the one picked by the
            // subquery on the detail table. The subquery's WHERE clause is opened here and closed
            // two calls later, so these three Sql calls must stay in this order.
            SqlQueryParser sqlParser = new SqlQueryParser();

            sqlParser.Sql(@"SELECT INVOICE_ID /*发票信息ID*/,
                               BATCH_NO /*批次号*/,
                               REGISTER_DATE /*登记日期*/,
                               INVOICE_TYPE /*发票类型*/,
                               BEGIN_NO /*起始号*/,
                               END_NO /*终点号*/,
                               BATCH_STATE /*批次状态*/,
                               NEXT_INVOICE_NO AS NEXT_INVOICE_NO /*下一发票号*/,
                               IS_ENABLE /*是否可用*/,
                               CREATED_DATE /*创建时间*/,
                               CREATOR /*创建人*/,
                               LAST_UPDATED_DATE /*最后更新时间*/,
                               MODIFIER /*最后更新人*/,
                               SDP_USER_ID /*SDP用户ID*/,
                               SDP_ORG_ID /*SDP组织ID*/,
                               UPDATE_CONTROL_ID /*并发控制字段*/,
                               DLR_ID /*专营店ID*/
                          FROM T_FI_BU_INVOICE T
                         WHERE T.INVOICE_ID = (SELECT INVOICE_ID
                                                 FROM T_FI_BU_INVOICE_D WHERE 1=1
                        ");

            // INVOICE_D_ID is the per-detail GUID assigned by AddInvoiceDInfo, so this filter
            // narrows the subquery to the one detail the caller names.
            sqlParser.Sql("INVOICE_D_ID", " AND INVOICE_D_ID = @INVOICE_D_ID");

            // ROWNUM = 1 keeps the subquery to a single value, so the scalar comparison with
            // INVOICE_ID never sees several rows. The closing parenthesis ends the subquery opened
            // above.
            sqlParser.Sql(@"                          AND ROWNUM = 1)
                        ");

            // Runs in the caller's transaction. UpdateNextInvoiceNoForAll treats anything other
            // than exactly one row as an error.
            return sqlParser.Query(dicParam, tran);
        }

        /// <summary>
        /// 新增发票批次信息
        /// </summary>
        /// <param name="dicParam">参数</param>
        /// <param name="tran"></param>
        /// <returns>1-成功</returns>
        public string AddInvoiceInfo(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            //批次号
            string newBatchNo = DateTime.Now.Ticks.ToString();            
            // The tick count of the current local time becomes BATCH_NO. It is written back into
            // dicParam, so the batch row and every detail row below share it, and the caller's
            // dictionary changes as a side effect.
            dicParam["BATCH_NO"] = newBatchNo;
            // A new batch starts as registered ("0"). It is promoted below only when the dealer
            // has no batch of this type in normal use.
            dicParam["BATCH_STATE"] = "0";//已登记
            IDictionary<string, string> newParam = new Dictionary<string, string>();
            newParam = ObjectExtentions.DicConstruct(dicParam);
            // The probe asks for batches of this dealer and invoice type that are already in
            // normal use ("1").
            newParam["BATCH_STATE"] = "1";//正常使用          
            newParam["DLR_ID"] = dicParam["DLR_ID"];
            newParam["INVOICE_TYPE"] = dicParam["INVOICE_TYPE"];
            // Runs inside tran, so a batch added earlier in the same transaction is seen here.
            DataTable dtTemp = QueryInvoiceMInfo(tran, newParam);
            // With no active batch, the new one becomes active at once, so a dealer's first stock
            // of a type is usable immediately. Otherwise it waits as "0" until
            // UpdateNextInvoiceNoForAll activates it.
            if (dtTemp.Rows.Count == 0)
            {
                dicParam["BATCH_STATE"] = "1";//正常使用
            }
            
            #region 检查参数
            // Missing fields are collected into one message, each entry ending in "$", so the
            // caller sees every empty required field and not just the first.
            StringBuilder errorSB = new StringBuilder();
            if (!dicParam.ContainsKey("REGISTER_DATE") || string.IsNullOrEmpty(dicParam["REGISTER_DATE"]))
            {
                errorSB.Append("登记日期[REGISTER_DATE]不能为空;");
                errorSB.Append("$");
            }
            if (!dicParam.ContainsKey("INVOICE_TYPE") || string.IsNullOrEmpty(dicParam["INVOICE_TYPE"]))
            {
                errorSB.Append("发票类型[INVOICE_TYPE]不能为空;");
                errorSB.Append("$");
            }
            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                errorSB.Append("专营店ID[DLR_ID]不能为空;");
                errorSB.Append("$");
            }
            if (!dicParam.ContainsKey("BEGIN_NO") || string.IsNullOrEmpty(dicParam["BEGIN_NO"]))
            {
                errorSB.Append("起始号[BEGIN_NO]不能为空;");
                errorSB.Append("$");
            }
            if (!dicParam.ContainsKey("END_NO") || string.IsNullOrEmpty(dicParam["END_NO"]))
            {
                errorSB.Append("终止号[END_NO]不能为空;");
                errorSB.Append("$");
            }
            if (!dicParam.ContainsKey("CREATOR") || string.IsNullOrEmpty(dicParam["CREATOR"]))
            {
                errorSB.Append("创建人[CREATOR]不能为空;");
                errorSB.Append("$");
            }
            // Stops before any parsing when a field is missing, because the parse below reads
            // BEGIN_NO and END_NO through the indexer.
            if (errorSB.Length > 0)
            {
                throw new DataAccessException(errorSB.ToString());
            }
           
            // Both numbers must parse as long before they are compared. Leading zeros are dropped
            // by the parse, so each single invoice number is padded back to the width of BEGIN_NO.
            long beginNo = 0L;
            long endNo = 0L;
            // TryParse fails on text that is not an integer within long range, for example "12A"
            // or a 20-digit number.
            if (!long.TryParse(dicParam["BEGIN_NO"], out beginNo))
            {
                errorSB.Append("发票起始号[BEGIN_NO]只能为正整数;");
                errorSB.Append("$");
            }
            if (!long.TryParse(dicParam["END_NO"], out endNo))
            {
                errorSB.Append("发票终止号[END_NO]只能为正整数;");
                errorSB.Append("$");
            }
            // The range checks need both parsed values, so they run only after both parses
            // succeed.
            if (errorSB.Length > 0)
            {
                throw new DataAccessException(errorSB.ToString());
            }
            // Equal numbers are allowed and give a batch of one invoice.
            if (endNo < beginNo)
            {
                errorSB.Append("发票的终止号[END_NO]不能小于发票的起始号[BEGIN_NO];");
                errorSB.Append("$");
            }
            // The invoice count is endNo - beginNo + 1, so a limit of 100 means endNo may be at
            // most beginNo + 99. Begin 100 with end 199 passes (100 invoices); end 200 fails (101
            // invoices).
            if (endNo > beginNo + 99) //终止号不能大于起始号+99，true:>=101张
            {
                errorSB.Append("每批的发票数不能超过100张;");
                errorSB.Append("$");
            }
            if (errorSB.Length > 0)
            {
                throw new DataAccessException(errorSB.ToString());
            }
            
          
            #endregion

            #region 是否存在,发票号是否重复 (范围内的校验，而不只是起止范围的校验)

            // The overlap check gets the parsed numbers, so "00100" is sent as "100".
            // IsInvoiceNoExist compares through to_number, so leading zeros do not affect the
            // result.
            newParam = new Dictionary<string, string>();
            newParam = ObjectExtentions.DicConstruct(dicParam);
            newParam["BEGIN_NO"] = beginNo.ToString();
            newParam["END_NO"] = endNo.ToString();
            newParam["DLR_ID"] = dicParam["DLR_ID"];
            newParam["INVOICE_TYPE"] = dicParam["INVOICE_TYPE"];
            // IsInvoiceNoExist returns the strings "true" or "false", not a bool. Any overlap with
            // an existing batch of the same dealer and type rejects the whole range before
            // anything is inserted.
            if (IsInvoiceNoExist(tran, newParam) == "true")
            {
                throw new DataAccessException("新增的发票号已存在.");
            }
            #endregion
            #region 新增发票批次信息

            // The batch row keeps BEGIN_NO and END_NO exactly as typed, leading zeros included.
            // Detail numbers are rebuilt from the parsed values.
            newParam = new Dictionary<string, string>();
            newParam = ObjectExtentions.DicConstruct(dicParam);
            newParam["BATCH_NO"] = dicParam["BATCH_NO"];
            newParam["REGISTER_DATE"] = dicParam["REGISTER_DATE"];
            newParam["INVOICE_TYPE"] = dicParam["INVOICE_TYPE"];
            newParam["BEGIN_NO"] = dicParam["BEGIN_NO"];
            newParam["END_NO"] = dicParam["END_NO"];
            newParam["CREATOR"] = dicParam["CREATOR"];
            newParam["BATCH_STATE"] = dicParam["BATCH_STATE"];
            newParam["DLR_ID"] = dicParam["DLR_ID"];

            // AddInvoiceMInfo generates the batch GUID, sets NEXT_INVOICE_NO to BEGIN_NO and
            // inserts the row. The returned GUID links each detail to this batch.
            string newBatchID = AddInvoiceMInfo(tran, newParam);

            // One detail per number from beginNo to endNo inclusive: BEGIN_NO "00100" and END_NO
            // "00102" give "00100", "00101" and "00102".
            long temp = beginNo;
            while (temp <= endNo)
            {
                // A fresh dictionary is needed for each number because AddInvoiceDInfo writes
                // INVOICE_D_ID and INVOICE_STATE into the dictionary it receives.
                newParam = new Dictionary<string, string>();
                newParam = ObjectExtentions.DicConstruct(dicParam);
                newParam["INVOICE_ID"] = newBatchID;
                newParam["BATCH_NO"] = dicParam["BATCH_NO"];
                // Padding uses the width of the typed BEGIN_NO, so a number that grows wider keeps
                // its full width: begin "099" to end "101" gives "099", "100" and "101".
                newParam["INVOICE_NO"] = temp.ToString().PadLeft(dicParam["BEGIN_NO"].Length, '0');
                newParam["CREATOR"] = dicParam["CREATOR"];
                newParam["DLR_ID"] = dicParam["DLR_ID"];

                // Each insert runs in tran. A failure throws out of the loop, and this method
                // neither commits nor rolls back; that is left to the transaction owner.
                AddInvoiceDInfo(tran, newParam);
                temp++;
            }
            #endregion
            // "1" is the only value returned; every failure is reported by an exception.
            return "1";

        }

        /// <summary>
        /// 发票批次状态更新
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam">参数，含INVOICE_ID(需要),BATCH_STATE(需要),UPDATE_CONTROL_ID(需要),MODIFIER（需要）</param>
        /// <returns>1-成功，此外失败。</returns>
        public string UpdateInvoiceMStatus(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            #region 检查参数
            // Checks the four values the UPDATE binds, using the same "$"-separated message format
            // as the other methods.
            StringBuilder errorSB = new StringBuilder();
            if (!dicParam.ContainsKey("INVOICE_ID") || string.IsNullOrEmpty(dicParam["INVOICE_ID"]))
            {
                errorSB.Append("发票信息ID[INVOICE_ID]不能为空;");
                errorSB.Append("$");
            }
            if (!dicParam.ContainsKey("BATCH_STATE") || string.IsNullOrEmpty(dicParam["BATCH_STATE"]))
            {
                errorSB.Append("新的批次状态[BATCH_STATE]不能为空;");
                errorSB.Append("$");
            }
            if (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                errorSB.Append("并发控制字段[UPDATE_CONTROL_ID]不能为空;");
                errorSB.Append("$");
            }
            if (!dicParam.ContainsKey("MODIFIER") || string.IsNullOrEmpty(dicParam["MODIFIER"]))
            {
                errorSB.Append("更新人[MODIFIER]不能为空;");
                errorSB.Append("$");
            }
            if (errorSB.Length > 0)
            {
                throw new DataAccessException(errorSB.ToString());
            }
            //数据判别
            if (dicParam["BATCH_STATE"].Length != 1 || "12".IndexOf(dicParam["BATCH_STATE"]) < 0)
            {
                // Only "1" or "2" reach the update. The length test rejects values such as "12",
                // which IndexOf alone would accept as a substring of "12".
                throw new DataAccessException("发票批次状态值超出定义范围.");
            }            
            #endregion



            // BATCH_STATE < @BATCH_STATE lets the state only move forward: 0 to 1, or 0 or 1 to 2.
            // A backward or same-state request matches no row, just as a stale UPDATE_CONTROL_ID
            // does. SYS_GUID() issues a new control value, so the row must be read again before
            // another update.
            int retVal = SqlQueryParser.Update(@"UPDATE T_FI_BU_INVOICE
                 SET BATCH_STATE       = @BATCH_STATE /*批次状态*/,
                     LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/,
                     MODIFIER          = @MODIFIER /*最后更新人*/,
                     UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
               WHERE 1 = 1
                 AND INVOICE_ID = @INVOICE_ID
                 AND BATCH_STATE < @BATCH_STATE
                 AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID",
              dicParam, 
              tran,
              new string[] {
              "BATCH_STATE",
              "MODIFIER",
              "INVOICE_ID",
              "UPDATE_CONTROL_ID" });

            // Zero rows means the batch is missing, was changed since it was read, or is already
            // at or past the requested state. All three cases surface as ConcurrencyException.
            if (!(retVal > 0))
            {
                throw new ConcurrencyException();
            }
            return "1";
        }

        /// <summary>
        /// 发票批次下一发票号更新
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam">参数，含INVOICE_ID(需要),NEXT_INVOICE_NO(需要),UPDATE_CONTROL_ID(需要),MODIFIER（需要）</param>
        /// <returns>1-成功，此外失败。</returns>
        public string UpdateInvoiceNextNo(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            #region 检查参数
            // Only presence is checked here. UpdateNextInvoiceNoForAll passes a NEXT_INVOICE_NO it
            // has just read from this batch's unused details.
            StringBuilder errorSB = new StringBuilder();
            if (!dicParam.ContainsKey("INVOICE_ID") || string.IsNullOrEmpty(dicParam["INVOICE_ID"]))
            {
                errorSB.Append("发票信息ID[INVOICE_ID]不能为空;");
                errorSB.Append("$");
            }
            if (!dicParam.ContainsKey("NEXT_INVOICE_NO") || string.IsNullOrEmpty(dicParam["NEXT_INVOICE_NO"]))
            {
                errorSB.Append("下一发票号[NEXT_INVOICE_NO]不能为空;");
                errorSB.Append("$");
            }
            if (!dicParam.ContainsKey("MODIFIER") || string.IsNullOrEmpty(dicParam["MODIFIER"]))
            {
                errorSB.Append("更新人[MODIFIER]不能为空;");
                errorSB.Append("$");
            }
            if (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                errorSB.Append("并发控制字段[UPDATE_CONTROL_ID]不能为空;");
                errorSB.Append("$");
            }
            if (errorSB.Length > 0)
            {
                throw new DataAccessException(errorSB.ToString());
            }
            #endregion



            // The row is matched on INVOICE_ID and UPDATE_CONTROL_ID alone, so any next number is
            // accepted while the control value is current. The control value is renewed on
            // success.
            int retVal = SqlQueryParser.Update(@"UPDATE T_FI_BU_INVOICE
                 SET NEXT_INVOICE_NO   = @NEXT_INVOICE_NO /*下一发票号*/,
                     LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/,
                     MODIFIER          = @MODIFIER /*最后更新人*/,
                     UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
               WHERE 1 = 1
                 AND INVOICE_ID = @INVOICE_ID
                 AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID",
              dicParam, 
              tran,
              new string[] {
              "NEXT_INVOICE_NO",
              "MODIFIER",
              "INVOICE_ID",
              "UPDATE_CONTROL_ID" });

            // Every zero-row result throws, so a returned value is "1". UpdateNextInvoiceNoForAll
            // relies on this when it tests the result.
            if (!(retVal > 0))
            {
                throw new ConcurrencyException();
            }
            return "1";
        }

        /// <summary>
        /// 发票区间的起始号和终止号检查有效性
        /// </summary>
        /// <param name="tran">事务机制对象</param>
        /// <param name="dicParam">输入参数集合</param>
        /// <returns>true-数据存在,false-数据不存在</returns>
        public string IsInvoiceNoExist(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Counts batches of the given type and dealer whose range meets the supplied bounds.
            // The INVOICE_TYPE fragment supplies the WHERE keyword, so the DLR_ID fragment and the
            // range fragments all begin with AND.
            SqlQueryParser sqlParser = new SqlQueryParser();

            sqlParser.Sql(@"SELECT COUNT(1) AS CNT
                          FROM T_FI_BU_INVOICE
                        ");

            sqlParser.Sql("INVOICE_TYPE", " WHERE INVOICE_TYPE = @INVOICE_TYPE");
            sqlParser.Sql("DLR_ID", " AND DLR_ID=@DLR_ID");


            // Range values are written into the SQL text after EscapeSql doubles any quote, and
            // to_number converts them in the database. A non-numeric bound therefore fails when
            // the query runs, not here.
            if (dicParam.ContainsKey("BEGIN_NO"))
            {
                if (dicParam.ContainsKey("END_NO"))
                {
                    // Finds an existing batch whose range overlaps the new range. With a new range
                    // of 100 to 199, existing 150 to 160, 50 to 120 and 50 to 300 all match.
                    sqlParser.Sql(string.Format(" AND (BEGIN_NO <= to_number('{1}') AND END_NO >= to_number('{0}')) "
                        , EscapeSql(dicParam["BEGIN_NO"]), EscapeSql(dicParam["END_NO"])));
                }
                else 
                {
                    // With only BEGIN_NO, a batch counts when either of its ends is at or above
                    // it. For BEGIN_NO 100, batches 50-120 and 150-160 match, but 10-90 does not.
                    sqlParser.Sql(string.Format(" AND (BEGIN_NO >= to_number('{0}') OR END_NO >= to_number('{0}') ) "
                        , EscapeSql(dicParam["BEGIN_NO"])));
                }
                
            }

            // With only END_NO, a batch counts when either of its ends is below it. For END_NO
            // 100, batches 50-120 and 10-90 match, but 150-160 does not.
            if ( (!dicParam.ContainsKey("BEGIN_NO")) && dicParam.ContainsKey("END_NO"))
            {                
                sqlParser.Sql(string.Format(" AND (BEGIN_NO < to_number('{0}') OR END_NO < to_number('{0}')) "
                        , EscapeSql(dicParam["END_NO"])));
            }


            DataTable dtTemp;
            dtTemp = sqlParser.Query(dicParam, tran);
            // COUNT(1) without GROUP BY yields exactly one row, so Rows[0][0] is present. Any
            // count above zero means at least one matching batch.
            if (Convert.ToInt32(dtTemp.Rows[0][0].ToString()) > 0)
            {
                return "true";
            }
            else
            {
                return "false";
            }

        }

        #region 内部部分接口

        /// <summary>
        /// 新增发票发票批次表
        /// </summary>
        /// <param name="dicParam"></param>
        /// <param name="tran"></param>
        /// <returns>主健ID-INVOICE_ID</returns>
        private string AddInvoiceMInfo(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            //发票信息ID
            string invoiceID = StringHelper.GetGUID();

            //发票信息ID
            dicParam["INVOICE_ID"] = invoiceID;
            // The first number a new batch hands out is its start number, in the typed form with
            // leading zeros. The ID and next number are written into the caller's dictionary
            // before the checks below.
            dicParam["NEXT_INVOICE_NO"] = dicParam["BEGIN_NO"];


            #region 检查参数
            // Checks the dictionary AddInvoiceInfo built; BATCH_NO and BATCH_STATE come from that
            // method, not directly from its caller.
            StringBuilder errorSB = new StringBuilder();
            if (!dicParam.ContainsKey("INVOICE_ID") || string.IsNullOrEmpty(dicParam["INVOICE_ID"]))
            {
                errorSB.Append("发票信息ID[INVOICE_ID]不能为空;");
                errorSB.Append("$");
            }

            if (!dicParam.ContainsKey("BATCH_NO") || string.IsNullOrEmpty(dicParam["BATCH_NO"]))
            {
                errorSB.Append("批次号[BATCH_NO]不能为空;");
                errorSB.Append("$");
            }
            if (!dicParam.ContainsKey("BATCH_STATE") || string.IsNullOrEmpty(dicParam["BATCH_STATE"]))
            {
                errorSB.Append("批次状态[BATCH_STATE]不能为空;");
                errorSB.Append("$");
            }
            if (!dicParam.ContainsKey("REGISTER_DATE") || string.IsNullOrEmpty(dicParam["REGISTER_DATE"]))
            {
                errorSB.Append("登记日期[REGISTER_DATE]不能为空;");
                errorSB.Append("$");
            }
            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                errorSB.Append("专营店ID[DLR_ID]不能为空;");
                errorSB.Append("$");
            }
            if (!dicParam.ContainsKey("INVOICE_TYPE") || string.IsNullOrEmpty(dicParam["INVOICE_TYPE"]))
            {
                errorSB.Append("发票类型[INVOICE_TYPE]不能为空;");
                errorSB.Append("$");
            }
            if (!dicParam.ContainsKey("BEGIN_NO") || string.IsNullOrEmpty(dicParam["BEGIN_NO"]))
            {
                errorSB.Append("起始号[BEGIN_NO]不能为空;");
                errorSB.Append("$");
            }
            if (!dicParam.ContainsKey("END_NO") || string.IsNullOrEmpty(dicParam["END_NO"]))
            {
                errorSB.Append("终止号[END_NO]不能为空;");
                errorSB.Append("$");
            }
            if (!dicParam.ContainsKey("CREATOR") || string.IsNullOrEmpty(dicParam["CREATOR"]))
            {
                errorSB.Append("创建人[CREATOR]不能为空;");
                errorSB.Append("$");
            }
            if (errorSB.Length > 0)
            {
                throw new DataAccessException(errorSB.ToString());
            }
            
            #endregion



            // REGISTER_DATE must fit 'YYYY-MM-DD HH24:MI:SS' for TO_DATE. CREATOR fills both
            // CREATOR and MODIFIER, so a new batch shows its creator as last modifier.
            int retVal = SqlQueryParser.Update(@"INSERT INTO T_FI_BU_INVOICE
                (INVOICE_ID /*发票信息ID*/,
                 BATCH_NO /*批次号*/,
                 REGISTER_DATE /*登记日期*/,
                 INVOICE_TYPE /*发票类型*/,
                 BEGIN_NO /*起始号*/,
                 END_NO /*终点号*/,
                 BATCH_STATE /*批次状态*/,
                 NEXT_INVOICE_NO /*下一发票号*/,
                 CREATOR /*创建人*/,
                 MODIFIER /*最后更新人*/,
                 DLR_ID /*专营店ID*/)
              VALUES
                (@INVOICE_ID,
                 @BATCH_NO,
                 TO_DATE(@REGISTER_DATE, 'YYYY-MM-DD HH24:MI:SS'),
                 @INVOICE_TYPE,
                 @BEGIN_NO,
                 @END_NO,
                 @BATCH_STATE,
                 @NEXT_INVOICE_NO,
                 @CREATOR,
                 @CREATOR,
                 @DLR_ID)",
             dicParam, 
             tran,
             new string[] {
             "INVOICE_ID",
             "BATCH_NO",
             "REGISTER_DATE",
             "INVOICE_TYPE",
             "BEGIN_NO",
             "END_NO",
             "BATCH_STATE",
             "NEXT_INVOICE_NO",
             "CREATOR",
             "DLR_ID" });
            // An INSERT reports zero rows only when nothing was written; that case is mapped to
            // ConcurrencyException, as in the updates.
            if (!(retVal > 0))
            {
                throw new ConcurrencyException();
            }
            // Returns the generated INVOICE_ID, which AddInvoiceInfo stores on every detail row of
            // this batch.
            return invoiceID;
        }

        /// <summary>
        /// 新增发票明细表
        /// </summary>
        /// <param name="dicParam"></param>
        /// <param name="tran"></param>
        /// <returns>主健ID-INVOICE_D_ID</returns>
        private string AddInvoiceDInfo(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            //发票明细信息ID
            string invoiceDID = StringHelper.GetGUID();

            // Each detail gets its own GUID and starts unused ("0"). Both values are written into
            // the passed dictionary, which is why AddInvoiceInfo builds a new dictionary for each
            // number.
            dicParam["INVOICE_D_ID"] = invoiceDID;
            dicParam["INVOICE_STATE"] = "0";//未使用

            #region 检查参数
            // INVOICE_NO arrives already padded by AddInvoiceInfo; no format check is made here.
            StringBuilder errorSB = new StringBuilder();
            if (!dicParam.ContainsKey("INVOICE_D_ID") || string.IsNullOrEmpty(dicParam["INVOICE_D_ID"]))
            {
                errorSB.Append("发票明细信息ID[INVOICE_D_ID]不能为空;");
                errorSB.Append("$");
            }
            if (!dicParam.ContainsKey("INVOICE_ID") || string.IsNullOrEmpty(dicParam["INVOICE_ID"]))
            {
                errorSB.Append("发票信息ID[INVOICE_ID]不能为空;");
                errorSB.Append("$");
            }
            if (!dicParam.ContainsKey("BATCH_NO") || string.IsNullOrEmpty(dicParam["BATCH_NO"]))
            {
                errorSB.Append("批次号[BATCH_NO]不能为空;");
                errorSB.Append("$");
            }       
            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                errorSB.Append("专营店ID[DLR_ID]不能为空;");
                errorSB.Append("$");
            }
            if (!dicParam.ContainsKey("INVOICE_NO") || string.IsNullOrEmpty(dicParam["INVOICE_NO"]))
            {
                errorSB.Append("发票号[INVOICE_NO]不能为空;");
                errorSB.Append("$");
            }
            if (!dicParam.ContainsKey("CREATOR") || string.IsNullOrEmpty(dicParam["CREATOR"]))
            {
                errorSB.Append("创建人[CREATOR]不能为空;");
                errorSB.Append("$");
            }
            if (errorSB.Length > 0)
            {
                throw new DataAccessException(errorSB.ToString());
            }

            #endregion
            
            // The detail copies BATCH_NO and DLR_ID from the batch. This lets detail searches,
            // such as the BATCH_NO lookup in UpdateNextInvoiceNoForAll, work without joining the
            // batch table.
            int retVal = SqlQueryParser.Update(@"INSERT INTO T_FI_BU_INVOICE_D
                (INVOICE_D_ID /*发票明细信息ID*/,
                 INVOICE_ID /*发票信息ID*/,
                 BATCH_NO /*批次号*/,
                 INVOICE_NO /*发票号*/,
                 INVOICE_STATE /*发票状态*/,
                 CREATOR /*创建人*/,
                 MODIFIER /*最后更新人*/,
                 DLR_ID /*专营店ID*/)
              VALUES
                (@INVOICE_D_ID,
                 @INVOICE_ID,
                 @BATCH_NO,
                 @INVOICE_NO,
                 @INVOICE_STATE,
                 @CREATOR,
                 @CREATOR,
                 @DLR_ID)",
             dicParam, 
             tran,
             new string[] {
            "INVOICE_D_ID",
             "INVOICE_ID",
             "BATCH_NO",
             "INVOICE_NO",
             "INVOICE_STATE",
             "CREATOR",
             "DLR_ID" });
            if (!(retVal > 0))
            {
                throw new ConcurrencyException();
            }
            return invoiceDID;
        }

        /// <summary>
        /// 转义SQL字符串常量中的单引号
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubles each single quote so a value stays inside its quoted SQL literal: a'b
            // becomes a''b. A null passes through and string.Format then inserts nothing for it.
            return value == null ? null : value.Replace("'", "''");
        }

        #endregion

        /// <summary>
        /// 查询发票批次表
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam">INVOICE_ID,BATCH_NO,REGISTER_DATE_BEG.REGISTER_DATE_END,INVOICE_TYPE,BATCH_STATE,NEXT_INVOICE_NO,IS_ENABLE,DLR_ID</param>
        public DataTable QueryInvoiceMInfo(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Lists batches filtered through SqlQueryParser's keyed fragments, one for each
            // documented key. BATCH_STATE_NAME and INVOICE_TYPE_NAME come from the database
            // function F_DB_GETLOOKVALUE applied to the stored codes.
            SqlQueryParser sqlParser = new SqlQueryParser();

            sqlParser.Sql(@"SELECT INVOICE_ID /*发票信息ID*/,
                               BATCH_NO /*批次号*/,
                               REGISTER_DATE /*登记日期*/,
                               INVOICE_TYPE /*发票类型*/,
                               F_DB_GETLOOKVALUE('VE0136', INVOICE_TYPE, '') INVOICE_TYPE_NAME /*发票类型*/,
                               BEGIN_NO /*起始号*/,
                               END_NO /*终点号*/,
                               BATCH_STATE /*批次状态*/,
                               F_DB_GETLOOKVALUE('VE0135', BATCH_STATE, '') BATCH_STATE_NAME /*批次状态*/,
                               NEXT_INVOICE_NO /*下一发票号*/,
                               IS_ENABLE /*是否可用*/,
                               CREATED_DATE /*创建时间*/,
                               CREATOR /*创建人*/,
                               LAST_UPDATED_DATE /*最后更新时间*/,
                               MODIFIER /*最后更新人*/,
                               SDP_USER_ID /*SDP用户ID*/,
                               SDP_ORG_ID /*SDP组织ID*/,
                               UPDATE_CONTROL_ID /*并发控制字段*/,
                               DLR_ID /*专营店ID*/
                          FROM T_FI_BU_INVOICE
                         WHERE 1 = 1
                        ");

            sqlParser.Sql("INVOICE_ID", "   AND INVOICE_ID = @INVOICE_ID");
            sqlParser.Sql("BATCH_NO", "   AND BATCH_NO = @BATCH_NO");
            // The begin bound starts at midnight of the given day, in 'YYYY/MM/DD' form.
            sqlParser.Sql("REGISTER_DATE_BEG", "   AND REGISTER_DATE >= TO_DATE(@REGISTER_DATE_BEG, 'YYYY/MM/DD') ");
            // Adding 1 to the end date moves the exclusive bound to the next midnight, so rows
            // registered at any time on the end day are included.
            sqlParser.Sql("REGISTER_DATE_END", "   AND REGISTER_DATE < TO_DATE(@REGISTER_DATE_END, 'YYYY/MM/DD')+1");
            sqlParser.Sql("INVOICE_TYPE", "   AND INVOICE_TYPE = @INVOICE_TYPE");
            sqlParser.Sql("BATCH_STATE", "   AND BATCH_STATE = @BATCH_STATE");
            sqlParser.Sql("NEXT_INVOICE_NO", "   AND NEXT_INVOICE_NO = @NEXT_INVOICE_NO");
            sqlParser.Sql("IS_ENABLE", "   AND IS_ENABLE = @IS_ENABLE");
            sqlParser.Sql("DLR_ID", "   AND DLR_ID = @DLR_ID");


            // AddInvoiceInfo and UpdateNextInvoiceNoForAll pass tran here, so rows changed earlier
            // in the same transaction are visible.
            return sqlParser.Query(dicParam, tran);
        }

        /// <summary>
        /// 查询发票明细表
        /// </summary>
        /// <param name="dicParam">INVOICE_ID,INVOICE_D_ID,BATCH_NO,INVOICE_NO,INVOICE_STATE,VIN,IS_ENABLE,DLR_ID</param>
        /// <param name="tran"></param>
        /// <returns></returns>
        public DataTable QueryInvoiceDInfo(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Same filter pattern for details. INVOICE_STATE_NAME uses the same lookup code,
            // 'VE0135', as BATCH_STATE_NAME in QueryInvoiceMInfo.
            SqlQueryParser sqlParser = new SqlQueryParser();
            sqlParser.Sql(@"SELECT INVOICE_D_ID /*发票明细信息ID*/,
                               INVOICE_ID /*发票信息ID*/,
                               BATCH_NO /*批次号*/,
                               INVOICE_NO /*发票号*/,
                               INVOICE_STATE /*发票状态*/,
                               F_DB_GETLOOKVALUE('VE0135', INVOICE_STATE, '') INVOICE_STATE_NAME /*批次状态*/,
                               VIN /*VIN码*/,
                               IS_ENABLE /*是否可用*/,
                               CREATED_DATE /*创建时间*/,
                               CREATOR /*创建人*/,
                               LAST_UPDATED_DATE /*最后更新时间*/,
                               MODIFIER /*最后更新人*/,
                               SDP_USER_ID /*SDP用户ID*/,
                               SDP_ORG_ID /*SDP组织ID*/,
                               UPDATE_CONTROL_ID /*并发控制字段*/,
                               DLR_ID /*专营店ID*/
                          FROM T_FI_BU_INVOICE_D
                         WHERE 1 = 1
                        ");

            sqlParser.Sql("INVOICE_D_ID", "   AND INVOICE_D_ID = @INVOICE_D_ID");
            sqlParser.Sql("INVOICE_ID", "   AND INVOICE_ID = @INVOICE_ID");
            sqlParser.Sql("BATCH_NO", "   AND BATCH_NO = @BATCH_NO");
            sqlParser.Sql("INVOICE_NO", "   AND INVOICE_NO = @INVOICE_NO");
            sqlParser.Sql("INVOICE_STATE", "   AND INVOICE_STATE = @INVOICE_STATE");
            sqlParser.Sql("VIN", "   AND VIN = @VIN");
            sqlParser.Sql("IS_ENABLE", "   AND IS_ENABLE = @IS_ENABLE");
            sqlParser.Sql("DLR_ID", "   AND DLR_ID = @DLR_ID");
            // to_number sorts numerically, so the first row holds the lowest number;
            // UpdateNextInvoiceNoForAll takes Rows[0] of the unused details as the next number. A
            // non-numeric INVOICE_NO among the matched rows makes the query fail.
            sqlParser.Sql(" order by to_number(invoice_no)");


            return sqlParser.Query(dicParam, tran);
        }

        /// <summary>
        /// 取得发票明细状态为"未使用"的"最小批次的发票号"
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam">INVOICE_TYPE,DLR_ID</param>
        /// <returns>最小批次的发票信息,INVOICE_D_ID,INVOICE_ID,BATCH_NO,INVOICE_NO</returns>
        public DataTable QueryMinInvoiceNo(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            #region 检查参数
            // Both keys are required here, because the result must belong to one dealer and one
            // invoice type.
            StringBuilder errorSB = new StringBuilder();

            if (!dicParam.ContainsKey("INVOICE_TYPE") || string.IsNullOrEmpty(dicParam["INVOICE_TYPE"]))
            {
                errorSB.Append("发票类型[INVOICE_TYPE]不能为空;");
                errorSB.Append("$");
            }
            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                errorSB.Append("专营店ID[DLR_ID]不能为空;");
                errorSB.Append("$");
            }

            if (errorSB.Length > 0)
            {
                throw new DataAccessException(errorSB.ToString());
            }



            #endregion


            SqlQueryParser sqlParser = new SqlQueryParser();
            // The inner query lists unused, enabled details of the batches that match the type.
            // The outer ROWNUM = 1 takes the first row only after sorting, which is why it sits
            // outside: Oracle applies ROWNUM before ORDER BY at the same level.
            sqlParser.Sql(@"SELECT *
                          FROM (SELECT INVOICE_D_ID /*发票明细信息ID*/,
                                       INVOICE_ID /*发票信息ID*/,
                                       BATCH_NO /*批次号*/,
                                       INVOICE_NO /*发票号*/,
                                       INVOICE_STATE /*发票状态*/,
                                       VIN /*VIN码*/,
                                       IS_ENABLE /*是否可用*/,
                                       CREATED_DATE /*创建时间*/,
                                       CREATOR /*创建人*/,
                                       LAST_UPDATED_DATE /*最后更新时间*/,
                                       MODIFIER /*最后更新人*/,
                                       SDP_USER_ID /*SDP用户ID*/,
                                       SDP_ORG_ID /*SDP组织ID*/,
                                       UPDATE_CONTROL_ID /*并发控制字段*/,
                                       DLR_ID /*专营店ID*/
                                  FROM T_FI_BU_INVOICE_D
                                 WHERE INVOICE_ID IN
                                       (SELECT INVOICE_ID
                                          FROM T_FI_BU_INVOICE WHERE 1=1
                        ");
            // Adds the type filter inside the IN subquery. The parenthesis that opens the next
            // fragment ends that subquery, so these Sql calls must stay in this order.
            sqlParser.Sql("INVOICE_TYPE", "                 AND INVOICE_TYPE = @INVOICE_TYPE");
            // INVOICE_STATE '0' and IS_ENABLE '1' apply to the detail rows, outside the batch
            // subquery.
            sqlParser.Sql(")AND INVOICE_STATE='0' AND IS_ENABLE='1'");
            // DLR_ID filters the detail's own dealer column, not the batch's.
            sqlParser.Sql("DLR_ID", "           AND DLR_ID = @DLR_ID");
    // Ordering is by BATCH_NO only. For batches made by AddInvoiceInfo, that value is the creation
    // tick count, so the earliest created batch sorts first. The row picked within that batch is
    // not ordered by invoice number, and callers use only its INVOICE_ID.
    sqlParser.Sql("         ORDER BY BATCH_NO ASC) WHERE ROWNUM = 1 ");



            DataTable dtTemp;
            dtTemp = sqlParser.Query(dicParam, tran);
            return dtTemp;
        }

        #endregion

        #region 汽车销售发票表操作

        /// <summary>
        /// 查询汽车销售发票信息及其相关明细
        /// </summary>
        /// <param name="dicParam">参数字典.注意:仅支持INVOICE_STATE,VIN用=查询</param>
        /// <returns>所需数据表</returns>
        public DataTable QueryCarSaleInvoice(IDictionary<string, string> dicParam)
        {
            // Returns one row per enabled sale order detail with its customer, employee, car,
            // brand and any sale invoice joined by contract number. The query runs outside any
            // transaction, since null is passed at the end.
            SqlQueryParser sqlParser = new SqlQueryParser();
            // A detail qualifies in three cases: its invoice is already numbered or invalidated
            // ("1", "2"); or it is a normal order (ABNORMAL_TYPE '0') whose received amount is at
            // least FACT_PRICE; or it is abnormal type '1' or '2' and already has an invoice
            // number. INVOICE_PRICE is shown net of summed coupons: 100000 invoiced with 3000 in
            // coupons shows 97000.
            sqlParser.Sql(@"SELECT O.SALE_ORDER_ID, /*销售订单ID*/
       O.SALE_ORDER_CODE, /*订单CODE*/
       O.SALE_TYPE_ID, /*销售类型*/
       OD.SALE_CONTRACT_CODE, /*合同编号*/
       OD.SUB_SALE_ORDER_CODE,
       OD.UPDATE_CONTROL_ID UPDATE_CONTROL_ID_O_D,
       OD.SALE_ORDER_D_ID,
       od.ABNORMAL_TYPE,
       CU.CUST_NAME, /*客户名*/
       OD.VIN, /*VIN*/
       OD.AGENT_DELIVERY_LINK, /*异店的 sale_order_id*/
       OD.CAR_CONFIG_ID, /*车型ID*/
       CONFIG.CAR_CONFIG_CODE, /*车型CODE*/
       CONFIG.SMALL_CAR_TYPE_CODE, 
       BRA.CAR_BRAND_CODE, /*品牌CODE*/
       BRA.CAR_BRAND_CN, /*品牌*/
       SI.CAR_SALE_INVOICE_ID, /*汽车发票ID*/
       to_char( SI.INVOICE_DATE,'yyyy-mm-dd hh24:mi:ss') INVOICE_DATE　 /*开票日期*/,
       SI.INVOICE_TYPE, /*发票类型*/
       NVL(SI.INVOICE_STATE, '0') INVOICE_STATE, /*发票状态*/
       SI.INVOICE_PRICE - nvl(cp.coupon_amount, 0) INVOICE_PRICE, /*发票金额*/
       SI.INVOICE_NO, /*发票号*/
       SI.UPDATE_CONTROL_ID,
       OD.FACT_PRICE, /*销售价格*/
       EMP.EMP_NAME,
       SI.INVOICE_EMP_NAME,
       NVL(SI.EXTEND_FILED_ONE,0) IS_PZ,
       nvl(v.INVOICE_LIMIT_PRICE,'0') INVOICE_LIMIT_PRICE, 
       nvl(cp.coupon_amount, 0) coupon_amount /*优惠券抵扣金额*/
  FROM T_VE_BU_SALE_ORDER O
  JOIN T_VE_BU_SALE_ORDER_D OD ON O.SALE_ORDER_ID = OD.SALE_ORDER_ID
  JOIN T_MDM_DLR_CUST_INFO CU ON O.BUY_CUST_ID = CU.DLR_CUST_NO
  LEFT JOIN T_MDM_ORG_EMPLOYEE EMP ON O.CA_EMP_ID = EMP.EMP_ID
  LEFT JOIN T_MDM_CAR_BRAND BRA ON BRA.CAR_BRAND_CODE = OD.CAR_BRAND_CODE
  LEFT JOIN V_VE_BASE_CARTYPECONFIG CONFIG ON CONFIG.CAR_CONFIG_ID =
                                     OD.CAR_CONFIG_ID
  LEFT JOIN T_FI_BU_CAR_SALE_INVOICE SI ON OD.SALE_CONTRACT_CODE =
                                           SI.CONTRACT_NO
  LEFT join v_ve_produce v on v.car_config_id=od.car_config_id and v.CAR_COLOR_ID=od.car_color_id and v.CAR_INCOLOR_ID=od.car_incolor_id
       and v.dlr_id=o.dlr_id
  LEFT join (select sale_order_id, dlr_id,
                sum(t.coupon_amount) coupon_amount
            from T_VE_BU_COUPON_USE t
            group by sale_order_id, dlr_id) cp on cp.sale_order_id =o.sale_order_id and cp.dlr_id = o.dlr_id
  /*LEFT JOIN (SELECT SUM(T.FACT_RECEIVED_AMOUNT) RECEIVIED_AMOUNT,
                    T.LINK_BILL_CODE
               FROM (SELECT FACT_RECEIVED_AMOUNT, LINK_BILL_CODE
                       FROM T_FI_BU_GATHERING_ORDER G
                      WHERE G.IS_ENABLE = '1'
                        AND G.GATHERING_ITEM_CODE = '1'
                     ) T
              GROUP BY T.LINK_BILL_CODE) G ON G.LINK_BILL_CODE =
                                              OD.SUB_SALE_ORDER_CODE*/
 WHERE 1 = 1
   AND OD.IS_ENABLE = '1'
   --AND CU.IS_ENABLE = '1'
   --AND CONFIG.IS_ENABLE = '1'
   AND ( NVL(SI.INVOICE_STATE, 0) in ('1','2')  or ((OD.ABNORMAL_TYPE='0' AND (OD.RECE_CONTRACT_PRICE >= OD.FACT_PRICE)) /*整车款付齐即可开票*/
       OR (OD.ABNORMAL_TYPE IN ('1','2') AND SI.INVOICE_NO IS NOT NULL)))
   AND O.SALE_TYPE_ID NOT IN ('4','7') /*代PV大客户交车、代异店交车的发票不能开*/
                        ");

            sqlParser.Sql("SALE_TYPE_ID", "   AND O.SALE_TYPE_ID = @SALE_TYPE_ID/*销售类型*/");
            sqlParser.Like("CUST_NAME", "   AND CU.CUST_NAME LIKE @CUST_NAME/*客户名*/");
            // NVL maps a detail that has no invoice row to 0, so an INVOICE_STATE of "0" finds
            // details not yet invoiced as well as invoices stored as state 0.
            sqlParser.Sql("INVOICE_STATE", "   AND NVL(SI.INVOICE_STATE,0) = @INVOICE_STATE/*发票状态*/");
            sqlParser.Sql("SALE_ORDER_ID", " AND O.SALE_ORDER_ID = @SALE_ORDER_ID");

            // The CA_EMP_ID value is turned into SQL text by StringHelper.GetQueryConditionUseOr
            // and appended directly. The condition is skipped when SafeGet yields null or an empty
            // string.
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("CA_EMP_ID")) )
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CA_EMP_ID"],"O.CA_EMP_ID",600));
            }
            sqlParser.Sql("SALE_CONTRACT_CODE", "   AND OD.SALE_CONTRACT_CODE = @SALE_CONTRACT_CODE/*合同编号*/");
            
            // The collection-date filters use OD.First_Gathering_Date, with values written inline
            // through EscapeSql in 'YYYY/MM/DD' form. Either bound may be given alone, and the end
            // bound's + 1 includes the whole end day.
            if (dicParam.ContainsKey("GATHERING_DATE_BEG"))
            {
                if (dicParam.ContainsKey("GATHERING_DATE_END"))
                {
                    sqlParser.Sql(string.Format("AND (OD.First_Gathering_Date >= TO_DATE('{0}', 'YYYY/MM/DD')/*收款日期-起始*/ AND OD.First_Gathering_Date < TO_DATE('{1}', 'YYYY/MM/DD') + 1)/*收款日期-结束*/"
                       , EscapeSql(dicParam["GATHERING_DATE_BEG"]), EscapeSql(dicParam["GATHERING_DATE_END"])));
                }
                else
                {
                    sqlParser.Sql(string.Format("AND OD.First_Gathering_Date >= TO_DATE('{0}', 'YYYY/MM/DD')/*收款日期-起始*/"
                    , EscapeSql(dicParam["GATHERING_DATE_BEG"])));
                }
            }
            else if (dicParam.ContainsKey("GATHERING_DATE_END"))
            {
                sqlParser.Sql(string.Format("AND OD.First_Gathering_Date < TO_DATE('{0}', 'YYYY/MM/DD') + 1/*收款日期-结束*/"
                , EscapeSql(dicParam["GATHERING_DATE_END"])));
            }
        
            sqlParser.Sql("DLR_ID", "   AND O.DLR_ID=@DLR_ID/*专营店ID*/");
            sqlParser.Sql("CAR_SALE_INVOICE_ID", "   AND SI.CAR_SALE_INVOICE_ID=@CAR_SALE_INVOICE_ID/*汽车发票ID*/");
            sqlParser.Sql("INVOICE_NO", " AND SI.INVOICE_NO=@INVOICE_NO ");
            // VIN input takes one of three forms, chosen from its text.
            if (dicParam.ContainsKey("VIN") && !string.IsNullOrEmpty(dicParam["VIN"]))
            {
                // A comma after the first character makes a list: "V1, 'V2'" becomes IN
                // ('V1','V2') after spaces and surrounding quotes are trimmed and any inner quote
                // is doubled.
                if (dicParam["VIN"].IndexOf(",") > 0)
                {
                    string[] vins = dicParam["VIN"].Split(',');
                    for (int i = 0; i < vins.Length; i++)
                    {
                        vins[i] = "'" + EscapeSql(vins[i].Trim().Trim('\'')) + "'";
                    }
                    sqlParser.Sql("AND OD.VIN IN (" + string.Join(",", vins) + ")");
                }
                else if (!dicParam["VIN"].Contains(",") && dicParam["VIN"].ToString().Length==17)
                {
                    // A single 17-character value is matched exactly through the bound @VIN
                    // parameter.
                    sqlParser.Sql("VIN", "AND OD.VIN = @VIN/*VIN*/");
                }
                else
                {
                    // Any other value, including a list that starts with a comma, is matched as a
                    // substring with INSTR. A partial VIN, such as its last six characters, finds
                    // every detail containing it.
                    sqlParser.Sql("AND INSTR(OD.VIN,'"+ EscapeSql(dicParam["VIN"].ToString()) + "')>0");
                }
            }
            // The newest order details come first.
            sqlParser.Sql(" ORDER BY OD.CREATED_DATE DESC");
            return sqlParser.Query(dicParam, null);
        }

        /// <summary>
        /// 汽车销售发票明细状态修改
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam">必须包含:INVOICE_D_ID,INVOICE_STATE,MODIFIER,UPDATE_CONTROL_ID</param>
        /// <returns>1-成功,其他-失败</returns>
        public string UpdateInvoiceDStatus(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            #region 检查参数
            // The three wrappers below set INVOICE_STATE before calling this method, so only the
            // other three values come from their callers.
            StringBuilder errorSB = new StringBuilder();
            if (!dicParam.ContainsKey("INVOICE_D_ID") || string.IsNullOrEmpty(dicParam["INVOICE_D_ID"]))
            {
                errorSB.Append("发票明细信息ID[INVOICE_D_ID]不能为空;");
                errorSB.Append("$");
            }
            if (!dicParam.ContainsKey("INVOICE_STATE") || string.IsNullOrEmpty(dicParam["INVOICE_STATE"]))
            {
                errorSB.Append("发票状态[INVOICE_STATE]不能为空;");
                errorSB.Append("$");
            }
            if (!dicParam.ContainsKey("MODIFIER") || string.IsNullOrEmpty(dicParam["MODIFIER"]))
            {
                errorSB.Append("更新人[MODIFIER]不能为空;");
                errorSB.Append("$");
            }
            if (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                errorSB.Append("并发控制字段[UPDATE_CONTROL_ID]不能为空;");
                errorSB.Append("$");
            }
            if (errorSB.Length > 0)
            {
                throw new DataAccessException(errorSB.ToString());
            }
            //数据判别
            if (dicParam["INVOICE_STATE"].Length != 1 || "123".IndexOf(dicParam["INVOICE_STATE"]) < 0)
            {
                // Only "1", "2" or "3" pass. A detail cannot be set back to unused ("0") through
                // this method.
                throw new DataAccessException("发票状态值超出定义范围.");
            }            
            #endregion


            // A stale UPDATE_CONTROL_ID updates no row and throws ConcurrencyException.
            int retVal = SqlQueryParser.Update(@"UPDATE T_FI_BU_INVOICE_D
                 SET INVOICE_STATE     = @INVOICE_STATE /*发票状态*/,
                     LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/,
                     MODIFIER          = @MODIFIER /*最后更新人*/,
                     UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
               WHERE 1 = 1
                 AND INVOICE_D_ID = @INVOICE_D_ID
                 AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID",
              dicParam, 
              tran,
              new string[] {
              "INVOICE_STATE",
              "MODIFIER",
              "INVOICE_D_ID",
              "UPDATE_CONTROL_ID" });

            // There is no ordering test on the state, unlike UpdateInvoiceMStatus: any of the
            // three values may replace the current state while the control value matches.
            if (!(retVal > 0))
            {
                throw new ConcurrencyException();
            }
            return "1";
        }

        /// <summary>
        /// 汽车销售发票明细状态修改-红冲
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam">必须包含:INVOICE_D_ID,MODIFIER,UPDATE_CONTROL_ID</param>
        /// <returns>1-成功,其他-失败</returns>
        public string UpdateInvoiceDStatus_MarkRed(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Writes state "3" into the caller's dictionary, replacing any INVOICE_STATE it held,
            // then applies the common checks and update.
            dicParam["INVOICE_STATE"] = "3";
            return this.UpdateInvoiceDStatus(tran, dicParam);
        }

        /// <summary>
        /// 汽车销售发票明细状态修改-作废
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam">必须包含:INVOICE_D_ID,MODIFIER,UPDATE_CONTROL_ID</param>
        /// <returns>1-成功,其他-失败</returns>
        public string UpdateInvoiceDStatus_Invalidate(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Writes state "2"; the caller's dictionary still holds this value after the method
            // returns.
            dicParam["INVOICE_STATE"] = "2";
            return this.UpdateInvoiceDStatus(tran, dicParam);
        }

        /// <summary>
        /// 汽车销售发票明细状态修改-已使用
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam">必须包含:INVOICE_D_ID,MODIFIER,UPDATE_CONTROL_ID</param>
        /// <returns>1-成功,其他-失败</returns>
        public string UpdateInvoiceDStatus_Used(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Writes state "1". When such a detail is a batch's next number,
            // UpdateNextInvoiceNoForAll treats it as consumed and moves on.
            dicParam["INVOICE_STATE"] = "1";
            return this.UpdateInvoiceDStatus(tran, dicParam);
        }

        /// <summary>
        /// 汽车销售发票新增
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns>汽车销售发票ＩＤ</returns>
        public string AddCarSaleInvoice(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // A new sale invoice gets a GUID and state "0". No number, price or date is stored
            // until UpdateCarSaleInvoice_SetInvoiceNo runs.
            string newID = StringHelper.GetGUID();
            dicParam["CAR_SALE_INVOICE_ID"] = newID;
            dicParam["INVOICE_STATE"] = "0";//未使用

            #region 检查参数
            StringBuilder errorSB = new StringBuilder();
            // These four values are required. VIN and REMARK are bound in the insert below, but an
            // empty value is not rejected.
            if (!dicParam.ContainsKey("SUB_SALE_ORDER_CODE") || string.IsNullOrEmpty(dicParam["SUB_SALE_ORDER_CODE"]))
            {
                errorSB.Append("销售子订单号[SUB_SALE_ORDER_CODE]不能为空;");
                errorSB.Append("$");
            }
            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                errorSB.Append("专营店ID[DLR_ID]不能为空;");
                errorSB.Append("$");
            }
            if (!dicParam.ContainsKey("CONTRACT_NO") || string.IsNullOrEmpty(dicParam["CONTRACT_NO"]))
            {
                errorSB.Append("销售合同号[CONTRACT_NO]不能为空;");
                errorSB.Append("$");
            }
            if (!dicParam.ContainsKey("CREATOR") || string.IsNullOrEmpty(dicParam["CREATOR"]))
            {
                errorSB.Append("创建人[CREATOR]不能为空;");
                errorSB.Append("$");
            }
            if (errorSB.Length > 0)
            {
                throw new DataAccessException(errorSB.ToString());
            }
            #endregion

            // CREATOR also fills MODIFIER. QueryCarSaleInvoice joins this row by CONTRACT_NO =
            // SALE_CONTRACT_CODE, so CONTRACT_NO must equal the order detail's contract code for
            // the row to appear there.
            int retVal = SqlQueryParser.Update(@"INSERT INTO T_FI_BU_CAR_SALE_INVOICE
                (CAR_SALE_INVOICE_ID /*汽车销售发票ID*/,
                SUB_SALE_ORDER_CODE /*销售子订单号*/,
                CONTRACT_NO /*销售合同号*/,
                VIN /*VIN码*/,
                INVOICE_STATE /*发票标志*/,
                REMARK /*备注*/,
                CREATOR /*创建人*/,
                MODIFIER /*最后更新人*/,
                DLR_ID /*专营店ID*/)
                VALUES
                (@CAR_SALE_INVOICE_ID,
                @SUB_SALE_ORDER_CODE,
                @CONTRACT_NO,
                @VIN,
                @INVOICE_STATE,
                @REMARK,
                @CREATOR,
                @CREATOR,
                @DLR_ID)
                ",
              dicParam, 
              tran,
              new string[] {
              "CAR_SALE_INVOICE_ID",
              "SUB_SALE_ORDER_CODE",
              "CONTRACT_NO",
              "VIN",
              "INVOICE_STATE",
              "REMARK",
              "CREATOR",
              "DLR_ID" });
            if (!(retVal > 0))
            {
                throw new ConcurrencyException();
            }
            return newID;
        }

        /// <summary>
        /// 汽车销售发票绑定发票号
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam">必须包含CAR_SALE_INVOICE_ID,INVOICE_PRICE,INVOICE_DATE,INVOICE_TYPE,INVOICE_NO,INVOICE_EMP_NAME</param>
        /// <returns>1-成功</returns>
        public string UpdateCarSaleInvoice_SetInvoiceNo(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Numbering moves the invoice to state "1", and the name of the person issuing it is
            // recorded as MODIFIER.
            dicParam["INVOICE_STATE"] = "1";
            dicParam["MODIFIER"] = dicParam["INVOICE_EMP_NAME"];


            #region 检查参数

            StringBuilder errorSB = new StringBuilder();
            if (!dicParam.ContainsKey("CAR_SALE_INVOICE_ID") || string.IsNullOrEmpty(dicParam["CAR_SALE_INVOICE_ID"]))
            {
                errorSB.Append("汽车销售发票ID[CAR_SALE_INVOICE_ID]不能为空;");
                errorSB.Append("$");
            }
            if (!dicParam.ContainsKey("INVOICE_PRICE") || string.IsNullOrEmpty(dicParam["INVOICE_PRICE"]))
            {
                errorSB.Append("开票价[INVOICE_PRICE]不能为空;");
                errorSB.Append("$");
            }
            if (!dicParam.ContainsKey("INVOICE_DATE") || string.IsNullOrEmpty(dicParam["INVOICE_DATE"]))
            {
                errorSB.Append("开票日期[INVOICE_DATE]不能为空;");
                errorSB.Append("$");
            }
            if (!dicParam.ContainsKey("INVOICE_TYPE") || string.IsNullOrEmpty(dicParam["INVOICE_TYPE"]))
            {
                errorSB.Append("发票类型[INVOICE_TYPE]不能为空;");
                errorSB.Append("$");
            }
            if (!dicParam.ContainsKey("INVOICE_NO") || string.IsNullOrEmpty(dicParam["INVOICE_NO"]))
            {
                errorSB.Append("发票号[INVOICE_NO]不能为空;");
                errorSB.Append("$");
            }
            if (!dicParam.ContainsKey("INVOICE_EMP_NAME") || string.IsNullOrEmpty(dicParam["INVOICE_EMP_NAME"]))
            {
                errorSB.Append("开票人[INVOICE_EMP_NAME]不能为空;");
                errorSB.Append("$");
            }
            if (errorSB.Length > 0)
            {
                throw new DataAccessException(errorSB.ToString());
            }
            #endregion

            #region 数据检查
            // The price must both read as a number and be above zero: "0", "-5" and "abc" all get
            // the same message.
            if (!StringHelper.IsDouble(dicParam["INVOICE_PRICE"]))
            {
                throw new DataAccessException("开票价须是大于0的数字.");
            }

            if (NumberHelper.ToDecimal(dicParam["INVOICE_PRICE"]) <= 0)
            {
                throw new DataAccessException("开票价须是大于0的数字.");
            }

            // INVOICE_DATE must parse here and must also fit 'YYYY-MM-DD HH24:MI:SS' for the
            // TO_DATE in the update.
            if (!StringHelper.IsDateTime(dicParam["INVOICE_DATE"]))
            {
                throw new DataAccessException("开票日期格式不正确.");
            }

            #endregion

            #region 检查发票信息是否存在
            // The current row is read again through QueryCarSaleInvoice, outside tran, to obtain
            // its UPDATE_CONTROL_ID, so the caller does not supply one.
            IDictionary<string, string> newParam = new Dictionary<string, string>();
            newParam = ObjectExtentions.DicConstruct(dicParam);
            newParam["CAR_SALE_INVOICE_ID"] = dicParam["CAR_SALE_INVOICE_ID"];


            DataTable dtTempInvoice = this.QueryCarSaleInvoice(newParam);
            // That query returns only details that meet its payment and sale-type conditions, so
            // an invoice whose order does not qualify is reported as not existing.
            if (dtTempInvoice.Rows.Count < 1)
            {
                throw new DataAccessException("汽车销售发票开票记录不存在.");
            }
            #endregion


            // The control value from the first returned row becomes the match value for the
            // update.
            dicParam["UPDATE_CONTROL_ID"] = dtTempInvoice.Rows[0]["UPDATE_CONTROL_ID"].ToString();
            // Sets the number, price, date, type, issuer and state in one statement and renews
            // UPDATE_CONTROL_ID.
            int retVal = SqlQueryParser.Update(@"UPDATE T_FI_BU_CAR_SALE_INVOICE
                 SET INVOICE_PRICE     = @INVOICE_PRICE /*开票价*/,
                     INVOICE_DATE      = TO_DATE(@INVOICE_DATE, 'YYYY-MM-DD HH24:MI:SS') /*开票日期*/,
                     INVOICE_TYPE      = @INVOICE_TYPE /*发票类型*/,
                     INVOICE_NO        = @INVOICE_NO /*发票号*/,
                     INVOICE_STATE     = @INVOICE_STATE /*发票标志*/,
                     INVOICE_EMP_NAME  = @INVOICE_EMP_NAME /*开票人*/,
                     LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/,
                     MODIFIER          = @MODIFIER /*最后更新人*/,
                     UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
               WHERE 1 = 1
                 AND CAR_SALE_INVOICE_ID = @CAR_SALE_INVOICE_ID
                 AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID",
              dicParam, 
              tran,
              new string[] {
              "INVOICE_PRICE",
              "INVOICE_DATE",
              "INVOICE_TYPE",
              "INVOICE_NO",
              "INVOICE_STATE",
              "INVOICE_EMP_NAME",
              "MODIFIER",
              "CAR_SALE_INVOICE_ID",
              "UPDATE_CONTROL_ID" });

            return "1";
        }

        /// <summary>
        /// 汽车销售发票作废
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam">必须包含CAR_SALE_INVOICE_ID,MODIFIER,UPDATE_CONTROL_ID</param>
        /// <returns>1-成功</returns>
        public string UpdateCarSaleInvoice_Invalidate(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Invalidation writes state "2", but the WHERE clause matches only an invoice
            // currently in state "1". An unnumbered or already invalidated invoice therefore fails
            // with ConcurrencyException.
            dicParam["INVOICE_STATE"] = "2";
            #region 检查参数
            StringBuilder errorSB = new StringBuilder();
            if (!dicParam.ContainsKey("CAR_SALE_INVOICE_ID") || string.IsNullOrEmpty(dicParam["CAR_SALE_INVOICE_ID"]))
            {
                errorSB.Append("汽车销售发票ID[CAR_SALE_INVOICE_ID]不能为空;");
                errorSB.Append("$");
            }
            if (!dicParam.ContainsKey("MODIFIER") || string.IsNullOrEmpty(dicParam["MODIFIER"]))
            {
                errorSB.Append("最后更新人[MODIFIER]不能为空;");
                errorSB.Append("$");
            }
            if (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                errorSB.Append("并发控制字段[UPDATE_CONTROL_ID]不能为空;");
                errorSB.Append("$");
            }
            if (errorSB.Length > 0)
            {
                throw new DataAccessException(errorSB.ToString());
            }
            #endregion

            int retVal = SqlQueryParser.Update(@"UPDATE T_FI_BU_CAR_SALE_INVOICE
                 SET INVOICE_STATE     = @INVOICE_STATE /*发票标志*/,
                     LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/,
                     MODIFIER          = @MODIFIER /*最后更新人*/,
                     UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
               WHERE 1 = 1
                 AND CAR_SALE_INVOICE_ID = @CAR_SALE_INVOICE_ID
                 AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                 AND INVOICE_STATE = '1'",
              dicParam, 
              tran,
              new string[] {
              "INVOICE_STATE",
              "MODIFIER",
              "CAR_SALE_INVOICE_ID",
              "UPDATE_CONTROL_ID" });

            if (!(retVal > 0))
            {
                throw new ConcurrencyException();
            }
            return "1";
        }
        #endregion

        #region 发票管理业务重组部分

        /// <summary>
        /// 刷新专营店的发票信息
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string UpdateNextInvoiceNoForAll(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Takes the INVOICE_D_ID of a detail just consumed and keeps its batch pointing at an
            // unused number. It returns at once if NEXT_INVOICE_NO is still unused, otherwise
            // advances it within the batch. When the batch has no unused number left, it closes
            // the batch ("2") and activates the dealer's next batch of the same type.
            IDictionary<string, string> newParam;
            string retStr = "";
            string dlrid = "";
            //取得发票批次信息        
            newParam = new Dictionary<string, string>();
            newParam = ObjectExtentions.DicConstruct(dicParam);
            newParam["INVOICE_D_ID"] = dicParam["INVOICE_D_ID"];
            // The batch is found from the detail. Anything other than exactly one row throws at
            // the end of this method.
            DataTable MInfoTable = this.QueryInvoiceMInfoByInvoiceNo(tran, newParam);
            if (MInfoTable.Rows.Count == 1)
            {
                //取出下一个需要被使用的发票号
                newParam = new Dictionary<string, string>();
                newParam = ObjectExtentions.DicConstruct(dicParam);
                // Looks up the detail holding the batch's current next number; INVOICE_ID keeps
                // the lookup inside this batch.
                newParam["INVOICE_NO"] = MInfoTable.Rows[0]["NEXT_INVOICE_NO"].ToString();
                newParam["INVOICE_ID"] = MInfoTable.Rows[0]["INVOICE_ID"].ToString();
                // The type and dealer are kept for the search in other batches once this one is
                // used up.
                retStr = MInfoTable.Rows[0]["INVOICE_TYPE"].ToString();
                dlrid =  MInfoTable.Rows[0]["DLR_ID"].ToString();
                DataTable DInfoTable = this.QueryInvoiceDInfo(tran, newParam);
                // If the next number does not have exactly one detail row, nothing changes and "1"
                // is returned from the end.
                if (DInfoTable.Rows.Count == 1)
                {
                    //达到预期状态？（注意：原批次内的发票/车辆可能未经过申请就实交，所以会发现明细对应的发票不是“未使用”的情况。）
                    //此时，切换到新的，后续批次中寻找、更新。
                    if (DInfoTable.Rows[0]["INVOICE_STATE"].ToString().Equals("0"))
                    {
                        return "1";//未使用。                                                
                    }
                    //预期状态NO!去找批次中未被使用的那张

                    newParam = new Dictionary<string, string>();
                    newParam = ObjectExtentions.DicConstruct(dicParam);
                    newParam["BATCH_NO"] = MInfoTable.Rows[0]["BATCH_NO"].ToString();
                    newParam["INVOICE_STATE"] = "0";//未使用
                    // Details come back in numeric order, so Rows[0] is the lowest unused number.
                    // In a batch 00100 to 00104 with 00100 and 00101 used, NEXT_INVOICE_NO becomes
                    // "00102".
                    DataTable DInfoTable2 = this.QueryInvoiceDInfo(tran, newParam);
                    if (DInfoTable2.Rows.Count > 0)
                    {
                        newParam = new Dictionary<string, string>();
                        newParam = ObjectExtentions.DicConstruct(dicParam);
                        newParam["NEXT_INVOICE_NO"] = DInfoTable2.Rows[0]["INVOICE_NO"].ToString();
                        newParam["INVOICE_ID"] = MInfoTable.Rows[0]["INVOICE_ID"].ToString();
                        // These are the batch's UPDATE_CONTROL_ID and MODIFIER as read at the
                        // start. A concurrent change since then throws ConcurrencyException, and
                        // the next number is not moved.
                        newParam["UPDATE_CONTROL_ID"] = MInfoTable.Rows[0]["UPDATE_CONTROL_ID"].ToString();
                        newParam["MODIFIER"] = MInfoTable.Rows[0]["MODIFIER"].ToString();

                        //更新Next_Invoice_No
                        if (this.UpdateInvoiceNextNo(tran, newParam).Equals("1"))
                        {
                            return "1";
                        }
                    }
                    else
                    {
                        //该批次搜罗完毕(最后一张发票号使用时)，修改Batchstatus
                        newParam = new Dictionary<string, string>();
                        newParam = ObjectExtentions.DicConstruct(dicParam);
                        newParam["INVOICE_ID"] = MInfoTable.Rows[0]["INVOICE_ID"].ToString();
                        // State "2" closes the batch; UpdateInvoiceMStatus allows this from "0" or
                        // "1" and throws if the batch is already closed.
                        newParam["BATCH_STATE"] = "2";
                        newParam["MODIFIER"] = "system";//新增或者修改人，只能是这里
                        newParam["UPDATE_CONTROL_ID"] = MInfoTable.Rows[0]["UPDATE_CONTROL_ID"].ToString();
                        this.UpdateInvoiceMStatus(tran, newParam);

                        //开始去找该专营店同一发票类型的，其他批次中未使用的发票
                        newParam = new Dictionary<string, string>();
                        newParam = ObjectExtentions.DicConstruct(dicParam);
                        newParam["INVOICE_TYPE"] = retStr;
                        newParam["DLR_ID"] = dlrid;
                        // QueryMinInvoiceNo picks an unused, enabled detail from the dealer's
                        // batches of this type, favouring the smallest BATCH_NO. Only its
                        // INVOICE_ID is used.
                        DataTable MinNo = this.QueryMinInvoiceNo(tran, newParam);
                        if (MinNo.Rows.Count == 0)
                        {
                            //说明没有符合条件的，彻底没有，返回1即可
                            return "1";
                        }

                        //找得到，查之。
                        //开始查对应的批次信息
                        newParam = new Dictionary<string, string>();
                        newParam = ObjectExtentions.DicConstruct(dicParam);
                        newParam["INVOICE_ID"] = MinNo.Rows[0]["INVOICE_ID"].ToString();
                        DataTable BDataInfo = this.QueryInvoiceMInfo(tran, newParam);
                        if (BDataInfo.Rows.Count == 1)
                        {
                            // A waiting batch ("0") is activated, and one already active ("1")
                            // needs nothing. Any other state that still holds unused numbers is
                            // reported as an inconsistency.
                            if (BDataInfo.Rows[0]["BATCH_STATE"].ToString().Equals("0"))
                            {
                                //修改新批次状态为：正常派发状态
                                newParam = new Dictionary<string, string>();
                                newParam = ObjectExtentions.DicConstruct(dicParam);
                                newParam["INVOICE_ID"] = BDataInfo.Rows[0]["INVOICE_ID"].ToString();
                                newParam["BATCH_STATE"] = "1";
                                newParam["MODIFIER"] = "system";//新增或者修改人
                                newParam["UPDATE_CONTROL_ID"] = BDataInfo.Rows[0]["UPDATE_CONTROL_ID"].ToString();
                                // When the batch was created by AddInvoiceInfo, it still has
                                // NEXT_INVOICE_NO equal to its BEGIN_NO, so numbering resumes from
                                // its start.
                                this.UpdateInvoiceMStatus(tran, newParam);
                                return "1";
                            }
                            else if (BDataInfo.Rows[0]["BATCH_STATE"].ToString().Equals("1"))
                            {
                                //标志已经更新到位
                                return "1";
                            }
                            else
                            {
                                throw new DataAccessException("异常:该批次下存在未使用的发票号,批次ID:" + MinNo.Rows[0]["INVOICE_ID"].ToString());
                            }

                        }
                        else
                        {
                            // newParam here holds the INVOICE_ID taken from MinNo.
                            throw new DataAccessException("发票批次信息不存在,批次ID:" + newParam["INVOICE_ID"]);

                        }

                    }
                }

            }
            else
            {
                throw new DataAccessException("没有找到下一个发票号的明细.");

            }
            // Reached when the lookup of the next number's detail did not return exactly one row.
            return "1";
        }

        /// <summary>
        /// 当发票打印被认可后,在订单里做一下更新
        /// </summary>        
        /// <returns>影响的行数</returns>
        public int UpdateSaleContractForInvoice(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Marks an order detail as invoiced with IS_INVOICE and INVOICE_PRICE from dicParam.
            // The match uses the detail's control value, which QueryCarSaleInvoice returns as
            // UPDATE_CONTROL_ID_O_D.
            SqlQueryParser sqlParser = new SqlQueryParser();
            int retVal = -1;
            #region 检查参数
            StringBuilder errorSB = new StringBuilder();
            if (!dicParam.ContainsKey("SALE_ORDER_D_ID") || string.IsNullOrEmpty(dicParam["SALE_ORDER_D_ID"]))
            {
                errorSB.Append("[SALE_ORDER_D_ID]不能为空;");
                errorSB.Append("$");
            }
            if (!dicParam.ContainsKey("UPDATE_CONTROL_ID_O_D") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID_O_D"]))
            {
                errorSB.Append("[UPDATE_CONTROL_ID_O_D]不能为空;");
                errorSB.Append("$");
            }
            #endregion
            // This check runs without tran and requires exactly one detail with the given ID and
            // control value; any other count means the order changed since it was read.
            sqlParser.Sql(@"SELECT 1
                          FROM T_VE_BU_SALE_ORDER_D
                         WHERE 1 = 1
                        ");
            sqlParser.Sql("SALE_ORDER_D_ID", "   AND SALE_ORDER_D_ID = @SALE_ORDER_D_ID");
            sqlParser.Sql("UPDATE_CONTROL_ID_O_D", "   AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID_O_D");
            DataTable dataTable = sqlParser.Query(dicParam, null);
            if(dataTable.Rows.Count != 1) 
                throw new DataAccessException("订单信息被修改，请重新获取");
            //销售子订单信息更新
            string sqlTexta = @"UPDATE T_VE_BU_SALE_ORDER_D A SET A.IS_INVOICE=@IS_INVOICE, A.INVOICE_PRICE=@INVOICE_PRICE, A.UPDATE_CONTROL_ID=SYS_GUID()
                    WHERE A.SALE_ORDER_D_ID=@SALE_ORDER_D_ID AND A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID_O_D";
            // The update repeats the control-value test, so a change between the check and the
            // update still surfaces as ConcurrencyException.
            retVal = SqlQueryParser.Update(sqlTexta, dicParam, tran, new string[] { "IS_INVOICE", "INVOICE_PRICE", "SALE_ORDER_D_ID", "UPDATE_CONTROL_ID_O_D" });
            if (!(retVal > 0)) throw new ConcurrencyException();

            // For sale type "5" with an AGENT_DELIVERY_LINK, the same invoice values are copied to
            // every detail of the linked order. Those rows are matched by SALE_ORDER_ID with no
            // control-value test.
            if (dicParam.SafeGet("SALE_TYPE_ID") == "5" && !string.IsNullOrEmpty(dicParam.SafeGet("AGENT_DELIVERY_LINK")))
            {
                string sqlTextA = @"UPDATE T_VE_BU_SALE_ORDER_D A
   SET A.IS_INVOICE        = @IS_INVOICE,
       A.INVOICE_PRICE     = @INVOICE_PRICE,
       A.UPDATE_CONTROL_ID = SYS_GUID()
 WHERE A.SALE_ORDER_ID= @AGENT_DELIVERY_LINK";
                retVal = SqlQueryParser.Update(sqlTextA, dicParam, tran, new string[] { "IS_INVOICE", "INVOICE_PRICE", "AGENT_DELIVERY_LINK"});
                if (!(retVal > 0))
                    throw new ConcurrencyException("代异店交车更新异店订单明细的发票信息失败！");
                // In this case the method returns the row count of the linked-order update;
                // otherwise it returns that of the main detail update.
                return retVal;
            }
            else return retVal;
        }

        /// <summary>
        /// Reads the database clock as text in 'yyyy-mm-dd hh24:mi:ss' form and parses it with
        /// DateTime.Parse, so the result is the server's time, not the application host's. tran may
        /// be null.
        /// </summary>
        public DateTime GetServerTime(DbTransaction tran = null)
        {
            IDictionary<string, string> tempDic = new Dictionary<string, string>();
            tempDic["dlr_id"] = "1";
            SqlQueryParser sqlParser = new SqlQueryParser();
            sqlParser.Sql("select to_char(sysdate, 'yyyy-mm-dd hh24:mi:ss') from dual");

            DataTable dtTemp = sqlParser.Query(tempDic, tran);
            return DateTime.Parse(dtTemp.Rows[0][0].ToString());
        }

        /// <summary>
        /// 发票推送成功后，更新发票信息
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int UpdateInvoiceFeed(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Flags the sale invoice with EXTEND_FILED_ONE = '1', which QueryCarSaleInvoice
            // exposes as IS_PZ (0 when null), and records USER_ID as modifier. The row is matched
            // on its ID alone, with no control value.
            int retVal = SqlQueryParser.Update(@"update t_fi_bu_car_sale_invoice t set
              t.extend_filed_one='1',
              t.modifier=@USER_ID,
              t.last_updated_date=systimestamp
              where t.car_sale_invoice_id=@CAR_SALE_INVOICE_ID", 
              dicParam, 
              tran,
              new string[] {
             "USER_ID",
             "CAR_SALE_INVOICE_ID" });

            // Zero rows means no sale invoice has that ID.
            if (!(retVal > 0)) throw new ConcurrencyException();
            return retVal;
        }

        /// <summary>
        /// 检测发票的版本
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns>true:1.1版本发票,false:1.0发票</returns>
        public bool CheckInvoiceFeed(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Looks for sale invoice rows with the supplied SUB_SALE_ORDER_CODE, VIN and DLR_ID.
            // The answer is inverted: true when none exist, false when at least one does, as the
            // return documentation describes.
            SqlQueryParser sqlParser = new SqlQueryParser();
            sqlParser.Sql(@"SELECT t.UPDATE_CONTROL_ID
                          FROM t_fi_bu_car_sale_invoice T
                         WHERE 1=1
                        ");
            sqlParser.Sql("SUB_SALE_ORDER_CODE", " AND SUB_SALE_ORDER_CODE = @SUB_SALE_ORDER_CODE");
            sqlParser.Sql("VIN", " AND VIN = @VIN");       
            sqlParser.Sql("DLR_ID", " AND DLR_ID = @DLR_ID");

            DataTable dtTemp = sqlParser.Query(dicParam, tran);
            if (dtTemp.Rows.Count > 0)
            {
                return false;//1.0版本
            }
            else
            {
                return true;//1.1版本
            }
        }
        #endregion
    }
}
