/*
 * Looks up courier shipments recorded for vehicles on purchase orders. Each express record is
 * joined to its purchase order, order detail, dealer, car and brand, and all six rows must be
 * enabled. Both methods build nearly the same select in a SqlQueryParser and add optional filters
 * from dicParam for brand, order code, VIN and dealer. The export path returns a full DataTable
 * with Chinese column headers and a text-formatted express time, matching order code and VIN with
 * LIKE. The query path returns a paged result and builds its order-code and VIN conditions through
 * StringHelper.SplitJointWhereStr.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;
namespace EVRILIO.DataAccess.Vehicle.Sale.Transfer
{
    /// <summary>
    /// 快递查询
    /// </summary>
    public class DCerExpressQuery
    {
        #region 导出
        /// <summary>
        /// 导出
        /// </summary>
        /// <param name="dicParam"></param>
        public DataTable QueryExpressInforExport(IDictionary<string, string> dicParam)
        {
            DataTable dtResult = null;
            SqlQueryParser parser = new SqlQueryParser();

            // The car row is tied to both the order detail and the express record by VIN, so a row
            // appears only when both carry the same VIN. The Chinese aliases become the DataTable
            // column names.
            parser.Sql(@" 
                        select    ROWNUM as  序号,PP.CAR_BRAND_CN as 车辆品牌,
       N.DLR_SHORT_NAME as 专营店名称,
       S.Pur_Order_Code as 采购单号,
       D.PUR_ORDER_D_CODE as 采购子单号,
       S.Vin as VIN码,
       S.EXPRESS_COMP as 快递公司,
       S.EXPRESS_NO as 快递单号
       , TO_CHAR(S.EXPRESS_TIME, 'YYYY-MM-DD HH24:MI:SS') AS 快递日期
   from  T_VE_BU_CAR_EXPRESS S,
   T_VE_BU_PUR_ORDER   M,
   T_VE_BU_PUR_ORDER_D D,
   t_mdm_org_dlr   N,
   t_mdm_car           CM,--一元化车辆信息
   t_mdm_car_brand     PP
   WHERE  S.PUR_ORDER_CODE=M.PUR_ORDER_CODE
   AND M.PUR_ORDER_ID = D.PUR_ORDER_ID
   AND D.Dlr_Id = N.Dlr_Id
 AND D.VIN= CM.VIN
   AND PP.CAR_BRAND_CODE = CM.CAR_BRAND_CODE
   AND S.VIN = CM.VIN
   AND  S.IS_ENABLE='1'  AND M.IS_ENABLE='1'
   AND  D.IS_ENABLE='1'  AND  N.IS_ENABLE='1'
   AND  CM.IS_ENABLE='1'  AND  PP.IS_ENABLE='1'
                                  ");
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !StringHelper.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                parser.Sql("CAR_BRAND_CODE", "   AND CM.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.Varchar);
            }
            if (dicParam.ContainsKey("Pur_Order_Code") && !StringHelper.IsNullOrEmpty(dicParam["Pur_Order_Code"]))
            {
                // Here order code and VIN are matched with LIKE, unlike the paged query, which
                // builds those conditions with SplitJointWhereStr.
                parser.Like("Pur_Order_Code", "   AND S.Pur_Order_Code  LIKE  @Pur_Order_Code ", PercentSignStyle.Right);
            }
            if (dicParam.ContainsKey("Vin") && !StringHelper.IsNullOrEmpty(dicParam["Vin"]))
            {
                parser.Like("Vin", "  AND S.Vin   LIKE  @Vin", PercentSignStyle.Right);
            }
            if (dicParam.ContainsKey("DLR_ID") && !StringHelper.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                // Matches either the dealer itself or any dealer whose parent_dlr_id is that id,
                // so a parent id also returns its child dealers' shipments.
                parser.Sql("DLR_ID", "  AND (N.DLR_ID = @DLR_ID OR N.parent_dlr_id = @DLR_ID )", DbDataType.Varchar);
            }
            // ROWNUM is assigned as rows are fetched, before sorting, so ordering by it keeps
            // fetch order and 序号 runs 1, 2, 3 down the output.
            parser.Sql("  order  by ROWNUM ASC");
            // Reads all matching rows at once, without paging or a transaction.
            dtResult = parser.Query(dicParam);
            return dtResult;
        }
        #endregion

        #region 查询
        /// <summary>
        /// 快递查询
        /// </summary>
        /// <returns></returns>
        public IDictionary<string, object> QueryExpressInfor(IDictionary<string, string> dicParam)
        {

            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@" 
                         select ROWNUM as  序号, PP.CAR_BRAND_CN as 车辆品牌,
       N.DLR_SHORT_NAME as 专营店名称,
       S.Pur_Order_Code as 采购单号,
       D.PUR_ORDER_D_CODE as 采购子单号,
       S.Vin as VIN码,
       S.EXPRESS_COMP as 快递公司,
       S.EXPRESS_NO as 快递单号,
       /* TO_CHAR(TO_DATE(S.EXPRESS_TIME), 'YYYY-MM-DD HH24:MI:SS') AS 快递日期 (报错)*/
       S.EXPRESS_TIME AS 快递日期
   from  T_VE_BU_CAR_EXPRESS S,
   T_VE_BU_PUR_ORDER   M,
   T_VE_BU_PUR_ORDER_D D,
   t_mdm_org_dlr   N,
   t_mdm_car           CM,--一元化车辆信息
   t_mdm_car_brand     PP
   WHERE  S.PUR_ORDER_CODE=M.PUR_ORDER_CODE
   AND M.PUR_ORDER_ID = D.PUR_ORDER_ID
   AND D.Dlr_Id = N.Dlr_Id
   AND PP.CAR_BRAND_CODE = CM.CAR_BRAND_CODE
   AND S.VIN = CM.VIN
 AND D.VIN= CM.VIN
   AND  S.IS_ENABLE='1'  AND M.IS_ENABLE='1'
   AND  D.IS_ENABLE='1'  AND  N.IS_ENABLE='1'
   AND  CM.IS_ENABLE='1'  AND  PP.IS_ENABLE='1'
                                ");
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !StringHelper.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                parser.Sql("CAR_BRAND_CODE", "   AND CM.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.Varchar);
            }
            if (dicParam.ContainsKey("Pur_Order_Code") && !StringHelper.IsNullOrEmpty(dicParam["Pur_Order_Code"]))
            {
                // The third argument is true when the value holds an ASCII or full-width comma, so
                // "P1，P2" gives true and "P1" gives false. The returned condition text is appended
                // as-is.
                parser.Sql(StringHelper.SplitJointWhereStr("S.Pur_Order_Code", dicParam["Pur_Order_Code"], dicParam["Pur_Order_Code"].IndexOfAny(new char[] { ',', '，' }) >= 0));
                
            }
            if (dicParam.ContainsKey("Vin") && !StringHelper.IsNullOrEmpty(dicParam["Vin"]))
            {
                // Unlike the order-code filter, VIN uses the overload taking an int array, here
                // holding 17.
                parser.Sql(StringHelper.SplitJointWhereStr("S.Vin", dicParam["Vin"], new int[] { 17 }));
            }
            if (dicParam.ContainsKey("DLR_ID") && !StringHelper.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                // Applies the same dealer-or-child match as the export.
                parser.Sql("DLR_ID", "  AND (N.DLR_ID = @DLR_ID OR N.parent_dlr_id = @DLR_ID )", DbDataType.Varchar);
            }
            parser.Sql("  order  by ROWNUM  ASC");
            // Paging and counting are left to QueryPage using dicParam, and no transaction is
            // passed.
            return parser.QueryPage(dicParam);
        }
        #endregion
    }
}
