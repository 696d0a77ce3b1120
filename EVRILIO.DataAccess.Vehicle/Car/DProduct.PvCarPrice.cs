/*
 * Reads and writes vehicle configuration price rows and dealer subsidy rows through
 * SqlQueryParser. Each method takes a transaction and a string dictionary whose keys name the @
 * parameters of the SQL it builds. The add methods validate the dictionary, reject a duplicate
 * enabled row with a count query, then insert under a fresh GUID that is written back into the
 * dictionary and returned. The price update first copies the current row into the same table as a
 * disabled row, then changes the live row only if the caller's UPDATE_CONTROL_ID still matches.
 * The queries read enabled rows and, for price history, union them with the disabled copies.
 */
using EVRILIO.Tools;
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using VELTALIX.TEC.Data;
using EVRILIO.DataAccess.Common;

namespace EVRILIO.DataAccess.Vehicle.Car
{
    public partial class DProduct
    {

        /// <summary>
        /// 车辆配置价格
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string AddPvCarPrice(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            IDictionary<string, object> dicHistoryData = new Dictionary<string, object>(); //存储历史数据
            // The GUID becomes the new row's CAR_CONFIG_PRICE_ID and is also the return value, so
            // callers can find the row they just created.
            string strCarPriceID = StringHelper.GetGUID();//流水号
            double temp = 0;//用于判断输入的数字
            // Writing the ID into the caller's dictionary is how the INSERT below binds
            // @CAR_CONFIG_PRICE_ID, and the caller still holds this added key after the call
            // returns.
            dicParam["CAR_CONFIG_PRICE_ID"] = strCarPriceID;
            if (dicParam == null) { throw new DataAccessException("传入的参数为空！"); }
            // CAR_CONFIG_ID and CAR_BRAND_CODE are required because both the duplicate check and
            // the insert key on them. A missing key or an empty string stops the add before any
            // SQL runs.
            if (!dicParam.ContainsKey("CAR_CONFIG_ID") || string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                throw new DataAccessException("传入的CAR_CONFIG_ID参数为空！");
            }
            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("传入的CAR_BRAND_CODE参数为空！");
            }
            // The four price fields are optional. When one is present, its trimmed text only has
            // to parse as a double: "12.5" passes, while "abc" throws DataAccessException. temp
            // receives the parsed number but is not read afterwards.
            if (dicParam.ContainsKey("BAIL")) //保证金
            {
                if (!double.TryParse(dicParam["BAIL"].ToString().Trim(), out temp))
                {
                    throw new DataAccessException("传入的BAIL参数必须大于0！");
                }
            }
            if (dicParam.ContainsKey("DLR_PUR_PRICE")) //专营店采购价格
            {
                if (!double.TryParse(dicParam["DLR_PUR_PRICE"].ToString().Trim(), out temp))
                {
                    throw new DataAccessException("传入的DLR_PUR_PRICE参数必须大于0！");
                }
            }
            if (dicParam.ContainsKey("CAR_SALE_PRICE")) //最终用户价格
            {
                if (!double.TryParse(dicParam["CAR_SALE_PRICE"].ToString().Trim(), out temp))
                {
                    throw new DataAccessException("传入的CAR_SALE_PRICE参数必须大于0！");
                }
            }
            if (dicParam.ContainsKey("CAR_COST")) //主机厂成本价
            {
                if (!double.TryParse(dicParam["CAR_COST"].ToString().Trim(), out temp))
                {
                    throw new DataAccessException("传入的CAR_COST参数必须大于0！");
                }
            }

