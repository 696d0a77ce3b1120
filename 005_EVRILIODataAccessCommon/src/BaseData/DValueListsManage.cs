using System.Collections.Generic;
using System.Data.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Common.BaseData
{
    /// <summary>
    /// 值列表维护：新增或修改某类型下的一个值
    /// </summary>
    public class DValueListsManage
    {
        /// <summary>IS_ADD 为 "1" 时新增（排在该类型最后），否则按类型与值编码修改名称、启用、品牌</summary>
        public int SaveData(IDictionary<string, object> dic, DbTransaction tran)
        {
            if (dic["IS_ADD"].ToString() == "1")
                return SqlQueryParser.Update(@"INSERT INTO T_CYVATRA_LOOKUP_VALUE
       (LOOKUP_TYPE_CODE, LOOKUP_TYPE_NAME, LOOKUP_VALUE_CODE, LOOKUP_VALUE_NAME, ORDER_NO, IS_ENABLE, DLR_ID, CAR_BRAND_CODE, UPDATE_CONTROL_ID)
SELECT T.LOOKUP_TYPE_CODE, T.LOOKUP_TYPE_NAME, @LOOKUP_VALUE_CODE, @LOOKUP_VALUE_NAME,
       (SELECT NVL(MAX(V.ORDER_NO), 0) + 1 FROM T_CYVATRA_LOOKUP_VALUE V WHERE V.LOOKUP_TYPE_CODE = T.LOOKUP_TYPE_CODE),
       @IS_ENABLE, @HOST_ID, @CAR_BRAND_CODE, SYS_GUID()
  FROM T_CYVATRA_LOOKUP_TYPE T
 WHERE T.LOOKUP_TYPE_CODE = @LOOKUP_TYPE_CODE", dic, tran,
                    "LOOKUP_TYPE_CODE", "LOOKUP_VALUE_CODE", "LOOKUP_VALUE_NAME", "IS_ENABLE", "HOST_ID", "CAR_BRAND_CODE");
            return SqlQueryParser.Update(@"UPDATE T_CYVATRA_LOOKUP_VALUE
   SET LOOKUP_VALUE_NAME = @LOOKUP_VALUE_NAME, IS_ENABLE = @IS_ENABLE, CAR_BRAND_CODE = @CAR_BRAND_CODE,
       LAST_UPDATED_DATE = SYSDATE, UPDATE_CONTROL_ID = SYS_GUID()
 WHERE LOOKUP_TYPE_CODE = @LOOKUP_TYPE_CODE
   AND LOOKUP_VALUE_CODE = @LOOKUP_VALUE_CODE", dic, tran,
                "LOOKUP_VALUE_NAME", "IS_ENABLE", "CAR_BRAND_CODE", "LOOKUP_TYPE_CODE", "LOOKUP_VALUE_CODE");
        }
    }
}
