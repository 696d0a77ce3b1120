/*
 * Keeps one timestamp row for each cache category in T_CYVATRA_REFRESH_CONFIG. GetRefreshRecord
 * lists the enabled categories with their last refresh time. WriteRefreshRecord stamps SYSDATE on
 * a category and inserts the category when it has no row yet.
 */
using System.Collections.Generic;
using System.Data;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Common
{
    /// <summary>
    /// 缓存刷新记录：各缓存类别上次刷新的时间（T_CYVATRA_REFRESH_CONFIG.LAST_UPDATED_DATE）
    /// </summary>
    public class DCacheRefresh
    {
        /// <summary>TYPE_NAME（类别名称）、UPDATE_TIME（上次刷新时间）</summary>
        public DataTable GetRefreshRecord()
        {
            return DBVairable.QueryDataByVairable(@"SELECT CATEGORY_NAME AS TYPE_NAME, LAST_UPDATED_DATE AS UPDATE_TIME
  FROM T_CYVATRA_REFRESH_CONFIG
 WHERE IS_ENABLE = '1'", new Dictionary<string, string>(), null, null);
        }

        /// <summary>记下类别刷新的时间；该类别尚无记录时新增一条</summary>
        public int WriteRefreshRecord(string categoryName)
        {
            IDictionary<string, string> dic = new Dictionary<string, string>();
            dic["CAT_NAME"] = categoryName;
            int rows = SqlQueryParser.Update("UPDATE T_CYVATRA_REFRESH_CONFIG SET LAST_UPDATED_DATE = SYSDATE WHERE CATEGORY_NAME = @CAT_NAME", dic, null);
            // A count of zero from the update means no row has this CATEGORY_NAME. The inserted
            // row sets no IS_ENABLE, so whether GetRefreshRecord lists it depends on that column's
            // default.
            if (rows == 0)
                rows = SqlQueryParser.Update(@"INSERT INTO T_CYVATRA_REFRESH_CONFIG (ID, CATEGORY_NAME, CREATOR, LAST_UPDATED_DATE)
VALUES (SYS_GUID(), @CAT_NAME, 'system', SYSDATE)", dic, null);
            return rows;
        }
    }
}
