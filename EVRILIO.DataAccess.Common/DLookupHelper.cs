/*
 * Runs a caller-supplied SQL query through SqlQueryParser with an empty parameter set and no
 * transaction, and returns the resulting table.
 */
using System.Collections.Generic;
using System.Data;
using EVRILIO.Tools;
using System.Data.Common;
using VELTALIX.TEC.Data.Data2;


namespace EVRILIO.DataAccess.Common
{
  public class DLookupHelper
  {
    /// <summary>
    /// 根据传入的查询语句查询，返回对应的DATATABLE
    /// </summary>
    /// <param name="sql"></param>
    /// <returns></returns>
    public DataTable QueryLookupBySql(string sql)
    {
      SqlQueryParser sqlDB = new SqlQueryParser();
      sqlDB.Sql(sql);
      return sqlDB.Query(new Dictionary<string, object>(), null);

    }
  }
}
