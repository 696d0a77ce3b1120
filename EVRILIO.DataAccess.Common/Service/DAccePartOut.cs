/*
 * Saves stock-out and return-to-stock postings for accessory sales orders inside the caller's
 * transaction. SaveOutStore marks the order as issued under an UPDATE_CONTROL_ID check, then adds
 * each part row's quantity and amounts to its part record. SaveOutBack touches the return
 * application under the same kind of check. It then updates each return part, reverses its amounts
 * on the source sales part, and recomputes the order totals with a MERGE. The order update must
 * succeed first; if it matches no row, ConcurrencyException is thrown before any part is changed.
 */
using EVRILIO.Tools;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace EVRILIO.DataAccess.Common.Service
{
    public class DAccePartOut
    {
        /// <summary>
        ///  保存出库信息
        ///  保存步骤：
        ///  1.更新精品销售主表出库标识
        ///  2.更新精品备件出库信息
        /// </summary>
        /// <param name="tran">事务标识</param>
        /// <param name="dicParam">参数词典</param>
        /// <returns></returns>
        public int SaveOutStore(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // The part table is read by key, so an absent key makes the indexer throw before the
            // null-or-empty check below.
            DataTable dtParts     = dicParam["精品销售出库备件"] as DataTable;
            IDictionary<string, string> idic;

            if (dtParts == null || dtParts.Rows.Count == 0)
                throw new DataAccessException("没有需要保存的备件信息");

            // The three order values are converted with ToString and set after
            // DicConstructWithChange, so the update binds them as strings; a null in any of them
            // throws NullReferenceException.
            IDictionary<string, string> DicChanged = ObjectExtentions.DicConstructWithChange(dicParam);

            DicChanged["ACCE_ORDER_ID"]     = dicParam["ACCE_ORDER_ID"].ToString();
            DicChanged["UPDATE_CONTROL_ID"] = dicParam["UPDATE_CONTROL_ID"].ToString();
            DicChanged["USER_ID"]           = dicParam["USER_ID"].ToString();

            string strUpdateOrder = @"UPDATE T_SE_BU_ACCE_ORDER A /*精品销售单主表*/
                 SET A.IS_OUT_FLAG       = '1', /*更新为已出库*/
                     A.ACCE_ORDER_STATE  = '32403',
                     A.MODIFIER          = @USER_ID, /*最后更新人员*/
                     A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                     A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
               WHERE A.ACCE_ORDER_ID = @ACCE_ORDER_ID /*精品销售单ID*/
                 AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID /*并发控制ID*/";

            int ret = SqlQueryParser.Update(strUpdateOrder, DicChanged, tran, "USER_ID", "ACCE_ORDER_ID",
                                            "UPDATE_CONTROL_ID");

            // A row count of 0 means the order ID and UPDATE_CONTROL_ID matched nothing, which
            // happens once a previous save has replaced the control ID with SYS_GUID().
            if (ret <= 0)
                throw new ConcurrencyException();

            foreach (DataRow drOrder in dtParts.Rows)
            {
                // Each row gets a fresh dictionary built from dicParam and merged with that row's
                // columns, which supply OUT_QTY, COST_AMOUNT, PRICE_AMOUNT and ACCE_PART_ID.
                // USER_ID is set afterwards so it always comes from dicParam.
                idic = ObjectExtentions.DicConstructWithChange(dicParam).Merge(drOrder.ToDict());

                idic["USER_ID"] = dicParam["USER_ID"].ToString();


                // Amounts accumulate, with NVL turning a null stored value into 0: a stored
                // OUT_QTY of null plus @OUT_QTY 3 gives 3, and a later stock-out of 2 gives 5.
                // Part rows have no control-ID check.
                string strUpdatePartSql = @"UPDATE T_SE_BU_ACCE_PART A /*精品销售备件表*/
                     SET A.OUT_QTY           = NVL(A.OUT_QTY, 0) + @OUT_QTY, /*出库数量*/
                         A.COST_AMOUNT       = NVL(A.COST_AMOUNT, 0) + @COST_AMOUNT, /*不含税成本总价*/
                         A.PRICE_AMOUNT      = NVL(A.PRICE_AMOUNT, 0) + @PRICE_AMOUNT, /*含税成本总价*/
                         A.MODIFIER          = @USER_ID, /*最后更新人员*/
                         A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                         A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                   WHERE A.ACCE_PART_ID = @ACCE_PART_ID /*精品销售单备件ID*/";

                ret = SqlQueryParser.Update(strUpdatePartSql, idic, tran, "OUT_QTY", "COST_AMOUNT", "PRICE_AMOUNT",
                                            "USER_ID", "ACCE_PART_ID");
            }

            // Only the last part update's row count is returned; earlier counts are overwritten
            // and not checked.
            return ret;
        }


        /// <summary>
        ///  保存出库退库
        ///  1.修改服务退料申请单状态
        ///  2.修改服务退料单备件状态
        ///  3.修改精品销售单备件信息
        /// </summary>
        /// <param name="tran">事务标识</param>
        /// <param name="dicParam">参数词典</param>
        /// <returns></returns>
        public int SaveOutBack(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            DataTable dtParts = dicParam["精品销售退库备件"] as DataTable;

            if (dtParts == null || dtParts.Rows.Count == 0)
                throw new DataAccessException("没有需要保存的备件信息");

            IDictionary<string, string> idic;

            // dicParam itself is merged into DicChanged, supplying USER_ID, RETURN_APPLY_ORDER_ID
            // and UPDATE_CONTROL_ID for the order update.
            IDictionary<string, string> DicChanged = ObjectExtentions.DicConstructWithChange(dicParam);

            DicChanged.Merge(dicParam);

            string strUpdateOrder = @"UPDATE T_SE_BU_RETURN_APPLY_ORDER T /*服务退料申请单*/
                 SET T.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                     T.MODIFIER          = @USER_ID, /*最后更新人*/
                     T.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制ID*/
               WHERE T.RETURN_APPLY_ORDER_ID = @RETURN_APPLY_ORDER_ID
                 AND T.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";

            int ret = SqlQueryParser.Update(strUpdateOrder, DicChanged, tran, "USER_ID", "RETURN_APPLY_ORDER_ID",
                                            "UPDATE_CONTROL_ID");

            if (ret <= 0)
                throw new ConcurrencyException();

            // Each return row drives two updates, each with its own freshly built dictionary: one
            // on the return-application part and one on the sales part named by SOURCE_PART_ID.
            foreach (DataRow drOrder in dtParts.Rows)
            {
                idic = ObjectExtentions.DicConstructWithChange(dicParam);
                idic.Merge(drOrder.ToDict());
                idic["USER_ID"] = dicParam["USER_ID"].ToString();

                // RETURN_IN_QTY is overwritten with @IN_QTY rather than added to, while the price
                // and cost amounts are added; the row is set to state '2'.
                string strUpdateSql = @"UPDATE T_SE_BU_RETURN_APPLY_PART T
                     SET T.RETURN_IN_QTY     = @IN_QTY, /*退货入库数量*/
                         T.RETURN_STATE      = '2', /*已入库*/
                         T.PRICE_AMOUNT      = NVL(T.PRICE_AMOUNT, 0) + @PRICE_AMOUNT, /*含税成本总价*/
                         T.COST_AMOUNT       = NVL(T.COST_AMOUNT, 0) + @COST_AMOUNT, /*不含税成本总价*/
                         T.MODIFIER          = @USER_ID, /*最后更新人*/
                         T.LAST_UPDATED_DATE = SYSDATE,
                         T.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制ID*/
                   WHERE T.RETURN_APPLY_PART_ID = @RETURN_APPLY_PART_ID";

                SqlQueryParser.Update(strUpdateSql, idic, tran, "IN_QTY", "PRICE_AMOUNT", "COST_AMOUNT", "USER_ID",
                                      "RETURN_APPLY_PART_ID");


                idic = ObjectExtentions.DicConstructWithChange(dicParam);
                idic.Merge(drOrder.ToDict());
                idic["USER_ID"] = dicParam["USER_ID"].ToString();

                // The same IN_QTY is added to RETURN_QTY and the amounts are subtracted.
                // PART_AMOUNT becomes ROUND((PART_QTY - APPLY_RETURN_QTY) * PART_PRICE, 2), and
                // PRE_AMOUNT is that value times PART_DISCOUNT percent, rounded to two places. For
                // example, PART_QTY 5, APPLY_RETURN_QTY 2 and a price of 10.005 give 30.02, and a
                // discount of 90 then gives 27.02.
                string strUpdatePartInfo = @"UPDATE T_SE_BU_ACCE_PART T
                     SET T.RETURN_QTY        = NVL(T.RETURN_QTY, 0) + @IN_QTY, /*退货入库数量*/
                         T.PRICE_AMOUNT      = NVL(T.PRICE_AMOUNT, 0) - @PRICE_AMOUNT, /*含税成本总价*/
                         T.COST_AMOUNT       = NVL(T.COST_AMOUNT, 0) - @COST_AMOUNT, /*不含税成本总价*/
                         T.MODIFIER          = @USER_ID, /*最后更新人*/
                         T.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制ID*/,
                           T.PART_AMOUNT       = ROUND((NVL(t.PART_QTY, 0) -
                                       NVL(t.APPLY_RETURN_QTY, 0)) *
                                       NVL(t.PART_PRICE, 0),2)  /*合计费用：实际出库的备件费用*/,
                          T.PRE_AMOUNT        =ROUND(ROUND((NVL(t.PART_QTY, 0) -
                                             NVL(t.APPLY_RETURN_QTY, 0)) *
                                             NVL(t.PART_PRICE, 0),
                                             2) * NVL(t.PART_DISCOUNT, 0) / 100,2)  /*应收费用：合计费用*备件折扣*/
                   WHERE T.ACCE_PART_ID = @SOURCE_PART_ID";

                SqlQueryParser.Update(strUpdatePartInfo, idic, tran, "IN_QTY", "PRICE_AMOUNT", "COST_AMOUNT", "USER_ID",
                                      "SOURCE_PART_ID");
            }

            // The order totals are rebuilt from all enabled part rows of the order whose code
            // equals RELATE_OUT_STORE_LINK_CODE. The same two per-row formulas are summed into
            // PRE_AMOUNT and SUM_DUE_AMOUNT, with each row rounded before summing.
            string strMergeInfo = @"MERGE INTO T_SE_BU_ACCE_ORDER B
              USING (SELECT A.ACCE_ORDER_ID,
                            SUM(ROUND((NVL(A.PART_QTY, 0) - NVL(A.APPLY_RETURN_QTY, 0)) *
                                      NVL(A.PART_PRICE, 0),
                                      2)) AS TOTAL_AMONT /*合计费用：实际出库的备件费用*/,
                            SUM(ROUND(ROUND((NVL(A.PART_QTY, 0) -
                                            NVL(A.APPLY_RETURN_QTY, 0)) *
                                            NVL(A.PART_PRICE, 0),
                                            2) * NVL(A.PART_DISCOUNT, 0) / 100,
                                      2)) AS SHOULD_COST /*应收费用：合计费用*备件折扣*/
                       FROM T_SE_BU_ACCE_PART A
                       JOIN T_SE_BU_ACCE_ORDER F
                         ON A.ACCE_ORDER_ID = F.ACCE_ORDER_ID
                      WHERE A.IS_ENABLE = '1'
                        AND F.ACCE_ORDER_CODE = @RELATE_OUT_STORE_LINK_CODE
                      GROUP BY A.ACCE_ORDER_ID) V
              ON (V.ACCE_ORDER_ID = B.ACCE_ORDER_ID AND B.ACCE_ORDER_CODE = @RELATE_OUT_STORE_LINK_CODE)
              WHEN MATCHED THEN
                UPDATE SET PRE_AMOUNT = V.TOTAL_AMONT, SUM_DUE_AMOUNT = V.SHOULD_COST";

            IDictionary<string, object> DicUpdtInfo = dicParam;

            // dicParam is passed as is, and the method returns the MERGE's row count, which is 0,
            // with no exception, when no order matches the code.
            ret = SqlQueryParser.Update(strMergeInfo, DicUpdtInfo, tran, "RELATE_OUT_STORE_LINK_CODE");

            return ret;
        }
    }
}
