/*
 * Validates request dictionaries, then reads or writes two groups of weight settings through
 * DBHelper. Each statement is picked by a config key built from PATHsql plus a statement name. The
 * query methods only check that required keys are present and non-empty before running a
 * configured query. The save methods check in stages, gather each stage's messages in one
 * StringBuilder and throw a DataAccessException once per failing stage. They then write by
 * invalidating the existing setting and inserting the new one, both through the caller's
 * DbTransaction.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Text;
using System.Data;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    /// <summary>
    /// Validates and saves the rolling demand error weights. Each check appends to one message, so
    /// a single exception reports every failed rule of a validation stage at once.
    /// </summary>
    public class DMonthCarRequirementSet
    {
        /// <summary>
        /// Prefix shared by every statement key in this class; each method appends a statement name
        /// and passes the result to DBHelper as the SQL id.
        /// </summary>
        private String PATHsql = "CYVATRA/整车管理/基础数据/车辆分配/滚动需求误差系数设置/";

        #region 滚动需求误差月权重系数设置

        /// <summary>
        /// 查询滚动需求误差月权重系数
        /// <param name="tran">数据库事务</param>
        /// <param name="dicParam">查询参数</param>
        /// <returns>查询结果</returns>
        /// </summary>
        public DataTable QueryRollNeedErrMonth(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            //必填项校验
            StringBuilder strMessage = new StringBuilder();
            // A key counts as missing when it is absent or when its value is null or empty. The
            // short-circuit keeps the indexer from throwing on an absent key.
            if (!dicParam.ContainsKey("#CAR_BRAND_CODE#") || string.IsNullOrEmpty(dicParam["#CAR_BRAND_CODE#"]))
            {
                strMessage.Append("品牌编码[CAR_BRAND_CODE]不能为空;");
                strMessage.Append("\n");
            }
            if (!dicParam.ContainsKey("#ADAPT_MONTH#") || string.IsNullOrEmpty(dicParam["#ADAPT_MONTH#"]))
            {
                strMessage.Append("应用月份[ADAPT_MONTH]不能为空;");
                strMessage.Append("\n");
            }
            // Both checks run before this test, so a request missing brand and month gets both
            // messages, one per line, in a single exception.
            if (strMessage.Length > 0)
            {
                throw new DataAccessException(strMessage.ToString());
            }

            //执行查询
            string sqlId = PATHsql + "查询滚动需求误差月权重系数设置";
            DataTable dt = DBHelper.QueryDataFromConfig(sqlId, dicParam, tran);

            return dt;
        }

        /// <summary>
        /// 保存（新增或者修改）滚动需求误差月权重系数设置
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicParam">查询参数</param>
        public void SaveRollNeedErrMonth(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            //必填项校验
            StringBuilder strMessage = new StringBuilder();
            // Stage one checks all six required keys before any value is parsed, because the
            // parsing below indexes these keys directly and would throw on an absent one.
            if (!dicParam.ContainsKey("#CAR_BRAND_CODE#") || string.IsNullOrEmpty(dicParam["#CAR_BRAND_CODE#"]))
            {
                strMessage.Append("品牌编码[CAR_BRAND_CODE]不能为空;");
                strMessage.Append("\n");
            }
            if (!dicParam.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicParam["#USER_ID#"]))
            {
                strMessage.Append("操作人[USER_ID]不能为空;");
                strMessage.Append("\n");
            }
            if (!dicParam.ContainsKey("#N3_MONTH#") || string.IsNullOrEmpty(dicParam["#N3_MONTH#"]))
            {
                strMessage.Append("N+3月的权重系数[N3_MONTH]不能为空;");
                strMessage.Append("\n");
            }
            if (!dicParam.ContainsKey("#N2_MONTH#") || string.IsNullOrEmpty(dicParam["#N2_MONTH#"]))
            {
                strMessage.Append("N+2月的权重系数[N2_MONTH]不能为空;");
                strMessage.Append("\n");
            }
            if (!dicParam.ContainsKey("#N1_MONTH#") || string.IsNullOrEmpty(dicParam["#N1_MONTH#"]))
            {
                strMessage.Append("N+1月的权重系数[N1_MONTH]不能为空;");
                strMessage.Append("\n");
            }
            if (!dicParam.ContainsKey("#ADAPT_MONTH#") || string.IsNullOrEmpty(dicParam["#ADAPT_MONTH#"]))
            {
                strMessage.Append("应用月份[ADAPT_MONTH]不能为空;");
                strMessage.Append("\n");
            }
            if (strMessage.Length > 0)
            {
                throw new DataAccessException(strMessage.ToString());
            }

            //月权重系数输入值有效性
            decimal sum = 0;
            // Stage two reuses the builder, which is empty once stage one passes. Only weights
            // above zero are added to sum, so a non-positive weight usually triggers the sum
            // message as well. For example, 0.5, 0.3, 0.2 sum to 1 and pass, while 0.6, 0.6, -0.2
            // give sum 1.2 and two messages. Non-numeric text makes decimal.Parse throw a
            // FormatException instead of adding a message.
            if (decimal.Parse(dicParam["#N3_MONTH#"].ToString().Trim()) <= 0)
            {
                strMessage.Append("N-3系数必须大于0!");
                strMessage.Append("\n");
            }
            else
            {
                sum = sum + decimal.Parse(dicParam["#N3_MONTH#"].ToString().Trim());
            }
            if (decimal.Parse(dicParam["#N2_MONTH#"].ToString().Trim()) <= 0)
            {
                strMessage.Append("N-2系数必须大于0!");
                strMessage.Append("\n");
            }
            else
            {
                sum = sum + decimal.Parse(dicParam["#N2_MONTH#"].ToString().Trim());
            }
            if (decimal.Parse(dicParam["#N1_MONTH#"].ToString().Trim()) <= 0)
            {
                strMessage.Append("N-1系数必须大于0!");
                strMessage.Append("\n");
            }
            else
            {
                sum = sum + decimal.Parse(dicParam["#N1_MONTH#"].ToString().Trim());
            }
            //系数相加为1
            if (sum != 1)
            {
                // decimal holds values such as 0.1 exactly, so 0.2+0.3+0.5 equals 1 with no
                // rounding slack; any other total, however close, fails.
                strMessage.Append("月权重系数之合必须等于1!");
                strMessage.Append("\n");
            }
            //应用月份不能早于当前月
            int date = int.Parse(dicParam["#ADAPT_MONTH#"].ToString().Trim().Replace("-", ""));
            // Hyphens are stripped, so a month in yyyy-MM form becomes the integer yyyyMM, the
            // same shape as Year*100+Month. The current month therefore passes and only earlier
            // months are rejected.
            if (DateTime.Now.Year * 100 + DateTime.Now.Month > date)
            {
                strMessage.Append("不能修改当月前的月权重系数");
                strMessage.Append("\n");
            }
            //校验未通过
            if (strMessage.Length > 0)
            {
                throw new DataAccessException(strMessage.ToString());
            }

            //先作废已有设置，再新增
            string sqlIdDel = PATHsql + "作废滚动需求误差月权重系数设置";
            // Invalidation comes first and its row count is ignored, so a first save with nothing
            // to invalidate still reaches the insert.
            DBHelper.UpdateDataInfo(dicParam, sqlIdDel, tran);

            string sqlIdIns = PATHsql + "新增滚动需求误差月权重系数设置";
            int result = DBHelper.UpdateDataInfo(dicParam, sqlIdIns, tran);
            // Only the insert's count decides success. Zero rows raises an exception and leaves
            // the earlier invalidation in the caller's transaction.
            if (result <= 0)
            {
                throw new DataAccessException("新增滚动需求误差月权重系数设置失败！");
            }
        }
        #endregion

        #region 库存周转率基准车系权重系数设置

        /// <summary>
        /// 库存周转率基准车系权重系数查询
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicParam">查询参数</param>
        /// <returns>查询结果</returns>
        public DataTable QueryBaseSeriesCoefficient(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            //品牌是必传参数
            if (!dicParam.ContainsKey("#CAR_BRAND_CODE#") || string.IsNullOrEmpty(dicParam["#CAR_BRAND_CODE#"]))
            {
                // Only the brand is required here; any other keys go to the configured query as
                // given.
                throw new DataAccessException("传入参数品牌编码不能为空！");
            }

            //执行查询
            string sqlId = PATHsql + "查询库存周转率基准车系权重系数设置";
            DataTable dt = DBHelper.QueryDataFromConfig(sqlId, dicParam, tran);

            return dt;
        }

        /// <summary>
        /// 库存周转率基准车系权重系数维护保存
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicData">保存参数</param>
        public void SaveBaseSeriesCoefficient(DbTransaction tran, IDictionary<string, object> dicData)
        {
            //基准车系权重系数设置
            DataTable dtBaseSerList = (DataTable)dicData["#BaseSeriesCoefficient#"];
            // A missing #BaseSeriesCoefficient# key throws from the indexer before this check. A
            // value that is not a DataTable fails the cast.
            if (dtBaseSerList == null || dtBaseSerList.Rows.Count == 0)
            {
                throw new DataAccessException("没有传入基准车系权重系数设置数据！");
            }

            //复制字典
            IDictionary<string, string> dicParam = dicData.DicConstructWithChange();

            //传入的操作人参数
            dicParam["#USER_ID#"] = dicData["#USER_ID#"].ToString();

            //车型计划系数必须为正数，且各基准车系的车型计划系数系数值之和必须为1；
            decimal coefficientSum = 0;
            // Totals all non-blank coefficients before anything is written. Blank cells add
            // nothing and are saved as 0 later; negatives abort at once and zero is allowed. For
            // example, rows 0.7, 0.3 and blank total 1 and pass, while rows 0.7 and 0.2 total 0.9
            // and fail.
            foreach (DataRow rowDetail in dtBaseSerList.Rows)
            {
                decimal coefficientDt = 0;
                if (rowDetail["#COEFFICIENT#"].ToString().Trim() != "")
                {
                    coefficientDt = decimal.Parse(rowDetail["#COEFFICIENT#"].ToString().Trim());
                    if (coefficientDt < 0)
                    {
                        throw new DataAccessException("基准车系：" + rowDetail["#BASE_SERIES_CODE#"].ToString().Trim() + "输入的系数必须大于0或等于0!");
                    }
                    coefficientSum = coefficientSum + coefficientDt;
                }
            }
            if (coefficientSum != 1)
            {
                throw new DataAccessException("基准车系权重系数之和不为1!");
            }

            //权重系数可以是0或者非负，保存时先作废已经有的，再新增，多条明细保存
            int saveNum = 0;
            string sqlIdDel = PATHsql + "作废滚动需求误差基准车系权重系数";
            string sqlIdIns = PATHsql + "保存滚动需求误差基准车系权重系数";

            // One dictionary is reused for every row, with its series ID and coefficient
            // overwritten on each pass, and each row gets its own invalidate-then-insert. The ID
            // check sits inside this loop, so rows before a blank ID have already been written in
            // the transaction when it throws.
            foreach (DataRow rowDetail in dtBaseSerList.Rows)
            {
                dicParam["#BASE_SERIES_ID#"] = rowDetail["#BASE_SERIES_ID#"].ToString();
                dicParam["#COEFFICIENT#"] = rowDetail["#COEFFICIENT#"].ToString();

                if (string.IsNullOrEmpty(dicParam["#BASE_SERIES_ID#"]))
                {
                    throw new DataAccessException("传入基准车系ID为空！");
                }
                if (string.IsNullOrEmpty(dicParam["#COEFFICIENT#"]))
                {
                    dicParam["#COEFFICIENT#"] = "0";
                }

                DBHelper.UpdateDataInfo(dicParam, sqlIdDel, tran);

                int num = DBHelper.UpdateDataInfo(dicParam, sqlIdIns, tran);
                if (num <= 0)
                {
                    // A row whose insert affects nothing stops the whole save with a
                    // ConcurrencyException rather than a DataAccessException.
                    throw new ConcurrencyException("保存滚动需求误差基准车系权重系数！");
                }
                else
                {
                    saveNum++;
                }
            }

            //保存明细条数是否与传入的数据一致
            if (saveNum != dtBaseSerList.Rows.Count)
            {
                throw new DataAccessException("保存失败！");
            }
        }

        #endregion
    }
}
