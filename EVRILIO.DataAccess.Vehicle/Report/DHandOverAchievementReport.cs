/*
 * Builds the vehicle sales delivery and achievement report. It runs an Oracle aggregate query over
 * delivery records and then pads the result with zero-quantity rows so dealers and car types
 * without deliveries still appear. The public QueryHandOverAchievementReport picks an ordering
 * from AREA_STAT_TYPE and calls the private overload to get summed DELIVERY_QTY per region level,
 * dealer, car configuration, color, trim and delivery day. It then appends filler rows: missing
 * dealers for type 6, car types from QueryCarTypeInfo, and, when CONTAIN_ZERO_FLAG is TRUE,
 * configurations absent from the data. Every query reads its filters from the same dicData
 * dictionary, with color lists passed through ToSafeInList. The table is sorted before the HOST
 * relabeling and again after all filler rows are added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Common;
using System.Data;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Vehicle.BaseData;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// 销售交付&达成统计报表类
    /// </summary>
    public class DHandOverAchievementReport
    {
        /// <summary>
        /// 查询销售交付&达成统计报表
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
      public DataTable QueryHandOverAchievementReport(IDictionary<string, string> dicData)
      {
          DataSet ds = new DataSet();
          DataTable dt, dtData, dtCarType;
          //按地区统计
          string strSortColumn = "";
          // AREA_STAT_TYPE is read with the indexer and no ContainsKey check, so dicData must
          // carry it. "1" to "6" each select a region level, and the same value later decides
          // which region columns the private query selects and which ones the filler rows may
          // write. Any other value leaves strSortColumn empty and matches none of the later level
          // branches.
          if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "1")
          {
              // Type 1 (area) orders by zone order number and dealer, then by the car hierarchy
              // from brand through configuration, then color and trim, displacement, emission
              // standard and gearbox, and finally YEAR, MONTH and DAY. Every name here must be a
              // column produced by the type 1 select, or the later Sort call has nothing to order
              // by.
              strSortColumn = @"ZONE_ORDER_NO,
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
          else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "2")
          {
              // Type 2 adds BIG_AREA_ORDER_NO between the zone and the dealer. The rest of the key
              // matches type 1, so rows group first by zone, then by big area inside it.
              strSortColumn = @"ZONE_ORDER_NO,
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
          else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "3")
          {
              // Type 3 extends type 2 with SMALL_AREA_ORDER_NO, giving a zone, big area, small
              // area, dealer nesting ahead of the shared car and date keys.
              strSortColumn = @"ZONE_ORDER_NO,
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
          else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "4")
          {
              // Type 4 starts from PROVINCE_ORDER_NO instead of the zone columns, because the type
              // 4 select returns no zone or area columns at all.
              strSortColumn = @"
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
          else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "5")
          {
              // Type 5 orders by province and then city order number before the dealer, matching
              // the two order columns the type 5 select adds.
              strSortColumn = @"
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
          else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "6")
          {
              // Type 6 (per dealer) orders by zone, big area, province and then DLR_ORDER_NO
              // before DLR_ID. These are the four order columns both the type 6 main query and the
              // dealer query below return.
              strSortColumn = @"ZONE_ORDER_NO,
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


          // The private overload returns one row per distinct combination of region, dealer, car
          // configuration, color, trim and delivery day, with NUM holding the summed delivery
          // quantity. Everything after this point reshapes that table.
          dtData = QueryHandOverAchievementReport(dicData, false);
          // A null or empty result is returned unchanged and none of the filler logic runs. This
          // early exit also guarantees that dtData.Rows[0], used below as the template for every
          // filler row, exists.
          if (dtData == null || dtData.Rows.Count == 0)
          {
              return dtData;
          }
          else
          {
              // These lists snapshot the dealer IDs and configuration codes of the query result
              // only. Rows appended later are never added to them, so both membership checks below
              // compare against the original data. Values are trimmed here and at each lookup, so
              // padding does not cause a mismatch.
              List<string> listDlr_Id = new List<string>();
              List<string> listCar = new List<string>();
              for (int i = 0; i < dtData.Rows.Count; i++)
              {
                  listDlr_Id.Add(dtData.Rows[i]["DLR_ID"].ToString().Trim());
                  listCar.Add(dtData.Rows[i]["CAR_CONFIG_CODE"].ToString().Trim());
              }

              #region 无销售交付数据的专营店
              // Only the per-dealer level (type 6) lists dealers individually, so only there are
              // dealers with no deliveries added as zero rows.
              if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "6")
              {
                  SqlQueryParser sp = new SqlQueryParser();
                  // Reads the dealer organization view. The WHERE keeps only dealers whose
                  // PARENT_DLR_ID is null or equal to their own ID, matching the main query, which
                  // maps child dealers onto their parent. Missing order numbers become the string
                  // '9999' instead of null.
                  sp.Sql(@"SELECT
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
                  // The brand filter keeps the dealer with DLR_ID 'HOST' whatever its brand. The
                  // value is bound as the CAR_BRAND_CODE parameter, and sp.Query(dicData) receives
                  // the dictionary it comes from.
                  if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
                  {
                      sp.Sql("CAR_BRAND_CODE", " AND (E.CAR_BRAND_CODE = @CAR_BRAND_CODE OR E.DLR_ID = 'HOST') ", DbDataType.NVarChar);
                  }
                  // DISABLE_DLR_FLAG equal to "FALSE" limits the list to dealers with IS_ENABLE =
                  // '1'. Any other value, or no key, keeps disabled dealers as well.
                  if (dicData.ContainsKey("DISABLE_DLR_FLAG") && dicData["DISABLE_DLR_FLAG"].ToString().Trim() == "FALSE")
                  {
                      sp.Sql(" AND E.IS_ENABLE = '1' ");
                  }
                  //专营店数量较多时会报错：ORA-01795: 表达式列表中的最大数目为 1000;
                  if (dicData.ContainsKey("DLR_ID_LIST") && dicData["DLR_ID_LIST"].ToString().Trim() != "")
                  {
                      // An explicit DLR_ID_LIST restricts the dealers through
                      // StringHelper.GetQueryConditionUseOr on E.DLR_ID, with 600 passed as its
                      // third argument.
                      sp.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "E.DLR_ID", 600));
                  }
                  else
                  {
                      // Without DLR_ID_LIST, the dealer IDs come from DCommonRule.QueryUserDealer
                      // for the caller's USER_ID. dicData must then contain USER_ID, since it is
                      // read with the indexer.
                      IDictionary<string, string> dicArgs = new Dictionary<string, string>();
                      dicArgs["USER_ID"] = dicData["USER_ID"];
                      DCommonRule dRule = new DCommonRule();
                      string strDlr_Id = dRule.QueryUserDealer(dicArgs);
                      sp.Sql(StringHelper.GetQueryConditionUseOr(strDlr_Id, "E.DLR_ID", 600));
                  }
                  // dt holds every top-level dealer allowed by the same brand, enabled and dealer
                  // filters as the main report, whether or not it has deliveries.
                  dt = sp.Query(dicData);
                  if (dtData.Rows.Count > 0)
                  {
                      for (int i = 0; i < dt.Rows.Count; i++)
                      {
                          // A dealer gets a zero row only when its trimmed DLR_ID was absent from
                          // the original result. Dealers that already have at least one delivery
                          // row are left alone.
                          if (!listDlr_Id.Contains(dt.Rows[i]["DLR_ID"].ToString().Trim()))
                          {
                              // Car, color, date and spec fields are copied from dtData.Rows[0].
                              // At this point that is the first row in the order the database
                              // returned it, since the sort happens later. Every added dealer
                              // therefore carries that one row's configuration and day.
                              DataRow dr = dtData.NewRow();
                              dr["CAR_BRAND_CN"] = dtData.Rows[0]["CAR_BRAND_CN"];
                              dr["CAR_SERIES_CODE"] = dtData.Rows[0]["CAR_SERIES_CODE"];
                              dr["BASE_SERIES_CODE"] = dtData.Rows[0]["BASE_SERIES_CODE"];
                              dr["SMALL_CAR_TYPE_CODE"] = dtData.Rows[0]["SMALL_CAR_TYPE_CODE"];
                              dr["CAR_CONFIG_CODE"] = dtData.Rows[0]["CAR_CONFIG_CODE"];
                              dr["SERIES_ORDER_NO"] = dtData.Rows[0]["SERIES_ORDER_NO"];
                              dr["BASE_SERIES_ORDER_NO"] = dtData.Rows[0]["BASE_SERIES_ORDER_NO"];
                              dr["SMALL_CAR_TYPE_ORDER_NO"] = dtData.Rows[0]["SMALL_CAR_TYPE_ORDER_NO"];
                              dr["CAR_CONFIG_ORDER_NO"] = dtData.Rows[0]["CAR_CONFIG_ORDER_NO"];
                              dr["CAR_COLOR_NAMECODE"] = dtData.Rows[0]["CAR_COLOR_NAMECODE"];
                              dr["CAR_INCOLOR_NAMECODE"] = dtData.Rows[0]["CAR_INCOLOR_NAMECODE"];

                              dr["YEAR"] = dtData.Rows[0]["YEAR"];
                              dr["MONTH"] = dtData.Rows[0]["MONTH"];
                              dr["DAY"] = dtData.Rows[0]["DAY"];
                              dr["CAR_PUSH"] = dtData.Rows[0]["CAR_PUSH"];
                              dr["LET_STANDARD_CN"] = dtData.Rows[0]["LET_STANDARD_CN"];
                              dr["SPEED_TYPE_CN"] = dtData.Rows[0]["SPEED_TYPE_CN"];
                              // NUM is set to "0" so the row shows the dealer without adding
                              // quantity. The string is converted to the NUM column's type when it
                              // is assigned.
                              dr["NUM"] = "0";

                              // Name and order-number fields come from the dealer query, so the
                              // padded dealer sorts into its own zone, big area, province and
                              // dealer position.
                              dr["DLR_ID"] = dt.Rows[i]["DLR_ID"].ToString();
                              dr["DLR_SHORT_NAME"] = dt.Rows[i]["DLR_SHORT_NAME"].ToString();
                              dr["CITY_NAME"] = dt.Rows[i]["CITY_NAME"].ToString();
                              dr["PROVINCE_NAME"] = dt.Rows[i]["PROVINCE_NAME"].ToString();
                              dr["SMALL_AREA_NAME"] = dt.Rows[i]["SMALL_AREA_NAME"].ToString();
                              dr["BIG_AREA_NAME"] = dt.Rows[i]["BIG_AREA_NAME"].ToString();
                              dr["AREA_NAME"] = dt.Rows[i]["AREA_NAME"].ToString();
                              dr["ZONE_ORDER_NO"] = dt.Rows[i]["ZONE_ORDER_NO"].ToString();
                              dr["BIG_AREA_ORDER_NO"] = dt.Rows[i]["BIG_AREA_ORDER_NO"].ToString();
                              dr["PROVINCE_ORDER_NO"] = dt.Rows[i]["PROVINCE_ORDER_NO"].ToString();
                              dr["DLR_ORDER_NO"] = dt.Rows[i]["DLR_ORDER_NO"].ToString();
                              dtData.Rows.Add(dr);
                          }
                      }
                  }

              }
              #endregion

              // The first sort runs before the HOST relabeling and before the car-type sections.
              // This makes dtData.Rows[0], used as the template from here on, the first row in
              // report order.
              dtData = dtData.Sort(strSortColumn);

              #region 将  其他 显示在数据展示的最后位置
              // Rows for the dealer 'HOST' get "其他" in their region name columns. Only the name
              // columns for the current level are set, because the other region columns do not
              // exist in that level's table and writing them would throw. The sort keys are order
              // numbers and IDs, never names, so the relabeling does not move the rows.
              for (int i = 0; i < dtData.Rows.Count; i++)
              {
                  if (dtData.Rows[i]["DLR_ID"].ToString().Trim() == "HOST")
                  {
                      if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "1")
                      {
                          dtData.Rows[i]["AREA_NAME"] = "其他";

                      }
                      else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "2")
                      {
                          dtData.Rows[i]["AREA_NAME"] = "其他";
                          dtData.Rows[i]["BIG_AREA_NAME"] = "其他";
                      }
                      else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "3")
                      {
                          dtData.Rows[i]["AREA_NAME"] = "其他";
                          dtData.Rows[i]["BIG_AREA_NAME"] = "其他";
                          dtData.Rows[i]["SMALL_AREA_NAME"] = "其他";
                      }
                      else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "4")
                      {
                          dtData.Rows[i]["PROVINCE_NAME"] = "其他";

                      }
                      else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "5")
                      {
                          dtData.Rows[i]["PROVINCE_NAME"] = "其他";
                          dtData.Rows[i]["CITY_NAME"] = "其他";

                      }
                      else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "6")
                      {
                          // Type 6 carries every region name plus the dealer short name, so all
                          // six are overwritten for HOST.
                          dtData.Rows[i]["AREA_NAME"] = "其他";
                          dtData.Rows[i]["BIG_AREA_NAME"] = "其他";
                          dtData.Rows[i]["SMALL_AREA_NAME"] = "其他";
                          dtData.Rows[i]["PROVINCE_NAME"] = "其他";
                          dtData.Rows[i]["CITY_NAME"] = "其他";
                          dtData.Rows[i]["DLR_SHORT_NAME"] = "其他";
                      }
                  }

              }
              #endregion

              #region 无销售交付数据的车型显示
              // Rows from QueryCarTypeInfo are appended without a listCar check, so combinations
              // already in the data can appear again with NUM 0. That adds no quantity. Region and
              // date values come from Rows[0] after the sort and relabel, so if the first row
              // belongs to HOST, these filler rows carry "其他" as well.
              dtCarType = QueryCarTypeInfo(dicData);
              for (int i = 0; i < dtCarType.Rows.Count; i++)
              {
                  DataRow dr = dtData.NewRow();
                  dr["CAR_BRAND_CN"] = dtCarType.Rows[i]["CAR_BRAND_CN"];
                  dr["CAR_SERIES_CODE"] = dtCarType.Rows[i]["CAR_SERIES_CODE"];
                  dr["BASE_SERIES_CODE"] = dtCarType.Rows[i]["BASE_SERIES_CODE"];
                  dr["SMALL_CAR_TYPE_CODE"] = dtCarType.Rows[i]["SMALL_CAR_TYPE_CODE"];
                  dr["CAR_CONFIG_CODE"] = dtCarType.Rows[i]["CAR_CONFIG_CODE"];
                  dr["SERIES_ORDER_NO"] = dtCarType.Rows[i]["SERIES_ORDER_NO"];
                  dr["BASE_SERIES_ORDER_NO"] = dtCarType.Rows[i]["BASE_SERIES_ORDER_NO"];
                  dr["SMALL_CAR_TYPE_ORDER_NO"] = dtCarType.Rows[i]["SMALL_CAR_TYPE_ORDER_NO"];
                  dr["CAR_CONFIG_ORDER_NO"] = dtCarType.Rows[i]["CAR_CONFIG_ORDER_NO"];
                  dr["CAR_PUSH"] = dtCarType.Rows[i]["CAR_PUSH"];
                  dr["LET_STANDARD_CN"] = dtCarType.Rows[i]["LET_STANDARD_CN"];
                  dr["SPEED_TYPE_CN"] = dtCarType.Rows[i]["SPEED_TYPE_CN"];
                  dr["CAR_COLOR_NAMECODE"] = dtCarType.Rows[i]["CAR_COLOR_NAMECODE"];
                  dr["CAR_INCOLOR_NAMECODE"] = dtCarType.Rows[i]["CAR_INCOLOR_NAMECODE"];

                  // Every filler row takes the single YEAR, MONTH and DAY of the first sorted row.
                  // The added car types therefore all fall under that one date in the final
                  // ordering.
                  dr["YEAR"] = dtData.Rows[0]["YEAR"];
                  dr["MONTH"] = dtData.Rows[0]["MONTH"];
                  dr["DAY"] = dtData.Rows[0]["DAY"];
                  dr["NUM"] = "0";
                  // Each branch writes only the name and order columns that the level's select
                  // produces. For example, type 4 sets PROVINCE_NAME and PROVINCE_ORDER_NO, and
                  // setting AREA_NAME there would fail because the column does not exist. The
                  // branches mirror the sort keys above, so the filler rows sort beside the first
                  // region.
                  if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "1")
                  {
                      dr["DLR_ID"] = dtData.Rows[0]["DLR_ID"].ToString();
                      dr["AREA_NAME"] = dtData.Rows[0]["AREA_NAME"].ToString();
                      dr["ZONE_ORDER_NO"] = dtData.Rows[0]["ZONE_ORDER_NO"].ToString();
                  }
                  else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "2")
                  {
                      dr["DLR_ID"] = dtData.Rows[0]["DLR_ID"].ToString();
                      dr["BIG_AREA_NAME"] = dtData.Rows[0]["BIG_AREA_NAME"].ToString();
                      dr["AREA_NAME"] = dtData.Rows[0]["AREA_NAME"].ToString();
                      dr["ZONE_ORDER_NO"] = dtData.Rows[0]["ZONE_ORDER_NO"].ToString();
                      dr["BIG_AREA_ORDER_NO"] = dtData.Rows[0]["BIG_AREA_ORDER_NO"].ToString();
                  }
                  else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "3")
                  {
                      dr["DLR_ID"] = dtData.Rows[0]["DLR_ID"].ToString();
                      dr["SMALL_AREA_NAME"] = dtData.Rows[0]["SMALL_AREA_NAME"].ToString();
                      dr["BIG_AREA_NAME"] = dtData.Rows[0]["BIG_AREA_NAME"].ToString();
                      dr["AREA_NAME"] = dtData.Rows[0]["AREA_NAME"].ToString();
                      dr["ZONE_ORDER_NO"] = dtData.Rows[0]["ZONE_ORDER_NO"].ToString();
                      dr["BIG_AREA_ORDER_NO"] = dtData.Rows[0]["BIG_AREA_ORDER_NO"].ToString();
                      dr["SMALL_AREA_ORDER_NO"] = dtData.Rows[0]["SMALL_AREA_ORDER_NO"].ToString();
                  }
                  else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "4")
                  {
                      dr["DLR_ID"] = dtData.Rows[0]["DLR_ID"].ToString();
                      dr["PROVINCE_NAME"] = dtData.Rows[0]["PROVINCE_NAME"].ToString();
                      dr["PROVINCE_ORDER_NO"] = dtData.Rows[0]["PROVINCE_ORDER_NO"].ToString();
                  }
                  else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "5")
                  {
                      dr["DLR_ID"] = dtData.Rows[0]["DLR_ID"].ToString();
                      dr["CITY_NAME"] = dtData.Rows[0]["CITY_NAME"].ToString();
                      dr["PROVINCE_NAME"] = dtData.Rows[0]["PROVINCE_NAME"].ToString();
                      dr["PROVINCE_ORDER_NO"] = dtData.Rows[0]["PROVINCE_ORDER_NO"].ToString();
                      dr["CITY_ORDER_NO"] = dtData.Rows[0]["CITY_ORDER_NO"].ToString();
                  }
                  else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "6")
                  {
                      dr["DLR_ID"] = dtData.Rows[0]["DLR_ID"].ToString();
                      dr["DLR_SHORT_NAME"] = dtData.Rows[0]["DLR_SHORT_NAME"].ToString();
                      dr["CITY_NAME"] = dtData.Rows[0]["CITY_NAME"].ToString();
                      dr["PROVINCE_NAME"] = dtData.Rows[0]["PROVINCE_NAME"].ToString();
                      dr["SMALL_AREA_NAME"] = dtData.Rows[0]["SMALL_AREA_NAME"].ToString();
                      dr["BIG_AREA_NAME"] = dtData.Rows[0]["BIG_AREA_NAME"].ToString();
                      dr["AREA_NAME"] = dtData.Rows[0]["AREA_NAME"].ToString();
                      dr["ZONE_ORDER_NO"] = dtData.Rows[0]["ZONE_ORDER_NO"].ToString();
                      dr["BIG_AREA_ORDER_NO"] = dtData.Rows[0]["BIG_AREA_ORDER_NO"].ToString();
                      dr["PROVINCE_ORDER_NO"] = dtData.Rows[0]["PROVINCE_ORDER_NO"].ToString();
                      dr["DLR_ORDER_NO"] = dtData.Rows[0]["DLR_ORDER_NO"].ToString();
                  }

                  // The row is added to dtData itself. Later loops that read dtData.Rows[0] still
                  // see the same first row, because appended rows go to the end.
                  dtData.Rows.Add(dr);
              }
              #endregion

              #region 无销售交付数据的车型且销量为0的进行显示
              // Runs only when CONTAIN_ZERO_FLAG is exactly "TRUE". It adds configurations that
              // have no delivery at all under the current filters, so zero-sales models show up.
              DataTable dtCar;
              if (dicData.ContainsKey("CONTAIN_ZERO_FLAG") && dicData["CONTAIN_ZERO_FLAG"].ToString().Trim() == "TRUE")
              {


                  SqlQueryParser sp = new SqlQueryParser();
                  // Reads all configurations from V_VE_BASE_CARTYPECONFIG_MV without joining
                  // delivery or dealer data, so dealer and date filters do not limit it. Colors
                  // are not selected here and are copied from Rows[0] below. BASE_SERIES_CODE gets
                  // the same '#' suffix rule as the main query so the values stay comparable.
                  sp.Sql(@"SELECT CAR_BRAND_CN,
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
                  // The brand is compared on the configuration view's own CAR_BRAND_CODE (alias
                  // C), since this query has no delivery table M.
                  if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
                  {
                      sp.Sql("CAR_BRAND_CODE", " AND C.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.NVarChar);
                  }
                  // SUPPLY_FLAG "FALSE" keeps only configurations whose SUPPLY_STATUS is 'TP' or
                  // 'SP', the same restriction the main query uses.
                  if (dicData.ContainsKey("SUPPLY_FLAG") && dicData["SUPPLY_FLAG"].ToString().Trim() == "FALSE")
                  {
                      sp.Sql(" AND C.SUPPLY_STATUS IN ('TP','SP') ");
                  }
                  // DISABLE_CARTYPE_FLAG "FALSE" drops configurations with IS_ENABLE other than
                  // '1', keeping this list consistent with the filtered main data.
                  if (dicData.ContainsKey("DISABLE_CARTYPE_FLAG") && dicData["DISABLE_CARTYPE_FLAG"].ToString().Trim() == "FALSE")
                  {
                      sp.Sql("  AND C.IS_ENABLE = '1' ");
                  }
                  // dtCar can contain many rows. Each one not found in listCar becomes a zero row,
                  // so the size of the result grows with the catalogue when this flag is set.
                  dtCar = sp.Query(dicData);
                  for (int i = 0; i < dtCar.Rows.Count; i++)
                  {
                      // The check uses listCar, built from the original query rows only. A
                      // configuration that appeared in the data, or that the dealer template rows
                      // copied from it, is never added twice here.
                      if (!listCar.Contains(dtCar.Rows[i]["CAR_CONFIG_CODE"].ToString().Trim()))
                      {
                          DataRow dr = dtData.NewRow();
                          dr["CAR_BRAND_CN"] = dtCar.Rows[i]["CAR_BRAND_CN"];
                          dr["CAR_SERIES_CODE"] = dtCar.Rows[i]["CAR_SERIES_CODE"];
                          dr["BASE_SERIES_CODE"] = dtCar.Rows[i]["BASE_SERIES_CODE"];
                          dr["SMALL_CAR_TYPE_CODE"] = dtCar.Rows[i]["SMALL_CAR_TYPE_CODE"];
                          dr["CAR_CONFIG_CODE"] = dtCar.Rows[i]["CAR_CONFIG_CODE"];
                          dr["SERIES_ORDER_NO"] = dtCar.Rows[i]["SERIES_ORDER_NO"];
                          dr["BASE_SERIES_ORDER_NO"] = dtCar.Rows[i]["BASE_SERIES_ORDER_NO"];
                          dr["SMALL_CAR_TYPE_ORDER_NO"] = dtCar.Rows[i]["SMALL_CAR_TYPE_ORDER_NO"];
                          dr["CAR_CONFIG_ORDER_NO"] = dtCar.Rows[i]["CAR_CONFIG_ORDER_NO"];
                          dr["CAR_PUSH"] = dtCar.Rows[i]["CAR_PUSH"];
                          dr["LET_STANDARD_CN"] = dtCar.Rows[i]["LET_STANDARD_CN"];
                          dr["SPEED_TYPE_CN"] = dtCar.Rows[i]["SPEED_TYPE_CN"];
                          // Exterior and interior color come from Rows[0], so all zero-sales
                          // configurations share the first sorted row's color pair.
                          dr["CAR_COLOR_NAMECODE"] = dtData.Rows[0]["CAR_COLOR_NAMECODE"];
                          dr["CAR_INCOLOR_NAMECODE"] = dtData.Rows[0]["CAR_INCOLOR_NAMECODE"];

                          dr["YEAR"] = dtData.Rows[0]["YEAR"];
                          dr["MONTH"] = dtData.Rows[0]["MONTH"];
                          dr["DAY"] = dtData.Rows[0]["DAY"];
                          dr["NUM"] = "0";
                          // Uses the same per-level column rules as the car-type section above,
                          // for the same reason: only columns the level's select created can be
                          // written.
                          if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "1")
                          {
                              dr["DLR_ID"] = dtData.Rows[0]["DLR_ID"].ToString();
                              dr["AREA_NAME"] = dtData.Rows[0]["AREA_NAME"].ToString();
                              dr["ZONE_ORDER_NO"] = dtData.Rows[0]["ZONE_ORDER_NO"].ToString();
                          }
                          else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "2")
                          {
                              dr["DLR_ID"] = dtData.Rows[0]["DLR_ID"].ToString();
                              dr["BIG_AREA_NAME"] = dtData.Rows[0]["BIG_AREA_NAME"].ToString();
                              dr["AREA_NAME"] = dtData.Rows[0]["AREA_NAME"].ToString();
                              dr["ZONE_ORDER_NO"] = dtData.Rows[0]["ZONE_ORDER_NO"].ToString();
                              dr["BIG_AREA_ORDER_NO"] = dtData.Rows[0]["BIG_AREA_ORDER_NO"].ToString();
                          }
                          else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "3")
                          {
                              dr["DLR_ID"] = dtData.Rows[0]["DLR_ID"].ToString();
                              dr["SMALL_AREA_NAME"] = dtData.Rows[0]["SMALL_AREA_NAME"].ToString();
                              dr["BIG_AREA_NAME"] = dtData.Rows[0]["BIG_AREA_NAME"].ToString();
                              dr["AREA_NAME"] = dtData.Rows[0]["AREA_NAME"].ToString();
                              dr["ZONE_ORDER_NO"] = dtData.Rows[0]["ZONE_ORDER_NO"].ToString();
                              dr["BIG_AREA_ORDER_NO"] = dtData.Rows[0]["BIG_AREA_ORDER_NO"].ToString();
                              dr["SMALL_AREA_ORDER_NO"] = dtData.Rows[0]["SMALL_AREA_ORDER_NO"].ToString();
                          }
                          else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "4")
                          {
                              dr["DLR_ID"] = dtData.Rows[0]["DLR_ID"].ToString();
                              dr["PROVINCE_NAME"] = dtData.Rows[0]["PROVINCE_NAME"].ToString();
                              dr["PROVINCE_ORDER_NO"] = dtData.Rows[0]["PROVINCE_ORDER_NO"].ToString();
                          }
                          else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "5")
                          {
                              dr["DLR_ID"] = dtData.Rows[0]["DLR_ID"].ToString();
                              dr["CITY_NAME"] = dtData.Rows[0]["CITY_NAME"].ToString();
                              dr["PROVINCE_NAME"] = dtData.Rows[0]["PROVINCE_NAME"].ToString();
                              dr["PROVINCE_ORDER_NO"] = dtData.Rows[0]["PROVINCE_ORDER_NO"].ToString();
                              dr["CITY_ORDER_NO"] = dtData.Rows[0]["CITY_ORDER_NO"].ToString();

                          }
                          else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "6")
                          {
                              dr["DLR_ID"] = dtData.Rows[0]["DLR_ID"].ToString();
                              dr["DLR_SHORT_NAME"] = dtData.Rows[0]["DLR_SHORT_NAME"].ToString();
                              dr["CITY_NAME"] = dtData.Rows[0]["CITY_NAME"].ToString();
                              dr["PROVINCE_NAME"] = dtData.Rows[0]["PROVINCE_NAME"].ToString();
                              dr["SMALL_AREA_NAME"] = dtData.Rows[0]["SMALL_AREA_NAME"].ToString();
                              dr["BIG_AREA_NAME"] = dtData.Rows[0]["BIG_AREA_NAME"].ToString();
                              dr["AREA_NAME"] = dtData.Rows[0]["AREA_NAME"].ToString();
                              dr["ZONE_ORDER_NO"] = dtData.Rows[0]["ZONE_ORDER_NO"].ToString();
                              dr["BIG_AREA_ORDER_NO"] = dtData.Rows[0]["BIG_AREA_ORDER_NO"].ToString();
                              dr["PROVINCE_ORDER_NO"] = dtData.Rows[0]["PROVINCE_ORDER_NO"].ToString();
                              dr["DLR_ORDER_NO"] = dtData.Rows[0]["DLR_ORDER_NO"].ToString();
                          }
                          // Rows appended here come after everything else until the final sort
                          // places them among the existing rows.
                          dtData.Rows.Add(dr);
                      }
                  }
              }
              #endregion
              //重新排序
              DataTable dtSource = dtData.Sort(strSortColumn);
              // The second sort on strSortColumn interleaves all appended filler rows with the
              // real data, using the same key as the first sort. The re-sorted table is what the
              // caller receives.
              return dtSource;


          }

      }

      /// <summary>
      /// Lists the distinct configuration, color and trim combinations that have delivery records
      /// under the same joins and filters as the main query, without grouping by region or date.
      /// The public method turns each row into a NUM 0 filler row.
      /// </summary>
      private DataTable QueryCarTypeInfo(IDictionary<string, string> dicData)
      {
          SqlQueryParser sp = new SqlQueryParser();
          // DISTINCT collapses repeated deliveries of the same configuration, color and trim into
          // one row. BASE_SERIES_CODE, color and trim use the same expressions as the main query,
          // so the filler rows line up with the real ones.
          sp.Sql(@" SELECT DISTINCT C.CAR_BRAND_CN, /*品牌*/
                                C.CAR_SERIES_CODE, /*车系*/
                                DECODE(C.BASE_SERIES_CODE, C.CAR_SERIES_CODE, C.BASE_SERIES_CODE||'#', C.BASE_SERIES_CODE) BASE_SERIES_CODE, /*基准车系*/
                                C.SMALL_CAR_TYPE_CODE, /*车型小类*/
                                C.CAR_CONFIG_CODE, /*车型配置18位码*/
                                C.SERIES_ORDER_NO,
                                C.BASE_SERIES_ORDER_NO,
                                C.SMALL_CAR_TYPE_ORDER_NO,
                                C.CAR_CONFIG_ORDER_NO,
                                F.CAR_COLOR_NAME || '/' || F.CAR_COLOR_CODE CAR_COLOR_NAMECODE, /*颜色*/
                                G.CAR_INCOLOR_NAME || '/' || G.CAR_INCOLOR_CODE CAR_INCOLOR_NAMECODE, /*内饰*/
                                NVL(C.CAR_PUSH, ' ') AS CAR_PUSH, /*排量*/
                                NVL(F_DB_GETLOOKVALUE('VE0280', C.LET_STANDARD, ''), ' ') AS LET_STANDARD_CN, 
                                NVL(F_DB_GETLOOKVALUE('VE0182', C.SPEED_TYPE, ''), ' ') AS SPEED_TYPE_CN 
                               ");
          // The FROM clause is appended only when QUERY_TYPE is non-empty. "1" adds the FEAT_TYPE
          // IN ('1', '2') restriction, and any other non-empty value joins the same tables without
          // it.
          if (dicData.ContainsKey("QUERY_TYPE") && dicData["QUERY_TYPE"].ToString().Trim() != "")
          {
              if (dicData["QUERY_TYPE"].ToString().Trim() == "1")
              {
                  // The DECODE maps a dealer with an empty parent (Oracle treats '' as null, and
                  // DECODE matches null to null) to itself, and otherwise to its parent.
                  // Deliveries of a child dealer are therefore attributed to the parent row in
                  // V_CYVATRA_DLR_ORG_VE.
                  sp.Sql(@" FROM V_VE_BU_DELIVER_FEAT_REPORT M,
                                        T_MDM_ORG_DLR               A,
                                        V_VE_BASE_CARTYPECONFIG_MV  C,
                                        V_CYVATRA_DLR_ORG_VE            E,
                                        T_MDM_CAR_COLOR             F,
                                        T_MDM_CAR_INCOLOR           G
                                    WHERE M.DLR_ID = A.DLR_ID
                                    AND C.CAR_CONFIG_ID=M.CAR_CONFIG_ID
                                    AND M.CAR_COLOR_ID = F.CAR_COLOR_ID
                                    AND M.CAR_INCOLOR_ID = G.CAR_INCOLOR_ID
                                    AND M.FEAT_TYPE IN ('1', '2')
                                    AND DECODE(A.PARENT_DLR_ID, '', A.DLR_ID, A.PARENT_DLR_ID) = E.DLR_ID
                                      ");
              }
              else
              {
                  sp.Sql(@" FROM V_VE_BU_DELIVER_FEAT_REPORT M,
                                        T_MDM_ORG_DLR               A,
                                        V_VE_BASE_CARTYPECONFIG_MV  C,
                                        V_CYVATRA_DLR_ORG_VE            E,
                                        T_MDM_CAR_COLOR             F,
                                        T_MDM_CAR_INCOLOR           G
                                    WHERE M.DLR_ID = A.DLR_ID
                                    AND M.CAR_CONFIG_ID = C.CAR_CONFIG_ID
                                    AND M.CAR_COLOR_ID = F.CAR_COLOR_ID
                                    AND M.CAR_INCOLOR_ID = G.CAR_INCOLOR_ID
                                    AND DECODE(A.PARENT_DLR_ID, '', A.DLR_ID, A.PARENT_DLR_ID) = E.DLR_ID
                                     ");
              }
          }
          // Unlike the zero-sales query, the brand is tested on the delivery record
          // M.CAR_BRAND_CODE, so it follows the brand stored with each delivery.
          if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
          {
              sp.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.NVarChar);
          }
          
          // The dealer restriction is built the same way as in the main query, on E.DLR_ID, which
          // after the DECODE join is the parent dealer.
          if (dicData.ContainsKey("DLR_ID_LIST") && dicData["DLR_ID_LIST"].ToString().Trim() != "")
          {
              sp.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "E.DLR_ID", 600));
          }
          else
          {
              // The fallback passes 300 rather than 600 to GetQueryConditionUseOr, the same values
              // the main query uses for these two branches.
              IDictionary<string, string> dicArgs = new Dictionary<string, string>();
              dicArgs["USER_ID"] = dicData["USER_ID"];
              DCommonRule dRule = new DCommonRule();
              string strDlr_Id = dRule.QueryUserDealer(dicArgs);
              sp.Sql(StringHelper.GetQueryConditionUseOr(strDlr_Id, "E.DLR_ID", 300));
          }
          // CAR_TYPE_LIST filters on M.CAR_CONFIG_ID, the configuration ID, not the configuration
          // code shown in the report.
          if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
          {   
              sp.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "M.CAR_CONFIG_ID", 600));
          }
          // BEGIN_DATE is trimmed in SQL and extended with ' 0:00:00', so a 'yyyy-MM-dd' value
          // starts at midnight of that day.
          if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "")
          {
              sp.Sql("BEGIN_DATE", " AND M.DELIVERY_DATE >= TO_DATE(TRIM(@BEGIN_DATE) || ' 0:00:00', 'yyyy-MM-dd hh24:mi:ss') ", DbDataType.NVarChar);
          }          
          // END_DATE gets ' 23:59:59', so deliveries at any time on the end day are included. Both
          // bounds are bound parameters, and a value in another format makes TO_DATE fail at query
          // time.
          if (dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
          {
              sp.Sql("END_DATE", " AND M.DELIVERY_DATE <= TO_DATE(TRIM(@END_DATE) || ' 23:59:59', 'yyyy-MM-dd hh24:mi:ss') ", DbDataType.NVarChar);
          }
          // Color IDs are spliced into the SQL text, so each one is quoted and escaped by
          // ToSafeInList first.
          if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
          {
              sp.Sql(" AND M.CAR_COLOR_ID IN (" + ToSafeInList(dicData["CAR_COLOR_LIST"].ToString().Trim()) + ")");
          }
          if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
          {
              sp.Sql(" AND M.CAR_INCOLOR_ID IN (" + ToSafeInList(dicData["CAR_INCOLOR_LIST"].ToString().Trim()) + ")");
          }        
          // The supply and enable flags below match those in the main query line for line, so the
          // filler set never covers configurations or dealers the main data excludes.
          if (dicData.ContainsKey("SUPPLY_FLAG") && dicData["SUPPLY_FLAG"].ToString().Trim() == "FALSE")
          {
              sp.Sql(" AND C.SUPPLY_STATUS IN ('TP','SP') ");
          }
          if (dicData.ContainsKey("DISABLE_DLR_FLAG") && dicData["DISABLE_DLR_FLAG"].ToString().Trim() == "FALSE")
          {
              sp.Sql(" AND E.IS_ENABLE = '1' ");
          }
          if (dicData.ContainsKey("DISABLE_CARTYPE_FLAG") && dicData["DISABLE_CARTYPE_FLAG"].ToString().Trim() == "FALSE")
          {
              sp.Sql("  AND C.IS_ENABLE = '1' ");
          }           
          // The SQL is run with dicData supplying the values of the parameters registered above.
          return sp.Query(dicData);
      }

      /// <summary>
      /// 将逗号分隔的ID列表转换为加引号的IN条件值列表
      /// </summary>
      /// <param name="strList"></param>
      /// <returns></returns>
      private static string ToSafeInList(string strList)
      {
          // Turns a comma-separated list into a quoted SQL IN list. Example: the input a, 'b' ,c'd
          // splits into a, 'b' and c'd; after trimming, stripping the one pair of surrounding
          // quotes and doubling inner quotes, the output is 'a','b','c''d'.
          List<string> listValue = new List<string>();
          foreach (string strItem in strList.Split(','))
          {
              string strValue = strItem.Trim();
              // Exactly one pair of surrounding single quotes is removed, so callers may send IDs
              // already quoted or bare. A lone ' (length 1) is not stripped and becomes ''''.
              if (strValue.Length >= 2 && strValue.StartsWith("'") && strValue.EndsWith("'"))
              {
                  strValue = strValue.Substring(1, strValue.Length - 2);
              }
              // Doubling every remaining single quote keeps it inside the SQL string literal. An
              // empty item, as in a,,b, becomes '' rather than being dropped.
              listValue.Add("'" + strValue.Replace("'", "''") + "'");
          }
          // The result has no surrounding parentheses. The callers wrap it in IN ( ... ).
          return string.Join(",", listValue.ToArray());
      }

        /// <summary>
      /// 查询销售交付&达成统计数据
        /// </summary>
        /// <param name="dicData"></param>
        /// <param name="IsFill"></param>
        /// <returns></returns>
      private DataTable QueryHandOverAchievementReport(IDictionary<string, string> dicData,bool IsFill)
        {
            // Assembles the report SQL in order: SELECT, the level's region columns, the common
            // car and date columns with SUM, FROM and joins, the optional filters, and last the
            // GROUP BY kept in strGroup. strGroup is held back because it must follow every AND
            // condition.
            string strGroup = "";
            SqlQueryParser sp = new SqlQueryParser();
            // Each level's region fragment ends with a comma, so it joins directly onto the common
            // column list that starts with E.DLR_ID.
            sp.Sql(" SELECT ");
            //按地区统计
            if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "1")
            {
                // Oracle requires every non-aggregated select expression to appear in GROUP BY, so
                // a column added to a level's select also has to be added to its strGroup. The NVL
                // output can group on the raw column because NVL is a function of it.
                sp.Sql(@"   E.AREA_NAME, /*地区*/ 
                                NVL(E.ZONE_ORDER_NO,9999) ZONE_ORDER_NO, /*地区排序字段*/
                                ");
                // DELIVERY_DATE is grouped by its year, month and day strings, so each output row
                // covers one delivery day. LET_STANDARD and SPEED_TYPE are grouped raw, while the
                // select passes them through F_DB_GETLOOKVALUE.
                strGroup = @"  GROUP BY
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
                            TO_CHAR(M.DELIVERY_DATE,'YYYY'),      
                            TO_CHAR(M.DELIVERY_DATE,'YYYY-MM'),   
                            TO_CHAR(M.DELIVERY_DATE,'YYYY-MM-DD'),
                            C.CAR_PUSH,
                            C.LET_STANDARD,
                            C.SPEED_TYPE,
                            E.ZONE_ORDER_NO ";


            }
            else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "2")
            {
                // Type 2 adds the big area name and order number to both the select and the
                // grouping.
                sp.Sql(@"   E.AREA_NAME,/*地区*/
                                E.BIG_AREA_NAME,/*大区*/
                                NVL(E.ZONE_ORDER_NO,9999) ZONE_ORDER_NO, /*地区排序字段*/
                                NVL(E.BIG_AREA_ORDER_NO,9999) BIG_AREA_ORDER_NO, /*大区排序字段*/
                                ");
                strGroup = @"  GROUP BY E.AREA_NAME,     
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
                            TO_CHAR(M.DELIVERY_DATE,'YYYY'),      
                            TO_CHAR(M.DELIVERY_DATE,'YYYY-MM'),   
                            TO_CHAR(M.DELIVERY_DATE,'YYYY-MM-DD'),
                            C.CAR_PUSH,
                            C.LET_STANDARD,
                            C.SPEED_TYPE,
                            E.ZONE_ORDER_NO,
                            E.BIG_AREA_ORDER_NO ";
            }
            else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "3")
            {
                // Type 3 adds the small area name and order number on top of type 2. Its select
                // has no province or city columns, which is why the filler code does not touch
                // them for this level.
                sp.Sql(@"   E.AREA_NAME, /*地区*/
                                E.BIG_AREA_NAME, /*大区*/
                                E.SMALL_AREA_NAME, /*小区*/
                                NVL(E.ZONE_ORDER_NO,9999) ZONE_ORDER_NO, /*地区排序字段*/
                                NVL(E.BIG_AREA_ORDER_NO,9999) BIG_AREA_ORDER_NO, /*大区排序字段*/
                                NVL(E.SMALL_AREA_ORDER_NO, 9999) SMALL_AREA_ORDER_NO,/*小区排序字段*/
                                ");
                strGroup = @"  GROUP BY E.AREA_NAME,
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
                            TO_CHAR(M.DELIVERY_DATE,'YYYY'),      
                            TO_CHAR(M.DELIVERY_DATE,'YYYY-MM'),   
                            TO_CHAR(M.DELIVERY_DATE,'YYYY-MM-DD'),
                            C.CAR_PUSH,
                            C.LET_STANDARD,
                            C.SPEED_TYPE,
                            E.ZONE_ORDER_NO,
                            E.BIG_AREA_ORDER_NO,
                            E.SMALL_AREA_ORDER_NO ";

            }
            else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "4")
            {
                // Type 4 selects only the province name and its order number, so that table has no
                // area, city or dealer name columns.
                sp.Sql(@"   E.PROVINCE_NAME, /*省份*/
                                NVL(E.PROVINCE_ORDER_NO, 9999) PROVINCE_ORDER_NO,/*省份区排序字段*/
                                ");
                strGroup = @"  GROUP BY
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
                            TO_CHAR(M.DELIVERY_DATE,'YYYY'),      
                            TO_CHAR(M.DELIVERY_DATE,'YYYY-MM'),   
                            TO_CHAR(M.DELIVERY_DATE,'YYYY-MM-DD'),
                            C.CAR_PUSH,
                            C.LET_STANDARD,
                            C.SPEED_TYPE,
                            E.PROVINCE_ORDER_NO ";

            }
            else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "5")
            {
                // Type 5 adds the city name and CITY_ORDER_NO, the column its sort key and filler
                // rows rely on.
                sp.Sql(@"   E.PROVINCE_NAME, /*省份*/
                                E.CITY_NAME, /*城市*/
                                NVL(E.PROVINCE_ORDER_NO, 9999) PROVINCE_ORDER_NO,/*省份区排序字段*/
                                NVL(E.CITY_ORDER_NO, 9999) CITY_ORDER_NO,/*城市排序字段*/
                                ");
                strGroup = @"  GROUP BY 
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
                            TO_CHAR(M.DELIVERY_DATE,'YYYY'),      
                            TO_CHAR(M.DELIVERY_DATE,'YYYY-MM'),   
                            TO_CHAR(M.DELIVERY_DATE,'YYYY-MM-DD'),
                            C.CAR_PUSH,
                            C.LET_STANDARD,
                            C.SPEED_TYPE,
                            E.PROVINCE_ORDER_NO,
                            E.CITY_ORDER_NO  ";
            }
            else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "6")
            {
                // Type 6 selects every region name plus DLR_SHORT_NAME and four order numbers. Its
                // columns are a superset that the dealer-padding rows fill from the dealer query.
                sp.Sql(@"   E.AREA_NAME,/*地区*/
                                E.BIG_AREA_NAME,/*大区*/
                                E.SMALL_AREA_NAME,/*小区*/
                                E.PROVINCE_NAME,                /*省份*/
                                E.CITY_NAME,                    /*城市*/
                                E.DLR_SHORT_NAME,                /*专营店简称*/
                                NVL(E.ZONE_ORDER_NO,9999) ZONE_ORDER_NO, /*地区排序字段*/
                                NVL(E.BIG_AREA_ORDER_NO,9999) BIG_AREA_ORDER_NO, /*大区排序字段*/
                                NVL(E.PROVINCE_ORDER_NO, 9999) PROVINCE_ORDER_NO,/*省份区排序字段*/
                                NVL(E.DLR_ORDER_NO, 9999) DLR_ORDER_NO,
                           ");
                // Type 6 groups by both DLR_ID and DLR_SHORT_NAME. With one short name per dealer,
                // this still yields one group per dealer, car configuration, color, trim and day.
                strGroup = @"  GROUP BY 
                                E.DLR_SHORT_NAME,
                                E.AREA_NAME,
                                E.BIG_AREA_NAME,
                                E.SMALL_AREA_NAME,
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
                                TO_CHAR(M.DELIVERY_DATE, 'YYYY'),
                                TO_CHAR(M.DELIVERY_DATE, 'YYYY-MM'),
                                TO_CHAR(M.DELIVERY_DATE, 'YYYY-MM-DD'),
                                C.CAR_PUSH,
                                C.LET_STANDARD,
                                C.SPEED_TYPE,
                                E.ZONE_ORDER_NO,
                                E.BIG_AREA_ORDER_NO,
								E.PROVINCE_ORDER_NO,
                                E.DLR_ORDER_NO";
            }
            // These columns are shared by every level. SUM(M.DELIVERY_QTY) is the only aggregate.
            // When BASE_SERIES_CODE equals CAR_SERIES_CODE, a '#' is appended: base X1 with series
            // X1 yields X1#, while base X1 with series X2 stays X1. Null order numbers become the
            // string '9999'.
            sp.Sql(@"       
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
                                F.CAR_COLOR_NAME || '/' || F.CAR_COLOR_CODE CAR_COLOR_NAMECODE, /*颜色*/
                                G.CAR_INCOLOR_NAME || '/' || G.CAR_INCOLOR_CODE CAR_INCOLOR_NAMECODE, /*内饰*/
                                TO_CHAR(M.DELIVERY_DATE, 'YYYY') AS YEAR, /*年份*/
                                TO_CHAR(M.DELIVERY_DATE, 'YYYY-MM') AS MONTH, /*月份*/
                                TO_CHAR(M.DELIVERY_DATE, 'YYYY-MM-DD') AS DAY, /*日期*/
                                NVL(C.CAR_PUSH, ' ') AS CAR_PUSH, /*排量*/
                                NVL(F_DB_GETLOOKVALUE('VE0280', C.LET_STANDARD, ''), ' ') AS LET_STANDARD_CN, /*排放标准*/
                                NVL(F_DB_GETLOOKVALUE('VE0182', C.SPEED_TYPE, ''), ' ') AS SPEED_TYPE_CN, /*变速箱类型AT/MT*/
                                SUM(M.DELIVERY_QTY) AS NUM /*数量*/    
                               ");
            // As in QueryCarTypeInfo, QUERY_TYPE "1" restricts delivery rows to FEAT_TYPE '1' or
            // '2', and another non-empty value uses the same joins without it. The two queries
            // must keep the same joins so the filler car types match the counted data.
            if (dicData.ContainsKey("QUERY_TYPE") && dicData["QUERY_TYPE"].ToString().Trim() != "")
            {
                if (dicData["QUERY_TYPE"].ToString().Trim() == "1")
                {
                    // Colors and trims are inner joins, so deliveries whose color or trim ID has
                    // no row in T_MDM_CAR_COLOR or T_MDM_CAR_INCOLOR are not counted.
                    sp.Sql(@" FROM V_VE_BU_DELIVER_FEAT_REPORT M,
                                        T_MDM_ORG_DLR               A,
                                        V_VE_BASE_CARTYPECONFIG_MV  C,
                                        V_CYVATRA_DLR_ORG_VE            E,
                                        T_MDM_CAR_COLOR             F,
                                        T_MDM_CAR_INCOLOR           G
                                    WHERE M.DLR_ID = A.DLR_ID
                                    AND C.CAR_CONFIG_ID=M.CAR_CONFIG_ID
                                    AND M.CAR_COLOR_ID = F.CAR_COLOR_ID
                                    AND M.CAR_INCOLOR_ID = G.CAR_INCOLOR_ID
                                    AND M.FEAT_TYPE IN ('1', '2')
                                    AND DECODE(A.PARENT_DLR_ID, '', A.DLR_ID, A.PARENT_DLR_ID) = E.DLR_ID
                                      ");
                }
                else
                {
                    sp.Sql(@" FROM V_VE_BU_DELIVER_FEAT_REPORT M,
                                        T_MDM_ORG_DLR               A,
                                        V_VE_BASE_CARTYPECONFIG_MV  C,
                                        V_CYVATRA_DLR_ORG_VE            E,
                                        T_MDM_CAR_COLOR             F,
                                        T_MDM_CAR_INCOLOR           G
                                    WHERE M.DLR_ID = A.DLR_ID
                                    AND M.CAR_CONFIG_ID = C.CAR_CONFIG_ID
                                    AND M.CAR_COLOR_ID = F.CAR_COLOR_ID
                                    AND M.CAR_INCOLOR_ID = G.CAR_INCOLOR_ID
                                    AND DECODE(A.PARENT_DLR_ID, '', A.DLR_ID, A.PARENT_DLR_ID) = E.DLR_ID
                                     ");
                }
            }
            // The brand is tested on the delivery record, as in QueryCarTypeInfo, and bound as the
            // CAR_BRAND_CODE parameter.
            if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
            {
                sp.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.NVarChar);
            }
            // The explicit dealer list applies to E.DLR_ID. After the parent mapping this is the
            // parent dealer, so listing a parent includes its children's deliveries.
            if (dicData.ContainsKey("DLR_ID_LIST") && dicData["DLR_ID_LIST"].ToString().Trim() != "")
            {
                sp.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "E.DLR_ID", 600));
            }
            else
            {
                // With no DLR_ID_LIST, the report covers the dealers DCommonRule returns for
                // USER_ID, the same fallback the other two queries use.
                IDictionary<string, string> dicArgs = new Dictionary<string, string>();
                dicArgs["USER_ID"] = dicData["USER_ID"];
                DCommonRule dRule = new DCommonRule();
                string strDlr_Id = dRule.QueryUserDealer(dicArgs);
                sp.Sql(StringHelper.GetQueryConditionUseOr(strDlr_Id, "E.DLR_ID", 300));
            }
            // Configuration IDs go through the same OR-condition helper with 600 as its third
            // argument.
            if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
            {
                sp.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "M.CAR_CONFIG_ID", 600));
            }
            // The date bounds cover whole days: the begin date starts at 0:00:00 and the end date
            // runs to 23:59:59, as in QueryCarTypeInfo.
            if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "")
            {
                sp.Sql("BEGIN_DATE", " AND M.DELIVERY_DATE >= TO_DATE(TRIM(@BEGIN_DATE) || ' 0:00:00', 'yyyy-MM-dd hh24:mi:ss') ", DbDataType.NVarChar);
            }
            if (dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
            {
                sp.Sql("END_DATE", " AND M.DELIVERY_DATE <= TO_DATE(TRIM(@END_DATE) || ' 23:59:59', 'yyyy-MM-dd hh24:mi:ss') ", DbDataType.NVarChar);
            }
            // Exterior and interior color IDs are quoted by ToSafeInList before being spliced into
            // the IN list.
            if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
            {
                sp.Sql(" AND M.CAR_COLOR_ID IN (" + ToSafeInList(dicData["CAR_COLOR_LIST"].ToString().Trim()) + ")");
            }
            if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
            {
                sp.Sql(" AND M.CAR_INCOLOR_ID IN (" + ToSafeInList(dicData["CAR_INCOLOR_LIST"].ToString().Trim()) + ")");
            }
            // The supply, dealer-enable and configuration-enable flags only narrow the data when
            // their value is exactly "FALSE". A missing key or any other value leaves the rows
            // unfiltered.
            if (dicData.ContainsKey("SUPPLY_FLAG") && dicData["SUPPLY_FLAG"].ToString().Trim() == "FALSE")
            {
                sp.Sql(" AND C.SUPPLY_STATUS IN ('TP','SP') ");
            }          
            if (dicData.ContainsKey("DISABLE_DLR_FLAG") && dicData["DISABLE_DLR_FLAG"].ToString().Trim() == "FALSE")
            {
                sp.Sql(" AND E.IS_ENABLE = '1' ");
            }
            if (dicData.ContainsKey("DISABLE_CARTYPE_FLAG") && dicData["DISABLE_CARTYPE_FLAG"].ToString().Trim() == "FALSE")
            {
                sp.Sql("  AND C.IS_ENABLE = '1' ");
            }           
            //添加group by语句
            sp.Sql(strGroup);

            // GROUP BY from strGroup was appended just before this call, after every filter. The
            // query runs with dicData supplying the bound parameter values, and the returned
            // table's columns are exactly the aliases selected above.
            return sp.Query(dicData);
        }

    }
}
