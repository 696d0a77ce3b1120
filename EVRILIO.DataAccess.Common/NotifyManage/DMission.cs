/*
 * Maintains reminder task types in T_CYVATRA_SYS_REMIND through SqlQueryParser. GetRemindType
 * lists them with the names of their linked positions. WriteMission inserts or updates one, and
 * DeleteMission removes one. GetMenuID resolves a form name to enabled menus. Writes run in the
 * caller's transaction, and all inputs are string dictionaries.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Common.NotifyManage
{
    /// <summary>
    /// 待办任务类型（T_CYVATRA_SYS_REMIND）的查询、保存、删除，及按窗体名称取菜单ID
    /// </summary>
    public class DMission
    {
        /// <summary>任务类型；REMIND_NAME、FORM_NAME 模糊匹配，name 为可查看岗位名称，status 为 是/否</summary>
        public DataTable GetRemindType(IDictionary<string, string> dic)
        {
            SqlQueryParser p = new SqlQueryParser();
            // STR2VARLIST expands LINK_ID into position codes, and WM_CONCAT joins the matching
            // position names into one NAME value. The LIKE patterns add the % wildcards in SQL, so
            // callers pass plain text; any % or _ they include still acts as a wildcard.
            p.Sql(@"SELECT R.REMIND_ID, R.REMIND_CONTENT, R.REMIND_EXPLAIN, R.RECORD_DLL, R.RECORD_CLASS, R.RECORD_METHOD,
       R.FORM_NAME, R.MENU_ID, R.PARAM, R.LINK_ID, R.ICON_NAME, R.REMIND_TYPE,
       (SELECT WMSYS.WM_CONCAT(P.POSITION_NAME) FROM T_CYVATRA_SYS_POSITION P
         WHERE P.POSITION_CODE IN (SELECT COLUMN_VALUE FROM TABLE(STR2VARLIST(R.LINK_ID)))) AS NAME,
       DECODE(R.IS_ENABLE, '1', '是', '否') AS STATUS
  FROM T_CYVATRA_SYS_REMIND R
 WHERE 1 = 1")
             .Sql("REMIND_NAME", "   AND R.REMIND_CONTENT LIKE '%' || @REMIND_NAME || '%'")
             .Sql("FORM_NAME", "   AND R.FORM_NAME LIKE '%' || @FORM_NAME || '%'")
             .Sql(" ORDER BY R.REMIND_CONTENT");
            return p.Query(dic);
        }

        /// <summary>无 REMIND_ID 时新增，否则修改该任务类型</summary>
        public int WriteMission(IDictionary<string, string> dic, DbTransaction tran)
        {
            // One key list serves both statements. The insert uses USER_ID for both CREATOR and
            // MODIFIER.
            string[] keys = { "CONTENT", "EXPLAIN", "IS_ENABLE", "FORM_NAME", "MENU_ID", "DLL_NAME", "CLASS_NAME", "METHOD_NAME",
                "USER_ID", "REMIND_TYPE", "PARAM", "LINK_ID", "ICON_NAME", "REMIND_ID" };
            // A missing or empty REMIND_ID selects insert. The new GUID is written back into the
            // caller's dic, so after the call dic["REMIND_ID"] names the new row.
            if (!dic.ContainsKey("REMIND_ID") || dic["REMIND_ID"] == "")
            {
                dic["REMIND_ID"] = StringHelper.GetGUID();
                return SqlQueryParser.Update(@"INSERT INTO T_CYVATRA_SYS_REMIND
       (REMIND_ID, REMIND_CONTENT, REMIND_EXPLAIN, IS_ENABLE, FORM_NAME, MENU_ID, RECORD_DLL, RECORD_CLASS, RECORD_METHOD,
        CREATOR, MODIFIER, REMIND_TYPE, PARAM, LINK_ID, ICON_NAME)
VALUES (@REMIND_ID, @CONTENT, @EXPLAIN, @IS_ENABLE, @FORM_NAME, @MENU_ID, @DLL_NAME, @CLASS_NAME, @METHOD_NAME,
        @USER_ID, @USER_ID, @REMIND_TYPE, @PARAM, @LINK_ID, @ICON_NAME)", dic, tran, keys);
            }
            // The update leaves CREATOR unchanged and sets MODIFIER and LAST_UPDATED_DATE; the
            // insert sets neither date column.
            return SqlQueryParser.Update(@"UPDATE T_CYVATRA_SYS_REMIND
   SET REMIND_CONTENT = @CONTENT, REMIND_EXPLAIN = @EXPLAIN, IS_ENABLE = @IS_ENABLE, FORM_NAME = @FORM_NAME, MENU_ID = @MENU_ID,
       RECORD_DLL = @DLL_NAME, RECORD_CLASS = @CLASS_NAME, RECORD_METHOD = @METHOD_NAME, MODIFIER = @USER_ID,
       REMIND_TYPE = @REMIND_TYPE, PARAM = @PARAM, LINK_ID = @LINK_ID, ICON_NAME = @ICON_NAME, LAST_UPDATED_DATE = SYSDATE
 WHERE REMIND_ID = @REMIND_ID", dic, tran, keys);
        }

        /// <summary>删除 MSG_ID 所指的任务类型</summary>
        public int DeleteMission(IDictionary<string, string> dic, DbTransaction tran)
        {
            // The id is read from MSG_ID, not from the REMIND_ID key that WriteMission uses.
            return SqlQueryParser.Update("DELETE FROM T_CYVATRA_SYS_REMIND WHERE REMIND_ID = @MSG_ID", dic, tran, "MSG_ID");
        }

        /// <summary>窗体名称（FORM_NAME）对应的启用菜单</summary>
        public DataTable GetMenuID(IDictionary<string, string> dic)
        {
            SqlQueryParser p = new SqlQueryParser();
            // The inner JOIN drops menus that have no form. A form tied to several enabled menus
            // yields several rows.
            p.Sql(@"SELECT M.MENU_ID, M.MENU_NAME
  FROM T_EAP_SYS_MENU M
  JOIN T_EAP_SYS_FORM F ON F.FORM_ID = M.FORM_ID
 WHERE M.IS_ENABLE = '1'")
             .Sql("FORM_NAME", "   AND F.FORM_NAME = @FORM_NAME");
            return p.Query(dic);
        }
    }
}
