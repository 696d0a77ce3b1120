/*
 * Pushes car model configurations to dealers, withdraws them from dealers, and reads a
 * configuration's dealer assignments, all through the T_VE_DB_VE_ORG_CAR_CONFIG table. Both write
 * methods take a comma-separated dealer list and a comma-separated configuration list, expand and
 * de-duplicate the dealers, then work one dealer at a time inside the caller's transaction. Before
 * each change, the dealer's current assignment rows are copied into T_VE_DB_VE_ORG_CAR_CONFIG_LOG.
 * New dealer rows are cloned from rows held by the 'HOST' dealer. A zero-row result raises
 * ConcurrencyException, which stops the whole call. ProductInfoTransferToDlr calls
 * ExistCAR_CONFIG_SET to find which requested configurations a dealer already has.
 */
namespace EVRILIO.DataAccess.Vehicle.Car
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Linq;
    using EVRILIO.Tools;
    using VELTALIX.TEC.Data.Data2;

    /// <summary>
    /// 车辆产品资料管理
    /// </summary>
    public partial class DProduct
    {
        #region 规则
        /// <summary>
        /// 产品信息传递到经销商
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public IDictionary<string, object> ProductInfoTransferToDlr(DbTransaction tran, IDictionary<string, object> dicData)
        {
            // The result starts as success with an empty message, and the loop below overwrites
            // it, so it is returned unchanged when no dealer is processed.
            IDictionary<string, object> value = new Dictionary<string, object>();
            value[MessageType.消息返回标记] = "1";
            value[MessageType.用户提醒信息] = "";
            // Only the brand is checked here; CAR_CONFIG_ID and USER_ID are read later with
            // ToString, so a null value there fails inside the dealer loop.
            if (string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"].ToString()))
            {
                throw new DataAccessException("传入参数CAR_BRAND_CODE为空！");
            }
            // Holds the distinct, non-empty dealer IDs to process, in first-seen order.
            IList<string> Alls = new List<string>();
            SqlQueryParser SqlQueryParser = new SqlQueryParser();
            // With no DLR_ID given, every enabled dealer of the brand is targeted; otherwise only
            // the listed dealers are.
            if (!dicData.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicData["DLR_ID"].ToString()))
            {
                SqlQueryParser = new SqlQueryParser();
                SqlQueryParser.Sql(@"SELECT A.DLR_ID /*专营店ID*/
                    FROM T_MDM_ORG_DLR A
                    WHERE 1=1
                    AND A.DLR_CODE<> 'PV'
                    AND A.IS_ENABLE = '1'
                    AND A.COMP_TYPE='D'");
                // The brand filter is passed with the parameter it uses, so the dealer list is
                // limited to the brand checked above.
                SqlQueryParser.Sql("CAR_BRAND_CODE", "  AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE");
                DataTable dt = SqlQueryParser.Query(dicData);
                foreach (DataRow dr in dt.Rows)
                {
                    // Blank IDs and repeats from the query are skipped, so each dealer is
                    // processed once.
                    if (dr["DLR_ID"].ToString() != "" && !Alls.Contains(dr["DLR_ID"].ToString()))
                        Alls.Add(dr["DLR_ID"].ToString());
                }
            }
            else
            {
                // Single quotes are stripped before splitting, so "'D1','D2',D1" becomes D1,D2,D1
                // and then the list D1, D2.
                string ALL_DLR_ID = dicData["DLR_ID"].ToString().Replace("'", "");//经销商id
                string[] sArray = ALL_DLR_ID.Split(',');
                foreach (string DLR_ID in sArray)
                {
                    // StaticConstant.MAIN_ID is dropped from an explicit list so the main record
                    // is never processed as a receiving dealer.
                    if (DLR_ID != "" && !Alls.Contains(DLR_ID) && !DLR_ID.Equals(StaticConstant.MAIN_ID))
                        Alls.Add(DLR_ID);
                }
            }
            // Each dealer gets its own pass; an exception in one pass aborts all later dealers and
            // leaves earlier writes to the caller's transaction.
            for (int j = 0; j < Alls.Count; j++)
            {
                // A fresh parameter set per dealer is needed because CAR_CONFIG_ID is narrowed
                // further down; reusing it would carry one dealer's remaining list into the next.
                IDictionary<string, string> dicParam = new Dictionary<string, string>();
                dicParam.Add(new KeyValuePair<string, string>("CAR_CONFIG_ID", dicData["CAR_CONFIG_ID"].ToString()));
                dicParam.Add(new KeyValuePair<string, string>("DLR_ID", Alls[j].ToString()));
                dicParam.Add(new KeyValuePair<string, string>("HOSTDLR_ID", StaticConstant.MAIN_ID));
                dicParam.Add(new KeyValuePair<string, string>("USER_ID", dicData["USER_ID"].ToString()));
                dicParam.Add(new KeyValuePair<string, string>("CAR_BRAND_CODE", dicData["CAR_BRAND_CODE"].ToString()));
                IList<string> list = new List<string>();
                SqlQueryParser queryExist = new SqlQueryParser();
                // Each requested configuration needs a 'HOST' row, because the final INSERT…SELECT
                // copies from those rows and finds nothing to copy without them.
                foreach (string CarID in dicParam["CAR_CONFIG_ID"].Split(','))
                {
                    queryExist.Clear();
                    queryExist.Sql(@"SELECT ORG_CAR_CONFIG_ID FROM T_VE_DB_VE_ORG_CAR_CONFIG WHERE 1=1    
                                         AND IS_ENABLE IN ('1','0') AND DLR_ID='HOST' ");
                    queryExist.Sql("CAR_BRAND_CODE", " AND CAR_BRAND_CODE=@CAR_BRAND_CODE");
                    queryExist.Sql("AND CAR_CONFIG_ID=" + QuoteInList(CarID));
                    DataTable dtExist = queryExist.Query(dicParam, tran);
                    // No 'HOST' row exists for this configuration and brand, enabled or disabled,
                    // so one is created with a new GUID and 'system' as creator and modifier.
                    // Later dealers in the same transaction then find it and skip this insert.
                    if (dtExist.Rows.Count == 0)
                    {
                        queryExist.Clear();
                        queryExist.Sql(@"INSERT INTO T_VE_DB_VE_ORG_CAR_CONFIG
  (ORG_CAR_CONFIG_ID /*车型配置网点关系ID*/,
   CAR_CONFIG_ID /*车型配置ID*/,
   DLR_ID /*专营店ID*/,
   CAR_BRAND_CODE /*品牌编码*/,
   CREATOR /*创建人*/,
   MODIFIER /*最后更新人员*/)
values
(");
                        queryExist.Sql("'" + StringHelper.GetGUID() + "',");
                        queryExist.Sql(QuoteInList(CarID) + ",");
                        queryExist.Sql("'HOST',");
                        queryExist.Sql("CAR_BRAND_CODE", "@CAR_BRAND_CODE ,");
                        queryExist.Sql("'system', 'system'");
                        queryExist.Sql(")");
                        queryExist.Update(dicParam, tran);
                    }
                }
                // With an empty configuration list there is nothing to log, re-enable or copy, so
                // the dealer is skipped.
                if (!string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
                {
                    SqlQueryParser query = new SqlQueryParser();
                    // Copies each existing row this dealer holds for the requested configurations
                    // into the log, stamped with the current user, SYSDATE, IS_ENABLE '1' and
                    // IS_CAN_SALE '1'. This happens before the state change below.
                    query.Sql(@"INSERT INTO T_VE_DB_VE_ORG_CAR_CONFIG_LOG (
                        ORG_CAR_CONFIG_ID /*车型配置网点关系ID*/,
                        CAR_CONFIG_ID /*车型配置ID*/,
                        DLR_ID /*专营店ID*/,
                        CAR_BRAND_CODE /*品牌编码*/,
                        CREATOR /*创建人*/,
                        CREATED_DATE /*创建时间*/,
                        MODIFIER /*最后更新人员*/,
                        LAST_UPDATED_DATE /*最后更新时间*/,
                        IS_ENABLE /*是否可用*/,
                        UPDATE_CONTROL_ID /*并发控制字段*/,
                        IS_CAN_SALE /*是否在销状态*/
                        )
                        SELECT
                        SYS_GUID() /*车型配置网点关系ID*/,
                        CAR_CONFIG_ID /*车型配置ID*/,");
                    query.Sql("DLR_ID", "     @DLR_ID /*专营店ID*/,");
                    query.Sql("CAR_BRAND_CODE", "     @CAR_BRAND_CODE /*品牌编码*/,");
                    query.Sql("USER_ID", "     @USER_ID /*创建人*/,");
                    query.Sql(@"     SYSDATE /*创建时间*/,");
                    query.Sql("USER_ID", "     @USER_ID /*最后更新人员*/,");
                    query.Sql(@"     SYSDATE /*最后更新时间*/,
                        '1' /*是否可用*/,
                        SYS_GUID() /*并发控制字段*/,
                        '1' /*是否在销状态*/
                        FROM T_VE_DB_VE_ORG_CAR_CONFIG A
                        WHERE 1=1");
                    query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"].ToString(), "A.CAR_CONFIG_ID", 600));
                    query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(), "A.DLR_ID", 600));
                    // Excluding the main dealer keeps its own rows out of the log.
                    query.Sql("HOSTDLR_ID", "    AND A.DLR_ID <> @HOSTDLR_ID");
                    query.Sql("CAR_BRAND_CODE", "    AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE");
                    query.Update(dicParam, tran);

                    IDictionary<string, string> dicParamQuery = new Dictionary<string, string>();
                    dicParamQuery["DLR_ID"] = Alls[j].ToString();
                    dicParamQuery["CAR_CONFIG_ID"] = dicParam["CAR_CONFIG_ID"].ToString();
                    dicParamQuery["USER_ID"] = dicParam["USER_ID"].ToString();
                    dicParamQuery["CAR_BRAND_CODE"] = dicParam["CAR_BRAND_CODE"].ToString();
                    // Gets one comma-joined string of the requested configurations this dealer
                    // already has rows for, in any enabled state.
                    DataTable dt = ExistCAR_CONFIG_SET(dicParamQuery, tran);
                    IList<string> CAR_CONFIG_ID_Cancel = new List<string>();
                    if (dt.Rows.Count > 0)
                    {
                        // Existing rows for this dealer and the requested configurations are
                        // switched back to enabled instead of being inserted again.
                        int count = SqlQueryParser.Update(@"UPDATE T_VE_DB_VE_ORG_CAR_CONFIG G
              SET G.IS_ENABLE='1',
                  G.LAST_UPDATED_DATE=SYSDATE,
                  G.MODIFIER =@USER_ID
              WHERE G.DLR_ID=@DLR_ID" + StringHelper.GetQueryConditionUseOr(dicParamQuery["CAR_CONFIG_ID"].ToString(), "G.CAR_CONFIG_ID", 600), dicParamQuery, tran, new string[] { "DLR_ID", "USER_ID" });
                        // Turns the joined list into quoted items, for example C1,C3 becomes
                        // 'C1','C3' and then the items 'C1' and 'C3', quotes included.
                        string config = string.Format("'{0}'", dt.Rows[0][0].ToString().Replace(",", "','"));
                        CAR_CONFIG_ID_Cancel = config.Split(',').ToList();
                    }
                    List<string> LI = dicParam["CAR_CONFIG_ID"].Split(',').ToList();
                    // Removes every requested ID equal to an item of the list above. After a
                    // removal, i is decremented so the element that moved into slot i is checked
                    // next, and break stops comparing the removed value.
                    for (int i = 0; i < LI.Count; i++)
                    {
                        foreach (string s in CAR_CONFIG_ID_Cancel)
                        {
                            if (LI[i] == s)
                            {
                                LI.Remove(LI[i]);
                                i--;
                                break;
                            }
                        }
                    }
                    // From here dicParam holds only the configurations still to be inserted for
                    // this dealer.
                    dicParam["CAR_CONFIG_ID"] = string.Join(",", LI);
                    value[MessageType.消息返回标记] = "1";
                    value[MessageType.用户提醒信息] = "传递车型产品资料成功！";
                    // When every requested configuration was already present, no insert runs and
                    // the success message stands.
                    if (LI.Count > 0)
                    {
                        SqlQueryParser query2 = new SqlQueryParser();
                        query2.Sql(@"INSERT INTO T_VE_DB_VE_ORG_CAR_CONFIG (
                        ORG_CAR_CONFIG_ID /*车型配置网点关系ID*/,
                        CAR_CONFIG_ID /*车型配置ID*/,
                        DLR_ID /*专营店ID*/,
                        CAR_BRAND_CODE /*品牌编码*/,
                        CREATOR /*创建人*/,
                        CREATED_DATE /*创建时间*/,
                        MODIFIER /*最后更新人员*/,
                        LAST_UPDATED_DATE /*最后更新时间*/,
                        IS_ENABLE /*是否可用*/,
                        UPDATE_CONTROL_ID /*并发控制字段*/ 
                        )
                        SELECT
                        SYS_GUID() /*车型配置网点关系ID*/,
                        CAR_CONFIG_ID /*车型配置ID*/,");
                        query2.Sql("DLR_ID", "    @DLR_ID /*专营店ID*/,");
                        // The brand is read from the copied 'HOST' row rather than bound from the
                        // parameter, so the new row inherits it.
                        query2.Sql("    CAR_BRAND_CODE /*品牌编码*/,");
                        query2.Sql("USER_ID", "    @USER_ID /*创建人*/,");
                        query2.Sql(@"    SYSDATE /*创建时间*/,");
                        query2.Sql("USER_ID", "    @USER_ID /*最后更新人员*/,");
                        query2.Sql(@"    SYSDATE /*最后更新时间*/,
                        '1' /*是否可用*/,
                        SYS_GUID() /*并发控制字段*/ 
                        FROM T_VE_DB_VE_ORG_CAR_CONFIG A
                        WHERE 1=1");
                        query2.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"].ToString(), "A.CAR_CONFIG_ID", 600));
                        query2.Sql("HOSTDLR_ID", "    AND A.DLR_ID=@HOSTDLR_ID");
                        query2.Sql("CAR_BRAND_CODE", "    AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE");
                        query2.Sql(" AND A.IS_ENABLE IN ('1','0') ");
                        int Successdat = query2.Update(dicParam, tran);
                        // Zero inserted rows means no host row matched the remaining
                        // configurations. The exception ends the method, so the caller never
                        // receives the failure flags set on this dictionary.
                        if (!(Successdat > 0))
                        {
                            value[MessageType.消息返回标记] = "0";
                            value[MessageType.用户提醒信息] = "传递车型产品资料失败！";
                            throw new ConcurrencyException("传递车型产品资料失败！");
                        }
                        value[MessageType.消息返回标记] = "1";
                        value[MessageType.用户提醒信息] = "传递车型产品资料成功！";
                    }
                }
            }
            // The message reflects the last dealer processed; earlier dealers' messages are
            // overwritten.
            return value;
        }
        /// <summary>
        /// 查询重复设置的车型配置ID
        /// </summary>
        /// <param name="dicParam"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
        public DataTable ExistCAR_CONFIG_SET(IDictionary<string, string> dicParam, DbTransaction tran)
        {
            SqlQueryParser query = new SqlQueryParser();
            // WM_CONCAT is Oracle's aggregate that joins values with commas, so the match comes
            // back as one string such as C1,C3 rather than one row per configuration.
            query.Sql(@"SELECT WMSYS.WM_CONCAT(G.CAR_CONFIG_ID) CAR_CONFIG_IDS
                          FROM T_VE_DB_VE_ORG_CAR_CONFIG G
                         WHERE 1 = 1
                        ");
            query.Sql("DLR_ID", "   AND G.DLR_ID = @DLR_ID");
            // Without a configuration list, every configuration the dealer has for the brand is
            // joined.
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"].ToString()))
            {
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"].ToString(), "G.CAR_CONFIG_ID", 600));
            }
            query.Sql("CAR_BRAND_CODE", "   AND G.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            // Grouping by brand yields one row per brand and no row when nothing matches, which is
            // why the caller checks Rows.Count before reading row 0.
            query.Sql("  group by g.car_brand_code");
            return query.Query(dicParam, tran);
        }

        /// <summary>
        /// 取消专营店授权
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public IDictionary<string, object> ProductRepealDLR(DbTransaction tran, IDictionary<string, object> dicData)
        {
            IDictionary<string, object> value = new Dictionary<string, object>();
            value[MessageType.消息返回标记] = "1";
            value[MessageType.用户提醒信息] = "";
            // Both brand and dealer are required here, because withdrawal has no "all dealers"
            // mode.
            if (string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"].ToString()))
            {
                throw new DataAccessException("传入参数CAR_BRAND_CODE为空！");
            }
            if (string.IsNullOrEmpty(dicData["DLR_ID"].ToString()))
            {
                throw new DataAccessException("传入参数DLR_ID为空！");
            }
            // Builds the dealer list the same way as the transfer method: quotes removed, blanks,
            // repeats and StaticConstant.MAIN_ID dropped.
            IList<string> Alls = new List<string>();
            string ALL_DLR_ID = dicData["DLR_ID"].ToString().Replace("'", "");//经销商id
            string[] sArray = ALL_DLR_ID.Split(',');
            foreach (string DLR_ID in sArray)
            {
                if (DLR_ID != "" && !Alls.Contains(DLR_ID) && !DLR_ID.Equals(StaticConstant.MAIN_ID))
                    Alls.Add(DLR_ID);
            }
            // Collects dealers skipped because of open orders, with their short name and the
            // counts of sale-order lines (SN) and purchase-order lines (PN).
            DataTable OutTable = new DataTable();
            OutTable.Columns.Add("DLR_ID");
            OutTable.Columns.Add("DLR_NAME");
            OutTable.Columns.Add("SN");
            OutTable.Columns.Add("PN");
            // Counts dealers whose assignment was actually disabled.
            int successDLR = 0;
            for (int j = 0; j < Alls.Count; j++)
            {
                IDictionary<string, string> dicParam = new Dictionary<string, string>();
                dicParam.Add(new KeyValuePair<string, string>("CAR_CONFIG_ID", dicData["CAR_CONFIG_ID"].ToString()));
                dicParam.Add(new KeyValuePair<string, string>("DLR_ID", Alls[j].ToString()));
                dicParam.Add(new KeyValuePair<string, string>("HOSTDLR_ID", StaticConstant.MAIN_ID));
                dicParam.Add(new KeyValuePair<string, string>("USER_ID", dicData["USER_ID"].ToString()));
                dicParam.Add(new KeyValuePair<string, string>("CAR_BRAND_CODE", dicData["CAR_BRAND_CODE"].ToString()));
                // A blank configuration list skips the dealer without counting it or adding it to
                // the output table.
                if (!string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
                {
                    SqlQueryParser query = new SqlQueryParser();
                    query.Clear();
                    // Counts open sale-order lines (enabled order, ABNORMAL_TYPE and
                    // AGENT_DELIVERY_STATE null or 0) and open purchase-order lines (enabled
                    // order, status not C or Z) for this configuration and dealer. The
                    // configuration value has surrounding quotes and spaces trimmed and inner
                    // quotes doubled, so 'C1' becomes C1.
                    query.Sql(string.Format(@"
                    SELECT SUM(T.SN) SN,
                           SUM(T.PN) PN,
                           (SUM(T.SN) + SUM(T.PN)) as N,
                           MAX((SELECT DLR.DLR_SHORT_NAME
                                 FROM VE.T_MDM_ORG_DLR DLR
                                WHERE DLR.DLR_ID = '{1}')) AS DLR_NAME
                      FROM (SELECT COUNT(0) as SN, 0 as PN
                              FROM T_VE_BU_SALE_ORDER_D SOD, T_VE_BU_SALE_ORDER SO
                             WHERE SOD.SALE_ORDER_ID = SO.SALE_ORDER_ID
                               AND SO.IS_ENABLE = '1'
                               AND NVL(SOD.ABNORMAL_TYPE, 0) = '0'
                               AND NVL(SOD.AGENT_DELIVERY_STATE, 0) = '0'
                               AND SOD.CAR_CONFIG_ID = '{0}'
                               AND SO.DLR_ID = '{1}'
                            UNION ALL
                            SELECT 0 as SN, COUNT(0) as PN
                              FROM VE.T_VE_BU_PUR_ORDER_D POD, T_VE_BU_PUR_ORDER PO
                             WHERE PO.PUR_ORDER_ID = POD.PUR_ORDER_ID
                               AND PO.IS_ENABLE = '1'
                               AND PO.PUR_STATUS NOT IN ('C', 'Z')
                               AND POD.CAR_CONFIG_ID = '{0}'
                               AND POD.DLR_ID = '{1}') T
                    ", dicParam["CAR_CONFIG_ID"].Trim(new char[] { '\'', ' ' }).Replace("'", "''"), dicParam["DLR_ID"]));
                    // The count runs with an empty parameter dictionary and without the
                    // transaction argument, because all values are already formatted into the
                    // text.
                    DataTable table = query.Query(new Dictionary<string, string>());
                    // Summing over the UNION ALL always gives one row. A non-zero total N means
                    // the dealer still has open orders, so it is recorded in the output table and
                    // its assignment is left untouched.
                    if (table != null && table.Rows.Count > 0 && table.Rows[0]["N"].ToString() != "0")
                    {
                        OutTable.Rows.Add(OutTable.NewRow());
                        OutTable.Rows[OutTable.Rows.Count - 1]["DLR_ID"] = dicParam["DLR_ID"];
                        OutTable.Rows[OutTable.Rows.Count - 1]["DLR_NAME"] = table.Rows[0]["DLR_NAME"];
                        OutTable.Rows[OutTable.Rows.Count - 1]["SN"] = table.Rows[0]["SN"];
                        OutTable.Rows[OutTable.Rows.Count - 1]["PN"] = table.Rows[0]["PN"];
                        continue;
                    }
                    query.Clear();
                    // Logs the dealer's current rows for the listed configurations before they are
                    // disabled, with the same stamping as the transfer method.
                    query.Sql(@"INSERT INTO T_VE_DB_VE_ORG_CAR_CONFIG_LOG (
                        ORG_CAR_CONFIG_ID /*车型配置网点关系ID*/,
                        CAR_CONFIG_ID /*车型配置ID*/,
                        DLR_ID /*专营店ID*/,
                        CAR_BRAND_CODE /*品牌编码*/,
                        CREATOR /*创建人*/,
                        CREATED_DATE /*创建时间*/,
                        MODIFIER /*最后更新人员*/,
                        LAST_UPDATED_DATE /*最后更新时间*/,
                        IS_ENABLE /*是否可用*/,
                        UPDATE_CONTROL_ID /*并发控制字段*/,
                        IS_CAN_SALE /*是否在销状态*/
                        )
                        SELECT
                        SYS_GUID() /*车型配置网点关系ID*/,
                        CAR_CONFIG_ID /*车型配置ID*/,");
                    query.Sql("DLR_ID", "     @DLR_ID /*专营店ID*/,");
                    query.Sql("CAR_BRAND_CODE", "@CAR_BRAND_CODE /*品牌编码*/,");
                    query.Sql("USER_ID", "     @USER_ID /*创建人*/,");
                    query.Sql(@"     SYSDATE /*创建时间*/,");
                    query.Sql("USER_ID", "     @USER_ID /*最后更新人员*/,");
                    query.Sql(@"     SYSDATE /*最后更新时间*/, '1' /*是否可用*/,
                        SYS_GUID() /*并发控制字段*/,
                        '1' /*是否在销状态*/
                        FROM T_VE_DB_VE_ORG_CAR_CONFIG A
                        WHERE 1=1");
                    query.Sql("    AND A.CAR_CONFIG_ID IN (" + QuoteInList(dicParam["CAR_CONFIG_ID"]) + ")");
                    query.Sql("DLR_ID", "    AND A.DLR_ID IN (@DLR_ID)");
                    query.Sql("HOSTDLR_ID", "    AND A.DLR_ID <> @HOSTDLR_ID");
                    query.Sql("CAR_BRAND_CODE", "    AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE");
                    query.Update(dicParam, tran);


                    // Withdrawal is a soft disable: IS_ENABLE is set to '0' and the row is kept,
                    // so a later transfer finds it through ExistCAR_CONFIG_SET and re-enables it.
                    SqlQueryParser query2 = new SqlQueryParser();
                    query2.Sql(@"UPDATE 
                        T_VE_DB_VE_ORG_CAR_CONFIG A
                        SET A.IS_ENABLE='0',
                            A.LAST_UPDATED_DATE=SYSDATE,");
                    query2.Sql("USER_ID", "   A.MODIFIER =@USER_ID");
                    query2.Sql(" WHERE 1=1");
                    query2.Sql("    AND A.CAR_CONFIG_ID IN (" + QuoteInList(dicParam["CAR_CONFIG_ID"]) + ")");
                    query2.Sql("    AND A.DLR_ID IN ('" + dicParam["DLR_ID"] + "')");
                    query2.Sql("HOSTDLR_ID", "    AND A.DLR_ID <> @HOSTDLR_ID");
                    query2.Sql("CAR_BRAND_CODE", "    AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE");
                    int Successdat = query2.Update(dicParam, tran);
                    // Zero updated rows means the dealer had no matching assignment. This throws
                    // and abandons the remaining dealers rather than skipping this one.
                    if (!(Successdat > 0))
                    {
                        value[MessageType.消息返回标记] = "0";
                        value[MessageType.用户提醒信息] = "删除专营店车型授权失败！";
                        throw new ConcurrencyException("取消专营店车型授权失败！");
                    }
                    successDLR = successDLR + 1;
                    value[MessageType.消息返回标记] = "1";
                    value[MessageType.用户提醒信息] = "取消专营店车型授权成功！";
                }
            }
            // The caller receives the number of disabled dealers and the table of dealers skipped
            // for open orders. A dealer appears in at most one of these.
            value["SUCCESS_DLR"] = successDLR;
            value[StaticConstant.DT_RESULT] = OutTable;
            return value;
        }

        /// <summary>
        /// 查询经销商授权状态
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryDLRAuthorize(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // A configuration is mandatory, since it is what every joined assignment row is
            // matched against.
            if (!dicParam.ContainsKey("CAR_CONFIG_ID") || dicParam["CAR_CONFIG_ID"].ToString().Trim() == string.Empty)
            {
                throw new DataAccessException("传入参数CAR_CONFIG_ID为空！");
            }
            SqlQueryParser query = new SqlQueryParser();
            query.Sql(@"select A.DLR_ID, /*专营店ID*/
                   A.DLR_CODE, /*专营店编码*/
                   A.DLR_SHORT_NAME, /*专营店简称*/
                   A.DLR_FULL_NAME, /*专营店全称称*/
                   NVL(B.CAR_CONFIG_ID, '') CAR_CONFIG_ID /*车型配置ID*/,
                   B.IS_ENABLE
              from V_CYVATRA_DLR_SALE_BRAND_INFO A
              LEFT JOIN T_VE_DB_VE_ORG_CAR_CONFIG B ON A.DLR_ID = B.DLR_ID");
            // This filter is added before WHERE, so it joins into the LEFT JOIN's ON clause.
            // Dealers without this configuration still appear, with empty CAR_CONFIG_ID and null
            // IS_ENABLE.
            query.Sql("CAR_CONFIG_ID", "  AND B.CAR_CONFIG_ID = @CAR_CONFIG_ID");
            // Only ORG_TYPE 1 and 3 entries of the view are listed, optionally narrowed to the
            // brand they sell.
            query.Sql(@"     WHERE 1=1  AND A.ORG_TYPE IN('1','3') ");
            query.Sql("CAR_BRAND_CODE", " AND A.CAR_SALE_BRAND_CODE=@CAR_BRAND_CODE");
            // The second branch adds the 'HOST' record with its own row for the configuration, so
            // callers can see whether the source row exists.
            query.Sql(@" UNION ALL  
   select A.DLR_ID, /*专营店ID*/
       A.DLR_CODE, /*专营店编码*/
       A.DLR_SHORT_NAME, /*专营店简称*/
       A.DLR_FULL_NAME, /*专营店全称称*/
       NVL(B.CAR_CONFIG_ID, '') CAR_CONFIG_ID /*车型配置ID*/,
       B.IS_ENABLE
  from T_MDM_ORG_DLR A
   LEFT JOIN T_VE_DB_VE_ORG_CAR_CONFIG B ON A.DLR_ID = B.DLR_ID");
            query.Sql("CAR_CONFIG_ID", "  AND B.CAR_CONFIG_ID = @CAR_CONFIG_ID");
            query.Sql(@" WHERE 1=1
    AND A.DLR_ID='HOST' ");

            DataTable dtInfo = query.Query(dicParam, tran);
            // A null table raises an error instead of being returned; an empty table is returned
            // as is.
            if (dtInfo != null)
            {
                return dtInfo;
            }
            else
            {
                throw new DataAccessException("授权情况不存在！");
            }
        }
        #endregion
    }
}
