/*
 * Reads and writes the per-brand batch-assignment invalidation settings, one row per order type in
 * T_VE_DB_BATCH_ASSIGN_INVALID. The two brand-filtered reads differ in scope.
 * QueryBatchAssignInvalid returns enabled rows only and keeps rows whose order type is missing.
 * QueryAlldt returns every row that matches an order type. SaveBatchAssignInvalid replaces a
 * brand's enabled rows with one new row per order type id from the caller, and QueryOrderType
 * lists the enabled order types linked to a brand.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;

using EVRILIO.Tools;
namespace EVRILIO.DataAccess.Vehicle.BaseData.PurchaseBatchAssignRule
{
    public class DBatchAssignInvalidSet
    {
        private string strPath = "CYVATRA/整车管理/基础数据/车辆分配/批次分配作废方式设置/";

        /// <summary>
        /// 查询批次分配作废方式
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryBatchAssignInvalid(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            StringBuilder sbSql = new StringBuilder();
            // The (+) outer join keeps a setting row even when its order type no longer exists,
            // leaving ORDER_TYPE_NAME null; only enabled settings are returned.
            sbSql.Append(@"  SELECT B.*, A.ORDER_TYPE_NAME
           FROM T_VE_DB_BATCH_ASSIGN_INVALID B, T_VE_DB_ORDER_TYPE A
          WHERE B.order_type_id = A.order_type_id(+)
            and B.IS_ENABLE = '1'
          ");
            IDictionary<string, string> parms = new Dictionary<string, string>();
            if (dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                // The brand is passed as the bound @CAR_BRAND_CODE parameter, so its text is never
                // spliced into the SQL.
                sbSql.Append(" AND CAR_BRAND_CODE = @CAR_BRAND_CODE ");
                parms.Add("CAR_BRAND_CODE", dicParam["CAR_BRAND_CODE"]);
            }
            else
            {
                throw new DataAccessException("品牌参数不存在");
            }
            // The query runs through DBVairable with the UNIQUE_FLAG entry of dicParam, which must
            // exist or the dictionary indexer throws KeyNotFoundException.
            return DBVairable.QueryDataByVairable(sbSql.ToString(), parms, dicParam[StaticConstant.UNIQUE_FLAG].ToString());
        }
        /// <summary>
        /// 保存批次分配作废方式
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> SaveBatchAssignInvalid(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            int count = 0;

            bool flag = true;//第一次进入删除语句

            //循环插入
            IList<string> alTypeid = dicParam["OrderTypeID"] as List<String>;
            // The delete runs once, before any insert, and removes only the brand's enabled rows;
            // an empty OrderTypeID list therefore leaves the brand with no enabled settings.
            if (flag)
            {
                string stra = @"DELETE T_VE_DB_BATCH_ASSIGN_INVALID /*批次分配作废方式设置*/
                                             WHERE CAR_BRAND_CODE=@CAR_BRAND_CODE AND IS_ENABLE='1' ";

                count = SqlQueryParser.Update(stra, dicParam, tran, "CAR_BRAND_CODE");
                flag = false;//不再进入循环
            }
            // OrderTypeID must hold a List<string>; the as cast yields null for any other type,
            // and this loop then throws NullReferenceException.
            foreach (string id in alTypeid)
            {
                // Each pass overwrites ORDER_TYPE_ID in the caller's dictionary, so after the loop
                // it holds the last id.
                dicParam["ORDER_TYPE_ID"] = id;
                string sql = @"INSERT INTO T_VE_DB_BATCH_ASSIGN_INVALID /*批次分配作废方式设置*/
                                         (ASSIGN_INVALID_ID,
                                          INVALID_TYPE, /*作废方式*/
                                          DELAY_DAYS, /*延迟天数*/
                                          MODIFIER, /*最后更新人员*/
                                          CREATOR, /*创建人*/
                                          CAR_BRAND_CODE,
                                          ORDER_TYPE_ID)
                                       VALUES
                                         (SYS_GUID(),
                                          @INVALID_TYPE,
                                          @DELAY_DAYS,
                                          @USER_ID,
                                          @USER_ID,
                                          @CAR_BRAND_CODE,
                                          @ORDER_TYPE_ID) ";
                // Every inserted row shares the same INVALID_TYPE and DELAY_DAYS. For example,
                // OrderTypeID [T1, T2] with DELAY_DAYS 3 yields two rows, each with a new SYS_GUID
                // key and a delay of 3.
                count = SqlQueryParser.Update(sql, dicParam, tran, "INVALID_TYPE", "DELAY_DAYS", "USER_ID", "CAR_BRAND_CODE", "ORDER_TYPE_ID");

            }
            // Success is reported once every statement has run; a failing statement throws out of
            // the method before this point.
            dicResult[MessageType.消息返回标记] = "1";
            dicResult[MessageType.用户提醒信息] = "保存批次分配作废方式成功！";
            return dicResult;
        }


        /// <summary>
        //   批次分配作废方式界面
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryOrderType(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            SqlQueryParser parser = new SqlQueryParser();

            // The WHERE filter on B.IS_ENABLE drops pairs whose order type row is absent or
            // disabled, so only brand links to enabled order types are listed.
            parser.Sql(@" SELECT A.ORDER_TYPE_BRAND_ID, /*采购单类型品牌关系设置ID*/
                 A.ORDER_TYPE_ID, /*采购单类型ID*/
                 B.ORDER_TYPE_NAME, /*采购单类型NAME*/
                 a.is_enable,
                 b.is_enable,
                 A.CAR_BRAND_CODE, /*品牌*/
                 A.UPDATE_CONTROL_ID /*并发控制字段*/
                  FROM T_VE_DB_ORDER_TYPE_BRAND A
                  LEFT JOIN T_VE_DB_ORDER_TYPE B
                    ON A.ORDER_TYPE_ID = B.ORDER_TYPE_ID 
                 WHERE A.IS_ENABLE = '1'
                   AND B.IS_ENABLE = '1' ");
         parser.Sql("CAR_BRAND_CODE", "  AND A.CAR_BRAND_CODE =@CAR_BRAND_CODE  ", DbDataType.VarChar);
            // Rows come back in the brand link's CAROUT_ORDER sequence.
            parser.Sql(@"  ORDER BY A.CAROUT_ORDER ");
            return parser.Query(dicParam, tran);
        }
        /// <summary>
        //  查询批次分配作废方式数据结果集
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryAlldt(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            StringBuilder sbSql = new StringBuilder();
            // Unlike QueryBatchAssignInvalid, this join is inner and has no IS_ENABLE filter:
            // disabled settings are included, while rows whose order type is missing are dropped.
            sbSql.Append(@"  SELECT B.*, A.ORDER_TYPE_NAME
           FROM T_VE_DB_BATCH_ASSIGN_INVALID B, T_VE_DB_ORDER_TYPE A
          WHERE B.order_type_id = A.order_type_id
         
          ");
            IDictionary<string, string> parms = new Dictionary<string, string>();
            if (dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                sbSql.Append(" AND CAR_BRAND_CODE = @CAR_BRAND_CODE ");
                parms.Add("CAR_BRAND_CODE", dicParam["CAR_BRAND_CODE"]);
            }
            else
            {
                throw new DataAccessException("品牌参数不存在");
            }

            // Same execution path as QueryBatchAssignInvalid, so dicParam must also carry the
            // UNIQUE_FLAG entry here.
            return DBVairable.QueryDataByVairable(sbSql.ToString(), parms, dicParam[StaticConstant.UNIQUE_FLAG].ToString());
        }
    }
}
