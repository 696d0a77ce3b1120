/*
 * Reads, saves and checks purchase order type distribution settings per brand, using named SQL
 * statements stored under one configuration path. The query and save methods hand the caller's
 * dictionary and transaction to DBHelper's configured statements. The check method turns the
 * single matching settings row into two boolean flags, one for real-time distribution and one for
 * batch distribution. Save and check both validate their required keys first and report success
 * through the MessageType return flag and user message keys.
 */
using System;
using System.Collections.Generic;
using System.Data;
using EVRILIO.Tools;
using System.Data.Common;

namespace EVRILIO.DataAccess.Vehicle.BaseData //命名空间
{
    public class DPurOrderTypeDistributeSet
    {
        /// <summary>
        /// Prefix for each configured statement name used in this class; each method appends a
        /// statement name to it, so the configuration folder is named in one place.
        /// </summary>
        private string strPath = "CYVATRA/整车管理/基础数据/车辆分配/采购单类型分配设置/";

        /// <summary>
        /// 查询采购单分配信息
        /// </summary>
        /// <param name="tran">tran</param>
        /// <param name="dicParam">dicParam</param>
        /// <returns>采购单信息</returns>
        public DataTable QueryPurOrderTypeDistribute(DbTransaction tran,IDictionary<string, string> dicParam)
        {
            return DBHelper.QueryDataFromConfigNew(strPath + "查询采购单类型分配信息",dicParam,tran);
        }
        
        /// <summary>
        /// 保存为采购单分配信息
        /// </summary>
        /// <param name="tran">tran</param>
        /// <param name="dicParam">dicParam</param>
        public IDictionary<string, object> SavePurOrderTypeDistribute(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            // All six keys must be present and non-empty before anything is written; the first
            // missing one stops the call with a DataAccessException and no update runs.
            if (!dicParam.ContainsKey("#ORDER_TYPE_BRAND_ID#") || String.IsNullOrEmpty(dicParam["#ORDER_TYPE_BRAND_ID#"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DPurOrderTypeDistributeSet.SavePurOrderDistribute,采购单类型品牌关系设置ID不能为空！");
            }
            if (!dicParam.ContainsKey("#DIS_ORDER#") || String.IsNullOrEmpty(dicParam["#DIS_ORDER#"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DPurOrderTypeDistributeSet.SavePurOrderDistribute,分配顺序不能为空！");
            }
            if (!dicParam.ContainsKey("#IS_ONLINE_STATUS#") || String.IsNullOrEmpty(dicParam["#IS_ONLINE_STATUS#"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DPurOrderTypeDistributeSet.SavePurOrderDistribute,是否参与实时分配不能为空！");
            }
            if(!dicParam.ContainsKey("#IS_BATCH_STATUS#") || String.IsNullOrEmpty(dicParam["#IS_BATCH_STATUS#"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DPurOrderTypeDistributeSet.SavePurOrderDistribute,是否参与批次分配不能为空！");
            }
            if (!dicParam.ContainsKey("#UPDATE_CONTROL_ID#") || String.IsNullOrEmpty(dicParam["#UPDATE_CONTROL_ID#"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DPurOrderTypeDistributeSet.SavePurOrderDistribute,并发控制ID不能为空！");
            }
            if (!dicParam.ContainsKey("#USER_ID#") || String.IsNullOrEmpty(dicParam["#USER_ID#"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DPurOrderTypeDistributeSet.SavePurOrderDistribute,用户ID不能为空！");
            }
            // r is the number of rows the configured update changed; anything other than a
            // positive count is raised as ConcurrencyException, so an update that matches no row
            // fails the save instead of returning success.
            int r = DBHelper.UpdateDataInfo(dicParam, strPath + "保存采购单类型分配信息", tran);
            if (!(r > 0))
            {
                throw new ConcurrencyException("保存失败");
            }
            // Only reached after a successful update, because each failure above throws; the flag
            // "1" marks success for the caller.
            dicResult[MessageType.消息返回标记] = "1";
            dicResult[MessageType.用户提醒信息] = "保存成功！";
            return dicResult;
        }

        /// <summary>
        /// 判断采购单类型是否参与实时分配
        /// </summary>
        /// <param name="tran">tran</param>
        /// <param name="dicParam">dicParam</param>
        /// <returns>采购单信息</returns>
        public IDictionary<string, object> IsPurOrderTypeDistribute(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            if (!dicParam.ContainsKey("#ORDER_TYPE_ID#") || String.IsNullOrEmpty(dicParam["#ORDER_TYPE_ID#"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DPurOrderTypeDistributeSet.IsPurOrderTypeDistribute,采购单类型ID不能为空！");
            }
            if (!dicParam.ContainsKey("#CAR_BRAND_CODE#") || String.IsNullOrEmpty(dicParam["#CAR_BRAND_CODE#"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DPurOrderTypeDistributeSet.IsPurOrderTypeDistribute,品牌编码不能为空！");
            }

            DataTable dtTemp = DBHelper.QueryDataFromConfigNew(strPath + "判断采购单类型是否参与分配", dicParam, tran);
            // Exactly one settings row must match the order type and brand; no row and several
            // rows both raise DataAccessException, so callers never get flags from an ambiguous
            // setting.
            if (dtTemp.Rows.Count == 1)
            {
                // Only the exact text "1" counts as true; "0", any other value, or a DB null
                // (which ToString turns into an empty string) gives false. The batch flag below
                // follows the same rule.
                if (dtTemp.Rows[0]["IS_ONLINE_STATUS"].ToString()=="1")
                {
                    dicResult["#是否参与实时分配#"] = true;
                }
                else {
                    dicResult["#是否参与实时分配#"] = false;
                }
                if (dtTemp.Rows[0]["IS_BATCH_STATUS"].ToString()=="1")
                {
                    dicResult["#是否参与批次分配#"] = true;
                }
                else {
                    dicResult["#是否参与批次分配#"] = false;
                }
            }
            else {
                throw new DataAccessException("采购单类型分配设置不存在！");
            }
            dicResult[MessageType.消息返回标记] = "1";
            dicResult[MessageType.用户提醒信息] = "返回结果成功！";
            return dicResult;
        }
    }

}
