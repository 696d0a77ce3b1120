/*
 * Reads and writes sub-area reference rows in T_VE_CAP_BASE_REFERENCE_SYS, each tied to a major
 * area in T_VE_CAP_BASE_BIG_REFERENCE. The init method lists enabled major areas for a form. The
 * query method builds a filtered select whose table is returned under DT_RESULT. The save method
 * first calls the query method as an exact-name duplicate check, then inserts or updates depending
 * on ADDFLAG, while the add, update and delete methods each write without that check. Every write
 * validates its required keys through DCapRuleHelper.CheckValue first, and updates and deletes
 * match on UPDATE_CONTROL_ID so that a row changed since it was read affects zero rows and raises
 * ConcurrencyException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.CapRule
{
    public class DSetSmallAreaReference
    {
        /// <summary>
        /// 初始化小区参考系窗体
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> InitFrmSetSmallAreaReference(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            //用于返回的变量
            IDictionary<string, object> dicRes = new Dictionary<string, object>();
            //查询条件
            IDictionary<string, string> dicPar = new Dictionary<string, string>();
            // The select has no bound parameters, so dicPar stays empty; only enabled major areas
            // are returned, sorted by their ORDER_NO for display.
            StringBuilder str = new StringBuilder();
            str.Append(@"SELECT BIG.BIG_REFERENCE_ID AS BIG_AREA_ID,/*大区ID*/
                        BIG.BIG_REFERENCE_NAME AS BIG_AREA_CN,/*大区名称*/
                        BIG.ORDER_NO AS BIG_ORDER_NO/*大区排序*/
                        FROM T_VE_CAP_BASE_BIG_REFERENCE BIG 
                        WHERE 1=1 
                        AND BIG.IS_ENABLE='1'/*状态*/
                        ORDER BY BIG.ORDER_NO ASC");
            // The unique flag is read straight from dicParam with no ContainsKey check, unlike the
            // save method, so callers must always supply it here.
            dicRes["DT_RESULT"] = DBVairable.QueryDataByVairable(str.ToString(),
                                                                 dicPar,
                                                                 dicParam[StaticConstant.UNIQUE_FLAG].ToString(),
                                                                 null);
            return dicRes;
        }

        /// <summary>
        /// 查询小区参考系
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QuerySetSmallAreaReference(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicRes = new Dictionary<string, object>();
            //查询参数
            IDictionary<string, string> dicPar = new Dictionary<string, string>();
            DataTable dtbRes = null;
            SqlQueryParser sqlQuer = new SqlQueryParser();
            StringBuilder str = new StringBuilder();
            // The select list is assembled in three pieces because the name column varies; each
            // piece ends with a comma so the pieces join into one valid list.
            str.Append(@"SELECT S.REFERENCE_AREA_ID,/*参考系区域关联ID*/
                          S.REFERENCE_ID,/*小区ID*/");
            //是否拼接名称
            if (dicParam.ContainsKey("CONCATREFNAME") && (dicParam["CONCATREFNAME"] as string)=="1")
            {
                // Oracle CONCAT takes only two arguments, hence the nesting: major area "North"
                // and sub-area "A1" give "North-A1". The alias keeps the column name
                // REFERENCE_NAME, so callers read the same column either way.
                str.Append("CONCAT(B.BIG_REFERENCE_NAME,CONCAT('-',S.REFERENCE_NAME)) AS REFERENCE_NAME,/*小区名称*/");
            }
            else
            {
                // The `as string` test above means a non-string value such as the integer 1 yields
                // null, so this plain-name branch is taken.
                str.Append("S.REFERENCE_NAME,/*小区名称*/");
            }
            // The INNER JOIN also requires the major area to be enabled, so sub-areas under a
            // disabled major area never appear, whatever IS_ENABLE filter is given. WHERE 1=1 lets
            // every later filter start with AND.
            str.AppendFormat(@"S.ORDER_NO,/*顺序号*/
                          S.BIG_AREA_ID,/*大区ID*/
                          B.BIG_REFERENCE_NAME AS BIG_AREA_CN,/*大区中文名称*/
                          S.UPDATE_CONTROL_ID, /*并发控制字段*/ 
                          S.IS_ENABLE,/*状态*/
                          DECODE( S.Is_Enable, '1', '启用', '禁用') IS_ENABLE_CN/*状态*/
                          FROM T_VE_CAP_BASE_REFERENCE_SYS S 
                          INNER JOIN T_VE_CAP_BASE_BIG_REFERENCE B ON B.BIG_REFERENCE_ID=S.BIG_AREA_ID AND B.IS_ENABLE='1'
                          WHERE 1=1"); 
            sqlQuer.Clear();
            sqlQuer = sqlQuer.Sql(str.ToString());
            // Each filter is added only when its key is present; a present key with an empty value
            // still adds the condition.
            if(dicParam.ContainsKey("IS_ENABLE"))
            {
                sqlQuer.Sql("IS_ENABLE", " AND S.IS_ENABLE=@IS_ENABLE", DbDataType.VarChar2);
                dicPar.Add("IS_ENABLE", dicParam["IS_ENABLE"].ToString());
            }
            if(dicParam.ContainsKey("REFERENCE_AREA_ID"))
            {
                sqlQuer.Sql("REFERENCE_AREA_ID", " AND S.REFERENCE_AREA_ID=@REFERENCE_AREA_ID", DbDataType.VarChar2);
                dicPar.Add("REFERENCE_AREA_ID", dicParam["REFERENCE_AREA_ID"].ToString());
            }
            if (dicParam.ContainsKey("REFERENCE_ID"))
            {
                // A comma list is turned into quoted literals: "X,Y" gives AND S.REFERENCE_ID IN
                // ('X','Y'), and a value a'b becomes 'a''b' by doubling the quote. An empty string
                // still yields IN ('').
                string strArrary = dicParam["REFERENCE_ID"].ToString();
                string[] strArrayNames = strArrary.Split(new char[] { ',' });
                sqlQuer.Sql(" AND S.REFERENCE_ID IN (");
                for (var i = 0; i < strArrayNames.Length; i++)
                {
                    string strValue = strArrayNames[i].Replace("'", "''");
                    // Every element but the last is followed by a comma, so a single-element list
                    // gives IN ('X').
                    if (i < strArrayNames.Length - 1) sqlQuer.Sql("'" + strValue + "',");
                    else sqlQuer.Sql("'" + strValue + "'");
                }
                sqlQuer.Sql(")");
            }
            if (dicParam.ContainsKey("BIG_AREA_ID"))
            {
                // The major-area filter uses the same comma splitting and quote doubling as the
                // sub-area filter above; the save method's duplicate check passes BIG_AREA_ID
                // through this path.
                string strArrary = dicParam["BIG_AREA_ID"].ToString();
                string[] strArrayNames = strArrary.Split(new char[] { ',' });
                sqlQuer.Sql(" AND S.BIG_AREA_ID IN (");
                for (var i = 0; i < strArrayNames.Length; i++)
                {
                    string strValue = strArrayNames[i].Replace("'", "''");
                    if (i < strArrayNames.Length - 1) sqlQuer.Sql("'" + strValue + "',");
                    else sqlQuer.Sql("'" + strValue + "'");
                }
                sqlQuer.Sql(")");
            }
            // ISEXACT "1" switches name and order number to equality; any other value or a missing
            // key uses the LIKE forms below. ORDER_NO is bound as VarChar2 in both cases.
            if (dicParam.ContainsKey("ISEXACT") && dicParam["ISEXACT"].ToString() == "1")
            {
                if (dicParam.ContainsKey("REFERENCE_NAME"))
                {
                    sqlQuer.Sql("REFERENCE_NAME", " AND S.REFERENCE_NAME = @REFERENCE_NAME", DbDataType.VarChar2);
                    dicPar.Add("REFERENCE_NAME", dicParam["REFERENCE_NAME"].ToString());
                }
                if (dicParam.ContainsKey("ORDER_NO"))
                {
                    sqlQuer.Sql("ORDER_NO", " AND S.ORDER_NO = @ORDER_NO", DbDataType.VarChar2);
                    dicPar.Add("ORDER_NO", dicParam["ORDER_NO"].ToString());
                }
            }
            else
            {
                if (dicParam.ContainsKey("REFERENCE_NAME"))
                {
                    // The LIKE path is what a search screen gets by default; the save method
                    // always sets ISEXACT so its duplicate check does not use it.
                    sqlQuer.Like("REFERENCE_NAME", " AND S.REFERENCE_NAME LIKE @REFERENCE_NAME", PercentSignStyle.Both);
                    dicPar.Add("REFERENCE_NAME", dicParam["REFERENCE_NAME"].ToString());
                }
                if (dicParam.ContainsKey("ORDER_NO"))
                {
                    sqlQuer.Like("ORDER_NO", " AND S.ORDER_NO LIKE @ORDER_NO", PercentSignStyle.Both);
                    dicPar.Add("ORDER_NO", dicParam["ORDER_NO"].ToString());
                }
            }
            // ORDER BY must be appended last, after all optional filters. The tran argument is not
            // given to Query here; null is passed in its place.
            dtbRes = sqlQuer.Sql(" ORDER BY S.ORDER_NO ASC").Query(dicPar, null);
            dicRes.Add("DT_RESULT", dtbRes);
            return dicRes;
        }
        /// <summary>
        /// 保存小区参考系
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> SaveSetSmallAreaReference(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            #region 验证数据是否已存在
            // This check runs before either branch, so an update (ADDFLAG "2") is checked like an
            // add, except that the row being updated is not counted. Only the unique flag, name,
            // major area id and ISEXACT="1" are passed on. IS_ENABLE is not passed, so the name is
            // matched exactly against sub-areas of every status in the listed major areas.
            IDictionary<string, object> dicReturn = new Dictionary<string, object>();
            dicReturn.Add("ISEXACT", "1");
            if (dicParam.ContainsKey(StaticConstant.UNIQUE_FLAG))
            {
                dicReturn.Add(StaticConstant.UNIQUE_FLAG, dicParam[StaticConstant.UNIQUE_FLAG]);
            }
            if (dicParam.ContainsKey("REFERENCE_NAME"))
            {
                dicReturn.Add("REFERENCE_NAME", dicParam["REFERENCE_NAME"]);
            }
            if (dicParam.ContainsKey("BIG_AREA_ID"))
            {
                dicReturn.Add("BIG_AREA_ID", dicParam["BIG_AREA_ID"]);
            }
            // The tran argument is passed through to the query. Any row found, other than the row
            // being updated, rejects the save before any write is attempted.
            DataTable dtbQuery = QuerySetSmallAreaReference(tran, dicReturn)["DT_RESULT"] as DataTable;
            // For an add, strSelfId is null, so any returned row rejects the save. For an update
            // of sub-area "A", rows "A" and "B" with the same name give "B" != "A", so it throws;
            // only row "A" passes.
            string strSelfId = (dicParam.ContainsKey("ADDFLAG") && dicParam["ADDFLAG"].ToString() == "2" && dicParam.ContainsKey("REFERENCE_ID")) ? dicParam["REFERENCE_ID"].ToString() : null;
            if (dtbQuery != null && dtbQuery.Rows.Cast<DataRow>().Any(r => r["REFERENCE_ID"].ToString() != strSelfId))
            {
                // This runs before ADDFLAG is examined, so even a call with an unknown ADDFLAG can
                // fail here first.
                throw new Exception("在同一大区下面，存在相同的小区！");
            }
            #endregion

            IDictionary<string, object> dicRes = new Dictionary<string, object>();
            StringBuilder str = new StringBuilder();
            int count = 0;
            //1、新增小区参考系
            if (dicParam.ContainsKey("ADDFLAG") && dicParam["ADDFLAG"].ToString() == "1")
            {
                str.Clear();
                // Both REFERENCE_AREA_ID and REFERENCE_ID are bound to @REFERENCE_ID, so on this
                // path the two columns hold the same caller-supplied value; CREATOR and MODIFIER
                // both take @USER_ID.
                str.Append(@"INSERT INTO T_VE_CAP_BASE_REFERENCE_SYS(
                          REFERENCE_AREA_ID,/*参考系区域关联ID*/
                          REFERENCE_ID,/*小区ID*/
                          REFERENCE_NAME,/*小区名称*/
                          ORDER_NO,/*顺序号*/
                          IS_ENABLE,/*是否可用*/
                          BIG_AREA_ID,/*大区ID*/
                          CREATOR,/*创建人*/
                          MODIFIER/*最后更新人员*/
                          )VALUES(
                          @REFERENCE_ID,/*参考系区域关联ID*/
                          @REFERENCE_ID,/*小区ID*/
                          @REFERENCE_NAME,/*小区名称*/
                          @ORDER_NO,/*顺序号*/
                          @IS_ENABLE,/*是否可用*/
                          @BIG_AREA_ID,/*大区ID*/
                          @USER_ID,/*创建人*/
                          @USER_ID/*最后更新人员*/
                          )");
                // Keys and descriptions pair by position, so both arrays must stay in the same
                // order; a non-empty message from CheckValue aborts the insert before any SQL
                // runs.
                string[] strKeys1 = new string[] { "REFERENCE_ID", "REFERENCE_NAME", "ORDER_NO", "BIG_AREA_ID", "USER_ID", "IS_ENABLE" };
                string[] strKeyDes1 = new string[] { "小区ID", "小区名称", "顺序号", "大区ID", "最后更新人员","是否可用" };
                string strMsg1 = DCapRuleHelper.CheckValue(dicParam, strKeys1, strKeyDes1);
                if (strMsg1.Length > 0)
                {
                    throw new ConcurrencyException(strMsg1);
                }
                // The key array is also handed to Update, which takes the named parameter values
                // from dicParam.
                count = SqlQueryParser.Update(str.ToString(), dicParam, tran, strKeys1);
            }
            //2、修改小区参考系---状态等
            else if (dicParam.ContainsKey("ADDFLAG") && dicParam["ADDFLAG"].ToString() == "2")
            {
                // The WHERE clause matches both the id and the UPDATE_CONTROL_ID the caller read;
                // UPDATE_CONTROL_ID and LAST_UPDATED_DATE are reset to their column defaults. If
                // another save changed the row first, the stored control value no longer matches
                // and no row is updated.
                str.Append(@"UPDATE T_VE_CAP_BASE_REFERENCE_SYS SET
                        REFERENCE_NAME=@REFERENCE_NAME,/*小区名称*/
                        ORDER_NO=@ORDER_NO,/*顺序号*/
                        BIG_AREA_ID=@BIG_AREA_ID,/*大区ID*/
                        IS_ENABLE=@IS_ENABLE,/*是否可用*/
                        MODIFIER=@USER_ID,/*最后更新人员*/
                        UPDATE_CONTROL_ID=DEFAULT,
                        LAST_UPDATED_DATE=DEFAULT
                        WHERE
                          REFERENCE_ID=@REFERENCE_ID /*小区ID*/
                        AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
                // The update path additionally requires UPDATE_CONTROL_ID, which the insert path
                // does not need.
                string[] strKeys1 = new string[] { "REFERENCE_ID", "REFERENCE_NAME", "ORDER_NO", "BIG_AREA_ID", "UPDATE_CONTROL_ID", "USER_ID", "IS_ENABLE" };
                string[] strKeyDes1 = new string[] { "小区ID", "大区参考系名称", "顺序号", "大区参考系ID", "并发控制字段", "最后更新人员","是否可用" };
                string strMsg1 = DCapRuleHelper.CheckValue(dicParam, strKeys1, strKeyDes1);
                if (strMsg1.Length > 0)
                {
                    throw new ConcurrencyException(strMsg1);
                }
                count = SqlQueryParser.Update(str.ToString(), dicParam, tran, strKeys1);
            }
            else
            {
                // ADDFLAG missing or other than "1" and "2" ends here without writing anything.
                throw new ConcurrencyException("保存小区参考系失败！");
            }
            // Zero rows affected covers both a missing id and a stale UPDATE_CONTROL_ID; both
            // produce the same failure message.
            if (count <= 0)
            {
                throw new ConcurrencyException("保存小区参考系失败！");
            }
            // The return flag "1" and the user message are the only entries in the result; no ids
            // or row counts are returned.
            dicRes[MessageType.消息返回标记] = "1";
            dicRes[MessageType.用户提醒信息] = "保存小区参考系成功！";
            return dicRes;
        }
        /// <summary>
        /// 新增小区参考系
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> AddSetSmallAreaReference(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // REFERENCE_ID is not required because the insert below generates it; validation
            // failures here throw a plain Exception rather than ConcurrencyException.
            string[] strKeys1 = new string[] { "REFERENCE_NAME", "ORDER_NO", "BIG_AREA_ID", "USER_ID", "IS_ENABLE" };
               string[] strKeyDes1 = new string[] { "小区名称", "顺序号", "大区ID", "最后更新人员","是否可用" };
             string strMsg1 = DCapRuleHelper.CheckValue(dicParam, strKeys1, strKeyDes1);
            if (strMsg1.Length > 0)
            {
                throw new Exception(strMsg1);
            }

            IDictionary<string, object> dicRes = new Dictionary<string, object>();
            StringBuilder str = new StringBuilder();
            int count = 0;
            //1、新增小区参考系
            str.Clear();
            // Both id columns are filled by Oracle's sys_guid() inside the statement, so the
            // caller never learns the new ids from this method. No duplicate-name check runs on
            // this path.
            str.Append(@"INSERT INTO T_VE_CAP_BASE_REFERENCE_SYS(
                        REFERENCE_AREA_ID,/*参考系区域关联ID*/
                        REFERENCE_ID,/*小区ID*/
                        REFERENCE_NAME,/*小区名称*/
                        ORDER_NO,/*顺序号*/
                        IS_ENABLE,/*是否可用*/
                        BIG_AREA_ID,/*大区ID*/
                        CREATOR,/*创建人*/
                        MODIFIER/*最后更新人员*/
                        )VALUES(
                        sys_guid(),
                        sys_guid(),
                        @REFERENCE_NAME,
                        @ORDER_NO,
                        @IS_ENABLE,
                        @BIG_AREA_ID,
                        @USER_ID,
                        @USER_ID
                        )");
            count = SqlQueryParser.Update(str.ToString(), dicParam, tran, strKeys1);
            // Zero rows inserted is treated as failure and raised as ConcurrencyException.
            if (count <= 0)
            {
                throw new ConcurrencyException("新增小区参考系失败！");
            }
            dicRes[MessageType.消息返回标记] = "1";
            dicRes[MessageType.用户提醒信息] = "新增小区参考系成功！";
            return dicRes;
        }
        /// <summary>
        /// 更新小区参考系
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> UpdateSetSmallAreaReference(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // The same seven keys as the save method's update branch are required, including
            // UPDATE_CONTROL_ID for the concurrency match.
            string[] strKeys1 = new string[] { "REFERENCE_ID", "REFERENCE_NAME", "ORDER_NO", "BIG_AREA_ID", "UPDATE_CONTROL_ID", "USER_ID", "IS_ENABLE" };
                string[] strKeyDes1 = new string[] { "小区ID", "大区参考系名称", "顺序号", "大区参考系ID", "并发控制字段", "最后更新人员","是否可用" };
               string strMsg1 = DCapRuleHelper.CheckValue(dicParam, strKeys1, strKeyDes1);
            if (strMsg1.Length > 0)
            {
                throw new Exception(strMsg1);
            }

            IDictionary<string, object> dicRes = new Dictionary<string, object>();
            StringBuilder str = new StringBuilder();
            int count = 0;
            //1、修改小区参考系---名称等
                str.Append(@"UPDATE T_VE_CAP_BASE_REFERENCE_SYS SET
                    REFERENCE_NAME=@REFERENCE_NAME,
                    ORDER_NO=@ORDER_NO,
                    BIG_AREA_ID=@BIG_AREA_ID,
                    IS_ENABLE=@IS_ENABLE,
                    MODIFIER=@USER_ID,
                    UPDATE_CONTROL_ID=DEFAULT,
                    LAST_UPDATED_DATE=DEFAULT
                    WHERE
                        REFERENCE_ID=@REFERENCE_ID 
                    AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
                count = SqlQueryParser.Update(str.ToString(), dicParam, tran, strKeys1);
            // A stale UPDATE_CONTROL_ID or an unknown REFERENCE_ID both leave count at 0 and end
            // here.
            if (count <= 0)
            {
                throw new ConcurrencyException("更新小区参考系失败！");
            }
            dicRes[MessageType.消息返回标记] = "1";
            dicRes[MessageType.用户提醒信息] = "更新小区参考系成功！";
            return dicRes;
        }
        /// <summary>
        /// 删除小区参考系
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> DeleteSetSmallAreaReference(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // Only the id and the control value are needed; validation failures here throw
            // ConcurrencyException, unlike the add and update methods.
            string[] strKeys1 = new string[] { "REFERENCE_ID", "UPDATE_CONTROL_ID" };
                string[] strKeyDes1 = new string[] { "小区ID", "并发控制字段" };
               string strMsg1 = DCapRuleHelper.CheckValue(dicParam, strKeys1, strKeyDes1);
            if (strMsg1.Length > 0)
            {
                throw new ConcurrencyException(strMsg1);
            }

            IDictionary<string, object> dicRes = new Dictionary<string, object>();
            StringBuilder str = new StringBuilder();
            int count = 0;
            //1、删除小区参考系
            
                str.Append(@"DELETE T_VE_CAP_BASE_REFERENCE_SYS 
                    WHERE REFERENCE_ID=@REFERENCE_ID 
                    AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
                count = SqlQueryParser.Update(str.ToString(), dicParam, tran, strKeys1);
            
            // A failed delete reports with the same "save" wording as the save method.
            if (count <= 0)
            {
                throw new ConcurrencyException("保存小区参考系失败！");
            }
            dicRes[MessageType.消息返回标记] = "1";
            dicRes[MessageType.用户提醒信息] = "保存小区参考系成功！";
            return dicRes;
        }
    }
}
