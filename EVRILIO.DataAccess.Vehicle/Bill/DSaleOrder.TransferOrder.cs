/*
 * Data access for sale orders: it lists orders eligible for a second transfer (as a full table or
 * a page), lists second-tier dealer customers with their settlement balance, lists dealer banks,
 * and changes sale-order headers and details. Each query builds its SQL step by step in a fresh
 * SqlQueryParser and runs it with the caller's parameter dictionary. Each update runs inside the
 * DbTransaction the caller passes in, so committing or rolling back is the caller's job. Every
 * update throws ConcurrencyException when it affects no rows. Four of the five updates also match
 * the row's UPDATE_CONTROL_ID and replace it with SYS_GUID(), so a caller must re-read the new id
 * before writing the same row again.
 */
namespace EVRILIO.DataAccess.Vehicle.Bill
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using EVRILIO.Tools;

    /// <summary>
    /// 文件名：DSaleOrder.cs
    /// 功能描述:销售订单数据支持类
    /// </summary>
    public partial class DSaleOrder
    {
        /// <summary>
        /// 查询调拨管理中可二次调拨订单
        /// </summary>
        /// <param name="dicParam">参数集合</param>
        /// <returns>可二次调拨订单数据表</returns>
        public DataTable QueryTransferOrder(IDictionary<string, string> dicParam)
        {
            // The base SELECT below ends its WHERE with fixed conditions after 1=1, so each filter
            // added later can begin with AND.
            SqlQueryParser query = new SqlQueryParser();
            // Each result row is one sale-order detail joined to a transfer detail in status '50'.
            // A detail with several such transfer rows therefore appears once per row. The LEFT
            // JOINs to CUS and COM still drop orders with no matching customer or company record,
            // because the WHERE tests their IS_ENABLE.
            query.Sql(@"            SELECT 
                                    CUS.DLR_CUST_NO,/*专营店客户ID*/
                                    DH.BUY_CUST_ID,/*购买客户ID*/
                                    DH.SALE_ORDER_ID,/*销售订单ID*/
                                    DH.SALE_ORDER_CODE,/*销售订单号*/
                                    DD.SUB_SALE_ORDER_CODE,/*销售订单子订单号*/
                                    DD.SALE_ORDER_D_ID,/*销售订单明细ID*/
                                    CUS.CUST_NAME,/*专营店客户名称*/
                                    CFG.SMALL_CAR_TYPE_CN,/*车型*/
                                    CFG.CAR_CONFIG_CODE,/*18位码*/
                                    COL.CAR_COLOR_CODE,/*车身颜色编码*/
                                    COL.CAR_COLOR_NAME,/*车身颜色*/
                                    INCOL.CAR_INCOLOR_CODE,/*内饰颜色编码*/
                                    INCOL.CAR_INCOLOR_NAME,/*内饰颜色*/
                                    DD.FACT_PRICE,/*销售价格*/
                                    COM.COMP_ID LINK_ID,/*公司客户ID*/
                                    DH.UPDATE_CONTROL_ID AS UPDATE_CONTROL_ID_M /*销售订单更新控制ID*/,
                                    DD.UPDATE_CONTROL_ID AS UPDATE_CONTROL_ID_D /*销售订单明细更新控制ID*/,
									DH.BUY_USER_ID ,
									DH.CUST_INTENT_ID AS INTENT_CUST_NO
                                    FROM T_VE_BU_SALE_ORDER DH
                                    INNER JOIN T_VE_BU_SALE_ORDER_D DD ON DH.SALE_ORDER_ID=DD.SALE_ORDER_ID
                                    LEFT JOIN T_MDM_DLR_CUST_INFO CUS ON DH.BUY_CUST_ID=CUS.DLR_CUST_NO
                                    LEFT JOIN T_MDM_DLR_CUST_COMP COM ON COM.DLR_CUST_NO=CUS.DLR_CUST_NO
                                    LEFT JOIN V_VE_BASE_CARTYPECONFIG CFG ON DD.CAR_CONFIG_ID=CFG.CAR_CONFIG_ID
                                    LEFT JOIN T_MDM_CAR_COLOR COL ON DD.CAR_COLOR_ID=COL.CAR_COLOR_ID
                                    LEFT JOIN T_MDM_CAR_INCOLOR INCOL ON DD.CAR_INCOLOR_ID=INCOL.CAR_INCOLOR_ID 
                                    join T_VE_BU_TRANSFER_ORDER_D trd
                                        on trd.sale_order_id=dd.sale_order_id  
                                    WHERE
                                    1=1
                                    AND  DH.IS_ENABLE=1
                                    AND DD.IS_ENABLE=1
                                    AND CUS.IS_ENABLE=1
                                    AND COM.IS_ENABLE=1
                                    AND DH.SALE_TYPE_ID='3'
                                    AND DD.SALE_ORDER_STATE='01'
                                    AND DD.ABNORMAL_TYPE='0'
                                    and trd.status='50'
                        ");
            // Dealer filter: the fragment is registered under the DLR_ID key and typed as Char.
            query.Sql("DLR_ID", @"            AND DH.DLR_ID=@DLR_ID", DbDataType.Char);
            // A value that is missing, empty or only whitespace adds no customer-name filter.
            if (dicParam.ContainsKey("CUST_NAME") && dicParam["CUST_NAME"].ToString().Trim() != "")
            {
                // The name is placed straight into the SQL text with its single quotes doubled, so
                // O'Neil becomes O''Neil inside the literal. The % on both sides matches the name
                // anywhere in CUST_NAME.
                query.Sql(" AND CUS.CUST_NAME LIKE '%" + dicParam["CUST_NAME"].ToString().Trim().Replace("'", "''") + "%' ");
            }
            // The order-code filter follows the same rules as the name filter: it is skipped when
            // blank, and otherwise quote-doubled and matched as a substring.
            if (dicParam.ContainsKey("SALE_ORDER_CODE") && dicParam["SALE_ORDER_CODE"].ToString().Trim() != "")
            {
                query.Sql(" AND DH.SALE_ORDER_CODE LIKE '%" + dicParam["SALE_ORDER_CODE"].ToString().Trim().Replace("'", "''") + "%' ");
            }
            // Newest order dates come first.
            query.Sql(" ORDER BY DH.SALE_ORDER_DATE DESC ");
            return query.Query(dicParam);
        }

        /// <summary>
        /// 查询调拨管理中可二次调拨订单(带分页)
        /// </summary>
        /// <param name="dicParam">参数集合</param>
        /// <returns>可二次调拨订单数据表</returns>
        public IDictionary<string, object> QueryTransferOrderOnPage(IDictionary<string, string> dicParam)
        {
            // Uses the same SELECT and filters as QueryTransferOrder. Only the sort order and the
            // paged execution differ.
            SqlQueryParser query = new SqlQueryParser();
            query.Sql(@"            SELECT 
                                    CUS.DLR_CUST_NO,/*专营店客户ID*/
                                    DH.BUY_CUST_ID,/*购买客户ID*/
                                    DH.SALE_ORDER_ID,/*销售订单ID*/
                                    DH.SALE_ORDER_CODE,/*销售订单号*/
                                    DD.SUB_SALE_ORDER_CODE,/*销售订单子订单号*/
                                    DD.SALE_ORDER_D_ID,/*销售订单明细ID*/
                                    CUS.CUST_NAME,/*专营店客户名称*/
                                    CFG.SMALL_CAR_TYPE_CN,/*车型*/
                                    CFG.CAR_CONFIG_CODE,/*18位码*/
                                    COL.CAR_COLOR_CODE,/*车身颜色编码*/
                                    COL.CAR_COLOR_NAME,/*车身颜色*/
                                    INCOL.CAR_INCOLOR_CODE,/*内饰颜色编码*/
                                    INCOL.CAR_INCOLOR_NAME,/*内饰颜色*/
                                    DD.FACT_PRICE,/*销售价格*/
                                    COM.COMP_ID LINK_ID,/*公司客户ID*/
                                    DH.UPDATE_CONTROL_ID AS UPDATE_CONTROL_ID_M /*销售订单更新控制ID*/,
                                    DD.UPDATE_CONTROL_ID AS UPDATE_CONTROL_ID_D /*销售订单明细更新控制ID*/,
									DH.BUY_USER_ID ,
									DH.CUST_INTENT_ID AS INTENT_CUST_NO
                                    FROM T_VE_BU_SALE_ORDER DH
                                    INNER JOIN T_VE_BU_SALE_ORDER_D DD ON DH.SALE_ORDER_ID=DD.SALE_ORDER_ID
                                    LEFT JOIN T_MDM_DLR_CUST_INFO CUS ON DH.BUY_CUST_ID=CUS.DLR_CUST_NO
                                    LEFT JOIN T_MDM_DLR_CUST_COMP COM ON COM.DLR_CUST_NO=CUS.DLR_CUST_NO
                                    LEFT JOIN V_VE_BASE_CARTYPECONFIG CFG ON DD.CAR_CONFIG_ID=CFG.CAR_CONFIG_ID
                                    LEFT JOIN T_MDM_CAR_COLOR COL ON DD.CAR_COLOR_ID=COL.CAR_COLOR_ID
                                    LEFT JOIN T_MDM_CAR_INCOLOR INCOL ON DD.CAR_INCOLOR_ID=INCOL.CAR_INCOLOR_ID 
                                    join T_VE_BU_TRANSFER_ORDER_D trd
                                        on trd.sale_order_id=dd.sale_order_id  
                                    WHERE
                                    1=1
                                    AND  DH.IS_ENABLE=1
                                    AND DD.IS_ENABLE=1
                                    AND CUS.IS_ENABLE=1
                                    AND COM.IS_ENABLE=1
                                    AND DH.SALE_TYPE_ID='3'
                                    AND DD.SALE_ORDER_STATE='01'
                                    AND DD.ABNORMAL_TYPE='0'
                                    and trd.status='50'
                        ");
            // Same dealer filter as the unpaged query, registered under DLR_ID.
            query.Sql("DLR_ID", @"            AND DH.DLR_ID=@DLR_ID", DbDataType.Char);
            if (dicParam.ContainsKey("CUST_NAME") && dicParam["CUST_NAME"].ToString().Trim() != "")
            {
                // The name is quote-doubled and matched as a substring, as in QueryTransferOrder.
                query.Sql(" AND CUS.CUST_NAME LIKE '%" + dicParam["CUST_NAME"].ToString().Trim().Replace("'", "''") + "%' ");
            }
            if (dicParam.ContainsKey("SALE_ORDER_CODE") && dicParam["SALE_ORDER_CODE"].ToString().Trim() != "")
            {
                query.Sql(" AND DH.SALE_ORDER_CODE LIKE '%" + dicParam["SALE_ORDER_CODE"].ToString().Trim().Replace("'", "''") + "%' ");
            }
            // DESC applies only to SALE_ORDER_CODE, so dates sort ascending here. This is the
            // opposite of the unpaged query.
            query.Sql(" ORDER BY DH.SALE_ORDER_DATE,SALE_ORDER_CODE DESC ");
            // Paging input is read from dicParam by QueryPage, which returns a dictionary rather
            // than a DataTable.
            return query.QueryPage(dicParam);
        }


        /// <summary>
        /// 确认异店二次调拨订单
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">参数集</param>
        /// <returns>影响行数</returns>
        public int ConfirmOtherDLROrder(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Moves DLR_VIP_STATE from '0' to '1' and stamps DLR_VIP_DATE. The '0' condition makes
            // a second confirmation of the same order match no row. The trailing names list the
            // dicParam keys bound into the statement.
            int rowCount = SqlQueryParser.Update(@"UPDATE T_VE_BU_SALE_ORDER /*Y00201_销售订单*/
                 SET DLR_VIP_STATE     = '1' /*专营店大客户异店状态*/,
                     DLR_VIP_DATE      = SYSDATE,
                     LAST_UPDATED_DATE = SYSDATE,
                     MODIFIER          = @USER_ID /*最后更新人员*/,
                     UPDATE_CONTROL_ID = SYS_GUID()
               WHERE SALE_ORDER_ID = @SALE_ORDER_ID /*销售单ID*/
                 AND DLR_VIP_STATE = '0'
                AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID", dicParam, tran, "USER_ID", "SALE_ORDER_ID", "UPDATE_CONTROL_ID");
            // Zero rows covers three cases, all reported as a concurrency conflict: a stale
            // control id, an unknown order, or an order that is already confirmed.
            if (rowCount <= 0)
            {
                throw new ConcurrencyException();
            }
            return rowCount;
        }

        /// <summary>
        /// 作废已确认异店订单
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">参数集</param>
        /// <returns>影响行数</returns>
        public int CancelOtherDlrOrder(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Writes caller-supplied ABNORMAL_TYPE and ABNORMAL_STATE onto one detail row, found
            // by its ID and current control id. The new values are not checked here.
            int rowCount = SqlQueryParser.Update(@"UPDATE T_VE_BU_SALE_ORDER_D 
                 SET ABNORMAL_TYPE     = @ABNORMAL_TYPE /*异常类型*/,
                     ABNORMAL_STATE    = @ABNORMAL_STATE /*异常状态*/,
                     LAST_UPDATED_DATE = SYSDATE,
                     MODIFIER          = @USER_ID /*最后更新人员*/,
                     UPDATE_CONTROL_ID = SYS_GUID()
               WHERE SALE_ORDER_D_ID = @SALE_ORDER_D_ID /*子订单ID*/
                 AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID", dicParam, tran, "ABNORMAL_TYPE", "ABNORMAL_STATE", "USER_ID", "SALE_ORDER_D_ID", "UPDATE_CONTROL_ID");
            // Zero rows means the detail was changed since it was read, or the ID does not exist.
            if (rowCount <= 0)
            {
                throw new ConcurrencyException();
            }
            return rowCount;
        }


        /// <summary>
        /// 查询二级经销商
        /// </summary>
        /// <param name="dicParam">参数集合</param>
        /// <returns>二级经销商数据集</returns>
        public DataTable QuerySecondDLR(IDictionary<string, string> dicParam)
        {
            // Returns second-tier dealer customers whose agreement has not yet expired, with their
            // settlement balance.
            SqlQueryParser query = new SqlQueryParser();
            // The LEFT JOIN balance subquery skips customer ids starting with 'P'. NVL turns a
            // missing balance into 0.0. A customer linked to several enabled accounts, agreements
            // or intents yields one row per combination. ASSIGN_PRICE and MOBILE are constant
            // columns.
            query.Sql(@"            SELECT 
                                    CUS.DLR_CUST_NO CUST_ID,/*专营店客户ID*/
                                    CUS.CUST_NAME,/*公司客户名称*/
                                    CUS.DLR_CUST_NO,/*专营店客户ID*/
                                    PAC.PACT_COMPANY_ID LINK_ID,/*协议单位ID*/
                                    COM.COMP_ID,/*公司客户ID*/
                                    NVL(CCA.ACCOUNT_BALANCE,0.0) AS ACCOUNT_BALANCE,/*结算余额*/
                                    0.0 AS ASSIGN_PRICE,/*配车金额*/
                                    PAC.PRINCIPAL_NAME,/*负责人姓名*/
                                    CUS.Phone PHONE,/*电话*/
                                    '' MOBILE,/*手机*/
                                    PAC.PACT_BEG_DATE,/*协议生效日期*/
                                    PAC.PACT_END_DATE,/*协议生效日期*/
                                    INT.INTENT_CUST_NO,/*意向客户编码*/
                                    PAC.POLICY_COMPANY_CODE,/*协议单位编码*/
                                    PAC.PACT_COMP_TYPE/*协议单位类型*/
                                     FROM 
                                    T_MDM_DLR_CUST_INTENT INT
                                    INNER JOIN T_MDM_DLR_CUST_INFO CUS ON INT.DLR_CUST_NO=CUS.DLR_CUST_NO
                                    INNER JOIN T_VE_DB_PACT_COMPANY PAC ON CUS.DLR_CUST_NO=PAC.CUST_ID
                                    INNER JOIN T_MDM_DLR_CUST_COMP COM ON CUS.DLR_CUST_NO=COM.DLR_CUST_NO
                                    LEFT JOIN (
                                    SELECT CA.ACCOUNT_BALANCE,CC.CUST_ID FROM T_FI_BU_COLLECT_ACCOUNT CA
                                    INNER JOIN T_FI_BU_COLLECT_CUST CC ON CA.ACCOUNT_ID=CC.ACCOUNT_ID
                                    WHERE CA.IS_ENABLE=1 AND CC.IS_ENABLE=1 
                                    AND TO_CHAR(SUBSTR(CC.CUST_ID,1,1))<>'P')
                                     CCA ON CCA.CUST_ID=CUS.DLR_CUST_NO
                                    WHERE 1=1
                                    AND INT.IS_ENABLE=1
                                    AND CUS.IS_ENABLE=1
                                    AND INT.INTENT_CUST_TYPE='2'
                                    AND PAC.PACT_END_DATE>SYSDATE 
                        ");
            // Company-name filter on the agreement unit, added through the parser's Like helper
            // under the COMP_FULL_NAME key.
            query.Like("COMP_FULL_NAME", @"              AND PAC.COMP_FULL_NAME LIKE @COMP_FULL_NAME");
            // Without a DLR_ID key, the SQL carries no dealer restriction and returns matching
            // customers of every dealer.
            if (dicParam.ContainsKey("DLR_ID"))
            {
                query.Sql("DLR_ID", " AND CUS.DLR_ID=@DLR_ID");
            }
            return query.Query(dicParam);
        }


        /// <summary>
        /// 查询经销商银行信息
        /// </summary>
        /// <param name="dicParam">参数集合</param>
        /// <returns>经销商银行信息</returns>
        public DataTable QueryDLRBank(IDictionary<string, string> dicParam)
        {
            // Lists enabled banks as NAME/CODE pairs. dicParam is passed to Query, but the SQL
            // holds no parameters.
            SqlQueryParser query = new SqlQueryParser();
            query.Sql(@"SELECT T.BANK_NAME NAME,T.BANK_CODE CODE FROM T_VE_DB_DLR_BANK T WHERE T.IS_ENABLE = '1'
                        ");
            return query.Query(dicParam);
        }


        /// <summary>
        /// 更新顾问ID
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">参数集合</param>
        /// <returns>影响行数</returns>
        public int AssignCaEmp(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Sets the sales consultant on the order header. The control-id match keeps this from
            // overwriting a header someone else changed after the caller read it.
            int rowCount = SqlQueryParser.Update(@"UPDATE T_VE_BU_SALE_ORDER
                 SET CA_EMP_ID         = @CA_EMP_ID /*销售顾问ID*/,
                     MODIFIER          = @USER_ID /*更新人*/,
                     LAST_UPDATED_DATE = SYSDATE /*最后更新日期*/,
                     UPDATE_CONTROL_ID = SYS_GUID() /*并发控制ID*/
               WHERE 1 = 1
                 AND SALE_ORDER_ID = @SALE_ORDER_ID /*销售订单ID*/
                 AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID /*并发控制ID*/", dicParam, tran, "CA_EMP_ID", "USER_ID", "SALE_ORDER_ID", "UPDATE_CONTROL_ID");
            // Zero rows means a stale UPDATE_CONTROL_ID or an unknown SALE_ORDER_ID.
            if (rowCount <= 0)
            {
                throw new ConcurrencyException();
            }
            return rowCount;
        }

        /// <summary>
        /// 更新已收合同款
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">参数集合</param>
        /// <returns>影响行数</returns>
        public int UpdateReceContractPrice(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Adds the payment to the running total rather than replacing it, and treats a null on
            // either side as 0. For example, 1000 already received plus TOTAL_AMOUNT 500 gives
            // 1500. The control id is replaced on every call, so replaying the same call with the
            // old id matches no row and cannot add the amount twice. Rows are found by
            // SUB_SALE_ORDER_CODE, not by detail ID.
            int rowCount = SqlQueryParser.Update(@"UPDATE T_VE_BU_SALE_ORDER_D
              SET RECE_CONTRACT_PRICE = NVL(RECE_CONTRACT_PRICE,0) + NVL(@TOTAL_AMOUNT,0)/*已收合同款*/,
                  UPDATE_CONTROL_ID=SYS_GUID(),
                  LAST_UPDATED_DATE=SYSDATE
                  WHERE SUB_SALE_ORDER_CODE=@SUB_SALE_ORDER_CODE
                  AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID", dicParam, tran, "TOTAL_AMOUNT", "SUB_SALE_ORDER_CODE", "UPDATE_CONTROL_ID");
            // Zero rows means the control id is stale or the sub-order code is not found.
            if (rowCount <= 0)
            {
                throw new ConcurrencyException();
            }
            return rowCount;
        }

        /// <summary>
        /// 更新合同价格
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">参数集合</param>
        /// <returns>影响行数</returns>
        public int UpdateContractPrice(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Recomputes CONTRACT_PRICE as the sum of the detail's agent, insurance and accessory
            // due amounts plus its own FACT_PRICE, with each null counted as 0. For example, 2000
            // + 3000 + 1500 + 100000 = 106500. The detail's own row always adds one value, so the
            // sum is not null. This statement neither checks nor replaces UPDATE_CONTROL_ID, so a
            // control id the caller holds stays valid afterwards.
            int rowCount = SqlQueryParser.Update(@"UPDATE T_VE_BU_SALE_ORDER_D
                            SET CONTRACT_PRICE =
                            (
                                SELECT SUM(PRICE) FROM (
                              SELECT NVL(AGENT_DUE_AMOUNT,0) AS  PRICE FROM T_VE_BU_SALE_ORDER_AGENT WHERE SALE_ORDER_D_ID=@SALE_ORDER_D_ID
                              UNION ALL
                              SELECT NVL(INSURE_DUE_AMOUNT,0) AS  PRICE FROM T_VE_BU_INSURE_SALE_ORDER WHERE SALE_ORDER_D_ID=@SALE_ORDER_D_ID
                              UNION ALL 
                              SELECT NVL(SUM_DUE_AMOUNT,0) AS  PRICE FROM  T_VE_BU_SALE_ORDER_ACCE WHERE SALE_ORDER_D_ID=@SALE_ORDER_D_ID
                              UNION ALL 
                              SELECT NVL(FACT_PRICE,0) AS  PRICE FROM  T_VE_BU_SALE_ORDER_D WHERE SALE_ORDER_D_ID=@SALE_ORDER_D_ID
                              ) C  
                            )
                            WHERE 1=1
                            AND SALE_ORDER_D_ID=@SALE_ORDER_D_ID", dicParam, tran, "SALE_ORDER_D_ID");
            // With no control-id check, zero rows here can only mean no detail has that
            // SALE_ORDER_D_ID.
            if (rowCount <= 0)
            {
                throw new ConcurrencyException();
            }
            return rowCount;
        }
    }
}
