/*
 * Builds Oracle queries for large-customer sale orders (sale type '5'). The queries join order
 * headers, order lines, customer records, the car configuration and color view, and dealer rows.
 * GetDLRQuerySQL appends a wide column set and a run of optional filters to a SqlQueryParser it is
 * given, then returns that same parser. QueryDlrConfirmBigOrder builds a narrower query on a new
 * parser and runs it through QueryPage. Both read filters from a string dictionary, where
 * comma-separated values become quoted IN lists through QuoteSqlInList or OR-ed LIKE groups. The
 * fixed SELECT text must be appended first, since the filter fragments written here begin with AND
 * and extend its WHERE clause.
 */
using System;
using System.Collections.Generic;
using EVRILIO.Tools;

using System.Data.Common;





namespace EVRILIO.DataAccess.Vehicle.Bill
{
    /// <summary>
    /// 大客户订单查询
    /// </summary>
    public partial class DBigCustOrder
    {


        /// <summary>
        /// 通用查询
        /// </summary>
        /// <param name="parser"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        private SqlQueryParser GetDLRQuerySQL(SqlQueryParser parser, IDictionary<string, string> dicParam)
        {


            // PD, SH and CS are outer-joined with (+), so an order line with no purchase line,
            // stock house or stored VIN still appears, with those columns null. The plain joins to
            // CI, CIN, VP and OD drop any line that lacks a match. CIN must match both the
            // customer number and the order's CUST_INTENT_ID. VIP_ORDER_STATUS_NAME shows the
            // VE0027 lookup of DLR_VIP_STATE until a VIN is assigned. After that it shows '专营店已交车'
            // for state '05', or else the VE0074 lookup of the purchase status. PRICE, NUM and
            // TOTAL_AMOUNT are literal constants, the same on every row.
            parser.Sql(@" SELECT VP.CAR_BRAND_CN, /*品牌名称*/
       VP.CAR_BRAND_CODE, /*品牌编码*/
       SO.SALE_ORDER_CODE, /*订单单号*/
       CI.CUST_NAME, /*客户名称*/
       ''  AS USER_NAME,
       CI.DLR_CUST_NO, /*专营店客户编码*/
       SO.SALE_ORDER_DATE, /*订单时间*/
       F_CYVATRA_GET_EMPNAME_BY_EMPID(SO.CA_EMP_ID) EMP_NAME, /*业务代表*/
       F_CYVATRA_GET_EMPNAME_BY_EMPID('') ORDER_EMP_NAME, /*下单业代*/
       F_CYVATRA_GET_EMPNAME_BY_EMPID('') FEAT_EMP_NAME, /*业绩业代*/
       OD.DLR_SHORT_NAME, /*下单专营店*/
       SOD.SUB_SALE_ORDER_CODE, /*子订单号*/
       VP.CAR_SERIES_CNCODE, /*车系名称&编码*/
       VP.BASE_SERIES_CNCODE, /*基准车系名称&编码*/
       VP.SMALL_CAR_TYPE_CODE, /*车型*/
       (SELECT BA.BANK_NAME
          FROM T_VE_DB_DLR_BANK BA
         WHERE BA.BANK_ID = '') BANK_NAME, /*按揭银行*/
       (SELECT SH.CAR_HOUSE_NAME
          FROM T_VE_DB_CAR_STOCK_HOUSE SH
         WHERE SH.ANSWER_CODE = DELIVERY_FAC_HW_CODE) DELIVERY_HOUSE_NAME, /*交车仓库*/
       VP.SMALL_CAR_TYPE_CN, /*车型名称*/
       VP.CAR_CONFIG_ID, /*车型ID*/
       0 PRICE, /*价格*/
       VP.CAR_CONFIG_CODE, /*18位码*/
       VP.CAR_COLOR_ID, /*颜色ID*/
       VP.CAR_COLOR_NAMECODE, /* 车身颜色名称&编码*/
       VP.CAR_INCOLOR_ID, /*内饰色ID*/
       VP.CAR_INCOLOR_NAMECODE, /*内饰色名称&编码*/
       '' VIP_ORDER_STATUS,
       --F_DB_GETLOOKVALUE('VE0027', SO.DLR_VIP_STATE, '') VIP_ORDER_STATUS_NAME, /*订单状态*/
       NVL2(SOD.VIN,
            DECODE(SOD.SALE_ORDER_STATE,
                   '05',
                   '专营店已交车',
                   F_DB_GETLOOKVALUE('VE0074', PD.PUR_STATUS, '')),
            F_DB_GETLOOKVALUE('VE0027', SO.DLR_VIP_STATE, '')) VIP_ORDER_STATUS_NAME, /*订单状态*/
       SOD.VIN, /*VIN码*/
       CS.ASSING_CODE, /*分配号*/
       PRE_DELIVER_DATE, /*交车完成预定日*/
       (SELECT OD.DLR_SHORT_NAME
          FROM T_MDM_ORG_DLR OD
         WHERE OD.DLR_ID = SOD.DELIVERY_DLR_ID) DELIVERY_DLR_NAME, /*交车专营店*/
       SOD.DELIVERY_DLR_ID, /*交车专营店ID*/
       0 AS NUM, /*数量*/
       F_DB_GETLOOKVALUE('VE0013', CIN.VIP_TYPE_CODE, '') VIP_TYPE_CODE_NAME, /*大客户类型*/
       SO.SALE_ORDER_ID, /*销售主单ID*/
       SO.UPDATE_CONTROL_ID UPDATE_CONTROL_ID_SALE_M, /*销售主单并发控制ID*/
       SOD.SALE_ORDER_D_ID, /*销售子单ID*/
       SOD.SALE_DLR_ID, /*销售专营店ID*/
       SOD.UPDATE_CONTROL_ID UPDATE_CONTROL_ID_SALE_D, /*销售子单并发控制ID*/
       '' VIP_ORDER_ID, /*大客户主单ID*/
       ''  UPDATE_CONTROL_ID_VIP_M, /*大客户主单并发控制ID*/
       '' VIP_ORDER_D_ID, /*大客户子单ID*/
       ''  UPDATE_CONTROL_ID_VIP_D, /*大客户子单并发控制ID*/
       '' EXPECT_DELIVERY_DATE, /*希望交车日期*/
       '' DELIVERY_DIVISION, /*发车区分编码*/
       '' CBANK_ID, /*按揭银行ID*/
       F_DB_GETLOOKVALUE('VE0214', '', '') DELIVERY_DIVISIONName, /*发车区分*/
       0 MORTGAGE_FEE, /*按揭金额*/
       DECODE(NVL('', 0),
              '',
              NVL('', 0) / NVL('', 0)) MONTFEE, /*每期金额*/
       '' PAY_TYPE, /*付款方式编码*/
       '' BUY_TYPE, /*购买类型编码*/
       F_DB_GETLOOKVALUE('VE0117', '', '') PAY_TYPEName, /*付款方式*/
       F_DB_GETLOOKVALUE('VE0215', '', '') BUY_TYPEName, /*购车类型*/
       '' MORTGAGE_TIMES, /*期数*/
       '' BUY_FOR, /*用途编码*/
       F_DB_GETLOOKVALUE('VE0216', '', '') BUY_FORName, /*用途*/
       '' REJECT_REASON_CODE, /*驳回原因编码*/
       F_DB_GETLOOKVALUE('VE0264', '', '') REJECT_REASON_NAME, /*驳回原因中文名称*/
       SOD.FACT_PRICE, /*实际销售价格*/
       0 TOTAL_AMOUNT, /*总金额*/
       0 TAX_RATE, /*购置费*/
       0 TRAVAL_FEE, /*运输费*/
       '' OTHER_ITEM_1, /*其他项目一*/
       0 OTHER_SUM_1, /*其他项目金额一*/
       '' OTHER_ITEM_2, /*其他项目二*/
       0 OTHER_SUM_2, /*其他项目金额二*/
       SOD.DELIVERY_FAC_HW_CODE,
       '发车' SEND_CAR /*发车*/,
       SH.CAR_HOUSE_NAME,
       PD.OUT_CONFIRIM_DATE
  FROM T_VE_BU_SALE_ORDER      SO,
       T_VE_BU_SALE_ORDER_D    SOD,
       /*T_VE_BU_VIP_ORDER       VO,*/
       /*T_VE_BU_VIP_ORDER_D     VOD,*/
       /*T_MDM_DLR_CUST_RELATION CR,*/
       T_MDM_DLR_CUST_INFO     CI,
       T_MDM_DLR_CUST_INTENT   CIN,
       --V_VE_PRODUCE          VP,
       V_VE_BASE_CARTYPECONFIGCOLOR VP,
       T_MDM_ORG_DLR                OD,
       T_VE_BU_PUR_ORDER_D          PD,
       T_VE_DB_CAR_STOCK_HOUSE      SH,
       T_MDM_DLR_CAR_STORE          CS
       /*T_MDM_DLR_CUST_INFO          CIF*/
 WHERE SO.SALE_ORDER_ID = SOD.SALE_ORDER_ID
  /* AND '' VIP_ORDER_D_CODE = CR.RELATION_NO*/
   /*AND SOD.SALE_ORDER_D_ID = '' SALE_ORDER_D_ID*/
   /*AND '' VIP_ORDER_ID = '' VIP_ORDER_ID*/
   AND SOD.Link_Order_Id = PD.PUR_ORDER_D_ID(+)
   AND PD.Send_Sh_Id = SH.CAR_STOCK_HOUSE_ID(+)
   AND SOD.VIN = CS.VIN(+)
   /*AND CR.DLR_CUST_NO = CIF.DLR_CUST_NO*/
   AND SO.SALE_TYPE_ID = '5'
   AND SO.BUY_CUST_ID = CI.DLR_CUST_NO
   AND CI.DLR_CUST_NO = CIN.DLR_CUST_NO
   AND CIN.INTENT_CUST_NO = SO.CUST_INTENT_ID
   AND SOD.CAR_CONFIG_ID = VP.CAR_CONFIG_ID
   AND SOD.CAR_COLOR_ID = VP.CAR_COLOR_ID
   AND SOD.CAR_INCOLOR_ID = VP.CAR_INCOLOR_ID
      --AND SOD.SALE_DLR_ID = VP.DLR_ID
   AND SOD.SALE_DLR_ID = OD.DLR_ID");
            // Unlike the list filters below, the single brand code goes through the
            // @CAR_BRAND_CODE placeholder as a VarChar instead of being spliced into the text. If
            // CAR_BRAND_CODE_LIST is also given, both conditions must hold.
            parser.Sql("CAR_BRAND_CODE", "AND VP.CAR_BRAND_CODE =@CAR_BRAND_CODE", DbDataType.VarChar);
            // Each dictionary filter calls ContainsKey before the indexer, because a missing key
            // would throw KeyNotFoundException. Blank values are skipped too, so an absent or
            // empty entry adds no condition.
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                // Example: the value "A1, B2" appends AND VP.CAR_BRAND_CODE IN ('A1','B2').
                parser.Sql(" AND VP.CAR_BRAND_CODE IN (" + QuoteSqlInList(dicParam["CAR_BRAND_CODE_LIST"]) + ")");

            }
            // Customer names match by substring. Each comma-separated piece becomes a LIKE
            // '%piece%' test, and the tests are OR-ed inside one parenthesised group, so a row is
            // kept if any piece matches.
            if (dicParam.ContainsKey("CUST_NAME") && !string.IsNullOrEmpty(dicParam["CUST_NAME"]))
            {
                parser.Sql(" AND (");
                // Pieces are not trimmed here, unlike in QuoteSqlInList, so "Li, Wang" searches
                // for " Wang" with its leading space. An empty piece, such as the one after the
                // comma in "Li,", yields LIKE '%%', which matches every non-null name.
                string[] list = dicParam["CUST_NAME"].Split(',');
                for (int i = 0; i < list.Length; i++)
                {
                    // The first piece opens the group without OR, and every later piece is
                    // prefixed with OR, so the group reads (a OR b OR ...).
                    if (i == 0)
                    {
                        // Apostrophes are doubled so that a name like O'Neil stays inside the
                        // literal. Any % or _ in a piece still acts as a LIKE wildcard.
                        parser.Sql(" CI.CUST_NAME LIKE '%" + list[i].Replace("'", "''") + "%'");
                    }
                    else
                    {
                        parser.Sql("OR  CI.CUST_NAME LIKE '%" + list[i].Replace("'", "''") + "%'");
                    }
                }
                // The closing parenthesis keeps the OR group from binding with the surrounding AND
                // conditions.
                parser.Sql(")");
            }

            if (dicParam.ContainsKey("SALE_DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["SALE_DLR_ID_LIST"]))
            {
                // This restricts the selling dealer of each order line to the quoted list.
                parser.Sql(" AND SOD.SALE_DLR_ID IN (" + QuoteSqlInList(dicParam["SALE_DLR_ID_LIST"]) + ")");

            }
            // Order codes use the same OR-ed substring pattern as customer names, so "SO12"
            // matches any code that contains it.
            if (dicParam.ContainsKey("SALE_ORDER_CODE") && !string.IsNullOrEmpty(dicParam["SALE_ORDER_CODE"]))
            {
                parser.Sql(" AND (");
                string[] list = dicParam["SALE_ORDER_CODE"].Split(',');
                for (int i = 0; i < list.Length; i++)
                {
                    if (i == 0)
                    {
                        parser.Sql(" SO.SALE_ORDER_CODE LIKE '%" + list[i].Replace("'", "''") + "%'");
                    }
                    else
                    {
                        parser.Sql("OR  SO.SALE_ORDER_CODE LIKE '%" + list[i].Replace("'", "''") + "%'");
                    }
                }
                parser.Sql(")");
            }
            if (dicParam.ContainsKey("DLR_ORDER_STATUS_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ORDER_STATUS_LIST"]))
            {
                // The list is compared with a code computed for each row. With no VIN, the code is
                // SO.DLR_VIP_STATE itself. With a VIN and SALE_ORDER_STATE '05', it is 'F'.
                // Otherwise PD.PUR_STATUS 600, 700 or 910 maps to 'I', 'Q' or 'L'. Example: a line
                // with a VIN, state '03' and purchase status 700 yields 'Q'. Any other purchase
                // status yields NULL, which never matches an IN list, so such rows drop out. The
                // branches follow those of the VIP_ORDER_STATUS_NAME column.
                parser.Sql(" AND NVL2(SOD.VIN, DECODE(SOD.SALE_ORDER_STATE,'05', 'F', DECODE(PD.PUR_STATUS, '600', 'I', '700', 'Q', '910', 'L')), SO.DLR_VIP_STATE) IN (" + QuoteSqlInList(dicParam["DLR_ORDER_STATUS_LIST"]) + ")");

            }
            // This single-status filter tests the raw DLR_VIP_STATE, not the computed code.
            // Combined with the list, it can therefore exclude rows whose VIN-derived code matched
            // the list.
            parser.Sql("DLR_ORDER_STATUS", "AND SO.DLR_VIP_STATE=@DLR_ORDER_STATUS", DbDataType.VarChar);
            // The start date is inclusive from midnight. The end bound adds one day and uses <, so
            // an end of day D keeps everything up to the last moment of D. Both strings must be in
            // YYYY-MM-DD form for TO_DATE.
            parser.Sql("SALE_ORDER_DATE_START", " AND SO.SALE_ORDER_DATE >=TO_DATE(@SALE_ORDER_DATE_START,'YYYY-MM-DD')", DbDataType.VarChar);
            parser.Sql("SALE_ORDER_DATE_END", "AND SO.SALE_ORDER_DATE< TO_DATE(@SALE_ORDER_DATE_END,'YYYY-MM-DD')+1", DbDataType.VarChar);
            // The outbound-confirmation range works the same way, but on the outer-joined purchase
            // line. Setting either bound drops lines that have no purchase line, because their
            // null date fails the comparison.
            parser.Sql("OUT_CONFIRIM_Begin", " AND PD.OUT_CONFIRIM_DATE >=TO_DATE(@OUT_CONFIRIM_Begin,'YYYY-MM-DD')", DbDataType.VarChar);
            parser.Sql("OUT_CONFIRIM_End", "AND PD.OUT_CONFIRIM_DATE< TO_DATE(@OUT_CONFIRIM_End,'YYYY-MM-DD')+1", DbDataType.VarChar);

            if (dicParam.ContainsKey("ORDERDLES") && !string.IsNullOrEmpty(dicParam["ORDERDLES"]))
            {
                // The ORDERDLES value is turned into a condition by
                // StringHelper.GetQueryConditionUseOr on OD.DLR_ID, and its output is appended as
                // returned. The join makes OD.DLR_ID equal to the line's selling dealer.
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["ORDERDLES"], "OD.DLR_ID", 600));
            }
            if (dicParam.ContainsKey("CHANGEDLRS") && !string.IsNullOrEmpty(dicParam["CHANGEDLRS"]))
            {
                // CHANGEDLRS is handled the same way, but against the delivery dealer column
                // SOD.DELIVERY_DLR_ID.
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CHANGEDLRS"], "SOD.DELIVERY_DLR_ID", 600));
            }
            // ORDER_EMP_ID and CA_EMP_ID both restrict SO.CA_EMP_ID, so when both are given a row
            // must appear in both lists.
            if (dicParam.ContainsKey("ORDER_EMP_ID") && !string.IsNullOrEmpty(dicParam["ORDER_EMP_ID"]))
            {
                parser.Sql("AND SO.CA_EMP_ID IN (" + QuoteSqlInList(dicParam["ORDER_EMP_ID"]) + ")");
            }
            if (dicParam.ContainsKey("CA_EMP_ID") && !string.IsNullOrEmpty(dicParam["CA_EMP_ID"]))
            {
                parser.Sql("AND SO.CA_EMP_ID IN (" + QuoteSqlInList(dicParam["CA_EMP_ID"]) + ")");
            }
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                // The config, exterior color and interior color lists each restrict the order
                // line. Since VP is joined on all three ids, they narrow the view row as well.
                parser.Sql(" AND SOD.CAR_CONFIG_ID IN (" + QuoteSqlInList(dicParam["CAR_CONFIG_ID"]) + ")");

            }
            if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"]))
            {
                parser.Sql(" AND SOD.CAR_COLOR_ID IN (" + QuoteSqlInList(dicParam["CAR_COLOR_ID"]) + ")");

            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"]))
            {
                parser.Sql(" AND SOD.CAR_INCOLOR_ID IN (" + QuoteSqlInList(dicParam["CAR_INCOLOR_ID"]) + ")");

            }
            if (dicParam.ContainsKey("VIN") && !string.IsNullOrEmpty(dicParam["VIN"]))
            {
                // A value of at most 17 characters is treated as one full or partial VIN and
                // matched with LIKE through @VIN, with PercentSignStyle.RightLeft setting where
                // the percent signs go. A short list such as "ABC,DEF" (7 characters) is therefore
                // searched as a single pattern, comma included.
                if (dicParam["VIN"].Length <= 17)
                {
                    parser.Like("VIN", "  AND   SOD.VIN   LIKE @VIN", PercentSignStyle.RightLeft);
                }
                else
                {
                    // Longer values are read as a comma-separated list for an exact IN match. Two
                    // full VINs joined by a comma, for example, total 35 characters.
                    parser.Sql(" AND SOD.VIN IN (" + QuoteSqlInList(dicParam["VIN"]) + ")");
                }

            }
            // ASSING_CODE values come from the outer-joined car store row and use the OR-ed
            // substring pattern. Any value here drops lines with no store row, since a null
            // ASSING_CODE fails every LIKE.
            if (dicParam.ContainsKey("ASSING_CODE") && !string.IsNullOrEmpty(dicParam["ASSING_CODE"]))
            {
                parser.Sql(" AND (");
                string[] list = dicParam["ASSING_CODE"].Split(',');
                for (int i = 0; i < list.Length; i++)
                {
                    if (i == 0)
                    {
                        parser.Sql(" CS.ASSING_CODE LIKE '%" + list[i].Replace("'", "''") + "%'");
                    }
                    else
                    {
                        parser.Sql("OR  CS.ASSING_CODE LIKE '%" + list[i].Replace("'", "''") + "%'");
                    }
                }
                parser.Sql(")");
            }

            // The same parser instance is returned with all fragments appended; nothing is
            // executed here.
            return parser;
        }

