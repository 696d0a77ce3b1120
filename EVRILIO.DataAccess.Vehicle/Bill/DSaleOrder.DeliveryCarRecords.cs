/*
 * Reads and writes the rows a vehicle delivery touches: car sale, after-sales service, transfer
 * order header and detail, car owner, delivery performance report and car store records, plus
 * guards run before a formal delivery. Every method takes its values from a string dictionary
 * keyed by SQL parameter name and sends Oracle SQL through SqlQueryParser, with a DbTransaction
 * supplied by the caller. The queries return only active rows (IS_ENABLE='1') together with the
 * UPDATE_CONTROL_ID token and keys that the matching update methods put in their WHERE clause.
 * Most updates replace that token in the same statement, so a caller must query again before
 * updating the same row a second time. Most writes turn a zero count into an exception, so the
 * caller can abandon its transaction.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Text;
using System.Data.Common;
using EVRILIO.Tools;
using EVRILIO.Tools.DataHandle;

namespace EVRILIO.DataAccess.Vehicle.Bill
{

    /// <summary> 
    ///DSaleOrder的摘要说明。
    ///从i3程序移植过来的订单操作类有
    /// <summary>
    public partial class DSaleOrder
    {
        /*功能描述：根据传入值得不同，实现车辆销售（交车）信息表不同字段的查询。
        *参数说明：dicParam传入的查询条件
        *开发时间：2012-05-18
        */
        #region QuerySaleCarByDelivery 查询销售表车辆信息
        ///<summary>
        /// 查询销售表数据
        ///</summary>
        public DataTable QuerySaleCarByDelivery(IDictionary<string, string> dicParam, DbTransaction tran = null)
        {
            IDictionary<String, Object> dicSQL = new Dictionary<string, Object>();
            DataTable dtQuery = null;

            SqlQueryParser sqlParser = new SqlQueryParser();
            // WHERE 1=1 lets each keyed fragment added below start with AND. UPDATE_CONTROL_ID and
            // CAR_SALE_ID in the select list are the values UpdateSaleCarByDelivery needs in its
            // WHERE clause, together with VIN and CAR_ID.
            sqlParser.Sql(@"SELECT 
                    T.VIN,
                    T.SALE_DLR_CODE,
                    T.DELIVERY_DLR_CODE,
                    T.BUY_CARUSE_CODE,
                    T.SALE_PRICE,
                    T.PRE_DELIVER_DATE,
                    T.DELIVERY_DATE,
                    T.INVOICE_NO,
                    T.INVOICE_AMOUNT,
                    T.LICENSE_ADDR,
                    T.CREATOR,
                    T.CREATED_DATE,
                    T.IS_ENABLE,
                    T.MODIFIER,
                    T.SALE_DATE,
                    T.CUST_ID,
                    T.DELIVERY_DLR_ID,
                    T.UPDATE_CONTROL_ID,
                    T.CAR_SALE_ID
                    FROM T_MDM_DLR_CAR_SALE T
                    WHERE 1=1 
                    AND T.IS_ENABLE='1'");
            // Each keyed fragment is tied to the dicParam entry of the same name and bound as
            // VarChar. CAR_ID is used as a filter but is not in the select list, so a caller that
            // goes on to update must keep CAR_ID from its own input.
            sqlParser.Sql("VIN", "    AND T.VIN = @VIN", DbDataType.VarChar);
            sqlParser.Sql("CAR_ID", "    AND T.CAR_ID = @CAR_ID", DbDataType.VarChar);
            // tran defaults to null, and that null is passed to Query unchanged.
            dtQuery = sqlParser.Query(dicParam, tran);

            return dtQuery;
        }

        #endregion

        /*功能描述：根据传入值得不同，实现车辆销售（交车）信息表不同字段的插入操作
          *参数说明：DbTransaction 事务，dicParam插入信息列表
          *开发时间：2012-05-18
          */
        #region AddSaleCarByDelivery 新增销售信息

        /// <summary>
        /// 插入车辆销售信息
        /// <summary>
        /// <pram name="DbTransaction">数据库连接</pram>
        /// <pram name="IDictionary<string,string>">字段的值</pram>
        /// <return>Bool</return>
        public int AddSaleCarByDelivery(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The three date values are converted with TO_DATE(..., 'YYYY-MM-DD'), so they must be
            // strings in year-month-day form, or Oracle raises a conversion error. USER_ID fills
            // both CREATOR and MODIFIER. Columns not listed, such as IS_ENABLE, UPDATE_CONTROL_ID
            // and CAR_SALE_ID, get whatever the table supplies on insert. The trailing names are
            // the dicParam entries bound as parameters.
            int recored = SqlQueryParser.Update(@"INSERT INTO T_MDM_DLR_CAR_SALE
            (VIN,SALE_DLR_CODE,DELIVERY_DLR_CODE,BUY_CARUSE_CODE,SALE_PRICE,PRE_DELIVER_DATE,DELIVERY_DATE,
            INVOICE_NO,INVOICE_AMOUNT,CREATOR,MODIFIER,CAR_ID,
            CUST_ID,SALE_DATE,SALE_TYPE,SALE_DLR_ID,DELIVERY_DLR_ID,CHANGE_CAR_BRAND)VALUES
            (@VIN,@SALE_DLR_CODE,@DELIVERY_DLR_CODE,@BUY_CARUSE_CODE,@SALE_PRICE,TO_DATE(@PRE_DELIVER_DATE,'YYYY-MM-DD'),TO_DATE(@DELIVERY_DATE,'YYYY-MM-DD'),
            @INVOICE_NO,@INVOICE_AMOUNT,@USER_ID,@USER_ID,@CAR_ID,
            @CUST_ID,TO_DATE(@SALE_DATE,'YYYY-MM-DD'),@SALE_TYPE,@SALE_DLR_ID,@DELIVERY_DLR_ID,@CHANGE_CAR_BRAND)",
           dicParam, tran, "VIN", "SALE_DLR_CODE", "DELIVERY_DLR_CODE", "BUY_CARUSE_CODE", "SALE_PRICE", "PRE_DELIVER_DATE", "DELIVERY_DATE", "INVOICE_NO", "INVOICE_AMOUNT", "USER_ID", "CAR_ID", "CUST_ID",
           "SALE_DATE", "SALE_TYPE", "SALE_DLR_ID", "DELIVERY_DLR_ID", "CHANGE_CAR_BRAND");
            // A zero count is raised as a ConcurrencyException with no message, so a caller can
            // tell this failure apart only by its type.
            if (recored <= 0)
            {
                throw new ConcurrencyException();
            }
            return recored;
        }
        #endregion

        /*功能描述：根据传入值得不同，实现车辆销售（交车）信息表不同字段的更新操作
          *参数说明：DbTransaction 事务，dicParam更新信息列表
          *开发时间：2012-05-18
          */
        #region UpdateSaleCarByDelivery 根据交车单修改车辆销售表数据

        /// <summary>
        /// 根据交车单修改车辆销售表数据
        /// <summary>
        public int UpdateSaleCarByDelivery(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Each optional fragment appended below ends in a comma. That comma is absorbed
            // because the fixed LAST_UPDATED_DATE and UPDATE_CONTROL_ID assignments are always
            // appended after them, and the last of those has no comma.
            StringBuilder sbSql = new StringBuilder("UPDATE  T_MDM_DLR_CAR_SALE SET ");
            // Only the parameters the built statement references are copied here, and the Update
            // call receives this dictionary without a name list.
            Dictionary<string, string> dicParamNew = new Dictionary<string, string>();

            // A column is set only when its key is present with a non-null value. A missing key or
            // a null value leaves the column unchanged, so this method can't set a column to NULL,
            // while an empty string is written through. Example: with SALE_PRICE and USER_ID plus
            // the four key entries, the statement becomes SET SALE_PRICE = @SALE_PRICE, MODIFIER =
            // @USER_ID, LAST_UPDATED_DATE=SYSDATE, UPDATE_CONTROL_ID=SYS_GUID() WHERE VIN = @VIN
            // AND CAR_ID = @CAR_ID AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID AND
            // CAR_SALE_ID=@CAR_SALE_ID.
            if (dicParam.ContainsKey("SALE_DLR_CODE") && dicParam["SALE_DLR_CODE"] != null)
            {
                sbSql.Append("  SALE_DLR_CODE= @SALE_DLR_CODE,");
                dicParamNew.Add("SALE_DLR_CODE", dicParam["SALE_DLR_CODE"]);
            }
            if (dicParam.ContainsKey("SALE_PRICE") && dicParam["SALE_PRICE"] != null)
            {
                sbSql.Append(" SALE_PRICE = @SALE_PRICE,");
                dicParamNew.Add("SALE_PRICE", dicParam["SALE_PRICE"]);
            }

            if (dicParam.ContainsKey("BUY_CARUSE_CODE") && dicParam["BUY_CARUSE_CODE"] != null)
            {
                sbSql.Append("  BUY_CARUSE_CODE= @BUY_CARUSE_CODE,");
                dicParamNew.Add("BUY_CARUSE_CODE", dicParam["BUY_CARUSE_CODE"]);
            }
            if (dicParam.ContainsKey("DELIVERY_DLR_CODE") && dicParam["DELIVERY_DLR_CODE"] != null)
            {
                sbSql.Append(" DELIVERY_DLR_CODE = @DELIVERY_DLR_CODE,");
                dicParamNew.Add("DELIVERY_DLR_CODE", dicParam["DELIVERY_DLR_CODE"]);
            }

            // Date fields are converted from year-month-day strings with TO_DATE, the same way as
            // in AddSaleCarByDelivery.
            if (dicParam.ContainsKey("PRE_DELIVER_DATE") && dicParam["PRE_DELIVER_DATE"] != null)
            {
                sbSql.Append("  PRE_DELIVER_DATE=TO_DATE(@PRE_DELIVER_DATE,'YYYY-MM-DD'),");
                dicParamNew.Add("PRE_DELIVER_DATE", dicParam["PRE_DELIVER_DATE"]);
            }
            if (dicParam.ContainsKey("DELIVERY_DATE") && dicParam["DELIVERY_DATE"] != null)
            {
                sbSql.Append(" DELIVERY_DATE=TO_DATE(@DELIVERY_DATE,'YYYY-MM-DD'),");
                dicParamNew.Add("DELIVERY_DATE", dicParam["DELIVERY_DATE"]);
            }
            if (dicParam.ContainsKey("INVOICE_NO") && dicParam["INVOICE_NO"] != null)
            {
                sbSql.Append(" INVOICE_NO=@INVOICE_NO,");
                dicParamNew.Add("INVOICE_NO", dicParam["INVOICE_NO"]);
            }

            if (dicParam.ContainsKey("INVOICE_AMOUNT") && dicParam["INVOICE_AMOUNT"] != null)
            {
                sbSql.Append(" INVOICE_AMOUNT=@INVOICE_AMOUNT,");
                dicParamNew.Add("INVOICE_AMOUNT", dicParam["INVOICE_AMOUNT"]);
            }
            if (dicParam.ContainsKey("CUST_ID") && dicParam["CUST_ID"] != null)
            {
                sbSql.Append(" CUST_ID=@CUST_ID,");
                dicParamNew.Add("CUST_ID", dicParam["CUST_ID"]);
            }
            if (dicParam.ContainsKey("SALE_DATE") && dicParam["SALE_DATE"] != null)
            {
                sbSql.Append("  SALE_DATE=TO_DATE(@SALE_DATE,'YYYY-MM-DD'),");
                dicParamNew.Add("SALE_DATE", dicParam["SALE_DATE"]);
            }
            if (dicParam.ContainsKey("SALE_TYPE") && dicParam["SALE_TYPE"] != null)
            {
                sbSql.Append("  SALE_TYPE=@SALE_TYPE,");
                dicParamNew.Add("SALE_TYPE", dicParam["SALE_TYPE"]);
            }

            if (dicParam.ContainsKey("SALE_DLR_ID") && dicParam["SALE_DLR_ID"] != null)
            {
                sbSql.Append("  SALE_DLR_ID=@SALE_DLR_ID,");
                dicParamNew.Add("SALE_DLR_ID", dicParam["SALE_DLR_ID"]);
            }

            if (dicParam.ContainsKey("DELIVERY_DLR_ID") && dicParam["DELIVERY_DLR_ID"] != null)
            {
                sbSql.Append("  DELIVERY_DLR_ID=@DELIVERY_DLR_ID,");
                dicParamNew.Add("DELIVERY_DLR_ID", dicParam["DELIVERY_DLR_ID"]);
            }
            if (dicParam.ContainsKey("CHANGE_CAR_BRAND") && dicParam["CHANGE_CAR_BRAND"] != null)
            {
                sbSql.Append("  CHANGE_CAR_BRAND=@CHANGE_CAR_BRAND,");
                dicParamNew.Add("CHANGE_CAR_BRAND", dicParam["CHANGE_CAR_BRAND"]);
            }

            // USER_ID maps to the MODIFIER column. Without it, MODIFIER keeps its previous value
            // while the timestamp and token still change.
            if (dicParam.ContainsKey("USER_ID") && dicParam["USER_ID"] != null)
            {
                sbSql.Append("  MODIFIER = @USER_ID,");
                dicParamNew.Add("USER_ID", dicParam["USER_ID"]);
            }

            // This is appended unconditionally, so the statement stays valid even when no optional
            // field was given. In that case only LAST_UPDATED_DATE and UPDATE_CONTROL_ID change.
            sbSql.Append(" LAST_UPDATED_DATE=SYSDATE,  /*最后更新时间*/");
            // A fresh SYS_GUID() replaces the token, so any other holder of the old
            // UPDATE_CONTROL_ID will match no row on its next update.
            sbSql.Append(" UPDATE_CONTROL_ID=SYS_GUID()  /*并发控制字段*/");
            sbSql.Append(" WHERE VIN = @VIN");
            // The four key entries are read with the indexer and no ContainsKey check, so they are
            // required. With a standard Dictionary, a missing key throws KeyNotFoundException
            // before any SQL runs.
            dicParamNew.Add("VIN", dicParam["VIN"]);
            sbSql.Append(" AND CAR_ID = @CAR_ID");
            dicParamNew.Add("CAR_ID", dicParam["CAR_ID"]);

            // The WHERE clause is evaluated against the row's values before the SET, so the token
            // read earlier still matches even though the same statement replaces it.
            sbSql.Append(" AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
            dicParamNew.Add("UPDATE_CONTROL_ID", dicParam["UPDATE_CONTROL_ID"]);

            sbSql.Append(" AND CAR_SALE_ID=@CAR_SALE_ID");
            dicParamNew.Add("CAR_SALE_ID", dicParam["CAR_SALE_ID"]);

            int intRecord = SqlQueryParser.Update(sbSql.ToString(), dicParamNew, tran);
            // Zero rows means no row has this VIN, CAR_ID and CAR_SALE_ID, or the token has
            // changed since it was read. Both cases raise ConcurrencyException.
            if (intRecord <= 0)
            {
                throw new ConcurrencyException();
            }

            return intRecord;


        }
        #endregion

        /*功能描述：根据传入值得不同，实现车辆服务（交车）信息表不同字段的查询
          *参数说明：DbTransaction 事务，dicParam更新信息列表
          *开发时间：2012-05-18
          */
        #region QueryCarServiceByDelivery 根据交车单,销售单号查询服务单信息
        /// <summary>
        /// 根据交车单,销售单号查询服务单信息
        /// </summary>
        /// <pram name="SaleOrderCode">销售订单号</pram>
        /// <pram name="DeliveryCode">交车单号</pram>
        /// <pram name="DbTransaction">数据库连接</pram>
        /// <return>DataTable</return>
        public DataTable QueryCarServiceByDelivery(IDictionary<string, string> dicParam, DbTransaction tran = null)
        {
            IDictionary<String, Object> dicSQL = new Dictionary<string, Object>();
            DataTable dtQuery = null;

            SqlQueryParser sqlParser = new SqlQueryParser();
            // CAR_SERVICE_ID and UPDATE_CONTROL_ID are the exact pair UpdateCarServiceBySale needs
            // to disable a service row.
            sqlParser.Sql(@"SELECT S.VIN,
                S.CAR_ID,
                S.CAR_SERVICE_ID,
                S.UPDATE_CONTROL_ID 
                FROM T_MDM_DLR_CAR_SERVICE S
                WHERE 1=1  AND  S.IS_ENABLE='1'     ");
            sqlParser.Sql("VIN", "    AND S.VIN= @VIN", DbDataType.VarChar);
            sqlParser.Sql("CAR_ID", "   AND S.CAR_ID= @CAR_ID", DbDataType.VarChar);
            // DLR_ID narrows the match to one dealer's service records for the vehicle.
            sqlParser.Sql("DLR_ID", "   AND S.DLR_ID=@DLR_ID", DbDataType.VarChar);
            dtQuery = sqlParser.Query(dicParam, tran);

            return dtQuery;
        }
        #endregion

        /*功能描述：根据传入值得不同，实现车辆服务（交车）信息表不同字段的插入操作
          *参数说明：DbTransaction 事务，dicParam插入信息列表
          *开发时间：2012-05-18
          */
        #region AddCarServiceByDelivery 新增售后服务

        /// <summary>
        /// 新增售后服务
        /// <summary>
        /// <pram name="DbTransaction">数据库连接</pram>
        /// <pram name="IDictionary<string,string>">字段的值</pram>
        /// <return>Bool</return>
        public int AddCarServiceByDelivery(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // CAR_SERVICE_ID is generated by SYS_GUID() inside the insert and is not returned. A
            // caller that needs the new id must look it up with QueryCarServiceByDelivery.
            int intRecord = SqlQueryParser.Update(@"INSERT INTO T_MDM_DLR_CAR_SERVICE(
                CAR_SERVICE_ID,
                VIN,
                DLR_ID,
                SEC_DLR_ID,
                DLR_CODE,
                SEC_DLR_CODE,
                SE_CAR_TYPE_CODE,
                SA_ID,
                SALE_DLR_CODE,
                DELIVERY_DLR_CODE,
                DELIVERY_DATE,
                INVOICE_NO,
                INVOICE_DATE,
                CREATOR,
                MODIFIER,
                CAR_ID,
                BUY_CARUSE_CODE
                )VALUES(
                SYS_GUID(),
                @VIN,
                @DLR_ID,
                @SEC_DLR_ID,
                @DLR_CODE,
                @SEC_DLR_CODE,
                @SE_CAR_TYPE_CODE,
                @SA_ID,
                @SALE_DLR_CODE,
                @DELIVERY_DLR_CODE,
                TO_DATE(@DELIVERY_DATE,'YYYY-MM-DD'),
                @INVOICE_NO,
                TO_DATE(@INVOICE_DATE,'YYYY-MM-DD'),
                @USER_ID,
                @USER_ID,
                @CAR_ID,
                @BUY_CARUSE_CODE
                )",
             dicParam, tran, "VIN", "DLR_ID", "SEC_DLR_ID", "DLR_CODE", "SEC_DLR_CODE", "SE_CAR_TYPE_CODE", "SA_ID", "SALE_DLR_CODE", "DELIVERY_DLR_CODE", "DELIVERY_DATE", "INVOICE_NO", "INVOICE_DATE", "USER_ID", "CAR_ID", "BUY_CARUSE_CODE");
            if (intRecord <= 0)
            {
                throw new ConcurrencyException("新增服务售后车失败！");
            }
            return intRecord;
        }
        #endregion

        /*
        功能描述：根据传入值得不同，实现车辆服务（交车）信息表不同字段的更新操作
        参数说明：DbTransaction 事务，dicParam更新信息列表
        开发时间：2012-05-18
        */
        #region UpdateCarServiceBySale 根据销售单号修改服务状态为删除状态

        /// <summary>
        /// 根据销售单号修改服务状态为删除状态
        /// </summary>
        public int UpdateCarServiceBySale(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Disables the row by setting IS_ENABLE to '0', after which the queries here, which
            // require '1', no longer return it. LAST_UPDATED_DATE and UPDATE_CONTROL_ID take their
            // column defaults. A stale UPDATE_CONTROL_ID matches nothing, gives a zero count and
            // raises ConcurrencyException.
            int intRecord = SqlQueryParser.Update(@"UPDATE T_MDM_DLR_CAR_SERVICE
                SET IS_ENABLE='0',
                MODIFIER=@USER_ID,
                LAST_UPDATED_DATE=DEFAULT,
                UPDATE_CONTROL_ID=DEFAULT
                WHERE CAR_SERVICE_ID=@CAR_SERVICE_ID
                AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID",
             dicParam, tran, "CAR_SERVICE_ID", "UPDATE_CONTROL_ID", "USER_ID");
            if (intRecord <= 0)
            {
                throw new ConcurrencyException("更新售后车失败！");
            }
            return intRecord;
        }
        #endregion

        /*功能描述：根据传入值得不同，实现车辆调拨单与明细（交车）信息表不同字段的查询
          *参数说明：DbTransaction 事务，dicParam更新信息列表
          *开发时间：2012-05-18
          */
        #region QueryTransferForDelivey 导入信息
        /// <summary>
        /// 根据销售订单明细ID查询导入信息
        /// </summary>
        /// <returns></returns>
        public DataTable QueryTransferForDelivey(IDictionary<string, string> dicParam, DbTransaction tran = null)
        {
            IDictionary<String, Object> dicSQL = new Dictionary<string, Object>();
            DataTable dtQuery = null;

            SqlQueryParser sqlParser = new SqlQueryParser();
            // The aliases UPDATE_CONTROL_ID_OD and UPDATE_CONTROL_ID_D match the parameter names
            // UpdateTransferForDelivey expects, so a result row's values can be copied straight
            // into its dicParam. SOD is joined on SALE_ORDER_ID, so filtering on one
            // SALE_ORDER_D_ID returns every active transfer detail of the whole sale order,
            // possibly several rows.
            sqlParser.Sql(@"
                    SELECT 
                    OD.SALE_ORDER_ID,
                    OD.TRANSFER_ORDER_D_ID,
                    OD.UPDATE_CONTROL_ID UPDATE_CONTROL_ID_OD,
                    D.TRANSFER_ORDER_ID,
                    D.UPDATE_CONTROL_ID UPDATE_CONTROL_ID_D
                    FROM T_VE_BU_TRANSFER_ORDER_D OD
                    INNER JOIN T_VE_BU_TRANSFER_ORDER D ON D.TRANSFER_ORDER_ID=OD.TRANSFER_ORDER_ID AND D.IS_ENABLE='1'
                    INNER JOIN T_VE_BU_SALE_ORDER_D SOD ON SOD.SALE_ORDER_ID=OD.SALE_ORDER_ID AND SOD.IS_ENABLE='1'
                    WHERE OD.IS_ENABLE='1'  ");
            sqlParser.Sql("SALE_ORDER_D_ID", "    AND SOD.SALE_ORDER_D_ID=@SALE_ORDER_D_ID", DbDataType.VarChar);
            dtQuery = sqlParser.Query(dicParam, tran);

            return dtQuery;
        }
        #endregion

        /*功能描述：根据传入值得不同，实现车辆调拨单与明细（交车）信息表不同字段的插入操作
          *参数说明：DbTransaction 事务，dicParam插入信息列表
          *开发时间：2012-05-18
          */
        #region AddTransferForDelivey 新建调拨单调拨单明细表

        /// <summary>
        /// 新建调拨单调拨单明细表
        /// </summary>
        /// <pram name="DbTransaction">数据库连接</pram>
        /// <pram name="IDictionary<string,string>">字段的值</pram>
        /// <return>Bool</return>
        public int AddTransferForDelivey(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            int intRecord = 0;
            if (intRecord <= 0)
            {
                throw new ConcurrencyException();
            }
            return intRecord;
        }
        #endregion

        /*功能描述：根据传入值得不同，实现车辆调拨单与明细（交车）信息表不同字段的更新操作
          *参数说明：DbTransaction 事务，dicParam更新信息列表
          *开发时间：2012-05-18
          */
        #region UpdateTransferForDelivey  交车更新调拨单信息
        /// <summary>
        /// 交车更新调拨单信息
        /// </summary>
        public int UpdateTransferForDelivey(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            int intRecord = 0;
            // The header is updated first and set to STATUS '70', guarded by its own token
            // UPDATE_CONTROL_ID_D. If this matches nothing, the DataAccessException is thrown
            // before the detail row is touched.
            intRecord = SqlQueryParser.Update(@"UPDATE T_VE_BU_TRANSFER_ORDER D
                SET D.MODIFIER=@USER_ID,
                    D.LAST_UPDATED_DATE=DEFAULT,     
		            D.STATUS='70',
		            D.UPDATE_CONTROL_ID=DEFAULT
		            WHERE UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID_D
		            AND TRANSFER_ORDER_ID=@TRANSFER_ORDER_ID", dicParam, tran, "UPDATE_CONTROL_ID_D", "TRANSFER_ORDER_ID", "USER_ID");
            if (intRecord <= 0)
            {
                throw new DataAccessException("交车更新调拨单信息失败！");
            }

            intRecord = 0;
            // The detail row also gets STATUS '70' and is stamped with the delivered VIN. It is
            // guarded by UPDATE_CONTROL_ID_OD, the second token from QueryTransferForDelivey.
            intRecord = SqlQueryParser.Update(@"UPDATE T_VE_BU_TRANSFER_ORDER_D OD
            SET OD.MODIFIER=@USER_ID,
                OD.LAST_UPDATED_DATE=DEFAULT,
		            OD.STATUS='70',
                    OD.VIN=@VIN,
		            OD.UPDATE_CONTROL_ID=DEFAULT
		            WHERE UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID_OD
		            AND TRANSFER_ORDER_D_ID=@TRANSFER_ORDER_D_ID",
            dicParam, tran, "UPDATE_CONTROL_ID_OD", "TRANSFER_ORDER_D_ID", "USER_ID", "VIN");
            if (intRecord <= 0)
            {
                throw new DataAccessException("交车更新调拨单明细信息失败！");
            }
            // Only the detail update's count is returned; the header count was already checked
            // above.
            return intRecord;
        }
        #endregion

        /*功能描述：根据传入值得不同，实现车主信息表不同字段的查询
          *参数说明：DbTransaction 事务，dicParam更新信息列表
          *开发时间：2012-05-18
          */
        #region QueryCarOwnerForDelivey 查询车主信息
        /// <summary>
        /// 查询车主信息
        /// </summary>
        /// <returns></returns>
        public DataTable QueryCarOwnerForDelivey(IDictionary<string, string> dicParam, DbTransaction tran = null)
        {
            IDictionary<String, Object> dicSQL = new Dictionary<string, Object>();
            DataTable dtQuery = null;

            SqlQueryParser sqlParser = new SqlQueryParser();
            // VIN, CAR_ID and UPDATE_CONTROL_ID in this select list are what
            // UpdateCarOwnerForDelivey matches on.
            sqlParser.Sql(@"SELECT 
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
                WHERE 1=1  AND IS_ENABLE='1'");
            sqlParser.Sql("VIN", "    AND VIN=@VIN", DbDataType.VarChar);
            sqlParser.Sql("CAR_ID", "   AND CAR_ID=@CAR_ID", DbDataType.VarChar);
            dtQuery = sqlParser.Query(dicParam, tran);

            return dtQuery;
        }
        #endregion

        /*功能描述：根据传入值得不同，实现车主信息表不同字段的插入操作
          *参数说明：DbTransaction 事务，dicParam插入信息列表
          *开发时间：2012-05-18
          */
        #region AddCarOwnerForDelivey 新增车主信息

        /// <summary>
        /// 新增车主信息
        /// </summary>
        /// <pram name="DbTransaction">数据库连接</pram>
        /// <pram name="IDictionary<string,string>">字段的值</pram>
        /// <return>Bool</return>
        public int AddCarOwnerForDelivey(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // A missing or empty CAR_OWNER_ID is replaced with a GUID from StringHelper. The GUID
            // is written into the caller's own dictionary, so the caller can read the new id after
            // the call returns.
            if (!dicParam.ContainsKey("CAR_OWNER_ID") || string.IsNullOrEmpty(dicParam["CAR_OWNER_ID"]))
            {
                dicParam["CAR_OWNER_ID"] = StringHelper.GetGUID();
            }

            int intRecord = SqlQueryParser.Update(@"INSERT INTO T_MDM_DLR_CAROWNER_CUST T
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
                )",
            dicParam, tran,
             "CAR_OWNER_ID", "DLR_CUST_NO", "VIN", "MODIFY_SCENCE_FLAG",
                "CAR_BRAND_CODE", "INTENT_CUST_NO", "USER_ID", "CAR_USER_NO", "CAR_ID");
            if (intRecord <= 0)
            {
                throw new ConcurrencyException();
            }
            return intRecord;
        }
        #endregion

        /*功能描述：根据传入值得不同，实现车主信息表不同字段的更新操作
          *参数说明：DbTransaction 事务，dicParam更新信息列表
          *开发时间：2012-05-18
          */
        #region UpdateCarOwnerForDelivey 车主信息
        /// <summary>
        /// 车主信息
        /// </summary>
        /// <pram name="DbTransaction">数据库连接</pram>
        /// <pram name="IDictionary<string,string>">字段的值</pram>
        /// <return>Bool</return>
        public int UpdateCarOwnerForDelivey(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Only MODIFY_SCENCE_FLAG, INTENT_CUST_NO, CAR_USER_NO and MODIFIER take new values,
            // as the parameter list also shows. The other owner columns keep what was inserted.
            // The row is matched by VIN, CAR_ID and the token from QueryCarOwnerForDelivey.
            int intRecord = SqlQueryParser.Update(@"UPDATE T_MDM_DLR_CAROWNER_CUST T
                    SET ---DLR_CUST_NO=@DLR_CUST_NO,
                    MODIFY_SCENCE_FLAG=@MODIFY_SCENCE_FLAG,
                    INTENT_CUST_NO=@INTENT_CUST_NO,
                    MODIFIER=@USER_ID,
                    CAR_USER_NO=@CAR_USER_NO,
                    LAST_UPDATED_DATE=DEFAULT,
                    UPDATE_CONTROL_ID=DEFAULT
                    WHERE 1=1
                    AND VIN=@VIN
                    AND CAR_ID=@CAR_ID
                    AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID",
           dicParam, tran, "VIN", "MODIFY_SCENCE_FLAG",
               "INTENT_CUST_NO", "USER_ID", "CAR_USER_NO", "CAR_ID", "UPDATE_CONTROL_ID");

            // A zero count arises when no row has this VIN and CAR_ID or when the token no longer
            // matches. Both cases raise the same DataAccessException.
            if (intRecord <= 0)
            {
                throw new DataAccessException("车主信息中找不到该VIN码！");
            }
            return intRecord;
        }
        #endregion

        /*功能描述：根据传入值得不同，实现交车业绩信息表不同字段的插入操作
          *参数说明：DbTransaction 事务，dicParam插入信息列表
          *开发时间：2012-05-18
          */
        #region AddFeatReportByDelivery 销售业绩
        /// <summary>
        /// 销售业绩
        /// </summary>
        /// <pram name="DbTransaction">数据库连接</pram>
        /// <pram name="IDictionary<string,string>">字段的值</pram>
        /// <return>Bool</return>
        public int AddFeatReportByDelivery(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // DELIVERY_DATE is taken from SYSDATE at insert time, not from dicParam, and FEAT_ID
            // is generated with SYS_GUID(). The caller therefore supplies neither.
            int intRecord = SqlQueryParser.Update(@"INSERT INTO T_VE_BU_DELIVER_FEAT_REPORT T
              (
              FEAT_ID,/*业绩明细ID*/
              DLR_ID,/*专营店ID  交车专营店ID*/
              DELIVERY_DATE,/*交车日期*/
              FEAT_TYPE,/*业绩类型  1表示(一般销售单、二网订单、本店大客户本店交车、本店大客户异店交车);2表示(代PV大客户交车、代异店交车);4表示(销退被审核通过)*/
              ORDER_CODE,/*订单号*/
              DEL_TYPE,/*交车类型  33表示预交车0表示正式交车*/
              CA_EMP_ID,/*销售业代ID  销售顾问ID*/
              CAR_BRAND_CODE,/*车辆品牌编码*/
              CAR_CONFIG_ID,/*车型配置ID*/
              CAR_COLOR_ID,/*车身颜色ID*/
              CAR_INCOLOR_ID,/*内饰颜色ID*/
              VIN,DELIVERY_QTY,
              CREATOR
              )VALUES(
              SYS_GUID(),
              @DLR_ID,
              SYSDATE,
              @FEAT_TYPE,
              @ORDER_CODE,
              @DEL_TYPE,
              @CA_EMP_ID,
              @CAR_BRAND_CODE,
              @CAR_CONFIG_ID,
              @CAR_COLOR_ID,
              @CAR_INCOLOR_ID,
              @VIN,
              @DELIVERY_QTY,
              @USER_ID
              )",
             dicParam, tran, "DLR_ID", "FEAT_TYPE", "ORDER_CODE", "DEL_TYPE", "CA_EMP_ID", "CAR_BRAND_CODE", "CAR_CONFIG_ID", "CAR_COLOR_ID", "CAR_INCOLOR_ID", "VIN", "DELIVERY_QTY", "USER_ID");
            if (intRecord <= 0)
            {
                throw new ConcurrencyException("写入交车业绩失败！");
            }
            return intRecord;
        }
        #endregion

        /// <summary>
        /// 置换业绩
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int UpdateXX(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Inserts a performance report row, as AddFeatReportByDelivery does. Here
            // DELIVERY_DATE comes from dicParam and is bound as is, with no TO_DATE, and
            // DELIVERY_QTY is not written.
            int intRecord = SqlQueryParser.Update(@"INSERT INTO T_VE_BU_DELIVER_FEAT_REPORT T
              (
              FEAT_ID,/*业绩明细ID*/
              DLR_ID,/*专营店ID  交车专营店ID*/
              DELIVERY_DATE,/*交车日期*/
              FEAT_TYPE,/*业绩类型  1表示(一般销售单、二网订单、本店大客户本店交车、本店大客户异店交车);2表示(代PV大客户交车、代异店交车);4表示(销退被审核通过)*/
              ORDER_CODE,/*订单号*/
              DEL_TYPE,/*交车类型  33表示预交车0表示正式交车*/
              CA_EMP_ID,/*销售业代ID  销售顾问ID*/
              CAR_BRAND_CODE,/*车辆品牌编码*/
              CAR_CONFIG_ID,/*车型配置ID*/
              CAR_COLOR_ID,/*车身颜色ID*/
              CAR_INCOLOR_ID,/*内饰颜色ID*/
              VIN,
              CREATOR
              )VALUES(
              SYS_GUID(),
              @DLR_ID,
              @DELIVERY_DATE,
              @FEAT_TYPE,
              @ORDER_CODE,
              @DEL_TYPE,
              @CA_EMP_ID,
              @CAR_BRAND_CODE,
              @CAR_CONFIG_ID,
              @CAR_COLOR_ID,
              @CAR_INCOLOR_ID,
              @VIN,
              @USER_ID
              )",
             dicParam, tran, "DLR_ID", "DELIVERY_DATE", "FEAT_TYPE", "ORDER_CODE", "DEL_TYPE", "CA_EMP_ID", "CAR_BRAND_CODE", "CAR_CONFIG_ID", "CAR_COLOR_ID", "CAR_INCOLOR_ID", "VIN", "USER_ID");
            // The count is returned as is; unlike the other inserts, a zero count raises nothing
            // here.
            return intRecord;
        }

        /*功能描述：根据传入值得不同，实现追车信息表不同字段的插入操作
          *参数说明：DbTransaction 事务，dicParam插入信息列表
          *开发时间：2012-05-18
          */
        #region UpdateStoreCarByPreDelivery 预交车更新库存追车信息

        /// <summary>
        /// 预交车更新库存追车信息
        /// </summary>
        /// <pram name="DbTransaction">数据库连接</pram>
        /// <pram name="IDictionary<string,string>">字段的值</pram>
        /// <return>Bool</return>
        public int UpdateStoreCarByPreDelivery(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // In an SQL UPDATE every right-hand side reads the row as it was before the statement,
            // so PRE_MOVE_STATE receives the old MOVE_STATE. Example: MOVE_STATE 'A' with
            // @MOVE_STATE 'B' gives PRE_MOVE_STATE 'A' and MOVE_STATE 'B'. Calling again with 'B'
            // leaves both at 'B'. Rows are matched by VIN and CAR_ID, and the token is still
            // refreshed.
            int intRecord = SqlQueryParser.Update(@"UPDATE T_MDM_DLR_CAR_STORE
              SET
              PRE_MOVE_STATE = MOVE_STATE,
              MOVE_STATE = @MOVE_STATE/*流转状态*/,
              MODIFIER = @USER_ID/*最后更新人员*/,
              LAST_UPDATED_DATE = SYSDATE/*最后更新时间*/,
              UPDATE_CONTROL_ID = SYS_GUID()/*并发控制字段*/
              WHERE 1=1
              AND VIN = @VIN/*VIN码*/
              ---AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID/*并发控制字段*/
              AND CAR_ID = @CAR_ID/*车籍ID*/",
             dicParam, tran, "MOVE_STATE", "USER_ID", "VIN", "CAR_ID");
            if (intRecord <= 0)
            {
                throw new ConcurrencyException();
            }
            return intRecord;
        }
        #endregion

        #region
        /// <summary>
        /// 销售订单正式交车的时候判断证件号码和量号是否唯一
        /// 2012-08-05
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public bool CheckCustCertNoIsOnlyOne(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Both a transaction and a parameter dictionary are required; either being null raises
            // DataAccessException.
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            if (dicParam == null) throw new DataAccessException("参数dicParam不能为空");

            DictionaryCheck.CheckStringNoEmpty(dicParam, "SUB_SALE_ORDER_CODE");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "DLR_ID");

            return true;
        }
        #endregion

        #region CheckSaleOrderReceiveState 正式交车时判断该销售合同收款是否完成
        /// <summary>
        ///正式交车时判断该销售合同收款是否完成 2012-10-17
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public Boolean CheckSaleOrderReceiveState(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The same preconditions as CheckCustCertNoIsOnlyOne: a non-null transaction and
            // dictionary, then both order keys checked by DictionaryCheck.
            if (tran == null) throw new DataAccessException("数据库事务不能为空"); ;
            if (dicParam == null) throw new DataAccessException("参数dicParam不能为空");

            DictionaryCheck.CheckStringNoEmpty(dicParam, "SUB_SALE_ORDER_CODE");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "DLR_ID");
            SqlQueryParser sqlParser = new SqlQueryParser();
            // IS_ENABLE and the two keyed filters are appended to this base select, so the lookup
            // is one active record per sub sale order code and dealer.
            sqlParser.Sql(@"SELECT NOTICE_STATUS
                          FROM T_VE_FI_II_CAR_SALE
                          WHERE 1=1
                        ");
            sqlParser.Sql("   AND IS_ENABLE = '1'");
            sqlParser.Sql("SUB_SALE_ORDER_CODE", " AND SUB_SALE_ORDER_CODE = @SUB_SALE_ORDER_CODE", DbDataType.VarChar);
            sqlParser.Sql("DLR_ID", "   AND DLR_ID = @DLR_ID", DbDataType.VarChar);
            DataTable dt = sqlParser.Query(dicParam, null);
            // The method never returns false: every "not complete" outcome throws, so callers use
            // it as a guard. No row counts as not complete. Otherwise only the first row's
            // NOTICE_STATUS is checked: "0" throws, while any other value, for example "1", falls
            // through to true.
            if (dt == null || dt.Rows.Count < 1)
            {
                throw new DataAccessException("该销售合同收款未完成！");
            }
            else
            {
                if (dt.Rows[0]["NOTICE_STATUS"].ToString() == "0")
                {
                    throw new DataAccessException("该销售合同收款未完成！");
                }
            }
            return true;
        }
        #endregion

    }
}
