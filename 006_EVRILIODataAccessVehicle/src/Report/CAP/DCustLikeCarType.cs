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
            sqlParser.Sql(@"SELECT BR.CAR_BRAND_CODE,/*品牌编码*/
                                BR.CAR_BRAND_CN/*品牌CN*/
                               FROM T_MDM_CAR_BRAND BR
                               WHERE IS_ENABLE='1'");
            #endregion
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
            if (dicParam.ContainsKey("ARRAY_START") && dicParam["ARRAY_START"] != null)
            {
                string[] preStartMonth = dicParam["ARRAY_PRE_START"].ToString().Split(',');
                string[] preEndMonth = dicParam["ARRAY_PRE_END"].ToString().Split(',');
                string[] startMonth = dicParam["ARRAY_START"].ToString().Split(',');
                string[] endMonth = dicParam["ARRAY_END"].ToString().Split(',');

                sqlParser.Clear();
                sqlParser.Sql(@"SELECT 
					TO_CHAR(CUST_INTENT.CREATED_DATE,'YYYY-MM') SUMMARY_MONTH, /*月份*/
					CUST_CFG.SMALL_CAR_TYPE_ID,/*意向车型ID*/
					S_TYPE.SMALL_CAR_TYPE_CN,/*意向车型*/
					NVL(AA.HOLD_CUST_AMOUNT,0) PRE_HOLD_CUST,/*展厅留存客户数*/
					NVL(BB.HOLD_CUST_ORDER,0) PRE_HOLD_ORDER,/*留存客户产生订单*/
					NVL(CC.NEW_CUST_AMOUNT,0) CURRENT_NEW_CUST,/*本月新增客户数*/
					NVL(DD.ROOM_CUST_AMOUNT,0) ROOM_NEW_CUST,/*展厅新增意向客户数*/
					NVL(EE.ROOM_CUST_ORDER,0) ROOM_NEW_ORDER,/*展厅新增意向客户订单*/
					NVL(FF.MONTH_NEW_ORDER,0) CURRENT_M_ORDER,/*本月新增订单*/
					NVL(GG.PRE_MONTH_ORDER,0) PRE_M_ORDER,/*上月留存订单*/
					NVL(HH.DELIVERY_STATUS/(FF.MONTH_NEW_ORDER+GG.PRE_MONTH_ORDER),0) DELIVERY_RATE /*交车转换率*/
					FROM T_MDM_DLR_CUST_INTENT CUST_INTENT
					INNER JOIN T_MDM_VE_CAR_CONFIG CUST_CFG ----车型配置
								ON CUST_CFG.CAR_CONFIG_CODE=CUST_INTENT.INTENT_CAR_TYPE
					INNER JOIN T_MDM_SMALL_CAR_TYPE S_TYPE
								ON S_TYPE.SMALL_CAR_TYPE_ID=CUST_CFG.SMALL_CAR_TYPE_ID");

                for (int y = 0; y < startMonth.Length; y++)
                {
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
                    sqlParser.Sql(" AND INTENT.CREATED_DATE>TO_DATE('" + EscapeSqlText(preStartMonth[y]) + "','YYYY-MM-DD') ");
                    sqlParser.Sql(" AND INTENT.CREATED_DATE<TO_DATE('" + EscapeSqlText(preEndMonth[y]) + "','YYYY-MM-DD') ");
                    sqlParser.Sql(@" ------筛选出上月没有订单的留存客户                            
					        AND INTENT.DLR_CUST_NO NOT IN(SELECT S_ORDER.BUY_CUST_ID FROM T_VE_BU_SALE_ORDER S_ORDER
									        WHERE 1=1 ");
                    sqlParser.Sql(" AND S_ORDER.SALE_ORDER_DATE>TO_DATE('" + EscapeSqlText(startMonth[y]) + "','YYYY-MM-DD') ");
                    sqlParser.Sql(" AND S_ORDER.SALE_ORDER_DATE<TO_DATE('" + EscapeSqlText(endMonth[y]) + "','YYYY-MM-DD') ");
                    sqlParser.Sql(@" )
			            GROUP BY CFG.SMALL_CAR_TYPE_ID,TO_CHAR(INTENT.CREATED_DATE,'YYYY-MM')
			            ) AA ON AA.SMALL_CAR_TYPE_ID=CUST_CFG.SMALL_CAR_TYPE_ID AND AA.SUMMARY_MONTH =TO_CHAR(CUST_INTENT.CREATED_DATE,'YYYY-MM') 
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
                    sqlParser.Sql(" AND S_ORDER.SALE_ORDER_DATE>=TO_DATE('" + EscapeSqlText(startMonth[y]) + "','YYYY-MM-DD') ");
                    sqlParser.Sql(" AND S_ORDER.SALE_ORDER_DATE<=TO_DATE('" + EscapeSqlText(endMonth[y]) + "','YYYY-MM-DD') ");
                    sqlParser.Sql(@" INNER JOIN T_VE_BU_SALE_ORDER_D D_ORDER
						            ON D_ORDER.SALE_ORDER_ID=S_ORDER.SALE_ORDER_ID
			            WHERE 1=1
						            -----筛选出上月客户源：展厅自然来店
						            AND INTENT.CUSTOMER_SOURCE ='3' ");
                    sqlParser.Sql(" AND INTENT.CREATED_DATE>TO_DATE('" + EscapeSqlText(preStartMonth[y]) + "','YYYY-MM-DD')  ");
                    sqlParser.Sql(" AND INTENT.CREATED_DATE<TO_DATE('" + EscapeSqlText(preEndMonth[y]) + "','YYYY-MM-DD')  ");
                    sqlParser.Sql(@" GROUP BY CFG.SMALL_CAR_TYPE_ID,TO_CHAR(INTENT.CREATED_DATE,'YYYY-MM')
			            ) BB ON BB.SMALL_CAR_TYPE_ID=CUST_CFG.SMALL_CAR_TYPE_ID AND BB.SUMMARY_MONTH =TO_CHAR(CUST_INTENT.CREATED_DATE,'YYYY-MM') 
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
                    sqlParser.Sql(@" GROUP BY CFG.SMALL_CAR_TYPE_ID,TO_CHAR(INTENT.CREATED_DATE,'YYYY-MM')
			            ) CC ON CC.SMALL_CAR_TYPE_ID=CUST_CFG.SMALL_CAR_TYPE_ID AND CC.SUMMARY_MONTH =TO_CHAR(CUST_INTENT.CREATED_DATE,'YYYY-MM') 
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
                    sqlParser.Sql(@" GROUP BY CFG.SMALL_CAR_TYPE_ID,TO_CHAR(INTENT.CREATED_DATE,'YYYY-MM')
			            )  DD ON DD.SMALL_CAR_TYPE_ID=CUST_CFG.SMALL_CAR_TYPE_ID AND DD.SUMMARY_MONTH =TO_CHAR(CUST_INTENT.CREATED_DATE,'YYYY-MM') 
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
                    sqlParser.Sql(@" GROUP BY CFG.SMALL_CAR_TYPE_ID,TO_CHAR(INTENT.CREATED_DATE,'YYYY-MM')
			            ) EE ON EE.SMALL_CAR_TYPE_ID=CUST_CFG.SMALL_CAR_TYPE_ID AND EE.SUMMARY_MONTH =TO_CHAR(CUST_INTENT.CREATED_DATE,'YYYY-MM') 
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
                    sqlParser.Sql(@" GROUP BY CFG.SMALL_CAR_TYPE_ID,TO_CHAR(INTENT.CREATED_DATE,'YYYY-MM')
			            ) FF ON FF.SMALL_CAR_TYPE_ID=CUST_CFG.SMALL_CAR_TYPE_ID AND FF.SUMMARY_MONTH =TO_CHAR(CUST_INTENT.CREATED_DATE,'YYYY-MM') 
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
			            ) GG ON GG.SMALL_CAR_TYPE_ID=CUST_CFG.SMALL_CAR_TYPE_ID AND GG.SUMMARY_MONTH =TO_CHAR(CUST_INTENT.CREATED_DATE,'YYYY-MM') 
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
                    sqlParser.Sql(" AND DELIVERY.DELIVERY_DATE>=TO_DATE('" + EscapeSqlText(startMonth[y]) + "','YYYY-MM-DD') ");
                    sqlParser.Sql(" AND DELIVERY.DELIVERY_DATE<=TO_DATE('" + EscapeSqlText(endMonth[y]) + "','YYYY-MM-DD') ");
                    sqlParser.Sql(@" WHERE 1=1 
			            GROUP BY CFG.SMALL_CAR_TYPE_ID,TO_CHAR(INTENT.CREATED_DATE,'YYYY-MM')
			            ) HH ON HH.SMALL_CAR_TYPE_ID=CUST_CFG.SMALL_CAR_TYPE_ID AND HH.SUMMARY_MONTH =TO_CHAR(CUST_INTENT.CREATED_DATE,'YYYY-MM')
			            ");
                }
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
                if (dicParam.ContainsKey("START_DATE") && !string.IsNullOrEmpty(dicParam["START_DATE"].ToString()))
                {
                    sqlParser.Sql(" AND  CUST_INTENT.CREATED_DATE>=TO_DATE('" + EscapeSqlText(dicParam["START_DATE"].ToString()) + "','YYYY-MM-DD') ");
                }
                if (dicParam.ContainsKey("END_DATE") && !string.IsNullOrEmpty(dicParam["END_DATE"].ToString()))
                {
                    sqlParser.Sql(" AND  CUST_INTENT.CREATED_DATE<=TO_DATE('" + EscapeSqlText(dicParam["END_DATE"].ToString()) + "','YYYY-MM-DD') ");
                }
                if (dicParam.ContainsKey("CAR_SERIES_ID") && !string.IsNullOrEmpty(dicParam["CAR_SERIES_ID"].ToString()))
                {
                    sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_SERIES_ID"].ToString(), "SERIES.CAR_SERIES_ID", 600));
                }
                if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
                {
                    sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(), "INFO.DLR_ID", 600));
                }
                if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"].ToString()))
                {
                    sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_BRAND_CODE_LIST"].ToString(), "SERIES.CAR_BRAND_CODE", 600));
                }
                else
                {
                    sqlParser.Sql("CAR_BRAND_CODE", " AND SERIES.CAR_BRAND_CODE=@CAR_BRAND_CODE", DbDataType.NVarChar);
                }

                sqlParser.Sql(" ORDER BY TO_CHAR(CUST_INTENT.CREATED_DATE,'YYYY-MM'),CUST_CFG.SMALL_CAR_TYPE_ID");

            }
            else
            {
                throw new Exception("请输入日期！");
            }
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
            return value == null ? null : value.Replace("'", "''");
        }
    }
    
}