            //判断主键是否已存在
            SqlQueryParser sqlParser_count = new SqlQueryParser();
            // Counts enabled rows for the same configuration and for the dealer that
            // f_cyvatra_get_brand_oem derives from the brand code. The INSERT uses the same
            // expression for DLR_ID, so a second enabled price for one configuration and dealer is
            // refused.
            sqlParser_count.Sql(@"SELECT COUNT(1) /*检查是否存在*/
                FROM T_MDM_VE_CAR_CONFIG_PRICE T
                WHERE T.IS_ENABLE = '1'");
            sqlParser_count.Sql("CAR_CONFIG_ID", "  AND T.CAR_CONFIG_ID = @CAR_CONFIG_ID", DbDataType.VarChar);
            sqlParser_count.Sql("CAR_BRAND_CODE", " AND T.DLR_ID = f_cyvatra_get_brand_oem(@CAR_BRAND_CODE)", DbDataType.VarChar);
            DataTable dt_result = sqlParser_count.Query(dicParam, null);
            // COUNT always returns exactly one row, so Rows[0][0] holds the count, and any value
            // above zero means a matching enabled row already exists.
            if (int.Parse(dt_result.Rows[0][0].ToString()) > 0) //存在则不允许添加
            {
                throw new DataAccessException("该车型销售价格设置数据已存在！");
            }
            dicParam["CAR_CONFIG_PRICE_ID"] = strCarPriceID;
            // CREATOR and MODIFIER both take @USER_ID, and both timestamps come from the database
            // clock through SYSDATE. The row starts enabled with IS_ENABLE '1', and
            // UPDATE_CONTROL_ID gets a fresh SYS_GUID that later updates must present. The
            // trailing names are the dictionary keys bound as parameters.
            int count = SqlQueryParser.Update(@"INSERT INTO T_MDM_VE_CAR_CONFIG_PRICE (
                          CAR_CONFIG_PRICE_ID /*车辆销售价格ID*/,
                          CAR_CONFIG_ID /*车型配置ID*/,
                          DLR_ID /*专营店编码*/,
                          CAR_CONFIG_CODE /*车型配置编码(18位码)*/,
                          BAIL /*保证金*/,
                          
                          CAR_BRAND_CODE /*品牌编码*/,
                          DLR_PUR_PRICE /*专营店采购价格*/,
                          CAR_SALE_PRICE /*最终用户价格*/,
                          CAR_COST /*主机厂成本价*/,
                          CREATOR /*创建人*/,
                          CREATED_DATE /*创建时间*/,
                          MODIFIER /*最后更新人员*/,
                          LAST_UPDATED_DATE /*最后更新时间*/,
                          IS_ENABLE /*是否可用*/,
                          UPDATE_CONTROL_ID /*并发控制字段*/
                          )
                          VALUES(@CAR_CONFIG_PRICE_ID,
                          @CAR_CONFIG_ID,
                          F_CYVATRA_GET_BRAND_OEM(@CAR_BRAND_CODE),
                          @CAR_CONFIG_CODE,
                          @BAIL,
                          
                          @CAR_BRAND_CODE,
                          @DLR_PUR_PRICE,
                          @CAR_SALE_PRICE,
                          @CAR_COST,
                          @USER_ID,
                          SYSDATE,
                          @USER_ID,
                          SYSDATE,
                          '1',
                          SYS_GUID()
                          )", dicParam, tran, "CAR_CONFIG_PRICE_ID", "CAR_CONFIG_ID", "CAR_CONFIG_CODE", "BAIL", "CAR_BRAND_CODE", "DLR_PUR_PRICE", "CAR_SALE_PRICE", "CAR_COST", "USER_ID");
            // A zero row count surfaces as ConcurrencyException, and the generated ID is not
            // returned.
            if (count <= 0)
            {
                throw new ConcurrencyException("新增主机厂车辆销售价格失败！");
            }

            return strCarPriceID;

        }


