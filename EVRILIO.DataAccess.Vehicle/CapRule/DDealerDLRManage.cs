/*
 * Reads and maintains rows of T_VE_CAP_SUPERVISOR_FOR_DLR, which link an employee to a dealer. The
 * query first pages over enabled employees and then left-joins each page to their dealer links. A
 * second statement counts with the same employee filters, so the totals describe employees, not
 * joined rows. The insert, update and delete methods each check required keys with
 * DCapRuleHelper.CheckValue, run one statement through SqlQueryParser.Update in the caller's
 * transaction, and throw ConcurrencyException when no row is affected. Update and delete match on
 * the UPDATE_CONTROL_ID that the query returns, so a row must be read before it is changed or
 * removed.
 */
namespace EVRILIO.DataAccess.Vehicle.CapRule
{
    using EVRILIO.Tools;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Text;

    public class DDealerDLRManage
    {
        /// <summary>
        /// Needs PAGE_NUM (page size) and PAGE_NO (page number, from 1) in dicParam; a missing key
        /// or non-numeric text throws before any SQL runs. The result holds the page table under
        /// DT_RESULT, plus TOTAL_COUNT, TOTAL_PAGE and the success flag and message.
        /// </summary>
        public IDictionary<string, object> QueryDealerDLRManage(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            if (dicParam == null)
            {
                throw new DataAccessException("参数dicParameter不能为空");
            }
            IDictionary<string, object> dictionary = new Dictionary<string, object>();
            DataTable table = null;
            int num = int.Parse(dicParam[StaticConstant.PAGE_NUM].ToString());
            int num2 = int.Parse(dicParam[StaticConstant.PAGE_NO].ToString());
            SqlQueryParser parser = new SqlQueryParser();
            // The dealer filters pick the dealer rows shown. dlrExists runs them on the same DD
            // rows inside EXISTS, so that they pick the employees before paging and counting too.
            Action dlrFilters = () =>
            {
                // Each dealer filter is added only when its key is present with non-empty text;
                // the parameter value comes from dicParam, which is later passed to Query.
                if (dicParam.ContainsKey("SFD_ID") && !string.IsNullOrEmpty(dicParam["SFD_ID"].ToString()))
                {
                    parser.Sql("SFD_ID", " AND DD.SFD_ID =@SFD_ID", DbDataType.DBString);
                }

                if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"].ToString()))
                {
                    // The list becomes condition text through StringHelper and is appended as
                    // literal SQL with no bound parameter.
                    parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"].ToString(), "DD.DLR_ID", 600));
                }
                if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
                {
                    // DLR_ID and DLR_CN match as substrings because the pattern gets percent signs
                    // on both sides, while SFD_ID and IS_ENABLE must match exactly.
                    parser.Like("DLR_ID", " AND DD.DLR_ID LIKE @DLR_ID", PercentSignStyle.Both);
                }
                if (dicParam.ContainsKey("DLR_CN") && !string.IsNullOrEmpty(dicParam["DLR_CN"].ToString()))
                {
                    parser.Like("DLR_CN", " AND DD.DLR_CN LIKE @DLR_CN", PercentSignStyle.Both);
                }
                if (dicParam.ContainsKey("IS_ENABLE") && !string.IsNullOrEmpty(dicParam["IS_ENABLE"].ToString()))
                {
                    parser.Sql("IS_ENABLE", " AND DD.IS_ENABLE=@IS_ENABLE", DbDataType.DBString);
                }
            };
            Action dlrExists = () =>
            {
                // These five keys must stay the same as those checked in dlrFilters. When none is
                // set, no EXISTS is added, so employees without any dealer link are paged and
                // counted too and appear with null dealer columns.
                if (Array.Exists(new[] { "SFD_ID", "DLR_ID_LIST", "DLR_ID", "DLR_CN", "IS_ENABLE" }, k => dicParam.ContainsKey(k) && !string.IsNullOrEmpty(dicParam[k].ToString())))
                {
                    // The subquery rebuilds the same DD shape as the outer join and correlates on
                    // E.EMP_ID, so it must be appended where alias E is in scope.
                    parser.Sql(" AND EXISTS (SELECT 1 FROM (SELECT D.SFD_ID, D.EMP_ID, D.DLR_ID, DL.DLR_SHORT_NAME AS DLR_CN, D.IS_ENABLE FROM T_VE_CAP_SUPERVISOR_FOR_DLR D INNER JOIN T_MDM_ORG_DLR DL ON DL.DLR_ID=D.DLR_ID AND DL.IS_ENABLE='1') DD WHERE DD.EMP_ID=E.EMP_ID");
                    dlrFilters();
                    parser.Sql(")");
                }
            };
            // The innermost select numbers enabled employees with ROWNUM as ROWNO and leaves out
            // names containing '离职'; the employee filters and the EXISTS that follow land in its
            // WHERE clause, so they apply before numbering.
            parser.Sql("SELECT EE.ROWNO, EE.EMP_ID,/*员工编码*/\r\n                  EE.EMP_NAME,/*员工名字*/\r\n                  DD.SFD_ID,/*督导专营店关系ID*/\r\n                  DD.EMP_ID AS EID,/*员工编码*/\r\n                  DD.DLR_ID,/*专营店ID*/\r\n                  DD.DLR_CN,/*专营店CN*/\r\n                  DD.IS_ENABLE,/*是否可用*/\r\n                  DD.UPDATE_CONTROL_ID/*并发控制字段*/\r\n                  FROM \r\n                  ( \r\n                  SELECT * FROM (\r\n                      SELECT * FROM (SELECT ROWNUM AS ROWNO, E.EMP_ID,\r\n                          E.EMP_NAME\r\n                          FROM T_MDM_ORG_EMPLOYEE E\r\n                          WHERE 1=1\r\n                          AND  INSTR(E.EMP_NAME,'离职')=0 AND E.IS_ENABLE='1' ");
            if (dicParam.ContainsKey("EMP_NAME") && !string.IsNullOrEmpty(dicParam["EMP_NAME"].ToString()))
            {
                parser.Like("EMP_NAME", " AND E.EMP_NAME LIKE @EMP_NAME", PercentSignStyle.Both);
            }
            if (dicParam.ContainsKey("EMP_ID") && !string.IsNullOrEmpty(dicParam["EMP_ID"].ToString()))
            {
                parser.Sql("EMP_ID", " AND E.EMP_ID=@EMP_ID", DbDataType.DBString);
            }
            dlrExists();
            parser.Sql(" ) TMP1");
            // Two-step ROWNUM paging: the outer cut keeps rows up to num * num2 and the ROWNO test
            // drops earlier pages. With page size 20 and page 3, ROWNO 41 to 60 remain.
            parser.Sql(" WHERE ROWNUM <= " + (num * num2) + ") TMP2 WHERE ROWNO>" + (num * (num2 - 1)));
            // Dealer links are joined after paging, so a page holds at most num employees but can
            // yield more rows when an employee has several dealers.
            parser.Sql(") EE\r\n                  LEFT JOIN\r\n                  (\r\n                  SELECT D.SFD_ID,\r\n                  D.EMP_ID,\r\n                  D.DLR_ID,\r\n                  DL.DLR_SHORT_NAME AS DLR_CN,\r\n                  D.REMARK,\r\n                  D.IS_ENABLE,\r\n                  D.UPDATE_CONTROL_ID\r\n                  FROM T_VE_CAP_SUPERVISOR_FOR_DLR D\r\n                  INNER JOIN T_MDM_ORG_DLR DL ON DL.DLR_ID=D.DLR_ID AND DL.IS_ENABLE='1'\r\n                  ) DD ON 1=1 AND DD.EMP_ID=EE.EMP_ID \r\n                  WHERE 1=1\r\n                        ");
            // Repeating the dealer filters here keeps only the matching links of each paged
            // employee; the EXISTS above decides only which employees get paged.
            dlrFilters();

            parser.Sql(" ORDER BY EE.EMP_ID,EE.EMP_NAME ASC");


            // The page statement runs first; Clear then empties the parser so the count statement
            // starts from fresh text.
            table = parser.Query(dicParam, tran);
            dictionary.Add(StaticConstant.DT_RESULT, table);
            table = null;
            parser.Clear();
            //查询总个数
            parser.Sql("SELECT COUNT(*) AS COUNTNUM FROM T_MDM_ORG_EMPLOYEE E\r\n                          WHERE 1=1\r\n                          AND  INSTR(E.EMP_NAME,'离职')=0 AND E.IS_ENABLE='1' ");
            if (dicParam.ContainsKey("EMP_ID") && !string.IsNullOrEmpty(dicParam["EMP_ID"].ToString()))
            {
                parser.Sql("EMP_ID", " AND E.EMP_ID=@EMP_ID", DbDataType.DBString);
            }
            if (dicParam.ContainsKey("EMP_NAME") && !string.IsNullOrEmpty(dicParam["EMP_NAME"].ToString()))
            {
                parser.Like("EMP_NAME", " AND E.EMP_NAME LIKE @EMP_NAME", PercentSignStyle.Both);
            }
            dlrExists();
            table = parser.Query(dicParam, tran);
            // COUNT(*) returns exactly one row, so Rows[0] exists even when nothing matches.
            int num3 = int.Parse(table.Rows[0]["COUNTNUM"].ToString());
            dictionary.Add(StaticConstant.TOTAL_COUNT, num3);
            // Ceiling division: 45 employees at page size 20 gives (45 + 19) / 20 = 3 pages, and 0
            // employees gives 0. A page size of 0 throws DivideByZeroException here, after both
            // statements have run.
            dictionary.Add(StaticConstant.TOTAL_PAGE, (num3 + num - 1) / num);
            dictionary.Add(MessageType.消息返回标记, "1");
            dictionary.Add(MessageType.用户提醒信息, "查询成功！");
            return dictionary;
        }

