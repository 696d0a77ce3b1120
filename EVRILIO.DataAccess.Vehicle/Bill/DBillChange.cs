/*
 * Checks a dictionary of bill status-change fields and writes one history row to
 * T_VE_BU_BILL_CHANGE inside the caller's transaction. Validation runs first, so bad input throws
 * before any SQL is sent. Then a single parameterized INSERT runs, and its affected-row count
 * decides success. The new row's ID comes from SYS_GUID() in the database, so callers never supply
 * BILL_CHANGE_ID.
 */
using System.Collections.Generic;
using System.Data.Common;

using EVRILIO.Tools;


namespace EVRILIO.DataAccess.Vehicle.Bill
{
    /// <summary>
    /// 单据异动
    /// </summary>
    public class DBillChange
    {


        /// <summary>
        /// 设置本类对应的文件访问路径
        /// </summary>
        private string strPath = "CYVATRA/整车管理/单据/单据异动/";

        /// <summary>
        /// 记录单据异动记录前的各种输入参数验证以及其他的逻辑验证（如果有必要的话）
        /// </summary>
        /// <param name="tran">数据连接事务</param>
        /// <param name="dicData">输入参数集合</param>
        public void AddBillChangeRecord( DbTransaction tran, IDictionary<string, string> dicData)
        {
            string sSql = string.Empty;
            // Holds the row count returned by the insert. It stays 0 until SqlQueryParser.Update
            // runs.
            int iLNRetn = 0;

            // The dictionary is not changed here. Every value bound by the insert comes from the
            // caller as given, with no defaults filled in.
            if (dicData != null)
            {
                // Every required key must be present and non-empty. Each one fails with its own
                // message, checked in this order.
                if (!dicData.ContainsKey("BILL_TYPE") || string.IsNullOrEmpty(dicData["BILL_TYPE"].ToString()))
                {
                    // Input failures throw DataAccessException, while an insert that affects no
                    // rows throws ConcurrencyException, so callers can tell the two cases apart.
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DBillChange.AddBillChangeRecord,获取单据类型失败！");
                }
                if (!dicData.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicData["DLR_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DBillChange.AddBillChangeRecord,获取专营店ID失败！");
                }
                // USER_ID is bound twice in the insert, filling both CREATOR and MODIFIER with the
                // same user.
                if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DBillChange.AddBillChangeRecord,获取当前登录用户ID失败！");
                }
                if (!dicData.ContainsKey("BILL_ID") || string.IsNullOrEmpty(dicData["BILL_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DBillChange.AddBillChangeRecord,获取单据ID失败！");
                }
                if (!dicData.ContainsKey("BILL_CODE") || string.IsNullOrEmpty(dicData["BILL_CODE"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DBillChange.AddBillChangeRecord,获取单据编号失败！");
                }
                // BEFORE_STATUS and REMARK are in the insert's parameter list but are not checked
                // here. Of the two status fields, only AFTER_STATUS must be non-empty.
                if (!dicData.ContainsKey("AFTER_STATUS") || string.IsNullOrEmpty(dicData["AFTER_STATUS"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DBillChange.AddBillChangeRecord,获取异动后状态失败！");
                }
                if (!dicData.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DBillChange.AddBillChangeRecord,获取品牌编码失败！");
                }
            }
            else
            {
                // A null dictionary is rejected before any SQL runs.
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DBillChange.AddBillChangeRecord,获取数据输入参数失败！");
            }

            //向DMS创建单据异动的记录
            iLNRetn = SqlQueryParser.Update(@"INSERT INTO T_VE_BU_BILL_CHANGE /*单据异动*/
                (BILL_CHANGE_ID,
                 BILL_TYPE,
                 DLR_ID,
                 BILL_ID,
                 BILL_CODE,
                 BEFORE_STATUS,
                 AFTER_STATUS,
                 REMARK,
                 CAR_BRAND_CODE,
                 CREATOR,
                 MODIFIER)
              VALUES
                (SYS_GUID(), /*BILL_CHANGE_ID:单据异动ID*/
                 @BILL_TYPE, /*BILL_TYPE:单据类型*/
                 @DLR_ID, /*DLR_ID:专营店ID*/
                 @BILL_ID, /*BILL_ID:单据ID*/
                 @BILL_CODE, /*BILL_CODE:单据编号*/
                 @BEFORE_STATUS, /*BEFORE_STATUS:异动前状态*/
                 @AFTER_STATUS, /*AFTER_STATUS:异动后状态*/
                 @REMARK, /*REMARK:备注*/
                 @CAR_BRAND_CODE, /*CAR_BRAND_CODE:品牌编码*/
                 @USER_ID, /*CREATOR:创建人*/
                 @USER_ID /*MODIFIER:最后更新人员*/)", dicData, tran, new string[] { "BILL_TYPE", "DLR_ID", "BILL_ID", "BILL_CODE", "BEFORE_STATUS", "AFTER_STATUS", "REMARK", "CAR_BRAND_CODE", "USER_ID" });
            // Zero inserted rows throws ConcurrencyException, so the status change and its history
            // row fail together within the caller's transaction.
            if (iLNRetn <= 0)
            {
                // Thrown without a message, so the caller sees only the exception type, not text
                // naming this method.
                throw new ConcurrencyException();
            }
        }

    }
}