        /// <summary>
        /// 车辆销售价格修改
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string UpdatePvCarPrice(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The update checks the same four optional price fields as the add, and only tests
            // that each value present parses as a double.
            double temp = 0;//用于判断输入的数字
            if (dicParam.ContainsKey("BAIL")) //保证金
            {
                if (!double.TryParse(dicParam["BAIL"].ToString().Trim(), out temp))
                {
                    throw new DataAccessException("传入的BAIL参数必须为正整数！");
                }
            }
            if (dicParam.ContainsKey("DLR_PUR_PRICE")) //专营店采购价格
            {
                if (!double.TryParse(dicParam["DLR_PUR_PRICE"].ToString().Trim(), out temp))
                {
                    throw new DataAccessException("传入的DLR_PUR_PRICE参数必须为正整数！");
                }
            }
            if (dicParam.ContainsKey("CAR_SALE_PRICE")) //最终用户价格
            {
                if (!double.TryParse(dicParam["CAR_SALE_PRICE"].ToString().Trim(), out temp))
                {
                    throw new DataAccessException("传入的CAR_SALE_PRICE参数必须为正整数！");
                }
            }
            if (dicParam.ContainsKey("CAR_COST")) //主机厂成本价
            {
                if (!double.TryParse(dicParam["CAR_COST"].ToString().Trim(), out temp))
                {
                    throw new DataAccessException("传入的CAR_COST参数必须为正整数！");
                }
            }
            //查询修改的行数据保存到历史表中
            SqlQueryParser sqlParser_his = new SqlQueryParser();
            // Before the live row changes, a copy of it is inserted into the same table with a new
            // SYS_GUID as CAR_CONFIG_PRICE_ID, IS_ENABLE '0' and a new UPDATE_CONTROL_ID. The copy
            // keeps the old prices, MODIFIER and LAST_UPDATED_DATE, and QueryPvOldCarPrice lists
            // it as history. This step must run before the UPDATE, or the copy would hold the new
            // values.
            sqlParser_his.Sql(@"INSERT INTO T_MDM_VE_CAR_CONFIG_PRICE (
               CAR_CONFIG_PRICE_ID /*车辆销售价格ID*/,
               CAR_CONFIG_ID /*车型配置ID*/,
               DLR_ID /*专营店编码*/,
               CAR_CONFIG_CODE /*车型配置编码(18位码)*/,
               BAIL /*保证金*/,
               CURRENCY_TYPE /*货币类别*/,
               CAR_BRAND_CODE /*品牌编码*/,
               DLR_PUR_PRICE /*专营店采购价格*/,
               CAR_SALE_PRICE /*最终用户价格*/,
               CAR_COST /*主机厂成本价*/,
               CREATOR /*创建人*/,
               CREATED_DATE /*创建时间*/,
               MODIFIER /*最后更新人员*/,
               LAST_UPDATED_DATE /*最后更新时间*/,
               IS_ENABLE /*是否可用*/,
               SDP_USER_ID /*SDP用户ID*/,
               SDP_ORG_ID /*SDP组织ID*/,
               UPDATE_CONTROL_ID /*并发控制字段*/
               ) SELECT
               SYS_GUID() /*车辆销售价格ID*/,
               CAR_CONFIG_ID /*车型配置ID*/,
               DLR_ID /*专营店编码*/,
               CAR_CONFIG_CODE /*车型配置编码(18位码)*/,
               BAIL /*保证金*/,
               CURRENCY_TYPE /*货币类别*/,
               CAR_BRAND_CODE /*品牌编码*/,
               DLR_PUR_PRICE /*专营店采购价格*/,
               CAR_SALE_PRICE /*最终用户价格*/,
               CAR_COST /*主机厂成本价*/,
               CREATOR /*创建人*/,
               CREATED_DATE /*创建时间*/,
               MODIFIER /*最后更新人员*/,
               LAST_UPDATED_DATE /*最后更新时间*/,
               '0' /*是否可用*/,
               SDP_USER_ID /*SDP用户ID*/,
               SDP_ORG_ID /*SDP组织ID*/,
               SYS_GUID() /*并发控制字段*/
               FROM T_MDM_VE_CAR_CONFIG_PRICE A");

            // The WHERE clause binds the caller's CAR_CONFIG_PRICE_ID, so only the row being
            // edited is copied.
            sqlParser_his.Sql("CAR_CONFIG_PRICE_ID", "   WHERE A.CAR_CONFIG_PRICE_ID=@CAR_CONFIG_PRICE_ID", DbDataType.VarChar);
            int count1 = sqlParser_his.Update(dicParam, tran);

            if (count1 < 0)
            {
                throw new DataAccessException("保存历史车辆成本销售价格失败！");
            }

            SqlQueryParser sqlParser = new SqlQueryParser();
            // The keyed SET fragments end in commas, and the LAST_UPDATED_DATE and
            // UPDATE_CONTROL_ID assignments come last, with the final one carrying no comma, so
            // the SET list closes cleanly.
            sqlParser.Sql(@"UPDATE T_MDM_VE_CAR_CONFIG_PRICE SET");
            sqlParser.Sql("BAIL", "    BAIL=@BAIL /*保证金*/,", DbDataType.VarChar);
            sqlParser.Sql("DLR_PUR_PRICE", "    DLR_PUR_PRICE=@DLR_PUR_PRICE /*专营店采购价格*/,", DbDataType.VarChar);
            sqlParser.Sql("CAR_SALE_PRICE", "    CAR_SALE_PRICE=@CAR_SALE_PRICE /*最终用户价格*/,", DbDataType.VarChar);
            sqlParser.Sql("CAR_COST", "    CAR_COST=@CAR_COST /*主机厂成本价*/,", DbDataType.VarChar);
            // USER_ID becomes MODIFIER, so the live row records who made this change while the
            // history copy keeps the previous modifier.
            sqlParser.Sql("USER_ID", "    MODIFIER=@USER_ID /*最后更新人员*/,", DbDataType.VarChar);
            sqlParser.Sql(@"    LAST_UPDATED_DATE=SYSDATE,");
            // A new GUID is written on every update, which invalidates the token that any other
            // caller read earlier.
            sqlParser.Sql(@"    UPDATE_CONTROL_ID=SYS_GUID() /*并发控制字段*/");

            sqlParser.Sql("CAR_CONFIG_PRICE_ID", "    WHERE CAR_CONFIG_PRICE_ID=@CAR_CONFIG_PRICE_ID", DbDataType.VarChar);
            // This is optimistic concurrency: the row changes only if its UPDATE_CONTROL_ID still
            // equals the value the caller read, for example from QueryPvCarPrice, which returns
            // that column. If another update ran in between, the token no longer matches, zero
            // rows change and ConcurrencyException is thrown below.
            sqlParser.Sql("UPDATE_CONTROL_ID", "    AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID", DbDataType.VarChar);
            int count = sqlParser.Update(dicParam, tran);
            if (count <= 0)
            {
                throw new ConcurrencyException("更新主机厂车辆销售价格失败！");
            }
            // Success is reported as the fixed string "1", and failures surface only as
            // exceptions.
            return "1";
        }

