/*
 * Builds Oracle report queries over collect invoice bills, the vehicle invoice applications
 * grouped under them, their per-model lines and their discount orders, and looks up the name and
 * tax number of the company behind a brand. Every public method creates its own SqlQueryParser,
 * gives it a base SELECT, adds filter fragments picked from the caller's string dictionary, and
 * returns the DataTable from Query(dicData). QueryCollectBalance hands the whole request to
 * QueryCollectBalance_NEW when NEW_INV is non-empty. Detail and export methods filter by
 * COLLECT_INVOICE_M_ID, and discount methods by COLLECT_BILL_NO. The class has no fields, so calls
 * share no state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    public class DCollectBalanceQuery
    {
        /// <summary>
        /// 汇总开票单汇总查询(与结算发票代开申请合并，EXT1为新发票查询)
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryCollectBalance(IDictionary<string, string> dicData)
        {
            // Checked first so that the new-invoice query replaces the whole collect-bill query;
            // none of the date or dealer handling below runs for it.
            if (dicData.ContainsKey("NEW_INV") && dicData["NEW_INV"].ToString() != "")
                return QueryCollectBalance_NEW(dicData);
            // The earliest possible date is the lower bound of the aggregate subqueries when the
            // caller gives no INVOICE_DATE_MIN, so in effect there is no lower limit.
            string invoice_date_min = "0001-01-01";
            // With no INVOICE_DATE_MAX, the aggregate subqueries stop at today's date in the
            // server's local time.
            string invoice_date_max = System.DateTime.Now.ToString("yyyy-MM-dd");
            if (dicData.ContainsKey("INVOICE_DATE_MIN") && !string.IsNullOrEmpty(dicData["INVOICE_DATE_MIN"]))
            {
                // The value is pasted straight into a quoted SQL literal, so each single quote is
                // doubled to keep it inside the literal.
                invoice_date_min = dicData["INVOICE_DATE_MIN"].Replace("'", "''");
            }
            if (dicData.ContainsKey("INVOICE_DATE_MAX") && !string.IsNullOrEmpty(dicData["INVOICE_DATE_MAX"]))
            {
                invoice_date_max = dicData["INVOICE_DATE_MAX"].Replace("'", "''");
            }
            // An empty string here leaves the {2} slot of both subqueries blank, so the aggregates
            // then cover every dealer in the date window.
            string APPLY_DLR_ID = "";
            if (dicData.ContainsKey("APPLY_DLR_ID") && !string.IsNullOrEmpty(dicData["APPLY_DLR_ID"]))
            {
                // This fragment refers to alias A, which the two subqueries also use for
                // T_VE_BU_INV_COLLECT_M, so it fits their inner WHERE clauses unchanged.
                APPLY_DLR_ID = StringHelper.GetQueryConditionUseOr(dicData["APPLY_DLR_ID"], "A.APPLY_DLR_ID", 600);
            }
            // Sums detail quantities per collect bill, but only for enabled bills inside the date
            // window and dealer filter. The upper bound is "< max date + 1", so the whole last day
            // counts, including times after midnight.
            string wlhQuery = string.Format(@"SELECT SUM(CD.QTY) QTY, CD.COLLECT_INVOICE_M_ID
               FROM T_VE_BU_INV_COLLECT_D CD
              WHERE EXISTS
              (SELECT A.COLLECT_INVOICE_M_ID
                       FROM T_VE_BU_INV_COLLECT_M A
                      WHERE A.IS_ENABLE = '1'
                        AND CD.COLLECT_INVOICE_M_ID = A.COLLECT_INVOICE_M_ID
                        AND A.INVOICE_DATE >=
                            TO_DATE('{0}', 'YYYY-MM-DD')
                        AND A.INVOICE_DATE <
                            TO_DATE('{1}', 'YYYY-MM-DD') + 1
                        {2})
              GROUP BY CD.COLLECT_INVOICE_M_ID", invoice_date_min, invoice_date_max, APPLY_DLR_ID);
            // Counts the invoice applications that point at each collect bill, with the same date
            // and dealer limits as the quantity subquery. This lets the main query join a ready
            // count rather than run a count for each row.
            string wlhQuery2 = string.Format(@"SELECT COUNT(1) INV_NUM,
                    AM.COLLECT_INVOICE_ID AS COLLECT_INVOICE_M_ID
               FROM T_VE_BU_INV_APPLY_M AM
              WHERE EXISTS
              (SELECT A.COLLECT_INVOICE_M_ID
                       FROM T_VE_BU_INV_COLLECT_M A
                      WHERE A.IS_ENABLE = '1'
                        AND AM.COLLECT_INVOICE_ID = A.COLLECT_INVOICE_M_ID
                        AND A.INVOICE_DATE >=
                            TO_DATE('{0}', 'YYYY-MM-DD')
                        AND A.INVOICE_DATE <
                            TO_DATE('{1}', 'YYYY-MM-DD') + 1
                        {2})
              GROUP BY AM.COLLECT_INVOICE_ID", invoice_date_min, invoice_date_max, APPLY_DLR_ID);

            // The main query joins the two aggregates as DD and AA. Both are LEFT JOINs, so a bill
            // with no detail lines or no applications still appears, with a null QTY or INV_NUM.
            SqlQueryParser sqlParser = new SqlQueryParser();
            // APPLY_DLR_SHORT_NAME and APPLY_DLR_FULL_NAME come from the customer table when
            // CUST_TYPE is '2', and from the dealer table otherwise. TAX_MONEY takes the imported
            // invoice's GROUP_TAX when one exists and falls back to the bill's own TAX_MONEY.
            // FS_STATUS counts a null as 0.
            sqlParser.Sql(string.Format(@"SELECT ROWNUM                 AS ROWNO, /*行号*/
       A.CAR_BRAND_CODE       AS CAR_BRAND_CODE,
       BRA.CAR_BRAND_CN       AS CAR_BRAND_CN,
       A.APPLY_DLR_ID         AS APPLY_DLR_ID,
       A.ASTATUS              AS ASTATUS /*汇总开票单状态 25,待发送SAP  35,已发送到SAP  40,SAP已返回凭证*/,
       A.INV_AMOUNT           AS INV_AMOUNT /*总金额*/,
       A.RET_AMOUNT           AS RET_AMOUNT /*折扣返利金额*/,
       A.TOTAL_MONEY_ALL,
       A.COLLECT_SPAN_BEGIN   AS COLLECT_SPAN_BEGIN /*汇总时段开始日期*/,
       A.COLLECT_SPAN_END     AS COLLECT_SPAN_END /*汇总时段结束日期*/,
       A.INVOICETYPE          AS INVOICETYPE /*发票类型 ADD：增值税,RED：红票*/,
       A.UPDATE_CONTROL_ID    AS UPDATE_CONTROL_ID /*并发控制字段*/,
      
       A.APPLICANT_TAX        AS APPLICANT_TAX /*申请单位税号*/,
       A.COLLECT_INVOICE_M_ID AS COLLECT_INVOICE_M_ID /*汇总开票单ID*/,
       A.COLLECT_BILL_NO      AS COLLECT_BILL_NO /*汇总开票单编号*/,
       A.INVOICE_NO           AS INVOICE_NO /*发票号码*/,
       A.FS_STATUS            AS FS_STATUS /*华南示例专营店汇总状态 0未汇总,1是已汇总*/,
       A.SOURCE_COLLECT_ID    AS SOURCE_COLLECT_ID /*源汇总开票单ID 针对向华南示例汇总开票*/,
       A.PV_FULL_NAME         AS PV_FULL_NAME,
       A.PV_TAXNO             AS PV_TAX,
       A.APPLICANT_TAX        AS APPLICANT_TAX,
       A.PASSWORD_AREA        AS PASSWORD_AREA,
       A.PV_COMP_CODE         AS PV_COMP_CODE,
       A.REMARK               AS REMARK,
       C.CREDENCENO           AS CREDENCENO /*会计凭证号*/,
       D.DLR_CODE             AS DLR_CODE, /*专营店编码*/
       D.DLR_SHORT_NAME       AS DLR_SHORT_NAME,
       E.DLR_ACCOUNT_NAME     AS DLR_ACCOUNT_NAME,
       DECODE(A.CUST_TYPE,
              '2',
              (SELECT CI.CUST_NAME
                 FROM T_MDM_DLR_CUST_INFO CI
                WHERE CI.DLR_CUST_NO = A.APPLY_DLR_ID),
              (SELECT E.DLR_SHORT_NAME
                 FROM T_MDM_ORG_DLR E
                WHERE E.DLR_ID = A.APPLY_DLR_ID)) APPLY_DLR_SHORT_NAME,
       DECODE(A.CUST_TYPE,
              '2',
              (SELECT CI.CUST_NAME
                 FROM T_MDM_DLR_CUST_INFO CI
                WHERE CI.DLR_CUST_NO = A.APPLY_DLR_ID),
              (SELECT E.DLR_FULL_NAME
                 FROM T_MDM_ORG_DLR E
                WHERE E.DLR_ID = A.APPLY_DLR_ID)) APPLY_DLR_FULL_NAME,
       DECODE(A.INVOICETYPE,
              'add',
              '增值税',
              'red',
              '红票',
              '4',
              '折扣开票') INVOICETYPE_NAME,
       NVL((SELECT MAX(I.GROUP_TAX)
             FROM T_VE_DB_INVOICE_IMPORT I
            WHERE I.COLLECT_BILL_NO = A.COLLECT_BILL_NO AND ROWNUM = 1),
           A.TAX_MONEY) AS TAX_MONEY,/*税额*/
       DECODE(NVL(A.FS_STATUS, 0), 0, '未汇总', 1, '已汇总') AS FS_STATUS_NAME,
       (SELECT I.INV_CODE
          FROM T_VE_DB_INVOICE_IMPORT I
         WHERE I.INVOICE_NO = A.INVOICE_NO
           AND I.INVOICE_DATE = A.INVOICE_DATE
           AND I.IS_ENABLE = '1'
           AND ROWNUM = 1) AS INV_CODE,
       
       NVL(D.DLR_FULL_NAME, D.DLR_SHORT_NAME) AS DLR_FULL_NAME,
       TO_CHAR(A.COLLECT_INVOICE_DATE, 'YYYY-MM-DD') AS COLLECT_INVOICE_DATE /*汇总时间*/,
       TO_CHAR(A.INVOICE_DATE, 'YYYY-MM-DD') AS INVOICE_DATE /*发票号码登记时间*/,
       F_DB_GETLOOKVALUE('VE0146', A.ASTATUS, '') AS ASTATUS_NAME,
       (TO_CHAR(A.COLLECT_SPAN_BEGIN, 'YYYY-MM-DD') || ' 至 ' ||
       TO_CHAR(A.COLLECT_SPAN_END, 'YYYY-MM-DD')) AS COLLECT_SPAN,
       DD.QTY,
       AA.INV_NUM
