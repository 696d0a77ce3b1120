/*
 * Reads and writes vehicle master data through SqlQueryParser: dealer authorization of car
 * configurations, car configuration parameters, and monthly sale-type classes (ordinary classes
 * '1', '2', '3') for configuration and colour combinations. Each method builds one SQL statement
 * from fixed fragments and named parameters. Caller-supplied ID lists are concatenated into IN
 * clauses only after CheckLiteralList accepts them. Writes use an UPDATE_CONTROL_ID token
 * regenerated with SYS_GUID() and treat zero affected rows as a ConcurrencyException.
 * AddCarConfigPara calls CheckAddCarConfigParaExists before inserting, and AddSaleCarType calls
 * QuerySaleCarType twice before its bulk insert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Data.Common;
using System.Data;
using System.Text.RegularExpressions;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Car
{
    public partial class DProduct
    {
        /// <summary>
        /// Accepts a comma-separated list whose items are single-quoted strings, with '' as an
        /// escaped quote inside, or optionally negative decimal numbers, with spaces allowed around
        /// items. For example "'2','3'" and "10, -2.5" match, while "'a') OR (1=1" fails because
        /// text outside quotes must be a number.
        /// </summary>
        private const string LiteralListPattern = @"^\s*(?:'(?:[^']|'')*'|-?\d+(?:\.\d+)?)\s*(?:,\s*(?:'(?:[^']|'')*'|-?\d+(?:\.\d+)?)\s*)*$";

        /// <summary>
        /// Gate for every list that is concatenated into an IN (...) clause in this class. Null or
        /// empty input is returned unchanged, and callers reach it only after their own non-empty
        /// check. Any value that does not match LiteralListPattern raises a DataAccessException
        /// instead of reaching the SQL text.
        /// </summary>
        private static string CheckLiteralList(string value)
        {
            if (string.IsNullOrEmpty(value) || Regex.IsMatch(value, LiteralListPattern))
            {
                return value;
            }
            throw new DataAccessException("列表参数格式不合法！");
        }

        /// <summary>
        /// Lists every car configuration with its authorization state for the dealers named in
        /// DLR_ID. DLR_ID must be present and non-blank. The other keys of dicParam act as optional
        /// filters. A null result from the query raises a DataAccessException rather than returning
        /// null.
        /// </summary>
        public DataTable QueryCarConfigAuthorize(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            if (!dicParam.ContainsKey("DLR_ID") || dicParam["DLR_ID"].ToString().Trim() == string.Empty)
            {
                throw new DataAccessException("传入参数DLR_ID为空！");
            }
            // The inner query left-joins the configuration view to enabled authorization rows. A
            // configuration with no matching row still appears, with B.DLR_ID null, AUTHSTATS_CODE
            // '0' and DLR_SHORT_NAME null. A matching row gives AUTHSTATS_CODE '1' and the
            // dealer's short name through the correlated subquery on DLR_DIS.
            SqlQueryParser sqlQuery = new SqlQueryParser();

            //增加部分查询条件时，必须首先做非空检查，以便于提高查询效率
            sqlQuery.Sql(@"SELECT CAR_BRAND_CODE, /* 品牌*/
                               CAR_BRAND_CN, /* 品牌中文名称*/
                               (SELECT DLR_SHORT_NAME FROM T_MDM_ORG_DLR D WHERE D.DLR_ID= DLR_DIS ) DLR_SHORT_NAME,
                               CAR_SERIES_ID, /*车系ID*/
                               CAR_SERIES_CODE, /*车系编码*/
                               CAR_SERIES_CN, /*车系中文名称*/
                               BASE_SERIES_ID, /*基准车系ID*/
                               BASE_CAR_SERIES_CN, /*基准车系中文名称*/
                               SMALL_CAR_TYPE_CODE, /*车型小类编码*/
                               SMALL_CAR_TYPE_CN, /* 车型小类中文名称*/
                               CAR_CONFIG_ID /*车型配置ID*/,
                               CAR_CONFIG_CODE /*车型配置编码*/,
                               CAR_SERIES_CNCODE /*车系名称&编码*/,
                               BASE_CAR_SERIES_CNCODE /*基准车系名称&编码*/,
                               AUTHSTATS_CODE,CAR_CONFIG_CN,
                               AUTHSTATS
                          FROM (SELECT A.CAR_BRAND_CODE, /* 品牌*/
                                       A.CAR_BRAND_CN, /* 品牌中文名称*/
                                       A.CAR_SERIES_ID, /*车系ID*/
                                       A.CAR_SERIES_CODE, /*车系编码*/
                                       A.CAR_SERIES_ORDER_NO, /*车系排序号*/
                                       A.CAR_SERIES_CN, /*车系中文名称*/
                                       A.BASE_SERIES_ID, /*基准车系ID*/
                                       B.DLR_ID DLR_DIS,A.CAR_CONFIG_CN /*车型配置中文名*/,
                                       A.BASE_CAR_SERIES_CN, /*基准车系中文名称*/
                                       A.SMALL_CAR_TYPE_CODE, /*车型小类编码*/
                                       A.SMALL_CAR_TYPE_CN, /* 车型小类中文名称*/
                                       A.CAR_CONFIG_ID /*车型配置ID*/,
                                       A.CAR_CONFIG_CODE /*车型配置编码*/,
                                       A.CAR_SERIES_CNCODE /*车系名称&编码*/,
                                       A.BASE_CAR_SERIES_CNCODE /*基准车系名称&编码*/,
                                       CASE
                                         WHEN B.DLR_ID IS NULL THEN
                                          '0'
                                         ELSE
                                          '1'
                                       END AS AUTHSTATS_CODE /*授权状态编码*/,
                                       CASE
                                         WHEN B.DLR_ID IS NULL THEN
                                          '未授权'
                                         ELSE
                                          '已授权'
                                       END AS AUTHSTATS /*授权状态*/,
                                       B.DLR_ID /*专营店ID*/,
                                       B.IS_ENABLE,
                                       ORDER_NO
                                  FROM V_VE_BASE_CARTYPECONFIG A
                                  LEFT JOIN T_VE_DB_VE_ORG_CAR_CONFIG B ON A.CAR_CONFIG_ID = B.CAR_CONFIG_ID
                                   AND B.IS_ENABLE='1' ");
            // This text is appended directly after the ON ... AND B.IS_ENABLE='1' condition and
            // before the derived table closes. So the condition it produces belongs to the LEFT
            // JOIN and limits which authorization rows join. It does not remove configurations
            // from the result.
            sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(), "DLR_ID", 600));
            // The filters below run against the derived table AAA. That lets them test computed
            // columns such as AUTHSTATS_CODE, for example '0' to list only unauthorized
            // configurations.
            sqlQuery.Sql(@"   ) AAA
                         WHERE 1 = 1
                        ");
            sqlQuery.Sql("CAR_BRAND_CODE", "   AND CAR_BRAND_CODE = @CAR_BRAND_CODE");
            if (dicParam.ContainsKey("CAR_SERIES_ID") && !string.IsNullOrEmpty(dicParam["CAR_SERIES_ID"]))
            {
                // The non-empty check guards this call. The dictionary value is passed first and
                // the key name second, the reverse of the filters around it.
                sqlQuery.Sql(dicParam["CAR_SERIES_ID"].ToString(), "CAR_SERIES_ID");
            }

            if (dicParam.ContainsKey("SMALL_CAR_TYPE_CN") && !string.IsNullOrEmpty(dicParam["SMALL_CAR_TYPE_CN"]))
            {
                // The parameter is named after SMALL_CAR_TYPE_CN but is compared with
                // SMALL_CAR_TYPE_CODE. PercentSignStyle.Right gives a prefix-style match.
                sqlQuery.Like("SMALL_CAR_TYPE_CN",
                               "      AND  SMALL_CAR_TYPE_CODE LIKE @SMALL_CAR_TYPE_CN ",
                               PercentSignStyle.Right);
            }

            if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID_LIST"]))
            {
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID_LIST"], "CAR_CONFIG_ID", 600));
            }

            sqlQuery.Sql("CAR_SERIES_ID", "   AND CAR_SERIES_ID = @CAR_SERIES_ID");

            sqlQuery.Sql("AUTHSTATS_CODE", "   AND AUTHSTATS_CODE = @AUTHSTATS_CODE");

            if (dicParam.ContainsKey("BASE_SERIES_ID_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_ID_LIST"]))
            {
                // The base series list is inlined rather than bound, so it must pass
                // CheckLiteralList, for example "'S1','S2'".
                sqlQuery.Sql("  AND BASE_SERIES_ID IN (" + CheckLiteralList(dicParam["BASE_SERIES_ID_LIST"]) + ")");
            }

            sqlQuery.Sql("CAR_CONFIG_CODE", "   AND CAR_CONFIG_CODE = @CAR_CONFIG_CODE");

            // CAR_SERIES_ORDER_NO and ORDER_NO come from the derived table and are not in the
            // outer select list. They are used only for ordering.
            sqlQuery.Sql(@" ORDER BY CAR_BRAND_CODE, CAR_SERIES_ORDER_NO, BASE_SERIES_ID, ORDER_NO
                        ");


            DataTable result = sqlQuery.Query(dicParam);
            if (result != null)
            {
                return result;
            }
            else
            {
                throw new DataAccessException("授权情况不存在！");
            }


        }

        #region 车型配置参数

        /// <summary>
        /// 修改车型配置参数
        /// </summary>
        public string UpdateCarConfigPara(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // All three keys are required before any SQL is built. CAR_CONFIG_PARA_ID and
            // UPDATE_CONTROL_ID together select the row, and IS_ENABLE is the value written.
            if (!dicParam.ContainsKey("CAR_CONFIG_PARA_ID") || string.IsNullOrEmpty(dicParam["CAR_CONFIG_PARA_ID"]))
            {
                throw new DataAccessException("车型配置参数CAR_CONFIG_PARA_ID不能为空！");
            }

            if (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("并发控制字段UPDATE_CONTROL_ID不能为空！");
            }

            if (!dicParam.ContainsKey("IS_ENABLE") || string.IsNullOrEmpty(dicParam["IS_ENABLE"]))
            {
                throw new DataAccessException("并发控制字段IS_ENABLE不能为空！");
            }

            SqlQueryParser sqlQuery = new SqlQueryParser();
            // The SET list ends with the UPDATE_CONTROL_ID assignment, which has no trailing
            // comma, so the optional fragments before it each carry their own comma.
            sqlQuery.Sql(@"UPDATE T_MDM_CAR_CONFIG_PARA SET ");
            sqlQuery.Sql("USER_ID", @"      MODIFIER=@USER_ID /*最后更新人员*/,");
            sqlQuery.Sql(@"      LAST_UPDATED_DATE=SYSDATE,");
            sqlQuery.Sql("IS_ENABLE", @"      IS_ENABLE=@IS_ENABLE /*是否可用*/,");
            // A new SYS_GUID() token replaces the one the caller read. A second update that still
            // presents the old token then matches no row.
            sqlQuery.Sql(@"       UPDATE_CONTROL_ID=SYS_GUID() /*并发控制字段*/");
            sqlQuery.Sql(@"       WHERE 1=1 ");
            sqlQuery.Sql("CAR_CONFIG_PARA_ID", @"       AND CAR_CONFIG_PARA_ID=@CAR_CONFIG_PARA_ID ");
            sqlQuery.Sql("UPDATE_CONTROL_ID", @"       AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ");
            // Zero affected rows means the ID is unknown or the row changed since it was read, and
            // both cases raise ConcurrencyException. On success the method returns the constant
            // "1".
            int iUpdated = sqlQuery.Update(dicParam, tran);
            if (iUpdated == 0)
            {
                throw new ConcurrencyException("更新车型配置参数失败！");
            }
            return "1";
        }

        /// <summary>
        /// 新增车型配置参数
        /// </summary>
        public string AddCarConfigPara(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The new key is written into dicParam before validation, so any caller-supplied
            // CAR_CONFIG_PARA_ID is overwritten. The same dictionary then binds the insert.
            string strID = StringHelper.GetGUID();
            dicParam["CAR_CONFIG_PARA_ID"] = strID;

            // Missing required fields are collected into one message so the caller sees them all
            // at once. For example, a dictionary lacking both CAR_CONFIG_ID and USER_ID produces a
            // single exception naming both.
            StringBuilder msg = new StringBuilder();
            if (!dicParam.ContainsKey("CAR_CONFIG_ID") || string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                msg.Append("车型配置IDCAR_CONFIG_ID不能为空;");
            }

            if (!dicParam.ContainsKey("CAR_CONFIG_PARA_CODE") || string.IsNullOrEmpty(dicParam["CAR_CONFIG_PARA_CODE"]))
            {
                msg.Append("车型配置参数编码CAR_CONFIG_PARA_CODE不能为空;");
            }

            if (!dicParam.ContainsKey("CAR_CONFIG_PARA_TYPE") || string.IsNullOrEmpty(dicParam["CAR_CONFIG_PARA_TYPE"]))
            {
                msg.Append("车型配置参数类型编码CAR_CONFIG_PARA_TYPE不能为空;");
            }

            if (!dicParam.ContainsKey("CAR_CONFIG_PARA_VALUE") || string.IsNullOrEmpty(dicParam["CAR_CONFIG_PARA_VALUE"]))
            {
                msg.Append("车型配置参数值CAR_CONFIG_PARA_VALUE不能为空;");
            }

            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                msg.Append("创建人USER_ID不能为空;");
            }

            if (msg.Length > 0)
            {
                throw new DataAccessException(msg.ToString());
            }

            // A duplicate is an enabled row with the same configuration, parameter code and
            // parameter type. Disabled rows do not block a new insert.
            if (CheckAddCarConfigParaExists(tran, dicParam))
            {
                throw new DataAccessException("车型配置参数已经存在！");
            }

            SqlQueryParser sqlQuery = new SqlQueryParser();
            sqlQuery.Sql(@"INSERT INTO T_MDM_CAR_CONFIG_PARA (
              CAR_CONFIG_PARA_ID /*车型配置参数ID*/,
              CAR_CONFIG_ID /*车型配置ID*/,
              CAR_CONFIG_PARA_CODE /*车型配置参数编码*/,
              CAR_CONFIG_PARA_TYPE /*车型配置参数类型编码*/,
              CAR_CONFIG_PARA_CN /*车型配置参数中文名称*/,
              CAR_CONFIG_PARA_EN /*车型配置参数英文文名称*/,
              CAR_CONFIG_PARA_VALUE /*车型配置参数值*/,
              CREATOR /*创建人*/,
              CREATED_DATE /*创建时间*/,
              MODIFIER /*最后更新人员*/,
              LAST_UPDATED_DATE /*最后更新时间*/,
              IS_ENABLE /*是否可用*/,
              UPDATE_CONTROL_ID /*并发控制字段*/
              )
               VALUES(");
            sqlQuery.Sql("CAR_CONFIG_PARA_ID", @"  @CAR_CONFIG_PARA_ID,");
            sqlQuery.Sql("CAR_CONFIG_ID", @"  @CAR_CONFIG_ID,");
            sqlQuery.Sql("CAR_CONFIG_PARA_CODE", @"  @CAR_CONFIG_PARA_CODE,");
            sqlQuery.Sql("CAR_CONFIG_PARA_TYPE", @"  @CAR_CONFIG_PARA_TYPE,");
            AddValueOrNull(sqlQuery, dicParam, "CAR_CONFIG_PARA_CN", @"  @CAR_CONFIG_PARA_CN,");
            AddValueOrNull(sqlQuery, dicParam, "CAR_CONFIG_PARA_EN", @"  @CAR_CONFIG_PARA_EN,");
            sqlQuery.Sql("CAR_CONFIG_PARA_VALUE", @"  @CAR_CONFIG_PARA_VALUE,");
            // USER_ID is bound twice, as both CREATOR and MODIFIER. Both timestamps use SYSDATE,
            // so a new row starts with created and last-updated times equal.
            sqlQuery.Sql("USER_ID", @"  @USER_ID,");
            sqlQuery.Sql(@"  SYSDATE,");
            sqlQuery.Sql("USER_ID", @"  @USER_ID,");
            sqlQuery.Sql(@"  SYSDATE,");
            AddValueOrNull(sqlQuery, dicParam, "IS_ENABLE", @"  @IS_ENABLE,");
            // Seeds the concurrency token that UpdateCarConfigPara later requires in its WHERE
            // clause.
            sqlQuery.Sql(@"  SYS_GUID()");
            sqlQuery.Sql(@"  )");

            int iUpdated = sqlQuery.Update(dicParam, tran);
            if (iUpdated == 0)
            {
                throw new ConcurrencyException("新增车型配置参数失败！");
            }
            // Returns the generated CAR_CONFIG_PARA_ID so the caller can refer to the new row.
            return strID;
        }


        /// <summary>
        /// Counts matching enabled rows and returns true when the count is above zero. COUNT(1)
        /// always yields exactly one row, so Rows[0][0] exists even when nothing matches.
        /// </summary>
        private bool CheckAddCarConfigParaExists(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlQuery = new SqlQueryParser();
            sqlQuery.Sql(@"SELECT COUNT(1) /*存在纪录行数*/
               FROM T_MDM_CAR_CONFIG_PARA T
              WHERE 1 = 1
                AND T.IS_ENABLE='1'");

            sqlQuery.Sql("CAR_CONFIG_ID", "   AND T.CAR_CONFIG_ID = @CAR_CONFIG_ID");
            sqlQuery.Sql("CAR_CONFIG_PARA_CODE", "   AND T.CAR_CONFIG_PARA_CODE=@CAR_CONFIG_PARA_CODE");
            sqlQuery.Sql("CAR_CONFIG_PARA_TYPE", "   AND T.CAR_CONFIG_PARA_TYPE=@CAR_CONFIG_PARA_TYPE");
            DataTable oResult = sqlQuery.Query(dicParam);

            return int.Parse(oResult.Rows[0][0].ToString()) > 0 ? true : false;
        }

        #endregion

        #region 新销售车型管理
        /// <summary>
        /// Produces one row per sale year and month that has rows in T_VE_DB_SALE_CARTYPE, after
        /// the optional brand and period filters. For each of classes '1', '2' and '3' it reports
        /// whether at least one row exists. SELECT_A, SELECT_B and SELECT_C are constant 0 columns.
        /// </summary>
        public DataTable QuerySaleCarTypeMonth(IDictionary<string, string> dicData)
        {
            SqlQueryParser sqlQuery = new SqlQueryParser();
            sqlQuery.Sql(@"SELECT 
                A.SALE_YEAR,/*年份*/
                A.SALE_MONTH,/*月份*/
              CASE WHEN SUM(CASE WHEN A.SALE_CARTYPE_CLASS='1' THEN  1  ELSE 0 END)>=1 THEN '已设置' ELSE '未设置' END AS CLASS_A,
               0 AS SELECT_A,
               CASE WHEN SUM(CASE WHEN A.SALE_CARTYPE_CLASS='2' THEN  1  ELSE 0 END)>=1 THEN '已设置' ELSE '未设置' END AS CLASS_B,
               0 AS SELECT_B,
              CASE WHEN  SUM(CASE WHEN A.SALE_CARTYPE_CLASS='3' THEN  1  ELSE 0 END)>=1 THEN '已设置' ELSE '未设置' END AS CLASS_C,
               0 AS SELECT_C
                FROM T_VE_DB_SALE_CARTYPE A
          
                 WHERE 1=1");

            // The period is compared as a YYYYMM number. For example, SALE_YEAR 'YYYY' with
            // SALE_MONTH 7 becomes 'YYYY07' through LPAD, so BEGIN_DATE and END_DATE must use the
            // same six-digit form.
            sqlQuery.Sql("BEGIN_DATE", @"  AND TO_NUMBER(SALE_YEAR || LPAD(SALE_MONTH, 2, '0')) >= TO_NUMBER(@BEGIN_DATE) ");
            sqlQuery.Sql("END_DATE", @"    AND TO_NUMBER(SALE_YEAR || LPAD(SALE_MONTH, 2, '0')) <= TO_NUMBER(@END_DATE)");
            sqlQuery.Sql("CAR_BRAND_CODE", "   AND CAR_BRAND_CODE=@CAR_BRAND_CODE ");
            
            sqlQuery.Sql("   GROUP BY A.SALE_YEAR,A.SALE_MONTH");
            DataTable result = sqlQuery.Query(dicData);

            return result;
        }


        /// <summary>
        /// Lists sale-type rows with readable class names, configuration details and colour names.
        /// Each dictionary key that is present and non-empty adds one filter. The inner join to the
        /// configuration view drops sale rows whose configuration is not in the view, while the
        /// left joins keep rows whose colour IDs have no match.
        /// </summary>
        public DataTable QuerySaleCarType(IDictionary<string, string> dicData)
        {
            SqlQueryParser sqlQuery = new SqlQueryParser();
            sqlQuery.Sql(@"SELECT A.SALE_CARTYPE_ID,
                       A.SALE_YEAR || '年' || A.SALE_MONTH || '月' as YEARMONTH, /*年份*/
                       -- A.SALE_MONTH, /*月份*/
                       DECODE(A.SALE_CARTYPE_CLASS,
                              '1',
                              '畅销车型',
                              '2',
                              '平销车型',
                              '3',
                              '滞销车型') SALE_CARTYPE_CLASS_NAME, /*销售分类*/
                       A.CAR_CONFIG_ID, /*车型配置ID*/
                       A.CAR_INCOLOR_ID, /*内饰颜色ID*/
                       A.CAR_COLOR_ID, /*车身颜色ID*/
                       A.UPDATE_CONTROL_ID, /*并发控制字段*/
                       B.CAR_BRAND_CODE,
                       B.CAR_BRAND_CN,
                       B.CAR_SERIES_CNCODE,
                       B.BASE_CAR_SERIES_CNCODE,
                       B.SMALL_CAR_TYPE_CODE,
                       B.SMALL_CAR_TYPE_CN,
                       B.CAR_CONFIG_CODE,
                       C.CAR_COLOR_NAME,
                       D.CAR_INCOLOR_NAME

                  FROM T_VE_DB_SALE_CARTYPE A
                 INNER JOIN V_VE_BASE_CARTYPECONFIG B
                    ON A.CAR_CONFIG_ID = B.CAR_CONFIG_ID
                  LEFT JOIN T_MDM_CAR_COLOR C
                    ON A.CAR_COLOR_ID = c.CAR_COLOR_ID
                  LEFT JOIN T_MDM_CAR_INCOLOR D
                    ON A.CAR_INCOLOR_ID = D.CAR_INCOLOR_ID
                 WHERE 1 = 1 ");
            if (dicData.ContainsKey("SALE_CARTYPE_ID") && !string.IsNullOrEmpty(dicData["SALE_CARTYPE_ID"]))
            {
                sqlQuery.Sql("SALE_CARTYPE_ID", "    AND A.SALE_CARTYPE_ID=@SALE_CARTYPE_ID");
            }
            if (dicData.ContainsKey("SALE_YEAR") && !string.IsNullOrEmpty(dicData["SALE_YEAR"]))
            {
                sqlQuery.Sql("SALE_YEAR", "    AND A.SALE_YEAR=@SALE_YEAR");
            }
            if (dicData.ContainsKey("SALE_MONTH") && !string.IsNullOrEmpty(dicData["SALE_MONTH"]))
            {
                sqlQuery.Sql("SALE_MONTH", "    AND A.SALE_MONTH=@SALE_MONTH");
            }
            if (dicData.ContainsKey("SALE_CARTYPE_CLASS") && !string.IsNullOrEmpty(dicData["SALE_CARTYPE_CLASS"]))
            {
                sqlQuery.Sql("SALE_CARTYPE_CLASS", "    AND SALE_CARTYPE_CLASS=@SALE_CARTYPE_CLASS");
            }

            // Used by AddSaleCarType to search the other two classes at once. The value is a
            // quoted list such as "'1','3'", checked by CheckLiteralList before it is inlined.
            if (dicData.ContainsKey("SALE_CARTYPE_CLASS_SAME") && !string.IsNullOrEmpty(dicData["SALE_CARTYPE_CLASS_SAME"]))
            {
                sqlQuery.Sql("    AND A.SALE_CARTYPE_CLASS IN (" + CheckLiteralList(dicData["SALE_CARTYPE_CLASS_SAME"]) + ") ");
            }
            if (dicData.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicData["CAR_CONFIG_ID"]))
            {
                sqlQuery.Sql("CAR_CONFIG_ID", "    AND A.CAR_CONFIG_ID=@CAR_CONFIG_ID");
            }
            if (dicData.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicData["CAR_INCOLOR_ID"]))
            {
                sqlQuery.Sql("CAR_INCOLOR_ID", "    AND A.CAR_INCOLOR_ID=@CAR_INCOLOR_ID");
            }
            if (dicData.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicData["CAR_COLOR_ID"]))
            {
                sqlQuery.Sql("CAR_COLOR_ID", "    AND A.CAR_COLOR_ID=@CAR_COLOR_ID");
            }
            if (dicData.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
            {
                sqlQuery.Sql("CAR_BRAND_CODE", "    AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE");
            }
            if (dicData.ContainsKey("CAR_SERIES_ID") && !string.IsNullOrEmpty(dicData["CAR_SERIES_ID"]))
            {
                sqlQuery.Sql("CAR_SERIES_ID", "    AND B.CAR_SERIES_ID=@CAR_SERIES_ID");
            }
            if (dicData.ContainsKey("BASE_CAR_SERIES_ID") && !string.IsNullOrEmpty(dicData["BASE_CAR_SERIES_ID"]))
            {
                sqlQuery.Sql("BASE_CAR_SERIES_ID", "    AND B.BASE_CAR_SERIES_ID=@BASE_CAR_SERIES_ID");
            }
            if (dicData.ContainsKey("CAR_CONFIG_ID_LIST") && !string.IsNullOrEmpty(dicData["CAR_CONFIG_ID_LIST"]))
            {
                sqlQuery.Sql("    AND A.CAR_CONFIG_ID IN (" + CheckLiteralList(dicData["CAR_CONFIG_ID_LIST"]) + ") ");
            }
            if (dicData.ContainsKey("CAR_INCOLOR_ID_LIST") && !string.IsNullOrEmpty(dicData["CAR_INCOLOR_ID_LIST"]))
            {
                sqlQuery.Sql("    AND A.CAR_INCOLOR_ID IN (" + CheckLiteralList(dicData["CAR_INCOLOR_ID_LIST"]) + ") ");
            }
            if (dicData.ContainsKey("CAR_COLOR_ID_LIST") && !string.IsNullOrEmpty(dicData["CAR_COLOR_ID_LIST"]))
            {
                sqlQuery.Sql("    AND A.CAR_COLOR_ID IN (" + CheckLiteralList(dicData["CAR_COLOR_ID_LIST"]) + ") ");
            }
            // The same YYYYMM comparison as QuerySaleCarTypeMonth. Results are ordered by year,
            // month and then class.
            sqlQuery.Sql("BEGIN_DATE", @"  AND TO_NUMBER(SALE_YEAR || LPAD(SALE_MONTH, 2, '0')) >= TO_NUMBER(@BEGIN_DATE) ");
            sqlQuery.Sql("END_DATE", @"    AND TO_NUMBER(SALE_YEAR || LPAD(SALE_MONTH, 2, '0')) <= TO_NUMBER(@END_DATE)");
            sqlQuery.Sql(" ORDER BY A.SALE_YEAR, A.SALE_MONTH, A.SALE_CARTYPE_CLASS ");

            DataTable result = sqlQuery.Query(dicData);
            return result;
        }


        /// <summary>
        /// Assigns a sale class to every combination of the listed configurations, interior colours
        /// and body colours for one year and month. It fails if any of those combinations already
        /// holds another class or the same class. Steps run in order: cross-class check,
        /// required-field checks, same-class check, then a single INSERT ... SELECT.
        /// </summary>
        public string AddSaleCarType(DbTransaction tran, IDictionary<string, string> dicData)
        {
            //新增前先判断是否已经存在(除本身以外的)
            IDictionary<string, string> dicParam = new Dictionary<string, string>();
            // Copies only the keys the cross-class check needs. All of these keys must exist in
            // dicData, since the indexer is used directly.
            dicParam["SALE_YEAR"] = dicData["SALE_YEAR"].ToString();
            dicParam["SALE_MONTH"] = dicData["SALE_MONTH"].ToString();
            dicParam["CAR_CONFIG_ID_LIST"] = dicData["CAR_CONFIG_ID_LIST"].ToString();
            dicParam["CAR_COLOR_ID_LIST"] = dicData["CAR_COLOR_ID_LIST"].ToString();
            dicParam["CAR_INCOLOR_ID_LIST"] = dicData["CAR_INCOLOR_ID_LIST"].ToString();
            dicParam["USER_ID"] = dicData["USER_ID"].ToString();
            dicParam["CAR_BRAND_CODE"] = dicData["CAR_BRAND_CODE"].ToString();
            // Picks the two classes other than the requested one. Class "1" checks '2','3' and
            // class "2" checks '1','3'. Any other value, including "3", falls to the last branch
            // and checks '1','2'. SALE_CARTYPE_CLASS_SAMET holds the text used in the error
            // message.
            string sSame = dicData["SALE_CARTYPE_CLASS"].ToString();
            if (sSame == "1")
            {
                dicParam["SALE_CARTYPE_CLASS_SAMET"] = "平销车型或滞销车型";
                dicParam["SALE_CARTYPE_CLASS_SAME"] = "'2','3'";
            }
            else if (sSame == "2")
            {
                dicParam["SALE_CARTYPE_CLASS_SAMET"] = "畅销车型或滞销车型";
                dicParam["SALE_CARTYPE_CLASS_SAME"] = "'1','3'";
            }
            else
            {
                dicParam["SALE_CARTYPE_CLASS_SAMET"] = "平销车型或畅销车型";
                dicParam["SALE_CARTYPE_CLASS_SAME"] = "'1','2'";
            }
            // SALE_CARTYPE_CLASS is not copied into dicParam, so this query matches on year,
            // month, brand, the three lists and the other-class list only.
            DataTable dtResultTemp = QuerySaleCarType(dicParam);
            if (dtResultTemp.Rows.Count > 0)
            {
                throw new DataAccessException("所选择的车型已经在" + dicParam["SALE_CARTYPE_CLASS_SAMET"].ToString() + "存在");
            }

            if (!dicData.ContainsKey("SALE_YEAR") || string.IsNullOrEmpty(dicData["SALE_YEAR"]))
            {
                throw new DataAccessException("年份为空，不合法！");
            }

            if (!dicData.ContainsKey("SALE_MONTH") || string.IsNullOrEmpty(dicData["SALE_MONTH"]))
            {
                throw new DataAccessException("月份为空，不合法！");
            }

            if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"]))
            {
                throw new DataAccessException("USER_ID为空，不合法！");
            }

            // The full dicData includes SALE_CARTYPE_CLASS, so this second query finds
            // combinations already set to the requested class.
            DataTable dtResult = QuerySaleCarType(dicData);
            if (dtResult.Rows.Count > 0)
            {
                throw new DataAccessException("所选择的车型已经被设置，请重新选择！");
            }

            string strID = StringHelper.GetGUID();
            dicData["SALE_CARTYPE_ID"] = strID;

            // Inserts one row per configuration, interior colour and body colour triple linked
            // through T_MDM_CAR_TYPE_INCOLOR and T_MDM_CAR_TYPE_COLOR and present in all three
            // lists. For example, one configuration linked to two listed interiors and three
            // listed body colours yields six rows. Each row gets its own SYS_GUID() key and token
            // and IS_ENABLE '1'.
            String sql = @"INSERT INTO T_VE_DB_SALE_CARTYPE
                (SALE_CARTYPE_ID,CAR_BRAND_CODE,
                 SALE_YEAR, /*年份*/
                 SALE_MONTH, /*月份*/
                 SALE_CARTYPE_CLASS, /*销售分类*/
                 CAR_CONFIG_ID, /*车型配置ID*/
                 CAR_INCOLOR_ID, /*内饰颜色ID*/
                 CAR_COLOR_ID, /*车身颜色ID*/
                 CREATOR /*创建人*/,
                 CREATED_DATE /*创建时间*/,
                 MODIFIER /*最后更新人员*/,
                 LAST_UPDATED_DATE /*最后更新时间*/,
                 IS_ENABLE /*是否可用*/,
                 UPDATE_CONTROL_ID /*并发控制字段*/)
                SELECT SYS_GUID(),@CAR_BRAND_CODE,
                       @SALE_YEAR,
                       @SALE_MONTH,
                       @SALE_CARTYPE_CLASS,
                       G.CAR_CONFIG_ID,
                       C.CAR_INCOLOR_ID,
                       E.CAR_COLOR_ID,
                       @USER_ID,
                       SYSDATE,
                       @USER_ID,
                       SYSDATE,
                       '1',
                       SYS_GUID()
                  FROM T_MDM_VE_CAR_CONFIG G
                 INNER JOIN T_MDM_CAR_TYPE_INCOLOR B
                    ON G.CAR_CONFIG_ID = B.CAR_CONFIG_ID
                  LEFT JOIN T_MDM_CAR_INCOLOR C
                    ON C.CAR_INCOLOR_ID = B.CAR_INCOLOR_ID
                 INNER JOIN T_MDM_CAR_TYPE_COLOR D
                    ON D.CAR_CONFIG_ID = G.CAR_CONFIG_ID
                  LEFT JOIN T_MDM_CAR_COLOR E
                    ON E.CAR_COLOR_ID = D.CAR_COLOR_ID
                 WHERE 1 = 1
                   AND  G.CAR_CONFIG_ID IN (" + CheckLiteralList(dicData["CAR_CONFIG_ID_LIST"]) + @" ) AND E.CAR_COLOR_ID IN (" + CheckLiteralList(dicData["CAR_COLOR_ID_LIST"]) + @"
                        ) AND C.CAR_INCOLOR_ID IN ( " + CheckLiteralList(dicData["CAR_INCOLOR_ID_LIST"]) + ")";


            // The string array lists the parameter names bound into this hand-built statement; the
            // three ID lists are already inlined. Zero rows inserted, for example when no
            // link-table row matches the lists, raises ConcurrencyException.
            int iUpdated = SqlQueryParser.Update(sql, dicData, tran, new string[] { "SALE_YEAR", "SALE_MONTH", "SALE_CARTYPE_CLASS", "USER_ID", "CAR_BRAND_CODE" });
            if (iUpdated <= 0)
            {
                throw new ConcurrencyException("新增销售车型失败！");
            }

            return strID;
        }
        #endregion
    }
}
