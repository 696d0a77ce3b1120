/*
 * Maintains vehicle master records and builds a weekly production plan grid. An import walks a
 * caller-supplied sheet and, inside the caller's transaction, inserts or re-enables master rows
 * keyed by a three-part code and their colour/interior detail rows. A delete removes detail rows
 * and then removes each master that has no details left. A query lists joined master/detail pairs,
 * and its DID and MID aliases are the columns the delete reads back. The report path runs four
 * independent queries (plan masters, plan days, staff types, lookup labels) and lays them out as a
 * string grid of 36 columns, with a fixed block of rows per plan master.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using EVRILIO.Tools;
using System.Data.Common;
namespace EVRILIO.DataAccess.Vehicle.Produce
{
    /// <summary>
    /// 生产准备模块
    /// EIMASTER的导入，删除
    /// 车系班组生产周计划打印
    /// </summary>
    public partial class DProduceMethod
    {
        #region EIMATER导入
        /// <summary>
        ///查询导入Excel
        /// </summary>
        /// <param name="dicData">查询参数</param>
        /// <returns>查询结果</returns>
        public DataTable QueryEIMasterSet(IDictionary<string, string> dicData)
        {
            // The brand display name comes from a correlated subquery, and only pairs where both
            // the master and the detail have IS_ENABLE = '1' are listed.
            SqlQueryParser parse = new SqlQueryParser();
            parse.Sql(@"SELECT (SELECT CAR_BRAND_CN FROM T_MDM_CAR_BRAND T  WHERE T.CAR_BRAND_CODE=M.CAR_BRAND) AS CAR_BRAND_CN,
                               M.BASE_SERIES_CODE,
                               M.CHOICE_CODE,
                               M.EIGTEEN_CODE_PREFIX,
                               M.EIGTEEN_CODE_BASE,
                               M.EIGTEEN_CODE_SUFFIX,
                               D.CAR_COLOR,
                               D.INCOLOR,
                               D.CAR_MASTER_D_ID AS DID,
                               M.CAR_MASTER_M_ID AS MID
                          FROM T_VE_BU_CAR_MASTER_M M, 
                               T_VE_BU_CAR_MASTER_D D
                         WHERE M.CAR_MASTER_M_ID = D.CAR_MASTER_M_ID
                           AND M.IS_ENABLE = '1'
                           AND D.IS_ENABLE = '1'  ");

            // Each optional filter is appended only when its key is present and non-blank after
            // trimming, so an empty dictionary lists every enabled pair.
            if (dicData.ContainsKey("CAR_BRAND") && dicData["CAR_BRAND"].ToString().Trim() != "")
            {
                parse.Sql("CAR_BRAND", " AND M.CAR_BRAND = @CAR_BRAND ");
            }
            if (dicData.ContainsKey("BASE_SERIES_CODE")
                && dicData["BASE_SERIES_CODE"].ToString().Trim() != "")
            {
                // The trimmed input value and the column expression are both passed to
                // StringHelper.GetQueryConditionUseOr, which builds the condition text that is
                // appended here.
                parse.Sql(StringHelper.GetQueryConditionUseOr(dicData["BASE_SERIES_CODE"].ToString().Trim(), "M.BASE_SERIES_CODE"));
            }
            if (dicData.ContainsKey("EIGTEEN_CODE") && dicData["EIGTEEN_CODE"].ToString().Trim() != "")
            {
                // The user's code is compared with the prefix, base and suffix concatenated at
                // query time, not with the stored EIGTEEN_CODE column.
                parse.Sql(StringHelper.GetQueryConditionUseOr(dicData["EIGTEEN_CODE"].ToString().Trim(), "to_char(M.EIGTEEN_CODE_PREFIX||M.EIGTEEN_CODE_BASE||M.EIGTEEN_CODE_SUFFIX)"));
            }
            if (dicData.ContainsKey("CAR_COLOR")
                && dicData["CAR_COLOR"].ToString().Trim() != "")
            {
                parse.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_COLOR"].ToString().Trim(), "D.CAR_COLOR"));
            }
            if (dicData.ContainsKey("INCOLOR")
                && dicData["INCOLOR"].ToString().Trim() != "")
            {
                parse.Sql(StringHelper.GetQueryConditionUseOr(dicData["INCOLOR"].ToString().Trim(), "D.INCOLOR"));
            }
            // The sort uses the stored combined EIGTEEN_CODE column, which the import fills with
            // the same concatenation of the three parts.
            parse.Sql(" ORDER BY M.CAR_BRAND,M.BASE_SERIES_CODE,M.EIGTEEN_CODE,D.CAR_COLOR,D.INCOLOR ");

            // The whole input dictionary is passed as the parameter source, so the @CAR_BRAND
            // placeholder is taken from dicData.
            return parse.Query(dicData);
        }

        /// <summary>
        /// 导入EIMaster
        /// </summary>
        /// <param name="tran">传入事务</param>
        /// <param name="dicParam">查询参数，key值必须包括TABLE,USER_ID,UNIQUE_FLAG</param>
        public void ImportEIMasterSet(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            #region 查询条件获取
            SqlQueryParser parse = new SqlQueryParser();
            parse.Sql("SELECT CAR_BRAND_CODE,CAR_BRAND_CN FROM T_MDM_CAR_BRAND");

            // All brands are loaded once before the loop, so each sheet row's brand name is
            // resolved in memory rather than by a query per row.
            DataTable carBrand = parse.Query(dicParam);
            string userID = dicParam["USER_ID"].ToString().Trim();
            string uniqueFlag = dicParam[StaticConstant.UNIQUE_FLAG].ToString();
            // The sheet is read by column position. Column 0 is the brand display name, 1 the base
            // series, 2 the choice code, 3 to 5 the code prefix, base and suffix, and 6 and 7 the
            // colour and interior.
            DataTable eimaster = dicParam["TABLE"] as DataTable;
            #endregion

            //遍历每行数据进行处理
            for (int i = 1; i < eimaster.Rows.Count; i++)
            {
                string mid = string.Empty; //主表ID
                // The brand is matched on its Chinese display name. The stored CAR_BRAND_CODE is
                // taken from the first match.
                DataRow[] drBrand = carBrand.Select(string.Format("CAR_BRAND_CN='{0}'", eimaster.Rows[i][0].ToString().Trim()));
                if (drBrand == null || drBrand.Length <= 0)
                {
                    // Any failing row throws and stops the loop, leaving the rows already written
                    // to the caller's transaction to commit or roll back. The reported number is i
                    // + 2, so the first processed row (i = 1) is reported as row 3.
                    throw new DataAccessException(string.Format("第{0}行的品牌不存在！", (i + 2).ToString()));
                }
                #region 判断主表是否已存在
                IDictionary<string, string> dicMaster = new Dictionary<string, string>();
                // Code parts are trimmed and upper-cased both for this lookup and for the insert
                // below, so a re-import in a different letter case finds the existing master.
                dicMaster.Add("EIGTEEN_CODE_PREFIX", eimaster.Rows[i][3].ToString().Trim().ToUpper());
                dicMaster.Add("EIGTEEN_CODE_BASE", eimaster.Rows[i][4].ToString().Trim().ToUpper());
                dicMaster.Add("EIGTEEN_CODE_SUFFIX", eimaster.Rows[i][5].ToString().Trim().ToUpper());
                // The lookup does not filter on IS_ENABLE, so a disabled master with the same code
                // is found and re-enabled by UpdateMasterMain instead of being duplicated.
                DataTable dtMaster = GetMasterMain(dicMaster, tran);
                if (dtMaster != null && dtMaster.Rows.Count > 0)
                {
                    // Column 1 of the lookup result is BASE_SERIES_CODE. A code that is already
                    // stored under a different base series is rejected rather than overwritten.
                    if (eimaster.Rows[i][1].ToString().Trim().ToUpper() != dtMaster.Rows[0][1].ToString().Trim().ToUpper())
                    {
                        throw new DataAccessException(string.Format("第{0}行的18位码只能对应一个基准车系！", (i + 2).ToString()));
                    }
                    //主表已存在
                    mid = dtMaster.Rows[0][0].ToString().Trim().ToUpper();
                    // Only the choice code, the modifier and the enable flag are refreshed on an
                    // existing master. The brand and base series keep their stored values.
                    dicMaster = new Dictionary<string, string>();
                    dicMaster.Add("CHOICE_CODE", eimaster.Rows[i][2].ToString().Trim().ToUpper());
                    dicMaster.Add("CAR_MASTER_M_ID", mid);
                    dicMaster.Add("MODIFIER", userID);
                    //主表更新选装代码字段
                    UpdateMasterMain(dicMaster, tran);
                }
                else
                {
                    // The new master ID is generated here rather than in SQL, because the same mid
                    // is needed below to find or insert this row's detail.
                    mid = System.Guid.NewGuid().ToString().ToUpper();
                    //主表不存在
                    dicMaster = new Dictionary<string, string>();
                    dicMaster.Add("CAR_MASTER_M_ID", mid);
                    dicMaster.Add("CAR_BRAND", drBrand[0]["CAR_BRAND_CODE"].ToString());
                    dicMaster.Add("BASE_SERIES_CODE", eimaster.Rows[i][1].ToString().Trim().ToUpper());
                    dicMaster.Add("EIGTEEN_CODE_PREFIX", eimaster.Rows[i][3].ToString().Trim().ToUpper());
                    dicMaster.Add("EIGTEEN_CODE_BASE", eimaster.Rows[i][4].ToString().Trim().ToUpper());
                    dicMaster.Add("EIGTEEN_CODE_SUFFIX", eimaster.Rows[i][5].ToString().Trim().ToUpper());
                    dicMaster.Add("EIGTEEN_CODE", eimaster.Rows[i][3].ToString().Trim().ToUpper()
                                                + eimaster.Rows[i][4].ToString().Trim().ToUpper()
                                                + eimaster.Rows[i][5].ToString().Trim().ToUpper());
                    dicMaster.Add("CHOICE_CODE", eimaster.Rows[i][2].ToString().Trim().ToUpper());
                    dicMaster.Add("CREATOR", userID);
                    //主表新增
                    InsertMasterMain(dicMaster, tran);
                }
                #endregion

                #region 判断子表是否已存在，如存在，则更新为Y，如不存在则新增。
                IDictionary<string, string> dicMain = new Dictionary<string, string>();
                dicMain.Add("CAR_MASTER_M_ID", mid);
                dicMain.Add("CAR_COLOR", eimaster.Rows[i][6].ToString().Trim().ToUpper());
                dicMain.Add("INCOLOR", eimaster.Rows[i][7].ToString().Trim().ToUpper());
                // The detail is looked up by master, colour and interior. A blank colour or
                // interior drops that condition, so the search widens and the first matching row
                // is taken.
                DataTable dtD = GetMasterDetail(dicMain, tran);
                if (dtD != null && dtD.Rows.Count > 0)
                {
                    //明细表已存在
                    dicMain = new Dictionary<string, string>();
                    // Column 0 of the detail lookup is CAR_MASTER_D_ID. The update only re-enables
                    // the row and stamps the modifier, so importing the same pair twice leaves one
                    // detail row.
                    dicMain.Add("CAR_MASTER_D_ID", dtD.Rows[0][0].ToString().Trim());
                    dicMain.Add("MODIFIER", userID);
                    //明细表更新逻辑删除字段
                    UpdateMasterDetail(dicMain, tran);
                }
                else
                {
                    //明细表不存在
                    dicMain = new Dictionary<string, string>();
                    dicMain.Add("CAR_MASTER_M_ID", mid);
                    dicMain.Add("CAR_COLOR", eimaster.Rows[i][6].ToString().Trim().ToUpper());
                    dicMain.Add("INCOLOR", eimaster.Rows[i][7].ToString().Trim().ToUpper());
                    dicMain.Add("CREATOR", userID);
                    //明细表新增
                    InsertMasterDetail(dicMain, tran);
                }
                #endregion
            }
        }

        /// <summary>
        /// 明细表新增
        /// </summary>
        private void InsertMasterDetail(IDictionary<string, string> dicParam, DbTransaction tran)
        {
            // The detail ID and the concurrency token come from SYS_GUID() in the database.
            // MODIFIER starts as 'SYS' and IS_ENABLE as '1'. The SDP user and org columns fall
            // back to fixed values when the session context is empty.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@"INSERT INTO T_VE_BU_CAR_MASTER_D
                            (CAR_MASTER_D_ID,            /*EImaster子表ID*/
                            CAR_MASTER_M_ID,            /*EImaster主表ID*/
                            CAR_COLOR,            /*颜色*/
                            INCOLOR,            /*内饰*/
                            CREATOR,            /*创建人*/
                            CREATED_DATE,            /*创建时间*/
                            MODIFIER,            /*最后更新人员*/
                            LAST_UPDATED_DATE,            /*最后更新时间*/
                            IS_ENABLE,            /*是否可用*/
                            SDP_USER_ID,            /*SDP用户ID*/
                            SDP_ORG_ID,            /*SDP组织ID*/
                            UPDATE_CONTROL_ID            /*并发控制字段*/
                            )
                         VALUES(SYS_GUID(),
                                @CAR_MASTER_M_ID,
                                @CAR_COLOR,
                                @INCOLOR,
                                @CREATOR,
                                SYSTIMESTAMP,
                                'SYS',
                                SYSTIMESTAMP,
                                '1',
                                NVL(SYS_CONTEXT('SDP_CONTEXT','USERID'),'88888'),
                                NVL(SYS_CONTEXT('SDP_CONTEXT','ORGID'),'2'),
                                SYS_GUID())");
            // The names listed here are the four placeholders in the statement, and the caller's
            // dictionary must contain each of them.
            string[] paras = { "CAR_MASTER_M_ID", "CAR_COLOR", "INCOLOR", "CREATOR" };
            int result = SqlQueryParser.Update(strSql.ToString(), dicParam, tran, paras);
        }

        /// <summary>
        /// 明细表更新
        /// </summary>
        private void UpdateMasterDetail(IDictionary<string, string> dicParam, DbTransaction tran)
        {
            StringBuilder strSql = new StringBuilder();
            // Besides re-enabling the row, each update issues a new UPDATE_CONTROL_ID, so any
            // concurrency check holding the old token no longer matches.
            strSql.Append(@"UPDATE T_VE_BU_CAR_MASTER_D SET IS_ENABLE='1',MODIFIER=@MODIFIER,LAST_UPDATED_DATE=SYSTIMESTAMP,UPDATE_CONTROL_ID=SYS_GUID() 
                            WHERE CAR_MASTER_D_ID=@CAR_MASTER_D_ID");
            string[] paras = { "MODIFIER", "CAR_MASTER_D_ID" };
            int result = SqlQueryParser.Update(strSql.ToString(), dicParam, tran, paras);
        }

        /// <summary>
        /// 查找获取主表对应是否已存在子表数据
        /// </summary>
        /// <param name="dicParam">参数</param>
        /// <param name="tran">事务</param>
        /// <returns>数据表</returns>
        public DataTable GetMasterDetail(IDictionary<string, string> dicParam, DbTransaction tran)
        {
            StringBuilder strSql = new StringBuilder();
            // The 1=1 lets every optional condition begin with AND. With no usable keys, every
            // detail row in the table is returned, whatever its IS_ENABLE value.
            strSql.Append(@"SELECT D.CAR_MASTER_D_ID FROM T_VE_BU_CAR_MASTER_D D WHERE 1=1 ");
            if (dicParam.ContainsKey("CAR_MASTER_M_ID")
                && dicParam["CAR_MASTER_M_ID"].ToString().Trim() != "")
            {
                strSql.Append(" AND D.CAR_MASTER_M_ID=@CAR_MASTER_M_ID ");
            }
            if (dicParam.ContainsKey("CAR_COLOR")
                && dicParam["CAR_COLOR"].ToString().Trim() != "")
            {
                strSql.Append(" AND D.CAR_COLOR=@CAR_COLOR ");
            }
            if (dicParam.ContainsKey("INCOLOR")
                && dicParam["INCOLOR"].ToString().Trim() != "")
            {
                strSql.Append(" AND D.INCOLOR=@INCOLOR ");
            }

            // The query runs inside the caller's transaction, so it sees rows inserted or deleted
            // earlier in the same import or delete.
            DataTable dt = DBVairable.QueryDataByVairableWithTrans(strSql.ToString(), dicParam, "", tran);
            return dt;
        }

        /// <summary>
        /// 主表新增
        /// </summary>
        public void InsertMasterMain(IDictionary<string, string> dicParam, DbTransaction tran)
        {
            // Unlike the detail insert, the master ID is bound from the caller's value, so it
            // matches the mid already used for the detail lookup.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@"INSERT INTO T_VE_BU_CAR_MASTER_M
                            (CAR_MASTER_M_ID,            /*EIMASTER主表ID*/
                            CAR_BRAND,            /*车辆品牌*/
                            BASE_SERIES_CODE,            /*基准车系*/
                            EIGTEEN_CODE_PREFIX,            /*18位码型式*/
                            EIGTEEN_CODE_BASE,            /*18位码基本*/
                            EIGTEEN_CODE_SUFFIX,            /*18位码区分*/
                            EIGTEEN_CODE,            /*18位码*/
                            CHOICE_CODE,            /*选装码*/
                            CREATOR,            /*创建人*/
                            CREATED_DATE,            /*创建时间*/
                            MODIFIER,            /*最后更新人员*/
                            LAST_UPDATED_DATE,            /*最后更新时间*/
                            IS_ENABLE,            /*是否可用*/
                            SDP_USER_ID,            /*SDP用户ID*/
                            SDP_ORG_ID,            /*SDP组织ID*/
                            UPDATE_CONTROL_ID            /*并发控制字段*/
                            )
                         VALUES(@CAR_MASTER_M_ID,
                                @CAR_BRAND,
                                @BASE_SERIES_CODE,
                                @EIGTEEN_CODE_PREFIX,
                                @EIGTEEN_CODE_BASE,
                                @EIGTEEN_CODE_SUFFIX,
                                @EIGTEEN_CODE,
                                @CHOICE_CODE,
                                @CREATOR,
                                SYSTIMESTAMP,
                                'SYS',
                                SYSTIMESTAMP,
                                '1',
                                NVL(SYS_CONTEXT('SDP_CONTEXT','USERID'),'88888'),
                                NVL(SYS_CONTEXT('SDP_CONTEXT','ORGID'),'2'),
                                SYS_GUID())");
            // EIGTEEN_CODE is stored as the caller's concatenation of the three parts. For
            // example, prefix A, base 12 and suffix X are stored as A12X.
            string[] paras = { "CAR_MASTER_M_ID", "CAR_BRAND", "BASE_SERIES_CODE", "EIGTEEN_CODE_PREFIX", "EIGTEEN_CODE_BASE", 
                                 "EIGTEEN_CODE_SUFFIX","EIGTEEN_CODE","CHOICE_CODE","CREATOR" };
            int result = SqlQueryParser.Update(strSql.ToString(), dicParam, tran, paras);
        }

        /// <summary>
        /// 主表更新
        /// </summary>
        public void UpdateMasterMain(IDictionary<string, string> dicParam, DbTransaction tran)
        {
            StringBuilder strSql = new StringBuilder();
            // This is the only master update path. It sets IS_ENABLE back to '1' and replaces
            // CHOICE_CODE with the sheet value, even when that value is blank.
            strSql.Append(@"UPDATE T_VE_BU_CAR_MASTER_M SET IS_ENABLE='1',CHOICE_CODE= @CHOICE_CODE,MODIFIER=@MODIFIER,LAST_UPDATED_DATE=SYSTIMESTAMP,UPDATE_CONTROL_ID=SYS_GUID() 
                            WHERE CAR_MASTER_M_ID=@CAR_MASTER_M_ID");
            string[] paras = { "CHOICE_CODE", "MODIFIER", "CAR_MASTER_M_ID" };
            int result = SqlQueryParser.Update(strSql.ToString(), dicParam, tran, paras);
        }

        /// <summary>
        /// 根据18位码查找获取EIMASTER主表数据
        /// </summary>
        /// <param name="dicParam">参数</param>
        /// <param name="tran">事务</param>
        /// <returns>数据表</returns>
        private DataTable GetMasterMain(IDictionary<string, string> dicParam, DbTransaction tran)
        {
            SqlQueryParser parse = new SqlQueryParser();
            // The selected column order (ID first, base series second) is the order the import
            // depends on when it reads Rows[0][0] and Rows[0][1].
            parse.Sql(@" SELECT M.CAR_MASTER_M_ID,M.BASE_SERIES_CODE FROM T_VE_BU_CAR_MASTER_M M  WHERE 1=1 ");
            // All three code parts are given as conditions, with the key name passed alongside
            // each fragment, and the query runs on the caller's transaction.
            parse.Sql("EIGTEEN_CODE_PREFIX", " AND M.EIGTEEN_CODE_PREFIX=@EIGTEEN_CODE_PREFIX ");
            parse.Sql("EIGTEEN_CODE_BASE", " AND M.EIGTEEN_CODE_BASE=@EIGTEEN_CODE_BASE ");
            parse.Sql("EIGTEEN_CODE_SUFFIX", " AND M.EIGTEEN_CODE_SUFFIX=@EIGTEEN_CODE_SUFFIX ");
            return parse.Query(dicParam, tran);
        }
        #endregion

        #region EIMASTER删除
        /// <summary>
        /// 删除EIMaster
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">取值</param>
        public void DeleteEIMasterSet(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            string uniqueFlag = dicParam[StaticConstant.UNIQUE_FLAG].ToString();
            // Each row must carry DID and MID columns, which are the aliases produced by
            // QueryEIMasterSet.
            DataTable dt = dicParam["TABLE"] as DataTable;
            foreach (DataRow dr in dt.Rows)
            {
                string did = dr["DID"].ToString().Trim();
                string mid = dr["MID"].ToString().Trim();
                IDictionary<string, string> dicM = new Dictionary<string, string>();
                // Rows are physically deleted here, while the import only ever re-enables rows.
                // The detail goes first so that the remaining-detail check below can see that it
                // is gone.
                dicM.Add("CAR_MASTER_D_ID", did);
                //主表明细删除
                DeleteMasterDetail(dicM, tran);
                IDictionary<string, string> dicD = new Dictionary<string, string>();
                dicD.Add("CAR_MASTER_M_ID", mid);
                // Only the master ID is given, so this counts every detail of the master, disabled
                // ones included. A disabled detail therefore keeps its master alive.
                DataTable dtD = GetMasterDetail(dicD, tran);
                // The master is removed when no details remain, or when the single remaining row
                // is the one just deleted. For example, a master with details D1 and D2 survives
                // the deletion of D1 and is removed with D2.
                if (dtD == null
                    || dtD.Rows.Count <= 0
                    || (dtD.Rows.Count == 1
                        && dtD.Rows[0]["CAR_MASTER_D_ID"].ToString().Trim() == did))
                {
                    //主表数据删除
                    DeleteMasterMain(dicD, tran);
                }
            }
        }

        /// <summary>
        /// 主表删除
        /// </summary>
        private void DeleteMasterMain(IDictionary<string, string> dicParam, DbTransaction tran)
        {
            StringBuilder strSql = new StringBuilder();
            // No child check is made in SQL. The caller decides when a master has no details left.
            strSql.Append(@"DELETE FROM T_VE_BU_CAR_MASTER_M M WHERE M.CAR_MASTER_M_ID = @CAR_MASTER_M_ID");
            string[] paras = { "CAR_MASTER_M_ID", };
            int result = SqlQueryParser.Update(strSql.ToString(), dicParam, tran, paras);
        }

        /// <summary>
        /// 明细表删除
        /// </summary>
        private void DeleteMasterDetail(IDictionary<string, string> dicParam, DbTransaction tran)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@"DELETE FROM T_VE_BU_CAR_MASTER_D D WHERE D.CAR_MASTER_D_ID = @CAR_MASTER_D_ID");
            string[] paras = { "CAR_MASTER_D_ID", };
            int result = SqlQueryParser.Update(strSql.ToString(), dicParam, tran, paras);
        }

        #endregion

        #region 车系班组生产周计划表打印
        /// <summary>
        /// 查询车系班组生产周计划表信息
        /// </summary>
        /// <param name="iDic">查询参数 BEGIN_MONTH-YYYY-MM；END_MONTH-YYYY-MM；</param>
        /// <returns>车系班组生产周计划表</returns>
        public DataTable GetEDPInfo(IDictionary<string, string> iDic)
        {
            //声明一个输出合成数据表
            DataTable dt = new DataTable();
            //定义36个列，用于接收数据放入新表
            for (int i = 1; i <= 36; i++)
            {
                // Column COLUMN1 holds the row labels and COLUMN2 to COLUMN36 hold one plan day
                // each, so a plan master can show at most 35 detail days.
                dt.Columns.Add("COLUMN" + i);
            }

            //查询主表
            DataTable dtEMPM = QueryEMPM(iDic);

            //查询明细表
            DataTable dtEMPD = QueryEMPD(iDic);

            //查询人员附表表
            DataTable dtEMPR = QueryEMPR(iDic);

            //查询LOOKUP消息类型表
            DataTable dtEMPLookUp = QueryEMPLOOKUP();

            #region 合成新表

            // When no plan master falls in the month range, null is returned rather than an empty
            // grid. Callers must check for null.
            if (dtEMPM == null || dtEMPM.Rows.Count <= 0)
            {
                return null;
            }

            if (dtEMPLookUp == null || dtEMPLookUp.Rows.Count <= 0)
            {
                // At least one lookup row is required, because those rows set how many staff rows
                // each block has.
                throw new DataAccessException("系统中不存在消息类型数据，请确认是否已配置！");
            }

            //根据查询的车系班组个数新建行数
            for (int i = 0; i < dtEMPM.Rows.Count * (2 + dtEMPLookUp.Rows.Count); i++)
            {
                DataRow newtRow = dt.NewRow();    //新建dt行 newtRow
                dt.Rows.Add(newtRow);
            }

            //主表ID，主表数据结构区分是属于哪个车系
            string strEMPMID = string.Empty;
            //明细表ID，明细表数据结构区分是属于哪个车系
            string strEMPDID = string.Empty;
            //附表人员标识
            string strEMPRIDType = string.Empty;

            //每个车系班组占用的行数
            int rowsPerGroup = 2 + dtEMPLookUp.Rows.Count;

            //双循环为新建的表进行值匹配
            for (int i = 0; i < dtEMPM.Rows.Count; i++)
            {
                // Block i starts at row i × rowsPerGroup. Its first row holds week labels, its
                // second row holds year+month and then day numbers, and the rest hold one lookup
                // label per row. With 5 rows per block, master 1 starts at row 5.
                dt.Rows[i * rowsPerGroup][0] = "通算周";
                dt.Rows[i * rowsPerGroup + 1][0] = dtEMPM.Rows[i]["JOB_YEAR"].ToString().Trim()
                    + dtEMPM.Rows[i]["JOB_MONTH"].ToString().Trim();
                for (int j = 1; j <= dtEMPLookUp.Rows.Count; j++)
                {
                    // The lookup rows follow LOOKUP_VALUE_CODE order, so the j-th value is written
                    // to block row 1 + j.
                    dt.Rows[i * rowsPerGroup + 1 + j][0] = dtEMPLookUp.Rows[j - 1]["LOOKUP_VALUE_NAME"].ToString().Trim();
                }

                strEMPMID = dtEMPM.Rows[i][0].ToString().Trim();
                // Details are queried in JOB_DATE order, and the filter string is built by
                // concatenating the master ID into the expression.
                DataRow[] drEMPDs = dtEMPD.Select(" EMP_M_ID='"+strEMPMID+"' ");

                for (int j = 0; j < drEMPDs.Length; j++)
                {
                    // A status of "1" gives the marked form: the week cell becomes "★★W" plus the
                    // week number and the day cell gets a "★★" prefix.
                    if (drEMPDs[j]["OBJECT_WEEK_STATUS"].ToString().Trim() == "1")
                    {
                        dt.Rows[i * rowsPerGroup][j + 1] = "★★W" + drEMPDs[j]["PASS_COUNT_WEEK"].ToString().Trim();
                        // Characters 6 and 7 of the yyyyMMdd text are the two-digit day of the
                        // month. For example, the fifth gives "05".
                        dt.Rows[i * rowsPerGroup + 1][j + 1] = "★★" + Convert.ToDateTime(drEMPDs[j]["JOB_DATE"]).Date.ToString("yyyyMMdd").Substring(6, 2);

                        strEMPDID = drEMPDs[j]["EMP_D_ID"].ToString().Trim();
                        DataRow[] dr = dtEMPR.Select(" EMP_D_ID='" + strEMPDID+"' ");
                        foreach(DataRow row in dr)
                        {
                            strEMPRIDType = row["JOB_TYPE"].ToString().Trim();
                            // JOB_TYPE must parse as an integer, or Convert.ToInt32 throws. Type n
                            // lands on block row 1 + n, the n-th lookup label row, so n must lie
                            // between 1 and the lookup count to stay within the block.
                            int type = Convert.ToInt32(strEMPRIDType);
                            dt.Rows[i * rowsPerGroup + 1 + type][j + 1] = "★★★";
                        }
                    }
                    else
                    {
                        // The previous column's week cell is checked first, so a plain day of the
                        // same week repeats it. For example, "★★W12" to the left is copied as is,
                        // and the label changes only when the week number changes.
                        if (dt.Rows[i * rowsPerGroup][j].ToString().Contains("W" + drEMPDs[j]["PASS_COUNT_WEEK"].ToString().Trim()))
                        {
                            dt.Rows[i * rowsPerGroup][j + 1] = dt.Rows[i * rowsPerGroup][j];
                        }
                        else
                        {
                            dt.Rows[i * rowsPerGroup][j + 1] = "W" + drEMPDs[j]["PASS_COUNT_WEEK"].ToString().Trim();
                        }
                        // Unmarked days get the bare two-digit day, and their staff cells get a
                        // single "★" instead of "★★★".
                        dt.Rows[i * rowsPerGroup + 1][j + 1] = Convert.ToDateTime(drEMPDs[j]["JOB_DATE"]).Date.ToString("yyyyMMdd").Substring(6, 2);

                        strEMPDID = drEMPDs[j]["EMP_D_ID"].ToString().Trim();
                        DataRow[] dr = dtEMPR.Select(" EMP_D_ID='" + strEMPDID+"' ");
                        foreach (DataRow row in dr)
                        {
                            strEMPRIDType = row["JOB_TYPE"].ToString().Trim();
                            int type = Convert.ToInt32(strEMPRIDType);
                            dt.Rows[i * rowsPerGroup + 1 + type][j + 1] = "★";
                        }
                    }
                }

                
            }

            #endregion

            return dt;
        }

        /// <summary>
        /// 查询车系班组生产周计划主表
        /// </summary>
        /// <param name="iDic">查询条件</param>
        /// <returns>生产周计划主表结果集</returns>
        public DataTable QueryEMPM(IDictionary<string, string> iDic)
        {
            StringBuilder strSQL = new StringBuilder();
            strSQL.Append(@"SELECT M.EMP_M_ID,M.JOB_YEAR,M.JOB_MONTH,M.CAR_BRAND FROM T_VE_BU_EMP_M M WHERE 1=1 ");
            IDictionary<string, string> dicT = new Dictionary<string, string>();
            if (iDic.ContainsKey("BEGIN_MONTH") && iDic["BEGIN_MONTH"].ToString().Trim() != "")
            {
                // The stored year and month are concatenated and parsed with the YYYYMM format, so
                // the bound value must be in YYYYMM form for TO_DATE to accept it.
                strSQL.Append(" AND TO_DATE(M.JOB_YEAR||M.JOB_MONTH,'YYYYMM') >= TO_DATE(@BEGIN_MONTH,'YYYYMM') ");
                // Only the filters that are actually used are copied into dicT, trimmed, so the
                // parameter set matches the placeholders in the SQL.
                dicT.Add("BEGIN_MONTH", iDic["BEGIN_MONTH"].ToString().Trim());
            }
            if (iDic.ContainsKey("END_MONTH") && iDic["END_MONTH"].ToString().Trim() != "")
            {
                strSQL.Append(" AND TO_DATE(M.JOB_YEAR||M.JOB_MONTH,'YYYYMM') <= TO_DATE(@END_MONTH,'YYYYMM') ");
                dicT.Add("END_MONTH", iDic["END_MONTH"].ToString().Trim());
            }
            // Masters are ordered by year+month, and that order sets the vertical order of the
            // blocks in the report grid.
            strSQL.Append(" ORDER BY M.JOB_YEAR||M.JOB_MONTH ");
            DataTable dt = DBVairable.QueryDataByVairable(strSQL.ToString(), dicT);
            return dt;
        }

        /// <summary>
        /// 查询车系班组生产周计划明细表
        /// </summary>
        /// <param name="iDic">查询条件 BEGIN_MONTH-YYYY-MM;END_MONTH-YYYY-MM</param>
        /// <returns>生产周计划明细结果集</returns>
        public DataTable QueryEMPD(IDictionary<string, string> iDic)
        {
            StringBuilder strSQL = new StringBuilder();
            // The left join to the master table exists only so that details can be filtered by
            // their master's month. Details are not filtered on IS_ENABLE.
            strSQL.Append(@"SELECT D.EMP_D_ID,D.EMP_M_ID,D.JOB_DATE,D.OBJECT_WEEK_STATUS,D.PASS_COUNT_WEEK,M.CAR_BRAND
                            FROM T_VE_BU_EMP_D D LEFT JOIN T_VE_BU_EMP_M M ON D.EMP_M_ID = M.EMP_M_ID WHERE 1=1 ");
            IDictionary<string, string> dicT = new Dictionary<string, string>();
            if (iDic.ContainsKey("BEGIN_MONTH") && iDic["BEGIN_MONTH"].ToString().Trim() != "")
            {
                strSQL.Append(" AND TO_DATE(M.JOB_YEAR||M.JOB_MONTH,'YYYYMM') >= TO_DATE(@BEGIN_MONTH,'YYYYMM') ");
                dicT.Add("BEGIN_MONTH", iDic["BEGIN_MONTH"].ToString());
            }
            if (iDic.ContainsKey("END_MONTH") && iDic["END_MONTH"].ToString().Trim() != "")
            {
                strSQL.Append(" AND TO_DATE(M.JOB_YEAR||M.JOB_MONTH,'YYYYMM') <= TO_DATE(@END_MONTH,'YYYYMM') ");
                dicT.Add("END_MONTH", iDic["END_MONTH"].ToString());
            }
            // The JOB_DATE ordering sets the left-to-right column order of the days within each
            // block.
            strSQL.Append(" ORDER BY JOB_DATE ");
            DataTable dt = DBVairable.QueryDataByVairable(strSQL.ToString(), dicT);
            return dt;
        }

        /// <summary>
        /// 查询车系班组生产周计划人员副表
        /// </summary>
        /// <param name="iDic">查询条件 BEGIN_MONTH-YYYY-MM;END_MONTH-YYYY-MM</param>
        /// <returns>生产周计划人员副表结果集</returns>
        public DataTable QueryEMPR(IDictionary<string, string> iDic)
        {
            StringBuilder strSQL = new StringBuilder();
            // Only enabled staff rows are returned. They are joined through the detail to the
            // master so that the same month range applies.
            strSQL.Append(@"SELECT R.EMP_D_ID,R.JOB_TYPE,M.CAR_BRAND FROM T_VE_BU_EMP_R R LEFT JOIN T_VE_BU_EMP_D D ON R.EMP_D_ID = D.EMP_D_ID 
                        LEFT JOIN T_VE_BU_EMP_M M  ON D.EMP_M_ID = M.EMP_M_ID WHERE R.IS_ENABLE='1' ");
            IDictionary<string, string> dicT = new Dictionary<string, string>();
            if (iDic.ContainsKey("BEGIN_MONTH") && iDic["BEGIN_MONTH"].ToString().Trim() != "")
            {
                strSQL.Append(" AND TO_DATE(M.JOB_YEAR||M.JOB_MONTH,'YYYYMM') >= TO_DATE(@BEGIN_MONTH,'YYYYMM') ");
                dicT.Add("BEGIN_MONTH", iDic["BEGIN_MONTH"].ToString());
            }
            if (iDic.ContainsKey("END_MONTH") && iDic["END_MONTH"].ToString().Trim() != "")
            {
                strSQL.Append(" AND TO_DATE(M.JOB_YEAR||M.JOB_MONTH,'YYYYMM') <= TO_DATE(@END_MONTH,'YYYYMM') ");
                dicT.Add("END_MONTH", iDic["END_MONTH"].ToString());
            }
            DataTable dt = DBVairable.QueryDataByVairable(strSQL.ToString(), dicT);
            return dt;
        }

        /// <summary>
        /// 查询消息类型LOOKUP
        /// </summary>
        /// <returns>消息类型LOOKUP查询结果集</returns>
        public DataTable QueryEMPLOOKUP()
        {
            StringBuilder strSQL = new StringBuilder();
            // The lookup type code is fixed. The LOOKUP_VALUE_CODE ordering fixes which label row
            // each JOB_TYPE number marks in the report.
            strSQL.Append(@"SELECT LOOKUP_VALUE_CODE,LOOKUP_VALUE_NAME FROM T_CYVATRA_LOOKUP_VALUE WHERE LOOKUP_TYPE_CODE='VE0233' ORDER BY LOOKUP_VALUE_CODE");
            IDictionary<string, string> dicT = new Dictionary<string, string>();
            // An empty parameter dictionary is passed because the statement has no placeholders.
            DataTable dt = DBVairable.QueryDataByVairable(strSQL.ToString(), dicT);
            return dt;
        }
        #endregion
    }
}
