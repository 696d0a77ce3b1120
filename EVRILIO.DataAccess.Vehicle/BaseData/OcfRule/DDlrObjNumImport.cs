/*
 * Reads and writes monthly dealer target quantities in T_VE_DB_ASSGIN_TARGET, keyed by dealer,
 * base series (held in CAR_CONFIG_ID) and YEAR_MONTH. The query method builds one SQL statement
 * step by step on a SqlQueryParser, adding dealer, series, brand and date filters from the
 * caller's dictionary. When no dealer is given, it uses the dealers DCommonRule returns for the
 * user. The import method resolves codes to IDs and writes them back into the same parameter
 * dictionary. It then either updates each existing row for that dealer, series and month or
 * inserts a new one, all inside the caller's transaction.
 */
using System;
using System.Collections.Generic;
using System.Text;
using EVRILIO.Tools;
using System.Data;
using System.Data.Common;

namespace EVRILIO.DataAccess.Vehicle.BaseData.OcfRule
{
    /// <summary>
    /// 专营店目标导入
    /// </summary>
    public class DDlrObjNumImport
    {
        /// <summary>
        /// Only enabled rows (IS_ENABLE = '1') are listed. The left joins keep a target row even
        /// when its dealer, series or brand lookup finds nothing, leaving those names null.
        /// </summary>
        public IDictionary<string, object> QueryDlrObjNumImportData(DbTransaction tran, IDictionary<string, string> dicData)
        {
            SqlQueryParser objSqlQuery = new SqlQueryParser();
            objSqlQuery.Sql(@"SELECT A.ASSGIN_TARGET_IMPORT_ID AS ASSGIN_TARGET_IMPORT_ID /*分配达成率目标ID*/,
                           E.CAR_BRAND_CN, 
                           B.DLR_SHORT_NAME AS DLR_CN,
                           D.CAR_SERIES_CN,
                           C.BASE_SERIES_CODE AS BASE_SERIES_CODE, /*基准车系码*/
                           C.BASE_CAR_SERIES_CN AS CAR_BASE_SERIES_CN, /*基准车系*/
                           A.DLR_ID AS DLR_ID /*专营店ID*/,
                           A.CAR_CONFIG_ID AS CAR_CONFIG_ID /*车型配置ID*/,
                           A.YEAR_MONTH AS YEAR_MONTH /*年月*/,
                           A.TARGET_NUM AS TARGET_NUM /*目标量*/,
                           A.UPDATE_CONTROL_ID AS UPDATE_CONTROL_ID /*并发控制字段*/,

                           TO_CHAR(A.CREATED_DATE, 'YYYY-MM-DD') CREATED_DATE

                      FROM T_VE_DB_ASSGIN_TARGET A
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

            #region 专营店
            // An explicit DLR_ID list takes precedence; otherwise the dealer set comes from the
            // user, so dicData must then carry USER_ID.
            if (dicData.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                objSqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID"], "A.DLR_ID", 600));
            }
            else
            {
                DCommonRule objCommonRuleLogic = new DCommonRule();
                IDictionary<string, string> dicParam = new Dictionary<string, string>();
                dicParam["USER_ID"] = dicData["USER_ID"];

                // CAR_BRAND_CODE is forwarded to the dealer lookup whenever the key exists, even
                // if its value is empty.
                if (dicData.ContainsKey("CAR_BRAND_CODE"))
                {
                    dicParam["CAR_BRAND_CODE"] = dicData["CAR_BRAND_CODE"];
                }
                string strUserYhInfo = objCommonRuleLogic.QueryUserDealer(dicParam);
                // The lookup returns a comma-separated list; adding outer quotes and turning each
                // comma into ',' quotes every item, e.g. D1,D2 becomes 'D1','D2'.
                objSqlQuery.Sql(StringHelper.GetQueryConditionUseOr("'" + strUserYhInfo.Replace(",", "','") + "'", "A.DLR_ID", 600));
            } 
            #endregion

            //车型
            if (dicData.ContainsKey("BASE_SERIES_ID") && !string.IsNullOrEmpty(dicData["BASE_SERIES_ID"]))
            {
                // Single quotes are stripped from the input and commas become ',', so S1,S2 yields
                // IN ('S1','S2'). The filter is on CAR_CONFIG_ID because that column holds the
                // base series ID, as the join to T_MDM_VE_BASE_SERIES shows.
                objSqlQuery.Sql(string.Format("  AND A.CAR_CONFIG_ID IN ('{0}')", dicData["BASE_SERIES_ID"].Replace("'", "").Replace(",", "','")));
            }
            //[基准车系码]
            if (dicData.ContainsKey("BASE_SERIES_CODE") && !string.IsNullOrEmpty(dicData["BASE_SERIES_CODE"]))
            {
                // Base series codes are matched through a correlated EXISTS on
                // T_MDM_VE_BASE_SERIES rather than on alias C, with the same quote stripping and
                // comma expansion.
                objSqlQuery.Sql(string.Format(@" AND EXISTS(SELECT * FROM T_MDM_VE_BASE_SERIES  BS
                WHERE BS.BASE_SERIES_ID = A.CAR_CONFIG_ID AND BS.BASE_SERIES_CODE IN ('{0}'))", dicData["BASE_SERIES_CODE"].Replace("'", "").Replace(",", "','")));
            }
            //品牌
            if (dicData.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
            {
                // The brand filter works the same way, through the base series row's
                // CAR_BRAND_CODE.
                objSqlQuery.Sql(string.Format(@"  AND EXISTS(SELECT * FROM T_MDM_VE_BASE_SERIES  BS
                WHERE BS.BASE_SERIES_ID = A.CAR_CONFIG_ID AND BS.CAR_BRAND_CODE IN ('{0}'))", dicData["CAR_BRAND_CODE"].Replace("'", "").Replace(",", "','")));
            }
            // Both YEAR_MONTH bounds are inclusive.
            objSqlQuery.Sql("YEAR_MONTH_MIN", "   AND A.YEAR_MONTH >= @YEAR_MONTH_MIN", DbDataType.OTHER);
            objSqlQuery.Sql("YEAR_MONTH_MAX", "   AND A.YEAR_MONTH <= @YEAR_MONTH_MAX", DbDataType.OTHER);
            objSqlQuery.Sql("CREATED_DATE_BEGIN", "   AND A.CREATED_DATE >= TO_DATE(@CREATED_DATE_BEGIN,'YYYY-MM-DD')", DbDataType.OTHER);
            // Adding one day to the end date lets rows created at any time on the end day itself
            // pass the strict less-than.
            objSqlQuery.Sql("CREATED_DATE_END", "   AND A.CREATED_DATE < TO_DATE(@CREATED_DATE_END,'YYYY-MM-DD')+1", DbDataType.OTHER);

            return objSqlQuery.QueryPage(dicData, tran);
        }
        /// <summary>
        /// 导入
        /// </summary>
        public string ImportDlrObjNumImportData(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            SqlQueryParser objSqlQuery = new SqlQueryParser();
            DataTable objTable = null;
            string strBaseSeriesId = "";
            string strDlrId = "";
            objSqlQuery.Clear();
            // Two single-row lookups are combined by UNION. The first gives the base series ID for
            // BASE_SERIES_CODE with an empty DLR_ID, and the second gives the dealer ID for
            // DLR_ANSWER_CODE with an empty BASE_SERIES_ID.
            objSqlQuery.Sql("SELECT BS.BASE_SERIES_ID, '' AS DLR_ID FROM T_MDM_VE_BASE_SERIES BS WHERE ROWNUM = 1 "); objSqlQuery.Condition("BASE_SERIES_CODE", @"AND BS.BASE_SERIES_CODE = @BASE_SERIES_CODE", DbDataType.OTHER); objSqlQuery.Sql("UNION");
            objSqlQuery.Sql("SELECT  '' AS BASE_SERIES_ID,OD.DLR_ID FROM T_MDM_ORG_DLR OD WHERE ROWNUM = 1"); objSqlQuery.Condition("DLR_ANSWER_CODE", @"AND OD.DLR_ANSWER_CODE = @DLR_ANSWER_CODE", DbDataType.OTHER);
            objTable = objSqlQuery.Query(dicParam, tran);
            // The first row is read as the series row and the second as the dealer row. If only
            // the series matches, there is one row and DLR_ID stays empty. If only the dealer
            // matches, that single row has no BASE_SERIES_ID, so the series error is raised.
            if (objTable != null && objTable.Rows.Count > 0) strBaseSeriesId = objTable.Rows[0]["BASE_SERIES_ID"].ToString();
            if (objTable != null && objTable.Rows.Count > 1) strDlrId = objTable.Rows[1]["DLR_ID"].ToString();

            // The series is checked before the dealer, so when both codes are unknown only the
            // base series message is thrown.
            if (string.IsNullOrEmpty(strBaseSeriesId))
            {
                throw new Exception("@未找到基准车系码“" + dicParam["BASE_SERIES_CODE"] + "”对应信息，请确认基准车系码是否存在！");
            }
            if (string.IsNullOrEmpty(strDlrId))
            {
                throw new Exception("@未找到专营店ANSWER编码“" + dicParam["DLR_ANSWER_CODE"] + "”对应信息，请确认专营店ANSWER编码是否存在！");
            }
            // The resolved IDs are written into the caller's dicParam, where the next query and
            // the write statements read them as @CAR_CONFIG_ID and @DLR_ID.
            dicParam["CAR_CONFIG_ID"] = strBaseSeriesId;
            dicParam["DLR_ID"] = strDlrId;
            //判断是否已经存在分配达成目标专营店配置表中
            objSqlQuery.Clear();
            // This existence check has no IS_ENABLE condition, so disabled rows for the same
            // dealer, series and month also lead to the update branch.
            objSqlQuery.Sql((@" SELECT A.ASSGIN_TARGET_IMPORT_ID, A.UPDATE_CONTROL_ID, A.DLR_ID, B.DLR_SHORT_NAME
                           FROM T_VE_DB_ASSGIN_TARGET A
                           LEFT JOIN V_CYVATRA_DLR_ORG_VE B
                             ON B.DLR_ID = A.DLR_ID
                          WHERE 1 = 1")); objSqlQuery.Condition("DLR_ID", "AND A.DLR_ID = @DLR_ID", DbDataType.OTHER); objSqlQuery.Condition("CAR_CONFIG_ID", "AND A.CAR_CONFIG_ID = @CAR_CONFIG_ID", DbDataType.OTHER); objSqlQuery.Condition("YEAR_MONTH", "AND A.YEAR_MONTH = @YEAR_MONTH", DbDataType.OTHER);
            objTable = objSqlQuery.Query(dicParam, tran);
            if (objTable != null && objTable.Rows.Count > 0)
            {
                // Matching on UPDATE_CONTROL_ID applies the change only if the row still carries
                // the token just read, and SYS_GUID() gives it a new token.
                string strUpdateSql = @"UPDATE T_VE_DB_ASSGIN_TARGET
                               SET TARGET_NUM        = @TARGET_NUM /*年月*/,
                                   MODIFIER          = @USER_ID /*最后更新人员*/,
                                   LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/,
                                   UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                             WHERE 1 = 1
                               AND ASSGIN_TARGET_IMPORT_ID = @ASSGIN_TARGET_IMPORT_ID
                               AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";

                // Each matching row is updated by its own statement, after its ID and token are
                // copied into dicParam.
                foreach (DataRow item in objTable.Rows)
                {
                    dicParam["UPDATE_CONTROL_ID"] = item["UPDATE_CONTROL_ID"].ToString();
                    dicParam["ASSGIN_TARGET_IMPORT_ID"] = item["ASSGIN_TARGET_IMPORT_ID"].ToString();
                    SqlQueryParser.Update(strUpdateSql, dicParam, tran, "TARGET_NUM", "USER_ID", "ASSGIN_TARGET_IMPORT_ID", "UPDATE_CONTROL_ID");
                }
                // Both branches return an empty string on success, and errors surface as
                // exceptions.
                return "";
            }
            else
            {
                //[插入分配达成目标专营店配置表:T_VE_DB_ASSGIN_TARGET]
                StringBuilder sbInsertSql = new StringBuilder();
                // The row ID and control token are generated by SYS_GUID(), and USER_ID fills both
                // creator and modifier.
                sbInsertSql.Append(@"INSERT INTO T_VE_DB_ASSGIN_TARGET(
                                ASSGIN_TARGET_IMPORT_ID,
                                CAR_CONFIG_ID,
                                DLR_ID,
                                YEAR_MONTH,
                                TARGET_NUM,
                                CREATOR,
                                CREATED_DATE,
                                MODIFIER,
                                LAST_UPDATED_DATE,
                                UPDATE_CONTROL_ID
                                )
                                VALUES(SYS_GUID()/*分配达成率目标ID*/,
                                @CAR_CONFIG_ID,
                                @DLR_ID/*专营店ID*/,
                                @YEAR_MONTH/*年月*/,
                                @TARGET_NUM/*目标量*/,
                                @USER_ID/*创建人*/,
                                SYSDATE/*创建时间*/,
                                @USER_ID/*最后更新人员*/,
                                SYSDATE/*最后更新时间*/,
                                SYS_GUID()/*并发控制字段*/
                                )");
                string[] arrParam = new string[] { "USER_ID", "DLR_ID", "YEAR_MONTH", "TARGET_NUM", "CAR_CONFIG_ID" };
                // Only these five keys are bound for the insert; a result of zero affected rows is
                // raised as ConcurrencyException.
                int intRowNum = SqlQueryParser.Update(sbInsertSql.ToString(), dicParam, tran, arrParam);
                if (intRowNum == 0)
                {
                    throw new EVRILIO.Tools.ConcurrencyException();
                }
                return string.Empty;
            }
        }
    }
}
