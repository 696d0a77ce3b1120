/*
 * Reads and saves the distribution mode of each car configuration, kept in
 * T_VE_DB_CARCONFIG_DISMODE, and checks that several configurations share the same mode. The query
 * methods join the car configuration view to that table, or read brand and lookup lists for
 * choosing values. Saving works in two ways: SaveAssignMode writes many configuration/mode pairs
 * through SQL text from configuration, in BEGIN…END batches inside the caller's transaction.
 * SaveAssignModeViaBaseSeries changes one configuration; when the mode moves from "1" to "0" or
 * back, it first rejects, suspends or restores the related purchase order lines. The strSqlPre
 * field is the shared key prefix for every configured statement, and CheckCarAssignModeGroupEqual
 * and CheckCarAssignModeEqual build on QueryAssignMode and QueryAssignModeToStr.
 */
#region namespace --引用命名空间声明--
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Data;
using EVRILIO.DataAccess.Common;
using EVRILIO.DataAccess.Vehicle.Bill;
using EVRILIO.Tools;
using System.Collections;
#endregion

namespace EVRILIO.DataAccess.Vehicle.BaseData.PurchaseValidateRule
{
    /// <summary>
    /// 可销车型设置
    /// </summary>
    public class DCarAssign
    {
        #region method --异常类方法 DCarAssign--

