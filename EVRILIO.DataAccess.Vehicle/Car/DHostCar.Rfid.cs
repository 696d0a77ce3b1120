/*
 * Builds Oracle queries with SqlQueryParser for a production stock list and four RFID scan-switch
 * pages: a per-dealer count, a detail list, the switch list and the switch log. It also saves
 * switch changes by updating T_VE_BU_CAR_RFID and adding one log row per change to
 * T_VE_BU_CAR_RFID_D, the table the log page reads. Each query method starts from a fixed SELECT
 * and appends a filter only for keys in dicParam that are present and non-empty. The detail and
 * switch queries return either QueryPage's paged result or, when IS_ALL is "1", a dictionary
 * holding the full result under StaticConstant.DT_RESULT. SaveRfidSwitch uses that second form to
 * collect every row matching a saved filter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.DataAccess.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Car
{
    /// <summary>
    /// 功能：主机厂车籍管理
    /// 时间：20140323
    /// </summary>
    public partial class DHostCar
    {
        #region 生产库存管理（2014-03-24）

        /// <summary>
        /// Returns one paged list from V_VE_PRODUCE. The SELECT has no WHERE clause, so no key in
        /// dicParam narrows the rows here. Several columns are constants ('' and a VIN of '0'),
        /// which keeps the result's column set fixed for callers. Unlike the other queries in this
        /// file, it runs inside the caller's transaction.
        /// </summary>
        public IDictionary<string, object> QueryOCFStockInfo(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlParser = new SqlQueryParser();
            // IS_SELECTED is always 0 on every row, so any selection state starts cleared.
            sqlParser.Sql(
                @"      SELECT 0 IS_SELECTED,
                                     VP.CAR_BRAND_CODE,
                                     VP.CAR_BRAND_CN, /*品牌名称*/
                                     VP.CAR_SERIES_CNCODE, /*车系*/
                                     VP.BASE_SERIES_CNCODE, /*基准车系*/
                                     VP.SMALL_CAR_TYPE_CODE, /*车型*/
                                     VP.CAR_CONFIG_CODE, /*18位码*/
                                     VP.CAR_COLOR_NAMECODE, /*车身颜色*/
                                     VP.CAR_INCOLOR_NAMECODE, /*内饰颜色*/
                                     VP.COLORPRICE, /*颜色价格*/
                                     VP.INCOLORPRICE, /*内饰价格*/
                                     VP.CARRPRICE, /*车身单价*/
                                     VP.DLRPURPRICE, /*车辆单价*/
                                     '' ETPT_CAR, /*ETPT车*/
                                     '' ETPT_CAR_NAME, /*ETPT车名*/
                                     '' CAR_HOUSE_NAME,
                                     '0' VIN, /*VIN码*/
                                     '' CAR_ID, /*车籍ID*/
                                     '' LIMITR_EASON, /*主机厂限制原因*/
                                     '' IF_ONLINE, /*库存类型*/
                                     '' FIRST_IN_HOSTSTOCK_DATE,
                                     VP.CAR_COST /*车辆成本价*/
                                FROM V_VE_PRODUCE VP
                        ");
            // Paging and execution are left to QueryPage, with dicParam passed whole and the
            // caller's tran.
            return sqlParser.QueryPage(dicParam,tran);
        }
       

        #endregion

        #region Query RFID 统计页面（2014-03-24）

        /// <summary>
        /// Counts enabled RFID rows per dealer short name and brand, split by switch value. Rows
        /// with RFID_SWITCH other than '1' or '2' never reach the count. The dealer scope comes
        /// from DLR_ID or, when that is empty, from the dealers returned for USER_ID, so one of the
        /// two keys must be present.
        /// </summary>
        public IDictionary<string, object> QueryRfidInfoStat(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlParser = new SqlQueryParser();
            // The CASE arms yield the strings '1' and '0', which Oracle converts to numbers inside
            // SUM. Example: a dealer with three rows set to '2' and two set to '1' gives AUTO_NUM
            // 3, HAND_NUM 2 and COUNT_NUM 5. COUNT_NUM therefore always equals AUTO_NUM plus
            // HAND_NUM. NVL reports rows with a null dealer name under 'PV'. ROWNUM sits outside
            // the grouped inline view, so it numbers the groups in the order the view returns
            // them.
            sqlParser.Sql(
                @"SELECT ROWNUM, AA.*
                       FROM (SELECT NVL(D.DLR_SHORT_NAME, 'PV') AS DLR_SHORT_NAME,
                                    SUM(CASE
                                          WHEN CR.RFID_SWITCH = '2' THEN
                                           '1'
                                          ELSE
                                           '0'
                                        END) AS AUTO_NUM,
                                    SUM(CASE
                                          WHEN CR.RFID_SWITCH = '1' THEN
                                           '1'
                                          ELSE
                                           '0'
                                        END) AS HAND_NUM,
                                    COUNT(*) AS COUNT_NUM,
                                    CR.CAR_BRAND_CODE,
                                    CON.CAR_BRAND_CN
                               FROM T_VE_BU_CAR_RFID        CR,
                                    T_MDM_DLR_CAR           C,
                                    T_MDM_ORG_DLR           D,
                                    V_VE_BASE_CARTYPECONFIGCOLOR CON
                              WHERE CR.VIN = C.VIN
                                AND C.CAR_CONFIG_ID = CON.CAR_CONFIG_ID
                                AND CON.CAR_BRAND_CODE = CR.CAR_BRAND_CODE
                                AND D.CAR_BRAND_CODE = CR.CAR_BRAND_CODE
                                AND C.CAR_BRAND_CODE = CR.CAR_BRAND_CODE
                                AND C.CAR_COLOR_ID=CON.CAR_COLOR_ID
                                AND C.CAR_INCOLOR_ID=CON.CAR_INCOLOR_ID
                                --AND CR.DLR_ID=CON.DLR_ID   
                                AND CR.IS_ENABLE = '1'
                                AND CR.DLR_ID = D.DLR_ID(+)
                                AND CR.RFID_SWITCH IN ('1', '2')
                        ");

            #region 根据登陆人标准专营店过滤

            // This page scopes by DLR_ID on the dealer table. The separate DLR_IDS key further
            // down filters CR.DLR_ID, and both can apply at once.
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "D.DLR_ID", 600));
            }
            else
            {
                // With no DLR_ID, the dealer list comes from QueryUserDealer for the caller's
                // USER_ID. Reading dicParam["USER_ID"] directly means a missing key fails here
                // instead of widening the query.
                IDictionary<string, string> SCdParam = new Dictionary<string, string>();
                SCdParam["USER_ID"] = dicParam["USER_ID"];
                BaseData.DCommonRule DDCdRule = new BaseData.DCommonRule();
                string dlrids = DDCdRule.QueryUserDealer(SCdParam);
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dlrids, "D.DLR_ID", 600));
            }

            #endregion

            // The single-code filter and the CAR_BRAND_CODE_LIST filter are independent ANDed
            // clauses. If both are given, a row must satisfy both.
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                sqlParser.Sql("CAR_BRAND_CODE", @"           AND CR.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.VarChar);
            }
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"].ToString()))
            {
                // The list is inlined as quoted literals by QuoteList rather than bound as a
                // parameter. For example, "A,B" becomes IN ('A','B').
                sqlParser.Sql("      AND CR.CAR_BRAND_CODE IN (" + QuoteList(dicParam["CAR_BRAND_CODE_LIST"].ToString()) + ")");
            }
            if (dicParam.ContainsKey("CAR_CONFIG_IDS") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_IDS"]))
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_IDS"].ToString()," C.CAR_CONFIG_ID", 600));
            }
            if (dicParam.ContainsKey("DLR_IDS") && !string.IsNullOrEmpty(dicParam["DLR_IDS"]))
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_IDS"].ToString(), " CR.DLR_ID", 600));
            }
            if (dicParam.ContainsKey("VIN") && !string.IsNullOrEmpty(dicParam["VIN"].ToString()))
            {
                // The IN branch is taken only when a comma appears after the first character. A
                // value starting with a comma, or a single VIN, goes to the LIKE branch.
                if (dicParam["VIN"].ToString().IndexOf(",") > 0)
                {
                    sqlParser.Sql("AND CR.VIN IN (" + QuoteList(dicParam["VIN"].ToString()) + ")");
                }
                else
                {
                    // The Like helper builds the match from the VIN key under that name. How
                    // wildcards are added is left to SqlQueryParser.
                    sqlParser.Like("VIN", "AND  CR.VIN LIKE @VIN/*VIN*/");
                }
            }
            // Both date bounds compare TO_CHAR text with the parameter as strings. That ordering
            // matches calendar order only when the parameter uses the same eight-digit YYYYMMDD
            // form.
            if (dicParam.ContainsKey("BEGIN_DATE") && !string.IsNullOrEmpty(dicParam["BEGIN_DATE"]))
                sqlParser.Sql("BEGIN_DATE", @"           AND TO_CHAR(CR.LAST_UPDATED_DATE, 'YYYYMMDD') >= @BEGIN_DATE", DbDataType.VarChar);
            // In the stats page the end date is inclusive (<=), as in the detail page for the
            // same YYYYMMDD string.
            if (dicParam.ContainsKey("END_DATE") && !string.IsNullOrEmpty(dicParam["END_DATE"]))
                sqlParser.Sql("END_DATE", @"           AND TO_CHAR(CR.LAST_UPDATED_DATE, 'YYYYMMDD') <= @END_DATE", DbDataType.VarChar);
            // The GROUP BY closes the inline view opened in the first fragment. It must come after
            // every filter so the filters land inside the WHERE clause.
            sqlParser.Sql(
                @"         GROUP BY NVL(D.DLR_SHORT_NAME, 'PV'),CR.CAR_BRAND_CODE,CON.CAR_BRAND_CN) AA
                        ");
            // This call passes null instead of a transaction and hands the full dicParam to
            // QueryPage.
            return sqlParser.QueryPage(dicParam, null);
        }

        #endregion

        #region Query RFID 统计汇总页面（2014-03-24）

        /// <summary>
        /// Lists the enabled RFID rows with switch '1' or '2', newest change first, with display
        /// names for the switch, reason, modifier and dealer. Dealer scope comes from DLR_IDS or,
        /// failing that, the dealers for USER_ID. IS_ALL "1" returns every row under DT_RESULT
        /// instead of one page.
        /// </summary>
        public IDictionary<string, object> QueryRfidInfoDetailPage(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlParser = new SqlQueryParser();
            // DECODE shows '0' as the scan label, '1' as the no-scan label and '2' as the
            // automatic no-scan label, with the no-scan label as the default. Because of the IN
            // filter, only the '1' and '2' labels can appear in this result. DISTINCT removes
            // duplicate rows that the joins to the view can produce.
            sqlParser.Sql(
                @"SELECT ROWNUM, AA.*
                                 FROM (SELECT DISTINCT B.CAR_SERIES_CNCODE, /*车系名*/
                                                       B.CAR_BRAND_CN, /*品牌名*/
                                                       B.BASE_SERIES_CNCODE, /*基准车系名*/
                                                       B.CAR_CONFIG_CODE, /*车型CODE*/
                                                       B.SMALL_CAR_TYPE_CN, /*车型名字*/
                                                       B.SERIES_ORDER_NO AS SERIES_ORDER_NO, /*车系排序*/
                                                       B.CAR_CONFIG_ORDER_NO AS CAR_CONFIG_ORDER_NO, /*车型排序*/
                                                       CR.VIN, /*VIN码*/
                                                       DECODE(CR.RFID_SWITCH,
                                                              '0',
                                                              '扫描',
                                                              '1',
                                                              '免扫描',
                                                              '2',
                                                              '免扫描（自动）',
                                                              '免扫描') RFID_SWITCH, /*开关*/
                                                       B.CAR_COLOR_NAMECODE, /*车身颜色*/
                                                       B.CAR_INCOLOR_NAMECODE, /*内饰色*/
                                                       F_CYVATRA_GET_EMPNAME_BY_USERID(CR.MODIFIER) AS MODIFIER,
                                                       CR.REASON_CODE, /*原因*/
                                                       f_db_getlookvalue('VE0209', CR.REASON_CODE, '') AS REASON_NAME,
                                                       NVL(D.DLR_SHORT_NAME, 'PV') AS DLR_NAME,
                                                       CR.CAR_RFID_ID, /*CAR_RFID_ID*/
                                                       CR.CAR_BRAND_CODE,
                                                       D.DLR_SHORT_NAME,
                                                       TO_CHAR(CR.LAST_UPDATED_DATE,
                                                               'YYYY-MM-DD HH24:MI:SS') AS LAST_UPDATED_DATE
                                         FROM T_VE_BU_CAR_RFID             CR,
                                              T_MDM_DLR_CAR                C,
                                              T_MDM_ORG_DLR                D,
                                              V_VE_BASE_CARTYPECONFIGCOLOR B
                                        WHERE CR.VIN = C.VIN
                                          AND C.CAR_CONFIG_ID = B.CAR_CONFIG_ID 
                                          AND C.CAR_BRAND_CODE = B.CAR_BRAND_CODE
                                          AND C.CAR_COLOR_ID = B.CAR_COLOR_ID
                                          AND C.CAR_INCOLOR_ID = B.CAR_INCOLOR_ID 
                                          AND CR.CAR_BRAND_CODE=C.CAR_BRAND_CODE             
                                          --AND CR.DLR_ID=B.DLR_ID              
                                          AND CR.IS_ENABLE = '1'
                                          AND CR.DLR_ID = D.DLR_ID(+)
                                          AND CR.RFID_SWITCH IN ('1', '2')
                        ");
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
                sqlParser.Sql("CAR_BRAND_CODE", "           AND CR.CAR_BRAND_CODE = @CAR_BRAND_CODE/*车辆品牌编码*/",
                              DbDataType.VarChar);
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"].ToString()))
            {
                sqlParser.Sql("      AND CR.CAR_BRAND_CODE IN (" + QuoteList(dicParam["CAR_BRAND_CODE_LIST"].ToString()) + ")");
            }
            if (dicParam.ContainsKey("CAR_CONFIG_IDS") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_IDS"]))
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_IDS"].ToString(), " C.CAR_CONFIG_ID", 600));
            }
            #region 根据登陆人标准专营店过滤

            // Here DLR_IDS, not DLR_ID, chooses between an explicit dealer list and the user
            // lookup. The lookup filters CR.DLR_ID, whereas the stats page filters D.DLR_ID.
            if (dicParam.ContainsKey("DLR_IDS") && !string.IsNullOrEmpty(dicParam["DLR_IDS"]))
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_IDS"].ToString(), " CR.DLR_ID", 600));
            }
            else
            {
                IDictionary<string, string> SCdParam = new Dictionary<string, string>();
                SCdParam["USER_ID"] = dicParam["USER_ID"];
                BaseData.DCommonRule DDCdRule = new BaseData.DCommonRule();
                string dlrids = DDCdRule.QueryUserDealer(SCdParam);
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dlrids, "CR.DLR_ID", 600));
            }

            #endregion
            if (dicParam.ContainsKey("VIN") && !string.IsNullOrEmpty(dicParam["VIN"].ToString()))
            {
                // Multi-VIN input becomes an inline IN list through QuoteList, just as on the
                // stats page.
                if (dicParam["VIN"].ToString().IndexOf(",") > 0)
                {
                    sqlParser.Sql("AND CR.VIN IN (" + QuoteList(dicParam["VIN"].ToString()) + ")");
                }
                else
                {
                    sqlParser.Like("VIN", "AND  CR.VIN LIKE @VIN/*VIN*/");
                }
            }
            // These date bounds match the stats page, so the two pages count and list the same
            // rows for the same filter.
            if (
                dicParam.ContainsKey("BEGIN_DATE") && !string.IsNullOrEmpty(dicParam["BEGIN_DATE"]))
                sqlParser.Sql("BEGIN_DATE",
                              "           AND TO_CHAR(CR.LAST_UPDATED_DATE, 'YYYYMMDD') >= @BEGIN_DATE ",
                              DbDataType.VarChar);
            if (dicParam.ContainsKey("END_DATE") && !string.IsNullOrEmpty(dicParam["END_DATE"]))
                sqlParser.Sql("END_DATE",
                              "           AND TO_CHAR(CR.LAST_UPDATED_DATE, 'YYYYMMDD') <= @END_DATE  ",
                              DbDataType.VarChar);
            // The text form 'YYYY-MM-DD HH24:MI:SS' sorts in time order, so DESC puts the latest
            // update first. The outer ROWNUM then numbers rows from 1 in that order.
            sqlParser.Sql(
                @"           ORDER BY TO_CHAR(CR.LAST_UPDATED_DATE, 'YYYY-MM-DD HH24:MI:SS') DESC
                                   ) AA
                        ");
            // Only the exact string "1" selects the unpaged path. Any other non-empty value pages
            // as usual.
            bool isAll = false;
            if (dicParam.ContainsKey("IS_ALL") && !string.IsNullOrEmpty(dicParam["IS_ALL"]))
            {
                if (dicParam["IS_ALL"].ToString() == "1")
                {
                    isAll = true;
                }
            }
            if (isAll)
            {
                // The full result is wrapped under DT_RESULT so callers read it with the same key
                // SaveRfidSwitch uses.
                IDictionary<string, object> result_data = new Dictionary<string, object>();
                result_data[StaticConstant.DT_RESULT] = sqlParser.Query((IDictionary<string, string>)dicParam);
                return result_data;
            }
            else
            {
                return sqlParser.QueryPage(dicParam, null);
            }
        }

        #endregion

        #region Query RFID 开关页面（2014-03-24）

        /// <summary>
        /// Lists RFID switch rows of every switch value, including '0', joined to car,
        /// colour-configuration and dealer data. Only the non-empty filters are applied. Unlike the
        /// stats and detail pages, no user-based dealer lookup is done when DLR_ID is absent.
        /// SaveRfidSwitch calls this with IS_ALL "1" to get every matching row.
        /// </summary>
        public IDictionary<string, object> QueryRfidSwitch(IDictionary<string, string> dicParam)
        {
            // Collects the value for each named parameter this method adds, plus the two paging
            // keys. On the paged path it replaces dicParam, so a key added here with a named
            // clause must also be copied here.
            Dictionary<string, string> dicPageParams = new Dictionary<string, string>();
            SqlQueryParser sqlParser = new SqlQueryParser();
            // The inner join to V_CYVATRA_DLR_ORG_VE drops RFID rows whose DLR_ID has no match
            // there. RFID_SWITCH_NAME shows '0' as the scan label and every other value as the
            // no-scan label. The raw RFID_SWITCH, CAR_RFID_ID and CAR_BRAND_CODE columns stay in
            // the result because SaveRfidSwitch can copy them into its update and log insert.
            sqlParser.Sql(
                @"SELECT/* DISTINCT*/ 0     IS_SELECTED,
                                            E.VIN /*VIN*/ AS CAR_VIN,                
                                            M.CAR_CONFIG_ID /*车型配置ID*/,
                                            M.CAR_COLOR_ID /*车身颜色ID*/,
                                            M.CAR_INCOLOR_ID /*内饰颜色ID*/,
                                            E.CAR_RFID_ID /*RFID开关ID*/,
                                            E.DLR_ID /*专营店ID*/,
                                            E.VIN AS RFID_VIN /*VIN码*/,
                                            E.RFID /*RFID*/,
                                            E.RFID_SWITCH,
                                            CASE
                                              WHEN E.RFID_SWITCH = '0' THEN
                                               '扫描'
                                              ELSE
                                               '免扫描'
                                            END AS  RFID_SWITCH_NAME /*RFID开关*/,
                                            E.REASON_CODE /*原因编码*/,
                                            E.CAR_BRAND_CODE /*车辆品牌编码*/,
                                            E.CREATOR /*创建人*/,
                                            E.CREATED_DATE /*创建时间*/,
                                            E.MODIFIER /*最后更新人员*/,
                                            E.LAST_UPDATED_DATE /*最后更新时间*/,
                                            E.IS_ENABLE /*是否可用*/,
                                            E.SDP_USER_ID /*SDP用户ID*/,
                                            E.SDP_ORG_ID /*SDP组织ID*/,
                                            E.UPDATE_CONTROL_ID /*并发控制字段*/,
                                            B.CAR_BRAND_CN /*品牌名*/,
                                            F.DLR_SHORT_NAME /*专营店名称*/,
                                            B.CAR_SERIES_CNCODE AS CAR_SERIES_CNCODE /*车系*/,
                                            B.BASE_SERIES_CNCODE AS BASE_SERIES_CNCODE /*基准车系*/,
                                            B.SMALL_CAR_TYPE_CODE /*车型*/,
                                            B.CAR_CONFIG_CODE /*18位码*/,
                                            B.CAR_COLOR_NAMECODE AS CAR_COLOR_NAMECODE /*车身颜色*/,
                                            B.CAR_INCOLOR_NAMECODE AS CAR_INCOLOR_NAMECODE /*内饰颜色名称*/,
                                            --H.LOOKUP_VALUE_NAME AS REASON_NAME  /*原因*/,
                                            f_db_getlookvalue('VE0209',E.REASON_CODE,'') AS REASON_NAME,
                                            B.SERIES_ORDER_NO,
                                            B.BASE_SERIES_ORDER_NO,
                                            B.CAR_CONFIG_ORDER_NO,
                                            '查看' AS RFID_LOG
                              FROM T_VE_BU_CAR_RFID E,  V_CYVATRA_DLR_ORG_VE F/* T_MDM_ORG_DLR F*/,  V_VE_BASE_CARTYPECONFIGCOLOR B /*V_VE_PRODUCE B*/,T_MDM_DLR_CAR M
                             WHERE 1 = 1
                               AND M.VIN=E.VIN
                               AND M.CAR_CONFIG_ID = B.CAR_CONFIG_ID
                               AND M.CAR_COLOR_ID = B.CAR_COLOR_ID
                               AND M.CAR_INCOLOR_ID = B.CAR_INCOLOR_ID
                               AND M.CAR_BRAND_CODE=E.CAR_BRAND_CODE
                               AND E.CAR_BRAND_CODE=M.CAR_BRAND_CODE
                               --AND E.DLR_ID = B.DLR_ID
                               AND E.DLR_ID = F.DLR_ID
   
                        ");
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                sqlParser.Sql("CAR_BRAND_CODE", "AND E.CAR_BRAND_CODE = @CAR_BRAND_CODE/*车辆品牌编码*/");
                dicPageParams["CAR_BRAND_CODE"] = dicParam["CAR_BRAND_CODE"];
            }
            if (dicParam.ContainsKey("RFID_SWITCH") && !string.IsNullOrEmpty(dicParam["RFID_SWITCH"]))
            {
                sqlParser.Sql("RFID_SWITCH", "AND E.RFID_SWITCH = @RFID_SWITCH/*RFID开关*/");
                dicPageParams["RFID_SWITCH"] = dicParam["RFID_SWITCH"];
            }

            #region 过滤品牌

            // The brand list is inlined through QuoteList, so it needs no entry in dicPageParams.
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                sqlParser.Sql(
                    "AND E.CAR_BRAND_CODE IN (" + QuoteList(dicParam["CAR_BRAND_CODE_LIST"]) + " ) ");
            }

            #endregion

            #region 根据VIN码过滤

            if (dicParam.ContainsKey("VIN") && !string.IsNullOrEmpty(dicParam["VIN"]))
            {
                // Three VIN forms are handled. Text with a comma after the first character becomes
                // an IN list. Text exactly 17 characters long becomes an equality test. Anything
                // else becomes a substring search.
                if (dicParam["VIN"].IndexOf(",") > 0)
                {
                    sqlParser.Sql("AND E.VIN IN (" + QuoteList(dicParam["VIN"]) + ") ");
                }
                else if (dicParam["VIN"].Length == 17)
                {
                    // Only a value of exactly 17 characters is matched exactly. A 16-character
                    // value falls through to the INSTR search below.
                    sqlParser.Sql("VIN", "AND E.VIN = @VIN ");
                    dicPageParams["VIN"] = dicParam["VIN"];
                }
                else
                {
                    // INSTR(...)>0 keeps rows whose VIN contains the value anywhere. For example,
                    // "12345" matches a VIN with 12345 at any position.
                    sqlParser.Sql("VIN", "AND INSTR(M.VIN, @VIN)>0");
                    dicPageParams["VIN"] = dicParam["VIN"];
                }
            }

            #endregion

            #region 专营店过滤

            // DLR_ID feeds a literal condition from GetQueryConditionUseOr, so it is not copied
            // into dicPageParams.
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(), "E.DLR_ID", 600));
            }

            #endregion

            bool isAll = false;
            if (dicParam.ContainsKey("IS_ALL") && !string.IsNullOrEmpty(dicParam["IS_ALL"]))
            {
                if (dicParam["IS_ALL"].ToString() == "1")
                {
                    isAll = true;
                }
            }
            // The unpaged path passes the whole dicParam to Query. SaveRfidSwitch relies on
            // finding the DataTable under DT_RESULT.
            if (isAll)
            {
                IDictionary<string, object> result_data = new Dictionary<string, object>();
                result_data[StaticConstant.DT_RESULT] = sqlParser.Query((IDictionary<string, string>)dicParam);
                return result_data;
            }
            else
            {
                // The paged path needs PAGE_NUM and PAGE_NO in dicParam. Both are read without a
                // ContainsKey check.
                dicPageParams[StaticConstant.PAGE_NUM] = dicParam[StaticConstant.PAGE_NUM].ToString();
                dicPageParams[StaticConstant.PAGE_NO] = dicParam[StaticConstant.PAGE_NO].ToString();

                // Only dicPageParams reaches QueryPage, so a key in dicParam that was not copied
                // above is not seen by the paged query.
                return sqlParser.QueryPage(dicPageParams);
            }
        }

        #endregion

        #region Query RFID 开关日志页面（2014-03-24）

        /// <summary>
        /// Returns the paged change log for one RFID switch row: the rows SaveRfidSwitch adds to
        /// T_VE_BU_CAR_RFID_D, with reason and operator names looked up.
        /// </summary>
        public IDictionary<string, object> QueryRfidSwitchDetail(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlParser = new SqlQueryParser();
            // The log's switch text uses the same two-way mapping as the switch list: '0' shows
            // the scan label and any other value shows the no-scan label.
            sqlParser.Sql(
                @" SELECT A.CAR_RFID_D_ID /*RFID开关明细ID*/,
                                  A.CAR_RFID_ID /*RFID开关ID*/,
                                  CASE
                                    WHEN A.RFID_SWITCH = '0' THEN
                                     '扫描'
                                    ELSE
                                     '免扫描'
                                  END AS RFID_SWITCH /*RFID开关*/,
                                  A.REASON_CODE /*原因编码*/,
                                  A.CAR_BRAND_CODE /*车辆品牌编码*/,
                                  A.CREATOR /*创建人*/,
                                  A.CREATED_DATE /*创建时间*/,
                                  A.MODIFIER /*最后更新人员*/,
                                  A.LAST_UPDATED_DATE /*最后更新时间*/,
                                  A.IS_ENABLE /*是否可用*/,
                                  A.UPDATE_CONTROL_ID /*并发控制字段*/,
                                  B.VIN /*VIN吗*/,
                                  B.RFID /*RFID*/,
                                  f_db_getlookvalue('VE0209', A.REASON_CODE, '') AS REASON_NAME /*原因*/,
                                  F_CYVATRA_GET_EMPNAME_BY_USERID(A.MODIFIER) AS EMP_NAME /*操作人*/,
                                  E.CAR_BRAND_CN /*品牌名*/
                             FROM T_VE_BU_CAR_RFID_D A,
                                  T_VE_BU_CAR_RFID   B,                  
                                  T_MDM_CAR_BRAND    E
                            WHERE 1 = 1
                              AND A.CAR_RFID_ID = B.CAR_RFID_ID              
                              AND A.CAR_BRAND_CODE = E.CAR_BRAND_CODE
                        ");
            // The CAR_RFID_ID clause is added unconditionally, unlike the optional filters
            // elsewhere, so callers are expected to always supply that key.
            sqlParser.Sql("CAR_RFID_ID", "AND A.CAR_RFID_ID = @CAR_RFID_ID/*RFID开关ID*/",
                          DbDataType.VarChar);
            // Like the stats page, this passes null for the transaction, so it does not see
            // uncommitted saves made in another transaction.
            return sqlParser.QueryPage(dicParam, null);
        }

        #endregion

        #region Save RfidSwitch页面（2014-03-24）

        /// <summary>
        /// 保存RFID开关，保存验证使用
        /// </summary>
        /// <date>2014-04-16</date>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int SaveRfidSwitch(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // A null dicParam is reported as a DataAccessException before any row is read.
            if (dicParam == null)
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.SaveRfidSwitch,获取保存数据出错！");
            }
            // The default is an empty table. If IS_SAVE_ALL is "1" but DIC_PAGEKEY is absent, it
            // stays empty and the method returns 0 without writing.
            DataTable dt_Datas = new DataTable();
            #region 保存数据datatable

            // IS_SAVE_ALL "1" means apply one switch value and reason to every row matching a
            // saved list filter. Otherwise the caller supplies the rows to save in dt_Datas.
            if (dicParam.ContainsKey("IS_SAVE_ALL") && dicParam["IS_SAVE_ALL"].ToString() != string.Empty &&
                dicParam["IS_SAVE_ALL"].ToString() == "1")
            {
                IDictionary<string, string> dicParams = new Dictionary<string, string>();
                if (dicParam.ContainsKey("DIC_PAGEKEY"))//ctl与dal层过滤查询不统一
                {
                    // The as cast yields the caller's own dictionary object, not a copy. Setting
                    // IS_ALL below therefore also changes the dictionary the caller stored under
                    // DIC_PAGEKEY.
                    dicParams = dicParam["DIC_PAGEKEY"] as IDictionary<string, string>;
                    // IS_ALL "1" makes QueryRfidSwitch skip paging and return every matching row
                    // under DT_RESULT. It also means PAGE_NUM and PAGE_NO are not needed in
                    // DIC_PAGEKEY.
                    dicParams["IS_ALL"] = "1";
                    try
                    {
                        // The rows come from the same SELECT the switch page shows, so their
                        // columns include CAR_RFID_ID, CAR_BRAND_CODE, RFID_SWITCH and
                        // REASON_CODE.
                        IDictionary<string, object> result = this.QueryRfidSwitch(dicParams);
                        dt_Datas = result[StaticConstant.DT_RESULT] as DataTable;
                    }
                    catch (Exception ex)
                    {
                        throw new Exception(ex.Message);
                    }
                }
            }
            else
            {
                // In per-row mode each row carries its own RFID_SWITCH and REASON_CODE. If the
                // value is not a DataTable, dt_Datas becomes null and nothing is saved.
                dt_Datas = dicParam["dt_Datas"] as DataTable;
            }

            #endregion

            // rst is overwritten on every statement, so the value returned is the last insert's
            // affected-row count, not a total. Saving three rows returns the third insert's count.
            int rst = 0;
            IDictionary<string, string> dic_Save = new Dictionary<string, string>();
            // paramArray lists the column names to copy from each row. It must be non-null
            // whenever there are rows, and every name must exist as a column in dt_Datas. It has
            // to cover CAR_RFID_ID and CAR_BRAND_CODE, and also RFID_SWITCH and REASON_CODE in
            // per-row mode.
            string[] paramArray = dicParam["paramArray"] as string[];
            if (dt_Datas != null && dt_Datas.Rows.Count > 0)
            {
                for (int i = 0; i < dt_Datas.Rows.Count; i++)
                {
                    // Clearing the dictionary for each row keeps one row's values from carrying
                    // into the next row's statements.
                    dic_Save.Clear();
                    for (int j = 0; j < paramArray.Length; j++)
                    {
                        dic_Save[paramArray[j].ToString()] = dt_Datas.Rows[i][paramArray[j].ToString()].ToString();
                    }

                    // In save-all mode the shared RFID_SWITCH and REASON_CODE from dicParam
                    // overwrite whatever the row copy put there. So every matched row gets the
                    // same new values.
                    if (dicParam.ContainsKey("IS_SAVE_ALL") && dicParam["IS_SAVE_ALL"].ToString() != string.Empty && dicParam["IS_SAVE_ALL"].ToString() == "1")
                    {
                        dic_Save["RFID_SWITCH"] = dicParam["RFID_SWITCH"].ToString();
                        dic_Save["REASON_CODE"] = dicParam["REASON_CODE"].ToString();
                    }
                    // The same USER_ID fills both the updater and the creator of the log row. The
                    // key is spelled CREATER to match the @CREATER placeholder in the insert.
                    dic_Save["MODIFIER"] = dicParam["USER_ID"].ToString();
                    dic_Save["CREATER"] = dicParam["USER_ID"].ToString();

                    #region 修改RFID

                    // The update stamps LAST_UPDATED_DATE with SYSDATE. That is the column the
                    // stats and detail pages filter by date and sort on.
                    string upSql =
                        @"UPDATE T_VE_BU_CAR_RFID E
                        SET E.RFID_SWITCH = @RFID_SWITCH/*RFID开关*/,
                            E.REASON_CODE = @REASON_CODE/*原因编码*/,
                            E.MODIFIER = @MODIFIER/*最后更新人员*/,
                            E.LAST_UPDATED_DATE = SYSDATE/*最后更新时间*/
                        WHERE     
                    E.CAR_RFID_ID = @CAR_RFID_ID/*RFID开关ID*/";

                    // The names after tran are the placeholders bound from dic_Save. A result of
                    // zero rows means no RFID row had that CAR_RFID_ID.
                    rst = SqlQueryParser.Update(upSql, dic_Save, tran, "RFID_SWITCH", "REASON_CODE", "MODIFIER",
                                                "CAR_RFID_ID");
                    // Throwing stops the loop at the first row that updates nothing. Statements
                    // already run for earlier rows remain in tran, and the caller decides whether
                    // to commit or roll back.
                    if (rst<=0)
                    {
                        throw new ConcurrencyException();
                    }

                    #endregion

                    #region 新增RFID日志表数据

                    // Each change writes one log row. SYS_GUID() generates both the detail ID and
                    // UPDATE_CONTROL_ID, and IS_ENABLE is fixed at '1'. QueryRfidSwitchDetail
                    // reads these rows back by CAR_RFID_ID.
                    string inSql = @"INSERT INTO T_VE_BU_CAR_RFID_D A 
                   (A.CAR_RFID_D_ID   /*RFID开关明细ID*/,
                    A.CAR_RFID_ID   /*RFID开关ID*/,
                    A.RFID_SWITCH   /*RFID开关*/,
                    A.REASON_CODE   /*原因编码*/,
                    A.CAR_BRAND_CODE   /*车辆品牌编码*/,
                    A.CREATOR   /*创建人*/,
                    A.CREATED_DATE   /*创建时间*/,
                    A.MODIFIER   /*最后更新人员*/,
                    A.LAST_UPDATED_DATE   /*最后更新时间*/,
                    A.IS_ENABLE   /*是否可用*/,      
                    A.UPDATE_CONTROL_ID   /*并发控制字段*/
                    )VALUES
                    (SYS_GUID(),
                    @CAR_RFID_ID,/*RFID开关ID*/       
                    @RFID_SWITCH,/*RFID开关*/
                    @REASON_CODE,/*原因编码*/
                    @CAR_BRAND_CODE,/*车辆品牌编码*/
                    @CREATER,/*创建人*/
                    SYSDATE,/*创建时间*/
                    @MODIFIER,/*最后更新人员*/
                    SYSDATE,/*最后更新时间*/
                    '1',/*是否可用*/      
                    SYS_GUID()/*并发控制字段*/         
                    )";
                    // The insert binds CAR_BRAND_CODE as well, so that column must have been
                    // copied from the row through paramArray.
                    rst = SqlQueryParser.Update(inSql, dic_Save, tran, "CAR_RFID_ID", "RFID_SWITCH", "REASON_CODE", "MODIFIER", "CREATER", "CAR_BRAND_CODE");
                    if (rst <= 0)
                    {
                        throw new ConcurrencyException();
                    }

                    #endregion
                }
            }
            // Returns 0 when there were no rows to save. Otherwise it returns the affected-row
            // count of the final log insert.
            return rst;
        }
        #endregion

        /// <summary>
        /// Turns a comma-separated string into a list of quoted Oracle string literals for inlining
        /// into an IN (...) clause. Callers place the result directly between the parentheses.
        /// </summary>
        private static string QuoteList(string values)
        {
            // Splitting keeps empty pieces, so "A,,B" yields three items. The middle one becomes
            // '', which Oracle treats as NULL, so it matches nothing in an IN list.
            string[] items = values.Split(',');
            for (int i = 0; i < items.Length; i++)
            {
                // Each item loses surrounding spaces and any quotes at its ends, then has its
                // remaining single quotes doubled before being wrapped. Example: " A, 'B' ,C'D"
                // becomes 'A','B','C''D'.
                items[i] = "'" + items[i].Trim().Trim('\'').Replace("'", "''") + "'";
            }
            // The items are rejoined with commas and no spaces, ready to sit between IN ( and ).
            return string.Join(",", items);
        }
    }
}
