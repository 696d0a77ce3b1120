/*
 * Builds a wide report table for each top-level dealer, covering secondary-network outlet counts,
 * deliveries per network type and car series, and delivery contribution rates. Most private
 * queries share two filters: an optional brand filter, and a dealer scope taken from an explicit
 * DLR_ID_LIST or, failing that, from the dealers DCommonRule returns for USER_ID. Each query
 * returns a small aggregate table. QueryNetAchievementStatistics runs all eight queries first and
 * sizes its output from the number of network types and series. It then writes two header rows and
 * one row per dealer, and fills column groups left to right, with later groups reading values
 * written by earlier ones. Finally it appends a total row and fills the percentage columns from
 * the stored totals.
 */
using System;
using System.Data.Common;
using System.Collections.Generic;
using System.Data;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;
using VELTALIX.TEC.Data.Data2;
using EVRILIO.DataAccess.Vehicle.BaseData;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// 网络业绩统计表
    /// </summary>
    public class DNetAchievementStatistics
    {
        #region 业务实现

        /// <summary>
        /// 获取专营店信息
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private  DataTable GetDLRInfo(IDictionary<string, string> dicData)
        {
            // The rows returned here decide which dealers appear in the report and in what order,
            // because QueryNetAchievementStatistics creates one output row per row of this table.
            SqlQueryParser sql = new SqlQueryParser();
            // PARENT_DLR_ID = DLR_ID keeps only dealers that are their own parent. The seven
            // selected columns are copied by position into report columns 1 to 7, so their order
            // must stay in step with the header labels written in QueryNetAchievementStatistics.
            sql.Sql(@"SELECT A.AREA_NAME,            /*地区*/
                                A.BIG_AREA_NAME,        /*大区*/
                                A.SMALL_AREA_NAME,      /*小区*/
                                A.PROVINCE_NAME,        /*省份*/
                                A.CITY_NAME,            /*城市*/ 
                                A.DLR_SHORT_NAME,       /*专营店简称*/
                                A.DLR_ID                /*专营店ID*/
                           FROM V_CYVATRA_DLR_ORG_VE A 
                            WHERE A.PARENT_DLR_ID = A.DLR_ID ");

             // The brand condition is added only when CAR_BRAND_CODE is present, so an absent key
             // means every brand is included. The same optional pattern recurs in the other
             // queries.
             if(dicData.ContainsKey("CAR_BRAND_CODE")){
               sql.Sql("CAR_BRAND_CODE", " AND A.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.VarChar);
                }
            // An explicit DLR_ID_LIST takes priority. Otherwise the scope falls back to the
            // dealers looked up for the user, so dicData must then contain USER_ID.
            if (dicData.ContainsKey("DLR_ID_LIST"))
            {
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "A.DLR_ID", 300));
            }
            else
            {
                IDictionary<string, string> reqDetail = new Dictionary<string, string>();
                // Only USER_ID is passed on, so the dealer lookup does not see brand or date
                // filters from the request.
                reqDetail["USER_ID"] = dicData["USER_ID"];
                DCommonRule dCommonRule = new DCommonRule();
                string dlrinfo = dCommonRule.QueryUserDealer(reqDetail);

                sql.Sql(StringHelper.GetQueryConditionUseOr(dlrinfo, "A.DLR_ID", 600));
            }
            // This ordering by zone, big area, province and dealer order numbers becomes the row
            // order of the report and therefore the running number in column 0.
            sql.Sql(@"  ORDER BY A.ZONE_ORDER_NO, 
                                    A.BIG_AREA_ORDER_NO, 
                                    A.PROVINCE_ORDER_NO, 
                                    A.DLR_ORDER_NO ");
              // dicData is handed to the query together with the @ parameters used in the
              // fragments above.
              return sql.Query(dicData, null);
        }
        /// <summary>
        /// 获取非直营二网个数
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private DataTable GetNetNotDirectDLRCount(IDictionary<string, string> dicData)
        {
            SqlQueryParser sql = new SqlQueryParser();
            // Counts enabled partner outlets per dealer and network type, leaving out lookup codes
            // 1 and 2. NET_TYPE carries the lookup name rather than the code, so the report
            // matches these rows by name.
            sql.Sql(@"SELECT T.DLR_ID AS PARENT_DLR, 
                                A.LOOKUP_VALUE_NAME AS NET_TYPE, 
                                COUNT(1) AS DLR_COUNT 
                            FROM T_VE_DB_PACT_COMPANY T, 
                                T_CYVATRA_LOOKUP_VALUE A  
                            WHERE T.PACT_COMP_TYPE = A.LOOKUP_VALUE_CODE
                            AND T.IS_ENABLE = '1'
                            AND A.LOOKUP_TYPE_CODE = 'VE0222'  /*网点类型 值列表VE0222*/
                            AND A.LOOKUP_VALUE_CODE NOT IN ('1', '2') ");
              if(dicData.ContainsKey("CAR_BRAND_CODE")){
               sql.Sql("CAR_BRAND_CODE", " AND T.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.VarChar);
                }
            if (dicData.ContainsKey("DLR_ID_LIST"))
            {
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "T.DLR_ID", 300));
            }
            else
            {
                IDictionary<string, string> reqDetail = new Dictionary<string, string>();
                reqDetail["USER_ID"] = dicData["USER_ID"];
                DCommonRule dCommonRule = new DCommonRule();
                string dlrinfo = dCommonRule.QueryUserDealer(reqDetail);

                sql.Sql(StringHelper.GetQueryConditionUseOr(dlrinfo, "T.DLR_ID", 600));
            }
            // Grouping by dealer and type name yields at most one row per pair, which is why the
            // report reads only the first match.
            sql.Sql(" GROUP BY T.DLR_ID, A.LOOKUP_VALUE_NAME ");
            return sql.Query(dicData, null);
        }
        /// <summary>
        /// 获取直营二网个数
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private DataTable GetNetDirectDLRCount(IDictionary<string, string> dicData)
        {
            SqlQueryParser sql = new SqlQueryParser();
            // Counts dealers whose own ID differs from their parent ID, grouped by that parent.
            // The fixed NET_TYPE text is never used for matching, because the report reads this
            // table only for network code 2.
            sql.Sql(@" SELECT T.PARENT_DLR_ID AS PARENT_DLR, 
                                 '直营二网' AS NET_TYPE,
                                 COUNT(1) DLR_COUNT
                            FROM T_MDM_ORG_DLR T
                            WHERE T.DLR_ID <> T.PARENT_DLR_ID ");
              if(dicData.ContainsKey("CAR_BRAND_CODE")){
               sql.Sql("CAR_BRAND_CODE", " AND T.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.VarChar);
                }
            if (dicData.ContainsKey("DLR_ID_LIST"))
            {
                // Here the scope applies to the parent column, so a listed dealer's sub-dealers
                // are counted even when they are not listed themselves.
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "T.PARENT_DLR_ID", 300));
            }
            else
            {
                IDictionary<string, string> reqDetail = new Dictionary<string, string>();
                reqDetail["USER_ID"] = dicData["USER_ID"];
                DCommonRule dCommonRule = new DCommonRule();
                string dlrinfo = dCommonRule.QueryUserDealer(reqDetail);

                sql.Sql(StringHelper.GetQueryConditionUseOr(dlrinfo, "T.PARENT_DLR_ID", 600));
            }
            sql.Sql(" GROUP BY T.PARENT_DLR_ID ");
            return sql.Query(dicData, null);
        }
        /// <summary>
        /// 车系查询
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private DataTable GetSeriesInfo(IDictionary<string, string> dicData)
        {
            SqlQueryParser sql = new SqlQueryParser();
            // The inner query selects distinct series with their order number so the outer ORDER
            // BY can sort on CAR_SERIES_ORDER_NO while returning only the code. WHERE 1=1 lets the
            // optional brand condition start with AND. Row order here becomes the left-to-right
            // order of series columns inside every network block of the report.
            sql.Sql(@"SELECT CAR_SERIES_CODE FROM (SELECT DISTINCT T.CAR_SERIES_CODE,T.CAR_SERIES_ORDER_NO
                        FROM V_VE_BASE_CARTYPECONFIG_MV T 
                        WHERE 1=1   ");
              if(dicData.ContainsKey("CAR_BRAND_CODE")){
               sql.Sql("CAR_BRAND_CODE", " AND T.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.VarChar);
                }
            sql.Sql(" ) MM ORDER BY CAR_SERIES_ORDER_NO ");
            return sql.Query(dicData, null);
        }
        /// <summary>
        /// 获取网络类型
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private DataTable GetNetType(IDictionary<string, string> dicData)
        {
            SqlQueryParser sql = new SqlQueryParser();
            // Returns every network type except code 1. Code 2, which the report treats as direct
            // sub-dealers, is therefore included alongside the codes the non-direct queries cover.
            // No brand or dealer filter applies, and the row count drives most column positions in
            // the report.
            sql.Sql(@"SELECT T.LOOKUP_VALUE_CODE, T.LOOKUP_VALUE_NAME 
                           FROM T_CYVATRA_LOOKUP_VALUE T 
                          WHERE T.LOOKUP_TYPE_CODE = 'VE0222' 
                            AND T.LOOKUP_VALUE_CODE NOT IN ('1')");
            return sql.Query(dicData, null);
        }
        /// <summary>
        /// 获取交车数量
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private DataTable GetDeliveryCount(IDictionary<string, string> dicData)
        {
            SqlQueryParser sql = new SqlQueryParser();
            // Sums all deliveries per top-level dealer by rolling each delivering dealer up to its
            // PARENT_DLR_ID. The report uses this sum as the dealer total and as the denominator
            // of every contribution rate.
            sql.Sql(@"SELECT A.PARENT_DLR_ID AS DLR_ID,
                                SUM(M.DELIVERY_QTY) AS ORDERCOUNT
                           FROM V_VE_BU_DELIVER_FEAT_REPORT M,
                                T_MDM_ORG_DLR               A
                         WHERE M.DLR_ID = A.DLR_ID  ");
              if(dicData.ContainsKey("CAR_BRAND_CODE")){
               sql.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.VarChar);
                }
            if (dicData.ContainsKey("DLR_ID_LIST"))
            {
                // The scope is tested on the parent column, matching the grouping key.
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "A.PARENT_DLR_ID", 300));
            }
            else
            {
                IDictionary<string, string> reqDetail = new Dictionary<string, string>();
                reqDetail["USER_ID"] = dicData["USER_ID"];
                DCommonRule dCommonRule = new DCommonRule();
                string dlrinfo = dCommonRule.QueryUserDealer(reqDetail);

                sql.Sql(StringHelper.GetQueryConditionUseOr(dlrinfo, "A.PARENT_DLR_ID", 600));
            }
            // Both dates are optional here and are passed as 'YYYY-MM-DD' strings converted by
            // TO_DATE.
            if (dicData.ContainsKey("START_DATE"))
            {
                sql.Sql("START_DATE", " AND M.DELIVERY_DATE >= TO_DATE(@START_DATE,'YYYY-MM-DD') ", DbDataType.VarChar);
            }
            if (dicData.ContainsKey("END_DATE"))
            {
                // Comparing with < END_DATE + 1 makes the whole end day inclusive. A delivery
                // stamped late on the end day still counts, whereas <= on the bare date would stop
                // at its midnight.
                sql.Sql("END_DATE", " AND M.DELIVERY_DATE < TO_DATE(@END_DATE,'YYYY-MM-DD') + 1 ", DbDataType.VarChar);
            }
            sql.Sql(" GROUP BY A.PARENT_DLR_ID ");
            return sql.Query(dicData, null);
        }
        /// <summary>
        /// 非直营交车
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private DataTable GetNetNotDirectDLRDeliveryCount(IDictionary<string, string> dicData)
        {
            SqlQueryParser sql = new SqlQueryParser();
            // Sums deliveries per dealer, series and partner outlet type. Each delivery is linked
            // through its order (ORDSN and ORGID) to the partner company in S_ORGID, and types 1
            // and 2 are excluded. M.DLR_ID is aliased PARENT_DLR_ID so the report can filter this
            // table and the direct one by the same column name.
            sql.Sql(@"SELECT M.DLR_ID AS PARENT_DLR_ID, /*专营店ID*/
                                C.CAR_SERIES_CODE, /*车系编码*/
                                B.PACT_COMP_TYPE, /*网点类型*/
                                SUM(M.DELIVERY_QTY) AS ORDERCOUNT /*交车数量*/
                           FROM V_VE_BU_DELIVER_FEAT_REPORT M,
                                T_VE_BU_UNCTM_ORDER         A,
                                T_VE_DB_PACT_COMPANY        B,
                                V_VE_BASE_CARTYPECONFIG_MV  C
                            WHERE M.ORDER_CODE = A.ORDSN
                            AND M.DLR_ID = A.ORGID
                            AND A.S_ORGID = B.PACT_COMPANY_ID
                            AND M.CAR_CONFIG_ID = C.CAR_CONFIG_ID
                            AND B.PACT_COMP_TYPE NOT IN ('1', '2')  ");
              if(dicData.ContainsKey("CAR_BRAND_CODE")){
               sql.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.VarChar);
                }
            if (dicData.ContainsKey("DLR_ID_LIST"))
            {
                // The scope here is on the delivering dealer itself, which is also the grouping
                // key.
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "M.DLR_ID", 300));
            }
            else
            {
                IDictionary<string, string> reqDetail = new Dictionary<string, string>();
                reqDetail["USER_ID"] = dicData["USER_ID"];
                DCommonRule dCommonRule = new DCommonRule();
                string dlrinfo = dCommonRule.QueryUserDealer(reqDetail);

                sql.Sql(StringHelper.GetQueryConditionUseOr(dlrinfo, "M.DLR_ID", 600));
            }
            if (dicData.ContainsKey("START_DATE"))
            {
                sql.Sql("START_DATE", " AND M.DELIVERY_DATE >= TO_DATE(@START_DATE,'YYYY-MM-DD') ", DbDataType.VarChar);
            }
            if (dicData.ContainsKey("END_DATE"))
            {
                sql.Sql("END_DATE", " AND M.DELIVERY_DATE < TO_DATE(@END_DATE,'YYYY-MM-DD') + 1 ", DbDataType.VarChar);
            }
            // PACT_COMP_TYPE stays a code, so the report matches these rows by network code,
            // unlike the outlet counts, which match by name.
            sql.Sql(@" GROUP BY M.DLR_ID,
                                   C.CAR_SERIES_CODE,
                                   B.PACT_COMP_TYPE ");
            return sql.Query(dicData, null);
        }
        /// <summary>
        /// 直营交车数
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private DataTable GetNetDirectDLRDeliveryCount(IDictionary<string, string> dicData)
        {
            SqlQueryParser sql = new SqlQueryParser();
            // Sums deliveries of sale orders whose SEC_DLR_ID is a sub-dealer of COMP_TYPE 'D',
            // crediting them to that sub-dealer's parent. PACT_COMP_TYPE is fixed to '2' to line
            // up with network code 2.
            sql.Sql(@"SELECT A.PARENT_DLR_ID, /*专营店ID*/
                                B.CAR_SERIES_CODE, /*车系编码*/
                                '2' AS PACT_COMP_TYPE,  /*网点类型*/
                                SUM(M.DELIVERY_QTY) AS ORDERCOUNT /*交车数量*/
                           FROM V_VE_BU_DELIVER_FEAT_REPORT M,
                                T_VE_BU_SALE_ORDER          W,
                                T_MDM_ORG_DLR               A,
                                V_VE_BASE_CARTYPECONFIG_MV  B
                            WHERE M.ORDER_CODE = W.SALE_ORDER_CODE
                            AND W.SEC_DLR_ID = A.DLR_ID
                            AND M.CAR_CONFIG_ID = B.CAR_CONFIG_ID
                            AND A.DLR_ID <> A.PARENT_DLR_ID
                            AND A.COMP_TYPE = 'D' ");
              if(dicData.ContainsKey("CAR_BRAND_CODE")){
               sql.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.VarChar);
                }
            if (dicData.ContainsKey("DLR_ID_LIST"))
            {
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "A.PARENT_DLR_ID", 300));
            }
            else
            {
                IDictionary<string, string> reqDetail = new Dictionary<string, string>();
                reqDetail["USER_ID"] = dicData["USER_ID"];
                DCommonRule dCommonRule = new DCommonRule();
                string dlrinfo = dCommonRule.QueryUserDealer(reqDetail);

                sql.Sql(StringHelper.GetQueryConditionUseOr(dlrinfo, "A.PARENT_DLR_ID", 600));
            }
            if (dicData.ContainsKey("START_DATE"))
            {
                sql.Sql("START_DATE", " AND M.DELIVERY_DATE >= TO_DATE(@START_DATE,'YYYY-MM-DD') ", DbDataType.VarChar);
            }
            if (dicData.ContainsKey("END_DATE"))
            {
                sql.Sql("END_DATE", " AND M.DELIVERY_DATE < TO_DATE(@END_DATE,'YYYY-MM-DD') + 1 ", DbDataType.VarChar);
            }
            // One row per parent and series, so the report's lookup finds at most one match.
            sql.Sql(@" GROUP BY A.PARENT_DLR_ID, 
                                B.CAR_SERIES_CODE ");
            return sql.Query(dicData, null);
        }

        #endregion


        #region 数据组织

        /// <summary>
        ///  查询网络业绩统计表 报表
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryNetAchievementStatistics(IDictionary<string, string> dicData)
        {
            #region 数据读取

            // Columns are added by name only, and DataColumnCollection.Add(string) creates string
            // columns. Every number written into this table is therefore stored as text, and the
            // sums below parse it back with Convert.ToInt32.
            DataTable dtNetAchievementStatistics = new DataTable();
            // All eight queries run before any layout work, each with the same dicData.
            DataTable dtDLRInfo = GetDLRInfo(dicData);
            DataTable dtNetNotDirectDLRCount = GetNetNotDirectDLRCount(dicData);
            DataTable dtNetDirectDLRCount = GetNetDirectDLRCount(dicData);
            DataTable dtSeriesInfo = GetSeriesInfo(dicData);
            DataTable dtNetType = GetNetType(dicData);
            DataTable dtDeliveryCount = GetDeliveryCount(dicData);
            DataTable dtNetNotDirectDLRDeliveryCount = GetNetNotDirectDLRDeliveryCount(dicData);
            DataTable dtNetDirectDLRDeliveryCount = GetNetDirectDLRDeliveryCount(dicData);

            #endregion

            #region 表头列组织

            //表格列数
            int iCOLUMNS = 8 + (dtNetType.Rows.Count + 1) + (dtNetType.Rows.Count * (dtSeriesInfo.Rows.Count + 1) + 1) + 1 + (dtNetType.Rows.Count + 1);
            //添加列
            for (int i = 0; i < iCOLUMNS; i++)
            {
                // Let n be the number of network types and s the number of series. The width is 8
                // dealer columns, then n counts plus a subtotal, then n blocks of s series plus a
                // subtotal each, then one second-network total, one dealer total, and finally n
                // rates plus an overall rate. For n=3 and s=2 that is 8+4+10+1+4 = 27 columns,
                // named COLUMN1 to COLUMN27.
                dtNetAchievementStatistics.Columns.Add("COLUMN" + (i + 1));
            }
            // dicData must hold START_DATE and END_DATE as parseable dates here, even though the
            // queries treat them as optional. Only their month and day appear in the header titles
            // below.
            DateTime dtS = Convert.ToDateTime(dicData["START_DATE"].ToString().Trim());
            DateTime dtE = Convert.ToDateTime(dicData["END_DATE"].ToString().Trim());
            //表头第一行
            DataRow dr = dtNetAchievementStatistics.NewRow();
            // Rows 0 and 1 form a two-level header: row 0 holds group titles and row 1 holds
            // subtitles. The first eight labels appear in both rows because these columns have no
            // second level.
            dr[0] = "序号";
            dr[1] = "地区";
            dr[2] = "大区";
            dr[3] = "小区";
            dr[4] = "省份";
            dr[5] = "城市";
            dr[6] = "专营店";
            dr[7] = "专营店ID";
            dtNetAchievementStatistics.Rows.Add(dr);
            //表头第二行
            dr = dtNetAchievementStatistics.NewRow();
            dr[0] = "序号";
            dr[1] = "地区";
            dr[2] = "大区";
            dr[3] = "小区";
            dr[4] = "省份";
            dr[5] = "城市";
            dr[6] = "专营店";
            dr[7] = "专营店ID";
            dtNetAchievementStatistics.Rows.Add(dr);
            //专营店展示
            for (int i = 0; i < dtDLRInfo.Rows.Count; i++)
            {
                dr = dtNetAchievementStatistics.NewRow();
                // Column 0 gets a 1-based running number, and the seven dealer columns fill
                // positions 1 to 7 in query order.
                dr[0] = i + 1;
                for (int j = 0; j < dtDLRInfo.Columns.Count; j++)
                {
                    dr[j + 1] = dtDLRInfo.Rows[i][j].ToString().Trim();
                }
                // Dealer rows start at index 2, so dealer j of dtDLRInfo is table row j+2 in every
                // loop below. The header rows must be added first for this to hold.
                dtNetAchievementStatistics.Rows.Add(dr);
            }

            //二级网点数量
            for (int i = 0; i < dtNetType.Rows.Count; i++)
            {
                // Count columns 8 to 8+n-1 follow dtNetType order. Code 2 reads the direct
                // sub-dealer count by parent; any other code reads the partner count matched on
                // dealer and network type name.
                string strNetType = dtNetType.Rows[i]["LOOKUP_VALUE_CODE"].ToString().Trim();
                // Every count column gets the same group title in row 0, built from the start and
                // end month and day.
                dtNetAchievementStatistics.Rows[0][8 + i] = "二级网点数量(" + dtS.Month + "月" + dtS.Day + "日—" + dtE.Month + "月" + dtE.Day + "日)";
                dtNetAchievementStatistics.Rows[1][8 + i] = dtNetType.Rows[i]["LOOKUP_VALUE_NAME"];
                for (int j = 0; j < dtDLRInfo.Rows.Count; j++)
                {
                    string strDLR = dtDLRInfo.Rows[j]["DLR_ID"].ToString().Trim();
                    DataRow[] drs = null;
                    //如果是直营二网统计直营二网的个数
                    if (strNetType == "2")
                    {
                        drs = dtNetDirectDLRCount.Select(" PARENT_DLR = '" + strDLR + "' ");
                    }
                    else
                    {
                        drs = dtNetNotDirectDLRCount.Select(" PARENT_DLR = '" + strDLR + "' AND NET_TYPE = '" + dtNetType.Rows[i]["LOOKUP_VALUE_NAME"].ToString().Trim() + "'");
                    }
                    // With no match the cell stays DBNull, which the summing loops skip.
                    if (drs != null && drs.Length > 0)
                    {
                        dtNetAchievementStatistics.Rows[j + 2][8 + i] = drs[0]["DLR_COUNT"].ToString().Trim();
                    }
                }
            }
            //小计
            dtNetAchievementStatistics.Rows[0][8 + dtNetType.Rows.Count] = "二级网点数量(" + dtS.Month + "月" + dtS.Day + "日—" + dtE.Month + "月" + dtE.Day + "日)";
            // The subtotal sits at column 8+n, directly after the last count column (column 11
            // when n=3).
            dtNetAchievementStatistics.Rows[1][8 + dtNetType.Rows.Count] = "小计";
            for (int i = 0; i < dtDLRInfo.Rows.Count; i++)
            {
                int iCONT = 0;
                for (int j = 0; j < dtNetType.Rows.Count; j++)
                {
                    // Unfilled cells hold DBNull, whose ToString is empty, so this test skips
                    // them; filled cells hold integers stored as text.
                    if (dtNetAchievementStatistics.Rows[i + 2][8 + j] != null && dtNetAchievementStatistics.Rows[i + 2][8 + j].ToString().Trim() != "")
                    {
                        iCONT += Convert.ToInt32(dtNetAchievementStatistics.Rows[i + 2][8 + j].ToString().Trim());
                    }
                }
                // The subtotal is written even when it is 0, so it is never empty.
                dtNetAchievementStatistics.Rows[i + 2][8 + dtNetType.Rows.Count] = iCONT;
            }

            //网络交车数量展示
            for (int i = 0; i < dtNetType.Rows.Count; i++)
            {
                string strNetTypeName = dtNetType.Rows[i]["LOOKUP_VALUE_NAME"].ToString().Trim();
                string strNetType = dtNetType.Rows[i]["LOOKUP_VALUE_CODE"].ToString().Trim();
                // Block i starts after the count columns and their subtotal. With n=3 and s=2,
                // block 0 starts at 12, block 1 at 15 and block 2 at 18.
                int iCOL = 8 + (dtNetType.Rows.Count + 1) + i * (dtSeriesInfo.Rows.Count + 1);

                for (int j = 0; j < dtSeriesInfo.Rows.Count; j++)
                {
                    string strSeriers = dtSeriesInfo.Rows[j]["CAR_SERIES_CODE"].ToString().Trim();

                    // Row 0 repeats the network name over each series column of the block, and row
                    // 1 names the series code.
                    dtNetAchievementStatistics.Rows[0][iCOL + j] = strNetTypeName;
                    dtNetAchievementStatistics.Rows[1][iCOL + j] = strSeriers;

                    for (int z = 0; z < dtDLRInfo.Rows.Count; z++)
                    {
                        string strDLR = dtDLRInfo.Rows[z]["DLR_ID"].ToString().Trim();
                        DataRow[] drs = null;

                        // Direct deliveries match by parent dealer and series. Non-direct ones
                        // also match PACT_COMP_TYPE against the network code, because that query
                        // keeps the code rather than the name.
                        if (strNetType == "2")
                        {
                            drs = dtNetDirectDLRDeliveryCount.Select(" PARENT_DLR_ID = '" + strDLR + "' AND CAR_SERIES_CODE ='" + strSeriers + "' ");
                        }
                        else
                        {
                            drs = dtNetNotDirectDLRDeliveryCount.Select(" PARENT_DLR_ID = '" + strDLR + "' AND CAR_SERIES_CODE ='" + strSeriers + "' AND PACT_COMP_TYPE ='" + strNetType + "'");
                        }
                        if (drs != null && drs.Length > 0)
                        {
                            dtNetAchievementStatistics.Rows[z + 2][iCOL + j] = drs[0]["ORDERCOUNT"].ToString().Trim();
                        }
                    }
                }
                // The block subtotal sits right after the block's last series column, at iCOL+s;
                // for block 0 with n=3 and s=2 that is column 14.
                dtNetAchievementStatistics.Rows[0][iCOL + dtSeriesInfo.Rows.Count] = strNetTypeName;
                dtNetAchievementStatistics.Rows[1][iCOL + dtSeriesInfo.Rows.Count] = "小计";
                for (int j = 0; j < dtDLRInfo.Rows.Count; j++)
                {
                    int iCONT = 0;
                    for (int z = 0; z < dtSeriesInfo.Rows.Count; z++)
                    {
                        if (dtNetAchievementStatistics.Rows[j + 2][iCOL + z] != null && dtNetAchievementStatistics.Rows[j + 2][iCOL + z].ToString().Trim() != "")
                        {
                            iCONT += Convert.ToInt32(dtNetAchievementStatistics.Rows[j + 2][iCOL + z].ToString().Trim());
                        }
                    }
                    // It is written as a number even when 0, so each block subtotal is always
                    // filled.
                    dtNetAchievementStatistics.Rows[j + 2][iCOL + dtSeriesInfo.Rows.Count] = iCONT;
                }
            }
            //二网总计
            dtNetAchievementStatistics.Rows[0][8 + (dtNetType.Rows.Count + 1) + dtNetType.Rows.Count * (dtSeriesInfo.Rows.Count + 1)] = "二网合计";
            // The second-network total follows the last block at 8+(n+1)+n(s+1), which is column
            // 21 for n=3 and s=2.
            dtNetAchievementStatistics.Rows[1][8 + (dtNetType.Rows.Count + 1) + dtNetType.Rows.Count * (dtSeriesInfo.Rows.Count + 1)] = "二网合计";
            for (int j = 0; j < dtDLRInfo.Rows.Count; j++)
            {
                int iCONT = 0;
                for (int z = 0; z < dtNetType.Rows.Count; z++)
                {
                    // iCOL is the subtotal column of block z, so this total adds the n block
                    // subtotals rather than every series cell.
                    int iCOL = 8 + (dtNetType.Rows.Count + 1) + z * (dtSeriesInfo.Rows.Count + 1) + dtSeriesInfo.Rows.Count;
                    if (dtNetAchievementStatistics.Rows[j + 2][iCOL] != null && dtNetAchievementStatistics.Rows[j + 2][iCOL].ToString().Trim() != "")
                    {
                        iCONT += Convert.ToInt32(dtNetAchievementStatistics.Rows[j + 2][iCOL].ToString().Trim());
                    }
                }
                dtNetAchievementStatistics.Rows[j + 2][8 + (dtNetType.Rows.Count + 1) + dtNetType.Rows.Count * (dtSeriesInfo.Rows.Count + 1)] = iCONT;
            }

            //专营店总交车数量
            dtNetAchievementStatistics.Rows[0][8 + (dtNetType.Rows.Count + 1) + dtNetType.Rows.Count * (dtSeriesInfo.Rows.Count + 1) + 1] = "专营店总交车数";
            // The next column (22 in the example) holds the dealer total taken straight from
            // dtDeliveryCount. It sums deliveries of every dealer whose parent is this dealer, not
            // only those counted in the blocks.
            dtNetAchievementStatistics.Rows[1][8 + (dtNetType.Rows.Count + 1) + dtNetType.Rows.Count * (dtSeriesInfo.Rows.Count + 1) + 1] = "专营店总交车数";
            for (int j = 0; j < dtDLRInfo.Rows.Count; j++)
            {
                string strDLR = dtDLRInfo.Rows[j]["DLR_ID"].ToString().Trim();
                DataRow[] drs = dtDeliveryCount.Select(" DLR_ID = '" + strDLR + "'");
                int iCONT = 0;
                if (drs != null && drs.Length > 0)
                {
                    // A dealer without a delivery row gets 0, so this column is never empty when
                    // the rates read it.
                    iCONT += Convert.ToInt32(drs[0]["ORDERCOUNT"]);
                }
                dtNetAchievementStatistics.Rows[j + 2][8 + (dtNetType.Rows.Count + 1) + dtNetType.Rows.Count * (dtSeriesInfo.Rows.Count + 1) + 1] = iCONT;
            }

            //合计行
            int iCOL1 = 8 + (dtNetType.Rows.Count + 1) + (dtNetType.Rows.Count * (dtSeriesInfo.Rows.Count + 1) + 1) + 1;
            // The total row sums every numeric column from 8 up to the first rate column. That
            // boundary is 23 in the example, so the rate columns are left out.
            dr = dtNetAchievementStatistics.NewRow();
            // The dealer ID column at position 7 stays empty in the total row.
            dr[0] = "合计"; dr[1] = "合计"; dr[2] = "合计"; dr[3] = "合计"; dr[4] = "合计"; dr[5] = "合计"; dr[6] = "合计";
            for (int i = 8; i < iCOL1; i++)
            {
                int iCONT = 0;
                // The sum runs from row 2 over the rows present now. The total row is added only
                // after this loop, so it is not counted into itself.
                for (int j = 2; j < dtNetAchievementStatistics.Rows.Count; j++)
                {
                    if (dtNetAchievementStatistics.Rows[j][i] != null && dtNetAchievementStatistics.Rows[j][i].ToString().Trim() != "")
                    {
                        iCONT += Convert.ToInt32(dtNetAchievementStatistics.Rows[j][i].ToString().Trim());
                    }
                }
                dr[i] = iCONT;
            }
            // The total row lands at index dealerCount+2, which the rate loops reach by running
            // one row past the last dealer.
            dtNetAchievementStatistics.Rows.Add(dr);
            //交车贡献率
            for (int i = 0; i < dtNetType.Rows.Count; i++)
            {
                // This is the first rate column again: iCOL-1 is the dealer total, and network i's
                // block subtotal sits at 8+(n+1)+(i+1)(s+1)-1.
                int iCOL = 8 + (dtNetType.Rows.Count + 1) + (dtNetType.Rows.Count * (dtSeriesInfo.Rows.Count + 1) + 1) + 1;
                dtNetAchievementStatistics.Rows[0][iCOL + i] = "二级网点交车贡献率(" + dtS.Month + "月" + dtS.Day + "日—" + dtE.Month + "月" + dtE.Day + "日)";
                dtNetAchievementStatistics.Rows[1][iCOL + i] = dtNetType.Rows[i]["LOOKUP_VALUE_NAME"].ToString().Trim();
                // The bound dealerCount+1 makes the loop include the total row, giving an overall
                // rate per network type.
                for (int j = 0; j < dtDLRInfo.Rows.Count + 1; j++)
                {
                    int TOTALNUM = 0, COUNT = 0;
                    if (dtNetAchievementStatistics.Rows[j + 2][iCOL - 1] != null && dtNetAchievementStatistics.Rows[j + 2][iCOL - 1].ToString().Trim() != "")
                    {
                        TOTALNUM = Convert.ToInt32(dtNetAchievementStatistics.Rows[j + 2][iCOL - 1].ToString().Trim());
                    }
                    if (dtNetAchievementStatistics.Rows[j + 2][8 + (dtNetType.Rows.Count + 1) + (i + 1) * (dtSeriesInfo.Rows.Count + 1) - 1] != null && dtNetAchievementStatistics.Rows[j + 2][8 + (dtNetType.Rows.Count + 1) + (i + 1) * (dtSeriesInfo.Rows.Count + 1) - 1].ToString().Trim() != "")
                    {
                        COUNT = Convert.ToInt32(dtNetAchievementStatistics.Rows[j + 2][8 + (dtNetType.Rows.Count + 1) + (i + 1) * (dtSeriesInfo.Rows.Count + 1) - 1].ToString().Trim());
                    }
                    // A zero total leaves the cell empty instead of dividing by zero, which in
                    // double arithmetic would give NaN or infinity.
                    if (TOTALNUM != 0)
                    {
                        // The ratio is rounded to four decimals before scaling, which gives at
                        // most two percent decimals. For example, COUNT 1 and TOTALNUM 4 give
                        // 0.25, which becomes "25%".
                        dtNetAchievementStatistics.Rows[j + 2][iCOL + i] = Math.Round((COUNT * 1.00 / TOTALNUM), 4) * 100 + "%";
                    }
                }
            }
            // The last column is the overall rate: the second-network total at iCOL-2 divided by
            // the dealer total at iCOL-1, for each dealer and for the total row.
            dtNetAchievementStatistics.Rows[0][dtNetAchievementStatistics.Columns.Count - 1] = "二级网点交车贡献率(" + dtS.Month + "月" + dtS.Day + "日—" + dtE.Month + "月" + dtE.Day + "日)";
            dtNetAchievementStatistics.Rows[1][dtNetAchievementStatistics.Columns.Count - 1] = "合计";
            for (int i = 0; i < dtDLRInfo.Rows.Count + 1; i++)
            {
                int TOTALNUM = 0, COUNT = 0;
                int iCOL = 8 + (dtNetType.Rows.Count + 1) + (dtNetType.Rows.Count * (dtSeriesInfo.Rows.Count + 1) + 1) + 1;
                if (dtNetAchievementStatistics.Rows[i + 2][iCOL - 1] != null && dtNetAchievementStatistics.Rows[i + 2][iCOL - 1].ToString().Trim() != "")
                {
                    TOTALNUM = Convert.ToInt32(dtNetAchievementStatistics.Rows[i + 2][iCOL - 1].ToString().Trim());
                }
                if (dtNetAchievementStatistics.Rows[i + 2][iCOL - 2] != null && dtNetAchievementStatistics.Rows[i + 2][iCOL - 2].ToString().Trim() != "")
                {
                    COUNT = Convert.ToInt32(dtNetAchievementStatistics.Rows[i + 2][iCOL - 2].ToString().Trim());
                }
                if (TOTALNUM != 0)
                {
                    // As above, rows whose total is zero keep an empty cell.
                    dtNetAchievementStatistics.Rows[i + 2][dtNetAchievementStatistics.Columns.Count - 1] = Math.Round((COUNT * 1.00 / TOTALNUM), 4) * 100 + "%";
                }
            }
            #endregion
            // The result has two header rows, one row per dealer and a final total row, with all
            // values held as text.
            return dtNetAchievementStatistics;
        }


        #endregion
    }
}
