/*
 * Data access for dealer sales returns. The two query methods pass DBVairable.QueryDataByVairable
 * a statement text, a local parameter dictionary and the caller's StaticConstant.UNIQUE_FLAG
 * value. The two write methods run a statement through DBVairable.UpdateDataByVairableWithTrans
 * inside the caller's transaction, report success as the string "1" and raise ConcurrencyException
 * when no row is affected.
 */
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;

namespace EVRILIO.DataAccess.Vehicle.Retrun
{
    /// <summary>
    /// 专营店退货（销货退回）
    /// </summary>
    public class DDLRReturn
    {


        /// <summary>
        ///  查询销货退回信息（退回申请）
        /// </summary>
        /// <param name="iDic"></param>
        /// <returns></returns>
        public DataTable QueryDLRReturns(IDictionary<string, string> iDic)
        {
            StringBuilder sbHead = new StringBuilder();
            IDictionary<string, string> idic = new Dictionary<string, string>();
            // The caller's dictionary must contain the StaticConstant.UNIQUE_FLAG key, because the
            // indexer throws KeyNotFoundException otherwise; that value is the only thing read
            // from iDic.
            DataTable dt = DBVairable.QueryDataByVairable(sbHead.ToString(), idic, iDic[StaticConstant.UNIQUE_FLAG].ToString(), null);
            return dt;
        }


        /// <summary>
        ///  更新专营店销货退回（）
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string UpdateDLRReturn(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            string sqlUpdateDLRReturn = @"";

            // 更新
            int count = DBVairable.UpdateDataByVairableWithTrans(sqlUpdateDLRReturn, dicParam, string.Empty, tran);

            // A count of zero or below means no row was written, and it is raised as
            // ConcurrencyException instead of returning "1".
            if (count <= 0)
            {
                throw new ConcurrencyException("更新专营店销货退回！");
            }
            return "1";
        }

        /// <summary>
        /// 保存专营店销货退回退回记录
        /// </summary> 
        /// <param name="tran"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        public string SaveDLRReturn(DbTransaction tran, DataTable dt)
        {
            string sqlSaveDLRReturn = "";

            IDictionary<string, string> dic = new Dictionary<string, string>();

            // 保存
            int count = DBVairable.UpdateDataByVairableWithTrans(sqlSaveDLRReturn, dic, string.Empty, tran);

            // As in UpdateDLRReturn, a count of zero or below raises ConcurrencyException.
            if (count <= 0)
            {
                throw new ConcurrencyException("保存专营店销货退回！");
            }
            return "1";
        }


        /// <summary>
        ///  查询销货退回信息（退回审批）
        /// </summary>
        /// <param name="iDic"></param>
        /// <returns></returns>
        public DataTable PageApplyQueryDLRReturn(IDictionary<string, string> iDic)
        {
            StringBuilder sbHead = new StringBuilder();
            IDictionary<string, string> idic = new Dictionary<string, string>();
            // Performs the same lookup as QueryDLRReturns and has the same requirement that
            // UNIQUE_FLAG be present.
            DataTable dt = DBVairable.QueryDataByVairable(sbHead.ToString(), idic, iDic[StaticConstant.UNIQUE_FLAG].ToString(), null);
            return dt;
        }
    }
}
