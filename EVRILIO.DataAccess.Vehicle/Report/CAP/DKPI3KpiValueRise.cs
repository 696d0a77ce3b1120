/*
 * Builds and runs Oracle queries that compare a KPI's summed value over a reference period (the
 * denominator) and a query period (the numerator) for chosen base car series, at four levels:
 * nationwide, per big area, per reference group within each area, and per dealer supervised by one
 * employee. Each public method first copies and quote-escapes its parameters through SqlValues. It
 * then splices them, along with the table or view named by type, into one SQL string, and returns
 * what a fresh SqlQueryParser's Query gives back. Every query has the same shape: a TT CTE joining
 * the source to enabled base series, a CTE listing every row the report must show, and a left join
 * to per-period sums, so rows with no data still appear with a null KPIS_VALUE.
 */
using System.Collections.Generic;
using System.Linq;
using EVRILIO.DataAccess.Common;
using System.Data;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Report.CAP
{
    /// <summary>
    /// Holds no fields, and each method builds its own SqlQueryParser, so the methods can be called
    /// in any order and share nothing between calls.
    /// </summary>
    public class DKPI3KpiValueRise
    {
        #region 获取全国品牌销售走势三数据
        /// <summary>
        /// 获取全国品牌销售走势三数据
        /// </summary>
        public DataTable QueryKPI3KpiValueRiseALL(System.Collections.Generic.IDictionary<string, object> dicparam, string type)
        {
            DataTable QueryKPI3KpiValueRiseALL = null;
            SqlQueryParser queryUtility = new SqlQueryParser();
            // Escaping has to come before the SQL is built, because the concatenation below reads
            // dicparam directly. The copy also leaves the caller's dictionary unchanged.
            // CAR_BRAND_CODE and BASE_SERIES_CODE must be present, or SqlValues throws.
            dicparam = SqlValues(dicparam);
                // TT keeps the source rows whose series is enabled and belongs to the requested
                // brand. BIG_AREA lists the rows to show: for each selected series, one reference
                // row (type2 3) and one query row (type2 4), plus the all-series rows with
                // ORDER_NO 1 and type2 1 and 2. The joined side sums KPIS_VALUE per period, once
                // over all of TT and once per series, and matches on series name and type1. Two
                // selected series give 2×2+2 = 6 rows; a series with no data in a period keeps its
                // row with a null KPIS_VALUE.
                queryUtility.Sql(@"with TT as
 (SELECT a.*, b.ORDER_NO orderno1
    FROM " + type + @" a, T_MDM_VE_BASE_SERIES b
     --（V_VE_CAP_NEWKPIS_COMEROUND 展厅来店批次实际；V_VE_CAP_NEWKPIS_TESTDRIVE 展厅试乘试驾数；V_VE_CAP_NEWKPIS_NEWCUSTOMER 展厅留有资料数；V_VE_CAP_NEWKPIS_NEWCUSTDER 展厅新增意向客户订单数；V_VE_CAP_NEWKPIS_LEAVECUSTDER 展厅留存意向客户订单数；V_VE_CAP_NEWKPIS_RETAINCMT 保有客户交车数；V_VE_CAP_NEWKPIS_LEAVECUSTOMER 留存意向客户数）
   WHERE 1 = 1
     AND a.BASE_CAR_SERIES_CODE = b.BASE_SERIES_CODE
     AND b.car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @"  --品牌
     and b.IS_ENABLE = 1
  ),
   BIG_AREA as
 (SELECT * FROM(SELECT distinct BASE_CAR_SERIES_CN,ORDER_NO ,'参照' type1,3 type2 FROM T_MDM_VE_BASE_SERIES s WHERE s.car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @"--品牌
 AND s.BASE_SERIES_CODE IN ('" + dicparam["BASE_SERIES_CODE"].ToString() + @"')--基准车系编号
 UNION ALL SELECT '全车系'BASE_CAR_SERIES_CN,1 ORDER_NO ,'参照' type1,1 type2 from dual
 UNION ALL
 SELECT distinct BASE_CAR_SERIES_CN,ORDER_NO ,'查询' type1,4 type2 FROM T_MDM_VE_BASE_SERIES s WHERE s.car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @"--品牌
 AND s.BASE_SERIES_CODE IN ('" + dicparam["BASE_SERIES_CODE"].ToString() + @"')--基准车系编号
 UNION ALL SELECT '全车系'BASE_CAR_SERIES_CN,1 ORDER_NO ,'查询' type1,2 type2 from dual) ORDER BY ORDER_NO,type2,BASE_CAR_SERIES_CN
  )
 SELECT a.BASE_CAR_SERIES_CN,b.KPIS_VALUE ,a.type1,a.ORDER_NO FROM BIG_AREA a
 LEFT JOIN
(select * from (SELECT '全车系'BASE_CAR_SERIES_CN,SUM(KPIS_VALUE) KPIS_VALUE,'参照' type1
  FROM TT
 WHERE 1 = 1
   AND trunc(KPIS_DATE, 'dd') >=
       trunc(To_Date('" + dicparam["CAN_START_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')-- 参照开始日期（分母）
   AND trunc(KPIS_DATE, 'dd') <=
       trunc(To_Date('" + dicparam["CAN_END_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')--参照结束日期（分母）
union all
SELECT '全车系'BASE_CAR_SERIES_CN,SUM(KPIS_VALUE) KPIS_VALUE,'查询' type1
  FROM TT
 WHERE 1 = 1
   AND trunc(KPIS_DATE, 'dd') >=
       trunc(To_Date('" + dicparam["CHA_START_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')--查询开始日期（分子）
   AND trunc(KPIS_DATE, 'dd') <=
       trunc(To_Date('" + dicparam["CHA_END_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd'))--查询结束日期（分子）
union all
select *
  from (select BASE_CAR_SERIES_CN, KPIS_VALUE, type1
          from (SELECT BASE_CAR_SERIES_CN,
                       orderno1,
                       SUM(KPIS_VALUE) KPIS_VALUE,
                       '参照' type1
                  FROM TT
                 WHERE 1 = 1
                   AND trunc(KPIS_DATE, 'dd') >=
                       trunc(To_Date('" + dicparam["CAN_START_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')   -- 参照开始日期（分母）
                   AND trunc(KPIS_DATE, 'dd') <=
                       trunc(To_Date('" + dicparam["CAN_END_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')   --参照结束日期（分母）
                 GROUP BY BASE_CAR_SERIES_CN, orderno1
                union all
                SELECT BASE_CAR_SERIES_CN,
                       orderno1,
                       SUM(KPIS_VALUE) KPIS_VALUE,
                       '查询' type1
                  FROM TT
                 WHERE 1 = 1
                   AND trunc(KPIS_DATE, 'dd') >=
                       trunc(To_Date('" + dicparam["CHA_START_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd') --查询开始日期（分子）
                   AND trunc(KPIS_DATE, 'dd') <=
                       trunc(To_Date('" + dicparam["CHA_END_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd') --查询结束日期（分子）
                 GROUP BY BASE_CAR_SERIES_CN, orderno1)
         order by orderno1, BASE_CAR_SERIES_CN))  b
         ON A.BASE_CAR_SERIES_CN=B.BASE_CAR_SERIES_CN
        and a.type1=b.type1
        order BY ORDER_NO,BASE_CAR_SERIES_CN,a.type2

");
            // The result columns are BASE_CAR_SERIES_CN, KPIS_VALUE, type1 and ORDER_NO. type2
            // only drives the ordering, which puts each series' reference row before its query row
            // and the all-series pair first within order 1.
            QueryKPI3KpiValueRiseALL = queryUtility.Query(dicparam);

            return QueryKPI3KpiValueRiseALL;
        }
        #endregion
        #region 获取大区品牌销售走势三数据
        /// <summary>
        /// 获取大区品牌销售走势三数据
        /// </summary>
        public DataTable QueryKPI3KpiValueRiseBIG(System.Collections.Generic.IDictionary<string, object> dicparam, string type)
        {
            DataTable QueryKPI3KpiValueRiseBIG = null;
            SqlQueryParser queryUtility = new SqlQueryParser();
            // Same escaping step as the nationwide query, and it must likewise stay ahead of the
            // concatenation.
            dicparam = SqlValues(dicparam);
                // Unlike the nationwide query, TT here has no brand filter and takes BIG_AREA_NAME
                // and ORDER_NO from the source itself into the sums. Brand enters through the row
                // list instead: it crosses every big area that has a dealer of the brand linked to
                // a reference record with the four-kind series list. For example, 3 areas and 2
                // series give 3×(2×2+2) = 18 rows. Sums are grouped per area for the all-series
                // rows and per area and series otherwise, then joined on area name, series name
                // and type1.
                queryUtility.Sql(@"with TT as
 (SELECT a.*, b.ORDER_NO ORDER_NO1
    FROM "+type+@" a, T_MDM_VE_BASE_SERIES b
    --（V_VE_CAP_NEWKPIS_COMEROUND 展厅来店批次实际；V_VE_CAP_NEWKPIS_TESTDRIVE 展厅试乘试驾数；V_VE_CAP_NEWKPIS_NEWCUSTOMER 展厅留有资料数；V_VE_CAP_NEWKPIS_NEWCUSTDER 展厅新增意向客户订单数；V_VE_CAP_NEWKPIS_LEAVECUSTDER 展厅留存意向客户订单数；V_VE_CAP_NEWKPIS_RETAINCMT 保有客户交车数；V_VE_CAP_NEWKPIS_LEAVECUSTOMER 留存意向客户数）
   WHERE 1 = 1
      AND a.BASE_CAR_SERIES_CODE = b.BASE_SERIES_CODE
     and b.IS_ENABLE = 1
  ),
 BIG_AREA as
 (SELECT (P.BIG_AREA_NAME) BIG_AREA_NAME,B.BASE_CAR_SERIES_CN, p.ORDER_NO,B.ORDER_NO ORDER_NO1,type1,type2 FROM T_MDM_ORG_BIG_AREA P,
(SELECT distinct BASE_CAR_SERIES_CN,ORDER_NO ,'参照' type1,3 type2 FROM T_MDM_VE_BASE_SERIES s WHERE s.CAR_BRAND_CODE=" + dicparam["CAR_BRAND_CODE"].ToString() + @"--品牌
 AND s.BASE_SERIES_CODE IN ('" + dicparam["BASE_SERIES_CODE"].ToString() + @"')--基准车系编号
 UNION ALL SELECT '全车系'BASE_CAR_SERIES_CN,1 ORDER_NO ,'参照' type1,1 type2 from dual
 UNION ALL
 SELECT distinct BASE_CAR_SERIES_CN,ORDER_NO ,'查询' type1,4 type2 FROM T_MDM_VE_BASE_SERIES s WHERE s.CAR_BRAND_CODE=" + dicparam["CAR_BRAND_CODE"].ToString() + @"--品牌
  AND s.BASE_SERIES_CODE IN ('" + dicparam["BASE_SERIES_CODE"].ToString() + @"')--基准车系编号
 UNION ALL SELECT '全车系'BASE_CAR_SERIES_CN,1 ORDER_NO ,'查询' type1,2 type2 from dual)b
WHERE P.BIG_AREA_ID IN(SELECT D.BIG_AREA_ID FROM T_MDM_ORG_DLR D 
 inner join t_Ve_Cap_Base_Referdlr_Info I on I.Dlr_Id = D.DLR_ID
 inner join T_VE_CAP_BASE_REFERENCE_SYS R ON i.reference_id =r.reference_id
 WHERE d.car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @" ----品牌
 )
 order by p.ORDER_NO
  )
select * from
 (select a.BIG_AREA_NAME,a.BASE_CAR_SERIES_CN,b.KPIS_VALUE ,a.type1,a.ORDER_NO,a.ORDER_NO1,a.type2 from BIG_AREA A
 left join(SELECT '全车系'BASE_CAR_SERIES_CN,BIG_AREA_NAME BIG_AREA_NAME, ORDER_NO, SUM(KPIS_VALUE) KPIS_VALUE,'参照' type1
  FROM TT
 WHERE 1 = 1
    AND trunc(KPIS_DATE, 'dd') >=
                       trunc(To_Date('" + dicparam["CAN_START_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')   -- 参照开始日期（分母）
                   AND trunc(KPIS_DATE, 'dd') <=
                       trunc(To_Date('" + dicparam["CAN_END_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')   --参照结束日期（分母）
        GROUP BY BIG_AREA_NAME, ORDER_NO
   union all
   SELECT '全车系'BASE_CAR_SERIES_CN,BIG_AREA_NAME BIG_AREA_NAME, ORDER_NO, SUM(KPIS_VALUE) KPIS_VALUE,'查询' type1
  FROM TT
 WHERE 1 = 1
    AND trunc(KPIS_DATE, 'dd') >=
                       trunc(To_Date('" + dicparam["CHA_START_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd') --查询开始日期（分子）
                   AND trunc(KPIS_DATE, 'dd') <=
                       trunc(To_Date('" + dicparam["CHA_END_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd') --查询结束日期（分子）
        GROUP BY BIG_AREA_NAME, ORDER_NO
        union all
   SELECT BASE_CAR_SERIES_CN,BIG_AREA_NAME BIG_AREA_NAME, ORDER_NO, SUM(KPIS_VALUE) KPIS_VALUE,'参照' type1
  FROM TT
 WHERE 1 = 1
    AND trunc(KPIS_DATE, 'dd') >=
                       trunc(To_Date('" + dicparam["CAN_START_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')   -- 参照开始日期（分母）
                   AND trunc(KPIS_DATE, 'dd') <=
                       trunc(To_Date('" + dicparam["CAN_END_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')   --参照结束日期（分母）
        GROUP BY BIG_AREA_NAME, ORDER_NO, BASE_CAR_SERIES_CN
        union all
   SELECT BASE_CAR_SERIES_CN,BIG_AREA_NAME BIG_AREA_NAME, ORDER_NO, SUM(KPIS_VALUE) KPIS_VALUE,'查询' type1
  FROM TT
 WHERE 1 = 1
    AND trunc(KPIS_DATE, 'dd') >=
                       trunc(To_Date('" + dicparam["CHA_START_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd') --查询开始日期（分子）
                   AND trunc(KPIS_DATE, 'dd') <=
                       trunc(To_Date('" + dicparam["CHA_END_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd') --查询结束日期（分子）
        GROUP BY BIG_AREA_NAME, ORDER_NO, BASE_CAR_SERIES_CN
  )b on a.BIG_AREA_NAME=b.BIG_AREA_NAME AND A.BASE_CAR_SERIES_CN=B.BASE_CAR_SERIES_CN
        and a.type1=b.type1
)
 order by ORDER_NO,ORDER_NO1,BASE_CAR_SERIES_CN,type2");
            // Rows are ordered by area order, then series order, series name and type2. The
            // all-series rows carry series order 1, which places them by that number within each
            // area's block.
            QueryKPI3KpiValueRiseBIG = queryUtility.Query(dicparam);

            return QueryKPI3KpiValueRiseBIG;
        }
        #endregion
        #region 获取小区品牌销售走势三数据
        /// <summary>
        /// 获取小区品牌销售走势三数据
        /// </summary>
        public DataTable QueryKPI3KpiValueRiseSMALL(System.Collections.Generic.IDictionary<string, object> dicparam, string type)
        {
            DataTable QueryKPI3KpiValueRiseSMALL = null;
            SqlQueryParser queryUtility = new SqlQueryParser();
            // SqlValues leaves DLR_ID as given. It becomes SQL only through
            // StringHelper.GetQueryConditionUseOr below.
            dicparam = SqlValues(dicparam);
                // The left side of the row list is the distinct set of big area and reference name
                // pairs, with their order numbers, for dealers of the brand that have a reference
                // link. That set is narrowed further by whatever condition
                // StringHelper.GetQueryConditionUseOr builds from DLR_ID against d.dlr_id.
                // Crossing it with the series list gives one row per area, reference group and
                // series kind. reference_name is added to every GROUP BY and to the join, so each
                // group's value totals only its own source rows.
                queryUtility.Sql(@"with TT as
 (SELECT a.*, b.ORDER_NO ORDER_NO1
    FROM " + type + @" a, T_MDM_VE_BASE_SERIES b
    --（V_VE_CAP_NEWKPIS_COMEROUND 展厅来店批次实际；V_VE_CAP_NEWKPIS_TESTDRIVE 展厅试乘试驾数；V_VE_CAP_NEWKPIS_NEWCUSTOMER 展厅留有资料数；V_VE_CAP_NEWKPIS_NEWCUSTDER 展厅新增意向客户订单数；V_VE_CAP_NEWKPIS_LEAVECUSTDER 展厅留存意向客户订单数；V_VE_CAP_NEWKPIS_RETAINCMT 保有客户交车数；V_VE_CAP_NEWKPIS_LEAVECUSTOMER 留存意向客户数）
   WHERE 1 = 1
      AND a.BASE_CAR_SERIES_CODE = b.BASE_SERIES_CODE
     and b.IS_ENABLE = 1
  ),
 BIG_AREA as
 ( select a.BIG_AREA_NAME,a.reference_name,B.BASE_CAR_SERIES_CN,a.ORDER_NO,a.ORDER_NO2,B.ORDER_NO ORDER_NO1,b.type1,b.type2 from 
(SELECT distinct (P.BIG_AREA_NAME)  BIG_AREA_NAME, 
       r.reference_name reference_name,p.ORDER_NO,r.ORDER_NO ORDER_NO2
  FROM T_MDM_ORG_DLR D 
   INNER JOIN T_MDM_ORG_BIG_AREA P ON D.BIG_AREA_ID = P.Big_Area_Id
 inner join t_Ve_Cap_Base_Referdlr_Info I on I.Dlr_Id = D.DLR_ID
 inner join T_VE_CAP_BASE_REFERENCE_SYS R ON i.reference_id =r.reference_id
 WHERE d.car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @" --品牌
 " + StringHelper.GetQueryConditionUseOr(dicparam["DLR_ID"].ToString(), "d.dlr_id", 600) + @"--专营店ID
   order by p.ORDER_NO,r.reference_name)a,(SELECT distinct BASE_CAR_SERIES_CN,ORDER_NO ,'参照' type1,3 type2 FROM T_MDM_VE_BASE_SERIES s WHERE s.CAR_BRAND_CODE=" + dicparam["CAR_BRAND_CODE"].ToString() + @"--品牌
 AND s.BASE_SERIES_CODE IN ('" + dicparam["BASE_SERIES_CODE"].ToString() + @"')--基准车系编号
 UNION ALL SELECT '全车系'BASE_CAR_SERIES_CN,1 ORDER_NO ,'参照' type1,1 type2 from dual
 UNION ALL
 SELECT distinct BASE_CAR_SERIES_CN,ORDER_NO ,'查询' type1,4 type2 FROM T_MDM_VE_BASE_SERIES s WHERE s.CAR_BRAND_CODE=" + dicparam["CAR_BRAND_CODE"].ToString() + @"--品牌
  AND s.BASE_SERIES_CODE IN ('" + dicparam["BASE_SERIES_CODE"].ToString() + @"')--基准车系编号
 UNION ALL SELECT '全车系'BASE_CAR_SERIES_CN,1 ORDER_NO ,'查询' type1,2 type2 from dual)b
  )
select * from
 (select a.BIG_AREA_NAME,a.reference_name,a.BASE_CAR_SERIES_CN,b.KPIS_VALUE ,a.type1,a.ORDER_NO,a.ORDER_NO1,a.type2 from BIG_AREA A
 left join(SELECT '全车系'BASE_CAR_SERIES_CN,BIG_AREA_NAME BIG_AREA_NAME,reference_name reference_name, ORDER_NO, SUM(KPIS_VALUE) KPIS_VALUE,'参照' type1
  FROM TT
 WHERE 1 = 1
  AND trunc(KPIS_DATE, 'dd') >=
                       trunc(To_Date('" + dicparam["CAN_START_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')   -- 参照开始日期（分母）
                   AND trunc(KPIS_DATE, 'dd') <=
                       trunc(To_Date('" + dicparam["CAN_END_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')   --参照结束日期（分母）
        GROUP BY BIG_AREA_NAME,reference_name, ORDER_NO
   union all
   SELECT '全车系'BASE_CAR_SERIES_CN,BIG_AREA_NAME BIG_AREA_NAME,reference_name reference_name, ORDER_NO, SUM(KPIS_VALUE) KPIS_VALUE,'查询' type1
  FROM TT
 WHERE 1 = 1
   AND trunc(KPIS_DATE, 'dd') >=
                       trunc(To_Date('" + dicparam["CHA_START_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd') --查询开始日期（分子）
                   AND trunc(KPIS_DATE, 'dd') <=
                       trunc(To_Date('" + dicparam["CHA_END_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd') --查询结束日期（分子）
        GROUP BY BIG_AREA_NAME,reference_name, ORDER_NO
        union all
   SELECT BASE_CAR_SERIES_CN,BIG_AREA_NAME BIG_AREA_NAME,reference_name reference_name, ORDER_NO, SUM(KPIS_VALUE) KPIS_VALUE,'参照' type1
  FROM TT
 WHERE 1 = 1
  AND trunc(KPIS_DATE, 'dd') >=
                       trunc(To_Date('" + dicparam["CAN_START_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')   -- 参照开始日期（分母）
                   AND trunc(KPIS_DATE, 'dd') <=
                       trunc(To_Date('" + dicparam["CAN_END_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')   --参照结束日期（分母）
        GROUP BY BIG_AREA_NAME,reference_name, ORDER_NO, BASE_CAR_SERIES_CN
        union all
   SELECT BASE_CAR_SERIES_CN,BIG_AREA_NAME BIG_AREA_NAME,reference_name reference_name, ORDER_NO, SUM(KPIS_VALUE) KPIS_VALUE,'查询' type1
  FROM TT
 WHERE 1 = 1
   AND trunc(KPIS_DATE, 'dd') >=
                       trunc(To_Date('" + dicparam["CHA_START_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd') --查询开始日期（分子）
                   AND trunc(KPIS_DATE, 'dd') <=
                       trunc(To_Date('" + dicparam["CHA_END_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd') --查询结束日期（分子）
        GROUP BY BIG_AREA_NAME, reference_name,ORDER_NO, BASE_CAR_SERIES_CN
  )b on a.BIG_AREA_NAME=b.BIG_AREA_NAME AND A.BASE_CAR_SERIES_CN=B.BASE_CAR_SERIES_CN and a.reference_name=b.reference_name
        and a.type1=b.type1
)
 order by ORDER_NO,reference_name,ORDER_NO1,BASE_CAR_SERIES_CN,type2");
            // Rows come sorted by area order, reference name, series order, series name and type2,
            // so each reference group forms one block inside its area.
            QueryKPI3KpiValueRiseSMALL = queryUtility.Query(dicparam);

            return QueryKPI3KpiValueRiseSMALL;
        }
        #endregion
        #region 获取专营店品牌销售走势三数据
        /// <summary>
        /// Returns the same reference-period and query-period sums as the reference-group query,
        /// but in one block per dealer. It is limited to the dealers that EMP_ID is linked to
        /// through T_VE_CAP_SUPERVISOR_FOR_DLR.
        /// </summary>
        public DataTable QueryKPI3KpiValueRiseDLR(System.Collections.Generic.IDictionary<string, object> dicparam, string type)
        {
            DataTable QueryKPI3KpiValueRiseDLR = null;
            SqlQueryParser queryUtility = new SqlQueryParser();
            // EMP_ID is among the keys SqlValues doubles quotes in, because it is spliced inside a
            // quoted literal in the supervisor join below.
            dicparam = SqlValues(dicparam);
            // The dealer list has no DISTINCT, so a dealer appears once for each matching
            // reference link and supervisor row, and each such row is crossed with the series
            // list. dlr_id is added to every GROUP BY and to the join, which makes every sum a
            // per-dealer total. The source named by type must therefore supply dlr_id as well as
            // BIG_AREA_NAME, reference_name and ORDER_NO.
            queryUtility.Sql(@"with TT as
 (SELECT a.*, b.ORDER_NO ORDER_NO1
    FROM " + type + @" a, T_MDM_VE_BASE_SERIES b
    --（V_VE_CAP_NEWKPIS_COMEROUND 展厅来店批次实际；V_VE_CAP_NEWKPIS_TESTDRIVE 展厅试乘试驾数；V_VE_CAP_NEWKPIS_NEWCUSTOMER 展厅留有资料数；V_VE_CAP_NEWKPIS_NEWCUSTDER 展厅新增意向客户订单数；V_VE_CAP_NEWKPIS_LEAVECUSTDER 展厅留存意向客户订单数；V_VE_CAP_NEWKPIS_RETAINCMT 保有客户交车数；V_VE_CAP_NEWKPIS_LEAVECUSTOMER 留存意向客户数）
   WHERE 1 = 1
      AND a.BASE_CAR_SERIES_CODE = b.BASE_SERIES_CODE
     and b.IS_ENABLE = 1
  ),
 BIG_AREA as
 ( select a.BIG_AREA_NAME,a.reference_name,a.dlr_short_name,a.dlr_id,B.BASE_CAR_SERIES_CN,a.ORDER_NO,a.ORDER_NO2,B.ORDER_NO ORDER_NO1,b.type1,b.type2 from 
(SELECT P.BIG_AREA_NAME  BIG_AREA_NAME, 
       r.reference_name reference_name,d.dlr_short_name,d.dlr_id,p.ORDER_NO,r.ORDER_NO ORDER_NO2
  FROM T_MDM_ORG_DLR D 
   INNER JOIN T_MDM_ORG_BIG_AREA P ON D.BIG_AREA_ID = P.Big_Area_Id
 inner join t_Ve_Cap_Base_Referdlr_Info I on I.Dlr_Id = D.DLR_ID
 inner join T_VE_CAP_BASE_REFERENCE_SYS R ON i.reference_id =r.reference_id
  inner join T_VE_CAP_SUPERVISOR_FOR_DLR S on s.dlr_id=d.dlr_id and s.emp_id='" + dicparam["EMP_ID"].ToString() + @"' --传入EMPID
 WHERE d.car_brand_code=" + dicparam["CAR_BRAND_CODE"].ToString() + @" ----品牌
 " + StringHelper.GetQueryConditionUseOr(dicparam["DLR_ID"].ToString(), "d.dlr_id", 600) + @"--专营店ID
 
   order by p.ORDER_NO,r.reference_name)a,(SELECT distinct BASE_CAR_SERIES_CN,ORDER_NO ,'参照' type1,3 type2 FROM T_MDM_VE_BASE_SERIES s WHERE s.CAR_BRAND_CODE=" + dicparam["CAR_BRAND_CODE"].ToString() + @"--品牌
 AND s.BASE_SERIES_CODE IN ('" + dicparam["BASE_SERIES_CODE"].ToString() + @"')--基准车系编号
 UNION ALL SELECT '全车系'BASE_CAR_SERIES_CN,1 ORDER_NO ,'参照' type1,1 type2 from dual
 UNION ALL
 SELECT distinct BASE_CAR_SERIES_CN,ORDER_NO ,'查询' type1,4 type2 FROM T_MDM_VE_BASE_SERIES s WHERE s.CAR_BRAND_CODE=" + dicparam["CAR_BRAND_CODE"].ToString() + @"--品牌
 AND s.BASE_SERIES_CODE IN ('" + dicparam["BASE_SERIES_CODE"].ToString() + @"')--基准车系编号
 UNION ALL SELECT '全车系'BASE_CAR_SERIES_CN,1 ORDER_NO ,'查询' type1,2 type2 from dual)b
  )
select * from
 (select a.BIG_AREA_NAME,a.reference_name,a.dlr_short_name,a.dlr_id,a.BASE_CAR_SERIES_CN,b.KPIS_VALUE ,a.type1,a.ORDER_NO,a.ORDER_NO1,a.type2 from BIG_AREA A
 left join(SELECT '全车系'BASE_CAR_SERIES_CN,BIG_AREA_NAME BIG_AREA_NAME,reference_name reference_name,dlr_id, ORDER_NO, SUM(KPIS_VALUE) KPIS_VALUE,'参照' type1
  FROM TT
 WHERE 1 = 1
  AND trunc(KPIS_DATE, 'dd') >=
                       trunc(To_Date('" + dicparam["CAN_START_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')   -- 参照开始日期（分母）
                   AND trunc(KPIS_DATE, 'dd') <=
                       trunc(To_Date('" + dicparam["CAN_END_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')   --参照结束日期（分母）
        GROUP BY BIG_AREA_NAME,reference_name,dlr_id, ORDER_NO
   union all
   SELECT '全车系'BASE_CAR_SERIES_CN,BIG_AREA_NAME BIG_AREA_NAME,reference_name reference_name,dlr_id, ORDER_NO, SUM(KPIS_VALUE) KPIS_VALUE,'查询' type1
  FROM TT
 WHERE 1 = 1
   AND trunc(KPIS_DATE, 'dd') >=
                       trunc(To_Date('" + dicparam["CHA_START_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd') --查询开始日期（分子）
                   AND trunc(KPIS_DATE, 'dd') <=
                       trunc(To_Date('" + dicparam["CHA_END_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd') --查询结束日期（分子）
        GROUP BY BIG_AREA_NAME,reference_name,dlr_id, ORDER_NO
        union all
   SELECT BASE_CAR_SERIES_CN,BIG_AREA_NAME BIG_AREA_NAME,reference_name reference_name,dlr_id, ORDER_NO, SUM(KPIS_VALUE) KPIS_VALUE,'参照' type1
  FROM TT
 WHERE 1 = 1
  AND trunc(KPIS_DATE, 'dd') >=
                       trunc(To_Date('" + dicparam["CAN_START_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')   -- 参照开始日期（分母）
                   AND trunc(KPIS_DATE, 'dd') <=
                       trunc(To_Date('" + dicparam["CAN_END_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd')   --参照结束日期（分母）
        GROUP BY BIG_AREA_NAME,reference_name,dlr_id, ORDER_NO, BASE_CAR_SERIES_CN
        union all
   SELECT BASE_CAR_SERIES_CN,BIG_AREA_NAME BIG_AREA_NAME,reference_name reference_name,dlr_id, ORDER_NO, SUM(KPIS_VALUE) KPIS_VALUE,'查询' type1
  FROM TT
 WHERE 1 = 1
   AND trunc(KPIS_DATE, 'dd') >=
                       trunc(To_Date('" + dicparam["CHA_START_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd') --查询开始日期（分子）
                   AND trunc(KPIS_DATE, 'dd') <=
                       trunc(To_Date('" + dicparam["CHA_END_DATE"].ToString() + @"', 'yyyy-mm-dd'), 'dd') --查询结束日期（分子）
        GROUP BY BIG_AREA_NAME, reference_name,ORDER_NO,dlr_id, BASE_CAR_SERIES_CN
  )b on a.BIG_AREA_NAME=b.BIG_AREA_NAME AND A.BASE_CAR_SERIES_CN=B.BASE_CAR_SERIES_CN and a.reference_name=b.reference_name
        and a.type1=b.type1 AND a.dlr_id=b.dlr_id
)
 order by ORDER_NO,reference_name,dlr_id,ORDER_NO1,BASE_CAR_SERIES_CN,type2");
            // An EMP_ID that supervises no dealer of the brand yields an empty table, since the
            // row list drives the left join. Otherwise rows are ordered by area, reference name,
            // dealer id, series order, series name and type2.
            QueryKPI3KpiValueRiseDLR = queryUtility.Query(dicparam);

            return QueryKPI3KpiValueRiseDLR;
        }
        #endregion

        /// <summary>
        /// 拼入SQL的日期、员工、品牌和基准车系参数转义后的副本
        /// </summary>
        private static System.Collections.Generic.IDictionary<string, object> SqlValues(System.Collections.Generic.IDictionary<string, object> dicparam)
        {
            // Copying first leaves the caller's dictionary with its raw values; only the entries
            // reassigned below differ in the copy.
            dicparam = new Dictionary<string, object>(dicparam);
            // These five values land inside quoted SQL literals, so each single quote is doubled;
            // for example, O'X becomes O''X. Missing keys are skipped, but a present key holding
            // null throws on ToString.
            foreach (string key in new[] { "CAN_START_DATE", "CAN_END_DATE", "CHA_START_DATE", "CHA_END_DATE", "EMP_ID" })
                if (dicparam.ContainsKey(key)) dicparam[key] = dicparam[key].ToString().Replace("'", "''");
            // The brand code is spliced bare after '=' in the SQL, so it is wrapped in quotes
            // here. Leading and trailing quotes are stripped first, so input given as 05 or as
            // '05' both end up as '05', and any inner quotes are doubled. A missing key throws
            // KeyNotFoundException.
            dicparam["CAR_BRAND_CODE"] = "'" + dicparam["CAR_BRAND_CODE"].ToString().Trim('\'').Replace("'", "''") + "'";
            // The SQL wraps this value in IN ('...'), so a list arrives as codes joined by the
            // quote-comma-quote separator. Splitting on that separator, doubling quotes in each
            // piece and rejoining keeps the list shape. A','B yields IN ('A','B'), a single code A
            // yields IN ('A'), and a stray quote, as in A'B, becomes A''B.
            dicparam["BASE_SERIES_CODE"] = string.Join("','", dicparam["BASE_SERIES_CODE"].ToString().Split(new[] { "','" }, System.StringSplitOptions.None).Select(s => s.Replace("'", "''")).ToArray());
            return dicparam;
        }
    }
}
