/*
 * Confirms a batch of host-owned stock cars inside a transaction supplied by the caller, and runs
 * read-only Oracle queries over dealer car stock. UpdateDFDLCConfrim walks a DataTable of cars and
 * flags each one. It then writes a change record through dCarChange, and either calls a freeze
 * procedure or stamps the cash type on a snapshot row; any failure throws and leaves rollback to
 * the owner of the transaction. QueryDealerDeliveryTimeGuid lists available host stock grouped by
 * model, colour and warehouse, and GuidDeliveryTime turns a start date into two target dates.
 * QueryCarScrap lists cars in scrap-related states, and every comma-separated filter spliced into
 * SQL text first passes through ValidateSqlInList.
 */
using EVRILIO.Tools;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;

namespace EVRILIO.DataAccess.Vehicle.Car
{
    public partial class DHostCar
    {
        #region 主机厂东风信用证确认
        /// <summary>
        /// 主机厂东风信用证确认
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> UpdateDFDLCConfrim(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // The result holds FLAG "1" when at least one row was updated and "0" otherwise, with
            // USER_MSG as text. The method never commits or rolls back tran, so each throw below
            // stops the batch and leaves earlier row updates pending in the caller's transaction.
            IDictionary<string, object> rtn = new Dictionary<string, object>();
            // DT_PARAM must be a DataTable with the columns read below. A non-table value leaves
            // table null, and the loop condition then throws before any row is touched.
            DataTable table = dicParam["DT_PARAM"] as DataTable;
            // The same user ID is written as modifier, change employee and USER_ID for every row.
            string userId = dicParam["USER_ID"].ToString();
            var errorMessage = string.Empty;//错误信息
            // Counts only rows whose flag update hit exactly one record. Rows skipped as already
            // selected do not count, so a table of three already-flagged rows ends with success 0
            // and FLAG "0".
            int success = 0;//成功条数
            // Rows are processed in table order, and the first row that fails throws, so later
            // rows are never reached.
            for (int i = 0; i < table.Rows.Count; i++)//循环确认为已选择
            {
                // This is reset per row. Every failure path throws, so errorMessage is still empty
                // when the loop ends normally, and that empty text is what the FLAG "0" result
                // carries.
                errorMessage = string.Empty;
                // A fresh dictionary per row serves first as the update parameters and then as the
                // change-record fields, so values never carry over between rows.
                IDictionary<string, string> radDic = new Dictionary<string, string>();
                radDic["MODIFIER"] = userId;//修改人ID
                radDic["VIN"] = table.Rows[i]["VIN"].ToString();
                // Already-selected rows are skipped before the status check, so they pass even
                // when PUR_STATUS is not "600".
                if (table.Rows[i]["DFDLC_FLAG"].ToString() == "1")
                {
                    continue;//20150130,该车已被选择，则继续下一条记录的确认
                }
                // Only PUR_STATUS "600" rows are confirmed; any other unselected row falls through
                // to the throw after this block.
                if (table.Rows[i]["PUR_STATUS"].ToString() == "600")
                {
                    // 修改DLR_CAR_STORE表DFDLC_FLAG状态
                    var UpdateSql = @"UPDATE T_MDM_DLR_CAR_STORE /*车籍信息表*/
                 SET DFDLC_FLAG        = '1' /*车辆是否已选择*/,
                     LAST_UPDATED_DATE = SYSDATE,
                     MODIFIER          = @MODIFIER, /*最后更新人员*/
                     DLR_CHECK_DATE    = SYSDATE
               WHERE VIN = @VIN";
                    // Binds only MODIFIER and VIN from radDic, and r is the affected row count.
                    int r = SqlQueryParser.Update(UpdateSql, radDic, tran, "MODIFIER", "VIN");//更新预选状态
                    // Zero rows (an unknown VIN) and several rows sharing the VIN both abort the
                    // batch.
                    if (r != 1)
                    {
                        errorMessage = errorMessage + radDic["VIN"] + "修改选择状态失败";
                        throw new Exception(errorMessage);
                    }
                    // r is 1 here, so success grows by one per confirmed car.
                    success += r;
                    // 客户转移轨迹第一条记录(信用证)
                    radDic["DLR_ID"] = StaticConstant.MAIN_ID;//专营店ID
                    // The added keys describe the movement for the change record. DLR_ID, the
                    // target place and the source place all use StaticConstant.MAIN_ID, so source
                    // and target IDs are equal.
                    radDic["CAR_ID"] = table.Rows[i]["CAR_ID"].ToString();
                    radDic["CHANGE_TYPE_ID"] = "DFDLC";//变更类型 东风分配给  DFDLC
                    radDic["CHANGE_BILL_ID"] = table.Rows[i]["PUR_ORDER_D_ID"].ToString();//变更单ID 特殊采购单明细信息表ID
                    radDic["CHANGE_BILL_TYPE"] = "1";//变更单据类型 车籍创建方式 1 采购
                    radDic["CHANGE_BILL_CODE"] = table.Rows[i]["PUR_ORDER_CODE"].ToString();//变更单编号 特殊采购单编码
                    radDic["CHANGE_EMP_ID"] = userId;//变更人 当前用户ID
                    radDic["TAGET_PLACE_ID"] = StaticConstant.MAIN_ID;//目标位置ID 经销店ID 
                    radDic["TAGET_PLACE_TYPE"] = "2";//目标位置类型 位置类型 2经销店
                    radDic["TARGET_PLACE"] = table.Rows[i]["DLR_HOST_NAME"].ToString(); //目标位置 经销店简称
                    radDic["SOURCE_PLACE_ID"] = StaticConstant.MAIN_ID;//源位置ID
                    radDic["SOURCE_PLACE_TYPE"] = "2";//源位置类型
                    radDic["CAR_BRAND_CODE"] = table.Rows[i]["CAR_BRAND_CODE"].ToString();//品牌编码
                    radDic["USER_ID"] = userId;//用户ID
                    // Runs in the same transaction as the flag update, so both persist or are
                    // discarded together when the caller ends tran.
                    dCarChange.AddCarChangeRecord(tran, radDic);//新增客户轨迹
                    // ht holds only the two values for the cash-type step, kept apart from radDic.
                    IDictionary<string, string> ht = new Dictionary<string, string>();
                    ht["PUR_ORDER_D_ID"] = table.Rows[i]["PUR_ORDER_D_ID"].ToString().Trim();//采购单ID
                    // Both values are trimmed, so whitespace-only cells become empty and skip the
                    // cash-type step at the next check.
                    ht["PRE_DEDUCT_CASH_TYPE"] = table.Rows[i]["PRE_DEDUCT_CASH_TYPE"] is DBNull ? "1" : table.Rows[i]["PRE_DEDUCT_CASH_TYPE"].ToString().Trim();//扣款资金类型 默认自筹
                    // When either value is empty, neither the procedure nor the snapshot update
                    // runs, and the row still counts as confirmed.
                    if (ht["PUR_ORDER_D_ID"] != string.Empty && ht["PRE_DEDUCT_CASH_TYPE"] != string.Empty)
                    {
                        if (ht["PRE_DEDUCT_CASH_TYPE"] == "4")//如果是OCF 在此冻结OCF信用证
                        {
                            // The descriptor names the procedure, then each parameter as
                            // name:type:direction:size, then the execution mode. The value array
                            // lines up with the four parameters by position, with empty strings in
                            // the two output slots.
                            var rtnDic = (Dictionary<string, object>)SqlQueryParser.CallStoredProcedure(
                                @"VE.PACK_PURCHASE_ORDER.PRO_DFDLC_FREEZE_DNAF-P_PUR_ORDER_D_ID:VARCHAR2:INPUT:36,
                                        P_USERID:VARCHAR2:INPUT:36,
                                        P_IF_SUCCEED:VARCHAR2:OUTPUT:200,
                                        P_MSG:VARCHAR2:OUTPUT:200-ExecuteNonQuery",
                                new string[] { ht["PUR_ORDER_D_ID"], userId, string.Empty, string.Empty }, dicParam[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                            // Copies the procedure outputs under the MessageType keys before they
                            // are checked.
                            rtnDic[MessageType.消息返回标记] = rtnDic["P_IF_SUCCEED"];
                            rtnDic[MessageType.用户提醒信息] = rtnDic["P_MSG"];
                            // A null P_IF_SUCCEED passes as success. Only a non-null value other
                            // than "1" aborts, with P_MSG as the exception text.
                            if (rtnDic[MessageType.消息返回标记] != null && rtnDic[MessageType.消息返回标记].ToString() != "1")
                            {
                                throw new Exception(rtnDic[MessageType.用户提醒信息].ToString());
                            }
                        }
                        else//只更新库存快照
                        {
                            // Builds UPDATE ... SET ... WHERE from fragments, and the two keyed
                            // fragments bind PRE_DEDUCT_CASH_TYPE and PUR_ORDER_D_ID from ht.
                            var sqlUpDlrUsableAmountSnap = new SqlQueryParser();
                            sqlUpDlrUsableAmountSnap.Sql(" UPDATE T_VE_BU_DLR_USABLE_AMOUNT_SNAP S ");
                            sqlUpDlrUsableAmountSnap.Sql("PRE_DEDUCT_CASH_TYPE", "  SET PRE_DEDUCT_CASH_TYPE=@PRE_DEDUCT_CASH_TYPE ");
                            // The IS NULL guard makes the stamp one-time. A second confirmation
                            // for the same detail ID matches no row, r becomes 0 and the next
                            // check throws.
                            sqlUpDlrUsableAmountSnap.Sql(" WHERE 1=1 AND PRE_DEDUCT_CASH_TYPE IS NULL ");
                            sqlUpDlrUsableAmountSnap.Sql("PUR_ORDER_D_ID", " AND S.PUR_ORDER_D_ID=@PUR_ORDER_D_ID");
                            // Reuses r, but success was already incremented for this row, so this
                            // count does not change it.
                            r = sqlUpDlrUsableAmountSnap.Update(ht, tran);
                            if (r != 1)
                            {
                                // One message covers both a missing snapshot row and a type
                                // already set.
                                errorMessage = errorMessage + radDic["VIN"] + "修改扣款资金类型失败,或重复设置";
                                throw new Exception(errorMessage);
                            }
                        }
                    }
                    // Skips the status throw below, so reaching the end of this block means the
                    // row was confirmed.
                    continue;
                }
                // Reached only by an unselected row whose PUR_STATUS is not "600".
                errorMessage = errorMessage + "请确认该数据" + radDic["VIN"] + "为待确认状态";
                throw new Exception(errorMessage);
            }
            // An empty table, or a table of only already-selected rows, lands here.
            if (success < 1)
            {
                rtn["FLAG"] = "0";
                rtn["USER_MSG"] = errorMessage;
                return rtn;
            }
            // The success text replaces whatever errorMessage held.
            errorMessage = "东风信用证确认成功!";
            rtn["FLAG"] = "1";
            rtn["USER_MSG"] = errorMessage;
            return rtn;
        }
        #endregion

        #region 约选车选车浏览Grid查询
        /// <summary>
        /// 纳期计算
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryDealerDeliveryTimeGuid(IDictionary<string, string> dicParam)
        {
            // Lists host-owned, unrestricted, unassigned stock. DELIVERYTIME, OUT_CONFIRIM_DATE
            // and ARRIVE_DATE come back as constant placeholders, and no date arithmetic happens
            // here.
            SqlQueryParser sqlQ = new SqlQueryParser();
            // The hints ask Oracle to join in FROM order and to keep view VP unmerged while
            // pushing join predicates into it. Each NVL or IS NULL test treats a missing
            // restriction flag as no restriction. The FirstOffline_date alias comes back as
            // FIRSTOFFLINE_DATE because Oracle upper-cases unquoted aliases, which is the key
            // GuidDeliveryTime reads.
            sqlQ.Sql(@"SELECT /*+ no_merge(vp) PUSH_PRED(vp) ordered */ DC.CAR_BRAND_CODE, /*品牌编码*/
                       VP.CAR_BRAND_CN, /*品牌名称*/
                       DCS.IF_ONLINE, /*库存类型*/
                       F_DB_GETLOOKVALUE('VE0005', DCS.IF_ONLINE, '') IF_ONLINE_NAME, /*库存类型名*/
                       VP.CAR_SERIES_CNCODE, /*车系*/
                       vp.BASE_SERIES_ID, /*基准车系ID*/
                       VP.BASE_SERIES_CNCODE, /*基准车系*/
                       VP.SMALL_CAR_TYPE_CODE, /*车型*/
                       VP.CAR_CONFIG_CODE, /*18位码*/
                       VP.CAR_COLOR_NAMECODE, /*车身颜色*/
                       VP.CAR_INCOLOR_NAMECODE, /*内饰颜色*/
                       SH.CAR_HOUSE_NAME, /*车辆仓库名称*/
                       sh.car_house_code, /*车辆仓库编码*/
                       COUNT(1) CAR_COUNT,
                       '' OUT_CONFIRIM_DATE, /*预计PV出货确认日期*/
                       '' ARRIVE_DATE, /*预计DLR到店日期*/
                       '纳期计算' DELIVERYTIME, /*纳期计算*/
                       min(dcs.LAST_PRE_INSTOCK_DATE) FirstOffline_date /*最早下线日期*/
                  FROM T_VE_DB_CAR_STOCK_HOUSE SH,
                       T_MDM_DLR_CAR           DC, /*车辆信息*/
                       T_MDM_DLR_CAR_STORE     DCS, /*库存车*/
                       V_VE_PRODUCE            VP
                 WHERE DC.CAR_ID = DCS.CAR_ID
                   AND DCS.CAR_STOCK_HOUSE_ID = SH.CAR_STOCK_HOUSE_ID
                   AND DCS.MOVE_STATE IN ('HS001') /*库存车*/
                   AND DCS.DLR_ID = 'HOST' /*属于主机厂*/
                   AND VP.CAR_CONFIG_ID = DC.CAR_CONFIG_ID
                   AND VP.CAR_COLOR_ID = DC.CAR_COLOR_ID
                   AND VP.CAR_INCOLOR_ID = DC.CAR_INCOLOR_ID
                   AND VP.DLR_ID = DCS.DLR_ID
                   /*AND (DCS.HOST_LIMIT_STATE < 3 OR DCS.HOST_LIMIT_STATE IS NULL) /*正常手动限制或者配车解除限制??参考特殊采购单*/
                   AND NVL(DCS.HOST_LIMIT_STATE, '0') = '0'
                   AND DCS.MOVE_STATE IN ('HS001')
                   AND (DCS.ASSIGN_FLAG = '0' OR DCS.ASSIGN_FLAG IS NULL) /*未分配*/
                   AND (DCS.HOST_QUALITY_STATE = 'A' OR DCS.HOST_QUALITY_STATE IS NULL) /*质量状态正常*/
                   AND (DCS.PDI_LIMIT = '0' OR DCS.PDI_LIMIT IS NULL) /*无PDI限制*/
                   AND (DCS.OVER_STORE_LIMIT = '0' OR DCS.OVER_STORE_LIMIT IS NULL) /*无超库存限制*/
                   AND (DCS.LOGISTICS_LIMIT = '0' OR DCS.LOGISTICS_LIMIT IS NULL) /*无物流限制*/
                   AND (DCS.SHIFT_OUT_STOCK_LIMIT = '0' OR
                       DCS.SHIFT_OUT_STOCK_LIMIT IS NULL) /*无转库限制*/
                   AND (DCS.LEASE_LIMIT = '0' OR DCS.LEASE_LIMIT IS NULL) /*无租借限制*/
                   AND (DC.ETPT_CAR = '0' OR DC.ETPT_CAR IS NULL) /*ETPT车*/
                   AND DCS.CAR_STOCK_HOUSE_ID IS NOT NULL /*整车仓库ID不为空*/
                   AND (DCS.DISCARD_SET = '0' OR DCS.DISCARD_SET IS NULL) /*无报废设置*/
                   AND DCS.IS_ENABLE = '1'
                   AND DC.IS_ENABLE = '1'
                   AND SH.IS_ENABLE = '1'
                   AND NVL(DCS.OCF_FLAG, 0) <> '1' /*没有OCF分配*/
                        ");
            // CAR_BRAND_CODE is bound as a named parameter rather than spliced into the text.
            sqlQ.Sql("CAR_BRAND_CODE", "   AND DC.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            // The following IN lists are spliced into SQL text, so each value passes
            // ValidateSqlInList first. A value such as "'C1','C2'" becomes IN ('C1','C2'), while a
            // malformed list throws instead of querying.
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                sqlQ.Sql("   AND VP.CAR_CONFIG_ID IN ("+ ValidateSqlInList(dicParam["CAR_CONFIG_ID"]) + ")");
            }

            if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"]))
            {
                sqlQ.Sql("   AND VP.CAR_COLOR_ID IN (" + ValidateSqlInList(dicParam["CAR_COLOR_ID"]) + ")");
            }

            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"]))
            {
                sqlQ.Sql("   AND VP.CAR_INCOLOR_ID IN (" + ValidateSqlInList(dicParam["CAR_INCOLOR_ID"]) + ")");
            }
            if (dicParam.ContainsKey("CAR_STOCK_HOUSE_ID") && !string.IsNullOrEmpty(dicParam["CAR_STOCK_HOUSE_ID"]))
            {
                sqlQ.Sql("   AND SH.CAR_STOCK_HOUSE_ID IN (" + ValidateSqlInList(dicParam["CAR_STOCK_HOUSE_ID"]) + ")");
            }
            if (dicParam.ContainsKey("IF_ONLINE") && !string.IsNullOrEmpty(dicParam["IF_ONLINE"]))
            {
                sqlQ.Sql("   AND DCS.IF_ONLINE IN (" + ValidateSqlInList(dicParam["IF_ONLINE"]) + ")");
            }
            // Grouping also includes FIRST_IN_HOSTSTOCK_DATE and LAST_PRE_INSTOCK_DATE, neither of
            // which is selected. Cars of one model and warehouse therefore split into separate
            // rows when those dates differ, e.g. three identical cars with two distinct
            // pre-instock dates give two rows with counts such as 2 and 1.
            sqlQ.Sql(@" GROUP BY DC.CAR_BRAND_CODE, /*品牌编码*/
          VP.CAR_BRAND_CN, /*品牌名称*/
          VP.CAR_SERIES_CNCODE, /*车系*/
          vp.BASE_SERIES_ID,
          VP.BASE_SERIES_CNCODE, /*基准车系*/
          VP.SMALL_CAR_TYPE_CODE, /*车型*/
          VP.CAR_CONFIG_CODE, /*18位码*/
          VP.CAR_COLOR_NAMECODE, /*车身颜色*/
          VP.CAR_INCOLOR_NAMECODE, /*内饰颜色*/
          DCS.IF_ONLINE, /*库存类型名*/
          SH.CAR_HOUSE_NAME, /*车辆仓库名称*/
          sh.car_house_code,
          DCS.FIRST_IN_HOSTSTOCK_DATE,
          DCS.LAST_PRE_INSTOCK_DATE
 order by DCS.IF_ONLINE,
          DCS.FIRST_IN_HOSTSTOCK_DATE,
          DCS.LAST_PRE_INSTOCK_DATE
                        ");
            // The whole dicParam is passed for binding, so its CAR_BRAND_CODE fills the named
            // parameter.
            return sqlQ.Query(dicParam, null);
        }

        /// <summary>
        /// 订单类型选择单辆计算纳期用
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> GuidDeliveryTime(IDictionary<string, string> dicParam)
        {
            // Computes two dates for one car. The first is the start day plus the deduct days for
            // cash type '1' and the base series. The second is that same sum plus the logistics
            // days from the warehouse to the dealer's default address.
            IDictionary<string, object> rtnDic = new Dictionary<string, object>();
            // Both checks throw rather than return FLAG "0", so a caller must catch the exception
            // to show the message.
            if (!dicParam.ContainsKey("CAR_TYPE") || string.IsNullOrEmpty(dicParam["CAR_TYPE"]))
            {
                throw new Exception("CAR_TYPE参数不存在");
            }
            if (!dicParam.ContainsKey("BASE_SERIES_ID") || string.IsNullOrEmpty(dicParam["BASE_SERIES_ID"]))
            {
                throw new Exception("BASE_SERIES_ID参数不存在");
            }
            // "0" counts from the current database time, while "1" and "2" count from the
            // FIRSTOFFLINE_DATE parameter; any other value returns FLAG "0".
            var carType = dicParam["CAR_TYPE"].ToString();
            //现车计算纳期
            if (carType == "0")//现车
            {
                //OFFLINE 基准车系
                var sql = new SqlQueryParser();
                // A SYSDATE at or after 15:30:00 moves the start to the next day. Example: at
                // 16:10 on day D with DEDUCT_DAY 3 the result is D+1+3 = D+4, while at 09:00 it is
                // D+3. If no limit row matches, the scalar subquery yields NULL, the sum is NULL
                // and the empty check below trips.
                sql.Sql(@" SELECT CASE
         WHEN TO_CHAR(SYSDATE, 'hh24:mi:ss') >= '15:30:00' THEN
          TRUNC(SYSDATE) + 1
         ELSE
          TRUNC(SYSDATE)
       END + (SELECT NVL(DL.DEDUCT_DAY, 0) DAYS
                                                                      FROM T_VE_DB_BASE_DEDUCT_LIMIT DL
                                                                     WHERE DL.CASH_TYPE_ID = '1'
                        ");
                sql.Sql("BASE_SERIES_ID", "                                               AND DL.BASE_SERIES_ID = @BASE_SERIES_ID /*基准车系*/");
                // ROWNUM < 2 keeps the scalar subquery to one row when several limits exist for
                // the series.
                sql.Sql(@"                                               AND ROWNUM < 2)  FROM DUAL
                        ");
                // Selecting from DUAL returns exactly one row, so Rows[0] exists even when its
                // value is null.
                var dt = sql.Query(dicParam, null);
                var sql2 = new SqlQueryParser();
                // Repeats the first query's start date and deduct days, then adds logistics days.
                // With the example above and LOGISTICS_CYC 2, the result is D+6.
                sql2.Sql(@" SELECT CASE
         WHEN TO_CHAR(SYSDATE, 'hh24:mi:ss') >= '15:30:00' THEN
          TRUNC(SYSDATE) + 1
         ELSE
          TRUNC(SYSDATE)
       END +
                                                (SELECT NVL(DL.DEDUCT_DAY,
                                                            0) DAYS
                                                FROM T_VE_DB_BASE_DEDUCT_LIMIT DL
                                                WHERE DL.CASH_TYPE_ID = '1'
                                                    AND DL.BASE_SERIES_ID =
                                    ");
                sql2.Sql("BASE_SERIES_ID", "                 @BASE_SERIES_ID /*基准车系*/");
                // The outer NVL turns a missing logistics row into 0 days, so a route with no
                // limit row yields the same date as the first query instead of null.
                sql2.Sql(@"             AND ROWNUM < 2) + NVL((
                                                SELECT NVL(DLT.LOGISTICS_CYC,
                                                            0) DAYS
                                                FROM T_VE_DB_LCLIMITTIME DLT
                                                WHERE 1 = 1
                                    ");
                sql2.Sql("START_LOC_CODE", "             AND DLT.START_LOC_CODE = @START_LOC_CODE /*仓库*/");
                // The destination is the CAR_HOUSE_CODE of the dealer's enabled default address,
                // limited to one row, and it is compared against MOVE_AREA_CODE.
                sql2.Sql(@"             AND DLT.MOVE_AREA_CODE =
                                                        (SELECT DISTINCT
                                                SH.CAR_HOUSE_CODE FROM
                                                T_VE_DB_CAR_STOCK_HOUSE SH
                                                WHERE SH.DLR_ID =
                                    ");
                sql2.Sql("DLR_ID", "                 @DLR_ID /*当前传入的专营店ID*/");
                sql2.Sql(@"             AND SH.IS_DEFAULT_ADDR = '1'
                                                    AND SH.IS_ENABLE = '1'
                                                    AND ROWNUM < 2）
                                                    AND ROWNUM < 2）,0) FROM DUAL
                                    ");
                var dt2 = sql2.Query(dicParam, null);
                // A null date column reads as DBNull, whose ToString is empty. An unset deduct
                // limit in either query therefore returns FLAG "0" with the explanatory message.
                if (string.IsNullOrEmpty(dt.Rows[0][0].ToString()) || string.IsNullOrEmpty(dt2.Rows[0][0].ToString()))
                {
                    rtnDic["FLAG"] = "0";
                    rtnDic["USER_MSG"] = "当前库存对应的基准车系与现金自筹的扣款时限没有设置或者当前仓库与对应专营店主搬的运输时限没有设置！";
                    return rtnDic;
                }
                rtnDic["FLAG"] = "1";
                rtnDic["USER_MSG"] = "计算纳期成功";
                // Dates are parsed with the current culture and reformatted as yyyy-MM-dd, whose
                // ten characters Substring(0, 10) keeps whole.
                rtnDic["PV出货确认日期"] = Convert.ToDateTime(dt.Rows[0][0].ToString()).ToString("yyyy-MM-dd").Substring(0, 10);
                rtnDic["PVDLR到店日期"] = Convert.ToDateTime(dt2.Rows[0][0].ToString()).ToString("yyyy-MM-dd").Substring(0, 10);
                return rtnDic;
            }
            else if (carType == "1" || carType == "2")//2015年12月6日修改，加上结算锁库而产生的在途车（原下线车），最早下线日期根据页面传入获取计算纳期
            {
                //最早下线日期 
                var sql = new SqlQueryParser();
                // FIRSTOFFLINE_DATE must be in 'YYYY-MM-DD HH24:MI:SS' form, and the same 15:30:00
                // cutoff applies to its time part: an offline time of 15:45 rolls the start to the
                // next day, while 15:29 keeps the same day.
                sql.Sql("FIRSTOFFLINE_DATE", "  SELECT CASE WHEN TO_CHAR(TO_DATE(@FIRSTOFFLINE_DATE,'YYYY-MM-DD HH24:MI:SS'), 'hh24:mi:ss') >= '15:30:00' THEN  TRUNC(TO_DATE(@FIRSTOFFLINE_DATE,'YYYY-MM-DD HH24:MI:SS')) + 1 ELSE TRUNC(TO_DATE(@FIRSTOFFLINE_DATE,'YYYY-MM-DD HH24:MI:SS')) END +");
                sql.Sql(@"                                         (SELECT NVL(DL.DEDUCT_DAY, 0) DAYS
                                                                                    FROM T_VE_DB_BASE_DEDUCT_LIMIT DL
                                                                                WHERE DL.CASH_TYPE_ID = '1' ");
                sql.Sql("BASE_SERIES_ID", "                                              AND DL.BASE_SERIES_ID = @BASE_SERIES_ID /*基准车系*/");
                sql.Sql(@"                                              AND ROWNUM < 2) FROM DUAL
                                    ");
                // Follows the same null rule as the "0" branch, where a missing deduct limit
                // yields an empty first column.
                var dt = sql.Query(dicParam, null);
                var sql2 = new SqlQueryParser();
                // Uses the same start date and deduct days as above, plus the logistics days from
                // START_LOC_CODE to the dealer's default warehouse, which default to 0 when no
                // route row exists.
                sql2.Sql("FIRSTOFFLINE_DATE", "  SELECT CASE WHEN TO_CHAR(TO_DATE(@FIRSTOFFLINE_DATE,'YYYY-MM-DD HH24:MI:SS'), 'hh24:mi:ss') >= '15:30:00' THEN  TRUNC(TO_DATE(@FIRSTOFFLINE_DATE,'YYYY-MM-DD HH24:MI:SS')) + 1 ELSE TRUNC(TO_DATE(@FIRSTOFFLINE_DATE,'YYYY-MM-DD HH24:MI:SS')) END +");
                sql2.Sql(@"           (SELECT NVL(DL.DEDUCT_DAY,0) DAYS
                                                FROM T_VE_DB_BASE_DEDUCT_LIMIT DL
                                                WHERE DL.CASH_TYPE_ID = '1'
                                ");
                sql2.Sql("BASE_SERIES_ID", "               AND DL.BASE_SERIES_ID = @BASE_SERIES_ID /*基准车系*/");
                sql2.Sql(@"               AND ROWNUM < 2) + NVL(（
                                            SELECT NVL(DLT.LOGISTICS_CYC,0) DAYS
                                                FROM T_VE_DB_LCLIMITTIME DLT
                                                WHERE 1 = 1
                                ");
                sql2.Sql("START_LOC_CODE", "               AND DLT.START_LOC_CODE =@START_LOC_CODE /*仓库*/");
                sql2.Sql(@"               AND DLT.MOVE_AREA_CODE =
                                                    （SELECT DISTINCT
                                                SH.CAR_HOUSE_CODE FROM
                                                T_VE_DB_CAR_STOCK_HOUSE SH
                                ");
                sql2.Sql("DLR_ID", "             WHERE SH.DLR_ID = @DLR_ID /*当前传入的专营店ID*/");
                sql2.Sql(@"               AND SH.IS_DEFAULT_ADDR = '1'
                                                AND SH.IS_ENABLE = '1'
                                                AND ROWNUM < 2）
                                                AND ROWNUM < 2）,0) FROM DUAL
                                ");
                var dt2 = sql2.Query(dicParam, null);
                if (string.IsNullOrEmpty(dt.Rows[0][0].ToString()) || string.IsNullOrEmpty(dt2.Rows[0][0].ToString()))
                {
                    rtnDic["FLAG"] = "0";
                    rtnDic["USER_MSG"] = "当前库存对应的基准车系与现金自筹的扣款时限没有设置或者当前仓库与对应专营店主搬的运输时限没有设置！";
                    return rtnDic;
                }
                rtnDic["PV出货确认日期"] = Convert.ToDateTime(dt.Rows[0][0].ToString()).ToString("yyyy-MM-dd").Substring(0, 10);
                rtnDic["PVDLR到店日期"] = Convert.ToDateTime(dt2.Rows[0][0].ToString()).ToString("yyyy-MM-dd").Substring(0, 10);
                rtnDic["FLAG"] = "1";
                rtnDic["USER_MSG"] = "计算纳期成功";
                return rtnDic;
            }
            else
            {
                // Reached for any CAR_TYPE other than exactly "0", "1" or "2", including values
                // with extra spaces.
                rtnDic["FLAG"] = "0";
                rtnDic["USER_MSG"] = "未知的库存类型";
                return rtnDic;
            }
        }
        #endregion
        #region 车籍Grid查询（报废处理）
        /// <summary>
        /// 车籍Grid查询（报废处理）
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryCarScrap(IDictionary<string, string> dicParam)
        {
            // The base filter keeps stores in state 'HS018' with DISCARD_SET '0', and stores in
            // any other state with DISCARD_SET '1'.
            var sqlQ = new SqlQueryParser();
            // IS_SELECT is a constant 0 column. The (+) outer join keeps cars with no sale row,
            // and for those CUST_NAME is null.
            sqlQ.Sql(@"SELECT 0 IS_SELECT,
                                   M.CAR_ID /*车籍ID*/,
                                   M.VIN /*VIN*/,
                                   M.PRDDUCE_ADDR /*产地*/,
                                   M.ENGINE_NO /*发动机号*/,
                                   M.PRODUCE_DATE /*出厂日期(*/,
                                   M.CAR_BRAND_CODE /*品牌编码*/,
                                   B.CAR_BRAND_CN /*品牌名称*/,
                                   M.CAR_CONFIG_ID /*车型配置ID*/,
                                   B.CAR_COLOR_ID /*车身颜色ID*/,
                                   B.CAR_COLOR_CODE /*车身颜色编码*/,
                                   B.CAR_COLOR_NAME /*车身颜色名称*/,
                                   B.CAR_COLOR_NAMECODE /*车身颜色名称编码*/,
                                   B.CAR_INCOLOR_ID /*内饰颜色ID*/,
                                   B.CAR_INCOLOR_NAME /*内饰颜色名称*/,
                                   B.CAR_INCOLOR_CODE /*内饰颜色编码*/,
                                   B.CAR_INCOLOR_NAMECODE /*内饰色名称编码*/,
                                   B.CAR_SERIES_ID /*车系ID*/,
                                   B.CAR_SERIES_NAME /*车系名称*/,
                                   B.CAR_SERIES_CODE /*车系编码*/,
                                   B.CAR_SERIES_CNCODE /*车系名称编码*/,
                                   B.BASE_SERIES_ID /*基准车系ID*/,
                                   B.BASE_SERIES_NAME /*基准车系名称*/,
                                   B.BASE_SERIES_CODE /*基准车系编码*/,
                                   B.BASE_SERIES_CNCODE /*基准车系名称编码*/,
                                   B.CAR_CONFIG_CODE /*车型配置CODE*/,
                                   B.SMALL_CAR_TYPE_CODE /*车型*/,
                                   A.PDI_LIMIT /*主机厂PDI限制*/,
                                   A.DISCARD_TYPE /*主机厂报废类型*/,
                                   F_DB_GETLOOKVALUE('VE0211', NVL(A.DISCARD_TYPE, 0), '') AS DISCARD_TYPE_NAME,
                                   A.DISCARD_DATE /*主机厂报废日期*/,
                                   A.DISCARD_SET /*主机厂报废设置*/,
                                   A.DISCARD_DESC /*主机厂报废原因*/,
                                   A.CAR_STORE_ID,
                                   A.UPDATE_CONTROL_ID,
                                   F_DB_GETLOOKVALUE('VE0212', NVL(A.MOVE_STATE, 0), '') AS MOVE_STATE_NAME,
                                   A.MOVE_STATE /*流转状态*/,
                                   (SELECT CUST_NAME
                                      FROM T_MDM_DLR_CUST_INFO D
                                     WHERE D.DLR_CUST_NO = C.CUST_ID) AS CUST_NAME,
                                   A.CAR_STOCK_HOUSE_ID /*库存ID*/
                              FROM T_MDM_DLR_CAR       M,
                                   T_MDM_DLR_CAR_STORE A,
                                   V_VE_PRODUCE        B,
                                   T_MDM_DLR_CAR_SALE  C
                             WHERE 1 = 1
                               AND A.CAR_ID = M.CAR_ID
                               AND B.CAR_BRAND_CODE = M.CAR_BRAND_CODE
                               AND B.CAR_CONFIG_ID = M.CAR_CONFIG_ID
                               AND B.CAR_COLOR_ID = M.CAR_COLOR_ID
                               AND B.CAR_INCOLOR_ID = M.CAR_INCOLOR_ID
                               AND B.DLR_ID = A.DLR_ID
                               AND M.CAR_ID = C.CAR_ID(+)
                               AND (A.MOVE_STATE <> 'HS018' AND A.DISCARD_SET = '1' OR 
                                   (A.MOVE_STATE = 'HS018' AND A.DISCARD_SET = '0'))
                        ");
            // This filter goes through C.CUST_ID, so cars without a sale row drop out once a
            // customer name is given.
            if (dicParam.ContainsKey("CUST_NAME") && !string.IsNullOrEmpty(dicParam["CUST_NAME"]))
                sqlQ.Like("CUST_NAME", " AND C.CUST_ID IN (SELECT D.DLR_CUST_NO FROM T_MDM_DLR_CUST_INFO D WHERE D.CUST_NAME LIKE @CUST_NAME)");
            if (dicParam.ContainsKey("VIN") && !string.IsNullOrEmpty(dicParam["VIN"]))
            {
                // A comma after the first character switches to an exact IN list, e.g. "'V1','V2'"
                // gives IN ('V1','V2') after validation. A single VIN, or one starting with a
                // comma, goes through the LIKE binding.
                if (dicParam["VIN"].IndexOf(",") > 0)
                {
                    sqlQ.Sql(" AND M.VIN IN (" + ValidateSqlInList(dicParam["VIN"].ToString()) + ")");
                }
                else
                {
                    sqlQ.Like("VIN", " AND M.VIN LIKE @VIN");
                }
            }
            if (dicParam.ContainsKey("ENGINE_NO") && !string.IsNullOrEmpty(dicParam["ENGINE_NO"]))
                sqlQ.Like("ENGINE_NO", " AND M.ENGINE_NO LIKE @ENGINE_NO");
            // Brand codes use the same validated IN splicing.
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
                sqlQ.Sql(" AND M.CAR_BRAND_CODE IN(" + ValidateSqlInList(dicParam["CAR_BRAND_CODE"].ToString()) + ")");
            // Sorts by the view's order-number columns, which are not selected.
            sqlQ.Sql("  ORDER BY B.CAR_BRAND_CODE,B.SERIES_ORDER_NO,B.BASE_SERIES_ORDER_NO,B.CAR_CONFIG_ORDER_NO");
            return sqlQ.Query(dicParam, null);
        }
        #endregion

        /// <summary>
        /// 校验IN条件列表，只允许带引号的值或简单标识符
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string ValidateSqlInList(string value)
        {
            // Accepts one or more comma-separated items with optional spaces. Each item is either
            // a single-quoted string without inner quotes or a run of .NET word characters and
            // dots. "'A1', 'B2'" and "12,AB.C" pass, while "'A1' OR 1=1" and "'x')--" fail; an
            // empty string also fails because at least one item is required.
            if (!Regex.IsMatch(value, @"^\s*('[^']*'|[\w\.]+)(\s*,\s*('[^']*'|[\w\.]+))*\s*$"))
            {
                throw new Exception("查询条件格式不正确");
            }
            // The value is returned unchanged, so callers splice exactly the text that was
            // checked.
            return value;
        }
    }
}
