/*
 * Reads and writes big-customer purchase lines in T_VE_BU_BC_PURCHASE_INFO using Oracle SQL built
 * with SqlQueryParser. The three query methods share one column list joined to the car
 * configuration view, an optional enabled price row and an authorization. They differ in how the
 * authorization is reached and in whether the dealer policy must be enabled. Writes run inside the
 * caller's transaction and guard rows with UPDATE_CONTROL_ID: any write that touches no row throws
 * ConcurrencyException, and only the full update issues a new token.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using EVRILIO.Tools;


namespace EVRILIO.DataAccess.Vehicle.BigCustomer
{
    public class DBCPurchaseInfo
    {
        private readonly string SQLPATH = "CYVATRA/整车管理/大客户结算/大客户采购信息表/";
 
        /// <summary>
        /// 查询信息
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam">查询条件</param>
        /// <returns>数据集</returns>
        public DataTable QueryDBCPurchaseInfo(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Purchase lines are reached only through a dealer policy, so the joins keep rows
            // whose RELATE_BC_BILL_TYPE is '2' and whose policy and authorization are both
            // enabled. The price join is a left join wrapped in NVL, so a configuration without an
            // enabled price row still returns with CAR_SALE_PRICE 0. A configuration with several
            // enabled price rows returns the line once per price row.
            SqlQueryParser sql = new SqlQueryParser();
            sql.Sql(
                @"SELECT A.PURCHASE_INFO_ID, /*采购信息ID*/
                               A.RELATE_BC_BILL_TYPE, /*关联大客户单据类型*/
                               A.RELAT_BC_BILL_ID, /*关联大客户单据ID*/
                               A.CAR_CONFIG_ID, /*车型配置ID*/
                               C.CAR_CONFIG_CN,
                               C.CAR_CONFIG_CODE,
                               C.SMALL_CAR_TYPE_CODE,
C.CAR_SERIES_CN,
C.CAR_BRAND_CN,
                               A.CAR_COLOR_ID, /*车身颜色ID*/
                               A.CAR_INCOLOR_ID, /*内饰颜色ID*/
                               A.ORIGINAL_PRICE, /*原价*/
                               A.PURCHASE_FACT_PRCIE, /*实际采购价*/
                               A.PUR_QTY, /*采购数量*/
                               A.CREATOR, /*创建人*/
                               A.CREATED_DATE, /*创建时间*/
                               A.MODIFIER, /*最后更新人员*/
                               A.LAST_UPDATED_DATE, /*最后更新时间*/
                               A.IS_ENABLE, /*是否可用*/
                               A.SDP_USER_ID, /*SDP用户ID*/
                               A.SDP_ORG_ID, /*SDP组织ID*/
                               A.UPDATE_CONTROL_ID /*并发控制字段*/,
       NVL(A.DLR_SALE_PRICE,0) DLR_SALE_PRICE,
       NVL(A.LOCAL_TP_PRICE,0) LOCAL_TP_PRICE,
       NVL(A.ALLOW_PUR_PRICE,0) ALLOW_PUR_PRICE,
nvl(p.car_SALE_PRICE,0) CAR_SALE_PRICE,
                               D.AUTHORIZATION_CODE
                          FROM T_VE_BU_BC_PURCHASE_INFO A
                          JOIN V_VE_BASE_CARTYPECONFIG C ON C.CAR_CONFIG_ID = A.CAR_CONFIG_ID
                          JOIN T_VE_BU_BC_DLR_POLICY B ON B.DLR_POLICY_ID=A.RELAT_BC_BILL_ID AND A.RELATE_BC_BILL_TYPE='2' AND B.IS_ENABLE='1'
                          JOIN T_VE_BU_BC_AUTHORIZATION D ON D.AUTHORIZATION_CODE=B.AUTHORIZATION_CODE AND D.IS_ENABLE='1'
