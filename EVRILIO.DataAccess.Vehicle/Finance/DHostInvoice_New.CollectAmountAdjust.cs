/*
 * Reads invoice-application detail with dealer, region and car-model data and groups it by dealer
 * and car configuration. It also changes the amounts of an invoice collection record and carries
 * the change to the application records linked to it. The two adjusting methods share one sequence
 * on the caller's transaction: update the collection detail rows, update the linked application
 * detail amounts, re-sum each linked application master from its enabled details, re-sum the
 * collection details into the collection master under a version check, then require the master's
 * INV_AMOUNT to exceed RET_AMOUNT. A third method writes caller-supplied detail values row by row
 * under per-row version checks and puts their sums on the master. None of the methods commits or
 * rolls back; each signals failure by throwing and leaves the transaction to the caller.
 */
using System;
using System.Collections.Generic;
using EVRILIO.Tools;
using System.Data.Common;
using System.Collections;
using System.Data;
using System.Text;

namespace EVRILIO.DataAccess.Vehicle.Finance
{
	public partial class DHostInvoice_New
	{
        /// <summary>
        /// 查询经销商提报统计2
        /// </summary>
        public IDictionary<string, object> QueryDLRExtractStatistics2(IDictionary<string, string> dicData)
        {
            //先查出所有明细
            const string SQL = @"SELECT ROWNUM AS ROWNO, /*行号*/
                           A.INVOICE_APPLY_NO,
                           B.INVOICE_NO,
                           NVL(B.INVOICE_AMOUNT,0) INVOICE_AMOUNT,
                           F.TOTAL_MONEY_ALL,
                           C.AREA_ID,
                           C.AREA_NAME, /*地区*/
                           C.BIG_AREA_ID,
                           C.BIG_AREA_NAME, /*大区*/
                           C.SMALL_AREA_ID,
                           C.SMALL_AREA_NAME, /*小区*/
                           C.PROVINCE_ID,
                           C.PROVINCE_NAME, /*省份*/
                           C.CITY_ID,
                           C.CITY_NAME, /*城市*/
                           C.DLR_ID, /*专营店ID*/
                           C.DLR_SHORT_NAME, /*专营店简称*/
                           B.CAR_CONFIG_ID,
                           D.CAR_CONFIG_CODE,
                           D.SMALL_CAR_TYPE_ID,
                           E.SMALL_CAR_TYPE_CODE,
                           NVL(D.CAR_CONFIG_CN, D.CAR_CONFIG_CODE) AS CAR_CONFIG_CN, /*车型配置*/
                           NVL(E.SMALL_CAR_TYPE_CN, E.SMALL_CAR_TYPE_CODE) SMALL_CAR_TYPE_CN, /*车型*/
                           B.VIN
                      FROM T_VE_BU_INV_APPLY_M A
                      LEFT JOIN T_VE_BU_INV_APPLY_D B
                        ON A.INV_APPLY_M_ID = B.INV_APPLY_M_ID
                       AND B.IS_ENABLE = '1'
                      LEFT JOIN V_CYVATRA_DLR_ORG_VE C
                        ON C.DLR_ID = A.CUST_ID
                       AND C.IS_ENABLE = '1'
                      LEFT JOIN T_MDM_VE_CAR_CONFIG D
                        ON D.CAR_CONFIG_ID = B.CAR_CONFIG_ID
                       AND D.IS_ENABLE = '1'
                      LEFT JOIN T_MDM_SMALL_CAR_TYPE E
                        ON E.SMALL_CAR_TYPE_ID = D.SMALL_CAR_TYPE_ID
                       AND E.IS_ENABLE = '1'
                      LEFT JOIN T_VE_BU_INV_COLLECT_D F
                        ON F.INV_APPLY_D_ID=B.INV_APPLY_D_ID
                       AND F.IS_ENABLE = '1'
                     WHERE A.IS_ENABLE = '1'";
            // The inner query yields one row per enabled application detail, or one row with null
            // detail columns for an enabled application master that has none, because of the LEFT
            // JOIN. Each filter below is appended only when its key is present and non-empty.
            StringBuilder sb = new StringBuilder(SQL);
            if (dicData.ContainsKey("INVOICE_APPLY_NO_MIN") && !string.IsNullOrEmpty(dicData["INVOICE_APPLY_NO_MIN"]))
            {
                // String bounds are spliced into the SQL text with single quotes doubled, so a
                // quote in the value stays inside the literal. The comparison is textual, so 'A10'
                // sorts before 'A9'.
                sb.AppendFormat(" AND A.INVOICE_APPLY_NO >= '{0}'", dicData["INVOICE_APPLY_NO_MIN"].Replace("'", "''"));
            }
            if (dicData.ContainsKey("INVOICE_APPLY_NO_MAX") && !string.IsNullOrEmpty(dicData["INVOICE_APPLY_NO_MAX"]))
            {
                sb.AppendFormat(" AND A.INVOICE_APPLY_NO <= '{0}'", dicData["INVOICE_APPLY_NO_MAX"].Replace("'", "''"));
            }
            // This bound and the apply-date bounds test columns of the LEFT JOINed detail table B
            // inside WHERE, so when one is used, masters without any detail row drop out of the
            // result.
            if (dicData.ContainsKey("INVOICE_NO_MIN") && !string.IsNullOrEmpty(dicData["INVOICE_NO_MIN"]))
            {
                sb.AppendFormat(" AND B.INVOICE_NO >= '{0}'", dicData["INVOICE_NO_MIN"].Replace("'", "''"));
            }
            if (dicData.ContainsKey("INVOICE_NO_MAX") && !string.IsNullOrEmpty(dicData["INVOICE_NO_MAX"]))
            {
                sb.AppendFormat(" AND B.INVOICE_NO <= '{0}'", dicData["INVOICE_NO_MAX"].Replace("'", "''"));
            }
            if (dicData.ContainsKey("INVOICE_APPLY_DATE_MIN") && !string.IsNullOrEmpty(dicData["INVOICE_APPLY_DATE_MIN"]))
            {
                // The value is parsed with Convert.ToDateTime, which throws FormatException on
                // text it cannot read. It is written back into dicData as yyyy-MM-dd, so any time
                // of day is dropped and the caller's dictionary is changed.
                dicData["INVOICE_APPLY_DATE_MIN"] = Convert.ToDateTime(dicData["INVOICE_APPLY_DATE_MIN"]).ToString("yyyy-MM-dd");
                sb.AppendFormat(" AND B.INVOICE_APPLY_DATE >= TO_DATE('{0}','YYYY-MM-DD')", dicData["INVOICE_APPLY_DATE_MIN"]);
            }
            if (dicData.ContainsKey("INVOICE_APPLY_DATE_MAX") && !string.IsNullOrEmpty(dicData["INVOICE_APPLY_DATE_MAX"]))
            {
                dicData["INVOICE_APPLY_DATE_MAX"] = Convert.ToDateTime(dicData["INVOICE_APPLY_DATE_MAX"]).ToString("yyyy-MM-dd");
                // The upper bound is exclusive at the next midnight, so the whole end day is kept:
                // a maximum day D becomes < D + 1, which still includes a row stamped late on D.
                sb.AppendFormat(" AND B.INVOICE_APPLY_DATE < TO_DATE('{0}','YYYY-MM-DD') + 1", dicData["INVOICE_APPLY_DATE_MAX"]);
            }
            if (dicData.ContainsKey("INVOICE_DATE_MIN") && !string.IsNullOrEmpty(dicData["INVOICE_DATE_MIN"]))
            {
                dicData["INVOICE_DATE_MIN"] = Convert.ToDateTime(dicData["INVOICE_DATE_MIN"]).ToString("yyyy-MM-dd");
                // The same day-granular pair, applied to the master's INVOICE_DATE rather than the
                // detail's apply date.
                sb.AppendFormat(" AND A.INVOICE_DATE >= TO_DATE('{0}','YYYY-MM-DD')", dicData["INVOICE_DATE_MIN"]);
            }
            if (dicData.ContainsKey("INVOICE_DATE_MAX") && !string.IsNullOrEmpty(dicData["INVOICE_DATE_MAX"]))
            {
                dicData["INVOICE_DATE_MAX"] = Convert.ToDateTime(dicData["INVOICE_DATE_MAX"]).ToString("yyyy-MM-dd");
                sb.AppendFormat(" AND A.INVOICE_DATE < TO_DATE('{0}','YYYY-MM-DD')+1", dicData["INVOICE_DATE_MAX"]);
            }
            //按经销商车型分组
            SqlQueryParser sqlParser = new SqlQueryParser();
            // The detail query becomes subquery R, grouped by dealer, car configuration and small
            // car type. Names are taken with MAX because they are not group keys. WM_CONCAT joins
            // the group's application numbers into one string. COUNT DISTINCT counts each
            // application once however many vehicles it has, COUNT(R.VIN) counts only rows with a
            // VIN, and a missing collection total adds as 0. Example: two applications for one
            // configuration, with 3 and 2 VINs, give one row with INVOICE_APPLY_NO_NUM 2 and
            // CAR_NUM 5.
            sqlParser.Sql(string.Format(@"SELECT 0 AS ROWNO,
                       MAX(R.AREA_NAME) AS AREA_NAME,
                       MAX(R.BIG_AREA_NAME) AS BIG_AREA_NAME,
                       MAX(R.SMALL_AREA_NAME) AS SMALL_AREA_NAME,
                       MAX(R.PROVINCE_NAME) AS PROVINCE_NAME,
                       MAX(R.CITY_NAME) AS CITY_NAME,
                       MAX(R.DLR_SHORT_NAME) AS DLR_SHORT_NAME,
                       MAX(R.CAR_CONFIG_CN) AS CAR_CONFIG_CN,
                       MAX(R.SMALL_CAR_TYPE_CN) AS SMALL_CAR_TYPE_CN,
                       R.DLR_ID,
                       R.CAR_CONFIG_ID,
                       R.SMALL_CAR_TYPE_ID,
                       WM_CONCAT(R.INVOICE_APPLY_NO) INVOICE_APPLY_NO,
                       COUNT(DISTINCT R.INVOICE_APPLY_NO) INVOICE_APPLY_NO_NUM,
                       SUM(NVL(R.TOTAL_MONEY_ALL,0)) TOTAL_MONEY_ALL,
                       COUNT(R.VIN) AS CAR_NUM
                  FROM ({0}) R
                 GROUP BY R.DLR_ID, R.CAR_CONFIG_ID, R.SMALL_CAR_TYPE_ID", sb.ToString()));
           
            IDictionary<string, object> dicResult;
            // Paging is used only when both PAGE_NO and PAGE_NUM keys exist. Otherwise the whole
            // result is queried and wrapped in a new dictionary under DT_RESULT.
            if(dicData.ContainsKey(StaticConstant.PAGE_NO)&&dicData.ContainsKey(StaticConstant.PAGE_NUM))
            dicResult = sqlParser.QueryPage(dicData, null);
            else
            {
                dicResult=new Dictionary<string,object>();
                dicResult[StaticConstant.DT_RESULT] = sqlParser.Query(dicData, null);
            }
            return dicResult;
        }
        /// <summary>
        /// 调整发票汇总金额
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData">价格数据（发票汇总主单ID：COLLECT_INVOICE_M_ID；折扣金额CAR_PRICE（正为调增，负为调减））</param>
        /// <returns>修改结果</returns>
        public IDictionary<string, object> AlterCollectInvoiceAmt(DbTransaction tran, IDictionary<string, string> dicData)
        {
            //修改明细，发票汇总的折扣金额
             decimal money = Convert.ToDecimal(dicData["CAR_PRICE"]);
             // Only detail rows of this master that have a car configuration code and
             // DISCOUNT_ITEM_FLAG '0' change, so discount rows keep their amounts. The adjustment
             // is subtracted from the unit price. Every SET expression reads the row's pre-update
             // values: totals are built from old price minus adjustment, and the PRE_ columns keep
             // the first pre-adjustment values once set. Example: QTY 2, price 100000, adjustment
             // 5000 and TAX_RATE 0.13 give price 95000, total 190000, untaxed 168141.59 and tax
             // 21858.41.
             string modifystr = @"UPDATE T_VE_BU_INV_COLLECT_D A
                           SET A.CAR_PRICE         = A.CAR_PRICE - (@CAR_PRICE*1) /*单价（车价）*/,
                               A.TOTAL_MONEY_ALL   = NVL(A.QTY,0) * (A.CAR_PRICE - (@CAR_PRICE*1))  /*总金额（含税，折扣金额）*/,
                               A.TOTAL_MONEY_NOTAX = NVL(A.QTY,0) * (A.CAR_PRICE - (@CAR_PRICE*1)) / (1+@TAX_RATE) /*金额（不含税）*/,
                               A.TAX_MONEY         = NVL(A.QTY,0) * (A.CAR_PRICE - (@CAR_PRICE*1)) - (NVL(A.QTY,0) * (A.CAR_PRICE - (@CAR_PRICE*1)) / (1+@TAX_RATE)) /*税额*/,
                               A.PRE_CAR_PRICE = NVL( A.PRE_CAR_PRICE,A.CAR_PRICE ),
                               A.PRE_TOTAL_MONEY_ALL=NVL(A.PRE_TOTAL_MONEY_ALL,TOTAL_MONEY_ALL),
                               A.MODIFIER          = @MODIFIER /*最后更新人员*/,
                               A.LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/
                         WHERE A.COLLECT_INVOICE_M_ID = @COLLECT_INVOICE_M_ID AND A.CAR_CONFIG_CODE IS NOT NULL  AND A.DISCOUNT_ITEM_FLAG='0'";//发票汇总明细主ID,折扣项金额不变,没有障碍物费用这一条
             // MODIFIER, CAR_PRICE, TAX_RATE and COLLECT_INVOICE_M_ID are bound from dicData. The
             // next step overwrites this row count, so zero matching detail rows does not stop the
             // method.
             int result = SqlQueryParser.Update(modifystr, dicData, tran, 
                 "MODIFIER", "CAR_PRICE", "TAX_RATE", "COLLECT_INVOICE_M_ID");

            //修改计费结算申请单明细,申请单CAR_PRICE = 计费结算申请单明细项目金额 
            modifystr = @"UPDATE T_VE_BU_INV_APPLY_D A
                           SET A.INVOICE_AMOUNT = A.INVOICE_AMOUNT - (@CAR_PRICE*1)
                         WHERE A.IS_ENABLE = '1'
                           AND EXISTS
                         (SELECT 1
                                  FROM T_VE_BU_INV_APPLY_M B
                                 WHERE A.INV_APPLY_M_ID = B.INV_APPLY_M_ID
                                   AND B.COLLECT_INVOICE_ID = @COLLECT_INVOICE_M_ID)";
            // The same amount is subtracted once from the INVOICE_AMOUNT of every enabled detail
            // of every application master whose COLLECT_INVOICE_ID is this collection. Example: an
            // adjustment of 5000 applied to linked details of 80000 and 60000 leaves 75000 and
            // 55000.
            result = SqlQueryParser.Update(modifystr, dicData, tran,"CAR_PRICE","COLLECT_INVOICE_M_ID");
            
            //修改计费结算申请单主单,主单金额从明细表取和
            modifystr = @"UPDATE T_VE_BU_INV_APPLY_M A
                           SET A.INV_APPLY_AMOUNT =
                               (SELECT NVL(SUM(B.INVOICE_AMOUNT), 0)
                                  FROM T_VE_BU_INV_APPLY_D B
                                 WHERE B.INV_APPLY_M_ID = A.INV_APPLY_M_ID
                                   AND B.IS_ENABLE = '1')
                         WHERE A.IS_ENABLE = '1'
                           AND A.COLLECT_INVOICE_ID = @COLLECT_INVOICE_M_ID";
            // Each linked enabled master's INV_APPLY_AMOUNT becomes the sum of its enabled
            // details, or 0 when none remain. This row count is the one checked, so a collection
            // with no linked enabled application master aborts.
            result = SqlQueryParser.Update(modifystr, dicData, tran, "COLLECT_INVOICE_M_ID");
            if (result == 0) {
                throw new Exception("@没有调整的单据！");
            }
            //计算发票汇总金额
            SqlQueryParser sqlParser = new SqlQueryParser();
            // Totals are re-read from every detail row of the collection, including discount rows
            // and rows the update skipped. The query runs inside the same transaction, so it sees
            // the uncommitted changes made above.
            sqlParser.Sql(@"SELECT SUM(A.TOTAL_MONEY_ALL) AS TOTAL_MONEY_ALL /*总金额（含税，折扣金额）*/,
                               SUM(A.TOTAL_MONEY_NOTAX) AS TOTAL_MONEY_NOTAX /*金额（不含税）*/,
                               SUM(A.TAX_MONEY) AS TAX_MONEY /*税额*/
                          FROM T_VE_BU_INV_COLLECT_D A
                         WHERE 1 = 1
                        ");
            sqlParser.Condition("COLLECT_INVOICE_M_ID", " AND A.COLLECT_INVOICE_M_ID = @COLLECT_INVOICE_M_ID", DbDataType.String);
            
            var dt = sqlParser.Query(dicData, tran);
            // An aggregate query without GROUP BY always returns one row. When no detail matches,
            // each SUM is DBNull, and ToString turns it into an empty string.
            dicData["TOTAL_MONEY_ALL"] = dt.Rows[0]["TOTAL_MONEY_ALL"].ToString();
            dicData["TOTAL_MONEY_NOTAX"] = dt.Rows[0]["TOTAL_MONEY_NOTAX"].ToString();
            dicData["TAX_MONEY"] = dt.Rows[0]["TAX_MONEY"].ToString();
            //修改发票汇总主表
            StringBuilder modifySb = new StringBuilder();
            // The update matches only while UPDATE_CONTROL_ID still equals the value the caller
            // read, and it issues a new SYS_GUID, so an edit made since that read matches no row.
            // INV_AMOUNT and TOTAL_MONEY_ALL both get the re-summed total.
            modifySb.Append(@"UPDATE T_VE_BU_INV_COLLECT_M A
                               SET A.MODIFIER          = @MODIFIER, /*最后更新人员*/
                                   A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                                   A.UPDATE_CONTROL_ID = SYS_GUID(), /*并发控制字段*/
                                   A.INV_AMOUNT= @TOTAL_MONEY_ALL, /*总金额*/
                                   A.TOTAL_MONEY_NOTAX = @TOTAL_MONEY_NOTAX, /*金额（不含税）*/
                                   A.TOTAL_MONEY_ALL   = @TOTAL_MONEY_ALL, /*总金额*/
                                   A.TAX_MONEY         = @TAX_MONEY, /*税额*/
                                   A.IS_EDITED         = '1'/*修改状态*/
                             WHERE COLLECT_INVOICE_M_ID = @COLLECT_INVOICE_M_ID
                               AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID");
            string[] collectInvoiceKeys = new[] 
                { 
                    "COLLECT_INVOICE_M_ID"
                    ,"UPDATE_CONTROL_ID"
                    ,"MODIFIER"
                    ,"TOTAL_MONEY_NOTAX"
                    ,"TOTAL_MONEY_ALL"
                    ,"TAX_MONEY"
                };
            int collectInvoiceResult = SqlQueryParser.Update(modifySb.ToString(), dicData, tran, collectInvoiceKeys);
            // Zero rows means an unknown id or a stale version. The exception leaves the earlier
            // detail and application updates for the caller's transaction to undo.
            if (collectInvoiceResult == 0) {
                throw new Exception("修改发票汇总主单失败！");
            }
            //验证发票汇总金额是否小于折扣金额：发票汇总金额<折扣项费用之和
            sqlParser.Clear();
            // A row comes back only when INV_AMOUNT is strictly greater than RET_AMOUNT. An empty,
            // non-null result means the new total is less than or equal to RET_AMOUNT, or one of
            // them is null, and that aborts. Example: 300000 against 300000 returns no row and
            // throws.
            sqlParser.Sql(@"SELECT INV_AMOUNT,RET_AMOUNT
                          FROM T_VE_BU_INV_COLLECT_M A
                         WHERE INV_AMOUNT>RET_AMOUNT
                        ");
            sqlParser.Condition("COLLECT_INVOICE_M_ID", " AND A.COLLECT_INVOICE_M_ID = @COLLECT_INVOICE_M_ID", DbDataType.String);
            var dt1 = sqlParser.Query(dicData, tran);
            if (dt1 != null && dt1.Rows.Count <= 0) {
                throw new Exception("发票汇总金额小于折扣金额，不合法！");
            }
            // Success returns an empty dictionary. The re-summed totals are left in the caller's
            // dicData.
            return new Dictionary<string, object>();
        }

        /// <summary>
        /// 重算更新单价和費用
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="COLLECT_INVOICE_M_ID">发票汇总主表ID</param>
        /// <param name="UPDATE_CONTROL_ID">发票汇总主表版本ID</param>
        /// <param name="PNAME">折扣项目</param>
        /// <returns>是否成功</returns>
        public int ReadjustCollectInvoiceAmt(DbTransaction tran,string COLLECT_INVOICE_M_ID,string UPDATE_CONTROL_ID,string PNAME)
        {
            // Bind values go into a local dictionary, so nothing is written back to the caller.
            // This method never sets MODIFIER.
            IDictionary<string, string> dicData=new Dictionary<string,string>();
            dicData["COLLECT_INVOICE_M_ID"] = COLLECT_INVOICE_M_ID;
            dicData["UPDATE_CONTROL_ID"] = UPDATE_CONTROL_ID;
            dicData["PNAME"] = PNAME;
            //修改明细，发票汇总的折扣金额
            string modifystr = @"UPDATE T_VE_BU_INV_COLLECT_D A
                   SET A.TOTAL_MONEY_ALL     = NVL(A.QTY, 0) * A.CAR_PRICE /*总金额（含税，折扣金额）*/,
                       A.TOTAL_MONEY_NOTAX   = NVL(A.QTY, 0) * A.CAR_PRICE /
                                               (1 + NVL((SELECT TO_NUMBER(MAX(M.TAX_RATE))
                                                          FROM T_VE_BU_INV_COLLECT_M M
                                                         WHERE M.COLLECT_INVOICE_M_ID =
                                                               A.COLLECT_INVOICE_M_ID),
                                                        0.17)) /*金额（不含税）*/,
                       A.TAX_MONEY           = NVL(A.QTY, 0) * A.CAR_PRICE -
                                               (NVL(A.QTY, 0) * A.CAR_PRICE /
                                                (1 + NVL((sELECT TO_NUMBER(MAX(M.TAX_RATE))
                                                           FROM T_VE_BU_INV_COLLECT_M M
                                                          WHERE M.COLLECT_INVOICE_M_ID =
                                                                A.COLLECT_INVOICE_M_ID),
                                                         0.17))) /*税额*/,
                       A.PRE_CAR_PRICE       = NVL(A.PRE_CAR_PRICE, A.CAR_PRICE),
                       A.PRE_TOTAL_MONEY_ALL = NVL(A.PRE_TOTAL_MONEY_ALL, TOTAL_MONEY_ALL),
                       A.LAST_UPDATED_DATE   = SYSDATE /*最后更新时间*/
                 WHERE A.COLLECT_INVOICE_M_ID = @COLLECT_INVOICE_M_ID
                   AND A.PNAME = @PNAME
                   AND A.CAR_CONFIG_CODE IS NOT NULL
                   AND A.DISCOUNT_ITEM_FLAG = '0'";//发票汇总明细主ID,折扣项金额不变,没有障碍物费用这一条
            // Unlike the adjustment method, CAR_PRICE is kept and only the totals are rebuilt,
            // limited to rows with the given PNAME. The tax rate is read per row from the master's
            // TAX_RATE and falls back to 0.17 when that is null. Example: QTY 3 and price 1000
            // with no master rate give total 3000, untaxed 2564.10 and tax 435.90.
            int result = SqlQueryParser.Update(modifystr, dicData, tran, "COLLECT_INVOICE_M_ID", "PNAME");

            //修改计费结算申请单明细,申请单CAR_PRICE = 计费结算申请单明细项目金额 
            modifystr = @"UPDATE T_VE_BU_INV_APPLY_D A
                           SET A.INVOICE_AMOUNT = NVL((SELECT TO_NUMBER(MAX(CD.CAR_PRICE))
                                                        FROM T_VE_BU_INV_COLLECT_D CD
                                                       WHERE CD.COLLECT_INVOICE_M_ID = @COLLECT_INVOICE_M_ID AND CD.PNAME = @PNAME),
                                                      0)
                         WHERE A.IS_ENABLE = '1'
                           AND EXISTS
                         (SELECT 1
                                  FROM T_VE_BU_INV_APPLY_M B
                                 WHERE A.INV_APPLY_M_ID = B.INV_APPLY_M_ID
                                   AND B.COLLECT_INVOICE_ID = @COLLECT_INVOICE_M_ID)";
            // Every enabled detail of every linked application master gets the same value: the
            // largest CAR_PRICE among collection detail rows with this PNAME, or 0 when there are
            // none. Example: PNAME rows priced 1000 and 1200 set each linked INVOICE_AMOUNT to
            // 1200.
            result = SqlQueryParser.Update(modifystr, dicData, tran, "COLLECT_INVOICE_M_ID", "PNAME");

            //修改计费结算申请单主单,主单金额从明细表取和
            modifystr = @"UPDATE T_VE_BU_INV_APPLY_M A
                           SET A.INV_APPLY_AMOUNT =
                               (SELECT NVL(SUM(B.INVOICE_AMOUNT), 0)
                                  FROM T_VE_BU_INV_APPLY_D B
                                 WHERE B.INV_APPLY_M_ID = A.INV_APPLY_M_ID
                                   AND B.IS_ENABLE = '1')
                         WHERE A.IS_ENABLE = '1'
                           AND A.COLLECT_INVOICE_ID = @COLLECT_INVOICE_M_ID";
            // This re-sums linked application masters as the adjustment method does; if no master
            // is updated, the method throws.
            result = SqlQueryParser.Update(modifystr, dicData, tran, "COLLECT_INVOICE_M_ID");
            if (result == 0)
            {
                throw new Exception("@没有调整的单据！");
            }
            //计算发票汇总金额
            SqlQueryParser sqlParser = new SqlQueryParser();
            // Totals again come from all detail rows of the collection, read inside the
            // transaction after the updates above.
            sqlParser.Sql(@"SELECT SUM(A.TOTAL_MONEY_ALL) AS TOTAL_MONEY_ALL /*总金额（含税，折扣金额）*/,
                               SUM(A.TOTAL_MONEY_NOTAX) AS TOTAL_MONEY_NOTAX /*金额（不含税）*/,
                               SUM(A.TAX_MONEY) AS TAX_MONEY /*税额*/
                          FROM T_VE_BU_INV_COLLECT_D A
                         WHERE 1 = 1
                        ");
            sqlParser.Condition("COLLECT_INVOICE_M_ID", " AND A.COLLECT_INVOICE_M_ID = @COLLECT_INVOICE_M_ID", DbDataType.String);

            var dt = sqlParser.Query(dicData, tran);
            dicData["TOTAL_MONEY_ALL"] = dt.Rows[0]["TOTAL_MONEY_ALL"].ToString();
            dicData["TOTAL_MONEY_NOTAX"] = dt.Rows[0]["TOTAL_MONEY_NOTAX"].ToString();
            dicData["TAX_MONEY"] = dt.Rows[0]["TAX_MONEY"].ToString();
            //修改发票汇总主表
            StringBuilder modifySb = new StringBuilder();
            // The update is guarded by the UPDATE_CONTROL_ID passed in, and a new version is
            // issued. Unlike the adjustment method, it leaves MODIFIER unchanged.
            modifySb.Append(@"UPDATE T_VE_BU_INV_COLLECT_M A
                               SET A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                                   A.UPDATE_CONTROL_ID = SYS_GUID(), /*并发控制字段*/
                                   A.INV_AMOUNT= @TOTAL_MONEY_ALL, /*总金额*/
                                   A.TOTAL_MONEY_NOTAX = @TOTAL_MONEY_NOTAX, /*金额（不含税）*/
                                   A.TOTAL_MONEY_ALL   = @TOTAL_MONEY_ALL, /*总金额*/
                                   A.TAX_MONEY         = @TAX_MONEY, /*税额*/
                                   A.IS_EDITED         = '1'/*修改状态*/
                             WHERE COLLECT_INVOICE_M_ID = @COLLECT_INVOICE_M_ID
                               AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID");
            string[] collectInvoiceKeys = new[] 
                { 
                    "COLLECT_INVOICE_M_ID"
                    ,"UPDATE_CONTROL_ID"
                    ,"TOTAL_MONEY_NOTAX"
                    ,"TOTAL_MONEY_ALL"
                    ,"TAX_MONEY"
                };
            int collectInvoiceResult = SqlQueryParser.Update(modifySb.ToString(), dicData, tran, collectInvoiceKeys);
            if (collectInvoiceResult == 0)
            {
                throw new Exception("修改发票汇总主单失败！");
            }
            //验证发票汇总金额是否小于折扣金额：发票汇总金额<折扣项费用之和
            sqlParser.Clear();
            // This repeats the INV_AMOUNT > RET_AMOUNT check; an empty, non-null result throws.
            sqlParser.Sql(@"SELECT INV_AMOUNT,RET_AMOUNT
                          FROM T_VE_BU_INV_COLLECT_M A
                         WHERE INV_AMOUNT>RET_AMOUNT
                        ");
            sqlParser.Condition("COLLECT_INVOICE_M_ID", " AND A.COLLECT_INVOICE_M_ID = @COLLECT_INVOICE_M_ID", DbDataType.String);
            var dt1 = sqlParser.Query(dicData, tran);
            if (dt1 != null && dt1.Rows.Count <= 0)
            {
                throw new Exception("发票汇总金额小于折扣金额，不合法！");
            }
            // Every completed path returns 1 and every failure throws, so the value carries no
            // other information.
            return 1;
        }

        /// <summary>
        /// 修改发票汇总金额
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData">待修改的明细ALTERDATA：包括CAR_PRICE（单价）,COLLECT_INVOICE_D_ID（发票汇总明细）</param>
        /// <returns>修改结果</returns>
        public string AlterCollectInvoiceAmount(System.Data.Common.DbTransaction tran, IDictionary<string, object> dicData)
        {
            // ALTERDATA is expected to be a DataTable whose rows carry CAR_PRICE, the three amount
            // columns, COLLECT_INVOICE_D_ID and UPDATE_CONTROL_ID. The amounts are written as
            // given, not recomputed from price and quantity.
            if (!dicData.ContainsKey("ALTERDATA")  )
                throw new Exception("没有传入修改后的数据“ALTERDATA”(DataTable)");
            string strSql;
             DataTable dt = dicData["ALTERDATA"] as System.Data.DataTable;
             // One parameter dictionary is reused for every row and then for the master, so each
             // pass overwrites the previous values.
             Dictionary<string, string> dicParmsSql = new Dictionary<string, string>();
             // USER_ID, and later COLLECT_INVOICE_M_ID, are read through the indexer. A missing
             // key throws KeyNotFoundException, and for COLLECT_INVOICE_M_ID that happens only
             // after the detail rows are written.
             dicParmsSql["USER_ID"] = dicData["USER_ID"].ToString();
             // Running double sums of the rows' amounts; they become the master totals.
             double totalMoneyAll = 0;
             double totalMoneyNoTax = 0;
             double totalTaxMoney = 0;
             double temp;
             int iRecord;
            foreach (DataRow dr in dt.Rows) 
            {
                dicParmsSql["CAR_PRICE"] = dr["CAR_PRICE"].ToString();
                dicParmsSql["TOTAL_MONEY_ALL"] = dr["TOTAL_MONEY_ALL"].ToString();
                dicParmsSql["TOTAL_MONEY_NOTAX"] = dr["TOTAL_MONEY_NOTAX"].ToString();
                dicParmsSql["TAX_MONEY"] = dr["TAX_MONEY"].ToString();
                dicParmsSql["COLLECT_INVOICE_D_ID"] = dr["COLLECT_INVOICE_D_ID"].ToString();
                dicParmsSql["UPDATE_CONTROL_ID"] = dr["UPDATE_CONTROL_ID"].ToString();
                
              
                // When the text is empty or unreadable, double.TryParse sets temp to 0, so that
                // value adds nothing to the sum while the raw text is still bound to the row
                // update. Example: "1000.5" and "" add up to 1000.5.
                double.TryParse(dicParmsSql["TOTAL_MONEY_ALL"], out temp);
                totalMoneyAll += temp;
                double.TryParse(dicParmsSql["TOTAL_MONEY_NOTAX"],out temp);
                totalMoneyNoTax += temp;
                double.TryParse(dicParmsSql["TAX_MONEY"], out temp);
                totalTaxMoney += temp;
                //修改发票汇总明细
                strSql = @"UPDATE T_VE_BU_INV_COLLECT_D A
                           SET A.CAR_PRICE         = @CAR_PRICE /*单价（车价）*/,
                               A.TOTAL_MONEY_ALL   = @TOTAL_MONEY_ALL  /*总金额（含税，折扣金额）*/,
                               A.TOTAL_MONEY_NOTAX = @TOTAL_MONEY_NOTAX /*金额（不含税）*/,
                               A.TAX_MONEY         = @TAX_MONEY /*税额*/,
                               A.PRE_CAR_PRICE = NVL(A.PRE_CAR_PRICE,A.CAR_PRICE),
                               A.PRE_TOTAL_MONEY_ALL=NVL(A.PRE_TOTAL_MONEY_ALL,TOTAL_MONEY_ALL),
                               A.MODIFIER          = @USER_ID /*最后更新人员*/,
                               A.UPDATE_CONTROL_ID = SYS_GUID(),
                               A.LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/
                         WHERE A.COLLECT_INVOICE_D_ID = @COLLECT_INVOICE_D_ID
                           AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";
                // Each detail row must still carry the version the client read, and a mismatch
                // throws ConcurrencyException. The row's UPDATE_CONTROL_ID is then replaced with
                // a new value.
                iRecord = SqlQueryParser.Update(strSql, dicParmsSql, tran, "USER_ID", "CAR_PRICE", "TOTAL_MONEY_ALL", "TOTAL_MONEY_NOTAX", "TAX_MONEY", "COLLECT_INVOICE_D_ID", "UPDATE_CONTROL_ID");
                if (iRecord <= 0)
                {
                    throw new ConcurrencyException();
                }
            }
            //修改发票汇总主表
            strSql = @"UPDATE T_VE_BU_INV_COLLECT_M A
                               SET A.MODIFIER          = @USER_ID, /*最后更新人员*/
                                   A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                                   A.UPDATE_CONTROL_ID = SYS_GUID(), /*并发控制字段*/
                                   A.INV_AMOUNT        = @TOTAL_MONEY_ALL, /*总金额*/
                                   A.TOTAL_MONEY_NOTAX = @TOTAL_MONEY_NOTAX, /*金额（不含税）*/
                                   A.TOTAL_MONEY_ALL   = @TOTAL_MONEY_ALL, /*总金额*/
                                   A.TAX_MONEY         = @TAX_MONEY, /*税额*/
                                   A.IS_EDITED         = '1'/*修改状态*/
                             WHERE A.COLLECT_INVOICE_M_ID = @COLLECT_INVOICE_M_ID";
            // The master gets the sums of the ALTERDATA rows only, so its detail rows that are not
            // in ALTERDATA do not count toward these totals.
            dicParmsSql["TOTAL_MONEY_ALL"] = totalMoneyAll.ToString();
            dicParmsSql["TOTAL_MONEY_NOTAX"] = totalMoneyNoTax.ToString();
            dicParmsSql["TAX_MONEY"] = totalTaxMoney.ToString();
            dicParmsSql["COLLECT_INVOICE_M_ID"] = dicData["COLLECT_INVOICE_M_ID"].ToString();
            // The master update has no version check. Only a missing master, zero rows, raises
            // ConcurrencyException, and the detail updates stay in the caller's transaction for it
            // to undo.
            iRecord = SqlQueryParser.Update(strSql, dicParmsSql, tran, "USER_ID", "TOTAL_MONEY_NOTAX", "TOTAL_MONEY_ALL", "TAX_MONEY", "COLLECT_INVOICE_M_ID");
            if (iRecord == 0) throw new ConcurrencyException();
            // Success returns an empty string.
            return "";
        }
	}
}
