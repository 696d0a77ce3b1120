/*
 * Builds and runs Oracle queries for purchase-order sub-orders that failed allocation, the lookup
 * lists that feed their filters, and a paged system operation log. Each method creates its own
 * SqlQueryParser, appends a base SELECT, then appends filter fragments paired with parameter names
 * before running the query with the same dictionary. The export and paged allocation queries share
 * one join set and filter set, and both splice the brand list in as literal text through
 * ToQuotedInList. The log query builds its own count query and row-number window and works out the
 * page metadata itself instead of calling QueryPage.
 */
using System;
using System.Collections.Generic;
using EVRILIO.Tools;
using System.Data;
using System.Text.RegularExpressions;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    public class DCriticizeOrderAllotLog
    {
        /// <summary>
        /// 采购单类型
        /// </summary>
        public static DataTable PurOrderType_Load(IDictionary<string, object> dic)
        {
            var sqlParser = new SqlQueryParser();
            // Returns one row per enabled brand and enabled order type that are linked through the
            // brand/order-type table, wrapped as derived table BB.
            sqlParser.Sql(@"SELECT *
                FROM (SELECT CB.CAR_BRAND_CODE, OT.ORDER_TYPE_ID, OT.ORDER_TYPE_NAME
                        FROM T_MDM_CAR_BRAND          CB,
                            T_VE_DB_ORDER_TYPE       OT,
                            T_VE_DB_ORDER_TYPE_BRAND B
                        WHERE CB.IS_ENABLE = '1'
                        AND OT.IS_ENABLE = '1'
                        AND CB.CAR_BRAND_CODE = B.CAR_BRAND_CODE
                        AND OT.ORDER_TYPE_ID = B.ORDER_TYPE_ID) BB ");
            return sqlParser.Query(dic);
        }
        /// <summary>
        /// 采购单未分配原因
        /// </summary>
        public static DataTable PurOrderNoAllot_Load(IDictionary<string, object> dic)
        {
            var sqlParser = new SqlQueryParser();
            // VE0093 is the same lookup type the allocation queries pass to f_db_getlookvalue, so
            // these codes are the values that match X.FAIL_ASSIGN_TYPE in the FAIL_ASSIGN_REASON
            // filter.
            sqlParser.Sql(@"SELECT X.LOOKUP_VALUE_CODE CODE, X.LOOKUP_VALUE_NAME NAME
                          FROM T_CYVATRA_LOOKUP_VALUE X
                         WHERE X.LOOKUP_TYPE_CODE = 'VE0093'");
            return sqlParser.Query(dic);
        }

        /// <summary>
        /// 查询导出
        /// </summary>
        /// <returns></returns>
        public static DataTable QueryCriticizeOrderAllotLog(IDictionary<string, object> dic)
        {
            var sqlParser = new SqlQueryParser();
            // The detail row is matched to the colour view on configuration, body colour and
            // interior colour together, the VG join keeps only configurations set up for the
            // order's dealer, and failure type '10' is excluded. ASSIGN_DATE here is
            // X.CREATED_DATE alone, while the allocation-date filters below use NVL(B.ASSIGN_DATE,
            // X.CREATED_DATE).
            sqlParser.Sql(@"SELECT VC.CAR_BRAND_CN /*品牌*/,
                           H.DLR_SHORT_NAME DLR_SHORT_NAME /*专营店*/,
                           B.PUR_ORDER_D_CODE /*子采购单号*/,
                           A.PUR_ORDER_ID,
                           VC.SMALL_CAR_TYPE_CN /*车型*/,
                           TO_CHAR(A.CONFIR_DATE, 'YYYY-MM-DD HH24:MI:SS') CONFIR_DATE /*采购单确认时间*/,
                           VC.CAR_CONFIG_CODE /*车型18位码*/,
                           VC.CAR_COLOR_NAME /*车身颜色*/,
                           VC.CAR_INCOLOR_NAME /*内饰颜色*/,
                           O.ORDER_TYPE_NAME /*采购单类型*/,
                           TO_CHAR(X.CREATED_DATE, 'YYYY-MM-DD HH24:MI:SS') AS ASSIGN_DATE /*分配时间*/,
                           f_db_getlookvalue('VE0093', X.FAIL_ASSIGN_TYPE, ''）FAIL_ASSIGN_REASON
                      FROM T_VE_BU_PUR_ORDER            A,
                           T_VE_BU_PUR_ORDER_D          B,
                           V_VE_BASE_CARTYPECONFIGCOLOR VC,
                           T_VE_DB_VE_ORG_CAR_CONFIG    VG,
                           T_MDM_ORG_DLR                H,
                           T_VE_DB_ORDER_TYPE           O,
                           T_VE_BU_FAIL_ASSIGN          X
                     WHERE A.PUR_ORDER_ID = B.PUR_ORDER_ID
                       AND A.PURCHASE_ORDER_TYPE_ID = O.ORDER_TYPE_ID
                       AND B.Car_Config_Id = VC.CAR_CONFIG_ID
                       AND B.CAR_COLOR_ID = VC.CAR_COLOR_ID
                       AND B.CAR_INCOLOR_ID = VC.CAR_INCOLOR_ID
                       AND A.DLR_ID = VG.DLR_ID
                       AND VC.CAR_CONFIG_ID = VG.CAR_CONFIG_ID
                       AND A.DLR_ID = H.DLR_ID
                       AND B.PUR_ORDER_D_ID = X.PUR_ORDER_D_ID
                       AND X.FAIL_ASSIGN_TYPE != '10' ");
            // CAR_BRAND_CODE_LIST is read through the indexer, so the key must be present or a
            // KeyNotFoundException is thrown; its value is inlined as quoted literals rather than
            // bound.
            sqlParser.Sql("  AND VC.CAR_BRAND_CODE IN (" + ToQuotedInList(dic["CAR_BRAND_CODE_LIST"]) + ")");
            sqlParser.Sql("DLRSHORT_ID", @"  AND A.DLR_ID = @DLRSHORT_ID");
            sqlParser.Sql("BEGIN_DATE", @"                            AND A.CONFIR_DATE >= TO_DATE(@BEGIN_DATE, 'YYYY-MM-DD')");
            // Adding 1 day to the end date makes the whole end day inclusive: an END_DATE of day D
            // keeps confirmations up to, but not including, midnight after D.
            sqlParser.Sql("END_DATE", @"                            AND A.CONFIR_DATE < TO_DATE(@END_DATE, 'YYYY-MM-DD')+1");
            // The allocation date is the sub-order's ASSIGN_DATE when set, otherwise the failure
            // record's creation time.
            sqlParser.Sql("ALLOT_BEGIN_DATE", @"                            AND nvl(B.ASSIGN_DATE,X.CREATED_DATE) >= TO_DATE(@ALLOT_BEGIN_DATE, 'YYYY-MM-DD')");
            sqlParser.Sql("ALLOT_END_DATE", @"                            AND nvl(B.ASSIGN_DATE,X.CREATED_DATE) < TO_DATE(@ALLOT_END_DATE, 'YYYY-MM-DD')+1");
            sqlParser.Sql("SMALL_CAR_TYPE_CN", @"                            AND VC.SMALL_CAR_TYPE_CN = @SMALL_CAR_TYPE_CN");
            sqlParser.Sql("CAR_COLOR_ID", @"                            AND VC.CAR_COLOR_ID = @CAR_COLOR_ID");
            sqlParser.Sql("FAIL_ASSIGN_REASON", @"                            AND X.FAIL_ASSIGN_TYPE = @FAIL_ASSIGN_REASON");
            sqlParser.Sql("PURCHASE_ORDER_TYPE_ID", @"                            AND A.PURCHASE_ORDER_TYPE_ID = @PURCHASE_ORDER_TYPE_ID");
            // The order code goes through the parser's Like overload instead of Sql.
            sqlParser.Like("PUR_ORDER_CODE", @"                            AND A.PUR_ORDER_CODE Like @PUR_ORDER_CODE");
            sqlParser.Sql("CAR_INCOLOR_ID", @"                            AND VC.CAR_INCOLOR_ID = @CAR_INCOLOR_ID");
            // Sorted by dealer id, then the newest failure record first within each dealer.
            sqlParser.Sql("     order by  H.dlr_id, X.CREATED_DATE desc ");
            return sqlParser.Query(dic);
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <returns></returns>
        public static IDictionary<string, object> QueryCriticizeOrderInfoPage(IDictionary<string, object> dicParam)
        {
            var sqlParser = new SqlQueryParser();
            // Same joins and exclusions as the export query, but ASSIGN_DATE is NVL(B.ASSIGN_DATE,
            // X.CREATED_DATE), matching what the allocation-date filters compare.
            sqlParser.Sql(@"SELECT VC.CAR_BRAND_CN /*品牌*/,
                           H.DLR_SHORT_NAME DLR_SHORT_NAME /*专营店*/,
                           B.PUR_ORDER_D_CODE /*子采购单号*/,
                           A.PUR_ORDER_ID,
                           VC.SMALL_CAR_TYPE_CN /*车型*/,
                           TO_CHAR(A.CONFIR_DATE, 'YYYY-MM-DD HH24:MI:SS') CONFIR_DATE /*采购单确认时间*/,
                           VC.CAR_CONFIG_CODE /*车型18位码*/,
                           VC.CAR_COLOR_NAME /*车身颜色*/,
                           VC.CAR_INCOLOR_NAME /*内饰颜色*/,
                           O.ORDER_TYPE_NAME /*采购单类型*/,
                           TO_CHAR(NVL(B.ASSIGN_DATE,X.CREATED_DATE), 'YYYY-MM-DD HH24:MI:SS') AS ASSIGN_DATE /*分配时间*/,
                           f_db_getlookvalue('VE0093', X.FAIL_ASSIGN_TYPE, ''）FAIL_ASSIGN_REASON
                      FROM T_VE_BU_PUR_ORDER            A,
                           T_VE_BU_PUR_ORDER_D          B,
                           V_VE_BASE_CARTYPECONFIGCOLOR VC,
                           T_VE_DB_VE_ORG_CAR_CONFIG    VG,
                           T_MDM_ORG_DLR                H,
                           T_VE_DB_ORDER_TYPE           O,
                           T_VE_BU_FAIL_ASSIGN          X
                     WHERE A.PUR_ORDER_ID = B.PUR_ORDER_ID
                       AND A.PURCHASE_ORDER_TYPE_ID = O.ORDER_TYPE_ID
                       AND B.Car_Config_Id = VC.CAR_CONFIG_ID
                       AND B.CAR_COLOR_ID = VC.CAR_COLOR_ID
                       AND B.CAR_INCOLOR_ID = VC.CAR_INCOLOR_ID
                       AND A.DLR_ID = VG.DLR_ID
                       AND VC.CAR_CONFIG_ID = VG.CAR_CONFIG_ID
                       AND A.DLR_ID = H.DLR_ID
                       AND B.PUR_ORDER_D_ID = X.PUR_ORDER_D_ID
                       AND X.FAIL_ASSIGN_TYPE != '10' ");

            // A present but null PUR_ORDER_CODE throws on ToString, and an empty string skips the
            // filter.
            if (dicParam.ContainsKey("PUR_ORDER_CODE") && dicParam["PUR_ORDER_CODE"].ToString() != "")
            {
                // An ASCII or full-width comma switches to a multi-code condition built by
                // SplitJointWhereStr, so "P1,P2" goes to that helper, while "P1" becomes a
                // contains match via '%' on both sides.
                if (dicParam["PUR_ORDER_CODE"].ToString().IndexOfAny(new char[] { ',', '，' }) >= 0)
                {
                    sqlParser.Sql(StringHelper.SplitJointWhereStr("A.PUR_ORDER_CODE", dicParam["PUR_ORDER_CODE"].ToString()));
                }
                else
                {
                    sqlParser.Sql("PUR_ORDER_CODE", @" AND A.PUR_ORDER_CODE like '%' || @PUR_ORDER_CODE || '%'");
                }
            }

            // Same required brand list as the export query.
            sqlParser.Sql("  AND VC.CAR_BRAND_CODE IN (" + ToQuotedInList(dicParam["CAR_BRAND_CODE_LIST"]) + ")");
            if (dicParam.ContainsKey("DLRSHORT_ID") && !string.IsNullOrEmpty(dicParam["DLRSHORT_ID"].ToString()))
            {
                // Filters on H.DLR_ID, which the join holds equal to A.DLR_ID; the value and the
                // constant 600 are both passed through to GetQueryConditionUseOr.
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLRSHORT_ID"].ToString(), "H.DLR_ID", 600));
            }
            sqlParser.Sql("BEGIN_DATE", @"  AND A.CONFIR_DATE >= TO_DATE(@BEGIN_DATE, 'YYYY-MM-DD')");
            sqlParser.Sql("END_DATE", @"   AND A.CONFIR_DATE < TO_DATE(@END_DATE, 'YYYY-MM-DD')+1");
            sqlParser.Sql("ALLOT_BEGIN_DATE", @"  AND nvl(B.ASSIGN_DATE,X.CREATED_DATE) >= TO_DATE(@ALLOT_BEGIN_DATE, 'YYYY-MM-DD')");
            sqlParser.Sql("ALLOT_END_DATE", @"  AND nvl(B.ASSIGN_DATE,X.CREATED_DATE) < TO_DATE(@ALLOT_END_DATE, 'YYYY-MM-DD')+1");
            sqlParser.Sql("SMALL_CAR_TYPE_CN", @" AND VC.SMALL_CAR_TYPE_CN = @SMALL_CAR_TYPE_CN");
            sqlParser.Sql("CAR_COLOR_ID", @" AND VC.CAR_COLOR_ID = @CAR_COLOR_ID");
            sqlParser.Sql("FAIL_ASSIGN_REASON", @"  AND X.FAIL_ASSIGN_TYPE = @FAIL_ASSIGN_REASON");
            sqlParser.Sql("PURCHASE_ORDER_TYPE_ID", @"  AND A.PURCHASE_ORDER_TYPE_ID = @PURCHASE_ORDER_TYPE_ID");
            sqlParser.Sql("CAR_INCOLOR_ID", @"    AND VC.CAR_INCOLOR_ID = @CAR_INCOLOR_ID");
            sqlParser.Sql("     order by  H.dlr_id, X.CREATED_DATE desc ");
            // Paging is left to QueryPage, which receives the whole parameter dictionary.
            return sqlParser.QueryPage(dicParam);
        }

        public static IDictionary<string, object> QuerySysOperateLog(IDictionary<string, string> dicParam)
        {
            var sqlParser = new SqlQueryParser();
            // The count parser must receive exactly the same filters as the data parser so that
            // TOTAL_COUNT matches the filtered rows; any new filter has to be added to both.
            var sqlCountParser = new SqlQueryParser();
            // The opening parenthesis of derived table T stays open here and is closed by one of
            // the two branches below. Rows are numbered by LOG_TIME descending, then PRO_FUN_NAME,
            // and DECODE leaves MODEL_NAME null for model types other than VE and PA.
            sqlParser.Sql(
                @"SELECT T.* FROM (SELECT ROW_NUMBER() OVER(ORDER BY A.LOG_TIME DESC,A.PRO_FUN_NAME) ROWNO, A.*,
              TO_CHAR(A.LOG_TIME,'YYYY-MM-DD HH24:MI:SS') LOG_TIME_2,
              DECODE(A.MODEL_TYPE,'VE','整车','PA','备件') MODEL_NAME FROM T_CYVATRA_LOG_INFO A WHERE 1=1");
            sqlCountParser.Sql(
                @"SELECT COUNT(0) NUM FROM T_CYVATRA_LOG_INFO A WHERE 1=1");
            if (dicParam.ContainsKey("PRO_FUN_NAME") && !string.IsNullOrEmpty(dicParam["PRO_FUN_NAME"]))
            {
                // Same ASCII/full-width comma rule as the order code filter: a list goes through
                // SplitJointWhereStr, and a single value becomes a contains match.
                if (Regex.IsMatch(dicParam["PRO_FUN_NAME"], @"[,，]"))
                {
                    string sql = StringHelper.SplitJointWhereStr("A.PRO_FUN_NAME", dicParam["PRO_FUN_NAME"]);
                    sqlParser.Sql(sql);
                    sqlCountParser.Sql(sql);
                }
                else
                {
                    sqlParser.Sql("PRO_FUN_NAME", @" AND A.PRO_FUN_NAME LIKE '%' || @PRO_FUN_NAME || '%'");
                    sqlCountParser.Sql("PRO_FUN_NAME", @" AND A.PRO_FUN_NAME LIKE '%' || @PRO_FUN_NAME || '%'");
                }
            }
            sqlParser.Sql("MODEL_TYPE", @" AND A.MODEL_TYPE = @MODEL_TYPE");
            sqlCountParser.Sql("MODEL_TYPE", @" AND A.MODEL_TYPE = @MODEL_TYPE");
            sqlParser.Sql("S_LOG_TIME",
                          @" AND A.LOG_TIME >= TO_DATE(@S_LOG_TIME, 'YYYY-MM-DD')");
            sqlCountParser.Sql("S_LOG_TIME",
                          @" AND A.LOG_TIME >= TO_DATE(@S_LOG_TIME, 'YYYY-MM-DD')");
            sqlParser.Sql("E_LOG_TIME",
                          @" AND A.LOG_TIME < TO_DATE(@E_LOG_TIME, 'YYYY-MM-DD')+1");
            sqlCountParser.Sql("E_LOG_TIME",
                          @" AND A.LOG_TIME < TO_DATE(@E_LOG_TIME, 'YYYY-MM-DD')+1");
            // 定义返回变量
            var dicRet = new Dictionary<string, object>();
            // Paging applies only when both keys are present; PAGE_NUM is the page size even
            // though it is stored in totalCount.
            if (dicParam.ContainsKey(StaticConstant.PAGE_NO) && dicParam.ContainsKey(StaticConstant.PAGE_NUM))
            {
                var pages = Convert.ToInt32(dicParam[StaticConstant.PAGE_NO]);
                var totalCount = Convert.ToInt32(dicParam[StaticConstant.PAGE_NUM]);
                var count = 0;
                var totalPage = 0;
                // The row window is inclusive: page 3 with size 20 gives rowFrom 41 and rowTo 60.
                var rowFrom = (pages - 1) * totalCount + 1;
                var rowTo = (pages) * totalCount;
                DataTable dtQueryCount = sqlCountParser.Query(dicParam);
                if (dtQueryCount != null && dtQueryCount.Rows.Count > 0)
                {
                    count = Convert.ToInt32(dtQueryCount.Rows[0]["NUM"]);
                    // Ceiling division, so 45 rows at size 20 give 2 full pages plus a remainder
                    // of 5, which is 3 pages; a page size of 0 throws DivideByZeroException here
                    // once the count row exists.
                    totalPage = count % totalCount == 0 ? count / totalCount : (count / totalCount + 1);
                }

                // If the count query returns no rows, TOTAL_PAGE and TOTAL_COUNT stay 0.
                dicRet[StaticConstant.TOTAL_PAGE] = totalPage;
                dicRet[StaticConstant.PAGE_NO] = dicParam[StaticConstant.PAGE_NO];
                dicRet[StaticConstant.PAGE_NUM] = dicParam[StaticConstant.PAGE_NUM];
                dicRet[StaticConstant.TOTAL_COUNT] = count;
                // FLAG is set only in the paged branch.
                dicRet["FLAG"] = 1;
                // Closes T and keeps ROWNO between rowFrom and rowTo, both ends included by
                // BETWEEN.
                sqlParser.Sql(string.Format(") T WHERE T.ROWNO BETWEEN {0} AND {1}", rowFrom, rowTo));
            }
            else
            {
                // Without paging keys, T is closed with no row filter, all matching rows are
                // returned, and no page metadata is added.
                sqlParser.Sql(") T ");
            }

            DataTable dt = sqlParser.Query(dicParam);
            dicRet[StaticConstant.DT_RESULT] = dt;

            return dicRet;
        }

        /// <summary>
        /// Converts the brand list value into SQL string literals for an IN clause.
        /// </summary>
        private static string ToQuotedInList(object list)
        {
            var items = new List<string>();
            // Convert.ToString turns null into an empty string, so a null or empty value yields an
            // empty list; RemoveEmptyEntries drops empty items between commas, but an item of only
            // spaces survives and becomes ''.
            foreach (var item in Convert.ToString(list).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Each item is trimmed of spaces, then of surrounding single quotes, and any inner
                // quote is doubled: " A01, 'B02' ,O'K" becomes 'A01','B02','O''K'.
                items.Add("'" + item.Trim().Trim('\'').Replace("'", "''") + "'");
            }
            return string.Join(",", items.ToArray());
        }
    }
}