left join t_mdm_ve_car_config_price p on p.car_config_id = a.car_config_id and p.is_enable='1'
                         WHERE 1 = 1
                        ");
            // WHERE 1 = 1 lets every registered fragment begin with AND, however many of them end
            // up in the statement. Each fragment is paired with the dicParam key named first and
            // bound as a string, so numeric columns such as ORIGINAL_PRICE are compared with
            // string values.
            sql.Sql("PURCHASE_INFO_ID",
                    "   AND A.PURCHASE_INFO_ID = @PURCHASE_INFO_ID /*采购信息ID*/", DbDataType.String);
            sql.Sql("RELATE_BC_BILL_TYPE",
                    "   AND A.RELATE_BC_BILL_TYPE = @RELATE_BC_BILL_TYPE /*关联大客户单据类型*/", DbDataType.String);
            sql.Sql("RELAT_BC_BILL_ID",
                    "   AND A.RELAT_BC_BILL_ID = @RELAT_BC_BILL_ID /*关联大客户单据ID*/", DbDataType.String);
            sql.Sql("CAR_CONFIG_ID", "   AND A.CAR_CONFIG_ID = @CAR_CONFIG_ID /*车型配置ID*/", DbDataType.String);
            sql.Sql("CAR_COLOR_ID", "   AND A.CAR_COLOR_ID = @CAR_COLOR_ID /*车身颜色ID*/", DbDataType.String);
            sql.Sql("CAR_INCOLOR_ID", "   AND A.CAR_INCOLOR_ID = @CAR_INCOLOR_ID /*内饰颜色ID*/", DbDataType.String);
            sql.Sql("ORIGINAL_PRICE", "   AND A.ORIGINAL_PRICE = @ORIGINAL_PRICE /*原价*/", DbDataType.String);
            sql.Sql("PURCHASE_FACT_PRCIE",
                    "   AND A.PURCHASE_FACT_PRCIE = @PURCHASE_FACT_PRCIE /*实际采购价*/", DbDataType.String);
            // A.IS_ENABLE is filtered only through this fragment, so disabled purchase lines are
            // not excluded by the fixed joins.
            sql.Sql("IS_ENABLE", "   AND A.IS_ENABLE = @IS_ENABLE /*是否可用*/", DbDataType.String);
            sql.Sql("UPDATE_CONTROL_ID",
                    "   AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID /*并发控制字段*/", DbDataType.String);
            // This filter targets D, the authorization table, so it narrows results by the
            // authorization code reached through the dealer policy, not by a column of the
            // purchase line.
            sql.Sql("AUTHORIZATION_CODE", "   AND D.AUTHORIZATION_CODE=@AUTHORIZATION_CODE", DbDataType.String);
            
            return sql.Query(dicParam, tran);
        }

        /// <summary>
        /// 查询信息
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam">查询条件</param>
        /// <returns>数据集</returns>
        public DataTable QueryDBCPurchaseInfoByAC(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Unlike QueryDBCPurchaseInfo, this joins the authorization directly on
            // AUTHORIZATION_ID = RELAT_BC_BILL_ID, with no bill-type or dealer-policy condition,
            // so it finds lines linked straight to an authorization. This variant also returns
            // SMALL_CAR_TYPE_CN.
            SqlQueryParser sql = new SqlQueryParser();
            sql.Sql(
                @"SELECT A.PURCHASE_INFO_ID, /*采购信息ID*/
                               A.RELATE_BC_BILL_TYPE, /*关联大客户单据类型*/
                               A.RELAT_BC_BILL_ID, /*关联大客户单据ID*/
                               A.CAR_CONFIG_ID, /*车型配置ID*/
                               C.CAR_CONFIG_CN,
                               C.CAR_CONFIG_CODE,
                               C.CAR_SERIES_CN,
                               C.SMALL_CAR_TYPE_CN,
C.SMALL_CAR_TYPE_CODE,
C.CAR_BRAND_CN,
                               A.CAR_COLOR_ID, /*车身颜色ID*/
                               A.CAR_INCOLOR_ID, /*内饰颜色ID*/
                               A.ORIGINAL_PRICE, /*原价*/
                               A.PURCHASE_FACT_PRCIE, /*实际采购价*/
                               A.PUR_QTY, /*采购数量*/
                               A.CREATOR, /*创建人*/
                               A.CREATED_DATE, /*创建时间*/
                               A.MODIFIER, /*最后更新人员*/
                               A.LAST_UPDATED_DATE, /*最后更新时间*/
                               A.IS_ENABLE, /*是否可用*/
                               A.SDP_USER_ID, /*SDP用户ID*/
                               A.SDP_ORG_ID, /*SDP组织ID*/
                               A.UPDATE_CONTROL_ID /*并发控制字段*/,
                               D.AUTHORIZATION_CODE,
       NVL(A.DLR_SALE_PRICE,0) DLR_SALE_PRICE,
       NVL(A.LOCAL_TP_PRICE,0) LOCAL_TP_PRICE,
       NVL(A.ALLOW_PUR_PRICE,0) ALLOW_PUR_PRICE,
nvl(p.car_sale_price,0) CAR_SALE_PRICE  
                          FROM T_VE_BU_BC_PURCHASE_INFO A
                          JOIN V_VE_BASE_CARTYPECONFIG C ON C.CAR_CONFIG_ID = A.CAR_CONFIG_ID
                          JOIN T_VE_BU_BC_AUTHORIZATION D ON D.AUTHORIZATION_ID = A.RELAT_BC_BILL_ID
                                                         AND D.IS_ENABLE = '1'
left join t_mdm_ve_car_config_price p on p.car_config_id= a.car_config_id and p.is_enable='1'
                         WHERE 1 = 1
                        ");
            sql.Sql("PURCHASE_INFO_ID",
                    "   AND A.PURCHASE_INFO_ID = @PURCHASE_INFO_ID /*采购信息ID*/", DbDataType.String);
            sql.Sql("RELATE_BC_BILL_TYPE",
                    "   AND A.RELATE_BC_BILL_TYPE = @RELATE_BC_BILL_TYPE /*关联大客户单据类型*/", DbDataType.String);
            sql.Sql("RELAT_BC_BILL_ID",
                    "   AND A.RELAT_BC_BILL_ID = @RELAT_BC_BILL_ID /*关联大客户单据ID*/", DbDataType.String);
            sql.Sql("CAR_CONFIG_ID", "   AND A.CAR_CONFIG_ID = @CAR_CONFIG_ID /*车型配置ID*/", DbDataType.String);
            sql.Sql("CAR_COLOR_ID", "   AND A.CAR_COLOR_ID = @CAR_COLOR_ID /*车身颜色ID*/", DbDataType.String);
            sql.Sql("CAR_INCOLOR_ID", "   AND A.CAR_INCOLOR_ID = @CAR_INCOLOR_ID /*内饰颜色ID*/", DbDataType.String);
            sql.Sql("ORIGINAL_PRICE", "   AND A.ORIGINAL_PRICE = @ORIGINAL_PRICE /*原价*/", DbDataType.String);
            sql.Sql("PURCHASE_FACT_PRCIE",
                    "   AND A.PURCHASE_FACT_PRCIE = @PURCHASE_FACT_PRCIE /*实际采购价*/", DbDataType.String);
            sql.Sql("IS_ENABLE", "   AND A.IS_ENABLE = @IS_ENABLE /*是否可用*/", DbDataType.String);
            sql.Sql("UPDATE_CONTROL_ID",
                    "   AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID /*并发控制字段*/", DbDataType.String);
            // Here the code filter applies to the directly joined authorization, so it selects
            // lines whose bill ID is that authorization's ID.
            sql.Sql("AUTHORIZATION_CODE", "   AND D.AUTHORIZATION_CODE = @AUTHORIZATION_CODE", DbDataType.String);
            return sql.Query(dicParam, tran);
        }



        /// <summary>
        /// 新增数据
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">传入参数</param>
        /// <returns>新增数量</returns>
        public int AddDBCPurchaseInfo(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Only the listed keys are bound. The colour columns are commented out of the column
            // list, so new lines carry no colour IDs, and this statement supplies no value for
            // ALLOW_PUR_PRICE, CREATED_DATE, IS_ENABLE or UPDATE_CONTROL_ID. The actual purchase
            // price is read from key PURCHASE_FACT_PRICE and stored in column PURCHASE_FACT_PRCIE.
            // The queries and UpdateDBCPurchaseInfo use PURCHASE_FACT_PRCIE as the key, so callers
            // must use the spelling that belongs to the method they call.
            int result = SqlQueryParser.Update(
                @"INSERT INTO T_VE_BU_BC_PURCHASE_INFO
              (
              PURCHASE_INFO_ID   ,/*采购信息ID*/
              RELATE_BC_BILL_TYPE   ,/*关联大客户单据类型 VE0195*/
              RELAT_BC_BILL_ID   ,/*关联大客户单据ID*/
              CAR_CONFIG_ID   ,/*车型配置ID*/
              /*CAR_COLOR_ID   ,车身颜色ID*/
              /*CAR_INCOLOR_ID   ,内饰颜色ID*/
              ORIGINAL_PRICE   ,/*原价*/
              PURCHASE_FACT_PRCIE   ,/*实际采购价*/
              PUR_QTY   ,/*采购数量*/
              CREATOR   ,/*创建人*/
              MODIFIER   /*最后更新人员*/,
DLR_SALE_PRICE,
LOCAL_TP_PRICE
              )
              VALUES
              (
              @PURCHASE_INFO_ID,/*采购信息ID*/
              @RELATE_BC_BILL_TYPE,/*关联大客户单据类型 VE0195*/
              @RELAT_BC_BILL_ID,/*关联大客户单据ID*/
              @CAR_CONFIG_ID,/*车型配置ID*/
              /*@CAR_COLOR_ID,车身颜色ID*/
              /*@CAR_INCOLOR_ID,内饰颜色ID*/
              @ORIGINAL_PRICE,/*原价*/
              @PURCHASE_FACT_PRICE,/*实际采购价*/
              @PUR_QTY,/*采购数量*/
              @CREATOR,/*创建人*/
              @MODIFIER/*最后更新人员*/,
@DLR_SALE_PRICE,
@LOCAL_TP_PRICE
              )",
                dicParam,
                tran,
                "PURCHASE_INFO_ID",
                "RELATE_BC_BILL_TYPE",
                "RELAT_BC_BILL_ID",
                "CAR_CONFIG_ID",
                "ORIGINAL_PRICE",
                "PURCHASE_FACT_PRICE",
                "PUR_QTY",
                "CREATOR",
                "MODIFIER","DLR_SALE_PRICE","LOCAL_TP_PRICE"
                );
            // An insert that reports zero rows is raised as the same ConcurrencyException that the
            // guarded updates use.
            if (result <= 0) //如果没有更新到记录,抛出并发异常
            {
                throw new ConcurrencyException();
            }
            return result;
        }

        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">传入参数</param>
        /// <returns>删除数量</returns>
        public int DeleteDBCPurchaseInfo(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // This is a soft delete: the row stays and IS_ENABLE becomes '0'. The row is matched
            // on both its ID and the caller's UPDATE_CONTROL_ID, so a stale token matches nothing.
            // The token is not replaced, so a caller still holding it can match this row again.
            int result = SqlQueryParser.Update(
                @"UPDATE T_VE_BU_BC_PURCHASE_INFO B SET IS_ENABLE='0'
              WHERE 1=1
              AND B.PURCHASE_INFO_ID = @PURCHASE_INFO_ID/*采购信息ID*/
              AND B.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID/*并发控制字段*/", dicParam, tran,
                "PURCHASE_INFO_ID", "UPDATE_CONTROL_ID");
            // A zero count here means the ID is unknown or the token has changed since the caller
            // read the row.
            if (result <= 0) //如果没有更新到记录,抛出并发异常
            {
                throw new ConcurrencyException();
            }
            return result;
        }


        /// <summary>
        /// 修改数据
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">传入参数</param>
        /// <returns>修改数量</returns>
        public int UpdateDBCPurchaseInfo(DbTransaction tran, IDictionary<string, string> dicParam)
        {
          // Optimistic locking: the row must still carry the UPDATE_CONTROL_ID the caller read,
          // and the same statement replaces it with SYS_GUID(). Example: two callers read token X;
          // the first update matches and sets a new GUID, then the second finds no row with X,
          // gets 0 and throws ConcurrencyException. Every listed column, including both colour IDs
          // and IS_ENABLE, is overwritten from dicParam, so callers pass the current value of each
          // field they do not mean to change.
          int  result= SqlQueryParser.Update(
              @"UPDATE T_VE_BU_BC_PURCHASE_INFO B SET
              B.RELATE_BC_BILL_TYPE = @RELATE_BC_BILL_TYPE,/*关联大客户单据类型*/
              B.RELAT_BC_BILL_ID = @RELAT_BC_BILL_ID,/*关联大客户单据ID*/
              B.CAR_CONFIG_ID = @CAR_CONFIG_ID,/*车型配置ID*/
              B.CAR_COLOR_ID = @CAR_COLOR_ID,/*车身颜色ID*/
              B.CAR_INCOLOR_ID = @CAR_INCOLOR_ID,/*内饰颜色ID*/
              B.ORIGINAL_PRICE = @ORIGINAL_PRICE,/*原价*/
              B.PURCHASE_FACT_PRCIE = @PURCHASE_FACT_PRCIE,/*实际采购价*/
              B.PUR_QTY = @PUR_QTY,/*采购数量*/
              B.MODIFIER = @MODIFIER,/*最后更新人员*/
              B.LAST_UPDATED_DATE = SYSTIMESTAMP,/*最后更新时间*/
              B.IS_ENABLE = @IS_ENABLE,/*是否可用*/
              B.UPDATE_CONTROL_ID = SYS_GUID()/*并发控制字段*/,
b.dlr_sale_price=@DLR_SALE_PRICE,
b.local_tp_price=@LOCAL_TP_PRICE
              WHERE 1=1
              AND B.PURCHASE_INFO_ID = @PURCHASE_INFO_ID/*采购信息ID*/
              AND B.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID/*并发控制字段*/", dicParam, tran,
                "RELATE_BC_BILL_TYPE",
                "RELAT_BC_BILL_ID",
                "CAR_CONFIG_ID",
                "CAR_COLOR_ID",
                "CAR_INCOLOR_ID",
                "ORIGINAL_PRICE",
                "PURCHASE_FACT_PRCIE",
                "PUR_QTY",
                "MODIFIER",
                "IS_ENABLE",
                "PURCHASE_INFO_ID",
                "UPDATE_CONTROL_ID","DLR_SALE_PRICE","LOCAL_TP_PRICE");
            if (result <= 0) //如果没有更新到记录,抛出并发异常
            {
                throw new ConcurrencyException();
            }
            return result;
        }

        /// <summary>
        /// 申请价审核时修改大客户采购信息表申请价和备注
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">修改参数</param>
        /// <returns>修改的行数</returns>
        public int UpdateDBCPurchaseInfoForAudit(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // This sets only ALLOW_PUR_PRICE. It still checks the caller's token but leaves
            // UPDATE_CONTROL_ID unchanged, so the token read before the audit stays valid for a
            // later UpdateDBCPurchaseInfo or DeleteDBCPurchaseInfo.
            int result = SqlQueryParser.Update(
                @"UPDATE T_VE_BU_BC_PURCHASE_INFO T
                 SET T.ALLOW_PUR_PRICE = @ALLOW_PUR_PRICE
               WHERE T.PURCHASE_INFO_ID = @PURCHASE_INFO_ID
                 AND T.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID",
                dicParam,
                tran,
                "ALLOW_PUR_PRICE",
                "PURCHASE_INFO_ID",
                "UPDATE_CONTROL_ID");
            // Zero rows means the line is gone or its token was rotated by a full update after the
            // caller read it.
            if (result <= 0) //如果没有更新到记录,抛出并发异常
            {
                throw new ConcurrencyException();
            }
            return result;
        }

        /// <summary>
        /// 查询信息(用于删除)
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam">查询条件</param>
        /// <returns>数据集</returns>
        public DataTable QueryDBCPurchaseInfoByDel(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Same columns and joins as QueryDBCPurchaseInfo, except that the dealer policy's
            // IS_ENABLE is not checked. Lines under a disabled policy are therefore still
            // returned, while the authorization must still be enabled.
            SqlQueryParser sql = new SqlQueryParser();
            sql.Sql(
                @"SELECT A.PURCHASE_INFO_ID, /*采购信息ID*/
                               A.RELATE_BC_BILL_TYPE, /*关联大客户单据类型*/
                               A.RELAT_BC_BILL_ID, /*关联大客户单据ID*/
                               A.CAR_CONFIG_ID, /*车型配置ID*/
                               C.CAR_CONFIG_CN,
                               C.CAR_CONFIG_CODE,
                               C.SMALL_CAR_TYPE_CODE,
                               C.CAR_SERIES_CN,
                               C.CAR_BRAND_CN,
                               A.CAR_COLOR_ID, /*车身颜色ID*/
                               A.CAR_INCOLOR_ID, /*内饰颜色ID*/
                               A.ORIGINAL_PRICE, /*原价*/
                               A.PURCHASE_FACT_PRCIE, /*实际采购价*/
                               A.PUR_QTY, /*采购数量*/
                               A.CREATOR, /*创建人*/
                               A.CREATED_DATE, /*创建时间*/
                               A.MODIFIER, /*最后更新人员*/
                               A.LAST_UPDATED_DATE, /*最后更新时间*/
                               A.IS_ENABLE, /*是否可用*/
                               A.SDP_USER_ID, /*SDP用户ID*/
                               A.SDP_ORG_ID, /*SDP组织ID*/
                               A.UPDATE_CONTROL_ID /*并发控制字段*/,
       NVL(A.DLR_SALE_PRICE,0) DLR_SALE_PRICE,
       NVL(A.LOCAL_TP_PRICE,0) LOCAL_TP_PRICE,
       NVL(A.ALLOW_PUR_PRICE,0) ALLOW_PUR_PRICE,
nvl(p.car_SALE_PRICE,0) CAR_SALE_PRICE,
                               D.AUTHORIZATION_CODE
                          FROM T_VE_BU_BC_PURCHASE_INFO A
                          JOIN V_VE_BASE_CARTYPECONFIG C ON C.CAR_CONFIG_ID = A.CAR_CONFIG_ID
                          JOIN T_VE_BU_BC_DLR_POLICY B ON B.DLR_POLICY_ID=A.RELAT_BC_BILL_ID AND A.RELATE_BC_BILL_TYPE='2' 
                          JOIN T_VE_BU_BC_AUTHORIZATION D ON D.AUTHORIZATION_CODE=B.AUTHORIZATION_CODE AND D.IS_ENABLE='1'
left join t_mdm_ve_car_config_price p on p.car_config_id = a.car_config_id and p.is_enable='1'
                         WHERE 1 = 1
                        ");
            sql.Sql("PURCHASE_INFO_ID",
                    "   AND A.PURCHASE_INFO_ID = @PURCHASE_INFO_ID /*采购信息ID*/", DbDataType.String);
            sql.Sql("RELATE_BC_BILL_TYPE",
                    "   AND A.RELATE_BC_BILL_TYPE = @RELATE_BC_BILL_TYPE /*关联大客户单据类型*/", DbDataType.String);
            sql.Sql("RELAT_BC_BILL_ID",
                    "   AND A.RELAT_BC_BILL_ID = @RELAT_BC_BILL_ID /*关联大客户单据ID*/", DbDataType.String);
            sql.Sql("CAR_CONFIG_ID", "   AND A.CAR_CONFIG_ID = @CAR_CONFIG_ID /*车型配置ID*/", DbDataType.String);
            sql.Sql("CAR_COLOR_ID", "   AND A.CAR_COLOR_ID = @CAR_COLOR_ID /*车身颜色ID*/", DbDataType.String);
            sql.Sql("CAR_INCOLOR_ID", "   AND A.CAR_INCOLOR_ID = @CAR_INCOLOR_ID /*内饰颜色ID*/", DbDataType.String);
            sql.Sql("ORIGINAL_PRICE", "   AND A.ORIGINAL_PRICE = @ORIGINAL_PRICE /*原价*/", DbDataType.String);
            sql.Sql("PURCHASE_FACT_PRCIE",
                    "   AND A.PURCHASE_FACT_PRCIE = @PURCHASE_FACT_PRCIE /*实际采购价*/", DbDataType.String);
            sql.Sql("IS_ENABLE", "   AND A.IS_ENABLE = @IS_ENABLE /*是否可用*/", DbDataType.String);
            sql.Sql("UPDATE_CONTROL_ID",
                    "   AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID /*并发控制字段*/", DbDataType.String);
            // As in QueryDBCPurchaseInfo, the code is matched against the authorization reached
            // through the dealer policy, not through RELAT_BC_BILL_ID directly.
            sql.Sql("AUTHORIZATION_CODE", "   AND D.AUTHORIZATION_CODE=@AUTHORIZATION_CODE", DbDataType.String);
            return sql.Query(dicParam, tran);
        }

     

    }
}
