/*
 * Reads and maintains the rows that pair a purchase order type with a purchase funding type for a
 * car brand. QueryOrderPurcashInfo lists every valid pairing merged with any stored row, and
 * returns each row's UPDATE_CONTROL_ID. UpdateOrderPurcash changes a row's enable flag only when
 * given that same token. The two IsExist queries look up stored pairings, and AddOrderPurcash
 * inserts a new one. All methods build SQL through SqlQueryParser and run on the caller's
 * DbTransaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.BaseData.PurchaseValidateRule
{
    /// <summary>
    /// 采购订单类型和资金类型数据访问类
    /// </summary>
    public class DOrderPurcashSet
    {
        private string strPath = "CYVATRA/整车管理/基础数据/采购验证规则/采购单类型与资金类型设置/";

        /// <summary>
        /// 查询采购单资金类型数据
        /// </summary>
        /// <param name="dicData">字典</param>
        /// <param name="tran">事务</param>
        /// <returns>DataTable</returns>
        public DataTable QueryOrderPurcashInfo(IDictionary<string, string> dicData, DbTransaction tran)
        {
            SqlQueryParser paramSql = new SqlQueryParser();
            // Subquery B yields each enabled order type and enabled funding type that are both
            // enabled for the same enabled brand. The (+) outer joins keep every such combination
            // even when T_VE_DB_ORDER_PURCASH_TYPE has no row for it. In that case
            // ORDER_PURCASH_ID and UPDATE_CONTROL_ID come back null, NVL turns IS_ENABLE into 0,
            // and DECODE names it 停用. IS_SELECTED is a constant 0, and the RESOURCE_* columns
            // repeat B's keys.
            paramSql.Sql(@" SELECT 0 IS_SELECTED,
       A.ORDER_PURCASH_ID, /*采购单资金类型ID*/
       B.ORDER_TYPE_ID, /*采购单类型ID*/
       B.PURCASH_TYPE_ID, /*采购资金类型ID*/
       B.CAR_BRAND_CODE, /*车辆品牌编码*/
       B.ORDER_TYPE_NAME, /*采购单类型*/
       B.PURCASH_TYPE_NAME, /*采购资金类型*/
       B.CAR_BRAND_CN, /*车辆品牌*/
       B.ORDER_TYPE_ID RESOURCE_ORDER_TYPE_ID, /*源采购单类型ID*/
       B.PURCASH_TYPE_ID RESOURCE_PURCASH_TYPE_ID, /*源采购资金类型ID*/
       B.CAR_BRAND_CODE RESOURCE_CAR_BRAND_CODE, /*源车辆品牌编码*/
       NVL(A.IS_ENABLE,0) IS_ENABLE, /*是否可用*/
       DECODE(NVL(A.IS_ENABLE,0), '1', '启用', 0, '停用', '') IS_ENABLE_NAME, /*是否可用*/
       A.UPDATE_CONTROL_ID /*并发控制字段*/
  FROM T_VE_DB_ORDER_PURCASH_TYPE A,
       (SELECT OT.ORDER_TYPE_NAME,
               PT.PURCASH_TYPE_NAME,
               OT.ORDER_TYPE_ID,
               PT.PURCASH_TYPE_ID,
               CB.CAR_BRAND_CN,
               CB.CAR_BRAND_CODE
          FROM T_VE_DB_ORDER_TYPE         OT,
               T_VE_DB_PURCASH_TYPE       PT,
               T_MDM_CAR_BRAND            CB,
               T_VE_DB_ORDER_TYPE_BRAND   OB,
               T_VE_DB_PURCASH_TYPE_BRAND PB
         WHERE OB.CAR_BRAND_CODE = PB.CAR_BRAND_CODE
           AND OB.CAR_BRAND_CODE = CB.CAR_BRAND_CODE
           AND OB.IS_ENABLE = '1'
           AND PB.IS_ENABLE = '1'
           AND OT.ORDER_TYPE_ID = OB.ORDER_TYPE_ID
           AND PT.PURCASH_TYPE_ID = PB.PURCASH_TYPE_ID
           AND OT.IS_ENABLE = '1'
           AND PT.IS_ENABLE = '1'
           AND CB.IS_ENABLE = '1') B
 WHERE B.CAR_BRAND_CODE = A.CAR_BRAND_CODE(+)
   AND B.ORDER_TYPE_ID = A.ORDER_TYPE_ID(+)
   AND B.PURCASH_TYPE_ID = A.PURCASH_TYPE_ID(+)");
            // Each optional filter is appended only when its key exists and holds a non-empty
            // value. A missing key therefore never throws here, and an empty dictionary returns
            // every combination.
            if (dicData.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
            {
                paramSql.Sql("CAR_BRAND_CODE", "AND  B.CAR_BRAND_CODE=@CAR_BRAND_CODE ", DbDataType.Other);
            }
            if (dicData.ContainsKey("ORDER_TYPE_IDS") && !string.IsNullOrEmpty(dicData["ORDER_TYPE_IDS"]))
            {
                // The comma-separated ids go into the SQL text as quoted literals built by
                // ToSqlInList, not as bound parameters.
                paramSql.Sql(@"AND  B.ORDER_TYPE_ID IN (" + ToSqlInList(dicData["ORDER_TYPE_IDS"]) + ")");
            }
            if (dicData.ContainsKey("PURCASH_TYPE_IDS") && !string.IsNullOrEmpty(dicData["PURCASH_TYPE_IDS"]))
            {
                paramSql.Sql(@"AND  B.PURCASH_TYPE_ID IN (" + ToSqlInList(dicData["PURCASH_TYPE_IDS"]) + ") ");
            }
            if (dicData.ContainsKey("IS_ENABLE") && !string.IsNullOrEmpty(dicData["IS_ENABLE"]))
            {
                // Because the comparison goes through NVL, asking for 0 also returns combinations
                // that have no stored row, since those report IS_ENABLE as 0.
                paramSql.Sql("IS_ENABLE", "AND  NVL(A.IS_ENABLE,0) =@IS_ENABLE ", DbDataType.Other);
            }
            // ORDER BY has to follow every optional AND fragment, so it is appended last.
            paramSql.Sql(@"  ORDER BY B.CAR_BRAND_CODE, B.ORDER_TYPE_ID, B.PURCASH_TYPE_ID ");
            return paramSql.Query(dicData, tran);
        }

        /// <summary>
        /// 将逗号分隔的ID列表转换为带引号的SQL列表
        /// </summary>
        /// <param name="ids">逗号分隔的ID</param>
        /// <returns>SQL列表</returns>
        private static string ToSqlInList(string ids)
        {
            // Whitespace is trimmed first, then all leading and trailing single quotes, and any
            // quote left inside is doubled. Example: " a ,'b',c'd" splits into " a ", "'b'" and
            // "c'd", which become 'a', 'b' and 'c''d', giving 'a','b','c''d'. An empty entry, such
            // as the middle of "a,,b", yields ''.
            List<string> items = new List<string>();
            foreach (string id in ids.Split(','))
            {
                string value = id.Trim().Trim('\'');
                items.Add("'" + value.Replace("'", "''") + "'");
            }
            return string.Join(",", items);
        }

        /// <summary>
        /// 更新采购单资金类型数据
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParameter">参数字典集</param>
        /// <returns>影响的行数</returns>
        public int UpdateOrderPurcash(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // The row matches only while its UPDATE_CONTROL_ID still equals the caller's copy, and
            // the update replaces it with a new SYS_GUID. A second update sent with the same old
            // token therefore affects 0 rows. A return of 0 means the row changed or does not
            // exist. USER_ID is written to MODIFIER.
            int intReturn = SqlQueryParser.Update(@"  
                 UPDATE T_VE_DB_ORDER_PURCASH_TYPE
                 SET IS_ENABLE=@IS_ENABLE,
                 MODIFIER=@USER_ID,
                 LAST_UPDATED_DATE=SYSDATE,
                 UPDATE_CONTROL_ID=SYS_GUID()
                 WHERE 1=1
                 AND ORDER_PURCASH_ID=@ORDER_PURCASH_ID
                 AND ORDER_TYPE_ID=@ORDER_TYPE_ID
                 AND PURCASH_TYPE_ID=@PURCASH_TYPE_ID
                 AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID", dicParameter, tran, "IS_ENABLE", "USER_ID", "ORDER_PURCASH_ID", "ORDER_TYPE_ID", "PURCASH_TYPE_ID", "UPDATE_CONTROL_ID");

            return intReturn;
        }

        /// <summary>
        /// 判断“订单类型-资金类型”是否存在
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">参数集</param>
        /// <returns>DataTable</returns>
        public DataTable IsExistOrderTypeAndCashType(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            SqlQueryParser paramSql = new SqlQueryParser();
            // Only enabled pairings count here; the order type, funding type and brand fragments
            // are handed to the parser with their keys.
            paramSql.Sql(@"SELECT *
                          FROM T_VE_DB_ORDER_PURCASH_TYPE
                         WHERE 1 = 1
                           AND IS_ENABLE = '1'
                        ");
            paramSql.Sql("ORDER_TYPE_ID", "   AND ORDER_TYPE_ID = @ORDER_TYPE_ID", DbDataType.Other);
            paramSql.Sql("PURCASH_TYPE_ID", "   AND PURCASH_TYPE_ID = @PURCASH_TYPE_ID", DbDataType.Other);
            paramSql.Sql("CAR_BRAND_CODE", "   AND    CAR_BRAND_CODE=@CAR_BRAND_CODE  ", DbDataType.Other);
            return paramSql.Query(dicParam, tran);
        }
        /// <summary>
        /// 判断“订单类型-资金类型”是否存在
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">参数集</param>
        /// <returns>DataTable</returns>
        public DataTable IsExistOrderTypeAndCashTypeIn(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            SqlQueryParser paramSql = new SqlQueryParser();
            // Same lookup as IsExistOrderTypeAndCashType but without the IS_ENABLE condition, so
            // disabled pairings are returned too.
            paramSql.Sql(@"SELECT *
                          FROM T_VE_DB_ORDER_PURCASH_TYPE
                         WHERE 1 = 1
                        ");
            paramSql.Sql("ORDER_TYPE_ID", "   AND ORDER_TYPE_ID = @ORDER_TYPE_ID", DbDataType.Other);
            paramSql.Sql("PURCASH_TYPE_ID", "   AND PURCASH_TYPE_ID = @PURCASH_TYPE_ID", DbDataType.Other);
            paramSql.Sql("CAR_BRAND_CODE", "   AND    CAR_BRAND_CODE=@CAR_BRAND_CODE  ", DbDataType.Other);
            return paramSql.Query(dicParam, tran);
        }


        /// <summary>
        /// 添加采购单资金类型数据
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParameter">参数字典集</param>
        /// <returns>影响的行数</returns>
        public int AddOrderPurcash(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // ORDER_PURCASH_ID and UPDATE_CONTROL_ID both come from SYS_GUID, so the caller
            // supplies neither. USER_ID fills CREATOR and MODIFIER, and SYSDATE fills both dates.
            // The statement itself does not check for an existing row with the same order type,
            // funding type and brand.
            int intReturn = SqlQueryParser.Update(@"INSERT INTO T_VE_DB_ORDER_PURCASH_TYPE
                (ORDER_PURCASH_ID,
                 ORDER_TYPE_ID,
                 PURCASH_TYPE_ID,
                 CAR_BRAND_CODE,
                 CREATOR,
                 CREATED_DATE,
                 MODIFIER,
                 LAST_UPDATED_DATE,
                 IS_ENABLE,
                 UPDATE_CONTROL_ID)
              VALUES
                (SYS_GUID(),
                 @ORDER_TYPE_ID,
                 @PURCASH_TYPE_ID,
                 @CAR_BRAND_CODE,
                 @USER_ID,
                 SYSDATE,
                 @USER_ID,
                 SYSDATE,
                 @IS_ENABLE,
                 sys_guid())", dicParameter, tran, "ORDER_TYPE_ID", "PURCASH_TYPE_ID", "CAR_BRAND_CODE", "USER_ID", "IS_ENABLE");
            return intReturn;
        }
    }
}
