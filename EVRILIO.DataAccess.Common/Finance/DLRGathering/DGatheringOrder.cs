/*
 * Reads the lookup lists and amounts a dealer sales-receipt screen needs, writes receipt heads and
 * their payment lines, writes received totals back onto sale sub-orders, records refunds, and
 * moves receipts and their lines through settle, cancel-settle, check, bill and voucher states.
 * The public methods take a string dictionary of parameters, and the writing methods also take the
 * caller's DbTransaction; several of them add keys to that same dictionary. Updates match an
 * UPDATE_CONTROL_ID and most replace it with SYS_GUID(), so a second change needs a fresh read. A
 * write that affects zero rows raises ConcurrencyException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using EVRILIO.Tools;
using EVRILIO.Tools.DataHandle;

namespace EVRILIO.DataAccess.Common.Finance.DLRGathering
{
    /// <summary>
    /// Holds no fields. Each method builds its own SqlQueryParser or calls the static helpers, so
    /// whatever state matters lives in the dictionary and the transaction the caller passes in.
    /// </summary>
    public class DGatheringOrder
    {
        /// <summary>
        /// (20130221)
        /// 查询往来单位
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryContactOBJ( IDictionary<string, string> dicParam)
        {
            // Returns the CODE/NAME pairs for lookup type 'VE0162', limited to enabled entries
            // with codes '0' to '3'. The statement has no @ placeholders and no keyed fragments,
            // so nothing in dicParam is bound into it.
            SqlQueryParser sp = new SqlQueryParser();
            sp.Sql(@"SELECT V.LOOKUP_VALUE_CODE AS CODE, V.LOOKUP_VALUE_NAME AS NAME
                          FROM T_CYVATRA_LOOKUP_VALUE V
                         WHERE 1 = 1
                           AND V.LOOKUP_TYPE_CODE = 'VE0162'
                           AND V.IS_ENABLE = '1'
                           AND V.LOOKUP_VALUE_CODE IN ('0', '1', '2', '3')
                        ");

            return sp.Query(dicParam);

        }

        /// <summary>
        /// (20130522)
        /// 查询收款项目
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryGatheringItem(IDictionary<string, string> dicParam)
        {
            // Lists the enabled receipt items with codes '0', '1' and '3'. These are the codes
            // QuerySaleReceiveItemInfo emits as RECEIVE_CODE (deposit '0', contract price '1',
            // loan poundage '3') and the codes UpdateSaleOrderByGathering sums, one per received
            // column. A receipt saved under any other item code is not counted into a sub-order
            // total by that method.
            SqlQueryParser sp = new SqlQueryParser();
            sp.Sql(@"  SELECT A.GATHERING_ITEM_NAME AS NAME/*收款项目名称*/,
                               A.GATHERING_ITEM_CODE AS CODE/*收款项目编码*/
                          FROM T_FI_DB_GATHERING_ITEM A/*M10_收款项目*/
                          WHERE A.GATHERING_ITEM_CODE IN ('0','1','3')
                          AND A.IS_ENABLE = '1' 
                        ");

            return sp.Query(dicParam);
        }

        /// <summary>
        /// (20130509)
        /// 查询销售单收款信息，footer
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QuerySaleReceiveInfo(IDictionary<string, string> dicParam)
        {
            // Builds the paged list of open sale sub-orders with their amounts due and received.
            // Detail rows come in through an inner join, so a head without an enabled sub-order
            // row gives no line, and a head with two gives two. Customer, intent and employee are
            // left-joined, so their columns come back null when no enabled match exists. Only
            // sub-orders in state '01' or '02' whose ABNORMAL_TYPE is null or '0' are listed.
            SqlQueryParser sp = new SqlQueryParser();
            // SHOULD_AMOUNT and RECEIVE_AMOUNT switch on whether a contract code exists. Without
            // one, both come from the deposit: PRE_DESPOIST 5000 and RECEIVED_DESPOIST 3000 give
            // 5000 and 3000. With one, loan poundage is added to the contract price: LOAN_POUNDAGE
            // 2000 and CONTRACT_PRICE 150000 give 152000 due, and RECEIVED_LOAN_POUNDAGE 1500 plus
            // RECE_CONTRACT_PRICE 150000 give 151500 received. RECEIVE_STATE is '1' only when
            // every compared pair matches after NVL, so that example gives '0', because 1500
            // differs from 2000.
            sp.Sql(@"                        SELECT 
                                                A.SALE_ORDER_ID   /*销售单ID*/,
                                                A.SALE_ORDER_CODE   /*销售单编号*/,
                                                A.SALE_TYPE_ID   /*销售类型ID*/,
                                                A.BUY_CUST_ID   /*购车客户ID*/,
                                                A.CUST_INTENT_ID,/*意向客户ID*/
                                                A.SALE_ORDER_DATE,/*销售订单日期*/
                                                A.SALE_CONTRACT_DATE,/*销售合同日期*/
                                                D.CUSTOMER_SOURCE,/*客户来源*/
                                                D.IC_CARD_NO,/*会员卡号*/
                                                A.CA_EMP_ID   /*销售顾问ID*/ ,
                                                B.SUB_SALE_ORDER_CODE   /*销售子订单号*/, 
                                                B.PRE_DESPOIST   /*预收订金*/,
                                                B.VIN,
                                                B.RECEIVED_DESPOIST   /*已收订金*/,
                                                B.RECEIVED_AMOUNT   /*已收金额*/,
                                                B.LOAN_AMOUNT   /*按揭款*/,
                                                B.SALE_ORDER_STATE   /*子订单状态*/,
                                                B.FAVO_APPLY_STATE   /*优惠申请状态*/,
                                                B.SALE_CONTRACT_CODE   /*合同编码*/,
                                                B.GATHERING_DATE   /*收款日期*/,
                                                B.GATHERING_MAN   /*收款人*/,
                                                B.INVOICE_PRICE   /*发票金额*/,
                                                B.DLR_POINT_AMOUNT   /*DLR积分金额*/,
                                                B.FACTORY_POINT_AMOUNT   /*主机厂积分金额*/,
                                                B.CONSUME_CARD_AMOUNT   /*会员卡消费金额*/, 
                                                B.UPDATE_CONTROL_ID   /*并发控制字段*/,
                                                B.RECEIVED_LOAN_POUNDAGE,   /*已收按揭手续费*/
                                                CASE WHEN SALE_CONTRACT_CODE IS NULL THEN NVL(B.PRE_DESPOIST,0) ELSE  NVL(B.LOAN_POUNDAGE,0)+ NVL(B.CONTRACT_PRICE,0) END AS SHOULD_AMOUNT,/*应收款*/
                                                CASE WHEN SALE_CONTRACT_CODE IS NULL THEN NVL(B.RECEIVED_DESPOIST,0) ELSE  NVL(B.RECEIVED_LOAN_POUNDAGE,0)+ NVL(B.RECE_CONTRACT_PRICE,0) END AS RECEIVE_AMOUNT,/*已收款*/
                                                B.RECE_CONTRACT_PRICE,/*已收合同款*/
                                                C.CUST_NAME,/*客户名称*/
                                                C.CUST_CLASS_CODE,/*客户类型*/
                                                EMP.EMP_NAME AS CA_EMP_NAME/*销售顾问*/,
                                                B.CAR_BRAND_CODE,/*车辆品牌*/
                                                (CASE WHEN SALE_CONTRACT_CODE IS NULL THEN (CASE WHEN NVL(PRE_DESPOIST,0)=NVL(RECEIVED_DESPOIST,0) THEN '1' ELSE '0' END) ELSE (CASE WHEN (NVL(B.RECE_CONTRACT_PRICE,0)= NVL(B.CONTRACT_PRICE,0) AND NVL(B.RECEIVED_LOAN_POUNDAGE,0)=NVL(B.LOAN_POUNDAGE,0)) THEN '1' ELSE '0' END) END)  AS RECEIVE_STATE
                                                 FROM T_VE_BU_SALE_ORDER A
                                                 INNER JOIN T_VE_BU_SALE_ORDER_D B ON A.SALE_ORDER_ID = B.SALE_ORDER_ID AND B.IS_ENABLE=1
                                                 LEFT JOIN T_MDM_DLR_CUST_INFO C ON A.BUY_CUST_ID = C.DLR_CUST_NO AND C.IS_ENABLE = 1 
                                                 LEFT JOIN T_MDM_DLR_CUST_INTENT D ON A.CUST_INTENT_ID=D.INTENT_CUST_NO AND D.IS_ENABLE=1
                                                 LEFT JOIN T_MDM_ORG_EMPLOYEE EMP ON A.CA_EMP_ID=EMP.EMP_ID AND EMP.IS_ENABLE=1
                                                 WHERE 1=1
                                                 AND B.SALE_ORDER_STATE IN ('01','02')
                                                 AND NVL(B.ABNORMAL_TYPE,'0')='0'
                        ");
            // Filters on the left-joined customer name. When CUST_NAME is given, a sub-order with
            // no enabled customer row has a null name and drops out.
            sp.Like("CUST_NAME", @"                         AND C.CUST_NAME LIKE @CUST_NAME");
            // A list of employee IDs cannot go through one bound placeholder, so ToSqlInList turns
            // the comma-separated value into literal SQL text. A missing or empty CA_EMP_ID_LIST
            // adds nothing and leaves the consultant unrestricted.
            if (dicParam.ContainsKey("CA_EMP_ID_LIST") && !string.IsNullOrEmpty(dicParam["CA_EMP_ID_LIST"]))
            {
                // For CA_EMP_ID_LIST "E1, 'E2'" this appends AND A.CA_EMP_ID IN ('E1','E2'). The
                // fragment lands where it falls in the builder, after the LIKE fragment and before
                // the keyed fragments that follow.
                sp.Sql(string.Format(@"AND A.CA_EMP_ID IN ({0})", ToSqlInList(dicParam["CA_EMP_ID_LIST"])));
            }

            sp.Sql("SUB_SALE_ORDER_CODE", @"                         AND B.SUB_SALE_ORDER_CODE=@SUB_SALE_ORDER_CODE");
            sp.Sql("SALE_TYPE_ID", @"                         AND A.SALE_TYPE_ID =@SALE_TYPE_ID");
            // Both date bounds are parsed as YYYY-MM-DD at midnight. The END bound is "< end date +
            // 1", so orders at any time on the end day are included.
            sp.Sql("SALE_ORDER_DATE_START", @"                         AND A.SALE_ORDER_DATE >= TO_DATE(@SALE_ORDER_DATE_START, 'YYYY-MM-DD')");
            sp.Sql("SALE_ORDER_DATE_END", @"                         AND A.SALE_ORDER_DATE < TO_DATE(@SALE_ORDER_DATE_END, 'YYYY-MM-DD')+1");
            // DLR_ID is tested on the detail row B, while SALE_TYPE_ID and the dates above are
            // tested on the head row A.
            sp.Sql("DLR_ID", @"                         AND B.DLR_ID = @DLR_ID");
            // RECEIVE_STATE is tested with the same expression the SELECT uses: the deposit
            // columns for orders without a contract code, otherwise the contract-price and
            // loan-poundage pair. Passing a value other than '0' or '1' matches no rows.
            sp.Sql("RECEIVE_STATE", @"                         AND (CASE WHEN B.SALE_CONTRACT_CODE IS NULL THEN (CASE WHEN NVL(B.PRE_DESPOIST,0)=NVL(B.RECEIVED_DESPOIST,0) THEN '1' ELSE '0' END) ELSE (CASE WHEN (NVL(B.RECE_CONTRACT_PRICE,0)= NVL(B.CONTRACT_PRICE,0) AND NVL(B.RECEIVED_LOAN_POUNDAGE,0)=NVL(B.LOAN_POUNDAGE,0)) THEN '1' ELSE '0' END) END) = @RECEIVE_STATE");
            // The result comes from QueryPage as a dictionary rather than a DataTable, so callers
            // read it differently from the DataTable queries in this class.
            return sp.QueryPage(dicParam);
        }

        /// <summary>
        /// 把逗号分隔的值转换为带引号的SQL IN列表
        /// </summary>
        /// <param name="list">逗号分隔的值</param>
        /// <returns></returns>
        private static string ToSqlInList(string list)
        {
            // Splits on commas only. Each piece is trimmed and rebuilt as one quoted SQL literal,
            // so "a, 'b' ,c'd" becomes 'a','b','c''d'. An empty piece, as in "a,,b", becomes the
            // empty literal '' rather than being dropped.
            string[] items = list.Split(',');
            for (int i = 0; i < items.Length; i++)
            {
                string item = items[i].Trim();
                // One surrounding pair of single quotes is removed, so a value the caller already
                // quoted is not quoted twice. The length test keeps a lone "'" from being cut;
                // that piece falls through and ends up as ''''.
                if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
                {
                    item = item.Substring(1, item.Length - 2);
                }
                // Any quote left inside the value is doubled before wrapping, so the text stays
                // inside one SQL string literal: x'y becomes 'x''y'.
                items[i] = "'" + item.Replace("'", "''") + "'";
            }
            // The pieces are joined with bare commas, ready to sit between the parentheses of an
            // IN list.
            return string.Join(",", items);
        }

        /// <summary>
        /// (20130510_重载(非车和车))
        /// 查询销售单收款信息detl
        /// </summary>
        /// <param name="dicParam">查询参数</param>
        /// <returns></returns>
        public DataTable QuerySaleReceiveItemInfo(IDictionary<string, string> dicParam)
        {
            // SUB_SALE_ORDER_CODE is required, and each of the three UNION ALL branches below is
            // narrowed by it. The result therefore describes one sub-order as up to three
            // receivable lines.
            DictionaryCheck.CheckStringNoEmpty(dicParam, "SUB_SALE_ORDER_CODE", "销售单编号");
            SqlQueryParser sp = new SqlQueryParser();
            // This branch is the deposit, RECEIVE_CODE '0'. It appears for a sub-order in state
            // '01', and for one in state '02' only when some deposit has been received. A
            // state-'02' order with no deposit received therefore shows no deposit line.
            // DUE_AMOUNT is PRE_DESPOIST minus RECEIVED_DESPOIST after NVL, so 5000 - 3000 = 2000.
            sp.Sql(@"SELECT A.SALE_ORDER_ID /*销售单ID*/,
                               A.SALE_ORDER_CODE /*销售单编号*/,
                               A.SALE_TYPE_ID /*销售类型ID*/,
                               A.BUY_CUST_ID /*购车客户ID*/,
                               A.CA_EMP_ID /*销售顾问ID*/,
                               B.SUB_SALE_ORDER_CODE /*销售子订单号*/,
                               '0' AS RECEIVE_CODE,
                               '汽车订金收款' AS RECEIVE_ITEM,
                               NVL(B.PRE_DESPOIST,0) AS SHOULD_AMOUNT /*预收订金*/,
                               NVL(B.RECEIVED_DESPOIST,0) AS RECEIVE_AMOUNT /*已收订金*/,
                               NVL(B.PRE_DESPOIST,0)-NVL(B.RECEIVED_DESPOIST,0) AS DUE_AMOUNT,/*欠款金额*/
                               B.UPDATE_CONTROL_ID /*并发控制字段*/
                          FROM T_VE_BU_SALE_ORDER A
                         INNER JOIN T_VE_BU_SALE_ORDER_D B ON A.SALE_ORDER_ID = B.SALE_ORDER_ID
                         WHERE 1 = 1
                           AND A.IS_ENABLE = '1'
                           AND B.IS_ENABLE = '1'
                           AND B.SALE_ORDER_STATE IN ('01', '02')
                           AND NVL(B.ABNORMAL_TYPE, '0') = '0'
                           AND ((B.SALE_ORDER_STATE ='01') OR (B.SALE_ORDER_STATE ='02' AND NVL(B.RECEIVED_DESPOIST,0)<>0))
                           
                        ");
            // Each UNION ALL branch is a separate SELECT, so the sub-order filter is appended
            // after every branch. This one binds only to the deposit branch; without it, that
            // branch would return deposit lines for every open sub-order.
            sp.Sql("SUB_SALE_ORDER_CODE", @"   AND B.SUB_SALE_ORDER_CODE = @SUB_SALE_ORDER_CODE");
            // This branch is loan poundage, RECEIVE_CODE '3'. It needs a contract code and a
            // LOAN_POUNDAGE above zero, so an order without a loan fee gets no line here.
            // SHOULD_AMOUNT 2000 with 1500 received gives DUE_AMOUNT 500.
            sp.Sql(@"UNION ALL
                        SELECT A.SALE_ORDER_ID /*销售单ID*/,
                               A.SALE_ORDER_CODE /*销售单编号*/,
                               A.SALE_TYPE_ID /*销售类型ID*/,
                               A.BUY_CUST_ID /*购车客户ID*/,
                               A.CA_EMP_ID /*销售顾问ID*/,
                               B.SUB_SALE_ORDER_CODE /*销售子订单号*/,
                              '3' AS RECEIVE_CODE,
                               '按揭手续费' AS RECEIVE_ITEM,
                               NVL(B.LOAN_POUNDAGE,0) SHOULD_AMOUNT /*按揭款*/,
                              NVL( B.RECEIVED_LOAN_POUNDAGE,0) AS RECEIVE_AMOUNT, /*已收按揭手续费*/
                               NVL(B.LOAN_POUNDAGE,0)-NVL(B.RECEIVED_LOAN_POUNDAGE,0) AS DUE_AMOUNT,/*欠款金额*/
                               B.UPDATE_CONTROL_ID /*并发控制字段*/
                          FROM T_VE_BU_SALE_ORDER A
                         INNER JOIN T_VE_BU_SALE_ORDER_D B ON A.SALE_ORDER_ID = B.SALE_ORDER_ID
                         WHERE 1 = 1
                           AND A.IS_ENABLE = '1'
                           AND B.IS_ENABLE = '1'
                           AND B.SALE_ORDER_STATE IN ('01', '02')
                           AND NVL(B.ABNORMAL_TYPE, '0') = '0'
                           AND SALE_CONTRACT_CODE IS NOT NULL
                           AND NVL(B.LOAN_POUNDAGE, 0) > 0
                        ");

            // This is the same sub-order filter, bound to the loan-poundage branch.
            sp.Sql("SUB_SALE_ORDER_CODE", @"   AND B.SUB_SALE_ORDER_CODE = @SUB_SALE_ORDER_CODE");
            // This branch is the contract price, RECEIVE_CODE '1'. It needs only a contract code,
            // so a contracted sub-order gets this line even when its price is null or zero; NVL
            // then shows 0 due.
            sp.Sql(@"UNION ALL
                        SELECT A.SALE_ORDER_ID /*销售单ID*/,
                               A.SALE_ORDER_CODE /*销售单编号*/,
                               A.SALE_TYPE_ID /*销售类型ID*/,
                               A.BUY_CUST_ID /*购车客户ID*/,
                               A.CA_EMP_ID /*销售顾问ID*/,
                               B.SUB_SALE_ORDER_CODE /*销售子订单号*/,
                               '1' AS RECEIVE_CODE,
                               '销售合同款' AS RECEIVE_ITEM,
                               NVL(B.CONTRACT_PRICE,0) AS SHOULD_AMOUNT, /*应收合同款*/
                               NVL(B.RECE_CONTRACT_PRICE,0) AS RECEIVE_AMOUNT, /*已收合同款*/
                               NVL(B.CONTRACT_PRICE,0)-NVL(B.RECE_CONTRACT_PRICE,0) AS DUE_AMOUNT,/*欠款金额*/
                               B.UPDATE_CONTROL_ID /*并发控制字段*/
                          FROM T_VE_BU_SALE_ORDER A
                         INNER JOIN T_VE_BU_SALE_ORDER_D B ON A.SALE_ORDER_ID = B.SALE_ORDER_ID
                         WHERE 1 = 1
                           AND A.IS_ENABLE = '1'
                           AND B.IS_ENABLE = '1'
                           AND B.SALE_ORDER_STATE IN ('01', '02')
                           AND NVL(B.ABNORMAL_TYPE, '0') = '0'
                           AND SALE_CONTRACT_CODE IS NOT NULL
                        ");
            // This filter belongs to the contract branch and ends the whole statement. The
            // statement has no ORDER BY, so the database decides the order of the lines.
            sp.Sql("SUB_SALE_ORDER_CODE", @"   AND B.SUB_SALE_ORDER_CODE = @SUB_SALE_ORDER_CODE");

            // Each receivable line is one row, with the same head columns repeated.
            // UPDATE_CONTROL_ID is the sub-order's current value, which UpdateSaleOrderByGathering
            // later has to match.
            return sp.Query(dicParam);
        }

        /// <summary>
        /// [CYVATRA/整车管理/车辆/财务/专营店销售收款单/新增专营店销售收款单主表](20130311成都)
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string AddGatheringOrderHead(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            //z1，非空检查
            StringBuilder errorBuilder = new StringBuilder();
            // Inserts a receipt head whose receipt date is the database time and whose settle and
            // cancel-settle states start at '0'. Every required key is tested before anything is
            // thrown, so one DataAccessException lists all missing fields at once, each message
            // ending in ';'. The caller supplies GATHERING_ORDER_CODE, because no code is
            // generated here, unlike in AddGatheringOrder.
            if (!dicParam.ContainsKey("GATHERING_ORDER_ID") || string.IsNullOrEmpty(dicParam["GATHERING_ORDER_ID"]))
            {
                errorBuilder.Append("收款流水号[GATHERING_ORDER_ID]不能为空;");
            }
            if (!dicParam.ContainsKey("GATHERING_OBJECT") || string.IsNullOrEmpty(dicParam["GATHERING_OBJECT"]))
            {
                errorBuilder.Append("收款对象[GATHERING_OBJECT]不能为空;");
            }
            if (!dicParam.ContainsKey("DLR_CUST_NO") || string.IsNullOrEmpty(dicParam["DLR_CUST_NO"]))
            {
                errorBuilder.Append("专营店客户编码[DLR_CUST_NO]不能为空;");
            }
            if (!dicParam.ContainsKey("CUST_NAME") || string.IsNullOrEmpty(dicParam["CUST_NAME"]))
            {
                errorBuilder.Append("客户名称[CUST_NAME]不能为空;");
            }
            if (!dicParam.ContainsKey("GATHERING_ITEM_CODE") || string.IsNullOrEmpty(dicParam["GATHERING_ITEM_CODE"]))
            {
                errorBuilder.Append("收款项目编码[GATHERING_ITEM_CODE]不能为空;");
            }
            if (!dicParam.ContainsKey("ORDER_TYPE") || string.IsNullOrEmpty(dicParam["ORDER_TYPE"]))
            {
                errorBuilder.Append("单据类型[ORDER_TYPE]不能为空;");
            }
            if (!dicParam.ContainsKey("GATHERING_AMOUNT") || string.IsNullOrEmpty(dicParam["GATHERING_AMOUNT"]))
            {
                errorBuilder.Append("应收总金额[GATHERING_AMOUNT]不能为空;");
            }
            if (!dicParam.ContainsKey("LINK_BILL_CODE") || string.IsNullOrEmpty(dicParam["LINK_BILL_CODE"]))
            {
                errorBuilder.Append("关联单据编号[LINK_BILL_CODE]不能为空;");
            }
            if (!dicParam.ContainsKey("GATHERING_EMP_NAME") || string.IsNullOrEmpty(dicParam["GATHERING_EMP_NAME"]))
            {
                errorBuilder.Append("收款人员[GATHERING_EMP_NAME]不能为空;");
            }
            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                errorBuilder.Append("专营店ID[DLR_ID]不能为空;");
            }
            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                errorBuilder.Append("品牌编码[CAR_BRAND_CODE]不能为空;");
            }
            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                errorBuilder.Append("创建人[USER_ID]不能为空;");
            }
            if (errorBuilder.Length > 0)
            {
                throw new DataAccessException(errorBuilder.ToString());
            }
            //    1，新增收款单
            IDictionary<string, string> parm = new Dictionary<string, string>();
            parm = ObjectExtentions.DicConstruct(dicParam);
            // Optional keys such as VIN, PAYER, FACT_RECEIVED_AMOUNT and the point and card
            // amounts appear in the name list and are bound from dicParam. The amounts go through
            // TO_NUMBER, so their strings must be in a form Oracle can read as numbers. USER_ID is
            // written as both creator and modifier.
            int result = SqlQueryParser.Update(@"
						INSERT INTO T_FI_BU_GATHERING_ORDER (
							 GATHERING_ORDER_ID /*收款流水号*/,
							 GATHERING_ORDER_CODE /*收款单号*/,
							 GATHERING_OBJECT /*收款对象*/,
							 DLR_CUST_NO /*专营店客户编码*/,
							 CUST_NAME /*客户名称*/,
							 VIN /*VIN码*/,
							 GATHERING_ITEM_CODE /*收款项目编码*/,
							 ORDER_TYPE /*单据类型*/,
							 GATHERING_AMOUNT /*应收总金额*/,
							 LINK_BILL_CODE /*关联单据编号*/,
							 FACT_RECEIVED_AMOUNT /*实收总金额*/,
							 GATHERING_EMP_NAME /*收款人员*/,
							 GATERING_DATE /*收款日期*/,
							 PAYER /*退/付款人*/,
                             BALANCE_STATE,/*结算状态*/
                             CANCEL_BALANCE_STATE,/*结算状态*/
							 CUST_CARD_NO /*会员卡号*/,
							 PV_POINT /*厂家积分抵扣额*/,
							 DLR_POINT /*专营店积分抵扣额*/,
							 CARD_AMOUNT /*卡金额支付额*/,
							 DLR_ID /*专营店ID*/,
							 CAR_BRAND_CODE /*品牌编码*/,
							 CREATOR /*创建人*/,
							 MODIFIER /*最后更新人员*/
						)
						 VALUES(
							 @GATHERING_ORDER_ID,
							 @GATHERING_ORDER_CODE,
							 @GATHERING_OBJECT,
							 @DLR_CUST_NO,
							 @CUST_NAME,
							 @VIN,
							 @GATHERING_ITEM_CODE,
							 @ORDER_TYPE,
							 TO_NUMBER(@GATHERING_AMOUNT),
							 @LINK_BILL_CODE,
							 TO_NUMBER(@FACT_RECEIVED_AMOUNT),
							 @GATHERING_EMP_NAME,
							 SYSDATE,
							 @PAYER,
                             '0',
                             '0',
							 @CUST_CARD_NO,
							 TO_NUMBER(@PV_POINT),
							 TO_NUMBER(@DLR_POINT),
							 TO_NUMBER(@CARD_AMOUNT),
							 @DLR_ID,
							 @CAR_BRAND_CODE,
							 @USER_ID,
							 @USER_ID
						)
						", dicParam, tran,
                new string[] { 
                    "GATHERING_ORDER_ID", "GATHERING_ORDER_CODE", "GATHERING_OBJECT", "DLR_CUST_NO", "CUST_NAME", "VIN", "GATHERING_ITEM_CODE", "ORDER_TYPE", "GATHERING_AMOUNT", 
                    "LINK_BILL_CODE", "FACT_RECEIVED_AMOUNT", "GATHERING_EMP_NAME", "PAYER",  "CUST_CARD_NO", 
                    "PV_POINT", "DLR_POINT", "CARD_AMOUNT", "DLR_ID", "CAR_BRAND_CODE", "USER_ID", "USER_ID"
                }
            );
            // An INSERT that succeeds affects one row. Zero is reported as ConcurrencyException,
            // the same type the failed updates in this class raise.
            if (result == 0)
            {
                throw new ConcurrencyException("[CYVATRA/整车管理/车辆/财务/专营店销售收款单/新增专营店销售收款单]影响行数为0.");
            }
            // GATHERING_ORDER_CODE is read back from dicParam but is not in the checked list
            // above, so the caller must put it there; without the key, the indexer throws
            // KeyNotFoundException.
            return dicParam["GATHERING_ORDER_CODE"];
        }

        //    [CYVATRA/整车管理/车辆/财务/专营店销售收款单/新增专营店销售收款单明细](20130311成都)
        public string SaveGatheringOrderD(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Adds one payment line under an existing receipt head. The new GUID and the three
            // state flags are written into the caller's dictionary before validation, so they stay
            // there even when validation throws. The caller can read GATHERING_ORDER_D_ID back
            // from the dictionary as well as from the return value.
            string gatheringOrderDId = StringHelper.GetGUID();
            dicParam["GATHERING_ORDER_D_ID"] = gatheringOrderDId;
            dicParam["CHECK_STATE"] = "0";
            dicParam["VOUCHER_STATE"] = "0";
            dicParam["VOUCHER_CHECK_STATE"] = "0";
            //z1，非空检查
            StringBuilder errorBuilder = new StringBuilder();
            if (!dicParam.ContainsKey("GATHERING_ORDER_ID") || string.IsNullOrEmpty(dicParam["GATHERING_ORDER_ID"]))
            {
                errorBuilder.Append("收款流水号[GATHERING_ORDER_ID]不能为空;");
            }
            if (!dicParam.ContainsKey("PAY_TYPE") || string.IsNullOrEmpty(dicParam["PAY_TYPE"]))
            {
                errorBuilder.Append("付款方式[PAY_TYPE]不能为空;");
            }
            if (!dicParam.ContainsKey("FACT_RECEIVED_AMOUNT") || string.IsNullOrEmpty(dicParam["FACT_RECEIVED_AMOUNT"]))
            {
                errorBuilder.Append("实收金额[FACT_RECEIVED_AMOUNT]不能为空;");
            }
            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                errorBuilder.Append("专营店ID[DLR_ID]不能为空;");
            }
            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                errorBuilder.Append("品牌编码[CAR_BRAND_CODE]不能为空;");
            }
            if (errorBuilder.Length > 0)
            {
                throw new DataAccessException(errorBuilder.ToString());
            }
            // This test runs after the presence checks, so the value it converts is already known
            // to be non-empty. Only an amount that converts to zero is refused; a negative amount
            // such as -500 passes.
            if (NumberHelper.ToDecimal(dicParam["FACT_RECEIVED_AMOUNT"]) == 0)
            {
                errorBuilder.Append("实收金额[FACT_RECEIVED_AMOUNT]不能为0;");
            }
            if (errorBuilder.Length > 0)
            {
                throw new DataAccessException(errorBuilder.ToString());
            }
            //    1，新增收款单明细
            IDictionary<string, string> parm = new Dictionary<string, string>();
            parm = ObjectExtentions.DicConstruct(dicParam);
            // DIFF_AMOUNT is fixed at 0, and CHECK_STATE, VOUCHER_STATE and VOUCHER_CHECK_STATE at
            // '0', in the SQL itself. The flags set in the dictionary above are therefore not what
            // this statement reads. USER_ID fills both creator and modifier.
            int result = SqlQueryParser.Update(@"INSERT INTO T_FI_BU_GATHERING_ORDER_D (
                             GATHERING_ORDER_D_ID /*收款明细ID*/,
                             GATHERING_ORDER_ID /*收款流水号*/,
                             PAY_TYPE /*付款方式*/,
                             FACT_RECEIVED_AMOUNT /*实收金额*/,
                             DIFF_AMOUNT,/*差额*/
                             CHECK_STATE,/*核对标记*/
                             BANK_ID /*银行ID*/,
                             BANK_NAME /*银行名称*/,
                             BANK_ACCOUNT /*银行账号*/, 
                             VOUCHER_STATE,/*转凭证状态*/
                             VOUCHER_CHECK_STATE,/*转凭证核对状态_值列表*/
                             DLR_ID /*专营店ID*/,
                             CAR_BRAND_CODE /*品牌编码*/,
                             CREATOR /*创建人*/,
                             MODIFIER /*最后更新人员*/
                          )
                           VALUES(
                             @GATHERING_ORDER_D_ID,
                             @GATHERING_ORDER_ID,
                             @PAY_TYPE,
                             TO_NUMBER(@FACT_RECEIVED_AMOUNT),
                             0,
                             '0',
                             @BANK_ID,
                             @BANK_NAME,
                             @BANK_ACCOUNT,
                             '0',
                             '0',
                             @DLR_ID,
                             @CAR_BRAND_CODE,
                             @USER_ID,
                             @USER_ID
                          )"
                ,
                dicParam, tran,
                new string[]{
                    "GATHERING_ORDER_D_ID","GATHERING_ORDER_ID","PAY_TYPE","FACT_RECEIVED_AMOUNT","BANK_ID","BANK_NAME","BANK_ACCOUNT",
                    "DLR_ID","CAR_BRAND_CODE","USER_ID"
                }
            );
            if (result == 0)
            {
                throw new ConcurrencyException("[CYVATRA/整车管理/车辆/财务/专营店销售收款单/新增专营店销售收款单明细]影响行数为0.");
            }
            // Returns the GUID generated at the top, which the later detail updates take as
            // GATHERING_ORDER_D_ID.
            return gatheringOrderDId;
        }

        /// <summary>
        /// (20130312成都)
        /// </summary> 
        /// [CYVATRA/整车管理/车辆/财务/专营店销售收款单/查询专营店销售收款单收款项目](20130312成都)
        /// <param name="dicParam">查询参数</param>
        /// <returns></returns>
        public DataTable QueryReceiveItemInfo(IDictionary<string, string> dicParam)
        {
            // Lists received payments as head-plus-line rows. The inner join gives one row per
            // payment line, so a head paid partly by cash and partly by card comes back as two
            // rows, with the head amounts repeated. Heads are limited to enabled ones; the line
            // table's own IS_ENABLE is not tested.
            SqlQueryParser sp = new SqlQueryParser();
            sp.Sql(@"SELECT A.GATHERING_ITEM_CODE /*收款项目编码*/,
                               A.GATHERING_AMOUNT /*应收总金额*/,
                               A.FACT_RECEIVED_AMOUNT /*实收总金额*/,
                               A.GATHERING_EMP_NAME /*收款人员*/,
                               A.GATERING_DATE /*收款日期*/,
                               A.PAYER /*退/付款人*/,
                               B.PAY_TYPE /*付款方式*/,
                               B.FACT_RECEIVED_AMOUNT /*实收金额*/
                          FROM T_FI_BU_GATHERING_ORDER A
                         INNER JOIN T_FI_BU_GATHERING_ORDER_D B ON A.GATHERING_ORDER_ID = B.GATHERING_ORDER_ID
                         WHERE 1 = 1
                           AND A.IS_ENABLE=1
                        ");

            // The three optional filters narrow by item code, by linked bill and by dealer. The
            // linked bill is a sub-order code, as UpdateSaleOrderByGathering uses it.
            sp.Sql("GATHERING_ITEM_CODE", @"   AND A.GATHERING_ITEM_CODE = @GATHERING_ITEM_CODE /*收款项目编码*/");
            sp.Sql("LINK_BILL_CODE", @"   AND A.LINK_BILL_CODE = @LINK_BILL_CODE /*关联单据编号*/");
            sp.Sql("DLR_ID", @"   AND A.DLR_ID = @DLR_ID /*专营店ID*/");
            return sp.Query(dicParam);

        }

        /// <summary>
        /// Writes the received totals back onto a sale sub-order after its receipts change. Here
        /// LINK_BILL_CODE is the sub-order code, and the four keys checked above are the only ones
        /// bound. Run this after the receipt head is inserted through the same transaction, so the
        /// sums count the new head.
        /// </summary>
        public int UpdateSaleOrderByGathering(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            DictionaryCheck.CheckStringNoEmpty(dicParam, "LINK_BILL_CODE", "销售订单号");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "DLR_ID", "专营店ID");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "USER_ID", "员工ID");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "UPDATE_CONTROL_ID", "并发控制ID");

            // Each received column is recomputed from scratch by summing FACT_RECEIVED_AMOUNT over
            // the enabled heads with one item code: '0' into RECEIVED_DESPOIST, '3' into
            // RECEIVED_LOAN_POUNDAGE, '1' into RECE_CONTRACT_PRICE. Two deposit heads of 3000 and
            // 2000 give 5000, however often this runs. With no matching head, SUM yields NULL, not
            // 0. FIRST_GATHERING_DATE is set on the first call and kept afterwards. The control ID
            // is replaced, so the caller's old value stops matching.
            string sql = @"UPDATE T_VE_BU_SALE_ORDER_D
              SET RECEIVED_DESPOIST =(SELECT SUM(NVL(FACT_RECEIVED_AMOUNT,0)) AS PRICE FROM T_FI_BU_GATHERING_ORDER A WHERE A.LINK_BILL_CODE=@LINK_BILL_CODE AND A.DLR_ID=@DLR_ID AND A.IS_ENABLE=1 AND A.GATHERING_ITEM_CODE='0'),
              RECEIVED_LOAN_POUNDAGE =(SELECT SUM(NVL(FACT_RECEIVED_AMOUNT,0)) AS PRICE FROM T_FI_BU_GATHERING_ORDER A WHERE A.LINK_BILL_CODE=@LINK_BILL_CODE AND A.DLR_ID=@DLR_ID AND A.IS_ENABLE=1 AND A.GATHERING_ITEM_CODE='3'),
              RECE_CONTRACT_PRICE =(SELECT SUM(NVL(FACT_RECEIVED_AMOUNT,0)) AS PRICE FROM T_FI_BU_GATHERING_ORDER A WHERE A.LINK_BILL_CODE=@LINK_BILL_CODE AND A.DLR_ID=@DLR_ID AND A.IS_ENABLE=1 AND A.GATHERING_ITEM_CODE='1'),
              FIRST_GATHERING_DATE=(CASE WHEN FIRST_GATHERING_DATE IS NULL THEN SYSDATE ELSE FIRST_GATHERING_DATE END),
              MODIFIER=@USER_ID,
              LAST_UPDATED_DATE=SYSDATE,
              UPDATE_CONTROL_ID=SYS_GUID()
              WHERE SUB_SALE_ORDER_CODE=@LINK_BILL_CODE  AND IS_ENABLE=1 AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID";
            // Rows are matched by sub-order code and the caller's control ID. Zero rows means the
            // sub-order changed or was disabled since it was read, which is reported as
            // ConcurrencyException.
            int result = SqlQueryParser.Update(sql, dicParam, tran, new string[] { "LINK_BILL_CODE", "DLR_ID", "USER_ID", "UPDATE_CONTROL_ID" });
            if (result <= 0)
            {
                throw new ConcurrencyException();
            }
            return result;
        }
        /*----------------------------------------------*/

        /// <summary>
        /// 查询收款单退款项目
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryRefundItem(IDictionary<string, string> dicParam)
        {
            // Lists the enabled items that can be refunded, codes '0', '1' and '5'. An optional
            // NET_CODE_FIRST narrows them by NET_CODE.
            SqlQueryParser sp = new SqlQueryParser();

            sp.Sql(@"SELECT A1.GATHERING_ITEM_CODE RETUN_ITEM,
                          A1.GATHERING_ITEM_NAME RETUN_ITEM_NAME
                          FROM T_FI_DB_GATHERING_ITEM A1
                          WHERE A1.GATHERING_ITEM_CODE IN ('0', '1', '5')
                          AND A1.IS_ENABLE = '1'
                        ");
            sp.Sql("NET_CODE_FIRST", @"  AND A1.NET_CODE = @NET_CODE_FIRST");

            return sp.Query(dicParam);

        }
        /*----------------------------------------------*/
        /// <summary>
        /// (20130313成都_已迁移)
        /// [CYVATRA/整车管理/车辆/财务/专营店销售收款单/查询专营店销售退车退款](整合版)
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> OLD_QuerySaleRefund(IDictionary<string, string> dicParam)
        {
            // Pages through customer repayment records, with the refund item name, dealer short
            // name, consultant and customer. Inner joins require the sub-order and its head to be
            // enabled and the item code to exist in the item table; dealer, employee and customer
            // may be missing.
            SqlQueryParser sp = new SqlQueryParser();
            // CAR_SALE_ID is a scalar subquery, so it is null when no car-sale row matches the
            // sub-order. Oracle raises an error if a sub-order has more than one.
            sp.Sql(@" SELECT  
                                RE.SALE_RETURN_ID   /*客户还款单ID*/,
                                RE.DLR_ID   /*专营店ID*/,
                                RE.SUB_SALE_ORDER_ID   /*销售子订单ID*/,
                                RE.SALE_ORDER_RETRUN_ID   /*销售退订ID*/,
                                RE.RETURN_ITEM   /*退款项目*/,
                                RE.REPAYMENT_DATE   /*还款日期*/,
                                RE.VIN   /*VIN码*/,
                                RE.REPAYMENT_AMOUNT   /*已退金额*/,
                                RE.DLR_POINT_AMOUNT   /*已退DLR积分金额*/,
                                RE.FAC_POINT_AMOUNT   /*已退主机厂积分金额*/,
                                RE.CARD_AMOUNT   /*已退卡金额*/,
                                RE.PRIORITY   /*优先度*/,
                                RE.CAR_BRAND_CODE   /*品牌编码*/,
                                RE.CREATOR   /*创建人*/,
                                RE.CREATED_DATE   /*创建时间*/,
                                RE.MODIFIER   /*最后更新人员*/,
                                RE.LAST_UPDATED_DATE   /*最后更新时间*/,
                                RE.IS_ENABLE   /*是否可用*/,
                                RE.SDP_USER_ID   /*SDP用户ID*/,
                                RE.SDP_ORG_ID   /*SDP组织ID*/,
                                RE.UPDATE_CONTROL_ID   /*并发控制字段*/,
                                B.GATHERING_ITEM_NAME /*退款项目名称*/,
                                 
                                DLR.DLR_SHORT_NAME /*网点名称*/,
                                EMP.EMP_NAME /*销售顾问名称*/,
                               (SELECT S1.CAR_SALE_ID FROM T_VE_FI_II_CAR_SALE S1 WHERE RE.SUB_SALE_ORDER_ID = S1.SUB_SALE_ORDER_CODE) CAR_SALE_ID/*收款通知单ID*/,
                               CUS.CUST_NAME/*客户名称*/
                               
                           FROM  T_VE_FI_SALE_RETURN RE 
                          INNER JOIN T_VE_BU_SALE_ORDER_D T ON RE.SUB_SALE_ORDER_ID=T.SUB_SALE_ORDER_CODE AND T.IS_ENABLE='1'
                          INNER JOIN T_VE_BU_SALE_ORDER TT ON TT.SALE_ORDER_ID=T.SALE_ORDER_ID AND TT.IS_ENABLE=1
                          INNER JOIN T_FI_DB_GATHERING_ITEM B ON RE.RETURN_ITEM = B.GATHERING_ITEM_CODE
                          LEFT JOIN T_MDM_ORG_DLR DLR ON RE.DLR_ID = DLR.DLR_ID
                          LEFT JOIN T_MDM_ORG_EMPLOYEE EMP ON EMP.EMP_ID=TT.CA_EMP_ID
                          LEFT JOIN T_MDM_DLR_CUST_INFO CUS ON TT.BUY_CUST_ID=CUS.DLR_CUST_NO AND CUS.IS_ENABLE=1
                          WHERE RE.IS_ENABLE = '1'
                        ");
            sp.Sql("RETURN_ITEM", @"    AND RE.RETURN_ITEM = @RETURN_ITEM");
            sp.Like("CUST_NAME", @"    AND CUS.CUST_NAME LIKE @CUST_NAME");
            sp.Like("CA_EMP_NAME", @"    AND EMP.EMP_NAME LIKE @CA_EMP_NAME");
            sp.Like("SUB_SALE_ORDER_CODE", @"    AND RE.SUB_SALE_ORDER_ID LIKE @SUB_SALE_ORDER_CODE");
            // The START_TIME fragment also reads @END_TIME, so a caller that passes START_TIME has
            // to pass END_TIME too. The upper bound adds one day to END_TIME so that the whole end
            // day is included.
            sp.Sql("START_TIME", @"    AND RE.CREATED_DATE BETWEEN TO_DATE(@START_TIME, 'YYYY-MM-DD') AND  TO_DATE(@END_TIME, 'YYYY-MM-DD') + 1 "); 

            return sp.QueryPage(dicParam);
        }

        /// <summary>
        /// (20130517重构)
        /// 查询销售退订退款
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QuerySaleRefund(IDictionary<string, string> dicParam)
        {
            // Pages through return orders that are ready for refund, with how much has been
            // returned and what is still due. Customer and employee are inner-joined, so a return
            // order whose buyer or consultant has no row in those tables is left out.
            SqlQueryParser sp = new SqlQueryParser();
            // A return order qualifies in state '5'; in state '3' when the car-store table has a
            // row for its VIN with MOVE_STATE 'PM910'; or in state '3' when the sub-order has no
            // VIN. AND binds tighter than OR, so the last alternative reads as one pair. DUE is
            // SALE_ORDER_FEE minus RETURNED_TOTAL: a fee of 8000 with 3000 returned gives 5000 and
            // GATHERING_STATE '0', and once 8000 is returned the state becomes '1'.
            sp.Sql(@"SELECT RO.SALE_ORDER_RETRUN_ID, /*销退申请单ID 销售申请单ID*/
       RO.SALE_ORDER_RETURN_CODE, /*销退申请单号*/
       RO.SALE_ORDER_TYPE, /*退订类型  值列表:VE0031*/
       RO.SALE_ORDER_REASON, /*销退原因*/
       RO.SALE_ORDER_NOTE, /*销退说明*/
       RO.SALE_ORDER_FEE, /*销退金额*/
       RO.RETURN_BUY_AMOUNT, /*退订购车费*/
       RO.RETURN_STATE, /*退订状态  值列表：VE0033*/
       RO.AUDIT_EMP_NO, /*审核人员*/
       RO.AUDIT_DATE, /*审核时间*/
       RO.AUDIT_DESC, /*审核说明*/
       RO.ORDER_DLR_ID, /*下单专营店*/
       RO.DELIVERY_DLR_ID, /*交车专营店*/
       RO.RETURN_DELIVERY_AMOUNT, /*代交车店销退金额*/
       RO.DLR_POINT_AMOUNT, /*DLR积分金额*/
       RO.FACTORY_POINT_AMOUNT, /*主机厂积分金额*/
       RO.CONSUME_CARD_AMOUNT, /*会员卡消费金额*/
       RO.DISPOSAL_AMOUNT, /*罚金*/
       RO.BUY_CUST_ID, /*客户ID*/
       RO.SALE_EMP_ID, /*销售顾问ID*/
       RO.APPLY_DATE, /*申请时间*/
       RO.VIN, /*VIN码*/
       RO.CAR_CONFIG_ID, /*车型配置ID*/
       RO.CAR_COLOR_ID, /*车身颜色ID*/
       RO.CAR_INCOLOR_ID, /*内饰颜色ID*/
       RO.CAR_BRAND_CODE, /*车辆品牌编码  品牌编码*/
       OD.SUB_SALE_ORDER_CODE,
       OD.SALE_CONTRACT_CODE,
       O.SALE_ORDER_CODE,
       OD.UPDATE_CONTROL_ID SALE_UPDATE_CONTROL_ID,
       OD.SALE_ORDER_D_ID,
       RO.UPDATE_CONTROL_ID RO_UPDATE_CONTROL_ID,
       CUST.CUST_NAME,
       EMP.EMP_NAME,
       NVL(RO.RETURNED_TOTAL, 0) RETURNED_TOTAL， /*已退金额*/ RO.SALE_ORDER_FEE - NVL(RO.RETURNED_TOTAL, 0) DUE,
       CASE
         WHEN RO.SALE_ORDER_FEE = NVL(RO.RETURNED_TOTAL, 0) THEN
          '1'
         ELSE
          '0'
       END GATHERING_STATE
  FROM T_VE_BU_SALE_RETURN_ORDER RO
  JOIN T_VE_BU_SALE_ORDER_D OD ON RO.SALE_ORDER_D_ID = OD.SALE_ORDER_D_ID
  JOIN T_VE_BU_SALE_ORDER O ON O.SALE_ORDER_ID = OD.SALE_ORDER_ID
  JOIN T_MDM_DLR_CUST_INFO CUST ON CUST.DLR_CUST_NO = RO.BUY_CUST_ID
  JOIN T_MDM_ORG_EMPLOYEE EMP ON EMP.EMP_ID = RO.SALE_EMP_ID
 WHERE  (RO.RETURN_STATE = '5' OR
       (RO.RETURN_STATE = '3' AND EXISTS
        (SELECT 1
            FROM T_MDM_DLR_CAR_STORE S
           WHERE S.VIN = RO.VIN
             AND S.MOVE_STATE='PM910')) OR
       RO.RETURN_STATE = '3' AND OD.VIN IS NULL)
   AND OD.IS_ENABLE = '1'
   AND O.IS_ENABLE = '1'
   AND RO.IS_ENABLE = '1'
");
            // The dealer filter is on the sale head O, not on the return order's ORDER_DLR_ID or
            // DELIVERY_DLR_ID.
            sp.Sql("DLR_ID", @" AND O.DLR_ID=@DLR_ID");
            sp.Like("CUST_NAME", @"   AND CUST.CUST_NAME LIKE @CUST_NAME");
            sp.Sql("SALE_ORDER_CODE", @"   AND O.SALE_ORDER_CODE = @SALE_ORDER_CODE");
            sp.Sql("CA_EMP_ID", @"   AND O.CA_EMP_ID = @CA_EMP_ID");
            sp.Sql("SALE_ORDER_DATE", @"   AND O.SALE_ORDER_DATE=@SALE_ORDER_DATE");
            // The apply-date range takes one of three forms, depending on which bounds are given:
            // both, start only, or end only. The end bound is written as less than end + 1, so
            // returns applied at any time on the end day are included.
            if (dicParam.ContainsKey("SALE_ORDER_DATE_BEG"))
            {
                if (dicParam.ContainsKey("SALE_ORDER_DATE_END"))
                {
                    sp.Sql("SALE_ORDER_DATE_BEG", @" AND (RO.APPLY_DATE>=TO_DATE(@SALE_ORDER_DATE_BEG,'YYYY/MM/DD') AND RO.APPLY_DATE<TO_DATE(@SALE_ORDER_DATE_END,'YYYY/MM/DD')+1)");
                }
                else
                {
                    sp.Sql("SALE_ORDER_DATE_BEG", @" AND RO.APPLY_DATE>=TO_DATE(@SALE_ORDER_DATE_BEG,'YYYY/MM/DD')");
                }
            }
            else
            {
                if (dicParam.ContainsKey("SALE_ORDER_DATE_END"))
                {
                    sp.Sql("SALE_ORDER_DATE_END", @" AND RO.APPLY_DATE<TO_DATE(@SALE_ORDER_DATE_END,'YYYY/MM/DD')+1");
                }
            }
            // DECODE gives '1' when the fee equals the NVL'd returned total and '0' otherwise, the
            // same split as the GATHERING_STATE column. Filtering on '1' therefore lists fully
            // refunded orders.
            if (dicParam.ContainsKey("GATHERING_STATE"))
            {
                sp.Sql("GATHERING_STATE", @" AND DECODE(RO.SALE_ORDER_FEE, NVL(RO.RETURNED_TOTAL,0),'1','0')=@GATHERING_STATE");
            }
            // ORDER BY is appended last, after every optional filter, so any new filter has to be
            // added above this line.
            sp.Sql(" ORDER BY OD.CREATED_DATE DESC");
            return sp.QueryPage(dicParam);
        }

        /// <summary>
        /// [ERP/整车管理/车辆/财务/专营店销售收款单/新增整车预收通知单退车退款](20130312)
        /// 新增客户还款单信息
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param> 
        /// <returns></returns>
        public int AddSaleRefund(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Writes the head of a refund into the same receipt table as payments, with
            // GATHERING_OBJECT '0' and ORDER_TYPE '1' fixed in the SQL. BALANCE_STATE starts at
            // '0' while BALANCE_MAN and BALANCE_DATE are filled from USER_NAME and SYSDATE. No
            // keys are checked before the insert. The head is enabled, so when its item code is
            // '0', '1' or '3' and LINK_BILL_CODE and DLR_ID match, UpdateSaleOrderByGathering
            // includes its FACT_RECEIVED_AMOUNT in the sum.
            int result = SqlQueryParser.Update(@"INSERT INTO T_FI_BU_GATHERING_ORDER
                (GATHERING_ORDER_ID, /*收款流水号*/
                 GATHERING_ORDER_CODE, /*收款单号*/
                 GATHERING_OBJECT, /*收款对象*/
                 DLR_CUST_NO, /*专营店客户编码*/
                 CUST_NAME, /*客户名称*/
                 VIN, /*VIN码*/
                 GATHERING_ITEM_CODE, /*收款项目编码*/
                 ORDER_TYPE, /*单据类型*/
                 GATHERING_AMOUNT, /*应收总金额*/
                 LINK_BILL_CODE, /*关联单据编号*/
                 FACT_RECEIVED_AMOUNT, /*实收总金额*/
                 GATHERING_EMP_NAME, /*收款人员*/
                 GATERING_DATE, /*收款日期*/
                 PAYER, /*退/付款人*/
                 BALANCE_STATE, /*结算标志*/
                 BALANCE_MAN, /*结算人员*/
                 BALANCE_DATE, /*结算日期*/
                 CANCEL_BALANCE_STATE, /*反结算标记*/
                 REMARK, /*备注*/
                 DLR_ID, /*专营店ID*/
                 CAR_BRAND_CODE, /*品牌编码*/
                 CREATOR, /*创建人*/
                 MODIFIER, /*最后更新人员*/
                 IS_ENABLE, /*是否可用*/
                 UPDATE_CONTROL_ID /*并发控制字段*/)
              VALUES
                (@GATHERING_ORDER_ID, /*收款流水号*/
                 @GATHERING_ORDER_CODE, /*收款单号*/
                 '0', /*收款对象*/
                 @DLR_CUST_NO, /*专营店客户编码*/
                 @CUST_NAME, /*客户名称*/
                 @VIN, /*VIN码*/
                 @GATHERING_ITEM_CODE, /*收款项目编码*/
                 '1', /*单据类型*/
                 @GATHERING_AMOUNT, /*应收总金额*/
                 @LINK_BILL_CODE, /*关联单据编号*/
                 @FACT_RECEIVED_AMOUNT, /*实收总金额*/
                 @USER_NAME, /*收款人员*/
                 SYSDATE, /*收款日期*/
                 @PAYER, /*退/付款人*/
                 '0', /*结算标志*/
                 @USER_NAME, /*结算人员*/
                 SYSDATE, /*结算日期*/
                 '0', /*反结算标记*/
                 @REMARK, /*备注*/
                 @DLR_ID, /*专营店ID*/
                 @CAR_BRAND_CODE, /*品牌编码*/
                 @USER_NAME, /*创建人*/
                 @USER_NAME, /*最后更新人员*/
                 '1', /*是否可用*/
                 SYS_GUID() /*并发控制字段*/)",
                    dicParam, tran,
                new string[] { "GATHERING_ORDER_ID", "GATHERING_ORDER_CODE", "DLR_CUST_NO", "CUST_NAME", "VIN", 
                "GATHERING_ITEM_CODE",
                 "GATHERING_AMOUNT", "LINK_BILL_CODE", "FACT_RECEIVED_AMOUNT", "USER_NAME", "PAYER", "REMARK", "DLR_ID", "CAR_BRAND_CODE" });
            if (result <= 0)
            {
                throw new ConcurrencyException();
            }
            return result;
        }

        /// <summary>
        /// (20130707成都)
        /// 新增客户还款单明细信息
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int SaveSaleRefundDetail(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Adds a payment line for a refund head. Unlike SaveGatheringOrderD, the detail ID
            // comes from the caller and no GUID is generated. The line is written enabled, with a
            // fresh control ID and both voucher states at '0'. CHECK_STATE and DIFF_AMOUNT are not
            // written by this statement.
            int result = SqlQueryParser.Update(@"INSERT INTO T_FI_BU_GATHERING_ORDER_D
                (GATHERING_ORDER_D_ID, /*收款明细ID*/
                 GATHERING_ORDER_ID, /*收款流水号*/
                 PAY_TYPE, /*付款方式*/
                 FACT_RECEIVED_AMOUNT, /*实收金额*/
                 BANK_ID, /*银行ID*/
                 BANK_NAME, /*银行名称*/
                 BANK_ACCOUNT, /*银行账号*/ 
                 REMARK, /*备注*/
                 DLR_ID, /*专营店ID*/
                 CAR_BRAND_CODE, /*品牌编码*/
                 MODIFIER, /*最后更新人员*/
                 LAST_UPDATED_DATE, /*最后更新时间*/
                 IS_ENABLE, /*是否可用*/
                 UPDATE_CONTROL_ID, /*并发控制字段*/
                  VOUCHER_STATE   ,/*转凭证标识 转凭证标识_值列表*/
                 VOUCHER_CHECK_STATE   ,/*转凭证核对状态_值列表*/
CREATOR   /*创建人*/
                 )
              VALUES
                (@GATHERING_ORDER_D_ID, /*收款明细ID*/
                 @GATHERING_ORDER_ID, /*收款流水号*/
                 @PAY_TYPE, /*付款方式*/
                 @FACT_RECEIVED_AMOUNT, /*实收金额*/
                 @BANK_ID, /*银行ID*/
                 @BANK_NAME, /*银行名称*/
                 @BANK_ACCOUNT, /*银行账号*/ 
                 @REMARK, /*备注*/
                 @DLR_ID, /*专营店ID*/
                 @CAR_BRAND_CODE, /*品牌编码*/
                 @USER_NAME, /*最后更新人员*/
                 SYSDATE, /*最后更新时间*/
                 '1', /*是否可用*/
                  SYS_GUID(), /*并发控制字段*/
'0','0',
@USER_NAME
                 )",
                    dicParam, tran,
                new string[] { "GATHERING_ORDER_D_ID", "GATHERING_ORDER_ID", "PAY_TYPE", "FACT_RECEIVED_AMOUNT", "BANK_ID", "BANK_NAME", "BANK_ACCOUNT", "REMARK",
                 "DLR_ID",  "CAR_BRAND_CODE",
                   "USER_NAME"});
            if (result <= 0)
            {
                throw new ConcurrencyException();
            }
            return result;
        }

        /// <summary>
        /// [ERP-ADM/整车管理/车辆/财务/专营店销售收款单/更新客户还款单收款通知单单](20130318)
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int UpdateAdviceOfGatheringByRefund(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // RECEIVED_AMOUNT is reduced by TOTAL_AMOUNT, not set. The control ID is renewed
            // here, so repeating the call with the same control ID fails on the control check.
            int result = SqlQueryParser.Update(@"UPDATE T_VE_FI_II_CAR_SALE
                 SET RECEIVED_AMOUNT = NVL(RECEIVED_AMOUNT, 0) - NVL(@TOTAL_AMOUNT, 0) /*已收金额*/,
                     NOTICE_STATUS   = '1' /*整车收款通知单状态*/,
                     UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
               WHERE CAR_SALE_ID = @CAR_SALE_ID AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID",
                    dicParam, tran, new string[] { "TOTAL_AMOUNT", "CAR_SALE_ID", "UPDATE_CONTROL_ID" });
            // For example, RECEIVED_AMOUNT 150000 and TOTAL_AMOUNT 5000 leave 145000 and set
            // NOTICE_STATUS to '1'. A null TOTAL_AMOUNT subtracts 0 but still changes the status
            // and the control ID. Zero rows means the car-sale ID or control ID no longer matched.
            if (result <= 0)
            {
                throw new ConcurrencyException();
            }
            return result;
        }

        /// <summary>
        /// [ERP-ADM/整车管理/车辆/财务/专营店销售收款单/更新客户还款单](20130318)
        /// [ERP-ADM/整车管理/车辆/退车/退款申请/更新客户还款单](20130318)
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int UpdateSaleRefund(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Stores the refund total on a repayment record and sets BALANCE_STATE to '1'.
            // REPAYMENT_AMOUNT is replaced, not added to, so the caller passes the full refunded
            // total; null stores 0. This statement keeps the existing UPDATE_CONTROL_ID, so the
            // same value still matches a later update of this row.
            int result = SqlQueryParser.Update(@"UPDATE  T_VE_FI_SALE_RETURN G1
                 SET REPAYMENT_AMOUNT   = NVL(@TOTAL_AMOUNT, 0) /*已退金额*/,
                     BALANCE_STATE = '1' /*退款状态*/
               WHERE G1.SALE_RETURN_ID = @SALE_RETURN_IDD
                 AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID",
                    dicParam, tran, new string[] { "TOTAL_AMOUNT", "SALE_RETURN_IDD", "UPDATE_CONTROL_ID" });
            if (result <= 0)
            {
                throw new ConcurrencyException();
            }
            return result;
        }

        /// <summary>
        /// [ERP-ADM/整车管理/车辆/退车/退款申请/更新销售退订](20130318)
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int UpdateSaleReturnOrder(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Closes a return order: RETURN_STATE becomes '7', and RETURNED_TOTAL is replaced by
            // the caller's total. QuerySaleRefund lists only states '3' and '5', so after this
            // call the order drops out of that list. The control ID is renewed, so the
            // RO_UPDATE_CONTROL_ID that QuerySaleRefund returned no longer matches.
            int result = SqlQueryParser.Update(@"UPDATE T_VE_BU_SALE_RETURN_ORDER SET
              RETURN_STATE='7', /*已退款*/
              RETURNED_TOTAL=TO_NUMBER(@RETURNED_TOTAL), /*已退金额*/
              MODIFIER=@USER_NAME, 
              LAST_UPDATED_DATE = SYSTIMESTAMP,
              UPDATE_CONTROL_ID=SYS_GUID()
              WHERE SALE_ORDER_RETRUN_ID=@SALE_ORDER_RETRUN_ID
              AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID",
                    dicParam, tran, new string[] { "RETURNED_TOTAL", "USER_NAME", "SALE_ORDER_RETRUN_ID", "UPDATE_CONTROL_ID" });
            if (result <= 0)
            {
                throw new ConcurrencyException();
            }
            return result;
        }
        /// <summary>
        /// [ERP-ADM/整车管理/车辆/退车/退款申请/更新销售退订明细表](20130318)
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int UpdateSaleOrderD_AbnormalState(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Sets ABNORMAL_STATE on one sale sub-order, keyed by SALE_ORDER_D_ID and its control
            // ID; QuerySaleRefund returns these as SALE_ORDER_D_ID and SALE_UPDATE_CONTROL_ID. The
            // control ID is renewed, so a second update of the same row needs a fresh read.
            int result = SqlQueryParser.Update(@"UPDATE T_VE_BU_SALE_ORDER_D SET
              ABNORMAL_STATE=@ABNORMAL_STATE,
              MODIFIER=@USER_NAME,
              LAST_UPDATED_DATE=SYSTIMESTAMP,
              UPDATE_CONTROL_ID=SYS_GUID()
              WHERE SALE_ORDER_D_ID=@SALE_ORDER_D_ID
              AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID",
                   dicParam, tran, new string[] { "ABNORMAL_STATE", "USER_NAME", "SALE_ORDER_D_ID", "UPDATE_CONTROL_ID" });
            if (result <= 0)
            {
                throw new ConcurrencyException();
            }
            return result;
        }
        /*-----------------------以下是收款管理-------------------------*/
        /// <summary>
        /// [CYVATRA/整车管理/车辆/财务/专营店销售收款单/新增专营店销售收款单主表](20130313成都)
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string AddGatheringOrder(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            //z1，非空检查
            StringBuilder errorBuilder = new StringBuilder();
            // Inserts a full receipt head, settle fields included. It checks the same kind of
            // required keys as AddGatheringOrderHead, plus BALANCE_STATE and CREATOR. Each message
            // is followed by '$', which separates the messages inside the one combined exception
            // text.
            if (!dicParam.ContainsKey("GATHERING_ORDER_ID") || string.IsNullOrEmpty(dicParam["GATHERING_ORDER_ID"]))
            {
                errorBuilder.Append("收款流水号[GATHERING_ORDER_ID]不能为空;");
                errorBuilder.Append("$");
            }

            if (!dicParam.ContainsKey("GATHERING_OBJECT") || string.IsNullOrEmpty(dicParam["GATHERING_OBJECT"]))
            {
                errorBuilder.Append("收款对象[GATHERING_OBJECT]不能为空;");
                errorBuilder.Append("$");
            }

            if (!dicParam.ContainsKey("DLR_CUST_NO") || string.IsNullOrEmpty(dicParam["DLR_CUST_NO"]))
            {
                errorBuilder.Append("专营店客户编码[DLR_CUST_NO]不能为空;");
                errorBuilder.Append("$");
            }

            if (!dicParam.ContainsKey("CUST_NAME") || string.IsNullOrEmpty(dicParam["CUST_NAME"]))
            {
                errorBuilder.Append("客户名称[CUST_NAME]不能为空;");
                errorBuilder.Append("$");
            }

            if (!dicParam.ContainsKey("GATHERING_ITEM_CODE") || string.IsNullOrEmpty(dicParam["GATHERING_ITEM_CODE"]))
            {
                errorBuilder.Append("收款项目编码[GATHERING_ITEM_CODE]不能为空;");
                errorBuilder.Append("$");
            }

            if (!dicParam.ContainsKey("ORDER_TYPE") || string.IsNullOrEmpty(dicParam["ORDER_TYPE"]))
            {
                errorBuilder.Append("单据类型[ORDER_TYPE]不能为空;");
                errorBuilder.Append("$");
            }

            if (!dicParam.ContainsKey("GATHERING_AMOUNT") || string.IsNullOrEmpty(dicParam["GATHERING_AMOUNT"]))
            {
                errorBuilder.Append("应收总金额[GATHERING_AMOUNT]不能为空;");
                errorBuilder.Append("$");
            }

            if (!dicParam.ContainsKey("LINK_BILL_CODE") || string.IsNullOrEmpty(dicParam["LINK_BILL_CODE"]))
            {
                errorBuilder.Append("关联单据编号[LINK_BILL_CODE]不能为空;");
                errorBuilder.Append("$");
            }

            if (!dicParam.ContainsKey("BALANCE_STATE") || string.IsNullOrEmpty(dicParam["BALANCE_STATE"]))
            {
                errorBuilder.Append("结算标志[BALANCE_STATE]不能为空;");
                errorBuilder.Append("$");
            }


            if (!dicParam.ContainsKey("GATHERING_EMP_NAME") || string.IsNullOrEmpty(dicParam["GATHERING_EMP_NAME"]))
            {
                errorBuilder.Append("收款人员[GATHERING_EMP_NAME]不能为空;");
                errorBuilder.Append("$");
            }

            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                errorBuilder.Append("专营店ID[DLR_ID]不能为空;");
                errorBuilder.Append("$");
            }

            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                errorBuilder.Append("品牌编码[CAR_BRAND_CODE]不能为空;");
                errorBuilder.Append("$");
            }

            if (!dicParam.ContainsKey("CREATOR") || string.IsNullOrEmpty(dicParam["CREATOR"]))
            {
                errorBuilder.Append("创建人[CREATOR]不能为空;");
                errorBuilder.Append("$");
            }
            if (errorBuilder.Length > 0)
            {
                throw new DataAccessException(errorBuilder.ToString());
            }

            // The receipt number is generated per dealer and overwrites any GATHERING_ORDER_CODE
            // the caller put in. It runs after validation, so input that fails the checks never
            // reaches the number generator. The code is written into dicParam, which is how both
            // the INSERT and the return value get it.
            dicParam["GATHERING_ORDER_CODE"] = DBHelper.GetOrderCode(OrderCodeType.专营店收款单, dicParam["DLR_ID"]);

            // A new receipt starts as not cancel-settled, whatever the caller sent under this key.
            dicParam["CANCEL_BALANCE_STATE"] = "0";
            //    1，新增收款单
            IDictionary<string, string> parm = new Dictionary<string, string>();
            parm = ObjectExtentions.DicConstruct(dicParam);
            // Unlike AddGatheringOrderHead, the receipt date comes from the caller's GATERING_DATE
            // in 'yyyy-MM-dd hh24:mi:ss' form, and BALANCE_STATE and BALANCE_MAN come from the
            // caller, while BALANCE_DATE is the database time. Amount columns pass through
            // TO_NUMBER. CREATOR fills both creator and modifier.
            int result = SqlQueryParser.Update(@"
						INSERT INTO T_FI_BU_GATHERING_ORDER (
							 GATHERING_ORDER_ID /*收款流水号*/,
							 GATHERING_ORDER_CODE /*收款单号*/,
							 GATHERING_OBJECT /*收款对象*/,
							 DLR_CUST_NO /*专营店客户编码*/,
							 CUST_NAME /*客户名称*/,
							 VIN /*VIN码*/,
							 GATHERING_ITEM_CODE /*收款项目编码*/,
							 ORDER_TYPE /*单据类型*/,
							 GATHERING_AMOUNT /*应收总金额*/,
							 LINK_BILL_CODE /*关联单据编号*/,
							 FACT_RECEIVED_AMOUNT /*实收总金额*/,
							 GATHERING_EMP_NAME /*收款人员*/,
							 GATERING_DATE /*收款日期*/,
							 PAYER /*退/付款人*/,
							 BALANCE_STATE /*结算标志*/,
							 BALANCE_MAN /*结算人员*/,
							 BALANCE_DATE /*结算日期*/,
							 DISCOUNT_AMOUNT /*折扣*/,
							 DISCOUNT_REASON /*折扣原因*/,
							 CANCEL_BALANCE_STATE /*反结算标记*/,
							 REMARK /*备注*/,
							 CUST_CARD_NO /*会员卡号*/,
							 PV_POINT /*厂家积分抵扣额*/,
							 DLR_POINT /*专营店积分抵扣额*/,
							 CARD_AMOUNT /*卡金额支付额*/,
							 DLR_ID /*专营店ID*/,
							 CAR_BRAND_CODE /*品牌编码*/,
							 CREATOR /*创建人*/,
							 MODIFIER /*最后更新人员*/
						)
						 VALUES(
							 @GATHERING_ORDER_ID,
							 @GATHERING_ORDER_CODE,
							 @GATHERING_OBJECT,
							 @DLR_CUST_NO,
							 @CUST_NAME,
							 @VIN,
							 @GATHERING_ITEM_CODE,
							 @ORDER_TYPE,
							 TO_NUMBER(@GATHERING_AMOUNT),
							 @LINK_BILL_CODE,
							 TO_NUMBER(@FACT_RECEIVED_AMOUNT),
							 @GATHERING_EMP_NAME,
							 TO_DATE(@GATERING_DATE,'yyyy-MM-dd hh24:mi:ss'),
							 @PAYER,
							 @BALANCE_STATE,
							 @BALANCE_MAN,
							 sysdate,
							 TO_NUMBER(@DISCOUNT_AMOUNT),
							 @DISCOUNT_REASON,
							 @CANCEL_BALANCE_STATE,
							 @REMARK,
							 @CUST_CARD_NO,
							 TO_NUMBER(@PV_POINT),
							 TO_NUMBER(@DLR_POINT),
							 TO_NUMBER(@CARD_AMOUNT),
							 @DLR_ID,
							 @CAR_BRAND_CODE,
							 @CREATOR,
							 @CREATOR
						)
						", dicParam, tran,
                new string[] { 
                    "GATHERING_ORDER_ID", "GATHERING_ORDER_CODE", "GATHERING_OBJECT", "DLR_CUST_NO", "CUST_NAME", 
                    "VIN", "GATHERING_ITEM_CODE", "ORDER_TYPE", "GATHERING_AMOUNT", "LINK_BILL_CODE", "FACT_RECEIVED_AMOUNT", 
                    "GATHERING_EMP_NAME", "GATERING_DATE", "PAYER", "BALANCE_STATE", "BALANCE_MAN", 
                    "DISCOUNT_AMOUNT", "DISCOUNT_REASON", "CANCEL_BALANCE_STATE", "REMARK", 
                    "CUST_CARD_NO", "PV_POINT", "DLR_POINT", "CARD_AMOUNT", "DLR_ID", "CAR_BRAND_CODE", "CREATOR", "CREATOR"
                }
            );
            if (result == 0)
            {
                throw new ConcurrencyException("[CYVATRA/整车管理/车辆/财务/专营店销售收款单/新增专营店销售收款单]影响行数为0.");
            }
            // Returns the receipt number generated above, not one the caller supplied.
            return dicParam["GATHERING_ORDER_CODE"];
        }

        /// <summary>
        /// [CYVATRA/整车管理/车辆/财务/专营店销售收款单/查询专营店销售收款单](20130313成都)
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryGatheringOrder(IDictionary<string, string> dicParam)
        {
            // Reads receipt heads with all their columns, narrowed by the keyed filters below.
            // Every filter is an exact match, CUST_NAME included. The two settle methods below
            // call this with the receipt ID and control ID to check state before they update.
            SqlQueryParser sp = new SqlQueryParser();
            sp.Sql(@"
						 SELECT 
							 GATHERING_ORDER_ID /*收款流水号*/,
							 GATHERING_ORDER_CODE /*收款单号*/,
							 GATHERING_OBJECT /*收款对象*/,
							 DLR_CUST_NO /*专营店客户编码*/,
							 CUST_NAME /*客户名称*/,
							 VIN /*VIN码*/,
							 GATHERING_ITEM_CODE /*收款项目编码*/,
							 ORDER_TYPE /*单据类型*/,
							 GATHERING_AMOUNT /*应收总金额*/,
							 LINK_BILL_CODE /*关联单据编号*/,
							 FACT_RECEIVED_AMOUNT /*实收总金额*/,
							 GATHERING_EMP_NAME /*收款人员*/,
							 GATERING_DATE /*收款日期*/,
							 PAYER /*退/付款人*/,
							 BALANCE_STATE /*结算标志*/,
							 BALANCE_MAN /*结算人员*/,
							 BALANCE_DATE /*结算日期*/,
							 DISCOUNT_AMOUNT /*折扣*/,
							 DISCOUNT_REASON /*折扣原因*/,
							 CANCEL_BALANCE_STATE /*反结算标记*/,
							 CANCEL_BALANCE_DATE /*反结算时间*/,
							 CANCEL_EMP_NAME /*反结算人*/,
							 REMARK /*备注*/,
							 CUST_CARD_NO /*会员卡号*/,
							 PV_POINT /*厂家积分抵扣额*/,
							 DLR_POINT /*专营店积分抵扣额*/,
							 CARD_AMOUNT /*卡金额支付额*/,
							 DLR_ID /*专营店ID*/,
							 CAR_BRAND_CODE /*品牌编码*/,
							 CREATOR /*创建人*/,
							 CREATED_DATE /*创建时间*/,
							 MODIFIER /*最后更新人员*/,
							 LAST_UPDATED_DATE /*最后更新时间*/,
							 IS_ENABLE /*是否可用*/,
							 SDP_USER_ID /*SDP用户ID*/,
							 SDP_ORG_ID /*SDP组织ID*/,
							 UPDATE_CONTROL_ID /*并发控制字段*/
						 FROM T_FI_BU_GATHERING_ORDER
						 WHERE 1=1")
                                 .Sql("GATHERING_ORDER_ID", "AND GATHERING_ORDER_ID=@GATHERING_ORDER_ID")
                                 .Sql("GATHERING_ORDER_CODE", " AND GATHERING_ORDER_CODE=@GATHERING_ORDER_CODE")
                                 .Sql("GATHERING_OBJECT", "AND GATHERING_OBJECT=@GATHERING_OBJECT")
                                 .Sql("DLR_CUST_NO", "AND DLR_CUST_NO=@DLR_CUST_NO")
                                 .Sql("CUST_NAME", "AND CUST_NAME=@CUST_NAME")
                                 .Sql("VIN", "AND VIN=@VIN")
                                 .Sql("GATHERING_ITEM_CODE", "AND GATHERING_ITEM_CODE=@GATHERING_ITEM_CODE")
                                 .Sql("ORDER_TYPE", " AND ORDER_TYPE=@ORDER_TYPE")
                                 .Sql("LINK_BILL_CODE", "AND LINK_BILL_CODE=@LINK_BILL_CODE")
                                 .Sql("BALANCE_STATE", "AND BALANCE_STATE=@BALANCE_STATE")
                                 .Sql("CANCEL_BALANCE_STATE", " AND CANCEL_BALANCE_STATE=@CANCEL_BALANCE_STATE")
                                 .Sql("CUST_CARD_NO", "AND CUST_CARD_NO=@CUST_CARD_NO")
                                 .Sql("DLR_ID", "AND DLR_ID=@DLR_ID")
                                 .Sql("CAR_BRAND_CODE", "AND CAR_BRAND_CODE=@CAR_BRAND_CODE")
                                 .Sql("CREATED_DATE", "AND CREATED_DATE=@CREATED_DATE")
                                 .Sql("IS_ENABLE", "AND IS_ENABLE=@IS_ENABLE")
                                 .Sql("UPDATE_CONTROL_ID", "AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
            return sp.Query(dicParam);
        }

        /// <summary>
        /// [CYVATRA/整车管理/车辆/财务/专营店销售收款单/更新专营店销售收款单_已反结算](20130314成都)
        /// 未反结算->反结算
        /// 已反结算的收款单，不能重复反结算 
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string UpdateGatheringOrder_CancleBalanced(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Moves a receipt to cancel-settled. The keys are checked, the head is read by ID and
            // control ID, an already-cancelled receipt is refused, and then the update runs with
            // the same conditions repeated in its WHERE clause.
            dicParam["MODIFIER"] = dicParam["CANCEL_EMP_NAME"];
            dicParam["CANCEL_BALANCE_STATE"] = "1";
            //z1，非空检查
            StringBuilder errorBuilder = new StringBuilder();
            if (!dicParam.ContainsKey("CANCEL_EMP_NAME") || string.IsNullOrEmpty(dicParam["CANCEL_EMP_NAME"]))
            {
                errorBuilder.Append("反结算人[CANCEL_EMP_NAME]不能为空;");
                errorBuilder.Append("$");
            }
            if (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                errorBuilder.Append("并发控制字段[UPDATE_CONTROL_ID]不能为空;");
                errorBuilder.Append("$");
            }
            if (!dicParam.ContainsKey("GATHERING_ORDER_ID") || string.IsNullOrEmpty(dicParam["GATHERING_ORDER_ID"]))
            {
                errorBuilder.Append("收款流水号[GATHERING_ORDER_ID]不能为空;");
                errorBuilder.Append("$");
            }
            if (errorBuilder.Length > 0)
            {
                throw new DataAccessException(errorBuilder.ToString());
            }
            //    2，检查收款单是否已反结算
            IDictionary<string, string> parm = new Dictionary<string, string>();
            parm = ObjectExtentions.DicConstruct(dicParam);
            parm["GATHERING_ORDER_ID"] = dicParam["GATHERING_ORDER_ID"];
            parm["UPDATE_CONTROL_ID"] = dicParam["UPDATE_CONTROL_ID"];
            // Zero rows here means the ID is wrong or another change has replaced the control ID
            // since the caller read the row. That is why it is raised as ConcurrencyException
            // rather than as a validation error.
            DataTable dtRepairOrder = QueryGatheringOrder(parm);
            if (dtRepairOrder.Rows.Count == 0)
            {
                throw new ConcurrencyException("未找到符合条件的记录.");
            }
            // A null CANCEL_BALANCE_STATE reads as an empty string through DBNull.ToString, which
            // is not "0", so such a receipt is refused as already cancelled.
            if (dtRepairOrder.Rows[0]["CANCEL_BALANCE_STATE"].ToString() != "0")
            {
                throw new DataAccessException("该收款单已反结算.");
            }
            // The WHERE clause repeats the control ID and CANCEL_BALANCE_STATE='0' tests. A change
            // made between the read above and this update therefore yields zero rows instead of a
            // second cancellation. BALANCE_STATE is not tested. The cancel time and the modified
            // time come from the database clock.
            int result = SqlQueryParser.Update(@"
						                     UPDATE T_FI_BU_GATHERING_ORDER SET 
							                 CANCEL_BALANCE_STATE=@CANCEL_BALANCE_STATE /*反结算标记*/,
							                 CANCEL_BALANCE_DATE= SYSDATE /*反结算时间*/,
							                 CANCEL_EMP_NAME=@CANCEL_EMP_NAME /*反结算人*/,
                                             PAYMENT_CANCEL_REASON=@PAYMENT_CANCEL_REASON /*反结算原因*/,
							                 MODIFIER= @CANCEL_EMP_NAME /*最后更新人员*/,
							                 LAST_UPDATED_DATE= SYSDATE /*最后更新时间*/,
							                 UPDATE_CONTROL_ID= SYS_GUID() /*并发控制字段*/
						                     WHERE 1=1 
							                 AND GATHERING_ORDER_ID=@GATHERING_ORDER_ID
							                 AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID
							                /*  AND BALANCE_STATE='1' SE已结算状态为2*/
							                 AND CANCEL_BALANCE_STATE='0'
						"
                    , dicParam, tran, new string[] { "CANCEL_BALANCE_STATE", "CANCEL_EMP_NAME", "CANCEL_EMP_NAME", "PAYMENT_CANCEL_REASON", "GATHERING_ORDER_ID", "UPDATE_CONTROL_ID" });

            if (result == 0)
            {
                throw new ConcurrencyException("[CYVATRA/整车管理/车辆/财务/专营店销售收款单/更新专营店销售收款单_已反结算]影响行数为0.");
            }
            // Returns "1" on success; every failure path throws instead of returning another
            // value.
            return "1";
        }


        /// <summary>
        /// [CYVATRA/整车管理/车辆/财务/专营店销售收款单/更新专营店销售收款单_已结算](20130314成都)
        /// 未结算->结算，已结算的收款单不能重复结算
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string UpdateGatheringOrder_Balanced(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Moves a receipt from unsettled to settled; BALANCE_STATE '1' is put into the
            // dictionary for the update. It follows the same read-check-update pattern as the
            // cancel-settle method: the head must exist with the caller's control ID and a
            // BALANCE_STATE of exactly "0". A null state reads as "" and is refused.
            dicParam["BALANCE_STATE"] = "1";
            //z1，非空检查
            StringBuilder errorBuilder = new StringBuilder();
            if (!dicParam.ContainsKey("BALANCE_MAN") || string.IsNullOrEmpty(dicParam["BALANCE_MAN"]))
            {
                errorBuilder.Append("结算人员[BALANCE_MAN]不能为空;");
                errorBuilder.Append("$");
            }
            if (!dicParam.ContainsKey("MODIFIER") || string.IsNullOrEmpty(dicParam["MODIFIER"]))
            {
                errorBuilder.Append("最后更新人员[MODIFIER]不能为空;");
                errorBuilder.Append("$");
            }
            if (!dicParam.ContainsKey("GATHERING_ORDER_ID") || string.IsNullOrEmpty(dicParam["GATHERING_ORDER_ID"]))
            {
                errorBuilder.Append("收款流水号[GATHERING_ORDER_ID]不能为空;");
                errorBuilder.Append("$");
            }
            if (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                errorBuilder.Append("并发控制字段[UPDATE_CONTROL_ID]不能为空;");
                errorBuilder.Append("$");
            }
            if (errorBuilder.Length > 0)
            {
                throw new DataAccessException(errorBuilder.ToString());
            }
            //    2，检查收款单是否已结算
            IDictionary<string, string> parm = new Dictionary<string, string>();
            parm = ObjectExtentions.DicConstruct(dicParam);
            parm["GATHERING_ORDER_ID"] = dicParam["GATHERING_ORDER_ID"];
            parm["UPDATE_CONTROL_ID"] = dicParam["UPDATE_CONTROL_ID"];
            DataTable dtRepairOrder = QueryGatheringOrder(parm);
            if (dtRepairOrder.Rows.Count == 0)
            {
                throw new ConcurrencyException("未找到符合条件的记录.");
            }
            if (dtRepairOrder.Rows[0]["BALANCE_STATE"].ToString() != "0")
            {
                throw new DataAccessException("已结算的收款单不能重复结算.");
            }

            // BALANCE_STATE='0' and the control ID are tested again in the WHERE clause, so two
            // callers settling the same receipt at once cannot both succeed; the second matches
            // zero rows and gets ConcurrencyException. BALANCE_DATE is the database time.
            int result = SqlQueryParser.Update(@"	UPDATE T_FI_BU_GATHERING_ORDER SET 
              						                             BALANCE_STATE= @BALANCE_STATE /*结算标志*/,
              						                             BALANCE_MAN= @BALANCE_MAN /*结算人员*/,
              						                             BALANCE_DATE= SYSDATE /*结算日期*/,
              						                             MODIFIER= @MODIFIER /*最后更新人员*/,
              						                             LAST_UPDATED_DATE= SYSDATE /*最后更新时间*/,
              						                             UPDATE_CONTROL_ID= SYS_GUID() /*并发控制字段*/
              					                             WHERE 1=1 
              						                             AND GATHERING_ORDER_ID=@GATHERING_ORDER_ID 
              						                             AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID 
              						                             AND BALANCE_STATE='0'"
                     , dicParam, tran, new string[] { "BALANCE_STATE", "BALANCE_MAN", "MODIFIER", "GATHERING_ORDER_ID", "UPDATE_CONTROL_ID" });

            if (result <= 0)
            {
                throw new ConcurrencyException("[CYVATRA/整车管理/车辆/财务/专营店销售收款单/更新专营店销售收款单_已结算]影响行数为0.");
            }
            return "1";
        }


        //    [CYVATRA/整车管理/车辆/财务/专营店销售收款单/新增专营店销售收款单明细](20130311成都)
        public string AddGatheringOrderD(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Inserts a payment line with settle, bill and voucher details. Like
            // SaveGatheringOrderD, it generates the line ID and writes the state flags into the
            // caller's dictionary first. Here, though, those flags are bound into the SQL,
            // DIFF_AMOUNT and CREATOR are required, and a zero FACT_RECEIVED_AMOUNT is accepted.
            string gatheringOrderDId = StringHelper.GetGUID();
            dicParam["GATHERING_ORDER_D_ID"] = gatheringOrderDId;
            dicParam["CHECK_STATE"] = "0";
            dicParam["VOUCHER_STATE"] = "0";
            dicParam["VOUCHER_CHECK_STATE"] = "0";
            //z1，非空检查
            StringBuilder errorBuilder = new StringBuilder();
            if (!dicParam.ContainsKey("GATHERING_ORDER_ID") || string.IsNullOrEmpty(dicParam["GATHERING_ORDER_ID"]))
            {
                errorBuilder.Append("收款流水号[GATHERING_ORDER_ID]不能为空;");
                errorBuilder.Append("$");
            }

            if (!dicParam.ContainsKey("PAY_TYPE") || string.IsNullOrEmpty(dicParam["PAY_TYPE"]))
            {
                errorBuilder.Append("付款方式[PAY_TYPE]不能为空;");
                errorBuilder.Append("$");
            }

            if (!dicParam.ContainsKey("FACT_RECEIVED_AMOUNT") || string.IsNullOrEmpty(dicParam["FACT_RECEIVED_AMOUNT"]))
            {
                errorBuilder.Append("实收金额[FACT_RECEIVED_AMOUNT]不能为空;");
                errorBuilder.Append("$");
            }

            if (!dicParam.ContainsKey("DIFF_AMOUNT") || string.IsNullOrEmpty(dicParam["DIFF_AMOUNT"]))
            {
                errorBuilder.Append("差额[DIFF_AMOUNT]不能为空;");
                errorBuilder.Append("$");
            }

            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                errorBuilder.Append("专营店ID[DLR_ID]不能为空;");
                errorBuilder.Append("$");
            }

            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                errorBuilder.Append("品牌编码[CAR_BRAND_CODE]不能为空;");
                errorBuilder.Append("$");
            }

            if (!dicParam.ContainsKey("CREATOR") || string.IsNullOrEmpty(dicParam["CREATOR"]))
            {
                errorBuilder.Append("创建人[CREATOR]不能为空;");
                errorBuilder.Append("$");
            }
            if (errorBuilder.Length > 0)
            {
                throw new DataAccessException(errorBuilder.ToString());
            }
            if (errorBuilder.Length > 0)
            {
                throw new DataAccessException(errorBuilder.ToString());
            }
            //    1，新增收款单明细
            IDictionary<string, string> parm = new Dictionary<string, string>();
            parm = ObjectExtentions.DicConstruct(dicParam);
            // Amount columns pass through TO_NUMBER. CREATOR fills the creator column and USER_ID
            // the modifier. CHECK_STATE, VOUCHER_STATE and VOUCHER_CHECK_STATE start at the '0'
            // values set at the top, which the later detail updates test before they act.
            int result = SqlQueryParser.Update(@"
						     INSERT INTO T_FI_BU_GATHERING_ORDER_D (
							 GATHERING_ORDER_D_ID /*收款明细ID*/,
							 GATHERING_ORDER_ID /*收款流水号*/,
							 PAY_TYPE /*付款方式*/,
							 FACT_RECEIVED_AMOUNT /*实收金额*/,
							 BANK_ID /*银行ID*/,
							 BANK_NAME /*银行名称*/,
							 BANK_ACCOUNT /*银行账号*/,
							 DIFF_AMOUNT /*差额*/,
							 DIFF_REASON /*差额原因*/,
							 CHECK_STATE /*核对标记*/,
							 REMARK /*备注*/,
							 BALANCE_AMOUNT /*结算金额*/,
							 BILL_TYPE /*收款票据类型*/,
							 BALANCE_TYPE /*结算方式*/,
							 BALANCE_BILL_NO /*结算票据号*/,
							 BILL_AMOUNT /*收款票据金额*/,
							 BILL_NO /*收款票据号*/,
							 BALANCE_BILL_TYPE /*结算票据类型*/,
							 VOUCHER_STATE /*转凭证标识*/,
							 VOUCHER_CHECK_STATE /*转凭证核对状态*/,
							 DLR_ID /*专营店ID*/,
							 CAR_BRAND_CODE /*品牌编码*/,
							 CREATOR /*创建人*/,
							 MODIFIER /*最后更新人员*/
						)
						 VALUES(
							 @GATHERING_ORDER_D_ID,
							 @GATHERING_ORDER_ID,
							 @PAY_TYPE,
							 TO_NUMBER(@FACT_RECEIVED_AMOUNT),
							 @BANK_ID,
							 @BANK_NAME,
							 @BANK_ACCOUNT,
							 TO_NUMBER(@DIFF_AMOUNT),
							 @DIFF_REASON,
							 @CHECK_STATE,	 
							 @REMARK,
							 TO_NUMBER(@BALANCE_AMOUNT),
							 @BILL_TYPE,					
							 @BALANCE_TYPE,
							 @BALANCE_BILL_NO,
							 TO_NUMBER(@BILL_AMOUNT),
							 @BILL_NO,
							 @BALANCE_BILL_TYPE,
							 @VOUCHER_STATE,
							 @VOUCHER_CHECK_STATE,
							 @DLR_ID,
							 @CAR_BRAND_CODE,
							 @CREATOR,
							 @USER_ID
						)
						", dicParam, tran,
                new string[] { 
                    "GATHERING_ORDER_D_ID", "GATHERING_ORDER_ID", "PAY_TYPE", "FACT_RECEIVED_AMOUNT", "BANK_ID", "BANK_NAME", "BANK_ACCOUNT", "DIFF_AMOUNT", 
                    "DIFF_REASON", "CHECK_STATE", "REMARK", "BALANCE_AMOUNT", "BILL_TYPE",  "BALANCE_TYPE", "BALANCE_BILL_NO", "BILL_AMOUNT", "BILL_NO",                     
                    "BALANCE_BILL_TYPE", "VOUCHER_STATE", "VOUCHER_CHECK_STATE", "DLR_ID", "CAR_BRAND_CODE", "CREATOR", "USER_ID"
                }
            );
            if (result == 0)
            {
                throw new ConcurrencyException("[CYVATRA/整车管理/车辆/财务/专营店销售收款单/新增专营店销售收款单明细]影响行数为0.");
            }
            return gatheringOrderDId;
        }
        //[CYVATRA/整车管理/车辆/财务/专营店销售收款单/更新专营店销售收款单明细_核对](20130314成都)
        public string UpdateGatheringOrderD_Checked(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Marks a payment line as checked. CHECK_STATE '1', CURRENT_CHECK_STATE '0' and
            // MODIFIER are placed in the dictionary before the keys are tested. The whole
            // dictionary then goes to DBHelper.UpdateDataInfo under the path string. There is no
            // pre-read here, unlike UpdateGatheringOrderD_CheckState, so whether an
            // already-checked line is refused depends on that statement matching zero rows.
            dicParam["MODIFIER"] = dicParam["CHECK_EMP_NAME"];
            dicParam["CHECK_STATE"] = "1";
            dicParam["CURRENT_CHECK_STATE"] = "0";
            //z1，非空检查
            StringBuilder errorBuilder = new StringBuilder();
            if (!dicParam.ContainsKey("CHECK_EMP_NAME") || string.IsNullOrEmpty(dicParam["CHECK_EMP_NAME"]))
            {
                errorBuilder.Append("核对人[CHECK_EMP_NAME]不能为空;");
                errorBuilder.Append("$");
            }

            if (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                errorBuilder.Append("并发控制字段[UPDATE_CONTROL_ID]不能为空;");
                errorBuilder.Append("$");
            }
            if (!dicParam.ContainsKey("GATHERING_ORDER_D_ID") || string.IsNullOrEmpty(dicParam["GATHERING_ORDER_D_ID"]))
            {
                errorBuilder.Append("收款明细ID[GATHERING_ORDER_D_ID]不能为空;");
                errorBuilder.Append("$");
            }
            if (errorBuilder.Length > 0)
            {
                throw new DataAccessException(errorBuilder.ToString());
            }
            IDictionary<string, string> parm = new Dictionary<string, string>();
            parm = ObjectExtentions.DicConstruct(dicParam);
            int result = DBHelper.UpdateDataInfo(dicParam, "CYVATRA/整车管理/车辆/财务/专营店销售收款单/更新专营店销售收款单明细_核对", tran);
            if (result == 0)
            {
                throw new ConcurrencyException("[CYVATRA/整车管理/车辆/财务/专营店销售收款单/更新专营店销售收款单明细_核对]影响行数为0.");
            }
            return "1";
        }
        //    [CYVATRA/整车管理/车辆/财务/专营店销售收款单/查询专营店销售收款单明细](20130314成都)
        public DataTable QueryGatheringOrderD(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Runs the configured detail query under the caller's transaction, so lines inserted
            // or changed earlier in that transaction are visible to the state checks in the update
            // methods below.
            DataTable dt = DBHelper.QueryDataFromConfig("CYVATRA/整车管理/车辆/财务/专营店销售收款单/查询专营店销售收款单明细", dicParam, tran);
            return dt;
        }
        //    [CYVATRA/整车管理/车辆/财务/专营店销售收款单/更新专营店销售收款单明细_付款方式](20130314成都)
        public string UpdateGatheringOrderD_PayType(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Changes the payment type of a line that is neither checked nor turned into a
            // voucher. The pre-read passes the line ID and IS_ENABLE '1' and must return exactly
            // one row; zero rows and several rows are both reported as a missing or invalid line.
            StringBuilder errorBuilder = new StringBuilder();
            //z1，非空检查
            if (!dicParam.ContainsKey("PAY_TYPE") || string.IsNullOrEmpty(dicParam["PAY_TYPE"]))
            {
                errorBuilder.Append("付款方式[PAY_TYPE]不能为空;");
                errorBuilder.Append("$");
            }

            if (!dicParam.ContainsKey("MODIFIER") || string.IsNullOrEmpty(dicParam["MODIFIER"]))
            {
                errorBuilder.Append("最后更新人员[MODIFIER]不能为空;");
                errorBuilder.Append("$");
            }

            if (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                errorBuilder.Append("并发控制字段[UPDATE_CONTROL_ID]不能为空;");
                errorBuilder.Append("$");
            }
            if (!dicParam.ContainsKey("GATHERING_ORDER_D_ID") || string.IsNullOrEmpty(dicParam["GATHERING_ORDER_D_ID"]))
            {
                errorBuilder.Append("收款明细ID[GATHERING_ORDER_D_ID]不能为空;");
                errorBuilder.Append("$");
            }
            if (errorBuilder.Length > 0)
            {
                throw new DataAccessException(errorBuilder.ToString());
            }
            //    2，检查是否已核对或者已转凭证
            Dictionary<string, string> parm = new Dictionary<string, string>();
            parm = ObjectExtentions.DicConstruct(dicParam);
            parm["GATHERING_ORDER_D_ID"] = dicParam["GATHERING_ORDER_D_ID"];
            parm["IS_ENABLE"] = "1";
            // This read does not set UPDATE_CONTROL_ID, unlike the other detail checks below. A
            // stale control ID is therefore left to the configured update, where zero rows give
            // ConcurrencyException.
            DataTable dtRepairOrder = QueryGatheringOrderD(tran, parm);
            if (dtRepairOrder.Rows.Count == 1)
            {
                // Both states must read exactly "0". A null state becomes "" through ToString and
                // is refused as well.
                if (dtRepairOrder.Rows[0]["CHECK_STATE"].ToString() != "0")
                {
                    throw new DataAccessException("已核对的收款明细不能修改支付方式");
                }
                if (dtRepairOrder.Rows[0]["VOUCHER_STATE"].ToString() != "0")
                {
                    throw new DataAccessException("已转凭证的收款明细不能修改支付方式");
                }
            }
            else
            {
                throw new DataAccessException("收款明细不存在或者是无效的.");

            }
            int result = DBHelper.UpdateDataInfo(dicParam, "CYVATRA/整车管理/车辆/财务/专营店销售收款单/更新专营店销售收款单明细_付款方式", tran);
            if (result == 0)
            {
                throw new ConcurrencyException("[CYVATRA/整车管理/车辆/财务/专营店销售收款单/更新专营店销售收款单明细_付款方式]影响行数为0.");
            }
            return "1";
        }
        //    [CYVATRA/整车管理/车辆/财务/专营店销售收款单/更新专营店销售收款单明细_核对状态](20130314成都)
        public string UpdateGatheringOrderD_CheckState(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Sets a line's check state through the configured update, after confirming in the
            // same transaction that exactly one enabled line matches the ID and control ID and
            // that its CHECK_STATE is "0". Because the pre-read includes the control ID, a
            // control-ID mismatch shows up here as the missing-line DataAccessException, not as
            // ConcurrencyException.
            StringBuilder errorBuilder = new StringBuilder();
            //z1，非空检查
            if (!dicParam.ContainsKey("GATHERING_ORDER_D_ID") || string.IsNullOrEmpty(dicParam["GATHERING_ORDER_D_ID"]))
            {
                errorBuilder.Append("收款明细ID[GATHERING_ORDER_D_ID]不能为空;");
                errorBuilder.Append("$");
            }
            if (!dicParam.ContainsKey("CHECK_EMP_NAME") || string.IsNullOrEmpty(dicParam["CHECK_EMP_NAME"]))
            {
                errorBuilder.Append("核对人[CHECK_EMP_NAME]不能为空;");
                errorBuilder.Append("$");
            }
            if (!dicParam.ContainsKey("MODIFIER") || string.IsNullOrEmpty(dicParam["MODIFIER"]))
            {
                errorBuilder.Append("最后更新人员[MODIFIER]不能为空;");
                errorBuilder.Append("$");
            }
            if (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                errorBuilder.Append("并发控制字段[UPDATE_CONTROL_ID]不能为空;");
                errorBuilder.Append("$");
            }
            if (errorBuilder.Length > 0)
            {
                throw new DataAccessException(errorBuilder.ToString());
            }
            //    2，检查是否已核对
            Dictionary<string, string> parm = new Dictionary<string, string>();
            parm = ObjectExtentions.DicConstruct(dicParam);
            parm["GATHERING_ORDER_D_ID"] = dicParam["GATHERING_ORDER_D_ID"];
            parm["UPDATE_CONTROL_ID"] = dicParam["UPDATE_CONTROL_ID"];
            parm["IS_ENABLE"] = "1";
            DataTable dtRepairOrder = QueryGatheringOrderD(tran, parm);
            if (dtRepairOrder.Rows.Count == 1)
            {
                if (dtRepairOrder.Rows[0]["CHECK_STATE"].ToString() != "0")
                {
                    throw new DataAccessException("已核对的收款明细不能重复核对");
                }
            }
            else
            {
                throw new DataAccessException("收款明细不存在或者是无效的.");

            }

            int result = DBHelper.UpdateDataInfo(dicParam, "CYVATRA/整车管理/车辆/财务/专营店销售收款单/更新专营店销售收款单明细_核对状态", tran);
            if (result == 0)
            {
                throw new ConcurrencyException("[CYVATRA/整车管理/车辆/财务/专营店销售收款单/更新专营店销售收款单明细_核对状态]影响行数为0.");
            }
            return "1";
        }
        //   [CYVATRA/整车管理/车辆/财务/专营店销售收款单/更新专营店销售收款单明细_结算信息](20130314成都)
        public string UpdateGatheringOrderD_Balance(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Records settle details on a line once. BALANCE_AMOUNT must convert to a value above
            // zero, and the stored BALANCE_AMOUNT must not already be above zero. A line with 0
            // stored accepts 1200, while a line already holding 1200 is refused.
            StringBuilder errorBuilder = new StringBuilder();
            //z1，非空检查
            if (!dicParam.ContainsKey("GATHERING_ORDER_D_ID") || string.IsNullOrEmpty(dicParam["GATHERING_ORDER_D_ID"]))
            {
                errorBuilder.Append("收款明细ID[GATHERING_ORDER_D_ID]不能为空;");
                errorBuilder.Append("$");
            }
            if (!dicParam.ContainsKey("BALANCE_AMOUNT") || string.IsNullOrEmpty(dicParam["BALANCE_AMOUNT"]))
            {
                errorBuilder.Append("结算金额[BALANCE_AMOUNT]不能为空;");
                errorBuilder.Append("$");
            }
            if (!dicParam.ContainsKey("BALANCE_TYPE") || string.IsNullOrEmpty(dicParam["BALANCE_TYPE"]))
            {
                errorBuilder.Append("结算方式[BALANCE_TYPE]不能为空;");
                errorBuilder.Append("$");
            }
            if (!dicParam.ContainsKey("BALANCE_BILL_NO") || string.IsNullOrEmpty(dicParam["BALANCE_BILL_NO"]))
            {
                errorBuilder.Append("结算票据号[BALANCE_BILL_NO]不能为空;");
                errorBuilder.Append("$");
            }
            if (!dicParam.ContainsKey("BALANCE_BILL_TYPE") || string.IsNullOrEmpty(dicParam["BALANCE_BILL_TYPE"]))
            {
                errorBuilder.Append("结算票据类型[BALANCE_BILL_TYPE]不能为空;");
                errorBuilder.Append("$");
            }
            if (!dicParam.ContainsKey("MODIFIER") || string.IsNullOrEmpty(dicParam["MODIFIER"]))
            {
                errorBuilder.Append("最后更新人员[MODIFIER]不能为空;");
                errorBuilder.Append("$");
            }
            if (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                errorBuilder.Append("并发控制字段[UPDATE_CONTROL_ID]不能为空;");
                errorBuilder.Append("$");
            }
            if (errorBuilder.Length > 0)
            {
                throw new DataAccessException(errorBuilder.ToString());
            }



            if (NumberHelper.ToDouble(dicParam["BALANCE_AMOUNT"]) <= 0)
            {
                throw new DataAccessException("结算金额须大于0.");
            }
            //    2，检查是否已结算
            Dictionary<string, string> parm = new Dictionary<string, string>();
            parm = ObjectExtentions.DicConstruct(dicParam);
            parm["GATHERING_ORDER_D_ID"] = dicParam["GATHERING_ORDER_D_ID"];
            parm["UPDATE_CONTROL_ID"] = dicParam["UPDATE_CONTROL_ID"];
            parm["IS_ENABLE"] = "1";
            DataTable dtRepairOrder = QueryGatheringOrderD(tran, parm);
            if (dtRepairOrder.Rows.Count == 1)
            {
                // The stored amount, not a state flag, marks the line as settled. That is why zero
                // is refused above: a zero would leave the line looking unsettled and allow a
                // second settle.
                if (NumberHelper.ToDouble(dtRepairOrder.Rows[0]["BALANCE_AMOUNT"].ToString()) > 0)
                {
                    throw new DataAccessException("该收款明细已结算,不能重复操作.");
                }
            }
            else
            {
                throw new DataAccessException("收款明细不存在或者是无效的.");

            }

            int result = DBHelper.UpdateDataInfo(dicParam, "CYVATRA/整车管理/车辆/财务/专营店销售收款单/更新专营店销售收款单明细_结算信息", tran);
            if (result == 0)
            {
                throw new ConcurrencyException("[CYVATRA/整车管理/车辆/财务/专营店销售收款单/更新专营店销售收款单明细_结算信息]影响行数为0.");
            }
            return "1";
        }
        //   [CYVATRA/整车管理/车辆/财务/专营店销售收款单/更新专营店销售收款单明细_开票信息](20130314成都)
        public string UpdateGatheringOrderD_Invoice(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Records bill details on a line once, by the same rule as the settle method.
            // BILL_AMOUNT must be above zero, and a stored BILL_AMOUNT above zero marks the line
            // as already billed. INVOICE_DATE is required but only passed through to the
            // configured update.
            StringBuilder errorBuilder = new StringBuilder();
            //z1，非空检查
            if (!dicParam.ContainsKey("GATHERING_ORDER_D_ID") || string.IsNullOrEmpty(dicParam["GATHERING_ORDER_D_ID"]))
            {
                errorBuilder.Append("收款明细ID[GATHERING_ORDER_D_ID]不能为空;");
                errorBuilder.Append("$");
            }
            if (!dicParam.ContainsKey("BILL_TYPE") || string.IsNullOrEmpty(dicParam["BILL_TYPE"]))
            {
                errorBuilder.Append("收款票据类型[BILL_TYPE]不能为空;");
                errorBuilder.Append("$");
            }
            if (!dicParam.ContainsKey("INVOICE_DATE") || string.IsNullOrEmpty(dicParam["INVOICE_DATE"]))
            {
                errorBuilder.Append("开票日期[INVOICE_DATE]不能为空;");
                errorBuilder.Append("$");
            }
            if (!dicParam.ContainsKey("BILL_AMOUNT") || string.IsNullOrEmpty(dicParam["BILL_AMOUNT"]))
            {
                errorBuilder.Append("收款票据金额[BILL_AMOUNT]不能为空;");
                errorBuilder.Append("$");
            }
            if (!dicParam.ContainsKey("BILL_NO") || string.IsNullOrEmpty(dicParam["BILL_NO"]))
            {
                errorBuilder.Append("收款票据号[BILL_NO]不能为空;");
                errorBuilder.Append("$");
            }

            if (!dicParam.ContainsKey("MODIFIER") || string.IsNullOrEmpty(dicParam["MODIFIER"]))
            {
                errorBuilder.Append("最后更新人员[MODIFIER]不能为空;");
                errorBuilder.Append("$");
            }
            if (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                errorBuilder.Append("并发控制字段[UPDATE_CONTROL_ID]不能为空;");
                errorBuilder.Append("$");
            }
            if (errorBuilder.Length > 0)
            {
                throw new DataAccessException(errorBuilder.ToString());
            }
            if (NumberHelper.ToDouble(dicParam["BILL_AMOUNT"]) <= 0)
            {
                throw new DataAccessException("票据金额须大于0.");
            }
            //    2，检查是否已开票
            Dictionary<string, string> parm = new Dictionary<string, string>();
            parm = ObjectExtentions.DicConstruct(dicParam);
            parm["GATHERING_ORDER_D_ID"] = dicParam["GATHERING_ORDER_D_ID"];
            parm["UPDATE_CONTROL_ID"] = dicParam["UPDATE_CONTROL_ID"];
            parm["IS_ENABLE"] = "1";
            DataTable dtRepairOrder = QueryGatheringOrderD(tran, parm);
            if (dtRepairOrder.Rows.Count == 1)
            {
                if (NumberHelper.ToDouble(dtRepairOrder.Rows[0]["BILL_AMOUNT"].ToString()) > 0)
                {
                    throw new DataAccessException("该收款明细已开过票据,不能重复操作.");
                }
            }
            else
            {
                throw new DataAccessException("收款明细不存在或者是无效的.");

            }
            int result = DBHelper.UpdateDataInfo(dicParam, "CYVATRA/整车管理/车辆/财务/专营店销售收款单/更新专营店销售收款单明细_开票信息", tran);
            if (result == 0)
            {
                throw new ConcurrencyException("[CYVATRA/整车管理/车辆/财务/专营店销售收款单/更新专营店销售收款单明细_开票信息]影响行数为0.");
            }
            return "1";
        }
        //    [CYVATRA/整车管理/车辆/财务/专营店销售收款单/更新专营店销售收款单明细_转凭证状态](20130314成都)
        public string UpdateGatheringOrderD_Voucher(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Moves a line to voucher state through the configured update, after a read by ID,
            // control ID and IS_ENABLE '1' confirms exactly one line whose VOUCHER_STATE is "0".
            // UpdateGatheringOrderD_PayType refuses a line once this state has left "0".
            StringBuilder errorBuilder = new StringBuilder();
            //z1，非空检查

            if (!dicParam.ContainsKey("MODIFIER") || string.IsNullOrEmpty(dicParam["MODIFIER"]))
            {
                errorBuilder.Append("最后更新人员[MODIFIER]不能为空;");
                errorBuilder.Append("$");
            }
            if (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                errorBuilder.Append("并发控制字段[UPDATE_CONTROL_ID]不能为空;");
                errorBuilder.Append("$");
            }
            if (!dicParam.ContainsKey("GATHERING_ORDER_D_ID") || string.IsNullOrEmpty(dicParam["GATHERING_ORDER_D_ID"]))
            {
                errorBuilder.Append("收款明细ID[GATHERING_ORDER_D_ID]不能为空;");
                errorBuilder.Append("$");
            }
            if (errorBuilder.Length > 0)
            {
                throw new DataAccessException(errorBuilder.ToString());
            }
            //    2，检查是否已转凭证
            Dictionary<string, string> parm = new Dictionary<string, string>();
            parm = ObjectExtentions.DicConstruct(dicParam);
            parm["GATHERING_ORDER_D_ID"] = dicParam["GATHERING_ORDER_D_ID"];
            parm["UPDATE_CONTROL_ID"] = dicParam["UPDATE_CONTROL_ID"];
            parm["IS_ENABLE"] = "1";
            DataTable dtRepairOrder = QueryGatheringOrderD(tran, parm);
            if (dtRepairOrder.Rows.Count == 1)
            {
                if (dtRepairOrder.Rows[0]["VOUCHER_STATE"].ToString() != "0")
                {
                    throw new DataAccessException("该收款明细已转凭证,不能重复操作.");
                }
            }
            else
            {
                throw new DataAccessException("收款明细不存在或者是无效的.");

            }
            int result = DBHelper.UpdateDataInfo(dicParam, "CYVATRA/整车管理/车辆/财务/专营店销售收款单/更新专营店销售收款单明细_转凭证状态", tran);
            if (result == 0)
            {
                throw new ConcurrencyException("[CYVATRA/整车管理/车辆/财务/专营店销售收款单/更新专营店销售收款单明细_转凭证状态]影响行数为0.");
            }
            return "1";
        }
        //    [CYVATRA/整车管理/车辆/财务/专营店销售收款单/更新专营店销售收款单明细_转凭证核对状态](20130521)
        public string UpdateGatheringOrderD_VoucherCheck(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Confirms the voucher on a line. The checks fix the order of steps: VOUCHER_STATE
            // must already be "1" and VOUCHER_CHECK_STATE still "0". The call therefore fails for
            // a line that has not reached voucher state "1", and for one that has been confirmed
            // before.
            StringBuilder errorBuilder = new StringBuilder();
            //z1，非空检查

            if (!dicParam.ContainsKey("MODIFIER") || string.IsNullOrEmpty(dicParam["MODIFIER"]))
            {
                errorBuilder.Append("最后更新人员[MODIFIER]不能为空;");
                errorBuilder.Append("$");
            }
            if (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                errorBuilder.Append("并发控制字段[UPDATE_CONTROL_ID]不能为空;");
                errorBuilder.Append("$");
            }
            if (!dicParam.ContainsKey("GATHERING_ORDER_D_ID") || string.IsNullOrEmpty(dicParam["GATHERING_ORDER_D_ID"]))
            {
                errorBuilder.Append("收款明细ID[GATHERING_ORDER_D_ID]不能为空;");
                errorBuilder.Append("$");
            }
            if (errorBuilder.Length > 0)
            {
                throw new DataAccessException(errorBuilder.ToString());
            }
            //    2，检查是否已转凭证及转凭证核对
            Dictionary<string, string> parm = new Dictionary<string, string>();
            parm = ObjectExtentions.DicConstruct(dicParam);
            parm["GATHERING_ORDER_D_ID"] = dicParam["GATHERING_ORDER_D_ID"];
            parm["UPDATE_CONTROL_ID"] = dicParam["UPDATE_CONTROL_ID"];
            parm["IS_ENABLE"] = "1";
            DataTable dtRepairOrder = QueryGatheringOrderD(tran, parm);
            if (dtRepairOrder.Rows.Count == 1)
            {
                if (dtRepairOrder.Rows[0]["VOUCHER_STATE"].ToString() != "1")
                {
                    throw new DataAccessException("未转凭证的收款明细不能做转凭证核对");
                }
                if (dtRepairOrder.Rows[0]["VOUCHER_CHECK_STATE"].ToString() != "0")
                {
                    throw new DataAccessException("该收款明细已做转凭证核对");
                }
            }
            else
            {
                throw new DataAccessException("收款明细不存在或者是无效的.");
            }
            IDictionary<string, string> parmMain = new Dictionary<string, string>();
            parmMain = ObjectExtentions.DicConstruct(dicParam);

            // Zero affected rows from the configured statement is raised as ConcurrencyException,
            // as in the other detail updates.
            int result = DBHelper.UpdateDataInfo(dicParam, "CYVATRA/整车管理/车辆/财务/专营店销售收款单/更新专营店销售收款单明细_转凭证核对状态", tran);
            if (result == 0)
            {
                throw new ConcurrencyException("[CYVATRA/整车管理/车辆/财务/专营店销售收款单/更新专营店销售收款单明细_转凭证核对状态]影响行数为0.");
            }
            return "1";
        }

    }
}
