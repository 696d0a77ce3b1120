/*
 * Updates a dealer's quantity awaiting shipment for one order by calling the stored procedure
 * P_PA_DLR_UPDATE_DISTRIBUTE_QTY inside the caller's transaction, returning the dictionary the
 * call produces.
 */
using EVRILIO.Tools;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;

namespace EVRILIO.DataAccess.Common.SparePart
{
    public class DUpdatePartDistributeQty
    {

        /// <summary>
        /// 销售管理- 备件库存查询
        ///根据订单更新专营店待发运数量
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> UpdateDlrPartDistributeQty(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            string[] dbTypes = new string[] {
                 dicParam["DLR_ID"],
                dicParam["BILL_TYPE"],
                 dicParam["ORDER_ID"]
            };

            // Parts joined by '-': the procedure name, parameters as name:type:direction:size,
            // then the execution mode; dbTypes holds the values in this same parameter order.
            string executeType = "P_PA_DLR_UPDATE_DISTRIBUTE_QTY-V_DLR_ID:VARCHAR2:INPUT:36,V_BILL_TYPE:VARCHAR2:INPUT:10,V_ORDER_ID:VARCHAR2:INPUT:36-ExecuteNonQuery";
            return (Dictionary<string, object>)SqlQueryParser.CallStoredProcedure(executeType, dbTypes, dicParam[StaticConstant.UNIQUE_FLAG].ToString(), tran);
            
        }

        private string strSqlPre = "CYVATRA/备件管理/专营店/库存管理/备件库存查询/";
    }
}
