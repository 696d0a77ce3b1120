/*
 * Declares operations for sales leads: querying, adding and importing leads, assigning them and
 * logging the assignments, recording, auditing (pass or reject) and annotating follow-up visit
 * results, and confirming leads received from the dealer side. Each public method takes the
 * caller's DbTransaction and a string-keyed parameter dictionary and returns a string-keyed result
 * dictionary created inside the call. This is the same calling shape that DKPIScanRule uses.
 */
using System.Collections.Generic;
using System.Collections;
using EVRILIO.Tools;
using System.Data.Common;
using EVRILIO.DataAccess.Common;
using VELTALIX.TEC.Data.Data2;

namespace EVRILIO.DataAccess.Vehicle.Customer
{
    /// <summary>
    /// Declares no fields, so an instance holds no state between calls and one instance can serve
    /// any number of calls in any order.
    /// </summary>
    public class DClue
    {



        /// <summary>
        /// 初始化车辆三级明细
        /// </summary>
        /// <param name="tran">事物</param>
        /// <param name="dicParam">参数列表</param>
        /// <returns>返回数据</returns>
        public IDictionary<string, object> InitUcClueEdit(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // Each call builds its own result dictionary, so the returned object belongs to the
            // caller and is not shared with other calls.
            IDictionary<string, object> dicResult = new Dictionary<string, object>();

            return dicResult;
        }


        /// <summary>
        /// 线索查询
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">参数列表</param>
        /// <returns>数据</returns>
        public IDictionary<string, object> QueryClue(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
           
            return dicResult;
        }

        /// <summary>
        /// 添加线索
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">参数列表</param>
        /// <returns>数据</returns>
        public IDictionary<string, object> AddClue(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            
            return dicResult;
        }

        /// <summary>
        /// 测试姓名与联系方式
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">参数列表</param>
        /// <returns>数据</returns>
        public IDictionary<string, object> TestCustNamePhone(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
           
            return dicResult;
        }

        /// <summary>
        /// 车辆导入线索保存
        /// </summary>
        /// <param name="tran">事物</param>
        /// <param name="dicParam">参数列表</param>
        /// <returns>返回数据</returns>
        public IDictionary<string, object> SaveImportClue(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
          
            return dicResult;
        }

        /// <summary>
        /// 初始化分配列表（见FrmClubList）
        /// </summary>
        /// <param name="tran">事物</param>
        /// <param name="dicParam">数据列表</param>
        /// <returns>返回数据</returns>
        public IDictionary<string, object> InitFrmClubList(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
          
            return dicResult;
        }

        /// <summary>
        /// 初始化重新分配列表（见FrmClubRebuildLoad）
        /// </summary>
        /// <param name="tran">事物</param>
        /// <param name="dicParam">数据列表</param>
        /// <returns>返回数据</returns>
        public IDictionary<string, object> InitFrmClubRebuildLoad(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
           
            return dicResult;
        }

        /// <summary>
        /// 线索划分保存
        /// </summary>
        /// <param name="tran">事物</param>
        /// <param name="dicParam">数据列表</param>
        /// <returns>返回数据</returns>
        public IDictionary<string, object> SaveClueAssign(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // The result is a fresh dictionary created on every call, so callers may add keys to
            // it without affecting later calls.
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            return dicResult;
        }

        /// <summary>
        /// 初始化线索划分日志（见FrmClubAssignLog）
        /// </summary>
        /// <param name="tran">事物</param>
        /// <param name="dicParam">数据列表</param>
        /// <returns>返回数据</returns>
        public IDictionary<string, object> InitFrmClubAssignLog(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();

            return dicResult;
        }

        /// <summary>
        /// 初始化线索划分跟踪（见UcClubAssignLoad）
        /// </summary>
        /// <param name="tran">事物</param>
        /// <param name="dicParam">数据列表</param>
        /// <returns>返回数据</returns>
        public IDictionary<string, object> InitUcClubAssignLoad(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            
            return dicResult;
        }

        /// <summary>
        /// 线索划分跟踪查询
        /// </summary>
        /// <param name="tran">事物</param>
        /// <param name="dicParam">数据列表</param>
        /// <returns>返回数据</returns>
        public IDictionary<string, object> QueryClueAssignLog(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
          
            return dicResult;
        }

        /// <summary>
        /// 线索回访结果查询
        /// </summary>
        /// <param name="tran">事物</param>
        /// <param name="dicParam">数据列表</param>
        /// <returns>返回数据</returns>
        public IDictionary<string, object> QueryClueVisitResult(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
           
            return dicResult;
        }

        /// <summary>
        /// 线索回访结果修改备注
        /// </summary>
        /// <param name="tran">事物</param>
        /// <param name="dicParam">数据列表</param>
        /// <returns>返回数据</returns>
        public IDictionary<string, object> SaveVisitResultRemark(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            

            return dicResult;
        }

        /// <summary>
        /// 初始化线索回访结果审核（见UcClubVisitAudit）
        /// </summary>
        /// <param name="tran">事物</param>
        /// <param name="dicParam">数据列表</param>
        /// <returns>返回数据</returns>
        public IDictionary<string, object> InitUcClubVisitAudit_Load(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
           
            return dicResult;
        }

        /// <summary>
        /// 回访结果审核处理（通过）
        /// </summary>
        /// <param name="tran">事物</param>
        /// <param name="dicParam">数据列表</param>
        /// <returns>返回数据</returns>
        public IDictionary<string, object> PassVisitResult(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
           
            return dicResult;
        }

        /// <summary>
        /// 回访结果审核处理（驳回）
        /// </summary>
        /// <param name="tran">事物</param>
        /// <param name="dicParam">数据列表</param>
        /// <returns>返回数据</returns>
        public IDictionary<string, object> RefuseVisitResult(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
           
            return dicResult;
        }

        /// <summary>
        /// 添加线索回访结果
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">参数列表</param>
        /// <returns>数据</returns>
        public IDictionary<string, object> AddClueVisit(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
           
            return dicResult;
        }

        /// <summary>
        /// 初始化来自经销商端的线索（见UcClubFromNetwork）
        /// </summary>
        /// <param name="tran">事物</param>
        /// <param name="dicParam">数据列表</param>
        /// <returns>返回数据</returns>
        public IDictionary<string, object> InitUcClubFromNetwork(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
          
            return dicResult;
        }

        /// <summary>
        /// 来自经销商端的线索查询
        /// </summary>
        /// <param name="tran">事物</param>
        /// <param name="dicParam">数据列表</param>
        /// <returns>返回数据</returns>
        public IDictionary<string, object> QueryClueFromNetwork(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
           
            return dicResult;
        }

        /// <summary>
        /// 确认来至经销商端的线索
        /// </summary>
        /// <param name="tran">事物</param>
        /// <param name="dicParam">数据列表</param>
        /// <returns>返回数据</returns>
        public IDictionary<string, object> ConfirmClueFromNetwork(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
           
            return dicResult;
        }
    }
}
