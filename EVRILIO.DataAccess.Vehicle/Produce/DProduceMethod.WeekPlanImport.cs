/*
 * Imports an uploaded week-plan grid into the week-number master and detail tables, and provides
 * delete and query helpers for the same planning data. ImportWeekMSImport first loads brand,
 * factory, vehicle-master and series lookups. It checks each uploaded line against them and
 * buffers the results in two in-memory tables. Then, through the caller's transaction, it clears
 * the next three plan months for each factory/base-series pair and finds or creates a master row
 * with fifteen weekly detail rows for each line. DeleteWeekMSImport removes detail rows for the
 * three months after today's job month, and the GetDateHosDetailInfo methods read the date-based
 * plan tables, one row by row and one summed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVRILIO.Tools;
using System.Data;
using System.Data.Common;

namespace EVRILIO.DataAccess.Vehicle.Produce
{
    /// <summary>
    /// 生产数据访问操作类
    /// </summary>
    public partial class DProduceMethod
    {
        #region 导入
        /// <summary>
        /// 周计划导入
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        public void ImportWeekMSImport(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // Expects dicParam to hold "TABLE" (the uploaded grid) and "USER_ID" (written as
            // creator and modifier). Grid columns read here: 0 factory, 1 base series, 3 to 5 the
            // three parts of the eighteen code, 6 color, 7 interior, 8 to 22 fifteen weekly
            // quantities.
            string sql;
            //主表数据表
            DataTable dtMPar = dicParam["TABLE"] as DataTable;
            //工厂和基准车系的索引数据
            DataTable dtBase = new DataTable();
            DataTable dtCarBrand; //车辆品牌
            DataTable dtFactory; //工厂信息
            DataTable dtBrandInfo; //国内EI用于获得18位码，内形和外色
            DataTable dtSeries; //用于得到生产手配符
            dtBase.Columns.Add();
            dtBase.Columns.Add();
            // Unnamed columns addressed only by index: 0 brand, 1 factory, 2 base series, 3
            // production config code, 4 produce type, 5 eighteen code, 6 color, 7 interior, 8 plan
            // month, 9 to 23 weekly quantities; every later index depends on this order.
            DataTable dtTmpPar = new DataTable(); //用于得到所有的主数据
            dtTmpPar.Columns.Add();
            dtTmpPar.Columns.Add();
            dtTmpPar.Columns.Add();
            dtTmpPar.Columns.Add();
            dtTmpPar.Columns.Add();
            dtTmpPar.Columns.Add();
            dtTmpPar.Columns.Add();
            dtTmpPar.Columns.Add();
            dtTmpPar.Columns.Add();
            dtTmpPar.Columns.Add();
            dtTmpPar.Columns.Add();
            dtTmpPar.Columns.Add();
            dtTmpPar.Columns.Add();
            dtTmpPar.Columns.Add();
            dtTmpPar.Columns.Add();
            dtTmpPar.Columns.Add();
            dtTmpPar.Columns.Add();
            dtTmpPar.Columns.Add();
            dtTmpPar.Columns.Add();
            dtTmpPar.Columns.Add();
            dtTmpPar.Columns.Add();
            dtTmpPar.Columns.Add();
            dtTmpPar.Columns.Add();
            dtTmpPar.Columns.Add();
            // Composite primary keys let Rows.Contains detect repeats; the dtTmpPar key is
            // factory, series, eighteen code, color and interior, so two lines differing only in
            // quantities count as duplicates.
            dtBase.PrimaryKey = new DataColumn[2] { dtBase.Columns[0], dtBase.Columns[1] };
            dtTmpPar.PrimaryKey = new DataColumn[5] { dtTmpPar.Columns[1], dtTmpPar.Columns[2], dtTmpPar.Columns[5], dtTmpPar.Columns[6], dtTmpPar.Columns[7] };
            // One parser is reused throughout, with Clear before each Sql so earlier text does not
            // accumulate; these lookups run through p.Query without the transaction, while all
            // writes below pass tran.
            SqlQueryParser p = new SqlQueryParser();
            sql = "SELECT CAR_BRAND_CODE,CAR_BRAND_CN FROM T_MDM_CAR_BRAND";
            p.Clear();
            p.Sql(sql);
            dtCarBrand = p.Query(dicParam);
            // Valid factory codes come from ATTRIBUTE1 of lookup type VE0120; rows with a null
            // ATTRIBUTE1 are excluded and can never match an uploaded factory.
            sql = @"SELECT T.ATTRIBUTE1 AS FACTORY_CODE, T.LOOKUP_VALUE_NAME AS FACTORY_NAME
                  FROM T_CYVATRA_LOOKUP_VALUE T
                 WHERE T.LOOKUP_TYPE_CODE = 'VE0120'
                   AND T.ATTRIBUTE1 IS NOT NULL";
            p.Clear();
            p.Sql(sql);
            dtFactory = p.Query(dicParam);
            
            // Enabled vehicle-master combinations, used to confirm that an uploaded eighteen code,
            // color and interior exist and to derive their base series.
            sql = @"SELECT DISTINCT M.BASE_SERIES_CODE, M.EIGTEEN_CODE, D.CAR_COLOR, D.INCOLOR
                  FROM T_VE_BU_CAR_MASTER_M M, T_VE_BU_CAR_MASTER_D D
                 WHERE M.CAR_MASTER_M_ID = D.CAR_MASTER_M_ID
                   AND M.IS_ENABLE = '1'
                   AND D.IS_ENABLE = '1'";
            p.Clear();
            p.Sql(sql);
            dtBrandInfo = p.Query(dicParam);

            // Maps each base series to its production config code; when a series has several, the
            // loop takes the first returned.
            sql = @"SELECT DISTINCT M.BASE_SERIES_CODE, M.PRODUCE_CONFIG_CODE
				   FROM T_VE_BU_CAR_MASTER_MM M, T_VE_BU_CAR_MASTER_DD D  
				  WHERE M.CAR_MASTER_MM_ID = D.CAR_MASTER_MM_ID  
				   AND M.IS_ENABLE = '1'  
				   AND D.IS_ENABLE = '1'";
            p.Clear();
            p.Sql(sql);
            dtSeries = p.Query(dicParam);

            // Plan month is the month after the job month of today's enabled calendar row, as
            // YYYYMM; a job month of 12 rolls into 01 of the next year. Rows[0] needs at least one
            // such row, otherwise this throws before anything is written.
            sql = @"SELECT TO_CHAR(ADD_MONTHS(TO_DATE(M.JOB_YEAR || M.JOB_MONTH, 'YYYYMM'), 1),'YYYYMM') AS PLAN_TIME  
				  FROM T_VE_BU_EMP_M M,T_VE_BU_EMP_D D  
				  WHERE M.EMP_M_ID = D.EMP_M_ID 
				  AND M.IS_ENABLE = '1'  
				  AND D.IS_ENABLE = '1'  
				  AND D.JOB_DATE = TRUNC(SYSDATE)";
            p.Clear();
            p.Sql(sql);
            string planTime = p.Query(dicParam).Rows[0][0].ToString();//下个月度
            // iNum is the week within a month (1 to 5) and iMonCount which of the three plan
            // months is being filled.
            int iNum = 1, iMonCount = 1;
            DataRow drMrow, drParRow;
            string carBraCode, dataCode, monData, monData1, monData2;
            // Starts at 1, so row 0 of the uploaded table is never imported; error messages report
            // i + 1 as the row number.
            for (int i = 1; i < dtMPar.Rows.Count; i++)
            {
                drMrow = dtTmpPar.NewRow();
                // When GetBrandCodeByBaseSeries returns an empty string, column 0 stays DBNull and
                // later ToString calls yield "".
                carBraCode = GetBrandCodeByBaseSeries(dtMPar.Rows[i][1].ToString().Trim().ToUpper());
                if (carBraCode != "")
                {
                    drMrow[0] = carBraCode;
                }
                //获取工厂信息
                DataRow[] drsFact = dtFactory.Select(string.Format("FACTORY_CODE='{0}'", dtMPar.Rows[i][0].ToString().Trim().ToUpper()));
                if (drsFact == null || drsFact.Length == 0)
                {
                    throw new Exception(string.Format("第{0}行的工厂信息不存在！", (i + 1).ToString()));
                }
                drMrow[1] = dtMPar.Rows[i][0].ToString().Trim().ToUpper();

                // The eighteen code is the three uploaded parts joined with no separator, e.g.
                // "AB", "CD", "EF" give "ABCDEF".
                dataCode = dtMPar.Rows[i][3].ToString().Trim().ToUpper() +
                         dtMPar.Rows[i][4].ToString().Trim().ToUpper() +
                         dtMPar.Rows[i][5].ToString().Trim().ToUpper();

                // The code/color/interior combination must exist in the vehicle master. The first
                // match supplies the base series, which must equal uploaded column 1 after
                // trimming and uppercasing, so a line cannot claim a series the master disagrees
                // with.
                DataRow[] drs = dtBrandInfo.Select("EIGTEEN_CODE='" + dataCode +
                    "' AND CAR_COLOR='" + dtMPar.Rows[i][6].ToString().Trim().ToUpper() +
                    "' AND INCOLOR='" + dtMPar.Rows[i][7].ToString().Trim().ToUpper() + "'");
                if (drs != null && drs.Length > 0)
                {
                    drMrow[2] = drs[0]["BASE_SERIES_CODE"].ToString().Trim().ToUpper();
                    if (drMrow[2].ToString() != dtMPar.Rows[i][1].ToString().ToUpper().Trim())
                    {
                        throw new Exception(string.Format("第{0}行数据中的基准车系和国内E/I中的基准车系({1})不一致!", (i + 1).ToString(), drMrow[2].ToString()));
                    }
                }//国内e/i依据18位码和车身颜色表列匹配行数据
                else
                {
                    throw new Exception(string.Format("第{0}行数据中的18位码({1})颜色({2})内饰({3})在国内E/I中不存在!", (i + 1).ToString(), dataCode, dtMPar.Rows[i][6].ToString().Trim().ToUpper(), dtMPar.Rows[i][7].ToString().Trim().ToUpper()));
                }
                //###填充生产手配符
                drs = dtSeries.Select("BASE_SERIES_CODE='" + drMrow[2].ToString() + "'");
                if (drs != null && drs.Length > 0)
                {
                    drMrow[3] = drs[0]["PRODUCE_CONFIG_CODE"].ToString().ToUpper().Trim();
                }//车型称呼中找到匹配的行数据，找到对应的生产手配符
                else
                {
                    throw new Exception(string.Format("第{0}行数据中的基准车系({1})在车型称呼中缺少对应的生产手配符!", (i + 1).ToString(), drMrow[2].ToString()));
                }
                // Every imported row gets produce type "2", written later to PRODUCE_TYPE.
                drMrow[4] = "2";
                drMrow[5] = dataCode;
                drMrow[6] = dtMPar.Rows[i][6].ToString().Trim().ToUpper();
                drMrow[7] = dtMPar.Rows[i][7].ToString().Trim().ToUpper();
                // Checked against rows already accepted, before this one is added; the first
                // duplicate aborts the whole import before any delete or insert runs.
                if (dtTmpPar.Rows.Contains(new Object[] { drMrow[1], drMrow[2], drMrow[5], drMrow[6], drMrow[7] }))
                {
                    throw new Exception(string.Format("第{0}行数据有重复！", i.ToString()));
                }
                
                // Plan month occupies column 8, which is why the fifteen quantities shift by one:
                // upload columns 8 to 22 land in 9 to 23, each passed through isNumber with the
                // loop index.
                drMrow[8] = planTime;
                //填充数量列
                drMrow[9] = isNumber(i.ToString(), dtMPar.Rows[i][8].ToString().Trim().ToUpper());
                drMrow[10] = isNumber(i.ToString(), dtMPar.Rows[i][9].ToString().Trim().ToUpper());
                drMrow[11] = isNumber(i.ToString(), dtMPar.Rows[i][10].ToString().Trim().ToUpper());
                drMrow[12] = isNumber(i.ToString(), dtMPar.Rows[i][11].ToString().Trim().ToUpper());
                drMrow[13] = isNumber(i.ToString(), dtMPar.Rows[i][12].ToString().Trim().ToUpper());
                drMrow[14] = isNumber(i.ToString(), dtMPar.Rows[i][13].ToString().Trim().ToUpper());
                drMrow[15] = isNumber(i.ToString(), dtMPar.Rows[i][14].ToString().Trim().ToUpper());
                drMrow[16] = isNumber(i.ToString(), dtMPar.Rows[i][15].ToString().Trim().ToUpper());
                drMrow[17] = isNumber(i.ToString(), dtMPar.Rows[i][16].ToString().Trim().ToUpper());
                drMrow[18] = isNumber(i.ToString(), dtMPar.Rows[i][17].ToString().Trim().ToUpper());
                drMrow[19] = isNumber(i.ToString(), dtMPar.Rows[i][18].ToString().Trim().ToUpper());
                drMrow[20] = isNumber(i.ToString(), dtMPar.Rows[i][19].ToString().Trim().ToUpper());
                drMrow[21] = isNumber(i.ToString(), dtMPar.Rows[i][20].ToString().Trim().ToUpper());
                drMrow[22] = isNumber(i.ToString(), dtMPar.Rows[i][21].ToString().Trim().ToUpper());
                drMrow[23] = isNumber(i.ToString(), dtMPar.Rows[i][22].ToString().Trim().ToUpper());
                dtTmpPar.Rows.Add(drMrow);
                //建立工厂和基准车系的索引
                drParRow = dtBase.NewRow();
                drParRow[0] = drMrow[1].ToString().Trim().ToUpper();
                drParRow[1] = drMrow[2].ToString().Trim().ToUpper();
                if (dtBase.Rows.Count > 0 && (dtBase.Rows.Contains(new Object[] { drParRow[0], drParRow[1] })))
                {
                    continue;
                }
                else
                {
                    dtBase.Rows.Add(drParRow);
                }
            }

            //处理一下月度
            sql = "select   '" + planTime + "' as month1 , TO_CHAR(ADD_MONTHS(TO_DATE('" + planTime + "', 'YYYYMM'), 1),  'YYYYMM') as month2, " +
                     " TO_CHAR(ADD_MONTHS(TO_DATE('" + planTime + "', 'YYYYMM'), 2),  'YYYYMM') as month3   from  dual";
            p.Clear();
            p.Sql(sql);
            DataTable dtMonth = p.Query(dicParam);

            //删除数据
            monData = dtMonth.Rows[0][0].ToString();
            monData1 = dtMonth.Rows[0][1].ToString();
            monData2 = dtMonth.Rows[0][2].ToString();
            // For each pair, deletes existing detail rows in all three months. Matching is by
            // factory and series only, so every eighteen-code/color master under the pair loses
            // its detail rows for those months, including masters absent from the upload. Master
            // rows themselves are kept.
            foreach (DataRow row in dtBase.Rows)
            {
                drMrow = row;
                // Month is matched as plan_year||plan_month against YYYYMM, the same form the
                // insert loop produces by splitting planTime after four characters.
                sql = @"delete  T_VE_BU_CAR_WEEKNO_D d  where exists (  
                    select  'x'  from  T_VE_BU_CAR_WEEKNO_M M
                        where m.CAR_WEEKNO_M_ID=d.CAR_WEEKNO_M_ID 
                        and d.plan_year||d.plan_month='" + monData +
                        "'  and m.BASE_SERIES_CODE='" + drMrow[1].ToString().Replace("'", "''") +
                        "' AND M.FACTORY_CODE='" + drMrow[0].ToString().Replace("'", "''") + "')";
                //删除月度计划
                SqlQueryParser.Update(sql, new Dictionary<string, string>(), tran);

                sql = @"delete  T_VE_BU_CAR_WEEKNO_d d  where exists (  select  'x'  from  T_VE_BU_CAR_WEEKNO_M M where m.CAR_WEEKNO_M_ID=d.CAR_WEEKNO_M_ID " +
                     " and d.plan_year||d.plan_month='" + monData1 +
                     "'  and m.BASE_SERIES_CODE='" + drMrow[1].ToString().Replace("'", "''") +
                     "' AND M.FACTORY_CODE='" + drMrow[0].ToString().Replace("'", "''") + "')";
                SqlQueryParser.Update(sql, new Dictionary<string, string>(), tran);

                sql = @"delete  T_VE_BU_CAR_WEEKNO_d d  where exists (  select  'x'  from  T_VE_BU_CAR_WEEKNO_M M where m.CAR_WEEKNO_M_ID=d.CAR_WEEKNO_M_ID " +
                     " and d.plan_year||d.plan_month='" + monData2 +
                     "'  and m.BASE_SERIES_CODE='" + drMrow[1].ToString().Replace("'", "''") +
                     "' AND M.FACTORY_CODE='" + drMrow[0].ToString().Replace("'", "''") + "')";
                SqlQueryParser.Update(sql, new Dictionary<string, string>(), tran);
            }
            
            //工厂 车系 18位码 颜色 内饰 索引
            foreach (DataRow row in dtTmpPar.Rows)
            {
                //更新主表
                drMrow = row;
                dtCarBrand = new DataTable();
                // A master is identified by brand, factory, series, eighteen code, color and
                // interior; production config and produce type are not part of the match, so a
                // reused master keeps whatever values it already holds.
                sql = "select CAR_WEEKNO_M_ID from T_VE_BU_CAR_WEEKNO_M M\twhere CAR_BRAND='{0}' AND M.FACTORY_CODE = '{1}' AND BASE_SERIES_CODE='{2}' AND EIGTEEN_CODE = '{3}' AND\tM.CAR_COLOR = '{4}' AND M.INCOLOR = '{5}'";
                sql = string.Format(sql, drMrow[0].ToString().ToUpper().Replace("'", "''"), drMrow[1].ToString().ToUpper().Replace("'", "''"),
                                      drMrow[2].ToString().ToUpper().Replace("'", "''"), drMrow[5].ToString().ToUpper().Replace("'", "''"),
                                      drMrow[6].ToString().ToUpper().Replace("'", "''"), drMrow[7].ToString().ToUpper().Replace("'", "''"));
                p.Clear();
                p.Sql(sql);
                dtCarBrand = p.Query(dicParam);

                // dataCode is reused here to hold the master ID; if several masters match, the
                // first returned is used.
                if (dtCarBrand.Rows.Count > 0)
                {
                    dataCode = dtCarBrand.Rows[0][0].ToString();
                }
                else
                {
                    // No match, so a master row is inserted with a fresh GUID as its ID and
                    // USER_ID as creator and modifier.
                    dataCode = StringHelper.GetGUID(); 
                    sql = @"INSERT INTO T_VE_BU_CAR_WEEKNO_M 
                        (CAR_WEEKNO_M_ID, CAR_BRAND, FACTORY_CODE,  BASE_SERIES_CODE, PRODUCE_CONFIG_CODE, 
                        PRODUCE_TYPE, EIGTEEN_CODE, CAR_COLOR, INCOLOR, CREATOR, MODIFIER)
                    VALUES('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}','{10}')";
                    sql = string.Format(sql, dataCode, drMrow[0].ToString().ToUpper().Replace("'", "''"), drMrow[1].ToString().ToUpper().Replace("'", "''"),
                                      drMrow[2].ToString().ToUpper().Replace("'", "''"), drMrow[3].ToString().ToUpper().Replace("'", "''"),
                                      drMrow[4].ToString().ToUpper().Replace("'", "''"), drMrow[5].ToString().ToUpper().Replace("'", "''"),
                                      drMrow[6].ToString().ToUpper().Replace("'", "''"), drMrow[7].ToString().ToUpper().Replace("'", "''"),
                                      dicParam["USER_ID"], dicParam["USER_ID"]);
                    SqlQueryParser.Update(sql, new Dictionary<string, string>(), tran);
                }


                //跟新主表结束
                iMonCount = iNum = 1;
                monData = planTime;//处理月度
                // Trace: j 9 to 13 fill weeks 1 to 5 of monData, 14 to 18 weeks 1 to 5 of
                // monData1, 19 to 23 weeks 1 to 5 of monData2. After j = 23, iMonCount reaches 4,
                // no month is assigned and the loop ends.
                for (int j = 9; j < 24; j++)
                {
                    // Year is the first four characters of monData and month the rest. NVL turns
                    // an empty quantity into 0, since Oracle treats '' as NULL, and the detail ID
                    // comes from SYS_GUID.
                    sql = @"INSERT INTO T_VE_BU_CAR_WEEKNO_D(CAR_WEEKNO_D_ID, CAR_WEEKNO_M_ID, PLAN_YEAR, PLAN_MONTH, WEEK_NO, PLANY_QTY, CREATOR, MODIFIER) " +
                                         "VALUES (SYS_GUID(), '" + dataCode + "', '" + monData.Substring(0, 4) + "', '" +
                                         monData.Substring(4) + "', '" + iNum.ToString() + "', NVL('" + drMrow[j].ToString() + "',0), '" + dicParam["USER_ID"] + "', '" + dicParam["USER_ID"] + "')";
                    SqlQueryParser.Update(sql, new Dictionary<string, string>(), tran);
                    //换月份判断
                    if (iNum == 5)
                    {
                        iNum = 1;
                        ++iMonCount;
                        if (iMonCount == 2)
                        {
                            monData = monData1;
                        }
                        else if (iMonCount == 3)
                        {
                            monData = monData2;
                        }
                    }
                    else
                    {
                        ++iNum;
                    }
                }
                //插入数据结束
            }
        }

        /// <summary>
        /// 删除导入时所在月份后三个月的数据
        /// </summary>
        /// <param name="iDic"></param>
        /// <returns></returns>
        public IDictionary<string, object> DeleteWeekMSImport(IDictionary<string, object> iDic)
        {
            // Returns a message dictionary: the return flag is "1" after a delete and "0" with a
            // user notice when nothing matched.
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            string str = string.Empty;
            IDictionary<string, string> dicPar = iDic.ToStringDict();
            // Both filters are optional. BuildInParameters expands the value into an IN list and
            // receives dicPar, the same dictionary later passed to Query and Update; with no
            // filters every factory and series is affected.
            if (iDic.ContainsKey("FACTORY_CODE") && iDic["FACTORY_CODE"].ToString() != "")
            {
                str = str + "AND M.FACTORY_CODE IN (" + BuildInParameters(iDic["FACTORY_CODE"].ToString(), "FACTORY_CODE", dicPar) + ")";
            } 
            if (iDic.ContainsKey("BASE_SERIES_CODE") && iDic["BASE_SERIES_CODE"].ToString() != "")
            {
                str = str + "AND M.BASE_SERIES_CODE IN (" + BuildInParameters(iDic["BASE_SERIES_CODE"].ToString(), "BASE_SERIES_CODE", dicPar) + ")";
            }

            SqlQueryParser p = new SqlQueryParser();
            // The window keeps plan months strictly after today's job month and strictly before
            // job month + 4, so a job month of 03 covers 04, 05 and 06, the same three months the
            // import rewrites. Without an enabled calendar row for today, EXISTS is never true and
            // the notice path is taken.
            string sql = string.Format(@"SELECT *  FROM T_VE_BU_CAR_WEEKNO_D D
 WHERE EXISTS
 (SELECT 'X'
          FROM T_VE_BU_CAR_WEEKNO_M M, T_VE_BU_EMP_M EM, T_VE_BU_EMP_D ED
         WHERE M.CAR_WEEKNO_M_ID = D.CAR_WEEKNO_M_ID
           AND EM.EMP_M_ID = ED.EMP_M_ID
           AND M.IS_ENABLE = '1'
           AND D.IS_ENABLE = '1'
           AND EM.IS_ENABLE = '1'
           AND ED.IS_ENABLE = '1'
           AND ED.JOB_DATE = TRUNC(SYSDATE) {0}
           AND TO_DATE(D.PLAN_YEAR || D.PLAN_MONTH, 'YYYYMM') >
               TO_DATE(EM.JOB_YEAR || EM.JOB_MONTH, 'YYYYMM')
           AND TO_DATE(D.PLAN_YEAR || D.PLAN_MONTH, 'YYYYMM') <
               ADD_MONTHS(TO_DATE(EM.JOB_YEAR || EM.JOB_MONTH, 'YYYYMM'), 4))", str);
            p.Sql(sql);
            DataTable dtResult = p.Query(dicPar);
            // The SELECT works only as an existence check, so the user gets a message instead of a
            // silent zero-row delete.
            if (dtResult.Rows.Count >= 1)
            {
                // Same predicate as the SELECT, so it targets exactly the rows just counted.
                string strSql = string.Format(@"           DELETE T_VE_BU_CAR_WEEKNO_D D
                  WHERE EXISTS
                  (SELECT 'X'
                           FROM T_VE_BU_CAR_WEEKNO_M M,
                                T_VE_BU_EMP_M       EM,
                                T_VE_BU_EMP_D       ED
                          WHERE M.CAR_WEEKNO_M_ID = D.CAR_WEEKNO_M_ID
                            AND EM.EMP_M_ID = ED.EMP_M_ID
                            AND M.IS_ENABLE = '1'
                            AND D.IS_ENABLE = '1'
                            AND EM.IS_ENABLE = '1'
                            AND ED.IS_ENABLE = '1'
                            AND ED.JOB_DATE = TRUNC(SYSDATE) {0}
                            AND TO_DATE(D.PLAN_YEAR || D.PLAN_MONTH, 'YYYYMM') >
                                TO_DATE(EM.JOB_YEAR || EM.JOB_MONTH, 'YYYYMM')
                            AND TO_DATE(D.PLAN_YEAR || D.PLAN_MONTH, 'YYYYMM') <
                                ADD_MONTHS(TO_DATE(EM.JOB_YEAR || EM.JOB_MONTH,
                                                   'YYYYMM'),
                                           4)) ", str);
                p.Clear();
                p.Sql(strSql);
                // Runs without a transaction; if no rows are affected although the SELECT found
                // some, it raises ConcurrencyException.
                int iResult = p.Update(dicPar);
                if (iResult <= 0)
                {
                    throw new ConcurrencyException();
                }
                dicResult[MessageType.消息返回标记] = "1";
            }
            else
            {
                dicResult[MessageType.消息返回标记] = "0";
                dicResult[MessageType.用户提醒信息] = "要删除的数据不存在，请重新选择删除条件！";
            }

            return dicResult;
        }

        /// <summary>
        /// 查询时间计划导入规则的明细信息
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable GetDateHosDetailInfo(IDictionary<string, string> dicData)
        {
            SqlQueryParser p = new SqlQueryParser();
            p.Sql(@"SELECT M.CAR_BRAND,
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
                               M.PLAN_YEAR || '-' || PLAN_MONTH AS PLANDATE,
                               NVL(D.PLANY_QTY, 0) AS QTY,
                               D.PLAN_DAYS,
                               D.JOB_WEEK
                          FROM T_VE_BU_DATE_HOS_M M, T_VE_BU_DATE_HOS_D D
                         WHERE M.DATE_HOS_M_ID = D.DATE_HOS_M_ID
                           AND M.IS_ENABLE = '1' ");
            if (dicData.ContainsKey("CAR_BRAND") && dicData["CAR_BRAND"].ToString().Trim() != "")
            {
                // Brand is bound as the named parameter @CAR_BRAND, read from dicData when Query
                // runs; the other filters are inlined by GetQueryConditionUseOr.
                p.Sql("CAR_BRAND", " AND M.CAR_BRAND = @CAR_BRAND ", DbDataType.CHAR);
            }
            if (dicData.ContainsKey("BASE_SERIES_CODE") && dicData["BASE_SERIES_CODE"].ToString().Trim() != "")
            {
                p.Sql(StringHelper.GetQueryConditionUseOr(dicData["BASE_SERIES_CODE"].ToString().Trim(), "M.BASE_SERIES_CODE", 600));
            }
            if (dicData.ContainsKey("EIGTEEN_CODE") && dicData["EIGTEEN_CODE"].ToString().Trim() != "")
            {
                p.Sql(StringHelper.GetQueryConditionUseOr(dicData["EIGTEEN_CODE"].ToString().Trim(), "M.EIGTEEN_CODE", 600));
            }
            if (dicData.ContainsKey("CAR_COLOR") && dicData["CAR_COLOR"].ToString().Trim() != "")
            {
                p.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_COLOR"].ToString().Trim(), "M.CAR_COLOR", 600));
            }
            if (dicData.ContainsKey("INCOLOR") && dicData["INCOLOR"].ToString().Trim() != "")
            {
                p.Sql(StringHelper.GetQueryConditionUseOr(dicData["INCOLOR"].ToString().Trim(), "M.INCOLOR", 600));
            }
            if (dicData.ContainsKey("FACTORY_CODE") && dicData["FACTORY_CODE"].ToString().Trim() != "")
            {
                p.Sql(StringHelper.GetQueryConditionUseOr(dicData["FACTORY_CODE"].ToString().Trim(), "M.FACTORY_CODE", 600));
            }
            //日期
            if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != ""
                && dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
            {
                // Applied only when both dates are given, as YYYY-MM. The end month is inclusive
                // because the test is less than end + 1 month, e.g. begin 01 and end 03 of one
                // year return 01, 02 and 03.
                p.Sql(" AND TO_DATE(M.PLAN_YEAR||'-'||M.PLAN_MONTH,'YYYY-MM') >= "
                + " TO_DATE('" + dicData["BEGIN_DATE"].ToString().Trim().Replace("'", "''") + "','YYYY-MM') ");   
                p.Sql(" AND TO_DATE(M.PLAN_YEAR||'-'||M.PLAN_MONTH,'YYYY-MM') <"
                + " ADD_MONTHS(TO_DATE('" + dicData["END_DATE"].ToString().Trim().Replace("'", "''") + "','YYYY-MM'),1) ");
            }
            // Sorted by plan days only, so rows of different masters sharing a day interleave.
            p.Sql(" ORDER BY D.PLAN_DAYS ASC ");

            return p.Query(dicData);
        }
        /// <summary>
        /// 查询时间计划导入规则的明细信息
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable GetDateHosDetailInfo1(IDictionary<string, string> dicData)
        {
            SqlQueryParser p = new SqlQueryParser();
            // Same filters as GetDateHosDetailInfo, but quantities are summed per brand, factory,
            // series, month, day and week. Eighteen-code, color and interior filters still limit
            // which rows enter each sum, although those columns are not returned.
            p.Sql(@"SELECT M.CAR_BRAND,
                               M.FACTORY_CODE,
                               M.BASE_SERIES_CODE,
                               M.PLAN_YEAR,
                               M.PLAN_MONTH,
                               M.PLAN_YEAR || '-' || PLAN_MONTH AS PLANDATE,
                               SUM(NVL(D.PLANY_QTY, 0)) AS QTY,
                               D.PLAN_DAYS,
                               D.JOB_WEEK
                          FROM T_VE_BU_DATE_HOS_M M, T_VE_BU_DATE_HOS_D D
                         WHERE M.DATE_HOS_M_ID = D.DATE_HOS_M_ID
                           AND M.IS_ENABLE = '1' ");
            if (dicData.ContainsKey("CAR_BRAND") && dicData["CAR_BRAND"].ToString().Trim() != "")
            {
                p.Sql("CAR_BRAND", " AND M.CAR_BRAND = @CAR_BRAND ", DbDataType.CHAR);
            }
            if (dicData.ContainsKey("BASE_SERIES_CODE") && dicData["BASE_SERIES_CODE"].ToString().Trim() != "")
            {
                p.Sql(StringHelper.GetQueryConditionUseOr(dicData["BASE_SERIES_CODE"].ToString().Trim(), "M.BASE_SERIES_CODE", 600));
            }
            if (dicData.ContainsKey("EIGTEEN_CODE") && dicData["EIGTEEN_CODE"].ToString().Trim() != "")
            {
                p.Sql(StringHelper.GetQueryConditionUseOr(dicData["EIGTEEN_CODE"].ToString().Trim(), "M.EIGTEEN_CODE", 600));
            }
            if (dicData.ContainsKey("CAR_COLOR") && dicData["CAR_COLOR"].ToString().Trim() != "")
            {
                p.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_COLOR"].ToString().Trim(), "M.CAR_COLOR", 600));
            }
            if (dicData.ContainsKey("INCOLOR") && dicData["INCOLOR"].ToString().Trim() != "")
            {
                p.Sql(StringHelper.GetQueryConditionUseOr(dicData["INCOLOR"].ToString().Trim(), "M.INCOLOR", 600));
            }
            if (dicData.ContainsKey("FACTORY_CODE") && dicData["FACTORY_CODE"].ToString().Trim() != "")
            {
                p.Sql(StringHelper.GetQueryConditionUseOr(dicData["FACTORY_CODE"].ToString().Trim(), "M.FACTORY_CODE", 600));
            }
            //日期
            if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != ""
                && dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
            {
                p.Sql(" AND TO_DATE(M.PLAN_YEAR||'-'||M.PLAN_MONTH,'YYYY-MM') >= "
                + " TO_DATE('" + dicData["BEGIN_DATE"].ToString().Trim().Replace("'", "''") + "','YYYY-MM') ");
                p.Sql(" AND TO_DATE(M.PLAN_YEAR||'-'||M.PLAN_MONTH,'YYYY-MM') <"
                + " ADD_MONTHS(TO_DATE('" + dicData["END_DATE"].ToString().Trim().Replace("'", "''") + "','YYYY-MM'),1) ");
            }
            // The PLANDATE expression is repeated in GROUP BY because Oracle requires every
            // selected non-aggregated expression to be grouped.
            p.Sql(@" GROUP BY M.CAR_BRAND,
                                  M.FACTORY_CODE,
                                  M.BASE_SERIES_CODE,
                                  M.PLAN_YEAR,
                                  M.PLAN_MONTH,
                                  M.PLAN_YEAR || '-' || PLAN_MONTH,
                                  D.PLAN_DAYS,
                                  D.JOB_WEEK
                         ORDER BY M.CAR_BRAND,
                                  M.FACTORY_CODE,
                                  M.BASE_SERIES_CODE,
                                  M.PLAN_YEAR,
                                  M.PLAN_MONTH,
                                  M.PLAN_YEAR || '-' || PLAN_MONTH,
                                  D.PLAN_DAYS,
                                  D.JOB_WEEK ASC ");

            return p.Query(dicData);
        }
        #endregion
    }
}
