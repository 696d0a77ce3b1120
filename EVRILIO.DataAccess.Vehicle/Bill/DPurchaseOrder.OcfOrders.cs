/*
 * Builds and runs parameterized SQL for purchase orders and OCF orders: it reports failed
 * assignments, reads per-dealer and per-brand settings, records order mismatches and DNAF
 * repayment, and copies order lines into the OCF order table. Every method takes a
 * string-to-string dictionary whose entries supply the @ parameters. Read methods build their SQL
 * step by step on a new SqlQueryParser and then call Query or QueryPage. Write methods call the
 * static SqlQueryParser.Update with the transaction they are given, so the caller owns commit and
 * rollback. Rows that InsertOCFOrderIn writes with IN_STATUS '1' are the ones QueryWaitOCFOrder
 * later reads back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Common;
using System.Data;

using VELTALIX.TEC.Data.Data2;
using EVRILIO.DataAccess.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    /// <summary>
    /// 功能描述: 采购单基础数据存取层
    /// </summary>
    public partial class DPurchaseOrder
    {
        /// <summary>
        /// OCF原因查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryOCFReson(IDictionary<string, string> dicParam)
        {
            // Each query method makes its own parser, so fragments from one call never leak into
            // another.
            SqlQueryParser parser = new SqlQueryParser();

            #region Sql
            // The fixed part is a plain join of order header, order line, configuration/colour
            // view, dealer, order type and failed-assignment rows; only enabled view and
            // failed-assignment rows are kept. FAIL_ASSIGN_TYPE is passed through a database
            // lookup function rather than returned as a raw code, and both dates are formatted as
            // text in the SQL so the DataTable carries strings.
            parser.Sql(
                       @"SELECT C.CAR_BRAND_CN,
                               H.DLR_SHORT_NAME,
                               A.PUR_ORDER_CODE,
                               B.PUR_ORDER_D_CODE,
                               TO_CHAR(A.CONFIR_DATE, 'YYYY-MM-DD HH24:MI:SS') CONFIR_DATE ,
                               C.SMALL_CAR_TYPE_CODE,                              
                               C.CAR_CONFIG_CODE,
                               C.CAR_COLOR_NAME,
                               C.CAR_INCOLOR_NAME,
                               O.ORDER_TYPE_NAME,
                               TO_CHAR(X.CREATED_DATE,'YYYY-MM-DD HH24:MI:SS') ASSIGN_DATE,
                               F_DB_GETLOOKVALUE('VE0093', X.FAIL_ASSIGN_TYPE, '') FAIL_ASSIGN_TYPE
                          FROM T_VE_BU_PUR_ORDER   A,
                               T_VE_BU_PUR_ORDER_D B,
                               V_VE_BASE_CARTYPECONFIGCOLOR C,
                               T_MDM_ORG_DLR       H,
                               T_VE_DB_ORDER_TYPE  O,
                               T_VE_BU_FAIL_ASSIGN X
                         WHERE A.PUR_ORDER_ID = B.PUR_ORDER_ID
                           AND A.PURCHASE_ORDER_TYPE_ID = O.ORDER_TYPE_ID
                           AND B.CAR_CONFIG_ID = C.CAR_CONFIG_ID
                           AND B.CAR_COLOR_ID = C.CAR_COLOR_ID
                           AND B.CAR_INCOLOR_ID = C.CAR_INCOLOR_ID
                           AND A.DLR_ID = H.DLR_ID
                           AND X.PUR_ORDER_D_ID = B.PUR_ORDER_D_ID
                           AND C.IS_ENABLE = '1'
                           AND C.COLOR_IS_ENABLE = '1'
                           AND C.INCOLOR_IS_ENABLE = '1'
                           AND X.IS_ENABLE = '1'
                        ");  

            // Each keyed fragment names the dictionary entry that feeds its @ parameter; the
            // fragments are appended in call order after the fixed WHERE, which is why each begins
            // with AND.
            parser.Sql("CAR_BRAND_CODE", "   AND C.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.VarChar);  
       
            parser.Sql("DLR_ID", "   AND H.DLR_ID = @DLR_ID", DbDataType.VarChar);
            // The LIKE filter on the purchase order code uses PercentSignStyle.Begin, so the
            // parser decides where the wildcard goes; callers pass the bare code text.
            parser.Like("PUR_ORDER_CODE", "   AND A.PUR_ORDER_CODE LIKE @PUR_ORDER_CODE ", PercentSignStyle.Begin);
            parser.Sql("CONFIR_DATE_START",
                    "   AND A.CONFIR_DATE >=  TO_DATE(@CONFIR_DATE_START, 'YYYY-MM-DD HH24:MI:SS')",
                    DbDataType.VarChar); 
            // The end bound adds one day to the parsed value and compares with <, so an end of day
            // D at 00:00:00 admits every confirmation on D up to 23:59:59, while the start bound
            // is inclusive.
            parser.Sql("CONFIR_DATE_END",
                      "   AND A.CONFIR_DATE < TO_DATE(@CONFIR_DATE_END, 'YYYY-MM-DD HH24:MI:SS') + 1",
                      DbDataType.VarChar);
            // This filter is not keyed, so the code checks for a non-empty entry itself; the
            // helper turns the entry into a condition on B.CAR_CONFIG_ID, passing the limit 600 as
            // it stands.
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                parser.Sql(
                    StringHelper.GetQueryConditionUseOr(dicParam[
                        "CAR_CONFIG_ID"].ToString(), "B.CAR_CONFIG_ID", 600)); 
            }

            // ToSqlInList converts the entry into the text inside IN (...), and that text is
            // joined into the SQL rather than bound as a parameter.
            if (dicParam.ContainsKey("FAIL_ASSIGN_TYPE") && !string.IsNullOrEmpty(dicParam["FAIL_ASSIGN_TYPE"]))
            {
                parser.Sql("   AND X.FAIL_ASSIGN_TYPE IN (" + ToSqlInList(dicParam["FAIL_ASSIGN_TYPE"]) + ")");
            }

            // ORDER BY has to be the last fragment appended, because any filter added after it
            // would land after the ORDER BY clause; newest assignments come first.
            parser.Sql("ORDER BY X.CREATED_DATE DESC");
            #endregion
            // The same dictionary supplies both the keyed filter values and the optional entries
            // checked above; no transaction is passed here.
            return parser.Query(dicParam,null);
        }

        /// <summary>
        /// 更新DNAF付款状态
        /// </summary>
        /// <param name="dicParam"></param>
        public int UpdatePurOrderDNAF(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            #region Sql
            // Sets the DNAF repay flag on one order line and writes a new SYS_GUID into
            // UPDATE_CONTROL_ID, so any token a reader saved earlier no longer matches after this
            // update.
            string strSql = @"UPDATE T_VE_BU_PUR_ORDER_D D
                 SET D.DNAF_REPAY_FLAG   = '1',
                     D.MODIFIER          = @USER_ID,
                     D.LAST_UPDATED_DATE = SYSDATE,
                     D.UPDATE_CONTROL_ID = SYS_GUID()
               WHERE D.PUR_ORDER_D_ID = @PUR_ORDER_D_ID";
            #endregion
            // The trailing names list the dictionary entries bound to @USER_ID and
            // @PUR_ORDER_D_ID; the affected-row count is returned unchecked, so an unknown line id
            // gives 0 and the caller decides what that means.
            return SqlQueryParser.Update(strSql, dicParam, tran, "USER_ID", "PUR_ORDER_D_ID");
        }

        /// <summary>
        /// 采购单颜色查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QuerySpecialPurOrderColor(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlParser = new SqlQueryParser();

            #region Sql

            // NVL turns a missing ISCOLOR or ISINCOLOR into 0, so callers always get a value and
            // never need a null check.
            sqlParser.Sql(@"   SELECT TC.CAR_CONFIG_ID, NVL(TC.ISCOLOR,0) ISCOLOR, NVL(TC.ISINCOLOR,0) ISINCOLOR, TC.CAR_BRAND_CODE
                             FROM T_VE_DB_IMPORTANT_CARTYPE TC
                            WHERE 1=1
                        ");      
            // With the IS_ENABLE entry present, only rows with that flag value are returned; WHERE
            // 1=1 lets the parser add each filter with a leading AND.
            sqlParser.Sql("IS_ENABLE", "    AND TC.IS_ENABLE = @IS_ENABLE", DbDataType.VarChar);
            
            #endregion 

            return sqlParser.Query(dicParam, null);          
        }

        /// <summary>
        /// 专店营现金 拆分开关
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryDLrSec_Cash_Switch(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlParser = new SqlQueryParser();

            #region Sql

            sqlParser.Sql(@"  SELECT D.UPDATE_CONTROL_ID,
                                 D.CAR_BRAND_CODE,
                                 D.DLR_ID,
                                 D.IS_ENABLE,
                                 NVL(D.SEC_ADDR_SWITCH, 0) SEC_ADDR_SWITCH
                            FROM T_VE_DB_DLR_CASH_SWITCH D
                           WHERE 1 = 1
                        "); 
            sqlParser.Sql("DLR_ID", "     AND D.DLR_ID = @DLR_ID", DbDataType.VarChar);
            sqlParser.Sql("CAR_BRAND_CODE",
                        "     AND D.CAR_BRAND_CODE = @CAR_BRAND_CODE",
                         DbDataType.VarChar);
            sqlParser.Sql("SEC_ADDR_SWITCH",
                                    "     AND D.SEC_ADDR_SWITCH = @SEC_ADDR_SWITCH",
                                     DbDataType.VarChar);

            // The enabled-only condition is added unconditionally after the optional filters, so
            // disabled switch rows are never returned whatever the caller passes.
            sqlParser.Sql(@"     AND D.IS_ENABLE = '1'
                        ");
            #endregion
            return sqlParser.Query(dicParam, null);
        }

        /// <summary>
        /// vin码显示控制
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryVinShowControlSet(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlParser = new SqlQueryParser();

            #region Sql

            // Returns the VIN display settings for any mix of dealer, brand and the two display
            // flags, and unlike the other setting queries it adds no IS_ENABLE condition.
            sqlParser.Sql(@"SELECT L.VIN_DISPLAY_SWITCH_ID,
                               L.DLR_ID,
                               L.CAR_BRAND_CODE,
                               L.DISPLAY_BEFORE_STORE,
                               L.DISPLAY_BEFORE_PAY
                          FROM T_VE_DB_VIN_DISPLAY_SWITCH L
                         WHERE 1 = 1
                        ");
            sqlParser.Sql("DLR_ID", "   AND L.DLR_ID = @DLR_ID", DbDataType.VarChar);
            sqlParser.Sql("CAR_BRAND_CODE", "   AND L.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.VarChar);
            sqlParser.Sql("DISPLAY_BEFORE_STORE", "   AND L.DISPLAY_BEFORE_STORE = @DISPLAY_BEFORE_STORE", DbDataType.VarChar);
            sqlParser.Sql("DISPLAY_BEFORE_PAY", "   AND L.DISPLAY_BEFORE_PAY = @DISPLAY_BEFORE_PAY", DbDataType.VarChar);

            #endregion
            return sqlParser.Query(dicParam, null);
        }

        /// <summary>
        /// 订单类型快速分配
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryOrdertTypeAssign(DbTransaction tran,IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlParser = new SqlQueryParser();

            #region Sql 

            // Both status columns are wrapped in NVL(...,0), so an enabled row with empty statuses
            // reads as 0 and 0; only enabled order-type/brand rows are considered.
            sqlParser.Sql(@"SELECT NVL(OTB.IS_ONLINE_STATUS, 0) IS_ONLINE_STATUS,
                               NVL(OTB.IS_BATCH_STATUS, 0) IS_BATCH_STATUS
                          FROM T_VE_DB_ORDER_TYPE_BRAND OTB
                         WHERE OTB.IS_ENABLE = '1'  
                        ");
            sqlParser.Sql("ORDER_TYPE_ID", "   AND OTB.ORDER_TYPE_ID = @ORDER_TYPE_ID", DbDataType.VarChar);
            sqlParser.Sql("CAR_BRAND_CODE", "   AND OTB.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.VarChar);

            #endregion
            // Runs inside the caller's transaction, so it sees rows that transaction has written
            // but not yet committed.
            return sqlParser.Query(dicParam,tran);
        }

        /// <summary>
        /// 现金类型分配
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryPurCashAssign(DbTransaction tran,IDictionary<string, string> dicParam)
        {

            SqlQueryParser sqlParser = new SqlQueryParser();

            #region Sql

            // Same shape as the order-type query but against the cash-type table: enabled rows
            // only, with NVL turning null online/batch statuses into 0.
            sqlParser.Sql(@"      SELECT NVL(DD.IS_ONLINE_STATUS, 0) IS_ONLINE_STATUS,
                                     NVL(DD.IS_BATCH_STATUS, 0) IS_BATCH_STATUS
                                FROM T_VE_DB_DISCASHTYPE DD
                               WHERE DD.IS_ENABLE = '1'
                        ");
            sqlParser.Sql("PURCASH_TYPE_ID", "         AND DD.PURCASH_TYPE_ID = @PURCASH_TYPE_ID", DbDataType.VarChar);
            sqlParser.Sql("CAR_BRAND_CODE", "         AND DD.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.VarChar);

            #endregion
            return sqlParser.Query(dicParam, tran);
        }

        /// <summary>
        /// 查询DNAF和BANK
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryDNAFAndBank(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlParser = new SqlQueryParser();

            #region Sql 

            // Returns only the name of the cash type, restricted to fund groups '2' and '4' and to
            // enabled rows; an empty table means the given PURCASH_TYPE_ID is not in those groups.
            sqlParser.Sql(@"   SELECT PT.PURCASH_TYPE_NAME
                             FROM T_VE_DB_PURCASH_TYPE PT
                            WHERE PT.FUND_GROUP IN ('2', '4')
                              AND PT.IS_ENABLE = '1'
                        ");
            sqlParser.Sql("PURCASH_TYPE_ID", "      AND PT.PURCASH_TYPE_ID = @PURCASH_TYPE_ID", DbDataType.VarChar);

            #endregion
            // Runs in the caller's transaction like the other lookups that take tran.
            return sqlParser.Query(dicParam, tran);
        }

        /// <summary>
        /// 生成订单不匹配记录
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public void UpdateOrderNomismatching(DbTransaction tran, IDictionary<string, string> dicParam)
        {

            #region Check
            // All five entries must be present and non-empty before the insert is attempted; the
            // first one missing throws DataAccessException and nothing is written.
            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                throw new DataAccessException("专营店ID不能为空！");
            }
            if (!dicParam.ContainsKey("PUR_ORDER_CODE") || string.IsNullOrEmpty(dicParam["PUR_ORDER_CODE"]))
            {
                throw new DataAccessException("采购单号不能为空！");
            }
            if (!dicParam.ContainsKey("SALE_ORDER_CODE") || string.IsNullOrEmpty(dicParam["SALE_ORDER_CODE"]))
            {
                throw new DataAccessException("订单编号不能为空！");
            }
            if (!dicParam.ContainsKey("CUST_CERT_NO") || string.IsNullOrEmpty(dicParam["CUST_CERT_NO"]))
            {
                throw new DataAccessException("客户证件号码不能为空！");
            }
            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("用户ID不能为空！");
            }
            #endregion

            // Records the purchase order with the sale order code and customer certificate number
            // it was checked against; SALE_ORDER_CODE and CUST_CERT_NO go into the OLD_ columns,
            // and USER_ID fills both creator and modifier.
            string Sql = @"INSERT INTO T_VE_BU_ORDER_NOMISMATCHING
                (ORDER_NOMISMATCHING_ID,
                 DLR_ID,
                 PUR_ORDER_CODE,
                 SUMB_DATE,
                 OLD_SALE_ORDER_CODE,
                 OLD_CUST_CERT_NO,
                 CREATOR,
                 CREATED_DATE,
                 MODIFIER,
                 LAST_UPDATED_DATE,
                 IS_ENABLE,
                 UPDATE_CONTROL_ID)
              VALUES
                (SYS_GUID(),
                 @DLR_ID,
                 @PUR_ORDER_CODE,
                 SYSDATE,
                 @SALE_ORDER_CODE,
                 @CUST_CERT_NO,
                 @USER_ID,
                 SYSDATE,
                 @USER_ID,
                 SYSDATE,
                 '1',
                 SYS_GUID())";

            // A VALUES insert should affect one row, so a count of 0 or less is treated as failure
            // and raised as DataAccessException.
            int rtn = SqlQueryParser.Update(Sql, dicParam, tran, "DLR_ID", "PUR_ORDER_CODE", "SALE_ORDER_CODE", "CUST_CERT_NO", "USER_ID");
            if (rtn <= 0)
            {
                throw new DataAccessException("更新订单匹配失败！");
            }
        }

        /// <summary>
        /// OCF订单新增
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        public void AddOcfOrder(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Copies one purchase order line into the OCF order table through INSERT ... SELECT,
            // so the row exists only if the line joins to its header and to a view row with
            // matching configuration, colour, interior colour and brand. The configuration code is
            // split into 18 one-character columns: a code starting "AB" gives CAR_TYPE_1 = 'A' and
            // CAR_TYPE_2 = 'B'. The first three characters of the colour code and the first of the
            // interior colour code are split the same way, and SUBSTR past the end of a shorter
            // code yields null. DIS_STATUS starts at '0' and a null SEND_SH_ID becomes 0.
            string Sql = @"INSERT INTO T_VE_DB_OCF_ORDER_M A /*OCF订单主表*/
                (A.OCF_ORDER_ID,
                 A.CAR_BRAND_CODE,
                 A.PUR_ORDER_D_ID,
                 A.BASE_SERIES_CODE,
                 A.CAR_TYPE_1,
                 A.CAR_TYPE_2,
                 A.CAR_TYPE_3,
                 A.CAR_TYPE_4,
                 A.CAR_TYPE_5,
                 A.CAR_TYPE_6,
                 A.CAR_TYPE_7,
                 A.CAR_TYPE_8,
                 A.CAR_TYPE_9,
                 A.CAR_TYPE_10,
                 A.CAR_TYPE_11,
                 A.CAR_TYPE_12,
                 A.CAR_TYPE_13,
                 A.CAR_TYPE_14,
                 A.CAR_TYPE_15,
                 A.CAR_TYPE_16,
                 A.CAR_TYPE_17,
                 A.CAR_TYPE_18,
                 A.COLOR_1,
                 A.COLOR_2,
                 A.COLOR_3,
                 A.IN_COLOR,
                 A.SEND_SH_ID,
                 A.DIS_STATUS,
                 A.ORDER_NO,
                 A.PUR_CASH_TYPE_ID,
                 A.CREATOR,
                 A.MODIFIER)
                SELECT SYS_GUID(),
                       POD.CAR_BRAND_CODE,
                       POD.PUR_ORDER_D_ID,
                       BC.BASE_SERIES_CODE,
                       SUBSTR(BC.CAR_CONFIG_CODE, 1, 1),
                       SUBSTR(BC.CAR_CONFIG_CODE, 2, 1),
                       SUBSTR(BC.CAR_CONFIG_CODE, 3, 1),
                       SUBSTR(BC.CAR_CONFIG_CODE, 4, 1),
                       SUBSTR(BC.CAR_CONFIG_CODE, 5, 1),
                       SUBSTR(BC.CAR_CONFIG_CODE, 6, 1),
                       SUBSTR(BC.CAR_CONFIG_CODE, 7, 1),
                       SUBSTR(BC.CAR_CONFIG_CODE, 8, 1),
                       SUBSTR(BC.CAR_CONFIG_CODE, 9, 1),
                       SUBSTR(BC.CAR_CONFIG_CODE, 10, 1),
                       SUBSTR(BC.CAR_CONFIG_CODE, 11, 1),
                       SUBSTR(BC.CAR_CONFIG_CODE, 12, 1),
                       SUBSTR(BC.CAR_CONFIG_CODE, 13, 1),
                       SUBSTR(BC.CAR_CONFIG_CODE, 14, 1),
                       SUBSTR(BC.CAR_CONFIG_CODE, 15, 1),
                       SUBSTR(BC.CAR_CONFIG_CODE, 16, 1),
                       SUBSTR(BC.CAR_CONFIG_CODE, 17, 1),
                       SUBSTR(BC.CAR_CONFIG_CODE, 18, 1),
                       SUBSTR(BC.CAR_COLOR_CODE, 1, 1),
                       SUBSTR(BC.CAR_COLOR_CODE, 2, 1),
                       SUBSTR(BC.CAR_COLOR_CODE, 3, 1),
                       SUBSTR(BC.CAR_INCOLOR_CODE,1,1),
                       NVL(POD.SEND_SH_ID, 0),
                       '0',
                       @ORDER_NO,
                       PO.CASH_TYPE_ID,
                       @USER_ID,
                       @USER_ID
                  FROM T_VE_BU_PUR_ORDER            PO,
                       T_VE_BU_PUR_ORDER_D          POD,
                       V_VE_BASE_CARTYPECONFIGCOLOR BC
                 WHERE PO.PUR_ORDER_ID = POD.PUR_ORDER_ID
                   AND POD.CAR_CONFIG_ID = BC.CAR_CONFIG_ID
                   AND POD.CAR_COLOR_ID = BC.CAR_COLOR_ID
                   AND POD.CAR_INCOLOR_ID = BC.CAR_INCOLOR_ID
                   AND POD.CAR_BRAND_CODE = BC.CAR_BRAND_CODE
                   AND POD.PUR_ORDER_D_ID = @PUR_ORDER_D_ID";

            // If the SELECT finds no matching line, zero rows are inserted and
            // ConcurrencyException is thrown, so a missing or non-matching PUR_ORDER_D_ID fails
            // the caller's transaction.
            int rtn = SqlQueryParser.Update(Sql, dicParam, tran, "ORDER_NO", "USER_ID", "PUR_ORDER_D_ID");
            if (rtn <= 0)
            {
                throw new ConcurrencyException();
            }
        }

        /// <summary>
        /// 获取OCF序列号
        /// </summary>
        /// <returns></returns>
        public string GetOCFOrderNo()
        {
            // An empty dictionary is passed because the sequence query has no parameters.
            IDictionary<string, string> dicParam = new Dictionary<string,string>();
            SqlQueryParser sqlParser = new SqlQueryParser();
            #region Sql
            // Every call consumes one value from SEQ_VE_OCF_ORDERNO whether or not the caller
            // later uses it, so numbers may have gaps.
            sqlParser.Sql(
               @" SELECT SEQ_VE_OCF_ORDERNO.NEXTVAL FROM DUAL
                        ");
            #endregion
            DataTable dt = sqlParser.Query(dicParam,null);

            if (dt.Rows.Count <= 0)
            {
                throw new Exception("获取生成OCF顺序号错误！");
            }

            // The single column of the first row is the sequence value, returned as its string
            // form.
            return dt.Rows[0][0].ToString();
        }

        /// <summary>
        /// OCF订单导入通知通知处理采购单号是否有效
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable ExistCar_config_code(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlParser = new SqlQueryParser();         

            #region Sql          
            // Returns every view column for rows that match the configuration, colour, interior
            // colour and brand entries supplied; a non-empty result tells the caller the
            // combination exists.
            sqlParser.Sql(
                @"SELECT *
                          FROM V_VE_BASE_CARTYPECONFIGCOLOR G
                         WHERE 1 = 1
                        ");      
            sqlParser.Sql("CAR_CONFIG_CODE",
                        "   AND G.CAR_CONFIG_CODE = @CAR_CONFIG_CODE",
                         DbDataType.VarChar); 
            sqlParser.Sql("CAR_COLOR_CODE",
                        "   AND G.CAR_COLOR_CODE = @CAR_COLOR_CODE",
                         DbDataType.VarChar);
            sqlParser.Sql("CAR_INCOLOR_CODE",
                        "   AND G.CAR_INCOLOR_CODE = @CAR_INCOLOR_CODE",
                         DbDataType.VarChar);
            sqlParser.Sql("CAR_BRAND_CODE",
                        "   AND G.CAR_BRAND_CODE = @CAR_BRAND_CODE",
                         DbDataType.VarChar);
            #endregion

            return sqlParser.Query(dicParam, null);
        }

        /// <summary>
        /// OCF订单导入通知通知处理采购单号是否有效
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable ExistCar_config_codeAndDlr_Answer_Code(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlParser = new SqlQueryParser();

            #region Sql
            // Joins the dealer-configuration link table to the configuration and dealer tables so
            // a dealer can be matched by its answer code and a configuration by its code; the
            // IS_ENABLE conditions below apply to all three tables.
            sqlParser.Sql(
                @"SELECT DC.DLR_ID, DC.CAR_CONFIG_ID
                          FROM T_VE_DB_VE_ORG_CAR_CONFIG DC,
                               T_MDM_VE_CAR_CONFIG       CC,
                               T_MDM_ORG_DLR             OD
                         WHERE CC.CAR_CONFIG_ID = DC.CAR_CONFIG_ID
                           AND OD.DLR_ID = DC.DLR_ID
                        ");
            sqlParser.Sql("CAR_CONFIG_CODE",
                        "   AND CC.CAR_CONFIG_CODE = @CAR_CONFIG_CODE",
                         DbDataType.VarChar);
            sqlParser.Sql("DLR_ANSWER_CODE",
                        "   AND OD.DLR_ANSWER_CODE = @DLR_ANSWER_CODE",
                         DbDataType.VarChar);

            // These conditions are appended after the optional filters, so a disabled link,
            // configuration or dealer always excludes the row.
            sqlParser.Sql(@"   AND DC.IS_ENABLE = '1'
                           AND CC.IS_ENABLE = '1'
                           AND OD.IS_ENABLE = '1'
                        ");
            #endregion

            return sqlParser.Query(dicParam, null);
        }

        /// <summary>
        /// OCF订单导入通知通知处理判断授权
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable ExistDLRANDCar_config_idAuth(IDictionary<string, string> dicParam, DbTransaction tran)
        {
            SqlQueryParser sqlParser = new SqlQueryParser();

            #region Sql
            // Same join as the answer-code check, but filtered by ids and also returning the
            // dealer short name; note that the dictionary comes before the transaction in this
            // method's parameters, unlike the other transactional methods.
            sqlParser.Sql(
                @"SELECT DC.DLR_ID, DC.CAR_CONFIG_ID,OD.DLR_SHORT_NAME
                          FROM T_VE_DB_VE_ORG_CAR_CONFIG DC,
                               T_MDM_VE_CAR_CONFIG       CC,
                               T_MDM_ORG_DLR             OD
                         WHERE CC.CAR_CONFIG_ID = DC.CAR_CONFIG_ID
                           AND OD.DLR_ID = DC.DLR_ID
                        ");
            sqlParser.Sql("CAR_CONFIG_ID",
                        "   AND DC.CAR_CONFIG_ID = @CAR_CONFIG_ID",
                         DbDataType.VarChar);
            sqlParser.Sql("DLR_ID",
                       "   AND DC.DLR_ID = @DLR_ID",
                        DbDataType.VarChar);

            sqlParser.Sql(@"   AND DC.IS_ENABLE = '1'
                           AND CC.IS_ENABLE = '1'
                           AND OD.IS_ENABLE = '1'
                        ");
            #endregion

            return sqlParser.Query(dicParam, tran);
        }

        /// <summary>
        /// OCF订单导入 插入OCF OCF订单导入表
        /// </summary>
        /// <returns></returns>
        public int InsertOCFOrderIn(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // DLR_ANSWER_CODE is stored in DLR_CODE, and QueryWaitOCFOrder joins back on that
            // column against the dealer's DLR_ANSWER_CODE. BUILD_STATUS is always written as '1',
            // so an imported row becomes pending once IN_STATUS is also '1'.
            string strSql = @"INSERT INTO T_VE_BU_PUR_ORDER_IN
                (PUR_ORDER_IN_ID,
                 DLR_CODE,
                 DLR_SHORT_NAME,
                 PURCASH_TYPE_NAME,
                 VIN,
                 IN_STATUS,
                 BUILD_STATUS,
                 REMARK,
                 CAR_BRAND_CODE,
                 CREATED_DATE,
                 MODIFIER,
                 CREATOR,
                 LAST_UPDATED_DATE,
                 IS_ENABLE,
                 UPDATE_CONTROL_ID,
                 CAR_CONFIG_ID,
                 CAR_COLOR_ID,
                 CAR_INCOLOR_ID,
                 INTERVENE_WAY)
              VALUES
                (SYS_GUID(),
                 @DLR_ANSWER_CODE,
                 @DLR_SHORT_NAME,
                 @PURCASH_TYPE_NAME,
                 @VIN,
                 @IN_STATUS,
                 '1',
                 @REMARK,
                 @CAR_BRAND_CODE,
                 SYSDATE,
                 @USER_ID,
                 @USER_ID,
                 SYSDATE,
                 '1',
                 SYS_GUID(),
                 @CAR_CONFIG_ID,
                 @CAR_COLOR_ID,
                 @CAR_INCOLOR_ID,
                 @INTERVENE_WAY)";

            // All twelve named entries are bound as parameters; the affected-row count is returned
            // without a check, so the caller must handle a 0.
            int rtn = SqlQueryParser.Update(strSql, dicParam, tran, "DLR_ANSWER_CODE", "DLR_SHORT_NAME",
                                "PURCASH_TYPE_NAME", "VIN", "IN_STATUS", "REMARK", "CAR_BRAND_CODE", "USER_ID",
                                "CAR_CONFIG_ID", "CAR_COLOR_ID", "CAR_INCOLOR_ID", "INTERVENE_WAY");
            return rtn;
        }

        /// <summary>
        /// 查询待处理的OCF订单(分页)
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryWaitOCFOrder(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlParser = new SqlQueryParser();

            #region Sql          
            // Selects pending import rows (enabled, IN_STATUS '1', BUILD_STATUS '1') joined to the
            // dealer by answer code and to the product-price view by configuration, colours, brand
            // and dealer. DLR_STORE takes the answer code of one default stock house through
            // ROWNUM <= 1, so with several defaults any one of them may come back. PURCASH_TYPE_ID
            // is found from the imported cash type name. CAR_PRODUCT_PRICE is DLRPURPRICE minus
            // SUBSIDY with nulls as 0: 100000 and 5000 give 95000, and a null subsidy gives
            // 100000. The constant columns fill in display and selection defaults.
            sqlParser.Sql(
                @"SELECT 0 IS_SELECTED,
                               VP.CAR_BRAND_CODE,
                               VP.CAR_BRAND_CN,
                               OD.DLR_ID,
                               OD.DLR_SHORT_NAME,
                               (SELECT SH.ANSWER_CODE
                                  FROM T_VE_DB_CAR_STOCK_HOUSE SH
                                 WHERE SH.DLR_ID = OD.DLR_ID
                                   AND SH.IS_DEFAULT_ADDR = '1'
                                   AND ROWNUM <= 1) DLR_STORE,
                               '1' AS DELIMODE, /*送货方式*/
                               (SELECT PT.PURCASH_TYPE_ID
                                  FROM T_VE_DB_PURCASH_TYPE PT
                                 WHERE PT.PURCASH_TYPE_NAME = A.PURCASH_TYPE_NAME) PURCASH_TYPE_ID,
                               '' ETPT_CAR_NAME,
                               VP.CAR_SERIES_CNCODE, /*车系*/
                               VP.BASE_SERIES_CNCODE, /*基准车系*/
                               VP.SMALL_CAR_TYPE_CODE, /*车型*/
                               VP.CAR_CONFIG_CODE, /*18位码*/
                               VP.CAR_COLOR_NAMECODE, /*车身颜色*/
                               VP.CAR_INCOLOR_NAMECODE, /*内饰颜色*/
                               VP.COLORPRICE, /*颜色价格*/
                               VP.INCOLORPRICE, /*内饰价格*/
                               VP.CARRPRICE, /*车身单价*/
                               VP.SUBSIDY, /*补贴价*/
                               NVL(VP.DLRPURPRICE, 0) - NVL(VP.SUBSIDY, 0) CAR_PRODUCT_PRICE, /*总价*/
                               '0' VIN,
                               '' AREA_NAME,
                               VP.CAR_CONFIG_ID,
                               VP.CAR_COLOR_ID,
                               VP.CAR_INCOLOR_ID,
                               '0' CAR_ID,
                               '0' CAR_STOCK_HOUSE_ID,
                               '2' IF_ONLINE,
                               OD.COMP_TYPE,
                               '' CAR_HOUSE_NAME,
                               A.INTERVENE_WAY,
                               A.UPDATE_CONTROL_ID,
                               A.PUR_ORDER_IN_ID
                          FROM V_VE_PRODUCE         VP,
                               T_VE_BU_PUR_ORDER_IN A, /*采购单导入信息*/
                               T_MDM_ORG_DLR        OD
                         WHERE A.IS_ENABLE = '1'
                           AND A.IN_STATUS = '1'
                           AND A.BUILD_STATUS = '1'
                           AND VP.IS_ENABLE = '1'
                           AND VP.COLOR_IS_ENABLE = '1'
                           AND VP.INCOLOR_IS_ENABLE = '1'
                           AND A.DLR_CODE = OD.DLR_ANSWER_CODE /*关联条件*/
                           AND OD.DLR_ID <> 'HOST' /*不处理导入专营店为主机厂的数据*/
                           AND VP.CAR_CONFIG_ID = A.CAR_CONFIG_ID
                           AND VP.CAR_COLOR_ID = A.CAR_COLOR_ID
                           AND VP.CAR_INCOLOR_ID = A.CAR_INCOLOR_ID
                           AND A.CAR_BRAND_CODE = VP.CAR_BRAND_CODE
                           and VP.DLR_ID = OD.DLR_ID");
            // Unlike the other DLR_ID filters in this file, this one uses <>, so the given dealer
            // is excluded rather than selected; it works alongside the fixed exclusion of 'HOST'.
            sqlParser.Sql("DLR_ID",
                         "   AND OD.DLR_ID <> @DLR_ID" // 不处理导入专营店为主机厂的数据
                        , DbDataType.VarChar);
            // When CAR_BRAND_CODE_LIST is non-empty, the text from ToSqlInList is joined into an
            // IN clause on the imported brand code; without that entry, every brand is returned.
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                sqlParser.Sql("   AND A.CAR_BRAND_CODE IN (" + ToSqlInList(dicParam["CAR_BRAND_CODE_LIST"]) + ") ");
            }
            #endregion

            // QueryPage returns a dictionary of objects instead of a DataTable, and the same
            // dicParam carries both the filter values and whatever paging entries the parser
            // reads.
            return sqlParser.QueryPage(dicParam, null);
        }
    }
}
