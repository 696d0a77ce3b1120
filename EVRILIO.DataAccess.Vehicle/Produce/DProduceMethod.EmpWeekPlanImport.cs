/*
 * Imports and reads a production work calendar kept in three linked tables: a month master
 * (T_VE_BU_EMP_M), its working days (T_VE_BU_EMP_D) and per-day job types (T_VE_BU_EMP_R). A week
 * plan table (T_VE_BU_EMP_W) hangs off the month master. ImportEDPMaintenance walks an uploaded
 * grid in seven-row blocks. For new months it creates masters and days; for months already stored
 * it inserts job types or toggles their IS_ENABLE, all inside the caller's transaction.
 * ImportEMPWeekPlan relies on those masters: it deletes and reinserts the week rows of each
 * uploaded month, skipping months without a master, and ProcessEMPWeekData turns stored weeks back
 * into one row per month in the layout that import reads. The last two queries list distinct
 * vehicle base series and configurations with optional filters.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Produce
{
    /// <summary>
    /// 车辆生产管理数据分析类
    /// </summary>
    public partial class DProduceMethod
    {
        #region 生产计划设定 

        #region 导入生产计划

        /// <summary>
        /// 导入EMP生产计划
        /// </summary>
        /// <param name="tran">DbTransaction</param>
        /// <param name="dicParam">参数集</param>
        public void ImportEDPMaintenance(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            //用户ID
            string userID = dicParam["USER_ID"].ToString().Trim();

            //TABLE
            DataTable dTableTEMP = dicParam["Table"] as DataTable;

            //共导入几个月份
            int dateMonthCount = dTableTEMP.Rows.Count / 7;

            //判断导入月份是否已经按照顺序排序了
            if (dateMonthCount != 1)
            {
                //只导入一个月份不需要判断
                int[] dateMonthINT = new int[dateMonthCount];
                // g counts blocks. The loop reads the master row of each block, at index 1, 8, 15
                // and so on, because its step f = f + 6, f++ advances seven rows per pass.
                int g = 0;
                for (int f = 1; f < dTableTEMP.Rows.Count; f = f + 6, f++)
                {
                    // Column 0 of a master row holds the month as yyyyMM, so blocks for 2012-05
                    // and 2012-06 collect 201205 and 201206.
                    dateMonthINT[g] = Convert.ToInt32(dTableTEMP.Rows[f][0].ToString());
                    g++;
                }
                //两两遍历比对，判断月份先后顺序是否有错乱
                for (int f = 0; f < dateMonthINT.Length - 1; f++)
                {
                    // Each neighbouring pair must rise strictly. A later month listed first stops
                    // the import here, and an equal pair is caught by the next branch.
                    if (dateMonthINT[f] > dateMonthINT[f + 1])
                    {
                        // Nothing has been written by this method yet when these checks throw,
                        // because every insert comes after them.
                        throw new DataAccessException("月份 " + dateMonthINT[f +1] + " 排序不正确,无法进行导入！");
                    }
                    else if (dateMonthINT[f] == dateMonthINT[f + 1])
                        //判读是否有重复月，重复月无法导入
                    {
                        throw new DataAccessException("月份 " + dateMonthINT[f + 1] + " 数据重复,无法进行导入！");
                    }
                }
            }

            //参数月份
            string beginDate = "";
            string endDate = "";
            if (dTableTEMP.Rows.Count > 1)
            {
                // beginDate is the first block's master month. endDate comes from Count - 6, which
                // is the master row of the last block when the row count is a multiple of seven;
                // with 14 rows that is row 8.
                beginDate = dTableTEMP.Rows[1][0].ToString().Trim();
                endDate = dTableTEMP.Rows[dTableTEMP.Rows.Count - 6][0].ToString().Trim();
            }
            //查询EMPLOOKUPID的ID
            DataTable dTableEMPLOOKUPID = QueryEMPLOOKUP();

            // dTableByDate is read once, before any write, and is used only as a snapshot of what
            // was stored before this import.
            IDictionary<string, string> dicParam3 = new Dictionary<string, string>();
            dicParam3.Add("BEGIN_DATE", beginDate);
            dicParam3.Add("END_DATE", endDate);

            //根据日期查询DataTable
            DataTable dTableByDate = GetEDPInfoByDate(dicParam3, tran);
            //通算周日数
            string[] count = { "", "", "", "", "" };
            //月度周数
            string[] weekCount = { "1", "2", "3", "4", "5" };
            //EMP子表ID
            string[] empDID = new string[35];
            //有效行数关键点
            int left = 1;
            //有效月份判断
            bool rowIn = true;
            //行数
            int rowInt = -1;
            //EMPM ID
            string empMID = "";
            //EMPD ID
            string empDID2 = "";
            //计划类型
            string jobType = "";

            // A row's offset within its seven-row block decides its role: 0 is the week row, 1 the
            // master row of dates, and 2 to 6 are job type rows whose marked cells say which dates
            // carry that type. count, weekCount, empDID, left, rowIn and empMID are set by the
            // first two rows and read by the type rows after them, so the block order must be
            // kept.
            foreach (DataRow row in dTableTEMP.Rows)
            {
                rowInt++;
                // rowInt counts from 0 across the whole table, so rows 0, 7, 14 are week rows and
                // rows 1, 8, 15 are master rows.
                if (rowInt % 7 == 0)
                {
                    //此行为工作日周期
                    for (int g = 0; g < 5; g++)
                    {
                        // Week g starts at column g * 7 + 1 (1, 8, 15, 22, 29), matching the 35
                        // date columns of the master row split into five weeks of seven.
                        int i = g * 7 + 1;
                        // A null or empty cell clears that week. Days in it then get an empty
                        // WEEK_NO and a PASS_COUNT_WEEK of 00 from the padding, and a later block
                        // does not inherit the values of an earlier block.
                        if (row[i] != null && row[i].ToString() != "")
                        {
                            //赋值通算周日数和月度周次
                            count[g] = row[i].ToString().Substring(1, row[i].ToString().Length - 1);
                            weekCount[g] = (g + 1).ToString();
                        }
                        else
                        {
                            //置空
                            count[g] = "";
                            weekCount[g] = "";
                        }
                    }
                }
                else if (rowInt % 7 == 1)
                {
                    //此行为主表数据
                    left = rowInt;

                    //判断此条记录在数据库中是否已经存在
                    string year = row[0].ToString();
                    // JOB_YEAR + JOB_MONTH concatenates the two string columns in the DataTable
                    // expression, so a master cell 201205 matches stored year 2012 and month 05.
                    // Sorting by JOBDATE then JOB_TYPE keeps all rows of one day together, which
                    // the dedupe below needs.
                    DataRow[] drByDate = dTableByDate.Select("JOB_YEAR + JOB_MONTH='" + year + "'", " JOBDATE,JOB_TYPE ");

                    // No stored rows for this month means a fresh month. A master and one day row
                    // per date are inserted, and rowIn tells the following type rows to insert
                    // without comparing.
                    if (drByDate.Length == 0)
                    {
                        //此月份中不存在，需要新增
                        //可用此月份
                        rowIn = true;

                        //EMP主表ID
                        empMID = System.Guid.NewGuid().ToString().ToUpper();

                        //给主表参数赋值
                        IDictionary<string, string> dicParamM = new Dictionary<string, string>();
                        dicParamM.Add("EMP_M_ID", empMID);
                        // The month cell is split by position, so it must be exactly yyyyMM.
                        // 201205 gives JOB_YEAR 2012 and JOB_MONTH 05, and a shorter cell makes
                        // Substring throw before the master is inserted.
                        dicParamM.Add("JOB_YEAR", row[0].ToString().Trim().Substring(0, 4));
                        dicParamM.Add("JOB_MONTH", row[0].ToString().Trim().Substring(4, 2));
                        dicParamM.Add("CREATOR", userID);

                        //新增EMP的主表
                        this.InsertEDPM(dicParamM, tran);

                        //判断同一个月份下的行情况(31天 + 4),小于34情况下判断其is_null
                        for (int i = 0; i < 35; i++)
                        {
                            // Date column p is i + 1 because column 0 holds the month. The loop
                            // stops at the first empty cell, so dates must fill the columns from
                            // column 1 with no gaps, 35 at most.
                            int p = i + 1;
                            if (row[p] != null && row[p].ToString() != "")
                            {
                                //EMP子表ID
                                empDID2 = System.Guid.NewGuid().ToString().ToUpper();
                                // Parsing, the order check and the insert share one try block. Any
                                // failure other than the order message is therefore reported as a
                                // bad date for this cell.
                                try
                                {
                                    //存储Key 第二行 日期 需要验证对错
                                    //验证日期顺序是否正确 以及 日记格式是否正确（数据正确性用日期控件中的值ParseExact（2012年05月06日，yyyyMMdd，）第三个参数：null）
                                    int kk = 0;
                                    // The first date has nothing to compare with. Each later date
                                    // is compared with the previous column, so equal dates pass
                                    // and only a drop, such as 20120506 followed by 20120502, is
                                    // rejected.
                                    if (i > 0)
                                    {
                                        //判断日期 必须是按  从前到后 ，异常情况：2012年05月06日      2012年05月02日
                                        //2012年05月06日      2012年05月02日  2 
                                        kk = System.DateTime.Compare(DateTime.ParseExact(row[p - 1].ToString(), "yyyyMMdd", null), System.DateTime.ParseExact(row[p].ToString(), "yyyyMMdd", null));
                                        //2012年05月06日      2012年05月02日  1
                                        //2012年05月02日      2012年05月02日  0
                                        //2012年05月02日      2012年05月06日  -1 
                                        if (kk == 1)
                                        {
                                            // rowInt + 1 counts rows from 1, as the uploaded grid
                                            // shows them.
                                            throw new DataAccessException(string.Format("第{0}行：{1}日期顺序不正确，请修改后重新导入！",(rowInt+1).ToString(),row[p].ToString()));
                                        }
                                    }

                                    IDictionary<string, string> dicParamD = new Dictionary<string, string>();
                                    dicParamD.Add("EMP_D_ID", empDID2);
                                    dicParamD.Add("EMP_M_ID", empMID);
                                    dicParamD.Add("JOB_DATE", row[p].ToString()); //日期格式转换
                                    // i / 7 maps the date to its week. i = 9 (column 10) gives
                                    // week index 1, so the day takes count[1] padded to two
                                    // digits, 7 becoming 07, and WEEK_NO 2.
                                    dicParamD.Add("PASS_COUNT_WEEK", count[i / 7].PadLeft(2, '0'));
                                    dicParamD.Add("WEEK_NO", weekCount[i / 7]);
                                    dicParamD.Add("CREATOR", userID);

                                    //新增EMP子表
                                    this.InsertEDPD(dicParamD, tran);
                                }
                                catch (DataAccessException)
                                {
                                    // The order error is rethrown unchanged so that the general
                                    // catch below does not replace its message.
                                    throw;
                                }
                                catch
                                {
                                    // Any other exception, including a FormatException from
                                    // ParseExact or a failure inside InsertEDPD, is reported with
                                    // the same date-format message for this cell.
                                    throw new DataAccessException(string.Format("第{0}行：{1}日期格式不正确，请修改后重新导入！",(rowInt+1).ToString(),row[p].ToString()));
                                }
                                //赋值EMP子表ID数组
                                empDID[i] = empDID2;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        //此月份中已存在，则根据此记录的ID更新EMP子表中的记录
                        //不可用此月份
                        rowIn = false;

                        //提取属于此条记录的主表记录和详细表记录
                        empMID = drByDate[0]["EMP_M_ID"].ToString().Trim();

                        //判断同一个月份下的行情况(31天 + 4),小于34情况下判断其is_null
                        int i = 0;
                        // The date range query returns one row per day and job type through its
                        // left join, sorted by date, so consecutive rows can repeat a day's
                        // EMP_D_ID. Only a change from the last kept ID fills a new slot: rows A,
                        // A, B yield empDID = [A, B]. Slots follow the stored date order, not the
                        // imported master row.
                        foreach (DataRow dr in drByDate)
                        {
                            //用于判断此时的EMP子表的主键值，防止出现重复
                            //一个月不同的类型返回回来的值是多条记录，所以要去重
                            if (i == 0 || empDID[i - 1] != dr["EMP_D_ID"].ToString().Trim())
                            {
                                empDID[i] = dr["EMP_D_ID"].ToString().Trim();
                                i++;
                            }
                        }
                    }
                    //判断是新增还是更新结束
                }
                else
                {
                    //！！此行为日排班类型信息   查询此行信息在EMPLOOKUP中的数据ID
                    DataRow[] drEMPLOOKUPID = dTableEMPLOOKUPID.Select(" LOOKUP_VALUE_NAME='" + row[0].ToString().Trim() + "'");
                    // Column 0 of a type row is matched by its trimmed display name against
                    // LOOKUP_VALUE_NAME. The lookup's code is what goes into JOB_TYPE, and an
                    // unknown name stops the whole import.
                    if (drEMPLOOKUPID.Length == 0)
                    {
                        throw new DataAccessException(string.Format("第{0}行：{1}在系统中不存在，请修改后重新导入！",(rowInt+1).ToString(),row[0].ToString()));
                    }
                    else
                    {
                        // If a name appears more than once in the lookup, only the first matching
                        // row's code is used.
                        jobType = drEMPLOOKUPID[0]["LOOKUP_VALUE_CODE"].ToString();
                    }

                    //赋值所有列的值 用来比对
                    int maxDay = 35;
                    //有效
                    if (rowIn)
                    {
                        //往EMP消息表中插入
                        for (int i = 1; i <= maxDay; i++)
                        {
                            // Any non-empty cell marks the date above it in the master row. Column
                            // i uses empDID[i - 1] because empDID is indexed from 0 while date
                            // columns start at 1.
                            if (row[i] != null && row[i].ToString() != "")
                            {
                                IDictionary<string, string> dicParamR = new Dictionary<string, string>();
                                dicParamR.Add("EMP_D_ID", empDID[i - 1]);
                                dicParamR.Add("JOB_TYPE", jobType);
                                dicParamR.Add("CREATOR", userID);

                                //新增EMP消息表
                                this.InsertEDPR(dicParamR, tran);
                            }
                        }
                    }
                    else
                    {
                        //不可用，判断消息表中是否存在此类型消息，如果存在，根据实际导入的值更新IS_ENABLE的原值，不存在，新增EMP消息表
                        //提取EMP子日志表数据
                        DataRow[] drEDPR = dTableByDate.Select("EMP_M_ID='" + empMID + "'and JOB_TYPE='" + jobType + "'");

                        // With no stored row for this master and job type, the type is new to this
                        // month, and every marked date gets an insert, as in a fresh month.
                        if (drEDPR.Length == 0)
                        {
                            //不存在，新增EMP消息表
                            for (int i = 1; i <= maxDay; i++)
                            {
                                if (row[i] != null && row[i].ToString() != "")
                                {
                                    IDictionary<string, string> dicParamR = new Dictionary<string, string>();
                                    dicParamR.Add("EMP_D_ID", empDID[i - 1]);
                                    dicParamR.Add("JOB_TYPE", jobType);
                                    dicParamR.Add("CREATOR", userID);

                                    //新增EMP消息表
                                    this.InsertEDPR(dicParamR, tran);
                                }
                            }
                        }
                        else
                        {
                            //存在，确认EMP日清安排类型，更新EMP日清安排表数据
                            for (int i = 1; i <= 35; i++)
                            {
                                // The walk stops at the first unset slot, so only as many columns
                                // are compared as the month has stored days.
                                if (empDID[i - 1] == "" || empDID[i - 1] == null)
                                    //EMP子表记录ID
                                {
                                    break;
                                }
                                // The stored pairing is found by the date in this block's master
                                // row (row left, column i), while the ID written comes from empDID
                                // in stored order. Both refer to the same day only when the
                                // imported dates line up with the stored days column by column.
                                DataRow[] drEDPR2 = dTableByDate.Select("EMP_M_ID='" + empMID + "'and JOB_TYPE='" + jobType + "' and JOBDATE ='" + dTableTEMP.Rows[left][i].ToString() + "'");
                                if (row[i] == null || row[i].ToString() == "")
                                {
                                    // An empty cell for a stored pairing disables it rather than
                                    // deleting it: IS_ENABLE becomes 0 for this day and type.
                                    if (drEDPR2.Length > 0)
                                        //不存在，在已存在的消息表记录中修改此记录
                                    {
                                        IDictionary<string, string> dicParamR = new Dictionary<string, string>();
                                        dicParamR.Add("IS_ENABLE", "0");
                                        dicParamR.Add("MODIFIER", userID);
                                        dicParamR.Add("EMP_D_ID", empDID[i - 1]);
                                        dicParamR.Add("JOB_TYPE", jobType);

                                        this.UpdateEDPR(dicParamR, tran);
                                    }
                                }
                                else
                                {
                                    //存在
                                    if (drEDPR2.Length > 0)
                                        //存在，判断EMP是否为无效（1:有效，0：无效）
                                    {
                                        // A marked cell re-enables a stored pairing only when it
                                        // is currently 0. One already at 1 is left alone, so
                                        // re-importing the same grid writes nothing on this path.
                                        if (drEDPR2[0]["IS_ENABLE"].ToString() == "0")
                                            //判断EMP是否为无效
                                        {
                                            IDictionary<string, string> dicParamR = new Dictionary<string, string>();
                                            dicParamR.Add("IS_ENABLE", "1");
                                            dicParamR.Add("MODIFIER", userID);
                                            dicParamR.Add("EMP_D_ID", empDID[i - 1]);
                                            dicParamR.Add("JOB_TYPE", jobType);

                                            this.UpdateEDPR(dicParamR, tran);
                                        }
                                    }
                                    else
                                    {
                                        //不存在，新增EMP消息表
                                        IDictionary<string, string> dicParamR = new Dictionary<string, string>();
                                        // A marked date with no stored pairing for this type gets
                                        // a new row, as on the fresh-month path.
                                        dicParamR.Add("EMP_D_ID", empDID[i - 1]);
                                        dicParamR.Add("JOB_TYPE", jobType);
                                        dicParamR.Add("CREATOR", userID);

                                        //新增EMP消息表
                                        this.InsertEDPR(dicParamR, tran);
                                    }
                                }
                            }
                        }
                    }
                }
                //END FOR TEMP.ROW
            }
            //END FOR 主循环结束
        }

        #region 往EMP_M表中插入记录
        /// <summary>
        /// 往EMP_M表中插入记录
        /// </summary>
        /// <param name="dicParam">传入参数EMP_M_ID
        /// JOB_YEAR
        /// JOB_MONTH
        /// CREATOR
        /// </param>
        void InsertEDPM(IDictionary<string, string> dicParam, DbTransaction tran)
        {
            //变量：SQL
            StringBuilder sql = new StringBuilder();
            // CAR_BRAND is written as an empty string and MODIFIER as SYS; only the four listed
            // values come from the caller.
            sql.Append(@"INSERT  INTO T_VE_BU_EMP_M
                            (EMP_M_ID,            /*EDP主表ID*/
                            CAR_BRAND,            /*车辆品牌*/
                            JOB_YEAR,            /*工作年*/
                            JOB_MONTH,            /*工作月*/
                            CREATOR,            /*创建人*/
                            MODIFIER            /*最后更新人员*/
                            )
                            VALUES
                               (@EMP_M_ID,
                                '',
                                @JOB_YEAR,
                                @JOB_MONTH,
                                @CREATOR,
                                'SYS')");
            // The names listed here are the dictionary keys handed to SqlQueryParser.Update
            // together with the statement and transaction.
            string[] parseparams = { "EMP_M_ID", "JOB_YEAR", "JOB_MONTH", "CREATOR" };
            int q = SqlQueryParser.Update(sql.ToString(), dicParam, tran, parseparams);
        }
        #endregion

        #region 往EMP_D表中插入记录
        /// <summary>
        /// 往EMP_D表中插入记录
        /// </summary>
        /// <param name="dicParam">传入参数EMP_D_ID
        /// EMP_M_ID
        /// JOB_DATE
        /// PASS_COUNT_WEEK
        /// WEEK_NO
        /// CREATOR
        /// </param>
        void InsertEDPD(IDictionary<string, string> dicParam, DbTransaction tran)
        {
            //变量：SQL
            StringBuilder sql = new StringBuilder();
            // JOB_DATE arrives as the yyyyMMdd string the caller already checked with ParseExact,
            // and Oracle TO_DATE turns it into a date.
            sql.Append(@"INSERT  INTO T_VE_BU_EMP_D
                                (EMP_D_ID,            /*EDP子表ID*/
                                EMP_M_ID,            /*EDP主表ID*/
                                JOB_DATE,            /*计划工作日*/
                                PASS_COUNT_WEEK,            /*通算周*/
                                WEEK_NO,            /*月周次*/
                                CREATOR,            /*创建人*/
                                MODIFIER            /*最后更新人员*/
                                )
                             VALUES
                                (
                                @EMP_D_ID,
                                @EMP_M_ID,
                                TO_DATE(@JOB_DATE,'yyyyMMdd'),
                                @PASS_COUNT_WEEK,
                                @WEEK_NO,
                                @CREATOR,
                                'SYS'
                                )");
            string[] parseparams = { "EMP_D_ID", "EMP_M_ID", "JOB_DATE", "PASS_COUNT_WEEK", "WEEK_NO", "CREATOR" };
            int q = SqlQueryParser.Update(sql.ToString(), dicParam, tran, parseparams);
        }
        #endregion

        #region 往EMP_R表中插入记录
        /// <summary>
        /// 往EMP_R表中插入记录
        /// </summary>
        /// <param name="dicParam">传入参数EMP_D_ID
        /// JOB_TYPE
        /// CREATOR
        /// </param>
        void InsertEDPR(IDictionary<string, string> dicParam, DbTransaction tran)
        {
            //变量：SQL
            StringBuilder sql = new StringBuilder();
            // The row ID comes from SYS_GUID() in the database, so callers pass only the day ID,
            // job type and creator.
            sql.Append(@"INSERT  INTO T_VE_BU_EMP_R
                                    (EMP_R_ID,            /*EDP消息表ID*/
                                    EMP_D_ID,            /*EDP子表ID*/
                                    JOB_TYPE,            /*消息类型*/
                                    CREATOR,            /*创建人*/
                                    MODIFIER            /*最后更新人员*/
                                    )
                                VALUES
                                    (
                                    SYS_GUID(),
                                    @EMP_D_ID,
                                    @JOB_TYPE,
                                    @CREATOR,
                                    'SYS'
                                    )");
            string[] parseparams = { "EMP_D_ID", "JOB_TYPE", "CREATOR" };
            int q = SqlQueryParser.Update(sql.ToString(), dicParam, tran, parseparams);
        }
        #endregion

        #region 往EMP_R表中更新记录
        /// <summary>
        /// 往EMP_R表中更新记录
        /// </summary>
        /// <param name="dicParam">传入参数EMP_D_ID
        /// JOB_TYPE
        /// IS_ENABLE
        /// MODIFIER
        /// </param>
        void UpdateEDPR(IDictionary<string, string> dicParam, DbTransaction tran)
        {
            //变量：SQL
            StringBuilder sql = new StringBuilder();
            // The match is on EMP_D_ID and JOB_TYPE, so every row for that day and type gets the
            // new IS_ENABLE. Each update also sets the timestamp and a fresh UPDATE_CONTROL_ID.
            sql.Append(@"UPDATE T_VE_BU_EMP_R SET IS_ENABLE=@IS_ENABLE,MODIFIER=@MODIFIER,LAST_UPDATED_DATE=SYSTIMESTAMP,UPDATE_CONTROL_ID=SYS_GUID()
                            WHERE EMP_D_ID=@EMP_D_ID AND JOB_TYPE=@JOB_TYPE");
            string[] parseparams = { "IS_ENABLE", "MODIFIER", "EMP_D_ID", "JOB_TYPE" };
            int q = SqlQueryParser.Update(sql.ToString(), dicParam, tran, parseparams);
        }
        #endregion

        #region 根据日期范围查询相关数据
        /// <summary>
        /// 根据日期范围查询相关数据
        /// </summary>
        /// <param name="iDic">查询条件</param>
        /// <param name="tran">事务</param>
        /// <returns>数据集</returns>
        private DataTable GetEDPInfoByDate(IDictionary<string, string> iDic, DbTransaction tran)
        {
            //变量：SQL
            StringBuilder sql = new StringBuilder();

            // Months are compared as dates built from year and month, so BEGIN_DATE and END_DATE
            // must be yyyyMM. The inner join drops masters with no days. The left join keeps days
            // with no job type, whose JOB_TYPE and IS_ENABLE come back null. Ordering by day first
            // is what lets the caller group the rows of one day.
            sql.Append(@"SELECT M.EMP_M_ID,        /*EDP主表ID*/
                                   M.CAR_BRAND,       /*品牌*/
                                   M.JOB_YEAR,        /*工作年*/
                                   M.JOB_MONTH,       /*工作月*/
                                   TO_CHAR(D.JOB_DATE,'YYYYMMDD') AS JOBDATE,   /*计划工作日*/
                                   D.EMP_D_ID,   /*EDP子表ID*/
                                   R.JOB_TYPE,   /*计划类型*/
                                   R.IS_ENABLE   /*EDP消息有效状态*/
                            FROM T_VE_BU_EMP_M M
                            INNER JOIN  T_VE_BU_EMP_D D ON M.EMP_M_ID = D.EMP_M_ID 
                            LEFT JOIN  T_VE_BU_EMP_R R ON  D.EMP_D_ID = R.EMP_D_ID 
                            WHERE TO_DATE(M.JOB_YEAR||M.JOB_MONTH,'YYYYMM') >= TO_DATE(@BEGIN_DATE,'YYYYMM') 
                            AND TO_DATE(M.JOB_YEAR||M.JOB_MONTH,'YYYYMM') <= TO_DATE(@END_DATE,'YYYYMM')
                            ORDER BY D.JOB_DATE,M.EMP_M_ID,D.EMP_D_ID");

            DataTable dt = DBVairable.QueryDataByVairableWithTrans(sql.ToString(), iDic, string.Empty, tran);
            return dt;
        }
        #endregion

        #endregion
        #region EMP周计划明细表

        /// <summary>
        /// 查询EMP周计划
        /// </summary>
        /// <param name="dicParam">
        /// 传入参数BEGIN_DATE 开始日期
        /// END_DATE 结束日期
        /// </param>
        /// <returns>管理结果集</returns>
        public DataTable ProcessEMPWeekData(IDictionary<string, string> dicParam)
        {
            //参数验证
            if (dicParam == null)
            {
                throw new DataAccessException("参数dicParam为空");
            }

            //创建虚拟报表
            DataTable dTableVirtual = new DataTable();

            dTableVirtual.Columns.Add("JOB_YEAR");//工作年
            dTableVirtual.Columns.Add("JOB_MONTH");//工作月
            // Five groups of four columns give room for five weeks per month. The order within a
            // group (pass week, object week, double flag, end flag) is the one ImportEMPWeekPlan
            // reads back.
            for (int k = 1; k <= 5; k++)
            {
                dTableVirtual.Columns.Add("PASS_COUNT_WEEK" + k);//通算周日数
                dTableVirtual.Columns.Add("OBJECT_WEEK" + k);//是否小周
                dTableVirtual.Columns.Add("DOUBLE_WEEK" + k);//是否合并小周
                dTableVirtual.Columns.Add("IS_END" + k);//结束标志
            }


            //将查询结果赋予考核结果集
            DataTable dTableWEEK = QueryEMPWeek(dicParam);

            // With no stored weeks, the caller still gets the full column layout with no rows.
            if (dTableWEEK.Rows.Count < 1)
            {
                return dTableVirtual;
            }

            string year = string.Empty; //年    

            //月份循环（JOB_MONTH----------月份）
            for (int i = 0; i < dTableWEEK.Rows.Count; i++)
            {
                // This relies on QueryEMPWeek returning rows sorted by year and month, so all rows
                // of a month are adjacent.
                DataRow dr = dTableVirtual.NewRow();
                dr["JOB_YEAR"] = dTableWEEK.Rows[i]["OBJECT_YEAR"];
                // JOB_MONTH is converted to a number, so a stored 05 is shown as 5.
                dr["JOB_MONTH"] = Convert.ToInt32(dTableWEEK.Rows[i]["JOB_MONTH"]);

                //通算周循环（PASS_COUNT_WEEK---7，8，9，10）
                DataRow[] drArray = dTableWEEK.Select(" OBJECT_YEAR='" + dTableWEEK.Rows[i]["OBJECT_YEAR"].ToString() + "' AND JOB_MONTH='" + dTableWEEK.Rows[i]["JOB_MONTH"].ToString() + "'");

                // sooth holds the previous row's PASS_COUNT_WEEK so that each row can be compared
                // with the one before it.
                string sooth = string.Empty;

                //通算周的序列
                int count = 0;
                // Each new pass-week value opens the next slot, and a repeat marks the current
                // slot as merged. Rows 07, 08, 08, 09 fill slot 1 with 7, slot 2 with 8 plus
                // DOUBLE_WEEK2 = *, and slot 3 with 9. A sixth distinct value would name
                // PASS_COUNT_WEEK6, which the table lacks, so a month holds at most five weeks.
                for (int k = 0; k < drArray.Length; k++)
                {
                    if (sooth != drArray[k]["PASS_COUNT_WEEK"].ToString().Trim())
                    {
                        //如果上一个通算周和下一个通算周不同 则是一个新的小周
                        count++;
                        dr["PASS_COUNT_WEEK" + count] = Convert.ToInt32(drArray[k]["PASS_COUNT_WEEK"]);


                        // An empty OBJECT_WEEK stays empty; otherwise it is shown as a number, so
                        // 03 becomes 3. Only the first row of each week sets OBJECT_WEEK and
                        // IS_END.
                        dr["OBJECT_WEEK" + count] = drArray[k]["OBJECT_WEEK"].ToString().Trim() == "" ? "" : Convert.ToInt32(drArray[k]["OBJECT_WEEK"]).ToString();
                        //结束标志
                        if (drArray[k]["IS_END"].ToString().Trim() == "1")
                        {
                            dr["IS_END" + count] = "*";
                        }
                        else
                        {
                            dr["IS_END" + count] = "";
                        }
                    }
                    else
                    {
                        //如果上一个通算周和下一个通算周相同 则是合并小周
                        dr["DOUBLE_WEEK" + count] = "*";
                    }
                    sooth = drArray[k]["PASS_COUNT_WEEK"].ToString().Trim();
                }

                dTableVirtual.Rows.Add(dr);
                // Skips the rest of this month's rows. A month of four rows starting at i = 0
                // leaves i at 3, and the loop's i++ moves on to 4, the next month's first row.
                i = i + drArray.Length - 1;
            }

            return dTableVirtual;
        }

        /// <summary>
        /// 查询EMP周计划
        /// </summary>
        /// <param name="dicParam">
        /// </param>
        /// <returns>管理结果集</returns>
        public DataTable QueryEMPWeek(IDictionary<string, string> dicParam)
        {

            SqlQueryParser sqlPar = new SqlQueryParser();
            // DECODE pads a one-character pass week with a leading zero, so 7 comes back as 07 and
            // the string comparison in ProcessEMPWeekData sees one form per week.
            sqlPar.Sql(@"SELECT W.EMP_W_ID,
                                W.OBJECT_YEAR,
                                M.JOB_MONTH,
                                DECODE(LENGTH(PASS_COUNT_WEEK), 1,'0' || PASS_COUNT_WEEK, PASS_COUNT_WEEK) PASS_COUNT_WEEK,
                                W.OBJECT_WEEK,
                                W.IS_END
                            FROM T_VE_BU_EMP_W W
                            INNER JOIN T_VE_BU_EMP_M M ON M.EMP_M_ID = W.EMP_M_ID
                            WHERE 1 = 1
                        ");

            // Each keyed clause names the parameter it binds, BEGIN_DATE or END_DATE, and both are
            // read as yyyyMM months.
            sqlPar.Sql("BEGIN_DATE", "  AND TO_DATE(JOB_YEAR||JOB_MONTH, 'YYYYMM') >= TO_DATE(@BEGIN_DATE,'YYYYMM')");
            sqlPar.Sql("END_DATE", "  AND TO_DATE(JOB_YEAR||JOB_MONTH, 'YYYYMM') <= TO_DATE(@END_DATE,'YYYYMM')");

            // Only enabled masters and weeks are read. The numeric sort by year, month and pass
            // week keeps a month's rows together and a week's repeated rows adjacent, as
            // ProcessEMPWeekData expects.
            sqlPar.Sql(@"  AND M.IS_ENABLE = '1'
                          AND W.IS_ENABLE = '1'                   
                          ORDER BY TO_NUMBER(W.OBJECT_YEAR), TO_NUMBER(M.JOB_MONTH), TO_NUMBER(W.PASS_COUNT_WEEK),W.OBJECT_WEEK
                        ");
            return sqlPar.Query(dicParam, null);
        }

        /// <summary>
        /// 导入EMP周计划
        /// </summary>
        /// <param name="dicParam">参数列表</param>
        /// <param name="tran">事务</param>
        public void ImportEMPWeekPlan(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            //验证参数
            if (tran == null)
            {
                // A transaction is required because this method deletes the uploaded months' weeks
                // before inserting, and a failure must be able to roll back both steps.
                throw new ConcurrencyException("参数tran为空！");
            }
            if (dicParam == null)
            {
                throw new ConcurrencyException("dicParam 为空");
            }
            if (!dicParam.ContainsKey("TABLE"))
            {
                throw new ConcurrencyException("参数TABLE为空");
            }
            // USER_ID must be present and non-empty; it is later written as both creator and
            // modifier of every week row.
            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"].ToString()))
            {
                throw new DataAccessException("参数USER_ID 为空");
            }

            // Row 0 of the table is a header. Each later row holds one month: column 0 the year,
            // column 1 the month, then groups of four cells per week.
            DataTable dt = dicParam["TABLE"] as DataTable;

            Dictionary<string, string> dic = new Dictionary<string, string>();

            //根据数据查询开始日期和结束日期
            string strYear = "";
            // numMonth has one slot per month row, because the header row is skipped.
            int intMonthRow = dt.Rows.Count - 1;
            int[] numMonth = new int[intMonthRow];

            //第一行不要 索引对应
            for (int i = 1; i < dt.Rows.Count; i++)
            {
                //保存月份 为结束日期做准备
                //计划年
                strYear = dt.Rows[i][0].ToString();

                // The month is padded to two digits before joining, so year 2012 and month 5
                // become 201205 and compare correctly with 201211.
                string month = dt.Rows[i][1].ToString().Trim().PadLeft(2, '0');

                // Convert.ToInt32 throws on a year or month that is not numeric, before any delete
                // has run.
                numMonth[i - 1] = Convert.ToInt32(dt.Rows[i][0].ToString() + month);
            }

            //月度顺序 比对
            for (int i = 0; i < numMonth.Length - 1; i++)
            {
                // Months must rise strictly, so a repeated month fails here too; for 201205,
                // 201205 the message names the first of the pair.
                if (!(numMonth[i] < numMonth[i + 1]))
                {
                    throw new DataAccessException(string.Format("月份{0}排序不正确,无法进行导入,请按日期从小到大排序！", numMonth[i]));
                }
            }

            //开始日期 结束日期 
            string beginDate = numMonth[0].ToString();
            // Because the months are sorted, the first and last entries bound the whole upload.
            string endDate = numMonth[numMonth.Length - 1].ToString();


            //根据年和月份集合 查询   "T_VE_BU_EMP_M"    "JOB_YEAR" "JOB_MONTH"  "EMP_M_ID"
            IDictionary<string, string> dicParam2 = new Dictionary<string, string>();
            dicParam2.Add("BEGIN_DATE", beginDate);   //开始日期
            dicParam2.Add("END_DATE", endDate);//结束日期
            // Only enabled masters are returned. A month without one is skipped by the insert loop
            // below, so this import never creates month masters.
            DataTable dataTableOne = QueryEMPMasterByBeginDateAndEndDate(tran, dicParam2);


            //根据年份 删除周计划数据
            IDictionary<string, string> dicParam3 = new Dictionary<string, string>();
            // The week plans of every uploaded month that has a calendar master are deleted;
            // months that are not in this upload keep their weeks.
            for (int i = 1; i < dt.Rows.Count; i++)
            {
                // The filter uses the trimmed year and the month padded to two digits, matching
                // the two-character JOB_MONTH that ImportEDPMaintenance writes.
                DataRow[] drDel = dataTableOne.Select(" JOB_YEAR  = '" + dt.Rows[i][0].ToString().Trim() + "' AND  JOB_MONTH = '" + dt.Rows[i][1].ToString().Trim().PadLeft(2, '0') + "'");
                if (drDel.Length > 0)
                {
                    // dicParam3 is reused for each month, so only EMP_M_ID changes between
                    // deletes.
                    dicParam3["EMP_M_ID"] = drDel[0]["EMP_M_ID"].ToString();
                    // The delete runs before the header row is removed and before any insert, so
                    // the upload replaces each uploaded month's weeks as a whole.
                    DeleteWeekByMaster(tran, dicParam3);
                }
            }

            //除去第一行
            dt.Rows.RemoveAt(0);

            // The header row was removed from the caller's own DataTable just above, so the caller
            // sees the table without it after this call.
            foreach (DataRow row in dt.Rows)
            {
                //EMP主表ID
                string empMID = string.Empty;

                //判断此条记录在数据库中是否已经存在
                DataRow[] drByDate = dataTableOne.Select(" JOB_YEAR  = '" + row[0].ToString().Trim() + "' AND  JOB_MONTH = '" + row[1].ToString().Trim().PadLeft(2, '0') + "'");
                // A month with no enabled master is passed over with no error.
                if (drByDate.Length > 0)
                {
                    empMID = drByDate[0]["EMP_M_ID"].ToString();
                }
                else
                {
                    continue;
                }

                int length = dt.Columns.Count;
                // The columns after year and month form groups of four. With 22 columns this gives
                // (22 - 2) / 4 = 5 weeks, and leftover columns that do not fill a group are
                // ignored.
                int loop = (length - 2) / 4;


                for (int i = 0; i < loop; i++)
                {
                    // Group i starts at column 2 + 4i: pass week, object week, a third cell read
                    // into isEnd, and a fourth cell that sets IS_END. A group whose pass week is
                    // empty is skipped.
                    if ( row[2 + i * 4] != null && row[2 + i * 4].ToString().Trim() != "")
                    {
                        IDictionary<string, string> dicParam4 = new Dictionary<string, string>();

                        //空格影响了 判断机制
                        string isEnd = row[4 + i * 4].ToString().Trim();

                        dicParam4["EMP_M_ID"] = empMID;
                        dicParam4["OBJECT_YEAR"] = row[0].ToString();
                        // Pass week and object week are padded to two digits, so 7 is stored as
                        // 07.
                        dicParam4["PASS_COUNT_WEEK"] = row[2 + i * 4].ToString().Trim().PadLeft(2, '0');
                        // An empty cell stays an empty string, so IS_OBJECT below is "0" for it.
                        dicParam4["OBJECT_WEEK"] = row[3 + i * 4].ToString().Trim() == "" ? "" : row[3 + i * 4].ToString().Trim().PadLeft(2, '0');

                        // IS_END is 1 for any non-empty fourth cell, such as the * that
                        // ProcessEMPWeekData writes.
                        dicParam4["IS_END"] = row[5 + i * 4].ToString().Trim() == "" ? "0" : "1";
                        // IS_OBJECT is 1 exactly when an object week was given; the expression
                        // compares OBJECT_WEEK with the empty string and then with true.
                        dicParam4["IS_OBJECT"] = dicParam4["OBJECT_WEEK"] == "" == true ? "0" : "1";

                        dicParam4["USER_ID"] = dicParam["USER_ID"].ToString();

                        // AddEmpWeek stores a new EMP_W_ID in dicParam4, and the second call below
                        // replaces it, so the two rows get different IDs.
                        AddEmpWeek(tran, dicParam4);

                        //非空
                        if (!string.IsNullOrEmpty(isEnd))
                        {
                            // isEnd holds the third cell of the group, which is the DOUBLE_WEEK
                            // flag in the ProcessEMPWeekData layout. When that cell is set, a
                            // second row is written with the same pass week and the next object
                            // week, not ending and not an object week; object week 12 adds 13. The
                            // object week cell must then be numeric.
                            dicParam4["OBJECT_WEEK"] = (Convert.ToInt32(row[3 + i * 4]) + 1).ToString().Trim().PadLeft(2, '0');
                            dicParam4["IS_END"] = "0";
                            dicParam4["IS_OBJECT"] = "0";

                            AddEmpWeek(tran, dicParam4);
                        }
                        //end if
                    }
                }
            }
        }

        /// <summary>
        /// 新增 EMPW 数据
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">参数列表</param>
        /// <returns>影响行数</returns>
        public int AddEmpWeek(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Only the month master ID and the user are checked; the other values are bound
            // without checks.
            if (!dicParam.ContainsKey("EMP_M_ID") || string.IsNullOrEmpty(dicParam["EMP_M_ID"].ToString()))
            {
                throw new DataAccessException("新增对象周中参数EMP_M_ID不存在！");
            }
            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"].ToString()))
            {
                throw new DataAccessException("新增对象周中参数USER_ID不存在！");
            }

            // The new week ID is written into the caller's dictionary, so reusing that dictionary
            // for another call overwrites it.
            dicParam["EMP_W_ID"] = StringHelper.GetGUID().ToUpper();

            string[] parseparams = { "EMP_W_ID", "EMP_M_ID", "OBJECT_YEAR", "PASS_COUNT_WEEK", "OBJECT_WEEK", "IS_END", "IS_OBJECT", "USER_ID" };

            // USER_ID fills both CREATOR and MODIFIER. The method returns the count that
            // SqlQueryParser.Update reports.
            int itemp = SqlQueryParser.Update( @"INSERT INTO T_VE_BU_EMP_W W
              (W.EMP_W_ID, W.EMP_M_ID, W.OBJECT_YEAR, W.PASS_COUNT_WEEK, W.OBJECT_WEEK, W.IS_END, W.IS_OBJECT, W.CREATOR, W.MODIFIER)
              VALUES (@EMP_W_ID, @EMP_M_ID, @OBJECT_YEAR, @PASS_COUNT_WEEK, @OBJECT_WEEK, @IS_END, @IS_OBJECT, @USER_ID, @USER_ID)", dicParam, tran, parseparams);

            return itemp;
        }

        /// <summary>
        /// 导入生产计划前置删除  无效数据
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">参数</param>
        /// <returns>影响行数</returns>
        public int DeleteWeekUnable(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Removes every week row of the given OBJECT_YEAR across all month masters, enabled or
            // not.
            int itemp = SqlQueryParser.Update(@" DELETE FROM T_VE_BU_EMP_W WHERE 1 = 1 AND OBJECT_YEAR = @OBJECT_YEAR", dicParam, tran);
            return itemp;
        }

        private int DeleteWeekByMaster(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Removes all week rows linked to one month master. ImportEMPWeekPlan calls it once
            // for each uploaded month that has a master.
            return SqlQueryParser.Update(@" DELETE FROM T_VE_BU_EMP_W WHERE EMP_M_ID = @EMP_M_ID", dicParam, tran);
        }

        /// <summary>
        /// 根据传入的起始年月查找该区域范围内主表的EMP_M_ID
        /// </summary>
        /// <param name="dicParam">
        /// 开始年月
        /// 结束年月
        /// </param>
        /// <returns>EDP主表记录</returns>
        public DataTable QueryEMPMasterByBeginDateAndEndDate(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlPar = new SqlQueryParser();
            sqlPar.Sql(@"SELECT M.EMP_M_ID, JOB_YEAR, JOB_MONTH
                        FROM T_VE_BU_EMP_M M
                        WHERE 1=1
                        ");
            // Year and month are joined as text and compared as strings with the yyyyMM bounds.
            // Both sides are six digits, so 201205 falls between 201201 and 201212.
            sqlPar.Sql("BEGIN_DATE", "  AND (M.JOB_YEAR || M.JOB_MONTH) >= @BEGIN_DATE ");
            sqlPar.Sql("END_DATE", "  AND (M.JOB_YEAR || M.JOB_MONTH) <= @END_DATE ");
            sqlPar.Sql(@"  AND M.IS_ENABLE = '1'
                        ");

            // The query runs on the caller's transaction, the same one that is passed to the
            // deletes and inserts that follow.
            return sqlPar.Query(dicParam, tran);
        }

        #endregion

        #endregion

        #region 取得生产管理用基本配置系列

        /// <summary>
        /// 取得生产管理用基本配置系列
        /// </summary>
        /// <param name="iDic">查询条件</param>
        /// <returns>SQL查询结果集</returns>
        public DataTable QueryBaseSeries(IDictionary<string, string> iDic)
        {
            //构造SQL
            StringBuilder sql = new StringBuilder();
            // DISTINCT returns one row per brand name and base series, taken only from enabled car
            // masters joined to their brand.
            sql.Append(@"SELECT  DISTINCT B.CAR_BRAND_CN,
                                    A.BASE_SERIES_CODE  
                            FROM T_VE_BU_CAR_MASTER_M A,
                                 T_MDM_CAR_BRAND      B
                            WHERE A.CAR_BRAND = B.CAR_BRAND_CODE
                             AND A.IS_ENABLE = '1' ");

            //构造查询条件
            IDictionary<string, string> dicParam = new Dictionary<string, string>();

            //查询条件汽车厂商
            if (iDic.ContainsKey("CAR_BRAND") && iDic["CAR_BRAND"].ToString().Trim() != "")
            {
                // The brand filter is an exact match on the trimmed value.
                sql.Append(" AND A.CAR_BRAND=@CAR_BRAND ");
                dicParam.Add("CAR_BRAND", iDic["CAR_BRAND"].ToString().Trim());
            }
           
             //查询条件基本配置系列
            if (iDic.ContainsKey("BASE_SERIES_CODE") && iDic["BASE_SERIES_CODE"].ToString().Trim() != "")
            {
                // The series filter is a substring match built in SQL around a bound parameter.
                // The value is checked after trimming but bound without trimming, so surrounding
                // spaces become part of the pattern.
                sql.Append(" AND BASE_SERIES_CODE LIKE '%'|| @BASE_SERIES_CODE ||'%' ");
                dicParam.Add("BASE_SERIES_CODE", iDic["BASE_SERIES_CODE"].ToString());
            }
            //执行查询
            DataTable dt = DBVairable.QueryDataByVairable(sql.ToString(), dicParam, string.Empty);

            return dt;
        }

        #endregion

        #region 取得生产管理用配置

        /// <summary>
        /// 取得生产管理用配置
        /// </summary>
        /// <param name="iDic">查询条件</param>
        /// <returns>SQL查询结果集</returns>
        public DataTable QueryCarConfig(IDictionary<string, string> iDic)
        {
            //构造SQL
            StringBuilder sql = new StringBuilder();
            // DISTINCT returns each combination of brand, series, CHOICE_CODE and EIGTEEN_CODE
            // once.
            sql.Append(@"SELECT DISTINCT B.CAR_BRAND_CN,
                                    A.BASE_SERIES_CODE,
                                    A.CHOICE_CODE,
                                    A.EIGTEEN_CODE 
                                FROM T_VE_BU_CAR_MASTER_M A,
                                    T_MDM_CAR_BRAND      B 
                                WHERE A.CAR_BRAND = B.CAR_BRAND_CODE
                                AND A.IS_ENABLE = '1' ");

            //构造查询条件
            IDictionary<string, string> dicParam = new Dictionary<string, string>();

            //查询条件汽车厂商
            if (iDic.ContainsKey("CAR_BRAND") && iDic["CAR_BRAND"].ToString().Trim() != "")
            {
                sql.Append(" AND A.CAR_BRAND=@CAR_BRAND ");
                dicParam.Add("CAR_BRAND", iDic["CAR_BRAND"].ToString().Trim());
            }

            //查询条件基本配置系列
            if (iDic.ContainsKey("BASE_SERIES_CODE_LIST") && iDic["BASE_SERIES_CODE_LIST"].ToString().Trim() != "")
            {
                // A comma list becomes one bound parameter per item. 'A1', B2 gives
                // BASE_SERIES_CODE_0 = A1 and BASE_SERIES_CODE_1 = B2, and the clause becomes IN
                // (@BASE_SERIES_CODE_0,@BASE_SERIES_CODE_1). Spaces and single quotes around each
                // item are stripped.
                string[] seriesCodes = iDic["BASE_SERIES_CODE_LIST"].ToString().Trim().Split(',');
                List<string> paramNames = new List<string>();
                for (int i = 0; i < seriesCodes.Length; i++)
                {
                    string paramName = "BASE_SERIES_CODE_" + i;
                    paramNames.Add("@" + paramName);
                    dicParam.Add(paramName, seriesCodes[i].Trim().Trim('\''));
                }
                sql.Append(" AND A.BASE_SERIES_CODE IN (" + string.Join(",", paramNames) + ") ");
            }

            //查询条件级别
            if (iDic.ContainsKey("EIGTEEN_CODE") && iDic["EIGTEEN_CODE"].ToString().Trim() != "")
            {
                // EIGTEEN_CODE here and CHOICE_CODE below are substring matches on the untrimmed
                // value, like the series filter in QueryBaseSeries.
                sql.Append(" AND A.EIGTEEN_CODE LIKE '%'|| @EIGTEEN_CODE ||'%' ");
                dicParam.Add("EIGTEEN_CODE", iDic["EIGTEEN_CODE"].ToString());
            }

            //查询条件选装编号
            if (iDic.ContainsKey("CHOICE_CODE") && iDic["CHOICE_CODE"].ToString().Trim() != "")
            {
                sql.Append(" AND A.CHOICE_CODE LIKE '%'|| @CHOICE_CODE ||'%' ");
                dicParam.Add("CHOICE_CODE", iDic["CHOICE_CODE"].ToString());
            }
            //执行查询
            DataTable dt = DBVairable.QueryDataByVairable(sql.ToString(), dicParam, string.Empty);

            return dt;
        }

        #endregion
    }
}
