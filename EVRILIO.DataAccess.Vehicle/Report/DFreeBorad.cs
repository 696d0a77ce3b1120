/*
 * Builds one Oracle query that counts purchase details at two statuses per brand, region, dealer,
 * sending warehouse and receiving warehouse. It then attaches the matching CITY_HOUSE_M row, its
 * MATCHING_BOARD_NUM and a per-master shortfall count. The SQL is assembled in order through one
 * SqlQueryParser: the first UNION ALL branch and its filters, the second branch with the same
 * filters, the outer grouping and joins, then an IN subquery with its own dealer, brand and
 * warehouse filters. The branch dealer filter is computed once and reused, so both halves select
 * the same dealers. ToSqlInList supplies quoted IN lists for brand codes, and the finished query
 * always runs through QueryPage.
 */
namespace EVRILIO.DataAccess.Vehicle.Report
{
    #region 使用引用
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using EVRILIO.Tools;
    using System.Data.Common;
    using EVRILIO.DataAccess.Common;
    using System.Data;
    using VELTALIX.TEC.Data;
    using EVRILIO.DataAccess.Vehicle.BaseData;


    #endregion

    /// <summary>
    /// Holds no fields; each call builds its own parser.
    /// </summary>
    public class DFreeBorad
    {
        #region 自由看板查询
        /// <summary>
        /// 自由看板查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryFreeBorad(IDictionary<string, string> dicParam)
        {
            // Every piece must be appended in exactly this order, because earlier text opens
            // subqueries and parentheses that later pieces close. The outermost select reads EE1,
            // the per-dealer and per-house totals, left-joined to CITY_HOUSE_M (MM) and to the
            // shortfall subquery YY; ROWNUM numbers the final rows in fetch order.
            SqlQueryParser oSqlQueryParserRole = new SqlQueryParser();
            // The first branch takes details at status '350' whose header cash type is '8'. They
            // are joined to dealer org G, to sending house H through SEND_SH_ID, to receiving
            // house H1 through its Answer_Code, and to the brand. COUNT(1) becomes DLRCONFIRM_CNT,
            // and the other counts are constant zeros so both branches share column order. In EE's
            // select, the scalar MID subquery finds the enabled CITY_HOUSE_D/CITY_HOUSE_M pair for
            // the receiving house and the sending house name. It must return at most one row, or
            // Oracle raises an error.
            oSqlQueryParserRole.Sql(@"SELECT ROWNUM,
                              EE1.CAR_BRAND_CODE,
                              EE1.CAR_BRAND_CN,  
                              EE1.AREA_NAME,
                              EE1.BIG_AREA_NAME,
                              EE1.PROVINCE_NAME,
                              EE1.SMALL_AREA_NAME,
                              EE1.CITY_NAME,
                               EE1.DLR_SHORT_NAME,
                               EE1.DLRCONFIRM_CNT,
                               EE1.DLRWAIT_CNT,
                               NVL(YY.CONFIRM_CNT, 0) AS CONFIRM_CNT,
                               NVL(MM.MATCHING_BOARD_NUM, 0) AS CONTAIN_CNT,
                               NVL(YY.DIFF_CNT, 0) AS DIFF_CNT,
                               EE1.HOUSE_NAME,
                               EE1.CAR_HOUSE_NAME,
                               MM.CITY_DLR_GROUP_NAME
                          FROM (SELECT  EE.AREA_NAME,
                                                  EE.CAR_BRAND_CODE,
                                                  EE.CAR_BRAND_CN, 
                                                  EE.BIG_AREA_NAME,
                                                  EE.PROVINCE_NAME,
                                                  EE.SMALL_AREA_NAME,
                                                  EE.CITY_NAME,
                                                  EE.DLR_SHORT_NAME,
                                       SUM(EE.DLRWAIT_CNT) AS DLRWAIT_CNT,
                                       SUM(EE.DLRCONFIRM_CNT) AS DLRCONFIRM_CNT,
                                       (SELECT DD1.CITY_HOUSE_M_ID
                                          FROM T_VE_DB_CITY_HOUSE_D    DD1,
                                               V_CYVATRA_DLR_ORG_VE          G,
                                               T_VE_DB_CITY_HOUSE_M    MM1,
                                               T_VE_DB_CAR_STOCK_HOUSE H
                                         WHERE DD1.CAR_STOCK_HOUSE_ID = EE.CAR_STOCK_HOUSE_ID
                                           AND DD1.CITY_HOUSE_M_ID = MM1.CITY_HOUSE_M_ID
                                           AND MM1.CAR_STOCK_HOUSE_ID = H.CAR_STOCK_HOUSE_ID
                                           AND MM1.IS_ENABLE = '1'
                                           AND DD1.IS_ENABLE = '1'
                                           AND H.CAR_HOUSE_NAME = EE.HOUSE_NAME
                                           AND G.DLR_SHORT_NAME = EE.DLR_SHORT_NAME) AS MID,
                                       EE.HOUSE_NAME,
                                       EE.CAR_HOUSE_NAME
                                  FROM (SELECT BB.CAR_BRAND_CODE,
                                               BB.CAR_BRAND_CN,          
                                               G.AREA_NAME,
                                               G.BIG_AREA_NAME,
                                               G.PROVINCE_NAME,
                                               G.SMALL_AREA_NAME,
                                               G.CITY_NAME,
                                               G.DLR_SHORT_NAME,
                                               H.CAR_HOUSE_NAME AS HOUSE_NAME,
                                               0 AS CONFIRM_CNT,
                                               0 AS CONTAIN_CNT,
                                               0 AS DIFF_CNT,
                                               0 AS DLRWAIT_CNT,
                                               COUNT(1) AS DLRCONFIRM_CNT,
                                               H1.CAR_HOUSE_NAME,
                                               H1.CAR_STOCK_HOUSE_ID
                                          FROM T_VE_BU_PUR_ORDER       M,
                                               T_VE_BU_PUR_ORDER_D     D,
                                               V_CYVATRA_DLR_ORG_VE          G,
                                               T_VE_DB_CAR_STOCK_HOUSE H,
                                               T_VE_DB_CAR_STOCK_HOUSE H1,
                                               T_MDM_CAR_BRAND BB
                                         WHERE M.PUR_ORDER_ID = D.PUR_ORDER_ID
                                           AND H.CAR_STOCK_HOUSE_ID = D.SEND_SH_ID
                                           AND M.DLR_ID = G.DLR_ID
                                           AND H1.Answer_Code = D.RECEIVE_SH_ID
                                           AND D.PUR_STATUS = '350'
                                           AND H.IS_ENABLE = '1'
                                           AND M.CASH_TYPE_ID = '8'
                                           AND BB.CAR_BRAND_CODE=D.CAR_BRAND_CODE
                        ");
            // Skipped when the key is missing, null or empty; for example, 'A, B' becomes IN
            // ('A','B') through ToSqlInList.
            if (dicParam.ContainsKey(@"CAR_BRAND_CODES") && dicParam[@"CAR_BRAND_CODES"] != null && dicParam[@"CAR_BRAND_CODES"].ToString() != "")
            {
                oSqlQueryParserRole.Sql(@"    AND D.CAR_BRAND_CODE IN (" + ToSqlInList(dicParam[@"CAR_BRAND_CODES"]) + ")");
            }
            //根据登陆者查询相应数据
            string dealerCondition;
            // An explicit DLR_IDS list takes precedence over the logged-in user's dealers. The
            // result is kept in dealerCondition so the second branch reuses identical text.
            if (dicParam.ContainsKey(@"DLR_IDS") && dicParam[@"DLR_IDS"] != null && dicParam[@"DLR_IDS"].ToString() != "")
            {
                dealerCondition = StringHelper.GetQueryConditionUseOr(dicParam["DLR_IDS"], "G.DLR_ID", 600);
            }
            else
            {
                // Falls back to the dealers that DCommonRule returns for USER_ID. The indexer
                // reads USER_ID directly, so it must be in dicParam whenever DLR_IDS is missing or
                // empty; otherwise a KeyNotFoundException is thrown.
                IDictionary<string, string> dicDataDLR = new Dictionary<string, string>();
                dicDataDLR[@"USER_ID"] = dicParam["USER_ID"];
                DCommonRule oDCommonRuleDLR = new DCommonRule();
                string strDealer = oDCommonRuleDLR.QueryUserDealer(dicDataDLR);//根据USER_ID查询数据
                dealerCondition = StringHelper.GetQueryConditionUseOr(strDealer, "G.DLR_ID", 600);
            }
            // The condition applies to G.DLR_ID here and is appended again after the second
            // branch's WHERE.
            oSqlQueryParserRole.Sql(dealerCondition);

            // This filters H1, the house matched through RECEIVE_SH_ID, not the sending house H.
            if (dicParam.ContainsKey(@"CAR_STOCK_HOUSE_IDS") && dicParam[@"CAR_STOCK_HOUSE_IDS"] != null && dicParam[@"CAR_STOCK_HOUSE_IDS"].ToString() != "")
            {
                oSqlQueryParserRole.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_STOCK_HOUSE_IDS"], "H1.CAR_STOCK_HOUSE_ID", 600));
            }

            // Closes the first branch with its GROUP BY and opens the second, which is identical
            // except for detail status '400'. The GROUP BY lists must stay in step with both
            // select lists, and both branches must keep the same column order for UNION ALL.
            oSqlQueryParserRole.Sql(@"                 GROUP BY G.AREA_NAME,
                                                  BB.CAR_BRAND_CODE,
                                                  BB.CAR_BRAND_CN,  
                                                  G.BIG_AREA_NAME,
                                                  G.PROVINCE_NAME,
                                                  G.SMALL_AREA_NAME,
                                                  G.CITY_NAME,
                                                  G.DLR_SHORT_NAME,
                                                  H.CAR_HOUSE_NAME,
                                                  H1.CAR_HOUSE_NAME,
                                                  H1.CAR_STOCK_HOUSE_ID
                                        UNION ALL
                                        SELECT
                                               BB.CAR_BRAND_CODE,
                                               BB.CAR_BRAND_CN,  
                                               G.AREA_NAME,
                                               G.BIG_AREA_NAME,
                                               G.PROVINCE_NAME,
                                               G.SMALL_AREA_NAME,
                                               G.CITY_NAME,
                                               G.DLR_SHORT_NAME,
                                               H.CAR_HOUSE_NAME AS HOUSE_NAME,
                                               0 AS CONFIRM_CNT,
                                               0 AS CONTAIN_CNT,
                                               0 AS DIFF_CNT,
                                               0 AS DLRWAIT_CNT,
                                               COUNT(1) AS DLRCONFIRM_CNT,
                                               H1.CAR_HOUSE_NAME,
                                               H1.CAR_STOCK_HOUSE_ID
                                          FROM T_VE_BU_PUR_ORDER       M,
                                               T_VE_BU_PUR_ORDER_D     D,
                                               V_CYVATRA_DLR_ORG_VE          G,
                                               T_VE_DB_CAR_STOCK_HOUSE H,
                                               T_VE_DB_CAR_STOCK_HOUSE H1,                      
                                                T_MDM_CAR_BRAND BB
                                         WHERE M.PUR_ORDER_ID = D.PUR_ORDER_ID
                                           AND H.CAR_STOCK_HOUSE_ID = D.SEND_SH_ID
                                           AND M.DLR_ID = G.DLR_ID
                                           AND H1.Answer_Code = D.RECEIVE_SH_ID
                                           AND D.PUR_STATUS = '400'
                                           AND H.IS_ENABLE = '1'
                                           AND M.CASH_TYPE_ID = '8'
                                           AND BB.CAR_BRAND_CODE=D.CAR_BRAND_CODE
                        ");
            if (dicParam.ContainsKey(@"CAR_BRAND_CODES") && dicParam[@"CAR_BRAND_CODES"] != null && dicParam[@"CAR_BRAND_CODES"].ToString() != "")
            {
                oSqlQueryParserRole.Sql(@"    AND D.CAR_BRAND_CODE IN (" + ToSqlInList(dicParam[@"CAR_BRAND_CODES"]) + ")");
            }

            // The same dealer text is used as in the first branch, so a change to the dealer logic
            // above affects both halves.
            oSqlQueryParserRole.Sql(dealerCondition);

            if (dicParam.ContainsKey(@"CAR_STOCK_HOUSE_IDS") && dicParam[@"CAR_STOCK_HOUSE_IDS"] != null && dicParam[@"CAR_STOCK_HOUSE_IDS"].ToString() != "")
            {
                oSqlQueryParserRole.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_STOCK_HOUSE_IDS"], "H1.CAR_STOCK_HOUSE_ID", 600));
            }
            // Ends the second branch, then regroups the union as EE so the '350' and '400' counts
            // for the same brand, dealer and house pair add into one DLRCONFIRM_CNT; DLRWAIT_CNT
            // only sums zeros. In YY, DIFF_CNT is the number still missing to complete the next
            // full group of NUM. For example, SUMNUM 7 and NUM 3 give MOD(7,3)=1, 3-1=2,
            // MOD(2,3)=2, while SUMNUM 6 gives 0. With NUM 0, Oracle's MOD returns the dividend,
            // so the result is -SUMNUM.
            oSqlQueryParserRole.Sql(@"                 GROUP BY G.AREA_NAME,
                                                 BB.CAR_BRAND_CODE,
                                               BB.CAR_BRAND_CN,  
                                                  G.BIG_AREA_NAME,
                                                  G.PROVINCE_NAME,
                                                  G.SMALL_AREA_NAME,
                                                  G.CITY_NAME,
                                                  G.DLR_SHORT_NAME,
                                                  H.CAR_HOUSE_NAME,
                                                  H1.CAR_HOUSE_NAME,
                                                  H1.CAR_STOCK_HOUSE_ID) EE
                                 GROUP BY EE.AREA_NAME,
                                 EE.CAR_BRAND_CODE,
                                              EE.CAR_BRAND_CN,  
                                                  EE.BIG_AREA_NAME,
                                                  EE.PROVINCE_NAME,
                                                  EE.SMALL_AREA_NAME,
                                                  EE.CITY_NAME,
                                                  EE.DLR_SHORT_NAME, EE.HOUSE_NAME,EE.CAR_HOUSE_NAME, EE.CAR_STOCK_HOUSE_ID) EE1
                          LEFT JOIN T_VE_DB_CITY_HOUSE_M MM ON  MM.CITY_HOUSE_M_ID=EE1.MID 
                          LEFT JOIN (SELECT AA.HOUSE_NAME,
                                            AA.SUMNUM AS CONFIRM_CNT,
                                            AA.NUM AS CONTAIN_CNT,
                                            MOD(AA.NUM - MOD(AA.SUMNUM, AA.NUM), AA.NUM) AS DIFF_CNT,
                                            AA.MID
                                       FROM (SELECT H.CAR_HOUSE_NAME AS HOUSE_NAME,
                                                    COUNT(1) AS SUMNUM,
                                                    NVL(MM.MATCHING_BOARD_NUM, 0) AS NUM,
                                                    MM.CITY_HOUSE_M_ID AS MID
                                               FROM T_VE_DB_CITY_HOUSE_M MM,
                                                    T_VE_DB_CITY_HOUSE_D DD,
                                                    T_VE_BU_PUR_ORDER M,
                                                    T_VE_BU_PUR_ORDER_D D,
                                                     T_VE_DB_CAR_STOCK_HOUSE      H
                                              WHERE MM.CITY_HOUSE_M_ID=DD.CITY_HOUSE_M_ID
                                                AND   H.Answer_Code=D.RECEIVE_SH_ID
                                                AND  MM.CAR_STOCK_HOUSE_ID=D.SEND_SH_ID
                                                AND M.PUR_ORDER_ID=D.PUR_ORDER_ID
                                                AND  MM.CAR_STOCK_HOUSE_ID=H.CAR_STOCK_HOUSE_ID
                                                AND D.PUR_STATUS='350'
                                                AND M.CASH_TYPE_ID='8'
                                                AND   DD.IS_ENABLE='1'
                                                AND MM.IS_ENABLE='1'
                                                AND MM.CITY_HOUSE_M_ID IN (SELECT DD1.CITY_HOUSE_M_ID
                                                                 FROM T_VE_DB_CITY_HOUSE_D   DD1,
                                                                      V_CYVATRA_DLR_ORG_VE G,
                                                                      T_VE_DB_CAR_STOCK_HOUSE        H1
                                                                WHERE DD1.CAR_STOCK_HOUSE_ID = H1.CAR_STOCK_HOUSE_ID
                                                                  AND H1.DLR_ID = G.DLR_ID
                                                                  AND H1.IS_ENABLE='1'
                        ");
            // YY counts only '350' details and only for masters whose detail houses belong to
            // dealers in scope. This subquery tests the key DLR_ID, not DLR_IDS, and otherwise
            // falls back to the user's dealers, so USER_ID is again required when DLR_ID is absent
            // or empty.
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                oSqlQueryParserRole.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "G.DLR_ID", 600));
            }
            else
            {
                IDictionary<string, string> dicDataDLR = new Dictionary<string, string>();
                dicDataDLR[@"USER_ID"] = dicParam["USER_ID"];
                DCommonRule oDCommonRuleDLR = new DCommonRule();
                string strDealer = oDCommonRuleDLR.QueryUserDealer(dicDataDLR);//根据USER_ID查询数据
                oSqlQueryParserRole.Sql(StringHelper.GetQueryConditionUseOr(strDealer, "G.DLR_ID", 600));
            }
            // Inside the IN subquery, brand codes filter DD1.CAR_BRAND_CODE on the CITY_HOUSE_D
            // row rather than on the purchase detail.
            if (dicParam.ContainsKey(@"CAR_BRAND_CODES") && dicParam[@"CAR_BRAND_CODES"] != null && dicParam[@"CAR_BRAND_CODES"].ToString() != "")
            {
                oSqlQueryParserRole.Sql(@"   AND DD1.CAR_BRAND_CODE IN (" + ToSqlInList(dicParam[@"CAR_BRAND_CODES"]) + ")");
            }
            //根据登陆者查询相应数据
            if (dicParam.ContainsKey(@"DLR_IDS") && dicParam[@"DLR_IDS"] != null && dicParam[@"DLR_IDS"].ToString() != "")
            {
                // When DLR_IDS is also given, it is appended as a second condition on G.DLR_ID
                // after the DLR_ID or user-based one.
                oSqlQueryParserRole.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_IDS"], "G.DLR_ID", 600));
            }

            // Here H1 is the house of the CITY_HOUSE_D row inside the IN subquery, a different
            // binding from the H1 of the UNION branches.
            if (dicParam.ContainsKey(@"CAR_STOCK_HOUSE_IDS") && dicParam[@"CAR_STOCK_HOUSE_IDS"] != null && dicParam[@"CAR_STOCK_HOUSE_IDS"].ToString() != "")
            {
                oSqlQueryParserRole.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_STOCK_HOUSE_IDS"], "H1.CAR_STOCK_HOUSE_ID", 600));
            }
            // Closes the IN subquery and groups by sending-house name, board number and master, so
            // SUMNUM is a count per CITY_HOUSE_M. YY then joins EE1 on MID; rows with a null MID
            // or no YY match get 0 counts through NVL.
            oSqlQueryParserRole.Sql(@"                                          AND DD1.IS_ENABLE='1')
                                              GROUP BY H.CAR_HOUSE_NAME, MM.MATCHING_BOARD_NUM, MM.CITY_HOUSE_M_ID) AA) YY ON EE1.MID =
                                                                                           YY.MID
                        ");
            // The query always runs paged: dicParam goes to QueryPage whether or not it carries
            // paging keys, together with a null second argument.
            return oSqlQueryParserRole.QueryPage(dicParam, null);
        }
        #endregion

        /// <summary>
        /// 将逗号分隔的编码转换为带引号的IN列表
        /// </summary>
        private static string ToSqlInList(string strCodes)
        {
            // Quotes are stripped, then the text is split on commas and each part trimmed. For
            // example, " a, b'c" becomes 'a','bc'. An empty element stays as '', and a null input
            // throws before any SQL is built.
            return "'" + string.Join("','", strCodes.Replace("'", "").Split(',').Select(x => x.Trim()).ToArray()) + "'";
        }

    }
}