        /// <summary>
        /// 查询车辆销售价格
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryPvCarPrice(DbTransaction tran, IDictionary<string, string> dicData)
        {
            SqlQueryParser sqlParser = new SqlQueryParser();
            // The inner join to V_VE_BASE_CARTYPECONFIG adds series, car-type and brand names. It
            // also drops price rows whose configuration is absent from that view.
            sqlParser.Sql(@"SELECT
               A.CAR_CONFIG_PRICE_ID /*车辆销售价格ID*/,
               A.CAR_CONFIG_ID /*车型配置ID*/,
               A.CAR_CONFIG_CODE /*车型配置编码(18位码)*/,
               A.BAIL /*保证金*/,
               A.CURRENCY_TYPE /*货币类别*/,
               A.CAR_BRAND_CODE /*品牌编码*/,
               A.DLR_PUR_PRICE /*专营店采购价格*/,
               A.CAR_SALE_PRICE /*最终用户价格*/,
               A.CAR_COST /*主机厂成本价*/,
               A.UPDATE_CONTROL_ID /*并发控制字段*/,
               E.CAR_SERIES_CNCODE /*车系名称&编码*/,
               E.BASE_CAR_SERIES_CNCODE /*基准车系名称&编码*/,
               E.SMALL_CAR_TYPE_CN /* 车型小类中文名称*/,
               E.SMALL_CAR_TYPE_CODE,
               A.CAR_BRAND_CODE /* 品牌*/,
               E.CAR_BRAND_CN /* 品牌中文名称*/,
               e.SUPPLY_STATUS_CN
               FROM T_MDM_VE_CAR_CONFIG_PRICE A
               INNER JOIN V_VE_BASE_CARTYPECONFIG E ON A.CAR_CONFIG_ID=E.CAR_CONFIG_ID
               WHERE 1=1");
            // The comma-separated lists become parameterized IN conditions through
            // AppendInCondition, which also writes one parameter per item into dicData.
            if (dicData.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE_LIST"]))
            {
                AppendInCondition(sqlParser, dicData, "CAR_BRAND_CODE_LIST", "A.CAR_BRAND_CODE");
            }
            if (dicData.ContainsKey("BASE_SERIES_ID_LIST") && !string.IsNullOrEmpty(dicData["BASE_SERIES_ID_LIST"]))
            {
                AppendInCondition(sqlParser, dicData, "BASE_SERIES_ID_LIST", "E.BASE_SERIES_ID");
            }
            // Results are limited to rows whose DLR_ID belongs to an enabled T_MDM_ORG_DLR entry
            // with COMP_TYPE 'P'. The IS_ENABLE='1' filter then excludes the history copies made
            // by UpdatePvCarPrice.
            sqlParser.Sql(@" AND A.DLR_ID IN (SELECT DLR_ID FROM T_MDM_ORG_DLR O WHERE O.IS_ENABLE='1' AND O.COMP_TYPE='P') ");
            sqlParser.Sql(@"  AND A.IS_ENABLE='1'");

            // Each single-value filter is added only when its key holds a non-empty value. An
            // empty dictionary therefore returns every enabled row that passes the fixed
            // conditions.
            if (dicData.ContainsKey("CAR_CONFIG_PRICE_ID") && !string.IsNullOrEmpty(dicData["CAR_CONFIG_PRICE_ID"]))
            {
                sqlParser.Sql("CAR_CONFIG_PRICE_ID", "  AND A.CAR_CONFIG_PRICE_ID=@CAR_CONFIG_PRICE_ID", DbDataType.VarChar);
            }
            if (dicData.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicData["CAR_CONFIG_ID"]))
            {
                sqlParser.Sql("CAR_CONFIG_ID", "  AND A.CAR_CONFIG_ID=@CAR_CONFIG_ID", DbDataType.VarChar);
            }
            if (dicData.ContainsKey("CAR_CONFIG_CODE") && !string.IsNullOrEmpty(dicData["CAR_CONFIG_CODE"]))
            {
                sqlParser.Sql("CAR_CONFIG_CODE", "  AND A.CAR_CONFIG_CODE=@CAR_CONFIG_CODE", DbDataType.VarChar);
            }
            if (dicData.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
            {
                sqlParser.Sql("CAR_BRAND_CODE", "  AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE", DbDataType.VarChar);
            }
            // SafeGet lets a missing SUPPLY_STATUS_LIST key count as empty.
            // StringHelper.GetQueryConditionUseOr builds the condition text against
            // e.supply_status from the list value.
            if (StringHelper.IsNullOrEmpty(dicData.SafeGet("SUPPLY_STATUS_LIST")) == false)
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicData["SUPPLY_STATUS_LIST"], "e.supply_status", 600));
            }
            DataTable dt = sqlParser.Query(dicData, tran);
            return dt;
        }

