/*
 * Builds and runs one Oracle-style report query that lists stock-in records from
 * T_VE_BU_IN_STORE_ORDER_D, together with any linked sale order, outbound, invoice, delivery,
 * customer and insurance data. QueryNewCarInOutStock appends SQL fragments to a SqlQueryParser in
 * a fixed order, joins first and WHERE filters after. As it goes, it collects the matching
 * parameter values in a string dictionary, and it runs the query with that dictionary at the end.
 * SqlIn turns a multi-value filter into a numbered list of parameters inside an IN clause. The
 * result table is returned inside a dictionary under a single key.
 */
using EVRILIO.Tools;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Linq;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    public class DNewCarInOutStock
    {
        #region 新车入出库存明细查询
        /// <summary>
        /// 入出库存明细查询 
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryNewCarInOutStock(IDictionary<string, object> dicParam)
        {
            // Return container; the query result is its only entry, stored under DT_RESULT.
            IDictionary<string, object> dic = new Dictionary<string, object>();
            // Parameter values keyed by the names that follow @ in the SQL fragments. Every
            // fragment that references @X needs X added here before Query runs, and SqlIn adds its
            // numbered keys here too.
            IDictionary<string, string> Para = new Dictionary<string, string>();
            StringBuilder str = new StringBuilder();

            // Fragments are joined in call order, so each filter below has to be appended after
            // the part of the statement it belongs to.
            SqlQueryParser querypaser = new SqlQueryParser();
            DataTable data = null;

            // Base rows are stock-in details (INSD) and every other table is LEFT JOINed, so a car
            // with no sale order, invoice or delivery still appears, with empty columns. Scalar
            // subqueries against T_CYVATRA_LOOKUP_VALUE, each keyed by a type code, turn lookup
            // codes into display names. The two insurance subqueries use ROWNUM<=1, so each
            // returns at most one policy number per VIN. The fragment ends inside the ON clause of
            // the ORDRM join.
            querypaser.Sql(@"SELECT INSD.VIN /*VIN码*/, 
                   CAR.CAR_SERIES_CODE /*车系*/,
                   (SELECT BRAND.CAR_BRAND_CN
                      FROM T_MDM_CAR_BRAND BRAND
                     WHERE BRAND.CAR_BRAND_CODE = INSD.CAR_BRAND_CODE) CAR_BRAND_CN /*品牌*/,
                   (SELECT TM.DLR_SHORT_NAME
                      FROM T_MDM_ORG_DLR TM
                     WHERE TM.DLR_ID = INSD.DLR_ID) DLR_SHORT_NAME /*专营店ID*/,
                   (SELECT T.LOOKUP_VALUE_NAME
                      FROM T_CYVATRA_LOOKUP_VALUE T
                     WHERE T.LOOKUP_TYPE_CODE = 'VE0052'
                       AND T.LOOKUP_VALUE_CODE = INSD.INSTOCK_TYPE) INSTOCK_TYPE /*入库类型 值列表*/,
                   INSD.IN_STOCK_DATE /*入库日期*/,
                   INSD.NO_TAX_COST /*不含税成本价*/,
                   INSD.WITH_TAX_COST /*含税成本价*/,
                   CAR.QUALIFIED_CERT_NO, --合格证号
                   CAR.CAR_KEY_NO, --'钥匙号
                   (SELECT V.LOOKUP_VALUE_NAME
                      FROM T_CYVATRA_LOOKUP_VALUE V
                     WHERE V.LOOKUP_TYPE_CODE = 'VE0050'
                       AND V.LOOKUP_VALUE_CODE = OUTM.OUT_STORE_TYPE) OUT_STORE_TYPE, /*出库方式*/
                   (SELECT EMP.EMP_NAME
                      FROM T_MDM_ORG_EMPLOYEE EMP
                     WHERE EMP.EMP_ID = ORDRM.CA_EMP_ID) CA_EMP_ID, --销售顾问
                   (SELECT T.LOOKUP_VALUE_NAME
                      FROM T_CYVATRA_LOOKUP_VALUE T
                     WHERE T.LOOKUP_TYPE_CODE = 'VE0112'
                       AND T.LOOKUP_VALUE_CODE = ORDRM.SALE_CHANNELS_ID) SALE_CHANNELS, -- '销售渠道 值列表
                   (SELECT T.LOOKUP_VALUE_NAME
                      FROM T_CYVATRA_LOOKUP_VALUE T
                     WHERE T.LOOKUP_TYPE_CODE = 'VE0018'
                       AND T.LOOKUP_VALUE_CODE = ORDRM.SALE_MODE_ID) SALE_TYPE, -- '销售方式 值列表
                   (SELECT SH.CAR_HOUSE_ADDR
                      FROM T_VE_DB_CAR_STOCK_HOUSE SH
                     WHERE SH.CAR_STOCK_HOUSE_ID = OUTM.CAR_STOCK_HOUSE_ID) CAR_HOUSE_ADDR, -- '仓库地址 仓库表
                   ORDRD.INVOICE_PRICE, -- '发票价格
                   SINVC.INVOICE_NO, -- '发票号
                   (SELECT T.LOOKUP_VALUE_NAME
                      FROM T_CYVATRA_LOOKUP_VALUE T
                     WHERE T.LOOKUP_TYPE_CODE = 'VE0234'
                       AND T.LOOKUP_VALUE_CODE = SINVC.INVOICE_TYPE) INVOICE_TYPE, -- '发票类型 值列表
                   TO_CHAR(SINVC.INVOICE_DATE, 'YYYY-MM-DD') INVOICE_DATE, -- '开票日期
                   TO_CHAR(ORDRM.SALE_ORDER_DATE, 'YYYY-MM-DD') SALE_ORDER_DATE, -- '销售日期
                   TO_CHAR(DELIVER_ORD.DELIVERY_DATE, 'YYYY-MM-DD') DELIVERY_DATE, --'交车日期
                   ORDRD.SALE_CONTRACT_CODE, --'合同号
                   CUSTINFO.CUST_NAME, -- '客户名称
                   CAR.CAR_LICENSE_NO CAR_LICENSE, --'车牌号
                    (SELECT INSURE.FORCE_INSUREE_POLICY_NO
                      FROM T_AI_BU_INSURE_ORDER INSURE
                     WHERE INSURE.VIN = INSD.VIN
                       AND INSURE.INSUR_SORT = '1' AND INSURE.IS_ENABLE='1' AND ROWNUM<=1)  FORCE_INSUREE_POLICY_NO, -- '交强险保单号
                   (SELECT INSURE.BU_INSUR_POLICY_NO
                      FROM T_AI_BU_INSURE_ORDER INSURE
                     WHERE INSURE.VIN = INSD.VIN
                       AND INSURE.INSUR_SORT = '1' AND INSURE.IS_ENABLE='1' AND ROWNUM<=1) BU_INSUR_POLICY_NO, /*商业险保单号 */   
                   SCAR.SMALL_CAR_TYPE_CODE CAR_TYPE_CODE /*车型编码*/
              FROM T_VE_BU_IN_STORE_ORDER_D INSD
              LEFT JOIN T_VE_BU_SALE_ORDER_D ORDRD
                ON  ORDRD.VIN=INSD.VIN AND ORDRD.IS_ENABLE='1' AND NVL(ORDRD.ABNORMAL_TYPE,'0')='0'
                /*AND EXISTS(SELECT 1 FROM T_VE_BU_SALE_ORDER WHERE SALE_ORDER_ID=ORDRD.SALE_ORDER_ID AND DLR_ID=INSD.DLR_ID AND SALE_ORDER_DATE>INSD.IN_STOCK_DATE)*//*根据入库时间和订单时间来判断入库单和订单的对应关系*/
              LEFT JOIN T_VE_BU_SALE_ORDER ORDRM
                ON ORDRD.SALE_ORDER_ID = ORDRM.SALE_ORDER_ID");
            // Because it is appended here, before the next JOIN, the dealer list lands in the ON
            // clause of the ORDRM join. It limits which sale-order headers attach to a row but
            // removes no stock-in row. The value is split on the three characters
            // quote-comma-quote, so an input of D1','D2 yields D1 and D2.
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                // Parameters are named ORDRM_DLR_ID_0, ORDRM_DLR_ID_1 and so on, so they don't
                // clash with the DLR_ID_n keys that the same list produces in the WHERE clause
                // below.
                SqlIn(querypaser, Para, "ORDRM.DLR_ID", "ORDRM_DLR_ID", dicParam["DLR_ID"].ToString().Split(new[] { "','" }, StringSplitOptions.None), " /*专营店ID*/");
            }
            // Remaining joins. The OUTM derived table keeps only outbound details of type '1' or
            // '3' and attaches them by sale-order ID and delivery dealer. WHERE 1 = 1 lets every
            // later filter start with AND whichever of them are present. The INSTOCK_TYPE list
            // fixes which stock-in types can appear at all.
            querypaser.Sql(@"
                  LEFT JOIN (SELECT OUTM.LINK_ORDER_ID,
                                    OUTM.DLR_ID,
                                    OUTSD.OUT_STORE_TYPE,
                                    OUTSD.CAR_STOCK_HOUSE_ID
                               FROM T_VE_BU_OUT_STORE_ORDER_D OUTSD,
                                    T_VE_BU_OUT_STORE_ORDER   OUTM
                               WHERE OUTSD.OUT_STORE_ID = OUTM.OUT_STORE_ID
                                AND OUTSD.OUT_STORE_TYPE IN ('1', '3')
                    ) OUTM ON OUTM.LINK_ORDER_ID = ORDRD.SALE_ORDER_ID /*关联出库单是订单主单ID*/
                                AND OUTM.DLR_ID =
                                    ORDRD.DELIVERY_DLR_ID
                  LEFT JOIN T_MDM_DLR_CAR CAR
                    ON INSD.VIN = CAR.VIN
                  LEFT JOIN T_FI_BU_CAR_SALE_INVOICE SINVC
                    ON INSD.VIN = SINVC.VIN AND SINVC.SUB_SALE_ORDER_CODE=ORDRD.SUB_SALE_ORDER_CODE AND SINVC.INVOICE_STATE='1' /*已开票*/
                  LEFT JOIN T_VE_BU_DELIVERY_ORDER DELIVER_ORD
                    ON DELIVER_ORD.VIN = INSD.VIN AND DELIVER_ORD.SALE_ORDER_D_ID=ORDRD.SALE_ORDER_D_ID /*关联关系系统设计是用订单子单ID*/
                  LEFT JOIN T_VE_BU_SALE_ORDER_AGENT AGENT_ORD
                    ON AGENT_ORD.VIN = INSD.VIN AND AGENT_ORD.SALE_ORDER_D_ID=ORDRD.SALE_ORDER_D_ID /*关联关系系统设计是用订单子单ID*/
                  LEFT JOIN T_MDM_DLR_CUST_INFO CUSTINFO
                    ON CUSTINFO.DLR_CUST_NO = ORDRM.BUY_CUST_ID
                  /*LEFT JOIN T_AI_BU_INSURE_ORDER INSURE ON INSURE.VIN = INSD.VIN
                                                       AND INSURE.INSUR_SORT = '1'*/
                  LEFT JOIN V_VE_BASE_CARTYPECONFIG SCAR
                  ON CAR.CAR_CONFIG_ID=SCAR.CAR_CONFIG_ID
                WHERE 1 = 1
                   AND INSD.INSTOCK_TYPE IN ('1','2','3','4','5') /*采购入库，调拨入库，虚拟入库，代交车入库*/ ");
            // From here on, filters sit in the WHERE clause. A condition on a LEFT JOINed table
            // such as CAR, ORDRM, SINVC or DELIVER_ORD drops the rows where that table had no
            // match, because its columns are then NULL.
            if (dicParam.ContainsKey("CAR_SERIES_CODE") && !string.IsNullOrEmpty(dicParam["CAR_SERIES_CODE"].ToString()))
            {
                SqlIn(querypaser, Para, "car.car_series_code", "CAR_SERIES_CODE", dicParam["CAR_SERIES_CODE"].ToString().Split(new[] { "','" }, StringSplitOptions.None), " /*车系*/");
            }
            if (dicParam.ContainsKey("CAR_TYPE") && !string.IsNullOrEmpty(dicParam["CAR_TYPE"].ToString()))
            {
                // The helper is given the raw CAR_TYPE value, the column name and 600, and the SQL
                // text it returns is appended directly; no entry goes into Para for this filter.
                querypaser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_TYPE"].ToString(), "car.car_type_code", 600));
            }
            // The same dealer list as above, now filtering the stock-in rows themselves through
            // INSD.DLR_ID, with parameters DLR_ID_0, DLR_ID_1 and so on.
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                SqlIn(querypaser, Para, "insd.dlr_id", "DLR_ID", dicParam["DLR_ID"].ToString().Split(new[] { "','" }, StringSplitOptions.None), " /*专营店ID*/");
            }
            if (dicParam.ContainsKey("STOCK_TYPE") && !string.IsNullOrEmpty(dicParam["STOCK_TYPE"].ToString()))
            {
                SqlIn(querypaser, Para, "INSD.INSTOCK_TYPE", "STOCK_TYPE", dicParam["STOCK_TYPE"].ToString().Split(new[] { "','" }, StringSplitOptions.None), " /*入库方式*/");
            }
            if (dicParam.ContainsKey("SLW_SALE") && !string.IsNullOrEmpty(dicParam["SLW_SALE"].ToString()))
            {
                SqlIn(querypaser, Para, "ORDRM.Ca_Emp_Id", "SLW_SALE", dicParam["SLW_SALE"].ToString().Split(new[] { "','" }, StringSplitOptions.None), " /*销售顾问*/");
            }
            if (dicParam.ContainsKey("SALE_TYPE") && !string.IsNullOrEmpty(dicParam["SALE_TYPE"].ToString()))
            {
                SqlIn(querypaser, Para, "ORDRM.SALE_MODE_ID", "SALE_TYPE", dicParam["SALE_TYPE"].ToString().Split(new[] { "','" }, StringSplitOptions.None), " /*销售方式*/");
            }
            if (dicParam.ContainsKey("PACTID") && !string.IsNullOrEmpty(dicParam["PACTID"].ToString()))
            {
                // Substring match: the database wraps the value in %, so a PACTID of 123 matches
                // any contract code containing 123. A % or _ in the input also acts as a wildcard.
                querypaser.Sql("PACTID", "  AND ORDRD.Sale_Contract_Code like '%' || @PACTID || '%' /*合同号*/", DbDataType.VarChar);
                Para.Add("PACTID", dicParam["PACTID"].ToString());
            }
            if (dicParam.ContainsKey("VINID") && !string.IsNullOrEmpty(dicParam["VINID"].ToString()))
            {
                // Matched against CAR.VIN, not INSD.VIN, so rows with no T_MDM_DLR_CAR record are
                // excluded whenever this filter is given.
                querypaser.Sql("VINID", " AND car.vin like '%' || @VINID || '%'  /*VIN*/", DbDataType.VarChar);
                Para.Add("VINID", dicParam["VINID"].ToString());
            }
            if (dicParam.ContainsKey("CAR_ID") && !string.IsNullOrEmpty(dicParam["CAR_ID"].ToString()))
            {
                querypaser.Sql("CAR_ID", "  AND CAR.CAR_LICENSE_NO=@CAR_ID  /*车牌号*/", DbDataType.VarChar);
                Para.Add("CAR_ID", dicParam["CAR_ID"].ToString());
            }
            // Unlike the other filters, the brand condition is always appended. dicParam therefore
            // has to contain CAR_BRAND_CODE, or the Dictionary indexer on the next line throws
            // KeyNotFoundException. A value that isn't a string becomes null through the as cast.
            querypaser.Sql("CAR_BRAND_CODE", " AND CAR.Car_Brand_Code=@CAR_BRAND_CODE ", DbDataType.VarChar);
            Para.Add("CAR_BRAND_CODE", dicParam["CAR_BRAND_CODE"] as string);

            if (dicParam.Keys.Contains("PROVING_START_DATE") && dicParam["PROVING_START_DATE"].ToString() != "")
            {

                // Dates arrive as yyyy-MM-dd strings and are converted in SQL by to_date, which
                // gives midnight at the start of that day.
                querypaser.Sql("PROVING_START_DATE", " AND INSD.IN_STOCK_DATE>=to_date(@PROVING_START_DATE,'yyyy-MM-dd')  ", DbDataType.VarChar);
                Para.Add("PROVING_START_DATE", dicParam["PROVING_START_DATE"] as string);
            }
            if (dicParam.Keys.Contains("PROVING_END_DATE") && dicParam["PROVING_END_DATE"].ToString() != "")
            {

                // to_date(...)+1 is midnight after the given day, and the comparison is <, so a
                // stock-in at any time on the end day itself is included.
                querypaser.Sql("PROVING_END_DATE", " AND INSD.IN_STOCK_DATE<to_date(@PROVING_END_DATE,'yyyy-MM-dd')+1  ", DbDataType.VarChar);
                Para.Add("PROVING_END_DATE", dicParam["PROVING_END_DATE"] as string);
            }
            if (dicParam.Keys.Contains("DB_SYS_CONFIG_FLAG") && dicParam["DB_SYS_CONFIG_FLAG"].ToString() != "")
            {
                Para.Add("DB_SYS_CONFIG_FLAG", dicParam["DB_SYS_CONFIG_FLAG"] as string);
            }

            if (dicParam.Keys.Contains("SELL_START_DATE") && dicParam["SELL_START_DATE"].ToString() != "")
            {

                // Sale-date range on the order header, using the same whole-day bounds as the
                // stock-in dates; setting it drops stock-in rows that have no linked sale order.
                querypaser.Sql("SELL_START_DATE", " AND ORDRM.Sale_Order_Date>=to_date(@SELL_START_DATE,'yyyy-MM-dd')  ", DbDataType.VarChar);
                Para.Add("SELL_START_DATE", dicParam["SELL_START_DATE"] as string);
            }
            if (dicParam.Keys.Contains("SELL_END_DATE") && dicParam["SELL_END_DATE"].ToString() != "")
            {

                querypaser.Sql("SELL_END_DATE", " AND ORDRM.Sale_Order_Date<to_date(@SELL_END_DATE,'yyyy-MM-dd')+1  ", DbDataType.VarChar);
                Para.Add("SELL_END_DATE", dicParam["SELL_END_DATE"] as string);
            }

            if (dicParam.Keys.Contains("BILL_START_DATE") && dicParam["BILL_START_DATE"].ToString() != "")
            {

                // Invoice-date range. SINVC joins only invoices with INVOICE_STATE '1', so only
                // their dates can satisfy it.
                querypaser.Sql("BILL_START_DATE", " AND SINVC.INVOICE_DATE>=to_date(@BILL_START_DATE,'yyyy-MM-dd')  ", DbDataType.VarChar);
                Para.Add("BILL_START_DATE", dicParam["BILL_START_DATE"] as string);
            }
            if (dicParam.Keys.Contains("BILL_END_DATE") && dicParam["BILL_END_DATE"].ToString() != "")
            {

                querypaser.Sql("BILL_END_DATE", " AND SINVC.INVOICE_DATE<to_date(@BILL_END_DATE,'yyyy-MM-dd')+1  ", DbDataType.VarChar);
                Para.Add("BILL_END_DATE", dicParam["BILL_END_DATE"] as string);
            }

            if (dicParam.Keys.Contains("GET_START_DATE") && dicParam["GET_START_DATE"].ToString() != "")
            {

                // Delivery-date range on DELIVER_ORD, which is matched to the sale-order detail as
                // well as the VIN.
                querypaser.Sql("GET_START_DATE", " AND DELIVER_ORD.Delivery_Date>=to_date(@GET_START_DATE,'yyyy-MM-dd')  ", DbDataType.VarChar);
                Para.Add("GET_START_DATE", dicParam["GET_START_DATE"] as string);
            }
            if (dicParam.Keys.Contains("GET_END_DATE") && dicParam["GET_END_DATE"].ToString() != "")
            {

                querypaser.Sql("GET_END_DATE", " AND DELIVER_ORD.Delivery_Date<to_date(@GET_END_DATE,'yyyy-MM-dd')+1  ", DbDataType.VarChar);
                Para.Add("GET_END_DATE", dicParam["GET_END_DATE"] as string);
            }

            // Runs the assembled statement with Para, and the returned DataTable goes into the
            // result dictionary as is.
            data = querypaser.Query(Para);
            dic.Add("DT_RESULT", data);
            return dic;
        }

        private static void SqlIn(SqlQueryParser querypaser, IDictionary<string, string> para, string column, string name, IEnumerable<string> values, string suffix)
        {
            querypaser.Sql(" AND " + column + " IN (");
            int count = 0;
            foreach (string value in values)
            {
                // Empty items are skipped without using up a number, so the parameter names stay
                // contiguous from 0.
                if (string.IsNullOrEmpty(value)) continue;
                string key = name + "_" + count;
                // Only the first parameter leaves out the leading comma.
                querypaser.Sql(key, (count == 0 ? "@" : ", @") + key, DbDataType.VarChar);
                // The indexer overwrites an existing key where Add would throw.
                para[key] = value;
                count++;
            }
            // When every value was empty, the list becomes IN (NULL). No row satisfies that, so
            // the filter returns nothing instead of producing invalid SQL.
            querypaser.Sql((count == 0 ? "NULL)" : ")") + suffix);
        }
        #endregion
    }
}