        public IDictionary<string, object> SaveDealerDLRManage(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dictionary = new Dictionary<string, object>();
            return dictionary;
        }

        public IDictionary<string, object> AddDealerDLRManage(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dictionary = new Dictionary<string, object>();
            StringBuilder sqlStr = new StringBuilder();
            int num = 0;
            if (!dicParam.ContainsKey("SFD_ID"))
            {
                dicParam.Add("SFD_ID", StringHelper.GetGUID());
            }
            if (string.IsNullOrEmpty((dicParam["SFD_ID"] as string)))
            {
                dicParam["SFD_ID"] = StringHelper.GetGUID();
            }
            string [] str, str2;
            // CheckValue gets the required keys with their display names; non-empty returned text
            // is thrown as a plain Exception. The same key array is passed on to Update.
            string s9 = DCapRuleHelper.CheckValue(dicParam, str = new string[] { "EMP_ID", "DLR_ID", "USER_ID" }, str2 = new string[] {"员工编码", "专营店ID", "创建人" });
            if (s9.Length > 0)
            {
                throw new Exception(s9);
            }
            // The key column takes a new sys_guid() value from the database, and USER_ID fills
            // both CREATOR and MODIFIER.
            sqlStr.Append(@"INSERT INTO T_VE_CAP_SUPERVISOR_FOR_DLR(
                  SFD_ID,/*督导专营店关系ID*/
                  EMP_ID,/*员工编码*/
                  DLR_ID,/*专营店ID*/
                  CREATOR,/*创建人*/
                  MODIFIER/*最后更新人员*/
                  )VALUES(
                  sys_guid(),
                  @EMP_ID,
                  @DLR_ID,
                  @USER_ID,
                  @USER_ID
                  )");
            num = SqlQueryParser.Update(sqlStr.ToString(), dicParam, tran, str);
            if (num <= 0)
            {
                throw new ConcurrencyException("新增督导专营店管理维护失败！");
            }
            dictionary[MessageType.消息返回标记] = "1";
            dictionary[MessageType.用户提醒信息] = "新增督导专营店管理维护成功！";
            return dictionary;
        }

