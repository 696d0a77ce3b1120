/*
 * Maintains the mapping between a store's gathering items and pay types for a car brand, running
 * each operation with the caller's transaction. The add and state-update methods validate their
 * dictionaries, collecting every missing key into one DataAccessException. Each then calls
 * QueryGatheringPayRel to look for an existing match before writing through a configured
 * statement. Adding refuses a duplicate combination, while the state update returns "1" without
 * writing when the row already has the requested state. A write that affects no row raises
 * ConcurrencyException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Common.Finance.DLRGathering
{
    /// <summary>
    /// 功能描述： 收款方式与付款方式对应信息 数据访问类。 
    /// </summary>
    public class DGetheringPayRel
    {
        #region 新增收款项目与付款方式对应信息
        /// <summary>
        /// 新增收款项目与付款方式对应信息
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">输入参数：
        /// =================XML格式==================
        /// <paramlist>
        /// <param key="DLR_ID"></param> 专营店ID   
        /// <param key="GATHERING_ITEM_CODE"></param>  收款项目编码  
        /// <param key="PAY_TYPE_CODE"></param>  付款方式编码   
        /// <param key="CAR_BRAND_CODE"></param> 品牌编码   
        /// <param key="CREATOR"></param>  创建人       
        /// </paramlist>
        /// =================XML格式===================
        /// </param>
        /// <returns>返回新增的对应信息编码.</returns>
        public string AddGatheringPayRel(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The new code is written into the caller's dictionary before validation, so it is
            // both the inserted key and the return value. The caller's dictionary keeps it even
            // when validation then fails.
            string gatheringPayRelCode = StringHelper.GetGUID();
            dicParam["GATHERING_PAY_REL_CODE"] = gatheringPayRelCode;

            StringBuilder error = new StringBuilder();

            // Each missing or empty key adds its message plus a $ separator, so one exception
            // reports all of them. For example, missing DLR_ID and CREATOR gives two $-terminated
            // messages.
            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                error.Append("专营店ID[DLR_ID]不能为空;");
                error.Append("$");
            }

            if (!dicParam.ContainsKey("GATHERING_ITEM_CODE") || string.IsNullOrEmpty(dicParam["GATHERING_ITEM_CODE"]))
            {
                error.Append("收款项目编码[GATHERING_ITEM_CODE]不能为空;");
                error.Append("$");
            }

            if (!dicParam.ContainsKey("PAY_TYPE_CODE") || string.IsNullOrEmpty(dicParam["PAY_TYPE_CODE"]))
            {
                error.Append("付款方式编码[PAY_TYPE_CODE]不能为空;");
                error.Append("$");
            }

            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                error.Append("品牌编码[CAR_BRAND_CODE]不能为空;");
                error.Append("$");
            }

            if (!dicParam.ContainsKey("CREATOR") || string.IsNullOrEmpty(dicParam["CREATOR"]))
            {
                error.Append("创建人[CREATOR]不能为空;");
                error.Append("$");
            }

            if (error.Length > 0)
            {
                throw new DataAccessException(error.ToString());
            }

            //检查相同的对应信息是否已存在
            IDictionary<string, string> dic = new Dictionary<string, string>();
            // The four fields that define a combination are set on the query dictionary. Any
            // existing match aborts the insert before anything is written.
            dic = dicParam.DicConstruct();
            dic["DLR_ID"] = dicParam["DLR_ID"];
            dic["CAR_BRAND_CODE"] = dicParam["CAR_BRAND_CODE"];
            dic["GATHERING_ITEM_CODE"] = dicParam["GATHERING_ITEM_CODE"];
            dic["PAY_TYPE_CODE"] = dicParam["PAY_TYPE_CODE"];
            if (QueryGatheringPayRel(tran, dic).Rows.Count > 0)
            {
                throw new DataAccessException("相同的对应信息已存在.");
            }

            //取出新增项
            IDictionary<string, string> dicResult = new Dictionary<string, string>();
            dicResult = dicParam.DicConstruct();

            //执行数据库操作
            int count = DBHelper.UpdateDataInfo(dicParam, "CYVATRA/系统公共/财务/专营店收款/收款项目与付款方式对应信息/新增收款项目与付款方式对应信息", tran);
            if (count == 0)
            {
                throw new ConcurrencyException("[CYVATRA/系统公共/财务/专营店收款/收款项目与付款方式对应信息/新增收款项目与付款方式对应信息]影响行数为0.");
            }

            return gatheringPayRelCode;
        }

        #endregion

        #region 更新收款项目与付款方式对应信息状态
        /// <summary>
        /// 更新收款项目与付款方式对应信息状态
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">输入参数：
        /// =================XML格式==================
        /// <paramlist>
        /// <param key="DLR_ID"></param>  专营店ID   
        /// <param key="GATHERING_PAY_REL_CODE"></param>  对应信息编码   
        /// <param key="IS_ENABLE"></param>  是否可用   
        /// <param key="MODIFIER"></param>  最后更新人员   
        /// <param key="UPDATE_CONTROL_ID"></param>  并发控制字段       
        /// </paramlist>
        /// =================XML格式===================
        /// </param>
        /// <returns>返回"1"表示更新成功。</returns>
        public string UpdateGatheringPayRelState(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            //检查数据合法性和必填项
            StringBuilder error = new StringBuilder();
            // Same collect-then-throw validation as the add method, over the five keys this update
            // needs.
            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                error.Append("专营店ID[DLR_ID]不能为空;");
                error.Append("$");
            }
            if (!dicParam.ContainsKey("MODIFIER") || string.IsNullOrEmpty(dicParam["MODIFIER"]))
            {
                error.Append("最后更新人员[MODIFIER]不能为空;");
                error.Append("$");
            }
            if (!dicParam.ContainsKey("IS_ENABLE") || string.IsNullOrEmpty(dicParam["IS_ENABLE"]))
            {
                error.Append("是否可用[IS_ENABLE]不能为空;");
                error.Append("$");
            }
            if (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                error.Append("并发控制字段[UPDATE_CONTROL_ID]不能为空;");
                error.Append("$");
            }
            if (!dicParam.ContainsKey("GATHERING_PAY_REL_CODE") || string.IsNullOrEmpty(dicParam["GATHERING_PAY_REL_CODE"]))
            {
                error.Append("对应信息编码[GATHERING_PAY_REL_CODE]不能为空;");
                error.Append("$");
            }

            if (error.Length > 0)
            {
                throw new DataAccessException(error.ToString());
            }

            //验证是否可用是否在值域范围内
            if (dicParam["IS_ENABLE"].Length != 1 || "01".IndexOf(dicParam["IS_ENABLE"]) < 0)
            {
                throw new DataAccessException("是否可用[IS_ENABLE]不在定义范围内.");
            }

            //更新的状态值与数据库中的匹配时，不进行更新操作
            IDictionary<string, string> dic = new Dictionary<string, string>();
            // Queries by code and target state. A hit means the row is already in that state, so
            // the method returns "1" without writing, and MODIFIER and UPDATE_CONTROL_ID are not
            // applied.
            dic = dicParam.DicConstruct();
            dic["GATHERING_PAY_REL_CODE"] = dicParam["GATHERING_PAY_REL_CODE"];
            dic["IS_ENABLE"] = dicParam["IS_ENABLE"];
            if (QueryGatheringPayRel(tran, dic).Rows.Count > 0)
            {
                return "1";
            }

            //执行数据库操作
            int count = DBHelper.UpdateDataInfo(dicParam, "CYVATRA/系统公共/财务/专营店收款/收款项目与付款方式对应信息/更新收款项目与付款方式对应信息状态", tran);
            // A state change that affects no row raises ConcurrencyException.
            if (count == 0)
            {
                throw new ConcurrencyException("[CYVATRA/系统公共/财务/专营店收款/收款项目与付款方式对应信息/更新收款项目与付款方式对应信息状态]影响行数为0.");
            }

            return "1";
        }
        #endregion

        #region 查询收款项目与付款方式对应信息
        /// <summary>
        /// 查询收款项目与付款方式对应信息
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">输入参数：
        /// =================XML格式==================
        /// <paramlist>
        /// <param key="DLR_ID"></param>  专营店ID   
        /// <param key="GATHERING_PAY_REL_CODE"></param>  对应信息编码   
        /// <param key="GATHERING_ITEM_CODE"></param>  收款项目编码   
        /// <param key="PAY_TYPE_CODE"></param>  付款方式编码   
        /// <param key="CAR_BRAND_CODE"></param>  品牌编码   
        /// <param key="IS_ENABLE"></param>  是否可用   
        /// <param key="CREATOR"></param>  创建人       
        /// </paramlist>
        /// =================XML格式===================
        /// 注: 可为空.</param>
        /// <returns>输出参数：
        /// =================XML格式==================
        /// <paramlist>
        ///   <param key="Output" type="DataTable">收款项目与付款方式对应信息集合</param>
        /// </paramlist>
        /// =================XML格式===================
        /// </returns>
        public DataTable QueryGatheringPayRel(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Shared lookup for both methods above: the filter comes entirely from dicParam, and
            // the same tran is passed through.
            DataTable retValue = DBHelper.QueryDataFromConfig("CYVATRA/系统公共/财务/专营店收款/收款项目与付款方式对应信息/查询收款项目与付款方式对应信息", dicParam, tran);
            return retValue;
        }
        #endregion
    }
}
