/*
 * Carries out data-access steps for direct-sale large-customer orders against an Oracle database
 * through SqlQueryParser, mostly inside a DbTransaction passed in by the caller. Cancel, save,
 * dispatch and delivery move a sale order detail and its VIP order header and detail through their
 * status codes. Preassignment binds a vehicle to a sale order detail and then writes a sale order
 * log. Each guarded update matches a row's UPDATE_CONTROL_ID token and replaces it with
 * SYS_GUID(), so a caller holding an older token changes no row, and the method then throws when
 * the affected-row count falls short. The parameter dictionary is shared state: methods read
 * status and token keys from it and write new keys into it for later steps and callees.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.DataAccess.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    /// <summary>
    /// 大客户直销订单
    /// </summary>
    public partial class DBigCustOrder
    {
        #region Method
        /// <summary>
        /// 大客户订单取消
        /// </summary>
        /// <param name="dicParam">参数</param>
        /// <param name="tran">事务</param>
        /// <returns>取消结果</returns>
        public IDictionary<string, object> BigCustOrderCancel(IDictionary<string, string> dicParam, DbTransaction tran)
        {
            // The only keys set are FLAG and USER_MSG, and they are set only after all three
            // updates have passed the row-count check.
            IDictionary<string, object> retureParm = new Dictionary<string, object>();
            SqlQueryParser query = new SqlQueryParser();
            query.Sql(@"SELECT * FROM T_VE_BU_SALE_ORDER_D D
                        ");
            // The guard read passes null instead of tran, so it runs outside the caller's
            // transaction; when no row matches, Rows.Count is 0 and the method goes straight to
            // the updates.
            query.Sql("SALE_ORDER_D_ID", @"WHERE D.SALE_ORDER_D_ID =@SALE_ORDER_D_ID");
            System.Data.DataTable dataObout = query.Query(dicParam, null);
            // A detail already in SALE_ORDER_STATE 10 cannot be cancelled; any other state, or a
            // missing row, lets the cancel go ahead.
            if (dataObout.Rows.Count > 0 && dataObout.Rows[0]["SALE_ORDER_STATE"].ToString() == "10")
            {
                throw new Exception("单据状态已经改变，操作失败！");
            }

            // Marks the sale order detail as abnormal instead of deleting it; the
            // UPDATE_CONTROL_ID_SALE_D match makes the update touch nothing if the row changed
            // since the caller read it, and SYS_GUID() issues a fresh token.
            string sqlS = @"UPDATE T_VE_BU_SALE_ORDER_D D
              SET D.ABNORMAL_STATE ='10',
              D.ABNORMAL_TYPE='1',
              D.MODIFIER=@USER_ID,
              D.LAST_UPDATED_DATE=SYSDATE,
              D.UPDATE_CONTROL_ID=SYS_GUID()
              WHERE D.SALE_ORDER_D_ID=@SALE_ORDER_D_ID
              AND D.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID_SALE_D";
            int count = SqlQueryParser.Update(sqlS, dicParam, tran, "USER_ID", "SALE_ORDER_D_ID", "UPDATE_CONTROL_ID_SALE_D");


            // Sets the VIP order header to status Z3, which SendBigCustOrder and
            // DeliveryBigCustOrder later refuse to act on.
            string sqlM = @"UPDATE T_VE_BU_VIP_ORDER O
                 SET O.VIP_ORDER_STATUS  = 'Z3',
                     O.MODIFIER          = @USER_ID,
                     O.LAST_UPDATED_DATE = SYSDATE,
                     O.UPDATE_CONTROL_ID = SYS_GUID()
               WHERE O.VIP_ORDER_ID = @VIP_ORDER_ID
                 AND O.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID_VIP_M";
            int count1 = SqlQueryParser.Update(sqlM, dicParam, tran, "USER_ID", "VIP_ORDER_ID", "UPDATE_CONTROL_ID_VIP_M");
            // Applies the same Z3 status to the single VIP order detail named by VIP_ORDER_D_ID,
            // guarded by its own token UPDATE_CONTROL_ID_VIP_D.
            string sqlD = @"UPDATE T_VE_BU_VIP_ORDER_D D
              SET D.VIP_ORDER_STATUS='Z3',
              D.MODIFIER=@USER_ID,
              D.LAST_UPDATED_DATE=SYSDATE,
              D.UPDATE_CONTROL_ID=SYS_GUID()
              WHERE D.VIP_ORDER_D_ID=@VIP_ORDER_D_ID
              AND D.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID_VIP_D";
            int count2 = SqlQueryParser.Update(sqlD, dicParam, tran, "USER_ID", "VIP_ORDER_D_ID", "UPDATE_CONTROL_ID_VIP_D");
            // The three updates must touch at least three rows together; for example 1 + 0 + 1 = 2
            // when the header token is stale, so the method throws after the other two updates
            // have already run in tran.
            if (count + count1 + count2 < 3)
            {
                throw new Exception("单据状态已经改变，操作失败！");
            }
            retureParm["FLAG"] = "1";
            retureParm["USER_MSG"] = "大客户订单取消成功!";
            return retureParm;
        }
        /// <summary>
        /// 大客户订单保存
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">大客户订单</param>
        public IDictionary<string, object> SaveBigCustOrder(IDictionary<string, string> dicParam, DbTransaction tran)
        {
            // LOAN_BANK_CODE is written here and again into VO.CBANK_ID below, so the sale detail
            // and the VIP header carry the same bank value.
            string sqlSD = @"UPDATE T_VE_BU_SALE_ORDER_D SD
                 SET SD.DELIVERY_DLR_ID   = @DELIVERY_DLR_ID,
                     SD.LOAN_BANK_CODE    = @LOAN_BANK_CODE,
                     SD.CAR_CONFIG_ID     = @CAR_CONFIG_ID,
                     SD.CAR_COLOR_ID      = @CAR_COLOR_ID,
                     SD.CAR_INCOLOR_ID    = @CAR_INCOLOR_ID,
                     SD.DELIVERY_FAC_HW_CODE=@DELIVERY_FAC_HW_CODE,
                     SD.MODIFIER          = @USER_ID,
                     SD.LAST_UPDATED_DATE = SYSDATE,
                     SD.UPDATE_CONTROL_ID = SYS_GUID()
               WHERE SD.SALE_ORDER_D_ID = @SALE_ORDER_D_ID
                 AND SD.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID_SALE_D";
            int count = SqlQueryParser.Update(sqlSD, dicParam, tran, "DELIVERY_DLR_ID", "LOAN_BANK_CODE", "CAR_CONFIG_ID", "CAR_COLOR_ID", "CAR_INCOLOR_ID", "USER_ID", "UPDATE_CONTROL_ID_SALE_D", "SALE_ORDER_D_ID", "DELIVERY_FAC_HW_CODE");

            // EXPECT_DELIVERY_DATE must be a string in YYYY-MM-DD form for TO_DATE, or Oracle
            // rejects the statement; the header token key is UPDATE_CONTROL_ID_VIP_M, as in the
            // cancel step.
            string sqlV = @"UPDATE T_VE_BU_VIP_ORDER VO
                 SET VO.EXPECT_DELIVERY_DATE = TO_DATE(@EXPECT_DELIVERY_DATE,'YYYY-MM-DD'),
                     VO.DELIVERY_DIVISION    = @DELIVERY_DIVISION,
                     VO.MORTGAGE_FEE         = @MORTGAGE_FEE,
                     VO.MORTGAGE_TIMES       = @MORTGAGE_TIMES,
                     VO.PAY_TYPE             = @PAY_TYPE,
                     VO.BUY_TYPE             = @BUY_TYPE,
                     VO.CBANK_ID             =@LOAN_BANK_CODE,
                     VO.BUY_FOR              = @BUY_FOR,
                     VO.TAX_RATE             = @TAX_RATE,
                     VO.TRAVAL_FEE           = @TRAVAL_FEE,
                     VO.OTHER_ITEM_1         = @OTHER_ITEM_1,
                     VO.OTHER_SUM_1          = @OTHER_SUM_1,
                     VO.OTHER_ITEM_2         = @OTHER_ITEM_2,
                     VO.OTHER_SUM_2          = @OTHER_SUM_2,
                     VO.TOTAL_AMOUNT         =@TOTAL_AMOUNT,
                     VO.MODIFIER             = @USER_ID,
                     VO.LAST_UPDATED_DATE    = SYSDATE,
                     VO.UPDATE_CONTROL_ID    = SYS_GUID()
               WHERE VO.VIP_ORDER_ID = @VIP_ORDER_ID
                 AND VO.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID_VIP_M";
            int count2 = SqlQueryParser.Update(sqlV, dicParam, tran, "EXPECT_DELIVERY_DATE", "DELIVERY_DIVISION", "MORTGAGE_FEE", "MORTGAGE_TIMES", "PAY_TYPE", "BUY_TYPE", "LOAN_BANK_CODE", "BUY_FOR", "TAX_RATE", "TRAVAL_FEE", "OTHER_ITEM_1", "OTHER_SUM_1", "OTHER_ITEM_2", "OTHER_SUM_2", "TOTAL_AMOUNT", "USER_ID", "VIP_ORDER_ID", "UPDATE_CONTROL_ID_VIP_M");
            // Both the sale detail and the VIP header must be hit; a stale token on either gives a
            // total below 2 and aborts the save.
            if (count + count2 < 2)
            {
                throw new Exception("修改大客户订单失败!");
            }
            return ExecutionResult.Success();
        }
        /// <summary>
        /// 大客户订单发车
        /// </summary>
        /// <param name="dicParam">参数</param>
        /// <param name="tran">事务</param>
        public void SendBigCustOrder(IDictionary<string, string> dicParam, DbTransaction tran)
        {
            SqlQueryParser sqlParser = new SqlQueryParser();
            // Reads the VIP order header by VIP_ORDER_ID without passing tran, only to check its
            // current status.
            sqlParser.Sql("VIP_ORDER_ID", @"SELECT * FROM T_VE_BU_VIP_ORDER OD WHERE  OD.VIP_ORDER_ID =@VIP_ORDER_ID");
            DataTable customerData = sqlParser.Query(dicParam);
            // Z1 and Z3 block dispatch, and Z3 is the status written by BigCustOrderCancel; a
            // missing header row passes this check, and the token-guarded update below then
            // touches nothing.
            if (customerData.Rows.Count > 0 && (customerData.Rows[0]["VIP_ORDER_STATUS"].ToString() == "Z1" || customerData.Rows[0]["VIP_ORDER_STATUS"].ToString() == "Z3"))
            {
                throw new Exception("单据状态已经更改，操作无效！");
            }

            // The header token key here is UPDATE_CONTROL_ID_VIP, not UPDATE_CONTROL_ID_VIP_M as
            // in cancel and save, so callers of dispatch must supply that key.
            string sqlPVM = @"UPDATE T_VE_BU_VIP_ORDER OD
              SET OD.VIP_ORDER_STATUS='I',
              OD.MODIFIER=@USER_ID,
              OD.LAST_UPDATED_DATE=SYSDATE,
              OD.UPDATE_CONTROL_ID=SYS_GUID()
              WHERE OD.VIP_ORDER_ID=@VIP_ORDER_ID
              AND OD.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID_VIP";
            int PVOCount = SqlQueryParser.Update(sqlPVM, dicParam, tran, "USER_ID", "VIP_ORDER_ID", "UPDATE_CONTROL_ID_VIP");

            string sqlPVD = @"UPDATE T_VE_BU_VIP_ORDER_D ODD
              SET ODD.VIP_ORDER_STATUS='I',
              ODD.MODIFIER=@USER_ID,
              ODD.PUR_ORDER_D_ID=@PUR_ORDER_D_ID,
              ODD.LAST_UPDATED_DATE=SYSDATE,
              ODD.UPDATE_CONTROL_ID=SYS_GUID()
              WHERE ODD.VIP_ORDER_ID=@VIP_ORDER_ID
              AND ODD.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID_VIP_D";
            int PVODCount = SqlQueryParser.Update(sqlPVD, dicParam, tran, "USER_ID", "PUR_ORDER_D_ID", "VIP_ORDER_ID", "UPDATE_CONTROL_ID_VIP_D");
            // Builds the status-change record: BILL_ID is the VIP detail ID, and BEFORE_STATUS
            // comes from the caller's VIP_ORDER_STATUS, not from the row read above.
            IDictionary<string, string> dicPDChange = new Dictionary<string, string>();
            dicPDChange["BILL_TYPE"] = "11";
            dicPDChange["DLR_ID"] = dicParam["DLR_ID"].ToString();
            dicPDChange["BILL_ID"] = dicParam["VIP_ORDER_D_ID"].ToString();
            dicPDChange["BILL_CODE"] = dicParam["SUB_SALE_ORDER_CODE"].ToString();
            dicPDChange["BEFORE_STATUS"] = dicParam["VIP_ORDER_STATUS"].ToString();
            dicPDChange["AFTER_STATUS"] = "I";
            dicPDChange["REMARK"] = "大客户订单发车作业";
            dicPDChange["CAR_BRAND_CODE"] = dicParam["CAR_BRAND_CODE"].ToString();
            dicPDChange["USER_ID"]=dicParam["USER_ID"].ToString();
            // The record call comes before the row-count check, so on a shortfall the exception is
            // raised after this call has already run in tran.
            dBillChange.AddBillChangeRecord(tran, dicPDChange);
            // Header and detail updates must reach 2 rows combined; otherwise a
            // ConcurrencyException reports that the rows changed since the caller read them.
            if (PVOCount + PVODCount < 2)
            {
                throw new ConcurrencyException();
            }
        }
        /// <summary>
        /// 大客户订单交车
        /// </summary>
        /// <param name="dicParam">参数</param>
        /// <param name="tran">事务</param>
        public void DeliveryBigCustOrder(IDictionary<string, string> dicParam, DbTransaction tran)
        {
            SqlQueryParser sqlParser = new SqlQueryParser();
            // For sale type 4 the VIP IDs and tokens are looked up from the sale order detail
            // instead of being taken from the caller; other sale types must supply VIP_ORDER_ID
            // and the token keys directly.
            if (dicParam.ContainsKey("SALE_TYPE_ID") && dicParam["SALE_TYPE_ID"] == "4")
            {
                sqlParser.Clear();
                // When SALE_ORDER_D_ID is missing or empty, the lookup is skipped and the caller's
                // own VIP keys are used.
                if (dicParam.ContainsKey("SALE_ORDER_D_ID") && !string.IsNullOrEmpty(dicParam["SALE_ORDER_D_ID"]))
                {
                    sqlParser.Sql(@" SELECT VO.VIP_ORDER_ID,
                            VO.UPDATE_CONTROL_ID UPDATE_CONTROL_ID_VIP,
                            VOD.UPDATE_CONTROL_ID UPDATE_CONTROL_ID_VIP_D,
                            VOD.VIP_ORDER_STATUS,
                            VOD.VIP_ORDER_D_ID
                            FROM T_VE_BU_VIP_ORDER   VO,
                            T_VE_BU_VIP_ORDER_D VOD
                            WHERE VO.VIP_ORDER_ID = VOD.VIP_ORDER_ID ");
                    // The join pairs each VIP detail with its header; only the first returned row
                    // is used below.
                    sqlParser.Sql("SALE_ORDER_D_ID", @" AND VOD.SALE_ORDER_D_ID = @SALE_ORDER_D_ID /*销售子单ID*/");
                    DataTable dataVioOrder = sqlParser.Query(dicParam, tran);
                    if (dataVioOrder != null && dataVioOrder.Rows.Count > 0)
                    {
                        // Overwrites the caller's VIP_ORDER_ID, both tokens, the status and the
                        // detail ID, so the updates and the change record below use the values
                        // just read inside tran.
                        dicParam["VIP_ORDER_ID"] = dataVioOrder.Rows[0]["VIP_ORDER_ID"].ToString();
                        dicParam["UPDATE_CONTROL_ID_VIP"] = dataVioOrder.Rows[0]["UPDATE_CONTROL_ID_VIP"].ToString();
                        dicParam["UPDATE_CONTROL_ID_VIP_D"] = dataVioOrder.Rows[0]["UPDATE_CONTROL_ID_VIP_D"].ToString();
                        dicParam["VIP_ORDER_STATUS"] = dataVioOrder.Rows[0]["VIP_ORDER_STATUS"].ToString();
                        dicParam["VIP_ORDER_D_ID"] = dataVioOrder.Rows[0]["VIP_ORDER_D_ID"].ToString();
                    }
                    else
                    {
                        throw new DataAccessException("销售单明细不存在！");
                    }
                }
            }
            // Clear is needed because sqlParser may still hold the lookup query from the
            // sale-type-4 branch.
            sqlParser.Clear();
            sqlParser.Sql("VIP_ORDER_ID", @"SELECT * FROM T_VE_BU_VIP_ORDER OD WHERE  OD.VIP_ORDER_ID =@VIP_ORDER_ID");
            DataTable customerData = sqlParser.Query(dicParam);
            // Applies the same Z1/Z3 block as dispatch; as there, the status read omits tran.
            if (customerData.Rows.Count > 0 && (customerData.Rows[0]["VIP_ORDER_STATUS"].ToString() == "Z1" || customerData.Rows[0]["VIP_ORDER_STATUS"].ToString() == "Z3"))
            {
                throw new Exception("单据状态已经更改，操作无效！");
            }

            string sqlPVM = @"UPDATE T_VE_BU_VIP_ORDER OD
              SET OD.VIP_ORDER_STATUS='F',
              OD.MODIFIER=@USER_ID,
              OD.LAST_UPDATED_DATE=SYSDATE,
              OD.UPDATE_CONTROL_ID=SYS_GUID()
              WHERE OD.VIP_ORDER_ID=@VIP_ORDER_ID
              AND OD.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID_VIP";
            int PVOCount = SqlQueryParser.Update(sqlPVM, dicParam, tran, "USER_ID", "VIP_ORDER_ID", "UPDATE_CONTROL_ID_VIP");

            // As in dispatch, every detail of the VIP order holding the given token is updated,
            // but PUR_ORDER_D_ID is left unchanged.
            string sqlPVD = @"UPDATE T_VE_BU_VIP_ORDER_D ODD
              SET ODD.VIP_ORDER_STATUS='F',
              ODD.MODIFIER=@USER_ID,
              ODD.LAST_UPDATED_DATE=SYSDATE,
              ODD.UPDATE_CONTROL_ID=SYS_GUID()
              WHERE ODD.VIP_ORDER_ID=@VIP_ORDER_ID
              AND ODD.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID_VIP_D";
            int PVODCount = SqlQueryParser.Update(sqlPVD, dicParam, tran, "USER_ID", "VIP_ORDER_ID", "UPDATE_CONTROL_ID_VIP_D");
            IDictionary<string, string> dicPDChange = new Dictionary<string, string>();
            dicPDChange["BILL_TYPE"] = "11";
            dicPDChange["DLR_ID"] = dicParam["DLR_ID"].ToString();
            dicPDChange["BILL_ID"] = dicParam["VIP_ORDER_D_ID"].ToString();
            dicPDChange["BILL_CODE"] = dicParam["SUB_SALE_ORDER_CODE"].ToString();
            // For sale type 4 this BEFORE_STATUS is the detail status read by the lookup above,
            // since that branch replaced VIP_ORDER_STATUS.
            dicPDChange["BEFORE_STATUS"] = dicParam["VIP_ORDER_STATUS"].ToString();
            dicPDChange["AFTER_STATUS"] = "F";
            dicPDChange["REMARK"] = "PV大客户订单交车作业";
            dicPDChange["CAR_BRAND_CODE"] = dicParam["CAR_BRAND_CODE"].ToString();
            dicPDChange["USER_ID"] = dicParam["USER_ID"].ToString();
            dBillChange.AddBillChangeRecord(tran, dicPDChange);
            if (PVOCount + PVODCount < 2)
            {
                throw new ConcurrencyException();
            }
        }

        /// <summary>
        /// 预配车管理配车保存
        /// </summary>
        /// <param name="dicParameter">字典</param>
        /// <param name="tran">事务</param>
        public void PreAssignCar(IDictionary<string, string> dicParameter, DbTransaction tran)
        {
            // Three tokens are kept aside because each callee reads its token from the single
            // UPDATE_CONTROL_ID key, so that key is swapped before each call: the caller's
            // original token, then the sale detail token, then the sale header token.
            string updateControlIdVie = dicParameter["UPDATE_CONTROL_ID"];
            string updateControlIdSaleD = dicParameter["UPDATE_CONTROL_ID_SALE_D"];
            string updateControlIdSaleM = dicParameter["UPDATE_CONTROL_ID_SALE_M"];
            string saletypeid = dicParameter["SALE_TYPE_ID"].ToString();

            dicParameter["UPDATE_CONTROL_ID"] = updateControlIdSaleD;
            // QuerySaleOrderCanAssign receives the sale detail token; when it returns no rows, the
            // method returns without changing anything and without an exception.
            DataTable resultTable = dSaleOrder.QuerySaleOrderCanAssign(tran, dicParameter);
            if (resultTable != null && resultTable.Rows.Count > 0)
            {
                dicParameter["UPDATE_CONTROL_ID"] = updateControlIdVie;
                // UpdateAssign runs with the caller's original UPDATE_CONTROL_ID; zero rows means
                // that record changed, and the whole assignment is abandoned.
                int returnValue = UpdateAssign(tran, dicParameter);
                if (!(returnValue > 0))
                {
                    throw new ConcurrencyException();
                }
                dicParameter["UPDATE_CONTROL_ID"] = updateControlIdSaleD;
                // The contract code is numbered against the delivery dealer for sale type 4 and
                // against the selling dealer otherwise; it must be set before
                // UpdateSaleOrderDAssign, which writes SALE_CONTRACT_CODE.
                if (saletypeid == "4")
                {
                    dicParameter["SALE_CONTRACT_CODE"] = DBHelper.GetOrderCode(tran, OrderCodeType.大客户销售合同, dicParameter["DELIVERY_DLR_ID"].ToString());
                }
                else
                {
                    dicParameter["SALE_CONTRACT_CODE"] = DBHelper.GetOrderCode(tran, OrderCodeType.大客户销售合同, dicParameter["SALE_DLR_ID"].ToString());
                }
                // UpdateSaleOrderDAssign does not throw by itself, so this check is what turns a
                // stale detail token into a ConcurrencyException.
                returnValue = UpdateSaleOrderDAssign(tran, dicParameter);
                if (!(returnValue > 0))
                {
                    throw new ConcurrencyException();
                }
                dicParameter["UPDATE_CONTROL_ID"] = updateControlIdSaleM;
                // Updates the sale header with the header token; its SQL does not regenerate
                // UPDATE_CONTROL_ID, so the header keeps the same token afterwards.
                returnValue = UpdateSaleOrderAssign(tran, dicParameter);
                if (!(returnValue > 0))
                {
                    throw new ConcurrencyException();
                }
                // Log fields go into the same dictionary, so afterwards the caller sees
                // UPDATE_CONTROL_ID left at the sale header token plus the added log keys;
                // OPERATOR and USER_ID both come from MODIFIER, and LINK_ORDER_ID is overwritten
                // with the sale detail ID after UpdateSaleOrderDAssign has already written the
                // caller's value.
                dicParameter["SALE_ORDER_LOG_ID"] = StringHelper.GetGUID();
                dicParameter["OPERATE_TYPE"] = "3";
                dicParameter["OPERATOR"] = dicParameter["MODIFIER"];
                dicParameter["BUY_CUST_ID"] = dicParameter["BUY_CUST_ID"];
                dicParameter["LINK_ORDER_ID"] = dicParameter["SALE_ORDER_D_ID"];
                dicParameter["REMARK"] = "专营店发车作业->预配车管理配车";
                dicParameter["USER_ID"] = dicParameter["MODIFIER"];
                dicParameter["IS_ENABLE"] = "1";
                // The log call must report at least one row, or the assignment is abandoned with a
                // ConcurrencyException.
                returnValue = dSaleOrder.AddSaleOrderLog(tran, dicParameter);
                if (!(returnValue > 0))
                {
                    throw new ConcurrencyException();
                }
            }
        }
        /// <summary>
        /// 预配车管理配车保存other
        /// </summary>
        /// <param name="dicParameter">字典</param>
        /// <param name="tran">事务</param>
        public void PreAssignCarOther(IDictionary<string, string> dicParameter, DbTransaction tran)
        {
            // Follows the same flow as PreAssignCar up to the detail update and then goes straight
            // to the log; no contract code is generated and the sale header is not touched.
            string updateControlIdVie = dicParameter["UPDATE_CONTROL_ID"];
            string updateControlIdSaleD = dicParameter["UPDATE_CONTROL_ID_SALE_D"];
            string updateControlIdSaleM = dicParameter["UPDATE_CONTROL_ID_SALE_M"];
            string saletypeid = dicParameter["SALE_TYPE_ID"].ToString();
            dicParameter["UPDATE_CONTROL_ID"] = updateControlIdSaleD;
            DataTable resultTable = dSaleOrder.QuerySaleOrderCanAssign(tran, dicParameter);
            if (resultTable != null && resultTable.Rows.Count > 0)
            {
                dicParameter["UPDATE_CONTROL_ID"] = updateControlIdVie;
                int returnValue = UpdateAssign(tran, dicParameter);
                if (!(returnValue > 0))
                {
                    throw new ConcurrencyException();
                }
                dicParameter["UPDATE_CONTROL_ID"] = updateControlIdSaleD;
                // Uses the variant that records AGENT_DELIVERY_LINK and the DF flag instead of
                // moving the detail to state 02.
                returnValue = UpdateSaleOrderDAssignOther(tran, dicParameter);
                if (!(returnValue > 0))
                {
                    throw new ConcurrencyException();
                }
                // UPDATE_CONTROL_ID stays at the sale detail token when the method returns, and
                // LINK_ORDER_ID is replaced by the sale detail ID after the detail update used the
                // caller's value.
                dicParameter["SALE_ORDER_LOG_ID"] = StringHelper.GetGUID();
                dicParameter["OPERATE_TYPE"] = "3";
                dicParameter["OPERATOR"] = dicParameter["MODIFIER"];
                dicParameter["BUY_CUST_ID"] = dicParameter["BUY_CUST_ID"];
                dicParameter["LINK_ORDER_ID"] = dicParameter["SALE_ORDER_D_ID"];
                dicParameter["REMARK"] = "专营店发车作业->预配车管理配车";
                dicParameter["USER_ID"] = dicParameter["MODIFIER"];
                dicParameter["IS_ENABLE"] = "1";
                returnValue = dSaleOrder.AddSaleOrderLog(tran, dicParameter);
                if (!(returnValue > 0))
                {
                    throw new ConcurrencyException();
                }
            }
        }

        /// <summary>
        /// 销售订单配车
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">配车参数</param>
        /// <returns>成功行数</returns>
        public int UpdateSaleOrderAssign(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Sets only the contract date; UPDATE_CONTROL_ID is matched but not regenerated, so
            // the same token still matches this header afterwards.
            string sql = @"UPDATE T_VE_BU_SALE_ORDER SO
                 SET SO.SALE_CONTRACT_DATE = SYSDATE
               WHERE SO.SALE_ORDER_ID = @SALE_ORDER_ID
                 AND SO.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";
            int resultValue = SqlQueryParser.Update(sql, dicParam, tran, "SALE_ORDER_ID", "UPDATE_CONTROL_ID");
            // Unlike the detail updates, this method throws by itself when no enabled row matched
            // the ID and token.
            if (!(resultValue > 0))
            {
                throw new ConcurrencyException();
            }
            return resultValue;
        }
        /// <summary>
        /// 订单明细配车
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">配车参数</param>
        /// <returns>成功行数</returns>
        public int UpdateSaleOrderDAssign(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Binds the vehicle and opens the contract on an enabled detail whose token still
            // matches: state 02, both contract amounts reset to 0.00, invoicing flag 1 and
            // restriction type 0.
            string sql = @"UPDATE T_VE_BU_SALE_ORDER_D A /*销售订单明细*/
                 SET A.VIN                 = @VIN, /*VIN*/
                     A.CAR_ID              = @CAR_ID, /*CAR_ID*/
                     A.SUB_SALE_ORDER_CODE = @SUB_SALE_ORDER_CODE, /*销售子订单号*/
                     A.ASSIGN_EMP_NO       = @ASSIGN_EMP_NO, /*配车人*/
                     A.SALE_ORDER_STATE    = '02', /*销售订单状态*/
                     A.CONTRACT_PRICE      = '0.00', /*销售合同款*/
                     A.RECE_CONTRACT_PRICE = '0.00', /*已收合同款*/
                     A.IS_INVOICE          = '1', /*是否开票*/
                     A.ABNORMAL_TYPE       = '0',/*限制类型*/
                     A.LINK_ORDER_ID       = @LINK_ORDER_ID,/*关联采购单子单ID*/
                     A.SALE_CONTRACT_CODE  = @SALE_CONTRACT_CODE, /*合同编号*/
                     A.MODIFIER            = @MODIFIER, /*最后更新人员*/
                     A.LAST_UPDATED_DATE   = SYSDATE, /*最后更新时间*/
                     A.UPDATE_CONTROL_ID   = SYS_GUID() /*并发控制字段*/
               WHERE A.IS_ENABLE = '1' /*是否可用*/
                 AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID/*更新标志*/
                 AND A.SALE_ORDER_D_ID = @SALE_ORDER_D_ID/*明细ID*/";
            // Returns the row count without throwing; callers decide whether zero is an error.
            int resultValue = SqlQueryParser.Update(sql, dicParam, tran, "VIN", "CAR_ID", "SUB_SALE_ORDER_CODE", "ASSIGN_EMP_NO", "LINK_ORDER_ID", "SALE_CONTRACT_CODE", "MODIFIER", "UPDATE_CONTROL_ID", "SALE_ORDER_D_ID");
            return resultValue;
        }
        /// <summary>
        /// 订单明细配车other
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">配车参数</param>
        /// <returns>成功行数</returns>
        public int UpdateSaleOrderDAssignOther(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Records the vehicle and link IDs and sets CONSIGN_FALG to DF, but unlike
            // UpdateSaleOrderDAssign leaves SALE_ORDER_STATE, the contract code and the prices
            // untouched.
            string sql = @"UPDATE T_VE_BU_SALE_ORDER_D A /*销售订单明细*/
                 SET A.VIN                 = @VIN, /*VIN*/
                     A.CAR_ID              = @CAR_ID, /*CAR_ID*/
                     A.ASSIGN_EMP_NO       = @ASSIGN_EMP_NO, /*配车人*/
                     A.AGENT_DELIVERY_LINK = @AGENT_DELIVERY_LINK, /*关联单ID*/
                     A.LINK_ORDER_ID       = @LINK_ORDER_ID,/*关联单采购单明细ID*/
                     A.MODIFIER            = @MODIFIER, /*最后更新人员*/
                     A.CONSIGN_FALG        = 'DF', /*发车标识*/
                     A.LAST_UPDATED_DATE   = SYSDATE, /*最后更新时间*/
                     A.UPDATE_CONTROL_ID   = SYS_GUID() /*并发控制字段*/
               WHERE A.IS_ENABLE = '1' /*是否可用*/
                 AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID/*更新标志*/
                 AND A.SALE_ORDER_D_ID = @SALE_ORDER_D_ID/*明细ID*/";
            int resultValue = SqlQueryParser.Update(sql, dicParam, tran, "VIN", "CAR_ID", "ASSIGN_EMP_NO", "AGENT_DELIVERY_LINK", "LINK_ORDER_ID", "MODIFIER", "UPDATE_CONTROL_ID", "SALE_ORDER_D_ID");
            return resultValue;
        }

        /// <summary>
        /// 根据大客户编码查询经销商对应的大客户
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">大客户编码</param>
        /// <returns>成功返回结果集</returns>
        public DataTable QueryBigCustForDlrBigCust(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            SqlQueryParser query = new SqlQueryParser();
            // The join on DLR_CUST_NO returns one row per intent record, so a customer with
            // several intent records appears several times.
            query.Sql(@"SELECT DCI.CUST_NAME, DCI.PHONE, DCI.DLR_ID, DCI.DLR_CUST_NO,DCIN.INTENT_CUST_NO
                          FROM T_MDM_DLR_CUST_INFO DCI, T_MDM_DLR_CUST_INTENT DCIN
                         WHERE DCIN.DLR_CUST_NO=DCI.DLR_CUST_NO
                        ");
            // Each filter fragment is paired with the dictionary key whose value its parameter
            // binds.
            query.Sql("DLR_CUST_NO", @" AND DCI.DLR_CUST_NO = @DLR_CUST_NO");
            query.Sql("CUST_NAME", @" AND DCI.CUST_NAME = @CUST_NAME");
            query.Sql("PHONE", @" AND DCI.PHONE = @PHONE");
            query.Sql("DLR_ID", @" AND DCI.DLR_ID = @DLR_ID");
            return query.Query(dicParam, tran);
        }

        /// <summary>
        /// 根据大客户编码更新经销商对应的大客户信息
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">大客户编码</param>
        public void UpdateDlrBigCust(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The scalar subquery takes DLR_CODE from the dealer organisation table; if no dealer
            // has that DLR_ID, Oracle assigns NULL to DLR_CODE while DLR_ID is still set.
            string sql = @"    UPDATE T_MDM_DLR_CUST_INFO DCI
                     SET DCI.DLR_CODE  = (SELECT OD.DLR_CODE
                                            FROM T_MDM_ORG_DLR OD
                                           WHERE OD.DLR_ID = @DLR_ID),
                         DCI.DLR_ID    = @DLR_ID,
                         DCI.IS_ENABLE = '1'
                   WHERE DCI.DLR_CUST_NO = @DLR_CUST_NO";
            int resultValue = SqlQueryParser.Update(sql, dicParam, tran, "DLR_ID", "DLR_CUST_NO");
            // There is no token condition here, so zero rows means no customer has that
            // DLR_CUST_NO; it is still reported as a ConcurrencyException.
            if (!(resultValue > 0))
            {
                throw new ConcurrencyException();
            }
        }


        /// <summary>
        /// 根据车厂代码获得经销商账户信息
        /// </summary>
        /// <param name="dicParam">车厂代码</param>
        /// <returns>成功返回结果集</returns>
        public DataTable QueryFactoryAccount(IDictionary<string, string> dicParam)
        {
            SqlQueryParser query = new SqlQueryParser();
            // The three fragments form one call to the database package function
            // FUN_GET_ACCOUNTCODE_BYCARBRAND with DLR_ID, CAR_BRAND_CODE and MOUDLE_CODE as
            // arguments, selected from Oracle's one-row DUAL table, so the result is a single row
            // with one column; the query runs without a transaction.
            query.Sql("DLR_ID", @"SELECT PACK_DLR_ACCOUNT.FUN_GET_ACCOUNTCODE_BYCARBRAND(@DLR_ID,");
            query.Sql("CAR_BRAND_CODE", @"                                                       @CAR_BRAND_CODE,");
            query.Sql("MOUDLE_CODE", @"                                                       @MOUDLE_CODE)");
            query.Sql(@"  FROM DUAL
                        ");
            return query.Query(dicParam);
        }
        #endregion
    }
}