        private static void AppendInCondition(SqlQueryParser sqlParser, IDictionary<string, string> dicData, string key, string column)
        {
            List<string> values = new List<string>();
            foreach (string item in dicData[key].Split(','))
            {
                string value = item.Trim().Trim('\'').Trim();
                if (value.Length > 0)
                {
                    values.Add(value);
                }
            }
            // If nothing survives the cleanup, as with "," or "''", the method appends AND 1=0 so
            // the query returns no rows instead of producing an empty IN list, which SQL rejects.
            if (values.Count == 0)
            {
                sqlParser.Sql("  AND 1=0");
                return;
            }
            sqlParser.Sql("  AND " + column + " IN (");
            for (int i = 0; i < values.Count; i++)
            {
                // The generated names, such as CAR_BRAND_CODE_LIST_0, are stored in the caller's
                // dictionary so the later Query can bind them. An existing key with the same name
                // is overwritten.
                string paramName = key + "_" + i;
                dicData[paramName] = values[i];
                // The comma goes before every item except the first, which keeps the list well
                // formed for any number of items.
                sqlParser.Sql(paramName, (i > 0 ? "," : "") + "@" + paramName, DbDataType.VarChar);
            }
            sqlParser.Sql(")");
        }

       

        #region 主机厂老车型补贴价格

