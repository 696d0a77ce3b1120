/*
 * Builds the test-drive report for dealers. InitFrmTestDrive returns the enabled car brands under
 * DT_RESULT. QueryTestDrive assembles one SQL statement piece by piece on a single SqlQueryParser:
 * a dealer list joined to per-dealer counts of visits, of test drives with their gift totals, and
 * of sale orders. Each subquery is filtered by the same dealer set and optional date range. The
 * fragments must be appended in exactly this order, because each one closes the previous subquery
 * and opens the next join.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Vehicle.BaseData;

namespace EVRILIO.DataAccess.Vehicle.Report.CAP
{
    /// <summary>
    /// 试乘试驾服务类
    /// </summary>
    public class DTestDrive
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public IDictionary<string, object> InitFrmTestDrive(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dic = new Dictionary<string, object>();
            DataTable dt = null;
            SqlQueryParser sql = new SqlQueryParser();
            // No condition is added, so every enabled brand is returned whatever dicParam holds.
            sql.Sql(@"SELECT BR.CAR_BRAND_CODE,/*品牌编码*/
                                BR.CAR_BRAND_CN/*品牌CN*/
                               FROM T_MDM_CAR_BRAND BR
                               WHERE IS_ENABLE='1'");
            dt = sql.Query(dicParam);
            dic.Add("DT_RESULT", dt);
            return dic;
        }

        /// <summary>
        /// Every dealer in scope appears once: the left joins plus NVL turn a dealer with no
        /// visits, drives or orders into zeros instead of dropping the row. SUCCESS_RATE comes back
        /// as the literal '0'.
        /// </summary>
        public IDictionary<string, object> QueryTestDrive(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dic = new Dictionary<string, object>();
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            IDictionary<string, string> dicCondition = new Dictionary<string, string>();
            DataTable dt = null;

            SqlQueryParser sql = new SqlQueryParser();
            sql.Sql(@"SELECT A.DLR_SHORT_NAME, 
				NVL(B.TO_SHOP_AMOUNT,0) AS COME_AMOUNT, -----来店批次
				NVL(C.DR_AMOUNT,0) AS DRIVER_AMOUNT, ----试乘试驾人次
				NVL(D.ORDER_AMOUNT,0) AS SUCCESS_AMOUNT,---成交数
				'0' SUCCESS_RATE,------成交率
				NVL(C.GIFT_QTY,0) AS GIFT_AMOUNT------赠送礼品数
				FROM (
					SELECT DLR.DLR_SHORT_NAME, DLR.DLR_ID
					FROM T_MDM_ORG_DLR DLR
					WHERE 1=1 ");
            // An explicit DLR_ID list takes precedence. Otherwise the scope falls back to the
            // dealers assigned to USER_ID, which must then be in dicParam or the indexer throws
            // KeyNotFoundException. The same choice is repeated in every subquery so that all four
            // parts cover one dealer set.
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(), "DLR.DLR_ID",600));
            }
            else
            {
                dicCondition = new Dictionary<string, string>();
                dicCondition["USER_ID"] = dicParam["USER_ID"].ToString();
                DCommonRule dCommonRule = new DCommonRule();
                string dealerIds = dCommonRule.QueryUserDealer(dicCondition);
                sql.Sql(StringHelper.GetQueryConditionUseOr(dealerIds, "DLR.DLR_ID",600));
            }

			// Closes dealer list A and opens subquery B, which counts visit records per dealer.
			sql.Sql(@" ) A LEFT JOIN (
					SELECT COUNT(1) AS TO_SHOP_AMOUNT, CMODR.DLR_ID
					FROM T_MDM_BU_COME_ORDER CMODR
					WHERE 1=1 ");
            if (dicParam.ContainsKey("START_DATE") && !string.IsNullOrEmpty(dicParam["START_DATE"].ToString()))
            {
				// The final Query receives dicResult, not dicParam, so the date values are copied
				// into it here once. The later subqueries reuse the same @START_DATE and @END_DATE
				// names and depend on these copies.
				sql.Sql("START_DATE", "  AND CMODR.CREATETIME > TO_DATE(@START_DATE, 'YYYY-MM-DD')", DbDataType.VarChar);
                dicResult.Add("START_DATE", dicParam["START_DATE"].ToString());
            }

            if (dicParam.ContainsKey("END_DATE") && !string.IsNullOrEmpty(dicParam["END_DATE"].ToString()))
            {
				// Adding one day to the end date and using a strict less-than keeps every time on
				// the end day itself: END_DATE D includes D 23:59 but not the following midnight.
				sql.Sql("END_DATE", "  AND CMODR.CREATETIME < TO_DATE(@END_DATE, 'YYYY-MM-DD')+1", DbDataType.VarChar);
				dicResult.Add("END_DATE", dicParam["END_DATE"].ToString());
            }

            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(), "CMODR.DLR_ID",600));
            }
            else
            {
                dicCondition = new Dictionary<string, string>();
                dicCondition["USER_ID"] = dicParam["USER_ID"].ToString();
                DCommonRule dCommonRule = new DCommonRule();
                string dealerIds = dCommonRule.QueryUserDealer(dicCondition);
                sql.Sql(StringHelper.GetQueryConditionUseOr(dealerIds, "CMODR.DLR_ID",600));
            }

			// Closes B and opens C, which counts test-drive records and sums their gift quantities
			// per dealer.
			sql.Sql(@"GROUP BY CMODR.DLR_ID) B
					ON A.DLR_ID = B.DLR_ID
				LEFT JOIN (
					SELECT COUNT(1) AS DR_AMOUNT,DR.DLR_ID,
									SUM(DR.GIFT_QTY) AS GIFT_QTY 
					FROM T_MDM_BU_DRIVER_ORDER DR 
					WHERE 1=1 ");

            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(), "DR.DLR_ID",600));
            }
            else
            {
                dicCondition = new Dictionary<string, string>();
                dicCondition["USER_ID"] = dicParam["USER_ID"].ToString();
                DCommonRule dCommonRule = new DCommonRule();
                string dealerIds = dCommonRule.QueryUserDealer(dicCondition);
                sql.Sql(StringHelper.GetQueryConditionUseOr(dealerIds, "DR.DLR_ID",600));
            }

			// Only SQL text is added here; the bound value comes from the dicResult entry made in
			// the B block.
			if (dicParam.ContainsKey("START_DATE") && !string.IsNullOrEmpty(dicParam["START_DATE"].ToString()))
            {
				sql.Sql("START_DATE", "  AND DR.CREATED_DATE > TO_DATE(@START_DATE, 'YYYY-MM-DD') ", DbDataType.VarChar);
            }

            if (dicParam.ContainsKey("END_DATE") && !string.IsNullOrEmpty(dicParam["END_DATE"].ToString()))
            {
				sql.Sql("END_DATE", "  AND DR.CREATED_DATE < TO_DATE(@END_DATE, 'YYYY-MM-DD')+1 ", DbDataType.VarChar);
            }
            // Closes C and opens D, which counts sale order rows keyed by selling dealer so they
            // line up with A.DLR_ID.
            sql.Sql(@" GROUP BY DR.DLR_ID
		            ) C ON A.DLR_ID=C.DLR_ID
		            LEFT JOIN (
					SELECT COUNT(1) AS ORDER_AMOUNT,SO.SALE_DLR_ID DLR_ID 
					FROM T_VE_BU_SALE_ORDER_D SO 
					WHERE 1=1 ");

            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(), "SO.SALE_DLR_ID",600));
            }
            else
            {
                dicCondition = new Dictionary<string, string>();
                dicCondition["USER_ID"] = dicParam["USER_ID"].ToString();
                DCommonRule dCommonRule = new DCommonRule();
                string dealerIds = dCommonRule.QueryUserDealer(dicCondition);
                sql.Sql(StringHelper.GetQueryConditionUseOr(dealerIds, "SO.SALE_DLR_ID",600));
            }

            // The start bound here is inclusive (>=), while B and C use a strict > on their
            // creation times.
            if (dicParam.ContainsKey("START_DATE") && !string.IsNullOrEmpty(dicParam["START_DATE"].ToString()))
            {
				sql.Sql("START_DATE", "  AND SO.CREATED_DATE >= TO_DATE(@START_DATE, 'YYYY-MM-DD')", DbDataType.VarChar);
            }

            if (dicParam.ContainsKey("END_DATE") && !string.IsNullOrEmpty(dicParam["END_DATE"].ToString()))
            {
				sql.Sql("END_DATE", "  AND SO.CREATED_DATE< TO_DATE(@END_DATE, 'YYYY-MM-DD')+1 ", DbDataType.VarChar);
            }

            sql.Sql(@"  GROUP BY SO.SALE_DLR_ID
				)	D   ON D.DLR_ID=A.DLR_ID");

			// Runs the assembled statement inside the caller's transaction with only the date
			// values as parameters, and returns the table under DT_RESULT.
			dt = sql.Query(dicResult, tran);
			dic.Add("DT_RESULT", dt);
			return dic;
		}
	}
}
