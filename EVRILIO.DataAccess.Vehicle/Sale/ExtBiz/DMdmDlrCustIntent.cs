/*
 * Updates a dealer customer-intent record inside the caller's transaction, setting any of intent
 * level, planned visit time and order date from the request dictionary. When the new level is "O",
 * it also disables that customer's visit appointments in the same transaction. A separator
 * variable tracks whether a comma is needed between SET items.
 */
using System.Collections.Generic;
using System.Data.Common;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;

namespace EVRILIO.DataAccess.Vehicle.Sale.ExtBiz
{
    public class DMdmDlrCustIntent
    {
        /// <summary>
        /// 修改客户意向等级
        /// </summary>
        /// <param name="dicParam"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
        public int UpdateIntentLevel(DbTransaction tran, IDictionary<string,string> dicParam)
        {
            SqlQueryParser sqlpUpd = new SqlQueryParser();
            sqlpUpd.Sql("UPDATE T_MDM_DLR_CUST_INTENT SET ");
            // Stays empty until a SET item is added, so the first item is written without a
            // leading comma.
            string sep = "";

            if (dicParam.ContainsKey("INTENT_LEVEL") && !string.IsNullOrEmpty(dicParam["INTENT_LEVEL"]))
            {
                sqlpUpd.Sql("INTENT_LEVEL", "INTENT_LEVEL=@INTENT_LEVEL ");
                sep = ",";
            }
            if (dicParam.ContainsKey("PRE_VISIT_DATE") && !string.IsNullOrEmpty(dicParam["PRE_VISIT_DATE"]))
            {
                sqlpUpd.Sql("PRE_VISIT_DATE", sep + " PRE_VISIT_DATE=to_date(@PRE_VISIT_DATE,'yyyy-mm-dd hh24:mi:ss') ");
                sep = ",";
            }
            // This item is added whenever the key exists, even if its value is empty. It does not
            // update sep, because nothing after it needs one.
            if (dicParam.ContainsKey("order_date_new"))
            {
                sqlpUpd.Sql("order_date_new", sep + " order_date=TO_DATE(@order_date_new,'YYYY-MM-DD') ");
            }
            if (dicParam.ContainsKey("INTENT_CUST_NO"))
            {
                sqlpUpd.Sql("INTENT_CUST_NO", "WHERE INTENT_CUST_NO=@INTENT_CUST_NO");
            }

            // Returns the affected row count from the intent update only. The appointment
            // cancellation count below is not included.
            int iTemp = sqlpUpd.Update(dicParam, tran);

            //取消呼叫任务
            if (dicParam.ContainsKey("INTENT_LEVEL") && dicParam["INTENT_LEVEL"] == "O")
            {
                CancleVisitAppointStatus(dicParam,tran);
            }
            
            return iTemp;
        }

        /// <summary>
        /// 取消呼叫任务
        /// </summary>
        /// <param name="dicParam"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
        private int CancleVisitAppointStatus(IDictionary<string, string> dicParam, DbTransaction tran)
        {
            int iRes = 0;

            // Sets IS_ENABLE to '0' for every appointment whose CUST_INTENT_ID matches
            // INTENT_CUST_NO, binding only that key from the dictionary.
            iRes = SqlQueryParser.Update(@"Update T_MDM_BU_VISIT_APPOINTME set IS_ENABLE='0' where CUST_INTENT_ID=@INTENT_CUST_NO ",
                dicParam, tran, "INTENT_CUST_NO");

            return iRes;
        }
    }
}
