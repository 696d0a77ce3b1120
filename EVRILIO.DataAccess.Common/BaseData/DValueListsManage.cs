/*
 * Reads and writes lookup types and their values in two Oracle tables through SqlQueryParser.
 * QueryInfo lists types with optional filters. QueryInfoDetail lists the values of one type.
 * SaveData either appends a value to a type or updates an existing one, inside the caller's
 * transaction. DECODE turns the '1' flags into 是/否 display columns, and the raw flags are returned
 * alongside them.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Common.BaseData
{
    /// <summary>
    /// 值列表维护：查询类型及其值，新增或修改某类型下的一个值
    /// </summary>
    public class DValueListsManage
    {
        /// <summary>按编码、名称（模糊）、启用、内置查询值列表类型</summary>
        public DataTable QueryInfo(IDictionary<string, object> dic)
        {
            // WHERE 1 = 1 lets each appended condition begin with AND, whichever of them are
            // present.
            return new SqlQueryParser().Sql(@"SELECT T.LOOKUP_TYPE_CODE, T.LOOKUP_TYPE_NAME, T.IS_ENABLE, T.IS_SYSTEM,
       DECODE(T.IS_ENABLE, '1', '是', '否') AS ENABLE_STATUS, DECODE(T.IS_SYSTEM, '1', '是', '否') AS BUILT_IN_NAME
  FROM T_CYVATRA_LOOKUP_TYPE T
 WHERE 1 = 1")
                .Like("LOOKUP_TYPE_CODE", "AND T.LOOKUP_TYPE_CODE LIKE @LOOKUP_TYPE_CODE")
                .Like("LOOKUP_TYPE_NAME", "AND T.LOOKUP_TYPE_NAME LIKE @LOOKUP_TYPE_NAME")
                .Sql("IS_ENABLE", "AND T.IS_ENABLE = @IS_ENABLE")
                .Sql("IS_SYSTEM", "AND T.IS_SYSTEM = @IS_SYSTEM")
                .Sql("ORDER BY T.LOOKUP_TYPE_CODE")
                .Query(dic);
        }

        /// <summary>某类型下的全部值（含停用），带品牌名称、启用状态与所属</summary>
        public DataTable QueryInfoDetail(IDictionary<string, object> dic)
        {
            // The LEFT JOIN keeps values whose brand code is null or matches no brand; BRAND_NAME
            // is then null. Rows come back in the type's ORDER_NO order.
            return new SqlQueryParser().Sql(@"SELECT V.LOOKUP_VALUE_CODE, V.LOOKUP_VALUE_NAME, V.CAR_BRAND_CODE, B.CAR_BRAND_CN AS BRAND_NAME,
       V.IS_ENABLE, DECODE(V.IS_ENABLE, '1', '是', '否') AS ENABLE_STATUS, V.IS_SYSTEM, V.DLR_ID
  FROM T_CYVATRA_LOOKUP_VALUE V
  LEFT JOIN T_MDM_CAR_BRAND B ON B.CAR_BRAND_CODE = V.CAR_BRAND_CODE
 WHERE V.LOOKUP_TYPE_CODE = @LOOKUP_TYPE_CODE
 ORDER BY V.ORDER_NO").Query(dic);
        }

        /// <summary>IS_ADD 为 "1" 时新增（排在该类型最后），否则按类型与值编码修改名称、启用、品牌</summary>
        public int SaveData(IDictionary<string, object> dic, DbTransaction tran)
        {
            // IS_ADD is read with the indexer, so a Dictionary without that key throws
            // KeyNotFoundException. The insert is an INSERT ... SELECT from the type table, so no
            // row is written when LOOKUP_TYPE_CODE matches no type, and the type name is copied
            // from that table. ORDER_NO is the type's current maximum plus one, or 1 when it has
            // no values yet: with values numbered 1, 2 and 5, the new value gets 6. HOST_ID is
            // stored as DLR_ID.
            if (dic["IS_ADD"].ToString() == "1")
                return SqlQueryParser.Update(@"INSERT INTO T_CYVATRA_LOOKUP_VALUE
       (LOOKUP_TYPE_CODE, LOOKUP_TYPE_NAME, LOOKUP_VALUE_CODE, LOOKUP_VALUE_NAME, ORDER_NO, IS_ENABLE, DLR_ID, CAR_BRAND_CODE, UPDATE_CONTROL_ID)
SELECT T.LOOKUP_TYPE_CODE, T.LOOKUP_TYPE_NAME, @LOOKUP_VALUE_CODE, @LOOKUP_VALUE_NAME,
       (SELECT NVL(MAX(V.ORDER_NO), 0) + 1 FROM T_CYVATRA_LOOKUP_VALUE V WHERE V.LOOKUP_TYPE_CODE = T.LOOKUP_TYPE_CODE),
       @IS_ENABLE, @HOST_ID, @CAR_BRAND_CODE, SYS_GUID()
  FROM T_CYVATRA_LOOKUP_TYPE T
 WHERE T.LOOKUP_TYPE_CODE = @LOOKUP_TYPE_CODE", dic, tran,
                    "LOOKUP_TYPE_CODE", "LOOKUP_VALUE_CODE", "LOOKUP_VALUE_NAME", "IS_ENABLE", "HOST_ID", "CAR_BRAND_CODE");
            // Matches on type and value code together. ORDER_NO and DLR_ID keep their values, and
            // UPDATE_CONTROL_ID gets a fresh SYS_GUID on every save.
            return SqlQueryParser.Update(@"UPDATE T_CYVATRA_LOOKUP_VALUE
   SET LOOKUP_VALUE_NAME = @LOOKUP_VALUE_NAME, IS_ENABLE = @IS_ENABLE, CAR_BRAND_CODE = @CAR_BRAND_CODE,
       LAST_UPDATED_DATE = SYSDATE, UPDATE_CONTROL_ID = SYS_GUID()
 WHERE LOOKUP_TYPE_CODE = @LOOKUP_TYPE_CODE
   AND LOOKUP_VALUE_CODE = @LOOKUP_VALUE_CODE", dic, tran,
                "LOOKUP_VALUE_NAME", "IS_ENABLE", "CAR_BRAND_CODE", "LOOKUP_TYPE_CODE", "LOOKUP_VALUE_CODE");
        }
    }
}
