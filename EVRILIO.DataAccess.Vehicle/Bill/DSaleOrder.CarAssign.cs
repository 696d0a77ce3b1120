/*
 * Provides the Oracle SQL for assigning vehicles to sale order details and releasing them, run
 * through SqlQueryParser with string-keyed parameter dictionaries. The update methods use
 * optimistic concurrency. Each WHERE clause matches the caller's UPDATE_CONTROL_ID, and each SET
 * replaces it with a fresh SYS_GUID(), so a row read earlier can be changed only once with that
 * value. The query methods return the current UPDATE_CONTROL_ID of order details or store cars,
 * which callers can pass back into those updates within the same DbTransaction. Assigning writes
 * the VIN and car fields onto a detail row and marks the store car; freeing clears both.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;
using EVRILIO.Tools.DataHandle;
using VELTALIX.TEC.Data;
using EVRILIO.DataAccess.Common;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    /// <summary>
    /// 销售订单数据层
    /// </summary>
    public partial class DSaleOrder
    {
        /// <summary>
        /// 更新专营店配车
        /// </summary>
        /// <param name="tran">事物</param>
        /// <param name="dicParam">参数</param>
        /// <returns></returns>
        public int UpdateFreeAssign(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Resets the car in T_MDM_DLR_CAR_STORE to unassigned ('0' with no order code). The
            // {0} placeholder takes exactly one key condition, chosen below. Because
            // UPDATE_CONTROL_ID is both matched and regenerated, a caller holding a stale value
            // matches no row.
            string sql = @"UPDATE T_MDM_DLR_CAR_STORE A
                 SET A.ASSIGN_STATE      = '0' /*专营店销售配车状态*/,
                     A.ASSIGN_ORDER_CODE = NULL /*专营店销售配车关联单号*/,
                     A.LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/,
                     A.MODIFIER          = @MODIFIER /*最后更新人员*/,
                     A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
               WHERE A.IS_ENABLE = '1'
                 {0}
                 AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID /*并发控制字段*/";

            string code1 = " AND A.CAR_ID=@CAR_ID ";
            string code2 = " AND A.VIN=@VIN ";

            // CAR_ID wins when both keys are present. A dictionary holding CAR_ID, VIN, MODIFIER
            // and UPDATE_CONTROL_ID yields "... AND A.CAR_ID=@CAR_ID AND
            // A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID", and VIN is ignored.
            if (dicParam.ContainsKey("CAR_ID"))
            {
                sql = string.Format(sql, code1);
                // The trailing names are the dictionary keys bound into the statement. They follow
                // the @ names of the chosen SQL, so VIN is listed only in the VIN branch.
                return SqlQueryParser.Update(sql, dicParam, tran, "MODIFIER", "CAR_ID", "UPDATE_CONTROL_ID");
            }
            else if (dicParam.ContainsKey("VIN"))
            {
                sql = string.Format(sql, code2);
                return SqlQueryParser.Update(sql, dicParam, tran, "MODIFIER", "VIN", "UPDATE_CONTROL_ID");
            }
            // With neither CAR_ID nor VIN present, the method returns 0 without running any SQL.
            return 0;
        }

        /// <summary>
        /// 更新专营店车籍配车状态
        /// </summary>
        /// <param name="tran">事物</param>
        /// <param name="dicParam">参数</param>
        /// <returns></returns>
        public int UpdateDLRFreeAssign(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Performs the same release as UpdateFreeAssign, but against T_VE_DLR_CAR_STORE. It
            // also sets MOVE_STATE to 'PM910' and restricts the row to the dealer given by DLR_ID,
            // so both branches bind DLR_ID.
            string sql = @"UPDATE T_VE_DLR_CAR_STORE A
                 SET A.ASSIGN_STATE      = '0' /*专营店销售配车状态*/,
                     A.ASSIGN_ORDER_CODE = NULL /*专营店销售配车关联单号*/,
                     A.MOVE_STATE='PM910'/*流转状态*/,
                     A.LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/,
                     A.MODIFIER          = @MODIFIER /*最后更新人员*/,
                     A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
               WHERE A.IS_ENABLE = '1'
                 {0}
                 AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID /*并发控制字段*/
                 AND A.DLR_ID=@DLR_ID/*专营店id*/";

            string code1 = " AND A.CAR_ID=@CAR_ID ";
            string code2 = " AND A.VIN=@VIN ";

            // Key selection mirrors UpdateFreeAssign: CAR_ID first, otherwise VIN, and 0 without
            // touching the database when neither is present.
            if (dicParam.ContainsKey("CAR_ID"))
            {
                sql = string.Format(sql, code1);
                return SqlQueryParser.Update(sql, dicParam, tran, "MODIFIER", "CAR_ID", "UPDATE_CONTROL_ID", "DLR_ID");
            }
            else if (dicParam.ContainsKey("VIN"))
            {
                sql = string.Format(sql, code2);
                return SqlQueryParser.Update(sql, dicParam, tran, "MODIFIER", "VIN", "UPDATE_CONTROL_ID", "DLR_ID");
            }
            return 0;
        }

        /// <summary>
        /// 查询专营店库存车 for专营店配车
        /// </summary>
        /// <param name="tran">事物</param>
        /// <param name="dicParam">参数</param>
        /// <returns></returns>
        public DataTable QueryStoreCarForDlrAssign(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Finds the store car behind an order detail by joining T_VE_BU_SALE_ORDER_D to
            // T_VE_DLR_CAR_STORE on VIN, so a detail with no VIN yields no row. Only rows enabled
            // on both sides are returned.
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"SELECT OD.SALE_ORDER_D_ID,/*订单详细ID*/
                                           OD.VIN,/*VIN*/
                                           OD.CAR_ID,/*CAR_ID*/
                                           OD.CAR_CONFIG_ID,/*车配置ID*/
                                           OD.CAR_COLOR_ID,/*车色ID*/
                                           OD.CAR_INCOLOR_ID,/*内色ID*/
                                           OD.CAR_BRAND_CODE,/*品牌编码*/
                                           C.UPDATE_CONTROL_ID/*库存车更新标志*/
                                      FROM T_VE_BU_SALE_ORDER_D OD
                                      JOIN T_VE_DLR_CAR_STORE C ON C.VIN = OD.VIN 
                                     WHERE OD.IS_ENABLE = '1'
                                       AND C.IS_ENABLE = '1'
                                    ");
            // Each optional filter is registered under the key of the parameter it binds. All of
            // them start with AND because the base text already ends in a WHERE clause.
            parser.Sql("SALE_ORDER_D_ID", "   AND OD.SALE_ORDER_D_ID = @SALE_ORDER_D_ID/**/");
            parser.Sql("VIN", "   AND OD.VIN = @VIN/**/");
            // DLR_ID narrows the store side, which keeps the same VIN held in another dealer's
            // store out of the result.
            parser.Sql("DLR_ID", "   AND C.DLR_ID=@DLR_ID/**/");
            // The returned C.UPDATE_CONTROL_ID is the store car's version, the value
            // UpdateDLRFreeAssign compares against when releasing that car.
            DataTable dt = parser.Query(dicParam, tran);
            return dt;
        }

        /// <summary>
        /// 更新专营店车籍配车
        /// </summary>
        /// <param name="tran">事物</param>
        /// <param name="dicParam">参数</param>
        /// <returns></returns>
        public int UpdateAssign(DbTransaction tran, IDictionary<string, string> dicParam)
        {

            //检查参数
            DictionaryCheck.CheckStringNoEmpty(dicParam, "ASSIGN_ORDER_CODE", "专营店销售配车关联单号");
            // All five keys are validated through DictionaryCheck before any SQL is built.
            DictionaryCheck.CheckStringNoEmpty(dicParam, "MODIFIER", "最后更新人员");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "CAR_ID", "车籍ID");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "VIN", "VIN");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "UPDATE_CONTROL_ID", "并发控制字段");
            // A missing or empty ASSIGN_STATE defaults to "1". The default is written into the
            // caller's dictionary, so it is still there after the call returns.
            if (dicParam.SafeGet("ASSIGN_STATE").IsNullOrEmpty())
                dicParam["ASSIGN_STATE"] = "1"; //专营店销售配车状态
            // Marks the T_MDM_DLR_CAR_STORE row as assigned to ASSIGN_ORDER_CODE. Unlike the free
            // methods, it requires CAR_ID and VIN to match together, along with the current
            // UPDATE_CONTROL_ID.
            string sql = @"UPDATE T_MDM_DLR_CAR_STORE A
                 SET A.ASSIGN_STATE      = @ASSIGN_STATE /*专营店销售配车状态*/,
                     A.ASSIGN_ORDER_CODE = @ASSIGN_ORDER_CODE /*专营店销售配车关联单号*/,
                     A.LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/,
                     A.MODIFIER          = @MODIFIER /*最后更新人员*/,
                     A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
               WHERE A.IS_ENABLE = '1'
                 AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID /*并发控制字段*/
                 AND A.CAR_ID= @CAR_ID 
                 AND A.VIN = @VIN";
            // ASSIGN_STATE is bound as a parameter here, whereas the free methods hard-code '0'.
            int i = SqlQueryParser.Update(sql, dicParam, tran, "ASSIGN_STATE", "ASSIGN_ORDER_CODE", "MODIFIER", "CAR_ID", "VIN", "UPDATE_CONTROL_ID");
            return i;
        }

        /// <summary>
        ///  更新销售子订单配车
        /// </summary>
        /// <param name="tran">事物</param>
        /// <param name="dicParam">参数</param>
        /// <returns></returns>
        public int UpdateSaleOrderDAssign(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Writes the chosen car onto one order detail. VIN, CAR_ID, configuration, colours and
            // advice price come from dicParam, while ASSIGN_DATE and LAST_UPDATED_DATE take the
            // database clock. The row is found by SALE_ORDER_D_ID plus its current
            // UPDATE_CONTROL_ID, and the ten listed keys are the ones bound.
            int i = SqlQueryParser.Update(@"UPDATE T_VE_BU_SALE_ORDER_D A /*销售订单明细*/
                 SET A.VIN                 = @VIN, /*VIN*/
                     A.CAR_ID              = @CAR_ID, /*CAR_ID*/
A.CAR_CONFIG_ID              = @CAR_CONFIG_ID, /*CAR_CONFIG_ID*/
A.CAR_COLOR_ID              = @CAR_COLOR_ID, /*CAR_COLOR_ID*/
A.CAR_INCOLOR_ID              = @CAR_INCOLOR_ID, /*CAR_INCOLOR_ID*/
A.ADVICE_PRICE              = @ADVICE_PRICE, /*ADVICE_PRICE*/
                     A.ASSIGN_EMP_NO       = @ASSIGN_EMP_NO, /*配车人*/
                     A.ASSIGN_DATE         =SYSDATE,/*配车时间*/
                     A.MODIFIER            = @MODIFIER, /*最后更新人员*/
                     A.LAST_UPDATED_DATE   = SYSDATE, /*最后更新时间*/
                     A.UPDATE_CONTROL_ID   = SYS_GUID() /*并发控制字段*/
               WHERE A.IS_ENABLE = '1' /*是否可用*/
                 AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID/*更新标志*/
                 AND A.SALE_ORDER_D_ID = @SALE_ORDER_D_ID/*明细ID*/", dicParam, tran, "VIN", "CAR_ID", "ASSIGN_EMP_NO", "MODIFIER", "UPDATE_CONTROL_ID", "SALE_ORDER_D_ID", "CAR_CONFIG_ID", "CAR_COLOR_ID", "CAR_INCOLOR_ID", "ADVICE_PRICE");

            return i;
        }

        /// <summary>
        /// 更新销售子订单配车 For-Free
        /// </summary>
        /// <param name="tran">事物</param>
        /// <param name="dicParam">参数</param>
        /// <returns></returns>
        public int UpdateSaleOrderDFA(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Detaches the car from an order detail. Oracle stores an empty string literal as
            // NULL, so VIN, CAR_ID and ASSIGN_EMP_NO end up NULL, while configuration, colours and
            // price keep their values. Only details still in SALE_ORDER_STATE '01' are changed; a
            // detail in another state, or one with a stale UPDATE_CONTROL_ID, matches no row.
            int i = SqlQueryParser.Update(@"UPDATE T_VE_BU_SALE_ORDER_D A /*销售订单明细*/
                    SET A.VIN               = '', /*VIN*/
                        A.CAR_ID            = '', /*CAR_ID*/
                        A.ASSIGN_EMP_NO     = '', /*配车人*/
                        A.ASSIGN_DATE       =NULL,/*配车时间*/
                        A.MODIFIER          = @MODIFIER, /*最后更新人员*/
                        A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                        A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                  WHERE A.IS_ENABLE = '1' /*是否可用*/
                    AND A.SALE_ORDER_STATE='01' 
                    AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                    AND A.SALE_ORDER_D_ID = @SALE_ORDER_D_ID", dicParam, tran, "MODIFIER", "UPDATE_CONTROL_ID", "SALE_ORDER_D_ID");
            return i;
        }

        /// <summary>
        /// 插入日志
        /// </summary>
        /// <param name="tran">事物</param>
        /// <param name="dicParam">参数</param>
        /// <returns></returns>
        public int InsertSaleOrderLog(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Inserts a new row into T_VE_BU_SALE_ORDER_D. Both its SALE_ORDER_D_ID and its
            // UPDATE_CONTROL_ID come from SYS_GUID(), so the caller does not supply them. USER_ID
            // fills both CREATOR and MODIFIER. SALE_DATE and PRE_DELIVER_DATE must be text in
            // YYYY/MM/DD form for TO_DATE to parse.
            int i = SqlQueryParser.Update(@"INSERT INTO T_VE_BU_SALE_ORDER_D A /*销售订单明细*/
                (A.SALE_ORDER_D_ID,
                 A.SALE_ORDER_ID,
                 A.CAR_CUST_ID,
                 A.SUB_SALE_ORDER_CODE,
                 A.CAR_CONFIG_ID,
                 A.CAR_COLOR_ID,
                 A.CAR_INCOLOR_ID,
                 A.FACT_PRICE,
                 A.ADVICE_PRICE,
                 A.PRE_DESPOIST,
                 A.SALE_ORDER_STATE,
                 A.SALE_DATE,
                 A.PRE_DELIVER_DATE,
                 A.SALE_DLR_ID,
                 A.CAR_BRAND_CODE,
                 A.CREATOR,
                 A.CREATED_DATE,
                 A.MODIFIER,
                 A.LAST_UPDATED_DATE,
                 A.IS_ENABLE,
                 A.UPDATE_CONTROL_ID)
              VALUES
                (SYS_GUID(), /*SALE_ORDER_D_ID:销售子单ID*/
                 @SALE_ORDER_ID, /*SALE_ORDER_ID:销售单ID*/
                 @CAR_CUST_ID, /*CAR_CUST_ID:车主客户ID*/
                 @SUB_SALE_ORDER_CODE, /*SUB_SALE_ORDER_CODE:销售子订单号*/
                 @CAR_CONFIG_ID, /*CAR_CONFIG_ID:车型配置ID*/
                 @CAR_COLOR_ID, /*CAR_COLOR_ID:车身颜色ID*/
                 @CAR_INCOLOR_ID, /*CAR_INCOLOR_ID:内饰颜色ID*/
                 @FACT_PRICE, /*FACT_PRICE:实际销售价*/
                 @ADVICE_PRICE, /*ADVICE_PRICE:建议销售价*/
                 @PRE_DESPOIST, /*PRE_DESPOIST:预收订金*/
                 @SALE_ORDER_STATE, /*SALE_ORDER_STATE:子订单状态*/
                 TO_DATE(@SALE_DATE, 'YYYY/MM/DD'), /*SALE_DATE:销售日期*/
                 TO_DATE(@PRE_DELIVER_DATE, 'YYYY/MM/DD'), /*PRE_DELIVER_DATE:预交车日期*/
                 @SALE_DLR_ID, /*SALE_DLR_ID:销售专营店ID*/
                 @CAR_BRAND_CODE, /*CAR_BRAND_CODE:品牌编码*/
                 @USER_ID, /*CREATOR:创建人*/
                 SYSDATE, /*CREATED_DATE:创建时间*/
                 @USER_ID, /*MODIFIER:最后更新人员*/
                 SYSDATE, /*LAST_UPDATED_DATE:最后更新时间*/
                 @IS_ENABLE, /*IS_ENABLE:是否可用*/
                 SYS_GUID() /*UPDATE_CONTROL_ID:并发控制字段*/)", dicParam, tran, "SALE_ORDER_ID", "CAR_CUST_ID", "SUB_SALE_ORDER_CODE", "CAR_CONFIG_ID", "CAR_COLOR_ID", "CAR_INCOLOR_ID", "FACT_PRICE", "ADVICE_PRICE", "PRE_DESPOIST", "SALE_ORDER_STATE", "SALE_DATE"
              , "PRE_DELIVER_DATE", "SALE_DLR_ID", "CAR_BRAND_CODE", "USER_ID", "IS_ENABLE");
            return i;
        }

        /// <summary>
        /// 配车时,存储过程用于判断销售订单是否有变化（被其他人修改了）
        /// </summary>
        /// <param name="tran">事物</param>
        /// <param name="dicParam">参数</param>
        /// <returns></returns>
        public DataTable QuerySaleOrderCanAssign(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Returns a single row holding 1 when the order detail still has the caller's
            // UPDATE_CONTROL_ID, and an empty table when it has been changed since it was read.
            SqlQueryParser sql = new SqlQueryParser();
            sql.Sql(@"SELECT 1
                        FROM T_VE_BU_SALE_ORDER_D O
                        ");
            // The WHERE keyword lives in the SALE_ORDER_D_ID fragment, and the UPDATE_CONTROL_ID
            // fragment registered after it continues that clause with AND. No IS_ENABLE filter is
            // applied here, unlike in QuerySaleOrderCanAssignCar.
            sql.Sql("SALE_ORDER_D_ID", "WHERE O.SALE_ORDER_D_ID=@SALE_ORDER_D_ID");
            sql.Sql("UPDATE_CONTROL_ID", "AND O.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
            return sql.Query(dicParam, tran);
        }

        /// <summary>
        /// 专营店配车时,存储过程用于判断库存车是否有变化（被其他人修改了）
        /// </summary>
        /// <param name="tran">事物</param>
        /// <param name="dicParam">参数</param>
        /// <returns></returns>
        public DataTable QueryStoreCarForFreeAssign(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            try
            {
                // Uses the same join as QueryStoreCarForDlrAssign, but against T_MDM_DLR_CAR_STORE
                // and with no dealer filter. That is the table UpdateFreeAssign and UpdateAssign
                // write, so the returned UPDATE_CONTROL_ID is the version those two methods
                // compare.
                SqlQueryParser parser = new SqlQueryParser();
                parser.Sql(@"SELECT OD.SALE_ORDER_D_ID,/*订单详细ID*/
                               OD.VIN,/*VIN*/
                               OD.CAR_ID,/*CAR_ID*/
                               OD.CAR_CONFIG_ID,/*车配置ID*/
                               OD.CAR_COLOR_ID,/*车色ID*/
                               OD.CAR_INCOLOR_ID,/*内色ID*/
                               OD.CAR_BRAND_CODE,/*品牌编码*/
                               C.UPDATE_CONTROL_ID/*库存车更新标志*/
                          FROM T_VE_BU_SALE_ORDER_D OD
                          JOIN T_MDM_DLR_CAR_STORE C ON C.VIN = OD.VIN
                         WHERE OD.IS_ENABLE = '1'
                           AND C.IS_ENABLE = '1'
                        ");
                parser.Sql("SALE_ORDER_D_ID", "   AND OD.SALE_ORDER_D_ID = @SALE_ORDER_D_ID/**/");
                // VIN is matched on the store side; because of the VIN join, this filters OD.VIN
                // to the same value.
                parser.Sql("VIN", "   AND C.VIN = @VIN/**/");
                DataTable dt = parser.Query(dicParam, tran);
                return dt;
            }
            catch (Exception ex)
            {
             
                // Any failure is rethrown as a plain Exception carrying only the prefixed message.
                // The original exception is not attached as InnerException, so its type and stack
                // trace do not reach callers.
                throw new Exception("系统出现异常："+ex.Message);
            }
        }

        /// <summary>
        /// 获取历史预分配车籍
        /// </summary>
        /// <param name="dicParam">参数</param>
        /// <returns></returns>
        public DataTable QueryPreAssignHistory(IDictionary<string, string> dicParam)
        {
            // Runs with a null transaction, so callers need no DbTransaction to read the history.
            SqlQueryParser parser = new SqlQueryParser();
            // Only log rows with OPERATE_TYPE '3' are read. Both joins are inner joins, so a log
            // row is left out of the history if its configuration and colours have no enabled
            // match in V_VE_OEM_PRODUCT, or if its BUY_CUST_ID has no T_MDM_DLR_CUST_INFO record.
            parser.Sql(@"SELECT L.SALE_ORDER_LOG_ID, /*销售订单日志ID*/
       L.SALE_ORDER_D_ID, /*销售子单ID*/
       L.SALE_ORDER_CODE, /*销售单编号*/
       L.SUB_SALE_ORDER_CODE, /*销售子订单号*/
       L.CAR_CONFIG_ID, /*车型配置ID*/
       VM.CAR_CONFIG_CODE, /*车型配置*/
       L.CAR_COLOR_ID, /*车身颜色ID*/
       VM.CAR_COLOR_NAME, /*车身颜色*/
       L.CAR_INCOLOR_ID, /*内饰颜色ID*/
       VM.CAR_INCOLOR_NAME, /*内饰颜色*/
       L.VIN, /*VIN码*/
       L.OPERATE_TYPE, /*操作类型*/
       L.OPERATE_DATE, /*操作时间*/
       L.OPERATOR, /*操作人*/
       L.BUY_CUST_ID, /*购车客户*/
       CU.CUST_NAME, /*客户名*/
       L.LINK_ORDER_ID, /*关联单据ID*/
       L.REMARK, /*备注*/
       L.DLR_ID, /*专营店ID*/
       L.CAR_BRAND_CODE, /*品牌编码*/
       VM.CAR_BRAND_CN, /*品牌*/
       L.CREATOR, /*创建人*/
       L.CREATED_DATE, /*创建时间*/
       L.MODIFIER, /*最后更新人员*/
       L.LAST_UPDATED_DATE, /*最后更新时间*/
       L.IS_ENABLE, /*是否可用*/
       L.SDP_USER_ID, /*SDP用户ID*/
       L.SDP_ORG_ID, /*SDP组织ID*/
       L.UPDATE_CONTROL_ID /*并发控制字段*/
  FROM T_VE_BU_SALE_ORDER_LOG L  
  INNER JOIN V_VE_OEM_PRODUCT VM
    ON VM.CAR_CONFIG_ID = L.CAR_CONFIG_ID /*视图*/
   AND VM.CAR_COLOR_ID = L.CAR_COLOR_ID
   AND VM.CAR_INCOLOR_ID = L.CAR_INCOLOR_ID
   AND VM.IS_ENABLE = '1'
  JOIN T_MDM_DLR_CUST_INFO CU ON CU.DLR_CUST_NO = L.BUY_CUST_ID
 WHERE L.OPERATE_TYPE = '3'
                        ");
            parser.Sql("DLR_ID", "  AND L.DLR_ID=@DLR_ID/**/");
            parser.Sql("IS_ENABLE", "  AND L.IS_ENABLE=@IS_ENABLE/**/");
            parser.Sql("SALE_ORDER_D_ID", " AND L.SALE_ORDER_D_ID=@SALE_ORDER_D_ID");
            parser.Sql("SALE_ORDER_CODE", " AND L.SALE_ORDER_CODE=@SALE_ORDER_CODE");
            return parser.Query(dicParam, null);
        }
      

        /// <summary>
        /// 提交预分配时,判断车是否已分配(被其他人修改了),存储过程使用
        /// </summary>
        /// <param name="tran">事物</param>
        /// <param name="dicParam">参数</param>
        /// <returns></returns>
        public DataTable QuerySaleOrderCanAssignCar(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Returns a row of 1 when the enabled order detail already carries a VIN; the OR makes
            // the condition true for any non-NULL VIN. Paired with UPDATE_CONTROL_ID, an empty
            // result means either that no car is set or that the detail has changed since the
            // caller read it.
            SqlQueryParser sql = new SqlQueryParser();
            sql.Sql(@"SELECT 1 FROM T_VE_BU_SALE_ORDER_D D
                        WHERE D.IS_ENABLE='1'
                        AND (D.VIN<>'' OR D.VIN IS NOT NULL)
                        ");
            sql.Sql("SALE_ORDER_D_ID", "AND D.SALE_ORDER_D_ID=@SALE_ORDER_D_ID");
            sql.Sql("UPDATE_CONTROL_ID", " AND D.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
            return sql.Query(dicParam, tran);
        }

        /// <summary>
        /// 销售订单导出
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable ExportSaleOrder(IDictionary<string, string> dicParam)
        {
            // Builds the sale-order export. The inner query is wrapped in SELECT ROWNUM ... FROM
            // (...) AA because Oracle assigns ROWNUM before ORDER BY within a single query.
            // Numbering the outer rows gives 序号 the values 1, 2, 3 and so on in creation-date
            // order.
            SqlQueryParser sql = new SqlQueryParser();
            sql.Sql("SELECT ROWNUM 序号,AA.* FROM (");
            // The Chinese aliases become the DataTable column names, which serve as the export
            // headers. The three scalar subqueries turn the SALE_ORDER_STATE, ABNORMAL_TYPE and
            // ABNORMAL_STATE codes into display names from T_CYVATRA_LOOKUP_VALUE, each under its
            // own lookup type. The LEFT JOINs keep a detail even when its configuration, colour,
            // customer, dealer or employee is missing, showing NULL in those columns.
            sql.Sql(@"SELECT 
       DLR.DLR_SHORT_NAME 网点名称,
       B.SALE_ORDER_CODE 订单编号,
       A.SALE_CONTRACT_CODE 合同编号,
       E.CUST_NAME 客户名称,
       C.CAR_BRAND_CN 品牌编码,
       C.SMALL_CAR_TYPE_CN 车型名称,
       C.SMALL_CAR_TYPE_CODE 车型编号,
       COL.CAR_COLOR_NAME 车身颜色,
       INCOL.CAR_INCOLOR_NAME 内饰颜色,
       D.EMP_NAME 销售顾问,
       (SELECT TML.LOOKUP_VALUE_NAME
          FROM T_CYVATRA_LOOKUP_VALUE TML
         WHERE TML.LOOKUP_TYPE_CODE = 'VE0020'
           AND TML.LOOKUP_VALUE_CODE = A.SALE_ORDER_STATE) 子订单状态,
       (SELECT TML.LOOKUP_VALUE_NAME
          FROM T_CYVATRA_LOOKUP_VALUE TML
         WHERE TML.LOOKUP_TYPE_CODE = 'VE0021'
           AND TML.LOOKUP_VALUE_CODE = A.ABNORMAL_TYPE) 异常类型,
       (SELECT TML.LOOKUP_VALUE_NAME
          FROM T_CYVATRA_LOOKUP_VALUE TML
         WHERE TML.LOOKUP_TYPE_CODE = 'VE0022'
           AND TML.LOOKUP_VALUE_CODE = A.ABNORMAL_STATE) 异常状态,
       A.FACT_PRICE      销售价格,
       A.RECE_CONTRACT_PRICE 已收合同款,
       A.VIN                 VIN码,
       A.PRE_DESPOIST        应收订金,
       A.RECEIVED_DESPOIST   已收订金,
       B.SALE_ORDER_DATE     下单日期,
       DD.EMP_NAME           修改人,
       A.LAST_UPDATED_DATE 修改时间 
  FROM T_VE_BU_SALE_ORDER_D A /*销售订单明细*/
  INNER JOIN T_VE_BU_SALE_ORDER B
    ON A.SALE_ORDER_ID = B.SALE_ORDER_ID /*销售订单*/
  LEFT JOIN V_VE_BASE_CARTYPECONFIG C ON A.CAR_CONFIG_ID = C.CAR_CONFIG_ID  /*车型配置视图*/
  LEFT JOIN T_MDM_CAR_COLOR COL ON   A.CAR_COLOR_ID = COL.CAR_COLOR_ID /*车身颜色*/ 
  LEFT JOIN T_MDM_CAR_INCOLOR INCOL ON   A.CAR_INCOLOR_ID = INCOL.CAR_INCOLOR_ID /*内饰颜色*/
  LEFT JOIN T_MDM_DLR_CUST_INFO E
    ON B.BUY_CUST_ID = E.DLR_CUST_NO /*客户信息*/
  LEFT JOIN V_CYVATRA_DLR_ORG_VE DLR
    ON DLR.DLR_ID = B.DLR_ID /*专营店基本信息*/
  LEFT JOIN T_MDM_ORG_EMPLOYEE D
    ON B.CA_EMP_ID = D.EMP_ID
  LEFT JOIN T_MDM_ORG_ACCOUNT AC
    ON A.MODIFIER = AC.LOGIN_ID
  LEFT JOIN T_MDM_ORG_EMPLOYEE DD
    ON AC.EMP_ID = DD.EMP_ID
 WHERE A.IS_ENABLE = '1'
   AND B.IS_ENABLE = '1' ");
            sql.Sql("SALE_ORDER_D_ID", "            AND A.SALE_ORDER_D_ID = @SALE_ORDER_D_ID");
            sql.Sql("SUB_SALE_ORDER_CODE", "            AND A.SUB_SALE_ORDER_CODE = @SUB_SALE_ORDER_CODE");
            sql.Sql("SALE_ORDER_ID", "            AND B.SALE_ORDER_ID = @SALE_ORDER_ID");
            sql.Sql("SALE_ORDER_CODE", "            AND B.SALE_ORDER_CODE = @SALE_ORDER_CODE");
            sql.Sql("CA_EMP_ID_LIST", "            AND B.CA_EMP_ID IN (@CA_EMP_ID_LIST)");
            sql.Sql("CA_EMP_ID", "            AND B.CA_EMP_ID = @CA_EMP_ID");
            sql.Sql("BUY_CUST_ID", "            AND B.BUY_CUST_ID = @BUY_CUST_ID");
            sql.Like("CUST_NAME", "            AND E.CUST_NAME LIKE @CUST_NAME");
            sql.Sql("SALE_ORDER_STATE", "            AND A.SALE_ORDER_STATE = @SALE_ORDER_STATE");
            sql.Sql("ABNORMAL_TYPE", "            AND A.ABNORMAL_TYPE = @ABNORMAL_TYPE");
            // Start and end dates are text in YYYY-MM-DD form. One day is added to the end date:
            // an end day D becomes the midnight after D, so orders placed at any time on D are
            // included.
            sql.Sql("SALE_ORDER_DATE_START", "            AND B.SALE_ORDER_DATE >= TO_DATE(@SALE_ORDER_DATE_START, 'YYYY-MM-DD')");
            sql.Sql("SALE_ORDER_DATE_END", "            AND B.SALE_ORDER_DATE <= TO_DATE(@SALE_ORDER_DATE_END, 'YYYY-MM-DD')+1");
            sql.Sql("DLR_ID", "            AND B.DLR_ID = @DLR_ID");
            sql.Sql("CAR_CUST_ID", "            AND A.CAR_CUST_ID = @CAR_CUST_ID");
            sql.Sql("SALE_TYPE_ID", "            AND B.SALE_TYPE_ID = @SALE_TYPE_ID");
            sql.Sql("ABNORMAL_TYPE", "            AND A.ABNORMAL_TYPE = @ABNORMAL_TYPE");
            sql.Sql("VIN", "            AND A.VIN = @VIN");
            // When DAYS is '0', the second branch of the OR is true and no age filter applies. Any
            // other value keeps only details without a contract code whose order date is at least
            // that many calendar days before today. With DAYS '7', an order placed six days ago is
            // dropped and one placed seven days ago is kept.
            sql.Sql("DAYS", "            AND ((@DAYS <> '0' AND A.SALE_CONTRACT_CODE IS NULL AND ( TRUNC( SYSDATE) - TRUNC(B.SALE_ORDER_DATE))>= @DAYS) OR (@DAYS ='0' AND 1=1))");
            // ContainsKey is checked first so that a dictionary without CanPreAssignCar does not
            // throw on the indexer. When the value is "1", only details in state '01' that have
            // received some contract payment are exported.
            if (dicParam.ContainsKey("CanPreAssignCar") && dicParam["CanPreAssignCar"] == "1") 
            {
                sql.Sql(" AND (A.RECE_CONTRACT_PRICE >0 AND A.SALE_ORDER_STATE='01')");
            }
            // The sort sits inside the wrapped subquery so that ROWNUM follows it, listing the
            // oldest orders first.
            sql.Sql(" ORDER BY B.Created_Date ASC");
            sql.Sql(" ) AA");
            // Runs with a null transaction, like QueryPreAssignHistory, so the export needs no
            // DbTransaction.
            return sql.Query(dicParam, null);
        }
    }
}
