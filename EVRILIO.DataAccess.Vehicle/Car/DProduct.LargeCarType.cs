/*
 * Builds and runs the SQL for four sets of vehicle master data: large car types, car brands, and
 * the links between a car series and its body colours. Query methods start from a WHERE 1 = 1 base
 * and append an AND fragment for each non-empty key in the condition dictionary, then run the
 * statement with that same dictionary. Add and update methods first check required keys, then run
 * a COUNT(1) duplicate check, then write the row with SYSDATE timestamps and a fresh SYS_GUID() as
 * the concurrency token. Disabling a large car type also disables the dependent middle, small,
 * configuration and organisation configuration rows, using the same transaction.
 */
using System.Data;
using System.Data.Common;
using System.Collections.Generic;

using EVRILIO.DataAccess.Common;
using EVRILIO.Tools;
using VELTALIX.TEC.Data;

namespace EVRILIO.DataAccess.Vehicle.Car
{
    /// <summary>
    /// 产品相关数据层
    /// </summary>
    public partial class DProduct
    {
        #region 车型大类

        /// <summary>
        /// 车型大类数据查询
        /// </summary>
        /// <param name="dicData">查询条件信息</param>
        /// <returns>查询得到的结果集</returns>
        public DataTable QueryLagerCarType(IDictionary<string, string> dicData)
        {
            //组织Sql语句
            SqlQueryParser builder = new SqlQueryParser();
            // Reads from the view V_VE_BASE_LARGECARTYPE, which also carries brand, series and
            // base-series names. The WHERE 1 = 1 seed lets every later filter start with AND,
            // whichever filters end up present.
            builder.Sql(@"SELECT LARGE_CAR_TYPE_ID /*车型大类ID*/,
                LARGE_CAR_TYPE_CODE /*车型大类编码*/,
                LARGE_CAR_TYPE_CN /*车型大类中文名称*/,
                LARGE_CAR_TYPE_EN /*车型大类英文名称*/,
                IS_ENABLE /*是否可用*/,
                UPDATE_CONTROL_ID /*并发控制字段*/,
                CAR_BRAND_CODE, /* 品牌编码*/
                CAR_BRAND_CN, /*品牌中文名称*/
                CAR_SERIES_ID, /*车系ID*/
                CAR_SERIES_CODE, /*车系编码*/
                CAR_SERIES_CN, /*车系中文名称*/
                CAR_SERIES_EN, /*车系英文名称*/
                BASE_SERIES_ID, /*基准车系ID*/
                BASE_SERIES_CODE, /*基准车系编码*/
                BASE_CAR_SERIES_CN, /*基准车系中文名称*/
                BASE_CAR_SERIES_EN /* 基准车系英文名称*/
                FROM V_VE_BASE_LARGECARTYPE A
                WHERE 1 = 1");
            // Each filter is appended only when its key exists and is non-empty. An empty string
            // therefore means "no filter", not "match empty". Single-value filters are written as
            // named parameters that builder.Query later binds from dicData.
            if (dicData.ContainsKey("CAR_SERIES_ID") && !string.IsNullOrEmpty(dicData["CAR_SERIES_ID"]))
            {
                builder.Sql("CAR_SERIES_ID", " AND CAR_SERIES_ID=@CAR_SERIES_ID");
            }
            if (dicData.ContainsKey("CAR_SERIES_ID_LIST") && !string.IsNullOrEmpty(dicData["CAR_SERIES_ID_LIST"]))
            {
                // The *_LIST keys take comma-separated values. These values are placed into the
                // SQL text as quoted literals through ToSqlInList, not bound as parameters. For
                // example, CAR_SERIES_ID_LIST "S1,S2" adds AND CAR_SERIES_ID IN ('S1','S2').
                builder.Sql(" AND CAR_SERIES_ID IN (" + ToSqlInList(dicData["CAR_SERIES_ID_LIST"]) + ")");
            }
            if (dicData.ContainsKey("BASE_SERIES_ID") && !string.IsNullOrEmpty(dicData["BASE_SERIES_ID"]))
            {
                builder.Sql("BASE_SERIES_ID", "  AND BASE_SERIES_ID=@BASE_SERIES_ID");
            }
            if (dicData.ContainsKey("BASE_SERIES_ID_LIST") && !string.IsNullOrEmpty(dicData["BASE_SERIES_ID_LIST"]))
            {
                builder.Sql("  AND BASE_SERIES_ID IN (" + ToSqlInList(dicData["BASE_SERIES_ID_LIST"]) + ")");
            }
            if (dicData.ContainsKey("LARGE_CAR_TYPE_ID") && !string.IsNullOrEmpty(dicData["LARGE_CAR_TYPE_ID"]))
            {
                builder.Sql("LARGE_CAR_TYPE_ID", "  AND LARGE_CAR_TYPE_ID = @LARGE_CAR_TYPE_ID");
            }
            if (dicData.ContainsKey("LARGE_CAR_TYPE_ID_LIST") && !string.IsNullOrEmpty(dicData["LARGE_CAR_TYPE_ID_LIST"]))
            {
                builder.Sql("  AND LARGE_CAR_TYPE_ID IN (" + ToSqlInList(dicData["LARGE_CAR_TYPE_ID_LIST"]) + ")");
            }
            if (dicData.ContainsKey("LARGE_CAR_TYPE_CODE") && !string.IsNullOrEmpty(dicData["LARGE_CAR_TYPE_CODE"]))
            {
                builder.Sql("LARGE_CAR_TYPE_CODE", "  AND LARGE_CAR_TYPE_CODE = @LARGE_CAR_TYPE_CODE");
            }
            if (dicData.ContainsKey("LARGE_CAR_TYPE_CODE_LIST") && !string.IsNullOrEmpty(dicData["LARGE_CAR_TYPE_CODE_LIST"]))
            {
                builder.Sql("  AND LARGE_CAR_TYPE_CODE IN (" + ToSqlInList(dicData["LARGE_CAR_TYPE_CODE_LIST"]) + ")");
            }
            if (dicData.ContainsKey("LARGE_CAR_TYPE_CN") && !string.IsNullOrEmpty(dicData["LARGE_CAR_TYPE_CN"]))
            {
                // The Chinese and English names use a substring match. '%' || @LARGE_CAR_TYPE_CN
                // || '%' wraps the bound value in wildcards, so "轿" matches any name that contains
                // it.
                builder.Sql("LARGE_CAR_TYPE_CN", "  AND LARGE_CAR_TYPE_CN LIKE '%' || @LARGE_CAR_TYPE_CN || '%'");
            }
            if (dicData.ContainsKey("LARGE_CAR_TYPE_EN") && !string.IsNullOrEmpty(dicData["LARGE_CAR_TYPE_EN"]))
            {
                builder.Sql("LARGE_CAR_TYPE_EN", "  AND LARGE_CAR_TYPE_EN LIKE '%' || @LARGE_CAR_TYPE_EN || '%'");
            }
            if (dicData.ContainsKey("CAR_SERIES_CODE") && !string.IsNullOrEmpty(dicData["CAR_SERIES_CODE"]))
            {
                builder.Sql("CAR_SERIES_CODE", "  AND CAR_SERIES_CODE = @CAR_SERIES_CODE");
            }
            if (dicData.ContainsKey("CAR_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicData["CAR_SERIES_CODE_LIST"]))
            {
                builder.Sql("  AND CAR_SERIES_CODE IN (" + ToSqlInList(dicData["CAR_SERIES_CODE_LIST"]) + ")");
            }
            if (dicData.ContainsKey("IS_ENABLE") && !string.IsNullOrEmpty(dicData["IS_ENABLE"]))
            {
                builder.Sql("IS_ENABLE", "  AND IS_ENABLE = @IS_ENABLE");
            }

            if (dicData.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
            {
                builder.Sql("CAR_BRAND_CODE", "  AND CAR_BRAND_CODE=@CAR_BRAND_CODE");
            }
            if (dicData.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE_LIST"]))
            {
                builder.Sql("  AND CAR_BRAND_CODE IN (" + ToSqlInList(dicData["CAR_BRAND_CODE_LIST"]) + ")");
            }

            // Rows are grouped by brand, then series, then base series, then ID. This gives
            // callers a stable order. AddLagerCarType relies on the first row of this result.
            builder.Sql(@"    ORDER BY A.CAR_BRAND_CODE,A.CAR_SERIES_ID,A.BASE_SERIES_ID,A.LARGE_CAR_TYPE_ID");

            //执行查询
            DataTable dt = builder.Query(dicData);
            // The query runs without a transaction argument. It only sees data that is visible
            // outside any open transaction of the caller.
            return dt;
        }

        /// <summary>
        /// 将逗号分隔的值列表转换为带引号的SQL IN列表
        /// </summary>
        /// <param name="list">逗号分隔的值列表</param>
        /// <returns>可放入IN括号中的列表</returns>
        private static string ToSqlInList(string list)
        {
            // Turns a comma-separated string into a list of quoted SQL literals. The caller must
            // pass a non-null value; every caller in this file checks IsNullOrEmpty first.
            List<string> items = new List<string>();
            // Every comma produces an item, including empty ones. "a,,b" becomes 'a','','b'.
            foreach (string item in list.Split(','))
            {
                // Surrounding spaces are removed first and then surrounding single quotes, so
                // values that are already quoted are not quoted twice. Any quote left inside the
                // value is doubled. Trace of " 'b' " : trim gives "'b'", trimming quotes gives
                // "b", result 'b'. Trace of "c'd": result 'c''d'.
                string value = item.Trim().Trim('\'');
                items.Add("'" + value.Replace("'", "''") + "'");
            }
            return string.Join(",", items.ToArray());
        }

        /// <summary>
        /// 车型大类数据添加
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicParam">传入的实体信息</param>
        public string AddLagerCarType(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Throws DataAccessException before any database access if a required key is missing
            // or empty. The required keys are code, IS_ENABLE, USER_ID, BASE_SERIES_ID,
            // CAR_BRAND_CODE and CAR_SERIES_CODE.
            IsEnableData_AddLagerCarType(dicParam);

            //判断要添加的数据是否已经存在
            if (CheckAddLagerCarTypeExists(tran, dicParam))
            {
                // An existing row with the same brand, base series and code is not inserted again.
                // Its ID is looked up and returned instead, so a repeated add gives back the
                // earlier ID.
                IDictionary<string, string> dic = new Dictionary<string, string>();
                dic["CAR_BRAND_CODE"] = dicParam["CAR_BRAND_CODE"];
                dic["BASE_SERIES_ID"] = ObjectExtentions.SafeGet(dicParam, "BASE_SERIES_ID");
                dic["LARGE_CAR_TYPE_CODE"] = dicParam["LARGE_CAR_TYPE_CODE"];
                // The ID comes from the first row of QueryLagerCarType, which reads the view
                // rather than T_MDM_LARGE_CAR_TYPE. The query is ordered by brand, series, base
                // series and ID.
                DataTable dt = QueryLagerCarType(dic);
                return dt.Rows[0]["LARGE_CAR_TYPE_ID"].ToString();
            }
            // A new GUID is written back into dicParam. The INSERT binds it as @LARGE_CAR_TYPE_ID,
            // and the caller's dictionary holds the new ID after the call.
            string id = StringHelper.GetGUID();
            dicParam["LARGE_CAR_TYPE_ID"] = id;

            // The static Update receives the list of dictionary keys that the statement binds.
            // CREATOR and MODIFIER both take USER_ID. IS_ENABLE is written as the literal '1',
            // whatever value was validated. UPDATE_CONTROL_ID starts as a new SYS_GUID().
            int rows = SqlQueryParser.Update(@"INSERT INTO T_MDM_LARGE_CAR_TYPE
                          (LARGE_CAR_TYPE_ID /*车型大类ID*/,
                          BASE_SERIES_ID /*基准车系ID*/,
                          LARGE_CAR_TYPE_CODE /*车型大类编码*/,
                          LARGE_CAR_TYPE_CN /*车型大类中文名称*/,
                          LARGE_CAR_TYPE_EN /*车型大类英文名称*/,
                          CAR_SERIES_CODE /*车系编码*/,
                          CREATOR /*创建人*/,
                          CREATED_DATE /*创建时间*/,
                          MODIFIER /*最后更新人员*/,
                          LAST_UPDATED_DATE /*最后更新时间*/,
                          IS_ENABLE /*是否可用*/,
                          UPDATE_CONTROL_ID,/*并发控制字段*/
                          CAR_BRAND_CODE)
                          VALUES
                          (@LARGE_CAR_TYPE_ID,
                          @BASE_SERIES_ID,
                          @LARGE_CAR_TYPE_CODE,
                          @LARGE_CAR_TYPE_CN,
                          @LARGE_CAR_TYPE_EN,
                          @CAR_SERIES_CODE,
                          @USER_ID,
                          SYSDATE,
                          @USER_ID,
                          SYSDATE,
                          '1',
                          SYS_GUID(),
                          @CAR_BRAND_CODE)", dicParam, tran, "LARGE_CAR_TYPE_ID", "BASE_SERIES_ID", "LARGE_CAR_TYPE_CODE", "LARGE_CAR_TYPE_CN", "LARGE_CAR_TYPE_EN", "CAR_SERIES_CODE", "USER_ID", "CAR_BRAND_CODE");
            // An INSERT that affects no row is reported as a ConcurrencyException, not as a
            // validation error.
            if (!(rows > 0))
            {
                throw new ConcurrencyException();
            }
            return id;
        }

        /// <summary>
        /// 车型大类数据添加非空验证
        /// </summary>
        /// <param name="dicData">传入的实体信息</param>
        private void IsEnableData_AddLagerCarType(IDictionary<string, string> dicData)
        {
            //传入参数错误
            if (dicData == null)
            {
                throw new DataAccessException("传入参数为空，不合法！");
            }

            //代码为空
            if (!dicData.ContainsKey("LARGE_CAR_TYPE_CODE") || string.IsNullOrEmpty(dicData["LARGE_CAR_TYPE_CODE"]))
            {
                throw new DataAccessException("车型大类编码为空，不合法！");
            }

            //状态为空
            if (!dicData.ContainsKey("IS_ENABLE") || string.IsNullOrEmpty(dicData["IS_ENABLE"]))
            {
                throw new DataAccessException("状态为空，不合法！");
            }

            //创建人为空
            if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"]))
            {
                throw new DataAccessException("创建人为空，不合法！");
            }

            //基准车系ID字段为空
            if (!dicData.ContainsKey("BASE_SERIES_ID") || string.IsNullOrEmpty(dicData["BASE_SERIES_ID"]))
            {
                throw new DataAccessException("基准车系ID为空，不合法！");
            }
            //品牌的车系编码
            if (!dicData.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("品牌为空，不合法！");
            }
            // CAR_SERIES_CODE is required because the INSERT stores it directly on the large car
            // type row.
            if (!dicData.ContainsKey("CAR_SERIES_CODE") || string.IsNullOrEmpty(dicData["CAR_SERIES_CODE"]))
            {
                throw new DataAccessException("车系编码为空，不合法！");
            }
        }

        /// <summary>
        /// 验证要添加的车型大类是否已经存在
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicData">传入的实体信息</param>
        /// <returns>存在与否</returns>
        private bool CheckAddLagerCarTypeExists(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Counts rows in the base table for the same brand and code. Rows with IS_ENABLE = '0'
            // are counted too, so a disabled row still counts as existing. No transaction is
            // passed to the query.
            SqlQueryParser builder = new SqlQueryParser();
            builder.Sql(@"SELECT COUNT(1) /*存在纪录行数*/
                 FROM T_MDM_LARGE_CAR_TYPE T
                WHERE 1 = 1")
                .Sql("CAR_BRAND_CODE", "    AND T.CAR_BRAND_CODE = @CAR_BRAND_CODE");
                
            // The base-series condition is added only when BASE_SERIES_ID has a value. SafeGet is
            // used so that a missing key does not throw while this is tested.
            if (!string.IsNullOrEmpty(ObjectExtentions.SafeGet(dicData, "BASE_SERIES_ID")))
            {
                builder.Sql("BASE_SERIES_ID", " AND T.BASE_SERIES_ID=@BASE_SERIES_ID");
            }
            builder.Sql("LARGE_CAR_TYPE_CODE", " AND T.LARGE_CAR_TYPE_CODE=@LARGE_CAR_TYPE_CODE");

            DataTable dt = builder.Query(dicData);
            // COUNT(1) always returns exactly one row. Its single cell is parsed, and any value
            // above zero means a match.
            return (int.Parse(dt.Rows[0][0].ToString()) > 0);
        }
        
        /// <summary>
        /// 车型大类数据修改
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicData">传入的实体信息</param>
        public string UpdateLagerCarType(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // LARGE_CAR_TYPE_ID and IS_ENABLE are read with the dictionary indexer, so both keys
            // must be present before these checks can run. Only USER_ID is tested with
            // ContainsKey.
            if (string.IsNullOrEmpty(dicData["LARGE_CAR_TYPE_ID"]))
            {
                throw new DataAccessException("车型大类ID为空，不合法！");
            }

            if (string.IsNullOrEmpty(dicData["IS_ENABLE"]))
            {
                throw new DataAccessException("使用状态为空，不合法！");
            }
            if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"]))
            {
                throw new DataAccessException("更新人为空，不合法！");
            }
            //判断要更新的数据是否已经存在
            if (CheckUpdateLagerCarTypeExists(dicData, tran))
            {
                // The duplicate check runs before any write. A clash in name or code with another
                // row stops the update, and nothing is changed.
                throw new DataAccessException("车型小类编码、车型小类英文名称至少有一项已经存在！");
            }

            SqlQueryParser builder = new SqlQueryParser();
            // Each SET fragment ends with a comma. The last one, UPDATE_CONTROL_ID=SYS_GUID(), has
            // none, so it always closes the list. Every successful update replaces the token, and
            // a caller holding the old UPDATE_CONTROL_ID then matches no row.
            builder.Sql(@"UPDATE T_MDM_LARGE_CAR_TYPE SET ")
                .Sql("LARGE_CAR_TYPE_CODE", "  LARGE_CAR_TYPE_CODE=@LARGE_CAR_TYPE_CODE /*车型大类编码*/,")
                .Sql("LARGE_CAR_TYPE_CN", "  LARGE_CAR_TYPE_CN=@LARGE_CAR_TYPE_CN /*车型大类中文名称*/,")
                .Sql("LARGE_CAR_TYPE_EN", "  LARGE_CAR_TYPE_EN=@LARGE_CAR_TYPE_EN /*车型大类英文名称*/,")
                .Sql("USER_ID", "  MODIFIER=@USER_ID /*最后更新人员*/,")
                .Sql(@"  LAST_UPDATED_DATE=SYSDATE,")
                .Sql("IS_ENABLE", "  IS_ENABLE=@IS_ENABLE /*是否可用*/,")
                .Sql(@"  UPDATE_CONTROL_ID=SYS_GUID() /*并发控制字段*/")
                .Sql(@"   WHERE 1=1 ")
                .Sql("UPDATE_CONTROL_ID", "   AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID")
                .Sql("LARGE_CAR_TYPE_ID", "   AND LARGE_CAR_TYPE_ID=@LARGE_CAR_TYPE_ID");

            // The WHERE part matches both the row ID and the caller's UPDATE_CONTROL_ID. When the
            // row was changed since it was read, zero rows are affected.
            int rows = builder.Update(dicData, tran);
            // A stale or unknown row is refused here, before any dependent record is changed.
            if (!(rows > 0))
            {
                throw new DataAccessException("保存失败！");
            }
            // The cascade runs only when disabling, where IS_ENABLE is exactly "0". Setting
            // IS_ENABLE back to "1" re-enables the large car type only; dependent rows that were
            // disabled earlier stay disabled.
            if (dicData["IS_ENABLE"] == "0")
            {
                SqlQueryParser builderMiddleCar = new SqlQueryParser();//联动修改统型车型数据
                // Each cascade statement finds its target rows through a view that links them to
                // LARGE_CAR_TYPE_ID. The closing parenthesis of EXISTS sits inside the keyed
                // fragment, so the fragment text must stay whole.
                builderMiddleCar.Sql(@"UPDATE T_MDM_MIDDLE_CAR_TYPE A
                  SET A.IS_ENABLE = '0'
                  WHERE EXISTS (SELECT 1
                  FROM V_VE_BASE_MIDDLECARTYPE B
                  WHERE A.STD_CAR_ID = B.STD_CAR_ID")
                  .Sql("LARGE_CAR_TYPE_ID", @"  AND  B.LARGE_CAR_TYPE_ID = @LARGE_CAR_TYPE_ID)");

                SqlQueryParser builderSmallCar = new SqlQueryParser();//联动修改小类车型数据
                builderSmallCar.Sql(@"UPDATE T_MDM_SMALL_CAR_TYPE A
                  SET A.IS_ENABLE = '0'
                  WHERE EXISTS (SELECT 1
                  FROM V_VE_BASE_SMALLCARTYPE B
                  WHERE A.SMALL_CAR_TYPE_ID = B.SMALL_CAR_TYPE_ID")
                  .Sql("LARGE_CAR_TYPE_ID", @"  AND  B.LARGE_CAR_TYPE_ID = @LARGE_CAR_TYPE_ID)");

                SqlQueryParser builderCarConfig = new SqlQueryParser();//联动修改车型配置数据
                builderCarConfig.Sql(@" UPDATE T_MDM_VE_CAR_CONFIG A
                  SET A.IS_ENABLE = '0'
                  WHERE EXISTS (SELECT 1
                  FROM V_VE_BASE_CARTYPECONFIG B
                  WHERE A.CAR_CONFIG_ID = B.CAR_CONFIG_ID")
                  .Sql("LARGE_CAR_TYPE_ID", @"  AND  B.LARGE_CAR_TYPE_ID = @LARGE_CAR_TYPE_ID)");

                // The organisation-level configuration table is matched through the same
                // configuration view as T_MDM_VE_CAR_CONFIG, joined on CAR_CONFIG_ID.
                SqlQueryParser builderOrgCarConfig = new SqlQueryParser();//联动修改终端组织机构车型配置数据
                builderOrgCarConfig.Sql(@"UPDATE T_VE_DB_VE_ORG_CAR_CONFIG A
                  SET A.IS_ENABLE = '0'
                  WHERE EXISTS (SELECT 1
                  FROM V_VE_BASE_CARTYPECONFIG B
                  WHERE A.CAR_CONFIG_ID = B.CAR_CONFIG_ID")
                  .Sql("LARGE_CAR_TYPE_ID", @"  AND B.LARGE_CAR_TYPE_ID = @LARGE_CAR_TYPE_ID)");

                // The cascade statements run only after the main update has matched a row.
                builderMiddleCar.Update(dicData, tran);
                // All four cascade updates share the caller's transaction with the main update.
                // Their row counts are not checked, so matching zero dependent rows is accepted.
                builderSmallCar.Update(dicData, tran);
                builderCarConfig.Update(dicData, tran);
                builderOrgCarConfig.Update(dicData, tran);
            }
            // Success always returns the string "1". Every failure is reported by throwing an
            // exception.
            return "1";
        }

        /// <summary>
        /// 验证要修改的车型大类是否已经存在
        /// </summary>
        /// <param name="dicData">传入的实体信息</param>
        /// <param name="tran">数据库事务</param>
        /// <returns>存在与否</returns>
        private bool CheckUpdateLagerCarTypeExists(IDictionary<string, string> dicData, DbTransaction tran)
        {
            // Counts other rows, where the ID is not the one being updated, that share the Chinese
            // name, the English name or the code. The 1 = 0 seed starts the OR group, so each
            // appended condition can begin with OR.
            SqlQueryParser builder = new SqlQueryParser();
            builder.Sql(@" SELECT COUNT(1)
                FROM T_MDM_LARGE_CAR_TYPE T
                WHERE 1 = 1")
                .Sql("LARGE_CAR_TYPE_ID", "    AND T.LARGE_CAR_TYPE_ID<>@LARGE_CAR_TYPE_ID")
                .Sql("    AND (  1 = 0")
                .Sql("LARGE_CAR_TYPE_CN", "    OR T.LARGE_CAR_TYPE_CN = @LARGE_CAR_TYPE_CN")
                .Sql("LARGE_CAR_TYPE_EN", "    OR T.LARGE_CAR_TYPE_EN=@LARGE_CAR_TYPE_EN")
                .Sql("LARGE_CAR_TYPE_CODE", "    OR T.LARGE_CAR_TYPE_CODE = @LARGE_CAR_TYPE_CODE")
                .Sql("    )");

            DataTable dt = builder.Query(dicData);
            // A count of one or more means at least one of the three values is already taken by
            // another large car type.
            return (int.Parse(dt.Rows[0][0].ToString()) > 0);
        }
        #endregion

        #region 品牌基础接口

        /// <summary>
        /// 品牌树查询
        /// </summary>
        /// <param name="tran">数据库连接</param>
        /// <param name="dicData">查询条件信息</param>
        /// <returns>查询得到的结果集</returns>
        public DataTable QueryCarBrand(DbTransaction tran, IDictionary<string, string> dicData)
        {
            //组织Sql语句
            SqlQueryParser builder = new SqlQueryParser();
            // Reads the brand table directly. Every filter is optional, and an empty dictionary
            // returns all brands ordered by code.
            builder.Sql(@"SELECT
              CAR_BRAND_CODE /*品牌编码*/,
              CAR_BRAND_EN /*品牌英文名称*/,
              CAR_BRAND_CN /*品牌中文名称*/,
              IS_ENABLE /*是否可用*/,
              UPDATE_CONTROL_ID /*并发控制字段*/
              FROM T_MDM_CAR_BRAND
              WHERE 1=1");
            if (dicData.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
            {
                builder.Sql("CAR_BRAND_CODE", "  AND CAR_BRAND_CODE=@CAR_BRAND_CODE");
            }
            if (dicData.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE_LIST"]))
            {
                // This list filter removes every single quote from the value and turns each comma
                // into ','. Spaces are not trimmed. "A,B" gives IN ('A','B'), while "A, B" gives
                // IN ('A',' B').
                builder.Sql(string.Format("  AND CAR_BRAND_CODE IN ('{0}')", dicData["CAR_BRAND_CODE_LIST"].Replace("'", "").Replace(",", "','")));
            }
            if (dicData.ContainsKey("CAR_BRAND_EN") && !string.IsNullOrEmpty(dicData["CAR_BRAND_EN"]))
            {
                builder.Sql("CAR_BRAND_EN", "  AND CAR_BRAND_EN LIKE '%' || @CAR_BRAND_EN || '%'");
            }
            if (dicData.ContainsKey("CAR_BRAND_CN") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CN"]))
            {
                builder.Sql("CAR_BRAND_CN", "  AND CAR_BRAND_CN LIKE  '%' || @CAR_BRAND_CN || '%'");
            }
            if (dicData.ContainsKey("IS_ENABLE") && !string.IsNullOrEmpty(dicData["IS_ENABLE"]))
            {
                builder.Sql("IS_ENABLE", "  AND IS_ENABLE=@IS_ENABLE");
            }
            // Unlike the large car type query, this query runs inside the caller's transaction.
            builder.Sql(@"ORDER BY CAR_BRAND_CODE");

            //执行查询
            return builder.Query(dicData, tran);
        }
        #endregion

        #region 车系车身颜色

        /// <summary>
        /// 车系车身颜色对应关系数据新增
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicData">传入的实体信息</param>
        public string AddCarSeriesColor(DbTransaction tran, IDictionary<string, string> dicData)
        {
            //非空验证
            IsEnableData_AddCarSeriesColor(dicData);

            //判断要添加的数据是否已经存在
            if (CheckAddCarSeriesColorExists(tran, dicData))
            {
                // A duplicate series–colour link is rejected with an exception. The large car type
                // add, by contrast, returns the existing ID.
                throw new DataAccessException("数据重复，请重新输入！");
            }
        
            //插入数据
            string id = StringHelper.GetGUID();
            // The new GUID is stored in dicData, so it is bound as @CAR_SERIES_COLOR_ID and is
            // also visible to the caller.
            dicData["CAR_SERIES_COLOR_ID"] = id;
            // IS_ENABLE comes from the caller's value, which the non-empty check does not require.
            // CAR_COLOR_CODE is optional in validation but is still listed as a bound key.
            int rows = SqlQueryParser.Update(@"INSERT INTO T_MDM_CAR_SERIES_COLOR
                          (CAR_SERIES_COLOR_ID /*车系车身颜色关系ID*/,
                          CAR_SERIES_ID /*车系ID*/,
                          CAR_COLOR_ID /*车身颜色ID*/,
                          CAR_COLOR_CODE /*车身颜色编码*/,
                          CREATOR /*创建人*/,
                          CREATED_DATE /*创建时间*/,
                          MODIFIER /*最后更新人员*/,
                          LAST_UPDATED_DATE /*最后更新时间*/,
                          IS_ENABLE /*是否可用*/,
                          UPDATE_CONTROL_ID /*并发控制字段*/)
                          VALUES
                          (@CAR_SERIES_COLOR_ID,
                          @CAR_SERIES_ID,
                          @CAR_COLOR_ID,
                          @CAR_COLOR_CODE,
                          @USER_ID,
                          SYSDATE,
                          @USER_ID,
                          SYSDATE,
                          @IS_ENABLE,
                          SYS_GUID())", dicData, tran, "CAR_SERIES_COLOR_ID", "CAR_SERIES_ID", "CAR_COLOR_ID", "CAR_COLOR_CODE", "USER_ID", "IS_ENABLE");
            // Zero inserted rows is reported as a ConcurrencyException, as in AddLagerCarType.
            if (!(rows > 0))
            {
                throw new ConcurrencyException();
            }
            return id;
        }

        /// <summary>
        /// 车系车身颜色对应关系数据新增非空验证
        /// </summary>
        /// <param name="dicData">传入的实体信息</param>
        private void IsEnableData_AddCarSeriesColor(IDictionary<string, string> dicData)
        {
            //传入参数错误
            if (dicData == null)
            {
                throw new DataAccessException("传入参数为空，不合法！");
            }
            //车系ID字段为空
            if (!dicData.ContainsKey("CAR_SERIES_ID") || string.IsNullOrEmpty(dicData["CAR_SERIES_ID"]))
            {
                throw new DataAccessException("车系ID为空，不合法！");
            }
            //车身颜色ID字段为空
            if (!dicData.ContainsKey("CAR_COLOR_ID") || string.IsNullOrEmpty(dicData["CAR_COLOR_ID"]))
            {
                throw new DataAccessException("车系颜色ID为空，不合法！");
            }
            //创建人字段为空
            if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"]))
            {
                throw new DataAccessException("创建人为空，不合法！");
            }
            //车身颜色编码字段为空
            if (dicData.ContainsKey("CAR_COLOR_CODE"))
            {
                // CAR_COLOR_CODE may be left out entirely. If the key is present, though, it must
                // not be empty.
                if (string.IsNullOrEmpty(dicData["CAR_COLOR_CODE"]))
                {
                    throw new DataAccessException("车身颜色编码为空，不合法！");
                }
            }
        }

        /// <summary>
        /// 验证要添加的车系车身颜色对应关系是否已经存在
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicData">传入的实体信息</param>
        /// <returns>存在与否</returns>
        private bool CheckAddCarSeriesColorExists(DbTransaction tran, IDictionary<string, string> dicData)
        {
            SqlQueryParser builder = new SqlQueryParser();
            // Only enabled links (IS_ENABLE = '1') in the same series count as duplicates. A link
            // matches when either its colour code or its colour ID equals the input. A disabled
            // link therefore does not block adding the same colour again.
            builder.Sql(@"SELECT COUNT(1) /*存在纪录行数*/
               FROM T_MDM_CAR_SERIES_COLOR T
              WHERE 1 = 1
                AND T.IS_ENABLE='1'")
               .Sql("CAR_SERIES_ID", "  AND T.CAR_SERIES_ID = @CAR_SERIES_ID")
               .Sql("  AND (1 = 0")
               .Sql("CAR_COLOR_CODE", " OR T.CAR_COLOR_CODE = @CAR_COLOR_CODE")
               .Sql("CAR_COLOR_ID", " OR T.CAR_COLOR_ID = @CAR_COLOR_ID")
               .Sql(")");

            DataTable dt = builder.Query(dicData);
            return (int.Parse(dt.Rows[0][0].ToString()) > 0);
        }

        /// <summary>
        /// 车系车身颜色对应关系数据查询
        /// </summary>
        /// <param name="tran">数据库连接</param>
        /// <param name="dicData">查询条件信息</param>
        /// <returns>查询得到的结果集</returns>
        public DataTable QueryCarSeriesColor(DbTransaction tran, IDictionary<string, string> dicData)
        {
            //组织Sql语句
            SqlQueryParser builder = new SqlQueryParser();
            // Left joins keep every link row even when its series or colour record is missing.
            // CAR_COLOR_NAMECODE joins the colour name and code with a slash; name "Red" and code
            // "R01" give "Red/R01".
            builder.Sql(@"SELECT 
                CAR_SERIES_COLOR_ID /*车系车身颜色关系ID*/,
                H.CAR_SERIES_ID /*车系ID*/,
                S.CAR_SERIES_CN /*车系名称*/,
                H.CAR_COLOR_ID /*车身颜色ID*/,
                C.CAR_COLOR_CODE /*车身颜色编码*/,
                C.CAR_COLOR_NAME /*车身颜色名称*/,
                C.CAR_COLOR_NAME || '/' || C.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE,
                H.IS_ENABLE /*是否可用*/,
                H.UPDATE_CONTROL_ID /*并发控制字段*/
                FROM T_MDM_CAR_SERIES_COLOR H
                LEFT JOIN T_MDM_VE_CAR_SERIES S on H.CAR_SERIES_ID=S.CAR_SERIES_ID
                LEFT JOIN T_MDM_CAR_COLOR C on H.CAR_COLOR_ID=C.CAR_COLOR_ID
                WHERE 1 = 1");
            if (dicData.ContainsKey("CAR_SERIES_COLOR_ID") && !string.IsNullOrEmpty(dicData["CAR_SERIES_COLOR_ID"]))
            {
                builder.Sql("CAR_SERIES_COLOR_ID", "  AND H.CAR_SERIES_COLOR_ID = @CAR_SERIES_COLOR_ID");
            }
            // The series code is filtered on the joined series table, because the link table
            // stores only CAR_SERIES_ID.
            if (!string.IsNullOrEmpty(ObjectExtentions.SafeGet(dicData, "CAR_SERIES_CODE")))
            {
                builder.Sql("CAR_SERIES_CODE", "  AND S.CAR_SERIES_CODE=@CAR_SERIES_CODE");
            }
            if (dicData.ContainsKey("CAR_SERIES_ID") && !string.IsNullOrEmpty(dicData["CAR_SERIES_ID"]))
            {
                builder.Sql("CAR_SERIES_ID", "  AND H.CAR_SERIES_ID = @CAR_SERIES_ID");
            }
            if (dicData.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicData["CAR_COLOR_ID"]))
            {
                builder.Sql("CAR_COLOR_ID", "  AND H.CAR_COLOR_ID = @CAR_COLOR_ID");
            }
            // This filter uses the colour code stored on the link row (H). The selected
            // CAR_COLOR_CODE column, by contrast, comes from the colour table (C).
            if (dicData.ContainsKey("CAR_COLOR_CODE") && !string.IsNullOrEmpty(dicData["CAR_COLOR_CODE"]))
            {
                builder.Sql("CAR_COLOR_CODE", "  AND H.CAR_COLOR_CODE = @CAR_COLOR_CODE");
            }
            if (dicData.ContainsKey("IS_ENABLE") && !string.IsNullOrEmpty(dicData["IS_ENABLE"]))
            {
                builder.Sql("IS_ENABLE", "  AND H.IS_ENABLE = @IS_ENABLE");
            }
            
            // No ORDER BY is added, so the database decides the row order.
            return builder.Query(dicData, tran);
        }
        #endregion
    }
}
