/*
 * Validates an uploaded production-plan table row by row against reference data loaded up front,
 * then writes weekly plan records inside the caller's transaction. ImportProductionPlan first
 * requires GetPlanDate to return a row, loads the factory, colour/interior and production-config
 * lookups into memory, and derives a base plan month from today's job-calendar record. Each input
 * row becomes a row of an in-memory save table, and the distinct factory/base-series pairs collect
 * in a second table. Every check throws before the first delete or insert runs. Deletes then clear
 * three months of detail for each pair, and each saved row reuses or creates a master record and
 * gets fifteen weekly detail rows, with isNumber vetting the quantity cells.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data;
using EVRILIO.Tools;
using System.Text;

namespace EVRILIO.DataAccess.Vehicle.Produce
{
    public partial class DProduceMethod
    {
        /// <summary>
        /// dicParam must hold "USER_ID" and "TABLE", or the indexer throws KeyNotFoundException.
        /// TABLE is read with "as", so a value that is not a DataTable makes dtParam null and the
        /// loop's Rows access throws. Input columns by position: 0 factory, 1 base series, 2–4 the
        /// parts of the code, 5 colour, 6 interior, 7–9 quantities for the three target months.
        /// </summary>
        public void ImportProductionPlan(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            SqlQueryParser sqlParser = new SqlQueryParser();
            string userID = dicParam["USER_ID"].ToString();
            string strSql;
            DataTable dtParam = dicParam["TABLE"] as DataTable;
            DataTable dtCarBrand,
                      dtFactory,
                      dtConfigCode,
                      dtNoColor;
            //首先将去除重复的数据，然后做判断
            DataTable dtNoParam = new DataTable();
            // The two unnamed columns hold factory code and base series. The composite primary key
            // lets Rows.Contains find a pair, so each pair is stored once and later drives one
            // round of deletes.
            dtNoParam.Columns.Add();
            dtNoParam.Columns.Add();
            dtNoParam.PrimaryKey = new DataColumn[2] { dtNoParam.Columns[0], dtNoParam.Columns[1] };
            //需要新增的生产计划数据
            DataTable dtSave = new DataTable();
            // The twelve positional columns are: 0 brand, 1 factory, 2 base series found in the
            // lookup, 3 production config code, 4 fixed "2", 5 concatenated code, 6 colour, 7
            // interior, 8 base plan month, 9–11 quantities.
            dtSave.Columns.Add();
            dtSave.Columns.Add();
            dtSave.Columns.Add();
            dtSave.Columns.Add();
            dtSave.Columns.Add();
            dtSave.Columns.Add();
            dtSave.Columns.Add();
            dtSave.Columns.Add();
            dtSave.Columns.Add();
            dtSave.Columns.Add();
            dtSave.Columns.Add();
            dtSave.Columns.Add();
            // Setting PrimaryKey makes brand, factory, code, colour and interior unique and
            // non-nullable. Rows.Add therefore rejects a row whose brand column was never
            // assigned.
            dtSave.PrimaryKey = new DataColumn[] { dtSave.Columns[0], dtSave.Columns[1], dtSave.Columns[5], dtSave.Columns[6], dtSave.Columns[7] };

            // Only the presence of a row matters here. The month values this returns are not used
            // in this method.
            DataTable dtMonth = GetPlanDate();
            if (dtMonth == null || dtMonth.Rows.Count <= 0)
            {
                throw new DataAccessException("当前执行计划为空无法进行导入，请确认！");
            }

            #region 获取品牌、工厂、车系、基准车系信息
            //品牌
            strSql = @"SELECT CAR_BRAND_CODE,CAR_BRAND_CN FROM T_MDM_CAR_BRAND";
            sqlParser.Clear();
            sqlParser.Sql(strSql);
            dtCarBrand = sqlParser.Query(dicParam);
            //工厂
            strSql = @"SELECT T.ATTRIBUTE1 AS FACTORY_CODE, T.LOOKUP_VALUE_NAME AS FACTORY_NAME
                FROM T_CYVATRA_LOOKUP_VALUE T
                WHERE T.LOOKUP_TYPE_CODE = 'VE0120'
                AND T.ATTRIBUTE1 IS NOT NULL";
            sqlParser.Clear();
            sqlParser.Sql(strSql);
            // Rows with a null ATTRIBUTE1 are excluded, so each remaining row has a FACTORY_CODE
            // that the per-row Select can match.
            dtFactory = sqlParser.Query(dicParam);
            //颜色、内饰
            strSql = @"SELECT DISTINCT M.BASE_SERIES_CODE, M.EIGTEEN_CODE, D.CAR_COLOR, D.INCOLOR
                FROM T_VE_BU_CAR_MASTER_M M, T_VE_BU_CAR_MASTER_D D
                WHERE M.CAR_MASTER_M_ID = D.CAR_MASTER_M_ID
                AND M.IS_ENABLE = '1'
                AND D.IS_ENABLE = '1'";
            sqlParser.Clear();
            sqlParser.Sql(strSql);
            // Distinct base series, code, colour and interior combinations, taken only where both
            // master and detail are enabled. Each input row must match one of them.
            dtNoColor = sqlParser.Query(dicParam);
            //生产配置代码
            strSql = @"SELECT DISTINCT M.BASE_SERIES_CODE, M.PRODUCE_CONFIG_CODE
				FROM T_VE_BU_CAR_MASTER_MM M, T_VE_BU_CAR_MASTER_DD D  
				WHERE M.CAR_MASTER_MM_ID = D.CAR_MASTER_MM_ID  
				AND M.IS_ENABLE = '1'  
				AND D.IS_ENABLE = '1'";
            sqlParser.Clear();
            sqlParser.Sql(strSql);
            // Maps each base series to its production config code. If a series has several codes,
            // the first row returned by Select is used.
            dtConfigCode = sqlParser.Query(dicParam);
            #endregion

            #region 生产计划月份不能添加最近3个月
            //生产计划月份
            strSql = @"SELECT TO_CHAR(ADD_MONTHS(TO_DATE(M.JOB_YEAR || M.JOB_MONTH, 'YYYYMM'), 1),'YYYYMM') AS PLAN_TIME  
				FROM T_VE_BU_EMP_M M,T_VE_BU_EMP_D D  
				WHERE M.EMP_M_ID = D.EMP_M_ID 
				AND M.IS_ENABLE = '1'  
				AND D.IS_ENABLE = '1'  
				AND D.JOB_DATE = TRUNC(SYSDATE)";
            sqlParser.Clear();
            sqlParser.Sql(strSql);
            // Reads the first row without a count check, so a day with no enabled job-calendar
            // record throws IndexOutOfRangeException. The result is the month after the job month:
            // a year and month that concatenate to 202402 give "202403".
            string drMon = sqlParser.Query(dicParam).Rows[0][0].ToString();
            #endregion

            //循环LIST 数据效验数据并且拼装出插入表格
            for (int i = 0; i < dtParam.Rows.Count; i++)
            {
                DataRow dr = dtSave.NewRow();
                #region 品牌处理
                // The brand is looked up from input column 1, the base series, before that series
                // is checked. An empty result leaves column 0 unassigned.
                string strCarBrand = GetBrandCodeByBaseSeries(dtParam.Rows[i][1].ToString().Trim().ToUpper());
                if (strCarBrand != "")
                {
                    dr[0] = strCarBrand;
                }
                #endregion

                #region 工厂处理
                // Single quotes are doubled because DataTable.Select filters use single-quoted
                // literals. Only the factory's existence is checked, and the stored value is the
                // trimmed, upper-cased input rather than the lookup row.
                DataRow[] drFactory = dtFactory.Select(string.Format("FACTORY_CODE='{0}'", dtParam.Rows[i][0].ToString().Trim().ToUpper().Replace("'", "''")));
                if (drFactory.Length == 0)
                {
                    throw new DataAccessException(string.Format("第{0}行的工厂信息不存在！", (i + 1).ToString()));
                }
                dr[1] = dtParam.Rows[i][0].ToString().Trim().ToUpper();
                #endregion

                #region 基准车系处理
                //检查18位码和颜色内饰之间的关系，并获得基准车系
                string eigh = dtParam.Rows[i][2].ToString().Trim().ToUpper()
                        + dtParam.Rows[i][3].ToString().Trim().ToUpper()
                        + dtParam.Rows[i][4].ToString().Trim().ToUpper();
                // Code, colour and interior must all match one lookup row. The first match
                // supplies the base series.
                DataRow[] drNoClor = dtNoColor.Select("EIGTEEN_CODE='" + eigh.Replace("'", "''")
                    + "' AND CAR_COLOR='" + dtParam.Rows[i][5].ToString().Trim().ToUpper().Replace("'", "''")
                    + "' AND INCOLOR='" + dtParam.Rows[i][6].ToString().Trim().ToUpper().Replace("'", "''") + "'");
                if (drNoClor.Length > 0)
                {
                    dr[2] = drNoClor[0]["BASE_SERIES_CODE"].ToString().Trim().ToUpper();
                    // The base series given in input column 1 must equal the one derived from the
                    // code, colour and interior. Otherwise the row is rejected and the message
                    // shows the expected series.
                    if (dr[2].ToString() != dtParam.Rows[i][1].ToString().ToUpper().Trim())
                    {
                        throw new DataAccessException(string.Format("第{0}行数据中的基准车系和国内E/I中的基准车系({1})不一致!", (i + 1).ToString(), dr[2].ToString()));
                    }
                }
                else
                {
                    throw new DataAccessException(string.Format("第{0}行数据中的18位码({1})颜色({2})内饰({3})在国内E/I中不存在!", (i + 1).ToString(), eigh, dtParam.Rows[i][5].ToString().Trim().ToUpper(), dtParam.Rows[i][6].ToString().Trim().ToUpper()));
                }
                #endregion

                #region 生产配置代码处理
                // Uses the base series derived above, not the raw input. The row is rejected when
                // no production config code exists for it.
                DataRow[] drConfigCode = dtConfigCode.Select("BASE_SERIES_CODE='" + dr[2].ToString() + "'");
                if (drConfigCode.Length > 0)
                {
                    dr[3] = drConfigCode[0]["PRODUCE_CONFIG_CODE"].ToString().ToUpper().Trim();
                }
                else
                {
                    throw new DataAccessException(string.Format("第{0}行数据中的基准车系({1})在车型称呼中缺少对应的生产手配符!", (i + 1).ToString(), dr[2].ToString()));
                }
                dr[4] = "2";
                #endregion

                #region
                dr[5] = eigh;
                dr[6] = dtParam.Rows[i][5].ToString().Trim().ToUpper();
                dr[7] = dtParam.Rows[i][6].ToString().Trim().ToUpper();
                #endregion


                #region 处理数据重复问题
                // Detects repeats within the same upload on brand, factory, code, colour and
                // interior. The second occurrence throws, so quantities are never summed.
                if (dtSave.Rows.Contains(new object[] { dr[0], dr[1], dr[5], dr[6], dr[7] }))
                {
                    throw new DataAccessException(string.Format("第{0}行数据有重复！", (i + 1).ToString()));
                }
                else
                {
                    //添加生产计划月份
                    dr[8] = drMon;

                    // Each quantity cell goes through isNumber, which returns the text unchanged
                    // or throws. A blank cell stays "" and becomes 0 when the detail rows are
                    // inserted.
                    dr[9] = isNumber((i + 1).ToString(), dtParam.Rows[i][7].ToString().Trim().ToUpper());
                    dr[10] = isNumber((i + 1).ToString(), dtParam.Rows[i][8].ToString().Trim().ToUpper());
                    dr[11] = isNumber((i + 1).ToString(), dtParam.Rows[i][9].ToString().Trim().ToUpper());
                    dtSave.Rows.Add(dr);
                }
                #endregion

                #region 拼装工厂车型关系
                // Pairs come from the validated row, so the base series is the derived one. The
                // same pair from several input rows is kept once.
                DataRow drList = dtNoParam.NewRow();
                drList[0] = dr[1].ToString().Trim().ToUpper(); //工厂
                drList[1] = dr[2].ToString().Trim().ToUpper(); //基准车系
                if (dtNoParam.Rows.Count <= 0 || !dtNoParam.Rows.Contains(new object[] { drList[0], drList[1] }))
                {
                    dtNoParam.Rows.Add(drList);
                }
                #endregion
            }
            #region 删除原有生产计划数据
            //删除该时间段计划信息
            strSql = @"select   TO_CHAR(ADD_MONTHS(TO_DATE('" + drMon + @"', 'YYYYMM'), 3),  'YYYYMM') as month1 , TO_CHAR(ADD_MONTHS(TO_DATE('" + drMon + @"', 'YYYYMM'), 4),  'YYYYMM') as month2,  TO_CHAR(ADD_MONTHS(TO_DATE('" + drMon + @"', 'YYYYMM'), 5),  'YYYYMM') as month3   from  dual";
            sqlParser.Clear();
            sqlParser.Sql(strSql);
            DataTable PlanMonthDt = sqlParser.Query(dicParam);
            string month1 = PlanMonthDt.Rows[0][0].ToString();
            string month2 = PlanMonthDt.Rows[0][1].ToString();
            string month3 = PlanMonthDt.Rows[0][2].ToString();

            // For each factory/base-series pair, detail rows of the three target months are
            // deleted. Master rows are left in place so the insert loop can find and reuse their
            // IDs.
            foreach (DataRow dr in dtNoParam.Rows)
            {
                strSql = @"delete  T_VE_BU_CAR_WEEKNO_d d  where exists (  select  'x'  from  T_VE_BU_CAR_WEEKNO_M M where m.CAR_WEEKNO_M_ID=d.CAR_WEEKNO_M_ID  and d.plan_year||d.plan_month='" + month1 + @"'  and m.BASE_SERIES_CODE='" + dr[1].ToString() + "' AND M.FACTORY_CODE='" + dr[0].ToString() + "')";
                // Runs on the caller's transaction, so these deletes commit or roll back together
                // with the inserts below.
                SqlQueryParser.Update(strSql, new Dictionary<string, string>(), tran);
                strSql = @"delete  T_VE_BU_CAR_WEEKNO_d d  where exists (  select  'x'  from  T_VE_BU_CAR_WEEKNO_M M where m.CAR_WEEKNO_M_ID=d.CAR_WEEKNO_M_ID  and d.plan_year||d.plan_month='" + month2 + @"'  and m.BASE_SERIES_CODE='" + dr[1].ToString() + "' AND M.FACTORY_CODE='" + dr[0].ToString() + "')";
                SqlQueryParser.Update(strSql, new Dictionary<string, string>(), tran);
                strSql = @"delete  T_VE_BU_CAR_WEEKNO_d d  where exists (  select  'x'  from  T_VE_BU_CAR_WEEKNO_M M where m.CAR_WEEKNO_M_ID=d.CAR_WEEKNO_M_ID  and d.plan_year||d.plan_month='" + month3 + @"'  and m.BASE_SERIES_CODE='" + dr[1].ToString() + "' AND M.FACTORY_CODE='" + dr[0].ToString() + "')";
                SqlQueryParser.Update(strSql, new Dictionary<string, string>(), tran);
            }
            #endregion

            // Each validated row produces one master lookup or insert, then fifteen detail
            // inserts: five weeks for each of the three target months.
            foreach (DataRow dataRowSave in dtSave.Rows)
            {
                DataTable dtCarmaster = new DataTable();
                // The master is matched on brand, factory, base series, code, colour and interior.
                // The production config code is not in the filter, and the first matching ID is
                // reused.
                string ss = @"select CAR_WEEKNO_M_ID from T_VE_BU_CAR_WEEKNO_M M	where M.CAR_BRAND='{0}' 
            AND M.FACTORY_CODE = '{1}' AND BASE_SERIES_CODE='{2}' 
            AND EIGTEEN_CODE = '{3}' AND	M.CAR_COLOR = '{4}' AND M.INCOLOR = '{5}'";
                strSql = string.Format(ss, dataRowSave[0].ToString().Trim().ToUpper(),
                    dataRowSave[1].ToString().ToUpper(),
                    dataRowSave[2].ToString().ToUpper(),
                    dataRowSave[5].ToString().ToUpper(),
                    dataRowSave[6].ToString().ToUpper(),
                    dataRowSave[7].ToString().ToUpper());
                sqlParser.Clear();
                sqlParser.Sql(strSql);
                dtCarmaster = sqlParser.Query(dicParam);
                string strBigLevelCarmaster;
                if (dtCarmaster.Rows.Count > 0)
                {
                    strBigLevelCarmaster = dtCarmaster.Rows[0][0].ToString();
                }
                else
                {
                    // No master exists yet, so a new ID comes from StringHelper.GetGUID. The same
                    // ID is inserted into the master and then used by all fifteen detail rows,
                    // with userID as both creator and modifier.
                    strBigLevelCarmaster = StringHelper.GetGUID();
                    //插入M表
                    string saveSql = "INSERT INTO T_VE_BU_CAR_WEEKNO_M ";
                    saveSql += " (CAR_WEEKNO_M_ID,";
                    saveSql += "CAR_BRAND,";
                    saveSql += "  FACTORY_CODE,";
                    saveSql += "  BASE_SERIES_CODE,";
                    saveSql += "  PRODUCE_CONFIG_CODE,";
                    saveSql += "  EIGTEEN_CODE,";
                    saveSql += "  CAR_COLOR,";
                    saveSql += "  INCOLOR,";
                    saveSql += "  CREATOR,";
                    saveSql += "  MODIFIER ) ";
                    saveSql += "VALUES('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}')";
                    strSql = string.Format(saveSql, strBigLevelCarmaster,
                        dataRowSave[0].ToString().Trim().ToUpper(),
                        dataRowSave[1].ToString().ToUpper(),
                        dataRowSave[2].ToString().ToUpper(),
                        dataRowSave[3].ToString().ToUpper(),
                        dataRowSave[5].ToString().ToUpper(),
                        dataRowSave[6].ToString().ToUpper(),
                        dataRowSave[7].ToString().ToUpper(),
                        userID,
                        userID);
                    SqlQueryParser.Update(strSql, new Dictionary<string, string>(), tran);
                }
                //插入本月
                strSql = @"INSERT INTO T_VE_BU_CAR_WEEKNO_D(CAR_WEEKNO_D_ID, CAR_WEEKNO_M_ID, PLAN_YEAR, PLAN_MONTH, WEEK_NO, PLANY_QTY, CREATOR, MODIFIER) " +
                    @" VALUES (SYS_GUID(), '" + strBigLevelCarmaster + "', '" + month1.Substring(0, 4) + "', '" +
                    month1.Substring(4) + "', 1, " +
                    @"NVL('" + dataRowSave[9].ToString() + "',0),'" + userID + "','" + userID + "')";
                // Week 1 of the first target month carries the quantity from column 9. Oracle
                // treats the empty literal '' as NULL, so NVL turns a blank quantity into 0. The
                // month string is split positionally: "202406" gives year '2024' and month '06'.
                SqlQueryParser.Update(strSql, new Dictionary<string, string>(), tran);
                strSql = @"INSERT INTO T_VE_BU_CAR_WEEKNO_D(CAR_WEEKNO_D_ID, CAR_WEEKNO_M_ID, PLAN_YEAR, PLAN_MONTH, WEEK_NO, PLANY_QTY, CREATOR, MODIFIER) " +
                    @" VALUES (SYS_GUID(), '" + strBigLevelCarmaster + "', '" + month1.Substring(0, 4) + "', '" +
                    month1.Substring(4) + "', 2, 0,'" + userID + "','" + userID + "')";
                // Weeks 2 to 5 are always inserted with quantity 0, so every master gets a full
                // five-week set for each month.
                SqlQueryParser.Update(strSql, new Dictionary<string, string>(), tran);
                strSql = @"INSERT INTO T_VE_BU_CAR_WEEKNO_D(CAR_WEEKNO_D_ID, CAR_WEEKNO_M_ID, PLAN_YEAR, PLAN_MONTH, WEEK_NO, PLANY_QTY, CREATOR, MODIFIER) " +
                    @" VALUES (SYS_GUID(), '" + strBigLevelCarmaster + "', '" + month1.Substring(0, 4) + "', '" +
                    month1.Substring(4) + "', 3, 0,'" + userID + "','" + userID + "')";
                SqlQueryParser.Update(strSql, new Dictionary<string, string>(), tran);
                strSql = @"INSERT INTO T_VE_BU_CAR_WEEKNO_D(CAR_WEEKNO_D_ID, CAR_WEEKNO_M_ID, PLAN_YEAR, PLAN_MONTH, WEEK_NO, PLANY_QTY, CREATOR, MODIFIER) " +
                    @" VALUES (SYS_GUID(), '" + strBigLevelCarmaster + "', '" + month1.Substring(0, 4) + "', '" +
                    month1.Substring(4) + "', 4, 0,'" + userID + "','" + userID + "')";
                SqlQueryParser.Update(strSql, new Dictionary<string, string>(), tran);
                strSql = @"INSERT INTO T_VE_BU_CAR_WEEKNO_D(CAR_WEEKNO_D_ID, CAR_WEEKNO_M_ID, PLAN_YEAR, PLAN_MONTH, WEEK_NO, PLANY_QTY, CREATOR, MODIFIER) " +
                    @" VALUES (SYS_GUID(), '" + strBigLevelCarmaster + "', '" + month1.Substring(0, 4) + "', '" +
                    month1.Substring(4) + "', 5,0,'" + userID + "','" + userID + "')";
                SqlQueryParser.Update(strSql, new Dictionary<string, string>(), tran);

                //下月
                strSql = @"INSERT INTO T_VE_BU_CAR_WEEKNO_D(CAR_WEEKNO_D_ID, CAR_WEEKNO_M_ID, PLAN_YEAR, PLAN_MONTH, WEEK_NO, PLANY_QTY, CREATOR, MODIFIER) " +
                    @" VALUES (SYS_GUID(), '" + strBigLevelCarmaster + "', '" + month2.Substring(0, 4) + "', '" +
                    month2.Substring(4) + "', 1, NVL('" + dataRowSave[10].ToString() + "',0),'" + userID + "','" + userID + "')";
                // Week 1 of the second target month carries the quantity from column 10. Weeks 2
                // to 5 follow with 0.
                SqlQueryParser.Update(strSql, new Dictionary<string, string>(), tran);

                strSql = @"INSERT INTO T_VE_BU_CAR_WEEKNO_D(CAR_WEEKNO_D_ID, CAR_WEEKNO_M_ID, PLAN_YEAR, PLAN_MONTH, WEEK_NO, PLANY_QTY, CREATOR, MODIFIER) " +
                    @" VALUES (SYS_GUID(), '" + strBigLevelCarmaster + "', '" + month2.Substring(0, 4) + "', '" +
                    month2.Substring(4) + "', 2, 0,'" + userID + "','" + userID + "')";
                SqlQueryParser.Update(strSql, new Dictionary<string, string>(), tran);

                strSql = @"INSERT INTO T_VE_BU_CAR_WEEKNO_D(CAR_WEEKNO_D_ID, CAR_WEEKNO_M_ID, PLAN_YEAR, PLAN_MONTH, WEEK_NO, PLANY_QTY, CREATOR, MODIFIER) " +
                    @" VALUES (SYS_GUID(), '" + strBigLevelCarmaster + "', '" + month2.Substring(0, 4) + "', '" +
                    month2.Substring(4) + "', 3, 0,'" + userID + "','" + userID + "')";
                SqlQueryParser.Update(strSql, new Dictionary<string, string>(), tran);

                strSql = @"INSERT INTO T_VE_BU_CAR_WEEKNO_D(CAR_WEEKNO_D_ID, CAR_WEEKNO_M_ID, PLAN_YEAR, PLAN_MONTH, WEEK_NO, PLANY_QTY, CREATOR, MODIFIER) " +
                    @" VALUES (SYS_GUID(), '" + strBigLevelCarmaster + "', '" + month2.Substring(0, 4) + "', '" +
                    month2.Substring(4) + "', 4, 0,'" + userID + "','" + userID + "')";
                SqlQueryParser.Update(strSql, new Dictionary<string, string>(), tran);

                strSql = @"INSERT INTO T_VE_BU_CAR_WEEKNO_D(CAR_WEEKNO_D_ID, CAR_WEEKNO_M_ID, PLAN_YEAR, PLAN_MONTH, WEEK_NO, PLANY_QTY, CREATOR, MODIFIER) " +
                    @" VALUES (SYS_GUID(), '" + strBigLevelCarmaster + "', '" + month2.Substring(0, 4) + "', '" +
                    month2.Substring(4) + "', 5, 0,'" + userID + "','" + userID + "')";
                SqlQueryParser.Update(strSql, new Dictionary<string, string>(), tran);

                //下下月

                strSql = @"INSERT INTO T_VE_BU_CAR_WEEKNO_D(CAR_WEEKNO_D_ID, CAR_WEEKNO_M_ID, PLAN_YEAR, PLAN_MONTH, WEEK_NO, PLANY_QTY, CREATOR, MODIFIER) " +
                    @" VALUES (SYS_GUID(), '" + strBigLevelCarmaster + "', '" + month3.Substring(0, 4) + "', '" +
                    month3.Substring(4) + "', 1, NVL('" + dataRowSave[11].ToString() + "',0),'" + userID + "','" + userID + "')";
                // Week 1 of the third target month carries the quantity from column 11. Weeks 2 to
                // 5 follow with 0.
                SqlQueryParser.Update(strSql, new Dictionary<string, string>(), tran);

                strSql = @"INSERT INTO T_VE_BU_CAR_WEEKNO_D(CAR_WEEKNO_D_ID, CAR_WEEKNO_M_ID, PLAN_YEAR, PLAN_MONTH, WEEK_NO, PLANY_QTY, CREATOR, MODIFIER) " +
                    @" VALUES (SYS_GUID(), '" + strBigLevelCarmaster + "', '" + month3.Substring(0, 4) + "', '" +
                    month3.Substring(4) + "', 2, 0,'" + userID + "','" + userID + "')";
                SqlQueryParser.Update(strSql, new Dictionary<string, string>(), tran);

                strSql = @"INSERT INTO T_VE_BU_CAR_WEEKNO_D(CAR_WEEKNO_D_ID, CAR_WEEKNO_M_ID, PLAN_YEAR, PLAN_MONTH, WEEK_NO, PLANY_QTY, CREATOR, MODIFIER) " +
                    @" VALUES (SYS_GUID(), '" + strBigLevelCarmaster + "', '" + month3.Substring(0, 4) + "', '" +
                    month3.Substring(4) + "', 3, 0,'" + userID + "','" + userID + "')";
                SqlQueryParser.Update(strSql, new Dictionary<string, string>(), tran);

                strSql = @"INSERT INTO T_VE_BU_CAR_WEEKNO_D(CAR_WEEKNO_D_ID, CAR_WEEKNO_M_ID, PLAN_YEAR, PLAN_MONTH, WEEK_NO, PLANY_QTY, CREATOR, MODIFIER) " +
                    @" VALUES (SYS_GUID(), '" + strBigLevelCarmaster + "', '" + month3.Substring(0, 4) + "', '" +
                    month3.Substring(4) + "', 4, 0,'" + userID + "','" + userID + "')";
                SqlQueryParser.Update(strSql, new Dictionary<string, string>(), tran);

                strSql = @"INSERT INTO T_VE_BU_CAR_WEEKNO_D(CAR_WEEKNO_D_ID, CAR_WEEKNO_M_ID, PLAN_YEAR, PLAN_MONTH, WEEK_NO, PLANY_QTY, CREATOR, MODIFIER) " +
                    @" VALUES (SYS_GUID(), '" + strBigLevelCarmaster + "', '" + month3.Substring(0, 4) + "', '" +
                    month3.Substring(4) + "', 5, 0,'" + userID + "','" + userID + "')";
                // After this loop, two saved rows have produced 30 detail rows across the three
                // target months.
                SqlQueryParser.Update(strSql, new Dictionary<string, string>(), tran);
            }
        }

        /// <summary>
        /// Returns every lookup row of type 'VE0120' with its attribute, name and code. Unlike the
        /// import's factory query, rows with a null ATTRIBUTE1 are included.
        /// </summary>
        public DataTable GetFactory()
        {
            StringBuilder oracleStr = new StringBuilder();
            oracleStr.Append("SELECT T.ATTRIBUTE1,T.LOOKUP_VALUE_NAME,T.LOOKUP_VALUE_CODE FROM T_CYVATRA_LOOKUP_VALUE T WHERE T.LOOKUP_TYPE_CODE='VE0120'");
            IDictionary<string, string> dict = new Dictionary<string, string>();
            DataTable dt = DBVairable.QueryDataByVairable(oracleStr.ToString(), dict, "", null);
            return dt;
        }

        /// <summary>
        /// Returns the six months after the job month of today's calendar record. There is no
        /// enabled-flag filter, and DISTINCT collapses identical results from several matching
        /// records.
        /// </summary>
        public DataTable GetPlanDate()
        {
            //默认计划月份
            StringBuilder oracleStr = new StringBuilder();
            // LPAD pads the month to two digits before parsing: year 2024 with month 3 becomes
            // "202403", giving MONTH1 "202404" through MONTH6 "202409".
            oracleStr.Append(@"SELECT DISTINCT TO_CHAR(ADD_MONTHS(TO_DATE(MM.JOB_YEAR || LPAD(MM.JOB_MONTH, 2, '0'), 'YYYYMM'),1),'YYYYMM') AS MONTH1, 
                                   TO_CHAR(ADD_MONTHS(TO_DATE(MM.JOB_YEAR || LPAD(MM.JOB_MONTH, 2, '0'),'YYYYMM'),2),'YYYYMM') AS MONTH2,
                                   TO_CHAR(ADD_MONTHS(TO_DATE(MM.JOB_YEAR || LPAD(MM.JOB_MONTH, 2, '0'),'YYYYMM'),3),'YYYYMM') AS MONTH3,
                                   TO_CHAR(ADD_MONTHS(TO_DATE(MM.JOB_YEAR || LPAD(MM.JOB_MONTH, 2, '0'),'YYYYMM'),4),'YYYYMM') AS MONTH4,
                                   TO_CHAR(ADD_MONTHS(TO_DATE(MM.JOB_YEAR || LPAD(MM.JOB_MONTH, 2, '0'),'YYYYMM'),5),'YYYYMM') AS MONTH5,      
                                   TO_CHAR(ADD_MONTHS(TO_DATE(MM.JOB_YEAR || LPAD(MM.JOB_MONTH, 2, '0'),'YYYYMM'),6),'YYYYMM') AS MONTH6
                            FROM T_VE_BU_EMP_M MM, T_VE_BU_EMP_D DD
                            WHERE MM.EMP_M_ID = DD.EMP_M_ID AND TRUNC(DD.JOB_DATE) = TRUNC(SYSDATE)");
            IDictionary<string, string> dict = new Dictionary<string, string>();
            DataTable dt = DBVairable.QueryDataByVairable(oracleStr.ToString(), dict, "", null);
            return dt;
        }

        /// <summary>
        /// 判断是否为正整数
        /// </summary>
        public static string isNumber(string rows, string nums)
        {
            // A blank cell is accepted and returned as "", which the import later turns into
            // quantity 0.
            if (nums == "")
            {
                return nums;
            }
            try
            {
                // int.Parse throws FormatException for text such as "abc" or "1.5" and
                // OverflowException beyond the int range. The original text is returned, not the
                // parsed value, so "007" comes back as "007".
                int value = int.Parse(nums);
                // Only negative values are rejected, so "0" passes.
                if (value < 0)
                {
                    throw new DataAccessException("第" + rows + "行,请输入正整数!");
                }
                return nums;
            }
            catch (Exception e)
            {
                // Every failure, including the DataAccessException above, is rethrown as a plain
                // Exception with the same message. Callers catching DataAccessException will not
                // see it.
                throw new Exception(e.Message);
            }
        }

    }
}
