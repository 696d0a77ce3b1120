/*
 * Creates import-vehicle summary orders and moves them through the database: one master row and
 * one detail row for each purchase-order detail are inserted, and details are then audited or
 * reverse-audited one at a time. The master follows a detail change only once every detail shares
 * the new status. Audit and reverse audit also change the linked purchase-order detail. They call
 * CheckImportTotalOrderStatus inside the same transaction, after the detail update, so the count
 * already sees that change. ExportImportTotalOrder writes one log row per pending group and, only
 * when no group failed, aggregates the log into T_VE_BU_IMPORT_TOTAL_OUT. The other methods read
 * these tables or edit exported rows.
 */
using System;
using System.Collections.Generic;
using System.Text;

using EVRILIO.DataAccess;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Vehicle.BaseData;

using System.Data.Common;
using System.Data;


namespace EVRILIO.DataAccess.Vehicle.Bill
{
    public class DImportTotalOrder
    {
        /// <summary>
        /// Prefix of the statement keys passed to DBHelper.UpdateDataInfo. AddImportTotalOrder
        /// appends a statement name to it, so the master and detail inserts are named by this path
        /// plus a name rather than by SQL text in this file.
        /// </summary>
        string strPath = "CYVATRA/整车管理/单据/进口车汇总单/";
        /// <summary>
        /// 创建（保存）进口车汇总单
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public IDictionary<string, object> AddImportTotalOrder(DbTransaction tran, IDictionary<string, object> dicData)
        {
            string sqlString = string.Empty;
            IDictionary<string, object> dicRes = new Dictionary<string, object>();

            // ToStringDict builds the string dictionary that the inserts receive. The loop below
            // then copies every string value from dicData again under the same key, so those
            // entries hold the original text. Non-string entries such as the #dtDetail# table are
            // read from dicData directly. Keys in this method are wrapped in # characters, unlike
            // the plain keys used by the other methods.
            IDictionary<string, string> addDic = dicData.ToStringDict();
            DataTable dtDetail = null;

            foreach (KeyValuePair<string, object> kv in dicData)
            {
                if (kv.Value is string)
                {
                    addDic[kv.Key] = kv.Value.ToString();
                }
            }

            int execCount = 0;

            //专营店
            if (!addDic.ContainsKey("#DLR_ID#") || string.IsNullOrEmpty(addDic["#DLR_ID#"].ToString()))
            {
                // The dealer ID feeds both GetOrderCode and the inserts. A missing key or an empty
                // value stops the method before anything is written.
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DImportTotalOrder.AddImportTotalOrder,获取专营店ID失败！");
            }
            //创建人
            if (!addDic.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(addDic["#USER_ID#"].ToString()))
            {
                // Checked before any database call, so a failure here leaves the transaction
                // untouched.
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DImportTotalOrder.AddImportTotalOrder,获取当前登录用户ID失败！");
            }

            // The detail table is read from dicData rather than addDic because it is a DataTable.
            // Only the key's presence is checked here, not the value's type.
            if (!dicData.ContainsKey("#dtDetail#"))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DImportTotalOrder.AddImportTotalOrder,获取采购单明细清单失败！");
            }

            // A value of another type makes this cast throw InvalidCastException.
            dtDetail = (DataTable)dicData["#dtDetail#"];

            // Each detail row supplies one purchase-order detail ID from this column. The check
            // runs before GetOrderCode and before any insert.
            if (!dtDetail.Columns.Contains("#PUR_ORDER_D_ID#"))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DImportTotalOrder.AddImportTotalOrder,获取采购单明细ID失败！");
            }

            //获取单号：
            string TOTAL_NO = DBHelper.GetOrderCode(tran, OrderCodeType.进口车汇总单, addDic["#DLR_ID#"]);

            // The number comes from GetOrderCode inside the same transaction, keyed by the dealer
            // ID. It is returned to the caller together with the new master ID.
            addDic["#TOTAL_NO#"] = TOTAL_NO;

            // The master ID is a new GUID. It stays in addDic for the whole method, so every
            // detail insert in the loop below still has the same #TOTAL_ID# available.
            string TOTAL_ID = StringHelper.GetGUID();
            addDic["#TOTAL_ID#"] = TOTAL_ID;

            int iCount = dtDetail.Rows.Count;

            // TOTAL_QTY is the number of detail rows, stored as text: a table of 4 rows gives "4".
            // A table with no rows is not rejected. It yields a master with "0" and no detail
            // inserts.
            addDic["#TOTAL_QTY#"] = iCount.ToString();

            //=================保存主单==========================//
            execCount = DBHelper.UpdateDataInfo(addDic, strPath + "新增进口车汇总主单", tran);
            // Zero affected rows is reported as ConcurrencyException. This method does no rollback
            // itself, so the caller that owns tran decides whether anything written so far is
            // kept.
            if (execCount <= 0)
            {
                throw new ConcurrencyException();
            }
            //=================保存明细==========================//

            string totalDid = string.Empty;

            // Runs one detail insert per row, in table order. addDic is reused: each pass
            // overwrites #TOTAL_D_ID# with a fresh GUID and #PUR_ORDER_D_ID# with the row's value,
            // while the master keys stay in place. An insert that affects no row throws, leaving
            // the details inserted before it to the transaction.
            for (int i = 0; i < iCount; i++)
            {
                totalDid = StringHelper.GetGUID();
                addDic["#TOTAL_D_ID#"] = totalDid;
                addDic["#PUR_ORDER_D_ID#"] = dtDetail.Rows[i]["#PUR_ORDER_D_ID#"].ToString();
                execCount = DBHelper.UpdateDataInfo(addDic, strPath + "新增进口车汇总明细单", tran);
                if (execCount <= 0)
                {
                    throw new ConcurrencyException();
                }               
            }
                      
            // The result carries the flag "1", a user message, and the generated number and master
            // ID, so the caller receives the values created here.
            dicRes[MessageType.消息返回标记] = "1";

            dicRes[MessageType.用户提醒信息] = "新增进口车汇总单成功！";
            dicRes["#TOTAL_NO#"] = TOTAL_NO;
            dicRes["#TOTAL_ID#"] = TOTAL_ID;

