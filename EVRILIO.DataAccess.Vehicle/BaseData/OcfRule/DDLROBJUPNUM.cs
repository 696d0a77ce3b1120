/*
 * Reads and writes rows of T_VE_DB_ASSGIN_UPPER_LIMIT, which holds an achievement rate
 * (COMPASS_NUM) for each dealer and base car series. QueryObjUpNUMData builds a query over enabled
 * rows, joined to dealer, series and brand tables. It narrows the rows by an explicit dealer list
 * or by the user's permitted dealers from DCommonRule, and optionally by base series ID, base
 * series code and brand, then returns one page. ImportObjUpNUMData handles one imported record. It
 * resolves the base series code and the dealer ANSWER code to IDs with a single UNION query,
 * writes those IDs back into the parameter dictionary, then updates matching rows or inserts a new
 * one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.BaseData.OcfRule
{
    /// <summary>
    /// 类名：DDLROBJUPNUM
    /// <remarks>功能概要:OCF责任目标上线达成权重系数表DA层</remarks>
    /// </summary>
    public class DDLROBJUPNUM
    {
        /// <summary>
        /// 查询责任目标控制表信息
        /// </summary>
        /// <param name="tran">事物对象</param>
        /// <param name="dicData">查询条件</param>
        /// <returns>查询结果</returns>
        public IDictionary<string, object> QueryObjUpNUMData(DbTransaction tran, IDictionary<string, string> dicData)
        {
            SqlQueryParser sp = new SqlQueryParser();
            // All joins are LEFT joins, so a limit row whose dealer or series is missing still
            // appears, with null name columns. Only rows with IS_ENABLE = '1' are returned, and
            // every filter below is appended after this WHERE.
            sp.Sql(@"SELECT A.ASSGIN_UPPER_LIMIT_ID AS ASSGIN_UPPER_LIMIT_ID /*分配达成率上限设置ID*/,
                               
                               A.CAR_CONFIG_ID         AS CAR_CONFIG_ID /*车型配置ID*/,
                               B.BIG_AREA_NAME         AS BIG_AREA, /*大区*/
                               B.SMALL_AREA_NAME       AS SMALL_AREA, /*小区*/
                               B.PROVINCE_NAME         AS PROVINCE, /*省份*/
                               E.CAR_BRAND_CN          AS CAR_BRAND_CN,
                               A.DLR_ID                AS DLR_ID /*专营店ID*/,
                               B.DLR_SHORT_NAME        AS DLR_CN, /*专营店名称*/
                              D.CAR_SERIES_CN||'/'||d.car_series_code      AS CAR_SERIES_CN, /*车系*/
                                D.CAR_SERIES_CODE    AS BASE_SERIES_CODE, /*基准车系码*/
                                 C.BASE_CAR_SERIES_CN||'/'||c.base_series_code AS CAR_BASE_SERIES_CN, /*基准车系*/
                               A.COMPASS_NUM           AS COMPASS_NUM /*达成率*/,
                               A.IS_ENABLE             AS IS_ENABLE /*是否可用*/,
                               A.UPDATE_CONTROL_ID     AS UPDATE_CONTROL_ID /*并发控制字段*/

                          FROM T_VE_DB_ASSGIN_UPPER_LIMIT A
                          LEFT JOIN V_CYVATRA_DLR_ORG_VE B
                            ON B.DLR_ID = A.DLR_ID
                          LEFT JOIN T_MDM_VE_BASE_SERIES C
                            ON A.CAR_CONFIG_ID = C.BASE_SERIES_ID
                          LEFT JOIN T_MDM_VE_CAR_SERIES D
                            ON D.CAR_SERIES_ID = C.CAR_SERIES_ID
                          LEFT JOIN T_MDM_CAR_BRAND E
                            ON E.CAR_BRAND_CODE = C.CAR_BRAND_CODE
                         WHERE A.IS_ENABLE = '1'
                        ");
            //专营店条件
            if (dicData.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                // The dealer list is split on commas, and each entry is trimmed, stripped of
                // single quotes and quoted. For example "D1, D2" becomes 'D1','D2' before it is
                // passed to GetQueryConditionUseOr with the column and 600.
                sp.Sql(StringHelper.GetQueryConditionUseOr(string.Join(",", dicData["DLR_ID"].Split(',').Select(d => "'" + d.Trim().Replace("'", "") + "'")), "A.DLR_ID", 600));
            }
            else
            {
                //用户权限内的专营店
                DCommonRule commonRule = new DCommonRule();
                IDictionary<string, string> dicUser = new Dictionary<string, string>();
                // USER_ID is read with the indexer, so callers must supply it whenever DLR_ID is
                // absent or empty.
                dicUser["USER_ID"] = dicData["USER_ID"];
                if (dicData.ContainsKey("CAR_BRAND_CODE"))
                {
                    dicUser["CAR_BRAND_CODE"] = dicData["CAR_BRAND_CODE"];
                }
                // The result is treated as a comma-separated dealer list. For example "A,B" is
                // turned into 'A','B' on the next line, and an empty result becomes ''.
                string strDealers = commonRule.QueryUserDealer(dicUser);
                sp.Sql(StringHelper.GetQueryConditionUseOr("'" + strDealers.Replace(",", "','") + "'", "A.DLR_ID", 600));
            }
            //基准车系ID
            if (dicData.ContainsKey("BASE_SERIES_ID") && !string.IsNullOrEmpty(dicData["BASE_SERIES_ID"]))
            {
                // Quotes are stripped and commas become quote-comma-quote, so "X,Y" gives IN
                // ('X','Y'). Unlike the dealer list, entries are not trimmed.
                sp.Sql(string.Format("  AND A.CAR_CONFIG_ID IN ('{0}')", dicData["BASE_SERIES_ID"].Replace("'", "").Replace(",", "','")));
            }
            //基准车系码
            if (dicData.ContainsKey("BASE_SERIES_CODE") && !string.IsNullOrEmpty(dicData["BASE_SERIES_CODE"]))
            {
                // EXISTS is used instead of another join, so each limit row is returned at most
                // once however many series rows match.
                sp.Sql(string.Format(@" AND EXISTS(SELECT * FROM T_MDM_VE_BASE_SERIES  BS
                WHERE BS.BASE_SERIES_ID = A.CAR_CONFIG_ID AND BS.BASE_SERIES_CODE IN ('{0}'))", dicData["BASE_SERIES_CODE"].Replace("'", "").Replace(",", "','")));
            }
            //车型品牌
            if (dicData.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
            {
                // The brand also limits the user's dealer list above when no explicit dealers are
                // given.
                sp.Sql(string.Format(@"  AND EXISTS(SELECT * FROM T_MDM_VE_BASE_SERIES  BS
                WHERE BS.BASE_SERIES_ID = A.CAR_CONFIG_ID AND BS.CAR_BRAND_CODE IN ('{0}'))", dicData["CAR_BRAND_CODE"].Replace("'", "").Replace(",", "','")));
            }

            // dicData is passed on as well, so any paging keys it holds reach QueryPage.
            return sp.QueryPage(dicData, tran);
        }

        /// <summary>
        /// 导入
        /// </summary>
        /// <param name="tran">事物对象</param>
        /// <param name="dicParam">导入数据</param>
        public string ImportObjUpNUMData(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            SqlQueryParser sp = new SqlQueryParser();
            DataTable dt = null;
            string strCarConfigId = "";
            string strDlrId = "";

            sp.Clear();
            // The first UNION branch yields at most one series ID for BASE_SERIES_CODE, limited to
            // the user's brands. Its DLR_ID is blank, so the two branches can be told apart by
            // which column is filled.
            sp.Sql(@"SELECT BS.BASE_SERIES_ID, '' AS DLR_ID FROM T_MDM_VE_BASE_SERIES BS WHERE ROWNUM = 1 ");
            sp.Condition("BASE_SERIES_CODE", "AND BS.BASE_SERIES_CODE = @BASE_SERIES_CODE", DbDataType.String);
            // A null USER_BRAND becomes IN(''), which matches no brand, so the series lookup
            // fails.
            sp.Sql(" AND BS.CAR_BRAND_CODE IN(" + string.Join(",", (dicParam["USER_BRAND"] ?? "").Split(',').Select(b => "'" + b.Trim().Replace("'", "") + "'")) + ")");
            sp.Sql("UNION");
            // The second branch yields at most one dealer ID for DLR_ANSWER_CODE, limited to the
            // user's permitted dealers appended below.
            sp.Sql(@"SELECT  '' AS BASE_SERIES_ID,OD.DLR_ID FROM T_MDM_ORG_DLR OD WHERE ROWNUM = 1");
            sp.Condition("DLR_ANSWER_CODE", "AND OD.DLR_ANSWER_CODE = @DLR_ANSWER_CODE", DbDataType.String);
            //用户权限内的专营店
            DCommonRule commonRule = new DCommonRule();
            IDictionary<string, string> dicUser = new Dictionary<string, string>();
            dicUser["USER_ID"] = dicParam["USER_ID"];
            if (dicParam.ContainsKey("USER_BRAND"))
            {
                dicUser["CAR_BRAND_CODE"] = dicParam["USER_BRAND"];
            }
            string strDealers = commonRule.QueryUserDealer(dicUser);
            sp.Sql(StringHelper.GetQueryConditionUseOr("'" + strDealers.Replace(",", "','") + "'", "OD.DLR_ID", 600));
            dt = sp.Query(dicParam, tran);
            // Row 0 is read as the series row and row 1 as the dealer row. If no series matched,
            // row 0 is the dealer row and its BASE_SERIES_ID is empty. If only the series matched,
            // there is no row 1 and strDlrId stays empty.
            if (dt != null && dt.Rows.Count > 0)
                strCarConfigId = dt.Rows[0]["BASE_SERIES_ID"].ToString();
            if (dt != null && dt.Rows.Count > 1)
                strDlrId = dt.Rows[1]["DLR_ID"].ToString();
            // The series is checked first, so a record missing both the series and the dealer
            // reports only the series error.
            if (string.IsNullOrEmpty(strCarConfigId))
            {
                throw new Exception("@未找到基准车系码“" + dicParam["BASE_SERIES_CODE"] + "”对应信息，请确认基准车系码是否存在！");
            }
            else if (string.IsNullOrEmpty(strDlrId))
            {
                throw new Exception("@未找到专营店ANSWER编码“" + dicParam["DLR_ANSWER_CODE"] + "”对应信息，请确认专营店ANSWER编码是否存在！");
            }
            else
            {
                // The resolved IDs are stored in dicParam so the lookup, update and insert below
                // can bind them as parameters.
                dicParam["CAR_CONFIG_ID"] = strCarConfigId;
                dicParam["DLR_ID"] = strDlrId;
            }

            sp.Clear();
            sp.Sql(@"SELECT A.ASSGIN_UPPER_LIMIT_ID AS ASSGIN_UPPER_LIMIT_ID /*分配达成率上限设置ID*/,
                               A.DLR_ID                AS DLR_ID /*专营店ID*/,
                               A.UPDATE_CONTROL_ID AS UPDATE_CONTROL_ID /*并发控制字段*/
                          FROM T_VE_DB_ASSGIN_UPPER_LIMIT A
                         WHERE 1 = 1
                        ");
            // Existing rows are matched on the dealer and base series pair.
            sp.Condition("DLR_ID", "AND A.DLR_ID = @DLR_ID", DbDataType.String);
            sp.Condition("CAR_CONFIG_ID", "AND A.CAR_CONFIG_ID = @CAR_CONFIG_ID", DbDataType.String);
            // This lookup is passed null instead of tran.
            dt = sp.Query(dicParam, null);
            if (dt != null && dt.Rows.Count > 0)
            {
                // This is an optimistic update. It matches the UPDATE_CONTROL_ID that was just
                // read and writes a fresh SYS_GUID, so a writer still holding the old control ID
                // no longer matches. The affected-row count is not checked here, unlike the
                // insert.
                string sbDetailUpdate = @"UPDATE T_VE_DB_ASSGIN_UPPER_LIMIT A
                               SET A.COMPASS_NUM       = @COMPASS_NUM /*达成率*/,
                                   A.MODIFIER          = @USER_ID /*最后更新人员*/,
                                   A.LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/,
                                   A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                             WHERE 1 = 1
                               AND A.ASSGIN_UPPER_LIMIT_ID = @ASSGIN_UPPER_LIMIT_ID
                               AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";
                // Every matching row receives the same COMPASS_NUM, and dicParam is overwritten
                // with each row's ID and control ID in turn.
                foreach (DataRow dr in dt.Rows)
                {
                    dicParam["UPDATE_CONTROL_ID"] = dr["UPDATE_CONTROL_ID"].ToString();
                    dicParam["ASSGIN_UPPER_LIMIT_ID"] = dr["ASSGIN_UPPER_LIMIT_ID"].ToString();
                    // Only the listed keys are bound from dicParam.
                    SqlQueryParser.Update(sbDetailUpdate, dicParam, tran, "COMPASS_NUM", "USER_ID", "ASSGIN_UPPER_LIMIT_ID", "UPDATE_CONTROL_ID");
                }
                // An empty string is returned on success in both branches.
                return "";
            }
            else
            {
                StringBuilder sbDetailInsert = new StringBuilder();
                // The insert generates both the row ID and the control ID with SYS_GUID. IS_ENABLE
                // is not set here, so whether the new row passes the IS_ENABLE = '1' filter
                // depends on the column's default.
                sbDetailInsert.Append(@"INSERT INTO T_VE_DB_ASSGIN_UPPER_LIMIT(ASSGIN_UPPER_LIMIT_ID,
                            DLR_ID,
                            CAR_CONFIG_ID,
                            COMPASS_NUM,
                            CREATOR,
                            CREATED_DATE,
                            MODIFIER,
                            LAST_UPDATED_DATE,
                            UPDATE_CONTROL_ID
                            )
                            VALUES(SYS_GUID()/*分配达成率上限设置ID*/,
                            @DLR_ID/*专营店ID*/,
                            @CAR_CONFIG_ID,/*车型配置ID*/
                            @COMPASS_NUM/*达成率*/,
                            @USER_ID/*创建人*/,
                            SYSDATE/*创建时间*/,
                            @USER_ID/*最后更新人员*/,
                            SYSDATE/*最后更新时间*/,
                            SYS_GUID()/*并发控制字段*/
                            )");
                string[] strParameterInsert = { "USER_ID", "DLR_ID", "CAR_CONFIG_ID", "COMPASS_NUM" };
                // A zero affected-row count is raised as ConcurrencyException.
                if (SqlQueryParser.Update(sbDetailInsert.ToString(), dicParam, tran, strParameterInsert) == 0)
                {
                    throw new ConcurrencyException();
                }
                return string.Empty;
            }
        }
    }
}
