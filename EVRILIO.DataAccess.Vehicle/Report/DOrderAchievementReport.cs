/*
 * Builds an order-achievement table: an Oracle query sums order quantities per dealer, car
 * configuration, exterior and interior colour and order day, with location columns chosen by
 * AREA_STAT_TYPE "1" to "6". The public method runs that query through the private overload, sorts
 * the rows, relabels 'HOST' dealer rows, then appends zero-quantity rows for permitted dealers
 * without orders (type "6"), for colour/configuration pairs from QueryCarTypeInfo, and, when
 * CONTAIN_ZERO_FLAG is "TRUE", for configurations with no orders. Padding rows copy missing values
 * from the first row, so this order of steps matters, and a final sort reuses the same key list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Vehicle.BaseData;
namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// 订单达成分析表
    /// </summary>
    public class DOrderAchievementReport
    {
        /// <summary>
        /// 查询订单达成分析表
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryOrderAchievementReport(IDictionary<string, string> dicData)
        {
            DataSet ds = new DataSet();

            // dt holds the grouped rows from the database, dtInfo the table returned by the first
            // Sort call (all car-type padding goes there), and dtSort the colour/configuration
            // list from QueryCarTypeInfo. dicData must contain AREA_STAT_TYPE; every branch in
            // this method reads it through the indexer, which throws for a missing key.
            DataTable dt = null, dtInfo = null, dtSort = null;
            // One parser serves the dealer lookup for type "6"; it is replaced by a new instance
            // before the car-type query because each Sql call appends to the text already
            // collected.
            SqlQueryParser sqlquery = new SqlQueryParser();
            //用于排序的字段
            string sortName = "";

            //按照经销商分地区
            if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "1")
            {
                // Type "1" (region): keys run from the region order number through dealer, brand,
                // the series, base series, small type and configuration order numbers, colours,
                // displacement, emission, gearbox and finally the YEAR, MONTH and DAY strings.
                // Both Sort calls use this one list, so every column named here must exist in the
                // result for this type; the report query selects ZONE_ORDER_NO only for types "1",
                // "2", "3" and "6".
                sortName = @"ZONE_ORDER_NO,
                DLR_ID,
                CAR_BRAND_CN,                 
                SERIES_ORDER_NO,
                BASE_SERIES_ORDER_NO,
                SMALL_CAR_TYPE_ORDER_NO,
                CAR_CONFIG_ORDER_NO,        
                CAR_COLOR_NAMECODE,
                CAR_INCOLOR_NAMECODE,           
                CAR_PUSH,                     
                LET_STANDARD_CN,
                SPEED_TYPE_CN,
                YEAR,      
                MONTH,   
                DAY ";
            }
            //按照经销商分大区
            else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "2")
            {
                // Type "2" inserts BIG_AREA_ORDER_NO after the region key, matching the extra
                // big-area columns the report query selects for this type.
                sortName = @"ZONE_ORDER_NO,
                BIG_AREA_ORDER_NO,
                DLR_ID,
                CAR_BRAND_CN,                 
                SERIES_ORDER_NO,
                BASE_SERIES_ORDER_NO,
                SMALL_CAR_TYPE_ORDER_NO,
                CAR_CONFIG_ORDER_NO,                
                CAR_COLOR_NAMECODE,
                CAR_INCOLOR_NAMECODE,           
                CAR_PUSH,                     
                LET_STANDARD_CN,
                SPEED_TYPE_CN,
                YEAR,      
                MONTH,   
                DAY ";
            }
            //按照经销商分小区
            else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "3")
            {
                // Type "3" adds SMALL_AREA_ORDER_NO as a third location key; the report query
                // selects it only for this type, and the padding branches copy it only for this
                // type.
                sortName = @"ZONE_ORDER_NO,
                BIG_AREA_ORDER_NO,
                SMALL_AREA_ORDER_NO,
                DLR_ID,
                CAR_BRAND_CN,                 
                SERIES_ORDER_NO,
                BASE_SERIES_ORDER_NO,
                SMALL_CAR_TYPE_ORDER_NO,
                CAR_CONFIG_ORDER_NO,              
                CAR_COLOR_NAMECODE,
                CAR_INCOLOR_NAMECODE,           
                CAR_PUSH,                     
                LET_STANDARD_CN,
                SPEED_TYPE_CN,
                YEAR,      
                MONTH,   
                DAY ";
            }
            //按照经销商分省份
            else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "4")
            {
                // Types "4" and "5" are keyed by province instead of region; ZONE_ORDER_NO is not
                // selected for them, so it cannot appear in their key lists.
                sortName = @"
                PROVINCE_ORDER_NO,
                DLR_ID,
                CAR_BRAND_CN,                 
                SERIES_ORDER_NO,
                BASE_SERIES_ORDER_NO,
                SMALL_CAR_TYPE_ORDER_NO,
                CAR_CONFIG_ORDER_NO,             
                CAR_COLOR_NAMECODE,
                CAR_INCOLOR_NAMECODE,           
                CAR_PUSH,                     
                LET_STANDARD_CN,
                SPEED_TYPE_CN,
                YEAR,      
                MONTH,   
                DAY ";
            }
            //按照经销商分城市
            else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "5")
            {
                // Type "5" adds CITY_ORDER_NO after the province key; like SMALL_AREA_ORDER_NO,
                // that column exists only for this one type.
                sortName = @"
                PROVINCE_ORDER_NO,
                CITY_ORDER_NO,
                DLR_ID,
                CAR_BRAND_CN,                 
                SERIES_ORDER_NO,
                BASE_SERIES_ORDER_NO,
                SMALL_CAR_TYPE_ORDER_NO,
                CAR_CONFIG_ORDER_NO,             
                CAR_COLOR_NAMECODE,
                CAR_INCOLOR_NAMECODE,           
                CAR_PUSH,                     
                LET_STANDARD_CN,
                SPEED_TYPE_CN,
                YEAR,      
                MONTH,   
                DAY ";
            }
            //按照经销商无分区排序
            else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "6")
            {
                // Type "6" lists the region, big area and province numbers, then DLR_ORDER_NO
                // ahead of DLR_ID. For any AREA_STAT_TYPE other than "1" to "6", sortName stays
                // empty and the report query selects no location columns at all.
                sortName = @"ZONE_ORDER_NO,
                BIG_AREA_ORDER_NO,
                PROVINCE_ORDER_NO,
                DLR_ORDER_NO,
                DLR_ID,
                CAR_BRAND_CN,     
                SERIES_ORDER_NO,
                BASE_SERIES_ORDER_NO,
                SMALL_CAR_TYPE_ORDER_NO,
                CAR_CONFIG_ORDER_NO,                    
                CAR_COLOR_NAMECODE,
                CAR_INCOLOR_NAMECODE,           
                CAR_PUSH,                     
                LET_STANDARD_CN,
                SPEED_TYPE_CN,
                YEAR,      
                MONTH,   
                DAY ";
            }


            //查询出有订单数量的数据
            dt = QueryOrderAchievementReport(dicData, false);

            // Both null and zero rows return at once and nothing below runs, so an empty result
            // never gains zero-quantity padding rows. This guard is also what lets the padding
            // code read dt.Rows[0], which every padded dealer row copies from.
            if (dt == null || dt.Rows.Count == 0)
            {
                //无数据直接返回
                return dt;
            }

            //查询有订单数量车型的车型
            List<String> lstSaleCarType = new List<string>();
            // Both lists are filled from the database rows before any padding, so later membership
            // tests compare only against dealers and configuration codes that really had orders.
            // Values are trimmed here and again at lookup, so surrounding spaces do not break a
            // match; duplicates are kept, and Contains needs only one hit.
            List<string> lstSaleCarTypeCode = new List<string>();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                //有订单的经销商
                lstSaleCarType.Add(dt.Rows[i]["DLR_ID"].ToString().Trim());
                //有订单的车型值
                lstSaleCarTypeCode.Add(dt.Rows[i]["CAR_CONFIG_CODE"].ToString().Trim());
            }

            //按照经销商无分区时，补充无订单的经销商
            if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "6")
            {
                //查询权限内的经销商

                sqlquery.Sql(@"SELECT
                        DLR_ID,
                        DLR_SHORT_NAME,
                        CITY_NAME,
                        PROVINCE_NAME,
                        SMALL_AREA_NAME,
                        BIG_AREA_NAME,
                        AREA_NAME,
                        nvl(ZONE_ORDER_NO,'9999') ZONE_ORDER_NO,
                        nvl(BIG_AREA_ORDER_NO,'9999') BIG_AREA_ORDER_NO,
                        nvl(PROVINCE_ORDER_NO,'9999') PROVINCE_ORDER_NO,
                        nvl(DLR_ORDER_NO,'9999') DLR_ORDER_NO  
                   FROM V_CYVATRA_DLR_ORG_VE E 
                  WHERE E.DLR_ID = NVL(E.PARENT_DLR_ID,E.DLR_ID) ");

                // The dealer query above keeps rows where DLR_ID equals NVL(PARENT_DLR_ID,
                // DLR_ID), so only dealers without a different parent are listed, the same level
                // to which the report query rolls child dealers up. Missing order numbers fall
                // back to '9999' as in the report query.
                if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
                {
                    // The brand value is not inlined; the clause uses the @CAR_BRAND_CODE
                    // placeholder, and Query later receives dicData, which holds that key. OR
                    // E.DLR_ID = 'HOST' keeps the 'HOST' dealer whatever the brand, and that
                    // dealer's names are replaced with "其他" after sorting.
                    sqlquery.Sql(@"CAR_BRAND_CODE", @" AND (E.CAR_BRAND_CODE = @CAR_BRAND_CODE OR E.DLR_ID = 'HOST') ");
                }

                //如果需要过滤无效经销商
                if (dicData.ContainsKey("DISABLE_DLR_FLAG") && dicData["DISABLE_DLR_FLAG"].ToString().Trim() == "FALSE")
                {
                    // Only the exact text "FALSE" after trimming adds the enabled-only filter,
                    // since string == is case-sensitive; a missing key or any other value, such as
                    // "false", keeps disabled dealers. Every FALSE-triggered flag in this file
                    // follows the same rule.
                    sqlquery.Sql(@" AND E.IS_ENABLE = '1' ");
                }

                //当前登录用户有权限的经销商
                if (dicData.ContainsKey("DLR_ID_LIST") && dicData["DLR_ID_LIST"].ToString().Trim() != "")
                {
                    // An explicit DLR_ID_LIST takes priority; otherwise the dealer set for USER_ID
                    // is looked up. The list, the column name and 600 go to
                    // StringHelper.GetQueryConditionUseOr, whose output is appended as returned,
                    // giving the same dealer scope as the report and car-type queries.
                    sqlquery.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "E.DLR_ID", 600));
                }
                else
                {
                    //取得当前用户可看到的经销商（普通用户是一个也看不到。。）
                    IDictionary<string, string> dicDlr = new Dictionary<string, string>();
                    // Only USER_ID is passed on; this branch needs dicData to contain USER_ID, and
                    // the indexer throws if it is absent.
                    dicDlr["USER_ID"] = dicData["USER_ID"];

                    DCommonRule dCommonRule = new DCommonRule();
                    // The returned string goes into the same condition builder as DLR_ID_LIST, in
                    // the same way and with the same column and limit.
                    string DLR_List = dCommonRule.QueryUserDealer(dicDlr);

                    sqlquery.Sql(StringHelper.GetQueryConditionUseOr(DLR_List, "E.DLR_ID", 600));
                }

                DataTable dtDlr = sqlquery.Query(dicData);

                //添加无订单的经销商
                if (dt.Rows.Count > 0)
                {
                    // Each permitted dealer absent from lstSaleCarType gets exactly one padding
                    // row; dealers with orders get none. Example: orders exist for D1 and D2 and
                    // the permitted set is D1, D2, D3, so one row for D3 with NUM "0" is added.
                    for (int i = 0; i < dtDlr.Rows.Count; i++)
                    {
                        //如果经销商不存在直接添加到查询到的数据中
                        if (!lstSaleCarType.Contains(dtDlr.Rows[i]["DLR_ID"].ToString().Trim()))
                        {
                            //新增该经销商的空订单
                            DataRow dr = dt.NewRow();
                            // Car, colour and date columns are copied from dt.Rows[0], the first
                            // row as returned by the database before sorting; a padded dealer
                            // therefore shows that row's configuration, colours and day with a
                            // zero count, and sorts on those keys like that row.
                            dr["CAR_BRAND_CN"] = dt.Rows[0]["CAR_BRAND_CN"];  //品牌
                            dr["CAR_SERIES_CODE"] = dt.Rows[0]["CAR_SERIES_CODE"]; //车系
                            dr["BASE_SERIES_CODE"] = dt.Rows[0]["BASE_SERIES_CODE"];  //车型大类
                            dr["SMALL_CAR_TYPE_CODE"] = dt.Rows[0]["SMALL_CAR_TYPE_CODE"];   //车型小类
                            dr["CAR_CONFIG_CODE"] = dt.Rows[0]["CAR_CONFIG_CODE"];  //车型配置18位码

                            dr["SERIES_ORDER_NO"] = dt.Rows[0]["SERIES_ORDER_NO"];
                            dr["BASE_SERIES_ORDER_NO"] = dt.Rows[0]["BASE_SERIES_ORDER_NO"];
                            dr["SMALL_CAR_TYPE_ORDER_NO"] = dt.Rows[0]["SMALL_CAR_TYPE_ORDER_NO"];
                            dr["CAR_CONFIG_ORDER_NO"] = dt.Rows[0]["CAR_CONFIG_ORDER_NO"];

                            dr["CAR_COLOR_NAMECODE"] = dt.Rows[0]["CAR_COLOR_NAMECODE"];  //颜色
                            dr["CAR_INCOLOR_NAMECODE"] = dt.Rows[0]["CAR_INCOLOR_NAMECODE"];  //内饰
                            dr["YEAR"] = dt.Rows[0]["YEAR"];   //年份
                            dr["MONTH"] = dt.Rows[0]["MONTH"];   //月份
                            dr["DAY"] = dt.Rows[0]["DAY"]; //日期
                            dr["CAR_PUSH"] = dt.Rows[0]["CAR_PUSH"];  //排量
                            dr["LET_STANDARD_CN"] = dt.Rows[0]["LET_STANDARD_CN"]; //排放标准
                            dr["SPEED_TYPE_CN"] = dt.Rows[0]["SPEED_TYPE_CN"];//变速箱类型AT/MT
                            // Every padding row in this method sets NUM to "0", so padding adds
                            // rows without adding order quantity.
                            dr["NUM"] = "0";
                            // Location columns come from the dealer's own row; ToString turns a
                            // DBNull into an empty string, and the order numbers already carry the
                            // '9999' fallback from the SQL NVL.
                            dr["DLR_ID"] = dtDlr.Rows[i]["DLR_ID"].ToString();
                            dr["DLR_SHORT_NAME"] = dtDlr.Rows[i]["DLR_SHORT_NAME"].ToString();
                            dr["CITY_NAME"] = dtDlr.Rows[i]["CITY_NAME"].ToString();
                            dr["PROVINCE_NAME"] = dtDlr.Rows[i]["PROVINCE_NAME"].ToString();
                            dr["SMALL_AREA_NAME"] = dtDlr.Rows[i]["SMALL_AREA_NAME"].ToString();
                            dr["BIG_AREA_NAME"] = dtDlr.Rows[i]["BIG_AREA_NAME"].ToString();
                            dr["AREA_NAME"] = dtDlr.Rows[i]["AREA_NAME"].ToString();
                            dr["ZONE_ORDER_NO"] = dtDlr.Rows[i]["ZONE_ORDER_NO"].ToString();
                            dr["BIG_AREA_ORDER_NO"] = dtDlr.Rows[i]["BIG_AREA_ORDER_NO"].ToString();
                            dr["PROVINCE_ORDER_NO"] = dtDlr.Rows[i]["PROVINCE_ORDER_NO"].ToString();
                            dr["DLR_ORDER_NO"] = dtDlr.Rows[i]["DLR_ORDER_NO"].ToString();
                            dt.Rows.Add(dr);
                        }
                    }
                }
            }


            //排序值
            dtInfo = dt.Sort(sortName);

            // After the first sort, rows of the 'HOST' dealer get "其他" in exactly the name columns
            // that exist for the current type: "1" sets AREA_NAME only, "5" sets PROVINCE_NAME and
            // CITY_NAME, "6" sets all six. Setting a name column the type does not select would
            // fail, since the table has no such column. Order numbers are left unchanged.
            for (int i = 0; i < dtInfo.Rows.Count; i++)
            {
                //如果是HOST分类则赋空值
                if (dtInfo.Rows[i]["DLR_ID"].ToString().Trim() == "HOST")
                {
                    //根据经销商分地区
                    if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "1")
                    {
                        dtInfo.Rows[i]["AREA_NAME"] = "其他";
                    }
                    //按照经销商分大区
                    else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "2")
                    {
                        dtInfo.Rows[i]["AREA_NAME"] = "其他";
                        dtInfo.Rows[i]["BIG_AREA_NAME"] = "其他";
                    }
                    //根据经销商分小区
                    else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "3")
                    {
                        dtInfo.Rows[i]["AREA_NAME"] = "其他";
                        dtInfo.Rows[i]["BIG_AREA_NAME"] = "其他";
                        dtInfo.Rows[i]["SMALL_AREA_NAME"] = "其他";
                    }
                    //按照经销商分省份
                    else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "4")
                    {
                        dtInfo.Rows[i]["PROVINCE_NAME"] = "其他";
                    }
                    //按照经销商分城市
                    else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "5")
                    {
                        dtInfo.Rows[i]["PROVINCE_NAME"] = "其他";
                        dtInfo.Rows[i]["CITY_NAME"] = "其他";
                    }
                    //根据经销商无分区排序
                    else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "6")
                    {
                        dtInfo.Rows[i]["AREA_NAME"] = "其他";
                        dtInfo.Rows[i]["BIG_AREA_NAME"] = "其他";
                        dtInfo.Rows[i]["SMALL_AREA_NAME"] = "其他";
                        dtInfo.Rows[i]["PROVINCE_NAME"] = "其他";
                        dtInfo.Rows[i]["CITY_NAME"] = "其他";
                        dtInfo.Rows[i]["DLR_SHORT_NAME"] = "其他";
                    }

                }
            }
            

            //查询车型数据
            dtSort = QueryCarTypeInfo(dicData);
            //添加无订单的车型信息
            for (int i = 0; i < dtSort.Rows.Count; i++)
            {
                //新增一种车型的空订单
                DataRow dr = dtInfo.NewRow();
                // Every row returned by QueryCarTypeInfo becomes one zero row, with no check
                // against rows already present. Product columns come from that row, while date and
                // location come from dtInfo.Rows[0], the first row after sorting, so each ordered
                // colour/configuration pair gets a zero entry under the first row's dealer and
                // day.
                dr["CAR_BRAND_CN"] = dtSort.Rows[i]["CAR_BRAND_CN"];  //品牌
                dr["CAR_SERIES_CODE"] = dtSort.Rows[i]["CAR_SERIES_CODE"]; //车系
                dr["BASE_SERIES_CODE"] = dtSort.Rows[i]["BASE_SERIES_CODE"];  //车型大类
                dr["SMALL_CAR_TYPE_CODE"] = dtSort.Rows[i]["SMALL_CAR_TYPE_CODE"];   //车型小类
                dr["CAR_CONFIG_CODE"] = dtSort.Rows[i]["CAR_CONFIG_CODE"];  //车型配置18位码

                dr["SERIES_ORDER_NO"] = dtSort.Rows[i]["SERIES_ORDER_NO"];
                dr["BASE_SERIES_ORDER_NO"] = dtSort.Rows[i]["BASE_SERIES_ORDER_NO"];
                dr["SMALL_CAR_TYPE_ORDER_NO"] = dtSort.Rows[i]["SMALL_CAR_TYPE_ORDER_NO"];
                dr["CAR_CONFIG_ORDER_NO"] = dtSort.Rows[i]["CAR_CONFIG_ORDER_NO"];

                dr["CAR_PUSH"] = dtSort.Rows[i]["CAR_PUSH"];  //排量
                dr["LET_STANDARD_CN"] = dtSort.Rows[i]["LET_STANDARD_CN"]; //排放标准
                dr["SPEED_TYPE_CN"] = dtSort.Rows[i]["SPEED_TYPE_CN"];//变速箱类型AT/MT
                dr["CAR_COLOR_NAMECODE"] = dtSort.Rows[i]["CAR_COLOR_NAMECODE"];  //颜色
                dr["CAR_INCOLOR_NAMECODE"] = dtSort.Rows[i]["CAR_INCOLOR_NAMECODE"];  //内饰
                // Rows.Add appends at the end, so dtInfo.Rows[0] stays the same first sorted row
                // through both padding loops and every padding row shares its YEAR, MONTH and DAY.
                // If that row belongs to 'HOST', the copied names already read "其他".
                dr["YEAR"] = dtInfo.Rows[0]["YEAR"];   //年份
                dr["MONTH"] = dtInfo.Rows[0]["MONTH"];   //月份
                dr["DAY"] = dtInfo.Rows[0]["DAY"]; //日期
                dr["NUM"] = "0";
                //根据经销商分地区
                if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "1")
                {
                    // Each branch copies DLR_ID plus exactly the location and order-number columns
                    // the report query selects for that type; for "1" that is AREA_NAME and
                    // ZONE_ORDER_NO. For a type outside "1" to "6" no branch runs and DLR_ID stays
                    // unset.
                    dr["DLR_ID"] = dtInfo.Rows[0]["DLR_ID"].ToString();
                    dr["AREA_NAME"] = dtInfo.Rows[0]["AREA_NAME"].ToString();
                    dr["ZONE_ORDER_NO"] = dtInfo.Rows[0]["ZONE_ORDER_NO"].ToString();
                }
                //按照经销商分大区
                else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "2")
                {
                    dr["DLR_ID"] = dtInfo.Rows[0]["DLR_ID"].ToString();
                    dr["BIG_AREA_NAME"] = dtInfo.Rows[0]["BIG_AREA_NAME"].ToString();
                    dr["AREA_NAME"] = dtInfo.Rows[0]["AREA_NAME"].ToString();
                    dr["ZONE_ORDER_NO"] = dtInfo.Rows[0]["ZONE_ORDER_NO"].ToString();
                    dr["BIG_AREA_ORDER_NO"] = dtInfo.Rows[0]["BIG_AREA_ORDER_NO"].ToString();
                }
                //根据经销商分小区
                else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "3")
                {
                    dr["DLR_ID"] = dtInfo.Rows[0]["DLR_ID"].ToString();
                    dr["SMALL_AREA_NAME"] = dtInfo.Rows[0]["SMALL_AREA_NAME"].ToString();
                    dr["BIG_AREA_NAME"] = dtInfo.Rows[0]["BIG_AREA_NAME"].ToString();
                    dr["AREA_NAME"] = dtInfo.Rows[0]["AREA_NAME"].ToString();
                    dr["ZONE_ORDER_NO"] = dtInfo.Rows[0]["ZONE_ORDER_NO"].ToString();
                    dr["BIG_AREA_ORDER_NO"] = dtInfo.Rows[0]["BIG_AREA_ORDER_NO"].ToString();
                    dr["SMALL_AREA_ORDER_NO"] = dtInfo.Rows[0]["SMALL_AREA_ORDER_NO"].ToString();
                }
                //按照经销商分省份
                else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "4")
                {
                    dr["DLR_ID"] = dtInfo.Rows[0]["DLR_ID"].ToString();
                    dr["PROVINCE_NAME"] = dtInfo.Rows[0]["PROVINCE_NAME"].ToString();
                    dr["PROVINCE_ORDER_NO"] = dtInfo.Rows[0]["PROVINCE_ORDER_NO"].ToString();
                }
                //按照经销商分城市
                else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "5")
                {
                    dr["DLR_ID"] = dtInfo.Rows[0]["DLR_ID"].ToString();
                    dr["CITY_NAME"] = dtInfo.Rows[0]["CITY_NAME"].ToString();
                    dr["PROVINCE_NAME"] = dtInfo.Rows[0]["PROVINCE_NAME"].ToString();
                    dr["PROVINCE_ORDER_NO"] = dtInfo.Rows[0]["PROVINCE_ORDER_NO"].ToString();
                    dr["CITY_ORDER_NO"] = dtInfo.Rows[0]["CITY_ORDER_NO"].ToString();
                }
                //根据经销商无分区排序
                else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "6")
                {
                    // Type "6" copies all six names and four order numbers, matching its SELECT;
                    // it has no SMALL_AREA_ORDER_NO or CITY_ORDER_NO column to copy.
                    dr["DLR_ID"] = dtInfo.Rows[0]["DLR_ID"].ToString();
                    dr["DLR_SHORT_NAME"] = dtInfo.Rows[0]["DLR_SHORT_NAME"].ToString();
                    dr["CITY_NAME"] = dtInfo.Rows[0]["CITY_NAME"].ToString();
                    dr["PROVINCE_NAME"] = dtInfo.Rows[0]["PROVINCE_NAME"].ToString();
                    dr["SMALL_AREA_NAME"] = dtInfo.Rows[0]["SMALL_AREA_NAME"].ToString();
                    dr["BIG_AREA_NAME"] = dtInfo.Rows[0]["BIG_AREA_NAME"].ToString();
                    dr["AREA_NAME"] = dtInfo.Rows[0]["AREA_NAME"].ToString();
                    dr["ZONE_ORDER_NO"] = dtInfo.Rows[0]["ZONE_ORDER_NO"].ToString();
                    dr["BIG_AREA_ORDER_NO"] = dtInfo.Rows[0]["BIG_AREA_ORDER_NO"].ToString();
                    dr["PROVINCE_ORDER_NO"] = dtInfo.Rows[0]["PROVINCE_ORDER_NO"].ToString();
                    dr["DLR_ORDER_NO"] = dtInfo.Rows[0]["DLR_ORDER_NO"].ToString();
                }
                // Rows go into dtInfo, not dt; dt is not read again after the first sort.
                dtInfo.Rows.Add(dr);
            }

            //无销量车型添加
            if (dicData.ContainsKey("CONTAIN_ZERO_FLAG") && dicData["CONTAIN_ZERO_FLAG"].ToString().Trim() == "TRUE")
            {
                // A new parser starts empty, so the dealer query text built earlier cannot be
                // carried into this one.
                sqlquery = new SqlQueryParser();
                // This query reads configuration rows directly rather than orders, so it lists
                // configurations whether or not they were ordered. It selects no colour, interior,
                // date or location, which is why those are copied from dtInfo.Rows[0] below.
                // BASE_SERIES_CODE uses the same '#' DECODE as the report query so the padded
                // codes look alike.
                sqlquery.Sql(@"SELECT CAR_BRAND_CN,
                                CAR_SERIES_CODE,
                                DECODE(C.BASE_SERIES_CODE, C.CAR_SERIES_CODE, C.BASE_SERIES_CODE||'#', C.BASE_SERIES_CODE) BASE_SERIES_CODE,
                                SMALL_CAR_TYPE_CODE,
                                CAR_CONFIG_CODE,
                                C.SERIES_ORDER_NO,
                                C.BASE_SERIES_ORDER_NO,
                                C.SMALL_CAR_TYPE_ORDER_NO,
                                C.CAR_CONFIG_ORDER_NO,
                                NVL(C.CAR_PUSH, ' ') AS CAR_PUSH, 
                                NVL(F_DB_GETLOOKVALUE('VE0280', C.LET_STANDARD, ''), ' ') AS LET_STANDARD_CN,
                                NVL(F_DB_GETLOOKVALUE('VE0182', C.SPEED_TYPE, ''), ' ') AS SPEED_TYPE_CN
                            FROM V_VE_BASE_CARTYPECONFIG_MV C
                            WHERE 1 = 1 ");

                if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
                {
                    // Unlike the dealer query there is no 'HOST' exception; the brand filter
                    // applies to the configuration itself.
                    sqlquery.Sql(@"CAR_BRAND_CODE", @" AND C.CAR_BRAND_CODE = @CAR_BRAND_CODE ");
                }

                //指导价
                if (dicData.ContainsKey("SUPPLY_FLAG") && dicData["SUPPLY_FLAG"].ToString().Trim() == "FALSE")
                {
                    // SUPPLY_FLAG "FALSE" limits configurations to SUPPLY_STATUS 'TP' or 'SP', the
                    // same filter the other two queries apply, so padded and ordered
                    // configurations come from the same range.
                    sqlquery.Sql(@" AND C.SUPPLY_STATUS IN ('TP','SP') ");
                }

                //如果需要过滤无效车型
                if (dicData.ContainsKey("DISABLE_CARTYPE_FLAG") && dicData["DISABLE_CARTYPE_FLAG"].ToString().Trim() == "FALSE")
                {
                    // DISABLE_CARTYPE_FLAG "FALSE" drops configurations whose IS_ENABLE is not
                    // '1', matching the filter on the ordered rows.
                    sqlquery.Sql(@"  AND C.IS_ENABLE = '1' ");
                }

                // None of the dealer scope, CAR_TYPE_LIST, date, colour or order-type filters are
                // added to this query; only brand, supply status and enabled state narrow it.
                DataTable dtCarType = sqlquery.Query(dicData);

                //添加无订单的车型
                if (dtCarType.Rows.Count > 0)
                {
                    // Membership is tested against lstSaleCarTypeCode, collected from dt before
                    // any padding, so a configuration gets a row only when it had no order at all;
                    // a configuration ordered in any colour is skipped. Example: ordered codes A
                    // and B with configurations A, B, C yield a single zero row for C.
                    for (int i = 0; i < dtCarType.Rows.Count; i++)
                    {
                        //如果车型不存在则添加到查询到的数据中
                        if (!lstSaleCarTypeCode.Contains(dtCarType.Rows[i]["CAR_CONFIG_CODE"].ToString().Trim()))
                        {
                            //新增一种车型的空订单
                            DataRow dr = dtInfo.NewRow();
                            dr["CAR_BRAND_CN"] = dtCarType.Rows[i]["CAR_BRAND_CN"];  //品牌
                            dr["CAR_SERIES_CODE"] = dtCarType.Rows[i]["CAR_SERIES_CODE"]; //车系
                            dr["BASE_SERIES_CODE"] = dtCarType.Rows[i]["BASE_SERIES_CODE"];  //车型大类
                            dr["SMALL_CAR_TYPE_CODE"] = dtCarType.Rows[i]["SMALL_CAR_TYPE_CODE"];   //车型小类
                            dr["CAR_CONFIG_CODE"] = dtCarType.Rows[i]["CAR_CONFIG_CODE"];  //车型配置18位码
                            dr["SERIES_ORDER_NO"] = dtCarType.Rows[i]["SERIES_ORDER_NO"];
                            dr["BASE_SERIES_ORDER_NO"] = dtCarType.Rows[i]["BASE_SERIES_ORDER_NO"];
                            dr["SMALL_CAR_TYPE_ORDER_NO"] = dtCarType.Rows[i]["SMALL_CAR_TYPE_ORDER_NO"];
                            dr["CAR_CONFIG_ORDER_NO"] = dtCarType.Rows[i]["CAR_CONFIG_ORDER_NO"];

                            dr["CAR_PUSH"] = dtCarType.Rows[i]["CAR_PUSH"];  //排量
                            dr["LET_STANDARD_CN"] = dtCarType.Rows[i]["LET_STANDARD_CN"]; //排放标准
                            dr["SPEED_TYPE_CN"] = dtCarType.Rows[i]["SPEED_TYPE_CN"];//变速箱类型AT/MT
                            // The configuration query has no colour columns, so the exterior and
                            // interior colour of the first sorted row are used for every such row.
                            dr["CAR_COLOR_NAMECODE"] = dtInfo.Rows[0]["CAR_COLOR_NAMECODE"];  //颜色
                            dr["CAR_INCOLOR_NAMECODE"] = dtInfo.Rows[0]["CAR_INCOLOR_NAMECODE"];  //内饰
                            dr["YEAR"] = dtInfo.Rows[0]["YEAR"];   //年份
                            dr["MONTH"] = dtInfo.Rows[0]["MONTH"];   //月份
                            dr["DAY"] = dtInfo.Rows[0]["DAY"]; //日期
                            dr["NUM"] = "0";
                            //根据经销商分地区
                            if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "1")
                            {
                                // Location is copied from the first sorted row with the same
                                // per-type column sets as the loop above.
                                dr["DLR_ID"] = dtInfo.Rows[0]["DLR_ID"].ToString();
                                dr["AREA_NAME"] = dtInfo.Rows[0]["AREA_NAME"].ToString();
                                dr["ZONE_ORDER_NO"] = dtInfo.Rows[0]["ZONE_ORDER_NO"].ToString();
                            }
                            //按照经销商分大区
                            else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "2")
                            {
                                dr["DLR_ID"] = dtInfo.Rows[0]["DLR_ID"].ToString();
                                dr["BIG_AREA_NAME"] = dtInfo.Rows[0]["BIG_AREA_NAME"].ToString();
                                dr["AREA_NAME"] = dtInfo.Rows[0]["AREA_NAME"].ToString();
                                dr["ZONE_ORDER_NO"] = dtInfo.Rows[0]["ZONE_ORDER_NO"].ToString();
                                dr["BIG_AREA_ORDER_NO"] = dtInfo.Rows[0]["BIG_AREA_ORDER_NO"].ToString();
                            }
                            //根据经销商分小区
                            else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "3")
                            {
                                dr["DLR_ID"] = dtInfo.Rows[0]["DLR_ID"].ToString();
                                dr["SMALL_AREA_NAME"] = dtInfo.Rows[0]["SMALL_AREA_NAME"].ToString();
                                dr["BIG_AREA_NAME"] = dtInfo.Rows[0]["BIG_AREA_NAME"].ToString();
                                dr["AREA_NAME"] = dtInfo.Rows[0]["AREA_NAME"].ToString();
                                dr["ZONE_ORDER_NO"] = dtInfo.Rows[0]["ZONE_ORDER_NO"].ToString();
                                dr["BIG_AREA_ORDER_NO"] = dtInfo.Rows[0]["BIG_AREA_ORDER_NO"].ToString();
                                dr["SMALL_AREA_ORDER_NO"] = dtInfo.Rows[0]["SMALL_AREA_ORDER_NO"].ToString();
                            }
                            //按照经销商分省份
                            else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "4")
                            {
                                dr["DLR_ID"] = dtInfo.Rows[0]["DLR_ID"].ToString();
                                dr["PROVINCE_NAME"] = dtInfo.Rows[0]["PROVINCE_NAME"].ToString();
                                dr["PROVINCE_ORDER_NO"] = dtInfo.Rows[0]["PROVINCE_ORDER_NO"].ToString();
                            }
                            //按照经销商分城市
                            else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "5")
                            {
                                dr["DLR_ID"] = dtInfo.Rows[0]["DLR_ID"].ToString();
                                dr["CITY_NAME"] = dtInfo.Rows[0]["CITY_NAME"].ToString();
                                dr["PROVINCE_NAME"] = dtInfo.Rows[0]["PROVINCE_NAME"].ToString();
                                dr["PROVINCE_ORDER_NO"] = dtInfo.Rows[0]["PROVINCE_ORDER_NO"].ToString();
                                dr["CITY_ORDER_NO"] = dtInfo.Rows[0]["CITY_ORDER_NO"].ToString();
                            }
                            //根据经销商无分区排序
                            else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "6")
                            {
                                dr["DLR_ID"] = dtInfo.Rows[0]["DLR_ID"].ToString();
                                dr["DLR_SHORT_NAME"] = dtInfo.Rows[0]["DLR_SHORT_NAME"].ToString();
                                dr["CITY_NAME"] = dtInfo.Rows[0]["CITY_NAME"].ToString();
                                dr["PROVINCE_NAME"] = dtInfo.Rows[0]["PROVINCE_NAME"].ToString();
                                dr["SMALL_AREA_NAME"] = dtInfo.Rows[0]["SMALL_AREA_NAME"].ToString();
                                dr["BIG_AREA_NAME"] = dtInfo.Rows[0]["BIG_AREA_NAME"].ToString();
                                dr["AREA_NAME"] = dtInfo.Rows[0]["AREA_NAME"].ToString();
                                dr["ZONE_ORDER_NO"] = dtInfo.Rows[0]["ZONE_ORDER_NO"].ToString();
                                dr["BIG_AREA_ORDER_NO"] = dtInfo.Rows[0]["BIG_AREA_ORDER_NO"].ToString();
                                dr["PROVINCE_ORDER_NO"] = dtInfo.Rows[0]["PROVINCE_ORDER_NO"].ToString();
                                dr["DLR_ORDER_NO"] = dtInfo.Rows[0]["DLR_ORDER_NO"].ToString();
                            }
                            // When both padding loops finish, the table is passed to Sort again
                            // with the same sortName, so the appended rows are ordered by the same
                            // keys as the ordered ones; that returned table is the method's
                            // result.
                            dtInfo.Rows.Add(dr);
                        }
                    }
                }
            }

            //排序值
            DataTable resultDt = dtInfo.Sort(sortName);
            //排序完成返回结果
            return resultDt;

        }

        /// <summary>
        /// 将逗号分隔的值转换为带引号的IN列表
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        private static string ToSqlInList(string values)
        {
            // Split on commas, trim spaces, strip leading and trailing single quotes, double any
            // quote left inside, then wrap each item in quotes and join with commas. Example: "A,
            // 'B',O'C" gives "A", " 'B'", "O'C", then "'A'", "'B'", "'O''C'", joined as
            // "'A','B','O''C'". An empty segment, as in "A,,B", becomes '' in the list.
            string[] items = values.Split(',');
            for (int i = 0; i < items.Length; i++)
            {
                // Trim runs before Trim('\''), so a quoted item with spaces around it, such as "
                // 'B' ", still loses its outer quotes.
                items[i] = "'" + items[i].Trim().Trim('\'').Replace("'", "''") + "'";
            }
            return string.Join(",", items);
        }

        /// <summary>
        /// 查询车型数据
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private DataTable QueryCarTypeInfo(IDictionary<string, string> dicData)
        {
            SqlQueryParser sqlquery = new SqlQueryParser();
            // Uses the same joins, the SALE_TYPE_ID <> '3' exclusion and the same filters as the
            // report query, but no grouping, sum or date columns; DISTINCT yields one row per
            // configuration, exterior colour and interior colour among the filtered orders,
            // including the date range. Child-dealer orders count under the parent: Oracle stores
            // '' as NULL and DECODE treats two NULLs as equal, so a NULL parent maps to the dealer
            // itself.
            sqlquery.Sql(@" SELECT DISTINCT
                                C.CAR_BRAND_CN, /*品牌*/
                                C.CAR_SERIES_CODE, /*车系*/
                                DECODE(C.BASE_SERIES_CODE, C.CAR_SERIES_CODE, C.BASE_SERIES_CODE||'#', C.BASE_SERIES_CODE) BASE_SERIES_CODE, /*基准车系*/
                                C.SMALL_CAR_TYPE_CODE, /*车型小类*/
                                C.CAR_CONFIG_CODE, /*车型配置18位码*/
                                C.SERIES_ORDER_NO,
                                C.BASE_SERIES_ORDER_NO,
                                C.SMALL_CAR_TYPE_ORDER_NO,
                                C.CAR_CONFIG_ORDER_NO,
                                F.CAR_COLOR_NAME || '/' || F.CAR_COLOR_CODE  CAR_COLOR_NAMECODE, /*颜色*/
                                G.CAR_INCOLOR_NAME || '/' || G.CAR_INCOLOR_CODE CAR_INCOLOR_NAMECODE, /*内饰*/
                                NVL(C.CAR_PUSH, ' ') AS CAR_PUSH, /*排量*/
                                NVL(F_DB_GETLOOKVALUE('VE0280', C.LET_STANDARD, ''), ' ') AS LET_STANDARD_CN, 
                                NVL(F_DB_GETLOOKVALUE('VE0182', C.SPEED_TYPE, ''), ' ') AS SPEED_TYPE_CN
                            FROM T_VE_BU_SALE_FEAT_REPORT     M,
                                T_MDM_ORG_DLR                A,
                                V_VE_BASE_CARTYPECONFIG_MV   C,
                                V_CYVATRA_DLR_ORG_VE             E,
                                T_MDM_CAR_COLOR              F,
                                T_MDM_CAR_INCOLOR            G
                            WHERE M.DLR_ID = A.DLR_ID
                            AND M.CAR_CONFIG_ID = C.CAR_CONFIG_ID
                            AND DECODE(A.PARENT_DLR_ID, '', A.DLR_ID, A.PARENT_DLR_ID) = E.DLR_ID
                            AND M.CAR_COLOR_ID = F.CAR_COLOR_ID
                            AND M.CAR_INCOLOR_ID = G.CAR_INCOLOR_ID
                            AND M.SALE_TYPE_ID <> '3'  ");

            if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
            {
                // The brand filter is on the order row (M) and binds through the @CAR_BRAND_CODE
                // placeholder.
                sqlquery.Sql(@"CAR_BRAND_CODE", @" AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ");
            }

            //当前登录用户有权限的经销商
            if (dicData.ContainsKey("DLR_ID_LIST") && dicData["DLR_ID_LIST"].ToString().Trim() != "")
            {
                // Same dealer scope as the report query: DLR_ID_LIST when given, otherwise the
                // dealers of USER_ID, applied to E, the parent-level dealer.
                sqlquery.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "E.DLR_ID", 600));
            }
            else
            {
                //取得当前用户可看到的经销商（普通用户是一个也看不到。。）
                IDictionary<string, string> dicDlr = new Dictionary<string, string>();
                dicDlr["USER_ID"] = dicData["USER_ID"];

                DCommonRule dCommonRule = new DCommonRule();
                string DLR_List = dCommonRule.QueryUserDealer(dicDlr);

                sqlquery.Sql(StringHelper.GetQueryConditionUseOr(DLR_List, "E.DLR_ID", 600));
            }

            //当前登录用户有权限的车辆
            if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
            {
                // CAR_TYPE_LIST restricts by configuration id on the order row through the same
                // condition builder and limit.
                sqlquery.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "M.CAR_CONFIG_ID", 600));
            }

            //Begin_Date
            if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "")
            {
                // Dates go in as text: the value, which must be in yyyy-MM-dd form to fit the
                // TO_DATE mask, gets " 0:00:00" appended here and " 23:59:59" for END_DATE, so
                // both end days are included whole. Single quotes in the value are doubled first.
                sqlquery.Sql(" AND M.SALE_ORDER_DATE >= TO_DATE('" + dicData["BEGIN_DATE"].ToString().Trim().Replace("'", "''") + " 0:00:00', 'yyyy-MM-dd hh24:mi:ss') ");
            }

            //End_Date
            if (dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
            {
                sqlquery.Sql(" AND M.SALE_ORDER_DATE <= TO_DATE('" + dicData["END_DATE"].ToString().Trim().Replace("'", "''") + " 23:59:59', 'yyyy-MM-dd hh24:mi:ss') ");
            }

            //颜色筛选
            if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
            {
                // Colour ids, interior ids and order types are given comma-separated and become
                // quoted IN lists through ToSqlInList.
                sqlquery.Sql(" AND M.CAR_COLOR_ID IN (" + ToSqlInList(dicData["CAR_COLOR_LIST"].ToString().Trim()) + ")");
            }

            //内饰筛选
            if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
            {
                sqlquery.Sql(" AND M.CAR_INCOLOR_ID IN (" + ToSqlInList(dicData["CAR_INCOLOR_LIST"].ToString().Trim()) + ")");
            }

            //订单类型
            if (dicData.ContainsKey("ORDER_TYPES") && dicData["ORDER_TYPES"].ToString().Trim() != "")
            {
                // ORDER_TYPES only narrows further; type '3' stays excluded even if listed,
                // because the base WHERE already has SALE_TYPE_ID <> '3'.
                sqlquery.Sql(" AND M.SALE_TYPE_ID IN (" + ToSqlInList(dicData["ORDER_TYPES"].ToString().Trim()) + ")");
            }

            //如果只查询车价相关的订单数据
            if (dicData.ContainsKey("ORDER_STATE") && dicData["ORDER_STATE"].ToString().Trim() == "FALSE")
            {
                // ORDER_STATE "FALSE" keeps only orders whose ORDER_TYPE is '1'; any other value
                // adds no filter.
                sqlquery.Sql(" AND M.ORDER_TYPE = '1' ");
            }

            //指导价
            if (dicData.ContainsKey("SUPPLY_FLAG") && dicData["SUPPLY_FLAG"].ToString().Trim() == "FALSE")
            {
                // Same supply-status filter as in the report query, so this list and the ordered
                // rows cover the same configurations.
                sqlquery.Sql(" AND C.SUPPLY_STATUS IN ('TP','SP') ");
            }

            //如果需要过滤无效经销商
            if (dicData.ContainsKey("DISABLE_DLR_FLAG") && dicData["DISABLE_DLR_FLAG"].ToString().Trim() == "FALSE")
            {
                // Disabled dealers are filtered on E, the parent-level dealer, as in the report
                // query.
                sqlquery.Sql(@" AND E.IS_ENABLE = '1' ");
            }

            //如果需要过滤无效车型
            if (dicData.ContainsKey("DISABLE_CARTYPE_FLAG") && dicData["DISABLE_CARTYPE_FLAG"].ToString().Trim() == "FALSE")
            {
                sqlquery.Sql(@"  AND C.IS_ENABLE = '1' ");
            }

            // The result drives the first zero-row loop in the public method, one appended row per
            // returned row.
            return sqlquery.Query(dicData);
        }

        /// <summary>
        /// 查询订单达成分析表内容
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private DataTable QueryOrderAchievementReport(IDictionary<string, string> dicData, bool FillNoDataDlr)
        {
            // Builds the report SQL in four parts: location columns for AREA_STAT_TYPE, the shared
            // product and date columns with SUM(PUR_QTY), the filters, and a GROUP BY for the same
            // type. The SELECT and GROUP BY branches must stay in step: each non-aggregated
            // selected expression is built only from that type's grouped columns, so a column
            // added to one must be added to the other.
            SqlQueryParser sqlquery = new SqlQueryParser();
            sqlquery.Sql(@" SELECT ");

            //根据经销商分地区
            if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "1")
            {
                // Type "1" selects the region name and its order number; NVL turns a missing order
                // number into 9999. Each branch ends with a comma because the shared column list
                // follows it.
                sqlquery.Sql(@"   E.AREA_NAME,                     /*地区*/  
                                NVL(E.ZONE_ORDER_NO,9999) ZONE_ORDER_NO, /*地区排序字段*/
                                ");
            }
            //按照经销商分大区
            else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "2")
            {
                sqlquery.Sql(@"   
                                E.AREA_NAME,                     /*地区*/  
                                E.BIG_AREA_NAME,                 /*大区*/
                                NVL(E.ZONE_ORDER_NO,9999) ZONE_ORDER_NO, /*地区排序字段*/
                                NVL(E.BIG_AREA_ORDER_NO,9999) BIG_AREA_ORDER_NO, /*大区排序字段*/
                                ");
            }
            //根据经销商分小区
            else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "3")
            {
                sqlquery.Sql(@"   
                                E.AREA_NAME,                    /*地区*/  
                                E.BIG_AREA_NAME,                 /*大区*/
                                E.SMALL_AREA_NAME,               /*小区*/
                                NVL(E.ZONE_ORDER_NO,9999) ZONE_ORDER_NO, /*地区排序字段*/
                                NVL(E.BIG_AREA_ORDER_NO,9999) BIG_AREA_ORDER_NO, /*大区排序字段*/
                                NVL(E.SMALL_AREA_ORDER_NO, 9999) SMALL_AREA_ORDER_NO,/*小区排序字段*/
                                ");
            }
            //按照经销商分省份
            else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "4")
            {
                sqlquery.Sql(@"   
                                E.PROVINCE_NAME,                 /*省份*/
                                NVL(E.PROVINCE_ORDER_NO, 9999) PROVINCE_ORDER_NO,/*省份区排序字段*/
                                ");
            }
            //按照经销商分城市
            else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "5")
            {
                sqlquery.Sql(@"   
                                E.PROVINCE_NAME,                 /*省份*/
                                E.CITY_NAME,                     /*城市*/
                                NVL(E.PROVINCE_ORDER_NO, 9999) PROVINCE_ORDER_NO,/*省份区排序字段*/
                                NVL(E.CITY_ORDER_NO, 9999) CITY_ORDER_NO,/*城市排序字段*/
                                ");
            }
            //按照经销商无分区排序
            else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "6")
            {
                // Type "6" selects all six names and four order numbers, including DLR_SHORT_NAME,
                // which the dealer padding later fills for dealers without orders.
                sqlquery.Sql(@"   E.AREA_NAME,
                                E.BIG_AREA_NAME,                /*大区*/
                                E.SMALL_AREA_NAME,              /*小区*/
                                E.PROVINCE_NAME,                /*省份*/
                                E.CITY_NAME,                    /*城市*/
                                E.DLR_SHORT_NAME,                /*专营店简称*/
                                NVL(E.ZONE_ORDER_NO,9999) ZONE_ORDER_NO, /*地区排序字段*/
                                NVL(E.BIG_AREA_ORDER_NO,9999) BIG_AREA_ORDER_NO, /*大区排序字段*/
                                NVL(E.PROVINCE_ORDER_NO, 9999) PROVINCE_ORDER_NO,/*省份区排序字段*/
                                NVL(E.DLR_ORDER_NO, 9999) DLR_ORDER_NO, ");
            }
            
            // The day-level TO_CHAR makes each group one calendar day of SALE_ORDER_DATE; YEAR and
            // MONTH derive from the same date and add no further split. Example: two order rows
            // for one dealer, configuration, colour pair and day with PUR_QTY 2 and 3 give one row
            // with NUM 5. BASE_SERIES_CODE gains '#' when equal to CAR_SERIES_CODE: series "X"
            // with base "X" gives "X#", base "Y" stays "Y".
            sqlquery.Sql(@"       
                                E.DLR_ID, 
                                C.CAR_BRAND_CN, /*品牌*/
                                C.CAR_SERIES_CODE, /*车系*/
                                DECODE(C.BASE_SERIES_CODE, C.CAR_SERIES_CODE, C.BASE_SERIES_CODE||'#', C.BASE_SERIES_CODE) BASE_SERIES_CODE, /*基准车系*/
                                C.SMALL_CAR_TYPE_CODE, /*车型小类*/
                                C.CAR_CONFIG_CODE, /*车型配置18位码*/
                                NVL(C.SERIES_ORDER_NO,'9999') SERIES_ORDER_NO,
                                NVL(C.BASE_SERIES_ORDER_NO,'9999') BASE_SERIES_ORDER_NO,
                                NVL(C.SMALL_CAR_TYPE_ORDER_NO,'9999') SMALL_CAR_TYPE_ORDER_NO,
                                NVL(C.CAR_CONFIG_ORDER_NO,'9999') CAR_CONFIG_ORDER_NO,
                                F.CAR_COLOR_NAME || '/' || F.CAR_COLOR_CODE  CAR_COLOR_NAMECODE, /*颜色*/
                                G.CAR_INCOLOR_NAME || '/' || G.CAR_INCOLOR_CODE CAR_INCOLOR_NAMECODE, /*内饰*/
                                TO_CHAR(M.SALE_ORDER_DATE, 'YYYY') AS YEAR, /*年份*/
                                TO_CHAR(M.SALE_ORDER_DATE, 'YYYY-MM') AS MONTH, /*月份*/
                                TO_CHAR(M.SALE_ORDER_DATE, 'YYYY-MM-DD') AS DAY, /*日期*/
                                NVL(C.CAR_PUSH, ' ') AS CAR_PUSH, /*排量*/
                                NVL(F_DB_GETLOOKVALUE('VE0280', C.LET_STANDARD, ''), ' ') AS LET_STANDARD_CN, /*排放标准*/
                                NVL(F_DB_GETLOOKVALUE('VE0182', C.SPEED_TYPE, ''), ' ') AS SPEED_TYPE_CN, /*变速箱类型AT/MT*/
                                SUM(M.PUR_QTY) AS NUM
                            FROM T_VE_BU_SALE_FEAT_REPORT     M,
                                T_MDM_ORG_DLR                A,
                                V_VE_BASE_CARTYPECONFIG_MV   C,
                                V_CYVATRA_DLR_ORG_VE             E,
                                T_MDM_CAR_COLOR              F,
                                T_MDM_CAR_INCOLOR            G
                            WHERE M.DLR_ID = A.DLR_ID
                            AND M.CAR_CONFIG_ID = C.CAR_CONFIG_ID
                            AND DECODE(A.PARENT_DLR_ID, '', A.DLR_ID, A.PARENT_DLR_ID) = E.DLR_ID
                            AND M.CAR_COLOR_ID = F.CAR_COLOR_ID
                            AND M.CAR_INCOLOR_ID = G.CAR_INCOLOR_ID
                            AND M.SALE_TYPE_ID <> '3'  ");

            // Same brand placeholder as in the car-type query, applied to the order row.
            if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
            {
                sqlquery.Sql(@"CAR_BRAND_CODE", @" AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ");
            }

            //当前登录用户有权限的经销商
            if (dicData.ContainsKey("DLR_ID_LIST") && dicData["DLR_ID_LIST"].ToString().Trim() != "")
            {
                // Dealer scope: DLR_ID_LIST first, otherwise the dealers found for USER_ID, which
                // must then be present in dicData.
                sqlquery.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "E.DLR_ID", 600));
            }
            else
            {
                //取得当前用户可看到的经销商（普通用户是一个也看不到。。）
                IDictionary<string, string> dicDlr = new Dictionary<string, string>();
                dicDlr["USER_ID"] = dicData["USER_ID"];

                DCommonRule dCommonRule = new DCommonRule();
                string DLR_List = dCommonRule.QueryUserDealer(dicDlr);

                sqlquery.Sql(StringHelper.GetQueryConditionUseOr(DLR_List, "E.DLR_ID", 600));
            }


            //当前登录用户有权限的车辆
            if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
            {
                sqlquery.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "M.CAR_CONFIG_ID", 600));
            }

            //Begin_Date
            if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "")
            {
                // Same whole-day bounds as in the car-type query: a yyyy-MM-dd start at 0:00:00
                // and end at 23:59:59, with single quotes doubled.
                sqlquery.Sql(" AND M.SALE_ORDER_DATE >= TO_DATE('" + dicData["BEGIN_DATE"].ToString().Trim().Replace("'", "''") + " 0:00:00', 'yyyy-MM-dd hh24:mi:ss') ");
            }

            //End_Date
            if (dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
            {
                sqlquery.Sql(" AND M.SALE_ORDER_DATE <= TO_DATE('" + dicData["END_DATE"].ToString().Trim().Replace("'", "''") + " 23:59:59', 'yyyy-MM-dd hh24:mi:ss') ");
            }

            //颜色筛选
            if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
            {
                sqlquery.Sql(" AND M.CAR_COLOR_ID IN (" + ToSqlInList(dicData["CAR_COLOR_LIST"].ToString().Trim()) + ")");
            }

            //内饰筛选
            if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
            {
                sqlquery.Sql(" AND M.CAR_INCOLOR_ID IN (" + ToSqlInList(dicData["CAR_INCOLOR_LIST"].ToString().Trim()) + ")");
            }

            //订单类型
            if (dicData.ContainsKey("ORDER_TYPES") && dicData["ORDER_TYPES"].ToString().Trim() != "")
            {
                // The IN list only narrows the order types; '3' stays excluded by the base WHERE.
                sqlquery.Sql(" AND M.SALE_TYPE_ID IN (" + ToSqlInList(dicData["ORDER_TYPES"].ToString().Trim()) + ")");
            }

            //如果只查询车价相关的订单数据
            if (dicData.ContainsKey("ORDER_STATE") && dicData["ORDER_STATE"].ToString().Trim() == "FALSE")
            {
                sqlquery.Sql(" AND M.ORDER_TYPE = '1' ");
            }

            //指导价
            if (dicData.ContainsKey("SUPPLY_FLAG") && dicData["SUPPLY_FLAG"].ToString().Trim() == "FALSE")
            {
                sqlquery.Sql(" AND C.SUPPLY_STATUS IN ('TP','SP') ");
            }

            //如果需要过滤无效经销商
            if (dicData.ContainsKey("DISABLE_DLR_FLAG") && dicData["DISABLE_DLR_FLAG"].ToString().Trim() == "FALSE")
            {
                sqlquery.Sql(@" AND E.IS_ENABLE = '1' ");
            }

            //如果需要过滤无效车型
            if (dicData.ContainsKey("DISABLE_CARTYPE_FLAG") && dicData["DISABLE_CARTYPE_FLAG"].ToString().Trim() == "FALSE")
            {
                sqlquery.Sql(@"  AND C.IS_ENABLE = '1' ");
            }

            #region 分组条件
            // The GROUP BY lists raw columns such as C.BASE_SERIES_CODE, C.LET_STANDARD,
            // C.SPEED_TYPE and E.ZONE_ORDER_NO, which the SELECT wraps in DECODE,
            // F_DB_GETLOOKVALUE or NVL; Oracle accepts those expressions because they depend only
            // on grouped columns.
            if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "1")
            {
                sqlquery.Sql(@"  GROUP BY     
                            E.AREA_NAME,     
                            E.DLR_ID,                       
                            C.CAR_BRAND_CN,                 
                            C.CAR_SERIES_CODE,           
                            C.BASE_SERIES_CODE,             
                            C.SMALL_CAR_TYPE_CODE,           
                            C.CAR_CONFIG_CODE,      
                            C.SERIES_ORDER_NO,
                            C.BASE_SERIES_ORDER_NO,
                            C.SMALL_CAR_TYPE_ORDER_NO,
                            C.CAR_CONFIG_ORDER_NO,          
                            F.CAR_COLOR_NAME || '/' || F.CAR_COLOR_CODE,
                            G.CAR_INCOLOR_NAME || '/' || G.CAR_INCOLOR_CODE,      
                            TO_CHAR(M.SALE_ORDER_DATE, 'YYYY'),
                            TO_CHAR(M.SALE_ORDER_DATE, 'YYYY-MM'),
                            TO_CHAR(M.SALE_ORDER_DATE, 'YYYY-MM-DD'),
                            C.CAR_PUSH,                     
                            C.LET_STANDARD,
                            C.SPEED_TYPE,
                            E.ZONE_ORDER_NO ");
            }
            //按照经销商分大区
            else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "2")
            {
                sqlquery.Sql(@"  GROUP BY     
                            E.AREA_NAME,    
                            E.BIG_AREA_NAME, 
                            E.DLR_ID,                          
                            C.CAR_BRAND_CN,                 
                            C.CAR_SERIES_CODE,           
                            C.BASE_SERIES_CODE,             
                            C.SMALL_CAR_TYPE_CODE,           
                            C.CAR_CONFIG_CODE,  
                            C.SERIES_ORDER_NO,
                            C.BASE_SERIES_ORDER_NO,
                            C.SMALL_CAR_TYPE_ORDER_NO,
                            C.CAR_CONFIG_ORDER_NO,              
                            F.CAR_COLOR_NAME || '/' || F.CAR_COLOR_CODE,
                            G.CAR_INCOLOR_NAME || '/' || G.CAR_INCOLOR_CODE,      
                            TO_CHAR(M.SALE_ORDER_DATE, 'YYYY'),
                            TO_CHAR(M.SALE_ORDER_DATE, 'YYYY-MM'),
                            TO_CHAR(M.SALE_ORDER_DATE, 'YYYY-MM-DD'),
                            C.CAR_PUSH,                     
                            C.LET_STANDARD,
                            C.SPEED_TYPE,
                            E.ZONE_ORDER_NO,
                            E.BIG_AREA_ORDER_NO ");
            }
            //根据经销商分小区
            else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "3")
            {
                sqlquery.Sql(@"GROUP BY     
                            E.AREA_NAME,     
                            E.BIG_AREA_NAME,  
                            E.SMALL_AREA_NAME,    
                            E.DLR_ID,                   
                            C.CAR_BRAND_CN,                 
                            C.CAR_SERIES_CODE,           
                            C.BASE_SERIES_CODE,             
                            C.SMALL_CAR_TYPE_CODE,           
                            C.CAR_CONFIG_CODE,   
                            C.SERIES_ORDER_NO,
                            C.BASE_SERIES_ORDER_NO,
                            C.SMALL_CAR_TYPE_ORDER_NO,
                            C.CAR_CONFIG_ORDER_NO,             
                            F.CAR_COLOR_NAME || '/' || F.CAR_COLOR_CODE,
                            G.CAR_INCOLOR_NAME || '/' || G.CAR_INCOLOR_CODE,      
                            TO_CHAR(M.SALE_ORDER_DATE, 'YYYY'),
                            TO_CHAR(M.SALE_ORDER_DATE, 'YYYY-MM'),
                            TO_CHAR(M.SALE_ORDER_DATE, 'YYYY-MM-DD'),
                            C.CAR_PUSH,                     
                            C.LET_STANDARD,
                            C.SPEED_TYPE,
                            E.ZONE_ORDER_NO,
                            E.BIG_AREA_ORDER_NO,
							E.SMALL_AREA_ORDER_NO ");
            }
            //按照经销商分省份
            else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "4")
            {
                sqlquery.Sql(@"GROUP BY     
                            E.PROVINCE_NAME,     
                            E.DLR_ID,                        
                            C.CAR_BRAND_CN,                 
                            C.CAR_SERIES_CODE,           
                            C.BASE_SERIES_CODE,             
                            C.SMALL_CAR_TYPE_CODE,           
                            C.CAR_CONFIG_CODE, 
                            C.SERIES_ORDER_NO,
                            C.BASE_SERIES_ORDER_NO,
                            C.SMALL_CAR_TYPE_ORDER_NO,
                            C.CAR_CONFIG_ORDER_NO,               
                            F.CAR_COLOR_NAME || '/' || F.CAR_COLOR_CODE,
                            G.CAR_INCOLOR_NAME || '/' || G.CAR_INCOLOR_CODE,      
                            TO_CHAR(M.SALE_ORDER_DATE, 'YYYY'),
                            TO_CHAR(M.SALE_ORDER_DATE, 'YYYY-MM'),
                            TO_CHAR(M.SALE_ORDER_DATE, 'YYYY-MM-DD'),
                            C.CAR_PUSH,                     
                            C.LET_STANDARD,
                            C.SPEED_TYPE,
                            E.PROVINCE_ORDER_NO ");
            }
            //按照经销商分城市
            else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "5")
            {
                sqlquery.Sql(@"GROUP BY     
                            E.PROVINCE_NAME,                 
                            E.CITY_NAME,   
                            E.DLR_ID,                               
                            C.CAR_BRAND_CN,                 
                            C.CAR_SERIES_CODE,           
                            C.BASE_SERIES_CODE,             
                            C.SMALL_CAR_TYPE_CODE,           
                            C.CAR_CONFIG_CODE,  
                            C.SERIES_ORDER_NO,
                            C.BASE_SERIES_ORDER_NO,
                            C.SMALL_CAR_TYPE_ORDER_NO,
                            C.CAR_CONFIG_ORDER_NO,              
                            F.CAR_COLOR_NAME || '/' || F.CAR_COLOR_CODE,
                            G.CAR_INCOLOR_NAME || '/' || G.CAR_INCOLOR_CODE,      
                            TO_CHAR(M.SALE_ORDER_DATE, 'YYYY'),
                            TO_CHAR(M.SALE_ORDER_DATE, 'YYYY-MM'),
                            TO_CHAR(M.SALE_ORDER_DATE, 'YYYY-MM-DD'),
                            C.CAR_PUSH,                     
                            C.LET_STANDARD,
                            C.SPEED_TYPE,
                            E.PROVINCE_ORDER_NO,
                            E.CITY_ORDER_NO ");
            }
            //按照经销商无分区排序
            else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "6")
            {
                // Type "6" groups by all six names and four order numbers together with DLR_ID, so
                // each row is still one dealer, configuration, colour pair and day.
                sqlquery.Sql(@"GROUP BY     
                            E.AREA_NAME,
                            E.BIG_AREA_NAME,
                            E.SMALL_AREA_NAME,       
                            E.PROVINCE_NAME,                 
                            E.CITY_NAME,                    
                            E.DLR_SHORT_NAME,   
                            E.DLR_ID,                      
                            C.CAR_BRAND_CN,                 
                            C.CAR_SERIES_CODE,           
                            C.BASE_SERIES_CODE,             
                            C.SMALL_CAR_TYPE_CODE,           
                            C.CAR_CONFIG_CODE,   
                            C.SERIES_ORDER_NO,
                            C.BASE_SERIES_ORDER_NO,
                            C.SMALL_CAR_TYPE_ORDER_NO,
                            C.CAR_CONFIG_ORDER_NO,             
                            F.CAR_COLOR_NAME || '/' || F.CAR_COLOR_CODE,
                            G.CAR_INCOLOR_NAME || '/' || G.CAR_INCOLOR_CODE,      
                            TO_CHAR(M.SALE_ORDER_DATE, 'YYYY'),
                            TO_CHAR(M.SALE_ORDER_DATE, 'YYYY-MM'),
                            TO_CHAR(M.SALE_ORDER_DATE, 'YYYY-MM-DD'),
                            C.CAR_PUSH,                     
                            C.LET_STANDARD,
                            C.SPEED_TYPE,
                            E.ZONE_ORDER_NO,
                            E.BIG_AREA_ORDER_NO,
                            E.PROVINCE_ORDER_NO,
                            E.DLR_ORDER_NO ");
            }
            #endregion

            // The returned table is dt in the public method; its columns decide which names and
            // order numbers the padding code may set for each type.
            return sqlquery.Query(dicData);
        }
    }
}