        public IDictionary<string, object> UpdateDealerDLRManage(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dictionary = new Dictionary<string, object>();
            StringBuilder sqlStr = new StringBuilder();
            int num = 0;
            string[] str, str2;
            // All five keys are required because the statement rewrites EMP_ID and DLR_ID
            // together, not only the changed one.
            string s9 = DCapRuleHelper.CheckValue(dicParam, str = new string[] { "UPDATE_CONTROL_ID", "SFD_ID", "EMP_ID", "DLR_ID", "USER_ID" }, str2 = new string[] { "更新控制ID", "督导专营店关系ID", "员工编码", "专营店ID", "修改人员" });
            if (s9.Length > 0)
            {
                throw new Exception(s9);
            }
            // Optimistic locking: the row changes only while its UPDATE_CONTROL_ID still equals
            // the caller's value, and the column is reset to its default so another writer holding
            // the old value then matches nothing.
            sqlStr.Append(@"UPDATE T_VE_CAP_SUPERVISOR_FOR_DLR SET
                  EMP_ID=@EMP_ID,
                  DLR_ID=@DLR_ID,
                  MODIFIER=@USER_ID,
                  UPDATE_CONTROL_ID=DEFAULT,
                  LAST_UPDATED_DATE=DEFAULT
                  WHERE SFD_ID=@SFD_ID 
                  AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
            num = SqlQueryParser.Update(sqlStr.ToString(), dicParam, tran, str);
            // Zero rows means either an unknown SFD_ID or a control value that has already
            // changed; both end in ConcurrencyException.
            if (num <= 0)
            {
                throw new ConcurrencyException("修改督导专营店管理维护失败！");
            }
            dictionary[MessageType.消息返回标记] = "1";
            dictionary[MessageType.用户提醒信息] = "修改督导专营店管理维护成功！";
            return dictionary;
        }

        public IDictionary<string, object> DeleteDealerDLRManage(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dictionary = new Dictionary<string, object>();
            StringBuilder sqlStr = new StringBuilder();
            int num = 0;
            string[] str, str2;
            // Delete needs only the key and the control value; a stale control value deletes
            // nothing and so throws at the check below.
            string s9 = DCapRuleHelper.CheckValue(dicParam, str = new string[] { "UPDATE_CONTROL_ID", "SFD_ID" }
            , str2 = new string[] { "更新控制ID", "督导专营店关系ID" });
            if (s9.Length > 0)
            {
                throw new Exception(s9);
            }
            sqlStr.Append("DELETE T_VE_CAP_SUPERVISOR_FOR_DLR WHERE SFD_ID=@SFD_ID AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
            num = SqlQueryParser.Update(sqlStr.ToString(), dicParam, tran, str);
            if (num <= 0)
            {
                throw new ConcurrencyException("删除督导专营店管理维护失败！");
            }
            dictionary[MessageType.消息返回标记] = "1";
            dictionary[MessageType.用户提醒信息] = "删除督导专营店管理维护成功！";
            return dictionary;
        }       
    }
}
