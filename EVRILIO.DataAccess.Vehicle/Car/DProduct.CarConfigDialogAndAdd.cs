/*
 * Looks up vehicle configurations for a selection dialog and registers new ones, all through the
 * caller's DbTransaction. QueryCarConfigForDialog starts from a fixed SELECT on the configuration
 * view and adds one condition for each non-empty key it recognises in dicData, then an ORDER BY,
 * and runs the result through SqlQueryParser. AddCarConfig checks the required fields and rejects
 * a configuration code that already exists. When no small-type ID is given, it finds or creates
 * the large, middle and small type records in that order, each step passing its new ID on through
 * a shared dictionary. It then inserts the configuration row, its dealer-mapping row and its
 * distribution-mode row in sequence, and returns the generated configuration ID.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Car
{
    /// <summary>
    ///   生产接口
    /// </summary>
    public partial class DProduct
    {

        #region GetCarConfig

/// <summary>
        /// 查询配置
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryCarConfigForDialog(DbTransaction tran, IDictionary<string, string> dicData)
        {
            SqlQueryParser parse = new SqlQueryParser();

 //打特殊标记以便做权限判断
             parse.Sql(@"SELECT CAR_BRAND_CODE, /* 品牌*/
       CAR_BRAND_CN /*品牌中文名称*/,
       CAR_SERIES_ID, /*车系ID*/
       CAR_SERIES_CODE, /*车系编码*/
       CAR_SERIES_CNCODE, /*车系编码中文*/
       BASE_SERIES_ID, /*基准车系ID*/
       BASE_SERIES_CODE, /*基准车系编码*/
       BASE_CAR_SERIES_CNCODE, /* 基准车系编码中文*/
       SMALL_CAR_TYPE_ID, /*车型小类ID*/
       SMALL_CAR_TYPE_CODE, /*车型小类编码*/
       SMALL_CAR_TYPE_CN, /* 车型小类中文名称*/
       V.CAR_CONFIG_ID /*车型配置ID*/,
       CAR_CONFIG_CODE /*车型配置编码(18位码)*/,
       CAR_CONFIG_CN /*车型配置中文名*/,
       POWER_TYPE /*动力类型*/,
       SUPPLY_STATUS /*供应状态*/,
       ORDER_NO /*排列顺序*/
  FROM V_VE_BASE_CARTYPECONFIG V ");
          // Fragment registered under key LIMIT, linked to the marker comment above. Its subquery
          // yields rows only when @LIMIT is '1'. Because it is an inner JOIN, V rows then survive
          // only if T_VE_DB_VE_ORG_CAR_CONFIG has an enabled row for the dealer in DLR_ID with the
          // same brand and configuration. DLR_ID is concatenated as a literal with single quotes
          // doubled, and a missing value becomes ''.
          parse.Sql("LIMIT", @" JOIN (SELECT T.DLR_ID, T.CAR_CONFIG_ID CONFIG, T.CAR_BRAND_CODE BRAND FROM T_VE_DB_VE_ORG_CAR_CONFIG T
                    WHERE 1=1 and '1'=@LIMIT and T.IS_ENABLE='1' AND T.DLR_ID='" + (dicData.SafeGet("DLR_ID") ?? string.Empty).Replace("'", "''") + "') T ON T.BRAND=V.CAR_BRAND_CODE AND T.CONFIG=V.CAR_CONFIG_ID  ");
          
            // The constant true condition lets every optional filter below begin with AND,
            // whichever of them are present.
            parse.Sql(@" WHERE 1 = 1 ");
            // Each filter applies only when its key exists and its value is non-empty, so "" means
            // "no filter". A single key and its _LIST form can both be set, and then both
            // conditions are ANDed.
            if (dicData.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
            {
                parse.Sql("CAR_BRAND_CODE", @"  AND CAR_BRAND_CODE=@CAR_BRAND_CODE");
            }
            if (dicData.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE_LIST"]))
            {
                // The comma-style list is turned into literal text by QuoteInList and spliced
                // directly into IN (...), not bound as a parameter.
                parse.Sql(@"  AND CAR_BRAND_CODE IN (" + QuoteInList(dicData["CAR_BRAND_CODE_LIST"]) + ")");
            }
            if (dicData.ContainsKey("BASE_SERIES_ID") && !string.IsNullOrEmpty(dicData["BASE_SERIES_ID"]))
            {
                parse.Sql("BASE_SERIES_ID", @"  AND BASE_SERIES_ID = @BASE_SERIES_ID");
            }
            if (dicData.ContainsKey("BASE_SERIES_ID_LIST") && !string.IsNullOrEmpty(dicData["BASE_SERIES_ID_LIST"]))
            {
                parse.Sql(@"  AND BASE_SERIES_ID IN (" + QuoteInList(dicData["BASE_SERIES_ID_LIST"]) + ")");
            }
            if (dicData.ContainsKey("CAR_SERIES_ID") && !string.IsNullOrEmpty(dicData["CAR_SERIES_ID"]))
            {
                parse.Sql("CAR_SERIES_ID", @"  AND CAR_SERIES_ID = @CAR_SERIES_ID");
            }
            if (dicData.ContainsKey("CAR_SERIES_ID_LIST") && !string.IsNullOrEmpty(dicData["CAR_SERIES_ID_LIST"]))
            {
                parse.Sql(@"  AND CAR_SERIES_ID IN (" + QuoteInList(dicData["CAR_SERIES_ID_LIST"]) + ")");
            }
            if (dicData.ContainsKey("STD_CAR_ID") && !string.IsNullOrEmpty(dicData["STD_CAR_ID"]))
            {
                parse.Sql("STD_CAR_ID", @"  AND STD_CAR_ID = @STD_CAR_ID");
            }
            if (dicData.ContainsKey("STD_CAR_ID_LIST") && !string.IsNullOrEmpty(dicData["STD_CAR_ID_LIST"]))
            {
                parse.Sql(@"  AND STD_CAR_ID IN (" + QuoteInList(dicData["STD_CAR_ID_LIST"]) + ")");
            }
            if (dicData.ContainsKey("LARGE_CAR_TYPE_ID") && !string.IsNullOrEmpty(dicData["LARGE_CAR_TYPE_ID"]))
            {
                parse.Sql("LARGE_CAR_TYPE_ID", @"  AND LARGE_CAR_TYPE_ID = @LARGE_CAR_TYPE_ID");
            }
            if (dicData.ContainsKey("LARGE_CAR_TYPE_ID_LIST") && !string.IsNullOrEmpty(dicData["LARGE_CAR_TYPE_ID_LIST"]))
            {
                parse.Sql(@"  AND LARGE_CAR_TYPE_ID IN (" + QuoteInList(dicData["LARGE_CAR_TYPE_ID_LIST"]) + ")");
            }
            if (dicData.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicData["CAR_CONFIG_ID"]))
            {
                // This condition names V.CAR_CONFIG_ID explicitly, as the select list does.
                parse.Sql("CAR_CONFIG_ID", @"  AND V.CAR_CONFIG_ID = @CAR_CONFIG_ID");
            }
            if (dicData.ContainsKey("CAR_CONFIG_ID_LIST") && !string.IsNullOrEmpty(dicData["CAR_CONFIG_ID_LIST"]))
            {
                // The OR-based condition for the configuration ID list is produced entirely by
                // StringHelper.GetQueryConditionUseOr, which receives the column name and 600.
                parse.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_CONFIG_ID_LIST"], "V.CAR_CONFIG_ID", 600));
            }
            if (dicData.ContainsKey("SMALL_CAR_TYPE_ID") && !string.IsNullOrEmpty(dicData["SMALL_CAR_TYPE_ID"]))
            {
                parse.Sql("SMALL_CAR_TYPE_ID", @"  AND SMALL_CAR_TYPE_ID = @SMALL_CAR_TYPE_ID");
            }
            if (dicData.ContainsKey("SMALL_CAR_TYPE_ID_LIST") && !string.IsNullOrEmpty(dicData["SMALL_CAR_TYPE_ID_LIST"]))
            {
                parse.Sql(@"  AND SMALL_CAR_TYPE_ID IN (" + QuoteInList(dicData["SMALL_CAR_TYPE_ID_LIST"]) + ")");
            }
            if (dicData.ContainsKey("SMALL_CAR_TYPE_CODE") && !string.IsNullOrEmpty(dicData["SMALL_CAR_TYPE_CODE"]))
            {
                // Goes through parse.Like rather than parse.Sql, so any pattern handling for
                // @SMALL_CAR_TYPE_CODE is done by the parser.
                parse.Like("SMALL_CAR_TYPE_CODE", @"  AND SMALL_CAR_TYPE_CODE like @SMALL_CAR_TYPE_CODE");
            }

            if (dicData.ContainsKey("CAR_CONFIG_CODE") && !string.IsNullOrEmpty(dicData["CAR_CONFIG_CODE"]))
            {
                parse.Like("CAR_CONFIG_CODE", @"  AND CAR_CONFIG_CODE like @CAR_CONFIG_CODE");
            }
            if (dicData.ContainsKey("CAR_CONFIG_CODE_LIST") && !string.IsNullOrEmpty(dicData["CAR_CONFIG_CODE_LIST"]))
            {
                // Each entry of the code list becomes its own LIKE condition through
                // StringHelper.SplitQueryConditionUseLike, which builds the whole fragment.
                parse.Sql(StringHelper.SplitQueryConditionUseLike(dicData["CAR_CONFIG_CODE_LIST"], "CAR_CONFIG_CODE"));
            }
            if (dicData.ContainsKey("CAR_CONFIG_CN") && !string.IsNullOrEmpty(dicData["CAR_CONFIG_CN"]))
           {
               // Substring match on the Chinese name, built as a literal with quotes doubled. For
               // example, A'B becomes LIKE '%A''B%'.
               parse.Sql(@"  AND CAR_CONFIG_CN LIKE '%" + dicData["CAR_CONFIG_CN"].Replace("'", "''") + "%'");
           }
            if (dicData.ContainsKey("PNAME") && !string.IsNullOrEmpty(dicData["PNAME"]))
            {
                parse.Sql("PNAME", @"  AND PNAME = @PNAME");
            }
              
            if (dicData.ContainsKey("SOLVERIA_PRODUCT_CODE") && !string.IsNullOrEmpty(dicData["SOLVERIA_PRODUCT_CODE"]))
            {
                parse.Sql("SOLVERIA_PRODUCT_CODE", @"  AND SOLVERIA_PRODUCT_CODE = @SOLVERIA_PRODUCT_CODE");
            }
            if (dicData.ContainsKey("SOLVERIA_PRODUCT_CODE_LIST") && !string.IsNullOrEmpty(dicData["SOLVERIA_PRODUCT_CODE_LIST"]))
            {
                parse.Sql(@"  AND SOLVERIA_PRODUCT_CODE IN (" + QuoteInList(dicData["SOLVERIA_PRODUCT_CODE_LIST"]) + ")");
            }
            if (dicData.ContainsKey("SUPPLY_STATUS") && !string.IsNullOrEmpty(dicData["SUPPLY_STATUS"]))
            {
                parse.Sql("SUPPLY_STATUS", @"  AND SUPPLY_STATUS = @SUPPLY_STATUS");
            }
            if (dicData.ContainsKey("SUPPLY_STATUS_LIST") && !string.IsNullOrEmpty(dicData["SUPPLY_STATUS_LIST"]))
            {
                parse.Sql(@"  AND SUPPLY_STATUS IN (" + QuoteInList(dicData["SUPPLY_STATUS_LIST"]) + ")");
            }
            if (dicData.ContainsKey("CONFIG_CODE") && !string.IsNullOrEmpty(dicData["CONFIG_CODE"]))
            {
                parse.Sql("CONFIG_CODE", @"  AND CONFIG_CODE = @CONFIG_CODE");
            }
            if (dicData.ContainsKey("CONFIG_CODE_LIST") && !string.IsNullOrEmpty(dicData["CONFIG_CODE_LIST"]))
            {
                parse.Sql(@"  AND CONFIG_CODE IN (" + QuoteInList(dicData["CONFIG_CODE_LIST"]) + ")");
            }
            if (dicData.ContainsKey("ADAPT_CLIMATE") && !string.IsNullOrEmpty(dicData["ADAPT_CLIMATE"]))
            {
                parse.Sql("ADAPT_CLIMATE", @"  AND ADAPT_CLIMATE = @ADAPT_CLIMATE");
            }
            if (dicData.ContainsKey("ADAPT_CLIMATE_LIST") && !string.IsNullOrEmpty(dicData["ADAPT_CLIMATE_LIST"]))
            {
                parse.Sql(@"  AND ADAPT_CLIMATE IN (" + QuoteInList(dicData["ADAPT_CLIMATE_LIST"]) + ")");
            }
            if (dicData.ContainsKey("BARCODE") && !string.IsNullOrEmpty(dicData["BARCODE"]))
            {
                parse.Sql("BARCODE", @"  AND BARCODE = @BARCODE");
            }
            if (dicData.ContainsKey("BARCODE_LIST") && !string.IsNullOrEmpty(dicData["BARCODE_LIST"]))
            {
                parse.Sql(@"  AND BARCODE IN (" + QuoteInList(dicData["BARCODE_LIST"]) + ")");
            }
            // The list check comes before the single-value check here, but the order has no effect
            // because both are ANDed.
            if (dicData.ContainsKey("FACTORY_CODE_LIST") && !string.IsNullOrEmpty(dicData["FACTORY_CODE_LIST"]))
            {
                parse.Sql(@"  AND FACTORY_CODE IN (" + QuoteInList(dicData["FACTORY_CODE_LIST"]) + ")");
            }
            if (dicData.ContainsKey("FACTORY_CODE") && !string.IsNullOrEmpty(dicData["FACTORY_CODE"]))
            {
                parse.Sql("FACTORY_CODE", @"  AND FACTORY_CODE = @FACTORY_CODE");
            }
            // Without IS_ENABLE, the query filters on neither enabled nor disabled, so disabled
            // configurations are returned too.
            if (dicData.ContainsKey("IS_ENABLE") && !string.IsNullOrEmpty(dicData["IS_ENABLE"]))
            {
                parse.Sql("IS_ENABLE", @"  AND IS_ENABLE = @IS_ENABLE");
            }
            if (dicData.ContainsKey("POWER_TYPE") && !string.IsNullOrEmpty(dicData["POWER_TYPE"]))
            {
                parse.Sql("POWER_TYPE", @"  AND POWER_TYPE = @POWER_TYPE");
            }
            if (dicData.ContainsKey("POWER_TYPE_LIST") && !string.IsNullOrEmpty(dicData["POWER_TYPE_LIST"]))
            {
                parse.Sql(@"  AND POWER_TYPE IN (" + QuoteInList(dicData["POWER_TYPE_LIST"]) + ")");
            }
            if (dicData.ContainsKey("LET_STANDARD") && !string.IsNullOrEmpty(dicData["LET_STANDARD"]))
            {
                parse.Sql("LET_STANDARD", @"  AND LET_STANDARD = @LET_STANDARD");
            }
            if (dicData.ContainsKey("LET_STANDARD_LIST") && !string.IsNullOrEmpty(dicData["LET_STANDARD_LIST"]))
            {
                parse.Sql(@"  AND LET_STANDARD IN (" + QuoteInList(dicData["LET_STANDARD_LIST"]) + ")");
            }
            if (dicData.ContainsKey("SPEED_TYPE") && !string.IsNullOrEmpty(dicData["SPEED_TYPE"]))
            {
                parse.Sql("SPEED_TYPE", @"  AND SPEED_TYPE = @SPEED_TYPE");
            }
            if (dicData.ContainsKey("SPEED_TYPE_LIST") && !string.IsNullOrEmpty(dicData["SPEED_TYPE_LIST"]))
            {
                parse.Sql(@"  AND SPEED_TYPE IN (" + QuoteInList(dicData["SPEED_TYPE_LIST"]) + ")");
            }
            if (dicData.ContainsKey("CAR_PUSH") && !string.IsNullOrEmpty(dicData["CAR_PUSH"]))
            {
                parse.Sql("CAR_PUSH", @"  AND CAR_PUSH =@CAR_PUSH");
            }
            // Keeps a configuration only if at least one of its exterior and interior colour
            // combinations is enabled, has both colour IDs set, has supply status SP or TP, and
            // has an order flag equal to @IS_ORDER_CAR_TYPE. NVL turns a missing row in the
            // left-joined order table into 0, so passing 0 also matches combinations that have no
            // order-config row at all.
            if (!string.IsNullOrEmpty(dicData.SafeGet("IS_ORDER_CAR_TYPE")))
            {
                parse.Sql("IS_ORDER_CAR_TYPE", @" " +
                            "AND EXISTS "
                            + @"(SELECT 1
              FROM VE.V_VE_BASE_CARTYPECONFIGCOLOR A
              LEFT JOIN VE.T_VE_DB_ORDER_CAR_CONFIG B
                ON A.CAR_CONFIG_ID = B.CAR_CONFIG_ID
               AND A.CAR_COLOR_ID = B.CAR_COLOR_ID
               AND A.CAR_INCOLOR_ID = B.CAR_INCOLOR_ID
             WHERE 1 = 1
               AND A.SUPPLY_STATUS IN ('SP', 'TP')
               AND A.IS_ENABLE = '1'
               AND A.INCOLOR_IS_ENABLE = '1'
               AND A.COLOR_IS_ENABLE = '1'
               AND A.CAR_COLOR_ID IS NOT NULL
               AND A.CAR_INCOLOR_ID IS NOT NULL
               AND A.IS_ENABLE = 1
               AND A.INCOLOR_IS_ENABLE = 1
               AND A.COLOR_IS_ENABLE = 1
               AND NVL(B.IS_ORDER_CAR_CONFIG, 0) = @IS_ORDER_CAR_TYPE
               AND A.CAR_CONFIG_ID = V.CAR_CONFIG_ID)");

            }
            // Caller-supplied ordering is used only when it contains nothing but letters, digits,
            // underscore, dot, comma and whitespace. For example, "V.ORDER_NO DESC,
            // CAR_SERIES_CODE" is accepted, while "ORDER_NO;" falls back to the default ordering.
            if (!string.IsNullOrEmpty(dicData.SafeGet("ORDER_COLUMNS")) && Regex.IsMatch(dicData.SafeGet("ORDER_COLUMNS"), @"^[A-Za-z0-9_.,\s]+$"))
            {
                parse.Sql("  ORDER BY " + dicData.SafeGet("ORDER_COLUMNS"));
            }
            else
            {
                // Default ordering goes series, base series, base series Chinese code, small type,
                // then configuration order number.
                parse.Sql(" order by v.car_series_order_no,V.base_series_order_no, v.base_car_series_cncode, V.small_car_type_order_no,v.order_no");
            }

            // Runs the assembled statement with dicData as the value source for the @ parameters,
            // inside the caller's transaction.
            DataTable dtCurrentlyPage = parse.Query(dicData, tran);

            return dtCurrentlyPage;
        }
        #endregion       
#region 新增车型配置

        /// <summary>
        /// 新增车型配置
        /// </summary>
        /// <param name="dicParam">品牌、车系、18位码等字段</param>
        /// <returns></returns>
        public string AddCarConfig(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Checks run in a fixed order and the first failure throws, so only one message is
            // reported at a time.
            if (dicParam == null)
            {
                throw new DataAccessException("传入的参数为空，不合法！");
            }
            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("品牌编码为空，不合法！");
            }
            if (!dicParam.ContainsKey("CAR_CONFIG_CODE") || string.IsNullOrEmpty(dicParam["CAR_CONFIG_CODE"]))
            {
                throw new DataAccessException("18位码为空，不合法！");
            }

            // The configuration code must be exactly 18 characters. A 17- or 19-character code is
            // rejected before any database access.
            if (dicParam["CAR_CONFIG_CODE"].Length != 18)
            {
                throw new DataAccessException("18位码长度不正确，请修正！");
            }

            if (!dicParam.ContainsKey("SUPPLY_STATUS") || string.IsNullOrEmpty(dicParam["SUPPLY_STATUS"]))
            {
                throw new DataAccessException("供应状态为空，不合法！");
            }

            if (!dicParam.ContainsKey("CONFIG_CODE") || string.IsNullOrEmpty(dicParam["CONFIG_CODE"]))
            {
                throw new DataAccessException("配置代码为空，不合法！");
            }

            if (string.IsNullOrEmpty(dicParam.SafeGet("SMALL_CAR_TYPE_ID")) && string.IsNullOrEmpty(dicParam.SafeGet("SMALL_CAR_TYPE_CN")))
            {
                throw new DataAccessException("车型名称为空，不合法！");
            }
            if (!dicParam.ContainsKey("IS_ENABLE") || string.IsNullOrEmpty(dicParam["IS_ENABLE"]))
            {
                throw new DataAccessException("状态为空，不合法！");
            }
          
            // Duplicate check runs before anything is written, so an existing code never leaves
            // partial type records behind.
            if (CheckCarConfigExists(tran, dicParam))
            {
                throw new DataAccessException("18位码已经存在！");
            }
            // Without a small-type ID, the large, middle and small type chain is resolved or
            // created here. This branch reads STD_CAR_TYPE, SPECIAL_FLAG, CAR_SERIES_CODE,
            // BASE_SERIES_ID and USER_ID through the indexer, so with a standard Dictionary a
            // missing key throws KeyNotFoundException.
            if (string.IsNullOrEmpty(dicParam.SafeGet("SMALL_CAR_TYPE_ID")))
            {
                //判断车型大类是否存在
                string carLargeCode = dicParam["STD_CAR_TYPE"];
                // The codes are derived by concatenation. With STD_CAR_TYPE "AB12", SPECIAL_FLAG
                // "X" and CONFIG_CODE "C3", the large code is "AB12", the middle code "AB12X" and
                // the small code "AB12X-C3".
                string carMiddleCode = string.Format("{0}{1}", dicParam["STD_CAR_TYPE"], dicParam["SPECIAL_FLAG"]);
                string carSmallCode = string.Format("{0}{1}-{2}", dicParam["STD_CAR_TYPE"], dicParam["SPECIAL_FLAG"], dicParam["CONFIG_CODE"]);
                // A separate dictionary carries the type-hierarchy fields, so the caller's
                // dicParam receives only the final SMALL_CAR_TYPE_ID from this branch.
                IDictionary<string, string> dic = new Dictionary<string, string>();
                dic["STD_CAR_TYPE"] = dicParam["STD_CAR_TYPE"];
                dic["SPECIAL_FLAG"] = dicParam["SPECIAL_FLAG"];
                dic["CONFIG_CODE"] = dicParam["CONFIG_CODE"];
                dic["LARGE_CAR_TYPE_CODE"] = carLargeCode;
                // The derived code is reused as both the Chinese and English name for the large
                // type, and the same is done for the middle type below.
                dic["LARGE_CAR_TYPE_CN"] = carLargeCode;
                dic["LARGE_CAR_TYPE_EN"] = carLargeCode;
                dic["STD_CAR_CODE"] = carMiddleCode;

                dic["STD_CAR_CN"] = carMiddleCode;
                dic["STD_CAR_EN"] = carMiddleCode;
                dic["SMALL_CAR_TYPE_CODE"] = carSmallCode;
                dic["CAR_BRAND_CODE"] = dicParam["CAR_BRAND_CODE"];
                dic["CAR_SERIES_CODE"] = dicParam["CAR_SERIES_CODE"];
                dic["BASE_SERIES_ID"] = dicParam["BASE_SERIES_ID"];
                // New type records are always marked enabled, whatever IS_ENABLE the caller passed
                // for the configuration.
                dic["IS_ENABLE"] = "1";
                dic["USER_ID"] = dicParam["USER_ID"];
                dic["CREATOR"] = dicParam["USER_ID"];

                // If the large type is missing, the ID returned by AddLagerCarType is stored in
                // dic. The middle-type calls below receive the same dic.
                if (!CheckAddLagerCarTypeExists(tran, dic))
                {
                    dic["LARGE_CAR_TYPE_ID"] = AddLagerCarType(tran, dic);//新增车型大类
                }
                else
                {
                    // The existence check found the code, but this lookup with dic returned
                    // nothing. The error message reports this as the large type belonging to
                    // another base series.
                    DataTable dt = QueryLagerCarType(dic);
                    if (dt.Rows.Count > 0)
                    {
                        dic["LARGE_CAR_TYPE_ID"] = dt.Rows[0]["LARGE_CAR_TYPE_ID"].ToString();
                    }
                    else
                    {
                        throw new DataAccessException(string.Format("\"{0}\"该车型大类已归属于其他基准车系！请重新确认", dic["LARGE_CAR_TYPE_CODE"]));
                    }
                }

                // The argument order here is (dic, tran), unlike the large-type and small-type
                // calls. The STD_CAR_ID found or created here is stored in dic before the
                // small-type step.
                if (!CheckAddMiddleCarTypeExists(dic, tran))
                {
                    dic["STD_CAR_ID"] = AddMiddleCarType(tran, dic);//新增车型中类
                }
                else
                {
                    DataTable dt = QueryMiddleCarType(tran, dic);
                    if (dt.Rows.Count > 0)
                    {
                        dic["STD_CAR_ID"] = dt.Rows[0]["STD_CAR_ID"].ToString();
                    }
                    else
                    {
                        throw new DataAccessException(string.Format("\"{0}\"该车型中类已归属于其他车型大类！请重新确认", dic["STD_CAR_CODE"]));
                    }

                }
                

                if (!CheckAddSmallCarTypeExists(tran, dic))
                {
                    dic["SMALL_CAR_TYPE_CN"] = dicParam["SMALL_CAR_TYPE_CN"];
                    dic["SMALL_CAR_TYPE_EN"] = dicParam["SMALL_CAR_TYPE_CN"];
                    // The result goes into dicParam rather than dic because the configuration
                    // INSERT binds from dicParam.
                    dicParam["SMALL_CAR_TYPE_ID"] = AddSmallCarType(tran, dic);//新增车型小类
                }
                else
                {
                    // As with the other levels, a code that exists but is not returned by the
                    // lookup is reported as belonging to another middle type.
                    DataTable dt = QuerySmallCarType(dic, tran);
                    if (dt.Rows.Count > 0)
                    {
                        dicParam["SMALL_CAR_TYPE_ID"] = dt.Rows[0]["SMALL_CAR_TYPE_ID"].ToString();
                    }
                    else
                    {
                        throw new DataAccessException(string.Format("\"{0}\"该车型小类已归属于其他车型中类！请重新确认", dic["SMALL_CAR_TYPE_CODE"]));
                    }
                }

                

            }

            // Re-checked after the branch, so an empty ID returned by AddSmallCarType stops the
            // insert.
            if (!dicParam.ContainsKey("SMALL_CAR_TYPE_ID") || string.IsNullOrEmpty(dicParam["SMALL_CAR_TYPE_ID"]))
            {
                throw new DataAccessException("车型小类ID为空，不合法！");
            }

            if (!dicParam.ContainsKey("IS_ENABLE") || string.IsNullOrEmpty(dicParam["IS_ENABLE"]))
            {
                throw new DataAccessException("状态为空，不合法！");
            }
            
            // The new ID is written into dicParam so the three INSERTs below can bind it as
            // @CAR_CONFIG_ID. It is also the method's return value.
            string keyId = StringHelper.GetGUID();
            dicParam["CAR_CONFIG_ID"] = keyId;

            // CREATOR and MODIFIER both bind @USER_ID. Both timestamps come from Oracle's SYSDATE.
            string sql = @"INSERT INTO T_MDM_VE_CAR_CONFIG
                          (CAR_CONFIG_ID /*车型配置ID*/,
                          CAR_BRAND_CODE,/*品牌编码,*/
                          SMALL_CAR_TYPE_ID /*车型小类ID*/,
                          CAR_CONFIG_CODE /*车型配置编码(18位码)*/, 
                          PNAME /*14位车型码*/,
                          SOLVERIA_PRODUCT_CODE /*DFL产品明细代码*/,
                          PDI_FLAG /*PDI标示*/, 
                          POWER_TYPE /*动力类型*/,
                          SUPPLY_STATUS /*供应状态*/, 
                          CONFIG_CODE /*配置代码*/,
                          COMPACT_VEHICLE /*契约车种*/,
                          ADAPT_CLIMATE /*适用气候*/,
                          BARCODE /*条形码*/,  
                          ADD_STATUS /*附加状态*/,
                          CREATOR /*创建人*/,
                          CREATED_DATE /*创建时间*/,
                          MODIFIER /*最后更新人员*/,
                          LAST_UPDATED_DATE,/*更新时间*/
                          IS_ENABLE, /*使用状态*/
                          SPEED_TYPE /*变速箱类型*/,
                          STD_CAR_TYPE /*国标车型首部*/,
                          SPECIAL_FLAG /*国标车型后部*/,
                          IS_HIDE /*是否隐藏*/,
                          CAR_PUSH /*排量*/,
                          LET_STANDARD /*排放标准*/,
                          IS_NEW_CAR /*是否新车型*/,
CCC_ATTEST/*CCC认证*/,
CAR_CONFIG_CN /*车型配置名称*/
                          )
                          VALUES
                          (@CAR_CONFIG_ID,
                          @CAR_BRAND_CODE,
                          @SMALL_CAR_TYPE_ID,
                          @CAR_CONFIG_CODE, 
                          @PNAME,
                          @SOLVERIA_PRODUCT_CODE,
                          @PDI_FLAG, 
                          @POWER_TYPE,
                          @SUPPLY_STATUS, 
                          @CONFIG_CODE,
                          @COMPACT_VEHICLE,
                          @ADAPT_CLIMATE,
                          @BARCODE,  
                          @ADD_STATUS,
                          @USER_ID,
                          SYSDATE,
                          @USER_ID,
                          SYSDATE,
                          @IS_ENABLE,
                          @SPEED_TYPE ,
                          @STD_CAR_TYPE ,
                          @SPECIAL_FLAG ,
                          @IS_HIDE ,
                          @CAR_PUSH ,
                          @LET_STANDARD ,
                          @IS_NEW_CAR,
@CCC_ATTEST,
@CAR_CONFIG_CN
                          )";

            // The array names the dicParam keys bound to the statement. It holds all 25 @ names
            // used in the VALUES list, so a new column needs an entry both here and in the SQL.
            int result = SqlQueryParser.Update(sql, dicParam, tran, new string[] {"CAR_CONFIG_ID",
                                                                "CAR_BRAND_CODE",
                                                                "SMALL_CAR_TYPE_ID",
                                                                "CAR_CONFIG_CODE", 
                                                                "PNAME",
                                                                "SOLVERIA_PRODUCT_CODE",
                                                                "PDI_FLAG", 
                                                                "POWER_TYPE",
                                                                "SUPPLY_STATUS", 
                                                                "CONFIG_CODE",
                                                                "COMPACT_VEHICLE",
                                                                "ADAPT_CLIMATE",
                                                                "BARCODE",  
                                                                "ADD_STATUS",
                                                                "USER_ID",
                                                                "IS_ENABLE",
                                                                "SPEED_TYPE",
                                                                "STD_CAR_TYPE",
                                                                "SPECIAL_FLAG",
                                                                "IS_HIDE",
                                                                "CAR_PUSH",
                                                                "LET_STANDARD",
                                                                "IS_NEW_CAR","CCC_ATTEST",
"CAR_CONFIG_CN"});
            // Zero affected rows raises ConcurrencyException, and the two later inserts are not
            // attempted.
            if (result <= 0)
            {
                throw new ConcurrencyException();
            }

            // Maps the new configuration to a dealer and brand. DLR_ID is computed in the database
            // by F_CYVATRA_GET_BRAND_OEM from the brand code, and the row is enabled with '1'.
            // This is the table that the LIMIT join in QueryCarConfigForDialog reads.
            string sqlCarConfigOrg = @"INSERT INTO T_VE_DB_VE_ORG_CAR_CONFIG (
                          ORG_CAR_CONFIG_ID /*车型配置网点关系ID*/,
                          CAR_CONFIG_ID /*车型配置ID*/,
                          DLR_ID /*专营店ID*/,
                          CAR_BRAND_CODE /*品牌编码*/,
                          CREATOR /*创建人*/,
                          CREATED_DATE /*创建时间*/,
                          MODIFIER /*最后更新人员*/,
                          LAST_UPDATED_DATE /*最后更新时间*/,
                          IS_ENABLE /*是否可用*/,
                          UPDATE_CONTROL_ID /*并发控制字段*/ 
                          )
                          VALUES(
                          SYS_GUID() /*车型配置网点关系ID*/,
                          @CAR_CONFIG_ID /*车型配置ID*/,
                          F_CYVATRA_GET_BRAND_OEM(@CAR_BRAND_CODE) /*专营店ID*/,
                          @CAR_BRAND_CODE /*品牌编码*/,
                          @USER_ID /*创建人*/,
                          SYSDATE /*创建时间*/,
                          @USER_ID /*最后更新人员*/,
                          SYSDATE /*最后更新时间*/,
                          '1' /*是否可用*/,
                          SYS_GUID() /*并发控制字段*/ 
                          )";

            // Only three keys are bound here, because every other value is produced inside the
            // SQL.
            result = SqlQueryParser.Update(sqlCarConfigOrg, dicParam, tran, new string[] { "CAR_CONFIG_ID",
                                                                "CAR_BRAND_CODE","USER_ID"});



            if (result <= 0)
            {
                throw new ConcurrencyException();
            }

            // The distribution mode depends only on the brand code: brand "4" gives "2", any other
            // brand gives "0". The value is written into the caller's dicParam so it can be bound.
            dicParam["DISTRIBUTE_MODE"] = dicParam["CAR_BRAND_CODE"] == "4" ? "2" : "0";
            // CREATED_DATE uses systimestamp while LAST_UPDATED_DATE uses SYSDATE. IS_ENABLE is
            // fixed at 1.
            string sqlCarConfigDismode = @"INSERT INTO  T_VE_DB_CARCONFIG_DISMODE
                                                   (CARCONFIG_DISMODE_ID,
              	                                  CAR_CONFIG_ID,
              	                                  DISTRIBUTE_MODE,
              	                                  CREATOR,
              	                                  CREATED_DATE,
              	                                  MODIFIER,
              	                                  LAST_UPDATED_DATE,
              	                                  IS_ENABLE,
              	                                  UPDATE_CONTROL_ID)
                                                VALUES
                                                   (sys_guid(),
              	                                  @CAR_CONFIG_ID,
              	                                  @DISTRIBUTE_MODE,
              	                                  @USER_ID,
              	                                  systimestamp,
              	                                  @USER_ID,
              	                                  SYSDATE,
              	                                  1,
              	                                  SYS_GUID())";

            // Same rule as before: a zero row count throws, after the first two inserts have
            // already run in tran.
            result = SqlQueryParser.Update(sqlCarConfigDismode, dicParam, tran, new string[] { "CAR_CONFIG_ID",
                                                                "DISTRIBUTE_MODE","USER_ID"});



            if (result <= 0)
            {
                throw new ConcurrencyException();
            }



            // Besides returning the ID, dicParam now also holds CAR_CONFIG_ID and DISTRIBUTE_MODE,
            // plus SMALL_CAR_TYPE_ID when the type chain was resolved here.
            return keyId;
        }

#endregion
    }
}
