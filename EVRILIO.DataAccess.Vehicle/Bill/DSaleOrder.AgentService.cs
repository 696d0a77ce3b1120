/*
 * Reads and writes the agent-service part of a vehicle sale order in an Oracle database. It covers
 * a header row per sub sale order, that header's fee detail rows, accessory work-hour rows,
 * licence-plate rows, and a combined view of what each sub order is due. Every write takes the
 * caller's DbTransaction and a string dictionary, and hands SqlQueryParser.Update the SQL, that
 * dictionary, the transaction and the names of the keys the SQL binds. Updates match on the
 * UPDATE_CONTROL_ID the caller last read and write a new one, and most writes raise
 * ConcurrencyException on a zero row count. After fee details change, UpdateAgentPrice brings the
 * header's due amount back in line with them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVRILIO.DataAccess.Common;
using System.Data;
using EVRILIO.Tools;
using System.Data.Common;


namespace EVRILIO.DataAccess.Vehicle.Bill
{
    public partial class DSaleOrder
    {
        /// <summary>
        /// 精品销售单工时更新
        /// </summary>
        /// <returns></returns>
        public int UpdateSaleOrderAcceWI(System.Data.Common.DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Optimistic update: the row must match both its ID and the UPDATE_CONTROL_ID the
            // caller read, and SYS_GUID() then writes a new token, so a second save with the same
            // old token matches nothing. IS_ENABLE is forced to '1', so saving a disabled row also
            // re-enables it.
            int param = SqlQueryParser.Update(@"UPDATE T_VE_BU_SALE_ORDER_ACCE_WI
                 SET SALE_WI_QTY       = @SALE_WI_QTY /*销售工时*/,
                     MODIFIER          = @USER_ID /*最后更新人员*/,
                     LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/,
                     IS_ENABLE         = '1' /*是否可用*/,
                     UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
               WHERE 1 = 1
                 AND SALE_ORDER_ACCE_WI_ID = @SALE_ORDER_ACCE_WI_ID /*整车精品销售工时ID*/
                 AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID /*并发控制字段*/", dicParam, tran
                 , new string[] { "SALE_WI_QTY", "USER_ID", "SALE_ORDER_ACCE_WI_ID", "UPDATE_CONTROL_ID" });


            // Zero rows means the ID is absent or another transaction changed the token since it
            // was read; either way the caller gets ConcurrencyException instead of a silent no-op.
            if (param <= 0)
            {
                throw new ConcurrencyException();
            }
            // On success this is the number of rows matched, which is 1 when the work-hour ID is
            // unique.
            return param;
        }
        /// <summary>
        /// 精品销售单工时删除
        /// </summary>
        /// <returns></returns>
        public int DeleteSaleOrderAcceWI(System.Data.Common.DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Removes every work-hour row of one accessory sale order, keyed on SALE_ORDER_ACCE_ID
            // rather than on a single work-hour ID, and with no token check.
            int param = SqlQueryParser.Update(@"DELETE T_VE_BU_SALE_ORDER_ACCE_WI
                            WHERE  
                             SALE_ORDER_ACCE_ID = @SALE_ORDER_ACCE_ID/*精品销售单ID*/"
               , dicParam, tran,
               new string[] { "SALE_ORDER_ACCE_ID"});
            // A zero count is returned as it is, so deleting when no rows exist does not throw,
            // unlike the agent deletes further down.
            return param;
        }
        /// <summary>
        /// 代办服务应收更新
        /// </summary>
        /// <returns></returns>
        public int UpdateAgentPrice(System.Data.Common.DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Sets the header's due amount to the sum of its enabled detail fees, with NVL giving 0 when
            // no such detail rows exist. For example, fees of 200 and 150 give 350. Call it after the
            // detail inserts, updates or deletes in the same transaction, or the header total will
            // lag behind its details. A zero row count is returned without raising an error.
            int param = SqlQueryParser.Update(@"UPDATE T_VE_BU_SALE_ORDER_AGENT
                            SET AGENT_DUE_AMOUNT =
                            (select NVL(sum(AGENT_ITEM_PRICE),0) from T_VE_BU_SALE_ORDER_AGENT_D t
 WHERE t.sale_order_agent_id=@SALE_ORDER_AGENT_ID AND t.IS_ENABLE='1'
                              ) 
                            WHERE 1=1
                            AND SALE_ORDER_D_ID=@SALE_ORDER_D_ID"
               , dicParam, tran,
               new string[] { "SALE_ORDER_D_ID", "SALE_ORDER_AGENT_ID" });
            return param;
        }
        /// <summary>
        /// 查询代办服务采集项目首页列表
        /// </summary>
        /// <returns></returns>
        public DataTable QueryAgentItem(IDictionary<string, string> dicParam)
        {
            // Builds the selectable item list for a new agent order from lookup values, not from
            // saved detail rows.
            var sql = new SqlQueryParser();
            // Detail-only columns come back as empty strings and IS_SELECT as '0', so each lookup
            // row has the same columns as a saved detail row and can be edited and saved as one.
            // Only enabled lookup values of the single lookup type coded in the WHERE are listed.
            sql.Sql(@"SELECT '0' IS_SELECT,
                               '' SALE_ORDER_AGENT_D_ID /*代办服务销售单明ID*/,
                               '' SALE_ORDER_AGENT_ID /*代办服务销售单ID*/,
                               B.LOOKUP_VALUE_CODE AGENT_ITEM_CODE /*服务项目编码*/,
                               B.LOOKUP_VALUE_NAME AGENT_ITEM_NAME /*服务项目名称*/,
                               '' AGENT_ITEM_PRICE /*代办服务手续费*/,
                               '' AGENT_ITEM_BANC_FEE /*代办服务回填费*/,
                               '' DLR_ID /*专营店ID*/,
                               '' CAR_BRAND_CODE /*品牌编码*/,
                               '' IS_ENABLE /*是否可用*/,
                               '' UPDATE_CONTROL_ID /*并发控制字段*/
                          FROM  T_CYVATRA_LOOKUP_VALUE B 
                                                        
                         WHERE  B.LOOKUP_TYPE_CODE = 'VE0001'  AND B.IS_ENABLE='1'
                        ");
            #region 接收多选逗号集合数据
            // Merges a single DLR_ID into the comma list by writing into the caller's dictionary.
            // For example DLR_ID_LIST "A,B" with DLR_ID "C" becomes "A,B,C"; with no list present
            // the list becomes just "C". Calling again with the same dictionary appends DLR_ID
            // once more, giving "A,B,C,C".
            if (dicParam.ContainsKey("DLR_ID"))
            {
                if (!dicParam.ContainsKey("DLR_ID_LIST"))
                {
                    dicParam["DLR_ID_LIST"] = dicParam["DLR_ID"];
                }
                else
                {
                    dicParam["DLR_ID_LIST"] += "," + dicParam["DLR_ID"];
                }
            }
            #endregion
            // An empty list adds no condition. Spaces are stripped before the list goes to
            // StringHelper.GetQueryConditionUseOr, and the text it returns is appended to the
            // query as a condition on DLR_ID.
            if (dicParam.ContainsKey("DLR_ID_LIST") && dicParam["DLR_ID_LIST"].ToString() != string.Empty)
            {
                sql.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"].Replace(" ", ""), "DLR_ID", 600));
            }
            // The same dictionary, now holding DLR_ID_LIST, is passed on for binding.
            return sql.Query(dicParam);
        }
        /// <summary>
        /// 查询报表明细 - MASTER DETAIL查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryAgentSaleOrder(IDictionary<string, string> dicParam)
        {
            // Master-detail query: one row per enabled detail, with the header columns repeated on
            // each.
            var sql = new SqlQueryParser();
            // The INNER JOIN drops any header that has no enabled detail row, so such a header
            // gives an empty table here. The detail token is aliased UPDATE_CONTROL_ID_DETAIL so
            // that the header token and the detail token both survive in one row for later
            // optimistic updates.
            sql.Sql(@" 
                        SELECT 
                        A.SALE_ORDER_AGENT_ID   /*代办服务销售单ID*/,
                        A.SALE_ORDER_D_ID   /*销售子单ID*/,
                        A.SALE_ORDER_AGENT_CODE   /*代办服务单号*/,
                        A.SUB_SALE_ORDER_CODE   /*销售子订单号*/,
                        A.BUY_CUST_ID   /*购车客户*/,
                        A.VIN   /*VIN码*/,
                        A.CA_EMP_ID   /*销售顾问ID*/,
                        A.AGENT_NAME   /*代办名称*/,
                        A.AGENT_TYPE   /*代办性质*/,
                        A.AGENT_ADDR   /*代办地点*/,
                        A.AGENT_DUE_AMOUNT   /*车务应收金额*/,
                        A.RECEIVED_AMOUNT   /*已收金额*/,
                        A.SERVICE_FEE   /*手续费*/,
                        A.CAR_FIRST_NO   /*车牌区号*/,
                        A.CAR_LICENSE   /*车牌号*/,
                        A.CAR_LICENSE_DATE   /*上牌日期*/,
                        A.AGENT_EMP_ID   /*上牌员*/,
                        A.SALE_AGENT_STATE   /*代办服务单状态*/, 
                        A.UPDATE_CONTROL_ID   /*并发控制字段*/,
                        C.SALE_ORDER_AGENT_D_ID   /*代办服务销售单明ID*/, 
                        C.AGENT_ITEM_CODE   /*服务项目编码*/,
                        C.AGENT_ITEM_NAME   /*服务项目名称*/,
                        C.AGENT_ITEM_PRICE   /*代办服务手续费*/,
                        C.AGENT_ITEM_BANC_FEE   /*代办服务回填费*/, 
                        C.UPDATE_CONTROL_ID AS UPDATE_CONTROL_ID_DETAIL  /*并发控制字段*/
                        FROM 
                        T_VE_BU_SALE_ORDER_AGENT  A
                        INNER JOIN T_VE_BU_SALE_ORDER_AGENT_D C ON A.SALE_ORDER_AGENT_ID=C.SALE_ORDER_AGENT_ID AND C.IS_ENABLE=1
                        WHERE 1=1
                        AND A.IS_ENABLE=1
                        ");
            // Each filter fragment is paired with the dictionary key it binds, and each begins
            // with AND so that any combination can follow the WHERE 1=1 base.
            sql.Sql("SALE_ORDER_AGENT_ID", "AND A.SALE_ORDER_AGENT_ID = @SALE_ORDER_AGENT_ID/*代办服务销售单ID*/");
            sql.Sql("SALE_ORDER_D_ID", "AND A.SALE_ORDER_D_ID = @SALE_ORDER_D_ID/*销售子单ID*/");
            sql.Sql("SALE_ORDER_AGENT_CODE", "AND A.SALE_ORDER_AGENT_CODE = @SALE_ORDER_AGENT_CODE/*代办服务单号*/");
            sql.Sql("SUB_SALE_ORDER_CODE", "AND A.SUB_SALE_ORDER_CODE = @SUB_SALE_ORDER_CODE/*销售子订单号*/  ");
            return sql.Query(dicParam);
        }
        /// <summary>
        /// 查询代办服务明细
        /// </summary>
        /// <returns></returns>
        public DataTable QueryAgentSaleOrderDetail(IDictionary<string, string> dicParam)
        {
            // Lists enabled detail rows with their audit columns and UPDATE_CONTROL_ID, which
            // UpdateSaleOrderAgentDetail needs back.
            var sql = new SqlQueryParser();
            sql.Sql(@"SELECT SALE_ORDER_AGENT_D_ID, /*代办服务销售单明ID*/
                               SALE_ORDER_AGENT_ID, /*代办服务销售单ID*/
                               AGENT_ITEM_CODE, /*服务项目编码*/
                               AGENT_ITEM_NAME, /*服务项目名称*/
                               AGENT_ITEM_PRICE, /*代办服务手续费*/
                               AGENT_ITEM_BANC_FEE, /*代办服务回填费*/
                               DLR_ID, /*专营店ID*/
                               CAR_BRAND_CODE, /*品牌编码*/
                               CREATOR, /*创建人*/
                               CREATED_DATE, /*创建时间*/
                               MODIFIER, /*最后更新人员*/
                               LAST_UPDATED_DATE, /*最后更新时间*/
                               IS_ENABLE, /*是否可用*/
                               SDP_USER_ID, /*SDP用户ID*/
                               SDP_ORG_ID, /*SDP组织ID*/
                               UPDATE_CONTROL_ID /*并发控制字段*/
                          FROM T_VE_BU_SALE_ORDER_AGENT_D
                         WHERE 1 = 1
                        ");
            sql.Sql("SALE_ORDER_AGENT_D_ID", "   AND SALE_ORDER_AGENT_D_ID = @SALE_ORDER_AGENT_D_ID /*代办服务销售单明ID*/");
            sql.Sql("SALE_ORDER_AGENT_ID", "   AND SALE_ORDER_AGENT_ID = @SALE_ORDER_AGENT_ID /*代办服务销售单ID*/");
            // The enabled filter is appended after the optional key filters and is not tied to a
            // key, so rows disabled through UpdateSaleOrderAgentDetail never come back from this
            // query.
            sql.Sql(@"   AND IS_ENABLE = '1' /*是否可用*/
                        ");

            return sql.Query(dicParam);
        }
        /// <summary>
        /// 代办服务主单新增
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int AddSaleOrderAgent(System.Data.Common.DbTransaction tran, IDictionary<string, string> dicParam)
        {

            // The caller supplies SALE_ORDER_AGENT_ID; the header is created enabled, with CREATOR
            // and MODIFIER both taken from USER_ID. CREATED_DATE, LAST_UPDATED_DATE and
            // UPDATE_CONTROL_ID are not set by this statement. CAR_LICENSE_DATE must be text in
            // YYYY-MM-DD form for TO_DATE to accept it.
            int ret = SqlQueryParser.Update(@"INSERT INTO T_VE_BU_SALE_ORDER_AGENT
                (SALE_ORDER_AGENT_ID, /*代办服务销售单ID*/
                 SALE_ORDER_D_ID, /*销售子单ID*/
                 SALE_ORDER_AGENT_CODE, /*代办服务单号*/
                 SUB_SALE_ORDER_CODE, /*销售子订单号*/
                 BUY_CUST_ID, /*购车客户*/
                 VIN, /*VIN码*/
                 CA_EMP_ID, /*销售顾问ID*/
                 AGENT_NAME, /*代办名称*/
                 AGENT_TYPE, /*代办性质*/
                 AGENT_ADDR, /*代办地点*/
                 AGENT_DUE_AMOUNT, /*车务应收金额*/
                 RECEIVED_AMOUNT, /*已收金额*/
                 SERVICE_FEE, /*手续费*/
                 CAR_FIRST_NO, /*车牌区号*/
                 CAR_LICENSE, /*车牌号*/
                 CAR_LICENSE_DATE, /*上牌日期*/
                 AGENT_EMP_ID, /*上牌员*/
                 SALE_AGENT_STATE, /*代办服务单状态*/
                 DLR_ID, /*专营店ID*/
                 CAR_BRAND_CODE, /*品牌编码*/
                 CREATOR, /*创建人*/
                 MODIFIER, /*最后更新人员*/
                 IS_ENABLE /*是否可用*/
                 
                 )
              VALUES
                (@SALE_ORDER_AGENT_ID, /*代办服务销售单ID*/
                 @SALE_ORDER_D_ID, /*销售子单ID*/
                 @SALE_ORDER_AGENT_CODE, /*代办服务单号*/
                 @SUB_SALE_ORDER_CODE, /*销售子订单号*/
                 @BUY_CUST_ID, /*购车客户*/
                 @VIN, /*VIN码*/
                 @CA_EMP_ID, /*销售顾问ID*/
                 @AGENT_NAME, /*代办名称*/
                 @AGENT_TYPE, /*代办性质*/
                 @AGENT_ADDR, /*代办地点*/
                 @AGENT_DUE_AMOUNT, /*车务应收金额*/
                 @RECEIVED_AMOUNT, /*已收金额*/
                 @SERVICE_FEE, /*手续费*/
                 @CAR_FIRST_NO, /*车牌区号*/
                 @CAR_LICENSE, /*车牌号*/
                 TO_DATE(@CAR_LICENSE_DATE,'YYYY-MM-DD'), /*上牌日期*/
                 @AGENT_EMP_ID, /*上牌员*/
                 @SALE_AGENT_STATE, /*代办服务单状态*/
                 @DLR_ID, /*专营店ID*/
                 @CAR_BRAND_CODE, /*品牌编码*/
                 @USER_ID, /*创建人*/
                 @USER_ID, /*最后更新人员*/
                 '1' /*是否可用*/)"
            , dicParam, tran, new string[] {"SALE_ORDER_AGENT_ID",	
"SALE_ORDER_D_ID",	
"SALE_ORDER_AGENT_CODE",	
"SUB_SALE_ORDER_CODE",	
"BUY_CUST_ID",	
"VIN",	
"CA_EMP_ID",	
"AGENT_NAME",	
"AGENT_TYPE",	
"AGENT_ADDR",	
"AGENT_DUE_AMOUNT",	
"RECEIVED_AMOUNT",	
"SERVICE_FEE",	
"CAR_FIRST_NO",	
"CAR_LICENSE",	
"CAR_LICENSE_DATE",	
"AGENT_EMP_ID",	
"SALE_AGENT_STATE",	
"DLR_ID",	
"CAR_BRAND_CODE",
"USER_ID"});

            // A zero insert count is reported as ConcurrencyException too, so callers handle
            // insert and update failures the same way.
            if (ret <= 0)
            {
                throw new ConcurrencyException();
            }
            return ret;
        }
        /// <summary>
        /// 代办服务主单修改
        /// </summary>
        /// <returns></returns>
        public int UpdateSaleOrderAgent(System.Data.Common.DbTransaction tran, IDictionary<string, string> dicParam)
        {

            // RECEIVED_AMOUNT, SALE_AGENT_STATE, SALE_ORDER_AGENT_CODE, SUB_SALE_ORDER_CODE and
            // BUY_CUST_ID are not in the SET list and keep their stored values. The row must match
            // the agent ID, the sub order ID and the current token. Passing IS_ENABLE '0' disables
            // the header in place. AGENT_DUE_AMOUNT is taken from the caller here, and
            // UpdateAgentPrice replaces it with the detail sum when it is called.
            int ret = SqlQueryParser.Update(@"UPDATE T_VE_BU_SALE_ORDER_AGENT
                            SET 
                            VIN = @VIN/*VIN码*/,
                            CA_EMP_ID = @CA_EMP_ID/*销售顾问ID*/,
                            AGENT_NAME = @AGENT_NAME/*代办名称*/,
                            AGENT_TYPE = @AGENT_TYPE/*代办性质*/,
                            AGENT_ADDR = @AGENT_ADDR/*代办地点*/,
                            AGENT_DUE_AMOUNT = @AGENT_DUE_AMOUNT/*车务应收金额*/,
                             
                            SERVICE_FEE = @SERVICE_FEE/*手续费*/,
                            CAR_FIRST_NO = @CAR_FIRST_NO/*车牌区号*/,
                            CAR_LICENSE = @CAR_LICENSE/*车牌号*/,
                            CAR_LICENSE_DATE =TO_DATE(@CAR_LICENSE_DATE, 'YYYY-MM-DD') /*上牌日期*/,
                            AGENT_EMP_ID = @AGENT_EMP_ID/*上牌员*/,
                            
                            DLR_ID = @DLR_ID/*专营店ID*/,
                            CAR_BRAND_CODE = @CAR_BRAND_CODE/*品牌编码*/,
                            MODIFIER = @USER_ID/*最后更新人员*/,
                            LAST_UPDATED_DATE = SYSDATE/*最后更新时间*/,
                            IS_ENABLE = @IS_ENABLE/*是否可用*/,
                            UPDATE_CONTROL_ID =SYS_GUID()/*并发控制字段*/
                            WHERE 1=1
                            AND SALE_ORDER_AGENT_ID = @SALE_ORDER_AGENT_ID/*代办服务销售单ID*/
                            AND SALE_ORDER_D_ID = @SALE_ORDER_D_ID/*销售子单ID*/
                            AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID/*并发控制字段*/",
            dicParam, tran, new string[] {
"VIN",	
"CA_EMP_ID",	
"AGENT_NAME",	
"AGENT_TYPE",	
"AGENT_ADDR",	
"AGENT_DUE_AMOUNT",	
"SERVICE_FEE",	
"CAR_FIRST_NO",	
"CAR_LICENSE",	
"CAR_LICENSE_DATE",	
"AGENT_EMP_ID",	
"DLR_ID",	
"CAR_BRAND_CODE",
"USER_ID",
"IS_ENABLE",
"SALE_ORDER_AGENT_ID",
"SALE_ORDER_D_ID",
"UPDATE_CONTROL_ID"});

            // A stale token or a mismatched key pair gives zero rows and raises
            // ConcurrencyException. The new token is made by SYS_GUID() inside SQL and is not
            // returned, so the caller must re-query before updating the same header again.
            if (ret <= 0)
            {
                throw new ConcurrencyException();
            }
            return ret;
        }
        /// <summary>
        /// 代办服务子表新增
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int AddSaleOrderAgentDetail(System.Data.Common.DbTransaction tran, IDictionary<string, string> dicParam)
        {

            // Unlike the header insert, this statement sets both dates to SYSDATE and writes a
            // first UPDATE_CONTROL_ID with SYS_GUID(), so a detail read straight back already
            // carries a token it can be updated with. The caller supplies both
            // SALE_ORDER_AGENT_D_ID and the parent SALE_ORDER_AGENT_ID.
            int ret = SqlQueryParser.Update(@"INSERT INTO T_VE_BU_SALE_ORDER_AGENT_D
                (SALE_ORDER_AGENT_D_ID, /*代办服务销售单明ID*/
                 SALE_ORDER_AGENT_ID, /*代办服务销售单ID*/
                 AGENT_ITEM_CODE, /*服务项目编码*/
                 AGENT_ITEM_NAME, /*服务项目名称*/
                 AGENT_ITEM_PRICE, /*代办服务手续费*/
                 AGENT_ITEM_BANC_FEE, /*代办服务回填费*/
                 DLR_ID, /*专营店ID*/
                 CAR_BRAND_CODE, /*品牌编码*/
                 CREATOR, /*创建人*/
                 CREATED_DATE, /*创建时间*/
                 MODIFIER, /*最后更新人员*/
                 LAST_UPDATED_DATE, /*最后更新时间*/
                 IS_ENABLE, /*是否可用*/
                 UPDATE_CONTROL_ID /*并发控制字段*/
                 
                 )
              VALUES
                (@SALE_ORDER_AGENT_D_ID, /*代办服务销售单明ID*/
                 @SALE_ORDER_AGENT_ID, /*代办服务销售单ID*/
                 @AGENT_ITEM_CODE, /*服务项目编码*/
                 @AGENT_ITEM_NAME, /*服务项目名称*/
                 @AGENT_ITEM_PRICE, /*代办服务手续费*/
                 @AGENT_ITEM_BANC_FEE, /*代办服务回填费*/
                 @DLR_ID, /*专营店ID*/
                 @CAR_BRAND_CODE, /*品牌编码*/
                 @USER_ID, /*创建人*/
                 SYSDATE, /*创建时间*/
                 @USER_ID, /*最后更新人员*/
                 SYSDATE, /*最后更新时间*/
                 '1', /*是否可用*/
                 SYS_GUID() /*并发控制字段*/
                 
                 )"
            , dicParam, tran, new string[] {		"SALE_ORDER_AGENT_D_ID",	
"SALE_ORDER_AGENT_ID",	
"AGENT_ITEM_CODE",	
"AGENT_ITEM_NAME",	
"AGENT_ITEM_PRICE",	
"AGENT_ITEM_BANC_FEE",	
"DLR_ID",	
"CAR_BRAND_CODE",
"USER_ID"});

            // A zero count raises ConcurrencyException, as for the header insert.
            if (ret <= 0)
            {
                throw new ConcurrencyException();
            }
            return ret;
        }
        /// <summary>
        /// 代办服务子表修改
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int UpdateSaleOrderAgentDetail(System.Data.Common.DbTransaction tran, IDictionary<string, string> dicParam)
        {

            // The match includes the parent SALE_ORDER_AGENT_ID, so a detail is only updated
            // through its own header's ID. Setting IS_ENABLE to '0' keeps the row but takes its
            // fee out of UpdateAgentPrice's sum and out of the detail queries: fees of 200 and 150
            // with the 150 row disabled sum to 200.
            int ret = SqlQueryParser.Update(@"UPDATE T_VE_BU_SALE_ORDER_AGENT_D
              SET 
              AGENT_ITEM_CODE = @AGENT_ITEM_CODE/*服务项目编码*/,
              AGENT_ITEM_NAME = @AGENT_ITEM_NAME/*服务项目名称*/,
              AGENT_ITEM_PRICE = @AGENT_ITEM_PRICE/*代办服务手续费*/,
              AGENT_ITEM_BANC_FEE = @AGENT_ITEM_BANC_FEE/*代办服务回填费*/,
              DLR_ID = @DLR_ID/*专营店ID*/,
              CAR_BRAND_CODE = @CAR_BRAND_CODE/*品牌编码*/,
              MODIFIER = @USER_ID/*最后更新人员*/,
              LAST_UPDATED_DATE = SYSDATE/*最后更新时间*/,
              IS_ENABLE = @IS_ENABLE/*是否可用*/,
              UPDATE_CONTROL_ID =SYS_GUID()/*并发控制字段*/
              WHERE 
              1=1
              AND SALE_ORDER_AGENT_D_ID = @SALE_ORDER_AGENT_D_ID/*代办服务销售单明ID*/
              AND SALE_ORDER_AGENT_ID = @SALE_ORDER_AGENT_ID/*代办服务销售单ID*/
              AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID/*并发控制字段*/",
            dicParam, tran, new string[] { 
"SALE_ORDER_AGENT_D_ID",
"SALE_ORDER_AGENT_ID",
"AGENT_ITEM_CODE",
"AGENT_ITEM_NAME",
"AGENT_ITEM_PRICE",
"AGENT_ITEM_BANC_FEE",
"DLR_ID",
"CAR_BRAND_CODE",
"USER_ID",
"IS_ENABLE",
"UPDATE_CONTROL_ID"});
            // Zero rows means the detail ID, the parent ID or the token no longer matches.
            if (ret <= 0)
            {
                throw new ConcurrencyException();
            }
            return ret;
        }
        /// <summary>
        /// 删除代办服务子表缴费项目
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int DeleteSaleOrderAgentDetail(System.Data.Common.DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Removes every detail row of one header in a single statement, enabled or not, with
            // no token check.
            int param = SqlQueryParser.Update(@"DELETE FROM T_VE_BU_SALE_ORDER_AGENT_D
               WHERE 1 = 1 
                 AND SALE_ORDER_AGENT_ID = @SALE_ORDER_AGENT_ID /*代办服务销售单ID*/"
               , dicParam, tran,
               new string[] { "SALE_ORDER_AGENT_ID"});
            // A header with no detail rows gives zero here and so raises ConcurrencyException,
            // even though there was nothing to delete.
            if (param <= 0)
            {
                throw new ConcurrencyException();
            }
            return param;
        }
        /// <summary>
        /// 删除代办服务主单
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int DeleteSaleOrderAgentMaster(System.Data.Common.DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Deletes one header by ID without a token check. Its detail rows are not touched by
            // this statement; DeleteSaleOrderAgentDetail removes them by the same key.
            int param = SqlQueryParser.Update(@"DELETE FROM T_VE_BU_SALE_ORDER_AGENT
               WHERE  SALE_ORDER_AGENT_ID = @SALE_ORDER_AGENT_ID /*代办服务销售单ID*/"
               , dicParam, tran,
               new string[] { "SALE_ORDER_AGENT_ID" });
            // A header ID that matches nothing raises ConcurrencyException.
            if (param <= 0)
            {
                throw new ConcurrencyException();
            }
            return param;
        }
        /// <summary>
        /// 代办回填登记上牌信息-新增
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int AddSaleCarByAgentReturn(System.Data.Common.DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Inserts a plate-registration row into T_MDM_DLR_CAR_SALE. CAR_SALE_ID comes from
            // SYS_GUID() inside the statement and only the row count is returned, so the new ID
            // has to be read back before UpdateSaleCarByAgentReturn can target this row.
            // LICENSE_DATE must be YYYY-MM-DD text.
            int param = SqlQueryParser.Update(@"INSERT INTO T_MDM_DLR_CAR_SALE(
                CAR_SALE_ID,VIN,CAR_ID,LICENSE_ADDR,LICENSE_DATE,
                CAR_LICENSE,CAR_LICENSE_NO,CAR_LICENSE_FIRSTSECT,
                CREATOR,MODIFIER
                )VALUES(
                SYS_GUID(),@VIN,@CAR_ID,@LICENSE_ADDR,TO_DATE(@LICENSE_DATE,'YYYY-MM-DD'),
                @CAR_LICENSE,@CAR_LICENSE_NO,@CAR_LICENSE_FIRSTSECT,
                @USER_ID,@USER_ID)"
               , dicParam, tran,
               new string[] { "VIN", "CAR_ID", "LICENSE_ADDR", "LICENSE_DATE", "CAR_LICENSE", "CAR_LICENSE_NO", "CAR_LICENSE_FIRSTSECT", "USER_ID" });
            if (param <= 0)
            {
                throw new ConcurrencyException();
            }
            return param;
        }
        /// <summary>
        /// 代办回填登记上牌信息-更新
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int UpdateSaleCarByAgentReturn(System.Data.Common.DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // LAST_UPDATED_DATE and UPDATE_CONTROL_ID are reset with DEFAULT, so their new values
            // come from the column defaults rather than from SYSDATE or SYS_GUID() written here.
            // VIN and CAR_ID are not in the SET list and keep the values they were inserted with.
            int param = SqlQueryParser.Update(@"UPDATE T_MDM_DLR_CAR_SALE SET
            LICENSE_ADDR=@LICENSE_ADDR,
            LICENSE_DATE=TO_DATE(@LICENSE_DATE,'YYYY-MM-DD'),
            CAR_LICENSE=@CAR_LICENSE,
            CAR_LICENSE_NO=@CAR_LICENSE_NO,
            CAR_LICENSE_FIRSTSECT=@CAR_LICENSE_FIRSTSECT,
            MODIFIER=@USER_ID,
            LAST_UPDATED_DATE=DEFAULT,
            UPDATE_CONTROL_ID=DEFAULT
            WHERE 1=1
            AND CAR_SALE_ID=@CAR_SALE_ID
            AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID"
               , dicParam, tran,
               new string[] { "LICENSE_ADDR", "LICENSE_DATE", "CAR_LICENSE", "CAR_LICENSE_NO", "CAR_LICENSE_FIRSTSECT", "USER_ID", "CAR_SALE_ID", "UPDATE_CONTROL_ID" });
            // Zero rows means the CAR_SALE_ID is gone or its token changed after it was read.
            if (param <= 0)
            {
                throw new ConcurrencyException();
            }
            return param;
        }
        /// <summary>
        /// 查询销售单缴费项目列表
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QuerySaleOrderChargeItems(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // These checks run before any SQL: tran, dicParam and a non-empty SALE_ORDER_D_ID are
            // all required, so this query never runs without its key filter. Each failed check
            // raises DataAccessException.
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            if (dicParam == null) throw new DataAccessException("参数dicParam不能为空");
            if (!dicParam.ContainsKey("SALE_ORDER_D_ID") || string.IsNullOrEmpty(dicParam["SALE_ORDER_D_ID"]))
            {
                throw new DataAccessException("参数SALE_ORDER_D_ID不能为空");
            }
            var sql = new SqlQueryParser();
            // Each sub order is left-joined to its accessory, accessory-return, agent and
            // insurance rows, and returns match only when RETRUN_SALE_STATE is null.
            // CONTRACT_AMOUNT adds vehicle price, accessory due, agent due and insurance due, each
            // NVL'd to 0 when no row joined: 100000 + 5000 + 350 with no insurance row gives
            // 105350. Returns and received amounts are not part of it. NVL(x.IS_ENABLE,'1') keeps
            // sub orders with no joined row, but a joined row that is disabled filters the whole
            // sub order row out.
            sql.Sql(@"SELECT A.SALE_ORDER_D_ID, /*销售子单ID*/
                               A.FACT_PRICE, /*车辆价格*/
                               A.RECEIVED_AMOUNT, /*已收金额*/
                               A.PRE_DESPOIST, /*预收订金*/
                               A.RECEIVED_DESPOIST, /*已收订金*/
                               A.LOAN_POUNDAGE, /*按揭手续费*/
                               A.RECEIVED_LOAN_POUNDAGE, /*已收按揭手续费*/
                               A.LOAN_BANK_PAY, /*按揭手首付*/
                               A.LOAN_AMOUNT, /*按揭款*/
                               B.SUM_DUE_AMOUNT, /*精品  应收总费用*/
                               B.FACT_AMOUNT, /*精品  实收费用*/
                               B.CAN_PRESENT_AMOUNT, /*精品  可赠送金额*/
                               B.PERSENT_AMOUNT, /*精品  赠送金额*/
                               C.RETURN_AMOUNT, /*精品退货  退货金额*/
                               D.AGENT_DUE_AMOUNT, /*车务代办  车务应收金额*/
                               D.RECEIVED_AMOUNT AS AGENT_RECEIVED_AMOUNT, /*车务代办  已收金额*/
                               SO.INSURE_DUE_AMOUNT, /*保险 应收款*/
                               SO.INSURE_RECEIVED_AMOUNT, /*保险 已收款*/
NVL(A.FACT_PRICE,0)+NVL(B.SUM_DUE_AMOUNT,0)+NVL(D.AGENT_DUE_AMOUNT,0)+NVL(SO.INSURE_DUE_AMOUNT,0) CONTRACT_AMOUNT
                          FROM T_VE_BU_SALE_ORDER_D A /*合同明细*/
                          LEFT JOIN T_VE_BU_SALE_ORDER_ACCE B /*精品销售单*/
                        ON A.SALE_ORDER_D_ID = B.SALE_ORDER_D_ID
                          LEFT JOIN T_VE_BU_SALE_ACCE_RETURN C /*精品销售退货单*/
                        ON A.SALE_ORDER_D_ID = C.SALE_ORDER_D_ID
                        AND C.RETRUN_SALE_STATE IS NULL /*精品退货状态*/
                          LEFT JOIN T_VE_BU_SALE_ORDER_AGENT D /*代办服务销售单*/
                        ON A.SALE_ORDER_D_ID = D.SALE_ORDER_D_ID
                          LEFT JOIN T_VE_BU_INSURE_SALE_ORDER SO /*保险*/
                        ON A.SALE_ORDER_D_ID = SO.SALE_ORDER_D_ID
                         WHERE A.IS_ENABLE = '1'
                           AND NVL(B.IS_ENABLE, '1') = '1'
                           AND NVL(C.IS_ENABLE, '1') = '1'
                           AND NVL(D.IS_ENABLE, '1') = '1'
                        ");
            // The key filter is appended after the enabled checks and binds the SALE_ORDER_D_ID
            // validated above.
            sql.Sql("SALE_ORDER_D_ID", "   AND A.SALE_ORDER_D_ID = @SALE_ORDER_D_ID");
            return sql.Query(dicParam, tran);//这里需带入事务对象否则会导致数据更新不一致 
        }
    }    
}
