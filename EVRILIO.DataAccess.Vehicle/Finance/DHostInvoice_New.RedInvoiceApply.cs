/*
 * Builds red (negated) invoice applications from a batch of existing invoice applications inside
 * the caller's transaction, and marks the matching purchase return orders as finished.
 * AddRedInvoice checks three comma-separated input lists and hands them to SaveTempData. It then
 * reads back the temporary rows tagged with the control id that SaveTempData returns. Rows are
 * grouped by customer, customer type, DK, red type and brand. A group whose red type is not "1"
 * gets one header with summed amounts and the details of all its source applications, while a
 * group of type "1" gets one header per source application. For each temporary row, the return
 * order with the same id and its details move from status 980 to 990, and nothing here commits or
 * rolls back tran.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.DataAccess.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Finance
{
    /// <summary>
    /// 主机厂发票主单
    /// </summary>
    public partial class DHostInvoice_New
    {
        /// <summary>
        /// 增加新增红票申请单
        /// </summary>
        /// <param name="dicData">Insert中的实体数据</param>
        /// <returns>返回操作结果,1成功</returns>
        public IDictionary<string, object> AddRedInvoice(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // dicResult is filled only after every group and return order has been processed, so
            // any exception on the way means no result is returned.
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            // r takes the affected-row count of each INSERT in turn and is overwritten, not
            // summed, so each check only sees the statement just run.
            int r = 0;
            // The three inputs are comma-separated lists that are split the same way and handed
            // together to SaveTempData. All three must be present and non-empty, or the call fails
            // before anything is written.
            if (!dicData.ContainsKey("INV_APPLY_M_ID_LIST") || string.IsNullOrEmpty(dicData["INV_APPLY_M_ID_LIST"]))
            {
                throw new DataAccessException("发票申请单为空");
            }
            if (!dicData.ContainsKey("DK_LIST") || string.IsNullOrEmpty(dicData["DK_LIST"]))
            {
                throw new DataAccessException("是否抵扣为空");
            }
            if (!dicData.ContainsKey("RED_LIST") || string.IsNullOrEmpty(dicData["RED_LIST"]))
            {
                throw new DataAccessException("开红票状态为空");
            }
            // dicTempAll is set only through SaveTempData's out parameter and is later indexed by
            // each temporary row's INV_APPLY_M_ID to get its DK value. A row id missing from it
            // makes the Dictionary indexer throw KeyNotFoundException.
            Dictionary<string,string> dicTempAll;
            string userSql = "";

            // diSubQuery is created once and refilled on every pass of the row loop before the two
            // return-order updates.
            Dictionary<string,string> diSubQuery = new Dictionary<string,string>();
            SqlQueryParser sqlTempParser = new SqlQueryParser();

            // Each list is split on ',' with no trimming. A trailing comma therefore yields an
            // empty last element.
            string[] inv_apply_ids = dicData["INV_APPLY_M_ID_LIST"].Split(',');
            string[] dks = dicData["DK_LIST"].Split(',');
            string[] reds = dicData["RED_LIST"].Split(',');

            //保存临时表
            string sqlTemp = SaveTempData(inv_apply_ids, dks, reds, out dicTempAll);
            // The value SaveTempData returns is written into dicData as UPDATE_CONTROL_ID. This
            // lets the temporary-table query below, and every subquery built from the same sql
            // text, see only the rows tagged with that value.
            dicData["UPDATE_CONTROL_ID"] = sqlTemp;


            //临时表的Sql 
            string sql = @"SELECT T.INV_APPLY_M_ID     AS INV_APPLY_M_ID,
                                    T.RED_INV_APPLY_TYPE AS RED_INV_APPLY_TYPE /*红票申请单开票类型*/,
                                    T.RED_INV_APPLY_TYPE AS REDINVTYPE,
                                    T.CREATOR            AS DK,
                                    T.CUST_ID            AS CUST_ID /*客户ID*/,
                                    T.CUST_TYPE          AS CUST_TYPE /*客户类型  客户类别*/,
                                    T.CAR_BRAND_CODE     AS CAR_BRAND_CODE /*车辆品牌编码*/,
                                    T.UPDATE_CONTROL_ID  AS UPDATE_CONTROL_ID /*并发控制字段*/,
                                    T.TRANSPORT_COST     AS TRANSPORT_COST/*运费*/,
                                    T.INV_APPLY_AMOUNT   AS INV_APPLY_AMOUNT/*发票申请单总金额*/
                               FROM T_VE_BU_INV_APPLY_M_TMP T
                              WHERE T.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";//主机厂发票主单

            
            // This parser is reused, so it is cleared before its SQL is set. Condition clauses
            // from an earlier use would otherwise remain.
            sqlTempParser.Clear();
            sqlTempParser.Sql(sql);

            //并发控制检查 
            sqlTempParser.Condition("UPDATE_CONTROL_ID", " AND T.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID");
            //查询处理临时表信息
            DataTable dtTempMain = sqlTempParser.Query(dicData);
            // A null result throws a plain Exception rather than DataAccessException, so callers
            // that catch only DataAccessException will not see it.
            if (dtTempMain == null)
            {
                throw new Exception("获取客户信息失败");
            }



            //获得处理临时表的总数据按客户，品牌，开红票处理类型分类
            HashSet<string> processedGroups = new HashSet<string>();
            // Each temporary row is visited once, and every write goes through tran. A
            // DataAccessException from any insert therefore stops the loop part-way, and earlier
            // inserts stay pending in the same transaction.
            for (int i = 0; i < dtTempMain.Rows.Count; i++)
            {
                // Values are read with ToString, so a DBNull column becomes an empty string. That
                // empty string still becomes part of the group key and the query parameters.
                string INV_APPLY_M_ID = dtTempMain.Rows[i]["INV_APPLY_M_ID"].ToString();
                string CUST_ID = dtTempMain.Rows[i]["CUST_ID"].ToString();
                string CUST_TYPE = dtTempMain.Rows[i]["CUST_TYPE"].ToString();
                // DK comes from dicTempAll rather than from the row. The group queries below
                // compare AA.DK, the temporary table's CREATOR column under the alias DK, against
                // this looked-up value.
                string DK = dicTempAll[INV_APPLY_M_ID];
                string REDINVTYPE = dtTempMain.Rows[i]["REDINVTYPE"].ToString();
                string CAR_BRAND_CODE = dtTempMain.Rows[i]["CAR_BRAND_CODE"].ToString();
                //获取统计处理信息清单
                IDictionary<string, string> diReturnSave = dicData.DicFilterToNew("USER_ID,UPDATE_CONTROL_ID");
                // These five entries act as parameters for the group queries and, joined with '|',
                // as the key in processedGroups, for example C1|A|1|0|B1. Only the first row with
                // a given key enters either branch, because the else belongs to the inner
                // REDINVTYPE test. A later row with the same key skips both branches and goes
                // straight to the return-order updates.
                diReturnSave["CUST_ID"] = CUST_ID;
                diReturnSave["CUST_TYPE"] = CUST_TYPE;
                diReturnSave["DK"] = DK;
                diReturnSave["REDINVTYPE"] = REDINVTYPE;
                diReturnSave["CAR_BRAND_CODE"] = CAR_BRAND_CODE;
                //根据处理方式 获取处理数据
                if (processedGroups.Add(CUST_ID + "|" + CUST_TYPE + "|" + DK + "|" + REDINVTYPE + "|" + CAR_BRAND_CODE))
                if (REDINVTYPE != "1")
                {
                    //表头
                    SqlQueryParser sqlParser = new SqlQueryParser();
                    //处理区分开红票申请单
                    sqlParser.Sql(string.Format(@"SELECT SUM(INV_APPLY_AMOUNT) TOTAL_AMOUNT,
                                                              SUM(TRANSPORT_COST) TOTAL_TRANSPORT_COST
                                                         FROM ({0}) AA
                                                        WHERE 1 = 1", sql));
                    // Each condition's parameter name matches a key in diReturnSave, so the sums
                    // cover only this call's temporary rows that share this row's customer, type
                    // and brand.
                    sqlParser.Condition("CUST_ID", " AND AA.CUST_ID=@CUST_ID ");
                    sqlParser.Condition("CUST_TYPE", " AND AA.CUST_TYPE=@CUST_TYPE ");
                    sqlParser.Condition("DK", " AND AA.DK=@DK ");
                    sqlParser.Condition("REDINVTYPE", " AND AA.REDINVTYPE=@REDINVTYPE ");
                    sqlParser.Condition("CAR_BRAND_CODE", " AND AA.CAR_BRAND_CODE=@CAR_BRAND_CODE ");
                    // The aggregate has no GROUP BY, so dtTable has exactly one row even when no
                    // temporary row matches, and only Rows[0] is read.
                    DataTable dtTable = sqlParser.Query(diReturnSave);

                    // SUM over no matching rows returns NULL, which becomes an empty string, and
                    // decimal.Parse then throws FormatException. The totals are parsed as decimal
                    // so currency amounts keep their exact cents.
                    decimal lngTOTAL_AMOUNT = decimal.Parse(dtTable.Rows[0]["TOTAL_AMOUNT"].ToString());
                    // The transport cost is summed the same way, but the header stores it
                    // unchanged. For example, rows with transport costs 500 and 300 give 800 in
                    // the header, while the amount in that same header is negated.
                    decimal lngTOTAL_TRANSPORT_COST = decimal.Parse(dtTable.Rows[0]["TOTAL_TRANSPORT_COST"].ToString());

                    // Every red header gets a fresh GUID. Its number comes from the
                    // red-application sequence under the main organization id.
                    diReturnSave["INV_APPLY_M_ID"] = StringHelper.GetGUID();
                    // diapplyno starts from dicData's DicConstruct result and then receives the
                    // two keys passed to GetOrderCode. GetOrderCode is called once for every
                    // header created, so a batch with three summary groups asks for three numbers.
                    IDictionary<string, string> diapplyno = dicData.DicConstruct();
                    diapplyno["DLR_ID"] = StaticConstant.MAIN_ID;
                    diapplyno["FORM_TYPE_ID"] = OrderCodeType.红票申请单;
                    diReturnSave["INVOICE_APPLY_NO"] = GetOrderCode(diapplyno);
                    // The totals are stored as positive sums and negated in the INSERT. For
                    // example, amounts of 120000 and 80000 give TOTALAMT 200000, and the header
                    // stores -200000.
                    diReturnSave["TOTALAMT"] = lngTOTAL_AMOUNT.ToString();//总数合计
                    diReturnSave["TOTAL_TRANSPORT_COST"] = lngTOTAL_TRANSPORT_COST.ToString();//总运费合计
                    // This branch runs only when REDINVTYPE is not "1", so the value written here
                    // is always "2".
                    diReturnSave["RED_INV_APPLY_TYPE"] = REDINVTYPE == "1" ? "3" : "2";
                    // Besides these parameters, the header SQL writes CUST_TYPE as the literal 'A'
                    // and takes DLR_ID from the database function F_CYVATRA_GET_BRAND_OEM applied
                    // to the brand code. It fills the applicant name, address, bank, tax number
                    // and account from the enabled dealer sale-info row whose DLR_ID equals
                    // CUST_ID.
                    diReturnSave["CAR_BRAND_CODE"] = CAR_BRAND_CODE;


                    //插入主表
                    SqlQueryParser sqlInsertParSer = new SqlQueryParser();
                    //经销商销售信息表
                    sqlInsertParSer.Sql(@"INSERT INTO  T_VE_BU_INV_APPLY_M	/*主机厂发票主单*/
                      (
	                  INV_APPLY_M_ID,
	                  INVOICE_APPLY_NO,
	                  INVOICE_APPLY_TYPE,
	                  DLR_ID,
	                  CUST_ID,
	                  CUST_TYPE,
	                  APPLY_COMP_SHORT_NAME,
	                  APPLICANT_NAME,
	                  APPLICANT_ADDR,
	                  APPLICANT_BANK,
	                  APPLICANT_TAX,
	                  APPLICANT_BANK_ACCOUNT,
	                  TRANSPORT_COST,
	                  TRANSPORT_ARRIVE_PLACE,
	                  TRANSPORT_START_PLACE,
	                  INV_APPLY_AMOUNT,
	                  INVOICE_APPLY_STATUS,
	                  PRINT_TIMES,
	                  PV_SEND_CAR_NO,
	                  CREDIT_CONTRACT_ID,
                      DFDLC_INV_STATE,
                      RED_INV_APPLY_TYPE,
	                  CAR_BRAND_CODE,
                      MODEL_NAME,
	                  CREATOR,
	                  MODIFIER
                      ,PV_COMP_CODE
                        )");
                    //插入
                    sqlInsertParSer.Sql(@" SELECT  @INV_APPLY_M_ID,	/*INV_APPLY_M_ID:发票申请单ID*/
	                @INVOICE_APPLY_NO,	/*INVOICE_APPLY_NO:发票申请单号  IV+八位日期+四位流水(含字母)*/
	                '3',	/*INVOICE_APPLY_TYPE:发票申请单类别  1.销售发票2.增值税发票3.红票，4.蓝票（折扣单开票）*/
                    F_CYVATRA_GET_BRAND_OEM(@CAR_BRAND_CODE), /*DLR_ID 主机厂代码*/
                    A.DLR_ID,  /*CUST_ID*/
                    'A',	/*CUST_TYPE:客户类别*/
                    A.DLR_SHORT_NAME,	/*专营店简称*/
                    A.INV_NAME,	/*开票名称*/
	                A.INV_ADDR,	/*开票地址*/   	
	                A.INV_BANK,	/*开户银行*/
                    A.TAX_NO,	/*增值税号*/
	                A.INV_ACCOUNT,	/*开户银行帐号*/
                    @TOTAL_TRANSPORT_COST,	/*TRANSPORT_COST:运费*/
	                '　',	/*TRANSPORT_ARRIVE_PLACE:运输送达地*/
	                '　',	/*TRANSPORT_START_PLACE:运输起始地*/
	                -1 * @TOTALAMT,	/*INV_APPLY_AMOUNT:发票申请单总金额,一车一单就是单价*/
	                '2',	/*INVOICE_APPLY_STATUS:发票申请单状态*/	
	                '0',	/*PRINT_TIMES:打印次数*/
                    @INVOICE_APPLY_NO,	/*PV_SEND_CAR_NO:PV发车单号，与 发票申请单号一样*/	
	                NULL,	/*CREDIT_CONTRACT_ID:国内信用证合同信息表ID*/	
                    '0',	/*DFDLC_INV_STATE:甲厂信用证发票标志  0: 非甲厂信用证发票；1：甲厂信用证发票*/
	                @RED_INV_APPLY_TYPE,	/*RED_INV_APPLY_TYPE:红票申请单开票类型  单独开红票3或汇总开票2*/
                    @CAR_BRAND_CODE,	/*CAR_BRAND_CODE:品牌编码*/
                    'VE',
	                @USER_ID,	/*CREATOR:创建人*/
	                @USER_ID	/*MODIFIER:最后更新人员*/
                    ,(SELECT O.PV_COMP_CODE FROM T_MDM_ORG_DLR O WHERE O.DLR_ID=A.DLR_ID)    
               FROM T_VE_DB_DLR_SALEINFO A 
               WHERE A.IS_ENABLE='1' AND A.DLR_ID=@CUST_ID ");
                    // The header INSERT selects from dealer sale info filtered by DLR_ID and
                    // IS_ENABLE='1'. Anything other than exactly one inserted row aborts the
                    // transaction with an error.
                    r = sqlInsertParSer.Update(diReturnSave, tran);
                    if (r != 1) { throw new DataAccessException("生成红票主单失败"); }


                    //插入明细表
                    SqlQueryParser sqlInsertDetailParSer = new SqlQueryParser();
                    //插入
                    sqlInsertDetailParSer.Sql(@"INSERT INTO  T_VE_BU_INV_APPLY_D	/*主机厂发票明细单*/
                        (
	                  INV_APPLY_D_ID,
	                  INV_APPLY_M_ID,
	                  DLR_ID,
	                  CAR_CONFIG_ID,
	                  CAR_COLOR_ID,
	                  CAR_INCOLOR_ID,
	                  INVOICE_APPLY_DATE,
	                  CAR_PRICE,
	                  INVOICE_APPLY_STATUS,
	                  VIN,
	                  INVOICE_AMOUNT,	    
	                  INV_APPLY_PERSON_ID,
	                  SEND_CAR_DATE,
	                  CAR_ID,
	                  LINK_ORDER_ID,
	                  CREATOR,
	                  MODIFIER
                        )
                      SELECT SYS_GUID(),
                       @INV_APPLY_M_ID,
                       D.DLR_ID,
                       D.CAR_CONFIG_ID,
                       D.CAR_COLOR_ID,
                       D.CAR_INCOLOR_ID,
                       TRUNC(SYSDATE),
                       -1 * D.CAR_PRICE,
                       '2',
                       D.VIN,
                       D.CAR_PRICE,
                       @USER_ID,
                       SYSDATE,
                       D.CAR_ID,
                       D.INV_APPLY_D_ID,
                       @USER_ID,
                       @USER_ID
                     FROM T_VE_BU_INV_APPLY_D D
                     WHERE  D.IS_ENABLE='1' 
                      AND EXISTS(SELECT 1 FROM (" + sql + ") AA WHERE AA.INV_APPLY_M_ID=D.INV_APPLY_M_ID");
                    // The EXISTS subquery reuses the temporary-table sql, so every enabled detail
                    // of every source application in this group is copied under the one new
                    // header. For example, two source applications with 3 and 2 enabled details
                    // give 5 new detail rows and r = 5.
                    sqlInsertDetailParSer.Condition("CUST_ID", " AND AA.CUST_ID=@CUST_ID ");
                    sqlInsertDetailParSer.Condition("CUST_TYPE", " AND AA.CUST_TYPE=@CUST_TYPE ");
                    sqlInsertDetailParSer.Condition("DK", " AND AA.DK=@DK ");
                    sqlInsertDetailParSer.Condition("REDINVTYPE", " AND AA.REDINVTYPE=@REDINVTYPE ");
                    // The closing parenthesis of the EXISTS subquery is part of this condition
                    // text. It must therefore stay the last condition added.
                    sqlInsertDetailParSer.Condition("CAR_BRAND_CODE", " AND AA.CAR_BRAND_CODE=@CAR_BRAND_CODE) ");
                    // The detail copy has to report at least one affected row, or it throws.
                    // Details are negated like the header: CAR_PRICE is written as -1 times the
                    // source price, while INVOICE_AMOUNT keeps the source value. LINK_ORDER_ID
                    // points back to the source detail row.
                    r = sqlInsertDetailParSer.Update(diReturnSave, tran);
                    if (r < 1) { throw new DataAccessException("生成红票明细单失败"); }

                }
                else
                {
                    // For red type "1", the group's source application ids are listed first, and
                    // each one is copied separately instead of being summed.
                    SqlQueryParser sqlTempMainParSer = new SqlQueryParser();
                    //处理区分开红票申请单
                    sqlTempMainParSer.Sql(@"SELECT INV_APPLY_M_ID FROM (" + sql + ") AA WHERE 1=1");
                    sqlTempMainParSer.Condition("CUST_ID", " AND AA.CUST_ID=@CUST_ID ");
                    sqlTempMainParSer.Condition("CUST_TYPE", " AND AA.CUST_TYPE=@CUST_TYPE ");
                    sqlTempMainParSer.Condition("DK", " AND AA.DK=@DK ");
                    sqlTempMainParSer.Condition("REDINVTYPE", " AND AA.REDINVTYPE=@REDINVTYPE ");
                    sqlTempMainParSer.Condition("CAR_BRAND_CODE", " AND AA.CAR_BRAND_CODE=@CAR_BRAND_CODE ");
                    // If no temporary row matches the group parameters, dtTable is empty, the
                    // inner loop does nothing and no error is raised for the group.
                    DataTable dtTable = sqlTempMainParSer.Query(diReturnSave);
                    // One red header and its details are created for each original application in
                    // the group. Every one gets its own GUID and application number.
                    for (int ix = 0; ix < dtTable.Rows.Count; ix++)
                    {
                        string VINV_APPLY_M_ID = dtTable.Rows[ix]["INV_APPLY_M_ID"].ToString();

                        // diReturnSave is reused on each pass, and its id, number and source keys
                        // are overwritten together. The header insert and the detail insert of one
                        // pass therefore always share the same new INV_APPLY_M_ID.
                        diReturnSave["INV_APPLY_M_ID"] = StringHelper.GetGUID();
                        IDictionary<string, string> diapplyno = dicData.DicConstruct();
                        diapplyno["DLR_ID"] = StaticConstant.MAIN_ID;
                        diapplyno["FORM_TYPE_ID"] = OrderCodeType.红票申请单;
                        diReturnSave["INVOICE_APPLY_NO"] = GetOrderCode(diapplyno);
                        // This branch runs only when REDINVTYPE is "1", so the value written here
                        // is always "3".
                        diReturnSave["RED_INV_APPLY_TYPE"] = REDINVTYPE == "1" ? "3" : "2";
                        diReturnSave["CAR_BRAND_CODE"] = CAR_BRAND_CODE;
                        // SOURCE_INV_APPLY_M_ID ties both the header copy and the detail copy to
                        // this one original application.
                        diReturnSave["SOURCE_INV_APPLY_M_ID"] = VINV_APPLY_M_ID;
                        
                        //插入主表
                        SqlQueryParser sqlInsertParSer = new SqlQueryParser();
                        //经销商销售信息表
                        if (CUST_TYPE == "A")//经销商
                        {
                            // For a dealer customer ("A"), the invoicing name, address, bank, tax
                            // number and account come from the enabled sale-info row of the source
                            // header's CUST_ID. The PV company code comes from the dealer
                            // organisation table. DLR_ID, CUST_ID, brand and transport cost are
                            // copied from the source header.
                            sqlInsertParSer.Sql(@"INSERT INTO  T_VE_BU_INV_APPLY_M	/*主机厂发票主单*/
                      (
	                  INV_APPLY_M_ID,
	                  INVOICE_APPLY_NO,
	                  INVOICE_APPLY_TYPE,
	                  DLR_ID,
	                  CUST_ID,
	                  CUST_TYPE,
	                  APPLY_COMP_SHORT_NAME,
	                  APPLICANT_NAME,
	                  APPLICANT_ADDR,
	                  APPLICANT_BANK,
	                  APPLICANT_TAX,
	                  APPLICANT_BANK_ACCOUNT,
	                  TRANSPORT_COST,
	                  TRANSPORT_ARRIVE_PLACE,
	                  TRANSPORT_START_PLACE,
	                  INV_APPLY_AMOUNT,
	                  INVOICE_APPLY_STATUS,
	                  PRINT_TIMES,
	                  PV_SEND_CAR_NO,
	                  CREDIT_CONTRACT_ID,
                      DFDLC_INV_STATE,
                      RED_INV_APPLY_TYPE,
	                  CAR_BRAND_CODE,
                      MODEL_NAME,
	                  CREATOR,
	                  MODIFIER
                      ,PV_COMP_CODE
                        )");
                            //插入
                            sqlInsertParSer.Sql(@" SELECT  @INV_APPLY_M_ID,	/*INV_APPLY_M_ID:发票申请单ID*/
	                @INVOICE_APPLY_NO,	/*INVOICE_APPLY_NO:发票申请单号  IV+八位日期+四位流水(含字母)*/
	                '3',	/*INVOICE_APPLY_TYPE:发票申请单类别  1.销售发票2.增值税发票3.红票*/
                    M.DLR_ID, /*DLR_ID 主机厂代码*/
                    M.CUST_ID,  /*CUST_ID*/
                    B.CUST_TYPE,	/*CUST_TYPE:客户类别*/
                    A.DLR_SHORT_NAME,	/*专营店简称*/
                    A.INV_NAME,	/*开票名称*/
	                A.INV_ADDR,	/*开票地址*/   	
	                A.INV_BANK,	/*开户银行*/
                    A.TAX_NO,	/*增值税号*/
	                A.INV_ACCOUNT,	/*开户银行帐号*/
                    M.TRANSPORT_COST,	/*TRANSPORT_COST:运费*/
	                '#',	/*TRANSPORT_ARRIVE_PLACE:运输送达地 */
	                '#',	/*TRANSPORT_START_PLACE:运输起始地 */
	                -1 * INV_APPLY_AMOUNT,	/*INV_APPLY_AMOUNT:发票申请单总金额,一车一单就是单价*/
	                '2',	/*INVOICE_APPLY_STATUS:发票申请单状态*/	
	                '0',	/*PRINT_TIMES:打印次数*/
                    @INVOICE_APPLY_NO,	/*PV_SEND_CAR_NO:PV发车单号，与 发票申请单号一样*/	
	                NULL,	/*CREDIT_CONTRACT_ID:国内信用证合同信息表ID*/	
                    '0',	/*DFDLC_INV_STATE:甲厂信用证发票标志  0: 非甲厂信用证发票；1：甲厂信用证发票*/
	                @RED_INV_APPLY_TYPE,	/*RED_INV_APPLY_TYPE:红票申请单开票类型  单独开红票3或汇总开票2*/
                    M.CAR_BRAND_CODE,	/*CAR_BRAND_CODE:品牌编码*/
                    'VE',
	                @USER_ID,	/*CREATOR:创建人*/
	                @USER_ID	/*MODIFIER:最后更新人员*/
                    ,(SELECT O.PV_COMP_CODE FROM T_MDM_ORG_DLR O WHERE O.DLR_ID=A.DLR_ID)    
                 FROM T_VE_DB_DLR_SALEINFO A ,T_VE_BU_INV_APPLY_M M
                 WHERE A.IS_ENABLE='1' AND A.DLR_ID=M.CUST_ID AND M.INV_APPLY_M_ID=@SOURCE_INV_APPLY_M_ID ");
                        }
                        else
                        {
                            // For any other customer type, every applicant field and PV_COMP_CODE
                            // is copied from the source header itself. The source header must be
                            // enabled (IS_ENABLE='1') for the SELECT to return a row.
                            sqlInsertParSer.Sql(@"INSERT INTO  T_VE_BU_INV_APPLY_M	/*主机厂发票主单*/
                      (
	                  INV_APPLY_M_ID,
	                  INVOICE_APPLY_NO,
	                  INVOICE_APPLY_TYPE,
	                  DLR_ID,
	                  CUST_ID,
	                  CUST_TYPE,
	                  APPLY_COMP_SHORT_NAME,
	                  APPLICANT_NAME,
	                  APPLICANT_ADDR,
	                  APPLICANT_BANK,
	                  APPLICANT_TAX,
	                  APPLICANT_BANK_ACCOUNT,
	                  TRANSPORT_COST,
	                  TRANSPORT_ARRIVE_PLACE,
	                  TRANSPORT_START_PLACE,
	                  INV_APPLY_AMOUNT,
	                  INVOICE_APPLY_STATUS,
	                  PRINT_TIMES,
	                  PV_SEND_CAR_NO,
	                  CREDIT_CONTRACT_ID,
                      DFDLC_INV_STATE,
                      RED_INV_APPLY_TYPE,
	                  CAR_BRAND_CODE,
                      MODEL_NAME,
	                  CREATOR,
	                  MODIFIER,
                      PV_COMP_CODE
                        )");
                            //插入
                            sqlInsertParSer.Sql(@" SELECT  @INV_APPLY_M_ID,	/*INV_APPLY_M_ID:发票申请单ID*/
	                @INVOICE_APPLY_NO,	/*INVOICE_APPLY_NO:发票申请单号  IV+八位日期+四位流水(含字母)*/
	                '3',	/*INVOICE_APPLY_TYPE:发票申请单类别  1.销售发票2.增值税发票3.红票*/
                    DLR_ID,
	                CUST_ID,
	                CUST_TYPE,	/*CUST_TYPE:客户类别*/
                     APPLY_COMP_SHORT_NAME,
	                  APPLICANT_NAME,
	                  APPLICANT_ADDR,
	                  APPLICANT_BANK,
	                  APPLICANT_TAX,
	                  APPLICANT_BANK_ACCOUNT,
                      M.TRANSPORT_COST,	/*TRANSPORT_COST:运费*/
	                '#',	/*TRANSPORT_ARRIVE_PLACE:运输送达地 */
	                '#',	/*TRANSPORT_START_PLACE:运输起始地 */
	                -1 * INV_APPLY_AMOUNT,	/*INV_APPLY_AMOUNT:发票申请单总金额,一车一单就是单价*/
	                '2',	/*INVOICE_APPLY_STATUS:发票申请单状态*/	
	                '0',	/*PRINT_TIMES:打印次数*/
                    @INVOICE_APPLY_NO,	/*PV_SEND_CAR_NO:PV发车单号，与 发票申请单号一样*/	
	                NULL,	/*CREDIT_CONTRACT_ID:国内信用证合同信息表ID*/	
                    '0',	/*DFDLC_INV_STATE:甲厂信用证发票标志  0: 非甲厂信用证发票；1：甲厂信用证发票*/
	                @RED_INV_APPLY_TYPE,	/*RED_INV_APPLY_TYPE:红票申请单开票类型  单独开红票3或汇总开票2*/
                    M.CAR_BRAND_CODE,	/*CAR_BRAND_CODE:品牌编码*/
                    'VE',
	                @USER_ID,	/*CREATOR:创建人*/
	                @USER_ID	/*MODIFIER:最后更新人员*/
                    ,M.PV_COMP_CODE    
                 FROM T_VE_BU_INV_APPLY_M M
                 WHERE M.IS_ENABLE='1' AND M.INV_APPLY_M_ID=@SOURCE_INV_APPLY_M_ID ");
                        }
                        // The per-application header INSERT must also insert exactly one row. This
                        // needs the source header, plus the dealer sale info row when the customer
                        // is a dealer.
                        r = sqlInsertParSer.Update(diReturnSave, tran);
                        // In both variants the amount is the source header's INV_APPLY_AMOUNT
                        // times -1, and the transport cost is copied unchanged. A source of 150000
                        // with transport cost 600 gives -150000 and 600.
                        if (r != 1) { throw new DataAccessException("生成红票主单失败"); }

                        //插入明细表
                        SqlQueryParser sqlInsertDetailParSer = new SqlQueryParser();
                        //插入
                        sqlInsertDetailParSer.Sql(@"INSERT INTO  T_VE_BU_INV_APPLY_D	/*主机厂发票明细单*/
                        (
	                  INV_APPLY_D_ID,
	                  INV_APPLY_M_ID,
	                  DLR_ID,
	                  CAR_CONFIG_ID,
	                  CAR_COLOR_ID,
	                  CAR_INCOLOR_ID,
	                  INVOICE_APPLY_DATE,
	                  CAR_PRICE,
	                  INVOICE_APPLY_STATUS,
	                  VIN,
	                  INVOICE_AMOUNT,	    
	                  INV_APPLY_PERSON_ID,
	                  SEND_CAR_DATE,
	                  CAR_ID,
	                  LINK_ORDER_ID,
	                  CREATOR,
	                  MODIFIER
                        )
                      SELECT SYS_GUID(),
                       @INV_APPLY_M_ID,
                       D.DLR_ID,
                       D.CAR_CONFIG_ID,
                       D.CAR_COLOR_ID,
                       D.CAR_INCOLOR_ID,
                       TRUNC(SYSDATE),
                       -1 * D.CAR_PRICE,
                       '2',
                       D.VIN,
                       D.CAR_PRICE,
                       @USER_ID,
                       SYSDATE,
                       D.CAR_ID,
                       D.INV_APPLY_D_ID,
                       @USER_ID,
                       @USER_ID
                     FROM T_VE_BU_INV_APPLY_D D
                     WHERE  D.IS_ENABLE='1' 
                      AND D.INV_APPLY_M_ID=@SOURCE_INV_APPLY_M_ID ");
                        // The detail copy must report at least one affected row, or the whole
                        // transaction is abandoned by the exception.
                        r = sqlInsertDetailParSer.Update(diReturnSave, tran);
                        // Unlike the summary branch, the detail source here is limited to the
                        // single SOURCE_INV_APPLY_M_ID, so each new header gets only the enabled
                        // details of its own original application.
                        if (r < 1) { throw new DataAccessException("生成红票明细单失败"); }

                    }


                }

                // The same parameter dictionary serves both return-order updates on every pass, so
                // it is cleared first.
                diSubQuery.Clear();
                // The return order id is the INV_APPLY_M_ID taken from the temporary row.
                diSubQuery["PUR_RETURN_ID"] = INV_APPLY_M_ID;
                // MODIFIER is taken from the caller's USER_ID, the same value used as CREATOR and
                // MODIFIER in the red headers and details.
                diSubQuery["MODIFIER"] = dicData["USER_ID"];
                //以T_VE_BU_PUR_RETURN_ORDER开红票并且销退成功 
                userSql = @"UPDATE T_VE_BU_PUR_RETURN_ORDER A
                               SET A.RETURN_STATUS     = '990' /*销退状态*/,
                                   A.MODIFIER          = @MODIFIER /*最后更新人员*/,
                                   A.LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/,
                                   A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                             WHERE 1 = 1
                               AND A.RETURN_STATUS = '980'
                               AND A.PUR_RETURN_ID = @PUR_RETURN_ID";
                // Only a return order still at status 980 moves to 990 and gets a new
                // UPDATE_CONTROL_ID. The affected count is not used, so an id with no such return
                // order leaves the table unchanged and the method carries on.
                SqlQueryParser.Update(userSql, diSubQuery, tran, "PUR_RETURN_ID", "MODIFIER");

                //明细表
                userSql = @"UPDATE T_VE_BU_PUR_RETURN_ORDER_D A
                               SET A.RETURN_STATUS     = '990' /*销退状态*/,
                                   A.MODIFIER          = @MODIFIER /*最后更新人员*/,
                                   A.LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/,
                                   A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                             WHERE 1 = 1
                               AND A.RETURN_STATUS = '980'
                               AND A.PUR_RETURN_ID = @PUR_RETURN_ID";
                // The detail rows of the same return order get the same 980 to 990 change with the
                // same parameters, inside the same transaction as the header update.
                SqlQueryParser.Update(userSql, diSubQuery, tran,"PUR_RETURN_ID", "MODIFIER");
            }
            // "1" marks success for the caller.
            dicResult[MessageType.消息返回标记] = "1";
            // The user message is fixed text, whether red headers were created in one summary
            // group or in several per-application copies.
            dicResult[MessageType.用户提醒信息] = "新增红票申请主单成功！";
            // The returned id is read from the input dictionary, not from any red application
            // generated above.
            dicResult["INV_APPLY_M_ID"] = dicData["INV_APPLY_M_ID"];
            // The caller receives only the flag, the message and the input INV_APPLY_M_ID, not the
            // new red application ids or numbers.
            return dicResult;
        }
    }
}