        #region method public DataTable QueryCarConfigAssignMode 车型配置分配模式
        /// <summary>
        /// 车型配置分配模式
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryCarConfigAssignMode(IDictionary<string, string> dicParam)
        {
            // Builds the configuration list with its distribution mode; the parser gathers the SQL
            // fragments and runs them against dicParam at the end.
            SqlQueryParser parser = new SqlQueryParser();
            // The INNER JOIN keeps only configurations that have an enabled mode row (IS_ENABLE =
            // '1'), unlike QueryAssignModeSetting's LEFT JOIN. IS_SELECTED is a constant 0 column
            // for every row, and the two *_NAME columns come from F_DB_GETLOOKVALUE with lookup
            // types VE0016 and VE0014. "WHERE 1 = 1" lets every later fragment start with AND.
            parser.Sql($@"SELECT 0 IS_SELECTED,
                               A.CAR_BRAND_CODE,
                               A.CAR_BRAND_CN,
                               A.BASE_SERIES_ID,
                               A.BASE_CAR_SERIES_CNCODE,
                               A.CAR_SERIES_ID,
                               A.CAR_SERIES_CNCODE,
                               A.CAR_CONFIG_ID,
                               A.CAR_CONFIG_CN,
                               A.CAR_CONFIG_CODE,
                               A.SMALL_CAR_TYPE_ID,
                               A.SMALL_CAR_TYPE_CODE,
                               A.SMALL_CAR_TYPE_CN,
                               B.DISTRIBUTE_MODE,
                               F_DB_GETLOOKVALUE('VE0016', B.DISTRIBUTE_MODE, '') DISTRIBUTE_MODE_NAME,
                               A.SUPPLY_STATUS,
                               F_DB_GETLOOKVALUE('VE0014', A.SUPPLY_STATUS, '') SUPPLY_STATUS_NAME,
                               B.UPDATE_CONTROL_ID,
                               B.CARCONFIG_DISMODE_ID
                          FROM V_VE_BASE_CARTYPECONFIG A
                         INNER JOIN T_VE_DB_CARCONFIG_DISMODE B ON A.CAR_CONFIG_ID =
                                                                   B.CAR_CONFIG_ID
                                                               AND B.IS_ENABLE = '1'
                         WHERE 1 = 1
                        ");

            // The code filters are added only when the key exists and its value is non-empty;
            // StringHelper.SplitQueryConditionUseLike builds the condition text from the raw value
            // and the column name.
            if (dicParam.ContainsKey("CAR_CONFIG_CODE") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_CODE"]))
            {
                parser.Sql(StringHelper.SplitQueryConditionUseLike(dicParam["CAR_CONFIG_CODE"], "A.CAR_CONFIG_CODE"));
            }
            if (dicParam.ContainsKey("SMALL_CAR_TYPE_CODE") && !string.IsNullOrEmpty(dicParam["SMALL_CAR_TYPE_CODE"]))
            {
                parser.Sql(StringHelper.SplitQueryConditionUseLike(dicParam["SMALL_CAR_TYPE_CODE"], "A.SMALL_CAR_TYPE_CODE"));
            }
            // The two-argument form pairs a parameter key with its fragment, and the
            // @CAR_BRAND_CODE and @DISTRIBUTE_MODE placeholders are filled from dicParam when
            // Query runs.
            parser.Sql("CAR_BRAND_CODE", "   AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            parser.Sql("DISTRIBUTE_MODE", "   AND B.DISTRIBUTE_MODE = @DISTRIBUTE_MODE");


            DataTable dt = parser.Query(dicParam);
            return dt;
        }
        #endregion method public DataTable QueryCarConfigAssignMode 车型配置分配模式
        #region method public DataTable GetBrandInfo 获取有效车型品牌
        /// <summary>
        /// 获取有效车型品牌
        /// </summary>
        /// <returns></returns>
        public DataTable GetBrandInfo(IDictionary<string, string> dicParam)
        {
            // Lists enabled brands sorted by CAR_BRAND_CODE; the SQL has no placeholders, so
            // dicParam adds no conditions.
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"SELECT CAR_BRAND_CN, CAR_BRAND_CODE
                          FROM T_MDM_CAR_BRAND
                         WHERE IS_ENABLE = '1' order by  CAR_BRAND_CODE asc
                        ");
            DataTable dt = parser.Query(dicParam);
            return dt;
        }
        #endregion method public DataTable GetBrandInfo 获取有效车型品牌
        #region method public void SaveAssignMode 保存各车型配置的分配模式
        /// <summary>
        /// 保存各车型配置的分配模式
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicIn">一般逻辑类统一参数</param>
        /// in  #AssignModeConfigViaBaseSeries# : DataTable
        public void SaveAssignMode(DbTransaction tran, IDictionary<string, object> dicIn)
        {
            // The caller must supply this key with a DataTable; each row carries one base series'
            // group of configurations, with their modes as parallel comma-separated lists.
            DataTable dtParam = (DataTable)dicIn["#AssignModeConfigViaBaseSeries#"];
            // The transaction is required because every batch below is executed inside it, so the
            // caller decides whether all batches commit together.
            if (tran == null)
                throw new DataAccessException("数据库事务不能为空");
            // A null or empty table is an error, not a no-op.
            if (dtParam == null || dtParam.Rows.Count == 0)
            {
                throw new DataAccessException("车型配置DataTable不存在");
            }
            string strSql = string.Empty;
            // tempCount counts statements in the current batch; batchTempCount caps it at 200
            // before the batch is sent.
            int tempCount = 0, batchTempCount = 200;
            // Statements are gathered into a single anonymous block, "BEGIN stmt; stmt; … END;",
            // so each flush is one database round trip.
            StringBuilder sqlEntityBatch = new StringBuilder("BEGIN ");
            //默认的参数，动态参数可以通过这个字典来添加
            IDictionary<string, string> dicParam = dicIn.DicConstructWithChange();
            foreach (DataRow row in dtParam.Rows)
            {
                // CAR_CONFIG_ID and DISTRIBUTE_MODE are mandatory on every row; a DBNull value
                // turns into an empty string through ToString, so it fails here as well.
                if (string.IsNullOrEmpty(row["CAR_CONFIG_ID"].ToString()))
                {
                    throw new DataAccessException("车型配置不存在");
                }
                if (string.IsNullOrEmpty(row["DISTRIBUTE_MODE"].ToString()))
                {
                    throw new DataAccessException("车型分配模式不存在");
                }
                // Only rows that have both list columns filled are written; a row with either one
                // empty is passed over without error.
                if (!string.IsNullOrEmpty(row["CAR_CONFIG_IDS"].ToString()) && !string.IsNullOrEmpty(row["DISTRIBUTE_MODES"].ToString()))
                {
                    var arrCarConfigIds = row["CAR_CONFIG_IDS"].ToString().Split(',');
                    var arrDistributeModes = row["DISTRIBUTE_MODES"].ToString().Split(',');
                    // The two lists are paired by position, so their counts must match: "a,b,c"
                    // with "1,0" throws. Each i-th ID gets the i-th mode.
                    if (arrCarConfigIds.Length != arrDistributeModes.Length)
                    {
                        throw new DataAccessException("主键ID与控制ID个数不一致");
                    }
                    // These three values feed the configured existence query for this row.
                    dicParam["CAR_SERIES_ID"] = row["CAR_SERIES_ID"].ToString();
                    dicParam["DISTRIBUTE_MODE"] = row["DISTRIBUTE_MODE"].ToString();
                    dicParam["USER_ID"] = row["USER_ID"].ToString();
                    // The key is strSqlPre plus the statement name, so the SQL text lives in
                    // configuration rather than here.
                    var dataTemp = DBHelper.QueryDataFromConfig($"{strSqlPre}判断车型分配模式记录是否存在", dicParam, tran);
                    // The row is written only when the existence query returns exactly as many
                    // rows as there are IDs in the list; any other count, including zero, skips
                    // the row silently.
                    if (dataTemp != null && dataTemp.Rows.Count > 0 && dataTemp.Rows.Count == arrCarConfigIds.Length)
                    {
                        IDictionary<string, string> tempDict = new Dictionary<string, string>();
                        for (int i = 0; i < arrCarConfigIds.Length; i++)
                        {
                            // Counts the statement appended in this pass, so the batch can be
                            // flushed at 200.
                            tempCount++;
                            tempDict.Clear();
                            tempDict.Add("CAROUT_CONFIG_ID", arrCarConfigIds[i].ToString());
                            tempDict.Add("DISTRIBUTE_MODE", arrDistributeModes[i].ToString());
                            tempDict.Add("#USER_ID#", dicParam["USER_ID"]);
                            // The configured "新增分配模式" statement is filled with this pair's ID (as
                            // CAROUT_CONFIG_ID), mode and #USER_ID#.
                            strSql = GetConfigSQL.GetSQL($"{strSqlPre}新增分配模式", tempDict);
                            // Every statement inside the BEGIN…END block must end in a semicolon,
                            // so one is added only when the configured text lacks it; that keeps
                            // "x;" from becoming "x;;".
                            if (!strSql.Trim().EndsWith(";"))
                            {
                                sqlEntityBatch.Append(strSql.Trim() + "; ");
                            }
                            else
                            {
                                sqlEntityBatch.Append(strSql.Trim() + " ");
                            }
                            // Flushes on the 200th statement or on the row's last ID. Each row
                            // therefore ends its own batch: a row with 450 IDs sends 200, 200,
                            // then 50 statements.
                            if (tempCount == batchTempCount || i == (arrCarConfigIds.Length - 1))
                            {//每200条语句提交一次数据库
                                sqlEntityBatch.Append("END;");
                                // The closed block runs in the caller's transaction under dicIn's
                                // UNIQUE_FLAG value. A result of zero or less throws
                                // ConcurrencyException, which aborts the remaining rows.
                                if (!(DBHelper.UpdateDataInfo(sqlEntityBatch.ToString(), dicIn[StaticConstant.UNIQUE_FLAG].ToString(), tran) > 0))
                                {
                                    throw new ConcurrencyException("记录自动出货确认业务日志失败！");
                                }
                                // Resets the buffer to a fresh "BEGIN " and the counter to zero
                                // for the next batch.
                                sqlEntityBatch.Clear();
                                sqlEntityBatch.Append("BEGIN ");
                                tempCount = 0;
                            }
                        }
                    }
                }
            }
        }
        #endregion method public void SaveAssignMode 保存各车型配置的分配模式
        #region method public void SaveAssignModeViaBaseSeries 维护车型分配模式->车辆配置管理->选中车型的分配模式
        /// <summary>
        /// 维护车型分配模式->车辆配置管理->选中车型的分配模式
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="queryDict">一般逻辑类统一参数</param>
        /// in  #DISTRIBUTE_MODE#, #CAR_CONFIG_ID#,
        public void SaveAssignModeViaBaseSeries(DbTransaction tran, IDictionary<string, string> queryDict)
        {
            // Saves the mode of one configuration: it updates the enabled mode row if there is
            // one, otherwise it inserts one.
            if (!queryDict.ContainsKey("CAR_CONFIG_ID") || string.IsNullOrEmpty(queryDict["CAR_CONFIG_ID"]))
            {
                throw new DataAccessException("车型配置ID不存在");
            }
            IDictionary<string, string> dicParam = new Dictionary<string, string>();
            StringBuilder varSql = new StringBuilder();
            // Looks up the enabled mode row for this configuration; the result decides between the
            // update branch and the insert branch.
            varSql.Append("SELECT A.CARCONFIG_DISMODE_ID,A.DISTRIBUTE_MODE,A.UPDATE_CONTROL_ID FROM T_VE_DB_CARCONFIG_DISMODE A WHERE A.IS_ENABLE='1' AND A.CAR_CONFIG_ID = @CAR_CONFIG_ID ");
            dicParam.Add("CAR_CONFIG_ID", queryDict["CAR_CONFIG_ID"]);
            // This lookup is run through DBVairable with queryDict's UNIQUE_FLAG value rather than
            // with the tran argument.
            DataTable dt = DBVairable.QueryDataByVairable(varSql.ToString(), dicParam, queryDict[StaticConstant.UNIQUE_FLAG].ToString());
            // When a row exists, the update needs both its primary key and its current
            // UPDATE_CONTROL_ID, and the caller must supply them.
            if (dt != null && dt.Rows.Count > 0) //记录存在
            {
                // Both keys are required here because the update at the end matches on
                // CARCONFIG_DISMODE_ID and UPDATE_CONTROL_ID together.
                if (!queryDict.ContainsKey("CARCONFIG_DISMODE_ID") || string.IsNullOrEmpty(queryDict["CARCONFIG_DISMODE_ID"]))
                {
                    throw new DataAccessException("CARCONFIG_DISMODE_ID参数不存在");
                }
                if (!queryDict.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(queryDict["UPDATE_CONTROL_ID"]))
                {
                    throw new DataAccessException("UPDATE_CONTROL_ID参数不存在");
                }
                // The stored mode from the first returned row is compared with the requested one.
                // Only "1"→"0" and "0"→"1" touch purchase orders; every other pair, including no
                // change, goes straight to the mode update.
                var distributeModeSrc = dt.Rows[0]["DISTRIBUTE_MODE"].ToString();
                var distributeModeDst = queryDict["DISTRIBUTE_MODE"].ToString();
                // For "1"→"0", purchase order detail lines with status 310, 400 or 350, for this
                // configuration and for an order type/brand row that is enabled with
                // IS_BATCH_STATUS = '1', are handled in two groups chosen by REJECT_SET.
                if (distributeModeSrc == "1"
                    && distributeModeDst == "0")
                {//1->0
                    //驳回该车型关联的所有采购订单
                    var parser = new SqlQueryParser();
                    // The first group is lines whose order type/brand row has REJECT_SET = '1';
                    // these are fully rejected.
                    parser.Sql(@"SELECT M.PUR_ORDER_ID,
                               D.PUR_ORDER_D_ID,
                               D.END_CAUSE,
                               D.UPDATE_CONTROL_ID,
                               M.UPDATE_CONTROL_ID UPDATE_CONTROL_ID_M,
                               D.PUR_ORDER_D_CODE
                          FROM T_VE_BU_PUR_ORDER        M,
                               T_VE_BU_PUR_ORDER_D      D,
                               T_VE_DB_ORDER_TYPE_BRAND OTB
                         WHERE M.PUR_ORDER_ID = D.PUR_ORDER_ID
                           AND OTB.ORDER_TYPE_ID = M.PURCHASE_ORDER_TYPE_ID
                           AND OTB.IS_BATCH_STATUS = '1'
                           AND D.PUR_STATUS IN ('310', '400', '350')
                           AND OTB.IS_ENABLE = '1'
                           AND OTB.REJECT_SET = '1'
                           AND D.CAR_BRAND_CODE = OTB.CAR_BRAND_CODE
                        ");
                    // Limits the lines to the configuration being changed; the value comes from
                    // queryDict's CAR_CONFIG_ID.
                    parser.Sql("CAR_CONFIG_ID", "AND D.CAR_CONFIG_ID =@CAR_CONFIG_ID");
                    // This query is called without tran, while the later purchase order queries
                    // pass it.
                    var dtResultTemp = parser.Query(queryDict);
                    if (dtResultTemp.Rows.Count > 0)
                    {
                        // One DPurchaseOrder instance serves all the lines; each call gets its own
                        // parameter dictionary.
                        DPurchaseOrder dPurchaseOrder = new DPurchaseOrder();
                        foreach (DataRow row in dtResultTemp.Rows)
                        {
                            var dicTemp = new Dictionary<string, string>();
                            dicTemp["USER_ID"] = queryDict["USER_ID"].ToString();
                            // Each rejection gets a new GUID as its UNIQUE_FLAG, so the calls do
                            // not share that value.
                            dicTemp[StaticConstant.UNIQUE_FLAG] = StringHelper.GetGUID();
                            dicTemp["PUR_ORDER_ID"] = row["PUR_ORDER_ID"].ToString();
                            dicTemp["PUR_ORDER_D_ID"] = row["PUR_ORDER_D_ID"].ToString();
                            // Every line rejected here gets END_CAUSE "10" whatever END_CAUSE it
                            // had before; the read END_CAUSE column is not passed on.
                            dicTemp["END_CAUSE"] = "10";
                            dicTemp["UPDATE_CONTROL_ID"] = row["UPDATE_CONTROL_ID"].ToString();
                            dicTemp["UPDATE_CONTROL_ID_M"] = row["UPDATE_CONTROL_ID_M"].ToString();
                            dicTemp["PUR_ORDER_D_CODE"] = row["PUR_ORDER_D_CODE"].ToString();
                            // Both detail and header UPDATE_CONTROL_IDs are passed so that
                            // RejectPurchaseOrderAll can match the versions that were just read.
                            dPurchaseOrder.RejectPurchaseOrderAll(tran, dicTemp);
                        }
                    }

                    //驳回该车型关联的所有采购订单，不生成适销决定单数据
                    parser = new SqlQueryParser();
                    // The second group is lines whose order type/brand row has REJECT_SET null or
                    // '0'. These are not rejected; they are set to status 450.
                    parser.Sql(@"SELECT M.PUR_ORDER_ID,
                               D.PUR_ORDER_D_ID,
                               D.END_CAUSE,
                               D.UPDATE_CONTROL_ID,
                               M.UPDATE_CONTROL_ID UPDATE_CONTROL_ID_M,
                               D.PUR_ORDER_D_CODE
                          FROM T_VE_BU_PUR_ORDER        M,
                               T_VE_BU_PUR_ORDER_D      D,
                               T_VE_DB_ORDER_TYPE_BRAND OTB
                         WHERE M.PUR_ORDER_ID = D.PUR_ORDER_ID
                           AND OTB.ORDER_TYPE_ID = M.PURCHASE_ORDER_TYPE_ID
                           AND OTB.IS_BATCH_STATUS = '1'
                           AND D.PUR_STATUS IN ('310', '400', '350')
                           AND OTB.IS_ENABLE = '1'
                           AND NVL(OTB.REJECT_SET,0) = '0'
                           AND D.CAR_BRAND_CODE = OTB.CAR_BRAND_CODE
                        ");
                    parser.Sql("CAR_CONFIG_ID", "AND D.CAR_CONFIG_ID =@CAR_CONFIG_ID");
                    // Runs inside tran, so the status changes below see and join the caller's
                    // transaction.
                    var dtResult = parser.Query(queryDict, tran);
                    if (dtResult.Rows.Count > 0)
                    {
                        foreach (DataRow row in dtResult.Rows)
                        {
                            var dicTemp = new Dictionary<string, string>();
                            dicTemp["USER_ID"] = queryDict["USER_ID"].ToString();
                            dicTemp["PUR_ORDER_D_ID"] = row["PUR_ORDER_D_ID"].ToString();
                            dicTemp["UPDATE_CONTROL_ID"] = row["UPDATE_CONTROL_ID"].ToString();
                            // Moves the line to status 450 and saves its old status in
                            // PRE_PUR_STATUS; in SQL the right side of SET reads the row before
                            // the update, so PRE_PUR_STATUS gets the old value and not 450. The
                            // UPDATE_CONTROL_ID match means a line changed since the read is not
                            // updated, and a new SYS_GUID replaces the token.
                            var succ = SqlQueryParser.Update(@"   UPDATE T_VE_BU_PUR_ORDER_D D
                    SET D.PUR_STATUS        = '450',
                        D.PRE_PUR_STATUS=D.PUR_STATUS,
                        D.MODIFIER          = @USER_ID,
                        D.LAST_UPDATED_DATE = SYSDATE,
                        D.UPDATE_CONTROL_ID = SYS_GUID()
                  WHERE D.PUR_ORDER_D_ID = @PUR_ORDER_D_ID
                    AND D.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID",
                            dicTemp, tran, "USER_ID", "PUR_ORDER_D_ID", "UPDATE_CONTROL_ID");
                        }
                    }
                }
                else if (distributeModeSrc == "0"
               && distributeModeDst == "1")
                {//0->1
                    //恢复驳回的采购订单
                    var parser = new SqlQueryParser();
                    // For "0"→"1", lines of this configuration in status 450, under an enabled
                    // batch order type/brand row of any REJECT_SET, are restored.
                    parser.Sql(@"SELECT M.PUR_ORDER_ID,
                               D.PUR_ORDER_D_ID,
                               D.END_CAUSE,
                               D.UPDATE_CONTROL_ID,
                               M.UPDATE_CONTROL_ID UPDATE_CONTROL_ID_M,
                               D.PUR_ORDER_D_CODE
                          FROM T_VE_BU_PUR_ORDER        M,
                               T_VE_BU_PUR_ORDER_D      D,
                               T_VE_DB_ORDER_TYPE_BRAND OTB
                         WHERE M.PUR_ORDER_ID = D.PUR_ORDER_ID
                           AND OTB.ORDER_TYPE_ID = M.PURCHASE_ORDER_TYPE_ID
                           AND OTB.IS_BATCH_STATUS = '1'
                           AND D.PUR_STATUS IN ('450')
                           AND OTB.IS_ENABLE = '1'
                           AND D.CAR_BRAND_CODE = OTB.CAR_BRAND_CODE
                        ");
                    // The same configuration filter as in the "1"→"0" branch, bound from
                    // queryDict.
                    parser.Sql("CAR_CONFIG_ID", "AND D.CAR_CONFIG_ID =@CAR_CONFIG_ID");
                    var dtResult = parser.Query(queryDict, tran);
                    if (dtResult.Rows.Count > 0)
                    {
                        foreach (DataRow row in dtResult.Rows)
                        {
                            var dicTemp = new Dictionary<string, string>();
                            dicTemp["USER_ID"] = queryDict["USER_ID"].ToString();
                            dicTemp["PUR_ORDER_D_ID"] = row["PUR_ORDER_D_ID"].ToString();
                            dicTemp["UPDATE_CONTROL_ID"] = row["UPDATE_CONTROL_ID"].ToString();
                            // Reverses the 450 move: PUR_STATUS gets PRE_PUR_STATUS back and
                            // PRE_PUR_STATUS becomes '450'. A line with status 400 before the
                            // "1"→"0" change returns to 400. The UPDATE_CONTROL_ID check and
                            // renewal work as in the suspend update.
                            var succ = SqlQueryParser.Update(@"   UPDATE T_VE_BU_PUR_ORDER_D D
                    SET D.PUR_STATUS        = D.PRE_PUR_STATUS,
                        D.PRE_PUR_STATUS='450',
                        D.MODIFIER          = @USER_ID,
                        D.LAST_UPDATED_DATE = SYSDATE,
                        D.UPDATE_CONTROL_ID = SYS_GUID()
                  WHERE D.PUR_ORDER_D_ID = @PUR_ORDER_D_ID
                    AND D.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID",
                            dicTemp, tran, "USER_ID", "PUR_ORDER_D_ID", "UPDATE_CONTROL_ID");
                        }
                    }
                }
                // The mode row is updated after the purchase order work, for every source/target
                // pair.
                IDictionary<string, string> updateconditionList = new Dictionary<string, string>();
                StringBuilder updatevarSql = new StringBuilder();
                // Optimistic update: it matches on the primary key and the caller's
                // UPDATE_CONTROL_ID, then gives the row a new SYS_GUID token. A stale token
                // matches no row. IS_ENABLE IN('0','1') lets disabled rows match as well.
                updatevarSql.Append(
                                        @"UPDATE  T_VE_DB_CARCONFIG_DISMODE A
                                       SET  
                                     A.MODIFIER=@USER_ID,
                                     A.DISTRIBUTE_MODE=@DISTRIBUTE_MODE,
                                     A.LAST_UPDATED_DATE=SYSDATE,
                                     A.UPDATE_CONTROL_ID=SYS_GUID()
                                     WHERE  A.IS_ENABLE IN('0','1') AND A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID 
                                     AND A.CARCONFIG_DISMODE_ID=@CARCONFIG_DISMODE_ID"
                                 );
                // Only these four values are bound; DISTRIBUTE_MODE and USER_ID must be present in
                // queryDict, or the indexer fails.
                updateconditionList.Add("CARCONFIG_DISMODE_ID", queryDict["CARCONFIG_DISMODE_ID"]);
                updateconditionList.Add("UPDATE_CONTROL_ID", queryDict["UPDATE_CONTROL_ID"]);
                updateconditionList.Add("DISTRIBUTE_MODE", queryDict["DISTRIBUTE_MODE"]);
                updateconditionList.Add("USER_ID", queryDict["USER_ID"]);
                // Runs through DBVairable with the UNIQUE_FLAG value; the tran argument is not
                // passed here.
                var count = DBVairable.UpdateDataByVairable(updatevarSql.ToString(), updateconditionList, queryDict[StaticConstant.UNIQUE_FLAG].ToString());
            }
            else //记录不存在，需插入数据库
            {
                // No enabled mode row exists for the configuration, so a new one is inserted.
                IDictionary<string, string> conditionList = new Dictionary<string, string>();
                // The new key and creation time are written back into the caller's queryDict, so
                // after the call the caller can read the generated CARCONFIG_DISMODE_ID.
                queryDict["CARCONFIG_DISMODE_ID"] = StringHelper.GetGUID();
                // The creation time is passed as text from DateTime.Now.ToString() and turned back
                // into a date by TO_DATE with the 'YYYY-MM-DD HH24:MI:SS' mask.
                queryDict["CREATED_DATE"] = DateTime.Now.ToString();
                StringBuilder varSql1 = new StringBuilder();
                // The new row starts enabled (IS_ENABLE 1), with the user as both creator and
                // modifier and a fresh SYS_GUID as its concurrency token.
                varSql1.Append(
                                        @"INSERT INTO  T_VE_DB_CARCONFIG_DISMODE
                                     (CARCONFIG_DISMODE_ID,
	                                  CAR_CONFIG_ID,
	                                  DISTRIBUTE_MODE,
	                                  CREATOR,
	                                  CREATED_DATE,
	                                  MODIFIER,
	                                  LAST_UPDATED_DATE,
	                                  IS_ENABLE,
	                                  UPDATE_CONTROL_ID)
                                  VALUES
                                     (@CARCONFIG_DISMODE_ID,
	                                  @CAR_CONFIG_ID,
	                                  @DISTRIBUTE_MODE,
	                                  @USER_ID,
	                                  TO_DATE(@CREATED_DATE,'YYYY-MM-DD HH24:MI:SS'),
	                                  @USER_ID,
	                                  SYSDATE,
	                                  1,
	                                  SYS_GUID())");
                conditionList.Add("CARCONFIG_DISMODE_ID", queryDict["CARCONFIG_DISMODE_ID"]);
                conditionList.Add("CAR_CONFIG_ID", queryDict["CAR_CONFIG_ID"]);
                conditionList.Add("DISTRIBUTE_MODE", queryDict["DISTRIBUTE_MODE"]);
                conditionList.Add("USER_ID", queryDict["USER_ID"]);
                conditionList.Add("CREATED_DATE", queryDict["CREATED_DATE"]);
                // The insert goes through the same DBVairable update call as the existing-row
                // branch.
                var count = DBVairable.UpdateDataByVairable(varSql1.ToString(), conditionList, queryDict[StaticConstant.UNIQUE_FLAG].ToString());
            }
        }
        #endregion method public void SaveAssignModeViaBaseSeries 维护车型分配模式->车辆配置管理->选中车型的分配模式

        #region method public  QueryAssignMode 查询车型配置分配方式
        /// <summary>
        /// 查询车型配置分配方式
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam">需传入参数: CAR_CONFIG_IDS（车型配置参数列表）</param>
        /// <returns></returns>
        public IDictionary<string, object> QueryAssignMode(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // CAR_CONFIG_IDS is required; its format is whatever the configured "查看车型的分配模式"
            // statement expects.
            if (!dicParam.ContainsKey("CAR_CONFIG_IDS") || string.IsNullOrEmpty(dicParam["CAR_CONFIG_IDS"]))
            {
                throw new DataAccessException("车型配置参数列表不存在");
            }
            // The returned dictionary starts from the input parameters, turned into object values,
            // with ASSIGNMODE and a user message added.
            IDictionary<string, object> dicReturn = dicParam.ToObjectDict().DicConstruct();
            string errMsg = "";
            // Runs the configured statement in the given transaction.
            DataTable dt = DBHelper.QueryDataFromConfig($"{strSqlPre}查看车型的分配模式", dicParam, tran);
            // An empty result is stored as a null ASSIGNMODE rather than an empty table;
            // CheckCarAssignModeGroupEqual relies on that null to raise its error.
            if (dt != null && dt.Rows.Count > 0)
            {
                dicReturn.Add("ASSIGNMODE", dt);
                errMsg = "查询分配模式成功";
            }
            else
            {
                dicReturn.Add("ASSIGNMODE", null);
                errMsg = "查询分配模式失败";
            }
            // The message goes under MessageType.用户提醒信息 whether or not rows were found.
            dicReturn[MessageType.用户提醒信息] = errMsg;
            return dicReturn;
        }
        #endregion method public  QueryAssignMode 查询车型配置分配方式

        #region method public  QueryAssignModeToStr 查询车型配置分配方式数据-返回字符串
        /// <summary>
        /// 查询车型配置分配方式数据-返回字符串
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam">
        /// 需传入参数:CAR_CONFIG_ID
        /// </param>
        /// <returns></returns>
        public string QueryAssignModeToStr(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Returns one configuration's mode as text, or an empty string when the scalar query
            // returns null.
            if (!dicParam.ContainsKey("CAR_CONFIG_ID") || string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                throw new DataAccessException("CAR_CONFIG_ID参数不存在");
            }
            // The argument order here is parameters first, then the configured statement key, then
            // the transaction.
            object assignmodeObj = DBHelper.QueryDataToScalar(dicParam, $"{strSqlPre}查看某车型的分配模式2", tran);
            // A null scalar (no row found) turns into string.Empty, which CheckCarAssignModeEqual
            // treats as missing data.
            if (null == assignmodeObj)
            {
                return string.Empty;
            }
            else
            {
                return assignmodeObj.ToString();
            }
        }
        #endregion method public  QueryAssignModeToStr 查询车型配置分配方式数据-返回字符串

        #region method public bool CheckCarAssignModeGroupEqual 检查车型配置分配方式组是否存在不一致
        /// <summary>
        /// 检查车型配置分配方式组是否存在不一致
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter">
        /// CAR_BRAND_CODE:品牌代码
        /// CAR_CONFIG_IDS:选择的车型配置列表，传n[,CAR_CONFIG_ID]*
        /// </param>
        /// <returns></returns>
        public bool CheckCarAssignModeGroupEqual(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // Both the brand and the ID list are required, even though QueryAssignMode itself only
            // checks CAR_CONFIG_IDS.
            if (!dicParameter.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParameter["CAR_BRAND_CODE"])) throw new DataAccessException("CAR_BRAND_CODE参数不存在");
            if (!dicParameter.ContainsKey("CAR_CONFIG_IDS") || string.IsNullOrEmpty(dicParameter["CAR_CONFIG_IDS"])) throw new DataAccessException("CAR_CONFIG_IDS参数不存在");
            // The result stays true unless two rows have different modes, so an empty ASSIGNMODE
            // table also gives true.
            bool rtnBool = true;
            string currAssignMode = string.Empty;
            // All mode rows come from QueryAssignMode; a null ASSIGNMODE means no rows and leads
            // to the exception below.
            IDictionary<string, object> assignmodeInfoDict = QueryAssignMode(tran, dicParameter);
            // The null check on the dictionary comes first, so the ASSIGNMODE lookup is reached
            // only on a non-null dictionary.
            if (assignmodeInfoDict != null && (DataTable)assignmodeInfoDict["ASSIGNMODE"] != null)
            {
                // Each row is compared with the mode held so far; the first difference returns
                // false at once. Modes 1,1,0 give false on the third row.
                foreach (DataRow row in ((DataTable)assignmodeInfoDict["ASSIGNMODE"]).Rows)
                {
                    // An empty mode counts as "not set yet", so the first non-empty mode becomes
                    // the reference; rows "",1,1 give true.
                    if (currAssignMode == string.Empty)
                    {
                        currAssignMode = row["DISTRIBUTE_MODE"].ToString();
                    }
                    else
                    {
                        // Stops at the first differing mode; the rows after it are not read.
                        if (row["DISTRIBUTE_MODE"].ToString() != currAssignMode)
                        {//找到一个和当前比对不一致
                            rtnBool = false;
                            break;
                        }
                        // This branch is reached only when the modes are equal, so reassigning
                        // keeps the same reference value.
                        currAssignMode = row["DISTRIBUTE_MODE"].ToString();
                    }
                }
            }
            else
            {
                // Having no mode data at all is an error rather than a true or false result.
                throw new DataAccessException("找不到车型分配模式数据");
            }
            return rtnBool;
        }
        #endregion method public bool CheckCarAssignModeGroupEqual 检查车型配置分配方式组是否存在不一致

        #region method public bool CheckCarAssignModeEqual 检查车型配置分配方式是否存在不一致
        /// <summary>
        /// 检查车型配置分配方式是否存在不一致
        /// </summary>
        /// <param name="dicParameter">
        /// 需传入参数：
        /// CAR_BRAND_CODE:品牌代码
        /// CAR_CONFIG_ID:原车型配置ID
        /// RP_CAR_CONFIG_ID:替换车型配置ID
        /// </param>
        /// <returns></returns>
        public bool CheckCarAssignModeEqual(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            if (!dicParameter.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParameter["CAR_BRAND_CODE"])) throw new DataAccessException("CAR_BRAND_CODE参数不存在");
            if (!dicParameter.ContainsKey("CAR_CONFIG_ID") || string.IsNullOrEmpty(dicParameter["CAR_CONFIG_ID"])) throw new DataAccessException("CAR_CONFIG_ID参数不存在");
            if (!dicParameter.ContainsKey("RP_CAR_CONFIG_ID") || string.IsNullOrEmpty(dicParameter["RP_CAR_CONFIG_ID"])) throw new DataAccessException("RP_CAR_CONFIG_ID参数不存在");
            // A copy of the input is made for each lookup so that the original CAR_CONFIG_ID in
            // dicParameter is not overwritten.
            IDictionary<string, string> dicParameterTemp = dicParameter.DicConstruct();
            dicParameterTemp["CAR_BRAND_CODE"] = dicParameter["CAR_BRAND_CODE"];
            dicParameterTemp["CAR_CONFIG_ID"] = dicParameter["CAR_CONFIG_ID"];
            // A new DCarAssign instance is used for both lookups; its only state is the strSqlPre
            // prefix.
            DCarAssign dCarAssign = new DCarAssign();
            // The first lookup reads the original configuration's mode.
            string assignMode = dCarAssign.QueryAssignModeToStr(tran, dicParameterTemp);
            // The original configuration must have a mode; an empty result throws with its ID in
            // the message.
            if (assignMode == string.Empty) throw new DataAccessException($"原车型{dicParameterTemp["CAR_CONFIG_ID"]}车型分配模式数据缺失");
            // A fresh copy is made with CAR_CONFIG_ID replaced by RP_CAR_CONFIG_ID, so the second
            // lookup reads the replacement's mode.
            dicParameterTemp = dicParameter.DicConstruct();
            dicParameterTemp["CAR_BRAND_CODE"] = dicParameter["CAR_BRAND_CODE"];
            dicParameterTemp["CAR_CONFIG_ID"] = dicParameter["RP_CAR_CONFIG_ID"];
            // A replacement with no mode comes back as string.Empty and is not rejected here.
            var assignMode2 = dCarAssign.QueryAssignModeToStr(tran, dicParameterTemp);
            // The comparison is plain string equality. Original "1" and replacement "1" give true.
            // Original "1" and a replacement with no mode ("") give false.
            if (assignMode.Equals(assignMode2))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion method public bool CheckCarAssignModeEqual 检查车型配置分配方式是否存在不一致

        #endregion method --类方法--

        #region method DCarAssingd 变量设置，sqlqpare.xml 配置信息加载

        /// <summary>
        /// sqlqpare.xml 配置节点 头部信息
        /// </summary>
        readonly string strSqlPre = "CYVATRA/整车管理/基础数据/车辆分配/车型配置分配模式/";


        #endregion method

        #region method --查询分配模式--
        /// <summary>
        /// 查询分配模式
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryAssignModel(IDictionary<string, string> dicParam)
        {
            // Lists the enabled values of lookup type VE0016 as CODE/NAME pairs; this is the same
            // lookup type QueryAssignModeSetting joins for DISTRIBUTE_MODE_NAME.
            SqlQueryParser parser = new SqlQueryParser();
            // The SQL has no placeholders, so dicParam adds no conditions.
            parser.Sql(@"SELECT C.LOOKUP_VALUE_CODE CODE, C.LOOKUP_VALUE_NAME NAME 
                        FROM  T_CYVATRA_LOOKUP_VALUE C 
                        WHERE  C.LOOKUP_TYPE_CODE = 'VE0016'  
                               AND C.IS_ENABLE = '1' 
                        ");
            // Runs without a transaction argument.
            DataTable dt = parser.Query(dicParam);
            return dt;
        }
        #endregion method

        #region method --查询分配模式设置--
        /// <summary>
        /// 查询分配模式设置
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryAssignModeSetting(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Builds the SQL and its bound values step by step; each filter is added only when its
            // key is present and non-empty.
            StringBuilder varSql = new StringBuilder();
            // LEFT JOINs keep configurations that have no enabled mode row, with null
            // DISTRIBUTE_MODE, token and key. The lookup join takes the mode's name from type
            // VE0016.
            varSql.Append(
                         @"SELECT 0 IS_SELECTED,A.CAR_BRAND_CODE,A.CAR_BRAND_CN ,A.BASE_SERIES_ID,
                         A.BASE_CAR_SERIES_CNCODE,
                         A.CAR_SERIES_ID, 
                         A.CAR_SERIES_CNCODE,
                         A.CAR_CONFIG_ID,
                         A.CAR_CONFIG_CN,
                         A.CAR_CONFIG_CODE,
                         A.SMALL_CAR_TYPE_ID,
                         A.SMALL_CAR_TYPE_CODE,
                         A.SMALL_CAR_TYPE_CN,
                         B.DISTRIBUTE_MODE,
                         C.LOOKUP_VALUE_NAME AS DISTRIBUTE_MODE_NAME,
                         A.SUPPLY_STATUS,
                         B.UPDATE_CONTROL_ID,
                         B.CARCONFIG_DISMODE_ID
                    FROM V_VE_BASE_CARTYPECONFIG A
                    LEFT JOIN T_VE_DB_CARCONFIG_DISMODE B ON A.CAR_CONFIG_ID =
                                                             B.CAR_CONFIG_ID
                                                         AND B.IS_ENABLE = '1'
                    LEFT JOIN T_CYVATRA_LOOKUP_VALUE C ON B.DISTRIBUTE_MODE = C.LOOKUP_VALUE_CODE
                                                  AND C.LOOKUP_TYPE_CODE = 'VE0016'
                                                  AND C.IS_ENABLE = '1'                       
                  WHERE 1=1");
            // conditionList holds only the values whose placeholders were appended, so the SQL and
            // its parameters stay in step.
            IDictionary<string, string> conditionList = new Dictionary<string, string>();
            if (dicParam.ContainsKey("IS_ENABLE") && !string.IsNullOrEmpty(dicParam["IS_ENABLE"]))
            {
                varSql.Append(" AND A.IS_ENABLE = @IS_ENABLE");
                conditionList.Add("IS_ENABLE", dicParam["IS_ENABLE"]);

            }
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                varSql.Append(" AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE");
                conditionList.Add("CAR_BRAND_CODE", dicParam["CAR_BRAND_CODE"]);
            }
            // Each ID in the comma-separated list gets its own bind parameter instead of being put
            // into the SQL text.
            if (dicParam.ContainsKey("CAR_CONFIG_IDS") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_IDS"]))
            {
                // Splitting on commas gives one entry per ID. An empty entry between two commas
                // still becomes a parameter with an empty value.
                string[] arrCarConfigIds = dicParam["CAR_CONFIG_IDS"].Split(',');
                List<string> idParamNames = new List<string>();
                for (int i = 0; i < arrCarConfigIds.Length; i++)
                {
                    // Names are padded to four digits, so index 7 becomes IN_CAR_CONFIG_ID0007.
                    string paramName = "IN_CAR_CONFIG_ID" + i.ToString("D4");
                    idParamNames.Add("@" + paramName);
                    // Spaces, then single quotes, are trimmed from each value, so "'A', B" binds A
                    // and B.
                    conditionList.Add(paramName, arrCarConfigIds[i].Trim().Trim('\''));
                }
                // For two IDs the clause reads " AND A.CAR_CONFIG_ID in
                // (@IN_CAR_CONFIG_ID0000,@IN_CAR_CONFIG_ID0001)".
                varSql.Append(" AND A.CAR_CONFIG_ID in (" + string.Join(",", idParamNames) + ")");
            }
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                varSql.Append(" AND A.CAR_CONFIG_ID =@CAR_CONFIG_ID");
                conditionList.Add("CAR_CONFIG_ID", dicParam["CAR_CONFIG_ID"]);
            }
            // The whole DISTRIBUTE_MODES value is bound as one parameter inside the IN list; it is
            // not split into separate values here.
            if (dicParam.ContainsKey("DISTRIBUTE_MODES") && !string.IsNullOrEmpty(dicParam["DISTRIBUTE_MODES"]))
            {
                // The IN list takes this one bound value.
                varSql.Append(" AND B.DISTRIBUTE_MODE in (@DISTRIBUTE_MODES)");
                conditionList.Add("DISTRIBUTE_MODES", dicParam["DISTRIBUTE_MODES"]);
            }
            if (dicParam.ContainsKey("SMALL_CAR_TYPE_IDS") && !string.IsNullOrEmpty(dicParam["SMALL_CAR_TYPE_IDS"]))
            {
                varSql.Append(" AND A.SMALL_CAR_TYPE_ID in (@SMALL_CAR_TYPE_IDS)");
                conditionList.Add("SMALL_CAR_TYPE_IDS", dicParam["SMALL_CAR_TYPE_IDS"]);
            }
            // The LIKE filters bind the caller's text as given; any wildcards must already be in
            // the value.
            if (dicParam.ContainsKey("SMALL_CAR_TYPE_CODE") && !string.IsNullOrEmpty(dicParam["SMALL_CAR_TYPE_CODE"]))
            {
                varSql.Append(" AND A.SMALL_CAR_TYPE_CODE LIKE @SMALL_CAR_TYPE_CODE");
                conditionList.Add("SMALL_CAR_TYPE_CODE", dicParam["SMALL_CAR_TYPE_CODE"]);
            }
            if (dicParam.ContainsKey("CAR_CONFIG_CODE") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_CODE"]))
            {
                varSql.Append(" AND A.CAR_CONFIG_CODE LIKE @CAR_CONFIG_CODE");
                conditionList.Add("CAR_CONFIG_CODE", dicParam["CAR_CONFIG_CODE"]);
            }
            // Orders by brand, series, base series, small type and then configuration order
            // number, so configurations of the same series come out together.
            varSql.Append(@" ORDER BY A.CAR_BRAND_CODE,A.CAR_SERIES_CODE,A.BASE_SERIES_CODE,A.SMALL_CAR_TYPE_CODE,A.CAR_CONFIG_ORDER_NO");
            // UNIQUE_FLAG is read with the indexer, so dicParam must contain it even when no
            // filter is set.
            DataTable dt = DBVairable.QueryDataByVairable(varSql.ToString(), conditionList, dicParam[StaticConstant.UNIQUE_FLAG].ToString());
            return dt;

        }
        #endregion method

    }

}
