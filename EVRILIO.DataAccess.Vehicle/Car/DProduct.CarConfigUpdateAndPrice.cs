/*
 * Builds and runs Oracle-style SQL against the car configuration table through SqlQueryParser;
 * every method except QuoteInList takes its inputs as a dictionary keyed by column or filter name.
 * UpdateCarConfig checks that dictionary and builds a SET list only from the keys the caller
 * supplied. Its WHERE clause must match both the row id and the row's current UPDATE_CONTROL_ID,
 * so a caller has to read that control id first and send it back. QueryCarConfigPrice builds a
 * SELECT over the configuration view joined to creation data and enabled prices, then adds
 * optional joins and filters, with comma-separated _LIST inputs turned into literal IN lists by
 * QuoteInList. Two private count queries report whether a configuration code already exists for a
 * brand; one of them leaves out a given configuration id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using EVRILIO.Tools;


namespace EVRILIO.DataAccess.Vehicle.Car
{
    public partial class DProduct
    {
        #region 私有方法

        /// <summary>
        /// Returns true when at least one row matches the brand and configuration code in dicParam;
        /// a COUNT(1) query always returns one row, so reading Rows[0][0] is safe when the query
        /// succeeds, and int.Parse turns the database number's text into an int.
        /// </summary>
        private bool CheckCarConfigExists(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            var parser = new SqlQueryParser();
            // WHERE 1 = 1 lets each optional filter below start with AND, whether or not any
            // filter before it was added.
            parser.Sql(@"SELECT COUNT(1) /*存在纪录行数*/
              FROM T_MDM_VE_CAR_CONFIG T
              WHERE 1 = 1")
                 .Sql("CAR_BRAND_CODE", "  AND T.CAR_BRAND_CODE = @CAR_BRAND_CODE")
                 .Sql("CAR_CONFIG_CODE", "    AND T.CAR_CONFIG_CODE = @CAR_CONFIG_CODE");
            // The transaction argument passed to Query is null here, not tran.
            DataTable dt = parser.Query(dicParam, null);
            return int.Parse(dt.Rows[0][0].ToString()) > 0;
        }

        /// <summary>
        /// Turns a comma-separated list into SQL string literals for an IN clause: each item is
        /// trimmed, its outer single quotes are stripped, inner quotes are doubled, and the result
        /// is wrapped in quotes. Example: "A, 'B',C'D" becomes 'A','B','C''D'. An empty string
        /// yields one empty literal, ''. Callers here check IsNullOrEmpty first, so null never
        /// reaches Split.
        /// </summary>
        private static string QuoteInList(string list)
        {
            // Trim('\'') removes only leading and trailing quotes, so an apostrophe inside an item
            // survives and is then doubled by Replace, which keeps the literal closed correctly.
            var items = list.Split(',')
                .Select(s => s.Trim().Trim('\'').Replace("'", "''"))
                .Select(s => "'" + s + "'");
            return string.Join(",", items);
        }
        #endregion

        #region 公共方法
        #region 更新车型配置
        /// <summary>
        /// 更新车型配置
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">需要修改车型配置的属性列表</param>
        /// <returns></returns>
        public string UpdateCarConfig(DbTransaction tran, IDictionary<string, string> dicParam)
        {

            // Optional keys may be left out, but a key that is present must not be empty, because
            // its SET fragment would otherwise write an empty value into a code or status column.
            // Keys such as PNAME or BARCODE are not checked this way and may be set to empty.
            if (dicParam.ContainsKey("CAR_CONFIG_CODE"))
            {
                if (string.IsNullOrEmpty(dicParam["CAR_CONFIG_CODE"]))
                {
                    throw new DataAccessException("车型配置编码为空，不合法！");
                }
            }
            if (dicParam.ContainsKey("SUPPLY_STATUS"))
            {
                if (string.IsNullOrEmpty(dicParam["SUPPLY_STATUS"]))
                {
                    throw new DataAccessException("供应状态为空，不合法！");
                }
            }

            if (dicParam.ContainsKey("CAR_BRAND_CODE"))
            {
                if (string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
                {
                    throw new DataAccessException("品牌为空，不合法！");
                }
            }

            if (dicParam.ContainsKey("CONFIG_CODE"))
            {
                if (string.IsNullOrEmpty(dicParam["CONFIG_CODE"]))
                {
                    throw new DataAccessException("配置代码为空，不合法！");
                }
            }

            // CAR_CONFIG_ID and UPDATE_CONTROL_ID are both required: together they form the WHERE
            // clause, and without them the UPDATE could match the wrong rows.
            if ((!dicParam.ContainsKey("CAR_CONFIG_ID")) || (string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"])))
            {
                throw new DataAccessException("车型配置ID为空，不合法！");
            }

            // UPDATE_CONTROL_ID must be the value the caller last read; if another update has
            // changed it since, the WHERE clause below matches nothing.
            if ((!dicParam.ContainsKey("UPDATE_CONTROL_ID")) || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("并发控制字段为空！");
            }

            // Each SET fragment ends with a comma and is added only when its key is present, so
            // the column list grows with the dictionary. The fixed final assignment to
            // UPDATE_CONTROL_ID carries no comma, which keeps the list valid however many optional
            // columns come before it.
            var parser = new SqlQueryParser();
            parser.Sql("UPDATE T_MDM_VE_CAR_CONFIG SET ");
            if (dicParam.ContainsKey("CAR_CONFIG_CODE")) parser.Sql("CAR_CONFIG_CODE", "  CAR_CONFIG_CODE=@CAR_CONFIG_CODE /*车型配置编码(18位码)*/,");
            if (dicParam.ContainsKey("PNAME")) parser.Sql("PNAME", "  PNAME=@PNAME /*14位车型码*/,");
            if (dicParam.ContainsKey("DFL_PRODUCT_CODE")) parser.Sql("DFL_PRODUCT_CODE", "  DFL_PRODUCT_CODE=@DFL_PRODUCT_CODE /*DFL产品明细代码*/,");
            if (dicParam.ContainsKey("PDI_FLAG")) parser.Sql("PDI_FLAG", "      PDI_FLAG=@PDI_FLAG /*PDI标示*/,");
            if (dicParam.ContainsKey("POWER_TYPE")) parser.Sql("POWER_TYPE", "      POWER_TYPE=@POWER_TYPE /*动力类型*/,");
            if (dicParam.ContainsKey("SUPPLY_STATUS")) parser.Sql("SUPPLY_STATUS", "      SUPPLY_STATUS=@SUPPLY_STATUS /*供应状态*/,");
            if (dicParam.ContainsKey("CONFIG_CODE")) parser.Sql("CONFIG_CODE", "      CONFIG_CODE=@CONFIG_CODE /*配置代码*/,");
            if (dicParam.ContainsKey("COMPACT_VEHICLE")) parser.Sql("COMPACT_VEHICLE", "      COMPACT_VEHICLE=@COMPACT_VEHICLE /*契约车种*/,");
            if (dicParam.ContainsKey("ADAPT_CLIMATE")) parser.Sql("ADAPT_CLIMATE", "      ADAPT_CLIMATE=@ADAPT_CLIMATE /*适用气候*/,");
            if (dicParam.ContainsKey("BARCODE")) parser.Sql("BARCODE", "      BARCODE=@BARCODE /*条形码*/,");
            if (dicParam.ContainsKey("ADD_STATUS")) parser.Sql("ADD_STATUS", "      ADD_STATUS=@ADD_STATUS /*附加状态*/,");
            // The caller's USER_ID key writes the MODIFIER column, not a column named USER_ID.
            if (dicParam.ContainsKey("USER_ID")) parser.Sql("USER_ID", "      MODIFIER=@USER_ID /*最后更新人员*/,");
            // LAST_UPDATED_DATE is set to the database clock on every update, whichever keys were
            // supplied.
            parser.Sql("      LAST_UPDATED_DATE=SYSDATE,");
            if (dicParam.ContainsKey("IS_ENABLE")) parser.Sql("IS_ENABLE", "      IS_ENABLE=@IS_ENABLE /*是否可用*/,");
            if (dicParam.ContainsKey("SPEED_TYPE")) parser.Sql("SPEED_TYPE", "      SPEED_TYPE=@SPEED_TYPE /*变速箱类型*/,");
            if (dicParam.ContainsKey("STD_CAR_TYPE")) parser.Sql("STD_CAR_TYPE", "      STD_CAR_TYPE=@STD_CAR_TYPE /*国标车型首部*/,");
            if (dicParam.ContainsKey("SPECIAL_FLAG")) parser.Sql("SPECIAL_FLAG", "      SPECIAL_FLAG=@SPECIAL_FLAG /*国标车型后部*/,");
            if (dicParam.ContainsKey("IS_HIDE")) parser.Sql("IS_HIDE", "      IS_HIDE=@IS_HIDE /*是否隐藏*/,");
            if (dicParam.ContainsKey("CAR_PUSH")) parser.Sql("CAR_PUSH", "      CAR_PUSH =@CAR_PUSH/*排量*/,");
            if (dicParam.ContainsKey("LET_STANDARD")) parser.Sql("LET_STANDARD", "      LET_STANDARD=@LET_STANDARD /*排放标准*/,");
            if (dicParam.ContainsKey("IS_NEW_CAR")) parser.Sql("IS_NEW_CAR", "      IS_NEW_CAR=@IS_NEW_CAR /*是否新车型*/,");
            if (dicParam.ContainsKey("ORDER_NO")) parser.Sql("ORDER_NO", "      ORDER_NO          = @ORDER_NO,");
            if (dicParam.ContainsKey("CAR_CONFIG_CN")) parser.Sql("CAR_CONFIG_CN", "  CAR_CONFIG_CN = @CAR_CONFIG_CN ,");
            // The comma here comes before the SQL comment rather than after it; the fragment is
            // still valid because the comment is ignored.
            if (dicParam.ContainsKey("CCC_ATTEST")) parser.Sql("CCC_ATTEST", "   CCC_ATTEST=@CCC_ATTEST,/*CCC认证*/");
            // Every successful update stores a new SYS_GUID() in UPDATE_CONTROL_ID. A second
            // writer still holding the old id then updates zero rows, and the count check below
            // turns that into a ConcurrencyException.
            parser.Sql("      UPDATE_CONTROL_ID=SYS_GUID() /*并发控制字段*/");
            parser.Sql("       WHERE 1=1");
            // Both keys were checked above, so both conditions are always part of the WHERE clause
            // and the statement targets one row at one version.
            parser.Sql("CAR_CONFIG_ID", "       AND CAR_CONFIG_ID=@CAR_CONFIG_ID ");
            parser.Sql("UPDATE_CONTROL_ID", "       AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");

            // num is the number of affected rows. Zero means either that no row has this id or
            // that its control id no longer matches; both cases raise ConcurrencyException, and
            // the surrounding transaction is left for the caller to handle.
            int num = parser.Update(dicParam, tran);
            if (num <= 0)
            {
                throw new ConcurrencyException("更新车型配置失败！");
            }
            // Success is reported as the fixed string "1"; every failure path throws instead of
            // returning.
            return "1";
        }

        /// <summary>
        /// Same count as CheckCarConfigExists but leaves out the row with the given CAR_CONFIG_ID,
        /// so an existing configuration can keep its own code while a clash with any other row is
        /// still found. Example: rows 10 and 11 share code X; with id 10 the count is 1 and the
        /// method returns true.
        /// </summary>
        private bool CheckOtherCarConfigExists(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            var parser = new SqlQueryParser();
            // The transaction argument passed to Query is null here as well, not tran.
            parser.Sql(@"SELECT COUNT(1) /*存在纪录行数*/
                FROM T_MDM_VE_CAR_CONFIG T
                WHERE 1 = 1")
                   .Sql("CAR_CONFIG_ID", "    AND CAR_CONFIG_ID<>@CAR_CONFIG_ID")
                   .Sql("CAR_BRAND_CODE", "    AND T.CAR_BRAND_CODE = @CAR_BRAND_CODE")
                   .Sql("CAR_CONFIG_CODE", "    AND T.CAR_CONFIG_CODE=@CAR_CONFIG_CODE");
            DataTable dt = parser.Query(dicParam, null);
            return int.Parse(dt.Rows[0][0].ToString()) > 0;
        }
        #endregion

        #region 获取车型配置价格

        /// <summary>
        /// 获取车型配置价格
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicData">需要查询的属性</param>
        /// <returns>车型配置价格</returns>
        public DataTable QueryCarConfigPrice(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // The statement is built in order: fixed SELECT and joins, optional price and dealer
            // join conditions, WHERE filters, then ORDER BY. Anything added to the join part has
            // to go before the WHERE line below, or the SQL will not parse.
            var parser = new SqlQueryParser();


            // A is the configuration view and C the base table, joined only for CREATED_DATE. The
            // LEFT JOIN keeps configurations that have no enabled price row; their CAR_COST,
            // DLR_PUR_PRICE and CAR_SALE_PRICE come back null. DECODE maps IS_ENABLE '0' and '1'
            // to text and gives null for any other value. SPECIAL_FLAG is selected twice.
            parser.Sql(@"SELECT A.CAR_BRAND_CODE, /* 品牌*/
                                  A.CAR_BRAND_CN  /*品牌中文名称*/,
                                  A.CAR_SERIES_ID, /*车系ID*/
                                  A.CAR_SERIES_CODE, /*车系编码*/
                                  A.CAR_SERIES_CN, /*车系中文名称*/
                                  A.CAR_SERIES_EN, /*车系英文名称*/
                                  A.CAR_SERIES_CNCODE, /*车系编码中文*/
                                  A.BASE_SERIES_ID, /*基准车系ID*/
                                  A.BASE_SERIES_CODE, /*基准车系编码*/
                                  A.BASE_CAR_SERIES_CN, /*基准车系中文名称*/
                                  A.BASE_CAR_SERIES_EN, /* 基准车系英文名称*/
                                  A.BASE_CAR_SERIES_CNCODE, /* 基准车系编码中文*/
                                  A.LARGE_CAR_TYPE_ID /*车型大类ID*/,
                                  A.LARGE_CAR_TYPE_CODE /*车型大类编码*/,
                                  A.LARGE_CAR_TYPE_CN /*车型大类中文名称*/,
                                  A.LARGE_CAR_TYPE_EN /*车型大类英文名称*/,
                                  A.STD_CAR_ID /*车型中类ID*/,
                                  A.STD_CAR_CODE /*车型中类编码*/,
                                  A.STD_CAR_CN /*车型中类中文名称*/,
                                  A.STD_CAR_EN /*车型中类英文名称*/,
                                  A.STD_CAR_TYPE_DESC /*车型中类描述*/,
                                  A.SPECIAL_FLAG /*排放标准*/,
                                  A.SMALL_CAR_TYPE_ID, /*车型小类ID*/
                                  A.SMALL_CAR_TYPE_CODE, /*车型小类编码*/
                                  A.SMALL_CAR_TYPE_CN, /* 车型小类中文名称*/
                                  A.SMALL_CAR_TYPE_EN, /*车型小类英文名称*/
                                  A.CAR_CONFIG_ID /*车型配置ID*/,
                                  A.CAR_CONFIG_CODE /*车型配置编码(18位码)*/,
                                  A.CAR_CONFIG_CN /*车型配置中文名*/,
                                  A.PNAME /*14位车型码*/,
                                  A.DFL_PRODUCT_CODE /*DFL产品明细代码*/,
                                  A.PDI_FLAG /*PDI标示*/,
                                  A.PDI_FLAG_CN /*PDI标示*/,
                                  A.CAR_CLASS /*车种*/,
                                  A.POWER_TYPE /*动力类型*/,
                                  A.POWER_TYPE_CN /*动力类型中文*/,
                                  A.SUPPLY_STATUS /*供应状态*/,
                                  A.SUPPLY_STATUS_CN /*供应状态中文*/,
                                  A.OLD_CAR_TYPE_CODE /*旧车型码*/,
                                  A.CONFIG_CODE /*配置代码*/,
                                  A.COMPACT_VEHICLE /*契约车种*/,
                                  A.ADAPT_CLIMATE /*适用气候*/,
                                  A.ADAPT_CLIMATE_CN /*适用气候中文*/,
                                  A.BARCODE /*条形码*/,
                                  A.FACTORY_CODE /*制造工厂*/,
                                  A.ENGINEER_TYPE /*制造类别*/,
                                  A.ADD_STATUS /*附加状态*/,
                                  A.ADD_STATUS_CN /*附加状态中文*/,
                                  A.IS_ENABLE /*是否可用*/,
                                  DECODE(A.IS_ENABLE,'0','停用','1','启用') IS_ENABLE_CN /*是否可用*/,
                                  A.SPEED_TYPE /*变速箱类型*/,
                                  A.SPEED_TYPE_CN /*变速箱类型中文*/,
                                  A.STD_CAR_TYPE /*国标车型首部*/,
                                  A.SPECIAL_FLAG /*国标车型后部*/,
                                  A.IS_HIDE /*是否隐藏*/,
                                  A.IS_HIDE_CN /*是否隐藏中文*/,
                                  A.CAR_PUSH /*排量*/,
                                  A.LET_STANDARD /*排放标准*/,
                                  A.LET_STANDARD_CN /*排放标准中文*/,
                                  A.IS_NEW_CAR /*是否新车型*/,
                                  A.IS_NEW_CAR_CN /*是否新车型中文*/,
                                  A.UPDATE_CONTROL_ID /*并发控制字段*/,
                                  A.ORDER_NO /*排列顺序*/,
                                  B.CAR_COST/*成本价*/,
                                  B.DLR_PUR_PRICE/*专营店采购价格*/,
                                  B.CAR_SALE_PRICE/*市场指导价格*/,
                                  A.MODIFY_DATE /*维护时间*/,
       C.CREATED_DATE
  FROM V_VE_BASE_CARTYPECONFIG A
  INNER JOIN T_MDM_VE_CAR_CONFIG C ON C.CAR_CONFIG_ID=A.CAR_CONFIG_ID
                                  LEFT JOIN T_MDM_VE_CAR_CONFIG_PRICE B ON A.CAR_CONFIG_ID=B.CAR_CONFIG_ID AND B.IS_ENABLE='1' ");

            // This condition is added directly after the LEFT JOIN's ON clause, so with IS_PV =
            // "1" it limits which price rows join rather than which configurations are returned;
            // configurations without a HOST price still appear, with null prices.
            if (!(string.IsNullOrEmpty(dicData.SafeGet("IS_PV"))))
            {
                if (dicData.SafeGet("IS_PV") == "1")
                {
                    parser.Sql(" and b.dlr_id='HOST'");
                }
            }
            // The dealer join needs both IS_USER_LIMIT = "1" and a non-empty DLR_ID. Because it is
            // an INNER JOIN, only configurations linked to that dealer in the organisation table
            // are returned.
            if (!string.IsNullOrEmpty(dicData.SafeGet("IS_USER_LIMIT")))
            {
                if ((!string.IsNullOrEmpty(dicData.SafeGet("DLR_ID"))) && dicData.SafeGet("IS_USER_LIMIT") == "1")
                {
                    parser.Sql("DLR_ID", "  inner join T_VE_DB_VE_ORG_CAR_CONFIG cc on cc.car_config_id=a.CAR_CONFIG_ID and cc.dlr_id= @DLR_ID ");
                }
            }
            // From here on, the single-value filters take their values from @ placeholders bound
            // from dicData when Query runs, while the _LIST filters put their values into the SQL
            // text as literals.
            parser.Sql(@"         WHERE 1 = 1 ")
                .Sql("CAR_BRAND_CODE", "          AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE");
            // The brand list is passed to StringHelper.GetQueryConditionUseOr instead of
            // QuoteInList, so its format and splitting follow that helper.
            if (dicData.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE_LIST"]))
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_BRAND_CODE_LIST"], "A.CAR_BRAND_CODE", 600));
            }
            parser.Sql("BASE_SERIES_ID", "          AND A.BASE_SERIES_ID = @BASE_SERIES_ID");

            if (dicData.ContainsKey("BASE_SERIES_ID_LIST") && !string.IsNullOrEmpty(dicData["BASE_SERIES_ID_LIST"]))
            {
                // A scalar filter and its _LIST counterpart can both apply, and they are joined
                // with AND. Example: BASE_SERIES_ID = 5 with BASE_SERIES_ID_LIST = "5,6" returns
                // only series 5, while BASE_SERIES_ID_LIST = "6,7" returns nothing.
                parser.Sql("          AND A.BASE_SERIES_ID IN (" + QuoteInList(dicData["BASE_SERIES_ID_LIST"]) + ")");
            }

            // CAR_SERIES_ID is not bound as a single parameter; its value goes through the same
            // OR-condition helper as the list keys, so it can also hold several ids.
            if (dicData.ContainsKey("CAR_SERIES_ID") && !string.IsNullOrEmpty(dicData["CAR_SERIES_ID"]))
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_SERIES_ID"].ToString(), "A.CAR_SERIES_ID", 600));
            }
            if (dicData.ContainsKey("CAR_SERIES_ID_LIST") && !string.IsNullOrEmpty(dicData["CAR_SERIES_ID_LIST"]))
            {
                parser.Sql("          AND A.CAR_SERIES_ID IN (" + QuoteInList(dicData["CAR_SERIES_ID_LIST"]) + ")");
            }
            parser.Sql("STD_CAR_ID", "          AND A.STD_CAR_ID = @STD_CAR_ID");

            if (dicData.ContainsKey("STD_CAR_ID_LIST") && !string.IsNullOrEmpty(dicData["STD_CAR_ID_LIST"]))
            {
                parser.Sql("          AND A.STD_CAR_ID IN (" + QuoteInList(dicData["STD_CAR_ID_LIST"]) + ")");
            }
            parser.Sql("LARGE_CAR_TYPE_ID", "          AND A.LARGE_CAR_TYPE_ID = @LARGE_CAR_TYPE_ID");
            if (dicData.ContainsKey("LARGE_CAR_TYPE_ID_LIST") && !string.IsNullOrEmpty(dicData["LARGE_CAR_TYPE_ID_LIST"]))
            {
                parser.Sql("          AND A.LARGE_CAR_TYPE_ID IN (" + QuoteInList(dicData["LARGE_CAR_TYPE_ID_LIST"]) + ")");
            }
            // Only this LIKE filter is guarded by a ContainsKey and empty check; the other Like
            // calls are passed their key without one.
            if (dicData.ContainsKey("SMALL_CAR_TYPE_CN") && !string.IsNullOrEmpty(dicData["SMALL_CAR_TYPE_CN"]))
            {
                parser.Like("SMALL_CAR_TYPE_CN", "  AND     A.SMALL_CAR_TYPE_CN  LIKE @SMALL_CAR_TYPE_CN");
            }
            parser.Sql("CAR_CONFIG_ID", "          AND A.CAR_CONFIG_ID = @CAR_CONFIG_ID");
            if (dicData.ContainsKey("CAR_CONFIG_ID_LIST") && !string.IsNullOrEmpty(dicData["CAR_CONFIG_ID_LIST"]))
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_CONFIG_ID_LIST"], "A.CAR_CONFIG_ID", 600));
            }
            parser.Sql("SMALL_CAR_TYPE_ID", "          AND A.SMALL_CAR_TYPE_ID = @SMALL_CAR_TYPE_ID");
            if (dicData.ContainsKey("SMALL_CAR_TYPE_ID_LIST") && !string.IsNullOrEmpty(dicData["SMALL_CAR_TYPE_ID_LIST"]))
            {
                parser.Sql("          AND A.SMALL_CAR_TYPE_ID IN (" + QuoteInList(dicData["SMALL_CAR_TYPE_ID_LIST"]) + ")");
            }
            parser.Like("SMALL_CAR_TYPE_CODE", "          AND A.SMALL_CAR_TYPE_CODE LIKE @SMALL_CAR_TYPE_CODE");
            parser.Sql("CAR_CONFIG_CODE", "          AND A.CAR_CONFIG_CODE = @CAR_CONFIG_CODE");
            if (dicData.ContainsKey("CAR_CONFIG_CODE_LIST") && !string.IsNullOrEmpty(dicData["CAR_CONFIG_CODE_LIST"]))
            {
                parser.Sql("          AND A.CAR_CONFIG_CODE IN (" + QuoteInList(dicData["CAR_CONFIG_CODE_LIST"]) + ")");
            }
            parser.Like("CAR_CONFIG_CN", "          AND A.CAR_CONFIG_CN LIKE @CAR_CONFIG_CN");

            parser.Sql("PNAME", "          AND A.PNAME = @PNAME");
            parser.Sql("DFL_PRODUCT_CODE", "          AND A.DFL_PRODUCT_CODE = @DFL_PRODUCT_CODE");
            if (dicData.ContainsKey("DFL_PRODUCT_CODE_LIST") && !string.IsNullOrEmpty(dicData["DFL_PRODUCT_CODE_LIST"]))
            {
                parser.Sql("          AND A.DFL_PRODUCT_CODE IN (" + QuoteInList(dicData["DFL_PRODUCT_CODE_LIST"]) + ")");
            }
            parser.Sql("SUPPLY_STATUS", "          AND A.SUPPLY_STATUS = @SUPPLY_STATUS");
            if (dicData.ContainsKey("SUPPLY_STATUS_LIST") && !string.IsNullOrEmpty(dicData["SUPPLY_STATUS_LIST"]))
            {
                parser.Sql("          AND A.SUPPLY_STATUS IN (" + QuoteInList(dicData["SUPPLY_STATUS_LIST"]) + ")");
            }


            parser.Sql("CONFIG_CODE", "          AND A.CONFIG_CODE = @CONFIG_CODE");
            if (dicData.ContainsKey("CONFIG_CODE_LIST") && !string.IsNullOrEmpty(dicData["CONFIG_CODE_LIST"]))
            {
                parser.Sql("          AND A.CONFIG_CODE IN (" + QuoteInList(dicData["CONFIG_CODE_LIST"]) + ")");
            }
            parser.Sql("ADAPT_CLIMATE", "          AND A.ADAPT_CLIMATE = @ADAPT_CLIMATE");
            if (dicData.ContainsKey("ADAPT_CLIMATE_LIST") && !string.IsNullOrEmpty(dicData["ADAPT_CLIMATE_LIST"]))
            {
                parser.Sql("          AND A.ADAPT_CLIMATE IN (" + QuoteInList(dicData["ADAPT_CLIMATE_LIST"]) + ")");
            }
            parser.Sql("BARCODE", "          AND A.BARCODE = @BARCODE");
            if (dicData.ContainsKey("BARCODE_LIST") && !string.IsNullOrEmpty(dicData["BARCODE_LIST"]))
            {
                parser.Sql("          AND A.BARCODE IN (" + QuoteInList(dicData["BARCODE_LIST"]) + ")");
            }

            // The factory code list filter is added before the scalar FACTORY_CODE filter, unlike
            // the other pairs; since both are ANDed, the order does not change the result.
            if (dicData.ContainsKey("FACTORY_CODE_LIST") && !string.IsNullOrEmpty(dicData["FACTORY_CODE_LIST"]))
            {
                parser.Sql("          AND A.FACTORY_CODE IN( " + QuoteInList(dicData["FACTORY_CODE_LIST"]) + ")");
            }
            parser.Sql("FACTORY_CODE", "          AND A.FACTORY_CODE = @FACTORY_CODE ");
            parser.Sql("IS_ENABLE", "          AND A.IS_ENABLE = @IS_ENABLE");
            parser.Sql("POWER_TYPE", "          AND A.POWER_TYPE = @POWER_TYPE");
            if (dicData.ContainsKey("POWER_TYPE_LIST") && !string.IsNullOrEmpty(dicData["POWER_TYPE_LIST"]))
            {
                parser.Sql("          AND A.POWER_TYPE IN (" + QuoteInList(dicData["POWER_TYPE_LIST"]) + ")");
            }


            parser.Sql("LET_STANDARD", "          AND A.LET_STANDARD = @LET_STANDARD");
            if (dicData.ContainsKey("LET_STANDARD_LIST") && !string.IsNullOrEmpty(dicData["LET_STANDARD_LIST"]))
            {
                parser.Sql("          AND A.LET_STANDARD IN (" + QuoteInList(dicData["LET_STANDARD_LIST"]) + ")");
            }
            parser.Sql("SPEED_TYPE", "          AND A.SPEED_TYPE = @SPEED_TYPE");
            if (dicData.ContainsKey("SPEED_TYPE_LIST") && !string.IsNullOrEmpty(dicData["SPEED_TYPE_LIST"]))
            {
                parser.Sql("          AND A.SPEED_TYPE IN (" + QuoteInList(dicData["SPEED_TYPE_LIST"]) + ")");
            }
            // The date bounds read dicData text as YYYY/MM/DD. A BEGIN date counts from midnight
            // of that day onward, and an END date uses < TO_DATE(...)+1, so the whole end day is
            // included. Example: with END set to day D, a row created at 23:59 on D matches, and
            // one created at 00:00 on D+1 does not. Created dates come from C, updated dates from
            // the view's MODIFY_DATE.
            parser.Sql("CAR_PUSH", "          AND A.CAR_PUSH =@CAR_PUSH")

                .Sql("CREATED_DATE_BEGIN", " AND C.CREATED_DATE >= TO_DATE(@CREATED_DATE_BEGIN,'YYYY/MM/DD') ")

                .Sql("CREATED_DATE_END", " AND C.CREATED_DATE < TO_DATE(@CREATED_DATE_END,'YYYY/MM/DD')+1")

                .Sql("UPDATED_DATE_BEGIN", " AND A.MODIFY_DATE >= TO_DATE(@UPDATED_DATE_BEGIN,'YYYY/MM/DD') ")

                .Sql("UPDATED_DATE_END", " AND A.MODIFY_DATE < TO_DATE(@UPDATED_DATE_END,'YYYY/MM/DD')+1")


                .Sql(@"           ORDER BY A.CAR_BRAND_CODE,A.CAR_SERIES_ORDER_NO,A.BASE_SERIES_ID,ORDER_NO
                        ");

            // The finished statement runs with dicData as the source of the @ parameter values,
            // inside the caller's transaction.
            return parser.Query(dicData, tran);
        }
        #endregion
        #endregion

    }


}
