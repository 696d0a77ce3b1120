/*
 * Reads and writes monthly sales plan rows in T_VE_BU_MONHT_PLAN, and looks up employees in
 * T_MDM_ORG_EMPLOYEE by name and dealer code. Writes go through the static SqlQueryParser.Update
 * inside a transaction the caller supplies, so the caller decides commit or rollback. Reads use a
 * new SqlQueryParser each time with no transaction, and wrap the outcome in a dictionary: "RESULT"
 * holds the table and "FALG" is "1", or "RESULT" holds the exception message and "FALG" is "0".
 * AddMonthPlan inserts an enabled row. AuditMonthPlan sets its state to '1', BackMonthPlan sets it
 * to '2', and ForbidMonthPlan disables it, each matching rows by DLR_ID plus MAKING_YEARS.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;

namespace EVRILIO.DataAccess.Vehicle.Sale.Branch

{
    /// <summary>
    /// 月计划数据访问类
    /// </summary>

    public class DMonthlyPlan
    {
        /// <summary>
        /// 作废月计划
        /// </summary>

        public int ForbidMonthPlan(IDictionary<string, object> iDic, DbTransaction tran)
        {
            // Sets IS_ENABLE to '0' on every row for this dealer and month, and does not check
            // whether a row is already disabled. Nothing in AddMonthPlan stops duplicates, so two
            // inserts for the same dealer and month would both be disabled here, and the result
            // would be 2. Rows are kept rather than deleted, so the reads and the audit/reject
            // updates skip them through their IS_ENABLE = '1' filters.
            int result = SqlQueryParser.Update(@"Update T_VE_BU_MONHT_PLAN /*Y00511_月计划制定*/
						   Set LAST_UPDATED_DATE = sysDate,
								 IS_ENABLE='0',
							   MODIFIER          = @MODIFIER /*最后更新人员*/
						 Where DLR_ID = @DLR_ID /*网点编码*/
						   AND MAKING_YEARS = @MAKING_YEARS /*制定年月*/",
                                            iDic, tran,
                                            "MODIFIER", "DLR_ID", "MAKING_YEARS");
            // When no row matches the dealer and month, the call raises ConcurrencyException
            // instead of returning 0. The caller's transaction can then roll back any earlier
            // steps.
            if (result <= 0)
                throw new ConcurrencyException();
            return result;
        }

        public int AddMonthPlan(IDictionary<string, object> iDic, DbTransaction tran)
        {
            // The key SE_VE_BU_MONHT_PLAN_ID is written into the column SALE_PLAN_MONTH_ID, so the
            // dictionary key and the column name differ. IS_ENABLE is fixed at '1', and both
            // CREATED_DATE and LAST_UPDATED_DATE come from the database sysdate rather than the
            // client clock. The state comes from the caller's MONHT_PLAN_STATE value. Every @
            // placeholder has a matching name in the trailing list, and that pairing must be kept
            // when a column is added or removed.
            int result = SqlQueryParser.Update(@"Insert Into T_VE_BU_MONHT_PLAN  /*Y00511_月计划制定*/ 
						(
						SALE_PLAN_MONTH_ID,
						CA_EMP_ID,
						MAKING_YEARS,
						MONHT_PLAN_STATE,
						DIRECT_DELIVER_ONE,
						DIRECT_DELIVER_TWO,
						DIRECT_DELIVER_THR,
						NO_DIRECT_DELIVER_ONE,
						NO_DIRECT_DELIVER_TWO,
						NO_DIRECT_DELIVER_THR,
						VIP_DELIVER_ONE,
						VIP_DELIVER_TWO,
						VIP_DELIVER_THR,
						DLR_DELIVER_ONE,
						DLR_DELIVER_TWO,
						DLR_DELIVER_THR,
						EXHIBITION_ROOM_DELIVER_ONE,
						EXHIBITION_ROOM_DELIVER_TWO,
						EXHIBITION_ROOM_DELIVER_THR,
						DLR_RETAIN_INTENT_DELIVER_ONE,
						DLR_RETAIN_INTENT_DELIVER_TWO,
						DLR_RETAIN_INTENT_DELIVER_THR,
						DLR_RETAIN_INTENT_ORDER_ONE,
						DLR_RETAIN_INTENT_ORDER_TWO,
						DLR_RETAIN_INTENT_ORDER_THR,
						DLR_NEW_INTENT_DELIVER_ONE,
						DLR_NEW_INTENT_DELIVER_TWO,
						DLR_NEW_INTENT_DELIVER_THR,
						COME_NEW_INTENT_ORDER_DELIVER,
						RETAIN_INTENT_ORDER_DELIVER,
						DEVELOP_INTENT_ORDER_DELIVER,				 
						DLR_NEW_INTENT_ORDER_ONE,
						DLR_NEW_INTENT_ORDER_TWO,
						DLR_NEW_INTENT_ORDER_THR,
						COME_NEW_INTENT_ORDER,
						RETAIN_NEW_INTENT_ORDER,
						DEVELOP_NEW_INTENT_ORDER,
						COME_ADD_INTENT,
						RETAIN_ADD_INTENT,
						DEVELOP_ADD_INTENT,
						COME_BATCH,
						RETAIN_BATCH,
						DEVELOP_BATCH,
						DIRVER_QTY,
						ACCE_PRICE,
						INSURE_FEE,
						REPLACE_QTY,
						DLR_REPLACE_QTY,
						IS_ENABLE,
						CREATED_DATE,
						CREATOR,
						LAST_UPDATED_DATE,
						MODIFIER,
						DLR_ID ,
                       CAR_BRAND_CODE
						)
						 Values
						(
						@SE_VE_BU_MONHT_PLAN_ID  /*月计划制定主单ID*/,
						@CA_EMP_ID  /*销售顾问编码*/,
						@MAKING_YEARS  /*制定年月*/,
						@MONHT_PLAN_STATE    /*月计划状态*/,
						@DIRECT_DELIVER_ONE    /*直营二级网点上旬交车*/,
						@DIRECT_DELIVER_TWO    /*直营二级网点中旬交车*/,
						@DIRECT_DELIVER_THR    /*直营二级网点下旬交车*/,
						@NO_DIRECT_DELIVER_ONE    /*非直营二级网点上旬交车*/,
						@NO_DIRECT_DELIVER_TWO    /*非直营二级网点中旬交车*/,
						@NO_DIRECT_DELIVER_THR    /*非直营二级网点下旬交车*/,
						@VIP_DELIVER_ONE    /*大客户上旬交车*/,
						@VIP_DELIVER_TWO    /*大客户中旬交车*/,
						@VIP_DELIVER_THR    /*大客户下旬交车*/,
						@DLR_DELIVER_ONE    /*展厅上旬交车*/,
						@DLR_DELIVER_TWO    /*展厅中旬交车*/,
						@DLR_DELIVER_THR    /*展厅下旬交车*/,
						@EXHIBITION_ROOM_DELIVER_ONE    /*展厅留存订单上旬交车*/,
						@EXHIBITION_ROOM_DELIVER_TWO    /*展厅留存订单中旬交车*/,
						@EXHIBITION_ROOM_DELIVER_THR    /*展厅留存订单下旬交车*/,
						@DLR_RETAIN_INTENT_DELIVER_ONE    /*展厅留存客户新增订单上旬交车*/,
						@DLR_RETAIN_INTENT_DELIVER_TWO    /*展厅留存客户新增订单中旬交车*/,
						@DLR_RETAIN_INTENT_DELIVER_THR    /*展厅留存客户新增订单下旬交车*/,
						@DLR_RETAIN_INTENT_ORDER_ONE    /*展厅留存客户上旬新增订单*/,
						@DLR_RETAIN_INTENT_ORDER_TWO    /*展厅留存客户中旬新增订单*/,
						@DLR_RETAIN_INTENT_ORDER_THR    /*展厅留存客户下旬新增订单*/,
						@DLR_NEW_INTENT_DELIVER_ONE    /*来店展厅新增意向客户新增订单上旬交车*/,
						@DLR_NEW_INTENT_DELIVER_TWO    /*保有展厅新增意向客户新增订单中旬交车*/,
						@DLR_NEW_INTENT_DELIVER_THR    /*开拓展厅新增意向客户新增订单下旬交车*/,
						@COME_NEW_INTENT_ORDER_DELIVER   /*展厅新增意向客户新增订单上旬交车*/,
						@RETAIN_INTENT_ORDER_DELIVER  	/*展厅新增意向客户新增订单中旬交车*/,
						@DEVELOP_INTENT_ORDER_DELIVER  /*展厅新增意向客户新增订单下旬交车*/,
						@DLR_NEW_INTENT_ORDER_ONE    /*展厅新增意向客户上旬新增订单*/,
						@DLR_NEW_INTENT_ORDER_TWO    /*展厅新增意向客户中旬新增订单*/,
						@DLR_NEW_INTENT_ORDER_THR    /*展厅新增意向客户下旬新增订单*/,
						@COME_NEW_INTENT_ORDER    /*来店展厅新增意向客户新增订单*/,
						@RETAIN_NEW_INTENT_ORDER    /*保有展厅新增意向客户新增订单*/,
						@DEVELOP_NEW_INTENT_ORDER    /*开拓展厅新增意向客户新增订单*/,
						@COME_ADD_INTENT    /*来店展厅新增意向客户*/,
						@RETAIN_ADD_INTENT    /*保有展厅新增意向客户*/,
						@DEVELOP_ADD_INTENT    /*开拓展厅新增意向客户*/,
						@COME_BATCH    /*来店展厅来店批次*/,
						@RETAIN_BATCH    /*保有展厅来店批次*/,
						@DEVELOP_BATCH    /*开拓展厅来店批次*/,
						@DIRVER_QTY    /*试乘试驾数*/,
						@ACCE_PRICE    /*精品价格*/,
						@INSURE_FEE    /*保险价格*/,
						@REPLACE_QTY    /*综合置换量*/,
						@DLR_REPLACE_QTY    /*展厅置换量*/,
						'1'  /*是否有效*/,
						sysdate   /*创建时间*/,
						  @CREATOR    /*创建人*/,
						sysdate   /*最后更新时间*/,
						  @MODIFIER    /*最后更新人员*/,
						  @DLR_ID    /*专营店ID*/ ,
                          @CAR_BRAND_CODE
						)",
                                           iDic, tran,
                                           "SE_VE_BU_MONHT_PLAN_ID",
                                           "CA_EMP_ID",
                                           "MAKING_YEARS",
                                           "MONHT_PLAN_STATE",
                                           "DIRECT_DELIVER_ONE",
                                           "DIRECT_DELIVER_TWO",
                                           "DIRECT_DELIVER_THR",
                                           "NO_DIRECT_DELIVER_ONE",
                                           "NO_DIRECT_DELIVER_TWO",
                                           "NO_DIRECT_DELIVER_THR",
                                           "VIP_DELIVER_ONE",
                                           "VIP_DELIVER_TWO",
                                           "VIP_DELIVER_THR",
                                           "DLR_DELIVER_ONE",
                                           "DLR_DELIVER_TWO",
                                           "DLR_DELIVER_THR",
                                           "EXHIBITION_ROOM_DELIVER_ONE",
                                           "EXHIBITION_ROOM_DELIVER_TWO",
                                           "EXHIBITION_ROOM_DELIVER_THR",
                                           "DLR_RETAIN_INTENT_DELIVER_ONE",
                                           "DLR_RETAIN_INTENT_DELIVER_TWO",
                                           "DLR_RETAIN_INTENT_DELIVER_THR",
                                           "DLR_RETAIN_INTENT_ORDER_ONE",
                                           "DLR_RETAIN_INTENT_ORDER_TWO",
                                           "DLR_RETAIN_INTENT_ORDER_THR",
                                           "DLR_NEW_INTENT_DELIVER_ONE",
                                           "DLR_NEW_INTENT_DELIVER_TWO",
                                           "DLR_NEW_INTENT_DELIVER_THR",
                                           "COME_NEW_INTENT_ORDER_DELIVER",
                                           "RETAIN_INTENT_ORDER_DELIVER",
                                           "DEVELOP_INTENT_ORDER_DELIVER",
                                           "DLR_NEW_INTENT_ORDER_ONE",
                                           "DLR_NEW_INTENT_ORDER_TWO",
                                           "DLR_NEW_INTENT_ORDER_THR",
                                           "COME_NEW_INTENT_ORDER",
                                           "RETAIN_NEW_INTENT_ORDER",
                                           "DEVELOP_NEW_INTENT_ORDER",
                                           "COME_ADD_INTENT",
                                           "RETAIN_ADD_INTENT",
                                           "DEVELOP_ADD_INTENT",
                                           "COME_BATCH",
                                           "RETAIN_BATCH",
                                           "DEVELOP_BATCH",
                                           "DIRVER_QTY",
                                           "ACCE_PRICE",
                                           "INSURE_FEE",
                                           "REPLACE_QTY",
                                           "DLR_REPLACE_QTY",
                                           "CREATOR",
                                           "MODIFIER",
                                           "DLR_ID",
                                           "CAR_BRAND_CODE");
            // An insert that affects no row is reported as ConcurrencyException, the same way
            // ForbidMonthPlan reports a missed update.
            if (result <= 0)
                throw new ConcurrencyException();
            return result;
        }

        /// <summary>
        /// 取销售顾问编码
        /// </summary>

        public IDictionary<string, object> GetEmpID(IDictionary<string, object> dicParam)
        {
            // The returned dictionary is built fresh for each call. Callers must test "FALG"
            // before using "RESULT", because "RESULT" holds a query table on success and a message
            // string on failure.
            IDictionary<string, object>
             dic = new Dictionary<string, object>();
            SqlQueryParser parser = new SqlQueryParser();
            try
            {
                // Matches employees by exact name within one dealer code, and only enabled ones.
                // The result can have zero rows, or several when two enabled employees share a
                // name, so callers that need one ID should first confirm uniqueness with
                // ValidEmpName.
                parser.Sql(@"SELECT T.EMP_ID
					  FROM T_MDM_ORG_EMPLOYEE T
					 WHERE T.EMP_NAME = @EMP_NAME
					   AND T.IS_ENABLE = '1'
					   AND T.DLR_CODE = @DLR_CODE");
                // Null is passed for the transaction, so this read does not join any transaction
                // the caller may hold open.
                var dt = parser.Query(dicParam, null);
                dic["RESULT"] = dt;
                dic["FALG"] = "1";
            }
            catch (Exception ex)
            {
                // Any exception is caught and turned into data, so "FALG" is "1" even when the
                // query finds no employee. Only a thrown error gives "0".
                dic["RESULT"] = ex.Message;
                dic["FALG"] = "0";
            }
            return dic;
        }

        public IDictionary<string, object> ValidEmpName(IDictionary<string, object> dicParam)
        {
            IDictionary<string, object>
             dic = new Dictionary<string, object>();
            SqlQueryParser parser = new SqlQueryParser();
            try
            {
                // Counts enabled employees with this name at this dealer. COUNT always returns one
                // row, so the Rows[0][0] read below has a row to index.
                parser.Sql(@"SELECT COUNT(T.EMP_ID)
							  FROM T_MDM_ORG_EMPLOYEE T
							 WHERE T.EMP_NAME = @EMP_NAME
							   AND T.IS_ENABLE = '1'
							   AND T.DLR_CODE = @DLR_CODE");
                var dt = parser.Query(dicParam, null);
                dic["RESULT"] = dt;
                // Only a count of exactly 1 passes. For example, a count of "0" (unknown name) or
                // "2" (ambiguous name) both give "FALG" = "0", the same flag an exception gives.
                // In those cases "RESULT" still holds the count table, which tells them apart from
                // an error message string.
                if (dt.Rows[0][0].ToString()=="1")
                {
                    dic["FALG"] = "1";
                }
                else
                {
                    dic["FALG"] = "0";
                }
                
            }
            catch (Exception ex)
            {
                // On an exception the count table is replaced by the message text, so "RESULT" is
                // a string here.
                dic["RESULT"] = ex.Message;
                dic["FALG"] = "0";
            }
            return dic;
        }

        public IDictionary<string, object> GetPlanState(IDictionary<string, object> iDic)
        {

            IDictionary<string, object>
             dic = new Dictionary<string, object>();
            SqlQueryParser parser = new SqlQueryParser();
            try
            {
                // DECODE maps state '0', '1' and '2' to display labels in PLAN_STATENAME, and any
                // other state value yields NULL. Only enabled rows for the given dealer and month
                // are returned, so a plan disabled by ForbidMonthPlan reads as no rows.
                parser.Sql(@"Select
						MONHT_PLAN_STATE  /*月计划状态*/,
						DLR_ID  /*专营店ID*/,
						MAKING_YEARS  /*制定年月*/ ,
                        DECODE(MONHT_PLAN_STATE, '0', '待审核', '1', '已审核', '2', '已驳回') PLAN_STATENAME
						From T_VE_BU_MONHT_PLAN  /*Y00511_月计划制定*/
						WHERE IS_ENABLE='1' AND DLR_ID=@DLR_ID AND MAKING_YEARS=@MAKING_YEARS");
                var dt = parser.Query(iDic, null);
                dic["RESULT"] = dt;
                dic["FALG"] = "1";
            }
            catch (Exception ex)
            {
                dic["RESULT"] = ex.Message;
                dic["FALG"] = "0";
            }
            return dic;
        }

        public IDictionary<string, object> QueryMonthlySalePLan(IDictionary<string, object> dicParam)
        {
            IDictionary<string, object>
              dic = new Dictionary<string, object>();
            SqlQueryParser parser = new SqlQueryParser();
            try
            {
                // Filters by brand and month but not by dealer, so it returns every dealer's
                // enabled plan for that brand. The brand is bound from the key "BRAND_CODE" in
                // dicParam, not "CAR_BRAND_CODE". DECODE labels the state the same way as in
                // GetPlanState.
                parser.Sql(@"SELECT MAKING_YEARS,
                                                CAR_BRAND_CODE,
										   MONHT_PLAN_STATE,
										   DECODE(MONHT_PLAN_STATE, '0', '待审核', '1', '已审核', '2', '已驳回') PLAN_STATENAME
									  FROM T_VE_BU_MONHT_PLAN
									 WHERE IS_ENABLE = '1'
                                    AND CAR_BRAND_CODE=@BRAND_CODE
									   AND MAKING_YEARS = @MAKING_YEARS"
                    );
                var dt = parser.Query(dicParam, null);
                dic["RESULT"] = dt;
                dic["FALG"] = "1";
            }
            catch (Exception ex)
            {
                dic["RESULT"] = ex.Message;
                dic["FALG"] = "0";
            }
            return dic;
        }

        /// <summary>
        /// 审核月计划
        /// </summary>

        public int AuditMonthPlan(IDictionary<string, object> dicParam, DbTransaction tran)
        {

            // Moves every enabled plan row for this dealer and month to state '1'. The row's
            // current state is not checked, so a rejected ('2') plan can be set to '1' directly.
            int result = SqlQueryParser.Update(@"Update T_VE_BU_MONHT_PLAN /*Y00511_月计划制定*/
					   Set MONHT_PLAN_STATE  = '1' /*月计划状态*/,
						   LAST_UPDATED_DATE = sysDate,
						   MODIFIER          = @MODIFIER /*最后更新人员*/
					 Where IS_ENABLE = '1' AND DLR_ID = @DLR_ID /*网点编码*/
							AND MAKING_YEARS = @MAKING_YEARS /*制定年月*/",
                                  dicParam,
                                  tran,
                                  "MODIFIER",
                                  "DLR_ID",
                                  "MAKING_YEARS");

            // The row count is returned as is, and 0 means no enabled plan matched. Unlike
            // ForbidMonthPlan and AddMonthPlan, nothing is thrown here, so the caller must check
            // the value itself.
            return result;
        }
        /// <summary>
        /// 驳回月计划
        /// </summary>

        public int BackMonthPlan(IDictionary<string, object> dicParam, DbTransaction tran)
        {


            // Same filter as AuditMonthPlan, but sets state '2'. Calling the two in sequence
            // leaves whichever state was written last.
            int result = SqlQueryParser.Update(@"Update T_VE_BU_MONHT_PLAN /*Y00511_月计划制定*/
					   Set MONHT_PLAN_STATE  = '2' /*月计划状态*/,
						   LAST_UPDATED_DATE = sysDate,
						   MODIFIER          = @MODIFIER /*最后更新人员*/
					 Where IS_ENABLE = '1' AND DLR_ID = @DLR_ID /*网点编码*/
							AND MAKING_YEARS = @MAKING_YEARS /*制定年月*/",
                                  dicParam,
                                  tran,
                                  "MODIFIER",
                                  "DLR_ID",
                                  "MAKING_YEARS");

            // As in AuditMonthPlan, a result of 0 comes back to the caller without an exception.
            return result;
        }

    }
}
