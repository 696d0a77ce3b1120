/*
 * Reads and rewrites the rows of T_VE_DB_ASSIGN_ONLINE, which tie dealers to a brand, base series
 * and car series for online stock assignment. The query method builds one Oracle statement in
 * pieces. It left-joins every enabled row of V_VE_BASE_BASESERIES to a grouped subquery that folds
 * the per-dealer rows into comma-separated ID and name lists, then turns the cash type IDs in each
 * row into names. The save method takes such comma-separated lists back. When earlier IDs are
 * given, it deletes the rows for one brand, base series and series, then inserts one row per
 * dealer, all on the caller's transaction.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using EVRILIO.DataAccess.Vehicle.BaseData.CommonRule;
using EVRILIO.Tools;
using VELTALIX.TEC.Data.Data2;

namespace EVRILIO.DataAccess.Vehicle.BaseData.PurchaseValidateRule
{
    public class DOnLineStoreBaseSeriesConfigure
    {
        private readonly string strSqlPre = "CYVATRA/整车管理/基础数据/在线库存基准车系设置/";
        /// <summary>
        /// 查询在线库存参加分配基准车系设置数据
        /// </summary>
        /// <param name="tran">事物</param>
        /// <returns></returns>
        public IDictionary<string, object> QueryOnLineAssignBaseSeriesConfig(DbTransaction tran
            , IDictionary<string, string> paraIn)
        {
            // When paging is asked for, dicOut is replaced by the paging result; otherwise it only
            // ever carries DT_RESULT.
            IDictionary<string, object>
                dicOut = new Dictionary<string, object>();

            // This parameter set stays empty, because every filter below is written into the SQL
            // text itself.
            IDictionary<string, string>
                dic = new Dictionary<string, string>();

            SqlQueryParser parser = new SqlQueryParser();
            // The subquery is left open after WHERE 1 = 1 so that the dealer filter lands inside
            // it, and the GROUP BY text further down closes it. WM_CONCAT joins the grouped values
            // with commas, giving one row per base series, series, cash type list and brand, with
            // DLR_IDS such as "d1,d2".
            parser.Sql(@" SELECT 
                0 as IS_SELECTED,
                AA.BASE_SERIES_ID, /*基准车系ID*/
                AA.BASE_CAR_SERIES_CNCODE,
                AA.CAR_BRAND_CN,
                AA.BASE_SERIES_CODE, /*基准车系编码*/
                AA.CAR_SERIES_ID, /*车系ID*/
                AA.CAR_SERIES_CODE, /*车系编码*/
                AA.CAR_BRAND_CODE,/*品牌*/
                BB.PURCASH_TYPES, /*存在多个采购资金类型，则用逗号分隔*/
                BB.DLR_IDS,
                BB.DLR_NAMES,
                BB.ASSIGN_ONLINE_IDS,
                BB.UPDATE_CONTROL_IDS
         
                FROM V_VE_BASE_BASESERIES AA
         
                LEFT JOIN
         
              (SELECT A.BASE_SERIES_ID, /*基准车系ID*/
                  A.CAR_SERIES_ID, /*车系ID*/
                  A.PURCASH_TYPES, /*采购资金类型*/
                  A.CAR_BRAND_CODE , /*品牌*/
                  WMSYS.WM_CONCAT(A.ASSIGN_ONLINE_ID) AS ASSIGN_ONLINE_IDS,
                  WMSYS.WM_CONCAT(A.UPDATE_CONTROL_ID) AS UPDATE_CONTROL_IDS,
                  WMSYS.WM_CONCAT(A.DLR_ID) AS DLR_IDS,
                  WMSYS.WM_CONCAT(B.DLR_SHORT_NAME) AS DLR_NAMES
             FROM T_VE_DB_ASSIGN_ONLINE A
            INNER JOIN T_MDM_ORG_DLR B ON A.DLR_ID = B.DLR_ID
                                      AND A.IS_ENABLE = '1'
                                      AND B.IS_ENABLE = '1'
            WHERE 1 = 1  ");

            // This filter sits inside the subquery, so it limits which assignment rows are folded
            // and joined, not which base series come back.
            if (paraIn.ContainsKey("DLR_IDS") && !string.IsNullOrEmpty(paraIn["DLR_IDS"])) //代表界面传入的经销商不为空
            {
                parser.Sql(EVRILIO.Tools.StringHelper.GetQueryConditionUseOr(paraIn["DLR_IDS"], "A.DLR_ID", 600));
            }
            else
            {
                // Without explicit dealers the filter falls back to the user's dealers, so paraIn
                // must then hold USER_ID or the indexer throws KeyNotFoundException.
                DCommonRule dtlRule = new DCommonRule();
                IDictionary<string, string> dictCond = new Dictionary<string, string>();
                dictCond["USER_ID"] = paraIn["USER_ID"];

                if (paraIn.ContainsKey("CAR_BRAND_CODE"))
                {
                    dictCond["CAR_BRAND_CODE"] = paraIn["CAR_BRAND_CODE"];
                }

                var userDealersStr = dtlRule.QueryUserDealer(dictCond);
                // The returned comma list is quoted item by item before use, so "d1,d2" becomes
                // "'d1','d2'".
                parser.Sql(EVRILIO.Tools.StringHelper.GetQueryConditionUseOr("'" + userDealersStr.Replace(",", "','") + "'", "A.DLR_ID", 600));
            }

            // This closes the subquery as BB. The ON clause matches on base series, series and
            // brand, so each BB row attaches only to its own series. Base series with no match
            // still appear, with empty BB columns.
            parser.Sql(@" GROUP BY A.BASE_SERIES_ID, /*基准车系ID*/
                      A.CAR_SERIES_ID, /*车系ID*/
                      A.PURCASH_TYPES, /*采购资金类型*/
                      A.CAR_BRAND_CODE 
           ) BB
         ON  AA.IS_ENABLE = '1' AND AA.BASE_SERIES_ID = BB.BASE_SERIES_ID AND AA.CAR_SERIES_ID = BB.CAR_SERIES_ID AND AA.CAR_BRAND_CODE = BB.CAR_BRAND_CODE
         WHERE 1=1  and aa.IS_ENABLE = '1' ");

            #region  必须查询条件

            // 品牌
            if (paraIn.ContainsKey("CAR_BRAND_CODE")
                && !string.IsNullOrEmpty(paraIn["CAR_BRAND_CODE"]))
            {
                parser.Sql(EVRILIO.Tools.StringHelper.GetQueryConditionUseOr(paraIn["CAR_BRAND_CODE"], "AA.CAR_BRAND_CODE", 600));
            }

            // This brand filter is independent of the one above, so when CAR_BRAND_CODE and
            // lstBrandCode are both set, both conditions are appended.
            if (paraIn.ContainsKey("lstBrandCode") && paraIn["lstBrandCode"] != null && paraIn["lstBrandCode"].ToString() != "")
            {
                parser.Sql(EVRILIO.Tools.StringHelper.GetQueryConditionUseOr(paraIn["lstBrandCode"], "AA.CAR_BRAND_CODE", 600));
            }

            // 基准车系
            if (paraIn.ContainsKey("BASE_SERIES_ID")
                && !string.IsNullOrEmpty(paraIn["BASE_SERIES_ID"]))
            {
                parser.Sql(EVRILIO.Tools.StringHelper.GetQueryConditionUseOr(paraIn["BASE_SERIES_ID"], "AA.BASE_SERIES_ID", 600));
            }
            #endregion
            if (paraIn.ContainsKey("CAR_SERIES_IDS")
               && !string.IsNullOrEmpty(paraIn["CAR_SERIES_IDS"]))
            {
                //车系ID (1,2)
                parser.Sql(EVRILIO.Tools.StringHelper.GetQueryConditionUseOr(paraIn["CAR_SERIES_IDS"], "AA.CAR_SERIES_ID", 600));
            }

            #region 可选条件

            //采购资金类型
            if (paraIn.ContainsKey("PURCASH_TYPES")
                && !string.IsNullOrEmpty(paraIn["PURCASH_TYPES"]))
            {
                // The fragment is built in paraIn itself, so the caller's dictionary comes back
                // with an extra PURCASHTYPE entry.
                paraIn["PURCASHTYPE"] = " AND (";
                string[] str = paraIn["PURCASH_TYPES"].ToString().Split(',');
                foreach (string s in str)
                {
                    paraIn["PURCASHTYPE"] += "BB.PURCASH_TYPES LIKE '%" + s.Replace("'", "") + "%' OR ";
                }

                // Drops the trailing "OR " and closes the bracket, so "1,2" yields " AND
                // (BB.PURCASH_TYPES LIKE '%1%' OR BB.PURCASH_TYPES LIKE '%2%' )". These tests run
                // on BB columns in the outer WHERE, so base series without assignment rows drop
                // out once this filter is used.
                paraIn["PURCASHTYPE"] = paraIn["PURCASHTYPE"].ToString().Substring(0, paraIn["PURCASHTYPE"].ToString().Length - 3) + ")";

                parser.Sql(paraIn["PURCASHTYPE"]);
            }
            #endregion

            DataTable resultDt = new DataTable();
            // Paging is used only when dtAll is exactly "false". Any other value, or no key, runs
            // the full query, which then needs the UNIQUE_FLAG key in paraIn.
            if (paraIn.ContainsKey("dtAll") && paraIn["dtAll"] == "false")
            {
                // The whole QueryPage result becomes dicOut, and its DT_RESULT table is the one
                // filled in below.
                dicOut = parser.QueryPage(paraIn, null);
                resultDt = dicOut["DT_RESULT"] as DataTable;
            }
            else
            {
                resultDt = DBVairable.QueryDataByVairable(parser.ToString(), dic, paraIn[StaticConstant.UNIQUE_FLAG].ToString(), null);
            }

            var pCashType = new DPurCashBrand();
            DataTable pDt = pCashType.QueryPurCashTypeOrder(tran, paraIn);

            // The column is added after loading, so both the paged and the unpaged table get it.
            // It starts as a copy of the raw ID list.
            resultDt.Columns.Add("PURCASH_TYPE_NAMES", typeof(string));

            foreach (DataRow dr in resultDt.Rows)
            {
                dr["PURCASH_TYPE_NAMES"] = dr["PURCASH_TYPES"];
                // Base series without assignments have an empty list, since DBNull prints as empty
                // text, and they keep it unchanged.
                if (dr["PURCASH_TYPES"].ToString() != string.Empty)
                {
                    foreach (DataRow pRow in pDt.Rows)
                    {
                        // Only cash type rows of the same brand apply. Each does a text Replace on
                        // the list, so "1,2" with 1 → Cash and 2 → Credit becomes "Cash,Credit".
                        if (dr["CAR_BRAND_CODE"].Equals(pRow["CAR_BRAND_CODE"]))
                            dr["PURCASH_TYPE_NAMES"] = dr["PURCASH_TYPE_NAMES"].ToString().Replace(pRow["PURCASH_TYPE_ID"].ToString(), pRow["PURCASH_TYPE_NAME"].ToString());
                    }
                }
            }

            // This is set again because in the unpaged branch dicOut is still the empty dictionary
            // from the top.
            dicOut["DT_RESULT"] = resultDt;

            return dicOut;
        }

        /// <summary>
        /// 保存在线库存参加分配基准车系
        /// </summary>
        /// <param name="tran">事物</param>
        /// <param name="paraIn"></param>
        public void SaveOnLineAssignBaseSeriesConfig(DbTransaction tran, IDictionary<string, object> paraIn)
        {
            // Built before the required-key checks and reused for every insert, with its
            // per-dealer keys overwritten on each pass.
            IDictionary<string
             , string> dicIn = ObjectExtentions.DicConstructWithChange(paraIn);
            //必传参数
            if (string.IsNullOrEmpty(paraIn["BASE_SERIES_ID"].ToString()))
            {
                // Each required key must exist in paraIn, or the indexer throws
                // KeyNotFoundException; an empty value throws DataAccessException instead.
                throw new DataAccessException("BASE_SERIES_ID不存在");
            }
            if (string.IsNullOrEmpty(paraIn["CAR_SERIES_ID"].ToString()))
            {
                throw new DataAccessException("CAR_SERIES_ID不存在");
            }
            if (string.IsNullOrEmpty(paraIn["CAR_BRAND_CODE"].ToString()))
            {
                throw new DataAccessException("CAR_BRAND_CODE不存在");
            }
            if (string.IsNullOrEmpty(paraIn["USER_ID"].ToString()))
            {
                throw new DataAccessException("USER_ID不存在");
            }
            int resultCount;

            //删除

            string[] arrEnableIds;
            string[] arrUpdateIds;
            // The delete runs only when both earlier ID lists are non-empty, so a first save for a
            // series goes straight to the inserts.
            if (!string.IsNullOrEmpty(paraIn["ASSIGN_ONLINE_IDS"].ToString())
                && !string.IsNullOrEmpty(paraIn["UPDATE_CONTROL_IDS"].ToString()))
            {
                arrEnableIds = paraIn["ASSIGN_ONLINE_IDS"].ToString().Split(',');
                arrUpdateIds = paraIn["UPDATE_CONTROL_IDS"].ToString().Split(',');

                // The two lists must have the same count, so "a,b" against "x" throws.
                if (arrEnableIds.Length != arrUpdateIds.Length)
                {
                    throw new DataAccessException("主键ID与控制ID个数不一致");
                }
                IDictionary<string, string> dicCond = new Dictionary<string, string>();
                dicCond["BASE_SERIES_ID"] = paraIn["BASE_SERIES_ID"].ToString();
                dicCond["CAR_SERIES_ID"] = paraIn["CAR_SERIES_ID"].ToString();
                dicCond["CAR_BRAND_CODE"] = paraIn["CAR_BRAND_CODE"].ToString();
                SqlQueryParser p = new SqlQueryParser();
                p.Sql(@" SELECT  B.ASSIGN_ONLINE_ID,B.CREATOR,B.CREATED_DATE  ,B.UPDATE_CONTROL_ID
                            FROM T_VE_DB_ASSIGN_ONLINE B  WHERE B.IS_ENABLE='1'")
                  .Sql("BASE_SERIES_ID", "AND B.BASE_SERIES_ID =@BASE_SERIES_ID", DbDataType.EQUAL)
                  .Sql("CAR_SERIES_ID", "AND B.CAR_SERIES_ID =@CAR_SERIES_ID", DbDataType.EQUAL)
                  .Sql("CAR_BRAND_CODE", "AND B.CAR_BRAND_CODE=@CAR_BRAND_CODE", DbDataType.EQUAL);
                // Re-reads the enabled rows for the same brand, base series and series on tran.
                // Finding none is reported as a ConcurrencyException in the else branch.
                var dtInfo = p.Query(dicCond, tran);

                if (dtInfo != null && dtInfo.Rows.Count > 0)
                {
                    IDictionary<string, string> dicUpdate = new Dictionary<string, string>();
                    dicUpdate.Clear();
                    dicUpdate.Add("CAR_BRAND_CODE", dicCond["CAR_BRAND_CODE"]);
                    dicUpdate.Add("BASE_SERIES_ID", dicCond["BASE_SERIES_ID"]);
                    dicUpdate.Add("CAR_SERIES_ID", dicCond["CAR_SERIES_ID"]);
                    var strSql =
                        @"  DELETE  T_VE_DB_ASSIGN_ONLINE A where A.CAR_BRAND_CODE=@CAR_BRAND_CODE AND a.base_series_id=@BASE_SERIES_ID AND A.CAR_SERIES_ID=@CAR_SERIES_ID ";

                    // Deletes every row for the three keys, enabled or not, and the returned count
                    // is not checked; the inserts below then replace them.
                    resultCount = SqlQueryParser.Update(strSql, dicUpdate, tran, "CAR_BRAND_CODE", "BASE_SERIES_ID", "CAR_SERIES_ID");

                }
                else
                {
                    throw new ConcurrencyException("保存在线库存基准车系设置失败！");
                }
            }

            // An empty DLR_IDS splits into one empty string, so the method returns after any
            // delete and leaves the series with no dealer rows.
            string[] strDLR_IDs = paraIn["DLR_IDS"].ToString().Split(',');
            if (strDLR_IDs.Length == 0 || strDLR_IDs[0] == "")
            {
                return;
            }
            foreach (var item in strDLR_IDs)
            {
                // Each dealer row gets a fresh ID here, while UPDATE_CONTROL_ID comes from
                // SYS_GUID in the SQL.
                dicIn["ASSIGN_ONLINE_ID"] = StringHelper.GetGUID();
                // Passed as text into TO_DATE with the format YYYY-MM-DD HH24:MI:SS, so the
                // current culture's DateTime.ToString output must match that pattern.
                dicIn["CREATED_DATE"] = System.DateTime.Now.ToString();
                dicIn["DLR_ID"] = item;

                dicIn["BASE_SERIES_ID"] = paraIn["BASE_SERIES_ID"].ToString();
                dicIn["CAR_SERIES_ID"] = paraIn["CAR_SERIES_ID"].ToString();
                // The types are sorted by string before storing, so "3,1,2" is saved as "1,2,3"
                // and "10,9" stays "10,9".
                dicIn["PURCASH_TYPES"] = string.Join(",", ((paraIn["PURCASH_TYPES"].ToString().Split(','))).OrderBy(s => s).ToArray());
                dicIn["CAR_BRAND_CODE"] = paraIn["CAR_BRAND_CODE"].ToString();
                dicIn["USER_ID"] = paraIn["USER_ID"].ToString();
                // CREATOR and MODIFIER both take USER_ID, LAST_UPDATED_DATE takes the database
                // clock, and IS_ENABLE starts at 1.
                const string strSqlSaveAssignOnLine = @" 
          INSERT INTO  T_VE_DB_ASSIGN_ONLINE A 	/*参与在线分配基准车系*/
          (
	           A.ASSIGN_ONLINE_ID,                                  /*ASSIGN_ONLINE_ID:参与在线分配基准车系ID*/
	           A.CAR_SERIES_ID,                                     /*CAR_SERIES_ID:车系ID*/
	           A.BASE_SERIES_ID,
	           A.PURCASH_TYPES,
	           A.CAR_BRAND_CODE,
	           A.CREATOR,
	           A.CREATED_DATE,
	           A.MODIFIER,
	           A.LAST_UPDATED_DATE,
	           A.IS_ENABLE,
	           A.UPDATE_CONTROL_ID,
               A.DLR_ID
          )
          VALUES
          (
	          @ASSIGN_ONLINE_ID,	                                        
	          @CAR_SERIES_ID,	                                            
	          @BASE_SERIES_ID,	                                           
	          @PURCASH_TYPES,	   
	          @CAR_BRAND_CODE,                                          	
	          @USER_ID,	                                                   
	            TO_DATE(@CREATED_DATE,'YYYY-MM-DD HH24:MI:SS'),	           
	          @USER_ID,	                                                  
	          SYSDATE,	                                                   
	          1,	                                                       
	          SYS_GUID(),	                                                    
        @DLR_ID  )";

                resultCount = SqlQueryParser.Update(strSqlSaveAssignOnLine, dicIn, tran,
                    "ASSIGN_ONLINE_ID", "USER_ID", "CAR_BRAND_CODE", "PURCASH_TYPES", "CAR_SERIES_ID", "BASE_SERIES_ID", "CREATED_DATE", "DLR_ID"
                    );

                // A zero count stops the loop with a ConcurrencyException. The delete and the rows
                // inserted for earlier dealers stay on tran for the caller to commit or roll back.
                if (resultCount == 0)
                {
                    throw new ConcurrencyException("保存在线库存基准车系设置失败！");
                }
            }
        }
    }
}
