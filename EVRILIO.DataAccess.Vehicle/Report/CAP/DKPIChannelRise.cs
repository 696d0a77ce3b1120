/*
 * Builds one large Oracle query that compares summed KPI values over a reference period against a
 * query period, and returns the result table in a dictionary. The single method copies the
 * caller's parameters and doubles single quotes in the date, employee, brand and series values
 * before splicing them into the SQL text. It then hands the text to a SqlQueryParser and runs it
 * with the caller's original dictionary. The SQL stacks national, big-area, dealer and sub-area
 * rows for four channel views, each with an all-series row and one row per selected series.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using System.Linq;
using EVRILIO.Tools;
using VELTALIX.TEC.Data.Data2;

namespace EVRILIO.DataAccess.Vehicle.Report.CAP
{
    /// <summary>
    /// Holds no fields, so instances carry no state between calls; each call to the method creates
    /// its own parser, dictionaries and SQL text.
    /// </summary>
    public class DKPIChannelRise
    {
        /// <summary>
        /// Expects the keys CAN_START_DATE, CAN_END_DATE, CHA_START_DATE, CHA_END_DATE, EMP_ID,
        /// CAR_BRAND_CODE, CAR_SERIES_CODE and DLR_CODE. A missing key throws KeyNotFoundException,
        /// and a null value throws NullReferenceException from ToString, before any SQL is run.
        /// Dates go through To_Date with 'yyyy-mm-dd', so they must use that text form. The CAN_*
        /// pair bounds the KPIS_VALUE sums and the CHA_* pair bounds the kpis_data1 sums. Both
        /// ranges include their end days, because both sides are truncated to the day. The method
        /// returns both sums side by side and computes no ratio itself.
        /// </summary>
        public IDictionary<string, object> QueryKPIChannelRise(IDictionary<string, object> dicparam)
        {
            // Result dictionary handed back to the caller; it gets exactly one entry, "DT". Note
            // the near-identical name to the parameter dicparam, which is a different object.
            IDictionary<string, object> dicparams = new Dictionary<string, object>();
            // Starts as null and is only assigned from Query; if Query throws, the method returns
            // nothing and the exception passes to the caller.
            DataTable dt_Result = null;
            // Used in two steps below: Sql receives the finished query text first, then Query runs
            // it with the parameter dictionary. A fresh instance per call keeps one call's SQL
            // from reaching another.
            SqlQueryParser sqlQueryParser = new SqlQueryParser();
            // Keeps a reference to the caller's untouched dictionary before dicparam is rebound to
            // a copy. The parser's Query therefore receives the original values, not the
            // quote-doubled ones spliced into the SQL text.
            IDictionary<string, object> dicQuery = dicparam;
            // Works on a copy so the escaping below does not change the caller's dictionary. A
            // null argument throws ArgumentNullException here. This constructor uses the default
            // case-sensitive key comparer whatever comparer the source used, so the exact
            // upper-case key names are required from here on.
            dicparam = new Dictionary<string, object>(dicparam);
            // Doubles every single quote in these five values, because each one is spliced inside
            // a quoted SQL literal. For example, an EMP_ID of ab'c becomes ab''c, and S.EMP_ID
            // ='ab''c' still reads as one literal. DLR_CODE is not in this list; its text goes
            // through StringHelper.GetQueryConditionUseOr instead.
            foreach (string key in new[] { "CAN_START_DATE", "CAN_END_DATE", "CHA_START_DATE", "CHA_END_DATE", "EMP_ID" })
                dicparam[key] = dicparam[key].ToString().Replace("'", "''");
            // The SQL splices the brand bare after car_brand_code=, so the value must carry its
            // own quotes. Outer quotes are stripped first so that quoted and unquoted input come
            // out the same. For example, 'X1' and X1 both become 'X1', and a'b becomes 'a''b'. An
            // empty brand becomes '' and is compared as such.
            dicparam["CAR_BRAND_CODE"] = "'" + dicparam["CAR_BRAND_CODE"].ToString().Trim('\'').Replace("'", "''") + "'";
            // Expects the series codes already joined by ',' without outer quotes, because the SQL
            // wraps the value as in('...'). Each piece has its quotes doubled and is then rejoined
            // with the same separator. For example, A','B'C splits into A and B'C and rejoins as
            // A','B''C, giving in('A','B''C'). An empty value yields in(''), which matches only a
            // code equal to the empty string.
            dicparam["CAR_SERIES_CODE"] = string.Join("','", dicparam["CAR_SERIES_CODE"].ToString().Split(new[] { "','" }, StringSplitOptions.None).Select(s => s.Replace("'", "''")).ToArray());

            // Three unioned sections produce seven columns, named after the first branch:
            // BIG_AREA_NAME, reference_name, COPNAME_S, BASE_CAR_SERIES_CN, KPIS_VALUE, kpis_data1
            // and type1. Each section repeats one pattern over the DLR, VIP, NET and TOTAL views,
            // which are tagged type1 and order2 values 1 to 4. The pattern pairs an order1=1
            // all-series row with order1=2 rows for each enabled series in CAR_SERIES_CODE. Left
            // joins keep areas, dealers and series that have no KPI rows, with null sums. The
            // ordering columns ORDER_NO, orderno1, orderno2, order1, order2 and order3 sort rows
            // inside each block and are dropped from the final projection.
            sqlQueryParser.Sql(
            @"--全国
select BIG_AREA_NAME,BIG_AREA_NAME reference_name,BIG_AREA_NAME COPNAME_S,BASE_CAR_SERIES_CN,KPIS_VALUE,kpis_data1,type1 from (select *
  from (select *
          from (select *
                  from (select '全国' BIG_AREA_NAME,
                               '全车系' BASE_CAR_SERIES_CN,
                               a.KPIS_VALUE,
                               b.KPIS_VALUE kpis_data1,
                               0 ORDER_NO,
                               1 orderno1,
                               1 order1,'展厅' type1,1 order2
                          from (select sum(KPIS_VALUE) KPIS_VALUE
                                  from V_VE_CAP_NEWKPIS_DLR_CMT
                                 where trunc(KPIS_DATE, 'dd') >=
                                       trunc(To_Date('" + dicparam["CAN_START_DATE"].ToString() + @"', 'yyyy-mm-dd'),--参照开始日期(分母)：
                                             'dd')
                                   AND trunc(KPIS_DATE, 'dd') <=
                                       trunc(To_Date('" + dicparam["CAN_END_DATE"].ToString() + @"', 'yyyy-mm-dd'),--参照结束日期(分母)：
                                             'dd')
 AND car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @"  --传入品牌
                                   and BASE_CAR_SERIES_CODE in
                                       (SELECT distinct BASE_SERIES_CODE
                                          FROM T_MDM_VE_BASE_SERIES
                                         WHERE Is_Enable = '1')) a,
                               (select sum(KPIS_VALUE) KPIS_VALUE
                                  from V_VE_CAP_NEWKPIS_DLR_CMT
                                 where trunc(KPIS_DATE, 'dd') >=
                                       trunc(To_Date('" + dicparam["CHA_START_DATE"].ToString() + @"', 'yyyy-mm-dd'),--查询开始日期(分子)：
                                             'dd')
                                   AND trunc(KPIS_DATE, 'dd') <=
                                       trunc(To_Date('" + dicparam["CHA_END_DATE"].ToString() + @"', 'yyyy-mm-dd'),--查询结束日期(分子)：
                                             'dd')
 AND car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @"  --传入品牌
                                   and BASE_CAR_SERIES_CODE in
                                       (SELECT distinct BASE_SERIES_CODE
                                          FROM T_MDM_VE_BASE_SERIES
                                         WHERE Is_Enable = '1')) b)
                union all
                select *
                  from (select '全国' BIG_AREA_NAME,
                               a.BASE_CAR_SERIES_CN,
                               b.KPIS_VALUE,
                               c.KPIS_VALUE kpis_data1,
                               0 ORDER_NO,
                               a.orderno1 orderno1,
                               2 order1,'展厅' type1,1 order2
                          from (select distinct (BASE_CAR_SERIES_CN) BASE_CAR_SERIES_CN,
                                                ORDER_NO orderno1
                                  FROM T_MDM_VE_BASE_SERIES B
                                 WHERE B.Is_Enable = '1' and b.BASE_SERIES_CODE in('" + dicparam["CAR_SERIES_CODE"].ToString() + @"') --传入车系 
                                 AND b.car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @"--传入品牌
                                 order by ORDER_NO) a
                          left join (select t.BASE_CAR_SERIES_CN,
                                           sum(KPIS_VALUE) KPIS_VALUE
                                      from V_VE_CAP_NEWKPIS_DLR_CMT t
                                     where trunc(KPIS_DATE, 'dd') >=
                                           trunc(To_Date('" + dicparam["CAN_START_DATE"].ToString() + @"',
                                                         'yyyy-mm-dd'),
                                                 'dd')
                                       AND trunc(KPIS_DATE, 'dd') <=
                                           trunc(To_Date('" + dicparam["CAN_END_DATE"].ToString() + @"',
                                                         'yyyy-mm-dd'),
                                                 'dd')
                                     group by BASE_CAR_SERIES_CN) b on a.BASE_CAR_SERIES_CN =
                                                                        b.BASE_CAR_SERIES_CN
                          left join (select t.BASE_CAR_SERIES_CN,
                                           sum(KPIS_VALUE) KPIS_VALUE
                                      from V_VE_CAP_NEWKPIS_DLR_CMT t
                                     where trunc(KPIS_DATE, 'dd') >=
                                           trunc(To_Date('" + dicparam["CHA_START_DATE"].ToString() + @"',
                                                         'yyyy-mm-dd'),
                                                 'dd')
                                       AND trunc(KPIS_DATE, 'dd') <=
                                           trunc(To_Date('" + dicparam["CHA_END_DATE"].ToString() + @"',
                                                         'yyyy-mm-dd'),
                                                 'dd')
                                     group by BASE_CAR_SERIES_CN) c on a.BASE_CAR_SERIES_CN =
                                                                        c.BASE_CAR_SERIES_CN))
         order by orderno1, order1)
union all
select *
  from (select *
          from (select *
                  from (select '全国' BIG_AREA_NAME,
                               '全车系' BASE_CAR_SERIES_CN,
                               a.KPIS_VALUE,
                               b.KPIS_VALUE kpis_data1,
                               0 ORDER_NO,
                               1 orderno1,
                               1 order1,'大客户' type1,2 order2
                          from (select sum(KPIS_VALUE) KPIS_VALUE
                                  from V_VE_CAP_NEWKPIS_VIP_CMT
                                 where trunc(KPIS_DATE, 'dd') >=
                                       trunc(To_Date('" + dicparam["CAN_START_DATE"].ToString() + @"', 'yyyy-mm-dd'),
                                             'dd')
                                   AND trunc(KPIS_DATE, 'dd') <=
                                       trunc(To_Date('" + dicparam["CAN_END_DATE"].ToString() + @"', 'yyyy-mm-dd'),
                                             'dd')
 AND car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @"  --传入品牌
                                   and BASE_CAR_SERIES_CODE in
                                       (SELECT distinct BASE_SERIES_CODE
                                          FROM T_MDM_VE_BASE_SERIES
                                         WHERE Is_Enable = '1')) a,
                               (select sum(KPIS_VALUE) KPIS_VALUE
                                  from V_VE_CAP_NEWKPIS_VIP_CMT
                                 where trunc(KPIS_DATE, 'dd') >=
                                       trunc(To_Date('" + dicparam["CHA_START_DATE"].ToString() + @"', 'yyyy-mm-dd'),
                                             'dd')
                                   AND trunc(KPIS_DATE, 'dd') <=
                                       trunc(To_Date('" + dicparam["CHA_END_DATE"].ToString() + @"', 'yyyy-mm-dd'),
                                             'dd')
 AND car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @"  --传入品牌
                                   and BASE_CAR_SERIES_CODE in
                                       (SELECT distinct BASE_SERIES_CODE
                                          FROM T_MDM_VE_BASE_SERIES
                                         WHERE Is_Enable = '1')) b)
                union all
                select *
                  from (select '全国' BIG_AREA_NAME,
                               a.BASE_CAR_SERIES_CN,
                               b.KPIS_VALUE,
                               c.KPIS_VALUE kpis_data1,
                               0 ORDER_NO,
                               a.orderno1 orderno1,
                               2 order1,'大客户' type1,2 order2
                          from (select distinct (BASE_CAR_SERIES_CN) BASE_CAR_SERIES_CN,
                                                ORDER_NO orderno1
                                  FROM T_MDM_VE_BASE_SERIES B
                                 WHERE B.Is_Enable = '1' and b.BASE_SERIES_CODE in('" + dicparam["CAR_SERIES_CODE"].ToString() + @"') --传入车系
                                AND b.car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @"--传入品牌
                                 order by ORDER_NO) a
                          left join (select t.BASE_CAR_SERIES_CN,
                                           sum(KPIS_VALUE) KPIS_VALUE
                                      from V_VE_CAP_NEWKPIS_VIP_CMT t
                                     where trunc(KPIS_DATE, 'dd') >=
                                           trunc(To_Date('" + dicparam["CAN_START_DATE"].ToString() + @"',
                                                         'yyyy-mm-dd'),
                                                 'dd')
                                       AND trunc(KPIS_DATE, 'dd') <=
                                           trunc(To_Date('" + dicparam["CAN_END_DATE"].ToString() + @"',
                                                         'yyyy-mm-dd'),
                                                 'dd')
                                     group by BASE_CAR_SERIES_CN) b on a.BASE_CAR_SERIES_CN =
                                                                        b.BASE_CAR_SERIES_CN
                          left join (select t.BASE_CAR_SERIES_CN,
                                           sum(KPIS_VALUE) KPIS_VALUE
                                      from V_VE_CAP_NEWKPIS_VIP_CMT t
                                     where trunc(KPIS_DATE, 'dd') >=
                                           trunc(To_Date('" + dicparam["CHA_START_DATE"].ToString() + @"',
                                                         'yyyy-mm-dd'),
                                                 'dd')
                                       AND trunc(KPIS_DATE, 'dd') <=
                                           trunc(To_Date('" + dicparam["CHA_END_DATE"].ToString() + @"',
                                                         'yyyy-mm-dd'),
                                                 'dd')
                                     group by BASE_CAR_SERIES_CN) c on a.BASE_CAR_SERIES_CN =
                                                                        c.BASE_CAR_SERIES_CN))
         order by orderno1, order1)
union all
select *
  from (select *
          from (select *
                  from (select '全国' BIG_AREA_NAME,
                               '全车系' BASE_CAR_SERIES_CN,
                               a.KPIS_VALUE,
                               b.KPIS_VALUE kpis_data1,
                               0 ORDER_NO,
                               1 orderno1,
                               1 order1,'二网' type1,3 order2
                          from (select sum(KPIS_VALUE) KPIS_VALUE
                                  from V_VE_CAP_NEWKPIS_NET_CMT
                                 where trunc(KPIS_DATE, 'dd') >=
                                       trunc(To_Date('" + dicparam["CAN_START_DATE"].ToString() + @"', 'yyyy-mm-dd'),
                                             'dd')
                                   AND trunc(KPIS_DATE, 'dd') <=
                                       trunc(To_Date('" + dicparam["CAN_END_DATE"].ToString() + @"', 'yyyy-mm-dd'),
                                             'dd')
 AND car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @"  --传入品牌
                                   and BASE_CAR_SERIES_CODE in
                                       (SELECT distinct BASE_SERIES_CODE
                                          FROM T_MDM_VE_BASE_SERIES
                                         WHERE Is_Enable = '1')) a,
                               (select sum(KPIS_VALUE) KPIS_VALUE
                                  from V_VE_CAP_NEWKPIS_NET_CMT
                                 where trunc(KPIS_DATE, 'dd') >=
                                       trunc(To_Date('" + dicparam["CHA_START_DATE"].ToString() + @"', 'yyyy-mm-dd'),
                                             'dd')
                                   AND trunc(KPIS_DATE, 'dd') <=
                                       trunc(To_Date('" + dicparam["CHA_END_DATE"].ToString() + @"', 'yyyy-mm-dd'),
                                             'dd')
 AND car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @"  --传入品牌
                                   and BASE_CAR_SERIES_CODE in
                                       (SELECT distinct BASE_SERIES_CODE
                                          FROM T_MDM_VE_BASE_SERIES
                                         WHERE Is_Enable = '1')) b)
                union all
                select *
                  from (select '全国' BIG_AREA_NAME,
                               a.BASE_CAR_SERIES_CN,
                               b.KPIS_VALUE,
                               c.KPIS_VALUE kpis_data1,
                               0 ORDER_NO,
                               a.orderno1 orderno1,
                               2 order1,'二网' type1,3 order2
                          from (select distinct (BASE_CAR_SERIES_CN) BASE_CAR_SERIES_CN,
                                                ORDER_NO orderno1
                                  FROM T_MDM_VE_BASE_SERIES B
                                 WHERE B.Is_Enable = '1' and b.BASE_SERIES_CODE in('" + dicparam["CAR_SERIES_CODE"].ToString() + @"') --传入车系
                                 AND b.car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @"--传入品牌
                                 order by ORDER_NO) a
                          left join (select t.BASE_CAR_SERIES_CN,
                                           sum(KPIS_VALUE) KPIS_VALUE
                                      from V_VE_CAP_NEWKPIS_NET_CMT t
                                     where trunc(KPIS_DATE, 'dd') >=
                                           trunc(To_Date('" + dicparam["CAN_START_DATE"].ToString() + @"',
                                                         'yyyy-mm-dd'),
                                                 'dd')
                                       AND trunc(KPIS_DATE, 'dd') <=
                                           trunc(To_Date('" + dicparam["CAN_END_DATE"].ToString() + @"',
                                                         'yyyy-mm-dd'),
                                                 'dd')
                                     group by BASE_CAR_SERIES_CN) b on a.BASE_CAR_SERIES_CN =
                                                                        b.BASE_CAR_SERIES_CN
                          left join (select t.BASE_CAR_SERIES_CN,
                                           sum(KPIS_VALUE) KPIS_VALUE
                                      from V_VE_CAP_NEWKPIS_NET_CMT t
                                     where trunc(KPIS_DATE, 'dd') >=
                                           trunc(To_Date('" + dicparam["CHA_START_DATE"].ToString() + @"',
                                                         'yyyy-mm-dd'),
                                                 'dd')
                                       AND trunc(KPIS_DATE, 'dd') <=
                                           trunc(To_Date('" + dicparam["CHA_END_DATE"].ToString() + @"',
                                                         'yyyy-mm-dd'),
                                                 'dd')
                                     group by BASE_CAR_SERIES_CN) c on a.BASE_CAR_SERIES_CN =
                                                                        c.BASE_CAR_SERIES_CN))
         order by orderno1, order1)
union all
select *
  from (select *
          from (select *
                  from (select '全国' BIG_AREA_NAME,
                               '全车系' BASE_CAR_SERIES_CN,
                               a.KPIS_VALUE,
                               b.KPIS_VALUE kpis_data1,
                               0 ORDER_NO,
                               1 orderno1,
                               1 order1,'合计' type1,4 order2
                          from (select sum(KPIS_VALUE) KPIS_VALUE
                                  from V_VE_CAP_NEWKPIS_TOTAL_CMT
                                 where trunc(KPIS_DATE, 'dd') >=
                                       trunc(To_Date('" + dicparam["CAN_START_DATE"].ToString() + @"', 'yyyy-mm-dd'),
                                             'dd')
                                   AND trunc(KPIS_DATE, 'dd') <=
                                       trunc(To_Date('" + dicparam["CAN_END_DATE"].ToString() + @"', 'yyyy-mm-dd'),
                                             'dd')
 AND car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @"  --传入品牌
                                   and BASE_CAR_SERIES_CODE in
                                       (SELECT distinct BASE_SERIES_CODE
                                          FROM T_MDM_VE_BASE_SERIES
                                         WHERE Is_Enable = '1')) a,
                               (select sum(KPIS_VALUE) KPIS_VALUE
                                  from V_VE_CAP_NEWKPIS_TOTAL_CMT
                                 where trunc(KPIS_DATE, 'dd') >=
                                       trunc(To_Date('" + dicparam["CHA_START_DATE"].ToString() + @"', 'yyyy-mm-dd'),
                                             'dd')
                                   AND trunc(KPIS_DATE, 'dd') <=
                                       trunc(To_Date('" + dicparam["CHA_END_DATE"].ToString() + @"', 'yyyy-mm-dd'),
                                             'dd')
 AND car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @"  --传入品牌
                                   and BASE_CAR_SERIES_CODE in
                                       (SELECT distinct BASE_SERIES_CODE
                                          FROM T_MDM_VE_BASE_SERIES
                                         WHERE Is_Enable = '1')) b)
                union all
                select *
                  from (select '全国' BIG_AREA_NAME,
                               a.BASE_CAR_SERIES_CN,
                               b.KPIS_VALUE,
                               c.KPIS_VALUE kpis_data1,
                               0 ORDER_NO,
                               a.orderno1 orderno1,
                               2 order1,'合计' type1,4 order2
                          from (select distinct (BASE_CAR_SERIES_CN) BASE_CAR_SERIES_CN,
                                                ORDER_NO orderno1
                                  FROM T_MDM_VE_BASE_SERIES B
                                 WHERE B.Is_Enable = '1' and b.BASE_SERIES_CODE in('" + dicparam["CAR_SERIES_CODE"].ToString() + @"') --传入车系
                                 AND b.car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @"--传入品牌
                                 order by ORDER_NO) a
                          left join (select t.BASE_CAR_SERIES_CN,
                                           sum(KPIS_VALUE) KPIS_VALUE
                                      from V_VE_CAP_NEWKPIS_TOTAL_CMT t
                                     where trunc(KPIS_DATE, 'dd') >=
                                           trunc(To_Date('" + dicparam["CAN_START_DATE"].ToString() + @"',
                                                         'yyyy-mm-dd'),
                                                 'dd')
                                       AND trunc(KPIS_DATE, 'dd') <=
                                           trunc(To_Date('" + dicparam["CAN_END_DATE"].ToString() + @"',
                                                         'yyyy-mm-dd'),
                                                 'dd')
                                     group by BASE_CAR_SERIES_CN) b on a.BASE_CAR_SERIES_CN =
                                                                        b.BASE_CAR_SERIES_CN
                          left join (select t.BASE_CAR_SERIES_CN,
                                           sum(KPIS_VALUE) KPIS_VALUE
                                      from V_VE_CAP_NEWKPIS_TOTAL_CMT t
                                     where trunc(KPIS_DATE, 'dd') >=
                                           trunc(To_Date('" + dicparam["CHA_START_DATE"].ToString() + @"',
                                                         'yyyy-mm-dd'),
                                                 'dd')
                                       AND trunc(KPIS_DATE, 'dd') <=
                                           trunc(To_Date('" + dicparam["CHA_END_DATE"].ToString() + @"',
                                                         'yyyy-mm-dd'),
                                                 'dd')
                                     group by BASE_CAR_SERIES_CN) c on a.BASE_CAR_SERIES_CN =
                                                                        c.BASE_CAR_SERIES_CN))
         order by orderno1, order1))
         union all --大区
         select BIG_AREA_NAME,BIG_AREA_NAME reference_name,BIG_AREA_NAME COPNAME_S,BASE_CAR_SERIES_CN,KPIS_VALUE,kpis_data1,type1 from (select * from (select * from (select * from (select * from(select P.BIG_AREA_NAME BIG_AREA_NAME,'全车系' BASE_CAR_SERIES_CN,a.KPIS_VALUE,b.KPIS_VALUE kpis_data1,p.ORDER_NO,1 orderno1 ,1 order1,'展厅' type1,1 order2 from T_MDM_ORG_BIG_AREA P
left join
(select BIG_AREA_NAME BIG_AREA_NAME, sum(KPIS_VALUE) KPIS_VALUE, ORDER_NO
  from V_VE_CAP_NEWKPIS_DLR_CMT
 where trunc(KPIS_DATE, 'dd') >=
       trunc(To_Date('" + dicparam["CAN_START_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   AND trunc(KPIS_DATE, 'dd') <=
       trunc(To_Date('" + dicparam["CAN_END_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   and BASE_CAR_SERIES_CODE in (SELECT distinct BASE_SERIES_CODE
                             FROM T_MDM_VE_BASE_SERIES
                            WHERE IS_ENABLE = '1' AND CAR_BRAND_CODE=" + dicparam["CAR_BRAND_CODE"].ToString() + @"--传入品牌
                            )
 group by BIG_AREA_NAME, ORDER_NO
 order by ORDER_NO, BIG_AREA_NAME) a on a.BIG_AREA_NAME=P.BIG_AREA_NAME
 left join
 (select BIG_AREA_NAME BIG_AREA_NAME, sum(KPIS_VALUE) KPIS_VALUE, ORDER_NO
  from V_VE_CAP_NEWKPIS_DLR_CMT
 where trunc(KPIS_DATE, 'dd') >=
       trunc(To_Date('" + dicparam["CHA_START_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   AND trunc(KPIS_DATE, 'dd') <=
       trunc(To_Date('" + dicparam["CHA_END_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   and BASE_CAR_SERIES_CODE in (SELECT distinct BASE_SERIES_CODE
                             FROM T_MDM_VE_BASE_SERIES
                            WHERE IS_ENABLE = '1'  AND CAR_BRAND_CODE=" + dicparam["CAR_BRAND_CODE"].ToString() + @"--传入品牌
                             )
 group by BIG_AREA_NAME, ORDER_NO
 order by ORDER_NO, BIG_AREA_NAME)b on b.BIG_AREA_NAME=P.BIG_AREA_NAME order by p.ORDER_NO)
 
union all
select * from (
select a.BIG_AREA_NAME,a.BASE_CAR_SERIES_CN,b.KPIS_VALUE,c.KPIS_VALUE kpis_data1,a.ORDER_NO,a.orderno1 orderno1,2 order1,'展厅' type1,1 order2 from (select * from (SELECT distinct (P.BIG_AREA_NAME) BIG_AREA_NAME, p.ORDER_NO
  FROM T_MDM_ORG_BIG_AREA P
 order by p.ORDER_NO) a,(select distinct (BASE_CAR_SERIES_CN) BASE_CAR_SERIES_CN, ORDER_NO orderno1
  FROM T_MDM_VE_BASE_SERIES B
 WHERE B.IS_ENABLE = '1' and b.BASE_SERIES_CODE in('" + dicparam["CAR_SERIES_CODE"].ToString() + @"') --传入车系
 AND CAR_BRAND_CODE=" + dicparam["CAR_BRAND_CODE"].ToString() + @"--传入品牌
 order by ORDER_NO) b) a
 left join (select BIG_AREA_NAME BIG_AREA_NAME, t.BASE_CAR_SERIES_CN, sum(KPIS_VALUE) KPIS_VALUE, ORDER_NO
  from V_VE_CAP_NEWKPIS_DLR_CMT t
 where trunc(KPIS_DATE, 'dd') >=
       trunc(To_Date('" + dicparam["CAN_START_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   AND trunc(KPIS_DATE, 'dd') <=
       trunc(To_Date('" + dicparam["CAN_END_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
 group by BASE_CAR_SERIES_CN, BIG_AREA_NAME, ORDER_NO
 order by ORDER_NO, BIG_AREA_NAME) b on a.BIG_AREA_NAME=b.BIG_AREA_NAME and a.BASE_CAR_SERIES_CN=b.BASE_CAR_SERIES_CN
 left join (select BIG_AREA_NAME BIG_AREA_NAME, t.BASE_CAR_SERIES_CN, sum(KPIS_VALUE) KPIS_VALUE, ORDER_NO
  from V_VE_CAP_NEWKPIS_DLR_CMT t
 where trunc(KPIS_DATE, 'dd') >=
       trunc(To_Date('" + dicparam["CHA_START_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   AND trunc(KPIS_DATE, 'dd') <=
       trunc(To_Date('" + dicparam["CHA_END_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
 group by BASE_CAR_SERIES_CN, BIG_AREA_NAME, ORDER_NO
 order by ORDER_NO, BIG_AREA_NAME) c on a.BIG_AREA_NAME=c.BIG_AREA_NAME and a.BASE_CAR_SERIES_CN=c.BASE_CAR_SERIES_CN)) 
 order by ORDER_NO,order1,orderno1)
 union all
 select *
  from (select *
  from (select *
          from (select P.BIG_AREA_NAME BIG_AREA_NAME,
                       '全车系' BASE_CAR_SERIES_CN,
                       a.KPIS_VALUE,
                       b.KPIS_VALUE kpis_data1,
                       p.ORDER_NO,
                       1 orderno1,
                       1 order1,'大客户' type1,2 order2
                  from T_MDM_ORG_BIG_AREA P
                  left join (select BIG_AREA_NAME BIG_AREA_NAME,
                                   sum(KPIS_VALUE) KPIS_VALUE,
                                   ORDER_NO
                              from V_VE_CAP_NEWKPIS_VIP_CMT
                             where trunc(KPIS_DATE, 'dd') >=
                                   trunc(To_Date('" + dicparam["CAN_START_DATE"].ToString() + @"', 'yyyy-mm-dd'),
                                         'dd')
                               AND trunc(KPIS_DATE, 'dd') <=
                                   trunc(To_Date('" + dicparam["CAN_END_DATE"].ToString() + @"', 'yyyy-mm-dd'),
                                         'dd')
                               and BASE_CAR_SERIES_CODE in
                                   (SELECT distinct BASE_CAR_SERIES_CODE
                                      FROM T_MDM_VE_BASE_SERIES
                                     WHERE IS_ENABLE = '1' AND CAR_BRAND_CODE=" + dicparam["CAR_BRAND_CODE"].ToString() + @"--传入品牌
                                     )
                             group by BIG_AREA_NAME, ORDER_NO
                             order by ORDER_NO, BIG_AREA_NAME) a on a.BIG_AREA_NAME =
                                                             P.BIG_AREA_NAME
                  left join (select BIG_AREA_NAME BIG_AREA_NAME,
                                   sum(KPIS_VALUE) KPIS_VALUE,
                                   ORDER_NO
                              from V_VE_CAP_NEWKPIS_VIP_CMT
                             where trunc(KPIS_DATE, 'dd') >=
                                   trunc(To_Date('" + dicparam["CHA_START_DATE"].ToString() + @"', 'yyyy-mm-dd'),
                                         'dd')
                               AND trunc(KPIS_DATE, 'dd') <=
                                   trunc(To_Date('" + dicparam["CHA_END_DATE"].ToString() + @"', 'yyyy-mm-dd'),
                                         'dd')
                               and BASE_CAR_SERIES_CODE in
                                   (SELECT distinct BASE_CAR_SERIES_CODE
                                      FROM T_MDM_VE_BASE_SERIES
                                     WHERE IS_ENABLE = '1' AND CAR_BRAND_CODE=" + dicparam["CAR_BRAND_CODE"].ToString() + @"--传入品牌
                                     )
                             group by BIG_AREA_NAME, ORDER_NO
                             order by ORDER_NO, BIG_AREA_NAME) b on b.BIG_AREA_NAME =
                                                             P.BIG_AREA_NAME
                 order by p.ORDER_NO)
        
        union all
        select *
          from (select a.BIG_AREA_NAME,
                       a.BASE_CAR_SERIES_CN,
                       b.KPIS_VALUE,
                       c.KPIS_VALUE kpis_data1,
                       a.ORDER_NO,
                       a.orderno1 orderno1,
                       2 order1,'大客户' type1,2 order2
                  from (select *
                          from (SELECT distinct (P.BIG_AREA_NAME) BIG_AREA_NAME, p.ORDER_NO
  FROM T_MDM_ORG_BIG_AREA P
 order by p.ORDER_NO) a,
                               (select distinct (BASE_CAR_SERIES_CN) BASE_CAR_SERIES_CN,
                                                ORDER_NO orderno1
                                  FROM T_MDM_VE_BASE_SERIES B
                                 WHERE B.IS_ENABLE = '1' and b.BASE_SERIES_CODE in('" + dicparam["CAR_SERIES_CODE"].ToString() + @"') --传入车系
                                  AND CAR_BRAND_CODE=" + dicparam["CAR_BRAND_CODE"].ToString() + @"--传入品牌
                                 order by ORDER_NO) b) a
                  left join (select BIG_AREA_NAME BIG_AREA_NAME,
                                   t.BASE_CAR_SERIES_CN,
                                   sum(KPIS_VALUE) KPIS_VALUE,
                                   ORDER_NO
                              from V_VE_CAP_NEWKPIS_VIP_CMT t
                             where trunc(KPIS_DATE, 'dd') >=
                                   trunc(To_Date('" + dicparam["CAN_START_DATE"].ToString() + @"', 'yyyy-mm-dd'),
                                         'dd')
                               AND trunc(KPIS_DATE, 'dd') <=
                                   trunc(To_Date('" + dicparam["CAN_END_DATE"].ToString() + @"', 'yyyy-mm-dd'),
                                         'dd')
                             group by BASE_CAR_SERIES_CN, BIG_AREA_NAME, ORDER_NO
                             order by ORDER_NO, BIG_AREA_NAME) b on a.BIG_AREA_NAME =
                                                             b.BIG_AREA_NAME
                                                         and a.BASE_CAR_SERIES_CN =
                                                             b.BASE_CAR_SERIES_CN
                  left join (select BIG_AREA_NAME BIG_AREA_NAME,
                                   t.BASE_CAR_SERIES_CN,
                                   sum(KPIS_VALUE) KPIS_VALUE,
                                   ORDER_NO
                              from V_VE_CAP_NEWKPIS_VIP_CMT t
                             where trunc(KPIS_DATE, 'dd') >=
                                   trunc(To_Date('" + dicparam["CHA_START_DATE"].ToString() + @"', 'yyyy-mm-dd'),
                                         'dd')
                               AND trunc(KPIS_DATE, 'dd') <=
                                   trunc(To_Date('" + dicparam["CHA_END_DATE"].ToString() + @"', 'yyyy-mm-dd'),
                                         'dd')
                             group by BASE_CAR_SERIES_CN, BIG_AREA_NAME, ORDER_NO
                             order by ORDER_NO, BIG_AREA_NAME) c on a.BIG_AREA_NAME =
                                                             c.BIG_AREA_NAME
                                                         and a.BASE_CAR_SERIES_CN =
                                                             c.BASE_CAR_SERIES_CN))
 order by ORDER_NO, order1, orderno1)
 union all
 select * from (select *
  from (select *
          from (select P.BIG_AREA_NAME BIG_AREA_NAME,
                       '全车系' BASE_CAR_SERIES_CN,
                       a.KPIS_VALUE,
                       b.KPIS_VALUE kpis_data1,
                       p.ORDER_NO,
                       1 orderno1,
                       1 order1,'二网' type1,3 order2
                  from T_MDM_ORG_BIG_AREA P
                  left join (select BIG_AREA_NAME BIG_AREA_NAME,
                                   sum(KPIS_VALUE) KPIS_VALUE,
                                   ORDER_NO
                              from V_VE_CAP_NEWKPIS_NET_CMT
                             where trunc(KPIS_DATE, 'dd') >=
                                   trunc(To_Date('" + dicparam["CAN_START_DATE"].ToString() + @"', 'yyyy-mm-dd'),
                                         'dd')
                               AND trunc(KPIS_DATE, 'dd') <=
                                   trunc(To_Date('" + dicparam["CAN_END_DATE"].ToString() + @"', 'yyyy-mm-dd'),
                                         'dd')
                               and BASE_CAR_SERIES_CODE in
                                   (SELECT distinct BASE_CAR_SERIES_CODE
                                      FROM T_MDM_VE_BASE_SERIES
                                     WHERE IS_ENABLE = '1' AND CAR_BRAND_CODE=" + dicparam["CAR_BRAND_CODE"].ToString() + @"--传入品牌
                                     )
                             group by BIG_AREA_NAME, ORDER_NO
                             order by ORDER_NO, BIG_AREA_NAME) a on a.BIG_AREA_NAME =
                                                             P.BIG_AREA_NAME
                  left join (select BIG_AREA_NAME BIG_AREA_NAME,
                                   sum(KPIS_VALUE) KPIS_VALUE,
                                   ORDER_NO
                              from V_VE_CAP_NEWKPIS_NET_CMT
                             where trunc(KPIS_DATE, 'dd') >=
                                   trunc(To_Date('" + dicparam["CHA_START_DATE"].ToString() + @"', 'yyyy-mm-dd'),
                                         'dd')
                               AND trunc(KPIS_DATE, 'dd') <=
                                   trunc(To_Date('" + dicparam["CHA_END_DATE"].ToString() + @"', 'yyyy-mm-dd'),
                                         'dd')
                               and BASE_CAR_SERIES_CODE in
                                   (SELECT distinct BASE_CAR_SERIES_CODE
                                      FROM T_MDM_VE_BASE_SERIES
                                     WHERE IS_ENABLE = '1' AND CAR_BRAND_CODE=" + dicparam["CAR_BRAND_CODE"].ToString() + @"--传入品牌
                                     )
                             group by BIG_AREA_NAME, ORDER_NO
                             order by ORDER_NO, BIG_AREA_NAME) b on b.BIG_AREA_NAME =
                                                             P.BIG_AREA_NAME
                 order by p.ORDER_NO)
        
        union all
        select *
          from (select a.BIG_AREA_NAME,
                       a.BASE_CAR_SERIES_CN,
                       b.KPIS_VALUE,
                       c.KPIS_VALUE kpis_data1,
                       a.ORDER_NO,
                       a.orderno1 orderno1,
                       2 order1,'二网' type1,3 order2
                  from (select *
                          from (SELECT distinct (P.BIG_AREA_NAME) BIG_AREA_NAME, p.ORDER_NO
  FROM T_MDM_ORG_BIG_AREA P
 order by p.ORDER_NO) a,
                               (select distinct (BASE_CAR_SERIES_CN) BASE_CAR_SERIES_CN,
                                                ORDER_NO orderno1
                                  FROM T_MDM_VE_BASE_SERIES B
                                 WHERE B.IS_ENABLE = '1' and b.BASE_SERIES_CODE in('" + dicparam["CAR_SERIES_CODE"].ToString() + @"') --传入车系
                                  AND CAR_BRAND_CODE=" + dicparam["CAR_BRAND_CODE"].ToString() + @"--传入品牌
                                 order by ORDER_NO) b) a
                  left join (select BIG_AREA_NAME BIG_AREA_NAME,
                                   t.BASE_CAR_SERIES_CN,
                                   sum(KPIS_VALUE) KPIS_VALUE,
                                   ORDER_NO
                              from V_VE_CAP_NEWKPIS_NET_CMT t
                             where trunc(KPIS_DATE, 'dd') >=
                                   trunc(To_Date('" + dicparam["CAN_START_DATE"].ToString() + @"', 'yyyy-mm-dd'),
                                         'dd')
                               AND trunc(KPIS_DATE, 'dd') <=
                                   trunc(To_Date('" + dicparam["CAN_END_DATE"].ToString() + @"', 'yyyy-mm-dd'),
                                         'dd')
                             group by BASE_CAR_SERIES_CN, BIG_AREA_NAME, ORDER_NO
                             order by ORDER_NO, BIG_AREA_NAME) b on a.BIG_AREA_NAME =
                                                             b.BIG_AREA_NAME
                                                         and a.BASE_CAR_SERIES_CN =
                                                             b.BASE_CAR_SERIES_CN
                  left join (select BIG_AREA_NAME BIG_AREA_NAME,
                                   t.BASE_CAR_SERIES_CN,
                                   sum(KPIS_VALUE) KPIS_VALUE,
                                   ORDER_NO
                              from V_VE_CAP_NEWKPIS_NET_CMT t
                             where trunc(KPIS_DATE, 'dd') >=
                                   trunc(To_Date('" + dicparam["CHA_START_DATE"].ToString() + @"', 'yyyy-mm-dd'),
                                         'dd')
                               AND trunc(KPIS_DATE, 'dd') <=
                                   trunc(To_Date('" + dicparam["CHA_END_DATE"].ToString() + @"', 'yyyy-mm-dd'),
                                         'dd')
                             group by BASE_CAR_SERIES_CN, BIG_AREA_NAME, ORDER_NO
                             order by ORDER_NO, BIG_AREA_NAME) c on a.BIG_AREA_NAME =
                                                             c.BIG_AREA_NAME
                                                         and a.BASE_CAR_SERIES_CN =
                                                             c.BASE_CAR_SERIES_CN))
 order by ORDER_NO, order1, orderno1)
 union all
 select *
  from (select *
  from (select *
          from (select P.BIG_AREA_NAME BIG_AREA_NAME,
                       '全车系' BASE_CAR_SERIES_CN,
                       a.KPIS_VALUE,
                       b.KPIS_VALUE kpis_data1,
                       p.ORDER_NO,
                       1 orderno1,
                       1 order1,'合计' type1,4 order2
                  from T_MDM_ORG_BIG_AREA P
                  left join (select BIG_AREA_NAME BIG_AREA_NAME,
                                   sum(KPIS_VALUE) KPIS_VALUE,
                                   ORDER_NO
                              from V_VE_CAP_NEWKPIS_TOTAL_CMT
                             where trunc(KPIS_DATE, 'dd') >=
                                   trunc(To_Date('" + dicparam["CAN_START_DATE"].ToString() + @"', 'yyyy-mm-dd'),
                                         'dd')
                               AND trunc(KPIS_DATE, 'dd') <=
                                   trunc(To_Date('" + dicparam["CAN_END_DATE"].ToString() + @"', 'yyyy-mm-dd'),
                                         'dd')
                               and BASE_CAR_SERIES_CODE in
                                   (SELECT distinct BASE_CAR_SERIES_CODE
                                      FROM T_MDM_VE_BASE_SERIES
                                     WHERE IS_ENABLE = '1' AND CAR_BRAND_CODE=" + dicparam["CAR_BRAND_CODE"].ToString() + @"--传入品牌
                                     )
                             group by BIG_AREA_NAME, ORDER_NO
                             order by ORDER_NO, BIG_AREA_NAME) a on a.BIG_AREA_NAME =
                                                             P.BIG_AREA_NAME
                  left join (select BIG_AREA_NAME BIG_AREA_NAME,
                                   sum(KPIS_VALUE) KPIS_VALUE,
                                   ORDER_NO
                              from V_VE_CAP_NEWKPIS_TOTAL_CMT
                             where trunc(KPIS_DATE, 'dd') >=
                                   trunc(To_Date('" + dicparam["CHA_START_DATE"].ToString() + @"', 'yyyy-mm-dd'),
                                         'dd')
                               AND trunc(KPIS_DATE, 'dd') <=
                                   trunc(To_Date('" + dicparam["CHA_END_DATE"].ToString() + @"', 'yyyy-mm-dd'),
                                         'dd')
                               and BASE_CAR_SERIES_CODE in
                                   (SELECT distinct BASE_CAR_SERIES_CODE
                                      FROM T_MDM_VE_BASE_SERIES
                                     WHERE IS_ENABLE = '1' AND CAR_BRAND_CODE=" + dicparam["CAR_BRAND_CODE"].ToString() + @"--传入品牌
                                     )
                             group by BIG_AREA_NAME, ORDER_NO
                             order by ORDER_NO, BIG_AREA_NAME) b on b.BIG_AREA_NAME =
                                                             P.BIG_AREA_NAME
                 order by p.ORDER_NO)
        
        union all
        select *
          from (select a.BIG_AREA_NAME,
                       a.BASE_CAR_SERIES_CN,
                       b.KPIS_VALUE,
                       c.KPIS_VALUE kpis_data1,
                       a.ORDER_NO,
                       a.orderno1 orderno1,
                       2 order1,'合计' type1,4 order2
                  from (select *
                          from (SELECT distinct (P.BIG_AREA_NAME) BIG_AREA_NAME, p.ORDER_NO
  FROM T_MDM_ORG_BIG_AREA P
 order by p.ORDER_NO) a,
                               (select distinct (BASE_CAR_SERIES_CN) BASE_CAR_SERIES_CN,
                                                ORDER_NO orderno1
                                  FROM T_MDM_VE_BASE_SERIES B
                                 WHERE B.IS_ENABLE = '1' and b.BASE_SERIES_CODE in('" + dicparam["CAR_SERIES_CODE"].ToString() + @"') --传入车系
                                  AND CAR_BRAND_CODE=" + dicparam["CAR_BRAND_CODE"].ToString() + @"--传入品牌
                                 order by ORDER_NO) b) a
                  left join (select BIG_AREA_NAME BIG_AREA_NAME,
                                   t.BASE_CAR_SERIES_CN,
                                   sum(KPIS_VALUE) KPIS_VALUE,
                                   ORDER_NO
                              from V_VE_CAP_NEWKPIS_TOTAL_CMT t
                             where trunc(KPIS_DATE, 'dd') >=
                                   trunc(To_Date('" + dicparam["CAN_START_DATE"].ToString() + @"', 'yyyy-mm-dd'),
                                         'dd')
                               AND trunc(KPIS_DATE, 'dd') <=
                                   trunc(To_Date('" + dicparam["CAN_END_DATE"].ToString() + @"', 'yyyy-mm-dd'),
                                         'dd')
                             group by BASE_CAR_SERIES_CN, BIG_AREA_NAME, ORDER_NO
                             order by ORDER_NO, BIG_AREA_NAME) b on a.BIG_AREA_NAME =
                                                             b.BIG_AREA_NAME
                                                         and a.BASE_CAR_SERIES_CN =
                                                             b.BASE_CAR_SERIES_CN
                  left join (select BIG_AREA_NAME BIG_AREA_NAME,
                                   t.BASE_CAR_SERIES_CN,
                                   sum(KPIS_VALUE) KPIS_VALUE,
                                   ORDER_NO
                              from V_VE_CAP_NEWKPIS_TOTAL_CMT t
                             where trunc(KPIS_DATE, 'dd') >=
                                   trunc(To_Date('" + dicparam["CHA_START_DATE"].ToString() + @"', 'yyyy-mm-dd'),
                                         'dd')
                               AND trunc(KPIS_DATE, 'dd') <=
                                   trunc(To_Date('" + dicparam["CHA_END_DATE"].ToString() + @"', 'yyyy-mm-dd'),
                                         'dd')
                             group by BASE_CAR_SERIES_CN, BIG_AREA_NAME, ORDER_NO
                             order by ORDER_NO, BIG_AREA_NAME) c on a.BIG_AREA_NAME =
                                                             c.BIG_AREA_NAME
                                                         and a.BASE_CAR_SERIES_CN =
                                                             c.BASE_CAR_SERIES_CN))
 order by ORDER_NO, order1, orderno1))
 order by ORDER_NO,order2,orderno1, order1)
  union all--专营店
  select * from (select BIG_AREA_NAME,reference_name,DLR_SHORT_NAME,BASE_CAR_SERIES_CN,KPIS_VALUE,kpis_data1,type1 from (select BIG_AREA_NAME,reference_name,DLR_SHORT_NAME,DLR_CODE,BASE_CAR_SERIES_CN,KPIS_VALUE,kpis_data1,ORDER_NO,orderno1,orderno2,order1,type1,order2,1 order3 from (select * from (select * from(select * from (select a.BIG_AREA_NAME,a.reference_name,a.DLR_SHORT_NAME,a.DLR_CODE,'全车系'BASE_CAR_SERIES_CN,b.KPIS_VALUE,c.KPIS_VALUE kpis_data1,a.ORDER_NO,1 orderno1,orderno2,1 order1,'展厅' type1,1 order2 FROM
 (SELECT P.BIG_AREA_NAME           BIG_AREA_NAME,
       r.reference_name reference_name,
       D.DLR_SHORT_NAME      DLR_SHORT_NAME,
       D.DLR_CODE       DLR_CODE,
       p.ORDER_NO,r.ORDER_NO orderno2
  FROM T_MDM_ORG_DLR D
 INNER JOIN T_MDM_ORG_BIG_AREA P ON D.BIG_AREA_ID = P.Big_Area_Id
 INNER JOIN t_Ve_Cap_Base_Referdlr_Info I on I.Dlr_Id = D.DLR_ID
 INNER JOIN  T_VE_CAP_BASE_REFERENCE_SYS R ON i.reference_id =r.reference_id
   AND DLR_CODE IN (SELECT DISTINCT D.DLR_CODE FROM T_VE_CAP_SUPERVISOR_FOR_DLR S 
INNER JOIN  T_MDM_ORG_DLR D ON S.DLR_ID = D.DLR_ID AND D.IS_ENABLE ='1' AND d.car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @" --品牌
WHERE 1=1 AND S.EMP_ID ='" + dicparam["EMP_ID"].ToString() + @"') " + StringHelper.GetQueryConditionUseOr(dicparam["DLR_CODE"].ToString(), "DLR_CODE", 600) + @" --EMPID 和选择的专营店
 order by p.ORDER_NO, r.reference_name, D.DLR_CODE)a
 left join
(select REFERENCE_NAME reference_name,DLR_CODE, sum(KPIS_VALUE) KPIS_VALUE
  from V_VE_CAP_NEWKPIS_DLR_CMT
 where trunc(KPIS_DATE, 'dd') >=
       trunc(To_Date('" + dicparam["CAN_START_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   AND trunc(KPIS_DATE, 'dd') <=
       trunc(To_Date('" + dicparam["CAN_END_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   and BASE_CAR_SERIES_CODE in (SELECT distinct BASE_SERIES_CODE
                             FROM T_MDM_VE_BASE_SERIES
                            WHERE IS_ENABLE = '1' AND car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @"  --传入品牌
)
 group by REFERENCE_NAME,DLR_CODE
 order by REFERENCE_NAME) b on a.reference_name=b.reference_name and a.DLR_CODE=b.DLR_CODE
left join
(select REFERENCE_NAME reference_name,DLR_CODE, sum(KPIS_VALUE) KPIS_VALUE
  from V_VE_CAP_NEWKPIS_DLR_CMT
 where trunc(KPIS_DATE, 'dd') >=
       trunc(To_Date('" + dicparam["CHA_START_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   AND trunc(KPIS_DATE, 'dd') <=
       trunc(To_Date('" + dicparam["CHA_END_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   and BASE_CAR_SERIES_CODE in (SELECT distinct BASE_SERIES_CODE
                             FROM T_MDM_VE_BASE_SERIES
                            WHERE IS_ENABLE = '1' AND car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @" --传入品牌
)
 group by REFERENCE_NAME,DLR_CODE
 order by REFERENCE_NAME) c on a.reference_name=c.reference_name and a.DLR_CODE=c.DLR_CODE
union all
select * from (select a.BIG_AREA_NAME,a.reference_name,a.DLR_SHORT_NAME,a.DLR_CODE,b.BASE_CAR_SERIES_CN,b.KPIS_VALUE,c.KPIS_VALUE kpis_data1,a.ORDER_NO,a.orderno1,a.orderno2,2 order1,'展厅' type1,1 order2 from (select * from (SELECT P.BIG_AREA_NAME           BIG_AREA_NAME,
       r.reference_name reference_name,
       D.DLR_SHORT_NAME      DLR_SHORT_NAME,
       D.DLR_CODE       DLR_CODE,
       p.ORDER_NO,r.ORDER_NO orderno2
  FROM T_MDM_ORG_DLR D
 INNER JOIN T_MDM_ORG_BIG_AREA P ON D.BIG_AREA_ID = P.Big_Area_Id
 INNER JOIN t_Ve_Cap_Base_Referdlr_Info I on I.Dlr_Id = D.DLR_ID
 INNER JOIN  T_VE_CAP_BASE_REFERENCE_SYS R ON i.reference_id =r.reference_id
   AND DLR_CODE IN (SELECT DISTINCT D.DLR_CODE FROM T_VE_CAP_SUPERVISOR_FOR_DLR S 
INNER JOIN  T_MDM_ORG_DLR D ON S.DLR_ID = D.DLR_ID AND D.IS_ENABLE ='1' AND d.car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @" --品牌
WHERE 1=1 AND S.EMP_ID = '" + dicparam["EMP_ID"].ToString() + @"') " + StringHelper.GetQueryConditionUseOr(dicparam["DLR_CODE"].ToString(), "DLR_CODE", 600) + @"--EMPID 和选择的专营店
 order by p.ORDER_NO, r.reference_name, D.DLR_CODE)a,(select distinct (BASE_CAR_SERIES_CN) BASE_CAR_SERIES_CN, ORDER_NO orderno1
  FROM T_MDM_VE_BASE_SERIES B
 WHERE B.IS_ENABLE = '1' and b.BASE_SERIES_CODE in('" + dicparam["CAR_SERIES_CODE"].ToString() + @"') --传入车系
 order by ORDER_NO) b) a
 left join
(select REFERENCE_NAME reference_name,DLR_CODE, BASE_CAR_SERIES_CN BASE_CAR_SERIES_CN, sum(KPIS_VALUE) KPIS_VALUE
  from V_VE_CAP_NEWKPIS_DLR_CMT
 where trunc(KPIS_DATE, 'dd') >=
       trunc(To_Date('" + dicparam["CAN_START_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   AND trunc(KPIS_DATE, 'dd') <=
       trunc(To_Date('" + dicparam["CAN_END_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   and BASE_CAR_SERIES_CODE in (SELECT distinct BASE_SERIES_CODE
                             FROM T_MDM_VE_BASE_SERIES
                            WHERE IS_ENABLE = '1' AND car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @"  --传入品牌
)
 group by REFERENCE_NAME,DLR_CODE, BASE_CAR_SERIES_CN
 order by REFERENCE_NAME) b on a.reference_name=b.reference_name and a.BASE_CAR_SERIES_CN=b.BASE_CAR_SERIES_CN and a.DLR_CODE=b.DLR_CODE
  left join
(select REFERENCE_NAME reference_name,DLR_CODE, BASE_CAR_SERIES_CN BASE_CAR_SERIES_CN, sum(KPIS_VALUE) KPIS_VALUE
  from V_VE_CAP_NEWKPIS_DLR_CMT
 where trunc(KPIS_DATE, 'dd') >=
       trunc(To_Date('" + dicparam["CHA_START_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   AND trunc(KPIS_DATE, 'dd') <=
       trunc(To_Date('" + dicparam["CHA_END_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   and BASE_CAR_SERIES_CODE in (SELECT distinct BASE_SERIES_CODE
                             FROM T_MDM_VE_BASE_SERIES
                            WHERE IS_ENABLE = '1' AND car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @"  --传入品牌
)
 group by REFERENCE_NAME,DLR_CODE, BASE_CAR_SERIES_CN
 order by REFERENCE_NAME) c on a.reference_name=c.reference_name and a.BASE_CAR_SERIES_CN=c.BASE_CAR_SERIES_CN and a.DLR_CODE=c.DLR_CODE )
order by ORDER_NO,orderno2,DLR_CODE,orderno1)
 order by ORDER_NO,orderno2,DLR_CODE,order1,orderno1)
 
union all
select * from(select BIG_AREA_NAME,reference_name,DLR_SHORT_NAME,DLR_CODE,BASE_CAR_SERIES_CN,KPIS_VALUE, kpis_data1,ORDER_NO,orderno1,orderno2,order1,type1,order2 from (select a.BIG_AREA_NAME,a.reference_name,a.DLR_SHORT_NAME,a.DLR_CODE,'全车系'BASE_CAR_SERIES_CN,b.KPIS_VALUE,c.KPIS_VALUE kpis_data1,a.ORDER_NO,1 orderno1,orderno2,1 order1,'大客户' type1,2 order2 from (SELECT P.BIG_AREA_NAME           BIG_AREA_NAME,
       r.reference_name reference_name,
       D.DLR_SHORT_NAME      DLR_SHORT_NAME,
       D.DLR_CODE       DLR_CODE,
       p.ORDER_NO,r.ORDER_NO orderno2
  FROM T_MDM_ORG_DLR D
 INNER JOIN T_MDM_ORG_BIG_AREA P ON D.BIG_AREA_ID = P.Big_Area_Id
 INNER JOIN t_Ve_Cap_Base_Referdlr_Info I on I.Dlr_Id = D.DLR_ID
 INNER JOIN  T_VE_CAP_BASE_REFERENCE_SYS R ON i.reference_id =r.reference_id
   AND DLR_CODE IN (SELECT DISTINCT D.DLR_CODE FROM T_VE_CAP_SUPERVISOR_FOR_DLR S 
INNER JOIN  T_MDM_ORG_DLR D ON S.DLR_ID = D.DLR_ID AND D.IS_ENABLE ='1' AND d.car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @" --品牌
WHERE 1=1 AND S.EMP_ID = '" + dicparam["EMP_ID"].ToString() + @"') " + StringHelper.GetQueryConditionUseOr(dicparam["DLR_CODE"].ToString(), "DLR_CODE", 600) + @"--EMPID 和选择的专营店
 order by p.ORDER_NO, r.reference_name, D.DLR_CODE)a
 left join
(select REFERENCE_NAME reference_name,DLR_CODE, sum(KPIS_VALUE) KPIS_VALUE
  from V_VE_CAP_NEWKPIS_VIP_CMT
 where trunc(KPIS_DATE, 'dd') >=
       trunc(To_Date('" + dicparam["CAN_START_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   AND trunc(KPIS_DATE, 'dd') <=
       trunc(To_Date('" + dicparam["CAN_END_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   and BASE_CAR_SERIES_CODE in (SELECT distinct BASE_SERIES_CODE
                             FROM T_MDM_VE_BASE_SERIES
                            WHERE IS_ENABLE = '1' AND car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @"  --传入品牌
)
 group by REFERENCE_NAME,DLR_CODE
 order by REFERENCE_NAME) b on a.reference_name=b.reference_name and a.DLR_CODE=b.DLR_CODE
left join
(select REFERENCE_NAME reference_name, DLR_CODE,sum(KPIS_VALUE) KPIS_VALUE
  from V_VE_CAP_NEWKPIS_VIP_CMT
 where trunc(KPIS_DATE, 'dd') >=
       trunc(To_Date('" + dicparam["CHA_START_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   AND trunc(KPIS_DATE, 'dd') <=
       trunc(To_Date('" + dicparam["CHA_END_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   and BASE_CAR_SERIES_CODE in (SELECT distinct BASE_SERIES_CODE
                             FROM T_MDM_VE_BASE_SERIES
                            WHERE IS_ENABLE = '1' AND car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @"  --传入品牌
)
 group by REFERENCE_NAME,DLR_CODE
 order by REFERENCE_NAME) c on a.reference_name=c.reference_name and a.DLR_CODE=c.DLR_CODE
union all
select * from (select a.BIG_AREA_NAME,a.reference_name,a.DLR_SHORT_NAME,a.DLR_CODE,b.BASE_CAR_SERIES_CN,b.KPIS_VALUE,c.KPIS_VALUE kpis_data1,a.ORDER_NO,a.orderno1,a.orderno2,2 order1,'大客户' type1,2 order2 from (select * from (SELECT P.BIG_AREA_NAME           BIG_AREA_NAME,
       r.reference_name reference_name,
       D.DLR_SHORT_NAME      DLR_SHORT_NAME,
       D.DLR_CODE       DLR_CODE,
       p.ORDER_NO,r.ORDER_NO orderno2
  FROM T_MDM_ORG_DLR D
 INNER JOIN T_MDM_ORG_BIG_AREA P ON D.BIG_AREA_ID = P.Big_Area_Id
 INNER JOIN t_Ve_Cap_Base_Referdlr_Info I on I.Dlr_Id = D.DLR_ID
 INNER JOIN  T_VE_CAP_BASE_REFERENCE_SYS R ON i.reference_id =r.reference_id
   AND DLR_CODE IN (SELECT DISTINCT D.DLR_CODE FROM T_VE_CAP_SUPERVISOR_FOR_DLR S 
INNER JOIN  T_MDM_ORG_DLR D ON S.DLR_ID = D.DLR_ID AND D.IS_ENABLE ='1' AND d.car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @" --品牌
WHERE 1=1 AND S.EMP_ID = '" + dicparam["EMP_ID"].ToString() + @"') " + StringHelper.GetQueryConditionUseOr(dicparam["DLR_CODE"].ToString(), "DLR_CODE", 600) + @"--EMPID 和选择的专营店
 order by p.ORDER_NO, r.reference_name, D.DLR_CODE)a,(select distinct (BASE_CAR_SERIES_CN) BASE_CAR_SERIES_CN, ORDER_NO orderno1
  FROM T_MDM_VE_BASE_SERIES B
 WHERE B.IS_ENABLE = '1' and b.BASE_SERIES_CODE in('" + dicparam["CAR_SERIES_CODE"].ToString() + @"') --传入车系
 order by ORDER_NO) b) a
 left join
(select REFERENCE_NAME reference_name,DLR_CODE, BASE_CAR_SERIES_CN BASE_CAR_SERIES_CN, sum(KPIS_VALUE) KPIS_VALUE
  from V_VE_CAP_NEWKPIS_VIP_CMT
 where trunc(KPIS_DATE, 'dd') >=
       trunc(To_Date('" + dicparam["CAN_START_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   AND trunc(KPIS_DATE, 'dd') <=
       trunc(To_Date('" + dicparam["CAN_END_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   and BASE_CAR_SERIES_CODE in (SELECT distinct BASE_SERIES_CODE
                             FROM T_MDM_VE_BASE_SERIES
                            WHERE IS_ENABLE = '1' AND car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @"  --传入品牌
)
 group by REFERENCE_NAME,DLR_CODE, BASE_CAR_SERIES_CN
 order by REFERENCE_NAME) b on a.reference_name=b.reference_name and a.BASE_CAR_SERIES_CN=b.BASE_CAR_SERIES_CN and a.DLR_CODE=b.DLR_CODE
  left join
(select REFERENCE_NAME reference_name,DLR_CODE, BASE_CAR_SERIES_CN BASE_CAR_SERIES_CN, sum(KPIS_VALUE) KPIS_VALUE
  from V_VE_CAP_NEWKPIS_VIP_CMT
 where trunc(KPIS_DATE, 'dd') >=
       trunc(To_Date('" + dicparam["CHA_START_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   AND trunc(KPIS_DATE, 'dd') <=
       trunc(To_Date('" + dicparam["CHA_END_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   and BASE_CAR_SERIES_CODE in (SELECT distinct BASE_SERIES_CODE
                             FROM T_MDM_VE_BASE_SERIES
                            WHERE IS_ENABLE = '1' AND car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @" --传入品牌
)
 group by REFERENCE_NAME,DLR_CODE, BASE_CAR_SERIES_CN
 order by REFERENCE_NAME) c on a.reference_name=c.reference_name and a.BASE_CAR_SERIES_CN=c.BASE_CAR_SERIES_CN and a.DLR_CODE= c.DLR_CODE)
order by ORDER_NO,orderno2,DLR_CODE,orderno1)
 order by ORDER_NO,orderno2,DLR_CODE,order1,orderno1)
 union all
 select * from(select * from (select a.BIG_AREA_NAME,a.reference_name,a.DLR_SHORT_NAME,a.DLR_CODE,'全车系'BASE_CAR_SERIES_CN,b.KPIS_VALUE,c.KPIS_VALUE kpis_data1,a.ORDER_NO,1 orderno1,orderno2,1 order1,'二网' type1,3 order2 from (SELECT P.BIG_AREA_NAME           BIG_AREA_NAME,
       r.reference_name reference_name,
       D.DLR_SHORT_NAME      DLR_SHORT_NAME,
       D.DLR_CODE       DLR_CODE,
       p.ORDER_NO,r.ORDER_NO orderno2
  FROM T_MDM_ORG_DLR D
 INNER JOIN T_MDM_ORG_BIG_AREA P ON D.BIG_AREA_ID = P.Big_Area_Id
 INNER JOIN t_Ve_Cap_Base_Referdlr_Info I on I.Dlr_Id = D.DLR_ID
 INNER JOIN  T_VE_CAP_BASE_REFERENCE_SYS R ON i.reference_id =r.reference_id
   AND DLR_CODE IN (SELECT DISTINCT D.DLR_CODE FROM T_VE_CAP_SUPERVISOR_FOR_DLR S 
INNER JOIN  T_MDM_ORG_DLR D ON S.DLR_ID = D.DLR_ID AND D.IS_ENABLE ='1' AND d.car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @" --品牌
WHERE 1=1 AND S.EMP_ID = '" + dicparam["EMP_ID"].ToString() + @"') " + StringHelper.GetQueryConditionUseOr(dicparam["DLR_CODE"].ToString(), "DLR_CODE", 600) + @"--EMPID 和选择的专营店
 order by p.ORDER_NO, r.reference_name, D.DLR_CODE)a
 left join
(select REFERENCE_NAME reference_name, DLR_CODE,sum(KPIS_VALUE) KPIS_VALUE
  from V_VE_CAP_NEWKPIS_NET_CMT
 where trunc(KPIS_DATE, 'dd') >=
       trunc(To_Date('" + dicparam["CAN_START_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   AND trunc(KPIS_DATE, 'dd') <=
       trunc(To_Date('" + dicparam["CAN_END_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   and BASE_CAR_SERIES_CODE in (SELECT distinct BASE_SERIES_CODE
                             FROM T_MDM_VE_BASE_SERIES
                            WHERE IS_ENABLE = '1' AND car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @"  --传入品牌
)
 group by REFERENCE_NAME,DLR_CODE
 order by REFERENCE_NAME) b on a.reference_name=b.reference_name and a.DLR_CODE=b.DLR_CODE
left join
(select REFERENCE_NAME reference_name,DLR_CODE, sum(KPIS_VALUE) KPIS_VALUE
  from V_VE_CAP_NEWKPIS_NET_CMT
 where trunc(KPIS_DATE, 'dd') >=
       trunc(To_Date('" + dicparam["CHA_START_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   AND trunc(KPIS_DATE, 'dd') <=
       trunc(To_Date('" + dicparam["CHA_END_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   and BASE_CAR_SERIES_CODE in (SELECT distinct BASE_SERIES_CODE
                             FROM T_MDM_VE_BASE_SERIES
                            WHERE IS_ENABLE = '1' AND car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @"  --传入品牌
)
 group by REFERENCE_NAME,DLR_CODE
 order by REFERENCE_NAME) c on a.reference_name=c.reference_name and a.DLR_CODE=c.DLR_CODE
union all
select * from (select a.BIG_AREA_NAME,a.reference_name,a.DLR_SHORT_NAME,a.DLR_CODE,b.BASE_CAR_SERIES_CN,b.KPIS_VALUE,c.KPIS_VALUE kpis_data1,a.ORDER_NO,a.orderno1,a.orderno2,2 order1,'二网' type1,3 order2 from (select * from (SELECT P.BIG_AREA_NAME           BIG_AREA_NAME,
       r.reference_name reference_name,
       D.DLR_SHORT_NAME      DLR_SHORT_NAME,
       D.DLR_CODE       DLR_CODE,
       p.ORDER_NO,r.ORDER_NO orderno2
  FROM T_MDM_ORG_DLR D
 INNER JOIN T_MDM_ORG_BIG_AREA P ON D.BIG_AREA_ID = P.Big_Area_Id
 INNER JOIN t_Ve_Cap_Base_Referdlr_Info I on I.Dlr_Id = D.DLR_ID
 INNER JOIN  T_VE_CAP_BASE_REFERENCE_SYS R ON i.reference_id =r.reference_id
   AND DLR_CODE IN (SELECT DISTINCT D.DLR_CODE FROM T_VE_CAP_SUPERVISOR_FOR_DLR S 
INNER JOIN  T_MDM_ORG_DLR D ON S.DLR_ID = D.DLR_ID AND D.IS_ENABLE ='1' AND d.car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @" --品牌
WHERE 1=1 AND S.EMP_ID = '" + dicparam["EMP_ID"].ToString() + @"') " + StringHelper.GetQueryConditionUseOr(dicparam["DLR_CODE"].ToString(), "DLR_CODE", 600) + @"--EMPID 和选择的专营店
 order by p.ORDER_NO, r.reference_name, D.DLR_CODE)a,(select distinct (BASE_CAR_SERIES_CN) BASE_CAR_SERIES_CN, ORDER_NO orderno1
  FROM T_MDM_VE_BASE_SERIES B
 WHERE B.IS_ENABLE = '1' and b.BASE_SERIES_CODE in('" + dicparam["CAR_SERIES_CODE"].ToString() + @"') --传入车系
 order by ORDER_NO) b) a
 left join
(select REFERENCE_NAME reference_name,DLR_CODE, BASE_CAR_SERIES_CN BASE_CAR_SERIES_CN, sum(KPIS_VALUE) KPIS_VALUE
  from V_VE_CAP_NEWKPIS_NET_CMT
 where trunc(KPIS_DATE, 'dd') >=
       trunc(To_Date('" + dicparam["CAN_START_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   AND trunc(KPIS_DATE, 'dd') <=
       trunc(To_Date('" + dicparam["CAN_END_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   and BASE_CAR_SERIES_CODE in (SELECT distinct BASE_SERIES_CODE
                             FROM T_MDM_VE_BASE_SERIES
                            WHERE IS_ENABLE = '1' AND car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @"  --传入品牌
)
 group by REFERENCE_NAME,DLR_CODE, BASE_CAR_SERIES_CN
 order by REFERENCE_NAME) b on a.reference_name=b.reference_name and a.BASE_CAR_SERIES_CN=b.BASE_CAR_SERIES_CN and a.DLR_CODE=b.DLR_CODE
  left join
(select REFERENCE_NAME reference_name,DLR_CODE, BASE_CAR_SERIES_CN BASE_CAR_SERIES_CN, sum(KPIS_VALUE) KPIS_VALUE
  from V_VE_CAP_NEWKPIS_NET_CMT
 where trunc(KPIS_DATE, 'dd') >=
       trunc(To_Date('" + dicparam["CHA_START_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   AND trunc(KPIS_DATE, 'dd') <=
       trunc(To_Date('" + dicparam["CHA_END_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   and BASE_CAR_SERIES_CODE in (SELECT distinct BASE_SERIES_CODE
                             FROM T_MDM_VE_BASE_SERIES
                            WHERE IS_ENABLE = '1' AND car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @" --传入品牌
)
 group by REFERENCE_NAME,DLR_CODE, BASE_CAR_SERIES_CN
 order by REFERENCE_NAME) c on a.reference_name=c.reference_name and a.BASE_CAR_SERIES_CN=c.BASE_CAR_SERIES_CN and a.DLR_CODE=c.DLR_CODE)
order by ORDER_NO,orderno2,DLR_CODE,orderno1)
 order by ORDER_NO,orderno2,DLR_CODE,order1,orderno1)
 union all
 select * from(select * from (select a.BIG_AREA_NAME,a.reference_name,a.DLR_SHORT_NAME,a.DLR_CODE,'全车系'BASE_CAR_SERIES_CN,b.KPIS_VALUE,c.KPIS_VALUE kpis_data1,a.ORDER_NO,1 orderno1,orderno2,1 order1,'合计' type1,4 order2 from (SELECT P.BIG_AREA_NAME           BIG_AREA_NAME,
       r.reference_name reference_name,
       D.DLR_SHORT_NAME      DLR_SHORT_NAME,
       D.DLR_CODE       DLR_CODE,
       p.ORDER_NO,r.ORDER_NO orderno2
  FROM T_MDM_ORG_DLR D
 INNER JOIN T_MDM_ORG_BIG_AREA P ON D.BIG_AREA_ID = P.Big_Area_Id
 INNER JOIN t_Ve_Cap_Base_Referdlr_Info I on I.Dlr_Id = D.DLR_ID
 INNER JOIN  T_VE_CAP_BASE_REFERENCE_SYS R ON i.reference_id =r.reference_id
   AND DLR_CODE IN (SELECT DISTINCT D.DLR_CODE FROM T_VE_CAP_SUPERVISOR_FOR_DLR S 
INNER JOIN  T_MDM_ORG_DLR D ON S.DLR_ID = D.DLR_ID AND D.IS_ENABLE ='1' AND d.car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @"--品牌
WHERE 1=1 AND S.EMP_ID = '" + dicparam["EMP_ID"].ToString() + @"') " + StringHelper.GetQueryConditionUseOr(dicparam["DLR_CODE"].ToString(), "DLR_CODE", 600) + @"--EMPID 和选择的专营店
 order by p.ORDER_NO, r.reference_name, D.DLR_CODE)a
 left join
(select REFERENCE_NAME reference_name, DLR_CODE,sum(KPIS_VALUE) KPIS_VALUE
  from V_VE_CAP_NEWKPIS_TOTAL_CMT
 where trunc(KPIS_DATE, 'dd') >=
       trunc(To_Date('" + dicparam["CAN_START_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   AND trunc(KPIS_DATE, 'dd') <=
       trunc(To_Date('" + dicparam["CAN_END_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   and BASE_CAR_SERIES_CODE in (SELECT distinct BASE_SERIES_CODE
                             FROM T_MDM_VE_BASE_SERIES
                            WHERE IS_ENABLE = '1' AND car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @"  --传入品牌
)
 group by REFERENCE_NAME,DLR_CODE
 order by REFERENCE_NAME) b on a.reference_name=b.reference_name and a.DLR_CODE=b.DLR_CODE
left join
(select REFERENCE_NAME reference_name,DLR_CODE, sum(KPIS_VALUE) KPIS_VALUE
  from V_VE_CAP_NEWKPIS_TOTAL_CMT
 where trunc(KPIS_DATE, 'dd') >=
       trunc(To_Date('" + dicparam["CHA_START_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   AND trunc(KPIS_DATE, 'dd') <=
       trunc(To_Date('" + dicparam["CHA_END_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   and BASE_CAR_SERIES_CODE in (SELECT distinct BASE_SERIES_CODE
                             FROM T_MDM_VE_BASE_SERIES
                            WHERE IS_ENABLE = '1' AND car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @" --传入品牌
)
 group by REFERENCE_NAME,DLR_CODE
 order by REFERENCE_NAME) c on a.reference_name=c.reference_name and a.DLR_CODE=c.DLR_CODE
union all
select * from (select a.BIG_AREA_NAME,a.reference_name,a.DLR_SHORT_NAME,a.DLR_CODE,b.BASE_CAR_SERIES_CN,b.KPIS_VALUE,c.KPIS_VALUE kpis_data1,a.ORDER_NO,a.orderno1,a.orderno2,2 order1,'合计' type1,4 order2 from (select * from (SELECT P.BIG_AREA_NAME           BIG_AREA_NAME,
       r.reference_name reference_name,
       D.DLR_SHORT_NAME      DLR_SHORT_NAME,
       D.DLR_CODE       DLR_CODE,
       p.ORDER_NO,r.ORDER_NO orderno2
  FROM T_MDM_ORG_DLR D
 INNER JOIN T_MDM_ORG_BIG_AREA P ON D.BIG_AREA_ID = P.Big_Area_Id
 INNER JOIN t_Ve_Cap_Base_Referdlr_Info I on I.Dlr_Id = D.DLR_ID
 INNER JOIN  T_VE_CAP_BASE_REFERENCE_SYS R ON i.reference_id =r.reference_id
   AND DLR_CODE IN (SELECT DISTINCT D.DLR_CODE FROM T_VE_CAP_SUPERVISOR_FOR_DLR S 
INNER JOIN  T_MDM_ORG_DLR D ON S.DLR_ID = D.DLR_ID AND D.IS_ENABLE ='1' AND d.car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @" --品牌
WHERE 1=1 AND S.EMP_ID = '" + dicparam["EMP_ID"].ToString() + @"') " + StringHelper.GetQueryConditionUseOr(dicparam["DLR_CODE"].ToString(), "DLR_CODE", 600) + @"--EMPID 和选择的专营店
 order by p.ORDER_NO, r.reference_name, D.DLR_CODE)a,(select distinct (BASE_CAR_SERIES_CN) BASE_CAR_SERIES_CN, ORDER_NO orderno1
  FROM T_MDM_VE_BASE_SERIES B
 WHERE B.IS_ENABLE = '1' and b.BASE_SERIES_CODE in('" + dicparam["CAR_SERIES_CODE"].ToString() + @"') --传入车系
 order by ORDER_NO) b) a
 left join
(select REFERENCE_NAME reference_name,DLR_CODE, BASE_CAR_SERIES_CN BASE_CAR_SERIES_CN, sum(KPIS_VALUE) KPIS_VALUE
  from V_VE_CAP_NEWKPIS_TOTAL_CMT
 where trunc(KPIS_DATE, 'dd') >=
       trunc(To_Date('" + dicparam["CAN_START_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   AND trunc(KPIS_DATE, 'dd') <=
       trunc(To_Date('" + dicparam["CAN_END_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   and BASE_CAR_SERIES_CODE in (SELECT distinct BASE_SERIES_CODE
                             FROM T_MDM_VE_BASE_SERIES
                            WHERE IS_ENABLE = '1' AND car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @"  --传入品牌
)
 group by REFERENCE_NAME, DLR_CODE,BASE_CAR_SERIES_CN
 order by REFERENCE_NAME) b on a.reference_name=b.reference_name and a.BASE_CAR_SERIES_CN=b.BASE_CAR_SERIES_CN and a.DLR_CODE=b.DLR_CODE
  left join
(select REFERENCE_NAME reference_name,DLR_CODE, BASE_CAR_SERIES_CN BASE_CAR_SERIES_CN, sum(KPIS_VALUE) KPIS_VALUE
  from V_VE_CAP_NEWKPIS_TOTAL_CMT
 where trunc(KPIS_DATE, 'dd') >=
       trunc(To_Date('" + dicparam["CHA_START_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   AND trunc(KPIS_DATE, 'dd') <=
       trunc(To_Date('" + dicparam["CHA_END_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   and BASE_CAR_SERIES_CODE in (SELECT distinct BASE_SERIES_CODE
                             FROM T_MDM_VE_BASE_SERIES
                            WHERE IS_ENABLE = '1' AND car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @" --传入品牌
)
 group by REFERENCE_NAME,DLR_CODE, BASE_CAR_SERIES_CN
 order by REFERENCE_NAME) c on a.reference_name=c.reference_name and a.BASE_CAR_SERIES_CN=c.BASE_CAR_SERIES_CN and a.DLR_CODE=c.DLR_CODE)
order by ORDER_NO,orderno2,DLR_CODE,orderno1)
 order by ORDER_NO,orderno2,DLR_CODE,order1,orderno1)) 
 order by ORDER_NO,orderno2,DLR_CODE,order2, order1,orderno1)
 
union all --小区合计
select * from (select BIG_AREA_NAME,reference_name,reference_name DLR_SHORT_NAME,reference_name DLR_CODE,BASE_CAR_SERIES_CN,KPIS_VALUE,kpis_data1,ORDER_NO,orderno1,orderno2,order1,type1,order2,2 order3 from 
(select * from(select * from (select a.BIG_AREA_NAME,a.reference_name,'全车系'BASE_CAR_SERIES_CN,b.KPIS_VALUE,c.KPIS_VALUE kpis_data1,a.ORDER_NO,1 orderno1,orderno2,1 order1,'展厅' type1,1 order2 from (SELECT distinct (P.BIG_AREA_NAME) BIG_AREA_NAME,r.reference_name, p.ORDER_NO,r.ORDER_NO orderno2
  FROM T_MDM_ORG_DLR D
 INNER JOIN T_MDM_ORG_BIG_AREA P ON D.BIG_AREA_ID = P.Big_Area_Id
 INNER JOIN t_Ve_Cap_Base_Referdlr_Info I on I.Dlr_Id = D.DLR_ID
 INNER JOIN  T_VE_CAP_BASE_REFERENCE_SYS R ON i.reference_id =r.reference_id
                                             AND DLR_CODE IN (SELECT DISTINCT D.DLR_CODE FROM T_VE_CAP_SUPERVISOR_FOR_DLR S 
INNER JOIN  T_MDM_ORG_DLR D ON S.DLR_ID = D.DLR_ID AND D.IS_ENABLE ='1' AND d.car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @" --品牌
WHERE 1=1 AND S.EMP_ID = '" + dicparam["EMP_ID"].ToString() + @"') " + StringHelper.GetQueryConditionUseOr(dicparam["DLR_CODE"].ToString(), "DLR_CODE", 600) + @" --EMPID 和选择的专营店
 order by p.ORDER_NO)a
 left join
(select REFERENCE_NAME reference_name,sum(KPIS_VALUE) KPIS_VALUE
  from V_VE_CAP_NEWKPIS_DLR_CMT
 where trunc(KPIS_DATE, 'dd') >=
       trunc(To_Date('" + dicparam["CAN_START_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   AND trunc(KPIS_DATE, 'dd') <=
       trunc(To_Date('" + dicparam["CAN_END_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   and BASE_CAR_SERIES_CODE in (SELECT distinct BASE_SERIES_CODE
                             FROM T_MDM_VE_BASE_SERIES
                            WHERE IS_ENABLE = '1' AND car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @" --传入品牌
)
 group by REFERENCE_NAME
 order by REFERENCE_NAME) b on a.reference_name=b.reference_name 
left join
(select REFERENCE_NAME reference_name, sum(KPIS_VALUE) KPIS_VALUE
  from V_VE_CAP_NEWKPIS_DLR_CMT
 where trunc(KPIS_DATE, 'dd') >=
       trunc(To_Date('" + dicparam["CHA_START_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   AND trunc(KPIS_DATE, 'dd') <=
       trunc(To_Date('" + dicparam["CHA_END_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   and BASE_CAR_SERIES_CODE in (SELECT distinct BASE_SERIES_CODE
                             FROM T_MDM_VE_BASE_SERIES
                            WHERE IS_ENABLE = '1' AND car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @"  --传入品牌
)
 group by REFERENCE_NAME
 order by REFERENCE_NAME) c on a.reference_name=c.reference_name 
union all
select * from (select a.BIG_AREA_NAME,a.reference_name,b.BASE_CAR_SERIES_CN,b.KPIS_VALUE,c.KPIS_VALUE kpis_data1,a.ORDER_NO,a.orderno1,a.orderno2,2 order1,'展厅' type1,1 order2 from (select * from (SELECT distinct (P.BIG_AREA_NAME) BIG_AREA_NAME,r.reference_name, p.ORDER_NO,r.ORDER_NO orderno2
  FROM T_MDM_ORG_DLR D
 INNER JOIN T_MDM_ORG_BIG_AREA P ON D.BIG_AREA_ID = P.Big_Area_Id
 INNER JOIN t_Ve_Cap_Base_Referdlr_Info I on I.Dlr_Id = D.DLR_ID
 INNER JOIN  T_VE_CAP_BASE_REFERENCE_SYS R ON i.reference_id =r.reference_id
                                              AND DLR_CODE IN (SELECT DISTINCT D.DLR_CODE FROM T_VE_CAP_SUPERVISOR_FOR_DLR S 
INNER JOIN  T_MDM_ORG_DLR D ON S.DLR_ID = D.DLR_ID AND D.IS_ENABLE ='1' AND d.car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @" --品牌
WHERE 1=1 AND S.EMP_ID = '" + dicparam["EMP_ID"].ToString() + @"') " + StringHelper.GetQueryConditionUseOr(dicparam["DLR_CODE"].ToString(), "DLR_CODE", 600) + @"--EMPID 和选择的专营店
 order by p.ORDER_NO)a,(select distinct (BASE_CAR_SERIES_CN) BASE_CAR_SERIES_CN, ORDER_NO orderno1
  FROM T_MDM_VE_BASE_SERIES B
 WHERE B.IS_ENABLE = '1' and b.BASE_SERIES_CODE in('" + dicparam["CAR_SERIES_CODE"].ToString() + @"') --传入车系
 order by ORDER_NO) b) a
 left join
(select REFERENCE_NAME reference_name, BASE_CAR_SERIES_CN BASE_CAR_SERIES_CN, sum(KPIS_VALUE) KPIS_VALUE
  from V_VE_CAP_NEWKPIS_DLR_CMT
 where trunc(KPIS_DATE, 'dd') >=
       trunc(To_Date('" + dicparam["CAN_START_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   AND trunc(KPIS_DATE, 'dd') <=
       trunc(To_Date('" + dicparam["CAN_END_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   and BASE_CAR_SERIES_CODE in (SELECT distinct BASE_SERIES_CODE
                             FROM T_MDM_VE_BASE_SERIES
                            WHERE IS_ENABLE = '1' AND car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @"  --传入品牌
)
 group by REFERENCE_NAME, BASE_CAR_SERIES_CN
 order by REFERENCE_NAME) b on a.reference_name=b.reference_name and a.BASE_CAR_SERIES_CN=b.BASE_CAR_SERIES_CN 
  left join
(select REFERENCE_NAME reference_name,BASE_CAR_SERIES_CN BASE_CAR_SERIES_CN, sum(KPIS_VALUE) KPIS_VALUE
  from V_VE_CAP_NEWKPIS_DLR_CMT
 where trunc(KPIS_DATE, 'dd') >=
       trunc(To_Date('" + dicparam["CHA_START_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   AND trunc(KPIS_DATE, 'dd') <=
       trunc(To_Date('" + dicparam["CHA_END_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   and BASE_CAR_SERIES_CODE in (SELECT distinct BASE_SERIES_CODE
                             FROM T_MDM_VE_BASE_SERIES
                            WHERE IS_ENABLE = '1' AND car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @"  --传入品牌
)
 group by REFERENCE_NAME, BASE_CAR_SERIES_CN
 order by REFERENCE_NAME) c on a.reference_name=c.reference_name and a.BASE_CAR_SERIES_CN=c.BASE_CAR_SERIES_CN )
order by ORDER_NO,orderno2,orderno1)
 order by ORDER_NO,orderno2,order1,orderno1)

union all

select * from (select * from (select a.BIG_AREA_NAME,a.reference_name,'全车系'BASE_CAR_SERIES_CN,b.KPIS_VALUE,c.KPIS_VALUE kpis_data1,a.ORDER_NO,1 orderno1,orderno2,1 order1,'大客户' type1,2 order2 from (SELECT distinct (P.BIG_AREA_NAME) BIG_AREA_NAME,r.reference_name, p.ORDER_NO,r.ORDER_NO orderno2
  FROM T_MDM_ORG_DLR D
 INNER JOIN T_MDM_ORG_BIG_AREA P ON D.BIG_AREA_ID = P.Big_Area_Id
 INNER JOIN t_Ve_Cap_Base_Referdlr_Info I on I.Dlr_Id = D.DLR_ID
 INNER JOIN  T_VE_CAP_BASE_REFERENCE_SYS R ON i.reference_id =r.reference_id
                                              AND DLR_CODE IN (SELECT DISTINCT D.DLR_CODE FROM T_VE_CAP_SUPERVISOR_FOR_DLR S 
INNER JOIN  T_MDM_ORG_DLR D ON S.DLR_ID = D.DLR_ID AND D.IS_ENABLE ='1' AND d.car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @" --品牌
WHERE 1=1 AND S.EMP_ID = '" + dicparam["EMP_ID"].ToString() + @"') " + StringHelper.GetQueryConditionUseOr(dicparam["DLR_CODE"].ToString(), "DLR_CODE", 600) + @"--EMPID 和选择的专营店
 order by p.ORDER_NO)a
 left join
(select REFERENCE_NAME reference_name, sum(KPIS_VALUE) KPIS_VALUE
  from V_VE_CAP_NEWKPIS_VIP_CMT
 where trunc(KPIS_DATE, 'dd') >=
       trunc(To_Date('" + dicparam["CAN_START_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   AND trunc(KPIS_DATE, 'dd') <=
       trunc(To_Date('" + dicparam["CAN_END_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   and BASE_CAR_SERIES_CODE in (SELECT distinct BASE_SERIES_CODE
                             FROM T_MDM_VE_BASE_SERIES
                            WHERE IS_ENABLE = '1' AND car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @"  --传入品牌
)
 group by REFERENCE_NAME
 order by REFERENCE_NAME) b on a.reference_name=b.reference_name 
 left join
(select REFERENCE_NAME reference_name,sum(KPIS_VALUE) KPIS_VALUE
  from V_VE_CAP_NEWKPIS_VIP_CMT
 where trunc(KPIS_DATE, 'dd') >=
       trunc(To_Date('" + dicparam["CHA_START_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   AND trunc(KPIS_DATE, 'dd') <=
       trunc(To_Date('" + dicparam["CHA_END_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   and BASE_CAR_SERIES_CODE in (SELECT distinct BASE_SERIES_CODE
                             FROM T_MDM_VE_BASE_SERIES
                            WHERE IS_ENABLE = '1' AND car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @"  --传入品牌
)
 group by REFERENCE_NAME
 order by REFERENCE_NAME) c on a.reference_name=c.reference_name

union all
select * from (select a.BIG_AREA_NAME,a.reference_name,b.BASE_CAR_SERIES_CN,b.KPIS_VALUE,c.KPIS_VALUE kpis_data1,a.ORDER_NO,a.orderno1,a.orderno2,2 order1,'大客户' type1,2 order2 from (select * from (SELECT distinct (P.BIG_AREA_NAME) BIG_AREA_NAME,r.reference_name, p.ORDER_NO,r.ORDER_NO orderno2
  FROM T_MDM_ORG_DLR D
 INNER JOIN T_MDM_ORG_BIG_AREA P ON D.BIG_AREA_ID = P.Big_Area_Id
 INNER JOIN t_Ve_Cap_Base_Referdlr_Info I on I.Dlr_Id = D.DLR_ID
 INNER JOIN  T_VE_CAP_BASE_REFERENCE_SYS R ON i.reference_id =r.reference_id
                                              AND DLR_CODE IN (SELECT DISTINCT D.DLR_CODE FROM T_VE_CAP_SUPERVISOR_FOR_DLR S 
INNER JOIN  T_MDM_ORG_DLR D ON S.DLR_ID = D.DLR_ID AND D.IS_ENABLE ='1' AND d.car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @"--品牌
WHERE 1=1 AND S.EMP_ID = '" + dicparam["EMP_ID"].ToString() + @"') " + StringHelper.GetQueryConditionUseOr(dicparam["DLR_CODE"].ToString(), "DLR_CODE", 600) + @"--EMPID 和选择的专营店
 order by p.ORDER_NO)a,(select distinct (BASE_CAR_SERIES_CN) BASE_CAR_SERIES_CN, ORDER_NO orderno1
  FROM T_MDM_VE_BASE_SERIES B
 WHERE B.IS_ENABLE = '1' and b.BASE_SERIES_CODE in('" + dicparam["CAR_SERIES_CODE"].ToString() + @"') --传入车系
 order by ORDER_NO) b) a
 left join
(select REFERENCE_NAME reference_name, BASE_CAR_SERIES_CN BASE_CAR_SERIES_CN, sum(KPIS_VALUE) KPIS_VALUE
  from V_VE_CAP_NEWKPIS_VIP_CMT
 where trunc(KPIS_DATE, 'dd') >=
       trunc(To_Date('" + dicparam["CAN_START_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   AND trunc(KPIS_DATE, 'dd') <=
       trunc(To_Date('" + dicparam["CAN_END_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   and BASE_CAR_SERIES_CODE in (SELECT distinct BASE_SERIES_CODE
                             FROM T_MDM_VE_BASE_SERIES
                            WHERE IS_ENABLE = '1' AND car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @"  --传入品牌
)
 group by REFERENCE_NAME, BASE_CAR_SERIES_CN
 order by REFERENCE_NAME) b on a.reference_name=b.reference_name and a.BASE_CAR_SERIES_CN=b.BASE_CAR_SERIES_CN 
 left join
(select REFERENCE_NAME reference_name,BASE_CAR_SERIES_CN BASE_CAR_SERIES_CN, sum(KPIS_VALUE) KPIS_VALUE
  from V_VE_CAP_NEWKPIS_VIP_CMT
 where trunc(KPIS_DATE, 'dd') >=
       trunc(To_Date('" + dicparam["CHA_START_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   AND trunc(KPIS_DATE, 'dd') <=
       trunc(To_Date('" + dicparam["CHA_END_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   and BASE_CAR_SERIES_CODE in (SELECT distinct BASE_SERIES_CODE
                             FROM T_MDM_VE_BASE_SERIES
                            WHERE IS_ENABLE = '1' AND car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @"  --传入品牌
)
 group by REFERENCE_NAME, BASE_CAR_SERIES_CN
 order by REFERENCE_NAME) c on a.reference_name=c.reference_name and a.BASE_CAR_SERIES_CN=c.BASE_CAR_SERIES_CN)
order by ORDER_NO,orderno2,orderno1)
 order by ORDER_NO,orderno2,order1,orderno1)
 union all
 select * from (select * from (select a.BIG_AREA_NAME,a.reference_name,'全车系'BASE_CAR_SERIES_CN,b.KPIS_VALUE,c.KPIS_VALUE kpis_data1 ,a.ORDER_NO,1 orderno1,orderno2,1 order1,'二网' type1,3 order2 from (SELECT distinct (P.BIG_AREA_NAME) BIG_AREA_NAME,r.reference_name, p.ORDER_NO,r.ORDER_NO orderno2
  FROM T_MDM_ORG_DLR D
 INNER JOIN T_MDM_ORG_BIG_AREA P ON D.BIG_AREA_ID = P.Big_Area_Id
 INNER JOIN t_Ve_Cap_Base_Referdlr_Info I on I.Dlr_Id = D.DLR_ID
 INNER JOIN  T_VE_CAP_BASE_REFERENCE_SYS R ON i.reference_id =r.reference_id
                                              AND DLR_CODE IN (SELECT DISTINCT D.DLR_CODE FROM T_VE_CAP_SUPERVISOR_FOR_DLR S 
INNER JOIN  T_MDM_ORG_DLR D ON S.DLR_ID = D.DLR_ID AND D.IS_ENABLE ='1' AND d.car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @"--品牌
WHERE 1=1 AND S.EMP_ID = '" + dicparam["EMP_ID"].ToString() + @"') " + StringHelper.GetQueryConditionUseOr(dicparam["DLR_CODE"].ToString(), "DLR_CODE", 600) + @"--EMPID 和选择的专营店
 order by p.ORDER_NO)a
 left join
(select REFERENCE_NAME reference_name,sum(KPIS_VALUE) KPIS_VALUE
  from V_VE_CAP_NEWKPIS_NET_CMT
 where trunc(KPIS_DATE, 'dd') >=
       trunc(To_Date('" + dicparam["CAN_START_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   AND trunc(KPIS_DATE, 'dd') <=
       trunc(To_Date('" + dicparam["CAN_END_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   and BASE_CAR_SERIES_CODE in (SELECT distinct BASE_SERIES_CODE
                             FROM T_MDM_VE_BASE_SERIES
                            WHERE IS_ENABLE = '1' AND car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @"  --传入品牌
)
 group by REFERENCE_NAME
 order by REFERENCE_NAME) b on a.reference_name=b.reference_name 
left join
(select REFERENCE_NAME reference_name, sum(KPIS_VALUE) KPIS_VALUE
  from V_VE_CAP_NEWKPIS_NET_CMT
 where trunc(KPIS_DATE, 'dd') >=
       trunc(To_Date('" + dicparam["CHA_START_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   AND trunc(KPIS_DATE, 'dd') <=
       trunc(To_Date('" + dicparam["CHA_END_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   and BASE_CAR_SERIES_CODE in (SELECT distinct BASE_SERIES_CODE
                             FROM T_MDM_VE_BASE_SERIES
                            WHERE IS_ENABLE = '1' AND car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @"  --传入品牌
)
 group by REFERENCE_NAME
 order by REFERENCE_NAME) c on a.reference_name=c.reference_name
union all
select * from (select a.BIG_AREA_NAME,a.reference_name,b.BASE_CAR_SERIES_CN,b.KPIS_VALUE,c.KPIS_VALUE kpis_data1,a.ORDER_NO,a.orderno1,a.orderno2,2 order1,'二网' type1,3 order2 from (select * from (SELECT distinct (P.BIG_AREA_NAME) BIG_AREA_NAME,r.reference_name, p.ORDER_NO,r.ORDER_NO orderno2
  FROM T_MDM_ORG_DLR D
 INNER JOIN T_MDM_ORG_BIG_AREA P ON D.BIG_AREA_ID = P.Big_Area_Id
 INNER JOIN t_Ve_Cap_Base_Referdlr_Info I on I.Dlr_Id = D.DLR_ID
 INNER JOIN  T_VE_CAP_BASE_REFERENCE_SYS R ON i.reference_id =r.reference_id
                                              AND DLR_CODE IN (SELECT DISTINCT D.DLR_CODE FROM T_VE_CAP_SUPERVISOR_FOR_DLR S 
INNER JOIN  T_MDM_ORG_DLR D ON S.DLR_ID = D.DLR_ID AND D.IS_ENABLE ='1' AND d.car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @" --品牌
WHERE 1=1 AND S.EMP_ID = '" + dicparam["EMP_ID"].ToString() + @"') " + StringHelper.GetQueryConditionUseOr(dicparam["DLR_CODE"].ToString(), "DLR_CODE", 600) + @"--EMPID 和选择的专营店
 order by p.ORDER_NO)a,(select distinct (BASE_CAR_SERIES_CN) BASE_CAR_SERIES_CN, ORDER_NO orderno1
  FROM T_MDM_VE_BASE_SERIES B
 WHERE B.IS_ENABLE = '1' and b.BASE_SERIES_CODE in('" + dicparam["CAR_SERIES_CODE"].ToString() + @"') --传入车系
 order by ORDER_NO) b) a
 left join
(select REFERENCE_NAME reference_name, BASE_CAR_SERIES_CN BASE_CAR_SERIES_CN, sum(KPIS_VALUE) KPIS_VALUE
  from V_VE_CAP_NEWKPIS_NET_CMT
 where trunc(KPIS_DATE, 'dd') >=
       trunc(To_Date('" + dicparam["CAN_START_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   AND trunc(KPIS_DATE, 'dd') <=
       trunc(To_Date('" + dicparam["CAN_END_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   and BASE_CAR_SERIES_CODE in (SELECT distinct BASE_SERIES_CODE
                             FROM T_MDM_VE_BASE_SERIES
                            WHERE IS_ENABLE = '1' AND car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @"  --传入品牌
)
 group by REFERENCE_NAME, BASE_CAR_SERIES_CN
 order by REFERENCE_NAME) b on a.reference_name=b.reference_name and a.BASE_CAR_SERIES_CN=b.BASE_CAR_SERIES_CN
 left join
(select REFERENCE_NAME reference_name,BASE_CAR_SERIES_CN BASE_CAR_SERIES_CN, sum(KPIS_VALUE) KPIS_VALUE
  from V_VE_CAP_NEWKPIS_NET_CMT
 where trunc(KPIS_DATE, 'dd') >=
       trunc(To_Date('" + dicparam["CHA_START_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   AND trunc(KPIS_DATE, 'dd') <=
       trunc(To_Date('" + dicparam["CHA_END_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   and BASE_CAR_SERIES_CODE in (SELECT distinct BASE_SERIES_CODE
                             FROM T_MDM_VE_BASE_SERIES
                            WHERE IS_ENABLE = '1' AND car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @" --传入品牌
)
 group by REFERENCE_NAME, BASE_CAR_SERIES_CN
 order by REFERENCE_NAME) c on a.reference_name=c.reference_name and a.BASE_CAR_SERIES_CN=c.BASE_CAR_SERIES_CN)
order by ORDER_NO,orderno2,orderno1)
 order by ORDER_NO,orderno2,order1,orderno1)
 union all
 select * from (select * from (select a.BIG_AREA_NAME,a.reference_name,'全车系'BASE_CAR_SERIES_CN,b.KPIS_VALUE,c.KPIS_VALUE kpis_data1 ,a.ORDER_NO,1 orderno1,orderno2,1 order1,'合计' type1,4 order2 from (SELECT distinct (P.BIG_AREA_NAME) BIG_AREA_NAME,r.reference_name, p.ORDER_NO,r.ORDER_NO orderno2
  FROM T_MDM_ORG_DLR D
 INNER JOIN T_MDM_ORG_BIG_AREA P ON D.BIG_AREA_ID = P.Big_Area_Id
 INNER JOIN t_Ve_Cap_Base_Referdlr_Info I on I.Dlr_Id = D.DLR_ID
 INNER JOIN  T_VE_CAP_BASE_REFERENCE_SYS R ON i.reference_id =r.reference_id
                                              AND DLR_CODE IN (SELECT DISTINCT D.DLR_CODE FROM T_VE_CAP_SUPERVISOR_FOR_DLR S 
INNER JOIN  T_MDM_ORG_DLR D ON S.DLR_ID = D.DLR_ID AND D.IS_ENABLE ='1' AND d.car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @" --品牌
WHERE 1=1 AND S.EMP_ID = '" + dicparam["EMP_ID"].ToString() + @"') " + StringHelper.GetQueryConditionUseOr(dicparam["DLR_CODE"].ToString(), "DLR_CODE", 600) + @"--EMPID 和选择的专营店
 order by p.ORDER_NO)a
 left join
(select REFERENCE_NAME reference_name, sum(KPIS_VALUE) KPIS_VALUE
  from V_VE_CAP_NEWKPIS_TOTAL_CMT
 where trunc(KPIS_DATE, 'dd') >=
       trunc(To_Date('" + dicparam["CAN_START_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   AND trunc(KPIS_DATE, 'dd') <=
       trunc(To_Date('" + dicparam["CAN_END_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   and BASE_CAR_SERIES_CODE in (SELECT distinct BASE_SERIES_CODE
                             FROM T_MDM_VE_BASE_SERIES
                            WHERE IS_ENABLE = '1' AND car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @" --传入品牌
)
 group by REFERENCE_NAME
 order by REFERENCE_NAME) b on a.reference_name=b.reference_name 
left join
(select REFERENCE_NAME reference_name, sum(KPIS_VALUE) KPIS_VALUE
  from V_VE_CAP_NEWKPIS_TOTAL_CMT
 where trunc(KPIS_DATE, 'dd') >=
       trunc(To_Date('" + dicparam["CHA_START_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   AND trunc(KPIS_DATE, 'dd') <=
       trunc(To_Date('" + dicparam["CHA_END_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   and BASE_CAR_SERIES_CODE in (SELECT distinct BASE_SERIES_CODE
                             FROM T_MDM_VE_BASE_SERIES
                            WHERE IS_ENABLE = '1' AND car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @"  --传入品牌
)
 group by REFERENCE_NAME
 order by REFERENCE_NAME) c on a.reference_name=c.reference_name
union all
select * from (select a.BIG_AREA_NAME,a.reference_name,b.BASE_CAR_SERIES_CN,b.KPIS_VALUE,c.KPIS_VALUE kpis_data1,a.ORDER_NO,a.orderno1,a.orderno2,2 order1,'合计' type1,4 order2 from (select * from (SELECT distinct (P.BIG_AREA_NAME) BIG_AREA_NAME,r.reference_name, p.ORDER_NO,r.ORDER_NO orderno2
  FROM T_MDM_ORG_DLR D
 INNER JOIN T_MDM_ORG_BIG_AREA P ON D.BIG_AREA_ID = P.Big_Area_Id
 INNER JOIN t_Ve_Cap_Base_Referdlr_Info I on I.Dlr_Id = D.DLR_ID
 INNER JOIN  T_VE_CAP_BASE_REFERENCE_SYS R ON i.reference_id =r.reference_id
                                              AND DLR_CODE IN (SELECT DISTINCT D.DLR_CODE FROM T_VE_CAP_SUPERVISOR_FOR_DLR S 
INNER JOIN  T_MDM_ORG_DLR D ON S.DLR_ID = D.DLR_ID AND D.IS_ENABLE ='1' AND d.car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @" --品牌
WHERE 1=1 AND S.EMP_ID = '" + dicparam["EMP_ID"].ToString() + @"') " + StringHelper.GetQueryConditionUseOr(dicparam["DLR_CODE"].ToString(), "DLR_CODE", 600) + @"--EMPID 和选择的专营店
 order by p.ORDER_NO)a,(select distinct (BASE_CAR_SERIES_CN) BASE_CAR_SERIES_CN, ORDER_NO orderno1
  FROM T_MDM_VE_BASE_SERIES B
 WHERE B.IS_ENABLE = '1' and b.BASE_SERIES_CODE in('" + dicparam["CAR_SERIES_CODE"].ToString() + @"') --传入车系
 order by ORDER_NO) b) a
 left join
(select REFERENCE_NAME reference_name ,BASE_CAR_SERIES_CN BASE_CAR_SERIES_CN, sum(KPIS_VALUE) KPIS_VALUE
  from V_VE_CAP_NEWKPIS_TOTAL_CMT
 where trunc(KPIS_DATE, 'dd') >=
       trunc(To_Date('" + dicparam["CAN_START_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   AND trunc(KPIS_DATE, 'dd') <=
       trunc(To_Date('" + dicparam["CAN_END_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   and BASE_CAR_SERIES_CODE in (SELECT distinct BASE_SERIES_CODE
                             FROM T_MDM_VE_BASE_SERIES
                            WHERE IS_ENABLE = '1' AND car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @"  --传入品牌
)
 group by REFERENCE_NAME, BASE_CAR_SERIES_CN
 order by REFERENCE_NAME) b on a.reference_name=b.reference_name and a.BASE_CAR_SERIES_CN=b.BASE_CAR_SERIES_CN
 left join
(select REFERENCE_NAME reference_name, BASE_CAR_SERIES_CN BASE_CAR_SERIES_CN, sum(KPIS_VALUE) KPIS_VALUE
  from V_VE_CAP_NEWKPIS_TOTAL_CMT
 where trunc(KPIS_DATE, 'dd') >=
       trunc(To_Date('" + dicparam["CHA_START_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   AND trunc(KPIS_DATE, 'dd') <=
       trunc(To_Date('" + dicparam["CHA_END_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')
   and BASE_CAR_SERIES_CODE in (SELECT distinct BASE_SERIES_CODE
                             FROM T_MDM_VE_BASE_SERIES
                            WHERE IS_ENABLE = '1' AND car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @"  --传入品牌
)
 group by REFERENCE_NAME, BASE_CAR_SERIES_CN
 order by REFERENCE_NAME) c on a.reference_name=c.reference_name and a.BASE_CAR_SERIES_CN=c.BASE_CAR_SERIES_CN )
order by ORDER_NO,orderno2,orderno1)
 order by ORDER_NO,orderno2,order1,orderno1))
 order by ORDER_NO,orderno2,order2, order1,orderno1)) 
 order by ORDER_NO,orderno2,DLR_CODE,order2,order2, order1,orderno1)");
            // Runs the text given to Sql, passing dicQuery, the caller's original dictionary, not
            // the escaped copy. All values the SQL needs are already concatenated into the text.
            // The DataTable it returns is stored unchanged.
            dt_Result = sqlQueryParser.Query(dicQuery);
            // Callers read the rows under the key "DT". Within the section whose rows share
            // BIG_AREA_NAME and reference_name values, sub-area total rows reuse reference_name as
            // both DLR_SHORT_NAME and DLR_CODE.
            dicparams["DT"] = dt_Result;
            // Returns the new dictionary, never the caller's one, so the caller's parameter
            // dictionary holds no result.
            return dicparams;
        }
    }
}
