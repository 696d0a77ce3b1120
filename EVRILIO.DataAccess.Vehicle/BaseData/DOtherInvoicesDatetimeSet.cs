/*
 * Reads and saves the "other invoice date" parameter by passing the caller's dictionary to
 * DSysInfoConfigure, with the dealer id always set to StaticConstant.MAIN_ID. Both calls therefore
 * act on the main-organization record, whatever dealer the caller sent.
 */
using System.Data;
using System.Collections.Generic;
using System.Data.Common;
using EVRILIO.DataAccess.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    public class DOtherInvoicesDatetimeSet
    {        
        /// <summary>
        /// 查询其他发票日期参数
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryOtherInvoicesDatetimeSet(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // The code reads both keys with the indexer, so they must be present. Only a null or
            // empty value leads to the DataAccessException.
            if (string.IsNullOrEmpty(dicData["#PARAMETER_CODE#"]))
            {
                throw new DataAccessException("参数编号为空！");
            }
            if (string.IsNullOrEmpty(dicData["#CAR_BRAND_CODE#"]))
            {
                throw new DataAccessException("参数所属品牌为空！");
            }

            // Any dealer id the caller supplied is overwritten, and the change is written into the
            // caller's own dictionary.
            dicData["#DLR_ID#"] = StaticConstant.MAIN_ID;

            DataTable dt = DSysInfoConfigure.QuerySysInfoByCode(tran, dicData);
            return dt;
        }

        /// <summary>
        /// 修改其他发票日期参数
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public bool SaveOtherInvoicesDatetimeSet(DbTransaction tran, IDictionary<string, string> dicData)
        {
            dicData["#DLR_ID#"] = StaticConstant.MAIN_ID;
            // Attributes 3 to 5 are blanked on every save, so values sent for them are discarded
            // before UpdateSysInfo runs.
            dicData["#ATTRIBUTE3#"] = string.Empty;  
            dicData["#ATTRIBUTE4#"] = string.Empty;
            dicData["#ATTRIBUTE5#"] = string.Empty;

            bool blnFlag = DSysInfoConfigure.UpdateSysInfo(tran, dicData);
            return blnFlag;
        }

        private string strPATH = "CYVATRA/整车管理/基础数据/财务类";
       
    }
}
