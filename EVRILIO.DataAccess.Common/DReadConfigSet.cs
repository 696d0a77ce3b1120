/*
 * Reads and maintains rows of T_PA_DB_READ_CONFIG through SqlQueryParser, and also reads enabled
 * system menu rows and the database server's current time. Query methods build a statement with
 * optional keyed filters and run it with the caller's dictionary. The insert, update and delete
 * methods call the static Update with null as the transaction argument and return its count.
 * QueryHasExistsMenu reports whether any row holds a given CONFIG_FUNCTION, optionally ignoring
 * one CONFIG_ID.
 */
using System.Collections.Generic;
using EVRILIO.Tools;
using System.Data;

namespace EVRILIO.DataAccess.Common
{
    /// <summary>
    /// 内存数据配置
    /// </summary>
    public class DReadConfigSet
    {
        /// <summary>
        /// 根据条件查询内存配置信息
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryDBReadConfig(IDictionary<string, string> dicParam)
        {
            SqlQueryParser p = new SqlQueryParser();
            // Oracle DECODE maps codes to display labels. IS_ENABLE gives '是' for '1' and '否' for
            // anything else, including null. A CONFIG_TYPE or CONFIG_TYPE_AGO outside '0', '1' and
            // '2' decodes to null. MODULE_ID is returned a second time as MODULE_NAME. The name
            // filter uses Like instead of Sql.
            p
            .Sql(@" SELECT DECODE(A.IS_ENABLE, '1', '是', '否') AS IS_ENABLE_CN,
       DECODE(A.CONFIG_TYPE, '1', '报表库', '2', '历史库', '0', '正式库') CONFIG_TYPE_CN,
       DECODE(A.CONFIG_TYPE_AGO, '1', '报表库', '2', '历史库', '0', '正式库') CONFIG_TYPE_AGO_CN,
       A.CONFIG_ID,
       A.CONFIG_TYPE,
       A.CONFIG_TYPE_AGO,
       A.CONFIG_FUNCTION,
       A.CONFIG_FUNCTION_NAME,
       A.IS_ENABLE,
       A.MODULE_ID,
       A.MODULE_ID MODULE_NAME
  FROM T_PA_DB_READ_CONFIG A
                         WHERE 1 = 1 ")
            .Like("CONFIG_FUNCTION_NAME", "   AND A.CONFIG_FUNCTION_NAME like @CONFIG_FUNCTION_NAME")
            .Sql("MODULE_ID", "   AND A.MODULE_ID = @MODULE_ID")
            .Sql("CONFIG_FUNCTION", "   AND A.CONFIG_FUNCTION = @CONFIG_FUNCTION")
            .Sql("IS_ENABLE", "   AND A.IS_ENABLE = @IS_ENABLE");
            // The default is written into the caller's own dictionary, so after the call the
            // caller sees IS_ENABLE set to "1" if it had none. It is set before Query runs, so the
            // value is there when the statement executes.
            if (!dicParam.ContainsKey("IS_ENABLE"))
            {
                dicParam["IS_ENABLE"] = "1";
            }

            DataTable myTable = p.Query(dicParam);
            return myTable;
        }

        /// <summary>
        /// 新增内存配置信息
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int InsertDBReadConfig(IDictionary<string, string> dicParam)
        {
            // The seven trailing names match the seven @-parameters. Here and in the update and
            // delete below, null is passed as the transaction argument.
            int myCnt = SqlQueryParser.Update(@"INSERT INTO T_PA_DB_READ_CONFIG
                (CONFIG_ID,
                 CONFIG_TYPE,
                 CONFIG_FUNCTION,
                 CONFIG_FUNCTION_NAME,
                 IS_ENABLE,
                 CONFIG_TYPE_AGO,
                 MODULE_ID)
              VALUES
                (@CONFIG_ID,
                 @CONFIG_TYPE,
                 @CONFIG_FUNCTION,
                 @CONFIG_FUNCTION_NAME,
                 @IS_ENABLE,
                 @CONFIG_TYPE_AGO,
                 @MODULE_ID)", dicParam, null, "CONFIG_ID", "CONFIG_TYPE", "CONFIG_FUNCTION", "CONFIG_FUNCTION_NAME", "IS_ENABLE", "MODULE_ID", "CONFIG_TYPE_AGO");



            return myCnt;
        }

        /// <summary>
        /// 更新内存配置信息
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int UpdateDBReadConfig(IDictionary<string, string> dicParam)
        {
            // Every listed column is overwritten, so a missing dictionary value cannot leave a
            // column unchanged. Only the row whose CONFIG_ID matches is touched, and the count is
            // returned as is.
            int myCnt = SqlQueryParser.Update(@"UPDATE T_PA_DB_READ_CONFIG
                 SET CONFIG_TYPE          = @CONFIG_TYPE,
                    CONFIG_TYPE_AGO =   @CONFIG_TYPE_AGO,
                     CONFIG_FUNCTION      = @CONFIG_FUNCTION,
                     CONFIG_FUNCTION_NAME = @CONFIG_FUNCTION_NAME,
                     IS_ENABLE            = @IS_ENABLE,
                     MODULE_ID            = @MODULE_ID
               WHERE CONFIG_ID = @CONFIG_ID", dicParam, null, "CONFIG_TYPE", "CONFIG_FUNCTION", "CONFIG_FUNCTION_NAME", "IS_ENABLE", "MODULE_ID", "CONFIG_ID", "CONFIG_TYPE_AGO");


            return myCnt;
        }

        /// <summary>
        /// 删除内存配置信息
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int DeleteDBReadConfig(IDictionary<string, string> dicParam)
        {
            // Deletes by CONFIG_ID alone, and the count tells whether a row existed.
            int myCnt = SqlQueryParser.Update(@"DELETE T_PA_DB_READ_CONFIG WHERE CONFIG_ID = @CONFIG_ID", dicParam, null, "CONFIG_ID");

            return myCnt;
        }


        /// <summary>
        /// 查询系统菜单信息表信息
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryMenuTable(IDictionary<string, string> dicParam)
        {
            SqlQueryParser p = new SqlQueryParser();
            // There are no keyed fragments, so dicParam adds no filter, and only ENABLED = '1'
            // restricts the rows.
            p.Sql(@"SELECT A.MENU_TYPE,
       A.MENU_NAME,
       A.FORM_ID,
       A.MENU_ID,
       A.MENU_CODE,
       A.PARENT_MENU_ID,
       A.MENU_ORDER
  FROM T_EAP_SYS_MENU A
 WHERE A.ENABLED = '1'");
            DataTable myTable = p.Query(dicParam);
            return myTable;
        }

        /// <summary>
        /// 判断配置项是否存在
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public bool QueryHasExistsMenu(IDictionary<string, string> dicParam)
        {
            SqlQueryParser p = new SqlQueryParser();
            // CONFIG_ID_EX excludes one record, so an edit does not count itself. For example,
            // while editing config 5 with function X, another row 7 holding X makes the result
            // true, while row 5 alone gives false.
            p
            .Sql(@" SELECT 1
  FROM T_PA_DB_READ_CONFIG A
                         WHERE 1 = 1 ")
            .Sql("CONFIG_ID_EX", "   AND A.CONFIG_ID <> @CONFIG_ID_EX")
            .Sql("CONFIG_FUNCTION", "   AND A.CONFIG_FUNCTION = @CONFIG_FUNCTION");
            DataTable myTable = p.Query(dicParam);

            // Any returned row counts as existing. Without a CONFIG_FUNCTION key, the method only
            // checks whether any other row exists at all.
            if (myTable.Rows.Count > 0)
                return true;

            return false;
        }

        /// <summary>
        /// 查询服务器时间
        /// </summary>
        /// <returns></returns>
        public string GetServiceTime()
        {
            SqlQueryParser p = new SqlQueryParser();
            // The statement has no parameters, so an empty dictionary is passed. The time comes
            // from Oracle's SYSDATE on the database server, not from the application's clock.
            DataTable myTable = p.Sql("SELECT SYSDATE FROM DUAL").Query(new Dictionary<string, string>());

            // SELECT from DUAL yields one row, and its first cell is returned as text.
            return myTable.Rows[0][0].ToString();
        }
    }
}
