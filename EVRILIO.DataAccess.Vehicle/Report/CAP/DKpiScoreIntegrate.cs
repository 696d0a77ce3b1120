/*
 * Computes a showroom KPI scorecard with one Oracle query. QueryKpiScoreIntegrate assembles the
 * query fragment by fragment with SqlQueryParser and runs it once against the values in dicparam.
 * Each row carries eight raw counts, five percentage rates (a zero divisor gives 0) and five
 * capped sub-scores: the target rate is scored against 100 for up to 14, the test-drive rate
 * against 40 for up to 6, the two order conversion rates against 25 and 9 for up to 6 each, and
 * the retained-customer delivery share against 10 for up to 8. The caps add to 40, the highest
 * 得分合计 a row can reach. Each call builds a new parser, so no state carries over between calls.
 */
#region

using System.Collections.Generic;
using System.Data;
using EVRILIO.Tools;

#endregion

namespace EVRILIO.DataAccess.Vehicle.Report.CAP
{
    /// <summary>
    /// Builds the showroom KPI score report for one car brand over a month range: one national row,
    /// then one row per big area, then one row per dealer.
    /// </summary>
    public class DKpiScoreIntegrate
    {
        /// <summary>
        /// Reads START_DATE, END_DATE, CAR_BRAND_CODE and optionally DLR_ID from dicparam, which
        /// must not be null. Returns a dictionary whose "DT" entry holds the report table.
        /// </summary>
        public IDictionary<string, object> QueryKpiScoreIntegrate(IDictionary<string, object> dicparam)
        {
            // The result holds a single "DT" entry, set by whichever branch runs below.
            IDictionary<string, object> result = new Dictionary<string, object>();
            // All rows share one column layout, but their sub-scores are rounded differently.
            // National and area rows keep one decimal. Dealer rows round the rate to two decimals
            // and then round the score to a whole number. For example, 45 new customers against a
            // target of 50 gives a rate of 90. The national score is then 90/100*14 = 12.6, while
            // a dealer with the same figures gets ROUND(12.6) = 13. A dealer test-drive rate of 50
            // gives 50/40*6 = 7.5, which rounds to 8 and is then capped to 6.
            DataTable dt = null;
            // A missing DLR_ID key or an empty value selects the unfiltered branch, which lists
            // every dealer with KPI rows in the range. Only a non-empty value limits the dealer
            // rows. The national and area rows stay unfiltered in both branches.
            if (dicparam.ContainsKey("DLR_ID") && (dicparam["DLR_ID"].ToString() != ""))
            {
                // Filtered branch. Its text matches the else branch except for the DLR_ID
                // condition in the dealer subquery, so any edit to the scoring expressions must be
                // made in both branches.
                var sqlhelp = new SqlQueryParser();
                // National row. The three name columns all carry the same literal so the row lines
                // up with the area and dealer rows in the UNION ALL. Oracle takes the result
                // column names from this first SELECT, so callers read NAME, NAME1, NAME2 and
                // these aliases for every row.
                sqlhelp.Sql(@"select '全国' NAME,
       '全国' NAME1,
       '全国' NAME2,
       sum(target_value) 展厅新增意向客户目标,
       sum(ADD_NEW_CUSTOMER_NUM) 展厅新增意向客户数,
       sum(TEST_DRIVE_CAR_NUM) 展厅试乘试驾批次,
       sum(ADD_INTENT_ORDER_NUM) 展厅新增意向客户产生订单,
       sum(ADD_INTENT_CUSTOMER_NUM) 展厅留存意向客户数,
       sum(LEAVE_INTENT_ORDER_NUM) 展厅留存意向客户产生订单,
       sum(DELIVERY_QTY) 交车总数,
       sum(RETAIN_SALE_CAR_NUM) 保有客户渠道产生的交车,
       DECODE(sum(target_value),
              0,
              0,
              ROUND((sum(ADD_NEW_CUSTOMER_NUM) / sum(target_value)) * 100, 1)) 展厅新增意向客户数目标达成率0,
       DECODE(sum(ADD_NEW_CUSTOMER_NUM),
              0,
              0,
              ROUND((sum(TEST_DRIVE_CAR_NUM) / sum(ADD_NEW_CUSTOMER_NUM)) * 100,
                    1)) 展厅试驾比率0,
       DECODE(sum(ADD_NEW_CUSTOMER_NUM),
              0,
              0,
              ROUND((sum(ADD_INTENT_ORDER_NUM) / sum(ADD_NEW_CUSTOMER_NUM)) * 100,
                    1)) 展厅新增意向客户订单转化率,
       DECODE(sum(ADD_INTENT_CUSTOMER_NUM),
              0,
              0,
              ROUND((sum(LEAVE_INTENT_ORDER_NUM) /
                    sum(ADD_INTENT_CUSTOMER_NUM)) * 100,
                    1)) 展厅留存意向客户订单转化率,
       DECODE(sum(DELIVERY_QTY),
              0,
              0,
              ROUND((sum(RETAIN_SALE_CAR_NUM) / sum(DELIVERY_QTY)) * 100, 1)) 保有客户交车结构比0,
       (case
         when round(DECODE(sum(target_value),
                           0,
                           0,
                           ROUND((sum(ADD_NEW_CUSTOMER_NUM) /
                                 sum(target_value)) * 100,
                                 1)) / 100.0000 * 14.0000,
                    1) > 14 then
          14.0
         else
          round(DECODE(sum(target_value),
                       0,
                       0,
                       ROUND((sum(ADD_NEW_CUSTOMER_NUM) / sum(target_value)) * 100,
                             1)) / 100.0000 * 14.0000,
                1)
       end) 展厅新增意向客户数目标达成率1,
       (case
         when round(DECODE(sum(ADD_NEW_CUSTOMER_NUM),
                           0,
                           0,
                           ROUND((sum(TEST_DRIVE_CAR_NUM) /
                                 sum(ADD_NEW_CUSTOMER_NUM)) * 100,
                                 1)) / 40 * 6.0000,
                    1) > 6 then
          6
         else
          round(DECODE(sum(ADD_NEW_CUSTOMER_NUM),
                       0,
                       0,
                       ROUND((sum(TEST_DRIVE_CAR_NUM) /
                             sum(ADD_NEW_CUSTOMER_NUM)) * 100,
                             1)) / 40 * 6.0000,
                1)
       end) 展厅试驾比率1,
       (case
         when round(DECODE(sum(ADD_NEW_CUSTOMER_NUM),
                           0,
                           0,
                           ROUND((sum(ADD_INTENT_ORDER_NUM) /
                                 sum(ADD_NEW_CUSTOMER_NUM)) * 100,
                                 1)) / 25 * 6.0000,
                    1) > 6 then
          6
         else
          round(DECODE(sum(ADD_NEW_CUSTOMER_NUM),
                       0,
                       0,
                       ROUND((sum(ADD_INTENT_ORDER_NUM) /
                             sum(ADD_NEW_CUSTOMER_NUM)) * 100,
                             1)) / 25 * 6.0000,
                1)
       end) 新增意向客户订单转化率,
       (case
         when round(DECODE(sum(ADD_INTENT_CUSTOMER_NUM),
                           0,
                           0,
                           ROUND((sum(LEAVE_INTENT_ORDER_NUM) /
                                 sum(ADD_INTENT_CUSTOMER_NUM)) * 100,
                                 1)) / 9 * 6.0000,
                    1) > 6 then
          6
         else
          round(DECODE(sum(ADD_INTENT_CUSTOMER_NUM),
                       0,
                       0,
                       ROUND((sum(LEAVE_INTENT_ORDER_NUM) /
                             sum(ADD_INTENT_CUSTOMER_NUM)) * 100,
                             1)) / 9 * 6.0000,
                1)
       end) 留存意向客户订单转化率,
       (case
         when round(DECODE(sum(DELIVERY_QTY),
                           0,
                           0,
                           ROUND((sum(RETAIN_SALE_CAR_NUM) /
                                 sum(DELIVERY_QTY)) * 100,
                                 1)) / 10 * 8.0000,
                    1) > 8 then
          8
         else
          round(DECODE(sum(DELIVERY_QTY),
                       0,
                       0,
                       ROUND((sum(RETAIN_SALE_CAR_NUM) / sum(DELIVERY_QTY)) * 100,
                             1)) / 10 * 8.0000,
                1)
       end) 保有客户交车结构比1,
       
       ((case
         when round(DECODE(sum(target_value),
                           0,
                           0,
                           ROUND((sum(ADD_NEW_CUSTOMER_NUM) /
                                 sum(target_value)) * 100,
                                 1)) / 100.0000 * 14.0000,
                    1) > 14 then
          14.0
         else
          round(DECODE(sum(target_value),
                       0,
                       0,
                       ROUND((sum(ADD_NEW_CUSTOMER_NUM) / sum(target_value)) * 100,
                             1)) / 100.0000 * 14.0000,
                1)
       end) + (case
         when round(DECODE(sum(ADD_NEW_CUSTOMER_NUM),
                           0,
                           0,
                           ROUND((sum(TEST_DRIVE_CAR_NUM) /
                                 sum(ADD_NEW_CUSTOMER_NUM)) * 100,
                                 1)) / 40 * 6.0000,
                    1) > 6 then
          6
         else
          round(DECODE(sum(ADD_NEW_CUSTOMER_NUM),
                       0,
                       0,
                       ROUND((sum(TEST_DRIVE_CAR_NUM) /
                             sum(ADD_NEW_CUSTOMER_NUM)) * 100,
                             1)) / 40 * 6.0000,
                1)
       end) + (case
         when round(DECODE(sum(ADD_NEW_CUSTOMER_NUM),
                           0,
                           0,
                           ROUND((sum(ADD_INTENT_ORDER_NUM) /
                                 sum(ADD_NEW_CUSTOMER_NUM)) * 100,
                                 1)) / 25 * 6.0000,
                    1) > 6 then
          6
         else
          round(DECODE(sum(ADD_NEW_CUSTOMER_NUM),
                       0,
                       0,
                       ROUND((sum(ADD_INTENT_ORDER_NUM) /
                             sum(ADD_NEW_CUSTOMER_NUM)) * 100,
                             1)) / 25 * 6.0000,
                1)
       end) + (case
         when round(DECODE(sum(ADD_INTENT_CUSTOMER_NUM),
                           0,
                           0,
                           ROUND((sum(LEAVE_INTENT_ORDER_NUM) /
                                 sum(ADD_INTENT_CUSTOMER_NUM)) * 100,
                                 1)) / 9 * 6.0000,
                    1) > 6 then
          6
         else
          round(DECODE(sum(ADD_INTENT_CUSTOMER_NUM),
                       0,
                       0,
                       ROUND((sum(LEAVE_INTENT_ORDER_NUM) /
                             sum(ADD_INTENT_CUSTOMER_NUM)) * 100,
                             1)) / 9 * 6.0000,
                1)
       end) + (case
         when round(DECODE(sum(DELIVERY_QTY),
                           0,
                           0,
                           ROUND((sum(RETAIN_SALE_CAR_NUM) /
                                 sum(DELIVERY_QTY)) * 100,
                                 1)) / 10 * 8.0000,
                    1) > 8 then
          8
         else
          round(DECODE(sum(DELIVERY_QTY),
                       0,
                       0,
                       ROUND((sum(RETAIN_SALE_CAR_NUM) / sum(DELIVERY_QTY)) * 100,
                             1)) / 10 * 8.0000,
                1)
       end)) 得分合计

  from T_VE_CAP_VOPR_DLRKPI_INFO v
 inner join T_MDM_ORG_DLR D on v.dlr_id = d.DLR_ID ");
                // The two-argument Sql call is keyed by CAR_BRAND_CODE. The brand condition
                // extends the ON clause of the dealer join.
                sqlhelp.Sql("CAR_BRAND_CODE", "  AND v.car_brand_code=@CAR_BRAND_CODE --传入品牌");
                // The target is a LEFT JOIN. A dealer-month with no enabled target row of the
                // named type keeps its KPI row with a null target_value. SUM skips nulls, but if
                // every row in a group is null the sum is null, and so are the target rate and its
                // score.
                sqlhelp.Sql(@"  INNER JOIN T_MDM_ORG_BIG_AREA P ON D.BIG_AREA_ID = P.BIG_AREA_ID
 inner join t_Ve_Cap_Base_Referdlr_Info i on i.DLR_ID = d.DLR_ID
 inner join T_VE_CAP_BASE_REFERENCE_SYS r on i.reference_id =
                                             r.reference_id

 left join T_VE_BU_PUR_MONTH_TARGET T on d.dlr_id = t.dlr_id
                                      and T.TARGET_TYPE_ID in
                                          (select a.target_type_id
                                             from T_VE_DB_TARGET_TYPE A
                                            where target_type_name =
                                                  '展厅新增意向客户数目标'  ");
                // Limits the target type lookup to the requested brand, keyed by CAR_BRAND_CODE
                // like the dealer join above.
                sqlhelp.Sql("CAR_BRAND_CODE", "           and a.car_brand_code = @CAR_BRAND_CODE ");

                // Closes the IN subquery opened in the previous fragment. The fragments must stay
                // in this order for the SQL text to be valid.
                sqlhelp.Sql(@"        )--传入品牌
                                      and T.Is_Enable = 1
                                      and t.target_month = v.KPI_YEAR_AND_MONTH
 where 1 = 1 ");
                // The month range is inclusive at both ends and is compared in whatever format
                // KPI_YEAR_AND_MONTH is stored, so START_DATE and END_DATE must use that same
                // format.
                sqlhelp.Sql(@"   and v.kpi_year_and_month between @START_DATE and @END_DATE  --传入日期
   union all
   
    select * from (select P.big_area_name 大区,P.big_area_name 大区1,P.big_area_name 大区2,
       sum(target_value) 展厅新增意向客户目标,
       sum(ADD_NEW_CUSTOMER_NUM) 展厅新增意向客户数,
       sum(TEST_DRIVE_CAR_NUM) 展厅试乘试驾批次,
       sum(ADD_INTENT_ORDER_NUM) 展厅新增意向客户产生订单,
       sum(ADD_INTENT_CUSTOMER_NUM) 展厅留存意向客户数,
       sum(LEAVE_INTENT_ORDER_NUM) 展厅留存意向客户产生订单,
       sum(DELIVERY_QTY) 交车总数,
       sum(RETAIN_SALE_CAR_NUM) 保有客户渠道产生的交车,
       DECODE(sum(target_value),
              0,
              0,
              ROUND((sum(ADD_NEW_CUSTOMER_NUM) / sum(target_value)) * 100, 1)) 新增意向客户目标达成率,
       DECODE(sum(ADD_NEW_CUSTOMER_NUM),
              0,
              0,
              ROUND((sum(TEST_DRIVE_CAR_NUM) / sum(ADD_NEW_CUSTOMER_NUM)) * 100, 1)) 展厅试驾比率0,
       DECODE(sum(ADD_NEW_CUSTOMER_NUM),
              0,
              0,
              ROUND((sum(ADD_INTENT_ORDER_NUM) / sum(ADD_NEW_CUSTOMER_NUM)) * 100,
                    1)) 展厅新增意向客户订单转化率,
       DECODE(sum(ADD_INTENT_CUSTOMER_NUM),
              0,
              0,
              ROUND((sum(LEAVE_INTENT_ORDER_NUM) / sum(ADD_INTENT_CUSTOMER_NUM)) * 100,
                    1)) 展厅留存意向客户订单转化率,
       DECODE(sum(DELIVERY_QTY),
              0,
              0,
              ROUND((sum(RETAIN_SALE_CAR_NUM) / sum(DELIVERY_QTY)) * 100, 1)) 保有客户交车结构比0,
      (case when round(DECODE(sum(target_value),
                    0,
                    0,
                    ROUND((sum(ADD_NEW_CUSTOMER_NUM) / sum(target_value)) * 100,
                          1)) / 100.0000 * 14,
             1)>14 then 14 else round(DECODE(sum(target_value),
                    0,
                    0,
                    ROUND((sum(ADD_NEW_CUSTOMER_NUM) / sum(target_value)) * 100,
                          1)) / 100.0000 * 14,
             1) end)展厅新增意向客户数目标达成率1,
      (case when round(DECODE(sum(ADD_NEW_CUSTOMER_NUM),
                    0,
                    0,
                    ROUND((sum(TEST_DRIVE_CAR_NUM) / sum(ADD_NEW_CUSTOMER_NUM)) * 100,
                          1)) / 40.0000 * 6.0000,
             1)>6 then 6 else  round(DECODE(sum(ADD_NEW_CUSTOMER_NUM),
                    0,
                    0,
                    ROUND((sum(TEST_DRIVE_CAR_NUM) / sum(ADD_NEW_CUSTOMER_NUM)) * 100,
                          1)) / 40.0000 * 6.0000,
             1) end )展厅试驾比率1,
       (case when round(DECODE(sum(ADD_NEW_CUSTOMER_NUM),
                    0,
                    0,
                    ROUND((sum(ADD_INTENT_ORDER_NUM) / sum(ADD_NEW_CUSTOMER_NUM)) * 100,
                          1)) / 25 * 6.0000,
             1)>6 then 6 else round(DECODE(sum(ADD_NEW_CUSTOMER_NUM),
                    0,
                    0,
                    ROUND((sum(ADD_INTENT_ORDER_NUM) / sum(ADD_NEW_CUSTOMER_NUM)) * 100,
                          1)) / 25 * 6.0000,
             1) end)新增意向客户订单转化率1,
       (case when round(DECODE(sum(ADD_INTENT_CUSTOMER_NUM),
                    0,
                    0,
                    ROUND((sum(LEAVE_INTENT_ORDER_NUM) /
                          sum(ADD_INTENT_CUSTOMER_NUM)) * 100,
                          1)) / 9 * 6.0000,
             1)>6 then 6 else round(DECODE(sum(ADD_INTENT_CUSTOMER_NUM),
                    0,
                    0,
                    ROUND((sum(LEAVE_INTENT_ORDER_NUM) /
                          sum(ADD_INTENT_CUSTOMER_NUM)) * 100,
                          1)) / 9 * 6.0000,
             1) end)留存意向客户订单转化率1,
       (case when round(DECODE(sum(DELIVERY_QTY),
                    0,
                    0,
                    ROUND((sum(RETAIN_SALE_CAR_NUM) / sum(DELIVERY_QTY)) * 100, 1)) / 10 *
             8.0000,
             1)>8 then 8 else round(DECODE(sum(DELIVERY_QTY),
                    0,
                    0,
                    ROUND((sum(RETAIN_SALE_CAR_NUM) / sum(DELIVERY_QTY)) * 100, 1)) / 10 *
             8.0000,
             1) end)保有客户交车结构比1,
             
             
             
              ((case when round(DECODE(sum(target_value),
                    0,
                    0,
                    ROUND((sum(ADD_NEW_CUSTOMER_NUM) / sum(target_value)) * 100,
                          1)) / 100.0000 * 14,
             1)>14 then 14 else round(DECODE(sum(target_value),
                    0,
                    0,
                    ROUND((sum(ADD_NEW_CUSTOMER_NUM) / sum(target_value)) * 100,
                          1)) / 100.0000 * 14,
             1) end)+
      (case when round(DECODE(sum(ADD_NEW_CUSTOMER_NUM),
                    0,
                    0,
                    ROUND((sum(TEST_DRIVE_CAR_NUM) / sum(ADD_NEW_CUSTOMER_NUM)) * 100,
                          1)) / 40.0000 * 6.0000,
             1)>6 then 6 else  round(DECODE(sum(ADD_NEW_CUSTOMER_NUM),
                    0,
                    0,
                    ROUND((sum(TEST_DRIVE_CAR_NUM) / sum(ADD_NEW_CUSTOMER_NUM)) * 100,
                          1)) / 40.0000 * 6.0000,
             1) end )+
       (case when round(DECODE(sum(ADD_NEW_CUSTOMER_NUM),
                    0,
                    0,
                    ROUND((sum(ADD_INTENT_ORDER_NUM) / sum(ADD_NEW_CUSTOMER_NUM)) * 100,
                          1)) / 25 * 6.0000,
             1)>6 then 6 else round(DECODE(sum(ADD_NEW_CUSTOMER_NUM),
                    0,
                    0,
                    ROUND((sum(ADD_INTENT_ORDER_NUM) / sum(ADD_NEW_CUSTOMER_NUM)) * 100,
                          1)) / 25 * 6.0000,
             1) end)+
       (case when round(DECODE(sum(ADD_INTENT_CUSTOMER_NUM),
                    0,
                    0,
                    ROUND((sum(LEAVE_INTENT_ORDER_NUM) /
                          sum(ADD_INTENT_CUSTOMER_NUM)) * 100,
                          1)) / 9 * 6.0000,
             1)>6 then 6 else round(DECODE(sum(ADD_INTENT_CUSTOMER_NUM),
                    0,
                    0,
                    ROUND((sum(LEAVE_INTENT_ORDER_NUM) /
                          sum(ADD_INTENT_CUSTOMER_NUM)) * 100,
                          1)) / 9 * 6.0000,
             1) end)+
       (case when round(DECODE(sum(DELIVERY_QTY),
                    0,
                    0,
                    ROUND((sum(RETAIN_SALE_CAR_NUM) / sum(DELIVERY_QTY)) * 100, 1)) / 10 *
             8.0000,
             1)>8 then 8 else round(DECODE(sum(DELIVERY_QTY),
                    0,
                    0,
                    ROUND((sum(RETAIN_SALE_CAR_NUM) / sum(DELIVERY_QTY)) * 100, 1)) / 10 *
             8.0000,
             1) end))得分合计
  from T_VE_CAP_VOPR_DLRKPI_INFO v
 inner join T_MDM_ORG_DLR D
    on v.dlr_id = d.DLR_ID AND v.car_brand_code=@CAR_BRAND_CODE --传入品牌
 INNER JOIN T_MDM_ORG_BIG_AREA P
    ON D.BIG_AREA_ID = P.BIG_AREA_ID
 inner join t_Ve_Cap_Base_Referdlr_Info i
    on i.DLR_ID = d.DLR_ID
 inner join T_VE_CAP_BASE_REFERENCE_SYS r
    on i.reference_id =r.reference_id
 left join T_VE_BU_PUR_MONTH_TARGET T on d.dlr_id = t.dlr_id
                                      and T.TARGET_TYPE_ID in
                                          (select a.target_type_id
                                             from T_VE_DB_TARGET_TYPE A
                                            where target_type_name =
                                                  '展厅新增意向客户数目标'
                                              and a.car_brand_code = @CAR_BRAND_CODE)--传入品牌
                                      and T.Is_Enable = 1
                                     and t.target_month = v.KPI_YEAR_AND_MONTH
 where 1 = 1
   and v.kpi_year_and_month between @START_DATE and @END_DATE  --传入日期  
 group by p.big_area_name, p.order_no
 order by p.order_no)
 
 union all
 
 select * from (select P.BIG_AREA_NAME 大区,
       r.REFERENCE_NAME 小区,
       D.DLR_SHORT_NAME 专营店,
       target_value 展厅新增意向客户目标,
       ADD_NEW_CUSTOMER_NUM 展厅新增意向客户数,
       TEST_DRIVE_CAR_NUM 展厅试乘试驾批次,
       ADD_INTENT_ORDER_NUM 展厅新增意向客户产生订单,
       ADD_INTENT_CUSTOMER_NUM 展厅留存意向客户数,
       LEAVE_INTENT_ORDER_NUM 展厅留存意向客户产生订单,
       DELIVERY_QTY 交车总数,
       RETAIN_SALE_CAR_NUM 保有客户渠道产生的交车,
       DECODE(target_value,
              0,
              0,
              ROUND((ADD_NEW_CUSTOMER_NUM / target_value) * 100, 1)) 展厅新增意向客户目标达成率,
       DECODE(ADD_NEW_CUSTOMER_NUM,
              0,
              0,
              ROUND((TEST_DRIVE_CAR_NUM / ADD_NEW_CUSTOMER_NUM) * 100, 1)) 展厅试驾比率0,
       DECODE(ADD_NEW_CUSTOMER_NUM,
              0,
              0,
              ROUND((ADD_INTENT_ORDER_NUM / ADD_NEW_CUSTOMER_NUM) * 100, 1)) 展厅新增意向客户订单转化率,
       DECODE(ADD_INTENT_CUSTOMER_NUM,
              0,
              0,
              ROUND((LEAVE_INTENT_ORDER_NUM / ADD_INTENT_CUSTOMER_NUM) * 100, 1)) 展厅留存意向客户订单转化率,
       DECODE(DELIVERY_QTY,
              0,
              0,
              ROUND((RETAIN_SALE_CAR_NUM / DELIVERY_QTY) * 100, 1)) 保有客户交车结构比0,
       (case when ROUND(DECODE(target_value,
                    0,
                    0,
                    ROUND((ADD_NEW_CUSTOMER_NUM / target_value) * 100, 2)) /
             100.0000 * 14)>14 then 14 else ROUND(DECODE(target_value,
                    0,
                    0,
                    ROUND((ADD_NEW_CUSTOMER_NUM / target_value) * 100, 2)) /
             100.0000 * 14) end) 展厅新增客户目标达成率得分,
       (case when ROUND(DECODE(ADD_NEW_CUSTOMER_NUM,
                    0,
                    0,
                    ROUND((TEST_DRIVE_CAR_NUM / ADD_NEW_CUSTOMER_NUM) * 100, 2)) /
             40.0000 * 6)>6 then 6 else ROUND(DECODE(ADD_NEW_CUSTOMER_NUM,
                    0,
                    0,
                    ROUND((TEST_DRIVE_CAR_NUM / ADD_NEW_CUSTOMER_NUM) * 100, 2)) /
             40.0000 * 6) end) 展厅试驾比率得分,
      (case when ROUND(DECODE(ADD_NEW_CUSTOMER_NUM,
                    0,
                    0,
                    ROUND((ADD_INTENT_ORDER_NUM / ADD_NEW_CUSTOMER_NUM) * 100, 2)) /
             25.0000 * 6)>6 then 6 else ROUND(DECODE(ADD_NEW_CUSTOMER_NUM,
                    0,
                    0,
                    ROUND((ADD_INTENT_ORDER_NUM / ADD_NEW_CUSTOMER_NUM) * 100, 2)) /
             25.0000 * 6) end) 新增意向客户订单转化率得分,
       (case when ROUND(DECODE(ADD_INTENT_CUSTOMER_NUM,
                    0,
                    0,
                    ROUND((LEAVE_INTENT_ORDER_NUM / ADD_INTENT_CUSTOMER_NUM) * 100,
                          2)) / 9.0000 * 6)>6 then 6 else ROUND(DECODE(ADD_INTENT_CUSTOMER_NUM,
                    0,
                    0,
                    ROUND((LEAVE_INTENT_ORDER_NUM / ADD_INTENT_CUSTOMER_NUM) * 100,
                          2)) / 9.0000 * 6) end) 留存意向客户订单转化率得分,
       (case when ROUND(DECODE(DELIVERY_QTY,
                    0,
                    0,
                    ROUND((RETAIN_SALE_CAR_NUM / DELIVERY_QTY) * 100, 2)) /
             10.0000 * 8)>8 then 8 else ROUND(DECODE(DELIVERY_QTY,
                    0,
                    0,
                    ROUND((RETAIN_SALE_CAR_NUM / DELIVERY_QTY) * 100, 2)) /
             10.0000 * 8) end) 保有客户交车结构比得分,
             
             
             
             ( (case when ROUND(DECODE(target_value,
                    0,
                    0,
                    ROUND((ADD_NEW_CUSTOMER_NUM / target_value) * 100, 2)) /
             100.0000 * 14)>14 then 14 else ROUND(DECODE(target_value,
                    0,
                    0,
                    ROUND((ADD_NEW_CUSTOMER_NUM / target_value) * 100, 2)) /
             100.0000 * 14) end)+
       (case when ROUND(DECODE(ADD_NEW_CUSTOMER_NUM,
                    0,
                    0,
                    ROUND((TEST_DRIVE_CAR_NUM / ADD_NEW_CUSTOMER_NUM) * 100, 2)) /
             40.0000 * 6)>6 then 6 else ROUND(DECODE(ADD_NEW_CUSTOMER_NUM,
                    0,
                    0,
                    ROUND((TEST_DRIVE_CAR_NUM / ADD_NEW_CUSTOMER_NUM) * 100, 2)) /
             40.0000 * 6) end) +
      (case when ROUND(DECODE(ADD_NEW_CUSTOMER_NUM,
                    0,
                    0,
                    ROUND((ADD_INTENT_ORDER_NUM / ADD_NEW_CUSTOMER_NUM) * 100, 2)) /
             25.0000 * 6)>6 then 6 else ROUND(DECODE(ADD_NEW_CUSTOMER_NUM,
                    0,
                    0,
                    ROUND((ADD_INTENT_ORDER_NUM / ADD_NEW_CUSTOMER_NUM) * 100, 2)) /
             25.0000 * 6) end) +
       (case when ROUND(DECODE(ADD_INTENT_CUSTOMER_NUM,
                    0,
                    0,
                    ROUND((LEAVE_INTENT_ORDER_NUM / ADD_INTENT_CUSTOMER_NUM) * 100,
                          2)) / 9.0000 * 6)>6 then 6 else ROUND(DECODE(ADD_INTENT_CUSTOMER_NUM,
                    0,
                    0,
                    ROUND((LEAVE_INTENT_ORDER_NUM / ADD_INTENT_CUSTOMER_NUM) * 100,
                          2)) / 9.0000 * 6) end) +
       (case when ROUND(DECODE(DELIVERY_QTY,
                    0,
                    0,
                    ROUND((RETAIN_SALE_CAR_NUM / DELIVERY_QTY) * 100, 2)) /
             10.0000 * 8)>8 then 8 else ROUND(DECODE(DELIVERY_QTY,
                    0,
                    0,
                    ROUND((RETAIN_SALE_CAR_NUM / DELIVERY_QTY) * 100, 2)) /
             10.0000 * 8) end) )得分合计
             
  FROM (SELECT V.DLR_ID,
               SUM(target_value) target_value,
               SUM(DEALER_PLAN_NUM) DEALER_PLAN_NUM,
               SUM(DEALER_FACT_NUM) DEALER_FACT_NUM,
               SUM(ADD_NEW_CUSTOMER_NUM) ADD_NEW_CUSTOMER_NUM,
               SUM(TEST_DRIVE_CAR_NUM) TEST_DRIVE_CAR_NUM,
               SUM(ADD_INTENT_ORDER_NUM) ADD_INTENT_ORDER_NUM,
               SUM(ADD_INTENT_CUSTOMER_NUM) ADD_INTENT_CUSTOMER_NUM,
               SUM(LEAVE_INTENT_ORDER_NUM) LEAVE_INTENT_ORDER_NUM,
               SUM(DELIVERY_QTY) DELIVERY_QTY,
               SUM(RETAIN_SALE_CAR_NUM) RETAIN_SALE_CAR_NUM
          FROM T_VE_CAP_VOPR_DLRKPI_INFO V
         INNER JOIN T_MDM_ORG_DLR D ON v.dlr_id = d.DLR_ID AND v.car_brand_code=@CAR_BRAND_CODE --传入品牌
          left join T_VE_BU_PUR_MONTH_TARGET T on d.dlr_id = t.dlr_id
                                      and T.TARGET_TYPE_ID in
                                          (select a.target_type_id
                                             from T_VE_DB_TARGET_TYPE A
                                            where target_type_name =
                                                  '展厅新增意向客户数目标'
                                              and a.car_brand_code = @CAR_BRAND_CODE)--传入品牌
                                      and T.Is_Enable = 1
                                     and t.target_month = v.KPI_YEAR_AND_MONTH
         WHERE 1 = 1
           and instr(',' || replace(@DLR_ID, ' ', '') || ',', ',' || V.DLR_ID || ',') > 0 " +
                            @"--专营店id 
           and v.KPI_YEAR_AND_MONTH between @START_DATE and @END_DATE  --传入日期
         GROUP BY V.DLR_ID) T
 INNER JOIN T_MDM_ORG_DLR D on T.dlr_id = d.DLR_ID
 INNER JOIN T_MDM_ORG_BIG_AREA P ON D.BIG_AREA_ID = P.BIG_AREA_ID
 INNER JOIN t_Ve_Cap_Base_Referdlr_Info I ON i.DLR_ID = d.DLR_ID
 INNER JOIN T_VE_CAP_BASE_REFERENCE_SYS R ON i.reference_id =r.reference_id

 group by p.big_area_name,
          r.REFERENCE_NAME,
          D.DLR_SHORT_NAME,
          d.dlr_code,
          DEALER_PLAN_NUM,
          target_value,
          TEST_DRIVE_CAR_NUM,
          ADD_NEW_CUSTOMER_NUM,
          DEALER_FACT_NUM,
          ADD_INTENT_ORDER_NUM,
          LEAVE_INTENT_ORDER_NUM,
          ADD_INTENT_CUSTOMER_NUM,
          RETAIN_SALE_CAR_NUM,
          DELIVERY_QTY
 order by p.big_area_name, r.REFERENCE_NAME)");
                // The query binds the named @ parameters from dicparam. START_DATE, END_DATE and
                // CAR_BRAND_CODE appear unconditionally in the later fragments, so callers must
                // supply all three.
                dt = sqlhelp.Query(dicparam);
                // Stored under "DT", which is the key callers read the table from.
                result["DT"] = dt;
            }
            else
            {
                // Unfiltered branch. It is identical to the branch above except that the dealer
                // subquery has no DLR_ID condition.
                var sqlhelp = new SqlQueryParser();
                // National row. The scoring formulas match the filtered branch exactly: 14/6/6/6/8
                // caps, and a zero divisor gives a 0 rate.
                sqlhelp.Sql(@"select '全国' NAME,
       '全国' NAME1,
       '全国' NAME2,
       sum(target_value) 展厅新增意向客户目标,
       sum(ADD_NEW_CUSTOMER_NUM) 展厅新增意向客户数,
       sum(TEST_DRIVE_CAR_NUM) 展厅试乘试驾批次,
       sum(ADD_INTENT_ORDER_NUM) 展厅新增意向客户产生订单,
       sum(ADD_INTENT_CUSTOMER_NUM) 展厅留存意向客户数,
       sum(LEAVE_INTENT_ORDER_NUM) 展厅留存意向客户产生订单,
       sum(DELIVERY_QTY) 交车总数,
       sum(RETAIN_SALE_CAR_NUM) 保有客户渠道产生的交车,
       DECODE(sum(target_value),
              0,
              0,
              ROUND((sum(ADD_NEW_CUSTOMER_NUM) / sum(target_value)) * 100, 1)) 展厅新增意向客户数目标达成率0,
       DECODE(sum(ADD_NEW_CUSTOMER_NUM),
              0,
              0,
              ROUND((sum(TEST_DRIVE_CAR_NUM) / sum(ADD_NEW_CUSTOMER_NUM)) * 100,
                    1)) 展厅试驾比率0,
       DECODE(sum(ADD_NEW_CUSTOMER_NUM),
              0,
              0,
              ROUND((sum(ADD_INTENT_ORDER_NUM) / sum(ADD_NEW_CUSTOMER_NUM)) * 100,
                    1)) 展厅新增意向客户订单转化率,
       DECODE(sum(ADD_INTENT_CUSTOMER_NUM),
              0,
              0,
              ROUND((sum(LEAVE_INTENT_ORDER_NUM) /
                    sum(ADD_INTENT_CUSTOMER_NUM)) * 100,
                    1)) 展厅留存意向客户订单转化率,
       DECODE(sum(DELIVERY_QTY),
              0,
              0,
              ROUND((sum(RETAIN_SALE_CAR_NUM) / sum(DELIVERY_QTY)) * 100, 1)) 保有客户交车结构比0,
       (case
         when round(DECODE(sum(target_value),
                           0,
                           0,
                           ROUND((sum(ADD_NEW_CUSTOMER_NUM) /
                                 sum(target_value)) * 100,
                                 1)) / 100.0000 * 14.0000,
                    1) > 14 then
          14.0
         else
          round(DECODE(sum(target_value),
                       0,
                       0,
                       ROUND((sum(ADD_NEW_CUSTOMER_NUM) / sum(target_value)) * 100,
                             1)) / 100.0000 * 14.0000,
                1)
       end) 展厅新增意向客户数目标达成率1,
       (case
         when round(DECODE(sum(ADD_NEW_CUSTOMER_NUM),
                           0,
                           0,
                           ROUND((sum(TEST_DRIVE_CAR_NUM) /
                                 sum(ADD_NEW_CUSTOMER_NUM)) * 100,
                                 1)) / 40 * 6.0000,
                    1) > 6 then
          6
         else
          round(DECODE(sum(ADD_NEW_CUSTOMER_NUM),
                       0,
                       0,
                       ROUND((sum(TEST_DRIVE_CAR_NUM) /
                             sum(ADD_NEW_CUSTOMER_NUM)) * 100,
                             1)) / 40 * 6.0000,
                1)
       end) 展厅试驾比率1,
       (case
         when round(DECODE(sum(ADD_NEW_CUSTOMER_NUM),
                           0,
                           0,
                           ROUND((sum(ADD_INTENT_ORDER_NUM) /
                                 sum(ADD_NEW_CUSTOMER_NUM)) * 100,
                                 1)) / 25 * 6.0000,
                    1) > 6 then
          6
         else
          round(DECODE(sum(ADD_NEW_CUSTOMER_NUM),
                       0,
                       0,
                       ROUND((sum(ADD_INTENT_ORDER_NUM) /
                             sum(ADD_NEW_CUSTOMER_NUM)) * 100,
                             1)) / 25 * 6.0000,
                1)
       end) 新增意向客户订单转化率,
       (case
         when round(DECODE(sum(ADD_INTENT_CUSTOMER_NUM),
                           0,
                           0,
                           ROUND((sum(LEAVE_INTENT_ORDER_NUM) /
                                 sum(ADD_INTENT_CUSTOMER_NUM)) * 100,
                                 1)) / 9 * 6.0000,
                    1) > 6 then
          6
         else
          round(DECODE(sum(ADD_INTENT_CUSTOMER_NUM),
                       0,
                       0,
                       ROUND((sum(LEAVE_INTENT_ORDER_NUM) /
                             sum(ADD_INTENT_CUSTOMER_NUM)) * 100,
                             1)) / 9 * 6.0000,
                1)
       end) 留存意向客户订单转化率,
       (case
         when round(DECODE(sum(DELIVERY_QTY),
                           0,
                           0,
                           ROUND((sum(RETAIN_SALE_CAR_NUM) /
                                 sum(DELIVERY_QTY)) * 100,
                                 1)) / 10 * 8.0000,
                    1) > 8 then
          8
         else
          round(DECODE(sum(DELIVERY_QTY),
                       0,
                       0,
                       ROUND((sum(RETAIN_SALE_CAR_NUM) / sum(DELIVERY_QTY)) * 100,
                             1)) / 10 * 8.0000,
                1)
       end) 保有客户交车结构比1,
       
       ((case
         when round(DECODE(sum(target_value),
                           0,
                           0,
                           ROUND((sum(ADD_NEW_CUSTOMER_NUM) /
                                 sum(target_value)) * 100,
                                 1)) / 100.0000 * 14.0000,
                    1) > 14 then
          14.0
         else
          round(DECODE(sum(target_value),
                       0,
                       0,
                       ROUND((sum(ADD_NEW_CUSTOMER_NUM) / sum(target_value)) * 100,
                             1)) / 100.0000 * 14.0000,
                1)
       end) + (case
         when round(DECODE(sum(ADD_NEW_CUSTOMER_NUM),
                           0,
                           0,
                           ROUND((sum(TEST_DRIVE_CAR_NUM) /
                                 sum(ADD_NEW_CUSTOMER_NUM)) * 100,
                                 1)) / 40 * 6.0000,
                    1) > 6 then
          6
         else
          round(DECODE(sum(ADD_NEW_CUSTOMER_NUM),
                       0,
                       0,
                       ROUND((sum(TEST_DRIVE_CAR_NUM) /
                             sum(ADD_NEW_CUSTOMER_NUM)) * 100,
                             1)) / 40 * 6.0000,
                1)
       end) + (case
         when round(DECODE(sum(ADD_NEW_CUSTOMER_NUM),
                           0,
                           0,
                           ROUND((sum(ADD_INTENT_ORDER_NUM) /
                                 sum(ADD_NEW_CUSTOMER_NUM)) * 100,
                                 1)) / 25 * 6.0000,
                    1) > 6 then
          6
         else
          round(DECODE(sum(ADD_NEW_CUSTOMER_NUM),
                       0,
                       0,
                       ROUND((sum(ADD_INTENT_ORDER_NUM) /
                             sum(ADD_NEW_CUSTOMER_NUM)) * 100,
                             1)) / 25 * 6.0000,
                1)
       end) + (case
         when round(DECODE(sum(ADD_INTENT_CUSTOMER_NUM),
                           0,
                           0,
                           ROUND((sum(LEAVE_INTENT_ORDER_NUM) /
                                 sum(ADD_INTENT_CUSTOMER_NUM)) * 100,
                                 1)) / 9 * 6.0000,
                    1) > 6 then
          6
         else
          round(DECODE(sum(ADD_INTENT_CUSTOMER_NUM),
                       0,
                       0,
                       ROUND((sum(LEAVE_INTENT_ORDER_NUM) /
                             sum(ADD_INTENT_CUSTOMER_NUM)) * 100,
                             1)) / 9 * 6.0000,
                1)
       end) + (case
         when round(DECODE(sum(DELIVERY_QTY),
                           0,
                           0,
                           ROUND((sum(RETAIN_SALE_CAR_NUM) /
                                 sum(DELIVERY_QTY)) * 100,
                                 1)) / 10 * 8.0000,
                    1) > 8 then
          8
         else
          round(DECODE(sum(DELIVERY_QTY),
                       0,
                       0,
                       ROUND((sum(RETAIN_SALE_CAR_NUM) / sum(DELIVERY_QTY)) * 100,
                             1)) / 10 * 8.0000,
                1)
       end)) 得分合计

  from T_VE_CAP_VOPR_DLRKPI_INFO v
 inner join T_MDM_ORG_DLR D on v.dlr_id = d.DLR_ID ");
                // Brand condition on the dealer join, keyed by CAR_BRAND_CODE as in the filtered
                // branch.
                sqlhelp.Sql("CAR_BRAND_CODE", "  AND v.car_brand_code=@CAR_BRAND_CODE --传入品牌");
                // A LEFT JOIN to monthly targets. A missing enabled target leaves target_value
                // null, and a null group sum gives a null target rate and score.
                sqlhelp.Sql(@"  INNER JOIN T_MDM_ORG_BIG_AREA P ON D.BIG_AREA_ID = P.BIG_AREA_ID
 inner join t_Ve_Cap_Base_Referdlr_Info i on i.DLR_ID = d.DLR_ID
 inner join T_VE_CAP_BASE_REFERENCE_SYS r on i.reference_id =
                                             r.reference_id

 left join T_VE_BU_PUR_MONTH_TARGET T on d.dlr_id = t.dlr_id
                                      and T.TARGET_TYPE_ID in
                                          (select a.target_type_id
                                             from T_VE_DB_TARGET_TYPE A
                                            where target_type_name =
                                                  '展厅新增意向客户数目标'  ");
                // Brand condition for the target type lookup, keyed by CAR_BRAND_CODE.
                sqlhelp.Sql("CAR_BRAND_CODE", "           and a.car_brand_code = @CAR_BRAND_CODE ");

                // Closes the IN subquery from the previous fragment, so the fragment order must be
                // kept.
                sqlhelp.Sql(@"        )--传入品牌
                                      and T.Is_Enable = 1
                                      and t.target_month = v.KPI_YEAR_AND_MONTH
 where 1 = 1 ");
                // Inclusive month range, followed by the area rows and then the dealer rows. Here
                // the dealer rows cover every dealer with KPI rows for the brand in the range.
                sqlhelp.Sql(@"   and v.kpi_year_and_month between @START_DATE and @END_DATE  --传入日期
   union all
   
    select * from (select P.big_area_name 大区,P.big_area_name 大区1,P.big_area_name 大区2,
       sum(target_value) 展厅新增意向客户目标,
       sum(ADD_NEW_CUSTOMER_NUM) 展厅新增意向客户数,
       sum(TEST_DRIVE_CAR_NUM) 展厅试乘试驾批次,
       sum(ADD_INTENT_ORDER_NUM) 展厅新增意向客户产生订单,
       sum(ADD_INTENT_CUSTOMER_NUM) 展厅留存意向客户数,
       sum(LEAVE_INTENT_ORDER_NUM) 展厅留存意向客户产生订单,
       sum(DELIVERY_QTY) 交车总数,
       sum(RETAIN_SALE_CAR_NUM) 保有客户渠道产生的交车,
       DECODE(sum(target_value),
              0,
              0,
              ROUND((sum(ADD_NEW_CUSTOMER_NUM) / sum(target_value)) * 100, 1)) 新增意向客户目标达成率,
       DECODE(sum(ADD_NEW_CUSTOMER_NUM),
              0,
              0,
              ROUND((sum(TEST_DRIVE_CAR_NUM) / sum(ADD_NEW_CUSTOMER_NUM)) * 100, 1)) 展厅试驾比率0,
       DECODE(sum(ADD_NEW_CUSTOMER_NUM),
              0,
              0,
              ROUND((sum(ADD_INTENT_ORDER_NUM) / sum(ADD_NEW_CUSTOMER_NUM)) * 100,
                    1)) 展厅新增意向客户订单转化率,
       DECODE(sum(ADD_INTENT_CUSTOMER_NUM),
              0,
              0,
              ROUND((sum(LEAVE_INTENT_ORDER_NUM) / sum(ADD_INTENT_CUSTOMER_NUM)) * 100,
                    1)) 展厅留存意向客户订单转化率,
       DECODE(sum(DELIVERY_QTY),
              0,
              0,
              ROUND((sum(RETAIN_SALE_CAR_NUM) / sum(DELIVERY_QTY)) * 100, 1)) 保有客户交车结构比0,
      (case when round(DECODE(sum(target_value),
                    0,
                    0,
                    ROUND((sum(ADD_NEW_CUSTOMER_NUM) / sum(target_value)) * 100,
                          1)) / 100.0000 * 14,
             1)>14 then 14 else round(DECODE(sum(target_value),
                    0,
                    0,
                    ROUND((sum(ADD_NEW_CUSTOMER_NUM) / sum(target_value)) * 100,
                          1)) / 100.0000 * 14,
             1) end)展厅新增意向客户数目标达成率1,
      (case when round(DECODE(sum(ADD_NEW_CUSTOMER_NUM),
                    0,
                    0,
                    ROUND((sum(TEST_DRIVE_CAR_NUM) / sum(ADD_NEW_CUSTOMER_NUM)) * 100,
                          1)) / 40.0000 * 6.0000,
             1)>6 then 6 else  round(DECODE(sum(ADD_NEW_CUSTOMER_NUM),
                    0,
                    0,
                    ROUND((sum(TEST_DRIVE_CAR_NUM) / sum(ADD_NEW_CUSTOMER_NUM)) * 100,
                          1)) / 40.0000 * 6.0000,
             1) end )展厅试驾比率1,
       (case when round(DECODE(sum(ADD_NEW_CUSTOMER_NUM),
                    0,
                    0,
                    ROUND((sum(ADD_INTENT_ORDER_NUM) / sum(ADD_NEW_CUSTOMER_NUM)) * 100,
                          1)) / 25 * 6.0000,
             1)>6 then 6 else round(DECODE(sum(ADD_NEW_CUSTOMER_NUM),
                    0,
                    0,
                    ROUND((sum(ADD_INTENT_ORDER_NUM) / sum(ADD_NEW_CUSTOMER_NUM)) * 100,
                          1)) / 25 * 6.0000,
             1) end)新增意向客户订单转化率1,
       (case when round(DECODE(sum(ADD_INTENT_CUSTOMER_NUM),
                    0,
                    0,
                    ROUND((sum(LEAVE_INTENT_ORDER_NUM) /
                          sum(ADD_INTENT_CUSTOMER_NUM)) * 100,
                          1)) / 9 * 6.0000,
             1)>6 then 6 else round(DECODE(sum(ADD_INTENT_CUSTOMER_NUM),
                    0,
                    0,
                    ROUND((sum(LEAVE_INTENT_ORDER_NUM) /
                          sum(ADD_INTENT_CUSTOMER_NUM)) * 100,
                          1)) / 9 * 6.0000,
             1) end)留存意向客户订单转化率1,
       (case when round(DECODE(sum(DELIVERY_QTY),
                    0,
                    0,
                    ROUND((sum(RETAIN_SALE_CAR_NUM) / sum(DELIVERY_QTY)) * 100, 1)) / 10 *
             8.0000,
             1)>8 then 8 else round(DECODE(sum(DELIVERY_QTY),
                    0,
                    0,
                    ROUND((sum(RETAIN_SALE_CAR_NUM) / sum(DELIVERY_QTY)) * 100, 1)) / 10 *
             8.0000,
             1) end)保有客户交车结构比1,
             
             
             
              ((case when round(DECODE(sum(target_value),
                    0,
                    0,
                    ROUND((sum(ADD_NEW_CUSTOMER_NUM) / sum(target_value)) * 100,
                          1)) / 100.0000 * 14,
             1)>14 then 14 else round(DECODE(sum(target_value),
                    0,
                    0,
                    ROUND((sum(ADD_NEW_CUSTOMER_NUM) / sum(target_value)) * 100,
                          1)) / 100.0000 * 14,
             1) end)+
      (case when round(DECODE(sum(ADD_NEW_CUSTOMER_NUM),
                    0,
                    0,
                    ROUND((sum(TEST_DRIVE_CAR_NUM) / sum(ADD_NEW_CUSTOMER_NUM)) * 100,
                          1)) / 40.0000 * 6.0000,
             1)>6 then 6 else  round(DECODE(sum(ADD_NEW_CUSTOMER_NUM),
                    0,
                    0,
                    ROUND((sum(TEST_DRIVE_CAR_NUM) / sum(ADD_NEW_CUSTOMER_NUM)) * 100,
                          1)) / 40.0000 * 6.0000,
             1) end )+
       (case when round(DECODE(sum(ADD_NEW_CUSTOMER_NUM),
                    0,
                    0,
                    ROUND((sum(ADD_INTENT_ORDER_NUM) / sum(ADD_NEW_CUSTOMER_NUM)) * 100,
                          1)) / 25 * 6.0000,
             1)>6 then 6 else round(DECODE(sum(ADD_NEW_CUSTOMER_NUM),
                    0,
                    0,
                    ROUND((sum(ADD_INTENT_ORDER_NUM) / sum(ADD_NEW_CUSTOMER_NUM)) * 100,
                          1)) / 25 * 6.0000,
             1) end)+
       (case when round(DECODE(sum(ADD_INTENT_CUSTOMER_NUM),
                    0,
                    0,
                    ROUND((sum(LEAVE_INTENT_ORDER_NUM) /
                          sum(ADD_INTENT_CUSTOMER_NUM)) * 100,
                          1)) / 9 * 6.0000,
             1)>6 then 6 else round(DECODE(sum(ADD_INTENT_CUSTOMER_NUM),
                    0,
                    0,
                    ROUND((sum(LEAVE_INTENT_ORDER_NUM) /
                          sum(ADD_INTENT_CUSTOMER_NUM)) * 100,
                          1)) / 9 * 6.0000,
             1) end)+
       (case when round(DECODE(sum(DELIVERY_QTY),
                    0,
                    0,
                    ROUND((sum(RETAIN_SALE_CAR_NUM) / sum(DELIVERY_QTY)) * 100, 1)) / 10 *
             8.0000,
             1)>8 then 8 else round(DECODE(sum(DELIVERY_QTY),
                    0,
                    0,
                    ROUND((sum(RETAIN_SALE_CAR_NUM) / sum(DELIVERY_QTY)) * 100, 1)) / 10 *
             8.0000,
             1) end))得分合计
  from T_VE_CAP_VOPR_DLRKPI_INFO v
 inner join T_MDM_ORG_DLR D
    on v.dlr_id = d.DLR_ID AND v.car_brand_code=@CAR_BRAND_CODE --传入品牌
 INNER JOIN T_MDM_ORG_BIG_AREA P
    ON D.BIG_AREA_ID = P.BIG_AREA_ID
 inner join t_Ve_Cap_Base_Referdlr_Info i
    on i.DLR_ID = d.DLR_ID
 inner join T_VE_CAP_BASE_REFERENCE_SYS r
    on i.reference_id =r.reference_id
 left join T_VE_BU_PUR_MONTH_TARGET T on d.dlr_id = t.dlr_id
                                      and T.TARGET_TYPE_ID in
                                          (select a.target_type_id
                                             from T_VE_DB_TARGET_TYPE A
                                            where target_type_name =
                                                  '展厅新增意向客户数目标'
                                              and a.car_brand_code = @CAR_BRAND_CODE)--传入品牌
                                      and T.Is_Enable = 1
                                     and t.target_month = v.KPI_YEAR_AND_MONTH
 where 1 = 1
   and v.kpi_year_and_month between @START_DATE and @END_DATE  --传入日期  
 group by p.big_area_name, p.order_no
 order by p.order_no)
 
 union all
 
 select * from (select P.BIG_AREA_NAME 大区,
       r.REFERENCE_NAME 小区,
       D.DLR_SHORT_NAME 专营店,
       target_value 展厅新增意向客户目标,
       ADD_NEW_CUSTOMER_NUM 展厅新增意向客户数,
       TEST_DRIVE_CAR_NUM 展厅试乘试驾批次,
       ADD_INTENT_ORDER_NUM 展厅新增意向客户产生订单,
       ADD_INTENT_CUSTOMER_NUM 展厅留存意向客户数,
       LEAVE_INTENT_ORDER_NUM 展厅留存意向客户产生订单,
       DELIVERY_QTY 交车总数,
       RETAIN_SALE_CAR_NUM 保有客户渠道产生的交车,
       DECODE(target_value,
              0,
              0,
              ROUND((ADD_NEW_CUSTOMER_NUM / target_value) * 100, 1)) 展厅新增意向客户目标达成率,
       DECODE(ADD_NEW_CUSTOMER_NUM,
              0,
              0,
              ROUND((TEST_DRIVE_CAR_NUM / ADD_NEW_CUSTOMER_NUM) * 100, 1)) 展厅试驾比率0,
       DECODE(ADD_NEW_CUSTOMER_NUM,
              0,
              0,
              ROUND((ADD_INTENT_ORDER_NUM / ADD_NEW_CUSTOMER_NUM) * 100, 1)) 展厅新增意向客户订单转化率,
       DECODE(ADD_INTENT_CUSTOMER_NUM,
              0,
              0,
              ROUND((LEAVE_INTENT_ORDER_NUM / ADD_INTENT_CUSTOMER_NUM) * 100, 1)) 展厅留存意向客户订单转化率,
       DECODE(DELIVERY_QTY,
              0,
              0,
              ROUND((RETAIN_SALE_CAR_NUM / DELIVERY_QTY) * 100, 1)) 保有客户交车结构比0,
       (case when ROUND(DECODE(target_value,
                    0,
                    0,
                    ROUND((ADD_NEW_CUSTOMER_NUM / target_value) * 100, 2)) /
             100.0000 * 14)>14 then 14 else ROUND(DECODE(target_value,
                    0,
                    0,
                    ROUND((ADD_NEW_CUSTOMER_NUM / target_value) * 100, 2)) /
             100.0000 * 14) end) 展厅新增客户目标达成率得分,
       (case when ROUND(DECODE(ADD_NEW_CUSTOMER_NUM,
                    0,
                    0,
                    ROUND((TEST_DRIVE_CAR_NUM / ADD_NEW_CUSTOMER_NUM) * 100, 2)) /
             40.0000 * 6)>6 then 6 else ROUND(DECODE(ADD_NEW_CUSTOMER_NUM,
                    0,
                    0,
                    ROUND((TEST_DRIVE_CAR_NUM / ADD_NEW_CUSTOMER_NUM) * 100, 2)) /
             40.0000 * 6) end) 展厅试驾比率得分,
      (case when ROUND(DECODE(ADD_NEW_CUSTOMER_NUM,
                    0,
                    0,
                    ROUND((ADD_INTENT_ORDER_NUM / ADD_NEW_CUSTOMER_NUM) * 100, 2)) /
             25.0000 * 6)>6 then 6 else ROUND(DECODE(ADD_NEW_CUSTOMER_NUM,
                    0,
                    0,
                    ROUND((ADD_INTENT_ORDER_NUM / ADD_NEW_CUSTOMER_NUM) * 100, 2)) /
             25.0000 * 6) end) 新增意向客户订单转化率得分,
       (case when ROUND(DECODE(ADD_INTENT_CUSTOMER_NUM,
                    0,
                    0,
                    ROUND((LEAVE_INTENT_ORDER_NUM / ADD_INTENT_CUSTOMER_NUM) * 100,
                          2)) / 9.0000 * 6)>6 then 6 else ROUND(DECODE(ADD_INTENT_CUSTOMER_NUM,
                    0,
                    0,
                    ROUND((LEAVE_INTENT_ORDER_NUM / ADD_INTENT_CUSTOMER_NUM) * 100,
                          2)) / 9.0000 * 6) end) 留存意向客户订单转化率得分,
       (case when ROUND(DECODE(DELIVERY_QTY,
                    0,
                    0,
                    ROUND((RETAIN_SALE_CAR_NUM / DELIVERY_QTY) * 100, 2)) /
             10.0000 * 8)>8 then 8 else ROUND(DECODE(DELIVERY_QTY,
                    0,
                    0,
                    ROUND((RETAIN_SALE_CAR_NUM / DELIVERY_QTY) * 100, 2)) /
             10.0000 * 8) end) 保有客户交车结构比得分,
             
             
             
             ( (case when ROUND(DECODE(target_value,
                    0,
                    0,
                    ROUND((ADD_NEW_CUSTOMER_NUM / target_value) * 100, 2)) /
             100.0000 * 14)>14 then 14 else ROUND(DECODE(target_value,
                    0,
                    0,
                    ROUND((ADD_NEW_CUSTOMER_NUM / target_value) * 100, 2)) /
             100.0000 * 14) end)+
       (case when ROUND(DECODE(ADD_NEW_CUSTOMER_NUM,
                    0,
                    0,
                    ROUND((TEST_DRIVE_CAR_NUM / ADD_NEW_CUSTOMER_NUM) * 100, 2)) /
             40.0000 * 6)>6 then 6 else ROUND(DECODE(ADD_NEW_CUSTOMER_NUM,
                    0,
                    0,
                    ROUND((TEST_DRIVE_CAR_NUM / ADD_NEW_CUSTOMER_NUM) * 100, 2)) /
             40.0000 * 6) end) +
      (case when ROUND(DECODE(ADD_NEW_CUSTOMER_NUM,
                    0,
                    0,
                    ROUND((ADD_INTENT_ORDER_NUM / ADD_NEW_CUSTOMER_NUM) * 100, 2)) /
             25.0000 * 6)>6 then 6 else ROUND(DECODE(ADD_NEW_CUSTOMER_NUM,
                    0,
                    0,
                    ROUND((ADD_INTENT_ORDER_NUM / ADD_NEW_CUSTOMER_NUM) * 100, 2)) /
             25.0000 * 6) end) +
       (case when ROUND(DECODE(ADD_INTENT_CUSTOMER_NUM,
                    0,
                    0,
                    ROUND((LEAVE_INTENT_ORDER_NUM / ADD_INTENT_CUSTOMER_NUM) * 100,
                          2)) / 9.0000 * 6)>6 then 6 else ROUND(DECODE(ADD_INTENT_CUSTOMER_NUM,
                    0,
                    0,
                    ROUND((LEAVE_INTENT_ORDER_NUM / ADD_INTENT_CUSTOMER_NUM) * 100,
                          2)) / 9.0000 * 6) end) +
       (case when ROUND(DECODE(DELIVERY_QTY,
                    0,
                    0,
                    ROUND((RETAIN_SALE_CAR_NUM / DELIVERY_QTY) * 100, 2)) /
             10.0000 * 8)>8 then 8 else ROUND(DECODE(DELIVERY_QTY,
                    0,
                    0,
                    ROUND((RETAIN_SALE_CAR_NUM / DELIVERY_QTY) * 100, 2)) /
             10.0000 * 8) end) )得分合计
             
  FROM (SELECT V.DLR_ID,
               SUM(target_value) target_value,
               SUM(DEALER_PLAN_NUM) DEALER_PLAN_NUM,
               SUM(DEALER_FACT_NUM) DEALER_FACT_NUM,
               SUM(ADD_NEW_CUSTOMER_NUM) ADD_NEW_CUSTOMER_NUM,
               SUM(TEST_DRIVE_CAR_NUM) TEST_DRIVE_CAR_NUM,
               SUM(ADD_INTENT_ORDER_NUM) ADD_INTENT_ORDER_NUM,
               SUM(ADD_INTENT_CUSTOMER_NUM) ADD_INTENT_CUSTOMER_NUM,
               SUM(LEAVE_INTENT_ORDER_NUM) LEAVE_INTENT_ORDER_NUM,
               SUM(DELIVERY_QTY) DELIVERY_QTY,
               SUM(RETAIN_SALE_CAR_NUM) RETAIN_SALE_CAR_NUM
          FROM T_VE_CAP_VOPR_DLRKPI_INFO V
         INNER JOIN T_MDM_ORG_DLR D ON v.dlr_id = d.DLR_ID AND v.car_brand_code=@CAR_BRAND_CODE --传入品牌
          left join T_VE_BU_PUR_MONTH_TARGET T on d.dlr_id = t.dlr_id
                                      and T.TARGET_TYPE_ID in
                                          (select a.target_type_id
                                             from T_VE_DB_TARGET_TYPE A
                                            where target_type_name =
                                                  '展厅新增意向客户数目标'
                                              and a.car_brand_code = @CAR_BRAND_CODE)--传入品牌
                                      and T.Is_Enable = 1
                                     and t.target_month = v.KPI_YEAR_AND_MONTH
         WHERE 1 = 1 and v.KPI_YEAR_AND_MONTH between @START_DATE and @END_DATE  --传入日期
         GROUP BY V.DLR_ID) T
 INNER JOIN T_MDM_ORG_DLR D on T.dlr_id = d.DLR_ID
 INNER JOIN T_MDM_ORG_BIG_AREA P ON D.BIG_AREA_ID = P.BIG_AREA_ID
 INNER JOIN t_Ve_Cap_Base_Referdlr_Info I ON i.DLR_ID = d.DLR_ID
 INNER JOIN T_VE_CAP_BASE_REFERENCE_SYS R ON i.reference_id =r.reference_id

 group by p.big_area_name,
          r.REFERENCE_NAME,
          D.DLR_SHORT_NAME,
          d.dlr_code,
          DEALER_PLAN_NUM,
          target_value,
          TEST_DRIVE_CAR_NUM,
          ADD_NEW_CUSTOMER_NUM,
          DEALER_FACT_NUM,
          ADD_INTENT_ORDER_NUM,
          LEAVE_INTENT_ORDER_NUM,
          ADD_INTENT_CUSTOMER_NUM,
          RETAIN_SALE_CAR_NUM,
          DELIVERY_QTY
 order by p.big_area_name, r.REFERENCE_NAME)");
                // Same binding as the filtered branch. DLR_ID is not referenced in this SQL, so
                // its value does not matter here.
                dt = sqlhelp.Query(dicparam);
                // Same "DT" key as the filtered branch, so callers handle both cases alike.
                result["DT"] = dt;
            }
            // The dictionary always holds "DT" here, because each branch sets it before reaching
            // this point.
            return result;
        }
    }
}
