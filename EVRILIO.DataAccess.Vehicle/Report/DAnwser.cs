/*
 * Builds Oracle SQL for report screens over purchase orders: lookup lists (purchase cash types,
 * dealers, and series down to configuration) and six report queries. Each report row carries a QTY
 * column: the day difference between two order milestones minus a configurable allowance. Every
 * query method creates its own SqlQueryParser, appends a fixed SELECT, and then appends AND
 * filters built as text from the caller's dictionary. It runs Query with that dictionary. The
 * series lookups and report queries first pass the dictionary through SafeInFilters, which quotes
 * comma-separated values via ToSqlInList so they fit inside IN (...). The three allowances are
 * VE0267 lookup rows with codes 1, 2 and 3: getRateAll and SaveRateAll read and write them as one
 * comma-joined string, and GetDataValaue feeds them into report SQL, with fallbacks 5, 1 and 0.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;

using EVRILIO.Tools;
using EVRILIO.DataAccess.Vehicle.BaseData;
using EVRILIO.DataAccess.Common;

namespace EVRILIO.DataAccess.Vehicle.Report
{
   /// <summary>
   /// The class has no fields: each method builds its own SqlQueryParser and dictionaries, so
   /// nothing is carried between calls and the methods can be called in any order.
   /// </summary>
   public class DAnwser
    {
       /// <summary>
       /// 获取特价类型
       /// </summary>
       public DataTable GetPurcashType(IDictionary<string, string> idic)
       {
           // Only CASHTYPEID narrows this list; with that key missing or empty, every enabled
           // purchase cash type comes back.
           string str = string.Empty;

           // A key that is present with an empty value is treated the same as a missing key, here
           // and in every filter below.
           if (idic.ContainsKey("CASHTYPEID") && !string.IsNullOrEmpty(idic["CASHTYPEID"]))
           {
               // This method does not go through SafeInFilters, so it quotes the list itself: an
               // input of 1, 2 becomes '1','2', and the IN clause compares quoted strings.
               str += " AND T.PURCASH_TYPE_ID IN (" + ToSqlInList(idic["CASHTYPEID"].Trim()) + ") ";
           }

           SqlQueryParser spm = new SqlQueryParser();

           // IS_ENABLE='1' closes the base WHERE clause, so the appended filter text has to begin
           // with AND, which the built clause does.
           spm.Sql(@"SELECT T.PURCASH_TYPE_ID,T.PURCASH_TYPE_NAME FROM T_VE_DB_PURCASH_TYPE T WHERE IS_ENABLE='1'
               ");

           if (str != string.Empty)
           {
               spm.Sql(str);
           }

           // Query receives the caller's own dictionary; no Condition clause is registered here,
           // so only the concatenated filter shapes the result.
           DataTable dr = spm.Query(idic);
           return dr;
       }

       /// <summary>
       /// 获取经销商
       /// </summary>
       public DataTable GetDlr(IDictionary<string, string> idic)
       {
           string str = string.Empty;

           // An explicit DLR_ID list takes priority; without one, the dealers tied to USER_ID are
           // used, so the restriction comes either from the caller or from the user.
           if (idic.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(idic["DLR_ID"]))
           {
               // StringHelper.GetQueryConditionUseOr receives the raw DLR_ID text and the column
               // O.DLR_ID. The number 600 is passed as it stands, and every dealer filter in this
               // class passes the same value.
               str += StringHelper.GetQueryConditionUseOr(idic["DLR_ID"].Trim(), "O.DLR_ID", 600);

           }
           else
           {
               IDictionary<string, string> idics = new Dictionary<string, string>();
               // USER_ID has to be present on this branch: reading a missing key through a
               // Dictionary indexer throws KeyNotFoundException.
               idics["USER_ID"] = idic["USER_ID"];
               DCommonRule Dcomonr = new DCommonRule();
               // QueryUserDealer gets a fresh dictionary holding only USER_ID, so the caller's
               // other keys play no part in that lookup. The string it returns goes through the
               // same condition builder as an explicit DLR_ID.
               string dlrid = Dcomonr.QueryUserDealer(idics);
               str += StringHelper.GetQueryConditionUseOr(dlrid, "O.DLR_ID", 600);
           }

           SqlQueryParser spm = new SqlQueryParser();

           // DISTINCT collapses rows that are identical across all the selected region and dealer
           // columns. WHERE 1=1 gives the appended dealer text a WHERE clause to attach to as a
           // further condition.
           spm.Sql(@"SELECT DISTINCT O.AREA_NAME,O.BIG_AREA_NAME,O.SMALL_AREA_NAME,
                     O.PROVINCE_NAME,O.CITY_NAME,O.DLR_ID,O.DLR_CODE,O.DLR_SHORT_NAME 
                     FROM V_CYVATRA_DLR_ORG_VE O 
                     WHERE 1=1
                     
               ");

           if (str != string.Empty)
           {
               spm.Sql(str);
           }

           DataTable dr = spm.Query(idic);
           return dr;
       }

       /// <summary>
       /// 获得车系
       /// </summary>
       public DataTable GetSeries(IDictionary<string, string> idic)
       {
           // The series, base series, PNAME and configuration lookups all work on the copy from
           // SafeInFilters. In that copy, CAR_CONFIG_ID is already a quoted list and
           // CAR_BRAND_CODE has lost its outer quotes. The caller's dictionary is left untouched.
           idic = SafeInFilters(idic);
           string str = string.Empty;
           if (idic.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(idic["CAR_CONFIG_ID"]))
           {
               // Example: a caller value of 101,102 reached this line as '101','102', giving AND
               // V.CAR_CONFIG_ID IN ('101','102').
               str += " AND V.CAR_CONFIG_ID IN (" + idic["CAR_CONFIG_ID"].Trim() + ") ";
           }
           if (idic.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(idic["CAR_BRAND_CODE"]))
           {
               // The literal quotes restore the ones SafeInFilters stripped: A,B was stored as
               // A','B, which this line wraps into IN ('A','B'). Here the brand is matched on the
               // configuration view.
               str += " AND V.CAR_BRAND_CODE IN ('" + idic["CAR_BRAND_CODE"].Trim() + "') ";
           }
           SqlQueryParser spm = new SqlQueryParser();

           // DISTINCT reduces the configuration-level rows of the view to one row per distinct
           // combination of the selected brand and series columns.
           spm.Sql(@"SELECT DISTINCT V.CAR_BRAND_CN,V.CAR_SERIES_ID,V.CAR_SERIES_CN,V.CAR_SERIES_CODE,CAR_SERIES_CNCODE
                FROM V_VE_BASE_CARTYPECONFIG V WHERE V.IS_ENABLE='1' ");
           if (str != string.Empty)
           {
               spm.Sql(str);
           }
           // ORDER BY is appended after the optional filters so it stays the final clause; any
           // filter appended after this line would land behind ORDER BY and break the statement.
           spm.Sql(" ORDER BY V.CAR_BRAND_CN,CAR_SERIES_CNCODE");

           DataTable dr = spm.Query(idic);
           return dr;
       }
       /// <summary>
       /// 取得基本车系
       /// </summary>
       public DataTable GetBaseSeries(IDictionary<string, string> idic)
       {
           // Uses the same filters as GetSeries. The added base series columns make DISTINCT
           // return one row per distinct series and base series combination.
           idic = SafeInFilters(idic);
           string str = string.Empty;
           if (idic.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(idic["CAR_CONFIG_ID"]))
           {
               str += " AND V.CAR_CONFIG_ID IN (" + idic["CAR_CONFIG_ID"].Trim() + ") ";
           }
           if (idic.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(idic["CAR_BRAND_CODE"]))
           {
               str += " AND V.CAR_BRAND_CODE IN ('" + idic["CAR_BRAND_CODE"].Trim() + "') ";
           }
           SqlQueryParser spm = new SqlQueryParser();

           spm.Sql(@"SELECT DISTINCT V.CAR_BRAND_CN,V.CAR_SERIES_ID,V.CAR_SERIES_CN,V.CAR_SERIES_CODE,CAR_SERIES_CNCODE,
                        BASE_SERIES_ID,BASE_SERIES_CODE,BASE_CAR_SERIES_CNCODE
                FROM V_VE_BASE_CARTYPECONFIG V WHERE V.IS_ENABLE='1' ");
           if (str != string.Empty)
           {
               spm.Sql(str);
           }
           // Sorting by base series code after the series code keeps each series' base series
           // listed together under it.
           spm.Sql(" ORDER BY V.CAR_BRAND_CN,CAR_SERIES_CNCODE,BASE_CAR_SERIES_CNCODE");
           DataTable dr = spm.Query(idic);
           return dr;
       }
       /// <summary>
       /// 获取PNAME
       /// </summary>
       public DataTable GetPNAME(IDictionary<string, string> idic)
       {
           // Extends the GetBaseSeries columns with PNAME, so each distinct series, base series
           // and PNAME combination appears once, sorted down to PNAME.
           idic = SafeInFilters(idic);
           string str = string.Empty;
           if (idic.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(idic["CAR_CONFIG_ID"]))
           {
               str += " AND V.CAR_CONFIG_ID IN (" + idic["CAR_CONFIG_ID"].Trim() + ") ";
           }
           if (idic.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(idic["CAR_BRAND_CODE"]))
           {
               str += " AND V.CAR_BRAND_CODE IN ('" + idic["CAR_BRAND_CODE"].Trim() + "') ";
           }
           SqlQueryParser spm = new SqlQueryParser();

           spm.Sql(@"SELECT DISTINCT V.CAR_BRAND_CN,V.CAR_SERIES_ID,V.CAR_SERIES_CN,V.CAR_SERIES_CODE,CAR_SERIES_CNCODE,
                        BASE_SERIES_ID,BASE_SERIES_CODE,BASE_CAR_SERIES_CNCODE,PNAME
                FROM V_VE_BASE_CARTYPECONFIG V WHERE V.IS_ENABLE='1' ");
           if (str != string.Empty)
           {
               spm.Sql(str);
           }
           spm.Sql(" ORDER BY V.CAR_BRAND_CN,CAR_SERIES_CNCODE,BASE_CAR_SERIES_CNCODE,PNAME");
           DataTable dr = spm.Query(idic);
           return dr;
       }
       /// <summary>
       /// 取得配置
       /// </summary>
       public DataTable GetConfigCode(IDictionary<string, string> idic)
       {
           // Returns the finest level of the series lookups. The configuration id is both an
           // output column and, through CAR_CONFIG_ID, a possible filter on that same column.
           idic = SafeInFilters(idic);
           string str = string.Empty;
           if (idic.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(idic["CAR_CONFIG_ID"]))
           {
               str += " AND V.CAR_CONFIG_ID IN (" + idic["CAR_CONFIG_ID"].Trim() + ") ";
           }
           if (idic.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(idic["CAR_BRAND_CODE"]))
           {
               str += " AND V.CAR_BRAND_CODE IN ('" + idic["CAR_BRAND_CODE"].Trim() + "') ";
           }
           SqlQueryParser spm = new SqlQueryParser();

           spm.Sql(@"SELECT DISTINCT V.CAR_BRAND_CN,V.CAR_SERIES_ID,V.CAR_SERIES_CN,V.CAR_SERIES_CODE,CAR_SERIES_CNCODE,
                        BASE_SERIES_ID,BASE_SERIES_CODE,BASE_CAR_SERIES_CNCODE,PNAME,CAR_CONFIG_CODE,V.CAR_CONFIG_ID
                FROM V_VE_BASE_CARTYPECONFIG V WHERE V.IS_ENABLE='1' ");
           if (str != string.Empty)
           {
               spm.Sql(str);
           }
           // The sort goes brand, series, base series, PNAME and then configuration code, so the
           // rows form a nested list from brand down to configuration.
           spm.Sql(" ORDER BY V.CAR_BRAND_CN,CAR_SERIES_CNCODE,BASE_CAR_SERIES_CNCODE,PNAME,CAR_CONFIG_CODE");
           DataTable dr = spm.Query(idic);
           return dr;
       }
       /// <summary>
       /// Reads one allowance by code from the enabled VE0267 lookup rows. The report methods paste
       /// the result straight into SQL arithmetic, so anything that is not a plain signed decimal
       /// comes back as an empty string, and the caller then uses its own default.
       /// </summary>
       private string GetDataValaue(string code)
       {
           string datavalue = string.Empty;
           IDictionary<string, string> idic = new Dictionary<string, string>();
           // The code is not written into the SQL text; it reaches the statement through the
           // LOOKUP_VALUE_CODE key named in the Condition call below.
           idic["LOOKUP_VALUE_CODE"] = code;
           SqlQueryParser spm = new SqlQueryParser();

           spm.Sql(@"SELECT V.LOOKUP_VALUE_NAME FROM T_CYVATRA_LOOKUP_VALUE V
               WHERE V.IS_ENABLE='1'
               AND V.LOOKUP_TYPE_CODE='VE0267'");
           spm.Condition("LOOKUP_VALUE_CODE", " AND LOOKUP_VALUE_CODE=@LOOKUP_VALUE_CODE", DbDataType.VARCHAR);

           DataTable dr = spm.Query(idic);

           // If several enabled rows share the code, only the first row returned is used. With no
           // row, the empty string is returned.
           if (dr.Rows.Count >= 1)
           {
               // A database null converts through ToString to an empty string, which fails the
               // parse below and so stays empty.
               datavalue = dr.Rows[0]["LOOKUP_VALUE_NAME"].ToString();
               decimal rate;
               // The styles allow a leading sign and a decimal point but no thousands separator or
               // exponent: 5 and -1.5 pass, while 1,000 and 1e3 fail. The text is trimmed first
               // because these styles reject surrounding white space. A value that passes is
               // returned untrimmed, so callers trim it again.
               if (!decimal.TryParse(datavalue.Trim(), NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out rate)) { datavalue = string.Empty; }
           }
           return datavalue;

       }

       /// <summary>
       /// Turns comma-separated text into a SQL IN list. Each item is trimmed, loses single quotes
       /// at its ends, is trimmed again, and has any inner single quote doubled. Example: x, 'y'
       /// ,o'z becomes 'x','y','o''z'. Empty items are kept as '' entries, so a,,b gives
       /// 'a','','b'. Callers check for null or empty before calling.
       /// </summary>
       private static string ToSqlInList(string value)
       {
           List<string> items = new List<string>();
           // Splitting only on commas means a value without a comma becomes a one-item list.
           foreach (string item in value.Split(','))
           {
               items.Add("'" + item.Trim().Trim('\'').Trim().Replace("'", "''") + "'");
           }
           return string.Join(",", items.ToArray());
       }

       private static IDictionary<string, string> SafeInFilters(IDictionary<string, string> idic)
       {
           // Works on a copy, so the quoted values never flow back into the dictionary the caller
           // still holds.
           IDictionary<string, string> safe = new Dictionary<string, string>(idic);
           // Only these five keys are rewritten. Every other key, such as DLR_ID, YEARMONTH,
           // USER_ID or SUPPLY_STATUS, is copied unchanged.
           foreach (string key in new string[] { "CAR_CONFIG_ID", "CASHTYPEID", "CAR_COLOR_ID", "CAR_INCOLOR_ID", "CAR_BRAND_CODE" })
           {
               if (safe.ContainsKey(key) && !string.IsNullOrEmpty(safe[key]))
               {
                   string list = ToSqlInList(safe[key]);
                   // CAR_BRAND_CODE drops its first and last quote because the SQL wraps it as IN
                   // ('...'): 'A','B' is stored as A','B. A non-empty input always yields at least
                   // two characters, so the Substring call has room.
                   safe[key] = key == "CAR_BRAND_CODE" ? list.Substring(1, list.Length - 2) : list;
               }
           }
           return safe;
       }

       /// <summary>
       /// Joins the allowances for codes 1, 2 and 3 with commas in that order. A missing or
       /// non-numeric value leaves an empty slot, for example 5,,0. SaveRateAll expects the same
       /// positional layout.
       /// </summary>
       public string getRateAll()
       {
           string bu = string.Empty;
           // Each GetDataValaue call runs its own query, so this makes three round trips.
           bu = GetDataValaue("1") + "," + GetDataValaue("2")
                  + "," + GetDataValaue("3");
           return bu;
       }


       /// <summary>
       /// Writes position i of the comma-separated input to lookup code i+1, so the order must
       /// match the one getRateAll produces.
       /// </summary>
       public bool SaveRateAll(string rateStr)
       {
           string[] ratestr = rateStr.Split(',');
           // Fewer than three parts are rejected before anything is written. More than three are
           // all written, to codes 4 and upward.
           if (ratestr.Length < 3) return false;
           for (int i = 0; i < ratestr.Length; i++)
           {
               // A blank part leaves that code's stored value as it was rather than clearing it:
               // 7,,2 updates codes 1 and 3 only.
               if (ratestr[i].ToString().Trim() == string.Empty) { continue;  }


               IDictionary<string, string> idic = new Dictionary<string, string>();
               // The code strings 1, 2 and 3 match the codes that getRateAll and the report
               // methods read.
               idic["LOOKUP_VALUE_CODE"] = (i + 1).ToString();
               idic["LOOKUP_VALUE_NAME"] = ratestr[i].ToString().Trim();

               // Values are stored as given; only GetDataValaue checks them when reading back,
               // where non-numeric text makes a report fall back to its default. The count
               // returned by SetDataValaue is not checked, so true comes back even when no row
               // matched.
               SetDataValaue(idic);
           }
           return true;
       }

       /// <summary>
       /// Updates LOOKUP_VALUE_NAME on the enabled VE0267 row whose code matches, taking both
       /// values from the dictionary keys, and returns whatever spm.Update reports. No row is
       /// inserted when none matches.
       /// </summary>
       private int SetDataValaue(IDictionary<string, string> idic)
       {
           string datavalue = string.Empty;

           SqlQueryParser spm = new SqlQueryParser();

           spm.Sql(@"UPDATE T_CYVATRA_LOOKUP_VALUE V SET ");
           // This Sql overload is given the key LOOKUP_VALUE_NAME, the SET assignment text and a
           // type. The new value therefore comes from the dictionary rather than being
           // concatenated into the statement.
           spm.Sql("LOOKUP_VALUE_NAME", " V.LOOKUP_VALUE_NAME=@LOOKUP_VALUE_NAME ", DbDataType.VARCHAR);
                spm.Sql(@" WHERE V.IS_ENABLE='1'
               AND V.LOOKUP_TYPE_CODE='VE0267'");
           spm.Condition("LOOKUP_VALUE_CODE", " AND LOOKUP_VALUE_CODE=@LOOKUP_VALUE_CODE", DbDataType.VARCHAR);
           int iret = spm.Update(idic);
           return iret;
       }


       /// <summary>
       /// 报表
       /// </summary>
       public DataTable getPrddate(IDictionary<string, string> idic)
       {
           // Every report method filters a SafeInFilters copy. The list filters below depend on
           // the values already being quoted there.
           idic = SafeInFilters(idic);
           string str = string.Empty;

           // Code 1 supplies the allowance; when it is missing or not a plain number, 5 is used.
           // The value is pasted into the SELECT text, so it has to stay a bare number.
           string prdrat = GetDataValaue("1").Trim();//出厂备货 
           if (prdrat == string.Empty) { prdrat = "5"; }

           SqlQueryParser spm = new SqlQueryParser();

           // Oracle date subtraction yields days with fractions, so dates 7.5 days apart with the
           // default allowance 5 give QTY 2.5. A null date gives 0 through NVL. The joins are
           // inner, so an order line appears only when its VIN has a store record, and lines with
           // PUR_STATUS Z are excluded.
           spm.Sql(@"SELECT NVL(ROUND(CS.FIRST_IN_HOSTSTOCK_DATE - CS.FIRST_PRE_INSTOCK_DATE - " + prdrat + @" ,2),0) AS QTY,
                D.MAKE_CASH_TYPE_ID AS CASHTYPEID,
                D.CAR_ASSIGN_TYPE,
                V.CAR_SERIES_ID,
                V.BASE_SERIES_ID,
                V.PNAME,
                V.CAR_CONFIG_ID,
                O.DLR_ID
                FROM T_VE_BU_PUR_ORDER M,
                T_VE_BU_PUR_ORDER_D D,
                V_VE_BASE_CARTYPECONFIG V,
                T_MDM_ORG_DLR O,
                T_MDM_DLR_CAR_STORE CS
                WHERE M.PUR_ORDER_ID=D.PUR_ORDER_ID
                AND D.PUR_STATUS<>'Z'
                AND D.CAR_CONFIG_ID=V.CAR_CONFIG_ID
                AND M.DLR_ID=O.DLR_ID
                AND D.VIN=CS.VIN");
           // SUPPLY_STATUS is handed to Condition with a parameter placeholder, unlike the list
           // filters that follow, which are built as text.
           spm.Condition("SUPPLY_STATUS", " AND V.SUPPLY_STATUS=@SUPPLY_STATUS", DbDataType.VARCHAR);
           if (idic.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(idic["CAR_CONFIG_ID"]))
           {
               str += " AND V.CAR_CONFIG_ID IN (" + idic["CAR_CONFIG_ID"].Trim() + ") ";
           }
           // In the reports, the brand is matched on the order line (D.CAR_BRAND_CODE), not on the
           // configuration view as in the lookups.
           if (idic.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(idic["CAR_BRAND_CODE"]))
           {
               str += " AND D.CAR_BRAND_CODE IN ('" + idic["CAR_BRAND_CODE"].Trim() + "') ";
           }
           // CASHTYPEID is compared with the line's MAKE_CASH_TYPE_ID after SafeInFilters has
           // quoted it.
           if (idic.ContainsKey("CASHTYPEID") && !string.IsNullOrEmpty(idic["CASHTYPEID"]))
           {
               str += " AND D.MAKE_CASH_TYPE_ID IN (" + idic["CASHTYPEID"].Trim() + ") ";
           }
           if (idic.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(idic["DLR_ID"]))
           {
               // This follows the same dealer rule as GetDlr: an explicit DLR_ID, or else the
               // user's dealers, which requires USER_ID.
               str += StringHelper.GetQueryConditionUseOr(idic["DLR_ID"].Trim(), "O.DLR_ID", 600);

           }
           else
           {
               IDictionary<string, string> idics = new Dictionary<string, string>();
               idics["USER_ID"] = idic["USER_ID"];
               DCommonRule Dcomonr = new DCommonRule();
               string dlrid = Dcomonr.QueryUserDealer(idics);
               str += StringHelper.GetQueryConditionUseOr(dlrid, "O.DLR_ID", 600);
           }
           // Colour id lists arrive quoted from SafeInFilters like the configuration ids.
           if (idic.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(idic["CAR_COLOR_ID"]))
           {
               str += " AND D.CAR_COLOR_ID IN (" + idic["CAR_COLOR_ID"].Trim() + ") ";
           }
           if (idic.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(idic["CAR_INCOLOR_ID"]))
           {
               str += " AND D.CAR_INCOLOR_ID IN (" + idic["CAR_INCOLOR_ID"].Trim() + ") ";
           }
           // A YYYY-MM value keeps rows whose first host stock date falls from the first day of
           // that month up to, but not including, the first day of the next. ADD_MONTHS carries
           // over into the next year after month 12. YEARMONTH is not a list key, so its single
           // quotes are doubled here instead.
           if (idic.ContainsKey("YEARMONTH") && !string.IsNullOrEmpty(idic["YEARMONTH"]))
           {
               str += " AND CS.FIRST_IN_HOSTSTOCK_DATE >=TO_DATE('" + idic["YEARMONTH"].Trim().Replace("'", "''") + "','YYYY-MM') ";
               str += " AND CS.FIRST_IN_HOSTSTOCK_DATE < ADD_MONTHS(TO_DATE('" + idic["YEARMONTH"].Trim().Replace("'", "''") + "','YYYY-MM'),1) ";
           }

           // Every filter joins the single WHERE clause with AND, so the order of the appends does
           // not change which rows come back.
           if (str != string.Empty)
           {
               spm.Sql(str);
           }

           DataTable dr = spm.Query(idic);
           return dr;
       }

       /// <summary>
       /// 报表
       /// </summary>
       public DataTable getPrddateCar(IDictionary<string, string> idic)
       {
           // Returns the same rows, allowance and filters as getPrddate, with CARTYPEID in place
           // of the series, base series and PNAME columns.
           idic = SafeInFilters(idic);
           string str = string.Empty;

           string prdrat = GetDataValaue("1").Trim();//出厂备货 
           if (prdrat == string.Empty) { prdrat = "5"; }

           SqlQueryParser spm = new SqlQueryParser();

           // CARTYPEID is '1' when T_VE_DB_SALE_CARTYPE holds a class 1 entry for the line's
           // configuration, CAR_COLOR_ID and CAR_INCOLOR_ID in the year and month of its first
           // host stock date, and '3' otherwise through NVL. As a scalar subquery it must find at
           // most one row, or Oracle raises an error.
           spm.Sql(@"SELECT NVL(ROUND(CS.FIRST_IN_HOSTSTOCK_DATE - CS.FIRST_PRE_INSTOCK_DATE - " + prdrat + @" ,2),0) AS QTY,
                D.MAKE_CASH_TYPE_ID AS CASHTYPEID,
                D.CAR_ASSIGN_TYPE,   
                V.CAR_CONFIG_ID,            
                O.DLR_ID,
                NVL((SELECT '1' FROM T_VE_DB_SALE_CARTYPE CT WHERE CT.SALE_CARTYPE_CLASS='1' 
                    AND CT.SALE_YEAR=TO_CHAR(CS.FIRST_IN_HOSTSTOCK_DATE,'YYYY')
                    AND CT.SALE_MONTH= TO_CHAR(CS.FIRST_IN_HOSTSTOCK_DATE,'MM')
                   AND CT.CAR_CONFIG_ID=V.CAR_CONFIG_ID
                   AND CT.CAR_COLOR_ID = D.CAR_COLOR_ID
                   AND CT.CAR_INCOLOR_ID= D.CAR_INCOLOR_ID  ),'3') CARTYPEID
                FROM T_VE_BU_PUR_ORDER M,
                T_VE_BU_PUR_ORDER_D D,
                V_VE_BASE_CARTYPECONFIG V,
                T_MDM_ORG_DLR O,
                T_MDM_DLR_CAR_STORE CS
                WHERE M.PUR_ORDER_ID=D.PUR_ORDER_ID
                AND D.PUR_STATUS<>'Z'
                AND D.CAR_CONFIG_ID=V.CAR_CONFIG_ID
                AND M.DLR_ID=O.DLR_ID
                AND D.VIN=CS.VIN");
           spm.Condition("SUPPLY_STATUS", " AND V.SUPPLY_STATUS=@SUPPLY_STATUS", DbDataType.VARCHAR);
           spm.Condition("IS_ENABLE", " AND F.IS_ENABLE=@IS_ENABLE", DbDataType.VARCHAR);
           if (idic.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(idic["CAR_CONFIG_ID"]))
           {
               str += " AND V.CAR_CONFIG_ID IN (" + idic["CAR_CONFIG_ID"].Trim() + ") ";
           }
           if (idic.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(idic["CAR_BRAND_CODE"]))
           {
               str += " AND D.CAR_BRAND_CODE IN ('" + idic["CAR_BRAND_CODE"].Trim() + "') ";
           }
           if (idic.ContainsKey("CASHTYPEID") && !string.IsNullOrEmpty(idic["CASHTYPEID"]))
           {
               str += " AND D.MAKE_CASH_TYPE_ID IN (" + idic["CASHTYPEID"].Trim() + ") ";
           }
           // The dealer restriction mirrors getPrddate, including the need for USER_ID when DLR_ID
           // is absent.
           if (idic.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(idic["DLR_ID"]))
           {
               str += StringHelper.GetQueryConditionUseOr(idic["DLR_ID"].Trim(), "O.DLR_ID", 600);

           }
           else
           {
               IDictionary<string, string> idics = new Dictionary<string, string>();
               idics["USER_ID"] = idic["USER_ID"];
               DCommonRule Dcomonr = new DCommonRule();
               string dlrid = Dcomonr.QueryUserDealer(idics);
               str += StringHelper.GetQueryConditionUseOr(dlrid, "O.DLR_ID", 600);
           }
           if (idic.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(idic["CAR_COLOR_ID"]))
           {
               str += " AND D.CAR_COLOR_ID IN (" + idic["CAR_COLOR_ID"].Trim() + ") ";
           }
           if (idic.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(idic["CAR_INCOLOR_ID"]))
           {
               str += " AND D.CAR_INCOLOR_ID IN (" + idic["CAR_INCOLOR_ID"].Trim() + ") ";
           }
           // The month window again applies to the first host stock date, matching getPrddate.
           if (idic.ContainsKey("YEARMONTH") && !string.IsNullOrEmpty(idic["YEARMONTH"]))
           {
               str += " AND CS.FIRST_IN_HOSTSTOCK_DATE >=TO_DATE('" + idic["YEARMONTH"].Trim().Replace("'", "''") + "','YYYY-MM') ";
               str += " AND CS.FIRST_IN_HOSTSTOCK_DATE < ADD_MONTHS(TO_DATE('" + idic["YEARMONTH"].Trim().Replace("'", "''") + "','YYYY-MM'),1) ";
           }

           if (str != string.Empty)
           {
               spm.Sql(str);
           }

           DataTable dr = spm.Query(idic);
           return dr;
       }

       /// <summary>
       /// 报表
       /// </summary>
       public DataTable getMoney(IDictionary<string, string> idic)
       {
           // Three SELECTs joined by UNION measure the days until MS.DEDUCT_DATE from different
           // start dates. Every branch subtracts the same code-2 allowance.
           idic = SafeInFilters(idic);
           string str = string.Empty;

           // Code 2 supplies this allowance, with 1 used when it is missing or not a plain number.
           string prdrat = GetDataValaue("2").Trim();
           if (prdrat == string.Empty) { prdrat = "1"; }

           SqlQueryParser spm = new SqlQueryParser();

           // Branch one covers lines of assignment type 1 or 2 whose cash type has ACCOUNT_MARK 1,
           // measured from the first host stock date. Example: a deduction 3.25 days after that
           // date with allowance 1 gives 2.25.
           spm.Sql(@"SELECT NVL(ROUND(MS.DEDUCT_DATE - CS.FIRST_IN_HOSTSTOCK_DATE - " + prdrat + @" ,2),0) AS QTY,
                D.MAKE_CASH_TYPE_ID AS CASHTYPEID,
                D.CAR_ASSIGN_TYPE,
                V.CAR_SERIES_ID,
                V.BASE_SERIES_ID,
                V.PNAME,
                V.CAR_CONFIG_ID,
                O.DLR_ID
                FROM T_VE_BU_PUR_ORDER M,
                T_VE_BU_PUR_ORDER_D D,
                V_VE_BASE_CARTYPECONFIG V,
                T_MDM_ORG_DLR O,
                T_MDM_DLR_CAR_STORE CS,
                T_VE_BU_DLR_USABLE_AMOUNT_SNAP MS,
                T_VE_DB_PURCASH_TYPE T
                WHERE M.PUR_ORDER_ID=D.PUR_ORDER_ID
                AND D.PUR_STATUS<>'Z'
                AND D.CAR_CONFIG_ID=V.CAR_CONFIG_ID
                AND M.DLR_ID=O.DLR_ID
                AND D.VIN=CS.VIN
                AND D.PUR_ORDER_D_ID=MS.PUR_ORDER_D_ID
                AND D.MAKE_CASH_TYPE_ID=T.PURCASH_TYPE_ID
                AND T.ACCOUNT_MARK='1'
                AND D.CAR_ASSIGN_TYPE IN ('1','2')
               ");
           // The condition clauses are registered again for each branch, because a WHERE condition
           // only applies to the SELECT it follows inside a UNION.
           spm.Condition("SUPPLY_STATUS", " AND V.SUPPLY_STATUS=@SUPPLY_STATUS", DbDataType.VARCHAR);
           spm.Condition("IS_ENABLE", " AND F.IS_ENABLE=@IS_ENABLE", DbDataType.VARCHAR);
           if (idic.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(idic["CAR_CONFIG_ID"]))
           {
               str += " AND V.CAR_CONFIG_ID IN (" + idic["CAR_CONFIG_ID"].Trim() + ") ";
           }
           if (idic.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(idic["CAR_BRAND_CODE"]))
           {
               str += " AND D.CAR_BRAND_CODE IN ('" + idic["CAR_BRAND_CODE"].Trim() + "') ";
           }
           if (idic.ContainsKey("CASHTYPEID") && !string.IsNullOrEmpty(idic["CASHTYPEID"]))
           {
               str += " AND D.MAKE_CASH_TYPE_ID IN (" + idic["CASHTYPEID"].Trim() + ") ";
           }
           // When DLR_ID is absent, QueryUserDealer runs once per branch, so three times per call
           // of this method.
           if (idic.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(idic["DLR_ID"]))
           {
               str += StringHelper.GetQueryConditionUseOr(idic["DLR_ID"].Trim(), "O.DLR_ID", 600);

           }
           else
           {
               IDictionary<string, string> idics = new Dictionary<string, string>();
               idics["USER_ID"] = idic["USER_ID"];
               DCommonRule Dcomonr = new DCommonRule();
               string dlrid = Dcomonr.QueryUserDealer(idics);
               str += StringHelper.GetQueryConditionUseOr(dlrid, "O.DLR_ID", 600);
           }
           if (idic.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(idic["CAR_COLOR_ID"]))
           {
               str += " AND D.CAR_COLOR_ID IN (" + idic["CAR_COLOR_ID"].Trim() + ") ";
           }
           if (idic.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(idic["CAR_INCOLOR_ID"]))
           {
               str += " AND D.CAR_INCOLOR_ID IN (" + idic["CAR_INCOLOR_ID"].Trim() + ") ";
           }
           if (idic.ContainsKey("YEARMONTH") && !string.IsNullOrEmpty(idic["YEARMONTH"]))
           {
               // Here the month window is on the deduction date, not on the stock date used by
               // getPrddate.
               str += " AND MS.DEDUCT_DATE >=TO_DATE('" + idic["YEARMONTH"].Trim().Replace("'", "''") + "','YYYY-MM') ";
               str += " AND MS.DEDUCT_DATE < ADD_MONTHS(TO_DATE('" + idic["YEARMONTH"].Trim().Replace("'", "''") + "','YYYY-MM'),1) ";
           }

           if (str != string.Empty)
           {
               spm.Sql(str);
               // str is cleared so the next branch builds its own filter list. Without the reset,
               // this branch's filters would be repeated in the next branch's WHERE clause.
               str = string.Empty;
           }

           // Branch two covers assignment types 0 and 1 with ACCOUNT_MARK 1, measured from
           // D.ASSIGN_DATE, so type 1 lines can appear in both branches with different QTY values.
           // UNION removes rows identical in every column, so two lines with equal QTY, ids and
           // dealer count once.
           spm.Sql(" UNION SELECT NVL(ROUND(MS.DEDUCT_DATE - D.ASSIGN_DATE - " + prdrat + @" ,2),0) AS QTY,
                D.MAKE_CASH_TYPE_ID AS CASHTYPEID,
                D.CAR_ASSIGN_TYPE,
                V.CAR_SERIES_ID,
                V.BASE_SERIES_ID,
                V.PNAME,
                V.CAR_CONFIG_ID,
                O.DLR_ID
                FROM T_VE_BU_PUR_ORDER M,
                T_VE_BU_PUR_ORDER_D D,
                V_VE_BASE_CARTYPECONFIG V,
                T_MDM_ORG_DLR O,
                T_MDM_DLR_CAR_STORE CS,
                T_VE_BU_DLR_USABLE_AMOUNT_SNAP MS,
                T_VE_DB_PURCASH_TYPE T
                WHERE M.PUR_ORDER_ID=D.PUR_ORDER_ID
                AND D.PUR_STATUS<>'Z'
                AND D.CAR_CONFIG_ID=V.CAR_CONFIG_ID
                AND M.DLR_ID=O.DLR_ID
                AND D.VIN=CS.VIN
                AND D.PUR_ORDER_D_ID=MS.PUR_ORDER_D_ID
                AND D.MAKE_CASH_TYPE_ID=T.PURCASH_TYPE_ID
                AND T.ACCOUNT_MARK='1'
                AND D.CAR_ASSIGN_TYPE IN ('0','1')
               ");
           spm.Condition("SUPPLY_STATUS", " AND V.SUPPLY_STATUS=@SUPPLY_STATUS", DbDataType.VARCHAR);
           spm.Condition("IS_ENABLE", " AND F.IS_ENABLE=@IS_ENABLE", DbDataType.VARCHAR);
           // These filters are the same as branch one's, rebuilt from the same dictionary for this
           // SELECT.
           if (idic.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(idic["CAR_CONFIG_ID"]))
           {
               str += " AND V.CAR_CONFIG_ID IN (" + idic["CAR_CONFIG_ID"].Trim() + ") ";
           }
           if (idic.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(idic["CAR_BRAND_CODE"]))
           {
               str += " AND D.CAR_BRAND_CODE IN ('" + idic["CAR_BRAND_CODE"].Trim() + "') ";
           }
           if (idic.ContainsKey("CASHTYPEID") && !string.IsNullOrEmpty(idic["CASHTYPEID"]))
           {
               str += " AND D.MAKE_CASH_TYPE_ID IN (" + idic["CASHTYPEID"].Trim() + ") ";
           }
           if (idic.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(idic["DLR_ID"]))
           {
               str += StringHelper.GetQueryConditionUseOr(idic["DLR_ID"].Trim(), "O.DLR_ID", 600);

           }
           else
           {
               IDictionary<string, string> idics = new Dictionary<string, string>();
               idics["USER_ID"] = idic["USER_ID"];
               DCommonRule Dcomonr = new DCommonRule();
               string dlrid = Dcomonr.QueryUserDealer(idics);
               str += StringHelper.GetQueryConditionUseOr(dlrid, "O.DLR_ID", 600);
           }
           if (idic.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(idic["CAR_COLOR_ID"]))
           {
               str += " AND D.CAR_COLOR_ID IN (" + idic["CAR_COLOR_ID"].Trim() + ") ";
           }
           if (idic.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(idic["CAR_INCOLOR_ID"]))
           {
               str += " AND D.CAR_INCOLOR_ID IN (" + idic["CAR_INCOLOR_ID"].Trim() + ") ";
           }
           if (idic.ContainsKey("YEARMONTH") && !string.IsNullOrEmpty(idic["YEARMONTH"]))
           {
               str += " AND MS.DEDUCT_DATE >=TO_DATE('" + idic["YEARMONTH"].Trim().Replace("'", "''") + "','YYYY-MM') ";
               str += " AND MS.DEDUCT_DATE < ADD_MONTHS(TO_DATE('" + idic["YEARMONTH"].Trim().Replace("'", "''") + "','YYYY-MM'),1) ";
           }

           if (str != string.Empty)
           {
               spm.Sql(str);
               str = string.Empty;
           }

           // Branch three covers cash type '3' lines of any assignment type, measured from
           // MS.DFDLC_DATE. It does not join T_VE_DB_PURCASH_TYPE, so ACCOUNT_MARK plays no part
           // here.
           spm.Sql(" UNION SELECT NVL(ROUND(MS.DEDUCT_DATE - MS.DFDLC_DATE - " + prdrat + @" ,2),0) AS QTY,
                D.MAKE_CASH_TYPE_ID AS CASHTYPEID,
                D.CAR_ASSIGN_TYPE,
                V.CAR_SERIES_ID,
                V.BASE_SERIES_ID,
                V.PNAME,
                V.CAR_CONFIG_ID,
                O.DLR_ID
                FROM T_VE_BU_PUR_ORDER M,
                T_VE_BU_PUR_ORDER_D D,
                V_VE_BASE_CARTYPECONFIG V,
                T_MDM_ORG_DLR O,
                T_MDM_DLR_CAR_STORE CS,
                T_VE_BU_DLR_USABLE_AMOUNT_SNAP MS
                WHERE M.PUR_ORDER_ID=D.PUR_ORDER_ID
                AND D.PUR_STATUS<>'Z'
                AND D.CAR_CONFIG_ID=V.CAR_CONFIG_ID
                AND M.DLR_ID=O.DLR_ID
                AND D.VIN=CS.VIN
                AND D.PUR_ORDER_D_ID=MS.PUR_ORDER_D_ID  
                AND D.MAKE_CASH_TYPE_ID='3'
               ");
           spm.Condition("SUPPLY_STATUS", " AND V.SUPPLY_STATUS=@SUPPLY_STATUS", DbDataType.VARCHAR);
           spm.Condition("IS_ENABLE", " AND F.IS_ENABLE=@IS_ENABLE", DbDataType.VARCHAR);
           // The same filter set is built a third time for the last SELECT.
           if (idic.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(idic["CAR_CONFIG_ID"]))
           {
               str += " AND V.CAR_CONFIG_ID IN (" + idic["CAR_CONFIG_ID"].Trim() + ") ";
           }
           if (idic.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(idic["CAR_BRAND_CODE"]))
           {
               str += " AND D.CAR_BRAND_CODE IN ('" + idic["CAR_BRAND_CODE"].Trim() + "') ";
           }
           if (idic.ContainsKey("CASHTYPEID") && !string.IsNullOrEmpty(idic["CASHTYPEID"]))
           {
               str += " AND D.MAKE_CASH_TYPE_ID IN (" + idic["CASHTYPEID"].Trim() + ") ";
           }
           if (idic.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(idic["DLR_ID"]))
           {
               str += StringHelper.GetQueryConditionUseOr(idic["DLR_ID"].Trim(), "O.DLR_ID", 600);
           }
           else
           {
               IDictionary<string, string> idics = new Dictionary<string, string>();
               idics["USER_ID"] = idic["USER_ID"];
               DCommonRule Dcomonr = new DCommonRule();
               string dlrid = Dcomonr.QueryUserDealer(idics);
               str += StringHelper.GetQueryConditionUseOr(dlrid, "O.DLR_ID", 600);
           }
           if (idic.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(idic["CAR_COLOR_ID"]))
           {
               str += " AND D.CAR_COLOR_ID IN (" + idic["CAR_COLOR_ID"].Trim() + ") ";
           }
           if (idic.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(idic["CAR_INCOLOR_ID"]))
           {
               str += " AND D.CAR_INCOLOR_ID IN (" + idic["CAR_INCOLOR_ID"].Trim() + ") ";
           }
           if (idic.ContainsKey("YEARMONTH") && !string.IsNullOrEmpty(idic["YEARMONTH"]))
           {
               str += " AND MS.DEDUCT_DATE >=TO_DATE('" + idic["YEARMONTH"].Trim().Replace("'", "''") + "','YYYY-MM') ";
               str += " AND MS.DEDUCT_DATE < ADD_MONTHS(TO_DATE('" + idic["YEARMONTH"].Trim().Replace("'", "''") + "','YYYY-MM'),1) ";
           }

           // The last branch needs no reset because nothing is appended after it.
           if (str != string.Empty)
           {
               spm.Sql(str);
           }

           // The whole UNION runs as one statement with no ORDER BY, so row order is not defined.
           DataTable dr = spm.Query(idic);
           return dr;
       }

       /// <summary>
       /// 报表
       /// </summary>
       public DataTable getMoneyCar(IDictionary<string, string> idic)
       {
           // Builds the same three-branch UNION as getMoney with CARTYPEID in place of the series
           // columns. Its first branch has no purchase cash type join and no assignment type
           // limit, so it takes every line that has a deduction snapshot.
           idic = SafeInFilters(idic);
           string str = string.Empty;

           // Uses the code-2 allowance, the same as getMoney, with 1 as the default.
           string prdrat = GetDataValaue("2").Trim();//签收备车 
           if (prdrat == string.Empty) { prdrat = "1"; }

           SqlQueryParser spm = new SqlQueryParser();

           // CARTYPEID follows the rule in getPrddateCar and is keyed on the first host stock
           // date, while this method's month filter uses the deduction date.
           spm.Sql(@"SELECT NVL(ROUND(MS.DEDUCT_DATE - CS.FIRST_IN_HOSTSTOCK_DATE - " + prdrat + @" ,2),0) AS QTY,
                D.MAKE_CASH_TYPE_ID AS CASHTYPEID,
                D.CAR_ASSIGN_TYPE,                
                V.CAR_CONFIG_ID,
                O.DLR_ID,
                NVL((SELECT '1' FROM T_VE_DB_SALE_CARTYPE CT WHERE CT.SALE_CARTYPE_CLASS='1' 
                    AND CT.SALE_YEAR=TO_CHAR(CS.FIRST_IN_HOSTSTOCK_DATE,'YYYY')
                    AND CT.SALE_MONTH= TO_CHAR(CS.FIRST_IN_HOSTSTOCK_DATE,'MM')
                   AND CT.CAR_CONFIG_ID=V.CAR_CONFIG_ID
                   AND CT.CAR_COLOR_ID = D.CAR_COLOR_ID
                   AND CT.CAR_INCOLOR_ID= D.CAR_INCOLOR_ID  ),'3') CARTYPEID
                FROM T_VE_BU_PUR_ORDER M,
                T_VE_BU_PUR_ORDER_D D,
                V_VE_BASE_CARTYPECONFIG V,
                T_MDM_ORG_DLR O,
                T_MDM_DLR_CAR_STORE CS,
                T_VE_BU_DLR_USABLE_AMOUNT_SNAP MS
                WHERE M.PUR_ORDER_ID=D.PUR_ORDER_ID
                AND D.PUR_STATUS<>'Z'
                AND D.CAR_CONFIG_ID=V.CAR_CONFIG_ID
                AND M.DLR_ID=O.DLR_ID
                AND D.VIN=CS.VIN
                AND D.PUR_ORDER_D_ID=MS.PUR_ORDER_D_ID
               ");
           spm.Condition("SUPPLY_STATUS", " AND V.SUPPLY_STATUS=@SUPPLY_STATUS", DbDataType.VARCHAR);
           spm.Condition("IS_ENABLE", " AND F.IS_ENABLE=@IS_ENABLE", DbDataType.VARCHAR);
           // Filters are built the same way as in getMoney and are attached separately to each
           // branch.
           if (idic.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(idic["CAR_CONFIG_ID"]))
           {
               str += " AND V.CAR_CONFIG_ID IN (" + idic["CAR_CONFIG_ID"].Trim() + ") ";
           }
           if (idic.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(idic["CAR_BRAND_CODE"]))
           {
               str += " AND D.CAR_BRAND_CODE IN ('" + idic["CAR_BRAND_CODE"].Trim() + "') ";
           }
           if (idic.ContainsKey("CASHTYPEID") && !string.IsNullOrEmpty(idic["CASHTYPEID"]))
           {
               str += " AND D.MAKE_CASH_TYPE_ID IN (" + idic["CASHTYPEID"].Trim() + ") ";
           }
           if (idic.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(idic["DLR_ID"]))
           {
               str += StringHelper.GetQueryConditionUseOr(idic["DLR_ID"].Trim(), "O.DLR_ID", 600);

           }
           else
           {
               IDictionary<string, string> idics = new Dictionary<string, string>();
               idics["USER_ID"] = idic["USER_ID"];
               DCommonRule Dcomonr = new DCommonRule();
               string dlrid = Dcomonr.QueryUserDealer(idics);
               str += StringHelper.GetQueryConditionUseOr(dlrid, "O.DLR_ID", 600);
           }
           if (idic.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(idic["CAR_COLOR_ID"]))
           {
               str += " AND D.CAR_COLOR_ID IN (" + idic["CAR_COLOR_ID"].Trim() + ") ";
           }
           if (idic.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(idic["CAR_INCOLOR_ID"]))
           {
               str += " AND D.CAR_INCOLOR_ID IN (" + idic["CAR_INCOLOR_ID"].Trim() + ") ";
           }
           if (idic.ContainsKey("YEARMONTH") && !string.IsNullOrEmpty(idic["YEARMONTH"]))
           {
               str += " AND MS.DEDUCT_DATE >=TO_DATE('" + idic["YEARMONTH"].Trim().Replace("'", "''") + "','YYYY-MM') ";
               str += " AND MS.DEDUCT_DATE < ADD_MONTHS(TO_DATE('" + idic["YEARMONTH"].Trim().Replace("'", "''") + "','YYYY-MM'),1) ";
           }

           if (str != string.Empty)
           {
               spm.Sql(str);
               // Cleared so the second branch starts its own filter text.
               str = string.Empty;
           }

           // Branch two matches getMoney's second branch: assignment types 0 and 1 with
           // ACCOUNT_MARK 1, measured from ASSIGN_DATE. Type 1 lines can overlap with the wider
           // first branch, and UNION merges only rows that are fully identical.
           spm.Sql(" UNION SELECT NVL(ROUND(MS.DEDUCT_DATE - D.ASSIGN_DATE - " + prdrat + @" ,2),0) AS QTY,
                D.MAKE_CASH_TYPE_ID AS CASHTYPEID,
                D.CAR_ASSIGN_TYPE,                
                V.CAR_CONFIG_ID,
                O.DLR_ID,
                NVL((SELECT '1' FROM T_VE_DB_SALE_CARTYPE CT WHERE CT.SALE_CARTYPE_CLASS='1' 
                    AND CT.SALE_YEAR=TO_CHAR(CS.FIRST_IN_HOSTSTOCK_DATE,'YYYY')
                    AND CT.SALE_MONTH= TO_CHAR(CS.FIRST_IN_HOSTSTOCK_DATE,'MM')
                   AND CT.CAR_CONFIG_ID=V.CAR_CONFIG_ID
                   AND CT.CAR_COLOR_ID = D.CAR_COLOR_ID
                   AND CT.CAR_INCOLOR_ID= D.CAR_INCOLOR_ID  ),'3') CARTYPEID
                FROM T_VE_BU_PUR_ORDER M,
                T_VE_BU_PUR_ORDER_D D,
                V_VE_BASE_CARTYPECONFIG V,
                T_MDM_ORG_DLR O,
                T_MDM_DLR_CAR_STORE CS,
                T_VE_BU_DLR_USABLE_AMOUNT_SNAP MS,
                T_VE_DB_PURCASH_TYPE T
                WHERE M.PUR_ORDER_ID=D.PUR_ORDER_ID
                AND D.PUR_STATUS<>'Z'
                AND D.CAR_CONFIG_ID=V.CAR_CONFIG_ID
                AND M.DLR_ID=O.DLR_ID
                AND D.VIN=CS.VIN
                AND D.PUR_ORDER_D_ID=MS.PUR_ORDER_D_ID
                AND D.MAKE_CASH_TYPE_ID=T.PURCASH_TYPE_ID
                AND T.ACCOUNT_MARK='1'
                AND D.CAR_ASSIGN_TYPE IN ('0','1')
               ");
           spm.Condition("SUPPLY_STATUS", " AND V.SUPPLY_STATUS=@SUPPLY_STATUS", DbDataType.VARCHAR);
           spm.Condition("IS_ENABLE", " AND F.IS_ENABLE=@IS_ENABLE", DbDataType.VARCHAR);
           // Rebuilt for branch two from the same dictionary.
           if (idic.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(idic["CAR_CONFIG_ID"]))
           {
               str += " AND V.CAR_CONFIG_ID IN (" + idic["CAR_CONFIG_ID"].Trim() + ") ";
           }
           if (idic.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(idic["CAR_BRAND_CODE"]))
           {
               str += " AND D.CAR_BRAND_CODE IN ('" + idic["CAR_BRAND_CODE"].Trim() + "') ";
           }
           if (idic.ContainsKey("CASHTYPEID") && !string.IsNullOrEmpty(idic["CASHTYPEID"]))
           {
               str += " AND D.MAKE_CASH_TYPE_ID IN (" + idic["CASHTYPEID"].Trim() + ") ";
           }
           if (idic.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(idic["DLR_ID"]))
           {
               str += StringHelper.GetQueryConditionUseOr(idic["DLR_ID"].Trim(), "O.DLR_ID", 600);

           }
           else
           {
               IDictionary<string, string> idics = new Dictionary<string, string>();
               idics["USER_ID"] = idic["USER_ID"];
               DCommonRule Dcomonr = new DCommonRule();
               string dlrid = Dcomonr.QueryUserDealer(idics);
               str += StringHelper.GetQueryConditionUseOr(dlrid, "O.DLR_ID", 600);
           }
           if (idic.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(idic["CAR_COLOR_ID"]))
           {
               str += " AND D.CAR_COLOR_ID IN (" + idic["CAR_COLOR_ID"].Trim() + ") ";
           }
           if (idic.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(idic["CAR_INCOLOR_ID"]))
           {
               str += " AND D.CAR_INCOLOR_ID IN (" + idic["CAR_INCOLOR_ID"].Trim() + ") ";
           }
           if (idic.ContainsKey("YEARMONTH") && !string.IsNullOrEmpty(idic["YEARMONTH"]))
           {
               str += " AND MS.DEDUCT_DATE >=TO_DATE('" + idic["YEARMONTH"].Trim().Replace("'", "''") + "','YYYY-MM') ";
               str += " AND MS.DEDUCT_DATE < ADD_MONTHS(TO_DATE('" + idic["YEARMONTH"].Trim().Replace("'", "''") + "','YYYY-MM'),1) ";
           }

           if (str != string.Empty)
           {
               spm.Sql(str);
               str = string.Empty;
           }

           // Branch three covers cash type '3' lines measured from MS.DFDLC_DATE, without the
           // purchase cash type join.
           spm.Sql(" UNION SELECT NVL(ROUND(MS.DEDUCT_DATE - MS.DFDLC_DATE - " + prdrat + @" ,2),0) AS QTY,
                D.MAKE_CASH_TYPE_ID AS CASHTYPEID,
                D.CAR_ASSIGN_TYPE,                
                V.CAR_CONFIG_ID,
                O.DLR_ID,
                NVL((SELECT '1' FROM T_VE_DB_SALE_CARTYPE CT WHERE CT.SALE_CARTYPE_CLASS='1' 
                    AND CT.SALE_YEAR=TO_CHAR(CS.FIRST_IN_HOSTSTOCK_DATE,'YYYY')
                    AND CT.SALE_MONTH= TO_CHAR(CS.FIRST_IN_HOSTSTOCK_DATE,'MM')
                   AND CT.CAR_CONFIG_ID=V.CAR_CONFIG_ID
                   AND CT.CAR_COLOR_ID = D.CAR_COLOR_ID
                   AND CT.CAR_INCOLOR_ID= D.CAR_INCOLOR_ID  ),'3') CARTYPEID
                FROM T_VE_BU_PUR_ORDER M,
                T_VE_BU_PUR_ORDER_D D,
                V_VE_BASE_CARTYPECONFIG V,
                T_MDM_ORG_DLR O,
                T_MDM_DLR_CAR_STORE CS,
                T_VE_BU_DLR_USABLE_AMOUNT_SNAP MS
                WHERE M.PUR_ORDER_ID=D.PUR_ORDER_ID
                AND D.PUR_STATUS<>'Z'
                AND D.CAR_CONFIG_ID=V.CAR_CONFIG_ID
                AND M.DLR_ID=O.DLR_ID
                AND D.VIN=CS.VIN
                AND D.PUR_ORDER_D_ID=MS.PUR_ORDER_D_ID   
                AND D.MAKE_CASH_TYPE_ID='3'
               ");
           spm.Condition("SUPPLY_STATUS", " AND V.SUPPLY_STATUS=@SUPPLY_STATUS", DbDataType.VARCHAR);
           spm.Condition("IS_ENABLE", " AND F.IS_ENABLE=@IS_ENABLE", DbDataType.VARCHAR);
           // Rebuilt for branch three; nothing follows it, so no reset is needed afterwards.
           if (idic.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(idic["CAR_CONFIG_ID"]))
           {
               str += " AND V.CAR_CONFIG_ID IN (" + idic["CAR_CONFIG_ID"].Trim() + ") ";
           }
           if (idic.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(idic["CAR_BRAND_CODE"]))
           {
               str += " AND D.CAR_BRAND_CODE IN ('" + idic["CAR_BRAND_CODE"].Trim() + "') ";
           }
           if (idic.ContainsKey("CASHTYPEID") && !string.IsNullOrEmpty(idic["CASHTYPEID"]))
           {
               str += " AND D.MAKE_CASH_TYPE_ID IN (" + idic["CASHTYPEID"].Trim() + ") ";
           }
           if (idic.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(idic["DLR_ID"]))
           {
               str += StringHelper.GetQueryConditionUseOr(idic["DLR_ID"].Trim(), "O.DLR_ID", 600);

           }
           else
           {
               IDictionary<string, string> idics = new Dictionary<string, string>();
               idics["USER_ID"] = idic["USER_ID"];
               DCommonRule Dcomonr = new DCommonRule();
               string dlrid = Dcomonr.QueryUserDealer(idics);
               str += StringHelper.GetQueryConditionUseOr(dlrid, "O.DLR_ID", 600);
           }
           if (idic.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(idic["CAR_COLOR_ID"]))
           {
               str += " AND D.CAR_COLOR_ID IN (" + idic["CAR_COLOR_ID"].Trim() + ") ";
           }
           if (idic.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(idic["CAR_INCOLOR_ID"]))
           {
               str += " AND D.CAR_INCOLOR_ID IN (" + idic["CAR_INCOLOR_ID"].Trim() + ") ";
           }
           if (idic.ContainsKey("YEARMONTH") && !string.IsNullOrEmpty(idic["YEARMONTH"]))
           {
               str += " AND MS.DEDUCT_DATE >=TO_DATE('" + idic["YEARMONTH"].Trim().Replace("'", "''") + "','YYYY-MM') ";
               str += " AND MS.DEDUCT_DATE < ADD_MONTHS(TO_DATE('" + idic["YEARMONTH"].Trim().Replace("'", "''") + "','YYYY-MM'),1) ";
           }

           if (str != string.Empty)
           {
               spm.Sql(str);
           }

           DataTable dr = spm.Query(idic);
           return dr;
       }

       /// <summary>
       /// 代理商反馈
       /// </summary>
       public DataTable getDLRCheck(IDictionary<string, string> idic)
       {
           // QTY is the days from the feedback date of the type 1 delivery time detail to
           // D.RECEIVE_DATE, minus the code-3 allowance.
           idic = SafeInFilters(idic);
           string str = string.Empty;

           // The default 0 leaves the raw gap: a receipt 2 days after the feedback date gives QTY
           // 2.
           string prdrat = GetDataValaue("3").Trim();
           if (prdrat == string.Empty) { prdrat = "0"; }

           SqlQueryParser spm = new SqlQueryParser();

           // Delivery time rows are joined through LINK_ORDER_ID to the order line id, so a line
           // with several type 1 feedback details yields one row per detail. The VIN join to the
           // store table still applies, so lines without a store record are left out.
           spm.Sql(@"SELECT NVL(ROUND(D.RECEIVE_DATE - DTD.FEEDBACK_DATE - " + prdrat + @" ,2),0) AS QTY,
                D.MAKE_CASH_TYPE_ID AS CASHTYPEID,
                D.CAR_ASSIGN_TYPE,
                V.CAR_SERIES_ID,
                V.BASE_SERIES_ID,
                V.PNAME,
                V.CAR_CONFIG_ID,
                O.DLR_ID
                FROM T_VE_BU_PUR_ORDER M,
                T_VE_BU_PUR_ORDER_D D,
                V_VE_BASE_CARTYPECONFIG V,
                T_MDM_ORG_DLR O,
                T_MDM_DLR_CAR_STORE CS,
                T_VE_BU_DELIVERY_TIME DT, T_VE_BU_DELIVERY_TIME_D DTD
                WHERE M.PUR_ORDER_ID=D.PUR_ORDER_ID
                AND D.PUR_STATUS<>'Z'
                AND D.CAR_CONFIG_ID=V.CAR_CONFIG_ID
                AND M.DLR_ID=O.DLR_ID
                AND D.VIN=CS.VIN
                AND DT.DELIVERY_TIME_ID = DTD.DELIVERY_TIME_ID
               AND DTD.BACK_TIME_TYPE = '1'
               AND DT.LINK_ORDER_ID=D.PUR_ORDER_D_ID
               ");
           spm.Condition("SUPPLY_STATUS", " AND V.SUPPLY_STATUS=@SUPPLY_STATUS", DbDataType.VARCHAR);
           spm.Condition("IS_ENABLE", " AND F.IS_ENABLE=@IS_ENABLE", DbDataType.VARCHAR);
           // List filters are built the same way as in the other reports, after SafeInFilters
           // quoting.
           if (idic.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(idic["CAR_CONFIG_ID"]))
           {
               str += " AND V.CAR_CONFIG_ID IN (" + idic["CAR_CONFIG_ID"].Trim() + ") ";
           }
           if (idic.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(idic["CAR_BRAND_CODE"]))
           {
               str += " AND D.CAR_BRAND_CODE IN ('" + idic["CAR_BRAND_CODE"].Trim() + "') ";
           }
           if (idic.ContainsKey("CASHTYPEID") && !string.IsNullOrEmpty(idic["CASHTYPEID"]))
           {
               str += " AND D.MAKE_CASH_TYPE_ID IN (" + idic["CASHTYPEID"].Trim() + ") ";
           }
           if (idic.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(idic["DLR_ID"]))
           {
               str += StringHelper.GetQueryConditionUseOr(idic["DLR_ID"].Trim(), "O.DLR_ID", 600);

           }
           else
           {
               IDictionary<string, string> idics = new Dictionary<string, string>();
               idics["USER_ID"] = idic["USER_ID"];
               DCommonRule Dcomonr = new DCommonRule();
               string dlrid = Dcomonr.QueryUserDealer(idics);
               str += StringHelper.GetQueryConditionUseOr(dlrid, "O.DLR_ID", 600);
           }
           if (idic.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(idic["CAR_COLOR_ID"]))
           {
               str += " AND D.CAR_COLOR_ID IN (" + idic["CAR_COLOR_ID"].Trim() + ") ";
           }
           if (idic.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(idic["CAR_INCOLOR_ID"]))
           {
               str += " AND D.CAR_INCOLOR_ID IN (" + idic["CAR_INCOLOR_ID"].Trim() + ") ";
           }
           if (idic.ContainsKey("YEARMONTH") && !string.IsNullOrEmpty(idic["YEARMONTH"]))
           {
               // Here the month window applies to the receipt date.
               str += " AND D.RECEIVE_DATE >=TO_DATE('" + idic["YEARMONTH"].Trim().Replace("'", "''") + "','YYYY-MM') ";
               str += " AND D.RECEIVE_DATE < ADD_MONTHS(TO_DATE('" + idic["YEARMONTH"].Trim().Replace("'", "''") + "','YYYY-MM'),1) ";
           }

           if (str != string.Empty)
           {
               spm.Sql(str);
           }

           DataTable dr = spm.Query(idic);
           return dr;
       }

       /// <summary>
       /// 代理商反馈
       /// </summary>
       public DataTable getDLRCheckCar(IDictionary<string, string> idic)
       {
           // Returns getDLRCheck's rows with CARTYPEID in place of the series columns, using the
           // same code-3 allowance and filters.
           idic = SafeInFilters(idic);
           string str = string.Empty;

           string prdrat = GetDataValaue("3").Trim();
           if (prdrat == string.Empty) { prdrat = "0"; }

           SqlQueryParser spm = new SqlQueryParser();

           // CARTYPEID follows the same lookup as in the other Car methods, keyed on the first
           // host stock date even though the month filter here uses the receipt date.
           spm.Sql(@"SELECT NVL(ROUND(D.RECEIVE_DATE - DTD.FEEDBACK_DATE - " + prdrat + @" ,2),0) AS QTY,
                D.MAKE_CASH_TYPE_ID AS CASHTYPEID,
                D.CAR_ASSIGN_TYPE,               
                V.CAR_CONFIG_ID,
                O.DLR_ID,
                NVL((SELECT '1' FROM T_VE_DB_SALE_CARTYPE CT WHERE CT.SALE_CARTYPE_CLASS='1' 
                    AND CT.SALE_YEAR=TO_CHAR(CS.FIRST_IN_HOSTSTOCK_DATE,'YYYY')
                    AND CT.SALE_MONTH= TO_CHAR(CS.FIRST_IN_HOSTSTOCK_DATE,'MM')
                    AND CT.CAR_CONFIG_ID=V.CAR_CONFIG_ID
                    AND CT.CAR_COLOR_ID = D.CAR_COLOR_ID
                    AND CT.CAR_INCOLOR_ID= D.CAR_INCOLOR_ID  ),'3') CARTYPEID
                FROM T_VE_BU_PUR_ORDER M,
                T_VE_BU_PUR_ORDER_D D,
                V_VE_BASE_CARTYPECONFIG V,
                T_MDM_ORG_DLR O,
                T_MDM_DLR_CAR_STORE CS,
                T_VE_BU_DELIVERY_TIME DT, T_VE_BU_DELIVERY_TIME_D DTD
                WHERE M.PUR_ORDER_ID=D.PUR_ORDER_ID
                AND D.PUR_STATUS<>'Z'
                AND D.CAR_CONFIG_ID=V.CAR_CONFIG_ID
                AND M.DLR_ID=O.DLR_ID
                AND D.VIN=CS.VIN
                AND DT.DELIVERY_TIME_ID = DTD.DELIVERY_TIME_ID
               AND DTD.BACK_TIME_TYPE = '1'
               AND DT.LINK_ORDER_ID=D.PUR_ORDER_D_ID
               ");
           spm.Condition("SUPPLY_STATUS", " AND V.SUPPLY_STATUS=@SUPPLY_STATUS", DbDataType.VARCHAR);
           spm.Condition("IS_ENABLE", " AND F.IS_ENABLE=@IS_ENABLE", DbDataType.VARCHAR);
           if (idic.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(idic["CAR_CONFIG_ID"]))
           {
               str += " AND V.CAR_CONFIG_ID IN (" + idic["CAR_CONFIG_ID"].Trim() + ") ";
           }
           if (idic.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(idic["CAR_BRAND_CODE"]))
           {
               str += " AND D.CAR_BRAND_CODE IN ('" + idic["CAR_BRAND_CODE"].Trim() + "') ";
           }
           if (idic.ContainsKey("CASHTYPEID") && !string.IsNullOrEmpty(idic["CASHTYPEID"]))
           {
               str += " AND D.MAKE_CASH_TYPE_ID IN (" + idic["CASHTYPEID"].Trim() + ") ";
           }
           // The dealer restriction matches every other report: an explicit DLR_ID, or the user's
           // dealers via USER_ID.
           if (idic.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(idic["DLR_ID"]))
           {
               str += StringHelper.GetQueryConditionUseOr(idic["DLR_ID"].Trim(), "O.DLR_ID", 600);

           }
           else
           {
               IDictionary<string, string> idics = new Dictionary<string, string>();
               idics["USER_ID"] = idic["USER_ID"];
               DCommonRule Dcomonr = new DCommonRule();
               string dlrid = Dcomonr.QueryUserDealer(idics);
               str += StringHelper.GetQueryConditionUseOr(dlrid, "O.DLR_ID", 600);
           }
           if (idic.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(idic["CAR_COLOR_ID"]))
           {
               str += " AND D.CAR_COLOR_ID IN (" + idic["CAR_COLOR_ID"].Trim() + ") ";
           }
           if (idic.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(idic["CAR_INCOLOR_ID"]))
           {
               str += " AND D.CAR_INCOLOR_ID IN (" + idic["CAR_INCOLOR_ID"].Trim() + ") ";
           }
           if (idic.ContainsKey("YEARMONTH") && !string.IsNullOrEmpty(idic["YEARMONTH"]))
           {
               // Keeps receipts from the first day of the YYYY-MM month up to, but not including,
               // the first day of the next month.
               str += " AND D.RECEIVE_DATE >=TO_DATE('" + idic["YEARMONTH"].Trim().Replace("'", "''") + "','YYYY-MM') ";
               str += " AND D.RECEIVE_DATE < ADD_MONTHS(TO_DATE('" + idic["YEARMONTH"].Trim().Replace("'", "''") + "','YYYY-MM'),1) ";
           }

           if (str != string.Empty)
           {
               spm.Sql(str);
           }

           DataTable dr = spm.Query(idic);
           return dr;
       }
    }
}
