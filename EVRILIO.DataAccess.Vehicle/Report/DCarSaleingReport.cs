/*
 * Builds a vehicle-model wholesale achievement report from SQL assembled piece by piece through
 * SqlQueryParser, and saves the percent bounds stored on each model group. QueryAchieving loads
 * the enabled model groups of group type '0'. QuerySaleingCar uses those groups as column headers
 * and pivots per-dealer target and achieved counts into a wide table. QuerySaleingCarByDlr returns
 * a long table with one row per dealer and model, followed by appended total rows. Both report
 * methods narrow dealers either by an explicit DLR_IDS list or by the dealers looked up for
 * USER_ID, and they derive achievement rate and shortfall with the same arithmetic.
 * SaveCarSaledData writes a group's begin and end percents inside the caller's transaction.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using EVRILIO.Tools;
using System.Data;
using System.Data.Common;
using EVRILIO.DataAccess.Vehicle.BaseData;


namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// 车型批售销售达成率报表数据访问处理类。
    /// 修改履历：
    /// 修改时间：2014-1-5
    /// 修改内容：新建
    /// </summary>
    public class DCarSaleingReport
    {
        /// <summary>
        /// 查询车型批发达成明细表。
        /// 修改履历：
        /// 修改时间：2014-1-05
        /// 修改内容：新建
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryAchieving(IDictionary<string, string> dicParam)
        {
            SqlQueryParser paramv = new SqlQueryParser();

            // The enabled and group-type filters sit in the ON clause of an INNER JOIN, which
            // filters the same way a WHERE would. The statement is left open so that the fragments
            // appended next, each starting with AND, extend that ON clause. CARSALEING_BEGIN and
            // CARSALEING_END are read later to build header text such as "NAME(80%-100%)".
            paramv.Sql(@"SELECT B.CAR_BRAND_CN, /*品牌*/
                               A.CAR_BRAND_CODE,/*品牌ID*/
                               A.CARTYPE_DIVIDE_ID, /*车型划分ID*/
                               A.CAR_TYPE_NAME, /*车型划分名称*/
                               A.CARTYPE_DIVIDE_CODE, /*车型划分编码*/
                               A.CAR_BRAND_CODE, /*品牌编码*/
                               A.CARSALEING_BEGIN, /*开始筛选*/
                               A.CARSALE_END /*结束筛选*/,
                               A.CARSALEING_END /*结束筛选*/,
                               A.CARSALE_BEGIN
                          FROM T_VE_DB_VE_CARTYPE_DIVIDE A
                         INNER JOIN T_MDM_CAR_BRAND B
                            ON A.CAR_BRAND_CODE = B.CAR_BRAND_CODE
                         AND A.IS_ENABLE='1'
                        AND A.CARTYPE_GROUP_TYPE='0'
                        "); //车型划分表
            paramv.Sql("CAR_BRAND_CODE", "AND A.CAR_BRAND_CODE IN (@CAR_BRAND_CODE)");
            // The model-name filter is added only when the value is non-blank after trimming. The
            // SQL trims again and appends '%', so the match is by prefix: "AB" matches "AB-100".
            if (dicParam.ContainsKey("CAR_TYPE_NAME") && dicParam["CAR_TYPE_NAME"].Trim() != string.Empty)
            {
                paramv.Sql("CAR_TYPE_NAME", " AND A.CAR_TYPE_NAME LIKE TRIM(@CAR_TYPE_NAME) || '%'");
            }

            // The whole caller dictionary is passed, so any keyed fragment above is bound from the
            // same entries the caller supplied.
            return paramv.Query(dicParam,null);
        }

        /// <summary>
        /// 依据查询条件，查询车型批售销售达成率报表数据。
        /// 
        /// 修改履历：
        /// 修改时间：2014-1-5
        /// 修改内容：新建
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QuerySaleingCar(IDictionary<string, string> dicParam)
        {
            // Each row returned here becomes one four-column block of the pivot. The empty check
            // happens only after the sales query below has already run.
            DataTable carAllType = this.QueryAchieving(dicParam);

            SqlQueryParser paramCarSale = new SqlQueryParser();

            // Counts delivered cars per dealer and model group, then attaches monthly targets and
            // dealer organisation names. The innermost G1 takes purchase order header/detail pairs
            // whose order type is registered for the detail's brand, excluding return lines and
            // status 'Z'. Its WHERE is left open here and completed by the dealer, status and date
            // fragments that follow. The two scalar subqueries take the group's begin/end percents
            // with ROWNUM = 1, yielding one value per group.
            paramCarSale.Sql(@"SELECT
                               W.CAR_BRAND_CN,  /*品牌*/
                               W.AREA_NAME,   /*地区*/
                               W.BIG_AREA_NAME,  /*大区*/
                               W.PROVINCE_NAME,  /*省份*/
                               W.SMALL_AREA_NAME,  /*小区*/
                               W.CITY_NAME, /* 城市*/
                               W.DLR_SHORT_NAME,/* 专营店*/
                                W.DLR_ID, /*专营店ID*/
                               W.CARTYPE_DIVIDE_ID, /*车型划分ID*/
                               W.TARGET_VALUE,  /*目标量*/
                               (SELECT DISTINCT K.CARSALEING_BEGIN
                                  FROM (SELECT T.CARTYPE_DIVIDE_ID,
                                               T.CARSALEING_BEGIN,
                                               T.CARSALEING_END,
                                               NVL(T.LAST_UPDATED_DATE, SYSDATE) AS MDATE
                                          FROM T_VE_DB_VE_CARTYPE_DIVIDE T) K
                                 WHERE K. CARTYPE_DIVIDE_ID = W.CARTYPE_DIVIDE_ID
                                   AND ROWNUM = 1) AS CARSALEING_BEGIN,  /*开始筛选*/
                               (SELECT DISTINCT K.CARSALEING_END
                                  FROM (SELECT T.CARTYPE_DIVIDE_ID,
                                               T.CARSALEING_BEGIN,
                                               T.CARSALEING_END,
                                               NVL(T.LAST_UPDATED_DATE, SYSDATE) AS MDATE
                                          FROM T_VE_DB_VE_CARTYPE_DIVIDE T) K
                                 WHERE K. CARTYPE_DIVIDE_ID = W.CARTYPE_DIVIDE_ID
                                   AND ROWNUM = 1) AS CARSALEINGEND,  /*结束筛选*/
                               W.QTY  /*达成量*/
                          FROM (SELECT  GG.CAR_BRAND_CN,
                               GG.AREA_NAME,
                               GG.BIG_AREA_NAME,
                               GG.PROVINCE_NAME,
                               GG.SMALL_AREA_NAME,
                               GG.CITY_NAME,
                               GG.DLR_SHORT_NAME,      
                               BB.CARTYPE_DIVIDE_ID,
                               GG.DLR_ID,
                               BB.TARGET_VALUE,
                               BB.QTY     
                          FROM (SELECT T2.DLR_ID,
                                       T2.CARTYPE_DIVIDE_ID,
                                       SUM(NVL(T2.TARGET_VALUE, 0)) AS TARGET_VALUE,
                                       SUM(NVL(T2.QTY, 0)) AS QTY
                                  FROM (SELECT A2.DLR_ID,
                                               A2.CARTYPE_DIVIDE_ID,
                                               A2.CARSALEING_BEGIN,
                                               A2.CARSALEING_END,
                                               NVL(V1.TARGET_VALUE, 0) TARGET_VALUE,
                                               SUM(A2.QTY) AS QTY
                                          FROM (SELECT G1.DLR_ID,
                                                       TV.CARTYPE_DIVIDE_ID,
                                                       TV.CARSALEING_BEGIN,
                                                       TV.CARSALEING_END,
                                                       COUNT(G1.CAR_ID) AS QTY
                                                  FROM (SELECT A.DLR_ID, B.CAR_CONFIG_ID, B.CAR_ID
                                                          FROM T_VE_BU_PUR_ORDER   A,
                                                               T_VE_BU_PUR_ORDER_D B
                                                         WHERE A.PURCHASE_ORDER_TYPE_ID IN
                                                               (SELECT OT.ORDER_TYPE_ID
                                                                  FROM T_VE_DB_ORDER_TYPE_BRAND OT
                                                                 WHERE OT.CAR_BRAND_CODE =
                                                                       B.CAR_BRAND_CODE)
                                                           AND A.PUR_ORDER_ID = B.PUR_ORDER_ID
                                                           AND B.PUR_RETURN_D_ID IS NULL
                                                           AND A.PUR_STATUS <> 'Z'
                                                           AND B.PUR_STATUS <> 'Z'
                        ");

            // An explicit DLR_IDS list takes precedence over USER_ID. When neither is given, no
            // dealer condition is added. The generated condition lands inside G1's WHERE, ahead of
            // the status and date conditions.
            if (dicParam.ContainsKey("DLR_IDS") && dicParam["DLR_IDS"] != null && dicParam["DLR_IDS"].ToString() != "")
            {
                paramCarSale.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_IDS"], "A.DLR_ID", 600));
            }
            else if (dicParam.ContainsKey("USER_ID") && dicParam["USER_ID"] != null && dicParam["USER_ID"].ToString() != "")
            {
                // Only USER_ID is copied into a fresh dictionary, so the dealer lookup sees none
                // of the other report parameters. Its result string is fed to the same condition
                // builder as DLR_IDS.
                IDictionary<string, string> dicParam1 = new Dictionary<string, string>();
                dicParam1["USER_ID"] = dicParam["USER_ID"].ToString();
                DCommonRule comm = new DCommonRule();
                string dlrStr = comm.QueryUserDealer(dicParam1);
                paramCarSale.Sql(StringHelper.GetQueryConditionUseOr(dlrStr, "A.DLR_ID", 600));
            }

            // Only detail lines with status 700 or 910 are counted. OUT_CONFIRIM_DATE is cut to
            // its day through TO_CHAR/TO_DATE, so both range ends include the whole day. The
            // trailing >= is finished by the BEGINDATE fragment on the next call, so these three
            // calls must stay in this order.
            paramCarSale.Sql(@"                                   AND B.PUR_STATUS IN ('700', '910')
                                                           AND TO_DATE(TO_CHAR(B.OUT_CONFIRIM_DATE,
                                                                               'YYYY-MM-DD'),
                                                                       'YYYY-MM-DD') >=
                        ");
            paramCarSale.Sql("BEGINDATE", @"                                       TO_DATE(@BEGINDATE, 'YYYY-MM-DD')");

            paramCarSale.Sql(@"                                   AND TO_DATE(TO_CHAR(B.OUT_CONFIRIM_DATE,
                                                                               'YYYY-MM-DD'),
                                                                       'YYYY-MM-DD') <=
                        ");

            // Besides the upper date bound, this fragment closes the G1 subquery with ") G1,", so
            // the FROM list continues directly after it.
            paramCarSale.Sql("ENDDATE", @"                                       TO_DATE(@ENDDATE, 'YYYY-MM-DD')) G1,");
            // Cars reach a model group through the group detail table by CAR_CONFIG_ID, so a
            // configuration listed under several groups is counted in each. A2 holds the car count
            // per dealer and group. Targets are LEFT JOINed onto it, which means a dealer with a
            // target but no sales in the range produces no row at all.
            paramCarSale.Sql(@"                               T_VE_DB_VE_CARTYPE_DIVIDE TV,
                                                       T_VE_DB_VE_CARTYPE_DIVIDE_D DE
                                                 WHERE TV.CARTYPE_DIVIDE_ID = DE.CARTYPE_DIVIDE_ID
                                                   AND DE.CAR_CONFIG_ID = G1.CAR_CONFIG_ID
                                                    /* AND TV.CARTYPE_GROUP_TYPE = '1'*/
                                                 GROUP BY G1.DLR_ID,
                                                          TV.CARTYPE_DIVIDE_ID,
                                                          TV.CARSALEING_BEGIN,
                                                          TV.CARSALEING_END) A2
                                          LEFT JOIN (SELECT V.DLR_ID,
                                                           V.CARTYPE_DIVIDE_ID,
                                                           SUM(NVL(V.TARGET_VALUE, 0)) TARGET_VALUE
                                                      FROM T_VE_BU_PUR_MONTH_TARGET V
                                                     WHERE 1 = 1
                        ");
            // When used, the monthly target is restricted to TARGETMONTH before being summed per
            // dealer and group.
            paramCarSale.Sql("TARGETMONTH", @"                               AND V.TARGET_MONTH = @TARGETMONTH");
            // T2 re-aggregates to exactly one row per dealer and group; a missing target becomes 0
            // through NVL. GG supplies names from enabled organisation records of type '1'.
            // Because that join is a LEFT JOIN, an unmatched dealer still appears, with empty
            // names. Rows are ordered inside W by the organisation order numbers.
            paramCarSale.Sql(@"                             GROUP BY V.DLR_ID, V.CARTYPE_DIVIDE_ID) V1 ON V1.DLR_ID =
                                                                                                   A2.DLR_ID
                                                                                               AND V1.CARTYPE_DIVIDE_ID =
                                                                                                   A2.CARTYPE_DIVIDE_ID
                                         GROUP BY A2.DLR_ID,
                                                  A2.CARTYPE_DIVIDE_ID,
                                                  A2.CARSALEING_BEGIN,
                                                  A2.CARSALEING_END,
                                                  V1.TARGET_VALUE) T2
                                 GROUP BY T2.CARTYPE_DIVIDE_ID, T2.DLR_ID) BB
                          LEFT JOIN V_CYVATRA_DLR_ORG_VE GG ON GG.DLR_ID = BB.DLR_ID AND GG.ORG_TYPE = '1' AND GG.IS_ENABLE='1'
                         ORDER BY GG.ZONE_ORDER_NO,
                                  GG.BIG_AREA_ORDER_NO,
                                  GG.PROVINCE_ORDER_NO,
                                  GG.SMALL_AREA_ORDER_NO,
                                  GG.CITY_ORDER_NO,
                                  GG.DLR_ORDER_NO) W
                        ");

            DataTable dlrTypeCarsaledtb = paramCarSale.Query(dicParam, null);
            //横向表头
            if (carAllType == null || carAllType.Rows.Count <= 0)
            {
                // The pivot needs at least one model group to lay out columns, so an empty group
                // list aborts the report.
                throw new DataAccessException("没有设置提车达率车型组！");
            }
            //新建表
            DataTable dtAll = new DataTable();
            // The table has eight fixed columns plus four per group: three groups give
            // COLUMN1..COLUMN20. Columns added by name alone are string-typed, so the numbers
            // written later are stored as text.
            for (int i = 1; i <= 8 + carAllType.Rows.Count * 4; i++)
            {
                dtAll.Columns.Add("COLUMN" + i);
            }

            // Rows 0 and 1 both carry the eight fixed labels. Dealer data therefore starts at row
            // 2, which is why every later write targets Rows[2 + d].
            DataRow dtr1 = dtAll.NewRow();
            dtr1[0] = "序号";
            dtr1[1] = "品牌";
            dtr1[2] = "地区";
            dtr1[3] = "大区";
            dtr1[4] = "省份";
            dtr1[5] = "小区";
            dtr1[6] = "城市";
            dtr1[7] = "专营店";
            dtAll.Rows.Add(dtr1);

            DataRow dtr2 = dtAll.NewRow();
            dtr2[0] = "序号";
            dtr2[1] = "品牌";
            dtr2[2] = "地区";
            dtr2[3] = "大区";
            dtr2[4] = "省份";
            dtr2[5] = "小区";
            dtr2[6] = "城市";
            dtr2[7] = "专营店";
            dtAll.Rows.Add(dtr2);
            // 设置表头
            for (int i = 0; i < carAllType.Rows.Count; i++)
            {
                // Group i owns zero-based columns i*4+8 through i*4+11; for example, i = 1 owns
                // 12..15. All four cells of header row 0 repeat the same "NAME(begin%-end%)" text.
                dtAll.Rows[0][i * 4 + 8] = carAllType.Rows[i]["CAR_TYPE_NAME"].ToString() + "(" + carAllType.Rows[i]["CARSALEING_BEGIN"].ToString() + "%-" + carAllType.Rows[i]["CARSALEING_END"].ToString() + "%)";
                dtAll.Rows[0][i * 4 + 9] = carAllType.Rows[i]["CAR_TYPE_NAME"].ToString() + "(" + carAllType.Rows[i]["CARSALEING_BEGIN"].ToString() + "%-" + carAllType.Rows[i]["CARSALEING_END"].ToString() + "%)";
                dtAll.Rows[0][i * 4 + 10] = carAllType.Rows[i]["CAR_TYPE_NAME"].ToString() + "(" + carAllType.Rows[i]["CARSALEING_BEGIN"].ToString() + "%-" + carAllType.Rows[i]["CARSALEING_END"].ToString() + "%)";
                dtAll.Rows[0][i * 4 + 11] = carAllType.Rows[i]["CAR_TYPE_NAME"].ToString() + "(" + carAllType.Rows[i]["CARSALEING_BEGIN"].ToString() + "%-" + carAllType.Rows[i]["CARSALEING_END"].ToString() + "%)";

                dtAll.Rows[1][i * 4 + 8] = "目标量";
                dtAll.Rows[1][i * 4 + 9] = "达成量";
                dtAll.Rows[1][i * 4 + 10] = "达成率";
                // The fourth sub-header names the shortfall after the group's end percent, e.g.
                // "100%缺口量".
                dtAll.Rows[1][i * 4 + 11] = carAllType.Rows[i]["CARSALEING_END"].ToString() + "%缺口量";
            }

            ////获取所有符合条件的专营店
            List<string> dlrlist = new List<string>();
            // Collects distinct dealer IDs in the order rows arrive. A null DLR_ID reads as ""
            // through DBNull.ToString and is skipped. The position of an ID in this list fixes its
            // output row.
            if (dlrTypeCarsaledtb != null && dlrTypeCarsaledtb.Rows.Count > 0)
            {
                foreach (DataRow dr in dlrTypeCarsaledtb.Rows)
                {
                    if (dr["DLR_ID"].ToString() != "" && !dlrlist.Contains(dr["DLR_ID"].ToString()))
                        dlrlist.Add(dr["DLR_ID"].ToString());
                }
            }

            // For every dealer and every group, all sales rows are scanned, costing dealers ×
            // groups × rows comparisons. A dealer is in dlrlist only if it has a sales row, so the
            // first scan (m = 0) always adds exactly one row for it. That keeps row 2 + d aligned
            // with dealer d.
            for (int d = 0; d < dlrlist.Count; d++)
            {
                // flag ensures the dealer's descriptive row is created once, from whichever
                // matching sales row is met first. flag1 records whether the current group found a
                // sales row for this dealer.
                bool flag = true; //用来判断是否要新增一行
                int qty = 0;
                int target_value = 0;
                int NoQty = 0;
                double per = 0.0;
                string perStr = string.Empty;
                for (int m = 0; m < carAllType.Rows.Count; m++)
                {
                    bool flag1 = false;
                    for (int n = 0; n < dlrTypeCarsaledtb.Rows.Count; n++)
                    {
                        if (dlrTypeCarsaledtb.Rows[n]["DLR_ID"].ToString() == dlrlist[d].ToString())
                        {
                            qty = int.Parse(dlrTypeCarsaledtb.Rows[n]["qty"].ToString());
                            target_value = int.Parse(dlrTypeCarsaledtb.Rows[n]["target_value"].ToString());
                            if (flag)
                            {
                                DataRow dr = dtAll.NewRow();
                                // The sequence number is the dealer's 1-based position in dlrlist,
                                // not a database value.
                                dr[0] = d + 1;
                                dr[1] = dlrTypeCarsaledtb.Rows[n]["CAR_BRAND_CN"].ToString();
                                dr[2] = dlrTypeCarsaledtb.Rows[n]["AREA_NAME"].ToString();
                                dr[3] = dlrTypeCarsaledtb.Rows[n]["BIG_AREA_NAME"].ToString();
                                dr[4] = dlrTypeCarsaledtb.Rows[n]["PROVINCE_NAME"].ToString();
                                dr[5] = dlrTypeCarsaledtb.Rows[n]["SMALL_AREA_NAME"].ToString();
                                dr[6] = dlrTypeCarsaledtb.Rows[n]["CITY_NAME"].ToString();
                                dr[7] = dlrTypeCarsaledtb.Rows[n]["DLR_SHORT_NAME"].ToString();
                                dtAll.Rows.Add(dr);

                                flag = false;
                            }
                            // A cell block is filled only when the sales row's group ID equals the
                            // header group's ID, compared as strings.
                            if (dlrTypeCarsaledtb.Rows[n]["CARTYPE_DIVIDE_ID"].ToString() == carAllType.Rows[m]["CARTYPE_DIVIDE_ID"].ToString())
                            {

                                if (!StringHelper.IsNullOrEmpty(dlrTypeCarsaledtb.Rows[n]["target_value"]))
                                {
                                    target_value = Convert.ToInt32(dlrTypeCarsaledtb.Rows[n]["target_value"].ToString());
                                }
                                else
                                { target_value = 0; }
                                if (!StringHelper.IsNullOrEmpty(dlrTypeCarsaledtb.Rows[n]["qty"]))
                                {
                                    qty = Convert.ToInt32(dlrTypeCarsaledtb.Rows[n]["qty"].ToString());
                                }
                                else
                                { qty = 0; }

                                // Achievement rate and shortfall: target 20, qty 15 gives 75 and a
                                // shortfall of 5. Target 0 with qty 3 gives 100 by rule, avoiding
                                // division by zero. Qty 25 against target 20 gives 125, and the
                                // negative shortfall of -5 is clamped to 0 below.
                                NoQty = target_value - qty;
                                if (target_value == 0)
                                {
                                    if (qty > 0)
                                    {
                                        per = 100;
                                    }
                                    else
                                    { per = 0; }
                                }
                                else
                                {
                                    per = Convert.ToDouble(qty) / Convert.ToDouble(target_value) * 100.00;
                                }
                                if (NoQty < 0) { NoQty = 0; }
                                // The rate is appended to "%" without formatting, so 2 of 3 prints
                                // with the double's full default precision.
                                perStr = per + "%";
                                dtAll.Rows[2 + d][m * 4 + 8] = target_value;
                                dtAll.Rows[2 + d][m * 4 + 9] = qty;
                                dtAll.Rows[2 + d][m * 4 + 10] = perStr;
                                dtAll.Rows[2 + d][m * 4 + 11] = NoQty;

                                flag1 = true;
                            }
                        }
                    }
                    //填充未找到的车型统计数据
                    if (!flag1)
                    {
                        target_value = 0;
                        qty = 0;
                        NoQty = target_value - qty;
                        if (target_value == 0)
                        {
                            if (qty > 0)
                            {
                                per = 100;
                            }
                            else
                            { per = 0; }
                        }
                        else
                        {
                            per = Convert.ToDouble(qty) / Convert.ToDouble(target_value) * 100.00;
                        }
                        if (NoQty < 0) { NoQty = 0; }
                        dtAll.Rows[2 + d][m * 4 + 8] = target_value;
                        dtAll.Rows[2 + d][m * 4 + 9] = qty;
                        dtAll.Rows[2 + d][m * 4 + 10] = per;
                        dtAll.Rows[2 + d][m * 4 + 11] = NoQty;
                    }
                }
            }

            return dtAll;
        }

        /// <summary>
        /// 查询车型批发达成率报表。
        /// 修改履历：
        /// 修改时间：2014-1-05
        /// 修改内容：新建
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QuerySaleingCarByDlr(IDictionary<string, string> dicParam)
        {
            DataTable carAllType = this.QueryAchieving(dicParam);
            SqlQueryParser paramv = new SqlQueryParser();
            // The model column combines name and bounds into "NAME(begin%-end%)", the same text
            // QuerySaleingCar uses in its headers. The totals below group by this combined text.
            paramv.Sql(@" SELECT BR.CAR_BRAND_CN,
        B.AREA_NAME,
        B.BIG_AREA_NAME,
        B.PROVINCE_NAME,
        B.SMALL_AREA_NAME,
        B.CITY_NAME,
        B.DLR_SHORT_NAME,
        D.CAR_TYPE_NAME || '(' || D.CARSALEING_BEGIN || '%-' ||
        D.CARSALEING_END || '%)' AS CAR_TYPE_NAME, ");
            // With CHECKTYPE '1', the achieved quantity is the plain sum of PUR_QTY. Any other
            // CHECKTYPE value weights each quantity by ASSESS_RATE, counting 1 when the rate is
            // null: 10 units at rate 0.5 count as 5. Without the key, the plain sum is used.
            if (dicParam.ContainsKey("CHECKTYPE"))
            {
                paramv.Sql("CHECKTYPE", @"DECODE(@CHECKTYPE,'1', SUM(NVL(A.PUR_QTY, 0)), SUM(NVL(A.PUR_QTY, 0)* NVL(C.ASSESS_RATE, 1)) ) AS 达成量, ");
            }
            else
            {
                paramv.Sql(@"SUM(NVL(A.PUR_QTY, 0)) AS 达成量,");
            }
            // The target is a correlated subquery per output row. MAX keeps a single value per
            // dealer and group, so several matching target rows are not added together.
            paramv.Sql(@" (SELECT MAX(NVL(E.TARGET_VALUE, 0))
           FROM CYVATRA.T_VE_BU_PUR_MONTH_TARGET E
           LEFT JOIN CYVATRA.T_VE_DB_TARGET_TYPE F
             ON E.TARGET_TYPE_ID = F.TARGET_TYPE_ID
            AND E.IS_ENABLE = '1'
            AND F.TARGET_TYPE_NAME = '提车目标'
          WHERE D.CARTYPE_DIVIDE_ID = E.CARTYPE_DIVIDE_ID
            AND E.DLR_ID = A.DLR_ID
            AND E.IS_ENABLE = '1'
            AND A.CAR_BRAND_CODE = E.CAR_BRAND_CODE
            AND F.CAR_BRAND_CODE = E.CAR_BRAND_CODE ");
            // The target month comes from BEGINDATE alone: a 'YYYY-MM-DD' value is reduced to
            // 'YYYYMM'. ENDDATE does not affect which month's target is read.
            paramv.Sql("BEGINDATE", @"  AND E.TARGET_MONTH =TO_CHAR(TO_DATE(@BEGINDATE, 'YYYY-MM-DD'),'YYYYMM') ");
            paramv.Sql(" ) AS 目标量");
            // The dealer organisation view B drives the query, and purchase rows A are LEFT JOINed
            // onto it. A itself is a derived table that may gain a UNION branch below.
            paramv.Sql(@" FROM CYVATRA.V_CYVATRA_DLR_ORG_VE B
   LEFT JOIN (SELECT DLR_ID,CAR_CONFIG_ID,PUR_QTY,CAR_BRAND_CODE, PUR_DATE
    FROM CYVATRA.T_VE_BU_PUR_FEAT_REPORT 
    WHERE 1=1 ");
            paramv.Sql("BEGINDATE", @"    AND   PUR_DATE >=TO_DATE(@BEGINDATE, 'YYYY-MM-DD')");
            // Adding one day and using < makes the end day inclusive even for times after
            // midnight.
            paramv.Sql("ENDDATE", @"     AND PUR_DATE < TO_DATE(@ENDDATE, 'YYYY-MM-DD')+1 ");
            paramv.Sql("CAR_BRAND_CODE", "AND CAR_BRAND_CODE=@CAR_BRAND_CODE");
            ///ver.4.4.0 统计零售定单 
            if (!dicParam.ContainsKey("HANDTYPE") || dicParam["HANDTYPE"] == "1")
            {
                paramv.Sql("");
            }
            else
            {
                // Other HANDTYPE values append pending order lines with status 400 or 600 and
                // assign types 0–2. Each is dated today via TRUNC(SYSDATE), so it passes the date
                // filters only when the range covers the current day.
                paramv.Sql(@" UNION ALL
       SELECT PD.DLR_ID,PD.CAR_CONFIG_ID,");
                // With HANDTYPE '2', only ASSIGN_TYPE '0' lines count, 1 each. With '3', every
                // line except ASSIGN_TYPE '2' counts. With any other value, every line counts as
                // 1.
                paramv.Sql("HANDTYPE", @"DECODE(@HANDTYPE,'2',DECODE(PD.ASSIGN_TYPE,'0',1,0),'3',DECODE(PD.ASSIGN_TYPE,'2',0,1),1 ) AS PUR_QTY,PD.CAR_BRAND_CODE,TRUNC(SYSDATE) AS PUR_DATE
            FROM VE.T_VE_BU_PUR_ORDER_D PD
            WHERE PD.PUR_STATUS IN ('400','600')
              AND PD.ASSIGN_TYPE IN ('0','1','2') ");
                paramv.Sql("CAR_BRAND_CODE", "AND PD.CAR_BRAND_CODE=@CAR_BRAND_CODE");
            }
            // Closes A and joins it by dealer. The date and brand conditions repeated in this ON
            // clause apply to both UNION branches.
            paramv.Sql(@" ) A
     ON A.DLR_ID = B.DLR_ID ");
            paramv.Sql("BEGINDATE", @"             AND   A.PUR_DATE >=TO_DATE(@BEGINDATE, 'YYYY-MM-DD')");
            paramv.Sql("ENDDATE", @"             AND A.PUR_DATE < TO_DATE(@ENDDATE, 'YYYY-MM-DD')+1 ");
            paramv.Sql("CAR_BRAND_CODE", "AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE");
            // Purchase rows map to model groups through configuration. Only type '0' groups of the
            // row's own brand match D.
            paramv.Sql(@" LEFT JOIN CYVATRA.T_VE_DB_VE_CARTYPE_DIVIDE_D C
     ON C.CAR_CONFIG_ID = A.CAR_CONFIG_ID
    AND C.IS_ENABLE = '1'           
   LEFT JOIN CYVATRA.T_VE_DB_VE_CARTYPE_DIVIDE D
     ON C.CARTYPE_DIVIDE_ID = D.CARTYPE_DIVIDE_ID
    AND D.CARTYPE_GROUP_TYPE = '0'
    AND D.CAR_BRAND_CODE = A.CAR_BRAND_CODE ");
            // The group-ID condition is inserted into D's ON clause here, and again into the WHERE
            // clause below.
            if (dicParam.ContainsKey("CARTYPE_DIVIDE_IDS") && dicParam["CARTYPE_DIVIDE_IDS"] != null && dicParam["CARTYPE_DIVIDE_IDS"].ToString() != "")
            {
                paramv.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CARTYPE_DIVIDE_IDS"], "D.CARTYPE_DIVIDE_ID", 600));
            }
            // WHERE 1 = 1 lets every following fragment start with AND.
            paramv.Sql(@"  LEFT JOIN CYVATRA.T_MDM_CAR_BRAND BR
     ON BR.CAR_BRAND_CODE = A.CAR_BRAND_CODE
  WHERE 1 = 1 ");
            // When these conditions are emitted, they test A's date in WHERE. A dealer with no
            // purchase row in range then has a null date and drops out, despite the LEFT JOIN from
            // B.
            paramv.Sql("BEGINDATE", @"    AND   PUR_DATE >=TO_DATE(@BEGINDATE, 'YYYY-MM-DD')");
            paramv.Sql("ENDDATE", @"     AND PUR_DATE < TO_DATE(@ENDDATE, 'YYYY-MM-DD')+1 ");
            paramv.Sql("CAR_BRAND_CODE", "AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE");
            if (dicParam.ContainsKey("CARTYPE_DIVIDE_IDS") && dicParam["CARTYPE_DIVIDE_IDS"] != null && dicParam["CARTYPE_DIVIDE_IDS"].ToString() != "")
            {
                paramv.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CARTYPE_DIVIDE_IDS"], "D.CARTYPE_DIVIDE_ID", 600));
            }

            // Dealer narrowing mirrors QuerySaleingCar, except that it filters the view's
            // B.DLR_ID.
            if (dicParam.ContainsKey("DLR_IDS") && dicParam["DLR_IDS"] != null && dicParam["DLR_IDS"].ToString() != "")
            {
                paramv.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_IDS"], "B.DLR_ID", 600));
            }
            else if (dicParam.ContainsKey("USER_ID") && dicParam["USER_ID"] != null && dicParam["USER_ID"].ToString() != "")
            {
                IDictionary<string, string> dicParam1 = new Dictionary<string, string>();
                dicParam1["USER_ID"] = dicParam["USER_ID"].ToString();
                DCommonRule comm = new DCommonRule();
                string dlrStr = comm.QueryUserDealer(dicParam1);
                paramv.Sql(StringHelper.GetQueryConditionUseOr(dlrStr, "B.DLR_ID", 600));
            }

            // Grouping yields one row per brand, dealer and model group. The organisation order
            // numbers are grouped so that they can appear in ORDER BY.
            paramv.Sql(@" GROUP BY 
           A.CAR_BRAND_CODE,
          B.ZONE_ORDER_NO,
          B.BIG_AREA_ORDER_NO,
          B.SMALL_AREA_ORDER_NO,
          B.PROVINCE_ORDER_NO,
          B.CITY_ORDER_NO,
          B.DLR_ORDER_NO,
           BR.CAR_BRAND_CN,
           B.AREA_NAME,
           B.BIG_AREA_NAME,
           B.PROVINCE_NAME,
           B.SMALL_AREA_NAME,
           B.CITY_NAME,
           B.DLR_SHORT_NAME,           
           D.CAR_TYPE_NAME,
           D.CARSALEING_BEGIN,
           D.CARSALEING_END,
           D.CARTYPE_DIVIDE_ID,
           A.DLR_ID
           ORDER BY A.CAR_BRAND_CODE,
          B.ZONE_ORDER_NO,
          B.BIG_AREA_ORDER_NO,
          B.SMALL_AREA_ORDER_NO,
          B.PROVINCE_ORDER_NO,
          B.CITY_ORDER_NO,
          B.DLR_ORDER_NO
");
            // Two columns are added after the query: the rate as a string column, and the
            // shortfall as int.
            DataTable dt = paramv.Query(dicParam, null);
            dt.Columns.Add("达成率");
            dt.Columns.Add("缺口量", typeof(int));
            int qty = 0;
            int target_value = 0;
            int NoQty = 0;
            double per = 0.0;
            string perStr = string.Empty;
            //合计对应车型发送量
            DataTable dtCarType = dt.DefaultView.ToTable(true, new string[] { "CAR_TYPE_NAME" });
            DataRow[] drArr = null;
            for (int i = 0; i < dtCarType.Rows.Count; i++)
            {
                DataRow dr = dt.NewRow();
                dr["CAR_BRAND_CN"] = "总计";
                dr["AREA_NAME"] = "总计";
                dr["BIG_AREA_NAME"] = "总计";
                dr["PROVINCE_NAME"] = "总计";
                dr["SMALL_AREA_NAME"] = "总计";
                dr["CITY_NAME"] = "总计";
                dr["DLR_SHORT_NAME"] = "总计";
                dr["CAR_TYPE_NAME"] = dtCarType.Rows[i]["CAR_TYPE_NAME"].ToString();
                // Apostrophes are doubled so that a model name containing one does not break the
                // filter expression.
                drArr = dt.Select(" CAR_TYPE_NAME = '" + dtCarType.Rows[i]["CAR_TYPE_NAME"].ToString().Replace("'", "''") + "'");
                decimal iQty = 0;
                int iTarget = 0;
                for (int a = 0; a < drArr.Length; a++)
                {
                    // Achieved quantity is summed as decimal because CHECKTYPE weighting can
                    // produce fractions. Targets are summed as int.
                    iQty += StringHelper.IsNullOrEmpty(drArr[a]["达成量"]) ? 0 : Convert.ToDecimal(drArr[a]["达成量"].ToString());
                    iTarget += StringHelper.IsNullOrEmpty(drArr[a]["目标量"]) ? 0 : Convert.ToInt32(drArr[a]["目标量"].ToString());
                }
                dr["达成量"] = iQty;
                dr["目标量"] = iTarget;
                dt.Rows.Add(dr);
            }

            //替换达成率，缺口量
            for (int j = 0; j < dt.Rows.Count; j++)
            {
                if (!StringHelper.IsNullOrEmpty(dt.Rows[j]["目标量"]))
                {
                    target_value = Convert.ToInt32(dt.Rows[j]["目标量"].ToString());
                }
                else
                { target_value = 0; }
                if (!StringHelper.IsNullOrEmpty(dt.Rows[j]["达成量"]))
                {
                    // The decimal quantity is rounded to an int before the arithmetic: 12.4
                    // becomes 12, and Convert rounds exact halves to even.
                    qty = Convert.ToInt32(Convert.ToDecimal(dt.Rows[j]["达成量"].ToString()));
                }
                else
                { qty = 0; }

                NoQty = target_value - qty;
                if (target_value == 0)
                {
                    if (qty > 0)
                    {
                        per = 100;
                    }
                    else
                    { per = 0; }
                }
                else
                {
                    per = Convert.ToDouble(qty) / Convert.ToDouble(target_value) * 100.00;
                }
                if (NoQty < 0) { NoQty = 0; }
                // "###" rounds the rate to a whole number: 20 achieved against 30 target gives
                // 66.67, written as "67%".
                perStr = per.ToString("###") + "%";
                dt.Rows[j]["达成率"] = perStr;
                dt.Rows[j]["缺口量"] = NoQty;
            }
            return dt;
        }

        /// <summary>
        /// 保存车型划达成量筛选数据（车型批发达成率）。
        /// 修改履历：
        /// 修改时间：2014-1-5
        /// 修改内容：新建
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> SaveCarSaledData(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            IDictionary<string, object> resultDic = new Dictionary<string, object>();
            // The group ID must be present and non-empty. The begin and end keys must exist, but
            // empty values are replaced by "0" in the caller's own dictionary.
            if (!dicParam.ContainsKey("CARTYPE_DIVIDE_ID") || string.IsNullOrEmpty(dicParam["CARTYPE_DIVIDE_ID"]))
            {
                throw new DataAccessException("方法:VELTALIX.E3S.DataAccess.VE.Report.DCarSaledReport.SaveCarSaledData,达率率车型组ID不能为空！");
            }
            if (!dicParam.ContainsKey("CARSALEING_END"))
            {
                throw new DataAccessException("方法:VELTALIX.E3S.DataAccess.VE.Report.DCarSaledReport.SaveCarSaledData,结束筛选不能为空！");
            }
            if (string.IsNullOrEmpty(dicParam["CARSALEING_END"]))
            {
                dicParam["CARSALEING_END"] = "0";
            }
            if (!dicParam.ContainsKey("CARSALEING_BEGIN"))
            {
                throw new DataAccessException("方法:VELTALIX.E3S.DataAccess.VE.Report.DCarSaledReport.SaveCarSaledData,开始筛选不能为空！");
            }
            if (string.IsNullOrEmpty(dicParam["CARSALEING_BEGIN"]))
            {
                dicParam["CARSALEING_BEGIN"] = "0";
            }
            // The update matches only a type '0' group with the given brand and ID, and records
            // USER_ID as the modifier. The trailing names list the parameters bound from dicParam.
            int result = SqlQueryParser.Update(@"UPDATE T_VE_DB_VE_CARTYPE_DIVIDE A
                 SET A.CARSALEING_END = @CARSALEING_END, A.CARSALEING_BEGIN = @CARSALEING_BEGIN,A.MODIFIER=@USER_ID
               WHERE A.CARTYPE_GROUP_TYPE = '0' AND a.CAR_BRAND_CODE=@CAR_BRAND_CODE AND A.CARTYPE_DIVIDE_ID = @CARTYPE_DIVIDE_ID", dicParam,
                  tran, "CARSALEING_END", "CARSALEING_BEGIN", "USER_ID","CAR_BRAND_CODE", "CARTYPE_DIVIDE_ID");
            // Zero affected rows, whether from an unknown ID or a brand that does not match, is
            // reported as a concurrency failure, which stops the save.
            if (!(result > 0))
            {
                throw new ConcurrencyException();
            }
            // The result carries a "1" flag and a success message for the caller.
            resultDic[MessageType.消息返回标记] = "1";
            resultDic[MessageType.用户提醒信息] = "保存成功！";

            return resultDic;
        }

    }
}
