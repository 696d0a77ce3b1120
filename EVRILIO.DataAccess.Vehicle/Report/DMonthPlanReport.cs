/*
 * Builds and runs Oracle SQL reports of dealer monthly plan quantities from T_VE_BU_MONTH_PLAN,
 * returning ADO.NET DataTables. QueryMonthPlanReport_NotSort joins an aggregate of quantities per
 * dealer, car configuration, colors and month (DataA) to a per-dealer pivot of plan status for
 * three consecutive months (DataB). QueryMonthPlanReport then adds zero-quantity rows for each
 * car/month combination from QueryCarTypeInfo and re-sorts the combined table in memory. Every
 * query gets the same filters from IN_QueryCondition, so the subqueries and the placeholder query
 * all see the same dealers, brands, configurations, colors and three-month window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using EVRILIO.Tools;
using System.Data.Common;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// 月度合计报表数据访问类
    /// </summary>
    public class DMonthPlanReport
    {

        /// <summary>
        /// Returns the report rows in SQL order, without placeholder rows. dicParam must contain
        /// PLAN_MONTH beginning with YYYYMM, because it is read directly when the month columns are
        /// built. Each row carries Month1..Month3 for its dealer, or '未上传' where the dealer has no
        /// status row.
        /// </summary>
        public DataTable QueryMonthPlanReport_NotSort(IDictionary<string, string> dicParam)
        {
            #region SQL

            SqlQueryParser parser = new SqlQueryParser();
            // DataA sums PLAN_QTY per dealer, car configuration, body color, interior color and
            // month. The IS NOT NULL tests on VP drop plan rows with no matching
            // configuration/color record, so the LEFT JOIN keeps only matched rows. Missing order
            // numbers become '9999' so every row still has a sort key.
            parser.Sql(@"SELECT /*+ no_merge(DataA) no_merge(Datab) use_hash(DataA) use_hash(Datab)  */ nvl(DataB.Month1,'未上传') Month1,
nvl(DataB.Month2,'未上传') Month2,
nvl(DataB.Month3,'未上传') Month3,