/*(SELECT SUM(B.QTY)
 FROM T_VE_BU_INV_COLLECT_D B
WHERE A.COLLECT_INVOICE_M_ID = B.COLLECT_INVOICE_M_ID
  AND B.DISCOUNT_ITEM_FLAG = '0') QTY, /*按车型汇总数量*/
/*(SELECT COUNT(1)
 FROM T_VE_BU_INV_APPLY_M M
WHERE M.COLLECT_INVOICE_ID = A.COLLECT_INVOICE_M_ID) INV_NUM*/
  FROM T_VE_BU_INV_COLLECT_M A
  LEFT JOIN T_VE_FI_SAPCREDENCE C
    ON A.COLLECT_BILL_NO = C.COLLECTNO
   AND C.IS_ENABLE = '1'
  JOIN T_MDM_ORG_DLR D
    ON D.DLR_ID = A.DLR_ID
  JOIN T_MDM_CAR_BRAND BRA
    ON BRA.CAR_BRAND_CODE = A.CAR_BRAND_CODE
   AND BRA.IS_ENABLE = '1'
  LEFT JOIN T_VE_DB_DLR_ACCOUNT E
    ON E.DLR_ACCOUNT_CODE = A.DLR_ACCOUNT_CODE
   AND E.MODEL_NAME = 'VE'
   AND E.IS_ENABLE = '1'
                         LEFT JOIN ({0}) DD  ON DD.COLLECT_INVOICE_M_ID = A.COLLECT_INVOICE_M_ID
                         LEFT JOIN ({1}) AA  ON AA.COLLECT_INVOICE_M_ID = A.COLLECT_INVOICE_M_ID
                         WHERE A.IS_ENABLE = '1' AND A.MODEL_NAME ='VE' 
                        ", wlhQuery, wlhQuery2));
            // Outer-query filters start here. Each one is appended after the fixed WHERE
            // A.IS_ENABLE/A.MODEL_NAME clause, so every fragment has to begin with AND.
            if (dicData.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID"], "A.DLR_ID", 600));
            }
            if (dicData.ContainsKey("APPLY_DLR_ID") && !string.IsNullOrEmpty(dicData["APPLY_DLR_ID"]))
            {
                // The dealer filter already limits the two subqueries, and here it is applied
                // again to the bills themselves.
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicData["APPLY_DLR_ID"], "A.APPLY_DLR_ID", 600));
            }
            if (dicData.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
            {
                // Quotes are removed and commas become "','", so an input of A,B turns into IN
                // ('A','B').
                sqlParser.Sql(string.Format(" AND A.CAR_BRAND_CODE IN ('{0}')", dicData["CAR_BRAND_CODE"].Replace("'", "").Replace(",", "','")));
            }
            if (dicData.ContainsKey("DLR_ACCOUNT_CODE") && !string.IsNullOrEmpty(dicData["DLR_ACCOUNT_CODE"]))
            {
                // Handled the same way as the brand codes: quotes removed and each comma split
                // into a separate quoted item.
                sqlParser.Sql(string.Format(" AND A.DLR_ACCOUNT_CODE IN ('{0}') ", dicData["DLR_ACCOUNT_CODE"].Replace("'", "").Replace(",", "','")));
            }

            // Each Condition pairs a dictionary key with a fragment whose @placeholder has the
            // same name, and the value is taken from dicData when Query runs.
            sqlParser.Condition("INVOICETYPE", " AND A.INVOICETYPE = @INVOICETYPE");
            sqlParser.Condition("COLLECT_INVOICE_DATE_MIN", "AND COLLECT_INVOICE_DATE >= TO_DATE(@COLLECT_INVOICE_DATE_MIN,'YYYY-MM-DD')");
            // Uses "< max + 1" so that bills collected at any time on the last day are still
            // included.
            sqlParser.Condition("COLLECT_INVOICE_DATE_MAX", "AND COLLECT_INVOICE_DATE < TO_DATE(@COLLECT_INVOICE_DATE_MAX,'YYYY-MM-DD')+1");
            sqlParser.Condition("INVOICE_DATE", " AND A.INVOICE_DATE = TO_DATE(@INVOICE_DATE, 'YYYY-MM-DD')");
            // The outer date filters come from the same keys as the subquery window, so the bills
            // listed and the bills aggregated share the same range.
            sqlParser.Condition("INVOICE_DATE_MIN", " AND A.INVOICE_DATE >= TO_DATE(@INVOICE_DATE_MIN, 'YYYY-MM-DD')");
            sqlParser.Condition("INVOICE_DATE_MAX", " AND A.INVOICE_DATE < TO_DATE(@INVOICE_DATE_MAX, 'YYYY-MM-DD')+1");
            // The bill is kept if at least one of its invoice applications was created on or after
            // the given day.
            sqlParser.Condition("INV_CREATED_DATE_MIN", @" AND EXISTS
                                 (SELECT * FROM T_VE_BU_INV_APPLY_M M
                                         WHERE M.COLLECT_INVOICE_ID = A.COLLECT_INVOICE_M_ID
                                           AND M.CREATED_DATE >= TO_DATE(@INV_CREATED_DATE_MIN, 'YYYY-MM-DD'))");
            // On its own fragment, so a min and a max may each be matched by a different
            // application of the same bill.
            sqlParser.Condition("INV_CREATED_DATE_MAX", @" AND EXISTS
                                 (SELECT * FROM T_VE_BU_INV_APPLY_M M
                                         WHERE M.COLLECT_INVOICE_ID = A.COLLECT_INVOICE_M_ID
                                           AND M.CREATED_DATE < TO_DATE(@INV_CREATED_DATE_MAX, 'YYYY-MM-DD')+1)");
            if (dicData.ContainsKey("COLLECT_BILL_NO") && !string.IsNullOrEmpty(dicData["COLLECT_BILL_NO"]))
            {
                // The third argument is true only when a comma, either half-width or full-width,
                // appears after the first character. A value that starts with a comma and has no
                // other gives false.
                sqlParser.Sql(StringHelper.SplitJointWhereStr(" A.COLLECT_BILL_NO ", dicData["COLLECT_BILL_NO"], dicData["COLLECT_BILL_NO"].IndexOfAny(new char[] { ',', '，' }) > 0));
            }
            if (dicData.ContainsKey("INVOICE_NO") && !string.IsNullOrEmpty(dicData["INVOICE_NO"]))
            {
                sqlParser.Sql(StringHelper.SplitJointWhereStr(" A.INVOICE_NO ", dicData["INVOICE_NO"], dicData["INVOICE_NO"].IndexOfAny(new char[] { ',', '，' }) > 0));
            }
            // The VIN filter is built from two appended pieces. The first opens an EXISTS over
            // application details joined to their headers, and the second adds the VIN clause and
            // closes the bracket, so the two have to stay together and in this order.
            if (dicData.ContainsKey("VIN") && !string.IsNullOrEmpty(dicData["VIN"]))
            {
                sqlParser.Sql(@" AND EXISTS (SELECT IAD.VIN
                              FROM T_VE_BU_INV_APPLY_D IAD, T_VE_BU_INV_APPLY_M ICM
                             WHERE IAD.INV_APPLY_M_ID = ICM.INV_APPLY_M_ID
                               AND ICM.COLLECT_INVOICE_ID = A.COLLECT_INVOICE_M_ID");
                // The closing ")" finishes the EXISTS opened by the previous call.
                sqlParser.Sql(StringHelper.SplitJointWhereStr("IAD.VIN", dicData["VIN"], 17) + ")");
            }
            // The same dictionary supplies values for every Condition placeholder registered
            // above.
            DataTable dt = sqlParser.Query(dicData);
            return dt;
        }

        /// <summary>
        /// 新版发票查询
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryCollectBalance_NEW(IDictionary<string, string> dicData)
        {
            // Reads imported invoices that no collect bill has claimed yet (COLLECT_BILL_NO IS
            // NULL). Each one is tied to dealer sale info by matching the invoice's dealer full
            // name to INV_NAME, so an invoice only appears if that name matches exactly.
            SqlQueryParser sqlParser = new SqlQueryParser();
            sqlParser.Sql(@"SELECT IM.DLR_FULL_NAME,/*DLR全称*/
IM.APPLICANT_TAX,/*DLR纳税人识别号*/
IM.INVOICE_NO,/*发票号码*/
IM.INVOICE_DATE,/*开票日期*/
IM.GROUP_NOTAX_MONEY,/*金额(元)*/
IM.GROUP_TAX,/*税额(元)*/
IM.PASSWORD_AREA,/*密码区*/
IM.INV_CODE,/*发票代码*/
IM.PV_FULL_NAME,/*PV全称*/
IM.PV_TAXNO,/*PV纳税人识别号*/
IM.INV_REMARK/*备注*/
FROM VE.T_VE_DB_INVOICE_IMPORT IM,VE.T_VE_DB_DLR_SALEINFO S
WHERE IM.COLLECT_BILL_NO IS NULL AND IM.DLR_FULL_NAME=S.INV_NAME");
            // Each Condition is added only when its value is non-empty, so an empty date or dealer
            // leaves that filter out.
            if (dicData.ContainsKey("INVOICE_DATE_MIN") && !string.IsNullOrEmpty(dicData["INVOICE_DATE_MIN"]))
            {
                sqlParser.Condition("INVOICE_DATE_MIN", " AND IM.INVOICE_DATE >= TO_DATE( @INVOICE_DATE_MIN, 'YYYY-MM-DD')");
            }
            if (dicData.ContainsKey("INVOICE_DATE_MAX") && !string.IsNullOrEmpty(dicData["INVOICE_DATE_MAX"]))
            {
                sqlParser.Condition("INVOICE_DATE_MAX", " AND IM.INVOICE_DATE < TO_DATE(@INVOICE_DATE_MAX, 'YYYY-MM-DD') + 1");
            }
            if (dicData.ContainsKey("APPLY_DLR_ID") && !string.IsNullOrEmpty(dicData["APPLY_DLR_ID"]))
            {
                // Here APPLY_DLR_ID is compared with one value through a parameter, whereas the
                // old query accepted a list of ids.
                sqlParser.Condition("APPLY_DLR_ID", " AND S.DLR_ID = @APPLY_DLR_ID");
            }
            if (dicData.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
            {
                // Brand is not stored on the import row, so the filter looks for a collect bill
                // with the same invoice number whose brand is in the list. Commas split the list
                // just as in QueryCollectBalance.
                sqlParser.Sql(string.Format(@" and exists(select * from VE.T_VE_BU_INV_COLLECT_M CM 
                where CM.Invoice_No=IM.Invoice_No and CM.Car_Brand_Code in ('{0}'))", dicData["CAR_BRAND_CODE"].Replace("'", "").Replace(",", "','")));
            }
            DataTable dt = sqlParser.Query(dicData);
            return dt;
        }

        /// <summary>
        /// Returns one row per vehicle line of the applications attached to a collect bill. QTY is
        /// fixed at 1 and the unit is vehicles.
        /// </summary>
        public DataTable QueryCollectBalanceDetail(IDictionary<string, string> dicData)
        {
            SqlQueryParser sqlParser = new SqlQueryParser();
            // TOTAL_MONEY_NOTAX divides the price by 1 plus the bill's tax rate, using 0.17 when
            // the rate is null, and then truncates to 2 decimals rather than rounding. For
            // example, 100 / 1.17 = 85.4700... gives 85.47, and 11700 gives 10000.00. The LEFT
            // JOINs keep an application even when its vehicle or config is missing, with those
            // columns left null.
            sqlParser.Sql(@"SELECT ROWNUM AS ROWNO, /*行号*/
       A.INVOICE_APPLY_NO, /*发票申请单号*/
       B.INVOICE_AMOUNT /*单价（车价）*/,
       D.CAR_SERIES_ID as CAR_SERIES_ID /*车系*/,
       1 as QTY /*按车型汇总数量*/,
       '辆' as UNIT /*单位*/,
       B.INVOICE_AMOUNT as TOTAL_MONEY_ALL /*总金额（含税，折扣金额）*/,
       TRUNC(B.INVOICE_AMOUNT /
             (1 +
             (SELECT NVL(m.TAX_RATE, 0.17)
                 FROM T_VE_BU_INV_COLLECT_M M
                WHERE M.COLLECT_INVOICE_M_ID = A.Collect_Invoice_Id)),
             2) as TOTAL_MONEY_NOTAX /*金额（不含税）*/,
       B.VIN AS VIN /*VIN码*/,
       C.CAR_SERIES_CODE AS CAR_SERIES_CODE /*车系编码*/,
       D.CAR_CONFIG_CODE AS CAR_CONFIG_CODE, /*18位码*/
       C.CAR_TYPE_CODE AS CAR_TYPE_CODE /*车型编码*/,
       C.BASE_SERIES_CODE AS BASE_SERIES_CODE /*基准车系编码*/,
       C.CAR_COLOR_NAME AS CAR_COLOR_NAME /*车身颜色名称*/,
       C.ENGINE_NO AS ENGINE_NO /*发动机号*/,
       C.QUALIFIED_CERT_NO AS QUALIFIED_CERT_NO /*合格证号*/,
       B.INVOICE_AMOUNT AS CAR_PRICE /*新车价格(2015-08-05)*/,
       B.INVOICE_NO AS INVOICE_NO /*发票号*/,
       D.SMALL_CAR_TYPE_CODE as SMALL_CAR_TYPE_CODE,
       D.SMALL_CAR_TYPE_CN as SMALL_CAR_TYPE_CN,
       D.BASE_CAR_SERIES_CN,
       D.CAR_SERIES_CN,
       A.CAR_BRAND_CODE,
       BRA.CAR_BRAND_CN,
       A.INVOICE_APPLY_TYPE,
       DECODE(A.INVOICE_APPLY_TYPE,'2','增值税发票','3','红票','4','折扣单开票','') INVOICE_APPLY_TYPE_NAME
  FROM T_VE_BU_INV_APPLY_M A
  LEFT JOIN T_VE_BU_INV_APPLY_D B ON A.INV_APPLY_M_ID = B.INV_APPLY_M_ID
  LEFT JOIN T_MDM_DLR_CAR C ON C.VIN = B.VIN
  LEFT JOIN T_MDM_CAR_BRAND BRA ON BRA.CAR_BRAND_CODE=A.CAR_BRAND_CODE
  LEFT JOIN V_VE_BASE_CARTYPECONFIG D ON C.CAR_CONFIG_ID = D.CAR_CONFIG_ID
 WHERE A.IS_ENABLE = '1'
                        ");
            // Without COLLECT_INVOICE_M_ID in the dictionary, only the A.IS_ENABLE filter limits
            // the rows.
            sqlParser.Condition("COLLECT_INVOICE_M_ID", " AND A.COLLECT_INVOICE_ID = @COLLECT_INVOICE_M_ID");
            DataTable dt = sqlParser.Query(dicData);
            return dt;
        }

        /// <summary>
        /// Gives the columns of the detail query with Chinese headers as aliases for export, and
        /// puts the bill number first as a constant column.
        /// </summary>
        public DataTable QueryCollectBalanceDetailExport(IDictionary<string, string> dicData)
        {
            SqlQueryParser sqlParser = new SqlQueryParser();
            // The indexer throws when COLLECT_BILL_NO is absent, so export callers must supply it
            // as well as COLLECT_INVOICE_M_ID, which drives the filter. Quotes are doubled because
            // the value is placed inside a SQL string literal.
            string collect_no = dicData["COLLECT_BILL_NO"].ToString().Replace("'", "''");//用于导出时，添加一列汇总编号。
            sqlParser.Sql(@" SELECT '" + collect_no + @"' 汇总单编号, A.INVOICE_APPLY_NO 开票申请单号,
       D.SMALL_CAR_TYPE_CODE as 车型,
       D.CAR_CONFIG_CODE  车型18位码,
       B.VIN AS VIN码,
       C.ENGINE_NO AS 发动机号,
       C.CAR_COLOR_NAME AS 车身颜色,
       C.QUALIFIED_CERT_NO AS 合格证号,
       B.INVOICE_AMOUNT AS 开票价
  FROM T_VE_BU_INV_APPLY_M A
  LEFT JOIN T_VE_BU_INV_APPLY_D B ON A.INV_APPLY_M_ID = B.INV_APPLY_M_ID
  LEFT JOIN T_MDM_DLR_CAR C ON C.VIN = B.VIN
  LEFT JOIN T_MDM_CAR_BRAND BRA ON BRA.CAR_BRAND_CODE=A.CAR_BRAND_CODE
  LEFT JOIN V_VE_BASE_CARTYPECONFIG D ON C.CAR_CONFIG_ID = D.CAR_CONFIG_ID
 WHERE A.IS_ENABLE = '1'
                        ");
            // The rows are selected by COLLECT_INVOICE_M_ID, while COLLECT_BILL_NO only fills the
            // label column.
            sqlParser.Condition("COLLECT_INVOICE_M_ID", " AND A.COLLECT_INVOICE_ID = @COLLECT_INVOICE_M_ID");
            DataTable dt = sqlParser.Query(dicData);
            return dt;
        }


        /// <summary>
        /// Lists the per-model lines of a collect bill with the amounts stored on each line. The
        /// inner joins drop any line whose CAR_CONFIG_ID has no row in the config view.
        /// </summary>
        public DataTable QueryCollectDetail(IDictionary<string, string> dicData)
        {
            SqlQueryParser sqlParser = new SqlQueryParser();
            sqlParser.Sql(@"SELECT ROWNUM as ROWNO,
                   D.CAR_PRICE,
                   D.TAX_MONEY,
                   D.TOTAL_MONEY_ALL,
                   D.TOTAL_MONEY_NOTAX,
                   D.QTY,
                   D.CAR_CONFIG_ID,
                   C.SMALL_CAR_TYPE_CN,
                   C.SMALL_CAR_TYPE_CODE,
                   '辆' AS UNIT /*单位*/

              FROM VE.T_VE_BU_INV_COLLECT_M   M,
                   VE.T_VE_BU_INV_COLLECT_D   D,
                   VE.V_VE_BASE_CARTYPECONFIG C
             WHERE M.COLLECT_INVOICE_M_ID = D.COLLECT_INVOICE_M_ID
               AND C.CAR_CONFIG_ID = D.CAR_CONFIG_ID
               AND M.IS_ENABLE = '1'");
            sqlParser.Condition("COLLECT_INVOICE_M_ID", " AND M.COLLECT_INVOICE_M_ID = @COLLECT_INVOICE_M_ID");
            // Appended after the Condition so that ORDER BY ends the statement, after any filter
            // fragment.
            sqlParser.Sql(" ORDER BY C.SMALL_CAR_TYPE_CODE");
            DataTable dt = sqlParser.Query(dicData);
            return dt;
        }

        /// <summary>
        /// Lists the discount orders attached to a collect bill by bill number.
        /// </summary>
        public DataTable QueryDiscount(IDictionary<string, string> dicData)
        {
            SqlQueryParser sqlParser = new SqlQueryParser();
            // DISCOUNT_AMOUNT_NOTTAX takes the tax rate of the collect bill with the same number,
            // or 0.17 if there is none, and truncates to 2 decimals. For example, 1170 gives
            // 1000.00. The series join accepts either the current or the old series id, so a
            // discount returns one row for each series row that matches.
            sqlParser.Sql(@"SELECT DIS.DISCOUNT_ORDER_ID, /*主键*/
                   DIS.UPDATE_CONTROL_ID, /*并发*/
                   DIS.DISCOUNT_ORDER_CODE, /*折扣单号*/
                   DLR.DLR_CODE, /*专营店编码*/
                   DLR.DLR_SHORT_NAME, /*专营店名称*/
                   CAR_BRA.CAR_BRAND_CN BELONG_BRAND_CN, /*折扣所属品牌*/
                   DIS.BELONG_TYPE_NAME, /*折扣所属类型*/
                   DIS.BELONG_SERIES_NAME, /*折扣所属车系*/
                   CSE.CAR_SERIES_CN,
                   F_DB_GETLOOKVALUE('PA0060', DIS.PERIOD, '') PERIOD, /*所属期间*/
                   BIG.DISCOUNT_TYPE_NAME, /*折扣种类*/
                   SML.DISCOUNT_PROJECT_NAME, /*折扣项目*/
                   DIS.DISCOUNT_AMOUNT, /*折扣金额*/
                   TRUNC(DIS.DISCOUNT_AMOUNT / (1 + NVL(ICM.TAX_RATE, 0.17)), 2) DISCOUNT_AMOUNT_NOTTAX,
                   TO_CHAR(DIS.DISCOUNT_BEGIN_DATE, 'YYYY-MM-DD') AS DISCOUNT_BEGIN_DATE,
                   TO_CHAR(DIS.DISCOUNT_END_DATE, 'YYYY-MM-DD') AS DISCOUNT_END_DATE,
                   DIS.REMARK /*备注*/
              FROM T_CYVATRA_BU_DISCOUNT_ORDER DIS
              LEFT JOIN T_CYVATRA_DB_DISCOUNT_TYPE BIG
                ON DIS.DISCOUNT_TYPE_ID = BIG.DISCOUNT_TYPE_ID
              LEFT JOIN T_CYVATRA_DB_DISCOUNT_PROJECT SML
                ON DIS.DISCOUNT_PROJECT_ID = SML.DISCOUNT_PROJECT_ID
              LEFT JOIN T_MDM_ORG_DLR DLR
                ON DIS.DLR_ID = DLR.DLR_ID
              LEFT JOIN T_MDM_CAR_BRAND CAR_BRA
                ON CAR_BRA.CAR_BRAND_CODE = DIS.BRAND_CODE
              LEFT JOIN T_VE_BU_INV_COLLECT_M ICM
                ON ICM.COLLECT_BILL_NO = DIS.COLLECT_BILL_NO
              LEFT JOIN T_MDM_VE_CAR_SERIES CSE
                ON (CSE.CAR_SERIES_ID = DIS.BELONG_SERIES_ID OR CSE.Old_Carseries_Id = DIS.BELONG_SERIES_ID)
             WHERE DIS.IS_ENABLE = '1' AND DIS.MODULE_ID='VE'
                        ");
            // Without COLLECT_BILL_NO, every enabled VE discount order is returned.
            sqlParser.Condition("COLLECT_BILL_NO", " AND DIS.COLLECT_BILL_NO = @COLLECT_BILL_NO");
            DataTable dt = sqlParser.Query(dicData);
            return dt;
        }

        /// <summary>
        /// Export form of QueryDiscount, with Chinese column headers and the bill number added as a
        /// leading literal column.
        /// </summary>
        public DataTable QueryDiscountExoport(IDictionary<string, string> dicData)
        {
            SqlQueryParser sqlParser = new SqlQueryParser();
            // Must be present, or the indexer throws. Quotes are doubled because the value is
            // pasted into the SELECT list.
            string collect_no = dicData["COLLECT_BILL_NO"].ToString().Replace("'", "''");//用于导出时，添加一列汇总编号。
            sqlParser.Sql(@"SELECT '" + collect_no + @"' 汇总单编号, DIS.DISCOUNT_ORDER_CODE 折扣单编号,
                   CSE.CAR_SERIES_CN 车系,
                   BIG.DISCOUNT_TYPE_NAME 折扣种类,
                   SML.DISCOUNT_PROJECT_NAME 折扣项目,
                   TO_CHAR(DIS.DISCOUNT_BEGIN_DATE, 'YYYY-MM-DD')  折扣所属开始时段,
                   TO_CHAR(DIS.DISCOUNT_END_DATE, 'YYYY-MM-DD')  折扣所属结束时段,
                   DIS.DISCOUNT_AMOUNT 折扣金额,
                   DIS.REMARK 备注
                   
              FROM T_CYVATRA_BU_DISCOUNT_ORDER DIS
              LEFT JOIN T_CYVATRA_DB_DISCOUNT_TYPE BIG
                ON DIS.DISCOUNT_TYPE_ID = BIG.DISCOUNT_TYPE_ID
              LEFT JOIN T_CYVATRA_DB_DISCOUNT_PROJECT SML
                ON DIS.DISCOUNT_PROJECT_ID = SML.DISCOUNT_PROJECT_ID
              LEFT JOIN T_MDM_ORG_DLR DLR
                ON DIS.DLR_ID = DLR.DLR_ID
              LEFT JOIN T_MDM_CAR_BRAND CAR_BRA
                ON CAR_BRA.CAR_BRAND_CODE = DIS.BRAND_CODE
              LEFT JOIN T_VE_BU_INV_COLLECT_M ICM
                ON ICM.COLLECT_BILL_NO = DIS.COLLECT_BILL_NO
              LEFT JOIN T_MDM_VE_CAR_SERIES CSE
                ON (CSE.CAR_SERIES_ID = DIS.BELONG_SERIES_ID OR CSE.Old_Carseries_Id = DIS.BELONG_SERIES_ID)
             WHERE DIS.IS_ENABLE = '1' AND DIS.MODULE_ID='VE'
                        ");
            sqlParser.Condition("COLLECT_BILL_NO", " AND DIS.COLLECT_BILL_NO = @COLLECT_BILL_NO");
            DataTable dt = sqlParser.Query(dicData);
            return dt;
        }

        /// <summary>
        /// 根据品牌获取PV名称
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public string GetCompanyNameFromAccountCode(IDictionary<string, string> dicData)
        {
            // Default result, returned when no row matches and also when the query throws, because
            // the catch below falls through to the final return.
            string rtnStr = "乘用车公司";
            try
            {
                SqlQueryParser parser = new SqlQueryParser();
                parser.Clear();
                // The IN subquery is left open here, and optional dealer and brand-code conditions
                // are added inside it before the last Sql call closes it.
                parser.Sql(@"SELECT NVL(DLR_FULL_NAME,DLR_SHORT_NAME) DLR_FULL_NAME FROM T_MDM_ORG_DLR D WHERE D.DLR_ID IN (
                 SELECT F_CYVATRA_GET_BRAND_OEM(PB.CAR_BRAND_CODE)
                      FROM T_VE_DB_PURCASH_BRAND PB
                     WHERE PB.IS_ENABLE = '1'");
                parser.Condition("DLR_ID", " AND PB.DLR_ID = @DLR_ID ");
                parser.Condition("ACCOUNT_CODE", "     AND PB.USED_CAR_BRAND_CODE = @ACCOUNT_CODE");
                // ROWNUM <= 1 sits inside the subquery, so only the first mapped brand's OEM id is
                // used, whichever row the database returns first.
                parser.Sql(" AND PB.MODEL_NAME = 'VE'  AND ROWNUM <= 1) ");
                DataTable dt = parser.Query(dicData);
                // Only the first column of the first row is read, and NVL has already swapped a
                // null full name for the short name.
                if ((dt != null) && (dt.Rows.Count >= 1))
                {
                    rtnStr = dt.Rows[0][0].ToString();
                }
                return rtnStr;
            }
            catch (Exception)
            {

            }
            return rtnStr;
        }
        /// <summary>
        ///  根据品牌获取PV税务号
        /// </summary>
        /// <param name="idic"></param>
        /// <returns></returns>
        public string GetCompanyTaxNameFromAccountCode(IDictionary<string, string> idic)
        {
            // Same subquery as the company-name lookup, but read from the sale-info tax number.
            // There is no try/catch here, so database errors reach the caller, and the result is
            // empty when nothing matches.
            string rtnStr = "";
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"SELECT O.TAX_NO FROM T_VE_DB_DLR_SALEINFO O WHERE O.DLR_ID  IN (
                 SELECT F_CYVATRA_GET_BRAND_OEM(PB.CAR_BRAND_CODE)
                      FROM T_VE_DB_PURCASH_BRAND PB
                     WHERE PB.IS_ENABLE = '1'");
            parser.Condition("DLR_ID", " AND PB.DLR_ID = @DLR_ID ");
            parser.Condition("ACCOUNT_CODE", "     AND PB.USED_CAR_BRAND_CODE = @ACCOUNT_CODE");
            // Closes the IN subquery that was opened in the base SQL.
            parser.Sql(" AND PB.MODEL_NAME = 'VE'  AND ROWNUM <= 1) ");
            DataTable dt = parser.Query(idic);
            if ((dt != null) && (dt.Rows.Count >= 1))
            {
                rtnStr = dt.Rows[0][0].ToString();
            }
            return rtnStr;
        }

        /// <summary>
        /// 根据品牌获取信息
        /// </summary>
        /// <param name="dt"></param>
        private void PvInfoBind(DataTable dt)
        {
            // Adds PV_FULL_NAME and PV_TAX to the table and fills them row by row from the two
            // brand lookups. DataColumnCollection.Add throws if either column already exists.
            IDictionary<string, string> idic = new Dictionary<string, string>();
            string str = "";
            string taxStr = "";
            // Starts with a comma so that every recorded code is wrapped as ",code,". Searching
            // for ",code," then cannot match a code inside a longer one, so A does not match AB.
            string tempStr = ",";
            string tempStrNow = "";
            dt.Columns.Add("PV_FULL_NAME");
            dt.Columns.Add("PV_TAX");
            foreach (DataRow dr in dt.Rows)
            {
                tempStrNow = dr["CAR_BRAND_CODE"].ToString();
                idic["CAR_BRAND_CODE"] = tempStrNow;
                // The two database lookups run only the first time a brand code is seen in this
                // table.
                if (tempStr.IndexOf("," + tempStrNow + ",") < 0)
                {
                    tempStr = tempStr + tempStrNow + ",";
                    str = GetCompanyNameFromAccountCode(idic);
                    taxStr = GetCompanyTaxNameFromAccountCode(idic);
                }
                // Every row gets a value, either from a lookup made for this row or from whatever
                // the most recent lookup left in str and taxStr.
                dr["PV_FULL_NAME"] = str;
                dr["PV_TAX"] = taxStr;
            }
        }
    }
}