        /// <summary>
        /// 主机厂老车型补贴价格查询-明细
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryPvOldCarPrice(DbTransaction tran, IDictionary<string, string> dicData)
        {
            //查询条件没有专营店则默认为主机厂专营店编码
            if (!dicData.ContainsKey("DLR_ID"))
            {
                // Without a DLR_ID the query falls back to StaticConstant.MAIN_ID, and a present
                // but empty value is replaced in the same way. The default is written into the
                // caller's dictionary, so it remains there after the call.
                dicData.Add(new KeyValuePair<string, string>("DLR_ID", StaticConstant.MAIN_ID));
            }
            else if (string.IsNullOrEmpty(dicData["DLR_ID"].ToString()))
            {
                dicData["DLR_ID"] = StaticConstant.MAIN_ID;
            }
            SqlQueryParser sqlParser = new SqlQueryParser();
            // The first branch returns enabled prices, joined to the view so that only
            // configurations it contains appear. decode labels IS_ENABLE '1' with the
            // current-price text and any other value with the history text. EMP_NAME comes through
            // left joins from MODIFIER to account to employee, so rows without a matching account
            // still appear with a null name.
            sqlParser.Sql(@" SELECT A.CAR_SALE_PRICE,
                A.DLR_PUR_PRICE,
                A.CAR_COST,
                A.BAIL,
                A.CAR_CONFIG_ID,
                A.CAR_CONFIG_PRICE_ID,
                C.EMP_NAME,
                decode(A.IS_ENABLE, '1', '目前价格', '历史价格') as IS_ENABLE,
                a.LAST_UPDATED_DATE last_updated_date
                FROM T_MDM_VE_CAR_CONFIG_PRICE A
                LEFT JOIN T_MDM_ORG_ACCOUNT B ON A.MODIFIER = B.LOGIN_ID
                LEFT JOIN T_MDM_ORG_EMPLOYEE C ON B.EMP_ID = C.EMP_ID
                INNER JOIN V_VE_BASE_CARTYPECONFIG E ON A.CAR_CONFIG_ID=E.CAR_CONFIG_ID
                WHERE A.IS_ENABLE = '1'");

            if (dicData.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                sqlParser.Sql("DLR_ID", "  AND A.DLR_ID =@DLR_ID", DbDataType.VarChar);
            }
            if (dicData.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicData["CAR_CONFIG_ID"]))
            {
                sqlParser.Sql("CAR_CONFIG_ID", "  AND A.CAR_CONFIG_ID=@CAR_CONFIG_ID", DbDataType.VarChar);
            }
            // The second branch returns the disabled copies written by UpdatePvCarPrice, without
            // the view join. The dealer and configuration filters are appended again because each
            // UNION branch has its own WHERE clause. UNION also removes rows that are identical in
            // every selected column.
            sqlParser.Sql(@"UNION
                SELECT A.CAR_SALE_PRICE,
                A.DLR_PUR_PRICE,
                A.CAR_COST,
                A.BAIL,
                A.CAR_CONFIG_ID,
                A.CAR_CONFIG_PRICE_ID,
                C.EMP_NAME,
                decode(A.IS_ENABLE, '1', '目前价格', '历史价格') as IS_ENABLE,
                A.LAST_UPDATED_DATE last_updated_date
                FROM T_MDM_VE_CAR_CONFIG_PRICE A
                LEFT JOIN T_MDM_ORG_ACCOUNT B ON A.MODIFIER = B.LOGIN_ID
                LEFT JOIN T_MDM_ORG_EMPLOYEE C ON B.EMP_ID = C.EMP_ID
                WHERE A.IS_ENABLE = '0' ");

            if (dicData.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                sqlParser.Sql("DLR_ID", "  AND A.DLR_ID =@DLR_ID", DbDataType.VarChar);
            }
            if (dicData.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicData["CAR_CONFIG_ID"]))
            {
                sqlParser.Sql("CAR_CONFIG_ID", "  AND A.CAR_CONFIG_ID=@CAR_CONFIG_ID", DbDataType.VarChar);
            }

            // The ORDER BY applies to the whole union, so the most recently updated price comes
            // first, whether it is current or historical.
            sqlParser.Sql("ORDER BY LAST_UPDATED_DATE DESC");

            DataTable dt = sqlParser.Query(dicData, tran);
            return dt;
        }

