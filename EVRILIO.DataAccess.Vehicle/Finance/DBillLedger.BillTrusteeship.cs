/*
 * Reads and maintains bill ledger records and their trusteeship rows in T_FI_TRUSTEESHIP, using
 * caller-supplied string dictionaries as both filters and bind values. QueryBillTrusteeship picks
 * one of three queries from flag keys: an existence check by bill ID, a bill ID lookup by number,
 * or a filtered ledger listing. AddBillTrusteeship finds the bill, first in T_FI_BILL_INFO and
 * then in T_FI_BILL_INFO_HIS, and then updates its active trusteeship row or inserts a new one.
 * DelBillTrusteeship disables a trusteeship row. Updates compare UPDATE_CONTROL_ID and set a fresh
 * SYS_GUID, so a writer holding an old token changes no rows and gets a ConcurrencyException.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;
namespace EVRILIO.DataAccess.Vehicle.Finance
{
    public partial class DBillLedger
    {
        #region 票据台账
        /// <summary>
        /// 查询票据台账信息
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryBillTrusteeship(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Only one branch runs, and each branch returns its own result. dics collects just the
            // bind values that the chosen SQL names, and every branch reads
            // dicData[StaticConstant.UNIQUE_FLAG] for the query call.
            DataTable dt = null;
            StringBuilder sbSql = new StringBuilder();
            IDictionary<string, string> dics = new Dictionary<string, string>();
            // The flag must be exactly "1". This branch reports whether a trusteeship row already
            // exists for BILL_ID, and it ignores IS_ENABLE, so disabled rows are returned too.
            if (dicData.ContainsKey("QUERY_T_FI_TRUSTEESHIP") && dicData["QUERY_T_FI_TRUSTEESHIP"] == "1")//查询是否已经存在托管记录
            {
                sbSql.Append(@"SELECT A.TRUSTEESHIP_ID ID,/*票据托管登记单ID*/
                                A.BILL_ID AS BILL_INFO_ID,/*票据ID*/
                                A.UPDATE_CONTROL_ID /*并发控制字段*/
                                FROM T_FI_TRUSTEESHIP A 
                                WHERE A.BILL_ID=@BILL_ID
                               /* AND A.TRUSTEESHIP_ID=@TRUSTEESHIP_ID*/");
                dics.Add("BILL_ID", dicData["BILL_ID"]);

                dt = DBVairable.QueryDataByVairable(sbSql.ToString(), dics, dicData[StaticConstant.UNIQUE_FLAG].ToString(), null);

                return dt;
            }
            else if (dicData.ContainsKey("QUERY_T_FI_BILL_INFO") && dicData["QUERY_T_FI_BILL_INFO"] == "1")//查询票据信息表
            {
                // This branch is checked only when the trusteeship flag is not "1". It matches
                // BILL_NO exactly and returns only the bill IDs.
                sbSql.Append(@"SELECT A.BILL_INFO_ID FROM T_FI_BILL_INFO A 	/*票据台账信息单*/
	                            WHERE 1=1 /*AND A.BILL_INFO_ID=@BILL_INFO_ID  */
                                AND A.BILL_NO=@BILL_NO ");
                dics.Add("BILL_NO", dicData["BILL_NO"]);
                dt = DBVairable.QueryDataByVairable(sbSql.ToString(), dics, dicData[StaticConstant.UNIQUE_FLAG].ToString(), null);

                return dt;
            }
            else
            {
                string tableName = "T_FI_BILL_INFO";
                // IS_HISTORY "2" reads the history table. Any other value, or no key, reads the
                // current table, and the same filters apply to both.
                if (dicData.ContainsKey("IS_HISTORY") && dicData["IS_HISTORY"] == "2") tableName = "T_FI_BILL_INFO_HIS"; 

                // The table name is put into the text by AppendFormat, and it can only be one of
                // the two literals above. The LEFT JOIN keeps bills that have no enabled
                // trusteeship, and for those the A columns are null. AMOUNT comes back as text
                // with group separators and two decimals, so 1234567.5 gives 1,234,567.50.
                // BILL_TYPE_CN is taken from enabled lookup entries whose code equals IS_ELECTRO.
                sbSql.AppendFormat(@"SELECT ROWNUM              AS ROWNO, /*行号*/
                                   '0' AS IS_SELECTED,
                                   A.TRUSTEESHIP_ID    AS TRUSTEESHIP_ID /*托管单号*/,
                                   A.BILL_ID           AS BILL_ID /*票据ID*/,
                                   A.TRUSTEESHIP_DATE  AS TRUSTEESHIP_DATE /*托管日期*/,
                                   A.COMMISSION_DATE   AS COMMISSION_DATE/*托收日期*/,
                                   A.UPDATE_CONTROL_ID AS UPDATE_CONTROL_ID /*并发控制字段*/,
                                   B.BILL_STATE        AS BILL_STATE/*票据状态*/,
                                   B.PV_COMP_CODE      AS PV_COMP_CODE /*所属公司代码*/,
                                   B.BILL_NO           AS BILL_NO /*票据号码*/,
                                   B.IS_ELECTRO        AS IS_ELECTRO /*区分电子票（1）据和纸票（0）*/,
                                   B.SIGN_DATE         AS SIGN_DATE /*签收日期*/,
                                   B.BILL_OPEN_DATE    AS BILL_OPEN_DATE /*出票日*/,
                                   B.BILL_DUE_DATE     AS BILL_DUE_DATE /*到期日*/,
                                to_char(   B.AMOUNT ,    '999,999,999,999,999,999,999,990.00')        AS AMOUNT /*金额*/,
                                   B.BILL_OPEN_BANK    AS BILL_OPEN_BANK/*出票人银行名称*/,
                                 (SELECT V.LOOKUP_VALUE_NAME
                                    FROM T_CYVATRA_LOOKUP_VALUE V
                                   WHERE V.LOOKUP_TYPE_CODE = 'VE0143'
                                     AND V.IS_ENABLE = '1'
                                     AND V.LOOKUP_VALUE_CODE = B.IS_ELECTRO) BILL_TYPE_CN
                                ,BILL_HOLD_BANK,BILL_HOLD_ACCOUNT
                              FROM {0} B
                              LEFT JOIN T_FI_TRUSTEESHIP A
                                ON A.BILL_ID = B.BILL_INFO_ID
                               AND A.IS_ENABLE = '1'
                             WHERE B.IS_ENABLE='1'
                            ", tableName);

                //票据号码
                if (dicData.ContainsKey("BILL_NO") && !string.IsNullOrEmpty(dicData["BILL_NO"]))
                {
                    dics.Add("BILL_NO", dicData["BILL_NO"]);
                    // The value is wrapped in wildcards, so this is a substring match that can
                    // appear anywhere in the bill number. The other LIKE filters below work the
                    // same way.
                    sbSql.Append(" AND b.BILL_NO like '%'|| @BILL_NO || '%'");
                }
                //是否为电子票
                if (dicData.ContainsKey("IS_ELECTRO") && !string.IsNullOrEmpty(dicData["IS_ELECTRO"]))
                {
                    dics.Add("IS_ELECTRO", dicData["IS_ELECTRO"]);
                    sbSql.Append(" AND b.IS_ELECTRO = @IS_ELECTRO");
                }

                // Both amount bounds are inclusive, and each one is applied only when it is
                // present and non-empty, so either end can be left open.
                if (dicData.ContainsKey("AMOUNT_MIN") && !string.IsNullOrEmpty(dicData["AMOUNT_MIN"]))
                {
                    dics.Add("AMOUNT_MIN", dicData["AMOUNT_MIN"]);
                    sbSql.Append(" AND b.AMOUNT >= @AMOUNT_MIN");
                }
                if (dicData.ContainsKey("AMOUNT_MAX") && !string.IsNullOrEmpty(dicData["AMOUNT_MAX"]))
                {
                    dics.Add("AMOUNT_MAX", dicData["AMOUNT_MAX"]);
                    sbSql.Append(" AND b.AMOUNT <= @AMOUNT_MAX ");
                }
                if (dicData.ContainsKey("SIGN_DATE_BEGIN") && !string.IsNullOrEmpty(dicData["SIGN_DATE_BEGIN"]))
                {
                    dics.Add("SIGN_DATE_BEGIN", dicData["SIGN_DATE_BEGIN"]);
                    // The begin date is inclusive from midnight. The value must be in YYYY-MM-DD
                    // form, or the Oracle conversion fails.
                    sbSql.Append(" AND b.SIGN_DATE >= to_date(@SIGN_DATE_BEGIN,'YYYY-MM-DD')");

                }
                if (dicData.ContainsKey("SIGN_DATE_END") && !string.IsNullOrEmpty(dicData["SIGN_DATE_END"]))
                {
                    dics.Add("SIGN_DATE_END", dicData["SIGN_DATE_END"]);
                    // Adding 1 to the end date with a strict less-than makes the whole end day
                    // count, including rows with a time after midnight on that day.
                    sbSql.Append(" AND b.SIGN_DATE < to_date(@SIGN_DATE_END,'YYYY-MM-DD')+1");

                }
                if (dicData.ContainsKey("BILL_DUE_DATE_BEGIN") && !string.IsNullOrEmpty(dicData["BILL_DUE_DATE_BEGIN"]))
                {
                    dics.Add("BILL_DUE_DATE_BEGIN", dicData["BILL_DUE_DATE_BEGIN"]);
                    sbSql.Append(" AND b.BILL_DUE_DATE >= to_date(@BILL_DUE_DATE_BEGIN,'YYYY-MM-DD')");
                }
                if (dicData.ContainsKey("BILL_DUE_DATE_END") && !string.IsNullOrEmpty(dicData["BILL_DUE_DATE_END"]))
                {
                    // This key uses the indexer, not Add, so it overwrites an existing entry where
                    // Add would throw on a duplicate key.
                    dics["BILL_DUE_DATE_END"] = dicData["BILL_DUE_DATE_END"];
                    sbSql.Append(" AND b.BILL_DUE_DATE < to_date(@BILL_DUE_DATE_END,'YYYY-MM-DD')+1");
                }
                if (dicData.ContainsKey("BILL_OPEN_BANK") && !string.IsNullOrEmpty(dicData["BILL_OPEN_BANK"]))
                {
                    sbSql.Append(" AND b.BILL_OPEN_BANK like '%'|| @BILL_OPEN_BANK ||'%'");
                    dics.Add("BILL_OPEN_BANK", dicData["BILL_OPEN_BANK"]);
                }
                //查询专营店
                if (dicData.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicData["DLR_ID"]))
                {
                    // The helper's text is appended as it is and no bind value goes into dics, so
                    // the helper must return a complete condition. The 600 is passed to it
                    // unchanged.
                    sbSql.Append(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID"], "B.DLR_ID", 600));
                }

                if (dicData.ContainsKey("BILL_HOLD_ACCOUNT") && !string.IsNullOrEmpty(dicData["BILL_HOLD_ACCOUNT"]))
                {
                    dics.Add("BILL_HOLD_ACCOUNT", dicData["BILL_HOLD_ACCOUNT"]);
                    sbSql.Append(" AND b.BILL_HOLD_ACCOUNT like '%'|| @BILL_HOLD_ACCOUNT || '%'");
                }

                if (dicData.ContainsKey("BILL_HOLD_BANK") && !string.IsNullOrEmpty(dicData["BILL_HOLD_BANK"]))
                {
                    dics.Add("BILL_HOLD_BANK", dicData["BILL_HOLD_BANK"]);
                    sbSql.Append(" AND b.BILL_HOLD_BANK like '%'|| @BILL_HOLD_BANK || '%'");
                }

                // A bound value would sort by a constant, so the sort column is put into the SQL
                // text, and only a plain name of letters, digits and underscores is taken.
                if (dicData.ContainsKey("排序字段") && !string.IsNullOrEmpty(dicData["排序字段"])
                    && Regex.IsMatch(dicData["排序字段"], @"^[A-Za-z0-9_]+$"))
                {
                    sbSql.Append(" order by " + dicData["排序字段"]);
                }

                // If no filter key is present, the listing returns every enabled bill in the
                // chosen table, joined with any trusteeship.
                dt = DBVairable.QueryDataByVairable(sbSql.ToString(), dics, dicData[StaticConstant.UNIQUE_FLAG].ToString(), null);
                return dt;
            }
        }

        /// <summary>
        /// 删除纸票托管信息（修改IS_ENABLE='0')
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string DelBillTrusteeship(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // This is a soft delete: the row stays in the table with IS_ENABLE '0', so the joins
            // that need A.IS_ENABLE '1' stop seeing it.
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append(@"UPDATE T_FI_TRUSTEESHIP A
                               SET A.MODIFIER          = @MODIFIER /*最后更新人员*/,
                                   A.LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/,
                                   A.IS_ENABLE         = '0' /*是否可用*/,
                                   A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                             WHERE 1 = 1
                               AND A.TRUSTEESHIP_ID = @TRUSTEESHIP_ID
                               AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                            ");
            // These names say which dicParam entries become bind values. All three must be present
            // in dicParam, including MODIFIER for the audit column.
            string[] strPas = { "TRUSTEESHIP_ID", "UPDATE_CONTROL_ID", "MODIFIER" };
            int result = SqlQueryParser.Update(sbSql.ToString(), dicParam, tran, strPas);

            // Zero rows means the ID matched nothing, or another writer has already replaced the
            // control token. Both cases surface as a concurrency failure, and success returns an
            // empty string.
            if (result == 0)
            {
                throw new ConcurrencyException();
            }
            return string.Empty;
        }


        private bool IsNonDlr(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // The result is true when the named query returns at least one row. A null table or an
            // empty table both give false.
            bool isNonDlr = false;


            // Either #DLR_ID# or #DLR_CODE# must be non-empty before the query runs. When both are
            // missing or empty, the method throws instead of returning false.
            if (!dicData.ContainsKey("#DLR_ID#") || string.IsNullOrEmpty(dicData["#DLR_ID#"]))
            {
                if (!dicData.ContainsKey("#DLR_CODE#") || string.IsNullOrEmpty(dicData["#DLR_CODE#"]))
                {
                    throw new DataAccessException("请输入专营店ID或CODE");
                }
            }
            DataTable dtDlr = QueryFunction(tran, "查询非专营店", dicData);
            if (dtDlr != null)
            {
                if (dtDlr.Rows.Count >= 1)
                {
                    isNonDlr = true;
                }
            }
            return isNonDlr;
        }

        /// <summary>
        /// 添加纸票托管）
        /// </summary>
        /// <param name="dicData">页面传入的数据包</param>
        /// <returns>失败或成功，成功的话返回Flag=1，有错误的话返回错误信息</returns>
        public IDictionary<string, object> AddBillTrusteeship(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // The method needs one of BILL_INFO_ID, BILL_NO or TRUSTEESHIP_ID to find the bill. It
            // writes derived keys such as MODIFIER, BILL_ID and TRUSTEESHIP_ID back into dicData,
            // so the caller's dictionary is changed.
            IDictionary<string, object> dictRes = new Dictionary<string, object>();
            SqlQueryParser cqp = new SqlQueryParser();
            DataTable dtBillInfo = null;
            int result = 0;


            DateTime dtTemp;

            if (!dicData.ContainsKey("COMMISSION_DATE"))
            {
                // A missing date key is set to an empty string so that the later parameter lists
                // always find it. In Oracle an empty string is NULL, so the DECODE stores NULL.
                dicData["COMMISSION_DATE"] = "";
            }
            else if (!string.IsNullOrEmpty(dicData["COMMISSION_DATE"]))
            {
                if (!DateTime.TryParse(dicData["COMMISSION_DATE"], out dtTemp))
                {
                    throw new Exception("@托收日期时间格式不对，请重新输入！");
                }
                // Any format that DateTime.TryParse accepts is rewritten as yyyy-MM-dd to match
                // the TO_DATE mask in the SQL. Text it cannot parse throws, and the message starts
                // with @.
                dicData["COMMISSION_DATE"] = dtTemp.ToString("yyyy-MM-dd");
            }

            if (!dicData.ContainsKey("TRUSTEESHIP_DATE"))
            {
                dicData["TRUSTEESHIP_DATE"] = "";
            }
            else if (!string.IsNullOrEmpty(dicData["TRUSTEESHIP_DATE"]))
            {
                if (!DateTime.TryParse(dicData["TRUSTEESHIP_DATE"], out dtTemp))
                {
                    throw new Exception("@托管日期时间格式不对，请重新输入！");
                }
                dicData["TRUSTEESHIP_DATE"] = dtTemp.ToString("yyyy-MM-dd");
            }

            if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"]))
            {
                throw new DataAccessException("操作人为空");
            }
            // The one USER_ID is used for both audit columns. The update sets only MODIFIER, while
            // the insert sets both.
            dicData["MODIFIER"] = dicData["USER_ID"];
            dicData["CREATOR"] = dicData["USER_ID"];

            //查询票据信息
            cqp.Clear();
            // Only enabled bills are searched, and the join keeps a bill even when it has no
            // enabled trusteeship row. Ordering by CREATED_DATE DESC means that Rows[0] is the
            // newest match.
            cqp.Sql(@" SELECT A.TRUSTEESHIP_ID    AS TRUSTEESHIP_ID /*托管单号*/,
                                 A.UPDATE_CONTROL_ID AS UPDATE_CONTROL_ID /*并发控制字段*/,
                                 B.BILL_INFO_ID      AS BILL_ID /*票据ID*/
                            FROM T_FI_BILL_INFO B
                            LEFT JOIN T_FI_TRUSTEESHIP A
                              ON A.BILL_ID = B.BILL_INFO_ID
                             AND A.IS_ENABLE = '1'
                           WHERE B.IS_ENABLE = '1'");

            cqp.Condition("BILL_INFO_ID", " AND B.BILL_INFO_ID = @BILL_INFO_ID");
            cqp.Condition("BILL_NO", "AND B.BILL_NO = @BILL_NO");
            cqp.Condition("TRUSTEESHIP_ID", " AND A.TRUSTEESHIP_ID = @TRUSTEESHIP_ID");
            cqp.Sql(" ORDER BY B.CREATED_DATE DESC");
            dtBillInfo = cqp.Query(dicData, null);

            if (dtBillInfo == null || dtBillInfo.Rows.Count <= 0)
            {
                // The same lookup is repeated against the history table only when the current
                // table returns nothing, so a bill in both tables resolves to the current one.
                cqp.Clear();
                cqp.Sql(@" SELECT A.TRUSTEESHIP_ID    AS TRUSTEESHIP_ID /*托管单号*/,
                                     A.UPDATE_CONTROL_ID AS UPDATE_CONTROL_ID /*并发控制字段*/,
                                     B.BILL_INFO_ID      AS BILL_ID /*票据ID*/
                                FROM T_FI_BILL_INFO_HIS B
                                LEFT JOIN T_FI_TRUSTEESHIP A
                                  ON A.BILL_ID = B.BILL_INFO_ID
                                 AND A.IS_ENABLE = '1'
                               WHERE B.IS_ENABLE = '1'");

                cqp.Condition("BILL_INFO_ID", " AND B.BILL_INFO_ID = @BILL_INFO_ID");
                cqp.Condition("BILL_NO", "AND B.BILL_NO = @BILL_NO");
                cqp.Condition("TRUSTEESHIP_ID", " AND A.TRUSTEESHIP_ID = @TRUSTEESHIP_ID");
                cqp.Sql(" ORDER BY B.CREATED_DATE DESC");
                dtBillInfo = cqp.Query(dicData, null);
            }

            // When no bill is found in either table, the error names the bill number if one was
            // given and uses a generic message otherwise.
            if (dtBillInfo == null || dtBillInfo.Rows.Count <= 0)
            {
                if (dicData.ContainsKey("BILL_NO") && !string.IsNullOrEmpty(dicData["BILL_NO"]))
                    throw new Exception("@未找到票据号“" + dicData["BILL_NO"] + "”相关信息请确认该票据号是否有效！");
                else
                    throw new DataAccessException("查询票据信息失败");
            }
            // An UPDATE_CONTROL_ID supplied by the caller wins. The token just read is used only
            // when the caller sent none, and for a bill without trusteeship that token reads as
            // empty.
            if (dtBillInfo.Rows.Count > 0 && (!dicData.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicData["UPDATE_CONTROL_ID"])))
            {
                dicData["UPDATE_CONTROL_ID"] = dtBillInfo.Rows[0]["UPDATE_CONTROL_ID"].ToString();
            }

            // Both keys get the found bill's ID, because the insert binds BILL_ID while the lookup
            // conditions use BILL_INFO_ID.
            dicData["BILL_ID"] = dtBillInfo.Rows[0]["BILL_ID"].ToString();
            dicData["BILL_INFO_ID"] = dtBillInfo.Rows[0]["BILL_ID"].ToString();
            //返回的托管系列的值为空时
            if (dtBillInfo.Rows[0]["TRUSTEESHIP_ID"].ToString() == "" || dtBillInfo.Rows[0]["BILL_ID"].ToString() == "" || dtBillInfo.Rows[0]["UPDATE_CONTROL_ID"].ToString() == "")
            {
                // DBNull converts to an empty string, so a bill without an enabled trusteeship row
                // ends up here. Clearing its rows sends it to the insert branch below.
                dtBillInfo.Rows.Clear();
            }

            if (dicData.ContainsKey("TRUSTEESHIP_ID"))
            {
                // The caller's TRUSTEESHIP_ID is removed so that the key is filled afresh, either
                // from the found row or from a new GUID.
                dicData.Remove("TRUSTEESHIP_ID");
            }


            //查询托管记录有无数据，有数据则修改，没数据则新增
            if (dtBillInfo.Rows.Count >= 1)
            {
                // The update branch needs a control token, because the UPDATE matches the row by
                // ID and token together.
                if (!dicData.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicData["UPDATE_CONTROL_ID"]))
                {
                    throw new DataAccessException("并发控制字段为空");
                }
                dicData["TRUSTEESHIP_ID"] = dtBillInfo.Rows[0]["TRUSTEESHIP_ID"].ToString().Trim();
                //修改该纸票的托管信息
                StringBuilder sbUpd = new StringBuilder();
                sbUpd.Append(@"UPDATE T_FI_TRUSTEESHIP A
                                   SET A.COMMISSION_DATE   = DECODE(@COMMISSION_DATE,
                                                                    NULL,
                                                                    NULL,
                                                                    TO_DATE(@COMMISSION_DATE,
                                                                            'YYYY-MM-DD')) /*托收日期*/,
                                       A.TRUSTEESHIP_DATE  = DECODE(@TRUSTEESHIP_DATE,
                                                                    NULL,
                                                                    NULL,
                                                                    TO_DATE(@TRUSTEESHIP_DATE,
                                                                            'YYYY-MM-DD')) /*托管日期*/,
                                       A.MODIFIER          = @MODIFIER /*最后更新人员*/,
                                       A.LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/,
                                       A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                                 WHERE 1 = 1
                                   AND A.TRUSTEESHIP_ID = @TRUSTEESHIP_ID
                                   AND A.UPDATE_CONTROL_ID =
                                       @UPDATE_CONTROL_ID ");
                string[] sUpdArr = new string[] { "TRUSTEESHIP_ID", "UPDATE_CONTROL_ID", "COMMISSION_DATE", "TRUSTEESHIP_DATE", "MODIFIER" };
                // An affected count other than 1 means the token no longer matches. The exception
                // stops the method before the bill state is changed.
                result = SqlQueryParser.Update(sbUpd.ToString(), dicData, tran, sUpdArr);
                if (result != 1)
                {
                    throw new ConcurrencyException("修改纸票托管失败");
                }
            }
            else
            {
                // A new GUID becomes the trusteeship ID, and the insert leaves the other columns
                // to their table defaults.
                dicData["TRUSTEESHIP_ID"] = StringHelper.GetGUID();
                StringBuilder sbAdd = new StringBuilder();
                sbAdd.Append(@"INSERT INTO T_FI_TRUSTEESHIP(TRUSTEESHIP_ID,
                                BILL_ID,
                                COMMISSION_DATE,
                                TRUSTEESHIP_DATE,
                                CREATOR,
                                MODIFIER
                                )
                                VALUES(@TRUSTEESHIP_ID/*托管单号*/,
                                @BILL_ID/*票据ID*/,
                                DECODE(@COMMISSION_DATE,NULL,NULL,TO_DATE(@COMMISSION_DATE,'YYYY-MM-DD'))/*托收日期*/,
                                DECODE(@TRUSTEESHIP_DATE,NULL,NULL,TO_DATE(@TRUSTEESHIP_DATE,'YYYY-MM-DD'))/*托管日期*/,
                                @CREATOR/*创建人*/,
                                @MODIFIER/*最后更新人员*/
                                )");
                string[] sAddArr = new string[] { "TRUSTEESHIP_ID", "BILL_ID", "COMMISSION_DATE", "TRUSTEESHIP_DATE", "CREATOR", "MODIFIER" };
                result = SqlQueryParser.Update(sbAdd.ToString(), dicData, tran, sAddArr);
                if (result != 1)
                {
                    throw new ConcurrencyException("新增纸票托管失败");
                }
                // After an insert the method returns null here. Only the update path goes on to
                // set the bill state, write the bill log and build the result dictionary.
                return null;
            }

            //同步票据状态 为托管
            dicData["BILL_STATE"] = GetBillState("托管", "托管");
            // The state is passed to AddBillLog inside dicData, and that call must return "1" as
            // its flag. Any other value throws, which keeps the trusteeship update from being
            // reported as a success.
            IDictionary<string, object> dictBillLog = AddBillLog(tran, dicData);
            if (dictBillLog[MessageType.消息返回标记].ToString().Trim() != "1")
            {
                throw new DataAccessException("同步票据状态失败");
            }

            dictRes[MessageType.消息返回标记] = "1";
            dictRes[MessageType.用户提醒信息] = "纸票托管维护成功！";

            // The ID comes back so that the caller can find the updated trusteeship row.
            dictRes["TRUSTEESHIP_ID"] = dicData["TRUSTEESHIP_ID"];

            return dictRes;
        }
        #endregion
    }
}
