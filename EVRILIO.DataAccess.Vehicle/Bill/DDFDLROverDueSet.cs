/*
 * Reads and writes per-dealer warning thresholds in T_VE_DB_DLC_EXTEND_WARN, keyed by stock house,
 * dealer and car brand, and runs the lookups and the overdue count that use them. Each method
 * builds its SQL with a new SqlQueryParser. It appends fixed text and then filter fragments in the
 * order they must appear in the statement, and runs it against the caller's transaction or with
 * none. The two list queries join stock houses to brands, brands to dealers, and then to the
 * stored settings, so only combinations that already have a settings row come back.
 * SaveDFDLROverDueSet takes edited rows from such a list and updates or inserts each one.
 * UpdateDFDLCWainingSet and InsertDFDLCWainingSet do the same for a single dictionary, matching by
 * house, dealer and brand rather than by setting ID.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    /// <summary>
    /// DLC超期预警设置--数据访问
    /// </summary>
    public class DDFDLROverDueSet
    {
        /// <summary>
        /// 分页查询DLC超期预警设置
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">参数</param>
        /// <returns>数据表</returns>
        public DataTable QueryDFDLROverDueSet(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // A missing key or empty value is rejected before any SQL is built, so the brand
            // filter appended further down is always present.
            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                //抛出异常
                throw new DataAccessException("CAR_BRAND_CODE参数不存在");
            }

            // The Sql calls below add their text in call order, so the order of these calls is the
            // order of the clauses in the final statement.
            SqlQueryParser parser = new SqlQueryParser();

            // NVL turns null day counts and flags into 0, so the grid gets numbers instead of
            // nulls. UPDATE_CONTROL_ID is returned so that a later save can send it back for its
            // concurrency check.
            parser.Sql(@" SELECT D.DLC_EXTEND_WARN_ID /*华晟DLC超期预警设置ID*/,
       B.CAR_STOCK_HOUSE_ID /*整车仓库ID*/,
       E.DLR_ID /*专营店ID*/,
       E.DLR_SHORT_NAME /*专营店名称*/,
       NVL(D.WARN_DAY, 0) AS WARN_DAY /*到期预警天数*/,
       NVL(D.EXTEND_DAY, 0) AS EXTEND_DAY /*超期天数*/,
       B.CAR_BRAND_CODE /*车辆品牌编码*/,
       NVL(D.IS_ENABLE, 0) AS IS_ENABLE /*是否可用*/,
       D.UPDATE_CONTROL_ID /*并发控制字段*/,
       A.CAR_HOUSE_NAME /*车辆仓库名称*/,
       C.CAR_BRAND_CN /*品牌中文名称*/
  FROM T_VE_DB_CAR_STOCK_HOUSE A
 INNER JOIN T_VE_DB_CAR_STOCK_BRAND_RF B ON A.CAR_STOCK_HOUSE_ID =
                                            B.CAR_STOCK_HOUSE_ID
                                        AND A.IS_ENABLE = '1'
                                        AND B.IS_ENABLE = '1'");
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && dicParam["CAR_BRAND_CODE"] != null && dicParam["CAR_BRAND_CODE"].ToString() != "")
            {
                // This is appended before the next JOIN, so the generated brand condition extends
                // the ON clause of the A–B join; for an inner join it filters rows just as a WHERE
                // would.
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_BRAND_CODE"], "B.CAR_BRAND_CODE", 600));
            }
            if (dicParam.ContainsKey("CAR_STOCK_HOUSE_ID") && dicParam["CAR_STOCK_HOUSE_ID"] != null && dicParam["CAR_STOCK_HOUSE_ID"].ToString() != "")
            {
                // The optional stock-house filter goes into the same ON clause as the brand
                // filter.
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_STOCK_HOUSE_ID"], "A.CAR_STOCK_HOUSE_ID", 600));
            }
            // Brands must be enabled, and only dealers with ORG_TYPE 1 or 3 that sell the brand
            // are joined, giving one row per house, brand and dealer.
            parser.Sql(@"INNER JOIN T_MDM_CAR_BRAND C ON C.CAR_BRAND_CODE = B.CAR_BRAND_CODE
                             AND C.IS_ENABLE = '1'
  inner JOIN V_CYVATRA_DLR_SALE_BRAND_INFO E ON E.CAR_SALE_BRAND_CODE =
                                           C.CAR_BRAND_CODE
                                       AND E.ORG_TYPE IN ('1', '3')");

            // An explicit DLR_IDS list narrows the dealers. Without it, the dealer list comes from
            // the current user, so USER_ID must then be present in dicParam.
            if (dicParam.ContainsKey("DLR_IDS") && dicParam["DLR_IDS"] != null && dicParam["DLR_IDS"].ToString() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_IDS"], "E.DLR_ID", 600));
            }
            else
            {
                IDictionary<string, string> paramUserDealer = new Dictionary<string, string>();
                paramUserDealer["USER_ID"] = dicParam["USER_ID"];
                BaseData.DCommonRule rule = new BaseData.DCommonRule();
                // The dealer IDs the user may see come back as a string and are turned into the
                // same kind of E.DLR_ID condition as an explicit DLR_IDS list.
                string strQueryUserDealer = rule.QueryUserDealer(paramUserDealer);
                parser.Sql(StringHelper.GetQueryConditionUseOr(strQueryUserDealer, "E.DLR_ID", 600));
            }
            // The settings table is joined with an inner join, so a house, dealer and brand
            // combination with no stored setting is dropped; the NVL defaults only cover null
            // columns of rows that exist.
            parser.Sql(@"  INNER JOIN  T_VE_DB_DLC_EXTEND_WARN D ON A.CAR_STOCK_HOUSE_ID =
                                         D.STOCK_HOUSE_ID
                                     AND D.DLR_ID = E.DLR_ID
                                     AND C.CAR_BRAND_CODE =
                                         D.CAR_BRAND_CODE");


            // The keyed overload ties this WHERE to the IS_ENABLE entry of dicParam and binds
            // @IS_ENABLE as a number.
            parser.Sql("IS_ENABLE", "WHERE 1=1 AND D.IS_ENABLE=@IS_ENABLE", DbDataType.NUMBER);

            // dicParam supplies the bound values, and tran lets the read see writes made earlier
            // in the same transaction.
            return parser.Query(dicParam, tran);
        }

        /// <summary>
        /// 导出DLC超期预警设置
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">参数</param>
        /// <returns>数据表</returns>
        public DataTable QueryDFDLROverDueExport(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The brand precondition is the same as in the list query.
            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                //抛出异常
                throw new DataAccessException("CAR_BRAND_CODE参数不存在");
            }
            SqlQueryParser parser = new SqlQueryParser();

            // Unlike the list query, IS_ENABLE is turned into display text: DECODE maps 1 to 启用
            // and 0, including a null flag after NVL, to 停用.
            parser.Sql(@" SELECT 
                 D.DLC_EXTEND_WARN_ID /*华晟DLC超期预警设置ID*/,
                 B.CAR_STOCK_HOUSE_ID /*整车仓库ID*/,
                 E.DLR_ID /*专营店ID*/,
                 E.DLR_SHORT_NAME /*专营店名称*/,
                 nvl(D.WARN_DAY,0) AS WARN_DAY /*到期预警天数*/,
                 nvl(D.EXTEND_DAY,0) AS EXTEND_DAY  /*超期天数*/,
                 B.CAR_BRAND_CODE /*车辆品牌编码*/,
                 DECODE(nvl(D.IS_ENABLE,0),1,'启用',0,'停用') AS IS_ENABLE,
                 D.UPDATE_CONTROL_ID /*并发控制字段*/,
                 A.CAR_HOUSE_NAME /*车辆仓库名称*/,
                 C.CAR_BRAND_CN /*品牌中文名称*/
             FROM T_VE_DB_CAR_STOCK_HOUSE A INNER JOIN T_VE_DB_CAR_STOCK_BRAND_RF B ON A.CAR_STOCK_HOUSE_ID=B.CAR_STOCK_HOUSE_ID AND A.IS_ENABLE='1'
             AND B.IS_ENABLE='1'");
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && dicParam["CAR_BRAND_CODE"] != null && dicParam["CAR_BRAND_CODE"].ToString() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_BRAND_CODE"], "B.CAR_BRAND_CODE", 600));
            }
            if (dicParam.ContainsKey("CAR_STOCK_HOUSE_ID") && dicParam["CAR_STOCK_HOUSE_ID"] != null && dicParam["CAR_STOCK_HOUSE_ID"].ToString() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_STOCK_HOUSE_ID"], "A.CAR_STOCK_HOUSE_ID", 600));
            }
            // The dealer view is LEFT JOINed here, but the inner join to D below requires D.DLR_ID
            // = E.DLR_ID, so rows without a matching dealer still drop out.
            parser.Sql(@"INNER JOIN T_MDM_CAR_BRAND C ON C.CAR_BRAND_CODE=B.CAR_BRAND_CODE AND C.IS_ENABLE='1'
             LEFT JOIN V_CYVATRA_DLR_SALE_BRAND_INFO E ON E.CAR_SALE_BRAND_CODE=C.CAR_BRAND_CODE
             AND E.ORG_TYPE IN ('1', '3')");
            // Unlike the list query there is no fallback to the user's dealers; with no DLR_IDS,
            // the export covers every dealer that sells the brand.
            if (dicParam.ContainsKey("DLR_IDS") && dicParam["DLR_IDS"] != null && dicParam["DLR_IDS"].ToString() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_IDS"], "E.DLR_ID", 600));
            }

            parser.Sql(@" INNER  JOIN  T_VE_DB_DLC_EXTEND_WARN D ON A.CAR_STOCK_HOUSE_ID=D.STOCK_HOUSE_ID AND D.DLR_ID=E.DLR_ID AND C.CAR_BRAND_CODE=D.CAR_BRAND_CODE");
            parser.Sql("IS_ENABLE", "WHERE 1=1 AND D.IS_ENABLE=@IS_ENABLE", DbDataType.NUMBER);

            return parser.Query(dicParam, tran);
        }

        /// <summary>
        /// 保存DLC超期预警设置
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">参数</param>
        public void  SaveDFDLROverDueSet(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // DT_RESULT must hold the edited grid rows, carrying the columns the loop reads, which
            // match the list query's output. A null or empty table is rejected.
            DataTable dt = (DataTable)dicParam["DT_RESULT"];
            if (dt == null || dt.Rows.Count == 0)
            {
                //抛出异常
                throw new DataAccessException("没有传入华晟DLC超期预警设置数据！");
            }
            // This converts the object dictionary into the string dictionary that the parser binds
            // from. The loop then overwrites the per-row keys on this one dictionary for each row.
            IDictionary<string, string> param = ObjectExtentions.DicConstructWithChange(dicParam);
            // USER_ID is written as the modifier on update, and as both creator and modifier on
            // insert.
            param["USER_ID"]=dicParam["USER_ID"].ToString();
            if (!param.ContainsKey("USER_ID") || string.IsNullOrEmpty(param["USER_ID"]))
            {
                //抛出异常
                throw new DataAccessException("USER_ID参数不存在");
            }
            int rowCount = 0;
            foreach (DataRow dr in dt.Rows)
            {
                // The list query's CAR_STOCK_HOUSE_ID is mapped to the table's STOCK_HOUSE_ID
                // column. DBNull values become empty strings through ToString.
                param["STOCK_HOUSE_ID"]=dr["CAR_STOCK_HOUSE_ID"].ToString();
                param["DLR_ID"]=dr["DLR_ID"].ToString();
                param["WARN_DAY"]=dr["WARN_DAY"].ToString();
                param["EXTEND_DAY"]=dr["EXTEND_DAY"].ToString();
                param["CAR_BRAND_CODE"]=dr["CAR_BRAND_CODE"].ToString();
                param["IS_ENABLE"]=dr["IS_ENABLE"].ToString();
                param["UPDATE_CONTROL_ID"] = dr["UPDATE_CONTROL_ID"].ToString();
                param["DLC_EXTEND_WARN_ID"]=dr["DLC_EXTEND_WARN_ID"].ToString();
                param["DLR_SHORT_NAME"]=dr["DLR_SHORT_NAME"].ToString();
                // Blank day counts skip validation and are bound as empty strings. A non-blank
                // count must parse as a non-negative int, otherwise the whole save stops with the
                // dealer's name in the message.
                if (!string.IsNullOrEmpty(param["WARN_DAY"]))
                {
                    if (!IsSignlessInter(param["WARN_DAY"]))
                    {
                        throw new DataAccessException(param["DLR_SHORT_NAME"].ToString() + "到期预警天数只能输入正整数！");
                    }
                }
                if (!string.IsNullOrEmpty(param["EXTEND_DAY"]))
                {
                    if (!IsSignlessInter(param["EXTEND_DAY"]))
                    {
                        throw new DataAccessException(param["DLR_SHORT_NAME"].ToString() + "存放天数只能输入正整数！");
                    }
                }
                

                SqlQueryParser updateParser = new SqlQueryParser();
                //更新
                if (!string.IsNullOrEmpty(param["DLC_EXTEND_WARN_ID"]))
                {


                    // This is optimistic concurrency: the WHERE requires the UPDATE_CONTROL_ID
                    // read earlier and sets a fresh SYS_GUID, so a second save carrying the same
                    // old token matches no row.
                    updateParser.Sql(@" 
                            UPDATE T_VE_DB_DLC_EXTEND_WARN SET 
                             WARN_DAY= @WARN_DAY /*到期预警天数*/,
                             EXTEND_DAY= @EXTEND_DAY /*超期天数*/,
                             MODIFIER= @USER_ID /*最后更新人员*/,
                             LAST_UPDATED_DATE= SYSDATE /*最后更新时间*/,
                             IS_ENABLE= @IS_ENABLE /*是否可用*/,
                             UPDATE_CONTROL_ID= SYS_GUID() /*并发控制字段*/
                         WHERE 1=1 
                             AND DLC_EXTEND_WARN_ID=@DLC_EXTEND_WARN_ID 
                             AND STOCK_HOUSE_ID=@STOCK_HOUSE_ID 
                             AND DLR_ID=@DLR_ID 
                             AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID 
                        ");

                    // These are the names of the param entries used as parameters for this
                    // statement; extra keys in param such as CAR_BRAND_CODE are not listed.
                    string[] updateArr = { "WARN_DAY", "EXTEND_DAY", "USER_ID", "IS_ENABLE", "DLC_EXTEND_WARN_ID", "STOCK_HOUSE_ID", "DLR_ID","UPDATE_CONTROL_ID" };
                    rowCount = SqlQueryParser.Update(updateParser.ToString(), param, tran, updateArr);
                    // Zero rows means the record was changed or removed after it was read. The
                    // exception ends the loop, and writes for earlier rows stay in tran for the
                    // caller to commit or roll back.
                    if (rowCount == 0)
                    {
                        //抛出异常
                        throw new ConcurrencyException("更新华晟DLC超期预警设置失败！");
                    }
                }
                //插入
                else
                {
                    // A new row gets SYS_GUID values for its ID and token and is always enabled;
                    // the row's IS_ENABLE value is not used here.
                    updateParser.Sql(@"
            INSERT INTO T_VE_DB_DLC_EXTEND_WARN (
                 DLC_EXTEND_WARN_ID /*华晟DLC超期预警设置ID*/,
                 STOCK_HOUSE_ID /*整车仓库ID*/,
                 DLR_ID /*专营店ID*/,
                 WARN_DAY /*到期预警天数*/,
                 EXTEND_DAY /*超期天数*/,
                 CAR_BRAND_CODE /*车辆品牌编码*/,
                 CREATOR /*创建人*/,
                 CREATED_DATE /*创建时间*/,
                 MODIFIER /*最后更新人员*/,
                 LAST_UPDATED_DATE /*最后更新时间*/,
                 IS_ENABLE /*是否可用*/,
                 UPDATE_CONTROL_ID /*并发控制字段*/
            )
             VALUES(
                 SYS_GUID(),
                 @STOCK_HOUSE_ID,
                 @DLR_ID,
                 @WARN_DAY,
                 @EXTEND_DAY,
                 @CAR_BRAND_CODE,
                 @USER_ID,
                 SYSDATE,
                 @USER_ID,
                 SYSDATE,
                 '1',
                 SYS_GUID()
            )");


                    string[] updateArr = { "STOCK_HOUSE_ID", "DLR_ID", "WARN_DAY", "EXTEND_DAY", "CAR_BRAND_CODE", "USER_ID" };
                    rowCount = SqlQueryParser.Update(updateParser.ToString(), param, tran, updateArr);

                    // An insert that affects no row is reported with the same exception type as an
                    // update conflict.
                    if (rowCount == 0)
                    {
                        //抛出异常
                        throw new ConcurrencyException("新增华晟DLC超期预警设置失败！");
                    }

                }
            }
        }
        /// <summary>
        /// Accepts any text that trims to a non-negative Int32. " 12 " and "0" pass, while "-1",
        /// "3.5", "abc" and values above 2147483647 fail, either because Parse throws or because
        /// the sign check fails. A null string also fails, through the caught exception.
        /// </summary>
        private bool IsSignlessInter(string str)
        {
            try
            {
                if (!string.IsNullOrEmpty(str.Trim()))
                {
                    int i = int.Parse(str.Trim());
                    if (i >= 0)
                    {
                        return true;
                    }
                }
            }
            catch (Exception)
            {
            }
            return false;
        }
        /// <summary>
        /// 查询DLC超期预警统计
        /// 调用此函数，传入参数CAR_BRAND_CODE为ENABLE的品牌数据,DLR_IDS为此登录账户数据权限
        /// DLC供应商品牌不能定义超期预警设置的数据
        /// </summary>
        /// <param name="dicParam">参数字典</param>
        /// <returns>数量</returns>
        public int GetDFDLROverDueCount(IDictionary<string, string> dicParam)
        {
            SqlQueryParser parser = new SqlQueryParser();
            // Counts purchase-order detail lines with the literal cash type, status and in-stock
            // type codes below. Each counted VIN came into the dealer's warned stock house after
            // its assign date and has stayed longer than WARN_DAY. TRUNC gives whole days: stocked
            // 10.7 days ago with WARN_DAY 10 gives 10, which is not counted, while 11.2 days gives
            // 11, which is counted.
            parser.Sql(@"SELECT COUNT(1)
                          FROM T_VE_BU_PUR_ORDER A
                         INNER JOIN T_VE_BU_PUR_ORDER_D B ON A.PUR_ORDER_ID = B.PUR_ORDER_ID
                                                         AND A.CASH_TYPE_ID='3'
                                                         AND A.IS_ENABLE = '1'
                                                         AND B.IS_ENABLE = '1'
                                                         AND B.PUR_STATUS = '600'
                         INNER JOIN T_VE_DB_DLC_EXTEND_WARN C ON B.DLR_ID = C.DLR_ID
                         INNER JOIN T_VE_BU_IN_STORE_ORDER_D D ON B.VIN = D.VIN
                                                            AND D.INSTOCK_TYPE = 'H4'
                                                              AND C.STOCK_HOUSE_ID =
                                                                  D.CAR_STOCK_HOUSE_ID
                                                             AND B.ASSIGN_DATE < D.IN_STOCK_DATE
                                                             AND TRUNC(SYSDATE-D.IN_STOCK_DATE)>C.WARN_DAY
                        ");
            // Restricts the count to enabled dealers linked to the employee given by EMP_ID.
            parser.Sql("EMP_ID", @"                                     WHERE A.DLR_ID IN (SELECT BB.DLR_ID FROM t_mdm_org_employee BB WHERE 1=1 AND BB.IS_ENABLE='1' AND  BB.EMP_ID=@EMP_ID)", DbDataType.NUMBER);


            // COUNT always returns exactly one row, so Rows[0][0] is read directly. No transaction
            // is passed for this read.
            return NumberHelper.ToInt(parser.Query(dicParam, null).Rows[0][0]);
        }

        /// <summary>
        /// 查询整车库名称
        /// </summary>
        /// <param name="dicParam">参数</param>
        /// <returns>数据表</returns>
        public DataTable QueryCar_Stock_HoseNameExist(IDictionary<string, string> dicParam)
        {
            SqlQueryParser parser = new SqlQueryParser();

            // A non-empty result means an enabled stock house with exactly the given
            // CAR_HOUSE_NAME exists.
            parser.Sql(@"SELECT *
                          FROM T_VE_DB_CAR_STOCK_HOUSE A where 
                        a.is_enable='1'
                        ");
            parser.Sql("CAR_HOUSE_NAME", @" and  A.CAR_HOUSE_NAME = @CAR_HOUSE_NAME", DbDataType.NUMBER);

            return parser.Query(dicParam, null);
        }

        /// <summary>
        /// 查询专营店编码
        /// </summary>
        /// <param name="dicParam">参数</param>
        /// <returns>数据表</returns>
        public DataTable QueryDLR_ANSWER_CODEExist(IDictionary<string, string> dicParam)
        {
            SqlQueryParser parser = new SqlQueryParser();

            // Both optional filters are exact matches against enabled dealers only.
            parser.Sql(@"SELECT *
                          FROM T_MDM_ORG_DLR N
                         WHERE N.IS_ENABLE = '1'
                        ");
            parser.Sql("DLR_ANSWER_CODE", @"   AND N.DLR_ANSWER_CODE = @DLR_ANSWER_CODE", DbDataType.NUMBER);
            parser.Sql("DLR_SHORT_NAME", @"    AND N.DLR_SHORT_NAME =  @DLR_SHORT_NAME", DbDataType.NUMBER);
            return parser.Query(dicParam, null);
        }

        /// <summary>
        /// 查询整车库品牌关联
        /// </summary>
        /// <param name="dicParam">参数</param>
        /// <returns>数据表</returns>
        public DataTable QueryCar_stock_HouseAndBrand(IDictionary<string, string> dicParam)
        {
            SqlQueryParser parser = new SqlQueryParser();
            // Lists enabled house–brand pairs with enabled brands, optionally narrowed to one
            // house and one brand.
            parser.Sql(@"SELECT A.CAR_STOCK_HOUSE_ID,
                               A.CAR_HOUSE_NAME,
                               A.CAR_HOUSE_CODE,
                               B.CAR_BRAND_CODE,
                               C.CAR_BRAND_CN
                          FROM T_VE_DB_CAR_STOCK_HOUSE A
                         INNER JOIN T_VE_DB_CAR_STOCK_BRAND_RF B ON A.CAR_STOCK_HOUSE_ID =
                                                                    B.CAR_STOCK_HOUSE_ID
                                                                AND A.IS_ENABLE = '1'
                                                                AND B.IS_ENABLE = '1'
                         INNER JOIN T_MDM_CAR_BRAND C ON C.CAR_BRAND_CODE = B.CAR_BRAND_CODE
                                                     AND C.IS_ENABLE = '1'
                         WHERE 1 = 1
                        ");
            parser.Sql("CAR_STOCK_HOUSE_ID", @"   AND A.CAR_STOCK_HOUSE_ID = @CAR_STOCK_HOUSE_ID", DbDataType.NUMBER);

            parser.Sql("CAR_BRAND_CODE", @"   AND B.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.NUMBER);

            return parser.Query(dicParam, null);
        }

        /// <summary>
        /// 查询品牌存在
        /// </summary>
        /// <param name="dicParam">参数</param>
        /// <returns>数据表</returns>
        public DataTable QueryCar_Brand_CodeExist(IDictionary<string, string> dicParam)
        {
            SqlQueryParser parser = new SqlQueryParser();

            // The whole statement is tied to CAR_BRAND_CN. Unlike the other lookups it does not
            // filter on IS_ENABLE, so disabled brands are found too.
            parser.Sql("CAR_BRAND_CN", @"SELECT * FROM T_MDM_CAR_BRAND T  WHERE T.CAR_BRAND_CN=@CAR_BRAND_CN", DbDataType.NUMBER);



            return parser.Query(dicParam, null);
        }

        /// <summary>
        /// 查询专营店品牌关联
        /// </summary>
        /// <param name="dicParam">参数</param>
        /// <returns>数据表</returns>
        public DataTable QueryDlrAndBrand(IDictionary<string, string> dicParam)
        {
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"SELECT *
                          FROM V_CYVATRA_DLR_SALE_BRAND_INFO V
                        ");
            // The WHERE keyword lives in the DLR_ID fragment, and the brand fragment starts with
            // AND, so a brand filter is added after it.
            parser.Sql("DLR_ID", @" WHERE V.DLR_ID = @DLR_ID", DbDataType.NUMBER);
            parser.Sql("CAR_BRAND_CODE", @"   AND V.CAR_SALE_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.NUMBER);

            return parser.Query(dicParam, null);
        }

        /// <summary>
        /// 查询DLC超期预警设置是否已经存在
        /// </summary>
        /// <param name="dicParam">参数</param>
        /// <param name="tran">事物连接</param>
        /// <returns>数据表</returns>
        public DataTable QueryDFDLCWainingSetExist(IDictionary<string, string> dicParam, DbTransaction tran)
        {
            SqlQueryParser parser = new SqlQueryParser();

            // Uses the same joins as the list query but without brand-list or user filters,
            // returning codes and names of combinations that already have a settings row. tran
            // lets it see rows written earlier in the same transaction.
            parser.Sql(@"SELECT A.CAR_STOCK_HOUSE_ID,
                                   A.CAR_HOUSE_CODE,
                                   A.CAR_HOUSE_NAME,
                                   C.CAR_BRAND_CN,
                                   B.CAR_BRAND_CODE,
                                   E.DLR_ID,
                                   E.DLR_CODE,
                                   E.DLR_SHORT_NAME
                              FROM T_VE_DB_CAR_STOCK_HOUSE A
                             INNER JOIN T_VE_DB_CAR_STOCK_BRAND_RF B ON A.CAR_STOCK_HOUSE_ID =
                                                                        B.CAR_STOCK_HOUSE_ID
                                                                    AND A.IS_ENABLE = '1'
                                                                    AND B.IS_ENABLE = '1'
                             INNER JOIN T_MDM_CAR_BRAND C ON C.CAR_BRAND_CODE = B.CAR_BRAND_CODE
                                                         AND C.IS_ENABLE = '1'
                             inner JOIN V_CYVATRA_DLR_SALE_BRAND_INFO E ON E.CAR_SALE_BRAND_CODE =
                                                                       C.CAR_BRAND_CODE
                                                                   AND E.ORG_TYPE IN ('1', '3')
                             INNER JOIN T_VE_DB_DLC_EXTEND_WARN D ON A.CAR_STOCK_HOUSE_ID =
                                                                     D.STOCK_HOUSE_ID
                                                                 AND D.DLR_ID = E.DLR_ID
                                                                 AND C.CAR_BRAND_CODE =
                                                                     D.CAR_BRAND_CODE
                             WHERE 1 = 1");
            parser.Sql("CAR_STOCK_HOUSE_ID", "   AND A.CAR_STOCK_HOUSE_ID = @CAR_STOCK_HOUSE_ID", DbDataType.NUMBER);
            parser.Sql("DLR_ID", "   AND E.DLR_ID = @DLR_ID", DbDataType.NUMBER);
            parser.Sql("CAR_BRAND_CODE", "   AND B.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.NUMBER);


            return parser.Query(dicParam, tran);
        }

        /// <summary>
        /// 修改DLC超期预警设置
        /// </summary>
        /// <param name="dicParam">参数</param>
        /// <param name="tran">事务</param>
        /// <returns>影响行数</returns>
        public int UpdateDFDLCWainingSet(IDictionary<string, string> dicParam, DbTransaction tran)
        {
            SqlQueryParser updateParser = new SqlQueryParser();


            // Unlike the save loop, this update matches by brand, house and dealer with no
            // UPDATE_CONTROL_ID check, and every matching row gets the new values.
            updateParser.Sql(@" 
                            UPDATE T_VE_DB_DLC_EXTEND_WARN SET 
                             WARN_DAY= @WARN_DAY /*到期预警天数*/,
                             EXTEND_DAY= @EXTEND_DAY /*超期天数*/,
                             MODIFIER= @USER_ID /*最后更新人员*/,
                             LAST_UPDATED_DATE= SYSDATE /*最后更新时间*/,
                             IS_ENABLE= @IS_ENABLE /*是否可用*/,
                             UPDATE_CONTROL_ID= SYS_GUID() /*并发控制字段*/
                         WHERE 1=1 
                             AND CAR_BRAND_CODE=@CAR_BRAND_CODE 
                             AND STOCK_HOUSE_ID=@CAR_STOCK_HOUSE_ID 
                             AND DLR_ID=@DLR_ID 
                        ");

            // The CAR_STOCK_HOUSE_ID entry of dicParam is bound to the STOCK_HOUSE_ID column.
            string[] updateArr = { "WARN_DAY", "EXTEND_DAY", "USER_ID", "IS_ENABLE", "CAR_BRAND_CODE", "CAR_STOCK_HOUSE_ID", "DLR_ID" };

            // Returns the affected count without raising an exception. 0 means no setting exists
            // for that combination, and the caller decides what to do.
            return SqlQueryParser.Update(updateParser.ToString(), dicParam, tran, updateArr);

        }

        /// <summary>
        /// 增加DLC超期预警设置
        /// </summary>
        /// <param name="dicParam">参数</param>
        /// <param name="tran">事务</param>
        /// <returns>影响行数</returns>
        public int InsertDFDLCWainingSet(IDictionary<string, string> dicParam, DbTransaction tran)
        {
            SqlQueryParser updateParser = new SqlQueryParser();


            // This is the same insert as in SaveDFDLROverDueSet but reads the house from
            // CAR_STOCK_HOUSE_ID. IS_ENABLE is always '1' whatever dicParam holds.
            updateParser.Sql(@"
            INSERT INTO T_VE_DB_DLC_EXTEND_WARN (
                 DLC_EXTEND_WARN_ID /*华晟DLC超期预警设置ID*/,
                 STOCK_HOUSE_ID /*整车仓库ID*/,
                 DLR_ID /*专营店ID*/,
                 WARN_DAY /*到期预警天数*/,
                 EXTEND_DAY /*超期天数*/,
                 CAR_BRAND_CODE /*车辆品牌编码*/,
                 CREATOR /*创建人*/,
                 CREATED_DATE /*创建时间*/,
                 MODIFIER /*最后更新人员*/,
                 LAST_UPDATED_DATE /*最后更新时间*/,
                 IS_ENABLE /*是否可用*/,
                 UPDATE_CONTROL_ID /*并发控制字段*/
            )
             VALUES(
                 SYS_GUID(),
                 @CAR_STOCK_HOUSE_ID,
                 @DLR_ID,
                 @WARN_DAY,
                 @EXTEND_DAY,
                 @CAR_BRAND_CODE,
                 @USER_ID,
                 SYSDATE,
                 @USER_ID,
                 SYSDATE,
                 '1',
                 SYS_GUID()
            )");

            string[] updateArr = { "CAR_STOCK_HOUSE_ID", "DLR_ID", "WARN_DAY", "EXTEND_DAY", "CAR_BRAND_CODE", "USER_ID" };

            // Returns the affected count without checking it.
            return SqlQueryParser.Update(updateParser.ToString(), dicParam, tran, updateArr);

        }
    }
}
