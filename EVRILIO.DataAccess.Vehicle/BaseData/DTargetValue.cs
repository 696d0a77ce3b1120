/*
 * Reads and writes dealer target values (专营店目标量), both monthly and yearly, including spreadsheet
 * imports, and maintains target types, car-type divisions and their configuration detail rows.
 * Every method builds its SQL through SqlQueryParser from fixed text, fragments tied to dictionary
 * keys, and a few literal IN lists made by ToSqlInList. All writes go through
 * SqlQueryParser.Update on a DbTransaction that the caller supplies. Updates and deletes match on
 * UPDATE_CONTROL_ID and treat zero affected rows as a conflict; apart from the assess-rate save,
 * the updates also write a fresh SYS_GUID token. Imports validate the sheet headers first, then
 * for each cell delete any existing row with the same key and insert a new one.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using EVRILIO.Tools;
namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    /// <summary>
    /// Keeps no per-call state in fields: each method creates its own parsers and parameter
    /// dictionaries. Multi-row writes are atomic only as far as the DbTransaction passed in, which
    /// the caller commits or rolls back.
    /// </summary>
    public class DTargetValue
    {
         private string SQLpath = "CYVATRA/整车管理/基础数据/公共类/目标量维护/";

           /// <summary>
        /// 根据条件查询专营店月度目标量
        /// </summary>
        /// <param name="dicParam">条件参数:CARTYPE_DIVIDE_ID（车型划分ID）,TARGET_TYPE_ID（目标量类型ID）,TARGET_MONTH（目标月份）
        ///                              CAR_SERIES_ID（车系ID）,CAR_BRAND_CODE（品牌编码）,DLR_IDS（专营店IDs,用逗号分隔）</param>
        /// <returns>专营店月度目标量</returns>
        public DataTable QueryMonthTargetValue(IDictionary<string, string> dicParam)
        {
            // Joins monthly targets (A), car-type divisions (B) and the dealer/brand view (C). It
            // returns only enabled A and B rows, dealers of ORG_TYPE '1' or '3', and rows whose
            // dealer sells the target's brand, so a target for a brand the dealer no longer sells
            // is left out.
            SqlQueryParser parser = new SqlQueryParser();
            // WHERE 1 = 1 lets every fragment appended later start with AND, whichever of them are
            // present.
            parser.Sql(@"SELECT  C.CAR_SALE_BRAND_CN AS CAR_BRAND_CN,/*品牌*/
                               C.AREA_NAME, /* 地区*/
                               C.BIG_AREA_NAME,  /*大区*/
                               C.PROVINCE_NAME,  /*省份*/
                               C.SMALL_AREA_NAME,  /*小区*/
                               C.CITY_NAME,  /*城市*/
                               C.DLR_SHORT_NAME, /* 专营店*/
                               B.CAR_TYPE_NAME,   /*车型划分名称*/
                               A.PUR_MONTH_TARGET_ID /*月度目标量ID*/,
                               A.CARTYPE_DIVIDE_ID /*车型划分ID*/,
                               A.TARGET_MONTH /*目标月份*/,
                               B.BASE_SERIES_ID /*基准车系ID*/,
                               A.TARGET_TYPE_ID /*目标量类型ID*/,
                               A.TARGET_VALUE /*目标量值*/,
                               A.INPUT_STATUS /*输入状态*/,
                               A.DLR_ID /*专营店ID*/,
                               A.CAR_BRAND_CODE /*品牌编码*/,
                               A.IS_ENABLE /*是否可用*/,
                               A.UPDATE_CONTROL_ID /*并发控制字段*/
                               
                          FROM T_VE_BU_PUR_MONTH_TARGET  A,
                               T_VE_DB_VE_CARTYPE_DIVIDE B,
                               V_CYVATRA_DLR_SALE_BRAND_INFO           C
                         WHERE 1 = 1
                           AND A.CARTYPE_DIVIDE_ID = B.CARTYPE_DIVIDE_ID
                           AND A.DLR_ID = C.DLR_ID
                          AND C.ORG_TYPE IN  ('1','3')
                           AND C.CAR_SALE_BRAND_CODE=A.CAR_BRAND_CODE
                           AND A.IS_ENABLE = '1'
                           AND B.IS_ENABLE = '1'
                        ");
            // Each keyed fragment names the dicParam entry it binds. CAR_SERIES_ID filters on the
            // division's series in B; the other keys filter on target columns in A.
            parser.Sql("CARTYPE_DIVIDE_ID", "   AND A.CARTYPE_DIVIDE_ID = @CARTYPE_DIVIDE_ID");
            parser.Sql("TARGET_MONTH", "   AND A.TARGET_MONTH = @TARGET_MONTH");
            parser.Sql("CAR_SERIES_ID", "   AND B.CAR_SERIES_ID = @CAR_SERIES_ID");
            parser.Sql("TARGET_TYPE_ID", "   AND A.TARGET_TYPE_ID = @TARGET_TYPE_ID");
            // DLR_IDS is a comma-separated id list, not a bind parameter, so it is checked by
            // hand. ContainsKey comes first to avoid a KeyNotFoundException from the indexer, and
            // a null or empty list adds no dealer condition.
            if (dicParam.ContainsKey("DLR_IDS")
                    && dicParam["DLR_IDS"] != null
                        && dicParam["DLR_IDS"].ToString() != "")
            {
                // StringHelper.GetQueryConditionUseOr turns the id list into SQL text on A.DLR_ID,
                // which is appended directly to the statement. The third argument is passed
                // through unchanged.
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_IDS"].ToString(), "A.DLR_ID", 600));
            }
            parser.Sql("CAR_BRAND_CODE", "   AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            // Query receives the whole dictionary, so every @ name used in the fragments above
            // must match one of its keys.
            return parser.Query(dicParam);
        }

        /// <summary>
        /// 根据条件查询专营店年度目标量
        /// </summary>
        /// <param name="dicParam">条件参数:TARGET_YEAR（年份）,CAR_BRAND_CODE（品牌编码）,DLR_IDS（专营店IDs,用逗号分隔）</param>
        /// <returns>专营店年度目标量</returns>
        public DataTable QueryYearTargetValue(IDictionary<string, string> dicParam)
        {
            // Has the same shape as the monthly query but reads yearly targets and joins
            // T_VE_DB_TARGET_TYPE instead of car-type divisions. It has no car-type or month
            // filter.
            SqlQueryParser parser = new SqlQueryParser();
            // TARGET_TYPE_NAME is the type name, then '-', then 上半年 for HALF_YEAR '0' or 下半年 for
            // '1'. Any other HALF_YEAR makes the DECODE NULL, and Oracle's || then yields just the
            // name followed by '-'. ImportYearTarget splits its headers at the same '-'.
            parser.Sql(@"SELECT C.CAR_SALE_BRAND_CN AS CAR_BRAND_CN,/*品牌*/
                               C.AREA_NAME, /* 地区*/
                               C.BIG_AREA_NAME,  /*大区*/
                               C.PROVINCE_NAME,  /*省份*/
                               C.SMALL_AREA_NAME,  /*小区*/
                               C.CITY_NAME,  /*城市*/
                               C.DLR_SHORT_NAME, /* 专营店*/
                               --B.CAR_TYPE_NAME,   /*车型划分名称*/
                               B.TARGET_TYPE_NAME||'-'||DECODE(A.HALF_YEAR,'0','上半年','1','下半年') AS TARGET_TYPE_NAME,
                               A.PUR_YEAR_TARGET_ID /*月度目标量ID*/,
                               A.CARTYPE_DIVIDE_ID /*车型划分ID*/,
                               A.TARGET_YEAR /*目标月份*/,
                               A.TARGET_TYPE_ID /*目标量类型ID*/,
                               A.TARGET_VALUE /*目标量值*/,
                               A.INPUT_STATUS /*输入状态*/,
                               A.DLR_ID /*专营店ID*/,
                               A.CAR_BRAND_CODE /*品牌编码*/,
                               A.IS_ENABLE /*是否可用*/,
                               A.UPDATE_CONTROL_ID /*并发控制字段*/
                          FROM T_VE_BU_PUR_YEAR_TARGET  A,
                               V_CYVATRA_DLR_SALE_BRAND_INFO            C,
                               T_VE_DB_TARGET_TYPE B
                         WHERE 1 = 1
                           AND A.DLR_ID = C.DLR_ID
                           AND A.TARGET_TYPE_ID=B.TARGET_TYPE_ID
                          AND C.ORG_TYPE IN  ('1','3')
                           AND C.CAR_SALE_BRAND_CODE=A.CAR_BRAND_CODE
                           AND A.IS_ENABLE = '1'
                           AND B.IS_ENABLE = '1'
                        ");
            // Only the year is bound as a parameter; the dealer list below is handled as in
            // QueryMonthTargetValue.
            parser.Sql("TARGET_YEAR", "   AND A.TARGET_YEAR = @TARGET_YEAR");

            if (dicParam.ContainsKey("DLR_IDS")
                    && dicParam["DLR_IDS"] != null
                        && dicParam["DLR_IDS"].ToString() != "")
            {
                // Builds the same OR-style dealer condition on A.DLR_ID as the monthly query.
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_IDS"].ToString(), "A.DLR_ID", 600));
            }
            parser.Sql("CAR_BRAND_CODE", "   AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            return parser.Query(dicParam);
        }
        /// <summary>
        /// 保存专营店目标量
        /// </summary>
        /// <param name="tran">DBTransaction</param>
        /// <param name="dicParam">专营店目标量表</param>
        public void SaveTargetValue(System.Data.Common.DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // dicUnion is one parameter dictionary reused for every row. Each iteration overwrites
            // the keys it binds, and IS_NUM is fetched again for each row's target type.
            IDictionary<string, string> dicUnion = new Dictionary<string, string>();
            dicUnion["USER_ID"] = dicParam["USER_ID"].ToString();
            // DT_RESULT must hold a DataTable, otherwise the cast throws InvalidCastException. A
            // null or empty table is rejected before any write happens.
            DataTable dt = (DataTable)dicParam["DT_RESULT"];
            if (dt == null || dt.Rows.Count <= 0)
            {
                throw new DataAccessException("没有传入目标量更新数据！");
            }
            // The columns decide the target table. A PUR_MONTH_TARGET_ID column sends every row to
            // the monthly UPDATE; without it, every row goes to the yearly UPDATE. One table
            // therefore always takes a single path.
            bool IsMonth = false;
            for (int j = 0; j < dt.Columns.Count; j++)
            {
                if (dt.Columns[j].ColumnName == "PUR_MONTH_TARGET_ID")
                {
                    IsMonth = true;
                }
            }
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Each row must carry TARGET_VALUE, DLR_SHORT_NAME, TARGET_TYPE_ID and
                // UPDATE_CONTROL_ID, plus the matching id column. A missing column makes the
                // DataRow indexer throw ArgumentException.
                dicUnion["TARGET_VALUE"] = dt.Rows[i]["TARGET_VALUE"].ToString();
                dicUnion["DLR_SHORT_NAME"] = dt.Rows[i]["DLR_SHORT_NAME"].ToString();
                dicUnion["TARGET_TYPE_ID"] = dt.Rows[i]["TARGET_TYPE_ID"].ToString();
                // Looks up whether this row's target type takes decimals (IS_NUM). The lookup runs
                // without the transaction argument. Anything other than exactly one enabled type
                // stops the save, leaving earlier rows updated inside tran.
                SqlQueryParser parserIsNum = new SqlQueryParser();
                parserIsNum.Sql(@"SELECT A.IS_NUM
                          FROM T_VE_DB_TARGET_TYPE A
                         WHERE 1 = 1
                           AND A.IS_ENABLE = '1'
                        ");
                parserIsNum.Sql("TARGET_TYPE_ID", "   AND A.TARGET_TYPE_ID = @TARGET_TYPE_ID");
                DataTable dtIsNum = parserIsNum.Query(dicUnion);
                if (dtIsNum == null || dtIsNum.Rows.Count <= 0 || dtIsNum.Rows.Count > 1)
                {
                    throw new DataAccessException("目标量类型不存在或不是唯一的");
                }
                else if (dtIsNum.Rows.Count == 1)
                {
                    // IS_NUM is read as text. The checks below act only on "0" (non-negative
                    // integer) and "1" (decimal); any other value reaches the error branch.
                    dicUnion["IS_NUM"] = dtIsNum.Rows[0][0].ToString();
                }

                // dweis is the text that gets parsed, with an empty TARGET_VALUE read as "0".
                string dweis = string.Empty;
                if (string.IsNullOrEmpty(dicUnion["TARGET_VALUE"]))
                {
                    dweis = "0";
                }
                else
                {
                    dweis = dicUnion["TARGET_VALUE"].ToString();
                }
                // For an integer type, IsSignlessInter must accept the value, and a round trip
                // through int.Parse normalises it, so "007" is stored as "7". For a decimal type,
                // double.Parse normalises it instead, so "1.50" is stored as "1.5".
                if (dicUnion["IS_NUM"] == "0" && IsSignlessInter(dweis))
                {
                    dicUnion["TARGET_VALUE"] = int.Parse(dweis).ToString();
                }
                else if (dicUnion["IS_NUM"] == "1" && dicUnion["TARGET_VALUE"].IsDouble())
                {
                    dicUnion["TARGET_VALUE"] = double.Parse(dweis).ToString();
                }
                else
                {
                    // The message names the dealer from DLR_SHORT_NAME so the user can find the
                    // offending row.
                    throw new DataAccessException(dicUnion["DLR_SHORT_NAME"] + "输入目标量为无效数字!");
                }
                // This is the token read with the row; the UPDATE matches only while the database
                // still holds this value.
                dicUnion["UPDATE_CONTROL_ID"] = dt.Rows[i]["UPDATE_CONTROL_ID"].ToString();
                int intResult;
                if (IsMonth)
                {
                    dicUnion["PUR_MONTH_TARGET_ID"] = dt.Rows[i]["PUR_MONTH_TARGET_ID"].ToString();
                    // Optimistic concurrency: the WHERE needs both the target id and the old
                    // token, and SET replaces the token with SYS_GUID(). A second save with the
                    // same stale token therefore matches no row.
                    string strSql = @"   UPDATE T_VE_BU_PUR_MONTH_TARGET A 
                 SET A.TARGET_VALUE=@TARGET_VALUE,
                     A.MODIFIER          = @USER_ID,
                     A.LAST_UPDATED_DATE = SYSDATE,
                     A.UPDATE_CONTROL_ID = SYS_GUID()
               WHERE 1 = 1
                 AND A.PUR_MONTH_TARGET_ID = @PUR_MONTH_TARGET_ID
                 AND A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID";
                    // The trailing names are the dicUnion entries bound as @ parameters in strSql;
                    // SYSDATE and SYS_GUID() need no binding.
                    intResult = SqlQueryParser.Update(strSql, dicUnion, tran, "TARGET_VALUE", "USER_ID", "PUR_MONTH_TARGET_ID", "UPDATE_CONTROL_ID");
                    // Zero rows means the row changed or vanished since it was read, or the id is
                    // wrong. The exception ends the loop with earlier rows already updated inside
                    // tran.
                    if (intResult <= 0)
                    {
                        throw new DataAccessException("更新目标量失败！");
                    }
                }
                else
                {
                    // The yearly path mirrors the monthly UPDATE but is keyed on
                    // PUR_YEAR_TARGET_ID and reads that id from the row.
                    dicUnion["PUR_YEAR_TARGET_ID"] = dt.Rows[i]["PUR_YEAR_TARGET_ID"].ToString();
                    string strSql = @"UPDATE T_VE_BU_PUR_YEAR_TARGET A
                 SET A.TARGET_VALUE      = @TARGET_VALUE,
                     A.MODIFIER          = @USER_ID,
                     A.LAST_UPDATED_DATE = SYSDATE,
                     A.UPDATE_CONTROL_ID = SYS_GUID()
               WHERE 1 = 1
                 AND A.PUR_YEAR_TARGET_ID = @PUR_YEAR_TARGET_ID
                 AND A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID";
                    // Binds the same values as the monthly path, with PUR_YEAR_TARGET_ID in place
                    // of the monthly id.
                    intResult = SqlQueryParser.Update(strSql, dicUnion, tran, "TARGET_VALUE", "USER_ID", "PUR_YEAR_TARGET_ID", "UPDATE_CONTROL_ID");
                    if (intResult <= 0)
                    {
                        throw new DataAccessException("更新目标量失败！");
                    }
                }
            }
        }

        /// <summary>
        /// 判断是否正浮点数
        /// </summary>
        private static bool IsSignlessInter(string str)
        {
            // Accepts any text that double.Parse reads as zero or more after trimming, so "12",
            // "0" and "3.5" pass while "-1", "" and "abc" do not. A null string throws on Trim
            // inside the try and is caught, which gives false. Parsing follows the current
            // culture's number format.
            try
            {
                if (!string.IsNullOrEmpty(str.Trim()))
                {
                    double intRtn = double.Parse(str.Trim());
                    return intRtn >= 0;
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// 将逗号分隔的值列表转换为IN条件中的字符串常量列表
        /// </summary>
        private static string ToSqlInList(string list)
        {
            // Builds a quoted literal list for an IN clause that is concatenated into the SQL
            // text. Each comma-separated item is trimmed, loses one pair of surrounding single
            // quotes if it has them, gets its inner quotes doubled, and is wrapped in quotes.
            // Example: "A, 'B',C'D" gives "'A','B','C''D'", and an empty string gives "''".
            string[] items = list.Split(',');
            for (int i = 0; i < items.Length; i++)
            {
                string item = items[i].Trim();
                // The length check stops a lone "'" from being treated as a quoted pair, which
                // would call Substring(1, -1) and throw.
                if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
                {
                    item = item.Substring(1, item.Length - 2);
                }
                // Doubling quotes keeps a value such as C'D inside one SQL literal rather than
                // ending it early.
                items[i] = "'" + item.Replace("'", "''") + "'";
            }
            return string.Join(",", items);
        }
        /// <summary>
        /// 导入月度目标量
        /// </summary>
        public void ImportMonthTarget(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // Table is the parsed sheet. Column 2 holds the dealer short name, columns from index
            // 3 on are named after car-type divisions, and each cell is that dealer's target for
            // that division. Columns 0 and 1 are not read. A value that is not a DataTable becomes
            // null through as.
            DataTable dt = dicParam["Table"] as DataTable;
            IDictionary<string, string> dicUnion = new Dictionary<string, string>();
            // USER_ID becomes creator and modifier of every inserted row. A null value throws
            // NullReferenceException on ToString before the emptiness check runs.
            dicUnion["USER_ID"] = dicParam["USER_ID"].ToString();
            if (!dicUnion.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicUnion["USER_ID"]))
            {
                throw new DataAccessException("操作人[USER_ID]不能为空！");
            }
            // TARGET_MONTH is six characters: the first four of YEAR followed by the first two of
            // MONTH. This is the yyyymm form that QureyDlrTargetValueQuery reads back with
            // to_date. Shorter inputs make Substring throw ArgumentOutOfRangeException.
            string targetMonth = dicParam["YEAR"].ToString().Substring(0, 4) + dicParam["MONTH"].ToString().Substring(0, 2);
            dicUnion["TARGET_MONTH"] = targetMonth;
            dicUnion["TARGET_TYPE_ID"] = dicParam["TARGET_TYPE_ID"].ToString();
            dicUnion["CAR_BRAND_CODE"] = dicParam["CAR_BRAND_CODE"].ToString();
            // One target type, chosen by TARGET_TYPE_ID and brand, applies to the whole sheet, so
            // IS_NUM is fetched once and governs every cell.
            SqlQueryParser parserIsNum = new SqlQueryParser();
            parserIsNum.Sql(@"SELECT A.IS_NUM
                          FROM T_VE_DB_TARGET_TYPE A
                         WHERE 1 = 1
                           AND A.IS_ENABLE = '1'
                        ");
            parserIsNum.Sql("TARGET_TYPE_ID", "   AND A.TARGET_TYPE_ID = @TARGET_TYPE_ID");
            parserIsNum.Sql("CAR_BRAND_CODE", "   AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            DataTable dtIsNum = parserIsNum.Query(dicUnion);
            if (dtIsNum == null || dtIsNum.Rows.Count <= 0 || dtIsNum.Rows.Count > 1)
            {
                throw new DataAccessException("目标量类型不存在或不是唯一的，请重新选择!");
            }
            else if (dtIsNum.Rows.Count == 1)
            {
                dicUnion["IS_NUM"] = dtIsNum.Rows[0][0].ToString();
            }
            // First pass, before any write: every division header must name at least one enabled
            // division of this brand that has a series. An unknown header aborts with nothing
            // deleted or inserted. InitDataTarget lists division names under the same conditions.
            for (int i = 3; i < dt.Columns.Count; i++)
            {
                dicUnion["CAR_TYPE_NAME"] = dt.Columns[i].ColumnName;
                //判断车型划分不存在的时候返回false
                SqlQueryParser parser = new SqlQueryParser();
                parser.Sql(@"SELECT COUNT(1)
                          FROM T_VE_DB_VE_CARTYPE_DIVIDE A
                         WHERE 1 = 1
                           AND A.IS_ENABLE = '1'
                          AND  A.CAR_SERIES_ID IS NOT NULL
                        ");
                parser.Sql("CAR_BRAND_CODE", "   AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE");
                parser.Sql("CAR_TYPE_NAME", "   AND A.CAR_TYPE_NAME = @CAR_TYPE_NAME");
                DataTable dtDivide = parser.Query(dicUnion);
                // COUNT(1) always returns one row, so Rows[0] exists whenever the table is not
                // null.
                if (dtDivide == null || int.Parse(dtDivide.Rows[0][0].ToString()) <= 0)
                {
                    throw new DataAccessException("自定义车型[" + dicUnion["CAR_TYPE_NAME"] + "]不存在!");
                }
            }
            // j is the sheet row shown in the message, assuming one header row and 1-based rows:
            // i=0 reports row 2 and i=1 reports row 3.
            int j = 0;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                j += 2;
                // A DBNull cell also yields an empty string here. A blank dealer stops the import,
                // with earlier rows already written inside tran.
                dicUnion["DLR_SHORT_NAME"] = dt.Rows[i][2].ToString();
                if (string.IsNullOrEmpty(dicUnion["DLR_SHORT_NAME"]))

                {
                    throw new DataAccessException("检查第" + j + "行专营店是否为空或该行存在空格字符！");
                }
                SqlQueryParser parseDlrId = new SqlQueryParser();
                // Resolves the short name among ORG_TYPE '1' dealers. If several dealers share the
                // name, the first row returned supplies DLR_ID.
                parseDlrId.Sql("DLR_SHORT_NAME", @"SELECT A.DLR_ID FROM T_MDM_ORG_DLR A WHERE 1=1 AND A.ORG_TYPE='1' AND  A.DLR_SHORT_NAME=@DLR_SHORT_NAME");
                DataTable dtDlrId = parseDlrId.Query(dicUnion);
                if (dtDlrId.Rows.Count <= 0 || dtDlrId == null)
                {
                    throw new DataAccessException(dicUnion["DLR_SHORT_NAME"] + "不是有效的一网专营店，不能导入!");
                }
                dicUnion["DLR_ID"] = dtDlrId.Rows[0][0].ToString();
                // For each division column: resolve its id, replace any existing target for
                // (division, month, type, dealer), then insert the cell value.
                for (int k = 3; k < dt.Columns.Count; k++)
                {
                    dicUnion["CAR_TYPE_NAME"] = dt.Columns[k].ColumnName;
                    //根据第二栏的名称查询相对应的车型划分ID
                    SqlQueryParser parserDivide = new SqlQueryParser();
                    parserDivide.Sql(@"SELECT A.CARTYPE_DIVIDE_ID
                          FROM T_VE_DB_VE_CARTYPE_DIVIDE A
                         WHERE 1 = 1
                           AND A.IS_ENABLE = '1'
                          AND A.CAR_SERIES_ID IS NOT NULL
                        ");
                    parserDivide.Sql("CAR_BRAND_CODE", "   AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE");
                    parserDivide.Sql("CAR_TYPE_NAME", "   AND A.CAR_TYPE_NAME = @CAR_TYPE_NAME");
                    DataTable dtDivideId = parserDivide.Query(dicUnion);
                    // The first pass accepted any positive count, but this lookup needs exactly
                    // one match. A duplicated division name therefore fails here, after earlier
                    // cells were written in tran.
                    if (dtDivideId != null && dtDivideId.Rows.Count == 1)
                    {
                        dicUnion["CARTYPE_DIVIDE_ID"] = dtDivideId.Rows[0][0].ToString();
                    }
                    else
                    {
                        throw new DataAccessException("车型划分[" + dicUnion["CAR_TYPE_NAME"] + "]不存在或不是唯一的!");
                    }
                    // The old ids are captured before the delete so the replacement row can keep
                    // them. This read passes tran, so it sees rows already written in this import.
                    string oldProductModelId = string.Empty;
                    string oldPurMonthTargetId = string.Empty;
                    SqlQueryParser parserOldKey = new SqlQueryParser();
                    parserOldKey.Sql(@"SELECT *
                          FROM T_VE_BU_PUR_MONTH_TARGET A
                         WHERE 1 = 1
                        ");
                    parserOldKey.Sql("CARTYPE_DIVIDE_ID", "   AND A.CARTYPE_DIVIDE_ID = @CARTYPE_DIVIDE_ID");
                    parserOldKey.Sql("TARGET_MONTH", "   AND A.TARGET_MONTH = @TARGET_MONTH");
                    parserOldKey.Sql("TARGET_TYPE_ID", "   AND A.TARGET_TYPE_ID = @TARGET_TYPE_ID");
                    parserOldKey.Sql("DLR_ID", "   AND A.DLR_ID = @DLR_ID");
                    DataTable dtOldKey = parserOldKey.Query(dicUnion, tran);
                    if (dtOldKey.Rows.Count > 0)
                    {
                        // If several rows match, only the first row's old ids are carried forward.
                        oldProductModelId = dtOldKey.Rows[0]["OLD_V_TVTYPE_ID"].ToString();
                        oldPurMonthTargetId = dtOldKey.Rows[0]["OLD_PUR_MONTH_TARGET_ID"].ToString();
                    }
                    string strDel = @"DELETE FROM T_VE_BU_PUR_MONTH_TARGET A
                       WHERE 1 = 1
                         AND A.CARTYPE_DIVIDE_ID = @CARTYPE_DIVIDE_ID
                         AND A.TARGET_MONTH = @TARGET_MONTH
                         AND A.TARGET_TYPE_ID = @TARGET_TYPE_ID
                         AND A.DLR_ID = @DLR_ID";
                    // The affected-row count is not checked, because deleting nothing is the
                    // normal case for a key that has no target yet.
                    SqlQueryParser.Update(strDel, dicUnion, tran, "CARTYPE_DIVIDE_ID", "TARGET_MONTH", "TARGET_TYPE_ID", "DLR_ID");//删除已存在的数据
                    //添加数据
                    string strValue = dt.Rows[i][k].ToString();//表中值
                    //判断表中值是不是数字类型
                    if (dicUnion["IS_NUM"] == "0" && IsSignlessInter(strValue))//如果为int类型
                    {
                        // Integer types accept any non-negative number and round it to the nearest
                        // whole value with Convert.ToInt32: "7.6" becomes "8" and "2.5" becomes
                        // "2", since midpoints round to even.
                        dicUnion["TARGET_VALUE"] = Convert.ToInt32(Convert.ToDouble(strValue)).ToString();
                    }
                    else if (dicUnion["IS_NUM"] == "1" && strValue.IsDouble())
                    {
                        // Decimal types store the double.Parse form of the cell, so "3.50" is
                        // stored as "3.5".
                        dicUnion["TARGET_VALUE"] = double.Parse(strValue).ToString();
                    }
                    else
                    {
                        // The message names the dealer but not the column that held the bad cell.
                        throw new DataAccessException(dicUnion["DLR_SHORT_NAME"] + "输入目标量为无效数字!");
                    }
                    #region 插入值
                    // Base insert: SYS_GUID() supplies new PUR_MONTH_TARGET_ID and
                    // UPDATE_CONTROL_ID values, and IS_ENABLE is '1', so the replacement row is
                    // enabled whatever the deleted row held.
                    string strInsert = @"INSERT INTO T_VE_BU_PUR_MONTH_TARGET (
                   PUR_MONTH_TARGET_ID /*月度目标量ID*/,
                   CARTYPE_DIVIDE_ID /*车型划分ID*/,
                   TARGET_MONTH /*目标月份*/,
                   TARGET_TYPE_ID /*目标量类型ID*/,
                   TARGET_VALUE /*目标量值*/,
                   DLR_ID /*专营店ID*/,
                   CAR_BRAND_CODE /*品牌编码*/,
                   CREATOR /*创建人*/,
                   CREATED_DATE /*创建时间*/,
                   MODIFIER /*最后更新人员*/,
                   LAST_UPDATED_DATE /*最后更新时间*/,
                   IS_ENABLE /*是否可用*/,
                   UPDATE_CONTROL_ID /*并发控制字段*/
              )
               VALUES(
                   SYS_GUID(),
                   @CARTYPE_DIVIDE_ID,
                   @TARGET_MONTH,
                   @TARGET_TYPE_ID,
                   @TARGET_VALUE,
                   @DLR_ID,
                   @CAR_BRAND_CODE,
                   @USER_ID,
                   SYSDATE,
                   @USER_ID,
                   SYSDATE,
                   '1',
                   SYS_GUID()
              )";
                    #endregion
                    // When a row was replaced, the captured old ids are embedded as quoted
                    // literals with their single quotes doubled. If nothing was captured for a
                    // column, it is written as ''.
                    if (dtOldKey.Rows.Count > 0)
                    {
                        strInsert = string.Format(@"INSERT INTO T_VE_BU_PUR_MONTH_TARGET (
                   PUR_MONTH_TARGET_ID /*月度目标量ID*/,
                   CARTYPE_DIVIDE_ID /*车型划分ID*/,
                   TARGET_MONTH /*目标月份*/,
                   TARGET_TYPE_ID /*目标量类型ID*/,
                   TARGET_VALUE /*目标量值*/,
                   DLR_ID /*专营店ID*/,
                   CAR_BRAND_CODE /*品牌编码*/,
                   CREATOR /*创建人*/,
                   CREATED_DATE /*创建时间*/,
                   MODIFIER /*最后更新人员*/,
                   LAST_UPDATED_DATE /*最后更新时间*/,
                   IS_ENABLE /*是否可用*/,
                   UPDATE_CONTROL_ID /*并发控制字段*/,
                   OLD_V_TVTYPE_ID,
                   OLD_PUR_MONTH_TARGET_ID
              )
               VALUES(
                   SYS_GUID(),
                   @CARTYPE_DIVIDE_ID,
                   @TARGET_MONTH,
                   @TARGET_TYPE_ID,
                   @TARGET_VALUE,
                   @DLR_ID,
                   @CAR_BRAND_CODE,
                   @USER_ID,
                   SYSDATE,
                   @USER_ID,
                   SYSDATE,
                   '1',
                   SYS_GUID(),
                   '{0}',
                   '{1}'
              )", oldProductModelId.Replace("'", "''"), oldPurMonthTargetId.Replace("'", "''"));
                    }
                    // The bound names leave out the old ids because those are literals in the
                    // statement text.
                    int intResult = SqlQueryParser.Update(strInsert, dicUnion, tran,
                        "CARTYPE_DIVIDE_ID", "TARGET_MONTH", "TARGET_TYPE_ID", "TARGET_VALUE", "DLR_ID", "CAR_BRAND_CODE", "USER_ID");
                    if (intResult <= 0)
                    {
                        // The message reports i, the zero-based index of the data row.
                        throw new DataAccessException("第" + i + "行导入月度目标量失败！");
                    }
                }
            }
        }
        /// <summary>
        /// 导入年度目标量
        /// </summary>
        public void ImportYearTarget(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // Same sheet layout as the monthly import, but each column from index 3 names a target
            // type, taken from the header text before the first '-'. For example "TypeA-上半年" maps
            // to "TypeA". A header without '-' makes IndexOf return -1, and Substring then throws.
            DataTable dt = dicParam["Table"] as DataTable;
            IDictionary<string, string> dicUnion = new Dictionary<string, string>();
            dicUnion["USER_ID"] = dicParam["USER_ID"].ToString();
            if (!dicUnion.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicUnion["USER_ID"]))
            {
                throw new DataAccessException("操作人[USER_ID]不能为空！");
            }
            // TARGET_YEAR is the first four characters of YEAR; no month is involved.
            string targetYear = dicParam["YEAR"].ToString().Substring(0, 4);
            dicUnion["TARGET_YEAR"] = targetYear;
            dicUnion["CAR_BRAND_CODE"] = dicParam["CAR_BRAND_CODE"].ToString();
            SqlQueryParser parser = new SqlQueryParser();
            //循环确定表头
            for (int i = 3; i < dt.Columns.Count; i++)
            {
                // First pass: every header must resolve to exactly one enabled type of this brand
                // before any delete. IS_NUM left in dicUnion afterwards comes from the last
                // header, but the inner loop reloads it for each column.
                string tvtypename = dt.Columns[i].ColumnName.ToString().Trim();
                string split1 = tvtypename.Substring(0, tvtypename.IndexOf('-'));
                dicUnion["TARGET_TYPE_NAME"] = split1;
                SqlQueryParser parserType = new SqlQueryParser();
                parserType.Sql(@"SELECT A.IS_NUM
                          FROM T_VE_DB_TARGET_TYPE A
                         WHERE 1 = 1
                           AND A.IS_ENABLE = '1'
                        ");
                parserType.Sql("CAR_BRAND_CODE", "   AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE");
                parserType.Sql("TARGET_TYPE_NAME", "   AND A.TARGET_TYPE_NAME = @TARGET_TYPE_NAME");
                DataTable dtType = parserType.Query(dicUnion);
                if (dtType == null || dtType.Rows.Count <= 0 || dtType.Rows.Count > 1)
                {
                    throw new DataAccessException("目标量类型不存在或不是唯一的，请重新选择!");
                }
                else if (dtType.Rows.Count == 1)
                {
                    dicUnion["IS_NUM"] = dtType.Rows[0][0].ToString();
                }
            }
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Column 2 holds the dealer short name, resolved as in ImportMonthTarget to the
                // first matching ORG_TYPE '1' dealer.
                dicUnion["DLR_SHORT_NAME"] = dt.Rows[i][2].ToString();
                SqlQueryParser parseDlrId = new SqlQueryParser();
                parseDlrId.Sql("DLR_SHORT_NAME", @"SELECT A.DLR_ID FROM T_MDM_ORG_DLR A WHERE 1=1 AND A.ORG_TYPE='1' AND A.DLR_SHORT_NAME=@DLR_SHORT_NAME");
                DataTable dtDlrId = parseDlrId.Query(dicUnion);
                if (dtDlrId.Rows.Count <= 0 || dtDlrId == null)
                {
                    throw new DataAccessException(dicUnion["DLR_SHORT_NAME"] + "不是有效的一网专营店，不能导入!");
                }
                dicUnion["DLR_ID"] = dtDlrId.Rows[0][0].ToString();
                // For each type column: resolve the type id and IS_NUM, derive the half year,
                // replace any row for (year, half, type, dealer), then insert the cell.
                for (int k = 3; k < dt.Columns.Count; k++)
                {
                    string tvtypename = dt.Columns[k].ColumnName.ToString().Trim();
                    string split1 = tvtypename.Substring(0, tvtypename.IndexOf('-'));
                    dicUnion["TARGET_TYPE_NAME"] = split1;
                    SqlQueryParser parserVtypeId = new SqlQueryParser();
                    parserVtypeId.Sql(@"SELECT TARGET_TYPE_ID, A.IS_NUM
                          FROM T_VE_DB_TARGET_TYPE A
                         WHERE 1 = 1
                           AND A.IS_ENABLE = '1'
                        ");
                    parserVtypeId.Sql("CAR_BRAND_CODE", "   AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE");
                    parserVtypeId.Sql("TARGET_TYPE_NAME", "   AND A.TARGET_TYPE_NAME = @TARGET_TYPE_NAME");
                    DataTable dtDivideId = parserVtypeId.Query(dicUnion);
                    // The first pass already required a unique match for these names, so
                    // TARGET_TYPE_ID and IS_NUM are refreshed for this column. If the lookup does
                    // not return exactly one row, the previous column's values stay in dicUnion.
                    if (dtDivideId != null && dtDivideId.Rows.Count == 1)
                    {
                        dicUnion["TARGET_TYPE_ID"] = dtDivideId.Rows[0][0].ToString();
                        dicUnion["IS_NUM"] = dtDivideId.Rows[0][1].ToString();
                    }
                    // The half year comes from the column position: k=3 gives (3+1)%2 = 0 (上半年),
                    // k=4 gives 1 (下半年), and k=5 gives 0 again. Columns must therefore alternate
                    // first half and second half, starting at index 3.
                    int halfY = (k + 1) % 2;
                    dicUnion["HALF_YEAR"] = halfY.ToString();
                    // Only OLD_PUR_YEAR_TARGET_ID is carried over from the replaced row; the read
                    // passes tran, as in the monthly import.
                    string oldPurYearTargetId = string.Empty;
                    SqlQueryParser parserOldKey = new SqlQueryParser();
                    parserOldKey.Sql(@" SELECT *
                           FROM T_VE_BU_PUR_YEAR_TARGET A
                          WHERE 1 = 1
                        ");
                    parserOldKey.Sql("TARGET_YEAR", "    AND A.TARGET_YEAR = @TARGET_YEAR");
                    parserOldKey.Sql("HALF_YEAR", "    AND A.HALF_YEAR = @HALF_YEAR");
                    parserOldKey.Sql("TARGET_TYPE_ID", "    AND A.TARGET_TYPE_ID = @TARGET_TYPE_ID");
                    parserOldKey.Sql("DLR_ID", "    AND A.DLR_ID = @DLR_ID");
                    DataTable dtOldKey = parserOldKey.Query(dicUnion, tran);
                    if (dtOldKey.Rows.Count > 0)
                    {
                        oldPurYearTargetId = dtOldKey.Rows[0]["OLD_PUR_YEAR_TARGET_ID"].ToString();
                    }
                    //判断是否已存在目标量,已存则进行删除
                    string strDel = @"DELETE FROM T_VE_BU_PUR_YEAR_TARGET A
                     WHERE 1 = 1
                        AND A.TARGET_YEAR = @TARGET_YEAR
                        AND A.HALF_YEAR = @HALF_YEAR
                        AND A.TARGET_TYPE_ID = @TARGET_TYPE_ID
                        AND  A.DLR_ID=@DLR_ID";
                    // HALF_YEAR is part of the delete key, so the two half-year columns of one
                    // type replace separate rows.
                    SqlQueryParser.Update(strDel, dicUnion, tran, "TARGET_YEAR", "HALF_YEAR", "TARGET_TYPE_ID", "DLR_ID");//删除已存在的数据
                    //添加数据
                    string strValue = dt.Rows[i][k].ToString();//表中值
                    //判断表中值是不是数字类型
                    if (dicUnion["IS_NUM"] == "0" && IsSignlessInter(strValue))//如果为int类型
                    {
                        // For integer types the text goes through int.Parse, so it must be
                        // whole-number text. Decimal types store the double.Parse form instead.
                        dicUnion["TARGET_VALUE"] = int.Parse(strValue).ToString();
                    }
                    else if (dicUnion["IS_NUM"] == "1" && strValue.IsDouble())
                    {
                        dicUnion["TARGET_VALUE"] = double.Parse(strValue).ToString();
                    }
                    else
                    {
                        throw new DataAccessException(dicUnion["DLR_SHORT_NAME"] + "输入目标量为无效数字!");
                    }
                    #region 插入值
                    // Base insert: HALF_YEAR is bound from the column position, and
                    // PUR_YEAR_TARGET_ID and UPDATE_CONTROL_ID are fresh SYS_GUID() values.
                    string strInsert = @"INSERT INTO T_VE_BU_PUR_YEAR_TARGET  (
                   PUR_YEAR_TARGET_ID /*月度目标量ID*/,
                   TARGET_YEAR /*年份*/,
                   TARGET_TYPE_ID /*目标量类型ID*/,
                   TARGET_VALUE /*目标量值*/,
                   DLR_ID /*专营店ID*/,
                   CAR_BRAND_CODE /*品牌编码*/,
                   CREATOR /*创建人*/,
                   CREATED_DATE /*创建时间*/,
                   MODIFIER /*最后更新人员*/,
                   LAST_UPDATED_DATE /*最后更新时间*/,
                   IS_ENABLE /*是否可用*/,
                   UPDATE_CONTROL_ID /*并发控制字段*/,
                   HALF_YEAR /*上半年/下半年*/
              )
               VALUES(
                   SYS_GUID(),
                   @TARGET_YEAR,
                   @TARGET_TYPE_ID,
                   @TARGET_VALUE,
                   @DLR_ID,
                   @CAR_BRAND_CODE,
                   @USER_ID,
                   SYSDATE,
                   @USER_ID,
                   SYSDATE,
                   '1',
                   SYS_GUID(),
                  @HALF_YEAR
              )";
                    #endregion
                    if (dtOldKey.Rows.Count > 0)
                    {
                        // Variant used when a row was replaced. It carries OLD_PUR_YEAR_TARGET_ID
                        // as a quoted literal with its quotes doubled.
                        strInsert = string.Format(@"INSERT INTO T_VE_BU_PUR_YEAR_TARGET  (
                   PUR_YEAR_TARGET_ID /*月度目标量ID*/,
                   TARGET_YEAR /*年份*/,
                   TARGET_TYPE_ID /*目标量类型ID*/,
                   TARGET_VALUE /*目标量值*/,
                   DLR_ID /*专营店ID*/,
                   CAR_BRAND_CODE /*品牌编码*/,
                   CREATOR /*创建人*/,
                   CREATED_DATE /*创建时间*/,
                   MODIFIER /*最后更新人员*/,
                   LAST_UPDATED_DATE /*最后更新时间*/,
                   IS_ENABLE /*是否可用*/,
                   UPDATE_CONTROL_ID /*并发控制字段*/,
                   HALF_YEAR /*上半年/下半年*/,
                   OLD_PUR_YEAR_TARGET_ID
              )
               VALUES(
                   SYS_GUID(),
                   @TARGET_YEAR,
                   @TARGET_TYPE_ID,
                   @TARGET_VALUE,
                   @DLR_ID,
                   @CAR_BRAND_CODE,
                   @USER_ID,
                   SYSDATE,
                   @USER_ID,
                   SYSDATE,
                   '1',
                   SYS_GUID(),
                  @HALF_YEAR,
                  '{0}'
              )", oldPurYearTargetId.Replace("'", "''"));
                    }
                    // HALF_YEAR is bound with the other values. A zero count aborts with the
                    // zero-based row index.
                    int intResult = SqlQueryParser.Update(strInsert, dicUnion, tran, "TARGET_YEAR", "TARGET_TYPE_ID", "TARGET_VALUE", "DLR_ID", "CAR_BRAND_CODE", "USER_ID", "HALF_YEAR");
                    if (intResult <= 0)
                    {
                        throw new DataAccessException("第" + i + "行导入年度目标量失败！");
                    }
                }
            }
        }
        /// <summary>
        /// 查询目标量类型设置
        /// </summary>
        /// <param name="dicParam">条件:  TARGET_TYPE_NAME（目标量类型名称）,IS_NUM是否小数,CARRY_UNIT携带单位,CAR_BRAND_CODE_LIST品牌编码列表,CAR_BRAND_CODE品牌编码，IS_STATISTICS是否统计，IS_ENABLE是否可用</param>
        /// <returns>目标量类型信息</returns>
        public DataTable QueryTargetTypeSet(IDictionary<string, string> dicParam)
        {
            // Returns enabled target types whose brand is also enabled. IS_NUM, IS_STATISTICS and
            // IS_ENABLE each appear twice: as display text through DECODE ('1'/'0' become 是/否 or
            // 启用/停用, other values pass through), and raw as IS_NUM1, IS_STATISTICS1 and
            // IS_ENABLE1.
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"SELECT B.CAR_BRAND_CN,
                   A.CAR_BRAND_CODE,
                   A.TARGET_TYPE_NAME,
                   DECODE( A.IS_NUM, '1', '是', '0', '否', A.IS_NUM) AS IS_NUM,
                   A.CARRY_UNIT,
                   DECODE( A.IS_STATISTICS, '1', '是', '0', '否', A.IS_STATISTICS) AS IS_STATISTICS,
                   DECODE( A.IS_ENABLE, '1', '启用', '0', '停用', A.IS_ENABLE) AS IS_ENABLE,
                   A.TARGET_TYPE_ID,
                   A.UPDATE_CONTROL_ID,
                   A.IS_NUM AS IS_NUM1,
                   A.IS_STATISTICS AS IS_STATISTICS1,
                   A.IS_ENABLE AS IS_ENABLE1
              FROM T_VE_DB_TARGET_TYPE A
             INNER JOIN T_MDM_CAR_BRAND B ON A.CAR_BRAND_CODE = B.CAR_BRAND_CODE
                                         AND B.IS_ENABLE = '1'
                                         WHERE 1=1 AND A.IS_ENABLE = '1'
                        ");
            // CAR_BRAND_CODE filters on one brand. CAR_BRAND_CODE_LIST below adds an IN list, and
            // both can apply together.
            parser.Sql("CAR_BRAND_CODE", "                             AND B.CAR_BRAND_CODE=@CAR_BRAND_CODE");
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST")
                       && dicParam["CAR_BRAND_CODE_LIST"] != null
                           && dicParam["CAR_BRAND_CODE_LIST"].ToString() != "")
            {
                // The brand list becomes quoted literals through ToSqlInList and is concatenated
                // into the statement, not bound.
                parser.Sql(@"  AND B.CAR_BRAND_CODE in (" + ToSqlInList(dicParam["CAR_BRAND_CODE_LIST"]) + " )");
            }
            // Name and unit go through parser.Like rather than the equality form used for the
            // flags.
            parser.Like("TARGET_TYPE_NAME", "                             AND A.TARGET_TYPE_NAME LIKE @TARGET_TYPE_NAME");
            parser.Sql("IS_NUM", "                             AND A.IS_NUM=@IS_NUM");
            parser.Like("CARRY_UNIT", "                             AND A.CARRY_UNIT LIKE @CARRY_UNIT");
            parser.Sql("IS_STATISTICS", "                             AND  A.IS_STATISTICS=@IS_STATISTICS");
            // The base WHERE already requires A.IS_ENABLE = '1', so passing IS_ENABLE '0' returns
            // no rows.
            parser.Sql("IS_ENABLE", "                             AND A.IS_ENABLE=@IS_ENABLE");
            return parser.Query(dicParam);
        }
        /// <summary>
        /// 更新目标量类型设置
        /// </summary>
        public void UpdateTargetTypeSet(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Every missing required field is collected into one newline-separated message and
            // thrown together, so the caller sees all gaps at once. CARRY_UNIT is bound but is not
            // among the checked fields.
            StringBuilder sb = new StringBuilder();
            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                sb.Append("最后更新人员[USER_ID]不能为空;");
                sb.Append("\n");
            }
            if (!dicParam.ContainsKey("IS_ENABLE") || string.IsNullOrEmpty(dicParam["IS_ENABLE"]))
            {
                sb.Append("是否可用[IS_ENABLE]不能为空;");
                sb.Append("\n");
            }
            if (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                sb.Append("并发控制字段[UPDATE_CONTROL_ID]不能为空;");
                sb.Append("\n");
            }
            if (!dicParam.ContainsKey("TARGET_TYPE_ID") || string.IsNullOrEmpty(dicParam["TARGET_TYPE_ID"]))
            {
                sb.Append("目标量类型ID[TARGET_TYPE_ID]不能为空;");
                sb.Append("\n");
            }
            if (!dicParam.ContainsKey("IS_STATISTICS") || string.IsNullOrEmpty(dicParam["IS_STATISTICS"]))
            {
                sb.Append("是否统计[IS_STATISTICS]不能为空;");
                sb.Append("\n");
            }
            if (!dicParam.ContainsKey("TARGET_TYPE_NAME") || string.IsNullOrEmpty(dicParam["TARGET_TYPE_NAME"]))
            {
                sb.Append("目标量类型名称[TARGET_TYPE_NAME]不能为空;");
                sb.Append("\n");
            }
            if (!dicParam.ContainsKey("IS_NUM") || string.IsNullOrEmpty(dicParam["IS_NUM"]))
            {
                sb.Append("是否小数[IS_NUM]不能为空;");
                sb.Append("\n");
            }
            if (sb.Length > 0)
            {
                throw new DataAccessException(sb.ToString());
            }
            // Keyed on TARGET_TYPE_ID plus the caller's UPDATE_CONTROL_ID, and issues a new
            // SYS_GUID token. CAR_BRAND_CODE is not changed.
            string sql = @"UPDATE T_VE_DB_TARGET_TYPE SET 
                   TARGET_TYPE_NAME= @TARGET_TYPE_NAME /*目标量类型名称*/,
                   IS_NUM= @IS_NUM /*是否小数*/,
                   IS_STATISTICS= @IS_STATISTICS /*是否统计*/,
                   CARRY_UNIT= @CARRY_UNIT /*携带单位*/,
                   MODIFIER= @USER_ID /*最后更新人员*/,
                   LAST_UPDATED_DATE= SYSDATE /*最后更新时间*/,
                   IS_ENABLE= @IS_ENABLE /*是否可用*/,
                   UPDATE_CONTROL_ID= SYS_GUID() /*并发控制字段*/
               WHERE 1=1 
                   AND TARGET_TYPE_ID=@TARGET_TYPE_ID 
                   AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ";
            int intResult = SqlQueryParser.Update(sql, dicParam, tran, "TARGET_TYPE_NAME", "IS_NUM", "IS_STATISTICS", "CARRY_UNIT", "USER_ID", "IS_ENABLE", "TARGET_TYPE_ID", "UPDATE_CONTROL_ID");
            // Zero rows is reported as ConcurrencyException: either the token no longer matches or
            // the id does not exist.
            if (intResult == 0)
            {
                throw new ConcurrencyException("更新目标量类型失败-影响行数为0.");
            }
        }

        /// <summary>
        /// 增加目标量类型设置
        /// </summary>
        public void AddTargetTypeSet(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Uses the same collected validation as UpdateTargetTypeSet, minus the id and token,
            // which the insert generates with SYS_GUID().
            StringBuilder sb = new StringBuilder();
            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                sb.Append("最后更新人员[USER_ID]不能为空;");
                sb.Append("\n");
            }
            if (!dicParam.ContainsKey("IS_ENABLE") || string.IsNullOrEmpty(dicParam["IS_ENABLE"]))
            {
                sb.Append("是否可用[IS_ENABLE]不能为空;");
                sb.Append("\n");
            }
            if (!dicParam.ContainsKey("IS_STATISTICS") || string.IsNullOrEmpty(dicParam["IS_STATISTICS"]))
            {
                sb.Append("是否统计[IS_STATISTICS]不能为空;");
                sb.Append("\n");
            }
            if (!dicParam.ContainsKey("TARGET_TYPE_NAME") || string.IsNullOrEmpty(dicParam["TARGET_TYPE_NAME"]))
            {
                sb.Append("目标量类型名称[TARGET_TYPE_NAME]不能为空;");
                sb.Append("\n");
            }
            if (!dicParam.ContainsKey("IS_NUM") || string.IsNullOrEmpty(dicParam["IS_NUM"]))
            {
                sb.Append("是否小数[IS_NUM]不能为空;");
                sb.Append("\n");
            }
            if (sb.Length > 0)
            {
                throw new DataAccessException(sb.ToString());
            }
            // CAR_BRAND_CODE and CARRY_UNIT come straight from dicParam without the checks above.
            string sql = @"INSERT INTO T_VE_DB_TARGET_TYPE
                (TARGET_TYPE_ID /*目标量类型ID*/,
                 TARGET_TYPE_NAME /*目标量类型名称*/,
                 IS_NUM /*是否小数*/,
                 IS_STATISTICS /*是否统计*/,
                 CARRY_UNIT /*携带单位*/,
                 CAR_BRAND_CODE /*品牌编码*/,
                 CREATOR /*创建人*/,
                 CREATED_DATE /*创建时间*/,
                 MODIFIER /*最后更新人员*/,
                 LAST_UPDATED_DATE /*最后更新时间*/,
                 IS_ENABLE /*是否可用*/,
                 UPDATE_CONTROL_ID /*并发控制字段*/)
              VALUES
                (SYS_GUID(),
                 @TARGET_TYPE_NAME,
                 @IS_NUM,
                 @IS_STATISTICS,
                 @CARRY_UNIT,
                 @CAR_BRAND_CODE,
                 @USER_ID,
                 SYSDATE,
                 @USER_ID,
                 SYSDATE,
                 @IS_ENABLE,
                 SYS_GUID())";
            int intResult = SqlQueryParser.Update(sql, dicParam, tran, "TARGET_TYPE_NAME", "IS_NUM", "IS_STATISTICS", "CARRY_UNIT", "CAR_BRAND_CODE", "USER_ID", "IS_ENABLE");
            // Zero inserted rows also raises ConcurrencyException, the same error type as the
            // update.
            if (intResult == 0)
            {
                throw new ConcurrencyException("新增目标量类型失败-影响行数为0.");
            }

        }
         #region 修改目标量自定义车型
        /// <summary>
        /// 根据条件查询目标量车型
        /// </summary>
        /// <param name="dicParam">条件:  CAR_BRAND_CODE（品牌编码，查询条件）,IS_ENABLE（状态值）,CAR_TYPE_NAME（车型组名称）,CAR_SERIES_ID（车型ID）</param>
        /// <returns>返回查询结果</returns>
        public DataTable QueryTargetCarTypeSet(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            StringBuilder sb = new StringBuilder();
            // The brand is required, so the result always covers a single brand.
            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("品牌编码[CAR_BRAND_CODE]不能为空;");
            }
            SqlQueryParser parser = new SqlQueryParser();
            // Lists car-type divisions with the series shown as code/name, and the brand name.
            // Although B is LEFT JOINed, the WHERE test on B.IS_ENABLE keeps only divisions whose
            // series exists and is enabled. CARTYPE_GROUP_TYPE is decoded to a label for '0', '1'
            // and '2'; other values come back NULL.
            parser.Sql(@"SELECT C.CAR_BRAND_CODE, /*车辆品牌编码*/
                               C.CAR_BRAND_CN, /*车辆品牌名称*/
                               A.CARTYPE_DIVIDE_ID,
                               A.CAR_SERIES_ID,
                               A.BASE_SERIES_ID,
                               B.CAR_SERIES_CODE||'/'||B.CAR_SERIES_CN AS CAR_SERIES_CN,
                               A.CAR_TYPE_NAME,
                               A.IS_ENABLE,
                               DECODE(A.IS_ENABLE, '1', '启用', '0', '停用', A.IS_ENABLE) AS IS_ENABLE_NAME,
                               DECODE(A.CARTYPE_GROUP_TYPE, 
                                      '1',
                                      '自定义提车车型划分',
                                      '0',
                                      '目标量导入车型划分',
                                      '2',
                                      '自定义交车车型划分') AS CARTYPE_GROUP_TYPE,
                            A.UPDATE_CONTROL_ID
                          FROM T_VE_DB_VE_CARTYPE_DIVIDE A
                          LEFT JOIN T_MDM_VE_CAR_SERIES B ON A.CAR_SERIES_ID = B.CAR_SERIES_ID
                         INNER JOIN T_MDM_CAR_BRAND C ON A.CAR_BRAND_CODE = C.CAR_BRAND_CODE
                                                     AND C.IS_ENABLE = '1'
                         WHERE 1 = 1
                           AND B.IS_ENABLE = '1'
                        ");
            parser.Sql("CAR_BRAND_CODE", "   AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            parser.Sql("IS_ENABLE", "   AND A.IS_ENABLE = @IS_ENABLE");
            // CAR_TYPE_NAME matches anywhere in the name through '%'||value||'%'.
            parser.Sql("CAR_TYPE_NAME", "   AND A.CAR_TYPE_NAME LIKE '%'||  @CAR_TYPE_NAME||'%'");
            parser.Sql("CAR_SERIES_ID", "   AND A.CAR_SERIES_ID=@CAR_SERIES_ID");
            return parser.Query(dicParam);
        }
        /// <summary>
        /// 根据条件配车型划分明细设置查询
        /// </summary>
        /// <param name="dicParam">条件:CARTYPE_DIVIDE_ID（车型划分ID）</param>
        /// <returns>返回查询结果</returns>
        public DataTable QueryCarTypeDivideListSet(IDictionary<string, string> dicParam)
        {
            // The division id is required, so the detail list always belongs to one division.
            if (!dicParam.ContainsKey("CARTYPE_DIVIDE_ID") || string.IsNullOrEmpty(dicParam["CARTYPE_DIVIDE_ID"]))
            {
                throw new DataAccessException("车型划分ID[CARTYPE_DIVIDE_ID]不能为空;");
            }
            SqlQueryParser parser = new SqlQueryParser();
            // Returns the division's enabled detail rows joined to the configuration view, limited
            // to the three listed SUPPLY_STATUS codes. A NULL ASSESS_RATE is shown as '1'.
            // SaveCarTypeDivideListSet and DeleteCarTypeDivideListSet read CARTYPE_DIVIDE_D_ID and
            // UPDATE_CONTROL_ID back from these rows.
            parser.Sql(@"SELECT 
                        C.CAR_BRAND_CN,
                        C.CAR_SERIES_CNCODE,
                               C.BASE_CAR_SERIES_CNCODE,
                               C.SMALL_CAR_TYPE_CODE,
                               C.CAR_CONFIG_CODE,
                               DECODE(A.IS_ENABLE, '1', '启用', '0', '停用', A.IS_ENABLE) AS IS_ENABLE_NAME,
                               A.IS_ENABLE,
                               C.SUPPLY_STATUS,
                               F_DB_GETLOOKVALUE('VE0014',C.SUPPLY_STATUS, '') AS REMARK /*备注*/,
                               nvl(A.ASSESS_RATE,'1') AS ASSESS_RATE/*考核点数*/,
                               A.CARTYPE_DIVIDE_D_ID,
                               A.UPDATE_CONTROL_ID

                          FROM T_VE_DB_VE_CARTYPE_DIVIDE_D A,
                               T_VE_DB_VE_CARTYPE_DIVIDE   B,
                               V_VE_BASE_CARTYPECONFIG     C
                         WHERE A.CARTYPE_DIVIDE_ID = B.CARTYPE_DIVIDE_ID
                           AND C.CAR_CONFIG_ID = A.CAR_CONFIG_ID
                           AND C.SUPPLY_STATUS IN ('SP', 'TP', 'PR')
                           AND A.IS_ENABLE='1'
                           AND B.IS_ENABLE='1'
                           AND C.IS_ENABLE='1'
                        ");
            parser.Sql("CARTYPE_DIVIDE_ID", "   AND A.CARTYPE_DIVIDE_ID=@CARTYPE_DIVIDE_ID");
            return parser.Query(dicParam);
        }
        /// <summary>
        /// 根据条件配车型划分明细设置查询
        /// </summary>
        /// <param name="dicParam">条件:CARTYPE_DIVIDE_ID（车型划分ID）</param>
        /// <returns>返回查询结果</returns>
        public DataTable QueryCarTypeDivideListNotSet(IDictionary<string, string> dicParam)
        {
            // Lists enabled configurations of the brand that have no detail row in the given
            // division. Its CAR_CONFIG_ID, CAR_BRAND_CODE and CAR_CONFIG_CODE columns are the ones
            // AddCarTypeDivideListSet reads from each row.
            if (!dicParam.ContainsKey("CARTYPE_DIVIDE_ID") || string.IsNullOrEmpty(dicParam["CARTYPE_DIVIDE_ID"]))
            {
                throw new DataAccessException("车型划分ID[CARTYPE_DIVIDE_ID]不能为空;");
            }
            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("车辆品牌编码[CAR_BRAND_CODE]不能为空;");
            }
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"SELECT C.CAR_CONFIG_ID,
                               C.CAR_BRAND_CODE,
                               C.CAR_BRAND_CN,
                               C.CAR_SERIES_CNCODE,
                               C.BASE_CAR_SERIES_CNCODE,
                               C.SMALL_CAR_TYPE_CODE,
                               C.CAR_CONFIG_CODE,
                               DECODE(C.IS_ENABLE, '1', '启用', '0', '停用', C.IS_ENABLE) AS IS_ENABLE_NAME,
                               C.IS_ENABLE,
                               C.SUPPLY_STATUS,
                               F_DB_GETLOOKVALUE('VE0014', C.SUPPLY_STATUS, '') AS REMARK /*备注*/
                          FROM V_VE_BASE_CARTYPECONFIG C WHERE 1=1
                        ");
            parser.Sql("CAR_BRAND_CODE", " AND  C.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            // BASE_SERIES_ID optionally narrows the list to one base series.
            parser.Sql("BASE_SERIES_ID", " AND C.BASE_SERIES_ID = @BASE_SERIES_ID");
            // SUPPLY_STATUS_LIST is spliced in as literal text: quotes are removed and each comma
            // becomes "','", so "SP,TP" becomes IN ('SP','TP'). Spaces after commas are kept, so
            // "SP, TP" yields ' TP'. A key that is present but null makes Trim throw.
            if (dicParam.ContainsKey("SUPPLY_STATUS_LIST"))
            {
                if (dicParam["SUPPLY_STATUS_LIST"].Trim()!= string.Empty)
                {
                    parser.Sql(" AND C.SUPPLY_STATUS IN ('" +
                        dicParam["SUPPLY_STATUS_LIST"].Trim().Replace("'", "").Replace(",", "','") + "')");
                }
            }

            // Opens a NOT EXISTS subquery that only the CARTYPE_DIVIDE_ID fragment below closes.
            // That is why the id is required at the top of the method.
            parser.Sql(@"  
                          AND C.IS_ENABLE='1'
                          AND NOT EXISTS
                         (SELECT 1
                                  FROM T_VE_DB_VE_CARTYPE_DIVIDE_D A, T_VE_DB_VE_CARTYPE_DIVIDE B
                                 WHERE A.CARTYPE_DIVIDE_ID = B.CARTYPE_DIVIDE_ID
                                   AND C.CAR_CONFIG_ID = A.CAR_CONFIG_ID
                                   AND A.CAR_BRAND_CODE = C.CAR_BRAND_CODE
                        ");
            // This fragment both restricts the subquery to the division and supplies its closing
            // parenthesis.
            parser.Sql("CARTYPE_DIVIDE_ID", "           AND A.CARTYPE_DIVIDE_ID = @CARTYPE_DIVIDE_ID)");
            return parser.Query(dicParam);
        }

        /// <summary>
        /// 保存车型划分明细设置
        /// </summary>
        public void SaveCarTypeDivideListSet(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // Updates ASSESS_RATE for each detail row in CarTypeDivideList. The table needs
            // CARTYPE_DIVIDE_D_ID, UPDATE_CONTROL_ID and ASSESS_RATE columns.
            DataTable dt = (DataTable)dicParam["CarTypeDivideList"];
            if (dt == null || dt.Rows.Count == 0)
            {
                throw new DataAccessException("没有传入车型划分明细设置数据！");
            }
            IDictionary<string, string> dicUnion = dicParam.DicConstructWithChange();
            // USER_ID from dicParam is written as MODIFIER on every row.
            dicUnion["USER_ID"] = dicParam["USER_ID"].ToString();
            int count = 0;
            string assessRate = string.Empty;
            foreach (DataRow dr in dt.Rows)
            {
                // The values are trimmed. After these assignments the ContainsKey checks below
                // always pass, so only emptiness is actually tested.
                dicUnion["CARTYPE_DIVIDE_D_ID"] = dr["CARTYPE_DIVIDE_D_ID"].ToString().Trim();
                dicUnion["UPDATE_CONTROL_ID"] = dr["UPDATE_CONTROL_ID"].ToString().Trim();
                dicUnion["ASSESS_RATE"] = dr["ASSESS_RATE"].ToString().Trim();
                if (!dicUnion.ContainsKey("CARTYPE_DIVIDE_D_ID") || string.IsNullOrEmpty(dicUnion["CARTYPE_DIVIDE_D_ID"]))
                {
                    throw new DataAccessException("车型划分明细ID[CARTYPE_DIVIDE_D_ID]不能为空;");
                }
                if (!dicUnion.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicUnion["UPDATE_CONTROL_ID"]))
                {
                    throw new DataAccessException("并发控制ID[UPDATE_CONTROL_ID]不能为空;");
                }

                assessRate = string.Empty;//初始化考核点数为空
                assessRate = dicUnion["ASSESS_RATE"].ToString().Trim();
                if (!string.IsNullOrEmpty(assessRate))  
                {                //考核点数不为空
                    double tempAssessRate = Convert.ToDouble(assessRate);
                    if (tempAssessRate < 0 || tempAssessRate > 100)
                    {   //考核点数不为0~100的非负数
                        throw new DataAccessException("考核点数：" + dr["ASSESS_RATE"].ToString().Trim() + "考核点数必须是0~100的非负小数");
                    }
                }

                // Matches on detail id and control token, but unlike the other updates here it
                // does not replace UPDATE_CONTROL_ID, so the same token stays valid after the
                // save.
                int intResult = SqlQueryParser.Update(@"UPDATE T_VE_DB_VE_CARTYPE_DIVIDE_D A
                 SET A.ASSESS_RATE       = @ASSESS_RATE,
                     A.MODIFIER          = @USER_ID,
                     A.LAST_UPDATED_DATE = SYSDATE
               WHERE A.CARTYPE_DIVIDE_D_ID = @CARTYPE_DIVIDE_D_ID
                 AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID", dicUnion, tran,
                 "ASSESS_RATE",
                 "USER_ID",
                 "CARTYPE_DIVIDE_D_ID",
                 "UPDATE_CONTROL_ID");
                // A missing or stale row aborts the batch with a ConcurrencyException naming the
                // detail id; earlier rows are already updated within tran.
                if (!(intResult > 0))
                {
                    throw new ConcurrencyException("车型划分明细ID：" + dr["CARTYPE_DIVIDE_D_ID"].ToString().Trim() + "更新失败！");
                }
                count++;
            }
            if (!(count == dt.Rows.Count))
            {
                throw new DataAccessException("保存失败！");
            }
        }

        /// <summary>
        /// 删除车型划分明细设置
        /// </summary>
        public void DeleteCarTypeDivideListSet(DbTransaction tran, IDictionary<string, object> dicParam)
        {

            // Deletes each listed detail row only while its UPDATE_CONTROL_ID still matches. Rows
            // are processed in table order, and the first miss throws.
            DataTable dt = (DataTable)dicParam["CarTypeDivideList"];
            if (dt == null || dt.Rows.Count == 0)
            {
                throw new DataAccessException("没有传入车型划分明细数据！");
            }
            IDictionary<string, string> dicUnion = dicParam.DicConstructWithChange();
            dicUnion["USER_ID"] = dicParam["USER_ID"].ToString();
            int count = 0;
            foreach (DataRow dr in dt.Rows)
            {
                dicUnion["CARTYPE_DIVIDE_D_ID"] = dr["CARTYPE_DIVIDE_D_ID"].ToString().Trim();
                dicUnion["UPDATE_CONTROL_ID"] = dr["UPDATE_CONTROL_ID"].ToString().Trim();
                if (!dicUnion.ContainsKey("CARTYPE_DIVIDE_D_ID") || string.IsNullOrEmpty(dicUnion["CARTYPE_DIVIDE_D_ID"]))
                {
                    throw new DataAccessException("车型划分明细ID[CARTYPE_DIVIDE_D_ID]不能为空;");
                }
                if (!dicUnion.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicUnion["UPDATE_CONTROL_ID"]))
                {
                    throw new DataAccessException("并发控制ID[UPDATE_CONTROL_ID]不能为空;");
                }
                // Deletion is keyed on detail id plus token, so a row that someone else changed
                // since it was read is left in place.
                int intResult = SqlQueryParser.Update(@"DELETE FROM  T_VE_DB_VE_CARTYPE_DIVIDE_D A
               WHERE A.CARTYPE_DIVIDE_D_ID = @CARTYPE_DIVIDE_D_ID
                 AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID", dicUnion, tran,
                 "CARTYPE_DIVIDE_D_ID",
                 "UPDATE_CONTROL_ID");
                if (!(intResult > 0))
                {
                    throw new ConcurrencyException("车型划分明细ID：" + dr["CARTYPE_DIVIDE_D_ID"].ToString().Trim() + "删除失败！");
                }
                count++;
            }
            if (!(count == dt.Rows.Count))
            {
                throw new DataAccessException("删除失败！");
            }
        }


        /// <summary>
        /// 添加车型划分明细设置
        /// </summary>
        public void AddCarTypeDivideListSet(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // Inserts one detail row for each selected configuration under CARTYPE_DIVIDE_ID, each
            // with new SYS_GUID ids and IS_ENABLE '1'.
            DataTable dt = (DataTable)dicParam["CarTypeDivideList"];
            if (dt == null || dt.Rows.Count == 0)
            {
                throw new DataAccessException("没有传入需添加的车型划分明细数据！");
            }
            IDictionary<string, string> dicUnion = dicParam.DicConstructWithChange();
            dicUnion["USER_ID"] = dicParam["USER_ID"].ToString();
            // The indexer throws KeyNotFoundException when CARTYPE_DIVIDE_ID is absent, so the
            // check below only catches an empty value.
            dicUnion["CARTYPE_DIVIDE_ID"] = dicParam["CARTYPE_DIVIDE_ID"].ToString();
            if (!dicUnion.ContainsKey("CARTYPE_DIVIDE_ID") || string.IsNullOrEmpty(dicUnion["CARTYPE_DIVIDE_ID"]))
            {
                throw new DataAccessException("没有传入需添加的车型划分主单ID");
            }
            int count = 0;
            foreach (DataRow dr in dt.Rows)
            {
                // CAR_CONFIG_CODE, CAR_BRAND_CODE and CAR_CONFIG_ID match columns returned by
                // QueryCarTypeDivideListNotSet.
                dicUnion["CAR_CONFIG_CODE"] = dr["CAR_CONFIG_CODE"].ToString();
                dicUnion["CAR_BRAND_CODE"] = dr["CAR_BRAND_CODE"].ToString();
                dicUnion["CAR_CONFIG_ID"] = dr["CAR_CONFIG_ID"].ToString();
                int intResult = SqlQueryParser.Update(@"INSERT INTO T_VE_DB_VE_CARTYPE_DIVIDE_D (
                   CARTYPE_DIVIDE_D_ID /*车型划分明细ID*/,
                   CARTYPE_DIVIDE_ID /*车型划分ID*/,
                   CAR_CONFIG_CODE /*车型配置编码(18位码)*/,
                   CAR_BRAND_CODE /*品牌编码*/,
                   CAR_CONFIG_ID /*车型配置ID*/,
                   CREATOR /*创建人*/,
                   CREATED_DATE /*创建时间*/,
                   MODIFIER /*最后更新人员*/,
                   LAST_UPDATED_DATE /*最后更新时间*/,
                   IS_ENABLE /*是否可用*/,
                   UPDATE_CONTROL_ID /*并发控制字段*/
              )
               VALUES(
                   SYS_GUID(),
                   @CARTYPE_DIVIDE_ID,
                   @CAR_CONFIG_CODE,
                   @CAR_BRAND_CODE,
                   @CAR_CONFIG_ID,
                   @USER_ID,
                    SYSDATE,
                   @USER_ID,
                   SYSDATE,
                   '1',
                   SYS_GUID()
              )", dicUnion, tran,
                   "CARTYPE_DIVIDE_ID",
                   "CAR_CONFIG_CODE",
                   "CAR_BRAND_CODE",
                   "CAR_CONFIG_ID",
                   "USER_ID");
                // Zero inserted rows for any configuration aborts the batch, naming that
                // configuration's code.
                if (!(intResult > 0))
                {
                    throw new ConcurrencyException("车型：" + dr["CAR_CONFIG_CODE"].ToString().Trim() + "添加失败！");
                }
                count++;
            }
            if (!(count == dt.Rows.Count))
            {
                throw new DataAccessException("添加失败！");
            }
        }

        /// <summary>
        /// 更新目标量车型设置
        /// </summary>
        public string UpdateTargetCarTypeSet(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Collects every missing field into one message before touching the database.
            StringBuilder sb = new StringBuilder();
            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                sb.Append("品牌编码不能为空;");
                sb.Append("\n");
            }
            if (!dicParam.ContainsKey("CAR_SERIES_ID") || string.IsNullOrEmpty(dicParam["CAR_SERIES_ID"]))
            {
                sb.Append("车系不能为空;");
                sb.Append("\n");
            }
            if (!dicParam.ContainsKey("CAR_TYPE_NAME") || string.IsNullOrEmpty(dicParam["CAR_TYPE_NAME"]))
            {
                sb.Append("车型组名称不能为空;");
                sb.Append("\n");
            }
            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                sb.Append("最后更新人员[USER_ID]不能为空;");
                sb.Append("\n");
            }
            if (!dicParam.ContainsKey("IS_ENABLE") || string.IsNullOrEmpty(dicParam["IS_ENABLE"]))
            {
                sb.Append("状态值不能为空;");
                sb.Append("\n");
            }
            if (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                sb.Append("并发控制字段[UPDATE_CONTROL_ID]不能为空;");
                sb.Append("\n");
            }
            if (!dicParam.ContainsKey("CARTYPE_DIVIDE_ID") || string.IsNullOrEmpty(dicParam["CARTYPE_DIVIDE_ID"]))
            {
                sb.Append("车型划分ID[CARTYPE_DIVIDE_ID]不能为空;");
                sb.Append("\n");
            }
            if (sb.Length > 0)
            {
                throw new DataAccessException(sb.ToString());
            }
            //判断车型划分是否重复
            if (CheckUpdateCarTypeNameExists(tran, dicParam))
            {
                // Rejects the change if another division (different CARTYPE_DIVIDE_ID) of the same
                // brand already uses the new name. The division's own row is excluded, so saving
                // an unchanged name passes.
                throw new DataAccessException("修改的目标量车型划分已经存在，请重新输入！");
            }
            StringBuilder strBuilder = new StringBuilder();
            // Updates series, name, state and modifier, keyed on id plus token, and writes a new
            // SYS_GUID token. The brand stays as stored.
            strBuilder.Append(@"UPDATE T_VE_DB_VE_CARTYPE_DIVIDE SET 
                 CAR_SERIES_ID= @CAR_SERIES_ID /*车系ID*/,
                 CAR_TYPE_NAME= @CAR_TYPE_NAME /*库存限制车型*/,
                 MODIFIER= @USER_ID /*最后更新人员*/,
                 LAST_UPDATED_DATE= SYSDATE /*最后更新时间*/,
                 IS_ENABLE= @IS_ENABLE /*是否可用*/,
                 UPDATE_CONTROL_ID= SYS_GUID() /*并发控制字段*/
             WHERE 1=1 
                 AND CARTYPE_DIVIDE_ID=@CARTYPE_DIVIDE_ID 
                 AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID 
            ");
            // column lists the @ names bound from dicParam; CAR_BRAND_CODE is validated above but
            // not written.
            string[] column = new string[] { "CAR_SERIES_ID", "CAR_TYPE_NAME", "USER_ID", "IS_ENABLE", "CARTYPE_DIVIDE_ID", "UPDATE_CONTROL_ID" };
            int intResult = SqlQueryParser.Update(strBuilder.ToString(), dicParam, tran, column);
            if (intResult == 0)
            {
                throw new ConcurrencyException("更新目标量自定义车型组失败-影响行数为0.");
            }
            // Returns the constant "1" whenever the update succeeds; every failure throws instead.
            string CarTypegroup = "1";
            return CarTypegroup;
        }

        /// <summary>
        /// 增加目标量车型设置
        /// </summary>
        public void AddTargetCarTypeSet(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Collects every missing field into one message before touching the database.
            StringBuilder sb = new StringBuilder();
            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                sb.Append("品牌编码不能为空;");
                sb.Append("\n");
            }
            if (!dicParam.ContainsKey("CAR_SERIES_ID") || string.IsNullOrEmpty(dicParam["CAR_SERIES_ID"]))
            {
                sb.Append("车系不能为空;");
                sb.Append("\n");
            }
            if (!dicParam.ContainsKey("CAR_TYPE_NAME") || string.IsNullOrEmpty(dicParam["CAR_TYPE_NAME"]))
            {
                sb.Append("车型组名称不能为空;");
                sb.Append("\n");
            }
            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                sb.Append("创建人不能为空;");
                sb.Append("\n");
            }
            if (!dicParam.ContainsKey("IS_ENABLE") || string.IsNullOrEmpty(dicParam["IS_ENABLE"]))
            {
                sb.Append("状态值不能为空;");
                sb.Append("\n");
            }
            if (sb.Length > 0)
            {
                throw new DataAccessException(sb.ToString());
            }
            //判断车型划分是否存在
            if (CheckAddCarTypeNameExists(tran, dicParam))
            {
                // The name check spans all divisions of the brand, enabled or not, so a disabled
                // division still blocks reuse of its name.
                throw new DataAccessException("该车型划分已经被维护到其他车型组中，请重新输入！");
            }
            // New divisions get SYS_GUID ids. This insert does not set CARTYPE_GROUP_TYPE or
            // BASE_SERIES_ID.
            string strAdd = @"INSERT INTO T_VE_DB_VE_CARTYPE_DIVIDE (
                   CARTYPE_DIVIDE_ID /*车型划分ID*/,
                   CAR_SERIES_ID /*车系ID*/,
                   CAR_BRAND_CODE /*品牌编码*/,
                   CAR_TYPE_NAME /*车型划分名称*/,
                   CREATOR /*创建人*/,
                   CREATED_DATE /*创建时间*/,
                   MODIFIER /*最后更新人员*/,
                   LAST_UPDATED_DATE /*最后更新时间*/,
                   IS_ENABLE /*是否可用*/,
                   UPDATE_CONTROL_ID /*并发控制字段*/
              )
               VALUES(
                   SYS_GUID(),
                   @CAR_SERIES_ID,
                   @CAR_BRAND_CODE,
                   @CAR_TYPE_NAME,
                   @USER_ID,
                   SYSDATE,
                   @USER_ID,
                   SYSDATE,
                   @IS_ENABLE,
                   SYS_GUID()
              )";
            string[] column = new string[] { "CAR_SERIES_ID", "CAR_BRAND_CODE", "CAR_TYPE_NAME", "USER_ID", "IS_ENABLE" };
            int intResult = SqlQueryParser.Update(strAdd, dicParam, tran, column);
            if (intResult == 0)
            {
                throw new ConcurrencyException("新增目标量自定义车型组失败-影响行数为0.");
            }
        }


        /// <summary>
        /// 查询自定义车型组名称是否在已维护的自定义车型组存在
        /// </summary>
        /// <param name="tran">事务对象</param>
        /// <param name="dicParam">CAR_TYPE_NAME，CAR_BRAND_CODE</param>
        /// <returns>存在则返回true,否则返回false</returns>
        private bool CheckAddCarTypeNameExists(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Counts divisions with the given name and brand. COUNT(1) returns exactly one row, so
            // Rows[0] is always present, and any count above zero means the name is taken.
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"SELECT COUNT(1)
                          FROM T_VE_DB_VE_CARTYPE_DIVIDE A
                         WHERE 1 = 1
                        ");
            parser.Sql("CAR_TYPE_NAME", "   AND A.CAR_TYPE_NAME = @CAR_TYPE_NAME");
            parser.Sql("CAR_BRAND_CODE", "   AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE");

            DataTable dt = parser.Query(dicParam);
            return int.Parse(dt.Rows[0][0].ToString()) > 0;

        }
        /// <summary>
        /// 检查修改的车型划分是否在已经存在
        /// </summary>
        /// <param name="dicParam">车型划分名称，品牌编码</param>
        /// <returns>存在则为TRUE，否则返回FALSE</returns>
        private bool CheckUpdateCarTypeNameExists(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Runs the same count as CheckAddCarTypeNameExists, with the current division excluded
            // through CARTYPE_DIVIDE_ID <> @CARTYPE_DIVIDE_ID.
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"SELECT COUNT(1)
                          FROM T_VE_DB_VE_CARTYPE_DIVIDE A
                         WHERE 1 = 1
                        ");
            parser.Sql("CAR_TYPE_NAME", "   AND A.CAR_TYPE_NAME = @CAR_TYPE_NAME");
            parser.Sql("CAR_BRAND_CODE", "   AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE");
            parser.Sql("CARTYPE_DIVIDE_ID", "   AND A.CARTYPE_DIVIDE_ID<>@CARTYPE_DIVIDE_ID");
            DataTable dt = parser.Query(dicParam);
            return int.Parse(dt.Rows[0][0].ToString()) > 0;
        }

        #endregion

        /// <summary>
        /// 获取当年及次年
        /// </summary>
        public DataTable QueryInitYear(IDictionary<string, string> dicParam)
        {
            // Returns one row with the current and next year from the database clock, each
            // followed by '年'. Oracle converts TO_CHAR(SYSDATE,'YYYY') to a number for + 1 and
            // back to text for ||. The statement has nothing to bind from dicParam.
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"SELECT TO_CHAR(SYSDATE, 'YYYY') || '年' AS THISYEAR,
                               TO_CHAR(SYSDATE, 'YYYY') + 1 || '年' AS NEXTYEAR
                          FROM DUAL
                        ");
            return parser.Query(dicParam);
        }

        /// <summary>
        /// 查询专营店目标量，用于导出目标量维护模板
        /// </summary>
        public DataTable QureyDlrTargetValueQuery(IDictionary<string, string> dicParam)
        {
            // Wraps an inner target query t in an outer query over the dealer/brand view c, LEFT
            // JOINed on DLR_ID. Every dealer that passes the outer filters appears, with NULL
            // target columns when it has no targets. The inner query is monthly when TARGET_TYPE
            // is "MONTH" and yearly otherwise, including when TARGET_TYPE is missing.
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@" select *from V_CYVATRA_DLR_SALE_BRAND_INFO c left join (  ");
            if (dicParam.ContainsKey("TARGET_TYPE") && !string.IsNullOrEmpty(dicParam["TARGET_TYPE"]) && dicParam["TARGET_TYPE"] == "MONTH")
            {
                // Monthly inner query: joins targets to the division (as B, and again as CA on the
                // same id), target type D, series BS and the dealer view V_CYVATRA_DLR_ORG_VE, all
                // enabled. It adds division, type and series names for the template.
                parser.Sql(@"  SELECT 
                                   C.CAR_BRAND_CN, /*品牌*/
                                   C.AREA_NAME, /* 地区*/
                                   C.BIG_AREA_NAME, /*大区*/
                                   
                                   C.SMALL_AREA_NAME, /*小区*/C.PROVINCE_NAME, /*省份*/
                                   C.CITY_NAME, /*城市*/
                                   C.DLR_SHORT_NAME, /* 专营店*/
                                   B.CAR_TYPE_NAME, /*车型划分名称*/
                                   A.PUR_MONTH_TARGET_ID /*月度目标量ID*/,
                                   A.CARTYPE_DIVIDE_ID /*车型划分ID*/,
                                   CA.CAR_TYPE_NAME AS CARTYPE_GROUP_TYPE_NAME,
                                   B.CARTYPE_GROUP_TYPE,
                                   CA.CARTYPE_DIVIDE_CODE,D.TARGET_TYPE_NAME,
                                   BS.CAR_BRAND_CODE,
                                   BS.CAR_SERIES_CN,
                                   BS.CAR_SERIES_CODE,
                                   A.TARGET_MONTH /*目标月份*/,
                                   B.BASE_SERIES_ID /*基准车系ID*/,
                                   A.TARGET_TYPE_ID /*目标量类型ID*/,
                                   A.TARGET_VALUE /*目标量值*/,
                                   A.INPUT_STATUS /*输入状态*/,
                                   A.DLR_ID /*专营店ID*/,
                                   --A.CAR_BRAND_CODE /*品牌编码*/,
                                   A.IS_ENABLE /*是否可用*/,
                                   A.UPDATE_CONTROL_ID /*并发控制字段*/,
                                   B.CAR_SERIES_ID
                              FROM T_VE_BU_PUR_MONTH_TARGET  A,
                                   T_VE_DB_VE_CARTYPE_DIVIDE B,
                                   V_CYVATRA_DLR_ORG_VE          C,
                                   T_VE_DB_TARGET_TYPE       D,
                                   T_MDM_VE_CAR_SERIES       BS,
                                   T_VE_DB_VE_CARTYPE_DIVIDE CA
                             WHERE 1 = 1
                               AND A.CARTYPE_DIVIDE_ID = B.CARTYPE_DIVIDE_ID
                               AND A.DLR_ID = C.DLR_ID
                               AND A.IS_ENABLE = '1'
                               AND B.IS_ENABLE = '1'
            AND  C.IS_ENABLE='1'
               
               AND   D.IS_ENABLE='1'
               
              AND BS.IS_ENABLE='1'
              
              AND  CA.IS_ENABLE='1'
              
                               and A.TARGET_TYPE_ID = D.TARGET_TYPE_ID
                               AND B.CAR_SERIES_ID = BS.CAR_SERIES_ID
                               AND A.CARTYPE_DIVIDE_ID = CA.CARTYPE_DIVIDE_ID       ");
                //按目标类型过滤
                if (ObjectExtentions.SafeGet(dicParam, "TARGET_TYPE_ID").Length > 0)
                {
                    // TARGET_TYPE_ID and TARGET_TYPE_ID_LIST both accept comma lists, and each
                    // adds its own IN filter when present.
                    parser.Sql(" AND A.TARGET_TYPE_ID IN (" + ToSqlInList(dicParam["TARGET_TYPE_ID"].ToString()) + ")");
                }
                if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
                {
                    // Inside t, the brand list filters on the division's brand. The outer query
                    // applies the same list again to the dealer's sale brand.
                    parser.Sql(" AND B.CAR_BRAND_CODE IN ( " + ToSqlInList(dicParam["CAR_BRAND_CODE_LIST"]) + " )");
                }
                //过滤月度
                parser.Sql("YEARS", " AND to_char(to_date(A.TARGET_MONTH, 'yyyymm'), 'YYYY') = @YEARS ");
                // YEARS above and MONTH here compare parts of the six-character yyyymm
                // TARGET_MONTH that ImportMonthTarget writes. MONTH must be two digits to equal
                // the 'mm' output.
                parser.Sql("MONTH", " AND to_char(to_date(A.TARGET_MONTH, 'yyyymm'), 'mm') = @MONTH ");
                parser.Sql("CAR_BRAND_CODE", "   AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE ");
                //按目标类型过滤
                if (dicParam.ContainsKey("TARGET_TYPE_ID_LIST")
                    && !string.IsNullOrEmpty(dicParam["TARGET_TYPE_ID_LIST"]))
                {
                    parser.Sql(" AND A.TARGET_TYPE_ID IN (" + ToSqlInList(dicParam["TARGET_TYPE_ID_LIST"]) + " )");
                }
                //按车型划分过滤
                if (dicParam.ContainsKey("CARTYPE_GROUP_TYPE_LIST")
                    && !string.IsNullOrEmpty(dicParam["CARTYPE_GROUP_TYPE_LIST"]))
                {
                    // CARTYPE_GROUP_TYPE_LIST is matched against CA.CARTYPE_DIVIDE_ID, so it
                    // carries division ids.
                    parser.Sql("AND CA.CARTYPE_DIVIDE_ID IN (" + ToSqlInList(dicParam["CARTYPE_GROUP_TYPE_LIST"]) + " )");
                }
            }
            //年度
            else
            {
                // Yearly inner query: the requested year is bound into the projection as TITAL and
                // TARGET_YEAR, and HALF_YEAR is decoded to 上半年 or 下半年. The YEARS filter compares
                // TARGET_YEAR after a to_date/to_char round trip.
                parser.Sql(@"SELECT C.CAR_SALE_BRAND_CN AS CAR_BRAND_CN, /*品牌*/
                               C.AREA_NAME, /* 地区*/
                               C.BIG_AREA_NAME, /*大区*/
                               C.SMALL_AREA_NAME, /*小区*/
                               C.PROVINCE_NAME, /*省份*/
                               C.CITY_NAME, /*城市*/
                               C.DLR_SHORT_NAME, /* 专营店*/      
                               B.TARGET_TYPE_NAME , 
                               @YEARS||'年年度目标' AS TITAL,
                               DECODE(A.HALF_YEAR, '0', '上半年', '1', '下半年') AS HALF_YEAR,
                               A.PUR_YEAR_TARGET_ID /*月度目标量ID*/,
                               A.CARTYPE_DIVIDE_ID /*车型划分ID*/,
                               @YEARS AS TARGET_YEAR /*目标月份*/,
                               A.TARGET_TYPE_ID /*目标量类型ID*/,
                               A.TARGET_VALUE /*目标量值*/,
                               A.INPUT_STATUS /*输入状态*/,
                               A.DLR_ID /*专营店ID*/,
                               A.CAR_BRAND_CODE /*品牌编码*/,
                               A.IS_ENABLE /*是否可用*/,
                               A.UPDATE_CONTROL_ID /*并发控制字段*/
                          FROM T_VE_BU_PUR_YEAR_TARGET   A,
                              -- T_VE_DB_VE_CARTYPE_DIVIDE BB,
                               V_CYVATRA_DLR_SALE_BRAND_INFO C,
                               T_VE_DB_TARGET_TYPE       B
                         WHERE 1 = 1  
                           AND A.DLR_ID = C.DLR_ID 
                           AND A.TARGET_TYPE_ID = B.TARGET_TYPE_ID
                           AND C.ORG_TYPE IN ('1', '3')
                           AND C.CAR_SALE_BRAND_CODE = A.CAR_BRAND_CODE
                           AND A.IS_ENABLE = '1'
                           AND B.IS_ENABLE = '1' ");
                //过滤年度
                parser.Sql("YEARS", "    AND to_char(to_date(A.Target_Year, 'yyyy'), 'YYYY') = @YEARS ");
                parser.Sql("CAR_BRAND_CODE", "   AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE ");
            }

            // Closes t and joins it on dealer id; the outer filters keep only enabled dealers that
            // have a brand name.
            parser.Sql(@"  ) t on c.DLR_ID =t.dlr_id
                         where c.IS_ENABLE = '1'
                           AND c.CAR_BRAND_CN IS NOT NULL
                           ");
            //专营店
            //如果有专营店IDS，通过专营店ID过滤查询结果,讲专营店IDS构造成IN的条件查询方式放入
            if (dicParam.ContainsKey("DLR_ID_LIST") &&
                !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"]))
            {
                // An explicit DLR_ID_LIST takes priority. Otherwise a USER_ID limits the dealers
                // to the list DCommonRule.QueryUserDealer returns for that user. With neither, no
                // dealer restriction is added.
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"].ToString(), "C.DLR_ID", 600));
            }
            //如果没有专营店IDS，但是有USER_ID,这时候就要通过用户来获取该用户的权限专营店进行过滤
            else if (dicParam.ContainsKey("USER_ID")
                && dicParam["USER_ID"] != null && dicParam["USER_ID"].ToString() != "")
            {
                IDictionary<string, string> userDic = new Dictionary<string, string>();
                userDic["USER_ID"] = dicParam["USER_ID"].ToString();
                DCommonRule dbCommonRule = new DCommonRule();
                string strDlrList = dbCommonRule.QueryUserDealer(userDic);
                parser.Sql(StringHelper.GetQueryConditionUseOr(strDlrList, "C.DLR_ID", 600));
            }
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST")
                && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                // The outer brand filter uses the dealer's sale brand code from c.
                parser.Sql(" AND C.CAR_SALE_BRAND_CODE IN ( " + ToSqlInList(dicParam["CAR_BRAND_CODE_LIST"]) + " )");
            }
            // Sorts by area, big area, small area, province, city and dealer ids, so the template
            // groups dealers geographically.
            parser.Sql(" order by  c.AREA_ID,c.BIG_AREA_ID,c.SMALL_AREA_ID,c.PROVINCE_ID,c.CITY_ID,c.DLR_ID");
            return parser.Query(dicParam);
        }

        /// <summary>
        /// 查询全部一级经销商
        /// </summary>
        public DataTable GetAllDLRdt(IDictionary<string, string> dicParam)
        {
            // Lists enabled dealers that have a brand name, from V_CYVATRA_DLR_ORG_VE and without
            // targets. It applies the same dealer-scope rules as QureyDlrTargetValueQuery plus an
            // optional brand list on the dealer's brand code.
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"SELECT C.CAR_BRAND_CN, /*品牌*/
                           C.AREA_NAME, /* 地区*/
                           C.BIG_AREA_NAME, /*大区*/
                          
                           C.SMALL_AREA_NAME, /*小区*/ C.PROVINCE_NAME, /*省份*/
                           C.CITY_NAME, /*城市*/
                           C.DLR_SHORT_NAME /* 专营店*/
                  from V_CYVATRA_DLR_ORG_VE C
                 where C.IS_ENABLE ='1'   AND C.CAR_BRAND_CN IS NOT NULL 
                  
                ");
            //专营店
            //如果有专营店IDS，通过专营店ID过滤查询结果,讲专营店IDS构造成IN的条件查询方式放入
            if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"]))
            {
                // Explicit dealer ids win over the user's permitted dealers, as in
                // QureyDlrTargetValueQuery.
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"].ToString(), "C.DLR_ID", 600));
            }
            //如果没有专营店IDS，但是有USER_ID,这时候就要通过用户来获取该用户的权限专营店进行过滤
            else if (dicParam.ContainsKey("USER_ID")
                && dicParam["USER_ID"] != null && dicParam["USER_ID"].ToString() != "")
            {
                IDictionary<string, string> userDic = new Dictionary<string, string>();
                userDic["USER_ID"] = dicParam["USER_ID"].ToString();
                DCommonRule dbCommonRule = new DCommonRule();
                string strDlrList = dbCommonRule.QueryUserDealer(userDic);
                parser.Sql(StringHelper.GetQueryConditionUseOr(strDlrList, "C.DLR_ID", 600));
            }
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                parser.Sql(" AND C.CAR_BRAND_CODE IN ( " + ToSqlInList(dicParam["CAR_BRAND_CODE_LIST"]) + " )");
            }
            return parser.Query(dicParam);
        }
        /// <summary>
        /// 导出时用到的目标车型类型
        /// </summary>
        public DataTable InitDataTarget(IDictionary<string, string> dicParam)
        {
            SqlQueryParser parser = new SqlQueryParser();
            // Returns distinct names and ids of enabled divisions that have both a name and a
            // series, optionally for a brand list. These are the conditions ImportMonthTarget
            // checks for its division headers, although the import filters by a single brand.
            parser.Sql(@"SELECT   DISTINCT     A.CAR_TYPE_NAME,A.CARTYPE_DIVIDE_ID /* DECODE(A.CARTYPE_GROUP_TYPE,
                                      '1',
                                      '自定义提车车型划分',
                                      '0',
                                      '目标量导入车型划分',
                                      '2',
                                      '自定义交车车型划分') AS CARTYPE_GROUP_TYPE_NAME,
                                     A.CARTYPE_GROUP_TYPE */
                          FROM T_VE_DB_VE_CARTYPE_DIVIDE A  WHERE A.IS_ENABLE='1' AND A.CAR_TYPE_NAME IS NOT NULL AND A.CAR_SERIES_ID IS NOT NULL
                        ");

            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !StringHelper.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                // The brand list is made into quoted literals by ToSqlInList and appended as text.
                parser.Sql("  AND A.CAR_BRAND_CODE IN (" + ToSqlInList(dicParam["CAR_BRAND_CODE_LIST"]) + " ) ");
            }
            return parser.Query(dicParam);
        }
    }
}
