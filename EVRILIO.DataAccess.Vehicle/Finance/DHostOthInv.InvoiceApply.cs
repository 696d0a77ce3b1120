/*
 * Keeps other-sales invoice application rows in T_VE_BU_OTH_INV, working inside a transaction that
 * the caller supplies. Creating a row first turns display names into IDs with one lookup query. It
 * then checks the user's dealer list and a permission table, builds a document number and inserts
 * the row. Update and business audit match UPDATE_CONTROL_ID, replace it with SYS_GUID() and throw
 * ConcurrencyException unless exactly one row changed, so stale edits are refused. Add and update
 * write resolved IDs and defaults back into the caller's dictionary. Audit works on a copy and
 * also records an invoice log entry through AddInvoiceLog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EVRILIO.Tools;
using System.Data;
using System.Data.Common;

namespace EVRILIO.DataAccess.Vehicle.Finance
{
    /// <summary>
    /// 其他
    /// </summary>
    public partial class DHostOthInv
    {
        /// <summary>
        /// 新增其它销售单
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public IDictionary<string, object> AddOtherInvoiceApply(DbTransaction tran, IDictionary<string, object> dicData)
        {
            IDictionary<string, object> dicRet = new Dictionary<string, object>();
            IDictionary<string, object> queryPara = new Dictionary<string, object>();
            string carBrandCode = string.Empty;
            int iRet = 0;

            #region 错误提示，返回第几行出现了错误
            // When the row carries ROWNO, for example 3, every lookup error below starts with
            // "@第3行，" so a batch import can point at its source row. Without ROWNO the prefix is
            // just "@".
            string errorText = dicData.ContainsKey("ROWNO") ? string.Format("@第{0}行，", dicData["ROWNO"]) : "@";
            #endregion

            #region 获取当前账号的专营店ID列表
            IDictionary<string, string> parame = new Dictionary<string, string>();
            // USER_ID is read with the indexer here, so it must already be present at this point;
            // a missing key throws KeyNotFoundException.
            parame["USER_ID"] = dicData["USER_ID"].ToString();
            IDictionary<string, object> paraUser = QueryUserDlr(parame);
            // The list is wrapped in commas so that the IndexOf check further down matches whole
            // IDs only. For a list "A1,B" the text becomes ",A1,B,", and searching for ",A," finds
            // nothing even though "A" is a prefix of "A1".
            string dlrIDList = "," + paraUser["DLR_ID_LIST"].ToString() + ",";
            #endregion

            #region 获取参数ID
            // Builds one SELECT ... FROM DUAL with one scalar subquery per lookup, so a single
            // round trip resolves every ID. Each fragment ends with a comma except the
            // INV_OTH_ITEM_NAME one, which closes the select list, so any new lookup must be added
            // before it.
            SqlQueryParser SQL = new SqlQueryParser();
            SQL.Clear();
            SQL.Sql("SELECT");
            // Turns the account name into an account code, using only rows that are enabled in
            // both the brand and account tables under model 'VE'. MAX folds duplicates into one
            // value and gives NULL when nothing matches, which the empty check further down
            // catches.
            SQL.Sql("DLR_ACCOUNT_NAME", "(SELECT MAX(D.DLR_ACCOUNT_CODE)\r\n" +
                                "                  FROM T_VE_DB_PURCASH_BRAND B, T_VE_DB_DLR_ACCOUNT D\r\n" +
                                "                 WHERE B.IS_ENABLE = '1'\r\n" +
                                "                   AND D.IS_ENABLE = '1'\r\n" +
                                "                   AND B.USED_CAR_BRAND_CODE = D.DLR_ACCOUNT_CODE\r\n" +
                                "                   AND D.MODEL_NAME = 'VE'\r\n" +
                                "                   AND B.MODEL_NAME = D.MODEL_NAME\r\n" +
                                "                   AND D.DLR_ACCOUNT_NAME = @DLR_ACCOUNT_NAME) AS CAR_BRAND_CODE,");
            // DLR_ID and DLR_SHORT_NAME come from two separate subqueries on the same DLR_CODE.
            // Each expects at most one enabled row per code, because a scalar subquery cannot
            // return more than one row.
            SQL.Sql("DLR_CODE", "(SELECT D.DLR_ID\r\n" +
                                "                                      FROM T_VE_DB_DLR_SALEINFO D\r\n" +
                                "                                     WHERE D.IS_ENABLE = '1'\r\n" +
                                "                                       AND D.DLR_CODE = @DLR_CODE) as DLR_ID,");
            SQL.Sql("DLR_CODE", "(SELECT D.DLR_SHORT_NAME\r\n" +
                                "                                      FROM T_VE_DB_DLR_SALEINFO D\r\n" +
                                "                                     WHERE D.IS_ENABLE = '1'\r\n" +
                                "                                       AND D.DLR_CODE = @DLR_CODE) as DLR_SHORT_NAME,");
            // The type is matched on its Chinese name column OTHER_SALE_TYPE_CN with the raw
            // input, so spaces in the name still affect this lookup.
            SQL.Sql("INV_OTH_TYPE_NAME", "(SELECT ST.OTHER_SALE_TYPE_ID\r\n" +
                                "                  FROM T_VE_DB_OTHER_SALE_TYPE ST\r\n"+
                                "                 WHERE ST.IS_ENABLE = '1'\r\n" +
                                "                   and ST.OTHER_SALE_TYPE_CN = @INV_OTH_TYPE_NAME) INV_OTH_TYPE_ID,");
            // The comparison ignores spaces, so "代 步险" also takes this branch. Only for this type
            // is the linked order number checked against enabled collection codes. MAX makes the
            // result NULL when no code matches.
            if (dicData["INV_OTH_TYPE_NAME"].ToString().Replace(" ", "") == "代步险")
            {
                SQL.Sql("LINK_ORDER_ID", "(SELECT MAX(T.COLLECT_CODE)\r\n" +
                                  "                      FROM T_AI_BU_INSTEAD_TYPE_COLLECT T\r\n" +
                                  "                     WHERE T.IS_ENABLE = '1'\r\n" +
                                  "                       AND T.COLLECT_CODE = @LINK_ORDER_ID) LINK_ORDER_ID,");
            }
            SQL.Sql("INV_OTH_ITEM_NAME", "(SELECT SI.OTH_SALE_ITEM_ID\r\n" +
                                "                  FROM T_VE_DB_OTHER_SALE_ITEM SI\r\n" +
                                "                 WHERE SI.IS_ENABLE = '1'\r\n" +
                                "                   and SI.OTH_SALE_ITEM_NAME = @INV_OTH_ITEM_NAME) INV_OTH_ITEM_ID");
            SQL.Sql(" FROM DUAL");
            // The @-parameters of the lookup are filled from dicData, so every name referenced
            // above must be present in it.
            DataTable dtCar = SQL.Query(dicData);
            // A FROM DUAL query yields one row whenever it runs, so this check only catches a null
            // or empty result from the query helper.
            if (dtCar == null || dtCar.Rows.Count == 0)
            {
                throw new Exception("获取参数失败！");
            }

            // A subquery that found nothing returns NULL, and DBNull.ToString() gives "". Each
            // missing lookup is therefore reported with the row prefix and the value the caller
            // sent.
            if (dtCar.Rows[0]["CAR_BRAND_CODE"].ToString() == "")
            {
                throw new Exception(string.Format("{0}账户“{1}”不存在！", errorText, dicData["DLR_ACCOUNT_NAME"]));
            }
            if (dtCar.Rows[0]["DLR_ID"].ToString() == "")
            {
                throw new Exception(string.Format("{0}专营店编码“{1}”不存在", errorText, dicData["DLR_CODE"]));
            }
            if (dtCar.Rows[0]["DLR_SHORT_NAME"].ToString() != dicData["DLR_SHORT_NAME"].ToString())
            {
                
            }
            if (dtCar.Rows[0]["INV_OTH_TYPE_ID"].ToString() == "")
            {
                throw new Exception(string.Format("{0}其它销售类别“{1}”不存在！", errorText, dicData["INV_OTH_TYPE_NAME"]));
            }
            if (dtCar.Rows[0]["INV_OTH_ITEM_ID"].ToString() == "")
            {
                throw new Exception(string.Format("{0}其它销售项目“{1}”不存在！", errorText, dicData["INV_OTH_ITEM_NAME"]));
            }
            // The LINK_ORDER_ID column exists only when the branch above added it, so other sale
            // types skip the linked-order check entirely.
            if (dtCar.Columns.Contains("LINK_ORDER_ID"))
            {
                if (dtCar.Rows[0]["LINK_ORDER_ID"].ToString() == "")
                {
                    throw new Exception(string.Format("{0}代步险单据关联单号“{1}”不存在，请检查！", errorText, dicData["LINK_ORDER_ID"]));
                }
            }
            // The resolved IDs are written back into dicData because the permission query and the
            // insert both read their parameters from it.
            string strDlrID = dtCar.Rows[0]["DLR_ID"].ToString();
            dicData["DLR_ID"] = strDlrID;
            dicData["CAR_BRAND_CODE"] = dtCar.Rows[0]["CAR_BRAND_CODE"].ToString();
            dicData["INV_OTH_TYPE_ID"] = dtCar.Rows[0]["INV_OTH_TYPE_ID"].ToString();
            dicData["INV_OTH_ITEM_ID"] = dtCar.Rows[0]["INV_OTH_ITEM_ID"].ToString();
            // The resolved dealer must appear in the user's dealer list. The message shows the
            // DLR_SHORT_NAME the caller sent, not the one looked up.
            if (dlrIDList.IndexOf("," + strDlrID + ",") < 0)
            {
                throw new Exception(string.Format("@没有专营店【{0}】的导入权限。", dicData["DLR_SHORT_NAME"]));
            }
            SQL.Clear();
            // A matching enabled row in T_VE_DB_OTHINV_POPEDOM grants the import right. The
            // conditions tie it to the user, FUN_AUTH, and the brand, type and item IDs resolved
            // above.
            SQL.Sql("SELECT * FROM T_VE_DB_OTHINV_POPEDOM  WHERE IS_ENABLE='1'");
            SQL.Condition("USER_ID", " AND USER_ID = @USER_ID");
            SQL.Condition("FUN_AUTH", " AND FUN_AUTH = @FUN_AUTH");
            SQL.Condition("CAR_BRAND_CODE", " AND CAR_BRAND_CODE=@CAR_BRAND_CODE");
            SQL.Condition("INV_OTH_TYPE_ID", " AND INV_OTH_TYPE_ID = @INV_OTH_TYPE_ID");
            SQL.Condition("INV_OTH_ITEM_ID", " AND INV_OTH_ITEM_ID = @INV_OTH_ITEM_ID");
            dtCar = SQL.Query(dicData);
            if (dtCar == null || dtCar.Rows.Count == 0)
            {
                throw new Exception(string.Format("{0}没有账户【{1}】；其它销售类别【{2}】；和其它销售项目【{3}】的导入权限！", errorText, dicData["DLR_ACCOUNT_NAME"], dicData["INV_OTH_TYPE_NAME"], dicData["INV_OTH_ITEM_NAME"]));
            }
            #endregion

            // From here on the code checks field presence only. Dates, quantity, price and amount
            // must be non-empty, but their values are not parsed or cross-checked here.
            if (!dicData.ContainsKey("INV_OTH_ITEM_ID") || string.IsNullOrEmpty(dicData["INV_OTH_ITEM_ID"].ToString()))
            {
                throw new DataAccessException("单据项目ID为空");
            }

            if (!dicData.ContainsKey("INV_OTH_TYPE_ID") || string.IsNullOrEmpty(dicData["INV_OTH_TYPE_ID"].ToString()))
            {
                throw new DataAccessException("单据类别ID为空");
            }

            // A new GUID is used when the caller gave no ID; the ID is returned to the caller at
            // the end either way.
            if (!dicData.ContainsKey("INV_OTH_ID") || string.IsNullOrEmpty(dicData["INV_OTH_ID"].ToString()))
            {
                dicData["INV_OTH_ID"] = StringHelper.GetGUID();
            }

            if (!dicData.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicData["DLR_ID"].ToString()))
            {
                throw new DataAccessException("专营店ID为空");
            }
            // Optional fields are set to "" so that every name in the field list below has a value
            // to bind.
            if(!dicData.ContainsKey("LINK_ORDER_ID") || string.IsNullOrEmpty(dicData["LINK_ORDER_ID"].ToString()))
            {
                dicData["LINK_ORDER_ID"]="";
            }
            if (!dicData.ContainsKey("BEGIN_DATE") || string.IsNullOrEmpty(dicData["BEGIN_DATE"].ToString()))
            {
                throw new DataAccessException("所属时段开始日期为空");
            }

            if (!dicData.ContainsKey("END_DATE") || string.IsNullOrEmpty(dicData["END_DATE"].ToString()))
            {
                throw new DataAccessException("所属时段结束日期为空");
            }

            if (!dicData.ContainsKey("INV_OTH_NUM") || string.IsNullOrEmpty(dicData["INV_OTH_NUM"].ToString()))
            {
                throw new DataAccessException("数量为空");
            }
            if (!dicData.ContainsKey("PRICE") || string.IsNullOrEmpty(dicData["PRICE"].ToString()))
            {
                throw new DataAccessException("价格为空");
            }

            if (!dicData.ContainsKey("INV_OTH_SUM") || string.IsNullOrEmpty(dicData["INV_OTH_SUM"].ToString()))
            {
                throw new DataAccessException("金额为空");
            }

            if (!dicData.ContainsKey("REMARK") || string.IsNullOrEmpty(dicData["REMARK"].ToString()))
            {
                dicData["REMARK"]="";
            }

            if (!dicData.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"].ToString()))
            {
                throw new DataAccessException("品牌为空");
            }

            // When INPUT_TYPE is not given it becomes "0", which the column comment in the insert
            // calls manual input.
            if (!dicData.ContainsKey("INPUT_TYPE") || string.IsNullOrEmpty(dicData["INPUT_TYPE"].ToString()))
            {
                dicData["INPUT_TYPE"] = "0";
            }

            if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"].ToString()))
            {
                throw new DataAccessException("操作人为空");
            }


            // GetOtherInvoiceNo takes string values, so only the two IDs it needs are copied over.
            Dictionary<string, string> parames = new Dictionary<string, string>();
            parames["INV_OTH_ITEM_ID"] = dicData["INV_OTH_ITEM_ID"].ToString();
            parames["INV_OTH_TYPE_ID"] = dicData["INV_OTH_TYPE_ID"].ToString();
            // The number is generated inside the same transaction, before the insert that stores
            // it.
            dicData["INV_OTH_NO"]=GetOtherInvoiceNo(tran, parames);

            StringBuilder strSql = new StringBuilder();

            // MODEL_NAME is fixed to 'VE' and the status to '1'. USER_ID fills both creator and
            // modifier. The dates go through TO_DATE with 'YYYY-MM-DD', so they must arrive as
            // text in that form.
            strSql.Append(@"INSERT INTO  T_VE_BU_OTH_INV	/*其他销售发票*/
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
            // These are the parameter names bound from dicData, and they must match the @-names in
            // the statement. USER_ID is listed once although it is used twice.
            string[] fields = { "INV_OTH_ID", "INV_OTH_ITEM_ID", "INV_OTH_TYPE_ID", "INV_OTH_NO", "DLR_ID", "LINK_ORDER_ID", "BEGIN_DATE", "END_DATE", "INV_OTH_NUM", "PRICE", "INV_OTH_SUM", 
                              "REMARK", "CAR_BRAND_CODE", "INPUT_TYPE", "USER_ID" };

            iRet = SqlQueryParser.Update(strSql.ToString(), dicData, tran, fields);
            // Any row count other than one throws ConcurrencyException. Rolling back belongs to
            // the caller, which owns tran.
            if (iRet != 1)
            {
                throw new ConcurrencyException("新增其他销售单发票申请单失败");
            }

            dicRet[MessageType.消息返回标记] = "1";
            dicRet[MessageType.用户提醒信息] = "新增其他销售单发票申请单成功！";
            dicRet["INV_OTH_ID"] = dicData["INV_OTH_ID"];
            return dicRet;
        }


        /// <summary>
        /// 获取其他销售发票单据号
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private string GetOtherInvoiceNo(DbTransaction tran, IDictionary<string, string> dicData)
        {
            string strRet = string.Empty;

            // Both IDs are required because each one selects a code that forms part of the number.
            if (!dicData.ContainsKey("INV_OTH_ITEM_ID") || string.IsNullOrEmpty(dicData["INV_OTH_ITEM_ID"]))
            {
                throw new DataAccessException("单据项目ID为空");
            }

            if (!dicData.ContainsKey("INV_OTH_TYPE_ID") || string.IsNullOrEmpty(dicData["INV_OTH_TYPE_ID"]))
            {
                throw new DataAccessException("单据类别ID为空");
            }
            SqlQueryParser SQL = new SqlQueryParser();
            DataTable dt = null;

            //1.其它销售项目编码
            string xIdt = "";
            SQL.Clear();
            SQL.Sql("SELECT  T.OTH_SALE_ITEM_CODE FROM T_VE_DB_OTHER_SALE_ITEM T WHERE IS_ENABLE='1'  ");
            SQL.Condition("INV_OTH_ITEM_ID", "AND T.OTH_SALE_ITEM_ID = @INV_OTH_ITEM_ID");
            dt = SQL.Query(dicData);
            // If the item is missing or disabled, its code stays "" and the number simply leaves
            // that part out.
            if (dt != null && dt.Rows.Count >= 1)
            {
                xIdt = dt.Rows[0]["OTH_SALE_ITEM_CODE"].ToString().Trim();
            }

            //2.其它销售类别编码
            string xSaleType = "";
            SQL.Clear();
            SQL.Sql("SELECT T.OTHER_SALE_TYPE_CODE FROM T_VE_DB_OTHER_SALE_TYPE T WHERE IS_ENABLE='1' ");
            SQL.Condition("INV_OTH_TYPE_ID", "AND T.OTHER_SALE_TYPE_ID = @INV_OTH_TYPE_ID");
            dt = SQL.Query(dicData);
            // The type code follows the same rule: no enabled match means an empty part rather
            // than an error.
            if (dt != null && dt.Rows.Count >= 1)
            {
                xSaleType = dt.Rows[0]["OTHER_SALE_TYPE_CODE"].ToString().Trim();
            }

            IDictionary<string, string> dic = dicData.DicConstruct();
            // The sequence request uses StaticConstant.MAIN_ID as its dealer and the other-sales
            // form type, not the invoice's own dealer.
            dic["DLR_ID"] = StaticConstant.MAIN_ID;
            dic["FORM_TYPE_ID"] = OrderCodeType.其他销售单;
            // The number is the type code, then the item code, then the generated code. For
            // example, type "A", item "B1" and generated "X0001" give "AB1X0001".
            strRet = xSaleType + xIdt + DBHelper.GetOrderCode(dic);

            return strRet;
        }

        /// <summary>
        /// 修改其它销售单
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public IDictionary<string, object> UpdateOtherInvoiceApply(DbTransaction tran, IDictionary<string, object> dicData)
        {
            IDictionary<string, object> dicRet = new Dictionary<string, object>();
            string strRet = string.Empty;
            int iRet = 0;

            // Unlike creation, there are no name lookups or permission checks here. The caller
            // must already supply the IDs, the existing INV_OTH_NO and the brand code.
            if (!dicData.ContainsKey("INV_OTH_ITEM_ID") || string.IsNullOrEmpty(dicData["INV_OTH_ITEM_ID"].ToString()))
            {
                throw new DataAccessException("单据项目ID为空");
            }

            if (!dicData.ContainsKey("INV_OTH_TYPE_ID") || string.IsNullOrEmpty(dicData["INV_OTH_TYPE_ID"].ToString()))
            {
                throw new DataAccessException("单据类别ID为空");
            }

            if (!dicData.ContainsKey("INV_OTH_ID") || string.IsNullOrEmpty(dicData["INV_OTH_ID"].ToString()))
            {
                throw new DataAccessException("其他销售单发票ID为空");
            }

            if (!dicData.ContainsKey("INV_OTH_NO") || string.IsNullOrEmpty(dicData["INV_OTH_NO"].ToString()))
            {
                throw new DataAccessException("单据号为空");
            }

            if (!dicData.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicData["DLR_ID"].ToString()))
            {
                throw new DataAccessException("专营店ID为空");
            }
            if (!dicData.ContainsKey("LINK_ORDER_ID") || string.IsNullOrEmpty(dicData["LINK_ORDER_ID"].ToString()))
            {
                dicData["LINK_ORDER_ID"] = "";
            }
            if (!dicData.ContainsKey("BEGIN_DATE") || string.IsNullOrEmpty(dicData["BEGIN_DATE"].ToString()))
            {
                throw new DataAccessException("所属时段开始日期为空");
            }

            if (!dicData.ContainsKey("END_DATE") || string.IsNullOrEmpty(dicData["END_DATE"].ToString()))
            {
                throw new DataAccessException("所属时段结束日期为空");
            }

            if (!dicData.ContainsKey("INV_OTH_NUM") || string.IsNullOrEmpty(dicData["INV_OTH_NUM"].ToString()))
            {
                throw new DataAccessException("数量为空");
            }
            if (!dicData.ContainsKey("PRICE") || string.IsNullOrEmpty(dicData["PRICE"].ToString()))
            {
                throw new DataAccessException("价格为空");
            }
            if (!dicData.ContainsKey("INV_OTH_SUM") || string.IsNullOrEmpty(dicData["INV_OTH_SUM"].ToString()))
            {
                throw new DataAccessException("金额为空");
            }

            if (!dicData.ContainsKey("REMARK") || string.IsNullOrEmpty(dicData["REMARK"].ToString()))
            {
                dicData["REMARK"] = "";
            }

            if (!dicData.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"].ToString()))
            {
                throw new DataAccessException("品牌为空");
            }

            if (!dicData.ContainsKey("INPUT_TYPE") || string.IsNullOrEmpty(dicData["INPUT_TYPE"].ToString()))
            {
                dicData["INPUT_TYPE"] = "0";
            }

            // IS_ENABLE defaults to "1", so an update re-enables the row unless the caller sends
            // another value.
            if (!dicData.ContainsKey("IS_ENABLE") || string.IsNullOrEmpty(dicData["IS_ENABLE"].ToString()))
            {
                dicData["IS_ENABLE"] = "1";
            }
            if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"].ToString()))
            {
                throw new DataAccessException("操作人为空");
            }
            StringBuilder strSql = new StringBuilder();

            // Optimistic locking applies: the row changes only if its UPDATE_CONTROL_ID still
            // equals the caller's copy, and it then receives a new SYS_GUID(). The status goes
            // back to '1' on every edit.
            strSql.Append(@" UPDATE  T_VE_BU_OTH_INV
                        SET  INV_OTH_ITEM_ID=@INV_OTH_ITEM_ID,
                        INV_OTH_TYPE_ID=@INV_OTH_TYPE_ID,
                        INV_OTH_NO=@INV_OTH_NO,
                        DLR_ID=@DLR_ID,
                        LINK_ORDER_ID=@LINK_ORDER_ID,
                        BEGIN_DATE=TO_DATE(@BEGIN_DATE,'YYYY-MM-DD'),
                        END_DATE=TO_DATE(@END_DATE,'YYYY-MM-DD'),
                        INV_OTH_NUM=@INV_OTH_NUM,
                        PRICE=@PRICE,
                        INV_OTH_SUM=@INV_OTH_SUM,
                        REMARK=@REMARK,
                        CAR_BRAND_CODE=@CAR_BRAND_CODE,	
                        INV_OTH_STATUS='1',	
                        INPUT_TYPE=@INPUT_TYPE,
                        MODIFIER=@USER_ID,
                        LAST_UPDATED_DATE=SYSDATE,
                        IS_ENABLE=@IS_ENABLE,
                        UPDATE_CONTROL_ID=SYS_GUID()
                        WHERE UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID	
                        AND INV_OTH_ID=@INV_OTH_ID");
            // UPDATE_CONTROL_ID and INV_OTH_ID are bound for the WHERE clause. Every other name
            // feeds the SET list.
            string[] fields = { "INV_OTH_ITEM_ID", "INV_OTH_TYPE_ID", "INV_OTH_NO", "DLR_ID", "LINK_ORDER_ID", "BEGIN_DATE", "END_DATE", "INV_OTH_NUM", "PRICE", "INV_OTH_SUM", "REMARK", "CAR_BRAND_CODE", "INPUT_TYPE", "USER_ID", "IS_ENABLE", "UPDATE_CONTROL_ID", "INV_OTH_ID" };

            iRet = SqlQueryParser.Update(strSql.ToString(), dicData, tran, fields);
            // No row changed means another edit already replaced the control ID or the row is
            // gone, and either case is reported as ConcurrencyException.
            if (iRet != 1)
            {
                throw new ConcurrencyException("修改其他销售单发票申请单失败");
            }

            dicRet[MessageType.消息返回标记] = "1";
            dicRet[MessageType.用户提醒信息] = "修改其他销售单发票申请单成功！";
            dicRet["INV_OTH_ID"] = dicData["INV_OTH_ID"];
            return dicRet;
        }


        /// <summary>
        /// 删除其它销售单
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> DeleteOtherInvoiceApply(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicRes = new Dictionary<string, object>();

            StringBuilder strSql = new StringBuilder();

            // Only rows still in status '1' can be deleted. For example, a row audited to '5' no
            // longer matches. No control ID is compared here.
            strSql.Append(@"DELETE T_VE_BU_OTH_INV
                        WHERE INV_OTH_STATUS='1' AND INV_OTH_ID=@INV_OTH_ID");
            string[] fields = { "INV_OTH_ID" };

            int effectCount = SqlQueryParser.Update(strSql.ToString(), dicParam, tran, fields);
            // Zero deleted rows, whether from a wrong ID or a status other than '1', throws
            // ConcurrencyException.
            if (effectCount <= 0)
            {
                throw new ConcurrencyException();
            }
            dicRes[MessageType.消息返回标记] = "1";
            dicRes[MessageType.用户提醒信息] = "删除其他销售单发票申请单成功！";
            return dicRes;
        }

        /// <summary>
        /// 业务审核其它销售单
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public IDictionary<string, object> BusinessAuditOtherInvoiceApply(DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, object> dicRet = new Dictionary<string, object>();
            string strRet = string.Empty;
            int iRet = 0;

            // The values are copied with null turned into "", so the string checks below work. The
            // log keys added later also stay out of the caller's dictionary.
            IDictionary<string, string> parames = new Dictionary<string, string>(dicData.Count);
            foreach (KeyValuePair<string, string> kv in dicData)
            {
                parames[kv.Key] = kv.Value == null ? string.Empty : kv.Value.ToString();
            }
            if (!parames.ContainsKey("INV_OTH_ID") || string.IsNullOrEmpty(parames["INV_OTH_ID"]))
            {
                throw new DataAccessException("其他销售单ID为空");
            }

            if (!parames.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(parames["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("并发控制值为空");
            }

            if (!parames.ContainsKey("USER_ID") || string.IsNullOrEmpty(parames["USER_ID"]))
            {
                throw new DataAccessException("操作人为空");
            }

            // The row moves from status '1' to '5' only when it is enabled, still in '1' and still
            // carries the caller's control ID. The update also records the checker and check time.
            string strSql =@" UPDATE T_VE_BU_OTH_INV A /*其他销售发票*/
                               SET A.INV_OTH_STATUS    = '5', /*状态,业务审核5*/
                                   A.BU_CHECKER        = @USER_ID, /*业务审核人*/
                                   A.BU_CHECK_DATE     = SYSDATE, /*业务审核时间*/
                                   A.MODIFIER          = @USER_ID, /*最后更新人员*/
                                   A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                                   A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段 */
                             WHERE 1 = 1
                               AND A.IS_ENABLE = '1'
                               AND A.INV_OTH_ID = @INV_OTH_ID
                               AND A.INV_OTH_STATUS = '1'
                               AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";

            // The bound parameter names are passed inline here, and each must appear as an @-name
            // in the statement.
            iRet = SqlQueryParser.Update(strSql, parames, tran, "USER_ID", "INV_OTH_ID", "UPDATE_CONTROL_ID");
            if (iRet != 1)
            {
                    throw new ConcurrencyException("业务审核其他销售单失败");
            }

            #region 记录下发票日志表
            // The log entry is linked to the invoice through its ID and tagged with the action
            // code "5", the same status the update just set.
            parames["LINK_ORDER_ID"] = parames["INV_OTH_ID"];
           
            parames["LOG_TYPE"] = "OtherSell";
            parames["RACTION"] = "其它销售单业务审核";
            parames["RACTIONCODE"] = "5";
            // The log is written in the same transaction and only after the status update
            // succeeded, so a failed log leaves both to the caller's rollback.
            AddInvoiceLog(tran, parames);
            #endregion

            dicRet[MessageType.消息返回标记] = "1";
            dicRet[MessageType.用户提醒信息] = "业务审核其他销售单成功！";
            // Here the ID is returned under a key wrapped in '#', unlike the plain "INV_OTH_ID"
            // key used by add and update.
            dicRet["#" + "INV_OTH_ID" + "#"] = dicData["INV_OTH_ID"];
            return dicRet;
        }
    }
}