            return dicRes;
        }

        /// <summary>
        /// 进口车汇总单审核
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        public void AuditImportTotalOrder(DbTransaction tran, IDictionary<string, string> dicData)
        {
            string sqlString = string.Empty;

            int execCount = 0;

            // A null dictionary goes straight to the exception at the end. All six keys must be
            // present and non-empty: the detail and master IDs, the purchase-order detail ID, the
            // user, and two concurrency tokens. UPDATE_CONTROL_ID guards the detail row and
            // UPDATE_CONTROL_ID_M guards the master row.
            if (dicData != null)
            {
                #region 参数校验

                //汇总子单ID
                if (!dicData.ContainsKey("TOTAL_D_ID") || string.IsNullOrEmpty(dicData["TOTAL_D_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DImportTotalOrder.AuditImportTotalOrder,获取汇总单子单ID失败！");
                }
                //汇总主单ID
                if (!dicData.ContainsKey("TOTAL_ID") || string.IsNullOrEmpty(dicData["TOTAL_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DImportTotalOrder.AuditImportTotalOrder,获取汇总单主单ID失败！");
                }
                //采购单子单ID
                if (!dicData.ContainsKey("PUR_ORDER_D_ID") || string.IsNullOrEmpty(dicData["PUR_ORDER_D_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DImportTotalOrder.AuditImportTotalOrder,获取采购单子单ID失败！");
                }
                //创建人
                if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DImportTotalOrder.AuditImportTotalOrder,获取当前登录用户ID失败！");
                }
                //更新控制字段
                if (!dicData.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicData["UPDATE_CONTROL_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DImportTotalOrder.AuditImportTotalOrder,获取并发控制字段失败！");
                }
                //更新控制字段
                if (!dicData.ContainsKey("UPDATE_CONTROL_ID_M") || string.IsNullOrEmpty(dicData["UPDATE_CONTROL_ID_M"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DImportTotalOrder.AuditImportTotalOrder,获取主表并发控制字段失败！");
                }
                #endregion

                // One anonymous PL/SQL block runs both updates in a single call. The summary
                // detail moves from TOTAL_STATUS '1' to '2' only if its UPDATE_CONTROL_ID still
                // matches the caller's token. The linked purchase-order detail moves from
                // PUR_STATUS '330' to '400' and gets CAR_ASSIGN_TYPE '2'. Each update renews its
                // row's UPDATE_CONTROL_ID with SYS_GUID(), so a token read before this call no
                // longer matches afterwards.
                sqlString = @"BEGIN 
                          UPDATE T_VE_BU_IMPORT_TOTAL_ORDER_D A
                              SET A.TOTAL_STATUS      = '2', /*汇总状态*/
                              A.MODIFIER          = @USER_ID, /*最后更新人员*/
                              A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                              A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                              WHERE A.TOTAL_D_ID = @TOTAL_D_ID
                              AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                              AND A.TOTAL_STATUS='1';
                      
                          UPDATE T_VE_BU_PUR_ORDER_D
                            SET PUR_STATUS        = '400', /*采购单状态*/
                                CAR_ASSIGN_TYPE   = '2', /*车辆分配类型*/
                                LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                                MODIFIER          = @USER_ID, /*最后更新人员*/
                                UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                        WHERE PUR_ORDER_D_ID = @PUR_ORDER_D_ID
                            AND PUR_STATUS = '330';
                      END;";


                // The string array names the dictionary keys bound to the @ names in the block. A
                // result of zero or less is treated as a concurrency conflict, and the master is
                // then left alone.
                execCount = SqlQueryParser.Update(sqlString, dicData, tran, new string[] { "USER_ID", "TOTAL_D_ID", "UPDATE_CONTROL_ID", "PUR_ORDER_D_ID" });
                if (execCount <= 0)
                {
                    throw new ConcurrencyException();
                }

                // CheckImportTotalOrderStatus compares each detail's status with TOTAL_STATUS, so
                // the target value '2' is written into dicData first. This also changes the
                // caller's dictionary. The check runs after the update in the same transaction, so
                // the detail just audited already counts as '2'.
                dicData["TOTAL_STATUS"] = "2";

                //判断主单是否需要更新成审核状态
                if (CheckImportTotalOrderStatus(tran, dicData))
                {
                    // Take a master with three details, two already at '2', whose third is audited
                    // now. The count of differing details is 0, so the master moves from '1' to
                    // '2'. If another detail were still '1', the master would stay. The master
                    // update needs its own token and also requires status '1'.
                    sqlString = @"UPDATE T_VE_BU_IMPORT_TOTAL_ORDER A
                      SET A.TOTAL_STATUS      = '2', /*汇总状态*/
                      A.MODIFIER          = @USER_ID, /*最后更新人员*/
                      A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                      A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                      WHERE A.TOTAL_ID = @TOTAL_ID
                        AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID_M
                        AND A.TOTAL_STATUS='1'";

                    // A master changed by someone else, or not at '1', updates no row. That throws
                    // after the detail and purchase-order updates have already run, so their fate
                    // rests with the caller's transaction.
                    execCount = SqlQueryParser.Update(sqlString, dicData, tran, new string[] { "USER_ID", "TOTAL_ID", "UPDATE_CONTROL_ID_M" });
                    if (execCount <= 0)
                    {
                        throw new ConcurrencyException();
                    }
                }

            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DImportTotalOrder.AuditImportTotalOrder,获取输入参数失败！");
            }
        }

        /// <summary>
        /// 进口车汇总单反审核
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        public void AntiAuditImportTotalOrder(DbTransaction tran, IDictionary<string, string> dicData)
        {
            string sqlString = string.Empty;

            int execCount = 0;

            // Needs the same six keys as AuditImportTotalOrder and follows the same steps. Only
            // the target values differ.
            if (dicData != null)
            {
                #region 参数校验

                //汇总子单ID
                if (!dicData.ContainsKey("TOTAL_D_ID") || string.IsNullOrEmpty(dicData["TOTAL_D_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DImportTotalOrder.AntiAuditImportTotalOrder,获取汇总单子单ID失败！");
                }
                //汇总主单ID
                if (!dicData.ContainsKey("TOTAL_ID") || string.IsNullOrEmpty(dicData["TOTAL_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DImportTotalOrder.AntiAuditImportTotalOrder,获取汇总单主单ID失败！");
                }
                //采购单子单ID
                if (!dicData.ContainsKey("PUR_ORDER_D_ID") || string.IsNullOrEmpty(dicData["PUR_ORDER_D_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DImportTotalOrder.AntiAuditImportTotalOrder,获取采购单子单ID失败！");
                }
                //创建人
                if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DImportTotalOrder.AntiAuditImportTotalOrder,获取当前登录用户ID失败！");
                }
                //更新控制字段
                if (!dicData.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicData["UPDATE_CONTROL_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DImportTotalOrder.AntiAuditImportTotalOrder,获取并发控制字段失败！");
                }
                //更新控制字段
                if (!dicData.ContainsKey("UPDATE_CONTROL_ID_M") || string.IsNullOrEmpty(dicData["UPDATE_CONTROL_ID_M"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DImportTotalOrder.AntiAuditImportTotalOrder,获取主表并发控制字段失败！");
                }
                #endregion

                // Uses the same guards as the audit block. Here the summary detail goes from '1'
                // to '0' and the purchase-order detail from '330' to '320'; CAR_ASSIGN_TYPE is not
                // touched. A detail already audited to '2' no longer meets TOTAL_STATUS='1', so
                // reversing it affects no summary row.
                sqlString = @"BEGIN 
                      UPDATE T_VE_BU_IMPORT_TOTAL_ORDER_D A
                          SET A.TOTAL_STATUS      = '0', /*汇总状态*/
                          A.MODIFIER          = @USER_ID, /*最后更新人员*/
                          A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                          A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                          WHERE A.TOTAL_D_ID = @TOTAL_D_ID
                            AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                            AND A.TOTAL_STATUS='1';
                      
                    UPDATE T_VE_BU_PUR_ORDER_D
                        SET PUR_STATUS        = '320', /*采购单状态*/
                            LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                            MODIFIER          = @USER_ID, /*最后更新人员*/
                            UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                    WHERE PUR_ORDER_D_ID = @PUR_ORDER_D_ID
                        AND PUR_STATUS = '330';
                      END;";


                // The same result check as the audit path. Zero or less ends the method before the
                // master is considered.
                execCount = SqlQueryParser.Update(sqlString, dicData, tran, new string[] { "USER_ID", "TOTAL_D_ID", "UPDATE_CONTROL_ID", "PUR_ORDER_D_ID" });
                if (execCount <= 0)
                {
                    throw new ConcurrencyException();
                }


                // '0' becomes the value the check compares against, so the master moves only when
                // every detail under it is '0'. For example, with two details where one is already
                // '0' and the other is reversed now, the count is 0. A third detail still at '1'
                // keeps the master at '1'.
                dicData["TOTAL_STATUS"] = "0";

                //判断主单是否需要更新成审核状态
                if (CheckImportTotalOrderStatus(tran, dicData))
                {
                    // As in the audit path, the master update requires TOTAL_STATUS '1' and the
                    // master token. A master already at '2', or changed since it was read, throws
                    // ConcurrencyException.
                    sqlString = @"UPDATE T_VE_BU_IMPORT_TOTAL_ORDER A
                      SET A.TOTAL_STATUS      = '0', /*汇总状态*/
                      A.MODIFIER          = @USER_ID, /*最后更新人员*/
                      A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                      A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                      WHERE A.TOTAL_ID = @TOTAL_ID
                        AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID_M
                        AND A.TOTAL_STATUS='1'";

                    execCount = SqlQueryParser.Update(sqlString, dicData, tran, new string[] { "USER_ID", "TOTAL_ID", "UPDATE_CONTROL_ID_M" });
                    if (execCount <= 0)
                    {
                        throw new ConcurrencyException();
                    }
                }

            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DImportTotalOrder.AntiAuditImportTotalOrder,获取输入参数失败！");
            }
        }

        /// <summary>
        /// 进口车汇总主单状态检查
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns>true：是     false 否</returns>
        public bool CheckImportTotalOrderStatus(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Returns true when no detail of the given master has a status different from
            // TOTAL_STATUS, that is, when all of them already hold that value. Both keys must be
            // present and non-empty before any SQL is built.
            bool result = false;

            if (dicData != null)
            {
                //汇总主单ID
                if (!dicData.ContainsKey("TOTAL_ID") || string.IsNullOrEmpty(dicData["TOTAL_ID"].ToString()))
                {

                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DImportTotalOrder.CheckImportTotalOrderStatus,获取汇总单主单ID失败!");
                }
                //汇总状态
                if (!dicData.ContainsKey("TOTAL_STATUS") || string.IsNullOrEmpty(dicData["TOTAL_STATUS"].ToString()))
                {

                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DImportTotalOrder.CheckImportTotalOrderStatus,获取汇总明细单状态失败!");
                }

            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DImportTotalOrder.CheckImportTotalOrderStatus,获取数据输入参数失败！");
            }

            SqlQueryParser query = new SqlQueryParser();

            // The outer query counts the detail rows of one master. The fragments below are
            // appended in order to form a single statement.
            query.Sql("SELECT COUNT(1)\r\n" +
                                "FROM T_VE_BU_IMPORT_TOTAL_ORDER_D TD\r\n" +
                                "WHERE 1 = 1\r\n" +
                        "");

            query.Sql("TOTAL_ID", "        AND TD.TOTAL_ID = @TOTAL_ID", DbDataType.VarChar);


            // The EXISTS subquery looks up the same detail row again by TOTAL_D_ID and keeps it
            // only if its status differs. Its closing parenthesis sits in the TOTAL_STATUS
            // fragment below, so these two pieces must stay together. No IS_ENABLE condition is
            // applied, so disabled details count too. A NULL status is neither equal nor unequal
            // in SQL, so such rows are not counted.
            query.Sql("        AND EXISTS (SELECT 1\r\n" +
                                "FROM T_VE_BU_IMPORT_TOTAL_ORDER_D TD1\r\n" +
                                "WHERE TD1.TOTAL_D_ID = TD.TOTAL_D_ID\r\n" +
                        "");

            query.Sql("TOTAL_STATUS", "        AND TD1.TOTAL_STATUS <> @TOTAL_STATUS)", DbDataType.VarChar);

            DataTable dt = query.Query(dicData, tran);

            // COUNT without GROUP BY always returns exactly one row, so Rows[0][0] exists. A
            // master with no details at all gives 0 and therefore true.
            int iCount = int.Parse(dt.Rows[0][0].ToString());

            if (iCount == 0)
            {
                result = true;
            }
            else
            {
                result = false;
            }

            return result;
        }


        /// <summary>
        /// 进口车汇总明细列表查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryImportCarTotalAuidt(IDictionary<string, string> dicParam)
        {

            SqlQueryParser query = new SqlQueryParser();

            // Lists detail rows awaiting audit, with purchase-order and vehicle data. The fixed
            // conditions keep enabled details with master and detail both at status '1' and
            // PUR_STATUS_DETAIL '330'. The line starting with -- is an SQL comment that ends at
            // its line break, so it adds no condition. The master token appears as both
            // UPDATE_CONTROL_ID and UPDATE_CONTROL_ID_M; the detail token appears as
            // UPDATE_CONTROL_ID_DETAIL.
            query.Sql("SELECT  0 IS_SELECT,\r\n" +
                                "IO.TOTAL_ID, /*汇总单ID*/\r\n" +
                                "IO.TOTAL_NO, /*汇总单号*/\r\n" +
                                "IO.TOTAL_QTY, /*采购总数*/\r\n" +
                                "IO.TOTAL_STATUS, /*汇总状态*/\r\n" +
                                "IO.IS_ENABLE, /*是否可用*/\r\n" +
                                "DECODE(IO.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME, /*是否可用*/\r\n" +
                                "IO.UPDATE_CONTROL_ID, /*并发控制字段*/\r\n" +
                                "IOD.TOTAL_D_ID, /*汇总单子单ID  GUID*/\r\n" +
                                "IOD.PUR_ORDER_D_ID, /*采购单子单ID*/\r\n" +
                                "IOD.TOTAL_STATUS TOTAL_STATUS_D, /*汇总状态*/\r\n" +
                                "IOD.IS_ENABLE IS_ENABLE_D, /*是否可用*/\r\n" +
                                "DECODE(IOD.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME_D, /*是否可用*/\r\n" +
                                "IOD.UPDATE_CONTROL_ID UPDATE_CONTROL_ID_DETAIL, /*明细并发控制字段*/\r\n" +
                                "VP.PUR_ORDER_CODE, /*采购单单号*/\r\n" +
                                "VP.PUR_ORDER_D_CODE, /*采购单明细单号*/\r\n" +
                                "VP.DLR_SHORT_NAME, /*专营店*/\r\n" +
                                "VP.PURCASH_TYPE_NAME, /* 资金类型*/\r\n" +
                                "VP.SEND_SH_NAME, /*发车仓库 */\r\n" +
                                "VP.RECEIVE_SH_NAME, /*搬入地*/\r\n" +
                                "TO_CHAR(IO.CREATED_DATE,'YYYY-MM-DD HH24:MI:SS') AS CREATED_DATE, /*汇总时间*/\r\n" +
                                "VP.CAR_PRICE, /*车价*/\r\n" +
                                "TO_CHAR(VP.CONFIR_DATE,'YYYY-MM-DD HH24:MI:SS') AS CONFIR_DATE, /*确认时间*/\r\n" +
                                "VB.CAR_BRAND_CN,\r\n" +
                                "VB.CAR_SERIES_CNCODE,\r\n" +
                                "VB.BASE_SERIES_CNCODE,"+
                                "VB.SMALL_CAR_TYPE_CN,\r\n" +
                                "VB.CAR_CONFIG_CODE,\r\n" +
                                "VB.CAR_COLOR_NAMECODE,\r\n" +
                                "VB.CAR_INCOLOR_NAMECODE,\r\n" +
                                "VP.VIN, \r\n" +
                                "TO_CHAR(VP.PUR_DATE,'YYYY-MM-DD HH24:MI:SS') AS PUR_DATE,/*下单时间*/\r\n" +
                                "VP.ORDER_TYPE_NAME,\r\n" +
                                "VB.SMALL_CAR_TYPE_CODE,\r\n" +
                                "VP.PUR_STATUS_DETAIL,\r\n" +
                                "IO.UPDATE_CONTROL_ID AS UPDATE_CONTROL_ID_M\r\n" +
                  "FROM T_VE_BU_IMPORT_TOTAL_ORDER   IO,\r\n" +
                       "T_VE_BU_IMPORT_TOTAL_ORDER_D IOD,\r\n" +
                       "V_VE_PUR_ORDER               VP,\r\n" +
                       "V_VE_BASE_CARTYPECONFIGCOLOR VB\r\n" +
                 "WHERE IO.TOTAL_ID = IOD.TOTAL_ID\r\n" +
                   "AND IOD.PUR_ORDER_D_ID = VP.PUR_ORDER_D_ID\r\n" +
                   "AND VB.CAR_CONFIG_ID = VP.CAR_CONFIG_ID\r\n" +
                   "AND VB.CAR_COLOR_ID = VP.CAR_COLOR_ID\r\n" +
                   "AND VB.CAR_INCOLOR_ID = VP.CAR_INCOLOR_ID\r\n" +
                   "--AND VB.DLR_ID = VP.DLR_ID\r\n" +
                   "AND IOD.IS_ENABLE = '1'\r\n" +
                   "AND VP.PUR_STATUS_DETAIL = '330'\r\n" +
                   "AND IOD.TOTAL_STATUS='1'\r\n" +
                   "AND IO.TOTAL_STATUS='1'\r\n" +
                   "\r\n" +
                        "");
            // Each optional filter is added only when its key exists with a non-empty value. The
            // fixed text already requires IOD.TOTAL_STATUS='1', so a TOTAL_STATUS other than '1'
            // returns no rows.
            if (dicParam.ContainsKey("TOTAL_STATUS") && !string.IsNullOrEmpty(dicParam["TOTAL_STATUS"]))
                query.Sql("TOTAL_STATUS", "   AND IOD.TOTAL_STATUS = @TOTAL_STATUS", DbDataType.VarChar);
            if (dicParam.ContainsKey("TOTAL_D_ID") && !string.IsNullOrEmpty(dicParam["TOTAL_D_ID"]))
                query.Sql("TOTAL_D_ID", "   AND IOD.TOTAL_D_ID = @TOTAL_D_ID", DbDataType.VarChar);
            if (dicParam.ContainsKey("PUR_ORDER_D_ID") && !string.IsNullOrEmpty(dicParam["PUR_ORDER_D_ID"]))
                query.Sql("PUR_ORDER_D_ID", "   AND IOD.PUR_ORDER_D_ID = @PUR_ORDER_D_ID", DbDataType.VarChar);

            // The three ID lists are comma-separated strings. ToSqlInList turns them into quoted
            // IN lists, which are placed in the SQL text rather than bound as parameters.
            if (dicParam.ContainsKey("CAR_CONFIG_IDS") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_IDS"]))
                query.Sql("   AND VP.CAR_CONFIG_ID IN (" + ToSqlInList(dicParam["CAR_CONFIG_IDS"]) + ")");
            if (dicParam.ContainsKey("CAR_COLOR_IDS") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_IDS"]))
                query.Sql("   AND VP.CAR_COLOR_ID IN (" + ToSqlInList(dicParam["CAR_COLOR_IDS"]) + ")");
            if (dicParam.ContainsKey("CAR_IN_COLOR_IDS") && !string.IsNullOrEmpty(dicParam["CAR_IN_COLOR_IDS"]))
                query.Sql("   AND VP.CAR_INCOLOR_ID IN (" + ToSqlInList(dicParam["CAR_IN_COLOR_IDS"]) + ")");

            // Dealer scope uses an explicit DLR_IDS list when one is given. Otherwise the dealers
            // for USER_ID and brand code "4" are fetched through DCommonRule, and USER_ID must
            // then be in dicParam. GetQueryConditionUseOr returns the condition text that is
            // appended.
            if (dicParam.ContainsKey("DLR_IDS") && !string.IsNullOrEmpty(dicParam["DLR_IDS"]))
            {
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_IDS"], "VP.DLR_ID", 600));
            }
            else
            {
                //获取专营店ID
                IDictionary<string, string> dic = new Dictionary<string, string>();
                dic["USER_ID"] = dicParam["USER_ID"];
                dic["CAR_BRAND_CODE"] = "4";

                DCommonRule service = new DCommonRule();
                string dealer = service.QueryUserDealer(dic);

                // When the lookup yields nothing, a fixed IN ('') condition is appended instead,
                // so the query still carries a dealer restriction rather than dropping it.
                if (string.IsNullOrEmpty(dealer))
                {
                    query.Sql(" AND VP.DLR_ID IN ('') ");
                }
                else
                {
                    query.Sql(StringHelper.GetQueryConditionUseOr(dealer, "VP.DLR_ID", 600));
                }
            }

            if (dicParam.ContainsKey("PUR_ORDER_NO") && !string.IsNullOrEmpty(dicParam["PUR_ORDER_NO"]))
                query.Like("PUR_ORDER_NO", "   AND VP.PUR_ORDER_CODE LIKE @PUR_ORDER_NO", PercentSignStyle.Both);
            if (dicParam.ContainsKey("TOTAL_NO") && !string.IsNullOrEmpty(dicParam["TOTAL_NO"]))
                query.Like("TOTAL_NO", "   AND IO.TOTAL_NO LIKE @TOTAL_NO", PercentSignStyle.Both);
            // Creation dates are compared as YYYYMMDD text, so both bounds must be eight-digit
            // strings in that form. The bounds are inclusive because of >= and <=, and either one
            // may be given alone.
            if (dicParam.ContainsKey("TOTAL_BEGIN_DATE") && !string.IsNullOrEmpty(dicParam["TOTAL_BEGIN_DATE"]))
                query.Sql("TOTAL_BEGIN_DATE", "   AND TO_CHAR(IO.CREATED_DATE,'YYYYMMDD') >=  @TOTAL_BEGIN_DATE", DbDataType.VarChar);
            if (dicParam.ContainsKey("TOTAL_END_DATE") && !string.IsNullOrEmpty(dicParam["TOTAL_END_DATE"]))
                query.Sql("TOTAL_END_DATE", "   AND TO_CHAR(IO.CREATED_DATE,'YYYYMMDD') <=  @TOTAL_END_DATE", DbDataType.VarChar);

            // ORDER BY must be the last fragment, after every optional condition; it puts the
            // newest details first.
            query.Sql("ORDER BY IOD.CREATED_DATE DESC");

            return query.QueryPage(dicParam, null);
        }

        /// <summary>
        /// 将逗号分隔的ID清单转换为带引号的SQL IN列表
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        private static string ToSqlInList(string ids)
        {
            // Turns a comma-separated list into quoted SQL literals. Each item is trimmed of
            // spaces, then of surrounding single quotes, and any quotes left inside are doubled
            // before the item is wrapped. Example: " 'A1' ,B'2" becomes 'A1','B''2'. Empty items
            // survive as '': "A,,B" gives 'A','','B'.
            List<string> items = new List<string>();
            foreach (string id in ids.Split(','))
            {
                string item = id.Trim().Trim('\'').Replace("'", "''");
                items.Add("'" + item + "'");
            }
            return string.Join(",", items.ToArray());
        }

        /// <summary>
        /// 导入汇总单导出  生成生产排单
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        public IDictionary<string, object> ExportImportTotalOrder(DbTransaction tran, IDictionary<string, string> dicData)
        {
            string sqlString = string.Empty;
            IDictionary<string, object> dicRes = new Dictionary<string, object>();
            int execCount = 0;
            // CCCCount numbers each problem found, and status becomes "0" at the first one.
            // Neither is reset per row, so after a failure every later log row is also written
            // with IS_ENABLE "0". Those rows also carry the remark text accumulated up to that
            // point.
            int CCCCount = 0;

            string remark = string.Empty;

            string status = "1";        //转换是否成功

            if (dicData != null)
            {
                #region 参数校验

                //ID
                if (!dicData.ContainsKey("TOTAL_ID") || string.IsNullOrEmpty(dicData["TOTAL_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DImportTotalOrder.ExportImportTotalOrder,获取汇总单主单ID失败！");
                }
                //创建人
                if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DImportTotalOrder.ExportImportTotalOrder,获取当前登录用户ID失败！");
                }

                #endregion

            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DImportTotalOrder.ExportImportTotalOrder,获取输入参数失败！");
            }


            // Returns the master's pending purchase details grouped; each returned row becomes one
            // log row below. This call checks TOTAL_ID again.
            System.Data.DataTable dt = this.QueryImportOrderExportRec(dicData, tran);


            // ORDER_MONTH is the local clock's year and month as six digits (yyyyMM). It keys the
            // delete, every log insert, the template check and the final aggregation.
            string month = System.DateTime.Now.ToString("yyyyMM");
            dicData["ORDER_MONTH"] = month;


            // With no pending rows, nothing is deleted or written, and the else branch throws
            // DataAccessException.
            if (dt.Rows.Count > 0)
            {
                // Earlier log rows of this master for the same month are removed first, so a
                // repeated export in one month replaces the log instead of adding to it. The final
                // aggregation sums all log rows for this master and month, so leftover rows would
                // be added in. The delete count is not checked; zero rows is normal.
                sqlString = "DELETE FROM T_VE_BU_IMPORT_OUT_LOG\r\n"
         + "                                                          WHERE TOTAL_ID = @TOTAL_ID\r\n"
         + "                                                            AND ORDER_MONTH = @ORDER_MONTH";

                execCount = EVRILIO.Tools.SqlQueryParser.Update(sqlString, dicData, tran, new string[] { "TOTAL_ID", "ORDER_MONTH" });

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    #region

                    // dicData is reused across rows: each pass overwrites the group's keys, and
                    // brand code "4" is fixed for the lookups that follow.
                    dicData["DLR_ID"] = dt.Rows[i]["DLR_ID"].ToString();
                    dicData["CAR_COLOR_CODE"] = dt.Rows[i]["CAR_COLOR_CODE"].ToString();
                    dicData["CAR_INCOLOR_CODE"] = dt.Rows[i]["CAR_INCOLOR_CODE"].ToString();
                    dicData["CAR_BRAND_CODE"] = "4";
                    dicData["CAR_CONFIG_ID"] = dt.Rows[i]["CAR_CONFIG_ID"].ToString();
                    dicData["QTY"] = dt.Rows[i]["QTY"].ToString();
                    dicData["PUR_ORDER_CODE"] = dt.Rows[i]["PUR_ORDER_CODE"].ToString();
                    //根据车型颜色查询车型基准编码
                    SqlQueryParser queryConfigCode = new SqlQueryParser();


                    // Finds the configuration's codes for this brand, configuration, colors and
                    // dealer; CCC_ATTEST falls back to '0' when it is null. Only the first
                    // matching row is used.
                    queryConfigCode.Sql("SELECT B.CAR_SERIES_CODE,B.BASE_SERIES_CODE,B.CAR_CONFIG_CODE,NVL(A.CCC_ATTEST,'0') AS CCC_ATTEST\r\n" +
                            "FROM V_VE_PRODUCE B,T_MDM_VE_CAR_CONFIG A\r\n" +
                            "WHERE 1=1\r\n" +
                            "AND B.CAR_CONFIG_ID=A.CAR_CONFIG_ID\r\n" +
                        "");
                    queryConfigCode.Sql("CAR_BRAND_CODE", "    AND B.CAR_BRAND_CODE=@CAR_BRAND_CODE", DbDataType.VarChar);
                    queryConfigCode.Sql("CAR_CONFIG_ID", "    AND B.CAR_CONFIG_ID=@CAR_CONFIG_ID", DbDataType.VarChar);
                    queryConfigCode.Sql("CAR_COLOR_CODE", "    AND B.CAR_COLOR_CODE=@CAR_COLOR_CODE", DbDataType.VarChar);
                    queryConfigCode.Sql("CAR_INCOLOR_CODE", "    AND B.CAR_INCOLOR_CODE=@CAR_INCOLOR_CODE", DbDataType.VarChar);
                    queryConfigCode.Sql("DLR_ID", "    AND B.DLR_ID=@DLR_ID", DbDataType.VarChar);
                    DataTable dtConfig = queryConfigCode.Query(dicData, tran);

                    String CAR_CONFIG_CODE = string.Empty;
                    String MODEL_NAME = string.Empty;
                    String PACK_CODE = string.Empty;
                    string strCCC = string.Empty;

                    if (dtConfig.Rows.Count > 0)
                    {
                        CAR_CONFIG_CODE = dtConfig.Rows[0]["BASE_SERIES_CODE"].ToString();
                        // CAR_CONFIG_CODE is split by position. Its first 13 characters become
                        // MODEL_NAME and the next 5 become PACK_CODE, so an 18-character code
                        // splits 13+5 and anything past position 18 is dropped. A code shorter
                        // than 18 characters makes Substring throw ArgumentOutOfRangeException.
                        // QueryImportExportLog joins the two parts back together.
                        MODEL_NAME = dtConfig.Rows[0]["CAR_CONFIG_CODE"].ToString().Substring(0, 13);
                        PACK_CODE = dtConfig.Rows[0]["CAR_CONFIG_CODE"].ToString().Substring(13, 5);
                        strCCC = dtConfig.Rows[0]["CCC_ATTEST"].ToString();
                    }
                    else
                    {
                        // A missing configuration adds a numbered remark, and the row continues
                        // with empty codes. strCCC then stays empty, so no port query runs and the
                        // port branch below fails as well. One missing configuration therefore
                        // adds two entries: for a first row, CCCCount goes from 0 to 2.
                        CCCCount = CCCCount + 1;
                        status = "0";
                        remark = remark + CCCCount.ToString() + ".请确认采购车型是否为进口车型！";
                    }


                    SqlQueryParser queryCCC = new SqlQueryParser();
                    DataTable dtCCC = new DataTable();

                    // The CCC flag chooses the port-setting columns. '0' reads SMALL_BATCH_CODE
                    // and SMALL_PLACE_CODE from port type '1'; any other value reads CCC_CODE and
                    // CCC_PLACE_CODE from port type '2'. Both queries alias their columns to BUYER
                    // and PRODUCT_BUYER, so later code works the same whichever branch ran.
                    if (strCCC != string.Empty)
                    {
                        if (strCCC == "0")//查询小的小批次号
                        {
                            queryCCC.Sql("SELECT PS.SMALL_BATCH_CODE AS BUYER, PS.SMALL_PLACE_CODE AS PRODUCT_BUYER\r\n" +
                                                            "FROM T_VE_DB_DLR_PROT_SET PS, T_VE_DB_DLR_PROT_SET_D PD\r\n" +
                                                            "WHERE PS.DLR_PROT_ID = PD.DLR_PROT_ID\r\n" +
                        "");
                            queryCCC.Sql("DLR_ID", "                                    AND PD.DLR_ID = @DLR_ID", DbDataType.VarChar);
                            queryCCC.Sql("                       AND PD.PORT_TYPE = '1'\r\n" +
                                                            "AND PS.IS_ENABLE = '1'\r\n" +
                                                            "AND PD.IS_ENABLE = '1'\r\n" +
                                                            "AND PS.SMALL_BATCH_CODE IS NOT NULL\r\n" +
                        "");

                            dtCCC = queryCCC.Query(dicData, tran);
                        }
                        else
                        {
                            queryCCC.Sql("SELECT PS.CCC_CODE AS BUYER, PS.CCC_PLACE_CODE AS PRODUCT_BUYER\r\n" +
                                                              "FROM T_VE_DB_DLR_PROT_SET PS, T_VE_DB_DLR_PROT_SET_D PD\r\n" +
                                                             "WHERE PS.DLR_PROT_ID = PD.DLR_PROT_ID\r\n" +
                        "");
                            queryCCC.Sql("DLR_ID", "                                       AND PD.DLR_ID =@DLR_ID", DbDataType.VarChar);
                            queryCCC.Sql("                                       AND PD.PORT_TYPE = '2'\r\n" +
                                                               "AND PS.IS_ENABLE = '1'\r\n" +
                                                               "AND PD.IS_ENABLE = '1'\r\n" +
                                                               "AND PS.CCC_CODE IS NOT NULL\r\n" +
                        "");

                            dtCCC = queryCCC.Query(dicData, tran);
                        }
                    }

                    // The locals start empty for every row. Together with the codes written just
                    // below, they overwrite dicData on each pass, so a failed lookup cannot leave
                    // the previous group's values in this row's template check or log insert.
                    String BUYER = string.Empty;
                    String PRODUCT_BUYER = string.Empty;
                    dicData["BASE_SERIES_CODE"] = CAR_CONFIG_CODE;
                    dicData["MODEL_NAME"] = MODEL_NAME;
                    dicData["PACK_CODE"] = PACK_CODE;

                    // Only the first port-setting row is used when the dealer has several.
                    if (dtCCC.Rows.Count > 0)
                    {
                        dicData["BUYER"] = dtCCC.Rows[0]["BUYER"].ToString();
                        dicData["PRODUCT_BUYER"] = dtCCC.Rows[0]["PRODUCT_BUYER"].ToString();

                        BUYER = dtCCC.Rows[0]["BUYER"].ToString();
                        PRODUCT_BUYER = dtCCC.Rows[0]["PRODUCT_BUYER"].ToString();


                        //查询是否存在进口车导入月份模板

                        EVRILIO.Tools.SqlQueryParser query3 = new EVRILIO.Tools.SqlQueryParser();
                        // Counts the enabled month templates that match all eight values. The
                        // WHERE keyword sits in the BUYER fragment, so that fragment must stay
                        // first, and the rest begin with AND. A missing template makes the row
                        // fail but does not stop the loop.
                        query3.Sql("SELECT COUNT(1)\r\n" +
                                                        "FROM T_VE_BU_IMPORT_TOTAL_IN TI\r\n" +
                        "");
                        query3.Sql("BUYER", "                                WHERE TI.BUYER = @BUYER", DbDataType.VarChar);
                        query3.Sql("ORDER_MONTH", "                                AND TI.ORDER_MONTH =@ORDER_MONTH", DbDataType.VarChar);
                        query3.Sql("BASE_SERIES_CODE", "                                AND TI.BASE_SERIES_CODE = @BASE_SERIES_CODE", DbDataType.VarChar);
                        query3.Sql("MODEL_NAME", "                                AND TI.MODEL_NAME = @MODEL_NAME", DbDataType.VarChar);
                        query3.Sql("PACK_CODE", "                                AND TI.PACK_CODE = @PACK_CODE", DbDataType.VarChar);
                        query3.Sql("PRODUCT_BUYER", "                                AND TI.PRODUCT_BUYER = @PRODUCT_BUYER", DbDataType.VarChar);
                        query3.Sql("CAR_COLOR_CODE", "                                AND TI.CAR_COLOR_CODE = @CAR_COLOR_CODE", DbDataType.VarChar);
                        query3.Sql("CAR_INCOLOR_CODE", "                                AND TI.CAR_INCOLOR_CODE = @CAR_INCOLOR_CODE", DbDataType.VarChar);
                        query3.Sql("                                AND TI.IS_ENABLE = '1'\r\n" +
                        "");

                        DataTable dt3 = query3.Query(dicData, tran);

                        // COUNT returns one row, so Rows[0][0] can always be read; "0" means no
                        // template matches.
                        if (dt3.Rows[0][0].ToString() == "0")
                        {
                            CCCCount = CCCCount + 1;
                            status = "0";
                            remark = remark + CCCCount.ToString() + ".月导入模版不存在港口、车型、颜色、内饰、产地对应关系！";
                        }
                    }
                    else
                    {

                        // A dealer with no matching port row ends up here, and so does a row whose
                        // configuration lookup failed, because no port query ran for it.
                        CCCCount = CCCCount + 1;
                        status = "0";
                        dicRes[MessageType.用户提醒信息] = CCCCount.ToString() + ".专营店未设置对应的港口信息！";
                        remark = remark + CCCCount.ToString() + "专营店未设置对应的港口信息！";
                    }
                    #endregion



                    //导出成功了插入，导出失败日志表插入并且保存失败原因
                    string OUT_LOG_ID = EVRILIO.Tools.StringHelper.GetGUID();
                    // Every group gets a log row, failed or not: IS_ENABLE holds the current
                    // status and REMARK the accumulated remarks. The insert must affect a row,
                    // otherwise ConcurrencyException ends the export.
                    dicData["OUT_LOG_ID"] = OUT_LOG_ID;
                    dicData["REMARK"] = remark;
                    dicData["IS_ENABLE"] = status;
                    dicData["BUYER"] = BUYER;
                    dicData["PRODUCT_BUYER"] = PRODUCT_BUYER;
                    string TOTAL_ID = dicData["TOTAL_ID"].ToString();

                    // CCC is the raw flag from the configuration lookup, empty when that lookup
                    // failed. QueryImportOrderExportInfo groups the log by it.
                    dicData["CCC"] = strCCC;

                    sqlString = "INSERT INTO  T_VE_BU_IMPORT_OUT_LOG	/*进口车汇总单导出日志表*/\r\n"
                         + "                                                  (\r\n"
                         + "                                                  OUT_LOG_ID,\r\n"
                         + "                                                  TOTAL_ID,\r\n"
                         + "                                                  CCC,\r\n"
                         + "                                                  PUR_ORDER_CODE,\r\n"
                         + "                                                  DLR_ID,\r\n"
                         + "                                                  BUYER,\r\n"
                         + "                                                  ORDER_MONTH,\r\n"
                         + "                                                  BASE_SERIES_CODE,\r\n"
                         + "                                                  MODEL_NAME,\r\n"
                         + "                                                  PACK_CODE,\r\n"
                         + "                                                  PRODUCT_BUYER,\r\n"
                         + "                                                  CAR_COLOR_CODE,\r\n"
                         + "                                                  CAR_INCOLOR_CODE,\r\n"
                         + "                                                  QTY,\r\n"
                         + "                                                  REMARK,\r\n"
                         + "                                                  CREATOR,\r\n"
                         + "                                                  MODIFIER,\r\n"
                         + "                                                  IS_ENABLE\r\n"
                         + "                                                  )\r\n"
                         + "                                                  VALUES\r\n"
                         + "                                                  (\r\n"
                         + "                                                  @OUT_LOG_ID,	/*OUT_LOG_ID:导出日志ID  GUID*/\r\n"
                         + "                                                  @TOTAL_ID,	/*TOTAL_ID:汇总单ID*/\r\n"
                         + "                                                  @CCC,	/*CCC:CCC认证*/\r\n"
                         + "                                                  @PUR_ORDER_CODE,	/*PUR_ORDER_CODE:采购单编号*/\r\n"
                         + "                                                  @DLR_ID,	/*DLR_ID:专营店ID*/\r\n"
                         + "                                                  @BUYER,	/*BUYER:船运买家*/\r\n"
                         + "                                                  @ORDER_MONTH,	/*ORDER_MONTH:订单月份*/\r\n"
                         + "                                                  @BASE_SERIES_CODE,	/*BASE_SERIES_CODE:基准车系编码*/\r\n"
                         + "                                                  @MODEL_NAME,	/*MODEL_NAME:应用模型名字*/\r\n"
                         + "                                                  @PACK_CODE,	/*PACK_CODE:包装代码*/\r\n"
                         + "                                                  @PRODUCT_BUYER,	/*PRODUCT_BUYER:生产买家*/\r\n"
                         + "                                                  @CAR_COLOR_CODE,	/*CAR_COLOR_CODE:车身颜色编码*/\r\n"
                         + "                                                  @CAR_INCOLOR_CODE,	/*CAR_INCOLOR_CODE:内饰颜色编码*/\r\n"
                         + "                                                  @QTY,	/*QTY:数量*/\r\n"
                         + "                                                  @REMARK,	/*REMARK:备注*/\r\n"
                         + "                                                  @USER_ID,	/*CREATOR:创建人*/\r\n"
                         + "                                                  @USER_ID,	/*MODIFIER:最后更新人员*/\r\n"
                         + "                                                  @IS_ENABLE)";

                    execCount = EVRILIO.Tools.SqlQueryParser.Update(sqlString, dicData, tran, new string[] { "OUT_LOG_ID", "TOTAL_ID", "CCC", "PUR_ORDER_CODE", "DLR_ID", "BUYER", "ORDER_MONTH", "BASE_SERIES_CODE", "MODEL_NAME", "PACK_CODE", "PRODUCT_BUYER", "CAR_COLOR_CODE", "CAR_INCOLOR_CODE", "QTY", "REMARK", "USER_ID", "IS_ENABLE" });
                    if (execCount <= 0)
                    {
                        throw new ConcurrencyException();
                    }
                }

                // The export table is filled only when no group failed. Otherwise only log rows
                // are written, and the remarks come back in the result instead of an exception, so
                // the log rows remain in the caller's transaction.
                if (CCCCount == 0)
                {    /*车型-颜色-配置-采购单编号 分组求和*/
                    //数量 BUYER ORDER_MONTH BASE_SERIES_CODE MODEL_NAME PACK_CODE PRODUCT_BUYER CAR_COLOR_CODE CAR_INCOLOR_CODE
                    System.Data.DataTable dtPurOrdeOut = this.QueryImportOrderExportInfo(dicData, tran);
                    // The aggregation joins the log with the month templates; when it returns no
                    // rows, a plain Exception is thrown.
                    if (dtPurOrdeOut.Rows.Count > 0)
                    {
                        // Writes one export row per aggregated group. QTY comes from QTYS, the
                        // summed log quantity, not from the template's own QTY; the other columns
                        // come from the template row. Example: two purchase orders with the same
                        // buyer, codes and colors, holding 2 and 3 vehicles, give one export row
                        // with QTY 5.
                        for (int i = 0; i < dtPurOrdeOut.Rows.Count; i++)
                        {

                            string PurOutGuid = EVRILIO.Tools.StringHelper.GetGUID();
                            dicData["TOTAL_OUT_ID"] = PurOutGuid;
                            dicData["CCC"] = dtPurOrdeOut.Rows[i]["CCC"].ToString();
                            dicData["REGION"] = dtPurOrdeOut.Rows[i]["REGION"].ToString();
                            dicData["RECEIVER"] = dtPurOrdeOut.Rows[i]["RECEIVER"].ToString();
                            dicData["BUYER"] = dtPurOrdeOut.Rows[i]["BUYER"].ToString();
                            dicData["ORDER_MONTH"] = dtPurOrdeOut.Rows[i]["ORDER_MONTH"].ToString();
                            dicData["PRODUCT_PERIOD_TYPE"] = dtPurOrdeOut.Rows[i]["PRODUCT_PERIOD_TYPE"].ToString();
                            dicData["BASE_SERIES_CODE"] = dtPurOrdeOut.Rows[i]["BASE_SERIES_CODE"].ToString();
                            dicData["MODEL_NAME"] = dtPurOrdeOut.Rows[i]["MODEL_NAME"].ToString();
                            dicData["PACK_CODE"] = dtPurOrdeOut.Rows[i]["PACK_CODE"].ToString();
                            dicData["SPEC_CODE"] = dtPurOrdeOut.Rows[i]["SPEC_CODE"].ToString();
                            dicData["REGION_CODE"] = dtPurOrdeOut.Rows[i]["REGION_CODE"].ToString();
                            dicData["PRODUCT_BUYER"] = dtPurOrdeOut.Rows[i]["PRODUCT_BUYER"].ToString();
                            dicData["CAR_COLOR_CODE"] = dtPurOrdeOut.Rows[i]["CAR_COLOR_CODE"].ToString();
                            dicData["CAR_INCOLOR_CODE"] = dtPurOrdeOut.Rows[i]["CAR_INCOLOR_CODE"].ToString();
                            dicData["ORDER_TYPE"] = dtPurOrdeOut.Rows[i]["ORDER_TYPE"].ToString();
                            dicData["QTY"] = dtPurOrdeOut.Rows[i]["QTYS"].ToString();
                            dicData["REMARK"] = string.Empty;
                            dicData["ORDER_PERIOD_TYPE"] = dtPurOrdeOut.Rows[i]["ORDER_PERIOD_TYPE"].ToString();

                            dicData["PRODUCT_MONTH"] = dtPurOrdeOut.Rows[i]["PRODUCT_MONTH"].ToString();

                            sqlString = "INSERT INTO T_VE_BU_IMPORT_TOTAL_OUT /*进口车汇总单导出表*/\r\n"
                                                  + "                                                      (TOTAL_OUT_ID,\r\n"
                                                  + "                                                      TOTAL_ID,\r\n"
                                                  + "                                                      CCC,\r\n"
                                                  + "                                                      REGION,\r\n"
                                                  + "                                                      RECEIVER,\r\n"
                                                  + "                                                      BUYER,\r\n"
                                                  + "                                                      ORDER_MONTH,\r\n"
                                                  + "                                                      ORDER_PERIOD_TYPE,\r\n"
                                                  + "                                                      PRODUCT_MONTH,\r\n"
                                                  + "                                                      PRODUCT_PERIOD_TYPE,\r\n"
                                                  + "                                                      BASE_SERIES_CODE,\r\n"
                                                  + "                                                      MODEL_NAME,\r\n"
                                                  + "                                                      PACK_CODE,\r\n"
                                                  + "                                                      SPEC_CODE,\r\n"
                                                  + "                                                      REGION_CODE,\r\n"
                                                  + "                                                      PRODUCT_BUYER,\r\n"
                                                  + "                                                      CAR_COLOR_CODE,\r\n"
                                                  + "                                                      CAR_INCOLOR_CODE,\r\n"
                                                  + "                                                      ORDER_TYPE,\r\n"
                                                  + "                                                      QTY,\r\n"
                                                  + "                                                      REMARK,\r\n"
                                                  + "                                                      CREATOR,\r\n"
                                                  + "                                                      MODIFIER)\r\n"
                                                  + "                                                      VALUES\r\n"
                                                  + "                                                      (@TOTAL_OUT_ID, /*TOTAL_OUT_ID:汇总导出ID  GUID*/\r\n"
                                                  + "                                                      @TOTAL_ID, /*TOTAL_ID:汇总单ID*/\r\n"
                                                  + "                                                      @CCC, /*CCC:CCC认证*/\r\n"
                                                  + "                                                      @REGION, /*REGION:船运买家地域*/\r\n"
                                                  + "                                                      @RECEIVER, /*RECEIVER:生产订单接收者*/\r\n"
                                                  + "                                                      @BUYER, /*BUYER:船运买家*/\r\n"
                                                  + "                                                      @ORDER_MONTH, /*ORDER_MONTH:订单月份*/\r\n"
                                                  + "                                                      @ORDER_PERIOD_TYPE, /*ORDER_PERIOD_TYPE:订单期限类型*/\r\n"
                                                  + "                                                      @PRODUCT_MONTH, /*PRODUCT_MONTH:生产月份*/\r\n"
                                                  + "                                                      @PRODUCT_PERIOD_TYPE, /*PRODUCT_PERIOD_TYPE:生产期限类型*/\r\n"
                                                  + "                                                      @BASE_SERIES_CODE, /*BASE_SERIES_CODE:基准车系编码*/\r\n"
                                                  + "                                                      @MODEL_NAME, /*MODEL_NAME:应用模型名字*/\r\n"
                                                  + "                                                      @PACK_CODE, /*PACK_CODE:包装代码*/\r\n"
                                                  + "                                                      @SPEC_CODE, /*SPEC_CODE:规格代码*/\r\n"
                                                  + "                                                      @REGION_CODE, /*REGION_CODE:生产地区编码*/\r\n"
                                                  + "                                                      @PRODUCT_BUYER, /*PRODUCT_BUYER:生产买家*/\r\n"
                                                  + "                                                      @CAR_COLOR_CODE, /*CAR_COLOR_CODE:车身颜色编码*/\r\n"
                                                  + "                                                      @CAR_INCOLOR_CODE, /*CAR_INCOLOR_CODE:内饰颜色编码*/\r\n"
                                                  + "                                                      @ORDER_TYPE, /*ORDER_TYPE:生产订单类型*/\r\n"
                                                  + "                                                      @QTY, /*QTY:数量*/\r\n"
                                                  + "                                                      @REMARK, /*REMARK:备注*/\r\n"
                                                  + "                                                      @USER_ID, /*CREATOR:创建人*/\r\n"
                                                  + "                                                      @USER_ID /*MODIFIER:最后更新人员*/)";


                            // Every insert must affect a row. A failure throws after earlier
                            // export rows were written, leaving them to the transaction.
                            execCount = SqlQueryParser.Update(sqlString, dicData, tran, new string[] { "TOTAL_OUT_ID", "TOTAL_ID", "CCC", "REGION", "RECEIVER", "BUYER", "ORDER_MONTH", "ORDER_PERIOD_TYPE", "PRODUCT_MONTH", "PRODUCT_PERIOD_TYPE", "BASE_SERIES_CODE", "MODEL_NAME", "PACK_CODE", "SPEC_CODE", "REGION_CODE", "PRODUCT_BUYER", "CAR_COLOR_CODE", "CAR_INCOLOR_CODE", "ORDER_TYPE", "QTY", "REMARK", "USER_ID" });
                            if (execCount <= 0)
                            {
                                throw new ConcurrencyException();
                            }

                        }
                    }
                    else
                    {
                        throw new Exception("转换失败！");
                    }
                }
            }
            else
            {
                // Reached when QueryImportOrderExportRec returned nothing, for example when the
                // master already has an enabled export row or no detail meets its conditions.
                throw new DataAccessException("转换失败！");
            }

            // On full success the flag is "1" with a fixed message. Otherwise it is "0", and the
            // message is the numbered remarks joined in the order they were found.
            if (CCCCount == 0)
            {
                dicRes[MessageType.消息返回标记] = "1";
                dicRes[MessageType.用户提醒信息] = "导出进口车汇总单成功！";
            }
            else
            {
                dicRes[MessageType.消息返回标记] = "0";
                dicRes[MessageType.用户提醒信息] = remark;
            }


            return dicRes;
        }

        /// <summary>
        /// 查询进口车汇总数据判断是否满足数据转换数据要求
        /// </summary>
        /// <param name="dicData"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
        public DataTable QueryImportOrderExportRec(IDictionary<string, string> dicData, DbTransaction tran)
        {
            // Only TOTAL_ID is required; it is bound in the WHERE text below.
            if (dicData != null)
            {
                //ID
                if (!dicData.ContainsKey("TOTAL_ID") || string.IsNullOrEmpty(dicData["TOTAL_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DImportTotalOrder.QueryImportOrderExportRec,获取汇总主单ID失败！");
                }


            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DImportTotalOrder.QueryImportOrderExportRec,获取数据输入参数失败！");
            }

            SqlQueryParser query = new SqlQueryParser();

            // Returns one row per configuration, body color, interior color, dealer and
            // purchase-order code, with QTY counting the details in the group. For example, three
            // details of one purchase order sharing configuration and colors give one row with QTY
            // 3. Color codes come from scalar subqueries on the grouped IDs. The fixed conditions
            // are brand '4', PUR_STATUS '330' and detail status '1'.
            query.Sql("SELECT PD.CAR_CONFIG_ID,\r\n" +
                                                    "(SELECT CO.CAR_COLOR_CODE\r\n" +
                                                      "FROM T_MDM_CAR_COLOR CO\r\n" +
                                                     "WHERE CO.CAR_COLOR_ID = PD.CAR_COLOR_ID) CAR_COLOR_CODE,\r\n" +
                                                    "(SELECT CI.CAR_INCOLOR_CODE\r\n" +
                                                      "FROM T_MDM_CAR_INCOLOR CI\r\n" +
                                                     "WHERE CI.CAR_INCOLOR_ID = PD.CAR_INCOLOR_ID) CAR_INCOLOR_CODE,\r\n" +
                                                    "PO.DLR_ID,\r\n" +
                                                    "PO.PUR_ORDER_CODE,\r\n" +
                                                    "COUNT(1) QTY\r\n" +
                                                    "FROM T_VE_BU_PUR_ORDER_D          PD,\r\n" +
                                                    "T_VE_BU_PUR_ORDER            PO,\r\n" +
                                                    "T_VE_BU_IMPORT_TOTAL_ORDER_D TD\r\n" +
                                                    "WHERE PD.PUR_ORDER_ID = PO.PUR_ORDER_ID\r\n" +
                                                    "AND PD.PUR_ORDER_D_ID = TD.PUR_ORDER_D_ID\r\n" +
                                                    "AND PD.CAR_BRAND_CODE = '4'\r\n" +
                                                    "AND PD.PUR_STATUS = '330'\r\n" +
                                                    "AND TD.TOTAL_STATUS = '1'\r\n" +
                    "");
            query.Sql("TOTAL_ID", "                                AND TD.TOTAL_ID = @TOTAL_ID", DbDataType.VarChar);
            // A master that already has an enabled row in T_VE_BU_IMPORT_TOTAL_OUT yields no rows,
            // so a later export of it throws. Only details created on or after a date built from
            // the current year and month are included.
            query.Sql("                                AND NOT EXISTS\r\n" +
                                                        "(SELECT 1\r\n" +
                                                        "FROM T_VE_BU_IMPORT_TOTAL_OUT ITO\r\n" +
                                                        "WHERE ITO.TOTAL_ID = TD.TOTAL_ID\r\n" +
                                                        "AND ITO.IS_ENABLE = '1')\r\n" +
                                                        "AND TD.CREATED_DATE >= TO_DATE(TO_CHAR(SYSDATE, 'YYYY-MM') || '01', 'YYYY-MM-DD')\r\n" +
                                                        "GROUP BY PD.CAR_CONFIG_ID,\r\n" +
                                                        "PD.CAR_COLOR_ID,\r\n" +
                                                        "PD.CAR_INCOLOR_ID,\r\n" +
                                                        "PO.DLR_ID,\r\n" +
                                                        "PO.PUR_ORDER_CODE\r\n" +
                    "");

            return query.Query(dicData, tran);
        }

        /// <summary>
        /// 查询进口车汇总数据判断是否满足数据转换数据要求
        /// </summary>
        /// <param name="dicData"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
        public System.Data.DataTable QueryImportOrderExportInfo(IDictionary<string, string> dicData, DbTransaction tran)
        {
            // No key is checked here. TOTAL_ID and ORDER_MONTH come from the dicData that
            // ExportImportTotalOrder filled.
            SqlQueryParser query = new SqlQueryParser();

            // The inner query sums log quantities per master, month, buyer pair, codes, colors and
            // CCC flag, treating a NULL QTY as 0. The outer join attaches the month template that
            // matches on eight values, and its columns fill the export row. Several templates
            // matching one group give one output row each.
            query.Sql("SELECT TI.TOTAL_IN_ID, /* 汇总导入ID  GUID*/\r\n" +
                               "TI.IN_TYPE, /*导入类型*/\r\n" +
                               "TI.REGION, /*船运买家地域*/\r\n" +
                               "TI.RECEIVER, /*生产订单接收者*/\r\n" +
                               "TI.BUYER, /*船运买家*/\r\n" +
                               "TI.ORDER_MONTH, /*订单月份*/\r\n" +
                               "TI.ORDER_PERIOD_TYPE, /*订单期限类型*/\r\n" +
                               "TI.PRODUCT_MONTH, /*生产月份*/\r\n" +
                               "TI.PRODUCT_PERIOD_TYPE, /*生产期限类型*/\r\n" +
                               "TI.BASE_SERIES_CODE, /*基准车系编码*/\r\n" +
                               "TI.MODEL_NAME, /*应用模型名字*/\r\n" +
                               "TI.PACK_CODE, /*包装代码*/\r\n" +
                               "TI.SPEC_CODE, /*规格代码*/\r\n" +
                               "TI.REGION_CODE, /*生产地区编码*/\r\n" +
                               "TI.PRODUCT_BUYER, /*生产买家*/\r\n" +
                               "TI.CAR_COLOR_CODE, /*车身颜色编码*/\r\n" +
                               "TI.CAR_INCOLOR_CODE, /*内饰颜色编码*/\r\n" +
                               "TI.ORDER_TYPE, /*生产订单类型*/\r\n" +
                               "TI.QTY, /*数量*/\r\n" +
                               "TI.IS_ENABLE, /*是否可用*/\r\n" +
                               "DECODE(TI.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME, /*是否可用*/\r\n" +
                               "TI.UPDATE_CONTROL_ID, /*并发控制字段*/\r\n" +
                               "A.QTY AS QTYS, /*导出数量*/\r\n" +
                               "A.CCC /*CCC认证*/\r\n" +
                          "FROM (   SELECT        OL.TOTAL_ID,\r\n" +
                                       "OL.BUYER,\r\n" +
                                       "OL.ORDER_MONTH,\r\n" +
                                       "OL.BASE_SERIES_CODE,\r\n" +
                                       "OL.MODEL_NAME,\r\n" +
                                       "OL.PACK_CODE,\r\n" +
                                       "OL.PRODUCT_BUYER,\r\n" +
                                       "OL.CAR_COLOR_CODE,\r\n" +
                                       "OL.CAR_INCOLOR_CODE,\r\n" +
                                       "OL.CCC,\r\n" +
                                       "SUM(NVL(OL.QTY, 0)) AS QTY\r\n" +
                                  "FROM T_VE_BU_IMPORT_OUT_LOG OL\r\n" +
                                 "WHERE 1 = 1\r\n" +
                        "");
            // These two conditions land inside the inner query, before its GROUP BY, so they limit
            // which log rows are summed.
            query.Sql("TOTAL_ID", "         AND OL.TOTAL_ID = @TOTAL_ID", DbDataType.VarChar);
            query.Sql("ORDER_MONTH", "         AND OL.ORDER_MONTH = @ORDER_MONTH", DbDataType.VarChar);
            // Unlike the template check in ExportImportTotalOrder, this join puts no IS_ENABLE
            // condition on the template rows.
            query.Sql("         GROUP BY OL.TOTAL_ID,\r\n" +
                                          "OL.BUYER,\r\n" +
                                          "OL.ORDER_MONTH,\r\n" +
                                          "OL.BASE_SERIES_CODE,\r\n" +
                                          "OL.MODEL_NAME,\r\n" +
                                          "OL.PACK_CODE,\r\n" +
                                          "OL.PRODUCT_BUYER,\r\n" +
                                          "OL.CAR_COLOR_CODE,\r\n" +
                                          "OL.CAR_INCOLOR_CODE,\r\n" +
                                          "OL.CCC) A\r\n" +
                          "INNER JOIN T_VE_BU_IMPORT_TOTAL_IN TI ON A.BUYER = TI.BUYER\r\n" +
                                                              "AND A.ORDER_MONTH = TI.ORDER_MONTH\r\n" +
                                                              "AND A.BASE_SERIES_CODE =\r\n" +
                                                                  "TI.BASE_SERIES_CODE\r\n" +
                                                              "AND A.MODEL_NAME = TI.MODEL_NAME\r\n" +
                                                              "AND A.PACK_CODE = TI.PACK_CODE\r\n" +
                                                              "AND A.PRODUCT_BUYER =\r\n" +
                                                                  "TI.PRODUCT_BUYER\r\n" +
                                                              "AND A.CAR_COLOR_CODE =\r\n" +
                                                                  "TI.CAR_COLOR_CODE\r\n" +
                                                              "AND A.CAR_INCOLOR_CODE =\r\n" +
                                                                  "TI.CAR_INCOLOR_CODE\r\n" +
                         "WHERE 1 = 1 \r\n" +
                        "");

            return query.Query(dicData, tran);
        }

        /// <summary>
        /// 查询有数据还未导出的数据
        /// </summary>
        /// <param name="diParam"></param>
        /// <returns></returns>
        public System.Data.DataTable QueryUnExportTotalInfo(IDictionary<string, string> diParam)
        {
            string sqlString = string.Empty;
            IDictionary<string, string> addDic = new Dictionary<string, string>();

            // Lists masters that still await export. They need an enabled master and detail, both
            // at status '1', no enabled export row, and a detail created on or after a date built
            // from the current year and month. DISTINCT collapses the details to one row per
            // master. Neither purchase status nor brand is checked, so a listed master can still
            // yield no rows in QueryImportOrderExportRec.
            sqlString = @"SELECT DISTINCT A.TOTAL_NO,A.TOTAL_ID
                        FROM T_VE_BU_IMPORT_TOTAL_ORDER A,T_VE_BU_IMPORT_TOTAL_ORDER_D B
                        WHERE A.TOTAL_ID=B.TOTAL_ID
                        AND A.IS_ENABLE='1'
                        AND B.IS_ENABLE='1'
                        AND NOT EXISTS(SELECT 1
                                         FROM T_VE_BU_IMPORT_TOTAL_OUT T
                                        WHERE T.TOTAL_ID=A.TOTAL_ID AND T.IS_ENABLE='1')
                        AND B.CREATED_DATE>=TO_DATE(TO_CHAR(SYSDATE,'YYYY-MM')||'-1','YYYY-MM-DD')
                        AND A.TOTAL_STATUS='1'
                        AND B.TOTAL_STATUS='1'";

            // No parameters are bound; the empty dictionary only fills the argument.
            return DBVairable.QueryDataByVairable(sqlString, addDic, string.Empty, (string)null);
        }

        /// <summary>
        /// 更新导入过来的进口数据信息（主要为了更新生产买家）
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int UpdateImportPurIn(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // The rows to save arrive as a DataTable under "Pur_Orders". A null value, a value of
            // another type, or a table without rows ends in the plain Exception below.
            System.Data.DataTable dt = dicParam["Pur_Orders"] as System.Data.DataTable;
            if (dt != null && dt.Rows.Count > 0)
            {
                int rowCount = 0;
                // One parameter dictionary is reused, so Clear runs first in each pass, because
                // Add throws on a key that is already present.
                IDictionary<string, string> idc = new Dictionary<string, string>();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    idc.Clear();
                    idc.Add("PRODUCT_BUYER", dt.Rows[i]["PRODUCT_BUYER"].ToString());
                    idc.Add("QTY", dt.Rows[i]["QTY"].ToString());
                    idc.Add("TOTAL_OUT_ID", dt.Rows[i]["TOTAL_OUT_ID"].ToString());

                    // Only PRODUCT_BUYER and QTY of the export row named by TOTAL_OUT_ID change.
                    // The row's UPDATE_CONTROL_ID is neither checked nor renewed, and an ID that
                    // matches no row throws ConcurrencyException.
                    rowCount = SqlQueryParser.Update(@"UPDATE T_VE_BU_IMPORT_TOTAL_OUT DH
                    SET DH.PRODUCT_BUYER = @PRODUCT_BUYER/*生产买家*/,
                    DH.QTY = @QTY/*数量*/
                    WHERE 1=1
                    AND TOTAL_OUT_ID = @TOTAL_OUT_ID/*汇总导出ID*/", idc, tran, new string[0]);

                    if (rowCount <= 0)
                    {
                        throw new EVRILIO.Tools.ConcurrencyException();
                    }

                }
                // Returns the affected count of the last row's update only, not a total: three
                // rows each updated once give 1.
                return rowCount;
            }
            else
            {
                throw new Exception("请选择保存数据");
            }
        }

        /// <summary>
        /// 汇总单导出查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public System.Data.DataTable QueryImportExport(IDictionary<string, string> dicParam)
        {
            SqlQueryParser query = new SqlQueryParser();
            StringBuilder sb = new StringBuilder();
            // Lists export rows with their summary number. BUYERNAME takes a warehouse name whose
            // port setting has BUYER as its SMALL_BATCH_CODE or SMALL_PLACE_CODE, and ROWNUM=1
            // limits the subquery to at most one value. A buyer taken from the CCC columns gets a
            // name only if the same code also appears in one of those two columns.
            sb.Append(@"SELECT 
                        0 IS_SELECT,
                        DH.TOTAL_OUT_ID   /*汇总导出ID*/,
                        DH.TOTAL_ID   /*汇总单ID*/,
                        A.TOTAL_NO,
                        DH.CCC   /*CCC认证*/,
                        DH.REGION   /*船运买家地域*/,
                        DH.RECEIVER   /*生产订单接收者*/,
                        DH.BUYER   /*船运买家*/,
                        DH.ORDER_MONTH   /*订单月份*/,
                        DH.ORDER_PERIOD_TYPE   /*订单期限类型*/,
                        DH.PRODUCT_MONTH   /*生产月份*/,
                        DH.PRODUCT_PERIOD_TYPE   /*生产期限类型*/,
                        DH.BASE_SERIES_CODE   /*基准车系编码*/,
                        DH.MODEL_NAME   /*模块名称*/,
                        DH.PACK_CODE   /*包装代码*/,
                        DH.SPEC_CODE   /*规格代码*/,
                        DH.REGION_CODE   /*生产地区编码*/,
                        DH.PRODUCT_BUYER   /*生产买家*/,
                        DH.CAR_COLOR_CODE   /*车身颜色编码*/,
                        DH.CAR_INCOLOR_CODE   /*内饰颜色编码*/,
                        DH.ORDER_TYPE   /*生产订单类型*/,
                        DH.QTY   /*数量*/,
                        DH.REMARK   /*备注*/,
                        DH.CREATOR   /*创建人*/,
                        DH.CREATED_DATE   /*创建时间*/,
                        DH.MODIFIER   /*最后更新人员*/,
                        DH.LAST_UPDATED_DATE   /*最后更新时间*/,
                        DH.IS_ENABLE   /*是否可用*/,
                        DH.SDP_USER_ID   /*SDP用户ID*/,
                        DH.SDP_ORG_ID   /*SDP组织ID*/,
                        DH.UPDATE_CONTROL_ID   /*并发控制字段*/,
                        
                        (SELECT H.CAR_HOUSE_NAME
                          FROM T_VE_DB_CAR_STOCK_HOUSE H,T_VE_DB_DLR_PROT_SET P
                         WHERE (P.SMALL_BATCH_CODE=DH.BUYER OR P.SMALL_PLACE_CODE=DH.BUYER)
                           AND ROWNUM=1 AND H.CAR_STOCK_HOUSE_ID=P.CAR_STOCK_HOUSE_ID ) AS BUYERNAME
                        FROM T_VE_BU_IMPORT_TOTAL_OUT DH,T_VE_BU_IMPORT_TOTAL_ORDER A
                        WHERE A.TOTAL_ID=DH.TOTAL_ID
                          
                        ");

            // The text above ends inside the WHERE clause, so the month filter and the LIKE on the
            // summary number that follow both start with AND.
            query.Sql(sb.ToString());
            query.Sql("ORDER_MONTH", "                                AND DH.ORDER_MONTH=@ORDER_MONTH",DbDataType.VarChar);
            query.Like("TOTAL_NO", "                               AND A.TOTAL_NO LIKE @TOTAL_NO",PercentSignStyle.Both);
            return query.Query(dicParam, null);
        }

        /// <summary>
        /// 汇总单导出日志查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public System.Data.DataTable QueryImportExportLog(IDictionary<string, string> dicParam)
        {
             SqlQueryParser query = new SqlQueryParser();
            
            // Lists log rows with their summary number and buyer name. CAR_CONFIG_CODE joins
            // MODEL_NAME and PACK_CODE back together, reversing the 13+5 split made at export.
            // IS_ENABLE_CN labels IS_ENABLE '0' or NULL as a failure and any other value as a
            // success.
            query.Sql(@"SELECT 
                        DISTINCT
                        DH.OUT_LOG_ID   /*导出日志ID*/,
                        DH.TOTAL_ID   /*汇总单ID*/,
                        DH.CCC   /*CCC认证*/,
                        DH.PUR_ORDER_CODE   /*采购单编号*/,
                        DH.DLR_ID   /*专营店ID*/,
                        DH.BUYER   /*船运买家*/,
                        (SELECT H.CAR_HOUSE_NAME
                          FROM T_VE_DB_CAR_STOCK_HOUSE H,T_VE_DB_DLR_PROT_SET P
                         WHERE (P.SMALL_BATCH_CODE=DH.BUYER OR P.SMALL_PLACE_CODE=DH.BUYER)
                           AND ROWNUM=1 AND H.CAR_STOCK_HOUSE_ID=P.CAR_STOCK_HOUSE_ID ) AS BUYERNAME,
                        DH.ORDER_MONTH   /*订单月份*/,
                        DH.BASE_SERIES_CODE   /*基准车系编码*/,
                        DH.MODEL_NAME   /*模块名称*/,
                        DH.PACK_CODE   /*包装代码*/,
                        DH.PRODUCT_BUYER   /*生产买家*/,
                        DH.CAR_COLOR_CODE   /*车身颜色编码*/,
                        DH.CAR_INCOLOR_CODE   /*内饰颜色编码*/,
                        DH.QTY   /*数量*/,
                        DH.REMARK   /*备注*/,
                        DH.CREATOR   /*创建人*/,
                        DH.CREATED_DATE   /*创建时间*/,
                        DH.MODIFIER   /*最后更新人员*/,
                        DH.LAST_UPDATED_DATE   /*最后更新时间*/,
                        DH.IS_ENABLE   /*是否可用*/,
                        DH.SDP_USER_ID   /*SDP用户ID*/,
                        DH.SDP_ORG_ID   /*SDP组织ID*/,
                        DH.UPDATE_CONTROL_ID   /*并发控制字段*/,
                        DH.MODEL_NAME || DH.PACK_CODE AS CAR_CONFIG_CODE,
                        T.TOTAL_NO,
                        DH.PUR_ORDER_CODE,
                        DECODE(NVL(DH.IS_ENABLE,0),'0','转换失败','转换成功') AS IS_ENABLE_CN
                        FROM T_VE_BU_IMPORT_OUT_LOG DH,T_VE_BU_IMPORT_TOTAL_ORDER T
                        WHERE 1=1
                        AND DH.TOTAL_ID=T.TOTAL_ID");

            // Dealer scope works as in QueryImportCarTotalAuidt: an explicit DLR_ID value is used
            // when given. Otherwise the dealers for USER_ID and brand code "4" are fetched, and
            // USER_ID must then be in dicParam. An empty dealer result adds the fixed IN ('')
            // condition.
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "DH.DLR_ID", 600));
            }
            else
            {
                //获取专营店ID
                IDictionary<string, string> dic = new Dictionary<string, string>();
                dic["USER_ID"] = dicParam["USER_ID"];
                dic["CAR_BRAND_CODE"] = "4";

                DCommonRule service = new DCommonRule();
                string dealer = service.QueryUserDealer(dic);

                if (string.IsNullOrEmpty(dealer))
                {
                    query.Sql(" AND DH.DLR_ID IN ('') ");
                }
                else
                {
                    query.Sql(StringHelper.GetQueryConditionUseOr(dealer, "DH.DLR_ID", 600));
                }
            }

            query.Sql("ORDER_MONTH", " AND DH.ORDER_MONTH=@ORDER_MONTH", DbDataType.VarChar);
            query.Like("TOTAL_NO", "    AND T.TOTAL_NO LIKE @TOTAL_NO", PercentSignStyle.Both);
            // TRUN_TYPE filters on IS_ENABLE. ExportImportTotalOrder writes "0" for failed rows
            // and "1" otherwise, so those are the values that select each group.
            query.Sql("TRUN_TYPE", " AND DH.IS_ENABLE=@TRUN_TYPE", DbDataType.VarChar);
            return query.Query(dicParam, null);
        }

        
    }
}
