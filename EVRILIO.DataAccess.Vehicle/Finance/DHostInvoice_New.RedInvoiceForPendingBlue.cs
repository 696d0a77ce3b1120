/*
 * Creates red (negative) invoice applications, with type '3' and status '2', from a selected set
 * of existing invoice applications, writing every row through the caller's transaction.
 * AddRedInvoice_Disenable checks that three input lists are present and passes them to
 * GetSqlByInvApp. Every query below wraps the SQL it returns as subquery AA. The selected
 * applications are split into groups by customer, customer type, deduction flag, red type and
 * brand. A group whose REDINVTYPE is not "1" gets one red master summing all its applications,
 * plus a negated copy of every detail line. A group with "1" gets one red master and detail set
 * per source application, and any insert that writes too few rows throws DataAccessException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;

namespace EVRILIO.DataAccess.Vehicle.Finance
{
    /// <summary>
    /// 主机厂发票申请
    /// </summary>
    public partial class DHostInvoice_New
    {
        /// <summary>
        /// 1.待开蓝票的单子开红票，直接生成未审核的红票
        /// </summary>
        public IDictionary<string, Object> AddRedInvoice_Disenable(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // dicRes is filled only at the end, so the method either returns the success pair or
            // throws; it never returns a partial result.
            IDictionary<string, Object> dicRes = new Dictionary<string, Object>();
            // Holds the row count of the latest insert, and each insert's count is checked
            // straight after it runs.
            int totalcount = 0;

            #region 校验输入信息

            // All three lists are required, and a missing key or empty value throws before any SQL
            // runs; they are used only as arguments to GetSqlByInvApp.
            if (!dicData.ContainsKey("OLD_INV_APPLY_M_ID_LIST") || string.IsNullOrEmpty(dicData["OLD_INV_APPLY_M_ID_LIST"]))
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

            #endregion

            // 通过发票申请单和业务编码来获取
            string sqlByInvApp = GetSqlByInvApp(dicData["OLD_INV_APPLY_M_ID_LIST"], dicData["DK_LIST"], dicData["RED_LIST"]);

            #region G.对照生成红票主单和明细单: 遍历申请表合计出数据, 生成红票

            SqlQueryParser parserInvDy = new SqlQueryParser();
            // DISTINCT over the five key columns yields one row per group. For example, three
            // applications sharing customer, type, deduction flag, red type and brand give one row
            // and one loop pass.
            string sqlInvInfo = "SELECT DISTINCT CUST_ID,CUST_TYPE,DK,REDINVTYPE,CAR_BRAND_CODE FROM (" + sqlByInvApp + ") AA ";
            parserInvDy.Sql(sqlInvInfo);
            // Binds parameters from the caller's dictionary and passes null, not tran, as the
            // second argument.
            DataTable dtInvInfo = parserInvDy.Query(dicData, null);
            // An empty result is not an error: the loop then runs zero times and the method still
            // reports success.
            if (dtInvInfo == null)
            {
                throw new Exception("获取客户信息失败");
            }

            for (int i = 0; i < dtInvInfo.Rows.Count; i++)
            {
                // Values are read as strings, so a database NULL becomes an empty string here.
                string custIdFlag = dtInvInfo.Rows[i]["CUST_ID"].ToString();
                string custTypeFlag = dtInvInfo.Rows[i]["CUST_TYPE"].ToString();
                string dkFlag = dtInvInfo.Rows[i]["DK"].ToString();
                string redInvType = dtInvInfo.Rows[i]["REDINVTYPE"].ToString();
                string carBrandCode = dtInvInfo.Rows[i]["CAR_BRAND_CODE"].ToString();

                // Per-group parameter set. The keys written here feed @CUST_ID, @DK and the rest
                // below, while INV_APPLY_M_ID, INVOICE_APPLY_NO and OLD_INV_APPLY_M_ID are
                // overwritten for each master created.
                var dicData2 = dicData.DicFilterToNew("USER_ID");
                dicData2["CUST_ID"] = custIdFlag;
                dicData2["CUST_TYPE"] = custTypeFlag;
                dicData2["DK"] = dkFlag;
                dicData2["REDINVTYPE"] = redInvType;
                dicData2["CAR_BRAND_CODE"] = carBrandCode;

                // 红票申请汇总开票
                if (redInvType != "1")
                {
                    // 根据客户类型以及专营店获取发票申请单
                    SqlQueryParser parserRedInv = new SqlQueryParser();
                    // Summary branch, for REDINVTYPE other than "1". WHERE 1=1 lets each Condition
                    // fragment start with AND, and the five fragments narrow AA to this group. An
                    // aggregate with no GROUP BY returns one row, so Rows[0] exists.
                    parserRedInv.Sql("SELECT SUM(INV_APPLY_AMOUNT) TOTAL_AMOUNT,SUM(TRANSPORT_COST) TOTAL_TRANSPORT_COST FROM (" + sqlByInvApp + ") AA WHERE 1=1");
                    parserRedInv.Condition("CUST_ID", " AND AA.CUST_ID=@CUST_ID ");
                    parserRedInv.Condition("CUST_TYPE", " AND AA.CUST_TYPE=@CUST_TYPE ");
                    parserRedInv.Condition("DK", " AND AA.DK=@DK ");
                    parserRedInv.Condition("REDINVTYPE", " AND AA.REDINVTYPE=@REDINVTYPE ");
                    parserRedInv.Condition("CAR_BRAND_CODE", " AND AA.CAR_BRAND_CODE=@CAR_BRAND_CODE ");
                    DataTable dtRedInvFlag = parserRedInv.Query(dicData2, null);

                    // If no row matched, SUM gives NULL, ToString gives an empty string and
                    // decimal.Parse throws FormatException. Example: source amounts 100000 and
                    // 120000 give a total of 220000.
                    decimal parm_totalamt = decimal.Parse(dtRedInvFlag.Rows[0]["TOTAL_AMOUNT"].ToString());
                    decimal parm_transport_cost = decimal.Parse(dtRedInvFlag.Rows[0]["TOTAL_TRANSPORT_COST"].ToString());

                    //生成红票申请单
                    dicData2["INV_APPLY_M_ID"] = StringHelper.GetGUID();
                    // Order-number request built from dicData, with DLR_ID set to
                    // StaticConstant.MAIN_ID and the red-application form type; each GetOrderCode
                    // call numbers one master.
                    IDictionary<string, string> dicTemp = dicData.DicConstruct();
                    dicTemp["DLR_ID"] = StaticConstant.MAIN_ID;
                    dicTemp["FORM_TYPE_ID"] = OrderCodeType.红票申请单;
                    // The same number is written to both INVOICE_APPLY_NO and PV_SEND_CAR_NO.
                    dicData2["INVOICE_APPLY_NO"] =GetOrderCode(dicTemp);
                    dicData2["TOTALAMT"] = parm_totalamt.ToString();
                    dicData2["TOTAL_TRANSPORT_COST"] = parm_transport_cost.ToString();

                    // Inside this branch redInvType is never "1", so this always yields "2"; the
                    // same expression in the per-application branch always yields "3".
                    dicData2["RED_INV_APPLY_TYPE"] = redInvType == "1" ? "3" : "2";
                    dicData2["CAR_BRAND_CODE"] = carBrandCode;

                    #region 生成一条SQL
                    SqlQueryParser parser = new SqlQueryParser();
                    parser.Sql(@"INSERT INTO  T_VE_BU_INV_APPLY_M	/*主机厂发票主单*/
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
                    // Reads invoice title, address, bank, tax number and account from the enabled
                    // sales-info row whose DLR_ID equals @CUST_ID. CUST_TYPE is fixed to 'A', and
                    // DLR_ID comes from F_CYVATRA_GET_BRAND_OEM for the brand. Only the amount is
                    // negated (220000 becomes -220000); the summed transport cost is stored
                    // unchanged, and MODEL_NAME gets 'VE'.
                    parser.Sql(@" SELECT  @INV_APPLY_M_ID,	/*INV_APPLY_M_ID:发票申请单ID*/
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
                    '0',	/*DFDLC_INV_STATE:示例信用证发票标志  0: 非示例信用证发票；1：示例信用证发票*/
	                @RED_INV_APPLY_TYPE,	/*RED_INV_APPLY_TYPE:红票申请单开票类型  单独开红票3或汇总开票2*/
                    @CAR_BRAND_CODE,	/*CAR_BRAND_CODE:品牌编码*/
                    'VE',
	                @USER_ID,	/*CREATOR:创建人*/
	                @USER_ID	/*MODIFIER:最后更新人员*/
                    ,(SELECT O.PV_COMP_CODE FROM T_MDM_ORG_DLR O WHERE O.DLR_ID=A.DLR_ID)    
               FROM T_VE_DB_DLR_SALEINFO A 
               WHERE A.IS_ENABLE='1' AND A.DLR_ID=@CUST_ID ");
                    #endregion
                    // Zero rows means the customer has no enabled sales-info row, and more than
                    // one means duplicate rows there; both throw. Rows already written through
                    // tran for earlier groups are left to whoever owns tran.
                    totalcount = parser.Update(dicData2, tran);
                    if (totalcount != 1)
                    {
                        throw new DataAccessException("生成红票主单失败");
                    }

                    #region 生成一条SQL
                    // Copies every enabled detail line of every application in this group under
                    // the new master. CAR_PRICE is negated, INVOICE_AMOUNT keeps the original
                    // price and LINK_ORDER_ID points back to the source detail. Each line gets a
                    // SYS_GUID key and today's date.
                    SqlQueryParser parser2 = new SqlQueryParser();
                    parser2.Sql(@"INSERT INTO  T_VE_BU_INV_APPLY_D	/*主机厂发票明细单*/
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
                      AND EXISTS(SELECT 1 FROM (" + sqlByInvApp + ") AA WHERE AA.INV_APPLY_M_ID=D.INV_APPLY_M_ID");
                    // These fragments are appended inside the EXISTS subquery and tie AA to the
                    // current group.
                    parser2.Condition("CUST_ID", " AND AA.CUST_ID=@CUST_ID ");
                    parser2.Condition("CUST_TYPE", " AND AA.CUST_TYPE=@CUST_TYPE ");
                    parser2.Condition("DK", " AND AA.DK=@DK ");
                    parser2.Condition("REDINVTYPE", " AND AA.REDINVTYPE=@REDINVTYPE ");
                    // The closing bracket of EXISTS is carried by this fragment, so it must stay
                    // the last condition and keep its ')'.
                    parser2.Condition("CAR_BRAND_CODE", " AND AA.CAR_BRAND_CODE=@CAR_BRAND_CODE) ");
                    #endregion

                    // At least one detail line is required, so a group whose applications have no
                    // enabled lines throws.
                    totalcount = parser2.Update(dicData2, tran);
                    if (totalcount < 1)
                    {
                        throw new DataAccessException("生成红票明细单失败");
                    }
                }
                else // 红票申请单逐单开票
                {
                    // 根据红票条件获取蓝票信息
                    SqlQueryParser parserInvApp = new SqlQueryParser();
                    // Per-application branch, for REDINVTYPE "1": lists the applications of this
                    // group, and the loop below makes one red master with its details for each.
                    parserInvApp.Sql("SELECT INV_APPLY_M_ID FROM (" + sqlByInvApp + ") AA WHERE 1=1");
                    parserInvApp.Condition("CUST_ID", " AND AA.CUST_ID=@CUST_ID ");
                    parserInvApp.Condition("CUST_TYPE", " AND AA.CUST_TYPE=@CUST_TYPE ");
                    parserInvApp.Condition("DK", " AND AA.DK=@DK ");
                    parserInvApp.Condition("REDINVTYPE", " AND AA.REDINVTYPE=@REDINVTYPE ");
                    parserInvApp.Condition("CAR_BRAND_CODE", " AND AA.CAR_BRAND_CODE=@CAR_BRAND_CODE ");
                    DataTable dtInvAppFlag = parserInvApp.Query(dicData2, null);

                    #region 根据获取到的发票申请单依次生成红票
                    for (int j = 0; j < dtInvAppFlag.Rows.Count; j++)
                    {
                        string old_inv_apply_m_id = dtInvAppFlag.Rows[j]["INV_APPLY_M_ID"].ToString();
                        // OLD_INV_APPLY_M_ID binds the source application in both inserts below,
                        // and each pass takes a fresh GUID and order number.
                        dicData2["OLD_INV_APPLY_M_ID"] = old_inv_apply_m_id;

                        dicData2["INV_APPLY_M_ID"] = StringHelper.GetGUID();
                        IDictionary<string, string> dicTemp = dicData.DicConstruct();
                        dicTemp["DLR_ID"] = StaticConstant.MAIN_ID;
                        dicTemp["FORM_TYPE_ID"] = OrderCodeType.红票申请单;
                        dicData2["INVOICE_APPLY_NO"] = GetOrderCode(dicTemp);

                        dicData2["RED_INV_APPLY_TYPE"] = redInvType == "1" ? "3" : "2";
                        dicData2["CAR_BRAND_CODE"] = carBrandCode;

                        #region 生成一条SQL
                        SqlQueryParser parser = new SqlQueryParser();
                        // For customer type 'A', invoice title and bank data come from the
                        // dealer's enabled sales-info row joined on M.CUST_ID. Any other type
                        // copies applicant fields from the source master, and only that variant
                        // filters on M.IS_ENABLE.
                        if (custTypeFlag == "A")
                        {
                            parser.Sql(@"INSERT INTO  T_VE_BU_INV_APPLY_M	/*主机厂发票主单*/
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
                            // DLR_ID, CUST_ID, CUST_TYPE, transport cost and brand are copied from
                            // the source master. INV_APPLY_AMOUNT is the source amount negated, so
                            // 150000 becomes -150000.
                            parser.Sql(@" SELECT  @INV_APPLY_M_ID,	/*INV_APPLY_M_ID:发票申请单ID*/
	                @INVOICE_APPLY_NO,	/*INVOICE_APPLY_NO:发票申请单号  IV+八位日期+四位流水(含字母)*/
	                '3',	/*INVOICE_APPLY_TYPE:发票申请单类别  1.销售发票2.增值税发票3.红票*/
                    M.DLR_ID, /*DLR_ID 主机厂代码*/
                    M.CUST_ID,  /*CUST_ID*/
                    M.CUST_TYPE,	/*CUST_TYPE:客户类别*/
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
                    '0',	/*DFDLC_INV_STATE:示例信用证发票标志  0: 非示例信用证发票；1：示例信用证发票*/
	                @RED_INV_APPLY_TYPE,	/*RED_INV_APPLY_TYPE:红票申请单开票类型  单独开红票3或汇总开票2*/
                    M.CAR_BRAND_CODE,	/*CAR_BRAND_CODE:品牌编码*/
                    'VE',
	                @USER_ID,	/*CREATOR:创建人*/
	                @USER_ID	/*MODIFIER:最后更新人员*/
                    ,(SELECT O.PV_COMP_CODE FROM T_MDM_ORG_DLR O WHERE O.DLR_ID=A.DLR_ID)    
                 FROM T_VE_DB_DLR_SALEINFO A ,T_VE_BU_INV_APPLY_M M
                 WHERE A.IS_ENABLE='1' AND A.DLR_ID=M.CUST_ID AND M.INV_APPLY_M_ID=@OLD_INV_APPLY_M_ID ");
                        }
                        else
                        {
                            parser.Sql(@"INSERT INTO  T_VE_BU_INV_APPLY_M	/*主机厂发票主单*/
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
                            // Applicant name, address, bank, tax number and account are copied
                            // unchanged from the source master, and PV_COMP_CODE is looked up by
                            // the master's own DLR_ID.
                            parser.Sql(@" SELECT  @INV_APPLY_M_ID,	/*INV_APPLY_M_ID:发票申请单ID*/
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
                    '0',	/*DFDLC_INV_STATE:示例信用证发票标志  0: 非示例信用证发票；1：示例信用证发票*/
	                @RED_INV_APPLY_TYPE,	/*RED_INV_APPLY_TYPE:红票申请单开票类型  单独开红票3或汇总开票2*/
                    M.CAR_BRAND_CODE,	/*CAR_BRAND_CODE:品牌编码*/
                    'VE',
	                @USER_ID,	/*CREATOR:创建人*/
	                @USER_ID	/*MODIFIER:最后更新人员*/
                    ,(SELECT O.PV_COMP_CODE FROM T_MDM_ORG_DLR O WHERE O.DLR_ID=M.DLR_ID)    
                 FROM T_VE_BU_INV_APPLY_M M
                 WHERE M.IS_ENABLE='1' AND M.INV_APPLY_M_ID=@OLD_INV_APPLY_M_ID ");
                        }
                        #endregion
                        // Exactly one master must be written per source application. For type 'A',
                        // zero rows result when the customer has no enabled sales-info row.
                        totalcount = parser.Update(dicData2, tran);
                        if (totalcount != 1)
                        {
                            throw new DataAccessException("生成红票主单失败");
                        }

                        #region 生成一条SQL
                        // Same column mapping as the summary branch (negated CAR_PRICE, original
                        // INVOICE_AMOUNT, LINK_ORDER_ID back to the source), but limited to lines
                        // of @OLD_INV_APPLY_M_ID.
                        SqlQueryParser parser2 = new SqlQueryParser();
                        parser2.Sql(@"INSERT INTO  T_VE_BU_INV_APPLY_D	/*主机厂发票明细单*/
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
                      AND D.INV_APPLY_M_ID=@OLD_INV_APPLY_M_ID ");
                        #endregion

                        // A source application with no enabled detail lines throws and stops the
                        // whole run, including any groups not yet processed.
                        totalcount = parser2.Update(dicData2, tran);
                        if (totalcount < 1)
                        {
                            throw new DataAccessException("生成红票明细单失败");
                        }
                    }
                    #endregion
                }
            }
            #endregion

            // Reached only after every group has finished; the flag "1" and the user message go
            // back to the caller.
            dicRes[MessageType.消息返回标记] = "1";
            dicRes[MessageType.用户提醒信息] = "新增红票申请主单成功！";

            return dicRes;
        }
    }
}
