/*
 * Two transactional write paths for dealer finance. AddDlrAmountFromS validates a copy of the
 * request, then calls AddDlrAmount, AddFundLog and ADDDlrFinRequistion and appends an interface
 * amount log, all on the caller's transaction. The order matters because later steps reuse keys
 * that earlier steps set or read. AddOtherInvoiceApply resolves the dealer, the sale type and the
 * sale item to ids and fills defaults. It then gets a document number from GetOtherInvoiceNo and
 * inserts one other-sale invoice application row. A failed step throws rather than returning a
 * failure value.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections;
using System.Collections.Generic;
using EVRILIO.Tools;
using System.Text;
using EVRILIO.CacheData.COMMON;


namespace EVRILIO.DataAccess.Common.Finance
{
    /// <summary>
    /// 售后结算转帐
    /// </summary>
    public class DDLRAccount_S
    {
       
        /// <summary>
        /// Returns true or throws; no path returns false. The work is done on dicAcountCode, a
        /// dictionary rebuilt from dicData. The caller's dicData is changed only by the MODEL_NAME
        /// default. TRAN_AMOUNT and LINK_ORDER_ID are read by the final insert but are not checked
        /// here.
        /// </summary>
        public bool AddDlrAmountFromS(DbTransaction tran, IDictionary<string, string> dicData)
        {
            bool blExists = true;

            #region 参数验证

            IDictionary<string, string> dicAcountCode = new Dictionary<string, string>(dicData.Count);
            foreach (KeyValuePair<string, string> keyValue in dicData)
            {
                // Null values become string.Empty, so a key that is present with a null value is
                // treated like an empty one by every IsNullOrEmpty check that follows.
                dicAcountCode[keyValue.Key] = keyValue.Value == null ? string.Empty : keyValue.Value.ToString();
            }

            if (!dicAcountCode.ContainsKey("MODEL_NAME") || string.IsNullOrEmpty(dicAcountCode["MODEL_NAME"]))
            {
                dicAcountCode["MODEL_NAME"] = "VE";
            }

            // The caller's dictionary gets the same default because GetDlrAccountCode below reads
            // CAR_BRAND_CODE and MODEL_NAME from dicData, not from the copy. A null MODEL_NAME
            // there would otherwise reach Trim().
            if (!dicData.ContainsKey("MODEL_NAME") || string.IsNullOrEmpty(dicData["MODEL_NAME"]))
            {
                dicData["MODEL_NAME"] = "VE";

            }

            if (!dicAcountCode.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicAcountCode["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("车辆品牌为空");
            }

            if (!dicAcountCode.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicAcountCode["DLR_ID"]))
            {
                throw new DataAccessException("专营店ID字段为空");
            }

            DPubFunFinance dpff = new DPubFunFinance();
            // Both dicData keys exist by now. The copy has the same keys as dicData, and the brand
            // check above throws on a missing or empty value. The account code is derived from the
            // brand and the trimmed model name, and CASH_TYPE is then fixed to "1" for every
            // transfer.
            dicAcountCode["DLR_ACCOUNT_CODE"] = dpff.GetDlrAccountCode(dicData["CAR_BRAND_CODE"], dicData["MODEL_NAME"].Trim());
            dicAcountCode["CASH_TYPE"] = "1";

            if (!dicAcountCode.ContainsKey("BUSINESS_TYPE") || string.IsNullOrEmpty(dicAcountCode["BUSINESS_TYPE"]))
            {
                throw new DataAccessException("资金业务类型为空");
            }

            // The trimmed BUSINESS_TYPE must appear in lookup list DB0053. An unknown value stops
            // the method before anything is written.
            if (!CYVATRALookupValue.CheckValueList("DB0053", dicAcountCode["BUSINESS_TYPE"].ToString().Trim()))
            {
                throw new DataAccessException("资金业务类型不合法");
            }
            #endregion

            DFundHandleV_New dfhv = new DFundHandleV_New();

            // This is the first write. A false result here or in a later step becomes a
            // ConcurrencyException. Nothing in this method commits, so writes already made on tran
            // are left for the caller to commit or roll back.
            if (!dfhv.AddDlrAmount(tran, dicAcountCode))
            {
                throw new ConcurrencyException("售后结算转整车款失败");
            }

            // 记录日志表
            dicAcountCode["RELATE_TYPE"] = "21";  // 变动类型 API 变动表 T_VORG_CASHORG_R
            dicAcountCode["PURCASH_TYPE_ID"] = "1";  // 现金

            // The remark uses the lookup text of the caller's BUSINESS_TYPE, so it must be built
            // before BUSINESS_TYPE is overwritten below. The fund log, the requisition and the
            // final insert all receive this REMARK.
            dicAcountCode["REMARK"] = "售后结算转整车款_" + dpff.GetLookupValue("DB0053", dicAcountCode["BUSINESS_TYPE"].ToString().Trim(),0,dicAcountCode).Trim();

            DFundLog df = new DFundLog();
            if (!df.AddFundLog(tran, dicAcountCode))
            {
                throw new ConcurrencyException("售后结算转整车款记录日志失败");
            }

            //记账通知单表
            dicAcountCode["BUSINESS_TYPE"] = "50";
            // From here on, BUSINESS_TYPE and BUSINESS_CLASS hold fixed codes for the requisition
            // and the insert after it. The account update and the fund log above already used the
            // validated caller value.
            dicAcountCode["BUSINESS_CLASS"] = "70";

            DDLRCashEnter dlce = new DDLRCashEnter();

            if (!dlce.ADDDlrFinRequistion(tran, dicAcountCode))
            {
                throw new ConcurrencyException("新增记账通知单失败");
            }

            #region 金额变更日志临时表
            // Inserts one interface log row. CHANGEID comes from the sequence. ORGID is the
            // dealer's OLD_DLR_ID, looked up by DLR_ID. CASH comes from TRAN_AMOUNT and SC_ID from
            // LINK_ORDER_ID. The remaining columns are fixed literals and SYSDATE.
            string sqlInsertDlrAmt = @"INSERT INTO VE.LS_T_VORG_DEALERACCOUNT_R
      (CHANGEID,
       ORGID,
       OPERTYPE,
       PAYTYPE,
       CASH_TYPE_NO,
       NOTE,
       CASH,
       CDATE,
       CUSERID,
       CHANGE_ORGID,
       BILLID,
       BILLTYPE,
       SC_ID)
    VALUES( VE.SQ_LS_VORG_DEALERACCOUNT_R.NEXTVAL,
             (SELECT O.OLD_DLR_ID
                FROM T_MDM_ORG_DLR O
               WHERE O.DLR_ID = @DLR_ID),
             'SHJS',
             '30',
             '35',
             @REMARK,
             @TRAN_AMOUNT,
             SYSDATE,
             '1',
             '1',
             NULL,
             '2',
             @LINK_ORDER_ID)";

            // Only the four named keys are bound as parameters. Exactly one inserted row counts as
            // success; any other count throws.
            int count = SqlQueryParser.Update(sqlInsertDlrAmt, dicAcountCode, tran, new string[] { "DLR_ID", "REMARK", "TRAN_AMOUNT", "LINK_ORDER_ID" });
            if (count != 1)
            {
                throw new ConcurrencyException("新增临时接口金额日志失败");
            }

            #endregion

            blExists = true;
            return blExists;
        }

        /// <summary>
        /// 新增其他销售发票申请单
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public IDictionary<string, object> AddOtherInvoiceApply(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // dicData is filled in place: DLR_ID, OTHER_SALE_TYPE_ID, INV_OTH_ITEM_ID, INV_OTH_ID,
            // INV_OTH_NO and the defaults are written back, so the caller sees them after the
            // call. The result holds the success flag "1", a user message and INV_OTH_ID. Every
            // failure throws instead of returning.
            IDictionary<string, object> dicResult = new Dictionary<string, object>();

            int iInsertCount = 0;

            string strDLRID = "";

            #region 参数验证

            SqlQueryParser dao = new SqlQueryParser();
            DataTable dt = null;
            //转换专营店ID
            if (!dicData.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicData["DLR_ID"].ToString()))
            {
                // A non-empty DLR_ID is used as given. Otherwise DLR_CODE is resolved through
                // enabled sale-info rows, taking the first match. With neither key the method
                // throws.
                if (dicData.ContainsKey("DLR_CODE") && !string.IsNullOrEmpty(dicData["DLR_CODE"].ToString()))
                {
                    dao.Sql("DLR_CODE", "SELECT D.DLR_ID FROM T_VE_DB_DLR_SALEINFO D WHERE D.IS_ENABLE = '1' AND D.DLR_CODE=@DLR_CODE", DbDataType.CHAR);
                    dt = dao.Query(dicData);
                    if (dt == null || dt.Rows.Count <= 0)
                    {
                        throw new Exception("专营店编码“" + dicData["DLR_CODE"] + "”不存在或无效！");
                    }
                    else
                    {
                        strDLRID = dt.Rows[0]["DLR_ID"].ToString();
                        dicData["DLR_ID"] = strDLRID;

                    }
                }
                else
                {
                    throw new DataAccessException("专营店ID或CODE为空");
                }
            }
            else
            {
                strDLRID = dicData["DLR_ID"].ToString();
            }
            if (!dicData.ContainsKey("OTHER_SALE_TYPE_CODE") || string.IsNullOrEmpty(dicData["OTHER_SALE_TYPE_CODE"].ToString()))
            {
                throw new DataAccessException("其他销售类别为空");
            }
            else
            {
                dao.Clear();
                dao.Sql(@"SELECT ST.OTHER_SALE_TYPE_ID,ST.OTHER_SALE_TYPE_CODE FROM T_VE_DB_OTHER_SALE_TYPE ST 
                         WHERE ST.IS_ENABLE='1' ");

                dao.Condition("OTHER_SALE_TYPE_CODE", " AND ST.OTHER_SALE_TYPE_CODE =@OTHER_SALE_TYPE_CODE ", DbDataType.CHAR);

                dt = dao.Query(dicData);
                // Exactly one enabled row must match. Zero rows and several rows with the same
                // code both throw.
                if (dt == null || dt.Rows.Count != 1)
                {
                    throw new Exception("其他销售类别" + dicData["OTHER_SALE_TYPE_CODE"] + "”不存在或无效！");
                }

                // The type's id is stored as OTHER_SALE_TYPE_ID, and this filters the item lookup
                // below.
                dicData["OTHER_SALE_TYPE_ID"] = dt.Rows[0]["OTHER_SALE_TYPE_ID"].ToString();
            }

            if (!dicData.ContainsKey("INV_OTH_ITEM_CODE") || string.IsNullOrEmpty(dicData["INV_OTH_ITEM_CODE"].ToString()))
            {
                throw new DataAccessException("其他销售项目为空");
            }
            else
            {
                dao.Clear();
                dao.Sql(@"SELECT IT.OTH_SALE_ITEM_ID,IT.OTH_SALE_ITEM_CODE FROM T_VE_DB_OTHER_SALE_ITEM IT 
                         WHERE IT.IS_ENABLE='1' ");

                // These conditions read OTHER_SALE_TYPE_ID and INV_OTH_ITEM_CODE. A condition whose
                // key is absent adds no filter.
                dao.Condition("OTHER_SALE_TYPE_ID", " AND IT.OTHER_SALE_TYPE_ID =@OTHER_SALE_TYPE_ID ", DbDataType.CHAR);
                dao.Condition("INV_OTH_ITEM_CODE", " AND IT.OTH_SALE_ITEM_CODE =@INV_OTH_ITEM_CODE ", DbDataType.CHAR);

                dt = dao.Query(dicData);
                // Exactly one enabled item must match the code within the resolved sale type. Its
                // id then replaces any INV_OTH_ITEM_ID the caller passed.
                if (dt == null || dt.Rows.Count != 1)
                {
                    throw new Exception("其他销售项目" + dicData["INV_OTH_ITEM_CODE"] + "”不存在或无效！");
                }
                dicData["INV_OTH_ITEM_ID"] = dt.Rows[0]["OTH_SALE_ITEM_ID"].ToString();
            }
            if (!dicData.ContainsKey("INV_OTH_ITEM_ID") || string.IsNullOrEmpty(dicData["INV_OTH_ITEM_ID"].ToString()))
            {
                throw new DataAccessException("单据项目ID为空");
            }
            // INV_OTH_TYPE_ID is never looked up here, so the caller must supply it.
            // GetOtherInvoiceNo requires it as well.
            if (!dicData.ContainsKey("INV_OTH_TYPE_ID") || string.IsNullOrEmpty(dicData["INV_OTH_TYPE_ID"].ToString()))
            {
                throw new DataAccessException("单据类别ID为空");
            }
          
            //自动生成
            if (!dicData.ContainsKey("INV_OTH_ID") || string.IsNullOrEmpty(dicData["INV_OTH_ID"].ToString()))
            {
                // This generated id is returned to the caller and is used for the INV_OTH_ID
                // column.
                dicData["INV_OTH_ID"] = StringHelper.GetGUID();//单据ID
            }
           


            if (!dicData.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicData["DLR_ID"].ToString()))
            {
                throw new DataAccessException("专营店ID为空");
            }
            // An absent LINK_ORDER_ID is stored as an empty string, so the key exists when the
            // insert binds it.
            if (!dicData.ContainsKey("LINK_ORDER_ID") || string.IsNullOrEmpty(dicData["LINK_ORDER_ID"].ToString()))
            {
                dicData["LINK_ORDER_ID"] = "";
            }
            // The dates are only checked for presence here. The insert parses them with TO_DATE in
            // YYYY-MM-DD form, so a value in another format fails at the database.
            if (!dicData.ContainsKey("BEGIN_DATE") || string.IsNullOrEmpty(dicData["BEGIN_DATE"].ToString()))
            {
                throw new DataAccessException("所属时段开始日期为空");
            }

            if (!dicData.ContainsKey("END_DATE") || string.IsNullOrEmpty(dicData["END_DATE"].ToString()))
            {
                throw new DataAccessException("所属时段结束日期为空");
            }

            if (!dicData.ContainsKey("INV_OTH_SUM") || string.IsNullOrEmpty(dicData["INV_OTH_SUM"].ToString()))
            {
                throw new DataAccessException("金额为空");
            }
            // Without PRICE, the whole sum becomes the unit price and the quantity is forced to 1,
            // even if INV_OTH_NUM was given. For example, INV_OTH_SUM "1200" with INV_OTH_NUM "3"
            // yields PRICE "1200" and INV_OTH_NUM "1". When PRICE is given, the quantity defaults
            // to 1 only if it is missing.
            if (!dicData.ContainsKey("PRICE") || string.IsNullOrEmpty(dicData["PRICE"].ToString()))
            {
                dicData["PRICE"] = dicData["INV_OTH_SUM"];
                dicData["INV_OTH_NUM"]="1";
            }
            if (!dicData.ContainsKey("INV_OTH_NUM") || string.IsNullOrEmpty(dicData["INV_OTH_NUM"].ToString()))
            {
                dicData["INV_OTH_NUM"] = "1";
            }
            if (!dicData.ContainsKey("REMARK") || string.IsNullOrEmpty(dicData["REMARK"].ToString()))
            {
                dicData["REMARK"] = "";
            }

            if (!dicData.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"].ToString()))
            {
                throw new DataAccessException("品牌为空");
            }
            // Defaults to "0", which the insert's column note lists as manual entry; 1 is batch
            // import.
            if (!dicData.ContainsKey("INPUT_TYPE") || string.IsNullOrEmpty(dicData["INPUT_TYPE"].ToString()))
            {
                dicData["INPUT_TYPE"] = "0";
            }
            if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"].ToString()))
            {
                throw new DataAccessException("操作人为空");
            }
          
            #endregion

            // Only the item and type ids are passed on, so the number lookup sees none of the
            // other request keys.
            Dictionary<string,string> dicOrderParam=new Dictionary<string,string>();
            dicOrderParam["INV_OTH_ITEM_ID"] = dicData["INV_OTH_ITEM_ID"].ToString();
            dicOrderParam["INV_OTH_TYPE_ID"] = dicData["INV_OTH_TYPE_ID"].ToString();
          
            //单据号
            dicData["INV_OTH_NO"] = GetOtherInvoiceNo(tran, dicOrderParam);

          
            //其他销售发票

            StringBuilder sqlSales = new StringBuilder();
            // MODEL_NAME is written as 'VE' and INV_OTH_STATUS as '1' whatever the input holds,
            // and USER_ID fills both CREATOR and MODIFIER.
            sqlSales.Append(@"INSERT INTO  T_VE_BU_OTH_INV	/*其他销售发票*/
                        (
	                      INV_OTH_ID,/*INV_OTH_ID:单据ID*/
	                      INV_OTH_ITEM_ID,/*INV_OTH_ITEM_ID:单据项目ID*/
	                      INV_OTH_TYPE_ID,/*INV_OTH_TYPE_ID:单据类别ID*/
	                      INV_OTH_NO,/*INV_OTH_NO:单据号*/
	                      DLR_ID,/*DLR_ID:专营店ID*/
	                      LINK_ORDER_ID,/*LINK_ORDER_ID:关联单据ID 关联AI汇总单号*/
	                      BEGIN_DATE,/*BEGIN_DATE:所属时段开始日期*/
	                      END_DATE,/*END_DATE:所属时段结束日期*/
      	                  INV_OTH_NUM,/*INV_OTH_NUM:数量*/
                          PRICE,/*价格*/
      	                  INV_OTH_SUM,/*INV_OTH_SUM:总金额*/
	                      REMARK,/*REMARK:备注*/
	                      MODEL_NAME,	/*MODEL_NAME:模块名称*/
	                      CAR_BRAND_CODE,/*CAR_BRAND_CODE:品牌编码*/
	                      INV_OTH_STATUS,/*INV_OTH_STATUS:状态*/	
	                      INPUT_TYPE,	/*INPUT_TYPE:输入类别 1.批量导入 0 手工输入*/
	                      CREATOR,	/*CREATOR:创建人*/
	                      MODIFIER	/*MODIFIER:最后更新人员*/
	                      )
	                    VALUES
	                    (
		                    @INV_OTH_ID,	
		                    @INV_OTH_ITEM_ID,	
		                    @INV_OTH_TYPE_ID,	
		                    @INV_OTH_NO,	
		                    @DLR_ID,	
                            @LINK_ORDER_ID,	
	    	                TO_DATE(@BEGIN_DATE,'YYYY-MM-DD'),	
		                    TO_DATE(@END_DATE,'YYYY-MM-DD'),	
		                    @INV_OTH_NUM,	
                            @PRICE,
		                    @INV_OTH_SUM,	
	    	                @REMARK,	
		                    'VE',
		                    @CAR_BRAND_CODE,
		                    '1',	
		                    @INPUT_TYPE,
		                    @USER_ID,
		                    @USER_ID
	                    )");


            // These are the keys bound as parameters. @USER_ID occurs twice in the statement but
            // is listed once here.
            string[] columns = new string[] {
                "INV_OTH_ID"
                ,"INV_OTH_ITEM_ID"
                ,"INV_OTH_TYPE_ID"
                ,"INV_OTH_NO"
                ,"DLR_ID"
                ,"LINK_ORDER_ID"
                ,"BEGIN_DATE"
                ,"END_DATE"
                ,"INV_OTH_NUM"
                ,"PRICE"
                ,"INV_OTH_SUM"
                ,"REMARK"
                ,"CAR_BRAND_CODE"
                ,"INPUT_TYPE"
                ,"USER_ID"};

            iInsertCount = SqlQueryParser.Update(sqlSales.ToString(), dicData, tran, columns);

            // Exactly one row must be inserted. Any other count throws ConcurrencyException before
            // a result is built.
            if (iInsertCount != 1)
            {
                throw new ConcurrencyException("新增其他销售单发票申请单失败");
            }  

            dicResult[MessageType.消息返回标记] = "1";
            dicResult[MessageType.用户提醒信息] = "新增其他销售单发票申请单成功！";
            dicResult["INV_OTH_ID"] = dicData["INV_OTH_ID"];
           

            return dicResult;
        }

        /// <summary>
        /// 依据单据项目ID和配赠类别ID获取单据号
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns>单据号</returns>
        private string GetOtherInvoiceNo(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // The number is the discount type code, then the discount item code, then the code
            // from DBHelper.GetOrderCode. For example, "T1", "I2" and "N0005" give "T1I2N0005".
            string strRet = string.Empty;

            // Both ids must be non-empty, or DataAccessException is thrown before any query runs.
            if (!dicData.ContainsKey("INV_OTH_ITEM_ID") || string.IsNullOrEmpty(dicData["INV_OTH_ITEM_ID"]))
            {
                throw new DataAccessException("单据项目ID为空");
            }

            if (!dicData.ContainsKey("INV_OTH_TYPE_ID") || string.IsNullOrEmpty(dicData["INV_OTH_TYPE_ID"]))
            {
                throw new DataAccessException("单据类别ID为空");
            }

            SqlQueryParser dao = new SqlQueryParser();
            DataTable dt = null;
            string strDiscountTypeCode = string.Empty;
            string strDiscountItemCode = string.Empty;


            dao.Clear();
            dao.Sql(@"SELECT T.DISCOUNT_TYPE_CODE FROM T_VE_DB_VE_DISCOUNT_TYPE T WHERE IS_ENABLE='1' ");
            dao.Condition("DISCOUNT_TYPE_ID", "AND T.DISCOUNT_TYPE_ID = @DISCOUNT_TYPE_ID", DbDataType.CHAR);

            dt = dao.Query(dicData);
            // Only the first row's code is used, trimmed. With no row the prefix stays empty and
            // the number is still built.
            if (dt != null && dt.Rows.Count >= 1)
            {
                strDiscountTypeCode = dt.Rows[0]["DISCOUNT_TYPE_CODE"].ToString().Trim();
            }

            dao.Clear();
            dao.Sql(@"SELECT  DISCOUNT_ITEM_CODE FROM T_VE_DB_VE_DISCOUNT_ITEM WHERE IS_ENABLE='1' ");
            dao.Condition("DISCOUNT_ITEM_ID", "AND DISCOUNT_ITEM_ID = @DISCOUNT_ITEM_ID", DbDataType.CHAR);

            dt = dao.Query(dicData);
            // The same rule applies to the item code: the first row counts, and an empty result
            // leaves this part empty.
            if (dt != null && dt.Rows.Count >= 1)
            {
                strDiscountItemCode = dt.Rows[0]["DISCOUNT_ITEM_CODE"].ToString().Trim();
            }

            // The order-code request starts from dicData. DLR_ID is set to StaticConstant.MAIN_ID
            // and FORM_TYPE_ID to the other-sale form type before DBHelper.GetOrderCode is called.
            IDictionary<string, string> dicOrder = dicData.DicConstruct();
            dicOrder["DLR_ID"] = StaticConstant.MAIN_ID;
            dicOrder["FORM_TYPE_ID"] = OrderCodeType.其他销售单;
            strRet = strDiscountTypeCode + strDiscountItemCode + DBHelper.GetOrderCode(dicOrder);

            return strRet;
        }


    }
}