        #endregion

        #region PV专营店车型补贴

        /// <summary>
        /// 专营店车型补贴-新增
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string AddDLRSubSidyPrice(DbTransaction tran, IDictionary<string, string> dicParam)
        {

            IDictionary<string, object> dicHistoryData = new Dictionary<string, object>(); //存储历史数据
            // The generated GUID is stored as DLR_SUBSIDY_ID. It serves as the ID of both the
            // subsidy row and its history row, and it is also returned.
            string strCarPriceID = StringHelper.GetGUID();//流水号
            dicParam["DLR_SUBSIDY_ID"] = strCarPriceID;
            double temp = 0;//用于判断输入的数字
            if (dicParam == null) { throw new DataAccessException("传入的参数为空！"); }
            if (!dicParam.ContainsKey("CAR_CONFIG_ID") || string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                throw new DataAccessException("传入的CAR_CONFIG_ID参数为空！");
            }
            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("传入的CAR_BRAND_CODE参数为空！");
            }
            // Unlike the price checks, these use double.Parse. A non-numeric value throws the
            // framework's FormatException rather than DataAccessException, a negative value throws
            // DataAccessException, and zero is accepted: "0" passes, while "-1" is refused.
            if (dicParam.ContainsKey("COUNTRY_SUBSIDY")) //国家补贴
            {
                if (double.Parse(dicParam["COUNTRY_SUBSIDY"].ToString().Trim()) < 0)
                {
                    throw new DataAccessException("传入的COUNTRY_SUBSIDY参数必须大于0！");
                }
            }
            if (dicParam.ContainsKey("AREA_SUBSIDY")) //地方补贴
            {
                if (double.Parse(dicParam["AREA_SUBSIDY"].ToString().Trim()) < 0)
                {
                    throw new DataAccessException("传入的AREA_SUBSIDY参数必须大于0！");
                }
            }
            if (dicParam.ContainsKey("OTHER_SUBSIDY")) //其他补贴
            {
                if (double.Parse(dicParam["OTHER_SUBSIDY"].ToString().Trim()) < 0)
                {
                    throw new DataAccessException("传入的OTHER_SUBSIDY参数必须大于0！");
                }
            }
            if (dicParam.ContainsKey("CAR_CONFIG_AMOUNT")) //车型价格
            {
                if (double.Parse(dicParam["CAR_CONFIG_AMOUNT"].ToString().Trim()) < 0)
                {
                    throw new DataAccessException("传入的CAR_CONFIG_AMOUNT参数必须大于0！");
                }
            }

