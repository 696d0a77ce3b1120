/*
 * Reads the history of how purchase orders were distributed: for each order type and base series,
 * the priority order and the priority condition that were used. It also lists the order types
 * linked to each brand. The history query appears twice with the same joins, filters and sort. One
 * version uses Chinese aliases and returns a DataTable, the other plain column names and returns
 * the result of QueryPage. Filters are appended only when their key holds a non-empty value.
 */
using System.Collections.Generic;
using EVRILIO.Tools;
using System.Data;

namespace EVRILIO.DataAccess.Vehicle.Sale.Transfer
{
    /// <summary>
    /// 采购单分配历史日志记录数据访问层
    /// </summary>
    public class DCriticizeOrderAllotHistoryLog
    {

        /// <summary>
        /// DISTINCT collapses history rows with the same type, series, priority, condition and
        /// brand, so entries from different assignment dates show once unless ASSIGN_DATE narrows
        /// them.
        /// </summary>
        public DataTable QueryOrderAllHisterLog(IDictionary<string, string> dicParam)
        {
            SqlQueryParser objSqlQuery = new SqlQueryParser();
            // The condition name comes from lookup values of type 'VE0166' matched on
            // batch_assign_factor. A history row whose factor has no such value, or whose series
            // is missing from v_ve_produce, is dropped by the inner joins.
            objSqlQuery.Sql(@"
                   select distinct a.order_type_name as 采购单类型,
                   b.BASE_SERIES_CNCODE as 基准车系,
                   t.batch_assign_priority  as 优先顺序,
                   c.lookup_value_name  as 优先条件,
                   b.CAR_BRAND_CN  as 车辆品牌
                   from T_VE_BU_DISTRIBUTE_HIS t,T_VE_DB_ORDER_TYPE a,v_ve_produce b,(select * from t_cyvatra_lookup_value x where x.lookup_type_code='VE0166') c
                   where t.purchase_order_type_id=a.order_type_id
                   and t.base_series_id=b.BASE_SERIES_ID and t.batch_assign_factor=c.lookup_value_code
                ");
            #region [品牌]
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                objSqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_BRAND_CODE"], "b.CAR_BRAND_CODE", 600));
            }
            #endregion

            #region 分配日期
            if (dicParam.ContainsKey("ASSIGN_DATE") && !string.IsNullOrEmpty(dicParam["ASSIGN_DATE"]))
            {
                // ASSIGN_DATE is compared for equality with a date parsed as YYYY-MM-DD, not as a
                // range.
                objSqlQuery.Sql("ASSIGN_DATE", " AND t.ASSIGN_DATE = to_date(@ASSIGN_DATE,'YYYY-MM-DD')", DbDataType.OTHER);
            }
            #endregion
            #region [采购单类型]
            if (dicParam.ContainsKey("CAR_ORDER_TYPE_ID") && !string.IsNullOrEmpty(dicParam["CAR_ORDER_TYPE_ID"]))
            {
                // The key CAR_ORDER_TYPE_ID is bound against purchase_order_type_id.
                objSqlQuery.Sql("CAR_ORDER_TYPE_ID", " AND t.purchase_order_type_id = @CAR_ORDER_TYPE_ID ", DbDataType.OTHER);
            }
            #endregion

            #region [基准车系ID]
            if (dicParam.ContainsKey("BASE_SERIES_ID") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_ID"]))
            {
                // Base series IDs accept a list through GetQueryConditionUseOr, like the brand
                // filter.
                objSqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["BASE_SERIES_ID"], "t.base_series_id", 600));
            }
            #endregion

            objSqlQuery.Sql(" order by a.order_type_name,b.BASE_SERIES_CNCODE ");
            return objSqlQuery.Query(dicParam, null);
        }

        /// <summary>
        /// Same SQL, filters and sort as QueryOrderAllHisterLog, but with raw column names; both
        /// must be changed together.
        /// </summary>
        public IDictionary<string, object> QueryOrderAllHisterLogPage(IDictionary<string, string> dicParam)
        {
            SqlQueryParser objSqlQuery = new SqlQueryParser();
            objSqlQuery.Sql(@"
                   select distinct a.order_type_name ,
                   b.BASE_SERIES_CNCODE ,
                   t.batch_assign_priority,
                   c.lookup_value_name,
                   b.CAR_BRAND_CN 
                   from T_VE_BU_DISTRIBUTE_HIS t,T_VE_DB_ORDER_TYPE a,v_ve_produce b,(select * from t_cyvatra_lookup_value x where x.lookup_type_code='VE0166') c
                   where t.purchase_order_type_id=a.order_type_id
                   and t.base_series_id=b.BASE_SERIES_ID and t.batch_assign_factor=c.lookup_value_code
                ");
            #region [品牌]
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                objSqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_BRAND_CODE"], "b.CAR_BRAND_CODE", 600));
            }
            #endregion

            #region 分配日期
            if (dicParam.ContainsKey("ASSIGN_DATE") && !string.IsNullOrEmpty(dicParam["ASSIGN_DATE"]))
            {
                objSqlQuery.Sql("ASSIGN_DATE", " AND t.ASSIGN_DATE = to_date(@ASSIGN_DATE,'YYYY-MM-DD')", DbDataType.OTHER);
            }
            #endregion
            #region [采购单类型]
            if (dicParam.ContainsKey("CAR_ORDER_TYPE_ID") && !string.IsNullOrEmpty(dicParam["CAR_ORDER_TYPE_ID"]))
            {
                objSqlQuery.Sql("CAR_ORDER_TYPE_ID", " AND t.purchase_order_type_id = @CAR_ORDER_TYPE_ID ", DbDataType.OTHER);
            }
            #endregion

            #region [基准车系ID]
            if (dicParam.ContainsKey("BASE_SERIES_ID") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_ID"]))
            {
                objSqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["BASE_SERIES_ID"], "t.base_series_id", 600));
            }
            #endregion

            objSqlQuery.Sql(" order by a.order_type_name,b.BASE_SERIES_CNCODE ");
            return objSqlQuery.QueryPage(dicParam, null);
        }


        /// <summary>
        /// 采购单类型
        /// </summary>
        public DataTable QueryOrderType(IDictionary<string, string> dicParam)
        {
            // Order types are listed per brand through the link table T_VE_DB_ORDER_TYPE_BRAND.
            // Only enabled brands and types appear, and a type linked to several brands appears
            // once for each brand.
            SqlQueryParser objSqlQuery = new SqlQueryParser();
            objSqlQuery.Sql(@"
                            SELECT CB.CAR_BRAND_CODE, OT.ORDER_TYPE_ID, OT.ORDER_TYPE_NAME
                          FROM T_MDM_CAR_BRAND          CB,
                               T_VE_DB_ORDER_TYPE       OT,
                               T_VE_DB_ORDER_TYPE_BRAND B
                         WHERE CB.IS_ENABLE = '1'
                           AND OT.IS_ENABLE = '1'
                           AND CB.CAR_BRAND_CODE = B.CAR_BRAND_CODE
                           AND OT.ORDER_TYPE_ID = B.ORDER_TYPE_ID        
            ");
            #region [品牌代码]
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                // The brand filter targets the link table's brand code through alias b.
                objSqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_BRAND_CODE"], "b.CAR_BRAND_CODE", 600));
            }
            #endregion

            return objSqlQuery.Query(dicParam, null);
        }

    }
}
