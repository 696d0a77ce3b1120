/*
 * Reads and records finance checks on vehicle stock-in records, on the invoices matched to them,
 * on sale-order agent fees and on sale receipts. Query methods build Oracle SQL on a new
 * SqlQueryParser, add filter fragments tied to dicParam keys, and return the DataTable from Query.
 * Each write method runs one statement on the caller's DbTransaction and throws
 * ConcurrencyException when no row is affected. The four updates match on UPDATE_CONTROL_ID and
 * set a new SYS_GUID(), so callers must pass the token read from the matching list query.
 * CheckVehiclePutInStorageOK inserts the T_FI_BU_CAR_IN_CHECK rows that the invoice-check queries
 * later read.
 */
using System.Linq;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Finance
{
    /// <summary>
    /// 实销账务审核
    /// </summary>
    public class DDLRBusinessCheck
    {

        /// <summary>
        /// 入库发票核查初始化
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> InitFrmVehiclePutInInvoice(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // The result is always an empty dictionary: neither tran nor dicParam is read, so the
            // screen gets no preloaded data from here.
            IDictionary<string, object> dicInfo = new Dictionary<string, object>();

            return dicInfo;
        }

        /// <summary>        
        /// 入库发票核查供应商
        /// </summary>        
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QuerySupplyCompany(IDictionary<string, string> dicParam)
        {
            // Supplier list for the invoice-check screen, built from one fixed literal row plus
            // every enabled row of T_MDM_ORG_SUPPLIER.
            SqlQueryParser sqlHelper = new SqlQueryParser();

            // UNION, not UNION ALL, so an enabled supplier row whose four columns equal the
            // literal row's appears only once. The same union is repeated as the SUP subquery in
            // the other queries, so a change here should be copied there.
            sqlHelper.Sql(@"SELECT 'HOST' AS SUPPLIER_ID,'PV' SUPPLIER_NAME,'PV' SUPPLIER_CODE,'示例主机厂' SUPPLIER_DESC FROM DUAL
                        UNION
                        SELECT SU.SUPPLIER_ID, SU.SUPPLIER_NAME, SU.SUPPLIER_CODE, SU.SUPPLIER_DESC
                        FROM T_MDM_ORG_SUPPLIER SU WHERE SU.IS_ENABLE='1'
                        ");
            // No keyed filters are added, so the entries of dicParam are only handed on to Query.
            return sqlHelper.Query(dicParam);
        }


        /// <summary>
        /// Lists stock-in check rows whose FI_AUDIT_STATUE is '1', which per the insert's column
        /// comment means checked. It returns the CAR_IN_CHECK_ID and UPDATE_CONTROL_ID pair that
        /// CheckVehiclePutInvoiceOK needs, and the PUR_ORDER_D_ID and PUR_UCD pair that
        /// UpdatePurchaseOrderD needs.
        /// </summary>
        public DataTable QueryVehiclePutInInvoice(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlHelper = new SqlQueryParser();

            // The inner joins drop a check row when its DLR, in-store detail, in-store header or
            // car record is missing. The left joins keep the row with nulls: sale invoice number,
            // car config, auditor name (FI_AUDITOR matched to an account LOGIN_ID), supplier name
            // (matched by code) and purchase detail. PUR keeps only in-store details with
            // INSTOCK_TYPE '1' or '2' whose linked purchase order has a detail line for the same
            // VIN. SUPPLIER_CODE is selected twice.
            sqlHelper.Sql(@"SELECT CC.CAR_IN_CHECK_ID,
       CC.UPDATE_CONTROL_ID,
       CC.FI_AUDIT_STATUE,
       CC.FI_AUDITOR,
       CC.SUPPLIER_CODE,
       SUP.SUPPLIER_NAME,
       CC.VIN,
       US.EMP_NAME,
       CC.FI_AUDIT_TIME,
       CC.INVOICE_AUDITOR,
       CC.INVOICE_AUDIT_TIME,
       CC.INVOICE_AUDIT_STATUE,
       CC.INVOICE_CODE,
       sv.invoice_no INVOICE_CODE_ORI,/*原始发票号*/
       CC.INVOICE_AMOUNT,
       CC.SUPPLIER_CODE,
       SD.IN_STOCK_DATE,
       SD.INSTOCK_PERSON_NAME,
       S.DLR_ID,
       DLR.DLR_SHORT_NAME,
       s.IN_STORE_AMOUNT,
       S.IN_STORE_CODE,
       C.CAR_CONFIG_ID,
       CF.CAR_SERIES_CN,
       CF.SMALL_CAR_TYPE_CODE,
       CF.CAR_SERIES_CNCODE,
       CF.BASE_CAR_SERIES_CNCODE,
       CF.CAR_CONFIG_CODE,
       CF.CAR_CONFIG_CN,
       PUR.PUR_ORDER_D_ID,
       PUR.UPDATE_CONTROL_ID PUR_UCD
  FROM T_FI_BU_CAR_IN_CHECK CC
  JOIN T_MDM_ORG_DLR DLR ON DLR.DLR_ID = CC.DLR_ID
  JOIN T_VE_BU_IN_STORE_ORDER_D SD ON SD.IN_STORE_D_ID =
                                      CC.INSTOCK_ORDER_D_ID
  JOIN T_VE_BU_IN_STORE_ORDER S ON S.IN_STORE_ID = SD.IN_STORE_ID
  JOIN T_MDM_DLR_CAR C ON C.VIN = SD.VIN
   left join t_fi_bu_car_sale_invoice sv
    on sv.vin = sd.vin
   and cc.dlr_id=sv.dlr_id
   and sv.is_enable = '1'
  LEFT JOIN V_VE_BASE_CARTYPECONFIG CF ON CF.CAR_CONFIG_ID = C.CAR_CONFIG_ID
  LEFT JOIN (SELECT AC.LOGIN_ID, EMP.EMP_NAME
          FROM T_MDM_ORG_ACCOUNT AC
          JOIN T_MDM_ORG_EMPLOYEE EMP ON AC.EMP_ID = EMP.EMP_ID
         WHERE EMP.IS_ENABLE = '1') US ON US.LOGIN_ID = CC.FI_AUDITOR
  LEFT JOIN (SELECT 'HOST' AS SUPPLIER_ID,
                    'PV' SUPPLIER_NAME,
                    'PV' SUPPLIER_CODE,
                    '示例主机厂' SUPPLIER_DESC
               FROM DUAL
             UNION
             SELECT SU.SUPPLIER_ID,
                    SU.SUPPLIER_NAME,
                    SU.SUPPLIER_CODE,
                    SU.SUPPLIER_DESC
               FROM T_MDM_ORG_SUPPLIER SU
              WHERE SU.IS_ENABLE = '1') SUP ON SUP.SUPPLIER_CODE =
                                               CC.SUPPLIER_CODE
  LEFT JOIN (select sd.in_store_d_id, sd.vin, so.link_order_id, so.link_order_type, pd.pur_order_d_id, pd.update_control_id from t_ve_bu_in_store_order so
join t_ve_bu_in_store_order_d sd on sd.in_store_id=so.in_store_id and sd.instock_type in ('1','2')
join t_ve_bu_pur_order_d pd on so.link_order_id=pd.PUR_ORDER_ID and sd.vin =pd.vin
where 1=1) PUR ON PUR.IN_STORE_D_ID=SD.IN_STORE_D_ID
 WHERE CC.FI_AUDIT_STATUE = '1'
   AND CC.IS_ENABLE = '1'
   AND SD.IS_ENABLE = '1'
   AND S.IS_ENABLE = '1'
   AND C.IS_ENABLE = '1'

                        ");

            // The supplier filter is an exact match bound as NVarChar under the SUPPLIER_CODE key.
            sqlHelper.Sql("SUPPLIER_CODE", "   AND CC.SUPPLIER_CODE=@SUPPLIER_CODE", DbDataType.NVarChar);
            // DLR_ID_LIST is inserted into the SQL text as it is, not bound, so it must already be
            // a comma-separated list of SQL literals, for example '1','2'. An empty value yields
            // "IN ()", which Oracle rejects.
            if (dicParam.ContainsKey("DLR_ID_LIST"))
            {
                sqlHelper.Sql(" AND CC.DLR_ID IN (" + dicParam["DLR_ID_LIST"] + ")");
            }
            // VIN and INVOICE_CODE are substring searches: PercentSignStyle.Both is passed, so a
            // value such as 123 is meant to match any VIN containing 123.
            sqlHelper.Like("VIN", "   AND SD.VIN LIKE @VIN", PercentSignStyle.Both);
            sqlHelper.Like("INVOICE_CODE", "   AND CC.INVOICE_CODE LIKE @INVOICE_CODE", PercentSignStyle.Both);
            // The start bound is inclusive from midnight of the given day, and the text must fit
            // the YYYY/MM/DD mask.
            sqlHelper.Sql("DATE_BEG", "   AND CC.FI_AUDIT_TIME>= TO_DATE(@DATE_BEG, 'YYYY/MM/DD')");
            // Adding 1 to the end date moves the bound to midnight after the given day, and the
            // strict "<" keeps every audit time on that day. With the same day given for DATE_BEG
            // and DATE_END, the whole day matches.
            sqlHelper.Sql("DATE_END", "   AND CC.FI_AUDIT_TIME < TO_DATE(@DATE_END,'YYYY/MM/DD')+1");
            // NVL makes a null invoice status count as '0', so filtering on '0' also returns
            // checks whose invoice was never looked at.
            sqlHelper.Sql("INVOICE_AUDIT_STATUS", "   AND NVL(CC.INVOICE_AUDIT_STATUE,'0')=@INVOICE_AUDIT_STATUS");
            // The ORDER BY is added last so that it follows every optional WHERE fragment. Sorting
            // is by the in-store header's creation time, newest first.
            sqlHelper.Sql(" ORDER BY S.CREATED_DATE DESC");

            return sqlHelper.Query(dicParam);
        }

        /// <summary>
        /// Returns one row with the sum of the in-store header IN_STORE_AMOUNT over the same joins
        /// and filters as QueryVehiclePutInInvoice, to be shown as a total beside that list.
        /// </summary>
        public DataTable QueryVehiclePutInInvoiceTotalAmount(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlHelper = new SqlQueryParser();

            // The FROM, WHERE and filter fragments copy QueryVehiclePutInInvoice, so the total
            // matches the list only while both are changed together. The sum is taken over joined
            // rows, and it is null when no row matches.
            sqlHelper.Sql(@"SELECT     SUM(s.IN_STORE_AMOUNT)  as IN_STORE_AMOUNT
  FROM T_FI_BU_CAR_IN_CHECK CC
  JOIN T_MDM_ORG_DLR DLR ON DLR.DLR_ID = CC.DLR_ID
  JOIN T_VE_BU_IN_STORE_ORDER_D SD ON SD.IN_STORE_D_ID =
                                      CC.INSTOCK_ORDER_D_ID
  JOIN T_VE_BU_IN_STORE_ORDER S ON S.IN_STORE_ID = SD.IN_STORE_ID
  JOIN T_MDM_DLR_CAR C ON C.VIN = SD.VIN
   left join t_fi_bu_car_sale_invoice sv
    on sv.vin = sd.vin
   and cc.dlr_id=sv.dlr_id
   and sv.is_enable = '1'
  LEFT JOIN V_VE_BASE_CARTYPECONFIG CF ON CF.CAR_CONFIG_ID = C.CAR_CONFIG_ID
  LEFT JOIN (SELECT AC.LOGIN_ID, EMP.EMP_NAME
          FROM T_MDM_ORG_ACCOUNT AC
          JOIN T_MDM_ORG_EMPLOYEE EMP ON AC.EMP_ID = EMP.EMP_ID
         WHERE EMP.IS_ENABLE = '1') US ON US.LOGIN_ID = CC.FI_AUDITOR
  LEFT JOIN (SELECT 'HOST' AS SUPPLIER_ID,
                    'PV' SUPPLIER_NAME,
                    'PV' SUPPLIER_CODE,
                    '示例主机厂' SUPPLIER_DESC
               FROM DUAL
             UNION
             SELECT SU.SUPPLIER_ID,
                    SU.SUPPLIER_NAME,
                    SU.SUPPLIER_CODE,
                    SU.SUPPLIER_DESC
               FROM T_MDM_ORG_SUPPLIER SU
              WHERE SU.IS_ENABLE = '1') SUP ON SUP.SUPPLIER_CODE =
                                               CC.SUPPLIER_CODE
  LEFT JOIN (select sd.in_store_d_id, sd.vin, so.link_order_id, so.link_order_type, pd.pur_order_d_id, pd.update_control_id from t_ve_bu_in_store_order so
join t_ve_bu_in_store_order_d sd on sd.in_store_id=so.in_store_id and sd.instock_type in ('1','2')
join t_ve_bu_pur_order_d pd on so.link_order_id=pd.PUR_ORDER_ID and sd.vin =pd.vin
where 1=1) PUR ON PUR.IN_STORE_D_ID=SD.IN_STORE_D_ID
 WHERE CC.FI_AUDIT_STATUE = '1'
   AND CC.IS_ENABLE = '1'
   AND SD.IS_ENABLE = '1'
   AND S.IS_ENABLE = '1'
   AND C.IS_ENABLE = '1'

                        ");

            sqlHelper.Sql("SUPPLIER_CODE", "   AND CC.SUPPLIER_CODE=@SUPPLIER_CODE", DbDataType.NVarChar);
            if (dicParam.ContainsKey("DLR_ID_LIST"))
            {
                sqlHelper.Sql(" AND CC.DLR_ID IN (" + dicParam["DLR_ID_LIST"] + ")");
            }
            sqlHelper.Like("VIN", "   AND SD.VIN LIKE @VIN", PercentSignStyle.Both);
            sqlHelper.Like("INVOICE_CODE", "   AND CC.INVOICE_CODE LIKE @INVOICE_CODE", PercentSignStyle.Both);
            sqlHelper.Sql("DATE_BEG", "   AND CC.FI_AUDIT_TIME>= TO_DATE(@DATE_BEG, 'YYYY/MM/DD')");
            sqlHelper.Sql("DATE_END", "   AND CC.FI_AUDIT_TIME < TO_DATE(@DATE_END,'YYYY/MM/DD')+1");
            sqlHelper.Sql("INVOICE_AUDIT_STATUS", "   AND NVL(CC.INVOICE_AUDIT_STATUE,'0')=@INVOICE_AUDIT_STATUS");
            // The query has no GROUP BY and returns a single aggregate row, so this sort has
            // nothing to order.
            sqlHelper.Sql(" ORDER BY MAX(S.CREATED_DATE) DESC");

            return sqlHelper.Query(dicParam);
        }

        /// <summary>
        /// Returns one row with the sum of INVOICE_AMOUNT over the check rows that the invoice
        /// list's filters select.
        /// </summary>
        public DataTable QueryVehiclePutInInvoiceAmount(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlHelper = new SqlQueryParser();

            // The outer query sums the inner query's rows. The inner SELECT is left open so that
            // the filter fragments below can be added to its WHERE.
            sqlHelper.Sql(@"SELECT     sum (INVOICE_AMOUNT)  as  INVOICE_AMOUNT  from  (   select   CC.INVOICE_AMOUNT
  FROM T_FI_BU_CAR_IN_CHECK CC
  JOIN T_MDM_ORG_DLR DLR ON DLR.DLR_ID = CC.DLR_ID
  JOIN T_VE_BU_IN_STORE_ORDER_D SD ON SD.IN_STORE_D_ID =
                                      CC.INSTOCK_ORDER_D_ID
  JOIN T_VE_BU_IN_STORE_ORDER S ON S.IN_STORE_ID = SD.IN_STORE_ID
  JOIN T_MDM_DLR_CAR C ON C.VIN = SD.VIN
   left join t_fi_bu_car_sale_invoice sv
    on sv.vin = sd.vin
   and cc.dlr_id=sv.dlr_id
   and sv.is_enable = '1'
  LEFT JOIN V_VE_BASE_CARTYPECONFIG CF ON CF.CAR_CONFIG_ID = C.CAR_CONFIG_ID
  LEFT JOIN (SELECT AC.LOGIN_ID, EMP.EMP_NAME
          FROM T_MDM_ORG_ACCOUNT AC
          JOIN T_MDM_ORG_EMPLOYEE EMP ON AC.EMP_ID = EMP.EMP_ID
         WHERE EMP.IS_ENABLE = '1') US ON US.LOGIN_ID = CC.FI_AUDITOR
  LEFT JOIN (SELECT 'HOST' AS SUPPLIER_ID,
                    'PV' SUPPLIER_NAME,
                    'PV' SUPPLIER_CODE,
                    '示例主机厂' SUPPLIER_DESC
               FROM DUAL
             UNION
             SELECT SU.SUPPLIER_ID,
                    SU.SUPPLIER_NAME,
                    SU.SUPPLIER_CODE,
                    SU.SUPPLIER_DESC
               FROM T_MDM_ORG_SUPPLIER SU
              WHERE SU.IS_ENABLE = '1') SUP ON SUP.SUPPLIER_CODE =
                                               CC.SUPPLIER_CODE
  LEFT JOIN (select sd.in_store_d_id, sd.vin, so.link_order_id, so.link_order_type, pd.pur_order_d_id, pd.update_control_id from t_ve_bu_in_store_order so
join t_ve_bu_in_store_order_d sd on sd.in_store_id=so.in_store_id and sd.instock_type in ('1','2')
join t_ve_bu_pur_order_d pd on so.link_order_id=pd.PUR_ORDER_ID and sd.vin =pd.vin
where 1=1) PUR ON PUR.IN_STORE_D_ID=SD.IN_STORE_D_ID
 WHERE CC.FI_AUDIT_STATUE = '1'
   AND CC.IS_ENABLE = '1'
   AND SD.IS_ENABLE = '1'
   AND S.IS_ENABLE = '1'
   AND C.IS_ENABLE = '1'

                        ");

            sqlHelper.Sql("SUPPLIER_CODE", "   AND CC.SUPPLIER_CODE=@SUPPLIER_CODE", DbDataType.NVarChar);
            if (dicParam.ContainsKey("DLR_ID_LIST"))
            {
                sqlHelper.Sql(" AND CC.DLR_ID IN (" + dicParam["DLR_ID_LIST"] + ")");
            }
            sqlHelper.Like("VIN", "   AND SD.VIN LIKE @VIN", PercentSignStyle.Both);
            sqlHelper.Like("INVOICE_CODE", "   AND CC.INVOICE_CODE LIKE @INVOICE_CODE", PercentSignStyle.Both);
            sqlHelper.Sql("DATE_BEG", "   AND CC.FI_AUDIT_TIME>= TO_DATE(@DATE_BEG, 'YYYY/MM/DD')");
            sqlHelper.Sql("DATE_END", "   AND CC.FI_AUDIT_TIME < TO_DATE(@DATE_END,'YYYY/MM/DD')+1");
            sqlHelper.Sql("INVOICE_AUDIT_STATUS", "   AND NVL(CC.INVOICE_AUDIT_STATUE,'0')=@INVOICE_AUDIT_STATUS");
            // Grouping the inner rows by CAR_IN_CHECK_ID keeps each check once even when the left
            // joins repeat it. For example, a check with amount 1000 that matches two sale invoice
            // rows becomes one inner row, so 1000 is added once. This line also closes the
            // subquery as BB.
            sqlHelper.Sql(" group   by CC.CAR_IN_CHECK_ID, CC.INVOICE_AMOUNT  ) BB");

            return sqlHelper.Query(dicParam);
        }

        /// <summary>
        /// Returns the sum of header IN_STORE_AMOUNT (S_AMOUNT) and a count of rows (C) for checked
        /// stock-in records. It joins only the check, detail and header tables and limits
        /// INSTOCK_TYPE to '1' to '5'.
        /// </summary>
        public DataTable QueryVehiclePutInInvoiceDetail(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlHelper = new SqlQueryParser();

            // COUNT(A.IN_STORE_ID) counts inner rows, one per check and detail pair, not distinct
            // headers. The inner SELECT stays open for the filters and is closed later.
            sqlHelper.Sql(@"SELECT SUM(A.IN_STORE_AMOUNT) S_AMOUNT, COUNT(A.IN_STORE_ID) C
                          FROM (SELECT S.IN_STORE_AMOUNT, SD.IN_STORE_D_ID, S.IN_STORE_ID
                                  FROM T_FI_BU_CAR_IN_CHECK CC
                                  JOIN T_VE_BU_IN_STORE_ORDER_D SD ON SD.IN_STORE_D_ID =
                                                                      CC.INSTOCK_ORDER_D_ID
                                  JOIN T_VE_BU_IN_STORE_ORDER S ON S.IN_STORE_ID = SD.IN_STORE_ID
                                 WHERE CC.IS_ENABLE = '1'
                                   AND SD.IS_ENABLE = '1' AND SD.INSTOCK_TYPE IN ('1','2','3','4','5')
                                   AND S.IS_ENABLE = '1'
                                   AND CC.FI_AUDIT_STATUE = '1'");
            sqlHelper.Sql("SUPPLIER_CODE", "   AND CC.SUPPLIER_CODE=@SUPPLIER_CODE", DbDataType.NVarChar);
            if (dicParam.ContainsKey("DLR_ID_LIST"))
            {
                sqlHelper.Sql(" AND CC.DLR_ID IN (" + dicParam["DLR_ID_LIST"] + ")");
            }
            // Unlike the invoice list, VIN and INVOICE_CODE are exact matches here, so a partial
            // value that finds rows there finds none here.
            sqlHelper.Sql("VIN", "   AND SD.VIN=@VIN", DbDataType.NVarChar);
            sqlHelper.Sql("INVOICE_CODE", "   AND CC.INVOICE_CODE=@INVOICE_CODE");
            sqlHelper.Sql("DATE_BEG", "   AND CC.FI_AUDIT_TIME>= TO_DATE(@DATE_BEG, 'YYYY/MM/DD')");
            sqlHelper.Sql("DATE_END", "   AND CC.FI_AUDIT_TIME < TO_DATE(@DATE_END,'YYYY/MM/DD')+1");
            sqlHelper.Sql("INVOICE_AUDIT_STATUS", "   AND NVL(CC.INVOICE_AUDIT_STATUE,'0')=@INVOICE_AUDIT_STATUS");
            // Closes the derived table A. This must come after every filter fragment, or those
            // fragments would land outside the subquery.
            sqlHelper.Sql("            ) A");

            return sqlHelper.Query(dicParam);
        }
        /// <summary>
        /// Records the invoice check on one T_FI_BU_CAR_IN_CHECK row. The auditor, status, invoice
        /// code, amount and modifier come from dicParam, and the audit time comes from the database
        /// clock.
        /// </summary>
        public int CheckVehiclePutInInvoiceOK(DbTransaction tran, IDictionary<string, string> dicParam)
        {

            // The trailing string arguments name the dicParam keys bound as parameters.
            // CAR_IN_CHECK_ID and UPDATE_CONTROL_ID must be the values read from
            // QueryVehiclePutInInvoice. If another user saved first, the stored token differs, no
            // row matches, and the check is refused.
            int row = SqlQueryParser.Update(@"UPDATE T_FI_BU_CAR_IN_CHECK
                 SET INVOICE_AUDITOR      = @INVOICE_AUDITOR /*财务发票核对人*/,
                     INVOICE_AUDIT_TIME   = sysdate /*财务发票核对时间*/,
                     INVOICE_AUDIT_STATUE = @INVOICE_AUDIT_STATUE /*财务发票核对状态  财务发票核对状态：0未核对，1已核对*/,
                     INVOICE_CODE         = @INVOICE_CODE /*发票单号  发票号*/,
                     INVOICE_AMOUNT       = @INVOICE_AMOUNT /*发票金额*/,
                     LAST_UPDATED_DATE    = SYSTIMESTAMP /*最后更新时间*/,
                     MODIFIER             = @MODIFIER /*最后更新人员*/,
                     UPDATE_CONTROL_ID    = SYS_GUID() /*并发控制字段*/
               WHERE 1 = 1
                 AND CAR_IN_CHECK_ID = @CAR_IN_CHECK_ID /*入库核对ID*/
                 AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID /*并发控制字段*/",
                                                  dicParam,
                                                  tran,
                                                  "INVOICE_AUDITOR",
                                                  "INVOICE_AUDIT_STATUE",
                                                  "INVOICE_CODE",
                                                  "INVOICE_AMOUNT",
                                                  "MODIFIER",
                                                  "CAR_IN_CHECK_ID",
                                                  "UPDATE_CONTROL_ID");

            // Zero rows means the id is wrong or the token is stale. Throwing lets the caller roll
            // back tran, so work already done in the same transaction is not committed.
            if (row <= 0) throw new ConcurrencyException();

            return row;
        }


        /// <summary>
        /// Sets PUR_STATUS '990' on one purchase-order detail. The caller passes PUR_ORDER_D_ID,
        /// and passes as UPDATE_CONTROL_ID the value that QueryVehiclePutInInvoice returns as
        /// PUR_UCD.
        /// </summary>
        public int UpdatePurchaseOrderD(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Rows from the invoice list with no matching purchase detail have null PUR_ORDER_D_ID
            // and PUR_UCD, and with those values this update matches nothing.
            int row = SqlQueryParser.Update(@"UPDATE T_VE_BU_PUR_ORDER_D PD
                 SET PD.PUR_STATUS        = '990',
                     PD.MODIFIER          = @MODIFIER,
                     PD.LAST_UPDATED_DATE = SYSTIMESTAMP,
                     PD.UPDATE_CONTROL_ID = SYS_GUID()
               WHERE PD.PUR_ORDER_D_ID = @PUR_ORDER_D_ID
                 AND PD.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID",
                                                  dicParam,
                                                  tran,
                                                  "MODIFIER",
                                                  "PUR_ORDER_D_ID",
                                                  "UPDATE_CONTROL_ID");

            // With no row updated the method throws ConcurrencyException, the same signal the
            // other writes use, so the caller's transaction can be rolled back.
            if (row <= 0) throw new ConcurrencyException();

            return row;
        }

        /// <summary>
        /// 入库核查初始化
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> InitFrmVehiclePutInStorage(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // Loads in-store order codes for the stock-in check screen into the returned
            // dictionary under DT_INSTORE_ORDER.
            IDictionary<string, object> dicInfo = new Dictionary<string, object>();

            SqlQueryParser sqlHelper = new SqlQueryParser();

            // One row per IN_STORE_CODE among enabled headers whose details have INSTOCK_TYPE '1',
            // '2' or '4'. The largest detail id in each group is returned under the alias
            // IN_STORE_ID.
            sqlHelper.Sql(@"SELECT SO.IN_STORE_CODE, MAX(SD.IN_STORE_D_ID) IN_STORE_ID
                                    FROM T_VE_BU_IN_STORE_ORDER SO
                                    INNER JOIN T_VE_BU_IN_STORE_ORDER_D SD
                                    ON SD.IN_STORE_ID = SO.IN_STORE_ID
                                    WHERE 1 = 1
                                    AND SO.IS_ENABLE = '1'
                                    AND SD.INSTOCK_TYPE IN ('1', '2', '4')");//采购入库

            // When DLR_ID is given, only that DLR's orders are listed. It is added before the NOT
            // EXISTS text because the GROUP BY in that text must follow the whole WHERE clause.
            sqlHelper.Sql("DLR_ID", "   AND SO.DLR_ID = @DLR_ID");
            // Leaves out details that already have an enabled check with FI_AUDIT_STATUE '1'. An
            // order code stays in the list while at least one of its details is unchecked. Sorting
            // by MAX(SO.CREATED_DATE) puts the most recently created order first.
            sqlHelper.Sql(" \r\n                                AND NOT EXISTS (select 1\r\n                                          from T_FI_BU_CAR_IN_CHECK CC\r\n                                         WHERE CC.IS_ENABLE = '1'\r\n                                           AND CC.INSTOCK_ORDER_D_ID = SD.IN_STORE_D_ID\r\n                                           AND CC.FI_AUDIT_STATUE = '1')\r\n                                 GROUP BY SO.IN_STORE_CODE\r\n                                ORDER BY MAX(SO.CREATED_DATE) DESC\r\n                        ");
            // dicParam is typed as object values, yet it is passed to Query as the parameter
            // source like the string dictionaries elsewhere.
            dicInfo["DT_INSTORE_ORDER"] = sqlHelper.Query(dicParam);

            return dicInfo;
        }



        /// <summary>
        /// Inserts one check row for a stock-in detail. CAR_IN_CHECK_ID is read from dicParam, so
        /// the caller must supply a new unique id. CREATOR and MODIFIER both take the MODIFIER
        /// value.
        /// </summary>
        public int CheckVehiclePutInStorageOK(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // FI_AUDIT_TIME comes from sysdate. Only the nine listed keys are bound; other
            // dicParam entries are ignored. The status is whatever FI_AUDIT_STATUE the caller
            // sends, and the screen queries treat only '1' as checked.
            int row = SqlQueryParser.Update(
    @"INSERT INTO T_FI_BU_CAR_IN_CHECK(
              CAR_IN_CHECK_ID   ,/*入库核对ID*/
              INSTOCK_ORDER_D_ID   ,/*入库明细ID*/
              CAR_ID   ,/*车籍ID  车辆ID*/
              VIN   ,/*VIN码*/
              SUPPLIER_CODE   ,/*供应商编码*/
              FI_AUDITOR   ,/*财务核对人*/
              FI_AUDIT_TIME   ,/*财务审核时间  财务核对时间*/
              FI_AUDIT_STATUE   ,/*财务核对状态  财务核对状态：0未核对，1已核对*/
              DLR_ID   ,/*专营店ID*/
              CREATOR   ,/*创建人*/
              MODIFIER   /*最后更新人员*/
              )
              VALUES
              (
              @CAR_IN_CHECK_ID,/*入库核对ID*/
              @INSTOCK_ORDER_D_ID,/*入库明细ID*/
              @CAR_ID,/*车籍ID  车辆ID*/
              @VIN,/*VIN码*/
              @SUPPLIER_CODE,/*供应商编码*/
              @FI_AUDITOR,/*财务核对人*/
              sysdate,/*财务审核时间  财务核对时间*/
              @FI_AUDIT_STATUE,/*财务核对状态  财务核对状态：0未核对，1已核对*/
              @DLR_ID,/*专营店ID*/
              @MODIFIER,/*创建人*/
              @MODIFIER /*最后更新人员*/
              )",
                                                  dicParam,
                                                  tran,
                                                  "CAR_IN_CHECK_ID",
                                                  "INSTOCK_ORDER_D_ID",
                                                  "CAR_ID",
                                                  "VIN",
                                                  "SUPPLIER_CODE",
                                                  "FI_AUDITOR",
                                                  "FI_AUDIT_STATUE",
                                                  "DLR_ID",
                                                  "MODIFIER");

            // An insert that affects no rows is reported with the same ConcurrencyException as the
            // updates, so callers handle every failed write the same way.
            if (row <= 0) throw new ConcurrencyException();

            return row;
        }

        /// <summary>
        /// Lists stock-in details still waiting for a finance check, with car, storage place,
        /// supplier and DLR details. The keys a later insert needs, such as IN_STORE_D_ID, CAR_ID,
        /// VIN and SUPPLIER_CODE, are in the result.
        /// </summary>
        public DataTable QueryPutInStorageData(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlHelper = new SqlQueryParser();

            // TOTAL is the detail's NO_TAX_COST plus the header's VAT, with nulls as 0, formatted
            // with the '999,999,990.00' mask. For example, 10000 and 1300 give 11,300.00 with a
            // leading space for the sign, so the column is text, not a number. SUP is joined on
            // SUPPLIER_ID = SD.SUPPLY_ID, not on code as in the invoice queries. The first NOT
            // EXISTS keeps a detail only when no other detail of type '1' to '4' for the same VIN
            // and DLR has a later IN_STOCK_DATE, so only the latest stock-in per car is listed.
            // The second drops details already checked with status '1'.
            sqlHelper.Sql(@"SELECT S.IN_STORE_ID, /*入库单ID*/
                               S.IN_STORE_CODE, /*入库单号  专营店编码+入库类型+日期+四位流水*/
                               TO_CHAR((NVL(SD.NO_TAX_COST, 0) + NVL(S.VAT, 0)), '999,999,990.00') TOTAL, /*合计金额*/
                               S.CAR_SOURCE, /*车辆来源*/
                               S.COST_TOTAL, /*成本价总额*/
                               S.IN_STORE_AMOUNT, /*入库总金额*/
                               S.VAT, /*增值税总额*/
                               S.WAREHOUSE_EMP_NAME, /*仓库人员名称*/
                               S.IN_STORE_QTY, /*入库数量*/
                               S.DLR_ID, /*专营店ID*/
                               S.LINK_ORDER_ID, /*关联单据ID  销售单号，需求单号*/
                               S.UPDATE_CONTROL_ID UPDATE_CONTROL_ID_S, /*并发控制字段*/
                               S.LINK_ORDER_TYPE, /*关联单据ID*/
                               SD.IN_STORE_D_ID, /*入库单明细ID*/
                               SD.VIN, /*VIN码*/
                               SD.INSTOCK_TYPE, /*入库类型*/
                               F_DB_GETLOOKVALUE('VE0052', SD.INSTOCK_TYPE, '') AS INSTOCK_TYPE_NAME, /*入库类型*/
                               SD.NO_TAX_COST, /*不含税成本价*/
                               SD.WITH_TAX_COST, /*含税成本价*/
                               SD.TAX_RATE, /*税率*/
                               SD.CAR_STOCK_PLACE_ID, /*整车储位ID*/
                               SD.CAR_STOCK_AREA_ID, /*整车储区ID*/
                               SD.CAR_STOCK_HOUSE_ID, /*整车仓库ID*/
                               SH.CAR_HOUSE_NAME,
                               SA.CAR_AREA_NAME,
                               SP.CAR_PLACE_NAME,
                               SD.CERT_PLACE, /*合格证存放地*/
                               SD.QUALITY_STATE, /*质量状态*/
                               SD.LIMIT_STATE, /*限制状态*/
                               SD.SUPPLY_ID, /*供应商ID*/
                               SD.IN_STOCK_DATE, /*入库日期*/
                               SD.CHECK_STATE, /*车辆验收状态*/
                               SD.CHECK_DESC, /*验收说明*/
                               SD.INSTOCK_PERSON_NAME, /*入库人名称*/
                               SD.INV_TAX, /*增值税*/
                               SD.REMARK, /*备注*/
                               SD.CAR_BRAND_CODE, /*品牌编码*/
                               SD.UPDATE_CONTROL_ID UPDATE_CONTROL_ID_SD, /*并发控制字段*/
                               CS.MOVE_STATE,
                               F_DB_GETLOOKVALUE('VE0212', CS.MOVE_STATE, '') MOVE_STATE_NAME,
                               C.CAR_COLOR_NAME,
                               C.CAR_INCOLOR_NAME,
                               C.ENGINE_NO,
                               C.CAR_KEY_NO,
                               C.QUALIFIED_CERT_NO,
                               C.CAR_ID,
                               CI.CAR_CONFIG_CODE,
                               CI.CAR_SERIES_CN,
                               CI.CAR_CONFIG_CN,
                               SUP.SUPPLIER_CODE,
                               DLR.DLR_SHORT_NAME,
                               CI.SMALL_CAR_TYPE_CODE
                          FROM T_VE_BU_IN_STORE_ORDER S
                          JOIN T_VE_BU_IN_STORE_ORDER_D SD ON S.IN_STORE_ID = SD.IN_STORE_ID
                          JOIN T_MDM_DLR_CAR_STORE CS ON CS.VIN = SD.VIN
                          JOIN T_MDM_DLR_CAR C ON C.VIN = SD.VIN
                          JOIN T_MDM_ORG_DLR DLR ON DLR.DLR_ID = SD.DLR_ID
                          LEFT JOIN V_VE_BASE_CARTYPECONFIG CI ON CI.CAR_CONFIG_ID =
                                                                  C.CAR_CONFIG_ID
                          LEFT JOIN (SELECT 'HOST' AS SUPPLIER_ID,
                                            'PV' SUPPLIER_NAME,
                                            'PV' SUPPLIER_CODE,
                                            '示例主机厂' SUPPLIER_DESC
                                       FROM DUAL
                                     UNION
                                     SELECT SU.SUPPLIER_ID,
                                            SU.SUPPLIER_NAME,
                                            SU.SUPPLIER_CODE,
                                            SU.SUPPLIER_DESC
                                       FROM T_MDM_ORG_SUPPLIER SU
                                      WHERE SU.IS_ENABLE = '1') SUP ON SUP.SUPPLIER_ID =
                                                                       SD.SUPPLY_ID
                          LEFT JOIN T_VE_DB_CAR_STOCK_HOUSE SH ON SH.CAR_STOCK_HOUSE_ID =
                                                                  SD.CAR_STOCK_HOUSE_ID
                          LEFT JOIN T_VE_DB_CAR_STOCK_AREA SA ON SA.CAR_STOCK_AREA_ID =
                                                                 SD.CAR_STOCK_AREA_ID
                          LEFT JOIN T_VE_DB_CAR_STOCK_PLACE SP ON SP.CAR_STOCK_PLACE_ID =
                                                                  SD.CAR_STOCK_PLACE_ID
                         WHERE 1 = 1
                           AND SD.INSTOCK_TYPE IN ('1', '2', '3', '4') /*采购入库、虚拟入库 VE0052*/
                           AND CS.MOVE_STATE = 'PM910'  /*验收入库*/
                           AND NOT EXISTS (SELECT 1
                                              FROM T_VE_BU_IN_STORE_ORDER_D T
                                             WHERE T.VIN = SD.VIN
                                               AND T.DLR_ID = SD.DLR_ID
                                               AND T.INSTOCK_TYPE IN ('1','2','3','4')
                                               AND T.IN_STOCK_DATE > SD.IN_STOCK_DATE)
                           AND NOT EXISTS (SELECT 1
                                  FROM T_FI_BU_CAR_IN_CHECK C
                                 WHERE C.INSTOCK_ORDER_D_ID = SD.IN_STORE_D_ID
                                   AND NVL(C.FI_AUDIT_STATUE, '0') = '1') /*未核对*/  ");
            // Each keyed fragment here is tied to one dicParam key.
            sqlHelper.Sql("DLR_ID", "   AND SD.DLR_ID = @DLR_ID");

            if (dicParam.ContainsKey("DLR_ID_LIST"))
            {
                sqlHelper.Sql(" AND SD.DLR_ID IN (" + dicParam["DLR_ID_LIST"].ToString() + ")");
            }
            // SafeGet reads VIN_LIST from dicParam. The condition is added only when that value is
            // not null or empty, so a blank list adds no VIN condition.
            if (!dicParam.SafeGet("VIN_LIST").IsNullOrEmpty())
            {
                // StringHelper.SplitQueryConditionUseLike builds the SQL text from the raw
                // VIN_LIST value and the column name sd.vin. That text is added as it is, with no
                // bound parameter.
                sqlHelper.Sql(StringHelper.SplitQueryConditionUseLike(dicParam["VIN_LIST"], "sd.vin"));
            }
            // A single VIN is an exact match and can be used together with VIN_LIST.
            sqlHelper.Sql("VIN", " AND SD.VIN=@VIN", DbDataType.NVarChar);
            sqlHelper.Sql("BEGIN_DATE", " AND SD.in_stock_date >= TO_DATE(@BEGIN_DATE, 'YYYY/MM/DD') ");
            sqlHelper.Sql("END_DATE", " AND SD.IN_STOCK_DATE < TO_DATE(@END_DATE,'YYYY/MM/DD')+1 ");
            sqlHelper.Sql("IN_STORE_CODE", " AND S.IN_STORE_CODE=@IN_STORE_CODE", DbDataType.NVarChar);
            sqlHelper.Sql("IN_STORE_D_ID", " AND SD.IN_STORE_D_ID=@IN_STORE_D_ID", DbDataType.NVarChar);
            // Sorted by header creation time, newest first, so details of the same in-store order
            // stay together.
            sqlHelper.Sql(" ORDER BY S.CREATED_DATE DESC");

            return sqlHelper.Query(dicParam);
        }

        /// <summary>
        /// Returns one row of totals for the pending stock-in list: TOTAL_COST, TOTAL_VAT, their
        /// sum TOTAL and row count C.
        /// </summary>
        public DataTable QueryPutInStorageDataTotal(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlHelper = new SqlQueryParser();

            // The NVL calls around each SUM make every total 0, not null, when no detail matches.
            // The inner SELECT and its filters copy QueryPutInStorageData, so both must be changed
            // together. VAT is the header value, so a header with two listed details adds its VAT
            // twice, once per detail, just as the list's TOTAL column adds it on each row.
            sqlHelper.Sql(@"SELECT NVL(SUM(T.NO_TAX_COST), 0) TOTAL_COST,
                               NVL(SUM(T.VAT), 0) TOTAL_VAT,
                               NVL(SUM(T.NO_TAX_COST), 0) + NVL(SUM(T.VAT), 0) TOTAL,
                               COUNT(T.IN_STORE_ID) C
                          FROM (SELECT S.IN_STORE_ID, /*入库单ID*/
                                       S.IN_STORE_CODE, /*入库单号  专营店编码+入库类型+日期+四位流水*/
                                       S.CAR_SOURCE, /*车辆来源*/
                                       S.COST_TOTAL, /*成本价总额*/
                                       S.IN_STORE_AMOUNT, /*入库总金额*/
                                       S.VAT, /*增值税总额*/
                                       S.WAREHOUSE_EMP_NAME, /*仓库人员名称*/
                                       S.IN_STORE_QTY, /*入库数量*/
                                       S.DLR_ID, /*专营店ID*/
                                       S.LINK_ORDER_ID, /*关联单据ID  销售单号，需求单号*/
                                       S.UPDATE_CONTROL_ID UPDATE_CONTROL_ID_S, /*并发控制字段*/
                                       S.LINK_ORDER_TYPE, /*关联单据ID*/
                                       SD.IN_STORE_D_ID, /*入库单明细ID*/
                                       SD.VIN, /*VIN码*/
                                       SD.INSTOCK_TYPE, /*入库类型*/
                                       SD.NO_TAX_COST, /*不含税成本价*/
                                       SD.WITH_TAX_COST, /*含税成本价*/
                                       SD.TAX_RATE, /*税率*/
                                       SD.CAR_STOCK_PLACE_ID, /*整车储位ID*/
                                       SD.CAR_STOCK_AREA_ID, /*整车储区ID*/
                                       SD.CAR_STOCK_HOUSE_ID, /*整车仓库ID*/
                                       SH.CAR_HOUSE_NAME,
                                       SA.CAR_AREA_NAME,
                                       SP.CAR_PLACE_NAME,
                                       SD.CERT_PLACE, /*合格证存放地*/
                                       SD.QUALITY_STATE, /*质量状态*/
                                       SD.LIMIT_STATE, /*限制状态*/
                                       SD.SUPPLY_ID, /*供应商ID*/
                                       SD.IN_STOCK_DATE, /*入库日期*/
                                       SD.CHECK_STATE, /*车辆验收状态*/
                                       SD.CHECK_DESC, /*验收说明*/
                                       SD.INSTOCK_PERSON_NAME, /*入库人名称*/
                                       SD.INV_TAX, /*增值税*/
                                       SD.REMARK, /*备注*/
                                       SD.CAR_BRAND_CODE, /*品牌编码*/
                                       SD.UPDATE_CONTROL_ID UPDATE_CONTROL_ID_SD, /*并发控制字段*/
                                       CS.MOVE_STATE,
                                       F_DB_GETLOOKVALUE('VE0212', CS.MOVE_STATE, '') MOVE_STATE_NAME,
                                       C.CAR_COLOR_NAME,
                                       C.CAR_INCOLOR_NAME,
                                       C.ENGINE_NO,
                                       C.CAR_KEY_NO,
                                       C.QUALIFIED_CERT_NO,
                                       C.CAR_ID,
                                       CI.CAR_CONFIG_CODE,
                                       CI.CAR_SERIES_CN,
                                       CI.CAR_CONFIG_CN,
                                       SUP.SUPPLIER_CODE,
                                       DLR.DLR_SHORT_NAME
                                  FROM T_VE_BU_IN_STORE_ORDER S
                                  JOIN T_VE_BU_IN_STORE_ORDER_D SD ON S.IN_STORE_ID = SD.IN_STORE_ID
                                  JOIN T_MDM_DLR_CAR_STORE CS ON CS.VIN = SD.VIN
                                  JOIN T_MDM_DLR_CAR C ON C.VIN = SD.VIN
                                  JOIN T_MDM_ORG_DLR DLR ON DLR.DLR_ID = SD.DLR_ID
                                  LEFT JOIN V_VE_BASE_CARTYPECONFIG CI ON CI.CAR_CONFIG_ID =
                                                                          C.CAR_CONFIG_ID
                                  LEFT JOIN (SELECT 'HOST' AS SUPPLIER_ID,
                                                   'PV' SUPPLIER_NAME,
                                                   'PV' SUPPLIER_CODE,
                                                   '示例主机厂' SUPPLIER_DESC
                                              FROM DUAL
                                            UNION
                                            SELECT SU.SUPPLIER_ID,
                                                   SU.SUPPLIER_NAME,
                                                   SU.SUPPLIER_CODE,
                                                   SU.SUPPLIER_DESC
                                              FROM T_MDM_ORG_SUPPLIER SU
                                             WHERE SU.IS_ENABLE = '1') SUP ON SUP.SUPPLIER_ID =
                                                                              SD.SUPPLY_ID
                                  LEFT JOIN T_VE_DB_CAR_STOCK_HOUSE SH ON SH.CAR_STOCK_HOUSE_ID =
                                                                          SD.CAR_STOCK_HOUSE_ID
                                  LEFT JOIN T_VE_DB_CAR_STOCK_AREA SA ON SA.CAR_STOCK_AREA_ID =
                                                                         SD.CAR_STOCK_AREA_ID
                                  LEFT JOIN T_VE_DB_CAR_STOCK_PLACE SP ON SP.CAR_STOCK_PLACE_ID =
                                                                          SD.CAR_STOCK_PLACE_ID
                                 WHERE 1 = 1
                                   AND SD.INSTOCK_TYPE IN ('1', '2', '3', '4') /*采购入库、虚拟入库 VE0052*/
                                   AND CS.MOVE_STATE = 'PM910' /*验收入库*/
                                    AND NOT EXISTS (SELECT 1
                                              FROM T_VE_BU_IN_STORE_ORDER_D T
                                             WHERE T.VIN = SD.VIN
                                               AND T.DLR_ID = SD.DLR_ID
                                               AND T.INSTOCK_TYPE IN ('1','2','3','4')
                                               AND T.IN_STOCK_DATE > SD.IN_STOCK_DATE)
                                   AND NOT EXISTS
                                 (SELECT 1
                                          FROM T_FI_BU_CAR_IN_CHECK C
                                         WHERE C.INSTOCK_ORDER_D_ID = SD.IN_STORE_D_ID
                                           AND NVL(C.FI_AUDIT_STATUE, '0') = '1') /*未核对*/ ");
            sqlHelper.Sql("DLR_ID", "   AND SD.DLR_ID = @DLR_ID");

            if (dicParam.ContainsKey("DLR_ID_LIST"))
            {
                sqlHelper.Sql(" AND SD.DLR_ID IN (" + dicParam["DLR_ID_LIST"].ToString() + ")");
            }
            if (!dicParam.SafeGet("VIN_LIST").IsNullOrEmpty())
            {
                sqlHelper.Sql(StringHelper.SplitQueryConditionUseLike(dicParam["VIN_LIST"], "sd.vin"));
            }
            sqlHelper.Sql("VIN", " AND SD.VIN=@VIN");
            sqlHelper.Sql("BEGIN_DATE", " AND SD.in_stock_date >= TO_DATE(@BEGIN_DATE, 'YYYY/MM/DD') ");
            sqlHelper.Sql("END_DATE", " AND SD.IN_STOCK_DATE < TO_DATE(@END_DATE,'YYYY/MM/DD')+1 ");
            sqlHelper.Sql("IN_STORE_CODE", " AND S.IN_STORE_CODE=@IN_STORE_CODE");
            sqlHelper.Sql("IN_STORE_D_ID", " AND SD.IN_STORE_D_ID=@IN_STORE_D_ID");
            // Closes the derived table T after every optional filter, so the aggregates cover only
            // the filtered rows.
            sqlHelper.Sql("            ) T");

            return sqlHelper.Query(dicParam);
        }
        /// <summary>
        /// 5.2.14、三包费用核算
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> InitFrm_3rdBusiness(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // Returns an empty dictionary; tran and dicParam are not used.
            IDictionary<string, object> dicInfo = new Dictionary<string, object>();

            return dicInfo;
        }

        /// <summary>   
        /// 5.2.14.1、三包费用核算
        /// </summary>        
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable Query3rdBusiness(IDictionary<string, string> dicParam)
        {
            // Lists sale-order agent records that have SALE_AGENT_STATE '3' and at least one
            // detail line. It returns the id and UPDATE_CONTROL_ID that Check3rdBusinessOK needs.
            SqlQueryParser sqlHelper = new SqlQueryParser();

            // The inner join to FEE drops agent records with no rows in
            // T_VE_BU_SALE_ORDER_AGENT_D. FEE sums AGENT_ITEM_BANC_FEE over all of an agent's
            // detail rows, with no IS_ENABLE filter. CHECK_STATE is trimmed before use, and DECODE
            // gives the checked label to every value except '0'.
            sqlHelper.Sql(@"SELECT O.SALE_ORDER_CODE,
       O.DLR_ID,
       OD.SUB_SALE_ORDER_CODE,
       OD.SALE_CONTRACT_CODE,
       OD.FIRST_GATHERING_DATE,
       O.SALE_ORDER_DATE,
       O.BUY_CUST_ID,
       CU.CUST_NAME,
       OD.VIN,
       A.CAR_LICENSE,
       A.SALE_ORDER_AGENT_ID,
       A.RECEIVED_AMOUNT,
A.AGENT_DUE_AMOUNT,
       A.SERVICE_FEE,
       trim(A.CHECK_STATE) CHECK_STATE,
       DECODE(trim(A.CHECK_STATE), '0', '未核对', '已核对') CHECK_STATE_NAME,
       A.CHECK_EMP_NAME,
       TO_CHAR(A.CHECK_DATE,'YYYY/MM/DD') CHECK_DATE,
       A.UPDATE_CONTROL_ID,
       DLR.DLR_SHORT_NAME,
       FEE.FEE,
       C.SMALL_CAR_TYPE_CODE
  FROM T_VE_BU_SALE_ORDER_AGENT A
  JOIN T_VE_BU_SALE_ORDER_D OD ON A.SALE_ORDER_D_ID = OD.SALE_ORDER_D_ID
  JOIN T_VE_BU_SALE_ORDER O ON O.SALE_ORDER_ID = OD.SALE_ORDER_ID
  JOIN T_MDM_ORG_DLR DLR ON DLR.DLR_ID = O.DLR_ID
  JOIN V_VE_BASE_CARTYPECONFIG C ON C.CAR_CONFIG_ID=OD.CAR_CONFIG_ID
  JOIN T_MDM_DLR_CUST_INFO CU ON CU.DLR_CUST_NO = O.BUY_CUST_ID
  JOIN (SELECT SALE_ORDER_AGENT_ID, SUM(AGENT_ITEM_BANC_FEE) FEE FROM T_VE_BU_SALE_ORDER_AGENT_D GROUP BY SALE_ORDER_AGENT_ID) FEE ON FEE.SALE_ORDER_AGENT_ID=A.SALE_ORDER_AGENT_ID
 WHERE 1 = 1
   AND A.IS_ENABLE = '1'
   AND A.SALE_AGENT_STATE='3'
   AND OD.IS_ENABLE = '1'
   AND O.IS_ENABLE = '1'
   AND DLR.IS_ENABLE = '1'
                        ");

            sqlHelper.Sql("SALE_CONTRACT_CODE", "   AND OD.SALE_CONTRACT_CODE = @SALE_CONTRACT_CODE", DbDataType.NVarChar);
            sqlHelper.Like("CUST_NAME", "   AND CU.CUST_NAME LIKE @CUST_NAME", PercentSignStyle.Both);
            sqlHelper.Sql("VIN", "   AND OD.VIN = @VIN", DbDataType.NVarChar);
            sqlHelper.Sql("CAR_LICENSE", "   AND A.CAR_LICENSE = @CAR_LICENSE", DbDataType.NVarChar);
            // Sale order dates use TO_TIMESTAMP bounds: from midnight of DATE_BEG up to, but not
            // including, midnight after DATE_END. Both days are fully covered.
            sqlHelper.Sql("DATE_BEG", "   AND o.sale_order_date >= TO_TIMESTAMP(@DATE_BEG, 'YYYY/MM/DD')", DbDataType.NVarChar);
            // This DLR filter is on A.DLR_ID, the agent row, while DLR_SHORT_NAME comes from the
            // sale order's DLR_ID.
            sqlHelper.Sql("DLR_ID", " AND A.DLR_ID=@DLR_ID");
            sqlHelper.Sql("DATE_END", "   AND o.sale_order_date < TO_TIMESTAMP(@DATE_END, 'YYYY/MM/DD') + 1", DbDataType.NVarChar);
            // The state filter trims the value and treats null as '0', so filtering on '0' also
            // returns agent rows with a null CHECK_STATE.
            sqlHelper.Sql("CHECK_STATE", "   AND NVL(trim(A.CHECK_STATE), '0') = @CHECK_STATE", DbDataType.NVarChar);
            sqlHelper.Sql(" ORDER BY A.CREATED_DATE DESC");

            return sqlHelper.Query(dicParam);
        }


        /// <summary>   
        ///  5.2.14.2、三包费用核算详细查询
        /// </summary>        
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable Query3rdBusinessDetail(IDictionary<string, string> dicParam)
        {
            // Returns the enabled item lines of one agent record: name, price and the fee that is
            // summed into FEE in Query3rdBusiness.
            SqlQueryParser sqlHelper = new SqlQueryParser();

            sqlHelper.Sql(@"SELECT AGENT_ITEM_NAME, AGENT_ITEM_PRICE, AGENT_ITEM_BANC_FEE
                        FROM T_VE_BU_SALE_ORDER_AGENT_D GD
                        WHERE 1=1
                        AND GD.IS_ENABLE='1'
                        ");

            // SALE_ORDER_AGENT_ID comes from the selected row of Query3rdBusiness.
            sqlHelper.Sql("SALE_ORDER_AGENT_ID", "AND GD.SALE_ORDER_AGENT_ID=@SALE_ORDER_AGENT_ID", DbDataType.NVarChar);
            return sqlHelper.Query(dicParam);
        }


        /// <summary>
        /// 5.3、3包费用核算
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int Check3rdBusinessOK(DbTransaction tran, IDictionary<string, string> dicParam)
        {

            // Sets the check state, checker name and modifier on one agent record, with CHECK_DATE
            // and LAST_UPDATED_DATE from SYSDATE. It matches only when UPDATE_CONTROL_ID equals
            // the token returned by Query3rdBusiness.
            int row = SqlQueryParser.Update(@"UPDATE T_VE_BU_SALE_ORDER_AGENT
                 SET CHECK_STATE       = @CHECK_STATE,
                     CHECK_DATE        = SYSDATE,
                     CHECK_EMP_NAME    = @CHECK_EMP_NAME,
                     MODIFIER          = @MODIFIER,
                     LAST_UPDATED_DATE = SYSDATE,
                     UPDATE_CONTROL_ID = SYS_GUID()
               WHERE SALE_ORDER_AGENT_ID = @SALE_ORDER_AGENT_ID
                 AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID",
                                                  dicParam,
                                                  tran,
                                                  "CHECK_STATE",
                                                  "CHECK_EMP_NAME",
                                                  "MODIFIER",
                                                  "SALE_ORDER_AGENT_ID",
                                                  "UPDATE_CONTROL_ID");

            // No row updated means the id or token no longer matches, so the caller's transaction
            // must be rolled back.
            if (row <= 0) throw new ConcurrencyException();

            return row;
        }


        /// <summary>
        /// 5.4、销售回款核对
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> InitFrmVerifyVehicleSale(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // Returns an empty dictionary; tran and dicParam are not used.
            IDictionary<string, object> dicInfo = new Dictionary<string, object>();

            return dicInfo;
        }

        ///<summary>   
        /// 5.4.1、销售回款核对
        /// </summary>        
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryVerifyVehicleSale(IDictionary<string, string> dicParam)
        {
            // Lists enabled receipt detail lines whose header has GATHERING_ITEM_CODE '0', '1' or
            // '3', with display names and points. It returns the GATHERING_ORDER_D_ID and
            // UPDATE_CONTROL_ID_GD that CheckVerifyVehicleSaleOK needs.
            SqlQueryParser sqlHelper = new SqlQueryParser();

            // GATHERING_EMP_NAME is resolved in order. If it equals an employee's EMP_CODE, that
            // employee's name is shown; else, if it equals an EMP_ID, that name is shown; else the
            // stored text is shown. ORDER_TYPE values other than '0' and '1' get a null name. A
            // null REMARK is replaced by bill code, customer name and item name joined with '-'.
            // Null point and card fields show as 0.
            sqlHelper.Sql(@"SELECT G.GATHERING_ITEM_CODE,
       f_db_getlookvalue('DB0010', g.gathering_item_code, '') GATHERING_ITEM_CODE_NAME,
       G.CUST_NAME,
       G.LINK_BILL_CODE, /*SUB_SALE_ORDER_CODE*/
       (CASE
         WHEN (SELECT OE.EMP_NAME
                 FROM T_MDM_ORG_EMPLOYEE OE
                WHERE OE.EMP_CODE = G.GATHERING_EMP_NAME) IS NOT NULL THEN
          (SELECT OE.EMP_NAME
             FROM T_MDM_ORG_EMPLOYEE OE
            WHERE OE.EMP_CODE = G.GATHERING_EMP_NAME)
         WHEN (SELECT OE.EMP_NAME
                 FROM T_MDM_ORG_EMPLOYEE OE
                WHERE OE.EMP_ID = G.GATHERING_EMP_NAME) IS NOT NULL THEN
          (SELECT OE.EMP_NAME
             FROM T_MDM_ORG_EMPLOYEE OE
            WHERE OE.EMP_ID = G.GATHERING_EMP_NAME)
         ELSE
          G.GATHERING_EMP_NAME
       END) GATHERING_EMP_NAME,
       G.GATERING_DATE,
       G.ORDER_TYPE,
       DECODE(G.ORDER_TYPE, '0','收款','1','退款') ORDER_TYPE_NAME,
       GD.PAY_TYPE,
       F_DB_GETLOOKVALUE('FI0001', GD.PAY_TYPE, '') PAY_TYPE_NAME,
       GD.FACT_RECEIVED_AMOUNT,
       G.PAYER,
       GD.CHECK_STATE,
       to_char(GD.CHECK_DATE,'YYYY/MM/DD') CHECK_DATE,
       GD.CHECK_EMP_NAME,
       nvl(GD.REMARK, g.link_bill_code||'-'||g.cust_name||'-'|| f_db_getlookvalue('DB0010', g.gathering_item_code, '')) REMARK,
       NVL(G.PV_POINT, 0) PV_POINT,
       NVL(G.DLR_POINT, 0) DLR_POINT,
       NVL(G.CARD_AMOUNT, 0) CARD_AMOUNT,
       DLR.DLR_SHORT_NAME,
       GD.UPDATE_CONTROL_ID UPDATE_CONTROL_ID_GD,
       GD.GATHERING_ORDER_D_ID
  FROM T_FI_BU_GATHERING_ORDER G
  JOIN T_FI_BU_GATHERING_ORDER_D GD ON GD.GATHERING_ORDER_ID =
                                       G.GATHERING_ORDER_ID
  JOIN T_MDM_ORG_DLR DLR ON DLR.DLR_ID = G.DLR_ID
 WHERE G.IS_ENABLE = '1'
   AND GD.IS_ENABLE = '1'
   AND DLR.IS_ENABLE = '1'
   AND G.GATHERING_ITEM_CODE IN ('0', '1', '3') /*销售收款*/
                        ");
            // The employee filter compares the raw stored column, not the resolved name, so the
            // caller must pass the stored code, id or text.
            sqlHelper.Sql("SUB_SALE_ORDER_CODE", "   AND G.LINK_BILL_CODE = @SUB_SALE_ORDER_CODE", DbDataType.NVarChar);
            sqlHelper.Sql("GATHERING_EMP_NAME", "   AND G.GATHERING_EMP_NAME = @GATHERING_EMP_NAME", DbDataType.NVarChar);
            sqlHelper.Sql("PAY_TYPE", "   AND GD.PAY_TYPE = @PAY_TYPE", DbDataType.NVarChar);
            sqlHelper.Like("CUST_NAME", "   AND G.CUST_NAME LIKE @CUST_NAME", PercentSignStyle.Both);
            sqlHelper.Sql("ORDER_TYPE", "   AND G.ORDER_TYPE = @ORDER_TYPE", DbDataType.NVarChar);
            sqlHelper.Sql("CHECK_STATE", "   AND GD.CHECK_STATE = @CHECK_STATE", DbDataType.NVarChar);

            if (dicParam.ContainsKey("DLR_ID_LIST"))
            {
                sqlHelper.Sql("   AND G.DLR_ID IN (" + dicParam["DLR_ID_LIST"] + ")");
            }
            sqlHelper.Sql("GATHERING_DATE_BEG", "   AND G.Gatering_Date >= TO_DATE(@GATHERING_DATE_BEG, 'YYYY/MM/DD')");
            sqlHelper.Sql("GATHERING_DATE_END", "   AND G.Gatering_Date < TO_DATE(@GATHERING_DATE_END, 'YYYY/MM/DD') + 1");
            // When IS_SCORE is given, only '1' keeps rows, and only those with positive PV_POINT,
            // DLR_POINT or CARD_AMOUNT. Any other value makes the condition false, so no rows are
            // returned.
            sqlHelper.Sql("IS_SCORE", " AND ('1'=@IS_SCORE AND (G.PV_POINT>0 OR G.DLR_POINT>0 OR G.CARD_AMOUNT>0))");

            sqlHelper.Sql(" ORDER BY G.CREATED_DATE DESC");

            return sqlHelper.Query(dicParam);
        }


        /// <summary>
        /// Returns FACT_RECEIVED_AMOUNT sums per CHECK_STATE for the receipt list's filters. There
        /// is no DLR join, so DLR.IS_ENABLE is not applied here.
        /// </summary>
        public DataTable QueryVerifyVehicleSaleTotal(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlHelper = new SqlQueryParser();

            // The inner SELECT stays open so the same filters as QueryVerifyVehicleSale can be
            // added inside it. The outer query groups its rows by check state.
            sqlHelper.Sql(@"SELECT SUM(GD.FACT_RECEIVED_AMOUNT) AMOUNT,
                               NVL(GD.CHECK_STATE, '0') CHECK_STATE
                          FROM (SELECT GD.FACT_RECEIVED_AMOUNT, GD.CHECK_STATE
                                  FROM T_FI_BU_GATHERING_ORDER G
                                  JOIN T_FI_BU_GATHERING_ORDER_D GD ON G.GATHERING_ORDER_ID = GD.GATHERING_ORDER_ID
                                 WHERE G.IS_ENABLE = '1'
                                   AND GD.IS_ENABLE = '1'
                                   AND G.GATHERING_ITEM_CODE IN ('0', '1', '3') /*销售收款*/");
            sqlHelper.Sql("SUB_SALE_ORDER_CODE", "   AND G.LINK_BILL_CODE = @SUB_SALE_ORDER_CODE", DbDataType.NVarChar);
            sqlHelper.Sql("GATHERING_EMP_NAME", "   AND G.GATHERING_EMP_NAME = @GATHERING_EMP_NAME", DbDataType.NVarChar);
            sqlHelper.Sql("PAY_TYPE", "   AND GD.PAY_TYPE = @PAY_TYPE", DbDataType.NVarChar);
            sqlHelper.Like("CUST_NAME", "   AND G.CUST_NAME LIKE @CUST_NAME", PercentSignStyle.Both);
            sqlHelper.Sql("ORDER_TYPE", "   AND G.ORDER_TYPE = @ORDER_TYPE", DbDataType.NVarChar);
            sqlHelper.Sql("CHECK_STATE", "   AND GD.CHECK_STATE = @CHECK_STATE", DbDataType.NVarChar);

            if (dicParam.ContainsKey("DLR_ID_LIST"))
            {
                sqlHelper.Sql("   AND G.DLR_ID IN (" + dicParam["DLR_ID_LIST"] + ")");
            }
            sqlHelper.Sql("GATHERING_DATE_BEG", "   AND G.Gatering_Date >= TO_DATE(@GATHERING_DATE_BEG, 'YYYY/MM/DD')");
            sqlHelper.Sql("GATHERING_DATE_END", "   AND G.Gatering_Date < TO_DATE(@GATHERING_DATE_END, 'YYYY/MM/DD') + 1");
            sqlHelper.Sql("IS_SCORE", " AND ('1'=@IS_SCORE AND (G.PV_POINT>0 OR G.DLR_POINT>0 OR G.CARD_AMOUNT>0))");
            // Closes the derived table GD and groups by its raw CHECK_STATE. The result has one
            // row for each distinct state, and no rows when nothing matches.
            sqlHelper.Sql(" ) GD GROUP BY GD.CHECK_STATE ");
            return sqlHelper.Query(dicParam);
        }
        /// <summary>
        /// 5.4.2、销售回款核对
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int CheckVerifyVehicleSaleOK(DbTransaction tran, IDictionary<string, string> dicParam)
        {

            // Sets the check state, checker name and modifier on one receipt detail line.
            // CHECK_DATE comes from SYSDATE and LAST_UPDATED_DATE from SYSTIMESTAMP. The
            // UPDATE_CONTROL_ID key must hold the value the list returned as UPDATE_CONTROL_ID_GD.
            int row = SqlQueryParser.Update(@"UPDATE T_FI_BU_GATHERING_ORDER_D
                 SET CHECK_STATE       = @CHECK_STATE,
                     CHECK_DATE        = SYSDATE,
                     CHECK_EMP_NAME    = @CHECK_EMP_NAME,
                     MODIFIER          = @MODIFIER,
                     LAST_UPDATED_DATE = SYSTIMESTAMP,
                     UPDATE_CONTROL_ID = SYS_GUID()
               WHERE GATHERING_ORDER_D_ID = @GATHERING_ORDER_D_ID
                 AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID",
                                                  dicParam,
                                                  tran,
                                                  "CHECK_STATE",
                                                  "CHECK_EMP_NAME",
                                                  "MODIFIER",
                                                  "GATHERING_ORDER_D_ID",
                                                  "UPDATE_CONTROL_ID");

            // With no row updated the method throws ConcurrencyException, so a stale or wrong id
            // fails the transaction.
            if (row <= 0) throw new ConcurrencyException();

            return row;
        }

    }

}