        /// <summary>
        /// 将逗号分隔的取值转换为 IN 子句使用的字符串常量列表
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string QuoteSqlInList(string value)
        {
            // Each item is trimmed, loses one surrounding pair of apostrophes if it has them, has
            // its remaining apostrophes doubled and is re-wrapped. Example: "A, 'B' ,O'K" becomes
            // 'A','B','O''K', so a pre-quoted 'B' and a bare B give the same literal. A null value
            // would throw at Split; every caller checks IsNullOrEmpty first.
            string[] items = value.Split(',');
            for (int i = 0; i < items.Length; i++)
            {
                string item = items[i].Trim();
                // A lone apostrophe has length 1, so it is not stripped. It is doubled and wrapped
                // instead, giving ''''.
                if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
                {
                    item = item.Substring(1, item.Length - 2);
                }
                items[i] = "'" + item.Replace("'", "''") + "'";
            }
            // Items are joined with bare commas; callers supply the surrounding IN ( ).
            return string.Join(",", items);
        }

        /// <summary>
        /// 查询经销商端查询大客户订单
        /// </summary>
        /// <returns></returns>
        public IDictionary<string, object> QueryDlrConfirmBigOrder(IDictionary<string, string> dicParam)
        {
            // A new parser is created here, so unlike GetDLRQuerySQL this method builds the whole
            // query text itself.
            SqlQueryParser parser = new SqlQueryParser();
            // This query leaves out the customer-intent, purchase-line and stock-house joins, so
            // orders are not matched on intent and no purchase status is read. The car store row
            // stays outer-joined. NUM is the text '1' on each line. The delivery warehouse name
            // comes from a scalar subquery that must find at most one stock house per code, or
            // Oracle raises an error.
            parser.Sql(@"SELECT VP.CAR_BRAND_CN,
                               VP.CAR_BRAND_CODE, /*品牌编码*/
                               SO.SALE_ORDER_CODE, /*订单单号*/
                               CI.CUST_NAME, /*客户名称*/
                               CI.DLR_CUST_NO, /*专营店客户编码*/
                               SO.SALE_ORDER_DATE, /*订单时间*/
                               F_CYVATRA_GET_EMPNAME_BY_EMPID(SO.CA_EMP_ID) EMP_NAME, /*业务代表*/
                               OD.DLR_SHORT_NAME, /*下单专营店*/
                               SOD.SUB_SALE_ORDER_CODE, /*子订单号*/
                               '1' NUM,  /*数量*/
                               VP.CAR_SERIES_CNCODE, /*车系名称&编码*/
                               VP.BASE_SERIES_CNCODE, /*基准车系名称&编码*/
                               VP.SMALL_CAR_TYPE_CODE, /*车型*/
                               VP.SMALL_CAR_TYPE_CN, /*车型名称*/
                               VP.CAR_CONFIG_ID, /*车型ID*/
                               VP.CAR_CONFIG_CODE, /*18位码*/
                               VP.CAR_COLOR_ID, /*颜色ID*/
                               VP.CAR_COLOR_NAMECODE, /* 车身颜色名称&编码*/
                               VP.CAR_INCOLOR_ID, /*内饰色ID*/
                               VP.CAR_INCOLOR_NAMECODE, /*内饰色名称&编码*/
                               SOD.VIN, /*VIN码*/
                               CS.ASSING_CODE, /*分配号*/
                               PRE_DELIVER_DATE, /*希望交车日*/
                               SOD.DELIVERY_DLR_ID, /*交车专营店ID*/
                               SOD.SALE_DLR_ID, /*销售专营店ID*/
                               SO.SALE_ORDER_ID, /*销售主单ID*/
                               SO.UPDATE_CONTROL_ID UPDATE_CONTROL_ID_SALE_M, /*销售主单并发控制ID*/
                               SOD.SALE_ORDER_D_ID, /*销售子单ID*/
                               SOD.UPDATE_CONTROL_ID UPDATE_CONTROL_ID_SALE_D, /*销售子单并发控制ID*/
                               ''  REJECT_REASON_CODE, /*驳回原因编码*/
                               --  F_DB_GETLOOKVALUE('VE0264', VOD.REJECT_REASON_CODE, '') REJECT_REASON_NAME, /*驳回原因中文名称*/
                               SOD.FACT_PRICE, /*总金额*/
                               (SELECT OD.DLR_SHORT_NAME
                                  FROM T_MDM_ORG_DLR OD
                                 WHERE OD.DLR_ID = SOD.DELIVERY_DLR_ID) DELIVERY_DLR_NAME, /*交车专营店*/
                               SOD.DELIVERY_FAC_HW_CODE,
                               (SELECT SH.CAR_HOUSE_NAME
                                  FROM T_VE_DB_CAR_STOCK_HOUSE SH
                                 WHERE SH.ANSWER_CODE = DELIVERY_FAC_HW_CODE) DELIVERY_HOUSE_NAME /*交车仓库*/
                          FROM T_VE_BU_SALE_ORDER    SO,
                               T_VE_BU_SALE_ORDER_D  SOD,
                               T_MDM_DLR_CUST_INFO   CI,
                               --T_MDM_DLR_CUST_INTENT CIN,
                              -- V_VE_PRODUCE          VP,
                              v_ve_base_cartypeconfigcolor VP,
       						 T_MDM_ORG_DLR         OD,
                               T_MDM_DLR_CAR_STORE   CS
                         WHERE SO.SALE_ORDER_ID = SOD.SALE_ORDER_ID
                           AND SO.SALE_TYPE_ID IN ('5')
                           AND SO.BUY_CUST_ID = CI.DLR_CUST_NO
                           --AND CI.DLR_CUST_NO = CIN.DLR_CUST_NO
                           AND SOD.CAR_CONFIG_ID = VP.CAR_CONFIG_ID
                           AND SOD.CAR_COLOR_ID = VP.CAR_COLOR_ID
                           AND SOD.CAR_INCOLOR_ID = VP.CAR_INCOLOR_ID
                          -- AND SOD.SALE_DLR_ID = VP.DLR_ID
                           AND SOD.SALE_DLR_ID = OD.DLR_ID
                           AND SOD.VIN = CS.VIN(+)
                        ");
            // The brand filters here read the brand stored on the order line (SOD), not the view
            // column used in GetDLRQuerySQL.
            parser.Sql("CAR_BRAND_CODE", "AND SOD.CAR_BRAND_CODE =@CAR_BRAND_CODE", DbDataType.VarChar);
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                parser.Sql(" AND SOD.CAR_BRAND_CODE IN (" + QuoteSqlInList(dicParam["CAR_BRAND_CODE_LIST"]) + ")");

            }
            // DLR_VIP_STATE binds a single status, and DLR_VIP_STATE_LIST adds a quoted IN list on
            // the same column. If both are supplied, both must hold.
            parser.Sql("DLR_VIP_STATE", "AND SO.DLR_VIP_STATE =@DLR_VIP_STATE", DbDataType.VarChar);
            if (dicParam.ContainsKey("DLR_VIP_STATE_LIST") && !string.IsNullOrEmpty(dicParam["DLR_VIP_STATE_LIST"]))
            {
                parser.Sql(" AND SO.DLR_VIP_STATE IN (" + QuoteSqlInList(dicParam["DLR_VIP_STATE_LIST"]) + ")");
            }
            // Customer names use the same untrimmed, OR-ed substring matching as in
            // GetDLRQuerySQL.
            if (dicParam.ContainsKey("CUST_NAME") && !string.IsNullOrEmpty(dicParam["CUST_NAME"]))
            {
                parser.Sql(" AND (");
                string[] list = dicParam["CUST_NAME"].Split(',');
                for (int i = 0; i < list.Length; i++)
                {
                    if (i == 0)
                    {
                        parser.Sql(" CI.CUST_NAME LIKE '%" + list[i].Replace("'", "''") + "%'");
                    }
                    else
                    {
                        parser.Sql("OR  CI.CUST_NAME LIKE '%" + list[i].Replace("'", "''") + "%'");
                    }
                }
                parser.Sql(")");
            }
            // When CAR_BRAND_CODE_LIST is present, the same IN condition is appended a second
            // time. ANDing an identical predicate leaves the row set unchanged.
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                parser.Sql(" AND SOD.CAR_BRAND_CODE IN (" + QuoteSqlInList(dicParam["CAR_BRAND_CODE_LIST"]) + ")");

            }
            // Order codes are matched by substring in one OR group, with apostrophes doubled.
            if (dicParam.ContainsKey("SALE_ORDER_CODE") && !string.IsNullOrEmpty(dicParam["SALE_ORDER_CODE"]))
            {
                parser.Sql(" AND (");
                string[] list = dicParam["SALE_ORDER_CODE"].Split(',');
                for (int i = 0; i < list.Length; i++)
                {
                    if (i == 0)
                    {
                        parser.Sql(" SO.SALE_ORDER_CODE LIKE '%" + list[i].Replace("'", "''") + "%'");
                    }
                    else
                    {
                        parser.Sql("OR  SO.SALE_ORDER_CODE LIKE '%" + list[i].Replace("'", "''") + "%'");
                    }
                }
                parser.Sql(")");
            }
            // Order dates are bounded inclusively, with the end bound running through the whole
            // end day via +1 and <.
            parser.Sql("SALE_ORDER_DATE_START", " AND SO.SALE_ORDER_DATE >=TO_DATE(@SALE_ORDER_DATE_START,'YYYY-MM-DD')", DbDataType.VarChar);
            parser.Sql("SALE_ORDER_DATE_END", "AND SO.SALE_ORDER_DATE< TO_DATE(@SALE_ORDER_DATE_END,'YYYY-MM-DD')+1", DbDataType.VarChar);
            // The expected delivery date is compared by equality with that day's midnight value
            // rather than over a range.
            parser.Sql("PRE_DELIVER_DATE", "AND SOD.PRE_DELIVER_DATE=TO_DATE(@PRE_DELIVER_DATE,'YYYY-MM-DD')", DbDataType.VarChar);
            // Here ORDERDLES and CHANGEDLRS become plain quoted IN lists on the selling and
            // delivery dealer columns instead of going through StringHelper.
            if (dicParam.ContainsKey("ORDERDLES") && !string.IsNullOrEmpty(dicParam["ORDERDLES"]))
            {
                parser.Sql(" AND SOD.SALE_DLR_ID IN (" + QuoteSqlInList(dicParam["ORDERDLES"]) + ")");

            }
            if (dicParam.ContainsKey("CHANGEDLRS") && !string.IsNullOrEmpty(dicParam["CHANGEDLRS"]))
            {
                parser.Sql("AND SOD.DELIVERY_DLR_ID IN (" + QuoteSqlInList(dicParam["CHANGEDLRS"]) + ")");
            }
            // Only CA_EMP_ID filters the sales representative here; this method does not read
            // ORDER_EMP_ID.
            if (dicParam.ContainsKey("CA_EMP_ID") && !string.IsNullOrEmpty(dicParam["CA_EMP_ID"]))
            {
                parser.Sql("AND SO.CA_EMP_ID IN (" + QuoteSqlInList(dicParam["CA_EMP_ID"]) + ")");
            }
            // Only the configuration list applies here; color lists and VIN are not filtered by
            // this method.
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                parser.Sql(" AND SOD.CAR_CONFIG_ID IN (" + QuoteSqlInList(dicParam["CAR_CONFIG_ID"]) + ")");

            }
            // ASSING_CODE pieces are matched by substring against the outer-joined store row, so
            // giving any value drops lines that have no VIN in store.
            if (dicParam.ContainsKey("ASSING_CODE") && !string.IsNullOrEmpty(dicParam["ASSING_CODE"]))
            {
                parser.Sql(" AND (");
                string[] list = dicParam["ASSING_CODE"].Split(',');
                for (int i = 0; i < list.Length; i++)
                {
                    if (i == 0)
                    {
                        parser.Sql(" CS.ASSING_CODE LIKE '%" + list[i].Replace("'", "''") + "%'");
                    }
                    else
                    {
                        parser.Sql("OR  CS.ASSING_CODE LIKE '%" + list[i].Replace("'", "''") + "%'");
                    }
                }
                parser.Sql(")");
            }

            // QueryPage receives the full parameter dictionary along with the built SQL, and its
            // result dictionary is returned unchanged.
            return parser.QueryPage(dicParam);
        }

    }
}
