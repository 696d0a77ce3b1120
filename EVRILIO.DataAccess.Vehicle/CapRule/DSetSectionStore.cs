/*
 * Reads and writes the links between reference systems and stores (DLR_ID) in
 * T_VE_CAP_BASE_REFERDLR_INFO, always inside the DbTransaction the caller passes in. The query
 * method builds a SELECT with SqlQueryParser, adds filters taken from the parameter dictionary,
 * and returns the DataTable under the key "DT_RESULT". The save method first deletes the existing
 * link rows, matched by id and UPDATE_CONTROL_ID, and then inserts the new store links. The add,
 * add-without-store and delete methods first check their required keys with CheckValue. Every
 * write that affects no rows throws ConcurrencyException, and success is reported by setting the
 * message flag to "1" along with a user message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.Common;
using System.Data;

using EVRILIO.DataAccess;
using EVRILIO.Tools ;

namespace EVRILIO.DataAccess.Vehicle.CapRule
{

    /// <summary>
    /// 设置权重区段表 数据访问层
    /// </summary>
    public class DSetSectionStore  
    {
        /// <summary>
        /// 查询参考系与配置管里的专营店
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QuerySetSectionStore(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            
            IDictionary<string, object> dic = new Dictionary<string, object>();//结果集
            // Holds only the values bound as named parameters; comma-separated IN lists are
            // written into the SQL as literals, so they never go into this dictionary.
            IDictionary<string, string> dicwhere = new Dictionary<string, string>();///查询条件

            SqlQueryParser sqlParser = new SqlQueryParser();
           
            DataTable dt = null;//结果集二维表

            // Lists every enabled reference system whose big area is enabled, left joined to
            // enabled links whose store is enabled, so a reference system with no store still
            // appears once with null RD columns; WHERE 1=1 lets each later filter begin with AND.
            sqlParser.Sql(@"SELECT RD.REFERENCE_DLR_ID,/*关联ID*/
                        S.REFERENCE_ID,/*参考系ID*/
                        S.REFERENCE_NAME AS REFERENCE_CN,/*参考系中文名称*/
                        S.ORDER_NO,/*参考系排序*/
                        RD.DLR_ID,/*专营店ID*/
                        RD.DLR_CN,/*专营店CN*/
                        RD.UPDATE_CONTROL_ID/*并发控制字段*/
                        FROM
                        (
                        SELECT RS.REFERENCE_ID,
                        RS.REFERENCE_NAME,
                        RS.ORDER_NO
                        FROM T_VE_CAP_BASE_REFERENCE_SYS RS 
                        INNER JOIN T_VE_CAP_BASE_BIG_REFERENCE B 
                            ON B.BIG_REFERENCE_ID=RS.BIG_AREA_ID AND B.IS_ENABLE='1'
                        WHERE RS.IS_ENABLE='1'
                        ) S 
                        LEFT JOIN
                        (
                        SELECT 
                        RI.REFERENCE_DLR_ID,
                        RI.REFERENCE_ID,
                        RI.DLR_ID,
                        D.DLR_SHORT_NAME AS DLR_CN,
                        RI.IS_ENABLE,
                        RI.UPDATE_CONTROL_ID
                        FROM T_VE_CAP_BASE_REFERDLR_INFO RI 
                        INNER JOIN T_MDM_ORG_DLR D 
                            ON D.DLR_ID=RI.DLR_ID AND D.IS_ENABLE='1'
                        WHERE RI.IS_ENABLE='1'
                        ) RD ON 1=1 AND RD.REFERENCE_ID=S.REFERENCE_ID
                        WHERE 1=1
                        ");
            // The filter is added whenever the key is present, even with a null value; because it
            // tests an RD column, it drops reference systems that have no linked store.
            if (dicParam.ContainsKey("REFERENCE_DLR_ID"))
            {
                sqlParser.Sql("REFERENCE_DLR_ID", "AND RD.REFERENCE_DLR_ID=@REFERENCE_DLR_ID/*关联ID*/");
                dicwhere.Add("REFERENCE_DLR_ID", dicParam["REFERENCE_DLR_ID"] as string);
            }
            if (dicParam.ContainsKey("REFERENCE_ID"))
            {
                // The key must map to a non-null string here, because Contains is called on it
                // without a check.
                string REFERENCE_ID = dicParam["REFERENCE_ID"] as string;
                // A value such as "1,2,3" becomes IN ('1','2','3'); each item has its single
                // quotes doubled so it stays inside its own literal.
                if (REFERENCE_ID.Contains(',')) //参考系是无线区段查询 参数为逗号分割如：1,2,3
                {
                    var s = REFERENCE_ID.Split(',');
                    sqlParser.Sql(" AND S.REFERENCE_ID IN (");
                    for (int h = 0; h < s.Length; h++)
                    {
                        // Every item except the last gets a trailing comma, so the list closes
                        // correctly; an input such as "1,2," yields a final empty literal ''.
                        if (h < s.Length - 1)
                            sqlParser.Sql("'" + s[h].Replace("'", "''") + "',");
                        else
                            sqlParser.Sql("'" + s[h].Replace("'", "''") + "'");
                    }
                    sqlParser.Sql(")");
                }
                else
                {
                    sqlParser.Sql("REFERENCE_ID", "AND S.REFERENCE_ID=@REFERENCE_ID");
                    dicwhere.Add("REFERENCE_ID", dicParam["REFERENCE_ID"] as string);
                }
            }
            // Unlike REFERENCE_ID, the DLR_ID filter is skipped when the value is null or empty,
            // so an empty store id returns all stores.
            if (dicParam.ContainsKey("DLR_ID") && string.IsNullOrEmpty(dicParam["DLR_ID"] as string) == false)//参考系对应专营店有数据
            {
                string DLR_ID = dicParam["DLR_ID"] as string;
                if (DLR_ID.Contains(','))
                {
                    var s = DLR_ID.Split(',');
                    sqlParser.Sql(" AND RD.DLR_ID IN (");
                    for (int h = 0; h < s.Length; h++)
                    {
                        if (h < s.Length - 1)
                            sqlParser.Sql("'" + s[h].Replace("'", "''") + "',");
                        else
                            sqlParser.Sql("'" + s[h].Replace("'", "''") + "'");
                    }
                    sqlParser.Sql(")");
                }
                else
                {
                    sqlParser.Sql("DLR_ID", "AND RD.DLR_ID=@DLR_ID");
                    dicwhere.Add("DLR_ID", dicParam["DLR_ID"] as string);
                }
            }

            // The ORDER BY must be appended last, after all optional filters; Sql returns the
            // parser so Query can be chained, and ORDER_NO comes from the S subquery.
            dt = sqlParser.Sql(" ORDER BY ORDER_NO").Query(dicwhere, tran);

            dic.Add("DT_RESULT", dt);

            return dic;
        }

        /// <summary>
        /// 保存参考系对应专营店设置通过tran
        /// </summary>
        /// <returns></returns>
        public IDictionary<string, object> SaveSetSectionStore(DbTransaction tran, IDictionary<string, object> dicParam)
        {

            IDictionary<string, object> dic = new Dictionary<string, object>();//返回参数

            StringBuilder sbSql = new StringBuilder();//sql语句
            int result = 0;

            #region 删除
            string[] str, strms;
            // REFERENCE_DLR_ID and UPDATE_CONTROL_ID are parallel comma lists: "a,b" with "x,y"
            // deletes (a,x) and then (b,y), so the control list needs at least as many entries as
            // the id list.
            if ((dicParam["REFERENCE_DLR_ID"] as string).Contains(','))
            {
                str = (dicParam["REFERENCE_DLR_ID"] as string).Split(',');
                var ent = (dicParam["UPDATE_CONTROL_ID"] as string).Split(',');
                strms = new string[] { "REFERENCE_DLR_ID", "UPDATE_CONTROL_ID" };
                for (int i = 0; i < str.Length; i++)
                {
                    // The statement is rebuilt on each pass, and a fresh per-row dictionary
                    // carries only that pair's two values.
                    sbSql.Clear();
                    sbSql.Append("DELETE FROM T_VE_CAP_BASE_REFERDLR_INFO WHERE REFERENCE_DLR_ID=@REFERENCE_DLR_ID");
                    sbSql.Append(" AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
                    var teseDic = new Dictionary<string, object>();
                    teseDic["REFERENCE_DLR_ID"] = str[i];
                    teseDic["UPDATE_CONTROL_ID"] = ent[i];
                    // strms holds the parameter names the statement uses, which are the two keys
                    // placed in teseDic.
                    result = SqlQueryParser.Update(sbSql.ToString(), teseDic, tran, strms);
                    // A delete that matches no row, because the row is gone or its
                    // UPDATE_CONTROL_ID changed since it was read, throws and stops the loop;
                    // deletes already done in this call remain pending in the transaction.
                    if (result <= 0)
                    {
                        throw new ConcurrencyException("保存参考系对应专营店设置失败！");
                    }
                    result = 0;
                }

            }
            else
            {
                // With a single id, both values are bound directly from dicParam, so both keys
                // must be present there.
                strms = new string[] { "REFERENCE_DLR_ID", "UPDATE_CONTROL_ID" };
                sbSql.Clear();
                sbSql.Append(@"DELETE T_VE_CAP_BASE_REFERDLR_INFO 
                    WHERE REFERENCE_DLR_ID=@REFERENCE_DLR_ID 
                    AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
                result = SqlQueryParser.Update(sbSql.ToString(), dicParam, tran, strms);
                if (result <= 0)
                {
                    throw new ConcurrencyException("保存参考系对应专营店设置失败！");
                }
                result = 0;
            }
            #endregion

            #region 新增
            string[] strss;
            // DLR_ID must be a non-null string; a comma list produces one INSERT per store, and
            // all of them share the same REFERENCE_ID and USER_ID.
            if ((dicParam["DLR_ID"] as string).Contains(','))//专营店要除去
            {
                strss = (dicParam["DLR_ID"] as string).Split(',');
                strms = new string[] { "REFERENCE_ID", "USER_ID" };
                for (int i = 0; i < strss.Length; i++)
                {
                    sbSql.Clear();
                    // sys_guid() creates the new REFERENCE_DLR_ID inside the database, so the
                    // caller never supplies it.
                    sbSql.Append(@"INSERT INTO T_VE_CAP_BASE_REFERDLR_INFO(
                        REFERENCE_DLR_ID,/*关联ID*/
                        REFERENCE_ID,/*大区参考系ID*/
                        DLR_ID,/*专营店ID*/
                        CREATOR,/*创建人*/
                        MODIFIER/*最后更新人员*/
                        )VALUES(
                        sys_guid(),
                        @REFERENCE_ID,");
                    // The store id is inlined as a quote-escaped literal, which is why DLR_ID is
                    // absent from strms in this branch.
                    sbSql.Append("'" + strss[i].Replace("'", "''") + "',");
                    sbSql.Append(@"@USER_ID,
                        @USER_ID)");
                    // An insert that reports no affected rows throws, leaving any earlier deletes
                    // and inserts of this call pending in the same transaction.
                    result = SqlQueryParser.Update(sbSql.ToString(), dicParam, tran, strms);
                    if (result <= 0)
                    {
                        throw new ConcurrencyException("保存参考系对应专营店设置失败！");
                    }
                }

            }
            else
            {
                // With a single store, DLR_ID is bound as a parameter, so it joins the list of
                // parameter names.
                strms = new string[] { "REFERENCE_ID", "DLR_ID", "USER_ID" };
                sbSql.Clear();
                sbSql.Append(@"INSERT INTO T_VE_CAP_BASE_REFERDLR_INFO(
                    REFERENCE_DLR_ID,
                    REFERENCE_ID,
                    DLR_ID,
                    CREATOR,
                    MODIFIER
                    )VALUES(
                    sys_guid(),
                    @REFERENCE_ID,
                    @DLR_ID,
                    @USER_ID,
                    @USER_ID)");
                result = SqlQueryParser.Update(sbSql.ToString(), dicParam, tran, strms);
                if (result <= 0)
                {
                    throw new ConcurrencyException("保存参考系对应专营店设置失败！");
                }
            }
            #endregion
            // These lines run only after every delete and insert has affected at least one row.
            dic[MessageType.消息返回标记] = "1";//返回区成功标记
            dic[MessageType.用户提醒信息] = "保存参考系对应专营店设置成功！";

            return dic;
        }

        /// <summary>
        /// 新增参考系对应专营店设置
        /// </summary>
        /// <returns></returns>
        public IDictionary<string, object> AddSetSectionStore(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dic = new Dictionary<string, object>();//返回参数
            StringBuilder sbSql = new StringBuilder();//sql语句
            int result = 0;
            // str names the required keys, which are also the bound parameters; strms gives their
            // display names in the same order for CheckValue's message.
            string[] str = new string[] { "REFERENCE_ID", "DLR_ID", "USER_ID" };
            string[] strms = new string[] { "参考系ID", "专营店ID", "创建人" };
            // An empty string means every key is present and non-empty; otherwise the text has one
            // line per missing key and is thrown as the exception message.
            string valuestr = CheckValue(dicParam, str, strms);//字符串验证
            if (valuestr.Length > 0)
            {
                throw new ConcurrencyException(valuestr);
            }
            sbSql.Clear();
            sbSql.Append(@"INSERT INTO T_VE_CAP_BASE_REFERDLR_INFO(
                REFERENCE_DLR_ID,
                REFERENCE_ID,
                DLR_ID,
                CREATOR,
                MODIFIER
                )VALUES(
                sys_guid(),
                @REFERENCE_ID,
                @DLR_ID,
                @USER_ID,
                @USER_ID)");
            result = SqlQueryParser.Update(sbSql.ToString(), dicParam, tran, str);//保存
            if (result <= 0)
            {
                throw new ConcurrencyException("新增参考系对应专营店设置失败！");
            }
            dic[MessageType.消息返回标记] = "1";//返回区成功标记
            dic[MessageType.用户提醒信息] = "新增参考系对应专营店设置成功！";

            return dic;
        }
        /// <summary>
        /// 新增专营店为空参考系对应专营店设置
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> AddSetSectionStoreNoDlrId(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dic = new Dictionary<string, object>();//返回参数
            StringBuilder sbSql = new StringBuilder();//sql语句
            int result = 0;
            // Same as AddSetSectionStore but without a store: DLR_ID is neither checked nor listed
            // in the INSERT.
            string[] str = new string[] { "REFERENCE_ID", "USER_ID" };
            string[] strms = new string[] { "参考系ID", "创建人" };
            string valuestr = CheckValue(dicParam, str, strms);//字符串验证
            if (valuestr.Length > 0)
            {
                throw new ConcurrencyException(valuestr);
            }
            sbSql.Clear();
            sbSql.Append(@"INSERT INTO T_VE_CAP_BASE_REFERDLR_INFO(
                REFERENCE_DLR_ID,
                REFERENCE_ID,
                CREATOR,
                MODIFIER
                )VALUES(
                sys_guid(),
                @REFERENCE_ID,
                @USER_ID,
                @USER_ID)");
            result = SqlQueryParser.Update(sbSql.ToString(), dicParam, tran, str);//保存
            if (result <= 0)
            {
                throw new ConcurrencyException("新增参考系对应专营店设置失败！");
            }
            dic[MessageType.消息返回标记] = "1";//返回区成功标记
            dic[MessageType.用户提醒信息] = "新增参考系对应专营店设置成功！";

            return dic;
        }
        /// <summary>
        /// 删除参考系对应专营店设置
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> DeleteSetSectionStore(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dic = new Dictionary<string, object>();//返回参数
            StringBuilder sbSql = new StringBuilder();//sql语句
            int result = 0;
            // Both keys are required; a stale UPDATE_CONTROL_ID makes the delete affect no rows,
            // which throws further down.
            string[] str = new string[] { "REFERENCE_DLR_ID", "UPDATE_CONTROL_ID" };
            string[] strms = new string[] { "参考系专营店ID", "更新控制ID" };
            string valuestr = CheckValue(dicParam, str, strms);//字符串验证
            if (valuestr.Length > 0)
            {
                throw new ConcurrencyException(valuestr);
            }
            sbSql.Clear();
            sbSql.Append(@"DELETE T_VE_CAP_BASE_REFERDLR_INFO 
                WHERE REFERENCE_DLR_ID=@REFERENCE_DLR_ID 
                AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
            result = SqlQueryParser.Update(sbSql.ToString(), dicParam, tran, str);//保存
            if (result <= 0)
            {
                throw new ConcurrencyException("删除参考系对应专营店设置失败！");
            }
            dic[MessageType.消息返回标记] = "1";//返回区成功标记
            dic[MessageType.用户提醒信息] = "删除参考系对应专营店设置成功！";

            return dic;
        }

        #region
        /// <summary>
        /// 检查输入的参数是否存在exception
        /// </summary>
        /// <param name="dicParam"></param>
        /// <param name="keys"></param>
        /// <param name="msgs"></param>
        /// <returns></returns>
        private string CheckValue(IDictionary<string, object> dicParam, string[] keys, string[] msgs)
        {
            StringBuilder sbMessage = new StringBuilder();
            // A null or empty dictionary produces a single general message instead of one line per
            // key.
            if (dicParam != null && dicParam.Keys.Count > 0)
            {
                // If keys is empty or its length differs from msgs, nothing is checked and an
                // empty string is returned, so the caller proceeds.
                if (keys != null && keys.Count() > 0 && keys.Count() == msgs.Count())
                {
                    for (int i = 0; i < keys.Count(); i++)
                    {
                        // A key fails the check when it is missing or when Convert.ToString of its
                        // value is null or empty; for example, keys {REFERENCE_ID, USER_ID} with
                        // USER_ID = "" give one line naming 创建人.
                        if (!dicParam.ContainsKey(keys[i].ToString()) || (dicParam.ContainsKey(keys[i].ToString()) && string.IsNullOrEmpty(Convert.ToString(dicParam[keys[i].ToString()]))))
                            sbMessage.Append(string.Format("参数：{0}为空\r\n", msgs[i].ToString()));

                    }
                }
            }
            else
                sbMessage.Append("参数为空");
            // Callers test only the length of this string, so any non-empty text counts as a
            // validation failure.
            return sbMessage.ToString();
        }
        #endregion
    }



}
