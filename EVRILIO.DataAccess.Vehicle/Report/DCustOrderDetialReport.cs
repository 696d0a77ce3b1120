/*
 * Builds the customer order detail report: one row per enabled sale-order line, joined to car,
 * dealer, vehicle configuration, colors, buyer and owner records, delivery records and the
 * delivery order. Only sale types 1, 2, 5 and 6 are included. QueryCustOrderDetialReport appends
 * optional AND filters to the base query. It hands the dealer, configuration and color
 * restrictions to IN_QueryCondition, which quotes color id lists through ToSqlInList. The IS_ALL
 * flag decides whether the whole result or one page comes back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Data.Common;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Vehicle.BaseData;
using VELTALIX.TEC.Data.Data2;
namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// Holds no fields; each query builds its own SqlQueryParser.
    /// </summary>
    public class DCustOrderDetialReport/*报表查询*/
    {

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public IDictionary<string, object> InitFrmCustOrderDetialReport(IDictionary<string, object> dicData)
        { return null; }


        /// <summary>
        /// 客户订单详细报表
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryCustOrderDetialReport(IDictionary<string, object> dicData)
        {
            SqlQueryParser parser = new SqlQueryParser();
            // Lookup names come from F_DB_GETLOOKVALUE with a lookup code; a null ABNORMAL_TYPE is
            // read as '0' first. COUNTS is 1 per line, so a sum counts order lines. DELIVERY_DATE
            // prefers the delivery order (DEL) and falls back to the feature report row with
            // DEL_TYPE '0' (FD). PUR_DELIVERY_DATE shows the DEL_TYPE '33' row's date (FP) as
            // YYYY-MM-DD text, or '' when none joined. CADDR keeps only R = 1, so at most one
            // address row joins per owner.
            parser.Sql(@" SELECT CYVATRA.F_DB_GETLOOKVALUE('VE0021', NVL(D.ABNORMAL_TYPE, '0'), '') ABNORMAL_TYPE_NAME, /*是否正常*/
                                   CYVATRA.F_CYVATRA_GET_BRANDNAME_BY_CODE(D.CAR_BRAND_CODE) AS CAR_BRAND_CODE, /*品牌*/
                                   D.SALE_ORDER_ID,
                                   SALE.SALE_ORDER_CODE, /*订单号*/
                                   CUSTINFO.CUST_NO, /*客户编码*/
                                   CUSTINFO.CUST_NAME, /*客户姓名*/
                                   CYVATRA.F_DB_GETLOOKVALUE('DB0022', CUSTINFO.GENDER_CODE, '') AS GENDER, /*客户性别*/
                                   W.SMALL_CAR_TYPE_CN, /*车型小类中文名称*/
                                   W.CAR_CONFIG_CODE, /*18位码*/
                                   CAR.VIN,
                                   COLOR.CAR_COLOR_NAME || '/' || COLOR.CAR_COLOR_CODE CAR_COLOR_NAMECODE, /*颜色编码*/
                                   INCOLOR.CAR_INCOLOR_NAME || '/' || INCOLOR.CAR_INCOLOR_CODE CAR_INCOLOR_NAMECODE, /*内饰色*/
                                   1 AS COUNTS, /*数量*/
                                   SALE.SALE_ORDER_DATE, /*订单日*/
                                   Q.DLR_SHORT_NAME AS ORDER_DLR, /*专营店简称*/
                                   CYVATRA.F_CYVATRA_GET_EMPCODE_BY_EMPID(SALE.CA_EMP_ID) AS EMP_CODE, /*业务代表 */
                                   CYVATRA.F_CYVATRA_GET_EMPNAME_BY_EMPID(SALE.CA_EMP_ID) AS EMP_NAME,
                                   D.PRE_DELIVER_DATE, /*预计交车时间*/
                                   CYVATRA.F_DB_GETLOOKVALUE('VE0020', D.SALE_ORDER_STATE, '') AS SALE_ORDER_STATE, /*订单状态*/
                                   NVL(DEL.DELIVERY_DATE, FD.DELIVERY_DATE) DELIVERY_DATE, /*交车日期*/
                                   OWNER.PHONE, /*联系人电话*/
                                   CYVATRA.F_DB_GETLOOKVALUE('VE0216', SALE.BUY_USER_ID, '') BUY_USER_NAME, /*购车用途*/
                                   CYVATRA.F_DB_GETLOOKVALUE('VE0026', SALE.SALE_TYPE_ID, '') AS SALE_TYPE, /*销售订单类型*/
                                   D.FIRST_GATHERING_DATE, /*订单确认时间*/
                                   CASE
         WHEN FP.DEL_TYPE = '33' THEN
          TO_CHAR(FP.DELIVERY_DATE, 'YYYY-MM-DD')
         ELSE
          ''
       END AS PUR_DELIVERY_DATE /*预交车时间*/
                              FROM CYVATRA.T_VE_BU_SALE_ORDER SALE
                             INNER JOIN CYVATRA.T_VE_BU_SALE_ORDER_D D ON SALE.SALE_ORDER_ID =
                                                                      D.SALE_ORDER_ID
                                                                  AND SALE.IS_ENABLE = '1'
                                                                  AND D.IS_ENABLE = '1'
                              LEFT JOIN CYVATRA.T_MDM_DLR_CAR CAR ON D.CAR_ID = CAR.CAR_ID
                                                             AND CAR.IS_ENABLE = '1'
                             INNER JOIN CYVATRA.V_CYVATRA_DLR_ORG_VE DLR ON SALE.DLR_ID = DLR.DLR_ID
                             INNER JOIN VE.V_VE_BASE_CARTYPECONFIG_MV W ON D.CAR_CONFIG_ID =
                                                                           W.CAR_CONFIG_ID
                             INNER JOIN MDM.T_MDM_CAR_COLOR COLOR ON D.CAR_COLOR_ID =
                                                                     COLOR.CAR_COLOR_ID
                             INNER JOIN MDM.T_MDM_CAR_INCOLOR INCOLOR ON D.CAR_INCOLOR_ID =
                                                                         INCOLOR.CAR_INCOLOR_ID
                              LEFT JOIN CYVATRA.T_MDM_DLR_CUST_INFO CUSTINFO ON SALE.BUY_CUST_ID =
                                                                            CUSTINFO.DLR_CUST_NO /*客户详细信息*/
                                                                        AND CUSTINFO.IS_ENABLE = '1' /*客户信息*/
                              LEFT JOIN CYVATRA.T_MDM_DLR_CUST_INFO OWNER ON D.CAR_CUST_ID =
                                                                         OWNER.DLR_CUST_NO
                                                                     AND OWNER.IS_ENABLE = '1' /*实际车主信息*/
                              LEFT JOIN CYVATRA.T_VE_BU_DELIVER_FEAT_REPORT FD ON FD.ORDER_CODE =
                                                                              D.SUB_SALE_ORDER_CODE
                                                                          AND FD.VIN = D.VIN
                                                                          AND FD.FEAT_TYPE <> '4'
                                                                          AND FD.DEL_TYPE = '0'
                              LEFT JOIN CYVATRA.T_VE_BU_DELIVER_FEAT_REPORT FP ON FP.ORDER_CODE =
                                                                              D.SUB_SALE_ORDER_CODE
                                                                          AND FP.VIN = D.VIN
                                                                          AND FP.FEAT_TYPE <> '4'
                                                                          AND FP.DEL_TYPE = '33'
                              LEFT JOIN CYVATRA.T_VE_BU_DELIVERY_ORDER DEL ON DEL.SALE_ORDER_D_ID =
                                                                          D.SALE_ORDER_D_ID /*交车单*/
                                                                      AND DEL.IS_ENABLE = '1'
                              LEFT JOIN (SELECT A.IS_ENABLE,
                                                A.DLR_CUST_NO,
                                                A.ADDR_PROVINCE,
                                                A.ADDR_CITY,
                                                A.ADDR_COUNTY,
                                                A.ADDR_STREET,
                                                A.ADDR,
                                                A.ADDR_ZIP,
                                                ROW_NUMBER() OVER(PARTITION BY DLR_CUST_NO ORDER BY DLR_CUST_NO) R
                                           FROM CYVATRA.T_MDM_DLR_CUST_ADDR A
                                          WHERE A.ADDR_TYPE_CODE = '01'
                                            AND A.IS_ENABLE = '1') CADDR ON D.CAR_CUST_ID =
                                                                            CADDR.DLR_CUST_NO
                                                                        AND CADDR.R = 1
                             INNER JOIN MDM.T_MDM_ORG_DLR Q ON DLR.PARENT_DLR_ID = Q.DLR_ID
                                 WHERE 1 = 1  AND SALE.SALE_TYPE_ID IN ('1', '2', '5', '6')
                        ");
            // The base text ends in WHERE 1 = 1, so each fragment from here on, including those
            // from IN_QueryCondition, starts with AND; all are ANDed, so their order changes no
            // result.
            parser.Sql("CAR_BRAND_CODE", @"    AND SALE.CAR_BRAND_CODE = @CAR_BRAND_CODE /*品牌*/", DbDataType.NVarChar);
            IN_QueryCondition(dicData, parser);
            parser.Sql("START_DATE", @"    AND SALE.SALE_ORDER_DATE >=TO_DATE(@START_DATE, 'YYYY-MM-DD') /*开始订单日期*/", DbDataType.NVarChar);
            // The upper bound is midnight after the end day, so the whole end day is included: an
            // order at 18:30 on the END_DATE day passes. CONFIRM_END_DATE works the same way.
            parser.Sql("END_DATE", @"    AND SALE.SALE_ORDER_DATE < TO_DATE(@END_DATE, 'YYYY-MM-DD') + 1 ", DbDataType.NVarChar);
            parser.Sql("CONFIRM_START_DATE", @"    AND D.FIRST_GATHERING_DATE >=TO_DATE(@CONFIRM_START_DATE, 'YYYY-MM-DD') /*订单确认开始日期*/", DbDataType.NVarChar);
            parser.Sql("CONFIRM_END_DATE", @"    AND D.FIRST_GATHERING_DATE < TO_DATE(@CONFIRM_END_DATE, 'YYYY-MM-DD') + 1 ", DbDataType.NVarChar);
            // Employee code and name are filtered through the same functions the select list uses,
            // so they match what the report shows. CUST_NAME filters the buyer (CUSTINFO), while
            // CRED_NO filters the owner (OWNER).
            parser.Like("EMP_CODE", @" AND  F_CYVATRA_GET_EMPCODE_BY_EMPID(SALE.CA_EMP_ID) LIKE @EMP_CODE /*业代名称 */");
            parser.Like("EMP_NAME", @" AND  f_cyvatra_get_empname_by_empid(sale.ca_emp_id) LIKE @EMP_NAME ");
            parser.Like("CUST_NAME", @"    AND CUSTINFO.CUST_NAME LIKE @CUST_NAME /*客户名称*/");
            parser.Like("CRED_NO", @"    AND OWNER.CRED_NO LIKE @CRED_NO /*证件号码*/");
            // CAR is left-joined, so lines without a matched car have a null VIN and drop out
            // whenever this filter applies.
            parser.Like("VIN", @"    AND CAR.VIN LIKE @VIN/*VIN*/");
            parser.Sql("SALE_ORDER_STATE", @"    AND D.SALE_ORDER_STATE = @SALE_ORDER_STATE /*订单状态*/", DbDataType.NVarChar);
            parser.Sql("ABNORMAL_TYPE", " AND D.ABNORMAL_TYPE=@ABNORMAL_TYPE", DbDataType.NVarChar);

            // Any other IS_ALL value, or no IS_ALL key, gives the paged result; a null value under
            // IS_ALL throws on ToString().
            if (dicData.ContainsKey("IS_ALL") && dicData["IS_ALL"].ToString() == "1")/*查询明细*/
            {
                IDictionary<string, object> tempDic = new Dictionary<string, object>();
                tempDic = dicData.DicConstruct();
                // The full unpaged DataTable is placed under StaticConstant.DT_RESULT in the
                // dictionary returned by DicConstruct.
                tempDic[StaticConstant.DT_RESULT] = parser.Query(dicData);
                return tempDic;
            }
            return parser.QueryPage(dicData);
        }

        /// <summary>
        /// 公用函数
        /// </summary>
        /// <param name="dicparam"></param>
        /// <param name="parser"></param>
        private void IN_QueryCondition(IDictionary<string, object> dicparam, SqlQueryParser parser)
        {
            #region 经销商区域权限控制
            // An explicit Dlr_Id list takes priority, and the user's dealers are looked up only
            // when it is missing or empty, so one Q.DLR_ID condition is appended either way. Q is
            // joined on DLR.PARENT_DLR_ID, so these ids match the order dealer's parent dealer.
            if (dicparam.ContainsKey("Dlr_Id") && !string.IsNullOrEmpty(dicparam["Dlr_Id"].ToString()))
            { parser.Sql(StringHelper.GetQueryConditionUseOr(dicparam["Dlr_Id"].ToString(), "Q.DLR_ID", 600)); }
            else
            {
                DCommonRule commonRule = new DCommonRule();
                IDictionary<string, string> dicInData = new Dictionary<string, string>();
                dicInData["USER_ID"] = dicparam.SafeGet("USER_ID").ToString();
                dicInData["CAR_BRAND_CODE"] = dicparam.SafeGet("CAR_BRAND_CODE").ToString();
                // The looked-up list goes through the same helper with the same arguments as the
                // explicit branch.
                String dealerIds = commonRule.QueryUserDealer(dicInData);
                parser.Sql(StringHelper.GetQueryConditionUseOr(dealerIds, "Q.DLR_ID", 600));
            }
            #endregion
            // Configuration ids use GetQueryConditionUseOr, while colors and interior colors
            // become a direct IN list through ToSqlInList.
            if (dicparam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicparam["CAR_CONFIG_ID"].ToString()))
            { parser.Sql(StringHelper.GetQueryConditionUseOr(dicparam["CAR_CONFIG_ID"].ToString(), "W.CAR_CONFIG_ID", 600)); }
            if (dicparam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicparam["CAR_COLOR_ID"].ToString()))
            { parser.Sql("AND color.CAR_COLOR_ID IN (" + ToSqlInList(dicparam["CAR_COLOR_ID"].ToString()) + ")"); }
            if (dicparam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicparam["CAR_INCOLOR_ID"].ToString()))
            { parser.Sql("AND incolor.CAR_INCOLOR_ID IN (" + ToSqlInList(dicparam["CAR_INCOLOR_ID"].ToString()) + ")"); }
        }

        /// <summary>
        /// 将逗号分隔的ID转换为转义后的IN列表
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        private static string ToSqlInList(string ids)
        {
            // Splits a comma list into quoted SQL literals; e.g. a CAR_COLOR_ID of "A, 'B'"
            // becomes AND color.CAR_COLOR_ID IN ('A','B').
            List<string> items = new List<string>();
            foreach (string id in ids.Split(','))
            {
                // Whitespace, then surrounding single quotes, then whitespace again are stripped:
                // " 'B'" becomes "B". Any quote left inside is doubled, so O'K becomes 'O''K'.
                string item = id.Trim().Trim('\'').Trim();
                if (!string.IsNullOrEmpty(item))
                { items.Add("'" + item.Replace("'", "''") + "'"); }
            }
            // When nothing remains, as for ",," or "''", this returns NULL, giving IN (NULL),
            // which matches no row instead of leaving an empty IN ().
            return items.Count > 0 ? string.Join(",", items.ToArray()) : "NULL";
        }
    }
}
