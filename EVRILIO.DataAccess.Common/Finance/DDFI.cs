/*
 * Wraps three stored-procedure calls. Each call has a text descriptor naming the procedure and
 * listing its parameters in order. A values array is filled from the caller's dictionary in that
 * same order. All three pass the caller's transaction and the dictionary's UNIQUE_FLAG entry, and
 * cast the result to Dictionary<string, object>.
 */
using System.Collections.Generic;
using EVRILIO.Tools;
using VELTALIX.TEC.Data.Data2;
using System.Data.Common;

namespace EVRILIO.DataAccess.Common.Finance
{
  public class DDFI
  {
    #region 提交数据到其他系统
    /// <summary>
    /// 提交数据到其他系统
    /// </summary>
    /// <param name="tran">事务对象</param>
    /// <param name="dicParam">待提交参数</param>
    /// <returns></returns>
    public IDictionary<string, object> Send(DbTransaction tran, IDictionary<string, object> dicParam)
    {

      IDictionary<string, object> ret = new Dictionary<string, object>();
      IDictionary<string, string> par = new Dictionary<string, string>();

      SqlQueryParser db = new SqlQueryParser();
      string sql = @"P_DMS_IF_TO_DFS_SYSTEM-V_IF_CODE:VARCHAR2:INPUT:36,
                            V_DLR_ID:VARCHAR2:INPUT:36,
                            V_BIZ_KEY1:VARCHAR2:INPUT:50,
                            V_BIZ_KEY2:VARCHAR2:INPUT:50,
                            V_BIZ_KEY3:VARCHAR2:INPUT:50,
                            V_BIZ_KEY4:VARCHAR2:INPUT:50,
                            V_BIZ_KEY5:VARCHAR2:INPUT:50-ExecuteNonQuery";
      // Values are positional, so the caller's DLR_ID key feeds V_DLR_ID. A missing key throws
      // KeyNotFoundException, and a null value throws on ToString, before any call is made.
      string[] values = new string[7] { dicParam["V_IF_CODE"].ToString(), dicParam["DLR_ID"].ToString(), dicParam["V_BIZ_KEY1"].ToString(),
                    dicParam["V_BIZ_KEY2"].ToString(), dicParam["V_BIZ_KEY3"].ToString(), dicParam["V_BIZ_KEY4"].ToString(), dicParam["V_BIZ_KEY5"].ToString() };
      // The cast requires the returned object to be a Dictionary<string, object>; anything else
      // throws InvalidCastException.
      ret = (Dictionary<string, object>)DBVairable.CallStoredProcedure(sql,
                                         values,
                                         dicParam[StaticConstant.UNIQUE_FLAG].ToString(), tran);
      return ret;
    }
    #endregion

    #region 制单
    /// <summary>
    /// 制单
    /// </summary>
    /// <param name="tran"></param>
    /// <param name="dicParam"></param>
    /// <returns></returns>
    public IDictionary<string, object> MakePeed(DbTransaction tran, IDictionary<string, string> dicParam)
    {
      // Overwrites any UNIQUE_FLAG the caller set with a fresh GUID, changing the caller's
      // dictionary. Unlike the other two methods, this one calls
      // SqlQueryParser.CallStoredProcedure.
      dicParam[StaticConstant.UNIQUE_FLAG] = StringHelper.GetGUID();
      IDictionary<string, object> ret = new Dictionary<string, object>();
      IDictionary<string, string> par = new Dictionary<string, string>();

      string sql = @"P_FI_VOU_PEEK-V_VOU_CODE:varchar2:INPUT:50,
                                                      V_DLR_ID:varchar2:INPUT:50,
                                                      V_BIZ_KEY1:varchar2:INPUT:50:1024-executeNonQuery";
      // Values map in order to V_VOU_CODE, V_DLR_ID and V_BIZ_KEY1.
      string[] values = new string[3] { dicParam["V_VOU_CODE"].ToString(), dicParam["V_DLR_ID"].ToString(), dicParam["V_BIZ_KEY1"].ToString() };
      ret = (Dictionary<string, object>)SqlQueryParser.CallStoredProcedure(sql,
                                         values,
                                         dicParam[StaticConstant.UNIQUE_FLAG].ToString(), tran);
      return ret;
    }
    #endregion

    #region 制备注
    /// <summary>
    /// 制备注
    /// </summary>
    /// <param name="tran"></param>
    /// <param name="dicParam"></param>
    /// <returns></returns>
    public IDictionary<string, object> CommonData(DbTransaction tran, IDictionary<string, object> dicParam)
    {

      IDictionary<string, object> ret = new Dictionary<string, object>();
      IDictionary<string, string> par = new Dictionary<string, string>();

      SqlQueryParser db = new SqlQueryParser();
      string sql = @"P_IS_VE_COMMONDATA-V_DLR_ID:VARCHAR2:INPUT:36,
                            V_SALE_ORDER_CODE:VARCHAR2:INPUT:36,
                            V_SCENE:VARCHAR2:INPUT:10-ExecuteNonQuery";
      // Order must follow the descriptor: dealer id, sale order code, scene. dicParam must also
      // already hold UNIQUE_FLAG.
      string[] values = new string[3] { dicParam["V_DLR_ID"].ToString(), dicParam["V_SALE_ORDER_CODE"].ToString(), dicParam["V_SCENE"].ToString() };
      ret = (Dictionary<string, object>)DBVairable.CallStoredProcedure(sql,
                                         values,
                                         dicParam[StaticConstant.UNIQUE_FLAG].ToString(), tran);
      return ret;
    }
    #endregion
  }
}
