/*
 * Builds and runs one filtered SELECT over the view V_VE_BASE_CARTYPECONFIG, returning car
 * configuration rows with their brand, series, base series, type-class and attribute columns. Each
 * filter key in dicData that is present and non-empty appends one more AND fragment to a single
 * SqlQueryParser, in the fixed order the if-blocks appear. Single values go in as named @
 * parameters; list values, the Chinese-name LIKE and the order-car EXISTS test are spliced into
 * the SQL text. An ORDER BY fragment is always appended last, and the finished query runs with the
 * same dictionary inside the caller's transaction.
 */
using System;
using System.Data.Common;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using VELTALIX.TEC.Data;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;

namespace EVRILIO.DataAccess.Vehicle.Car
{
    /// <summary>
    /// 功能描述：车型配置数据访问层
    /// </summary>
    public partial class DProduct
    {

        /// <summary>
        /// 查询车型配置(大类配置对应的所有车系配置)
        /// </summary>
        /// <param name="dicData">字典集合(查询条件)</param> 
        /// <returns>DataTable</returns>
        public DataTable QueryCarConfig(DbTransaction tran,IDictionary<string, string> dicData)
         {           
            // The parser gathers SQL fragments in call order, so the SELECT must go first, the
            // WHERE conditions next and ORDER BY last. In the three-argument Sql overload, the
            // first argument is the dictionary key whose name matches the @ parameter in the
            // fragment; the dictionary itself only reaches the parser in the Query call at the
            // end.
            SqlQueryParser sqlQueryParser = new SqlQueryParser();
            // WHERE 1 = 1 lets every later fragment begin with AND, whichever filters apply.
            // CCC_ATTEST_CN is not read from the view; the database function F_DB_GETLOOKVALUE
            // computes it per row from CCC_ATTEST.
            sqlQueryParser.Sql(@"SELECT CAR_BRAND_CODE, /* 品牌*/
                CAR_BRAND_CN  /*品牌中文名称*/,
                CAR_SERIES_ID, /*车系ID*/
                CAR_SERIES_CODE, /*车系编码*/
                CAR_SERIES_CN, /*车系中文名称*/
                CAR_SERIES_EN, /*车系英文名称*/
                CAR_SERIES_CNCODE, /*车系编码中文*/
                BASE_SERIES_ID, /*基准车系ID*/
                BASE_SERIES_CODE, /*基准车系编码*/
                BASE_CAR_SERIES_CN, /*基准车系中文名称*/
                BASE_CAR_SERIES_EN, /* 基准车系英文名称*/
                BASE_CAR_SERIES_CNCODE, /* 基准车系编码中文*/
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
                V.CAR_CONFIG_ID /*车型配置ID*/,
                CAR_CONFIG_CODE /*车型配置编码(18位码)*/,
                CAR_CONFIG_CN /*车型配置中文名*/,
                PNAME /*14位车型码*/,
                SOLVERIA_PRODUCT_CODE /*DFL产品明细代码*/,
                PDI_FLAG /*PDI标示*/,
                PDI_FLAG_CN /*PDI标示*/,
                CAR_CLASS /*车种*/,
                POWER_TYPE /*动力类型*/,
                POWER_TYPE_CN /*动力类型中文*/,
                SUPPLY_STATUS /*供应状态*/,
                SUPPLY_STATUS_CN /*供应状态中文*/,
                OLD_CAR_TYPE_CODE /*旧车型码*/,
                CONFIG_CODE /*配置代码*/,
                COMPACT_VEHICLE /*契约车种*/,
                ADAPT_CLIMATE /*适用气候*/,
                ADAPT_CLIMATE_CN /*适用气候中文*/,
                BARCODE /*条形码*/,
                FACTORY_CODE /*制造工厂*/,
                ENGINEER_TYPE /*制造类别*/,
                ADD_STATUS /*附加状态*/,
                ADD_STATUS_CN /*附加状态中文*/,
                IS_ENABLE /*是否可用*/,
                SPEED_TYPE /*变速箱类型*/,
                SPEED_TYPE_CN /*变速箱类型中文*/,
                STD_CAR_TYPE /*国标车型首部*/,
                SPECIAL_FLAG /*国标车型后部*/,
                IS_HIDE /*是否隐藏*/,
                IS_HIDE_CN /*是否隐藏中文*/,
                CAR_PUSH /*排量*/,
                LET_STANDARD /*排放标准*/,
                LET_STANDARD_CN /*排放标准中文*/,
                IS_NEW_CAR /*是否新车型*/,
                IS_NEW_CAR_CN /*是否新车型中文*/,
CCC_ATTEST,
F_DB_GETLOOKVALUE('VE0185',CCC_ATTEST,'') CCC_ATTEST_CN,
                UPDATE_CONTROL_ID /*并发控制字段*/,
                ORDER_NO /*排列顺序*/
                FROM V_VE_BASE_CARTYPECONFIG V
                WHERE 1 = 1");

            #region 查询条件
            // Every filter uses the same guard: a missing key, a null value or an empty string
            // adds no clause. With an empty dictionary the query returns every row of the view in
            // the default order.
            if (dicData.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
            {
                sqlQueryParser.Sql("CAR_BRAND_CODE", "  AND CAR_BRAND_CODE=@CAR_BRAND_CODE", DbDataType.VARCHAR);//品牌端码
            }
            // The list form is spliced into the SQL as text through QuoteInList rather than bound
            // as a parameter. The single and list keys can both be set, and the two conditions are
            // then ANDed. For example, CAR_BRAND_CODE = "A" and a list of "A" and "B" keeps only
            // brand A.
            if (dicData.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE_LIST"]))//S20160621002 @ 过滤建议库存报表品牌查询条件功能需求
            {
                sqlQueryParser.Sql("  AND CAR_BRAND_CODE IN (" + QuoteInList(dicData["CAR_BRAND_CODE_LIST"]) + ")");//品牌编码
            }
            if (dicData.ContainsKey("BASE_SERIES_ID") && !string.IsNullOrEmpty(dicData["BASE_SERIES_ID"]))
            {
                sqlQueryParser.Sql("BASE_SERIES_ID", "  AND BASE_SERIES_ID = @BASE_SERIES_ID", DbDataType.VARCHAR);//基准车系ID
            }
            if (dicData.ContainsKey("BASE_SERIES_ID_LIST") && !string.IsNullOrEmpty(dicData["BASE_SERIES_ID_LIST"]))
            {
                // Unlike the IN branches, no AND is written here, so the text returned by
                // GetQueryConditionUseOr must supply its own connective to follow WHERE 1 = 1. The
                // 600 is passed straight through to that method.
                sqlQueryParser.Sql(dicData["BASE_SERIES_ID_LIST"].GetQueryConditionUseOr("BASE_SERIES_ID", 600));//查询列表（数量在1000以下）,基准车系ID集（LIST格式串）
            }
            if (dicData.ContainsKey("CAR_SERIES_ID") && !string.IsNullOrEmpty(dicData["CAR_SERIES_ID"]))
            {
                sqlQueryParser.Sql("CAR_SERIES_ID", "  AND CAR_SERIES_ID = @CAR_SERIES_ID", DbDataType.VARCHAR);//车系ID
            }
            if (dicData.ContainsKey("CAR_SERIES_ID_LIST") && !string.IsNullOrEmpty(dicData["CAR_SERIES_ID_LIST"]))
            {
                sqlQueryParser.Sql("  AND CAR_SERIES_ID IN (" + QuoteInList(dicData["CAR_SERIES_ID_LIST"]) + ")");//车系ID
            }
            if (dicData.ContainsKey("STD_CAR_ID") && !string.IsNullOrEmpty(dicData["STD_CAR_ID"]))
            {
                sqlQueryParser.Sql("STD_CAR_ID", "  AND STD_CAR_ID = @STD_CAR_ID", DbDataType.VARCHAR);//车型中类ID
            }
            if (dicData.ContainsKey("STD_CAR_ID_LIST") && !string.IsNullOrEmpty(dicData["STD_CAR_ID_LIST"]))
            {
                sqlQueryParser.Sql("  AND STD_CAR_ID IN (" + QuoteInList(dicData["STD_CAR_ID_LIST"]) + ")"); //车型中类ID
            }
            if (dicData.ContainsKey("LARGE_CAR_TYPE_ID") && !string.IsNullOrEmpty(dicData["LARGE_CAR_TYPE_ID"]))
            {
                sqlQueryParser.Sql("LARGE_CAR_TYPE_ID", "  AND LARGE_CAR_TYPE_ID = @LARGE_CAR_TYPE_ID", DbDataType.VARCHAR);//车型大类ID
            }
            if (dicData.ContainsKey("LARGE_CAR_TYPE_ID_LIST") && !string.IsNullOrEmpty(dicData["LARGE_CAR_TYPE_ID_LIST"]))
            {
                sqlQueryParser.Sql("  AND LARGE_CAR_TYPE_ID IN (" + QuoteInList(dicData["LARGE_CAR_TYPE_ID_LIST"]) + ")");//车型大类ID
            }
            if (dicData.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicData["CAR_CONFIG_ID"]))
            {
                // The V alias is used on CAR_CONFIG_ID here and in its list branch, matching
                // V.CAR_CONFIG_ID in the select list and v.CAR_CONFIG_ID in the correlated EXISTS
                // subqueries below.
                sqlQueryParser.Sql("CAR_CONFIG_ID", "  AND V.CAR_CONFIG_ID = @CAR_CONFIG_ID", DbDataType.VARCHAR);//车型配置ID
            }
            if (dicData.ContainsKey("CAR_CONFIG_ID_LIST") && !string.IsNullOrEmpty(dicData["CAR_CONFIG_ID_LIST"]))
            {
                // As with the base-series list, the whole condition text comes from the extension
                // method, and nothing is prefixed here.
                sqlQueryParser.Sql(dicData["CAR_CONFIG_ID_LIST"].GetQueryConditionUseOr("V.CAR_CONFIG_ID", 600));//查询列表（数量在1000以下）,车型配置ID集（LIST格式串）
            }
            if (dicData.ContainsKey("SMALL_CAR_TYPE_ID") && !string.IsNullOrEmpty(dicData["SMALL_CAR_TYPE_ID"]))
            {
                sqlQueryParser.Sql("SMALL_CAR_TYPE_ID", "  AND SMALL_CAR_TYPE_ID = @SMALL_CAR_TYPE_ID", DbDataType.VARCHAR);//车型小类ID
            }
            if (dicData.ContainsKey("SMALL_CAR_TYPE_ID_LIST") && !string.IsNullOrEmpty(dicData["SMALL_CAR_TYPE_ID_LIST"]))
            {
                sqlQueryParser.Sql("  AND SMALL_CAR_TYPE_ID IN (" + QuoteInList(dicData["SMALL_CAR_TYPE_ID_LIST"]) + ")");//车型小类ID
            }
            if (dicData.ContainsKey("SMALL_CAR_TYPE_CODE") && !string.IsNullOrEmpty(dicData["SMALL_CAR_TYPE_CODE"]))
            {
                // This filter uses the parser's Like overload, so it is a pattern match rather
                // than equality; where the percent signs go is decided by the PercentSignStyle
                // argument, not by this fragment.
                sqlQueryParser.Like("SMALL_CAR_TYPE_CODE", "  AND SMALL_CAR_TYPE_CODE like @SMALL_CAR_TYPE_CODE", PercentSignStyle.AllInQueryString);//车型小类编码
            }
            if (dicData.ContainsKey("CAR_CONFIG_CODE") && !string.IsNullOrEmpty(dicData["CAR_CONFIG_CODE"]))
            {
                sqlQueryParser.Like("CAR_CONFIG_CODE", "  AND CAR_CONFIG_CODE like @CAR_CONFIG_CODE", PercentSignStyle.AllInQueryString);//车型配置编码(18位码)
            }
            if (dicData.ContainsKey("CAR_CONFIG_CODE_LIST") && !string.IsNullOrEmpty(dicData["CAR_CONFIG_CODE_LIST"]))
            {
                // SplitQueryConditionUseLike builds the whole condition text from the raw list
                // string, including whatever connective it needs, so it can be combined with the
                // CAR_CONFIG_CODE LIKE filter above.
                sqlQueryParser.Sql(dicData["CAR_CONFIG_CODE_LIST"].SplitQueryConditionUseLike("CAR_CONFIG_CODE"));//查询列表（数量在1000以下）,车型配置编码集（字符串或LIST格式串）
            }
            if (dicData.ContainsKey("CAR_CONFIG_CN") && !string.IsNullOrEmpty(dicData["CAR_CONFIG_CN"]))
            {
                // The name is inlined inside '%...%' with each single quote doubled, so the
                // literal stays closed. For example, A'B becomes LIKE '%A''B%'. Any % or _ in the
                // value still acts as a LIKE wildcard.
                sqlQueryParser.Sql("  AND CAR_CONFIG_CN LIKE '%"+dicData["CAR_CONFIG_CN"].Replace("'", "''")+"%'");//车型配置中文名
            }
            if (dicData.ContainsKey("PNAME") && !string.IsNullOrEmpty(dicData["PNAME"]))
            {
                sqlQueryParser.Sql("PNAME", "  AND PNAME = @PNAME", DbDataType.VARCHAR);//14位车型码
            }
            if (dicData.ContainsKey("SOLVERIA_PRODUCT_CODE") && !string.IsNullOrEmpty(dicData["SOLVERIA_PRODUCT_CODE"]))
            {
                sqlQueryParser.Sql("SOLVERIA_PRODUCT_CODE", "  AND SOLVERIA_PRODUCT_CODE = @SOLVERIA_PRODUCT_CODE", DbDataType.VARCHAR);//DFL产品明细代码
            }
            if (dicData.ContainsKey("SOLVERIA_PRODUCT_CODE_LIST") && !string.IsNullOrEmpty(dicData["SOLVERIA_PRODUCT_CODE_LIST"]))
            {
                sqlQueryParser.Sql("  AND SOLVERIA_PRODUCT_CODE IN (" + QuoteInList(dicData["SOLVERIA_PRODUCT_CODE_LIST"]) + ")");//DFL产品明细代码
            }
            if (dicData.ContainsKey("SUPPLY_STATUS") && !string.IsNullOrEmpty(dicData["SUPPLY_STATUS"]))
            {
                sqlQueryParser.Sql("SUPPLY_STATUS", "  AND SUPPLY_STATUS = @SUPPLY_STATUS", DbDataType.VARCHAR);//供应状态
            }
            if (dicData.ContainsKey("SUPPLY_STATUS_LIST") && !string.IsNullOrEmpty(dicData["SUPPLY_STATUS_LIST"]))
            {
                sqlQueryParser.Sql("  AND SUPPLY_STATUS IN (" + QuoteInList(dicData["SUPPLY_STATUS_LIST"]) + ")");//供应状态
            }
            // SUPPLY_STATUS_LISTS is a separate key that produces the same kind of IN clause as
            // SUPPLY_STATUS_LIST. If both are given, a row's status must appear in both lists.
            if (dicData.ContainsKey("SUPPLY_STATUS_LISTS") && !string.IsNullOrEmpty(dicData["SUPPLY_STATUS_LISTS"]))
            {
                sqlQueryParser.Sql("  AND SUPPLY_STATUS IN (" + QuoteInList(dicData["SUPPLY_STATUS_LISTS"]) + ")");//供应状态
            }
            if (dicData.ContainsKey("CONFIG_CODE") && !string.IsNullOrEmpty(dicData["CONFIG_CODE"]))
            {
                sqlQueryParser.Sql("CONFIG_CODE", "  AND CONFIG_CODE = @CONFIG_CODE", DbDataType.VARCHAR);//配置代码
            }
            if (dicData.ContainsKey("CONFIG_CODE_LIST") && !string.IsNullOrEmpty(dicData["CONFIG_CODE_LIST"]))
            {
                sqlQueryParser.Sql("  AND CONFIG_CODE IN (" + QuoteInList(dicData["CONFIG_CODE_LIST"]) + ")");//配置代码
            }
            if (dicData.ContainsKey("ADAPT_CLIMATE") && !string.IsNullOrEmpty(dicData["ADAPT_CLIMATE"]))
            {
                sqlQueryParser.Sql("ADAPT_CLIMATE", "  AND ADAPT_CLIMATE = @ADAPT_CLIMATE", DbDataType.VARCHAR);//适用气候
            }
            if (dicData.ContainsKey("ADAPT_CLIMATE_LIST") && !string.IsNullOrEmpty(dicData["ADAPT_CLIMATE_LIST"]))
            {
                sqlQueryParser.Sql("  AND ADAPT_CLIMATE IN (" + QuoteInList(dicData["ADAPT_CLIMATE_LIST"]) + ")");//适用气候
            }
            if (dicData.ContainsKey("BARCODE") && !string.IsNullOrEmpty(dicData["BARCODE"]))
            {
                sqlQueryParser.Sql("BARCODE", "  AND BARCODE = @BARCODE", DbDataType.VARCHAR);//条形码
            }
            if (dicData.ContainsKey("BARCODE_LIST") && !string.IsNullOrEmpty(dicData["BARCODE_LIST"]))
            {
                sqlQueryParser.Sql("  AND BARCODE IN (" + QuoteInList(dicData["BARCODE_LIST"]) + @")");//条形码
            }
            // The list branch comes before the single FACTORY_CODE branch, unlike the other pairs.
            // Both are ANDed conditions, so this order only changes the SQL text, not the rows
            // returned.
            if (dicData.ContainsKey("FACTORY_CODE_LIST") && !string.IsNullOrEmpty(dicData["FACTORY_CODE_LIST"]))//制造工厂支持多条件23546
            {
                sqlQueryParser.Sql("  AND FACTORY_CODE IN (" + QuoteInList(dicData["FACTORY_CODE_LIST"]) + ")");//制造工厂支持多条件23546
            }
            if (dicData.ContainsKey("FACTORY_CODE") && !string.IsNullOrEmpty(dicData["FACTORY_CODE"]))
            {
                sqlQueryParser.Sql("FACTORY_CODE", "  AND FACTORY_CODE = @FACTORY_CODE", DbDataType.VARCHAR);//制造工厂
            }
            // IS_ENABLE, POWER_TYPE and the following scalar keys are all bound as VARCHAR
            // equality. A numeric-looking input such as a CAR_PUSH value is therefore compared as
            // a string.
            if (dicData.ContainsKey("IS_ENABLE") && !string.IsNullOrEmpty(dicData["IS_ENABLE"]))
            {
                sqlQueryParser.Sql("IS_ENABLE", "  AND IS_ENABLE = @IS_ENABLE", DbDataType.VARCHAR);//是否可用
            }
            if (dicData.ContainsKey("POWER_TYPE") && !string.IsNullOrEmpty(dicData["POWER_TYPE"]))
            {
                sqlQueryParser.Sql("POWER_TYPE", "  AND POWER_TYPE = @POWER_TYPE", DbDataType.VARCHAR);//动力类型
            }
            if (dicData.ContainsKey("POWER_TYPE_LIST") && !string.IsNullOrEmpty(dicData["POWER_TYPE_LIST"]))
            {
                sqlQueryParser.Sql("  AND POWER_TYPE IN (" + QuoteInList(dicData["POWER_TYPE_LIST"]) + ")");//动力类型
            }
            if (dicData.ContainsKey("LET_STANDARD") && !string.IsNullOrEmpty(dicData["LET_STANDARD"]))
            {
                sqlQueryParser.Sql("LET_STANDARD", "  AND LET_STANDARD = @LET_STANDARD", DbDataType.VARCHAR);//排放标准
            }
            if (dicData.ContainsKey("LET_STANDARD_LIST") && !string.IsNullOrEmpty(dicData["LET_STANDARD_LIST"]))
            {
                sqlQueryParser.Sql("  AND LET_STANDARD IN (" + QuoteInList(dicData["LET_STANDARD_LIST"]) + ")");//排放标准
            }
            if (dicData.ContainsKey("SPEED_TYPE") && !string.IsNullOrEmpty(dicData["SPEED_TYPE"]))
            {
                sqlQueryParser.Sql("SPEED_TYPE", "  AND SPEED_TYPE = @SPEED_TYPE", DbDataType.VARCHAR);//变速箱类型
            }
            if (dicData.ContainsKey("SPEED_TYPE_LIST") && !string.IsNullOrEmpty(dicData["SPEED_TYPE_LIST"]))
            {
                sqlQueryParser.Sql("  AND SPEED_TYPE IN (" + QuoteInList(dicData["SPEED_TYPE_LIST"]) + ")");//变速箱类型
            }
            if (dicData.ContainsKey("CAR_PUSH") && !string.IsNullOrEmpty(dicData["CAR_PUSH"]))
            {
                sqlQueryParser.Sql("CAR_PUSH", "  AND CAR_PUSH =@CAR_PUSH", DbDataType.VARCHAR);//排量
            }
            // SafeGet replaces the ContainsKey check here. There are three outcomes: "1" keeps
            // only configurations with an enabled order-car record, "0" keeps only those without
            // one, and any other non-empty value, for example "2", adds no condition.
            if (!string.IsNullOrEmpty(dicData.SafeGet("IS_ORDER_CAR_TYPE")))//S20131210003 @ 订单信息变更
            {
                if (dicData.SafeGet("IS_ORDER_CAR_TYPE") == "1")
                {
                    // The subquery is correlated on v.CAR_CONFIG_ID and counts a row in
                    // t_ve_db_order_car_config only when both is_enable and is_order_car_config
                    // are '1'.
                    sqlQueryParser.Sql(@" AND exists(select 1 from  t_ve_db_order_car_config
              where is_enable = '1' and car_config_id=v.CAR_CONFIG_ID
              and is_order_car_config='1') ");
                }
                else if (dicData.SafeGet("IS_ORDER_CAR_TYPE") == "0")//S20131210003 @ 订单信息变更
                {
                    // This is the exact negation of the branch above: a configuration with only
                    // disabled records, or with is_order_car_config other than '1', counts as "not
                    // an order car" and is returned.
                    sqlQueryParser.Sql(@" AND not exists(select 1 from  t_ve_db_order_car_config
              where is_enable = '1' and car_config_id=v.CAR_CONFIG_ID
              and is_order_car_config='1') ");
                }
            }
            // ORDER_COLUMNS is spliced into the SQL, so it is used only when every character is a
            // letter, digit, underscore, dot, comma or whitespace. For example, "v.ORDER_NO DESC,
            // CAR_SERIES_CODE" passes, while "ORDER_NO;" fails and falls back to the default
            // order. This block must stay after every WHERE fragment.
            if (!string.IsNullOrEmpty(dicData.SafeGet("ORDER_COLUMNS")) && Regex.IsMatch(dicData.SafeGet("ORDER_COLUMNS"), @"^[A-Za-z0-9_.,\s]+$"))
            {
                sqlQueryParser.Sql("  ORDER BY " + dicData.SafeGet("ORDER_COLUMNS"));//字段排序
            }
            else
            {
                // The default sort uses series_order_no and car_config_order_no through the view
                // alias. These columns are not in the select list, so they are read from the view
                // without being returned.
                sqlQueryParser.Sql(" order by v.series_order_no, v.car_config_order_no");//字段排序
            }
            #endregion

            // The query runs in the caller's transaction with the same dictionary that drove the
            // filters. The DataTable is returned as produced, and an empty result is an empty
            // table rather than null only if Query behaves that way.
            DataTable dt = sqlQueryParser.Query(dicData, tran);
            return dt;
        }
    }
}
