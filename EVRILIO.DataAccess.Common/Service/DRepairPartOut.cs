/*
 * Records spare parts issued to and returned from a repair order, all inside a transaction the
 * caller supplies. SaveOutStore and SaveOutBack share one shape: reject an empty parts table, then
 * update a header row under optimistic concurrency by matching UPDATE_CONTROL_ID and replacing it
 * with a new SYS_GUID(), then apply one set of updates per DataRow. Each row's parameters are the
 * call's dictionary merged with that row's fields, so table columns such as PART_NO or
 * REPAIR_PART_ID feed the SQL directly. When the repair order code has an 'S' after its first
 * character, the matching sale order accessory quantities are adjusted as well.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Data;
using System.Data.Common;
using EVRILIO.Tools;
namespace EVRILIO.DataAccess.Common.Service
{
    public class DRepairPartOut
    {
        /// <summary>
        /// 保存服务维修备件出库
        /// </summary>
        /// <param name="tran">事务对象</param>
        /// <param name="dicParam">参数集合</param>
        /// <returns>执行记录数</returns>
        public int SaveOutStore(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            #region 验证部分
            //获取出库备件信息
            DataTable dt = dicParam["维修出库备件"] as DataTable;
            // The as cast yields null when the entry is not a DataTable. A wrong type and an empty
            // table therefore both end in the same DataAccessException before anything is written.
            if (dt == null || dt.Rows.Count == 0)
            {
                throw new DataAccessException("没有需要保存的备件信息");
            }
            #endregion
            #region 修改服务估价单主表

            IDictionary<string, string> parames = dicParam.DicConstructWithChange();
            parames["REPAIR_ORDER_ID"] = dicParam["REPAIR_ORDER_ID"].ToString();
            parames["UPDATE_CONTROL_ID"] = dicParam["UPDATE_CONTROL_ID"].ToString();
            parames["USER_ID"] = dicParam["USER_ID"].ToString();
            StringBuilder m_UPDATE_REPAIR_ORDER = new StringBuilder(380);
            // The header update matches the UPDATE_CONTROL_ID the caller loaded and sets a fresh
            // SYS_GUID(). If another save changed the order first, no row matches, and
            // ConcurrencyException stops the save before any part row is touched.
            m_UPDATE_REPAIR_ORDER.AppendFormat(" UPDATE T_SE_BU_REPAIR_ORDER A {0} ", "/*估价单主表*/");
            m_UPDATE_REPAIR_ORDER.AppendFormat("    SET A.MODIFIER          = @{0}, {1} ", "USER_ID", "/*最后更新人员*/");
            m_UPDATE_REPAIR_ORDER.AppendFormat("        A.LAST_UPDATED_DATE = SYSDATE, {0} ", "/*最后更新时间*/");
            m_UPDATE_REPAIR_ORDER.AppendFormat("        A.UPDATE_CONTROL_ID = SYS_GUID() {0} ", "/*并发控制字段*/");
            m_UPDATE_REPAIR_ORDER.AppendFormat("  WHERE A.REPAIR_ORDER_ID = @{0} {1} ", "REPAIR_ORDER_ID", "/*估价单ID*/");
            m_UPDATE_REPAIR_ORDER.AppendFormat("    AND A.UPDATE_CONTROL_ID = @{0} {1} ", "UPDATE_CONTROL_ID", "/*并发控制ID*/");
            IDictionary<string, string> paramesOrder = parames.DicFilterToNew("USER_ID,REPAIR_ORDER_ID,UPDATE_CONTROL_ID");
            int flag = DBVairable.UpdateDataByVairableWithTrans(m_UPDATE_REPAIR_ORDER.ToString(), paramesOrder, parames.SafeGet(StaticConstant.UNIQUE_FLAG), tran);
            if (flag <= 0)
            {
                throw new ConcurrencyException();
            }
            #endregion
            #region 修改服务维修估价单备件表
            // LastIndexOf('S') > 0 is true only when an 'S' appears after the first character.
            // "RS01" gives 1 and is true, while "S01" gives 0 and "R01" gives -1, and both are
            // false. The result is computed once and used for every row.
            bool isEstimate = dicParam["REPAIR_ORDER_CODE"].ToString().LastIndexOf('S') > 0;
            foreach (DataRow dr in dt.Rows)
            {
                //合并字段
                IDictionary<string, string> dprts = dicParam.DicConstructWithChange().Merge(dr.ToDict());
                dprts["USER_ID"] = dicParam["USER_ID"].ToString();
                StringBuilder UPDATE_REPAIR_PART_SQL = new StringBuilder(584);
                UPDATE_REPAIR_PART_SQL.AppendFormat(" UPDATE T_SE_BU_REPAIR_PART A {0} ", "/*估价单备件表*/");
                // Quantities and amounts accumulate, with NVL treating null as 0. An OUT_QTY of
                // null plus 3 becomes 3, and a later issue of 2 makes it 5.
                UPDATE_REPAIR_PART_SQL.AppendFormat("    SET A.OUT_QTY           = NVL(A.OUT_QTY, 0) + @{0}, {1} ", "OUT_QTY", "/*出库数量*/");
                UPDATE_REPAIR_PART_SQL.AppendFormat("        A.COST_AMOUNT       = NVL(A.COST_AMOUNT, 0) + @{0}, {1} ", "COST_AMOUNT", "/*不含税成本总价*/");
                UPDATE_REPAIR_PART_SQL.AppendFormat("        A.PRICE_AMOUNT      = NVL(A.PRICE_AMOUNT, 0) + @{0}, {1} ", "PRICE_AMOUNT", "/*含税成本总价*/");
                // The picking person SET clause is added only for a non-empty PICKING_PERSON_ID;
                // otherwise the stored value is left unchanged. The clause sits before MODIFIER so
                // every SET item keeps its trailing comma. Its parameter is added separately
                // because the filtered list below omits it.
                bool hasPickingPerson = dicParam.SafeGet("PICKING_PERSON_ID") != null && dicParam.SafeGet("PICKING_PERSON_ID").ToString().Length > 0;
                if (hasPickingPerson)
                { UPDATE_REPAIR_PART_SQL.AppendFormat("   A.PICKING_PERSON_CODE      = @PICKING_PERSON_ID, {0} ", "/*领料人ID*/"); }
                UPDATE_REPAIR_PART_SQL.AppendFormat("        A.MODIFIER          = @{0}, {1} ", "USER_ID", "/*最后更新人员*/");
                UPDATE_REPAIR_PART_SQL.AppendFormat("        A.LAST_UPDATED_DATE = SYSDATE, {0} ", "/*最后更新时间*/");
                UPDATE_REPAIR_PART_SQL.AppendFormat("        A.UPDATE_CONTROL_ID = SYS_GUID() {0} ", "/*并发控制字段*/");
                UPDATE_REPAIR_PART_SQL.AppendFormat("  WHERE A.REPAIR_PART_ID = @{0} {1} ", "REPAIR_PART_ID", "/*估价单备件ID*/");
                IDictionary<string, string> paramesPart = dprts.DicFilterToNew("USER_ID,OUT_QTY,COST_AMOUNT,PRICE_AMOUNT,REPAIR_PART_ID");
                if (hasPickingPerson)
                {
                    paramesPart["PICKING_PERSON_ID"] = dicParam["PICKING_PERSON_ID"].ToString();
                }

                // flag is overwritten with each row's count, so the method returns the
                // affected-row count of the last part row. The part updates carry no concurrency
                // check.
                flag = DBVairable.UpdateDataByVairableWithTrans(UPDATE_REPAIR_PART_SQL.ToString(), paramesPart, dprts.SafeGet(StaticConstant.UNIQUE_FLAG), tran);

                #region 修改销售订单的维修工单领料和退料数量，只处理独立领料和独立退料
                if (isEstimate)
                {
                    // The sale order accessory detail for the same PART_NO gets OUT_QTY added.
                    // Only accessories whose enabled sale order line has ASSIGN_WORK_CODE equal to
                    // this repair order code are changed.
                    dprts["REPAIR_ORDER_CODE"] = dicParam["REPAIR_ORDER_CODE"].ToString();
                    //修改出库数量
                    SqlQueryParser.Update(@"UPDATE T_VE_BU_SALE_ORDER_ACCE_D
                                 SET OUT_QTY = NVL(OUT_QTY,0) + @OUT_QTY,/*出库数量*/
                                 MODIFIER = @USER_ID/*最后更新人员*/,
                                 LAST_UPDATED_DATE = SYSTIMESTAMP/*最后更新时间*/,
                                 UPDATE_CONTROL_ID = SYS_GUID()/*并发控制字段*/
                               WHERE 1 = 1
                                 AND PART_NO = @PART_NO /*备件编码*/
                                 AND SALE_ORDER_ACCE_ID IN
                                     (SELECT SALE_ORDER_ACCE_ID
                                        FROM T_VE_BU_SALE_ORDER_ACCE B
                                       INNER JOIN T_VE_BU_SALE_ORDER_D C ON B.SALE_ORDER_D_ID =
                                                                            C.SALE_ORDER_D_ID
                                       WHERE 1 = 1
                                         AND B.IS_ENABLE = '1'
                                         AND C.IS_ENABLE = '1'
                                         AND C.ASSIGN_WORK_CODE = @REPAIR_ORDER_CODE /*派工单号*/
                                      )", dprts, tran, "OUT_QTY", "USER_ID", "PART_NO", "REPAIR_ORDER_CODE");
                }
                #endregion
            }
            #endregion
            return flag;
        }

        /// <summary>
        /// 保存服务维修备件退库
        /// </summary>
        /// <param name="tran">事务对象</param>
        /// <param name="dicParam">参数集合</param>
        /// <returns>执行记录数</returns>
        public int SaveOutBack(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            #region 验证部分
            DataTable dt = dicParam["维修退库备件"] as DataTable;
            if (dt == null || dt.Rows.Count == 0)
            {
                throw new DataAccessException("没有需要保存的备件信息");
            }
            #endregion
            #region 修改退料申请单
            IDictionary<string, string> param = dicParam.DicConstructWithChange();
            param.Merge(dicParam);
            // This is the same optimistic check as the issue path, applied to the return apply
            // order header.
            string sql = @"UPDATE T_SE_BU_RETURN_APPLY_ORDER T /*服务退料申请单*/
                 SET T.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                     T.MODIFIER          = @USER_ID, /*当前登录用户*/
                     T.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制ID*/
               WHERE T.RETURN_APPLY_ORDER_ID = @RETURN_APPLY_ORDER_ID
                 AND T.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";

            int flag = SqlQueryParser.Update(sql, param, tran, "USER_ID", "RETURN_APPLY_ORDER_ID", "UPDATE_CONTROL_ID");
            if (flag <= 0)
            {
                throw new ConcurrencyException();
            }
            #endregion
            #region 修改退库申请单备件表和维修备件表
            bool IsEstimate = dicParam["REPAIR_ORDER_CODE"].ToString().LastIndexOf('S') > 0;
            foreach (DataRow dr in dt.Rows)
            {
                IDictionary<string, string> paraRAPRT = dicParam.DicConstructWithChange();
                paraRAPRT.Merge(dr.ToDict());
                paraRAPRT["USER_ID"] = dicParam["USER_ID"].ToString();
                // RETURN_IN_QTY is overwritten with IN_QTY rather than added to, and RETURN_STATE
                // is set to '2'. The amounts accumulate as on the issue path.
                sql = @"UPDATE T_SE_BU_RETURN_APPLY_PART T
                     SET T.RETURN_IN_QTY     = @IN_QTY, /*退货入库数量*/
                         T.RETURN_STATE      = '2', /*已入库*/
                         T.PRICE_AMOUNT      = NVL(T.PRICE_AMOUNT, 0) + @PRICE_AMOUNT, /*含税成本总价*/
                         T.COST_AMOUNT       = NVL(T.COST_AMOUNT, 0) + @COST_AMOUNT, /*不含税成本总价*/
                         T.MODIFIER          = @USER_ID, /*最后更新人*/
                         T.LAST_UPDATED_DATE = SYSDATE,
                         T.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制ID*/
                   WHERE T.RETURN_APPLY_PART_ID = @RETURN_APPLY_PART_ID";
                SqlQueryParser.Update(sql, paraRAPRT, tran, "IN_QTY", "PRICE_AMOUNT", "COST_AMOUNT", "USER_ID", "RETURN_APPLY_PART_ID");

                IDictionary<string, string> paraRPART = dicParam.DicConstructWithChange();
                paraRPART.Merge(dr.ToDict());
                paraRPART["USER_ID"] = dicParam["USER_ID"].ToString();
                // The original repair part is found through SOURCE_PART_ID. Returned quantity
                // accumulates in RETURN_QTY and the returned amounts are subtracted, so a
                // PRICE_AMOUNT of 100 with 30 returned becomes 70.
                sql = @"UPDATE T_SE_BU_REPAIR_PART T
                     SET T.RETURN_QTY        = NVL(T.RETURN_QTY, 0) + @IN_QTY, /*退货入库数量*/
                         T.PRICE_AMOUNT      = NVL(T.PRICE_AMOUNT, 0) - @PRICE_AMOUNT, /*含税成本总价*/
                         T.COST_AMOUNT       = NVL(T.COST_AMOUNT, 0) - @COST_AMOUNT, /*不含税成本总价*/
                         T.MODIFIER          = @USER_ID, /*最后更新人*/
                         T.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制ID*/
                   WHERE T.REPAIR_PART_ID = @SOURCE_PART_ID";
                SqlQueryParser.Update(sql, paraRPART, tran, "IN_QTY", "PRICE_AMOUNT", "COST_AMOUNT", "USER_ID", "SOURCE_PART_ID");

                //组合销售退货
                sql = @"MERGE INTO T_SE_BU_COMBO_SALE_PART CP
                    USING (SELECT DISTINCT COMBO_SALE_CODE
                             FROM T_SE_BU_REPAIR_PART RP
                            WHERE 1 = 1
                              AND COMBO_SALE_CODE IS NOT NULL
                              AND RP.REPAIR_PART_ID = @SOURCE_PART_ID
                          ) UP
                    ON (CP.COMBO_SALE_PART_ID = UP.COMBO_SALE_CODE)
                    WHEN MATCHED THEN
                      UPDATE SET CP.CAN_USE_QTY = CP.CAN_USE_QTY + @IN_QTY ";
                SqlQueryParser.Update(sql, paraRPART, tran, "SOURCE_PART_ID", "IN_QTY");

                #region 修改销售订单的维修工单领料和退料数量，只处理独立领料和独立退料
                if (IsEstimate)
                {
                    // The returned quantity goes into RETURN_QTY on the same sale order accessory
                    // details to which the issue path adds OUT_QTY.
                    paraRPART["REPAIR_ORDER_CODE"] = dicParam["REPAIR_ORDER_CODE"].ToString();
                    //修改退货数量
                    SqlQueryParser.Update(@"UPDATE T_VE_BU_SALE_ORDER_ACCE_D
                                 SET RETURN_QTY = NVL(RETURN_QTY,0) + @IN_QTY,/*出库数量*/
                                 MODIFIER = @USER_ID/*最后更新人员*/,
                                 LAST_UPDATED_DATE = SYSTIMESTAMP/*最后更新时间*/,
                                 UPDATE_CONTROL_ID = SYS_GUID()/*并发控制字段*/
                               WHERE 1 = 1
                                 AND PART_NO = @PART_NO /*备件编码*/
                                 AND SALE_ORDER_ACCE_ID IN
                                     (SELECT SALE_ORDER_ACCE_ID
                                        FROM T_VE_BU_SALE_ORDER_ACCE B
                                       INNER JOIN T_VE_BU_SALE_ORDER_D C ON B.SALE_ORDER_D_ID =
                                                                            C.SALE_ORDER_D_ID
                                       WHERE 1 = 1
                                         AND B.IS_ENABLE = '1'
                                         AND C.IS_ENABLE = '1'
                                         AND C.ASSIGN_WORK_CODE = @REPAIR_ORDER_CODE /*派工单号*/
                                      )", paraRPART, tran, "IN_QTY", "USER_ID", "PART_NO", "REPAIR_ORDER_CODE");

                }
                #endregion
            }
            #endregion
            // Unlike SaveOutStore, this returns the header update's count, because flag is not
            // reassigned in the loop.
            return flag;
        }
    }
}
