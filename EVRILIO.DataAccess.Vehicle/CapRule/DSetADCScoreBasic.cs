/*
 * Reads and saves the KPI base-score rows used by the ADC scoring settings. QuerySetADCScoreBasic
 * lists each KPI that has a code next to its score row, and adds optional filters whose values go
 * into a separate bind dictionary. SaveSetADCScoreBasic inserts or updates one score row, chosen
 * by ADDFLAG, after CheckValue confirms the required keys. An update succeeds only while the
 * caller's UPDATE_CONTROL_ID still matches the stored row. Every failure the save detects itself,
 * from a missing key to zero affected rows, is raised as a ConcurrencyException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.Common;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;

namespace EVRILIO.DataAccess.Vehicle.CapRule
{
    /// <summary>
    /// 设置ADC评分基础数据设置
    /// </summary>
    public class DSetADCScoreBasic
    {
        /// <summary>
        /// 查询设置ADC评分基础数据设置
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QuerySetADCScoreBasic(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            // dic collects only the filter values actually used. Its keys must equal the @
            // placeholder names added to the parser, because Query binds by those names.
            IDictionary<string, string> dic = new Dictionary<string, string>();
            StringBuilder sb = new StringBuilder();
            SqlQueryParser parser = new SqlQueryParser();
            // The LEFT JOIN keeps each KPI that has a code even when it has no score row; in that
            // case every bk column comes back null. WHERE 1=1 lets each optional filter below
            // begin with AND.
            sb.Append(@"SELECT bk.BASE_KPISCORE_ID,
                    KPIS.KPIS_CODE,
                    KPIS.KPIS_NAME,
                    bk.BASE_VALUE,
                    bk.PROGRAM_SCORE,
                    bk.REMARK1,
                    bk.REMARK2,
                    bk.REMARK3,
                    bk.IS_ENABLE,
                    bk.UPDATE_CONTROL_ID,
                    bk.TRANS_STATUS
                    FROM T_VE_CAP_KPIS KPIS
					LEFT JOIN T_VE_CAP_BASE_KPISCORE bk ON BK.KPIS_CODE=KPIS.KPIS_CODE 
                    WHERE 1=1
					AND KPIS.KPIS_CODE IS NOT NULL");
            parser.Clear();
            parser = parser.Sql(sb.ToString());

            // A key that is present with an empty value adds no filter, so leaving a field blank
            // widens the search instead of matching empty values.
            if (dicParam.ContainsKey("BASE_KPISCORE_ID") && !string.IsNullOrEmpty(dicParam["BASE_KPISCORE_ID"].ToString()))
            {
                parser = parser.Sql("BASE_KPISCORE_ID", " AND BASE_KPISCORE_ID=@BASE_KPISCORE_ID", DbDataType.VarChar);
                dic.Add("BASE_KPISCORE_ID", dicParam["BASE_KPISCORE_ID"].ToString());
            }
            if (dicParam.ContainsKey("KPIS_CODE") && !string.IsNullOrEmpty(dicParam["KPIS_CODE"].ToString()))
            {
                parser = parser.Sql("KPIS_CODE", " AND KPIS.KPIS_CODE =@KPIS_CODE", DbDataType.VarChar);
                dic.Add("KPIS_CODE", dicParam["KPIS_CODE"].ToString());
            }
            if (dicParam.ContainsKey("KPIS_NAME") && !string.IsNullOrEmpty(dicParam["KPIS_NAME"].ToString()))
            {
                // The name is matched with LIKE in the PreAndSub wildcard style, so a partial name
                // finds rows; the equality filters bind their values as given.
                parser = parser.Like("KPIS_NAME", " AND KPIS.KPIS_NAME LIKE @KPIS_NAME", PercentSignStyle.PreAndSub);
                dic.Add("KPIS_NAME", dicParam["KPIS_NAME"].ToString());
            }
            if (dicParam.ContainsKey("BASE_VALUE") && !string.IsNullOrEmpty(dicParam["BASE_VALUE"].ToString()))
            {
                // The number is compared as text. TO_CHAR with 'fm00000000.0000' writes eight
                // integer and four decimal digits, so 12.5 becomes '00000012.5000' and an input of
                // '12.5' matches it. Because this filters a LEFT JOINed column, KPIs without a
                // score row drop out once the filter is given.
                parser = parser.Like("BASE_VALUE", " AND TO_CHAR(BASE_VALUE,'fm00000000.0000') LIKE @BASE_VALUE", PercentSignStyle.PreAndSub);
                dic.Add("BASE_VALUE", dicParam["BASE_VALUE"].ToString());
            }
            if (dicParam.ContainsKey("PROGRAM_SCORE") && !string.IsNullOrEmpty(dicParam["PROGRAM_SCORE"].ToString()))
            {
                parser = parser.Like("PROGRAM_SCORE", " AND TO_CHAR(PROGRAM_SCORE,'fm00000000.0000') LIKE @PROGRAM_SCORE", PercentSignStyle.PreAndSub);
                dic.Add("PROGRAM_SCORE", dicParam["PROGRAM_SCORE"].ToString());
            }
            if (dicParam.ContainsKey("UPDATE_CONTROL_ID") && !string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"].ToString()))
            {
                // These are equality clauses, so the value is bound as given, without wildcards.
                parser = parser.Sql("UPDATE_CONTROL_ID", " AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID", DbDataType.VarChar);
                dic.Add("UPDATE_CONTROL_ID", dicParam["UPDATE_CONTROL_ID"].ToString());
            }
            if (dicParam.ContainsKey("TRANS_STATUS") && !string.IsNullOrEmpty(dicParam["TRANS_STATUS"].ToString()))
            {
                parser = parser.Sql("TRANS_STATUS", " AND TRANS_STATUS=@TRANS_STATUS", DbDataType.VarChar);
                dic.Add("TRANS_STATUS", dicParam["TRANS_STATUS"].ToString());
            }
            // Query binds dic, not dicParam, so any dicParam key without a matching branch above
            // has no effect on the result.
            var dt = parser.Query(dic);

            // Callers read the rows from the "DT_RESULT" entry of the returned dictionary.
            dicResult.Add("DT_RESULT", dt);
            return dicResult;
        }

        /// <summary>
        /// 保存设置ADC评分基础数据设置
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> SaveSetADCScoreBasic(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            int iResult = 0;
            string[] strKeys;
            string[] msgs;
            string result;
            #region 新增
            // ADDFLAG "1" inserts and "2" updates. A missing flag or any other value falls through
            // to the final else and throws.
            if (dicParam.ContainsKey("ADDFLAG") && dicParam["ADDFLAG"].ToString() == "1")
            {

                #region 非空验证
                // An insert requires only KPIS_CODE and USER_ID, so KPIS_NAME, BASE_VALUE and
                // PROGRAM_SCORE may be absent or empty. strKeys and msgs are paired by position,
                // so both arrays must keep the same length and order.
                strKeys = new string[]{
                            "KPIS_CODE",
                            "USER_ID"
                        };
                msgs = new string[] 
                {
                                "KPI指标编码",
                                "最后更新人员"
                                
                };
                // Any missing field stops the save before the database is touched. The message has
                // one line for each missing field.
                result = CheckValue(dicParam, strKeys, msgs);
                if (result.Length > 0)
                {
                    throw new ConcurrencyException(result);
                }
                #endregion

                // SYS_GUID creates the new row id in the database, so the caller does not supply
                // BASE_KPISCORE_ID. IS_ENABLE is fixed at '1', and USER_ID fills both CREATOR and
                // MODIFIER.
                string strSQL = @"INSERT INTO T_VE_CAP_BASE_KPISCORE(
					BASE_KPISCORE_ID,
					KPIS_CODE,
					KPIS_NAME,
					BASE_VALUE,
					PROGRAM_SCORE,
					IS_ENABLE,
					CREATOR,
					MODIFIER
					)VALUES(
					SYS_GUID(),
					@KPIS_CODE,
					@KPIS_NAME,
					@BASE_VALUE,
					@PROGRAM_SCORE,
					'1',
					@USER_ID,
					@USER_ID
					)";
                // The trailing names are the dictionary keys that match the statement's
                // placeholders. iResult holds the count that Update returns, and it is checked
                // after both branches.
                iResult = SqlQueryParser.Update(strSQL, dicParam, tran, "KPIS_CODE", "KPIS_NAME", "BASE_VALUE", "PROGRAM_SCORE", "USER_ID");
            }
            #endregion

            #region 更新
            else if (dicParam.ContainsKey("ADDFLAG") && dicParam["ADDFLAG"].ToString() == "2")
            {
                #region 非空验证
                // An update needs all six keys, including the UPDATE_CONTROL_ID the caller last
                // read. The same array is passed below as the list of names to bind.
                strKeys = new string[]{
                            "BASE_KPISCORE_ID",
                            "KPIS_NAME",
                            "BASE_VALUE",
                            "PROGRAM_SCORE",
                            "UPDATE_CONTROL_ID",
                            "USER_ID"
                        };
                msgs = new string[] 
                {
                                "KPI评分基础数据ID",
                                "KPI指标名称",
                                "基准值",
                                "项目分值",
                                "并发控制字段",
                                "最后更新人员"
                                
                };
                result = CheckValue(dicParam, strKeys, msgs);
                if (result.Length > 0)
                {
                    throw new ConcurrencyException(result);
                }
                #endregion
                // The WHERE clause matches only while UPDATE_CONTROL_ID still holds the caller's
                // value, and the same statement resets that column to its default. If another save
                // changed the row first, no row matches, iResult stays 0 and the branch below
                // throws. IS_ENABLE is left unchanged.
                iResult = SqlQueryParser.Update(@"UPDATE T_VE_CAP_BASE_KPISCORE SET 
                    KPIS_NAME=@KPIS_NAME,
                    BASE_VALUE=@BASE_VALUE,
                    PROGRAM_SCORE=@PROGRAM_SCORE,
                    /*IS_ENABLE=@IS_ENABLE,*/
                    MODIFIER=@USER_ID,
                    UPDATE_CONTROL_ID=DEFAULT,
                    LAST_UPDATED_DATE=DEFAULT
                    WHERE BASE_KPISCORE_ID=@BASE_KPISCORE_ID 
                    AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID", dicParam, tran,
                                       strKeys);
            }
            #endregion

            else
            {
                // This branch is reached when ADDFLAG is missing or is neither "1" nor "2".
                throw new ConcurrencyException("保存ADC评分基础数据设置失败！");
            }

            // Zero affected rows, such as from a stale UPDATE_CONTROL_ID or an unknown
            // BASE_KPISCORE_ID, counts as failure. On success the return flag is set to "1" and a
            // user message is added.
            if (iResult > 0)
            {
                dicResult[MessageType.消息返回标记] = "1";
                dicResult[MessageType.用户提醒信息] = "保存ADC评分基础数据设置成功！";
            }
            else
            {
                throw new ConcurrencyException("保存ADC评分基础数据设置失败！");
            }

            return dicResult;

        }
        /// <summary>
        /// 检查必填参数
        /// </summary>
        /// <param name="dicParam">参数</param>
        /// <param name="keys">必填Key</param>
        /// <param name="msgs">提示</param>
        /// <returns></returns>
        private string CheckValue(IDictionary<string, object> dicParam, string[] keys, string[] msgs)
        {
            StringBuilder sbResult = new StringBuilder();
            // Returns an empty string when every required key holds a non-empty value. Otherwise
            // it returns one line per failing key, taken from the matching msgs entry: an insert
            // without USER_ID gives "参数：最后更新人员为空" followed by CRLF. A null or empty dicParam gives
            // "参数为空" instead.
            if (dicParam != null && dicParam.Keys.Count > 0)
            {
                // With no keys, or with keys and msgs of different lengths, nothing is checked,
                // and the empty result reads as success to the callers above.
                if (keys == null || keys.Count() == 0 || keys.Count() != msgs.Count())
                {
                    return sbResult.ToString();
                }
                for (int i = 0; i < keys.Count(); i++)
                {
                    if (!dicParam.ContainsKey(keys[i].ToString()) || (dicParam.ContainsKey(keys[i].ToString()) && string.IsNullOrEmpty(dicParam[keys[i].ToString()].ToString())))
                        sbResult.Append(string.Format("参数：{0}为空\r\n", msgs[i].ToString()));
                }
            }
            else
                sbResult.Append("参数为空");
            return sbResult.ToString();
        }

        /// <summary>
        /// 循环加入参数
        /// </summary>
        /// <param name="dicParam"></param>
        /// <param name="keys"></param>
        /// <param name="dic"></param>
        /// <param name="str"></param>
        /// <returns></returns>
        private IDictionary<string, string> AddQueryParam(IDictionary<string, object> dicParam, string[] keys, out IDictionary<string, string> dic, out string str)
        {
            // The clause text is kept both under the "RESULT" key of the returned dictionary and
            // in the out string str.
            IDictionary<string, string> dicResult = new Dictionary<string, string>();
            StringBuilder sbResult = new StringBuilder();
            dicResult.Add("RESULT", sbResult.ToString());

            dic = new Dictionary<string, string>();
            str = sbResult.ToString();

            if (dicParam != null
                && dicParam.Keys.Count > 0)
            {
                IEnumerable<string> ss = null;
                // With no keys the method returns early. dic is then the fresh empty dictionary
                // from above, str is empty, and the returned dictionary holds only an empty
                // RESULT.
                if (keys == null || keys.Count() == 0)
                {
                    return dicResult;
                }
                else
                {
                    ss = keys;
                }


                foreach (var s in ss)
                {
                    #region 循环赋值
                    if (dicParam.ContainsKey(s) && string.IsNullOrEmpty(dicParam[s].ToString()))
                    {
                        // Each clause has the form " AND KEY=@KEY", so the key also serves as its
                        // placeholder name.
                        sbResult.Append(" AND ");
                        sbResult.Append(s);
                        sbResult.Append("=@");
                        sbResult.Append(s);
                        dicResult.Add(s, dicParam[s].ToString());
                    }
                    #endregion
                }
                dicResult["RESULT"] = sbResult.ToString();
            }
            // On the normal path dic refers to the same dictionary that is returned, not to a
            // copy.
            dic = dicResult;
            str = sbResult.ToString();
            return dicResult;
        }
    }
}
