/*
 * Manages summary invoice records in T_VE_BU_OTH_INV_COLLECT and their linked detail rows in
 * T_VE_BU_OTH_INV, running SQL through SqlQueryParser inside the DbTransaction the caller passes
 * in; GetSqlByOthAppID is the one method that opens its own transaction. The public methods move a
 * summary record through status codes written to ASTATUS: 25 on audit, 35 on export, 40 when an
 * invoice number is registered, 45 on confirmation and 55 after sending. Registration accepts only
 * a record already at 35, and export, registration and sending copy the new status onto the detail
 * rows. Several header updates use UPDATE_CONTROL_ID as an optimistic lock: they match the
 * caller's value, replace it with SYS_GUID() and treat zero affected rows as a conflict. Status
 * codes and defaults are written into the caller's own dictionary, so the caller sees them after
 * the call returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Common;
using System.Data;
using VELTALIX.TEC.Data.Data2;
using EVRILIO.Tools;
using System.Collections;
using EVRILIO.DataAccess.Common.Interface;

namespace EVRILIO.DataAccess.Vehicle.Finance
{
    public partial class DHostOthInv
    {


        /// <summary>
        /// Copies each listed enabled row of T_VE_BU_OTH_INV into T_VE_BU_OTH_INV_TMP, tagging
        /// every copy with the given guid so the batch can be found again by UPDATE_CONTROL_ID.
        /// Returns the guid if at least one non-blank id was processed and the transaction
        /// committed. Returns an empty string if every id is blank or if any insert throws; in that
        /// case all inserts are rolled back.
        /// </summary>
        private string GetSqlByOthAppID(string othApp_id_list, string guid)
        {
            string rtn = string.Empty;

            Dictionary<string, string> pms = new Dictionary<string, string>();
            SqlQueryParser parser = new SqlQueryParser();
            // Purges temp rows older than one day before the new batch is added. This call is made
            // without the transaction opened below, so the rollback in the catch does not cover
            // it.
            parser.Sql("DELETE T_VE_BU_OTH_INV_TMP WHERE CREATED_DATE < SYSDATE - 1");
            parser.Update(pms);

            DbTransaction tran = null;
            try
            {
                try
                {
                    // One transaction spans every insert, so a failure on any id leaves none of
                    // the batch behind.
                    tran = Gateway.Default.BeginTransaction();
                    // Example: "A, ,B" splits into "A", " " and "B"; the blank middle entry is
                    // skipped and only A and B are copied. An empty input string yields a single
                    // blank entry, so nothing is inserted and the method returns an empty string.
                    string[] id_list = othApp_id_list.Split(new char[] { ','});
                    for (int i = 0; i < id_list.Length; i++)
                    {
                        if (id_list[i].Trim() == string.Empty)
                        {
                            continue;
                        }
                        pms = new Dictionary<string, string>();
                        pms["INV_OTH_ID"] = id_list[i].Trim();
                        pms["UPDATE_CONTROL_ID"] = guid;
                        parser = new SqlQueryParser();

                        // The three fragments join into a single INSERT ... SELECT. The CREATOR
                        // column takes NVL(LINK_ORDER_ID,'L') from the source row, not a user id,
                        // and UPDATE_CONTROL_ID takes the batch guid.
                        parser.Sql(@"INSERT INTO T_VE_BU_OTH_INV_TMP
                   (INV_OTH_ID, INV_OTH_ITEM_ID, INV_OTH_TYPE_ID, DLR_ID, INV_OTH_NUM, PRICE, INV_OTH_SUM, MODEL_NAME, 
                       CAR_BRAND_CODE, CREATOR,  MODIFIER, INV_OTH_NO,UPDATE_CONTROL_ID)
                   SELECT INV_OTH_ID, INV_OTH_ITEM_ID, INV_OTH_TYPE_ID, DLR_ID, INV_OTH_NUM, PRICE, INV_OTH_SUM, MODEL_NAME,");
                        parser.Sql("UPDATE_CONTROL_ID", @" CAR_BRAND_CODE, NVL(LINK_ORDER_ID,'L'),  MODIFIER, INV_OTH_NO,@UPDATE_CONTROL_ID ");
                        parser.Sql("INV_OTH_ID", @" FROM T_VE_BU_OTH_INV I WHERE I.IS_ENABLE='1' AND I.INV_OTH_ID=@INV_OTH_ID");

                        parser.Update(pms, tran);
                        // The result is set only after an insert call returns, so an id list with
                        // no usable entries still returns an empty string.
                        rtn = guid;
                    }

                    tran.Commit();
                }
                catch (Exception)
                {
                    // The exception is swallowed here; callers can detect the failure only through
                    // the empty return value.
                    rtn = string.Empty;
                    if (tran != null)
                    {
                        tran.Rollback();
                    }
                }
            }
            finally
            {
                // Runs on both the commit and the rollback paths, so the transaction is always
                // released.
                if (tran != null)
                {
                    tran.Dispose();
                }
            }

            return rtn;
        }

        #region 审核

        /// <summary>
        /// 销售一部-其他销售发票管理 提交-》审核
        /// 对没有收单的汇总表进行审核操作
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public IDictionary<string, object> AuditCollectOtherInvoice(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Marks the record as audited (status 25) and hands the rest of the work to
            // UpdateStatusOfCollectOtherInvoice with the same transaction.
            dicData["ASTATUS"] = "25";
            return UpdateStatusOfCollectOtherInvoice(tran, dicData);
        }

        #endregion

        #region 生成流水号

        /// <summary>
        /// 生成其他销售汇总开票单的流水号
        /// 其他销售发票明细—》生成
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public string SaveOtherCollectInvSerial(DbTransaction tran, IDictionary<string, string> dicData)
        {

            // When DELETE is "1", the stored serial number is cleared instead of set, and the
            // method returns without running any of the serial checks.
            if (dicData.ContainsKey("DELETE") && dicData["DELETE"] == "1")
            {
                #region 取消
                string sqlLast = "";
                // Clears ORDER_SERIAL only if the row still carries the caller's
                // UPDATE_CONTROL_ID, then issues a new control id so any other holder of the old
                // value will fail.
                sqlLast = @"UPDATE T_VE_BU_OTH_INV_COLLECT A
                           SET A.ORDER_SERIAL       = '' /*发票流水号*/,
                               A.MODIFIER           = @USER_ID /*最后更新人员*/,
                               A.LAST_UPDATED_DATE  = SYSDATE /*最后更新时间*/,
                               A.UPDATE_CONTROL_ID  = SYS_GUID() /*并发控制字段*/
                         WHERE 1 = 1
                           AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                           AND A.OTH_INV_COLLECT_ID = @OTH_INV_COLLECT_ID";
                int last = SqlQueryParser.Update(sqlLast, dicData, tran, "USER_ID", "UPDATE_CONTROL_ID", "OTH_INV_COLLECT_ID");
                // Zero affected rows means the row is missing or someone else changed it first.
                if (last <= 0)
                {
                    throw new ConcurrencyException();
                }

                 return "";
                #endregion
            }
            else
            {
                #region 流水号生成  

                // A serial is required for the set path; the message says the serial number cannot
                // be empty.
                if (!dicData.ContainsKey("ORDER_SERIAL") || string.IsNullOrEmpty(dicData["ORDER_SERIAL"]))
                    throw new Exception("流水号不能为空");
                
                // Builds the prefix for error messages: for ROWNO "3" it becomes "@第3行，", and
                // without ROWNO it is just "@".
                string rowno =dicData.ContainsKey("ROWNO")? string.Format("@第{0}行，",dicData["ROWNO"]):"@" ;

                //1.检测流水号是否已经执行

                SqlQueryParser parser = new SqlQueryParser();
                // A single SELECT FROM DUAL returns three values: the largest numeric serial used
                // in the last twelve months, how many records in that window already use the
                // requested serial (N), and the serial currently stored on this record.
                parser.Sql(@"SELECT (SELECT MAX(TO_NUMBER(T.ORDER_SERIAL))
                  FROM T_VE_BU_OTH_INV_COLLECT T
                 WHERE T.CREATED_DATE > ADD_MONTHS(SYSDATE, -12)) as MAX_ORDER_SERIAL,");
                parser.Sql("ORDER_SERIAL", @"(SELECT COUNT(1)
                  FROM T_VE_BU_OTH_INV_COLLECT T
                 WHERE T.CREATED_DATE > ADD_MONTHS(SYSDATE, -12)
                   AND T.ORDER_SERIAL = @ORDER_SERIAL) as N,");
                parser.Sql("OTH_INV_COLLECT_ID",@"(SELECT MAX(T.ORDER_SERIAL)
                  FROM T_VE_BU_OTH_INV_COLLECT T
                 WHERE T.OTH_INV_COLLECT_ID = @OTH_INV_COLLECT_ID) as ORDER_SERIAL");
                     parser.Sql(" FROM DUAL");
                DataTable dt = parser.Query(dicData);

                    // A record that already holds a serial is rejected, so a second assignment
                    // must go through the DELETE path first.
                    if (dt !=null && dt.Rows.Count>0 && dt.Rows[0]["ORDER_SERIAL"].ToString() !="")
                    {
                        throw new Exception(string.Format("{0}已登记过流水号，请勾选未登记的数据。",rowno));
                    }

                    // Any other use of the same serial within twelve months is rejected. The
                    // message offers MAX_ORDER_SERIAL from the query as its suggestion.
                    if (dt != null && dt.Rows.Count > 0 && dt.Rows[0]["N"].ToString() != "0")
                    {
                        throw new Exception(string.Format("@流水号“{0}”已经使用过，建议使用最小流水号：“{1}”。", dicData["ORDER_SERIAL"], dt.Rows[0]["MAX_ORDER_SERIAL"]));
                    }


                //执行流水号生成，回滚流水号
                string sql = "";


                    // Uses the same optimistic lock as the clear path: it matches the caller's
                    // UPDATE_CONTROL_ID, then replaces it.
                    sql =@"UPDATE T_VE_BU_OTH_INV_COLLECT A
                           SET A.ORDER_SERIAL       = @ORDER_SERIAL /*发票流水号*/,
                               A.MODIFIER           = @MODIFIER /*最后更新人员*/,
                               A.LAST_UPDATED_DATE  = SYSDATE /*最后更新时间*/,
                               A.UPDATE_CONTROL_ID  = SYS_GUID() /*并发控制字段*/
                         WHERE 1 = 1
                           AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                           AND A.OTH_INV_COLLECT_ID = @OTH_INV_COLLECT_ID";
                    int count = SqlQueryParser.Update(sql, dicData, tran, "ORDER_SERIAL", "MODIFIER", "UPDATE_CONTROL_ID", "OTH_INV_COLLECT_ID");
                    // Zero rows means the record was changed or removed since it was read. This
                    // path reports a generic failure, not a ConcurrencyException.
                    if (count <= 0)
                    {
                        throw new Exception("生成失败！");
                    }
                    return "";
                #endregion
            }
        }


        #endregion

        #region 导出

        /// <summary>
        /// 修改导出状态
        /// 导出完成 更改为下发
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public string UpOtherCollectInvExportStatus(DbTransaction tran, IDictionary<string, string> dicData)
        {
            string sqlLast = "";
           
            // Both status keys are written into the caller's dictionary. ASTATUS goes to the
            // header and INV_OTH_STATUS to the detail rows, both as 35, the status
            // IssueCollectOtherInvoice requires.
            dicData["ASTATUS"] = "35";
            dicData["INV_OTH_STATUS"] = "35";

           // Stamps EXPORT_DATE, moves the header to status 35 and rotates its control id. Only
           // enabled rows that still carry the caller's UPDATE_CONTROL_ID match.
           sqlLast = @"UPDATE T_VE_BU_OTH_INV_COLLECT
                               SET MODIFIER           = @USER_ID /*最后更新人员*/,
                                   EXPORT_DATE        = SYSDATE /*导出日期*/,
                                   LAST_UPDATED_DATE  = SYSDATE /*最后更新时间*/,
                                   UPDATE_CONTROL_ID  = SYS_GUID() /*并发控制字段*/,
                                   ASTATUS            = @ASTATUS /*汇总开票单状态 */
                             WHERE 1 = 1
                               AND IS_ENABLE = '1'
                               AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                               AND OTH_INV_COLLECT_ID = @OTH_INV_COLLECT_ID";
            int last = SqlQueryParser.Update(sqlLast, dicData, tran, "OTH_INV_COLLECT_ID", "UPDATE_CONTROL_ID", "USER_ID", "ASTATUS");

            // A missed header update aborts before any detail row is touched.
            if (last <= 0)
            {
                throw new ConcurrencyException();
            }


            // Moves every enabled detail row linked to the header to the same status. These rows
            // are matched by collect id only, without a control id check.
            sqlLast = @"UPDATE T_VE_BU_OTH_INV
                               SET INV_OTH_STATUS    = @INV_OTH_STATUS /*状态*/,
                                   MODIFIER          = @USER_ID /*最后更新人员*/,
                                   LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/,
                                   UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                             WHERE 1 = 1
                               AND IS_ENABLE = '1'
                               AND OTH_INV_COLLECT_ID = @OTH_INV_COLLECT_ID";

            // The detail row count is not checked, so a header with no enabled details still
            // counts as exported.
            int nums = SqlQueryParser.Update(sqlLast, dicData, tran, "OTH_INV_COLLECT_ID", "USER_ID", "INV_OTH_STATUS");
            return "";
        }


        #endregion

        /// <summary>
        /// 校验流水号
        /// </summary>
        public void CheckOrderSerial(int minSerial,int num)
        {
            // Throws if a block of num serials starting at minSerial would collide with serials
            // used in the last twelve months, suggesting the next free serial instead. It returns
            // quietly if the block is free.
            IDictionary<string, string> dic = new Dictionary<string, string>();
            DataTable dt = null;

            //第一步 检测是否全部使用过了
            SqlQueryParser parser = new SqlQueryParser();
            // The block runs from minSerial to minSerial+num-1; for minSerial 100 and num 5 that
            // is 100 to 104. A count of zero ends the check at once.
            parser.Sql(string.Format(@"SELECT COUNT(0) N FROM T_VE_BU_OTH_INV_COLLECT WHERE CREATED_DATE > ADD_MONTHS(SYSDATE, -12)
               AND TO_NUMBER(ORDER_SERIAL) BETWEEN {0} AND {1}",minSerial,(minSerial+num-1)));
            dt = parser.Query(dic);
            //已使用次数为0
            if (dt != null && dt.Rows[0]["N"].ToString() == "0")
                return;
            
            parser.Clear();
            // Otherwise all serials from the twelve-month window are loaded in numeric order to
            // find where the used run ends.
            parser.Sql(@"SELECT ORDER_SERIAL FROM T_VE_BU_OTH_INV_COLLECT 
               WHERE CREATED_DATE > ADD_MONTHS(SYSDATE, -12) ORDER BY  TO_NUMBER(ORDER_SERIAL)");
            dt = parser.Query(dic);

            //找出最后串号
            int lstSerial = 0;
            int iSerial = 0;
            // Tracks the last serial seen and stops at the first gap wider than num, unless
            // minSerial already follows the last one. Example: used serials 1, 2, 3 and 10 with
            // minSerial 3 and num 2. The counter reaches 3, stops at 10 because 10 > 2+3 and 3 !=
            // 4, and then suggests 4.
            foreach (DataRow dr in dt.Rows)
            {
                //非数字的不处理
                if (!int.TryParse(dr["ORDER_SERIAL"].ToString(), out iSerial))
                {
                    continue;
                }

                //流水号断开
                if (iSerial > (num + lstSerial) && minSerial != lstSerial + 1)
                    break;
                lstSerial = iSerial;
            }

            // Only a minSerial that directly follows the last serial kept is accepted; any other
            // value raises the suggestion message.
            if (minSerial != lstSerial + 1)
            {
                throw new Exception(string.Format("@使用最小流水号“{0}”会与已使用过的流水号冲突，建议使用最小流水号“{1}”。",minSerial, (lstSerial + 1)));
            }
        }


        #region 发票号登记

        /// <summary>
        /// 其他销售发票明细-》发票号登记
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public string IssueCollectOtherInvoice(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // dicParam later receives every key of dicData plus values from the database row, and
            // it drives the two final updates.
            IDictionary<string, string> dicParam = ObjectExtentions.DicConstruct(dicData);
            #region 1.参数检测（基础、关联）


            if (!dicData.ContainsKey("OTH_INV_COLLECT_NO") || string.IsNullOrEmpty(dicData["OTH_INV_COLLECT_NO"]))
            {
                throw new DataAccessException("汇总开票单编号为空");
            }

            if (!dicData.ContainsKey("INVOICE_NO") || string.IsNullOrEmpty(dicData["INVOICE_NO"]))
            {
                throw new DataAccessException("发票号码为空");
            }

            // Invoice numbers longer than 8 characters are refused before any database access.
            if (dicData["INVOICE_NO"].Length > 8)
            {
                throw new Exception("@发票号不能大于8位，请检测重新输入！");
            }


            if (!dicData.ContainsKey("INVOICE_DATE") || string.IsNullOrEmpty(dicData["INVOICE_DATE"]))
            {
                throw new DataAccessException("发票号码登记日期为空");
            }


            if (!dicData.ContainsKey("GROU_MONEY") || string.IsNullOrEmpty(dicData["GROU_MONEY"]))
            {
                throw new DataAccessException("总金额为空");
            }

            // Optional amounts and counts default to "0", so the insert below always receives a
            // value for each of them.
            if (!dicData.ContainsKey("GROUP_NOTAX_MONEY") || string.IsNullOrEmpty(dicData["GROUP_NOTAX_MONEY"]))
            {
                dicData["GROUP_NOTAX_MONEY"] = "0";
            }
            if (!dicData.ContainsKey("RET_AMOUNT") || string.IsNullOrEmpty(dicData["RET_AMOUNT"]))
            {
                dicData["RET_AMOUNT"] = "0";
            }
            if (!dicData.ContainsKey("RET_AMOUNT_TAX") || string.IsNullOrEmpty(dicData["RET_AMOUNT_TAX"]))
            {
                dicData["RET_AMOUNT_TAX"] = "0";
            }
            if (!dicData.ContainsKey("CAR_TYPE_PRICE") || string.IsNullOrEmpty(dicData["CAR_TYPE_PRICE"]))
            {
                dicData["CAR_TYPE_PRICE"] = "0";
            }
            if (!dicData.ContainsKey("CAR_TYPE_TAX") || string.IsNullOrEmpty(dicData["CAR_TYPE_TAX"]))
            {
                dicData["CAR_TYPE_TAX"] = "0";
            }
            if (!dicData.ContainsKey("COLLECT_NUM") || string.IsNullOrEmpty(dicData["COLLECT_NUM"]))
            {
                dicData["COLLECT_NUM"] = "0";
            }
            if (!dicData.ContainsKey("PNAME") || string.IsNullOrEmpty(dicData["PNAME"]))
            {
                dicData["PNAME"] = "0";
            }
            if (!dicData.ContainsKey("INV_REMARK") || string.IsNullOrEmpty(dicData["INV_REMARK"]))
            {
                dicData["INV_REMARK"] = "";
            }

            //特有字段
            if (dicData.ContainsKey("INV_OTH_TYPE_NAME") && dicData.ContainsKey("TAX_AMT") && dicData.ContainsKey("PAY_CODE") && dicData.ContainsKey("PAY_NAME"))
            {
                dicData["INV_REMARK"] =dicData["INV_OTH_TYPE_NAME"]+"|"+dicData["TAX_AMT"]+"|"+dicData["PAY_CODE"]+"|"+dicData["PAY_NAME"];
            }

            // The operator id is required because it fills CREATOR and MODIFIER in the statements
            // below.
            if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"]))
            {
                throw new DataAccessException("操作人为空");
            }


            #endregion
            #region 2.数据校验

            //检测是否生成了汇总开票单号发票号码对应数据
            dicParam["OTH_INV_COLLECT_NO"] = dicData["OTH_INV_COLLECT_NO"];
            DataTable dt = null;
            string sqlLast = "";
            SqlQueryParser parser = new SqlQueryParser();
            // Loads the enabled header for the given collect number, along with IMPORT_NUM: the
            // number of enabled invoice-import rows already filed under that number.
            parser.Sql(@"SELECT A.OTH_INV_COLLECT_ID, /*汇总开票单ID*/
                               A.OTH_INV_COLLECT_NO, /*汇总开票单编号*/
                               A.INVOICE_NO, /*发票号*/
                               A.ASTATUS, /*汇总开票单状态*/
                               A.MODEL_NAME, /*模块名称*/
                               A.CAR_BRAND_CODE, /*品牌编码*/
                               A.UPDATE_CONTROL_ID /*并发控制字段*/,
                               A.INV_OTH_SUM,/*总金额*/
                               A.TAX_AMT,/*税额*/
                               (SELECT COUNT(1)
                                  FROM T_VE_DB_INVOICE_IMPORT I
                                 WHERE I.COLLECT_BILL_NO = A.OTH_INV_COLLECT_NO
                                   AND I.IS_ENABLE = '1') IMPORT_NUM
                          FROM T_VE_BU_OTH_INV_COLLECT A /*其他销售发票汇总表*/
                         WHERE A.IS_ENABLE = '1'
                           "); parser.Condition("OTH_INV_COLLECT_NO", " AND A.OTH_INV_COLLECT_NO = @OTH_INV_COLLECT_NO");
            dt = parser.Query(dicData);

            if (dt == null || dt.Rows.Count <= 0)
            {
                throw new Exception("@汇总编号“" + dicData["OTH_INV_COLLECT_NO"] + "”不存在！");
            }

            // A header that already has an invoice number cannot be registered again.
            if (dt.Rows[0]["INVOICE_NO"].ToString() != "")
            {
                throw new Exception("@发票号“" + dicData["INVOICE_NO"] + " " + dicData["OTH_INV_COLLECT_NO"] + "”已登记过！");
            }

            // Only headers at status 35, the value set by UpOtherCollectInvExportStatus, may be
            // registered.
            if (dt.Rows[0]["ASTATUS"].ToString() != "35")
            {
                throw new Exception("@发票号“" + dicData["INVOICE_NO"] + " " + dicData["OTH_INV_COLLECT_NO"] + "”不符合登记条件！");
            }
            else
            {

                #region 校验 发票号对应的总金额与扣款汇总的是否一致

                // The header total and the submitted GROU_MONEY must be equal once both are
                // converted to double; for example "100.50" matches a stored 100.5.
                if (Convert.ToDouble(dt.Rows[0]["INV_OTH_SUM"]) != Convert.ToDouble(dicData["GROU_MONEY"]))
                {
                    throw new Exception("@发票号“" + dicData["INVOICE_NO"] + "”对应的总金额与扣款时不一致，请确认。");
                }

                #endregion
            }
            //提取品牌、车型、品牌获取 
            dicData["CAR_BRAND_CODE"] = dt.Rows[0]["CAR_BRAND_CODE"].ToString();
            // The brand always comes from the header. The tax amount comes from the header only
            // when the caller did not supply GROUP_TAX.
            if (!dicData.ContainsKey("GROUP_TAX") || string.IsNullOrEmpty(dicData["GROUP_TAX"]))
            {
                dicData["GROUP_TAX"] = dt.Rows[0]["TAX_AMT"].ToString();
            }




            //检测发票号是否重复登记

            IDictionary<string, string> dicQuery = new Dictionary<string, string>(dicData);
            // The query excludes the record being registered, so it finds only other enabled
            // headers that already carry this invoice number.
            dicQuery["EXCLUDE_COLLECT_NO"] = dicData["OTH_INV_COLLECT_NO"].Trim();

            parser = new SqlQueryParser();
            parser.Sql(@"SELECT A.OTH_INV_COLLECT_ID                              
                          FROM T_VE_BU_OTH_INV_COLLECT A
                         WHERE A.IS_ENABLE = '1'
                           "); parser.Sql("EXCLUDE_COLLECT_NO", " AND A.OTH_INV_COLLECT_NO <> @EXCLUDE_COLLECT_NO ");

            parser.Condition("INVOICE_NO", " AND A.INVOICE_NO = @INVOICE_NO");
            DataTable dtRepeat = parser.Query(dicQuery);

            // One match on another header is enough to refuse the registration.
            if (dtRepeat != null && dtRepeat.Rows.Count >= 1)
            {
                throw new Exception(dicData["OTH_INV_COLLECT_NO"] + " " + dicData["INVOICE_NO"] + " 发票号码重复登记！");
            }


            //如果不存在对应的开票信息则插入发票号明细信息
            if (dt.Rows[0]["IMPORT_NUM"].ToString() == "0")
            {
                // Creates the import record only when none exists yet for this collect number, so
                // an existing import row is kept and not duplicated.
                dicData["COLLECT_BILL_NO"] = dicData["OTH_INV_COLLECT_NO"];
                // INVOICE_DATE must be in YYYY-MM-DD form for TO_DATE to accept it, and the row
                // gets fresh SYS_GUID values for its id and control id.
                sqlLast = @"INSERT INTO T_VE_DB_INVOICE_IMPORT
                              (IMPORT_ID,
                               CAR_BRAND_CODE,
                               INVOICE_NO,
                               COLLECT_BILL_NO,
                               INVOICE_DATE,
                               GROU_MONEY,
                               GROUP_NOTAX_MONEY,
                               GROUP_TAX,
                               COLLECT_NUM,
                               CREATOR,
                               CREATED_DATE,
                               MODIFIER,
                               LAST_UPDATED_DATE,
                               UPDATE_CONTROL_ID,
                               RET_AMOUNT,
                               RET_AMOUNT_TAX,
                               PNAME,
                               CAR_TYPE_PRICE,
                               CAR_TYPE_TAX)
                            VALUES
                              (SYS_GUID(), /*导入记录ID*/
                               @CAR_BRAND_CODE, /*品牌编码*/
                               @INVOICE_NO, /*发票号 8位发票号*/
                               @COLLECT_BILL_NO, /*申请单号*/
                               TO_DATE(@INVOICE_DATE, 'YYYY-MM-DD'), /*开票日期*/
                               @GROU_MONEY, /*总金额*/
                               @GROUP_NOTAX_MONEY, /*不含税金额*/
                               @GROUP_TAX, /*税额*/
                               @COLLECT_NUM, /*数量*/
                               @USER_ID, /*创建人*/
                               SYSDATE, /*创建时间*/
                               @USER_ID, /*最后更新人员*/
                               SYSDATE, /*最后更新时间*/
                               SYS_GUID(), /*并发控制字段*/
                               @RET_AMOUNT, /*折扣返利金额*/
                               @RET_AMOUNT_TAX, /*折扣返利税额*/
                               @PNAME, /*14位车型码*/
                               @CAR_TYPE_PRICE, /*车型金额*/
                               @CAR_TYPE_TAX /*车型税额*/   
                               )";
                int last = SqlQueryParser.Update(sqlLast, dicData, tran, "INVOICE_NO", "CAR_BRAND_CODE", "COLLECT_BILL_NO", "INVOICE_DATE", "GROU_MONEY", "GROUP_NOTAX_MONEY", "GROUP_TAX", "COLLECT_NUM", "USER_ID", "RET_AMOUNT", "RET_AMOUNT_TAX", "PNAME", "CAR_TYPE_PRICE", "CAR_TYPE_TAX");
                // A failed insert aborts before the header is updated.
                if (last <= 0)
                {
                    throw new Exception("@保存数据失败！");
                }
            }

            // Copies every input value into dicParam, turning null values into empty strings.
            foreach (KeyValuePair<string, string> pm in dicData)
            {
                dicParam[pm.Key] = pm.Value == null ? string.Empty : pm.Value.ToString();
            }

            // The id, brand and model are then taken from the database row, overriding anything
            // the caller passed, and the new status is 40.
            dicParam["OTH_INV_COLLECT_ID"] = dt.Rows[0]["OTH_INV_COLLECT_ID"].ToString();
            dicParam["CAR_BRAND_CODE"] = dt.Rows[0]["CAR_BRAND_CODE"].ToString();
            dicParam["MODEL_NAME"] = dt.Rows[0]["MODEL_NAME"].ToString();   //汇总开票单管理 保持一致
            dicParam["ASTATUS"] = "40";

            #endregion
            #region 3.更新数据

            // Writes the invoice number and date, status 40 and the confirmed total and tax to the
            // header, matched by collect number. Unlike the other header updates in this class, it
            // neither checks nor replaces UPDATE_CONTROL_ID.
            sqlLast = @"UPDATE T_VE_BU_OTH_INV_COLLECT A /*其他销售发票汇总表*/
                               SET A.INVOICE_NO        = @INVOICE_NO, /*发票号码*/
                                   A.INVOICE_DATE      = TO_DATE(@INVOICE_DATE, 'YYYY-MM-DD'), /*发票号码登记时间*/
                                   A.MODIFIER          = @USER_ID, /*最后更新人员*/
                                   A.ASTATUS           = @ASTATUS,
                                   A.INV_OTH_SUM       = @GROU_MONEY,
                                   A.TAX_AMT           = @GROUP_TAX,
                                   A.LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/
                             WHERE 1 = 1
                               AND A.IS_ENABLE = '1'
                               AND A.OTH_INV_COLLECT_NO = @OTH_INV_COLLECT_NO /*汇总开票单编号*/";
            int nums = SqlQueryParser.Update(sqlLast, dicParam, tran, "INVOICE_NO", "INVOICE_DATE", "USER_ID", "OTH_INV_COLLECT_NO", "ASTATUS", "GROU_MONEY", "GROUP_TAX");
            // Exactly one header row must change; zero or several affected rows raise a
            // ConcurrencyException.
            if (nums != 1)
            {
                throw new ConcurrencyException("登记其他销售单的发票号码失败");
            }

            sqlLast = @"UPDATE T_VE_BU_OTH_INV A /*其他销售发票*/
                           SET A.INV_OTH_STATUS    = @INV_OTH_STATUS, /*状态*/
                               A.MODIFIER          = @USER_ID, /*最后更新人员*/
                               A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                               A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段 */
                         WHERE 1 = 1
                           AND A.IS_ENABLE = '1'
                           AND A.OTH_INV_COLLECT_ID = @OTH_INV_COLLECT_ID";
            // Detail rows receive the same status 40 as the header. Their update count is not
            // checked.
            dicParam["INV_OTH_STATUS"] = dicParam["ASTATUS"];
            nums = SqlQueryParser.Update(sqlLast, dicParam, tran, "INV_OTH_STATUS", "USER_ID","OTH_INV_COLLECT_ID");
            #endregion
            return "";
        }

        #endregion

        #region 确认

        /// <summary>
        /// 确认
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public IDictionary<string, object> CheckCollectOtherInvoice(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Marks the record as confirmed (status 45) and hands the rest of the work to
            // UpdateStatusOfCollectOtherInvoice with the same transaction.
            dicData["ASTATUS"]="45";
            return UpdateStatusOfCollectOtherInvoice(tran, dicData);

           
        }

        #endregion

        #region 发送

        /// <summary>
        /// 发送
        /// 其他销售发票明细--发送
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public string AuditSendCollectOtherInvoice(DbTransaction tran, IDictionary<string, string> dicData)
        {
            //获取行数
            String ROWNO = dicData["ROWNO"];

            // 判断数据1.专营店。2.其他销售发票明细。3.单据类别
            SqlQueryParser parser = new SqlQueryParser();
            // dicData must contain ROWNO, since it is read directly for the error messages. The
            // query locates the header by id and control id and counts its enabled dealer, its
            // enabled detail rows and its enabled sale type.
            parser.Sql(@"SELECT (SELECT COUNT(1)
                          FROM T_VE_DB_DLR_SALEINFO DLR
                         WHERE DLR.DLR_ID = A.APPLY_DLR_ID
                           AND DLR.IS_ENABLE = '1') DLR_NUM,
                       (SELECT COUNT(1)
                          FROM T_VE_BU_OTH_INV INV
                         WHERE INV.OTH_INV_COLLECT_ID = A.OTH_INV_COLLECT_ID
                           AND INV.IS_ENABLE = '1') INV_NUM,
                       (SELECT COUNT(1)
                          FROM T_VE_DB_OTHER_SALE_TYPE OST
                         WHERE OST.OTHER_SALE_TYPE_ID = A.INV_OTH_TYPE_ID
                           AND OST.IS_ENABLE = '1') TYPE_NUM
                  FROM T_VE_BU_OTH_INV_COLLECT A
                  WHERE 1=1");
            parser.Condition("OTH_INV_COLLECT_ID", "AND A.OTH_INV_COLLECT_ID=@OTH_INV_COLLECT_ID");
            parser.Condition("UPDATE_CONTROL_ID", " AND A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
            DataTable dt = parser.Query(dicData);
            // No matching row means the id or control id no longer matches, which is reported as
            // concurrent modification.
            if (dt == null || dt.Rows.Count == 0)
            {
                throw new Exception("@并发操作！");
            }
            //用于校验
            DataRow dr = dt.Rows[0];
            // Each missing related record stops the send with a message naming the row number.
            if (dr["DLR_NUM"].ToString() == "0") throw new Exception("@第" + ROWNO + "行，单据对应的专营店不存在！");
            if (dr["INV_NUM"].ToString() == "0") throw new Exception("@第" + ROWNO + "行，单据对应的申请单不存在！");
            if (dr["TYPE_NUM"].ToString() == "0") throw new Exception("@第" + ROWNO + "行，单据对应的单据类别不存在！");

            //发送应收接口
            #region 发送SAP-S004

            Dictionary<string, object> dic = new Dictionary<string, object>();
            // The receivable interface rows are inserted through DSAPInterface within the caller's
            // transaction, passing only the collect id.
            DSAPInterface srv = new DSAPInterface();
            IDictionary<string, object> dicParam = new Dictionary<string, object>();
            dicParam["OTH_INV_COLLECT_ID"] = dicData["OTH_INV_COLLECT_ID"];
            dic = srv.InsertSAPS004(tran, dicParam);
            // An INSERT_ROWS of "0" means nothing was produced to send, and the status is left
            // unchanged.
            if (dic["INSERT_ROWS"].ToString() == "0")
            {
                throw new Exception("@第" + ROWNO + "行：数据无效，无法发送！");
            }
            #endregion


            #region 修改状态

            // Status 55 is written into the caller's dictionary before the header update reads it.
            dicData["ASTATUS"] = "55";

            // The header update must affect at least one row, otherwise a ConcurrencyException is
            // raised after the interface rows have been inserted in the same transaction.
            int result = UpdateOtherCollectInvoiceStatus(tran, dicData);
            if (result <= 0)
            {
                throw new ConcurrencyException();
            }

            //对应明细表也要修改
            string sqlLast = @"UPDATE T_VE_BU_OTH_INV
                               SET INV_OTH_STATUS    = @ASTATUS /*状态*/,
                                   MODIFIER          = @USER_ID /*最后更新人员*/,
                                   LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/,
                                   UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                             WHERE 1 = 1
                               AND IS_ENABLE = '1'
                               AND OTH_INV_COLLECT_ID = @OTH_INV_COLLECT_ID";

             // Detail rows follow the header to status 55. The affected row count is ignored.
             SqlQueryParser.Update(sqlLast, dicData, tran, "ASTATUS", "USER_ID", "OTH_INV_COLLECT_ID");
            #endregion
            return "";
        }

        #endregion
    }
}
