/*
 * Queries and saves per fund type and brand settings that decide whether a purchase-order fund
 * type takes part in real-time and batch vehicle allocation. Each method uses a named SQL
 * statement under strPath, runs it in the caller's transaction and passes it to
 * DBHelper.QueryDataFromConfigNew or UpdateDataInfo. The save and the flag lookup validate their
 * keys first and throw on the first missing key. On success they return a dictionary holding the
 * MessageType return flag "1" and a user message.
 */
using System.Collections.Generic;
using System.Data;

using EVRILIO.Tools;
using System.Data.Common;



namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    public class DPurCashTypeDistributeSet
    {
        #region 内部变量

        /// <summary>
        /// Folder prefix for this class's statements; each method appends a statement name to it.
        /// </summary>
        private string strPath = "CYVATRA/整车管理/基础数据/车辆分配/采购单资金类型分配设置/";

        #endregion    

        /// <summary>
        /// 查询采购单资金类型
        /// </summary>
        /// <param name="tran">数据库操作</param>
        /// <param name="dicParam">查询条件</param>
        /// <returns>查询结果</returns>
        public DataTable QueryPurCashTypeDistribute(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // No keys are checked; the result depends only on which keys the statement reads from
            // dicParam.
            return DBHelper.QueryDataFromConfigNew(strPath + "查询采购单资金类型设置信息", dicParam,tran);
        }

        /// <summary>
        /// 保存采购单资金类型信息
        /// </summary>
        /// <param name="tran">数据库操作</param>
        /// <param name="dicParam">采购单资金类型</param>
        /// <returns>返回结果</returns>
        public IDictionary<string, object> SavePurCashTypeDistribute(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            IDictionary<string, object> dicRes = new Dictionary<string, object>();

            //采购单资金类型品牌关系设置ID不能为空
            //并发控制ID不能为空
            //用户ID不能为空
            if (!dicParam.ContainsKey("#PURCASH_TYPE_BRAND_ID#") || string.IsNullOrEmpty(dicParam["#PURCASH_TYPE_BRAND_ID#"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DPurOrderTypeDistributeSet.SavePurCashTypeDistribute,采购单资金类型品牌关系设置ID不能为空！");
            }
            if (!dicParam.ContainsKey("#UPDATE_CONTROL_ID#") || string.IsNullOrEmpty(dicParam["#UPDATE_CONTROL_ID#"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DPurOrderTypeDistributeSet.SavePurCashTypeDistribute,并发控制ID不能为空！");
            }
            if (!dicParam.ContainsKey("#BAIL_TYPE#") || string.IsNullOrEmpty(dicParam["#BAIL_TYPE#"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DPurOrderTypeDistributeSet.SavePurCashTypeDistribute,保证金判断不能为空！");
            }
            if (!dicParam.ContainsKey("#BUY_FLAG#") || string.IsNullOrEmpty(dicParam["#BUY_FLAG#"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DPurOrderTypeDistributeSet.SavePurCashTypeDistribute,采购单号标记不能为空！");
            }
            if (!dicParam.ContainsKey("#MESSAGE_SEND#") || string.IsNullOrEmpty(dicParam["#MESSAGE_SEND#"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DPurOrderTypeDistributeSet.SavePurCashTypeDistribute,分配车后是否给物流发消息不能为空！");
            }
            if (!dicParam.ContainsKey("#CANCEL_DAY#") || string.IsNullOrEmpty(dicParam["#CANCEL_DAY#"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DPurOrderTypeDistributeSet.SavePurCashTypeDistribute,自动配车解除天数不能为空！");
            }
            if (!dicParam.ContainsKey("#IS_ENABLE#") || string.IsNullOrEmpty(dicParam["#IS_ENABLE#"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DPurOrderTypeDistributeSet.SavePurCashTypeDistribute,状态不能为空！");
            }
            if (!dicParam.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicParam["#USER_ID#"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DPurOrderTypeDistributeSet.SavePurCashTypeDistribute,用户ID不能为空！");
            }

            //执行语句
            int effectRow = DBHelper.UpdateDataInfo(dicParam, strPath + "保存采购单资金类型设置信息", tran);

            // Fewer than one affected row is raised as ConcurrencyException, so the success
            // dictionary is only built after at least one row was written.
            if (effectRow < 1)
            {
                throw new ConcurrencyException("保存失败");
            }
            // Success is signalled by the string "1" under the return-flag key plus a display
            // message; every failure path throws before this point.
            dicRes[MessageType.消息返回标记] = ("1");
            dicRes[MessageType.用户提醒信息] = ("保存成功！");
            return dicRes;
        }

        /// <summary>
        /// 判断采购单资金类型是否参与分配
        /// </summary>
        /// <param name="tran">数据库操作</param>
        /// <param name="dicParam">查询条件</param>
        /// <returns>查询结果</returns>
        public IDictionary<string, object> IsPurCashTypeDistribute(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            IDictionary<string, object> dicRes = new Dictionary<string, object>();

            // Both keys must be present because the statement selects the setting by fund type and
            // brand together.
            if (!dicParam.ContainsKey("#PURCASH_TYPE_ID#") || string.IsNullOrEmpty(dicParam["#PURCASH_TYPE_ID#"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DPurCashTypeDistributeSet.IsPurCashTypeDistribute,采购单资金类型ID不能为空！");
            }
            if (!dicParam.ContainsKey("#CAR_BRAND_CODE#") || string.IsNullOrEmpty(dicParam["#CAR_BRAND_CODE#"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DPurCashTypeDistributeSet.IsPurCashTypeDistribute,品牌编码不能为空！");
            }
            DataTable dt= DBHelper.QueryDataFromConfigNew(strPath + "判断采购单资金类型是否参与分配", dicParam, tran);
            // Exactly one settings row must match; zero rows or several rows both throw the same
            // "does not exist" DataAccessException rather than picking a row.
            if (dt.Rows.Count == 1)
            {
                // Each status column maps to true only when its text is exactly "1"; "0", any
                // other text or DBNull (which prints as an empty string) gives false. For example,
                // IS_ONLINE_STATUS "1" and IS_BATCH_STATUS "0" give real-time true and batch
                // false.
                if (dt.Rows[0]["IS_ONLINE_STATUS"].ToString() == "1")
                {
                    dicRes["#是否参与实时分配#"] = true;
                }
                else
                {
                    dicRes["#是否参与实时分配#"] = false;
                }
                if (dt.Rows[0]["IS_BATCH_STATUS"].ToString() == "1")
                {
                    dicRes["#是否参与批次分配#"] = true;
                }
                else
                {
                    dicRes["#是否参与批次分配#"] = false;
                }
            }
            else
            {
                throw new DataAccessException("采购单资金类型分配设置不存在！");
            }

            // The two boolean entries sit beside the standard return flag and message in the same
            // dictionary, so callers read all of them from one result.
            dicRes[MessageType.消息返回标记] = ("1");
            dicRes[MessageType.用户提醒信息] = ("返回结果成功！");
            return dicRes;

        }


    }
}
