/*
 * Data access for the links between car configurations and their body and interior colours, stored
 * in T_MDM_CAR_TYPE_COLOR and T_MDM_CAR_TYPE_INCOLOR, plus one update on T_MDM_CAR_SERIES_COLOR.
 * Each public method takes a transaction and a string-keyed dictionary, checks the required keys,
 * builds SQL through SqlQueryParser and runs it. Adds check that the dictionary is complete,
 * refuse an active duplicate, store a new GUID under the ID key and return it. Most updates use
 * optimistic concurrency: the caller's UPDATE_CONTROL_ID must still match the row, SYS_GUID()
 * replaces it, and no affected row raises ConcurrencyException. Queries join the link rows to
 * colour names and codes.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using EVRILIO.Tools;
using System.Data.Common;

namespace EVRILIO.DataAccess.Vehicle.Car
{
    /// <summary>
    /// 车辆
    /// </summary>
    public partial class DProduct
    {
        #region 品牌车系车色

        /// <summary>
        /// 修改车系车身颜色关系
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public string UpdateCarSeriesColor(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // The indexer is used without ContainsKey, so a missing CAR_SERIES_COLOR_ID key fails
            // here with the dictionary's missing-key exception, not the DataAccessException. The
            // same holds for UPDATE_CONTROL_ID below.
            if (string.IsNullOrEmpty(dicData["CAR_SERIES_COLOR_ID"]))
            {
                throw new DataAccessException("车系车身颜色关系ID为空，不合法");
            }
            // IS_ENABLE and USER_ID are optional, but if a key is present its value must not be
            // empty.
            if (dicData.ContainsKey("IS_ENABLE"))
            {
                if (string.IsNullOrEmpty(dicData["IS_ENABLE"]))
                {
                    throw new DataAccessException("有效状态为空，不合法！");
                }
            }

            if (dicData.ContainsKey("USER_ID"))
            {
                if (string.IsNullOrEmpty(dicData["USER_ID"]))
                {
                    throw new DataAccessException("更新人为空，不合法！");
                }
            }

            if (string.IsNullOrEmpty(dicData["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("并发控制字段为空，不合法！");
            }

            // Every SET fragment before the UPDATE_CONTROL_ID line ends with a comma. That line
            // has none, so it must stay the last assignment. Put any new column above it.
            SqlQueryParser p = new SqlQueryParser();
            p.Sql("UPDATE T_MDM_CAR_SERIES_COLOR SET ");
            p.Sql("USER_ID", "    MODIFIER=@USER_ID /*最后更新人员*/,", DbDataType.Str);
            p.Sql("    LAST_UPDATED_DATE=SYSDATE,");
            p.Sql("IS_ENABLE", "    IS_ENABLE=@IS_ENABLE /*是否可用*/,", DbDataType.Str);
            p.Sql("    UPDATE_CONTROL_ID=SYS_GUID() /*并发控制字段*/");
            p.Sql("     WHERE 1=1 ");
            // The UPDATE_CONTROL_ID condition is the optimistic lock. If another writer has
            // already replaced the token with SYS_GUID(), no row matches and the count below is 0.
            p.Sql("UPDATE_CONTROL_ID", "     AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID", DbDataType.Str);
            p.Sql("CAR_SERIES_COLOR_ID", "     AND CAR_SERIES_COLOR_ID=@CAR_SERIES_COLOR_ID", DbDataType.Str);
            int rst = p.Update(dicData, tran);
            // Zero rows means the ID is unknown or the token is stale. Both cases are reported as
            // ConcurrencyException, so callers cannot tell them apart.
            if (rst <= 0)
            {
                throw new ConcurrencyException("更新车系车身颜色失败！");
            }
            // Success is a fixed "1", not the row count.
            return "1";
        }
        #endregion 品牌车系车色

        #region 查询车型车身颜色
        /// <summary>
        /// 查询车型车身颜色
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryCarTypeColor(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Each keyed fragment below adds one filter tied to the dictionary entry of the same
            // name. WHERE 1=1 lets each of them start with AND.
            SqlQueryParser p = new SqlQueryParser();
            // The INNER JOIN to T_MDM_CAR_COLOR drops link rows whose body colour has no match.
            // The LEFT JOIN keeps rows with no interior colour, and their C columns come back
            // null. NVL turns missing prices into 0. For example, a name of Red and a code of R01
            // give CAR_COLOR_NAMECODE "Red/R01".
            p.Sql(@"SELECT A.CAR_TYPE_COLOR_ID,   /*车型配置车身颜色关系ID*/
                   A.CAR_CONFIG_ID,    /*车型配置ID*/
                   A.CAR_COLOR_ID,  /*车身颜色ID*/
                   A.CAR_INCOLOR_ID,/*内饰颜色ID*/
                   A.CAR_CONFIG_CODE,/*车型配置编码(18位码)*/
                   B.CAR_COLOR_CODE,/*车身颜色编码*/
                   B.CAR_COLOR_NAME, /*车身颜色名称*/
                   B.CAR_COLOR_NAME||'/'||B.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE, /*车身颜色名称&编码 */
                   C.CAR_INCOLOR_CODE, /*内饰色编码*/
                   C.CAR_INCOLOR_NAME, /*内饰色名称*/
                   C.CAR_INCOLOR_NAME||'/'||C.CAR_INCOLOR_CODE AS CAR_INCOLOR_NAMECODE, /*内饰颜色名称&编码 */
                   NVL(A.SUPPLY_COLOR_PRICE, 0) AS SUPPLY_COLOR_PRICE, /*供应商销售颜色价*/
                   NVL(A.DLR_COLOR_PRICE, 0) AS DLR_COLOR_PRICE, /*网点销售颜色价*/
                   A.IS_ENABLE, /*是否可用*/
                   A.UPDATE_CONTROL_ID, /*并发控制字段*/
                   A.SUPPLY_STATUS /*供应状态*/
              FROM T_MDM_CAR_TYPE_COLOR A
             INNER JOIN T_MDM_CAR_COLOR B ON A.CAR_COLOR_ID = B.CAR_COLOR_ID
             LEFT JOIN  T_MDM_CAR_INCOLOR C ON A.CAR_INCOLOR_ID=C.CAR_INCOLOR_ID WHERE 1=1");
            p.Sql("CAR_TYPE_COLOR_ID", "    AND A.CAR_TYPE_COLOR_ID=@CAR_TYPE_COLOR_ID", DbDataType.Str);
            p.Sql("CAR_CONFIG_ID", "    AND A.CAR_CONFIG_ID=@CAR_CONFIG_ID", DbDataType.Str);
            p.Sql("CAR_COLOR_ID", "    AND A.CAR_COLOR_ID=@CAR_COLOR_ID", DbDataType.Str);
            p.Sql("CAR_INCOLOR_ID", "  AND A.CAR_INCOLOR_ID=@CAR_INCOLOR_ID", DbDataType.Str);
            p.Sql("IS_ENABLE", "    AND A.IS_ENABLE=@IS_ENABLE    ",DbDataType.Str);
            DataTable dt = p.Query(dicData, tran);
            // INCOLOR_NAMECODE is an extra column filled in code, not by SQL. Rows with an empty
            // CAR_INCOLOR_ID keep it unset.
            dt.Columns.Add("INCOLOR_NAMECODE");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow row = dt.Rows[i];
                // GetInColorNameCode is called once per row that has an interior colour. A result
                // of n such rows means n extra lookups after the main query.
                if (!StringHelper.IsNullOrEmpty(row["CAR_INCOLOR_ID"]))
                {
                    string incolor = GetInColorNameCode(row["CAR_INCOLOR_ID"].ToString());
                    row["INCOLOR_NAMECODE"] = incolor;
                }
            }
            return dt;
        }
        #endregion 查询车型车身颜色

        #region 增加车型配置车身颜色
        /// <summary>
        /// 增加车型配置车身颜色
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public string AddCarTypeColor(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Validation comes first so the duplicate check and the insert always have
            // configuration, colour and user values.
            IsEnableData_AddCarTypeColor(dicData);
            // The duplicate check counts only rows with IS_ENABLE='1'. A disabled link with the
            // same configuration and colours does not block a new insert.
            if (CheckAddCarTypeColorExists(dicData,tran))
            {
                throw new DataAccessException("车身配置车身颜色已经存在！");
            }
            // A new GUID becomes the primary key and is written back into dicData so the insert
            // can bind it as @CAR_TYPE_COLOR_ID. The caller's dictionary is changed as a side
            // effect.
            string carTypeColorId = StringHelper.GetGUID();
            dicData["CAR_TYPE_COLOR_ID"] = carTypeColorId;
            // USER_ID fills both CREATOR and MODIFIER, and both dates come from SYSDATE. New rows
            // are always enabled ('1') and get a fresh SYS_GUID() token. The string list after
            // tran names the dictionary keys that match the statement's parameters.
            // CAR_INCOLOR_ID, SUPPLY_STATUS and the prices are not validated, so they may be
            // absent.
            int rst = SqlQueryParser.Update(@"INSERT INTO T_MDM_CAR_TYPE_COLOR
                          (CAR_TYPE_COLOR_ID /*车型配置车身颜色关系ID*/,
                          CAR_CONFIG_ID /*车型配置ID*/,
                          CAR_COLOR_ID /*车身颜色ID*/,
                          CAR_CONFIG_CODE /*车型配置编码(18位码)*/,
                          SUPPLY_COLOR_PRICE /*供应商销售颜色价*/,
                          DLR_COLOR_PRICE /*网点销售颜色价*/,
                          CREATOR /*创建人*/,
                          CREATED_DATE /*创建时间*/,
                          CAR_INCOLOR_ID/*内饰色ID*/,
                          MODIFIER /*最后更新人员*/,           
                          LAST_UPDATED_DATE /*最后更新时间*/,
                          IS_ENABLE /*是否可用*/,
                          SUPPLY_STATUS,
                          UPDATE_CONTROL_ID /*并发控制字段*/)
                          VALUES
                          (@CAR_TYPE_COLOR_ID,
                          @CAR_CONFIG_ID,
                          @CAR_COLOR_ID,
                          @CAR_CONFIG_CODE,
                          @SUPPLY_COLOR_PRICE,
                          @DLR_COLOR_PRICE,
                          @USER_ID,
                          SYSDATE,
                          @CAR_INCOLOR_ID,
                          @USER_ID,
                          SYSDATE,
                          '1',
                          @SUPPLY_STATUS,
                          SYS_GUID())", dicData, tran, "CAR_TYPE_COLOR_ID", "CAR_CONFIG_ID", "CAR_COLOR_ID", "CAR_CONFIG_CODE", "SUPPLY_COLOR_PRICE", "DLR_COLOR_PRICE", "USER_ID", "CAR_INCOLOR_ID", "SUPPLY_STATUS");
            // An insert that affects no row is treated as a concurrency failure, with no message.
            if (rst <= 0)
            {
                throw new ConcurrencyException();
            }
            // The new ID is returned so the caller can refer to the created link.
            return carTypeColorId;
        }

        /// <summary>
        /// 验证是否为空
        /// </summary>
        /// <param name="dicData"></param>
        private void IsEnableData_AddCarTypeColor(IDictionary<string, string> dicData)
        {
            // The null check must come before any key lookup. The other three checks use
            // ContainsKey, so a missing key gives the same DataAccessException as an empty value.
            if (dicData == null)
            {
                throw new DataAccessException("传入参数为空，不合法！");
            }
            if (!dicData.ContainsKey("CAR_CONFIG_ID") || string.IsNullOrEmpty(dicData["CAR_CONFIG_ID"]))
            {
                throw new DataAccessException("车型配置ID为空，不合法！");
            }
            if (!dicData.ContainsKey("CAR_COLOR_ID") || string.IsNullOrEmpty(dicData["CAR_COLOR_ID"]))
            {
                throw new DataAccessException("车身颜色ID为空，不合法！");
            }
            if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"]))
            {
                throw new DataAccessException("创建人为空，不合法！");
            }

        }

        #endregion 增加车型配置车身颜色

        #region 检验增加的车型配置车身颜色是否已经存在
        /// <summary>
        /// 检验增加的车型配置车身颜色是否已经存在
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private bool CheckAddCarTypeColorExists(IDictionary<string, string> dicData, DbTransaction tran)
        {
            // COUNT(1) always returns exactly one row, so Rows[0][0] below exists even when
            // nothing matches.
            SqlQueryParser p = new SqlQueryParser();
            p.Sql(@"SELECT COUNT(1) /*存在纪录行数*/
               FROM T_MDM_CAR_TYPE_COLOR T
              WHERE 1 = 1
                AND T.IS_ENABLE='1'");
            // The colour pair identifies a duplicate within a configuration together with the
            // interior colour, taken from the same dictionary as the insert.
            p.Sql("CAR_CONFIG_ID", "    AND T.CAR_CONFIG_ID = @CAR_CONFIG_ID", DbDataType.Str);
            p.Sql("CAR_COLOR_ID", "    AND T.CAR_COLOR_ID= @CAR_COLOR_ID", DbDataType.Str);
            p.Sql("CAR_INCOLOR_ID", "   AND T.CAR_INCOLOR_ID=@CAR_INCOLOR_ID", DbDataType.Str);
            DataTable dt = p.Query(dicData);
            // The count is parsed from its string form. Any value above 0 means an active
            // duplicate exists.
            return int.Parse(dt.Rows[0][0].ToString()) > 0;
        }
        #endregion 检验增加的车型配置车身颜色是否已经存在

        #region 修改车型配置车身颜色
        /// <summary>
        /// 修改车型配置车身颜色
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public string UpdateCarTypeColor(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Key rules as in UpdateCarSeriesColor: the ID and UPDATE_CONTROL_ID keys must exist
            // and be non-empty. The optional keys, when present, must be non-empty. Prices are
            // only checked for emptiness, not for being numeric.
            if (string.IsNullOrEmpty(dicData["CAR_TYPE_COLOR_ID"]))
            {
                throw new DataAccessException("车型配置车身颜色关系ID为空，不合法！");
            }
            if (dicData.ContainsKey("IS_ENABLE"))
            {
                if (string.IsNullOrEmpty(dicData["IS_ENABLE"]))
                {
                    throw new DataAccessException("有效状态为空，不合法！");
                }
            }
            if (dicData.ContainsKey("USER_ID"))
            {
                if (string.IsNullOrEmpty(dicData["USER_ID"]))
                {
                    throw new DataAccessException("更新人为空，不合法！");
                }
            }
            if (string.IsNullOrEmpty(dicData["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("并发控制字段为空，不合法！");
            }
            if (dicData.ContainsKey("SUPPLY_COLOR_PRICE"))
            {
                if (string.IsNullOrEmpty(dicData["SUPPLY_COLOR_PRICE"]))
                {
                    throw new DataAccessException("供应商销售颜色价为空，不合法！");
                }
            }
            if (dicData.ContainsKey("DLR_COLOR_PRICE"))
            {
                if (string.IsNullOrEmpty(dicData["DLR_COLOR_PRICE"]))
                {
                    throw new DataAccessException("网点销售颜色价为空，不合法！");
                }
            }
            // SET order matters because of the commas. Only the final UPDATE_CONTROL_ID assignment
            // has none, so new columns go above it.
            SqlQueryParser p = new SqlQueryParser();
            p.Sql("UPDATE T_MDM_CAR_TYPE_COLOR SET ");
            // Prices are bound as strings (DbDataType.Str) even though the columns hold numbers.
            p.Sql("SUPPLY_COLOR_PRICE", "  SUPPLY_COLOR_PRICE=@SUPPLY_COLOR_PRICE /*供应商销售颜色价*/,", DbDataType.Str);
            p.Sql("DLR_COLOR_PRICE", "  DLR_COLOR_PRICE=@DLR_COLOR_PRICE /*网点销售颜色价*/,", DbDataType.Str);
            p.Sql("USER_ID", "  MODIFIER=@USER_ID /*最后更新人员*/,", DbDataType.Str);
            p.Sql("  LAST_UPDATED_DATE=SYSDATE,");
            p.Sql("IS_ENABLE", "  IS_ENABLE=@IS_ENABLE /*是否可用*/,", DbDataType.Str);
            p.Sql("SUPPLY_STATUS", "       SUPPLY_STATUS          = @SUPPLY_STATUS /*供应状态*/,", DbDataType.Str);
            p.Sql("  UPDATE_CONTROL_ID=SYS_GUID() /*并发控制字段*/");
            p.Sql("   WHERE 1=1 ");
            // The token condition and the ID condition together pick one row at a known version. A
            // stale token gives 0 rows and the exception below.
            p.Sql("UPDATE_CONTROL_ID", "   AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID", DbDataType.Str);
            p.Sql("CAR_TYPE_COLOR_ID", "   AND CAR_TYPE_COLOR_ID=@CAR_TYPE_COLOR_ID", DbDataType.Str);
            int rst = p.Update(dicData, tran);
            if (rst <= 0)
            {
                throw new ConcurrencyException("更新车型配置车身颜色失败！");
            }
            return "1";
        }

        /// <summary>
        /// Sets IS_ENABLE and the modifier on every body-colour link of one configuration,
        /// optionally only those with one interior colour. It bulk-updates rows and ignores the
        /// concurrency token. The WHERE clause has no UPDATE_CONTROL_ID, so it updates rows
        /// whatever their current token, yet still gives each updated row a new one.
        /// </summary>
        public string UpdateCarTypeColorStatus(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // CAR_CONFIG_ID is read through SafeGet rather than the indexer and must be non-empty,
            // since it is the main filter.
            if (StringHelper.IsNullOrEmpty(dicData.SafeGet("CAR_CONFIG_ID")))
            {
                throw new DataAccessException("车型配置ID没有传入！");
            }
            if (dicData.ContainsKey("IS_ENABLE"))
            {
                if (string.IsNullOrEmpty(dicData["IS_ENABLE"]))
                {
                    throw new DataAccessException("有效状态为空，不合法！");
                }
            }
            if (dicData.ContainsKey("USER_ID"))
            {
                if (string.IsNullOrEmpty(dicData["USER_ID"]))
                {
                    throw new DataAccessException("更新人为空，不合法！");
                }
            } 
            SqlQueryParser p = new SqlQueryParser();
            p.Sql("UPDATE T_MDM_CAR_TYPE_COLOR SET ");
            p.Sql("USER_ID", "  MODIFIER=@USER_ID /*最后更新人员*/,", DbDataType.Str);
            p.Sql("  LAST_UPDATED_DATE=SYSDATE,");
            p.Sql("IS_ENABLE", "  IS_ENABLE=@IS_ENABLE /*是否可用*/,", DbDataType.Str);
            p.Sql("  UPDATE_CONTROL_ID=SYS_GUID() /*并发控制字段*/");
            p.Sql("   WHERE 1=1 ");
            // The interior-colour filter is added only when the key exists and its value is not
            // "". Without it, all colour links of the configuration are affected. For example, a
            // configuration with 4 links updates 4 rows, or only those with the given interior
            // colour when CAR_INCOLOR_ID is set.
            if (dicData.ContainsKey("CAR_INCOLOR_ID") && dicData["CAR_INCOLOR_ID"].ToString() != "")
            {
                p.Sql("CAR_INCOLOR_ID", "   AND CAR_INCOLOR_ID=@CAR_INCOLOR_ID", DbDataType.Str);
            }
            if (!StringHelper.IsNullOrEmpty(dicData.SafeGet("CAR_CONFIG_ID")))
            {
                p.Sql("CAR_CONFIG_ID", " AND CAR_CONFIG_ID=@CAR_CONFIG_ID", DbDataType.Str);
            }
            int rst = p.Update(dicData, tran);
            // Zero rows here means the configuration has no matching links, not a stale token.
            if (rst <= 0)
            {
                throw new ConcurrencyException("更新车身颜色失败！");
            }
            return "1";
        }
        #endregion 修改车型配置车身颜色

        #region 查询车型内饰色
        /// <summary>
        /// 查询车型内饰色
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryCarTypeInColor(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Both joins are INNER, so a link row appears only if its interior colour and its
            // configuration both exist. CAR_CONFIG_CODE comes from the configuration table, not
            // from the link row. Unlike the body-colour query, the database does the full
            // name/code concatenation and no per-row lookup follows.
            SqlQueryParser p = new SqlQueryParser();
            p.Sql(@"SELECT A.CAR_TYPE_INCOLOR_ID, /*车型配置内饰关系ID*/
                   A.CAR_CONFIG_ID, /*车型配置ID*/
                   A.CAR_INCOLOR_ID, /*内饰色ID*/
                   C.CAR_CONFIG_CODE, /*车型配置编码(18位码)*/
                   B.CAR_INCOLOR_CODE, /*内饰色编码*/
                   B.CAR_INCOLOR_NAME, /*内饰色名称*/
                   B.CAR_INCOLOR_NAME||'/'||B.CAR_INCOLOR_CODE AS CAR_INCOLOR_NAMECODE /*内饰颜色名称&编码 */,
                   NVL(A.SUPPLY_COLOR_PRICE, 0) AS SUPPLY_COLOR_PRICE, /*供应商销售内饰价*/
                   NVL(A.DLR_INCOLOR_PRICE, 0) AS DLR_INCOLOR_PRICE, /*网点销售内饰价*/
                   A.IS_ENABLE, /*是否可用*/
                   A.UPDATE_CONTROL_ID, /*并发控制字段*/
                   A.SUPPLY_STATUS
              FROM T_MDM_CAR_TYPE_INCOLOR A
             INNER JOIN T_MDM_CAR_INCOLOR B ON A.CAR_INCOLOR_ID = B.CAR_INCOLOR_ID
             INNER JOIN T_MDM_VE_CAR_CONFIG C ON A.CAR_CONFIG_ID = C.CAR_CONFIG_ID WHERE 1=1");
            p.Sql("CAR_TYPE_INCOLOR_ID", " AND A.CAR_TYPE_INCOLOR_ID = @CAR_TYPE_INCOLOR_ID", DbDataType.Str);
            p.Sql("CAR_CONFIG_ID", "   AND A.CAR_CONFIG_ID = @CAR_CONFIG_ID", DbDataType.Str);
            p.Sql("CAR_INCOLOR_ID", "   AND A.CAR_INCOLOR_ID = @CAR_INCOLOR_ID", DbDataType.Str);
            p.Sql("IS_ENABLE", "   AND A.IS_ENABLE = @IS_ENABLE", DbDataType.Str);
            DataTable dt = p.Query(dicData, tran);
            return dt;
        }
        #endregion 查询车型内饰色

        #region 增加车型内饰色
        /// <summary>
        /// 增加车型内饰色
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public string AddCarTypeInColor(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Unlike AddCarTypeColor, the new ID is stored in dicData before the duplicate check.
            // The check filters only on configuration and interior colour, so the order does not
            // change its result.
            IsEnableData_AddCarTypeInColor(dicData);
            string id = StringHelper.GetGUID();
            dicData["CAR_TYPE_INCOLOR_ID"] = id;
            if (CheckAddCarTypeInColorExists(tran, dicData))
            {
                throw new DataAccessException("车身配置内饰颜色已经存在！");
            }
            // Unlike the body-colour insert, SUPPLY_STATUS is not written. The row is created
            // enabled ('1'), USER_ID serves as both creator and modifier, and prices come straight
            // from the dictionary unvalidated.
            int rst = SqlQueryParser.Update(@"INSERT INTO T_MDM_CAR_TYPE_INCOLOR
                          (CAR_TYPE_INCOLOR_ID /*车型配置内饰关系ID*/,
                          CAR_CONFIG_ID /*车型配置ID*/,
                          CAR_INCOLOR_ID /*内饰颜色ID*/,
                          SUPPLY_COLOR_PRICE /*供应商销售内饰价*/,
                          DLR_INCOLOR_PRICE /*网点销售内饰价*/,
                          CREATOR /*创建人*/,
                          CREATED_DATE /*创建时间*/,
                          MODIFIER /*最后更新人员*/,
                          LAST_UPDATED_DATE /*最后更新时间*/,
                          IS_ENABLE /*是否可用*/,
                          
                          UPDATE_CONTROL_ID /*并发控制字段*/)
                          VALUES
                          (@CAR_TYPE_INCOLOR_ID,
                          @CAR_CONFIG_ID,
                          @CAR_INCOLOR_ID,
                          @SUPPLY_COLOR_PRICE,
                          @DLR_INCOLOR_PRICE,
                          @USER_ID,
                          SYSDATE,
                          @USER_ID,
                          SYSDATE,
                          '1',
                         
                          SYS_GUID())", dicData, tran, "CAR_TYPE_INCOLOR_ID", "CAR_CONFIG_ID", "CAR_INCOLOR_ID", "SUPPLY_COLOR_PRICE", "DLR_INCOLOR_PRICE", "USER_ID");
            // No affected row on insert is reported as a ConcurrencyException without a message.
            if (rst <= 0)
            {
                throw new ConcurrencyException();
            }
            return id;
        }

        /// <summary>
        /// 验证是否为空
        /// </summary>
        /// <param name="dicData"></param>
        private void IsEnableData_AddCarTypeInColor(IDictionary<string, string> dicData)
        {
            // This has the same shape as IsEnableData_AddCarTypeColor, but requires CAR_INCOLOR_ID
            // instead of CAR_COLOR_ID. All three required keys must exist with non-empty values.
            if (dicData == null)
            {
                throw new DataAccessException("传入参数为空，不合法！");
            }
            if (!dicData.ContainsKey("CAR_CONFIG_ID") || string.IsNullOrEmpty(dicData["CAR_CONFIG_ID"]))
            {
                throw new DataAccessException("车型配置ID为空，不合法！");
            }
            if (!dicData.ContainsKey("CAR_INCOLOR_ID") || string.IsNullOrEmpty(dicData["CAR_INCOLOR_ID"]))
            {
                throw new DataAccessException("内饰色ID为空，不合法！");
            }
            if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"]))
            {
                throw new DataAccessException("创建人为空，不合法！");
            }
        }

        /// <summary>
        /// 检验增加的车型配置内饰颜色是否已经存在
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private bool CheckAddCarTypeInColorExists(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Only enabled rows with the same configuration and interior colour count as
            // duplicates. COUNT(1) guarantees the single row read below.
            SqlQueryParser p = new SqlQueryParser();
            p.Sql(@"SELECT COUNT(1) /*存在纪录行数*/
               FROM T_MDM_CAR_TYPE_INCOLOR T
              WHERE 1 = 1
                AND T.IS_ENABLE='1'");
            p.Sql("CAR_CONFIG_ID", "  AND T.CAR_CONFIG_ID = @CAR_CONFIG_ID", DbDataType.Str);
            p.Sql("CAR_INCOLOR_ID", "  AND T.CAR_INCOLOR_ID=@CAR_INCOLOR_ID", DbDataType.Str);
            DataTable dt = p.Query(dicData);
            return int.Parse(dt.Rows[0][0].ToString()) > 0;
        }
        #endregion 增加车型内饰色

        #region 修改车型内饰色
        /// <summary>
        /// 修改车型内饰色
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public string UpdateCarTypeInColor(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // The required ID and token keys are read with the indexer, so a missing key fails
            // with a missing-key exception. Optional keys, including DLR_INCOLOR_PRICE, only need
            // to be non-empty when present.
            if (string.IsNullOrEmpty(dicData["CAR_TYPE_INCOLOR_ID"]))
            {
                throw new DataAccessException("车型配置内饰关系ID为空，不合法！");
            }
            if (dicData.ContainsKey("IS_ENABLE"))
            {
                if (string.IsNullOrEmpty(dicData["IS_ENABLE"]))
                {
                    throw new DataAccessException("有效状态为空，不合法！");
                }
            }
            if (dicData.ContainsKey("USER_ID"))
            {
                if (string.IsNullOrEmpty(dicData["USER_ID"]))
                {
                    throw new DataAccessException("更新人为空，不合法！");
                }
            }
            if (string.IsNullOrEmpty(dicData["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("并发控制字段为空，不合法！");
            }
            if (dicData.ContainsKey("SUPPLY_COLOR_PRICE"))
            {
                if (string.IsNullOrEmpty(dicData["SUPPLY_COLOR_PRICE"]))
                {
                    throw new DataAccessException("供应商销售内饰价为空，不合法！");
                }
            }
            if (dicData.ContainsKey("DLR_INCOLOR_PRICE"))
            {
                if (string.IsNullOrEmpty(dicData["DLR_INCOLOR_PRICE"]))
                {
                    throw new DataAccessException("网点销售内饰价为空，不合法！");
                }
            }
            SqlQueryParser p = new SqlQueryParser();
            // The SET fragments keep the same comma rule: only the closing UPDATE_CONTROL_ID
            // assignment lacks one, so it must stay last.
            p.Sql("UPDATE T_MDM_CAR_TYPE_INCOLOR SET");
            p.Sql("SUPPLY_COLOR_PRICE", "         SUPPLY_COLOR_PRICE = @SUPPLY_COLOR_PRICE /*供应商销售内饰价*/,", DbDataType.Str);
            p.Sql("DLR_INCOLOR_PRICE", "       DLR_INCOLOR_PRICE  = @DLR_INCOLOR_PRICE /*网点销售内饰价*/,", DbDataType.Str);
            p.Sql("USER_ID", "       MODIFIER           = @USER_ID /*最后更新人员*/,", DbDataType.Str);
            p.Sql("       LAST_UPDATED_DATE  = SYSDATE,");
            p.Sql("IS_ENABLE", "       IS_ENABLE          = @IS_ENABLE /*是否可用*/,", DbDataType.Str);
            p.Sql("       UPDATE_CONTROL_ID  = SYS_GUID() /*并发控制字段*/");
            p.Sql("  WHERE 1 = 1");
            // The old token in the WHERE clause and the new SYS_GUID() in SET make a second update
            // with the same token match no row.
            p.Sql("UPDATE_CONTROL_ID", "   AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID", DbDataType.Str);
            p.Sql("CAR_TYPE_INCOLOR_ID", "   AND CAR_TYPE_INCOLOR_ID = @CAR_TYPE_INCOLOR_ID", DbDataType.Str);
            int rst = p.Update(dicData, tran);
            // Zero affected rows, from a stale token or an unknown ID, raises
            // ConcurrencyException. Success returns "1".
            if (rst <= 0)
            {
                throw new ConcurrencyException("更新车型配置内饰色失败！");
            }
            return "1";
        }
        #endregion 修改车型内饰色

    }
}
