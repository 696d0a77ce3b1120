/*
 * Writes rows into the dealer account log table T_VE_BU_DLR_ACCOUNT_R_LOG inside a transaction
 * supplied by the caller. AddFundLog inserts the values given in the dictionary. AddInfoFundLog,
 * AddDraftFundLog and AddBankFundLog copy most columns from an existing info, draft or bank row
 * and add only the operator and remark from the caller. Each method first checks its required
 * keys, throwing DataAccessException on the first one that is missing or empty. It may write
 * defaults back into the caller's dictionary, then runs one statement and throws
 * ConcurrencyException unless exactly one row was inserted.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text;
using EVRILIO.CacheData;
using EVRILIO.Tools;
using VELTALIX.TEC.Data.Data2;

namespace EVRILIO.DataAccess.Common.Finance
{
    /// <summary>
    /// 专营店账户操作日志
    /// </summary>
    public class DFundLog
    {
        string strPath = "CYVATRA/系统公共/资金日志/";


        /// <summary>
        /// 增加专营店分类账记录日志
        /// </summary>
        /// <param name="dicData"> 专营店分类账操作日志基本数据</param>
        /// <returns>true成功false失败</returns>
        public bool AddFundLog(DbTransaction tran, IDictionary<string, string> dicData)
        {
            bool bResult = true;
            int nCount = 0;

            if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"]))
            {
                throw new DataAccessException("操作人为空");
            }

            if (!dicData.ContainsKey("RELATE_TYPE") || string.IsNullOrEmpty(dicData["RELATE_TYPE"]))
            {
                throw new DataAccessException("关联类型为空");
            }

            if (!dicData.ContainsKey("LINK_ORDER_ID") || string.IsNullOrEmpty(dicData["LINK_ORDER_ID"]))
            {
                throw new DataAccessException("关联单据ID为空");
            }

            if (!dicData.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                throw new DataAccessException("专营店ID为空");
            }

            if (!dicData.ContainsKey("PURCASH_TYPE_ID") || string.IsNullOrEmpty(dicData["PURCASH_TYPE_ID"]))
            {
                throw new DataAccessException("资金类型为空");
            }

            if (!dicData.ContainsKey("DLR_ACCOUNT_CODE") || string.IsNullOrEmpty(dicData["DLR_ACCOUNT_CODE"]))
            {
                throw new DataAccessException("账户编码为空");
            }

            if (!dicData.ContainsKey("BUSINESS_TYPE") || string.IsNullOrEmpty(dicData["BUSINESS_TYPE"]))
            {
                throw new DataAccessException("日志类别为空");
            }

            if (!dicData.ContainsKey("TRAN_AMOUNT") || string.IsNullOrEmpty(dicData["TRAN_AMOUNT"]))
            {
                throw new DataAccessException("金额为空");
            }

            // A missing or empty BUSINESS_DATE becomes today's date as yyyy-MM-dd, for example
            // 2-digit month and day such as 2024-03-05 style. The INSERT below fills the
            // BUSINESS_DATE column from SYSDATE rather than from this key.
            if (!dicData.ContainsKey("BUSINESS_DATE")) dicData["BUSINESS_DATE"] = System.DateTime.Now.ToString("yyyy-MM-dd");


            if (string.IsNullOrEmpty(dicData["BUSINESS_DATE"]))
            {
                dicData.Remove("BUSINESS_DATE");
                dicData["BUSINESS_DATE"] = System.DateTime.Now.ToString("yyyy-MM-dd");
            }

            // Only a missing REMARK gets a default; an existing empty REMARK is kept as it is, so
            // @REMARK always has a value.
            if (!dicData.ContainsKey("REMARK"))
            {
                dicData["REMARK"] = "";
            }
            if (!dicData.ContainsKey("MODEL_NAME") || string.IsNullOrEmpty(dicData["MODEL_NAME"]))
            {
                throw new DataAccessException("模块名称为空");
            }

            // Each call gets a new GUID under UNIQUE_FLAG, and it is passed as the third argument
            // of the update call below.
            dicData[StaticConstant.UNIQUE_FLAG] = StringHelper.GetGUID();

            // Only these keys reach the statement, so this list must name every @parameter used in
            // the SQL below.
            IDictionary<string, string> inpas = dicData.DicFilterToNew("RELATE_TYPE,LINK_ORDER_ID,DLR_ID,PURCASH_TYPE_ID,BUSINESS_TYPE,TRAN_AMOUNT,REMARK,USER_ID,MODEL_NAME,DLR_ACCOUNT_CODE");


            StringBuilder sb = new StringBuilder();

            // DLR_ACCOUNT_CODE is written into the CAR_BRAND_CODE column. The database generates
            // the row id with SYS_GUID(), and LOG_STATUS is always '1'.
            sb.Append(@"INSERT INTO T_VE_BU_DLR_ACCOUNT_R_LOG(DLR_ACCOUNT_R_LOG_ID, RELATE_TYPE, LINK_ORDER_ID, DLR_ID, PURCASH_TYPE_ID, CAR_BRAND_CODE,
                      BUSINESS_TYPE, TRAN_AMOUNT, BUSINESS_DATE, REMARK, CREATOR, MODIFIER,MODEL_NAME,LOG_STATUS)
                    VALUES(SYS_GUID(), @RELATE_TYPE, @LINK_ORDER_ID, @DLR_ID, @PURCASH_TYPE_ID, @DLR_ACCOUNT_CODE,
                      @BUSINESS_TYPE, @TRAN_AMOUNT, SYSDATE, 
                       @REMARK, @USER_ID, @USER_ID,@MODEL_NAME,'1')");


            nCount = DBVairable.UpdateDataByVairableWithTrans(sb.ToString(), inpas,
                                                               dicData[StaticConstant.UNIQUE_FLAG].ToString(), (DbTransaction)tran);

            // Anything other than exactly one affected row is treated as a failure and throws.
            // Since the method throws on every failure path, it only ever returns true.
            if (!(nCount == 1))
            {
                throw new ConcurrencyException("AddFundLog-新增资金日志产生失败");
            }

            bResult = true;
            return bResult;

        }

        /// <summary>
        /// 增加专营店信息分类账记录日志
        /// </summary>
        /// <param name="dicData"> 专营店分类账操作日志基本数据</param>
        /// <returns>true成功false失败</returns>
        public bool AddInfoFundLog(DbTransaction tran, IDictionary<string, string> dicData)
        {
            bool bResult = true;
            int nCount = 0;
            bool isDraf = false;
            // The draft table is used only when IS_DRAF equals "DRAF" exactly and
            // case-sensitively. A value such as "draf" or any other value falls back to the info
            // table.
            if (dicData.ContainsKey("IS_DRAF") && !string.IsNullOrEmpty(dicData["IS_DRAF"]) && dicData["IS_DRAF"] == "DRAF") {
                isDraf = true;
            }
            if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"]))
            {
                throw new DataAccessException("操作人为空");
            }

            if (!dicData.ContainsKey("DLR_ACCOUNT_R_ID") || string.IsNullOrEmpty(dicData["DLR_ACCOUNT_R_ID"]))
            {
                throw new DataAccessException("资金记录ID为空");
            }

            // As in AddFundLog, REMARK is defaulted only when the key is absent.
            if (!dicData.ContainsKey("REMARK"))
            {
                dicData["REMARK"] = "";
            }

            IDictionary<string, string> inpas = dicData.DicFilterToNew("REMARK,USER_ID,DLR_ACCOUNT_R_ID");


            StringBuilder sb = new StringBuilder();
            if (!isDraf)
            {
                sb.Append(@"INSERT INTO T_VE_BU_DLR_ACCOUNT_R_LOG(DLR_ACCOUNT_R_LOG_ID, RELATE_TYPE, LINK_ORDER_ID, DLR_ID, PURCASH_TYPE_ID,CAR_BRAND_CODE, 
                     BUSINESS_TYPE, TRAN_AMOUNT, BUSINESS_DATE,CREATOR, MODIFIER,REMARK,MODEL_NAME,LOG_STATUS)
                     SELECT SYS_GUID(),'1',DLR_ACCOUNT_R_INFO_ID,DLR_ID,PURCASH_TYPE_ID,CAR_BRAND_CODE,");
                // BUSINESS_TYPE is looked up from ATTRIBUTE3 of the lookup value whose code equals
                // the source row's BUSINESS_CLASS. The lookup type is VE0138 when the row's
                // MODEL_NAME is 'VE' and PA0036 for any other value. If no lookup value matches,
                // the scalar subquery yields NULL.
                sb.Append(@"DECODE(MODEL_NAME,'VE', (SELECT V.ATTRIBUTE3 FROM CYVATRA.T_CYVATRA_LOOKUP_VALUE V WHERE V.LOOKUP_TYPE_CODE='VE0138' AND V.LOOKUP_VALUE_CODE=R.BUSINESS_CLASS),
                           (SELECT V.ATTRIBUTE3 FROM CYVATRA.T_CYVATRA_LOOKUP_VALUE V WHERE V.LOOKUP_TYPE_CODE='PA0036' AND V.LOOKUP_VALUE_CODE=R.BUSINESS_CLASS)),
                          ");
                sb.Append(@"R.TRAN_AMOUNT,SYSDATE,@USER_ID,@USER_ID,@REMARK,MODEL_NAME,'1'
                     FROM T_VE_BU_DLR_ACCOUNT_R_INFO R WHERE R.DLR_ACCOUNT_R_INFO_ID=@DLR_ACCOUNT_R_ID");
            }
            else {
                // Same statement as above, but it reads T_VE_BU_DLR_ACCOUNT_R_DRAFT, and
                // DLR_ACCOUNT_R_ID is matched against the draft id.
                sb.Append(@"INSERT INTO T_VE_BU_DLR_ACCOUNT_R_LOG(DLR_ACCOUNT_R_LOG_ID, RELATE_TYPE, LINK_ORDER_ID, DLR_ID, PURCASH_TYPE_ID,CAR_BRAND_CODE, 
                     BUSINESS_TYPE, TRAN_AMOUNT, BUSINESS_DATE,CREATOR, MODIFIER,REMARK,MODEL_NAME,LOG_STATUS)
                     SELECT SYS_GUID(),'1',DLR_ACCOUNT_R_DRAFT_ID,DLR_ID,PURCASH_TYPE_ID,CAR_BRAND_CODE,");
                sb.Append(@"DECODE(MODEL_NAME,'VE', (SELECT V.ATTRIBUTE3 FROM CYVATRA.T_CYVATRA_LOOKUP_VALUE V WHERE V.LOOKUP_TYPE_CODE='VE0138' AND V.LOOKUP_VALUE_CODE=R.BUSINESS_CLASS),
                           (SELECT V.ATTRIBUTE3 FROM CYVATRA.T_CYVATRA_LOOKUP_VALUE V WHERE V.LOOKUP_TYPE_CODE='PA0036' AND V.LOOKUP_VALUE_CODE=R.BUSINESS_CLASS)),
                          ");
                sb.Append(@"R.TRAN_AMOUNT,SYSDATE,@USER_ID,@USER_ID,@REMARK,MODEL_NAME,'1'
                     FROM T_VE_BU_DLR_ACCOUNT_R_DRAFT R WHERE R.DLR_ACCOUNT_R_DRAFT_ID=@DLR_ACCOUNT_R_ID");
            }


            // The caller must already have put StaticConstant.UNIQUE_FLAG into dicData, because
            // this method reads it without setting it. A missing key throws from the dictionary
            // indexer before any SQL runs.
            nCount = DBVairable.UpdateDataByVairableWithTrans(sb.ToString(), inpas,
                                                               dicData[StaticConstant.UNIQUE_FLAG].ToString(), (DbTransaction)tran);

            // With INSERT ... SELECT, zero affected rows means no source row has the given
            // DLR_ACCOUNT_R_ID, and that case throws as well.
            if (!(nCount == 1))
            {
                throw new ConcurrencyException("AddFundLog-新增资金日志产生失败");
            }

            bResult = true;
            return bResult;

        }

        /// <summary>
        /// Logs one row of T_VE_BU_DLR_ACCOUNT_R_DRAFT with RELATE_TYPE '2', with no IS_DRAF
        /// switch. The inputs and the lookup of BUSINESS_TYPE are the same as in AddInfoFundLog.
        /// </summary>
        public bool AddDraftFundLog(DbTransaction tran, IDictionary<string, string> dicData)
        {
            bool bResult = true;
            int nCount = 0;

            if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"]))
            {
                throw new DataAccessException("操作人为空");
            }

            if (!dicData.ContainsKey("DLR_ACCOUNT_R_ID") || string.IsNullOrEmpty(dicData["DLR_ACCOUNT_R_ID"]))
            {
                throw new DataAccessException("资金记录ID为空");
            }

            if (!dicData.ContainsKey("REMARK"))
            {
                dicData["REMARK"] = "";
            }

            IDictionary<string, string> inpas = dicData.DicFilterToNew("REMARK,USER_ID,DLR_ACCOUNT_R_ID");


            StringBuilder sb = new StringBuilder();
            // Apart from RELATE_TYPE '2', this is the draft branch of AddInfoFundLog: all columns
            // except the operator and remark come from the draft row.
            sb.Append(@"INSERT INTO T_VE_BU_DLR_ACCOUNT_R_LOG(DLR_ACCOUNT_R_LOG_ID, RELATE_TYPE, LINK_ORDER_ID, DLR_ID, PURCASH_TYPE_ID, CAR_BRAND_CODE,
                     BUSINESS_TYPE, TRAN_AMOUNT, BUSINESS_DATE,CREATOR, MODIFIER,REMARK,MODEL_NAME,LOG_STATUS)
                     SELECT SYS_GUID(),'2',DLR_ACCOUNT_R_DRAFT_ID,DLR_ID,PURCASH_TYPE_ID,CAR_BRAND_CODE,
                     DECODE(MODEL_NAME,'VE', (SELECT V.ATTRIBUTE3 FROM CYVATRA.T_CYVATRA_LOOKUP_VALUE V WHERE V.LOOKUP_TYPE_CODE='VE0138' AND V.LOOKUP_VALUE_CODE=R.BUSINESS_CLASS),
                           (SELECT V.ATTRIBUTE3 FROM CYVATRA.T_CYVATRA_LOOKUP_VALUE V WHERE V.LOOKUP_TYPE_CODE='PA0036' AND V.LOOKUP_VALUE_CODE=R.BUSINESS_CLASS)),
                    R.TRAN_AMOUNT,SYSDATE,@USER_ID,@USER_ID,@REMARK,MODEL_NAME,'1'
                     FROM T_VE_BU_DLR_ACCOUNT_R_DRAFT R WHERE R.DLR_ACCOUNT_R_DRAFT_ID=@DLR_ACCOUNT_R_ID");


            // As in AddInfoFundLog, UNIQUE_FLAG must be supplied by the caller, because nothing
            // here sets it.
            nCount = DBVairable.UpdateDataByVairableWithTrans(sb.ToString(), inpas,
                                                               dicData[StaticConstant.UNIQUE_FLAG].ToString(), (DbTransaction)tran);

            // An unknown draft id selects no rows, so the count is 0 and the method throws.
            if (!(nCount == 1))
            {
                throw new ConcurrencyException("AddDraftFundLog-新增资金日志产生失败");
            }

            bResult = true;
            return bResult;

        }

        /// <summary>
        /// 增加银行返利分类账记录日志
        /// </summary>
        /// <param name="dicData"> 专营店分类账操作日志基本数据</param>
        /// <returns>true成功false失败</returns>
        public bool AddBankFundLog(DbTransaction tran, IDictionary<string, string> dicData)
        {
            bool bResult = true;
            int nCount = 0;

            if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"]))
            {
                throw new DataAccessException("操作人为空");
            }

            if (!dicData.ContainsKey("Y2V_YQ_ID") || string.IsNullOrEmpty(dicData["Y2V_YQ_ID"]))
            {
                throw new DataAccessException("资金记录ID为空");
            }

            if (!dicData.ContainsKey("REMARK"))
            {
                dicData["REMARK"] = "";
            }

            // A missing or empty BUSINESS_TYPE becomes "EC" and is written back into the caller's
            // dictionary. For example, BUSINESS_TYPE = "" is replaced by "EC", while a non-empty
            // value passes through unchanged.
            if (!dicData.ContainsKey("BUSINESS_TYPE"))
            {
                dicData["BUSINESS_TYPE"] = "EC";
            }

            if (string.IsNullOrEmpty(dicData["BUSINESS_TYPE"]))
            {
                dicData.Remove("BUSINESS_TYPE");
                dicData["BUSINESS_TYPE"] = "EC";
            }
            
            // These checks run after the BUSINESS_TYPE default, so a call missing both DLR_ID and
            // BUSINESS_TYPE still has "EC" added to dicData before it throws.
            if (!dicData.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                throw new DataAccessException("专营店为空");
            }

            if (!dicData.ContainsKey("PURCASH_TYPE_ID") || string.IsNullOrEmpty(dicData["PURCASH_TYPE_ID"]))
            {
                throw new DataAccessException("资金类型为空");
            }

            if (!dicData.ContainsKey("DLR_ACCOUNT_CODE") || string.IsNullOrEmpty(dicData["DLR_ACCOUNT_CODE"]))
            {
                throw new DataAccessException("账户为空");
            }

            IDictionary<string, string> inpas = dicData.DicFilterToNew("DLR_ID,BUSINESS_TYPE,REMARK,USER_ID,Y2V_YQ_ID,PURCASH_TYPE_ID,DLR_ACCOUNT_CODE");


            StringBuilder sb = new StringBuilder();
            // As in AddFundLog, the caller's DLR_ACCOUNT_CODE fills CAR_BRAND_CODE, and
            // @BUSINESS_TYPE is bound directly instead of being looked up.
            sb.Append(@"INSERT INTO T_VE_BU_DLR_ACCOUNT_R_LOG(DLR_ACCOUNT_R_LOG_ID, RELATE_TYPE, LINK_ORDER_ID, DLR_ID, PURCASH_TYPE_ID,CAR_BRAND_CODE, 
                     BUSINESS_TYPE, TRAN_AMOUNT, BUSINESS_DATE,CREATOR, MODIFIER,REMARK,MODEL_NAME,LOG_STATUS)
                     SELECT SYS_GUID(),'3',R.Y2V_YQ_ID,@DLR_ID,@PURCASH_TYPE_ID,@DLR_ACCOUNT_CODE,
                     @BUSINESS_TYPE,
                     R.TRAN_AMOUNT,SYSDATE,@USER_ID,@USER_ID,@REMARK,R.MODEL_NAME,'1'
                     FROM T_IFR_VE_FI_Y2V_YQ  R WHERE R.Y2V_YQ_ID=@Y2V_YQ_ID");


            // UNIQUE_FLAG is read here but never set in this method, so it must already be in
            // dicData.
            nCount = DBVairable.UpdateDataByVairableWithTrans(sb.ToString(), inpas,
                                                               dicData[StaticConstant.UNIQUE_FLAG].ToString(), (DbTransaction)tran);

            // Exactly one source row must match Y2V_YQ_ID. If none matches, nothing is inserted
            // and the method throws.
            if (!(nCount == 1))
            {
                throw new ConcurrencyException("AddBankFundLog-新增资金日志产生失败");
            }

            bResult = true;
            return bResult;

        }
    }
}
