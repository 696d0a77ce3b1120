/*
 * Builds and runs two Oracle report queries over delivered sales order lines, using SqlQueryParser
 * to chain fixed SQL text with optional, parameter-bound filter fragments whose textual order must
 * stay exact. QueryCustRecommendOrderSummary returns one numbered row per order line. The rows
 * come from a UNION ALL of sale types 1, 5 and 6, linked to a customer intent through the order
 * header, and sale type 2, linked through the order log. It returns the full set or a page
 * depending on IS_ALL. QuerySummaryBuyType returns a DataTable of per-car-type counts and
 * percentage strings. Both read DLR_ID, BEGIN_DATE and END_DATE from the caller's dictionary and
 * repeat the same dealer and delivery-date filters inside every sub-query.
 */
using System.Data;
using System.Data.OleDb;
using System.Collections.Generic;
using EVRILIO.DataAccess.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// Holds no fields. Each query method builds its own SqlQueryParser, so calls share no state
    /// and need no set-up order.
    /// </summary>
    public class DCustRecommendOrderSummary
    {
         #region "客户推荐订单统计表"
        /// <summary>
        /// 初始化客户推荐订单统计表Frm
        /// </summary>
        public IDictionary<string, object> InitFrmCustRecommendOrderSummary(IDictionary<string, object> dicData)
        {
            // A new, empty dictionary is created on every call, so the form starts with no values
            // supplied by this method.
            IDictionary<string, object> dic = new Dictionary<string, object>();

            // The caller receives an empty dictionary, never null.
            return dic;
        }
          /// <summary>
        /// 客户推荐订单统计表
        /// </summary>
        public IDictionary<string, object> QueryCustRecommendOrderSummary(IDictionary<string, object> dicData)
        {
            // One parser instance collects the whole statement for both UNION ALL branches. Every
            // Sql call appends at the end, so the order of calls below is the order of the final
            // SQL text.
            var sqlBuilder = new SqlQueryParser();

            // Opens the outer SELECT that numbers rows with rownum as xuhao over the derived table
            // t, then starts the first branch. The derived table is closed later by the ") t"
            // fragment. The WHERE 1 = 1 lets every later fragment begin with AND. In this branch
            // the view, the trade-in car sale and the customer intent IC are LEFT JOINs, so an
            // order line without a matching intent still appears, with null recommender columns.
            // The delivery order join is inner, so only lines with a delivery order row are
            // listed. DELIVERY_DATE falls back to PRE_DELIVERY_DATE when the delivery order has
            // none.
            sqlBuilder.Sql(
                        " select rownum xuhao,t.* from (\r\n"+
                        "                        select \r\n"+
                        "       D.SALE_CONTRACT_CODE, /*合同编号*/\r\n"+
                        "       vp.CAR_SERIES_CODE, /*车系*/\r\n" +
                        "       vp.CAR_SERIES_CNCODE, /*车系中文名*/\r\n" +
                        "       vp.BASE_SERIES_CODE, /*基准车系*/\r\n" +
                        "       vp.BASE_SERIES_CNCODE, /*基准车系中文名*/\r\n" +
                        "       vp.SMALL_CAR_TYPE_CODE, /*车型编号*/\r\n" +
                        "       vp.SMALL_CAR_TYPE_CN, /*车型名称*/\r\n" +
                        "       vp.CAR_CONFIG_CODE, /*18位码*/\r\n" +
                        "       vp.CAR_COLOR_NAME, /*车身颜色*/\r\n" +
                        "       vp.CAR_INCOLOR_NAME, /*内饰颜色*/\r\n" +
                        "       D.VIN as VIN, /*VIN码*/\r\n"+
                        "       f_cyvatra_get_dlrname_by_dlrid(m.dlr_id) dlr_name,\r\n" +
                        "       \r\n" +
                        "       (SELECT t.cust_name\r\n" +
                        "          FROM t_mdm_dlr_cust_info T\r\n" +
                        "         WHERE T.dlr_cust_no = M.BUY_CUST_ID) AS BUY_CUST_NAME, /*客户名称*/\r\n" +
                        "       (SELECT T.CUST_NAME\r\n" +
                        "          FROM t_mdm_dlr_cust_info T\r\n" +
                        "         WHERE t.dlr_cust_no = ic.retain_recommend_code) AS RECOMMEND_CUST_NAME, /*推荐人*/\r\n" +
                        "       IC.Retain_Recommend_Card_Code Recommend_Card_Code,\r\n" +
                        "       IC.IC_CARD_NO IC_CARD_NO,\r\n" +
                        "       ic.retain_relation_code AS RETAIN_RELATION_CODE,\r\n"+
                        "       f_db_getlookvalue('DB0019', ic.retain_relation_code, '') as RETAIN_RELATION_NAME, /*保有客户与介绍人关系*/\r\n" +
                        "       M.Buy_Modle_Id,\r\n" +
                        "       f_db_getlookvalue('DB0004', m.buy_modle_id, '') AS BUY_MODLE_DESC, /*购买形态*/\r\n" +
                        "       \r\n" +
                        "       D.REPLACE_CAR_BRAND, /*置换车辆品牌*/\r\n" +
                        "       D.REPLACE_CAR_NO, /*置换车辆车牌*/\r\n" +
                        "       (SELECT E.EMP_NAME\r\n" +
                        "          FROM t_mdm_org_employee E\r\n" +
                        "         WHERE E.EMP_ID = M.CA_EMP_ID\r\n" +
                        "           AND e.is_enable = '1') AS CA_NAME, /*销售顾问*/\r\n" +
                        "       \r\n" +
                        "      NVL( DLE.DELIVERY_DATE,PRE_DELIVERY_DATE)  DELIVERY_DATE/*交车时间*/\r\n"+
                        "  FROM T_VE_BU_SALE_ORDER M\r\n" +
                        " INNER JOIN T_VE_BU_SALE_ORDER_D D ON D.SALE_ORDER_ID = M.SALE_ORDER_ID /*销售订单明细 */\r\n" +
                        "\r\n" +
                        "  LEFT JOIN V_VE_BASE_CARTYPECONFIGCOLOR VP ON VP.CAR_CONFIG_ID = D.CAR_CONFIG_ID\r\n" +
                        "                                           and vp.car_color_id = d.car_color_id\r\n" +
                        "                                           and vp.car_incolor_id = d.car_incolor_id /*车的视图*/\r\n" +
                        "  JOIN T_VE_BU_DELIVERY_ORDER DLE ON D.SALE_ORDER_D_ID = DLE.SALE_ORDER_D_ID\r\n" +
                        "  LEFT JOIN T_MDM_DLR_CAR_SALE SLE2 ON D.REPLACE_VIN = SLE2.VIN\r\n" +
                        "                                   AND SLE2.IS_ENABLE = '1'\r\n" +
                        "  LEFT JOIN T_MDM_DLR_CUST_INTENT IC ON ic.intent_cust_no = m.cust_intent_id\r\n" +
                        "                                    AND IC.IS_ENABLE = '1'\r\n" +
                        " where 1 = 1\r\n"+
                        "   AND D.IS_ENABLE = '1'\r\n" +
                        "   AND DLE.IS_ENABLE = '1'\r\n" +
                        "   AND D.SALE_ORDER_STATE = '05' /*预交车，交车*/\r\n" +
                        "   and m.sale_type_id in ('1','5','6')\r\n"+
                        "   AND NVL(D.ABNORMAL_STATE, 'XX') NOT IN ('10', '11', '15') /*不等于作废，已退订，已销退*/");

            // The dealer clause is added only when the key exists and its string form is not
            // empty. A missing key or an empty string leaves dealers unfiltered. A key that is
            // present but holds null throws NullReferenceException at ToString.
            if (dicData.ContainsKey("DLR_ID") && dicData["DLR_ID"].ToString() != string.Empty)
            {
                // This is the keyed overload: the first argument names the parameter that the
                // @DLR_ID placeholder in the fragment refers to, bound as VarChar.
                sqlBuilder.Sql("DLR_ID", " AND M.DLR_ID IN (@DLR_ID) ", DbDataType.VarChar);
            }

          // Unlike DLR_ID, this call has no ContainsKey check in front of it. Any decision to keep
          // or drop the clause rests with SqlQueryParser's keyed overload.
          sqlBuilder.Sql("Buy_Modle_Id", " AND M.Buy_Modle_Id = @Buy_Modle_Id", DbDataType.VarChar);

            // IS_RECOMMEND only narrows the first branch. When it is missing, empty, or any value
            // other than "0" or "1", no recommender condition is added here.
            if (dicData.ContainsKey("IS_RECOMMEND") && !string.IsNullOrEmpty(dicData["IS_RECOMMEND"].ToString()))
            {
                // When the value is "0", the condition keeps two kinds of line. The first is a
                // line whose customer source is 10 or 11 and which has an IC card number. The
                // second is a line whose source is 2 and which has a recommend card code. Because
                // IC is a LEFT JOIN, this also drops lines with no matching intent.
                if (dicData["IS_RECOMMEND"].ToString()== "0")
                {
                    // The fragment has no leading space. It relies on the previous fragment ending
                    // in whitespace, or on the parser adding a separator.
                    sqlBuilder.Sql("AND ((IC.CUSTOMER_SOURCE IN ('10','11') AND IC.Ic_Card_No IS NOT NULL) OR (IC.CUSTOMER_SOURCE='2' AND IC.RETAIN_RECOMMEND_CARD_CODE IS NOT NULL)) ");
                }
                else if (dicData["IS_RECOMMEND"].ToString()== "1")
                {
                    // With "1", only source 2 with a recommend card code is kept. This is the same
                    // condition the second branch always applies.
                    sqlBuilder.Sql(" AND IC.CUSTOMER_SOURCE='2' AND IC.RETAIN_RECOMMEND_CARD_CODE IS NOT NULL ");
                }
            }

            // Writes the AND for the date range. The two following keyed fragments are expected to
            // complete it as "DLE.DELIVERY_DATE BETWEEN ... AND ...", so these three calls must
            // stay together and in this order.
            sqlBuilder.Sql(" AND  ");
            // BEGIN_DATE is a string parsed by TO_DATE with mask 'YYYY-MM-DD HH24:MI:SS', so the
            // caller must send date and time in that exact layout. BETWEEN includes both ends.
            sqlBuilder.Sql("BEGIN_DATE", "   DLE.DELIVERY_DATE BETWEEN TO_DATE(@BEGIN_DATE, 'YYYY-MM-DD HH24:MI:SS') ", DbDataType.VarChar);
            // END_DATE uses the same mask. A value with only a date part would not match the
            // mask's time portion.
            sqlBuilder.Sql("END_DATE", "   AND TO_DATE(@END_DATE, 'YYYY-MM-DD HH24:MI:SS')", DbDataType.VarChar);

            // UNION ALL keeps duplicates, so a line that satisfies both branches would be listed
            // twice. In practice the sale type filters ('1','5','6' versus '2') keep the branches
            // apart.
            sqlBuilder.Sql("UNION ALL");
      // Second branch, for sale type 2. It selects the same columns in the same order as the first
      // branch, because UNION ALL pairs columns by position: adding or moving a column in one
      // branch requires the same change in the other. Here the intent IC is reached through
      // T_VE_BU_SALE_ORDER_LOG rows with OPERATE_TYPE '24', whose LINK_ORDER_ID points to the
      // intent. Both joins are inner, so a line without such a log row and an enabled intent is
      // left out.
      sqlBuilder.Sql(" SELECT D.SALE_CONTRACT_CODE, /*合同编号*/\r\n" +
                        "       vp.CAR_SERIES_CODE, /*车系*/\r\n" +
                        "       vp.CAR_SERIES_CNCODE, /*车系中文名*/\r\n" +
                        "       vp.BASE_SERIES_CODE, /*基准车系*/\r\n" +
                        "       vp.BASE_SERIES_CNCODE, /*基准车系中文名*/\r\n" +
                        "       vp.SMALL_CAR_TYPE_CODE, /*车型编号*/\r\n" +
                        "       vp.SMALL_CAR_TYPE_CN, /*车型名称*/\r\n" +
                        "       vp.CAR_CONFIG_CODE, /*18位码*/\r\n" +
                        "       vp.CAR_COLOR_NAME, /*车身颜色*/\r\n" +
                        "       vp.CAR_INCOLOR_NAME, /*内饰颜色*/\r\n" +
                        "       D.VIN as VIN, /*VIN码*/\r\n" +
                        "       f_cyvatra_get_dlrname_by_dlrid(m.dlr_id) dlr_name,\r\n" +
                        "       \r\n" +
                        "       (SELECT t.cust_name\r\n" +
                        "          FROM t_mdm_dlr_cust_info T\r\n" +
                        "         WHERE T.dlr_cust_no = M.BUY_CUST_ID) AS BUY_CUST_NAME, /*客户名称*/\r\n" +
                        "       (SELECT T.CUST_NAME\r\n" +
                        "          FROM t_mdm_dlr_cust_info T\r\n" +
                        "         WHERE t.dlr_cust_no = ic.retain_recommend_code) AS RECOMMEND_CUST_NAME, /*推荐人*/\r\n" +
                        "       IC.Retain_Recommend_Card_Code Recommend_Card_Code,\r\n" +
                        "       IC.IC_CARD_NO IC_CARD_NO,\r\n" +
                        "       ic.retain_relation_code AS RETAIN_RELATION_CODE,\r\n" +
                        "       f_db_getlookvalue('DB0019', ic.retain_relation_code, '') as RETAIN_RELATION_NAME, /*保有客户与介绍人关系*/\r\n" +
                        "       M.Buy_Modle_Id,\r\n" +
                        "       f_db_getlookvalue('DB0004', m.buy_modle_id, '') AS BUY_MODLE_DESC, /*购买形态*/\r\n" +
                        "       \r\n" +
                        "       D.REPLACE_CAR_BRAND, /*置换车辆品牌*/\r\n" +
                        "       D.REPLACE_CAR_NO, /*置换车辆车牌*/\r\n" +
                        "       (SELECT E.EMP_NAME\r\n" +
                        "          FROM t_mdm_org_employee E\r\n" +
                        "         WHERE E.EMP_ID = M.CA_EMP_ID\r\n" +
                        "           AND e.is_enable = '1') AS CA_NAME, /*销售顾问*/\r\n" +
                        "       \r\n" +
                        "      NVL( DLE.DELIVERY_DATE,PRE_DELIVERY_DATE)  DELIVERY_DATE/*交车时间*/\r\n" +
          "FROM T_VE_BU_SALE_ORDER M\r\n" +
        " INNER JOIN T_VE_BU_SALE_ORDER_D D ON D.SALE_ORDER_ID = M.SALE_ORDER_ID /*销售订单明细 */\r\n" +
        "  JOIN T_VE_BU_SALE_ORDER_LOG LG\r\n" +
          "     ON LG.SALE_ORDER_D_ID = D.SALE_ORDER_D_ID\r\n" +
          "    AND LG.OPERATE_TYPE = '24'\r\n" +
           "   JOIN T_MDM_DLR_CUST_INTENT IC\r\n" +
          "     ON ic.intent_cust_no = LG.LINK_ORDER_ID\r\n" +
          "    AND IC.IS_ENABLE = '1'\r\n" +
        "  LEFT JOIN V_VE_BASE_CARTYPECONFIGCOLOR VP ON VP.CAR_CONFIG_ID = D.CAR_CONFIG_ID\r\n" +
        "                                           and vp.car_color_id = d.car_color_id\r\n" +
        "                                           and vp.car_incolor_id = d.car_incolor_id /*车的视图*/\r\n" +
        "  JOIN T_VE_BU_DELIVERY_ORDER DLE ON D.SALE_ORDER_D_ID = DLE.SALE_ORDER_D_ID\r\n" +
        "  LEFT JOIN T_MDM_DLR_CAR_SALE SLE2 ON D.REPLACE_VIN = SLE2.VIN\r\n" +
        "                                   AND SLE2.IS_ENABLE = '1' \r\n" +

        " where 1 = 1\r\n" +
        "   AND D.IS_ENABLE = '1'\r\n" +
        "   AND DLE.IS_ENABLE = '1'\r\n" +
        "   AND D.SALE_ORDER_STATE = '05' /*交车*/\r\n" +
        "   and m.sale_type_id = '2'\r\n" +
        "   AND NVL(D.ABNORMAL_STATE, 'XX') NOT IN ('10', '11', '15') /*不等于作废，已退订，已销退*/");

      // Repeats the dealer filter for the second branch. Each branch has its own WHERE, so a
      // filter added to only one branch would leave the other unfiltered.
      if (dicData.ContainsKey("DLR_ID") && dicData["DLR_ID"].ToString() != string.Empty)
      {
        // The same DLR_ID parameter name is used again; both placeholders refer to the same caller
        // value.
        sqlBuilder.Sql("DLR_ID", " AND M.DLR_ID IN (@DLR_ID) ", DbDataType.VarChar);
      }

      // Applies the same Buy_Modle_Id fragment to the second branch, again with no ContainsKey
      // check.
      sqlBuilder.Sql("Buy_Modle_Id", " AND M.Buy_Modle_Id = @Buy_Modle_Id", DbDataType.VarChar);

                      // This recommender condition is added unconditionally, whatever IS_RECOMMEND
                      // holds. The second branch therefore only ever returns source 2 intents that
                      // carry a recommend card code.
                      sqlBuilder.Sql(" AND IC.CUSTOMER_SOURCE='2' AND IC.RETAIN_RECOMMEND_CARD_CODE IS NOT NULL ");
              

            // Opens the date range for the second branch. It must stay directly before the
            // BEGIN_DATE and END_DATE fragments, for the same reason as in the first branch.
            sqlBuilder.Sql(" AND  ");
            // Filters on DLE.DELIVERY_DATE itself, not on the NVL fallback shown in the
            // DELIVERY_DATE column. Lines whose delivery date is null therefore fail the range
            // test.
            sqlBuilder.Sql("BEGIN_DATE", "   DLE.DELIVERY_DATE BETWEEN TO_DATE(@BEGIN_DATE, 'YYYY-MM-DD HH24:MI:SS') ", DbDataType.VarChar);
            // Closes the BETWEEN for the second branch, using the same mask and inclusive end as
            // the first.
            sqlBuilder.Sql("END_DATE", "   AND TO_DATE(@END_DATE, 'YYYY-MM-DD HH24:MI:SS')", DbDataType.VarChar);

            // Closes the derived table opened by "from (" in the first fragment. The alias t is
            // what the outer "t.*" and rownum refer to. Without it the statement does not parse.
            sqlBuilder.Sql(") t");

            // 是否全部 1全部      0 不是全部，分页
            if (dicData.ContainsKey("IS_ALL") && dicData["IS_ALL"].ToString() == "1")
            {
                // The full-result path builds its return dictionary with
                // ObjectExtentions.DicConstruct from the caller's dictionary, then adds the query
                // result to it.
                IDictionary<string, object> dic = ObjectExtentions.DicConstruct(dicData);
                // Runs the complete statement with no paging and stores the result under
                // StaticConstant.DT_RESULT. The null second argument is passed through to Query as
                // is.
                dic[StaticConstant.DT_RESULT] = sqlBuilder.Query(dicData, null);

                // Only IS_ALL exactly "1" takes this path. A missing key, "0" or any other value
                // falls to QueryPage.
                return dic;
            }
            else
                return sqlBuilder.QueryPage(dicData);
        }


        /// <summary>
        /// Builds one large statement: AA counts delivered lines per car type (series, base series,
        /// type code, type name), and LEFT JOINs BB to FF add further counts on those four columns.
        /// Absent counts become 0 through NVL. All six sub-queries take the same DLR_ID, BEGIN_DATE
        /// and END_DATE from dicParam, and their filters are spliced in right before each GROUP BY.
        /// </summary>
        public DataTable QuerySummaryBuyType(IDictionary<string, object> dicParam)
        {
            // A single parser collects the whole statement. The fragments below alternate between
            // fixed text and dynamic filters, so each fixed fragment begins exactly where the
            // previous dynamic one ends.
            var sqlBuilder = new SqlQueryParser();

            // The percentage columns are strings. A zero or null count gives the literal '0.00%'.
            // Otherwise the ratio is rounded to two decimals, multiplied by 100 and suffixed with
            // '%'. For example, TJ_NUM 3 over SALE_NUM 8 gives 0.375, rounded to 0.38, then '38%'.
            // DF_PERCENT and NDF_PERCENT divide by DD.HG_NUM instead of SALE_NUM: DF_NUM 2 over
            // HG_NUM 5 gives 0.4, then '40%'. The outer list exposes the trade-in rate as
            // HU_PERCENT. This fragment ends inside AA's WHERE, after the fixed filters that
            // exclude sale types 3, 4 and 7 and keep only enabled, delivered, non-voided lines.
            sqlBuilder.Sql(@"
                                SELECT CAR_SERIES_CNCODE,
                                       BASE_SERIES_CNCODE,
                                       SMALL_CAR_TYPE_CODE,
                                       SMALL_CAR_TYPE_CN,
                                       SALE_NUMS,
                                       TJ_NUM,
                                       TJ_PERCENT,
                                       ZG_NUM,
                                       ZG_PERCENT,
                                       HG_NUM,
                                       HU_PERCENT,
                                       DF_NUM,
                                       DF_PERCENT,
                                       NDF_NUM,
                                       NDF_PERCENT
                                  FROM (
                                            SELECT DISTINCT AA. CAR_SERIES_CNCODE,  /*车系*/
                                                       AA.BASE_SERIES_CNCODE, /*基准车系*/
                                                       AA.SMALL_CAR_TYPE_CODE, /*车型编号*/
                                                       AA.SMALL_CAR_TYPE_CN, /*车型名称*/
                                                       AA.SALE_NUM AS SALE_NUMS,/*总销量*/
                                                       
                                                       NVL(BB.TJ_NUM,0) AS TJ_NUM,/*推荐总量*/
                                                       DECODE(NVL(BB.TJ_NUM, 0),
                                                               0,
                                                               '0.00%',
                                                               ROUND(BB.TJ_NUM / AA.SALE_NUM, 2) * 100 || '%') AS TJ_PERCENT,
                                                       /*ROUND(BB.TJ_NUM /AA.SALE_NUM ,2)*100||'%' AS TJ_PERCENT,推荐率*/
                                                       NVL(CC.ZG_NUM,0) AS ZG_NUM,/*增购总量*/
                                                       DECODE(NVL(CC.ZG_NUM, 0),
                                                               0,
                                                               '0.00%',
                                                               ROUND(CC.ZG_NUM / AA.SALE_NUM, 2) * 100 || '%') AS ZG_PERCENT,
                                                       /*ROUND( CC.ZG_NUM /AA.SALE_NUM ,2)*100||'%' AS ZG_PERCENT,增购率*/
                                                       NVL(DD.HG_NUM,0) AS HG_NUM,/*换购总量*/
                                                       DECODE(NVL(DD.HG_NUM, 0),
                                                               0,
                                                               '0.00%',
                                                               ROUND(DD.HG_NUM / AA.SALE_NUM, 2) * 100 || '%') AS HU_PERCENT,
                                                       /*ROUND(DD.HG_NUM/AA.SALE_NUM,2)*100||'%' AS HU_PERCENT,换购率*/
                                                       NVL(EE.DF_NUM,0) AS DF_NUM,/*elrator*/
                                                        DECODE(NVL(EE.DF_NUM, 0),
                                                               0,
                                                               '0.00%',
                                                               ROUND(EE.DF_NUM / DD.HG_NUM, 2) * 100 || '%') AS DF_PERCENT,
                                                       --ROUND(EE.DF_NUM/DD.HG_NUM,2)*100||'%' AS DF_PERCENT,
                                                       NVL(FF.NDF_NUM,0) AS NDF_NUM,/*非东风*/
                                                       DECODE(NVL(FF. NDF_NUM, 0),
                                                               0,
                                                               '0.00%',
                                                               ROUND(FF. NDF_NUM / DD.HG_NUM, 2) * 100 || '%') AS NDF_PERCENT
                                                       --ROUND(FF. NDF_NUM/DD.HG_NUM,2)*100||'%' AS NDF_PERCENT
                                                  FROM (
                                                        /* 销量 */
                                                        SELECT VP.CAR_SERIES_CNCODE, /*车系*/
                                                                VP.BASE_SERIES_CNCODE， /*基准车系*/ 
                                                                VP.SMALL_CAR_TYPE_CODE, /*车型编号*/
                                                                VP.SMALL_CAR_TYPE_CN ,/*车型名称*/
                                                                COUNT(D.SALE_ORDER_ID) AS SALE_NUM /*销量*/
                                                          FROM T_VE_BU_SALE_ORDER M
                                                          INNER JOIN T_VE_BU_SALE_ORDER_D D ON D.SALE_ORDER_ID = M.SALE_ORDER_ID /*销售订单明细 */
 INNER JOIN V_VE_BASE_CARTYPECONFIGCOLOR VP ON VP.CAR_CONFIG_ID = D.CAR_CONFIG_ID
                                           AND VP.CAR_COLOR_ID = D.CAR_COLOR_ID
                                           AND VP.CAR_INCOLOR_ID = D.CAR_INCOLOR_ID
 INNER JOIN T_VE_BU_DELIVERY_ORDER DLE ON D.SALE_ORDER_D_ID = DLE.SALE_ORDER_D_ID
 WHERE 1 = 1
   AND M.IS_ENABLE = '1'
   AND D.IS_ENABLE = '1'
   AND VP.IS_ENABLE = '1'
   AND DLE.IS_ENABLE = '1'
   AND M.SALE_TYPE_ID NOT IN ('4','3','7')
   AND D.SALE_ORDER_STATE ='05' /*交车*/
   AND NVL(D.ABNORMAL_STATE, 'XX') NOT IN ('10', '11', '15') /*不等于作废，已退订，已销退*/     ");

                            // Dealer filter for AA, the total-sales sub-query. AA's counts are the
                            // denominators for TJ, ZG and HG percentages, so AA must be filtered
                            // the same way as the joined sub-queries.
                            if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].ToString() != string.Empty)
                            {
                                // Each sub-query carries its own @DLR_ID placeholder; all of them
                                // are bound to the one DLR_ID value.
                                sqlBuilder.Sql("DLR_ID", " AND M.DLR_ID IN (@DLR_ID) ", DbDataType.VarChar);
                            }
                            // Begins AA's date condition. It must be followed by the BEGIN_DATE
                            // and END_DATE fragments before the GROUP BY text that comes next.
                            sqlBuilder.Sql(" AND ");
                            // The range is on DLE.DELIVERY_DATE, inclusive at both ends, with the
                            // 'YYYY-MM-DD HH24:MI:SS' mask.
                            sqlBuilder.Sql("BEGIN_DATE", "  DLE.DELIVERY_DATE BETWEEN TO_DATE(@BEGIN_DATE, 'YYYY-MM-DD HH24:MI:SS')    ", DbDataType.VarChar);
                            // Completes AA's BETWEEN. The next fixed fragment starts with GROUP
                            // BY, so no other filter can be appended after this point for AA.
                            sqlBuilder.Sql("END_DATE", "  AND TO_DATE(@END_DATE, 'YYYY-MM-DD HH24:MI:SS') ", DbDataType.VarChar);

                            // Closes AA and opens BB, the recommended-sales count. BB's first
                            // branch takes intents linked by M.CUST_INTENT_ID with customer source
                            // 2 and a recommend card code, excluding sale types 3, 4 and 7. The
                            // intent and the customer info must both be enabled, since both joins
                            // are inner.
                            sqlBuilder.Sql(@"                                 GROUP BY VP.CAR_SERIES_CNCODE, /*车系*/
                                                                   VP.BASE_SERIES_CNCODE， /*基准车系*/ 
                                                                   VP.SMALL_CAR_TYPE_CODE, /*车型编号*/
                                                                   VP.SMALL_CAR_TYPE_CN /*车型名称*/
                                                        ) AA
                                                       LEFT  JOIN 
                                                       (
                                                        /*推荐客户 */
                                                        SELECT VP.CAR_SERIES_CNCODE, /*车系*/
                                                                VP.BASE_SERIES_CNCODE, /*基准车系*/
                                                                VP.SMALL_CAR_TYPE_CODE, /*车型编号*/
                                                                VP.SMALL_CAR_TYPE_CN /*车型名称*/,
                                                                COUNT(D.SALE_ORDER_ID) AS TJ_NUM /*推荐*/
                                                          FROM T_VE_BU_SALE_ORDER M
                                                         INNER JOIN T_VE_BU_SALE_ORDER_D D ON D.SALE_ORDER_ID = M.SALE_ORDER_ID /*销售订单明细 */
  INNER JOIN V_VE_BASE_CARTYPECONFIGCOLOR VP ON VP.CAR_CONFIG_ID =
                                               D.CAR_CONFIG_ID
                                           AND VP.CAR_COLOR_ID =
                                               D.CAR_COLOR_ID
                                           AND VP.CAR_INCOLOR_ID =
                                               D.CAR_INCOLOR_ID
 INNER JOIN T_MDM_DLR_CUST_INTENT I
                        ON I.INTENT_CUST_NO = M.CUST_INTENT_ID
                       AND I.IS_ENABLE = '1'
                     INNER JOIN T_MDM_DLR_CUST_INFO C
                        ON C.DLR_CUST_NO = I.DLR_CUST_NO
                       AND C.IS_ENABLE = '1'
 INNER JOIN T_VE_BU_DELIVERY_ORDER DLE ON D.SALE_ORDER_D_ID =
                                          DLE.SALE_ORDER_D_ID
 WHERE 1 = 1
   AND M.IS_ENABLE = '1'
   AND D.IS_ENABLE = '1'
   AND VP.IS_ENABLE = '1'
   AND M.SALE_TYPE_ID NOT IN ('4','3','7')
   AND I.CUSTOMER_SOURCE = '2'
   AND I.RETAIN_RECOMMEND_CARD_CODE IS NOT NULL
   AND DLE.IS_ENABLE = '1'
   AND D.SALE_ORDER_STATE = '05' /*交车*/
   AND NVL(D.ABNORMAL_STATE, 'XX') NOT IN ('10', '11', '15') /*不等于作废，已退订，已销退*/  ");
              
                                // Dealer filter for BB's first branch.
                                if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].ToString() != string.Empty)
                                {
                                    // Same parameter name and type as in every other sub-query.
                                    sqlBuilder.Sql("DLR_ID", " AND M.DLR_ID IN (@DLR_ID) ", DbDataType.VarChar);
                                }
                                // Opens BB's first date range, which must sit between the dealer
                                // filter and the GROUP BY that follows.
                                sqlBuilder.Sql(" AND ");
                                // Same inclusive delivery-date start as AA, so BB counts come from
                                // the same period as AA's totals.
                                sqlBuilder.Sql("BEGIN_DATE", "     DLE.DELIVERY_DATE BETWEEN TO_DATE(@BEGIN_DATE, 'YYYY-MM-DD HH24:MI:SS')    ", DbDataType.VarChar);
                                // Completes the range for BB's first branch.
                                sqlBuilder.Sql("END_DATE", "       AND TO_DATE(@END_DATE, 'YYYY-MM-DD HH24:MI:SS')      ", DbDataType.VarChar);

                                // Groups BB's first branch, then appends a UNION ALL branch for
                                // sale type 2 that finds the intent through T_VE_BU_SALE_ORDER_LOG
                                // rows with OPERATE_TYPE '24', as the detail report does. Because
                                // the two branches are not summed, BB can hold two rows for one
                                // car type. Each row joins to the matching AA row, and the outer
                                // SELECT DISTINCT only removes rows that are identical in every
                                // column.
                                sqlBuilder.Sql(@"                  GROUP BY VP.CAR_SERIES_CNCODE, /*车系*/
                                            VP.BASE_SERIES_CNCODE， /*基准车系*/
                                            VP.SMALL_CAR_TYPE_CODE, /*车型编号*/
                                            VP.SMALL_CAR_TYPE_CN /*车型名称*/
                                            UNION ALL
                                            SELECT VP.CAR_SERIES_CNCODE, /*车系*/
                                                VP.BASE_SERIES_CNCODE, /*基准车系*/
                                                VP.SMALL_CAR_TYPE_CODE, /*车型编号*/
                                                VP.SMALL_CAR_TYPE_CN /*车型名称*/,
                                                COUNT(D.SALE_ORDER_ID) AS TJ_NUM /*推荐*/
                                            FROM T_VE_BU_SALE_ORDER M
                                            INNER JOIN T_VE_BU_SALE_ORDER_D D
                                                ON D.SALE_ORDER_ID = M.SALE_ORDER_ID /*销售订单明细 */
                                            INNER JOIN V_VE_BASE_CARTYPECONFIGCOLOR VP
                                                ON VP.CAR_CONFIG_ID = D.CAR_CONFIG_ID
                                            AND VP.CAR_COLOR_ID = D.CAR_COLOR_ID
                                            AND VP.CAR_INCOLOR_ID = D.CAR_INCOLOR_ID
                                            INNER JOIN T_VE_BU_SALE_ORDER_LOG LG
                                                ON LG.SALE_ORDER_D_ID = D.SALE_ORDER_D_ID
                                            AND LG.OPERATE_TYPE = '24'
                                            INNER JOIN T_MDM_DLR_CUST_INTENT I
                                                ON I.INTENT_CUST_NO = LG.LINK_ORDER_ID
                                            AND I.IS_ENABLE = '1'
                                            INNER JOIN T_MDM_DLR_CUST_INFO C
                                                ON C.DLR_CUST_NO = I.DLR_CUST_NO
                                            AND C.IS_ENABLE = '1'
                                            INNER JOIN T_VE_BU_DELIVERY_ORDER DLE
                                                ON D.SALE_ORDER_D_ID = DLE.SALE_ORDER_D_ID
                                            WHERE 1 = 1
                                            AND M.IS_ENABLE = '1'
                                            AND D.IS_ENABLE = '1'
                                            AND VP.IS_ENABLE = '1'
                                            AND M.SALE_TYPE_ID = '2'
                                            AND I.CUSTOMER_SOURCE = '2'
                                            AND I.RETAIN_RECOMMEND_CARD_CODE IS NOT NULL
                                            AND DLE.IS_ENABLE = '1'
                                            AND D.SALE_ORDER_STATE = '05' /*预交车，交车*/
                                            AND NVL(D.ABNORMAL_STATE, 'XX') NOT IN
                                                ('10', '11', '15') /*不等于作废，已退订，已销退*/");


                                            // Dealer filter for BB's second, log-linked branch. It
                                            // must be repeated here because this branch has its
                                            // own WHERE.
                                            if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].ToString() != string.Empty)
                                            {
                                                // Binds the same DLR_ID value again.
                                                sqlBuilder.Sql("DLR_ID", " AND M.DLR_ID IN (@DLR_ID) ", DbDataType.VarChar);
                                            }
                                            // Opens the date range for BB's second branch.
                                            sqlBuilder.Sql(" AND ");
                                            // Inclusive lower bound for BB's second branch.
                                            sqlBuilder.Sql("BEGIN_DATE", "     DLE.DELIVERY_DATE BETWEEN TO_DATE(@BEGIN_DATE, 'YYYY-MM-DD HH24:MI:SS')    ", DbDataType.VarChar);
                                            // Inclusive upper bound. The GROUP BY that follows
                                            // closes this branch.
                                            sqlBuilder.Sql("END_DATE", "       AND TO_DATE(@END_DATE, 'YYYY-MM-DD HH24:MI:SS')      ", DbDataType.VarChar);

                                            // Groups BB's second branch and closes BB. BB is
                                            // joined to AA on all four car-type columns, so a car
                                            // type missing from BB keeps its AA row with TJ_NUM 0.
                                            // It then opens CC, which counts customer source 10
                                            // with an IC card number. CC is grouped also by
                                            // buying-form description and brand code, so it can
                                            // yield several rows per car type, each of which joins
                                            // to AA.
                                            sqlBuilder.Sql(@"                  GROUP BY VP.CAR_SERIES_CNCODE, /*车系*/
                                            VP.BASE_SERIES_CNCODE， /*基准车系*/
                                            VP.SMALL_CAR_TYPE_CODE, /*车型编号*/
                                            VP.SMALL_CAR_TYPE_CN /*车型名称*/
                                                        ) BB
                                                ON AA.CAR_SERIES_CNCODE = BB. CAR_SERIES_CNCODE
                                                AND AA.BASE_SERIES_CNCODE = BB.BASE_SERIES_CNCODE /*基准车系*/
                                                AND AA.SMALL_CAR_TYPE_CODE = BB.SMALL_CAR_TYPE_CODE /*车型编号*/
                                                AND AA.SMALL_CAR_TYPE_CN = BB.SMALL_CAR_TYPE_CN /*车型名称*/
                                                LEFT JOIN 
                                                (
                                                -- 包含增购 
                                                (SELECT VP.CAR_SERIES_CNCODE, /*车系*/
                                                       VP.BASE_SERIES_CNCODE， /*基准车系*/
                                                        VP.SMALL_CAR_TYPE_CODE, /*车型编号*/
                                                       VP.SMALL_CAR_TYPE_CN /*车型名称*/ ,
                                                       F_DB_GETLOOKVALUE('DB0004', M.BUY_MODLE_ID, '') AS BUY_MODLE_DESC, /*购买形态*/
                                                       D.CAR_BRAND_CODE ,
                                                       COUNT(D.SALE_ORDER_ID) AS ZG_NUM /*包含增购*/
                                                  FROM T_VE_BU_SALE_ORDER M
                                                  INNER JOIN T_VE_BU_SALE_ORDER_D D ON D.SALE_ORDER_ID = M.SALE_ORDER_ID /*销售订单明细 */
 INNER JOIN V_VE_BASE_CARTYPECONFIGCOLOR VP ON VP.CAR_CONFIG_ID = D.CAR_CONFIG_ID
                                           AND VP.CAR_COLOR_ID = D.CAR_COLOR_ID
                                           AND VP.CAR_INCOLOR_ID = D.CAR_INCOLOR_ID
 INNER JOIN T_MDM_DLR_CUST_INTENT I
                        ON I.INTENT_CUST_NO = M.CUST_INTENT_ID
                       AND I.IS_ENABLE = '1'
                     INNER JOIN T_MDM_DLR_CUST_INFO C
                        ON C.DLR_CUST_NO = I.DLR_CUST_NO
                       AND C.IS_ENABLE = '1'
 INNER JOIN T_VE_BU_DELIVERY_ORDER DLE ON D.SALE_ORDER_D_ID = DLE.SALE_ORDER_D_ID
 WHERE 1 = 1
   AND M.IS_ENABLE = '1'
   AND D.IS_ENABLE = '1'
   AND M.SALE_TYPE_ID NOT IN ('4','3','7')
   AND VP.IS_ENABLE = '1'
   AND I.CUSTOMER_SOURCE = '10'
   AND I.Ic_Card_No IS NOT NULL
   AND DLE.IS_ENABLE = '1'
   AND D.SALE_ORDER_STATE = '05' /*交车*/
   AND NVL(D.ABNORMAL_STATE, 'XX') NOT IN ('10', '11', '15')/*不等于作废，已退订，已销退*/ ");

                                            // Dealer filter for CC.
                                            if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].ToString() != string.Empty)
                                            {
                                                // Same DLR_ID binding as the other sub-queries.
                                                sqlBuilder.Sql("DLR_ID", " AND M.DLR_ID IN (@DLR_ID) ", DbDataType.VarChar);
                                            }
                                            // Opens CC's date range ahead of its GROUP BY.
                                            sqlBuilder.Sql(" AND ");
                                            // Inclusive lower bound for CC.
                                            sqlBuilder.Sql("BEGIN_DATE", "  DLE.DELIVERY_DATE BETWEEN TO_DATE(@BEGIN_DATE, 'YYYY-MM-DD HH24:MI:SS')    ", DbDataType.VarChar);
                                            // Inclusive upper bound for CC.
                                            sqlBuilder.Sql("END_DATE", "  AND TO_DATE(@END_DATE, 'YYYY-MM-DD HH24:MI:SS') ", DbDataType.VarChar);

                                            // Closes CC and joins it to AA on the four car-type
                                            // columns. It then opens DD, the same count for
                                            // customer source 11 with an IC card number. DD's
                                            // HG_NUM is the denominator of the DF and NDF
                                            // percentages as well as the numerator of HU_PERCENT.
                                            sqlBuilder.Sql(@"                         GROUP BY VP.CAR_SERIES_CNCODE, /*车系*/
                                                          VP.BASE_SERIES_CNCODE， /*基准车系*/ 
                                                          VP.SMALL_CAR_TYPE_CODE, /*车型编号*/
                                                          VP.SMALL_CAR_TYPE_CN, /*车型名称*/
                                                       F_DB_GETLOOKVALUE('DB0004', M.BUY_MODLE_ID, '') ,  /*购买形态*/
                                                       D.CAR_BRAND_CODE ) ) CC
                                                ON AA.CAR_SERIES_CNCODE = CC. CAR_SERIES_CNCODE
                                                AND AA.BASE_SERIES_CNCODE = CC.BASE_SERIES_CNCODE /*基准车系*/
                                                AND AA.SMALL_CAR_TYPE_CODE = CC.SMALL_CAR_TYPE_CODE /*车型编号*/
                                                AND AA.SMALL_CAR_TYPE_CN = CC.SMALL_CAR_TYPE_CN /*车型名称*/
                                                LEFT JOIN 
                                                (-- 包含 换购
                                                SELECT VP.CAR_SERIES_CNCODE, /*车系*/
                                                       VP.BASE_SERIES_CNCODE， /*基准车系*/
                                                        VP.SMALL_CAR_TYPE_CODE, /*车型编号*/
                                                       VP.SMALL_CAR_TYPE_CN /*车型名称*/ ,
                                                       F_DB_GETLOOKVALUE('DB0004', M.BUY_MODLE_ID, '') AS BUY_MODLE_DESC, /*购买形态*/
                                                       D.CAR_BRAND_CODE ,
                                                       COUNT(D.SALE_ORDER_ID) AS HG_NUM /*换购*/
                                                  FROM T_VE_BU_SALE_ORDER M
                                                 INNER JOIN T_VE_BU_SALE_ORDER_D D ON D.SALE_ORDER_ID = M.SALE_ORDER_ID /*销售订单明细 */
 INNER JOIN V_VE_BASE_CARTYPECONFIGCOLOR VP ON VP.CAR_CONFIG_ID =
                                               D.CAR_CONFIG_ID
                                           AND VP.CAR_COLOR_ID =
                                               D.CAR_COLOR_ID
                                           AND VP.CAR_INCOLOR_ID =
                                               D.CAR_INCOLOR_ID 
 INNER JOIN T_MDM_DLR_CUST_INTENT I
                        ON I.INTENT_CUST_NO = M.CUST_INTENT_ID
                       AND I.IS_ENABLE = '1'
                     INNER JOIN T_MDM_DLR_CUST_INFO C
                        ON C.DLR_CUST_NO = I.DLR_CUST_NO
                       AND C.IS_ENABLE = '1'
 INNER JOIN T_VE_BU_DELIVERY_ORDER DLE ON D.SALE_ORDER_D_ID =
                                          DLE.SALE_ORDER_D_ID
 WHERE 1 = 1
   AND M.IS_ENABLE = '1'
   AND D.IS_ENABLE = '1'
   AND M.SALE_TYPE_ID NOT IN ('4','3','7')
   AND VP.IS_ENABLE = '1'
   AND I.CUSTOMER_SOURCE = '11'
   AND I.Ic_Card_No IS NOT NULL
   AND DLE.IS_ENABLE = '1'
   AND D.SALE_ORDER_STATE = '05' /*交车*/
   AND NVL(D.ABNORMAL_STATE, 'XX') NOT IN ('10', '11', '15') /*不等于作废，已退订，已销退*/");

                                            // Dealer filter for DD.
                                            if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].ToString() != string.Empty)
                                            {
                                                // Same DLR_ID binding as elsewhere.
                                                sqlBuilder.Sql("DLR_ID", " AND M.DLR_ID IN (@DLR_ID) ", DbDataType.VarChar);
                                            }
                                         
                                            // Opens DD's date range ahead of its GROUP BY.
                                            sqlBuilder.Sql(" AND ");
                                            // Inclusive lower bound for DD.
                                            sqlBuilder.Sql("BEGIN_DATE", " DLE.DELIVERY_DATE BETWEEN TO_DATE(@BEGIN_DATE, 'YYYY-MM-DD HH24:MI:SS')    ", DbDataType.VarChar);
                                            // Inclusive upper bound for DD.
                                            sqlBuilder.Sql("END_DATE", "  AND TO_DATE(@END_DATE, 'YYYY-MM-DD HH24:MI:SS') ", DbDataType.VarChar);

                                            // Closes DD and joins it to AA, then opens EE. EE
                                            // counts the source 11 lines whose D.CAR_BRAND_CODE is
                                            // '1', '2' or '4', and labels them with a constant
                                            // brand string. D.IS_ENABLE is tested in the join
                                            // condition rather than in WHERE; with an inner join,
                                            // both placements filter the same way.
                                            sqlBuilder.Sql(@"                         GROUP BY VP.CAR_SERIES_CNCODE, /*车系*/
                                                          VP.BASE_SERIES_CNCODE， /*基准车系*/
                                                           VP.SMALL_CAR_TYPE_CODE, /*车型编号*/
                                                          VP.SMALL_CAR_TYPE_CN, /*车型名称*/
                                                       F_DB_GETLOOKVALUE('DB0004', M.BUY_MODLE_ID, '') ,  /*购买形态*/
                                                       D.CAR_BRAND_CODE   )  DD
                                                       ON AA.CAR_SERIES_CNCODE = DD. CAR_SERIES_CNCODE
                                                AND AA.BASE_SERIES_CNCODE = DD.BASE_SERIES_CNCODE /*基准车系*/
                                                AND AA.SMALL_CAR_TYPE_CODE = DD.SMALL_CAR_TYPE_CODE /*车型编号*/
                                                AND AA.SMALL_CAR_TYPE_CN = DD.SMALL_CAR_TYPE_CN /*车型名称*/
                                                LEFT JOIN 
                                                (SELECT VP.CAR_SERIES_CNCODE, /*车系*/
                                                       VP.BASE_SERIES_CNCODE， /*基准车系*/
                                                        VP.SMALL_CAR_TYPE_CODE, /*车型编号*/
                                                       VP.SMALL_CAR_TYPE_CN /*车型名称*/ ,
                                                       F_DB_GETLOOKVALUE('DB0004', M.BUY_MODLE_ID, '') AS BUY_MODLE_DESC, /*购买形态*/
                                                       '东风日产' AS CAR_BRAND_CODE,
                                                       COUNT(D.SALE_ORDER_ID) AS DF_NUM /*销量*/
                                                  FROM T_VE_BU_SALE_ORDER M
                                                  INNER JOIN T_VE_BU_SALE_ORDER_D D ON D.SALE_ORDER_ID = M.SALE_ORDER_ID /*销售订单明细 */
                                  AND D.IS_ENABLE = '1'
  INNER JOIN V_VE_BASE_CARTYPECONFIGCOLOR VP ON VP.CAR_CONFIG_ID = D.CAR_CONFIG_ID
                                           AND VP.CAR_COLOR_ID = D.CAR_COLOR_ID
                                           AND VP.CAR_INCOLOR_ID = D.CAR_INCOLOR_ID
 INNER JOIN T_MDM_DLR_CUST_INTENT I
                        ON I.INTENT_CUST_NO = M.CUST_INTENT_ID
                       AND I.IS_ENABLE = '1'
                     INNER JOIN T_MDM_DLR_CUST_INFO C
                        ON C.DLR_CUST_NO = I.DLR_CUST_NO
                       AND C.IS_ENABLE = '1'
 INNER JOIN T_VE_BU_DELIVERY_ORDER DLE ON D.SALE_ORDER_D_ID = DLE.SALE_ORDER_D_ID
 WHERE 1 = 1
   AND I.CUSTOMER_SOURCE = '11'
   AND I.Ic_Card_No IS NOT NULL
   AND M.SALE_TYPE_ID NOT IN ('4','3','7')
   AND VP.IS_ENABLE = '1'
   AND M.IS_ENABLE = '1'
   AND D.CAR_BRAND_CODE IN ('1', '2', '4')
   AND DLE.IS_ENABLE = '1'
   AND D.SALE_ORDER_STATE = '05' /*交车*/
   AND NVL(D.ABNORMAL_STATE, 'XX') NOT IN ('10', '11', '15') /*不等于作废，已退订，已销退 */");
  
                                            // Dealer filter for EE.
                                            if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].ToString() != string.Empty)
                                            {
                                                // Same DLR_ID binding as elsewhere.
                                                sqlBuilder.Sql("DLR_ID", " AND M.DLR_ID IN (@DLR_ID) ", DbDataType.VarChar);
                                            }
                                            // Opens EE's date range ahead of its GROUP BY.
                                            sqlBuilder.Sql(" AND ");
                                            // Inclusive lower bound for EE.
                                            sqlBuilder.Sql("BEGIN_DATE", "  DLE.DELIVERY_DATE BETWEEN TO_DATE(@BEGIN_DATE, 'YYYY-MM-DD HH24:MI:SS')    ", DbDataType.VarChar);
                                            // Inclusive upper bound for EE.
                                            sqlBuilder.Sql("END_DATE", "  AND TO_DATE(@END_DATE, 'YYYY-MM-DD HH24:MI:SS') ", DbDataType.VarChar);

                                            // Closes EE and joins it to AA, then opens FF, the
                                            // complement of EE. FF covers source 11 lines whose
                                            // brand code is not '1', '2' or '4'. A null brand code
                                            // fails NOT IN and is counted in neither EE nor FF. FF
                                            // writes its LEFT JOIN to the view, but WHERE
                                            // VP.IS_ENABLE = '1' drops rows with no view match, so
                                            // it filters like an inner join.
                                            sqlBuilder.Sql(@"                         GROUP BY VP.CAR_SERIES_CNCODE, /*车系*/
                                                          VP.BASE_SERIES_CNCODE， /*基准车系*/ 
                                                          VP.SMALL_CAR_TYPE_CODE, /*车型编号*/
                                                          VP.SMALL_CAR_TYPE_CN, /*车型名称*/
                                                       F_DB_GETLOOKVALUE('DB0004', M.BUY_MODLE_ID, '') ,  /*购买形态*/
                                                       D.CAR_BRAND_CODE) EE
                                                        ON AA.CAR_SERIES_CNCODE = EE. CAR_SERIES_CNCODE
                                                AND AA.BASE_SERIES_CNCODE = EE.BASE_SERIES_CNCODE /*基准车系*/
                                                AND AA.SMALL_CAR_TYPE_CODE = EE.SMALL_CAR_TYPE_CODE /*车型编号*/
                                                AND AA.SMALL_CAR_TYPE_CN = EE.SMALL_CAR_TYPE_CN /*车型名称*/
                                                LEFT JOIN
                                                (
                                                      SELECT VP.CAR_SERIES_CNCODE, /*车系*/
                                                       VP.BASE_SERIES_CNCODE， /*基准车系*/
                                                        VP.SMALL_CAR_TYPE_CODE, /*车型编号*/
                                                       VP.SMALL_CAR_TYPE_CN /*车型名称*/ ,
                                                       F_DB_GETLOOKVALUE('DB0004', M.BUY_MODLE_ID, '') AS BUY_MODLE_DESC, /*购买形态*/
                                                       '非东风日产' AS CAR_BRAND_CODE,
                                                       COUNT(D.SALE_ORDER_ID) AS NDF_NUM /*销量*/
                                                  FROM T_VE_BU_SALE_ORDER M
                                                  INNER JOIN T_VE_BU_SALE_ORDER_D D ON D.SALE_ORDER_ID = M.SALE_ORDER_ID /*销售订单明细 */
                                  AND D.IS_ENABLE = '1'
  LEFT JOIN V_VE_BASE_CARTYPECONFIGCOLOR VP ON VP.CAR_CONFIG_ID = D.CAR_CONFIG_ID
                                           AND VP.CAR_COLOR_ID =  D.CAR_COLOR_ID
                                           AND VP.CAR_INCOLOR_ID = D.CAR_INCOLOR_ID
 INNER JOIN T_MDM_DLR_CUST_INTENT I
                        ON I.INTENT_CUST_NO = M.CUST_INTENT_ID
                       AND I.IS_ENABLE = '1'
                     INNER JOIN T_MDM_DLR_CUST_INFO C
                        ON C.DLR_CUST_NO = I.DLR_CUST_NO
                       AND C.IS_ENABLE = '1'
 INNER JOIN T_VE_BU_DELIVERY_ORDER DLE ON D.SALE_ORDER_D_ID =  DLE.SALE_ORDER_D_ID
 WHERE 1 = 1
   AND I.CUSTOMER_SOURCE = '11'
   AND I.Ic_Card_No IS NOT NULL
   AND M.SALE_TYPE_ID NOT IN ('3','4','7')
   AND VP.IS_ENABLE = '1'
   AND M.IS_ENABLE = '1'
   AND D.CAR_BRAND_CODE NOT IN ('1', '2', '4')
   AND DLE.IS_ENABLE = '1'
   AND D.SALE_ORDER_STATE = '05' /*交车*/
   AND NVL(D.ABNORMAL_STATE, 'XX') NOT IN ('10', '11', '15') /*不等于作废，已退订，已销退*/");

                                            // Dealer filter for FF, the last sub-query.
                                            if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].ToString() != string.Empty)
                                            {
                                                // Same DLR_ID binding as elsewhere.
                                                sqlBuilder.Sql("DLR_ID", " AND M.DLR_ID IN (@DLR_ID) ", DbDataType.VarChar);
                                            }
                                            // Opens FF's date range ahead of its GROUP BY.
                                            sqlBuilder.Sql(" AND ");
                                            // Inclusive lower bound for FF.
                                            sqlBuilder.Sql("BEGIN_DATE", "  DLE.DELIVERY_DATE BETWEEN TO_DATE(@BEGIN_DATE, 'YYYY-MM-DD HH24:MI:SS')    ", DbDataType.VarChar);
                                            // Inclusive upper bound for FF.
                                            sqlBuilder.Sql("END_DATE", "  AND TO_DATE(@END_DATE, 'YYYY-MM-DD HH24:MI:SS') ", DbDataType.VarChar);

                                            // Closes FF, joins it to AA and closes the outer
                                            // derived table. The final ORDER BY sorts by series,
                                            // base series, type code and type name, so rows for
                                            // one car type are adjacent.
                                            sqlBuilder.Sql(@"                         GROUP BY VP.CAR_SERIES_CNCODE, /*车系*/
                                                          VP.BASE_SERIES_CNCODE， /*基准车系*/ 
                                                          VP.SMALL_CAR_TYPE_CODE, /*车型编号*/
                                                          VP.SMALL_CAR_TYPE_CN, /*车型名称*/
                                                       F_DB_GETLOOKVALUE('DB0004', M.BUY_MODLE_ID, '') ,  /*购买形态*/
                                                       D.CAR_BRAND_CODE) FF
                                                 ON AA.CAR_SERIES_CNCODE = FF. CAR_SERIES_CNCODE
                                                AND AA.BASE_SERIES_CNCODE =FF.BASE_SERIES_CNCODE /*基准车系*/
                                                AND AA.SMALL_CAR_TYPE_CODE = FF.SMALL_CAR_TYPE_CODE /*车型编号*/
                                                AND AA.SMALL_CAR_TYPE_CN = FF.SMALL_CAR_TYPE_CN /*车型名称*/
                      ) ORDER  BY  CAR_SERIES_CNCODE,BASE_SERIES_CNCODE,SMALL_CAR_TYPE_CODE,SMALL_CAR_TYPE_CN                         
                        ");
            
            // Runs the assembled statement with the same dictionary that supplied the filter
            // values and returns the resulting DataTable, with no paging and no wrapper
            // dictionary.
            return sqlBuilder.Query(dicParam);
        }

        #endregion

    }
}
