/*
 * Backs a test-drive report screen. InitFrmTestDriveBySeries loads the enabled brand list, and two
 * wrappers delegate the area and dealer series reports to DKpiReportBySeries with code "9".
 * QueryUnusualData builds a per-dealer summary of showroom visits, test drives, gifts and sales
 * orders from guarded SQL fragments. Its bind values go into a separate dictionary filled by
 * BindInList and the date checks. The methods that build their own table return it under
 * DT_RESULT.
 */
using System.Collections.Generic;
using EVRILIO.Tools;
using System.Data;
using System.Data.Common;

namespace EVRILIO.DataAccess.Vehicle.Report.CAP
{
    public class DTestDriveBySeries
    {
        #region 按基准车系统计（试乘试驾统计）初始化界面
        ///<summary>
        ///   按基准车系统计（试乘试驾统计）初始化界面
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> InitFrmTestDriveBySeries(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            DataTable dt = null;
            SqlQueryParser sql = new SqlQueryParser();
            // Lists every brand with IS_ENABLE '1'. dicParam is passed to Query, but this
            // statement has no placeholders.
            sql.Sql(@"SELECT BR.CAR_BRAND_CODE,/*品牌编码*/
                                BR.CAR_BRAND_CN/*品牌CN*/
                               FROM T_MDM_CAR_BRAND BR
                               WHERE IS_ENABLE='1'");
            dt = sql.Query(dicParam);
            dicResult.Add("DT_RESULT", dt);
            return dicResult;
        }
        #endregion

        #region 按基准车系统计（试乘试驾统计）区域按基准车系
        /// <summary>
        ///按基准车系统计（试乘试驾统计）区域按基准车系
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryTestDriveAreaBySeries(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // Delegates to the shared series report at area level with code "9".
            DKpiReportBySeries dReport = new DKpiReportBySeries();
            return dReport.QueryArea(dicParam, "9");
        }
        #endregion

        #region 按基准车系统计（试乘试驾统计）经销商按基准车系
        /// <summary>
        /// 按基准车系统计（试乘试驾统计）经销商按基准车系
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryTestDriveBySeries(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // Dealer-level counterpart, also with code "9".
            DKpiReportBySeries dReport = new DKpiReportBySeries();
            return dReport.QueryDlr(dicParam, "9");
        }
        #endregion

        #region 经销商统计异常数据
        /// <summary>
        /// 经销商统计异常数据
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryUnusualData(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // Bind values go into dicParam_JS_Sql rather than dicParam, and the final query runs
            // against that dictionary, so only the dealer list items and the two dates are bound.
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            IDictionary<string, object> dicParam_JS_Sql = new Dictionary<string, object>();
            string dlrIdList = null;
            // The dealer list is expanded once into @DLR_ID_i_P names, and that same string is
            // spliced into all four subqueries, which share those parameters. For example, "X,Y"
            // binds DLR_ID_0_P and DLR_ID_1_P.
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                dlrIdList = BindInList(dicParam_JS_Sql, "DLR_ID", dicParam["DLR_ID"].ToString());
            }
            DataTable dt = null;
            SqlQueryParser sql = new SqlQueryParser();
            // Dealers form the driving table A, and visits, test drives and orders are left-joined
            // per DLR_ID. A dealer with no activity still appears, with NVL turning its counts
            // into 0. SUCCESS_RATE is the constant text '0'. With no DLR_ID given, every row of
            // T_MDM_ORG_DLR is listed.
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
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                sql.Sql(" AND  DLR.DLR_ID  IN (" + dlrIdList + ")");
            }
            sql.Sql(@" ) A LEFT JOIN (
					SELECT COUNT(1) AS TO_SHOP_AMOUNT, CMODR.DLR_ID
					FROM T_VE_BU_COME_ORDER CMODR
					WHERE 1=1 ");
            // The dates are added to the bind dictionary only in this subquery. The later
            // subqueries reuse @START_DATE and @END_DATE by name, and a second Add of the same key
            // would throw.
            if (dicParam.ContainsKey("START_DATE") && !string.IsNullOrEmpty(dicParam["START_DATE"].ToString()))
            {
                // Both bounds compare against midnight of the given day: a record at exactly
                // midnight on the start day is excluded, and nothing created on the end day itself
                // is counted.
                sql.Sql("START_DATE", "  AND CMODR.CREATED_DATE > TO_DATE(@START_DATE, 'YYYY-MM-DD')");
                dicParam_JS_Sql.Add("START_DATE", dicParam["START_DATE"].ToString());
            }
            if (dicParam.ContainsKey("END_DATE") && !string.IsNullOrEmpty(dicParam["END_DATE"].ToString()))
            {
                sql.Sql("END_DATE", "  AND CMODR.CREATED_DATE < TO_DATE(@END_DATE, 'YYYY-MM-DD')");
                dicParam_JS_Sql.Add("END_DATE", dicParam["END_DATE"].ToString());
            }
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                sql.Sql("  AND CMODR.DLR_ID   IN (" + dlrIdList + ")");
            }
            // Test drives are counted per dealer together with the sum of their GIFT_QTY, which
            // becomes GIFT_AMOUNT.
            sql.Sql(@"GROUP BY CMODR.DLR_ID) B
					ON A.DLR_ID = B.DLR_ID
				LEFT JOIN (
					SELECT COUNT(1) AS DR_AMOUNT,DR.DLR_ID,
									SUM(DR.GIFT_QTY) AS GIFT_QTY 
					FROM T_MDM_BU_DRIVER_ORDER DR 
					WHERE 1=1 ");
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                sql.Sql("  AND  DR.DLR_ID  IN(" + dlrIdList + ") ");
            }
            if (dicParam.ContainsKey("START_DATE") && !string.IsNullOrEmpty(dicParam["START_DATE"].ToString()))
            {
                sql.Sql("START_DATE", "  AND DR.CREATED_DATE > TO_DATE(@START_DATE, 'YYYY-MM-DD') ");
            }
            if (dicParam.ContainsKey("END_DATE") && !string.IsNullOrEmpty(dicParam["END_DATE"].ToString()))
            {
                sql.Sql("END_DATE", "  AND DR.CREATED_DATE < TO_DATE(@END_DATE, 'YYYY-MM-DD') ");
            }
            // Sales orders are matched by SALE_DLR_ID, aliased as DLR_ID so the outer join
            // condition can use it.
            sql.Sql(@" GROUP BY DR.DLR_ID
		            ) C ON A.DLR_ID=C.DLR_ID
		            LEFT JOIN (
					SELECT COUNT(1) AS ORDER_AMOUNT,SO.SALE_DLR_ID DLR_ID 
					FROM T_VE_BU_SALE_ORDER_D SO 
					WHERE 1=1 ");
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                sql.Sql("  AND  SO.SALE_DLR_ID IN (" + dlrIdList + ")");
            }
            if (dicParam.ContainsKey("START_DATE") && !string.IsNullOrEmpty(dicParam["START_DATE"].ToString()))
            {
                sql.Sql("START_DATE", "  AND SO.CREATED_DATE > TO_DATE(@START_DATE, 'YYYY-MM-DD')");
            }
            if (dicParam.ContainsKey("END_DATE") && !string.IsNullOrEmpty(dicParam["END_DATE"].ToString()))
            {
                sql.Sql("END_DATE", "  AND SO.CREATED_DATE< TO_DATE(@END_DATE, 'YYYY-MM-DD') ");
            }
            sql.Sql(@"  GROUP BY SO.SALE_DLR_ID
				)	D   ON D.DLR_ID=A.DLR_ID");
            // Runs inside the caller's transaction, unlike the brand query in
            // InitFrmTestDriveBySeries.
            dt = sql.Query(dicParam_JS_Sql, tran);
            dicResult.Add("DT_RESULT", dt);
            return dicResult;
        }

        private static string BindInList(IDictionary<string, object> dic, string key, string value)
        {
            string[] items = value.Split(',');
            List<string> names = new List<string>();
            for (int i = 0; i < items.Length; i++)
            {
                string name = key + "_" + i + "_P";
                dic[name] = items[i].Trim().Trim('\'');
                names.Add("@" + name);
            }
            return string.Join(",", names.ToArray());
        }
        #endregion
    }
}
