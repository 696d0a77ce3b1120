/*
 * Reads and replaces the ACT distribution time slots of a car brand in
 * T_VE_DB_ACT_DISTRIBUTE_TIME. QueryActTimeSetData returns the brand's enabled slots as a weekday
 * name and an HH24:MI time inside a result dictionary. SaveActTimeSetData runs in the caller's
 * transaction. It first deletes the brand's rows whose RUNTIME falls on the listed dates, then
 * inserts one row per DT_PARAM row. An insert that writes nothing is reported through FLAG instead
 * of by throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using EVRILIO.DataAccess.Common;
using EVRILIO.Tools;
using VELTALIX.TEC.Data;

namespace EVRILIO.DataAccess.Vehicle.BaseData.OcfRule
{
    /// <summary>
    /// ACT匹配时间段设置
    /// 
    /// </summary>
    public class DActTimeSet
    {
        /// <summary>
        /// 查询ACT匹配时间段设置数据
        /// </summary>
        /// <param name="dicParam">
        ///                         参数示例
        ///                        （S：String；	N：Number；	DT ：DateTime）
        ///                        	key	        类型	注释
        ///                        	CAR_BRAND_CODE	S	    品牌编码
        /// </param>
        public IDictionary<string, object> QueryActTimeSetData(
            IDictionary<string, string> dicParam)
        {
            // The brand filter below depends on this key. A missing key or an empty value stops
            // the call before any SQL is built.
            if (!dicParam.ContainsKey("CAR_BRAND_CODE")
                || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                throw new Exception("参数CAR_BRAND_CODE不存在");
            }

            IDictionary<string, object> resultDic
                = new Dictionary<string, object>();

            SqlQueryParser sqlParser
                   = new SqlQueryParser();

            // 'DAY' gives the weekday name and 'HH24:MI' the 24-hour time, so the calendar date of
            // RUNTIME is not returned. Rows whose IS_ENABLE is not '1' are skipped.
            sqlParser.Sql("SELECT TO_CHAR(RUNTIME, 'DAY') AS WEEK,"
                + "                               TO_CHAR(RUNTIME, 'HH24:MI') AS RTIME,"
                + "                                 UPDATE_CONTROL_ID"
                + "                          FROM T_VE_DB_ACT_DISTRIBUTE_TIME SS"
                + "                         WHERE SS.IS_ENABLE = '1'"
                + "                        ");


            sqlParser.Sql(
               "CAR_BRAND_CODE",
               "   AND SS.CAR_BRAND_CODE = @CAR_BRAND_CODE",
               DbDataType.VarChar);

            DataTable dt = sqlParser.Query(dicParam);

            // FLAG is set to '1' unconditionally here; a failing query surfaces as an exception
            // instead.
            resultDic["DT_RESULT"] = dt;
            resultDic["FLAG"] = "1";
            resultDic["USER_MSG"] = "查询ACT匹配时间段设置成功!";

            return resultDic;
        }

        /// <summary>
        /// 保存ACT匹配时间段设置数据
        /// </summary>
        /// <param name="dicParam">
        ///             DT_PARAM
        ///             表头示例
        ///              品牌编码	lvarchar6
        ///             Week(周)数	varchar
        ///             发布时间	DT（YYYY-MM-DD hh:mm:ss）
        ///         (S：String；	N：Number；	DT ：DateTime）
        ///         	key	        类型	注释
        ///         	CAR_BRAND_CODE	S	    品牌编码
        ///         	DEL_WEEK    	S	    Week（周）数
        ///         	RUNTIME	        DT（YYYY-MM-DD hh:mm:ss）	发布时间
        /// </param>
        public IDictionary<string, object> SaveActTimeSetData(
            DbTransaction tran,
            IDictionary<string, object> dicParam)
        {
            // A DT_PARAM value of another type makes the cast throw InvalidCastException rather
            // than this message. CAR_BRAND_CODE, DEL_WEEK and USER_ID are read below without
            // checks, so a missing key throws KeyNotFoundException.
            if (!dicParam.ContainsKey("DT_PARAM")
               || (DataTable)dicParam["DT_PARAM"] == null)
            {
                throw new Exception("参数DT_PARAM不存在");
            }
            DataTable dt = (DataTable)dicParam["DT_PARAM"];
            IDictionary<string, object> resultDic
           = new Dictionary<string, object>();
            resultDic["FLAG"] = "1";
            resultDic["USER_MSG"] = "保存成功";

            IDictionary<string, string> deleteParam
               = new Dictionary<string, string>();
            // The delete takes its brand from dicParam, while each inserted row takes its brand
            // from its own DT_PARAM row.
            deleteParam["CAR_BRAND_CODE"] = dicParam["CAR_BRAND_CODE"].ToString();

            // DEL_WEEK is a comma-separated list of dates matched against RUNTIME formatted as
            // YYYY-MM-DD. Each item gets its own parameter: two items give DEL_WEEK0 and DEL_WEEK1
            // and the IN text '@DEL_WEEK0,@DEL_WEEK1'. An empty DEL_WEEK still yields one item,
            // the empty string.
            string[] delWeeks = dicParam["DEL_WEEK"].ToString().Split(',');
            List<string> deleteParamNames = new List<string>();
            deleteParamNames.Add("CAR_BRAND_CODE");
            StringBuilder delWeekList = new StringBuilder();
            for (int w = 0; w < delWeeks.Length; w++)
            {
                string key = "DEL_WEEK" + w;
                deleteParam[key] = delWeeks[w];
                deleteParamNames.Add(key);
                if (w > 0)
                {
                    delWeekList.Append(",");
                }
                delWeekList.Append("@" + key);
            }

            //先删除，再插入
            SqlQueryParser.Update(
                "DELETE  FROM T_VE_DB_ACT_DISTRIBUTE_TIME"
                + "               WHERE  TO_CHAR(RUNTIME, 'YYYY-MM-DD') IN (" + delWeekList.ToString() + ")"
                + " AND CAR_BRAND_CODE=@CAR_BRAND_CODE",
                deleteParam,
                tran,
                deleteParamNames.ToArray());

            // The delete already ran in the same transaction, so slots on the listed dates are
            // replaced rather than duplicated. A RUNTIME on a date not in DEL_WEEK is added beside
            // any row already stored for that date.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string brand_code = dt.Rows[i]["CAR_BRAND_CODE"].ToString();
                string RUNTIME = dt.Rows[i]["RUNTIME"].ToString();
                string Week = dt.Rows[i]["Week"].ToString();
                IDictionary<string, string> param
                    = new Dictionary<string, string>();
                param["CAR_BRAND_CODE"] = brand_code;
                param["RUNTIME"] = RUNTIME;
                param["Week"] = Week;
                param["USER_ID"] = dicParam["USER_ID"].ToString();
                if (param.ContainsKey("RUNTIME") ||
                   string.IsNullOrEmpty(param["RUNTIME"].ToString()))
                {
                    // RUNTIME must be text in the form YYYY-MM-DD HH24:MI:SS; the seconds may be
                    // omitted. Both the id and UPDATE_CONTROL_ID get a new
                    // SYS_GUID.
                    int addResult = SqlQueryParser.Update(

                           "INSERT INTO T_VE_DB_ACT_DISTRIBUTE_TIME"
                        + "                        (ACT_DISTRIBUTE_TIME_ID,CAR_BRAND_CODE, RUNTIME, CREATOR,MODIFIER, CREATED_DATE, IS_ENABLE,UPDATE_CONTROL_ID)"
                        + "              VALUES"
                        + "                (SYS_GUID(),@CAR_BRAND_CODE,TO_DATE(@RUNTIME, 'YYYY-MM-DD HH24:MI:SS'),@USER_ID,@USER_ID,SYSDATE,'1',SYS_GUID())",

                           param,
                           tran,
                           "CAR_BRAND_CODE",
                           "RUNTIME",
                           "USER_ID");

                    // A count below 1 marks the whole result as failed, but it neither stops the
                    // loop nor undoes earlier rows; rolling back is up to whoever owns tran.
                    if (addResult < 1)
                    {
                        resultDic["FLAG"] = "0";
                        resultDic["USER_MSG"] = "保存失败";
                    }
                }
            }
            return resultDic;
        }
    }
}