            //判断主键是否已存在
            SqlQueryParser sqlParser_count = new SqlQueryParser();
            // Only one enabled subsidy row may exist per configuration and dealer. Unlike
            // AddPvCarPrice, this check takes DLR_ID directly from the dictionary instead of
            // deriving it from the brand code.
            sqlParser_count.Sql(@"SELECT COUNT(1) /*检查是否存在*/
                FROM T_VE_BU_DLR_SUBSIDY T
                WHERE T.IS_ENABLE = '1'");
            sqlParser_count.Sql("CAR_CONFIG_ID", "    AND T.CAR_CONFIG_ID = @CAR_CONFIG_ID", DbDataType.VarChar);
            sqlParser_count.Sql("DLR_ID", "    AND T.DLR_ID = @DLR_ID", DbDataType.VarChar);
            DataTable dt_result = sqlParser_count.Query(dicParam, null);
            // As with the price check, COUNT yields a single row, and a value above zero means an
            // enabled subsidy already exists for this configuration and dealer.
            if (int.Parse(dt_result.Rows[0][0].ToString()) > 0) //存在则不允许添加
            {
                throw new DataAccessException("专营店车型补贴数据已存在！");
            }

            //=====END 判断

            int count = SqlQueryParser.Update(@"INSERT INTO T_VE_BU_DLR_SUBSIDY (
                          DLR_SUBSIDY_ID /*专营店车型补贴ID*/,
                          CAR_CONFIG_ID /*车型配置ID*/,
                          DLR_ID /*专营店编码*/,
                          
                          CAR_BRAND_CODE /*品牌编码*/,
                          COUNTRY_SUBSIDY /*国家补贴*/,
                          AREA_SUBSIDY /*地方补贴*/,
                          OTHER_SUBSIDY /*其他补贴*/,
                          CAR_CONFIG_AMOUNT /*车型价格*/,
                          CREATOR /*创建人*/,
                          CREATED_DATE /*创建时间*/,
                          MODIFIER /*最后更新人员*/,
                          LAST_UPDATED_DATE /*最后更新时间*/,
                          IS_ENABLE /*是否可用*/,
                          UPDATE_CONTROL_ID /*并发控制字段*/
                          )
                          VALUES(@DLR_SUBSIDY_ID,
                          @CAR_CONFIG_ID,
                          @DLR_ID,
                          @CAR_BRAND_CODE,
                          @COUNTRY_SUBSIDY,
                          @AREA_SUBSIDY,
                          @OTHER_SUBSIDY,
                          @CAR_CONFIG_AMOUNT,
                          @USER_ID,
                          SYSDATE,
                          @USER_ID,
                          SYSDATE,
                          '1',
                          SYS_GUID()
                          )", dicParam, tran, "DLR_SUBSIDY_ID", "CAR_CONFIG_ID", "DLR_ID", "CAR_BRAND_CODE", "COUNTRY_SUBSIDY", "AREA_SUBSIDY", "OTHER_SUBSIDY", "CAR_CONFIG_AMOUNT", "USER_ID");

            //插入补贴金额明细
            count = SqlQueryParser.Update(@"INSERT INTO T_VE_BU_DLR_SUBSIDY_HISTORY (
                          DLR_SUBSIDY_HISTORY_ID /*专营店车型补贴历史ID*/,
                          CAR_CONFIG_ID /*车型配置ID*/,
                          DLR_ID /*专营店编码*/,
                          
                          CAR_BRAND_CODE /*品牌编码*/,
                          COUNTRY_SUBSIDY /*国家补贴*/,
                          AREA_SUBSIDY /*地方补贴*/,
                          OTHER_SUBSIDY /*其他补贴*/,
                          CAR_CONFIG_AMOUNT /*车型价格*/,
                          CREATOR /*创建人*/,
                          CREATED_DATE /*创建时间*/,
                          MODIFIER /*最后更新人员*/,
                          LAST_UPDATED_DATE /*最后更新时间*/,
                          IS_ENABLE /*是否可用*/,
                          UPDATE_CONTROL_ID /*并发控制字段*/
                          )
                          VALUES(@DLR_SUBSIDY_ID,
                          @CAR_CONFIG_ID,
                          @DLR_ID,
                          @CAR_BRAND_CODE,
                          @COUNTRY_SUBSIDY,
                          @AREA_SUBSIDY,
                          @OTHER_SUBSIDY,
                          @CAR_CONFIG_AMOUNT,
                          @USER_ID,
                          SYSDATE,
                          @USER_ID,
                          SYSDATE,
                          '0',
                          SYS_GUID()
                          )", dicParam, tran, "DLR_SUBSIDY_ID", "CAR_CONFIG_ID", "DLR_ID", "CAR_BRAND_CODE", "COUNTRY_SUBSIDY", "AREA_SUBSIDY", "OTHER_SUBSIDY", "CAR_CONFIG_AMOUNT", "USER_ID");
            // count holds the history insert's row count, because the result of the subsidy-row
            // insert was overwritten. The history row reuses DLR_SUBSIDY_ID as its own ID, carries
            // the same amounts and is stored with IS_ENABLE '0'.
            if (count <= 0)
            {
                // A zero count throws ConcurrencyException without a message, unlike the other
                // failures in this file.
                throw new ConcurrencyException();
            }
            return strCarPriceID;
        }

        #endregion
    }
}
