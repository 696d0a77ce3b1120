/*
 * Reads and writes mid-level car model records through SqlQueryParser. QueryMiddleCarType and
 * QuerySmallCarType build SELECT text over two views from whichever filter keys the dictionary
 * holds. AddMiddleCarType and UpdateMiddleCarType validate the dictionary, run a duplicate count
 * against T_MDM_MIDDLE_CAR_TYPE, then write the row. One IDictionary<string,string> flows through
 * every step and supplies every @ parameter; AddMiddleCarType also stores defaults and the
 * generated ID into it. Each write of a mid-level row sets UPDATE_CONTROL_ID to a fresh
 * SYS_GUID(), and disabling a row also disables rows in three dependent tables within the same
 * transaction.
 */
#region Using Directives

using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using EVRILIO.Tools;
using System.Data.SqlClient;

#endregion

namespace EVRILIO.DataAccess.Vehicle.Car
{
    public partial class DProduct
    {
        /// <summary>
        /// Builds the mid-level model list from the V_VE_BASE_MIDDLECARTYPE view. Each filter key
        /// is applied only when it is present and non-empty, so an empty dictionary returns every
        /// row. The query runs in the given transaction.
        /// </summary>
        public DataTable QueryMiddleCarType(DbTransaction tran, IDictionary<string, string> dicData)
        {
            SqlQueryParser parser = new SqlQueryParser();

            // The WHERE 1 = 1 seed lets every optional filter below begin with AND, whichever
            // subset of keys is present. A null dicData fails at the first ContainsKey call.
            parser.Sql(@"SELECT STD_CAR_ID /*车型中类ID*/,
                            STD_CAR_CODE /*车型中类编码*/,
                            STD_CAR_CN /*车型中类中文名称*/,
                            STD_CAR_EN /*车型中类英文名称*/,
                            STD_CAR_TYPE_DESC /*车型中类描述*/,
                            SPECIAL_FLAG /*排放标准*/,
                            IS_ENABLE /*是否可用1启用，0停用*/,
                            UPDATE_CONTROL_ID /*并发控制字段*/,
                            CAR_BRAND_CODE, /* 品牌*/
                            CAR_BRAND_CN,/*品牌中文名称*/
                            CAR_SERIES_ID, /*车系ID*/
                            CAR_SERIES_CODE, /*车系编码*/
                            CAR_SERIES_CN, /*车系中文名称*/
                            CAR_SERIES_EN, /*车系英文名称*/
                            BASE_SERIES_ID, /*基准车系ID*/
                            BASE_SERIES_CODE, /*基准车系编码*/
                            BASE_CAR_SERIES_CN, /*基准车系中文名称*/
                            BASE_CAR_SERIES_EN, /* 基准车系英文名称*/
                            LARGE_CAR_TYPE_ID /*车型大类ID*/,
                            LARGE_CAR_TYPE_CODE /*车型大类编码*/,
                            LARGE_CAR_TYPE_CN /*车型大类中文名称*/,
                            LARGE_CAR_TYPE_EN /*车型大类英文名称*/
                            FROM V_VE_BASE_MIDDLECARTYPE
                            WHERE 1 = 1");

            // Single-value and list filters on the same column are both ANDed when both are given.
            // For example, CAR_SERIES_ID "A" with CAR_SERIES_ID_LIST "A,B" returns only series A,
            // and "C" with "A,B" returns nothing.
            if (dicData.ContainsKey("CAR_SERIES_ID") && !string.IsNullOrEmpty(dicData["CAR_SERIES_ID"]))
            {
                parser.Sql("CAR_SERIES_ID", "  AND CAR_SERIES_ID=@CAR_SERIES_ID", DbDataType.String);
            }

            if (dicData.ContainsKey("CAR_SERIES_ID_LIST") && !string.IsNullOrEmpty(dicData["CAR_SERIES_ID_LIST"]))
            {

                // List filters are not bound as parameters. ToSafeInList turns the comma-separated
                // value into quoted literals that are spliced into the SQL text.
                parser.Sql("  AND CAR_SERIES_ID IN (" + ToSafeInList(dicData["CAR_SERIES_ID_LIST"]) + ")");

            }

            if (dicData.ContainsKey("BASE_SERIES_ID") && !string.IsNullOrEmpty(dicData["BASE_SERIES_ID"]))
            {
                parser.Sql("BASE_SERIES_ID", "  AND BASE_SERIES_ID=@BASE_SERIES_ID", DbDataType.String);
            }

            if (dicData.ContainsKey("BASE_SERIES_ID_LIST") && !string.IsNullOrEmpty(dicData["BASE_SERIES_ID_LIST"]))
            {

                parser.Sql("  AND BASE_SERIES_ID IN (" + ToSafeInList(dicData["BASE_SERIES_ID_LIST"]) + ")");

            }


            if (dicData.ContainsKey("STD_CAR_ID") && !string.IsNullOrEmpty(dicData["STD_CAR_ID"]))
            {
                parser.Sql("STD_CAR_ID", "  AND STD_CAR_ID = @STD_CAR_ID", DbDataType.String);
            }

            if (dicData.ContainsKey("STD_CAR_ID_LIST") && !string.IsNullOrEmpty(dicData["STD_CAR_ID_LIST"]))
            {

                parser.Sql("  AND STD_CAR_ID IN (" + ToSafeInList(dicData["STD_CAR_ID_LIST"]) + ")");

            }

            if (dicData.ContainsKey("LARGE_CAR_TYPE_ID") && !string.IsNullOrEmpty(dicData["LARGE_CAR_TYPE_ID"]))
            {
                parser.Sql("LARGE_CAR_TYPE_ID", "  AND LARGE_CAR_TYPE_ID = @LARGE_CAR_TYPE_ID", DbDataType.String);
            }


            if (dicData.ContainsKey("LARGE_CAR_TYPE_ID_LIST") && !string.IsNullOrEmpty(dicData["LARGE_CAR_TYPE_ID_LIST"]))
            {

                parser.Sql("  AND LARGE_CAR_TYPE_ID IN (" + ToSafeInList(dicData["LARGE_CAR_TYPE_ID_LIST"]) + ")");

            }
            if (dicData.ContainsKey("STD_CAR_CODE") && !string.IsNullOrEmpty(dicData["STD_CAR_CODE"]))
            {
                parser.Sql("STD_CAR_CODE", "  AND STD_CAR_CODE = @STD_CAR_CODE", DbDataType.String);
            }

            if (dicData.ContainsKey("STD_CAR_CODE_LIST") && !string.IsNullOrEmpty(dicData["STD_CAR_CODE_LIST"]))
            {

                parser.Sql("  AND STD_CAR_CODE IN (" + ToSafeInList(dicData["STD_CAR_CODE_LIST"]) + ")");

            }

            if (dicData.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
            {
                parser.Sql("CAR_BRAND_CODE", "  AND CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.String);
            }

            if (dicData.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE_LIST"]))
            {

                parser.Sql("  AND CAR_BRAND_CODE IN (" + ToSafeInList(dicData["CAR_BRAND_CODE_LIST"]) + ")");

            }




            if (dicData.ContainsKey("STD_CAR_CN") && !string.IsNullOrEmpty(dicData["STD_CAR_CN"]))
            {

                // The || operator wraps the bound value in % signs, so the name matches anywhere
                // as a substring: "SU" matches "SUV" and "ASUX".
                parser.Sql("STD_CAR_CN", "  AND STD_CAR_CN LIKE '%' || @STD_CAR_CN || '%'", DbDataType.String);
            }

            if (dicData.ContainsKey("STD_CAR_EN") && !string.IsNullOrEmpty(dicData["STD_CAR_EN"]))
            {

                parser.Sql("STD_CAR_EN", "  AND STD_CAR_EN LIKE '%' || @STD_CAR_EN || '%'", DbDataType.String);
            }

            if (dicData.ContainsKey("IS_ENABLE") && !string.IsNullOrEmpty(dicData["IS_ENABLE"]))
            {
                parser.Sql("IS_ENABLE", "  AND IS_ENABLE = @IS_ENABLE", DbDataType.String);
            }


            // Rows are ordered by the full hierarchy, brand first and the mid-level ID last, so
            // each group stays contiguous for callers.
            parser.Sql("  ORDER BY CAR_BRAND_CODE,CAR_SERIES_ID,BASE_SERIES_ID,LARGE_CAR_TYPE_ID,STD_CAR_ID");

            // The whole dictionary goes to Query, including any keys that added no fragment.
            DataTable dt = parser.Query(dicData, tran);

            return dt;
        }

        /// <summary>
        /// Returns the new STD_CAR_ID GUID after validation, defaulting, a duplicate check and a
        /// single-row insert, all in the caller's transaction.
        /// </summary>
        public string AddMiddleCarType(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // This must run first. It performs the null check that every dicData access below
            // depends on, and it rejects missing required fields before any defaults are written.
            IsEnableData_AddMiddleCarType(dicData);

            // Optional text fields are set to "" in the caller's own dictionary so that every key
            // named in the insert's parameter list below is present.
            if (!dicData.ContainsKey("STD_CAR_CN") || string.IsNullOrEmpty(dicData["STD_CAR_CN"]))
            {

                dicData["STD_CAR_CN"] = "";

            }

            if (!dicData.ContainsKey("SPECIAL_FLAG") || string.IsNullOrEmpty(dicData["SPECIAL_FLAG"]))
            {

                dicData["SPECIAL_FLAG"] = "";

            }

            if (!dicData.ContainsKey("STD_CAR_TYPE_DESC") || string.IsNullOrEmpty(dicData["STD_CAR_TYPE_DESC"]))
            {

                dicData["STD_CAR_TYPE_DESC"] = "";

            }


            // The duplicate check runs before the ID is generated. A conflict throws with nothing
            // written and leaves STD_CAR_ID untouched in dicData.
            if (CheckAddMiddleCarTypeExists(dicData, tran))
            {
                throw new DataAccessException("车型中类编码、车型中类英文名称至少有一项已经存在！");
            }

            string guid = StringHelper.GetGUID();
            // The GUID is stored in dicData so @STD_CAR_ID binds to it. The caller's dictionary
            // still holds it after the method returns.
            dicData["STD_CAR_ID"] = guid;

            // CREATOR fills both the creator and modifier columns, SYSDATE fills both timestamps,
            // and UPDATE_CONTROL_ID starts as a new SYS_GUID(). The trailing string list names the
            // dicData keys that are bound.
            int result = SqlQueryParser.Update(@"INSERT INTO T_MDM_MIDDLE_CAR_TYPE
                          (STD_CAR_ID, /*车型中类ID*/
                          CAR_BRAND_CODE,/*品牌编码*/
                          LARGE_CAR_TYPE_ID, /*车型大类ID*/
                          STD_CAR_CODE,/* 车型中类编码*/
                          STD_CAR_CN,/* 车型中类中文名称*/
                          STD_CAR_EN, /*车型中类英文名称*/
                          STD_CAR_TYPE_DESC, /*车型中类描述*/
                          SPECIAL_FLAG, /*排放标准*/
                          CREATOR,  /* 创建人*/
                          CREATED_DATE,/* 创建时间*/
                          MODIFIER,/*  更新人*/
                          LAST_UPDATED_DATE, /* 更新时间*/
                          IS_ENABLE,  /*是否可用1启用，0停用*/
                          UPDATE_CONTROL_ID /*并发字段*/)
                          VALUES
                          (@STD_CAR_ID,
                          @CAR_BRAND_CODE,
                          @LARGE_CAR_TYPE_ID,
                          @STD_CAR_CODE,
                          @STD_CAR_CN,
                          @STD_CAR_EN,
                          @STD_CAR_TYPE_DESC,
                          @SPECIAL_FLAG,
                          @CREATOR,
                          SYSDATE,
                          @CREATOR,
                          SYSDATE,
                          @IS_ENABLE,
                          SYS_GUID())",
                         dicData,
                         tran,
                         "STD_CAR_ID",
                         "CAR_BRAND_CODE",
                         "LARGE_CAR_TYPE_ID",
                         "STD_CAR_CODE",
                         "STD_CAR_CN",
                         "STD_CAR_EN",
                         "STD_CAR_TYPE_DESC",
                         "SPECIAL_FLAG",
                         "CREATOR",
                          "IS_ENABLE");

            // An insert that affects no row is reported as a ConcurrencyException with no message,
            // and the GUID is not returned.
            if (result <= 0)
            {
                throw new ConcurrencyException();
            }

            return guid;
        }

        /// <summary>
        /// 判断数据合法性
        /// </summary>
        /// <param name="dicData"></param>
        private void IsEnableData_AddMiddleCarType(IDictionary<string, string> dicData)
        {
            // The checks run in a fixed order and the first failure wins. A dictionary missing
            // both LARGE_CAR_TYPE_ID and CREATOR reports only the LARGE_CAR_TYPE_ID message.
            if (dicData == null)
            {
                throw new DataAccessException("传入参数为空，不合法！");
            }

            // A key that is present but holds "" counts as missing, the same as an absent key.
            if (!dicData.ContainsKey("LARGE_CAR_TYPE_ID") || string.IsNullOrEmpty(dicData["LARGE_CAR_TYPE_ID"]))
            {
                throw new DataAccessException("车型大类ID为空，不合法！");
            }


            if (!dicData.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("车辆品牌为空，不合法！");
            }

            if (!dicData.ContainsKey("STD_CAR_CODE") || string.IsNullOrEmpty(dicData["STD_CAR_CODE"]))
            {
                throw new DataAccessException("车型中类编码为空，不合法！");
            }

            if (!dicData.ContainsKey("STD_CAR_EN") || string.IsNullOrEmpty(dicData["STD_CAR_EN"]))
            {
                throw new DataAccessException("车型中类英文名称为空，不合法！");
            }

            if (!dicData.ContainsKey("IS_ENABLE") || string.IsNullOrEmpty(dicData["IS_ENABLE"]))
            {
                throw new DataAccessException("状态为空，不合法！");
            }

            if (!dicData.ContainsKey("CREATOR") || string.IsNullOrEmpty(dicData["CREATOR"]))
            {
                throw new DataAccessException("创建人为空，不合法！");
            }
        }

        /// <summary>
        /// 检查当前数据是否已经存在
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private bool CheckAddMiddleCarTypeExists(IDictionary<string, string> dicData, DbTransaction tran)
        {
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"SELECT COUNT(1)
                          FROM T_MDM_MIDDLE_CAR_TYPE
                          WHERE 1 = 1
                          ");

            // On the path from AddMiddleCarType this branch is always taken, because
            // LARGE_CAR_TYPE_ID has already been required to be non-empty.
            if (!string.IsNullOrEmpty((dicData).SafeGet("LARGE_CAR_TYPE_ID")))
            {
                parser.Sql("LARGE_CAR_TYPE_ID", " AND LARGE_CAR_TYPE_ID=@LARGE_CAR_TYPE_ID", DbDataType.String);
            }

            // AND binds tighter than OR, so the text reads (1 = 1 AND LARGE_CAR_TYPE_ID = x AND
            // STD_CAR_CODE = c) OR STD_CAR_EN = e. A code clash counts only within the same large
            // type, while an English-name clash counts across all types. Disabled rows count too.
            parser.Sql("STD_CAR_CODE", " AND  STD_CAR_CODE = @STD_CAR_CODE", DbDataType.String);
            parser.Sql("STD_CAR_EN", "  OR STD_CAR_EN = @STD_CAR_EN", DbDataType.String);

            DataTable dt = parser.Query(dicData);

            // COUNT(1) always yields exactly one row, so Rows[0][0] is present. Any count above
            // zero blocks the insert.
            return int.Parse(dt.Rows[0][0].ToString()) > 0;
        }

        /// <summary>
        /// Updates one row under optimistic concurrency and returns the constant "1". When
        /// IS_ENABLE is "0", it then disables the dependent small types and configurations.
        /// </summary>
        public string UpdateMiddleCarType(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // These checks use the indexer without ContainsKey. With a Dictionary<string,string>,
            // an absent key throws KeyNotFoundException here instead of DataAccessException, so
            // callers must supply every key, even UPDATE_CONTROL_ID and STD_CAR_ID.
            if (string.IsNullOrEmpty(dicData["STD_CAR_ID"]))
            {
                throw new DataAccessException("车型中类ID为空，不合法！");
            }

            if (string.IsNullOrEmpty(dicData["STD_CAR_CODE"]))
            {
                throw new DataAccessException("车型中类编码为空，不合法！");
            }

            if (string.IsNullOrEmpty(dicData["STD_CAR_EN"]))
            {
                throw new DataAccessException("车型中类英文名称为空，不合法！");
            }

            if (string.IsNullOrEmpty(dicData["IS_ENABLE"]))
            {
                throw new DataAccessException("状态为空，不合法！");
            }

            if (string.IsNullOrEmpty(dicData["MODIFIER"]))
            {
                throw new DataAccessException("更新人为空，不合法！");
            }

            if (dicData.ContainsKey("STD_CAR_CODE") || dicData.ContainsKey("STD_CAR_EN"))
            {
                // A clash with another enabled row rejects the update before any SQL write, so no
                // control token is consumed.
                if (CheckUpdateMiddleCarTypeExists(dicData, tran))
                {
                    throw new DataAccessException("车型中类编码、车型中类英文名称至少有一项已经存在！");
                }
            }

            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql("UPDATE T_MDM_MIDDLE_CAR_TYPE A");

            // Only this fragment carries the SET keyword, so it must stay first. Each fragment
            // ends in a comma that the fixed lines below rely on.
            parser.Sql("STD_CAR_CODE", "  SET  A.STD_CAR_CODE      = @STD_CAR_CODE, /*车型中类编码*/", DbDataType.String);
            parser.Sql("STD_CAR_CN", "  A.STD_CAR_CN        = @STD_CAR_CN, /*车型中类中文名称*/", DbDataType.String);
            parser.Sql("STD_CAR_EN", "  A.STD_CAR_EN        = @STD_CAR_EN, /*车型中类英文名称*/", DbDataType.String);
            parser.Sql("STD_CAR_TYPE_DESC", "  A.STD_CAR_TYPE_DESC = @STD_CAR_TYPE_DESC, /*车型中类描述*/", DbDataType.String);
            parser.Sql("SPECIAL_FLAG", "  A.SPECIAL_FLAG      = @SPECIAL_FLAG, /*排放标准*/", DbDataType.String);
            parser.Sql("IS_ENABLE", "  A.IS_ENABLE      = @IS_ENABLE, /*是否可用1启用，0停用*/", DbDataType.String);
            parser.Sql("MODIFIER", "  A.MODIFIER          = @MODIFIER, /*更新人*/", DbDataType.String);
            // A new SYS_GUID() replaces the token on every successful update. Any other caller
            // still holding the old value will then match no row.
            parser.Sql("  A.UPDATE_CONTROL_ID = SYS_GUID(), /*并发控制字段*/");
            // This assignment is the last in the SET list and has no trailing comma, so it must
            // remain the final SET fragment before WHERE.
            parser.Sql("  A.LAST_UPDATED_DATE = SYSDATE");
            parser.Sql("  WHERE 1 = 1");
            parser.Sql("STD_CAR_ID", "  AND A.STD_CAR_ID = @STD_CAR_ID /*车型中类ID*/", DbDataType.String);
            // The row matches only when the caller's UPDATE_CONTROL_ID equals the stored one. A
            // stale token gives a count of zero and triggers the exception below.
            parser.Sql("UPDATE_CONTROL_ID", "  AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID /*并发控制字段*/", DbDataType.String);

            int result = parser.Update(dicData, tran);

            // A zero count here raises a ConcurrencyException with a message, before any cascade
            // update runs.
            if (result <= 0)
            {
                throw new ConcurrencyException("更新车型中类失败！");
            }

            #region  停用时，车型小类，车型配置，组织车型配置同时停用

            // 车型中类停用时，其下的车型小类、车型配置、组织车型配置也会停用
            if (dicData["IS_ENABLE"] == "0")
            {
                //更新车型小类状态

                SqlQueryParser parserSmallCarType = new SqlQueryParser();

                // The subquery's closing parenthesis sits in the STD_CAR_ID fragment, so that
                // fragment must follow for the statement to be well formed.
                parserSmallCarType.Sql(@"UPDATE T_MDM_SMALL_CAR_TYPE A
                              SET A.IS_ENABLE = '0'
                              WHERE EXISTS (SELECT 1
                              FROM V_VE_BASE_SMALLCARTYPE B
                              WHERE A.SMALL_CAR_TYPE_ID = B.SMALL_CAR_TYPE_ID");
                parserSmallCarType.Sql("STD_CAR_ID", "  AND  B.STD_CAR_ID = @STD_CAR_ID)", DbDataType.String);

                SqlQueryParser parserVeCarConfig = new SqlQueryParser();
                parserVeCarConfig.Sql(@"UPDATE T_MDM_VE_CAR_CONFIG A
                                SET A.IS_ENABLE = '0'
                                WHERE EXISTS (SELECT 1
                                FROM V_VE_BASE_CARTYPECONFIG B
                                WHERE A.CAR_CONFIG_ID = B.CAR_CONFIG_ID");
                parserVeCarConfig.Sql("STD_CAR_ID", "  AND  B.STD_CAR_ID = @STD_CAR_ID)", DbDataType.String);


                SqlQueryParser parserSpCarConfigInfo = new SqlQueryParser();
                // Organization configurations are reached through the same configuration view on
                // CAR_CONFIG_ID. Every org row tied to any configuration under this mid-level type
                // is disabled.
                parserSpCarConfigInfo.Sql(@"UPDATE T_VE_DB_VE_ORG_CAR_CONFIG A
                                SET A.IS_ENABLE = '0'
                                WHERE EXISTS (SELECT 1
                                FROM V_VE_BASE_CARTYPECONFIG B
                                WHERE A.CAR_CONFIG_ID = B.CAR_CONFIG_ID");

                parserSpCarConfigInfo.Sql("STD_CAR_ID", "   AND B.STD_CAR_ID = @STD_CAR_ID)", DbDataType.String);

                // These three updates run only after the main update has matched a row.
                // Their row counts are not examined, so zero matching children is not an error.
                parserSmallCarType.Update(dicData, tran);
                // The cascade sets only IS_ENABLE. It does not change the children's
                // UPDATE_CONTROL_ID or their modifier and date columns.
                parserVeCarConfig.Update(dicData, tran);
                parserSpCarConfigInfo.Update(dicData, tran);
            }
            #endregion

            // The result is a fixed "1" rather than an ID or a row count. Failures surface only as
            // exceptions.
            return "1";
        }

        private bool CheckUpdateMiddleCarTypeExists(IDictionary<string, string> dicData, DbTransaction tran)
        {
            SqlQueryParser parser = new SqlQueryParser();
            // Unlike the insert-time check, only enabled rows count here, so a disabled row may
            // share a code or English name with this one.
            parser.Sql(@"SELECT COUNT(1)
                          FROM T_MDM_MIDDLE_CAR_TYPE
                          WHERE 1 = 1
                          AND IS_ENABLE = '1'");
            // The opening parenthesis is in this fragment and the closing one is in the next, so
            // the OR is grouped. Both fragments must be emitted together.
            parser.Sql("STD_CAR_CODE", "  AND (STD_CAR_CODE = @STD_CAR_CODE", DbDataType.String);
            parser.Sql("STD_CAR_EN", "  OR STD_CAR_EN = @STD_CAR_EN)", DbDataType.String);
            // The row being edited is excluded from the count. Saving a row with its own unchanged
            // code finds no conflict, but a code already held by another enabled row gives 1.
            parser.Sql("STD_CAR_ID", "  AND STD_CAR_ID<>@STD_CAR_ID", DbDataType.String);

            DataTable dt = parser.Query(dicData);

            return int.Parse(dt.Rows[0][0].ToString()) > 0;
        }

        /// <summary>
        /// The parameter order here is (dicData, tran), the reverse of QueryMiddleCarType.
        /// </summary>
        public DataTable QuerySmallCarType(IDictionary<string, string> dicData, DbTransaction tran)
        {
            SqlQueryParser parser = new SqlQueryParser();

            parser.Sql(@"SELECT CAR_BRAND_CODE, /* 品牌*/
                            CAR_BRAND_CN  /*品牌中文名称*/,
                            CAR_SERIES_ID, /*车系ID*/
                            CAR_SERIES_CODE, /*车系编码*/
                            CAR_SERIES_CN, /*车系中文名称*/
                            CAR_SERIES_EN, /*车系英文名称*/
                            BASE_SERIES_ID, /*基准车系ID*/
                            BASE_SERIES_CODE, /*基准车系编码*/
                            BASE_CAR_SERIES_CN, /*基准车系中文名称*/
                            BASE_CAR_SERIES_EN, /* 基准车系英文名称*/
                            LARGE_CAR_TYPE_ID /*车型大类ID*/,
                            LARGE_CAR_TYPE_CODE /*车型大类编码*/,
                            LARGE_CAR_TYPE_CN /*车型大类中文名称*/,
                            LARGE_CAR_TYPE_EN /*车型大类英文名称*/,
                            STD_CAR_ID /*车型中类ID*/,
                            STD_CAR_CODE /*车型中类编码*/,
                            STD_CAR_CN /*车型中类中文名称*/,
                            STD_CAR_EN /*车型中类英文名称*/,
                            STD_CAR_TYPE_DESC /*车型中类描述*/,
                            SPECIAL_FLAG /*排放标准*/,
                            SMALL_CAR_TYPE_ID, /*车型小类ID*/
                            SMALL_CAR_TYPE_CODE, /*车型小类编码*/
                            SMALL_CAR_TYPE_CN, /* 车型小类中文名称*/
                            SMALL_CAR_TYPE_EN, /*车型小类英文名称*/
                            IS_ENABLE, /* 状态：1、有效 2、无效*/
                            UPDATE_CONTROL_ID /*并发控制字段*/
                            FROM V_VE_BASE_SMALLCARTYPE
                            WHERE 1 = 1");
            if (dicData.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
            {
                parser.Sql("CAR_BRAND_CODE", "  AND CAR_BRAND_CODE=@CAR_BRAND_CODE", DbDataType.String);
            }

            if (dicData.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE_LIST"]))
            {

                parser.Sql("  AND CAR_BRAND_CODE IN (" + ToSafeInList(dicData["CAR_BRAND_CODE_LIST"]) + ")");

            }

            if (dicData.ContainsKey("BASE_SERIES_ID") && !string.IsNullOrEmpty(dicData["BASE_SERIES_ID"]))
            {
                parser.Sql("BASE_SERIES_ID", "  AND BASE_SERIES_ID=@BASE_SERIES_ID", DbDataType.String);
            }

            if (dicData.ContainsKey("BASE_SERIES_ID_LIST") && !string.IsNullOrEmpty(dicData["BASE_SERIES_ID_LIST"]))
            {

                parser.Sql("  AND BASE_SERIES_ID IN (" + ToSafeInList(dicData["BASE_SERIES_ID_LIST"]) + ")");

            }

            if (dicData.ContainsKey("CAR_SERIES_ID") && !string.IsNullOrEmpty(dicData["CAR_SERIES_ID"]))
            {
                parser.Sql("CAR_SERIES_ID", "  AND CAR_SERIES_ID=@CAR_SERIES_ID", DbDataType.String);
            }

            if (dicData.ContainsKey("CAR_SERIES_ID_LIST") && !string.IsNullOrEmpty(dicData["CAR_SERIES_ID_LIST"]))
            {

                parser.Sql("  AND CAR_SERIES_ID IN (" + ToSafeInList(dicData["CAR_SERIES_ID_LIST"]) + ")");

            }

            if (dicData.ContainsKey("STD_CAR_ID") && !string.IsNullOrEmpty(dicData["STD_CAR_ID"]))
            {
                parser.Sql("STD_CAR_ID", "  AND STD_CAR_ID=@STD_CAR_ID", DbDataType.String);
            }

            if (dicData.ContainsKey("STD_CAR_ID_LIST") && !string.IsNullOrEmpty(dicData["STD_CAR_ID_LIST"]))
            {

                parser.Sql("  AND STD_CAR_ID IN (" + ToSafeInList(dicData["STD_CAR_ID_LIST"]) + ")");

            }

            if (dicData.ContainsKey("LARGE_CAR_TYPE_ID") && !string.IsNullOrEmpty(dicData["LARGE_CAR_TYPE_ID"]))
            {
                parser.Sql("LARGE_CAR_TYPE_ID", "  AND LARGE_CAR_TYPE_ID=@LARGE_CAR_TYPE_ID", DbDataType.String);
            }


            if (dicData.ContainsKey("LARGE_CAR_TYPE_ID_LIST") && !string.IsNullOrEmpty(dicData["LARGE_CAR_TYPE_ID_LIST"]))
            {

                parser.Sql("  AND LARGE_CAR_TYPE_ID IN (" + ToSafeInList(dicData["LARGE_CAR_TYPE_ID_LIST"]) + ")");

            }


            if (dicData.ContainsKey("SMALL_CAR_TYPE_ID") && !string.IsNullOrEmpty(dicData["SMALL_CAR_TYPE_ID"]))
            {
                parser.Sql("SMALL_CAR_TYPE_ID", "  AND SMALL_CAR_TYPE_ID = @SMALL_CAR_TYPE_ID", DbDataType.String);
            }

            if (dicData.ContainsKey("SMALL_CAR_TYPE_ID_LIST") && !string.IsNullOrEmpty(dicData["SMALL_CAR_TYPE_ID_LIST"]))
            {

                parser.Sql("  AND SMALL_CAR_TYPE_ID IN (" + ToSafeInList(dicData["SMALL_CAR_TYPE_ID_LIST"]) + ")");

            }
            if (dicData.ContainsKey("SMALL_CAR_TYPE_CODE") && !string.IsNullOrEmpty(dicData["SMALL_CAR_TYPE_CODE"]))
            {
                parser.Sql("SMALL_CAR_TYPE_CODE", "  AND SMALL_CAR_TYPE_CODE = @SMALL_CAR_TYPE_CODE", DbDataType.String);
            }

            if (dicData.ContainsKey("SMALL_CAR_TYPE_CN") && !string.IsNullOrEmpty(dicData["SMALL_CAR_TYPE_CN"]))
            {

                parser.Sql("SMALL_CAR_TYPE_CN", "  AND SMALL_CAR_TYPE_CN LIKE '%' || @SMALL_CAR_TYPE_CN || '%'", DbDataType.String);
            }

            if (dicData.ContainsKey("SMALL_CAR_TYPE_EN") && !string.IsNullOrEmpty(dicData["SMALL_CAR_TYPE_EN"]))
            {

                parser.Sql("SMALL_CAR_TYPE_EN", "  AND SMALL_CAR_TYPE_EN LIKE '%' || @SMALL_CAR_TYPE_EN || '%'", DbDataType.String);
            }

            // The status filter reads the key IS_ENABLEE, not IS_ENABLE. A caller that passes only
            // IS_ENABLE gets rows of every status.
            if (dicData.ContainsKey("IS_ENABLEE") && !string.IsNullOrEmpty(dicData["IS_ENABLEE"]))
            {
                parser.Sql("IS_ENABLEE", "  AND IS_ENABLE = @IS_ENABLEE", DbDataType.String);
            }

            // This uses the same hierarchy ordering as the mid-level query, with SMALL_CAR_TYPE_ID
            // added as the last tie-breaker.
            parser.Sql("  ORDER BY CAR_BRAND_CODE,CAR_SERIES_ID,BASE_SERIES_ID,LARGE_CAR_TYPE_ID,STD_CAR_ID,SMALL_CAR_TYPE_ID");

            DataTable dt = parser.Query(dicData, tran);

            return dt;
        }

        /// <summary>
        /// 将逗号分隔的列表转换为安全的带引号的IN列表
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        private static string ToSafeInList(string list)
        {
            // The input must be non-null. For example, " a, 'b' ,c'd" becomes 'a','b','c''d', and
            // an empty segment such as in "a,,b" becomes ''.
            string[] items = list.Split(',');
            for (int i = 0; i < items.Length; i++)
            {
                // The steps run in this order: trim whitespace, strip quotes at the ends, double
                // any inner quotes, then wrap the item in quotes. Reordering them would double
                // quotes that were meant to be stripped.
                items[i] = "'" + items[i].Trim().Trim('\'').Replace("'", "''") + "'";
            }
            return string.Join(",", items);
        }


    }
}
