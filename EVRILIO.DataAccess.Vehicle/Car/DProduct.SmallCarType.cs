/*
 * Creates and updates small car type rows in T_MDM_SMALL_CAR_TYPE inside a caller's transaction.
 * Adding builds a three-level chain. It derives large, middle and small type codes from the input.
 * It then finds or creates the large type, then the middle type under it, passing each resolved ID
 * into the next level's lookup through a shared check dictionary, and finally inserts or reuses
 * the small type. Updating builds its SET and WHERE clauses from the supplied keys, rejects
 * clashes with other enabled rows, and treats zero affected rows as a concurrency failure.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Car
{
    /// <summary>
    /// 车型数据库访问层的实现
    /// </summary>
    public partial class DProduct
    {
        #region 新增车型小类

        ///<summary>
        /// 新增车型小类
        ///</summary>
        public string AddSmallCarType(DbTransaction tran, IDictionary<string, string> dicData)
        {
            //判断数据是否合法
            IsEnableData_AddSmallCarType(dicData);

            //当传入的车型小类中文名称为空时，给其赋为""
            if (!dicData.ContainsKey("SMALL_CAR_TYPE_CN") || string.IsNullOrEmpty(dicData["SMALL_CAR_TYPE_CN"]))
            {
                // A missing or null Chinese name is stored as an empty string, so the later copy
                // into newData can read the key without failing.
                dicData["SMALL_CAR_TYPE_CN"] = "";
            }

            // STD_CAR_TYPE, SPECIAL_FLAG, CONFIG_CODE, BASE_SERIES_ID, CAR_SERIES_CODE and USER_ID
            // are read by indexer without validation, so callers must supply them.
            string largCarTypeCode = dicData["STD_CAR_TYPE"];
            string stdCarCode = string.Format("{0}{1}", dicData["STD_CAR_TYPE"], dicData["SPECIAL_FLAG"]);
            // Example: STD_CAR_TYPE "A1", SPECIAL_FLAG "X" and CONFIG_CODE "01" give large code
            // "A1", middle code "A1X" and small code "A1X-01".
            string smallCarTypeCode = string.Format("{0}{1}-{2}", dicData["STD_CAR_TYPE"], dicData["SPECIAL_FLAG"], dicData["CONFIG_CODE"]);

            // newData is the parameter source for creating every level; the large and middle types
            // reuse their derived code as both Chinese and English name.
            IDictionary<string, string> newData = new Dictionary<string, string>();
            newData["LARGE_CAR_TYPE_CODE"] = largCarTypeCode;
            newData["LARGE_CAR_TYPE_CN"] = largCarTypeCode;
            newData["LARGE_CAR_TYPE_EN"] = largCarTypeCode;
            newData["STD_CAR_CODE"] = stdCarCode;
            newData["STD_CAR_CN"] = stdCarCode;
            newData["STD_CAR_EN"] = stdCarCode;
            newData["SMALL_CAR_TYPE_CODE"] = smallCarTypeCode;
            newData["CAR_BRAND_CODE"] = dicData["CAR_BRAND_CODE"];
            newData["CAR_SERIES_CODE"] = dicData["CAR_SERIES_CODE"];

            newData["BASE_SERIES_ID"] = dicData["BASE_SERIES_ID"];
            // New rows are inserted enabled whatever IS_ENABLE the caller passed. Creator and
            // modifier come from USER_ID, not from the validated CREATOR key.
            newData["IS_ENABLE"] = "1";
            newData["USER_ID"] = dicData["USER_ID"];
            newData["CREATOR"] = dicData["USER_ID"];
            newData["MODIFIER"] = dicData["USER_ID"];


            // checkData grows as each level is resolved. It starts with brand, base series and
            // large code, then gains the large ID and middle code, then the middle ID and small
            // code, so each lookup is scoped to the parent found just before it.
            IDictionary<string, string> checkData = new Dictionary<string, string>();
            checkData["CAR_BRAND_CODE"] = dicData["CAR_BRAND_CODE"];
            checkData["BASE_SERIES_ID"] = dicData["BASE_SERIES_ID"];
            checkData["LARGE_CAR_TYPE_CODE"] = largCarTypeCode;
            if (!CheckAddLagerCarTypeExists(tran, checkData))
            {
                // With no matching large type, one is created and its returned ID becomes the
                // parent for the middle-type step.
                newData["LARGE_CAR_TYPE_ID"] = AddLagerCarType(tran, newData);
                checkData["LARGE_CAR_TYPE_ID"] = newData["LARGE_CAR_TYPE_ID"];

            }
            else
            {
                // The lookup reuses the same checkData; if it returns no row although the
                // existence check counted one, the large code is reported as belonging to another
                // base series and the add aborts.
                DataTable dt = QueryLagerCarType(checkData);
                if (dt.Rows.Count > 0)
                {
                    newData["LARGE_CAR_TYPE_ID"] = dt.Rows[0]["LARGE_CAR_TYPE_ID"].ToString();
                    checkData["LARGE_CAR_TYPE_ID"] = dt.Rows[0]["LARGE_CAR_TYPE_ID"].ToString();
                }
                else
                {
                    throw new DataAccessException(string.Format("\"{0}\"该车型大类已归属于其他基准车系！请重新确认", largCarTypeCode));
                }
            }

            checkData["STD_CAR_CODE"] = newData["STD_CAR_CODE"];
            if (!CheckAddMiddleCarTypeExists(checkData, tran))
            {
                // SPECIAL_FLAG enters newData only here, when a middle type must be created.
                newData["SPECIAL_FLAG"] = dicData["SPECIAL_FLAG"];
                newData["STD_CAR_ID"] = AddMiddleCarType(tran, newData);
                checkData["STD_CAR_ID"] = newData["STD_CAR_ID"];
            }
            else
            {
                // Same pattern as the large type: the first row's STD_CAR_ID is reused, and an
                // empty result aborts with a middle-type-owned-elsewhere message.
                DataTable dt = QueryMiddleCarType(tran, checkData);
                if (dt.Rows.Count > 0)
                {
                    newData["STD_CAR_ID"] = dt.Rows[0]["STD_CAR_ID"].ToString();
                    checkData["STD_CAR_ID"] = dt.Rows[0]["STD_CAR_ID"].ToString();
                }
                else
                {
                    throw new DataAccessException(string.Format("\"{0}\"该车型中类已归属于其他车型大类！请重新确认", stdCarCode));
                }
            }
            checkData["SMALL_CAR_TYPE_CODE"] = newData["SMALL_CAR_TYPE_CODE"];
            // Looks for the derived small code under the resolved STD_CAR_ID and brand; on a
            // match, an existing row's ID is returned instead of inserting.
            if (!CheckAddSmallCarTypeExists(tran, checkData))
            {
                newData["SMALL_CAR_TYPE_CN"] = dicData["SMALL_CAR_TYPE_CN"];
                newData["SMALL_CAR_TYPE_EN"] = dicData["SMALL_CAR_TYPE_EN"];

                // This check reads the caller's dicData, so it compares the caller's
                // SMALL_CAR_TYPE_CODE rather than the derived one, and is not narrowed to the new
                // middle type unless the caller passed STD_CAR_ID. Any match stops the insert.
                if (CheckAddSmallCarTypeExists(tran, dicData))
                {
                    throw new DataAccessException("车型小类编码、车型小类英文名称至少有一项已经存在！");
                }

                // The ID is generated here so it can be returned without reading the row back.
                string id = Tools.StringHelper.GetGUID();
                newData["SMALL_CAR_TYPE_ID"] = id;
                // Only the eight listed keys are bound as parameters. Timestamps come from SYSDATE
                // and the concurrency token from SYS_GUID(), which later updates can match
                // against.
                int count = SqlQueryParser.Update(@"INSERT INTO T_MDM_SMALL_CAR_TYPE
                          (SMALL_CAR_TYPE_ID /*车型小类ID*/,
                          CAR_BRAND_CODE,/*品牌编码*/
                          STD_CAR_ID /*车型中类ID*/,
                          SMALL_CAR_TYPE_CODE /*车型小类编码*/,
                          SMALL_CAR_TYPE_CN /*车型小类中文名称*/,
                          SMALL_CAR_TYPE_EN /*车型小类英文名称*/,
                          CREATOR /*创建人*/,
                          CREATED_DATE /*创建时间*/,
                          MODIFIER /*最后更新人员*/,
                          LAST_UPDATED_DATE /*最后更新时间*/,
                          IS_ENABLE /*是否可用*/,
                          UPDATE_CONTROL_ID /*并发控制字段*/)
                          VALUES
                          (@SMALL_CAR_TYPE_ID,
                          @CAR_BRAND_CODE,
                          @STD_CAR_ID,
                          @SMALL_CAR_TYPE_CODE,
                          @SMALL_CAR_TYPE_CN,
                          @SMALL_CAR_TYPE_EN,
                          @CREATOR,
                          SYSDATE,
                          @CREATOR,
                          SYSDATE,
                          @IS_ENABLE,
                          SYS_GUID())", newData, tran, new[]{"SMALL_CAR_TYPE_ID","CAR_BRAND_CODE",
                                                         "STD_CAR_ID",
                                                         "SMALL_CAR_TYPE_CODE",
                                                         "SMALL_CAR_TYPE_CN",
                                                         "SMALL_CAR_TYPE_EN",
                                                         "CREATOR",
                                                         "IS_ENABLE"});
                // An insert that affects no row is reported as a concurrency failure.
                if (count <= 0)
                {
                    throw new ConcurrencyException();
                }

                return id;
            }
            else
            {
                // The existing row's ID is returned, so the caller gets a small type ID whether it
                // was created or reused; no row means the code is reported as owned by another
                // middle type.
                DataTable dt = QuerySmallCarType(dicData, tran);
                if (dt.Rows.Count > 0)
                {
                    return dt.Rows[0]["SMALL_CAR_TYPE_ID"].ToString();
                }
                else
                {
                    throw new DataAccessException(string.Format("\"{0}\"该车型小类已归属于其他车型中类！请重新确认", dicData["SMALL_CAR_TYPE_CODE"]));
                }
            }
        }
        #endregion

        /// <summary>
        /// Rejects a null dictionary, then each of the four keys that is missing or empty, in
        /// order, with its own DataAccessException message.
        /// </summary>
        private void IsEnableData_AddSmallCarType(IDictionary<string, string> dicData)
        {
            if (dicData == null)
            {
                throw new DataAccessException("传入参数为空，不合法！");
            }
            if (!dicData.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("品牌编码为空，不合法！");
            }
            if (!dicData.ContainsKey("SMALL_CAR_TYPE_CODE") || string.IsNullOrEmpty(dicData["SMALL_CAR_TYPE_CODE"]))
            {
                throw new DataAccessException("车型小类编码为空，不合法！");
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
        /// Each AND clause is passed with the key whose parameter it uses, and WHERE 1 = 1 lets any
        /// of them follow with a leading AND. The first cell holds the count; above zero means a
        /// row exists.
        /// </summary>
        private bool CheckAddSmallCarTypeExists(DbTransaction tran, IDictionary<string, string> dicData)
        {
            SqlQueryParser query = new SqlQueryParser();
            query.Sql(@"SELECT COUNT(1)
                        FROM T_MDM_SMALL_CAR_TYPE
                        WHERE 1 = 1");
            query.Sql("STD_CAR_ID", " AND STD_CAR_ID=@STD_CAR_ID");
            query.Sql("CAR_BRAND_CODE", "  AND CAR_BRAND_CODE=@CAR_BRAND_CODE");
            query.Sql("SMALL_CAR_TYPE_CODE", "  AND (SMALL_CAR_TYPE_CODE = @SMALL_CAR_TYPE_CODE)");
            DataTable dt = query.Query(dicData, null);
            return int.Parse(dt.Rows[0][0].ToString()) > 0;
        }

        #region 修改车型小类
        /// <summary>
        /// Updates only the columns whose keys are supplied. When UPDATE_CONTROL_ID is supplied it
        /// is required to match in the WHERE clause, so a stale token updates nothing, and every
        /// update replaces it with a new one.
        /// </summary>
        public string UpdateSmallCarType(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // SMALL_CAR_TYPE_ID must be present and non-empty before anything is written.
            if (string.IsNullOrEmpty(dicData["SMALL_CAR_TYPE_ID"]))
            {
                throw new DataAccessException("车型小类ID为空，不合法！");
            }
            // MODIFIER is optional, but when supplied it must not be empty.
            if (dicData.ContainsKey("MODIFIER"))
            {
                if (string.IsNullOrEmpty(dicData["MODIFIER"]))
                {
                    throw new DataAccessException("更新人为空，不合法！");
                }
            }
            if (!string.IsNullOrEmpty(dicData.ContainsKey("SMALL_CAR_TYPE_CODE") + "") && !string.IsNullOrEmpty(dicData.ContainsKey("SMALL_CAR_TYPE_EN") + ""))
            {
                // Stops the update when another enabled row already uses the supplied code or
                // English name.
                if (CheckUpdateSmallCarTypeExists(tran, dicData))
                {
                    throw new DataAccessException("车型小类编码、车型小类英文名称至少有一项已经存在！");
                }
            }
            SqlQueryParser query = new SqlQueryParser();
            // Every optional SET line ends with a comma and the fixed UPDATE_CONTROL_ID line comes
            // last without one. This keeps the list valid however many optional columns appear.
            // LAST_UPDATED_DATE is refreshed on every update.
            query.Sql("UPDATE T_MDM_SMALL_CAR_TYPE SET");
            query.Sql("SMALL_CAR_TYPE_CODE", "  SMALL_CAR_TYPE_CODE = @SMALL_CAR_TYPE_CODE /*车型小类编码*/,");
            query.Sql("SMALL_CAR_TYPE_CN", "  SMALL_CAR_TYPE_CN   = @SMALL_CAR_TYPE_CN /*车型小类中文名称*/,");
            query.Sql("SMALL_CAR_TYPE_EN", "  SMALL_CAR_TYPE_EN   = @SMALL_CAR_TYPE_EN /*车型小类英文名称*/,");
            query.Sql("MODIFIER", "  MODIFIER            = @MODIFIER /*最后更新人员*/,");
            query.Sql("  LAST_UPDATED_DATE   = SYSDATE /*最后更新时间*/,");
            query.Sql("IS_ENABLE", "  IS_ENABLE           = @IS_ENABLE /*是否可用*/,");
            query.Sql("  UPDATE_CONTROL_ID   = SYS_GUID() /*并发控制字段*/");
            // WHERE 1 = 1 lets both key conditions start with AND.
            query.Sql("  WHERE 1 = 1");
            query.Sql("SMALL_CAR_TYPE_ID", "  AND SMALL_CAR_TYPE_ID = @SMALL_CAR_TYPE_ID");
            query.Sql("UPDATE_CONTROL_ID", "  AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID");
            int count = query.Update(dicData, tran);
            if (dicData["IS_ENABLE"] == "0")
            {
            }
            // Zero rows means no row had this ID or the token was stale. Example: two callers read
            // token T; the first update replaces it, and the second's UPDATE_CONTROL_ID = T
            // matches nothing and throws here.
            if (count <= 0)
            {
                throw new ConcurrencyException("更新车型小类失败！");
            }
            // Success is signalled by the fixed string "1".
            return "1";
        }
        /// <summary>
        /// Counts other enabled rows sharing the code or the English name, each when supplied.
        /// The parenthesis opened before them is closed in either branch, so the SQL is well
        /// formed whichever of them, if any, is present.
        /// </summary>
        private bool CheckUpdateSmallCarTypeExists(DbTransaction tran, IDictionary<string, string> dicData)
        {
            SqlQueryParser query = new SqlQueryParser();
            query.Sql(@"SELECT COUNT(1)
                FROM T_MDM_SMALL_CAR_TYPE
                WHERE 1 = 1
                AND IS_ENABLE = '1'");
            // The group starts false, so only the OR terms can match; with neither code nor
            // English name supplied it reads (1 = 0 ) and the count is zero.
            query.Sql("    AND (1 = 0");
            query.Sql("SMALL_CAR_TYPE_CODE", "    OR SMALL_CAR_TYPE_CODE = @SMALL_CAR_TYPE_CODE");
            // The English name goes through SafeGet and IsNullOrEmpty, so an empty value counts as
            // not supplied and the closing parenthesis comes from the else branch.
            if (!string.IsNullOrEmpty(dicData.SafeGet("SMALL_CAR_TYPE_EN")))
            {
                query.Sql("SMALL_CAR_TYPE_EN", "  OR SMALL_CAR_TYPE_EN = @SMALL_CAR_TYPE_EN)");
            }
            else
            {
                query.Sql(")");
            }
            // Leaves out the row being updated so its own current code or name is not counted as a
            // clash.
            query.Sql("SMALL_CAR_TYPE_ID", "  AND SMALL_CAR_TYPE_ID<>@SMALL_CAR_TYPE_ID");
            DataTable dt = query.Query(dicData, null);
            return int.Parse(dt.Rows[0][0].ToString()) > 0;
        }
        #endregion
    }
}
