/*
 * Builds dealer-level vehicle stock reports from Oracle SQL that is put together piece by piece on
 * a SqlQueryParser, and returns each result as a DataTable. The live path runs
 * QueryDLRStockCarConfigNotsort to get per-dealer counts and sorts them in memory. It then adds
 * zero-count placeholder rows from QueryCarTypeInfo and, on request, from the full car-type view.
 * QueryDLRStockCarConfigStatic reads a daily snapshot table instead and pads dealers that have no
 * rows. The live queries append SQL in one order: a base SELECT ending in WHERE 1=1, then
 * Enable_QueryCondition, IN_QueryCondition and a Stock_ fragment, which each add AND clauses, then
 * GROUP BY.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

using EVRILIO.Tools;
using EVRILIO.DataAccess.Vehicle.BaseData;

namespace EVRILIO.DataAccess.Vehicle.Report.Inventory
{
    /// <summary>
    /// 专营店车型库存查询
    /// </summary>
    public class DDLRStockCarConfig
    {
        /// <summary>
        /// 查询专营店车型库存数据
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryDLRStockCarConfig(IDictionary<string, string> dicParam)
        {
            // Callers must supply STOCKTYPE as one of "1" to "6", because both helper queries
            // throw on any other non-empty value. When DLR_IDS is empty, USER_ID must also be
            // present, because IN_QueryCondition reads it without checking.
            DataTable dataTable = new DataTable();
            SqlQueryParser parser = new SqlQueryParser();
            // Returns one row per parent dealer, config, exterior colour and interior colour, with
            // CNT counting VINs. The SQL already turns null order numbers into '9999', so every
            // row has values for the in-memory sort below.
            DataTable dataTable3 = QueryDLRStockCarConfigNotsort(dicParam);

            // When the query finds nothing, the method returns the DataTable created at its start,
            // which has no columns and no rows, and skips the sorting and padding.
            if (dataTable3.Rows.Count > 0)
            {
                //排序
                string sort = @"ZONE_ORDER_NO,
                                  BIG_AREA_ORDER_NO,
                                  PROVINCE_ORDER_NO,
                                  DLR_ORDER_NO,
                                  SERIES_ORDER_NO,
                BASE_SERIES_ORDER_NO,
                SMALL_CAR_TYPE_ORDER_NO,
                CAR_CONFIG_ORDER_NO ";

                List<string> dlrIdList = new List<string>();
                List<string> carConfingList = new List<string>();

                for (int i = 0; i < dataTable3.Rows.Count; i++)
                {
                    dlrIdList.Add(dataTable3.Rows[i]["DLR_ID"].ToString().Trim());
                    carConfingList.Add(dataTable3.Rows[i]["CAR_CONFIG_CODE"].ToString().Trim());
                }
                // Sorts by zone, big area, province and dealer order first, then series, base
                // series, car type and config order. Rows for one dealer therefore stay together
                // in catalogue order. The HOST renaming below runs after this sort and only
                // changes name columns, so it does not move any row.
                dataTable3 = ObjectExtentions.Sort(dataTable3, sort);

                //如果存在数据库中没有的库存数据，则将“大区”“地区”“省份”“DLR_SHORT_NAME”名称设置为”其他“
                for (int i = 0; i < dataTable3.Rows.Count; i++)
                {
                    // The check trims the ID and is case-sensitive. When DLR_IDS is not supplied,
                    // IN_QueryCondition removes HOST from the user's dealer list before it filters
                    // on VD.DLR_ID.
                    if (dataTable3.Rows[i]["DLR_ID"].ToString().Trim() == "HOST")
                    {
                        dataTable3.Rows[i]["AREA_NAME"] = "其他";
                        dataTable3.Rows[i]["BIG_AREA_NAME"] = "其他";
                        dataTable3.Rows[i]["SMALL_AREA_NAME"] = "其他";
                        dataTable3.Rows[i]["PROVINCE_NAME"] = "其他";
                        dataTable3.Rows[i]["CITY_NAME"] = "其他";
                        dataTable3.Rows[i]["DLR_SHORT_NAME"] = "其他";
                    }
                }

                // Fetches the distinct config, exterior colour and interior colour combinations in
                // stock under the same filters and STOCKTYPE, without dealer columns. These
                // combinations seed one placeholder row each.
                DataTable dtCarType = QueryCarTypeInfo(dicParam);
                DataRow dr;

                //填充TABLE列
                object[] dataRow = dataTable3.Rows[0].ItemArray;
                // Clone copies the stock table's schema but none of its rows, so placeholders and
                // real rows share the same columns.
                DataTable dataTableTem = dataTable3.Clone();
                foreach (DataRow row in dtCarType.Rows)
                {
                    // Each placeholder starts as a copy of the first sorted row, captured after
                    // the HOST renaming, so its region and dealer columns belong to that first
                    // dealer. The car columns and order numbers are then overwritten from the
                    // car-type row, and CNT is forced to 0. Example: if the first sorted row is
                    // dealer A and QueryCarTypeInfo returns 3 combinations, 3 rows for dealer A
                    // with CNT 0 are added, one for each combination.
                    dataTableTem.Rows.Add(dataRow);
                    // Rows.Count - 1 addresses the row just added, so every assignment in this
                    // loop edits the same placeholder.
                    dataTableTem.Rows[dataTableTem.Rows.Count - 1]["CNT"] = 0;
                    dataTableTem.Rows[dataTableTem.Rows.Count - 1]["SERIES_ORDER_NO"] = row["SERIES_ORDER_NO"];
                    dataTableTem.Rows[dataTableTem.Rows.Count - 1]["BASE_SERIES_ORDER_NO"] = row["BASE_SERIES_ORDER_NO"];
                    dataTableTem.Rows[dataTableTem.Rows.Count - 1]["SMALL_CAR_TYPE_ORDER_NO"] = row["SMALL_CAR_TYPE_ORDER_NO"];
                    dataTableTem.Rows[dataTableTem.Rows.Count - 1]["CAR_CONFIG_ORDER_NO"] = row["CAR_CONFIG_ORDER_NO"];
                    dataTableTem.Rows[dataTableTem.Rows.Count - 1]["CAR_SERIES_CNCODE"] = row["CAR_SERIES_CNCODE"];
                    dataTableTem.Rows[dataTableTem.Rows.Count - 1]["BASE_SERIES_CNCODE"] = row["BASE_SERIES_CNCODE"];
                    dataTableTem.Rows[dataTableTem.Rows.Count - 1]["SMALL_CAR_TYPE_CN"] = row["SMALL_CAR_TYPE_CN"];
                    dataTableTem.Rows[dataTableTem.Rows.Count - 1]["CAR_CONFIG_CODE"] = row["CAR_CONFIG_CODE"];
                    dataTableTem.Rows[dataTableTem.Rows.Count - 1]["CAR_COLOR_NAMECODE"] = row["CAR_COLOR_NAMECODE"];
                    dataTableTem.Rows[dataTableTem.Rows.Count - 1]["CAR_INCOLOR_NAMECODE"] = row["CAR_INCOLOR_NAMECODE"];
                }
                // Merge brings the real stock rows into the table that already holds the
                // placeholders. Nothing sorts the table again after this point, so the final order
                // depends on the order in which rows are added.
                dataTableTem.Merge(dataTable3);
                // From here on, dataTable3 is the combined table, so Rows[0] below is the first
                // row of that table and not the first sorted stock row.
                dataTable3 = dataTableTem;

                //包含零库存
                if (dicParam.ContainsKey("CONTAIN_ZERO_FLAG")
                    && dicParam["CONTAIN_ZERO_FLAG"].ToString().Trim() == "TRUE")
                {
                    // This block runs only when CONTAIN_ZERO_FLAG is exactly "TRUE" after
                    // trimming; "true" or "True" skip it. A separate parser is used so that this
                    // query starts from an empty statement.
                    parser = new SqlQueryParser();
                    // Lists every config in the car-type view, with or without stock. DECODE adds
                    // '#' to BASE_SERIES_CODE when it equals CAR_SERIES_CODE. For example, base
                    // series S1 under series S1 comes back as S1#, while base series S2 under
                    // series S1 stays S2.
                    parser.Sql(@"SELECT CAR_BRAND_CN,
                                C.CAR_SERIES_CNCODE,
                                C.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CNCODE,
                                C.SMALL_CAR_TYPE_CN,
                                CAR_SERIES_CODE,
                                DECODE(C.BASE_SERIES_CODE, C.CAR_SERIES_CODE, C.BASE_SERIES_CODE||'#', C.BASE_SERIES_CODE) BASE_SERIES_CODE,
                                SMALL_CAR_TYPE_CODE,
                                CAR_CONFIG_CODE,
                                C.SERIES_ORDER_NO,
                                C.BASE_SERIES_ORDER_NO,
                                C.SMALL_CAR_TYPE_ORDER_NO,
                                C.CAR_CONFIG_ORDER_NO
                            FROM V_VE_BASE_CARTYPECONFIG_MV C
                            WHERE 1 = 1 ");
                    //车辆品牌
                    if (dicParam.ContainsKey("CAR_BRAND_CODE")
                        && dicParam["CAR_BRAND_CODE"].ToString().Trim() != "")
                    {
                        // Reads CAR_BRAND_CODE, a single value bound through @CAR_BRAND_CODE from
                        // the dictionary later passed to Query. This differs from the
                        // CAR_BRAND_CODES list that IN_QueryCondition embeds as literals.
                        parser.Sql("CAR_BRAND_CODE", @" AND C.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.VarChar);
                    }
                    // This block reads SUPPLY_FLAG and DISABLE_CARTYPE_FLAG and adds each filter
                    // only when the trimmed value is exactly "FALSE". Enable_QueryCondition
                    // instead reads SUPPLY_STATUS and DISABLE_CARTYPE and filters on any value
                    // other than TRUE.
                    if (dicParam.ContainsKey("SUPPLY_FLAG")
                        && dicParam["SUPPLY_FLAG"].ToString().Trim() == "FALSE")
                    {
                        parser.Sql(" AND C.SUPPLY_STATUS IN ('TP','SP') ");
                    }

                    // Follows the same exact "FALSE" rule as SUPPLY_FLAG: when the key is absent,
                    // empty or holds any other value, disabled car types stay in the list.
                    if (dicParam.ContainsKey("DISABLE_CARTYPE_FLAG")
                        && dicParam["DISABLE_CARTYPE_FLAG"].ToString().Trim() == "FALSE")
                    {
                        parser.Sql("  AND C.IS_ENABLE = '1' ");
                    }

                    // Dealer, colour and stock-type filters are not applied here, so the result
                    // covers all configs of the chosen brand, including configs that already have
                    // stock rows.
                    DataTable dtAllCarType = parser.Query(dicParam, null);

                    for (int i = 0; i < dtAllCarType.Rows.Count; i++)
                    {
                        // Adds one row per config with CNT "0" and null colours. Existing rows for
                        // the same config are not checked, so a config that has stock appears with
                        // its real count and again with zero.
                        dr = dataTable3.NewRow();
                        dr["CAR_SERIES_CNCODE"] = dtAllCarType.Rows[i]["CAR_SERIES_CNCODE"];
                        dr["BASE_SERIES_CNCODE"] = dtAllCarType.Rows[i]["BASE_SERIES_CNCODE"];
                        dr["SMALL_CAR_TYPE_CN"] = dtAllCarType.Rows[i]["SMALL_CAR_TYPE_CN"];
                        dr["CAR_CONFIG_CODE"] = dtAllCarType.Rows[i]["CAR_CONFIG_CODE"];
                        dr["CAR_COLOR_NAMECODE"] = DBNull.Value;
                        dr["CAR_INCOLOR_NAMECODE"] = DBNull.Value;
                        dr["CNT"] =  "0";
                        dr["SERIES_ORDER_NO"] = dtAllCarType.Rows[i]["SERIES_ORDER_NO"];
                        dr["BASE_SERIES_ORDER_NO"] = dtAllCarType.Rows[i]["BASE_SERIES_ORDER_NO"];
                        dr["SMALL_CAR_TYPE_ORDER_NO"] = dtAllCarType.Rows[i]["SMALL_CAR_TYPE_ORDER_NO"];
                        dr["CAR_CONFIG_ORDER_NO"] = dtAllCarType.Rows[i]["CAR_CONFIG_ORDER_NO"];
                        // Dealer and region fields come from Rows[0] of the combined table. That
                        // row is the first placeholder, or the first merged stock row when
                        // QueryCarTypeInfo returned nothing. In both cases it holds the values of
                        // the first sorted stock row, so all zero rows sit under that one dealer.
                        dr["DLR_ID"] = dataTable3.Rows[0]["DLR_ID"].ToString();
                        dr["DLR_SHORT_NAME"] = dataTable3.Rows[0]["DLR_SHORT_NAME"].ToString();
                        dr["CITY_NAME"] = dataTable3.Rows[0]["CITY_NAME"].ToString();
                        dr["PROVINCE_NAME"] = dataTable3.Rows[0]["PROVINCE_NAME"].ToString();
                        dr["SMALL_AREA_NAME"] = dataTable3.Rows[0]["SMALL_AREA_NAME"].ToString();
                        dr["BIG_AREA_NAME"] = dataTable3.Rows[0]["BIG_AREA_NAME"].ToString();
                        dr["AREA_NAME"] = dataTable3.Rows[0]["AREA_NAME"].ToString();
                        // Order numbers are copied as strings, which matches the '9999'-defaulted
                        // values that the SQL produces.
                        dr["ZONE_ORDER_NO"] = dataTable3.Rows[0]["ZONE_ORDER_NO"].ToString();
                        dr["BIG_AREA_ORDER_NO"] = dataTable3.Rows[0]["BIG_AREA_ORDER_NO"].ToString();
                        dr["PROVINCE_ORDER_NO"] = dataTable3.Rows[0]["PROVINCE_ORDER_NO"].ToString();
                        dr["DLR_ORDER_NO"] = dataTable3.Rows[0]["DLR_ORDER_NO"].ToString();
                        dataTable3.Rows.Add(dr);
                    }
                }
                dataTable = dataTable3;
            }

            return dataTable;
        }

        private DataTable QueryCarTypeInfo(IDictionary<string, string> dicData)
        {
            // Uses the same stock sources as QueryDLRStockCarConfigNotsort but leaves out every
            // dealer and region column, so DISTINCT and GROUP BY reduce stock to one row per
            // series, base series, car type, config, exterior colour and interior colour. The
            // STOCKTYPE switch mirrors the dealer query except for types 4 and 6, which start from
            // sqlFirstPart here. Each branch ends with ORDER BY on the four car order numbers.
            SqlQueryParser parser = new SqlQueryParser();
            // Reaches stock through CAR.DLR_ID. W is the stocking dealer and VD is joined on
            // W.PARENT_DLR_ID, so any filter on VD.DLR_ID applies to the parent dealer.
            string sqlFirstPart = @"SELECT DISTINCT
                                NVL(VP.SERIES_ORDER_NO,'9999') SERIES_ORDER_NO,/*车系顺序*/
                                NVL(VP.BASE_SERIES_ORDER_NO,'9999') BASE_SERIES_ORDER_NO,
                                NVL(VP.SMALL_CAR_TYPE_ORDER_NO,'9999') SMALL_CAR_TYPE_ORDER_NO,/*车型顺序*/
                                NVL(VP.CAR_CONFIG_ORDER_NO,'9999') CAR_CONFIG_ORDER_NO,
                                VP.CAR_BRAND_CN,
                                VP.CAR_SERIES_CNCODE, /*车系中文/编码*/
                                VP.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CNCODE, /*基准车系中文/编码*/
                                VP.SMALL_CAR_TYPE_CN, /*车型小类编码*/
                                VP.CAR_CONFIG_CODE, /*18位码*/
                                D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE, /*颜色*/
                                E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE AS CAR_INCOLOR_NAMECODE
                            FROM T_MDM_DLR_CAR_STORE CAR
                            INNER JOIN T_MDM_DLR_CAR DR ON DR.VIN=CAR.VIN
                            INNER JOIN T_MDM_ORG_DLR W ON CAR.DLR_ID = W.DLR_ID
                            INNER JOIN V_CYVATRA_DLR_ORG_VE VD ON W.PARENT_DLR_ID = VD.DLR_ID
                            INNER JOIN VE.V_VE_BASE_CARTYPECONFIG_MV VP ON DR.CAR_CONFIG_ID =
                                                                        VP.CAR_CONFIG_ID
                            INNER JOIN T_MDM_CAR_COLOR D ON D.CAR_COLOR_ID=DR.CAR_COLOR_ID
                            INNER JOIN T_MDM_CAR_INCOLOR E ON E.CAR_INCOLOR_ID=DR.CAR_INCOLOR_ID                                        
                            WHERE 1=1";
            // Reaches the dealer through purchase order detail rows with PUR_STATUS '700', matched
            // by VIN, instead of through CAR.DLR_ID.
            string sqlSecondPart = @"SELECT DISTINCT
                                      NVL(VP.SERIES_ORDER_NO,'9999') SERIES_ORDER_NO,/*车系顺序*/
                                NVL(VP.BASE_SERIES_ORDER_NO,'9999') BASE_SERIES_ORDER_NO,
                                NVL(VP.SMALL_CAR_TYPE_ORDER_NO,'9999') SMALL_CAR_TYPE_ORDER_NO,/*车型顺序*/
                                NVL(VP.CAR_CONFIG_ORDER_NO,'9999') CAR_CONFIG_ORDER_NO,
                                       VP.CAR_BRAND_CN,
                                       VP.CAR_SERIES_CNCODE, /*车系中文/编码*/
                                       VP.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CNCODE, /*基准车系中文/编码*/
                                       VP.SMALL_CAR_TYPE_CN, /*车型小类编码*/
                                       VP.CAR_CONFIG_CODE, /*18位码*/
                                       D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE, /*颜色*/
                                       E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE AS CAR_INCOLOR_NAMECODE
                                  FROM T_MDM_DLR_CAR_STORE CAR
                                 INNER JOIN T_MDM_DLR_CAR DR ON DR.VIN = CAR.VIN
                                 INNER JOIN T_VE_BU_PUR_ORDER_D PD ON PD.VIN=CAR.VIN AND PD.PUR_STATUS='700' 
                                 INNER JOIN T_MDM_ORG_DLR W ON PD.DLR_ID = W.DLR_ID
                                 INNER JOIN V_CYVATRA_DLR_ORG_VE VD ON VD.DLR_ID = W.PARENT_DLR_ID
                                 INNER JOIN VE.V_VE_BASE_CARTYPECONFIG_MV VP ON DR.CAR_CONFIG_ID =
                                                                             VP.CAR_CONFIG_ID
                                 INNER JOIN T_MDM_CAR_COLOR D ON D.CAR_COLOR_ID = DR.CAR_COLOR_ID
                                 INNER JOIN T_MDM_CAR_INCOLOR E ON E.CAR_INCOLOR_ID = DR.CAR_INCOLOR_ID
                                 WHERE 1 = 1";
            // GROUP BY lists the raw order columns while SELECT wraps them in NVL, so a null order
            // number forms its own group and is output as '9999'.
            string sqlGroupBy = @"GROUP BY 
                                  VP.SMALL_CAR_TYPE_ORDER_NO,/*车型顺序*/
                                  VP.SERIES_ORDER_NO,/*车系顺序*/
                                  VP.BASE_SERIES_ORDER_NO,
                                  VP.CAR_CONFIG_ORDER_NO,
                                  VP.CAR_BRAND_CN,
                                  VP.CAR_SERIES_CNCODE, /*车系中文/编码*/
                                  VP.BASE_CAR_SERIES_CNCODE, /*基准车系中文/编码*/
                                  VP.SMALL_CAR_TYPE_CN, /*车型小类编码*/
                                  VP.CAR_CONFIG_CODE, /*18位码*/
                                  D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE , /*颜色*/
                                  E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE  /*内饰色*/
                         ";
            // ORDER BY uses the output aliases, so it sorts on the NVL'd values. For type 1 it is
            // applied once to the wrapped UNION ALL.
            string sqlOrderBy = @"ORDER BY SERIES_ORDER_NO, 
                                  BASE_SERIES_ORDER_NO,
                                  SMALL_CAR_TYPE_ORDER_NO, 
                                  CAR_CONFIG_ORDER_NO ";
            // When STOCKTYPE is missing or empty, no SQL is appended before Query runs. Any other
            // value outside "1" to "6" throws, and surrounding spaces count as invalid because the
            // value is not trimmed.
            if (dicData.ContainsKey("STOCKTYPE")
              && !string.IsNullOrEmpty(dicData["STOCKTYPE"].ToString()))
            {
                switch (dicData["STOCKTYPE"].ToString())
                {
                    case "1":
                        // Type 1 combines sqlFirstPart with Stock_ShiWu and sqlSecondPart with
                        // Stock_OnWay, and each half gets its own filter calls and GROUP BY. Both
                        // halves sit inside SELECT * FROM ( ... ) so that one ORDER BY covers
                        // them. UNION ALL keeps duplicates, so a combination found in both halves
                        // is returned twice.
                        parser.Sql("SELECT * FROM (");
                        parser.Sql(sqlFirstPart);
                        // Filter calls must come after the base SELECT, whose WHERE 1=1 lets every
                        // fragment begin with AND, and before GROUP BY, or the statement becomes
                        // invalid.
                        Enable_QueryCondition(dicData, parser);
                        IN_QueryCondition(dicData, parser);
                        Stock_ShiWu(dicData, parser);
                        parser.Sql(sqlGroupBy);
                        parser.Sql("UNION ALL");
                        parser.Sql(sqlSecondPart);
                        Enable_QueryCondition(dicData, parser);
                        IN_QueryCondition(dicData, parser);
                        Stock_OnWay(dicData, parser);
                        parser.Sql(sqlGroupBy);
                        parser.Sql(")");
                        parser.Sql(sqlOrderBy);
                        break;
                    case "2":
                        parser.Sql(sqlFirstPart);
                        Enable_QueryCondition(dicData, parser);
                        IN_QueryCondition(dicData, parser);
                        Stock_ZiYou(dicData, parser);
                        parser.Sql(sqlGroupBy);
                        parser.Sql(sqlOrderBy);
                        break;
                    case "3":
                        parser.Sql(sqlSecondPart);
                        Enable_QueryCondition(dicData, parser);
                        IN_QueryCondition(dicData, parser);
                        Stock_OnWay(dicData, parser);
                        parser.Sql(sqlGroupBy);
                        parser.Sql(sqlOrderBy);
                        break;
                    case "4":
                        parser.Sql(sqlFirstPart);
                        Enable_QueryCondition(dicData, parser);
                        IN_QueryCondition(dicData, parser);
                        Stock_NG(dicData, parser);
                        parser.Sql(sqlGroupBy);
                        parser.Sql(sqlOrderBy);
                        break;
                    case "5":
                        parser.Sql(sqlFirstPart);
                        Enable_QueryCondition(dicData, parser);
                        IN_QueryCondition(dicData, parser);
                        Stock_ZhanShi(dicData, parser);
                        parser.Sql(sqlGroupBy);
                        parser.Sql(sqlOrderBy);
                        break;
                    case "6":
                        parser.Sql(sqlFirstPart);
                        Enable_QueryCondition(dicData, parser);
                        IN_QueryCondition(dicData, parser);
                        Stock_DM(dicData, parser);
                        parser.Sql(sqlGroupBy);
                        parser.Sql(sqlOrderBy);
                        break;
                    default:
                        throw new Exception("非法的库存类型参数");
                }
            }
            return parser.Query(dicData, null);
        }

        /// <summary>
        /// 查询专营店车型库存数据 未排序
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryDLRStockCarConfigNotsort(IDictionary<string, string> dicParam)
        {
            // Counts VINs per parent dealer, region, config, exterior colour and interior colour
            // for the chosen STOCKTYPE. The SQL has no ORDER BY; QueryDLRStockCarConfig sorts the
            // rows in memory afterwards. Region and car order numbers default to '9999' so that
            // every row has sort keys.
            SqlQueryParser parser = new SqlQueryParser();
            // Source through CAR.DLR_ID. The stocking dealer W is rolled up to its parent through
            // W.PARENT_DLR_ID, so child dealers of one parent add into the same CNT. Example: 2
            // VINs at child X and 3 at child Y of parent P, with the same config and colours, give
            // one row for P with CNT 5.
            string sql1 = @"SELECT VD.AREA_NAME, /*地区*/
                                VD.BIG_AREA_NAME, /*大区*/
                                VD.SMALL_AREA_NAME, /*小区*/
                                VD.PROVINCE_NAME, /*省份*/
                                VD.CITY_NAME, /*城市*/
                                VD.DLR_SHORT_NAME, /*专营店名称*/       
                                nvl(VD.ZONE_ORDER_NO,'9999') ZONE_ORDER_NO, /*地区排列顺序*/
                                nvl(VD.BIG_AREA_ORDER_NO,'9999') BIG_AREA_ORDER_NO, /*大区排列顺序*/
                                nvl(VD.PROVINCE_ORDER_NO,'9999') PROVINCE_ORDER_NO, /*省份排列顺序*/
                                nvl(VD.DLR_ORDER_NO,'9999') DLR_ORDER_NO, /*专营店排列顺序*/
                                NVL(VP.SERIES_ORDER_NO,'9999') SERIES_ORDER_NO,/*车系顺序*/
                                NVL(VP.BASE_SERIES_ORDER_NO,'9999') BASE_SERIES_ORDER_NO,
                                NVL(VP.SMALL_CAR_TYPE_ORDER_NO,'9999') SMALL_CAR_TYPE_ORDER_NO,/*车型顺序*/
                                NVL(VP.CAR_CONFIG_ORDER_NO,'9999') CAR_CONFIG_ORDER_NO,
                                VP.CAR_BRAND_CN,
                                VP.CAR_SERIES_CNCODE, /*车系中文/编码*/
                                VP.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CNCODE, /*基准车系中文/编码*/
                                VP.SMALL_CAR_TYPE_CN, /*车型小类编码*/
                                VP.CAR_CONFIG_CODE, /*18位码*/
                                D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE, /*颜色*/
                                E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE AS CAR_INCOLOR_NAMECODE, /*内饰色*/
                                COUNT(CAR.VIN) AS CNT,
                                VD.DLR_ID
                            FROM T_MDM_DLR_CAR_STORE CAR
                            INNER JOIN T_MDM_DLR_CAR DR ON DR.VIN=CAR.VIN
                            INNER JOIN T_MDM_ORG_DLR W ON CAR.DLR_ID = W.DLR_ID
                            INNER JOIN V_CYVATRA_DLR_ORG_VE VD ON W.PARENT_DLR_ID = VD.DLR_ID
                            INNER JOIN VE.V_VE_BASE_CARTYPECONFIG_MV VP ON DR.CAR_CONFIG_ID =
                                                                        VP.CAR_CONFIG_ID
                            INNER JOIN T_MDM_CAR_COLOR D ON D.CAR_COLOR_ID=DR.CAR_COLOR_ID
                            INNER JOIN T_MDM_CAR_INCOLOR E ON E.CAR_INCOLOR_ID=DR.CAR_INCOLOR_ID                                        
                            WHERE 1=1";
            // Has the same columns as sql1, but takes the dealer from PD.DLR_ID of purchase order
            // detail rows with PUR_STATUS '700' instead of from CAR.DLR_ID.
            string sql2 = @"SELECT VD.AREA_NAME, /*地区*/
                                       VD.BIG_AREA_NAME, /*大区*/
                                       VD.SMALL_AREA_NAME, /*小区*/
                                       VD.PROVINCE_NAME, /*省份*/
                                       VD.CITY_NAME, /*城市*/
                                       VD.DLR_SHORT_NAME, /*专营店名称*/
                                       nvl(VD.ZONE_ORDER_NO,'9999') ZONE_ORDER_NO, /*地区排列顺序*/
                                       nvl(VD.BIG_AREA_ORDER_NO,'9999') BIG_AREA_ORDER_NO, /*大区排列顺序*/
                                       nvl(VD.PROVINCE_ORDER_NO,'9999') PROVINCE_ORDER_NO, /*省份排列顺序*/                                       nvl(VD.DLR_ORDER_NO,'9999') DLR_ORDER_NO, /*专营店排列顺序*/
                                       NVL(VP.SERIES_ORDER_NO,'9999') SERIES_ORDER_NO,/*车系顺序*/
                                       NVL(VP.BASE_SERIES_ORDER_NO,'9999') BASE_SERIES_ORDER_NO,
                                       NVL(VP.SMALL_CAR_TYPE_ORDER_NO,'9999') SMALL_CAR_TYPE_ORDER_NO,/*车型顺序*/
                                       NVL(VP.CAR_CONFIG_ORDER_NO,'9999') CAR_CONFIG_ORDER_NO,
                                       VP.CAR_BRAND_CN,
                                       VP.CAR_SERIES_CNCODE, /*车系中文/编码*/
                                       VP.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CNCODE, /*基准车系中文/编码*/
                                       VP.SMALL_CAR_TYPE_CN, /*车型小类编码*/
                                       VP.CAR_CONFIG_CODE, /*18位码*/
                                       D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE, /*颜色*/
                                       E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE AS CAR_INCOLOR_NAMECODE, /*内饰色*/
                                       COUNT(CAR.VIN) AS CNT,
                                       VD.DLR_ID
                                  FROM T_MDM_DLR_CAR_STORE CAR
                                 INNER JOIN T_MDM_DLR_CAR DR ON DR.VIN = CAR.VIN
                                 INNER JOIN T_VE_BU_PUR_ORDER_D PD ON PD.VIN=CAR.VIN AND PD.PUR_STATUS='700' 
                                 INNER JOIN T_MDM_ORG_DLR W ON PD.DLR_ID = W.DLR_ID
                                 INNER JOIN V_CYVATRA_DLR_ORG_VE VD ON VD.DLR_ID = W.PARENT_DLR_ID
                                 INNER JOIN VE.V_VE_BASE_CARTYPECONFIG_MV VP ON DR.CAR_CONFIG_ID =
                                                                             VP.CAR_CONFIG_ID
                                 INNER JOIN T_MDM_CAR_COLOR D ON D.CAR_COLOR_ID = DR.CAR_COLOR_ID
                                 INNER JOIN T_MDM_CAR_INCOLOR E ON E.CAR_INCOLOR_ID = DR.CAR_INCOLOR_ID
                                 WHERE 1 = 1";
            // Shared GROUP BY for both sources. It must list every non-aggregated column of sql1
            // and sql2, including VD.DLR_ID and both colour expressions, so any column added to
            // either SELECT must also be added here.
            string sql3 = @"GROUP BY VD.AREA_NAME, /*地区*/
                                  VD.BIG_AREA_NAME, /*大区*/
                                  VD.SMALL_AREA_NAME, /*小区*/
                                  VD.PROVINCE_NAME, /*省份*/
                                  VD.CITY_NAME, /*城市*/
                                  VD.DLR_SHORT_NAME, /*专营店名称*/
          
                                  VD.ZONE_ORDER_NO, /*地区排列顺序*/
                                  VD.BIG_AREA_ORDER_NO, /*大区排列顺序*/
                                  VD.PROVINCE_ORDER_NO, /*省份排列顺序*/
                                  VD.DLR_ORDER_NO, /*专营店排列顺序*/
                                  VP.SMALL_CAR_TYPE_ORDER_NO,/*车型顺序*/
                                  VP.SERIES_ORDER_NO,/*车系顺序*/
                                  VP.BASE_SERIES_ORDER_NO,
                                VP.CAR_CONFIG_ORDER_NO,
                                  VP.CAR_BRAND_CN,
                                  VP.CAR_SERIES_CNCODE, /*车系中文/编码*/
                                  VP.BASE_CAR_SERIES_CNCODE, /*基准车系中文/编码*/
                                  VP.SMALL_CAR_TYPE_CN, /*车型小类编码*/
                                  VP.CAR_CONFIG_CODE, /*18位码*/
                                  VD.DLR_ID,
                                  D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE , /*颜色*/
                                  E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE  /*内饰色*/
                         ";

                // Each type maps to a source and a stock fragment: 1 is sql1 with Stock_ShiWu
                // UNION ALL sql2 with Stock_OnWay, 2 is sql1 with Stock_ZiYou, 3 is sql2 with
                // Stock_OnWay, 4 is sql2 with Stock_NG, 5 is sql1 with Stock_ZhanShi, and 6 is
                // sql2 with Stock_DM. QueryCarTypeInfo uses a parallel switch to build
                // placeholders, so changes here affect what it should return.
                if (dicParam.ContainsKey("STOCKTYPE") && !string.IsNullOrEmpty(dicParam["STOCKTYPE"].ToString()))
                {
                    switch (dicParam["STOCKTYPE"].ToString())
                    {
                        case "1":
                            // The UNION ALL is wrapped in SELECT * FROM ( ... ) with no outer
                            // ORDER BY. The same dealer and combination can appear once per half,
                            // and the caller sorts all rows later.
                            parser.Sql("SELECT * FROM (");
                            parser.Sql(sql1);
                            Enable_QueryCondition(dicParam, parser);
                            IN_QueryCondition(dicParam, parser);
                            Stock_ShiWu(dicParam, parser);
                            parser.Sql(sql3);
                            parser.Sql("UNION ALL");
                            parser.Sql(sql2);
                            Enable_QueryCondition(dicParam, parser);
                            IN_QueryCondition(dicParam, parser);
                            Stock_OnWay(dicParam, parser);
                            parser.Sql(sql3);
                            parser.Sql(")");
                            break;
                        case "2":
                            parser.Sql(sql1);
                            Enable_QueryCondition(dicParam, parser);
                            IN_QueryCondition(dicParam, parser);
                            Stock_ZiYou(dicParam, parser);
                            parser.Sql(sql3);
                            break;
                        case "3":
                            parser.Sql(sql2);
                            Enable_QueryCondition(dicParam, parser);
                            IN_QueryCondition(dicParam, parser);
                            Stock_OnWay(dicParam, parser);
                            parser.Sql(sql3);
                            break;
                        case "4":
                            parser.Sql(sql2);
                            Enable_QueryCondition(dicParam, parser);
                            IN_QueryCondition(dicParam, parser);
                            Stock_NG(dicParam, parser);
                            parser.Sql(sql3);
                            break;
                        case "5":
                            parser.Sql(sql1);
                            Enable_QueryCondition(dicParam, parser);
                            IN_QueryCondition(dicParam, parser);
                            Stock_ZhanShi(dicParam, parser);
                            parser.Sql(sql3);
                            break;
                        case "6":
                            parser.Sql(sql2);
                            Enable_QueryCondition(dicParam, parser);
                            IN_QueryCondition(dicParam, parser);
                            Stock_DM(dicParam, parser);
                            parser.Sql(sql3);
                            break;
                        default:
                            // Any STOCKTYPE value outside "1" to "6" throws, including a valid
                            // digit with spaces around it, because the value is not trimmed.
                            throw new Exception("非法的库存类型参数");
                    }
                }
                // When STOCKTYPE is absent or empty, the parser holds no SQL at this point.
                return parser.Query(dicParam, null);
        }
        /// <summary>
        /// 查询静态表专营店库存数据
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryDLRStockCarConfigStatic(IDictionary<string, string> dicParam)
        {
            #region 查询静态表数据
            // Reads counts from the daily snapshot table T_VE_DAILY_DLR_STORE and uses DAILY_NUM
            // as CNT instead of counting VINs. Here the alias DR is that snapshot table, which
            // carries CAR_CONFIG_ID, CAR_COLOR_ID and CAR_INCOLOR_ID, so IN_QueryCondition's DR
            // filters still work. No Stock_ fragment is used, because those fragments reference
            // the CAR alias and this query has none.
            SqlQueryParser parser = new SqlQueryParser();
            // Interior colour uses a LEFT JOIN, so snapshot rows without a matching interior
            // colour are kept, while the other joins drop rows with no match. The order columns
            // are not NVL'd in this SELECT.
            parser.Sql(@"SELECT VD.AREA_NAME, /*地区*/
                                VD.BIG_AREA_NAME, /*大区*/
                                VD.SMALL_AREA_NAME, /*小区*/
                                VD.PROVINCE_NAME, /*省份*/
                                VD.CITY_NAME, /*城市*/
                                VD.DLR_SHORT_NAME, /*专营店名称*/
                                VD.ZONE_ORDER_NO, /*地区排列顺序*/
                                VD.BIG_AREA_ORDER_NO, /*大区排列顺序*/
                                VD.SMALL_AREA_ORDER_NO, /*小区排列顺序*/
                                VD.PROVINCE_ORDER_NO, /*省份排列顺序*/
                                VD.CITY_ORDER_NO, /*城市排列顺序*/
                                VD.DLR_ORDER_NO, /*专营店排列顺序*/
                                VP.CAR_BRAND_CN,
                                VP.CAR_SERIES_CNCODE, /*车系中文/编码*/
                                VP.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CNCODE, /*基准车系中文/编码*/
                                VP.SMALL_CAR_TYPE_CN, /*车型小类编码*/
                                VP.CAR_CONFIG_CODE, /*18位码*/
                                D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE, /*颜色*/
                                E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE AS CAR_INCOLOR_NAMECODE, /*内饰色*/
                                DR.DAILY_NUM AS CNT,
                                DR.DLR_ID
                            FROM T_VE_DAILY_DLR_STORE DR
                            JOIN T_MDM_ORG_DLR W ON DR.DLR_ID = W.DLR_ID
                            JOIN V_CYVATRA_DLR_ORG_VE VD ON VD.DLR_ID = W.PARENT_DLR_ID
                            JOIN VE.V_VE_BASE_CARTYPECONFIG_MV VP ON VP.CAR_CONFIG_ID =
                                                                    DR.CAR_CONFIG_ID
                            JOIN T_MDM_CAR_COLOR D ON D.CAR_COLOR_ID = DR.CAR_COLOR_ID
                            LEFT JOIN T_MDM_CAR_INCOLOR E ON E.CAR_INCOLOR_ID = DR.CAR_INCOLOR_ID
                            WHERE 1 = 1  
            ");
            //过滤策略
            Enable_QueryCondition(dicParam, parser);
            // Both shared filters are appended before STOCKTYPE is examined. Their AND clauses
            // only need to follow WHERE 1 = 1.
            IN_QueryCondition(dicParam, parser);
            // STOCKTYPE overwrites DLR_STORE_TYPE in the caller's dictionary, so a DLR_STORE_TYPE
            // supplied by the caller is replaced and the caller sees the new value afterwards.
            // Without STOCKTYPE, a supplied DLR_STORE_TYPE is used as given.
            if (dicParam.ContainsKey("STOCKTYPE") && !string.IsNullOrEmpty(dicParam["STOCKTYPE"].ToString()))
            {
                switch (dicParam["STOCKTYPE"].ToString())
                {
                    case "1":
                        // The list is stored already quoted. ToQuotedSqlList strips the outer
                        // quotes and re-quotes each item, so the list comes out unchanged. Type 1
                        // includes 'PLAN', which type 3 selects on its own.
                        dicParam["DLR_STORE_TYPE"] = @"'PM910', 'DS012', 'SM003', 'DS063', 'DS065', 'PR009', 'PR100', 'PR800', 'PR801', 'PLAN'";
                        break;
                    case "2":
                        // Example: "'FREE'" splits into one item, Trim('\'') leaves FREE, and the
                        // clause becomes AND DR.DLR_STORE_TYPE IN ('FREE').
                        dicParam["DLR_STORE_TYPE"] = "'FREE'";
                        break;
                    case "3":
                        dicParam["DLR_STORE_TYPE"] = "'PLAN'";
                        break;
                    case "4":
                        dicParam["DLR_STORE_TYPE"] = "'HS002'";
                        break;
                    case "5":
                        dicParam["DLR_STORE_TYPE"] = "'HS017'";
                        break;
                    case "6":
                        dicParam["DLR_STORE_TYPE"] = "'HS019'";
                        break;
                    default:
                        throw new Exception("非法的库存类型参数");
                }
            }

            if (dicParam.ContainsKey("DLR_STORE_TYPE") && !string.IsNullOrEmpty(dicParam["DLR_STORE_TYPE"].ToString()))
            {
                // Store types are embedded as literals, and ToQuotedSqlList doubles any single
                // quotes inside them.
                parser.Sql("   AND DR.DLR_STORE_TYPE IN (" + ToQuotedSqlList(dicParam["DLR_STORE_TYPE"]) + ")");
            }

            if (dicParam.ContainsKey("QUERY_DATE")
                && !string.IsNullOrEmpty(dicParam["QUERY_DATE"].ToString()))
            {
                // QUERY_DATE is bound twice through @QUERY_DATE in YYYYMMDD form. This limits
                // DAILY_TIME to a half-open day: from midnight of that date up to, but not
                // including, midnight of the next day, so any time within the day is included.
                parser.Sql("QUERY_DATE", @" AND DR.DAILY_TIME >=TO_DATE(@QUERY_DATE,'YYYYMMDD') ", DbDataType.VarChar);
                parser.Sql("QUERY_DATE", @" AND DR.DAILY_TIME < TO_DATE(@QUERY_DATE,'YYYYMMDD')+1 ", DbDataType.VarChar);
            }

            // This ORDER BY covers only the four order columns. The table is sorted again on the
            // same keys after zero-stock rows are added.
            parser.Sql(@" ORDER BY ZONE_ORDER_NO, /*地区排列顺序*/
                                  BIG_AREA_ORDER_NO, /*大区排列顺序*/
                                  PROVINCE_ORDER_NO, /*省份排列顺序*/
                                  DLR_ORDER_NO /*专营店排列顺序*/
                        ");
            #endregion
            // Query receives the caller's dictionary. That dictionary now holds any DLR_STORE_TYPE
            // from the STOCKTYPE mapping and supplies the @QUERY_DATE value.
            DataTable dt = parser.Query(dicParam, null);

            if (dt == null || dt.Rows.Count == 0)
            {
                // Returns a null or empty table unchanged and skips both the zero-stock padding
                // and the final in-memory sort.
                return dt;
            }

            #region 是否包含0库存

            // This second query lists dealers whose DLR_ID equals NVL(PARENT_DLR_ID, DLR_ID),
            // meaning dealers with no parent or dealers that are their own parent. Its rows are
            // the candidates for zero-stock padding.
            SqlQueryParser parserBRAND = new SqlQueryParser();

            // Every order column here defaults to '9999', so padded rows always have sort keys.
            parserBRAND.Sql(@"SELECT
                        DLR_ID,
                        DLR_SHORT_NAME,
                        CITY_NAME,
                        PROVINCE_NAME,
                        SMALL_AREA_NAME,
                        BIG_AREA_NAME,
                        AREA_NAME,
                        nvl(ZONE_ORDER_NO,'9999') ZONE_ORDER_NO,
                        nvl(BIG_AREA_ORDER_NO,'9999') BIG_AREA_ORDER_NO,
                        nvl(SMALL_AREA_ORDER_NO,'9999') SMALL_AREA_ORDER_NO,
                        nvl(PROVINCE_ORDER_NO,'9999') PROVINCE_ORDER_NO,
                        nvl(CITY_ORDER_NO,'9999') CITY_ORDER_NO,
                        nvl(DLR_ORDER_NO,'9999') DLR_ORDER_NO  
                   FROM V_CYVATRA_DLR_ORG_VE E 
                  WHERE E.DLR_ID = NVL(E.PARENT_DLR_ID,E.DLR_ID) ");

            if (dicParam.ContainsKey("CAR_BRAND_CODES")
                && dicParam["CAR_BRAND_CODES"].ToString().Trim() != "")
            {
                // Brands come from CAR_BRAND_CODES and are quoted by ToQuotedSqlList. For example,
                // "B1,B2" becomes 'B1','B2'.
                parserBRAND.Sql(" AND E.CAR_BRAND_CODE IN (" + ToQuotedSqlList(dicParam["CAR_BRAND_CODES"].ToString()) + ")");
            }

            if (dicParam.ContainsKey("DISABLE_DLR")
                && dicParam["DISABLE_DLR"].ToString().Trim() == "FALSE")
            {
                // This filter is added only when DISABLE_DLR is exactly "FALSE" after trimming.
                // Enable_QueryCondition, used in the main query, adds its VD.IS_ENABLE filter for
                // any non-empty value other than TRUE, in any letter case.
                parserBRAND.Sql(" AND E.IS_ENABLE = '1' ");
            }

            //添加传入专营店过滤 专营店放到过滤策略
            if (dicParam.ContainsKey("DLR_IDS")
                && dicParam["DLR_IDS"].ToString().Trim() != "")
            {
                // DLR_IDS is trimmed here before it becomes the E.DLR_ID condition, whereas
                // IN_QueryCondition passes it untrimmed.
                parserBRAND.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_IDS"].ToString().Trim(), "E.DLR_ID", 600));

            }
            else
            {
                //专营店权限控制
                IDictionary<string, string> dicDealer = new Dictionary<string, string>();
                // When DLR_IDS is missing, USER_ID is read without a check. With a standard
                // Dictionary, a missing USER_ID throws KeyNotFoundException before this query
                // runs.
                dicDealer["USER_ID"] = dicParam["USER_ID"];
                DCommonRule domainCommonRule = new DCommonRule();
                string dlrSmallAreaDealer = domainCommonRule.QueryUserDealer(dicDealer);

                // HOST is not removed from the user's dealer string here, unlike in
                // IN_QueryCondition.
                parserBRAND.Sql(StringHelper.GetQueryConditionUseOr(dlrSmallAreaDealer, "E.DLR_ID", 600));
            }
            DataTable dtBrand = parserBRAND.Query(dicParam, null);
            List<string> listDlrID = new List<string>();

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Collects the trimmed IDs of dealers that already have snapshot rows. Each
                // dtBrand dealer is checked against this list.
                listDlrID.Add(dt.Rows[i]["DLR_ID"].ToString().Trim());
            }

            //选择零库存时，显示 专营店
            if (dicParam["ZERO"].ToString().Trim() == "True")
            {
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dtBrand.Rows.Count; i++)
                    {
                        // Example: snapshot rows for dealers A and B, with brand dealers A, B and
                        // C, add one row for C only, with CNT "0".
                        if (!listDlrID.Contains(dtBrand.Rows[i]["DLR_ID"].ToString().Trim()))
                        {
                            DataRow dr = dt.NewRow();
                            // Car columns are copied from the first snapshot row so that the
                            // padded dealer shows a car config. The dealer and region columns,
                            // including the defaulted order numbers, come from the dtBrand row.
                            dr["CAR_BRAND_CN"] = dt.Rows[0]["CAR_BRAND_CN"];
                            dr["CAR_SERIES_CNCODE"] = dt.Rows[0]["CAR_SERIES_CNCODE"];
                            dr["BASE_SERIES_CNCODE"] = dt.Rows[0]["BASE_SERIES_CNCODE"];
                            dr["SMALL_CAR_TYPE_CN"] = dt.Rows[0]["SMALL_CAR_TYPE_CN"];
                            dr["CAR_CONFIG_CODE"] = dt.Rows[0]["CAR_CONFIG_CODE"];
                            dr["CAR_COLOR_NAMECODE"] = dt.Rows[0]["CAR_COLOR_NAMECODE"];
                            dr["CAR_INCOLOR_NAMECODE"] = dt.Rows[0]["CAR_INCOLOR_NAMECODE"];
                            dr["CNT"] = "0";
                            dr["DLR_ID"] = dtBrand.Rows[i]["DLR_ID"].ToString();
                            dr["DLR_SHORT_NAME"] = dtBrand.Rows[i]["DLR_SHORT_NAME"].ToString();
                            dr["CITY_NAME"] = dtBrand.Rows[i]["CITY_NAME"].ToString();
                            dr["PROVINCE_NAME"] = dtBrand.Rows[i]["PROVINCE_NAME"].ToString();
                            dr["SMALL_AREA_NAME"] = dtBrand.Rows[i]["SMALL_AREA_NAME"].ToString();
                            dr["BIG_AREA_NAME"] = dtBrand.Rows[i]["BIG_AREA_NAME"].ToString();
                            dr["AREA_NAME"] = dtBrand.Rows[i]["AREA_NAME"].ToString();
                            dr["ZONE_ORDER_NO"] = dtBrand.Rows[i]["ZONE_ORDER_NO"].ToString();
                            dr["BIG_AREA_ORDER_NO"] = dtBrand.Rows[i]["BIG_AREA_ORDER_NO"].ToString();
                            dr["SMALL_AREA_ORDER_NO"] = dtBrand.Rows[i]["SMALL_AREA_ORDER_NO"].ToString();
                            dr["PROVINCE_ORDER_NO"] = dtBrand.Rows[i]["PROVINCE_ORDER_NO"].ToString();
                            dr["CITY_ORDER_NO"] = dtBrand.Rows[i]["CITY_ORDER_NO"].ToString();
                            dr["DLR_ORDER_NO"] = dtBrand.Rows[i]["DLR_ORDER_NO"].ToString();
                            dt.Rows.Add(dr);
                        }
                    }
                }
            }
            #endregion

            string sortBy = @"ZONE_ORDER_NO,
                                BIG_AREA_ORDER_NO,
                                PROVINCE_ORDER_NO,
                                DLR_ORDER_NO";
            // The final in-memory sort on region and dealer order numbers moves padded dealers,
            // which were appended at the end, into their regional position among the real rows.
            DataTable dtResult = ObjectExtentions.Sort(dt, sortBy);

            return dtResult;
        }

        /// <summary>
        /// 实物在库策略
        /// </summary>
        /// <param name="dicParam"></param>
        private void Stock_ShiWu(IDictionary<string, string> dicParam, SqlQueryParser parser)
        {
            // Appends a fixed CAR.MOVE_STATE list. It needs the CAR alias, so it only fits the
            // live sql1/sqlFirstPart and sql2/sqlSecondPart queries, and it must come before their
            // GROUP BY. In type 1 it filters the first half of the union.
            parser.Sql(@" AND CAR.MOVE_STATE IN ('PM910', 'DS012', 'SM003', 'DS063', 'DS065',
                'PR100', 'PR800', 'PR801', 'PR009') ");
        }
        /// <summary>
        /// 在途策略
        /// </summary>
        /// <param name="dicParam"></param>
        /// <param name="parser"></param>
        private void Stock_OnWay(IDictionary<string, string> dicParam, SqlQueryParser parser)
        {
            // Stock_NG and Stock_DM use the same MOVE_STATE list. The list also contains 'PR009',
            // which appears in Stock_ShiWu's list too.
            parser.Sql(@" AND CAR.MOVE_STATE IN ('PL040', 'PL041', 'PL042', 'PM700', 'PM800',
                'HS082', 'HS001', 'PR009')  ");
        }

        /// <summary>
        /// 自有策略
        /// </summary>
        /// <param name="dicParam"></param>
        /// <param name="parser"></param>
        private void Stock_ZiYou(IDictionary<string, string> dicParam, SqlQueryParser parser)
        {
            // NVL treats a null ASSIGN_STATE or DLR_QUALITY_STATE as '0', so cars with no value in
            // those columns are kept.
            parser.Sql(@"   AND CAR.MOVE_STATE IN ('PM910') 
                            AND NVL(CAR.ASSIGN_STATE, '0') = '0' 
                            AND NVL(CAR.DLR_QUALITY_STATE, '0') IN ('0', '1') ");
        }
        /// <summary>
        /// NG策略
        /// </summary>
        /// <param name="dicParam"></param>
        /// <param name="parser"></param>
        private void Stock_NG(IDictionary<string, string> dicParam, SqlQueryParser parser)
        {
            // Uses the same MOVE_STATE list as Stock_OnWay, narrowed to HOST_QUALITY_STATE 'B'.
            // Stock_DM is identical except for 'C'.
            parser.Sql(@" AND CAR.HOST_QUALITY_STATE ='B' 
                          AND CAR.MOVE_STATE IN ('PL040', 'PL041', 'PL042', 'PM700', 'PM800',
                                        'HS082', 'HS001', 'PR009')  ");
        }
        /// <summary>
        /// 展示策略
        /// </summary>
        /// <param name="dicParam"></param>
        /// <param name="parser"></param>
        private void Stock_ZhanShi(IDictionary<string, string> dicParam, SqlQueryParser parser)
        {
            // Filters only on DLR_LIMIT_STATE '1' and adds no MOVE_STATE condition, so any
            // movement state qualifies.
            parser.Sql(@"     AND CAR.DLR_LIMIT_STATE = '1' ");
        }
        /// <summary>
        /// DM策略
        /// </summary>
        /// <param name="dicParam"></param>
        /// <param name="parser"></param>
        private void Stock_DM(IDictionary<string, string> dicParam, SqlQueryParser parser)
        {
            // Matches Stock_NG except that the quality state is 'C'.
            parser.Sql(@" AND CAR.HOST_QUALITY_STATE ='C' 
                          AND CAR.MOVE_STATE IN ('PL040', 'PL041', 'PL042', 'PM700', 'PM800',
                                        'HS082', 'HS001', 'PR009') ");
        }
        /// <summary>
        /// 专营店 品牌 车型 颜色 内饰 查询条件
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        private void IN_QueryCondition(IDictionary<string, string> dicParam, SqlQueryParser parser)
        {
            //专营店查询
            if (dicParam.ContainsKey("DLR_IDS")
                && !string.IsNullOrEmpty(dicParam["DLR_IDS"].ToString()))
            {
                // A non-empty DLR_IDS replaces the user's dealer scope. The condition is built on
                // VD.DLR_ID, which is the parent dealer in the live queries.
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_IDS"].ToString(), "VD.DLR_ID", 600));
            }
            else
            {
                IDictionary<string, string> dicDealer = new Dictionary<string, string>();
                // USER_ID is read without a ContainsKey check, so it must be present whenever
                // DLR_IDS is missing or empty.
                dicDealer["USER_ID"] = dicParam["USER_ID"];
                DCommonRule domainCommonRule = new DCommonRule();
                string dlrSmallAreaDealer = domainCommonRule.QueryUserDealer(dicDealer);
                // Example: "D1,HOST,D2" becomes "D1,D2" and "HOST,D1" becomes "D1". A string that
                // is only "HOST" contains no comma and stays unchanged.
                dlrSmallAreaDealer = dlrSmallAreaDealer.Replace(",HOST", "").Replace("HOST,", "");//去掉主机厂代码

                parser.Sql(StringHelper.GetQueryConditionUseOr(dlrSmallAreaDealer, "VD.DLR_ID", 600));
            }

            //品牌
            if (dicParam.ContainsKey("CAR_BRAND_CODES") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODES"].ToString()))
            {
                // Brands, exterior colours and interior colours are embedded as quoted literals
                // through ToQuotedSqlList. Dealer IDs and config IDs go through
                // StringHelper.GetQueryConditionUseOr instead.
                parser.Sql("    AND VP.CAR_BRAND_CODE  IN(" + ToQuotedSqlList(dicParam["CAR_BRAND_CODES"].ToString()) + ")");
            }

            //车型
            if (dicParam.ContainsKey("CAR_CONFIG_IDS") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_IDS"].ToString()))
            {
                // Config IDs filter DR.CAR_CONFIG_ID. DR is the dealer car row in the live queries
                // and the snapshot row in the static query.
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_IDS"].ToString(), "DR.CAR_CONFIG_ID ", 600));
            }

            //颜色
            if (dicParam.ContainsKey("CAR_COLOR_IDS") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_IDS"].ToString()))
            {
                // An empty entry becomes an empty literal. For example, "C1,,C2" yields
                // 'C1','','C2'.
                parser.Sql("    AND DR.CAR_COLOR_ID  IN(" + ToQuotedSqlList(dicParam["CAR_COLOR_IDS"].ToString()) + ")");
            }

            //内饰
            if (dicParam.ContainsKey("CAR_INCOLOR_IDS") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_IDS"].ToString()))
            {
                parser.Sql("    AND DR.CAR_INCOLOR_ID  IN(" + ToQuotedSqlList(dicParam["CAR_INCOLOR_IDS"].ToString()) + ")");
            }
        }

        /// <summary>
        /// 将逗号分隔的值转换为带引号的SQL值列表
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        private static string ToQuotedSqlList(string values)
        {
            // Splits on commas, trims whitespace, strips leading and trailing single quotes,
            // doubles any remaining quotes and wraps each item in quotes. Example: "A, 'B',C'D"
            // gives 'A','B','C''D'. An empty input yields a single '' item, and a null input
            // throws on Split; all callers check for non-empty values first.
            List<string> items = new List<string>();
            foreach (string item in values.Split(','))
            {
                string value = item.Trim().Trim('\'').Replace("'", "''");
                items.Add("'" + value + "'");
            }
            return string.Join(",", items.ToArray());
        }

        /// <summary>
        /// 策略性查询条件
        /// </summary>
        /// <param name="dicParam"></param>
        private void Enable_QueryCondition(IDictionary<string, string> dicParam, SqlQueryParser parser)
        {
            //供货策略
            if (dicParam.ContainsKey("SUPPLY_STATUS") && !string.IsNullOrEmpty(dicParam["SUPPLY_STATUS"].ToString()))
            {
                // Each switch adds its filter only when the key is present, non-empty and not TRUE
                // ignoring case. So "false", "0" or "no" add the filter, "True" does not, and a
                // missing or empty key adds nothing.
                if (!dicParam["SUPPLY_STATUS"].ToUpper().Equals("TRUE"))  //为False 过滤没供货的数据
                {
                    // This filter applies to the car-type view VP, the same source the zero-stock
                    // query filters with SUPPLY_FLAG.
                    parser.Sql("    AND VP.SUPPLY_STATUS IN ('SP','TP')");
                }
            }
            //禁用车型查询
            if (dicParam.ContainsKey("DISABLE_CARTYPE") && !string.IsNullOrEmpty(dicParam["DISABLE_CARTYPE"].ToString()))
            {
                if (!dicParam["DISABLE_CARTYPE"].ToUpper().Equals("TRUE"))  //为False 过滤禁用车型数据
                {
                    parser.Sql(@"    AND VP.IS_ENABLE = '1' ");
                }
            }
            //禁用专营店过滤
            if (dicParam.ContainsKey("DISABLE_DLR") && !string.IsNullOrEmpty(dicParam["DISABLE_DLR"].ToString()))
            {
                if (!dicParam["DISABLE_DLR"].ToUpper().Equals("TRUE"))  //为False 过滤禁用专营店数据
                {
                    // VD is the parent dealer in the live queries, so a disabled parent removes
                    // the stock of all its child dealers.
                    parser.Sql(@"     AND VD.IS_ENABLE = '1'  ");
                }
            }
        }
    }
}
