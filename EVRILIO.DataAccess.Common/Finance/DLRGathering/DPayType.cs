/*
 * Maintains a dealer's payment-type records through DBHelper statements selected by configuration
 * keys. AddPayType generates a GUID code, checks the required fields, rejects a duplicate found by
 * QueryPayType, and then inserts. UpdatePayType checks its fields and updates. UpdatePayTypeState
 * validates the enabled flag and skips the write when a row already has the target state. All
 * lookups and writes use the caller's DbTransaction, and a write that affects zero rows is raised
 * as ConcurrencyException so the caller can roll back.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Common.Finance.DLRGathering
{
    public class DPayType
    {
        /// <summary>
        /// 新增专营店收款付款矩阵
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">参数词典</param>
        /// <returns>付款方式编码</returns>
        public string AddPayType(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The code is written into the caller's dictionary before validation, so dicParam
            // carries PAY_TYPE_CODE even when the method then throws; the insert reads the code
            // from there.
            string payTypeCode = StringHelper.GetGUID();
            dicParam["PAY_TYPE_CODE"] = payTypeCode;
            #region 验证
            // Every missing field is collected first, each message followed by '$', and one
            // DataAccessException is thrown with all of them; for example, missing DLR_ID and
            // CREATOR gives two '$'-terminated messages.
            StringBuilder strCueMes = new StringBuilder();
            if (!dicParam.ContainsKey("PAY_TYPE_P_CODE") || string.IsNullOrEmpty(dicParam["PAY_TYPE_P_CODE"]))
            {
                strCueMes.Append("付款方式大类编码[PAY_TYPE_P_CODE]不能为空;");
                strCueMes.Append("$");
            }
            if (!dicParam.ContainsKey("PAY_TYPE_C_CODE") || string.IsNullOrEmpty(dicParam["PAY_TYPE_C_CODE"]))
            {
                strCueMes.Append("付款方式小类编码[PAY_TYPE_C_CODE]不能为空;");
                strCueMes.Append("$");
            }
            if (!dicParam.ContainsKey("PAY_TYPE_NAME") || string.IsNullOrEmpty(dicParam["PAY_TYPE_NAME"]))
            {
                strCueMes.Append("付款方式名称[PAY_TYPE_NAME]不能为空;");
                strCueMes.Append("$");
            }
            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                strCueMes.Append("专营店ID[DLR_ID]不能为空;");
                strCueMes.Append("$");
            }
            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                strCueMes.Append("品牌编码[CAR_BRAND_CODE]不能为空;");
                strCueMes.Append("$");
            }
            if (!dicParam.ContainsKey("CREATOR") || string.IsNullOrEmpty(dicParam["CREATOR"]))
            {
                strCueMes.Append("创建人[CREATOR]不能为空;");
                strCueMes.Append("$");
            }
            if (strCueMes.Length > 0)
            {
                throw new DataAccessException(strCueMes.ToString());
            }
            #endregion
            #region 检查付款方式是否存在
            Dictionary<string, string> dicCondition = new Dictionary<string, string>();
            // The empty dictionary from the previous line is replaced by DicConstruct's result,
            // and the five identifying fields are then set explicitly so the duplicate query
            // filters on them.
            dicCondition = ObjectExtentions.DicConstruct(dicParam);
            dicCondition["PAY_TYPE_P_CODE"] = dicParam["PAY_TYPE_P_CODE"];
            dicCondition["PAY_TYPE_C_CODE"] = dicParam["PAY_TYPE_C_CODE"];
            dicCondition["DLR_ID"] = dicParam["DLR_ID"];
            dicCondition["CAR_BRAND_CODE"] = dicParam["CAR_BRAND_CODE"];
            dicCondition["PAY_TYPE_NAME"] = dicParam["PAY_TYPE_NAME"];
            // Any existing row with the same major code, minor code, name, dealer and brand blocks
            // the insert.
            if (this.QueryPayType(tran, dicCondition).Rows.Count > 0)
            {
                throw new DataAccessException("相同的付款方式已存在.");
            }
            #endregion
            // Here the dictionary comes before the configuration key, the reverse of the order
            // used in DSendMessage.
            int resultInt = DBHelper.UpdateDataInfo(dicParam, "CYVATRA/系统公共/财务/专营店收款/专营店财务付款方式/新增专营店财务付款方式", tran);
            // Zero affected rows means nothing was inserted, and throwing keeps the GUID from
            // being returned for a row that does not exist.
            if (resultInt == 0)
            {
                throw new ConcurrencyException("[CYVATRA/系统公共/财务/专营店收款/专营店财务付款方式/新增专营店财务付款方式]影响行数为0.");
            }
            return payTypeCode;
        }

        /// <summary>
        /// 更新专营店收款付款矩阵
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">参数词典</param>
        /// <returns>成功标识</returns>
        public string UpdatePayType(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            #region 数据验证
            // Besides the identifying fields, an update needs MODIFIER, IS_ENABLE,
            // UPDATE_CONTROL_ID and PAY_TYPE_CODE; the messages are collected and thrown together
            // as in AddPayType.
            StringBuilder strCueMes = new StringBuilder();
            if (!dicParam.ContainsKey("PAY_TYPE_P_CODE") || string.IsNullOrEmpty(dicParam["PAY_TYPE_P_CODE"]))
            {
                strCueMes.Append("付款方式大类编码[PAY_TYPE_P_CODE]不能为空;");
                strCueMes.Append("$");
            }
            if (!dicParam.ContainsKey("PAY_TYPE_C_CODE") || string.IsNullOrEmpty(dicParam["PAY_TYPE_C_CODE"]))
            {
                strCueMes.Append("付款方式小类编码[PAY_TYPE_C_CODE]不能为空;");
                strCueMes.Append("$");
            }
            if (!dicParam.ContainsKey("PAY_TYPE_NAME") || string.IsNullOrEmpty(dicParam["PAY_TYPE_NAME"]))
            {
                strCueMes.Append("付款方式名称[PAY_TYPE_NAME]不能为空;");
                strCueMes.Append("$");
            }
            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                strCueMes.Append("专营店ID[DLR_ID]不能为空;");
                strCueMes.Append("$");
            }
            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                strCueMes.Append("品牌编码[CAR_BRAND_CODE]不能为空;");
                strCueMes.Append("$");
            }
            if (!dicParam.ContainsKey("MODIFIER") || string.IsNullOrEmpty(dicParam["MODIFIER"]))
            {
                strCueMes.Append("最后更新人员[MODIFIER]不能为空;");
                strCueMes.Append("$");
            }
            if (!dicParam.ContainsKey("IS_ENABLE") || string.IsNullOrEmpty(dicParam["IS_ENABLE"]))
            {
                strCueMes.Append("是否可用[IS_ENABLE]不能为空;");
                strCueMes.Append("$");
            }
            if (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                strCueMes.Append("并发控制字段[UPDATE_CONTROL_ID]不能为空;");
                strCueMes.Append("$");
            }
            if (!dicParam.ContainsKey("PAY_TYPE_CODE") || string.IsNullOrEmpty(dicParam["PAY_TYPE_CODE"]))
            {
                strCueMes.Append("付款方式编码[PAY_TYPE_CODE]不能为空;");
                strCueMes.Append("$");
            }
            if (strCueMes.Length > 0)
            {
                throw new DataAccessException(strCueMes.ToString());
            }
            #endregion
            // Unlike AddPayType, no duplicate check runs before this update, so new names or codes
            // are not compared with other rows.
            int resultInt = DBHelper.UpdateDataInfo(dicParam, "CYVATRA/系统公共/财务/专营店收款/专营店财务付款方式/更新专营店财务付款方式", tran);
            if (resultInt == 0)
            {
                throw new ConcurrencyException("[CYVATRA/系统公共/财务/专营店收款/专营店财务付款方式/更新专营店财务付款方式]影响行数为0.");
            }
            // The string "1" is the success value; every failure path throws instead.
            return "1";
        }
        /// <summary>
        /// 查询专营店收款付款矩阵
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">参数词典</param>
        /// <returns>数据表</returns>
        public DataTable QueryPayType(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Passing tran lets AddPayType and UpdatePayTypeState run their checks inside the same
            // transaction as the write that follows.
            DataTable result = DBHelper.QueryDataFromConfig("CYVATRA/系统公共/财务/专营店收款/专营店财务付款方式/查询专营店财务付款方式", dicParam, tran
                                                            );
            return result;
        }
        /// <summary>
        /// 更新专营店收款付款矩阵状态
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">参数词典</param>
        /// <returns>成功标识</returns>
        public string UpdatePayTypeState(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            #region 数据验证
            StringBuilder strCueMes = new StringBuilder();
            if (!dicParam.ContainsKey("PAY_TYPE_CODE") || string.IsNullOrEmpty(dicParam["PAY_TYPE_CODE"]))
            {
                strCueMes.Append("付款方式编码[PAY_TYPE_CODE]不能为空;");
                strCueMes.Append("$");
            }
            if (!dicParam.ContainsKey("IS_ENABLE") || string.IsNullOrEmpty(dicParam["IS_ENABLE"]))
            {
                strCueMes.Append("是否可用[IS_ENABLE]不能为空;");
                strCueMes.Append("$");
            }
            if (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                strCueMes.Append("并发控制字段[UPDATE_CONTROL_ID]不能为空;");
                strCueMes.Append("$");
            }
            if (!dicParam.ContainsKey("MODIFIER") || string.IsNullOrEmpty(dicParam["MODIFIER"]))
            {
                strCueMes.Append("最后更新人员[MODIFIER]不能为空;");
                strCueMes.Append("$");
            }
            if (strCueMes.Length > 0)
            {
                throw new DataAccessException(strCueMes.ToString());
            }
            // IS_ENABLE must be a single character found in "01". "1" passes, and "2" gives
            // IndexOf -1 and is rejected. "01" is rejected by the length test even though IndexOf
            // would return 0.
            if (dicParam["IS_ENABLE"].Length != 1 || "01".IndexOf(dicParam["IS_ENABLE"]) < 0)
            {
                throw new DataAccessException("是否可用[IS_ENABLE]不在定义范围内.");
            }
            #endregion
            #region 状态已是目标状态则不再更新
            Dictionary<string, string> dicCondition = new Dictionary<string, string>();
            // The condition combines DicConstruct's result with PAY_TYPE_CODE and the target
            // IS_ENABLE, so a returned row means the record already has the requested state.
            dicCondition = ObjectExtentions.DicConstruct(dicParam);
            dicCondition["PAY_TYPE_CODE"] = dicParam["PAY_TYPE_CODE"];
            dicCondition["IS_ENABLE"] = dicParam["IS_ENABLE"];
            if (this.QueryPayType(tran, dicCondition).Rows.Count > 0)
            {
                // Returning here skips the write, so UPDATE_CONTROL_ID is not checked and MODIFIER
                // is not recorded when the state is unchanged.
                return "1";
            }
            else
            {
                // When the state differs, zero affected rows from this write is raised as
                // ConcurrencyException.
                int resultInt = DBHelper.UpdateDataInfo(dicParam, "CYVATRA/系统公共/财务/专营店收款/专营店财务付款方式/更新专营店财务付款方式状态", tran);
                if (resultInt == 0)
                {
                    throw new ConcurrencyException("[CYVATRA/系统公共/财务/专营店收款/专营店财务付款方式/更新专营店财务付款方式状态]影响行数为0.");
                }
                return "1";
            }
            #endregion
        }
    }
}
