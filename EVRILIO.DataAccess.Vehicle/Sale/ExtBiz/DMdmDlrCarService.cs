/*
 * Reads and writes dealer after-sales vehicle rows in T_MDM_DLR_CAR_SERVICE and car-owner rows in
 * T_MDM_DLR_CAROWNER_CUST, and runs yes/no checks against sale return orders, outbound store
 * details, the car type hierarchy, repair orders and new-car preparation. It also calls several
 * stored procedures through a text descriptor. Each method builds its own SqlQueryParser or calls
 * its static Update or CallStoredProcedure, so the methods share no state between calls. The
 * string dictionary passed in supplies every @ parameter by key, and most methods hand the
 * optional transaction through to the query. UPDATE_CONTROL_ID works as a row version:
 * QueryCarServiceBySaleReturn returns it and UpdateCarServiceBySaleReturn must match it.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using EVRILIO.Tools;  
using EVRILIO.Tools.DataHandle;

namespace EVRILIO.DataAccess.Vehicle.Sale.ExtBiz
{
    /// <summary>
    /// 售后车
    /// </summary>
    public class DMdmDlrCarService
    {

        /// <summary>
        /// 根据VIN查询售后车信息
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable GetDlrCarServiceByVin(IDictionary<string, string> dicParam)
        {
            //参数检查
            if (!dicParam.ContainsKey("VIN")
                || string.IsNullOrEmpty(dicParam["VIN"]))
            {
                // Reached when the VIN key is absent or holds null or an empty string, so the
                // unfiltered SELECT is never run. A null dicParam fails earlier, on ContainsKey,
                // with a NullReferenceException.
                throw new DataAccessException("获取售后车信息未传入VIN码！");
            }

            DataTable dtbResult = null;
            SqlQueryParser sqp = new SqlQueryParser();

            // The WHERE 1=1 stub lets every later fragment start with AND. The VIN and IS_ENABLE
            // fragments are tied to dictionary keys of the same name, so disabled rows come back
            // too unless the caller passes IS_ENABLE.
            sqp.Sql(@" SELECT 
                T.VIN,
                T.DLR_ID,
                T.SEC_DLR_CODE,
                T.SE_CAR_SERIES_CODE,
                T.SE_CAR_TYPE_CODE,
                T.FIRST_MAINTAIN_MILEAGE,
                T.FIRST_MAINTAIN_DATE,
                T.LAST_CHECK_DATE,
                T.CAR_STATE,
                T.CAR_SERVICE_CODE,
                T.BACK_NUMBER,
                T.SA_ID,
                T.CUST_COME_TYPE,
                T.BUY_CARUSE_CODE,
                T.CAR_ID,
                T.SEC_DLR_ID,
                T.INVOICE_DATE,
                T.INVOICE_NO,
                T.IS_ENABLE,
                T.CAR_SERVICE_ID,
                T.UPDATE_CONTROL_ID 
                FROM T_MDM_DLR_CAR_SERVICE T
                                   WHERE 1=1 ")
                                   .Sql("VIN", " AND T.VIN= @VIN ")
                                   .Sql("IS_ENABLE", " AND T.IS_ENABLE= @IS_ENABLE");

            // No transaction is passed, so the read runs outside any transaction the caller may
            // hold.
            dtbResult = sqp.Query(dicParam);

            return dtbResult;
        }

        /// <summary>
        /// 查询订单中退车、保险退单
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public bool QueryIsOrderReturnByVin(IDictionary<string, string> dicParam, DbTransaction tran = null)
        {
            DataTable dtbResult = null;
            SqlQueryParser sqp = new SqlQueryParser();

            // Counts enabled sale return rows with SALE_ORDER_TYPE '1' whose VIN has at least one
            // enabled row in T_VE_BU_OUT_STORE_ORDER_D, meaning the car has already left stock.
            // The VIN fragment narrows the count to one vehicle.
            sqp.Sql(@" SELECT COUNT(1) ISRETURN 
                FROM T_VE_BU_SALE_RETURN_ORDER SR
                WHERE 1=1
                AND SR.SALE_ORDER_TYPE='1'  /*1表示退订*/
          			AND SR.IS_ENABLE='1'
					AND (SELECT COUNT(*) FROM T_VE_BU_OUT_STORE_ORDER_D OO WHERE OO.VIN=SR.VIN AND OO.IS_ENABLE='1')>0 /*已销售出库过的VIN码*/")
                      .Sql("VIN", " AND SR.VIN= @VIN ");

            dtbResult = sqp.Query(dicParam, tran);

            // COUNT yields exactly one row even when nothing matches, so the first cell holds the
            // count. "0" maps to false and any other count, such as "2", maps to true.
            if (dtbResult.Rows[0][0].ToString() == "0")
                return false;
            else
                return true;
        }

        /// <summary>
        /// 查询订单中退车、保险退单
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public bool QueryIsSaleReturnByVin(IDictionary<string, string> dicParam, DbTransaction tran = null)
        {
            DataTable dtbResult = null;
            SqlQueryParser sqp = new SqlQueryParser();

            // Same query as QueryIsOrderReturnByVin except that it counts SALE_ORDER_TYPE '2'
            // rows; the inline SQL comment about type 1 does not describe this filter.
            sqp.Sql(@" SELECT COUNT(1) ISRETURN 
                FROM T_VE_BU_SALE_RETURN_ORDER SR
                WHERE 1=1
                AND SR.SALE_ORDER_TYPE='2'  /*1表示退订*/
          			AND SR.IS_ENABLE='1'
					AND (SELECT COUNT(*) FROM T_VE_BU_OUT_STORE_ORDER_D OO WHERE OO.VIN=SR.VIN AND OO.IS_ENABLE='1')>0 /*已销售出库过的VIN码*/")
                                                                .Sql("VIN", " AND SR.VIN= @VIN ");

            dtbResult = sqp.Query(dicParam, tran);

            // The single COUNT row turns into a flag in the same way: "0" gives false, and any
            // positive count gives true.
            if (dtbResult.Rows[0][0].ToString() == "0")
                return false;
            else
                return true;
        }


        /// <summary>
        /// 根据VIN查询是否存在售后车信息
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public bool ExistDlrCarServiceByVin(IDictionary<string, string> dicParam, System.Data.Common.DbTransaction tran = null)
        {
            SqlQueryParser sqp = new SqlQueryParser();

            // Only enabled rows are counted, so a VIN whose record has IS_ENABLE '0' reports
            // false. The DLR_ID fragment further limits the check to one dealer.
            sqp.Sql(@" SELECT COUNT(1) COUNT FROM T_MDM_DLR_CAR_SERVICE T
                   WHERE IS_ENABLE = '1' ")
                    .Sql("VIN", "AND T.VIN= @VIN ")
                    .Sql("DLR_ID", " AND T.DLR_ID=@DLR_ID");

            DataTable dtbResult = sqp.Query(dicParam, tran);

            // True when at least one enabled row matches the supplied VIN and dealer filters.
            if (dtbResult.Rows[0][0].ToString() == "0")
                return false;
            else
                return true;
        }
        /// <summary>
        /// 配置表T_VE_BU_SALE_CAR_TYPE,查询大类的编码、姓名
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryCarCARSERIES(IDictionary<string, string> dicParam, System.Data.Common.DbTransaction tran = null)
        {
            SqlQueryParser sqp = new SqlQueryParser();

            // Walks the car type hierarchy through implicit inner joins: small type to middle type
            // on STD_CAR_ID, middle to large type, large type to base series, and base series to
            // car series. A small type whose chain breaks at any level yields no row.
            sqp.Sql(@"SELECT 
                    E.CAR_SERIES_CODE,
                    C.LARGE_CAR_TYPE_CODE,
                    A.SERVICE_CAR_TYPE,
					A.S_CARSERIES_CODE
                     FROM T_MDM_SMALL_CAR_TYPE A,
                    T_MDM_MIDDLE_CAR_TYPE B,
                    T_MDM_LARGE_CAR_TYPE C,
                    T_MDM_VE_BASE_SERIES D,
                    T_MDM_VE_CAR_SERIES E  
                    WHERE A.STD_CAR_ID=B.STD_CAR_ID 
                    AND B.LARGE_CAR_TYPE_ID=C.LARGE_CAR_TYPE_ID  
                    AND C.BASE_SERIES_ID=D.BASE_SERIES_ID 
                    AND D.CAR_SERIES_ID=E.CAR_SERIES_ID ")
                                        .Sql("CAR_SERVICE_CODE", " AND A.SMALL_CAR_TYPE_CODE= @CAR_SERVICE_CODE ");
            // The caller's CAR_SERVICE_CODE is matched against SMALL_CAR_TYPE_CODE, so the result
            // maps a service code to its car series, large type and service car type.
            return sqp.Query(dicParam, tran);
        }
        /// <summary>
        /// 新增售后车
        /// </summary>
        /// <param name="dicParam"></param>
        public int InsertDlrCarService(System.Data.Common.DbTransaction tran, IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqp = new SqlQueryParser();

            // The column list holds 19 columns, and the VALUES list supplies SYS_GUID() for
            // CAR_SERVICE_ID followed by 18 keyed fragments in the same order. USER_ID appears
            // twice so that it fills both CREATOR and MODIFIER. Dates must arrive as YYYY-MM-DD
            // text, or Oracle's TO_DATE raises an error. The last fragment closes the parenthesis,
            // so changing the order or count of fragments breaks the statement.
            sqp.Sql(@"INSERT INTO  T_MDM_DLR_CAR_SERVICE A 	/*售后车*/
                          (A.CAR_SERVICE_ID,A.VIN,
	                     A.DLR_CODE,
	                     A.SEC_DLR_CODE,
	                     A.SE_CAR_SERIES_CODE,
	                     A.SE_CAR_TYPE_CODE,	            
	                     A.CAR_SERVICE_CODE,
	                     A.SALE_DLR_CODE,
	                     A.DELIVERY_DLR_CODE,
	                     A.DELIVERY_DATE,
	                     A.INVOICE_NO,
	                     A.CREATOR,
	                     A.MODIFIER,
	                     A.INVOICE_DATE,
	                     A.SEC_DLR_ID,
                         A.SA_ID,
	                     A.CAR_ID,
	                     A.DLR_ID,
	                     A.BUY_CARUSE_CODE)
                          VALUES (SYS_GUID(),")
                                   .Sql("VIN", "@VIN  ,")
                                   .Sql("DLR_CODE", "@DLR_CODE  ,")
                                   .Sql("SEC_DLR_CODE", "@SEC_DLR_CODE ,")
                                   .Sql("SE_CAR_SERIES_CODE", "@SE_CAR_SERIES_CODE,")
                                   .Sql("SE_CAR_TYPE_CODE", "@SE_CAR_TYPE_CODE,")
                                   .Sql("CAR_SERVICE_CODE", "@CAR_SERVICE_CODE ,")
                                   .Sql("SALE_DLR_CODE", "@SALE_DLR_CODE   ,")
                                   .Sql("DELIVERY_DLR_CODE", "@DELIVERY_DLR_CODE  ,")
                                   .Sql("DELIVERY_DATE", "TO_DATE(@DELIVERY_DATE,'YYYY-MM-DD'),")
                                   .Sql("INVOICE_NO", "@INVOICE_NO  ,")
                                   .Sql("USER_ID", "@USER_ID ,")
                                   .Sql("USER_ID", "@USER_ID ,")
                                   .Sql("INVOICE_DATE", "TO_DATE(@INVOICE_DATE,'YYYY-MM-DD') ,")
                                   .Sql("SEC_DLR_ID", "@SEC_DLR_ID   ,")
                                   .Sql("SA_ID", "@SA_ID  ,")
                                   .Sql("CAR_ID", "@CAR_ID  ,")
                                   .Sql("DLR_ID", "@DLR_ID  ,")
                                   .Sql("BUY_CARUSE_CODE", "@BUY_CARUSE_CODE) ");

            // Returns the affected row count straight to the caller and, unlike the car-owner
            // insert, does not check it.
            int flag = sqp.Update(dicParam, tran);

            return flag;
        }

        public int UpdateCarServiceForSaleReturn(System.Data.Common.DbTransaction tran, IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqp = new SqlQueryParser();

            // The SET list starts with IS_ENABLE='1', the only fragment that ends without a
            // dictionary key. Every keyed assignment ends with a comma except BUY_CARUSE_CODE,
            // which must stay last so the WHERE fragment follows it directly. The two unkeyed
            // fragments stamp a fresh UPDATE_CONTROL_ID and the current SYSTIMESTAMP, so any
            // version value read before this update no longer matches.
            sqp.Sql(@"UPDATE T_MDM_DLR_CAR_SERVICE A SET A.IS_ENABLE='1',")
                  .Sql("DLR_CODE", "A.DLR_CODE=@DLR_CODE ,")
                  .Sql("SEC_DLR_CODE", "A.SEC_DLR_CODE=@SEC_DLR_CODE  ,")
                  .Sql("SE_CAR_SERIES_CODE", "A.SE_CAR_SERIES_CODE=@SE_CAR_SERIES_CODE,")
                  .Sql("SE_CAR_TYPE_CODE", "A.SE_CAR_TYPE_CODE=@SE_CAR_TYPE_CODE,")
                  .Sql("CAR_SERVICE_CODE", "A.CAR_SERVICE_CODE=@CAR_SERVICE_CODE ,")
                  .Sql("SALE_DLR_CODE", "A.SALE_DLR_CODE=@SALE_DLR_CODE   ,")
                  .Sql("DELIVERY_DLR_CODE", "A.DELIVERY_DLR_CODE=@DELIVERY_DLR_CODE  ,")
                  .Sql("DELIVERY_DATE", "A.DELIVERY_DATE=TO_DATE(@DELIVERY_DATE,'YYYY-MM-DD'),")
                  .Sql("INVOICE_DATE", "A.INVOICE_DATE=TO_DATE(@INVOICE_DATE,'YYYY-MM-DD'),")
                  .Sql("INVOICE_NO", "A.INVOICE_NO=@INVOICE_NO,")
                  .Sql("A.UPDATE_CONTROL_ID=SYS_GUID(),")
                  .Sql("A.LAST_UPDATED_DATE=SYSTIMESTAMP,")
                  .Sql("USER_ID", "A.MODIFIER=@USER_ID ,")
                  .Sql("SEC_DLR_ID", "A.SEC_DLR_ID=@SEC_DLR_ID   ,")
                  .Sql("CAR_ID", "A.CAR_ID=@CAR_ID  ,")
                  .Sql("SA_ID", "A.SA_ID=@SA_ID  ,")
                  .Sql("DLR_ID", "A.DLR_ID=@DLR_ID  ,")
                  .Sql("BUY_CARUSE_CODE", "A.BUY_CARUSE_CODE=@BUY_CARUSE_CODE ")
                  .Sql("VIN", "WHERE A.IS_ENABLE = '1' AND A.VIN=@VIN")
                  .Sql("DLR_ID", " AND A.DLR_ID=@DLR_ID");

            // The WHERE clause touches only enabled rows for the given VIN, plus the dealer when
            // DLR_ID is given; DLR_ID feeds both the SET assignment and that filter.
            int flag = sqp.Update(dicParam, tran);

            return flag;
        }

        public int UpdateCarServiceForOrderReturn(System.Data.Common.DbTransaction tran, IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqp = new SqlQueryParser();

            // Assigns the same set of columns as UpdateCarServiceForSaleReturn, with
            // SE_CAR_TYPE_CODE and the three codes after it moved behind the timestamp fragments.
            // Since each assignment stands alone, the order does not change the result, but
            // BUY_CARUSE_CODE must still come last before WHERE.
            sqp.Sql(@"UPDATE T_MDM_DLR_CAR_SERVICE A SET A.IS_ENABLE='1',")
                 .Sql("DLR_CODE", "A.DLR_CODE=@DLR_CODE ,")
                 .Sql("SEC_DLR_CODE", "A.SEC_DLR_CODE=@SEC_DLR_CODE  ,")
                 .Sql("SE_CAR_SERIES_CODE", "A.SE_CAR_SERIES_CODE=@SE_CAR_SERIES_CODE,")
                 .Sql("DELIVERY_DATE", "A.DELIVERY_DATE=TO_DATE(@DELIVERY_DATE,'YYYY-MM-DD'),")
                 .Sql("INVOICE_DATE", "A.INVOICE_DATE=TO_DATE(@INVOICE_DATE,'YYYY-MM-DD'),")
                 .Sql("INVOICE_NO", "A.INVOICE_NO=@INVOICE_NO,")
                 .Sql("A.UPDATE_CONTROL_ID=SYS_GUID(),")
                 .Sql("A.LAST_UPDATED_DATE=SYSTIMESTAMP,")
                 .Sql("SE_CAR_TYPE_CODE", "A.SE_CAR_TYPE_CODE=@SE_CAR_TYPE_CODE,")
                  .Sql("CAR_SERVICE_CODE", "A.CAR_SERVICE_CODE=@CAR_SERVICE_CODE ,")
                  .Sql("SALE_DLR_CODE", "A.SALE_DLR_CODE=@SALE_DLR_CODE   ,")
                  .Sql("DELIVERY_DLR_CODE", "A.DELIVERY_DLR_CODE=@DELIVERY_DLR_CODE  ,")
                 .Sql("USER_ID", "A.MODIFIER=@USER_ID ,")
                 .Sql("SEC_DLR_ID", "A.SEC_DLR_ID=@SEC_DLR_ID   ,")
                 .Sql("CAR_ID", "A.CAR_ID=@CAR_ID  ,")
                 .Sql("SA_ID", "A.SA_ID=@SA_ID  ,")
                 .Sql("DLR_ID", "A.DLR_ID=@DLR_ID  ,")
                 .Sql("BUY_CARUSE_CODE", "A.BUY_CARUSE_CODE=@BUY_CARUSE_CODE ")
                 .Sql("VIN", "WHERE A.IS_ENABLE = '1' AND A.VIN=@VIN")
                 .Sql("DLR_ID", " AND A.DLR_ID=@DLR_ID");

            int flag = sqp.Update(dicParam, tran);

            return flag;
        }

        public int UpdateCarServiceForNormalSale(System.Data.Common.DbTransaction tran, IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqp = new SqlQueryParser();

            // The statement matches UpdateCarServiceForOrderReturn column for column and in the
            // same order, so the two methods differ only in name.
            sqp.Sql(@"UPDATE T_MDM_DLR_CAR_SERVICE A SET A.IS_ENABLE='1',")
                     .Sql("DLR_CODE", "A.DLR_CODE=@DLR_CODE ,")
                  .Sql("SEC_DLR_CODE", "A.SEC_DLR_CODE=@SEC_DLR_CODE  ,")
                  .Sql("SE_CAR_SERIES_CODE", "A.SE_CAR_SERIES_CODE=@SE_CAR_SERIES_CODE,")
                  .Sql("DELIVERY_DATE", "A.DELIVERY_DATE=TO_DATE(@DELIVERY_DATE,'YYYY-MM-DD'),")
                  .Sql("INVOICE_DATE", "A.INVOICE_DATE=TO_DATE(@INVOICE_DATE,'YYYY-MM-DD'),")
                  .Sql("INVOICE_NO", "A.INVOICE_NO=@INVOICE_NO,")
                  .Sql("A.UPDATE_CONTROL_ID=SYS_GUID(),")
                  .Sql("A.LAST_UPDATED_DATE=SYSTIMESTAMP,")
                  .Sql("SE_CAR_TYPE_CODE", "A.SE_CAR_TYPE_CODE=@SE_CAR_TYPE_CODE,")
                 .Sql("CAR_SERVICE_CODE", "A.CAR_SERVICE_CODE=@CAR_SERVICE_CODE ,")
                 .Sql("SALE_DLR_CODE", "A.SALE_DLR_CODE=@SALE_DLR_CODE   ,")
                 .Sql("DELIVERY_DLR_CODE", "A.DELIVERY_DLR_CODE=@DELIVERY_DLR_CODE  ,")
                  .Sql("USER_ID", "A.MODIFIER=@USER_ID ,")
                  .Sql("SEC_DLR_ID", "A.SEC_DLR_ID=@SEC_DLR_ID   ,")
                  .Sql("CAR_ID", "A.CAR_ID=@CAR_ID  ,")
                  .Sql("SA_ID", "A.SA_ID=@SA_ID  ,")
                  .Sql("DLR_ID", "A.DLR_ID=@DLR_ID  ,")
                  .Sql("BUY_CARUSE_CODE", "A.BUY_CARUSE_CODE=@BUY_CARUSE_CODE ")
                  .Sql("VIN", "WHERE A.IS_ENABLE = '1' AND A.VIN=@VIN")
                  .Sql("DLR_ID", " AND A.DLR_ID=@DLR_ID");

            int flag = sqp.Update(dicParam, tran);

            return flag;
        }

        /// <summary>
        /// 检查售后车主要信息是否有键入
        /// </summary>
        /// <param name="dicParam"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
        public bool DlrCarServiceISOK(IDictionary<string, string> dicParam, System.Data.Common.DbTransaction tran = null)
        {
            SqlQueryParser sqp = new SqlQueryParser();

            // Counts enabled rows where any of eight columns is null: series code, car type code,
            // service code, delivery dealer code, delivery date, invoice number, invoice date or
            // CAR_ID.
            sqp.Sql(@" SELECT COUNT(*) COUNT FROM T_MDM_DLR_CAR_SERVICE A  
                    WHERE A.IS_ENABLE='1' AND (A.SE_CAR_SERIES_CODE IS NULL 
                    OR A.SE_CAR_TYPE_CODE IS NULL 
                    OR A.CAR_SERVICE_CODE IS NULL
                    OR A.DELIVERY_DLR_CODE IS NULL 
                    OR A.DELIVERY_DATE IS NULL 
                    OR A.INVOICE_NO IS NULL
                    OR A.INVOICE_DATE IS NULL 
                    OR A.CAR_ID IS NULL )  ")
                    .Sql("VIN", "AND A.VIN= @VIN ")
                    .Sql("DLR_ID", "AND A.DLR_ID= @DLR_ID ");

            DataTable dtbResult = sqp.Query(dicParam, tran);

            // The result is true when at least one matching enabled row still lacks one of those
            // columns, and false when every matching row has all eight filled or no row matches.
            if (dtbResult.Rows[0][0].ToString() == "0")
                return false;
            else
                return true;
        }

        /// <summary>
        /// 验证车辆能否退车。验证条件是：如果该车辆是经销商新车，那么实际出库退回时，售后车信息才能退车！
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryCarServiceBySaleReturn(IDictionary<string, string> dicParam)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            DataTable dbtResult = null;

            SqlQueryParser sqp = new SqlQueryParser();

            // Returns CAR_SERVICE_ID and UPDATE_CONTROL_ID, the two values
            // UpdateCarServiceBySaleReturn needs to disable a row under its version check. The
            // filters on VIN, CAR_ID and DLR_ID are added as separate statements rather than
            // chained calls, which builds the same query.
            sqp.Sql(@"SELECT S.VIN,
                S.CAR_ID,
                S.CAR_SERVICE_ID,
                S.UPDATE_CONTROL_ID 
                FROM T_MDM_DLR_CAR_SERVICE S
                WHERE 1=1       ");
            sqp.Sql("VIN", "    AND S.VIN= @VIN");
            sqp.Sql("CAR_ID", "   AND S.CAR_ID= @CAR_ID");
            sqp.Sql("DLR_ID", "   AND S.DLR_ID=@DLR_ID");
            // There is no IS_ENABLE filter here, so disabled rows for the same VIN are returned as
            // well.
            dbtResult = sqp.Query(dicParam);

            return dbtResult;
        }

        public int UpdateCarServiceBySaleReturn(System.Data.Common.DbTransaction tran, IDictionary<string, string> dicParam)
        {

            // Disables one row by CAR_SERVICE_ID only when its UPDATE_CONTROL_ID still equals the
            // value the caller read. MODIFIER is set from USER_ID, and the timestamp and version
            // columns are reset to their column defaults. The trailing names match the three @
            // parameters in the statement.
            int iCount = SqlQueryParser.Update(@"UPDATE T_MDM_DLR_CAR_SERVICE
                SET IS_ENABLE='0',
                MODIFIER=@USER_ID,
                LAST_UPDATED_DATE=DEFAULT,
                UPDATE_CONTROL_ID=DEFAULT
                WHERE CAR_SERVICE_ID=@CAR_SERVICE_ID
                AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID", dicParam, tran,
                            "CAR_SERVICE_ID", "UPDATE_CONTROL_ID", "USER_ID");
            // Zero rows means the id is wrong or the row changed after it was read, for example by
            // one of the UpdateCarServiceFor… methods, which stamp a new version. That case
            // surfaces as a ConcurrencyException.
            if (iCount <= 0)
            {
                throw new ConcurrencyException("更新售后车失败！");

            }
            return iCount;


        }

        /// <summary>
        /// 调用存储过程，用于退车时，修改设置内购客户标识时调用
        /// </summary>
        public IDictionary<string, object> CallUnmemberToDCRMPro(System.Data.Common.DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Writes a new GUID into the caller's own dictionary under UNIQUE_FLAG, so the caller
            // can read the id passed to the procedure call after this returns.
            dicParam[StaticConstant.UNIQUE_FLAG] = StringHelper.GetGUID();
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            IDictionary<string, string> dicInputPro = new Dictionary<string, string>();

            // The descriptor is made of the procedure name, a dash, comma-separated parameter
            // specs of the form name:type:direction:size, and a trailing execution mode. The
            // values in strParam must follow the same order as the specs.
            string strParamType = "P_VE_IS_UNMEMBER_TODCRM-V_DLR_ID:varchar2:INPUT:36,V_SALE_ORDER_ID:varchar2:INPUT:50,V_SCENE:varchar2:INPUT:36:1024-executeNonQuery";
            // V_DLR_ID, V_SALE_ORDER_ID and V_SCENE must all be present; a missing key fails on
            // the indexer lookup before the procedure is called.
            string[] strParam = { dicParam["V_DLR_ID"].ToString(), dicParam["V_SALE_ORDER_ID"].ToString(), dicParam["V_SCENE"].ToString() };
            // The transaction argument is not handed to CallStoredProcedure. The cast fails with
            // InvalidCastException if the result is not a Dictionary<string, object>.
            dicResult = (Dictionary<string, object>)SqlQueryParser.CallStoredProcedure(strParamType, strParam, dicParam[StaticConstant.UNIQUE_FLAG].ToString());
            return dicResult;
        }

        /// <summary>
        /// 调用存储过程，用于新车上报时调用
        /// </summary>
        public IDictionary<string, object> CallNewVehicleToDCRMPro(System.Data.Common.DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Uses the same GUID stamping and descriptor pattern as CallUnmemberToDCRMPro, but its
            // third input is V_RECTYPE instead of V_SCENE.
            dicParam[StaticConstant.UNIQUE_FLAG] = StringHelper.GetGUID();
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            IDictionary<string, string> dicInputPro = new Dictionary<string, string>();

            // The verbatim string keeps line breaks and indentation between the parameter specs,
            // so the descriptor parser receives that whitespace as part of the text.
            string strParamType = @"P_VE_NEWVEHICLE_TODCRM-V_DLR_ID:varchar2:INPUT:36,
                                                      V_SALE_ORDER_ID:varchar2:INPUT:50,
                                                      V_RECTYPE:varchar2:INPUT:36:1024-executeNonQuery";
            string[] strParam = { dicParam["V_DLR_ID"].ToString(), dicParam["V_SALE_ORDER_ID"].ToString(), dicParam["V_RECTYPE"].ToString() };
            dicResult = (Dictionary<string, object>)SqlQueryParser.CallStoredProcedure(strParamType, strParam, dicParam[StaticConstant.UNIQUE_FLAG].ToString());

            return dicResult;
        }





        /// <summary>
        /// 调用存储过程，用于车辆有效终止处理流程时调用
        /// </summary>
        public IDictionary<string, object> CallUndirectReturnToDCRMPro(System.Data.Common.DbTransaction tran, IDictionary<string, string> dicParam)
        {
            dicParam[StaticConstant.UNIQUE_FLAG] = StringHelper.GetGUID();
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            IDictionary<string, string> dicInputPro = new Dictionary<string, string>();

            // Uses four VARCHAR2 inputs keyed by network code and three key strings; only the
            // first two are filled from dicParam.
            string strParamType = @"P_ME_UNDIRCTRET_MEMBERINFO-V_NET_CODE:VARCHAR2:INPUT:36,
                                                  V_KEY_STR:VARCHAR2:INPUT:50,
                                                V_KEY2_STR:VARCHAR2:INPUT:50,
                                                V_KEY3_STR:VARCHAR2:INPUT:50:1024-executeNonQuery";
            // Takes DLR_CODE and SUB_SALE_ORDER_CODE from the dictionary and passes empty strings
            // for the last two procedure inputs.
            string[] strParam = { dicParam["DLR_CODE"].ToString(), dicParam["SUB_SALE_ORDER_CODE"].ToString(), "", "" };
            dicResult = (Dictionary<string, object>)SqlQueryParser.CallStoredProcedure(strParamType, strParam, dicParam[StaticConstant.UNIQUE_FLAG].ToString());
            return dicResult;
        }

        /// <summary>
        /// 调用存储过程，用于推荐购买时调用
        /// </summary>
        public IDictionary<string, object> CallUndirectRecommendToDCRMPro(System.Data.Common.DbTransaction tran, IDictionary<string, string> dicParam)
        {
            dicParam[StaticConstant.UNIQUE_FLAG] = StringHelper.GetGUID();
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            IDictionary<string, string> dicInputPro = new Dictionary<string, string>();

            // Same parameter layout and values as CallUndirectReturnToDCRMPro, but it calls the
            // P_ME_UNDIRCT_MEMBERINFO procedure.
            string strParamType = @"P_ME_UNDIRCT_MEMBERINFO-V_NET_CODE:VARCHAR2:INPUT:36,
                                                  V_KEY_STR:VARCHAR2:INPUT:50,
                                                V_KEY2_STR:VARCHAR2:INPUT:50,
                                                V_KEY3_STR:VARCHAR2:INPUT:50:1024-executeNonQuery";
            string[] strParam = { dicParam["DLR_CODE"].ToString(), dicParam["SUB_SALE_ORDER_CODE"].ToString(), "", "" };
            dicResult = (Dictionary<string, object>)SqlQueryParser.CallStoredProcedure(strParamType, strParam, dicParam[StaticConstant.UNIQUE_FLAG].ToString());

            return dicResult;
        }

        /// <summary>
        /// 校验事务及订单参数
        /// </summary>
        public bool CheckCustCertNoIsOnlyOne(DbTransaction tran, IDictionary<string, string> dicParam)
        {

            // Checks argument presence only and runs no query: a null transaction or null
            // dictionary throws DataAccessException.
            if (tran == null)
                throw new DataAccessException("数据库事务不能为空");
            if (dicParam == null)
                throw new DataAccessException("参数dicParam不能为空");


            // Both keys must be present and non-empty, and any failure is raised by
            // DictionaryCheck.
            DictionaryCheck.CheckStringNoEmpty(dicParam, "SUB_SALE_ORDER_CODE");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "DLR_ID");

            // Reached only when every check passes, so the method either returns true or throws.
            return true;
        }

        /// <summary>
        /// 查询车主客户信息（for delivey）
        /// </summary>
        /// <param name="dicParam"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
        public DataTable QueryCarOwnerForDelivey(IDictionary<string, string> dicParam, System.Data.Common.DbTransaction tran = null)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            DataTable dbtResult = null;

            SqlQueryParser sqp = new SqlQueryParser();

            // Returns enabled car-owner rows. VIN, DLR_CUST_NO and CAR_ID narrow the result when
            // given, and UPDATE_CONTROL_ID is included for later version checks.
            sqp.Sql(@"SELECT 
                CAR_OWNER_ID,
                DLR_CUST_NO,
                VIN,
                MODIFY_SCENCE_FLAG,
                CAR_BRAND_CODE,
                INTENT_CUST_NO,
                CREATOR,
                MODIFIER,
                CAR_USER_NO,
                CAR_ID,
                UPDATE_CONTROL_ID
                 FROM T_MDM_DLR_CAROWNER_CUST 
                WHERE 1=1 AND IS_ENABLE='1' ");
            sqp.Sql("VIN", "    AND VIN=@VIN");
            sqp.Sql("DLR_CUST_NO", " AND DLR_CUST_NO=@DLR_CUST_NO");
            sqp.Sql("CAR_ID", "   AND CAR_ID=@CAR_ID");
            dbtResult = sqp.Query(dicParam, tran);

            return dbtResult;
        }

        /// <summary>
        /// 新增车主客户（for delivey）
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int AddCarOwnerForDelivey(System.Data.Common.DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // A CAR_OWNER_ID that is missing or empty is replaced by a new GUID written back into
            // dicParam; an id the caller supplies is kept.
            if (!dicParam.ContainsKey("CAR_OWNER_ID")
                || string.IsNullOrEmpty(dicParam["CAR_OWNER_ID"]))
            {
                dicParam["CAR_OWNER_ID"] = StringHelper.GetGUID();
            }
            // The VALUES list writes dicParam["CAR_OWNER_ID"] for CAR_OWNER_ID, so callers can
            // look up the inserted row by that id.
            int iCount = SqlQueryParser.Update(@"INSERT INTO T_MDM_DLR_CAROWNER_CUST T
                (
                CAR_OWNER_ID,
                DLR_CUST_NO,
                VIN,
                MODIFY_SCENCE_FLAG,
                CAR_BRAND_CODE,
                INTENT_CUST_NO,
                CREATOR,
                MODIFIER,
                CAR_USER_NO,
                CAR_ID
                )VALUES(
                @CAR_OWNER_ID,
                @DLR_CUST_NO,
                @VIN,
                @MODIFY_SCENCE_FLAG,
                @CAR_BRAND_CODE,
                @INTENT_CUST_NO,
                @USER_ID,
                @USER_ID,
                @CAR_USER_NO,
                @CAR_ID
                )", dicParam, tran, "CAR_OWNER_ID", "DLR_CUST_NO", "VIN", "MODIFY_SCENCE_FLAG", "CAR_BRAND_CODE", "INTENT_CUST_NO", "USER_ID"
                                                                          , "CAR_USER_NO", "CAR_ID");
            // An insert that affects no rows is reported as a ConcurrencyException with no
            // message.
            if (iCount <= 0)
            {
                throw new ConcurrencyException();

            }
            return iCount;

        }

        /// <summary>
        /// 新车交车时修改车主信息的VIN码同vin相同
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        public int UpdateCarOwnerForDelivey(System.Data.Common.DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Disables every other enabled owner row for the same VIN and CAR_ID whose DLR_CUST_NO
            // differs from the one given. For example, with enabled rows for customers A and B and
            // DLR_CUST_NO = A, B is disabled and 1 is returned. The line starting with -- is an
            // SQL comment, so no version check is applied.
            int iCount = SqlQueryParser.Update(@"UPDATE T_MDM_DLR_CAROWNER_CUST T
                    SET  IS_ENABLE='0'
                    WHERE 1=1
                    AND VIN=@VIN
                    AND CAR_ID=@CAR_ID
                    AND DLR_CUST_NO<>@DLR_CUST_NO
                    AND IS_ENABLE='1'
                    --AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID", dicParam, tran,
                                           "VIN", "CAR_ID", "DLR_CUST_NO");
            // Zero is a valid result here, meaning no other owner was active, and it is returned
            // without an exception.
            return iCount;

        }

        /// <summary>
        /// 修改车主信息（for delivey）
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int UpdateCarOwnerInfoForDelivey(System.Data.Common.DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Updates the owner row matching VIN, CAR_ID and DLR_CUST_NO and resets
            // LAST_UPDATED_DATE and UPDATE_CONTROL_ID to their defaults. There is no IS_ENABLE
            // filter, so disabled rows with the same keys are updated too, and the commented-out
            // line means no version check is applied.
            int iCount = SqlQueryParser.Update(@"UPDATE T_MDM_DLR_CAROWNER_CUST T
                                SET  MODIFY_SCENCE_FLAG=@MODIFY_SCENCE_FLAG,
                                INTENT_CUST_NO=@INTENT_CUST_NO,
                                MODIFIER=@USER_ID,
                                CAR_USER_NO=@CAR_USER_NO,
                                LAST_UPDATED_DATE=DEFAULT,
                                UPDATE_CONTROL_ID=DEFAULT
                                WHERE 1=1
                                AND VIN=@VIN
                                AND CAR_ID=@CAR_ID
                                AND DLR_CUST_NO=@DLR_CUST_NO
                                --AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID", dicParam, tran,
                                          "VIN", "MODIFY_SCENCE_FLAG"
                                          , "INTENT_CUST_NO", "DLR_CUST_NO"
                                          , "USER_ID", "CAR_USER_NO", "CAR_ID");
            // A missing match raises DataAccessException, unlike UpdateCarOwnerForDelivey, which
            // accepts zero.
            if (iCount <= 0)
            {
                throw new DataAccessException("车主信息中找不到该VIN码！");

            }
            return iCount;

        }

        public DataTable QueryPDIEmpInfo(IDictionary<string, string> dicParam)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            DataTable dbtResult = null;

            SqlQueryParser sqp = new SqlQueryParser();

            // Joins repair orders to work order details on REPAIR_ORDER_ID, keeping only rows
            // where both sides are enabled, and returns the inspecting employee id and name. An
            // order with several detail lines yields several rows.
            sqp.Sql(@"SELECT WOD.Check_Emp_Id,WOD.Check_Emp_Name  FROM t_se_bu_repair_order RPM 
INNER JOIN  t_se_bu_work_order_d WOD ON RPM.REPAIR_ORDER_ID=WOD.REPAIR_ORDER_ID
WHERE RPM.Is_Enable='1' AND WOD.Is_Enable='1'");
            sqp.Sql("Car_Sale_Order", "    AND RPM.Car_Sale_Order= @Car_Sale_Order");
            dbtResult = sqp.Query(dicParam);

            return dbtResult;
        }

        /// <summary>
        /// 判断准备新车和PDI数据是否存在VIN
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="vin"></param>
        /// <param name="dlr_id"></param>
        /// <returns></returns>
        public bool ExsitsNewCarPrepare(System.Data.Common.DbTransaction tran, string vin, string dlr_id)
        {
            //准备新车
            bool blnIsExsits = false;
            // Builds its own parameter dictionary from the vin and dlr_id arguments instead of
            // taking one from the caller.
            SqlQueryParser sqpNewCarPrepare = new SqlQueryParser();
            sqpNewCarPrepare.Sql(@"select vin from t_se_bu_newcar_prepare t where 1=1");
            sqpNewCarPrepare.Sql("VIN", " AND T.VIN=@VIN");
            sqpNewCarPrepare.Sql("DLR_ID", " AND T.DLR_ID=@DLR_ID");
            IDictionary<string, string> dicParam = new Dictionary<string, string>();
            dicParam["VIN"] = vin;
            dicParam["DLR_ID"] = dlr_id;
            DataTable dbtNewCarPrepare = sqpNewCarPrepare.Query(dicParam, tran);
            // True when any row matches, with no IS_ENABLE filter, so disabled preparation rows
            // also count.
            blnIsExsits = dbtNewCarPrepare.Rows.Count > 0;
            return blnIsExsits;
        }

        /// <summary>
        /// 调用存储过程，用于新公司上报时调用
        /// </summary>
        public IDictionary<string, object> CallNEWCOMPANYToDCRMPro(System.Data.Common.DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Follows the same pattern as CallNewVehicleToDCRMPro, with identical inputs, but
            // calls P_VE_NEWCOMPANY_TODCRM; it also stamps a fresh UNIQUE_FLAG into the caller's
            // dictionary.
            dicParam[StaticConstant.UNIQUE_FLAG] = StringHelper.GetGUID();
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            IDictionary<string, string> dicInputPro = new Dictionary<string, string>();

            string strParamType = @"P_VE_NEWCOMPANY_TODCRM-V_DLR_ID:varchar2:INPUT:36,
                                                      V_SALE_ORDER_ID:varchar2:INPUT:50,
                                                      V_RECTYPE:varchar2:INPUT:36:1024-executeNonQuery";
            string[] strParam = { dicParam["V_DLR_ID"].ToString(), dicParam["V_SALE_ORDER_ID"].ToString(), dicParam["V_RECTYPE"].ToString() };
            dicResult = (Dictionary<string, object>)SqlQueryParser.CallStoredProcedure(strParamType, strParam, dicParam[StaticConstant.UNIQUE_FLAG].ToString());

            return dicResult;
        }


    }
}
