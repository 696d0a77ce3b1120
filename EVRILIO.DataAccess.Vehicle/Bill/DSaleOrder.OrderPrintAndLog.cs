/*
 * Reads and writes sale order detail data for marking detail rows abnormal, printing orders and
 * recording operation logs. UpdateSaleOrderBySaleReturn and both AddSaleOrderLog overloads need a
 * caller-owned DbTransaction, while QueryOrderPrintSource runs its query with no transaction. The
 * dictionary overload of AddSaleOrderLog does the actual log insert. The typed overload first
 * looks up the detail row by ID or sub-order code and skips the insert when a log with the same
 * detail ID and operation type already exists. Otherwise it copies that row's values into a new
 * dictionary and calls the dictionary overload inside the same transaction.
 */
#region 命名空间引用

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.DataAccess.Common;
using EVRILIO.Tools;
using EVRILIO.Tools.DataHandle;

#endregion

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    public partial class DSaleOrder
    {
        #region 基础操作函数(增、删、改、查)

        /// <summary>
        /// 更新销售单子单（标记子单为异常）
        /// </summary>
        public int UpdateSaleOrderBySaleReturn(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Sets ABNORMAL_TYPE to the fixed value '1' and stamps SYSDATE and the modifier. The
            // WHERE clause matches both the detail ID and the caller's UPDATE_CONTROL_ID, so a row
            // whose control ID no longer equals the supplied one is not touched. The trailing
            // names list the dicParam keys bound as parameters.
            int iRetCode = SqlQueryParser.Update(@"UPDATE T_VE_BU_SALE_ORDER_D /*Y00201_销售订单明细*/
              					SET ABNORMAL_TYPE     = '1' /*异常类型*/,
              					ABNORMAL_STATE    = @ABNORMAL_STATE /*异常状态*/,
              					LAST_UPDATED_DATE = SYSDATE,
              					MODIFIER          = @USER_ID /*最后更新人员*/
              					WHERE SALE_ORDER_D_ID = @SALE_ORDER_D_ID
              					AND UPDATE_CONTROL_ID =@UPDATE_CONTROL_ID ",
                    dicParam, tran,
                    "ABNORMAL_STATE", "USER_ID", "SALE_ORDER_D_ID", "UPDATE_CONTROL_ID");

            // Zero affected rows means either no detail row has that ID or its UPDATE_CONTROL_ID
            // differs from the one passed in. Both cases are reported as a ConcurrencyException
            // rather than a zero return.
            if (iRetCode <= 0)
            {
                throw new ConcurrencyException();
            }

            return iRetCode;
        }

        /// <summary>
        /// 查询订单打印数据源
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryOrderPrintSource(IDictionary<string, string> dicParam)
        {
            // The result has one row per enabled detail line of an enabled order. Only the detail
            // table is inner-joined; customer, employee, dealer, car, phone, address,
            // configuration, color and relation data are left-joined, so their columns come back
            // NULL when no match exists.
            var spQuery = new SqlQueryParser();

            // Amount columns are wrapped in NVL(...,0) so the print source gets 0 instead of NULL.
            // Each coded header column is paired with a text value from CYVATRA.F_DB_GETLOOKVALUE,
            // aliased without the _ID suffix. Phone rows with TEL_TYPE '00' and '01' are exposed
            // as MOBILE and PHONE. CONTRACTOR and CONTRACTOR_TEL come from the customer reached
            // through a RELATION_TYPE_CODE '02' relation and fall back to the owner's own name and
            // phone.
            spQuery.Sql(@"SELECT  
                        DD.SALE_ORDER_D_ID   /*销售子单ID*/,
                        DD.SALE_ORDER_ID   /*销售单ID*/,
                        DD.CAR_CUST_ID   /*车主客户ID*/,
                        DD.SUB_SALE_ORDER_CODE   /*销售子订单号*/,
                        DD.CAR_ID   /*车籍ID*/,
                        DD.VIN   /*VIN码*/,
                        DD.CAR_CONFIG_ID   /*车型配置ID*/,
                        DD.CAR_COLOR_ID   /*车身颜色ID*/,
                        DD.CAR_INCOLOR_ID   /*内饰颜色ID*/,
                        NVL(DD.FACT_PRICE,0) FACT_PRICE   /*实际销售价*/,
                        NVL(DD.ADVICE_PRICE,0) ADVICE_PRICE   /*建议销售价*/,
                        NVL(DD.PRE_DESPOIST,0) PRE_DESPOIST   /*预收订金*/,
                        NVL(DD.RECEIVED_DESPOIST,0) RECEIVED_DESPOIST   /*已收订金*/,
                        NVL(DD.RECEIVED_AMOUNT,0) RECEIVED_AMOUNT   /*已收金额*/,
                        DD.LOAN_BANK_CODE   /*按揭银行编码*/,
                        NVL(DD.LOAN_POUNDAGE,0) LOAN_POUNDAGE   /*按揭手续费*/,
                        NVL(DD.LOAN_BANK_PAY,0) LOAN_BANK_PAY   /*按揭手首付*/,
                        NVL(DD.LOAN_AMOUNT,0) LOAN_AMOUNT   /*按揭款*/,
                        DD.SALE_ORDER_STATE   /*子订单状态*/,
                        DD.FAVO_APPLY_STATE   /*优惠申请状态*/,
                        DD.ABNORMAL_TYPE   /*异常类型*/,
                        DD.ABNORMAL_STATE   /*异常状态*/,
                        DD.PRE_DELIVER_DATE   /*预交车日期*/,
                        DD.SALE_CONTRACT_CODE   /*合同编码*/,
                        DD.IS_INVOICE   /*是否开票*/,
                        DD.CONSIGN_FALG   /*发车控制标志*/,
                        DD.ASSIGN_DATE   /*配车时间*/,
                        DD.ASSIGN_EMP_NO   /*配车人*/,
                        DD.SALE_DLR_ID   /*销售专营店ID*/,
                        DD.GATHERING_DATE   /*收款日期*/,
                        DD.GATHERING_MAN   /*收款人*/,
                        NVL(DD.INVOICE_PRICE,0) INVOICE_PRICE   /*发票金额*/,
                        NVL(DD.DLR_POINT_AMOUNT,0) DLR_POINT_AMOUNT   /*DLR积分金额*/,
                        NVL(DD.FACTORY_POINT_AMOUNT,0) FACTORY_POINT_AMOUNT   /*主机厂积分金额*/,
                        NVL(DD.CONSUME_CARD_AMOUNT,0) CONSUME_CARD_AMOUNT   /*会员卡消费金额*/,
                        DD.CAR_BRAND_CODE   /*品牌编码*/, 
                        NVL(DD.RECEIVED_LOAN_POUNDAGE,0) RECEIVED_LOAN_POUNDAGE   /*已收按揭手续费*/,
                        DH.SALE_ORDER_ID   /*销售单ID*/,
                        DH.SALE_ORDER_CODE   /*销售单编号*/,
                        DH.SALE_TYPE_ID   /*销售类型ID*/,
                        DH.BUY_CUST_ID   /*购车客户ID*/,
                        DH.CUST_INTENT_ID   /*意向客户ID*/,
                        DH.CA_EMP_ID   /*销售顾问ID*/,
                        DH.SALE_CHANNELS_ID   /*销售渠道ID*/,
                        DH.RECOMMEND_CUST_ID   /*推荐人客户ID*/,
                        DH.RECOMMEND_MEMBER_CODE   /*推荐人车主卡号*/,
                        DH.BUY_MEMBER_CODE   /*购车人车主卡号*/,
                        DH.BUY_MODLE_ID   /*购买形态ID*/,
                         CYVATRA.F_DB_GETLOOKVALUE('VE0215',DH.BUY_MODLE_ID, '') AS BUY_MODLE /*购买形态*/,
                        DH.BUY_TYPE_ID   /*购买方式ID*/,
                         CYVATRA.F_DB_GETLOOKVALUE('VE0117',DH.BUY_TYPE_ID, '') AS BUY_TYPE /*购买方式*/,
                        DH.SALE_MODE_ID   /*销售方式ID*/,
                         CYVATRA.F_DB_GETLOOKVALUE('VE0186',DH.SALE_MODE_ID, '') AS SALE_MODE /*销售方式*/,
                        DH.BUY_USER_ID   /*购买用途ID*/,
                         CYVATRA.F_DB_GETLOOKVALUE('VE0216',DH.BUY_USER_ID, '') AS BUY_USER /*购买用途*/,
                        DH.DLR_VIP_STATE   /*专营店大客户异店状态*/,
                        DH.DLR_VIP_DATE   /*专营店大客户异店时间*/,
                        DH.IS_TO_PURCHASE   /*是否转采购单*/,
                        DH.CAR_BRAND_CODE   /*品牌编码*/,
                        DH.DLR_ID   /*专营店ID*/, 
                        DH.SALE_ORDER_DATE   /*销售订单日期*/,
                        DH.SALE_CONTRACT_DATE   /*销售合同日期*/,
                        CFG.CAR_BRAND_CODE, /* 品牌*/
                        CFG.CAR_BRAND_CN, /* 品牌中文名称*/
                        CFG.CAR_SERIES_ID, /*车系ID*/
                        CFG.CAR_SERIES_CODE, /*车系编码*/
                        CFG.CAR_SERIES_CN, /*车系中文名称*/
                        CFG.CAR_SERIES_EN, /*车系英文名称*/
                        CFG.PART_SERIES_CODE,/*备件车系编码*/
                        CFG.BASE_SERIES_ID, /*基准车系ID*/
                        CFG.BASE_SERIES_CODE, /*基准车系编码*/
                        CFG.BASE_CAR_SERIES_CN, /*基准车系中文名称*/
                        CFG.BASE_CAR_SERIES_EN, /* 基准车系英文名称*/
                        CFG.LARGE_CAR_TYPE_ID /*车型大类ID*/,
                        CFG.LARGE_CAR_TYPE_CODE /*车型大类编码*/,
                        CFG.LARGE_CAR_TYPE_CN /*车型大类中文名称*/,
                        CFG.LARGE_CAR_TYPE_EN /*车型大类英文名称*/,
                        CFG.STD_CAR_ID /*车型中类ID*/,
                        CFG.STD_CAR_CODE /*车型中类编码*/,
                        CFG.STD_CAR_CN /*车型中类中文名称*/,
                        CFG.STD_CAR_EN /*车型中类英文名称*/,
                        CFG.STD_CAR_TYPE_DESC /*车型中类描述*/, 
                        CFG.SMALL_CAR_TYPE_ID, /*车型小类ID*/
                        CFG.SMALL_CAR_TYPE_CODE, /*车型小类编码*/
                        CFG.SMALL_CAR_TYPE_CN, /* 车型小类中文名称*/
                        CFG.SMALL_CAR_TYPE_EN, /*车型小类英文名称*/
                        CFG.CAR_CONFIG_ID /*车型配置ID*/,
                        CFG.CAR_CONFIG_CODE /*车型配置编码(18位码)*/,
                        CFG.CAR_CONFIG_CN /*车型配置中文名*/,
                        CUS.CUST_NAME,
                        CUS.CRED_NO,
                        DLR.DLR_FULL_NAME,
                        DLR.DLR_SHORT_NAME,
                        ADDR.ADDR,
                        ADDR.ADDR_ZIP,
                        TEL.TEL_EXTE_CODE AS MOBILE,
                        TEL2.TEL_EXTE_CODE AS PHONE,
                        COL.CAR_COLOR_NAME,
                        INCOL.CAR_INCOLOR_NAME,
                        CAR.ENGINE_NO,
                        EMP.EMP_NAME AS CA_EMP_NAME,
						NVL( CU.CUST_NAME,CUS.CUST_NAME) CONTRACTOR,
						NVL(CU.PHONE,CUS.PHONE)  CONTRACTOR_TEL
                        FROM T_VE_BU_SALE_ORDER DH 
                        INNER JOIN T_VE_BU_SALE_ORDER_D DD ON DH.SALE_ORDER_ID=DD.SALE_ORDER_ID AND DD.IS_ENABLE=1
                        LEFT JOIN T_MDM_DLR_CUST_INFO CUS ON DD.CAR_CUST_ID=CUS.DLR_CUST_NO AND CUS.IS_ENABLE=1
                        LEFT JOIN T_MDM_ORG_EMPLOYEE EMP ON DH.CA_EMP_ID=EMP.EMP_ID AND EMP.IS_ENABLE=1
                        LEFT JOIN V_CYVATRA_DLR_ORG_VE DLR ON DLR.DLR_ID=DH.DLR_ID 
                        LEFT JOIN T_MDM_DLR_CAR CAR ON DD.VIN=CAR.VIN AND CAR.IS_ENABLE=1
                        LEFT JOIN T_MDM_DLR_CUST_TEL TEL ON CUS.DLR_CUST_NO=TEL.DLR_CUST_NO AND TEL.IS_ENABLE=1 AND TEL.TEL_TYPE='00'
                        LEFT JOIN T_MDM_DLR_CUST_TEL TEL2 ON CUS.DLR_CUST_NO=TEL2.DLR_CUST_NO AND TEL2.IS_ENABLE=1 AND TEL2.TEL_TYPE='01'
                        LEFT JOIN T_MDM_DLR_CUST_ADDR ADDR ON CUS.DLR_CUST_NO=ADDR.DLR_CUST_NO AND ADDR.IS_ENABLE=1 AND ADDR.ADDR_TYPE_CODE='01'
                        LEFT JOIN V_VE_BASE_CARTYPECONFIG CFG ON DD.CAR_CONFIG_ID=CFG.CAR_CONFIG_ID
                        LEFT JOIN T_MDM_CAR_COLOR COL ON DD.CAR_COLOR_ID =COL.CAR_COLOR_ID
                        LEFT JOIN T_MDM_CAR_INCOLOR INCOL ON DD.CAR_INCOLOR_ID=INCOL.CAR_INCOLOR_ID
												LEFT JOIN T_MDM_DLR_CUST_RELATION  RE ON CUS.DLR_CUST_NO=RE.RELATION_NO AND RE.RELATION_TYPE_CODE='02'
												LEFT JOIN T_MDM_DLR_CUST_INFO CU ON RE.DLR_CUST_NO=CU.DLR_CUST_NO 
                        WHERE DH.IS_ENABLE='1'
                        ");
            // The detail ID filter is bound through the SALE_ORDER_D_ID key of dicParam as an ANSI
            // string parameter.
            spQuery.Sql("SALE_ORDER_D_ID", "AND DD.SALE_ORDER_D_ID=@SALE_ORDER_D_ID", DbDataType.AnsiString);

            // Passing null runs the query outside any transaction.
            return spQuery.Query(dicParam, null);
        }

        /// <summary>
        /// 添加销售订单日志
        /// </summary>
        public int AddSaleOrderLog(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Both the transaction and the parameter dictionary are required. The four checked
            // keys must hold non-empty strings before anything is written.
            if (tran == null) throw new DataAccessException("数据库事务不能为空！");
            if (dicParam == null) throw new DataAccessException("参数dicParam不能为空！");
            dicParam.CheckStringNoEmpty("SALE_ORDER_D_ID", "销售订单明细ID");
            dicParam.CheckStringNoEmpty("SALE_ORDER_CODE", "销售订单号");
            dicParam.CheckStringNoEmpty("SUB_SALE_ORDER_CODE", "销售订单子订单号");
            dicParam.CheckStringNoEmpty("OPERATE_TYPE", "异动类型");
            // A fresh GUID is written into the caller's dictionary, replacing any
            // SALE_ORDER_LOG_ID already there, so the caller can read the new log ID after the
            // call.
            dicParam["SALE_ORDER_LOG_ID"] = StringHelper.GetGUID();

            // OPERATE_DATE is taken from the database clock and REMARK is always written as an
            // empty string. USER_ID fills both CREATOR and MODIFIER, while OPERATOR is bound
            // separately.
            int iRetCode = SqlQueryParser.Update(@"INSERT INTO  T_VE_BU_SALE_ORDER_LOG
              (
              SALE_ORDER_LOG_ID   ,/*销售订单日志ID*/
              SALE_ORDER_D_ID   ,/*销售子单ID*/
              SALE_ORDER_CODE   ,/*销售单编号*/
              SUB_SALE_ORDER_CODE   ,/*销售子订单号*/
              CAR_CONFIG_ID   ,/*车型配置ID*/
              CAR_COLOR_ID   ,/*车身颜色ID*/
              CAR_INCOLOR_ID   ,/*内饰颜色ID*/
              VIN   ,/*VIN码*/
              OPERATE_TYPE   ,/*操作类型*/
              OPERATE_DATE   ,/*操作时间*/
              OPERATOR   ,/*操作人*/
              BUY_CUST_ID   ,/*购车客户*/
              LINK_ORDER_ID   ,/*关联单据ID*/
              REMARK   ,/*备注*/
              DLR_ID   ,/*专营店ID*/
              CAR_BRAND_CODE   ,/*品牌编码*/
              CREATOR   ,/*创建人*/
              MODIFIER   /*最后更新人员*/
              )
              VALUES
              (
              @SALE_ORDER_LOG_ID,/*销售订单日志ID*/
              @SALE_ORDER_D_ID,/*销售子单ID*/
              @SALE_ORDER_CODE,/*销售单编号*/
              @SUB_SALE_ORDER_CODE,/*销售子订单号*/
              @CAR_CONFIG_ID,/*车型配置ID*/
              @CAR_COLOR_ID,/*车身颜色ID*/
              @CAR_INCOLOR_ID,/*内饰颜色ID*/
              @VIN,/*VIN码*/
              @OPERATE_TYPE,/*操作类型*/
              SYSDATE,/*操作时间*/
              @OPERATOR,/*操作人*/
              @BUY_CUST_ID,/*购车客户*/
              @LINK_ORDER_ID,/*关联单据ID*/
              '',/*备注*/
              @DLR_ID,/*专营店ID*/
              @CAR_BRAND_CODE,/*品牌编码*/
              @USER_ID,/*创建人*/
              @USER_ID /*最后更新人员*/
              )", dicParam, tran, "SALE_ORDER_LOG_ID", "SALE_ORDER_D_ID", "SALE_ORDER_CODE", "SUB_SALE_ORDER_CODE",
                "CAR_CONFIG_ID", "CAR_COLOR_ID", "CAR_INCOLOR_ID", "VIN", "OPERATE_TYPE", "OPERATOR", "BUY_CUST_ID",
                "LINK_ORDER_ID", "DLR_ID", "CAR_BRAND_CODE", "USER_ID");

            // An insert reporting zero rows is treated the same way as a lost update and raises
            // ConcurrencyException.
            if (iRetCode <= 0)
            {
                throw new ConcurrencyException();
            }

            return iRetCode;
        }
        
        /// <summary>
        /// 添加销售订单日志
        /// </summary>
        public int AddSaleOrderLog(DbTransaction tran, string SaleOrderD_IDorCode, SaleOrderOperateType type, string User_id, string Link_Order_CODE = "")
        {
            // The single input string can be either a detail ID or a sub-order code, and the first
            // query matches it against both columns.
            SqlQueryParser spQuery = new SqlQueryParser();
            spQuery.Sql(@"select o.sale_order_code, od.sale_order_d_id, od.sub_sale_order_code, od.car_config_id, od.car_color_id, od.car_incolor_id, od.vin,
                            o.buy_cust_id, o.dlr_id, od.car_brand_code
                         from t_ve_bu_sale_order o
                            join t_ve_bu_sale_order_d od on od.sale_order_id=o.sale_order_id
                         where 1=1");
            // Both fragments are bound to the same SALE_ORDER_D_ID key. When both are appended the
            // condition reads "1=1 and id=@X or code=@X", so a row matches when either column
            // equals the input.
            spQuery.Sql("SALE_ORDER_D_ID", " and od.sale_order_d_id=@SALE_ORDER_D_ID", DbDataType.AnsiString);
            spQuery.Sql("SALE_ORDER_D_ID", " or od.sub_sale_order_code=@SALE_ORDER_D_ID", DbDataType.AnsiString);
            IDictionary<string, string> dic = new Dictionary<string, string>();
            dic["SALE_ORDER_D_ID"] = SaleOrderD_IDorCode;
            var dt = spQuery.Query(dic, tran);
            // An empty or null result stops the operation with a DataAccessException that includes
            // the input value.
            if (dt == null || dt.Rows.Count <= 0)
            {
                throw new DataAccessException("[" + SaleOrderD_IDorCode + "]订单不存在！");
            }
            // Only the first returned row is used as the source for the log.
            DataRow d = dt.Rows[0];

            // The same parser is cleared and reused for the duplicate check. From here on the
            // resolved detail ID is used, not the raw input, so a sub-order code input is looked
            // up by its real ID.
            spQuery.Clear();
            IDictionary<string, string> dic2 = new Dictionary<string, string>();
            dic2["SALE_ORDER_D_ID"] = d["SALE_ORDER_D_ID"].ToString();
            // The enum is stored as its integer value in string form, for example an enum member
            // with value 3 becomes "3". This matches how OPERATE_TYPE is later inserted.
            dic2["OPERATE_TYPE"] = ((int)type).ToString();
            spQuery.Sql("select * from t_ve_bu_sale_order_log log where 1=1");
            spQuery.Sql("SALE_ORDER_D_ID", " and log.sale_order_d_id=@SALE_ORDER_D_ID", DbDataType.AnsiString);
            spQuery.Sql("OPERATE_TYPE", " and log.operate_type=@OPERATE_TYPE", DbDataType.AnsiString);
            var dt2 = spQuery.Query(dic2, tran);
            // A new log is written only when the check query returns a table with no rows. If a
            // log for this detail and operation type already exists, or the query returns null,
            // nothing is inserted.
            if (dt2 != null && dt2.Rows.Count == 0)
            {
                // The selected columns come back under Oracle's upper-case names for unquoted
                // identifiers. These names line up with the parameter keys the dictionary overload
                // binds, such as SALE_ORDER_CODE and CAR_CONFIG_ID.
                var dic3 = d.ToDict();
                dic3["SALE_ORDER_LOG_ID"] = StringHelper.GetGUID();
                dic3["OPERATE_TYPE"] = ((int)type).ToString();
                // LINK_ORDER_ID receives the caller's code, which is an empty string when the
                // optional argument is omitted.
                dic3["LINK_ORDER_ID"] = Link_Order_CODE;
                // The same user fills OPERATOR as well as CREATOR and MODIFIER, the last two
                // through USER_ID.
                dic3["OPERATOR"] = User_id;
                dic3["USER_ID"] = User_id;
                return AddSaleOrderLog(tran, dic3);
            }
            // Returning 1 makes a skipped duplicate look the same to the caller as a one-row
            // insert.
            return 1;
        }


        #endregion
    }
}
