/*
 * Builds and runs one Oracle SQL query over dealer stock cars. Each car row in T_MDM_DLR_CAR is
 * joined to its stock record (A) and its config/color view row (B), and optionally to a purchase
 * order detail (D) and a sale record (E). A SqlQueryParser collects SQL text in call order, so the
 * steps must run in this sequence: join text, the fragments placed right after each LEFT JOIN, the
 * WHERE block, the optional filters, then ORDER BY. Each optional filter is added only when its
 * key is in dicParam with a non-empty value. dicParam is passed to the parser again when the query
 * runs, and IS_ALL chooses between a full result and a paged one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Car
{
    /// <summary>
    /// 相应主机厂“经销商”下属的库存车数据访问类（参数中不传值，则该字段不作为查询条件）
    /// </summary>
    public partial class DHostCar
    {
        /// <summary>
        /// 查询相应主机厂“经销商”（经销商）下库存车信息
        /// </summary>
        /// <param name="dicParam">查询条件：
        /// 品牌编码：CAR_BRAND_CODE
        /// 车型配置ID：CAR_CONFIG_ID
        /// 车身颜色ID：CAR_COLOR_ID
        /// 内饰颜色ID:CAR_INCOLOR_ID
        /// VIN：VIN 多个VIN以逗号分隔时进行全匹配，否则进行模糊匹配
        /// 验收入库时间：CHECK_INSTOCK_BEGIN_DATE CHECK_INSTOCK_END_DATE
        /// 最后出门时间：LAST_OUT_DOOR_BEGIN_TIME、LAST_OUT_DOOR_END_TIME
        /// 最后送车通知时间：LAST_DELIVERY_BEGIN_TIME、LAST_DELIVERY_END_TIME
        /// 出货确认指示时间：OUT_CONFIRIM_BEGIN_DATE、OUT_CONFIRIM_END_DATE
        /// 分配时间：ASSIGN_BEGIN_DATE、ASSIGN_END_DATE
        /// 交车日期：DELIVERY_BEGIN_DATE、DELIVERY_END_DATE
        /// 预计交车日期：PRE_DELIVERY_BEGIN_DATE、PRE_DELIVERY_END_DATE
        /// 主机店最一次入库日期：FIRST_IN_HOSTSTOCK_BEGIN_DATE、FIRST_IN_HOSTSTOCK_END_DATE
        /// 下线预定日：OFFLINE_PER_BEGIN_DATE、OFFLINE_PER_END_DATE
        /// 下线日期：OFFLINE_BEGIN_DATE、OFFLINE_END_DATE
        /// 是否查询出全部:IS_ALL 为1,则查询全部，不为1则进行分页查询
        /// </param>
        /// <returns>参照T_MDM_DLR_CAR_STORE表</returns>
        public IDictionary<string, object> QueryCarAllDatePage(IDictionary<string, string> dicParam)
        {
            // Each single-argument parser.Sql call appends text after what is already there, so
            // the statement is built from top to bottom. Moving a call changes which clause its
            // fragment ends up in.
            SqlQueryParser parser = new SqlQueryParser();
            //主机厂经销商库存车查询的库存车实体关系已经更改，不在使用T_MDM_HOST_CAR，改关联 T_MDM_DLR_CAR
            parser.Sql(@"SELECT 0 IS_SELECTED,
                                A.CAR_STORE_ID /*库存车ID*/,
                                M.CAR_ID /*车籍ID*/,
                                M.VIN /*VIN*/,
                                M.CAR_BRAND_CODE /*品牌编码*/,
                                B.CAR_BRAND_CN /*品牌名称*/,
                                M.PRDDUCE_ADDR /*产地*/,
                                M.ENGINE_NO /*发动机号*/,
                                M.PRODUCE_DATE /*生产日期(*/,
                                M.CAR_CONFIG_ID /*车型配置ID*/,
                                M.CAR_COLOR_ID /*车身颜色ID*/,
                                M.CAR_INCOLOR_ID /*内饰颜色ID*/,
                                M.CAR_INCOLOR_NAME /*内饰颜色名称*/,
                                M.CAR_INCOLOR_CODE /*内饰颜色编码*/,
                                B.CAR_INCOLOR_NAMECODE AS CAR_INCOLOR_NAMECODE /*内饰颜色名称编码*/,
                                M.CAR_COLOR_CODE /*车身颜色编码*/,
                                M.CAR_COLOR_NAME /*车身颜色名称*/,
                                B.CAR_COLOR_NAMECODE AS CAR_COLOR_NAMECODE /*车身颜色名称编码*/,
                                B.CAR_SERIES_ID /*车系ID*/,
                                B.CAR_SERIES_CODE /*车系编码*/,
                                B.CAR_SERIES_CNCODE AS CAR_SERIES_NAMECODE /*车系名称编码*/,
                                B.BASE_SERIES_ID /*基准车系ID*/,
                                B.BASE_SERIES_CODE /*基准车系编码*/,
                                B.BASE_SERIES_CNCODE AS BASE_SERIES_NAMECODE /*基准车系名称编码*/,
                                B.CAR_CONFIG_CODE /*车型配置ID*/,
                                B.SMALL_CAR_TYPE_CN /*车型*/,
                                M.ETPT_CAR /*ET/PT*/,
                                TO_CHAR(A.OFFLINE_PER_DATE, 'YYYY-MM-DD') AS OFFLINE_PER_DATE /*下线预定日*/,
                                TO_CHAR(M.OFFLINE_DATE, 'YYYY-MM-DD HH24:MI:SS') AS OFFLINE_DATE /*下线日期*/,
                                TO_CHAR(A.FIRST_IN_HOSTSTOCK_DATE, 'YYYY-MM-DD HH24:MI:SS') AS FIRST_IN_HOSTSTOCK_DATE /*主机厂第一次入库日期*/,
                                TO_CHAR(D.ASSIGN_DATE, 'YYYY-MM-DD HH24:MI:SS') AS ASSIGN_DATE /*分配时间*/,
                                TO_CHAR(D.OUT_CONFIRIM_DATE, 'YYYY-MM-DD HH24:MI:SS') AS OUT_CONFIRIM_DATE /*出货确认指示时间*/,
                                TO_CHAR(D.LAST_DELIVERY_TIME, 'YYYY-MM-DD HH24:MI:SS') AS LAST_DELIVERY_TIME /*最后送车通知时间*/,
                                TO_CHAR(D.LAST_OUT_DOOR_TIME, 'YYYY-MM-DD HH24:MI:SS') AS LAST_OUT_DOOR_TIME /*最后出门时间*/,
                                TO_CHAR(D.CHECK_INSTOCK_DATE, 'YYYY-MM-DD HH24:MI:SS') AS CHECK_INSTOCK_DATE /*验收入库时间*/,
                                TO_CHAR(E.PRE_DELIVER_DATE, 'YYYY-MM-DD HH24:MI:SS') AS PRE_DELIVERY_DATE /*预计交车日期*/,
                                TO_CHAR(E.DELIVERY_DATE, 'YYYY-MM-DD HH24:MI:SS') AS DELIVERY_DATE /*交车日期*/,
                                (SELECT DLR.DLR_SHORT_NAME FROM T_MDM_ORG_DLR DLR WHERE DLR.DLR_ID=D.DLR_ID) AS DLR_NAME,
                                (SELECT DLR.DLR_SHORT_NAME FROM T_MDM_ORG_DLR DLR WHERE DLR.DLR_ID=A.DLR_ID) AS DELIVERY_DLR_NAME,
                                A.REMARK /*REMARK*/
                            FROM T_MDM_DLR_CAR M
                            INNER JOIN T_MDM_DLR_CAR_STORE A ON M.VIN = A.VIN
                            INNER JOIN V_VE_BASE_CARTYPECONFIGCOLOR B ON M.CAR_CONFIG_ID =
                                                                        B.CAR_CONFIG_ID
                                                                    AND M.CAR_COLOR_ID =
                                                                        B.CAR_COLOR_ID
                                                                    AND M.CAR_INCOLOR_ID =
                                                                        B.CAR_INCOLOR_ID
                                                                    AND M.CAR_BRAND_CODE =
                                                                        B.CAR_BRAND_CODE                            
                                                   
                        ");
            // Detail rows with PUR_STATUS 'Z' do not match, and neither do rows whose status is
            // null, because a comparison with null is never true. A car with no matching detail
            // row still appears with every D column null, because this is a LEFT JOIN.
            parser.Sql("LEFT JOIN T_VE_BU_PUR_ORDER_D D ON M.VIN = D.VIN  AND D.PUR_STATUS <> 'Z' ");
            // These D-date fragments are appended straight after the LEFT JOIN text, so they
            // extend its ON condition. There they only decide which detail row matches and do not
            // by themselves drop cars. The same keys are checked again after WHERE. Each
            // two-argument call passes the key under the same name as the @ placeholder in its
            // fragment.
            if (dicParam.ContainsKey("CHECK_INSTOCK_BEGIN_DATE") && !string.IsNullOrEmpty(dicParam["CHECK_INSTOCK_BEGIN_DATE"].ToString()))
                parser.Sql("CHECK_INSTOCK_BEGIN_DATE", "AND  D.CHECK_INSTOCK_DATE>= TO_DATE(@CHECK_INSTOCK_BEGIN_DATE,'YYYYMMDD')/*验收入库时间*/");
            // An end bound adds one day to the parsed date so that the whole end day is covered:
            // an end value for day N gives an upper bound of midnight at the start of day N+1.
            // Values must be in YYYYMMDD form for TO_DATE to read them.
            if (dicParam.ContainsKey("CHECK_INSTOCK_END_DATE") && !string.IsNullOrEmpty(dicParam["CHECK_INSTOCK_END_DATE"].ToString()))
                parser.Sql("CHECK_INSTOCK_END_DATE", "AND  D.CHECK_INSTOCK_DATE<= TO_DATE(@CHECK_INSTOCK_END_DATE,'YYYYMMDD')+1/*验收入库时间*/");
            if (dicParam.ContainsKey("LAST_OUT_DOOR_BEGIN_TIME") && !string.IsNullOrEmpty(dicParam["LAST_OUT_DOOR_BEGIN_TIME"].ToString()))
                parser.Sql("LAST_OUT_DOOR_BEGIN_TIME", "AND  D.LAST_OUT_DOOR_TIME>= TO_DATE(@LAST_OUT_DOOR_BEGIN_TIME,'YYYYMMDD')/*最后出门时间*/");
            if (dicParam.ContainsKey("LAST_OUT_DOOR_END_TIME") && !string.IsNullOrEmpty(dicParam["LAST_OUT_DOOR_END_TIME"].ToString()))
                parser.Sql("LAST_OUT_DOOR_END_TIME", "AND  D.LAST_OUT_DOOR_TIME<= TO_DATE(@LAST_OUT_DOOR_END_TIME,'YYYYMMDD')+1/*最后出门时间*/");
            if (dicParam.ContainsKey("LAST_DELIVERY_BEGIN_TIME") && !string.IsNullOrEmpty(dicParam["LAST_DELIVERY_BEGIN_TIME"].ToString()))
                parser.Sql("LAST_DELIVERY_BEGIN_TIME", "AND  D.LAST_DELIVERY_TIME>= TO_DATE(@LAST_DELIVERY_BEGIN_TIME,'YYYYMMDD')/*最后送车通知时间*/");
            if (dicParam.ContainsKey("LAST_DELIVERY_END_TIME") && !string.IsNullOrEmpty(dicParam["LAST_DELIVERY_END_TIME"].ToString()))
                parser.Sql("LAST_DELIVERY_END_TIME", "AND  D.LAST_DELIVERY_TIME<=TO_DATE( @LAST_DELIVERY_END_TIME,'YYYYMMDD')+1/*最后送车通知时间*/");
            if (dicParam.ContainsKey("OUT_CONFIRIM_BEGIN_DATE") && !string.IsNullOrEmpty(dicParam["OUT_CONFIRIM_BEGIN_DATE"].ToString()))
                parser.Sql("OUT_CONFIRIM_BEGIN_DATE", "AND  D.OUT_CONFIRIM_DATE>= TO_DATE( @OUT_CONFIRIM_BEGIN_DATE,'YYYYMMDD')/*出货确认指示时间*/");
            if (dicParam.ContainsKey("OUT_CONFIRIM_END_DATE") && !string.IsNullOrEmpty(dicParam["OUT_CONFIRIM_END_DATE"].ToString()))
                parser.Sql("OUT_CONFIRIM_END_DATE", "AND D.OUT_CONFIRIM_DATE<= TO_DATE( @OUT_CONFIRIM_END_DATE,'YYYYMMDD')+1/*出货确认指示时间*/");
            if (dicParam.ContainsKey("ASSIGN_BEGIN_DATE") && !string.IsNullOrEmpty(dicParam["ASSIGN_BEGIN_DATE"].ToString()))
                parser.Sql("ASSIGN_BEGIN_DATE", "AND  D.ASSIGN_DATE>= TO_DATE(@ASSIGN_BEGIN_DATE,'YYYYMMDD')/*分配时间*/");
            if (dicParam.ContainsKey("ASSIGN_END_DATE") && !string.IsNullOrEmpty(dicParam["ASSIGN_END_DATE"].ToString()))
                parser.Sql("ASSIGN_END_DATE", "AND  D.ASSIGN_DATE<= TO_DATE(@ASSIGN_END_DATE,'YYYYMMDD')+1/*分配时间*/");
            // Sale record join. The delivery and pre-delivery fragments that follow come before
            // the WHERE block, so they become part of this ON condition rather than filters on the
            // rows returned.
            parser.Sql(@"LEFT JOIN T_MDM_DLR_CAR_SALE E ON M.VIN = E.VIN        ");
            if (dicParam.ContainsKey("DELIVERY_BEGIN_DATE") && !string.IsNullOrEmpty(dicParam["DELIVERY_BEGIN_DATE"].ToString()))
                parser.Sql("DELIVERY_BEGIN_DATE", "AND  E.DELIVERY_DATE>= TO_DATE(@DELIVERY_BEGIN_DATE,'YYYYMMDD')/*交车日期*/");
            if (dicParam.ContainsKey("DELIVERY_END_DATE") && !string.IsNullOrEmpty(dicParam["DELIVERY_END_DATE"].ToString()))
                parser.Sql("DELIVERY_END_DATE", "AND  E.DELIVERY_DATE<= TO_DATE(@DELIVERY_END_DATE,'YYYYMMDD') +1/*交车日期*/");
            if (dicParam.ContainsKey("PRE_DELIVERY_BEGIN_DATE") && !string.IsNullOrEmpty(dicParam["PRE_DELIVERY_BEGIN_DATE"].ToString()))
                parser.Sql("PRE_DELIVERY_BEGIN_DATE", "AND  E.PRE_DELIVER_DATE>= TO_DATE(@PRE_DELIVERY_BEGIN_DATE,'YYYYMMDD')/*预计交车日期*/");
            if (dicParam.ContainsKey("PRE_DELIVERY_END_DATE") && !string.IsNullOrEmpty(dicParam["PRE_DELIVERY_END_DATE"].ToString()))
                parser.Sql("PRE_DELIVERY_END_DATE", "AND  E.PRE_DELIVER_DATE<= TO_DATE(@PRE_DELIVERY_END_DATE,'YYYYMMDD')+1/*预计交车日期*/");
            // 1 = 1 lets every later optional fragment begin with AND, whichever ones are present.
            // NOT EXISTS drops cars whose matched detail row belongs to a purchase order of type
            // '5'. When no detail row matched, D.PUR_ORDER_ID is null, the subquery finds nothing,
            // and the car is kept.
            parser.Sql(@"WHERE 1 = 1
                            AND NOT EXISTS (SELECT 1
                                    FROM T_VE_BU_PUR_ORDER PM
                                    WHERE PM.PUR_ORDER_ID = D.PUR_ORDER_ID
                                    AND PM.PURCHASE_ORDER_TYPE_ID = '5')");
            // Exact match on brand code. The key and the @CAR_BRAND_CODE placeholder share one
            // name, as in every other two-argument call here.
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
                parser.Sql("CAR_BRAND_CODE", "AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE/*品牌编码*/");
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"].ToString()))
            {
                // StringHelper builds the condition text from the raw value, the column name and
                // 600. Its result is appended as it stands, with no key, unlike the
                // placeholder-based filters.
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "M.CAR_CONFIG_ID", 600));
            }
            if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"].ToString()))
            {
                // The column strings for both color filters end in a space, and that space is
                // passed straight into the generated text.
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_COLOR_ID"], "M.CAR_COLOR_ID ", 600));
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"].ToString()))
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_INCOLOR_ID"], "M.CAR_INCOLOR_ID ", 600));
            }
            if (dicParam.ContainsKey("VIN") && !string.IsNullOrEmpty(dicParam["VIN"].ToString()))
            {
                // A comma anywhere after the first character selects the exact-match list. A value
                // with no comma, or one whose only comma is at index 0 such as ",X", goes to the
                // LIKE branch instead.
                if (dicParam["VIN"].IndexOf(",") > 0)
                {
                    // Each entry is trimmed, stripped of surrounding single quotes, has any inner
                    // quote doubled, and is wrapped in quotes. For example, " A1 ,'B2'" becomes
                    // 'A1','B2'. An empty entry, as in "A1,,B2", gives '' in the list.
                    string vinList = string.Join(",", dicParam["VIN"].Split(',')
                        .Select(v => "'" + v.Trim().Trim('\'').Replace("'", "''") + "'").ToArray());
                    // The list is written into the SQL text itself rather than taken from
                    // dicParam, so the IN clause grows with the number of VINs supplied.
                    parser.Sql(" AND M.VIN IN(" + vinList + ")/*VIN*/");
                }
                else
                {
                    // For a single VIN, Like receives the key, the fragment and
                    // PercentSignStyle.Right, and these together set the pattern that M.VIN is
                    // matched against.
                    parser.Like("VIN", "AND M.VIN LIKE @VIN", PercentSignStyle.Right);
                }
            }
            // Filters on the stock record (A) and the car (M) come after WHERE. They use the same
            // scheme as the other dates: the begin bound is >= the parsed date, and the end bound
            // is <= the parsed date plus one.
            if (dicParam.ContainsKey("FIRST_IN_HOSTSTOCK_BEGIN_DATE") && !string.IsNullOrEmpty(dicParam["FIRST_IN_HOSTSTOCK_BEGIN_DATE"].ToString()))
                parser.Sql("FIRST_IN_HOSTSTOCK_BEGIN_DATE", "AND A.FIRST_IN_HOSTSTOCK_DATE >= TO_DATE(@FIRST_IN_HOSTSTOCK_BEGIN_DATE,'YYYYMMDD')/*主机店最一次入库日期*/");
            if (dicParam.ContainsKey("FIRST_IN_HOSTSTOCK_END_DATE") && !string.IsNullOrEmpty(dicParam["FIRST_IN_HOSTSTOCK_END_DATE"].ToString()))
                parser.Sql("FIRST_IN_HOSTSTOCK_END_DATE", "AND A.FIRST_IN_HOSTSTOCK_DATE <= TO_DATE(@FIRST_IN_HOSTSTOCK_END_DATE,'YYYYMMDD')+1/*主机店最一次入库日期*/");
            if (dicParam.ContainsKey("OFFLINE_BEGIN_DATE") && !string.IsNullOrEmpty(dicParam["OFFLINE_BEGIN_DATE"].ToString()))
                parser.Sql("OFFLINE_BEGIN_DATE", "AND M.OFFLINE_DATE>= TO_DATE(@OFFLINE_BEGIN_DATE,'YYYYMMDD')/*下线日期*/");
            if (dicParam.ContainsKey("OFFLINE_END_DATE") && !string.IsNullOrEmpty(dicParam["OFFLINE_END_DATE"].ToString()))
                parser.Sql("OFFLINE_END_DATE", "AND M.OFFLINE_DATE <= TO_DATE(@OFFLINE_END_DATE,'YYYYMMDD')+1/*下线日期*/");
            if (dicParam.ContainsKey("OFFLINE_PER_BEGIN_DATE") && !string.IsNullOrEmpty(dicParam["OFFLINE_PER_BEGIN_DATE"].ToString()))
                parser.Sql("OFFLINE_PER_BEGIN_DATE", "AND  A.OFFLINE_PER_DATE>= TO_DATE(@OFFLINE_PER_BEGIN_DATE,'YYYYMMDD')/*下线预定日*/");
            if (dicParam.ContainsKey("OFFLINE_PER_END_DATE") && !string.IsNullOrEmpty(dicParam["OFFLINE_PER_END_DATE"].ToString()))
                parser.Sql("OFFLINE_PER_END_DATE", "AND  A.OFFLINE_PER_DATE<= TO_DATE(@OFFLINE_PER_END_DATE,'YYYYMMDD')+1/*下线预定日*/");
            // These repeat the D and E date checks from the join section. Because they come after
            // WHERE, they are the ones that remove cars whose date is out of range. That includes
            // cars with no matched D or E row, since a null date fails any comparison.
            if (dicParam.ContainsKey("CHECK_INSTOCK_BEGIN_DATE") && !string.IsNullOrEmpty(dicParam["CHECK_INSTOCK_BEGIN_DATE"].ToString()))
                parser.Sql("CHECK_INSTOCK_BEGIN_DATE", "AND  D.CHECK_INSTOCK_DATE>= TO_DATE(@CHECK_INSTOCK_BEGIN_DATE,'YYYYMMDD')/*验收入库时间*/");
            if (dicParam.ContainsKey("CHECK_INSTOCK_END_DATE") && !string.IsNullOrEmpty(dicParam["CHECK_INSTOCK_END_DATE"].ToString()))
                parser.Sql("CHECK_INSTOCK_END_DATE", "AND  D.CHECK_INSTOCK_DATE<= TO_DATE(@CHECK_INSTOCK_END_DATE,'YYYYMMDD')+1/*验收入库时间*/");
            if (dicParam.ContainsKey("LAST_OUT_DOOR_BEGIN_TIME") && !string.IsNullOrEmpty(dicParam["LAST_OUT_DOOR_BEGIN_TIME"].ToString()))
                parser.Sql("LAST_OUT_DOOR_BEGIN_TIME", "AND  D.LAST_OUT_DOOR_TIME>= TO_DATE(@LAST_OUT_DOOR_BEGIN_TIME,'YYYYMMDD')/*最后出门时间*/");
            if (dicParam.ContainsKey("LAST_OUT_DOOR_END_TIME") && !string.IsNullOrEmpty(dicParam["LAST_OUT_DOOR_END_TIME"].ToString()))
                parser.Sql("LAST_OUT_DOOR_END_TIME", "AND  D.LAST_OUT_DOOR_TIME<= TO_DATE(@LAST_OUT_DOOR_END_TIME,'YYYYMMDD')+1/*最后出门时间*/");
            if (dicParam.ContainsKey("LAST_DELIVERY_BEGIN_TIME") && !string.IsNullOrEmpty(dicParam["LAST_DELIVERY_BEGIN_TIME"].ToString()))
                parser.Sql("LAST_DELIVERY_BEGIN_TIME", "AND  D.LAST_DELIVERY_TIME>= TO_DATE(@LAST_DELIVERY_BEGIN_TIME,'YYYYMMDD')/*最后送车通知时间*/");
            if (dicParam.ContainsKey("LAST_DELIVERY_END_TIME") && !string.IsNullOrEmpty(dicParam["LAST_DELIVERY_END_TIME"].ToString()))
                parser.Sql("LAST_DELIVERY_END_TIME", "AND  D.LAST_DELIVERY_TIME<=TO_DATE( @LAST_DELIVERY_END_TIME,'YYYYMMDD')+1/*最后送车通知时间*/");
            if (dicParam.ContainsKey("OUT_CONFIRIM_BEGIN_DATE") && !string.IsNullOrEmpty(dicParam["OUT_CONFIRIM_BEGIN_DATE"].ToString()))
                parser.Sql("OUT_CONFIRIM_BEGIN_DATE", "AND  D.OUT_CONFIRIM_DATE>= TO_DATE( @OUT_CONFIRIM_BEGIN_DATE,'YYYYMMDD')/*出货确认指示时间*/");
            if (dicParam.ContainsKey("OUT_CONFIRIM_END_DATE") && !string.IsNullOrEmpty(dicParam["OUT_CONFIRIM_END_DATE"].ToString()))
                parser.Sql("OUT_CONFIRIM_END_DATE", "AND D.OUT_CONFIRIM_DATE<= TO_DATE( @OUT_CONFIRIM_END_DATE,'YYYYMMDD')+1/*出货确认指示时间*/");
            if (dicParam.ContainsKey("ASSIGN_BEGIN_DATE") && !string.IsNullOrEmpty(dicParam["ASSIGN_BEGIN_DATE"].ToString()))
                parser.Sql("ASSIGN_BEGIN_DATE", "AND  D.ASSIGN_DATE>= TO_DATE(@ASSIGN_BEGIN_DATE,'YYYYMMDD')/*分配时间*/");
            if (dicParam.ContainsKey("ASSIGN_END_DATE") && !string.IsNullOrEmpty(dicParam["ASSIGN_END_DATE"].ToString()))
                parser.Sql("ASSIGN_END_DATE", "AND  D.ASSIGN_DATE<= TO_DATE(@ASSIGN_END_DATE,'YYYYMMDD')+1/*分配时间*/");
            if (dicParam.ContainsKey("DELIVERY_BEGIN_DATE") && !string.IsNullOrEmpty(dicParam["DELIVERY_BEGIN_DATE"].ToString()))
                parser.Sql("DELIVERY_BEGIN_DATE", "AND  E.DELIVERY_DATE>= TO_DATE(@DELIVERY_BEGIN_DATE,'YYYYMMDD')/*交车日期*/");
            if (dicParam.ContainsKey("DELIVERY_END_DATE") && !string.IsNullOrEmpty(dicParam["DELIVERY_END_DATE"].ToString()))
                parser.Sql("DELIVERY_END_DATE", "AND  E.DELIVERY_DATE<= TO_DATE(@DELIVERY_END_DATE,'YYYYMMDD') +1/*交车日期*/");
            if (dicParam.ContainsKey("PRE_DELIVERY_BEGIN_DATE") && !string.IsNullOrEmpty(dicParam["PRE_DELIVERY_BEGIN_DATE"].ToString()))
                parser.Sql("PRE_DELIVERY_BEGIN_DATE", "AND  E.PRE_DELIVER_DATE>= TO_DATE(@PRE_DELIVERY_BEGIN_DATE,'YYYYMMDD')/*预计交车日期*/");
            if (dicParam.ContainsKey("PRE_DELIVERY_END_DATE") && !string.IsNullOrEmpty(dicParam["PRE_DELIVERY_END_DATE"].ToString()))
                parser.Sql("PRE_DELIVERY_END_DATE", "AND  E.PRE_DELIVER_DATE<= TO_DATE(@PRE_DELIVERY_END_DATE,'YYYYMMDD')+1/*预计交车日期*/");


            // Sorting is appended last so that it follows every WHERE fragment. Only brand code is
            // sorted, so the order of cars within one brand is left to the database.
            parser.Sql(" ORDER BY B.CAR_BRAND_CODE");

            bool isAll = false;
            // Only the exact string "1" selects the full query. A missing key, an empty value or
            // any other value leaves isAll false, and the result is paged.
            if (dicParam.ContainsKey("IS_ALL") && !string.IsNullOrEmpty(dicParam["IS_ALL"]))
            {
                if (dicParam["IS_ALL"].ToString() == "1")
                {
                    isAll = true;
                }
            }
            if (isAll)
            {
                // The full result is wrapped in a new dictionary under StaticConstant.DT_RESULT,
                // so both branches return IDictionary<string, object>.
                IDictionary<string, object> result = new Dictionary<string, object>();
                result[StaticConstant.DT_RESULT] = parser.Query(dicParam);//全部查询
                return result;
            }
            else
            {
                // QueryPage also receives dicParam, and its dictionary is returned directly,
                // without the DT_RESULT wrapper used in the full-query branch.
                return parser.QueryPage(dicParam);//分页
            }
        }
    }
}
