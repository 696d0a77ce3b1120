/*
 * Maintains two sets of rolling-demand-error weights: one coefficient per base car series for a
 * brand, and three monthly weights (N+1, N+2, N+3) per brand and application month. Reads build
 * their SQL with SqlQueryParser, and brand code lists are quoted through ToSafeInList before going
 * into IN clauses. Every write first asks DCommonRule.CheckIsBatchAssignRunning and refuses while
 * batch assignment runs. The series save disables a brand's rows and inserts fresh ones. The
 * monthly save deletes and re-inserts each row, and InsertMonthRoll adds a new month after a
 * duplicate check, all within the caller's transaction.
 */
using EVRILIO.Tools;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace EVRILIO.DataAccess.Vehicle.BaseData.PurchaseBatchAssignRule
{
   /// <summary>
    /// 滚动需求误差基准车系权重系数
    /// </summary>
    public class DRollBaseSeriesCoefSet
    {
        private string strPath = "CYVATRA/整车管理/基础数据/采购规则/批次分配规则/滚动需求误差率系数设置/";

        #region 滚动需求误差基准车系权重系数
         /// <summary>
        /// 查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryRollBaseSeriesInfo(IDictionary<string, string> dicParam)
        {
            SqlQueryParser parser = new SqlQueryParser();

            // The base-series view is outer-joined to enabled coefficient rows only, so every
            // enabled base series appears; a series without a coefficient shows COEFFICIENT 0 and
            // an empty IS_ENABLE_NAME.
            parser.Sql(@"SELECT VB.CAR_BRAND_CN, /*车辆品牌*/
                               VB.CAR_BRAND_CODE, /*品牌编码*/
                               VB.CAR_SERIES_ID, /*车系ID*/
                               VB.CAR_SERIES_CNCODE, /*车系*/
                               VB.BASE_SERIES_ID, /*基准车系ID*/
                               VB.BASE_CAR_SERIES_CNCODE, /*基准车系*/
                               A.ROLL_BASE_SERIES_COEF_ID, /*滚动需求误差基准车系权重系数ID*/
                               NVL(A.COEFFICIENT,0) AS COEFFICIENT , /*权重系数*/
                               A.IS_ENABLE, /*是否可用*/
                               DECODE(A.IS_ENABLE, '1', '启用', '0', '停用', '') IS_ENABLE_NAME, /*是否可用名*/
                               A.UPDATE_CONTROL_ID /*并发控制字段*/
                          FROM V_VE_BASE_BASESERIES VB,   (select *
                              from T_VE_DB_ROLL_BASE_SERIES_COEF A
                             where a.is_enable = '1') a
                         WHERE VB.BASE_SERIES_ID = A.BASE_SERIES_ID(+) /*滚动需求误差基准车系权重系数设置*/
                           AND VB.IS_ENABLE = '1'  ");
           //解析数据
            #region 查询条件

            parser.Sql("CAR_BRAND_CODE", "   AND VB.CAR_BRAND_CODE = @CAR_BRAND_CODE /*品牌编码*/", DbDataType.VarChar);

            //品牌
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && dicParam["CAR_BRAND_CODE_LIST"] != null && dicParam["CAR_BRAND_CODE_LIST"].ToString() != "")
            {
                // The brand list is quoted item by item instead of being bound; for example "A01,
                // 'B02'" becomes 'A01','B02'.
                parser.Sql("   AND VB.CAR_BRAND_CODE IN (" + ToSafeInList(dicParam["CAR_BRAND_CODE_LIST"]) + " ) ");
            }

            parser.Sql("BASE_SERIES_ID", "   AND VB.BASE_SERIES_ID IN (@BASE_SERIES_ID) /*基准车系ID*/", DbDataType.VarChar);
            parser.Sql(
                @"  ORDER BY VB.BASE_SERIES_CODE,VB.CAR_SERIES_CODE, VB.CAR_BRAND_CODE");
            #endregion
            return parser.Query(dicParam);
        }

        /// <summary>
        /// 滚动需求误差基准车系权重系数保存
        /// <param name="tran">操作事务</param>
        /// </summary> 
        public void SaveRollBaseSeries(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            #region 校验
            int count = 0;
            // RollBaseSeries must be a DataTable or null; any other type throws
            // InvalidCastException here.
            DataTable dtData = (DataTable)dicParam["RollBaseSeries"];
            string sql;
            // An empty table is rejected before anything is written.
            if (dtData == null || dtData.Rows.Count <= 0)
            {
                throw new DataAccessException("没有传入滚动需求误差基准车系权重系数！");
            }
            IDictionary<string, string> dicParams = dicParam.DicConstructWithChange();
            dicParams["USER_ID"] = dicParam["USER_ID"].ToString();

            // The operator id fills both CREATOR and MODIFIER of every insert, so a blank one is
            // refused before any write.
            if (!dicParams.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParams["USER_ID"]))
            {
                throw new DataAccessException("操作人ID[USER_ID]不能为空;");
            }
            DCommonRule dao = new DCommonRule();
            // No write may happen while batch assignment is running; the check reads dicParams,
            // the converted copy of the input.
            bool run = dao.CheckIsBatchAssignRunning(dicParams);
            if (run)
            {
                throw new DataAccessException("批次分配正在运行，不允许修改滚动需求误差基准车系权重系数！");
            }
            #endregion

            #region 保存
            // disabledBrands holds every brand whose rows were disabled so far. The disable step
            // runs once per brand, so rows of one brand need not be grouped together.
            HashSet<string> disabledBrands = new HashSet<string>();
            foreach (DataRow dr in dtData.Rows)
            {
                dicParams["ROLL_BASE_SERIES_COEF_ID"] = dr["ROLL_BASE_SERIES_COEF_ID"].ToString();
                dicParams["CAR_BRAND_CODE"] = dr["CAR_BRAND_CODE"].ToString();
                dicParams["COEFFICIENT"] = dr["COEFFICIENT"].ToString();
                dicParams["BASE_SERIES_ID"] = dr["BASE_SERIES_ID"].ToString();
                // A blank or whitespace coefficient is stored as 0, the same value the query shows
                // through NVL for a missing coefficient.
                if (dicParams["COEFFICIENT"].ToString().Trim().Length == 0)
                {
                    dicParams["COEFFICIENT"] = "0";
                }
                if (!disabledBrands.Contains(dicParams["CAR_BRAND_CODE"].ToString()))
                {
                    #region 作废

                     // Disables all of the brand's rows, enabled or not, and zeroes their
                     // coefficients. Together with the inserts, this replaces the brand's whole
                     // set, so a series left out of the table ends up with no enabled coefficient.
                     sql = @"UPDATE  T_VE_DB_ROLL_BASE_SERIES_COEF A SET A.IS_ENABLE='0',A.COEFFICIENT='0'  
                                                                     WHERE 1 = 1
                                                                      AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE    ";
                     count = SqlQueryParser.Update(sql, dicParams, tran, "CAR_BRAND_CODE");
                    disabledBrands.Add(dicParams["CAR_BRAND_CODE"]);
                    #endregion
                }
                // Each row is inserted as a new record with fresh SYS_GUID keys; the incoming
                // ROLL_BASE_SERIES_COEF_ID is not reused.
                sql = @"INSERT INTO T_VE_DB_ROLL_BASE_SERIES_COEF A /*滚动需求误差基准车系权重系数设置*/
                                                                  (A.ROLL_BASE_SERIES_COEF_ID,
                                                                   A.BASE_SERIES_ID,
                                                                   A.COEFFICIENT,
                                                                   A.CAR_BRAND_CODE,
                                                                   A.CREATOR,
                                                                   A.MODIFIER,
                                                                   A.UPDATE_CONTROL_ID)
                                                                VALUES
                                                                  (SYS_GUID(), /*ROLL_BASE_SERIES_COEF_ID:滚动需求误差基准车系权重系数ID*/
                                                                   @BASE_SERIES_ID, /*BASE_SERIES_ID:基准车系ID*/
                                                                   @COEFFICIENT, /*COEFFICIENT:权重系数*/
                                                                   @CAR_BRAND_CODE, /*CAR_BRAND_CODE:车辆品牌编码*/
                                                                   @USER_ID, /*CREATOR:创建人*/
                                                                   @USER_ID, /*MODIFIER:最后更新人员*/
                                                                   SYS_GUID() /*UPDATE_CONTROL_ID:并发控制字段*/)";
                count = SqlQueryParser.Update(sql, dicParams, tran, "BASE_SERIES_ID", "COEFFICIENT", "CAR_BRAND_CODE", "USER_ID");
                // An insert that affects no row aborts the save with the refresh message.
                // Statements already run stay in tran, and the caller commits or rolls them back.
                if (!(count > 0))
                {
                    throw new DataAccessException("数据可能已经被修改，请刷新后重试！");
                }
            }
            #endregion
        }
        #endregion


        #region 滚动需求误差月权重系数定义

        /// <summary>
        ///  滚动需求误差月权重系数定义
        /// </summary>
        /// <param name="dicParam">参数</param>
        /// <returns>返回列表</returns>
        public IDictionary<string, object> QueryMonthRollInfo(IDictionary<string, string> dicParam)
        {
            SqlQueryParser parser = new SqlQueryParser();

            // The inner join to the brand master hides months of a brand missing from
            // T_MDM_CAR_BRAND; only enabled rows are read.
            parser.Sql(@"SELECT A.ROLL_NEED_ERR_MONTH_ID, /*滚动需求误差月权重系数设置ID*/
                                       A.ADAPT_MONTH, /*应用月份*/
                                       A.N3_MONTH, /*N+3月的权重系数*/
                                       A.N2_MONTH, /*N+2月的权重系数*/
                                       A.N1_MONTH, /*N+1月的权重系数*/
                                       A.CAR_BRAND_CODE, /*品牌编码*/
                                       CB.CAR_BRAND_CN, /*品牌*/
                                       A.IS_ENABLE, /*是否可用*/
                                       DECODE(A.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME, /*是否可用*/
                                       A.UPDATE_CONTROL_ID /*并发控制字段*/
                                  FROM T_VE_DB_ROLL_NEED_ERR_MONTH A, T_MDM_CAR_BRAND CB /*滚动需求误差月权重系数设置*/
                                 WHERE A.CAR_BRAND_CODE = CB.CAR_BRAND_CODE
                                   AND A.IS_ENABLE = '1'
                                ");

            #region 查询条件
            // ADAPT_MONTH is a lower bound: it selects that month and every later one.
            parser.Sql("ADAPT_MONTH", "      AND A.ADAPT_MONTH >= @ADAPT_MONTH /*应用月份*/", DbDataType.VarChar);
            parser.Sql("N3_MONTH", "      AND A.N3_MONTH = @N3_MONTH  ", DbDataType.VarChar);
            parser.Sql("N2_MONTH", "      AND A.N2_MONTH = @N2_MONTH  ", DbDataType.VarChar);
            parser.Sql("N1_MONTH", "      AND A.N1_MONTH = @N1_MONTH ", DbDataType.VarChar);
            //品牌车型
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && dicParam["CAR_BRAND_CODE_LIST"] != null && dicParam["CAR_BRAND_CODE_LIST"].ToString() != "")
            {
                // The brand list goes through ToSafeInList, for example "X1,X2" becomes 'X1','X2'.
                parser.Sql("    AND A.CAR_BRAND_CODE  IN (" + ToSafeInList(dicParam["CAR_BRAND_CODE_LIST"]) + " ) ");
            }
            parser.Sql("CAR_BRAND_CODE", "      AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE /*品牌编码*/", DbDataType.VarChar);
            #endregion

            parser.Sql(@" ORDER BY CB.CAR_BRAND_CODE, A.ADAPT_MONTH DESC
                                ");

            // dicParam must carry an ALL entry. "1" returns every row under the DT_RESULT key; any
            // other value returns the result of QueryPage.
            if (dicParam["ALL"] == "1")
            {
                IDictionary<string, object> dicResult = new Dictionary<string, object>();

                dicResult["DT_RESULT"] = parser.Query(dicParam);

                return dicResult;
            }
            else
            {
                return parser.QueryPage(dicParam);
            }
        }

        /// <summary>
        /// 滚动需求误差月权重系数设置保存
        /// <param name="tran">操作事务</param>
        /// </summary> 
        public void SaveMonthRoll(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            #region 校验
            int count = 0;
            // Reads the same RollBaseSeries key as SaveRollBaseSeries, here holding month rows.
            DataTable dtData = (DataTable)dicParam["RollBaseSeries"];
            string sql;
            if (dtData == null || dtData.Rows.Count <= 0)
            {
                throw new DataAccessException("没有传入滚动需求误差月权重系数设置系数！");
            }
            IDictionary<string, string> dicParams = dicParam.DicConstructWithChange();
            // The loop below writes row values into dicParam rather than dicParams, and the
            // statements bind from dicParam, so USER_ID is checked there.
            if (!dicParam.ContainsKey("USER_ID") || dicParam["USER_ID"] == null || dicParam["USER_ID"].ToString() == "")
            {
                throw new DataAccessException("操作人USER_ID不能为空;");
            }
            DCommonRule dao = new DCommonRule();
            bool run = dao.CheckIsBatchAssignRunning(dicParams);
            if (run)
            {
                throw new DataAccessException("批次分配正在运行，不允许修改滚动需求误差月权重系数！");
            }
            #endregion

            #region 保存
            decimal sum;
            foreach (DataRow dr in dtData.Rows)
            {
                dicParam["ADAPT_MONTH"] = dr["ADAPT_MONTH"].ToString();
                dicParam["CAR_BRAND_CODE"] = dr["CAR_BRAND_CODE"].ToString();
                dicParam["ROLL_NEED_ERR_MONTH_ID"] = dr["ROLL_NEED_ERR_MONTH_ID"].ToString();
                sum = 0;
                try
                {
                    // Trimmed text is parsed as double. A blank or non-numeric weight raises
                    // FormatException, which the catch turns into the "cannot be empty" error.
                    dicParam["N3_MONTH"] = Convert.ToDouble(dr["N3_MONTH"].ToString().Trim());
                    dicParam["N2_MONTH"] = Convert.ToDouble(dr["N2_MONTH"].ToString().Trim());
                    dicParam["N1_MONTH"] = Convert.ToDouble(dr["N1_MONTH"].ToString().Trim());
                }
                catch (Exception)
                {
                    throw new DataAccessException("滚动需求误差月权重系数不能为空！");
                }
                sum = Convert.ToDecimal(dicParam["N3_MONTH"]) + Convert.ToDecimal(dicParam["N2_MONTH"]) + Convert.ToDecimal(dicParam["N1_MONTH"]);
                // The sum is taken as a decimal, so weights like 0.6, 0.3 and 0.1 add up to
                // exactly 1. InsertMonthRoll rounds to two places before comparing.
                if (!(sum == 1))
                {
                    throw new DataAccessException("滚动需求误差月权重系数之和应等于1！");
                }
                try
                {
                    // Deletes the enabled row by id and brand. No match raises
                    // ConcurrencyException, and the catch converts that, and any database error,
                    // into the refresh message.
                    sql = @"DELETE FROM T_VE_DB_ROLL_NEED_ERR_MONTH A
                                                     WHERE 1 = 1
                                                       AND A.IS_ENABLE='1'
                                                       AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE 
                                                       AND A.ROLL_NEED_ERR_MONTH_ID=@ROLL_NEED_ERR_MONTH_ID ";
                    count = SqlQueryParser.Update(sql, dicParam, tran, "CAR_BRAND_CODE", "ROLL_NEED_ERR_MONTH_ID");
                    if (!(count > 0))
                    {
                        throw new ConcurrencyException();
                    }
                }
                catch (Exception)
                {
                    throw new DataAccessException("数据可能已被修改，请刷新后重试！");
                }

                // The replacement row gets a new SYS_GUID id, so its id differs from the one the
                // caller sent. For example, row R1 is deleted and a row with a new id holding the
                // same month, brand and weights is inserted.
                sql = @"INSERT INTO T_VE_DB_ROLL_NEED_ERR_MONTH A /*滚动需求误差月权重系数设置*/
                                          (A.ROLL_NEED_ERR_MONTH_ID,
                                           A.ADAPT_MONTH,
                                           A.N3_MONTH,
                                           A.N2_MONTH,
                                           A.N1_MONTH,
                                           A.CAR_BRAND_CODE,
                                           A.CREATOR,
                                           A.MODIFIER,
                                           A.UPDATE_CONTROL_ID)
                                        VALUES
                                          (SYS_GUID(), /*ROLL_NEED_ERR_MONTH_ID:滚动需求误差月权重系数设置ID*/
                                           @ADAPT_MONTH, /*ADAPT_MONTH:应用月份*/
                                           @N3_MONTH, /*N3_MONTH:N+3月的权重系数*/
                                           @N2_MONTH, /*N2_MONTH:N+2月的权重系数*/
                                           @N1_MONTH, /*N1_MONTH:N+1月的权重系数*/
                                           @CAR_BRAND_CODE, /*CAR_BRAND_CODE:品牌编码*/
                                           @USER_ID, /*CREATOR:创建人*/
                                           @USER_ID, /*MODIFIER:最后更新人员*/
                                           SYS_GUID() /*UPDATE_CONTROL_ID:并发控制字段*/
                    ) ";
                count = SqlQueryParser.Update(sql, dicParam, tran, "ADAPT_MONTH", "N3_MONTH", "N2_MONTH", "N1_MONTH", "CAR_BRAND_CODE", "USER_ID");
                // Validation runs row by row, so a failure on a later row comes after the earlier
                // rows' delete and insert have already run in tran.
                if (!(count > 0))
                {
                    throw new ConcurrencyException();
                }
            }
            #endregion
        }

         /// <summary>
        /// 滚动需求误差月权重系数保存
        /// </summary>
        /// <param name="tran">操作事务</param>
        /// <param name="dicParam">需要保存的主表信息</param>
        /// <returns></returns>
        public void InsertMonthRoll(DbTransaction tran, IDictionary<string, object> dicParam) 
        {
            // dicParams is used only for the running check; the duplicate query and the insert
            // read dicParam.
            IDictionary<string, string> dicParams = dicParam.DicConstructWithChange();

            #region 校验
            //批次分配不能在运行
           DCommonRule dao = new DCommonRule();
            bool run = dao.CheckIsBatchAssignRunning(dicParams);
            if (run)
            {
                throw new DataAccessException("批次分配正在运行，不允许修改滚动需求误差月权重系数！");
            }

            //适用月份和品牌是否重复
            SqlQueryParser parser = new SqlQueryParser();
            // The duplicate check has no IS_ENABLE filter, so a disabled row with the same brand
            // and month also blocks the insert.
            parser.Sql(@"SELECT  *FROM T_VE_DB_ROLL_NEED_ERR_MONTH WHERE 1 = 1 ");
            parser.Sql("ADAPT_MONTH", " AND  ADAPT_MONTH=@ADAPT_MONTH  ", DbDataType.VarChar);
            parser.Sql("CAR_BRAND_CODE", " AND  CAR_BRAND_CODE=@CAR_BRAND_CODE  ", DbDataType.VarChar); 
            DataTable data= parser.Query(dicParam);
            if (data.Rows.Count > 0)
            {
                string message = string.Format(" 新增失败!{0}品牌已存在适用月份:{1}", dicParam["CAR_BRAND_CN"], dicParam["ADAPT_MONTH"]);
                throw new DataAccessException(message);
            }

            //N3,N2,N1相加是否为1
          string sum=null;
            // N2 rounds to two places before the comparison. 0.5+0.3+0.2 gives "1.00" and passes,
            // and 0.333+0.333+0.333 = 0.999 also gives "1.00" and passes, while 0.99 gives "0.99"
            // and fails.
            sum =  (Convert.ToDecimal(dicParam["N3_MONTH"]) + Convert.ToDecimal(dicParam["N2_MONTH"]) + Convert.ToDecimal(dicParam["N1_MONTH"])).ToString("N2");
            if (sum != "1.00" )
            {
                throw new DataAccessException("滚动需求误差月权重系数之和应等于1！");
            }
            #endregion
    
            #region 保存

          // Unlike SaveMonthRoll, the row id comes from ROLL_NEED_ERR_MONTH_ID in dicParam rather
          // than SYS_GUID, so the caller must supply it.
          int count= SqlQueryParser.Update(@"INSERT INTO T_VE_DB_ROLL_NEED_ERR_MONTH A
                                                  (A.ROLL_NEED_ERR_MONTH_ID,
                                                   A.ADAPT_MONTH,
                                                   A.CAR_BRAND_CODE,
                                                   A.N3_MONTH,
                                                   A.N2_MONTH,
                                                   A.N1_MONTH,
                                                   A.CREATOR,
                                                   A.MODIFIER,
                                                   A.UPDATE_CONTROL_ID)
                                                VALUES
                                                  (
                                                   @ROLL_NEED_ERR_MONTH_ID,
                                                   @ADAPT_MONTH, /*ADAPT_MONTH:应用月份*/
                                                   @CAR_BRAND_CODE, /*CAR_BRAND_CODE:品牌编码*/
                                                   @N3_MONTH,
                                                   @N2_MONTH,
                                                   @N1_MONTH,
                                                   @USER_ID, /*CREATOR:创建人*/
                                                   @USER_ID, /*MODIFIER:最后更新人员*/
                                                   SYS_GUID()
                                                   )
                                                ", dicParam, tran,
                                                        "ADAPT_MONTH", "CAR_BRAND_CODE",
                                                        "USER_ID", "ROLL_NEED_ERR_MONTH_ID", "N3_MONTH", "N2_MONTH", "N1_MONTH");
        
            #endregion
        }
        #endregion

        /// <summary>
        /// 将品牌编码列表转换为转义后的IN列表
        /// </summary>
        private static string ToSafeInList(string list)
        {
            // Splits on commas only; an empty input or an empty item becomes '' in the output
            // list.
            string[] items = list.Split(',');
            for (int i = 0; i < items.Length; i++)
            {
                // Each item is trimmed and stripped of surrounding quotes, then any remaining
                // quotes are doubled before wrapping. For example " O'K " becomes 'O''K'.
                items[i] = "'" + items[i].Trim().Trim('\'').Replace("'", "''") + "'";
            }
            return string.Join(",", items);
        }

    }
}
