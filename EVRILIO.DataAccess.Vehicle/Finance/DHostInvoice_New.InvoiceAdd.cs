/*
 * Creates and updates host-plant invoice application headers (T_VE_BU_INV_APPLY_M) and their
 * detail rows inside a DbTransaction supplied by the caller, which also owns commit and rollback.
 * All input comes as string dictionaries. CheckRedBillOfHostInvoiceMain accepts '#'-wrapped keys
 * and forwards to UpdateStatusOfHostInvoiceMain, which runs an optimistic-concurrency status
 * update and then writes a log entry through AddInvoiceLog. AddHostInvoice_New builds a header and
 * one detail row from a purchase-order line, except for order type "6". AddHostInvoiceMain builds
 * a header from the dealer's invoicing data. Each failure is thrown as an exception; success
 * returns the flag "1", a message and the header id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using EVRILIO.DataAccess.Common;
using EVRILIO.Tools;
using EVRILIO.Tools.DataHandle;

namespace EVRILIO.DataAccess.Vehicle.Finance
{
    public partial class DHostInvoice_New
    {
        #region 主机厂发票作废事件


        /// <summary>
        /// Validates the '#'-wrapped keys, defaults the status, and hands a copy with plain keys added to
        /// UpdateStatusOfHostInvoiceMain. Any default set here is written back into the caller's
        /// dictionary.
        /// </summary>
        public IDictionary<string, object> CheckRedBillOfHostInvoiceMain(DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, object> dic = new Dictionary<string, object>();
            string strPK = string.Empty;
            int iCount = 0;
            // The required values are read here under '#'-wrapped names, while
            // UpdateStatusOfHostInvoiceMain reads them under plain names. The key conversion
            // further down bridges the two spellings.
            if (!dicData.ContainsKey("#INV_APPLY_M_ID#") || string.IsNullOrEmpty(dicData["#INV_APPLY_M_ID#"]))
            {
                throw new DataAccessException("发票主单ID为空");
            }

            if (!dicData.ContainsKey("#UPDATE_CONTROL_ID#") || string.IsNullOrEmpty(dicData["#UPDATE_CONTROL_ID#"]))
            {
                throw new DataAccessException("并发控制值为空");
            }

            if (!dicData.ContainsKey("#CAR_BRAND_CODE#") || string.IsNullOrEmpty(dicData["#CAR_BRAND_CODE#"]))
            {
                throw new DataAccessException("品牌为空");
            }

            if (!dicData.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicData["#USER_ID#"]))
            {
                throw new DataAccessException("操作人为空");
            }

            // A missing or empty status becomes "4" before forwarding, so the callee's status
            // check always passes when it is called from this path.
            if (!dicData.ContainsKey("#INVOICE_APPLY_STATUS#") || string.IsNullOrEmpty(dicData["#INVOICE_APPLY_STATUS#"]))
            {
                dicData["#INVOICE_APPLY_STATUS#"] = "4";
            }
            // plainData starts as a full copy, so it keeps every '#'-wrapped entry and gains a
            // plain twin for each one. For example, "#USER_ID#" also yields "USER_ID" with the
            // same value, because Trim strips all leading and trailing '#'. If the input already
            // has a plain key, its wrapped twin's value overwrites it. The loop enumerates dicData
            // and writes only to plainData, so the collection being enumerated never changes.
            IDictionary<string, string> plainData = new Dictionary<string, string>(dicData);
            foreach (string key in dicData.Keys)
                plainData[key.Trim('#')] = dicData[key];
            // Validation and concurrency exceptions from the callee propagate unchanged. The
            // RED_INV_APPLY_TYPE default of "2" that the callee adds lands in plainData, not in
            // the caller's dictionary.
            UpdateStatusOfHostInvoiceMain(tran, plainData);
            dic[MessageType.消息返回标记] = "1";
            dic[MessageType.用户提醒信息] = "修改主机厂发票主单状态成功！";
            // The id is echoed under the '#'-wrapped key. UpdateStatusOfHostInvoiceMain returns it
            // under the plain key.
            dic["#INV_APPLY_M_ID#"] = dicData["#INV_APPLY_M_ID#"];
            return dic;
        }

        /// <summary>
        /// 更新主机厂发票主单状态[回写]
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicData">数据</param>
        /// <returns>影响行数</returns>
        public IDictionary<string, object> UpdateStatusOfHostInvoiceMain(DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, object> dic = new Dictionary<string, object>();
            string strPK = string.Empty;
            int iCount = 0;
            // Five keys are mandatory, and each missing or empty one throws DataAccessException
            // before any SQL runs. CAR_BRAND_CODE is not bound in the update; it is checked here
            // because the log entry below needs it.
            if (!dicData.ContainsKey("INV_APPLY_M_ID") || string.IsNullOrEmpty(dicData["INV_APPLY_M_ID"]))
            {
                throw new DataAccessException("发票主单ID为空");
            }

            if (!dicData.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicData["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("并发控制值为空");
            }

            if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"]))
            {
                throw new DataAccessException("操作人为空");
            }

            if (!dicData.ContainsKey("INVOICE_APPLY_STATUS") || string.IsNullOrEmpty(dicData["INVOICE_APPLY_STATUS"]))
            {
                throw new DataAccessException("发票主单状态为空");
            }

            if (!dicData.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("品牌为空");
            }

            // This is the only optional input. Its default of "2" is written into the caller's
            // dictionary.
            if (!dicData.ContainsKey("RED_INV_APPLY_TYPE") || string.IsNullOrEmpty(dicData["RED_INV_APPLY_TYPE"]))
            {
                dicData["RED_INV_APPLY_TYPE"] = "2";
            }

            // UPDATE_CONTROL_ID in the WHERE clause makes this an optimistic lock. The row changes
            // only if the caller holds the current control value, and SET replaces that value with
            // SYS_GUID(), so a second call with the same value matches nothing. DECODE maps
            // RED_INV_APPLY_TYPE "1" to INVOICE_APPLY_TYPE "3", and any other value, including the
            // default "2", to "2". Disabled rows (IS_ENABLE other than '1') are never touched.
            string sql = @" 
                               UPDATE T_VE_BU_INV_APPLY_M A /*主机厂发票主单*/
                               SET A.INVOICE_APPLY_STATUS = @INVOICE_APPLY_STATUS, /*发票申请单状态*/
                                   A.MODIFIER             = @USER_ID, /*最后更新人员*/
                                   A.LAST_UPDATED_DATE    = SYSDATE, /*最后更新时间*/
                                   A.UPDATE_CONTROL_ID    = SYS_GUID(), /*并发控制字段*/
                                   A.INVOICE_APPLY_TYPE=DECODE(@RED_INV_APPLY_TYPE,'1','3','2')
                             WHERE 1 = 1
                               AND A.IS_ENABLE = '1'
                               AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                               AND A.INV_APPLY_M_ID = @INV_APPLY_M_ID";

            // Any '#'-wrapped keys collapse onto plain names for binding. When the call comes from
            // CheckRedBillOfHostInvoiceMain, both spellings carry the same value, so the result
            // does not depend on enumeration order.
            Dictionary<string, string> key_action_dic = new Dictionary<string, string>();
            foreach (string key in dicData.Keys)
                key_action_dic[key.Trim('#')] = dicData[key];


            // Only the five listed names are bound as parameters. Every other entry in
            // key_action_dic is ignored by this statement.
            iCount = SqlQueryParser.Update(sql, key_action_dic, tran, "INVOICE_APPLY_STATUS", "UPDATE_CONTROL_ID", "INV_APPLY_M_ID", "USER_ID", "RED_INV_APPLY_TYPE");

            // Zero rows means the id is unknown, the row is disabled, or the control value is
            // stale. The exception leaves the transaction for the caller to roll back.
            if (iCount != 1)
            {
                throw new ConcurrencyException("修改主机厂发票主单状态失败");
            }

            #region 写日志 业务


            // The log input copies every entry, turning null values into empty strings. It then
            // adds the '#'-wrapped keys that AddInvoiceLog receives: the link id is the header id,
            // the log type is "CarSell", and the action code is the new status. The log is written
            // only after exactly one row was updated, on the same transaction.
            IDictionary<string, string> insertData = new Dictionary<string, string>(dicData.Count);
            foreach (KeyValuePair<string, string> key in dicData)
            {
                insertData[key.Key] = key.Value == null ? string.Empty : key.Value.ToString();
            }
            insertData["#LINK_ORDER_ID#"] = insertData["INV_APPLY_M_ID"];
            insertData["#LOG_TYPE#"] = "CarSell";
            insertData["#RACTIONCODE#"] = dicData["INVOICE_APPLY_STATUS"];
            insertData["#USER_ID#"] = dicData["USER_ID"];
            insertData["#CAR_BRAND_CODE#"] = dicData["CAR_BRAND_CODE"];
            AddInvoiceLog(tran, insertData);
            #endregion
            dic[MessageType.消息返回标记] = "1";
            dic[MessageType.用户提醒信息] = "修改主机厂发票主单状态成功！";
            // The id is returned under the plain key, whatever spelling the caller used.
            dic["INV_APPLY_M_ID"] = dicData["INV_APPLY_M_ID"];
            return dic;
        }


        /// <summary>
        /// 新增主机厂发票申请单，同时修改发票主单的申请金额
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicData">数据</param>
        /// <returns>key、val数据</returns>
        public IDictionary<string, object> AddHostInvoice_New(DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, object> dic = new Dictionary<string, object>();
            string strPK = string.Empty;
 
            #region 参数整理及校验

            // A supplied header id is trimmed; otherwise a new GUID is used. strPK then feeds the
            // header insert, the detail link and the return value.
            if (dicData.ContainsKey("INV_APPLY_M_ID") && !string.IsNullOrEmpty(dicData["INV_APPLY_M_ID"]))
            {
                strPK = dicData["INV_APPLY_M_ID"].Trim();
            }
            else
            {
                strPK = StringHelper.GetGUID();
            }
            // PUR_ORDER_D_ID is mandatory because the type lookup and both inserts filter on it.
            if (!dicData.ContainsKey("PUR_ORDER_D_ID") || string.IsNullOrEmpty(dicData["PUR_ORDER_D_ID"]))
            {
                throw new DataAccessException("采购单明细ID为空");
            }
            string strAuto = string.Empty;
            IDictionary<string, string> dicTemp;
            // A supplied application number is trimmed and used. Otherwise GetOrderCode produces
            // one from dicTemp, with DLR_ID forced to StaticConstant.MAIN_ID and FORM_TYPE_ID set
            // to the invoice-application form type.
            if (!dicData.ContainsKey("INVOICE_APPLY_NO") || string.IsNullOrEmpty(dicData["INVOICE_APPLY_NO"]))
            {
                dicTemp = dicData.DicConstruct();
                dicTemp["DLR_ID"] = StaticConstant.MAIN_ID;
                dicTemp["FORM_TYPE_ID"] = OrderCodeType.发票申请单;

                strAuto = GetOrderCode(dicTemp);//发票申请单号  IV+八位日期+四位流水(含字母)
            } 
            else
            {
                strAuto = dicData["INVOICE_APPLY_NO"].Trim();
            }
            #endregion
            // This lookup uses the same joins and enabled filters as the header insert below, so a
            // line found here normally also yields a header row. No match throws before anything
            // is inserted.
            SqlQueryParser sqltemp = new SqlQueryParser();
            sqltemp.Sql("SELECT PURCHASE_ORDER_TYPE_ID FROM T_VE_BU_PUR_ORDER M,T_VE_BU_PUR_ORDER_D D,T_VE_DB_DLR_SALEINFO A WHERE A.IS_ENABLE='1' AND M.IS_ENABLE='1' AND D.IS_ENABLE='1' AND M.PUR_ORDER_ID=D.PUR_ORDER_ID AND M.DLR_ID=A.DLR_ID ")
                    .Condition("PUR_ORDER_D_ID", " AND D.PUR_ORDER_D_ID=@PUR_ORDER_D_ID ");

            DataTable dtemp = sqltemp.Query(dicData);
            if (dtemp == null || dtemp.Rows.Count == 0)
            {
                throw new ConcurrencyException("查询采购单失败");
            }


            // Only the first row is read, even if the joins return several.
            string pur_order_type = dtemp.Rows[0]["PURCHASE_ORDER_TYPE_ID"].ToString();

            IDictionary<string, string> dicPara;
            // For type "6", dicPara is built but no statement runs. The method still returns
            // success and strPK, with no header or detail row written.
            if (pur_order_type == "6")//纯配件单（入库）
            {
                dicPara = dicData.DicFilterToNew("PUR_ORDER_D_ID,USER_ID");
                dicPara["INV_APPLY_M_ID"] = strPK;
                dicPara["INVOICE_APPLY_NO"] = strAuto;
            }
            else//整车、整车和配件 单
            {
                // dicPara carries only PUR_ORDER_D_ID, USER_ID, the header id and the application
                // number. Both inserts bind from it, so other entries in dicData never reach the
                // SQL.
                dicPara = dicData.DicFilterToNew("PUR_ORDER_D_ID,USER_ID");
                dicPara["INV_APPLY_M_ID"] = strPK;
                dicPara["INVOICE_APPLY_NO"] = strAuto;
                #region 新增主机厂发票主单


                StringBuilder new_sql = new StringBuilder();
                // The 28 columns here match the SELECT list below by position. Any added column
                // needs a value at the same position in both lists. Note that DLR_ACCOUNT_CODE is
                // filled from D.DLR_ACCOUNT_ID.
                new_sql.Append(@"INSERT INTO  T_VE_BU_INV_APPLY_M	/*主机厂发票主单*/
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
                   ,DLR_ACCOUNT_CODE
                     )");
                // One car per application: the header amount is the line's product price. DLR_ID
                // comes from F_CYVATRA_GET_BRAND_OEM on the line's brand, and CUST_ID is the ordering
                // dealer. PV_SEND_CAR_NO reuses the application number. DFDLC_INV_STATE is '1'
                // only when CASH_TYPE_ID is '3'.
                new_sql.Append(@" SELECT  @INV_APPLY_M_ID,	/*INV_APPLY_M_ID:发票申请单ID*/
	             @INVOICE_APPLY_NO,	/*INVOICE_APPLY_NO:发票申请单号  IV+八位日期+四位流水(含字母)*/
	             '2',	/*INVOICE_APPLY_TYPE:发票申请单类别  1.销售发票2.增值税发票3.红票*/
                  F_CYVATRA_GET_BRAND_OEM(D.CAR_BRAND_CODE), /*DLR_ID*/
                  A.DLR_ID,  /*CUST_ID*/
                  'A',	/*CUST_TYPE:客户类别*/
                  A.DLR_SHORT_NAME,	/*专营店简称*/
                  A.INV_NAME,	/*开票名称*/
         	     A.INV_ADDR,	/*开票地址*/   	
	             A.INV_BANK,	/*开户银行*/
                 A.TAX_NO,	/*增值税号*/
	             A.INV_ACCOUNT,	/*开户银行帐号*/
                   0,	/*TRANSPORT_COST:运费*/
	             D.RECEIVE_SH_ID,	/*TRANSPORT_ARRIVE_PLACE:运输送达地*/
	             D.SEND_SH_ID,	/*TRANSPORT_START_PLACE:运输起始地*/
	             D.CAR_PRODUCT_PRICE,	/*INV_APPLY_AMOUNT:发票申请单总金额,一车一单就是单价*/
	             '1',	/*INVOICE_APPLY_STATUS:发票申请单状态*/	
	             '0',	/*PRINT_TIMES:打印次数*/
                   @INVOICE_APPLY_NO,	/*PV_SEND_CAR_NO:PV发车单号，与 发票申请单号一样*/	
	             NULL,	/*CREDIT_CONTRACT_ID:国内信用证合同信息表ID*/	
                  DECODE(M.CASH_TYPE_ID,'3','1','0'),	/*DFDLC_INV_STATE:远川信用证发票标志  0: 非远川信用证发票；1：远川信用证发票*/
	             '2',	/*RED_INV_APPLY_TYPE:红票申请单开票类型  单独开红票3或汇总开票2*/
                    D.CAR_BRAND_CODE,	/*CAR_BRAND_CODE:品牌编码*/
                     'VE',
	             @USER_ID,	/*CREATOR:创建人*/
	             @USER_ID	/*MODIFIER:最后更新人员*/
                  ,(SELECT O.PV_COMP_CODE FROM T_MDM_ORG_DLR O WHERE O.DLR_ID=A.DLR_ID) 
                  ,D.DLR_ACCOUNT_ID   
                   FROM T_VE_BU_PUR_ORDER M,T_VE_BU_PUR_ORDER_D D,T_VE_DB_DLR_SALEINFO A 
                 WHERE A.IS_ENABLE='1' AND M.IS_ENABLE='1' AND D.IS_ENABLE='1' AND M.PUR_ORDER_ID=D.PUR_ORDER_ID AND M.DLR_ID=A.DLR_ID
                   AND D.PUR_ORDER_D_ID=@PUR_ORDER_D_ID ");

                // dicData must contain StaticConstant.UNIQUE_FLAG, or the indexer throws before
                // any SQL runs. Exactly one row is expected. Zero means the joins dropped the
                // line; more than one occurs if the dealer has several enabled sales-info rows.
                // The PV_COMP_CODE subquery must return at most one row, or Oracle rejects the
                // statement.
                int iCount = DBVairable.UpdateDataByVairableWithTrans(new_sql.ToString(), dicPara, dicData[StaticConstant.UNIQUE_FLAG].ToString(), tran);

                if (iCount != 1)
                {
                    throw new ConcurrencyException("新增主机厂发票的主单失败");
                }
                #endregion

                IDictionary<string, string> dicPara_d = dicData.DicFilterToNew("PUR_ORDER_D_ID,USER_ID");
                dicPara["INV_APPLY_M_ID"] = strPK;
                #region 新增主机厂发票明细



                // The detail insert joins only the order header and line, not the dealer sales
                // info, so it yields one row per line id. INVOICE_APPLY_DATE is truncated to the
                // day, while SEND_CAR_DATE keeps the time. CAR_PRICE takes the line's
                // CAR_PRODUCT_PRICE, the same figure as the header amount, while INVOICE_AMOUNT
                // takes the line's CAR_PRICE. LINK_ORDER_ID keeps the purchase-line id.
                new_sql = new StringBuilder();
                new_sql.Append(@"INSERT INTO  T_VE_BU_INV_APPLY_D	/*主机厂发票明细单*/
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
                     M.DLR_ID,
                    D.CAR_CONFIG_ID,
                    D.CAR_COLOR_ID,
                    D.CAR_INCOLOR_ID,
                    TRUNC(SYSDATE),
                    D.CAR_PRODUCT_PRICE,
                    '1',
                    D.VIN,
                    D.CAR_PRICE,
                    @USER_ID,
                    SYSDATE,
                    D.CAR_ID,
                    D.PUR_ORDER_D_ID,
                    @USER_ID,
                    @USER_ID
                  FROM T_VE_BU_PUR_ORDER M,T_VE_BU_PUR_ORDER_D D
                  WHERE M.PUR_ORDER_ID=D.PUR_ORDER_ID AND M.IS_ENABLE='1' AND D.IS_ENABLE='1'
                   AND D.PUR_ORDER_D_ID=@PUR_ORDER_D_ID");


                // This statement runs on the same tran as the header insert. A throw here leaves
                // the header insert uncommitted, so the caller can roll both back together.
                iCount = DBVairable.UpdateDataByVairableWithTrans(new_sql.ToString(), dicPara, dicData[StaticConstant.UNIQUE_FLAG].ToString(), tran);

                if (iCount != 1)
                {
                    throw new ConcurrencyException("新增主机厂发票的主单失败");
                }
                #endregion
            }


            // The same success result and strPK are returned from both branches.
            dic[MessageType.消息返回标记] = "1";
            dic[MessageType.用户提醒信息] = "新增发票申请单成功！";
            dic["INV_APPLY_M_ID"] = strPK;
            return dic;
        }
        #endregion

        /// <summary>
        /// 新增主机厂发票主单
        /// </summary>
        /// <returns>key/val</returns>
        public IDictionary<string, object> AddHostInvoiceMain(DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, object> dic = new Dictionary<string, object>();
            string strPK = string.Empty;
            int iCount = 0;

            #region 参数整理及校验


            // Unlike AddHostInvoice_New, every default here is written into the caller's
            // dictionary. After the call, the caller can read the generated id and application
            // number from it.
            if (!dicData.ContainsKey("INV_APPLY_M_ID") || string.IsNullOrEmpty(dicData["INV_APPLY_M_ID"]))
            {
                dicData["INV_APPLY_M_ID"] = StringHelper.GetGUID();
            }
            IDictionary<string, string> dicTemp;
            if (!dicData.ContainsKey("INVOICE_APPLY_NO") || string.IsNullOrEmpty(dicData["INVOICE_APPLY_NO"]))
            {
                dicTemp = dicData.DicConstruct();
                dicTemp["DLR_ID"] = StaticConstant.MAIN_ID;
                dicTemp["FORM_TYPE_ID"] = OrderCodeType.发票申请单;
                dicData["INVOICE_APPLY_NO"] = GetOrderCode(dicTemp);
            }

            // The default type is "4". The column comment in the SQL below lists only 1 to 3.
            if (!dicData.ContainsKey("INVOICE_APPLY_TYPE") || string.IsNullOrEmpty(dicData["INVOICE_APPLY_TYPE"]))
            {
                dicData["INVOICE_APPLY_TYPE"] = "4";
            }


            // DLR_ID is the only key besides brand and user that is required. It drives the dealer
            // check and the insert, and fills both DLR_ID and CUST_ID.
            if (!dicData.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                throw new DataAccessException("专营店ID或客户ID为空");
            }
            if (!dicData.ContainsKey("CUST_TYPE") || string.IsNullOrEmpty(dicData["CUST_TYPE"]))
            {
                dicData["CUST_TYPE"] = "A";
            }

            // Empty transport places become the literal "#", while PV_SEND_CAR_NO and
            // CREDIT_CONTRACT_ID become empty strings.
            if (!dicData.ContainsKey("TRANSPORT_ARRIVE_PLACE") || string.IsNullOrEmpty(dicData["TRANSPORT_ARRIVE_PLACE"]))
            {
                dicData["TRANSPORT_ARRIVE_PLACE"] = "#";
            }
            if (!dicData.ContainsKey("TRANSPORT_START_PLACE") || string.IsNullOrEmpty(dicData["TRANSPORT_START_PLACE"]))
            {
                dicData["TRANSPORT_START_PLACE"] = "#";
            }
            if (!dicData.ContainsKey("PV_SEND_CAR_NO") || string.IsNullOrEmpty(dicData["PV_SEND_CAR_NO"]))
            {
                dicData["PV_SEND_CAR_NO"] = "";
            }
            if (!dicData.ContainsKey("CREDIT_CONTRACT_ID") || string.IsNullOrEmpty(dicData["CREDIT_CONTRACT_ID"]))
            {
                dicData["CREDIT_CONTRACT_ID"] = "";
            }
            // DFDLC_INV_STATE defaults to "0", as RED_INV_APPLY_TYPE does further down. After
            // these checks, both keys always hold non-empty text.
            if (!dicData.ContainsKey("DFDLC_INV_STATE") || string.IsNullOrEmpty(dicData["DFDLC_INV_STATE"]))
            {
                dicData["DFDLC_INV_STATE"] = "0";
            }
            if (string.IsNullOrEmpty(dicData["DFDLC_INV_STATE"]) || string.IsNullOrEmpty(dicData["DFDLC_INV_STATE"]))
            {
                dicData.Remove("DFDLC_INV_STATE");
                dicData["DFDLC_INV_STATE"] = "0";
            }
            if (!dicData.ContainsKey("RED_INV_APPLY_TYPE") || string.IsNullOrEmpty(dicData["RED_INV_APPLY_TYPE"]))
            {
                dicData["RED_INV_APPLY_TYPE"] = "0";

            }
            if (string.IsNullOrEmpty(dicData["RED_INV_APPLY_TYPE"]) || string.IsNullOrEmpty(dicData["RED_INV_APPLY_TYPE"]))
            {
                dicData["RED_INV_APPLY_TYPE"] = "3";

            }

            // The brand and user checks run after GetOrderCode has already been called for a
            // missing application number.
            if (!dicData.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("品牌为空");
            }

            if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"]))
            {
                throw new DataAccessException("操作人为空");
            }

            // Only an exact "0" is kept. Any other value, such as "2", or a missing key becomes
            // "1".
            if (!dicData.ContainsKey("IS_ENABLE") || (dicData["IS_ENABLE"] != "0"))
            {
                dicData["IS_ENABLE"] = "1";
            }

            // REMARK and TRANSPORT_COST are checked for presence only, so an existing empty value
            // passes through as it is. INV_APPLY_AMOUNT also replaces empty values.
            if (!dicData.ContainsKey("REMARK"))
            {
                dicData["REMARK"] = "";
            }

            if (!dicData.ContainsKey("TRANSPORT_COST"))
            {
                dicData["TRANSPORT_COST"] = "0";
            }
            if (!dicData.ContainsKey("INV_APPLY_AMOUNT") || string.IsNullOrEmpty(dicData["INV_APPLY_AMOUNT"]))
            {
                dicData["INV_APPLY_AMOUNT"] = "0";
            }

            // A negative cost is clamped. For example, "-15.5" becomes "0", while "12" stays "12".
            if (dicData["TRANSPORT_COST"].ToDecimal() < 0)
            {
                dicData["TRANSPORT_COST"] = "0";
            }

            // Any amount that parses to zero is rewritten as "0". For example, "0.00" becomes "0";
            // all other values keep their original text.
            if (dicData["INV_APPLY_AMOUNT"].ToDecimal() == 0)
            {
                dicData["INV_APPLY_AMOUNT"] = "0";
            }
            // The insert itself binds @USER_ID for CREATOR and MODIFIER. These entries only update
            // the dictionary.
            dicData["CREATOR"] = dicData["USER_ID"];
            dicData["MODIFIER"] = dicData["USER_ID"];
            #endregion
            //增加校验是DB账户表里是否存在 发票相关信息---开始
            SqlQueryParser sqltemp = new SqlQueryParser();

            // This checks that the dealer has an enabled sales-info row before inserting, because
            // the insert copies its invoicing fields.
            sqltemp.Sql(@"SELECT 
                               A.INV_NAME, /*开票名称*/
                               A.INV_ADDR, /*开票地址*/
                               A.INV_BANK, /*开户银行*/
                               A.TAX_NO, /*增值税号*/
                               A.INV_ACCOUNT /*开户银行帐号*/
                          FROM T_VE_DB_DLR_SALEINFO A
                         WHERE A.IS_ENABLE = '1'")
            .Condition("DLR_ID", "AND A.DLR_ID = @DLR_ID");

            DataTable dtemp = sqltemp.Query(dicData);
            bool tempCon = false;
            // DBNull.ToString() returns an empty string, so a NULL column counts as missing, just
            // like an empty one. Any one of the five columns in the first row triggers the throw.
            if (dtemp != null && dtemp.Rows.Count > 0)
            {
                foreach (DataColumn dm in dtemp.Columns)
                {
                    if (dtemp.Rows[0][dm.ColumnName].ToString() == "")
                        tempCon = true;
                }
            }
            else if (dtemp == null || dtemp.Rows.Count == 0)
                tempCon = true;
            // This throws a plain Exception whose message starts with '@', not a
            // DataAccessException like the other checks.
            if (tempCon)
                throw new Exception("@未找到所选的专营店信息，请核实专营店是否存在！");
            //增加校验是DB账户表里是否存在 发票相关信息---结束

            #region 新增主机厂发票主单


            StringBuilder sql = new StringBuilder();
            // The 29 columns here match the SELECT list below by position, so both lists must
            // change together.
            sql.Append(@"INSERT INTO  T_VE_BU_INV_APPLY_M	/*主机厂发票主单*/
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
                      IS_ENABLE,
                      REMARK
                      ,PV_COMP_CODE
                        )");
            // DLR_ID and CUST_ID both take the dealer's id, and the applicant fields come from the
            // same sales-info row the check inspected. The status starts at '1', PRINT_TIMES at
            // '0', and MODEL_NAME is 'VE'.
            sql.Append(@" SELECT @INV_APPLY_M_ID, /*INV_APPLY_M_ID:发票申请单ID*/
                       @INVOICE_APPLY_NO, /*INVOICE_APPLY_NO:发票申请单号  IV+八位日期+四位流水(含字母)*/
                       @INVOICE_APPLY_TYPE, /*INVOICE_APPLY_TYPE:发票申请单类别  1.销售发票2.增值税发票3.红票*/
                       A.DLR_ID, /*DLR_ID*/
                       A.DLR_ID, /*CUST_ID*/
                       @CUST_TYPE, /*CUST_TYPE:客户类别*/
                       A.DLR_SHORT_NAME, /*专营店简称*/
                       A.INV_NAME, /*开票名称*/
                       A.INV_ADDR, /*开票地址*/
                       A.INV_BANK, /*开户银行*/
                       A.TAX_NO, /*增值税号*/
                       A.INV_ACCOUNT, /*开户银行帐号*/
                       @TRANSPORT_COST, /*TRANSPORT_COST:运费*/
                       @TRANSPORT_ARRIVE_PLACE, /*TRANSPORT_ARRIVE_PLACE:运输送达地*/
                       @TRANSPORT_START_PLACE, /*TRANSPORT_START_PLACE:运输起始地*/
                       @INV_APPLY_AMOUNT, /*INV_APPLY_AMOUNT:发票申请单总金额*/
                       '1', /*INVOICE_APPLY_STATUS:发票申请单状态*/
                       '0', /*PRINT_TIMES:打印次数*/
                       @PV_SEND_CAR_NO, /*PV_SEND_CAR_NO:PV发车单号*/
                       @CREDIT_CONTRACT_ID, /*CREDIT_CONTRACT_ID:国内信用证合同信息表ID*/
                       @DFDLC_INV_STATE, /*DFDLC_INV_STATE:远川信用证发票标志  0: 非远川信用证发票；1：远川信用证发票*/
                       @RED_INV_APPLY_TYPE, /*RED_INV_APPLY_TYPE:红票申请单开票类型   单独开红票3或汇总开票2*/
                       @CAR_BRAND_CODE, /*CAR_BRAND_CODE:品牌编码*/
                       'VE',
                       @USER_ID, /*CREATOR:创建人*/
                       @USER_ID ,/*MODIFIER:最后更新人员*/
                       @IS_ENABLE,
                       @REMARK
                       ,(SELECT O.PV_COMP_CODE FROM T_MDM_ORG_DLR O WHERE O.DLR_ID=A.DLR_ID)
                  FROM T_VE_DB_DLR_SALEINFO A
                 WHERE A.IS_ENABLE = '1'
                   AND A.DLR_ID = @DLR_ID");
            //是否启用、备注
            string[] dbPara = new string[]{"INV_APPLY_M_ID","INVOICE_APPLY_NO","INVOICE_APPLY_TYPE",
                "CUST_TYPE","TRANSPORT_COST","TRANSPORT_ARRIVE_PLACE","TRANSPORT_START_PLACE",
                "INV_APPLY_AMOUNT","PV_SEND_CAR_NO","CREDIT_CONTRACT_ID","DFDLC_INV_STATE",
                "RED_INV_APPLY_TYPE","CAR_BRAND_CODE","USER_ID","DLR_ID","IS_ENABLE","REMARK"};

            // Only the 17 names in dbPara are bound from dicData. Any new @ placeholder in the SQL
            // must be added to that array as well.
            iCount = SqlQueryParser.Update(sql.ToString(), dicData, tran, dbPara);

            // More than one enabled sales-info row for the dealer would insert duplicate headers
            // and land here.
            if (iCount != 1)
            {
                throw new ConcurrencyException("新增主机厂发票的主单失败");
            }
            #endregion

            dic[MessageType.消息返回标记] = "1";
            dic[MessageType.用户提醒信息] = "新增主机厂发票的主单成功！";
            // This is the id now stored in dicData, which may be the one generated above.
            dic["INV_APPLY_M_ID"] = dicData["INV_APPLY_M_ID"];
            return dic;
        }
    }
}
