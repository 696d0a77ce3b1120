/*
 * Reads and writes discount applications for vehicle sale orders through SqlQueryParser and
 * DBHelper, using Oracle SQL such as DECODE, NVL, SYSDATE and SYS_GUID. A typical flow first runs
 * the eligibility check on a sale order detail, then adds an application, which inserts the
 * application row and marks the detail's apply state. Later steps are edits, audit state changes,
 * a detail price update and a log row. The class holds no state; all input travels in the caller's
 * string dictionary, which several methods write keys into. Most writes filter on an
 * UPDATE_CONTROL_ID token and throw ConcurrencyException when no row is affected.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    /// <summary>
    /// Stateless set of data-access methods, so one instance can serve any number of calls; every
    /// method takes its filters and values from dicParam, and the write methods take the
    /// transaction to enlist in.
    /// </summary>
    public class DSaleOrderFavo
    {
        /// <summary>
        /// 优惠申请校验
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, string> CheckSaleOrderFavoApply(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The three guards throw before any SQL runs, so a missing transaction, a null
            // dictionary or an empty SALE_ORDER_D_ID never reaches the database.
            if (tran == null)
            {
                throw new DataAccessException("数据库事务不能为空");
            }
            if (dicParam == null)
            {
                throw new DataAccessException("参数dicParam不能为空");
            }
            if (!dicParam.ContainsKey("SALE_ORDER_D_ID") || string.IsNullOrEmpty(dicParam["SALE_ORDER_D_ID"]))
            {
                throw new DataAccessException("参数SALE_ORDER_D_ID不能为空");
            }
            // Result dictionary holding two entries keyed by the MessageType constants: a flag of
            // "1" or "0" and a message for the user.
            IDictionary<string, string> dicReturn = new Dictionary<string, string>();
            // Starts as eligible; only the failing branches below clear it.
            bool isOk = true;
            string Remark = string.Empty;

            // Joins the sale order detail to its header and keeps only rows where both are
            // enabled, so a disabled header makes the detail look invalid.
            SqlQueryParser sql = new SqlQueryParser();
            sql.Sql(@"          SELECT 	 
                A.SALE_ORDER_D_ID,	/*销售子单ID*/
	              A.SALE_ORDER_ID,	/*销售单ID*/
	              A.CAR_CUST_ID,	/*车主客户ID*/
	              A.SUB_SALE_ORDER_CODE,	/*销售子订单号*/
	              A.CAR_ID,	/*车籍ID*/
	              A.VIN,	/*VIN*/
	              A.CAR_CONFIG_ID,	/*车型配置ID*/
	              A.CAR_COLOR_ID,	/*车身颜色ID*/
	              A.CAR_INCOLOR_ID,	/*内饰颜色ID*/
	              A.FACT_PRICE,		/*实际销售价*/
	              A.ADVICE_PRICE,	/*建议销售价*/
	              A.PRE_DESPOIST,	/*预收订金*/
	              A.RECEIVED_DESPOIST,	/*已收订金*/
	              A.RECEIVED_AMOUNT,	/*已收金额*/
	              A.LOAN_BANK_CODE,	/*按揭银行编码*/
	              A.LOAN_POUNDAGE,	/*按揭手续费*/
	              A.LOAN_BANK_PAY,	/*按揭手首付*/
	              A.LOAN_AMOUNT,	/*按揭款*/
	              A.SALE_ORDER_STATE,	/*子订单状态*/
	              A.FAVO_APPLY_STATE,	/*优惠申请状态*/
	              A.ABNORMAL_TYPE,	/*异常类型*/
	              A.ABNORMAL_STATE,	/*异常状态*/
	              A.PRE_DELIVER_DATE,	/*预交车日期*/
	              A.SALE_CONTRACT_CODE,	/*合同编码*/
	              A.LINK_ORDER_ID,	/*关联单据ID*/
	              A.DELIVERY_DLR_ID,	/*交货专营店ID*/
	              A.DELIVERY_FAC_HW_CODE,	/*交车网点仓库PV编码*/
	              A.IS_INVOICE,	/*是否开票*/
	              A.REPLACE_CAR_BRAND,	/*置换车辆品牌*/
	              A.REPLACE_CAR_NO,	/*置换车辆车牌*/
	              A.REPLACE_VIN,	/*置换车辆VIN码*/
	              A.REPLACE_CONTRACT_CODE,	/*置换合同编号*/
	              A.CONSIGN_FALG,	/*发车控制标志*/
	              A.ASSIGN_DATE,	/*配车时间*/
	              A.ASSIGN_EMP_NO,	/*配车人*/
	              A.SALE_DLR_ID,	/*销售专营店ID*/
	              A.GATHERING_DATE,	/*收款日期*/
	              A.GATHERING_MAN,	/*收款人*/
	              A.INVOICE_PRICE,	/*发票金额*/
	              A.DLR_POINT_AMOUNT,	/*DLR积分金额*/
	              A.FACTORY_POINT_AMOUNT,	/*主机厂积分金额*/
	              A.CONSUME_CARD_AMOUNT,	/*会员卡消费金额*/
	              A.CAR_BRAND_CODE,	/*品牌编码*/
	              A.IS_ENABLE AS IS_ENABLE_DETAIL,	/*是否可用*/
	              DECODE( A.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME,	/*是否可用*/
	              A.UPDATE_CONTROL_ID AS UPDATE_CONTROL_ID_DETAIL,	/*并发控制字段*/
                A.RECEIVED_LOAN_POUNDAGE,/*已收按揭手续费*/
	              B.SALE_ORDER_CODE,	/*销售单编号*/
	              B.SALE_TYPE_ID,	/*销售类型ID  1.普通订单2.大客户订单3.调出单*/
	              B.BUY_CUST_ID,	/*购车客户ID*/
	              B.CUST_INTENT_ID,	/*意向客户ID  1.个人客户2.公司客户A.专营店R.往来团体 2A大客户 2C大客户*/
	              B.CA_EMP_ID,	/*销售顾问ID  1.外观2.价格*/
	              B.SALE_CHANNELS_ID,	/*销售渠道ID  1.已作废3.已取消5.已做配车解除7.ANSWER未分配9.ANSWER返回错误信息*/
	              B.RECOMMEND_CUST_ID,	/*推荐人客户ID*/
	              B.RECOMMEND_MEMBER_CODE,	/*推荐人车主卡号*/
	              B.BUY_MEMBER_CODE,	/*购车人车主卡号*/
	              B.BUY_MODLE_ID,	/*购买形态ID*/
	              B.BUY_TYPE_ID,	/*购买方式ID*/
	              B.SALE_MODE_ID,	/*销售方式ID*/
	              B.BUY_USER_ID,	/*购买用途ID*/
	              B.DLR_VIP_STATE,	/*专营店大客户异店状态*/
	              B.DLR_VIP_DATE,	/*专营店大客户异店时间*/
	              B.IS_TO_PURCHASE,	/*是否转采购单*/
	              B.DLR_ID,	/*专营店ID*/
	              B.IS_ENABLE,	/*是否可用*/
	              DECODE( B.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME,	/*是否可用*/
	              B.UPDATE_CONTROL_ID	/*并发控制字段*/
          FROM  T_VE_BU_SALE_ORDER_D A 	/*销售订单明细*/
          INNER JOIN T_VE_BU_SALE_ORDER B ON A.SALE_ORDER_ID=B.SALE_ORDER_ID
          WHERE A.IS_ENABLE='1' AND B.IS_ENABLE='1'");
            // Each fragment is registered together with the dictionary key it binds;
            // SALE_ORDER_D_ID is validated above, while SUB_SALE_ORDER_CODE and SALE_ORDER_ID are
            // read from dicParam in the same way.
            sql.Sql("SALE_ORDER_D_ID", @"   AND A.SALE_ORDER_D_ID=@SALE_ORDER_D_ID");
            sql.Sql("SUB_SALE_ORDER_CODE", @"   AND A.SUB_SALE_ORDER_CODE=@SUB_SALE_ORDER_CODE");
            sql.Sql("SALE_ORDER_ID", @"   AND B.SALE_ORDER_ID=@SALE_ORDER_ID");
            // The lookup is given null rather than tran as its transaction argument.
            DataTable dt = sql.Query(dicParam, null);

            // Checks run in this order and the first match decides the message; only the first row
            // is inspected if several come back.
            if (dt == null || dt.Rows == null || dt.Rows.Count == 0 || dt.Rows[0] == null)
            {
                isOk = false;
                Remark = "这个销售订单无效";
            }
            else if (string.IsNullOrEmpty(dt.Rows[0]["SALE_CONTRACT_CODE"].ToString()))
            {
                isOk = false;
                Remark = "该订单尚未制作合同";
            }
            else if (dt.Rows[0]["SALE_TYPE_ID"].ToString().Equals("3"))
            {
                isOk = false;
                Remark = "调拔单不能优惠申请";
            }
            else if (dt.Rows[0]["SALE_TYPE_ID"].ToString().Equals("4"))
            {
                isOk = false;
                Remark = "代PV大客户交车不能优惠申请";
            }
            else if (dt.Rows[0]["SALE_TYPE_ID"].ToString().Equals("7"))
            {
                isOk = false;
                Remark = "异店代交车订单不能优惠申请";
            }
            else if (dt.Rows[0]["FAVO_APPLY_STATE"].ToString().Equals("1"))
            {
                isOk = false;
                Remark = "优惠申请过的销售订单不能优惠申请";
            }
            else
            {
                // isOk stays true on this path, so the flag becomes "1".
                Remark = "可以做优惠申请";
            }
            dicReturn[MessageType.消息返回标记] = isOk ? "1" : "0";
            dicReturn[MessageType.用户提醒信息] = Remark;

            return dicReturn;
        }
        /// <summary>
        /// 销售信息优惠单新增
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string AddSaleOrderFavo(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Holds the affected-row count of each write in turn; a count of zero or less aborts
            // with ConcurrencyException.
            int intCount = 0;
            // The new application's primary key; it is also the return value, so callers can load
            // the row they just created.
            string msg = StringHelper.GetGUID();//sale order favo ID
            // These two values are written into the caller's dictionary, so the caller sees the
            // new ID and state afterwards, and the insert binds them from there.
            dicParam["SALE_ORDER_FAVO_ID"] = msg;
            // New applications start in state "0"; UpdateSaleOrderFavo only audits rows still in
            // state "0".
            dicParam["FAVO_STATE"] = "0";
            #region 入参为空判断
            // Gathers every missing-field message before throwing, each ending with ";" and a "$"
            // separator. For example, missing VIN and FAVO_AMOUNT produce one exception carrying
            // both messages.
            StringBuilder strB = new StringBuilder();
            if (!dicParam.ContainsKey("SUB_SALE_ORDER_CODE") || string.IsNullOrEmpty(dicParam["SUB_SALE_ORDER_CODE"]))
            {
                strB.Append("销售子订单号[SUB_SALE_ORDER_CODE]不能为空;");
                strB.Append("$");
            }
            if (!dicParam.ContainsKey("VIN") || string.IsNullOrEmpty(dicParam["VIN"]))
            {
                strB.Append("VIN码[VIN]不能为空;");
                strB.Append("$");
            }
            if (!dicParam.ContainsKey("BUY_CUST_ID") || string.IsNullOrEmpty(dicParam["BUY_CUST_ID"]))
            {
                strB.Append("购车客户[BUY_CUST_ID]不能为空;");
                strB.Append("$");
            }
            if (!dicParam.ContainsKey("CA_EMP_ID") || string.IsNullOrEmpty(dicParam["CA_EMP_ID"]))
            {
                strB.Append("销售顾问ID[CA_EMP_ID]不能为空;");
                strB.Append("$");
            }
            if (!dicParam.ContainsKey("IS_ADV_OUT") || string.IsNullOrEmpty(dicParam["IS_ADV_OUT"]))
            {
                strB.Append("是否部分车款出库[IS_ADV_OUT]不能为空;");
                strB.Append("$");
            }
            if (!dicParam.ContainsKey("FAVO_AMOUNT") || string.IsNullOrEmpty(dicParam["FAVO_AMOUNT"]))
            {
                strB.Append("优惠金额[FAVO_AMOUNT]不能为空;");
                strB.Append("$");
            }
            if (!dicParam.ContainsKey("FAVO_REMARK") || string.IsNullOrEmpty(dicParam["FAVO_REMARK"]))
            {
                strB.Append("优惠说明[FAVO_REMARK]不能为空;");
                strB.Append("$");
            }
            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                strB.Append("专营店ID[DLR_ID]不能为空;");
                strB.Append("$");
            }
            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                strB.Append("品牌编码[CAR_BRAND_CODE]不能为空;");
                strB.Append("$");
            }
            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                strB.Append("创建人[USER_ID]不能为空;");
                strB.Append("$");
            }
            // Nothing has been written yet, so a validation failure leaves the database untouched.
            if (strB.Length > 0)
            {
                throw new DataAccessException(strB.ToString());
            }
            #endregion

            // The application number comes from DBHelper's order code generator for the
            // discount-application code type and the dealer in DLR_ID, which is why DLR_ID is
            // checked above.
            dicParam["SALE_ORDER_FAVO_CODE"] = DBHelper.GetOrderCode(OrderCodeType.优惠申请单, dicParam["DLR_ID"]);
            // dicSqlParam is built from dicParam, but the statements below bind from dicParam
            // directly.
            IDictionary<string, string> dicSqlParam = new Dictionary<string, string>();
            dicSqlParam = Tools.ObjectExtentions.DicConstruct(dicParam);

            // APPLY_DATE comes from the database clock, and USER_ID fills both CREATOR and
            // MODIFIER.
            string sql = @"INSERT INTO T_VE_BU_SALE_ORDER_FAVO (
					 SALE_ORDER_FAVO_ID /*优惠申请单ID*/,
					 SALE_ORDER_FAVO_CODE /*优惠申请单号*/,
					 SALE_ORDER_D_ID /*销售子单ID*/,
					 SUB_SALE_ORDER_CODE /*销售子订单号*/,
					 VIN /*VIN码*/,
					 BUY_CUST_ID /*购车客户*/,
					 CA_EMP_ID /*销售顾问ID*/,
					 PART_CAR_AMOUNT /*部分车款*/,
					 IS_ADV_OUT /*是否部分车款出库*/,
					 FAVO_AMOUNT /*优惠金额*/,
					 FAVO_REMARK /*优惠说明*/,
					 FAVO_STATE /*优惠单状态*/,
					 APPLY_DATE /*申请时间*/,
					 DLR_ID /*专营店ID*/,
					 CAR_BRAND_CODE /*品牌编码*/,
					 CREATOR /*创建人*/,
					 MODIFIER /*最后更新人员*/
				)
				 VALUES(
					 @SALE_ORDER_FAVO_ID,
					 @SALE_ORDER_FAVO_CODE,
					 @SALE_ORDER_D_ID,
					 @SUB_SALE_ORDER_CODE,
					 @VIN,
					 @BUY_CUST_ID,
					 @CA_EMP_ID,
					 @PART_CAR_AMOUNT,
					 @IS_ADV_OUT,
					 @FAVO_AMOUNT,
					 @FAVO_REMARK,
					 @FAVO_STATE,
					 Sysdate,
					 @DLR_ID,
					 @CAR_BRAND_CODE,
					 @USER_ID,
					 @USER_ID
				)";
            // The trailing names list the dictionary keys to bind as parameters; a key used in the
            // SQL but left out of this list is not passed by this call.
            intCount = SqlQueryParser.Update(sql, dicParam, tran, "SALE_ORDER_FAVO_ID", "SALE_ORDER_FAVO_CODE", "SALE_ORDER_D_ID", "SUB_SALE_ORDER_CODE", "VIN", "BUY_CUST_ID", "CA_EMP_ID", "PART_CAR_AMOUNT", "IS_ADV_OUT", "FAVO_AMOUNT", "FAVO_REMARK", "FAVO_STATE", "DLR_ID", "CAR_BRAND_CODE", "USER_ID");
            if (intCount <= 0)
            {
                throw new ConcurrencyException("新增销售订单优惠申请单失败！");
            }

            //更新销售订单详情的优惠申请状态
            string sql_detail = @"UPDATE T_VE_BU_SALE_ORDER_D T
                    SET T.FAVO_APPLY_STATE=@FAVO_STATE,
                    T.MODIFIER=@USER_ID,
                    T.UPDATE_CONTROL_ID=DEFAULT,
                    T.LAST_UPDATED_DATE=DEFAULT
                    WHERE 1=1
                    AND T.SALE_ORDER_D_ID=@SALE_ORDER_D_ID";
            // Both writes use tran, so whether the insert above survives a failure here depends on
            // how the caller ends the transaction.
            intCount = SqlQueryParser.Update(sql_detail, dicParam, tran, "FAVO_STATE", "USER_ID", "SALE_ORDER_D_ID");
            if (intCount <= 0)
            {
                throw new ConcurrencyException("更新销售订单明细失败！");
            }
            
            // Returns the GUID generated at the start, which is the inserted SALE_ORDER_FAVO_ID.
            return msg;

        }
        /// <summary>
        /// 销售信息优惠单修改
        /// </summary>
        /// <param name="tran">传递的事物</param>
        /// <param name="dicParam">传入的数据</param>
        /// <returns></returns>
        public string UpdateSaleOrderFavoForEdit(DbTransaction tran, IDictionary<string, string> dicParam)
        {

            // Same validation and write pattern as AddSaleOrderFavo, except that the row is
            // updated in place under a concurrency token.
            int intCount = 0;
            // A fresh GUID that is neither bound to the SQL below nor stored; it is what the
            // method returns.
            string msg = StringHelper.GetGUID();//sale order favo ID
            // An absent or empty FAVO_STATE falls back to "0", which is written both to the
            // application and to the detail's FAVO_APPLY_STATE.
            if (!dicParam.ContainsKey("FAVO_STATE") || string.IsNullOrEmpty(dicParam["FAVO_STATE"]))
            {
                dicParam["FAVO_STATE"] = "0";
            }
            #region 入参为空判断
            // SUB_SALE_ORDER_CODE is not checked here because the update does not change it; the
            // other required keys match the add path.
            StringBuilder strB = new StringBuilder();
            if (!dicParam.ContainsKey("VIN") || string.IsNullOrEmpty(dicParam["VIN"]))
            {
                strB.Append("VIN码[VIN]不能为空;");
                strB.Append("$");
            }
            if (!dicParam.ContainsKey("BUY_CUST_ID") || string.IsNullOrEmpty(dicParam["BUY_CUST_ID"]))
            {
                strB.Append("购车客户[BUY_CUST_ID]不能为空;");
                strB.Append("$");
            }
            if (!dicParam.ContainsKey("CA_EMP_ID") || string.IsNullOrEmpty(dicParam["CA_EMP_ID"]))
            {
                strB.Append("销售顾问ID[CA_EMP_ID]不能为空;");
                strB.Append("$");
            }
            if (!dicParam.ContainsKey("IS_ADV_OUT") || string.IsNullOrEmpty(dicParam["IS_ADV_OUT"]))
            {
                strB.Append("是否部分车款出库[IS_ADV_OUT]不能为空;");
                strB.Append("$");
            }
            if (!dicParam.ContainsKey("FAVO_AMOUNT") || string.IsNullOrEmpty(dicParam["FAVO_AMOUNT"]))
            {
                strB.Append("优惠金额[FAVO_AMOUNT]不能为空;");
                strB.Append("$");
            }
            if (!dicParam.ContainsKey("FAVO_REMARK") || string.IsNullOrEmpty(dicParam["FAVO_REMARK"]))
            {
                strB.Append("优惠说明[FAVO_REMARK]不能为空;");
                strB.Append("$");
            }
            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                strB.Append("专营店ID[DLR_ID]不能为空;");
                strB.Append("$");
            }
            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                strB.Append("品牌编码[CAR_BRAND_CODE]不能为空;");
                strB.Append("$");
            }
            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                strB.Append("创建人[USER_ID]不能为空;");
                strB.Append("$");
            }
            if (strB.Length > 0)
            {
                throw new DataAccessException(strB.ToString());
            }
            #endregion

            IDictionary<string, string> dicSqlParam = new Dictionary<string, string>();
            dicSqlParam = Tools.ObjectExtentions.DicConstruct(dicParam);


            // Optimistic concurrency: the row is updated only if its UPDATE_CONTROL_ID still
            // equals the UPDATE_CONTROL_ID_FAV the caller read, and SYS_GUID() then issues a new
            // token. A stale token matches no row and leads to the exception below.
            string sql = @"UPDATE T_VE_BU_SALE_ORDER_FAVO F
                SET  VIN =@VIN/*VIN码*/,
                       BUY_CUST_ID=@BUY_CUST_ID /*购车客户*/,
                       CA_EMP_ID=@CA_EMP_ID /*销售顾问ID*/,
                       PART_CAR_AMOUNT=@PART_CAR_AMOUNT /*部分车款*/,
                       IS_ADV_OUT=@IS_ADV_OUT /*是否部分车款出库*/,
                       FAVO_AMOUNT=@FAVO_AMOUNT /*优惠金额*/,
                       FAVO_REMARK=@FAVO_REMARK /*优惠说明*/,
                       FAVO_STATE=@FAVO_STATE /*优惠单状态*/,
                       DLR_ID=@DLR_ID /*专营店ID*/,
                       CAR_BRAND_CODE=@CAR_BRAND_CODE /*品牌编码*/,
                       MODIFIER=@USER_ID /*最后更新人员*/,
					   UPDATE_CONTROL_ID=SYS_GUID(),
					   LAST_UPDATED_DATE=DEFAULT
                   WHERE 1=1
			           AND SALE_ORDER_FAVO_ID=@SALE_ORDER_FAVO_ID
					   AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID_FAV";
            // UPDATE_CONTROL_ID_FAV must be in dicParam under that exact key; it is not among the
            // validated fields.
            intCount = SqlQueryParser.Update(sql, dicParam, tran, "SALE_ORDER_FAVO_ID", "VIN", "BUY_CUST_ID", "CA_EMP_ID", "PART_CAR_AMOUNT", "IS_ADV_OUT", "FAVO_AMOUNT", "FAVO_REMARK", "FAVO_STATE", "DLR_ID", "CAR_BRAND_CODE", "USER_ID", "UPDATE_CONTROL_ID_FAV");
            if (intCount <= 0)
            {
                throw new ConcurrencyException("新增销售订单优惠申请单失败！");
            }

            //更新销售订单详情的优惠申请状态
            string sql_detail = @"UPDATE T_VE_BU_SALE_ORDER_D T
                    SET T.FAVO_APPLY_STATE=@FAVO_STATE,
                    T.MODIFIER=@USER_ID,
                    T.UPDATE_CONTROL_ID=DEFAULT,
                    T.LAST_UPDATED_DATE=DEFAULT
                    WHERE 1=1
                    AND T.SALE_ORDER_D_ID=@SALE_ORDER_D_ID";
            intCount = SqlQueryParser.Update(sql_detail, dicParam, tran, "FAVO_STATE", "USER_ID", "SALE_ORDER_D_ID");
            if (intCount <= 0)
            {
                throw new ConcurrencyException("更新销售订单明细失败.");
            }

            // Returns the GUID created at the top of the method, not the application's ID.
            return msg;
        }

        /// <summary>
        /// 更新销售信息优惠单状态
        /// </summary>
        /// <param name="tran">传递的事物</param>
        /// <param name="dicParam">传入的数据</param>
        /// <returns></returns>
        public string UpdateSaleOrderFavoStatus(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            #region 入参为空判断
            // These keys are wrapped in '#' characters, unlike those of the other methods, and are
            // handed to DBHelper.UpdateDataInfo below in that form.
            StringBuilder strB = new StringBuilder();
            if (!dicParam.ContainsKey("#SALE_ORDER_FAVO_ID#") || string.IsNullOrEmpty(dicParam["#SALE_ORDER_FAVO_ID#"]))
            {
                strB.Append("优惠申请单ID[SALE_ORDER_FAVO_ID]不能为空;");
                strB.Append("$");
            }
            if (!dicParam.ContainsKey("#FAVO_STATE#") || string.IsNullOrEmpty(dicParam["#FAVO_STATE#"]))
            {
                strB.Append("优惠单状态[FAVO_STATE]不能为空;");
                strB.Append("$");
            }
            if (!dicParam.ContainsKey("#AUDIT_EMP_ID#") || string.IsNullOrEmpty(dicParam["#AUDIT_EMP_ID#"]))
            {
                strB.Append("审核人员[AUDIT_EMP_ID]不能为空;");
                strB.Append("$");
            }
            // The concurrency token is required, so an audit cannot be applied without the version
            // the caller last read.
            if (!dicParam.ContainsKey("#UPDATE_CONTROL_ID#") || string.IsNullOrEmpty(dicParam["#UPDATE_CONTROL_ID#"]))
            {
                strB.Append("并发控制字段[UPDATE_CONTROL_ID]不能为空;");
                strB.Append("$");
            }
            if (strB.Length > 0)
            {
                throw new DataAccessException(strB.ToString());
            }
            #endregion

            IDictionary<string, string> dicSqlParam = new Dictionary<string, string>();
            dicSqlParam = Tools.ObjectExtentions.DicConstruct(dicParam);

            // The SQL is not written here; DBHelper resolves it from the configured statement path
            // given as the second argument and runs it on tran.
            int intCount = DBHelper.UpdateDataInfo(dicParam, "CYVATRA/整车管理/单据/销售优惠申请单/更新销售优惠申请单状态", tran);
            // Zero affected rows is reported as a concurrency failure, which covers a wrong ID as
            // well as a stale token.
            if (intCount == 0)
            {
                throw new ConcurrencyException("[更新销售优惠申请单状态]影响行数为0.");
            }

            // A fixed "1" signals success; failures are raised as exceptions, never returned as
            // values.
            return "1";
        }

        /// <summary>
        /// 审核销售信息优惠单通过
        /// </summary>
        /// <param name="tran">传递的事物</param>
        /// <param name="dicParam">传入的数据</param>
        /// <returns></returns>
        public string UpdateSaleOrderFavoStatus_PASS(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Overwrites any caller-supplied state with "1" in the caller's dictionary before the
            // shared status update runs.
            dicParam["#FAVO_STATE#"] = "1";
            return UpdateSaleOrderFavoStatus(tran, dicParam);
        }
        /// <summary>
        /// 审核销售信息优惠单拒绝
        /// </summary>
        /// <param name="tran">传递的事物</param>
        /// <param name="dicParam">传入的数据</param>
        /// <returns></returns>
        public string UpdateSaleOrderFavoStatus_REFUSE(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Overwrites the state with "2"; together with "0" for a new application and "1" for a
            // passed one, these are the state values this class writes.
            dicParam["#FAVO_STATE#"] = "2";
            return UpdateSaleOrderFavoStatus(tran, dicParam);
        }

        /// <summary>
        /// 查询优惠申请单报表
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QuerySaleOrderFavoForReport(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Unpaged report variant of QuerySaleOrderFavo. It returns the whole result as a
            // DataTable and takes the creator's name from a joined account and employee subquery
            // instead of database functions.
            SqlQueryParser sql = new SqlQueryParser();
            // Inner joins drop any application whose order, model configuration, colour
            // combination, order sales consultant, customer, dealer or brand row is missing, and
            // the final WHERE also requires those rows to be enabled. The two price joins are LEFT
            // joins, so a missing price only leaves those columns NULL. The address columns are
            // empty literals.
            sql.Sql(@"SELECT F.SALE_ORDER_FAVO_ID /*优惠申请单ID*/,
       F.SALE_ORDER_FAVO_CODE /*优惠申请单号*/,
       F.SALE_ORDER_D_ID /*销售子单ID*/,
       F.SUB_SALE_ORDER_CODE /*销售子订单号*/,
       F.VIN /*VIN码*/,
       F.BUY_CUST_ID /*购车客户ID*/,
       F.CA_EMP_ID /*销售顾问ID*/,
       F.PART_CAR_AMOUNT /*部分车款*/,
       F.IS_ADV_OUT /*是否部分车款出库*/,
       F.FAVO_AMOUNT /*优惠金额*/,
       F.FAVO_REMARK /*优惠说明*/,
       F.FAVO_STATE /*优惠单状态*/,
       F.APPLY_DATE /*申请时间*/,
       F.AUDIT_DATE /*审核时间*/,
       F.AUDIT_EMP_ID /*审核人员*/,
       F.AUDIT_DESC /*审核说明*/,
       F.DLR_ID /*专营店ID*/,
       F.CAR_BRAND_CODE /*品牌编码*/,
       BRA.CAR_BRAND_CN,
       F.CREATOR /*创建人*/,
US1.EMP_NAME,
       F.CREATED_DATE /*创建时间*/,
       F.MODIFIER /*最后更新人员*/,
       F.LAST_UPDATED_DATE /*最后更新时间*/,
       F.IS_ENABLE /*是否可用*/,
       F.SDP_USER_ID /*SDP用户ID*/,
       F.SDP_ORG_ID /*SDP组织ID*/,
       F.UPDATE_CONTROL_ID UPDATE_CONTROL_ID_F /*优惠单并发控制字段*/,
       DLR.DLR_SHORT_NAME,
       OD.SALE_DLR_ID, /*销售网点ID*/
       O.SALE_ORDER_CODE, /*订单编号*/
       OD.SALE_CONTRACT_CODE, /*合同编号*/
       OD.SALE_ORDER_STATE, /*销售状态*/
       OD.RECEIVED_AMOUNT, /*实收金额*/
       EM.EMP_NAME, /*销售顾问名*/
       CI.CAR_CONFIG_CODE, /*车型CODE*/
       CI.SMALL_CAR_TYPE_CODE, /*车系CODE*/
       CI.SMALL_CAR_TYPE_CN, /*车系*/
       CI.CAR_CONFIG_ID, /*车型ID*/
       CC.CAR_COLOR_ID, /*车色ID*/
       CC.CAR_COLOR_NAME, /*车色*/
       CC.CAR_INCOLOR_ID, /*内色ID*/
       CC.CAR_INCOLOR_NAME, /*内色*/
       OD.FACT_PRICE, /*实际卖价*/
       OD.INVOICE_PRICE, /*发票金额*/
       OD.UPDATE_CONTROL_ID UPDATE_CONTROL_ID_O_D, /*订单详情并发控制字段*/
       P.LOWEST_PRICE, /*最低价*/
       P.POWER_LOWEST_PRICE, /*授权最低价*/
       /*OD.ADVICE_PRICE, 市场指导价*/
       CP.CAR_SALE_PRICE ADVICE_PRICE, /*市场指导价*/
       P.INVOICE_LIMIT_PRICE, /*开票限价*/
       P.INSURE_PERSENT, /*送保险*/
       P.NET_SALE_PRICE, /*网点售价*/
       CU.CUST_NAME, /*客户名*/
       CU.CRED_TYPE_CODE, /*证件类别CODE*/
       CU.CRED_TYPE_NAME, /*证件类别*/
       CU.CRED_NO, /*证件号*/
       CU.PHONE, /*电话*/
       '' ADDR_PROVINCE, /*省*/
       '' ADDR_CITY, /*城市*/
       '' ADDR_COUNTY, /*区县*/
       '' ADDR_STREET, /*街道*/
       CU.BIRTH_DATE /*出生日期*/
  FROM T_VE_BU_SALE_ORDER_FAVO F
  JOIN T_VE_BU_SALE_ORDER_D OD ON OD.SALE_ORDER_D_ID = F.SALE_ORDER_D_ID
  JOIN T_VE_BU_SALE_ORDER O ON O.SALE_ORDER_ID = OD.SALE_ORDER_ID
                           AND F.DLR_ID = O.DLR_ID
  JOIN V_VE_BASE_CARTYPECONFIG CI ON CI.CAR_CONFIG_ID = OD.CAR_CONFIG_ID
  LEFT JOIN T_MDM_VE_CAR_CONFIG_PRICE CP ON CP.CAR_CONFIG_ID =
                                            OD.CAR_CONFIG_ID
                                        AND CP.IS_ENABLE = '1' AND cp.dlr_id='HOST'
  JOIN V_VE_BASE_CARTYPECONFIGCOLOR CC ON CC.CAR_CONFIG_ID=OD.CAR_CONFIG_ID and cc.CAR_COLOR_ID=od.car_color_id and cc.CAR_INCOLOR_ID=od.car_incolor_id
  LEFT JOIN T_VE_DB_CAR_SALE_PRICE P ON OD.CAR_CONFIG_ID = P.CAR_CONFIG_ID
                               AND OD.CAR_COLOR_ID = P.CAR_COLOR_ID and od.car_incolor_id=p.car_incolor_id
                               AND P.DLR_ID = O.DLR_ID
                               AND P.Is_Enable='1'
  JOIN T_MDM_ORG_EMPLOYEE EM ON EM.EMP_ID = O.CA_EMP_ID
  JOIN T_MDM_DLR_CUST_INFO CU ON CU.DLR_CUST_NO = F.BUY_CUST_ID
  JOIN T_MDM_ORG_DLR DLR ON DLR.DLR_ID=F.DLR_ID
  JOIN T_MDM_CAR_BRAND BRA ON BRA.CAR_BRAND_CODE=F.CAR_BRAND_CODE
LEFT JOIN (SELECT AC.LOGIN_ID, EMP.EMP_NAME FROM T_MDM_ORG_ACCOUNT AC JOIN T_MDM_ORG_EMPLOYEE EMP ON AC.EMP_ID = EMP.EMP_ID WHERE EMP.IS_ENABLE='1') US1 ON US1.LOGIN_ID = F.CREATOR
 WHERE 1 = 1 AND CU.IS_ENABLE = '1' AND DLR.IS_ENABLE='1' AND OD.IS_ENABLE = '1' AND BRA.IS_ENABLE='1'");

            // Exact-match filters bind through the named key; the Like calls register LIKE
            // fragments for partial matches on order code, contract code and customer name.
            sql.Sql("IS_ENABLE", @"   AND F.IS_ENABLE = @IS_ENABLE /*是否可用*/");
            sql.Sql("SALE_ORDER_FAVO_ID", @"   AND F.SALE_ORDER_FAVO_ID = @SALE_ORDER_FAVO_ID /*优惠申请单ID*/");
            sql.Sql("SALE_ORDER_FAVO_CODE", @"   AND F.SALE_ORDER_FAVO_CODE = @SALE_ORDER_FAVO_CODE /*优惠申请单号*/");
            sql.Sql("SALE_ORDER_D_ID", @"   AND F.SALE_ORDER_D_ID = @SALE_ORDER_D_ID /*销售子单ID*/");
            sql.Like("SUB_SALE_ORDER_CODE", "   AND F.SUB_SALE_ORDER_CODE LIKE @SUB_SALE_ORDER_CODE /*销售子订单号*/");
            sql.Like("SALE_CONTRACT_CODE", "   AND OD.SALE_CONTRACT_CODE LIKE @SALE_CONTRACT_CODE /*销售合同号*/");
            // The report matches VIN exactly, while the paged query matches it with LIKE.
            sql.Sql("VIN", @"   AND F.VIN = @VIN /*VIN*/");
            sql.Sql("BUY_CUST_ID", @"   AND F.BUY_CUST_ID = @BUY_CUST_ID /*购车客户ID*/");
            sql.Like("CUST_NAME", "   AND CU.CUST_NAME LIKE @CUST_NAME /*购车客户*/");
            sql.Sql("CA_EMP_ID", @"   AND F.CA_EMP_ID = @CA_EMP_ID /*销售顾问ID*/");
            sql.Sql("PART_CAR_AMOUNT", @"   AND F.PART_CAR_AMOUNT = @PART_CAR_AMOUNT /*部分车款*/");
            // A comma-separated list of state codes is turned into an IN list; NVL maps a NULL
            // state to '9', so a filter listing 9 also returns applications with no state.
            if (dicParam.ContainsKey("FAVO_STATE") && !string.IsNullOrEmpty(dicParam["FAVO_STATE"].ToString()))
            {
                // Unlike the keyed fragments, this list is concatenated into the SQL text, and
                // BuildInList strips each value down to letters, digits, '_' and '-'.
                sql.Sql(@"   AND NVL(F.FAVO_STATE,'9') IN( " + BuildInList(dicParam["FAVO_STATE"].ToString()) + ") /*优惠单状态*/");
            }
            sql.Sql("DLR_ID", @"   AND F.DLR_ID = @DLR_ID /*专营店ID*/");
            // The start bound is inclusive from midnight of the given YYYY/MM/DD day.
            sql.Sql("APPLY_DATE_BEG", @"   AND F.APPLY_DATE >= TO_DATE(@APPLY_DATE_BEG, 'YYYY/MM/DD') /*起始申请时间*/");
            // The end bound adds one day and compares with "<", so the whole end day is included:
            // an end of day D keeps a row applied at 23:59 on D and drops one at 00:00 on D+1. The
            // key for this bound is APP_DATE_END, not APPLY_DATE_END.
            sql.Sql("APP_DATE_END", @"   AND F.APPLY_DATE < TO_DATE(@APP_DATE_END, 'YYYY/MM/DD') + 1 /*结束申请时间*/");
            // Audit-date bounds use the same inclusive day range as the apply-date bounds.
            sql.Sql("AUDIT_DATE_BEG", @"   AND F.AUDIT_DATE >= TO_DATE(@AUDIT_DATE_BEG, 'YYYY/MM/DD') /*起始审核时间*/");
            sql.Sql("AUDIT_DATE_END", @"   AND F.AUDIT_DATE < TO_DATE(@AUDIT_DATE_END, 'YYYY/MM/DD') + 1 /*结束审核时间*/");
            // The brand filter accepts several comma-separated codes through the same IN-list
            // builder.
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                sql.Sql(" AND F.CAR_BRAND_CODE IN (" + BuildInList(dicParam["CAR_BRAND_CODE"]) + ") /*品牌CODE*/");
            }
            // Newest applications come first.
            sql.Sql("  order by F.created_date desc");
            // Unlike the lookup queries at the end of the class, this one runs inside the caller's
            // transaction.
            return sql.Query(dicParam, tran);
        }

        /// <summary>
        /// 查询优惠申请单
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QuerySaleOrderFavo(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Paged listing of applications with order, vehicle, price, customer and dealer
            // details; the returned dictionary comes from SqlQueryParser.QueryPage.
            SqlQueryParser sql = new SqlQueryParser();
            // CREATOR_NAME first tries to resolve CREATOR as an employee ID and, if that yields
            // NULL, as a user ID. The received amount comes from RECE_CONTRACT_PRICE, whereas the
            // report reads RECEIVED_AMOUNT.
            sql.Sql(@"SELECT F.SALE_ORDER_FAVO_ID /*优惠申请单ID*/,
       F.SALE_ORDER_FAVO_CODE /*优惠申请单号*/,
       F.SALE_ORDER_D_ID /*销售子单ID*/,
       F.SUB_SALE_ORDER_CODE /*销售子订单号*/,
       F.VIN /*VIN码*/,
       F.BUY_CUST_ID /*购车客户ID*/,
       F.CA_EMP_ID /*销售顾问ID*/,
       F.PART_CAR_AMOUNT /*部分车款*/,
       F.IS_ADV_OUT /*是否部分车款出库*/,
       F.FAVO_AMOUNT /*优惠金额*/,
       F.FAVO_REMARK /*优惠说明*/,
       F.FAVO_STATE /*优惠单状态*/,
       F.APPLY_DATE /*申请时间*/,
       F.AUDIT_DATE /*审核时间*/,
       F.AUDIT_EMP_ID /*审核人员*/,
       F.AUDIT_DESC /*审核说明*/,
       F.DLR_ID /*专营店ID*/,
       F.CAR_BRAND_CODE /*品牌编码*/,
       BRA.CAR_BRAND_CN,
       F.CREATOR /*创建人*/, nvl(f_cyvatra_get_empname_by_empid(f.creator),
           f_cyvatra_get_empname_by_userid(f.creator)) CREATOR_NAME,
       /*US1.EMP_NAME CREATOR_NAME*/
       F.CREATED_DATE /*创建时间*/,
       F.MODIFIER /*最后更新人员*/,
       F.LAST_UPDATED_DATE /*最后更新时间*/,
       F.IS_ENABLE /*是否可用*/,
       F.SDP_USER_ID /*SDP用户ID*/,
       F.SDP_ORG_ID /*SDP组织ID*/,
       F.UPDATE_CONTROL_ID UPDATE_CONTROL_ID_F /*优惠单并发控制字段*/,
       DLR.DLR_SHORT_NAME,
       OD.SALE_DLR_ID, /*销售网点ID*/
       O.SALE_ORDER_CODE, /*订单编号*/
       OD.SALE_CONTRACT_CODE, /*合同编号*/
       OD.SALE_ORDER_STATE, /*销售状态*/
       OD.RECE_CONTRACT_PRICE, /*实收金额*/
       EM.EMP_NAME, /*销售顾问名*/
       CI.CAR_CONFIG_CODE, /*车型CODE*/
       CI.SMALL_CAR_TYPE_CODE, /*车系CODE*/
       CI.SMALL_CAR_TYPE_CN, /*车系*/
       CI.CAR_CONFIG_ID, /*车型ID*/
       CC.CAR_COLOR_ID, /*车色ID*/
       CC.CAR_COLOR_NAME, /*车色*/
       CC.CAR_INCOLOR_ID, /*内色ID*/
       CC.CAR_INCOLOR_NAME, /*内色*/
       OD.FACT_PRICE, /*实际卖价*/
       OD.INVOICE_PRICE, /*发票金额*/
       OD.UPDATE_CONTROL_ID UPDATE_CONTROL_ID_O_D, /*订单详情并发控制字段*/
       P.LOWEST_PRICE, /*最低价*/
       P.POWER_LOWEST_PRICE, /*授权最低价*/
       /*OD.ADVICE_PRICE, 市场指导价*/
       CP.CAR_SALE_PRICE ADVICE_PRICE, /*市场指导价*/
       P.INVOICE_LIMIT_PRICE, /*开票限价*/
       P.INSURE_PERSENT, /*送保险*/
       P.NET_SALE_PRICE, /*网点售价*/
       CU.CUST_NAME, /*客户名*/
       CU.CRED_TYPE_CODE, /*证件类别CODE*/
       CU.CRED_TYPE_NAME, /*证件类别*/
       CU.CRED_NO, /*证件号*/
       CU.PHONE, /*电话*/
       '' ADDR_PROVINCE, /*省*/
       '' ADDR_CITY, /*城市*/
       '' ADDR_COUNTY, /*区县*/
       '' ADDR_STREET, /*街道*/
       CU.BIRTH_DATE /*出生日期*/
  FROM T_VE_BU_SALE_ORDER_FAVO F
  JOIN T_VE_BU_SALE_ORDER_D OD ON OD.SALE_ORDER_D_ID = F.SALE_ORDER_D_ID
  JOIN T_VE_BU_SALE_ORDER O ON O.SALE_ORDER_ID = OD.SALE_ORDER_ID
                           AND F.DLR_ID = O.DLR_ID
  JOIN V_VE_BASE_CARTYPECONFIG CI ON CI.CAR_CONFIG_ID = OD.CAR_CONFIG_ID
  JOIN V_VE_BASE_CARTYPECONFIGCOLOR CC ON CC.CAR_CONFIG_ID = OD.CAR_CONFIG_ID
                                      and cc.CAR_COLOR_ID = od.car_color_id
                                      and cc.CAR_INCOLOR_ID = od.car_incolor_id
  LEFT JOIN T_VE_DB_CAR_SALE_PRICE P ON OD.CAR_CONFIG_ID = P.CAR_CONFIG_ID
                                    AND OD.CAR_COLOR_ID = P.CAR_COLOR_ID and od.car_incolor_id=p.car_incolor_id
                                    AND P.DLR_ID = O.DLR_ID
                                    AND P.IS_ENABLE = '1'
 LEFT JOIN T_MDM_VE_CAR_CONFIG_PRICE CP ON CP.CAR_CONFIG_ID=OD.CAR_CONFIG_ID AND CP.IS_ENABLE='1' AND  cp.dlr_id='HOST'
  JOIN T_MDM_ORG_EMPLOYEE EM ON EM.EMP_ID = O.CA_EMP_ID
  JOIN T_MDM_DLR_CUST_INFO CU ON CU.DLR_CUST_NO = F.BUY_CUST_ID
  JOIN T_MDM_ORG_DLR DLR ON DLR.DLR_ID = F.DLR_ID
  JOIN T_MDM_CAR_BRAND BRA ON BRA.CAR_BRAND_CODE = F.CAR_BRAND_CODE
 WHERE 1 = 1
   AND CU.IS_ENABLE = '1'
   AND DLR.IS_ENABLE = '1'
   AND OD.IS_ENABLE = '1'
   AND BRA.IS_ENABLE = '1'
");
            // The filters mirror the report query; VIN and the LIKE keys allow partial matches.
            sql.Sql("IS_ENABLE", @"   AND F.IS_ENABLE = @IS_ENABLE /*是否可用*/");
            sql.Sql("SALE_ORDER_FAVO_ID", @"   AND F.SALE_ORDER_FAVO_ID = @SALE_ORDER_FAVO_ID /*优惠申请单ID*/");
            sql.Sql("SALE_ORDER_FAVO_CODE", @"   AND F.SALE_ORDER_FAVO_CODE = @SALE_ORDER_FAVO_CODE /*优惠申请单号*/");
            sql.Sql("SALE_ORDER_D_ID", @"   AND F.SALE_ORDER_D_ID = @SALE_ORDER_D_ID /*销售子单ID*/");
            sql.Like("SUB_SALE_ORDER_CODE", "   AND F.SUB_SALE_ORDER_CODE LIKE @SUB_SALE_ORDER_CODE /*销售子订单号*/");
            sql.Like("SALE_CONTRACT_CODE", "   AND OD.SALE_CONTRACT_CODE LIKE @SALE_CONTRACT_CODE /*销售合同号*/");
            sql.Like("VIN", "   AND F.VIN LIKE @VIN /*VIN*/");
            sql.Sql("BUY_CUST_ID", @"   AND F.BUY_CUST_ID = @BUY_CUST_ID /*购车客户ID*/");
            sql.Like("CUST_NAME", "   AND CU.CUST_NAME LIKE @CUST_NAME /*购车客户*/");
            sql.Sql("CA_EMP_ID", @"   AND F.CA_EMP_ID = @CA_EMP_ID /*销售顾问ID*/");
            sql.Sql("PART_CAR_AMOUNT", @"   AND F.PART_CAR_AMOUNT = @PART_CAR_AMOUNT /*部分车款*/");
            // Without the NVL used by the report, applications whose FAVO_STATE is NULL never
            // match a state filter here.
            if (dicParam.ContainsKey("FAVO_STATE") && !string.IsNullOrEmpty(dicParam["FAVO_STATE"].ToString()))
            {
                sql.Sql(@"   AND F.FAVO_STATE IN( " + BuildInList(dicParam["FAVO_STATE"].ToString()) + ") /*优惠单状态*/");
            }
            sql.Sql("DLR_ID", @"   AND F.DLR_ID = @DLR_ID /*专营店ID*/");
            sql.Sql("APPLY_DATE_BEG", @"   AND F.APPLY_DATE >= TO_DATE(@APPLY_DATE_BEG, 'YYYY/MM/DD') /*起始申请时间*/");
            // Same one-day-inclusive end bound as in the report, read from the APP_DATE_END key.
            sql.Sql("APP_DATE_END", @"   AND F.APPLY_DATE < TO_DATE(@APP_DATE_END, 'YYYY/MM/DD') + 1 /*结束申请时间*/");
            sql.Sql("AUDIT_DATE_BEG", @"   AND F.AUDIT_DATE >= TO_DATE(@AUDIT_DATE_BEG, 'YYYY/MM/DD') /*起始审核时间*/");
            sql.Sql("AUDIT_DATE_END", @"   AND F.AUDIT_DATE < TO_DATE(@AUDIT_DATE_END, 'YYYY/MM/DD') + 1 /*结束审核时间*/");
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                sql.Sql(" AND F.CAR_BRAND_CODE IN (" + BuildInList(dicParam["CAR_BRAND_CODE"]) + ") /*品牌CODE*/");
            }
            sql.Sql("  order by F.created_date desc");
            // QueryPage takes its paging inputs from dicParam along with the filters.
            return sql.QueryPage(dicParam, tran);
        }

        /// <summary>
        /// 更新优惠单状态
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int UpdateSaleOrderFavo(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The audit update applies only while the application is still in state "0" and its
            // token matches. A second audit of the same application, or one made with a stale
            // token, changes no row, and the check below turns that into a ConcurrencyException.
            // MODIFIER is set to the auditor.
            int count = SqlQueryParser.Update(@"UPDATE T_VE_BU_SALE_ORDER_FAVO
                 SET FAVO_STATE        = @FAVO_STATE /*优惠单状态*/,
                     AUDIT_DATE        = SYSDATE /*审核时间*/,
                     AUDIT_EMP_ID      = @AUDIT_EMP_ID /*审核人员*/,
                     AUDIT_DESC        = @AUDIT_DESC /*审核说明*/,
                     MODIFIER          = @AUDIT_EMP_ID /*最后更新人员*/,
                     LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/,
                     UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
               WHERE 1 = 1
                 AND SALE_ORDER_FAVO_ID = @SALE_ORDER_FAVO_ID/*优惠单ID*/
                 AND FAVO_STATE = '0'
                 AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID/*并发控制字段*/", dicParam, tran, "FAVO_STATE", "AUDIT_EMP_ID", "AUDIT_DESC", "SALE_ORDER_FAVO_ID", "UPDATE_CONTROL_ID");
            // A count of zero covers a wrong ID, an already audited application and a changed
            // token alike.
            if (count <= 0)
            {
                throw new ConcurrencyException();
            }
            // Returns the affected-row count, which is at least 1 when no exception was thrown.
            return count;
        }

        /// <summary>
        /// 更新订单详情优惠状态及价格
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int UpdateSaleOrderDForFavo(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Sets the detail's apply state and actual price in one statement, guarded by the
            // detail's current UPDATE_CONTROL_ID; this statement does not assign a new token.
            // MODIFIER comes from its own key here rather than USER_ID.
            int count = SqlQueryParser.Update(@"UPDATE T_VE_BU_SALE_ORDER_D B
                 SET B.FAVO_APPLY_STATE  = @FAVO_APPLY_STATE,/*优惠申请状态*/
                     B.FACT_PRICE        = @FACT_PRICE,/*实际价格*/
                     B.LAST_UPDATED_DATE = SYSDATE,
                     B.MODIFIER          = @MODIFIER/*修改人*/
               WHERE B.SALE_ORDER_D_ID = @SALE_ORDER_D_ID/*订单明晰ID*/
                 AND B.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID/*更新标志*/", dicParam, tran, "FAVO_APPLY_STATE", "FACT_PRICE", "MODIFIER", "SALE_ORDER_D_ID", "UPDATE_CONTROL_ID");
            // A count of zero means the detail ID did not match or its token had changed, for
            // example after AddSaleOrderFavo reset it.
            if (count <= 0)
            {
                throw new ConcurrencyException();
            }
            return count;
        }

        /// <summary>
        /// 插入销售订单异动记录
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int InsertSaleOrderLogForFavo(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The caller must supply SALE_ORDER_LOG_ID, since no key is generated here.
            // SALE_ORDER_CODE fills both the order code and LINK_ORDER_ID, AUDIT_DESC becomes
            // REMARK, and MODIFIER is written as operator, creator and last modifier.
            int count = SqlQueryParser.Update(@"INSERT INTO T_VE_BU_SALE_ORDER_LOG /*Y00202_销售订单异动日志*/
  (SALE_ORDER_LOG_ID,
   SALE_ORDER_D_ID,
   SALE_ORDER_CODE,
   SUB_SALE_ORDER_CODE,
   CAR_CONFIG_ID,
   CAR_BRAND_CODE,
   VIN,
   OPERATE_TYPE,
   OPERATE_DATE,
   OPERATOR,
   BUY_CUST_ID,
   LINK_ORDER_ID,
   REMARK,
   CREATED_DATE,
   CREATOR,
   LAST_UPDATED_DATE,
   MODIFIER,
   DLR_ID)
              VALUES
                (@SALE_ORDER_LOG_ID /*销售订单日志ID*/,
                 @SALE_ORDER_D_ID /*销售子单ID*/,
                 @SALE_ORDER_CODE /*销售单编号*/,
                 @SUB_SALE_ORDER_CODE /*销售子订单号*/,
                 @CAR_CONFIG_ID /*产品编码*/,
                 @CAR_BRAND_CODE /*品牌*/,
                 @VIN /*VIN码*/,
                 @OPERATE_TYPE /*操作类型*/,
                 SYSDATE /*操作时间*/,
                 @MODIFIER /*操作人*/,
                 @BUY_CUST_ID /*购车客户*/,
                 @SALE_ORDER_CODE /*关联单号*/,
                 @AUDIT_DESC /*审核说明*/,
                 SYSTIMESTAMP /*创建时间*/,
                 @MODIFIER /*创建人*/,
                 SYSTIMESTAMP /*最后更新时间*/,
                 @MODIFIER /*最后更新人员*/,
                 @DLR_ID /*网点编码*/)", dicParam, tran, "SALE_ORDER_LOG_ID", "SALE_ORDER_D_ID", "SALE_ORDER_CODE", "SUB_SALE_ORDER_CODE", "CAR_CONFIG_ID", "CAR_BRAND_CODE", "VIN", "OPERATE_TYPE", "MODIFIER", "BUY_CUST_ID", "AUDIT_DESC", "DLR_ID");
            // An insert that reports no row is treated like a concurrency failure so that callers
            // handle every write failure in this class the same way.
            if (count <= 0)
            {
                throw new ConcurrencyException();
            }
            return count;
        }

        /// <summary>
        /// 查询客户信息
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryOrderCustInfo(IDictionary<string, string> dicParam)
        {
            // Customer lookup that runs with a null transaction argument and therefore does not
            // see uncommitted changes made in the caller's transaction.
            SqlQueryParser sql = new SqlQueryParser();
            // NVL prefers the address stored on the customer row and falls back to the address
            // table. Because both extra tables are LEFT joined, a customer with several address or
            // company rows comes back as several rows.
            sql.Sql(@"SELECT CU.DLR_CUST_NO, /*客户ID*/
                               CU.CUST_NAME, /*客户名*/
                               CU.CRED_TYPE_CODE, /*证件类别CODE*/
                               CU.CRED_TYPE_NAME, /*证件类别*/
                               CU.CRED_NO, /*证件号*/
                               CU.PHONE, /*电话*/
                               NVL(CU.ADDR_PROVINCE, ADDR.ADDR_PROVINCE) ADDR_PROVINCE, /*省*/
                               NVL(CU.ADDR_CITY, ADDR.ADDR_CITY) ADDR_CITY, /*城市*/
                               NVL(CU.ADDR_COUNTY, ADDR.ADDR_COUNTY) ADDR_COUNTY, /*区县*/
                               NVL(CU.ADDR_STREET, ADDR.ADDR_STREET) ADDR_STREET, /*街道*/
                               CU.BIRTH_DATE, /*出生日期*/
                               ADDR.ADDR_ZIP, /*邮编*/
                               COMP.TRADE_CODE /*所属行业CODE*/
                          FROM T_MDM_DLR_CUST_INFO CU
                          LEFT JOIN T_MDM_DLR_CUST_ADDR ADDR ON ADDR.DLR_CUST_NO = CU.DLR_CUST_NO
                          LEFT JOIN T_MDM_DLR_CUST_COMP COMP ON COMP.DLR_CUST_NO = CU.DLR_CUST_NO
                         WHERE 1 = 1
                           AND CU.IS_ENABLE = '1'
                        ");
            // Without DLR_CUST_NO in dicParam, nothing in this method narrows the result beyond
            // enabled customers.
            sql.Sql("DLR_CUST_NO", @"   AND CU.DLR_CUST_NO = @DLR_CUST_NO /*客户ID*/");
            return sql.Query(dicParam, null);
        }
        /// <summary>
        /// 查询客户电话号码
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryCustTel(IDictionary<string, string> dicParam)
        {
            // Phone lookup for a customer, optionally narrowed by phone type.
            SqlQueryParser sql = new SqlQueryParser();
            // In Oracle an empty string is NULL and DECODE treats NULL as matching NULL, so a
            // missing dialling code yields the bare number; code X and number Y give "X-Y".
            sql.Sql(@"SELECT DLR_CUST_NO, /*客户ID*/
                               TEL_DIALLING_CODE,/*区号*/
                               TEL_CODE,/*电话号码*/
                               DECODE(TEL_DIALLING_CODE,'','',TEL_DIALLING_CODE||'-')||TEL_CODE TEL/*电话*/
                        FROM T_MDM_DLR_CUST_TEL
                        WHERE IS_ENABLE='1'
                        ");
            // The fragment starts with AND and relies on the WHERE clause above.
            sql.Sql("TEL_TYPE", @"AND TEL_TYPE=@TEL_TYPE/*类型 00,01,02,03*/");
            sql.Sql("DLR_CUST_NO", @"AND DLR_CUST_NO=@DLR_CUST_NO/*客户ID*/");
            return sql.Query(dicParam, null);
        }
        /// <summary>
        /// 查询内色
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryInColor(IDictionary<string, string> dicParam)
        {
            // Interior colour list, optionally limited to one brand.
            SqlQueryParser sql = new SqlQueryParser();
            sql.Sql(@"SELECT CAR_INCOLOR_ID,/*ID*/
                        CAR_INCOLOR_CODE,/*CODE*/
                        CAR_INCOLOR_NAME/*NAME*/
                        FROM T_MDM_CAR_INCOLOR WHERE IS_ENABLE='1' 
                        ");
            sql.Sql("CAR_BRAND_CODE", @"AND CAR_BRAND_CODE=@CAR_BRAND_CODE/*品牌CODE*/");
            return sql.Query(dicParam, null);
        }
        /// <summary>
        /// 查询外色
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryColor(IDictionary<string, string> dicParam)
        {
            // Exterior colour list, optionally limited to one brand; same shape as QueryInColor.
            SqlQueryParser sql = new SqlQueryParser();
            sql.Sql(@"SELECT CAR_COLOR_ID,/*ID*/
                        CAR_COLOR_CODE,/*CODE*/
                        CAR_COLOR_NAME/*NAME*/
                        FROM T_MDM_CAR_COLOR WHERE IS_ENABLE='1' 
                        ");
            sql.Sql("CAR_BRAND_CODE", @"AND CAR_BRAND_CODE=@CAR_BRAND_CODE/*品牌CODE*/");
            return sql.Query(dicParam, null);
        }

        /// <summary>
        /// 将逗号分隔的编码列表转换为安全的IN列表
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string BuildInList(string value)
        {
            // Builds the body of a SQL IN (...) clause from a comma-separated string, quoting each
            // accepted item.
            List<string> items = new List<string>();
            // value must not be null, since Split is called on it directly; the callers check for
            // an empty value first.
            foreach (string part in value.Split(','))
            {
                // Removes surrounding spaces, then surrounding single quotes, then any spaces left
                // inside those quotes, so " 'B2' " becomes B2.
                string item = part.Trim().Trim('\'').Trim();
                // An item is kept only if every character is a letter, digit, '_' or '-'.
                // char.IsLetterOrDigit also accepts non-Latin letters. For "A1, 'B2',x y,,C-3" the
                // result is 'A1','B2','C-3'; "x y" is dropped for its space and the empty part for
                // its length.
                if (item.Length > 0 && item.All(ch => char.IsLetterOrDigit(ch) || ch == '_' || ch == '-'))
                {
                    items.Add("'" + item + "'");
                }
            }
            // When no item survives, "NULL" is returned, and IN (NULL) matches no row in SQL, so a
            // filter made only of rejected values returns nothing instead of ignoring the filter.
            return items.Count > 0 ? string.Join(",", items) : "NULL";
        }
    }
}
