/*
 * Reads and writes rows of T_VE_CAP_BASE_BIG_REFERENCE through SqlQueryParser. Each public method
 * takes a transaction and a string-keyed parameter dictionary, and returns a result dictionary.
 * The query builds its filter from whichever keys the dictionary holds and returns a DataTable
 * under "DT_RESULT". The save method first calls that query with exact name matching to choose
 * between insert and update, then runs one statement. Add, update and delete each run a single
 * statement. Updates and deletes match on both the row ID and UPDATE_CONTROL_ID, and any write
 * that touches no row ends in a ConcurrencyException.
 */
using System;
using System.Linq;
using EVRILIO.DataAccess.Common;
using VELTALIX.TEC.Data.Data2;
using System.Data.Common; //DbTransaction需要
using System.Collections.Generic;
using System.Text;
using EVRILIO.Tools;

using System.Data;

namespace EVRILIO.DataAccess.Vehicle.CapRule
{
    /// <summary>
    /// Holds no fields, so instances share no state; every method builds its own SQL text and
    /// parameter dictionaries on each call.
    /// </summary>
    public class DSetBigAreaReference
    {
        #region 查询信息
        /// <summary>
        /// 查询信息
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">参数</param>
        /// <returns>大区参考系</returns>
        public IDictionary<string, object> QuerySetBigAreaReference(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // Builds the SELECT from optional filters. Each key present in dicParam appends one
            // AND clause and copies its value, as a string, into dicInput under the same name as
            // the SQL parameter. With no filter keys, WHERE 1=1 stands alone and every row comes
            // back, sorted by ORDER_NO.
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            IDictionary<string, string> dicInput = new Dictionary<string, string>();
            StringBuilder strSql = new StringBuilder();
            SqlQueryParser sqlQueryPar = new SqlQueryParser ();

            // Receives the result table. Its IS_ENABLE_CN column comes from DECODE, which maps '1'
            // to 启用 and every other value, NULL included, to 禁用.
            DataTable dt_品牌 = null;

            //查询大区参考系
            strSql.Append(
                    @"SELECT B.BIG_REFERENCE_ID,/*大区参考系ID*/
                          B.BIG_REFERENCE_NAME,/*大区参考系名称*/
                          B.ORDER_NO,/*顺序号*/
                          B.UPDATE_CONTROL_ID,/*并发控制字段*/
                          B.IS_ENABLE,/*状态*/
                          DECODE( B.IS_ENABLE, '1', '启用', '禁用') IS_ENABLE_CN/*状态CN*/
                          FROM T_VE_CAP_BASE_BIG_REFERENCE B
                          WHERE 1=1");
            // The parser is cleared before the base SELECT is given to it. The result of each Sql
            // or Like call is assigned back to sqlQueryPar, so later clauses build on the text
            // already added.
            sqlQueryPar.Clear();
            sqlQueryPar = sqlQueryPar.Sql(strSql.ToString());
            // The key alone decides whether a clause is added; a key present with a null value
            // makes ToString throw here.
            if (dicParam.ContainsKey("IS_ENABLE"))
            {
                sqlQueryPar = sqlQueryPar.Sql("IS_ENABLE", " AND B.IS_ENABLE=@IS_ENABLE");
                dicInput.Add("IS_ENABLE", dicParam["IS_ENABLE"].ToString());
            }

            if (dicParam.ContainsKey("BIG_REFERENCE_ID"))
            {
                // BIG_REFERENCE_ID is matched by equality whatever ISEXACT holds.
                sqlQueryPar = sqlQueryPar.Sql("BIG_REFERENCE_ID", " AND B.BIG_REFERENCE_ID=@BIG_REFERENCE_ID");
                dicInput.Add("BIG_REFERENCE_ID", dicParam["BIG_REFERENCE_ID"].ToString());
            }

            // Only the string "1" under ISEXACT selects equality on name and order number; any
            // other value, or no ISEXACT at all, sends both filters to the Like branch. Example:
            // ISEXACT="1" and BIG_REFERENCE_NAME="East" append AND B.BIG_REFERENCE_NAME =
            // @BIG_REFERENCE_NAME, so only a row named exactly East matches.
            if (dicParam.ContainsKey("ISEXACT") && dicParam["ISEXACT"].ToString() == "1")
            {

                if (dicParam.ContainsKey("BIG_REFERENCE_NAME"))
                {
                    sqlQueryPar = sqlQueryPar.Sql("BIG_REFERENCE_NAME", " AND B.BIG_REFERENCE_NAME = @BIG_REFERENCE_NAME");
                    dicInput.Add("BIG_REFERENCE_NAME", dicParam["BIG_REFERENCE_NAME"].ToString());
                }
                if (dicParam.ContainsKey("ORDER_NO"))
                {
                    sqlQueryPar = sqlQueryPar.Sql("ORDER_NO", " AND B.ORDER_NO = @ORDER_NO");
                    dicInput.Add("ORDER_NO", dicParam["ORDER_NO"].ToString());
                }   

            }
            else
            {
                // In this branch, name and order number go through Like instead of Sql. The value
                // is copied unchanged into dicInput, so any pattern handling rests with Like.
                if (dicParam.ContainsKey("BIG_REFERENCE_NAME"))
                {
                    sqlQueryPar = sqlQueryPar.Like("BIG_REFERENCE_NAME", " AND B.BIG_REFERENCE_NAME LIKE @BIG_REFERENCE_NAME");
                    dicInput.Add("BIG_REFERENCE_NAME", dicParam["BIG_REFERENCE_NAME"].ToString());
                }
                if (dicParam.ContainsKey("ORDER_NO"))
                {
                    sqlQueryPar = sqlQueryPar.Like("ORDER_NO", " AND B.ORDER_NO LIKE @ORDER_NO");
                    dicInput.Add("ORDER_NO", dicParam["ORDER_NO"].ToString());
                }
            }
            //如果BIG_REFERENCE_ID为空，则查询出所有数据，如果不为空则查询出特定数据
            dt_品牌 = sqlQueryPar
                .Sql(" ORDER BY B.ORDER_NO ASC")
                .Query(dicInput, (DbTransaction)null);
            // The table is returned under the single key DT_RESULT, which SaveSetBigAreaReference
            // reads back and casts to DataTable.
            dicResult.Add("DT_RESULT", dt_品牌);
            return dicResult;
        }
        #endregion



        #region 保存 车辆评估,基础数据,系数基础数据
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">参数
        /// 传进来的值必须有
        /// BIG_REFERENCE_NAME		大区参考系名称
        /// ORDER_NO			顺序号
        /// UPDATE_CONTROL_ID	并发控制字段
        /// USER_ID				最后更新人员
        /// IS_ENABLE			是否可用
        /// ADDFLAG					添加或修改标记 1=添加 2=修改
        /// </param>
        /// <returns>保存数记录数</returns>
        public IDictionary<string, object> SaveSetBigAreaReference(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // Decides between insert and update by looking up rows whose name equals
            // BIG_REFERENCE_NAME. ISEXACT is set to "1" so the lookup uses equality rather than
            // Like.
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            //查询大区参考系名称是否已存在，如果已存在，则改为修改
            IDictionary<string, object> dicQuery = new Dictionary<string, object>();
            dicQuery.Add("ISEXACT", "1");
            if (dicParam.ContainsKey(StaticConstant.UNIQUE_FLAG))
            {
                dicQuery.Add(StaticConstant.UNIQUE_FLAG, dicParam[StaticConstant.UNIQUE_FLAG]);
            }
            // Without BIG_REFERENCE_NAME the lookup carries no name filter and returns every row,
            // so any non-empty table turns the call into an update.
            if (dicParam.ContainsKey("BIG_REFERENCE_NAME"))
            {
                dicQuery.Add("BIG_REFERENCE_NAME", dicParam["BIG_REFERENCE_NAME"]);
            }
            DataTable dt = this.QuerySetBigAreaReference(tran, dicQuery)["DT_RESULT"] as DataTable;
            // A match rewrites ADDFLAG to "2" inside the caller's own dictionary, and only when
            // that key already exists. Example: ADDFLAG="1" with BIG_REFERENCE_NAME="East" and a
            // stored row named East gives ADDFLAG="2". The UPDATE branch then runs and needs
            // BIG_REFERENCE_ID and UPDATE_CONTROL_ID from the caller.
            if (dt != null && dt.Rows.Count > 0)
            {
                if (dicParam.ContainsKey("ADDFLAG"))
                {
                    dicParam["ADDFLAG"] = "2";

                }
            }

            IDictionary<string, object> dic = new Dictionary<string, object>();
            StringBuilder strSql = new StringBuilder();
            int effectCount = 0;

            string[] columns = null;
            string[] columnsName = null;
            string errorInfo;

            //添加
            if (dicParam.ContainsKey("ADDFLAG") && dicParam["ADDFLAG"].ToString() == "1")
            {
                // Unlike AddSetBigAreaReference, this INSERT takes BIG_REFERENCE_ID from the
                // caller instead of generating it. The ID must therefore be in dicParam, and it is
                // listed in columns. The single USER_ID value fills both CREATOR and MODIFIER.
                strSql.Clear();
                strSql.Append(
                                    @"INSERT INTO T_VE_CAP_BASE_BIG_REFERENCE(
                        BIG_REFERENCE_ID,/*大区参考系ID*/
                        BIG_REFERENCE_NAME,/*大区参考系名称*/
                        ORDER_NO,/*顺序号*/
                        IS_ENABLE,/*状态*/
                        CREATOR,/*创建人*/
                        MODIFIER/*最后更新人员*/
                        )VALUES(
                        @BIG_REFERENCE_ID,/*大区参考系ID*/
                        @BIG_REFERENCE_NAME,/*大区参考系名称*/
                        @ORDER_NO,/*顺序号*/
                        @IS_ENABLE,/*状态*/
                        @USER_ID,/*创建人*/
                        @USER_ID/*最后更新人员*/
                        )");
                // columns and columnsName are parallel arrays: the display name at each index
                // belongs to the key at the same index and is passed to CheckValue with it. Edit
                // them together and keep them the same length.
                columns = new[] { "BIG_REFERENCE_ID",
                                  "BIG_REFERENCE_NAME",
                                  "ORDER_NO",
                                  "USER_ID",
                                  "IS_ENABLE"};
                columnsName = new[] { "大区参考系ID", 
                                  "大区参考系名称", 
                                  "顺序号",
                                  "最后更新人员",
                                  "是否可用"};
                // A non-empty string from CheckValue stops the save with a ConcurrencyException
                // before any SQL runs; only an empty string lets the statement proceed.
                errorInfo = DCapRuleHelper.CheckValue(dicParam, columns, columnsName);
                if (errorInfo.Length > 0) { throw new ConcurrencyException(errorInfo); }
                // Update receives the statement, the whole dictionary, the transaction and the key
                // list. The affected-row count it returns decides success below.
                effectCount = SqlQueryParser.Update(strSql.ToString(), dicParam, tran, columns);

            }
            else if (dicParam.ContainsKey("ADDFLAG") && dicParam["ADDFLAG"].ToString() == "2")
            {
                // The WHERE clause needs both the ID and the UPDATE_CONTROL_ID the caller last
                // read. Each update sets UPDATE_CONTROL_ID and LAST_UPDATED_DATE to their column
                // defaults, so a control value read before another update matches no row and the
                // count is zero.
                strSql.Append(
                                    @"UPDATE T_VE_CAP_BASE_BIG_REFERENCE SET
                        BIG_REFERENCE_NAME=@BIG_REFERENCE_NAME,/*大区参考系名称*/
                        ORDER_NO=@ORDER_NO,/*顺序号*/
                        IS_ENABLE=@IS_ENABLE,/*状态*/
                        MODIFIER=@USER_ID,/*最后更新人员*/
                        LAST_UPDATED_DATE=DEFAULT,/*最后更新时间*/
                        UPDATE_CONTROL_ID=DEFAULT/*并发控制字段*/
                        WHERE BIG_REFERENCE_ID=@BIG_REFERENCE_ID/*大区参考系ID*/
                        AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID/*并发控制字段*/");
                columns = new[] { "BIG_REFERENCE_NAME"
                                               , "ORDER_NO"
                                               , "BIG_REFERENCE_ID"
                                               , "UPDATE_CONTROL_ID"
                                               , "USER_ID"
                                               ,"IS_ENABLE"};
                columnsName = new[] { "大区参考系名称"
                                               , "顺序号"
                                               , "大区参考系ID"
                                               , "并发控制字段"
                                               , "最后更新人员"
                                               ,"是否可用"
                };
                errorInfo = DCapRuleHelper.CheckValue(dicParam, columns, columnsName);
                if (errorInfo.Length > 0) { throw new ConcurrencyException(errorInfo); }
                effectCount = SqlQueryParser.Update(strSql.ToString(), dicParam, tran, columns);

            }
            else
            {
                // An ADDFLAG that is missing, or is neither "1" nor "2" after the lookup, fails
                // the save without touching the table.
                throw new ConcurrencyException("保存大区参考系失败！");
            }
            // Zero affected rows is reported by throwing, not through the returned dictionary. On
            // success that dictionary carries only the flag "1" and a user message.
            if (effectCount > 0)
            {
                dic[MessageType.消息返回标记] = "1";
                dic[MessageType.用户提醒信息] = "保存大区参考系成功！";
            }
            else
            {
                throw new ConcurrencyException("保存大区参考系失败！");
            }
            return dic;
        }

        #endregion




        #region 添加 信息
        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">参数
        /// 传进来的值必须有
        /// BIG_REFERENCE_NAME		大区参考系名称
        /// ORDER_NO			顺序号
        /// UPDATE_CONTROL_ID	并发控制字段
        /// USER_ID				最后更新人员
        /// IS_ENABLE			是否可用
        /// </param>
        /// <returns>添加成功记录数</returns>
        public IDictionary<string, object> AddSetBigAreaReference(DbTransaction tran,
            IDictionary<string, object> dicParam)
        {
            // Validation runs first, and a failure here throws a plain Exception rather than a
            // ConcurrencyException. BIG_REFERENCE_ID is not required because the INSERT fills it
            // with sys_guid().
            string[] columns = new[] { "BIG_REFERENCE_NAME"
                                               , "ORDER_NO"
                                               , "USER_ID"
                                               , "IS_ENABLE"};
            string[] columnsName = new[] { "大区参考系名称"
                                               , "顺序号"
                                               , "最后更新人员"
                                               , "是否可用"
                                   };
            string errorInfo = DCapRuleHelper.CheckValue(dicParam, columns, columnsName);
            if (errorInfo.Length > 0) { throw new Exception(errorInfo); }

            IDictionary<string, object> dic = new Dictionary<string, object>();
            StringBuilder strSql = new StringBuilder();
            int effectCount = 0;

            strSql.Clear();
            strSql.Append(
                                @"INSERT INTO T_VE_CAP_BASE_BIG_REFERENCE(
                    BIG_REFERENCE_ID,/*大区参考系ID*/
                    BIG_REFERENCE_NAME,/*大区参考系名称*/
                    ORDER_NO,/*顺序号*/
                    IS_ENABLE,/*状态*/
                    CREATOR,/*创建人*/
                    MODIFIER/*最后更新人员*/
                    )VALUES(
                    sys_guid(),
                    @BIG_REFERENCE_NAME,
                    @ORDER_NO,
                    @IS_ENABLE,
                    @USER_ID,
                    @USER_ID
                    )");
            // The four keys in columns match the four parameters in the statement. The generated
            // ID is not read back or returned to the caller.
            effectCount = SqlQueryParser.Update(strSql.ToString(), dicParam, tran, columns);
            if (effectCount > 0)
            {
                dic[MessageType.消息返回标记] = "1";
                dic[MessageType.用户提醒信息] = "新增大区参考系成功！";
            }
            else
            {
                throw new ConcurrencyException("新增大区参考系失败！");
            }
            return dic;
        }

        #endregion



        #region 修改 信息
        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">参数
        /// 传进来的值必须有
        /// BIG_REFERENCE_NAME		大区参考系名称
        /// ORDER_NO			顺序号
        /// BIG_REFERENCE_ID	大区参考系ID
        /// UPDATE_CONTROL_ID	并发控制字段
        /// USER_ID				最后更新人员
        /// IS_ENABLE			是否可用
        /// </param>
        /// <returns>修改成功记录数</returns>
        public IDictionary<string, object> UpdateSetBigAreaReference(DbTransaction tran,
            IDictionary<string, object> dicParam)
        {
            // Runs the same statement and checks as the update branch of SaveSetBigAreaReference,
            // but directly: no name lookup precedes it, and a validation failure throws a plain
            // Exception.
            IDictionary<string, object> dic = new Dictionary<string, object>();
            StringBuilder strSql = new StringBuilder();
            string[] columns = new[] { "BIG_REFERENCE_NAME"
                                               , "ORDER_NO"
                                               , "BIG_REFERENCE_ID"
                                               , "UPDATE_CONTROL_ID"
                                               , "USER_ID"
                                               ,"IS_ENABLE"};
            string[] columnsName = new[] { "大区参考系名称"
                                               , "顺序号"
                                               , "大区参考系ID"
                                               , "并发控制字段"
                                               , "最后更新人员"
                                               ,"是否可用"
                                   };
            string errorInfo = DCapRuleHelper.CheckValue(dicParam, columns, columnsName);
            if (errorInfo.Length > 0) { throw new Exception(errorInfo); }
            int effectCount = 0;
            strSql.Append(
                                @"UPDATE T_VE_CAP_BASE_BIG_REFERENCE SET
                    BIG_REFERENCE_NAME=@BIG_REFERENCE_NAME,
                    ORDER_NO=@ORDER_NO,
                    IS_ENABLE=@IS_ENABLE,
                    MODIFIER=@USER_ID,
                    LAST_UPDATED_DATE=DEFAULT,
                    UPDATE_CONTROL_ID=DEFAULT
                    WHERE BIG_REFERENCE_ID=@BIG_REFERENCE_ID
                    AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
            // Zero affected rows means either no row has that ID or its control value has changed
            // since it was read; both cases end in the same ConcurrencyException.
            effectCount = SqlQueryParser.Update(strSql.ToString(), dicParam, tran, columns);
            if (effectCount > 0)
            {
                dic[MessageType.消息返回标记] = "1";
                dic[MessageType.用户提醒信息] = "更新大区参考系成功！";
            }
            else
            {
                throw new ConcurrencyException("更新大区参考系失败！");
            }
            return dic;
        }

        #endregion



        #region 删除 信息
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">参数
        /// BIG_REFERENCE_ID	大区参考系ID
        /// UPDATE_CONTROL_ID	并发控制字段
        /// </param>
        /// <returns>删除成功记录数</returns>
        public IDictionary<string, object> DeleteSetBigAreaReference(DbTransaction tran,
            IDictionary<string, object> dicParam)
        {
            // Only the ID and control value are required. The DELETE matches on both, so removing
            // a row that was edited after it was read affects nothing and throws below.
            IDictionary<string, object> dic = new Dictionary<string, object>();
            StringBuilder strSql = new StringBuilder();
            string[] columns = new[] { "BIG_REFERENCE_ID"
                                               , "UPDATE_CONTROL_ID"
                                               };
            string[] columnsName = new[] { "大区参考系ID"
                                               , "并发控制字段"
                                   };
            string errorInfo = DCapRuleHelper.CheckValue(dicParam, columns, columnsName);
            if (errorInfo.Length > 0) { throw new Exception(errorInfo); }
            int effectCount = 0;
            strSql.Append(
                                @"DELETE T_VE_CAP_BASE_BIG_REFERENCE 
                    WHERE BIG_REFERENCE_ID=@BIG_REFERENCE_ID
                    AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
            effectCount = SqlQueryParser.Update(strSql.ToString(), dicParam, tran, columns);
            // The success dictionary holds the same two MessageType entries as the other writes;
            // the affected-row count itself is not returned.
            if (effectCount > 0)
            {
                dic[MessageType.消息返回标记] = "1";
                dic[MessageType.用户提醒信息] = "删除大区参考系成功！";
            }
            else
            {
                throw new ConcurrencyException("删除大区参考系失败！");
            }
            return dic;
        }

        #endregion
    }
}
