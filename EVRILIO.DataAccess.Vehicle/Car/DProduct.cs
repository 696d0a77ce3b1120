/*
 * Reads and writes car series and base car series master data through SqlQueryParser, with every
 * method taking a DbTransaction and a string-keyed dictionary whose keys match the SQL parameter
 * names. The two query methods add one AND filter per non-empty key. They turn comma-separated
 * *_LIST values into IN lists through AppendInList and SplitInList, working on a copy of the input
 * so the generated per-item keys stay out of the caller's dictionary. The add methods check
 * required keys, reject duplicates with a COUNT query, then write a new GUID ID into the caller's
 * dictionary and return it. The update methods match on both the ID and UPDATE_CONTROL_ID and give
 * the row a fresh SYS_GUID() stamp, so a caller must re-read a row for its new stamp before
 * changing it again.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using EVRILIO.DataAccess.Common;
using EVRILIO.Tools;
using VELTALIX.TEC.Data.Data2;

namespace EVRILIO.DataAccess.Vehicle.Car
{
	public partial class DProduct
	{
        #region 车系
        /// <summary>
        /// Returns car series joined to their brand, filtered by whichever keys in dicData hold a
        /// non-empty value. Because of the INNER JOIN, a series whose CAR_BRAND_CODE has no row in
        /// T_MDM_CAR_BRAND is never returned. With no usable filters, every joined series comes
        /// back.
        /// </summary>
        public DataTable QueryCarseries(DbTransaction tran, IDictionary<string, string> dicData)
        {
            SqlQueryParser param = new SqlQueryParser();
            // AppendInList adds keys such as CAR_SERIES_ID_LIST_0 for each list item, so it writes
            // into this copy and the caller's dictionary is left unchanged.
            IDictionary<string, string> dicQuery = new Dictionary<string, string>(dicData);
            // WHERE 1 = 1 lets every optional filter below start with AND. CAR_SERIES_CNCODE joins
            // name and code with a slash, e.g. name X and code C1 give "X/C1".
            param.Sql(@"SELECT A.CAR_SERIES_ID /*车系ID*/,
                               A.CAR_SERIES_CODE /*车系编码*/,
                               A.CAR_BRAND_CODE /*品牌编码*/,
                               B.CAR_BRAND_CN /*品牌中文名称*/,
                               A.CAR_SERIES_CN /*车系中文名称*/,
                               A.CAR_SERIES_CN || '/' || A.CAR_SERIES_CODE AS CAR_SERIES_CNCODE /*车系名称&编码*/,
                               A.CAR_SERIES_EN /*车系英文名称*/,
                               A.SAP_CARSERIES_CODE /*车系SAP编码*/,
                               A.GDSNAME /* GDS 车系名称*/,
                               A.BEGIN_DATE /*投产日期*/,
                               A.END_DATE /* 停产日期*/,
                               A.PART_SERIES_CODE /*备件车系编码*/,
                               A.IS_ENABLE /*是否可用*/,
                               A.UPDATE_CONTROL_ID /*并发控制字段*/,
                               A.ORDER_NO /*排列顺序*/
                          FROM T_MDM_VE_CAR_SERIES A
                         INNER JOIN T_MDM_CAR_BRAND B
                            ON A.CAR_BRAND_CODE = B.CAR_BRAND_CODE
                         WHERE 1 = 1");

			// The exact and list filters for one column are independent, so if both are given a
			// row must satisfy both.
			if (dicData.ContainsKey("CAR_SERIES_ID") && !string.IsNullOrEmpty(dicData["CAR_SERIES_ID"]))
            {
                param.Sql("CAR_SERIES_ID", @"  AND A.CAR_SERIES_ID = @CAR_SERIES_ID");
            }

		    // A value such as "'S1','S2'" becomes A.CAR_SERIES_ID IN
		    // (@CAR_SERIES_ID_LIST_0,@CAR_SERIES_ID_LIST_1).
		    if (dicData.ContainsKey("CAR_SERIES_ID_LIST") && !string.IsNullOrEmpty(dicData["CAR_SERIES_ID_LIST"]))
		    {
		        AppendInList(param, dicQuery, "   AND A.CAR_SERIES_ID", "CAR_SERIES_ID_LIST");
		    }
            
			if (dicData.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
            {
                param.Sql("CAR_BRAND_CODE", @"   AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            }
            
			if (dicData.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE_LIST"]))
            {
                AppendInList(param, dicQuery, "   AND A.CAR_BRAND_CODE", "CAR_BRAND_CODE_LIST");
            }

            if (dicData.ContainsKey("CAR_SERIES_CODE") && !string.IsNullOrEmpty(dicData["CAR_SERIES_CODE"]))
            {
                // This is a substring match, so C1 finds XC1Y. Any % or _ in the value also acts
                // as a LIKE wildcard.
                param.Sql("CAR_SERIES_CODE", @"   AND A.CAR_SERIES_CODE LIKE '%' || @CAR_SERIES_CODE || '%'");
            }
            
			if (dicData.ContainsKey("CAR_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicData["CAR_SERIES_CODE_LIST"]))
            {
                AppendInList(param, dicQuery, "   AND A.CAR_SERIES_CODE", "CAR_SERIES_CODE_LIST");
            }
            
			if (dicData.ContainsKey("CAR_SERIES_CN") && !string.IsNullOrEmpty(dicData["CAR_SERIES_CN"]))
            {
                param.Sql("CAR_SERIES_CN", @"   AND A.CAR_SERIES_CN LIKE '%' || @CAR_SERIES_CN || '%'");
            }
            
			if (dicData.ContainsKey("CAR_SERIES_EN") && !string.IsNullOrEmpty(dicData["CAR_SERIES_EN"]))
            {
                param.Sql("CAR_SERIES_EN", @"   AND A.CAR_SERIES_EN LIKE '%' || @CAR_SERIES_EN || '%'");
            }

            if (dicData.ContainsKey("SAP_CARSERIES_CODE") && !string.IsNullOrEmpty(dicData["SAP_CARSERIES_CODE"]))
            {
                param.Sql("SAP_CARSERIES_CODE", @"   AND A.SAP_CARSERIES_CODE = @SAP_CARSERIES_CODE");
            }

            if (dicData.ContainsKey("IS_ENABLE") && !string.IsNullOrEmpty(dicData["IS_ENABLE"]))
            {
                param.Sql("IS_ENABLE", @"   AND A.IS_ENABLE = @IS_ENABLE");
            }

            // Brand code comes first, then ORDER_NO within each brand.
            param.Sql(@"   ORDER BY CAR_BRAND_CODE,A.ORDER_NO");  // 保持原来的顺序
			// The query runs on dicQuery rather than dicData, because only the copy holds the
			// per-item values that the IN lists refer to.
			return param.Query(dicQuery, tran);
		}

        private static void AppendInList(SqlQueryParser param, IDictionary<string, string> dicQuery, string strColumnSql, string strListKey)
        {
            // The caller must already have checked that strListKey is present, because the indexer
            // is read without a ContainsKey test.
            List<string> lstItems = SplitInList(dicQuery[strListKey]);
            // A non-empty string can still split into nothing, e.g. ",," or "''". Writing IN
            // (NULL) keeps the filter in place and matches no row, instead of dropping the filter
            // and returning everything.
            if (lstItems.Count == 0)
            {
                param.Sql(strColumnSql + " IN (NULL)");
                return;
            }
            param.Sql(strColumnSql + " IN (");
            for (int i = 0; i < lstItems.Count; i++)
            {
                // Item keys are the list key plus an index. If the caller's dictionary already
                // held such a key, it is overwritten in the copy.
                string strKey = strListKey + "_" + i;
                dicQuery[strKey] = lstItems[i];
                // The value is stored before the fragment naming @key is appended. The last item
                // closes the parenthesis, and the others add a comma.
                param.Sql(strKey, "@" + strKey + (i < lstItems.Count - 1 ? "," : ")"));
            }
        }

        /// <summary>
        /// Splits on commas outside single quotes. Outside quotes, whitespace is dropped, so "a b"
        /// becomes "ab". Inside quotes, every character is kept, commas included, and a doubled
        /// quote stands for one quote. For example, "'O''Neil', a b ,'x,y'" gives O'Neil, ab and
        /// x,y.
        /// </summary>
        private static List<string> SplitInList(string strList)
        {
            List<string> lstItems = new List<string>();
            StringBuilder sb = new StringBuilder();
            bool bInQuote = false;
            for (int i = 0; i < strList.Length; i++)
            {
                char c = strList[i];
                if (bInQuote)
                {
                    // A quote followed by another quote adds one literal quote and skips the
                    // second; a lone quote ends the quoted run. An unclosed quote keeps the rest
                    // of the string as part of the current item.
                    if (c != '\'') sb.Append(c);
                    else if (i + 1 < strList.Length && strList[i + 1] == '\'') { sb.Append('\''); i++; }
                    else bInQuote = false;
                }
                else if (c == '\'') bInQuote = true;
                else if (c == ',')
                {
                    // Empty items are skipped, so ",a,,b," gives just a and b, and a quoted empty
                    // string '' never becomes an item.
                    if (sb.Length > 0) lstItems.Add(sb.ToString());
                    sb.Length = 0;
                }
                else if (!char.IsWhiteSpace(c)) sb.Append(c);
            }
            // The text after the last comma has no comma of its own, so it is added here.
            if (sb.Length > 0) lstItems.Add(sb.ToString());
            return lstItems;
        }

        /// <summary>
        /// 添加车系
        /// </summary>
        /// <param name="tran">事务类</param>
        /// <param name="dicParam">查询参数</param>
        /// <returns>新车系ID</returns>
        public string AddCarseries(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // All required keys are checked before any database access, so a missing value fails
            // without running a query.
            if (dicParam == null)
            {
                throw new DataAccessException("传入的参数为空！");
            }
            if (!dicParam.ContainsKey("CAR_SERIES_CODE") || string.IsNullOrEmpty(dicParam["CAR_SERIES_CODE"]))
            {
                throw new DataAccessException("车系编码为空！");
            }
            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("品牌编码为空！");
            }
            if (!dicParam.ContainsKey("CAR_SERIES_CN") || string.IsNullOrEmpty(dicParam["CAR_SERIES_CN"]))
            {
                throw new DataAccessException("车系中文名称为空！");
            }
            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("当前登录用户ID为空！");
            }

            //数据查重处理
            if (this.CheckCarseriesExists(tran, dicParam))
            {
                // The duplicate check runs before CAR_SERIES_ID is assigned, so it compares only
                // brand, name and code.
                throw new DataAccessException("数据重复，请重新输入！");
            }

            //设置默认值
            if (!dicParam.ContainsKey("IS_ENABLE") || string.IsNullOrEmpty(dicParam["IS_ENABLE"]))
            {
                // The default is written into the caller's dictionary, so the caller sees
                // IS_ENABLE as "1" after the call.
                dicParam["IS_ENABLE"] = "1";
            }
            string strGuid = StringHelper.GetGUID();
            // The ID is made in code rather than in SQL so that it can be returned. It is also
            // left in dicParam for the caller.
            dicParam["CAR_SERIES_ID"] = strGuid;


            #region SqlText

            // The dates must arrive as 'YYYY-MM-DD HH24:MI:SS' text. USER_ID fills both CREATOR
            // and MODIFIER, and the concurrency stamp starts as a database-made SYS_GUID() that is
            // not returned.
            string strSql = @"INSERT INTO T_MDM_VE_CAR_SERIES T 
                        (CAR_SERIES_ID,
                         CAR_SERIES_CODE,
                         CAR_BRAND_CODE,
                         CAR_SERIES_CN,
                         CAR_SERIES_EN,
                         GDSNAME /*GDS车系名称*/,
                         BEGIN_DATE /*投产日期*/,
                         END_DATE /*停产日期*/,
                         SAP_CARSERIES_CODE,
                         
                         CREATOR,
                         CREATED_DATE,
                         MODIFIER,
                         LAST_UPDATED_DATE,
                         IS_ENABLE,
                         UPDATE_CONTROL_ID
                         )
                      VALUES
                        (@CAR_SERIES_ID,
                         @CAR_SERIES_CODE,
                         @CAR_BRAND_CODE,
                         @CAR_SERIES_CN,
                         @CAR_SERIES_EN,
                         @GDSNAME,
                         TO_DATE(@BEGIN_DATE,'YYYY-MM-DD HH24:MI:SS'),
                         TO_DATE(@END_DATE,'YYYY-MM-DD HH24:MI:SS'),
                         @SAP_CARSERIES_CODE,
                         
                         @USER_ID,
                         SYSDATE,
                         @USER_ID,
                         SYSDATE,
                         @IS_ENABLE,
                         SYS_GUID()
                         )";                          
            #endregion

            // The string array lists the dictionary keys whose values are passed as parameters to
            // this statement.
            int iRetu = SqlQueryParser.Update(strSql, dicParam, tran, new string[]
                                                                   {
                                                                       "CAR_SERIES_ID",
                                                                       "CAR_SERIES_CODE",
                                                                       "CAR_BRAND_CODE",
                                                                       "CAR_SERIES_CN",
                                                                       "CAR_SERIES_EN",
                                                                       "GDSNAME",
                                                                       "BEGIN_DATE",
                                                                       "END_DATE",
                                                                       "SAP_CARSERIES_CODE",
                                                                       "USER_ID",
                                                                       "IS_ENABLE"
                                                                   });

            // An insert that reports no affected row is raised as a ConcurrencyException rather
            // than returning the ID.
            if (iRetu <= 0)
            {
                throw new ConcurrencyException();
            }
            return strGuid;

        }

        /// <summary>
        /// 检查车系是否重复
        /// true：车系重复  false：车系不重复
        /// </summary>
        private bool CheckCarseriesExists(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Counts rows in the same brand whose Chinese name or code equals the new one. For
            // example, with brand B1, name X and code C1, an existing row with brand B1, name Y
            // and code C1 counts, but a row with brand B2 and code C1 does not.
            SqlQueryParser param = new SqlQueryParser();
            param.Sql(@"SELECT COUNT(1) /*存在纪录行数*/
                          FROM T_MDM_VE_CAR_SERIES T
                          WHERE 1 = 1");
            param.Sql("CAR_BRAND_CODE", @"  AND T.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            // The opening parenthesis here and the closing one in the next fragment group the two
            // OR tests, so the brand condition applies to both.
            param.Sql("CAR_SERIES_CN", @" AND ( T.CAR_SERIES_CN = @CAR_SERIES_CN OR");
            param.Sql("CAR_SERIES_CODE", @"  T.CAR_SERIES_CODE = @CAR_SERIES_CODE )");
            
            DataTable dt = param.Query(dicParam);
            // COUNT(1) with no GROUP BY always yields exactly one row, so Rows[0][0] is always
            // present.
            return int.Parse(dt.Rows[0][0].ToString()) > 0;

        }
        

        /// <summary>
        /// 更新车系信息
        /// </summary>
        /// <param name="tran">事务类</param>
        /// <param name="dicParam">查询参数</param>
        /// <returns>成功返回"1"</returns>
        public string UpdateCarseries(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Only ID, stamp, IS_ENABLE and USER_ID are required. The other columns change only
            // when their keys are passed.
            if (dicParam == null)
            {
                throw new DataAccessException("传入的参数为空！");
            }
            if (!dicParam.ContainsKey("CAR_SERIES_ID") || string.IsNullOrEmpty(dicParam["CAR_SERIES_ID"]))
            {
                throw new DataAccessException("传入的参数CAR_SERIES_ID为空！");
            }
            if (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("传入的参数UPDATE_CONTROL_ID为空！");
            }
            if (!dicParam.ContainsKey("IS_ENABLE") || string.IsNullOrEmpty(dicParam["IS_ENABLE"]))
            {
                throw new DataAccessException("传入的参数IS_ENABLE为空！");
            }
            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("传入的参数USER_ID为空！");
            }

            SqlQueryParser param = new SqlQueryParser();
            // The SET list is built clause by clause. The table line opens SET, and ORDER_NO
            // brings its own leading comma.
            param.Sql("UPDATE T_MDM_VE_CAR_SERIES t SET");
            // The Chinese and English names are tied to their keys, and each assignment ends with
            // a comma because more assignments always follow.
            param.Sql("CAR_SERIES_CN", @"   T.CAR_SERIES_CN      = @CAR_SERIES_CN,");
            param.Sql("CAR_SERIES_EN", @"   T.CAR_SERIES_EN      = @CAR_SERIES_EN,");                

            // These optional columns are chosen by key presence alone, so a key passed with an
            // empty value still produces an assignment.
            if (dicParam.ContainsKey("SAP_CARSERIES_CODE")) 
                param.Sql("SAP_CARSERIES_CODE", @"   T.SAP_CARSERIES_CODE = @SAP_CARSERIES_CODE,");                

            // The update parses dates as 'YYYY-MM-DD', while AddCarseries expects a time part as
            // well, so callers must send a different format to each.
            if (dicParam.ContainsKey("BEGIN_DATE")) 
                 param.Sql("BEGIN_DATE", @"  T.BEGIN_DATE=to_date(@BEGIN_DATE,'YYYY-MM-DD'),");                

            if (dicParam.ContainsKey("END_DATE")) 
                 param.Sql("END_DATE", @"   T.end_date =to_date(@END_DATE,'YYYY-MM-DD'),");                

            if (dicParam.ContainsKey("PART_SERIES_CODE")) 
                 param.Sql("PART_SERIES_CODE", @"   T.PART_SERIES_CODE=@PART_SERIES_CODE,");                

            if (dicParam.ContainsKey("GDSNAME")) 
                 param.Sql("GDSNAME", @" T.GDSNAME=@GDSNAME,");                

            // A new stamp on every write is what makes a second update with the old
            // UPDATE_CONTROL_ID match no row.
            param.Sql(@"   T.UPDATE_CONTROL_ID = SYS_GUID(),");
            param.Sql(@"   T.LAST_UPDATED_DATE = SYSTIMESTAMP,");
            
            // This assignment ends without a comma, and IS_ENABLE is required, so the SET list has
            // a valid last item even when ORDER_NO is absent.
            param.Sql("IS_ENABLE", @"   T.IS_ENABLE          = @IS_ENABLE");
            param.Sql("ORDER_NO", @"   , T.ORDER_NO          = @ORDER_NO");
            
            // Matching on both the ID and the caller's stamp means the row changes only if nobody
            // has written it since the caller read it.
            param.Sql("CAR_SERIES_ID", @"   WHERE T.CAR_SERIES_ID = @CAR_SERIES_ID");
            param.Sql("UPDATE_CONTROL_ID", @"   AND T.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID");


            int iRetu = param.Update(dicParam, tran);

            // Zero rows means either an unknown ID or a stale stamp; both are reported as
            // ConcurrencyException.
            if (iRetu <= 0)
            {
                throw new ConcurrencyException("更新车系失败！");
            }
            return "1";

        } 
        #endregion

        #region 基准车系
        /// <summary>
        /// Returns base car series from V_VE_BASE_BASESERIES, filtered by the non-empty keys in
        /// dicData, with the same copy-and-IN-list handling as QueryCarseries.
        /// </summary>
        public DataTable QueryBaseCarSeries(DbTransaction tran, IDictionary<string, string> dicData)
        {
            SqlQueryParser param = new SqlQueryParser();
            IDictionary<string, string> dicQuery = new Dictionary<string, string>(dicData);

            // Brand and car series columns are read straight from the view, so no join is written
            // here.
            param.Sql(@"SELECT BASE_SERIES_ID /*基准车系ID*/,
                            CAR_SERIES_ID /*车系ID*/,
                            BASE_SERIES_CODE /*基准车系编码*/,
                            BASE_CAR_SERIES_CN /*基准车系中文名称*/,
                            BASE_CAR_SERIES_CNCODE /*基准车系中文名称&编码*/,
                            BASE_CAR_SERIES_EN /*基准车系英文名称*/,
                            IS_ENABLE /*是否可用*/,
                            UPDATE_CONTROL_ID /*并发控制字段*/,
                            CAR_BRAND_CODE, /* 品牌*/
                            CAR_BRAND_CN,/*品牌中文名称*/
                            CAR_SERIES_CODE,  /*车系编码*/
                            CAR_SERIES_CN,  /* 车系中文*/
                            CAR_SERIES_EN,  /* 车系英文*/
                            CAR_SERIES_CNCODE,  /* 车系编码中文*/
                            SAP_CARSERIES_CODE   /*SAP车系编码*/
                            FROM V_VE_BASE_BASESERIES
                            WHERE 1 = 1");

            // Exact and list filters on the same column combine with AND, as in QueryCarseries.
            if (dicData.ContainsKey("BASE_SERIES_ID") && !string.IsNullOrEmpty(dicData["BASE_SERIES_ID"]))
            {
                param.Sql("BASE_SERIES_ID", @"  AND BASE_SERIES_ID = @BASE_SERIES_ID");
            }
        
            if (dicData.ContainsKey("BASE_SERIES_ID_LIST") && !string.IsNullOrEmpty(dicData["BASE_SERIES_ID_LIST"]))
            {
                AppendInList(param, dicQuery, "  AND BASE_SERIES_ID", "BASE_SERIES_ID_LIST");
            }
            
			if (dicData.ContainsKey("CAR_SERIES_ID") && !string.IsNullOrEmpty(dicData["CAR_SERIES_ID"]))
            {
                param.Sql("CAR_SERIES_ID", @"  AND CAR_SERIES_ID = @CAR_SERIES_ID");
            }
            if (dicData.ContainsKey("CAR_SERIES_ID_LIST") && !string.IsNullOrEmpty(dicData["CAR_SERIES_ID_LIST"]))
            {
                AppendInList(param, dicQuery, "  AND CAR_SERIES_ID", "CAR_SERIES_ID_LIST");
            }
            if (dicData.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
            {
                param.Sql("CAR_BRAND_CODE", @"  AND CAR_BRAND_CODE= @CAR_BRAND_CODE");
            }
            if (dicData.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE_LIST"]))
            {
                AppendInList(param, dicQuery, "  AND CAR_BRAND_CODE", "CAR_BRAND_CODE_LIST");
            }

            if (dicData.ContainsKey("BASE_SERIES_CODE") && !string.IsNullOrEmpty(dicData["BASE_SERIES_CODE"]))
            {
                 // Unlike the name filters, the SQL text adds no % around this value. Any wildcard
                 // comes from the value itself or from param.Like.
                 param.Like("BASE_SERIES_CODE", @"  AND BASE_SERIES_CODE like @BASE_SERIES_CODE");

            }
            if (dicData.ContainsKey("BASE_CAR_SERIES_CN") && !string.IsNullOrEmpty(dicData["BASE_CAR_SERIES_CN"]))
            {
                // This is a substring match, and % or _ in the value act as wildcards.
                param.Sql("BASE_CAR_SERIES_CN", @"  AND BASE_CAR_SERIES_CN LIKE '%' || @BASE_CAR_SERIES_CN || '%'");
            }
            if (dicData.ContainsKey("BASE_CAR_SERIES_EN") && !string.IsNullOrEmpty(dicData["BASE_CAR_SERIES_EN"]))
            {
                param.Sql("BASE_CAR_SERIES_EN", @"  AND BASE_CAR_SERIES_EN LIKE '%' || @BASE_CAR_SERIES_EN || '%'");
            }
            if (dicData.ContainsKey("BASE_CAR_SERIES_CNCODE") && !string.IsNullOrEmpty(dicData["BASE_CAR_SERIES_CNCODE"]))
            {
                param.Sql("BASE_CAR_SERIES_CNCODE", @"  AND BASE_CAR_SERIES_CNCODE LIKE '%' || @BASE_CAR_SERIES_CNCODE || '%'");
            }
            if (dicData.ContainsKey("IS_ENABLE") && !string.IsNullOrEmpty(dicData["IS_ENABLE"]))
            {
                param.Sql("IS_ENABLE", @"  AND IS_ENABLE = @IS_ENABLE");
            }
            // Rows are ordered by brand, then car series order, then base series order.
            param.Sql(@"  ORDER BY CAR_BRAND_CODE,SERIES_ORDER_NO,BASE_SERIES_ORDER_NO"); // 保持与车型查询一致的顺序
            return param.Query(dicQuery, tran);
        }

        /// <summary>
        /// Sets one base series' ORDER_NO from the ROWNO key and records USER_ID as modifier, with
        /// the same stamp check as the other updates.
        /// </summary>
        public string UpdateBaseCarseriesSort(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            #region 检查参数
            if (!dicParam.ContainsKey("BASE_SERIES_ID") || string.IsNullOrEmpty(dicParam["BASE_SERIES_ID"]))
            {
                throw new DataAccessException("传入的参数BASE_SERIES_ID为空！");
            }

            if (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("传入的参数UPDATE_CONTROL_ID为空！");
            }

            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("传入的参数USER_ID为空！");
            }
            #endregion


            // ROWNO supplies the new ORDER_NO, but it is not among the keys checked above.
            int iRetu = SqlQueryParser.Update(@"
            UPDATE T_MDM_VE_BASE_SERIES T
               SET T.ORDER_NO          = @ROWNO,
                   T.MODIFIER          = @USER_ID,
                   T.UPDATE_CONTROL_ID = SYS_GUID(),
                   T.LAST_UPDATED_DATE = SYSDATE
             WHERE T.BASE_SERIES_ID = @BASE_SERIES_ID
               AND T.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID", dicParam, tran,
               new string[] {"ROWNO", "USER_ID", "BASE_SERIES_ID", "UPDATE_CONTROL_ID"});

            // A stale UPDATE_CONTROL_ID or an unknown BASE_SERIES_ID gives zero rows and a
            // ConcurrencyException.
            if (iRetu <= 0)
            {
                throw new ConcurrencyException("更新基准车系失败！");
            }

            return "1";
        }

        /// <summary>
        /// 更新基准车系
        /// </summary>
        /// <param name="tran">事务类</param>
        /// <param name="dicParam">查询参数</param>
        /// <returns>成功返回"1"</returns>
        public string UpdateBaseCarseries(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            #region 检查参数

            // All four keys are required because each one is used in the SET list or in the WHERE
            // clause below.
            if (!dicParam.ContainsKey("BASE_SERIES_ID") || string.IsNullOrEmpty(dicParam["BASE_SERIES_ID"]))
            {
                throw new DataAccessException("传入的参数BASE_SERIES_ID为空！");
            }

            if (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("传入的参数UPDATE_CONTROL_ID为空！");
            }

            if (!dicParam.ContainsKey("IS_ENABLE") || string.IsNullOrEmpty(dicParam["IS_ENABLE"]))
            {
                throw new DataAccessException("传入的参数IS_ENABLE为空！");
            }

            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("传入的参数USER_ID为空！");
            }

            #endregion

            SqlQueryParser param = new SqlQueryParser();
            // The table line opens SET. The stamp assignment ends the list, which is why it
            // carries no comma.
            param.Sql(@" UPDATE T_MDM_VE_BASE_SERIES T SET");
            // The Chinese and English names are tied to their keys, and each ends with a comma
            // because the fixed assignments always follow.
            param.Sql("BASE_CAR_SERIES_CN", @"  T.BASE_CAR_SERIES_CN = @BASE_CAR_SERIES_CN,");
            param.Sql("BASE_CAR_SERIES_EN", @"  T.BASE_CAR_SERIES_EN = @BASE_CAR_SERIES_EN,");
            // USER_ID is written as MODIFIER, and CREATOR is left unchanged.
            param.Sql("USER_ID", @"  T.MODIFIER           = @USER_ID,");
            param.Sql("IS_ENABLE", @"  T.IS_ENABLE          = @IS_ENABLE,");
            param.Sql(@"  T.LAST_UPDATED_DATE=SYSDATE,");
            param.Sql(@"  T.UPDATE_CONTROL_ID = SYS_GUID()");
            // The ID and the caller's stamp together decide whether the row is still unchanged
            // since it was read.
            param.Sql("BASE_SERIES_ID", @"  WHERE T.BASE_SERIES_ID=@BASE_SERIES_ID");
            param.Sql("UPDATE_CONTROL_ID", @"  AND T.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");

            int iRetu = param.Update(dicParam, tran);

            // A second save with the same stamp fails here, because the first save replaced the
            // stamp.
            if (iRetu <= 0)
            {
                throw new ConcurrencyException("更新基准车系失败！");
            }

            return "1";
        }

        /// <summary>
        /// Adds a base series under CAR_SERIES_ID after a duplicate check, then returns the new ID,
        /// which is also written into dicParam.
        /// </summary>
        public string AddBaseCarseries(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            #region 参数检查

            if (!dicParam.ContainsKey("IS_ENABLE") || string.IsNullOrEmpty(dicParam["IS_ENABLE"]))
            {
                throw new DataAccessException("传入的参数IS_ENABLE为空！");
            }

            if (!dicParam.ContainsKey("BASE_SERIES_CODE") || string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE"]))
            {
                throw new DataAccessException("传入的参数BASE_SERIES_CODE为空！");
            }

            if (!dicParam.ContainsKey("CAR_SERIES_ID") || string.IsNullOrEmpty(dicParam["CAR_SERIES_ID"]))
            {
                throw new DataAccessException("传入的参数CAR_SERIES_ID为空！");
            }

            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("传入的参数CAR_BRAND_CODE为空！");
            }

            // The check runs before BASE_SERIES_ID is assigned, and it rejects the row if any one
            // of code, Chinese name or English name is already used.
            if (CheckBaseCarseriesExists(tran, dicParam))
            {
                throw new DataAccessException("基准车系编码、基准车系中文、基准车系英文至少一项已经存在，请重新输入！");
            }

            #endregion

            // The ID is made in code so that it can be returned; the concurrency stamp is made by
            // SYS_GUID() in the insert.
            string strGuid = StringHelper.GetGUID();
            dicParam["BASE_SERIES_ID"] = strGuid;

            #region SqlText

            // CAR_BRAND_CODE is stored on the base series row itself, and USER_ID fills both
            // CREATOR and MODIFIER.
            string strSql = @"INSERT INTO T_MDM_VE_BASE_SERIES
                      (BASE_SERIES_ID, /*基准车系ID*/
                       CAR_SERIES_ID, /*车系ID*/
                       BASE_SERIES_CODE, /*基准车系*/
                       BASE_CAR_SERIES_CN, /*基准车系中文*/
                       BASE_CAR_SERIES_EN, /* 基准车系英文*/
                       CREATOR, /* 创建人*/
                       CREATED_DATE, /*创建时间*/
                       MODIFIER, /*修改人*/
                       LAST_UPDATED_DATE, /*更新时间*/
                       IS_ENABLE, /*状态，0停用，1启用*/
                       UPDATE_CONTROL_ID ,/*并发控制字段*/
                       CAR_BRAND_CODE)
                    VALUES
                      (@BASE_SERIES_ID,
                       @CAR_SERIES_ID,
                       @BASE_SERIES_CODE,
                       @BASE_CAR_SERIES_CN,
                       @BASE_CAR_SERIES_EN,
                       @USER_ID,
                       SYSDATE,
                       @USER_ID,
                       SYSDATE,
                       @IS_ENABLE,
                       SYS_GUID(),
                       @CAR_BRAND_CODE)";
            #endregion

            // The array lists the dictionary keys passed as parameters; USER_ID is among them but
            // is not checked above.
            int iRetu = SqlQueryParser.Update(strSql, dicParam, tran,
                                              new string[]
                                              {
                                                  "BASE_SERIES_ID",
                                                  "CAR_SERIES_ID",
                                                  "BASE_SERIES_CODE",
                                                  "BASE_CAR_SERIES_CN",
                                                  "BASE_CAR_SERIES_EN",
                                                  "USER_ID",
                                                  "IS_ENABLE",
                                                  "CAR_BRAND_CODE"
                                              });

            if (iRetu <= 0)
            {
                throw new ConcurrencyException();
            }
            return strGuid;
        }

        /// <summary>
        /// 检查基准车系是否重复
        /// true：基准车系重复  false：基准车系不重复
        /// </summary>
        private bool CheckBaseCarseriesExists(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The match is not limited to one car series or brand. For example, BASE_SERIES_CODE
            // K1 already used under any series makes a new K1 a duplicate, even if both names
            // differ.
            SqlQueryParser param = new SqlQueryParser();
            param.Sql(@"SELECT COUNT(1) /*存在纪录行数*/
                          FROM t_mdm_ve_base_series T
                         WHERE 1 = 1");
            // The parenthesis opened here is closed by the BASE_SERIES_CODE fragment, so the three
            // tests form a single OR group.
            param.Sql(@"  AND (");
            param.Sql("BASE_CAR_SERIES_CN", @"  T.BASE_CAR_SERIES_CN = @BASE_CAR_SERIES_CN OR");
            param.Sql("BASE_CAR_SERIES_EN", @"  T.BASE_CAR_SERIES_EN= @BASE_CAR_SERIES_EN OR");
            param.Sql("BASE_SERIES_CODE", @"  T.BASE_SERIES_CODE = @BASE_SERIES_CODE)");
            DataTable dt = param.Query(dicParam);
            // COUNT(1) yields a single row, and any positive count means at least one of the three
            // values already exists.
            return int.Parse(dt.Rows[0][0].ToString()) > 0;

        }
        #endregion
    }
}
