/*
 * Builds and runs report queries on customer purchase intent by car type, using Oracle SQL
 * functions such as NVL, NULLIF, TO_CHAR and TO_DATE. One method lists the enabled car brands. The
 * other assembles a large statement that counts retained customers, new customers, orders and
 * deliveries per small car type and intent-creation month, over one or more reporting periods. For
 * each period index the join loop appends eight LEFT JOIN subqueries whose aliases carry that
 * index, and SumColumns adds those per-period columns together in the SELECT list, so both must
 * use the same period count. Both methods return the parser's DataTable under the key DT_RESULT.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Report.CAP
{
    /// <summary>
    /// 客户意向车型 
    /// </summary>
    public class DCustLikeCarType
    {
        /// <summary>
        /// 初始化窗口信息(品牌信息)
        /// </summary>
        /// <param name="tran">数据连接对象</param>
        /// <param name="dicParam">参数</param>
        /// <returns>品牌信息</returns>
        public IDictionary<string, object> InitFrmCustLikeCarType(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicRes = new Dictionary<string, object>();
            DataTable dtRESULT = null;

            SqlQueryParser sqlParser = new SqlQueryParser();
            #region 品牌
            // Only brands with IS_ENABLE='1' are returned; the brand code and Chinese name are the
            // two columns.
            sqlParser.Sql(@"SELECT BR.CAR_BRAND_CODE,/*品牌编码*/
                                BR.CAR_BRAND_CN/*品牌CN*/
                               FROM T_MDM_CAR_BRAND BR
                               WHERE IS_ENABLE='1'");
            #endregion
            // dicParam is handed to the parser as its parameter values, and no transaction is
            // passed for this lookup.
            dtRESULT = sqlParser.Query(dicParam, null);
            dicRes.Add("DT_RESULT", dtRESULT);

            return dicRes;
        }
        /// <summary>
        /// 意向车型转化
        /// </summary>
        /// <param name="tran">数据库对象</param>
        /// <param name="dicParam">参数</param>
        /// <returns>数据</returns>
        public IDictionary<string, object> QueryCustLikeCarType(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicRes = new Dictionary<string, object>();
            IDictionary<string, object> dicPamer = new Dictionary<string, object>();
            //存放量化表格的数据集
            DataTable dtRESULT = null;

            SqlQueryParser sqlParser = new SqlQueryParser();
            // ARRAY_START gates the whole report: if it is missing or null, the else branch throws
            // before any SQL runs.
            if (dicParam.ContainsKey("ARRAY_START") && dicParam["ARRAY_START"] != null)
            {
                // Entry y of each of the four comma-separated arrays describes period y: the PRE
                // pair bounds the preceding window and the plain pair bounds the current one, as
                // YYYY-MM-DD text. The loop indexes all four arrays up to startMonth.Length, so
                // each needs at least that many entries or an IndexOutOfRangeException is thrown.
                // A missing ARRAY_PRE_START, ARRAY_PRE_END or ARRAY_END key throws
                // KeyNotFoundException, and a value with no comma yields a single period.
                string[] preStartMonth = dicParam["ARRAY_PRE_START"].ToString().Split(',');
                string[] preEndMonth = dicParam["ARRAY_PRE_END"].ToString().Split(',');
                string[] startMonth = dicParam["ARRAY_START"].ToString().Split(',');
                string[] endMonth = dicParam["ARRAY_END"].ToString().Split(',');

                // The statement is built from successive Sql calls that continue one another
                // mid-clause, so the order of these calls is the order of the SQL text.
                sqlParser.Clear();
                // Each summed column gets one NVL(alias+index.column,0) term per period; with two
                // periods PRE_HOLD_CUST becomes
                // (NVL(AA0.HOLD_CUST_AMOUNT,0)+NVL(AA1.HOLD_CUST_AMOUNT,0)). DELIVERY_RATE divides
                // the HH total by the FF total plus the GG total, and NULLIF turns a zero total
                // into NULL so NVL reports 0 rather than a division error. With HH=3, FF=4 and
                // GG=2 the rate is 0.5; with FF=4 and GG=0 it is 0, because one NULL operand makes
                // the whole denominator NULL.
                sqlParser.Sql(@"SELECT 
					TO_CHAR(CUST_INTENT.CREATED_DATE,'YYYY-MM') SUMMARY_MONTH, /*月份*/
					CUST_CFG.SMALL_CAR_TYPE_ID,/*意向车型ID*/
					S_TYPE.SMALL_CAR_TYPE_CN,/*意向车型*/
					" + SumColumns("AA", "HOLD_CUST_AMOUNT", startMonth.Length) + @" PRE_HOLD_CUST,/*展厅留存客户数*/
					" + SumColumns("BB", "HOLD_CUST_ORDER", startMonth.Length) + @" PRE_HOLD_ORDER,/*留存客户产生订单*/
					" + SumColumns("CC", "NEW_CUST_AMOUNT", startMonth.Length) + @" CURRENT_NEW_CUST,/*本月新增客户数*/
					" + SumColumns("DD", "ROOM_CUST_AMOUNT", startMonth.Length) + @" ROOM_NEW_CUST,/*展厅新增意向客户数*/
					" + SumColumns("EE", "ROOM_CUST_ORDER", startMonth.Length) + @" ROOM_NEW_ORDER,/*展厅新增意向客户订单*/
					" + SumColumns("FF", "MONTH_NEW_ORDER", startMonth.Length) + @" CURRENT_M_ORDER,/*本月新增订单*/
					" + SumColumns("GG", "PRE_MONTH_ORDER", startMonth.Length) + @" PRE_M_ORDER,/*上月留存订单*/
					NVL(" + SumColumns("HH", "DELIVERY_STATUS", startMonth.Length) + "/(NULLIF(" + SumColumns("FF", "MONTH_NEW_ORDER", startMonth.Length) + ",0)+NULLIF(" + SumColumns("GG", "PRE_MONTH_ORDER", startMonth.Length) + @",0)),0) DELIVERY_RATE /*交车转换率*/
					FROM T_MDM_DLR_CUST_INTENT CUST_INTENT
					INNER JOIN T_MDM_VE_CAR_CONFIG CUST_CFG ----车型配置
								ON CUST_CFG.CAR_CONFIG_CODE=CUST_INTENT.INTENT_CAR_TYPE
					INNER JOIN T_MDM_SMALL_CAR_TYPE S_TYPE
								ON S_TYPE.SMALL_CAR_TYPE_ID=CUST_CFG.SMALL_CAR_TYPE_ID");

                // Each iteration emits subqueries AA to HH suffixed with y, matching the names
                // SumColumns generated above. Each subquery groups by small car type and its own
                // intent-creation month and is joined on both. Its counts therefore land only on
                // outer rows of that car type whose intent was created in that month, and an
                // unmatched group leaves the NVL-wrapped sums at 0.
                for (int y = 0; y < startMonth.Length; y++)
                {
                    // AA counts walk-in intents (CUSTOMER_SOURCE '3') created inside the previous
                    // window whose customer has no sale order inside the current window.
                    sqlParser.Sql(@"LEFT JOIN
			            (
			            SELECT 
			            TO_CHAR(INTENT.CREATED_DATE,'YYYY-MM') SUMMARY_MONTH, /*月份*/
			            CFG.SMALL_CAR_TYPE_ID,/*意向车型*/
			            COUNT(1) HOLD_CUST_AMOUNT/*展厅留存客户数*/
			            FROM T_MDM_DLR_CUST_INTENT INTENT
			            INNER JOIN T_MDM_VE_CAR_CONFIG CFG ----车型配置
						            ON CFG.CAR_CONFIG_CODE=INTENT.INTENT_CAR_TYPE
			            WHERE 1=1
						            -----筛选出上月客户源：展厅自然来店
						            AND INTENT.CUSTOMER_SOURCE ='3' ");
                    // These bounds are exclusive, so an intent created exactly at the PRE start or
                    // end value is not counted in AA.
                    sqlParser.Sql(" AND INTENT.CREATED_DATE>TO_DATE('" + EscapeSqlText(preStartMonth[y]) + "','YYYY-MM-DD') ");
                    sqlParser.Sql(" AND INTENT.CREATED_DATE<TO_DATE('" + EscapeSqlText(preEndMonth[y]) + "','YYYY-MM-DD') ");
                    // With NOT IN, a single NULL BUY_CUST_ID returned by the order subquery makes
                    // the condition match no row, and AA then counts 0.
                    sqlParser.Sql(@" ------筛选出上月没有订单的留存客户                            
					        AND INTENT.DLR_CUST_NO NOT IN(SELECT S_ORDER.BUY_CUST_ID FROM T_VE_BU_SALE_ORDER S_ORDER
									        WHERE 1=1 ");
                    sqlParser.Sql(" AND S_ORDER.SALE_ORDER_DATE>TO_DATE('" + EscapeSqlText(startMonth[y]) + "','YYYY-MM-DD') ");
                    sqlParser.Sql(" AND S_ORDER.SALE_ORDER_DATE<TO_DATE('" + EscapeSqlText(endMonth[y]) + "','YYYY-MM-DD') ");
                    // BB counts the same previous-window walk-in intents, but only those whose
                    // customer has a sale order in the current window, with inclusive bounds.
                    // Joining order detail rows makes COUNT(1) count one per detail line, so an
                    // order with three lines adds 3.
                    sqlParser.Sql(@" )
			            GROUP BY CFG.SMALL_CAR_TYPE_ID,TO_CHAR(INTENT.CREATED_DATE,'YYYY-MM')
			            ) AA" + y + " ON AA" + y + ".SMALL_CAR_TYPE_ID=CUST_CFG.SMALL_CAR_TYPE_ID AND AA" + y + @".SUMMARY_MONTH =TO_CHAR(CUST_INTENT.CREATED_DATE,'YYYY-MM') 
			            LEFT JOIN
			            (
			            SELECT 
			            TO_CHAR(INTENT.CREATED_DATE,'YYYY-MM') SUMMARY_MONTH, /*月份*/
			            CFG.SMALL_CAR_TYPE_ID,/*意向车型*/
			            COUNT(1) HOLD_CUST_ORDER/*留存客户产生订单*/
			            FROM T_MDM_DLR_CUST_INTENT INTENT
			            INNER JOIN T_MDM_VE_CAR_CONFIG CFG ----车型配置
						            ON CFG.CAR_CONFIG_CODE=INTENT.INTENT_CAR_TYPE
								            ------筛选出 当月有订单的     
			            INNER JOIN T_VE_BU_SALE_ORDER S_ORDER
						            ON  S_ORDER.BUY_CUST_ID=INTENT.DLR_CUST_NO ");
                    // The order dates sit in the ON clause of an inner join, which filters the
                    // same way a WHERE condition would.
                    sqlParser.Sql(" AND S_ORDER.SALE_ORDER_DATE>=TO_DATE('" + EscapeSqlText(startMonth[y]) + "','YYYY-MM-DD') ");
                    sqlParser.Sql(" AND S_ORDER.SALE_ORDER_DATE<=TO_DATE('" + EscapeSqlText(endMonth[y]) + "','YYYY-MM-DD') ");
                    sqlParser.Sql(@" INNER JOIN T_VE_BU_SALE_ORDER_D D_ORDER
						            ON D_ORDER.SALE_ORDER_ID=S_ORDER.SALE_ORDER_ID
			            WHERE 1=1
						            -----筛选出上月客户源：展厅自然来店
						            AND INTENT.CUSTOMER_SOURCE ='3' ");
                    sqlParser.Sql(" AND INTENT.CREATED_DATE>TO_DATE('" + EscapeSqlText(preStartMonth[y]) + "','YYYY-MM-DD')  ");
                    sqlParser.Sql(" AND INTENT.CREATED_DATE<TO_DATE('" + EscapeSqlText(preEndMonth[y]) + "','YYYY-MM-DD')  ");
                    // CC counts every intent created inside the previous window, of any customer
                    // source and with no order condition.
                    sqlParser.Sql(@" GROUP BY CFG.SMALL_CAR_TYPE_ID,TO_CHAR(INTENT.CREATED_DATE,'YYYY-MM')
			            ) BB" + y + " ON BB" + y + ".SMALL_CAR_TYPE_ID=CUST_CFG.SMALL_CAR_TYPE_ID AND BB" + y + @".SUMMARY_MONTH =TO_CHAR(CUST_INTENT.CREATED_DATE,'YYYY-MM') 
			            LEFT JOIN 
			            (
			            SELECT 
			            TO_CHAR(INTENT.CREATED_DATE,'YYYY-MM') SUMMARY_MONTH, /*月份*/
			            CFG.SMALL_CAR_TYPE_ID,/*意向车型*/
			            COUNT(1)  NEW_CUST_AMOUNT/*本月新增客户数*/
			            FROM T_MDM_DLR_CUST_INTENT INTENT
			            INNER JOIN T_MDM_VE_CAR_CONFIG CFG ----车型配置
						            ON CFG.CAR_CONFIG_CODE=INTENT.INTENT_CAR_TYPE
			            WHERE 1=1 ");
                    sqlParser.Sql(" AND INTENT.CREATED_DATE>TO_DATE('" + EscapeSqlText(preStartMonth[y]) + "','YYYY-MM-DD') ");
                    sqlParser.Sql(" AND INTENT.CREATED_DATE<TO_DATE('" + EscapeSqlText(preEndMonth[y]) + "','YYYY-MM-DD') ");
                    // DD counts walk-in intents created in the current window, with inclusive
                    // bounds.
                    sqlParser.Sql(@" GROUP BY CFG.SMALL_CAR_TYPE_ID,TO_CHAR(INTENT.CREATED_DATE,'YYYY-MM')
			            ) CC" + y + " ON CC" + y + ".SMALL_CAR_TYPE_ID=CUST_CFG.SMALL_CAR_TYPE_ID AND CC" + y + @".SUMMARY_MONTH =TO_CHAR(CUST_INTENT.CREATED_DATE,'YYYY-MM') 
			            LEFT JOIN 
			            (
			            SELECT 
			            TO_CHAR(INTENT.CREATED_DATE,'YYYY-MM') SUMMARY_MONTH, /*月份*/
			            CFG.SMALL_CAR_TYPE_ID,/*意向车型*/
			            COUNT(1) ROOM_CUST_AMOUNT/*展厅新增意向客户数*/
			            FROM T_MDM_DLR_CUST_INTENT INTENT
			            INNER JOIN T_MDM_VE_CAR_CONFIG CFG ----车型配置
						            ON CFG.CAR_CONFIG_CODE=INTENT.INTENT_CAR_TYPE
			            WHERE 1=1
						            -----筛选出当前月客户源：展厅自然来店
					             AND INTENT.CUSTOMER_SOURCE='3' ");
                    sqlParser.Sql(" AND INTENT.CREATED_DATE>=TO_DATE('" + EscapeSqlText(startMonth[y]) + "','YYYY-MM-DD') ");
                    sqlParser.Sql(" AND INTENT.CREATED_DATE<=TO_DATE('" + EscapeSqlText(endMonth[y]) + "','YYYY-MM-DD') ");
                    // EE counts walk-in intents that have an order in the current window, one per
                    // order detail line. The order bounds are inclusive, while the intent creation
                    // bounds added below are exclusive.
                    sqlParser.Sql(@" GROUP BY CFG.SMALL_CAR_TYPE_ID,TO_CHAR(INTENT.CREATED_DATE,'YYYY-MM')
			            )  DD" + y + " ON DD" + y + ".SMALL_CAR_TYPE_ID=CUST_CFG.SMALL_CAR_TYPE_ID AND DD" + y + @".SUMMARY_MONTH =TO_CHAR(CUST_INTENT.CREATED_DATE,'YYYY-MM') 
			            LEFT JOIN 
			            (
			            SELECT 
			            TO_CHAR(INTENT.CREATED_DATE,'YYYY-MM') SUMMARY_MONTH, /*月份*/
			            CFG.SMALL_CAR_TYPE_ID,/*意向车型*/
			            COUNT(1) ROOM_CUST_ORDER/*展厅新增意向客户订单*/
			            FROM T_MDM_DLR_CUST_INTENT INTENT
			            INNER JOIN T_MDM_VE_CAR_CONFIG CFG ----车型配置
						            ON CFG.CAR_CONFIG_CODE=INTENT.INTENT_CAR_TYPE
								            ------筛选出 当月有订单的     
			            INNER JOIN T_VE_BU_SALE_ORDER S_ORDER
						            ON  S_ORDER.BUY_CUST_ID=INTENT.DLR_CUST_NO ");
                    sqlParser.Sql(" AND S_ORDER.SALE_ORDER_DATE>=TO_DATE('" + EscapeSqlText(startMonth[y]) + "','YYYY-MM-DD') ");
                    sqlParser.Sql(" AND S_ORDER.SALE_ORDER_DATE<=TO_DATE('" + EscapeSqlText(endMonth[y]) + "','YYYY-MM-DD') ");
                    sqlParser.Sql(@" INNER JOIN T_VE_BU_SALE_ORDER_D D_ORDER
						            ON D_ORDER.SALE_ORDER_ID=S_ORDER.SALE_ORDER_ID
			            WHERE 1=1
						            -----筛选出当月月客户源：展厅自然来店
						            AND INTENT.CUSTOMER_SOURCE ='3' ");
                    sqlParser.Sql(" AND INTENT.CREATED_DATE>TO_DATE('" + EscapeSqlText(startMonth[y]) + "','YYYY-MM-DD') ");
                    sqlParser.Sql(" AND INTENT.CREATED_DATE<TO_DATE('" + EscapeSqlText(endMonth[y]) + "','YYYY-MM-DD')  ");
                    // FF counts intents of any source that were created in the current window and
                    // have an order in it, one per detail line. FF plus GG forms the DELIVERY_RATE
                    // denominator.
                    sqlParser.Sql(@" GROUP BY CFG.SMALL_CAR_TYPE_ID,TO_CHAR(INTENT.CREATED_DATE,'YYYY-MM')
			            ) EE" + y + " ON EE" + y + ".SMALL_CAR_TYPE_ID=CUST_CFG.SMALL_CAR_TYPE_ID AND EE" + y + @".SUMMARY_MONTH =TO_CHAR(CUST_INTENT.CREATED_DATE,'YYYY-MM') 
			            LEFT JOIN 
			            (
			            SELECT 
			            TO_CHAR(INTENT.CREATED_DATE,'YYYY-MM') SUMMARY_MONTH, /*月份*/
			            CFG.SMALL_CAR_TYPE_ID,/*意向车型*/
			            COUNT(1) MONTH_NEW_ORDER/*本月新增订单*/
			            FROM T_MDM_DLR_CUST_INTENT INTENT
			            INNER JOIN T_MDM_VE_CAR_CONFIG CFG ----车型配置
						            ON CFG.CAR_CONFIG_CODE=INTENT.INTENT_CAR_TYPE
					            ------筛选出 当月有订单的     
			            INNER JOIN T_VE_BU_SALE_ORDER S_ORDER
						            ON  S_ORDER.BUY_CUST_ID=INTENT.DLR_CUST_NO ");
                    sqlParser.Sql(" AND S_ORDER.SALE_ORDER_DATE>=TO_DATE('" + EscapeSqlText(startMonth[y]) + "','YYYY-MM-DD') ");
                    sqlParser.Sql(" AND S_ORDER.SALE_ORDER_DATE<=TO_DATE('" + EscapeSqlText(endMonth[y]) + "','YYYY-MM-DD') ");
                    sqlParser.Sql(@" INNER JOIN T_VE_BU_SALE_ORDER_D D_ORDER
						            ON D_ORDER.SALE_ORDER_ID=S_ORDER.SALE_ORDER_ID
			            WHERE 1=1 ");
                    sqlParser.Sql(" AND INTENT.CREATED_DATE>=TO_DATE('" + EscapeSqlText(startMonth[y]) + "','YYYY-MM-DD') ");
                    sqlParser.Sql(" AND INTENT.CREATED_DATE<=TO_DATE('" + EscapeSqlText(endMonth[y]) + "','YYYY-MM-DD') ");
                    // GG counts detail lines of orders dated in the previous window whose state is
                    // not 4 or 5, with no condition on the intent's creation date. TO_NUMBER
                    // raises an error on a non-numeric SALE_ORDER_STATE, and that error fails the
                    // whole query.
                    sqlParser.Sql(@" GROUP BY CFG.SMALL_CAR_TYPE_ID,TO_CHAR(INTENT.CREATED_DATE,'YYYY-MM')
			            ) FF" + y + " ON FF" + y + ".SMALL_CAR_TYPE_ID=CUST_CFG.SMALL_CAR_TYPE_ID AND FF" + y + @".SUMMARY_MONTH =TO_CHAR(CUST_INTENT.CREATED_DATE,'YYYY-MM') 
			            LEFT JOIN 
			            (
			            SELECT 
			            TO_CHAR(INTENT.CREATED_DATE,'YYYY-MM') SUMMARY_MONTH, /*月份*/
			            CFG.SMALL_CAR_TYPE_ID,/*意向车型*/
			            COUNT(1) PRE_MONTH_ORDER/*上月留存订单*/
			            FROM T_MDM_DLR_CUST_INTENT INTENT
			            INNER JOIN T_MDM_VE_CAR_CONFIG CFG ----车型配置
						            ON CFG.CAR_CONFIG_CODE=INTENT.INTENT_CAR_TYPE
					            ------筛选出上月有订单，订单状态不为 预交车、已交车 的留存客户                            
			            INNER JOIN T_VE_BU_SALE_ORDER S_ORDER
						            ON 1=1  
						            AND S_ORDER.BUY_CUST_ID=INTENT.DLR_CUST_NO ");
                    sqlParser.Sql(" AND S_ORDER.SALE_ORDER_DATE>=TO_DATE('" + EscapeSqlText(preStartMonth[y]) + "','YYYY-MM-DD') ");
                    sqlParser.Sql(" AND S_ORDER.SALE_ORDER_DATE<=TO_DATE('" + EscapeSqlText(preEndMonth[y]) + "','YYYY-MM-DD') ");
                    sqlParser.Sql(@" INNER JOIN T_VE_BU_SALE_ORDER_D D_ORDER
						            ON 1=1 
						            AND D_ORDER.SALE_ORDER_ID=S_ORDER.SALE_ORDER_ID
						            AND TO_NUMBER(D_ORDER.SALE_ORDER_STATE) NOT IN ('4','5')
			            WHERE 1=1
			            GROUP BY CFG.SMALL_CAR_TYPE_ID,TO_CHAR(INTENT.CREATED_DATE,'YYYY-MM')
			            ) GG" + y + " ON GG" + y + ".SMALL_CAR_TYPE_ID=CUST_CFG.SMALL_CAR_TYPE_ID AND GG" + y + @".SUMMARY_MONTH =TO_CHAR(CUST_INTENT.CREATED_DATE,'YYYY-MM') 
			            LEFT JOIN 
			            (
			            SELECT 
			            TO_CHAR(INTENT.CREATED_DATE,'YYYY-MM') SUMMARY_MONTH, /*月份*/
			            CFG.SMALL_CAR_TYPE_ID,/*意向车型*/
			            COUNT(1)  DELIVERY_STATUS /*交车状态*/
			            FROM T_MDM_DLR_CUST_INTENT INTENT
			            INNER JOIN T_MDM_VE_CAR_CONFIG CFG ----车型配置
						            ON CFG.CAR_CONFIG_CODE=INTENT.INTENT_CAR_TYPE
					            ------筛选出交车时间为当月 交车状态 为预交车、已交车的   
			            INNER JOIN T_VE_BU_SALE_ORDER S_ORDER
						            ON 1=1  
						            AND S_ORDER.BUY_CUST_ID=INTENT.DLR_CUST_NO
			            INNER JOIN T_VE_BU_SALE_ORDER_D D_ORDER
						            ON 1=1 
						            AND D_ORDER.SALE_ORDER_ID=S_ORDER.SALE_ORDER_ID
						            AND TO_NUMBER(D_ORDER.SALE_ORDER_STATE) IN ('4','5')
			            INNER JOIN T_VE_BU_DELIVERY_ORDER DELIVERY
						            ON DELIVERY.SALE_ORDER_D_ID=D_ORDER.SALE_ORDER_D_ID ");
                    // HH counts detail lines in state 4 or 5 that have a delivery order dated in
                    // the current window. This is the DELIVERY_RATE numerator, and like GG it
                    // ignores the intent creation date.
                    sqlParser.Sql(" AND DELIVERY.DELIVERY_DATE>=TO_DATE('" + EscapeSqlText(startMonth[y]) + "','YYYY-MM-DD') ");
                    sqlParser.Sql(" AND DELIVERY.DELIVERY_DATE<=TO_DATE('" + EscapeSqlText(endMonth[y]) + "','YYYY-MM-DD') ");
                    sqlParser.Sql(@" WHERE 1=1 
			            GROUP BY CFG.SMALL_CAR_TYPE_ID,TO_CHAR(INTENT.CREATED_DATE,'YYYY-MM')
			            ) HH" + y + " ON HH" + y + ".SMALL_CAR_TYPE_ID=CUST_CFG.SMALL_CAR_TYPE_ID AND HH" + y + @".SUMMARY_MONTH =TO_CHAR(CUST_INTENT.CREATED_DATE,'YYYY-MM')
			            ");
                }
                // These inner joins follow all period joins and drop any intent whose customer
                // info, car type hierarchy or series row is missing. SERIES is required by the
                // series and brand filters below.
                sqlParser.Sql(@" INNER JOIN T_MDM_DLR_CUST_INFO INFO
						            ON INFO.DLR_CUST_NO=CUST_INTENT.DLR_CUST_NO
			            INNER JOIN T_MDM_MIDDLE_CAR_TYPE M_TYPE /*车型中类*/
					            ON S_TYPE.STD_CAR_ID = M_TYPE.STD_CAR_ID
			             INNER JOIN T_MDM_LARGE_CAR_TYPE L_TYPE/*车型大类*/
						            ON L_TYPE.LARGE_CAR_TYPE_ID = M_TYPE.LARGE_CAR_TYPE_ID
			             INNER JOIN T_MDM_VE_BASE_SERIES BASE_SERIES /*基准车系*/
						            ON L_TYPE.BASE_SERIES_ID = BASE_SERIES.BASE_SERIES_ID
			             INNER JOIN T_MDM_VE_CAR_SERIES SERIES /*车系*/
						            ON SERIES.CAR_SERIES_ID = BASE_SERIES.CAR_SERIES_ID 
                            WHERE 1=1 ");
                // START_DATE and END_DATE limit only the outer intents; the subquery windows come
                // solely from the ARRAY_* values.
                if (dicParam.ContainsKey("START_DATE") && !string.IsNullOrEmpty(dicParam["START_DATE"].ToString()))
                {
                    sqlParser.Sql(" AND  CUST_INTENT.CREATED_DATE>=TO_DATE('" + EscapeSqlText(dicParam["START_DATE"].ToString()) + "','YYYY-MM-DD') ");
                }
                if (dicParam.ContainsKey("END_DATE") && !string.IsNullOrEmpty(dicParam["END_DATE"].ToString()))
                {
                    // Adding 1 to the TO_DATE value moves the exclusive bound to the start of the
                    // next day, so intents created at any time on the END_DATE day are kept.
                    sqlParser.Sql(" AND  CUST_INTENT.CREATED_DATE<TO_DATE('" + EscapeSqlText(dicParam["END_DATE"].ToString()) + "','YYYY-MM-DD')+1 ");
                }
                if (dicParam.ContainsKey("CAR_SERIES_ID") && !string.IsNullOrEmpty(dicParam["CAR_SERIES_ID"].ToString()))
                {
                    // The series, dealer and brand-list conditions are each built by
                    // StringHelper.GetQueryConditionUseOr from the raw parameter text and the
                    // qualified column. Each one is added only when its value is non-empty.
                    sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_SERIES_ID"].ToString(), "SERIES.CAR_SERIES_ID", 600));
                }
                if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
                {
                    sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(), "INFO.DLR_ID", 600));
                }
                // A non-empty brand list takes precedence. Otherwise the single CAR_BRAND_CODE
                // condition is handed to the parser, with the parameter named in the first
                // argument and typed NVarChar.
                if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"].ToString()))
                {
                    sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_BRAND_CODE_LIST"].ToString(), "SERIES.CAR_BRAND_CODE", 600));
                }
                else
                {
                    sqlParser.Sql("CAR_BRAND_CODE", " AND SERIES.CAR_BRAND_CODE=@CAR_BRAND_CODE", DbDataType.NVarChar);
                }

                // Rows are ordered by intent-creation month, then by small car type id.
                sqlParser.Sql(" ORDER BY TO_CHAR(CUST_INTENT.CREATED_DATE,'YYYY-MM'),CUST_CFG.SMALL_CAR_TYPE_ID");

            }
            else
            {
                // The message asks the user to enter dates, since ARRAY_START carries the period
                // dates.
                throw new Exception("请输入日期！");
            }
            // The query runs inside the caller's transaction, with dicParam supplying the parser's
            // parameter values, including @CAR_BRAND_CODE when that branch was taken.
            dtRESULT = sqlParser.Query(dicParam, tran);
            dicRes.Add("DT_RESULT", dtRESULT);
            return dicRes;
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value">原始值</param>
        /// <returns>转义后的值</returns>
        private static string EscapeSqlText(string value)
        {
            // Doubles each single quote so the value can sit inside a quoted SQL literal: a'b
            // becomes a''b. Null comes back as null, which string concatenation then treats as
            // empty text.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 生成各月份同名列的合计表达式
        /// </summary>
        /// <param name="alias">别名前缀</param>
        /// <param name="column">列名</param>
        /// <param name="count">月份数</param>
        /// <returns>合计表达式</returns>
        private static string SumColumns(string alias, string column, int count)
        {
            // Here count comes from startMonth.Length, which is at least 1 because Split always
            // returns one element. With alias FF, column MONTH_NEW_ORDER and count 3 the result is
            // (NVL(FF0.MONTH_NEW_ORDER,0)+NVL(FF1.MONTH_NEW_ORDER,0)+NVL(FF2.MONTH_NEW_ORDER,0)).
            string[] parts = new string[count];
            for (int i = 0; i < count; i++)
            {
                parts[i] = "NVL(" + alias + i + "." + column + ",0)";
            }
            // The outer parentheses keep the sum as one operand when it is used inside the
            // DELIVERY_RATE division.
            return "(" + string.Join("+", parts) + ")";
        }
    }
    
}
