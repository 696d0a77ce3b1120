/*
 * Builds read-only reports with SqlQueryParser: vehicles taken into dealer stock by transfer, and
 * courier shipments tied to purchase orders. Each method starts from a fixed SELECT whose Chinese
 * aliases become the result column names. It appends optional filters only when the matching key
 * exists with a non-empty value, and runs the query with a null transaction. The transfer-in
 * report falls back to the user's dealers from DCommonRule when no dealer list is given. The two
 * courier methods share one SQL text and filter set; one returns the whole DataTable, the other
 * the result of QueryPage.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Vehicle.BaseData;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    /// <summary>
    /// 调入单据查询
    /// </summary>
    public class DTransferInInfor
    {
        /// <summary>
        /// Links each enabled stock-in detail line of type '3' to the transfer line with the same
        /// VIN, then to the transfer header for both dealers. It also joins the model and colour
        /// view and the dealer car table for descriptions. Because every join is inner, a line with
        /// no enabled transfer line, no matching config/colour pair or no dealer car row is left
        /// out.
        /// </summary>
        public DataTable QueryTransferInInfor(IDictionary<string, string> dicParam)
        {
            //定义查询对象
            SqlQueryParser sqlQquery = new SqlQueryParser();

            //查询sql
            sqlQquery.Sql(@"            
                    SELECT 
                           E.CAR_BRAND_CN as 品牌,
                           E.small_car_type_cn   as 车型,
                           E.CAR_COLOR_NAMECODE as 车身颜色,
                           E.CAR_INCOLOR_NAMECODE as 内饰色,
                           F.VIN as VIN,
                           F.ENGINE_NO as 发动机,
                           (SELECT CC.DLR_SHORT_NAME
                              FROM T_MDM_ORG_DLR CC
                              WHERE CC.DLR_ID = D.TRANSFER_IN_DLR_ID) AS 调入专营店,
                           (SELECT BB.DLR_SHORT_NAME
                              FROM T_MDM_ORG_DLR BB
                             WHERE BB.DLR_ID = D.TRANSFER_OUT_DLR_ID) AS 调出专营店,
                          
                           to_char(B.in_stock_date,'YYYY-MM-DD HH24:MI:SS')  as 调入时间,
                           B.REMARK AS 备注
                      FROM T_VE_BU_IN_STORE_ORDER A
                     INNER JOIN T_VE_BU_IN_STORE_ORDER_D B
                        ON A.IN_STORE_ID = B.IN_STORE_ID
                       AND A.IS_ENABLE = '1'
                       AND B.IS_ENABLE = '1'
                       AND B.INSTOCK_TYPE = '3'
                     INNER JOIN T_VE_BU_TRANSFER_ORDER_D C
                        ON B.VIN = C.VIN
                       AND C.IS_ENABLE = '1'
                     INNER JOIN T_VE_BU_TRANSFER_ORDER D
                        ON C.TRANSFER_ORDER_ID = D.TRANSFER_ORDER_ID
                       AND D.IS_ENABLE = '1'
                     INNER JOIN V_VE_BASE_CARTYPECONFIGCOLOR E
                        ON C.CAR_CONFIG_ID = E.CAR_CONFIG_ID
                       AND E.IS_ENABLE = '1'
                       AND E.CAR_INCOLOR_ID = C.CAR_INCOLOR_ID
                       AND E.CAR_COLOR_ID = C.CAR_COLOR_ID
                       AND E.IS_ENABLE = '1'
                     INNER JOIN T_MDM_DLR_CAR F
                        ON C.VIN = F.VIN
                   
                     WHERE 1 = 1 
            ");

            #region 品牌
            // Brand codes are matched on the stock-in detail alias B.
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"].ToString()))
            {
                sqlQquery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_BRAND_CODE_LIST"], "B.CAR_BRAND_CODE", 600));
            }
            #endregion

            #region 专营店
            // An explicit list filters on the stock-in order's dealer; without one the dealers
            // come from the user, so dicParam must then contain USER_ID.
            if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"].ToString()))
            {
                sqlQquery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"], "a.dlr_id", 600));
            }
            else
            {
                IDictionary<string, string> dicParamUser = new Dictionary<string, string>();
                dicParamUser["USER_ID"] = dicParam["USER_ID"];
                DCommonRule objCommonRuleLogic = new DCommonRule();
                // The dealer string is handed to GetQueryConditionUseOr exactly as returned, with
                // no quotes added here.
                string strUserYhInfo = objCommonRuleLogic.QueryUserDealer(dicParamUser);
                sqlQquery.Sql(StringHelper.GetQueryConditionUseOr(strUserYhInfo, "a.dlr_id", 600));
            }
            #endregion

            #region 车型CAR_CONFIG_ID
            if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID_LIST"].ToString()))
            {
                // Config and colour lists are matched against the model and colour view E with the
                // same helper.
                sqlQquery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID_LIST"], "e.CAR_CONFIG_ID", 600));
            }
            #endregion

            #region 颜色CAR_COLOR_ID
            if (dicParam.ContainsKey("CAR_COLOR_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID_LIST"].ToString()))
            {
                sqlQquery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_COLOR_ID_LIST"], " E.CAR_COLOR_ID", 600));
            }
            #endregion

            #region 时间段

            if (dicParam.ContainsKey("BEGIN_DATE") && !string.IsNullOrEmpty(dicParam["BEGIN_DATE"].ToString()))
            {
                sqlQquery.Sql("BEGIN_DATE", @"  AND b.in_stock_date  >= TO_DATE(@BEGIN_DATE,'YYYY-MM-DD') ", DbDataType.OTHER);
            }
            if (dicParam.ContainsKey("END_DATE") && !string.IsNullOrEmpty(dicParam["END_DATE"].ToString()))
            {
                // Adding one day lets the whole END_DATE day count; with <= a record stamped at
                // midnight of the following day also matches.
                sqlQquery.Sql("END_DATE", @"  AND b.in_stock_date <= TO_DATE(@END_DATE,'YYYY-MM-DD')+1", DbDataType.OTHER);
            }
            // The ORDER BY is appended after every filter so that it closes the statement.
            sqlQquery.Sql("order by b.in_stock_date");
            #endregion
            return sqlQquery.Query(dicParam, null);
        }

        /// <summary>
        /// 获取快递信息导出
        /// </summary>
        public DataTable QueryExpressInforExport(IDictionary<string, string> dicParam)
        {
            // The result stays null until the query returns.
            DataTable objTable = null;
            SqlQueryParser sqlQquery = new SqlQueryParser();

            //查询SQL
            sqlQquery.Sql(" \r\n                        SELECT \r\n                               PP.CAR_BRAND_CN as 车辆品牌,\r\n                               N.DLR_SHORT_NAME as 专营店名称,\r\n                               S.Pur_Order_Code as 采购单号,\r\n                               D.PUR_ORDER_D_CODE as 采购子单号,\r\n                               S.Vin as VIN码,\r\n                               S.EXPRESS_COMP as 快递公司,\r\n                               S.EXPRESS_NO as 快递单号,\r\n                               TO_CHAR(S.EXPRESS_TIME, 'YYYY-MM-DD HH24:MI:SS') AS 快递日期\r\n                          FROM T_VE_BU_CAR_EXPRESS   S,\r\n                               T_VE_BU_PUR_ORDER     M,\r\n                               T_VE_BU_PUR_ORDER_D   D,\r\n                               t_mdm_org_dlr         N,\r\n                               t_mdm_car             CM,\r\n                               t_mdm_car_brand       PP\r\n                         WHERE S.Pur_Order_Code = M.Pur_Order_Code\r\n                           AND M.Pur_Order_Code = D.Pur_Order_Code\r\n                           AND D.Cust_Id = CM.Cust_No\r\n                           AND S.VIN = CM.VIN\r\n                           AND M.Dlr_Id = N.Dlr_Id\r\n                           AND PP.CAR_BRAND_CODE=CM.CAR_BRAND_CODE\r\n                                  ");

            #region [品牌]
            // Filters are added only for keys that exist with a value, tested with
            // StringHelper.IsNullOrEmpty.
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !StringHelper.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                sqlQquery.Sql("CAR_BRAND_CODE", "   AND CM.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.OTHER);
            }  
            #endregion

            #region [采购单号]
            if (dicParam.ContainsKey("Pur_Order_Code") && !StringHelper.IsNullOrEmpty(dicParam["Pur_Order_Code"]))
            {
                sqlQquery.Sql("Pur_Order_Code", "  AND S.Pur_Order_Code = @Pur_Order_Code ", DbDataType.OTHER);
            }
            #endregion

            #region [VIN码]
            if (dicParam.ContainsKey("Vin") && !StringHelper.IsNullOrEmpty(dicParam["Vin"]))
            {
                sqlQquery.Sql("Vin", " AND S.Vin = @Vin ", DbDataType.OTHER);
            }
            #endregion

            #region [专营店ID]
            if (dicParam.ContainsKey("DLR_ID") && !StringHelper.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                // A dealer ID matches that dealer and any dealer whose parent_dlr_id is that ID,
                // so a parent dealer also sees its child dealers' shipments.
                sqlQquery.Sql("DLR_ID", "  AND (N.DLR_ID = @DLR_ID OR N.parent_dlr_id = @DLR_ID) ", DbDataType.OTHER);
            } 
            #endregion

            objTable = sqlQquery.Query(dicParam, null);
            return objTable;
        }

        /// <summary>
        /// It runs the same statement and filters as QueryExpressInforExport, but through
        /// QueryPage, which yields a dictionary instead of a DataTable. A change to the SQL or to a
        /// filter has to be made in both methods to keep them alike.
        /// </summary>
        public IDictionary<string, object> QueryExpressInfor(IDictionary<string, string> dicParam)
        {
            //定义查询对象
            SqlQueryParser sqlQquery = new SqlQueryParser();

            //查询sql
            sqlQquery.Sql(" \r\n                        SELECT \r\n                               PP.CAR_BRAND_CN as 车辆品牌,\r\n                               N.DLR_SHORT_NAME as 专营店名称,\r\n                               S.Pur_Order_Code as 采购单号,\r\n                               D.PUR_ORDER_D_CODE as 采购子单号,\r\n                               S.Vin as VIN码,\r\n                               S.EXPRESS_COMP as 快递公司,\r\n                               S.EXPRESS_NO as 快递单号,\r\n                               TO_CHAR(S.EXPRESS_TIME, 'YYYY-MM-DD HH24:MI:SS') AS 快递日期\r\n                          FROM T_VE_BU_CAR_EXPRESS   S,\r\n                               T_VE_BU_PUR_ORDER     M,\r\n                               T_VE_BU_PUR_ORDER_D   D,\r\n                               t_mdm_org_dlr         N,\r\n                               t_mdm_car             CM,\r\n                               t_mdm_car_brand       PP\r\n                         WHERE S.Pur_Order_Code = M.Pur_Order_Code\r\n                           AND M.Pur_Order_Code = D.Pur_Order_Code\r\n                           AND D.Cust_Id = CM.Cust_No\r\n                           AND S.VIN = CM.VIN\r\n                           AND M.Dlr_Id = N.Dlr_Id\r\n                           AND PP.CAR_BRAND_CODE=CM.CAR_BRAND_CODE\r\n                                ");

            #region [品牌]
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !StringHelper.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                sqlQquery.Sql("CAR_BRAND_CODE", "   AND CM.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.OTHER);
            } 
            #endregion

            #region [采购单号]
            if (dicParam.ContainsKey("Pur_Order_Code") && !StringHelper.IsNullOrEmpty(dicParam["Pur_Order_Code"]))
            {
                sqlQquery.Sql("Pur_Order_Code", "  AND S.Pur_Order_Code = @Pur_Order_Code ", DbDataType.OTHER);
            } 
            #endregion

            #region [VIN码]
            if (dicParam.ContainsKey("Vin") && !StringHelper.IsNullOrEmpty(dicParam["Vin"]))
            {
                sqlQquery.Sql("Vin", " AND S.Vin = @Vin ", DbDataType.OTHER);
            }
            #endregion

            #region [专营店ID]
            if (dicParam.ContainsKey("DLR_ID") && !StringHelper.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                // Same parent-or-self dealer match as in the export.
                sqlQquery.Sql("DLR_ID", "  AND (N.DLR_ID = @DLR_ID OR N.parent_dlr_id = @DLR_ID) ", DbDataType.OTHER);
            } 
            #endregion

            return sqlQquery.QueryPage(dicParam, null);
        }
    }
}
