/*
 * Validates and saves each car brand's financial periods, and reads them back, through named SQL
 * statements kept under one configuration path. Each read checks that a brand code is present
 * before it runs its statement. Saving checks the date range and the required keys first. It then
 * updates the period, or inserts it when the update touched no row. For status "1" it also marks
 * earlier periods invalid and deletes later ones, all on the caller's transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    public class DFinancePeriodSet
    {
        /// <summary>
        /// Each method appends a statement name to this prefix to form the key it passes to
        /// DBHelper.
        /// </summary>
        private String SQLpath = "CYVATRA/整车管理/基础数据/财务分期设置/";

        /// <summary>
        /// 查询财务分期
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryFinancePeriodSet(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // The indexer reads the key directly, so a dictionary without #CAR_BRAND_CODE# fails
            // at the lookup, before this empty check runs.
            if (String.IsNullOrEmpty(dicData["#CAR_BRAND_CODE#"]))
            {
                throw new DataAccessException("传入品牌编码参数为空！");
            }
            String sql = SQLpath + "查询分期";
            DataTable dt = DBHelper.QueryDataFromConfig(sql, dicData);
            return dt;
        }

        public DataTable QueryCurrentFinancePeriod(DbTransaction tran, IDictionary<string, string> dicData)
        {
            if (String.IsNullOrEmpty(dicData["#CAR_BRAND_CODE#"]))
            {
                throw new DataAccessException("传入品牌编码参数为空！");
            }
            String sql = SQLpath + "查询当前分期";
            DataTable dt = DBHelper.QueryDataFromConfig(sql, dicData);
            return dt;
        }

        public DataTable QueryLastColsedFinancePeriod(DbTransaction tran, IDictionary<string, string> dicData)
        {
            if (String.IsNullOrEmpty(dicData["#CAR_BRAND_CODE#"]))
            {
                throw new DataAccessException("传入品牌编码参数为空！");
            }
            String sql = SQLpath + "查询最后一个已结分期";
            DataTable dt = DBHelper.QueryDataFromConfig(sql, dicData);
            return dt;
        }

        /// <summary>
        /// 保存财务分期
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public void SaveFinancePeriodSet(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // The new GUID is written into the caller's dictionary before any check, so dicData is
            // changed even when a check below throws.
            String periodId = StringHelper.GetGUID();
            dicData["#PERIOD_ID#"] = periodId;
            if (String.IsNullOrEmpty(dicData["#BEGIN_DATE#"]) || String.IsNullOrEmpty(dicData["#END_DATE#"]))
            {
                throw new DataAccessException("期初日期和期末日期不能为空！");
            }
            // The dates are compared as strings, which orders them correctly only when both use
            // the same fixed, zero-padded, year-first layout. Equal dates are rejected as well.
            if (!(dicData["#BEGIN_DATE#"].ToString().CompareTo(dicData["#END_DATE#"].ToString()) < 0))
            {
                throw new DataAccessException("期初日期要小于期末日期！");
            }
            // This compares the characters at index 5 and 6, which is the month in a yyyy-MM-dd
            // string. The year is not compared, and a string shorter than seven characters throws
            // ArgumentOutOfRangeException.
            if (dicData["#BEGIN_DATE#"].ToString().Substring(5, 2) != dicData["#END_DATE#"].Substring(5, 2))
            {
                throw new DataAccessException("分期不能跨月份！");
            }
            if (String.IsNullOrEmpty(dicData["#CAR_BRAND_CODE#"]))
            {
                throw new DataAccessException("传入品牌编码不能为空！");
            }
            if (String.IsNullOrEmpty(dicData["#PERIOD_STATUS#"]))
            {
                throw new DataAccessException("传入日期区间使用状态为空");
            }
            if (String.IsNullOrEmpty(dicData["#FINANCE_PERIOD#"]))
            {
                throw new DataAccessException("分期区间不能为空！");
            }
            if (String.IsNullOrEmpty(dicData["#USER_ID#"]))
            {
                throw new DataAccessException("操作人不能为空！");
            }
            String sqlupdate = SQLpath + "更新财务分期";
            // This is update-then-insert: a count of zero or less means no existing row matched,
            // so the same parameters, including the new #PERIOD_ID#, go to the insert statement.
            int f = DBHelper.UpdateDataInfo(dicData, sqlupdate, tran);
            //如果没有更新到记录则插入信息，否则返回
            if (f <= 0) {
                String sqlinsert = SQLpath + "新增财务分期";
                DBHelper.UpdateDataInfo(dicData, sqlinsert, tran);
            }
            // These statements run only after the row is saved, so earlier and later ranges are
            // adjusted against the period just stored, inside the same transaction.
            if (dicData["#PERIOD_STATUS#"] == "1")
            {
                //将本次设置的日期区间之前的日期区间设置为无效状态
                String sqlstatus = SQLpath + "更新当前设置的日期区间之前日期区间状态无效状态";
                DBHelper.UpdateDataInfo(dicData, sqlstatus, tran);
                //将本次设置的日期区间之后的日期区间删除
                String sqldelete = SQLpath + "删除当前设置的日期区间之后的日期区间";
                DBHelper.UpdateDataInfo(dicData, sqldelete, tran);
            }
        }


    }
}
