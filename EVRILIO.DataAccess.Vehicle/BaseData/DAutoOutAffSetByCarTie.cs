/*
 * Supplies selection lists and a paged listing for assigning vehicles by car series. All three
 * methods only read data through SqlQueryParser. The two list loaders return the distinct
 * purchase-order types and purchase fund types that are linked to at least one enabled brand. The
 * paged query lists each base series with its dealers, fund types and order types. Optional
 * filters are added one at a time, each tied to a key of the parameter dictionary, and then one
 * QueryPage call runs the finished statement.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    /// <summary>
    /// 下拉框
    /// </summary>
    public class DAutoOutAffSetByCarTie
    {
        /// <summary>        
        /// 采购单类
        /// </summary>   
        public static DataTable PurOrderTypeSetLog_Load(IDictionary<string, object> dic)
        {
            SqlQueryParser query = new SqlQueryParser();
            // There is one joined row per linked brand, and DISTINCT reduces these to one row per
            // enabled order type. A type that is linked only to disabled brands drops out.
            query.Sql(@"SELECT * FROM (SELECT  distinct  OT.ORDER_TYPE_ID, OT.ORDER_TYPE_NAME
                        FROM T_MDM_CAR_BRAND          CB,
                            T_VE_DB_ORDER_TYPE       OT,
                            T_VE_DB_ORDER_TYPE_BRAND B
                        WHERE CB.IS_ENABLE = '1'
                        AND OT.IS_ENABLE = '1'
                        AND CB.CAR_BRAND_CODE = B.CAR_BRAND_CODE
                        AND OT.ORDER_TYPE_ID = B.ORDER_TYPE_ID) BB");
            return query.Query(dic);
        }
        /// <summary>        
        /// 资金类型
        /// </summary> 
        public static DataTable FundTypeSetLog_Load(IDictionary<string, object> dic)
        {
            SqlQueryParser query = new SqlQueryParser();
            // Unlike the order-type list, this query also requires the brand link row itself to be
            // enabled.
            query.Sql(@"SELECT DISTINCT  PT.PURCASH_TYPE_ID, PT.PURCASH_TYPE_NAME
  FROM T_MDM_CAR_BRAND            CB,
       T_VE_DB_PURCASH_TYPE       PT,
       T_VE_DB_PURCASH_TYPE_BRAND PTB
 WHERE CB.IS_ENABLE = '1'
   AND PT.IS_ENABLE = '1'
   AND PTB.IS_ENABLE = '1'
   AND CB.CAR_BRAND_CODE = PTB.CAR_BRAND_CODE
   AND PT.PURCASH_TYPE_ID = PTB.PURCASH_TYPE_ID ");
            return query.Query(dic);
        }
        #region  按车系指定车辆分配车系设置
        /// <summary>
        /// 按车系指定车辆分配车系设置分页查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public static IDictionary<string, object> QueryAutoOutAffSetInfoPage(IDictionary<string, object> dicParam)
        {
            SqlQueryParser query = new SqlQueryParser();
            // The left join keeps every base series, even one with no setup rows, and leaves the
            // dealer and type columns null for it. The subquery groups by base series, series and
            // both type lists, so WM_CONCAT folds the dealer short names of one setup into a
            // single value. WHERE 1=1 lets each optional filter below start with AND.
            query.Sql(@"SELECT          AA.CAR_BRAND_CN /*品牌*/,
                AA.CAR_SERIES_CNCODE /*车系*/,
                AA.BASE_CAR_SERIES_CNCODE /*基准车系*/,
                BB.DLR_NAMES /*专营店*/,
                BB.PURCASH_TYPES /*资金类型*/, /*存在多个采购资金类型，则用逗号分隔*/
                BB.ORDER_TYPES /*采购单类型*/ /*存在多个采购单类型，则用逗号分隔*/
                FROM         
                V_VE_BASE_BASESERIES     AA         
           LEFT JOIN
          (SELECT A.BASE_SERIES_ID, /*基准车系ID*/
                  A.CAR_SERIES_ID, /*车系ID*/
                  F_VE_GET_PURCASH_TYPE(A.PURCASH_TYPES) AS PURCASH_TYPES,
                  F_VE_GET_ORDER_TYPE(A.ORDER_TYPES) AS ORDER_TYPES,
                  WMSYS.WM_CONCAT(B.DLR_SHORT_NAME) AS DLR_NAMES
             FROM T_VE_DB_CAROUT_BASE_SERIES A
            INNER JOIN T_MDM_ORG_DLR B ON A.DLR_ID = B.DLR_ID
                                      AND A.IS_ENABLE = '1'
                                      AND B.IS_ENABLE = '1'                       
              GROUP BY A.BASE_SERIES_ID, /*基准车系ID*/
                       A.CAR_SERIES_ID,  /*车系ID*/
                       PURCASH_TYPES,  /*采购资金类型*/
                       ORDER_TYPES    /*采购单类*/ 
           ) BB
         ON   AA.IS_ENABLE='1' 
         AND  AA.BASE_SERIES_ID = BB.BASE_SERIES_ID  
         AND AA.CAR_SERIES_ID = BB.CAR_SERIES_ID
         WHERE 1=1  ");
            //品牌
            query.Sql("CAR_BRAND_CODE_LIST", "  AND INSTR(',' || REPLACE(REPLACE(@CAR_BRAND_CODE_LIST, '''', ''), ' ', '') || ',', ',' || AA.CAR_BRAND_CODE || ',') >= 1", DbDataType.NVarChar);
            //基准车系
            query.Sql("BASE_SERIES_ID", "  AND AA.BASE_SERIES_ID = @BASE_SERIES_ID", DbDataType.NVarChar);
            //资金类型
            query.Sql("PURCASH_TYPES", "     AND ( INSTR(',' || RTRIM(BB.PURCASH_TYPES) || ',',','||@PURCASH_TYPES||',')>=1", DbDataType.NVarChar);
            // This fragment shares the PURCASH_TYPES key with the one above, so the two are added
            // together, and this one closes the parenthesis the first opens. Wrapping both list
            // and value in commas makes the match whole-item: ',A1,B2,' contains ',B2,' but not
            // ',B,'.
            query.Sql("PURCASH_TYPES", "     OR  INSTR(',' || RTRIM(BB.PURCASH_TYPES) || ',',','||@PURCASH_TYPES||',')>=1)", DbDataType.NVarChar);
            //采购单类型
            query.Sql("ORDER_TYPES", "         AND ( INSTR(',' || RTRIM(BB.ORDER_TYPES) || ',',','||@ORDER_TYPES||',')>=1", DbDataType.NVarChar);
            // This is the same paired-fragment pattern for order types. Adding only one of the two
            // fragments would leave the parentheses unbalanced.
            query.Sql("ORDER_TYPES", "   OR  INSTR(',' || RTRIM(BB.ORDER_TYPES) || ',',','||@ORDER_TYPES||',')>=1)", DbDataType.NVarChar);
            // The same dictionary that supplied the filter values is passed to run the paged
            // query.
            return query.QueryPage(dicParam);
        }

        #endregion
    }
}
