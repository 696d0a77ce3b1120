/*
 * Data access for text-message accounts, send logs and message templates. Each method passes a
 * fixed configuration key and the caller's parameter dictionary to DBHelper. The two reads return
 * a DataTable and take no transaction. The insert, update and delete methods run under the
 * caller's DbTransaction and return DBHelper's integer result, so committing or rolling back stays
 * with the caller.
 */
using EVRILIO.Tools;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace EVRILIO.DataAccess.Common
{
    public class DSendMessage
    {
        /// <summary>
        /// 查询短信账号
        /// </summary>
        /// <param name="idic">参数词典</param>
        /// <returns></returns>
        public DataTable GetMASM(IDictionary<string, string> idic)
        {
            string strConfigKey = "CYVATRA/系统公共/发送短信/获取短信账号";
            return DBHelper.QueryDataFromConfigNew(strConfigKey, idic);
        }

        /// <summary>
        /// 插入一条短信
        /// </summary>
        /// <param name="idic">参数词典</param>
        /// <returns></returns>
        public int InsertMessageLog(IDictionary<string, string> idic, DbTransaction tran)
        {
            // Several log or template writes can share one tran, so they succeed or fail together
            // when the caller commits or rolls back.
            string strConfigKey = "CYVATRA/系统公共/发送短信/保存发送日志";
            // This UpdateDataInfo call takes the key first and the dictionary second, the reverse
            // of the order used in DPayType.
            return DBHelper.UpdateDataInfo(strConfigKey, idic, tran);
        }

        /// <summary>
        /// 新增短信模板
        /// </summary>
        /// <param name="idic">参数词典</param>
        /// <returns></returns>
        public int InsertMessageModel(IDictionary<string, string> idic, DbTransaction tran)
        {
            string strConfigKey = "CYVATRA/系统公共/发送短信/新增短信模板";
            return DBHelper.UpdateDataInfo(strConfigKey, idic, tran);
        }

        /// <summary>
        /// 更新短信模板
        /// </summary>
        /// <param name="idic">参数词典</param>
        /// <returns></returns>
        public int UpdateMessageModel(IDictionary<string, string> idic, DbTransaction tran)
        {
            string strConfigKey = "CYVATRA/系统公共/发送短信/修改短信模板";
            return DBHelper.UpdateDataInfo(strConfigKey, idic, tran);
        }

        /// <summary>
        /// 删除短信模板
        /// </summary>
        /// <param name="idic">参数词典</param>
        /// <returns></returns>
        public int DeleteMessageModel(IDictionary<string, string> idic, DbTransaction tran)
        {
            string strConfigKey = "CYVATRA/系统公共/发送短信/删除短信模板";
            // The returned value is passed through unchecked, so a caller must inspect it to tell
            // whether any template was deleted.
            return DBHelper.UpdateDataInfo(strConfigKey, idic, tran);
        }

        /// <summary>
        /// 查询短信模板
        /// </summary>
        /// <param name="idic">参数词典</param>
        /// <returns></returns>
        public DataTable GetMessageModel(IDictionary<string, string> idic)
        {
            string strConfigKey = "CYVATRA/系统公共/发送短信/查询短信模板";
            return DBHelper.QueryDataFromConfigNew(strConfigKey, idic);
        }
    }
}
