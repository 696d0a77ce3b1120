/*
 * Cancels one purchase-order detail line inside the caller's transaction. It finds the order
 * header by DLR_ID and PUR_ORDER_CODE, checks the header type and the detail status, and hands off
 * to BaseCarCancel. It then splits the month into sections of three days, both for today and for
 * the detail's assignment date. When the header date falls in the current month, it adjusts the
 * matching T_VE_DB_ASSING_QUOTA row and writes two log rows. After a weekday time-window check and
 * a per-series eligibility query, it marks the detail 'Z', and marks the header 'Z' once no open
 * detail remains. dicParam carries shared state: each step reads the IDs, section and quota
 * snapshot that earlier steps write into it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    public partial class DPurchaseOrder
    {
        /// <summary>
        /// 采购单取消
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, Object> CancelOCFResponse(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Filled only on success. Every failure leaves the method as an exception, never as a
            // FLAG value, so callers must catch to learn why a cancel was refused.
            IDictionary<string, object> dic = new Dictionary<string, object>();
            try
            {
                string PUR_ORDER_ID = string.Empty;
                string PUR_ORDER_D_ID = string.Empty;
                string CAR_CONFIG_ID = string.Empty;
                SqlQueryParser sqlQueryParserd = new SqlQueryParser();
                // Reads the header through the DLR_ID and PUR_ORDER_CODE entries of dicParam. Only
                // the first returned row is used, so this pair is expected to identify a single
                // order.
                sqlQueryParserd.Sql(@"SELECT PUR_ORDER_ID, PURCHASE_ORDER_TYPE_ID, CASH_TYPE_ID
                          FROM T_VE_BU_PUR_ORDER
                         WHERE 1 = 1
                        ");
                sqlQueryParserd.Sql("DLR_ID", "   AND DLR_ID = @DLR_ID");
                sqlQueryParserd.Sql("PUR_ORDER_CODE", "   AND PUR_ORDER_CODE = @PUR_ORDER_CODE");

                // This lookup passes null rather than tran, as do the detail, section, time-window
                // and eligibility reads further down.
                DataTable dtd = sqlQueryParserd.Query(dicParam, null);
                if (dtd.Rows.Count > 0)
                {
                    PUR_ORDER_ID = dtd.Rows[0]["PUR_ORDER_ID"].ToString();
                }
                else
                {
                    // The message quotes PUR_ORDER_CODE taken straight from dicParam.
                    throw new Exception("找不到单号为 " + dicParam["PUR_ORDER_CODE"].ToString() + " 的采购单！");
                }
                // 不可以取消待分配
                if (dtd.Rows[0]["PURCHASE_ORDER_TYPE_ID"].ToString() == "8" ||
                      dtd.Rows[0]["PURCHASE_ORDER_TYPE_ID"].ToString() == "9" ||
                      dtd.Rows[0]["PURCHASE_ORDER_TYPE_ID"].ToString() == "12")
                {
                    throw new Exception("订单生产车型采购单、大宗采购单、进口车不可以取消待分配！");
                }

                // sel_Flag becomes "1" only for PURCHASE_ORDER_TYPE_ID "1" combined with
                // CASH_TYPE_ID "8", and it decides which detail statuses are accepted below. For
                // example, type 1 with cash type 8 accepts only PUR_STATUS 350, while type 1 with
                // cash type 3 accepts 350 or 400.
                string sel_Flag = "0";
                if (dtd.Rows[0]["PURCHASE_ORDER_TYPE_ID"].ToString().Equals("1") && dtd.Rows[0]["CASH_TYPE_ID"].ToString().Equals("8"))
                {
                    sel_Flag = "1";
                }


                // Stored in dicParam so that the detail query and the final header update can bind
                // @PUR_ORDER_ID.
                dicParam["PUR_ORDER_ID"] = PUR_ORDER_ID;
                SqlQueryParser sqlQueryParser = new SqlQueryParser();
                // Looks up the detail under this header by PUR_ORDER_D_CODE and uses only the
                // first row. PUR_ORDER_D_ID and CAR_CONFIG_ID are taken from that row.
                sqlQueryParser.Sql(@"SELECT PUR_ORDER_D_ID, CAR_CONFIG_ID, PUR_STATUS
                          FROM T_VE_BU_PUR_ORDER_D
                         WHERE 1 = 1
                        ");
                sqlQueryParser.Sql("PUR_ORDER_ID", "   AND PUR_ORDER_ID = @PUR_ORDER_ID");
                sqlQueryParser.Sql("PUR_ORDER_D_CODE", "   AND PUR_ORDER_D_CODE = @PUR_ORDER_D_CODE");

                DataTable dt = sqlQueryParser.Query(dicParam, null);

                // Both branches read the same fields and raise the same not-found error. They
                // differ only in the PUR_STATUS values they let through.
                if (sel_Flag.Equals("1"))
                {
                    if (dt.Rows.Count > 0)
                    {
                        PUR_ORDER_D_ID = dt.Rows[0]["PUR_ORDER_D_ID"].ToString();
                        CAR_CONFIG_ID = dt.Rows[0]["CAR_CONFIG_ID"].ToString();

                        // PUR_ORDER_D_ID is written into dicParam before the status test, so the
                        // caller's dictionary already holds it even when the test throws.
                        dicParam["PUR_ORDER_D_ID"] = PUR_ORDER_D_ID;
                        if (dt.Rows[0]["PUR_STATUS"].ToString() != "350")
                        {
                            throw new Exception("采购单状态为 驳回 或者 等待分配状态，无法进行采购单驳回！");
                        }
                    }
                    else
                    {
                        throw new Exception("找不到采购单子单明细编码为" + dicParam["PUR_ORDER_D_CODE"] + " 的子采购单！");
                    }
                }
                else
                {

                    if (dt.Rows.Count > 0)
                    {
                        PUR_ORDER_D_ID = dt.Rows[0]["PUR_ORDER_D_ID"].ToString();
                        CAR_CONFIG_ID = dt.Rows[0]["CAR_CONFIG_ID"].ToString();
                        dicParam["PUR_ORDER_D_ID"] = PUR_ORDER_D_ID;
                        // The nested test passes status 400, passes status 350, and throws for any
                        // other value.
                        if (dt.Rows[0]["PUR_STATUS"].ToString() != "400")
                        {
                            if (dt.Rows[0]["PUR_STATUS"].ToString() != "350")
                            {
                                throw new Exception("系统正在分配，待分配结束后才能取消！");
                            }
                        }
                    }
                    else
                    {
                        throw new Exception("找不到采购单子单明细编码为" + dicParam["PUR_ORDER_D_CODE"] + " 的子采购单！");
                    }
                }

                // BaseCarCancel receives the same tran and dicParam, which now hold PUR_ORDER_ID
                // and PUR_ORDER_D_ID. It runs before the quota updates and before the time-window
                // and eligibility checks.
                BaseCarCancel(tran, dicParam);

                #region 可用解配额、等待分配数等相关信息的处理

                SqlQueryParser updateParserSection = new SqlQueryParser();
                // Section of today's day of month. Each block of three days forms one section:
                // days 1–3 give 1, and day 17 gives TRUNC(16/3)+1 = 6. Day 31 gives 11, which the
                // cap below turns into 10.
                updateParserSection.Sql(@"SELECT TRUNC((TO_NUMBER(TO_CHAR(SYSDATE, 'DD')) - 1) / 3) + 1 FROM DUAL
                        ");

                DataTable dtSection = updateParserSection.Query(dicParam, null);
                // The result is parsed as a double. Section values are whole numbers, so the
                // equality test below and ToString (6 becomes "6") behave as integers would.
                double sysSection = double.Parse(dtSection.Rows[0][0].ToString());
                if (sysSection > 10)
                {
                    sysSection = 10;
                }

                SqlQueryParser updateParserSection2 = new SqlQueryParser();
                // Uses the same formula on the detail's NVL(ASSIGN_DATE, CREATED_DATE), bound
                // through @PUR_ORDER_D_ID.
                updateParserSection2.Sql("PUR_ORDER_D_ID", @"SELECT TRUNC((TO_NUMBER(TO_CHAR((SELECT NVL(D.ASSIGN_DATE,D.CREATED_DATE) FROM T_VE_BU_PUR_ORDER_D D  WHERE D.PUR_ORDER_D_ID = @PUR_ORDER_D_ID), 'DD')) - 1) / 3) + 1 FROM DUAL");

                DataTable dtSection2 = updateParserSection2.Query(dicParam, null);
                double orderSection = double.Parse(dtSection2.Rows[0][0].ToString());

                SqlQueryParser SQLparam = new SqlQueryParser();
                // The header's NVL(CONFIR_DATE, CREATED_DATE), read back through
                // Convert.ToDateTime. Its "yyyy-MM" value is compared with the current month to
                // gate both quota branches.
                SQLparam.Sql(@"SELECT NVL(M.CONFIR_DATE, M.CREATED_DATE)
                          FROM T_VE_BU_PUR_ORDER_D D, T_VE_BU_PUR_ORDER M
                         WHERE D.PUR_ORDER_ID = M.PUR_ORDER_ID
                        ");
                SQLparam.Sql("PUR_ORDER_D_ID", "   AND D.PUR_ORDER_D_ID = @PUR_ORDER_D_ID");

                DataTable dt1 = SQLparam.Query(dicParam, null);
                string confirDate = dt1.Rows[0][0].ToString();

                if (orderSection > 10)
                {
                    orderSection = 10;
                }

                // Three outcomes. Same section and same month runs the first branch. Different
                // section but same month runs the second. A different month skips all quota
                // changes. For example, today is the 17th (section 6): a detail assigned on the
                // 16th takes the first branch, and one assigned on the 2nd takes the second.
                if ((sysSection == orderSection) &&
                    (DateTime.Now.ToString("yyyy-MM") == Convert.ToDateTime(dt1.Rows[0][0]).ToString("yyyy-MM")))
                {
                    // In both branches SECTION is today's section, not the order's section, so the
                    // current section's quota row is the one changed.
                    dicParam["SECTION"] = sysSection.ToString();
                    //更新解配额信息
                    string sql = @"   UPDATE T_VE_DB_ASSING_QUOTA A /*分配数量设置*/
                    SET A.WAIT_ASSIGN_QTY   = NVL(A.WAIT_ASSIGN_QTY, 0) - 1, /*等待分配数*/
                        A.CAN_USE_SECTION   = NVL(A.CAN_USE_SECTION, 0) + 1, /*可用解配额*/
                        A.MODIFIER          = @USER_ID, /*最后更新人员*/
                        A.LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/
                  WHERE A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                    AND A.DLR_ID = @DLR_ID
                    AND A.SECTION = @SECTION
                    AND A.CAR_CONFIG_ID = @CAR_CONFIG_ID";

                    // This update also filters on UPDATE_CONTROL_ID, which the second branch never
                    // uses. dicParam must already contain UPDATE_CONTROL_ID and USER_ID from the
                    // caller.
                    int updateResult = SqlQueryParser.Update(sql, dicParam, tran, "USER_ID", "UPDATE_CONTROL_ID", "DLR_ID", "SECTION", "CAR_CONFIG_ID");

                    //记录修改后的解配额明细
                    SqlQueryParser SQLparam1 = new SqlQueryParser();

                    // Reads the counters back through tran, so the snapshot shows the values just
                    // changed. These are then copied into dicParam for the detailed log row.
                    SQLparam1.Sql(@"      SELECT NVL(WAIT_ASSIGN_QTY, 0) WAIT_ASSIGN_QTY,
                                     NVL(ASSIGN_QUOTA, 0) ASSIGN_QUOTA,
                                     NVL(SOURCE_CARTYPE_ASSIGN_QTY, 0) SOURCE_CARTYPE_ASSIGN_QTY,
                                     NVL(REPLACE_CARTYPE_ASSIGN_QTY, 0) REPLACE_CARTYPE_ASSIGN_QTY,
                                     NVL(CAN_USE_SECTION, 0) CAN_USE_SECTION
                                FROM T_VE_DB_ASSING_QUOTA
                        ");
                    SQLparam1.Sql("DLR_ID", "       WHERE DLR_ID = @DLR_ID");
                    SQLparam1.Sql("CAR_CONFIG_ID", "          AND CAR_CONFIG_ID = @CAR_CONFIG_ID");
                    SQLparam1.Sql("SECTION", "          AND SECTION = @SECTION");

                    DataTable dt2 = SQLparam1.Query(dicParam, tran);

                    // The first log row links the quota change to the detail through
                    // PUR_ORDER_D_ID and carries no counters.
                    string logSql = @"INSERT INTO T_VE_DB_ASSING_QUOTA_LOG
                (ASSING_QUOTA_LOG_ID,
                 DLR_ID,
                 CAR_CONFIG_ID,
                 SECTION,
                 CREATED_DATE,
                 CREATOR,
                 IS_ENABLE,
                 PUR_ORDER_D_ID,
                 REMARK)
              VALUES
                (SYS_GUID(),
                 @DLR_ID,
                 @CAR_CONFIG_ID,
                 @SECTION,
                 SYSDATE,
                 @USER_ID,
                 '1',
                 @PUR_ORDER_D_ID,
                 '采购单取消')";

                    int insertResult = SqlQueryParser.Update(logSql, dicParam, tran, "DLR_ID", "CAR_CONFIG_ID", "SECTION", "USER_ID", "PUR_ORDER_D_ID");
                    // Both keys get the post-update ASSIGN_QUOTA. logSql1 then stores that value
                    // minus 1 as OLD_ASSIGN_QUOTA and plus 1 as NEW_ASSIGN_QUOTA.
                    dicParam["OLD_ASSIGN_QUOTA"] = dt2.Rows[0]["ASSIGN_QUOTA"].ToString();//用以记录操作前解配额
                    dicParam["NEW_ASSIGN_QUOTA"] = dt2.Rows[0]["ASSIGN_QUOTA"].ToString();//用以记录操作后解配额
                    dicParam["WAIT_ASSIGN_QTY"] = dt2.Rows[0]["WAIT_ASSIGN_QTY"].ToString();
                    dicParam["SOURCE_CARTYPE_ASSIGN_QTY"] = dt2.Rows[0]["SOURCE_CARTYPE_ASSIGN_QTY"].ToString();
                    dicParam["REPLACE_CARTYPE_ASSIGN_QTY"] = dt2.Rows[0]["REPLACE_CARTYPE_ASSIGN_QTY"].ToString();
                    dicParam["CAN_USE_SECTION"] = dt2.Rows[0]["CAN_USE_SECTION"].ToString();

                    string logSql1 = @"INSERT INTO T_VE_DB_ASSING_QUOTA_LOG
                (ASSING_QUOTA_LOG_ID,
                 DLR_ID,
                 CAR_CONFIG_ID,
                 SECTION,
                 OLD_ASSIGN_QUOTA,
                 NEW_ASSIGN_QUOTA,
                 CREATED_DATE,
                 CREATOR,
                 LAST_UPDATED_DATE,
                 MODIFIER,
                 IS_ENABLE,
                 LOG_IP,
                 REMARK,
                 WAIT_ASSIGN_QTY,
                 SOURCE_CARTYPE_ASSIGN_QTY,
                 REPLACE_CARTYPE_ASSIGN_QTY,
                 CAN_USE_SECTION)
              VALUES
                (SYS_GUID(),
                 @DLR_ID,
                 @CAR_CONFIG_ID,
                 @SECTION,
                 NVL(@OLD_ASSIGN_QUOTA, 0) - 1,
                 NVL(@NEW_ASSIGN_QUOTA, 0) + 1,
                 SYSDATE,
                 @USER_ID,
                 SYSDATE,
                 @USER_ID,
                 '1',
                 NULL,
                 '采购单取消',
                 @WAIT_ASSIGN_QTY,
                 @SOURCE_CARTYPE_ASSIGN_QTY,
                 @REPLACE_CARTYPE_ASSIGN_QTY,
                 @CAN_USE_SECTION)";
                    // The second log row records the counter snapshot with LOG_IP left null. The
                    // quota keys it adds to dicParam stay in the caller's dictionary afterwards.
                    int insertResult1 = SqlQueryParser.Update(logSql1, dicParam, tran, "DLR_ID", "CAR_CONFIG_ID", "SECTION", "OLD_ASSIGN_QUOTA", "NEW_ASSIGN_QUOTA", "USER_ID", "WAIT_ASSIGN_QTY", "SOURCE_CARTYPE_ASSIGN_QTY", "REPLACE_CARTYPE_ASSIGN_QTY", "CAN_USE_SECTION");
                }
                else if ((sysSection != orderSection) &&
                    (DateTime.Now.ToString("yyyy-MM") == Convert.ToDateTime(dt1.Rows[0][0]).ToString("yyyy-MM")))
                {
                    //更新解配额信息
                    dicParam["SECTION"] = sysSection.ToString();

                    // increaseSql and updateSql change the same DLR_ID/CAR_CONFIG_ID/SECTION row.
                    // Net effect: ASSIGN_QUOTA +1, WAIT_ASSIGN_QTY −1, CAN_USE_SECTION +2. For
                    // example, 5/3/2 becomes 6/2/4. There is no UPDATE_CONTROL_ID filter here.
                    string increaseSql = @"UPDATE T_VE_DB_ASSING_QUOTA
                 SET ASSIGN_QUOTA    = NVL(ASSIGN_QUOTA, 0) + 1,
                     CAN_USE_SECTION = NVL(CAN_USE_SECTION, 0) + 1
               WHERE DLR_ID = @DLR_ID
                 AND CAR_CONFIG_ID = @CAR_CONFIG_ID
                 AND SECTION = @SECTION";

                    int updateResult1 = SqlQueryParser.Update(increaseSql, dicParam, tran, "DLR_ID", "CAR_CONFIG_ID", "SECTION");

                    string updateSql = @"UPDATE T_VE_DB_ASSING_QUOTA
                 SET WAIT_ASSIGN_QTY = NVL(WAIT_ASSIGN_QTY, 0) - 1,
                     CAN_USE_SECTION = NVL(CAN_USE_SECTION, 0) + 1
               WHERE DLR_ID = @DLR_ID
                 AND CAR_CONFIG_ID = @CAR_CONFIG_ID
                 AND SECTION = @SECTION";

                    int updateResult2 = SqlQueryParser.Update(updateSql, dicParam, tran, "DLR_ID", "CAR_CONFIG_ID", "SECTION");

                    //记录修改后的解配额明细
                    SqlQueryParser SQLparam1 = new SqlQueryParser();

                    // From here the snapshot and the two log inserts repeat the first branch.
                    SQLparam1.Sql(@"SELECT NVL(WAIT_ASSIGN_QTY, 0) WAIT_ASSIGN_QTY,
                               NVL(ASSIGN_QUOTA, 0) ASSIGN_QUOTA,
                               NVL(SOURCE_CARTYPE_ASSIGN_QTY, 0) SOURCE_CARTYPE_ASSIGN_QTY,
                               NVL(REPLACE_CARTYPE_ASSIGN_QTY, 0) REPLACE_CARTYPE_ASSIGN_QTY,
                               NVL(CAN_USE_SECTION, 0) CAN_USE_SECTION
                          FROM T_VE_DB_ASSING_QUOTA
                        ");
                    SQLparam1.Sql("DLR_ID", " WHERE DLR_ID = @DLR_ID");
                    SQLparam1.Sql("CAR_CONFIG_ID", "   AND CAR_CONFIG_ID = @CAR_CONFIG_ID");
                    SQLparam1.Sql("SECTION", "   AND SECTION = @SECTION");

                    DataTable dt2 = SQLparam1.Query(dicParam, tran);

                    string logSql = @"INSERT INTO T_VE_DB_ASSING_QUOTA_LOG
                (ASSING_QUOTA_LOG_ID,
                 DLR_ID,
                 CAR_CONFIG_ID,
                 SECTION,
                 CREATED_DATE,
                 CREATOR,
                 IS_ENABLE,
                 PUR_ORDER_D_ID,
                 REMARK)
              VALUES
                (SYS_GUID(),
                 @DLR_ID,
                 @CAR_CONFIG_ID,
                 @SECTION,
                 SYSDATE,
                 @USER_ID,
                 '1',
                 @PUR_ORDER_D_ID,
                 '采购单取消')";

                    int insertResult = SqlQueryParser.Update(logSql, dicParam, tran, "DLR_ID", "CAR_CONFIG_ID", "SECTION", "USER_ID", "PUR_ORDER_D_ID");
                    dicParam["OLD_ASSIGN_QUOTA"] = dt2.Rows[0]["ASSIGN_QUOTA"].ToString();//用以记录操作前解配额
                    dicParam["NEW_ASSIGN_QUOTA"] = dt2.Rows[0]["ASSIGN_QUOTA"].ToString();//用以记录操作后解配额

                    dicParam["WAIT_ASSIGN_QTY"] = dt2.Rows[0]["WAIT_ASSIGN_QTY"].ToString();
                    dicParam["SOURCE_CARTYPE_ASSIGN_QTY"] = dt2.Rows[0]["SOURCE_CARTYPE_ASSIGN_QTY"].ToString();
                    dicParam["REPLACE_CARTYPE_ASSIGN_QTY"] = dt2.Rows[0]["REPLACE_CARTYPE_ASSIGN_QTY"].ToString();
                    dicParam["CAN_USE_SECTION"] = dt2.Rows[0]["CAN_USE_SECTION"].ToString();

                    string logSql1 = @"INSERT INTO T_VE_DB_ASSING_QUOTA_LOG
                (ASSING_QUOTA_LOG_ID,
                 DLR_ID,
                 CAR_CONFIG_ID,
                 SECTION,
                 OLD_ASSIGN_QUOTA,
                 NEW_ASSIGN_QUOTA,
                 CREATED_DATE,
                 CREATOR,
                 LAST_UPDATED_DATE,
                 MODIFIER,
                 IS_ENABLE,
                 LOG_IP,
                 REMARK,
                 WAIT_ASSIGN_QTY,
                 SOURCE_CARTYPE_ASSIGN_QTY,
                 REPLACE_CARTYPE_ASSIGN_QTY,
                 CAN_USE_SECTION)
              VALUES
                (SYS_GUID(),
                 @DLR_ID,
                 @CAR_CONFIG_ID,
                 @SECTION,
                 NVL(@OLD_ASSIGN_QUOTA, 0) - 1,
                 NVL(@NEW_ASSIGN_QUOTA, 0) + 1,
                 SYSDATE,
                 @USER_ID,
                 SYSDATE,
                 @USER_ID,
                 '1',
                 NULL,
                 '采购单取消',
                 @WAIT_ASSIGN_QTY,
                 @SOURCE_CARTYPE_ASSIGN_QTY,
                 @REPLACE_CARTYPE_ASSIGN_QTY,
                 @CAN_USE_SECTION)";

                    int insertResult1 = SqlQueryParser.Update(logSql1, dicParam, tran, "DLR_ID", "CAR_CONFIG_ID", "SECTION", "OLD_ASSIGN_QUOTA", "NEW_ASSIGN_QUOTA", "USER_ID", "WAIT_ASSIGN_QTY", "SOURCE_CARTYPE_ASSIGN_QTY", "REPLACE_CARTYPE_ASSIGN_QTY", "CAN_USE_SECTION");

                }

                #endregion

                #region 系统时间符合系统时间范围之内的，并且符合当前采购单特殊条件的，才可以进行取消
                // Looks for an enabled window on today's weekday. DECODE turns a 'D' value of '1'
                // into '7' and otherwise takes yesterday's 'D', so where 'D' counts Sunday as 1,
                // WEEK_DAYS runs from Monday = 1 to Sunday = 7. Only the clock parts of
                // OPERATION_BEGIN_TIME and OPERATION_END_TIME are used, attached to today's date.
                // A 09:00:00–17:00:00 window matches at 12:00.
                SqlQueryParser SQLparamTime = new SqlQueryParser();
                SQLparamTime.Sql(@"     SELECT *
                               FROM T_VE_DB_OCF_CANCEL_TIME T
                              WHERE T.WEEK_DAYS = DECODE(TO_CHAR(SYSDATE, 'D'),
                                                         '1',
                                                         '7',
                                                         TO_CHAR(SYSDATE - 1, 'D'))
                                AND TO_DATE(TO_CHAR(SYSDATE, 'YYYY-MM-DD') ||
                                            TO_CHAR(OPERATION_BEGIN_TIME, 'HH24:MI:SS'),
                                            'YYYY-MM-DD HH24:MI:SS') <= SYSDATE
                                AND TO_DATE(TO_CHAR(SYSDATE, 'YYYY-MM-DD') ||
                                            TO_CHAR(OPERATION_END_TIME, 'HH24:MI:SS'),
                                            'YYYY-MM-DD HH24:MI:SS') >= SYSDATE
                                AND IS_ENABLE = '1'
                        ");
                DataTable dtTime = SQLparamTime.Query(dicParam, null);

                // By this point BaseCarCancel and any quota updates have already been issued
                // through tran. The method never commits or rolls back, so undoing them after this
                // throw is up to the caller.
                if (dtTime.Rows.Count <= 0)
                {
                    throw new Exception(" 当前不在OCF预答复取消操作时间范围内！ ");
                }

                //满足预答复接收日期>当前日期+设置天数的条件
                SqlQueryParser SQLparam11 = new SqlQueryParser();
                // Selects the detail only if PUR_STATUS is '400', OCF_TYPE is '1', both rows are
                // enabled, and it has a delivery-time row with BACK_TIME_TYPE '6'. No enabled
                // range for its base series may rule it out. A range rules it out when SYSDATE +
                // CANCEL_DAYS exceeds FEEDBACK_DATE, or when its DESTINE window contains
                // FEEDBACK_DATE. Example: with CANCEL_DAYS 5 on the 10th, a feedback date of the
                // 14th is excluded and one of the 20th passes.
                SQLparam11.Sql(@"SELECT 0 IS_SELECTED,
                               B.PUR_ORDER_CODE, /*采购单编号*/
                               VD.DLR_SHORT_NAME, /*专营店简称*/
                               A.PUR_ORDER_D_CODE, /*采购单明细单号*/
                               VP.CAR_BRAND_CN, /*品牌名称*/
                               VP.CAR_SERIES_CNCODE, /*车系名称&编码*/
                               VP.BASE_SERIES_CNCODE, /*基准车系名称&编码*/
                               VP.SMALL_CAR_TYPE_CODE, /*车型*/
                               VP.SMALL_CAR_TYPE_CN, /*车型名称*/
                               VP.CAR_CONFIG_CODE, /*18位码*/
                               VP.CAR_COLOR_NAMECODE, /* 车身颜色名称&编码*/
                               VP.CAR_INCOLOR_NAMECODE, /*内饰色名称&编码*/
                               TD.FEEDBACK_DATE PRE_IN_DATE /*受入预定日期*/
                          FROM T_VE_BU_PUR_ORDER_D     A,
                               T_VE_BU_PUR_ORDER       B,
                               V_VE_PRODUCE            VP,
                               V_CYVATRA_DLR_ORG_VE          VD,
                               T_VE_BU_DELIVERY_TIME_D TD,
                               T_VE_BU_DELIVERY_TIME   DT
                         WHERE 1 = 1
                           AND A.PUR_ORDER_ID = B.PUR_ORDER_ID
                           AND A.CAR_CONFIG_ID = VP.CAR_CONFIG_ID
                           AND A.CAR_COLOR_ID = VP.CAR_COLOR_ID
                           AND A.CAR_INCOLOR_ID = VP.CAR_INCOLOR_ID
                           AND A.DLR_ID = VP.DLR_ID
                           AND A.DLR_ID = VD.DLR_ID
                           AND TD.DELIVERY_TIME_ID = DT.DELIVERY_TIME_ID
                           AND TD.BACK_TIME_TYPE = '6'
                           AND DT.LINK_ORDER_ID = A.PUR_ORDER_D_ID
                           AND A.PUR_STATUS = '400'
                           AND A.OCF_TYPE = '1'
                           AND A.IS_ENABLE = '1'
                           AND B.IS_ENABLE = '1'
                           AND NOT EXISTS
                         (SELECT 1
                                  FROM T_VE_DB_OCF_CANCEL_ORDER_RANGE S
                                 WHERE S.BASE_SERIES_ID = VP.BASE_SERIES_ID
                                   AND S.IS_ENABLE = '1'
                                   AND SYSDATE + NVL(S.CANCEL_DAYS, 0) > TD.FEEDBACK_DATE)
                           AND NOT EXISTS
                         (SELECT 1
                                  FROM T_VE_DB_OCF_CANCEL_ORDER_RANGE S
                                 WHERE S.BASE_SERIES_ID = VP.BASE_SERIES_ID
                                   AND S.IS_ENABLE = '1'
                                   AND S.DESTINE_BEGIN_TIME <= TD.FEEDBACK_DATE
                                   AND S.DESTINE_END_TIME > TD.FEEDBACK_DATE)
                        ");
                SQLparam11.Sql("PUR_ORDER_D_ID", "   AND A.PUR_ORDER_D_ID =@PUR_ORDER_D_ID");
                DataTable dttt = SQLparam11.Query(dicParam, null);
                // No matching row means the detail fails these conditions, so the cancel is
                // refused.
                if (dttt.Rows.Count <= 0)
                {
                    throw new Exception("采购单不满足受入预定日期>当前日期+设置天数 的条件，所以不做取消！ ");
                }
                #endregion
                // Closes the detail with status 'Z' and END_CAUSE '28', recording USER_ID as the
                // modifier.
                string DSql = @"UPDATE T_VE_BU_PUR_ORDER_D
                 SET PUR_STATUS        = 'Z',
                     END_CAUSE         = '28',
                     LAST_UPDATED_DATE = SYSDATE,
                     MODIFIER          = @USER_ID
               WHERE PUR_ORDER_D_ID = @PUR_ORDER_D_ID";

                int updateResultD = SqlQueryParser.Update(DSql, dicParam, tran, "USER_ID", "PUR_ORDER_D_ID");


                //取消后  采购单的状态修改
                SqlQueryParser sqlQueryParserD = new SqlQueryParser();
                // Runs with tran, so it sees the 'Z' just written and counts only the other
                // details under PUR_ORDER_ID that are still open.
                sqlQueryParserD.Sql(@"SELECT PUR_ORDER_D_ID
                          FROM T_VE_BU_PUR_ORDER_D
                         WHERE 1 = 1
                        ");
                sqlQueryParserD.Sql("PUR_ORDER_ID", "   AND PUR_ORDER_ID = @PUR_ORDER_ID");
                sqlQueryParserD.Sql(@"   AND PUR_STATUS <> 'Z'
                        ");
                DataTable dtD = sqlQueryParserD.Query(dicParam, tran);
                // The header is closed only when every detail is 'Z'. If any detail stays open,
                // the header is left unchanged. This update sets MDATE, not LAST_UPDATED_DATE.
                if (dtD.Rows.Count <= 0)
                {
                    string SSql = @"UPDATE T_VE_BU_PUR_ORDER
                 SET PUR_STATUS = 'Z', MDATE = SYSDATE
               WHERE PUR_ORDER_ID = @PUR_ORDER_ID";

                    int updateResultS = SqlQueryParser.Update(SSql, dicParam, tran, "PUR_ORDER_ID");

                }

                // The returned dictionary echoes DLR_ID and PUR_ORDER_D_ID and sets FLAG "1" with
                // the success message.
                dic["DLR_ID_RETURN"] = dicParam["DLR_ID"];
                dic["PUR_ORDER_D_ID_RETURN"] = dicParam["PUR_ORDER_D_ID"];
                dic["FLAG"] = "1";
                dic["USER_MSG"] = "取消成功";
                return dic;
            }
            catch (Exception exp)
            {
                // Every exception is passed on to the caller; nothing is caught and absorbed here.
                throw exp;
            }
        }
    }
}
