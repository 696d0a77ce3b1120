/*
 * Runs the distributed-vehicle report over purchase order lines with cash type '3', joined to
 * their stock house, car, store, dealer organisation and car configuration.
 * QueryDistributedVehicleInfo writes the fixed SELECT and then calls IN_QueryCondition and three
 * DateRange_QueryCondition passes, which add filters from the same string dictionary. Only after
 * those does it add the ORDER BY. Comma-separated lists become quoted literals through ToInList
 * and are placed into the SQL text, while a single VIN search binds a parameter. The result holds
 * either every matching row or one page, depending on IS_ALL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVRILIO.Tools;
using VELTALIX.TEC.Data.Data2;
using EVRILIO.DataAccess.Common;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    public class DDistributedVehicleInfoQuery
    {
        /// <summary>
        /// dicParam is both the filter source and the bind source for Query and QueryPage.
        /// IN_QueryCondition writes ORG_TYPE into it, so the caller's dictionary changes.
        /// </summary>
        public IDictionary<string, object> QueryDistributedVehicleInfo(IDictionary<string, string> dicParam)
        {
            SqlQueryParser parser = new SqlQueryParser();

            // Two filters make outer joins act as inner ones: PCT.PURCASH_TYPE_ID = '3' removes
            // lines without a matching cash type, and the ORG_TYPE condition added later does the
            // same for VD. The INNER JOIN to VP uses CAR columns, so lines whose VIN has no
            // enabled car record drop out. DLRPURPRICE is product price minus config price, with
            // nulls counted as 0; for example, 150000 and null give 150000.
            parser.Sql(@"SELECT VD.AREA_NAME, /*地区*/
                               VD.BIG_AREA_NAME, /*大区*/
                               VD.SMALL_AREA_NAME, /*小区*/
                               VD.PROVINCE_NAME, /*省份*/
                               VD.CITY_NAME, /*城市*/
                               VD.DLR_SHORT_NAME, /*专营店名称*/
                               VP.CAR_BRAND_CN,
                               VP.CAR_SERIES_CNCODE, /*车系中文/编码*/
                               VP.BASE_SERIES_CNCODE, /*基准车系中文/编码*/
                               VP.SMALL_CAR_TYPE_CN, /*车型小类中文名称*/
                               VP.SMALL_CAR_TYPE_CODE, /*车型编码*/
                               VP.CAR_CONFIG_CODE, /*18位码 车型配置编码*/
                               VP.CAR_COLOR_NAMECODE, /*颜色编码*/
                               VP.CAR_INCOLOR_NAMECODE, /*内饰颜色编码*/
                               F_DB_GETLOOKVALUE('VE0004', A.PURCHASE_ORDER_TYPE_ID, '') AS ORDTYPE, /*采购单单据类型*/
                               STORE.DLR_CHECK_DATE,
                               A.PUR_ORDER_CODE, /*采购单号*/
                               CAR.VIN, /*VIN*/
                               B.LAST_OUT_STOCK_TIME,/*转出出库时间*/
                               B.LAST_TRUN_IN_STOCK_TIME, /*转入入库时间*/
                               --VP.DLRPURPRICE,
                               NVL(B.CAR_PRODUCT_PRICE, 0) - NVL(B.CAR_CONFIG_PRICE, 0)  DLRPURPRICE,
                               B.ASSIGN_DATE, /*分配时间*/
                               B.OUT_CONFIRIM_DATE, /*出货确认时间*/
                               
                               H.CAR_HOUSE_NAME, /*仓库名称*/
                               F_DB_GETLOOKVALUE('VE0074', B.PUR_STATUS, '') AS PUR_STATUS_NAME,
                               PCT.PURCASH_TYPE_NAME, /*资金类型名称*/
                               F_DB_GETLOOKVALUE('VE0047', A.WL_STATUS, '') AS WL_STATUS /*物流状态*/
                          FROM T_VE_BU_PUR_ORDER A
                         INNER JOIN T_VE_BU_PUR_ORDER_D B ON A.PUR_ORDER_ID = B.PUR_ORDER_ID
                                                         AND B.IS_ENABLE = '1'
                          LEFT JOIN T_VE_DB_CAR_STOCK_HOUSE H ON B.SEND_SH_ID =
                                                                 H.CAR_STOCK_HOUSE_ID
                                                             AND H.IS_ENABLE = '1'
                          LEFT JOIN T_MDM_DLR_CAR CAR ON CAR.VIN = B.VIN
                                                     AND CAR.IS_ENABLE = '1'
                         LEFT JOIN T_MDM_DLR_CAR_STORE STORE ON STORE.VIN = B.VIN
                                                                             AND STORE.IS_ENABLE = '1'
 
                         INNER JOIN V_VE_BASE_CARTYPECONFIGCOLOR VP ON CAR.CAR_CONFIG_ID = VP.CAR_CONFIG_ID  
                                                    AND CAR.CAR_COLOR_ID=VP.CAR_COLOR_ID
                                                    AND CAR.CAR_INCOLOR_ID=VP.CAR_INCOLOR_ID
                          LEFT JOIN V_CYVATRA_DLR_ORG_VE VD ON VD.DLR_ID = A.DLR_ID
                                                     AND A.IS_ENABLE = '1'
                          LEFT JOIN T_VE_DB_PURCASH_TYPE PCT ON PCT.PURCASH_TYPE_ID =
                                                                A.CASH_TYPE_ID
                                                            AND PCT.IS_ENABLE = '1'
                         WHERE PCT.PURCASH_TYPE_ID ='3'
                          -- AND A.WL_STATUS = '1' /*已分配*/
                        ");


            // Filters must be added here, between the fixed WHERE and the ORDER BY below, because
            // each Sql call adds its text after the previous one.
            IN_QueryCondition(dicParam, parser);

            DateRange_QueryCondition(dicParam, parser, "B.OUT_CONFIRIM_DATE");
            DateRange_QueryCondition(dicParam, parser, "B.ASSIGN_DATE");
            DateRange_QueryCondition(dicParam, parser, "B.LAST_TRUN_IN_STOCK_TIME");
            // The rows are sorted by the organisation order numbers, from region down to dealer,
            // rather than by name.
            parser.Sql(@"    ORDER BY  
                                           VD.ZONE_ORDER_NO,/*地区排列顺序*/
                                           VD.BIG_AREA_ORDER_NO,/*大区排列顺序*/
                                           VD.SMALL_AREA_ORDER_NO,/*小区排列顺序*/
                                           VD.PROVINCE_ORDER_NO,/*省份排列顺序*/
                                           VD.CITY_ORDER_NO, /*城市排列顺序*/
                                           VD.DLR_ORDER_NO /*专营店排列顺序*/  ");

            #region 是否导出所有数据
            // 是否导出所有数据
            if (dicParam.ContainsKey("IS_ALL")
                    && !string.IsNullOrEmpty(dicParam["IS_ALL"])
                    && dicParam["IS_ALL"].ToString() == "1")
            {
                // IS_ALL "1" returns every matching row under StaticConstant.DT_RESULT in a
                // dictionary built from the parameters. Any other value returns QueryPage's result
                // for the same SQL.
                IDictionary<string, object> result = (Dictionary<string, object>)dicParam.ToObjectDict().DicConstruct();
                result[StaticConstant.DT_RESULT] = parser.Query(dicParam);
                return result;
            }
            else
            {
            #endregion

                return parser.QueryPage(dicParam);
            }
        }

        /// <summary>
        /// 组装IN条件查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <param name="parser"></param>
        private void IN_QueryCondition(IDictionary<string, string> dicParam, SqlQueryParser parser)
        {
            // Each list parameter is a comma-separated string. ToInList quotes every item and the
            // list is placed directly into the SQL, so PUR_STATUSS "600, 700" becomes
            // IN('600','700').
            if (dicParam.ContainsKey("PURCHASE_ORDER_TYPE_IDS") && !string.IsNullOrEmpty(dicParam["PURCHASE_ORDER_TYPE_IDS"].ToString()))
            {
                parser.Sql("    AND A.PURCHASE_ORDER_TYPE_ID  IN(" + ToInList(dicParam["PURCHASE_ORDER_TYPE_IDS"].ToString()) + ")");
            } 

            if (dicParam.ContainsKey("PUR_STATUSS") && !string.IsNullOrEmpty(dicParam["PUR_STATUSS"].ToString()))
            {
                parser.Sql("    AND B.PUR_STATUS  IN(" + ToInList(dicParam["PUR_STATUSS"].ToString()) + ")");
            } 

            if (dicParam.ContainsKey("CAR_STOCK_HOUSE_IDS") && !string.IsNullOrEmpty(dicParam["CAR_STOCK_HOUSE_IDS"].ToString()))
            {
                parser.Sql("    AND B.CAR_STOCK_HOUSE_ID  IN(" + ToInList(dicParam["CAR_STOCK_HOUSE_IDS"].ToString()) + ")");
            } 

            if (dicParam.ContainsKey("INSTOCK_TYPES") && !string.IsNullOrEmpty(dicParam["INSTOCK_TYPES"].ToString()))
            {
                parser.Sql("    AND B.INSTOCK_TYPE  IN(" + ToInList(dicParam["INSTOCK_TYPES"].ToString()) + ")");
            } 

            if (dicParam.ContainsKey("CAR_BRAND_CODES") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODES"].ToString()))
            {
                parser.Sql("    AND B.CAR_BRAND_CODE  IN(" + ToInList(dicParam["CAR_BRAND_CODES"].ToString()) + ")");
            }  

            if (dicParam.ContainsKey("CAR_CONFIG_IDS") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_IDS"].ToString()))
            {
                // CAR_CONFIG_IDS and DLR_IDS go through StringHelper.GetQueryConditionUseOr with
                // the column name and 600, unlike the plain IN lists around them.
                parser.Sql(StringHelper.GetQueryConditionUseOr(ToInList(dicParam["CAR_CONFIG_IDS"].ToString()), "VP.CAR_CONFIG_ID ", 600));
            } 

            if (dicParam.ContainsKey("CAR_COLOR_IDS") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_IDS"].ToString()))
            {
                parser.Sql("    AND VP.CAR_COLOR_ID  IN(" + ToInList(dicParam["CAR_COLOR_IDS"].ToString()) + ")");
            } 

            if (dicParam.ContainsKey("CAR_INCOLOR_IDS") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_IDS"].ToString()))
            {
                parser.Sql("    AND VP.CAR_INCOLOR_ID  IN(" + ToInList(dicParam["CAR_INCOLOR_IDS"].ToString()) + ")");
            } 

            if (dicParam.ContainsKey("DLR_IDS") && !string.IsNullOrEmpty(dicParam["DLR_IDS"].ToString()))
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(ToInList(dicParam["DLR_IDS"].ToString()), "A.DLR_ID", 600));
            }
            // ORG_TYPE is always overwritten, whatever the caller passed, so only dealer
            // organisations of type '1' or '3' appear. Rows without a VD match are removed as
            // well.
            dicParam["ORG_TYPE"] = "'1','3'";
            parser.Sql(" and vd.ORG_TYPE in   (" + dicParam["ORG_TYPE"] + ")  ");

            if (dicParam.ContainsKey("VIN") && !string.IsNullOrEmpty(dicParam["VIN"].ToString()))
            {
                // A VIN that holds a comma after its first character becomes an exact IN list.
                // Otherwise it is bound as @VIN from dicParam and matched with LIKE, so "ABC"
                // finds any VIN containing it. A comma in the first position, as in ",ABC", also
                // takes the LIKE path.
                if (dicParam["VIN"].ToString().IndexOf(",") > 0)
                {
                    parser.Sql("    AND B.VIN  IN(" + ToInList(dicParam["VIN"].ToString()) + ")");
                }
                else
                {
                    parser.Like("VIN", "   AND B.VIN LIKE @VIN /*VIN*/", PercentSignStyle.PreAndSub);
                }
            }

            if (dicParam.ContainsKey("IS_SELECTED") && !string.IsNullOrEmpty(dicParam["IS_SELECTED"]))
            {
                // IS_SELECTED "1" keeps unflagged stores in status 600, and "2" keeps flagged
                // stores in the listed statuses. Any other non-empty value keeps the union of
                // both.
                if (dicParam["IS_SELECTED"].ToString() == "1")
                {
                    // NVL treats a null DFDLC_FLAG, including a line with no STORE row, as '0'.
                    parser.Sql("    AND NVL(STORE.DFDLC_FLAG, 0)='0'");
                    parser.Sql("    AND B.PUR_STATUS='600'");
                }
                else if (dicParam["IS_SELECTED"].ToString() == "2")
                {
                    parser.Sql("    AND (STORE.DFDLC_FLAG='1' AND (B.PUR_STATUS IN ('600','700','800','910','990')))");
                }
                else
                {
                    parser.Sql("    AND ((NVL(STORE.DFDLC_FLAG, 0)='0' AND B.PUR_STATUS='600') OR (STORE.DFDLC_FLAG='1' AND (B.PUR_STATUS IN ('600','700','800','910','990'))))");
                }
                
            }


          
        }

        /// <summary>
        /// 将逗号分隔的值列表转换为带引号的字符串字面量列表
        /// </summary>
        /// <param name="value">逗号分隔的值</param>
        /// <returns></returns>
        private static string ToInList(string value)
        {
            // Items are trimmed, one pair of surrounding quotes is removed, and inner quotes are
            // doubled before re-quoting. For example, " 'A', B,C'D" gives 'A','B','C''D', and
            // "A,,B" gives 'A','','B'. A lone quote is one character long, so it is doubled rather
            // than removed.
            return string.Join(",", value.Split(',')
                .Select(v => v.Trim())
                .Select(v => v.Length >= 2 && v.StartsWith("'") && v.EndsWith("'") ? v.Substring(1, v.Length - 2) : v)
                .Select(v => "'" + v.Replace("'", "''") + "'")
                .ToArray());
        }

        /// <summary>
        /// 组装时间区间类型查询
        /// </summary>
        /// <param name="dicParam">查询条件存放参数</param>
        /// <param name="parser"></param>
        /// <param name="date_query_field">日期字段</param>
        private void DateRange_QueryCondition(IDictionary<string, string> dicParam, SqlQueryParser parser, string date_query_field)
        {
            //如果有结束时间
            if (dicParam.ContainsKey((date_query_field.Contains(".") ? date_query_field.Split('.')[1] : date_query_field) + "_END") && !string.IsNullOrEmpty(dicParam[(date_query_field.Contains(".") ? date_query_field.Split('.')[1] : date_query_field) + "_END"]))
            {
                // The parameter key is the segment after the dot plus _END, so "B.ASSIGN_DATE"
                // reads ASSIGN_DATE_END. The value is quote-doubled and written into the SQL. The
                // +1 puts the exclusive bound one day past the parsed end, so an end at midnight
                // includes that whole day.
                parser.Sql("     AND " +
                           date_query_field +
                           " < TO_DATE('" +
                           dicParam[(date_query_field.Contains(".") ? date_query_field.Split('.')[1] : date_query_field) + "_END"].ToString().Replace("'", "''") +
                           "', 'YYYY-MM-DD HH24:MI:SS') + 1 /*结束日期*/ ");
            }

            //如果有开始时间
            if (dicParam.ContainsKey((date_query_field.Contains(".") ? date_query_field.Split('.')[1] : date_query_field) + "_BEGIN") && !string.IsNullOrEmpty(dicParam[(date_query_field.Contains(".") ? date_query_field.Split('.')[1] : date_query_field) + "_BEGIN"].ToString()))
            {
                // The _BEGIN bound is inclusive (>=) and is not shifted. Both values must parse
                // with the 'YYYY-MM-DD HH24:MI:SS' mask in the database.
                parser.Sql("      AND " +
                            date_query_field +
                            " >= TO_DATE('" +
                            dicParam[(date_query_field.Contains(".") ? date_query_field.Split('.')[1] : date_query_field) + "_BEGIN"].ToString().Replace("'", "''") +
                            "', 'YYYY-MM-DD HH24:MI:SS') /*开始日期*/ ");
            }
        }

        /// <summary>
        /// Adds supply-status, car-type and dealer enable filters, each only when its key holds a
        /// non-empty value.
        /// </summary>
        private void Enable_QueryCondition(IDictionary<string, string> dicParam, SqlQueryParser parser)
        {
            //供应状态 供应中（SP） 临时供应（TR）试订车接收中（PR）
            //查询时，选中的则已供应中的（SP） +临时供应（TR）+ 试订车接收中（PR） ，否则只查询已供应中的（SP）
            if (dicParam.ContainsKey("SUPPLY_STATUS") && !string.IsNullOrEmpty(dicParam["SUPPLY_STATUS"].ToString()))
            {
                // The comparison is case-insensitive on "TRUE", so "true" or "True" widens the
                // status set. Any other non-empty value, such as "1", takes the narrow branch.
                if (dicParam["SUPPLY_STATUS"].ToUpper().Equals("TRUE"))
                {
                    parser.Sql("    AND C.SUPPLY_STATUS IN ('TR', 'PR','SP','1','2')");
                } 
                else
                {
                    parser.Sql("    AND C.SUPPLY_STATUS IN ('SP','1','2')");
                }
            }

            //不显示已失效车型
            if (dicParam.ContainsKey("DISABLE_CARTYPE") && !string.IsNullOrEmpty(dicParam["DISABLE_CARTYPE"].ToString()))
            {
                if (dicParam["DISABLE_CARTYPE"].ToUpper().Equals("TRUE"))
                {
                    parser.Sql("    AND (C.IS_ENABLE = '1' OR VP.IS_ENABLE = '0') ");//不显示已失效的车型，则不管VP的状态都显示
                }
                else
                {
                    parser.Sql("    AND C.IS_ENABLE = '1' ");//只查询有效的供应车型
                }
            }
            //组织
            if (dicParam.ContainsKey("DISABLE_DLR") && !string.IsNullOrEmpty(dicParam["DISABLE_DLR"].ToString()))
            {
                // TRUE accepts both enable values, which still leaves out dealer rows whose
                // IS_ENABLE is null or another value. Any other non-empty value keeps only enabled
                // dealers.
                if (dicParam["DISABLE_DLR"].ToUpper().Equals("TRUE"))
                {
                    parser.Sql("     AND (VD.IS_ENABLE = '1' OR VD.IS_ENABLE = '0') ");
                }
                else
                {
                    parser.Sql("     AND VD.IS_ENABLE = '1'  ");
                }
            }


        }

    }
}
