/*
 * Builds and runs four Oracle report queries that count enabled purchase-order detail rows,
 * grouped by the dealer's region hierarchy, purchase-order type and car configuration. Each public
 * method follows the same fixed order of calls: a new SqlQueryParser gets a SELECT whose WHERE
 * clause is already open, then Enable_QueryCondition, one of the two IN_ builders,
 * DateRange_QueryCondition, and finally the shared GROUP BY and ORDER BY text before Query runs
 * it. The methods differ only in their fixed WHERE predicates and in the HEADER text and
 * HEADER_ORDER number stamped on every row (1, 2, 4 and 5). All filter values come from the one
 * dicParam dictionary, and the same dictionary is handed to Query.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using EVRILIO.Tools;
using System.Data;
using System.Linq;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// Holds no fields, so every call builds its own parser and instances carry no state between
    /// queries.
    /// </summary>
    public class DDlrPurDistributeStat
    {       
        /// <summary>
        /// 查询重点监控分销分成本统计--采购单总数
        /// </summary>
        public DataTable QueryPurOrderTotal(IDictionary<string, string> dicParam)
        {
            // A fresh parser per call keeps SQL text from one report out of the next; every later
            // Sql call in this method appends to this one.
            SqlQueryParser parser = new SqlQueryParser();

            // The base text must end inside an open WHERE with at least one predicate (A.IS_ENABLE
            // = '1'), because every condition appended afterwards starts with AND.
            // COUNT(DR.PUR_ORDER_D_ID) counts enabled detail rows per group, since the INNER JOIN
            // drops orders with no enabled detail.
            parser.Sql(@"/*  按照专营店显示 */   
                          /*  按18位码显示  统计采购单总数*/        
                          /*值列表 品牌*/
                        SELECT VD.AREA_NAME, /*地区*/
                               VD.BIG_AREA_NAME, /*大区*/
                               VD.SMALL_AREA_NAME, /*小区*/
                               VD.PROVINCE_NAME, /*省份*/
                                    VD.CITY_NAME,/*城市*/
                                    VD.DLR_SHORT_NAME, /*专营店名称*/
 
                                  VD.ZONE_ORDER_NO,/*地区排列顺序*/
                                 VD.BIG_AREA_ORDER_NO,/*大区排列顺序*/
                                 VD.SMALL_AREA_ORDER_NO,/*小区排列顺序*/
                                 VD.PROVINCE_ORDER_NO,/*省份排列顺序*/
                                 VD.CITY_ORDER_NO, /*城市排列顺序*/
                                 VD.DLR_ORDER_NO, /*专营店排列顺序*/
                               A.PURCHASE_ORDER_TYPE_ID, /*采购单类型 ID*/
                               F_DB_GETLOOKVALUE('VE0004', A.PURCHASE_ORDER_TYPE_ID, '') AS PURCHASE_ORDER_TYPE_NAME, /*采购单类型 名称 */
                               C.CAR_SERIES_CNCODE, /*车系中文/编码*/
                               C.BASE_CAR_SERIES_CNCODE, /*基准车系中文/编码*/
                               C.SMALL_CAR_TYPE_CN, /*车型小类编码*/
                               C.CAR_CONFIG_CODE, /*18位码*/
                               '采购单总数' AS HEADER,
                               COUNT(DR.PUR_ORDER_D_ID) AS CNT,
                                1 AS HEADER_ORDER
                          FROM T_VE_BU_PUR_ORDER A
                         INNER JOIN T_VE_BU_PUR_ORDER_D DR ON A.PUR_ORDER_ID = DR.PUR_ORDER_ID
                                                         AND DR.IS_ENABLE = '1'
                          LEFT JOIN V_VE_BASE_CARTYPECONFIG C ON DR.CAR_CONFIG_ID = C.CAR_CONFIG_ID
                          LEFT JOIN V_CYVATRA_DLR_ORG_VE VD ON A.DLR_ID = VD.DLR_ID
                         WHERE A.IS_ENABLE = '1'
 
                        ");

            // Conditions have to be appended after the base WHERE and before the GROUP BY text
            // below; appending them later would put AND clauses after GROUP BY and break the
            // statement.
            Enable_QueryCondition(dicParam, parser);

            // Uses the variant that honours PUR_STATUSS, so a caller can narrow the total by
            // detail status here.
            IN_QueryCondition(dicParam, parser);

            // The field name here also decides which dictionary keys are read: "A.CONFIR_DATE"
            // makes the method look for CONFIR_DATE_BEGIN and CONFIR_DATE_END.
            DateRange_QueryCondition(dicParam, parser, "A.CONFIR_DATE");


            // Every non-aggregated SELECT column except the lookup-derived type name and the
            // constant HEADER columns is listed here. A column added to the SELECT needs a
            // matching entry in this list, or Oracle rejects the query. The ORDER BY names are
            // unqualified, so they resolve to the selected view columns.
            parser.Sql(@" 
                        /*开始日期和结束日期需要重新确认，新旧交易数据文档上 对于这个日期的对比关系比较含糊*/
                         GROUP BY VD.AREA_NAME, /*地区*/
                                    VD.BIG_AREA_NAME, /*大区*/
                                    VD.SMALL_AREA_NAME, /*小区*/
                                    VD.PROVINCE_NAME, /*省份*/
                                    VD.CITY_NAME,/*城市*/
                                    VD.DLR_SHORT_NAME, /*专营店名称*/
 
                                  VD.ZONE_ORDER_NO,/*地区排列顺序*/
                                 VD.BIG_AREA_ORDER_NO,/*大区排列顺序*/
                                 VD.SMALL_AREA_ORDER_NO,/*小区排列顺序*/
                                 VD.PROVINCE_ORDER_NO,/*省份排列顺序*/
                                 VD.CITY_ORDER_NO, /*城市排列顺序*/
                                 VD.DLR_ORDER_NO, /*专营店排列顺序*/
                                  A.PURCHASE_ORDER_TYPE_ID,
                                  C.CAR_SERIES_CNCODE, /*车系中文/编码*/
                                  C.BASE_CAR_SERIES_CNCODE, /*基准车系中文/编码*/
                                  C.SMALL_CAR_TYPE_CN, /*车型小类编码*/
                                  C.CAR_CONFIG_CODE /*18位码*/
                                  
                                    
                          ORDER BY  
                                       ZONE_ORDER_NO,/*地区排列顺序*/
                                       BIG_AREA_ORDER_NO,/*大区排列顺序*/
                                       SMALL_AREA_ORDER_NO,/*小区排列顺序*/
                                       PROVINCE_ORDER_NO,/*省份排列顺序*/
                                       CITY_ORDER_NO, /*城市排列顺序*/
                                       DLR_ORDER_NO /*专营店排列顺序*/
                        ");


            // Only the finished statement is run here; dicParam is passed along with it.
            DataTable dt = parser.Query(dicParam);
            return dt;

        }





        /// <summary>
        /// 查询重点监控分销分成本统计--采购单分配数
        /// </summary>
        public DataTable QueryPurOrderAssignTotal(IDictionary<string, string> dicParam)
        {
            // Counts the same detail rows as QueryPurOrderTotal, but only those that are already
            // assigned, and tags them with HEADER_ORDER 2.
            SqlQueryParser parser = new SqlQueryParser();

            // A detail is counted as assigned only if it has a VIN, an assignment date and a
            // status other than 'Z'. In SQL a NULL PUR_STATUS fails the != test, so such rows are
            // dropped as well. A.PURCHASE_ORDER_TYPE_ID appears in the column list twice.
            parser.Sql(@"/*  按照专营店显示 */   
                          /*按18位码显示  统计分配数*/       
                          /*值列表 品牌*/
                        SELECT VD.AREA_NAME, /*地区*/
                               VD.BIG_AREA_NAME, /*大区*/
                               VD.SMALL_AREA_NAME, /*小区*/
                               VD.PROVINCE_NAME, /*省份*/
                               VD.CITY_NAME,/*城市*/
                               VD.DLR_SHORT_NAME, /*专营店名称*/
 
                                  VD.ZONE_ORDER_NO,/*地区排列顺序*/
                                 VD.BIG_AREA_ORDER_NO,/*大区排列顺序*/
                                 VD.SMALL_AREA_ORDER_NO,/*小区排列顺序*/
                                 VD.PROVINCE_ORDER_NO,/*省份排列顺序*/
                                 VD.CITY_ORDER_NO, /*城市排列顺序*/
                                 VD.DLR_ORDER_NO, /*专营店排列顺序*/
                                  A.PURCHASE_ORDER_TYPE_ID,
                               A.PURCHASE_ORDER_TYPE_ID, /*采购单类型 ID*/
                               F_DB_GETLOOKVALUE('VE0004', A.PURCHASE_ORDER_TYPE_ID, '') AS PURCHASE_ORDER_TYPE_NAME, /*采购单类型 名称 */
                               C.CAR_SERIES_CNCODE, /*车系中文/编码*/
                               C.BASE_CAR_SERIES_CNCODE, /*基准车系中文/编码*/
                               C.SMALL_CAR_TYPE_CN, /*车型小类编码*/
                               C.CAR_CONFIG_CODE, /*18位码*/
                                '采购单分配数' AS HEADER,
                               COUNT(DR.PUR_ORDER_D_ID) AS CNT,
                                 2 AS HEADER_ORDER
                          FROM T_VE_BU_PUR_ORDER A
                         INNER JOIN T_VE_BU_PUR_ORDER_D DR ON A.PUR_ORDER_ID = DR.PUR_ORDER_ID
                                                         AND DR.IS_ENABLE = '1'
                          LEFT JOIN V_VE_BASE_CARTYPECONFIG C ON DR.CAR_CONFIG_ID = C.CAR_CONFIG_ID
                          LEFT JOIN V_CYVATRA_DLR_ORG_VE VD ON A.DLR_ID = VD.DLR_ID
                          
                         WHERE A.IS_ENABLE = '1'
                               AND DR.VIN IS NOT NULL
                               AND DR.ASSIGN_DATE IS NOT NULL
                               AND DR.PUR_STATUS != 'Z'
                        ");

            // The same Enable, IN and date sequence as the total query, so both counts are
            // filtered alike and differ only by the assignment predicates.
            Enable_QueryCondition(dicParam, parser);

            IN_QueryCondition(dicParam, parser);

            DateRange_QueryCondition(dicParam, parser, "A.CONFIR_DATE");


            // The grouping keys match QueryPurOrderTotal exactly, so rows from the two result sets
            // line up group for group.
            parser.Sql(@"/*开始日期和结束日期需要重新确认，新旧交易数据文档上 对于这个日期的对比关系比较含糊*/
                         GROUP BY VD.AREA_NAME, /*地区*/
                                  VD.BIG_AREA_NAME, /*大区*/
                                  VD.SMALL_AREA_NAME, /*小区*/
                                  VD.PROVINCE_NAME, /*省份*/
                                   VD.CITY_NAME,/*城市*/
                                  VD.DLR_SHORT_NAME, /*专营店名称*/
          
                                  VD.ZONE_ORDER_NO,/*地区排列顺序*/
                                 VD.BIG_AREA_ORDER_NO,/*大区排列顺序*/
                                 VD.SMALL_AREA_ORDER_NO,/*小区排列顺序*/
                                 VD.PROVINCE_ORDER_NO,/*省份排列顺序*/
                                 VD.CITY_ORDER_NO, /*城市排列顺序*/
                                 VD.DLR_ORDER_NO, /*专营店排列顺序*/
                                  A.PURCHASE_ORDER_TYPE_ID,
                                  C.CAR_SERIES_CNCODE, /*车系中文/编码*/
                                  C.BASE_CAR_SERIES_CNCODE, /*基准车系中文/编码*/
                                  C.SMALL_CAR_TYPE_CN, /*车型小类编码*/
                                  C.CAR_CONFIG_CODE /*18位码*/
                                    
                          ORDER BY  
                                       ZONE_ORDER_NO,/*地区排列顺序*/
                                       BIG_AREA_ORDER_NO,/*大区排列顺序*/
                                       SMALL_AREA_ORDER_NO,/*小区排列顺序*/
                                       PROVINCE_ORDER_NO,/*省份排列顺序*/
                                       CITY_ORDER_NO, /*城市排列顺序*/
                                       DLR_ORDER_NO /*专营店排列顺序*/
                        ");




            DataTable dt = parser.Query(dicParam);
            return dt;

        }




        /// <summary>
        /// 查询重点监控分销分成本统计--订单余量交车总数
        /// </summary>
        public DataTable QueryDingDanYuLiangTotal(IDictionary<string, string> dicParam)
        {
            // Counts details of purchase-order type '8' that are in status '910', tagged with
            // HEADER_ORDER 4.
            SqlQueryParser parser = new SqlQueryParser();

            // Type and status are fixed in this text. If a caller's PURCHASE_ORDER_TYPE_IDS omits
            // '8', the appended IN condition conflicts with the fixed type, and the result is
            // empty. The LEFT JOIN to R takes no part in any WHERE predicate or selected column.
            parser.Sql(@"   /*   专营店显示 */   
                          /*按18位码显示  订单余量交车总数*/        
                          /*值列表 品牌*/
                        SELECT VD.AREA_NAME, /*地区*/
                                  VD.BIG_AREA_NAME, /*大区*/
                                  VD.SMALL_AREA_NAME, /*小区*/
                                  VD.PROVINCE_NAME, /*省份*/
                                  VD.CITY_NAME,/*城市*/
                                  VD.DLR_SHORT_NAME, /*专营店名称*/
          
                                 VD.ZONE_ORDER_NO,/*地区排列顺序*/
                                 VD.BIG_AREA_ORDER_NO,/*大区排列顺序*/
                                 VD.SMALL_AREA_ORDER_NO,/*小区排列顺序*/
                                 VD.PROVINCE_ORDER_NO,/*省份排列顺序*/
                                 VD.CITY_ORDER_NO, /*城市排列顺序*/
                                 VD.DLR_ORDER_NO, /*专营店排列顺序*/

                               A.PURCHASE_ORDER_TYPE_ID, /*采购单类型 ID*/
                               F_DB_GETLOOKVALUE('VE0004', A.PURCHASE_ORDER_TYPE_ID, '') AS PURCHASE_ORDER_TYPE_NAME, /*采购单类型 名称 */
                               C.CAR_SERIES_CNCODE, /*车系中文/编码*/
                               C.BASE_CAR_SERIES_CNCODE, /*基准车系中文/编码*/
                               C.SMALL_CAR_TYPE_CN, /*车型小类编码*/
                               C.CAR_CONFIG_CODE, /*18位码*/
                               '订单余量转采购单交车数' AS HEADER,
                               COUNT(DR.PUR_ORDER_D_ID) AS CNT,
                                4 AS HEADER_ORDER
                          FROM T_VE_BU_PUR_ORDER A
                         INNER JOIN T_VE_BU_PUR_ORDER_D DR ON A.PUR_ORDER_ID = DR.PUR_ORDER_ID
                                                         AND DR.IS_ENABLE = '1'
                          LEFT JOIN V_VE_BASE_CARTYPECONFIG C ON DR.CAR_CONFIG_ID = C.CAR_CONFIG_ID
                          LEFT JOIN T_VE_DB_CAR_R R ON R.IS_ENABLE = '1'
                                                   AND A.DLR_ID = R.DLR_ID
                                                   AND DR.PUR_ORDER_D_ID = R.CHANGE_BILL_ID
                          LEFT JOIN V_CYVATRA_DLR_ORG_VE VD ON A.DLR_ID = VD.DLR_ID
                         WHERE A.IS_ENABLE = '1'
                           AND A.PURCHASE_ORDER_TYPE_ID = '8'
                           AND DR.PUR_STATUS = '910'
 
                        ");


            Enable_QueryCondition(dicParam, parser);

            // Uses the variant without the PUR_STATUSS filter because the status is already pinned
            // to '910' above.
            IN_QueryConditionWithoutPurStatus(dicParam, parser);

            DateRange_QueryCondition(dicParam, parser, "A.CONFIR_DATE");


            parser.Sql(@"/*开始日期和结束日期需要重新确认，新旧交易数据文档上 对于这个日期的对比关系比较含糊*/
                         GROUP BY VD.AREA_NAME, /*地区*/
                                  VD.BIG_AREA_NAME, /*大区*/
                                  VD.SMALL_AREA_NAME, /*小区*/
                                  VD.PROVINCE_NAME, /*省份*/
                                  VD.CITY_NAME,/*城市*/
                                  VD.DLR_SHORT_NAME, /*专营店名称*/
          
                                  VD.ZONE_ORDER_NO,/*地区排列顺序*/
                                 VD.BIG_AREA_ORDER_NO,/*大区排列顺序*/
                                 VD.SMALL_AREA_ORDER_NO,/*小区排列顺序*/
                                 VD.PROVINCE_ORDER_NO,/*省份排列顺序*/
                                 VD.CITY_ORDER_NO, /*城市排列顺序*/
                                 VD.DLR_ORDER_NO, /*专营店排列顺序*/
                                  A.PURCHASE_ORDER_TYPE_ID,
                                  C.CAR_SERIES_CNCODE, /*车系中文/编码*/
                                  C.BASE_CAR_SERIES_CNCODE, /*基准车系中文/编码*/
                                  C.SMALL_CAR_TYPE_CN, /*车型小类编码*/
                                  C.CAR_CONFIG_CODE /*18位码*/
                          
                          ORDER BY  
                                       ZONE_ORDER_NO,/*地区排列顺序*/
                                       BIG_AREA_ORDER_NO,/*大区排列顺序*/
                                       SMALL_AREA_ORDER_NO,/*小区排列顺序*/
                                       PROVINCE_ORDER_NO,/*省份排列顺序*/
                                       CITY_ORDER_NO, /*城市排列顺序*/
                                       DLR_ORDER_NO /*专营店排列顺序*/
                        ");




            // The result has the same column layout as the other three methods, so callers can
            // read the results with the same code.
            DataTable dt = parser.Query(dicParam);
            return dt;

        }




        /// <summary>
        /// 查询重点监控分销分成本统计--订单余量转采购单不匹配数
        /// </summary>
        public DataTable QueryDingDanYuLiangNotMatchTotal(IDictionary<string, string> dicParam)
        {
            // Runs the same statement as QueryDingDanYuLiangTotal, with the same joins, fixed type
            // and status, and the same filters. Only the HEADER text and HEADER_ORDER 5 differ.
            SqlQueryParser parser = new SqlQueryParser();

            // The leading comment block in this SQL text is copied from the delivery-count query;
            // the HEADER column is what marks these rows.
            parser.Sql(@"   /*   专营店显示 */   
                          /*按18位码显示  订单余量交车总数*/        
                          /*值列表 品牌*/
                        SELECT VD.AREA_NAME, /*地区*/
                               VD.BIG_AREA_NAME, /*大区*/
                               VD.SMALL_AREA_NAME, /*小区*/
                               VD.PROVINCE_NAME, /*省份*/
                                  VD.CITY_NAME,/*城市*/
                                  VD.DLR_SHORT_NAME, /*专营店名称*/
          
                                  VD.ZONE_ORDER_NO,/*地区排列顺序*/
                                 VD.BIG_AREA_ORDER_NO,/*大区排列顺序*/
                                 VD.SMALL_AREA_ORDER_NO,/*小区排列顺序*/
                                 VD.PROVINCE_ORDER_NO,/*省份排列顺序*/
                                 VD.CITY_ORDER_NO, /*城市排列顺序*/
                                 VD.DLR_ORDER_NO, /*专营店排列顺序*/
                               A.PURCHASE_ORDER_TYPE_ID, /*采购单类型 ID*/
                               F_DB_GETLOOKVALUE('VE0004', A.PURCHASE_ORDER_TYPE_ID, '') AS PURCHASE_ORDER_TYPE_NAME, /*采购单类型 名称 */
                               C.CAR_SERIES_CNCODE, /*车系中文/编码*/
                               C.BASE_CAR_SERIES_CNCODE, /*基准车系中文/编码*/
                               C.SMALL_CAR_TYPE_CN, /*车型小类编码*/
                               C.CAR_CONFIG_CODE, /*18位码*/
                               '订单余量转采购单不匹配数' AS HEADER,
                               COUNT(DR.PUR_ORDER_D_ID) AS CNT,
                               5 AS HEADER_ORDER
                          FROM T_VE_BU_PUR_ORDER A
                         INNER JOIN T_VE_BU_PUR_ORDER_D DR ON A.PUR_ORDER_ID = DR.PUR_ORDER_ID
                                                         AND DR.IS_ENABLE = '1'
                          LEFT JOIN V_VE_BASE_CARTYPECONFIG C ON DR.CAR_CONFIG_ID = C.CAR_CONFIG_ID
                          LEFT JOIN T_VE_DB_CAR_R R ON R.IS_ENABLE = '1'
                                                   AND A.DLR_ID = R.DLR_ID
                                                   AND DR.PUR_ORDER_D_ID = R.CHANGE_BILL_ID
                          LEFT JOIN V_CYVATRA_DLR_ORG_VE VD ON A.DLR_ID = VD.DLR_ID
                         WHERE A.IS_ENABLE = '1'
                           AND A.PURCHASE_ORDER_TYPE_ID = '8'
                           AND DR.PUR_STATUS = '910'
 
                         
                        ");


            Enable_QueryCondition(dicParam, parser);

            // Like the previous method, ignores PUR_STATUSS because the status is fixed to '910'
            // in the base text.
            IN_QueryConditionWithoutPurStatus(dicParam, parser);

            DateRange_QueryCondition(dicParam, parser, "A.CONFIR_DATE");


            parser.Sql(@"/*开始日期和结束日期需要重新确认，新旧交易数据文档上 对于这个日期的对比关系比较含糊*/
                         GROUP BY VD.AREA_NAME, /*地区*/
                                  VD.BIG_AREA_NAME, /*大区*/
                                  VD.SMALL_AREA_NAME, /*小区*/
                                  VD.PROVINCE_NAME, /*省份*/
                                  VD.CITY_NAME,/*城市*/
                                  VD.DLR_SHORT_NAME, /*专营店名称*/
          
                                  VD.ZONE_ORDER_NO,/*地区排列顺序*/
                                 VD.BIG_AREA_ORDER_NO,/*大区排列顺序*/
                                 VD.SMALL_AREA_ORDER_NO,/*小区排列顺序*/
                                 VD.PROVINCE_ORDER_NO,/*省份排列顺序*/
                                 VD.CITY_ORDER_NO, /*城市排列顺序*/
                                 VD.DLR_ORDER_NO, /*专营店排列顺序*/
                                  A.PURCHASE_ORDER_TYPE_ID,
                                  C.CAR_SERIES_CNCODE, /*车系中文/编码*/
                                  C.BASE_CAR_SERIES_CNCODE, /*基准车系中文/编码*/
                                  C.SMALL_CAR_TYPE_CN, /*车型小类编码*/
                                  C.CAR_CONFIG_CODE /*18位码*/
                          
                          ORDER BY  
                                       ZONE_ORDER_NO,/*地区排列顺序*/
                                       BIG_AREA_ORDER_NO,/*大区排列顺序*/
                                       SMALL_AREA_ORDER_NO,/*小区排列顺序*/
                                       PROVINCE_ORDER_NO,/*省份排列顺序*/
                                       CITY_ORDER_NO, /*城市排列顺序*/
                                       DLR_ORDER_NO /*专营店排列顺序*/
                        ");




            DataTable dt = parser.Query(dicParam);
            return dt;

        }


        #region 查询公用部分

        /// <summary>
        /// Appends one AND condition per optional list parameter; a key that is missing or maps to
        /// an empty string adds nothing. The dealer filter is added in every case: explicit DLR_IDS
        /// if given, otherwise the dealers returned for the current user.
        /// </summary>
        private void IN_QueryCondition(IDictionary<string, string> dicParam, SqlQueryParser parser)
        {

            //采购单类型 
            if (dicParam.ContainsKey("PURCHASE_ORDER_TYPE_IDS") && !string.IsNullOrEmpty(dicParam["PURCHASE_ORDER_TYPE_IDS"].ToString()))
            {
                // Comma-separated type ids become a quoted IN list, for example "1,8" becomes
                // IN('1','8').
                parser.Sql("    AND A.PURCHASE_ORDER_TYPE_ID  IN(" + ToSqlInList(dicParam["PURCHASE_ORDER_TYPE_IDS"].ToString()) + ")");
            }

            //采购单状态 
            if (dicParam.ContainsKey("PUR_STATUSS") && !string.IsNullOrEmpty(dicParam["PUR_STATUSS"].ToString()))
            {
                // Only this builder reads PUR_STATUSS; the Without variant leaves it out on
                // purpose for queries whose status is fixed.
                parser.Sql("    AND dr.PUR_STATUS  IN(" + ToSqlInList(dicParam["PUR_STATUSS"].ToString()) + ")");
            }

            //品牌选择
            if (dicParam.ContainsKey("CAR_BRAND_CODES") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODES"].ToString()))
            {
                parser.Sql("    AND DR.CAR_BRAND_CODE  IN(" + ToSqlInList(dicParam["CAR_BRAND_CODES"].ToString()) + ")");
            }

            //车型18位码
            if (dicParam.ContainsKey("CAR_CONFIG_IDS") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_IDS"].ToString()))
            {
                // Configuration ids and dealer ids go through StringHelper.GetQueryConditionUseOr
                // with a limit argument of 600, not through ToSqlInList.
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_IDS"], "DR.CAR_CONFIG_ID", 600));
            }
            //外饰颜色           
            if (dicParam.ContainsKey("CAR_COLOR_IDS") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_IDS"].ToString()))
            {
                parser.Sql("    AND DR.CAR_COLOR_ID  IN(" + ToSqlInList(dicParam["CAR_COLOR_IDS"].ToString()) + ")");
            }

            //内饰颜色 
            if (dicParam.ContainsKey("CAR_INCOLOR_IDS") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_IDS"].ToString()))
            {
                parser.Sql("    AND DR.CAR_INCOLOR_ID  IN(" + ToSqlInList(dicParam["CAR_INCOLOR_IDS"].ToString()) + ")");
            }


            // The dealer filter is applied to DR.DLR_ID, while the VD join uses A.DLR_ID.
            if (dicParam.ContainsKey("DLR_IDS") && !string.IsNullOrEmpty(dicParam["DLR_IDS"].ToString()))
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_IDS"], "DR.DLR_ID", 600));
            }
            else
            {
                //按照当前登陆权限查询
                IDictionary<string, string> dicTemp = new Dictionary<string, string>();
                // When DLR_IDS is empty, USER_ID is required. Reading a missing key through the
                // IDictionary indexer throws KeyNotFoundException.
                dicTemp["USER_ID"] = dicParam["USER_ID"];
                // The brand list is passed on under the singular key CAR_BRAND_CODE, so the dealer
                // lookup can narrow by brand too.
                if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("CAR_BRAND_CODES"))) dicTemp["CAR_BRAND_CODE"] = dicParam["CAR_BRAND_CODES"];
                BaseData.DCommonRule rule = new BaseData.DCommonRule();
                // Whatever dealer list this returns is handed straight to the OR-condition
                // builder, in the same way as a caller-supplied DLR_IDS.
                string strDlrIds = rule.QueryUserDealer(dicTemp);
                parser.Sql(StringHelper.GetQueryConditionUseOr(strDlrIds, "DR.DLR_ID", 600));
            }
        }

        /// <summary>
        /// Same as IN_QueryCondition in every condition and in the dealer fallback, except that
        /// PUR_STATUSS is never read.
        /// </summary>
        private void IN_QueryConditionWithoutPurStatus(IDictionary<string, string> dicParam, SqlQueryParser parser)
        {

            //采购单类型 
            if (dicParam.ContainsKey("PURCHASE_ORDER_TYPE_IDS") && !string.IsNullOrEmpty(dicParam["PURCHASE_ORDER_TYPE_IDS"].ToString()))
            {
                parser.Sql("    AND A.PURCHASE_ORDER_TYPE_ID  IN(" + ToSqlInList(dicParam["PURCHASE_ORDER_TYPE_IDS"].ToString()) + ")");
            }
            //品牌选择
            if (dicParam.ContainsKey("CAR_BRAND_CODES") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODES"].ToString()))
            {
                parser.Sql("    AND DR.CAR_BRAND_CODE  IN(" + ToSqlInList(dicParam["CAR_BRAND_CODES"].ToString()) + ")");
            }

            //车型18位码
            if (dicParam.ContainsKey("CAR_CONFIG_IDS") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_IDS"].ToString()))
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_IDS"], "DR.CAR_CONFIG_ID", 600));
            }
            //外饰颜色           
            if (dicParam.ContainsKey("CAR_COLOR_IDS") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_IDS"].ToString()))
            {
                parser.Sql("    AND DR.CAR_COLOR_ID  IN(" + ToSqlInList(dicParam["CAR_COLOR_IDS"].ToString()) + ")");
            }

            //内饰颜色 
            if (dicParam.ContainsKey("CAR_INCOLOR_IDS") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_IDS"].ToString()))
            {
                parser.Sql("    AND DR.CAR_INCOLOR_ID  IN(" + ToSqlInList(dicParam["CAR_INCOLOR_IDS"].ToString()) + ")");
            }


            if (dicParam.ContainsKey("DLR_IDS") && !string.IsNullOrEmpty(dicParam["DLR_IDS"].ToString()))
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_IDS"], "DR.DLR_ID", 600));
            }
            else
            {
                //按照当前登陆权限查询
                IDictionary<string, string> dicTemp = new Dictionary<string, string>();
                dicTemp["USER_ID"] = dicParam["USER_ID"];
                if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("CAR_BRAND_CODES"))) dicTemp["CAR_BRAND_CODE"] = dicParam["CAR_BRAND_CODES"];
                BaseData.DCommonRule rule = new BaseData.DCommonRule();
                string strDlrIds = rule.QueryUserDealer(dicTemp);
                parser.Sql(StringHelper.GetQueryConditionUseOr(strDlrIds, "DR.DLR_ID", 600));
            }
        }

       
        /// <summary>
        /// Derives the parameter keys from the column name: the part after the first dot, if there
        /// is one, plus _END or _BEGIN. For "A.CONFIR_DATE" the keys are CONFIR_DATE_END and
        /// CONFIR_DATE_BEGIN; for a name with no dot the whole name is used. Either bound may be
        /// given alone.
        /// </summary>
        private void DateRange_QueryCondition(IDictionary<string, string> dicParam, SqlQueryParser parser, string date_query_field)
        {
            // The end bound is added only when its key exists and holds a non-empty string.
            if (dicParam.ContainsKey(date_query_field.Contains(".") ? date_query_field.Split('.')[1] + "_END" : date_query_field + "_END") && !string.IsNullOrEmpty(dicParam[date_query_field.Contains(".") ? date_query_field.Split('.')[1] + "_END" : date_query_field + "_END"]))
            {
                // TO_DATE(...)+1 adds one day in Oracle, and the comparison is strict. An end
                // value at 00:00:00 therefore keeps every time on that day and stops at midnight
                // of the next. Single quotes are doubled so that the value stays inside the SQL
                // string literal.
                parser.Sql("     AND " + date_query_field + " < TO_DATE('" +
                dicParam[date_query_field.Contains(".") ? date_query_field.Split('.')[1] + "_END" : date_query_field + "_END"].Replace("'", "''") +
                "', 'YYYY-MM-DD HH24:MI:SS')+1 /*结束日期*/ ");
            }
            // The begin bound is inclusive (>=) and has no day offset, so it starts exactly at the
            // given date-time.
            if (dicParam.ContainsKey(date_query_field.Contains(".") ? date_query_field.Split('.')[1] + "_BEGIN" : date_query_field + "_BEGIN") && !string.IsNullOrEmpty(dicParam[date_query_field.Contains(".") ? date_query_field.Split('.')[1] + "_BEGIN" : date_query_field + "_BEGIN"].ToString()))
            {
                parser.Sql("      AND " + date_query_field + " >= TO_DATE('" +
                dicParam[date_query_field.Contains(".") ? date_query_field.Split('.')[1] + "_BEGIN" : date_query_field + "_BEGIN"].ToString().Replace("'", "''") +
                "', 'YYYY-MM-DD HH24:MI:SS') /*开始日期*/ ");
            }
        }


        /// <summary>
        /// 启用状态查询
        /// </summary>
        private void Enable_QueryCondition(IDictionary<string, string> dicParam, SqlQueryParser parser)
        {
            //只读取供货车型
            if (dicParam.ContainsKey("SUPPLY_STATUS") && !string.IsNullOrEmpty(dicParam["SUPPLY_STATUS"].ToString()))
            {
                // Any non-empty SUPPLY_STATUS value turns on this filter; the value itself is
                // never read. Only configurations whose status is 'TR' or 'PR' are kept.
                parser.Sql("    AND C.SUPPLY_STATUS IN ('TR', 'PR')");
            }


            // A non-empty DISABLE_CARTYPE widens the check to configurations with flag '0' or '1';
            // otherwise only '1' passes. Both forms test C in the WHERE clause. A detail with no
            // matching configuration has a NULL C.IS_ENABLE, so either form drops it.
            if (dicParam.ContainsKey("DISABLE_CARTYPE") && !string.IsNullOrEmpty(dicParam["DISABLE_CARTYPE"].ToString()))
            {
                parser.Sql("    AND (C.IS_ENABLE = '1' OR C.IS_ENABLE = '0') ");
            }
            else
            {
                parser.Sql("    AND C.IS_ENABLE = '1' ");
            }


            //启用状态
            if (dicParam.ContainsKey("DISABLE_DLR") && !string.IsNullOrEmpty(dicParam["DISABLE_DLR"].ToString()))
            {
                // DISABLE_DLR works the same way on the dealer view. A NULL VD.IS_ENABLE from an
                // unmatched dealer fails both forms.
                parser.Sql("     AND (VD.IS_ENABLE = '1' OR VD.IS_ENABLE = '0') ");
            }
            else
            {
                parser.Sql("     AND VD.IS_ENABLE = '1' ");
            }


        }


        /// <summary>
        /// 将逗号分隔的取值转为带引号的 IN 列表
        /// </summary>
        private static string ToSqlInList(string values)
        {
            // Splitting on commas only, an input with no comma yields a one-item list.
            string[] items = values.Split(',');
            for (int i = 0; i < items.Length; i++)
            {
                string item = items[i].Trim();
                // Removes exactly one pair of surrounding quotes, so inputs that are already
                // quoted are not quoted twice. For example, " '2' " trims to '2' and becomes 2. A
                // lone quote is too short to strip and is kept.
                if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
                {
                    item = item.Substring(1, item.Length - 2);
                }
                // Doubles any quote left inside the item before wrapping it. For example, a'b
                // becomes 'a''b', and an empty item from ",," becomes ''.
                items[i] = "'" + item.Replace("'", "''") + "'";
            }
            // Returns the items without the parentheses, which the callers add around IN. For
            // example, "1, '2',3" returns '1','2','3'.
            return string.Join(",", items);
        }

   
        #endregion
    }
}
