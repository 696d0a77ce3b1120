/*
 * Builds vehicle purchase summary tables from the purchase fact data in two pipelines: one counts
 * units as NUM (SUM of PUR_QTY), the other totals value as TOALMONEY (price times quantity). Each
 * pipeline runs a grouped query whose region columns, GROUP BY and sort list depend on
 * AREA_STAT_TYPE "1" to "6". It then pads the result with zero rows for in-scope dealers and car
 * configurations that had no purchases, renames the region of HOST rows to "其他", and sorts.
 * Filters come from dicData keys appended as SQL fragments to a SqlQueryParser. Dealer scope falls
 * back to the user's dealers from DCommonRule when DLR_ID_LIST is empty.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Vehicle.BaseData;
using System.Linq;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// 车辆发运未审核明细表
    /// </summary>
    public class DCarSaleOutStandReport
    {

        /// <summary>
        /// 车辆发运未审核明细表:任务号-487876按统计口径类型分类汇总
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryCarSaleOutStandInfo(IDictionary<string, string> dicData)
        {
            // Public entry for the unit-count report. The flow is: pick the sort list, run the
            // grouped query, and return it untouched when empty. Otherwise pad missing dealers
            // (type "6" only), sort, relabel HOST rows, and append zero rows from
            // QueryCarTypeInfo. When CONTAIN_ZERO_FLAG is "TRUE" it also appends zero rows from
            // the configuration master, then sorts again. Every padded row has NUM "0", so a sum
            // over NUM is the same as for the raw query result.
            DataSet dsReport = new DataSet();

            // dt is the working report table, dtDlr the dealer scope used for type "6" padding,
            // and dtCarType the combinations returned by QueryCarTypeInfo.
            DataTable dtCarType, dt, dtDlr;
            // This parser only builds the dealer scope query. It is replaced by a new instance
            // before the configuration master query, so fragments from one query never leak into
            // the other.
            SqlQueryParser sp = new SqlQueryParser();

            // Stays empty when AREA_STAT_TYPE is not one of "1" to "6". The key is read through
            // the indexer without ContainsKey here and throughout the class, so callers must
            // always supply it.
            string strSortField = "";
            // Each type sorts first by its own region order columns, then DLR_ID, then the car
            // order numbers, engine, emission, transmission and the date parts. These names must
            // match the column aliases the grouped query selects for the same type, or the sort
            // cannot find them.
            if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "1")
            {
                // Type "1" is the coarsest level: zone order only, then the dealer id.
                strSortField = @"ZONE_ORDER_NO,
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
                // Type "2" nests big area order inside zone order.
                strSortField = @"ZONE_ORDER_NO,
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
                // Type "3" nests small area order inside big area inside zone, mirroring the three
                // region names its query selects.
                strSortField = @"ZONE_ORDER_NO,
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
                // Types "4" and "5" start with province order and have no zone column, because
                // their query selects no ZONE_ORDER_NO.
                strSortField = @"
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
                // Type "5" adds city order inside province order, matching the CITY_ORDER_NO alias
                // its query selects.
                strSortField = @"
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
                // Type "6" puts DLR_ORDER_NO before DLR_ID, so dealers within a province follow
                // their order number and ties fall back to the id. It selects no
                // SMALL_AREA_ORDER_NO or CITY_ORDER_NO, so neither appears here.
                strSortField = @"ZONE_ORDER_NO,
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
            // The boolean argument selects the private two-argument overload, which builds and
            // runs the grouped SQL; without it this call would resolve to this same method.
            dt = this.QueryCarSaleOutStandInfo(dicData, false);
            // With no rows there is no row 0 to copy template values from, so the table, or null,
            // goes back before any padding. Every later dt.Rows[0] read in this method depends on
            // this return.
            if (dt == null || dt.Rows.Count == 0)
            {
                return dt;
            }

            //结果行数表
            List<string> listDlr = new List<string>(),
                        listCarCode = new List<string>();
            // Records which dealers and configurations the query result contains. The lists are
            // filled before any padding, so the later Contains checks compare only against genuine
            // result rows. A dealer or code with several rows simply appears several times.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                listDlr.Add(dt.Rows[i]["DLR_ID"].ToString().Trim());
                listCarCode.Add(dt.Rows[i]["CAR_CONFIG_CODE"].ToString().Trim());
            }

            //判断并补充暂无配车任务的经销商
            IDictionary<string, string> dicParam;
            DCommonRule rule;
            string strSlaveID;
            // Dealer padding runs only for type "6", the one type whose rows carry dealer short
            // names and dealer order numbers.
            if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "6")//按经销商统计类型 
            {
                // Loads the dealer scope from the organisation view. The WHERE keeps rows whose
                // parent is empty or equal to themselves, matching the grouped query, which folds
                // child dealers into their parent. NVL gives a missing order number the
                // placeholder '9999', so padded dealers still have a value in every sort column.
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
                  WHERE  E.DLR_ID = NVL(E.PARENT_DLR_ID,E.DLR_ID) ");                                  
                #region 判断并补充暂无配车任务的经销商
                //经销商品牌
                if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
                {
                    // Dealers of the chosen brand pass, and the HOST row passes whatever the
                    // brand. The fragment refers to @CAR_BRAND_CODE instead of embedding the
                    // value; the key and type are handed to the parser, and Query receives
                    // dicData.
                    sp.Sql("CAR_BRAND_CODE", " AND (E.CAR_BRAND_CODE = @CAR_BRAND_CODE OR E.DLR_ID = 'HOST' ) ", DbDataType.VarChar);
                }
                //判断是否包含无效经销商
                if (dicData.ContainsKey("DISABLE_DLR_FLAG") && dicData["DISABLE_DLR_FLAG"].ToString().Trim() == "FALSE")
                {
                    // Only the exact text "FALSE" narrows the scope to enabled dealers. Any other
                    // value, or a missing key, keeps disabled dealers in scope.
                    sp.Sql(" AND E.IS_ENABLE = '1' ");
                }           
                //判断经销商
                if (dicData.ContainsKey("DLR_ID_LIST") && dicData["DLR_ID_LIST"].ToString().Trim() != "")
                {
                    // An explicit DLR_ID_LIST takes precedence over the user's own dealers. The
                    // condition on E.DLR_ID is produced by StringHelper.GetQueryConditionUseOr
                    // from the trimmed list.
                    sp.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "E.DLR_ID", 600));
                }
                else
                {
                    //查询用户分管经销商
                    dicParam = new Dictionary<string, string>();
                    // Read with the indexer, so USER_ID must be present whenever DLR_ID_LIST is
                    // missing or blank.
                    dicParam["USER_ID"] = dicData["USER_ID"];
                    rule = new DCommonRule();
                    // The dealers assigned to the user come back as one string and go through the
                    // same condition helper an explicit list would use.
                    strSlaveID = rule.QueryUserDealer(dicParam);
                    sp.Sql(StringHelper.GetQueryConditionUseOr(strSlaveID, "E.DLR_ID", 600));
                }
                // Query receives dicData, which supplies the @CAR_BRAND_CODE value when the brand
                // fragment was appended.
                dtDlr = sp.Query(dicData);
                // The early return guarantees at least one row here, which the dt.Rows[0] reads
                // below rely on.
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dtDlr.Rows.Count; i++)
                    {
                        // Example: if the result holds dealers D1 and D2 and the scope holds D1,
                        // D2 and D3, exactly one row is added, for D3. A scope dealer already in
                        // the result is never added again.
                        if (!listDlr.Contains(dtDlr.Rows[i]["DLR_ID"].ToString().Trim()))
                        {
                            // The car, colour, date, engine, emission and transmission columns are
                            // copied from the first result row, so the padded dealer appears under
                            // an existing car and date group with zero units.
                            DataRow newRow = dt.NewRow();
                            newRow["CAR_BRAND_CN"] = dt.Rows[0]["CAR_BRAND_CN"];
                            newRow["CAR_SERIES_CODE"] = dt.Rows[0]["CAR_SERIES_CODE"];
                            newRow["BASE_SERIES_CODE"] = dt.Rows[0]["BASE_SERIES_CODE"];
                            newRow["SMALL_CAR_TYPE_CODE"] = dt.Rows[0]["SMALL_CAR_TYPE_CODE"];
                            newRow["CAR_CONFIG_CODE"] = dt.Rows[0]["CAR_CONFIG_CODE"];
                            newRow["SERIES_ORDER_NO"] = dt.Rows[0]["SERIES_ORDER_NO"];
                            newRow["BASE_SERIES_ORDER_NO"] = dt.Rows[0]["BASE_SERIES_ORDER_NO"];
                            newRow["SMALL_CAR_TYPE_ORDER_NO"] = dt.Rows[0]["SMALL_CAR_TYPE_ORDER_NO"];
                            newRow["CAR_CONFIG_ORDER_NO"] = dt.Rows[0]["CAR_CONFIG_ORDER_NO"];
                            newRow["CAR_COLOR_NAMECODE"] = dt.Rows[0]["CAR_COLOR_NAMECODE"];
                            newRow["CAR_INCOLOR_NAMECODE"] = dt.Rows[0]["CAR_INCOLOR_NAMECODE"];
                            newRow["YEAR"] = dt.Rows[0]["YEAR"];
                            newRow["MONTH"] = dt.Rows[0]["MONTH"];
                            newRow["DAY"] = dt.Rows[0]["DAY"];
                            newRow["CAR_PUSH"] = dt.Rows[0]["CAR_PUSH"];
                            newRow["LET_STANDARD_CN"] = dt.Rows[0]["LET_STANDARD_CN"];
                            newRow["SPEED_TYPE_CN"] = dt.Rows[0]["SPEED_TYPE_CN"];
                            // Setting NUM to "0" keeps any sum over the column unchanged by
                            // padding.
                            newRow["NUM"] = "0";

                            // Dealer identity and region names come from the scope row, so the
                            // padded row sorts and displays under its own dealer rather than the
                            // template's.
                            newRow["DLR_ID"] = dtDlr.Rows[i]["DLR_ID"].ToString();
                            newRow["DLR_SHORT_NAME"] = dtDlr.Rows[i]["DLR_SHORT_NAME"].ToString();
                            newRow["CITY_NAME"] = dtDlr.Rows[i]["CITY_NAME"].ToString();
                            newRow["PROVINCE_NAME"] = dtDlr.Rows[i]["PROVINCE_NAME"].ToString();
                            newRow["SMALL_AREA_NAME"] = dtDlr.Rows[i]["SMALL_AREA_NAME"].ToString();
                            newRow["BIG_AREA_NAME"] = dtDlr.Rows[i]["BIG_AREA_NAME"].ToString();
                            newRow["AREA_NAME"] = dtDlr.Rows[i]["AREA_NAME"].ToString();

                            // These order numbers are already defaulted to '9999' by the scope
                            // query when the view has none.
                            newRow["ZONE_ORDER_NO"] = dtDlr.Rows[i]["ZONE_ORDER_NO"].ToString();
                            newRow["BIG_AREA_ORDER_NO"] = dtDlr.Rows[i]["BIG_AREA_ORDER_NO"].ToString();
                            newRow["PROVINCE_ORDER_NO"] = dtDlr.Rows[i]["PROVINCE_ORDER_NO"].ToString();
                            newRow["DLR_ORDER_NO"] = dtDlr.Rows[i]["DLR_ORDER_NO"].ToString();

                            dt.Rows.Add(newRow);
                        }
                    }
                }
                #endregion
            }
            // First sort. It runs before the HOST relabel and the configuration padding, so every
            // later dt.Rows[0] template is the first row in this order, which can be a padded
            // dealer row.
            dt = dt.Sort(strSortField);

            //汇总后的结果修改
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // A HOST row keeps its DLR_ID and order numbers; only the region names shown for
                // the current type become "其他". Sorting uses order numbers and ids rather than
                // these names, so the relabel does not change where the row falls.
                if (dt.Rows[i]["DLR_ID"].ToString().Trim() == "HOST")//暂无配车任务的汽车型号
                {
                    // Type "1" shows only the area name, so only AREA_NAME is replaced.
                    if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "1")
                    {
                        dt.Rows[i]["AREA_NAME"] = "其他";
                    }
                    else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "2")
                    {
                        // Type "2" shows area and big area names.
                        dt.Rows[i]["AREA_NAME"] = "其他";
                        dt.Rows[i]["BIG_AREA_NAME"] = "其他";
                    }
                    else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "3")
                    {
                        // Type "3" shows area, big area and small area names.
                        dt.Rows[i]["AREA_NAME"] = "其他";
                        dt.Rows[i]["BIG_AREA_NAME"] = "其他";
                        dt.Rows[i]["SMALL_AREA_NAME"] = "其他";
                    }
                    else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "4")
                    {
                        // Type "4" shows only the province name.
                        dt.Rows[i]["PROVINCE_NAME"] = "其他";
                    }
                    else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "5")
                    {
                        // Type "5" shows province and city names.
                        dt.Rows[i]["PROVINCE_NAME"] = "其他";
                        dt.Rows[i]["CITY_NAME"] = "其他";
                    }
                    else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "6")
                    {
                        // Type "6" shows every region level plus the dealer short name, so all six
                        // columns are replaced.
                        dt.Rows[i]["AREA_NAME"] = "其他";
                        dt.Rows[i]["BIG_AREA_NAME"] = "其他";
                        dt.Rows[i]["SMALL_AREA_NAME"] = "其他";
                        dt.Rows[i]["PROVINCE_NAME"] = "其他";
                        dt.Rows[i]["CITY_NAME"] = "其他";
                        dt.Rows[i]["DLR_SHORT_NAME"] = "其他";
                    }
                }
            }

            #region 不显示明细的按经销商、品牌、车系、车型大类、基础车型、配置统计类型的情况，使用这块代码
            //判断并补充暂无配车任务的汽车型号 2014-6-18 修订
            dtCarType = this.QueryCarTypeInfo(dicData);
            for (int i = 0; i < dtCarType.Rows.Count; i++)
            {
                DataRow newRow = dt.NewRow();
                newRow["CAR_BRAND_CN"] = dtCarType.Rows[i]["CAR_BRAND_CN"];
                newRow["CAR_SERIES_CODE"] = dtCarType.Rows[i]["CAR_SERIES_CODE"];
                newRow["BASE_SERIES_CODE"] = dtCarType.Rows[i]["BASE_SERIES_CODE"];
                newRow["SMALL_CAR_TYPE_CODE"] = dtCarType.Rows[i]["SMALL_CAR_TYPE_CODE"];
                newRow["CAR_CONFIG_CODE"] = dtCarType.Rows[i]["CAR_CONFIG_CODE"];
                newRow["SERIES_ORDER_NO"] = dtCarType.Rows[i]["SERIES_ORDER_NO"];
                newRow["BASE_SERIES_ORDER_NO"] = dtCarType.Rows[i]["BASE_SERIES_ORDER_NO"];
                newRow["SMALL_CAR_TYPE_ORDER_NO"] = dtCarType.Rows[i]["SMALL_CAR_TYPE_ORDER_NO"];
                newRow["CAR_CONFIG_ORDER_NO"] = dtCarType.Rows[i]["CAR_CONFIG_ORDER_NO"];
                newRow["CAR_PUSH"] = dtCarType.Rows[i]["CAR_PUSH"];
                newRow["LET_STANDARD_CN"] = dtCarType.Rows[i]["LET_STANDARD_CN"];
                newRow["SPEED_TYPE_CN"] = dtCarType.Rows[i]["SPEED_TYPE_CN"];
                newRow["CAR_COLOR_NAMECODE"] = dtCarType.Rows[i]["CAR_COLOR_NAMECODE"];
                newRow["CAR_INCOLOR_NAMECODE"] = dtCarType.Rows[i]["CAR_INCOLOR_NAMECODE"];
                // Date parts come from the first row of the sorted table, because the combination
                // query selects no date columns.
                newRow["YEAR"] = dt.Rows[0]["YEAR"];
                newRow["MONTH"] = dt.Rows[0]["MONTH"];
                newRow["DAY"] = dt.Rows[0]["DAY"];
                newRow["NUM"] = "0";
                // Dealer and region columns are copied from the first row for the columns the
                // current type shows. Every added combination therefore lands under that first
                // row's dealer and region.
                if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "1")
                {
                    newRow["DLR_ID"] = dt.Rows[0]["DLR_ID"].ToString();
                    newRow["AREA_NAME"] = dt.Rows[0]["AREA_NAME"].ToString();
                    newRow["ZONE_ORDER_NO"] = dt.Rows[0]["ZONE_ORDER_NO"].ToString();
                }
                else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "2")
                {
                    newRow["DLR_ID"] = dt.Rows[0]["DLR_ID"].ToString();
                    newRow["BIG_AREA_NAME"] = dt.Rows[0]["BIG_AREA_NAME"].ToString();
                    newRow["AREA_NAME"] = dt.Rows[0]["AREA_NAME"].ToString();
                    newRow["ZONE_ORDER_NO"] = dt.Rows[0]["ZONE_ORDER_NO"].ToString();
                    newRow["BIG_AREA_ORDER_NO"] = dt.Rows[0]["BIG_AREA_ORDER_NO"].ToString();
                }
                else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "3")
                {
                    newRow["DLR_ID"] = dt.Rows[0]["DLR_ID"].ToString();
                    newRow["SMALL_AREA_NAME"] = dt.Rows[0]["SMALL_AREA_NAME"].ToString();
                    newRow["BIG_AREA_NAME"] = dt.Rows[0]["BIG_AREA_NAME"].ToString();
                    newRow["AREA_NAME"] = dt.Rows[0]["AREA_NAME"].ToString();
                    newRow["ZONE_ORDER_NO"] = dt.Rows[0]["ZONE_ORDER_NO"].ToString();
                    newRow["BIG_AREA_ORDER_NO"] = dt.Rows[0]["BIG_AREA_ORDER_NO"].ToString();
                    newRow["SMALL_AREA_ORDER_NO"] = dt.Rows[0]["SMALL_AREA_ORDER_NO"].ToString();
                }
                else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "4")
                {
                    newRow["DLR_ID"] = dt.Rows[0]["DLR_ID"].ToString();
                    newRow["PROVINCE_NAME"] = dt.Rows[0]["PROVINCE_NAME"].ToString();
                    newRow["PROVINCE_ORDER_NO"] = dt.Rows[0]["PROVINCE_ORDER_NO"].ToString();
                }
                else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "5")
                {
                    newRow["DLR_ID"] = dt.Rows[0]["DLR_ID"].ToString();
                    newRow["CITY_NAME"] = dt.Rows[0]["CITY_NAME"].ToString();
                    newRow["PROVINCE_NAME"] = dt.Rows[0]["PROVINCE_NAME"].ToString();
                    newRow["PROVINCE_ORDER_NO"] = dt.Rows[0]["PROVINCE_ORDER_NO"].ToString();
                    newRow["CITY_ORDER_NO"] = dt.Rows[0]["CITY_ORDER_NO"].ToString();
                }
                else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "6")
                {
                    // For type "6" all dealer names and order numbers of the first row are copied,
                    // so the added rows group with that first dealer.
                    newRow["DLR_ID"] = dt.Rows[0]["DLR_ID"].ToString();
                    newRow["DLR_SHORT_NAME"] = dt.Rows[0]["DLR_SHORT_NAME"].ToString();
                    newRow["CITY_NAME"] = dt.Rows[0]["CITY_NAME"].ToString();
                    newRow["PROVINCE_NAME"] = dt.Rows[0]["PROVINCE_NAME"].ToString();
                    newRow["SMALL_AREA_NAME"] = dt.Rows[0]["SMALL_AREA_NAME"].ToString();
                    newRow["BIG_AREA_NAME"] = dt.Rows[0]["BIG_AREA_NAME"].ToString();
                    newRow["AREA_NAME"] = dt.Rows[0]["AREA_NAME"].ToString();
                    newRow["ZONE_ORDER_NO"] = dt.Rows[0]["ZONE_ORDER_NO"].ToString();
                    newRow["BIG_AREA_ORDER_NO"] = dt.Rows[0]["BIG_AREA_ORDER_NO"].ToString();
                    newRow["PROVINCE_ORDER_NO"] = dt.Rows[0]["PROVINCE_ORDER_NO"].ToString();
                    newRow["DLR_ORDER_NO"] = dt.Rows[0]["DLR_ORDER_NO"].ToString();
                }
                dt.Rows.Add(newRow);
            }
            #endregion

            #region 直接新增到主表的代码
            //判断是否显示车配置(选择显示)
            if (dicData.ContainsKey("CONTAIN_ZERO_FLAG") && dicData["CONTAIN_ZERO_FLAG"].ToString().Trim() == "TRUE")
            {
                // Only "TRUE" for CONTAIN_ZERO_FLAG lists configurations without purchases. A new
                // parser is needed because the previous one still holds the dealer scope SQL. This
                // query reads the configuration master rather than the facts, so it also finds
                // configurations that were never purchased.
                sp = new SqlQueryParser();
                // The base series gets a '#' suffix when it equals the series code, as in the
                // grouped query, so padded rows carry the same base series text as real ones.
                // Example: series X with base X gives X#, while base Y stays Y. WHERE 1 = 1 lets
                // every later fragment start with AND.
                sp.Sql(@"SELECT CAR_BRAND_CN,
                               CAR_SERIES_CODE,
                               DECODE(BASE_SERIES_CODE, CAR_SERIES_CODE, BASE_SERIES_CODE||'#', BASE_SERIES_CODE) BASE_SERIES_CODE,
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
                         WHERE 1 = 1");
                //品牌
                if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
                {
                    // The brand filter here is on the configuration itself (C.CAR_BRAND_CODE),
                    // since this query has no fact table.
                    sp.Sql("CAR_BRAND_CODE", " AND C.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.VarChar);
                }
                //是否排除不是在产不是进口的车型
                if (dicData.ContainsKey("SUPPLY_FLAG") && dicData["SUPPLY_FLAG"].ToString().Trim() == "FALSE")
                {
                    // SUPPLY_FLAG "FALSE" keeps only configurations whose SUPPLY_STATUS is 'TP' or
                    // 'SP'. Any other value applies no supply filter.
                    sp.Sql(" AND C.SUPPLY_STATUS IN ('TP','SP') ");
                }
                //判断是否包含无效车型
                if (dicData.ContainsKey("DISABLE_CARTYPE_FLAG") && dicData["DISABLE_CARTYPE_FLAG"].ToString().Trim() == "FALSE")
                {
                    // DISABLE_CARTYPE_FLAG "FALSE" keeps only enabled configurations. Otherwise
                    // disabled ones are listed too.
                    sp.Sql("  AND C.IS_ENABLE = '1' ");
                }

                // dicData again supplies the @CAR_BRAND_CODE value when that fragment was added.
                DataTable dt2 = sp.Query(dicData);

                for (int i = 0; i < dt2.Rows.Count; i++)
                {
                    // Only configurations absent from the original query result are added.
                    // listCarCode was filled before any padding, so codes appended from
                    // QueryCarTypeInfo are not in it.
                    if (!listCarCode.Contains(dt2.Rows[i]["CAR_CONFIG_CODE"].ToString().Trim()))
                    {
                        DataRow newRow = dt.NewRow();
                        newRow["CAR_BRAND_CN"] = dt2.Rows[i]["CAR_BRAND_CN"];
                        newRow["CAR_SERIES_CODE"] = dt2.Rows[i]["CAR_SERIES_CODE"];
                        newRow["BASE_SERIES_CODE"] = dt2.Rows[i]["BASE_SERIES_CODE"];
                        newRow["SMALL_CAR_TYPE_CODE"] = dt2.Rows[i]["SMALL_CAR_TYPE_CODE"];
                        newRow["CAR_CONFIG_CODE"] = dt2.Rows[i]["CAR_CONFIG_CODE"];
                        newRow["SERIES_ORDER_NO"] = dt2.Rows[i]["SERIES_ORDER_NO"];
                        newRow["BASE_SERIES_ORDER_NO"] = dt2.Rows[i]["BASE_SERIES_ORDER_NO"];
                        newRow["SMALL_CAR_TYPE_ORDER_NO"] = dt2.Rows[i]["SMALL_CAR_TYPE_ORDER_NO"];
                        newRow["CAR_CONFIG_ORDER_NO"] = dt2.Rows[i]["CAR_CONFIG_ORDER_NO"];
                        newRow["CAR_PUSH"] = dt2.Rows[i]["CAR_PUSH"];
                        newRow["LET_STANDARD_CN"] = dt2.Rows[i]["LET_STANDARD_CN"];
                        newRow["SPEED_TYPE_CN"] = dt2.Rows[i]["SPEED_TYPE_CN"];
                        // Colour, interior and date columns come from the first row because this
                        // master query selects none of them; the hierarchy, engine, emission and
                        // transmission come from the master row.
                        newRow["CAR_COLOR_NAMECODE"] = dt.Rows[0]["CAR_COLOR_NAMECODE"];
                        newRow["CAR_INCOLOR_NAMECODE"] = dt.Rows[0]["CAR_INCOLOR_NAMECODE"];
                        newRow["YEAR"] = dt.Rows[0]["YEAR"];
                        newRow["MONTH"] = dt.Rows[0]["MONTH"];
                        newRow["DAY"] = dt.Rows[0]["DAY"];
                        newRow["NUM"] = "0";
                        // Dealer and region columns follow the first row exactly as in the
                        // QueryCarTypeInfo padding above, so these rows also group under that
                        // first dealer and region.
                        if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "1")
                        {
                            newRow["DLR_ID"] = dt.Rows[0]["DLR_ID"].ToString();
                            newRow["AREA_NAME"] = dt.Rows[0]["AREA_NAME"].ToString();
                            newRow["ZONE_ORDER_NO"] = dt.Rows[0]["ZONE_ORDER_NO"].ToString();
                        }
                        else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "2")
                        {
                            newRow["DLR_ID"] = dt.Rows[0]["DLR_ID"].ToString();
                            newRow["BIG_AREA_NAME"] = dt.Rows[0]["BIG_AREA_NAME"].ToString();
                            newRow["AREA_NAME"] = dt.Rows[0]["AREA_NAME"].ToString();
                            newRow["ZONE_ORDER_NO"] = dt.Rows[0]["ZONE_ORDER_NO"].ToString();
                            newRow["BIG_AREA_ORDER_NO"] = dt.Rows[0]["BIG_AREA_ORDER_NO"].ToString();
                        }
                        else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "3")
                        {
                            newRow["DLR_ID"] = dt.Rows[0]["DLR_ID"].ToString();
                            newRow["SMALL_AREA_NAME"] = dt.Rows[0]["SMALL_AREA_NAME"].ToString();
                            newRow["BIG_AREA_NAME"] = dt.Rows[0]["BIG_AREA_NAME"].ToString();
                            newRow["AREA_NAME"] = dt.Rows[0]["AREA_NAME"].ToString();
                            newRow["ZONE_ORDER_NO"] = dt.Rows[0]["ZONE_ORDER_NO"].ToString();
                            newRow["BIG_AREA_ORDER_NO"] = dt.Rows[0]["BIG_AREA_ORDER_NO"].ToString();
                            newRow["SMALL_AREA_ORDER_NO"] = dt.Rows[0]["SMALL_AREA_ORDER_NO"].ToString();
                        }
                        else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "4")
                        {
                            newRow["DLR_ID"] = dt.Rows[0]["DLR_ID"].ToString();
                            newRow["PROVINCE_NAME"] = dt.Rows[0]["PROVINCE_NAME"].ToString();
                            newRow["PROVINCE_ORDER_NO"] = dt.Rows[0]["PROVINCE_ORDER_NO"].ToString();
                        }
                        else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "5")
                        {
                            newRow["DLR_ID"] = dt.Rows[0]["DLR_ID"].ToString();
                            newRow["CITY_NAME"] = dt.Rows[0]["CITY_NAME"].ToString();
                            newRow["PROVINCE_NAME"] = dt.Rows[0]["PROVINCE_NAME"].ToString();
                            newRow["PROVINCE_ORDER_NO"] = dt.Rows[0]["PROVINCE_ORDER_NO"].ToString();
                            newRow["CITY_ORDER_NO"] = dt.Rows[0]["CITY_ORDER_NO"].ToString();
                        }
                        else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "6")
                        {
                            newRow["DLR_ID"] = dt.Rows[0]["DLR_ID"].ToString();
                            newRow["DLR_SHORT_NAME"] = dt.Rows[0]["DLR_SHORT_NAME"].ToString();
                            newRow["CITY_NAME"] = dt.Rows[0]["CITY_NAME"].ToString();
                            newRow["PROVINCE_NAME"] = dt.Rows[0]["PROVINCE_NAME"].ToString();
                            newRow["SMALL_AREA_NAME"] = dt.Rows[0]["SMALL_AREA_NAME"].ToString();
                            newRow["BIG_AREA_NAME"] = dt.Rows[0]["BIG_AREA_NAME"].ToString();
                            newRow["AREA_NAME"] = dt.Rows[0]["AREA_NAME"].ToString();
                            newRow["ZONE_ORDER_NO"] = dt.Rows[0]["ZONE_ORDER_NO"].ToString();
                            newRow["BIG_AREA_ORDER_NO"] = dt.Rows[0]["BIG_AREA_ORDER_NO"].ToString();
                            newRow["PROVINCE_ORDER_NO"] = dt.Rows[0]["PROVINCE_ORDER_NO"].ToString();
                            newRow["DLR_ORDER_NO"] = dt.Rows[0]["DLR_ORDER_NO"].ToString();
                        }
                        dt.Rows.Add(newRow);
                    }
                }
            }
            #endregion

            // Second sort, with the same field list, places every appended zero row among the real
            // ones. The sorted table is what the caller receives.
            DataTable dt1 = dt.Sort(strSortField);


            return dt1;
        }

        #region 查询品牌、车系、车型大类
        /// <summary>
        /// 查询品牌、车系、车型大类
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private DataTable QueryCarTypeInfo(IDictionary<string, string> dicData)
        {
            // Returns distinct car combinations, including colour and interior, found in the
            // purchase facts under the same joins and filters as the grouped quantity query, but
            // without dealer or date columns. The caller turns each row into a zero row. The
            // filter block copies the grouped query's, so a filter changed in one should be
            // changed in both, or padding will cover a different scope than the report.
            SqlQueryParser sp = new SqlQueryParser();
            // M facts join dealer A, configuration C, car E and store F by VIN, the organisation
            // view G through the parent dealer, and colour tables H and I. In Oracle an empty
            // string is NULL and DECODE treats two NULLs as equal, so a dealer with no parent maps
            // to its own id. Every child dealer rolls up to its parent's G row.
            sp.Sql(@" SELECT DISTINCT C.CAR_BRAND_CN,
                               C.CAR_SERIES_CODE,
                               DECODE(C.BASE_SERIES_CODE, C.CAR_SERIES_CODE, C.BASE_SERIES_CODE||'#', C.BASE_SERIES_CODE) BASE_SERIES_CODE,
                               C.SMALL_CAR_TYPE_CODE,
                               C.CAR_CONFIG_CODE,
                               C.SERIES_ORDER_NO,
                               C.BASE_SERIES_ORDER_NO,
                               C.SMALL_CAR_TYPE_ORDER_NO,
                               C.CAR_CONFIG_ORDER_NO,
                               NVL(C.CAR_PUSH, ' ') AS CAR_PUSH, 
                               H.CAR_COLOR_NAME || '/' || H.CAR_COLOR_CODE CAR_COLOR_NAMECODE, /*颜色*/
                               I.CAR_INCOLOR_NAME || '/' || I.CAR_INCOLOR_CODE CAR_INCOLOR_NAMECODE, /*内饰*/
                               NVL(F_DB_GETLOOKVALUE('VE0280', C.LET_STANDARD, ''), ' ') AS LET_STANDARD_CN,
                               NVL(F_DB_GETLOOKVALUE('VE0182', C.SPEED_TYPE, ''), ' ') AS SPEED_TYPE_CN
                            FROM T_VE_BU_PUR_FEAT_REPORT    M,
                                T_MDM_ORG_DLR              A,
                                V_VE_BASE_CARTYPECONFIG_MV C,
                                T_MDM_DLR_CAR              E,
                                T_MDM_DLR_CAR_STORE        F,
                                V_CYVATRA_DLR_ORG_VE           G,
                                T_MDM_CAR_COLOR            H,
                                T_MDM_CAR_INCOLOR          I
                            WHERE M.DLR_ID = A.DLR_ID
                            AND M.CAR_CONFIG_ID = C.CAR_CONFIG_ID
                            AND M.VIN = E.VIN
                            AND M.VIN = F.VIN
                            AND DECODE(A.PARENT_DLR_ID, '', A.DLR_ID, A.PARENT_DLR_ID) = G.DLR_ID
                            AND M.CAR_COLOR_ID = H.CAR_COLOR_ID
                            AND M.CAR_INCOLOR_ID = I.CAR_INCOLOR_ID
                            AND E.IS_ENABLE = '1'
                            AND F.IS_ENABLE = '1'  ");
            #region 条件
            //品牌
            if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
            {
                // The brand is matched on the fact row's own brand code, M.CAR_BRAND_CODE.
                sp.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.VarChar);
            }

            //经销商
            if (dicData.ContainsKey("DLR_ID_LIST") && dicData["DLR_ID_LIST"].ToString().Trim() != "")
            {
                // The dealer condition applies to G.DLR_ID, the parent after roll-up, so choosing
                // a parent also covers purchases booked under its children.
                sp.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "G.DLR_ID", 600));
            }
            else
            {
                //查询用户分管经销商
                IDictionary<string, string> dicParam = new Dictionary<string, string>();
                // USER_ID must be present when no DLR_ID_LIST is given, as in the grouped query.
                dicParam["USER_ID"] = dicData["USER_ID"];
                DCommonRule rule = new DCommonRule();
                string strSlaveID = rule.QueryUserDealer(dicParam);
                sp.Sql(StringHelper.GetQueryConditionUseOr(strSlaveID, "G.DLR_ID", 600));
            }

            //车型
            if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
            {
                // CAR_TYPE_LIST is matched against M.CAR_CONFIG_ID, the configuration id on the
                // fact row, not the code.
                sp.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "M.CAR_CONFIG_ID", 600));
            }

            if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "")
            {
                // The begin value gets a time of 0:00:00, and any single quote is doubled so the
                // text stays inside the SQL literal. The value must match the yyyy-MM-dd part of
                // the TO_DATE mask, or the database rejects the conversion.
                sp.Sql(" AND M.PUR_DATE >= TO_DATE('" + dicData["BEGIN_DATE"].ToString().Trim().Replace("'", "''") + " 0:00:00', 'yyyy-MM-dd hh24:mi:ss') ");
            }

            if (dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
            {
                // The end value gets 23:59:59, so together with the begin bound the range covers
                // both end days in full.
                sp.Sql(" AND M.PUR_DATE <= TO_DATE('" + dicData["END_DATE"].ToString().Trim().Replace("'", "''") + " 23:59:59', 'yyyy-MM-dd hh24:mi:ss') ");
            }

            if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
            {
                // ToInList quotes each comma-separated colour id for the IN list.
                sp.Sql(" AND M.CAR_COLOR_ID IN (" + ToInList(dicData["CAR_COLOR_LIST"].ToString().Trim()) + ")");
            }

            if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
            {
                // Interior ids are quoted the same way as colour ids.
                sp.Sql(" AND M.CAR_INCOLOR_ID IN (" + ToInList(dicData["CAR_INCOLOR_LIST"].ToString().Trim()) + ")");
            }

            if (dicData.ContainsKey("CAR_COST_STATE") && dicData["CAR_COST_STATE"].ToString().Trim() != "")
            {
                // "0" treats a NULL CAR_COST_LIMIT as '0'. Any other non-empty value demands
                // exactly '1', which excludes NULLs.
                if (dicData["CAR_COST_STATE"].ToString().Trim() == "0")
                {
                    sp.Sql(" AND NVL(F.CAR_COST_LIMIT,'0') = '0' ");
                }
                else
                {
                    sp.Sql(" AND F.CAR_COST_LIMIT = '1' ");
                }
            }

            //采购方式
            if (dicData.ContainsKey("CASH_TYPE") && dicData["CASH_TYPE"].ToString().Trim() != "")
            {
                // The purchase type goes in as the @CASH_TYPE parameter compared with
                // M.CASH_TYPE_ID.
                sp.Sql("CASH_TYPE", " AND M.CASH_TYPE_ID = @CASH_TYPE ", DbDataType.VarChar);
            }
            //是否Q单
            if (dicData.ContainsKey("ETPT_FLAG") && dicData["ETPT_FLAG"].ToString().Trim() != "")
            {
                // "0" keeps cars with no ETPT_CAR value. Any other non-empty value keeps cars that
                // have one.
                if (dicData["ETPT_FLAG"].ToString().Trim() == "0")
                {
                    sp.Sql(" AND E.ETPT_CAR IS NULL ");
                }
                else
                {
                    sp.Sql(" AND E.ETPT_CAR IS NOT NULL ");
                }
            }
            //判断是否包含停产
            if (dicData.ContainsKey("SUPPLY_FLAG") && dicData["SUPPLY_FLAG"].ToString().Trim() == "FALSE")
            {
                // Same supply rule as the master query: "FALSE" restricts SUPPLY_STATUS to 'TP' or
                // 'SP'.
                sp.Sql(" AND C.SUPPLY_STATUS IN ('TP','SP') ");
            }
            //判断是否包含无效经销商
            if (dicData.ContainsKey("DISABLE_DLR_FLAG") && dicData["DISABLE_DLR_FLAG"].ToString().Trim() == "FALSE")
            {
                // Enabled-dealer check on the rolled-up parent in G, not on the booking dealer in
                // A.
                sp.Sql(" AND G.IS_ENABLE = '1' ");
            }
            //判断是否包含无效車型
            if (dicData.ContainsKey("DISABLE_CARTYPE_FLAG") && dicData["DISABLE_CARTYPE_FLAG"].ToString().Trim() == "FALSE")
            {
                sp.Sql("  AND C.IS_ENABLE = '1' ");
            }
            #endregion


            // Distinct rows only, so a combination bought many times yields one padding row.
            return sp.Query(dicData);
        }

        #endregion

        /// <summary>
        /// 车辆发运未审核明细表:任务号-487876按统计口径类型分类汇总
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private DataTable QueryCarSaleOutStandInfo(IDictionary<string, string> dicData, bool IsFill)
        {
            // Builds one grouped SELECT in three parts: region columns for the type, shared car,
            // date and quantity columns with the joins, then filters and a GROUP BY for the same
            // type. Each type's GROUP BY must list every non-aggregated column the select uses.
            // Adding a selected column for a type therefore means adding it to that type's GROUP
            // BY too.
            SqlQueryParser sp = new SqlQueryParser();
            // SELECT is written alone because the region column list that follows varies by type
            // and ends with a comma ahead of the shared columns.
            sp.Sql(" SELECT ");
            // NVL(...,9999) gives rows without an order number a fixed value, so every row has
            // something to sort on.
            if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "1")
            {
                // Type "1" selects only the area name and zone order.
                sp.Sql(@"   G.AREA_NAME,                     /*地区*/  
                                NVL(G.ZONE_ORDER_NO,9999) ZONE_ORDER_NO, /*地区排序字段*/
                                ");
            }
            else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "2")
            {
                // Type "2" adds the big area name and order to type "1".
                sp.Sql(@"   G.AREA_NAME,                     /*地区*/  
                                G.BIG_AREA_NAME,                 /*大区*/
                                NVL(G.ZONE_ORDER_NO,9999) ZONE_ORDER_NO, /*地区排序字段*/
                                NVL(G.BIG_AREA_ORDER_NO,9999) BIG_AREA_ORDER_NO, /*大区排序字段*/
                                ");
            }
            else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "3")
            {
                // Type "3" adds the small area name and order to type "2".
                sp.Sql(@"   G.AREA_NAME,                    /*地区*/  
                                G.BIG_AREA_NAME,                 /*大区*/
                                G.SMALL_AREA_NAME,               /*小区*/
                                NVL(G.ZONE_ORDER_NO,9999) ZONE_ORDER_NO, /*地区排序字段*/
                                NVL(G.BIG_AREA_ORDER_NO,9999) BIG_AREA_ORDER_NO, /*大区排序字段*/
                                NVL(G.SMALL_AREA_ORDER_NO, 9999) SMALL_AREA_ORDER_NO,/*小区排序字段*/
                                ");
            }
            else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "4")
            {
                // Type "4" selects only province name and order; no zone columns exist for this
                // type.
                sp.Sql(@"   
                                G.PROVINCE_NAME,                 /*省份*/
                                NVL(G.PROVINCE_ORDER_NO, 9999) PROVINCE_ORDER_NO,/*省份区排序字段*/
                                ");
            }
            else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "5")
            {
                // Type "5" adds city name and order to type "4".
                sp.Sql(@"   
                                G.PROVINCE_NAME,                 /*省份*/
                                G.CITY_NAME,                     /*城市*/
                                NVL(G.PROVINCE_ORDER_NO, 9999) PROVINCE_ORDER_NO,/*省份区排序字段*/
                                NVL(G.CITY_ORDER_NO, 9999) CITY_ORDER_NO,/*城市排序字段*/
                                ");
            }
            else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "6")
            {
                // Type "6" selects every region name and the dealer short name, with order numbers
                // for zone, big area, province and dealer only. This matches the type "6" sort
                // list.
                sp.Sql(@"   G.AREA_NAME,
                                G.BIG_AREA_NAME,                /*大区*/
                                G.SMALL_AREA_NAME,              /*小区*/
                                G.PROVINCE_NAME,                /*省份*/
                                G.CITY_NAME,                    /*城市*/
                                G.DLR_SHORT_NAME,                /*专营店简称*/
                                NVL(G.ZONE_ORDER_NO,9999) ZONE_ORDER_NO, /*地区排序字段*/
                                NVL(G.BIG_AREA_ORDER_NO,9999) BIG_AREA_ORDER_NO, /*大区排序字段*/
                                NVL(G.PROVINCE_ORDER_NO, 9999) PROVINCE_ORDER_NO,/*省份区排序字段*/
                                NVL(G.DLR_ORDER_NO, 9999) DLR_ORDER_NO,
                              ");
            }
            // Shared columns cover the car hierarchy, '9999' defaults for car order numbers,
            // colour and interior as name/code, and the purchase date as year, year-month and day
            // strings. Lookups turn emission and transmission codes into text, or a single space
            // when none is found. Example: two fact rows with the same dealer, configuration,
            // colours and day and quantities 1 and 2 give one row with NUM 3.
            sp.Sql(@"       G.DLR_ID,
                                C.CAR_BRAND_CN, /*品牌*/
                                C.CAR_SERIES_CODE, /*车系*/
                                DECODE(C.BASE_SERIES_CODE, C.CAR_SERIES_CODE, C.BASE_SERIES_CODE||'#', C.BASE_SERIES_CODE) BASE_SERIES_CODE, /*基准车系*/
                                C.SMALL_CAR_TYPE_CODE, /*车型小类*/
                                C.CAR_CONFIG_CODE, /*车型配置18位码*/
                                NVL(C.SERIES_ORDER_NO,'9999') SERIES_ORDER_NO,
                                NVL(C.BASE_SERIES_ORDER_NO,'9999') BASE_SERIES_ORDER_NO,
                                NVL(C.SMALL_CAR_TYPE_ORDER_NO,'9999') SMALL_CAR_TYPE_ORDER_NO,
                                NVL(C.CAR_CONFIG_ORDER_NO,'9999') CAR_CONFIG_ORDER_NO,
                                H.CAR_COLOR_NAME || '/' || H.CAR_COLOR_CODE CAR_COLOR_NAMECODE, /*颜色*/
                                I.CAR_INCOLOR_NAME || '/' || I.CAR_INCOLOR_CODE CAR_INCOLOR_NAMECODE, /*内饰*/
                                TO_CHAR(M.PUR_DATE, 'YYYY') AS YEAR, /*年份*/
                                TO_CHAR(M.PUR_DATE, 'YYYY-MM') AS MONTH, /*月份*/
                                TO_CHAR(M.PUR_DATE, 'YYYY-MM-DD') AS DAY, /*日期*/
                                NVL(C.CAR_PUSH, ' ') AS CAR_PUSH, /*排量*/
                                NVL(F_DB_GETLOOKVALUE('VE0280', C.LET_STANDARD, ''), ' ') AS LET_STANDARD_CN, /*排放标准*/
                                NVL(F_DB_GETLOOKVALUE('VE0182', C.SPEED_TYPE, ''), ' ') AS SPEED_TYPE_CN, /*变速箱类型AT/MT*/
                                SUM(M.PUR_QTY) AS NUM /*数量*/
                            FROM T_VE_BU_PUR_FEAT_REPORT    M,
                                T_MDM_ORG_DLR              A,
                                V_VE_BASE_CARTYPECONFIG_MV C,
                                T_MDM_DLR_CAR              E,
                                T_MDM_DLR_CAR_STORE        F,
                                V_CYVATRA_DLR_ORG_VE           G,
                                T_MDM_CAR_COLOR            H,
                                T_MDM_CAR_INCOLOR          I
                            WHERE M.DLR_ID = A.DLR_ID
                            AND M.CAR_CONFIG_ID = C.CAR_CONFIG_ID
                            AND M.VIN = E.VIN
                            AND M.VIN = F.VIN
                            AND DECODE(A.PARENT_DLR_ID, '', A.DLR_ID, A.PARENT_DLR_ID) = G.DLR_ID
                            AND M.CAR_COLOR_ID = H.CAR_COLOR_ID
                            AND M.CAR_INCOLOR_ID = I.CAR_INCOLOR_ID
                            AND E.IS_ENABLE = '1'
                            AND F.IS_ENABLE = '1'  ");
            #region 条件
            //品牌
            if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
            {
                // Brand, dealer, configuration, date and colour filters below are identical to
                // those in QueryCarTypeInfo, which depends on the two staying in step.
                sp.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.VarChar);
            }

            //经销商
            if (dicData.ContainsKey("DLR_ID_LIST") && dicData["DLR_ID_LIST"].ToString().Trim() != "")
            {
                // Filtering on G.DLR_ID means a parent dealer's selection includes its children's
                // purchases.
                sp.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "G.DLR_ID", 600));
            }
            else
            {
                //查询用户分管经销商
                IDictionary<string, string> dicParam = new Dictionary<string, string>();
                // USER_ID is required here whenever DLR_ID_LIST is absent or blank.
                dicParam["USER_ID"] = dicData["USER_ID"];
                DCommonRule rule = new DCommonRule();
                string strSlaveID = rule.QueryUserDealer(dicParam);
                sp.Sql(StringHelper.GetQueryConditionUseOr(strSlaveID, "G.DLR_ID", 600));
            }

            //车型
            if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
            {
                sp.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "M.CAR_CONFIG_ID", 600));
            }

            if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "")
            {
                // Begin bound at the start of the day; doubled quotes keep the value inside the
                // literal.
                sp.Sql(" AND M.PUR_DATE >= TO_DATE('" + dicData["BEGIN_DATE"].ToString().Trim().Replace("'", "''") + " 0:00:00', 'yyyy-MM-dd hh24:mi:ss') ");
            }

            if (dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
            {
                // End bound at the last second of the day, making the date range inclusive.
                sp.Sql(" AND M.PUR_DATE <= TO_DATE('" + dicData["END_DATE"].ToString().Trim().Replace("'", "''") + " 23:59:59', 'yyyy-MM-dd hh24:mi:ss') ");
            }

            if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
            {
                // Colour ids become a quoted IN list through ToInList.
                sp.Sql(" AND M.CAR_COLOR_ID IN (" + ToInList(dicData["CAR_COLOR_LIST"].ToString().Trim()) + ")");
            }

            if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
            {
                sp.Sql(" AND M.CAR_INCOLOR_ID IN (" + ToInList(dicData["CAR_INCOLOR_LIST"].ToString().Trim()) + ")");
            }

            if (dicData.ContainsKey("CAR_COST_STATE") && dicData["CAR_COST_STATE"].ToString().Trim() != "")
            {
                if (dicData["CAR_COST_STATE"].ToString().Trim() == "0")
                {
                    // "0" counts a missing cost limit as '0'; other values require '1'.
                    sp.Sql(" AND NVL(F.CAR_COST_LIMIT,'0') = '0' ");
                }
                else
                {
                    sp.Sql(" AND F.CAR_COST_LIMIT = '1' ");
                }
            }

            //采购方式
            if (dicData.ContainsKey("CASH_TYPE") && dicData["CASH_TYPE"].ToString().Trim() != "")
            {
                // Purchase type bound as the @CASH_TYPE parameter.
                sp.Sql("CASH_TYPE", " AND M.CASH_TYPE_ID = @CASH_TYPE ", DbDataType.VarChar);
            }
            //是否Q单
            if (dicData.ContainsKey("ETPT_FLAG") && dicData["ETPT_FLAG"].ToString().Trim() != "")
            {
                // "0" keeps cars without ETPT_CAR, other values cars with it.
                if (dicData["ETPT_FLAG"].ToString().Trim() == "0")
                {
                    sp.Sql(" AND E.ETPT_CAR IS NULL ");
                }
                else
                {
                    sp.Sql(" AND E.ETPT_CAR IS NOT NULL ");
                }
            }
            //判断是否包含停产
            if (dicData.ContainsKey("SUPPLY_FLAG") && dicData["SUPPLY_FLAG"].ToString().Trim() == "FALSE")
            {
                // Supply filter on the configuration, identical to the other queries.
                sp.Sql(" AND C.SUPPLY_STATUS IN ('TP','SP') ");
            }
            //判断是否包含无效经销商
            if (dicData.ContainsKey("DISABLE_DLR_FLAG") && dicData["DISABLE_DLR_FLAG"].ToString().Trim() == "FALSE")
            {
                // Enabled-dealer check on the rolled-up parent G.
                sp.Sql(" AND G.IS_ENABLE = '1' ");
            }
            //判断是否包含无效車型
            if (dicData.ContainsKey("DISABLE_CARTYPE_FLAG") && dicData["DISABLE_CARTYPE_FLAG"].ToString().Trim() == "FALSE")
            {
                // Enabled-configuration check on C.
                sp.Sql("  AND C.IS_ENABLE = '1' ");
            }
            #endregion

            // Each GROUP BY lists raw columns such as C.BASE_SERIES_CODE, C.LET_STANDARD,
            // C.SPEED_TYPE and the order numbers. The selected DECODE, NVL and lookup expressions
            // are computed only from grouped columns, which Oracle accepts. The colour, interior
            // and date expressions are repeated verbatim because they are grouped as expressions.
            if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "1")
            {
                sp.Sql(@" GROUP BY 
                            G.AREA_NAME, 
                            G.DLR_ID,                             
                            C.CAR_BRAND_CN,                 
                            C.CAR_SERIES_CODE,           
                            C.BASE_SERIES_CODE,             
                            C.SMALL_CAR_TYPE_CODE,           
                            C.CAR_CONFIG_CODE,
                            C.SERIES_ORDER_NO,
                            C.BASE_SERIES_ORDER_NO,
                            C.SMALL_CAR_TYPE_ORDER_NO,
                            C.CAR_CONFIG_ORDER_NO,              
                            H.CAR_COLOR_NAME || '/' || H.CAR_COLOR_CODE,
                            I.CAR_INCOLOR_NAME || '/' || I.CAR_INCOLOR_CODE,     
                            TO_CHAR(M.PUR_DATE,'YYYY'),      
                            TO_CHAR(M.PUR_DATE,'YYYY-MM'),   
                            TO_CHAR(M.PUR_DATE,'YYYY-MM-DD'),
                            C.CAR_PUSH,                     
                            C.LET_STANDARD,
                            C.SPEED_TYPE,
                            G.ZONE_ORDER_NO ");
            }
            else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "2")
            {
                // Type "2" groups additionally by big area name and order.
                sp.Sql(@" GROUP BY G.AREA_NAME,
                            G.BIG_AREA_NAME,   
                            G.DLR_ID,                            
                            C.CAR_BRAND_CN,                 
                            C.CAR_SERIES_CODE,           
                            C.BASE_SERIES_CODE,             
                            C.SMALL_CAR_TYPE_CODE,           
                            C.CAR_CONFIG_CODE,
                            C.SERIES_ORDER_NO,
                            C.BASE_SERIES_ORDER_NO,
                            C.SMALL_CAR_TYPE_ORDER_NO,
                            C.CAR_CONFIG_ORDER_NO,           
                            H.CAR_COLOR_NAME || '/' || H.CAR_COLOR_CODE,
                            I.CAR_INCOLOR_NAME || '/' || I.CAR_INCOLOR_CODE,         
                            TO_CHAR(M.PUR_DATE,'YYYY'),      
                            TO_CHAR(M.PUR_DATE,'YYYY-MM'),   
                            TO_CHAR(M.PUR_DATE,'YYYY-MM-DD'),
                            C.CAR_PUSH,                     
                            C.LET_STANDARD,
                            C.SPEED_TYPE,
                            G.ZONE_ORDER_NO,
                            G.BIG_AREA_ORDER_NO ");
            }
            else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "3")
            {
                // Type "3" groups additionally by small area name and order.
                sp.Sql(@" GROUP BY G.AREA_NAME,
                            G.BIG_AREA_NAME,
                            G.SMALL_AREA_NAME,     
                            G.DLR_ID,                         
                            C.CAR_BRAND_CN,                 
                            C.CAR_SERIES_CODE,           
                            C.BASE_SERIES_CODE,             
                            C.SMALL_CAR_TYPE_CODE,           
                            C.CAR_CONFIG_CODE,   
                            C.SERIES_ORDER_NO,
                            C.BASE_SERIES_ORDER_NO,
                            C.SMALL_CAR_TYPE_ORDER_NO,
                            C.CAR_CONFIG_ORDER_NO,                
                            H.CAR_COLOR_NAME || '/' || H.CAR_COLOR_CODE,
                            I.CAR_INCOLOR_NAME || '/' || I.CAR_INCOLOR_CODE,           
                            TO_CHAR(M.PUR_DATE,'YYYY'),      
                            TO_CHAR(M.PUR_DATE,'YYYY-MM'),   
                            TO_CHAR(M.PUR_DATE,'YYYY-MM-DD'),
                            C.CAR_PUSH,                     
                            C.LET_STANDARD,
                            C.SPEED_TYPE,
                            G.ZONE_ORDER_NO,
                            G.BIG_AREA_ORDER_NO,
							G.SMALL_AREA_ORDER_NO   ");
            }
            else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "4")
            {
                // Type "4" groups by province instead of area levels.
                sp.Sql(@" GROUP BY 
                            G.PROVINCE_NAME,         
                            G.DLR_ID,                       
                            C.CAR_BRAND_CN,                 
                            C.CAR_SERIES_CODE,           
                            C.BASE_SERIES_CODE,             
                            C.SMALL_CAR_TYPE_CODE,           
                            C.CAR_CONFIG_CODE,   
                            C.SERIES_ORDER_NO,
                            C.BASE_SERIES_ORDER_NO,
                            C.SMALL_CAR_TYPE_ORDER_NO,
                            C.CAR_CONFIG_ORDER_NO,                
                            H.CAR_COLOR_NAME || '/' || H.CAR_COLOR_CODE,
                            I.CAR_INCOLOR_NAME || '/' || I.CAR_INCOLOR_CODE,              
                            TO_CHAR(M.PUR_DATE,'YYYY'),      
                            TO_CHAR(M.PUR_DATE,'YYYY-MM'),   
                            TO_CHAR(M.PUR_DATE,'YYYY-MM-DD'),
                            C.CAR_PUSH,                     
                            C.LET_STANDARD,
                            C.SPEED_TYPE,
                            G.PROVINCE_ORDER_NO ");
            }
            else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "5")
            {
                // Type "5" groups by province and city.
                sp.Sql(@" GROUP BY 
                            G.PROVINCE_NAME,                 
                            G.CITY_NAME,        
                            G.DLR_ID,                         
                            C.CAR_BRAND_CN,                 
                            C.CAR_SERIES_CODE,           
                            C.BASE_SERIES_CODE,             
                            C.SMALL_CAR_TYPE_CODE,           
                            C.CAR_CONFIG_CODE,   
                            C.SERIES_ORDER_NO,
                            C.BASE_SERIES_ORDER_NO,
                            C.SMALL_CAR_TYPE_ORDER_NO,
                            C.CAR_CONFIG_ORDER_NO,                
                            H.CAR_COLOR_NAME || '/' || H.CAR_COLOR_CODE,
                            I.CAR_INCOLOR_NAME || '/' || I.CAR_INCOLOR_CODE,          
                            TO_CHAR(M.PUR_DATE,'YYYY'),      
                            TO_CHAR(M.PUR_DATE,'YYYY-MM'),   
                            TO_CHAR(M.PUR_DATE,'YYYY-MM-DD'),
                            C.CAR_PUSH,                     
                            C.LET_STANDARD,
                            C.SPEED_TYPE,
                            G.PROVINCE_ORDER_NO,
                            G.CITY_ORDER_NO ");
            }
            else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "6")
            {
                // Type "6" groups by every region name, the dealer short name and the four order
                // numbers it selects.
                sp.Sql(@" GROUP BY  
                            G.AREA_NAME,
                            G.BIG_AREA_NAME,
                            G.SMALL_AREA_NAME,       
                            G.PROVINCE_NAME,                 
                            G.CITY_NAME,                    
                            G.DLR_SHORT_NAME,     
                            G.DLR_ID,        
                            C.CAR_BRAND_CN,                 
                            C.CAR_SERIES_CODE,           
                            C.BASE_SERIES_CODE,             
                            C.SMALL_CAR_TYPE_CODE,           
                            C.CAR_CONFIG_CODE,   
                            C.SERIES_ORDER_NO,
                            C.BASE_SERIES_ORDER_NO,
                            C.SMALL_CAR_TYPE_ORDER_NO,
                            C.CAR_CONFIG_ORDER_NO,                 
                            H.CAR_COLOR_NAME || '/' || H.CAR_COLOR_CODE,
                            I.CAR_INCOLOR_NAME || '/' || I.CAR_INCOLOR_CODE,        
                            TO_CHAR(M.PUR_DATE,'YYYY'),      
                            TO_CHAR(M.PUR_DATE,'YYYY-MM'),   
                            TO_CHAR(M.PUR_DATE,'YYYY-MM-DD'),
                            C.CAR_PUSH,                     
                            C.LET_STANDARD,
                            C.SPEED_TYPE,
                            G.ZONE_ORDER_NO,
                            G.BIG_AREA_ORDER_NO,
                            G.PROVINCE_ORDER_NO,
                            G.DLR_ORDER_NO");
            }
            // dicData supplies the @CAR_BRAND_CODE and @CASH_TYPE values when those fragments were
            // added.
            return sp.Query(dicData);
        }

        /// <summary>
        /// 将逗号分隔的编号列表转换为 IN 子句使用的字符串常量列表
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        private static string ToInList(string list)
        {
            // Turns "a, 'b' ,c'd" into 'a','b','c''d'. Each item is trimmed. An item already
            // wrapped in one pair of quotes is unwrapped and its doubled quotes collapsed; then
            // every quote is doubled and the item re-wrapped. Pre-quoted and bare ids therefore
            // give the same text. An empty item, as from "a,,b", becomes ''.
            string[] items = list.Split(',');
            for (int i = 0; i < items.Length; i++)
            {
                string item = items[i].Trim();
                // The length check stops a lone quote from being unwrapped: "'" stays as it is and
                // is written out as ''''.
                if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
                {
                    // Example: 'x''y' unwraps to x'y, which the next step writes back as 'x''y'.
                    item = item.Substring(1, item.Length - 2).Replace("''", "'");
                }
                items[i] = "'" + item.Replace("'", "''") + "'";
            }
            // Items are joined with a bare comma, the form an SQL IN list takes.
            return string.Join(",", items);
        }

        /// <summary>
        /// 查询经销商
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private DataTable GetDLRInfo(IDictionary<string, string> dicData)
        {
            // Selects the organisation names of dealers from the view, narrowed by DLR_ID_LIST
            // and, when DISABLE_DLR_FLAG is "FALSE", to enabled dealers. Unlike the scope queries
            // in the report methods, it applies no parent filter and no fallback to the user's
            // dealers.
            SqlQueryParser sp = new SqlQueryParser();
            sp.Sql(@"SELECT T.AREA_NAME,
                                T.BIG_AREA_NAME,
                                T.SMALL_AREA_NAME,
                                T.PROVINCE_NAME,
                                T.CITY_NAME,
                                T.DLR_SHORT_NAME,
                                T.DLR_ID
                            FROM V_CYVATRA_DLR_ORG_VE T  ");
            // The list condition is built by the same helper as elsewhere, on T.DLR_ID.
            if (dicData.ContainsKey("DLR_ID_LIST") && dicData["DLR_ID_LIST"].ToString().Trim() != "")
            {
                sp.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "T.DLR_ID", 600));
            }
            // Only "FALSE" adds the enabled check.
            if (dicData.ContainsKey("DISABLE_DLR_FLAG") && dicData["DISABLE_DLR_FLAG"].ToString().Trim() == "FALSE")
            {
                sp.Sql(" AND T.IS_ENABLE = '1' ");
            }

            return sp.Query(dicData);
        }

        /// <summary>
        /// 车辆发运未审核明细表:任务号-487876按统计口径类型分类汇总
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryCarSaleOutStandReport(IDictionary<string, string> dicData)
        {
            // Delegates to the public one-argument QueryCarSaleOutStandInfo, so callers receive
            // the padded, relabelled and sorted table.
            DataTable dt = this.QueryCarSaleOutStandInfo(dicData);

            return dt;
        }

        /// <summary>
        /// 查询采购方式
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryCashType(IDictionary<string, string> dicData)
        {
            // Lists purchase cash types as id and name with no filter. dicData is passed to Query
            // although this SQL names no parameter.
            SqlQueryParser sp = new SqlQueryParser();
            sp.Sql(@" SELECT T.PURCASH_TYPE_ID,T.PURCASH_TYPE_NAME FROM	T_VE_DB_PURCASH_TYPE T ");

            return sp.Query(dicData);
        }

        /// <summary>
        /// 车辆发运含财务费查询条件汇总表
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryCarSaleOutStandCashInfo(IDictionary<string, string> dicData)
        {
            // Value counterpart of the grouped quantity query, with the same region choice,
            // filters and date parts. The aliases differ: A is the organisation view, W the
            // booking dealer, D the configuration, Q the store and F the order detail. It selects
            // no car order numbers, so the value report sorts cars by their codes.
            SqlQueryParser sp = new SqlQueryParser();
            sp.Sql(" SELECT ");
            // Region columns per type mirror the quantity query, read from A instead of G.
            if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "1")
            {
                sp.Sql(@"   A.AREA_NAME,                     /*地区*/  
                                NVL(A.ZONE_ORDER_NO,9999) ZONE_ORDER_NO, /*地区排序字段*/
                                ");
            }
            else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "2")
            {
                sp.Sql(@"   A.AREA_NAME,                     /*地区*/
                                A.BIG_AREA_NAME,                 /*大区*/
                                NVL(A.ZONE_ORDER_NO,9999) ZONE_ORDER_NO, /*地区排序字段*/
                                NVL(A.BIG_AREA_ORDER_NO,9999) BIG_AREA_ORDER_NO, /*大区排序字段*/
                                ");
            }
            else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "3")
            {
                sp.Sql(@"   A.AREA_NAME,                     /*地区*/
                                A.BIG_AREA_NAME,                 /*大区*/
                                A.SMALL_AREA_NAME,               /*小区*/
                                NVL(A.ZONE_ORDER_NO,9999) ZONE_ORDER_NO, /*地区排序字段*/
                                NVL(A.BIG_AREA_ORDER_NO,9999) BIG_AREA_ORDER_NO, /*大区排序字段*/
                                NVL(A.SMALL_AREA_ORDER_NO, 9999) SMALL_AREA_ORDER_NO,/*小区排序字段*/
                                ");
            }
            else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "4")
            {
                sp.Sql(@"   
                                A.PROVINCE_NAME,                 /*省份*/
                                NVL(A.PROVINCE_ORDER_NO, 9999) PROVINCE_ORDER_NO,/*省份区排序字段*/
                                ");
            }
            else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "5")
            {
                sp.Sql(@"   
                                A.PROVINCE_NAME,                 /*省份*/
                                A.CITY_NAME,                     /*城市*/
                                NVL(A.PROVINCE_ORDER_NO, 9999) PROVINCE_ORDER_NO,/*省份区排序字段*/
                                NVL(A.CITY_ORDER_NO, 9999) CITY_ORDER_NO,/*城市排序字段*/
                                ");
            }
            else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "6")
            {
                // Type "6" selects all region names and the dealer short name, with zone, big
                // area, province and dealer order numbers.
                sp.Sql(@"   A.AREA_NAME,                     /*地区*/
                                A.BIG_AREA_NAME,                 /*大区*/
                                A.SMALL_AREA_NAME,               /*小区*/
                                A.PROVINCE_NAME,                 /*省份*/
                                A.CITY_NAME,                     /*城市*/
                                A.DLR_SHORT_NAME,                /*专营店简称*/
                                NVL(A.ZONE_ORDER_NO,9999) ZONE_ORDER_NO, /*地区排序字段*/
                                NVL(A.BIG_AREA_ORDER_NO,9999) BIG_AREA_ORDER_NO, /*大区排序字段*/
                                NVL(A.PROVINCE_ORDER_NO, 9999) PROVINCE_ORDER_NO,/*省份区排序字段*/
                                NVL(A.DLR_ORDER_NO, 9999) DLR_ORDER_NO,   ");
            }
            // F is joined on both VIN and PUR_ORDER_CODE, so a fact row matches only order detail
            // rows for its own car and order. The IS_ENABLE checks apply to E and F, not to Q.
            // Example: price 100 with quantity 2 plus a NULL price with quantity 1 total 200,
            // since NVL counts the missing price as 0.
            sp.Sql(@"      
                                A.DLR_ID,
                                D.CAR_BRAND_CN, /*品牌*/
                                D.CAR_SERIES_CODE, /*车系*/
                                DECODE(D.BASE_SERIES_CODE, D.CAR_SERIES_CODE, D.BASE_SERIES_CODE||'#', D.BASE_SERIES_CODE) BASE_SERIES_CODE, /*基准车系*/
                                D.SMALL_CAR_TYPE_CODE, /*车型小类*/
                                D.CAR_CONFIG_CODE, /*车型配置18位码*/
                                H.CAR_COLOR_NAME || '/' || H.CAR_COLOR_CODE CAR_COLOR_NAMECODE, /*颜色*/
                                I.CAR_INCOLOR_NAME || '/' || I.CAR_INCOLOR_CODE CAR_INCOLOR_NAMECODE, /*内饰*/
                                TO_CHAR(M.PUR_DATE, 'YYYY') AS YEAR, /*年份*/
                                TO_CHAR(M.PUR_DATE, 'YYYY-MM') AS MONTH, /*月份*/
                                TO_CHAR(M.PUR_DATE, 'YYYY-MM-DD') AS DAY, /*日期*/
                                NVL(D.CAR_PUSH, ' ') AS CAR_PUSH, /*排量*/
                                NVL(F_DB_GETLOOKVALUE('VE0280', D.LET_STANDARD, ''), ' ') AS LET_STANDARD_CN, /*排放标准*/
                                NVL(F_DB_GETLOOKVALUE('VE0182', D.SPEED_TYPE, ''), ' ') AS SPEED_TYPE_CN, /*变速箱类型AT/MT*/
                                SUM(NVL(F.CAR_PRODUCT_PRICE, 0)* M.PUR_QTY) AS TOALMONEY
                            FROM T_VE_BU_PUR_FEAT_REPORT    M,
                                T_MDM_ORG_DLR              W,
                                V_CYVATRA_DLR_ORG_VE           A,
                                V_VE_BASE_CARTYPECONFIG_MV D,
                                T_MDM_DLR_CAR              E,
                                T_MDM_DLR_CAR_STORE        Q,
                                T_VE_BU_PUR_ORDER_D        F,
                                T_MDM_CAR_COLOR            H,
                                T_MDM_CAR_INCOLOR          I
                            WHERE M.DLR_ID = W.DLR_ID
                            AND DECODE(W.PARENT_DLR_ID, '', W.DLR_ID, W.PARENT_DLR_ID) = A.DLR_ID
                            AND M.CAR_CONFIG_ID = D.CAR_CONFIG_ID
                            AND M.VIN = E.VIN
                            AND M.VIN = Q.VIN   
                            AND M.VIN = F.VIN
                            AND M.PUR_ORDER_CODE = F.PUR_ORDER_CODE
                            AND M.CAR_COLOR_ID = H.CAR_COLOR_ID
                            AND M.CAR_INCOLOR_ID = I.CAR_INCOLOR_ID
                            AND E.IS_ENABLE = '1'
                            AND F.IS_ENABLE = '1' ");
            #region 条件
            //品牌
            if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
            {
                // Brand on the fact row, as in the quantity query.
                sp.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.VarChar);
            }

            //经销商
            if (dicData.ContainsKey("DLR_ID_LIST") && dicData["DLR_ID_LIST"].ToString().Trim() != "")
            {
                // The dealer condition is on A.DLR_ID, the parent after the DECODE roll-up through
                // W.
                sp.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "A.DLR_ID", 600));
            }
            else
            {
                //查询用户分管经销商
                IDictionary<string, string> dicParam = new Dictionary<string, string>();
                // USER_ID is required when no DLR_ID_LIST is given.
                dicParam["USER_ID"] = dicData["USER_ID"];
                DCommonRule rule = new DCommonRule();
                string strSlaveID = rule.QueryUserDealer(dicParam);
                sp.Sql(StringHelper.GetQueryConditionUseOr(strSlaveID, "A.DLR_ID", 600));
            }

            //车型
            if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
            {
                // Configuration ids on the fact row.
                sp.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "M.CAR_CONFIG_ID", 600));
            }

            if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "")
            {
                // Whole-day begin bound; doubled quotes keep the value inside the literal.
                sp.Sql(" AND M.PUR_DATE >= TO_DATE('" + dicData["BEGIN_DATE"].ToString().Trim().Replace("'", "''") + " 0:00:00', 'yyyy-MM-dd hh24:mi:ss') ");
            }

            if (dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
            {
                // Whole-day end bound at 23:59:59.
                sp.Sql(" AND M.PUR_DATE <= TO_DATE('" + dicData["END_DATE"].ToString().Trim().Replace("'", "''") + " 23:59:59', 'yyyy-MM-dd hh24:mi:ss') ");
            }

            if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
            {
                // Colour and interior ids quoted by ToInList.
                sp.Sql(" AND M.CAR_COLOR_ID IN (" + ToInList(dicData["CAR_COLOR_LIST"].ToString().Trim()) + ")");
            }

            if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
            {
                sp.Sql(" AND M.CAR_INCOLOR_ID IN (" + ToInList(dicData["CAR_INCOLOR_LIST"].ToString().Trim()) + ")");
            }

            if (dicData.ContainsKey("CAR_COST_STATE") && dicData["CAR_COST_STATE"].ToString().Trim() != "")
            {
                if (dicData["CAR_COST_STATE"].ToString().Trim() == "0")
                {
                    // The cost limit is read from the store table Q here, since F names the order
                    // detail in this query.
                    sp.Sql(" AND NVL(Q.CAR_COST_LIMIT,'0') = '0' ");
                }
                else
                {
                    sp.Sql(" AND Q.CAR_COST_LIMIT = '1' ");
                }
            }

            //采购方式
            if (dicData.ContainsKey("CASH_TYPE") && dicData["CASH_TYPE"].ToString().Trim() != "")
            {
                // Purchase type bound as a parameter.
                sp.Sql("CASH_TYPE", " AND M.CASH_TYPE_ID = @CASH_TYPE ", DbDataType.VarChar);
            }
            //是否Q单
            if (dicData.ContainsKey("ETPT_FLAG") && dicData["ETPT_FLAG"].ToString().Trim() != "")
            {
                // "0" keeps cars without ETPT_CAR, other values cars with it.
                if (dicData["ETPT_FLAG"].ToString().Trim() == "0")
                {
                    sp.Sql(" AND E.ETPT_CAR IS NULL ");
                }
                else
                {
                    sp.Sql(" AND E.ETPT_CAR IS NOT NULL ");
                }
            }
            //判断是否包含停产
            if (dicData.ContainsKey("SUPPLY_FLAG") && dicData["SUPPLY_FLAG"].ToString().Trim() == "FALSE")
            {
                // Supply filter on D, the configuration alias here.
                sp.Sql(" AND D.SUPPLY_STATUS IN ('TP','SP') ");
            }
            //判断是否包含无效经销商
            if (dicData.ContainsKey("DISABLE_DLR_FLAG") && dicData["DISABLE_DLR_FLAG"].ToString().Trim() == "FALSE")
            {
                // Enabled-dealer check on the rolled-up parent A.
                sp.Sql(" AND A.IS_ENABLE = '1' ");
            }
            //判断是否包含无效車型
            if (dicData.ContainsKey("DISABLE_CARTYPE_FLAG") && dicData["DISABLE_CARTYPE_FLAG"].ToString().Trim() == "FALSE")
            {
                // Enabled-configuration check on D.
                sp.Sql(" AND D.IS_ENABLE = '1' ");
            }
            #endregion

            if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "1")
            {
                // Here A.DLR_ID comes near the end of each GROUP BY; the position of a column in
                // GROUP BY does not affect which rows are combined.
                sp.Sql(@" GROUP BY A.AREA_NAME,
                                      D.CAR_BRAND_CN,
                                      D.CAR_SERIES_CODE,
                                      D.BASE_SERIES_CODE,
                                      D.SMALL_CAR_TYPE_CODE,
                                      D.CAR_CONFIG_CODE,
                                      H.CAR_COLOR_NAME || '/' || H.CAR_COLOR_CODE,
                                      I.CAR_INCOLOR_NAME || '/' || I.CAR_INCOLOR_CODE,
                                      TO_CHAR(M.PUR_DATE, 'YYYY'),
                                      TO_CHAR(M.PUR_DATE, 'YYYY-MM'),
                                      TO_CHAR(M.PUR_DATE, 'YYYY-MM-DD'),
                                      D.CAR_PUSH,
                                      D.LET_STANDARD,
                                      D.SPEED_TYPE,
                                      A.DLR_ID,
                                      A.ZONE_ORDER_NO ");
            }
            else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "2")
            {
                // Type "2" groups additionally by big area name and order.
                sp.Sql(@" GROUP BY A.AREA_NAME,
                                      A.BIG_AREA_NAME,
                                      D.CAR_BRAND_CN,
                                      D.CAR_SERIES_CODE,
                                      D.BASE_SERIES_CODE,
                                      D.SMALL_CAR_TYPE_CODE,
                                      D.CAR_CONFIG_CODE,
                                      H.CAR_COLOR_NAME || '/' || H.CAR_COLOR_CODE,
                                      I.CAR_INCOLOR_NAME || '/' || I.CAR_INCOLOR_CODE,
                                      TO_CHAR(M.PUR_DATE, 'YYYY'),
                                      TO_CHAR(M.PUR_DATE, 'YYYY-MM'),
                                      TO_CHAR(M.PUR_DATE, 'YYYY-MM-DD'),
                                      D.CAR_PUSH,
                                      D.LET_STANDARD,
                                      D.SPEED_TYPE,
                                      A.DLR_ID,
                                      A.ZONE_ORDER_NO,
                                      A.BIG_AREA_ORDER_NO ");

            }
            else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "3")
            {
                // Type "3" groups additionally by small area name and order.
                sp.Sql(@"GROUP BY A.AREA_NAME,
                                      A.BIG_AREA_NAME,
                                      A.SMALL_AREA_NAME,
                                      D.CAR_BRAND_CN,
                                      D.CAR_SERIES_CODE,
                                      D.BASE_SERIES_CODE,
                                      D.SMALL_CAR_TYPE_CODE,
                                      D.CAR_CONFIG_CODE,
                                      H.CAR_COLOR_NAME || '/' || H.CAR_COLOR_CODE,
                                      I.CAR_INCOLOR_NAME || '/' || I.CAR_INCOLOR_CODE,
                                      TO_CHAR(M.PUR_DATE, 'YYYY'),
                                      TO_CHAR(M.PUR_DATE, 'YYYY-MM'),
                                      TO_CHAR(M.PUR_DATE, 'YYYY-MM-DD'),
                                      D.CAR_PUSH,
                                      D.LET_STANDARD,
                                      D.SPEED_TYPE,
                                      A.DLR_ID,
                                      A.ZONE_ORDER_NO,
                                      A.BIG_AREA_ORDER_NO,
						              A.SMALL_AREA_ORDER_NO ");
            }
            else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "4")
            {
                // Type "4" groups by province and its order.
                sp.Sql(@" GROUP BY A.PROVINCE_NAME,
                                      D.CAR_BRAND_CN,
                                      D.CAR_SERIES_CODE,
                                      D.BASE_SERIES_CODE,
                                      D.SMALL_CAR_TYPE_CODE,
                                      D.CAR_CONFIG_CODE,
                                      H.CAR_COLOR_NAME || '/' || H.CAR_COLOR_CODE,
                                      I.CAR_INCOLOR_NAME || '/' || I.CAR_INCOLOR_CODE,
                                      TO_CHAR(M.PUR_DATE, 'YYYY'),
                                      TO_CHAR(M.PUR_DATE, 'YYYY-MM'),
                                      TO_CHAR(M.PUR_DATE, 'YYYY-MM-DD'),
                                      D.CAR_PUSH,
                                      D.LET_STANDARD,
                                      D.SPEED_TYPE,
                                      A.DLR_ID,
                                      A.PROVINCE_ORDER_NO ");
            }
            else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "5")
            {
                // Type "5" groups by province and city with both order numbers.
                sp.Sql(@"GROUP BY A.PROVINCE_NAME,
                                      A.CITY_NAME,
                                      D.CAR_BRAND_CN,
                                      D.CAR_SERIES_CODE,
                                      D.BASE_SERIES_CODE,
                                      D.SMALL_CAR_TYPE_CODE,
                                      D.CAR_CONFIG_CODE,
                                      H.CAR_COLOR_NAME || '/' || H.CAR_COLOR_CODE,
                                      I.CAR_INCOLOR_NAME || '/' || I.CAR_INCOLOR_CODE,
                                      TO_CHAR(M.PUR_DATE, 'YYYY'),
                                      TO_CHAR(M.PUR_DATE, 'YYYY-MM'),
                                      TO_CHAR(M.PUR_DATE, 'YYYY-MM-DD'),
                                      D.CAR_PUSH,
                                      D.LET_STANDARD,
                                      D.SPEED_TYPE,
                                      A.DLR_ID,
                                      A.PROVINCE_ORDER_NO,
                                      A.CITY_ORDER_NO ");
            }
            else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "6")
            {
                // Type "6" also groups by A.COMP_TYPE, which is not selected. Rows that differ
                // only in COMP_TYPE stay separate and show identical visible columns.
                sp.Sql(@" GROUP BY A.AREA_NAME,
                                      A.BIG_AREA_NAME,
                                      A.SMALL_AREA_NAME,
                                      A.PROVINCE_NAME,
                                      A.CITY_NAME,
                                      A.DLR_SHORT_NAME,
                                      A.COMP_TYPE,
                                      D.CAR_BRAND_CN,
                                      D.CAR_SERIES_CODE,
                                      D.BASE_SERIES_CODE,
                                      D.SMALL_CAR_TYPE_CODE,
                                      D.CAR_CONFIG_CODE,
                                      H.CAR_COLOR_NAME || '/' || H.CAR_COLOR_CODE,
                                      I.CAR_INCOLOR_NAME || '/' || I.CAR_INCOLOR_CODE,
                                      TO_CHAR(M.PUR_DATE, 'YYYY'),
                                      TO_CHAR(M.PUR_DATE, 'YYYY-MM'),
                                      TO_CHAR(M.PUR_DATE, 'YYYY-MM-DD'),
                                      D.CAR_PUSH,
                                      D.LET_STANDARD,
                                      D.SPEED_TYPE,
                                      A.DLR_ID,
                                      A.ZONE_ORDER_NO,
                                      A.BIG_AREA_ORDER_NO,
                                      A.PROVINCE_ORDER_NO,
                                      A.DLR_ORDER_NO ");
            }
            // dicData supplies the @CAR_BRAND_CODE and @CASH_TYPE values.
            return sp.Query(dicData);

        }

        /// <summary>
        /// 车辆发运查询条件汇总表
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryCarSaleOutStandCashReport(IDictionary<string, string> dicData)
        {
            // Value report pipeline. Unlike the quantity one, it loads the dealer scope and the
            // configuration list before they are needed. It then pads dealers for type "6",
            // relabels HOST rows, pads configurations when CONTAIN_ZERO_FLAG is "TRUE", and sorts
            // once at the end by code columns. Padded rows carry TOALMONEY "0", so totals are
            // unchanged.
            DataSet dsReport = new DataSet();

            DataTable dt, dtDlr;
            SqlQueryParser sp = new SqlQueryParser();

            // Assigned only after all padding. It stays empty for a type outside "1" to "6".
            string strSortField = "";

            // Same dealer scope query as the quantity report: top-level dealers only, with '9999'
            // for missing order numbers.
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
                  WHERE  E.DLR_ID = NVL(E.PARENT_DLR_ID,E.DLR_ID) ");

            #region 判断并补充暂无配车任务的经销商
            //经销商品牌
            if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
            {
                // The chosen brand's dealers pass, and the HOST row passes regardless of brand.
                sp.Sql("CAR_BRAND_CODE", " AND (E.CAR_BRAND_CODE = @CAR_BRAND_CODE OR E.DLR_ID = 'HOST' ) ", DbDataType.VarChar);
            }
            //判断是否包含无效经销商
            if (dicData.ContainsKey("DISABLE_DLR_FLAG") && dicData["DISABLE_DLR_FLAG"].ToString().Trim() == "FALSE")
            {
                // Only "FALSE" narrows to enabled dealers.
                sp.Sql(" AND E.IS_ENABLE = '1' ");
            }
            //判断经销商
            if (dicData.ContainsKey("DLR_ID_LIST") && dicData["DLR_ID_LIST"].ToString().Trim() != "")
            {
                // An explicit list takes precedence over the user's dealers.
                sp.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "E.DLR_ID", 600));
            }
            else
            {
                //查询用户分管经销商
                IDictionary<string, string> dicParam = new Dictionary<string, string>();
                // USER_ID must be present when DLR_ID_LIST is missing or blank.
                dicParam["USER_ID"] = dicData["USER_ID"];
                DCommonRule rule = new DCommonRule();
                string strSlaveID = rule.QueryUserDealer(dicParam);
                sp.Sql(StringHelper.GetQueryConditionUseOr(strSlaveID, "E.DLR_ID", 600));
            }
            // Runs for every type, though only type "6" reads dtDlr.
            dtDlr = sp.Query(dicData);
            #endregion

            // The grouped value query. A null or empty result is returned as is, since later steps
            // read dt.Rows[0].
            dt = this.QueryCarSaleOutStandCashInfo(dicData);
            if (dt == null || dt.Rows.Count == 0)
            {
                return dt;
            }

            //结果行数表
            List<string> listDlr = new List<string>(),
                        listCarCode = new List<string>();
            // Records result dealers and configuration codes before any padding, so the Contains
            // checks see only genuine rows.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                listDlr.Add(dt.Rows[i]["DLR_ID"].ToString().Trim());
                listCarCode.Add(dt.Rows[i]["CAR_CONFIG_CODE"].ToString().Trim());
            }

            #region 判断并补充暂无配车任务的汽车型号
            // New parser, since the previous one holds the dealer scope SQL. This query selects
            // only the five hierarchy columns, so engine, emission and transmission for padded
            // configurations must come from the first result row.
            sp = new SqlQueryParser();
            sp.Sql(@"SELECT CAR_BRAND_CN,
                               CAR_SERIES_CODE,
                               DECODE(BASE_SERIES_CODE, CAR_SERIES_CODE, BASE_SERIES_CODE||'#', BASE_SERIES_CODE) BASE_SERIES_CODE,
                               SMALL_CAR_TYPE_CODE,
                               CAR_CONFIG_CODE
                          FROM V_VE_BASE_CARTYPECONFIG_MV C
                         WHERE 1 = 1");
            //品牌
            if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"].ToString().Trim() != "")
            {
                // Brand on the configuration master, as there is no fact table here.
                sp.Sql("CAR_BRAND_CODE", " AND C.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.VarChar);
            }
            //是否排除不是在产不是进口的车型
            if (dicData.ContainsKey("SUPPLY_FLAG") && dicData["SUPPLY_FLAG"].ToString().Trim() == "FALSE")
            {
                // "FALSE" restricts SUPPLY_STATUS to 'TP' or 'SP'.
                sp.Sql(" AND C.SUPPLY_STATUS IN ('TP','SP') ");
            }
            //判断是否包含无效车型
            if (dicData.ContainsKey("DISABLE_CARTYPE_FLAG") && dicData["DISABLE_CARTYPE_FLAG"].ToString().Trim() == "FALSE")
            {
                // "FALSE" keeps only enabled configurations.
                sp.Sql("  AND C.IS_ENABLE = '1' ");
            }
            // Runs for every type, though only the CONTAIN_ZERO_FLAG block reads it.
            DataTable dtCarType = sp.Query(dicData);
            if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "6")//按经销商统计类型 
            {
                // Always true after the early return; it guards the dt.Rows[0] reads.
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dtDlr.Rows.Count; i++)
                    {
                        // Example: result dealers D1 and D2 with scope D1, D2 and D3 add one
                        // TOALMONEY "0" row for D3.
                        if (!listDlr.Contains(dtDlr.Rows[i]["DLR_ID"].ToString().Trim()))
                        {
                            // Template values come from dt.Rows[0], the first row as the query
                            // returned it. dt has not been sorted yet and the query has no ORDER
                            // BY, so which row that is depends on the database.
                            DataRow newRow = dt.NewRow();
                            newRow["CAR_BRAND_CN"] = dt.Rows[0]["CAR_BRAND_CN"];
                            newRow["CAR_SERIES_CODE"] = dt.Rows[0]["CAR_SERIES_CODE"];
                            newRow["BASE_SERIES_CODE"] = dt.Rows[0]["BASE_SERIES_CODE"];
                            newRow["SMALL_CAR_TYPE_CODE"] = dt.Rows[0]["SMALL_CAR_TYPE_CODE"];
                            newRow["CAR_CONFIG_CODE"] = dt.Rows[0]["CAR_CONFIG_CODE"];
                            newRow["CAR_COLOR_NAMECODE"] = dt.Rows[0]["CAR_COLOR_NAMECODE"];
                            newRow["CAR_INCOLOR_NAMECODE"] = dt.Rows[0]["CAR_INCOLOR_NAMECODE"];
                            newRow["YEAR"] = dt.Rows[0]["YEAR"];
                            newRow["MONTH"] = dt.Rows[0]["MONTH"];
                            newRow["DAY"] = dt.Rows[0]["DAY"];
                            newRow["CAR_PUSH"] = dt.Rows[0]["CAR_PUSH"];
                            newRow["LET_STANDARD_CN"] = dt.Rows[0]["LET_STANDARD_CN"];
                            newRow["SPEED_TYPE_CN"] = dt.Rows[0]["SPEED_TYPE_CN"];
                            // Zero value keeps sums over TOALMONEY unchanged.
                            newRow["TOALMONEY"] = "0";

                            // Dealer identity, names and order numbers come from the scope row, so
                            // the padded row sorts under its own dealer.
                            newRow["DLR_ID"] = dtDlr.Rows[i]["DLR_ID"].ToString();
                            newRow["DLR_SHORT_NAME"] = dtDlr.Rows[i]["DLR_SHORT_NAME"].ToString();
                            newRow["CITY_NAME"] = dtDlr.Rows[i]["CITY_NAME"].ToString();
                            newRow["PROVINCE_NAME"] = dtDlr.Rows[i]["PROVINCE_NAME"].ToString();
                            newRow["SMALL_AREA_NAME"] = dtDlr.Rows[i]["SMALL_AREA_NAME"].ToString();
                            newRow["BIG_AREA_NAME"] = dtDlr.Rows[i]["BIG_AREA_NAME"].ToString();
                            newRow["AREA_NAME"] = dtDlr.Rows[i]["AREA_NAME"].ToString();

                            newRow["ZONE_ORDER_NO"] = dtDlr.Rows[i]["ZONE_ORDER_NO"].ToString();
                            newRow["BIG_AREA_ORDER_NO"] = dtDlr.Rows[i]["BIG_AREA_ORDER_NO"].ToString();
                            newRow["PROVINCE_ORDER_NO"] = dtDlr.Rows[i]["PROVINCE_ORDER_NO"].ToString();
                            newRow["DLR_ORDER_NO"] = dtDlr.Rows[i]["DLR_ORDER_NO"].ToString();

                            dt.Rows.Add(newRow);
                        }
                    }
                }
            }
            #endregion

            //汇总后的结果修改
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // HOST rows get "其他" in the region names the current type shows; DLR_ID and order
                // numbers are untouched. Here this runs before sorting, and padded dealers from
                // the scope query can include HOST.
                if (dt.Rows[i]["DLR_ID"].ToString().Trim() == "HOST")//暂无配车任务的汽车型号
                {
                    if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "1")
                    {
                        dt.Rows[i]["AREA_NAME"] = "其他";
                    }
                    else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "2")
                    {
                        dt.Rows[i]["AREA_NAME"] = "其他";
                        dt.Rows[i]["BIG_AREA_NAME"] = "其他";
                    }
                    else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "3")
                    {
                        dt.Rows[i]["AREA_NAME"] = "其他";
                        dt.Rows[i]["BIG_AREA_NAME"] = "其他";
                        dt.Rows[i]["SMALL_AREA_NAME"] = "其他";
                    }
                    else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "4")
                    {
                        dt.Rows[i]["PROVINCE_NAME"] = "其他";
                    }
                    else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "5")
                    {
                        dt.Rows[i]["PROVINCE_NAME"] = "其他";
                        dt.Rows[i]["CITY_NAME"] = "其他";
                    }
                    else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "6")
                    {
                        dt.Rows[i]["AREA_NAME"] = "其他";
                        dt.Rows[i]["BIG_AREA_NAME"] = "其他";
                        dt.Rows[i]["SMALL_AREA_NAME"] = "其他";
                        dt.Rows[i]["PROVINCE_NAME"] = "其他";
                        dt.Rows[i]["CITY_NAME"] = "其他";
                        dt.Rows[i]["DLR_SHORT_NAME"] = "其他";
                    }
                }
            }

            #region 直接新增到主表的代码
            //判断是否显示车配置(选择显示)
            if (dicData.ContainsKey("CONTAIN_ZERO_FLAG") && dicData["CONTAIN_ZERO_FLAG"].ToString().Trim() == "TRUE")
            {
                // Only "TRUE" adds configurations absent from the original result. listCarCode
                // predates the dealer padding, so it reflects query rows only.
                for (int i = 0; i < dtCarType.Rows.Count; i++)
                {
                    if (!listCarCode.Contains(dtCarType.Rows[i]["CAR_CONFIG_CODE"].ToString().Trim()))
                    {
                        DataRow newRow = dt.NewRow();
                        newRow["CAR_BRAND_CN"] = dtCarType.Rows[i]["CAR_BRAND_CN"];
                        newRow["CAR_SERIES_CODE"] = dtCarType.Rows[i]["CAR_SERIES_CODE"];
                        newRow["BASE_SERIES_CODE"] = dtCarType.Rows[i]["BASE_SERIES_CODE"];
                        newRow["SMALL_CAR_TYPE_CODE"] = dtCarType.Rows[i]["SMALL_CAR_TYPE_CODE"];
                        newRow["CAR_CONFIG_CODE"] = dtCarType.Rows[i]["CAR_CONFIG_CODE"];
                        // Colour, interior, dates, engine, emission and transmission come from the
                        // first row, because the master query here selects only hierarchy codes.
                        newRow["CAR_COLOR_NAMECODE"] = dt.Rows[0]["CAR_COLOR_NAMECODE"];
                        newRow["CAR_INCOLOR_NAMECODE"] = dt.Rows[0]["CAR_INCOLOR_NAMECODE"];
                        newRow["YEAR"] = dt.Rows[0]["YEAR"];
                        newRow["MONTH"] = dt.Rows[0]["MONTH"];
                        newRow["DAY"] = dt.Rows[0]["DAY"];
                        newRow["CAR_PUSH"] = dt.Rows[0]["CAR_PUSH"];
                        newRow["LET_STANDARD_CN"] = dt.Rows[0]["LET_STANDARD_CN"];
                        newRow["SPEED_TYPE_CN"] = dt.Rows[0]["SPEED_TYPE_CN"];
                        newRow["TOALMONEY"] = "0";
                        // Dealer and region columns copy the first row for the columns the type
                        // shows, so every added configuration groups under that row's dealer.
                        if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "1")
                        {
                            newRow["DLR_ID"] = dt.Rows[0]["DLR_ID"].ToString();
                            newRow["AREA_NAME"] = dt.Rows[0]["AREA_NAME"].ToString();
                            newRow["ZONE_ORDER_NO"] = dt.Rows[0]["ZONE_ORDER_NO"].ToString();
                        }
                        else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "2")
                        {
                            newRow["DLR_ID"] = dt.Rows[0]["DLR_ID"].ToString();
                            newRow["BIG_AREA_NAME"] = dt.Rows[0]["BIG_AREA_NAME"].ToString();
                            newRow["AREA_NAME"] = dt.Rows[0]["AREA_NAME"].ToString();
                            newRow["ZONE_ORDER_NO"] = dt.Rows[0]["ZONE_ORDER_NO"].ToString();
                            newRow["BIG_AREA_ORDER_NO"] = dt.Rows[0]["BIG_AREA_ORDER_NO"].ToString();
                        }
                        else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "3")
                        {
                            newRow["DLR_ID"] = dt.Rows[0]["DLR_ID"].ToString();
                            newRow["SMALL_AREA_NAME"] = dt.Rows[0]["SMALL_AREA_NAME"].ToString();
                            newRow["BIG_AREA_NAME"] = dt.Rows[0]["BIG_AREA_NAME"].ToString();
                            newRow["AREA_NAME"] = dt.Rows[0]["AREA_NAME"].ToString();
                            newRow["ZONE_ORDER_NO"] = dt.Rows[0]["ZONE_ORDER_NO"].ToString();
                            newRow["BIG_AREA_ORDER_NO"] = dt.Rows[0]["BIG_AREA_ORDER_NO"].ToString();
                            newRow["SMALL_AREA_ORDER_NO"] = dt.Rows[0]["SMALL_AREA_ORDER_NO"].ToString();
                        }
                        else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "4")
                        {
                            newRow["DLR_ID"] = dt.Rows[0]["DLR_ID"].ToString();
                            newRow["PROVINCE_NAME"] = dt.Rows[0]["PROVINCE_NAME"].ToString();
                            newRow["PROVINCE_ORDER_NO"] = dt.Rows[0]["PROVINCE_ORDER_NO"].ToString();
                        }
                        else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "5")
                        {
                            newRow["DLR_ID"] = dt.Rows[0]["DLR_ID"].ToString();
                            newRow["CITY_NAME"] = dt.Rows[0]["CITY_NAME"].ToString();
                            newRow["PROVINCE_NAME"] = dt.Rows[0]["PROVINCE_NAME"].ToString();
                            newRow["PROVINCE_ORDER_NO"] = dt.Rows[0]["PROVINCE_ORDER_NO"].ToString();
                            newRow["CITY_ORDER_NO"] = dt.Rows[0]["CITY_ORDER_NO"].ToString();
                        }
                        else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "6")
                        {
                            // For type "6" the first row's full dealer identity and order numbers
                            // are copied.
                            newRow["DLR_ID"] = dt.Rows[0]["DLR_ID"].ToString();
                            newRow["DLR_SHORT_NAME"] = dt.Rows[0]["DLR_SHORT_NAME"].ToString();
                            newRow["CITY_NAME"] = dt.Rows[0]["CITY_NAME"].ToString();
                            newRow["PROVINCE_NAME"] = dt.Rows[0]["PROVINCE_NAME"].ToString();
                            newRow["SMALL_AREA_NAME"] = dt.Rows[0]["SMALL_AREA_NAME"].ToString();
                            newRow["BIG_AREA_NAME"] = dt.Rows[0]["BIG_AREA_NAME"].ToString();
                            newRow["AREA_NAME"] = dt.Rows[0]["AREA_NAME"].ToString();
                            newRow["ZONE_ORDER_NO"] = dt.Rows[0]["ZONE_ORDER_NO"].ToString();
                            newRow["BIG_AREA_ORDER_NO"] = dt.Rows[0]["BIG_AREA_ORDER_NO"].ToString();
                            newRow["PROVINCE_ORDER_NO"] = dt.Rows[0]["PROVINCE_ORDER_NO"].ToString();
                            newRow["DLR_ORDER_NO"] = dt.Rows[0]["DLR_ORDER_NO"].ToString();
                        }
                        dt.Rows.Add(newRow);
                    }
                }
            }
            #endregion

            // The value result has no car order number columns, so car levels sort by code. Date
            // parts come before engine, emission and transmission, unlike in the quantity report.
            if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "1")
            {
                strSortField = @"ZONE_ORDER_NO,
                DLR_ID,
                CAR_BRAND_CN,                 
                CAR_SERIES_CODE,           
                BASE_SERIES_CODE,             
                SMALL_CAR_TYPE_CODE,           
                CAR_CONFIG_CODE,              
                CAR_COLOR_NAMECODE,
                CAR_INCOLOR_NAMECODE,           
                YEAR,      
                MONTH,   
                DAY,
                CAR_PUSH,                     
                LET_STANDARD_CN,
                SPEED_TYPE_CN ";
            }
            else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "2")
            {
                strSortField = @"ZONE_ORDER_NO,
                BIG_AREA_ORDER_NO,
                DLR_ID,
                CAR_BRAND_CN,                 
                CAR_SERIES_CODE,           
                BASE_SERIES_CODE,             
                SMALL_CAR_TYPE_CODE,           
                CAR_CONFIG_CODE,              
                CAR_COLOR_NAMECODE,
                CAR_INCOLOR_NAMECODE,           
                YEAR,      
                MONTH,   
                DAY,
                CAR_PUSH,                     
                LET_STANDARD_CN,
                SPEED_TYPE_CN ";
            }
            else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "3")
            {
                strSortField = @"ZONE_ORDER_NO,
                BIG_AREA_ORDER_NO,
                SMALL_AREA_ORDER_NO,
                DLR_ID,
                CAR_BRAND_CN,                 
                CAR_SERIES_CODE,           
                BASE_SERIES_CODE,             
                SMALL_CAR_TYPE_CODE,           
                CAR_CONFIG_CODE,              
                CAR_COLOR_NAMECODE,
                CAR_INCOLOR_NAMECODE,           
                YEAR,      
                MONTH,   
                DAY,
                CAR_PUSH,                     
                LET_STANDARD_CN,
                SPEED_TYPE_CN ";
            }
            else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "4")
            {
                // Types "4" and "5" start with province order, as their query selects no zone
                // column.
                strSortField = @"
                PROVINCE_ORDER_NO,
                DLR_ID,
                CAR_BRAND_CN,                 
                CAR_SERIES_CODE,           
                BASE_SERIES_CODE,             
                SMALL_CAR_TYPE_CODE,           
                CAR_CONFIG_CODE,              
                CAR_COLOR_NAMECODE,
                CAR_INCOLOR_NAMECODE,           
                YEAR,      
                MONTH,   
                DAY,
                CAR_PUSH,                     
                LET_STANDARD_CN,
                SPEED_TYPE_CN ";
            }
            else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "5")
            {
                strSortField = @"
                PROVINCE_ORDER_NO,
                CITY_ORDER_NO,
                DLR_ID,
                CAR_BRAND_CN,                 
                CAR_SERIES_CODE,           
                BASE_SERIES_CODE,             
                SMALL_CAR_TYPE_CODE,           
                CAR_CONFIG_CODE,              
                CAR_COLOR_NAMECODE,
                CAR_INCOLOR_NAMECODE,           
                YEAR,      
                MONTH,   
                DAY,
                CAR_PUSH,                     
                LET_STANDARD_CN,
                SPEED_TYPE_CN ";
            }
            else if (dicData["AREA_STAT_TYPE"].ToString().Trim() == "6")
            {
                // Type "6" orders dealers by DLR_ORDER_NO within province, then by id.
                strSortField = @"ZONE_ORDER_NO,
                BIG_AREA_ORDER_NO,
                PROVINCE_ORDER_NO,
                DLR_ORDER_NO,
                DLR_ID,
                CAR_BRAND_CN,                 
                CAR_SERIES_CODE,           
                BASE_SERIES_CODE,             
                SMALL_CAR_TYPE_CODE,           
                CAR_CONFIG_CODE,              
                CAR_COLOR_NAMECODE,
                CAR_INCOLOR_NAMECODE,           
                YEAR,      
                MONTH,   
                DAY,
                CAR_PUSH,                     
                LET_STANDARD_CN,
                SPEED_TYPE_CN ";
            }

            // Single sort after all padding. The sorted table is what the caller receives.
            DataTable dt1 = dt.Sort(strSortField);

            return dt1;
        }
    }
}
