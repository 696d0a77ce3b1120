/*
 * Reads sales report data through SqlQueryParser and returns each resulting DataTable in a new
 * dictionary under the key "DT_RESULT". The first method lists enabled car brands, which can feed
 * a brand choice for the form. The second builds an aggregate KPI query from fixed SQL, appends
 * optional filters taken from the parameter dictionary, and then appends the closing GROUP BY. The
 * filters must go between the base SQL and the grouping clause, because the parser only adds text
 * in call order. Each method creates its own parser and result dictionary, so calls share no
 * state.
 */
using EVRILIO.DataAccess.Common;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;
namespace EVRILIO.DataAccess.Vehicle.Report
{
  /// <summary>
  /// The class has no fields, so one instance can serve any number of calls.
  /// </summary>
  public  class DSalesStatusStatistics
    {
      //初始化品牌参数
      public IDictionary<string, Object> InitFrmSalesStatusStatistics(DbTransaction tran, IDictionary<string, Object> dicParam)
      {
          // The same "DT_RESULT" key is used in both methods, so a caller reads either result the
          // same way.
          IDictionary<string, Object> iResult = new Dictionary<string, Object>();
          DataTable dtTable = null;
          SqlQueryParser sqlQueryParser = new SqlQueryParser();
          sqlQueryParser
              .Sql(@"SELECT BR.CAR_BRAND_CODE,/*品牌编码*/
                                BR.CAR_BRAND_CN/*品牌CN*/
                               FROM T_MDM_CAR_BRAND BR
                               WHERE IS_ENABLE='1'");
          // The tran argument is not used here. Query receives a null transaction together with
          // the caller's dicParam.
          dtTable = sqlQueryParser
              .Query(dicParam, (DbTransaction)null);
          iResult.Add("DT_RESULT", dtTable);
          return iResult;
      }
      //销售状况统计
      public IDictionary<string, Object> QuerySalesStatusStatistics(DbTransaction tran, IDictionary<string, Object> dicParam)
      {
          IDictionary<string, Object> iResult = new Dictionary<string, Object>();
          DataTable dtTable = null;
          SqlQueryParser sqlQueryParser = new SqlQueryParser();
          // The inner select sums, per CALCULATE_DATE, three groups of columns (COME, RETAIN,
          // DEVELOP), treating each null column as 0 through NVL. The outer select adds the three
          // groups into overall totals. For example, COME_LA 5, REMAIN_BA 3 and DEVELOP_KA 2 give
          // TOTOAL_LA_BA_KA 10. The INNER JOIN drops report rows whose base series code has no
          // match, while the LEFT JOIN keeps rows that have no series. The text ends with WHERE 1
          // = 1 so the query stays complete whether or not any condition is appended below.
          sqlQueryParser.Sql(@"SELECT AA.*,
                               NVL(COME_LA + REMAIN_BA + DEVELOP_KA, 0) TOTOAL_LA_BA_KA, /*总体合计---展厅来店批次Ta */
                               NVL(RETAIN_CLUB + DEVELOP_CLUB, 0) CLUB_K_B, /*总体合计---新增销售线索K+B*/
                               NVL(COME_H + RETAIN_H + DEVELOP_H, 0) INTENT_H, /*总体合计---新增意向客户数量-H 级*/
                               NVL(COME_A + RETAIN_A + DEVELOP_A, 0) INTENT_A, /*总体合计---新增意向客户数量-A 级*/
                               NVL(COME_B + RETAIN_B + DEVELOP_B, 0) INTENT_B, /*总体合计---新增意向客户数量-B 级*/
                               NVL(COME_INTENT_AMOUNT + REMAIN_INTENT_AMOUNT +
                                   DEVELOP_INTENT_AMOUNT,
                                   0) TOTOAL_INTENT_AMOUNT, /*总体合计---新增意向客户数量-小计*/
                               NVL(COME_REAL_ORDER + REMAIN_REAL_ORDER + DEVELOP_REAL_ORDER, 0) TOTOAL_REAL_ORDER /*总体合计---实际订单Td */
                          FROM (SELECT CALCULATE_DATE,
                                       SUM(NVL(DLR_COME_ONE, 0) + NVL(DLR_COME_TWO, 0) +
                                           NVL(DLR_COME_THR, 0) + NVL(DLR_COME_FOR, 0) +
                                           NVL(DLR_COME_FIV, 0) + NVL(DLR_COME_SIX, 0)) COME_LA, /*自然来店批次La*/
                                       SUM(NVL(DLR_COME_CLUB, 0)) COME_CLUB, /*展厅来店新增销售线索*/
                                       SUM(NVL(DLR_COME_INTENT_H, 0)) COME_H, /*展厅来店新增H级意向客户*/
                                       SUM(NVL(DLR_COME_INTENT_A, 0)) COME_A, /*展厅来店新增A级意向客户*/
                                       SUM(NVL(DLR_COME_INTENT_B, 0)) COME_B, /*展厅来店新增B级意向客户*/
                                       SUM(NVL(DLR_COME_INTENT_H, 0) + NVL(DLR_COME_INTENT_A, 0) +
                                           NVL(DLR_COME_INTENT_B, 0)) COME_INTENT_AMOUNT, /*自然来店--新增意向客户数量-小计 */
                                       SUM(NVL(DRL_COME_RETAIN_ORDER, 0) +
                                           NVL(DLR_COME_ADD_ORDER, 0) +
                                           NVL(DLR_COME_REMAIN_ORDER, 0)) COME_REAL_ORDER, /*自然来店--实际订单*/
                                       SUM(NVL(DLR_RETAIN_ONE, 0) + NVL(DLR_RETAIN_TWO, 0) +
                                           NVL(DLR_RETAIN_THR, 0) + NVL(DLR_RETAIN_FOR, 0) +
                                           NVL(DLR_RETAIN_FIV, 0) + NVL(DLR_RETAIN_SIX, 0)) REMAIN_BA, /*保有客户批次Ba*/
                                       SUM(NVL(DLR_RETAIN_CLUB, 0)) RETAIN_CLUB, /*展厅保有新增销售线索B*/
                                       SUM(NVL(DLR_RETAIN_INTENT_H, 0)) RETAIN_H, /*展厅保有新增H级意向客户*/
                                       SUM(NVL(DLR_RETAIN_INTENT_A, 0)) RETAIN_A, /*展厅保有新增H级意向客户*/
                                       SUM(NVL(DLR_RETAIN_INTENT_B, 0)) RETAIN_B, /*展厅保有新增H级意向客户*/
                                       SUM(NVL(DLR_RETAIN_INTENT_H, 0) + NVL(DLR_RETAIN_INTENT_A, 0) +
                                           NVL(DLR_RETAIN_INTENT_B, 0)) REMAIN_INTENT_AMOUNT, /*保有---新增意向给客户数量 -小计*/
                                       SUM(NVL(DRL_REMAIN_RETAIN_ORDER, 0) +
                                           NVL(DLR_RETAIN_ADD_ORDER, 0) +
                                           NVL(DLR_RETAIN_REMAIN_ORDER, 0)) REMAIN_REAL_ORDER, /*保有---实际订单*/
                                       SUM(NVL(DLR_DEVELOP_ONE, 0) + NVL(DLR_DEVELOP_TWO, 0) +
                                           NVL(DLR_DEVELOP_THR, 0) + NVL(DLR_DEVELOP_FOR, 0) +
                                           NVL(DLR_DEVELOP_FIV, 0) + NVL(DLR_DEVELOP_SIX, 0)) DEVELOP_KA, /*开拓渠道批次Ka*/
                                       SUM(NVL(DLR_DEVELOP_CLUB, 0)) DEVELOP_CLUB, /*展厅开拓新增销售线索K*/
                                       SUM(NVL(DLR_DEVELOP_INTENT_H, 0)) DEVELOP_H, /*展厅开拓新增H级意向客户*/
                                       SUM(NVL(DLR_DEVELOP_INTENT_A, 0)) DEVELOP_A, /*展厅开拓新增H级意向客户*/
                                       SUM(NVL(DLR_DEVELOP_INTENT_B, 0)) DEVELOP_B, /*展厅开拓新增H级意向客户*/
                                       SUM(NVL(DLR_DEVELOP_INTENT_H, 0) +
                                           NVL(DLR_DEVELOP_INTENT_A, 0) +
                                           NVL(DLR_DEVELOP_INTENT_B, 0)) DEVELOP_INTENT_AMOUNT, /*开拓---新增意向客户数量-小计*/
                                       SUM(NVL(DRL_DEVELOP_REMAIN_ORDER, 0) +
                                           NVL(DLR_DEVELOP_ADD_ORDER, 0) +
                                           NVL(DLR_DEVELOP_REMAIN_ORDER, 0)) DEVELOP_REAL_ORDER /*开拓---实际订单*/
                                  FROM VE.T_VE_BU_KPIS_REPORT DLR_REPORT
                                 inner JOIN MDM.T_MDM_VE_BASE_SERIES BASE_SERIES /*基准车系*/
                                ON DLR_REPORT.BASE_CAR_SERIES_CODE = BASE_SERIES.BASE_SERIES_CODE
                                  LEFT JOIN MDM.T_MDM_VE_CAR_SERIES SERIES /*车系*/
                                ON SERIES.CAR_SERIES_ID = BASE_SERIES.CAR_SERIES_ID
                                 WHERE 1 = 1  ");
          /*经销商*/
          if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
          {
              // Each filter is added only when its key is present and its value is not empty;
              // otherwise the data is not narrowed by that field. The dealer condition is built
              // from the DLR_ID string, and the same 600 is passed to every condition builder.
              sqlQueryParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(), "DLR_ID",600));
          }
          /*日期*/
          if (dicParam.ContainsKey("CALCULATE_DATE") && !string.IsNullOrEmpty(dicParam["CALCULATE_DATE"].ToString()))
          {
              // Oracle treats a SUBSTR start position of 0 as 1. The date filter therefore
              // compares the first six characters of CALCULATE_DATE against the given value
              // instead of the full column.
              sqlQueryParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CALCULATE_DATE"].ToString(), "SUBSTR(CALCULATE_DATE,0,6)",600));
          }

          /*车系*/
          if (dicParam.ContainsKey("CAR_SERIES_CODE") && !string.IsNullOrEmpty(dicParam["CAR_SERIES_CODE"].ToString()))
          {
              // The parameter named CAR_SERIES_CODE is matched against the SERIES.CAR_SERIES_ID
              // column, not against a code column.
              sqlQueryParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_SERIES_CODE"].ToString(), "SERIES.CAR_SERIES_ID",600));
          }
          /*品牌*/
          if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
          {
              // Brand is filtered on the base series table, which is inner-joined, so this
              // condition does not depend on the series row existing.
              sqlQueryParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_BRAND_CODE"].ToString(), "BASE_SERIES.CAR_BRAND_CODE",600));
          }
          // This must be the last text appended: it closes the subquery aliased AA, and grouping
          // yields one row per CALCULATE_DATE.
          sqlQueryParser.Sql(@"  GROUP BY CALCULATE_DATE
                ) AA");
          // Unlike the brand query, this one runs with the caller's transaction.
          dtTable = sqlQueryParser
              .Query(dicParam, tran);
          iResult.Add("DT_RESULT", dtTable);
          return iResult;
      }
    }
}
