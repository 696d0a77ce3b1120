/*
 * Builds and runs Oracle queries over purchase order details, their due and repayment dates, and
 * the break orders (T_VE_DB_FREE_BREAK_ORDER and its detail rows) built on them. Each query method
 * uses a fresh SqlQueryParser: a fixed base statement first, then optional filters appended in a
 * fixed order from dicParam entries, then either a whole DataTable under DT_RESULT or the
 * dictionary from QueryPage. Comma lists from dicParam become quoted IN lists through ToInList or
 * conditions through StringHelper.GetQueryConditionUseOr. Dealer scope comes from DLR_IDS or,
 * failing that, from the dealers DCommonRule returns for USER_ID. SaveMXorderCL is the only method
 * that writes: it marks a batch processed under the caller's transaction, then stamps each detail
 * row with a punishment rule id chosen by its day count.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.DataAccess.Vehicle.BaseData;
using EVRILIO.Tools;


namespace EVRILIO.DataAccess.Vehicle.Bill
{
    /// <summary>
    /// Holds no fields; every method builds its own SqlQueryParser instances, so nothing carries
    /// over from one call to the next and one instance can serve any number of calls.
    /// </summary>
    public class DMXorderManage
    {
        /// <summary>
        /// Turns a comma-separated value into the body of a SQL IN list of quoted literals. Each
        /// part is trimmed, one pair of surrounding single quotes is removed if present, any
        /// remaining quotes are doubled, and the part is wrapped in quotes again. For example, A,
        /// 'B',C'D becomes 'A','B','C''D'. An empty part between two commas yields '' in the list.
        /// A null value would throw on ToString, so every caller checks for null and the empty
        /// string before calling.
        /// </summary>
        private static string ToInList(object value)
        {
            List<string> items = new List<string>();
            foreach (string part in value.ToString().Split(','))
            {
                string item = part.Trim();
                // The length check stops a lone quote character from counting as both the opening
                // and the closing quote, so ' alone is not stripped and comes out as ''''.
                if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
                {
                    item = item.Substring(1, item.Length - 2);
                }
                items.Add("'" + item.Replace("'", "''") + "'");
            }
            return String.Join(",", items.ToArray());
        }

        #region 明细订单预警查询
        /// <summary>
        /// 明细订单预警查询点击预警天数后界面显示明细内容
        /// </summary>
        public IDictionary<string, Object> QueryMXorderdqyj(DbTransaction tran,IDictionary<string, Object> dicParam)
        {
            // Lists purchase order details that the SQL treats as unpaid (NVL(IS_PAY, 0) = '0')
            // with cash type '8'. Each row carries dealer region names, car type codes, VIN, price
            // and the days left until FREE_DUE_DATE. The whole base statement becomes inline view
            // AAAAA, so the computed YWNUM can be filtered one level up.
            IDictionary<string, Object> dic = new Dictionary<string, object>();
            SqlQueryParser sp = new SqlQueryParser();
            // ywnum counts calendar days to the due date and includes today, because TRUNC on both
            // sides drops the time. A due date two days from now gives 3, today gives 1, and
            // yesterday gives 0. The inline view is left open here and closed only after all
            // optional filters, so every filter appended in between lands inside it.
            sp.Sql(@"SELECT *FROM (  SELECT T.CAR_BRAND_CN,
                       A.AREA_NAME,
                       A.BIG_AREA_NAME,
                       A.PROVINCE_NAME,
                       A.SMALL_AREA_NAME,
                       A.CITY_NAME,
                       A.DLR_SHORT_NAME,
                       MM.PUR_ORDER_CODE,
                       TO_CHAR(MM.PUR_DATE, 'YYYY-MM-DD') AS PUR_DATE,
                       TO_CHAR(DD.ASSIGN_DATE, 'YYYY-MM-DD') AS ASSIGN_DATE,
                       T.CAR_SERIES_CNCODE,
                       T.BASE_SERIES_CNCODE,
                       T.SMALL_CAR_TYPE_CODE,
                       T.CAR_CONFIG_CODE,
                       T.CAR_COLOR_NAMECODE,
                       T.CAR_INCOLOR_NAMECODE,
                       DD.VIN,
                       dd.CAR_PRODUCT_PRICE,
                       TO_CHAR(dd.PV_INSTORE_DATE, 'YYYY-MM-DD') as inhousedate,
                       to_char(dd.created_date, 'yyyy-MM-DD') AS pay_date, /*扣信用额度日期*/
                       TO_CHAR(DD.FREE_DUE_DATE, 'YYYY-MM-DD') AS MX_DATE, /*到期还款日期*/
                       TRUNC(DD.FREE_DUE_DATE) - TRUNC(SYSDATE) + 1 AS ywnum, /* 预警天数*/
                       mx.DUE_WARN_DAYS /*预警天数设置*/
                  FROM  V_CYVATRA_DLR_ORG_VE      A,
               T_VE_BU_PUR_ORDER   MM,
               T_VE_BU_PUR_ORDER_D DD,
               V_VE_BASE_CARTYPECONFIGCOLOR    T,
               T_VE_DB_FREE_BREAK  MX
                 WHERE A.DLR_ID = DD.DLR_ID
                   AND DD.PUR_ORDER_ID=MM.PUR_ORDER_ID
                   AND DD.CAR_CONFIG_ID = T.CAR_CONFIG_ID
                   AND DD.CAR_COLOR_ID = T.CAR_COLOR_ID
                   AND DD.CAR_INCOLOR_ID = T.CAR_INCOLOR_ID
                   AND A.DLR_ID = MX.DLR_ID(+)
                   AND MX.CAR_BRAND_CODE=DD.CAR_BRAND_CODE
                   AND MM.CASH_TYPE_ID = '8'
                   AND DD.CREATED_DATE > TO_DATE('2013-08-01', 'YYYY-MM-DD')
                   AND NVL(DD.IS_PAY, 0) = '0'     ");

            // The condition is <>, so a DLR_ID entry removes that dealer from the result rather
            // than restricting the result to it. The key names the dicParam entry that feeds
            // @DLR_ID.
            sp.Sql("DLR_ID", @" AND A.DLR_ID <>@DLR_ID ", DbDataType.NVarChar);

            // Brand codes are written into the SQL as quoted literals through ToInList, not bound
            // as parameters, so the IN list grows with the number of codes given.
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && dicParam["CAR_BRAND_CODE_LIST"] != null && dicParam["CAR_BRAND_CODE_LIST"].ToString() != "")
            {
                sp.Sql(@" AND  T.CAR_BRAND_CODE IN (" + ToInList(dicParam["CAR_BRAND_CODE_LIST"]) + " ) ");
            }
            // Dealer scope: an explicit DLR_IDS list takes precedence, the user's dealer list is
            // looked up only when DLR_IDS is absent or empty, and when neither is given no dealer
            // restriction is added.
            if (dicParam.ContainsKey("DLR_IDS") && dicParam["DLR_IDS"] != null && dicParam["DLR_IDS"].ToString() != "")
            {
                sp.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_IDS"].ToString(), "A.DLR_ID", 600));
            }
            else if (dicParam.ContainsKey("USER_ID") && dicParam["USER_ID"] != null && dicParam["USER_ID"].ToString() != "")
            {
                // QueryUserDealer takes a string dictionary, so USER_ID is copied over from the
                // object dictionary. Its string result goes to the same OR-condition builder used
                // for DLR_IDS.
                IDictionary<string, string> temp = new Dictionary<string, string>();
                temp["USER_ID"] = dicParam["USER_ID"].ToString();
                DCommonRule dcr = new DCommonRule();
                string QueryReslut = dcr.QueryUserDealer(temp);
                sp.Sql(StringHelper.GetQueryConditionUseOr(QueryReslut, "A.DLR_ID", 600));
            }

            // Both bounds work in whole days. > TO_DATE(begin) leaves out a row created exactly at
            // midnight on the begin day. < TO_DATE(end) + 1 admits everything up to the end of the
            // end day, such as a row created at 23:59 on that date.
            sp.Sql("BEGIN_DATE", @" AND DD.CREATED_DATE > TO_DATE(@BEGIN_DATE, 'YYYY-MM-DD') ", DbDataType.NVarChar);
            sp.Sql("END_DATE", @" AND DD.CREATED_DATE  < TO_DATE(@END_DATE, 'YYYY-MM-DD') + 1 ", DbDataType.NVarChar);


            // Config ids go through the OR-condition helper on T.CAR_CONFIG_ID, while the colour
            // and interior colour ids below use ToInList IN lists.
            if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST") && dicParam["CAR_CONFIG_ID_LIST"] != null && dicParam["CAR_CONFIG_ID_LIST"].ToString() != "")
            {
                sp.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID_LIST"].ToString(), "T.CAR_CONFIG_ID", 600));
            }

            if (dicParam.ContainsKey("CAR_COLOR_ID_LIST") && dicParam["CAR_COLOR_ID_LIST"] != null && dicParam["CAR_COLOR_ID_LIST"].ToString() != "")
            {
                sp.Sql(@" AND  T.CAR_COLOR_ID IN (" + ToInList(dicParam["CAR_COLOR_ID_LIST"]) + " ) ");
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID_LIST") && dicParam["CAR_INCOLOR_ID_LIST"] != null && dicParam["CAR_INCOLOR_ID_LIST"].ToString() != "")
            {
                sp.Sql(@" AND  T.CAR_INCOLOR_ID IN (" + ToInList(dicParam["CAR_INCOLOR_ID_LIST"]) + " ) ");
            }

            if (dicParam.ContainsKey("VIN_LIST") && dicParam["VIN_LIST"] != null && dicParam["VIN_LIST"].ToString() != "")
            {

                // A VIN value is matched in one of three ways. Without a comma, a trimmed length
                // of 17 (a full VIN) gives an exact match and any other length gives a LIKE with %
                // on both sides. With a comma, the value becomes an IN list. IndexOf <= 0 also
                // treats a value whose only comma sits at index 0, such as ,ABC, as a single
                // value.
                if (dicParam["VIN_LIST"].ToString().IndexOf(",") <= 0)//不含“，”为模糊查询
                {
                    if (dicParam["VIN_LIST"].ToString().Trim().Length == 17)
                    {
                        sp.Sql("VIN_LIST", @" AND  DD.VIN =@VIN_LIST  ", DbDataType.NVarChar);
                    }
                    else
                    {
                        sp.Like("VIN_LIST", @" AND  DD.VIN LIKE @VIN_LIST  ", PercentSignStyle.Both);
                    }
                }
                else
                {
                    // Quotes are doubled first and each comma then becomes ',', so A,B yields IN
                    // ('A','B'). Parts are not trimmed, so A, B yields 'A' and ' B'.
                    sp.Sql(" AND  DD.VIN IN ('" + dicParam["VIN_LIST"].ToString().Replace("'", "''").Replace(",", "','") + "' ) ");
                }
            }

            // Car enablement (T.IS_ENABLE) and dealer enablement (A.IS_ENABLE, below) use separate
            // keys, CAR_ISENABLE and DLR_ISENABLE, so each can be filtered on its own.
            sp.Sql("CAR_ISENABLE", @" AND T.IS_ENABLE=@CAR_ISENABLE ", DbDataType.NVarChar);

            if (dicParam.ContainsKey("SUPPLY_STATUS") && dicParam["SUPPLY_STATUS"] != null && dicParam["SUPPLY_STATUS"].ToString() != "")
            {
                sp.Sql(@" AND T.SUPPLY_STATUS IN (" + ToInList(dicParam["SUPPLY_STATUS"]) + " ) ");
            }
            sp.Sql("DLR_ISENABLE", @" AND A.IS_ENABLE=@DLR_ISENABLE ", DbDataType.NVarChar);
            // Closes inline view AAAAA. YWNUM is a select-list alias of the inner query, and
            // Oracle cannot reference such an alias in the WHERE at the same level, so the YWNUM
            // filter has to follow this line. WHERE 1 = 1 lets each following fragment start with
            // AND.
            sp.Sql(@"  ) AAAAA WHERE 1 = 1 ");
            sp.Sql("YWNUM", @" AND YWNUM=@YWNUM ", DbDataType.NVarChar);

            // Only the exact string True in dtExcel returns the full result as a DataTable under
            // DT_RESULT. Any other value, or no key, replaces dic with the dictionary QueryPage
            // returns.
            if (dicParam.ContainsKey("dtExcel") && dicParam["dtExcel"] != null && dicParam["dtExcel"].ToString() == "True")
            {
                dic["DT_RESULT"] = sp.Query(dicParam);
            }
            else
            {
                dic = sp.QueryPage(dicParam);
            }
            return dic;
        }
        #endregion


        #region 明细订单预警DAO
        /// <summary>
        /// 明细订单预警
        /// </summary>
        public IDictionary<string, Object> QueryMXorderinfo(DbTransaction tran, IDictionary<string, Object> dicParam)
        {
            // Lists break detail rows (T_VE_DB_FREE_BREAK_ORDER_D) together with their batch,
            // purchase order, dealer, car type and the dealer's warn and limit days. The rows are
            // wrapped in AAAAA so the computed YWNUM can be filtered after the inner filters.
            IDictionary<string, Object> dic = new Dictionary<string, object>();
            SqlQueryParser sp = new SqlQueryParser();
            // ORDER_NO is BREAK_YEAR followed by BREAK_TIMES left-padded to two digits, so
            // BREAK_TIMES 3 appends 03. YWNUM is the number of days from break begin to break end,
            // or to today while the end is null. A break begun five days ago that is still open
            // gives 5, and one that began and ended on the same day gives 0.
            sp.Sql(@"SELECT AAAAA.*
               FROM (SELECT N.AREA_NAME,
               N.BIG_AREA_NAME,
               N.PROVINCE_NAME,
               N.DLR_SHORT_NAME,
               N.SMALL_AREA_NAME,
               MM.PUR_ORDER_CODE, /*采购单主单编码*/
               TO_CHAR( MM.CONFIR_DATE, 'YYYY-MM-DD') AS CONFIR_DATE, /*采购单确认日期*/
               TO_CHAR(MM.PUR_DATE, 'YYYY-MM-DD') AS PUR_DATE, /*下单日期*/
               TO_CHAR(DD.ASSIGN_DATE, 'YYYY-MM-DD') AS ASSIGN_DATE, /*分配时间*/
               N.CITY_NAME,
               nvl(PACK_DLR_ACCOUNT.FUN_DB_GETCFPRICE(D.FREE_BREAK_ORDER_ID),
                   0) AS cf_money,
                M.BREAK_YEAR || LPAD(TO_CHAR(M.BREAK_TIMES), 2, '0') AS ORDER_NO,
               G.CAR_SERIES_CN,
               TO_CHAR( DD.OUT_CONFIRIM_DATE,'YYYY-MM-DD') AS OUT_CONFIRIM_DATE,  /*扣信用额度日期*/
               TO_CHAR( DD.FREE_DUE_DATE,'YYYY-MM-DD') AS FREE_DUE_DATE,   /*到期还款日期*/
               TO_CHAR( DD.REPAYMENT_DATE,'YYYY-MM-DD') AS QUALIFIED_CERT_DATE,  /*实际还款日期*/
               G.CAR_CONFIG_CODE,
               G.BASE_CAR_SERIES_CN,
               G.CAR_BRAND_CODE, /*品牌编码*/
               N.DLR_ID N_DLR_ID,
               D.BREAK_BEGIN_DATE,
               D.BREAK_END_DATE,
               G.CAR_CONFIG_ID,
               G.CAR_COLOR_ID,
               G.CAR_INCOLOR_ID,
               DD.VIN,
               MX.BREAK_WARN_DAYS MX_BREAK_WARN_DAYS,
               D.BREAK_CFSTATUS,
               G.IS_ENABLE,
               G.SUPPLY_STATUS,
               (SELECT BB.REPAYMENT_AMT
             FROM T_VE_BU_DLR_USABLE_AMOUNT_SNAP BB
            WHERE BB.PUR_ORDER_D_ID = D.PUR_ORDER_D_ID) AS REMAIN_AMOUNT, /*专营店可用金额*/
               TO_CHAR(   DD.CHECK_INSTOCK_DATE,'YYYY-MM-DD') AS CHECK_INSTOCK_DATE,     /*入库时间*/
               DD.DLR_ID D_DLR_ID,
               G.CAR_COLOR_NAME,
               G.CAR_INCOLOR_NAME,
               G.SMALL_CAR_TYPE_CN,
               DD.CAR_PRICE AS WYMONEY,
               TO_CHAR(DD.LAST_TRUN_IN_STOCK_TIME, 'YYYY-MM-DD') AS INHOUSEDATE,
               TO_CHAR(DD.OUT_CONFIRIM_DATE, 'YYYY-MM-DD') AS PAY_DATE,
               TO_CHAR(DD.FREE_DUE_DATE, 'YYYY-MM-DD') MX_DATE,
               TO_CHAR(DD.QUALIFIED_CERT_DATE, 'YYYY-MM-DD') AS CERT_DATE,
               TO_CHAR(D.BREAK_BEGIN_DATE, 'YYYY-MM-DD') AS STARDATE,
               TO_CHAR(D.BREAK_END_DATE, 'YYYY-MM-DD') AS ENDDATE,
               CASE
                 WHEN D.BREAK_END_DATE IS NULL THEN
                  TRUNC(SYSDATE) - TRUNC(D.BREAK_BEGIN_DATE)
                 ELSE
                  TRUNC(D.BREAK_END_DATE) - TRUNC(D.BREAK_BEGIN_DATE)
               END AS YWNUM,
               NVL(D.MONEY, 0) MONEY,
               DECODE(D.BREAK_CFSTATUS, '0', '免息未处理', '1', '免息已处理') as ywstatus,
               MX.BREAK_WARN_DAYS,
               MX.BREAK_LIMIT_DAYS,
               D.FREE_BREAK_ORDER_ID AS F_ID,
               G.CAR_BRAND_CN /*品牌名称*/
          FROM T_VE_DB_FREE_BREAK_ORDER     M,
               T_VE_DB_FREE_BREAK_ORDER_D   D,
               V_VE_BASE_CARTYPECONFIGCOLOR G,");
            // The FROM list continues in a second fragment. The two calls are concatenated in
            // order, so the trailing comma after alias G in the first fragment is required.
            sp.Sql(@"  V_CYVATRA_DLR_ORG_VE    N,
                       T_VE_BU_PUR_ORDER            MM,
               /*   T_MDM_DLR_CAR_STORE          CM,*/
               T_VE_BU_PUR_ORDER_D  DD,
               T_VE_DB_FREE_BREAK   MX
         WHERE M.FREE_BREAK_ORDER_ID = D.FREE_BREAK_ORDER_ID
           AND DD.CAR_CONFIG_ID = G.CAR_CONFIG_ID
           AND DD.CAR_COLOR_ID=G.CAR_COLOR_ID
           AND DD.CAR_INCOLOR_ID=G.CAR_INCOLOR_ID
           AND G.IS_ENABLE='1'
           AND M.DLR_ID = N.DLR_ID
           AND N.DLR_ID = MX.DLR_ID(+)
           AND DD.CAR_BRAND_CODE=MX.CAR_BRAND_CODE
           AND MM.PUR_ORDER_ID = DD.PUR_ORDER_ID
           AND DD.PUR_ORDER_D_ID = D.PUR_ORDER_D_ID ");

            // These filters repeat those of QueryMXorderdqyj but point at the G and N aliases.
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && dicParam["CAR_BRAND_CODE_LIST"] != null && dicParam["CAR_BRAND_CODE_LIST"].ToString() != "")
            {
                sp.Sql(@" AND  G.CAR_BRAND_CODE IN (" + ToInList(dicParam["CAR_BRAND_CODE_LIST"]) + " ) ");
            }
            if (dicParam.ContainsKey("DLR_IDS") && dicParam["DLR_IDS"] != null && dicParam["DLR_IDS"].ToString() != "")
            {
                sp.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_IDS"].ToString(), "N.DLR_ID", 600));
            }
            else if (dicParam.ContainsKey("USER_ID") && dicParam["USER_ID"] != null && dicParam["USER_ID"].ToString() != "")
            {
                IDictionary<string, string> temp = new Dictionary<string, string>();
                temp["USER_ID"] = dicParam["USER_ID"].ToString();
                DCommonRule dcr = new DCommonRule();
                string QueryReslut = dcr.QueryUserDealer(temp);
                sp.Sql(StringHelper.GetQueryConditionUseOr(QueryReslut, "N.DLR_ID", 600));
            }

            // Both date bounds apply to D.BREAK_BEGIN_DATE, so the end parameter limits when a
            // break began, not when it ended.
            sp.Sql("BREAK_BEGIN_DATE", @" AND D.BREAK_BEGIN_DATE > TO_DATE(@BREAK_BEGIN_DATE, 'YYYY-MM-DD') ", DbDataType.NVarChar);
            sp.Sql("BREAK_END_DATE", @"  AND D.BREAK_BEGIN_DATE < TO_DATE(@BREAK_END_DATE, 'YYYY-MM-DD') + 1 ", DbDataType.NVarChar);

            if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST") && dicParam["CAR_CONFIG_ID_LIST"] != null && dicParam["CAR_CONFIG_ID_LIST"].ToString() != "")
            {
                sp.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID_LIST"].ToString(), "G.CAR_CONFIG_ID", 600));
            }

            if (dicParam.ContainsKey("CAR_COLOR_ID_LIST") && dicParam["CAR_COLOR_ID_LIST"] != null && dicParam["CAR_COLOR_ID_LIST"].ToString() != "")
            {
                sp.Sql(@" AND  G.CAR_COLOR_ID IN (" + ToInList(dicParam["CAR_COLOR_ID_LIST"]) + " ) ");
            }

            if (dicParam.ContainsKey("CAR_INCOLOR_ID_LIST") && dicParam["CAR_INCOLOR_ID_LIST"] != null && dicParam["CAR_INCOLOR_ID_LIST"].ToString() != "")
            {
                sp.Sql(@" AND  G.CAR_INCOLOR_ID IN (" + ToInList(dicParam["CAR_INCOLOR_ID_LIST"]) + " ) ");
            }
            if (dicParam.ContainsKey("VIN_LIST") && dicParam["VIN_LIST"] != null && dicParam["VIN_LIST"].ToString() != "")
            {

                if (dicParam["VIN_LIST"].ToString().IndexOf(",") <= 0)//不含“，”为模糊查询
                {
                    if (dicParam["VIN_LIST"].ToString().Trim().Length == 17)
                    {
                        sp.Sql("VIN_LIST", @" AND  DD.VIN =@VIN_LIST  ", DbDataType.NVarChar);
                    }
                    else
                    {
                        sp.Like("VIN_LIST", @" AND  DD.VIN LIKE @VIN_LIST  ", PercentSignStyle.Both);
                    }
                }
                else
                {
                    // Multiple VINs here go through the OR-condition helper on DD.VIN instead of a
                    // literal IN list.
                    sp.Sql(StringHelper.GetQueryConditionUseOr(dicParam["VIN_LIST"].ToString(), "DD.VIN", 600));
                    
                }
            }

            // BREAK_CFSTATUS filters the detail's processing code, which SaveMXorderCL sets to
            // '1'. The ywstatus column shows the same code as text.
            sp.Sql("BREAK_CFSTATUS", @" AND D.BREAK_CFSTATUS=@BREAK_CFSTATUS ", DbDataType.NVarChar);
            sp.Sql("DLR_ISENABLE", @" AND N.IS_ENABLE=@DLR_ISENABLE ", DbDataType.NVarChar);
            // The base query already requires G.IS_ENABLE = '1', so a CAR_ISENABLE of any other
            // value leaves no rows.
            sp.Sql("CAR_ISENABLE", @" AND G.IS_ENABLE=@CAR_ISENABLE ", DbDataType.NVarChar);
            if (dicParam.ContainsKey("SUPPLY_STATUS") && dicParam["SUPPLY_STATUS"] != null && dicParam["SUPPLY_STATUS"].ToString() != "")
            {
                sp.Sql(@" AND G.SUPPLY_STATUS IN (" + ToInList(dicParam["SUPPLY_STATUS"]) + " ) ");
            }
            // Closes AAAAA so the YWNUM alias can be filtered, for the same reason as in
            // QueryMXorderdqyj.
            sp.Sql(@"  ) AAAAA WHERE 1 = 1 ");
            sp.Sql("YWNUM", @" AND YWNUM=@YWNUM ", DbDataType.NVarChar);

            // The same export switch as above: only the string True selects the unpaged DataTable.
            if (dicParam.ContainsKey("dtExcel") && dicParam["dtExcel"] != null && dicParam["dtExcel"].ToString() == "True")
            {
                dic["DT_RESULT"] = sp.Query(dicParam);
            }
            else
            {
                dic = sp.QueryPage(dicParam);
            }
            return dic;
        }
        #endregion

        #region 批次统计预警

        /// <summary>
        /// Summarises break details by batch, using three levels. The innermost query yields one
        /// row per detail with batch dates, day count, status codes and texts, and car price. TTT
        /// wraps it so the computed WYNUM, CF_STATUS and QC_STATUS can be filtered. The outer
        /// SELECT groups by batch and dealer columns and sums WYPRICE and cf_money. The constant
        /// columns ISSELECT '0' and LIST are emitted on every row, and rows are ordered by the
        /// dealer view's ORDER_NO.
        /// </summary>
        public IDictionary<string, Object> QueryMXorderCountInfo(DbTransaction tran, IDictionary<string, Object> dicParam)
        {
            IDictionary<string, Object> dic = new Dictionary<string, object>();
            SqlQueryParser sp = new SqlQueryParser();
            // wynum here is computed from the batch M dates, not the detail D dates (those give
            // wynum1), so all details of a batch share one wynum and fall into the same group.
            // SUM(NVL(WYPRICE, 0)) counts a missing price as zero: details priced 100 and null sum
            // to 100.
            sp.Sql(@"SELECT '0' AS ISSELECT,
                       '明细' AS LIST,
                       CAR_BRAND_CODE,
                       CAR_BRAND_CN,
                       AREA_NAME,
                       BIG_AREA_NAME,
                       PROVINCE_NAME,
                       SMALL_AREA_NAME,
                       CITY_NAME,
                       DLR_SHORT_NAME,
                       to_char(BREAK_BEGIN_DATE, 'yyyy-mm-dd') as STARDATE,
                       to_char(BREAK_END_DATE, 'yyyy-mm-dd') as enddate,
                       wynum,
                       SUM(NVL(WYPRICE, 0)) AS WYPRICE,
                       SUM(nvl(PACK_DLR_ACCOUNT.FUN_DB_GETCFPRICE(f_id), 0)) AS cf_money,
                       ORDERNO,
                       QC_STATUS,
                       QCSTATUS,
                       CF_STATUS,
                       cfstatus,
                       BREAK_WARN_DAYS, /*违约预警天数*/
                       BREAK_LIMIT_DAYS,
                       id,
                       REMARK
                  FROM (select *
                          from (SELECT N.AREA_NAME,
                                       N.BIG_AREA_NAME,
                                       N.PROVINCE_NAME,
                                       N.SMALL_AREA_NAME,
                                       N.CITY_NAME,
                                       N.DLR_SHORT_NAME,
                                       N.ORDER_NO,
                       
                                       M.BREAK_BEGIN_DATE,
                       
                                       M.BREAK_END_DATE,
                                       /*                        M.STARDATE,
                                       M.ENDDATE,*/
                                       CASE
                                         WHEN D.BREAK_END_DATE IS NULL THEN
                                          TRUNC(SYSDATE) - TRUNC(D.BREAK_BEGIN_DATE)
                                         ELSE
                                          TRUNC(D.BREAK_END_DATE) - TRUNC(D.BREAK_BEGIN_DATE)
                                       END AS wynum1,
                                       CASE
                                         WHEN M.BREAK_END_DATE IS NULL THEN
                                          TRUNC(SYSDATE) - TRUNC(M.BREAK_BEGIN_DATE)
                                         ELSE
                                          TRUNC(M.BREAK_END_DATE) - TRUNC(M.BREAK_BEGIN_DATE)
                                       END AS wynum,
                                       M.BREAK_YEAR || LPAD(TO_CHAR(M.BREAK_TIMES), 2, '0') AS ORDERNO,
                                       DD.CAR_PRODUCT_PRICE AS wyPRICE,
                                       CASE
                                         WHEN D.BREAK_CFID IS NULL THEN
                                          NVL(DECODE((SELECT COUNT(1)
                                                       FROM T_VE_DB_FREE_PUNISH L
                                                      WHERE L.IS_ENABLE = '1'
                                                        AND L.BREAK_TIMES = M.BREAK_TIMES),
                                                     0,
                                                     (SELECT L.PUNISH_RATE
                                                        FROM T_VE_DB_FREE_PUNISH L
                                                       WHERE L.BREAK_TIMES =
                                                             (SELECT MAX(BREAK_TIMES)
                                                                FROM T_VE_DB_FREE_PUNISH LL
                                                               WHERE LL.IS_ENABLE = '1')
                                                         AND L.IS_ENABLE = '1'),
                                                     (SELECT L.PUNISH_RATE
                                                        FROM T_VE_DB_FREE_PUNISH L
                                                       WHERE L.IS_ENABLE = '1'
                                                         AND L.BREAK_TIMES = M.BREAK_TIMES)),
                                              0)
                                         ELSE
                                          (SELECT L.PUNISH_RATE
                                             FROM T_VE_DB_FREE_PUNISH L
                                            WHERE L.FREE_PUNISH_ID = D.BREAK_CFID)
                                       END AS CFL,
                                       M.BREAK_QCSTATUS AS QC_STATUS,
                                       DECODE(M.BREAK_QCSTATUS,
                                              '0',
                                              '批次未清空',
                                              '1',
                                              '批次已清空') AS QCSTATUS,
                                       M.BREAK_CFSTATUS AS CF_STATUS,
                                       M.REMARK,
                                       DECODE(M.BREAK_CFSTATUS,
                                              '0',
                                              '免息未处理',
                                              '1',
                                              '免息已处理') AS cfstatus,
                                       /* m.REMARK,*/
                                       mx.BREAK_WARN_DAYS, /*违约预警天数*/
                                       mx.BREAK_LIMIT_DAYS, /*违约极限天数*/
                                       m.free_break_order_id,
                                       dd.CAR_PRODUCT_PRICE,
                                       M.FREE_BREAK_ORDER_ID   AS id,
                                       D.FREE_BREAK_ORDER_ID as f_id, /*//修改免息处罚金*/
                                       G.CAR_BRAND_CODE, /*品牌编码*/
                                       G.CAR_BRAND_CN /*品牌名称*/
                                  FROM T_VE_DB_FREE_BREAK_ORDER   M,
                                       T_VE_DB_FREE_BREAK_ORDER_D D,
                                       V_VE_BASE_CARTYPECONFIG    G,"
                );
            // Second half of the FROM list. This query joins V_VE_BASE_CARTYPECONFIG on config id
            // only, with no colour columns, unlike the detail listings.
            sp.Sql(@" V_CYVATRA_DLR_ORG_VE    N,
                                       T_VE_BU_PUR_ORDER   MM,
                                       T_VE_BU_PUR_ORDER_D DD,
                                       T_VE_DB_FREE_BREAK  MX
                                 WHERE M.FREE_BREAK_ORDER_ID = D.FREE_BREAK_ORDER_ID
                                   AND DD.CAR_CONFIG_ID = G.CAR_CONFIG_ID
                                   AND M.DLR_ID = N.DLR_ID
                                   AND N.DLR_ID = MX.DLR_ID(+)
                                   AND DD.CAR_BRAND_CODE=MX.CAR_BRAND_CODE
                                   AND MM.PUR_ORDER_ID = DD.PUR_ORDER_ID
                                   AND DD.PUR_ORDER_D_ID = D.PUR_ORDER_D_ID   ");

            // Here the emptiness check on the list value is left to StringHelper.IsNullOrEmpty on
            // the raw object, while USER_ID below keeps the written-out null and empty tests.
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !StringHelper.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                sp.Sql(@"   AND G.CAR_BRAND_CODE IN (" + ToInList(dicParam["CAR_BRAND_CODE_LIST"]) + " )");
            }
            if (dicParam.ContainsKey("DLR_IDS") && !StringHelper.IsNullOrEmpty(dicParam["DLR_IDS"]))
            {
                // As in the other listings, DLR_IDS takes precedence and the user's dealer list is
                // used only without it.
                sp.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_IDS"].ToString(), "N.DLR_ID", 600));
            }
            else if (dicParam.ContainsKey("USER_ID") && dicParam["USER_ID"] != null && dicParam["USER_ID"].ToString() != "")
            {
                IDictionary<string, string> temp = new Dictionary<string, string>();
                temp["USER_ID"] = dicParam["USER_ID"].ToString();
                DCommonRule dcr = new DCommonRule();
                string QueryReslut = dcr.QueryUserDealer(temp);
                sp.Sql(StringHelper.GetQueryConditionUseOr(QueryReslut, "N.DLR_ID", 600));
            }

            // This filters the dealer view's N.ORDER_NO column. That is a different column from
            // the computed batch number ORDERNO, which is BREAK_YEAR plus the padded BREAK_TIMES.
            sp.Sql("ORDER_NO", @"  AND N.ORDER_NO =@ORDER_NO ", DbDataType.NVarChar);

            sp.Sql("DLR_ISENABLE", @" AND N.IS_ENABLE=@DLR_ISENABLE ", DbDataType.NVarChar);
            // CAR_BRAND_CODE adds an exact single-brand match on top of any CAR_BRAND_CODE_LIST IN
            // list above. When both are given, a row must satisfy both.
            sp.Sql("CAR_BRAND_CODE", @"   AND G.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.NVarChar);

            // These dates filter the batch M's begin date, in whole days, as in the other methods.
            sp.Sql("BREAK_BEGIN_DATE", @"      AND M.BREAK_BEGIN_DATE >TO_DATE(@BREAK_BEGIN_DATE, 'YYYY-MM-DD') ", DbDataType.NVarChar);
            sp.Sql("BREAK_END_DATE", @" AND M.BREAK_BEGIN_DATE <TO_DATE(@BREAK_END_DATE, 'YYYY-MM-DD') + 1 ", DbDataType.NVarChar);

            // Closes the per-detail view as TTT. The filters that follow use its aliases WYNUM,
            // CF_STATUS and QC_STATUS, which only become visible one level up.
            sp.Sql(@"    ) TTT    where 1 = 1  ");

            sp.Sql("WYNUM", @"  AND WYNUM =@WYNUM ", DbDataType.NVarChar);
            sp.Sql("CF_STATUS", @"  AND CF_STATUS =@CF_STATUS ", DbDataType.NVarChar);
            sp.Sql("QC_STATUS", @"   AND QC_STATUS =@QC_STATUS ", DbDataType.NVarChar);



            // Closes the FROM subquery and groups. Every non-aggregated select column must appear
            // in the GROUP BY. ORDER_NO is grouped but not selected, and grouping it is what
            // allows ORDER BY ORDER_NO.
            sp.Sql(@"      )  group by CAR_BRAND_CODE,
                        CAR_BRAND_CN,
                        AREA_NAME,
                        BIG_AREA_NAME,
                        PROVINCE_NAME,
                        SMALL_AREA_NAME,
                        CITY_NAME,
                        DLR_SHORT_NAME,
                        ORDER_NO,
                        BREAK_BEGIN_DATE,
                        BREAK_END_DATE,
                        wynum,
                        ORDERNO,
                        QCSTATUS,
                        CF_STATUS,
                        cfstatus,
                        BREAK_WARN_DAYS,
                        BREAK_LIMIT_DAYS,
                        id,
                        REMARK,QC_STATUS   ORDER BY ORDER_NO  ");

            // Here the mere presence of the dtExcel key selects the DataTable export, whatever its
            // value. This path passes tran to Query, while the paged path does not.
            if (dicParam.ContainsKey("dtExcel") )
            {
                dic["DT_RESULT"] = sp.Query(dicParam, tran);
            }
            else
            {
                dic = sp.QueryPage(dicParam);
            }
            return dic;
        }



        #endregion

        #region 预警处理界面保存按钮
        /// <summary>
        /// Marks one batch as processed and assigns a punishment rule id to each of its detail
        /// rows, with all updates going through tran so the caller decides commit or rollback.
        /// dicParam needs ID and REMARK for the batch update, FREE_BREAK_ORDER_ID for the detail
        /// lookups, and DLR_SHORT_NAME and ORDER_NO for the error text. Returns an empty
        /// dictionary.
        /// </summary>
        public IDictionary<string, Object> SaveMXorderCL(DbTransaction tran, IDictionary<string, Object> dicParam)
        {
            IDictionary<string, Object> dic = new Dictionary<string, object>();

            // The AND A.BREAK_CFSTATUS='0' guard makes the update a check-and-set. A batch already
            // at '1', or an ID that matches nothing, updates 0 rows, and that is turned into an
            // exception below instead of processing the batch again.
            String sql = "UPDATE T_VE_DB_FREE_BREAK_ORDER A SET A.BREAK_CFSTATUS = '1',   REMARK=@REMARK  WHERE A.FREE_BREAK_ORDER_ID=@ID AND A.BREAK_CFSTATUS='0'";
            int resultInt = SqlQueryParser.Update(sql, dicParam, tran, "REMARK", "ID");
            if (resultInt == 0)
            {
                // The message names the dealer and batch from dicParam. Throwing here stops the
                // method before any detail row is touched.
                string stro = String.Format("专营店：{0}的第{1}批次已并非处理，请重新查询！", dicParam["DLR_SHORT_NAME"], dicParam["ORDER_NO"]);
                throw new DataAccessException(stro);
            }
            SqlQueryParser q = new SqlQueryParser();
            // First choice of rule: an enabled punish rule already linked from this batch's
            // details through D.BREAK_CFID. If several details link rules, the first returned row
            // is used.
            q.Sql(@"SELECT L.FREE_PUNISH_ID
                          FROM T_VE_DB_FREE_BREAK_ORDER   M,
                               T_VE_DB_FREE_BREAK_ORDER_D D,
                               T_VE_DB_FREE_PUNISH        L
                         WHERE M.FREE_BREAK_ORDER_ID = D.FREE_BREAK_ORDER_ID
                           AND L.FREE_PUNISH_ID = D.BREAK_CFID
                        ");
            q.Sql("FREE_BREAK_ORDER_ID", @"   AND M.FREE_BREAK_ORDER_ID = @FREE_BREAK_ORDER_ID", DbDataType.NVarChar);
            q.Sql(@"   AND L.IS_ENABLE = '1'
                        ");
            DataTable resulta = q.Query(dicParam);
            String break_cfid = String.Empty;
            // When no linked enabled rule exists, the fallback is the enabled rule with the
            // highest BREAK_TIMES. ORDER BY sits in the inner view because Oracle assigns ROWNUM
            // before ordering at the same level, and ROWNUM < 2 then keeps the top row. If no
            // enabled rule exists at all, Rows[0] throws and the exception propagates with the
            // batch update done only inside tran.
            if (resulta.Rows.Count == 0)
            {
                SqlQueryParser q2 = new SqlQueryParser();
                q2.Sql(@"SELECT L.FREE_PUNISH_ID
                          FROM T_VE_DB_FREE_PUNISH L
                         WHERE L.FREE_PUNISH_ID = (SELECT FREE_PUNISH_ID
                                                     FROM (SELECT LL.FREE_PUNISH_ID
                                                             FROM T_VE_DB_FREE_PUNISH LL
                                                            WHERE LL.IS_ENABLE = '1'
                                                            ORDER BY LL.BREAK_TIMES DESC)
                                                    WHERE ROWNUM < 2)
                        ");
                DataTable result2 = q2.Query(dicParam);
                break_cfid = result2.Rows[0][0].ToString();
            }
            else
            {
                break_cfid = resulta.Rows[0][0].ToString();
            }


            SqlQueryParser q3 = new SqlQueryParser();
            // NUM is the break length in whole days, counting to today while BREAK_END_DATE is
            // null. A break begun 12 days ago and still open gives 12. The second column is the
            // detail id that the update below binds.
            q3.Sql(@"    SELECT　NVL(TRUNC(D.BREAK_END_DATE), TRUNC(SYSDATE)) - TRUNC(D.BREAK_BEGIN_DATE) AS NUM, D.FREE_BREAK_ORDER_D_ID FROM T_VE_DB_FREE_BREAK_ORDER_D D 
                            WHERE 1=1
                        ");
            q3.Sql("FREE_BREAK_ORDER_ID", @"    AND  D.FREE_BREAK_ORDER_ID=@FREE_BREAK_ORDER_ID", DbDataType.NVarChar);
            DataTable dt = q3.Query(dicParam);
            // Each detail row of the batch is updated separately with its own rule id.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                String row_cfid = break_cfid;
                // Details whose break runs longer than 10 days get the highest-BREAK_TIMES enabled
                // rule instead of break_cfid: 10 days keeps break_cfid, 11 switches. A null NUM,
                // which happens when there is no begin date, becomes an empty string that
                // Int32.Parse rejects with a FormatException.
                if (Int32.Parse(dt.Rows[i][0].ToString()) > 10)
                {
                    SqlQueryParser q2 = new SqlQueryParser();
                    q2.Sql(@"SELECT L.FREE_PUNISH_ID
                          FROM T_VE_DB_FREE_PUNISH L
                         WHERE L.FREE_PUNISH_ID = (SELECT FREE_PUNISH_ID
                                                     FROM (SELECT LL.FREE_PUNISH_ID
                                                             FROM T_VE_DB_FREE_PUNISH LL
                                                            WHERE LL.IS_ENABLE = '1'
                                                            ORDER BY LL.BREAK_TIMES DESC)
                                                    WHERE ROWNUM < 2)
                        ");
                    DataTable result2 = q2.Query(dicParam);
                    row_cfid = result2.Rows[0][0].ToString();
                }
                // A fresh string dictionary per row binds exactly this row's rule id and detail
                // id.
                IDictionary<String, String> dbparam = new Dictionary<String, String>();
                dbparam["BREAK_CFID"] = row_cfid;
                dbparam["FREE_BREAK_ORDER_D_ID"] = dt.Rows[i][1].ToString();
                String sql2 = @"UPDATE T_VE_DB_FREE_BREAK_ORDER_D D
                 SET D.BREAK_CFSTATUS = '1', D.BREAK_CFID = @BREAK_CFID
               WHERE D.FREE_BREAK_ORDER_D_ID = @FREE_BREAK_ORDER_D_ID";
                // Sets the detail's status to '1' to match the batch flag set above, so both
                // levels read as processed once the caller commits.
                int result = SqlQueryParser.Update(sql2, dbparam, tran, "BREAK_CFID", "FREE_BREAK_ORDER_D_ID");

            }


            return dic;
        }
        #endregion

        #region 明细订单查询
        /// <summary>
        /// 明细订单查询
        /// </summary>
        public IDictionary<string, Object> QuerMXorderDetail(DbTransaction tran, IDictionary<string, Object> dicParam)
        {
            // Returns every detail row of one batch as an unpaged DataTable under DT_RESULT; there
            // is no dtExcel switch. The column set follows QueryMXorderinfo but adds ASSDATE and
            // lists PUR_ORDER_CODE, PUR_DATE and CAR_CONFIG_CODE twice. Unlike that listing, it
            // also requires MM.CASH_TYPE_ID = '8'.
            IDictionary<string, Object> dic = new Dictionary<string, object>();
            SqlQueryParser sp = new SqlQueryParser();
            sp.Sql(@"SELECT N.AREA_NAME,
                       N.BIG_AREA_NAME,
                       N.PROVINCE_NAME,
                       N.DLR_SHORT_NAME,
                       N.SMALL_AREA_NAME,
                       MM.PUR_ORDER_CODE, /*采购单主单编码*/
                      TO_CHAR(   MM.CONFIR_DATE, 'YYYY-MM-DD') AS CONFIR_DATE,  /*采购单确认日期*/
                       TO_CHAR(MM.PUR_DATE, 'YYYY-MM-DD') AS PUR_DATE, /*下单日期*/
                       TO_CHAR(DD.ASSIGN_DATE, 'YYYY-MM-DD') AS ASSIGN_DATE, /*分配时间*/
                       N.CITY_NAME,
                       nvl(PACK_DLR_ACCOUNT.FUN_DB_GETCFPRICE(D.FREE_BREAK_ORDER_ID), 0) AS cf_money,
                       M.BREAK_YEAR || LPAD(TO_CHAR(M.BREAK_TIMES), 2, '0') AS ORDER_NO,
                       MM.PUR_ORDER_CODE,
                       TO_CHAR(MM.PUR_DATE, 'YYYY-MM-DD') AS PUR_DATE,
                       TO_CHAR(DD.ASSIGN_DATE, 'YYYY-MM-DD') AS ASSDATE,
                       G.CAR_SERIES_CN,
                      TO_CHAR(  DD.OUT_CONFIRIM_DATE,  'YYYY-MM-DD') AS OUT_CONFIRIM_DATE, /*扣信用额度日期*/
                       TO_CHAR(  DD.FREE_DUE_DATE,  'YYYY-MM-DD') AS FREE_DUE_DATE,  /*到期还款日期*/
                        TO_CHAR( DD.QUALIFIED_CERT_DATE, 'YYYY-MM-DD') AS QUALIFIED_CERT_DATE, /*实际还款日期*/
                       G.CAR_CONFIG_CODE,
                       G.BASE_CAR_SERIES_CN,
                       G.CAR_CONFIG_CODE,
       
                       G.CAR_BRAND_CODE, /*品牌编码*/
                       N.DLR_ID,
                       D.BREAK_BEGIN_DATE,
                       D.BREAK_END_DATE,
                       G.CAR_CONFIG_ID,
                       G.CAR_COLOR_ID,
                       G.CAR_INCOLOR_ID,
                       DD.VIN,
                       MX.BREAK_WARN_DAYS,
                       D.BREAK_CFSTATUS,
                       G.IS_ENABLE,
                       G.SUPPLY_STATUS,
                       (SELECT BB.REPAYMENT_AMT
             FROM T_VE_BU_DLR_USABLE_AMOUNT_SNAP BB
            WHERE BB.PUR_ORDER_D_ID = D.PUR_ORDER_D_ID) AS REMAIN_AMOUNT, /*专营店可用金额*/
                       TO_CHAR( DD.CHECK_INSTOCK_DATE, 'YYYY-MM-DD') AS CHECK_INSTOCK_DATE,  /*入库时间*/
                       DD.DLR_ID,
                       G.CAR_COLOR_NAME,
                       G.CAR_INCOLOR_NAME,
                       G.SMALL_CAR_TYPE_CN,
                       DD.CAR_PRICE AS WYMONEY,
                       TO_CHAR(DD.LAST_TRUN_IN_STOCK_TIME, 'YYYY-MM-DD') AS INHOUSEDATE,
                       TO_CHAR(DD.OUT_CONFIRIM_DATE, 'YYYY-MM-DD') AS PAY_DATE,
                       TO_CHAR(DD.FREE_DUE_DATE, 'YYYY-MM-DD') MX_DATE,
                       TO_CHAR(DD.QUALIFIED_CERT_DATE, 'YYYY-MM-DD') AS CERT_DATE,
                       TO_CHAR(D.BREAK_BEGIN_DATE, 'YYYY-MM-DD') AS STARDATE,
                       TO_CHAR(D.BREAK_END_DATE, 'YYYY-MM-DD') AS ENDDATE,
                       CASE
                         WHEN D.BREAK_END_DATE IS NULL THEN
                          TRUNC(SYSDATE) - TRUNC(D.BREAK_BEGIN_DATE)
                         ELSE
                          TRUNC(D.BREAK_END_DATE) - TRUNC(D.BREAK_BEGIN_DATE)
                       END AS YWNUM,
                       NVL(D.MONEY, 0) MONEY,
                       DECODE(D.BREAK_CFSTATUS, '0', '免息未处理', '1', '免息已处理') as ywstatus,
                       MX.BREAK_WARN_DAYS,
                       MX.BREAK_LIMIT_DAYS,
                       D.FREE_BREAK_ORDER_ID AS F_ID,
       
                       G.CAR_BRAND_CN /*品牌名称*/
                  FROM T_VE_DB_FREE_BREAK_ORDER     M,
                       T_VE_DB_FREE_BREAK_ORDER_D   D,
                       V_VE_BASE_CARTYPECONFIGCOLOR G,
                       V_CYVATRA_DLR_ORG_VE           N,
                       T_VE_BU_PUR_ORDER            MM,
                       /*   T_MDM_DLR_CAR_STORE          CM,*/
                       T_VE_BU_PUR_ORDER_D  DD,
                       T_VE_DB_FREE_BREAK   MX
                 WHERE M.FREE_BREAK_ORDER_ID = D.FREE_BREAK_ORDER_ID
                   AND DD.CAR_CONFIG_ID = G.CAR_CONFIG_ID
                   AND DD.CAR_COLOR_ID=G.CAR_COLOR_ID
                   AND DD.CAR_INCOLOR_ID=G.CAR_INCOLOR_ID
                   AND G.IS_ENABLE='1'
                   AND MM.CASH_TYPE_ID = '8'
                   AND M.DLR_ID = N.DLR_ID
                   AND N.DLR_ID = MX.DLR_ID(+)
                   AND DD.CAR_BRAND_CODE = MX.CAR_BRAND_CODE
                   AND MM.PUR_ORDER_ID = DD.PUR_ORDER_ID
                   AND DD.PUR_ORDER_D_ID = D.PUR_ORDER_D_ID  ");
            // @ID is compared with M.FREE_BREAK_ORDER_ID, the same value QueryMXorderCountInfo
            // returns per batch in its id column.
            sp.Sql("ID", @"   AND M.FREE_BREAK_ORDER_ID = @ID", DbDataType.NVarChar);

            dic["DT_RESULT"] = sp.Query(dicParam);
            return dic;
        }
        #endregion

        #region 免息订单预警查询
        /// <summary>
        /// 免息订单预警查询
        /// </summary>
        public IDictionary<string, Object> QueryMXorderwyyj(DbTransaction tran, IDictionary<string, Object> dicParam)
        {
            // The same break-detail listing as QueryMXorderinfo, with two differences.
            // REMAIN_AMOUNT comes from a join to T_VE_DB_DLR_OTH_FUND instead of the snapshot
            // subquery. FREE_DUE_DATE, QUALIFIED_CERT_DATE and CHECK_INSTOCK_DATE come back as raw
            // dates rather than formatted strings.
            IDictionary<string, Object> dic = new Dictionary<string, object>();
            SqlQueryParser sp = new SqlQueryParser();
            sp.Sql(@"SELECT AAAAA.*
               FROM (SELECT N.AREA_NAME,
               N.BIG_AREA_NAME,
               N.PROVINCE_NAME,
               N.DLR_SHORT_NAME,
               N.SMALL_AREA_NAME,
               MM.PUR_ORDER_CODE, /*采购单主单编码*/
               TO_CHAR( MM.CONFIR_DATE, 'YYYY-MM-DD') AS CONFIR_DATE,/*采购单确认日期*/
               TO_CHAR(MM.PUR_DATE, 'YYYY-MM-DD') AS PUR_DATE, /*下单日期*/
               TO_CHAR(DD.ASSIGN_DATE, 'YYYY-MM-DD') AS ASSIGN_DATE, /*分配时间*/
               N.CITY_NAME,
               nvl(PACK_DLR_ACCOUNT.FUN_DB_GETCFPRICE(D.FREE_BREAK_ORDER_ID),
                   0) AS cf_money,
               M.BREAK_YEAR || LPAD(TO_CHAR(M.BREAK_TIMES), 2, '0') AS ORDER_NO,
               G.CAR_SERIES_CNCODE,
               TO_CHAR(DD.OUT_CONFIRIM_DATE, 'YYYY-MM-DD') AS OUT_CONFIRIM_DATE, /*扣信用额度日期*/
               DD.FREE_DUE_DATE, /*到期还款日期*/
               DD.QUALIFIED_CERT_DATE, /*实际还款日期*/
               G.CAR_CONFIG_CODE,
               G.BASE_SERIES_CNCODE,
               G.CAR_BRAND_CODE, /*品牌编码*/
               N.DLR_ID N_DLR_ID,
               D.BREAK_BEGIN_DATE,
               D.BREAK_END_DATE,
               G.CAR_CONFIG_ID,
               G.CAR_COLOR_ID,
               G.CAR_INCOLOR_ID,
               DD.VIN,
               MX.BREAK_WARN_DAYS MX_BREAK_WARN_DAYS,
               D.BREAK_CFSTATUS,
               G.IS_ENABLE,
               G.SUPPLY_STATUS,
               BB.REMAIN_AMOUNT, /*专营店可用金额*/
               DD.CHECK_INSTOCK_DATE, /*入库时间*/
               DD.DLR_ID D_DLR_ID,
               G.CAR_COLOR_NAME,
               G.CAR_INCOLOR_NAME,
               G.SMALL_CAR_TYPE_CN,
               DD.CAR_PRICE AS WYMONEY,
               TO_CHAR(DD.LAST_TRUN_IN_STOCK_TIME, 'YYYY-MM-DD') AS INHOUSEDATE,
               TO_CHAR(DD.OUT_CONFIRIM_DATE, 'YYYY-MM-DD') AS PAY_DATE,
               TO_CHAR(DD.FREE_DUE_DATE, 'YYYY-MM-DD') MX_DATE,
               TO_CHAR(DD.QUALIFIED_CERT_DATE, 'YYYY-MM-DD') AS CERT_DATE,
               TO_CHAR(D.BREAK_BEGIN_DATE, 'YYYY-MM-DD') AS STARDATE,
               TO_CHAR(D.BREAK_END_DATE, 'YYYY-MM-DD') AS ENDDATE,
               CASE
                 WHEN D.BREAK_END_DATE IS NULL THEN
                  TRUNC(SYSDATE) - TRUNC(D.BREAK_BEGIN_DATE)
                 ELSE
                  TRUNC(D.BREAK_END_DATE) - TRUNC(D.BREAK_BEGIN_DATE)
               END AS YWNUM,
               NVL(D.MONEY, 0) MONEY,
               DECODE(D.BREAK_CFSTATUS, '0', '免息未处理', '1', '免息已处理') as ywstatus,
               MX.BREAK_WARN_DAYS,
               MX.BREAK_LIMIT_DAYS,
               D.FREE_BREAK_ORDER_ID AS F_ID,
               G.CAR_BRAND_CN /*品牌名称*/
          FROM T_VE_DB_FREE_BREAK_ORDER     M,
               T_VE_DB_FREE_BREAK_ORDER_D   D,
               V_VE_BASE_CARTYPECONFIGCOLOR G,");
            // The BB join keeps only details that have a fund row for the same dealer and brand
            // with MODEL_NAME 'VE' and CASH_TYPE '8'. Since BB.CASH_TYPE must also equal
            // DD.MAKE_CASH_TYPE_ID, only details whose MAKE_CASH_TYPE_ID is '8' remain. MX is
            // joined without (+), so dealers without a T_VE_DB_FREE_BREAK row drop out.
            sp.Sql(@"  V_CYVATRA_DLR_ORG_VE    N,
                       T_VE_BU_PUR_ORDER            MM,
               /*   T_MDM_DLR_CAR_STORE          CM,*/
               T_VE_BU_PUR_ORDER_D  DD,
               T_VE_DB_FREE_BREAK   MX,
               T_VE_DB_DLR_OTH_FUND BB
         WHERE M.FREE_BREAK_ORDER_ID = D.FREE_BREAK_ORDER_ID
           AND DD.CAR_CONFIG_ID = G.CAR_CONFIG_ID
            AND DD.CAR_INCOLOR_ID=G.CAR_INCOLOR_ID
           AND DD.CAR_COLOR_ID=G.CAR_COLOR_ID
           AND BB.CASH_TYPE='8'
           AND M.DLR_ID = N.DLR_ID
           AND N.DLR_ID = MX.DLR_ID 
           AND MM.PUR_ORDER_ID = DD.PUR_ORDER_ID
           AND DD.PUR_ORDER_D_ID = D.PUR_ORDER_D_ID
           AND DD.DLR_ID = BB.DLR_ID  
           AND BB.MODEL_NAME = 'VE'
           AND BB.CAR_BRAND_CODE = DD.CAR_BRAND_CODE
           AND BB.CASH_TYPE = DD.MAKE_CASH_TYPE_ID  ");

            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && dicParam["CAR_BRAND_CODE_LIST"] != null && dicParam["CAR_BRAND_CODE_LIST"].ToString() != "")
            {
                sp.Sql(@" AND  G.CAR_BRAND_CODE IN (" + ToInList(dicParam["CAR_BRAND_CODE_LIST"]) + " ) ");
            }
            if (dicParam.ContainsKey("DLR_IDS") && dicParam["DLR_IDS"] != null && dicParam["DLR_IDS"].ToString() != "")
            {
                sp.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_IDS"].ToString(), "N.DLR_ID", 600));
            }
            else if (dicParam.ContainsKey("USER_ID") && dicParam["USER_ID"] != null && dicParam["USER_ID"].ToString() != "")
            {
                IDictionary<string, string> temp = new Dictionary<string, string>();
                temp["USER_ID"] = dicParam["USER_ID"].ToString();
                DCommonRule dcr = new DCommonRule();
                string QueryReslut = dcr.QueryUserDealer(temp);
                sp.Sql(StringHelper.GetQueryConditionUseOr(QueryReslut, "N.DLR_ID", 600));
            }


            sp.Sql("BREAK_BEGIN_DATE", @" AND D.BREAK_BEGIN_DATE > TO_DATE(@BREAK_BEGIN_DATE, 'YYYY-MM-DD') ", DbDataType.NVarChar);
            // Unlike QueryMXorderinfo, the end bound here tests D.BREAK_END_DATE. When it is
            // supplied, breaks that are still open have a null end, fail the comparison and drop
            // out.
            sp.Sql("BREAK_END_DATE", @"  AND D.BREAK_END_DATE < TO_DATE(@BREAK_END_DATE, 'YYYY-MM-DD') + 1 ", DbDataType.NVarChar);

            if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST") && dicParam["CAR_CONFIG_ID_LIST"] != null && dicParam["CAR_CONFIG_ID_LIST"].ToString() != "")
            {
                // Config ids become a ToInList IN list here rather than going through the
                // OR-condition helper.
                sp.Sql(@" AND G.CAR_CONFIG_ID IN (" + ToInList(dicParam["CAR_CONFIG_ID_LIST"]) + " ) ");
            }
            if (dicParam.ContainsKey("CAR_COLOR_ID_LIST") && dicParam["CAR_COLOR_ID_LIST"] != null && dicParam["CAR_COLOR_ID_LIST"].ToString() != "")
            {
                sp.Sql(@" AND  G.CAR_COLOR_ID IN (" + ToInList(dicParam["CAR_COLOR_ID_LIST"]) + " ) ");
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID_LIST") && dicParam["CAR_INCOLOR_ID_LIST"] != null && dicParam["CAR_INCOLOR_ID_LIST"].ToString() != "")
            {
                sp.Sql(@" AND  G.CAR_INCOLOR_ID IN (" + ToInList(dicParam["CAR_INCOLOR_ID_LIST"]) + " ) ");
            }
            if (dicParam.ContainsKey("VIN_LIST") && dicParam["VIN_LIST"] != null && dicParam["VIN_LIST"].ToString() != "")
            {

                if (dicParam["VIN_LIST"].ToString().IndexOf(",") <= 0)//不含“，”为模糊查询
                {
                    if (dicParam["VIN_LIST"].ToString().Trim().Length == 17)
                    {
                        sp.Sql("VIN_LIST", @" AND  DD.VIN =@VIN_LIST  ", DbDataType.NVarChar);
                    }
                    else
                    {
                        sp.Like("VIN_LIST", @" AND  DD.VIN LIKE @VIN_LIST  ", PercentSignStyle.Both);
                    }
                }
                else
                {
                    // Same literal IN list as in QueryMXorderdqyj: quotes are doubled and each
                    // comma becomes ','.
                    sp.Sql(" AND  DD.VIN IN ('" + dicParam["VIN_LIST"].ToString().Replace("'", "''").Replace(",", "','") + "' ) ");
                }
            }
            sp.Sql("BREAK_CFSTATUS", @" AND D.BREAK_CFSTATUS=@BREAK_CFSTATUS ", DbDataType.NVarChar);
            sp.Sql("DLR_ISENABLE", @" AND N.IS_ENABLE=@DLR_ISENABLE ", DbDataType.NVarChar);
            sp.Sql("CAR_ISENABLE", @" AND G.IS_ENABLE=@CAR_ISENABLE ", DbDataType.NVarChar);
            if (dicParam.ContainsKey("SUPPLY_STATUS") && dicParam["SUPPLY_STATUS"] != null && dicParam["SUPPLY_STATUS"].ToString() != "")
            {
                sp.Sql(@" AND G.SUPPLY_STATUS IN (" + ToInList(dicParam["SUPPLY_STATUS"]) + " ) ");
            }
            // Closes AAAAA so the YWNUM alias can be filtered below.
            sp.Sql(@"  ) AAAAA WHERE 1 = 1 ");
            sp.Sql("YWNUM", @" AND YWNUM=@YWNUM ", DbDataType.NVarChar);

            // As in QueryMXorderCountInfo, the mere presence of the dtExcel key selects the
            // DataTable export and passes tran.
            if (dicParam.ContainsKey("dtExcel") )
            {
                dic["DT_RESULT"] = sp.Query(dicParam, tran);
            }
            else
            {
                dic = sp.QueryPage(dicParam);
            }
            return dic;
        }
        #endregion

        #region 获取未处理订单count
        /// <summary>
        /// Counts purchase order detail rows whose FREE_DUE_DATE is at or before SYSDATE, with the
        /// time included, and that have no REPAYMENT_DATE. Only enabled orders and details meeting
        /// the fixed cash type, FI status and purchase status conditions are counted.
        /// </summary>
        public int GetFreeDueCount(IDictionary<String, String> dicParam)
        {
            SqlQueryParser sqlQueryParser = new SqlQueryParser();
            // NVL(B.DEDUCT_CASH_TYPE_ID, '8') lets a null deduct type pass as if it were '8'.
            // PUR_STATUS >= '700' is a string comparison: under binary ordering 'Z' and 'R' sort
            // above the digits and would pass, and the NOT IN that follows excludes them.
            sqlQueryParser.Sql(@"SELECT COUNT(1)
                          FROM T_VE_BU_PUR_ORDER A
                         INNER JOIN T_VE_BU_PUR_ORDER_D B ON A.PUR_ORDER_ID = B.PUR_ORDER_ID
                                                         AND A.IS_ENABLE = '1'
                                                         AND B.IS_ENABLE = '1'
                                                         AND B.MAKE_CASH_TYPE_ID = '8' --免息
                                                         AND B.FI_STATUS IN ('40')
                                                         AND NVL(B.DEDUCT_CASH_TYPE_ID, '8') = '8'
                                                            --AND D.DEDUCT_CASH_TYPE_ID IS NULL
                                                         AND B.PUR_STATUS >= '700'
                                                         AND B.PUR_STATUS NOT IN ('Z','R')--作废
                                                         AND B.FREE_DUE_DATE IS NOT NULL
                                                         AND B.REPAYMENT_DATE IS NULL --还款日期
                        ");
            // This fragment lands before the WHERE, so the dealer condition extends the INNER
            // JOIN's ON clause, which for an inner join filters the same way a WHERE condition
            // would. It must be appended before the WHERE fragment because it begins with AND.
            sqlQueryParser.Sql("DLR_ID", @"                                 AND B.DLR_ID = @DLR_ID", DbDataType.NVarChar);
            sqlQueryParser.Sql(@" WHERE 1 = 1
                           AND B.FREE_DUE_DATE <= SYSDATE
                        ");
            // COUNT always returns exactly one row, so Rows[0][0] exists. NumberHelper.ToInt
            // converts the database number to int.
            return NumberHelper.ToInt(sqlQueryParser.Query(dicParam).Rows[0][0]);
        }
        #endregion

        #region 获取付款订单提醒Count
        /// <summary>
        /// Adds two counts of purchase order details at enabled dealers other than HOST. The first
        /// counts details whose MAKE_CASH_TYPE_ID is not '8' at PUR_STATUS '600'. The second counts
        /// details whose MAKE_CASH_TYPE_ID is '8' at PUR_STATUS '700' or above with PRE_PUR_STATUS
        /// not R or Z.
        /// </summary>
        public int GetPayPlanCount(IDictionary<String, String> dicParam)
        {
            SqlQueryParser sqlQueryParser = new SqlQueryParser();
            sqlQueryParser.Sql(@" SELECT SUM(NUM) FROM (
                         SELECT COUNT(1) AS NUM
                         FROM T_VE_BU_PUR_ORDER M,T_VE_BU_PUR_ORDER_D D,T_MDM_ORG_DLR  O
                         WHERE M.PUR_ORDER_ID=D.PUR_ORDER_ID
                         AND M.DLR_ID=O.DLR_ID
                         AND M.DLR_ID !='HOST'
                         AND O.IS_ENABLE='1'
                         AND D.MAKE_CASH_TYPE_ID <>'8' /*不为免息*/
                         AND D.PUR_STATUS='600'
                        ");
            sqlQueryParser.Sql("DLR_ID", @" AND D.DLR_ID=@DLR_ID", DbDataType.NVarChar);
            // UNION ALL keeps both count rows even when they are equal. With plain UNION, counts
            // of 3 and 3 would collapse to one row and SUM would give 3 instead of 6.
            sqlQueryParser.Sql(@" UNION ALL
                          SELECT COUNT(1)AS NUM
                         FROM T_VE_BU_PUR_ORDER M,T_VE_BU_PUR_ORDER_D D,T_MDM_ORG_DLR  O
                         WHERE M.PUR_ORDER_ID=D.PUR_ORDER_ID
                         AND M.DLR_ID=O.DLR_ID
                         AND M.DLR_ID !='HOST'
                         AND O.IS_ENABLE='1'
                         AND D.MAKE_CASH_TYPE_ID ='8' /*不为免息*/
                         AND D.PUR_STATUS>='700'
                        ");
            // The same DLR_ID fragment as in the first branch. Without it, the second count would
            // cover all dealers while the first stayed restricted.
            sqlQueryParser.Sql("DLR_ID", @" AND D.DLR_ID=@DLR_ID", DbDataType.NVarChar);
            // The PRE_PUR_STATUS condition applies only to the second branch. The bracket closes
            // inline view AA, which the outer SUM reads.
            sqlQueryParser.Sql(@" AND D.PRE_PUR_STATUS NOT IN ('R','Z')) AA
                        ");
            // Each branch returns one COUNT row, so SUM adds two non-null numbers and Rows[0][0]
            // is always present.
            return NumberHelper.ToInt(sqlQueryParser.Query(dicParam).Rows[0][0]);
        }
        #endregion
        
    }
}
