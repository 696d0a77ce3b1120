/*
 * Imports one month of daily production plan quantities from a DataTable into a master table and a
 * detail table. The master table holds one row per brand, factory, series, configuration, type,
 * code, colors and line, and the detail table holds one row per plan day. The same tables are read
 * back for reporting. ImportMSByDate checks every row after the first against brand, factory and
 * vehicle master data and requires the whole table to cover one year and month. It then takes that
 * month's calendar days from GetDateGroup and a cut-off day from GetJobDate. Rows that
 * GetCompareData finds already stored keep their master, lose their details on or after the
 * cut-off through DeleteOldPlanData, and get those details written again; other rows first get a
 * new master from AddInDateHosM. QueryDATEHOSTALL builds a filtered join of both tables, and
 * AppendInList turns comma lists into bound IN parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Collections;
using System.Data.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Produce
{
    public partial class DProduceMethod
    {
       

        /// <summary>
        /// 按日导入海外品生产计划
        /// </summary>
        /// <param name="tran">事物</param>
        /// <param name="dicParam">值集合</param>
        public void ImportMSByDate(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // Needs tran, a TABLE DataTable and a USER_ID entry in dicParam, plus at least one
            // data row after row 0, which is never read as data. Columns are read by position: 0
            // brand, 1 factory, 2 base series, 3 PRODUCE_CONFIG_CODE, 4 PRODUCE_TYPE, 5 to 7 the
            // code parts, 8 color, 9 interior, 10 line, 11 year, 12 month, and 13 onward one
            // quantity per calendar day. Nothing here commits or rolls back tran.
            if (null == tran)
            {
                throw new ConcurrencyException("参数tran为空！");
            }
            if (null == dicParam)
            {
                throw new ConcurrencyException("dicParam 为空");
            }
            if (!dicParam.ContainsKey("TABLE"))
            {
                throw new ConcurrencyException("参数TABLE为空");
            }

           
            // If TABLE holds anything other than a DataTable, the as-cast gives null and the first
            // use of dt.Rows throws.
            DataTable dt = dicParam["TABLE"] as DataTable;
            Dictionary<string, string> iParam = new Dictionary<string, string>();
            // When CAR_BRAND is missing or empty, iParam stays empty and every lookup below is
            // called without a CAR_BRAND entry.
            if (dicParam.ContainsKey("CAR_BRAND") && !string.IsNullOrEmpty(dicParam["CAR_BRAND"].ToString()))
            {
                iParam.Add("CAR_BRAND", dicParam["CAR_BRAND"].ToString());
            }
            DataTable dtCar = QueryMasterInfoByBrand(iParam);  //基础车型品牌下数据

            DataTable dtSeries = QueryBaseSeries(iParam);
            //工厂
            DataTable dtFactory = GetFactory();

            //导入数据是否同一个月
            ArrayList coutM = new ArrayList();
            // This pass writes nothing, and it throws on the first failing row, so a table with
            // any bad row leaves the database untouched. The brand and factory checks use the cell
            // text as it stands, while the vehicle check trims and uppercases.
            for (int i = 1; i < dt.Rows.Count; i++)
            {
                DataRow[] dataSeries = dtSeries.Select(" CAR_BRAND='" + dt.Rows[i][0].ToString() + "'");
                if (dataSeries.Length < 1)
                {
                    throw new DataAccessException(string.Format("品牌：{0}不存在", dt.Rows[i]["CAR_BRAND"].ToString()));
                }

                DataRow[] dataFactory = dtFactory.Select(" ATTRIBUTE1='" + dt.Rows[i][1].ToString() + "'");
                if (dataFactory.Length < 1)
                {
                    throw new DataAccessException(string.Format("工厂:{0}不存在", dt.Rows[i][1].ToString()));
                }
                //车型
                string CarType = dt.Rows[i][5].ToString().Trim() + dt.Rows[i][6].ToString().Trim() + dt.Rows[i][7].ToString().Trim();
                // The code is columns 5, 6 and 7, each trimmed and then joined and uppercased. For
                // example, "ab ", "12" and "x" become "AB12X", and that value must match one
                // master combination together with the trimmed, uppercased color and interior.
                DataRow[] rows = dtCar.Select(" EIGTEEN_CODE='" + CarType.ToUpper() + "' and CAR_COLOR='" + dt.Rows[i][8].ToString().Trim().ToUpper() + "' and INCOLOR='" + dt.Rows[i][9].ToString().Trim().ToUpper() + "'");
                if (rows.Length < 1)
                {
                    throw new DataAccessException(string.Format("车型:{0}，颜色:{1},内饰:{2}不存在",dt.Rows[i][5].ToString() + dt.Rows[i][6].ToString() + dt.Rows[i][7].ToString(),dt.Rows[i][8].ToString(), dt.Rows[i][9].ToString()));
                }
                // Year and month text are joined without padding and used only for the sameness
                // check below, so a month written "3" in one row and "03" in another counts as two
                // months.
                coutM.Add(dt.Rows[i][11].ToString() + dt.Rows[i][12].ToString());
            }

            // Comparing each row with its neighbour is enough, because equal neighbours all the
            // way down mean all keys are equal. With a single data row this loop does not run.
            for (int i = 0; i < coutM.Count - 1; i++)
            {
                if (coutM[i].ToString() != coutM[i + 1].ToString())
                {
                    throw new DataAccessException(string.Format("导入数据不是一个月的数据!"));
                }
            }

            // This returns the brand's calendar days in ascending date order, and that order
            // decides which quantity column each day reads later.
            DataTable dtJob = GetDateGroup(iParam);


            // The plan month comes from the first data row, which the check above has made stand
            // for every row.
            string PLANYEAR = dt.Rows[1][11].ToString();
            // The month is padded to two digits, so "3" becomes "03" and "11" stays as it is. The
            // padded text is what is matched against the calendar's JOB_MONTH and stored as
            // PLAN_MONTH.
            string PLANMONTH = dt.Rows[1][12].ToString().Length < 2 ? "0" + dt.Rows[1][12].ToString() : dt.Rows[1][12].ToString();

            DataTable dtSS = QueryObjYearAndWeek_New(); //对象周

            //判断当前月份不允许处理之前的对象周。
            try
            {
                // Joins the object week's year and month text into one integer and rejects a plan
                // month whose joined value is smaller.
                if (Convert.ToInt32(dtSS.Rows[0]["JOB_YEAR"].ToString() + dtSS.Rows[0]["JOB_MONTH"].ToString()) > Convert.ToInt32(PLANYEAR + PLANMONTH))
                {

                    throw new DataAccessException(string.Format("导入数据中处理对象周对应年月错误请确认!"));
                }
            }
            catch (Exception)
            {

                // Every failure inside the try ends here and is rethrown with the same message, so
                // callers cannot tell these causes apart. That includes an empty dtSS, text that
                // is not numeric, and the rejection thrown just above.
                throw new DataAccessException(string.Format("导入数据中处理对象周对应年月错误请确认!"));
            }

            // This is a text match on the year and the padded month, and an empty result means the
            // month is not in the calendar. The rows keep dtJob's ascending date order.
            DataRow[] newWeek = dtJob.Select(string.Format(" JOB_YEAR = '{0}' AND JOB_MONTH = '{1}' ", PLANYEAR, PLANMONTH));
            if (newWeek.Length < 1)
            {
                throw new DataAccessException(string.Format("导入数据是非处理对象周数据!"));
            }

            // The cut-off day is the first row of GetJobDate, which is the earliest day of the
            // week that query targets. An empty result throws IndexOutOfRangeException before any
            // write.
            DateTime JOB_DATE = Convert.ToDateTime(GetJobDate(iParam).Rows[0]["JOB_DATE"].ToString());

            // The value is fixed to "2", so the block below runs on every call.
            string sttdd = "2"; //按日导入生产计划数据状态

            if (sttdd == "2")
            {
                //新旧数据区分
                if (dt.Columns.Count < 47)
                {
                    // 47 is 13 fixed columns plus 34 day columns, and a narrower table is rejected
                    // before any write.
                    throw new DataAccessException(string.Format("导入数据不是按日统计数据。"));
                }

                // insertInDate and updateInDate split the data rows by whether a stored plan
                // exists. listBase collects the distinct base series of stored rows, and
                // listInDate holds the stored master id at the same index as updateInDate.
                ArrayList insertInDate = new ArrayList();
                ArrayList updateInDate = new ArrayList();
                ArrayList listBase = new ArrayList();
                ArrayList listInDate = new ArrayList();

                Dictionary<string, string> iParamQ = new Dictionary<string, string>();
                iParamQ.Add("PLAN_YEAR", PLANYEAR);
                iParamQ.Add("PLAN_MONTH", PLANMONTH);
                // Stored masters are joined to their details for this month, so a master without
                // any detail row is absent here and its import row is treated as new.
                DataTable dtQ = GetCompareData(iParamQ); //对比表

                ArrayList contTS = new ArrayList();
                for (int i = 1; i < dt.Rows.Count; i++)
                {
                    
                    // The duplicate key is columns 0, 1, 2 and 5 to 9, uppercased but not trimmed.
                    // Columns 3, 4 and 10 are not part of the key, so two rows that differ only
                    // there are rejected. The reported number is i+1, so the first data row (i=1)
                    // is reported as 2.
                    string conts = dt.Rows[i][0].ToString().ToUpper() + dt.Rows[i][1].ToString().ToUpper() + dt.Rows[i][2].ToString().ToUpper() + dt.Rows[i][5].ToString().ToUpper() + dt.Rows[i][6].ToString().ToUpper() + dt.Rows[i][7].ToString().ToUpper() + dt.Rows[i][8].ToString().ToUpper() + dt.Rows[i][9].ToString().ToUpper();
                    if (contTS.Contains(conts))
                    {
                        throw new DataAccessException(string.Format("第{0}有重复数据。", (i + 1).ToString()));
                    }
                    contTS.Add(conts);
                    // This match uses all eleven identifying columns, trimmed and uppercased, with
                    // the code matched as the joined text of columns 5 to 7.
                    DataRow[] rows = dtQ.Select("  CAR_BRAND='" + dt.Rows[i][0].ToString().Trim().ToUpper() + "' and FACTORY_CODE='" + dt.Rows[i][1].ToString().Trim().ToUpper() + "' and BASE_SERIES_CODE='" + dt.Rows[i][2].ToString().Trim().ToUpper() + "' and PRODUCE_CONFIG_CODE='" + dt.Rows[i][3].ToString().Trim().ToUpper() + "' and PRODUCE_TYPE='" + dt.Rows[i][4].ToString().Trim().ToUpper() + "' and EIGTEEN_CODE='" + dt.Rows[i][5].ToString().Trim().ToUpper() + dt.Rows[i][6].ToString().Trim().ToUpper() + dt.Rows[i][7].ToString().Trim().ToUpper() + "' and CAR_COLOR='" + dt.Rows[i][8].ToString().Trim().ToUpper() + "' and INCOLOR='" + dt.Rows[i][9].ToString().Trim().ToUpper() + "' and PRODUCT_LINE_DIFF='" + dt.Rows[i][10].ToString().Trim().ToUpper() + "'");
                    // At least one matching row counts as an existing plan. Its master is reused,
                    // and its future days are deleted and then written again. No match gets a new
                    // master row.
                    if (rows.Length > 0)
                    {
                        updateInDate.Add(dt.Rows[i]);
                        // Both branches only keep listBase free of repeats, so each base series is
                        // deleted once below.
                        if (listBase.Count > 0)
                        {
                            if (!listBase.Contains(rows[0]["BASE_SERIES_CODE"].ToString()))
                            {
                                listBase.Add(rows[0]["BASE_SERIES_CODE"].ToString());
                            }
                        }
                        else
                        {
                            listBase.Add(rows[0]["BASE_SERIES_CODE"].ToString());
                        }
                        // dtQ has one row per stored day, so several rows can match; the master id
                        // of the first one is used. It is added in the same branch as
                        // updateInDate, which keeps the two lists aligned by index.
                        listInDate.Add(rows[0]["DATE_HOS_M_ID"].ToString());
                    }
                    else
                    {
                        insertInDate.Add(dt.Rows[i]);
                    }
                }

                //批量删除存在新增车型 基准车系计划数据。
                for (int i = 0; i < listBase.Count; i++)
                {
                    // iParamQ keeps PLAN_YEAR and PLAN_MONTH, and these three keys are overwritten
                    // on each pass.
                    iParamQ["BASE_SERIES_CODE"] = listBase[i].ToString();
                    iParamQ["PLANDAYS"] = JOB_DATE.ToString("yyyy-MM-dd");
                    iParamQ["PLANYEARMONTH"] = iParamQ["PLAN_YEAR"] + iParamQ["PLAN_MONTH"].ToString();
                    // Removes details on or after the cut-off for every master of this series and
                    // month, including masters whose rows are not in the table; those masters get
                    // no new details. It throws when nothing is removed, for example when all
                    // stored days for the series fall before the cut-off.
                    DeleteOldPlanData(tran, iParamQ);
                }

                for (int i = 0; i < insertInDate.Count; i++)
                {
                    string DATE_HOS_M_ID = string.Empty;
                    // a counts the days on or after the cut-off. The master is inserted on the
                    // first such day, so if no calendar day reaches the cut-off, the row gets no
                    // master at all.
                    int a = 0;
                    for (int ccc = 0; ccc < newWeek.Length; ccc++)
                    {
                        if (Convert.ToDateTime(newWeek[ccc]["JOB_DATE"].ToString()) >= JOB_DATE)
                        {

                            a++;
                            if (a == 1)
                            {
                                Dictionary<string, string> iParamIn = new Dictionary<string, string>();
                                iParamIn["CAR_BRAND"] = ((DataRow)insertInDate[i])[0].ToString().Trim().ToUpper();
                                iParamIn["FACTORY_CODE"] = ((DataRow)insertInDate[i])[1].ToString().Trim().ToUpper();
                                iParamIn["BASE_SERIES_CODE"] = ((DataRow)insertInDate[i])[2].ToString().Trim().ToUpper();
                                iParamIn["PRODUCE_CONFIG_CODE"] = ((DataRow)insertInDate[i])[3].ToString().Trim().ToUpper();
                                iParamIn["PRODUCE_TYPE"] = ((DataRow)insertInDate[i])[4].ToString().Trim().ToUpper();
                                iParamIn["EIGTEEN_CODE"] = ((DataRow)insertInDate[i])[5].ToString().Trim().ToUpper() + ((DataRow)insertInDate[i])[6].ToString().Trim().ToUpper() + ((DataRow)insertInDate[i])[7].ToString().Trim().ToUpper();
                                iParamIn["CAR_COLOR"] = ((DataRow)insertInDate[i])[8].ToString().Trim().ToUpper();
                                iParamIn["INCOLOR"] = ((DataRow)insertInDate[i])[9].ToString().Trim().ToUpper();
                                iParamIn["PRODUCT_LINE_DIFF"] = ((DataRow)insertInDate[i])[10].ToString().Trim().ToUpper();
                                iParamIn["PLAN_YEAR"] = PLANYEAR;
                                iParamIn["PLAN_MONTH"] = PLANMONTH;
                                iParamIn["USER_ID"] = dicParam["USER_ID"].ToString().Trim();
                                AddInDateHosM(tran, iParamIn);
                                // AddInDateHosM writes the new id into iParamIn, and it is read
                                // back here to link this row's details.
                                DATE_HOS_M_ID = iParamIn["DATE_HOS_M_ID"];
                            }

                            //子表新增数据
                            string PLANY_QTY = ((DataRow)insertInDate[i])[(ccc + 13)].ToString();
                            // Day index ccc reads column ccc+13 and counts every calendar day of
                            // the month, not only the days past the cut-off. With the cut-off on
                            // the fourth day (ccc=3), the first quantity written comes from column
                            // 16. An empty cell throws after earlier inserts have already gone
                            // into tran.
                            if (string.IsNullOrEmpty(PLANY_QTY))
                            {
                                throw new DataAccessException(string.Format("数据不能为空!"));
                            }

                            Dictionary<string, string> iParDate = new Dictionary<string, string>();
                            iParDate["DATE_HOS_M_ID"] = DATE_HOS_M_ID;
                            // The day is written as yyyy-MM-dd text to fit the TO_DATE format in
                            // AddInHosD.
                            iParDate["PLAN_DAYS"] = Convert.ToDateTime(newWeek[ccc]["JOB_DATE"]).ToString("yyyy-MM-dd");
                            iParDate["PLANY_QTY"] = PLANY_QTY;
                            iParDate["JOB_WEEK"] = newWeek[ccc]["WEEK_NO"].ToString().Trim();
                            iParDate["USER_ID"] = dicParam["USER_ID"].ToString().Trim();
                            AddInHosD(tran, iParDate);
                        }
                    }
                }

                // Stored rows walk the same days but attach details to listInDate[i]; their old
                // days from the cut-off on were deleted above. Unlike the insert branch, WEEK_NO
                // and USER_ID are not trimmed here.
                for (int i = 0; i < updateInDate.Count; i++)
                {
                    for (int ccc = 0; ccc < newWeek.Length; ccc++)
                    {
                        if (Convert.ToDateTime(newWeek[ccc]["JOB_DATE"].ToString()) >= JOB_DATE)
                        {
                            string PLANY_QTY = ((DataRow)updateInDate[i])[ccc + 13].ToString();
                            if (string.IsNullOrEmpty(PLANY_QTY))
                            {
                                throw new DataAccessException(string.Format("第行的数据不能为空!"));
                            }

                            Dictionary<string, string> iParDate = new Dictionary<string, string>();
                            iParDate["DATE_HOS_M_ID"] = listInDate[i].ToString();
                            iParDate["PLAN_DAYS"] = Convert.ToDateTime(newWeek[ccc]["JOB_DATE"]).ToString("yyyy-MM-dd");
                            iParDate["PLANY_QTY"] = PLANY_QTY;
                            iParDate["JOB_WEEK"] = newWeek[ccc]["WEEK_NO"].ToString();
                            iParDate["USER_ID"] = dicParam["USER_ID"].ToString();
                            AddInHosD(tran, iParDate);
                        }
                    }
                }
            }
        }



        /// <summary>
        /// 新增日别HOS子表
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam">值集合</param>
        public int AddInHosD(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // A new uppercase GUID is written into the caller's dictionary as DATE_HOS_D_ID, so
            // reusing that dictionary replaces the id. Only the keys named in the array are bound,
            // and PLAN_DAYS must be YYYY-MM-DD text.
            dicParam["DATE_HOS_D_ID"] = StringHelper.GetGUID().ToUpper();
            int iResult = SqlQueryParser.Update(@"INSERT INTO  T_VE_BU_DATE_HOS_D A 	/*日别HOS子表*/
			               (
              	             A.DATE_HOS_D_ID,
              	             A.DATE_HOS_M_ID,
              	             A.PLAN_DAYS,
              	             A.PLANY_QTY,
              	             A.JOB_WEEK,
              	             A.CREATOR,
              	             A.CREATED_DATE,
              	             A.MODIFIER,
              	             A.LAST_UPDATED_DATE,
              	             A.IS_ENABLE,
              	             A.UPDATE_CONTROL_ID
                          )
                          VALUES
                          (
              	            @DATE_HOS_D_ID,	/*DATE_HOS_D_ID:HOS子表ID  ID*/
              	            @DATE_HOS_M_ID,	/*DATE_HOS_M_ID:HOS主表ID  主表ID*/
              	            TO_DATE(@PLAN_DAYS,'YYYY-MM-DD'),	/*PLAN_DAYS:计划日*/
              	            @PLANY_QTY,	/*PLANY_QTY:计划数量*/
              	            @JOB_WEEK,	/*JOB_WEEK:月内周*/
              	            @USER_ID,	/*CREATOR:创建人*/
              	            SYSDATE,	/*CREATED_DATE:创建时间*/
              	            @USER_ID,	/*MODIFIER:最后更新人员*/
              	            SYSDATE,	/*LAST_UPDATED_DATE:最后更新时间*/
              	            1,	/*IS_ENABLE:是否可用*/
              	            SYS_GUID()	/*UPDATE_CONTROL_ID:并发控制字段*/
                          )",
                                 dicParam, tran, new string[] { "DATE_HOS_D_ID", "DATE_HOS_M_ID", "PLAN_DAYS", "PLANY_QTY", "JOB_WEEK", "USER_ID" });
            // If no row is inserted, this throws a ConcurrencyException without a message.
            if (iResult <= 0)
            {
                throw new ConcurrencyException();
            }
            return iResult;
        }

        /// <summary>
        /// 新增日别HOS主表
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam">值集合</param>
        public int AddInDateHosM(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The new master id is written back into dicParam; ImportMSByDate reads it to link
            // details. The row is stored enabled with a fresh SYS_GUID control value, and the
            // creator and modifier are both USER_ID.
            dicParam["DATE_HOS_M_ID"] = StringHelper.GetGUID().ToUpper();
            int iResult = SqlQueryParser.Update(@"INSERT INTO  T_VE_BU_DATE_HOS_M A 	/*日别HOS主表*/
			               (
              	             A.DATE_HOS_M_ID,
              	             A.CAR_BRAND,
              	             A.FACTORY_CODE,
              	             A.BASE_SERIES_CODE,
              	             A.PRODUCE_CONFIG_CODE,
              	             A.EIGTEEN_CODE,
              	             A.CAR_COLOR,
              	             A.INCOLOR,
              	             A.PRODUCT_LINE_DIFF,
              	             A.PRODUCE_TYPE,
              	             A.PLAN_YEAR,
              	             A.PLAN_MONTH,
              	             A.CREATOR,
              	             A.CREATED_DATE,
              	             A.MODIFIER,
              	             A.LAST_UPDATED_DATE,
              	             A.IS_ENABLE,
              	             A.UPDATE_CONTROL_ID
                          )
                          VALUES
                          (
              	            @DATE_HOS_M_ID,	/*DATE_HOS_M_ID:HOS主表ID  ID*/
              	            @CAR_BRAND,	/*CAR_BRAND:车辆品牌*/
              	            @FACTORY_CODE,	/*FACTORY_CODE:工厂代码*/
              	            @BASE_SERIES_CODE,	/*BASE_SERIES_CODE:基准车系*/
              	            @PRODUCE_CONFIG_CODE,	/*PRODUCE_CONFIG_CODE:生产手配符号*/
              	            @EIGTEEN_CODE,	/*EIGTEEN_CODE:18位码*/
              	            @CAR_COLOR,	/*CAR_COLOR:颜色*/
              	            @INCOLOR,	/*INCOLOR:内饰*/
              	            @PRODUCT_LINE_DIFF,	/*PRODUCT_LINE_DIFF:生产线区分*/
              	            @PRODUCE_TYPE,	/*PRODUCE_TYPE:生产方式*/
              	            @PLAN_YEAR,	/*PLAN_YEAR:计划年份*/
              	            @PLAN_MONTH,	/*PLAN_MONTH:计划月份*/
              	            @USER_ID,	/*CREATOR:创建人*/
              	            SYSDATE,	/*CREATED_DATE:创建时间*/
              	            @USER_ID,	/*MODIFIER:最后更新人员*/
              	            SYSDATE,	/*LAST_UPDATED_DATE:最后更新时间*/
              	            1,	/*IS_ENABLE:是否可用*/
              	            SYS_GUID()	/*UPDATE_CONTROL_ID:并发控制字段*/
                          )",
                                 dicParam, tran, new string[] { "DATE_HOS_M_ID", "CAR_BRAND", "FACTORY_CODE", "BASE_SERIES_CODE", "PRODUCE_CONFIG_CODE", "EIGTEEN_CODE", "CAR_COLOR", "INCOLOR", "PRODUCT_LINE_DIFF", "PRODUCE_TYPE", "PLAN_YEAR", "PLAN_MONTH", "USER_ID" });
            if (iResult <= 0)
            {
                throw new ConcurrencyException();
            }
            return iResult;
        }

        /// <summary>
        /// 删除比较数据
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam">值集合</param>
        public int DeleteOldPlanData(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Deletes details only and leaves masters in place. The month is matched as
            // PLAN_YEAR||PLAN_MONTH against PLANYEARMONTH, so stored month text must have the same
            // form as the caller's, such as "03", and only days on or after PLANDAYS are removed.
            int iResult = SqlQueryParser.Update(@"DELETE T_VE_BU_DATE_HOS_D DD WHERE DD.DATE_HOS_D_ID IN
                               (SELECT D.DATE_HOS_D_ID FROM T_VE_BU_DATE_HOS_M M,T_VE_BU_DATE_HOS_D D 
                               WHERE M.DATE_HOS_M_ID=D.DATE_HOS_M_ID AND M.PLAN_YEAR||M.PLAN_MONTH=@PLANYEARMONTH 
                               AND M.BASE_SERIES_CODE=@BASE_SERIES_CODE AND D.PLAN_DAYS >= TO_DATE(@PLANDAYS,'YYYY-MM-DD'))",
                                dicParam, tran, new string[] { "PLANYEARMONTH", "BASE_SERIES_CODE", "PLANDAYS" });
            // Deleting zero rows is treated as an error, not as nothing to do.
            if (iResult <= 0)
            {
                throw new ConcurrencyException("删除老计划数据失败！");
            }
            return iResult;
        }

        /// <summary>
        /// 对比数据
        /// </summary>
        public DataTable GetCompareData(IDictionary<string, string> dicParam)
        {
            // Returns one row per detail with the master columns repeated. Only the master's
            // IS_ENABLE is checked.
            SqlQueryParser sqlQuery = new SqlQueryParser();
            sqlQuery.Sql(@"SELECT M.DATE_HOS_M_ID,
                                           M.CAR_BRAND,
                                           M.FACTORY_CODE,
                                           M.BASE_SERIES_CODE,
                                           M.PRODUCE_CONFIG_CODE,
                                           M.PRODUCE_TYPE,
                                           M.EIGTEEN_CODE,
                                           M.CAR_COLOR,
                                           M.INCOLOR,
                                           M.PRODUCT_LINE_DIFF,
                                           M.PLAN_YEAR,
                                           M.PLAN_MONTH,
                                           D.PLANY_QTY,
                                           D.PLAN_DAYS,
                                           D.JOB_WEEK
                                      FROM T_VE_BU_DATE_HOS_M M, T_VE_BU_DATE_HOS_D D
                                     WHERE M.DATE_HOS_M_ID = D.DATE_HOS_M_ID
                                       AND M.IS_ENABLE = '1' ");
            sqlQuery.Sql("PLAN_YEAR", "   AND M.PLAN_YEAR = @PLAN_YEAR ");
            sqlQuery.Sql("PLAN_MONTH", "   AND M.PLAN_MONTH = @PLAN_MONTH");
            return sqlQuery.Query(dicParam);
        }


        /// <summary>
        /// 查询工作日别
        /// </summary>
        public DataTable GetJobDate(IDictionary<string, string> dicParam)
        {
            // The brand filter binds only M. D is today's calendar day, and W maps D's pass-count
            // week to an OBJECT_WEEK. DD is a day in that object week, after today and within 70
            // days. DDD is every day in DD's pass-count week that belongs to a calendar master
            // with the same year and month as DD's. DISTINCT and ascending order make the first
            // row the earliest such day.
            SqlQueryParser sqlQuery = new SqlQueryParser();
            sqlQuery.Sql(@"SELECT DISTINCT DDD.*
                          FROM T_VE_BU_EMP_D D,
                               T_VE_BU_EMP_M M,
                               T_VE_BU_EMP_W W,
                               T_VE_BU_EMP_D DD,
                               T_VE_BU_EMP_M MM,
                               T_VE_BU_EMP_M MMM,
                               T_VE_BU_EMP_D DDD
                         WHERE 1 = 1
                                    ");
            sqlQuery.Sql("CAR_BRAND", "   AND           M.CAR_BRAND =@CAR_BRAND");
            sqlQuery.Sql(@"              AND M.EMP_M_ID = D.EMP_M_ID
                                       AND TRUNC(D.JOB_DATE) = TRUNC(SYSDATE)
                                       AND W.PASS_COUNT_WEEK = D.PASS_COUNT_WEEK
                                       AND W.EMP_M_ID = M.EMP_M_ID
                                       AND DD.EMP_M_ID = MM.EMP_M_ID
                                       AND DD.PASS_COUNT_WEEK = W.OBJECT_WEEK
                                       AND DD.JOB_DATE > D.JOB_DATE
                                       AND DD.JOB_DATE < D.JOB_DATE + 10 * 7
                                       AND MMM.EMP_M_ID = DDD.EMP_M_ID
                                       AND DDD.PASS_COUNT_WEEK = DD.PASS_COUNT_WEEK
                                       AND MMM.JOB_YEAR = MM.JOB_YEAR
                                       AND MMM.JOB_MONTH = MM.JOB_MONTH
                                     ORDER BY DDD.JOB_DATE ASC      ");
            return sqlQuery.Query(dicParam);
        }


        /// <summary>
        /// 查询周日历
        /// </summary>
        public DataTable GetDateGroup(IDictionary<string, string> dicParam)
        {
            // Returns one row per calendar day of enabled masters, with year, month and week
            // number, in ascending date order. Detail rows are not filtered on IS_ENABLE.
            SqlQueryParser sqlQuery = new SqlQueryParser();

            sqlQuery.Sql(@"SELECT  M.JOB_MONTH, M.JOB_YEAR, D.JOB_DATE, D.PASS_COUNT_WEEK, D.WEEK_NO, D.IS_JOB_WEEK
                                  FROM T_VE_BU_EMP_M M, T_VE_BU_EMP_D D
                                 WHERE M.EMP_M_ID = D.EMP_M_ID
                                   AND M.IS_ENABLE = '1'");
            sqlQuery.Sql("CAR_BRAND", "       AND M.CAR_BRAND = @CAR_BRAND ");
            sqlQuery.Sql(@"    ORDER BY JOB_DATE ASC
                                ");
            return sqlQuery.Query(dicParam);
        }


        /// <summary>
        /// 品牌下所有数据
        /// </summary>
        public DataTable QueryMasterInfoByBrand(IDictionary<string, string> dicParam)
        {
            // Returns one row per allowed code, color and interior combination where both master
            // and detail are enabled.
            SqlQueryParser sqlQuery = new SqlQueryParser();
            sqlQuery.Sql(@"SELECT M.EIGTEEN_CODE, D.CAR_COLOR, D.INCOLOR
                          FROM T_VE_BU_CAR_MASTER_M M, T_VE_BU_CAR_MASTER_D D
                         WHERE M.CAR_MASTER_M_ID = D.CAR_MASTER_M_ID
                           AND M.IS_ENABLE = '1'
                           AND D.IS_ENABLE = '1'
                        ");
            sqlQuery.Sql("CAR_BRAND", "   AND M.CAR_BRAND = @CAR_BRAND");
            return sqlQuery.Query(dicParam);
        }




        /// <summary> 
        /// 查询日别HOS综合数据 
        /// </summary> 
        /// <param name="iDic">iDic</param> 
        /// <returns></returns> 
        public DataTable QueryDATEHOSTALL(IDictionary<string, string> iDic)
        {
            // Values reach the SQL only as bound parameters; only fixed column names and parameter
            // names are added to the text. PLANDATE joins year and month with a hyphen.
            StringBuilder stb = new StringBuilder();

            stb.Append("SELECT M.CAR_BRAND,M.FACTORY_CODE,M.BASE_SERIES_CODE,M.PRODUCE_CONFIG_CODE,M.PRODUCE_TYPE,M.EIGTEEN_CODE,M.CAR_COLOR,M.INCOLOR,\r\n                M.PRODUCT_LINE_DIFF,M.PLAN_YEAR,M.PLAN_MONTH,M.PLAN_YEAR||'-'||PLAN_MONTH AS PLANDATE,D.PLANY_QTY,D.PLAN_DAYS,D.JOB_WEEK  \r\n                FROM T_VE_BU_DATE_HOS_M M,T_VE_BU_DATE_HOS_D D WHERE M.DATE_HOS_M_ID = D.DATE_HOS_M_ID AND M.IS_ENABLE = '1' ");
            Dictionary<string, string> iParam = new Dictionary<string, string>();
            // The check trims CAR_BRAND, but the value is bound untrimmed.
            if (iDic.ContainsKey("CAR_BRAND") && iDic["CAR_BRAND"].ToString().Trim() != "")
            {
                stb.Append("  AND M.CAR_BRAND = @CAR_BRAND ");
                iParam.Add("CAR_BRAND", iDic["CAR_BRAND"].ToString());
            }

            if (iDic.ContainsKey("CAR_COLOR") && iDic["CAR_COLOR"].ToString().Trim() != "")
            {
                AppendInList(stb, iParam, "M.CAR_COLOR", "CAR_COLOR", iDic["CAR_COLOR"].ToString().Trim());
            }

            if (iDic.ContainsKey("INCOLOR") && iDic["INCOLOR"].ToString().Trim() != "")
            {
                AppendInList(stb, iParam, "M.INCOLOR", "INCOLOR", iDic["INCOLOR"].ToString().Trim());
            }

            if (iDic.ContainsKey("BASE_SERIES_CODE") && iDic["BASE_SERIES_CODE"].ToString().Trim() != "")
            {
                AppendInList(stb, iParam, "M.BASE_SERIES_CODE", "BASE_SERIES_CODE", iDic["BASE_SERIES_CODE"].ToString().Trim());
            }

            if (iDic.ContainsKey("EIGTEEN_CODE") && iDic["EIGTEEN_CODE"].ToString().Trim() != "")
            {
                AppendInList(stb, iParam, "M.EIGTEEN_CODE", "EIGTEEN_CODE", iDic["EIGTEEN_CODE"].ToString().Trim());
            }



            if (iDic.ContainsKey("BEGIN_MONTH") && iDic["BEGIN_MONTH"].ToString().Trim() != "")
            {
                // BEGIN_MONTH and END_MONTH are YYYY-MM text, compared inclusively with the
                // master's year||month read as YYYYMM.
                stb.Append(" AND TO_DATE(M.PLAN_YEAR||M.PLAN_MONTH,'YYYYMM') >= TO_DATE(@BEGIN_MONTH,'YYYY-MM')");
                iParam.Add("BEGIN_MONTH", iDic["BEGIN_MONTH"].ToString().Trim());
            }

            if (iDic.ContainsKey("END_MONTH") && iDic["END_MONTH"].ToString().Trim() != "")
            {
                stb.Append(" AND TO_DATE(M.PLAN_YEAR||M.PLAN_MONTH,'YYYYMM') <= TO_DATE(@END_MONTH,'YYYY-MM')");
                iParam.Add("END_MONTH", iDic["END_MONTH"].ToString().Trim());
            }

            //   工厂
            if (iDic.ContainsKey("FACTORY_CODE") && iDic["FACTORY_CODE"].ToString().Trim() != "")
            {
                AppendInList(stb, iParam, "M.FACTORY_CODE", "FACTORY_CODE", iDic["FACTORY_CODE"].ToString().Trim());
            }

            // Ordering by plan day puts each master's days in date order and interleaves different
            // masters by date.
            stb.Append("   ORDER BY D.PLAN_DAYS ASC");
            DataTable result = DBVairable.QueryDataByVairable(stb.ToString(), iParam, "", null);
            return result;

        }

        private void AppendInList(StringBuilder stb, Dictionary<string, string> iParam, string column, string key, string list)
        {
            string[] items = list.Split(',');
            stb.Append(" AND " + column + " IN ( ");
            for (int i = 0; i < items.Length; i++)
            {
                string item = items[i].Trim();
                // A single-quoted item loses its outer quotes, and doubled quotes become one, so
                // 'B''C' becomes B'C. The length test leaves a lone quote as it is. Splitting
                // happens first, so a comma inside quotes still splits the item.
                if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
                {
                    item = item.Substring(1, item.Length - 2).Replace("''", "'");
                }
                // Names are the key plus the item index, so they stay unique within one call.
                // Empty items from ",," are bound as empty strings.
                string name = key + "_" + i.ToString();
                stb.Append((i > 0 ? "," : "") + "@" + name);
                iParam[name] = item;
            }
            stb.Append(")");
        }

    }
}
