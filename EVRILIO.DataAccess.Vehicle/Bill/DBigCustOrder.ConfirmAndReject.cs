/*
 * Builds the search for big-customer sales orders and carries out the confirm, reject and void
 * steps on them. ReturnSQLDLR adds a fixed Oracle join query to the parser it is given, then adds
 * optional WHERE fragments taken from the parameter dictionary. ToInList turns comma-separated
 * inputs into quoted IN lists for those fragments. The five state methods run their UPDATE
 * statements on the caller's transaction. Each statement matches a row only when its
 * UPDATE_CONTROL_ID equals the caller's value, then sets a new SYS_GUID(), so a stale control id
 * updates nothing; short affected-row counts raise an exception, and three methods first write a
 * bill-change record through the shared dBillChange instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.SqlClient;

using EVRILIO.Tools;


namespace EVRILIO.DataAccess.Vehicle.Bill
{
   public  partial class DBigCustOrder
    {   DBillChange dBillChange = new DBillChange();

        /// <summary>
        /// Adds the big-customer order query to parser, then narrows it with conditions read from
        /// dicParam, which must not be null because the filter blocks read it directly. Each
        /// dictionary-driven block runs only when its key exists and its value is non-empty. The
        /// fragments written inline all start with AND, so each extra key narrows the result. The
        /// same parser is returned so the caller can keep building on it or run it.
        /// </summary>
        public EVRILIO.Tools.SqlQueryParser ReturnSQLDLR(EVRILIO.Tools.SqlQueryParser parser, IDictionary<string, string> dicParam)
        {



         


                // The (+) marks make the purchase-detail, stock-house and car-store joins outer:
                // orders with no linked purchase line or no VIN still appear, with those columns
                // null. The customer, intent, car-config view and ordering-dealer joins are inner
                // and drop rows that have no match. Only SALE_TYPE_ID '5' is read.
                // VIP_ORDER_STATUS_NAME depends on the VIN: with a VIN it is a fixed text for sale
                // state '05' or else the VE0074 lookup of the purchase status; without a VIN it is
                // the VE0027 lookup of DLR_VIP_STATE.
                parser.Sql(@" SELECT VP.CAR_BRAND_CN, /*品牌名称*/
       
       SO.SALE_ORDER_CODE, /*订单单号*/
       CI.CUST_NAME, /*客户名称*/
       
       SO.SALE_ORDER_DATE, /*订单时间*/
       OD.DLR_SHORT_NAME, /*下单专营店*/
       F_CYVATRA_GET_EMPNAME_BY_EMPID(SO.CA_EMP_ID) EMP_NAME, /*业务代表*/
       SOD.SUB_SALE_ORDER_CODE, /*子订单号*/
       VP.CAR_SERIES_CNCODE, /*车系名称&编码*/
       VP.BASE_SERIES_CNCODE, /*基准车系名称&编码*/
       VP.SMALL_CAR_TYPE_CODE, /*车型*/
       
       VP.SMALL_CAR_TYPE_CN, /*车型名称*/
       
       VP.CAR_CONFIG_CODE, /*18位码*/
       
       VP.CAR_COLOR_NAMECODE, /* 车身颜色名称&编码*/
       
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
       SH.CAR_HOUSE_NAME,
       PRE_DELIVER_DATE, /*交车完成预定日*/
       (SELECT OD.DLR_SHORT_NAME
          FROM T_MDM_ORG_DLR OD
         WHERE OD.DLR_ID = SOD.DELIVERY_DLR_ID) DELIVERY_DLR_NAME, /*交车专营店*/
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


            // Each two-argument call pairs a parameter name with a fragment that refers to it as
            // @name. The conditions built by concatenation below put the value into the SQL text
            // after quoting it instead.
            parser.Sql("CAR_BRAND_CODE", "AND VP.CAR_BRAND_CODE =@CAR_BRAND_CODE");


            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                // The brand list goes through ToInList, so "A, 'B'" becomes IN ('A','B').
                parser.Sql(" AND VP.CAR_BRAND_CODE IN (" + ToInList(dicParam["CAR_BRAND_CODE_LIST"]) + ")");
            }


            if (dicParam.ContainsKey("CUST_NAME") && !string.IsNullOrEmpty(dicParam["CUST_NAME"]))
            {
                // Comma-separated names become one parenthesised OR group of substring matches, so
                // the group joins the earlier ANDs as a single condition. "AB,CD" gives
                // CI.CUST_NAME LIKE '%AB%' followed by OR CI.CUST_NAME LIKE '%CD%'. Pieces are not
                // trimmed, and the empty piece from "AB," gives LIKE '%%', which matches any
                // non-null name.
                parser.Sql(" AND (");

                string[] s;
                s = dicParam["CUST_NAME"].Split(',');
                for (int i = 0; i < s.Length; i++)
                {

                    if (i == 0)
                    {
                        // Single quotes are doubled so that input such as x'y stays inside the
                        // literal. % and _ are not escaped and still act as wildcards.
                        parser.Sql(" CI.CUST_NAME LIKE '%" + s[i].Replace("'", "''") + "%'");

                    }
                    else
                    {
                        parser.Sql("OR  CI.CUST_NAME LIKE '%" + s[i].Replace("'", "''") + "%'");
                    }
                }

                parser.Sql(")");
            }


            // Limits rows to a list of selling dealers on the detail row. This is a different
            // column from the ordering-dealer filter further down.
            if (dicParam.ContainsKey("SALE_DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["SALE_DLR_ID_LIST"]))
            {
                parser.Sql(" AND SOD.SALE_DLR_ID IN (" + ToInList(dicParam["SALE_DLR_ID_LIST"]) + ")");
            }

            if (dicParam.ContainsKey("SALE_ORDER_CODE") && !string.IsNullOrEmpty(dicParam["SALE_ORDER_CODE"]))
            {
                // Uses the same OR-group pattern as the customer-name filter, matching any part of
                // the header order code.
                parser.Sql(" AND (");

                string[] s;
                s = dicParam["SALE_ORDER_CODE"].Split(',');
                for (int i = 0; i < s.Length; i++)
                {

                    if (i == 0)
                    {
                        parser.Sql(" SO.SALE_ORDER_CODE LIKE '%" + s[i].Replace("'", "''") + "%'");

                    }
                    else
                    {
                        parser.Sql("OR  SO.SALE_ORDER_CODE LIKE '%" + s[i].Replace("'", "''") + "%'");
                    }
                }

                parser.Sql(")");
            }

            if (dicParam.ContainsKey("DLR_ORDER_STATUS_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ORDER_STATUS_LIST"]))
            {
                // This expression repeats the VIN logic of VIP_ORDER_STATUS_NAME but returns short
                // codes. With a VIN, sale state '05' gives 'F'; otherwise PUR_STATUS 600, 700 and
                // 910 give I, Q and L. Without a VIN the raw DLR_VIP_STATE is used. For example, a
                // row with a VIN, state '03' and PUR_STATUS '700' yields 'Q' and matches the list
                // "Q,F". Any other purchase status gives NULL, which no IN list matches.
                parser.Sql(" AND NVL2(SOD.VIN, DECODE(SOD.SALE_ORDER_STATE," +
                    "'05', 'F', DECODE(PD.PUR_STATUS, '600', 'I', '700', 'Q', '910', 'L')), SO.DLR_VIP_STATE)" +
                    " IN (" + ToInList(dicParam["DLR_ORDER_STATUS_LIST"]) + ")");
            }

            // Exact match on the raw DLR_VIP_STATE, unlike the derived code above; if both keys
            // are supplied, both conditions must hold.
            parser.Sql("DLR_ORDER_STATUS", "AND SO.DLR_VIP_STATE=@DLR_ORDER_STATUS");

            // The start bound is inclusive from midnight.
            parser.Sql("SALE_ORDER_DATE_START", " AND SO.SALE_ORDER_DATE >=TO_DATE(@SALE_ORDER_DATE_START,'YYYY-MM-DD')");
            // Adding one day to the end date and using < keeps every time on the end day itself.
            // End day D admits rows up to, but not including, midnight that begins D+1.
            parser.Sql("SALE_ORDER_DATE_END", "AND SO.SALE_ORDER_DATE< TO_DATE(@SALE_ORDER_DATE_END,'YYYY-MM-DD')+1");

             // Uses the same inclusive-start, next-day-exclusive window on the outbound confirm
             // date. PD is outer-joined, so rows with no purchase line have a null date and drop
             // out once either bound is given.
             parser.Sql("OUT_CONFIRIM_Begin", " AND PD.OUT_CONFIRIM_DATE >=TO_DATE(@OUT_CONFIRIM_Begin,'YYYY-MM-DD')");
            parser.Sql("OUT_CONFIRIM_End", "AND PD.OUT_CONFIRIM_DATE< TO_DATE(@OUT_CONFIRIM_End,'YYYY-MM-DD')+1");


            if (dicParam.ContainsKey("ORDERDLES") && !string.IsNullOrEmpty(dicParam["ORDERDLES"]))
            {
                // The condition text for the ordering dealer id comes from
                // StringHelper.GetQueryConditionUseOr. CHANGEDLRS below uses the same helper on
                // the delivery dealer on the detail row.
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["ORDERDLES"], "OD.DLR_ID", 600));
            }

            if (dicParam.ContainsKey("CHANGEDLRS") && !string.IsNullOrEmpty(dicParam["CHANGEDLRS"]))
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CHANGEDLRS"], "SOD.DELIVERY_DLR_ID", 600));
            }
            if (dicParam.ContainsKey("ORDER_EMP_ID") && !string.IsNullOrEmpty(dicParam["ORDER_EMP_ID"]))
            {
                // ORDER_EMP_ID and CA_EMP_ID both filter SO.CA_EMP_ID. Supplying both adds two IN
                // conditions, so only employee ids found in both lists remain.
                parser.Sql("AND SO.CA_EMP_ID IN (" + ToInList(dicParam["ORDER_EMP_ID"]) + ")");
            }

            if (dicParam.ContainsKey("CA_EMP_ID") && !string.IsNullOrEmpty(dicParam["CA_EMP_ID"]))
            {
                parser.Sql("AND SO.CA_EMP_ID IN (" + ToInList(dicParam["CA_EMP_ID"]) + ")");
            }

            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                // The configuration, exterior colour and interior colour filters each take a
                // comma-separated list. These same columns join the detail row to the car-config
                // view.
                parser.Sql(" AND SOD.CAR_CONFIG_ID IN (" + ToInList(dicParam["CAR_CONFIG_ID"]) + ")");
            }

            if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"]))
            {
                parser.Sql(" AND SOD.CAR_COLOR_ID IN (" + ToInList(dicParam["CAR_COLOR_ID"]) + ")");
            }

            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"]))
            {
                parser.Sql(" AND SOD.CAR_INCOLOR_ID IN (" + ToInList(dicParam["CAR_INCOLOR_ID"]) + ")");
            }


            if (dicParam.ContainsKey("VIN") && !string.IsNullOrEmpty(dicParam["VIN"]))
            {
                // A value of up to 17 characters is treated as one partial VIN and matched with %
                // on both sides. Anything longer is read as a comma-separated list of exact VINs;
                // two joined VINs are already 35 characters.
                if (dicParam["VIN"].Length <= 17)
                {
                    parser.Like("VIN", "  AND   SOD.VIN   LIKE @VIN", PercentSignStyle.PrefixAndPostfix);
                }
                else
                { parser.Sql(" AND SOD.VIN IN (" + ToInList(dicParam["VIN"]) + ")"); }

            }

            if (dicParam.ContainsKey("ASSING_CODE") && !string.IsNullOrEmpty(dicParam["ASSING_CODE"]))
            {
                // Uses the same OR-group substring pattern on the car-store allocation code. CS is
                // outer-joined, so orders with no store record have a null code and never match.
                parser.Sql(" AND (");

                string[] s;
                s = dicParam["ASSING_CODE"].Split(',');
                for (int i = 0; i < s.Length; i++)
                {

                    if (i == 0)
                    {
                        parser.Sql(" CS.ASSING_CODE LIKE '%" + s[i].Replace("'", "''") + "%'");

                    }
                    else
                    {
                        parser.Sql("OR  CS.ASSING_CODE LIKE '%" + s[i].Replace("'", "''") + "%'");
                    }
                }

                parser.Sql(")");


            }




            return parser;
        }

        /// <summary>
        /// Splits value on commas, trims each piece, and returns the pieces as single-quoted SQL
        /// literals joined by commas. "A, 'B', O'K" yields 'A','B','O''K'. Empty pieces, as in
        /// "A,,B", become '' rather than being skipped. The result has no surrounding parentheses;
        /// callers add them.
        /// </summary>
        private static string ToInList(string value)
        {
            List<string> items = new List<string>();
            foreach (string item in value.Split(','))
            {
                string v = item.Trim();
                // A piece already wrapped in quotes is unwrapped and its doubled quotes collapsed,
                // so pre-quoted and bare input end up the same: 'O''K' and O'K both produce
                // 'O''K'. A lone ' is too short to unwrap and comes out as ''''.
                if (v.Length >= 2 && v.StartsWith("'") && v.EndsWith("'"))
                {
                    v = v.Substring(1, v.Length - 2).Replace("''", "'");
                }
                items.Add("'" + v.Replace("'", "''") + "'");
            }
            return string.Join(",", items.ToArray());
        }


        /// <summary>
        /// PV大客户订单作废
        /// </summary>
        /// <param name="dicParam"></param>
        /// <param name="tran"></param>
        public IDictionary<string, object> InvalidBigCustOrder(IDictionary<string, string> dicParam, DbTransaction tran)
        {
            // Voids an order by marking its sale detail rows abnormal and setting the VIP header
            // and detail status to 'Z1'. It needs USER_ID, SALE_ORDER_ID, VIP_ORDER_ID and one
            // control id for each of the three tables. No bill-change record is written here.
            IDictionary<string, object> dicResult = new Dictionary<string, object>();

            SqlQueryParser sp = new SqlQueryParser();
            sp.Sql(@"SELECT *
                          FROM T_VE_BU_SALE_ORDER_D M
                         WHERE 1 = 1
                        ");
            sp.Sql("SALE_ORDER_ID", "   AND M.SALE_ORDER_ID = @SALE_ORDER_ID");

            // The guard reads only the first detail row returned. If that row has SALE_ORDER_STATE
            // "10" the method stops before any update; if there are no rows, it continues.
            DataTable dt = sp.Query(dicParam);
            if (dt.Rows.Count > 0 && dt.Rows[0]["SALE_ORDER_STATE"].ToString() == "10")
            {
                throw new Exception("单据状态已经改变，操作失败！");
            }



            string sql = @"UPDATE T_VE_BU_SALE_ORDER_D A
                 SET A.ABNORMAL_STATE  = '10',
                     A.ABNORMAL_TYPE='1',
                     A.MODIFIER          = @USER_ID,
                     A.LAST_UPDATED_DATE = SYSDATE,
                     A.UPDATE_CONTROL_ID = SYS_GUID()
               WHERE A.SALE_ORDER_ID = @SALE_ORDER_ID
                 AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID_SALE_D";
            // Each table has its own control-id key because every row carries its own
            // UPDATE_CONTROL_ID, and a mismatch makes that statement affect zero rows.
            int i = SqlQueryParser.Update(sql, dicParam, tran, "USER_ID", "SALE_ORDER_ID", "UPDATE_CONTROL_ID_SALE_D");

            string sql1 = @"UPDATE T_VE_BU_VIP_ORDER B
                 SET B.VIP_ORDER_STATUS  = 'Z1',
                     B.MODIFIER          = @USER_ID,
                     B.LAST_UPDATED_DATE = SYSDATE,
                     B.UPDATE_CONTROL_ID = SYS_GUID()
               WHERE B.VIP_ORDER_ID = @VIP_ORDER_ID
                 AND B.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID_VIP_M";
            int i1 = SqlQueryParser.Update(sql1, dicParam, tran, "USER_ID", "VIP_ORDER_ID", "UPDATE_CONTROL_ID_VIP_M");

            string sql2 = @"UPDATE T_VE_BU_VIP_ORDER_D D
                 SET D.VIP_ORDER_STATUS  = 'Z1',
                     D.MODIFIER          = @USER_ID,
                     D.LAST_UPDATED_DATE = SYSDATE,
                     D.UPDATE_CONTROL_ID = SYS_GUID()
               WHERE D.VIP_ORDER_ID = @VIP_ORDER_ID
                 AND D.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID_VIP_D";
            int i2 = SqlQueryParser.Update(sql2, dicParam, tran, "USER_ID", "VIP_ORDER_ID", "UPDATE_CONTROL_ID_VIP_D");

            // The three counts are added and any total below three aborts. The updates have
            // already run on tran, so undoing them is left to whoever commits or rolls back the
            // transaction.
            if ((i + i1 + i2) < 3)
                throw new Exception("单据状态已经改变，操作失败！");

            dicResult["FLAG"] = "1";
            dicResult["USER_MSG"] = "大客户订单作废成功!";

            return dicResult;

        }

        /// <summary>
        /// 大客户订单确认
        /// </summary>
        /// <param name="dicParam"></param>
        /// <param name="tran"></param>
        public IDictionary<string, object> ConfirmBigCustOrder(IDictionary<string, string> dicParam, DbTransaction tran)
        {
            // Confirms a VIP order by setting its header and detail status to 'E' and logging the
            // change. It refuses orders whose current header status is Z1 or Z3.
            IDictionary<string, object> dicResult = new Dictionary<string, object>();

            SqlQueryParser sp = new SqlQueryParser();
            sp.Sql("VIP_ORDER_ID", "SELECT * FROM T_VE_BU_VIP_ORDER OD WHERE  OD.VIP_ORDER_ID =@VIP_ORDER_ID");

            DataTable dt = sp.Query(dicParam);
            // Only the first header row is checked. If no header matches VIP_ORDER_ID, the method
            // goes on to the updates, which then return zero and fail the count check.
            if (dt.Rows.Count > 0 && (dt.Rows[0]["VIP_ORDER_STATUS"].ToString() == "Z1" || dt.Rows[0]["VIP_ORDER_STATUS"].ToString() == "Z3"))
            {
                throw new Exception("单据状态已经更改，操作无效！");
            }

            string sql = @"UPDATE T_VE_BU_VIP_ORDER OD
              SET OD.VIP_ORDER_STATUS='E',
              OD.MODIFIER=@USER_ID,
              OD.LAST_UPDATED_DATE=SYSDATE,
              OD.UPDATE_CONTROL_ID=SYS_GUID()
              WHERE OD.VIP_ORDER_ID=@VIP_ORDER_ID
              AND OD.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID_VIP";
            int i = SqlQueryParser.Update(sql, dicParam, tran, "USER_ID", "VIP_ORDER_ID", "UPDATE_CONTROL_ID_VIP");

            string sql1 = @"UPDATE T_VE_BU_VIP_ORDER_D ODD
              SET ODD.VIP_ORDER_STATUS='E',
              ODD.MODIFIER=@USER_ID,
              ODD.LAST_UPDATED_DATE=SYSDATE,
              ODD.UPDATE_CONTROL_ID=SYS_GUID()
              WHERE ODD.VIP_ORDER_ID=@VIP_ORDER_ID
              AND ODD.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID_VIP_D";
            int i1 = SqlQueryParser.Update(sql1, dicParam, tran, "USER_ID", "VIP_ORDER_ID", "UPDATE_CONTROL_ID_VIP_D");

            // The change record takes the VIP detail id as the bill id and the caller-supplied
            // previous status as BEFORE_STATUS. The indexer reads require DLR_ID, VIP_ORDER_D_ID,
            // SUB_SALE_ORDER_CODE, VIP_ORDER_STATUS, CAR_BRAND_CODE and USER_ID to be present.
            IDictionary<string, string> dicParam1 = new Dictionary<string, string>();

            dicParam1["BILL_TYPE"] = "11";
            dicParam1["DLR_ID"] = dicParam["DLR_ID"].ToString();
            dicParam1["BILL_ID"] = dicParam["VIP_ORDER_D_ID"].ToString();
            dicParam1["BILL_CODE"] = dicParam["SUB_SALE_ORDER_CODE"].ToString();
            dicParam1["BEFORE_STATUS"] = dicParam["VIP_ORDER_STATUS"].ToString();
            dicParam1["AFTER_STATUS"] = "E";
            dicParam1["REMARK"] = "大客户业务确认";
            dicParam1["CAR_BRAND_CODE"] = dicParam["CAR_BRAND_CODE"].ToString();
            dicParam1["USER_ID"] = dicParam["USER_ID"].ToString();
            // The record is written before the count check, on the same transaction, so whether it
            // persists after a failed check depends on the transaction's outcome.
            dBillChange.AddBillChangeRecord(tran, dicParam1);

            // Header and detail counts together must reach two.
            if ((i + i1) < 2)
                throw new Exception("大客户订单确认失败!");

            dicResult["FLAG"] = "1";
            dicResult["UER_MSG"] = "大客户订单确认成功！";
            return dicResult;

        }

        /// <summary>
        /// 大客户订单确认
        /// </summary>
        /// <param name="dicParam"></param>
        /// <param name="tran"></param>
        public IDictionary<string, object> DLRBigCustOrderConfirm(IDictionary<string, string> dicParam, DbTransaction tran)
        {
            // Confirms at dealer level by setting the sale order header's DLR_VIP_STATE to 'P'.
            // Nothing is read beforehand, so a stale or missing order shows up only as zero
            // affected rows.
            IDictionary<string, object> dicResult = new Dictionary<string, object>();


            string sql = @"UPDATE T_VE_BU_SALE_ORDER SO
              SET SO.DLR_VIP_STATE='P',
              SO.MODIFIER=@USER_ID,
              SO.LAST_UPDATED_DATE=SYSDATE,
              SO.UPDATE_CONTROL_ID=SYS_GUID()
              WHERE SO.SALE_ORDER_ID=@SALE_ORDER_ID
              AND SO.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID_SALE_M";
            int i = SqlQueryParser.Update(sql, dicParam, tran, "USER_ID", "SALE_ORDER_ID", "UPDATE_CONTROL_ID_SALE_M");


            IDictionary<string, string> dicParam1 = new Dictionary<string, string>();

            dicParam1["BILL_TYPE"] = "11";
            dicParam1["DLR_ID"] = dicParam["SALE_DLR_ID"].ToString();
            dicParam1["BILL_ID"] = dicParam["SALE_ORDER_ID"].ToString();
            dicParam1["BILL_CODE"] = dicParam["SALE_ORDER_CODE"].ToString();
            // BEFORE_STATUS is always written as "A", whatever state the header actually had
            // before this update.
            dicParam1["BEFORE_STATUS"] = "A";
            dicParam1["AFTER_STATUS"] = "P";
            dicParam1["REMARK"] = "大客户业务确认";
            dicParam1["CAR_BRAND_CODE"] = dicParam["CAR_BRAND_CODE"].ToString();
            dicParam1["USER_ID"] = dicParam["USER_ID"].ToString();
            // The selling dealer and the header order id and code identify the bill in this
            // record; it is written before the count is tested.
            dBillChange.AddBillChangeRecord(tran, dicParam1);

            // A single header row must have been updated.
            if ((i) < 1)
                throw new Exception("专营店大客户订单确认失败!");

            dicResult["FLAG"] = "1";
            dicResult["UER_MSG"] = "专营店大客户订单确认成功！";
            return dicResult;

        }

        /// <summary>
        /// PV大客户订单驳回
        /// </summary>
        /// <param name="dicParam"></param>
        /// <param name="tran"></param>
        public IDictionary<string, object> PVBigCustOrderReject(IDictionary<string, string> dicParam, DbTransaction tran)
        {
            // Rejects at PV level by setting the header's DLR_VIP_STATE to 'Z' and marking every
            // detail row of the order abnormal. No change record is written.
            IDictionary<string, object> dicResult = new Dictionary<string, object>();

            SqlQueryParser sp = new SqlQueryParser();
            sp.Sql(@"SELECT *
                          FROM T_VE_BU_SALE_ORDER_D M
                         WHERE 1 = 1
                        ");
            sp.Sql("SALE_ORDER_ID", "   AND M.SALE_ORDER_ID = @SALE_ORDER_ID");

            // This is the same first-row SALE_ORDER_STATE "10" guard as the void method, applied
            // before any update.
            DataTable dt = sp.Query(dicParam);
            if (dt.Rows.Count > 0 && dt.Rows[0]["SALE_ORDER_STATE"].ToString() == "10")
            {
                throw new Exception("单据状态已经改变，操作失败！");
            }



            string sql = @"UPDATE T_VE_BU_SALE_ORDER SO
              SET SO.DLR_VIP_STATE='Z',
              SO.MODIFIER=@USER_ID,
              SO.LAST_UPDATED_DATE=SYSDATE,
              SO.UPDATE_CONTROL_ID=SYS_GUID()
              WHERE SO.SALE_ORDER_ID=@SALE_ORDER_ID
              AND SO.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID_SALE_M";
            int i = SqlQueryParser.Update(sql, dicParam, tran, "USER_ID", "SALE_ORDER_ID", "UPDATE_CONTROL_ID_SALE_M");


            string sql1 = @"UPDATE T_VE_BU_SALE_ORDER_D A
                 SET A.ABNORMAL_STATE  = '10',
                     A.ABNORMAL_TYPE='1',
                     A.MODIFIER          = @USER_ID,
                     A.LAST_UPDATED_DATE = SYSDATE,
                     A.UPDATE_CONTROL_ID = SYS_GUID()
               WHERE A.SALE_ORDER_ID = @SALE_ORDER_ID
                 AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID_SALE_D";
            int i1 = SqlQueryParser.Update(sql1, dicParam, tran, "USER_ID", "SALE_ORDER_ID", "UPDATE_CONTROL_ID_SALE_D");

            // Each statement is tested separately, so the header and at least one detail row must
            // both change.
            if (i < 1 || i1 < 1)
                throw new Exception("PV大客户订单驳回失败!");




            dicResult["FLAG"] = "1";
            dicResult["USER_MSG"] = "PV大客户订单驳回成功!";

            return dicResult;

        }


        /// <summary>
        /// 专营店大客户订单驳回
        /// </summary>
        /// <param name="dicParam"></param>
        /// <param name="tran"></param>
        public IDictionary<string, object> DLRBigCustOrderReject(IDictionary<string, string> dicParam, DbTransaction tran)
        {
            // Rejects at dealer level. The header gets 'Z', but only the one detail row named by
            // SALE_ORDER_D_ID is marked abnormal, unlike the PV reject, which marks all detail
            // rows of the order.
            IDictionary<string, object> dicResult = new Dictionary<string, object>();


            string sql = @"UPDATE T_VE_BU_SALE_ORDER SO
                 SET SO.DLR_VIP_STATE     = 'Z',
                     SO.MODIFIER          = @USER_ID,
                     SO.LAST_UPDATED_DATE = SYSDATE,
                     SO.UPDATE_CONTROL_ID = SYS_GUID()
               WHERE SO.SALE_ORDER_ID = @SALE_ORDER_ID
                 AND SO.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID_SALE_M";

            int i = SqlQueryParser.Update(sql, dicParam, tran, "USER_ID", "SALE_ORDER_ID", "UPDATE_CONTROL_ID_SALE_M");

            string sql1 = @"UPDATE T_VE_BU_SALE_ORDER_D D
                 SET D.ABNORMAL_STATE    = '10',
                     D.ABNORMAL_TYPE     = '1',
                     D.MODIFIER          = @USER_ID,
                     D.LAST_UPDATED_DATE = SYSDATE,
                     D.UPDATE_CONTROL_ID = SYS_GUID()
               WHERE D.SALE_ORDER_D_ID = @SALE_ORDER_D_ID
                 AND D.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID_SALE_D";
            int i1 = SqlQueryParser.Update(sql1, dicParam, tran, "USER_ID", "SALE_ORDER_D_ID", "UPDATE_CONTROL_ID_SALE_D");

            IDictionary<string, string> dicParam1 = new Dictionary<string, string>();

            dicParam1["BILL_TYPE"] = "11";
            dicParam1["DLR_ID"] = dicParam["DLR_ID"].ToString();
            // The record pairs the header order id with the sub-order code and uses the caller's
            // DLR_ID, with BEFORE_STATUS fixed at "A".
            dicParam1["BILL_ID"] = dicParam["SALE_ORDER_ID"].ToString();
            dicParam1["BILL_CODE"] = dicParam["SUB_SALE_ORDER_CODE"].ToString();
            dicParam1["BEFORE_STATUS"] = "A";
            dicParam1["AFTER_STATUS"] = "Z";
            dicParam1["REMARK"] = "专营店大客户订单驳回";
            dicParam1["CAR_BRAND_CODE"] = dicParam["CAR_BRAND_CODE"].ToString();
            dicParam1["USER_ID"] = dicParam["USER_ID"].ToString();
            dBillChange.AddBillChangeRecord(tran, dicParam1);

            // Header and the single detail row together must reach two affected rows; the change
            // record has already been written by this point.
            if ((i1 + i) < 2)
                throw new Exception("专营店大客户订单驳回失败!");

            dicResult["FLAG"] = "1";
            dicResult["UER_MSG"] = "专营店大客户订单驳回成功！";

            return dicResult;

        }

    }

}
