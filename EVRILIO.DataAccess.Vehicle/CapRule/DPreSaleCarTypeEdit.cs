/*
 * Reads and saves pre-sale car type rows in T_VE_CAP_CARTYPE_PLAN. InitFrmPreSaleCarTypeEdit loads
 * the enabled brands for the edit form, QueryPreSaleCarTypeEdit builds a filtered listing from
 * optional keys, and SavePreSaleCarTypeEdit inserts or updates one row depending on ADDFLAG. Each
 * public method takes a DbTransaction and a string-keyed parameter dictionary and returns a
 * dictionary; the two queries put their DataTable under DT_RESULT. Saving first checks the
 * required keys through the private CheckValue. Updates are guarded by the UPDATE_CONTROL_ID
 * token, which every successful update replaces, so a row must be read again to get the new token
 * before it can be saved a second time.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using EVRILIO.Tools;
using System.Data;
using System.Data.Common;

namespace EVRILIO.DataAccess.Vehicle.CapRule
{
    public class DPreSaleCarTypeEdit
    {
        /// <summary>
        /// 预售车型界面初始化
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> InitFrmPreSaleCarTypeEdit(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // Result bag handed back to the caller; the brand table goes in under DT_RESULT.
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            // Empty parameter set, because the brand SQL below has no placeholders to bind.
            IDictionary<string, object> dicParamNo = new Dictionary<string, object>();
            StringBuilder sql = new StringBuilder();
            //车辆品牌
            sql.Append(@"SELECT BR.CAR_BRAND_CODE,/*品牌编码*/
                                BR.CAR_BRAND_CN/*品牌CN*/
                               FROM T_MDM_CAR_BRAND BR
                               WHERE IS_ENABLE='1'");
            // Runs through DBVairable using the UNIQUE_FLAG entry of dicParam, so the caller must
            // supply that key; the returned rows are CAR_BRAND_CODE and CAR_BRAND_CN for enabled
            // brands only.
            var dtResult = DBVairable.QueryDataByVairable(sql.ToString(), dicParamNo, dicParam[StaticConstant.UNIQUE_FLAG].ToString());
            dicResult.Add("DT_RESULT", dtResult);
            return dicResult;
        }

        /// <summary>
        /// 根据条件查询预售车型
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryPreSaleCarTypeEdit(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // Holds the listing under DT_RESULT once the query has run.
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            StringBuilder sbSql = new StringBuilder();
            // The parser gathers SQL fragments in call order, together with the keys whose values
            // are bound from dicParam when Query runs.
            SqlQueryParser sqlQuery = new SqlQueryParser();
            DataTable dt = null;
            // The inner subquery walks each small car type up through the middle type, large type,
            // base series, series and brand. A plan row is kept only when its THIRTEEN_PNAME
            // matches a small car type code and its brand matches the brand reached by that walk,
            // so rows lacking a full chain never appear. WHERE 1=1 lets every optional filter
            // below start with AND.
            sqlQuery.Sql(@"SELECT P.THIRTEEN_PNAME,/*车型级别*/
                            P.DESCRIPTION,/*描述*/
                            P.IS_PLAN_SALE,/*是否预售*/
                            DECODE( P.IS_PLAN_SALE, '1', '是', '否') IS_PLAN_SALE_CN,/*是否预售*/
                            P.ISUSE,/*是否启用*/
                            DECODE( P.ISUSE, '1', '是', '否') ISUSE_CN,/*是否启用*/
                            TO_CHAR(P.PLAN_SALE_BEGIN_DATE,'YYYY-MM-DD') PLAN_SALE_BEGIN_DATE,/*预售开始日期*/
                            TO_CHAR(P.PLAN_SALE_END_DATE,'YYYY-MM-DD') PLAN_SALE_END_DATE,/*预售结束日期*/
                            P.REMARK1,/*备注1*/
                            P.REMARK2,/*备注2*/
                            P.REMARK3,/*备注3*/
                            P.REMARK4,/*备注4*/
                            P.REMARK5,/*备注5*/
                            AA.BASE_CAR_SERIES_CN,/*基准车系*/ AA.BASE_SERIES_CODE,
                            P.CAR_BRAND_CODE,/*车辆品牌编码*/
                            AA.CAR_BRAND_CN,/*车辆品牌编码CN*/
                            P.CARTYPE_PLAN_ID,/*预售车型ID*/
                            P.EIGTEEN_CODE,/*18位码*/
                            P.IS_ENABLE,/*是否可用*/
                            P.UPDATE_CONTROL_ID/*并发控制字段*/
                            FROM T_VE_CAP_CARTYPE_PLAN P
                            INNER JOIN 
                            (
                            SELECT S_TYPE.SMALL_CAR_TYPE_CODE,/*车系编码*/
                            BASE_SERIES.BASE_SERIES_ID,/*基准车系ID*/
                            BASE_SERIES.BASE_SERIES_CODE,/*基准车系编码*/
                            BASE_SERIES.BASE_CAR_SERIES_CN,/*基准车系名称*/
                            BRAND.CAR_BRAND_CODE,/*品牌编码*/
                            BRAND.CAR_BRAND_CN /*品牌CN*/
                            FROM T_MDM_SMALL_CAR_TYPE S_TYPE/*车型小类(车型)*/
                            INNER JOIN T_MDM_MIDDLE_CAR_TYPE M_TYPE /*车型中类*/
                                ON S_TYPE.STD_CAR_ID = M_TYPE.STD_CAR_ID
                             INNER JOIN T_MDM_LARGE_CAR_TYPE L_TYPE/*车型大类*/
                                ON L_TYPE.LARGE_CAR_TYPE_ID = M_TYPE.LARGE_CAR_TYPE_ID
                             INNER JOIN T_MDM_VE_BASE_SERIES BASE_SERIES /*基准车系*/
                                ON L_TYPE.BASE_SERIES_ID = BASE_SERIES.BASE_SERIES_ID
                             INNER JOIN T_MDM_VE_CAR_SERIES SERIES /*车系*/
                                ON SERIES.CAR_SERIES_ID = BASE_SERIES.CAR_SERIES_ID
                             INNER JOIN T_MDM_CAR_BRAND BRAND  /*车辆品牌*/
                                ON SERIES.CAR_BRAND_CODE = BRAND.CAR_BRAND_CODE
                            ) AA ON AA.SMALL_CAR_TYPE_CODE=P.THIRTEEN_PNAME AND AA.CAR_BRAND_CODE=P.CAR_BRAND_CODE
                            WHERE 1=1 AND P.IS_ENABLE='1'");
            //基准车系ID
            if (dicParam.ContainsKey("BASE_SERIES_ID") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_ID"].ToString()))
            {
                // The raw text of BASE_SERIES_ID goes to StringHelper.GetQueryConditionUseOr, and
                // the fragment it returns is appended as is rather than bound as a named
                // parameter.
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["BASE_SERIES_ID"].ToString(), "AA.BASE_SERIES_ID", 600));
            }
            //基准车系编码
            if (dicParam.ContainsKey("BASE_SERIES_CODE") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE"].ToString()))
            {
                // Same helper for the base series code; a caller may send both ID and code, and
                // both conditions then apply.
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["BASE_SERIES_CODE"].ToString(), "AA.BASE_SERIES_CODE", 600));
            }
            //是否预售
            if (dicParam.ContainsKey("IS_PLAN_SALE") && !string.IsNullOrEmpty(dicParam["IS_PLAN_SALE"].ToString()))
            {
                // Each filter runs only when its key is present and its value text is not empty;
                // the value is read from dicParam by key name at Query time.
                sqlQuery.Sql("IS_PLAN_SALE", " AND  P.IS_PLAN_SALE=@IS_PLAN_SALE", DbDataType.IntType);
            }
            //是否启用
            if (dicParam.ContainsKey("ISUSE") && !string.IsNullOrEmpty(dicParam["ISUSE"].ToString()))
            {
                sqlQuery.Sql("ISUSE", " AND  P.ISUSE=@ISUSE", DbDataType.IntType);
            }
            //预售开始日期
            if (dicParam.ContainsKey("PLAN_SALE_BEGIN_DATE") && !string.IsNullOrEmpty(dicParam["PLAN_SALE_BEGIN_DATE"].ToString()))
            {
                // Keeps rows whose pre-sale start falls on or after the given day; the value must
                // be a yyyy-MM-dd string so TO_DATE can parse it.
                sqlQuery.Sql("PLAN_SALE_BEGIN_DATE", " AND  P.PLAN_SALE_BEGIN_DATE>=TO_DATE(@PLAN_SALE_BEGIN_DATE,'yyyy-MM-dd')", DbDataType.IntType);
            }
            //预售结束日期
            if (dicParam.ContainsKey("PLAN_SALE_END_DATE") && !string.IsNullOrEmpty(dicParam["PLAN_SALE_END_DATE"].ToString()))
            {
                // Keeps rows ending on or before the given day; together with the start filter
                // this selects plans lying wholly inside the range.
                sqlQuery.Sql("PLAN_SALE_END_DATE", " AND  P.PLAN_SALE_END_DATE<=TO_DATE(@PLAN_SALE_END_DATE,'yyyy-MM-dd')", DbDataType.IntType);
            }
            //预售车型ID
            if (dicParam.ContainsKey("CARTYPE_PLAN_ID") && !string.IsNullOrEmpty(dicParam["CARTYPE_PLAN_ID"].ToString()))
            {
                // Filtering by the plan ID narrows the listing to at most the rows sharing that
                // ID.
                sqlQuery.Sql("CARTYPE_PLAN_ID", " AND  P.CARTYPE_PLAN_ID=@CARTYPE_PLAN_ID", DbDataType.IntType);
            }
            //是否完全匹配
            if (dicParam.ContainsKey("ISEXACT") && dicParam["ISEXACT"].ToString() == "1")
            {
                //车型级别
                if (dicParam.ContainsKey("THIRTEEN_PNAME") && !string.IsNullOrEmpty(dicParam["THIRTEEN_PNAME"].ToString()))
                {
                    // ISEXACT equal to "1" switches model level, description, brand and 18-digit
                    // code to equality; any other value, or a missing key, falls to the LIKE
                    // branch below.
                    sqlQuery.Sql("THIRTEEN_PNAME", " AND  P.THIRTEEN_PNAME=@THIRTEEN_PNAME", DbDataType.IntType);
                }
                //描述
                if (dicParam.ContainsKey("DESCRIPTION") && !string.IsNullOrEmpty(dicParam["DESCRIPTION"].ToString()))
                {
                    sqlQuery.Sql("DESCRIPTION", " AND  P.DESCRIPTION=@DESCRIPTION", DbDataType.IntType);
                }
                //车辆品牌编码
                if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
                {
                    sqlQuery.Sql("CAR_BRAND_CODE", " AND  P.CAR_BRAND_CODE=@CAR_BRAND_CODE", DbDataType.IntType);
                }
                //18位码
                if (dicParam.ContainsKey("EIGTEEN_CODE") && !string.IsNullOrEmpty(dicParam["EIGTEEN_CODE"].ToString()))
                {
                    sqlQuery.Sql("EIGTEEN_CODE", " AND  P.EIGTEEN_CODE=@EIGTEEN_CODE", DbDataType.IntType);
                }
            }
            else//模糊匹配
            {
                //车型级别
                if (dicParam.ContainsKey("THIRTEEN_PNAME") && !string.IsNullOrEmpty(dicParam["THIRTEEN_PNAME"].ToString()))
                {
                    // Both_side wraps the bound value in percent signs, so "A1" matches any
                    // THIRTEEN_PNAME containing A1.
                    sqlQuery.Like("THIRTEEN_PNAME", " AND  P.THIRTEEN_PNAME LIKE @THIRTEEN_PNAME", PercentSignStyle.Both_side);
                }
                //描述
                if (dicParam.ContainsKey("DESCRIPTION") && !string.IsNullOrEmpty(dicParam["DESCRIPTION"].ToString()))
                {
                    sqlQuery.Like("DESCRIPTION", " AND  P.DESCRIPTION LIKE @DESCRIPTION", PercentSignStyle.Both_side);
                }
                //车辆品牌编码
                if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
                {
                    // In fuzzy mode the brand code is not a LIKE filter; it goes through the same
                    // helper as the base series filters.
                    sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_BRAND_CODE"].ToString(), "P.CAR_BRAND_CODE", 600));
                }
                //18位码
                if (dicParam.ContainsKey("EIGTEEN_CODE") && !string.IsNullOrEmpty(dicParam["EIGTEEN_CODE"].ToString()))
                {
                    sqlQuery.Like("EIGTEEN_CODE", " AND  P.EIGTEEN_CODE LIKE @EIGTEEN_CODE", PercentSignStyle.Both_side);
                }
            }
            //排序
            sqlQuery.Sql(" ORDER BY  P.CAR_BRAND_CODE,P.PLAN_SALE_BEGIN_DATE,P.PLAN_SALE_END_DATE,P.LAST_UPDATED_DATE DESC");
            // The fragments are appended in the order the calls were made, so this ORDER BY must
            // stay the last fragment added before Query; within a brand and date span, the most
            // recently updated row comes first.
            dt = sqlQuery.Query(dicParam);
            dicResult.Add("DT_RESULT", dt);
            return dicResult;
        }

        /// <summary>
        /// 保存预售车型界面数据
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> SavePreSaleCarTypeEdit(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // Only an absent key is filled, not an empty value. DESCRIPTION is left out of both
            // required-key lists but appears in both bind lists, so this default keeps the key
            // present for binding.
            if (!dicParam.ContainsKey("DESCRIPTION"))
            {
                dicParam["DESCRIPTION"] = "<空白>";
            }
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            StringBuilder sb = new StringBuilder();
            // Affected row count from the write; anything not above zero is treated as a failed
            // save.
            int iResult = 0;
            StringBuilder sbError = new StringBuilder();
            string[] keys;
            string[] msgs;
            string strCheck;
            string[] keysParam;
            // ADDFLAG "1" inserts and "2" updates; any other value, or no ADDFLAG at all, throws
            // the generic save-failed message.
            if (dicParam.ContainsKey("ADDFLAG") && dicParam["ADDFLAG"].ToString() == "1")
            {
                // USER_ID fills both CREATOR and MODIFIER, so a new row starts with its creator as
                // last modifier.
                sb.Append(@"INSERT INTO T_VE_CAP_CARTYPE_PLAN(
                             THIRTEEN_PNAME /*车型级别*/,
                             DESCRIPTION/*描述*/,
                             IS_PLAN_SALE/*是否预售*/,
                             ISUSE/*是否启用*/,
                             EIGTEEN_CODE/*18位码*/,
                             CREATOR/*创建人*/,
                             MODIFIER/*最后更新人员*/,
                             CAR_BRAND_CODE/*车辆品牌编码*/,
                             PLAN_SALE_BEGIN_DATE/*预售开始日期*/,
                             PLAN_SALE_END_DATE/*预售结束日期*/,
                             CARTYPE_PLAN_ID /*预售车型ID*/
                             )VALUES(
                             @THIRTEEN_PNAME /*车型级别*/,
                             @DESCRIPTION/*描述*/,
                             @IS_PLAN_SALE/*是否预售*/,
                             @ISUSE/*是否启用*/,
                             @EIGTEEN_CODE/*18位码*/,
                             @USER_ID/*创建人*/,
                             @USER_ID/*最后更新人员*/,
                             @CAR_BRAND_CODE/*车辆品牌编码*/,
                             TO_DATE(@PLAN_SALE_BEGIN_DATE,'yyyy-MM-dd')/*预售开始日期*/,
                             TO_DATE(@PLAN_SALE_END_DATE,'yyyy-MM-dd')/*预售结束日期*/,
                             @CARTYPE_PLAN_ID /*预售车型ID*/
                             )");
                // A fresh GUID always replaces any CARTYPE_PLAN_ID the caller sent, so an insert
                // never reuses an existing ID. It is set before the check so that the ID
                // requirement below is met.
                dicParam["CARTYPE_PLAN_ID"] = StringHelper.GetGUID();
                keysParam = new string[]{
                                               "CARTYPE_PLAN_ID",
                                               "THIRTEEN_PNAME",
                                               "IS_PLAN_SALE",
                                               "ISUSE",
                                              "EIGTEEN_CODE",
                                               "CAR_BRAND_CODE",
                                               "PLAN_SALE_BEGIN_DATE",
                                               "PLAN_SALE_END_DATE",
                                               "USER_ID"};
                keys = keysParam;
                // Labels pair with keys by position, so both arrays must keep the same length and
                // order; otherwise CheckValue returns an empty string and checks nothing.
                msgs = new string[]{
                                            "预售车型ID",
                                               "车型级别",
                                               "是否预售",
                                               "是否启用",
                                              "18位码",
                                               "车辆品牌编码",
                                               "预售开始日期",
                                               "预售结束日期",
                                                "最后更新人员"
                                               };
                // CheckValue returns one line per missing or empty key; any text at all aborts
                // before the database is touched.
                strCheck = CheckValue(dicParam, keys, msgs);
                if (strCheck.Length > 0)
                {
                    throw new ConcurrencyException(strCheck);
                }
                // Bind list for the INSERT: the checked keys plus DESCRIPTION, which was checked
                // only for presence.
                keysParam = new string[]{
                                               "CARTYPE_PLAN_ID",
                                               "THIRTEEN_PNAME",
                                               "DESCRIPTION",
                                               "IS_PLAN_SALE",
                                               "ISUSE",
                                              "EIGTEEN_CODE",
                                               "CAR_BRAND_CODE",
                                               "PLAN_SALE_BEGIN_DATE",
                                               "PLAN_SALE_END_DATE",
                                               "USER_ID"};
                keys = keysParam;
                // Runs inside the caller's transaction and yields the number of rows affected.
                iResult = SqlQueryParser.Update(sb.ToString(), dicParam, tran, keys);
            }
            else if (dicParam.ContainsKey("ADDFLAG") && dicParam["ADDFLAG"].ToString() == "2")//改
            {
                // The WHERE clause needs both the plan ID and the token the caller last read. SET
                // gives UPDATE_CONTROL_ID a new SYS_GUID, so a second save carrying the old token
                // matches no row. LAST_UPDATED_DATE is reset to the column default.
                sb.Append(@"UPDATE T_VE_CAP_CARTYPE_PLAN SET 
                                 THIRTEEN_PNAME= @THIRTEEN_PNAME /*车型级别*/,
                                 DESCRIPTION= @DESCRIPTION /*描述*/,
                                 IS_PLAN_SALE= @IS_PLAN_SALE /*是否预售*/,
                                 ISUSE= @ISUSE /*是否启用*/,
                                 EIGTEEN_CODE= @EIGTEEN_CODE /*18位码*/,
                                 MODIFIER= @USER_ID /*最后更新人员*/,
                                 CAR_BRAND_CODE=@CAR_BRAND_CODE,/*车辆品牌编码*/
                                 PLAN_SALE_BEGIN_DATE=TO_DATE(@PLAN_SALE_BEGIN_DATE,'yyyy-MM-dd'),/*预售开始日期*/
                                 PLAN_SALE_END_DATE=TO_DATE(@PLAN_SALE_END_DATE,'yyyy-MM-dd'),/*预售结束日期*/
                                 UPDATE_CONTROL_ID= SYS_GUID() /*并发控制字段*/,
                                 LAST_UPDATED_DATE=default
                                 WHERE 1=1 
                                 AND CARTYPE_PLAN_ID=@CARTYPE_PLAN_ID /*预售车型ID*/
                                 AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID /*并发控制字段*/ ");
                // Unlike the insert, UPDATE_CONTROL_ID is required here, since without it the
                // guarded WHERE clause could never match.
                keysParam = new string[]{
                                               "CARTYPE_PLAN_ID",
                                               "THIRTEEN_PNAME",
                                               "IS_PLAN_SALE",
                                               "ISUSE",
                                              "EIGTEEN_CODE",
                                               "CAR_BRAND_CODE",
                                               "PLAN_SALE_BEGIN_DATE",
                                               "PLAN_SALE_END_DATE",
                                               "USER_ID",
                                              "UPDATE_CONTROL_ID"};
                keys = keysParam;
                // Ten labels for ten keys; adding a key means adding its label at the same
                // position.
                msgs = new string[]{
                                            "预售车型ID",
                                               "车型级别",
                                               "是否预售",
                                               "是否启用",
                                              "18位码",
                                               "车辆品牌编码",
                                               "预售开始日期",
                                               "预售结束日期",
                                                "最后更新人员",
                                                "并发控制字段"
                                               };
                strCheck = CheckValue(dicParam, keys, msgs);
                if (strCheck.Length > 0)
                {
                    throw new ConcurrencyException(strCheck);
                }
                // Bind list for the UPDATE, including the two WHERE keys CARTYPE_PLAN_ID and
                // UPDATE_CONTROL_ID.
                keysParam = new string[]{
                                               "THIRTEEN_PNAME",
                                               "DESCRIPTION",
                                               "IS_PLAN_SALE",
                                               "ISUSE",
                                              "EIGTEEN_CODE","USER_ID",
                                               "CAR_BRAND_CODE",
                                               "PLAN_SALE_BEGIN_DATE",
                                               "PLAN_SALE_END_DATE",
                                               "CARTYPE_PLAN_ID",
                                               "UPDATE_CONTROL_ID"};
                keys = keysParam;
                // Returns 0 when the ID does not exist or the token has changed since the row was
                // read.
                iResult = SqlQueryParser.Update(sb.ToString(), dicParam, tran,keys);
            }
            else
            {
                throw new ConcurrencyException("保存预售车型失败！");
            }
            // Zero rows, whether from a stale token or a missing row, is reported as the generic
            // save failure, which leaves the caller's transaction to decide the outcome.
            if (iResult > 0)
            {
            }
            else
            {
                throw new ConcurrencyException("保存预售车型失败！");
            }
            //返回标记：1为操作成功，0为其他情况不生成统一的提醒消息
            dicResult[MessageType.消息返回标记] = "1";
            // Text the caller shows when the flag above is "1".
            dicResult[MessageType.用户提醒信息] = "保存成功！";
            return dicResult;
        }

        /// <summary>
        /// 检查传入key是否存在
        /// </summary>
        /// <param name="dicParam"></param>
        /// <param name="keys"></param>
        /// <returns></returns>
        private string CheckValue(IDictionary<string, object> dicParam, string[] keys, string[] msgs)
        {
            // Accumulates one message line per failing key; an empty result means every key
            // passed.
            StringBuilder sbResult = new StringBuilder();
            // A null or empty dictionary yields the single text 参数为空 without looking at any key.
            if (dicParam != null && dicParam.Keys.Count > 0)
            {
                // With no keys, or key and label arrays of different lengths, the check is skipped
                // and an empty string is returned, which callers read as success.
                if (keys == null || keys.Count() == 0 || keys.Count() != msgs.Count())
                {
                    return sbResult.ToString();
                }
                else
                {
                    // Example: keys {"A","B"}, labels {"x","y"}, dicParam {A:"1", B:""} gives
                    // "参数：y为空\r\n", because B is present but its text is empty.
                    for (int i = 0; i < keys.Count(); i++)
                    {
                        // A key counts as missing when it is absent or when its value converts to
                        // empty text; whitespace-only values still pass.
                        if (!dicParam.ContainsKey(keys[i].ToString()) || dicParam.ContainsKey(keys[i].ToString()) && string.IsNullOrEmpty(dicParam[keys[i].ToString()].ToString()))
                            sbResult.Append(string.Format("参数：{0}为空\r\n", msgs[i].ToString()));
                    }
                }
            }
            else
                sbResult.Append("参数为空");
            // Every failing key adds its own line, so a caller raising this text shows all
            // problems at once.
            return sbResult.ToString();
        }
    }
}
