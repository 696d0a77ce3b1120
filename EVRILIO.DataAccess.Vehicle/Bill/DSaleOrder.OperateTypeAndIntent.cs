/*
 * Partial of the sale-order data-access class: it declares an operation-type enum for sale orders
 * and four database helpers that read intent-customer and coupon data or update a repair order at
 * delivery. Each helper builds its own SQL, through a new SqlQueryParser or through its static
 * Update call. None of them share state. The update is the only one that takes a transaction,
 * which the caller supplies and owns.
 */
using System;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using EVRILIO.Tools;

    public partial class DSaleOrder
    {

        private readonly String SQLPATH = "CYVATRA/整车管理/单据/销售单/";

        #region 订单操作类型枚举
        /// <summary>
        /// 订单操作类型枚举
        /// </summary>
        public enum SaleOrderOperateType : int
        {
            订单制作 = 1,
            预配车 = 3,
            合同制作 = 4,
            销售合同收款 = 5,
            已销售出库 = 6,
            预交车 = 7,
            正式交车 = 8,
            开票 = 9,
            换车 = 10,
            退订申请 = 11,
            /// <summary>
            /// Members from here on have no explicit value, so they number on from 11: 退订业务审核 is
            /// 12, and so on up to 销退退款 at 23.
            /// </summary>
            退订业务审核,
            退订业务驳回,
            退订入库,
            退订退款,
            优惠申请,
            优惠申请审核,
            优惠申请驳回,
            销退申请,
            销退业务审核,
            销退业务驳回,
            销退入库,
            销退退款,
            /// <summary>
            /// This explicit 2 fills the gap between 订单制作 (1) and 预配车 (3). Its place at the end of
            /// the list does not change the implicit values above.
            /// </summary>
            收订金 =2
        }
        #endregion

        #region 获取意向回情报
        public DataTable getIntentReCommendInfo(IDictionary<string, string> dic)
        {
            SqlQueryParser parser = new SqlQueryParser();
            // The base text ends with WHERE, so the INTENT_CUST_NO fragment added next supplies
            // the whole filter condition.
            parser.Sql(@" SELECT IT.CUSTOMER_SOURCE,
                           nvl(IT.Retain_Recommend_Code, '') Retain_Recommend_Code,
                           NVL(IT.IC_CARD_NO, '') IC_CARD_NO,
                           NVL(IT.RETAIN_RECOMMEND_CARD_CODE, '') RETAIN_RECOMMEND_CARD_CODE
                           FROM t_mdm_dlr_cust_intent IT  WHERE
                        ");
            parser.Sql("INTENT_CUST_NO", "   IT.INTENT_CUST_NO = @INTENT_CUST_NO", DbDataType.STRING);
            DataTable dt = parser.Query(dic);
            return dt;
        }
        #endregion
        #region 保有客户交车更新保有客户ID、客户电话、客户姓名及SYS_GUID
        /// <summary>
        /// Description 保有客户交车更新保有客户ID、客户电话、客户姓名及SYS_GUID
        /// </summary>
        /// <param name="dicParam">CAR_OWNER_ID、CUST_TEL、CUST_NAME、REPAIR_ORDER_CODE、DLR_CUST_NO</param>
        /// <returns>受影响的行数</returns>
        public int UpdateRepairDelivery(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Every call sets status '31011', stamps DELIVERY_DATE and LAST_UPDATED_DATE with the
            // database clock, and writes a fresh SYS_GUID() into UPDATE_CONTROL_ID. The trailing
            // names list the dicParam keys bound to the @ parameters. The statement runs inside
            // the caller's transaction, so commit or rollback stays with the caller.
            int count = SqlQueryParser.Update(@"UPDATE T_SE_BU_REPAIR_ORDER A
                 SET A.REPAIR_ORDER_STATUS    = '31011', /*已交车*/
                     A.DELIVERY_DATE          = SYSDATE,
                     A.DLR_CUST_NO            = @DLR_CUST_NO,
                     A.CUST_TEL               = @CUST_TEL,
                     A.CUST_NAME              = @CUST_NAME,  
                     A.UPDATE_CONTROL_ID      = SYS_GUID(),
                     A.CUST_CAR_RELATION_CODE = @CAR_OWNER_ID, /*保有客户ID：来自T_MDM_DLR_CAROWNER_CUST表*/
                     A.LAST_UPDATED_DATE      = SYSDATE
               WHERE A.REPAIR_ORDER_CODE = @REPAIR_ORDER_CODE /*估价单号*/",
               dicParam, tran, "DLR_CUST_NO", "CUST_TEL", "CUST_NAME", "CAR_OWNER_ID", "REPAIR_ORDER_CODE");
            // This is 0 when no repair order has the given REPAIR_ORDER_CODE.
            return count;
        }
        #endregion
        /// <summary>
        /// 查询是否使用消费券
        /// </summary>
        /// <param name="dic">SALE_ORDER_ID</param>
        /// <returns>使用记录数</returns>
        public string QueryUseCoupon(IDictionary<string, string> dic)
        {
            SqlQueryParser parser = new SqlQueryParser();
            // Only rows with ISENABLE='1' are counted.
            parser.Sql(@"SELECT COUNT(1) FROM T_VE_BU_COUPON_USE WHERE  ISENABLE='1'
                        ");
            parser.Sql("SALE_ORDER_ID", "  AND SALE_ORDER_ID=@SALE_ORDER_ID", DbDataType.STRING);
            DataTable dt = parser.Query(dic);
            // A COUNT with no GROUP BY always yields one row, so Rows[0][0] exists. The count
            // comes back as text, for example "0" when no enabled usage rows match.
            return dt.Rows[0][0].ToString();
        }
        #region 查询意向客户网点信息
        /// <summary>
        /// Description 查询意向客户网点信息
        /// </summary>
        /// <param name="dic">INTENT_CUST_NO</param>
        /// <returns>RES_TYPE 为"1"时 RES_DT 为结果表，为"0"时 MSG 为错误信息</returns>
        public IDictionary<string, object> QueryIntentNetInfo(IDictionary<string, string> dic)
        {
            IDictionary<string, object> dd = new Dictionary<string, object>();
            try
            {
                SqlQueryParser parser = new SqlQueryParser();
                // Intent customers whose INTENT_LEVEL is outside O, A, B and H produce no rows.
                // The result is then an empty table with RES_TYPE "1", not an error.
                parser.Sql(@"SELECT C.DLR_ID,DLR.DLR_SHORT_NAME
                              FROM T_MDM_DLR_CUST_INTENT I
                              JOIN T_MDM_DLR_CUST_INFO C
                                ON I.DLR_CUST_NO = C.DLR_CUST_NO   
                              JOIN T_MDM_ORG_DLR DLR
                                ON C.DLR_ID = DLR.DLR_ID     
                              WHERE I.INTENT_LEVEL IN ('O','A','B','H')/*允许转订单意向客户级别*/
                        ");
                parser.Sql("INTENT_CUST_NO", "  AND INTENT_CUST_NO=@INTENT_CUST_NO", DbDataType.STRING);
                DataTable dtResult = parser.Query(dic);
                dd.Add("RES_TYPE", "1");
                dd.Add("RES_DT", dtResult);
            }
            catch (Exception ex)
            {
                // Any exception from building or running the query is turned into RES_TYPE "0"
                // plus its message, so callers must check RES_TYPE rather than catch.
                dd.Add("RES_TYPE", "0");
                dd.Add("MSG",ex.Message.ToString());
            }
            return dd;
            
        }
        #endregion
    }
}
