/*
 * Queries sale order lines that are in state '04', marked normal and enabled, together with their
 * dealer and region, sales consultant, customer, brand and car configuration, and how many days
 * each line is past its pre-delivery date. Both methods build the same SQL text and apply the same
 * optional filters from the dictionary; they differ only in the final call. Query returns a
 * DataTable, while QueryPage returns a dictionary. A filter added to one method has to be repeated
 * in the other to keep the two reports in step.
 */
using System;
using System.Collections.Generic;
using System.Data;
using EVRILIO.Tools;
using System.Data.Common;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// 按合同预交车未交车明细报表
    /// </summary>
    public class DNotHandOverOrderList
    {
        /// <summary>
        /// 按合同预交车未交车明细报表
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryNotHandOverOrderList(IDictionary<string,string> dicData)
        {
            // A new parser is made per call; the base SELECT, then the filters, then the ORDER BY
            // are appended to it in that order.
            SqlQueryParser sqlHelper = new SqlQueryParser();
            // All nine sources are inner-joined through WHERE equalities, so a line is dropped
            // when any link is missing, such as no enabled delivery order in O, no employee for
            // CA_EMP_ID or no customer for BUY_CUST_ID. A line with several enabled delivery
            // orders appears once per delivery order. DAYCOUNT subtracts the pre-delivery date
            // from today's midnight and truncates. A date three days back at 15:00 gives 2.375,
            // shown as 2, and a time later today gives -0.625, shown as 0.
            sqlHelper.Sql(@"SELECT H.AREA_NAME, /*地区*/
                               H.BIG_AREA_NAME, /*大区*/
                               H.SMALL_AREA_NAME, /*小区*/
                               H.PROVINCE_NAME, /*省份*/
                               H.CITY_NAME, /*城市*/
                               H.DLR_SHORT_NAME, /*专营店简称*/
                               M.SALE_ORDER_CODE, /*订单号*/
                               D.SALE_CONTRACT_CODE, /*合同编号*/
                               B.EMP_NAME, /*销售顾问*/
                               C.CUST_FULL_NAME, /*客户名称*/
                               C.PHONE, /*联系方式-手机号*/
                               G.CAR_BRAND_CN, /*品牌*/
                               F.CAR_SERIES_CODE || '/' || F.CAR_SERIES_CN AS CAR_SERIES, /*车系*/
                               F.BASE_SERIES_CODE || '/' || F.BASE_CAR_SERIES_CN AS BASE_CAR_SERIES, /*基准车系*/
                               F.SMALL_CAR_TYPE_CN, /*车型*/
                           F.SMALL_CAR_TYPE_CODE,/*车型小类编码*/
                               F.CAR_CONFIG_CODE, /*18位码*/
                               F.CAR_COLOR_CODE || '/' || F.CAR_COLOR_NAME AS COLOR, /*颜色*/
                               F.CAR_INCOLOR_CODE || '/' || F.CAR_INCOLOR_NAME AS INCOLOR, /*内饰*/
                               D.VIN, /*VIN码*/
                               D.RECEIVED_DESPOIST, /*已收定金*/
                                 TO_CHAR(  M.SALE_ORDER_DATE,'YYYY-MM-DD HH24:MI:SS') SALE_ORDER_DATE ,/*销售订单日期*/
                             TO_CHAR(  D.PRE_DELIVER_DATE,'YYYY-MM-DD HH24:MI:SS') PRE_DELIVER_DATE ,/*预交车日期*/
                               TRUNC(TO_DATE(TO_CHAR(SYSDATE, 'YYYY-MM-DD'), 'YYYY-MM-DD') -
                                     D.PRE_DELIVER_DATE) AS DAYCOUNT /*逾期天数*/
                          FROM T_VE_BU_SALE_ORDER           M,
                               T_VE_BU_SALE_ORDER_D         D,
                               T_VE_BU_DELIVERY_ORDER       O,
                               T_MDM_ORG_DLR                A,
                               T_MDM_ORG_EMPLOYEE           B,
                               T_MDM_DLR_CUST_INFO          C,
                               V_VE_BASE_CARTYPECONFIGCOLOR F,
                               T_MDM_CAR_BRAND              G,
                               V_CYVATRA_DLR_ORG_VE             H
                         WHERE M.SALE_ORDER_ID = D.SALE_ORDER_ID
                           AND M.DLR_ID = A.DLR_ID
                           AND A.COMP_TYPE = 'D'
                           AND M.CA_EMP_ID = B.EMP_ID
                           AND M.BUY_CUST_ID = C.DLR_CUST_NO
                           AND D.SALE_ORDER_D_ID = O.SALE_ORDER_D_ID
                           AND D.CAR_CONFIG_ID = F.CAR_CONFIG_ID
                           AND D.CAR_COLOR_ID = F.CAR_COLOR_ID
                           AND D.CAR_INCOLOR_ID = F.CAR_INCOLOR_ID
                           AND M.CAR_BRAND_CODE = G.CAR_BRAND_CODE
                            and   a.dlr_id= H.DLR_ID
                           AND NVL(D.ABNORMAL_TYPE, '0') = '0' /*异常类型  值列表：VE0021 正常*/
                           AND D.SALE_ORDER_STATE = '04' /*销售单状态 值列表：VE0020 预交车*/
                           AND M.IS_ENABLE = '1'
                           AND D.IS_ENABLE = '1'
                           AND O.IS_ENABLE = '1'
                            ");
            if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
            {
                // This is added only for a non-blank brand; the value of @CAR_BRAND_CODE comes
                // from dicData when the query runs.
                sqlHelper.Sql("CAR_BRAND_CODE"," AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ");
            }
            //专营店ID
            if (dicData.ContainsKey("DLR_ID_LIST") && dicData["DLR_ID_LIST"].ToString().Trim() != "")
            {
                // H.DLR_ID equals M.DLR_ID through the A join, so this keeps only orders of the
                // listed dealers.
                sqlHelper.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "H.DLR_ID", 200));
            }

            if (dicData.ContainsKey("ORDER_DATE_BEGIN") && dicData["ORDER_DATE_BEGIN"].ToString().Trim() != "")
            {
                // Doubling quotes keeps the value inside one SQL literal. The value must be in
                // year-month-day form, or TO_DATE raises an error and the query fails.
                sqlHelper.Sql(" AND D.PRE_DELIVER_DATE >= TO_DATE('" + dicData["ORDER_DATE_BEGIN"].ToString().Trim().Replace("'", "''") + "', 'yyyy-MM-dd') ");
            }
            if (dicData.ContainsKey("ORDER_DATE_END") && dicData["ORDER_DATE_END"].ToString().Trim() != "")
            {
                // Adding 1 moves the bound to the next midnight, so lines due at any time on the
                // end day are kept. An end of day 20 admits times up to, but not including, day 21
                // at 00:00.
                sqlHelper.Sql(" AND D.PRE_DELIVER_DATE < TO_DATE('" + dicData["ORDER_DATE_END"].ToString().Trim().Replace("'", "''") + "', 'yyyy-MM-dd') + 1 ");
            }
            
            if (dicData.ContainsKey("SERIES_ID_LIST") && dicData["SERIES_ID_LIST"].ToString().Trim() != "")
            {
                // Quotes and spaces are removed and commas become ',' so "S1, S2" yields IN (
                // 'S1','S2').
                sqlHelper.Sql(" AND F.CAR_SERIES_ID IN ( '" + dicData["SERIES_ID_LIST"].ToString().Trim().Replace("'", "").Replace(" ", "").Replace(",", "','") + "')");
            }

            if (dicData.ContainsKey("BASE_SERIES_ID_LIST") && dicData["BASE_SERIES_ID_LIST"].ToString().Trim() != "")
            {
                // This uses the same list pattern as the series filter, but on the base series ID,
                // and both can apply together.
                sqlHelper.Sql(" AND F.BASE_SERIES_ID IN ( '" + dicData["BASE_SERIES_ID_LIST"].ToString().Trim().Replace("'", "").Replace(" ", "").Replace(",", "','") + "')");
            }
            //18位码
            if (dicData.ContainsKey("EIGTEEN_CODE_ID_LIST") && dicData["EIGTEEN_CODE_ID_LIST"].ToString().Trim() != "")
            {
                // This matches on F.CAR_CONFIG_ID, the configuration ID, while the output shows
                // CAR_CONFIG_CODE.
                sqlHelper.Sql(StringHelper.GetQueryConditionUseOr(dicData["EIGTEEN_CODE_ID_LIST"].ToString().Trim(), "F.CAR_CONFIG_ID", 200));
            }
            if (dicData.ContainsKey("EMP_ID") && dicData["EMP_ID"].ToString().Trim() != "")
            {
                // B is joined on M.CA_EMP_ID, so this keeps orders whose sales consultant is the
                // given employee.
                sqlHelper.Sql("EMP_ID", " AND B.EMP_ID = @EMP_ID ");
            }
            //逾期天数
            if (dicData.ContainsKey("DATECOUNT") && dicData["DATECOUNT"].ToString().Trim() != "")
            {
                // This repeats the DAYCOUNT expression so the filter matches the reported column
                // exactly. The value is quoted and Oracle converts it to a number for the
                // comparison, so a non-numeric value makes the query fail.
                sqlHelper.Sql(" AND TRUNC(TO_DATE(TO_CHAR(SYSDATE,'YYYY-MM-DD'),'YYYY-MM-DD') - D.PRE_DELIVER_DATE) = '" + dicData["DATECOUNT"].ToString().Trim().Replace("'", "''") + "' ");
            }
            // Sorting by order code keeps the lines of one order next to each other.
            sqlHelper.Sql(" ORDER BY M.SALE_ORDER_CODE");

            // dicData serves both as the source of the filter choices above and as the values for
            // the @ placeholders.
            return sqlHelper.Query(dicData);
        }

        /// <summary>
        /// Runs the same SQL and filters as QueryNotHandOverOrderList and returns the dictionary
        /// produced by QueryPage instead of a DataTable.
        /// </summary>
        public IDictionary<string, object> QueryNotHandOverOrderListByPage(IDictionary<string, string> dicData)
        {
            SqlQueryParser sqlHelper = new SqlQueryParser();
            // The select list, joins and DAYCOUNT expression match the unpaged query, so both
            // return the same columns in the same order.
            sqlHelper.Sql(@"SELECT H.AREA_NAME,             /*地区*/
                                H.BIG_AREA_NAME,         /*大区*/
                                H.SMALL_AREA_NAME,       /*小区*/
                                H.PROVINCE_NAME,         /*省份*/
                                H.CITY_NAME,             /*城市*/
                                H.DLR_SHORT_NAME,        /*专营店简称*/
                                M.SALE_ORDER_CODE,       /*订单号*/
                                D.SALE_CONTRACT_CODE,    /*合同编号*/
                                B.EMP_NAME,              /*销售顾问*/
                                C.CUST_FULL_NAME,        /*客户名称*/
                                C.PHONE,                 /*联系方式-手机号*/
                                G.CAR_BRAND_CN,          /*品牌*/
                                F.CAR_SERIES_CODE || '/' || F.CAR_SERIES_CN AS CAR_SERIES,         /*车系*/
                                F.BASE_SERIES_CODE || '/' || F.BASE_CAR_SERIES_CN AS BASE_CAR_SERIES,    /*基准车系*/
                                F.SMALL_CAR_TYPE_CN,     /*车型*/
    F.SMALL_CAR_TYPE_CODE,/*车型小类编码*/
                                F.CAR_CONFIG_CODE,       /*18位码*/
                                F.CAR_COLOR_CODE || '/' || F.CAR_COLOR_NAME AS COLOR,        /*颜色*/
                                F.CAR_INCOLOR_CODE || '/' || F.CAR_INCOLOR_NAME AS INCOLOR,      /*内饰*/
                                D.VIN,                   /*VIN码*/
                                D.RECEIVED_DESPOIST,     /*已收定金*/
                              TO_CHAR( M.SALE_ORDER_DATE,  'YYYY-MM-DD HH24:MI:SS')SALE_ORDER_DATE,     /*销售订单日期*/
                              TO_CHAR(   D.PRE_DELIVER_DATE,  'YYYY-MM-DD HH24:MI:SS')PRE_DELIVER_DATE,     /*预交车日期*/
                                TRUNC(TO_DATE(TO_CHAR(SYSDATE,'YYYY-MM-DD'),'YYYY-MM-DD') - D.PRE_DELIVER_DATE) AS DAYCOUNT  /*逾期天数*/
                          FROM T_VE_BU_SALE_ORDER           M,
                               T_VE_BU_SALE_ORDER_D         D,
                               T_VE_BU_DELIVERY_ORDER       O,
                               T_MDM_ORG_DLR                A,
                               T_MDM_ORG_EMPLOYEE           B,
                               T_MDM_DLR_CUST_INFO          C,
                               V_VE_BASE_CARTYPECONFIGCOLOR F,
                               T_MDM_CAR_BRAND              G,
                               V_CYVATRA_DLR_ORG_VE             H
                         WHERE M.SALE_ORDER_ID = D.SALE_ORDER_ID
                           AND M.DLR_ID = A.DLR_ID AND A.COMP_TYPE = 'D' 
                           AND M.CA_EMP_ID = B.EMP_ID
                           AND M.BUY_CUST_ID = C.DLR_CUST_NO
                           AND D.SALE_ORDER_D_ID = O.SALE_ORDER_D_ID
                           AND D.CAR_CONFIG_ID = F.CAR_CONFIG_ID
                           AND D.CAR_COLOR_ID = F.CAR_COLOR_ID
                           AND D.CAR_INCOLOR_ID = F.CAR_INCOLOR_ID
                           AND M.CAR_BRAND_CODE = G.CAR_BRAND_CODE
                            and   a.dlr_id= H.DLR_ID
                           AND NVL(D.ABNORMAL_TYPE,'0') = '0' /*异常类型  值列表：VE0021 正常*/
                           AND D.SALE_ORDER_STATE = '04' /*销售单状态 值列表：VE0020 预交车*/
                           AND M.IS_ENABLE = '1'
                           AND D.IS_ENABLE = '1'
                           AND O.IS_ENABLE = '1'
                            ");
            if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
            {
                sqlHelper.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ");
            }
            //专营店ID
            if (dicData.ContainsKey("DLR_ID_LIST") && dicData["DLR_ID_LIST"].ToString().Trim() != "")
            {
                // The dealer list is passed to GetQueryConditionUseOr with the same column and
                // limit as in the unpaged query.
                sqlHelper.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "H.DLR_ID", 200));
            }

            if (dicData.ContainsKey("ORDER_DATE_BEGIN") && dicData["ORDER_DATE_BEGIN"].ToString().Trim() != "")
            {
                sqlHelper.Sql(" AND D.PRE_DELIVER_DATE >= TO_DATE('" + dicData["ORDER_DATE_BEGIN"].ToString().Trim().Replace("'", "''") + "', 'yyyy-MM-dd') ");
            }
            if (dicData.ContainsKey("ORDER_DATE_END") && dicData["ORDER_DATE_END"].ToString().Trim() != "")
            {
                // The +1 keeps the whole end day inside the range, as in the unpaged query.
                sqlHelper.Sql(" AND D.PRE_DELIVER_DATE < TO_DATE('" + dicData["ORDER_DATE_END"].ToString().Trim().Replace("'", "''") + "', 'yyyy-MM-dd') +1 ");
            }
            if (dicData.ContainsKey("SERIES_ID_LIST") && dicData["SERIES_ID_LIST"].ToString().Trim() != "")
            {
                sqlHelper.Sql(" AND F.CAR_SERIES_ID IN ( '" + dicData["SERIES_ID_LIST"].ToString().Trim().Replace("'", "").Replace(" ", "").Replace(",", "','") + "')");
            }

            if (dicData.ContainsKey("BASE_SERIES_ID_LIST") && dicData["BASE_SERIES_ID_LIST"].ToString().Trim() != "")
            {
                sqlHelper.Sql(" AND F.BASE_SERIES_ID IN ( '" + dicData["BASE_SERIES_ID_LIST"].ToString().Trim().Replace("'", "").Replace(" ", "").Replace(",", "','") + "')");
            }
            //18位码
            if (dicData.ContainsKey("EIGTEEN_CODE_ID_LIST") && dicData["EIGTEEN_CODE_ID_LIST"].ToString().Trim() != "")
            {
                sqlHelper.Sql(StringHelper.GetQueryConditionUseOr(dicData["EIGTEEN_CODE_ID_LIST"].ToString().Trim(), "F.CAR_CONFIG_ID", 200));
            }
            if (dicData.ContainsKey("EMP_ID") && dicData["EMP_ID"].ToString().Trim() != "")
            {
                sqlHelper.Sql("EMP_ID", " AND B.EMP_ID = @EMP_ID ");
            }
            //逾期天数
            if (dicData.ContainsKey("DATECOUNT") && dicData["DATECOUNT"].ToString().Trim() != "")
            {
                // This must stay identical to the DAYCOUNT column in the select list, or the
                // filter and the reported day count would disagree.
                sqlHelper.Sql(" AND TRUNC(TO_DATE(TO_CHAR(SYSDATE,'YYYY-MM-DD'),'YYYY-MM-DD') - D.PRE_DELIVER_DATE) = '" + dicData["DATECOUNT"].ToString().Trim().Replace("'", "''") + "' ");
            }
            // The ORDER BY is appended after every filter and fixes the row order that QueryPage
            // receives.
            sqlHelper.Sql(" ORDER BY M.SALE_ORDER_CODE");

            // The dictionary from QueryPage is handed back unchanged.
            return sqlHelper.QueryPage(dicData);
        }
    }
}
