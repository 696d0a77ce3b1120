/*
 * Reads and writes green-car registrations for sold vehicles, using SqlQueryParser and Oracle SQL.
 * Both query methods build the same SELECT. It joins sale order lines to their order, dealer, car,
 * customer, optional address, car configuration, invoice and delivery. It then left-joins any
 * existing registration for the same VIN and dealer, appends optional filters and ends with an
 * ORDER BY. One returns a page as a dictionary and the other a DataTable for export. The insert
 * and audit-update run inside a transaction supplied by the caller and throw ConcurrencyException
 * when no row is affected.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.DataAccess.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    /// <summary>
    /// 绿色车登记
    /// </summary>
    public class DGreenCarRegister
    {
        /// <summary>
        /// 查询绿色车登记信息（分页查询）
        /// </summary>
        /// <param name="dicParam">查询参数集合</param>
        /// <returns>绿色车登记信息数据集</returns>
        public IDictionary<string, object> QueryGreenCarInfo(IDictionary<string, string> dicParam)
        {
            #region sql语句

            // Built fresh for each call; the fragments below are appended to it in the order
            // written.
            var sql = new SqlQueryParser();
            // Inner joins keep only order lines that have a dealer, car, customer, configuration,
            // an invoice with INVOICE_STATE '1' and a delivery order. The address and registration
            // are left joins, so unregistered vehicles still appear with null REG columns. NVL
            // turns a missing TFLAG or ABNORMAL_TYPE into '0', so DECODE still yields a label and
            // null abnormal types pass the filter. Oracle's || treats null parts as empty, so a
            // missing address gives an empty ADDR rather than dropping the row.
            sql.Sql(@"SELECT REG.REGISTER_ID,
                               REG.UPDATE_CONTROL_ID,
                               REG.AUDIT_NAME,
                               REG.AUDITOR_DATE,
                               REG.REMARK,
                               NVL(REG.TFLAG,'0') TFLAG,
                               DECODE(NVL(REG.TFLAG,'0'),'0','未上传','1','已上传') TFLAG_NAME,
                               O.SALE_ORDER_CODE,
                               OD.SALE_CONTRACT_CODE,
                                CU.Dlr_Cust_No,
                               CU.CUST_NAME,
                               CU.PHONE,
                               CUADDR.ADDR_PROVINCE || CUADDR.ADDR_CITY || CUADDR.ADDR_COUNTY || CUADDR.ADDR_STREET ADDR,
                               OD.VIN,
                               TO_CHAR(O.SALE_ORDER_DATE, 'YYYY/MM/DD') SALE_ORDER_DATE,
                               TO_CHAR(O.SALE_CONTRACT_DATE, 'YYYY/MM/DD') SALE_CONTRACT_DATE,
                               TO_CHAR(OD.FIRST_GATHERING_DATE, 'YYYY/MM/DD') GATHERING_DATE,
                               TO_CHAR(SI.INVOICE_DATE, 'YYYY/MM/DD') INVOICE_DATE,
                               TO_CHAR(D.DELIVERY_DATE, 'YYYY/MM/DD') DELIVERY_DATE,
                               OD.FACT_PRICE,
                               SI.INVOICE_NO,
                               CI.BASE_CAR_SERIES_CN,
                               CI.CAR_SERIES_CN,
                               C.CAR_LICENSE_NO,
                               C.ENGINE_NO,
                               DLR.DLR_SHORT_NAME,
                               DLR.PHONE DLR_PHONE,
                               DLR.LINK_ADDR DLR_ADDR
                          FROM T_VE_BU_SALE_ORDER_D OD
                          JOIN T_VE_BU_SALE_ORDER O ON OD.SALE_ORDER_ID = O.SALE_ORDER_ID
                          JOIN T_MDM_ORG_DLR DLR ON DLR.DLR_ID = O.DLR_ID
                          JOIN T_MDM_DLR_CAR C ON C.VIN = OD.VIN
                          JOIN T_MDM_DLR_CUST_INFO CU ON CU.DLR_CUST_NO = O.BUY_CUST_ID
 LEFT JOIN t_mdm_dlr_cust_addr CUADDR
													ON CU.Dlr_Cust_No=CUADDR.DLR_CUST_NO 
                          JOIN V_VE_BASE_CARTYPECONFIG CI ON CI.CAR_CONFIG_ID = OD.CAR_CONFIG_ID
                          JOIN T_FI_BU_CAR_SALE_INVOICE SI ON SI.SUB_SALE_ORDER_CODE =
                                                              OD.SUB_SALE_ORDER_CODE
                          JOIN T_VE_BU_DELIVERY_ORDER D ON D.SALE_ORDER_D_ID = OD.SALE_ORDER_D_ID
                          LEFT JOIN T_VE_DB_GREENCAR_REGISTER REG ON REG.VIN = OD.VIN
                                                                 AND REG.DLR_ID = O.DLR_ID
                         WHERE OD.SALE_ORDER_STATE IN ('04', '05') AND NVL(OD.ABNORMAL_TYPE,'0')='0'
                           AND O.IS_ENABLE = '1'
                           AND C.IS_ENABLE = '1'
                           AND CU.IS_ENABLE = '1'
                           AND SI.INVOICE_STATE = '1'
                        ");
            #region 客户姓名
            // Each condition is paired with a dicParam key whose value binds the matching @
            // placeholder; name, phone, configuration, dealer and sale type compare by exact
            // equality.
            sql.Sql("CUST_NAME", @"   AND CU.CUST_NAME = @CUST_NAME");
            #endregion
            #region VIN
            // VIN alone is compared with LIKE, with the percent-sign placement set by
            // PercentSignStyle.RIGHT, so the value is not matched by plain equality.
            sql.Like("VIN", @"   AND OD.VIN LIKE @VIN", PercentSignStyle.RIGHT);
            #endregion
            #region 销售车系
            sql.Sql("CAR_CONFIG_ID", @"   AND OD.CAR_CONFIG_ID = @CAR_CONFIG_ID");
            #endregion
            #region 专营店
            sql.Sql("DLR_ID", @" AND O.DLR_ID=@DLR_ID");
            #endregion
            #region 客户电话
            sql.Sql("PHONE", @"   AND CU.PHONE = @PHONE");
            #endregion
            #region 销售类型
            sql.Sql("SALE_TYPE_ID", @"   AND O.SALE_TYPE_ID = @SALE_TYPE_ID");
            #endregion
            #region 登记状态
            // REG comes from a left join, so a STATUS filter drops vehicles with no registration
            // row, because a null REG.STATUS never equals the bound value.
            sql.Sql("STATUS", @"   AND REG.STATUS = @STATUS");
            #endregion
            #region 订单日期
            // Start bounds use >= against midnight of the given day, so rows from that whole day
            // are included.
            sql.Sql("SALE_ORDER_DATE_BEG", @"   AND O.SALE_ORDER_DATE >= TO_DATE(@SALE_ORDER_DATE_BEG, 'YYYY/MM/DD')");
            // Adding 1 to the parsed end day moves the bound to midnight of the following day, and
            // the comparison is strict. For an end day D, an order at 23:59 on D is kept while one
            // at 00:00 on D+1 is not. Values must be strings in YYYY/MM/DD form for TO_DATE.
            sql.Sql("SALE_ORDER_DATE_END", @"   AND O.SALE_ORDER_DATE < TO_DATE(@SALE_ORDER_DATE_END, 'YYYY/MM/DD') + 1");
            #endregion
            #region 开票日期
            sql.Sql("INVOICE_DATE_BEG", @"   AND SI.INVOICE_DATE >= TO_DATE(@INVOICE_DATE_BEG, 'YYYY/MM/DD')");
            // Same inclusive-end-day pattern, applied to the invoice date.
            sql.Sql("INVOICE_DATE_END", @"   AND SI.INVOICE_DATE < TO_DATE(@INVOICE_DATE_END, 'YYYY/MM/DD') + 1");
            #endregion
            #region 交车日期
            sql.Sql("DELIVERY_DATE_BEG", @"   AND D.DELIVERY_DATE >= TO_DATE(@DELIVERY_DATE_BEG, 'YYYY/MM/DD')");
            // Same inclusive-end-day pattern, applied to the delivery date.
            sql.Sql("DELIVERY_DATE_END", @"   AND D.DELIVERY_DATE < TO_DATE(@DELIVERY_DATE_END, 'YYYY/MM/DD') + 1");
            #endregion
            // Appended after every filter so that the AND fragments stay inside the WHERE clause;
            // the newest order lines come first.
            sql.Sql(@" ORDER BY OD.CREATED_DATE DESC");

            #endregion

            // dicParam is passed again here to supply values for the placeholders; the page comes
            // back in the dictionary QueryPage builds.
            return sql.QueryPage(dicParam);
        }

        #region 查询绿色车信息并导出excel
        /// <summary>
        /// Repeats QueryGreenCarInfo's SELECT, joins, filters and ordering line for line, so a
        /// change to one must be copied to the other or the export will no longer match the screen.
        /// </summary>
        public DataTable QueryGreenCarInfoForReport(IDictionary<string, string> dicParam)
        {
            #region sql语句

            // Separate parser instance, filled with the same fragments in the same order as the
            // paged query.
            var sql = new SqlQueryParser();
            sql.Sql(@"SELECT REG.REGISTER_ID,
                               REG.UPDATE_CONTROL_ID,
                               REG.AUDIT_NAME,
                               REG.AUDITOR_DATE,
                               REG.REMARK,
                               NVL(REG.TFLAG,'0') TFLAG,
                               DECODE(NVL(REG.TFLAG,'0'),'0','未上传','1','已上传') TFLAG_NAME,
                               O.SALE_ORDER_CODE,
                               OD.SALE_CONTRACT_CODE,
                                CU.Dlr_Cust_No,
                               CU.CUST_NAME,
                               CU.PHONE,
                               CUADDR.ADDR_PROVINCE || CUADDR.ADDR_CITY || CUADDR.ADDR_COUNTY || CUADDR.ADDR_STREET ADDR,
                               OD.VIN,
                               TO_CHAR(O.SALE_ORDER_DATE, 'YYYY/MM/DD') SALE_ORDER_DATE,
                               TO_CHAR(O.SALE_CONTRACT_DATE, 'YYYY/MM/DD') SALE_CONTRACT_DATE,
                               TO_CHAR(OD.FIRST_GATHERING_DATE, 'YYYY/MM/DD') GATHERING_DATE,
                               TO_CHAR(SI.INVOICE_DATE, 'YYYY/MM/DD') INVOICE_DATE,
                               TO_CHAR(D.DELIVERY_DATE, 'YYYY/MM/DD') DELIVERY_DATE,
                               OD.FACT_PRICE,
                               SI.INVOICE_NO,
                               CI.BASE_CAR_SERIES_CN,
                               CI.CAR_SERIES_CN,
                               C.CAR_LICENSE_NO,
                               C.ENGINE_NO,
                               DLR.DLR_SHORT_NAME,
                               DLR.PHONE DLR_PHONE,
                               DLR.LINK_ADDR DLR_ADDR
                          FROM T_VE_BU_SALE_ORDER_D OD
                          JOIN T_VE_BU_SALE_ORDER O ON OD.SALE_ORDER_ID = O.SALE_ORDER_ID
                          JOIN T_MDM_ORG_DLR DLR ON DLR.DLR_ID = O.DLR_ID
                          JOIN T_MDM_DLR_CAR C ON C.VIN = OD.VIN
                          JOIN T_MDM_DLR_CUST_INFO CU ON CU.DLR_CUST_NO = O.BUY_CUST_ID
 LEFT JOIN t_mdm_dlr_cust_addr CUADDR
													ON CU.Dlr_Cust_No=CUADDR.DLR_CUST_NO 
                          JOIN V_VE_BASE_CARTYPECONFIG CI ON CI.CAR_CONFIG_ID = OD.CAR_CONFIG_ID
                          JOIN T_FI_BU_CAR_SALE_INVOICE SI ON SI.SUB_SALE_ORDER_CODE =
                                                              OD.SUB_SALE_ORDER_CODE
                          JOIN T_VE_BU_DELIVERY_ORDER D ON D.SALE_ORDER_D_ID = OD.SALE_ORDER_D_ID
                          LEFT JOIN T_VE_DB_GREENCAR_REGISTER REG ON REG.VIN = OD.VIN
                                                                 AND REG.DLR_ID = O.DLR_ID
                         WHERE OD.SALE_ORDER_STATE IN ('04', '05') AND NVL(OD.ABNORMAL_TYPE,'0')='0'
                           AND O.IS_ENABLE = '1'
                           AND C.IS_ENABLE = '1'
                           AND CU.IS_ENABLE = '1'
                           AND SI.INVOICE_STATE = '1'
                        ");
            #region 客户姓名
            sql.Sql("CUST_NAME", @"   AND CU.CUST_NAME = @CUST_NAME");
            #endregion
            #region VIN
            sql.Like("VIN", @"   AND OD.VIN LIKE @VIN", PercentSignStyle.RIGHT);
            #endregion
            #region 销售车系
            sql.Sql("CAR_CONFIG_ID", @"   AND OD.CAR_CONFIG_ID = @CAR_CONFIG_ID");
            #endregion
            #region 专营店
            sql.Sql("DLR_ID", @" AND O.DLR_ID=@DLR_ID");
            #endregion
            #region 客户电话
            sql.Sql("PHONE", @"   AND CU.PHONE = @PHONE");
            #endregion
            #region 销售类型
            sql.Sql("SALE_TYPE_ID", @"   AND O.SALE_TYPE_ID = @SALE_TYPE_ID");
            #endregion
            #region 登记状态
            sql.Sql("STATUS", @"   AND REG.STATUS = @STATUS");
            #endregion
            #region 订单日期
            sql.Sql("SALE_ORDER_DATE_BEG", @"   AND O.SALE_ORDER_DATE >= TO_DATE(@SALE_ORDER_DATE_BEG, 'YYYY/MM/DD')");
            sql.Sql("SALE_ORDER_DATE_END", @"   AND O.SALE_ORDER_DATE < TO_DATE(@SALE_ORDER_DATE_END, 'YYYY/MM/DD') + 1");
            #endregion
            #region 开票日期
            sql.Sql("INVOICE_DATE_BEG", @"   AND SI.INVOICE_DATE >= TO_DATE(@INVOICE_DATE_BEG, 'YYYY/MM/DD')");
            sql.Sql("INVOICE_DATE_END", @"   AND SI.INVOICE_DATE < TO_DATE(@INVOICE_DATE_END, 'YYYY/MM/DD') + 1");
            #endregion
            #region 交车日期
            sql.Sql("DELIVERY_DATE_BEG", @"   AND D.DELIVERY_DATE >= TO_DATE(@DELIVERY_DATE_BEG, 'YYYY/MM/DD')");
            sql.Sql("DELIVERY_DATE_END", @"   AND D.DELIVERY_DATE < TO_DATE(@DELIVERY_DATE_END, 'YYYY/MM/DD') + 1");
            #endregion
            // Same ordering as the paged query, again placed after all filters.
            sql.Sql(@" ORDER BY OD.CREATED_DATE DESC");

            #endregion
            // Uses Query instead of QueryPage and returns the matching rows as a DataTable for the
            // Excel export.
            return sql.Query(dicParam);
        }
        #endregion
       
        /// <summary>
        /// 新增绿色车登记信息
        /// </summary>
        /// <param name="tran">Transaction</param>
        /// <param name="dicParam">绿色车登记参数集合</param>
        /// <returns>受影响行数</returns>
        public int AddGreenCarRegister(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // REGISTER_STATUS is written as the literal '0' whatever dicParam holds, and @MODIFIER
            // fills both CREATOR and MODIFIER. The names after tran list the dicParam keys bound
            // to the placeholders. The statement runs on the caller's transaction, which the
            // caller commits or rolls back.
            int effectRows = SqlQueryParser.Update(@"INSERT INTO T_VE_DB_GREENCAR_REGISTER
                (REGISTER_ID, /*登记ID*/
                 DLR_ID, /*专营店ID*/
                 VIN, /*VIN码*/
                 DLR_CUST_NO, /*专营店客户编码*/
                 REGISTER_STATUS, /*登记状态  登记状态：说明：0：未审核 1：已审核，2：作废，当前默认1*/
                 TFLAG, /*TFLAG  传输标志，0未上传 1已上传*/
                 CREATOR, /*创建人*/
                 MODIFIER, /*最后更新人员*/
                 REMARK /*备注*/)
              VALUES
                (@REGISTER_ID, /*登记ID*/
                 @DLR_ID, /*专营店ID*/
                 @VIN, /*VIN码*/
                 @DLR_CUST_NO, /*专营店客户编码*/
                 '0',
                 @TFLAG,
                 @MODIFIER, /*创建人*/
                 @MODIFIER, /*最后更新人员*/
                 @REMARK /*备注*/)", dicParam, tran, "REGISTER_ID", "DLR_ID", "VIN", "DLR_CUST_NO", "TFLAG", "MODIFIER", "REMARK");

            // A successful single-row INSERT affects one row, so a count of zero is raised as
            // ConcurrencyException instead of being returned silently.
            if (effectRows <= 0)
                throw new EVRILIO.Tools.ConcurrencyException();
            // Reached only when at least one row was inserted.
            return effectRows;
        }
        /// <summary>
        /// 修改绿色车登记信息(审核)
        /// </summary>
        /// <param name="tran">Transaction</param>
        /// <param name="dicParam">绿色车登记参数集合</param>
        /// <returns>受影响行数</returns>
        public int UpdateGreenCarRegister_Audit(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The WHERE clause requires both REGISTER_ID and UPDATE_CONTROL_ID to match, so an
            // audit sent with a stale UPDATE_CONTROL_ID (as read by the query methods) updates
            // nothing. AUDITOR_DATE and LAST_UPDATED_DATE take the database server's clock, not
            // the caller's.
            int effectRows = SqlQueryParser.Update(@"UPDATE T_VE_DB_GREENCAR_REGISTER
                 SET AUDIT_NAME        = @AUDIT_NAME /*审核人  审核人名字(EMP_NAME)*/,
                     AUDITOR_DATE      = SYSDATE /*审核通过日期*/,
                     REGISTER_STATUS   = @REGISTER_STATUS /*登记状态  登记状态：说明：0：未审核 1：已审核，2：作废，当前默认1*/,
                     TFLAG             = @TFLAG /*TFLAG  传输标志，0未上传 1已上传*/,
                     MODIFIER          = @MODIFIER /*最后更新人员*/,
                     LAST_UPDATED_DATE = SYSTIMESTAMP /*最后更新时间*/,
                     IS_ENABLE         = @IS_ENABLE /*是否可用  是否可用 1可用 0不可用*/
               WHERE REGISTER_ID = @REGISTER_ID /*登记ID*/
                 AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID /*并发控制字段*/", dicParam, tran, "AUDIT_NAME", "REGISTER_STATUS", "TFLAG", "MODIFIER", "IS_ENABLE", "REGISTER_ID", "UPDATE_CONTROL_ID");

            // Zero rows means the id is unknown or the control value no longer matches. Both cases
            // are reported as ConcurrencyException, so the caller can roll back the shared
            // transaction.
            if (effectRows <= 0)
                throw new EVRILIO.Tools.ConcurrencyException();
            // Reached only when at least one registration row was changed.
            return effectRows;
        }
    }
}
