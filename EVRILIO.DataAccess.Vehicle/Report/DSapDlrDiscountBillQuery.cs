/*
 * Builds Oracle SQL for dealer discount reports and runs it through shared query helpers.
 * InitSapDlrDiscountBillQuery loads the enabled discount types and discount items into a
 * dictionary keyed by label. QuerySapDlrDiscountBill totals discount-order amounts per car series
 * code, and its caller filters narrow which series appear. QueryDiscount returns a paged list of
 * discount orders joined to settlement, invoice, dealer and brand data, with a derived status
 * label. Each query method starts from fixed SQL, appends optional fragments driven by keys in the
 * caller's string dictionary, then executes: comma-separated multi-value keys become IN lists or
 * helper-built conditions, and single values go through Condition fragments with @ placeholders.
 */
using EVRILIO.DataAccess.Common;
using EVRILIO.DataAccess.Vehicle.BaseData;
using EVRILIO.Tools;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using VELTALIX.TEC.Data.Data2;
namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// Has no fields; every method builds its SQL from scratch on each call, so calls do not depend
    /// on one another.
    /// </summary>
    public class DSapDlrDiscountBillQuery
    {
        #region-----初始化大区经理选择网店的折扣报表---
        /// <summary>
        /// 初始化大区经理选择网店的折扣报表
        /// </summary>
        public IDictionary<string, object> InitSapDlrDiscountBillQuery(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Neither lookup query has a bind variable, so this empty variable map is passed to
            // both.
            IDictionary<string, string> dicDataValue = new Dictionary<string, string>();
            // Callers read the two tables back by the Chinese label keys set at the end of this
            // method.
            IDictionary<string, object> reval = new Dictionary<string, object>();

            #region//折扣类型
            StringBuilder sbsqlTypeType = new StringBuilder();
            sbsqlTypeType.Append(@"SELECT 
                             X.Discount_Type_Name /*折扣类型*/,
                             X.Discount_Type_Id /* 折扣编码*/ 
                             FROM T_VE_DB_VE_DISCOUNT_TYPE X 
                             WHERE X.IS_ENABLE='1' ");

            // The caller's UNIQUE_FLAG entry is passed as the routing argument, so dicData must
            // carry that key. Only rows with IS_ENABLE='1' come back, with a name and an id column
            // each.
            DataTable DataType = DBVairable.QueryDataByVairable(sbsqlTypeType.ToString(), dicDataValue, dicData[StaticConstant.UNIQUE_FLAG].ToString());
            #endregion

            #region//折扣项目
            StringBuilder sbsqlTypeEnd = new StringBuilder();
            sbsqlTypeEnd.Append(@"SELECT 
                              Y.Discount_Item_Name /* 折扣项目名称*/,
                              Y.DISCOUNT_ITEM_ID /* 折扣项目ID*/
                              FROM T_VE_DB_VE_DISCOUNT_ITEM Y 
                              WHERE Y.IS_ENABLE='1'");
            // Uses the same UNIQUE_FLAG routing and the same empty variable map as the type
            // lookup.
            DataTable DataTypeEnd = DBVairable.QueryDataByVairable(sbsqlTypeEnd.ToString(), dicDataValue, dicData[StaticConstant.UNIQUE_FLAG].ToString());
            #endregion

            reval["折扣类型"] = DataType;
            reval["折扣项目"] = DataTypeEnd;
            return reval;
        }
        #endregion

        #region 1.查询所有经销商折扣清单

        /// <summary>
        /// Returns one row per car series Chinese code with seven summed amount columns. The inner
        /// UNION ALL (BB) emits one row per measure for each series, holding that measure's sum and
        /// zeros in the other six columns. The outer SUM then merges these rows. For example, a
        /// series with END_NOBACK 100 and END_BACK 40 ends with 140 in the last column.
        /// </summary>
        public DataTable QuerySapDlrDiscountBill(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // The parser accumulates SQL text and conditions in call order, so the order of the
            // Sql and Condition calls below is their order in the final statement.
            SqlQueryParser sqlParser = new SqlQueryParser();
            StringBuilder sbSql = new StringBuilder();
            // The outer columns carry no aliases, so the result columns are named after their
            // expression text. The first three branches require BUSINESS_DOUBLE_DATE to be set.
            // END_BACK and ALL_BACK share status '38' and that date test, so their totals match.
            // The last three branches share one filter as well. The EXISTS subquery at the end is
            // left open here.
            sbSql.Append(@"SELECT cc.CAR_SERIES_CNCODE, /*车系*/
                                   SUM(BEGIN_MONEY), /* 期初金额*/
                                   SUM(THIS_TERM_MAKE), /*本期发生额,*/
                                   SUM(END_MONEY), /*期末金额,*/
                                   SUM(THIS_TERM_BACK), /*本期返还额,*/
                                   SUM(ALL_BACK), /*AS 累计返还额,*/
                                   SUM(NVL(END_NOBACK, 0) + NVL(END_BACK, 0)) /*AS 未返还余额*/
                              FROM (SELECT A.CAR_SERIES_ID,
                                           SUM(NVL(A.AMOUNT, 0)) AS END_NOBACK, /*期末未返回余额*/
                                           0 AS END_BACK,
                                           0 AS ALL_BACK,
                                           0 AS THIS_TERM_BACK,
                                           0 AS THIS_TERM_MAKE,
                                           0 AS END_MONEY,
                                           0 AS BEGIN_MONEY
                                      FROM T_VE_BU_DISCOUNT_ORDER A
                                     WHERE A.HANDLE_STATUS IN ('13', '15', '35', '30')
                                       AND A.BUSINESS_DOUBLE_DATE IS NOT NULL
                                     GROUP BY A.CAR_SERIES_ID
        
                                    UNION ALL
                                    SELECT A.CAR_SERIES_ID,
                                           0 AS END_NOBACK,
                                           SUM(NVL(A.AMOUNT, 0)) AS END_BACK, /*期末前发生，期末后返还*/
                                           0 AS ALL_BACK,
                                           0 AS THIS_TERM_BACK,
                                           0 AS THIS_TERM_MAKE,
                                           0 AS END_MONEY,
                                           0 AS BEGIN_MONEY
                                      FROM T_VE_BU_DISCOUNT_ORDER A
                                     WHERE A.HANDLE_STATUS IN ('38')
                                       AND A.BUSINESS_DOUBLE_DATE IS NOT NULL
                                     GROUP BY A.CAR_SERIES_ID
        
                                    UNION ALL
                                    SELECT A.CAR_SERIES_ID,
                                           0 AS END_NOBACK,
                                           0 AS END_BACK,
                                           SUM(NVL(A.AMOUNT, 0)) AS ALL_BACK, /*累计返还额*/
                                           0 AS THIS_TERM_BACK,
                                           0 AS THIS_TERM_MAKE,
                                           0 AS END_MONEY,
                                           0 AS BEGIN_MONEY
                                      FROM T_VE_BU_DISCOUNT_ORDER A
                                     WHERE A.HANDLE_STATUS IN ('38')
                                       AND A.BUSINESS_DOUBLE_DATE IS NOT NULL
                                     GROUP BY A.CAR_SERIES_ID
        
                                    UNION ALL
                                    SELECT A.CAR_SERIES_ID,
                                           0 AS END_NOBACK,
                                           0 AS END_BACK,
                                           0 AS ALL_BACK,
                                           SUM(NVL(A.AMOUNT, 0)) AS THIS_TERM_BACK, /*本期返还额*/
                                           0 AS THIS_TERM_MAKE,
                                           0 AS END_MONEY,
                                           0 AS BEGIN_MONEY
                                      FROM T_VE_BU_DISCOUNT_ORDER A
                                     WHERE A.HANDLE_STATUS IN ('38')
                                     GROUP BY A.CAR_SERIES_ID
        
                                    UNION ALL
                                    SELECT A.CAR_SERIES_ID,
                                           0 AS END_NOBACK,
                                           0 AS END_BACK,
                                           0 AS ALL_BACK,
                                           0 AS THIS_TERM_BACK,
                                           SUM(NVL(A.AMOUNT, 0)) AS THIS_TERM_MAKE, /*本期发生额*/
                                           0 AS END_MONEY,
                                           0 AS BEGIN_MONEY
                                      FROM T_VE_BU_DISCOUNT_ORDER A
                                     WHERE A.HANDLE_STATUS IN ('13', '15', '35', '30', '38')
                                     GROUP BY A.CAR_SERIES_ID
        
                                    UNION ALL
                                    SELECT A.CAR_SERIES_ID,
                                           0 AS END_NOBACK,
                                           0 AS END_BACK,
                                           0 AS ALL_BACK,
                                           0 AS THIS_TERM_BACK,
                                           0 AS THIS_TERM_MAKE,
                                           SUM(NVL(A.AMOUNT, 0)) AS END_MONEY, /*期末金额*/
                                           0 AS BEGIN_MONEY
                                      FROM T_VE_BU_DISCOUNT_ORDER A
                                     WHERE A.HANDLE_STATUS IN ('13', '15', '35', '30', '38')
                                     GROUP BY A.CAR_SERIES_ID
        
                                    UNION ALL
                                    SELECT A.CAR_SERIES_ID,
                                           0 AS END_NOBACK,
                                           0 AS END_BACK,
                                           0 AS ALL_BACK,
                                           0 AS THIS_TERM_BACK,
                                           0 AS THIS_TERM_MAKE,
                                           0 AS END_MONEY,
                                           SUM(NVL(A.AMOUNT, 0)) AS BEGIN_MONEY /*期初金额*/
                                      FROM T_VE_BU_DISCOUNT_ORDER A
                                     WHERE A.HANDLE_STATUS IN ('13', '15', '35', '30', '38')
                                     GROUP BY A.CAR_SERIES_ID) BB,
                                   (SELECT DISTINCT CAR_SERIES_ID, CAR_SERIES_CNCODE FROM V_VE_PRODUCE) CC
                             WHERE BB.CAR_SERIES_ID = CC.CAR_SERIES_ID
                               AND EXISTS (SELECT 1 FROM T_VE_BU_DISCOUNT_ORDER DD
                                            WHERE CC.CAR_SERIES_ID = DD.CAR_SERIES_ID
                             ");
            // Everything appended from here up to the GROUP BY lands inside the EXISTS subquery on
            // DD. These filters therefore decide which car series are listed, not which orders are
            // summed in BB. With a dealer filter, each listed series still shows its total across
            // all dealers.
            sqlParser.Sql(sbSql.ToString());
            if (dicData.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                // Multi-value input is a comma list: quotes are stripped, then each comma becomes
                // a quoted separator. For example, A,B becomes IN ('A','B'). An absent or empty
                // entry adds no filter.
                sqlParser.Sql(String.Format(" AND dd.DLR_ID in ('{0}')", dicData["DLR_ID"].Replace("'", "").Replace(",", "','")));
            }
            if (dicData.ContainsKey("CAR_SERIES_ID") && !string.IsNullOrEmpty(dicData["CAR_SERIES_ID"]))
            {
                // Same comma-list expansion as the dealer filter, applied to the order's car
                // series.
                sqlParser.Sql(String.Format(" AND dd.CAR_SERIES_ID in ('{0}')", dicData["CAR_SERIES_ID"].Replace("'", "").Replace(",", "','")));
            }
            if (dicData.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
            {
                // Same expansion again, applied to the order's brand code.
                sqlParser.Sql(String.Format(" AND dd.CAR_BRAND_CODE in ('{0}')", dicData["CAR_BRAND_CODE"].Replace("'", "").Replace(",", "','")));
            }
            //折扣单号
            sqlParser.Condition("DISCOUNT_BILL_CODE", " AND dd.DISCOUNT_BILL_CODE like '%' || @DISCOUNT_BILL_CODE || '%' ", DbDataType.VarChar);
            //折扣类型
            sqlParser.Condition("DISCOUNT_TYPE_ID", "  AND dd.DISCOUNT_TYPE_ID = @DISCOUNT_TYPE_ID", DbDataType.VarChar);
            //折扣项目
            sqlParser.Condition("DISCOUNT_ITEM_ID", "  AND dd.DISCOUNT_ITEM_ID = @DISCOUNT_ITEM_ID", DbDataType.VarChar);
            //折扣状态
            sqlParser.Condition("HANDLE_STATUS", "  AND dd.HANDLE_STATUS = @HANDLE_STATUS", DbDataType.VarChar);
            //创建日期
            sqlParser.Condition("CREATED_DATE_MIN", "  AND dd.CREATED_DATE >= TO_DATE(@CREATED_DATE_MIN,'YYYY-MM-DD')", DbDataType.VarChar);
            // Compares against midnight at the start of the given day, so an order created later
            // on the max day falls outside the range. QueryDiscount instead uses < day+1, which
            // keeps that whole day.
            sqlParser.Condition("CREATED_DATE_MAX", "  AND dd.CREATED_DATE <= TO_DATE(@CREATED_DATE_MAX,'YYYY-MM-DD')", DbDataType.VarChar);
            //折扣有效期
            sqlParser.Condition("BEGIN_DATE", "  AND dd.BEGIN_DATE >= TO_DATE(@BEGIN_DATE,'YYYY-MM-DD')", DbDataType.VarChar);
            // The two validity bounds test separate columns: BEGIN_DATE against the lower bound
            // and END_DATE against the upper. An order matches when its begin and end dates both
            // lie inside the window.
            sqlParser.Condition("END_DATE", "  AND dd.END_DATE <= TO_DATE(@END_DATE,'YYYY-MM-DD')", DbDataType.VarChar);
            // Closes the EXISTS that the base SQL left open and adds the grouping. It has to be
            // the last fragment: text added after it would belong to the outer query.
            sqlParser.Sql(@") GROUP BY CC.CAR_SERIES_CNCODE");
            // dicData is handed to the parser here; it is the same dictionary whose keys the
            // Condition calls name.
            DataTable dtDiscount = sqlParser.Query(dicData);
            return dtDiscount;
        }
        #endregion 

        #region 2.查询所有经销商折扣详细清单

        public DataTable QuerySapDlrDiscountBillDetail(IDictionary<string, string> dicData)
        {
            return null;
        }
        #endregion 

        #region  终审折扣清单查询
        /// <summary>
        /// 结算清单查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryDiscount(IDictionary<string, string> dicParam)
        {
            // DEAL_FLAG joins six one-character parts: the business check, business audit and
            // finance check flags (each NVL'd to 0), a 0/1 for whether the settlement has a
            // collect-invoice date, a 0/1 for whether it has an invoice date, and the lock flag.
            // DECODE then maps that string to a label. For example, '111100' shows '已结算'. Any
            // combination not listed yields NULL.
            StringBuilder strSql = new StringBuilder();
            // Each discount order is left-joined to its settlement header, type, project, dealer,
            // both brands and series, so a missing lookup gives null columns instead of dropping
            // the order. Person names try a user-id lookup first and fall back to an employee-id
            // lookup via NVL. INVOICE_MAN takes the creator of one import row (ROWNUM = 1) that
            // matches the settlement's bill number, invoice number and invoice day, and falls back
            // to the settlement creator. A creator of 'SYS' shows as '系统'.
            strSql.Append(@"
SELECT DIS.DISCOUNT_ORDER_ID, /*主键*/
       DIS.UPDATE_CONTROL_ID, /*并发*/
       DLR_BRA.CAR_BRAND_CN, /*专营店品牌*/
       DIS.DISCOUNT_ORDER_CODE, /*折扣单号*/
       DLR.DLR_CODE, /*专营店编码*/
       DLR.DLR_SHORT_NAME, /*专营店名称*/
       CAR_BRA.CAR_BRAND_CN BELONG_BRAND_CN, /*折扣所属品牌*/
       DIS.BELONG_TYPE_NAME, /*折扣所属类型*/
       DIS.BELONG_SERIES_NAME, /*折扣所属车系*/
       BIG.DISCOUNT_TYPE_NAME, /*折扣种类*/
       SML.DISCOUNT_PROJECT_NAME, /*折扣项目*/
       DIS.DISCOUNT_AMOUNT, /*折扣金额*/
       S.CAR_SERIES_CN,
       DIS.REMARK, /*备注*/
       BAL.COLLECT_BILL_NO,
       BAL.INVOICE_NO,
       CYVATRA.F_DB_GETLOOKVALUE('PA0060', DIS.PERIOD, '') PERIOD, /*所属期间*/
       nvl(CYVATRA.F_CYVATRA_GET_EMPNAME_BY_USERID(DIS.CREATOR),
           CYVATRA.F_CYVATRA_GET_EMPNAME_BY_EMPID(DIS.CREATOR)) USER_NAME, /*创建人*/
       nvl(CYVATRA.F_CYVATRA_GET_EMPNAME_BY_USERID(DIS.BU_CHECK_PERSON),
           CYVATRA.F_CYVATRA_GET_EMPNAME_BY_EMPID(DIS.BU_CHECK_PERSON)) BU_CHECK_MAN, /*审核人*/
       nvl(CYVATRA.F_CYVATRA_GET_EMPNAME_BY_USERID(DIS.FI_CHECK_PERSON),
           CYVATRA.F_CYVATRA_GET_EMPNAME_BY_EMPID(DIS.FI_CHECK_PERSON)) AS FI_CHECK_MAN, /*财务审核人*/
       decode(BAL.CREATOR,
              'SYS',
              '系统',
              CYVATRA.F_CYVATRA_GET_EMPNAME_BY_USERID(BAL.CREATOR)) AS BALANCE_MAN, /*结算人 */
       nvl((select decode(IM.Creator,
                         'SYS',
                         '系统',
                         CYVATRA.F_CYVATRA_GET_EMPNAME_BY_USERID(IM.Creator))
             from VE.T_VE_DB_INVOICE_IMPORT IM
            where IM.Collect_Bill_No = BAL.COLLECT_BILL_NO
              and IM.Invoice_No = BAL.Invoice_No
              and to_char(IM.Invoice_Date, 'yyyymmdd') =
                  to_char(BAL.Invoice_Date, 'yyyymmdd')
              and ROWNUM = 1),
           decode(BAL.CREATOR,
                  'SYS',
                  '系统',
                  CYVATRA.F_CYVATRA_GET_EMPNAME_BY_USERID(BAL.CREATOR))) AS INVOICE_MAN, /*开票人*/
       
       TO_CHAR(DIS.CREATED_DATE, 'YYYY-MM-DD') CREATED_DATE, /*创建时间*/
       TO_CHAR(DIS.BU_CHECK_DATE, 'YYYY-MM-DD') BU_CHECK_DATE, /*业务审核时间*/
       TO_CHAR(DIS.FI_CHECK_DATE, 'YYYY-MM-DD') FI_CHECK_DATE, /*财务审核时间*/
       TO_CHAR(BAL.Created_Date, 'YYYY-MM-DD') BALANCE_DATE, /*结算时间*/
       TO_CHAR(BAL.INVOICE_DATE, 'YYYY-MM-DD') INVOICE_DATE, /*开票时间*/
       TO_CHAR(DIS.DISCOUNT_BEGIN_DATE, 'YYYY-MM-DD') AS DISCOUNT_BEGIN_DATE,
       TO_CHAR(DIS.DISCOUNT_END_DATE, 'YYYY-MM-DD') AS DISCOUNT_END_DATE,
       
       DECODE(NVL(DIS.BU_CHECK_FLAG, 0) || NVL(DIS.BU_AUDIT_FLAG, 0) ||
              NVL(DIS.FI_CHECK_FLAG, 0) ||
              DECODE(NVL(BAL.COLLECT_INVOICE_DATE, ''), '', '0', '1') ||
              DECODE(NVL(BAL.INVOICE_DATE, ''), '', '0', '1') ||
              NVL(DIS.IS_LOCK, '0'),
              '000000',
              '折扣已录入',
              '300000',
              '业务审核已驳回',
              '100000',
              '业务已审核',
              '130000',
              '业务复核已驳回',
              '110000',
              '业务已复核',
              '111000',
              '财务已审核',
              '003000',
              '财务已驳回',
              '111001',
              '折扣已锁定',
              '111100',
              '已结算',
              '111110',
              '已开票',
              '001110',
              '已开票') AS DEAL_FLAG /*状态*/
  FROM CYVATRA.T_CYVATRA_BU_DISCOUNT_ORDER DIS
  LEFT JOIN VE.T_VE_BU_INV_COLLECT_M BAL
    ON DIS.COLLECT_BILL_NO = BAL.COLLECT_BILL_NO
   AND BAL.IS_ENABLE = '1'
  LEFT JOIN CYVATRA.T_CYVATRA_DB_DISCOUNT_TYPE BIG
    ON DIS.DISCOUNT_TYPE_ID = BIG.DISCOUNT_TYPE_ID
  LEFT JOIN CYVATRA.T_CYVATRA_DB_DISCOUNT_PROJECT SML
    ON DIS.DISCOUNT_PROJECT_ID = SML.DISCOUNT_PROJECT_ID
  LEFT JOIN MDM.T_MDM_ORG_DLR DLR
    ON DIS.DLR_ID = DLR.DLR_ID
  LEFT JOIN MDM.T_MDM_CAR_BRAND DLR_BRA
    ON DLR_BRA.CAR_BRAND_CODE = DLR.CAR_BRAND_CODE
  LEFT JOIN MDM.T_MDM_CAR_BRAND CAR_BRA
    ON CAR_BRA.CAR_BRAND_CODE = DIS.BRAND_CODE
  LEFT JOIN MDM.T_MDM_VE_CAR_SERIES S
    ON S.CAR_SERIES_ID = DIS.BELONG_SERIES_ID
 WHERE DIS.IS_ENABLE = '1'
   AND DIS.MODULE_ID = 'VE'

");
            SqlQueryParser sqlParser = new SqlQueryParser();
            // Filters below follow the fixed WHERE, so each begins with AND. The DEAL_FLAG filter
            // repeats the six-part expression and compares the raw code, not the label, so callers
            // pass a code such as '111000'. The two expressions must change together.
            sqlParser.Sql(strSql.ToString());
            // 折扣单号
            sqlParser.Condition("DISCOUNT_ORDER_CODE", "AND DIS.DISCOUNT_ORDER_CODE LIKE '%' || @DISCOUNT_ORDER_CODE || '%' ", DbDataType.VarChar);
            // 折扣单位简称
            sqlParser.Condition("DLR_SHORT_NAME", "AND DLR.DLR_SHORT_NAME LIKE '%' || @DLR_SHORT_NAME || '%' ", DbDataType.VarChar);
            // 所属期间
            sqlParser.Condition("PERIOD", "AND DIS.PERIOD = @PERIOD ", DbDataType.VarChar);
            // 折扣类型
            sqlParser.Condition("DISCOUNT_TYPE_ID", "AND DIS.DISCOUNT_TYPE_ID = @DISCOUNT_TYPE_ID ", DbDataType.VarChar);

            // 结算单号
            sqlParser.Condition("COLLECT_BILL_NO", "AND BAL.COLLECT_BILL_NO like '%' || @COLLECT_BILL_NO || '%'", DbDataType.VarChar);
            // 开票单号
            sqlParser.Condition("INVOICE_NO", "AND BAL.INVOICE_NO like '%' || @INVOICE_NO || '%'", DbDataType.VarChar);
            // 所属机构
            sqlParser.Condition("MAKE_ORG_ID", "AND DIS.DLR_ID = @MAKE_ORG_ID ", DbDataType.VarChar);
            // 状态
            sqlParser.Condition("DEAL_FLAG", @"AND (NVL(DIS.BU_CHECK_FLAG, 0) || NVL(DIS.BU_AUDIT_FLAG, 0) ||
              NVL(DIS.FI_CHECK_FLAG, 0) ||
              DECODE(NVL(BAL.COLLECT_INVOICE_DATE, ''), '', '0', '1') ||
              DECODE(NVL(BAL.INVOICE_DATE, ''), '', '0', '1') ||
              NVL(DIS.IS_LOCK, '0')) = @DEAL_FLAG ", DbDataType.VarChar);

            // 创建时间
            sqlParser.Condition("CREATED_DATE_MIN", "AND DIS.CREATED_DATE >= TO_DATE(@CREATED_DATE_MIN, 'YYYY-MM-DD') ", DbDataType.VarChar);
            // Upper bounds use < day+1, so the whole final day counts: a max of day D admits any
            // time before the midnight that ends D. The later MAX and end-date filters follow the
            // same pattern.
            sqlParser.Condition("CREATED_DATE_MAX", "AND DIS.CREATED_DATE < TO_DATE(@CREATED_DATE_MAX, 'YYYY-MM-DD')+1 ", DbDataType.VarChar);
            // 专营店审核时间
            sqlParser.Condition("BU_CHECK_DATE_MIN", "AND DIS.BU_CHECK_DATE >= TO_DATE(@BU_CHECK_DATE_MIN, 'YYYY-MM-DD') ", DbDataType.VarChar);
            // Business check dates use the same inclusive-day range as creation dates.
            sqlParser.Condition("BU_CHECK_DATE_MAX", "AND DIS.BU_CHECK_DATE < TO_DATE(@BU_CHECK_DATE_MAX, 'YYYY-MM-DD')+1 ", DbDataType.VarChar);
            // 财务审核时间
            sqlParser.Condition("FI_CHECK_DATE_MIN", "AND DIS.FI_CHECK_DATE >= TO_DATE(@FI_CHECK_DATE_MIN, 'YYYY-MM-DD') ", DbDataType.VarChar);
            // Finance check dates use the same inclusive-day range as well.
            sqlParser.Condition("FI_CHECK_DATE_MAX", "AND DIS.FI_CHECK_DATE < TO_DATE(@FI_CHECK_DATE_MAX, 'YYYY-MM-DD')+1 ", DbDataType.VarChar);
            // 折扣有效开始日期
            sqlParser.Condition("DISCOUNT_BEGIN_DATE", "AND DIS.DISCOUNT_BEGIN_DATE >= TO_DATE(@DISCOUNT_BEGIN_DATE, 'YYYY-MM-DD') ", DbDataType.VarChar);
            // 折扣有效结束日期
            sqlParser.Condition("DISCOUNT_END_DATE", "AND DIS.DISCOUNT_END_DATE < TO_DATE(@DISCOUNT_END_DATE, 'YYYY-MM-DD')+1 ", DbDataType.VarChar);
            // 结算时间
            sqlParser.Condition("S_COLLECT_DATE", "AND BAL.COLLECT_INVOICE_DATE >= TO_DATE(@S_COLLECT_DATE, 'YYYY-MM-DD') ", DbDataType.VarChar);
            // COLLECT_INVOICE_DATE comes from the left-joined settlement, so setting either bound
            // drops orders with no settlement date, because a NULL comparison is never true.
            sqlParser.Condition("E_COLLECT_DATE", "AND BAL.COLLECT_INVOICE_DATE < TO_DATE(@E_COLLECT_DATE, 'YYYY-MM-DD')+1 ", DbDataType.VarChar);
            // 开票时间
            sqlParser.Condition("INVOICE_DATE_MIN", "AND BAL.INVOICE_DATE >= TO_DATE(@INVOICE_DATE_MIN, 'YYYY-MM-DD') ", DbDataType.VarChar);
            // Likewise, invoice date bounds exclude orders whose settlement has no invoice date.
            sqlParser.Condition("INVOICE_DATE_MAX", "AND BAL.INVOICE_DATE < TO_DATE(@INVOICE_DATE_MAX, 'YYYY-MM-DD')+1 ", DbDataType.VarChar);
            // BRAND_CODE filters the brand the discount belongs to, while CAR_BRAND_CODE below
            // filters the dealer's own brand. Both expand a comma list into an IN list.
            if (dicParam.ContainsKey("BRAND_CODE") && !string.IsNullOrEmpty(dicParam["BRAND_CODE"]))
            {
                sqlParser.Sql(String.Format(" AND DIS.BRAND_CODE IN ('{0}')", dicParam["BRAND_CODE"].Replace("'", "").Replace(",", "','")));
            }           
            //品牌
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                sqlParser.Sql(String.Format(" AND DLR.CAR_BRAND_CODE IN ('{0}')", dicParam["CAR_BRAND_CODE"].Replace("'", "").Replace(",", "','")));
            }
            // An explicit dealer list takes precedence; the user's dealer scope applies only when
            // DLR_ID is absent or empty.
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "DIS.DLR_ID", 600));
            }
            // 门店权限

            else if (dicParam.ContainsKey("USER_ID") && dicParam["USER_ID"] != null && dicParam["USER_ID"].ToString() != "")
            {
                // Only USER_ID is copied into a fresh dictionary for the dealer lookup, so no
                // other request keys reach it.
                var temp = new Dictionary<string, string>();
                temp["USER_ID"] = dicParam["USER_ID"].ToString();
                DCommonRule d = new DCommonRule();
                // The user's dealers come back as one string.
                string dlrIds = d.QueryUserDealer(temp);
                // When that string is empty no dealer condition is added, so the result is not
                // narrowed by dealer at all.
                if (dlrIds != "")
                    sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dlrIds, "DIS.DLR_ID", 600));
            }
            if (dicParam.ContainsKey("DISCOUNT_PROJECT_ID") && !string.IsNullOrEmpty(dicParam["DISCOUNT_PROJECT_ID"]))
            {
                // Project ids go through the same helper as dealer ids, applied to
                // DIS.DISCOUNT_PROJECT_ID.
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DISCOUNT_PROJECT_ID"], "DIS.DISCOUNT_PROJECT_ID", 600));
            }
          
            if (dicParam.ContainsKey("CAR_SERIES_ID") && !string.IsNullOrEmpty(dicParam["CAR_SERIES_ID"]))
            {
                // Series ids are matched against the discount's BELONG_SERIES_ID, not the dealer
                // or product tables.
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_SERIES_ID"], "DIS.BELONG_SERIES_ID", 600));
            }
            // Unlike the summary query, this returns a paged result as a dictionary, with the full
            // parameter dictionary handed to the parser.
            return sqlParser.QueryPage(dicParam);
        }
        #endregion
    }
}