DataA.*   FROM  (SELECT /*+ leading(DR) no_merge(VP)  */ VD.AREA_NAME, /*地区*/
                           VD.BIG_AREA_NAME, /*大区*/
                           VD.SMALL_AREA_NAME, /*小区*/
                           VD.PROVINCE_NAME, /*省份*/
                           VD.CITY_NAME, /*城市*/
                           VD.DLR_SHORT_NAME, /* 专营店名称*/    
                           VD.DLR_ID,
                           nvl(VD.ZONE_ORDER_NO,'9999') ZONE_ORDER_NO, /*地区排列顺序*/
                           nvl(VD.BIG_AREA_ORDER_NO,'9999') BIG_AREA_ORDER_NO, /*大区排列顺序*/
                           nvl(VD.PROVINCE_ORDER_NO,'9999') PROVINCE_ORDER_NO, /*省份排列顺序*/
                           nvl(VD.DLR_ORDER_NO,'9999') DLR_ORDER_NO, /*专营店排列顺序*/
                           NVL(VP.SERIES_ORDER_NO,'9999') SERIES_ORDER_NO,/*车系顺序*/
                           NVL(VP.BASE_SERIES_ORDER_NO,'9999') BASE_SERIES_ORDER_NO,
                           NVL(VP.SMALL_CAR_TYPE_ORDER_NO,'9999') SMALL_CAR_TYPE_ORDER_NO,/*车型顺序*/
                           NVL(VP.CAR_CONFIG_ORDER_NO,'9999') CAR_CONFIG_ORDER_NO,
                           VP.CAR_SERIES_CNCODE, /*车系中文/编码*/
                           VP.BASE_SERIES_CNCODE, /*基准车系编码*/
                           VP.SMALL_CAR_TYPE_CODE, /*车型*/
                           VP.CAR_CONFIG_CODE, /*18位码*/
                           VP.CAR_COLOR_NAMECODE, /*车身颜色*/
                           VP.CAR_INCOLOR_NAMECODE, /*内饰颜色*/
                            DR.PLAN_MONTH,

                           SUM(NVL(DR.PLAN_QTY, 0)) AS CNT
                          FROM T_VE_BU_MONTH_PLAN DR
                         INNER JOIN V_CYVATRA_DLR_ORG_VE VD ON VD.DLR_ID = DR.DLR_ID
                                                     AND VD.COMP_TYPE = 'D'
                                                      AND VD.IS_ENABLE='1' 
                         LEFT JOIN V_VE_BASE_CARTYPECONFIGCOLOR VP ON DR.CAR_CONFIG_ID=VP.CAR_CONFIG_ID
                            AND DR.CAR_COLOR_ID=VP.CAR_COLOR_ID
                            AND DR.CAR_INCOLOR_ID=VP.CAR_INCOLOR_ID
                         
                         WHERE DR.IS_ENABLE = '1'
                        AND VP.CAR_CONFIG_ID IS NOT NULL
                        AND VP.CAR_INCOLOR_ID IS NOT NULL
                        AND VP.CAR_COLOR_ID IS NOT NULL
                        ");

            // The keyed overload ties this IN clause to the PLAN_STATUS entry in dicParam; the
            // value is bound later by Query(dicParam).
            parser.Sql("PLAN_STATUS", "   AND DR.PLAN_STATUS IN (@PLAN_STATUS)");

            // Adds the brand, configuration, color, dealer and month-window filters to DataA; the
            // same call at DataB keeps both sides filtered alike.
            IN_QueryCondition(dicParam, parser);

            // The grouping keys match the non-aggregated select columns plus VD.ORDER_NO, giving
            // one CNT per dealer, car configuration/colors and month.
            parser.Sql(@" GROUP BY VD.AREA_NAME, /*地区*/
                                  VD.BIG_AREA_NAME, /*大区*/
                                  VD.SMALL_AREA_NAME, /*小区*/
                                  VD.PROVINCE_NAME, /*省份*/
                                  VD.CITY_NAME, /*城市*/
                                  VD.DLR_SHORT_NAME, /* 专营店名称*/
                                    VD.DLR_ID,
                                  VD.ORDER_NO,
                                  VD.ZONE_ORDER_NO,
                                  VD.BIG_AREA_ORDER_NO,
                                  VD.PROVINCE_ORDER_NO,
                                 VD.DLR_ORDER_NO,
                                  VP.CAR_SERIES_CNCODE, /*车系中文/编码*/
                                  VP.BASE_SERIES_CNCODE, /*基准车系编码*/
                                  VP.SMALL_CAR_TYPE_CODE, /*车型*/
                                  VP.CAR_CONFIG_CODE, /*18位码*/
                                  VP.CAR_COLOR_NAMECODE, /*车身颜色*/
                                  VP.CAR_INCOLOR_NAMECODE,/*内饰颜色*/
                                  VP.SERIES_ORDER_NO, /*车系顺序*/
                VP.BASE_SERIES_ORDER_NO,
                VP.SMALL_CAR_TYPE_ORDER_NO, /*车型顺序*/
               VP.CAR_CONFIG_ORDER_NO,
                                  DR.PLAN_MONTH 
                                ORDER BY 
                              VD.ZONE_ORDER_NO, /*地区*/
                              VD.BIG_AREA_ORDER_NO, /*大区*/
                              VD.PROVINCE_ORDER_NO,
                              VD.DLR_ORDER_NO,
                              DR.PLAN_MONTH,
                              VP.CAR_SERIES_CNCODE, /*车系中文/编码*/
                              VP.BASE_SERIES_CNCODE, /*基准车系编码*/
                              VP.SMALL_CAR_TYPE_CODE, /*车型*/
                              VP.CAR_CONFIG_CODE, /*18位码*/
                              VP.CAR_COLOR_NAMECODE, /*车身颜色*/
                              VP.CAR_INCOLOR_NAMECODE /*内饰颜色*/
                            ) DataA Left join
                        ");

            // Produces the three month strings that name the pivot columns, e.g. '202311' gives
            // 202311, 202312, 202401. This matches the three-month window IN_QueryCondition puts
            // on PLAN_MONTH.
            List<string> Months = this.GenerateMonth(dicParam["PLAN_MONTH"].ToString(), 3);
                                                                
            parser.Sql(@"(SELECT CC.DLR_ID,");

            // Builds the outer select of DataB: for each month i, MAX over the per-month status
            // column, run through F_DB_GETLOOKVALUE('VE0042', …, '') and aliased Month{i}, with
            // commas between all but the last column.
            for (int i = 1; i <= Months.Count; i++)
            {
                parser.Sql("F_DB_GETLOOKVALUE('VE0042',MAX(CC.MONTH" + i.ToString());
                parser.Sql("),'') as Month" + i.ToString());
                if (i < Months.Count)
                {
                    parser.Sql(",");
                }
            }
            parser.Sql(@" FROM (SELECT  ");
            // Inner select of DataB: each MonthN column holds PLAN_STATUS only when the row's
            // PLAN_MONTH equals month N and is null otherwise. The trailing comma of every column
            // is absorbed by the DR.Dlr_Id column that follows.
            for (int i = 1; i <= Months.Count; i++)
            {
                // Single quotes in the month string are doubled so the value stays one SQL
                // literal.
                parser.Sql("decode(DR.PLAN_MONTH, '" + Months[i - 1].Replace("'", "''") + "', DR.Plan_Status ,null)  as Month" + i.ToString() + ",");
            }

            parser.Sql(@"   DR.Dlr_Id            FROM T_VE_BU_MONTH_PLAN DR
													WHERE DR.IS_ENABLE = '1'");

            parser.Sql("PLAN_STATUS", "   AND DR.PLAN_STATUS IN (@PLAN_STATUS)");

            IN_QueryCondition(dicParam, parser);

            // The inner grouping collapses duplicate status values per dealer and month. The outer
            // GROUP BY DLR_ID then folds the three month columns into one row per dealer, and MAX
            // keeps the highest status when a month has several.
            parser.Sql(@" GROUP BY DR.Dlr_Id,DR.PLAN_MONTH ,DR.Plan_Status)");
            parser.Sql(@"CC GROUP BY DLR_ID )");
            // DataB is left-joined by dealer only, so every DataA row of a dealer gets the same
            // three month statuses.
            parser.Sql(@"DataB ON DataA.dlr_id=DataB.Dlr_Id");


            // The outer query re-orders the joined rows by area, region, province and dealer order
            // numbers, because the join does not keep the subquery's order.
            parser.Sql(@"ORDER BY 
                                              DataA.ZONE_ORDER_NO, /*地区*/
                              DataA.BIG_AREA_ORDER_NO, /*大区*/
                              DataA.PROVINCE_ORDER_NO,
                              DataA.DLR_ORDER_NO");
         


            #endregion

            // dicParam supplies the values for the @PLAN_STATUS and @PLAN_MONTH placeholders
            // appended above.
            return parser.Query(dicParam);


        }

        /// <summary>
        /// 报表信息
        /// </summary>
        /// <param name="dicParam">查询参数</param>
        /// <returns></returns>
        public DataTable QueryMonthPlanReport(IDictionary<string, string> dicParam)
        {

            #region 插入单元格，如果不存在记录还显示

            // These are the DataView sort keys: area, region, province, dealer and then series
            // order number, all ascending. Columns not listed here do not affect the row order.
            string textSort ="ZONE_ORDER_NO,\r\n                                  BIG_AREA_ORDER_NO,\r\n                                  PROVINCE_ORDER_NO,\r\n                                  DLR_ORDER_NO,\r\n                                  SERIES_ORDER_NO";

            DataTable tab = QueryMonthPlanReport_NotSort(dicParam);

            // A null or empty result is returned as is, so no placeholder rows are made when
            // nothing matched.
            if (tab == null || tab.Rows.Count == 0)
                return tab;

            DataTable dt;
            // One row per dealer, car configuration/colors and month under the same filters. Each
            // row becomes a zero-quantity placeholder below.
            dt = this.QueryCarTypeInfo(dicParam);

                 // The first report row acts as a template. Rows.Add copies the array into a new
                 // row each time, so editing the added rows leaves values unchanged.
                 object[] values = tab.Rows[0].ItemArray;

                // Clone copies the columns only, so newTable starts empty with the report's
                // schema.
                DataTable newTable = tab.Clone(); ;


                for (int i = 0; i < dt.Rows.Count; i++)
                {

                    DataRow row = dt.Rows[i];




                    // Dealer, area, order-number and Month1..Month3 columns come from the template
                    // row, not from the dt row. Only CNT, PLAN_MONTH and the six car columns below
                    // are replaced.
                    newTable.Rows.Add(values);
                    // CNT is 0 so the placeholder shows the combination without adding to any
                    // quantity.
                    newTable.Rows[newTable.Rows.Count - 1]["CNT"] = 0;
                    newTable.Rows[newTable.Rows.Count - 1]["PLAN_MONTH"] = row["PLAN_MONTH"];

                    newTable.Rows[newTable.Rows.Count - 1]["CAR_SERIES_CNCODE"] = row["CAR_SERIES_CNCODE"];/*车系中文/编码*/
                    newTable.Rows[newTable.Rows.Count - 1]["BASE_SERIES_CNCODE"] = row["BASE_SERIES_CNCODE"];/*基准车系编码*/
                    newTable.Rows[newTable.Rows.Count - 1]["SMALL_CAR_TYPE_CODE"] = row["SMALL_CAR_TYPE_CODE"]; /*车型*/
                    newTable.Rows[newTable.Rows.Count - 1]["CAR_CONFIG_CODE"] = row["CAR_CONFIG_CODE"]; /*18位码*/
                    newTable.Rows[newTable.Rows.Count - 1]["CAR_COLOR_NAMECODE"] = row["CAR_COLOR_NAMECODE"]; /*车身颜色*/
                    newTable.Rows[newTable.Rows.Count - 1]["CAR_INCOLOR_NAMECODE"] = row["CAR_INCOLOR_NAMECODE"]; /*内饰颜色*/
                }

                // Appends the real report rows after the placeholders. With no primary key on the
                // table, Merge adds rows rather than matching them.
                newTable.Merge(tab);
                newTable.DefaultView.Sort = textSort;
                // ToTable copies the rows in the view's sort order into a new table, which becomes
                // the result.
                tab = newTable.DefaultView.ToTable();
            

            return tab;

            #endregion


        }



        /// <summary>
        /// Uses the same joins and filters as DataA without the optimizer hints. It returns one row
        /// per dealer, car configuration/colors and month, with summed CNT, ordered by month and
        /// car order numbers. The caller reads only PLAN_MONTH and the six car columns from each
        /// row.
        /// </summary>
        private DataTable QueryCarTypeInfo(IDictionary<string, string> dicParam)
        {
            #region SQL
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"SELECT VD.AREA_NAME, /*地区*/
                           VD.BIG_AREA_NAME, /*大区*/
                           VD.SMALL_AREA_NAME, /*小区*/
                           VD.PROVINCE_NAME, /*省份*/
                           VD.CITY_NAME, /*城市*/
                           VD.DLR_SHORT_NAME, /* 专营店名称*/    
                           VD.DLR_ID,
                           VP.CAR_SERIES_CNCODE, /*车系中文/编码*/
                           VP.BASE_SERIES_CNCODE, /*基准车系编码*/
                           VP.SMALL_CAR_TYPE_CODE, /*车型*/
                           VP.CAR_CONFIG_CODE, /*18位码*/
                           VP.CAR_COLOR_NAMECODE, /*车身颜色*/
                           VP.CAR_INCOLOR_NAMECODE, /*内饰颜色*/
                           NVL(VP.SERIES_ORDER_NO,'9999') SERIES_ORDER_NO,/*车系顺序*/
                           NVL(VP.BASE_SERIES_ORDER_NO,'9999') BASE_SERIES_ORDER_NO,
                           NVL(VP.SMALL_CAR_TYPE_ORDER_NO,'9999') SMALL_CAR_TYPE_ORDER_NO,/*车型顺序*/
                           NVL(VP.CAR_CONFIG_ORDER_NO,'9999') CAR_CONFIG_ORDER_NO,
                            DR.PLAN_MONTH,

                           SUM(NVL(DR.PLAN_QTY, 0)) AS CNT
                          FROM T_VE_BU_MONTH_PLAN DR
                         INNER JOIN V_CYVATRA_DLR_ORG_VE VD ON VD.DLR_ID = DR.DLR_ID
                                                     AND VD.COMP_TYPE = 'D'
                                                      AND VD.IS_ENABLE='1' 
                         LEFT JOIN V_VE_BASE_CARTYPECONFIGCOLOR VP ON DR.CAR_CONFIG_ID=VP.CAR_CONFIG_ID
                            AND DR.CAR_COLOR_ID=VP.CAR_COLOR_ID
                            AND DR.CAR_INCOLOR_ID=VP.CAR_INCOLOR_ID
                         
                         WHERE DR.IS_ENABLE = '1'
                        AND VP.CAR_CONFIG_ID IS NOT NULL
                        AND VP.CAR_INCOLOR_ID IS NOT NULL
                        AND VP.CAR_COLOR_ID IS NOT NULL
                        ");

            parser.Sql("PLAN_STATUS", "   AND DR.PLAN_STATUS IN (@PLAN_STATUS)");

            // Same filters as the report query, so placeholders cover only combinations that exist
            // in the filtered plan data.
            IN_QueryCondition(dicParam, parser);

            parser.Sql(@" GROUP BY VD.AREA_NAME, /*地区*/
                                  VD.BIG_AREA_NAME, /*大区*/
                                  VD.SMALL_AREA_NAME, /*小区*/
                                  VD.PROVINCE_NAME, /*省份*/
                                  VD.CITY_NAME, /*城市*/
                                  VD.DLR_SHORT_NAME, /* 专营店名称*/
                                    VD.DLR_ID,
                                  VD.ORDER_NO,
                                  VP.CAR_SERIES_CNCODE, /*车系中文/编码*/
                                  VP.BASE_SERIES_CNCODE, /*基准车系编码*/
                                  VP.SMALL_CAR_TYPE_CODE, /*车型*/
                                  VP.CAR_CONFIG_CODE, /*18位码*/
                                  VP.CAR_COLOR_NAMECODE, /*车身颜色*/
                                  VP.CAR_INCOLOR_NAMECODE /*内饰颜色*/,
                                  VP.SERIES_ORDER_NO, 
                                  VP.BASE_SERIES_ORDER_NO,
                                  VP.SMALL_CAR_TYPE_ORDER_NO, 
                                  VP.CAR_CONFIG_ORDER_NO,
                                  DR.PLAN_MONTH 
                                
                            
                        ");
            // Rows are ordered by month, then series, base series, car type and configuration
            // order numbers, which sets the order in which placeholders are added.
            parser.Sql(@" ORDER BY DR.PLAN_MONTH,VP.SERIES_ORDER_NO,
          VP.BASE_SERIES_ORDER_NO,
          VP.SMALL_CAR_TYPE_ORDER_NO,
          VP.CAR_CONFIG_ORDER_NO ");
            return parser.Query(dicParam);
            #endregion

        }



           /// <summary>
           /// Returns PLAN_MONTH for each matching plan row under the report's filters, ordered by
           /// month. There is no grouping or DISTINCT, so a month appears once per plan record.
           /// </summary>
           private DataTable QueryCarTypeInfoMonth(IDictionary<string, string> dicParam)
        {
            #region SQL
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"SELECT 
                            DR.PLAN_MONTH

                           
                          FROM T_VE_BU_MONTH_PLAN DR
                         INNER JOIN V_CYVATRA_DLR_ORG_VE VD ON VD.DLR_ID = DR.DLR_ID
                                                     AND VD.COMP_TYPE = 'D'
                                                      AND VD.IS_ENABLE='1' 
                         LEFT JOIN V_VE_BASE_CARTYPECONFIGCOLOR VP ON DR.CAR_CONFIG_ID=VP.CAR_CONFIG_ID
                            AND DR.CAR_COLOR_ID=VP.CAR_COLOR_ID
                            AND DR.CAR_INCOLOR_ID=VP.CAR_INCOLOR_ID
                         
                         WHERE DR.IS_ENABLE = '1'
                        AND VP.CAR_CONFIG_ID IS NOT NULL
                        AND VP.CAR_INCOLOR_ID IS NOT NULL
                        AND VP.CAR_COLOR_ID IS NOT NULL
                        ");

            parser.Sql("PLAN_STATUS", "   AND DR.PLAN_STATUS IN (@PLAN_STATUS)");

            IN_QueryCondition(dicParam, parser);


            parser.Sql(@" ORDER BY DR.PLAN_MONTH ");
            return parser.Query(dicParam);
            #endregion

        }

        /// <summary>
        /// 生成月份
        /// </summary>
        /// <param name="StartYYYYMM">起始年月</param>
        /// <param name="Months">几个月</param>
        /// <returns></returns>
        private List<string> GenerateMonth(string StartYYYYMM, int Months)
        {
            List<string> result = new List<string>();

            string strDate;
            // StartYYYYMM needs at least six characters, the first four a year and the next two a
            // month, or Substring/Convert throws. A Months value of zero or less returns an empty
            // list.
            int year = Convert.ToInt32(StartYYYYMM.Substring(0, 4));
            int month = Convert.ToInt32(StartYYYYMM.Substring(4, 2));
            for (int i = 0; i < Months; i++)
            {
                if (i == 0)
                {
                    // The first entry is the input string unchanged; only later entries are
                    // rebuilt from year and month.
                    strDate = StartYYYYMM;
                    result.Add(strDate);
                }
                else
                {
                    // After December the year goes up and the month resets to 1, e.g. 202312 then
                    // 202401.
                    if (month + 1 > 12)
                    {
                        year += 1;
                        month = 1;
                    }
                    else
                    {
                        month += 1;
                    }

                    // Months below 10 are zero-padded so each string stays YYYYMM, e.g. 2024 and 3
                    // give 202403.
                    if (month < 10)
                    {
                        strDate = year.ToString() + "0" + month.ToString();
                    }
                    else
                    {
                        strDate = year.ToString() + month.ToString();
                    }
                   
                    result.Add(strDate);
                }
            }
            return result;
        }
      
        /// <summary>
        /// 查询条件处理
        /// </summary>
        /// <param name="dicParam">参数</param>
        /// <param name="parser">SQL解析器</param>
        private void IN_QueryCondition(IDictionary<string, string> dicParam, SqlQueryParser parser)
        {
            // Each list filter is added only when its key is present and non-empty. The
            // comma-separated values are turned into quoted literals by QuoteInList and written
            // into the SQL text rather than bound.
            if (dicParam.ContainsKey("CAR_BRAND_CODES") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODES"].ToString()))
            {
                parser.Sql("    AND DR.CAR_BRAND_CODE  IN(" + QuoteInList(dicParam["CAR_BRAND_CODES"].ToString()) + ")");
            }
            if (dicParam.ContainsKey("CAR_CONFIG_IDS") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_IDS"].ToString()))
            {
                parser.Sql("    AND DR.CAR_CONFIG_ID  IN(" + QuoteInList(dicParam["CAR_CONFIG_IDS"].ToString()) + ")");
            }
            if (dicParam.ContainsKey("CAR_COLOR_IDS") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_IDS"].ToString()))
            {
                parser.Sql("    AND DR.CAR_COLOR_ID  IN(" + QuoteInList(dicParam["CAR_COLOR_IDS"].ToString()) + ")");
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_IDS") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_IDS"].ToString()))
            {
                parser.Sql("    AND DR.CAR_INCOLOR_ID  IN(" + QuoteInList(dicParam["CAR_INCOLOR_IDS"].ToString()) + ")");
            }
           
            // An explicit DLR_IDS list wins over USER_ID; the user-based dealer lookup runs only
            // when DLR_IDS is missing or empty. The list, column name and 600 go to
            // StringHelper.GetQueryConditionUseOr.
            if (dicParam.ContainsKey("DLR_IDS") && !string.IsNullOrEmpty(dicParam["DLR_IDS"].ToString()))
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_IDS"], "DR.Dlr_Id", 600));
            }
            else if (dicParam.ContainsKey("USER_ID") && dicParam["USER_ID"] != null && dicParam["USER_ID"].ToString() != "")
            {//根据人分权
                IDictionary<string, string> param = new Dictionary<string, string>();
                param["USER_ID"] = dicParam["USER_ID"].ToString();
                EVRILIO.DataAccess.Vehicle.BaseData.DCommonRule dCommonRule = new BaseData.DCommonRule();
                // Dealer IDs come from DCommonRule.QueryUserDealer for this user and are filtered
                // through the same helper on DR.DLR_ID.
                string strDlr = dCommonRule.QueryUserDealer(param);
                parser.Sql(StringHelper.GetQueryConditionUseOr(strDlr, "DR.DLR_ID", 600));
            }
            if (dicParam.ContainsKey("PLAN_MONTH") && !string.IsNullOrEmpty(dicParam["PLAN_MONTH"].ToString()))
            {
                // Two clauses give a half-open three-month window. For PLAN_MONTH '202311', rows
                // run from '202311' up to but not including '202402', the value ADD_MONTHS(…,3)
                // formats to.
                parser.Sql("PLAN_MONTH", " AND DR.PLAN_MONTH >= @PLAN_MONTH");


                parser.Sql("PLAN_MONTH", " AND DR.PLAN_MONTH <to_char( ADD_MONTHS(TO_DATE(@PLAN_MONTH, 'YYYYMM'),3),'yyyymm')");
            }
        }


        /// <summary>
        /// 将逗号分隔的值列表（可带单引号）转换为带引号的SQL字面量列表
        /// </summary>
        /// <param name="list">值列表</param>
        /// <returns></returns>
        private static string QuoteInList(string list)
        {
            // Walks the string one character at a time. quoted records whether the scan is inside
            // single quotes; item holds the value being built.
            List<string> items = new List<string>();
            System.Text.StringBuilder item = new System.Text.StringBuilder();
            bool quoted = false;
            for (int i = 0; i < list.Length; i++)
            {
                char c = list[i];
                if (c == '\'')
                {
                    // Inside quotes, a doubled quote stands for one literal quote character and
                    // both characters are used up.
                    if (quoted && i + 1 < list.Length && list[i + 1] == '\'')
                    {
                        item.Append('\'');
                        i++;
                    }
                    else
                    {
                        // Any other quote opens or closes a quoted part and is not kept in the
                        // value.
                        quoted = !quoted;
                    }
                }
                else if (!quoted && c == ',')
                {
                    // Only commas outside quotes split values, so 'B,C' stays one item.
                    // Consecutive or trailing commas produce empty items.
                    items.Add(item.ToString());
                    item.Length = 0;
                }
                else if (quoted || !char.IsWhiteSpace(c))
                {
                    item.Append(c);
                }
            }
            items.Add(item.ToString());
            // Each item is wrapped in quotes with inner quotes doubled. Example: A, 'B,C', 'O''K'
            // gives 'A','B,C','O''K'.
            return string.Join(",", items.Select(s => "'" + s.Replace("'", "''") + "'").ToArray());
        }

        /// <summary>
        /// 日期范围查询条件，如果没有查询参数，查询条件自动去掉该字段
        /// </summary>
        /// <param name="dicParam">查询参数</param>
        /// <param name="parser">SQL解析器</param>
        /// <param name="date_query_field">日期查询字段，例如t.date_field</param>
        private void DateRange_QueryCondition(IDictionary<string, string> dicParam, SqlQueryParser parser, string date_query_field)
        {


            // The parameter key is the part after the first dot of the field name (the whole name
            // if there is no dot) plus _END, e.g. t.date_field looks up date_field_END. The value
            // is written as a literal with quotes doubled and parsed as YYYY-MM-DD HH24:MI:SS.
            if (dicParam.ContainsKey(date_query_field.Contains(".") ? date_query_field.Split('.')[1] + "_END" : date_query_field + "_END") && !string.IsNullOrEmpty(dicParam[date_query_field.Contains(".") ? date_query_field.Split('.')[1] + "_END" : date_query_field + "_END"]))
            {
                parser.Sql("     AND " + date_query_field + " <= TO_DATE('" + dicParam[date_query_field.Contains(".") ? date_query_field.Split('.')[1] + "_END" : date_query_field + "_END"].ToString().Replace("'", "''") + "', 'YYYY-MM-DD HH24:MI:SS') /*结束日期*/ ");
            }
            // The matching _BEGIN key adds an inclusive lower bound. Either bound is skipped when
            // its key is absent or empty, so a range can be open on either side.
            if (dicParam.ContainsKey(date_query_field.Contains(".") ? date_query_field.Split('.')[1] + "_BEGIN" : date_query_field + "_BEGIN") && !string.IsNullOrEmpty(dicParam[date_query_field.Contains(".") ? date_query_field.Split('.')[1] + "_BEGIN" : date_query_field + "_BEGIN"].ToString()))
            {
                parser.Sql("      AND " + date_query_field + " >= TO_DATE('" + dicParam[date_query_field.Contains(".") ? date_query_field.Split('.')[1] + "_BEGIN" : date_query_field + "_BEGIN"].ToString().Replace("'", "''") + "', 'YYYY-MM-DD HH24:MI:SS') /*开始日期*/ ");
            }
        }

    }
}
