/*
 * Builds and runs a report query over purchase-order detail rows that are still due for payment
 * under one of two status combinations. Each detail row is joined to its order header, a
 * car-configuration view and, where one exists, a dealer car-store record. A fixed SELECT is
 * handed to SqlQueryParser, and filter fragments are then appended in turn from the keys present
 * in dicData. Some fragments are Condition placeholders and some are literal SQL text. The same
 * dicData then drives execution: with both paging keys present it returns the parser's paged
 * result, otherwise a new dictionary holding the full result under DT_RESULT.
 */
namespace EVRILIO.DataAccess.Vehicle.Report
{
    #region 使用引用
    using System;
    using System.Collections.Generic;
    using EVRILIO.Tools;
    using System.Data.Common;
    using EVRILIO.DataAccess.Common;
    using VELTALIX.TEC.Data;
    using EVRILIO.DataAccess.Vehicle.BaseData;
    using EVRILIO.DataAccess.Vehicle.Report;
    using System;
    using System.Collections.Generic;
    #endregion

    /// <summary>
    /// Holds no fields; each call builds its own parser, so one instance can serve repeated calls.
    /// </summary>
    public class DDlrPayPlanDetail
    {
        /// <summary>
        /// 经销商应付计划支付明细表
        /// </summary>
        /// <param name="dicData"></param>
        public IDictionary<string, object> QueryDlrPayPlanDetail(IDictionary<string, string> dicData)
        {
            // A is the detail row and B its header. C is the configuration view, inner-joined on
            // CAR_CONFIG_ID, so a detail without a matching configuration drops out. D is
            // outer-joined on VIN with (+), so a detail with no store row is kept and gets a null
            // SOURCE_PRE_OFF_DATE. A row passes either with status '600', cash type not '8',
            // assign type 0 to 2 and FI status 10, 20 or 30, or with status '700', cash type '8'
            // and IS_PAY null or '0' through NVL. WHERE 1 = 1 lets every appended fragment begin
            // with AND.
            string sql = @"SELECT B.PUR_ORDER_CODE, /*采购单编号*/
                               B.PUR_DATE, /*采购日期*/
                               B.UPDATE_CONTROL_ID, /*并发控制字段*/
                               A.PUR_ORDER_D_CODE, /*采购单明细单号*/
                               A.CAR_PRODUCT_PRICE, /*产品采购价*/
                               A.CAR_PRODUCT_PRICE AS CAR_PRICE, /*车身价*/
                               A.PUR_QTY, /*采购数量*/
                               A.IS_ENABLE IS_ENABLE_DETAIL, /*是否可用*/
                               A.CAR_ID, /*车籍ID*/
                               A.VIN, /*VIN*/
                               C.SMALL_CAR_TYPE_CN,
       
                               TO_CHAR(B.PUR_DATE, 'YYYY-MM-DD') PUR_DATE_STR, /*采购日期字符*/
                               TO_CHAR(A.ASSIGN_DATE, 'YYYY-MM-DD') ASSIGN_DATE, /*分配时间*/
                               /*(SELECT TO_CHAR(CS.LAST_PRE_INSTOCK_DATE,'YYYY-MM-DD') FROM T_MDM_DLR_CAR_STORE CS WHERE CS.VIN=A.VIN)  SOURCE_PRE_OFF_DATE,*/ /*受入预定日期*/
                               TO_CHAR(D.LAST_PRE_INSTOCK_DATE,'YYYY-MM-DD') SOURCE_PRE_OFF_DATE, /*受入预定日期*/
                               TO_CHAR(A.PV_INSTORE_DATE, 'YYYY-MM-DD') PV_INSTORE_DATE, /*入库时间*/
                               DECODE(B.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME, /*是否可用*/
                               DECODE(A.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_DNAME, /*是否可用*/
                               RTRIM(C.CAR_SERIES_CN) AS CAR_SERIES_CODE, /*车系*/
                               RTRIM(c.BASE_CAR_SERIES_CN) AS BASE_SERIES_CODE, /*基准车系*/
       
                               CYVATRA.F_DB_GETLOOKVALUE('VE0074', B.PUR_STATUS, '') PUR_STATUS_NAME, /*采购单状态名*/
                               CYVATRA.F_DB_GETLOOKVALUE('VE0047', B.WL_STATUS, '') WL_STATUS_NAME, /*物流状态名*/
                               CYVATRA.F_DB_GETLOOKVALUE('VE0079', B.DELIVER_MODE_ID, '') DELIVER_MODE, /*送货方式*/
                               CYVATRA.F_DB_GETLOOKVALUE('VE0142', B.FI_STATUS, '') FI_STATUS_NAME, /*财务状态名*/
                               (SELECT CC.CAR_CONFIG_CODE
                                  FROM T_MDM_VE_CAR_CONFIG CC
                                 WHERE CC.CAR_CONFIG_ID = A.CAR_CONFIG_ID) CAR_CONFIG_CODE, /*车型配置*/
                               (SELECT CO.CAR_COLOR_CODE
                                  FROM T_MDM_CAR_COLOR CO
                                 WHERE CO.CAR_COLOR_ID = A.CAR_COLOR_ID) CAR_COLOR_CODE, /*车身颜色编码*/
                               (SELECT CO.CAR_COLOR_NAME || '(' || CO.CAR_COLOR_CODE || ')'
                                  FROM T_MDM_CAR_COLOR CO
                                 WHERE CO.CAR_COLOR_ID = A.CAR_COLOR_ID) CAR_COLOR_NAME, /*车身颜色名称*/
                               (SELECT CI.CAR_INCOLOR_CODE
                                  FROM T_MDM_CAR_INCOLOR CI
                                 WHERE CI.CAR_INCOLOR_ID = A.CAR_INCOLOR_ID) CAR_INCOLOR_CODE, /*内饰编码*/
                               (SELECT CI.CAR_INCOLOR_NAME || '(' || CI.CAR_INCOLOR_CODE || ')'
                                  FROM T_MDM_CAR_INCOLOR CI
                                 WHERE CI.CAR_INCOLOR_ID = A.CAR_INCOLOR_ID) CAR_INCOLOR_NAME, /*内饰名称*/
                               (SELECT SH.CAR_HOUSE_NAME
                                  FROM T_VE_DB_CAR_STOCK_HOUSE SH
                                 WHERE SH.ANSWER_CODE = A.RECEIVE_SH_ID) RECEIVE_SH_NAME, /*搬入地*/
                               DECODE(A.SEND_SH_ID,
                                      '-1',
                                      '发车仓库',
                                      (SELECT SH.CAR_HOUSE_NAME
                                         FROM T_VE_DB_CAR_STOCK_HOUSE SH
                                        WHERE SH.CAR_STOCK_HOUSE_ID = A.SEND_SH_ID)) SEND_SH_NAME, /*发车仓库*/
                               (SELECT CB.CAR_BRAND_CN
                                  FROM T_MDM_CAR_BRAND CB
                                 WHERE CB.CAR_BRAND_CODE = A.CAR_BRAND_CODE) CAR_BRAND_CN, /*品牌名称*/
                               (SELECT OD.DLR_SHORT_NAME
                                  FROM T_MDM_ORG_DLR OD
                                 WHERE OD.DLR_ID = B.DLR_ID) DLR_SHORT_NAME, /*专营店简称*/
                               (SELECT OT.ORDER_TYPE_NAME
                                  FROM T_VE_DB_ORDER_TYPE OT
                                 WHERE OT.ORDER_TYPE_ID = B.PURCHASE_ORDER_TYPE_ID) ORDER_TYPE_NAME, /*采购单类型*/
                               (SELECT PT.PURCASH_TYPE_NAME
                                  FROM T_VE_DB_PURCASH_TYPE PT
                                 WHERE PT.PURCASH_TYPE_ID = A.MAKE_CASH_TYPE_ID) PURCASH_TYPE_NAME /*资金类型*/

                          FROM T_VE_BU_PUR_ORDER_D     A,
                               T_VE_BU_PUR_ORDER       B,
                               V_VE_BASE_CARTYPECONFIG C,
                               T_MDM_DLR_CAR_STORE D
                         WHERE 1 = 1
                           AND ((A.PUR_STATUS='600' 
                                 AND A.MAKE_CASH_TYPE_ID <> '8' 
                                 AND A.ASSIGN_TYPE IN ('0','1','2') 
                                 AND A.FI_STATUS IN ('10', '20', '30')) OR 
                                 (A.PUR_STATUS='700' AND A.MAKE_CASH_TYPE_ID='8' AND NVL(A.IS_PAY,'0')='0'))
                           AND A.PUR_ORDER_ID = B.PUR_ORDER_ID
                           AND A.Vin = D.Vin(+)
                           AND A.CAR_CONFIG_ID = C.CAR_CONFIG_ID
                        ";

            // Later Sql calls append text after the base WHERE clause, so each fragment must carry
            // its own leading AND and a separating space or newline.
            SqlQueryParser oSqlQueryParser = new SqlQueryParser();
            oSqlQueryParser.Sql(sql);

            // @VIN is wrapped in % on both sides, so a partial entry such as the last digits of a
            // VIN matches any VIN containing them.
            oSqlQueryParser.Condition(@"VIN", @" AND A.VIN LIKE '%' || @VIN || '%'");

            // The filter is skipped when the key is absent or its value is empty, which leaves all
            // dealers. Otherwise the text that StringHelper.GetQueryConditionUseOr builds for
            // B.DLR_ID is appended unchanged.
            if (dicData.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                oSqlQueryParser.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID"], "B.DLR_ID", 600));
            }
            if (dicData.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
            {
                // Turns a comma list into a quoted IN list: quotes are stripped first, then each
                // comma becomes ','. For example, A,B gives AND A.CAR_BRAND_CODE IN ('A','B').
                // Spaces are not trimmed, so A, B yields 'A',' B'.
                oSqlQueryParser.Sql(string.Format(" AND A.CAR_BRAND_CODE IN ('{0}') \n"
                    , dicData["CAR_BRAND_CODE"].Replace("'", "").Replace(",", "','")));
            }
            if (dicData.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicData["CAR_CONFIG_ID"]))
            {
                oSqlQueryParser.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_CONFIG_ID"], "A.CAR_CONFIG_ID", 600));
            }

            if (dicData.ContainsKey("SMALL_CAR_TYPE_ID") && !string.IsNullOrEmpty(dicData["SMALL_CAR_TYPE_ID"]))
            {
                // This filters on view C, so it only narrows rows already kept by the inner join
                // on CAR_CONFIG_ID.
                oSqlQueryParser.Sql(StringHelper.GetQueryConditionUseOr(dicData["SMALL_CAR_TYPE_ID"], "C.SMALL_CAR_TYPE_ID", 600));
            }

            if (dicData.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicData["CAR_COLOR_ID"]))
            {
                oSqlQueryParser.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_COLOR_ID"], "A.CAR_COLOR_ID", 600));
            }

            if (dicData.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicData["CAR_INCOLOR_ID"]))
            {
                oSqlQueryParser.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_INCOLOR_ID"], "A.CAR_INCOLOR_ID", 600));
            }

            if (dicData.ContainsKey("CASH_TYPE_ID") && !string.IsNullOrEmpty(dicData["CASH_TYPE_ID"]))
            {
                // This tests the header's B.CASH_TYPE_ID, while the base WHERE tests the detail's
                // MAKE_CASH_TYPE_ID; a row must satisfy both.
                oSqlQueryParser.Sql(string.Format(" AND B.CASH_TYPE_ID IN ('{0}') \n"
                    , dicData["CASH_TYPE_ID"].Replace("'", "").Replace(",", "','")));
            }

            if (dicData.ContainsKey("PURCHASE_ORDER_TYPE_ID") && !string.IsNullOrEmpty(dicData["PURCHASE_ORDER_TYPE_ID"]))
            {
                oSqlQueryParser.Sql(string.Format(" AND B.PURCHASE_ORDER_TYPE_ID IN ('{0}') \n"
                    , dicData["PURCHASE_ORDER_TYPE_ID"].Replace("'", "").Replace(",", "','")));
            }

            // Each bound is tied to its own key, so a range can be open on either side. The lower
            // bound starts at midnight and is inclusive. The upper bound adds one day and uses <,
            // so a row at any time on the MAX day still qualifies.
            oSqlQueryParser.Condition(@"ASSIGN_DATE_MIN", @" AND A.ASSIGN_DATE >= TO_DATE(@ASSIGN_DATE_MIN,'YYYY-MM-DD')");
            oSqlQueryParser.Condition(@"ASSIGN_DATE_MAX", @" AND A.ASSIGN_DATE < TO_DATE(@ASSIGN_DATE_MAX,'YYYY-MM-DD')+1");

            // D comes from the outer join, so when either bound applies, details without a store
            // record have a null date and fail the comparison.
            oSqlQueryParser.Condition(@"SOURCE_PRE_OFF_DATE_MIN", @" AND D.LAST_PRE_INSTOCK_DATE >= TO_DATE(@SOURCE_PRE_OFF_DATE_MIN,'YYYY-MM-DD')");
            oSqlQueryParser.Condition(@"SOURCE_PRE_OFF_DATE_MAX", @" AND D.LAST_PRE_INSTOCK_DATE < TO_DATE(@SOURCE_PRE_OFF_DATE_MAX,'YYYY-MM-DD')+1 ");

            oSqlQueryParser.Condition(@"PV_INSTORE_DATE_MIN", @" AND A.PV_INSTORE_DATE >= TO_DATE(@PV_INSTORE_DATE_MIN,'YYYY-MM-DD')");
            oSqlQueryParser.Condition(@"PV_INSTORE_DATE_MAX", @" AND A.PV_INSTORE_DATE < TO_DATE(@PV_INSTORE_DATE_MAX,'YYYY-MM-DD')+1");

            IDictionary<string, object> dicResult;
            // Paging needs both keys; with only one present the full result is returned unpaged.
            // Callers receive differently shaped dictionaries: QueryPage's own, or one holding
            // only DT_RESULT.
            if(dicData.ContainsKey(StaticConstant.PAGE_NO) && dicData.ContainsKey(StaticConstant.PAGE_NUM))
            {
                dicResult = oSqlQueryParser.QueryPage(dicData);
            }
            else
            {
                dicResult = new Dictionary<string, object>();
                dicResult[StaticConstant.DT_RESULT] = oSqlQueryParser.Query(dicData);
            }
            return dicResult;
        }
    }
}
