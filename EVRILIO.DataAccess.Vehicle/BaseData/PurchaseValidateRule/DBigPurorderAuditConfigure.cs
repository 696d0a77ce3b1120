/*
 * Stores and reads bulk purchase order audit settings: an on/off switch kept as system parameter
 * SYS_VE_PV_00001 through DSysInfoConfigure, and per-dealer rows in T_VE_DB_BIG_PURORDER_AUDIT
 * keyed by vehicle configuration, body colour, interior colour and brand. QueryBigPurorderAudit
 * lists configuration/colour combinations and then, with one extra query per row, attaches
 * comma-joined dealer IDs, dealer names, audit IDs and update-control IDs. SaveBigPurorderAudit
 * disables the enabled rows for one combination and brand, then inserts one enabled row per dealer
 * in DLR_ID_LIST, all inside the caller's transaction. CheckBigPurorderAudit reads the switch
 * first and looks for a dealer row only when the switch value is "1". Every method takes its
 * inputs as a string dictionary with fixed key names.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;

using EVRILIO.DataAccess.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.BaseData.PurchaseValidateRule
{
    public class DBigPurorderAuditConfigure
    {
        #region SQL PATH
        /// <summary>
        /// Prefix for SQL statements looked up by name through DBHelper.QueryDataFromConfig; the
        /// two private helpers join it with a statement name to form the full lookup key.
        /// </summary>
        private readonly string SQLPATH = "CYVATRA/整车管理/基础数据/大宗采购单设置/";
        #endregion

        #region 查询大宗采购单审核开关
        /// <summary>
        /// 查询大宗采购单审核开关
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicParameter"></param>
        /// <returns></returns>
        public IDictionary<string, string> QueryBigPurorderAuditSwitch(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            if (dicParameter == null)
            {
                throw new DataAccessException("参数dicParameter不能为空");
            }

            if (!dicParameter.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParameter["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("参数CAR_BRAND_CODE不能为空");
            }

            // Writes DLR_ID and PARAMETER_CODE into the dictionary the caller passed, so the
            // caller sees both keys after the call. The switch is read under
            // StaticConstant.MAIN_ID, not under any dealer.
            dicParameter["DLR_ID"] = StaticConstant.MAIN_ID;

            dicParameter["PARAMETER_CODE"] = "SYS_VE_PV_00001";

            // Only row 0 is read below, so if several rows match, the first one returned wins.
            DataTable dtSwitch = DSysInfoConfigure.QuerySysInfoByCode(tran, dicParameter);

            // An empty or missing result throws instead of returning a dictionary. When this
            // method returns, the dictionary always holds SwitchValue and UPDATE_CONTROL_ID.
            if (dtSwitch != null && dtSwitch.Rows != null && dtSwitch.Rows.Count > 0)
            {
                IDictionary<string, string> result = new Dictionary<string, string>();
                result[MessageType.消息返回标记] = "1";
                result[MessageType.用户提醒信息] = "查询大宗采购单审核开关成功！";
                result["SwitchValue"] = dtSwitch.Rows[0]["PARAMETER_VALUE"].ToString();
                // Returned so the caller can send it back as UPDATE_CONTROL_ID when it calls
                // UpdateBigPurorderAuditSwitch.
                result["UPDATE_CONTROL_ID"] = dtSwitch.Rows[0]["UPDATE_CONTROL_ID"].ToString();
                return result;
            }
            else
            {
                throw new DataAccessException("查询结果为空");
            }
        }
        #endregion

        #region 修改大宗采购单审核开关
        /// <summary>
        /// 修改大宗采购单审核开关
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicParameter"></param>
        public void UpdateBigPurorderAuditSwitch(DbTransaction tran
                                                , IDictionary<string, string> dicParameter)
        {
            // The query above accepts any transaction value. This update refuses a null one.
            if (tran == null)
            {
                throw new DataAccessException("数据库事务不能为空");
            }

            if (dicParameter == null)
            {
                throw new DataAccessException("参数dicParameter不能为空");
            }

            if (!dicParameter.ContainsKey("PARAMETER_VALUE") || string.IsNullOrEmpty(dicParameter["PARAMETER_VALUE"]))
            {
                throw new DataAccessException("参数PARAMETER_VALUE不能为空");
            }

            if (!dicParameter.ContainsKey("MODIFIER") || string.IsNullOrEmpty(dicParameter["MODIFIER"]))
            {
                throw new DataAccessException("参数MODIFIER不能为空");
            }

            if (!dicParameter.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParameter["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("参数CAR_BRAND_CODE不能为空");
            }

            // Must be the UPDATE_CONTROL_ID that QueryBigPurorderAuditSwitch returned. This method
            // only checks that it is present and passes it on to DSysInfoConfigure.UpdateSysInfo.
            if (!dicParameter.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParameter["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("参数UPDATE_CONTROL_ID不能为空");
            }

            // Sets the same parameter code and DLR_ID that the query uses, so the update targets
            // the record the query read. Any values the caller put under these keys are
            // overwritten.
            dicParameter["PARAMETER_CODE"] = "SYS_VE_PV_00001";

            dicParameter["DLR_ID"] = StaticConstant.MAIN_ID;

            DSysInfoConfigure.UpdateSysInfo(tran, dicParameter);
        }
        #endregion

        #region 查询专营店大宗采购单审核设置查询
        /// <summary>
        /// 查询专营店大宗采购单审核设置查询
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicParameter"></param>
        private IDictionary<string, string> QueryBigPurorderAuditOrgCarConfigId(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // Reads one column of IDs and turns it into a quoted, comma-separated list for the
            // #ORG_CAR_CONFIG_ID_LIST# key.
            DataTable dtParam = DBHelper.QueryDataFromConfig(string.Format("{0}{1}", this.SQLPATH, "查询专营店大宗采购单审核设置-产品ID列表"), dicParameter, tran);

            StringBuilder stbOrgCarConfigList = new StringBuilder();

            // If no rows come back, the builder stays empty and the key is set to an empty string.
            if (dtParam != null && dtParam.Rows != null && dtParam.Rows.Count > 0 && dtParam.Rows[0] != null)
            {
                for (int i = 0; i < dtParam.Rows.Count; i++)
                {
                    // The comma goes before every value except the first. For example, rows "A",
                    // "B" and "C" give 'A','B','C'.
                    if (i == 0)
                    {
                        stbOrgCarConfigList.AppendFormat("'{0}'", dtParam.Rows[i][0].ToString());
                    }
                    else
                    {
                        stbOrgCarConfigList.AppendFormat(",'{0}'", dtParam.Rows[i][0].ToString());
                    }
                }
            }

            // The list is stored in the dictionary that ObjectExtentions.DicConstruct builds from
            // dicParameter, and that dictionary is what the method returns.
            IDictionary<string, string> result = ObjectExtentions.DicConstruct(dicParameter);

            result["#ORG_CAR_CONFIG_ID_LIST#"] = stbOrgCarConfigList.ToString();

            return result;
        }
        #endregion

        #region 拆分查询结果
        /// <summary>
        /// 拆分查询结果
        /// </summary>
        /// <returns>查询结果</returns>
        private DataTable QueryBigPurorderAuditByOrgCarConfigId(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // Collapses rows that share an ORG_CAR_CONFIG_ID into the first such row by appending
            // each later row's list columns to it.
            DataTable dtParam = DBHelper.QueryDataFromConfig(string.Format("{0}{1}", this.SQLPATH, "查询专营店大宗采购单审核设置"), dicParameter, tran);

            if (dtParam != null && dtParam.Rows != null && dtParam.Rows.Count > 0 && dtParam.Rows[0] != null)
            {
                //所有的专营店列表
                List<string> dlrIDList = new List<string>();
                //组成数组后的专营店列表
                List<string> dlrIDListAll = new List<string>();
                //删除数据列表
                List<DataRow> deleteList = new List<DataRow>();
                // Holds the most recent row whose ORG_CAR_CONFIG_ID was seen for the first time.
                // Later duplicates append to this row, so rows with the same ID must come one
                // after another for each merge to land on the matching row.
                DataRow lastDataRow = null;

                foreach (DataRow row in dtParam.Rows)
                {
                    if (dlrIDList.Contains(row["ORG_CAR_CONFIG_ID"].ToString()))
                    {
                        //删除当前行
                        deleteList.Add(row);

                        // A duplicate with an empty audit-ID list is still removed, but nothing
                        // from it is merged. For example, a kept row with audit list "a1" and a
                        // duplicate with "a2" leaves "a1,a2", and the dealer, update-control and
                        // name lists grow the same way.
                        if (!string.IsNullOrEmpty(row["BIG_PURORDER_AUDIT_ID_LIST"].ToString()))
                        {
                            lastDataRow["BIG_PURORDER_AUDIT_ID_LIST"] = string.Format("{0},{1}", lastDataRow["BIG_PURORDER_AUDIT_ID_LIST"], row["BIG_PURORDER_AUDIT_ID_LIST"]);
                            lastDataRow["DLR_ID_LIST"] = string.Format("{0},{1}", lastDataRow["DLR_ID_LIST"], row["DLR_ID_LIST"]);
                            lastDataRow["UPDATE_CONTROL_ID_LIST"] = string.Format("{0},{1}", lastDataRow["UPDATE_CONTROL_ID_LIST"], row["UPDATE_CONTROL_ID_LIST"]);
                            lastDataRow["DLR_SHORT_NAME_LIST"] = string.Format("{0},{1}", lastDataRow["DLR_SHORT_NAME_LIST"], row["DLR_SHORT_NAME_LIST"]);
                        }
                    }
                    else
                    {
                        dlrIDList.Add(row["ORG_CAR_CONFIG_ID"].ToString());

                        lastDataRow = row;
                    }
                }

                // Rows are removed only after the loop. Removing them while the foreach above is
                // walking dtParam.Rows would change the collection during enumeration and throw.
                foreach (DataRow row in deleteList)
                {
                    dtParam.Rows.Remove(row);
                }
            }

            return dtParam;
        }
        #endregion

        #region 查询大宗采购单审核
        /// <summary>
        /// 查询大宗采购单审核
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicParameter">查询条件集合</param>
        /// <returns>查询结果集合</returns>
        public IDictionary<string, object> QueryBigPurorderAudit(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // Starts empty. On the paged paths this is replaced by the dictionary QueryPage
            // returns, so its other keys also reach the caller.
            IDictionary<string, object> result = new Dictionary<string, object>();

            DataTable dt = null;
            SqlQueryParser sqlParser = null;

            #region 设定查询SQL条件（有DLR_ID_LIST）
            // Only the presence of the key decides the branch, even if its value is empty. With
            // the key present, combinations come from enabled audit rows of the chosen dealers;
            // without it, every combination in V_VE_BASE_CARTYPECONFIGCOLOR is listed.
            if (dicParameter.ContainsKey("DLR_ID_LIST"))
            {
                sqlParser = new SqlQueryParser();

                // Opens an inner SELECT DISTINCT over enabled audit rows joined to dealers. Every
                // fragment appended up to the ORDER BY below becomes a condition on alias A inside
                // that subquery.
                sqlParser.Sql(@"SELECT 0 AS IS_SELECTED,
                                   N.CAR_BRAND_CN /*品牌名称*/,
                                   N.CAR_BRAND_CODE /*品牌编码*/,
                                   N.BASE_SERIES_CODE /*基准车系编码*/,
                                   N.CAR_SERIES_CNCODE CAR_SERIES_NAME /*车系名称*/,
                                   N.CAR_SERIES_CODE /*车系编码*/,
                                   N.BASE_SERIES_CNCODE BASE_SERIES_NAME /*基准车系名称*/,
                                   N.SPEED_TYPE_CN /*车型*/,
                                   N.SMALL_CAR_TYPE_CODE /*车型ID*/,
                                   N.CAR_CONFIG_ID /*车型配置ID*/,
                                   N.CAR_CONFIG_CODE /*车型配置编码（18位码）*/,
                                   N.CAR_COLOR_ID /*车身颜色ID*/,
                                   N.CAR_COLOR_NAMECODE CAR_COLOR_NAME /*颜色名称*/,
                                   N.CAR_INCOLOR_ID /*内饰颜色ID*/,
                                   N.CAR_INCOLOR_NAMECODE CAR_INCOLOR_NAME /*内饰色名称*/
                              FROM (SELECT DISTINCT A.CAR_CONFIG_ID, A.CAR_COLOR_ID, A.CAR_INCOLOR_ID
                                      FROM T_VE_DB_BIG_PURORDER_AUDIT A
                                     INNER JOIN T_MDM_ORG_DLR B ON A.DLR_ID = B.DLR_ID
                                     WHERE A.IS_ENABLE = '1' ");

                //获取专营店数据
                if (dicParameter.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParameter["DLR_ID"]))
                {
                    // Builds a condition on A.DLR_ID from the caller's DLR_ID value using
                    // StringHelper.GetQueryConditionUseOr.
                    sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParameter["DLR_ID"], "A.DLR_ID", 600));
                }
                else
                {
                    // With no DLR_ID, the dealer set comes from DCommonRule.QueryUserDealer for
                    // USER_ID, narrowed by brand when given. USER_ID must be present here, or the
                    // dictionary indexer throws KeyNotFoundException.
                    IDictionary<string, string> dic = new Dictionary<string, string>();
                    dic["USER_ID"] = dicParameter["USER_ID"];
                        
                    if (dicParameter.ContainsKey("CAR_BRAND_CODE"))
                    {
                        dic["CAR_BRAND_CODE"] = dicParameter["CAR_BRAND_CODE"];
                    }

                    DCommonRule dCommonRule = new DCommonRule();

                    string strDlrIdList = dCommonRule.QueryUserDealer(dic);

                    sqlParser.Sql(StringHelper.GetQueryConditionUseOr(strDlrIdList, "A.DLR_ID", 600));
                }

                sqlParser.Sql("CAR_BRAND_CODE", "   AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.NVarChar);

                #region 车型配置ID
                if (dicParameter.ContainsKey("CAR_CONFIG_ID_LIST") && !string.IsNullOrEmpty(dicParameter["CAR_CONFIG_ID_LIST"]))
                {
                    sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParameter["CAR_CONFIG_ID_LIST"], "A.CAR_CONFIG_ID", 600));
                }
                #endregion

                #region 专营店设置
                // This dealer condition is appended after the one above, so both appear in the
                // subquery's WHERE. If DLR_ID_LIST is present but empty, the else branch looks up
                // the user's dealers again, this time without the brand filter.
                if (dicParameter.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParameter["DLR_ID_LIST"]))
                {
                    sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParameter["DLR_ID_LIST"], "A.DLR_ID", 600));
                }
                //获取专营店数据
                else
                {
                    IDictionary<string, string> dic = new Dictionary<string, string>();
                    dic["USER_ID"] = dicParameter["USER_ID"];
                     
                    DCommonRule dCommonRule = new DCommonRule();

                    string strDlrIdList = dCommonRule.QueryUserDealer(dic);

                    sqlParser.Sql(StringHelper.GetQueryConditionUseOr(strDlrIdList, "A.DLR_ID", 600));
                }
                #endregion

                #region 车身颜色
                if (dicParameter.ContainsKey("CAR_COLOR_ID_LIST") && !string.IsNullOrEmpty(dicParameter["CAR_COLOR_ID_LIST"]))
                {
                    sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParameter["CAR_COLOR_ID_LIST"], "A.CAR_COLOR_ID", 600));
                }
                #endregion

                #region 内饰色
                if (dicParameter.ContainsKey("CAR_INCOLOR_ID_LIST") && !string.IsNullOrEmpty(dicParameter["CAR_INCOLOR_ID_LIST"]))
                {
                    sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParameter["CAR_INCOLOR_ID_LIST"], "A.CAR_INCOLOR_ID", 600));
                }
                #endregion

                // Closes the subquery as M and joins the view on all three IDs to pick up the
                // brand, series, model and colour names. Combinations missing from the view drop
                // out.
                sqlParser.Sql(@"  ORDER BY A.CAR_CONFIG_ID, A.CAR_COLOR_ID, A.CAR_INCOLOR_ID) M
                        INNER JOIN V_VE_BASE_CARTYPECONFIGCOLOR N ON M.CAR_CONFIG_ID =
                                                                    N.CAR_CONFIG_ID
                                                                AND M.CAR_COLOR_ID =
                                                                    N.CAR_COLOR_ID
                                                                AND M.CAR_INCOLOR_ID =
                                                                    N.CAR_INCOLOR_ID
                       ORDER BY N.CAR_BRAND_CN,
                                N.CAR_BRAND_CODE,
                                N.BASE_SERIES_CODE,
                                N.CAR_SERIES_CNCODE,
                                N.CAR_SERIES_CODE,
                                N.BASE_SERIES_CNCODE,
                                N.SPEED_TYPE_CN,
                                N.SMALL_CAR_TYPE_CODE,
                                N.CAR_CONFIG_ID,
                                N.CAR_CONFIG_CODE,
                                N.CAR_COLOR_ID,
                                N.CAR_COLOR_NAMECODE,
                                N.CAR_INCOLOR_ID,
                                N.CAR_INCOLOR_NAMECODE ");
                // dtAll must be present; a missing key throws. "true" returns the whole table. Any
                // other value goes through QueryPage, whose dictionary becomes result and holds
                // the page under DT_RESULT.
                if (dicParameter["dtAll"] == "true")
                {
                    dt = sqlParser.Query(dicParameter);
                }
                else
                {
                    result = sqlParser.QueryPage(dicParameter);

                    dt = result["DT_RESULT"] as DataTable;
                }
            }
            #endregion
            #region 设定查询SQL条件（无DLR_ID_LIST）
            else
            {
                // Without DLR_ID_LIST there is no dealer filtering: the rows come straight from
                // the view, narrowed only by brand and the optional ID lists.
                sqlParser = new SqlQueryParser();

                sqlParser.Sql(@"SELECT 0 AS IS_SELECTED,
                                A.CAR_BRAND_CN /*品牌名称*/,
                                A.CAR_BRAND_CODE /*品牌编码*/,
                                A.BASE_SERIES_CODE /*基准车系编码*/,
                                A.CAR_SERIES_CNCODE CAR_SERIES_NAME /*车系名称*/,
                                A.CAR_SERIES_CODE /*车系编码*/,
                                A.BASE_SERIES_CNCODE BASE_SERIES_NAME /*基准车系名称*/,
                                A.SPEED_TYPE_CN /*车型*/,
                                A.SMALL_CAR_TYPE_CODE /*车型ID*/,
                                A.CAR_CONFIG_ID /*车型配置ID*/,
                                A.CAR_CONFIG_CODE /*车型配置编码（18位码）*/,
                                A.CAR_COLOR_ID /*车身颜色ID*/,
                                A.CAR_COLOR_NAMECODE CAR_COLOR_NAME /*颜色名称*/,
                                A.CAR_INCOLOR_ID /*内饰颜色ID*/,
                                A.CAR_INCOLOR_NAMECODE CAR_INCOLOR_NAME /*内饰色名称*/
                            FROM V_VE_BASE_CARTYPECONFIGCOLOR A
                            WHERE 1 = 1 ");

                // The column is unqualified here because the view is the only table in this query.
                sqlParser.Sql("CAR_BRAND_CODE", "   AND CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.NVarChar);

                #region 车型配置ID
                if (dicParameter.ContainsKey("CAR_CONFIG_ID_LIST") && !string.IsNullOrEmpty(dicParameter["CAR_CONFIG_ID_LIST"]))
                {
                    sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParameter["CAR_CONFIG_ID_LIST"], "A.CAR_CONFIG_ID", 600));
                }
                #endregion

                #region 车身颜色
                if (dicParameter.ContainsKey("CAR_COLOR_ID_LIST") && !string.IsNullOrEmpty(dicParameter["CAR_COLOR_ID_LIST"]))
                {
                    sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParameter["CAR_COLOR_ID_LIST"], "A.CAR_COLOR_ID", 600));
                }
                #endregion

                #region 内饰色
                if (dicParameter.ContainsKey("CAR_INCOLOR_ID_LIST") && !string.IsNullOrEmpty(dicParameter["CAR_INCOLOR_ID_LIST"]))
                {
                    sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParameter["CAR_INCOLOR_ID_LIST"], "A.CAR_INCOLOR_ID", 600));
                }
                #endregion

                sqlParser.Sql(@" ORDER BY A.CAR_BRAND_CN,
                                A.CAR_BRAND_CODE,
                                A.BASE_SERIES_CODE,
                                A.CAR_SERIES_CNCODE,
                                A.CAR_SERIES_CODE,
                                A.BASE_SERIES_CNCODE,
                                A.SPEED_TYPE_CN,
                                A.SMALL_CAR_TYPE_CODE,
                                A.CAR_CONFIG_ID,
                                A.CAR_CONFIG_CODE,
                                A.CAR_COLOR_ID,
                                A.CAR_COLOR_NAMECODE,
                                A.CAR_INCOLOR_ID,
                                A.CAR_INCOLOR_NAMECODE ");
                if (dicParameter["dtAll"] == "true")
                {
                    dt = sqlParser.Query(dicParameter);
                }
                else
                {
                    result = sqlParser.QueryPage(dicParameter);

                    // The table is taken only when DT_RESULT holds a value; otherwise dt stays
                    // null.
                    if (result["DT_RESULT"] != null)
                    {
                        dt = result["DT_RESULT"] as DataTable;
                    }
                }
            }
            #endregion

            #region 编辑的数据查询专营店大宗采购单审核设置
            // Adds four columns to hold each row's comma-joined dealer data, filled in the loop
            // below. This runs before the null check that follows.
            dt.Columns.Add("DLR_ID_LIST");
            dt.Columns.Add("DLR_SHORT_NAME_LIST");
            dt.Columns.Add("BIG_PURORDER_AUDIT_ID_LIST");
            dt.Columns.Add("UPDATE_CONTROL_ID_LIST");

            //获取专营店数据
            DataTable dtDlr = null;

            // An empty page skips the per-row lookups, and the added columns stay empty.
            if (dt != null && dt.Rows.Count > 0)
            {
                string dlrId = "";
                string dlrShortName = "";
                string bigPurorderAuditId = "";
                string updateControlId = "";

                // Runs one extra query per row in dt; a page of 20 combinations issues 20 more
                // queries.
                foreach (DataRow drTemp in dt.Rows)
                {
                    // Reset for every row so that one combination's dealers do not carry into the
                    // next.
                    dlrId = "";
                    dlrShortName = "";
                    bigPurorderAuditId = "";
                    updateControlId = "";

                    // Built from dicParameter so that CAR_BRAND_CODE and the other caller keys
                    // stay in place, then the row's three IDs are added, trimmed, as exact-match
                    // parameters.
                    IDictionary<string, string> dicDlr = ObjectExtentions.DicConstruct(dicParameter);
                    dicDlr["CAR_CONFIG_ID"] = drTemp["CAR_CONFIG_ID"].ToString().Trim();
                    dicDlr["CAR_COLOR_ID"] = drTemp["CAR_COLOR_ID"].ToString().Trim();
                    dicDlr["CAR_INCOLOR_ID"] = drTemp["CAR_INCOLOR_ID"].ToString().Trim();

                    #region 设定查询SQL条件
                    sqlParser = new SqlQueryParser();

                    // This lookup has no dealer condition. It lists every enabled dealer row for
                    // the combination, even when the outer query was limited by DLR_ID or
                    // DLR_ID_LIST.
                    sqlParser.Sql(@"SELECT A.DLR_ID,   
                                        B.DLR_SHORT_NAME,           
                                        A.BIG_PURORDER_AUDIT_ID,
                                        A.UPDATE_CONTROL_ID
                                    FROM T_VE_DB_BIG_PURORDER_AUDIT A, 
                                        T_MDM_ORG_DLR              B
                                    WHERE A.DLR_ID = B.DLR_ID
                                    AND A.IS_ENABLE = '1'  ");

                    sqlParser.Sql("CAR_BRAND_CODE", "   AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.NVarChar);

                    #region 车型配置ID
                    sqlParser.Sql("CAR_CONFIG_ID", " AND A.CAR_CONFIG_ID = @CAR_CONFIG_ID", DbDataType.NVarChar);
                    #endregion

                    #region 车身颜色ID
                    sqlParser.Sql("CAR_COLOR_ID", " AND A.CAR_COLOR_ID = @CAR_COLOR_ID", DbDataType.NVarChar);
                    #endregion

                    #region 内饰色ID
                    sqlParser.Sql("CAR_INCOLOR_ID", " AND A.CAR_INCOLOR_ID = @CAR_INCOLOR_ID", DbDataType.NVarChar);
                    #endregion
                    #endregion

                    // Runs without the caller's transaction; the Query overload used in
                    // QueryPurOrderAudit is the one that takes tran.
                    dtDlr = sqlParser.Query(dicDlr);

                    if (dtDlr != null && dtDlr.Rows.Count > 0)
                    {
                        foreach (DataRow drTemp2 in dtDlr.Rows)
                        {
                            // Each value gets a trailing comma, and the last one is trimmed off
                            // below. The four lists are filled in step, so the nth entry of each
                            // comes from the same audit row. For example, dealers D1 and D2 give
                            // "D1,D2," and then "D1,D2".
                            dlrId = dlrId + drTemp2["DLR_ID"].ToString().Trim() + ",";
                            dlrShortName = dlrShortName + drTemp2["DLR_SHORT_NAME"].ToString().Trim() + ",";
                            bigPurorderAuditId = bigPurorderAuditId + drTemp2["BIG_PURORDER_AUDIT_ID"].ToString().Trim() + ",";
                            updateControlId = updateControlId + drTemp2["UPDATE_CONTROL_ID"].ToString().Trim() + ",";
                        }
                    }

                    // The empty check guards Substring, which would throw on a zero-length string
                    // with length minus one.
                    if (dlrId != "")
                    {
                        dlrId = dlrId.Substring(0, dlrId.Length - 1);
                    }

                    if (dlrShortName != "")
                    {
                        dlrShortName = dlrShortName.Substring(0, dlrShortName.Length - 1);
                    }

                    if (bigPurorderAuditId != "")
                    {
                        bigPurorderAuditId = bigPurorderAuditId.Substring(0, bigPurorderAuditId.Length - 1);
                    }

                    if (updateControlId != "")
                    {
                        updateControlId = updateControlId.Substring(0, updateControlId.Length - 1);
                    }

                    // A combination with no enabled dealer rows gets empty strings in all four
                    // columns.
                    drTemp["DLR_ID_LIST"] = dlrId;
                    drTemp["DLR_SHORT_NAME_LIST"] = dlrShortName;
                    drTemp["BIG_PURORDER_AUDIT_ID_LIST"] = bigPurorderAuditId;
                    drTemp["UPDATE_CONTROL_ID_LIST"] = updateControlId;
                }
            }
            #endregion

            // Overwrites any DT_RESULT from QueryPage with the same table, now holding the added
            // columns.
            result["DT_RESULT"] = dt;

            return result;
        }
        #endregion

        #region 保存大宗采购单审核
        /// <summary>
        /// 保存大宗采购单审核
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicParameter">查询条件集合</param>
        public void SaveBigPurorderAudit(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // All writes below use this transaction, so the disable and insert steps commit or
            // roll back together under the caller's control.
            if (tran == null)
            {
                throw new DataAccessException("数据库事务不能为空");
            }

            if (dicParameter == null)
            {
                throw new DataAccessException("参数dicParameter不能为空");
            }

            if (!dicParameter.ContainsKey("CAR_COLOR_ID") || string.IsNullOrEmpty(dicParameter["CAR_COLOR_ID"]))
            {
                throw new DataAccessException("车身颜色不能为空");
            }

            if (!dicParameter.ContainsKey("CAR_INCOLOR_ID") || string.IsNullOrEmpty(dicParameter["CAR_INCOLOR_ID"]))
            {
                throw new DataAccessException("内饰色不能为空");
            }

            if (!dicParameter.ContainsKey("CAR_CONFIG_ID") || string.IsNullOrEmpty(dicParameter["CAR_CONFIG_ID"]))
            {
                throw new DataAccessException("车型配置ID不能为空");
            }

            if (!dicParameter.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParameter["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("品牌不能为空");
            }

            if (!dicParameter.ContainsKey("MODIFIER") || string.IsNullOrEmpty(dicParameter["MODIFIER"]))
            {
                throw new DataAccessException("参数MODIFIER不能为空");
            }

            // Finds the currently enabled rows for this configuration, colour pair and brand, and
            // decides between replacing them and inserting fresh rows.
            DataTable dt = this.QueryPurOrderAudit(tran, dicParameter);

            #region 存在数据先将原数据修改成不可用

            // Existing settings are replaced, not merged. Every enabled row for the combination
            // and brand, across all dealers, is set to '0', and then the dealers in DLR_ID_LIST
            // are inserted as new enabled rows.
            if (dt.Rows.Count > 0)
            {
                #region 设定修改的SQL
                string sql = @" UPDATE T_VE_DB_BIG_PURORDER_AUDIT 
                                    SET 
                                    IS_ENABLE           ='0'              /*参数值是否可用*/
                                    ,LAST_UPDATED_DATE  =SYSDATE        /*最后更新时间*/
                                    ,MODIFIER           =@MODIFIER   /*最后更新人员*/
                                    ,UPDATE_CONTROL_ID  =SYS_GUID()   /*并发控制字段*/
                                    WHERE IS_ENABLE = 1
                                    AND CAR_COLOR_ID=@CAR_COLOR_ID   
                                    AND CAR_INCOLOR_ID=@CAR_INCOLOR_ID 
                                    AND CAR_CONFIG_ID=@CAR_CONFIG_ID 
                                    AND CAR_BRAND_CODE=@CAR_BRAND_CODE
                                    ";
                #endregion

                // The trailing names tell SqlQueryParser.Update which dictionary keys to bind as
                // parameters. The returned count is the number of rows disabled.
                int result = SqlQueryParser.Update(sql, 
                                                    dicParameter,
                                                    tran, 
                                                    "MODIFIER", 
                                                    "CAR_COLOR_ID", 
                                                    "CAR_INCOLOR_ID", 
                                                    "CAR_CONFIG_ID", 
                                                    "CAR_BRAND_CODE");

                // Rows were found just before, yet none were disabled. That means another
                // transaction changed them in between, so the save stops with ConcurrencyException
                // instead of inserting on top.
                if (result == 0)
                {
                    throw new ConcurrencyException("保存失败");
                }

                #region 插入数据至大宗采购单审核设置
                // DLR_ID_LIST must be present, or the indexer throws. An empty value inserts
                // nothing, so after the disable above the combination is left with no enabled
                // dealer rows.
                if (string.IsNullOrEmpty(dicParameter["DLR_ID_LIST"]) || dicParameter["DLR_ID_LIST"].Split(',').Length <= 0)
                {
                }
                else
                {
                    #region 设定插入SQL
                    // INSERT ... SELECT from the dealer master adds one row per dealer in
                    // T_MDM_ORG_DLR that matches the list, each with a fresh SYS_GUID() ID and
                    // update-control value. IDs with no dealer record insert nothing.
                    string sql2 = @"INSERT INTO T_VE_DB_BIG_PURORDER_AUDIT
                                            (
                                                BIG_PURORDER_AUDIT_ID   /*大宗采购单审核设置ID*/
                                                ,DLR_ID             /*专营店ID列表*/ 
                                                ,CAR_CONFIG_ID      /*车型配置ID*/
                                                ,CAR_COLOR_ID       /*车身颜色ID*/
                                                ,CAR_INCOLOR_ID     /*内饰颜色ID*/
                                                ,IS_ENABLE          /*数据是否启用*/
                                                ,CREATED_DATE       /*创建时间*/
                                                ,CREATOR            /*创建人*/
                                                ,LAST_UPDATED_DATE  /*最后更新时间*/
                                                ,MODIFIER           /*最后更新人员*/
                                                ,UPDATE_CONTROL_ID  /*并发控制字段列表*/
                                                ,CAR_BRAND_CODE     /*品牌编码*/ 
                                            )
                                            SELECT                    
                                            SYS_GUID()              /*大宗采购单审核设置ID*/
                                            ,A.DLR_ID               /*专营店ID列表*/ 
                                            ,@CAR_CONFIG_ID      /*车型配置ID*/
                                            ,@CAR_COLOR_ID       /*车身颜色ID*/
                                            ,@CAR_INCOLOR_ID     /*内饰颜色ID*/
                                            ,1                      /*数据是否启用*/
                                            ,SYSDATE                /*创建时间*/
                                            ,@MODIFIER           /*创建人*/
                                            ,SYSDATE                /*最后更新时间*/
                                            ,@MODIFIER           /*最后更新人员*/
                                            ,SYS_GUID()             /*并发控制字段列表*/
                                            ,@CAR_BRAND_CODE     /*品牌编码*/ 
                                            FROM T_MDM_ORG_DLR A
                                            WHERE 1 = 1 " + StringHelper.GetQueryConditionUseOr(dicParameter["DLR_ID_LIST"], "A.DLR_ID", 600);

                    #endregion

                    // The number of inserted rows is not checked.
                    SqlQueryParser.Update(sql2, dicParameter, tran, "CAR_CONFIG_ID", "CAR_COLOR_ID", "CAR_INCOLOR_ID", "MODIFIER", "CAR_BRAND_CODE");
                }
                #endregion
            }
            #endregion

            #region 不存在数据
            else
            {
                #region 插入数据至大宗采购单审核设置
                // No enabled rows exist for the combination, so there is nothing to disable and
                // the dealers are inserted directly. The rules for DLR_ID_LIST are the same as
                // above.
                if (string.IsNullOrEmpty(dicParameter["DLR_ID_LIST"]) || dicParameter["DLR_ID_LIST"].Split(',').Length <= 0)
                {
                }
                else
                {
                    #region 设定插入SQL
                    string sql2 = @"INSERT INTO T_VE_DB_BIG_PURORDER_AUDIT
                                            (
                                                BIG_PURORDER_AUDIT_ID   /*大宗采购单审核设置ID*/
                                                ,DLR_ID             /*专营店ID列表*/ 
                                                ,CAR_CONFIG_ID      /*车型配置ID*/
                                                ,CAR_COLOR_ID       /*车身颜色ID*/
                                                ,CAR_INCOLOR_ID     /*内饰颜色ID*/
                                                ,IS_ENABLE          /*数据是否启用*/
                                                ,CREATED_DATE       /*创建时间*/
                                                ,CREATOR            /*创建人*/
                                                ,LAST_UPDATED_DATE  /*最后更新时间*/
                                                ,MODIFIER           /*最后更新人员*/
                                                ,UPDATE_CONTROL_ID  /*并发控制字段列表*/
                                                ,CAR_BRAND_CODE     /*品牌编码*/ 
                                            )
                                            SELECT                    
                                            SYS_GUID()              /*大宗采购单审核设置ID*/
                                            ,A.DLR_ID               /*专营店ID列表*/ 
                                            ,@CAR_CONFIG_ID      /*车型配置ID*/
                                            ,@CAR_COLOR_ID       /*车身颜色ID*/
                                            ,@CAR_INCOLOR_ID     /*内饰颜色ID*/
                                            ,1                      /*数据是否启用*/
                                            ,SYSDATE                /*创建时间*/
                                            ,@MODIFIER           /*创建人*/
                                            ,SYSDATE                /*最后更新时间*/
                                            ,@MODIFIER           /*最后更新人员*/
                                            ,SYS_GUID()             /*并发控制字段列表*/
                                            ,@CAR_BRAND_CODE     /*品牌编码*/ 
                                            FROM T_MDM_ORG_DLR A
                                            WHERE 1 = 1 " + StringHelper.GetQueryConditionUseOr(dicParameter["DLR_ID_LIST"], "A.DLR_ID", 600);

                    #endregion

                    SqlQueryParser.Update(sql2, dicParameter, tran, "CAR_CONFIG_ID", "CAR_COLOR_ID", "CAR_INCOLOR_ID", "MODIFIER", "CAR_BRAND_CODE");
                }
                #endregion
            }
            #endregion
        }
        #endregion

        #region 大宗采购单审核校验
        /// <summary>
        /// 大宗采购单审核校验
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicParameter"></param>
        /// <returns>1：需要校验；0：不需要校验</returns>
        public IDictionary<string, string> CheckBigPurorderAudit(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // Every input key here is wrapped in '#', unlike the plain keys used by the query and
            // save methods. The values are copied onto plain keys below.
            if (dicParameter == null)
            {
                throw new DataAccessException("参数dicParameter不能为空");
            }

            if (!dicParameter.ContainsKey("#DLR_ID#") || string.IsNullOrEmpty(dicParameter["#DLR_ID#"]))
            {
                throw new DataAccessException("参数#DLR_ID#不能为空");
            }

            if (!dicParameter.ContainsKey("#CAR_BRAND_CODE#") || string.IsNullOrEmpty(dicParameter["#CAR_BRAND_CODE#"]))
            {
                throw new DataAccessException("参数#CAR_BRAND_CODE#不能为空");
            }

            if (!dicParameter.ContainsKey("#CAR_COLOR_ID#") || string.IsNullOrEmpty(dicParameter["#CAR_COLOR_ID#"]))
            {
                throw new DataAccessException("参数#CAR_COLOR_ID#不能为空");
            }

            if (!dicParameter.ContainsKey("#CAR_INCOLOR_ID#") || string.IsNullOrEmpty(dicParameter["#CAR_INCOLOR_ID#"]))
            {
                throw new DataAccessException("参数#CAR_INCOLOR_ID#不能为空");
            }

            if (!dicParameter.ContainsKey("#CAR_CONFIG_ID#") || string.IsNullOrEmpty(dicParameter["#CAR_CONFIG_ID#"]))
            {
                throw new DataAccessException("参数#CAR_CONFIG_ID#不能为空");
            }

            IDictionary<string, string> dic = new Dictionary<string, string>();

            //需要校验
            bool bResult = true;

            //原因
            string messages = string.Empty;

            // The switch lookup writes DLR_ID and PARAMETER_CODE into the dictionary it receives,
            // which here is dicSwitch. It throws DataAccessException when no switch row exists,
            // and this method does not catch it.
            IDictionary<string, string> dicSwitch = ObjectExtentions.DicConstruct(dicParameter);

            dicSwitch["CAR_BRAND_CODE"] = dicParameter["#CAR_BRAND_CODE#"];

            IDictionary<string, string> dicResultSwitch = this.QueryBigPurorderAuditSwitch(tran, dicSwitch);

            //大宗采购单审核开关不存在
            if (!dicResultSwitch.ContainsKey("SwitchValue"))
            {
                bResult = false;
                messages = "默认关闭大宗采购单审核设置开关";
            }

            //大宗采购单审核开关存在
            else if (dicResultSwitch.ContainsKey("SwitchValue") && dicResultSwitch["SwitchValue"].Equals("1"))
            {
                // Maps the '#'-wrapped inputs onto the plain keys that QueryPurOrderAudit binds.
                // Including DLR_ID limits the match to one dealer.
                IDictionary<string, string> dicAudit = ObjectExtentions.DicConstruct(dicParameter);
                dicAudit["DLR_ID"] = dicParameter["#DLR_ID#"];
                dicAudit["CAR_BRAND_CODE"] = dicParameter["#CAR_BRAND_CODE#"];
                dicAudit["CAR_COLOR_ID"] = dicParameter["#CAR_COLOR_ID#"];
                dicAudit["CAR_INCOLOR_ID"] = dicParameter["#CAR_INCOLOR_ID#"];
                dicAudit["CAR_CONFIG_ID"] = dicParameter["#CAR_CONFIG_ID#"];
                DataTable dtPurOrderAudit = this.QueryPurOrderAudit(tran, dicAudit);
                //判断专营店大宗采购单审核设置是否有数据
                if (dtPurOrderAudit == null || dtPurOrderAudit.Rows == null || dtPurOrderAudit.Rows.Count == 0)
                {
                    bResult = false;
                    messages = "专营店无该车型配置的大宗采购单审核设置数据";
                }
                else
                {
                    bResult = true;
                    messages = "该车型配置的大宗采购单需要审核";
                }
            }
            else if (dicResultSwitch["SwitchValue"].Equals("0"))
            {
                bResult = false;
                messages = "大宗采购单审核设置开关关闭";
            }
            else
            {
                // Any switch value other than "1" or "0", such as an empty string, is treated as
                // bad data and throws.
                throw new DataAccessException("大宗采购单设置开关数据异常");
            }

            // "1" means the order needs audit and "0" means it does not, with the reason under
            // MessageType.用户提醒信息.
            dic[MessageType.消息返回标记] = bResult? "1":"0";
            dic[MessageType.用户提醒信息] = messages;

            return dic;
        }
        #endregion

        #region 查询专营店大宗采购单审核设置是否已经存在该配置数据
        /// <summary>
        /// 查询专营店大宗采购单审核设置是否已经存在该配置数据
        /// </summary>
        /// <param name="tran">数据交互</param>
        /// <param name="dicParameter">参数查询</param>
        /// <returns></returns>
        DataTable QueryPurOrderAudit(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // Returns the enabled audit rows that match the keys the caller supplies.
            // SaveBigPurorderAudit calls it with the combination and brand, and
            // CheckBigPurorderAudit also adds DLR_ID.
            SqlQueryParser sqlParser = new SqlQueryParser();

            #region 设定查询SQL条件
            sqlParser.Sql(@"
          SELECT * FROM T_VE_DB_BIG_PURORDER_AUDIT
          WHERE IS_ENABLE=1           
                        ");

            sqlParser.Sql("CAR_COLOR_ID", "  AND CAR_COLOR_ID=@CAR_COLOR_ID ", DbDataType.NVarChar);
            sqlParser.Sql("CAR_INCOLOR_ID", "  AND CAR_INCOLOR_ID=@CAR_INCOLOR_ID ", DbDataType.NVarChar);
            sqlParser.Sql("CAR_CONFIG_ID", "   AND CAR_CONFIG_ID=@CAR_CONFIG_ID ", DbDataType.NVarChar);
            sqlParser.Sql("CAR_BRAND_CODE", "   AND CAR_BRAND_CODE=@CAR_BRAND_CODE ", DbDataType.NVarChar);
            sqlParser.Sql("DLR_ID", "   AND DLR_ID=@DLR_ID  ", DbDataType.NVarChar);

            #endregion

            // Runs inside the caller's transaction, so the save can see rows written earlier in
            // the same transaction.
            return sqlParser.Query(dicParameter, tran);
        }
        #endregion
    }
}
