/*
 * Builds two Oracle report queries that compare delivered vehicles against monthly delivery
 * targets, runs them, and adds an achievement-rate column and a shortfall column to every returned
 * row. Each method builds a statement on its own SqlQueryParser by appending SQL fragments in call
 * order, some paired with a parameter key such as BEGINDATE, and then passes the same dictionary
 * to Query. Dealer rows come from the organisation view B, left-joined to delivery rows A, car
 * type divisions C and D, and brands BR. QueryCarSaledData reports per dealer and car type;
 * QueryAreaCarSaledData wraps the same query and sums it per area.
 */
using System;
using System.Collections.Generic;
using System.Data;

using EVRILIO.DataAccess.Vehicle.BaseData;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Report
{
     /// <summary>
     /// Has no fields, so each call builds its statement on its own parser instance.
     /// </summary>
     public  class DCarSaledReport
    {
        /// <summary>
        /// 查询经销商交车达成情况
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryCarSaledData(IDictionary<string, string> dicParam)
        {
            // Fragments are appended in call order, so reordering the Sql calls below reorders the
            // generated statement.
            SqlQueryParser codeParse = new SqlQueryParser();
            // The car type label joins the name with the sales range bounds, for example name X
            // with 10 and 20 gives X(10%-20%).
            codeParse.Sql(@"SELECT BR.CAR_BRAND_CN,
       B.AREA_NAME,
       B.BIG_AREA_NAME,
       B.PROVINCE_NAME,
       B.SMALL_AREA_NAME,
       B.CITY_NAME,
       B.DLR_CODE,
       B.DLR_SHORT_NAME,
       D.CAR_TYPE_NAME || '(' || D.CARSALEING_BEGIN || '%-' ||
       D.CARSALEING_END || '%)' AS CAR_TYPE_NAME,     
       ");
            if (dicParam.ContainsKey("CHECKTYPE"))
            {
                // With CHECKTYPE equal to '1' the achieved count is the plain sum of DELIVERY_QTY;
                // any other value weights each quantity by ASSESS_RATE, with 1 used when the rate
                // is null, so the result can be fractional.
                codeParse.Sql("CHECKTYPE", "DECODE(@CHECKTYPE,'1', SUM(NVL(A.DELIVERY_QTY, 0)), SUM(NVL(A.DELIVERY_QTY, 0)* NVL(C.ASSESS_RATE, 1)) ) AS 达成量, ");
            }
            else
            {
                // Without a CHECKTYPE key the achieved count is the unweighted sum.
                codeParse.Sql("SUM(NVL(A.DELIVERY_QTY, 0)) AS 达成量,");
            }

            // Correlated subquery takes the largest enabled target for the row's dealer, car type
            // division and brand, limited to the month of BEGINDATE by the next fragment. The
            // condition on F.CAR_BRAND_CODE sits in WHERE, so a target row only counts when a type
            // row named 交车目标 matched in the join.
            codeParse.Sql(@" (SELECT MAX(NVL(E.TARGET_VALUE, 0))
          FROM CYVATRA.T_VE_BU_PUR_MONTH_TARGET E
          LEFT JOIN CYVATRA.T_VE_DB_TARGET_TYPE F
            ON E.TARGET_TYPE_ID = F.TARGET_TYPE_ID
           AND E.IS_ENABLE = '1'
           AND F.TARGET_TYPE_NAME = '交车目标'
         WHERE D.CARTYPE_DIVIDE_ID = E.CARTYPE_DIVIDE_ID
           AND E.DLR_ID = A.DLR_ID
           AND E.IS_ENABLE = '1'
           AND A.CAR_BRAND_CODE = E.CAR_BRAND_CODE
           AND F.CAR_BRAND_CODE = E.CAR_BRAND_CODE ");
            //年月
            codeParse.Sql("BEGINDATE", "  AND E.TARGET_MONTH =TO_CHAR(TO_DATE(@BEGINDATE, 'YYYY-MM-DD'),'YYYYMM') ");
            codeParse.Sql(@" ) AS 目标量");
            // B drives the query, so a dealer with no delivery rows still yields a row whose A, C
            // and D columns are null.
            codeParse.Sql(@"            
  FROM CYVATRA.V_CYVATRA_DLR_ORG_VE B
  LEFT JOIN VE.V_VE_BU_DELIVER_FEAT_REPORT A
    ON A.DLR_ID = B.DLR_ID ");
            //开始日期
            codeParse.Sql("BEGINDATE", "    AND   A.DELIVERY_DATE >=TO_DATE(@BEGINDATE, 'YYYY-MM-DD')");
            //结束日期
            codeParse.Sql("ENDDATE", "     AND A.DELIVERY_DATE < TO_DATE(@ENDDATE, 'YYYY-MM-DD')+1 ");
            //厂牌代码
            codeParse.Sql("CAR_BRAND_CODE", "AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE");

            //车型大类
            codeParse.Sql(@" LEFT JOIN CYVATRA.T_VE_DB_VE_CARTYPE_DIVIDE_D C
    ON C.CAR_CONFIG_ID = A.CAR_CONFIG_ID
   AND C.IS_ENABLE = '1'
  LEFT JOIN CYVATRA.T_VE_DB_VE_CARTYPE_DIVIDE D
    ON C.CARTYPE_DIVIDE_ID = D.CARTYPE_DIVIDE_ID
   AND D.CARTYPE_GROUP_TYPE = '0'
   AND D.CAR_BRAND_CODE = A.CAR_BRAND_CODE ");
            //车型大类
            if (dicParam.ContainsKey("CARTYPE_DIVIDE_IDS") && dicParam["CARTYPE_DIVIDE_IDS"] != null && dicParam["CARTYPE_DIVIDE_IDS"].ToString() != "")
            {
                // The car type ids are appended to the D join here and again after WHERE below.
                codeParse.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CARTYPE_DIVIDE_IDS"], "D.CARTYPE_DIVIDE_ID", 600));
            }

            // WHERE 1 = 1 lets every following fragment start with AND. A row with no matching A
            // fails the date and brand conditions repeated below, so such dealers drop out when
            // those fragments are present.
            codeParse.Sql(@" LEFT JOIN CYVATRA.T_MDM_CAR_BRAND BR
    ON BR.CAR_BRAND_CODE = A.CAR_BRAND_CODE
 WHERE 1 = 1  ");
            //开始日期
            codeParse.Sql("BEGINDATE", "    AND   A.DELIVERY_DATE >=TO_DATE(@BEGINDATE, 'YYYY-MM-DD')");
            //结束日期
            codeParse.Sql("ENDDATE", "     AND A.DELIVERY_DATE < TO_DATE(@ENDDATE, 'YYYY-MM-DD')+1 ");
            //厂牌代码
            codeParse.Sql("CAR_BRAND_CODE", "AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE");
            //车型大类
            if (dicParam.ContainsKey("CARTYPE_DIVIDE_IDS") && dicParam["CARTYPE_DIVIDE_IDS"] != null && dicParam["CARTYPE_DIVIDE_IDS"].ToString() != "")
            {
                codeParse.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CARTYPE_DIVIDE_IDS"], "D.CARTYPE_DIVIDE_ID", 600));
            }
            //经销商ID
            if (dicParam.ContainsKey("DLR_IDS") && dicParam["DLR_IDS"] != null && dicParam["DLR_IDS"].ToString() != "")
            {
                // An explicit DLR_IDS list takes precedence; USER_ID is consulted only when it is
                // absent or empty.
                codeParse.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_IDS"], "B.DLR_ID", 600));
            }
            else if (dicParam.ContainsKey("USER_ID") && dicParam["USER_ID"] != null && dicParam["USER_ID"].ToString() != "")
            {
                // Only USER_ID is passed to the lookup; the dealer id string it returns becomes
                // the B.DLR_ID condition.
                IDictionary<string, string> dicParamUser = new Dictionary<string, string>();
                dicParamUser["USER_ID"] = dicParam["USER_ID"].ToString();
                DCommonRule rule = new DCommonRule();
                string dlrIds = rule.QueryUserDealer(dicParamUser);
                codeParse.Sql(StringHelper.GetQueryConditionUseOr(dlrIds, "B.DLR_ID", 600));
            }
            // A.DLR_ID and D.CARTYPE_DIVIDE_ID are grouped because the target subquery refers to
            // them, and the ORDER_NO columns are grouped so that ORDER BY can sort by them.
            codeParse.Sql(@"  
 GROUP BY A.CAR_BRAND_CODE,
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
           B.DLR_CODE,      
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
          B.DLR_ORDER_NO");

            // Columns added by name only are string-typed, so 缺口量 holds its number as text.
            DataTable table = codeParse.Query(dicParam);
            table.Columns.Add("达成率");
            table.Columns.Add("缺口量");
            int reachCount = 0;
            int targetCount = 0;
            int gapCount =  0;
            string result = string.Empty;
            double r = 0;

            for (int i = 0; i < table.Rows.Count; i++)
            {
                // 目标量 is parsed from its string form and treated as 0 when null or empty.
                if (!StringHelper.IsNullOrEmpty(table.Rows[i]["目标量"]))
                {
                    targetCount = Convert.ToInt32(table.Rows[i]["目标量"].ToString());
                }
                else
                {
                    targetCount = 0;
                }
                if (! StringHelper.IsNullOrEmpty(table.Rows[i]["达成量"]))
                {
                    // Going through decimal lets a weighted, fractional sum convert;
                    // Convert.ToInt32 rounds to the nearest integer with ties to even, so 7.5
                    // becomes 8 and 6.5 becomes 6.
                    reachCount = Convert.ToInt32(Convert.ToDecimal(table.Rows[i]["达成量"]));
                }
                else
                {
                    reachCount = 0;
                }
                // For example a target of 10 and 7 achieved gives a shortfall of 3 and a rate of
                // 70%.
                gapCount = targetCount - reachCount;

                // A zero target avoids division by zero: any delivery counts as 100%, none as 0%.
                if (targetCount == 0)
                {
                    if (reachCount > 0)
                    {
                        r = 100;
                    }
                    else
                    {
                        r = 0;
                    }
                }
                else
                {
                    // The rate is not capped, so 12 delivered against 10 gives 120.
                    r = Convert.ToDouble(reachCount) / Convert.ToDouble(targetCount) * 100;
                }
                // Overachievement is shown as no shortfall; in the 12 of 10 case the gap of -2
                // becomes 0.
                if (gapCount < 0)
                {
                    gapCount = 0;
                }
                // The rate is not rounded, so 2 of 3 yields all the decimal digits double.ToString
                // produces.
                result = r.ToString() + "%";
                table.Rows[i]["达成率"] = result;
                table.Rows[i]["缺口量"] = gapCount;
            }
            
            return table;
        }

        /// <summary>
        /// 查询大区交车达成情况
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryAreaCarSaledData(IDictionary<string, string> dicParam)
        {
            // Runs the per-dealer query as inner view HH and sums it per brand, area, big area and
            // car type label, so values from all dealers in an area are added together.
            SqlQueryParser codeParse = new SqlQueryParser();
            // NVL inside the outer SUM turns dealers with no target or no delivery into 0 instead
            // of leaving them out.
            codeParse.Sql(@"SELECT HH.CAR_BRAND_CN,
       HH.AREA_NAME,
       HH.BIG_AREA_NAME,
       HH.CAR_TYPE_NAME,
       SUM(NVL(HH.达成量,0)) 达成量,
       SUM(NVL(HH.目标量,0)) 目标量
       FROM (
        SELECT A.CAR_BRAND_CODE,
          B.ZONE_ORDER_NO,
          B.BIG_AREA_ORDER_NO,
         BR.CAR_BRAND_CN,
       B.AREA_NAME,
       B.BIG_AREA_NAME,
       B.PROVINCE_NAME,
       B.SMALL_AREA_NAME,
       B.CITY_NAME,
       B.DLR_SHORT_NAME,
       D.CAR_TYPE_NAME || '(' || D.CARSALEING_BEGIN || '%-' ||
       D.CARSALEING_END || '%)' AS CAR_TYPE_NAME,     
       ");
            if (dicParam.ContainsKey("CHECKTYPE"))
            {
                // Same achieved-count choice as in QueryCarSaledData, applied per dealer before
                // the outer sum.
                codeParse.Sql("CHECKTYPE", "DECODE(@CHECKTYPE,'1', SUM(NVL(A.DELIVERY_QTY, 0)), SUM(NVL(A.DELIVERY_QTY, 0)* NVL(C.ASSESS_RATE, 1)) ) AS 达成量, ");
            }
            else
            {
                codeParse.Sql("SUM(NVL(A.DELIVERY_QTY, 0)) AS 达成量,");
            }

            // The target is still looked up per dealer and car type inside HH, so an area target
            // is the sum of the dealers' maximum targets.
            codeParse.Sql(@" (SELECT MAX(NVL(E.TARGET_VALUE, 0))
          FROM CYVATRA.T_VE_BU_PUR_MONTH_TARGET E
          LEFT JOIN CYVATRA.T_VE_DB_TARGET_TYPE F
            ON E.TARGET_TYPE_ID = F.TARGET_TYPE_ID
           AND E.IS_ENABLE = '1'
           AND F.TARGET_TYPE_NAME = '交车目标'
         WHERE D.CARTYPE_DIVIDE_ID = E.CARTYPE_DIVIDE_ID
           AND E.DLR_ID = A.DLR_ID
           AND E.IS_ENABLE = '1'
           AND A.CAR_BRAND_CODE = E.CAR_BRAND_CODE
           AND F.CAR_BRAND_CODE = E.CAR_BRAND_CODE ");
            //年月
            codeParse.Sql("BEGINDATE", "  AND E.TARGET_MONTH =TO_CHAR(TO_DATE(@BEGINDATE, 'YYYY-MM-DD'),'YYYYMM') ");
            codeParse.Sql(@" ) AS 目标量");
            codeParse.Sql(@"            
 FROM CYVATRA.V_CYVATRA_DLR_ORG_VE B
  LEFT JOIN VE.V_VE_BU_DELIVER_FEAT_REPORT A
    ON A.DLR_ID = B.DLR_ID ");
            //开始日期
            codeParse.Sql("BEGINDATE", "    AND   A.DELIVERY_DATE >=TO_DATE(@BEGINDATE, 'YYYY-MM-DD')");
            //结束日期
            codeParse.Sql("ENDDATE", "     AND A.DELIVERY_DATE < TO_DATE(@ENDDATE, 'YYYY-MM-DD')+1 ");
            //厂牌代码
            codeParse.Sql("CAR_BRAND_CODE", "AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE");

            //车型大类
            codeParse.Sql(@" LEFT JOIN CYVATRA.T_VE_DB_VE_CARTYPE_DIVIDE_D C
    ON C.CAR_CONFIG_ID = A.CAR_CONFIG_ID
   AND C.IS_ENABLE = '1'
  LEFT JOIN CYVATRA.T_VE_DB_VE_CARTYPE_DIVIDE D
    ON C.CARTYPE_DIVIDE_ID = D.CARTYPE_DIVIDE_ID
   AND D.CARTYPE_GROUP_TYPE = '0'
   AND D.CAR_BRAND_CODE = A.CAR_BRAND_CODE ");
            //车型大类
            if (dicParam.ContainsKey("CARTYPE_DIVIDE_IDS") && dicParam["CARTYPE_DIVIDE_IDS"] != null && dicParam["CARTYPE_DIVIDE_IDS"].ToString() != "")
            {
                // As in the per-dealer query, the car type ids filter the D join and the WHERE
                // clause.
                codeParse.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CARTYPE_DIVIDE_IDS"], "D.CARTYPE_DIVIDE_ID", 600));
            }

            codeParse.Sql(@" LEFT JOIN CYVATRA.T_MDM_CAR_BRAND BR
    ON BR.CAR_BRAND_CODE = A.CAR_BRAND_CODE
 WHERE 1 = 1  ");
            //开始日期
            codeParse.Sql("BEGINDATE", "    AND   A.DELIVERY_DATE >=TO_DATE(@BEGINDATE, 'YYYY-MM-DD')");
            //结束日期
            codeParse.Sql("ENDDATE", "     AND A.DELIVERY_DATE < TO_DATE(@ENDDATE, 'YYYY-MM-DD')+1 ");
            //厂牌代码
            codeParse.Sql("CAR_BRAND_CODE", "AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE");
            //车型大类
            if (dicParam.ContainsKey("CARTYPE_DIVIDE_IDS") && dicParam["CARTYPE_DIVIDE_IDS"] != null && dicParam["CARTYPE_DIVIDE_IDS"].ToString() != "")
            {
                codeParse.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CARTYPE_DIVIDE_IDS"], "D.CARTYPE_DIVIDE_ID", 600));
            }
            //经销商ID
            if (dicParam.ContainsKey("DLR_IDS") && dicParam["DLR_IDS"] != null && dicParam["DLR_IDS"].ToString() != "")
            {
                // Dealer filtering happens inside HH, so the area totals only cover the selected
                // or user-visible dealers.
                codeParse.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_IDS"], "B.DLR_ID", 600));
            }
            else if (dicParam.ContainsKey("USER_ID") && dicParam["USER_ID"] != null && dicParam["USER_ID"].ToString() != "")
            {
                IDictionary<string, string> dicParamUser = new Dictionary<string, string>();
                dicParamUser["USER_ID"] = dicParam["USER_ID"].ToString();
                DCommonRule rule = new DCommonRule();
                string dlrIds = rule.QueryUserDealer(dicParamUser);
                codeParse.Sql(StringHelper.GetQueryConditionUseOr(dlrIds, "B.DLR_ID", 600));
            }
            // The inner GROUP BY keeps one row per dealer and car type division; the outer one
            // regroups by the label, so divisions sharing a name and range within one area are
            // merged.
            codeParse.Sql(@"  
 GROUP BY A.CAR_BRAND_CODE,
          B.ZONE_ORDER_NO,
          B.BIG_AREA_ORDER_NO,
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
          A.DLR_ID)  HH
  GROUP BY HH.CAR_BRAND_CODE,
          HH.ZONE_ORDER_NO,
          HH.BIG_AREA_ORDER_NO,
        HH.CAR_BRAND_CN,
       HH.AREA_NAME,
       HH.BIG_AREA_NAME,
       HH.CAR_TYPE_NAME
 ORDER BY HH.CAR_BRAND_CODE,
          HH.ZONE_ORDER_NO,
          HH.BIG_AREA_ORDER_NO");

            // Rows already carry summed 达成量 and 目标量, so the loop below applies the same rate and
            // shortfall rules at area level.
            DataTable table = codeParse.Query(dicParam);
            table.Columns.Add("达成率");
            table.Columns.Add("缺口量");
            int reachCount = 0;
            int targetCount = 0;
            int gapCount = 0;
            string result = string.Empty;
            double r = 0;

            for (int i = 0; i < table.Rows.Count; i++)
            {
                if (!StringHelper.IsNullOrEmpty(table.Rows[i]["目标量"]))
                {
                    targetCount = Convert.ToInt32(table.Rows[i]["目标量"].ToString());
                }
                else
                {
                    targetCount = 0;
                }
                if (!StringHelper.IsNullOrEmpty(table.Rows[i]["达成量"]))
                {
                    // Rounding is applied to the area total, not to each dealer, so 2.5 plus 2.5
                    // becomes 5 here.
                    reachCount = Convert.ToInt32(Convert.ToDecimal(table.Rows[i]["达成量"]));
                }
                else
                {
                    reachCount = 0;
                }
                gapCount = targetCount - reachCount;

                // An area with no targets but some deliveries reports 100%, as in the per-dealer
                // report.
                if (targetCount == 0)
                {
                    if (reachCount > 0)
                    {
                        r = 100;
                    }
                    else
                    {
                        r = 0;
                    }
                }
                else
                {
                    r = Convert.ToDouble(reachCount) / Convert.ToDouble(targetCount) * 100;
                }
                if (gapCount < 0)
                {
                    gapCount = 0;
                }
                // Stored as text with a trailing percent sign, unrounded.
                result = r.ToString() + "%";
                table.Rows[i]["达成率"] = result;
                table.Rows[i]["缺口量"] = gapCount;
            }

            return table;
        }
    }
}
