/*
 * Creates and updates invoice summary records, sales invoice applications and invoice log rows,
 * all inside a DbTransaction passed in by the caller and through SqlQueryParser with @-named
 * parameters taken from string dictionaries. The summary routine marks a comma-separated set of
 * unsummarised master rows as summarised. It then inserts one new master row holding their summed
 * amounts and, when detail rows exist, one detail row with their summed quantities and amounts.
 * Several updates guard a master row with an UPDATE_CONTROL_ID token that SYS_GUID() replaces on
 * each write, so a caller with a stale token matches no row and gets a ConcurrencyException.
 * Failures are thrown partway through a sequence, so statements already run stay pending in the
 * transaction for the caller to commit or roll back.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Finance
{

    public partial class DHostInvoice_New
    {
        /// <summary>
        /// Merges the master rows whose IDs arrive comma-separated in COLLECT_INVOICE_M_ID into one
        /// new summary. It sums and flags the source rows group by group, inserts a new
        /// T_VE_BU_INV_COLLECT_M row with the totals, then sums the source rows' details into at
        /// most one new T_VE_BU_INV_COLLECT_D row. The returned dictionary is always empty, so the
        /// new master ID is not handed back.
        /// </summary>
        public IDictionary<string, object> ExeCollectInvoiceGroup(DbTransaction tran, IDictionary<string, string> dicData)
        {
            #region 校验

            // A missing key and an empty value are rejected alike, and all four checks run before
            // any SQL is sent.
            if (!dicData.ContainsKey("COLLECT_INVOICE_M_ID") || string.IsNullOrEmpty(dicData["COLLECT_INVOICE_M_ID"]))
            {
                throw new Exception("汇总ID为空。");
            }
            if (!dicData.ContainsKey("PV_COMP_CODE") || string.IsNullOrEmpty(dicData["PV_COMP_CODE"]))
            {
                throw new Exception("所属PV公司代码为空。");
            }
            if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"]))
            {
                throw new Exception("操作人为空。");
            }
            if (!dicData.ContainsKey("FS_ID") || string.IsNullOrEmpty(dicData["FS_ID"]))
            {
                throw new Exception("FS_ID为空。");
            }
            string userId = dicData["USER_ID"];
            string dlrId = dicData["FS_ID"];

            // Decoded with the process's default code page, so the resulting string depends on the
            // machine's encoding. It is bound as @EMPTY_CN to every text column that the inserts
            // below have no real data for.
            string EMPTY_CN = System.Text.Encoding.Default.GetString(new byte[] { 0xa1, 0xa1 });//中文全角空格

            #endregion

            #region 查询跟新选中的

            // The IDs are cut into groups, and each group becomes one aggregate query and one
            // update.
            int splitSize = 500;//数据库“IN”中个数限制 一次性添加500个
            // Each group string starts with the empty literal '', so appending ",'id'" needs no
            // first-item case and no IN list is ever empty. For example, input "a,b" yields the
            // single group "'','a','b'".
            string copyDataIDs1 = "''";
            List<string> DataIDsGroup = new List<string>();
            int countInGroup = 0;

            string copyDataIDs = dicData["COLLECT_INVOICE_M_ID"];
            string[] dataIDArray = copyDataIDs.Split(',');
            foreach (string newValue in dataIDArray)
            {
                // Single quotes inside an ID are doubled because the IDs are spliced into the SQL
                // text rather than bound as parameters.
                copyDataIDs1 = copyDataIDs1 + ",'" + newValue.Replace("'", "''") + "'";
                // The group is flushed after the current ID has been appended, once the counter
                // has reached splitSize, and the next group restarts from ''.
                if (countInGroup >= splitSize)
                {
                    DataIDsGroup.Add(copyDataIDs1);
                    copyDataIDs1 = "''";
                    countInGroup = 0;
                }
                countInGroup++;
            }
            // The last, partly filled group is always added, so DataIDsGroup holds at least one
            // entry even for a single ID.
            DataIDsGroup.Add(copyDataIDs1);

            int result;
            SqlQueryParser sqlparser = new SqlQueryParser();
            // 查询参数集合
            Dictionary<string, string> paramDic = new Dictionary<string, string>();
            DataTable dtTableDataInfo = null;
            int selectCount = 0;
            // Key of the new summary master row; the detail row inserted later points back to it
            // through COLLECT_INVOICE_M_ID.
            string strCollectInvId = StringHelper.GetGUID();

            //用于计算的变量
            int totalCount = 0;//数量
            decimal TRANSPORT_COST = 0;/*运费*/
            decimal INV_AMOUNT = 0;/*总金额*/
            decimal TOTAL_MONEY_ALL = 0;/*总金额（含税，折扣金额）*/
            decimal TOTAL_MONEY_NOTAX = 0;/*金额（不含税）*/
            decimal TAX_MONEY = 0;/*税额*/

            StringBuilder sbSql = new StringBuilder();
            // Only source rows still at FS_STATUS '0' count toward the totals. The aggregate
            // returns one row even when nothing matches, with NULL sums and a count of 0.
            sbSql = sbSql.Append(@"SELECT SUM(A.TRANSPORT_COST)      AS TRANSPORT_COST /*运费*/,
                                       SUM(A.INV_AMOUNT)         AS INV_AMOUNT /*总金额*/,
                                       SUM(A.TOTAL_MONEY_ALL)    AS TOTAL_MONEY_ALL /*总金额（含税，折扣金额）*/,
                                       SUM(A.TOTAL_MONEY_NOTAX)  AS TOTAL_MONEY_NOTAX /*金额（不含税）*/,
                                       SUM(A.TAX_MONEY)          AS TAX_MONEY /*税额*/,
                                       COUNT(1)                  AS DATACOUNT
                                  FROM T_VE_BU_INV_COLLECT_M A
                                 WHERE A.FS_STATUS = '0'");

            foreach (string newvalue in DataIDsGroup)
            {
                string newValueIDs = newvalue;
                sqlparser.Clear();
                sqlparser.Sql(sbSql.ToString());
                sqlparser.Sql(string.Format(" AND A.COLLECT_INVOICE_M_ID IN ({0})", newValueIDs));

                // The company filter is registered under the name PV_COMP_CODE, and its value is
                // set in paramDic just below, so totals come from one company's rows only.
                sqlparser.Condition("PV_COMP_CODE", " AND A.PV_COMP_CODE = @PV_COMP_CODE", DbDataType.NVarchar);
                paramDic.Clear();
                paramDic["PV_COMP_CODE"] = dicData["PV_COMP_CODE"];
                dtTableDataInfo = sqlparser.Query(paramDic, null);
                if (dtTableDataInfo != null && dtTableDataInfo.Rows.Count > 0)
                {
                    // A NULL sum becomes an empty string, so TryParse fails and leaves the out
                    // value at 0. A group with no matching rows therefore adds nothing to the
                    // running totals.
                    int.TryParse(dtTableDataInfo.Rows[0]["DATACOUNT"].ToString(), out selectCount);
                    decimal item_TRANSPORT_COST;
                    decimal item_INV_AMOUNT;
                    decimal item_TOTAL_MONEY_ALL;
                    decimal item_TOTAL_MONEY_NOTAX;
                    decimal item_TAX_MONEY;
                    decimal.TryParse(dtTableDataInfo.Rows[0]["TRANSPORT_COST"].ToString(), out item_TRANSPORT_COST);
                    decimal.TryParse(dtTableDataInfo.Rows[0]["INV_AMOUNT"].ToString(), out item_INV_AMOUNT);
                    decimal.TryParse(dtTableDataInfo.Rows[0]["TOTAL_MONEY_ALL"].ToString(), out item_TOTAL_MONEY_ALL);
                    decimal.TryParse(dtTableDataInfo.Rows[0]["TOTAL_MONEY_NOTAX"].ToString(), out item_TOTAL_MONEY_NOTAX);
                    decimal.TryParse(dtTableDataInfo.Rows[0]["TAX_MONEY"].ToString(), out item_TAX_MONEY);

                    // Totals accumulate across groups. For example, groups summing INV_AMOUNT to
                    // 1200.50 and 300 leave INV_AMOUNT at 1500.50.
                    TRANSPORT_COST = TRANSPORT_COST + item_TRANSPORT_COST;
                    INV_AMOUNT = INV_AMOUNT + item_INV_AMOUNT;
                    TOTAL_MONEY_ALL = TOTAL_MONEY_ALL + item_TOTAL_MONEY_ALL;
                    TOTAL_MONEY_NOTAX = TOTAL_MONEY_NOTAX + item_TOTAL_MONEY_NOTAX;
                    TAX_MONEY = TAX_MONEY + item_TAX_MONEY;

                    //修改主表数据
                    StringBuilder sbUpdateSql = new StringBuilder();
                    // The update selects by ID alone, without the FS_STATUS or PV_COMP_CODE
                    // filters of the query, and sets every listed row to summarised and enabled.
                    sbUpdateSql = sbUpdateSql.Append(string.Format(@"UPDATE T_VE_BU_INV_COLLECT_M A
                                               SET A.MODIFIER          = @USER_ID /*最后更新人员*/,
                                                   A.LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/,
                                                   A.IS_ENABLE         = '1' /*是否可用*/,
                                                   A.FS_STATUS         = '1' /*示例专营店汇总状态 0未汇总,1是已汇总*/
                                             WHERE A.COLLECT_INVOICE_M_ID IN ({0})", newValueIDs));

                    // Only USER_ID is bound from dicData; the IN list is already literal SQL text.
                    result = SqlQueryParser.Update(sbUpdateSql.ToString(), dicData, tran, "USER_ID");
                    // Zero rows means none of the group's IDs matched a row. This is raised as a
                    // concurrency conflict, and updates from earlier groups stay pending in tran.
                    if (result <= 0)
                    {
                        throw new ConcurrencyException();
                    }
                }
            }

            #endregion

            #region 封主表数据
            // paramDic is cleared and refilled as the full parameter set for the master insert;
            // every key is passed as a parameter name at the Update call.
            paramDic.Clear();

            paramDic["COLLECT_INVOICE_M_ID"] = strCollectInvId;
            paramDic["USER_ID"] = userId;
            paramDic["TRANSPORT_COST"] = TRANSPORT_COST.ToString();
            paramDic["INV_AMOUNT"] = INV_AMOUNT.ToString();
            paramDic["TOTAL_MONEY_ALL"] = TOTAL_MONEY_ALL.ToString();
            paramDic["TOTAL_MONEY_NOTAX"] = TOTAL_MONEY_NOTAX.ToString();
            paramDic["TAX_MONEY"] = TAX_MONEY.ToString();

            paramDic["PV_COMP_CODE"] = dicData["PV_COMP_CODE"];
            // The new row is written as already summarised, so a later run that selects FS_STATUS
            // '0' will not use it as a source row.
            paramDic["FS_STATUS"] = "1";
            // The new row's DLR_ID is taken from the FS_ID input.
            paramDic["DLR_ID"] = dlrId;
            paramDic["EMPTY_CN"] = EMPTY_CN;



            sbSql = new StringBuilder();
            sbSql.Append(@"INSERT INTO T_VE_BU_INV_COLLECT_M(

                        APPLICANT_BANK_ACCOUNT/*申请单位开户行账号*/,
                        TRANSPORT_ARRIVE_PLACE/*运输送达地*/,
                        TRANSPORT_START_PLACE/*运输起始地*/,
                        CAR_BRAND_CODE/*品牌编码*/,

                        APPLICANT_NAME/*申请单位名称*/,
                        APPLICANT_ADDR/*申请单位地址*/,
                        APPLICANT_BANK/*申请单位开户行*/,
                        APPLICANT_TAX/*申请单位税号*/,

                        COLLECT_INVOICE_M_ID/*汇总开票单ID*/,
                        PV_COMP_CODE/*所属PV公司代码  所属PV公司代码 例如：4000,4815，4911*/,
                        FS_STATUS,/*示例专营店汇总状态 0未汇总,1是已汇总*/
                        DLR_ID,

                        CREATOR/*创建人*/,
                        MODIFIER/*最后更新人员*/,
                        TRANSPORT_COST/*运费*/,
                        INV_AMOUNT /*总金额*/,
                        TOTAL_MONEY_ALL /*总金额（含税，折扣金额）*/,
                        TOTAL_MONEY_NOTAX /*金额（不含税）*/,
                        TAX_MONEY /*税额*/)");

            sbSql = sbSql.Append(@" VALUES (
                        @EMPTY_CN/*申请单位开户行账号*/,
                        @EMPTY_CN/*运输送达地*/,
                        @EMPTY_CN/*运输起始地*/,
                        @EMPTY_CN/*品牌编码*/,

                        @EMPTY_CN/*申请单位名称*/,
                        @EMPTY_CN/*申请单位地址*/,
                        @EMPTY_CN/*申请单位开户行*/,
                        @EMPTY_CN/*申请单位税号*/,

                        @COLLECT_INVOICE_M_ID/*汇总开票单ID*/,
                        @PV_COMP_CODE/*所属PV公司代码  所属PV公司代码 例如：4000,4815，4911*/,
                        @FS_STATUS,/*示例专营店汇总状态 0未汇总,1是已汇总*/
                        @DLR_ID,

                        @USER_ID/*创建人*/,
                        @USER_ID/*最后更新人员*/,
                        @TRANSPORT_COST/*运费*/,
                        @INV_AMOUNT /*总金额*/,
                        @TOTAL_MONEY_ALL /*总金额（含税，折扣金额）*/,
                        @TOTAL_MONEY_NOTAX /*金额（不含税）*/,
                        @TAX_MONEY /*税额*/)");

            // A result of zero or less is treated as a failed insert and stops the method before
            // any detail is written.
            result = SqlQueryParser.Update(sbSql.ToString(), paramDic, tran, paramDic.Keys.ToArray());

            if (result <= 0)
            {
                throw new Exception("@数据出现错误！");
            }
            #endregion

            #region 封明细数据

            // Key of the single detail row this run may insert.
            string detailMaxId = StringHelper.GetGUID();
            int selectDetailCount = 0;
            // The money totals restart at zero because this phase sums detail rows, not the master
            // rows summed above. TRANSPORT_COST and INV_AMOUNT have no counterpart in the detail
            // row.
            TOTAL_MONEY_ALL = 0;/*总金额（含税，折扣金额）*/
            TOTAL_MONEY_NOTAX = 0;/*金额（不含税）*/
            TAX_MONEY = 0;/*税额*/

            sbSql = new StringBuilder();
            // Details are summed for the same source IDs, with no status or company filter.
            sbSql = sbSql.Append(@"SELECT SUM(A.QTY)               AS QTY /*按车型汇总数量*/,
                               SUM(A.TOTAL_MONEY_ALL)   AS TOTAL_MONEY_ALL /*总金额（含税，折扣金额）*/,
                               SUM(A.TOTAL_MONEY_NOTAX) AS TOTAL_MONEY_NOTAX /*金额（不含税）*/,
                               SUM(A.TAX_MONEY)         AS TAX_MONEY /*税额*/,
                               COUNT(1)                 AS DATACOUNT
                          FROM T_VE_BU_INV_COLLECT_D A
                         WHERE 1 = 1");

            foreach (string newvalue in DataIDsGroup)
            {
                string newValueIDs = newvalue;
                sqlparser.Clear();
                sqlparser.Sql(sbSql.ToString());
                sqlparser.Sql(string.Format(" AND A.COLLECT_INVOICE_M_ID IN ({0})", newValueIDs));

                // An empty parameter dictionary is enough here because the IN list is literal text
                // and no named condition is added.
                dtTableDataInfo = sqlparser.Query(new Dictionary<string, string>(), null);
                if (dtTableDataInfo != null && dtTableDataInfo.Rows.Count > 0)
                {
                    // selectDetailCount is overwritten on each pass, so after the loop it holds
                    // the DATACOUNT of the last group processed.
                    int.TryParse(dtTableDataInfo.Rows[0]["DATACOUNT"].ToString(), out selectDetailCount);
                    int item_totalCount;
                    decimal item_TOTAL_MONEY_ALL;
                    decimal item_TOTAL_MONEY_NOTAX;
                    decimal item_TAX_MONEY;
                    int.TryParse(dtTableDataInfo.Rows[0]["QTY"].ToString(), out item_totalCount);
                    decimal.TryParse(dtTableDataInfo.Rows[0]["TOTAL_MONEY_ALL"].ToString(), out item_TOTAL_MONEY_ALL);
                    decimal.TryParse(dtTableDataInfo.Rows[0]["TOTAL_MONEY_NOTAX"].ToString(), out item_TOTAL_MONEY_NOTAX);
                    decimal.TryParse(dtTableDataInfo.Rows[0]["TAX_MONEY"].ToString(), out item_TAX_MONEY);

                    // Quantities and amounts add up across all groups in the same way as the
                    // master totals above.
                    totalCount = totalCount + item_totalCount;
                    TOTAL_MONEY_ALL = TOTAL_MONEY_ALL + item_TOTAL_MONEY_ALL;
                    TOTAL_MONEY_NOTAX = TOTAL_MONEY_NOTAX + item_TOTAL_MONEY_NOTAX;
                    TAX_MONEY = TAX_MONEY + item_TAX_MONEY;
                }
            }

            // paramDic is cleared so that master-only keys such as TRANSPORT_COST are not passed
            // to the detail insert.
            paramDic.Clear();

            paramDic["COLLECT_INVOICE_D_ID"] = detailMaxId;
            paramDic["COLLECT_INVOICE_M_ID"] = strCollectInvId;
            paramDic["USER_ID"] = userId;
            paramDic["QTY"] = totalCount.ToString();
            paramDic["TOTAL_MONEY_ALL"] = TOTAL_MONEY_ALL.ToString();
            paramDic["TOTAL_MONEY_NOTAX"] = TOTAL_MONEY_NOTAX.ToString();
            paramDic["TAX_MONEY"] = TAX_MONEY.ToString();

            paramDic["EMPTY_CN"] = EMPTY_CN;

            // The detail row is written only when the last group's count is above zero; otherwise
            // the new master is left without a detail row.
            if (selectDetailCount > 0)
            {
                sbSql = new StringBuilder();
                // INV_APPLY_D_ID and CAR_CONFIG_ID receive the EMPTY_CN string, since this one row
                // merges the details of many source rows.
                sbSql.Append(@"INSERT INTO T_VE_BU_INV_COLLECT_D(
                        INV_APPLY_D_ID/*发票申请单ID*/,
                        CAR_CONFIG_ID/*车型配置ID*/,

                        COLLECT_INVOICE_D_ID/*发票申请单明细ID*/,
                        COLLECT_INVOICE_M_ID/*汇总开票单ID*/,
                        CREATOR/*创建人*/,
                        MODIFIER/*最后更新人员*/,

                        QTY/*按车型汇总数量*/,
                        TOTAL_MONEY_ALL/*总金额（含税，折扣金额）*/,
                        TOTAL_MONEY_NOTAX/*金额（不含税）*/,
                        TAX_MONEY/*税额*/)");

                sbSql = sbSql.Append(@" VALUES (
                        @EMPTY_CN/*发票申请单ID*/,
                        @EMPTY_CN/*车型配置ID*/,

                        @COLLECT_INVOICE_D_ID/*发票申请单明细ID*/,
                        @COLLECT_INVOICE_M_ID/*汇总开票单ID*/,
                        @USER_ID/*创建人*/,
                        @USER_ID/*最后更新人员*/,

                        @QTY/*按车型汇总数量*/,
                        @TOTAL_MONEY_ALL/*总金额（含税，折扣金额）*/,
                        @TOTAL_MONEY_NOTAX/*金额（不含税）*/,
                        @TAX_MONEY/*税额*/)");

                result = SqlQueryParser.Update(sbSql.ToString(), paramDic, tran, paramDic.Keys.ToArray());

                if (result <= 0)
                {
                    throw new Exception("@数据出现错误！");
                }
            }
            #endregion


            // Success is shown only by the absence of an exception.
            return new Dictionary<string, object>();
        }

        /// <summary>
        /// 更新汇总表状态
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string UpdateCollectInvStatus(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The row changes only if the caller's UPDATE_CONTROL_ID still matches. SYS_GUID()
            // then replaces the token, so a second caller holding the same old token updates no
            // rows.
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append(@"UPDATE T_VE_BU_INV_COLLECT_M
                               SET MODIFIER          = @MODIFIER,
                                   ASTATUS           = @ASTATUS, /*审核状态*/
                                   LAST_UPDATED_DATE = SYSDATE,
                                   UPDATE_CONTROL_ID = SYS_GUID()
                             WHERE COLLECT_INVOICE_M_ID = @COLLECT_INVOICE_M_ID
                               AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                            ");
            // dicParam must supply all four values; MODIFIER is used as given rather than being
            // copied from USER_ID as in the private methods below.
            string[] ditParam = { "ASTATUS", "MODIFIER", "COLLECT_INVOICE_M_ID", "UPDATE_CONTROL_ID" };
            int result = SqlQueryParser.Update(sbSql.ToString(), dicParam, tran, ditParam);
            // Zero rows means the ID does not exist or the token is stale, and in either case the
            // caller gets a ConcurrencyException.
            if (result == 0)
            {
                throw new ConcurrencyException();
            }

            return string.Empty;
        }

        /// <summary>
        /// 删除发票
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public string DelHostInvoice(DbTransaction tran, IDictionary<string, string> dicData)
        {
            if (!dicData.ContainsKey("INV_APPLY_M_ID") || String.IsNullOrEmpty(dicData["INV_APPLY_M_ID"]))
            {
                throw new Exception("没有传入申请主表ID");
            }
            // Each comma-separated ID is deleted in turn; an empty segment, as in "a,,b", is still
            // executed with an empty value.
            string[] sArray = dicData["INV_APPLY_M_ID"].Split(',');

            string sql = @"DELETE T_VE_BU_INV_APPLY_M WHERE INV_APPLY_M_ID = @INV_APPLY_M_ID";
            string sql1 = @"DELETE T_VE_BU_INV_APPLY_D WHERE INV_APPLY_M_ID = @INV_APPLY_M_ID";
            int result = 0;
            foreach (string i in sArray)
            {
                // The caller's dicData entry is overwritten on each pass, so after the call it
                // holds only the last ID instead of the original list.
                dicData["INV_APPLY_M_ID"] = i;
                // The master row is deleted before its details, both with hard DELETEs in tran.
                // Row counts are not checked, so an ID that matches nothing passes without error.
                result = SqlQueryParser.Update(sql, dicData, tran, "INV_APPLY_M_ID");
                result = SqlQueryParser.Update(sql1, dicData, tran, "INV_APPLY_M_ID");
            }

            return "";
        }

        /// <summary>
        /// Inserts one T_VE_BU_INV_LOG row from '#'-wrapped keys such as "#USER_ID#". It fills
        /// defaults for the action text, module name, remark and log ID, and returns success flags
        /// together with the log ID used.
        /// </summary>
        public IDictionary<string, object> AddInvoiceLog(DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, object> returnDic = new Dictionary<string, object>();

            string errMsg = string.Empty;
            // The input is copied so that defaults filled below do not alter the caller's
            // dictionary. Null values become empty strings, so the later IsNullOrEmpty checks only
            // need to handle one case.
            IDictionary<string, string> dicParas = new Dictionary<string, string>(dicData.Count);
            foreach (KeyValuePair<string, string> item in dicData)
            {
                dicParas[item.Key] = item.Value == null ? string.Empty : item.Value.ToString();
            }

            // An absent or empty log ID gets a fresh GUID; an ID supplied by the caller is kept
            // and returned.
            if (!dicParas.ContainsKey("#INV_LOG_ID#"))
            {
                dicParas["#INV_LOG_ID#"] = StringHelper.GetGUID();
            }
            if (string.IsNullOrEmpty(dicParas["#INV_LOG_ID#"]))
            {
                dicParas["#INV_LOG_ID#"] = StringHelper.GetGUID();
            }
            if (!dicParas.ContainsKey("#LINK_ORDER_ID#") || string.IsNullOrEmpty(dicParas["#LINK_ORDER_ID#"]))
            {
                throw new DataAccessException("发票ID为空");
            }
            if (!dicParas.ContainsKey("#LOG_TYPE#") || string.IsNullOrEmpty(dicParas["#LOG_TYPE#"]))
            {
                throw new DataAccessException("记录类型为空");
            }
            if (!dicParas.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicParas["#USER_ID#"]))
            {
                throw new DataAccessException("操作人为空");
            }

            if (!dicParas.ContainsKey("#RACTIONCODE#") || string.IsNullOrEmpty(dicParas["#RACTIONCODE#"]))
            {
                throw new DataAccessException("异动操作代码为空");
            }

            // Only when RACTION is missing is the action text looked up from RACTIONCODE. The
            // lookup list is chosen by the trimmed, upper-cased LOG_TYPE prefix: CARSELL uses
            // VE0146 and OTHERSELL uses VE0147.
            if (!dicParas.ContainsKey("#RACTION#") || string.IsNullOrEmpty(dicParas["#RACTION#"]))
            {
                var dbFun = new EVRILIO.DataAccess.Common.Finance.DPubFunFinance();

                // Substring(0, 7) throws when the trimmed LOG_TYPE is shorter than seven
                // characters, and the else branch needs nine. For example, "carsell_x" takes the
                // first branch, while "OTHERSELL" fails the first test on "OTHERSE" and matches
                // the second.
                if (dicParas["#LOG_TYPE#"].Trim().Substring(0, 7).ToUpper() == "CARSELL")
                {
                    dicParas["#RACTION#"] = dbFun.GetLookupValue("VE0146", dicParas["#RACTIONCODE#"], 0, dicParas);
                }
                else if (dicParas["#LOG_TYPE#"].Trim().Substring(0, 9).ToUpper() == "OTHERSELL")
                {
                    dicParas["#RACTION#"] = dbFun.GetLookupValue("VE0147", dicParas["#RACTIONCODE#"], 0, dicParas);
                }
            }

            // If neither prefix matched or the lookup gave an empty value, the code itself is
            // stored as the action text.
            if (!dicParas.ContainsKey("#RACTION#") || string.IsNullOrEmpty(dicParas["#RACTION#"]))
            {
                dicParas["#RACTION#"] = dicParas["#RACTIONCODE#"];
            }
            if (!dicParas.ContainsKey("#MODEL_NAME#") || string.IsNullOrEmpty(dicParas["#MODEL_NAME#"]))
            {
                dicParas["#MODEL_NAME#"] = "VE";
            }
            if (!dicParas.ContainsKey("#CAR_BRAND_CODE#") || string.IsNullOrEmpty(dicParas["#CAR_BRAND_CODE#"]))
            {
                throw new DataAccessException("品牌编码为空");
            }
            // REMARK may be empty, but the key is always created because it is bound at insert
            // time.
            if (!dicParas.ContainsKey("#REMARK#"))
            {
                dicParas["#REMARK#"] = "";
            }

            string sqlInsert = @"INSERT INTO  T_VE_BU_INV_LOG  /*发票异动*/
                                  (
                             INV_LOG_ID,
                             LINK_ORDER_ID,
                             LOG_TYPE,
                             RACTION,
                             RACTIONCODE,
                             REMARK,
                             MODEL_NAME,
                             CAR_BRAND_CODE,
                             CREATOR,
                             MODIFIER
                                  )
                                  VALUES
                                  (
                             @INV_LOG_ID,  /*INV_LOG_ID:记录id*/
                             @LINK_ORDER_ID,  /*LINK_ORDER_ID:关联单据ID*/
                             @LOG_TYPE,  /*LOG_TYPE:记录类型*/
                             @RACTION,  /*RACTION:异动操作*/
                             @RACTIONCODE,  /*RACTIONCODE:异动操作代码*/
                             @REMARK,  /*REMARK:备注*/
                             @MODEL_NAME,  /*MODEL_NAME:模块名称*/
                             @CAR_BRAND_CODE,  /*CAR_BRAND_CODE:品牌编码*/
                             @USER_ID,  /*CREATOR:创建人*/  
                             @USER_ID  /*MODIFIER:最后更新人员*/)";

            // '#' is stripped from both ends of every key so that names match the @parameters; for
            // example, "#INV_LOG_ID#" becomes "INV_LOG_ID".
            Dictionary<string, string> dicAddRows = new Dictionary<string, string>();
            foreach (string key in dicParas.Keys)
                dicAddRows[key.Trim(new char[] { '#' })] = dicParas[key];

            // USER_ID is bound once and fills both CREATOR and MODIFIER.
            int result = SqlQueryParser.Update(sqlInsert, dicAddRows, tran, new string[] { "INV_LOG_ID", "LINK_ORDER_ID", "LOG_TYPE", "RACTION", "RACTIONCODE", "REMARK", "MODEL_NAME", "CAR_BRAND_CODE", "USER_ID" });
            // Anything other than exactly one inserted row counts as failure.
            if (result != 1)  // 执行失败
            {
                throw new ConcurrencyException("新增主机厂发票日志失败");
            }

            returnDic[MessageType.消息返回标记] = "1";
            returnDic[MessageType.用户提醒信息] = "新增主机厂发票日志成功！";
            // The log ID is returned under its '#'-wrapped key, the same form as the input, so a
            // caller sees the GUID generated above.
            returnDic["#INV_LOG_ID#"] = dicParas["#INV_LOG_ID#"];
            return returnDic;
        }


        /// <summary>
        /// Sets INVOICE_APPLY_STATUS on one enabled application master, guarded by its token, and
        /// then on all of that master's enabled detail rows. The return value is the number of
        /// detail rows changed, which may be 0.
        /// </summary>
        private int Up_T_VE_BU_INV_APPLY_Status(DbTransaction tran, IDictionary<string, string> dicParas)
        {
            #region 参数检查

            if (!dicParas.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParas["UPDATE_CONTROL_ID"]))
                throw new DataAccessException("并发控制值为空！");
            if (!dicParas.ContainsKey("INV_APPLY_M_ID") || string.IsNullOrEmpty(dicParas["INV_APPLY_M_ID"]))
                throw new DataAccessException("销售发票申请单ID为空！");
            if (!dicParas.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParas["USER_ID"]))
                throw new DataAccessException("操作人为空！");
            if (!dicParas.ContainsKey("INVOICE_APPLY_STATUS") || string.IsNullOrEmpty(dicParas["INVOICE_APPLY_STATUS"]))
                throw new DataAccessException("发票状态为空！");
            #endregion

            // MODIFIER is written into the caller's dictionary and remains there after the call.
            dicParas["MODIFIER"] = dicParas["USER_ID"];

            StringBuilder sbSql = new StringBuilder();
            // The IS_ENABLE = '1' filter means a soft-deleted master also matches no row and
            // raises a ConcurrencyException, just like a stale token.
            sbSql.Append(@"UPDATE T_VE_BU_INV_APPLY_M
                               SET INVOICE_APPLY_STATUS = @INVOICE_APPLY_STATUS /*状态*/,
                                   MODIFIER             = @MODIFIER /*最后更新人员*/,
                                   LAST_UPDATED_DATE    = SYSDATE /*最后更新时间*/,
                                   UPDATE_CONTROL_ID    = SYS_GUID() /*并发控制字段*/
                             WHERE 1 = 1
                               AND IS_ENABLE = '1'
                               AND INV_APPLY_M_ID = @INV_APPLY_M_ID
                               AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID");

            string[] paramKeys = { "INV_APPLY_M_ID", "UPDATE_CONTROL_ID", "MODIFIER", "INVOICE_APPLY_STATUS" };

            int result = SqlQueryParser.Update(sbSql.ToString(), dicParas, tran, paramKeys);
            if (result == 0)
            {
                throw new ConcurrencyException();
            }


            // The detail update has no token check and runs only after the master update
            // succeeded; updating zero details is not treated as an error.
            sbSql.Clear();
            sbSql.Append(@"UPDATE T_VE_BU_INV_APPLY_D
                               SET INVOICE_APPLY_STATUS = @INVOICE_APPLY_STATUS /*状态*/,
                                   MODIFIER             = @MODIFIER /*最后更新人员*/,
                                   LAST_UPDATED_DATE    = SYSDATE /*最后更新时间*/,
                                   UPDATE_CONTROL_ID    = SYS_GUID() /*并发控制字段*/
                             WHERE 1 = 1
                               AND IS_ENABLE = '1'
                               AND INV_APPLY_M_ID = @INV_APPLY_M_ID");

            paramKeys = new string[] { "INV_APPLY_M_ID", "MODIFIER", "INVOICE_APPLY_STATUS" };
            result = SqlQueryParser.Update(sbSql.ToString(), dicParas, tran, paramKeys);

            return result;
        }

        private int Up_T_VE_BU_INV_APPLY_M(DbTransaction tran, IDictionary<string, string> dicParas, string[] upFields, string[] conditions)
        {
            #region 参数检查
            if (!dicParas.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParas["USER_ID"]))
            {
                throw new Exception("操作人为空！");
            }
            #endregion

            List<string> lisParamNames = new List<string>();
            StringBuilder strSql = new StringBuilder();

            lisParamNames.Add("USER_ID");
            strSql.Append(@"UPDATE T_VE_BU_INV_APPLY_M
                               SET MODIFIER             = @USER_ID /*最后更新人员*/,");

            // Only the presence of each key is checked, so a null or empty value is still bound
            // and written.
            foreach (string upField in upFields)
            {
                if (!dicParas.ContainsKey(upField))
                {
                    throw new Exception("没有传入参数“" + upField + "”。");
                }

                // Each SET item ends with ",\n" so that the fixed LAST_UPDATED_DATE tail can
                // follow it directly.
                strSql.Append(string.Format("{0} = @{0},\n", upField));

                lisParamNames.Add(upField);
            }

            // The always-true "1 = 1" lets every condition begin with AND. With an empty
            // conditions array the WHERE matches every row in the table.
            strSql.Append(@"       LAST_UPDATED_DATE    = SYSDATE /*最后更新时间*/,
                                   UPDATE_CONTROL_ID    = SYS_GUID() /*并发控制字段*/
                             WHERE 1 = 1
                               AND 1 = 1");

            // Conditions are equality tests joined by AND, each bound under the column's own name.
            foreach (string c in conditions)
            {
                if (!dicParas.ContainsKey(c))
                {
                    throw new Exception("没有传入参数“" + c + "”。");
                }

                strSql.Append(string.Format(" AND {0} = @{0}", c));

                lisParamNames.Add(c);
            }

            // No token or row-count check is made here; the caller receives the raw count and
            // decides what zero means.
            int result = SqlQueryParser.Update(strSql.ToString(), dicParas, tran, lisParamNames.ToArray());

            return result;
        }


        /// <summary>
        /// Does the same as the master builder above, against T_VE_BU_INV_APPLY_D: MODIFIER from
        /// USER_ID, the caller's SET fields and AND-joined equality conditions.
        /// </summary>
        private int Up_T_VE_BU_INV_APPLY_D(DbTransaction tran, IDictionary<string, string> dicParas, string[] upFields, string[] conditions)
        {
            #region 参数检查
            if (!dicParas.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParas["USER_ID"]))
            {
                throw new Exception("操作人为空！");
            }
            #endregion

            List<string> lisParamNames = new List<string>();
            StringBuilder strSql = new StringBuilder();

            lisParamNames.Add("USER_ID");
            strSql.Append(@"UPDATE T_VE_BU_INV_APPLY_D
                               SET MODIFIER             = @USER_ID /*最后更新人员*/,");

            foreach (string upField in upFields)
            {
                if (!dicParas.ContainsKey(upField))
                {
                    throw new Exception("没有传入参数“" + upField + "”。");
                }

                strSql.Append(string.Format("{0} = @{0},\n", upField));

                lisParamNames.Add(upField);
            }

            // With no conditions this WHERE also matches every detail row.
            strSql.Append(@"       LAST_UPDATED_DATE    = SYSDATE /*最后更新时间*/,
                                   UPDATE_CONTROL_ID    = SYS_GUID() /*并发控制字段*/
                             WHERE 1 = 1
                               AND 1 = 1");

            foreach (string c in conditions)
            {
                if (!dicParas.ContainsKey(c))
                {
                    throw new Exception("没有传入参数“" + c + "”。");
                }

                strSql.Append(string.Format(" AND {0} = @{0}", c));

                lisParamNames.Add(c);
            }

            // The count is returned unchecked, as in the master variant.
            int result = SqlQueryParser.Update(strSql.ToString(), dicParas, tran, lisParamNames.ToArray());

            return result;
        }

        /// <summary>
        /// Soft-deletes one application by setting IS_ENABLE to '0' on the master, guarded by its
        /// token, and then on all of that master's enabled detail rows. It returns the number of
        /// detail rows disabled.
        /// </summary>
        private int Del_T_VE_BU_INV_APPLY_M(DbTransaction tran, IDictionary<string, string> dicParas)
        {
            #region 参数检查

            if (!dicParas.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParas["UPDATE_CONTROL_ID"]))
                throw new DataAccessException("并发控制值为空！");
            if (!dicParas.ContainsKey("INV_APPLY_M_ID") || string.IsNullOrEmpty(dicParas["INV_APPLY_M_ID"]))
                throw new DataAccessException("销售发票申请单ID为空！");
            if (!dicParas.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParas["USER_ID"]))
                throw new DataAccessException("操作人为空！");
            #endregion

            // MODIFIER is added to the caller's dictionary, as in the status update.
            dicParas["MODIFIER"] = dicParas["USER_ID"];

            StringBuilder sbSql = new StringBuilder();
            sbSql.Append(@"UPDATE T_VE_BU_INV_APPLY_M
                               SET IS_ENABLE         = '0' /*状态*/,
                                   MODIFIER          = @MODIFIER /*最后更新人员*/,
                                   LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/,
                                   UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                             WHERE 1 = 1
                               AND IS_ENABLE = '1'
                               AND INV_APPLY_M_ID = @INV_APPLY_M_ID
                               AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID");

            string[] paramKeys = { "INV_APPLY_M_ID", "UPDATE_CONTROL_ID", "MODIFIER" };

            int result = SqlQueryParser.Update(sbSql.ToString(), dicParas, tran, paramKeys);
            // Zero rows means the master is already disabled, does not exist, or carries a stale
            // token.
            if (result == 0)
            {
                throw new ConcurrencyException();
            }


            // Details are disabled only after the master succeeded, matching on INV_APPLY_M_ID and
            // IS_ENABLE alone; zero disabled details is returned without error.
            sbSql.Clear();
            sbSql.Append(@"UPDATE T_VE_BU_INV_APPLY_D
                               SET IS_ENABLE         = '0' /*状态*/,
                                   MODIFIER          = @MODIFIER /*最后更新人员*/,
                                   LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/,
                                   UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                             WHERE 1 = 1
                               AND IS_ENABLE = '1'
                               AND INV_APPLY_M_ID = @INV_APPLY_M_ID");

            result = SqlQueryParser.Update(sbSql.ToString(), dicParas, tran, paramKeys);

            return result;

        }




    }
}
