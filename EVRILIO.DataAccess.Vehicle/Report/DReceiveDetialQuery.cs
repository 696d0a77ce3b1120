/*
 * Reads receipt and refund detail lines for sale orders. Gathering order headers (A) and details
 * (B) are joined to sale order headers (C) and details (D), and each must be enabled and belong to
 * the same dealer. QueryReceiveDetialQuery and QueryReceiveDetialQueryByPage build the same
 * statement and filters and differ only in whether they call Query or QueryPage. The caller's
 * dictionary is both the filter input and the parameter set: each @name in a fragment reads the
 * entry of that name, and SqlIn writes its numbered list entries back into it. GetGatheringItem
 * returns the code/name list for lookup type DB0010, the same list used to label the gathering
 * item column.
 */
using EVRILIO.Tools;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    public class DReceiveDetialQuery
    {
        /// <summary>
        /// Returns all matching lines as one DataTable. dicData is changed when a list filter is
        /// present, because SqlIn adds keys to it.
        /// </summary>
        public DataTable QueryReceiveDetialQuery(IDictionary<string, string> dicData)
        {
            var querypaser = new SqlQueryParser();
            // Codes are shown as names. Lookup subqueries handle the item (DB0010) and pay type
            // (FI0001), and DECODE maps ORDER_TYPE '0'/'1' and CHECK_STATE '1'/'0' to labels; any
            // other code gives NULL. E is a LEFT JOIN and contributes no column, so lines without
            // a matching invoice are kept. A line that matches several invoices whose state is not
            // '2' appears once per invoice.
            querypaser.Sql(@"  SELECT D.VIN,            /*VIN码*/
                                  D.SALE_CONTRACT_CODE,   /*合同编号*/
                                  (SELECT T.LOOKUP_VALUE_NAME
                                     FROM T_CYVATRA_LOOKUP_VALUE T
                                    WHERE T.LOOKUP_VALUE_CODE = A.GATHERING_ITEM_CODE AND T.LOOKUP_TYPE_CODE = 'DB0010') GATHERING_ITEM_NAME,  /*收款项目*/
                                    DECODE(A.ORDER_TYPE,'0','收款','1','退款') ORDER_TYPE,  /*收款类型*/
                                  B.FACT_RECEIVED_AMOUNT,  /*收款金额*/
                                  A.PAYER AS PAY_MAN,   /*付款人*/
                                  B.BILL_NO INVOICE_NO,   /*收款票据号*/
                                 (SELECT T.LOOKUP_VALUE_NAME
                                     FROM T_CYVATRA_LOOKUP_VALUE T
                                    WHERE T.LOOKUP_VALUE_CODE = B.PAY_TYPE AND T.LOOKUP_TYPE_CODE='FI0001') PAY_TYPE,  /*付款方式*/
                                  TO_CHAR(A.GATERING_DATE,'YYYY-MM-DD HH24:mi:ss') GATERING_DATE,    /*收款日期*/
                                  A.GATHERING_EMP_NAME,    /*收款人*/
                                  DECODE(B.CHECK_STATE,'1','已核对','0','未核对') CHECK_STATE   /*核对标记*/
                             FROM T_FI_BU_GATHERING_ORDER A
                             JOIN T_FI_BU_GATHERING_ORDER_D B
                               ON A.GATHERING_ORDER_ID = B.GATHERING_ORDER_ID
                              AND A.IS_ENABLE = '1'
                              AND B.IS_ENABLE = '1'
                              AND A.DLR_ID=B.DLR_ID
                             JOIN T_VE_BU_SALE_ORDER C
                               ON A.LINK_BILL_CODE = C.SALE_ORDER_CODE
                              AND C.IS_ENABLE = '1'
                              AND C.DLR_ID=B.DLR_ID
                             JOIN T_VE_BU_SALE_ORDER_D D
                               ON C.SALE_ORDER_CODE = D.SUB_SALE_ORDER_CODE
                              AND C.SALE_ORDER_ID = D.SALE_ORDER_ID
                              AND D.IS_ENABLE = '1'
                              AND D.SALE_DLR_ID=C.DLR_ID
                             LEFT JOIN T_FI_BU_CAR_SALE_INVOICE E
                               ON E.SUB_SALE_ORDER_CODE = D.SUB_SALE_ORDER_CODE
                              AND E.IS_ENABLE = '1'
                              AND D.SALE_DLR_ID=E.DLR_ID
                              AND E.INVOICE_STATE <> '2'
                              WHERE 1 = 1 ");
            // No value is copied anywhere here: @CAR_BRAND_CODE is read from dicData itself when
            // the query runs, so the filter key and the parameter name have to match.
            if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
            {
                querypaser.Sql("CAR_BRAND_CODE", " AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.VarChar);
            }
            if (dicData.ContainsKey("DLR_ID_LIST") && dicData["DLR_ID_LIST"].ToString().Trim() != "")
            {
                // Dealer IDs are comma-separated, and each item is trimmed of spaces and single
                // quotes, so 'D1', 'D2' and D1,D2 both give D1 and D2. Parameters are named
                // DLR_ID_LIST_0, DLR_ID_LIST_1 and so on and are added to dicData.
                SqlIn(querypaser, dicData, "A.DLR_ID", "DLR_ID_LIST", dicData["DLR_ID_LIST"].ToString().Split(',').Select(s => s.Trim().Trim('\'')).ToList(), " ");
            }
            if (dicData.ContainsKey("SALE_CONTRACT_CODE") && dicData["SALE_CONTRACT_CODE"].ToString().Trim() != "")
            {
                // Substring match with TRIM applied in SQL, so spaces around the input are
                // ignored; % or _ in the value act as wildcards.
                querypaser.Sql("SALE_CONTRACT_CODE", " AND D.SALE_CONTRACT_CODE LIKE '%' || TRIM(@SALE_CONTRACT_CODE) || '%' ", DbDataType.VarChar);
            }

            if (dicData.ContainsKey("VIN") && dicData["VIN"].ToString().Trim() != "")
            {
                querypaser.Sql("VIN", " AND D.VIN LIKE '%' || TRIM(@VIN) || '%' ", DbDataType.VarChar);
            }

            //收款项目
            if (dicData.ContainsKey("GATHERING_ITEM_CODE") && dicData["GATHERING_ITEM_CODE"].ToString().Trim() != "")
            {
                // Unlike the dealer list, item codes are split on quote-comma-quote after
                // trimming, so A','B gives A and B while A,B stays a single value.
                SqlIn(querypaser, dicData, "A.GATHERING_ITEM_CODE", "GATHERING_ITEM_CODE", dicData["GATHERING_ITEM_CODE"].ToString().Trim().Split(new[] { "','" }, StringSplitOptions.None), "");
            }
            //付款方式
            if (dicData.ContainsKey("PAY_TYPE") && dicData["PAY_TYPE"].ToString().Trim() != "")
            {
                querypaser.Sql("PAY_TYPE", " AND B.PAY_TYPE = @PAY_TYPE ", DbDataType.VarChar);
            }
            if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "")
            {
                // The value is trimmed and parsed as yyyy-MM-dd in SQL, so the start bound is
                // midnight of that day.
                querypaser.Sql("BEGIN_DATE", " AND A.GATERING_DATE >= TO_DATE(TRIM(@BEGIN_DATE), 'yyyy-MM-dd') ", DbDataType.VarChar);
            }
            if (dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
            {
                // Adding 1 moves the exclusive bound to midnight after the end day, so receipts at
                // any time on that day are included.
                querypaser.Sql("END_DATE", " AND A.GATERING_DATE  < TO_DATE(TRIM(@END_DATE), 'yyyy-MM-dd')+1 ", DbDataType.VarChar);
            }

            if (dicData.ContainsKey("ORDER_TYPE") && dicData["ORDER_TYPE"].ToString().Trim() != "")
            {
                querypaser.Sql("ORDER_TYPE", " AND A.ORDER_TYPE = @ORDER_TYPE ", DbDataType.VarChar);
            }

            if (dicData.ContainsKey("CHECK_STATE") && dicData["CHECK_STATE"].ToString().Trim() != "")
            {
                querypaser.Sql("CHECK_STATE", " AND B.CHECK_STATE = @CHECK_STATE ", DbDataType.VarChar);
            }
            // The same dictionary supplies every parameter, including the keys SqlIn added above.
            return querypaser.Query(dicData);
        }

        private static void SqlIn(SqlQueryParser querypaser, IDictionary<string, string> para, string column, string name, IEnumerable<string> values, string suffix)
        {
            querypaser.Sql(" AND " + column + " IN (");
            int count = 0;
            foreach (string value in values)
            {
                if (string.IsNullOrEmpty(value)) continue;
                string key = name + "_" + count;
                querypaser.Sql(key, (count == 0 ? "@" : ", @") + key, DbDataType.VarChar);
                para[key] = value;
                count++;
            }
            // Only the first parameter omits the leading comma; an empty list closes as NULL) so
            // the SQL stays valid.
            querypaser.Sql((count == 0 ? "NULL)" : ")") + suffix);
        }
        /// <summary>
        /// Same statement and filters as QueryReceiveDetialQuery; only the final call differs,
        /// returning the dictionary from QueryPage instead of a table. A change to the SQL or the
        /// filters has to be made in both methods.
        /// </summary>
        public IDictionary<string, object> QueryReceiveDetialQueryByPage(IDictionary<string, string> dicData)
        {
            var querypaser = new SqlQueryParser();
            querypaser.Sql(@"  SELECT D.VIN,            /*VIN码*/
                                  D.SALE_CONTRACT_CODE,   /*合同编号*/
                                  (SELECT T.LOOKUP_VALUE_NAME
                                     FROM T_CYVATRA_LOOKUP_VALUE T
                                    WHERE T.LOOKUP_VALUE_CODE = A.GATHERING_ITEM_CODE AND T.LOOKUP_TYPE_CODE = 'DB0010') GATHERING_ITEM_NAME,  /*收款项目*/
                                    DECODE(A.ORDER_TYPE,'0','收款','1','退款') ORDER_TYPE,  /*收款类型*/
                                  B.FACT_RECEIVED_AMOUNT,  /*收款金额*/
                                  A.PAYER AS PAY_MAN,   /*付款人*/
                                  B.BILL_NO INVOICE_NO,   /*收款票据号*/
                                 (SELECT T.LOOKUP_VALUE_NAME
                                     FROM T_CYVATRA_LOOKUP_VALUE T
                                    WHERE T.LOOKUP_VALUE_CODE = B.PAY_TYPE AND T.LOOKUP_TYPE_CODE='FI0001') PAY_TYPE,  /*付款方式*/
                                  TO_CHAR(A.GATERING_DATE,'YYYY-MM-DD HH24:mi:ss') GATERING_DATE,    /*收款日期*/
                                  A.GATHERING_EMP_NAME,    /*收款人*/
                                  DECODE(B.CHECK_STATE,'1','已核对','0','未核对') CHECK_STATE   /*核对标记*/
                             FROM T_FI_BU_GATHERING_ORDER A
                             JOIN T_FI_BU_GATHERING_ORDER_D B
                               ON A.GATHERING_ORDER_ID = B.GATHERING_ORDER_ID
                              AND A.IS_ENABLE = '1'
                              AND B.IS_ENABLE = '1'
                              AND A.DLR_ID=B.DLR_ID
                             JOIN T_VE_BU_SALE_ORDER C
                               ON A.LINK_BILL_CODE = C.SALE_ORDER_CODE
                              AND C.IS_ENABLE = '1'
                              AND C.DLR_ID=B.DLR_ID
                             JOIN T_VE_BU_SALE_ORDER_D D
                               ON C.SALE_ORDER_CODE = D.SUB_SALE_ORDER_CODE
                              AND C.SALE_ORDER_ID = D.SALE_ORDER_ID
                              AND D.IS_ENABLE = '1'
                              AND D.SALE_DLR_ID=C.DLR_ID
                             LEFT JOIN T_FI_BU_CAR_SALE_INVOICE E
                               ON E.SUB_SALE_ORDER_CODE = D.SUB_SALE_ORDER_CODE
                              AND E.IS_ENABLE = '1'
                              AND D.SALE_DLR_ID=E.DLR_ID
                              AND E.INVOICE_STATE <> '2'
                              WHERE 1 = 1 ");
            if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
            {
                querypaser.Sql("CAR_BRAND_CODE", " AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.VarChar);
            }
            if (dicData.ContainsKey("DLR_ID_LIST") && dicData["DLR_ID_LIST"].ToString().Trim() != "")
            {
                // dicData gains the DLR_ID_LIST_n keys here as well, just as in the unpaged
                // method.
                SqlIn(querypaser, dicData, "A.DLR_ID", "DLR_ID_LIST", dicData["DLR_ID_LIST"].ToString().Split(',').Select(s => s.Trim().Trim('\'')).ToList(), " ");
            }
            if (dicData.ContainsKey("SALE_CONTRACT_CODE") && dicData["SALE_CONTRACT_CODE"].ToString().Trim() != "")
            {
                querypaser.Sql("SALE_CONTRACT_CODE", " AND D.SALE_CONTRACT_CODE LIKE '%' || TRIM(@SALE_CONTRACT_CODE) || '%' ", DbDataType.VarChar);
            }

            if (dicData.ContainsKey("VIN") && dicData["VIN"].ToString().Trim() != "")
            {
                querypaser.Sql("VIN", " AND D.VIN LIKE '%' || TRIM(@VIN) || '%' ", DbDataType.VarChar);
            }

            //收款项目
            if (dicData.ContainsKey("GATHERING_ITEM_CODE") && dicData["GATHERING_ITEM_CODE"].ToString().Trim() != "")
            {
                SqlIn(querypaser, dicData, "A.GATHERING_ITEM_CODE", "GATHERING_ITEM_CODE", dicData["GATHERING_ITEM_CODE"].ToString().Trim().Split(new[] { "','" }, StringSplitOptions.None), "");
            }
            //付款方式
            if (dicData.ContainsKey("PAY_TYPE") && dicData["PAY_TYPE"].ToString().Trim() != "")
            {
                querypaser.Sql("PAY_TYPE", " AND B.PAY_TYPE = @PAY_TYPE ", DbDataType.VarChar);
            }
            if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "")
            {
                querypaser.Sql("BEGIN_DATE", " AND A.GATERING_DATE >= TO_DATE(TRIM(@BEGIN_DATE), 'yyyy-MM-dd') ", DbDataType.VarChar);
            }
            if (dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
            {
                querypaser.Sql("END_DATE", " AND A.GATERING_DATE  < TO_DATE(TRIM(@END_DATE), 'yyyy-MM-dd')+1 ", DbDataType.VarChar);
            }

            if (dicData.ContainsKey("ORDER_TYPE") && dicData["ORDER_TYPE"].ToString().Trim() != "")
            {
                querypaser.Sql("ORDER_TYPE", " AND A.ORDER_TYPE = @ORDER_TYPE ", DbDataType.VarChar);
            }

            if (dicData.ContainsKey("CHECK_STATE") && dicData["CHECK_STATE"].ToString().Trim() != "")
            {
                querypaser.Sql("CHECK_STATE", " AND B.CHECK_STATE = @CHECK_STATE ", DbDataType.VarChar);
            }
            // Paged run, with dicData as the parameter set.
            return querypaser.QueryPage(dicData);
        }

        //收款项目
        public DataTable GetGatheringItem(IDictionary<string, string> Para)
        {
            var querypaser = new SqlQueryParser();
            // Lists codes and names for lookup type DB0010. The inner join to the type table
            // returns nothing if that type row is missing.
            querypaser.Sql(@" select V.LOOKUP_VALUE_CODE, V.LOOKUP_VALUE_NAME
                      from t_cyvatra_lookup_type t
                     inner join t_cyvatra_lookup_value v
                        on t.lookup_type_code = v.lookup_type_code
                     where t.lookup_type_code = 'DB0010'");
            // The statement has no @ parameters, so nothing in Para is used by it.
            return querypaser.Query(Para);
        }
    }
}
