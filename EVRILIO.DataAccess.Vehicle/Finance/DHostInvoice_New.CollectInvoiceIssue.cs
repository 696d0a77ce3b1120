/*
 * Registers invoice numbers against collective billing records, with every write going through the
 * caller's DbTransaction. IssueCollectInvoice finds the collect master by its bill number and adds
 * an import row only when none exists for that invoice number and PNAME. It then stamps the master
 * with the invoice number and date, and sets status '40' on the linked application headers and
 * detail lines. IssueCollectInvoice_Excel checks and normalizes the invoice number and date, then
 * inserts or updates unlinked import rows matched by model, invoice number and date, and copies
 * tax details onto masters carrying that invoice. Both methods write back into dicData and return
 * an empty dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Data.Odbc;
using System.Data.OleDb;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;


namespace EVRILIO.DataAccess.Vehicle.Finance
{
    public partial class DHostInvoice_New
    {
        #region 发票登录

        #region 汇总发票号登记
        /// <summary>
        /// 汇总发票号登记
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicData">界面数据</param>
        /// <returns></returns>
        public IDictionary<string, object> IssueCollectInvoice(DbTransaction tran,
            IDictionary<string, string> dicData)
        {
            StringBuilder strSql = new StringBuilder();
            // Row prefix for error messages: with ROWNO "3" it becomes "@第3行，"; without ROWNO it
            // is just "@".
            string row = dicData.ContainsKey("ROWNO") ? "@第" + dicData["ROWNO"] + "行，" : "@";
            SqlQueryParser sqlQuery = new SqlQueryParser();
            //首先找到对应主
            sqlQuery.Clear();
            // INVOICE_NO and PNAME are placed straight into the SQL text, with each single quote
            // doubled so a value like O'X becomes O''X inside the literal. IMPORT_NUM counts
            // enabled import rows that share this master's COLLECT_BILL_NO, invoice number and
            // PNAME.
            sqlQuery.Sql(@"SELECT A.COLLECT_INVOICE_M_ID,
                               A.UPDATE_CONTROL_ID,
                               A.INVOICE_NO,
                               A.ASTATUS,
                               A.CAR_BRAND_CODE,
                               A.INV_AMOUNT,
                               (SELECT COUNT(1)
                                  FROM T_VE_DB_INVOICE_IMPORT I
                                 WHERE I.COLLECT_BILL_NO = A.COLLECT_BILL_NO
                                   AND I.INVOICE_NO = '{0}'
                                   AND I.PNAME = '{1}'
                                   AND I.IS_ENABLE = '1') IMPORT_NUM
                          FROM T_VE_BU_INV_COLLECT_M A
                         WHERE A.IS_ENABLE = '1'
                           ".FormatWith((dicData["INVOICE_NO"] ?? "").Replace("'", "''"), (dicData["PNAME"] ?? "").Replace("'", "''")));
            //汇总开票单编号
            sqlQuery.Condition("COLLECT_BILL_NO", " AND A.COLLECT_BILL_NO = @COLLECT_BILL_NO");

            // The COLLECT_BILL_NO condition is registered against the dicData key of the same name
            // and bound from it during the query.
            DataTable dtColl = sqlQuery.Query(dicData);

            // An unknown bill number stops the whole registration before anything is written. If
            // several masters match, only the first row is used from here on.
            if (dtColl == null || dtColl.Rows.Count <= 0)
            {
                throw new Exception(row + "汇总编号“{0}”不存在！"
                    .FormatWith(dicData["COLLECT_BILL_NO"]));
            }
            //开票框里填入的总金额
            //SAP返回的总金额            
            if (Convert.ToDouble(dtColl.Rows[0]["INV_AMOUNT"]).ToString("0.00") != Convert.ToDouble(dicData["GROU_MONEY"]).ToString("0.00"))
            {
            }
            // Copies the brand from the master into dicData, because the import insert below binds
            // @CAR_BRAND_CODE from there rather than from the screen data.
            dicData["CAR_BRAND_CODE"] = dtColl.Rows[0]["CAR_BRAND_CODE"].ToString();
            // IMPORT_NUM "0" means no import row yet for this bill, invoice and PNAME. A repeat
            // call with the same values skips the insert and goes straight to the master and
            // application updates.
            if (dtColl.Rows[0]["IMPORT_NUM"].ToString() == "0")
            {
                //插入子表,条件是1对多
                strSql.Clear();
                // IMPORT_ID and UPDATE_CONTROL_ID come from SYS_GUID() and the dates from SYSDATE,
                // so neither has to be supplied. INVOICE_DATE must be in YYYY-MM-DD form for
                // TO_DATE to accept it.
                strSql.Append(@"INSERT INTO T_VE_DB_INVOICE_IMPORT(IMPORT_ID,                    
                            CAR_BRAND_CODE,
                            INVOICE_NO,
                            COLLECT_BILL_NO,
                            INVOICE_DATE,
                            GROU_MONEY,
                            GROUP_NOTAX_MONEY,
                            GROUP_TAX,
                            COLLECT_NUM,
                            CREATOR,
                            CREATED_DATE,
                            MODIFIER,
                            LAST_UPDATED_DATE,
                            UPDATE_CONTROL_ID,
                            RET_AMOUNT,
	                        RET_AMOUNT_TAX	,
	                        PNAME,	
	                        CAR_TYPE_PRICE	,
	                        CAR_TYPE_TAX,
                            MODEL_NAME
                            )
                            VALUES(SYS_GUID(),/*导入记录ID*/
                            @CAR_BRAND_CODE,/*品牌编码*/
                            @INVOICE_NO,/*发票号 8位发票号*/
                            @COLLECT_BILL_NO,/*申请单号*/
                            TO_DATE(@INVOICE_DATE, 'YYYY-MM-DD'),/*开票日期*/
                            @GROU_MONEY,/*总金额*/
                            @GROUP_NOTAX_MONEY,/*不含税金额*/
                            @GROUP_TAX,/*税额*/
                            @COLLECT_NUM,/*数量*/
                            @USER_ID,/*创建人*/
                            SYSDATE,/*创建时间*/
                            @USER_ID,/*最后更新人员*/
                            SYSDATE,/*最后更新时间*/
                            SYS_GUID(), /*并发控制字段*/
                            @RET_AMOUNT,/*折扣返利金额*/
	                        @RET_AMOUNT_TAX	,/*折扣返利税额*/
	                        @PNAME	,/*14位车型码*/
	                        @CAR_TYPE_PRICE	,/*车型金额*/
	                        @CAR_TYPE_TAX ,/*车型税额*/
                            'VE'
                            )");
                // Lists the dicData keys bound to the statement's @ parameters. USER_ID feeds both
                // the creator and the modifier columns.
                string[] changeName = new string[] {
                "INVOICE_NO",//发票号码
				"CAR_BRAND_CODE",//品牌
				"COLLECT_BILL_NO", //汇总开票单号
				"INVOICE_DATE",//开票日期
				"GROU_MONEY",//总金额
				"GROUP_NOTAX_MONEY",//不含税金额
				"GROUP_TAX",//税额
				"COLLECT_NUM",//数量
				"USER_ID",//操作人
                "RET_AMOUNT",
		        "RET_AMOUNT_TAX"	,
		        "PNAME"	,
		        "CAR_TYPE_PRICE"	,
		        "CAR_TYPE_TAX"
                };
                // Runs inside tran, so a later exception in this method can roll this insert back
                // along with the other updates.
                int res = SqlQueryParser.Update(strSql.ToString(), dicData, tran, changeName);
                // A result of zero or fewer affected rows is treated as a failed insert and aborts
                // the method.
                if (!(res > 0))
                {
                    throw new Exception("新增单据失败！");
                }
            }
            // Builds a separate parameter set for the three updates below. It combines request
            // values with the master's id from the lookup, so the bindings do not depend on what
            // else dicData holds.
            IDictionary<string, string> d = new Dictionary<string, string>();
            d["MODIFIER"] = dicData["USER_ID"];
            d["INVOICE_NO"] = dicData["INVOICE_NO"];
            d["INVOICE_DATE"] = dicData["INVOICE_DATE"];
            d["GROU_MONEY"] = dicData["GROU_MONEY"];
            d["GROUP_NOTAX_MONEY"] = dicData["GROUP_NOTAX_MONEY"];
            d["GROUP_TAX"] = dicData["GROUP_TAX"];
            d["COLLECT_INVOICE_M_ID"] = dtColl.Rows[0]["COLLECT_INVOICE_M_ID"].ToString();
            d["UPDATE_CONTROL_ID"] = dtColl.Rows[0]["UPDATE_CONTROL_ID"].ToString();
            //--更新主
            strSql.Clear();
            // The money columns are assigned to themselves, so their values stay unchanged. Only
            // status, modifier, control id, invoice number and invoice date actually change, and
            // only for the one master id found above.
            strSql.Append(@"UPDATE T_VE_BU_INV_COLLECT_M A
                   SET A.ASTATUS           = '40', /*汇总开票单状态 25,待发送SAP  35,已发送到SAP  40,SAP已返回凭证*/
                       A.MODIFIER          = @MODIFIER, /*最后更新人员*/
                       A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                       A.UPDATE_CONTROL_ID = SYS_GUID(), /*并发控制字段*/
                       A.INVOICE_NO        = @INVOICE_NO, /*发票号码*/
                       A.TOTAL_MONEY_ALL   = A.TOTAL_MONEY_ALL, /*总金额*/
                       A.TOTAL_MONEY_NOTAX = A.TOTAL_MONEY_NOTAX, /*不含税金额*/
                       A.TAX_MONEY         = A.TAX_MONEY, /*税额*/
                       A.INVOICE_DATE      = TO_DATE(@INVOICE_DATE, 'YYYY-MM-DD') /*发票号码登记时间*/
                 WHERE A.COLLECT_INVOICE_M_ID = @COLLECT_INVOICE_M_ID
                 ");
            // Keys bound for the master update; each @ name in the statement appears here.
            string[] update = new string[] { "MODIFIER", "INVOICE_NO", "INVOICE_DATE", "COLLECT_INVOICE_M_ID" };
            int ret_m = SqlQueryParser.Update(strSql.ToString(), d, tran, update);
            // If no master row is updated, the method reports a ConcurrencyException rather than a
            // general error.
            if (!(ret_m > 0))
                throw new ConcurrencyException();

            //--批量更新关联申请单表头
            strSql.Clear();
            // Updates every application header whose COLLECT_INVOICE_ID points at this master. The
            // EXISTS subquery matches on the master id, so it is equivalent to filtering on that
            // id directly.
            strSql.Append(@"UPDATE T_VE_BU_INV_APPLY_M A
                               SET A.UPDATE_CONTROL_ID    = SYS_GUID(), /*并发控制字段*/
                                   A.INVOICE_APPLY_STATUS = '40', /*发票申请单状态*/
                                   A.MODIFIER             = @MODIFIER, /*最后更新人员*/
                                   A.LAST_UPDATED_DATE    = SYSDATE /*最后更新时间*/
                             WHERE EXISTS (SELECT *
                                      FROM T_VE_BU_INV_COLLECT_M B
                                     WHERE B.COLLECT_INVOICE_M_ID = A.COLLECT_INVOICE_ID
                                       AND B.COLLECT_INVOICE_M_ID = @COLLECT_INVOICE_M_ID)");
            string[] update_apm = new string[] { "MODIFIER", "COLLECT_INVOICE_M_ID" };
            int ret_apm = SqlQueryParser.Update(strSql.ToString(), d, tran, update_apm);
            // At least one application header must belong to the master. Otherwise the method
            // throws with the row prefix and the bill number.
            if (!(ret_apm > 0))
            {
                throw new Exception(row + "数据错误！没有找到汇总单“{0}”对应的的申请单数据。".FormatWith(dicData["COLLECT_BILL_NO"]));
            }

            //--批量更新关联申请单表身
            strSql.Clear();
            // Reaches the detail lines through their headers: detail INV_APPLY_M_ID to header,
            // then header COLLECT_INVOICE_ID to this master. This sets status '40' on every line
            // under every linked header.
            strSql.Append(@"UPDATE T_VE_BU_INV_APPLY_D A
                               SET A.INVOICE_APPLY_STATUS = '40', /*发票申请单状态*/
                                   A.MODIFIER             = @MODIFIER, /*最后更新人员*/
                                   A.LAST_UPDATED_DATE    = SYSDATE, /*最后更新时间*/
                                   A.UPDATE_CONTROL_ID    = SYS_GUID() /*并发控制字段*/
                             WHERE EXISTS
                                   (SELECT *
                                      FROM T_VE_BU_INV_COLLECT_M CM, T_VE_BU_INV_APPLY_M AM
                                     WHERE A.INV_APPLY_M_ID = AM.INV_APPLY_M_ID
                                       AND CM.COLLECT_INVOICE_M_ID = AM.COLLECT_INVOICE_ID
                                       AND CM.COLLECT_INVOICE_M_ID = @COLLECT_INVOICE_M_ID)");
            string[] update_and = new string[] { "MODIFIER", "COLLECT_INVOICE_M_ID" };
            int ret_and = SqlQueryParser.Update(strSql.ToString(), d, tran, update_and);

            // The caller gets an empty dictionary; success is signalled by returning without an
            // exception.
            IDictionary<string, object> temp = new Dictionary<string, object>();
            return temp;
        }

        #endregion

        /// <summary>
        /// 发票录入，开票
        /// 根据发票号码，发票日期进行区分，用开票金额进行匹配。
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public IDictionary<string, object> IssueCollectInvoice_Excel(DbTransaction tran,
            IDictionary<string, string> dicData)
        {
            // The returned dictionary is never filled; errors are raised as exceptions instead.
            IDictionary<string, object> temp = new Dictionary<string, object>();
            StringBuilder sb = new StringBuilder();
            // Unlike IssueCollectInvoice, this prefix has no leading "@"; the date-format message
            // adds it itself.
            string row =  dicData.ContainsKey("ROWNO") ? "第"+dicData["ROWNO"]+"行，" : "";
            // Invoice number and date are both required because they are the matching keys for the
            // import rows and for the master update at the end.
            if (!dicData.ContainsKey("INVOICE_NO") || string.IsNullOrEmpty(dicData["INVOICE_NO"]))
            {
                throw new Exception("没有传入发票号码");
            }
            if (!dicData.ContainsKey("INVOICE_DATE") || string.IsNullOrEmpty(dicData["INVOICE_DATE"]))
            {
                throw new Exception("没有传入发票日期");
            }
            DateTime dt;
            // DateTime.TryParse without a format provider follows the current culture, so which
            // day strings are accepted depends on the server's culture settings.
            if (!DateTime.TryParse(dicData["INVOICE_DATE"], out dt))
            {
                throw new Exception("@{0}发票日期格式不对！".FormatWith(row)); 
            }
            // Rewrites the date as yyyy-MM-dd and drops any time part. This form is required by
            // TO_DATE in the insert and by the TO_CHAR comparisons in the lookup and the master
            // update.
            dicData["INVOICE_DATE"] = dt.ToString("yyyy-MM-dd");
            

            SqlQueryParser parser = new SqlQueryParser();
            // Only enabled import rows with no COLLECT_BILL_NO are candidates, i.e. rows not yet
            // tied to a collective bill.
            parser.Sql(@"SELECT A.IMPORT_ID,A.COLLECT_BILL_NO
                          FROM T_VE_DB_INVOICE_IMPORT A
                         WHERE A.IS_ENABLE = '1' 
                           AND A.COLLECT_BILL_NO IS NULL
                           ");

            parser.Condition("MODEL_NAME", " AND A.MODEL_NAME = @MODEL_NAME");//--（导入主键+锁）品牌编码
            parser.Condition("INVOICE_NO", " AND A.INVOICE_NO = @INVOICE_NO");//--发票号(只导入8位数) 
            parser.Condition("INVOICE_DATE", " AND TO_CHAR(A.INVOICE_DATE, 'YYYY-MM-DD') = @INVOICE_DATE");//--开票日期

            // The conditions registered above are bound from dicData during this query.
            DataTable tabl = parser.Query(dicData);
            // Makes sure a COLLECT_BILL_NO key exists, because the insert below lists it among its
            // bound parameters.
            if(!dicData.ContainsKey("COLLECT_BILL_NO")){
                dicData["COLLECT_BILL_NO"]="";
            }
            // No matching unlinked row leads to an insert of a new one. One or more matches are
            // each updated in place instead.
            if (tabl == null || tabl.Rows.Count == 0)
            {
                sb.Clear();
                // IMPORT_ID comes from SYS_GUID(), and creator and modifier are both set from
                // USER_ID. CAR_BRAND_CODE is filled with a fixed literal rather than a parameter.
                sb.Append(@"INSERT INTO T_VE_DB_INVOICE_IMPORT
                      (COLLECT_BILL_NO,
                       INVOICE_NO,
                       INVOICE_DATE,
                       GROUP_NOTAX_MONEY,
                       GROUP_TAX,
                       PV_TAXNO,
                       PV_FULL_NAME,
                       DLR_FULL_NAME,
                       APPLICANT_TAX,
                       PASSWORD_AREA,
                       INV_CODE,
                       INV_REMARK,
                       MODEL_NAME,
                       CREATOR,
                       MODIFIER,
                       LAST_UPDATED_DATE,
                       CREATED_DATE,
                       IMPORT_ID,
                       CAR_BRAND_CODE)
                    VALUES
                      (@COLLECT_BILL_NO,
                       @INVOICE_NO,
                       TO_DATE(@INVOICE_DATE,'YYYY-MM-DD'),
                       @GROUP_NOTAX_MONEY /*不含税金额*/,
                       @GROUP_TAX /*税额*/,
                       @PV_TAXNO, /*PV纳税号 */
                       @PV_FULL_NAME, /*PV全称  */
                       @DLR_FULL_NAME, /*专营店全称  */
                       @APPLICANT_TAX, /*申请单位税号 */
                       @PASSWORD_AREA, /*密码区 */
                       @INV_CODE, /*发票代码  */
                       @INV_REMARK, /*发票备注  */
                       @MODEL_NAME,
                       @USER_ID,
                       @USER_ID,
                       SYSDATE,
                       SYSDATE,
                       SYS_GUID(),'　')");
                // Keys bound for the insert; every @ parameter in the statement appears here.
                string[] changeName = new string[] {
                    "COLLECT_BILL_NO", 
                    "INVOICE_NO",
                    "GROUP_NOTAX_MONEY",
                    "GROUP_TAX",
                    "PV_TAXNO",
                    "INVOICE_DATE",
                    "PV_FULL_NAME",
                    "DLR_FULL_NAME",
                    "APPLICANT_TAX",
                    "PASSWORD_AREA",
                    "INV_CODE",
                    "INV_REMARK",
                    "USER_ID",
                    "MODEL_NAME"};
                // An insert that affects no row aborts the method with an error.
                int res = SqlQueryParser.Update(sb.ToString(), dicData, tran, changeName);
                if (!(res > 0))
                {
                    throw new Exception("新增单据失败！");
                }
            }
            else
            {
                //更新
                sb.Clear();
                // The update changes only amounts, tax and party details. Invoice number, date,
                // model and COLLECT_BILL_NO stay as found, so the row still matches the same
                // lookup afterwards.
                sb.Append(@"UPDATE T_VE_DB_INVOICE_IMPORT A
                               SET A.GROUP_NOTAX_MONEY = @GROUP_NOTAX_MONEY /*不含税金额*/,
                                   A.GROUP_TAX         = @GROUP_TAX /*税额*/,
                                   A.PV_TAXNO          = @PV_TAXNO, /*PV纳税号 */
                                   A.PV_FULL_NAME      = @PV_FULL_NAME, /*PV全称  */
                                   A.DLR_FULL_NAME     = @DLR_FULL_NAME, /*专营店全称  */
                                   A.APPLICANT_TAX     = @APPLICANT_TAX, /*申请单位税号 */
                                   A.PASSWORD_AREA     = @PASSWORD_AREA, /*密码区 */
                                   A.INV_CODE          = @INV_CODE, /*发票代码  */
                                   A.INV_REMARK        = @INV_REMARK, /*发票备注  */
                                   A.LAST_UPDATED_DATE = SYSDATE,
                                   A.MODIFIER          = @USER_ID
                             WHERE 1 = 1
                               AND A.IMPORT_ID = @IMPORT_ID
                             ");
                string[] changeName = new string[] {
                    "GROUP_NOTAX_MONEY",
                    "GROUP_TAX",
                    "PV_TAXNO",
                    "PV_FULL_NAME",
                    "DLR_FULL_NAME",
                    "APPLICANT_TAX",
                    "PASSWORD_AREA",
                    "INV_CODE",
                    "INV_REMARK",
                    "USER_ID",
                    "IMPORT_ID"};

                // Each matched row is updated by its own IMPORT_ID, which is written into dicData
                // before the call. When the loop ends, dicData holds the IMPORT_ID of the last
                // row.
                foreach (DataRow dr in tabl.Rows)
                {
                    dicData["IMPORT_ID"] = dr["IMPORT_ID"].ToString();
                    int res = SqlQueryParser.Update(sb.ToString(), dicData, tran, changeName);
                    // If one of the matched rows is not updated, a ConcurrencyException is thrown
                    // and the remaining rows are not processed.
                    if (!(res > 0))
                    {
                        throw new ConcurrencyException();
                    }
                }
            }


            //更新主查询条件
            string aStr = @"UPDATE T_VE_BU_INV_COLLECT_M A
                   SET A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                       A.UPDATE_CONTROL_ID = SYS_GUID(), /*并发控制字段*/
                       A.PV_TAXNO          = @PV_TAXNO, /*PV纳税号*/
                       A.PV_FULL_NAME      = @PV_FULL_NAME, /*PV全称*/
                       A.PASSWORD_AREA     = @PASSWORD_AREA,
                       A.MODIFIER          = @USER_ID /*最后更新人员*/
                 WHERE A.INVOICE_NO = @INVOICE_NO
                   AND TO_CHAR(A.INVOICE_DATE, 'YYYY-MM-DD') = @INVOICE_DATE";

            string[] pName = new string[] { "PV_TAXNO", "PV_FULL_NAME", "USER_ID", "INVOICE_NO", "INVOICE_DATE", "PASSWORD_AREA" };

            // Runs whether the import row was inserted or updated above. It binds from the same
            // dicData, including the normalized INVOICE_DATE.
            int m = SqlQueryParser.Update(aStr, dicData, tran, pName);
            return temp;
        }

        #endregion

    }
}
