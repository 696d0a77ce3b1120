/*
 * Builds and runs the Oracle SQL behind a monthly sales KPI report. InitFrmRoomSaleKPISReport
 * loads the brand list and dealer list used as report filters. The two query methods sum KPI rows
 * per month, either for the whole selection or split per employee. Each query is assembled piece
 * by piece on a SqlQueryParser: an AND condition is appended for each filter key that is present
 * and non-empty in dicParam, then the statement runs with dicParam and the table is returned under
 * a fixed key. A brand filter first triggers a separate lookup query, and the series codes it
 * returns become an extra condition on the main query.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data;
using EVRILIO.Tools;
using VELTALIX.TEC.Data.Data2;

namespace EVRILIO.DataAccess.Vehicle.Report
{
     /****
     ***说明：房间销售KPIS统计报表
     *******/
    public class DRoomSaleKPISReport
    {
        /// <summary>
        /// 初始化房间销售KPIS统计报表
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> InitFrmRoomSaleKPISReport(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // The returned dictionary carries two tables: enabled brands under DT_RESULT and
            // dealers under DT_SEC_DLR, and callers read them by these keys.
            IDictionary<string, object> dic =new Dictionary<string,object>();
            DataTable dtResult = null;
            SqlQueryParser sqlParser = new SqlQueryParser();
            #region 1.初始化品牌数据
            // Only brands with IS_ENABLE '1' are listed, and no filter from dicParam is applied to
            // this query.
            sqlParser.Sql(@"SELECT BR.CAR_BRAND_CODE,/*品牌编码*/
                                BR.CAR_BRAND_CN/*品牌CN*/
                               FROM T_MDM_CAR_BRAND BR
                               WHERE IS_ENABLE='1'");
            dtResult = sqlParser.Query(dicParam);
            dic.Add("DT_RESULT", dtResult);
            #endregion
            #region 2.初始化二级经销商
            dtResult = null;
            // Sql appends to the statement the parser already holds, as the later condition calls
            // rely on, so the parser is cleared before the dealer query is built; without this the
            // dealer SELECT would be appended to the brand SELECT.
            sqlParser.Clear();
            // Only enabled dealers with DLR_SORT '1' are returned, and the 1=1 gives the optional
            // condition below a WHERE clause to attach to.
            sqlParser.Sql(@"SELECT 
                DLR.DLR_ID,
                DLR.PARENT_DLR_ID,
                DLR.DLR_CODE,
                DLR.DLR_SHORT_NAME
                FROM T_MDM_ORG_DLR DLR
                WHERE 1=1 
                AND DLR.DLR_SORT='1'
                AND DLR.IS_ENABLE='1' ");
            // The given DLR_ID is matched against PARENT_DLR_ID, so the list holds the dealers
            // whose parent is one of the given IDs; with no DLR_ID every enabled dealer of sort
            // '1' is returned. ToString is called before the emptiness check, so a present key
            // holding null throws a NullReferenceException.
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                // The same helper also receives the comma-joined series code lists built further
                // down, so one call can carry several values for one column.
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(), "DLR.PARENT_DLR_ID", 600));
            }
            dtResult = sqlParser.Query(dicParam);
            dic.Add("DT_SEC_DLR", dtResult);
            #endregion
            return dic;
        }
        /// <summary>
        /// 查询房间销售KPIS统计报表
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryRoomSaleKPISReport(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // One table comes back under DT_RESULT, with one row per month in month order.
            IDictionary<string, object> dic = new Dictionary<string, object>();
            IDictionary<string, object> dicCon = new Dictionary<string, object>();
            DataTable dtResult = null;
            // The statement is an outer SELECT over an inner aggregate aliased AA: the inner part
            // sums the KPI columns per month and the outer part derives ratios from those sums.
            // The inner SELECT and its WHERE start in the next call, the filter conditions are
            // appended after it, and the GROUP BY that closes AA comes last, so that order must be
            // kept.
            SqlQueryParser sqlParser = new SqlQueryParser();
            #region 1.记录查询语句
            // Each ratio is guarded by a CASE on its denominator and yields the text '0.00' when
            // that is 0, avoiding a division error. Rates are multiplied by 100: DLR_HOLD_ORDER 3
            // over DLR_HOLD_INTENT 12 gives 25.00. SINGLE_COME_M is not multiplied: ADVICE_AMOUNT
            // 5000 over DLR_COME_TA 40 gives 125.00. DELIVER_RATE divides by the same three sums
            // that make up DLR_ORDER_TOTAL. DLR_COME_TA applies NVL to each column, but the
            // intent, order and delivery totals apply NVL to a whole sum, so a row with any null
            // addend adds 0 to that total.
            sqlParser.Sql(@"SELECT 
                AA.*,
                CASE DLR_COME_TA 
                     WHEN 0 THEN '0.00'
                     ELSE TO_CHAR(NVL(AA.ADVICE_AMOUNT/DLR_COME_TA,0),'99999990.00') END SINGLE_COME_M,/*单批次来店成本*/
                CASE DLR_COME_TA 
                     WHEN 0 THEN '0.00' 
                     ELSE  TO_CHAR(NVL(AA.DLR_NEW_INTENT/DLR_COME_TA,0)*100,'99990.00') END INTENT_HOLD_RATE,/*意向客户留有资料率*/
                CASE DLR_HOLD_INTENT 
                     WHEN 0 THEN '0.00' 
                     ELSE  TO_CHAR(NVL(DLR_HOLD_ORDER/DLR_HOLD_INTENT,0)*100,'99990.00') END DLR_HOLD_RATE,/*展厅留存意向客户订单转换率Ti*/
                CASE DLR_NEW_INTENT 
                     WHEN 0 THEN '0.00' 
                     ELSE  TO_CHAR(NVL(DLR_NEW_ORDER/DLR_NEW_INTENT,0)*100,'99990.00') END DLR_NEW_RATE, /*展厅新增意向客户订单转换率Te*/
                CASE (DLR_NEW_ORDER+DLR_HOLD_ORDER+DLR_REMAIN_ORDER)
                     WHEN 0 THEN '0.00' 
                     ELSE  TO_CHAR(NVL(DLR_DELIVER/(DLR_NEW_ORDER+DLR_HOLD_ORDER+DLR_REMAIN_ORDER),0)*100,'99990.00') END DELIVER_RATE/*展厅交车转换率Tu*/
                FROM 
                (SELECT 
                SUBSTR(KPIS_REP.CALCULATE_DATE,0,6) KPIS_MONTH,/*月份*/
                SUM(NVL(KPIS_REP.ADVICE_AMOUNT,0)) ADVICE_AMOUNT,/*广宣投入(元)*/
                SUM(NVL(KPIS_REP.DLR_COME_ONE,0)+NVL(KPIS_REP.DLR_COME_TWO,0)+NVL(KPIS_REP.DLR_COME_THR,0)+
                                              NVL(KPIS_REP.DLR_COME_FOR,0)+NVL(KPIS_REP.DLR_COME_FIV,0)+
                                              NVL(KPIS_REP.DLR_COME_SIX,0))+
                 SUM(NVL(KPIS_REP.DLR_RETAIN_ONE,0)+NVL(KPIS_REP.DLR_RETAIN_TWO,0)+NVL(KPIS_REP.DLR_RETAIN_THR,0)+
                                              NVL(KPIS_REP.DLR_RETAIN_FOR,0)+NVL(KPIS_REP.DLR_RETAIN_FIV,0)+
                                              NVL(KPIS_REP.DLR_RETAIN_SIX,0))+ 
               SUM(NVL(KPIS_REP.DLR_DEVELOP_ONE,0)+NVL(KPIS_REP.DLR_DEVELOP_TWO,0)+NVL(KPIS_REP.DLR_DEVELOP_THR,0)+
                                              NVL(KPIS_REP.DLR_DEVELOP_FOR,0)+NVL(KPIS_REP.DLR_DEVELOP_FIV,0)+
                                              NVL(KPIS_REP.DLR_DEVELOP_SIX,0))                                                          
                                             DLR_COME_TA, /*展厅来店批次*/
                SUM(NVL(KPIS_REP.DLR_COME_INTENT_H+KPIS_REP.DLR_COME_INTENT_A+
                                             KPIS_REP.DLR_COME_INTENT_B,0 )) DLR_COME_INTENT, /*来店新增意向客户*/
                SUM(NVL(KPIS_REP.DLR_RETAIN_INTENT_H+KPIS_REP.DLR_RETAIN_INTENT_A+
                                             KPIS_REP.DLR_RETAIN_INTENT_B,0) ) DLR_RETAIN_INTENT,/*保有客户新增意向客户*/
                SUM(NVL(KPIS_REP.DLR_DEVELOP_INTENT_H+KPIS_REP.DLR_DEVELOP_INTENT_A+
                                               KPIS_REP.DLR_DEVELOP_INTENT_B,0) ) DLR_DEVELOP_INTENT,/*开拓渠道新增意向客户*/
                SUM(NVL(KPIS_REP.DLR_COME_INTENT_H+KPIS_REP.DLR_COME_INTENT_A+
                                                KPIS_REP.DLR_COME_INTENT_B+KPIS_REP.DLR_RETAIN_INTENT_H+
                                                KPIS_REP.DLR_RETAIN_INTENT_A+KPIS_REP.DLR_RETAIN_INTENT_B+
                                                KPIS_REP.DLR_DEVELOP_INTENT_H+KPIS_REP.DLR_DEVELOP_INTENT_A+
                                                KPIS_REP.DLR_DEVELOP_INTENT_B,0)) DLR_NEW_INTENT,/*展厅新增意向客户Tb*/
                SUM(NVL(KPIS_REP.DLR_COME_RETAIN_INTENT+KPIS_REP.DLR_REMAIN_RETAIN_INTENT+
                                                KPIS_REP.DLR_DEVELOP_RETAIN_INTENT,0)) DLR_HOLD_INTENT,/*展厅留存意向客户数Th*/
                SUM(NVL(KPIS_REP.DLR_COME_ADD_ORDER+KPIS_REP.DLR_RETAIN_ADD_ORDER+
                                                KPIS_REP.DLR_DEVELOP_ADD_ORDER,0)) DLR_NEW_ORDER ,/*展厅新增意向客户产生订单Td*/
                SUM(NVL(KPIS_REP.DLR_COME_REMAIN_ORDER+KPIS_REP.DLR_RETAIN_REMAIN_ORDER+
                                                KPIS_REP.DLR_DEVELOP_REMAIN_ORDER,0)) DLR_HOLD_ORDER ,/*展厅留存意向客户产生订单Ti*/
                SUM(NVL(KPIS_REP.DRL_COME_RETAIN_ORDER+KPIS_REP.DRL_REMAIN_RETAIN_ORDER+
                                                KPIS_REP.DRL_DEVELOP_REMAIN_ORDER,0)) DLR_REMAIN_ORDER,/*展厅留存订单Tn*/
                SUM(NVL(KPIS_REP.DLR_COME_ADD_DELIVER+KPIS_REP.DLR_COME_REMAIN_DELIVER+
                                                KPIS_REP.DLR_COME_ORDER_DELIVER+
                                                KPIS_REP.DLR_RETAIN_ADD_DELIVER+KPIS_REP.DLR_RETAIN_REMAIN_DELIVER+
                                                KPIS_REP.DLR_RETAIN_ORDER_DELIVER+
                                                KPIS_REP.DLR_DEVELOP_ADD_DELIVER+KPIS_REP.DLR_DEVELOP_REMAIN_DELIVER+
                                                KPIS_REP.DLR_DEVELOP_ORDER_DELIVER,0)) DLR_DELIVER,/*展厅交车Tt*/
                SUM(NVL(KPIS_REP.DLR_COME_ADD_ORDER+KPIS_REP.DLR_COME_REMAIN_ORDER+
                                                KPIS_REP.DLR_RETAIN_ADD_ORDER+KPIS_REP.DLR_RETAIN_REMAIN_ORDER+
                                                KPIS_REP.DLR_DEVELOP_ADD_ORDER+
                                                KPIS_REP.DLR_DEVELOP_REMAIN_ORDER,0)) DLR_NEW_ORDER_TOTAL,/*展厅新增订单合计Tm*/
             SUM(NVL(KPIS_REP.DLR_COME_ADD_ORDER+KPIS_REP.DLR_RETAIN_ADD_ORDER+
                                                KPIS_REP.DLR_DEVELOP_ADD_ORDER,0))+/*展厅新增意向客户产生订单Td*/
                SUM(NVL(KPIS_REP.DLR_COME_REMAIN_ORDER+KPIS_REP.DLR_RETAIN_REMAIN_ORDER+
                                                KPIS_REP.DLR_DEVELOP_REMAIN_ORDER,0)) +/*展厅留存意向客户产生订单Ti*/
                SUM(NVL(KPIS_REP.DRL_COME_RETAIN_ORDER+KPIS_REP.DRL_REMAIN_RETAIN_ORDER+
                                                KPIS_REP.DRL_DEVELOP_REMAIN_ORDER,0))
                                            DLR_ORDER_TOTAL/*留存订单+本月新增订单*/
                FROM T_VE_BU_KPIS_REPORT KPIS_REP
          INNER JOIN T_MDM_VE_BASE_SERIES BASE_SERIES /*基准车系*/
                  ON KPIS_REP.BASE_CAR_SERIES_CODE = BASE_SERIES.BASE_SERIES_CODE
          INNER JOIN T_MDM_ORG_DLR W ON KPIS_REP.DLR_ID = W.DLR_ID
                WHERE 1 = 1 ");
            // KPI rows are kept only when both inner joins find a base series and a dealer. Here
            // DLR_ID filters on the KPI row's own dealer, unlike the dealer list in
            // InitFrmRoomSaleKPISReport, which filters on the parent.
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(), "KPIS_REP.DLR_ID", 600));
            }
            // CONTAIN_SECOND narrows the result only when it equals the exact, case-sensitive
            // string FALSE; rows are then limited to dealers that are their own parent. Any other
            // value, or a missing key, adds no condition.
            if (dicParam.ContainsKey("CONTAIN_SECOND") && !string.IsNullOrEmpty(dicParam["CONTAIN_SECOND"].ToString()))
            {
                if (dicParam["CONTAIN_SECOND"].ToString() == "FALSE")
                {
                    sqlParser.Sql(" AND W.DLR_ID = W.PARENT_DLR_ID ");
                }
            }
            // Filters on CA_EMP_ID. Unlike the other keys, the raw object is passed to
            // StringHelper.IsNullOrEmpty instead of having ToString called on it first.
            if (dicParam.ContainsKey("EMP_ID") && !StringHelper.IsNullOrEmpty(dicParam["EMP_ID"]))
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["EMP_ID"].ToString(), "CA_EMP_ID", 600));
            }
            // The brand is applied here on the joined series table and, when given, again below
            // through the series code lookup.
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_BRAND_CODE"].ToString(), "BASE_SERIES.CAR_BRAND_CODE", 600));
            }
            // The month values are compared with the first six characters of CALCULATE_DATE, the
            // same expression that forms KPIS_MONTH, so callers must pass them in that
            // six-character form; Oracle reads a SUBSTR start of 0 as position 1.
            if (dicParam.ContainsKey("CALCULATE_DATE") && !string.IsNullOrEmpty(dicParam["CALCULATE_DATE"].ToString()))
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CALCULATE_DATE"].ToString(), "SUBSTR(KPIS_REP.CALCULATE_DATE,0,6)", 600));
            }
            // Series filtering has three outcomes. With brand and series, the result is limited to
            // the looked-up codes that match both. With a brand alone, it is limited to every
            // enabled series code of that brand. With a series but no brand, no series condition
            // is added, because both branches require CAR_BRAND_CODE.
            if (dicParam.ContainsKey("BASE_CAR_SERIES_CODE") && !string.IsNullOrEmpty(dicParam["BASE_CAR_SERIES_CODE"].ToString()))
            {
                if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
                {
                    // A separate parser runs the lookup at once, before the main query, without
                    // disturbing the statement still being built on sqlParser.
                    SqlQueryParser sqlParserSeries = new SqlQueryParser();
                    string seriesCode = string.Empty;
                    sqlParserSeries.Sql(@"SELECT BASE_SERIES_CODE /*基准车系编码*/
                                    FROM V_VE_BASE_BASESERIES   WHERE 1 = 1  AND IS_ENABLE = '1' ");
                    sqlParserSeries.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_BRAND_CODE"].ToString(), "CAR_BRAND_CODE ", 600));
                    // The series value is matched against BASE_SERIES_ID in the view, while the
                    // main query filters on series codes, so this lookup turns the given IDs into
                    // codes.
                    sqlParserSeries.Sql(StringHelper.GetQueryConditionUseOr(dicParam["BASE_CAR_SERIES_CODE"].ToString(), "BASE_SERIES_ID ", 600));
                    DataTable dt = sqlParserSeries.Query(dicParam);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // Each code is followed by a comma. With rows A and B, seriesCode becomes
                        // "A,B," and then "A,B" after TrimEnd.
                        foreach (DataRow dr in dt.Rows)
                        {                            
                            seriesCode += dr["BASE_SERIES_CODE"] + ",";
                        }
                    }
                    seriesCode = seriesCode.TrimEnd(',');
                    // Only the main query receives this code list; the lookup table dt is not used
                    // after this point.
                    sqlParser.Sql(StringHelper.GetQueryConditionUseOr(seriesCode, "BASE_CAR_SERIES_CODE", 600));
                }
            }
            else
            {
                // A brand without a series: the lookup has no series condition, so every enabled
                // series of that brand adds its code.
                if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
                {
                    SqlQueryParser sqlParserSeries = new SqlQueryParser();
                    string seriesCode = string.Empty;
                    sqlParserSeries.Sql(@"SELECT BASE_SERIES_CODE /*基准车系编码*/
                                    FROM V_VE_BASE_BASESERIES   WHERE 1 = 1  AND IS_ENABLE = '1' ");
                    sqlParserSeries.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_BRAND_CODE"].ToString(), "CAR_BRAND_CODE ", 600));

                    DataTable dt = sqlParserSeries.Query(dicParam);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            seriesCode += dr["BASE_SERIES_CODE"] + ",";
                        }
                    }
                    // The trailing comma is trimmed as in the branch above before the list becomes
                    // a condition.
                    seriesCode = seriesCode.TrimEnd(',');
                    sqlParser.Sql(StringHelper.GetQueryConditionUseOr(seriesCode, "BASE_CAR_SERIES_CODE", 600));
                }
            }
            // The GROUP BY closes the inner SELECT as AA and yields one row per six-character
            // month. ORDER BY KPIS_MONTH then sorts those keys as text.
            sqlParser.Sql(@"  GROUP BY SUBSTR(KPIS_REP.CALCULATE_DATE,0,6)
                ) AA
                ORDER BY KPIS_MONTH");
            #endregion
            // The completed statement runs with dicParam, and its table is stored under DT_RESULT.
            dtResult = sqlParser.Query(dicParam);
            dic.Add("DT_RESULT", dtResult);
            return dic;
        }

        /// <summary>
        /// 查询顾问订单情况
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QuerySaleConsultantorderReport(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // Uses the same filters and ratio rules as QueryRoomSaleKPISReport, but groups by
            // month and employee. It has no advertising spend, visit batch count, SINGLE_COME_M or
            // INTENT_HOLD_RATE, and no dealer join, so CONTAIN_SECOND has no effect here.
            IDictionary<string, object> dic = new Dictionary<string, object>();
            IDictionary<string, object> dicCon = new Dictionary<string, object>();
            DataTable dtResult = null;
            SqlQueryParser sqlParser = new SqlQueryParser();
            #region 1.记录查询语句
            // EMP_ID and EMP_NAME join the grouping, and the LEFT JOIN keeps KPI rows whose
            // CA_EMP_ID matches no employee; per month these fall into one group with null
            // employee columns. The inner join to the base series still drops rows with no
            // matching series, and two tables carry the VE schema prefix here.
            sqlParser.Sql(@"SELECT AA.*,     
       CASE DLR_HOLD_INTENT
         WHEN 0 THEN
          '0.00'
         ELSE
          TO_CHAR(NVL(DLR_HOLD_ORDER / DLR_HOLD_INTENT, 0) * 100, '99990.00')
       END DLR_HOLD_RATE, /*展厅留存意向客户订单转换率Ti*/
       CASE DLR_NEW_INTENT
         WHEN 0 THEN
          '0.00'
         ELSE
          TO_CHAR(NVL(DLR_NEW_ORDER / DLR_NEW_INTENT, 0) * 100, '99990.00')
       END DLR_NEW_RATE, /*展厅新增意向客户订单转换率Te*/
       CASE (DLR_NEW_ORDER + DLR_HOLD_ORDER + DLR_REMAIN_ORDER)
         WHEN 0 THEN
          '0.00'
         ELSE
          TO_CHAR(NVL(DLR_DELIVER /
                      (DLR_NEW_ORDER + DLR_HOLD_ORDER + DLR_REMAIN_ORDER),
                      0) * 100,
                  '99990.00')
       END DELIVER_RATE /*展厅交车转换率Tu*/
  FROM (SELECT SUBSTR(KPIS_REP.CALCULATE_DATE, 0, 6) KPIS_MONTH, /*月份*/
               EMPLOYEE.EMP_ID,
               EMPLOYEE.EMP_NAME,
               SUM(NVL(KPIS_REP.DLR_COME_INTENT_H +
                       KPIS_REP.DLR_COME_INTENT_A +
                       KPIS_REP.DLR_COME_INTENT_B,
                       0)) DLR_COME_INTENT, /*来店新增意向客户*/
               SUM(NVL(KPIS_REP.DLR_RETAIN_INTENT_H +
                       KPIS_REP.DLR_RETAIN_INTENT_A +
                       KPIS_REP.DLR_RETAIN_INTENT_B,
                       0)) DLR_RETAIN_INTENT, /*保有客户新增意向客户*/
               SUM(NVL(KPIS_REP.DLR_DEVELOP_INTENT_H +
                       KPIS_REP.DLR_DEVELOP_INTENT_A +
                       KPIS_REP.DLR_DEVELOP_INTENT_B,
                       0)) DLR_DEVELOP_INTENT, /*开拓渠道新增意向客户*/
               SUM(NVL(KPIS_REP.DLR_COME_INTENT_H +
                       KPIS_REP.DLR_COME_INTENT_A +
                       KPIS_REP.DLR_COME_INTENT_B +
                       KPIS_REP.DLR_RETAIN_INTENT_H +
                       KPIS_REP.DLR_RETAIN_INTENT_A +
                       KPIS_REP.DLR_RETAIN_INTENT_B +
                       KPIS_REP.DLR_DEVELOP_INTENT_H +
                       KPIS_REP.DLR_DEVELOP_INTENT_A +
                       KPIS_REP.DLR_DEVELOP_INTENT_B,
                       0)) DLR_NEW_INTENT, /*展厅新增意向客户Tb*/
               SUM(NVL(KPIS_REP.DLR_COME_RETAIN_INTENT +
                       KPIS_REP.DLR_REMAIN_RETAIN_INTENT +
                       KPIS_REP.DLR_DEVELOP_RETAIN_INTENT,
                       0)) DLR_HOLD_INTENT, /*展厅留存意向客户数Th*/
               SUM(NVL(KPIS_REP.DLR_COME_ADD_ORDER +
                       KPIS_REP.DLR_RETAIN_ADD_ORDER +
                       KPIS_REP.DLR_DEVELOP_ADD_ORDER,
                       0)) DLR_NEW_ORDER, /*展厅新增意向客户产生订单Td*/
               SUM(NVL(KPIS_REP.DLR_COME_REMAIN_ORDER +
                       KPIS_REP.DLR_RETAIN_REMAIN_ORDER +
                       KPIS_REP.DLR_DEVELOP_REMAIN_ORDER,
                       0)) DLR_HOLD_ORDER, /*展厅留存意向客户产生订单Ti*/
               SUM(NVL(KPIS_REP.DRL_COME_RETAIN_ORDER +
                       KPIS_REP.DRL_REMAIN_RETAIN_ORDER +
                       KPIS_REP.DRL_DEVELOP_REMAIN_ORDER,
                       0)) DLR_REMAIN_ORDER, /*展厅留存订单Tn*/
               SUM(NVL(KPIS_REP.DLR_COME_ADD_DELIVER +
                       KPIS_REP.DLR_COME_REMAIN_DELIVER +
                       KPIS_REP.DLR_COME_ORDER_DELIVER +
                       KPIS_REP.DLR_RETAIN_ADD_DELIVER +
                       KPIS_REP.DLR_RETAIN_REMAIN_DELIVER +
                       KPIS_REP.DLR_RETAIN_ORDER_DELIVER +
                       KPIS_REP.DLR_DEVELOP_ADD_DELIVER +
                       KPIS_REP.DLR_DEVELOP_REMAIN_DELIVER +
                       KPIS_REP.DLR_DEVELOP_ORDER_DELIVER,
                       0)) DLR_DELIVER, /*展厅交车Tt*/
               SUM(NVL(KPIS_REP.DLR_COME_ADD_ORDER +
                       KPIS_REP.DLR_COME_REMAIN_ORDER +
                       KPIS_REP.DLR_RETAIN_ADD_ORDER +
                       KPIS_REP.DLR_RETAIN_REMAIN_ORDER +
                       KPIS_REP.DLR_DEVELOP_ADD_ORDER +
                       KPIS_REP.DLR_DEVELOP_REMAIN_ORDER,
                       0)) DLR_NEW_ORDER_TOTAL, /*展厅新增订单合计Tm*/
               SUM(NVL(KPIS_REP.DLR_COME_ADD_ORDER +
                       KPIS_REP.DLR_RETAIN_ADD_ORDER +
                       KPIS_REP.DLR_DEVELOP_ADD_ORDER,
                       0)) + /*展厅新增意向客户产生订单Td*/
               SUM(NVL(KPIS_REP.DLR_COME_REMAIN_ORDER +
                       KPIS_REP.DLR_RETAIN_REMAIN_ORDER +
                       KPIS_REP.DLR_DEVELOP_REMAIN_ORDER,
                       0)) + /*展厅留存意向客户产生订单Ti*/
               SUM(NVL(KPIS_REP.DRL_COME_RETAIN_ORDER +
                       KPIS_REP.DRL_REMAIN_RETAIN_ORDER +
                       KPIS_REP.DRL_DEVELOP_REMAIN_ORDER,
                       0)) DLR_ORDER_TOTAL /*留存订单+本月新增订单*/
          FROM VE.T_VE_BU_KPIS_REPORT KPIS_REP
         INNER JOIN VE.T_MDM_VE_BASE_SERIES BASE_SERIES /*基准车系*/
            ON KPIS_REP.BASE_CAR_SERIES_CODE = BASE_SERIES.BASE_SERIES_CODE
          LEFT JOIN T_MDM_ORG_EMPLOYEE  EMPLOYEE  
                 ON  KPIS_REP.CA_EMP_ID=EMPLOYEE.EMP_ID
              WHERE 1 = 1 ");
            // Dealer, employee, brand and month conditions are each appended only when their key
            // holds a non-empty value, as in the room report.
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(), "KPIS_REP.DLR_ID", 600));
            }
            if (dicParam.ContainsKey("EMP_ID") && !StringHelper.IsNullOrEmpty(dicParam["EMP_ID"]))
            {
                // CA_EMP_ID is also the key joined to the employee table, so this filter leaves
                // only the groups of the given employees.
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["EMP_ID"].ToString(), "CA_EMP_ID", 600));
            }
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_BRAND_CODE"].ToString(), "BASE_SERIES.CAR_BRAND_CODE", 600));
            }
            if (dicParam.ContainsKey("CALCULATE_DATE") && !string.IsNullOrEmpty(dicParam["CALCULATE_DATE"].ToString()))
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CALCULATE_DATE"].ToString(), "SUBSTR(KPIS_REP.CALCULATE_DATE,0,6)", 600));
            }
            // The same three-way series logic as the room report applies; a series without a brand
            // adds no condition.
            if (dicParam.ContainsKey("BASE_CAR_SERIES_CODE") && !string.IsNullOrEmpty(dicParam["BASE_CAR_SERIES_CODE"].ToString()))
            {
                if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
                {
                    SqlQueryParser sqlParserSeries = new SqlQueryParser();
                    string seriesCode = string.Empty;
                    sqlParserSeries.Sql(@"  SELECT BASE_SERIES_CODE /*基准车系编码*/
                                      FROM V_VE_BASE_BASESERIES   WHERE 1 = 1  AND IS_ENABLE = '1' ");
                    sqlParserSeries.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_BRAND_CODE"].ToString(), "CAR_BRAND_CODE ", 600));
                    // Oracle folds unquoted identifiers to upper case, so base_series_id names the
                    // same view column as BASE_SERIES_ID in the room report.
                    sqlParserSeries.Sql(StringHelper.GetQueryConditionUseOr(dicParam["BASE_CAR_SERIES_CODE"].ToString(), "base_series_id ", 600));
                    DataTable dt = sqlParserSeries.Query(dicParam);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            seriesCode += dr["BASE_SERIES_CODE"] + ",";
                        }
                    }
                    seriesCode = seriesCode.TrimEnd(',');
                    // The comma-joined codes limit the main query to the matched series, applied
                    // on top of the brand condition appended above.
                    sqlParser.Sql(StringHelper.GetQueryConditionUseOr(seriesCode, "BASE_CAR_SERIES_CODE", 600));
                }
            }
            else
            {
                if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
                {
                    SqlQueryParser sqlParserSeries = new SqlQueryParser();
                    string seriesCode = string.Empty;
                    sqlParserSeries.Sql(@" SELECT BASE_SERIES_CODE /*基准车系编码*/
                                     FROM V_VE_BASE_BASESERIES   WHERE 1 = 1  AND IS_ENABLE = '1' ");
                    sqlParserSeries.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_BRAND_CODE"].ToString(), "CAR_BRAND_CODE ", 600));

                    DataTable dt = sqlParserSeries.Query(dicParam);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            seriesCode += dr["BASE_SERIES_CODE"] + ",";
                        }
                    }
                    seriesCode = seriesCode.TrimEnd(',');
                    // With a brand only, every enabled series code of that brand is allowed, as in
                    // the room report.
                    sqlParser.Sql(StringHelper.GetQueryConditionUseOr(seriesCode, "BASE_CAR_SERIES_CODE", 600));
                }
            }
            // Grouping by month, EMP_ID and EMP_NAME gives one row per employee per month. Sorting
            // is by month only, so this statement does not set the order of employees within a
            // month.
            sqlParser.Sql(@" GROUP BY SUBSTR(KPIS_REP.CALCULATE_DATE,0,6),
                                   EMPLOYEE.EMP_ID,
                                   EMPLOYEE.EMP_NAME
                ) AA
                ORDER BY KPIS_MONTH");
            #endregion
            // The table is returned under DT_RESULT, the same key the room report uses.
            dtResult = sqlParser.Query(dicParam);
            dic.Add("DT_RESULT", dtResult);
            return dic;
        }
    }
}
