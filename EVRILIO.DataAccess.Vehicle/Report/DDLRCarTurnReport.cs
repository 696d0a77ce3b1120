/*
 * Builds Oracle report queries over dealer vehicle swaps, where a new purchase-order detail row
 * points through SOURCE_PUR_ORDER_D_ID at the detail row it replaced. Each public method starts a
 * fresh SqlQueryParser, appends a fixed join as SQL text, then appends filter fragments in order
 * and runs the query with the caller's dictionary as parameter source. One method counts swaps
 * grouped by region, dealer and series; the other two list each swap with its new and replaced
 * car, config, colors and order, one as a paged result and one with Chinese column names for
 * export. Caller-supplied IN lists are pasted into the SQL only after passing CheckInList, and
 * when no DLR_ID is given the dealer filter comes from the user's dealer list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.DataAccess.Common;
using EVRILIO.DataAccess.Vehicle.BaseData;
using EVRILIO.Tools;
using VELTALIX.TEC.Data.Data2;


namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// 经销商车辆置换（整车）报表
    /// </summary>
    public class DDLRCarTurnReport
    {
        /// <summary>
        /// 经销商车辆置换（整车）报表
        /// </summary>
        public DataTable QueryDLRCarTurnReport_BaseSeries(IDictionary<string, string> idic)
        {
            // A new parser is created per call, so no SQL text or parameter state is shared
            // between calls or between methods.
            SqlQueryParser parser = new SqlQueryParser();
            // The inner query yields one row per new detail line, and the outer COUNT(1) gives how
            // many swapped detail lines fall in each brand, region, dealer, series and base series
            // group. OM and OD are joined only so that a row is kept when its
            // SOURCE_PUR_ORDER_D_ID matches an existing detail of an existing order; none of their
            // columns are selected. ORG_TYPE '1' or '3' limits which dealer organisations are
            // counted.
            parser.Sql(@"SELECT CAR_BRAND_CN,
       AREA_NAME,
       BIG_AREA_NAME,
       SMALL_AREA_NAME,
       PROVINCE_NAME,
       CITY_NAME,
       DLR_SHORT_NAME,
       CAR_SERIES_CNCODE,
       BASE_SERIES_CNCODE,
       COUNT(1) QTY
  FROM (SELECT CC.CAR_BRAND_CN,
               N.AREA_NAME,
               N.BIG_AREA_NAME,
               N.SMALL_AREA_NAME,
               N.PROVINCE_NAME,
               N.CITY_NAME,
               N.DLR_SHORT_NAME,
               CC.CAR_SERIES_CNCODE,
               CC.BASE_SERIES_CNCODE,
               D.PUR_ORDER_D_ID
          FROM T_VE_BU_PUR_ORDER            M, /*新采购单*/
               T_VE_BU_PUR_ORDER_D          D, /*新采购子单*/
               T_VE_BU_PUR_ORDER            OM,
               T_VE_BU_PUR_ORDER_D          OD,
               T_MDM_DLR_CAR                C,
               V_VE_BASE_CARTYPECONFIGCOLOR CC, /*车型配置视图*/
                  V_CYVATRA_DLR_ORG_VE               N
         WHERE M.PUR_ORDER_ID = D.PUR_ORDER_ID
           AND D.CAR_ID = C.CAR_ID
           AND N.ORG_TYPE  IN ('1','3')
           AND D.CAR_CONFIG_ID = CC.CAR_CONFIG_ID
           AND D.CAR_COLOR_ID = CC.CAR_COLOR_ID
           AND D.CAR_INCOLOR_ID = CC.CAR_INCOLOR_ID
           AND M.DLR_ID = N.DLR_ID
           AND OM.PUR_ORDER_ID = OD.PUR_ORDER_ID
           AND D.SOURCE_PUR_ORDER_D_ID = OD.PUR_ORDER_D_ID
                        ");
            // Keyed fragments name the dictionary entry that supplies their parameter; the value
            // is bound as NVarChar text and turned into a date by TO_DATE in the database.
            parser.Sql("TRUN_DATE_START", "           AND D.CREATED_DATE >= TO_DATE(@TRUN_DATE_START, 'YYYY-MM-DD HH24:MI:SS')", DbDataType.NVarChar);
            // Adding 1 to an Oracle date adds one day, so an end value at midnight of a day keeps
            // every row created during that day and stops before the next midnight.
            parser.Sql("TRUN_DATE_END", "           AND D.CREATED_DATE < TO_DATE(@TRUN_DATE_END, 'YYYY-MM-DD HH24:MI:SS')+1", DbDataType.NVarChar);
            parser.Sql("OUT_CONFIRIM_DATE_START", "           AND D.OUT_CONFIRIM_DATE >= TO_DATE(@OUT_CONFIRIM_DATE_START, 'YYYY-MM-DD HH24:MI:SS')", DbDataType.NVarChar);
            parser.Sql("OUT_CONFIRIM_DATE_END", "           AND D.OUT_CONFIRIM_DATE < TO_DATE(@OUT_CONFIRIM_DATE_END, 'YYYY-MM-DD HH24:MI:SS')+1", DbDataType.NVarChar);
            // The key check keeps the indexer from throwing on a missing entry, and an empty value
            // skips this filter entirely.
            if (idic.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(idic["CAR_CONFIG_ID"]))
            {
                // GetQueryConditionUseOr gets the raw value and the column name, and its output
                // goes straight into the SQL text.
                parser.Sql(StringHelper.GetQueryConditionUseOr(idic["CAR_CONFIG_ID"], "D.CAR_CONFIG_ID"));
            }
            if (idic.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(idic["CAR_COLOR_ID"]))
            {
                // Colors are matched on CC, which the join already ties to D's color, so this
                // selects the same rows as a filter on D would.
                parser.Sql(StringHelper.GetQueryConditionUseOr(idic["CAR_COLOR_ID"], " CC.CAR_COLOR_ID"));
            }
            if (idic.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(idic["CAR_INCOLOR_ID"]))
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(idic["CAR_INCOLOR_ID"], "CC.CAR_INCOLOR_ID"));
            }
            if (idic.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(idic["DLR_ID"]))
            {
                // An explicit DLR_ID replaces the user's dealer scope instead of narrowing it.
                parser.Sql(StringHelper.GetQueryConditionUseOr(idic["DLR_ID"], "M.DLR_ID"));
            }
            else
            {
                // With no usable DLR_ID the query is limited to dealers returned by
                // QueryUserDealer for USER_ID, so USER_ID must then be in the dictionary or the
                // indexer throws KeyNotFoundException.
                IDictionary<string, string> dic = new Dictionary<string, string>();
                dic["USER_ID"] = idic["USER_ID"];
                DCommonRule drule = new DCommonRule();
                string dealerlist = drule.QueryUserDealer(dic);
                parser.Sql(StringHelper.GetQueryConditionUseOr(dealerlist, "M.DLR_ID"));
            }
            parser.Sql("CAR_BRAND_CODE", "           AND CC.CAR_BRAND_CODE IN (@CAR_BRAND_CODE)", DbDataType.NVarChar);
            // Closes the inner subquery; every WHERE fragment must be appended before this line,
            // and the GROUP BY that follows refers to the subquery's column names.
            parser.Sql(")");
            // Grouping lists every non-aggregate column, as Oracle requires; ordering starts at
            // AREA_NAME, so brand is not a sort key.
            parser.Sql(@" GROUP BY CAR_BRAND_CN,
                                  AREA_NAME,
                                  BIG_AREA_NAME,
                                  SMALL_AREA_NAME,
                                  PROVINCE_NAME,
                                  CITY_NAME,
                                  DLR_SHORT_NAME,
                                  CAR_SERIES_CNCODE,
                                  BASE_SERIES_CNCODE
                          ORDER BY AREA_NAME,
                                  BIG_AREA_NAME,
                                  SMALL_AREA_NAME,
                                  PROVINCE_NAME,
                                  CITY_NAME,
                                  DLR_SHORT_NAME,
                                  CAR_SERIES_CNCODE,
                                  BASE_SERIES_CNCODE
                        ");
            // Runs the built SQL with idic as the parameter source and returns all grouped rows in
            // one table.
            return parser.Query(idic);
        }


        /// <summary>
        /// 经销商车辆置换（整车）报表
        /// </summary>
        public IDictionary<string, object> QueryDLRCarTurnReport(IDictionary<string, string> dicParam)
        {
            SqlQueryParser parser = new SqlQueryParser();
            // Joins each new detail D to the detail DD it replaced through SOURCE_PUR_ORDER_D_ID
            // and requires both orders to belong to the same dealer. Car, config, color and
            // interior color tables are each joined twice, the plain alias for the new line and
            // the O-prefixed alias for the replaced one. All joins are inner, so a swap whose old
            // or new car, config or color has no matching row is left out.
            parser.Sql(@"SELECT M.DLR_ID,
                                           D.PUR_ORDER_D_ID,
                                          O.CAR_BRAND_CN,
                                            O.AREA_NAME,
                                            O.BIG_AREA_NAME,
                                            O.SMALL_AREA_NAME,
                                            O.PROVINCE_NAME,
                                            O.CITY_NAME,
                                            O.DLR_SHORT_NAME ORG_NAME,
                                           M.PUR_ORDER_CODE,
                                           CC.CAR_CONFIG_CODE,
                                           CC.CAR_CONFIG_ID,
                                           CC.SMALL_CAR_TYPE_CN,
                                           D.CAR_COLOR_ID,
                                           CR.CAR_COLOR_NAME AS COLOR_NAME,
                                           D.CAR_INCOLOR_ID,
                                           ICR.CAR_INCOLOR_NAME AS IN_COLOR_NAME,
                                           C.VIN,
                                           OC.VIN AS OLD_VIN,
                                           OCC.CAR_CONFIG_ID AS OLD_CAR_CONFIG_ID,
                                           OCC.SMALL_CAR_TYPE_CN AS OLD_SMALL_CAR_TYPE_CN,
                                           DD.CAR_COLOR_ID AS OLD_CAR_COLOR_ID,
                                           OCR.CAR_COLOR_NAME AS OLD_COLOR_NAME,
                                           OICR.CAR_INCOLOR_NAME AS OLD_INCOLOR_NAME,
                                           DD.CAR_INCOLOR_ID AS OLD_CAR_IN_COLOR_ID,
                                           TO_CHAR(C.PRODUCE_DATE, 'YYYY-MM-DD') AS PRODUCE_DATE, /*受入预定日期*/
                                           TO_CHAR(D.CREATED_DATE, 'YYYY-MM-DD hh24:mi:ss') AS TRUN_DATE, /*置换日期*/
                                           MM.PUR_ORDER_CODE OLD_PUR_ORDER_CODE,
                                           OCC.CAR_CONFIG_CODE AS OLD_CAR_CONFIG_CODE,
                                           TO_CHAR(OC.PRODUCE_DATE, 'YYYY-MM-DD') AS OLD_PRODUCE_DATE, /*原收入预定日期*/
                                           TO_CHAR(MM.CONFIR_DATE, 'YYYY-MM-DD') AS OLD_OUT_CONFIRIM_DATE /*确认日期*/
                                            FROM T_VE_BU_PUR_ORDER       M, /*新采购单*/
                                                T_VE_BU_PUR_ORDER_D     D, /*新采购子单*/
                                                T_VE_BU_PUR_ORDER       MM, /*原采购单*/
                                                T_VE_BU_PUR_ORDER_D     DD, /*原采购子单*/
                                                T_MDM_DLR_CAR           C,
                                                V_VE_BASE_CARTYPECONFIG CC, /*车型配置视图*/
                                                T_MDM_DLR_CAR           OC,
                                                V_VE_BASE_CARTYPECONFIG OCC,
                                                T_MDM_CAR_COLOR         CR,
                                                T_MDM_CAR_COLOR         OCR,
                                                T_MDM_CAR_INCOLOR       ICR,
                                                T_MDM_CAR_INCOLOR       OICR,
                                                 V_CYVATRA_DLR_ORG_VE    O
                                            WHERE M.PUR_ORDER_ID = D.PUR_ORDER_ID
                                            AND MM.PUR_ORDER_ID = DD.PUR_ORDER_ID
                                            AND M.DLR_ID = MM.DLR_ID
                                            AND D.SOURCE_PUR_ORDER_D_ID = DD.PUR_ORDER_D_ID
                                            AND D.CAR_ID = C.CAR_ID
                                            AND DD.CAR_ID = OC.CAR_ID
                                            AND  M.DLR_ID=O.DLR_ID
                                            AND O.ORG_TYPE IN ('1','3')
                                            AND D.CAR_CONFIG_ID = CC.CAR_CONFIG_ID
                                            AND DD.CAR_CONFIG_ID = OCC.CAR_CONFIG_ID
                                            AND D.CAR_COLOR_ID = CR.CAR_COLOR_ID
                                            AND DD.CAR_COLOR_ID = OCR.CAR_COLOR_ID
                                            AND D.CAR_INCOLOR_ID = ICR.CAR_INCOLOR_ID
                                            AND DD.CAR_INCOLOR_ID = OICR.CAR_INCOLOR_ID     
                        ");
            parser.Sql("TRUN_DATE_START", "                    AND D.CREATED_DATE>=TO_DATE(@TRUN_DATE_START,'YYYY-MM-DD HH24:MI:SS')", DbDataType.NVarChar);
            parser.Sql("TRUN_DATE_END", "                    AND D.CREATED_DATE<TO_DATE(@TRUN_DATE_END,'YYYY-MM-DD HH24:MI:SS')+1", DbDataType.NVarChar);
            // Matches the replaced car's VIN by the value entered, with the Right percent-sign
            // style.
            parser.Like("OLDVIN", "                    AND OC.VIN LIKE @OLDVIN   ", PercentSignStyle.Right);
            // Here brand is filtered on the organisation view O and inserted as a literal IN list,
            // not a bound parameter, so the value must pass CheckInList, e.g. '01','02' or 1,2.
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && dicParam["CAR_BRAND_CODE"].ToString().Trim() != "")
            {
                parser.Sql("   AND O.CAR_BRAND_CODE IN (   " + CheckInList(dicParam["CAR_BRAND_CODE"].ToString()) + "    ) ");
            }
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && dicParam["CAR_CONFIG_ID"].ToString().Trim() != "")
            {
                // Config filter is built by the same OR helper as in the grouped report, on CC.
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "CC.CAR_CONFIG_ID"));
            }
            if (dicParam.ContainsKey("CAR_COLOR_ID") && dicParam["CAR_COLOR_ID"].ToString().Trim() != "")
            {
                // Color and interior color filters act on D, the car after the swap, not on the
                // replaced car DD.
                parser.Sql("   AND D.CAR_COLOR_ID IN (   " + CheckInList(dicParam["CAR_COLOR_ID"].ToString()) + "   ) ");
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && dicParam["CAR_INCOLOR_ID"].ToString().Trim() != "")
            {
                parser.Sql("   AND D.CAR_INCOLOR_ID IN (   " + CheckInList(dicParam["CAR_INCOLOR_ID"].ToString()) + "    ) ");
            }
            parser.Like("VIN", "                    AND  C.VIN LIKE @VIN     ", PercentSignStyle.Right);
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "M.DLR_ID"));
            }
            else
            {
                // Same dealer scoping as the grouped report; USER_ID must be present whenever
                // DLR_ID is absent or empty.
                IDictionary<string, string> dic = new Dictionary<string, string>();
                dic["USER_ID"] = dicParam["USER_ID"];
                DCommonRule drule = new DCommonRule();
                string dealerlist = drule.QueryUserDealer(dic);
                parser.Sql(StringHelper.GetQueryConditionUseOr(dealerlist, "M.DLR_ID"));
            }
            parser.Like("PUR_ORDER_CODE", "                    AND M.PUR_ORDER_CODE LIKE @PUR_ORDER_CODE", PercentSignStyle.Right);
            // These bounds act on the confirmation date of the replaced order MM, with the same
            // one-day addition on the end value.
            parser.Sql("OLD_OUT_CONFIRIM_DATE_S", "                    AND MM.CONFIR_DATE >= TO_DATE(@OLD_OUT_CONFIRIM_DATE_S,'YYYY-MM-DD HH24:MI:SS')", DbDataType.NVarChar);
            parser.Sql("OLD_OUT_CONFIRIM_DATE_E", "                     AND MM.CONFIR_DATE <  TO_DATE(@OLD_OUT_CONFIRIM_DATE_E,'YYYY-MM-DD HH24:MI:SS')+1", DbDataType.NVarChar);
            parser.Like("OLD_PUR_ORDER_CODE", "                    AND MM.PUR_ORDER_CODE LIKE @OLD_PUR_ORDER_CODE", PercentSignStyle.Right);
            // QueryPage returns a dictionary rather than a DataTable; the SQL has no ORDER BY, so
            // row order is whatever the database returns.
            return parser.QueryPage(dicParam);
        }



          /// <summary>
        /// 经销商车辆置换（整车）报表 for excel
        /// </summary>
        public DataTable QueryDLRCarTurnReportForExcel(IDictionary<string, string> dicParam)
        {
            SqlQueryParser parser = new SqlQueryParser();
            // Same joins as QueryDLRCarTurnReport, but the columns carry Chinese aliases for use
            // as sheet headings, the swap date drops its time part, and ROWNUM numbers rows in the
            // order Oracle returns them, since there is no ORDER BY.
            parser.Sql(@"SELECT ROWNUM AS 序号,
        O.CAR_BRAND_CN 品牌,
        O.AREA_NAME 区域,
        O.BIG_AREA_NAME 大区,
        O.SMALL_AREA_NAME 小区,
        O.PROVINCE_NAME 省份,
        O.CITY_NAME 城市,
        O.DLR_SHORT_NAME 专营店,
       M.PUR_ORDER_CODE 采购单单号,
       CC.CAR_CONFIG_CODE 车型,
       CR.CAR_COLOR_NAME AS 颜色,
       ICR.CAR_INCOLOR_NAME AS 内饰色,
       C.VIN,
       TO_CHAR(C.PRODUCE_DATE, 'YYYY-MM-DD') AS 受入预定日期, /*受入预定日期*/
       TO_CHAR(D.CREATED_DATE, 'YYYY-MM-DD') AS 置换日期, /*置换日期*/
       MM.PUR_ORDER_CODE 置换前采购单号,
       OCC.CAR_CONFIG_CODE AS 置换前车型,
       OCR.CAR_COLOR_NAME AS 置换前颜色,
       OICR.CAR_INCOLOR_NAME AS 置换前内饰色,
       OC.VIN AS 置换前VIN,
       TO_CHAR(OC.PRODUCE_DATE, 'YYYY-MM-DD') AS 置换前受入预定日期, /*原收入预定日期*/
       TO_CHAR(MM.CONFIR_DATE, 'YYYY-MM-DD') AS 置换前采购单确认时间 /*确认日期*/
                                            FROM T_VE_BU_PUR_ORDER       M, /*新采购单*/
                                                T_VE_BU_PUR_ORDER_D     D, /*新采购子单*/
                                                T_VE_BU_PUR_ORDER       MM, /*原采购单*/
                                                T_VE_BU_PUR_ORDER_D     DD, /*原采购子单*/
                                                T_MDM_DLR_CAR           C,
                                                V_VE_BASE_CARTYPECONFIG CC, /*车型配置视图*/
                                                T_MDM_DLR_CAR           OC,
                                                V_VE_BASE_CARTYPECONFIG OCC,
                                                T_MDM_CAR_COLOR         CR,
                                                T_MDM_CAR_COLOR         OCR,
                                                T_MDM_CAR_INCOLOR       ICR,
                                                T_MDM_CAR_INCOLOR       OICR,
                                                 V_CYVATRA_DLR_ORG_VE    O
                                            WHERE M.PUR_ORDER_ID = D.PUR_ORDER_ID
                                            AND MM.PUR_ORDER_ID = DD.PUR_ORDER_ID
                                            AND M.DLR_ID = MM.DLR_ID
                                            AND D.SOURCE_PUR_ORDER_D_ID = DD.PUR_ORDER_D_ID
                                            AND D.CAR_ID = C.CAR_ID
                                            AND DD.CAR_ID = OC.CAR_ID
                                            AND  M.DLR_ID=O.DLR_ID
                                            AND O.ORG_TYPE IN ('1','3')
                                            AND D.CAR_CONFIG_ID = CC.CAR_CONFIG_ID
                                            AND DD.CAR_CONFIG_ID = OCC.CAR_CONFIG_ID
                                            AND D.CAR_COLOR_ID = CR.CAR_COLOR_ID
                                            AND DD.CAR_COLOR_ID = OCR.CAR_COLOR_ID
                                            AND D.CAR_INCOLOR_ID = ICR.CAR_INCOLOR_ID
                                            AND DD.CAR_INCOLOR_ID = OICR.CAR_INCOLOR_ID     
                        ");
            parser.Sql("TRUN_DATE_START", "                    AND D.CREATED_DATE>=TO_DATE(@TRUN_DATE_START,'YYYY-MM-DD HH24:MI:SS')", DbDataType.NVarChar);
            parser.Sql("TRUN_DATE_END", "                    AND D.CREATED_DATE<TO_DATE(@TRUN_DATE_END,'YYYY-MM-DD HH24:MI:SS')+1", DbDataType.NVarChar);
            parser.Like("OLDVIN", "                    AND OC.VIN LIKE @OLDVIN   ", PercentSignStyle.Right);
            // Filter order and text follow the paged method, so a change to one needs the same
            // change in the other for the export to match the on-screen list.
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && dicParam["CAR_BRAND_CODE"].ToString().Trim() != "")
            {
                parser.Sql("   AND O.CAR_BRAND_CODE IN (   " + CheckInList(dicParam["CAR_BRAND_CODE"].ToString()) + "    ) ");
            }
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && dicParam["CAR_CONFIG_ID"].ToString().Trim() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "CC.CAR_CONFIG_ID"));
            }
            if (dicParam.ContainsKey("CAR_COLOR_ID") && dicParam["CAR_COLOR_ID"].ToString().Trim() != "")
            {
                parser.Sql("   AND D.CAR_COLOR_ID IN (   " + CheckInList(dicParam["CAR_COLOR_ID"].ToString()) + "    ) ");
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && dicParam["CAR_INCOLOR_ID"].ToString().Trim() != "")
            {
                parser.Sql("   AND D.CAR_INCOLOR_ID IN (   " + CheckInList(dicParam["CAR_INCOLOR_ID"].ToString()) + "    ) ");
            }
            parser.Like("VIN", "                    AND  C.VIN LIKE @VIN     ", PercentSignStyle.Right);
            // Single-statement branch with the same meaning as in the paged method: explicit
            // dealers replace the user's dealer scope.
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"]))
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "M.DLR_ID"));
            else
            {
                IDictionary<string, string> dic = new Dictionary<string, string>();
                dic["USER_ID"] = dicParam["USER_ID"];
                DCommonRule drule = new DCommonRule();
                string dealerlist = drule.QueryUserDealer(dic);
                parser.Sql(StringHelper.GetQueryConditionUseOr(dealerlist, "M.DLR_ID"));
            }
            parser.Like("PUR_ORDER_CODE", "                    AND M.PUR_ORDER_CODE LIKE @PUR_ORDER_CODE", PercentSignStyle.Right);
            parser.Sql("OLD_OUT_CONFIRIM_DATE_S", "                    AND MM.CONFIR_DATE >= TO_DATE(@OLD_OUT_CONFIRIM_DATE_S,'YYYY-MM-DD HH24:MI:SS')", DbDataType.NVarChar);
            parser.Sql("OLD_OUT_CONFIRIM_DATE_E", "                   AND MM.CONFIR_DATE <  TO_DATE(@OLD_OUT_CONFIRIM_DATE_E,'YYYY-MM-DD HH24:MI:SS')+1", DbDataType.NVarChar);
            parser.Like("OLD_PUR_ORDER_CODE", "                    AND MM.PUR_ORDER_CODE LIKE @OLD_PUR_ORDER_CODE", PercentSignStyle.Right);
            // Query returns every matching row as one DataTable, with no paging.
            return parser.Query(dicParam);
        }

        /// <summary>
        /// 校验 IN 列表内容，以逗号分隔，每一项须为单引号括起的字母、数字、下划线、横线和空格，或纯数字
        /// </summary>
        private static string CheckInList(string value)
        {
            // Each comma-separated item is trimmed and checked on its own: quoted items may hold
            // letters, digits, underscore, hyphen and space, while unquoted items must be digits
            // only. For example 'X-2', '01' passes, 'A',B throws on B, and 1,,2 throws on the
            // empty middle item.
            foreach (string item in value.Split(','))
            {
                string token = item.Trim();
                // A lone quote has length 1, so it counts as unquoted and then fails the digit
                // check.
                bool quoted = token.Length >= 2 && token[0] == '\'' && token[token.Length - 1] == '\'';
                string body = quoted ? token.Substring(1, token.Length - 2) : token;
                // '' counts as quoted with an empty body and passes; an empty unquoted item is
                // rejected here because the digit loop would otherwise accept it.
                if (!quoted && body.Length == 0)
                    throw new ArgumentException("Invalid list value.");
                foreach (char ch in body)
                {
                    // char.IsLetterOrDigit accepts Unicode letters and digits, not only ASCII;
                    // unquoted items use a plain '0' to '9' range instead.
                    bool ok = quoted
                        ? (char.IsLetterOrDigit(ch) || ch == '_' || ch == '-' || ch == ' ')
                        : (ch >= '0' && ch <= '9');
                    if (!ok)
                        throw new ArgumentException("Invalid list value.");
                }
            }
            // Returns the input unchanged, spaces included; this method only decides whether it
            // passes.
            return value;
        }
    }
}
