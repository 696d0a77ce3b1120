/*
 * Builds and runs an Oracle query that lists enabled sales-order lines which are in state '01',
 * have no abnormal type and still have no contract code, joined to dealer area, consultant,
 * customer, brand, vehicle configuration and colour data. Both public methods start from the same
 * base SELECT and append optional filters from dicData in the same order. The only differences are
 * how they finish: the full-list method sorts by area hierarchy and then by consultant and returns
 * a DataTable, while the paged method sorts by consultant name only and returns the result of
 * QueryPage. ToInList turns comma-separated id lists into quoted values for the IN filters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using EVRILIO.Tools;
using VELTALIX.TEC.Data.Data2;
using System.Data.Common;


namespace EVRILIO.DataAccess.Vehicle.Report
{
    public class DNotToContractList
    {
        /// <summary>
        /// 查询销售未合同清单
        /// </summary>
        public DataTable QueryNotToContractList(IDictionary<string,string> dicData)
        {
            // The parser accumulates SQL text in call order, so the base query must be added
            // before any AND filter and the ORDER BY must be added last.
            SqlQueryParser sb = new SqlQueryParser();
            // B is joined with (+), an Oracle outer join, so orders with no consultant still
            // appear with an empty EMP_NAME. DATECOUNT is today at midnight minus the order date,
            // truncated: an order placed 2.5 days before today's midnight yields 2.
            sb.Sql(@"SELECT A.AREA_NAME,             /*地区*/
                                A.BIG_AREA_NAME,         /*大区*/
                                A.SMALL_AREA_NAME,       /*小区*/
                                A.PROVINCE_NAME,         /*省份*/
                                A.CITY_NAME,             /*城市*/
                                A.DLR_SHORT_NAME,        /*专营店简称*/
                                M.SALE_ORDER_CODE,       /*订单号*/
                                B.EMP_NAME,              /*销售顾问*/
                                C.CUST_FULL_NAME,        /*客户名称*/
                                C.PHONE,                 /*联系方式-手机号*/
                                G.CAR_BRAND_CN,          /*品牌*/
                                E.CAR_SERIES_CODE || '/' || E.CAR_SERIES_CN AS CAR_SERIES,         /*车系*/
                                E.BASE_SERIES_CODE || '/' || E.BASE_CAR_SERIES_CN AS BASE_CAR_SERIES,    /*基准车系*/
                                E.SMALL_CAR_TYPE_CN,     /*车型*/
                                E.CAR_CONFIG_CODE,       /*18位码*/
                                F.CAR_COLOR_CODE || '/' || F.CAR_COLOR_NAME AS CAR_COLOR,        /*颜色*/
                                F.CAR_INCOLOR_CODE || '/' || F.CAR_INCOLOR_NAME AS CAR_INCOLOR,      /*内饰*/
                                D.RECEIVED_DESPOIST,     /*已收定金*/
                                M.SALE_ORDER_DATE,       /*销售订单日期*/
                                TRUNC(TO_DATE(TO_CHAR(SYSDATE,'YYYY-MM-DD'),'YYYY-MM-DD') - M.SALE_ORDER_DATE) AS DATECOUNT  /*累计天数*/
                            FROM T_VE_BU_SALE_ORDER           M,
                                T_VE_BU_SALE_ORDER_D         D,
                                V_CYVATRA_DLR_ORG_VE               A,
                                T_MDM_ORG_EMPLOYEE           B,
                                T_MDM_DLR_CUST_INFO          C,
                                V_VE_BASE_CARTYPECONFIG      E,
                                V_VE_BASE_CARTYPECONFIGCOLOR F,
                                T_MDM_CAR_BRAND              G
                            WHERE M.SALE_ORDER_ID = D.SALE_ORDER_ID
                            AND M.DLR_ID = A.DLR_ID AND A.COMP_TYPE = 'D' 
                            AND M.CA_EMP_ID = B.EMP_ID(+)
                            AND M.BUY_CUST_ID = C.DLR_CUST_NO
                            AND D.CAR_CONFIG_ID = E.CAR_CONFIG_ID
                            AND D.CAR_CONFIG_ID = F.CAR_CONFIG_ID
                            AND D.CAR_COLOR_ID = F.CAR_COLOR_ID
                            AND D.CAR_INCOLOR_ID = F.CAR_INCOLOR_ID
                            AND M.CAR_BRAND_CODE = G.CAR_BRAND_CODE
                            AND M.IS_ENABLE = '1'
                            AND D.IS_ENABLE = '1'
                            AND D.SALE_ORDER_STATE = '01' /*子订单类型 值列表：VE0020 已做订单*/
                            AND NVL(D.ABNORMAL_TYPE,'0') = '0'  /*异常类型 值列表：VE0021 正常*/
                            AND D.SALE_CONTRACT_CODE IS NULL /*合同编号为空*/ ");

            //品牌
            if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
            {
                // Each filter is appended only when its key exists and its value is not blank
                // after Trim. In the three-argument form, the key name and VarChar type go with
                // the fragment, and dicData is passed to Query later, so the value is not spliced
                // into the text here.
                sb.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.VarChar);
            }

            //专营店
            if (dicData.ContainsKey("DLR_ID_LIST") && dicData["DLR_ID_LIST"].ToString().Trim() != "")
            {
                // The dealer list and a limit of 600 are handed to
                // StringHelper.GetQueryConditionUseOr, and the text it returns is appended
                // unchanged.
                sb.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"], "M.DLR_ID",600));
            }
            
            //订单开始日期
            if (dicData.ContainsKey("ORDER_DATE_BEGIN") && dicData["ORDER_DATE_BEGIN"].ToString().Trim() != "")
            {
                // Both sides are compared as dates, so the 'yyyy-MM-dd' format is required; a
                // value in another format makes TO_DATE fail at execution time.
                sb.Sql("ORDER_DATE_BEGIN", " AND M.SALE_ORDER_DATE >= TO_DATE(TRIM(@ORDER_DATE_BEGIN), 'yyyy-MM-dd') ", DbDataType.VarChar);
            }

            //订单结束日期
            if (dicData.ContainsKey("ORDER_DATE_END") && dicData["ORDER_DATE_END"].ToString().Trim() != "")
            {
                // Adding 1 to the parsed end date and using < makes the end day inclusive: if the
                // end is day D, every order timestamp on D, up to the last second, passes.
                sb.Sql("ORDER_DATE_END", " AND M.SALE_ORDER_DATE < TO_DATE(TRIM(@ORDER_DATE_END), 'yyyy-MM-dd')+1 ", DbDataType.VarChar);
            }

            //车系
            if (dicData.ContainsKey("SERIES_ID_LIST") && dicData["SERIES_ID_LIST"].ToString().Trim() != "")
            {
                // The id lists are not bound as parameters. ToInList quotes and escapes each
                // entry, and the result is concatenated into an IN (...) clause.
                sb.Sql(" AND E.CAR_SERIES_ID IN ( " + ToInList(dicData["SERIES_ID_LIST"]) + ")");
            }

            //基本车系
            if (dicData.ContainsKey("BASE_SERIES_ID_LIST") && dicData["BASE_SERIES_ID_LIST"].ToString().Trim() != "")
            {
                sb.Sql(" AND E.BASE_SERIES_ID IN ( " + ToInList(dicData["BASE_SERIES_ID_LIST"]) + ")");
            }
            //18位编码
            if (dicData.ContainsKey("EIGTEEN_CODE_ID_LIST") && dicData["EIGTEEN_CODE_ID_LIST"].ToString().Trim() != "")
            {
                sb.Sql(" AND E.CAR_CONFIG_ID IN ( " + ToInList(dicData["EIGTEEN_CODE_ID_LIST"]) + ")");
            }
            
            //销售顾问
            if (dicData.ContainsKey("EMP_ID")  &&  dicData["EMP_ID"].ToString().Trim() != "")
            { 
                // Because B is outer-joined, filtering on B.EMP_ID drops orders that have no
                // consultant.
                sb.Sql("EMP_ID", " AND B.EMP_ID = @EMP_ID ", DbDataType.VarChar);
            }

            //时间累计
            if (dicData.ContainsKey("DATECOUNT") && dicData["DATECOUNT"].ToString().Trim() != "")
            {
                // This uses the same day-count expression as the DATECOUNT column, so the filter
                // matches the value shown in that column. The trimmed text is compared to the
                // numeric difference, which relies on Oracle converting the text to a number.
                sb.Sql("DATECOUNT", " AND TRUNC(TO_DATE(TO_CHAR(SYSDATE,'YYYY-MM-DD'),'YYYY-MM-DD') - M.SALE_ORDER_DATE) = TRIM(@DATECOUNT) ", DbDataType.VarChar);
            }
            // Sorting follows the dealer organisation from the widest level down to the dealer,
            // and then by consultant within each dealer.
            sb.Sql(@" ORDER BY A.AREA_NAME,             /*地区*/
                                A.BIG_AREA_NAME,         /*大区*/
                                A.SMALL_AREA_NAME,       /*小区*/
                                A.PROVINCE_NAME,         /*省份*/
                                A.CITY_NAME,             /*城市*/
                                A.DLR_SHORT_NAME, B.EMP_NAME");
           
            // dicData is passed in again here, which is where the parser takes the values for the
            // named parameters registered above.
            return sb.Query(dicData);
        }

        /// <summary>
        /// 查询销售未合同清单
        /// </summary>
        public IDictionary<string, object> QueryNotToContractListByPage(IDictionary<string, string> dicData)
        {
            // The base query and filters are identical to QueryNotToContractList, so a change to
            // one should be mirrored in the other to keep the paged and full lists consistent.
            SqlQueryParser sb = new SqlQueryParser();
            sb.Sql(@"SELECT A.AREA_NAME,             /*地区*/
                                A.BIG_AREA_NAME,         /*大区*/
                                A.SMALL_AREA_NAME,       /*小区*/
                                A.PROVINCE_NAME,         /*省份*/
                                A.CITY_NAME,             /*城市*/
                                A.DLR_SHORT_NAME,        /*专营店简称*/
                                M.SALE_ORDER_CODE,       /*订单号*/
                                B.EMP_NAME,              /*销售顾问*/
                                C.CUST_FULL_NAME,        /*客户名称*/
                                C.PHONE,                 /*联系方式-手机号*/
                                G.CAR_BRAND_CN,          /*品牌*/
                                E.CAR_SERIES_CODE || '/' || E.CAR_SERIES_CN AS CAR_SERIES,         /*车系*/
                                E.BASE_SERIES_CODE || '/' || E.BASE_CAR_SERIES_CN AS BASE_CAR_SERIES,    /*基准车系*/
                                E.SMALL_CAR_TYPE_CN,     /*车型*/
                                E.CAR_CONFIG_CODE,       /*18位码*/
                                F.CAR_COLOR_CODE || '/' || F.CAR_COLOR_NAME AS CAR_COLOR,        /*颜色*/
                                F.CAR_INCOLOR_CODE || '/' || F.CAR_INCOLOR_NAME AS CAR_INCOLOR,      /*内饰*/
                                D.RECEIVED_DESPOIST,     /*已收定金*/
                                M.SALE_ORDER_DATE,       /*销售订单日期*/
                                TRUNC(TO_DATE(TO_CHAR(SYSDATE,'YYYY-MM-DD'),'YYYY-MM-DD') - M.SALE_ORDER_DATE) AS DATECOUNT  /*累计天数*/
                            FROM T_VE_BU_SALE_ORDER           M,
                                T_VE_BU_SALE_ORDER_D         D,
                                V_CYVATRA_DLR_ORG_VE               A,
                                T_MDM_ORG_EMPLOYEE           B,
                                T_MDM_DLR_CUST_INFO          C,
                                V_VE_BASE_CARTYPECONFIG      E,
                                V_VE_BASE_CARTYPECONFIGCOLOR F,
                                T_MDM_CAR_BRAND              G
                            WHERE M.SALE_ORDER_ID = D.SALE_ORDER_ID
                            AND M.DLR_ID = A.DLR_ID AND A.COMP_TYPE = 'D' 
                            AND M.CA_EMP_ID = B.EMP_ID(+)
                            AND M.BUY_CUST_ID = C.DLR_CUST_NO
                            AND D.CAR_CONFIG_ID = E.CAR_CONFIG_ID
                            AND D.CAR_CONFIG_ID = F.CAR_CONFIG_ID
                            AND D.CAR_COLOR_ID = F.CAR_COLOR_ID
                            AND D.CAR_INCOLOR_ID = F.CAR_INCOLOR_ID
                            AND M.CAR_BRAND_CODE = G.CAR_BRAND_CODE
                            AND M.IS_ENABLE = '1'
                            AND D.IS_ENABLE = '1'
                            AND D.SALE_ORDER_STATE = '01' /*子订单类型 值列表：VE0020 已做订单*/
                            AND NVL(D.ABNORMAL_TYPE,'0') = '0'  /*异常类型 值列表：VE0021 正常*/
                            AND D.SALE_CONTRACT_CODE IS NULL /*合同编号为空*/  ");
            //品牌
            if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
            {
                // The filter is skipped when the key is missing or its value is whitespace, so an
                // empty form field means no brand restriction.
                sb.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.VarChar);
            }

            //专营店
            if (dicData.ContainsKey("DLR_ID_LIST") && dicData["DLR_ID_LIST"].ToString().Trim() != "")
            {
                // The same 600 limit is used as in the full-list query.
                sb.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"], "M.DLR_ID",600));
            }
            
            //订单开始日期
            if (dicData.ContainsKey("ORDER_DATE_BEGIN") && dicData["ORDER_DATE_BEGIN"].ToString().Trim() != "")
            {
                // The start bound is inclusive from midnight of the given day.
                sb.Sql("ORDER_DATE_BEGIN", " AND M.SALE_ORDER_DATE >= TO_DATE(TRIM(@ORDER_DATE_BEGIN), 'yyyy-MM-dd') ", DbDataType.VarChar);
            }

            //订单结束日期
            if (dicData.ContainsKey("ORDER_DATE_END") && dicData["ORDER_DATE_END"].ToString().Trim() != "")
            {
                // The end day is made inclusive by using < with the next day's midnight.
                sb.Sql("ORDER_DATE_END", " AND M.SALE_ORDER_DATE < TO_DATE(TRIM(@ORDER_DATE_END), 'yyyy-MM-dd') +1", DbDataType.VarChar);
            }

            //车系
            if (dicData.ContainsKey("SERIES_ID_LIST") && dicData["SERIES_ID_LIST"].ToString().Trim() != "")
            {
                // ToInList handles spaces and quotes around each id before the list is joined into
                // the IN clause.
                sb.Sql(" AND E.CAR_SERIES_ID IN ( " + ToInList(dicData["SERIES_ID_LIST"]) + ")");
            }

            //基本车系
            if (dicData.ContainsKey("BASE_SERIES_ID_LIST") && dicData["BASE_SERIES_ID_LIST"].ToString().Trim() != "")
            {
                // This filters on the base series id, not the series id used in the previous
                // filter; both can be applied together.
                sb.Sql(" AND E.BASE_SERIES_ID IN ( " + ToInList(dicData["BASE_SERIES_ID_LIST"]) + ")");
            }
            //18位编码
            if (dicData.ContainsKey("EIGTEEN_CODE_ID_LIST") && dicData["EIGTEEN_CODE_ID_LIST"].ToString().Trim() != "")
            {
                // Configuration ids are matched on E, which is the same configuration joined
                // through D.CAR_CONFIG_ID.
                sb.Sql(" AND E.CAR_CONFIG_ID IN ( " + ToInList(dicData["EIGTEEN_CODE_ID_LIST"]) + ")");
            }
            
            //销售顾问
            if (dicData.ContainsKey("EMP_ID") && dicData["EMP_ID"].ToString().Trim() != "")
            {
                // Orders without a consultant are excluded whenever this filter is active.
                sb.Sql("EMP_ID", " AND B.EMP_ID = @EMP_ID ", DbDataType.VarChar);
            }

            //时间累计
            if (dicData.ContainsKey("DATECOUNT") && dicData["DATECOUNT"].ToString().Trim() != "")
            {
                // The day count is recomputed from SYSDATE each time the query runs, so the same
                // DATECOUNT value matches different orders on different days.
                sb.Sql("DATECOUNT", " AND TRUNC(TO_DATE(TO_CHAR(SYSDATE,'YYYY-MM-DD'),'YYYY-MM-DD') - M.SALE_ORDER_DATE) = TRIM(@DATECOUNT)", DbDataType.VarChar);
            }
            // This sorts by consultant name only, so rows from different dealers are interleaved,
            // unlike the full list.
            sb.Sql(@" ORDER BY B.EMP_NAME");
            // QueryPage receives dicData, so paging keys are presumably read from it alongside the
            // filter values.
            return sb.QueryPage(dicData);
        }

        /// <summary>
        /// 将逗号分隔的ID列表转为带引号的IN条件值
        /// </summary>
        private static string ToInList(string idList)
        {
            // Each entry is trimmed, stripped of its surrounding single quotes, has any inner
            // quotes doubled, and is re-quoted. For example, A, 'B',C'D becomes 'A','B','C''D'. An
            // empty entry such as the middle one in A,,B becomes ''.
            return string.Join(",", idList.Split(',')
                .Select(s => "'" + s.Trim().Trim('\'').Replace("'", "''") + "'")
                .ToArray());
        }
    }
}
