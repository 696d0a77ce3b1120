/*
 * Keeps the section-quota rows of T_VE_DB_ASSING_QUOTA, keyed by dealer, car configuration,
 * section and brand, and the monthly base-series quotas of T_VE_DB_BASE_SERIES_QUOTA, and runs the
 * grid, export and lookup queries over them. Most write methods check their required keys, copy
 * the values into a parameter dictionary, insert a log row computed from the quota row as it
 * stands, then insert or update that row, and compare summed affected-row counts to decide whether
 * to raise ConcurrencyException. Order confirmation, car assignment, reject and cancel first read
 * the row's UPDATE_CONTROL_ID through QueryUpdateControlID and repeat it in the UPDATE's WHERE
 * clause. OrderConfigureType turns an order detail's date into the TYPE, SECTION and ORDER_SECTION
 * values that the reject and cancel methods branch on. List values spliced into SQL text pass
 * through CheckSqlList or EscapeQuotedIdList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Data.Common;
using EVRILIO.Tools;
using System.Data;

namespace EVRILIO.DataAccess.Vehicle.BaseData.PurchaseValidateRule
{
    /// <summary>
    /// Instances keep no per-call state: each method builds its own SqlQueryParser or parameter
    /// dictionary, and the static members are the two read-only patterns, compiled once and used by
    /// the list helpers at the end of the class. The transaction is always passed in by the caller,
    /// so committing or rolling back the log and quota writes made here is left to that caller.
    /// </summary>
    public class DCarConfigureSection
    {
        private string strPath = "CYVATRA/整车管理/基础数据/车辆分配/节配额/";

        /// <summary>
        /// Accepts a comma-separated list whose items are a single-quoted literal, a double-quoted
        /// name or a run of word characters and dots, each optionally followed by AS and an alias,
        /// with whitespace around items allowed. For example "'1', '2'" and "A.SECTION AS S" match,
        /// while a value containing a semicolon, a parenthesis or an unbalanced quote does not, so
        /// CheckSqlList rejects it. IgnoreCase lets a lower-case "as" match as well.
        /// </summary>
        private static readonly Regex SqlListPattern = new Regex(
            @"^\s*(?:'[^']*'|""[^""]*""|[\w\.]+)(?:\s+AS\s+(?:""[^""]*""|\w+))?(?:\s*,\s*(?:'[^']*'|""[^""]*""|[\w\.]+)(?:\s+AS\s+(?:""[^""]*""|\w+))?)*\s*$",
            RegexOptions.IgnoreCase);

        /// <summary>
        /// Matches runs of word characters, dots and dashes separated only by the three-character
        /// sequence quote-comma-quote, so "C1','C2" matches and, once placed inside IN('...'),
        /// yields the two quoted items C1 and C2. An empty string also matches because every run
        /// may be empty.
        /// </summary>
        private static readonly Regex QuotedIdListPattern = new Regex(@"^[\w\.\-]*(?:','[\w\.\-]*)*$");

        #region 专营店配置节配额信息

        /// <summary>
        /// 专营店配置节配额信息新增
        /// </summary>
        /// <param name="tran">数据库事务处理</param>
        /// <param name="dicParam">参数表</param>
        /// <returns></returns>
        public IDictionary<string, object> AddDlrConfigureSection(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            IDictionary<string, object> dicRow = new Dictionary<string, object>();
            // dicParam1 is the dictionary handed to SqlQueryParser.Update; after validation the
            // keys the SQL binds are copied into it one by one, and the generated id, the usable
            // quota and the remark are added to it rather than to dicParam.
            IDictionary<string, string> dicParam1 = ObjectExtentions.DicConstruct(dicParam);

            // Validation reads dicParam and stops at the first absent or empty key with a
            // DataAccessException; nothing is written until every check has passed, so a rejected
            // call leaves both tables untouched.
            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DCarConfigureSection.AddDlrConfigureSection,专营店不能为空！");
            }

            if (!dicParam.ContainsKey("CAR_CONFIG_ID") || string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DCarConfigureSection.AddDlrConfigureSection,车型配置不能为空！");
            }

            // SECTION has to pass StringHelper.IsSignlessInter, while ASSIGN_QUOTA below is
            // checked with StringHelper.IsInter; both values stay strings and are bound into the
            // SQL as given.
            if (!dicParam.ContainsKey("SECTION") || string.IsNullOrEmpty(dicParam["SECTION"]) || !StringHelper.IsSignlessInter(dicParam["SECTION"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DCarConfigureSection.AddDlrConfigureSection,节数必须为正整数！");
            }


            if (!dicParam.ContainsKey("ASSIGN_QUOTA") || string.IsNullOrEmpty(dicParam["ASSIGN_QUOTA"]) || !StringHelper.IsInter(dicParam["ASSIGN_QUOTA"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DCarConfigureSection.AddDlrConfigureSection,分配额必须为正整数！");
            }


            // Brand is required here because it is one of the four columns that identify the row
            // in the existence check and is written into both the log and the quota row.
            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DCarConfigureSection.AddDlrConfigureSection,品牌不能为空！");
            }

            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DCarConfigureSection.AddDlrConfigureSection,用户ID不能为空！");
            }

            // The existence check filters on DLR_ID, SECTION, CAR_CONFIG_ID and CAR_BRAND_CODE;
            // when a matching row is found, the method raises DataAccessException instead of
            // inserting a second row for the same combination.
            if (!IsExistsDlrConfigureSection(tran, dicParam))
            {
                // The id is generated in C# rather than with SYS_GUID() in the insert, so the same
                // value can be bound as @ASSING_QUOTA_ID and returned to the caller in dicRow
                // afterwards.
                string sGUid = StringHelper.GetGUID();
                dicParam1["ASSING_QUOTA_ID"] = sGUid;
                dicParam1["DLR_ID"] = dicParam["DLR_ID"];
                dicParam1["CAR_CONFIG_ID"] = dicParam["CAR_CONFIG_ID"];
                dicParam1["SECTION"] = dicParam["SECTION"];
                dicParam1["ASSIGN_QUOTA"] = dicParam["ASSIGN_QUOTA"];
                dicParam1["CAR_BRAND_CODE"] = dicParam["CAR_BRAND_CODE"];
                dicParam1["USER_ID"] = dicParam["USER_ID"];
                // A new row has no waiting, original-type or replacement-type assignments yet, so
                // its usable quota starts equal to the assigned quota; for ASSIGN_QUOTA "5" the
                // row gets CAN_USE_SECTION "5", matching the zeros the log insert writes for the
                // old quota and the three counters.
                dicParam1["CAN_USE_SECTION"] = dicParam["ASSIGN_QUOTA"];
                dicParam1["REMARK"] = "专营店节配额（调整）新增";


                //插入专营店配置节配额日志
                string sqlLog = @"INSERT INTO T_VE_DB_ASSING_QUOTA_LOG /*分配数量设置日志*/
                (ASSING_QUOTA_LOG_ID,
                 DLR_ID,
                 CAR_CONFIG_ID,
                 SECTION,
                 NEW_ASSIGN_QUOTA,
                 OLD_ASSIGN_QUOTA,
                 WAIT_ASSIGN_QTY,
                 SOURCE_CARTYPE_ASSIGN_QTY,
                 REPLACE_CARTYPE_ASSIGN_QTY,
                 CAN_USE_SECTION,
                 CAR_BRAND_CODE,
                 CREATOR,
                 MODIFIER,
                 REMARK)
              VALUES
                (SYS_GUID(), /*ASSING_QUOTA_LOG_ID:分配数量设置日志ID*/
                 @DLR_ID, /*DLR_ID:专营店ID*/
                 @CAR_CONFIG_ID, /*CAR_CONFIG_ID:车型配置ID*/
                 @SECTION, /*SECTION:节数*/
                 @ASSIGN_QUOTA, /*NEW_ASSIGN_QUOTA:新分配额*/
                 '0', /*OLD_ASSIGN_QUOTA:旧分配额*/
                 '0', /*WAIT_ASSIGN_QTY:等待分配数*/
                 '0', /*SOURCE_CARTYPE_ASSIGN_QTY:原车型已分配数*/
                 '0', /*REPLACE_CARTYPE_ASSIGN_QTY:替代车型已分配数*/
                 @ASSIGN_QUOTA, /*CAN_USE_SECTION:可用解配额*/
                 @CAR_BRAND_CODE, /*CAR_BRAND_CODE:品牌编码*/
                 @USER_ID, /*CREATOR:创建人*/
                 @USER_ID, /*MODIFIER:最后更新人员*/
                 @REMARK)";

                //插入专营店配置节配额
                string sql = @"INSERT INTO T_VE_DB_ASSING_QUOTA /**/
                (ASSING_QUOTA_ID,
                 DLR_ID,
                 CAR_CONFIG_ID,
                 SECTION,
                 ASSIGN_QUOTA,
                 CAN_USE_SECTION,
                 CAR_BRAND_CODE,
                 CREATOR,
                 MODIFIER)
              VALUES
                (@ASSING_QUOTA_ID, /*ASSING_QUOTA_ID:分配数量ID*/
                 @DLR_ID, /*DLR_ID:专营店ID*/
                 @CAR_CONFIG_ID, /*CAR_CONFIG_ID:车型配置ID*/
                 @SECTION, /*SECTION:节数*/
                 @ASSIGN_QUOTA, /*ASSIGN_QUOTA:分配额*/
                 @CAN_USE_SECTION, /*CAN_USE_SECTION:可用解配额*/
                 @CAR_BRAND_CODE, /*CAR_BRAND_CODE:品牌编码*/
                 @USER_ID, /*CREATOR:创建人*/
                 @USER_ID /*MODIFIER:最后更新人员*/)";
                // The log row is inserted first and the quota row second, each call receiving the
                // names of the parameters its SQL text uses; both are single-row VALUES inserts,
                // so each is expected to report one affected row.
                int irow1 = SqlQueryParser.Update(sqlLog, dicParam1, tran, new string[] { "DLR_ID", "CAR_CONFIG_ID", "SECTION", "ASSIGN_QUOTA", "CAR_BRAND_CODE", "USER_ID", "REMARK" });
                int irow = SqlQueryParser.Update(sql, dicParam1, tran, new string[] { "ASSING_QUOTA_ID", "DLR_ID", "CAR_CONFIG_ID", "SECTION", "ASSIGN_QUOTA", "CAN_USE_SECTION", "CAR_BRAND_CODE", "USER_ID" });

                // One row from each insert gives a total of two; anything less raises
                // ConcurrencyException, leaving the caller to roll back the transaction so that
                // neither the log nor the quota row is kept.
                if (irow + irow1 < 2)
                {
                    throw new ConcurrencyException("保存失败");
                }

                // The returned dictionary carries only the new row's id under ASSING_QUOTA_ID, and
                // it is filled only after both inserts passed the row-count check.
                dicRow["ASSING_QUOTA_ID"] = sGUid;
                return dicRow;
            }
            else
            {
                // Reached when a row for this dealer, configuration, section and brand already
                // exists; UpdateDlrConfigureSection handles that case by recalculating the row
                // instead.
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DCarConfigureSection.AddDlrConfigureSection,专营店节配额信息已存在！");
            }
        }

        /// <summary>
        /// 专营店配置节配额信息更新
        /// </summary>
        /// <param name="tran">数据库事务处理</param>
        /// <param name="dicParam">参数表</param>
        public void UpdateDlrConfigureSection(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Works as an upsert: for an existing row it logs the change and recalculates the
            // quota, otherwise it inserts a new row with the same SQL as AddDlrConfigureSection,
            // but without the duplicate error.
            IDictionary<string, string> dicParam1 = ObjectExtentions.DicConstruct(dicParam);

            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DCarConfigureSection.UpdateDlrConfigureSection,专营店不能为空！");
            }

            if (!dicParam.ContainsKey("CAR_CONFIG_ID") || string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DCarConfigureSection.UpdateDlrConfigureSection,车型配置不能为空！");
            }

            // SECTION is checked here with StringHelper.IsInter, whereas AddDlrConfigureSection
            // and ClearDlrConfigureSection use StringHelper.IsSignlessInter. CAR_BRAND_CODE has no
            // check of its own, yet both branches read it with the indexer, so callers must supply
            // it.
            if (!dicParam.ContainsKey("SECTION") || string.IsNullOrEmpty(dicParam["SECTION"]) || !StringHelper.IsInter(dicParam["SECTION"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DCarConfigureSection.UpdateDlrConfigureSection,节数必须为正整数！");
            }

            if (!dicParam.ContainsKey("ASSIGN_QUOTA") || string.IsNullOrEmpty(dicParam["ASSIGN_QUOTA"]) || !StringHelper.IsInter(dicParam["ASSIGN_QUOTA"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DCarConfigureSection.UpdateDlrConfigureSection,分配额必须为正整数！");
            }

            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DCarConfigureSection.UpdateDlrConfigureSection,用户ID不能为空！");
            }

            // Existence is decided on dealer, section, configuration and brand, which are also the
            // four WHERE keys of the log SELECT and the UPDATE in this branch, so the row found
            // here is the row those statements read and change.
            if (IsExistsDlrConfigureSection(tran, dicParam))
            {
                #region

                dicParam1["DLR_ID"] = dicParam["DLR_ID"];
                dicParam1["CAR_CONFIG_ID"] = dicParam["CAR_CONFIG_ID"];
                dicParam1["SECTION"] = dicParam["SECTION"];
                dicParam1["ASSIGN_QUOTA"] = dicParam["ASSIGN_QUOTA"];
                dicParam1["USER_ID"] = dicParam["USER_ID"];
                dicParam1["CAR_BRAND_CODE"] = dicParam["CAR_BRAND_CODE"];
                // REMARK is bound only into the log insert; the quota table itself keeps no remark
                // in these statements.
                dicParam1["REMARK"] = "专营店节配额（调整）修改";

                //插入专营店配置节配额日志
                string sqlLog = @"INSERT INTO T_VE_DB_ASSING_QUOTA_LOG /*分配数量设置日志*/
                (ASSING_QUOTA_LOG_ID,
                 DLR_ID,
                 CAR_CONFIG_ID,
                 SECTION,
                 NEW_ASSIGN_QUOTA,
                 OLD_ASSIGN_QUOTA,
                 WAIT_ASSIGN_QTY,
                 SOURCE_CARTYPE_ASSIGN_QTY,
                 REPLACE_CARTYPE_ASSIGN_QTY,
                 CAN_USE_SECTION,
                 CAR_BRAND_CODE,
                 CREATOR,
                 MODIFIER,
                 REMARK)
                SELECT SYS_GUID(),
                       A.DLR_ID,
                       A.CAR_CONFIG_ID,
                       A.SECTION,
                       @ASSIGN_QUOTA,
                       A.ASSIGN_QUOTA,
                       A.WAIT_ASSIGN_QTY,
                       A.SOURCE_CARTYPE_ASSIGN_QTY,
                       A.REPLACE_CARTYPE_ASSIGN_QTY,
                       TO_NUMBER(@ASSIGN_QUOTA) - NVL(A.WAIT_ASSIGN_QTY, 0) -
                       NVL(A.SOURCE_CARTYPE_ASSIGN_QTY, 0) -
                       NVL(A.REPLACE_CARTYPE_ASSIGN_QTY, 0),
                       A.CAR_BRAND_CODE,
                       @USER_ID,
                       @USER_ID,
                       @REMARK
                  FROM T_VE_DB_ASSING_QUOTA A
                 WHERE A.DLR_ID = @DLR_ID
                   AND A.CAR_CONFIG_ID = @CAR_CONFIG_ID
                   AND A.SECTION = @SECTION
                   AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE";

                //修改专营店配置节配额
                string sql = @"UPDATE T_VE_DB_ASSING_QUOTA A /*分配数量设置*/
                 SET A.ASSIGN_QUOTA      = @ASSIGN_QUOTA, /*分配额*/
                     A.CAN_USE_SECTION   = TO_NUMBER(@ASSIGN_QUOTA) -
                                           NVL(A.WAIT_ASSIGN_QTY, 0) -
                                           NVL(A.SOURCE_CARTYPE_ASSIGN_QTY, 0) -
                                           NVL(A.REPLACE_CARTYPE_ASSIGN_QTY, 0), /*可用节配额*/
                     A.MODIFIER          = @USER_ID, /*最后更新人员*/
                     A.LAST_UPDATED_DATE=SYSDATE,
                     A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
               WHERE A.DLR_ID = @DLR_ID
                 AND A.CAR_CONFIG_ID = @CAR_CONFIG_ID
                 AND A.SECTION = @SECTION
                 AND A.IS_ENABLE = '1'
                 AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE";

                // The log INSERT ... SELECT runs before the UPDATE, so it can still read the old
                // ASSIGN_QUOTA into OLD_ASSIGN_QUOTA while computing the new usable quota itself;
                // swapping the two would log the new quota as the old one. Example: a new quota of
                // 10 with waiting 2, original-type 1 and replacement-type 0 gives CAN_USE_SECTION
                // 10 - 2 - 1 - 0 = 7 in both the log and the row.
                int irow1 = SqlQueryParser.Update(sqlLog, dicParam1, tran, new string[] { "ASSIGN_QUOTA", "USER_ID", "REMARK", "DLR_ID", "CAR_CONFIG_ID", "SECTION", "CAR_BRAND_CODE" });
                // The UPDATE matches on the four key columns plus IS_ENABLE '1' rather than on a
                // previously read control id, and it stamps LAST_UPDATED_DATE and a new
                // UPDATE_CONTROL_ID on the row it changes.
                int irow = SqlQueryParser.Update(sql, dicParam1, tran, new string[] { "ASSIGN_QUOTA", "USER_ID", "DLR_ID", "CAR_CONFIG_ID", "SECTION", "CAR_BRAND_CODE" });

                // The log SELECT has no IS_ENABLE condition while the UPDATE has one, and the two
                // counts are simply added: a row with IS_ENABLE other than '1' gives an UPDATE
                // count of 0, and with one logged row the total is 1, which raises
                // ConcurrencyException.
                if (irow + irow1 < 2)
                {
                    throw new ConcurrencyException("保存失败");
                }
                #endregion
            }
            else
            {
                #region

                // No row exists for this combination, so a new one is inserted with its own GUID
                // and a usable quota equal to the assigned quota, and the log records zero for the
                // old quota and for all three counters.
                string sGUid = StringHelper.GetGUID();
                dicParam1["ASSING_QUOTA_ID"] = sGUid;
                dicParam1["DLR_ID"] = dicParam["DLR_ID"];
                dicParam1["CAR_CONFIG_ID"] = dicParam["CAR_CONFIG_ID"];
                dicParam1["SECTION"] = dicParam["SECTION"];
                dicParam1["ASSIGN_QUOTA"] = dicParam["ASSIGN_QUOTA"];

                dicParam1["CAR_BRAND_CODE"] = dicParam["CAR_BRAND_CODE"];
                dicParam1["USER_ID"] = dicParam["USER_ID"];
                dicParam1["CAN_USE_SECTION"] = dicParam["ASSIGN_QUOTA"];
                dicParam1["REMARK"] = "专营店节配额（调整）新增";

                //插入专营店配置节配额日志
                string sqlLog = @"INSERT INTO T_VE_DB_ASSING_QUOTA_LOG /*分配数量设置日志*/
                (ASSING_QUOTA_LOG_ID,
                 DLR_ID,
                 CAR_CONFIG_ID,
                 SECTION,
                 NEW_ASSIGN_QUOTA,
                 OLD_ASSIGN_QUOTA,
                 WAIT_ASSIGN_QTY,
                 SOURCE_CARTYPE_ASSIGN_QTY,
                 REPLACE_CARTYPE_ASSIGN_QTY,
                 CAN_USE_SECTION,
                 CAR_BRAND_CODE,
                 CREATOR,
                 MODIFIER,
                 REMARK)
              VALUES
                (SYS_GUID(), /*ASSING_QUOTA_LOG_ID:分配数量设置日志ID*/
                 @DLR_ID, /*DLR_ID:专营店ID*/
                 @CAR_CONFIG_ID, /*CAR_CONFIG_ID:车型配置ID*/
                 @SECTION, /*SECTION:节数*/
                 @ASSIGN_QUOTA, /*NEW_ASSIGN_QUOTA:新分配额*/
                 '0', /*OLD_ASSIGN_QUOTA:旧分配额*/
                 '0', /*WAIT_ASSIGN_QTY:等待分配数*/
                 '0', /*SOURCE_CARTYPE_ASSIGN_QTY:原车型已分配数*/
                 '0', /*REPLACE_CARTYPE_ASSIGN_QTY:替代车型已分配数*/
                 @ASSIGN_QUOTA, /*CAN_USE_SECTION:可用解配额*/
                 @CAR_BRAND_CODE, /*CAR_BRAND_CODE:品牌编码*/
                 @USER_ID, /*CREATOR:创建人*/
                 @USER_ID, /*MODIFIER:最后更新人员*/
                 @REMARK)";

                //插入专营店配置节配额
                string sql = @"INSERT INTO T_VE_DB_ASSING_QUOTA /**/
                (ASSING_QUOTA_ID,
                 DLR_ID,
                 CAR_CONFIG_ID,
                 SECTION,
                 ASSIGN_QUOTA,
                 CAN_USE_SECTION,
                 CAR_BRAND_CODE,
                 CREATOR,
                 MODIFIER)
              VALUES
                (@ASSING_QUOTA_ID, /*ASSING_QUOTA_ID:分配数量ID*/
                 @DLR_ID, /*DLR_ID:专营店ID*/
                 @CAR_CONFIG_ID, /*CAR_CONFIG_ID:车型配置ID*/
                 @SECTION, /*SECTION:节数*/
                 @ASSIGN_QUOTA, /*ASSIGN_QUOTA:分配额*/
                 @CAN_USE_SECTION, /*CAN_USE_SECTION:可用解配额*/
                 @CAR_BRAND_CODE, /*CAR_BRAND_CODE:品牌编码*/
                 @USER_ID, /*CREATOR:创建人*/
                 @USER_ID /*MODIFIER:最后更新人员*/)";
                // The parameter name lists match those in AddDlrConfigureSection, since the log
                // and row SQL texts in this branch are the same as there.
                int irow1 = SqlQueryParser.Update(sqlLog, dicParam1, tran, new string[] { "DLR_ID", "CAR_CONFIG_ID", "SECTION", "ASSIGN_QUOTA", "CAR_BRAND_CODE", "USER_ID", "REMARK" });
                int irow = SqlQueryParser.Update(sql, dicParam1, tran, new string[] { "ASSING_QUOTA_ID", "DLR_ID", "CAR_CONFIG_ID", "SECTION", "ASSIGN_QUOTA", "CAN_USE_SECTION", "CAR_BRAND_CODE", "USER_ID" });

                #endregion
            }
        }

        /// <summary>
        /// /修改可用节配额 -1 （任务：236430 、 236422）------采购单确认
        /// </summary>
        /// <param name="tran">数据库事务处理</param>
        /// <param name="dicParam">参数表</param>
        public void UpdateConfigureOrderAudit(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Records one purchase-order confirmation: the row's waiting count rises by one and
            // its usable quota falls by one, and the log row stores PUR_ORDER_D_ID so the change
            // is linked to that order detail.
            IDictionary<string, string> dicParam1 = ObjectExtentions.DicConstruct(dicParam);

            // All five keys are required; SECTION only has to be non-empty here, with no integer
            // check, because it is used only to find an existing row.
            if (!dicParam.ContainsKey("PUR_ORDER_D_ID") || string.IsNullOrEmpty(dicParam["PUR_ORDER_D_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DCarConfigureSection.UpdateConfigureOrderAudit,采购单子单ID不能为空！");
            }

            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DCarConfigureSection.UpdateConfigureOrderAudit,专营店ID不能为空！");
            }

            if (!dicParam.ContainsKey("CAR_CONFIG_ID") || string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DCarConfigureSection.UpdateConfigureOrderAudit,车型配置ID不能为空！");
            }

            if (!dicParam.ContainsKey("SECTION") || string.IsNullOrEmpty(dicParam["SECTION"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DCarConfigureSection.UpdateConfigureOrderAudit,节数不能为空！");
            }

            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DCarConfigureSection.UpdateConfigureOrderAudit,用户ID不能为空！");
            }

            string sUpdateControl = string.Empty;

            // Only these keys are bound by the SQL below; REMARK is fixed text for the log row and
            // PUR_ORDER_D_ID goes only into the log.
            dicParam1["DLR_ID"] = dicParam["DLR_ID"];
            dicParam1["CAR_CONFIG_ID"] = dicParam["CAR_CONFIG_ID"];
            dicParam1["SECTION"] = dicParam["SECTION"];       
            dicParam1["USER_ID"] = dicParam["USER_ID"];
            dicParam1["PUR_ORDER_D_ID"] = dicParam["PUR_ORDER_D_ID"];
            dicParam1["REMARK"] = "采购单确认";

            // QueryUpdateControlID raises DataAccessException when no row matches dealer, section
            // and configuration; otherwise the first row's UPDATE_CONTROL_ID is kept and required
            // by the UPDATE's WHERE clause. If another writer changes the row and its control id
            // in between, the UPDATE matches nothing and the row-count check below fails.
            DataTable dtbPam1 = QueryUpdateControlID(tran, dicParam1);
            // The control id is trimmed before binding; the reject and cancel methods bind it
            // without trimming.
            dicParam1["UPDATE_CONTROL_ID"] = dtbPam1.Rows[0][0].ToString().Trim();

            //插入专营店配置节配额日志
            string sqlLog = @"INSERT INTO T_VE_DB_ASSING_QUOTA_LOG /*分配数量设置日志*/
                (ASSING_QUOTA_LOG_ID,
                 DLR_ID,
                 CAR_CONFIG_ID,
                 SECTION,
                 NEW_ASSIGN_QUOTA,
                 OLD_ASSIGN_QUOTA,
                 WAIT_ASSIGN_QTY,
                 SOURCE_CARTYPE_ASSIGN_QTY,
                 REPLACE_CARTYPE_ASSIGN_QTY,
                 CAN_USE_SECTION,
                 CAR_BRAND_CODE,
                 CREATOR,
                 MODIFIER,
                 REMARK,
                 PUR_ORDER_D_ID)
                SELECT SYS_GUID(),
                       A.DLR_ID,
                       A.CAR_CONFIG_ID,
                       A.SECTION,
                       A.ASSIGN_QUOTA,
                       A.ASSIGN_QUOTA,
                       NVL(A.WAIT_ASSIGN_QTY, 0) + 1,
                       A.SOURCE_CARTYPE_ASSIGN_QTY,
                       A.REPLACE_CARTYPE_ASSIGN_QTY,
                       NVL(A.CAN_USE_SECTION, 0) - 1,
                       A.CAR_BRAND_CODE,
                       @USER_ID,
                       @USER_ID,
                       @REMARK,
                       @PUR_ORDER_D_ID
                  FROM T_VE_DB_ASSING_QUOTA A
                 WHERE A.DLR_ID = @DLR_ID
                   AND A.CAR_CONFIG_ID = @CAR_CONFIG_ID
                   AND A.SECTION = @SECTION";

            //修改专营店配置节配额
            string sql = @"UPDATE T_VE_DB_ASSING_QUOTA A /*分配数量设置*/
                 SET A.WAIT_ASSIGN_QTY   = NVL(A.WAIT_ASSIGN_QTY, 0) + 1, /*等待分配数*/
                     A.CAN_USE_SECTION   = NVL(A.CAN_USE_SECTION, 0) - 1, /*可用解配额*/
                     A.MODIFIER          = @USER_ID, /*最后更新人员*/
                     A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                     A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
               WHERE A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                 AND A.DLR_ID = @DLR_ID
                 AND A.CAR_CONFIG_ID = @CAR_CONFIG_ID
                 AND A.SECTION = @SECTION";                       
           
            // The log computes WAIT_ASSIGN_QTY + 1 and CAN_USE_SECTION - 1 from the row as it
            // stands, so it must run before the UPDATE applies the same change. Example: waiting 0
            // and usable 3 are logged as 1 and 2, and the row ends with the same values; a null
            // usable quota is read as 0 and ends at -1.
            int irow1 = SqlQueryParser.Update(sqlLog, dicParam1, tran, new string[] { "USER_ID", "REMARK", "PUR_ORDER_D_ID", "DLR_ID", "CAR_CONFIG_ID", "SECTION" });
            // The UPDATE also replaces UPDATE_CONTROL_ID with a fresh SYS_GUID(), so a later call
            // still holding the old id matches no row and fails its own row-count check.
            int irow = SqlQueryParser.Update(sql, dicParam1, tran, new string[] { "USER_ID", "UPDATE_CONTROL_ID", "DLR_ID", "CAR_CONFIG_ID", "SECTION" });

            // The log and the UPDATE are each expected to affect one row; a total below two, for
            // instance when the control id changed after it was read, raises ConcurrencyException.
            if (irow + irow1 < 2)
            {
                throw new ConcurrencyException("保存失败");
            }

        }

        /// <summary>
        /// 修改可用节配额 +1，原车型已分配数 +1（任务：236422）, 替代车型已分配数＋1(任务：奖配额按替代状态计算)
        /// </summary>
        /// <param name="tran">数据库事务处理</param>
        /// <param name="dicParam">参数表</param>
        public void UpdateConfigureCarAssign(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // 1：原车配车增1    2：替代车配车增1
            IDictionary<string, string> dicParam1 = ObjectExtentions.DicConstruct(dicParam);

            // Moves one unit from the waiting count to an assigned count when a car is matched to
            // a confirmed order detail; the usable quota is not changed here, since
            // UpdateConfigureOrderAudit is the method that lowers it. The two counters are
            // declared up front because either branch below fills them for the shared check at the
            // end.
            int irow = 0;
            int irow1 = 0;

            // TYPE is only checked for presence; the branch below treats "1" as the original car
            // type and every other non-empty value as the replacement type.
            if (!dicParam.ContainsKey("TYPE") || string.IsNullOrEmpty(dicParam["TYPE"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DCarConfigureSection.UpdateConfigureCarAssign,类型不能为空！");
            }

            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DCarConfigureSection.UpdateConfigureCarAssign,专营店ID不能为空！");
            }

            if (!dicParam.ContainsKey("CAR_CONFIG_ID") || string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DCarConfigureSection.UpdateConfigureCarAssign,车型配置ID不能为空！");
            }

            if (!dicParam.ContainsKey("SECTION") || string.IsNullOrEmpty(dicParam["SECTION"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DCarConfigureSection.UpdateConfigureCarAssign,节数不能为空！");
            }
            if (!dicParam.ContainsKey("PUR_ORDER_D_ID") || string.IsNullOrEmpty(dicParam["PUR_ORDER_D_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DCarConfigureSection.UpdateConfigureCarAssign,采购单子单ID不能为空！");
            }
            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DCarConfigureSection.UpdateConfigureCarAssign,用户ID不能为空！");
            }


            // REMARK, PUR_ORDER_D_ID and USER_ID are written only into the log row and the
            // MODIFIER column; DLR_ID, CAR_CONFIG_ID and SECTION locate the row.
            dicParam1["DLR_ID"] = dicParam["DLR_ID"];
            dicParam1["CAR_CONFIG_ID"] = dicParam["CAR_CONFIG_ID"];
            dicParam1["SECTION"] = dicParam["SECTION"];
            dicParam1["PUR_ORDER_D_ID"] = dicParam["PUR_ORDER_D_ID"];
            dicParam1["USER_ID"] = dicParam["USER_ID"];
            dicParam1["REMARK"] = "车辆配车";

            // The control id is read once before branching, so whichever branch runs guards its
            // UPDATE with the same value.
            DataTable dtbPam1 = QueryUpdateControlID(tran, dicParam1);
            dicParam1["UPDATE_CONTROL_ID"] = dtbPam1.Rows[0][0].ToString().Trim();

            // string.Equals is an exact ordinal comparison without trimming, so a TYPE of " 1"
            // takes the replacement-type branch.
            if (dicParam["TYPE"].Equals("1"))
            {

                //插入专营店配置节配额日志
                string sqlLog = @"INSERT INTO T_VE_DB_ASSING_QUOTA_LOG /*分配数量设置日志*/
                (ASSING_QUOTA_LOG_ID,
                 DLR_ID,
                 CAR_CONFIG_ID,
                 SECTION,
                 NEW_ASSIGN_QUOTA,
                 OLD_ASSIGN_QUOTA,
                 WAIT_ASSIGN_QTY,
                 SOURCE_CARTYPE_ASSIGN_QTY,
                 REPLACE_CARTYPE_ASSIGN_QTY,
                 CAN_USE_SECTION,
                 CAR_BRAND_CODE,
                 CREATOR,
                 MODIFIER,
                 REMARK,
                 PUR_ORDER_D_ID)
                SELECT SYS_GUID(),
                       A.DLR_ID,
                       A.CAR_CONFIG_ID,
                       A.SECTION,
                       A.ASSIGN_QUOTA,
                       A.ASSIGN_QUOTA,
                       NVL(A.WAIT_ASSIGN_QTY, 0) - 1,
                       NVL(A.SOURCE_CARTYPE_ASSIGN_QTY, 0) + 1,
                       A.REPLACE_CARTYPE_ASSIGN_QTY,
                       A.CAN_USE_SECTION,
                       A.CAR_BRAND_CODE,
                       @USER_ID,
                       @USER_ID,
                       @REMARK,
                       @PUR_ORDER_D_ID
                  FROM T_VE_DB_ASSING_QUOTA A
                 WHERE A.DLR_ID = @DLR_ID
                   AND A.CAR_CONFIG_ID = @CAR_CONFIG_ID
                   AND A.SECTION = @SECTION";

                //修改专营店配置节配额
                string sql = @"UPDATE T_VE_DB_ASSING_QUOTA A /*分配数量设置*/
                 SET A.SOURCE_CARTYPE_ASSIGN_QTY = NVL(A.SOURCE_CARTYPE_ASSIGN_QTY, 0) + 1, /*原车型分配数*/
                     A.WAIT_ASSIGN_QTY           = NVL(A.WAIT_ASSIGN_QTY, 0) - 1, /*等待分配配额*/
                     A.MODIFIER                  = @USER_ID, /*最后更新人员*/
                     A.LAST_UPDATED_DATE         = SYSDATE, /*最后更新时间*/
                     A.UPDATE_CONTROL_ID         = SYS_GUID() /*并发控制字段*/
               WHERE A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                 AND A.DLR_ID = @DLR_ID
                 AND A.CAR_CONFIG_ID = @CAR_CONFIG_ID
                 AND A.SECTION = @SECTION";

                // Example for the original-type branch: waiting 2 and original-type 4 become
                // waiting 1 and original-type 5 in both the log and the row, while usable quota
                // and the replacement-type count are copied unchanged.
                irow1 = SqlQueryParser.Update(sqlLog, dicParam1, tran, new string[] { "USER_ID", "REMARK", "PUR_ORDER_D_ID", "DLR_ID", "CAR_CONFIG_ID", "SECTION" });
                // This UPDATE resets UPDATE_CONTROL_ID, so the token read above cannot be reused
                // by a second call.
                irow = SqlQueryParser.Update(sql, dicParam1, tran, new string[] { "USER_ID", "UPDATE_CONTROL_ID", "DLR_ID", "CAR_CONFIG_ID", "SECTION" });

            }
            else
            {
                //插入专营店配置节配额日志
                string sqlLog = @"INSERT INTO T_VE_DB_ASSING_QUOTA_LOG /*分配数量设置日志*/
                (ASSING_QUOTA_LOG_ID,
                 DLR_ID,
                 CAR_CONFIG_ID,
                 SECTION,
                 NEW_ASSIGN_QUOTA,
                 OLD_ASSIGN_QUOTA,
                 WAIT_ASSIGN_QTY,
                 SOURCE_CARTYPE_ASSIGN_QTY,
                 REPLACE_CARTYPE_ASSIGN_QTY,
                 CAN_USE_SECTION,
                 CAR_BRAND_CODE,
                 CREATOR,
                 MODIFIER,
                 REMARK,
                 PUR_ORDER_D_ID)
                SELECT SYS_GUID(),
                       A.DLR_ID,
                       A.CAR_CONFIG_ID,
                       A.SECTION,
                       A.ASSIGN_QUOTA,
                       A.ASSIGN_QUOTA,
                       NVL(A.WAIT_ASSIGN_QTY, 0) - 1,
                       A.SOURCE_CARTYPE_ASSIGN_QTY,
                       NVL(A.REPLACE_CARTYPE_ASSIGN_QTY, 0) + 1, A.CAN_USE_SECTION,
                       A.CAR_BRAND_CODE,
                       @USER_ID,
                       @USER_ID,
                       @REMARK,
                       @PUR_ORDER_D_ID
                  FROM T_VE_DB_ASSING_QUOTA A
                 WHERE A.DLR_ID = @DLR_ID
                   AND A.CAR_CONFIG_ID = @CAR_CONFIG_ID
                   AND A.SECTION = @SECTION";

                //修改专营店配置节配额
                string sql = @"UPDATE T_VE_DB_ASSING_QUOTA A /*分配数量设置*/
                 SET A.REPLACE_CARTYPE_ASSIGN_QTY = NVL(A.REPLACE_CARTYPE_ASSIGN_QTY, 0) + 1, /*替代车型分配数*/
                     A.WAIT_ASSIGN_QTY            = NVL(A.WAIT_ASSIGN_QTY, 0) - 1, /*等待分配配额*/
                     A.MODIFIER                   = @USER_ID, /*最后更新人员*/
                     A.LAST_UPDATED_DATE          = SYSDATE, /*最后更新时间*/
                     A.UPDATE_CONTROL_ID          = SYS_GUID() /*并发控制字段*/
               WHERE A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                 AND A.DLR_ID = @DLR_ID
                 AND A.CAR_CONFIG_ID = @CAR_CONFIG_ID
                 AND A.SECTION = @SECTION";

                // The replacement-type branch follows the same pattern: waiting 2 and
                // replacement-type 0 become waiting 1 and replacement-type 1, and the
                // original-type count stays as it was.
                irow1 = SqlQueryParser.Update(sqlLog, dicParam1, tran, new string[] { "USER_ID", "REMARK", "PUR_ORDER_D_ID", "DLR_ID", "CAR_CONFIG_ID", "SECTION" });
                irow = SqlQueryParser.Update(sql, dicParam1, tran, new string[] { "USER_ID", "UPDATE_CONTROL_ID", "DLR_ID", "CAR_CONFIG_ID", "SECTION" });
            }

            // Both branches end at this single check, so either path raises ConcurrencyException
            // when the log and the UPDATE together affect fewer than two rows.
            if (irow + irow1 < 2)
            {
                throw new ConcurrencyException("保存失败");
            }

        }

        /// <summary>
        /// 采购单驳回
        /// 1 针对原车下的采购单。
        /// 修改可用节配额 +1  （任务：236434 、 236440）
        /// 2 针对系统自动下的替代车型采购单，本需求会判断系统自动生成的替代车明细。
        ///（1） 修改替代车型节配额： 等待分配数 -1，可用节配额+1
        ///  UPDATE t_ve_db_assing_quota
        ///    SET wait_assign_qty =decode(wait_assign_qty,null,0,wait_assign_qty)-1,
        ///         can_use_section=decode(can_use_section,null,0,can_use_section)+1
        ///   WHERE car_config_id =车型配置id
        ///    AND dlr_id =专营店
        ///     AND section =节数
        ///   （2）修改原车型节配额：等待分配数 -1 ，可用节配额 +1，节配额 +1(任务：301378)
        ///    UPDATE t_ve_db_assing_quota
        ///    SET wait_assign_qty =decode(wait_assign_qty,null,0,wait_assign_qty)-1,
        ///         can_use_section=decode(can_use_section,null,0,can_use_section)+1,
        ///        assign_quota =decode(assign_quota,null,0,assign_quota)+1
        ///   WHERE car_config_id =车型配置id
        ///    AND dlr_id =专营店
        ///     AND section =节数
        /// 3针对手工替代车型采购单，即驳回人工下的替代车型采购单。
        ///   修改原车型节配额：节配额 +1(任务：302856)
        ///    UPDATE t_ve_db_assing_quota
        ///   SET assign_quota =decode(assign_quota,null,0,assign_quota)+1,
        ///     can_use_section=decode(can_use_section,null,0,can_use_section)+1
        ///   WHERE car_config_id =车型配置id
        ///    AND dlr_id =专营店
        ///     AND section =节数
        /// </summary>
        /// <param name="tran">数据库事务处理</param>
        /// <param name="dicParam">参数表</param>
        public void UpdateConfigureOrderReject(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Unlike the methods above, dicParam1 starts as a new empty dictionary, so only the
            // keys copied in the chosen case are available to that case's SQL.
            IDictionary<string, string> dicParam1 = new Dictionary<string, string>();

            #region

            // The six keys are required for every TYPE; ORDER_SECTION, which TYPE "2" also reads,
            // is not checked here and is read with the indexer in that case.
            if (!dicParam.ContainsKey("TYPE") || string.IsNullOrEmpty(dicParam["TYPE"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DCarConfigureSection.UpdateConfigureOrderReject,类型不能为空！");
            }

            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DCarConfigureSection.UpdateConfigureOrderReject,专营店ID不能为空！");
            }

            if (!dicParam.ContainsKey("CAR_CONFIG_ID") || string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DCarConfigureSection.UpdateConfigureOrderReject,车型配置ID不能为空！");
            }

            if (!dicParam.ContainsKey("SECTION") || string.IsNullOrEmpty(dicParam["SECTION"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DCarConfigureSection.UpdateConfigureOrderReject,当前节数不能为空！");
            }

            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DCarConfigureSection.UpdateConfigureOrderReject,用户ID不能为空！");
            }

            if (!dicParam.ContainsKey("PUR_ORDER_D_ID") || string.IsNullOrEmpty(dicParam["PUR_ORDER_D_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DCarConfigureSection.UpdateConfigureOrderReject,采购单子单ID不能为空！");
            }

            DataTable dtbPam1 = new DataTable();

            string sUpdateControl = string.Empty;

            int irow = 0;
            int irow1 = 0;
            int irow2 = 0;
            int irow3 = 0;

            // TYPE selects how the rejected unit is returned: "1" reverses a confirmation in
            // SECTION, "2" reverses it in ORDER_SECTION and adds one unit of quota back to
            // SECTION, "3" only adds one unit of quota and usable quota back to SECTION; any other
            // value raises DataAccessException. These TYPE, SECTION and ORDER_SECTION keys are the
            // ones OrderConfigureType returns.
            string sType = dicParam["TYPE"];
            switch (sType)
            {
                #region  （1）修改原车型的节配额

                case "1":   //针对原车下的采购单

                    dicParam1["DLR_ID"] = dicParam["DLR_ID"];
                    dicParam1["CAR_CONFIG_ID"] = dicParam["CAR_CONFIG_ID"];
                    dicParam1["SECTION"] = dicParam["SECTION"];       
                    dicParam1["PUR_ORDER_D_ID"] = dicParam["PUR_ORDER_D_ID"];
            dicParam1["USER_ID"] = dicParam["USER_ID"];
                    dicParam1["REMARK"] = "专营店采购单驳回";

                    // The control id is looked up with the same dealer, configuration and section
                    // that the log and the UPDATE use, so the token guards exactly the row being
                    // changed.
                    dtbPam1 = QueryUpdateControlID(tran, dicParam1);
                    // The looked-up table is known to have a row here, because
                    // QueryUpdateControlID raises DataAccessException when it finds none.
                    dicParam1["UPDATE_CONTROL_ID"] = dtbPam1.Rows[0][0].ToString();

                    //插入专营店配置节配额日志  -----可用节配额 +1
                    string sLog1 = @" INSERT INTO T_VE_DB_ASSING_QUOTA_LOG /*分配数量设置日志*/
                                              (ASSING_QUOTA_LOG_ID,
                                                DLR_ID,
                                                CAR_CONFIG_ID,
                                                SECTION,
                                                NEW_ASSIGN_QUOTA,
                                                OLD_ASSIGN_QUOTA,
                                                WAIT_ASSIGN_QTY,
                                                SOURCE_CARTYPE_ASSIGN_QTY,
                                                REPLACE_CARTYPE_ASSIGN_QTY,
                                                CAN_USE_SECTION,
                                                CAR_BRAND_CODE,
                                                CREATOR,
                                                MODIFIER,
                                                REMARK,
                                                PUR_ORDER_D_ID)
                                        SELECT SYS_GUID(),
                                                A.DLR_ID,
                                                A.CAR_CONFIG_ID,
                                                A.SECTION,
                                                A.ASSIGN_QUOTA,
                                                A.ASSIGN_QUOTA,
                                                NVL(A.WAIT_ASSIGN_QTY, 0) - 1,
                                                A.SOURCE_CARTYPE_ASSIGN_QTY,
                                                A.REPLACE_CARTYPE_ASSIGN_QTY,
                                                NVL(A.CAN_USE_SECTION, 0) + 1,
                                                A.CAR_BRAND_CODE,
                                                @USER_ID,
                                                @USER_ID,
                                                @REMARK,
                                                @PUR_ORDER_D_ID
                                          FROM T_VE_DB_ASSING_QUOTA A
                                          WHERE A.DLR_ID = @DLR_ID
                                            AND A.CAR_CONFIG_ID = @CAR_CONFIG_ID
                                            AND A.SECTION = @SECTION";

                    //修改专营店配置节配额可用节配额   +1
                    string sMod1 = @"  UPDATE T_VE_DB_ASSING_QUOTA A /*分配数量设置*/
                   SET A.WAIT_ASSIGN_QTY   = NVL(A.WAIT_ASSIGN_QTY, 0) - 1, /*等待分配数*/
                       A.CAN_USE_SECTION   = NVL(A.CAN_USE_SECTION, 0) + 1, /*可用解配额*/
                       A.MODIFIER          = @USER_ID, /*最后更新人员*/
                       A.LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/
                 WHERE A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                   AND A.DLR_ID = @DLR_ID
                   AND A.SECTION = @SECTION
                   AND A.CAR_CONFIG_ID = @CAR_CONFIG_ID";
                    // Example: waiting 1 and usable 2 become waiting 0 and usable 3. This UPDATE
                    // changes MODIFIER and LAST_UPDATED_DATE but leaves UPDATE_CONTROL_ID as it
                    // was.
                    irow2 = SqlQueryParser.Update(sLog1, dicParam1, tran, new string[] { "USER_ID", "REMARK", "PUR_ORDER_D_ID", "DLR_ID", "CAR_CONFIG_ID", "SECTION" });
                    irow3 = SqlQueryParser.Update(sMod1, dicParam1, tran, new string[] { "USER_ID", "UPDATE_CONTROL_ID", "DLR_ID", "SECTION", "CAR_CONFIG_ID" });


                    // The pair must affect at least two rows in total or ConcurrencyException is
                    // raised.
                    if (irow2 + irow3 < 2)
                    {
                        throw new ConcurrencyException("保存失败");
                    }

                    break;

                #endregion
                #region  （2）修改原车型与替代车型的节配额

                case "2":    //报表 针对系统自动下的替代车型采购单，本需求会判断系统自动生成的替代车明细。

                    dicParam1["DLR_ID"] = dicParam["DLR_ID"];
                    dicParam1["CAR_CONFIG_ID"] = dicParam["CAR_CONFIG_ID"];
                    // SECTION is filled from ORDER_SECTION, the key OrderConfigureType fills with
                    // the section of the order's date, so the waiting and usable counters are
                    // reversed on that section's row rather than on the current one.
                    dicParam1["SECTION"] = dicParam["ORDER_SECTION"];
                    dicParam1["PUR_ORDER_D_ID"] = dicParam["PUR_ORDER_D_ID"];
                    dicParam1["USER_ID"] = dicParam["USER_ID"];
                    dicParam1["REMARK"] = "专营店采购单驳回";             

                    // The first control-id lookup targets the order-section row; a second lookup
                    // below targets the current-section row, since the two pairs of statements
                    // change different rows.
                    dtbPam1 = QueryUpdateControlID(tran, dicParam1);
                    dicParam1["UPDATE_CONTROL_ID"] = dtbPam1.Rows[0][0].ToString();

                    //插入专营店配置节配额日志  -----可用节配额 +1
                    string sLog2 = @" INSERT INTO T_VE_DB_ASSING_QUOTA_LOG /*分配数量设置日志*/
                                              (ASSING_QUOTA_LOG_ID,
                                                DLR_ID,
                                                CAR_CONFIG_ID,
                                                SECTION,
                                                NEW_ASSIGN_QUOTA,
                                                OLD_ASSIGN_QUOTA,
                                                WAIT_ASSIGN_QTY,
                                                SOURCE_CARTYPE_ASSIGN_QTY,
                                                REPLACE_CARTYPE_ASSIGN_QTY,
                                                CAN_USE_SECTION,
                                                CAR_BRAND_CODE,
                                                CREATOR,
                                                MODIFIER,
                                                REMARK,
                                                PUR_ORDER_D_ID)
                                        SELECT SYS_GUID(),
                                                A.DLR_ID,
                                                A.CAR_CONFIG_ID,
                                                A.SECTION,
                                                A.ASSIGN_QUOTA,
                                                A.ASSIGN_QUOTA,
                                                NVL(A.WAIT_ASSIGN_QTY, 0) - 1,
                                                A.SOURCE_CARTYPE_ASSIGN_QTY,
                                                A.REPLACE_CARTYPE_ASSIGN_QTY,
                                                NVL(A.CAN_USE_SECTION, 0) + 1,
                                                A.CAR_BRAND_CODE,
                                                @USER_ID,
                                                @USER_ID,
                                                @REMARK,
                                                @PUR_ORDER_D_ID
                                          FROM T_VE_DB_ASSING_QUOTA A
                                          WHERE A.DLR_ID = @DLR_ID
                                            AND A.CAR_CONFIG_ID = @CAR_CONFIG_ID
                                            AND A.SECTION = @SECTION";

                    //修改专营店配置节配额等待分配数 -1 ,可用节配额 +1
                    string sMod2 = @"   
                 UPDATE T_VE_DB_ASSING_QUOTA A /*分配数量设置*/
                    SET A.WAIT_ASSIGN_QTY   = NVL(A.WAIT_ASSIGN_QTY, 0) - 1, /*等待分配数*/
                        A.CAN_USE_SECTION   = NVL(A.CAN_USE_SECTION, 0) + 1, /*可用解配额*/
                        A.MODIFIER          = @USER_ID, /*最后更新人员*/
                        A.LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/
                  WHERE A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                    AND A.DLR_ID = @DLR_ID
                    AND A.SECTION = @SECTION
                    AND A.CAR_CONFIG_ID = @CAR_CONFIG_ID";
                    // Example for the order-section row: waiting 1 and usable 0 become waiting 0
                    // and usable 1. The counts from this pair are kept in irow2 and irow3 for the
                    // combined check after the second pair.
                    irow2 = SqlQueryParser.Update(sLog2, dicParam1, tran, new string[] { "USER_ID", "REMARK", "PUR_ORDER_D_ID", "DLR_ID", "CAR_CONFIG_ID", "SECTION" });
                    irow3 = SqlQueryParser.Update(sMod2, dicParam1, tran, new string[] { "USER_ID", "UPDATE_CONTROL_ID", "DLR_ID", "SECTION", "CAR_CONFIG_ID" });

                    // SECTION is switched to the current section and a fresh control id is read
                    // for that row. Example: an order from section 3 rejected in section 5 ends
                    // with row 3 at waiting -1 and usable +1, and row 5 at quota +1 and usable +1.
                    dicParam1["SECTION"] = dicParam["SECTION"];
                    dtbPam1 = QueryUpdateControlID(tran, dicParam1);
                    dicParam1["UPDATE_CONTROL_ID"] = dtbPam1.Rows[0][0].ToString();
                    //插入专营店配置节配额日志  -----节配额 +1
                    string sLog3 = @"        INSERT INTO T_VE_DB_ASSING_QUOTA_LOG /*分配数量设置日志*/
                        (ASSING_QUOTA_LOG_ID,
                         DLR_ID,
                         CAR_CONFIG_ID,
                         SECTION,
                         NEW_ASSIGN_QUOTA,
                         OLD_ASSIGN_QUOTA,
                         WAIT_ASSIGN_QTY,
                         SOURCE_CARTYPE_ASSIGN_QTY,
                         REPLACE_CARTYPE_ASSIGN_QTY,
                         CAN_USE_SECTION,
                         CAR_BRAND_CODE,
                         CREATOR,
                         MODIFIER,
                         REMARK,
                         PUR_ORDER_D_ID)
                        SELECT SYS_GUID(),
                               A.DLR_ID,
                               A.CAR_CONFIG_ID,
                               A.SECTION,
                               NVL(A.ASSIGN_QUOTA, 0) + 1,
                               A.ASSIGN_QUOTA,
                               A.WAIT_ASSIGN_QTY,
                               A.SOURCE_CARTYPE_ASSIGN_QTY,
                               A.REPLACE_CARTYPE_ASSIGN_QTY,
                               NVL(A.CAN_USE_SECTION, 0) + 1,
                               A.CAR_BRAND_CODE,
                               @USER_ID,
                               @USER_ID,
                               @REMARK,
                               @PUR_ORDER_D_ID
                          FROM T_VE_DB_ASSING_QUOTA A
                         WHERE A.DLR_ID = @DLR_ID
                           AND A.CAR_CONFIG_ID = @CAR_CONFIG_ID
                           AND A.SECTION = @SECTION";

                    //修改专营店配置节配额节配额 +1 , 可用节配额 +1
                    string sMod3 = @"               UPDATE T_VE_DB_ASSING_QUOTA A /*分配数量设置*/
                                SET A.ASSIGN_QUOTA      = NVL(A.ASSIGN_QUOTA, 0) + 1, /*节配额*/
                                    A.CAN_USE_SECTION   = NVL(A.CAN_USE_SECTION, 0) + 1, /*可用解配额*/
                                    A.MODIFIER          = @USER_ID, /*最后更新人员*/
                                    A.LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/
                              WHERE A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                                AND A.DLR_ID = @DLR_ID
                                AND A.SECTION = @SECTION
                                AND A.CAR_CONFIG_ID = @CAR_CONFIG_ID";

                    // The log records the incremented quota as NEW_ASSIGN_QUOTA and the current
                    // one as OLD_ASSIGN_QUOTA, which is correct only because it runs before the
                    // UPDATE raises ASSIGN_QUOTA.
                    irow = SqlQueryParser.Update(sLog3, dicParam1, tran, new string[] { "USER_ID", "REMARK", "PUR_ORDER_D_ID", "DLR_ID", "CAR_CONFIG_ID", "SECTION" });
                    irow1 = SqlQueryParser.Update(sMod3, dicParam1, tran, new string[] { "USER_ID", "UPDATE_CONTROL_ID", "DLR_ID", "SECTION", "CAR_CONFIG_ID" });

                    // All four statements share one threshold of four rows in total, one per
                    // statement.
                    if (irow + irow1+irow2+irow3 < 4)
                    {
                        throw new ConcurrencyException("保存失败");
                    }

                    break;

                #endregion

                #region （3）修改替代车型节配额

                case "3":  //手工替代车型采购单，即驳回人工下的替代车型采购单。

                    // Only the current section's row is touched: assigned and usable quota each
                    // rise by one, while the waiting and assigned-car counters are left alone.
                    // Example: quota 6 and usable 1 become 7 and 2.
                    dicParam1["DLR_ID"] = dicParam["DLR_ID"];
                    dicParam1["CAR_CONFIG_ID"] = dicParam["CAR_CONFIG_ID"];
                    dicParam1["SECTION"] = dicParam["SECTION"];
                    dicParam1["USER_ID"] = dicParam["USER_ID"];
                    dicParam1["PUR_ORDER_D_ID"] = dicParam["PUR_ORDER_D_ID"];
                    dicParam1["REMARK"] = "专营店采购单驳回";

                    dtbPam1 = QueryUpdateControlID(tran, dicParam1);
                    // The control id read here is for the same SECTION row that sLog4 and sMod4
                    // address.
                    dicParam1["UPDATE_CONTROL_ID"] = dtbPam1.Rows[0][0].ToString();


                    string sLog4 = @"                  
                                INSERT INTO T_VE_DB_ASSING_QUOTA_LOG /*分配数量设置日志*/
                                  (ASSING_QUOTA_LOG_ID,
                                   DLR_ID,
                                   CAR_CONFIG_ID,
                                   SECTION,
                                   NEW_ASSIGN_QUOTA,
                                   OLD_ASSIGN_QUOTA,
                                   WAIT_ASSIGN_QTY,
                                   SOURCE_CARTYPE_ASSIGN_QTY,
                                   REPLACE_CARTYPE_ASSIGN_QTY,
                                   CAN_USE_SECTION,
                                   CAR_BRAND_CODE,
                                   CREATOR,
                                   MODIFIER,
                                   REMARK,
                                   PUR_ORDER_D_ID)
                                  SELECT SYS_GUID(),
                                         A.DLR_ID,
                                         A.CAR_CONFIG_ID,
                                         A.SECTION,
                                         NVL(A.ASSIGN_QUOTA, 0) + 1,
                                         A.ASSIGN_QUOTA,
                                         A.WAIT_ASSIGN_QTY,
                                         A.SOURCE_CARTYPE_ASSIGN_QTY,
                                         A.REPLACE_CARTYPE_ASSIGN_QTY,
                                         NVL(A.CAN_USE_SECTION, 0) + 1,
                                         A.CAR_BRAND_CODE,
                                         @USER_ID,
                                         @USER_ID,
                                         @REMARK,
                                         @PUR_ORDER_D_ID
                                    FROM T_VE_DB_ASSING_QUOTA A
                                   WHERE A.DLR_ID = @DLR_ID
                                     AND A.CAR_CONFIG_ID = @CAR_CONFIG_ID
                                     AND A.SECTION = @SECTION";

                    //修改专营店配置节配额   节配额恢复 +1
                    string sMod4 = @"                     UPDATE T_VE_DB_ASSING_QUOTA A /*分配数量设置*/
                                      SET A.ASSIGN_QUOTA      = NVL(A.ASSIGN_QUOTA, 0) + 1, /*节配额*/
                                          A.CAN_USE_SECTION   = NVL(A.CAN_USE_SECTION, 0) + 1, /*可用解配额*/
                                          A.MODIFIER          = @USER_ID, /*最后更新人员*/
                                          A.LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/
                                    WHERE A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                                      AND A.DLR_ID = @DLR_ID
                                      AND A.SECTION = @SECTION
                                      AND A.CAR_CONFIG_ID = @CAR_CONFIG_ID";

                    // As in the other cases, the log INSERT ... SELECT reads the row before the
                    // UPDATE changes it, so its NEW_ASSIGN_QUOTA and CAN_USE_SECTION already
                    // include the +1.
                    irow = SqlQueryParser.Update(sLog4, dicParam1, tran, new string[] { "USER_ID", "REMARK", "PUR_ORDER_D_ID", "DLR_ID", "CAR_CONFIG_ID", "SECTION" });
                    irow1 = SqlQueryParser.Update(sMod4, dicParam1, tran, new string[] { "USER_ID", "UPDATE_CONTROL_ID", "DLR_ID", "SECTION", "CAR_CONFIG_ID" });


                    if (irow + irow1 < 2)
                    {
                        throw new ConcurrencyException("保存失败");
                    }
                    
                    break;
                #endregion

                // Reached for any TYPE outside "1" to "3"; the checks above only make sure TYPE is
                // non-empty.
                default:
                    throw new DataAccessException("不支持的节配额类型");
            }

            #endregion

        }

        /// <summary>
        /// 手工配车解除
        /// （1） 原车型节配额 -1 ，替代车型节配额+1
        ///UPDATE t_ve_db_assing_quota
        ///    SET source_cartype_assign_qty =decode(source_cartype_assign_qty,null,0,source_cartype_assign_qty)-1,
        ///         can_use_section=decode(can_use_section,null,0,can_use_section)-1
        ///   WHERE car_config_id =车型配置id
        ///    AND dlr_id =专营店
        ///     AND section =节数
        ///
        ///     UPDATE t_ve_db_assing_quota
        ///    SET replace_cartype_assign_qty =decode(replace_cartype_assign_qty,null,0,replace_cartype_assign_qty)+1,
        ///         can_use_section=decode(can_use_section,null,0,can_use_section)+1
        ///   WHERE car_config_id =车型配置id
        ///    AND dlr_id =专营店
        ///     AND section =节数
        ///(2） 解除原车型与替代车型节配额
        ///UPDATE t_ve_db_assing_quota
        ///    SET source_cartype_assign_qty =decode(source_cartype_assign_qty,null,0,source_cartype_assign_qty)-1,
        ///         can_use_section=decode(can_use_section,null,0,can_use_section)-1
        ///   WHERE car_config_id =车型配置id
        ///    AND dlr_id =专营店
        ///     AND section =节数
        ///
        ///     UPDATE t_ve_db_assing_quota
        ///    SET replace_cartype_assign_qty =decode(replace_cartype_assign_qty,null,0,replace_cartype_assign_qty)+1,
        ///         can_use_section=decode(can_use_section,null,0,can_use_section)+1
        ///   WHERE car_config_id =车型配置id
        ///    AND dlr_id =专营店
        ///     AND section =节数
        ///（3为替代车的情况，置换车型解除 替代车型节配额 + 1，原车型节配额 (任务 303371)
        ///UPDATE t_ve_db_assing_quota
        ///   SET assign_quota =decode(assign_quota,null,0,assign_quota)+1,
        ///     can_use_section=decode(can_use_section,null,0,can_use_section)+1
        ///   WHERE car_config_id =车型配置id
        ///    AND dlr_id =专营店
        ///     AND section =节数
        ///
        ///     UPDATE t_ve_db_assing_quota
        ///    SET replace_cartype_assign_qty =decode(replace_cartype_assign_qty,null,0,replace_cartype_assign_qty)-1,
        ///         can_use_section=decode(can_use_section,null,0,can_use_section)+1
        ///   WHERE car_config_id =车型配置id
        ///    AND dlr_id =专营店
        ///     AND section =节数
        /// </summary>
        /// <param name="tran">数据库事务处理</param>
        /// <param name="dicParam">参数表</param>
        public void UpdateConfigureCarCancel(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // As in the reject method, dicParam1 starts empty and each case copies the keys its
            // SQL needs; CAR_TYPE is consulted only in case "1".
            IDictionary<string, string> dicParam1 = new Dictionary<string, string>();
            #region

            // Seven keys are required for every TYPE, including CAR_TYPE even when TYPE is not
            // "1"; ORDER_SECTION, read by TYPE "2", has no check here.
            if (!dicParam.ContainsKey("TYPE") || string.IsNullOrEmpty(dicParam["TYPE"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DCarConfigureSection.UpdateConfigureCarCancel,节配额类型不能为空！");
            }

            if (!dicParam.ContainsKey("CAR_TYPE") || string.IsNullOrEmpty(dicParam["CAR_TYPE"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DCarConfigureSection.UpdateConfigureCarCancel,配车类型不能为空！");
            }

            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DCarConfigureSection.UpdateConfigureCarCancel,专营店ID不能为空！");
            }

            if (!dicParam.ContainsKey("CAR_CONFIG_ID") || string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DCarConfigureSection.UpdateConfigureCarCancel,车型配置ID不能为空！");
            }

            if (!dicParam.ContainsKey("SECTION") || string.IsNullOrEmpty(dicParam["SECTION"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DCarConfigureSection.UpdateConfigureCarCancel,当前节数不能为空！");
            }

            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DCarConfigureSection.UpdateConfigureCarCancel,用户ID不能为空！");
            }

            if (!dicParam.ContainsKey("PUR_ORDER_D_ID") || string.IsNullOrEmpty(dicParam["PUR_ORDER_D_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DCarConfigureSection.UpdateConfigureCarCancel,采购单子单ID不能为空！");
            }

            DataTable dtbPam1 = new DataTable();

            string sUpdateControl = string.Empty;

            int irow = 0;
            int irow1 = 0;
            int irow2 = 0;
            int irow3 = 0;

            // TYPE "1" releases one assigned car in the current SECTION, "2" releases it from
            // ORDER_SECTION and returns one unit of quota to SECTION, "3" only returns one unit of
            // quota and usable quota to SECTION; other values raise DataAccessException.
            string sType = dicParam["TYPE"];
            switch (sType)
            {
                case "1":  
                    #region   TYPE为1

                    // CAR_TYPE is trimmed before comparison; "1" releases an original-type
                    // assignment, and any other value releases a replacement-type assignment.
                    if (dicParam["CAR_TYPE"].Trim().Equals("1"))//原车解除
                    {                        
                        dicParam1["DLR_ID"] = dicParam["DLR_ID"];
                        dicParam1["CAR_CONFIG_ID"] = dicParam["CAR_CONFIG_ID"];
                        dicParam1["SECTION"] = dicParam["SECTION"];                     
                        dicParam1["PUR_ORDER_D_ID"] = dicParam["PUR_ORDER_D_ID"];
                       dicParam1["USER_ID"] = dicParam["USER_ID"];
                        dicParam1["REMARK"] = "手工配车解除";

                        // The control id comes from the row the log and UPDATE below address: same
                        // dealer, configuration and section.
                        dtbPam1 = QueryUpdateControlID(tran, dicParam1);
                        dicParam1["UPDATE_CONTROL_ID"] = dtbPam1.Rows[0][0].ToString();

                        //插入专营店配置节配额日志 
                        string sqlLog = @"INSERT INTO T_VE_DB_ASSING_QUOTA_LOG /*分配数量设置日志*/
                (ASSING_QUOTA_LOG_ID,
                 DLR_ID,
                 CAR_CONFIG_ID,
                 SECTION,
                 NEW_ASSIGN_QUOTA,
                 OLD_ASSIGN_QUOTA,
                 WAIT_ASSIGN_QTY,
                 SOURCE_CARTYPE_ASSIGN_QTY,
                 REPLACE_CARTYPE_ASSIGN_QTY,
                 CAN_USE_SECTION,
                 CAR_BRAND_CODE,
                 CREATOR,
                 MODIFIER,
                 REMARK,
                 PUR_ORDER_D_ID)
                SELECT SYS_GUID(),
                       A.DLR_ID,
                       A.CAR_CONFIG_ID,
                       A.SECTION,
                       A.ASSIGN_QUOTA,
                       A.ASSIGN_QUOTA,
                       A.WAIT_ASSIGN_QTY,
                       NVL(A.SOURCE_CARTYPE_ASSIGN_QTY, 0) - 1,
                       A.REPLACE_CARTYPE_ASSIGN_QTY,
                       NVL(A.CAN_USE_SECTION, 0) + 1,
                       A.CAR_BRAND_CODE,
                       @USER_ID,
                       @USER_ID,
                       @REMARK,
                       @PUR_ORDER_D_ID
                  FROM T_VE_DB_ASSING_QUOTA A
                 WHERE A.DLR_ID = @DLR_ID
                   AND A.CAR_CONFIG_ID = @CAR_CONFIG_ID
                   AND A.SECTION = @SECTION";

                        //修改专营店配置节配额
                        string sMod1 = @"UPDATE T_VE_DB_ASSING_QUOTA A /*分配数量设置*/
                 SET A.SOURCE_CARTYPE_ASSIGN_QTY = NVL(A.SOURCE_CARTYPE_ASSIGN_QTY, 0) - 1, /*原车型分配数*/
                     A.CAN_USE_SECTION           = NVL(A.CAN_USE_SECTION, 0) + 1, /*可用解配额*/
                     A.MODIFIER                  = @USER_ID, /*最后更新人员*/
                     A.LAST_UPDATED_DATE         = SYSDATE /*最后更新时间*/
               WHERE A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                 AND A.DLR_ID = @DLR_ID
                 AND A.SECTION = @SECTION
                 AND A.CAR_CONFIG_ID = @CAR_CONFIG_ID";

                        // Example for an original-type release: original-type 3 and usable 0
                        // become original-type 2 and usable 1. The log again reads the row before
                        // the UPDATE changes it.
                        irow2 = SqlQueryParser.Update(sqlLog, dicParam1, tran, new string[] { "USER_ID", "REMARK", "PUR_ORDER_D_ID", "DLR_ID", "CAR_CONFIG_ID", "SECTION" });
                        irow3 = SqlQueryParser.Update(sMod1, dicParam1, tran, new string[] { "USER_ID", "UPDATE_CONTROL_ID", "DLR_ID", "SECTION", "CAR_CONFIG_ID" });


                        // Log and UPDATE must together report at least two rows, otherwise
                        // ConcurrencyException is raised.
                        if (irow2 + irow3 < 2)
                        {
                            throw new ConcurrencyException("保存失败");
                        }

                    }
                    else
                    {
                        #region
                        //车型调整解除
                        dicParam1["DLR_ID"] = dicParam["DLR_ID"];
                        // The replacement-type branch uses the same keys and control-id lookup as
                        // the original-type one; only the counter being decreased differs.
                        dicParam1["CAR_CONFIG_ID"] = dicParam["CAR_CONFIG_ID"];
                        dicParam1["SECTION"] = dicParam["SECTION"];     
                        dicParam1["PUR_ORDER_D_ID"] = dicParam["PUR_ORDER_D_ID"];
                        dicParam1["USER_ID"] = dicParam["USER_ID"];
                        dicParam1["REMARK"] = "手工配车解除";

                        dtbPam1 = QueryUpdateControlID(tran, dicParam1);
                        dicParam1["UPDATE_CONTROL_ID"] = dtbPam1.Rows[0][0].ToString();

                        //插入专营店配置节配额日志 
                        string sqlLog = @"INSERT INTO T_VE_DB_ASSING_QUOTA_LOG /*分配数量设置日志*/
                (ASSING_QUOTA_LOG_ID,
                 DLR_ID,
                 CAR_CONFIG_ID,
                 SECTION,
                 NEW_ASSIGN_QUOTA,
                 OLD_ASSIGN_QUOTA,
                 WAIT_ASSIGN_QTY,
                 SOURCE_CARTYPE_ASSIGN_QTY,
                 REPLACE_CARTYPE_ASSIGN_QTY,
                 CAN_USE_SECTION,
                 CAR_BRAND_CODE,
                 CREATOR,
                 MODIFIER,
                 REMARK,
                 PUR_ORDER_D_ID)
                SELECT SYS_GUID(),
                       A.DLR_ID,
                       A.CAR_CONFIG_ID,
                       A.SECTION,
                       A.ASSIGN_QUOTA,
                       A.ASSIGN_QUOTA,
                       A.WAIT_ASSIGN_QTY,
                       A.SOURCE_CARTYPE_ASSIGN_QTY,
                       NVL(A.REPLACE_CARTYPE_ASSIGN_QTY, 0) - 1,
                       NVL(A.CAN_USE_SECTION, 0) + 1,
                       A.CAR_BRAND_CODE,
                       @USER_ID,
                       @USER_ID,
                       @REMARK,
                       @PUR_ORDER_D_ID
                  FROM T_VE_DB_ASSING_QUOTA A
                 WHERE A.DLR_ID = @DLR_ID
                   AND A.CAR_CONFIG_ID = @CAR_CONFIG_ID
                   AND A.SECTION = @SECTION";

                        //修改专营店配置节配额
                        string sMod1 = @"UPDATE T_VE_DB_ASSING_QUOTA A /*分配数量设置*/
                 SET A.REPLACE_CARTYPE_ASSIGN_QTY = NVL(A.REPLACE_CARTYPE_ASSIGN_QTY, 0) - 1, /*替代车型分配数*/
                     A.CAN_USE_SECTION            = NVL(A.CAN_USE_SECTION, 0) + 1, /*可用解配额*/
                     A.MODIFIER                   = @USER_ID, /*最后更新人员*/
                     A.LAST_UPDATED_DATE          = SYSDATE /*最后更新时间*/
               WHERE A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                 AND A.DLR_ID = @DLR_ID
                 AND A.SECTION = @SECTION
                 AND A.CAR_CONFIG_ID = @CAR_CONFIG_ID";

                        // Example for a replacement-type release: replacement-type 2 and usable 0
                        // become 1 and 1, with the original-type and waiting counts unchanged.
                        irow2 = SqlQueryParser.Update(sqlLog, dicParam1, tran, new string[] { "USER_ID", "REMARK", "PUR_ORDER_D_ID", "DLR_ID", "CAR_CONFIG_ID", "SECTION" });
                        irow3 = SqlQueryParser.Update(sMod1, dicParam1, tran, new string[] { "USER_ID", "UPDATE_CONTROL_ID", "DLR_ID", "SECTION", "CAR_CONFIG_ID" });


                        // The same two-row threshold applies to the replacement-type pair.
                        if (irow2 + irow3 < 2)
                        {
                            throw new ConcurrencyException("保存失败");
                        }

                        #endregion
                    }

                    break;

                #endregion

                case "2": 
                    #region  TYPE为2

                    // The first pair works on the order-section row, found through ORDER_SECTION,
                    // where the original-type count drops by one and usable quota rises by one.
                    dicParam1["DLR_ID"] = dicParam["DLR_ID"];
                    dicParam1["CAR_CONFIG_ID"] = dicParam["CAR_CONFIG_ID"];
                    dicParam1["SECTION"] = dicParam["ORDER_SECTION"];                 
                    dicParam1["PUR_ORDER_D_ID"] = dicParam["PUR_ORDER_D_ID"];
                    dicParam1["USER_ID"] = dicParam["USER_ID"];
                    dicParam1["REMARK"] = "手工配车解除";
                    

                    // This control id guards only the order-section UPDATE; it is replaced below
                    // before the current-section pair runs.
                    dtbPam1 = QueryUpdateControlID(tran, dicParam1);
                    dicParam1["UPDATE_CONTROL_ID"] = dtbPam1.Rows[0][0].ToString();

                    //插入专营店配置节配额日志 
                    string sqlLog1 = @"INSERT INTO T_VE_DB_ASSING_QUOTA_LOG /*分配数量设置日志*/
                (ASSING_QUOTA_LOG_ID,
                 DLR_ID,
                 CAR_CONFIG_ID,
                 SECTION,
                 NEW_ASSIGN_QUOTA,
                 OLD_ASSIGN_QUOTA,
                 WAIT_ASSIGN_QTY,
                 SOURCE_CARTYPE_ASSIGN_QTY,
                 REPLACE_CARTYPE_ASSIGN_QTY,
                 CAN_USE_SECTION,
                 CAR_BRAND_CODE,
                 CREATOR,
                 MODIFIER,
                 REMARK,
                 PUR_ORDER_D_ID)
                SELECT SYS_GUID(),
                       A.DLR_ID,
                       A.CAR_CONFIG_ID,
                       A.SECTION,
                       A.ASSIGN_QUOTA,
                       A.ASSIGN_QUOTA,
                       A.WAIT_ASSIGN_QTY,
                       NVL(A.SOURCE_CARTYPE_ASSIGN_QTY, 0) - 1,
                       A.REPLACE_CARTYPE_ASSIGN_QTY,
                       NVL(A.CAN_USE_SECTION, 0) + 1,
                       A.CAR_BRAND_CODE,
                       @USER_ID,
                       @USER_ID,
                       @REMARK,
                       @PUR_ORDER_D_ID
                  FROM T_VE_DB_ASSING_QUOTA A
                 WHERE A.DLR_ID = @DLR_ID
                   AND A.CAR_CONFIG_ID = @CAR_CONFIG_ID
                   AND A.SECTION = @SECTION";

                    //修改专营店配置节配额
                    string sMod2 = @"UPDATE T_VE_DB_ASSING_QUOTA A /*分配数量设置*/
                 SET A.SOURCE_CARTYPE_ASSIGN_QTY = NVL(A.SOURCE_CARTYPE_ASSIGN_QTY, 0) - 1, /*原车型分配数*/
                     A.CAN_USE_SECTION           = NVL(A.CAN_USE_SECTION, 0) + 1, /*可用解配额*/
                     A.MODIFIER                  = @USER_ID, /*最后更新人员*/
                     A.LAST_UPDATED_DATE         = SYSDATE /*最后更新时间*/
               WHERE A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                 AND A.DLR_ID = @DLR_ID
                 AND A.SECTION = @SECTION
                 AND A.CAR_CONFIG_ID = @CAR_CONFIG_ID";

                    // The counts from the first pair land in irow2 and irow3.
                    irow2 = SqlQueryParser.Update(sqlLog1, dicParam1, tran, new string[] { "USER_ID", "REMARK", "PUR_ORDER_D_ID", "DLR_ID", "CAR_CONFIG_ID", "SECTION" });
                    irow3 = SqlQueryParser.Update(sMod2, dicParam1, tran, new string[] { "USER_ID", "UPDATE_CONTROL_ID", "DLR_ID", "SECTION", "CAR_CONFIG_ID" });
                                  
                    // Switching SECTION and rereading the control id points the second pair at the
                    // current section's row. Example: order section 2 with original-type 1 and
                    // usable 0 ends at 0 and 1, and current section 4 with quota 5 and usable 2
                    // ends at 6 and 3.
                    dicParam1["SECTION"] = dicParam["SECTION"];
                    dtbPam1 = QueryUpdateControlID(tran, dicParam1);
                    dicParam1["UPDATE_CONTROL_ID"] = dtbPam1.Rows[0][0].ToString();

                    //插入专营店配置节配额日志 
                    string sqlLog3 = @"INSERT INTO T_VE_DB_ASSING_QUOTA_LOG /*分配数量设置日志*/
                (ASSING_QUOTA_LOG_ID,
                 DLR_ID,
                 CAR_CONFIG_ID,
                 SECTION,
                 NEW_ASSIGN_QUOTA,
                 OLD_ASSIGN_QUOTA,
                 WAIT_ASSIGN_QTY,
                 SOURCE_CARTYPE_ASSIGN_QTY,
                 REPLACE_CARTYPE_ASSIGN_QTY,
                 CAN_USE_SECTION,
                 CAR_BRAND_CODE,
                 CREATOR,
                 MODIFIER,
                 REMARK,
                 PUR_ORDER_D_ID)
                SELECT SYS_GUID(),
                       A.DLR_ID,
                       A.CAR_CONFIG_ID,
                       A.SECTION,
                       NVL(A.ASSIGN_QUOTA, 0) + 1,
                       A.ASSIGN_QUOTA,
                       A.WAIT_ASSIGN_QTY,
                       A.SOURCE_CARTYPE_ASSIGN_QTY,
                       A.REPLACE_CARTYPE_ASSIGN_QTY,
                       NVL(A.CAN_USE_SECTION, 0) + 1,
                       A.CAR_BRAND_CODE,
                       @USER_ID,
                       @USER_ID,
                       @REMARK,
                       @PUR_ORDER_D_ID
                  FROM T_VE_DB_ASSING_QUOTA A
                 WHERE A.DLR_ID = @DLR_ID
                   AND A.CAR_CONFIG_ID = @CAR_CONFIG_ID
                   AND A.SECTION = @SECTION";

                    //修改专营店配置节配额
                    string sMod3 = @"UPDATE T_VE_DB_ASSING_QUOTA A /*分配数量设置*/
                 SET A.ASSIGN_QUOTA      = NVL(A.ASSIGN_QUOTA, 0) + 1, /*节配额*/
                     A.CAN_USE_SECTION   = NVL(A.CAN_USE_SECTION, 0) + 1, /*可用解配额*/
                     A.MODIFIER          = @USER_ID, /*最后更新人员*/
                     A.LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/
               WHERE A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                 AND A.DLR_ID = @DLR_ID
                 AND A.SECTION = @SECTION
                 AND A.CAR_CONFIG_ID = @CAR_CONFIG_ID";

                    // The current-section log records the raised quota as NEW_ASSIGN_QUOTA before
                    // the UPDATE applies it.
                    irow = SqlQueryParser.Update(sqlLog3, dicParam1, tran, new string[] { "USER_ID", "REMARK", "PUR_ORDER_D_ID", "DLR_ID", "CAR_CONFIG_ID", "SECTION" });
                    irow1 = SqlQueryParser.Update(sMod3, dicParam1, tran, new string[] { "USER_ID", "UPDATE_CONTROL_ID", "DLR_ID", "SECTION", "CAR_CONFIG_ID" });

                    // The current-section pair must report at least two rows in total or
                    // ConcurrencyException is raised.
                    if (irow + irow1 < 2)
                    {
                        throw new ConcurrencyException("保存失败");
                    }

                    break;
                #endregion

                #region TYPE为3

                case "3":
                    // TYPE "3" touches only the current section's row, so one control-id lookup
                    // suffices.
                    dicParam1["DLR_ID"] = dicParam["DLR_ID"];
                    dicParam1["CAR_CONFIG_ID"] = dicParam["CAR_CONFIG_ID"];
                    dicParam1["SECTION"] = dicParam["SECTION"];                   
                    dicParam1["PUR_ORDER_D_ID"] = dicParam["PUR_ORDER_D_ID"];
            dicParam1["USER_ID"] = dicParam["USER_ID"];
                    dicParam1["REMARK"] = "手工配车解除";
                    dicParam1["IN_SECTION"] = dicParam["SECTION"];

                    dtbPam1 = QueryUpdateControlID(tran, dicParam1);
                    dicParam1["UPDATE_CONTROL_ID"] = dtbPam1.Rows[0][0].ToString();

                    //插入专营店配置节配额日志 
                    string sqlLog2 = @"INSERT INTO T_VE_DB_ASSING_QUOTA_LOG /*分配数量设置日志*/
                (ASSING_QUOTA_LOG_ID,
                 DLR_ID,
                 CAR_CONFIG_ID,
                 SECTION,
                 NEW_ASSIGN_QUOTA,
                 OLD_ASSIGN_QUOTA,
                 WAIT_ASSIGN_QTY,
                 SOURCE_CARTYPE_ASSIGN_QTY,
                 REPLACE_CARTYPE_ASSIGN_QTY,
                 CAN_USE_SECTION,
                 CAR_BRAND_CODE,
                 CREATOR,
                 MODIFIER,
                 REMARK,
                 PUR_ORDER_D_ID)
                SELECT SYS_GUID(),
                       A.DLR_ID,
                       A.CAR_CONFIG_ID,
                       A.SECTION,
                       NVL(A.ASSIGN_QUOTA, 0) + 1,
                       A.ASSIGN_QUOTA,
                       A.WAIT_ASSIGN_QTY,
                       A.SOURCE_CARTYPE_ASSIGN_QTY,
                       A.REPLACE_CARTYPE_ASSIGN_QTY,
                       NVL(A.CAN_USE_SECTION, 0) + 1,
                       A.CAR_BRAND_CODE,
                       @USER_ID,
                       @USER_ID,
                       @REMARK,
                       @PUR_ORDER_D_ID
                  FROM T_VE_DB_ASSING_QUOTA A
                 WHERE A.DLR_ID = @DLR_ID
                   AND A.CAR_CONFIG_ID = @CAR_CONFIG_ID
                   AND A.SECTION = @SECTION";

                    //修改专营店配置节配额
                    string sMod4 = @"UPDATE T_VE_DB_ASSING_QUOTA A /*分配数量设置*/
                 SET A.ASSIGN_QUOTA      = NVL(A.ASSIGN_QUOTA, 0) + 1, /*节配额*/
                     A.CAN_USE_SECTION   = NVL(A.CAN_USE_SECTION, 0) + 1, /*可用解配额*/
                     A.MODIFIER          = @USER_ID, /*最后更新人员*/
                     A.LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/
               WHERE A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                 AND A.DLR_ID = @DLR_ID
                 AND A.SECTION = @SECTION
                 AND A.CAR_CONFIG_ID = @CAR_CONFIG_ID";

                    // Same effect as reject TYPE "3": quota and usable quota of the current
                    // section's row each rise by one, with the log written first. Example: quota 4
                    // and usable 0 become 5 and 1.
                    irow = SqlQueryParser.Update(sqlLog2, dicParam1, tran, new string[] { "USER_ID", "REMARK", "PUR_ORDER_D_ID", "DLR_ID", "CAR_CONFIG_ID", "SECTION" });
                    irow1 = SqlQueryParser.Update(sMod4, dicParam1, tran, new string[] { "USER_ID", "UPDATE_CONTROL_ID", "DLR_ID", "SECTION", "CAR_CONFIG_ID" });

                    if (irow + irow1 < 2)
                    {
                        throw new ConcurrencyException("保存失败");
                    }

                    break;

                #endregion

                // Any TYPE other than "1", "2" or "3" ends here with DataAccessException.
                default:
                    throw new DataAccessException("不支持的节配额类型");          
            }
            #endregion

        }

        #endregion

        #region 专营店节配额信息扩展方法

        /// <summary>
        /// 专营店节配额UPDATE_CONTROL_ID查询
        /// </summary>
        /// <param name="tran">DbTransaction</param>
        /// <param name="dicParam">参数表</param>
        /// <returns></returns>
        private DataTable QueryUpdateControlID(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Returns the matching rows rather than a single value; each caller takes Rows[0][0],
            // the first row's UPDATE_CONTROL_ID. The filter has no brand condition, so when
            // several rows match, the first one returned is used.
            SqlQueryParser sqlPam1 = new SqlQueryParser();
            sqlPam1.Sql(@"SELECT A.UPDATE_CONTROL_ID
                          FROM T_VE_DB_ASSING_QUOTA A
                        ");
            // The WHERE keyword is carried by the DLR_ID fragment, so the SECTION and
            // CAR_CONFIG_ID fragments that start with AND rely on it; each caller in this class
            // copies DLR_ID into its parameters before calling.
            sqlPam1.Sql("DLR_ID", " WHERE A.DLR_ID = @DLR_ID");
            sqlPam1.Sql("SECTION", "   AND A.SECTION = @SECTION");
            sqlPam1.Sql("CAR_CONFIG_ID", "   AND A.CAR_CONFIG_ID = @CAR_CONFIG_ID");

            // The query runs inside tran, the caller's transaction, like the log and UPDATE
            // statements that follow it.
            DataTable dtbPam1 = sqlPam1.Query(dicParam, tran);

            // An empty result means no quota row exists for that dealer, section and
            // configuration, and the DataAccessException stops the calling method; in the two-row
            // cases of the reject and cancel methods the first pair has already run by then, so
            // undoing it is left to the caller's transaction.
            if (dtbPam1.Rows.Count > 0)
            {
                return dtbPam1;
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DCarConfigureSection.QueryUpdateControlID,专营店节配额信息未设置！");
            }
        }

        /// <summary>
        /// 专营店配置节配额信息是否存在
        /// </summary>
        /// <param name="tran">DbTransaction</param>
        /// <param name="dicParam">参数表</param>
        /// <returns></returns>
        public bool IsExistsDlrConfigureSection(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Only the presence of a row matters here; the selected CAN_USE_SECTION value is not
            // read.
            SqlQueryParser sqlPam = new SqlQueryParser();
            sqlPam.Sql(@"SELECT A.CAN_USE_SECTION
                          FROM T_VE_DB_ASSING_QUOTA A
                        ");
            // WHERE rides on the DLR_ID fragment, so the SECTION, CAR_CONFIG_ID and CAR_BRAND_CODE
            // fragments, which start with AND, rely on DLR_ID being given.
            sqlPam.Sql("DLR_ID", " WHERE A.DLR_ID = @DLR_ID");
            sqlPam.Sql("SECTION", "   AND A.SECTION = @SECTION");
            sqlPam.Sql("CAR_CONFIG_ID", "   AND A.CAR_CONFIG_ID = @CAR_CONFIG_ID");
            sqlPam.Sql("CAR_BRAND_CODE", "   AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE");

            DataTable dtbPam = sqlPam.Query(dicParam, tran);

            // Any number of matching rows, one or more, counts as existing.
            return dtbPam.Rows.Count == 0 ? false : true;
        }

        /// <summary>
        /// 专营店配置节配额信息是否可用
        /// </summary>
        /// <param name="tran">DbTransaction</param>
        /// <param name="dicParam">参数表</param>
        /// <returns></returns>
        public bool IsConfigureSectionUse(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Unlike the existence check, brand is not part of this filter, and only the first
            // returned row's CAN_USE_SECTION is inspected.
            SqlQueryParser sqlPam = new SqlQueryParser();
            sqlPam.Sql(@"SELECT A.CAN_USE_SECTION
                          FROM T_VE_DB_ASSING_QUOTA A
                        ");
            sqlPam.Sql("DLR_ID", " WHERE A.DLR_ID = @DLR_ID");
            sqlPam.Sql("SECTION", "   AND A.SECTION = @SECTION");
            sqlPam.Sql("CAR_CONFIG_ID", "   AND A.CAR_CONFIG_ID = @CAR_CONFIG_ID");

            DataTable dtbPam = sqlPam.Query(dicParam, tran);

            if (dtbPam.Rows.Count > 0)
            {
                int iSection = 0;
                // TryParse leaves iSection at 0 when the value is null (DBNull.ToString gives an
                // empty string) or not an integer such as "2.5", so such rows are reported as
                // unusable; a usable count of 1 or more returns true.
                int.TryParse(dtbPam.Rows[0][0].ToString(), out iSection);

                if (iSection <= 0)
                {
                    return false;
                }
            }
            else
            {
                // A quota row that does not exist at all is treated as a setup error rather than
                // as unusable, so callers get DataAccessException instead of false.
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DCarConfigureSection.IsConfigureSectionUse,专营店节配额信息未设置！");
            }

            return true;
        }

        /// <summary>
        /// 判断采购单的节配额采购类型
        /// </summary>
        /// <param name="tran">DbTransaction</param>
        /// <param name="dicParam">参数表</param>
        /// <returns></returns>
        public IDictionary<string, string> OrderConfigureType(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Classifies an order detail by comparing the month and section of its date with those
            // of today; the returned TYPE, SECTION and ORDER_SECTION are the keys the reject and
            // cancel methods branch on.
            IDictionary<string, string> dicRow = new Dictionary<string, string>();

            SqlQueryParser sqlPam = new SqlQueryParser();
            // The section is TRUNC((day - 1) / 3) + 1, taken from ASSIGN_DATE, or CREATED_DATE
            // when that is null, and from SYSDATE. Examples: day 1 gives 1, day 9 gives 3, day 10
            // gives 4, day 28 gives 10 and day 31 gives 11, which the code below caps at 10.
            sqlPam.Sql(@"SELECT TO_CHAR(NVL(A.ASSIGN_DATE, A.CREATED_DATE), 'YYYY-MM') AS ORDER_MONTH,
                               TRUNC(TO_NUMBER(TO_CHAR(NVL(A.ASSIGN_DATE, A.CREATED_DATE), 'DD') - 1) / 3) + 1 AS ORDER_SECTION,
                               TO_CHAR(SYSDATE, 'YYYY-MM') AS NOW_MONTH,
                               TRUNC(TO_NUMBER(TO_CHAR(SYSDATE, 'DD') - 1) / 3) + 1 AS NOW_SECTION
                          FROM T_VE_BU_PUR_ORDER_D A
                         WHERE 1 = 1
                        ");
            // PUR_ORDER_D_ID selects the single order detail; the month values are formatted as
            // YYYY-MM so that they carry the year as well.
            sqlPam.Sql("PUR_ORDER_D_ID", "   AND A.PUR_ORDER_D_ID = @PUR_ORDER_D_ID");

            DataTable dtbPam = sqlPam.Query(dicParam, null);

            if (dtbPam.Rows.Count > 0)
            {
                int iSection = 0;
                int iSection1 = 0;

                // Both month strings are trimmed before comparison so padding from the data
                // provider does not split equal months.
                string sYM = dtbPam.Rows[0]["ORDER_MONTH"].ToString().Trim();
                string sNM = dtbPam.Rows[0]["NOW_MONTH"].ToString().Trim();

                // A section value that does not parse leaves its variable at 0, which then
                // compares as a section of its own.
                int.TryParse(dtbPam.Rows[0]["ORDER_SECTION"].ToString(), out iSection);
                int.TryParse(dtbPam.Rows[0]["NOW_SECTION"].ToString(), out iSection1);

                // Days 28 to 31 compute sections 10 or 11; capping both values at 10 keeps the
                // last days of a month in one section. Example: an order on day 29 (section 10)
                // and today on day 31 (11, capped to 10) compare as the same section.
                if (iSection > 10)
                {
                    iSection = 10;
                }

                if (iSection1 > 10)
                {
                    iSection1 = 10;
                }

                // Same month and same section gives "1"; same month but another section gives "2";
                // any other month gives "3", whether earlier or later, and a change of year counts
                // as another month because the strings include the year.
                if (sYM == sNM && iSection == iSection1)
                {
                    dicRow["TYPE"] = "1";
                }
                else if (sYM == sNM && iSection != iSection1)
                {
                    dicRow["TYPE"] = "2";
                }
                else
                {
                    dicRow["TYPE"] = "3";
                }

                // SECTION carries today's section and ORDER_SECTION the order's, both after the
                // cap, as strings ready to be bound.
                dicRow["SECTION"] = iSection1.ToString();
                dicRow["ORDER_SECTION"] = iSection.ToString();

            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DCarConfigureSection.IsOrderConfigureType,采购单子单不存在！");
            }

            // The returned dictionary always holds TYPE, SECTION and ORDER_SECTION when an order
            // detail was found; otherwise DataAccessException has been raised.
            return dicRow;
        }

        /// <summary>
        /// 查询专营店车型节配额信息
        /// </summary>
        /// <param name="dicParam">参数表</param>
        /// <returns></returns>
        public IDictionary<string, object> QueryDlrConfigure(IDictionary<string, string> dicParam)
        {
            // Builds a dealer-by-configuration grid with one column per section: the TEMP CTE
            // joins enabled configurations and enabled dealers, keeps the pairs present in the
            // authorisation table, left-joins quota rows, and the final PIVOT sums ASSIGN_QUOTA
            // for each section value listed in SECTION_SELECT. The result is paged through
            // QueryPage.
            SqlQueryParser sqlPam = new SqlQueryParser();
            //方案三：行列转换，同时带出ID字段和CODE字段（为了查询用）

            sqlPam.Sql(@"   WITH TEMP AS (
                            SELECT 0 IS_SELECTED,
                                   C.BIG_AREA_NAME,
                                   C.SMALL_AREA_NAME,
                                   C.PROVINCE_NAME,
                                   C.CITY_NAME,
                                   C.DLR_ID,
                                   C.DLR_CODE,
                                   C.DLR_SHORT_NAME,
                                   B.CAR_CONFIG_ID,
                                   B.CAR_CONFIG_CODE,
                                   B.CAR_SERIES_ID,
                                   B.CAR_SERIES_CODE,
                                   B.CAR_SERIES_CNCODE,
                                   B.CAR_CONFIG_CN,
                                   B.BASE_SERIES_CODE,
                                   B.BASE_CAR_SERIES_CNCODE,
                                   B.SMALL_CAR_TYPE_CODE,
                                   B.SMALL_CAR_TYPE_CN,
                                   to_char(A.ASSIGN_QUOTA) ASSIGN_QUOTA,
                                   A.SECTION,
                                   B.ADAPT_CLIMATE, /*适用气候*/
                                   B.ADAPT_CLIMATE_CN, /*适用气候中文*/
                                   B.CAR_BRAND_CODE,
                                   B.CAR_BRAND_CN,
                                   F_DB_GETLOOKVALUE('VE0014', B.SUPPLY_STATUS, '') SUPPLY_STATUS_NAME, /*供应状态名*/
                                   B.LET_STANDARD_CN
                              FROM V_VE_BASE_CARTYPECONFIG B
                             INNER JOIN V_CYVATRA_DLR_ORG_VE C 
                                    ON 1 = 1  
                                    AND C.IS_ENABLE = '1'
                                    AND B.IS_ENABLE = '1'
                             INNER JOIN T_VE_DB_VE_ORG_CAR_CONFIG CC ON B.CAR_CONFIG_ID =
                                                                        CC.CAR_CONFIG_ID
                                                                    AND C.DLR_ID =
                                                                        CC.DLR_ID
                                                                     AND CC.IS_ENABLE = '1'
                              LEFT JOIN T_VE_DB_ASSING_QUOTA A ON B.CAR_CONFIG_ID =
                                                                  A.CAR_CONFIG_ID
                                                              AND B.CAR_BRAND_CODE =
                                                                  A.CAR_BRAND_CODE
                                                              AND C.DLR_ID =
                                                                  A.DLR_ID
                                                              /*AND C.IS_ENABLE = '1'*/
                                                              AND A.IS_ENABLE = '1'");

            //销售查询所选专营负责的节套额
            if (dicParam.ContainsKey("SECTION") && !string.IsNullOrEmpty(dicParam["SECTION"]))
            {
                // The SECTION list is appended while the text still belongs to the LEFT JOIN's ON
                // clause, so it limits which quota rows join without dropping dealer and
                // configuration pairs that lack them; those pairs show empty section columns.
                sqlPam.Sql("                       AND A.SECTION IN (" + CheckSqlList(dicParam["SECTION"]) + ")");
            }

            // WHERE begins only after the join conditions; 1=1 lets the CAR_BRAND_CODE fragment,
            // which starts with AND, follow directly.
            sqlPam.Sql(@"              WHERE 1=1   ");

            sqlPam.Sql("CAR_BRAND_CODE", "                       AND B.CAR_BRAND_CODE =@CAR_BRAND_CODE");//修改查询条件，防止关联出现笛卡尔积


            // Dealer scope comes from DLR_ID when it is given; otherwise
            // DCommonRule.QueryUserDealer supplies the dealer ids for USER_ID, which is then read
            // with the indexer and so must be present.
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                sqlPam.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "C.DLR_ID"));
            }

            //增加：查询人员数据权限
            else//查询人权限设定
            {
                IDictionary<string, string> condition = new Dictionary<string, string>();
                condition["USER_ID"] = dicParam["USER_ID"];
                DCommonRule commonRule = new DCommonRule();
                string dlrId = commonRule.QueryUserDealer(condition);

                sqlPam.Sql(StringHelper.GetQueryConditionUseOr(dlrId, "C.DLR_ID"));

            }

            // Configuration and supply-status filters go through
            // StringHelper.GetQueryConditionUseOr with the column they apply to, in the same way
            // as the dealer filter.
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                sqlPam.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "B.CAR_CONFIG_ID"));
            }
            if (dicParam.ContainsKey("SUPPLY_STATUS") && !string.IsNullOrEmpty(dicParam["SUPPLY_STATUS"]))
            {
                sqlPam.Sql(StringHelper.GetQueryConditionUseOr(dicParam["SUPPLY_STATUS"], "B.SUPPLY_STATUS"));               
            }

            // SECTION_SELECT is read with the indexer, so it must be present; its single quotes
            // are stripped before CheckSqlList, so "'1','2'" becomes "1,2" and the PIVOT produces
            // one column for section 1 and one for section 2.
            sqlPam.Sql(@"                   )
             SELECT * FROM TEMP PIVOT(SUM(ASSIGN_QUOTA) FOR SECTION IN (" + CheckSqlList(dicParam["SECTION_SELECT"].Replace("'","")) + ")");
            // ORDER BY follows the closing parenthesis of the PIVOT clause; DESC applies only to
            // DLR_SHORT_NAME, the other sort columns are ascending.
            sqlPam.Sql(@")   ORDER BY BIG_AREA_NAME,DLR_ID,DLR_CODE,DLR_SHORT_NAME DESC
                                    
                        ");

            return sqlPam.QueryPage(dicParam, null);
        }

        /// <summary>
        /// 查询所有专营店车型节配额信息
        /// </summary>
        /// <param name="dicParam">参数表</param>
        /// <returns></returns>
        public IDictionary<string, object> QueryDlrConfigureAll(IDictionary<string, string> dicParam)
        {
            // Same grid as QueryDlrConfigure but unpaged: every matching row is returned in
            // DT_RESULT together with FLAG "1" and a fixed success message.
            SqlQueryParser sqlPam = new SqlQueryParser();
            //方案三：行列转换，同时带出ID字段和CODE字段（为了查询用）

            sqlPam.Sql(@"  WITH TEMP AS (
                            SELECT 0 IS_SELECTED,
                                   C.BIG_AREA_NAME,
                                   C.SMALL_AREA_NAME,
                                   C.PROVINCE_NAME,
                                   C.CITY_NAME,
                                   C.DLR_ID,
                                   C.DLR_CODE,
                                   C.DLR_SHORT_NAME,
                                   B.CAR_CONFIG_ID,
                                   B.CAR_CONFIG_CODE,
                                   B.CAR_SERIES_ID,
                                   B.CAR_SERIES_CODE,
                                   B.CAR_SERIES_CNCODE,
                                   B.CAR_CONFIG_CN,
                                   B.BASE_SERIES_CODE,
                                   B.BASE_CAR_SERIES_CNCODE,
                                   B.SMALL_CAR_TYPE_CODE,
                                   B.SMALL_CAR_TYPE_CN,
                                   to_char(A.ASSIGN_QUOTA) ASSIGN_QUOTA,
                                   A.SECTION,
                                   B.ADAPT_CLIMATE, /*适用气候*/
                                   B.ADAPT_CLIMATE_CN, /*适用气候中文*/
                                   B.CAR_BRAND_CODE,
                                   B.CAR_BRAND_CN,
                                   F_DB_GETLOOKVALUE('VE0014', B.SUPPLY_STATUS, '') SUPPLY_STATUS_NAME, /*供应状态名*/
                                   B.LET_STANDARD_CN
                              FROM V_VE_BASE_CARTYPECONFIG B
                             INNER JOIN V_CYVATRA_DLR_ORG_VE C 
                                    ON 1 = 1  
                                    AND C.IS_ENABLE = '1'
                                    AND B.IS_ENABLE = '1'
                             INNER JOIN T_VE_DB_VE_ORG_CAR_CONFIG CC ON B.CAR_CONFIG_ID =
                                                                        CC.CAR_CONFIG_ID
                                                                    AND C.DLR_ID =
                                                                        CC.DLR_ID
                                                                     AND CC.IS_ENABLE = '1'
                              LEFT JOIN T_VE_DB_ASSING_QUOTA A ON B.CAR_CONFIG_ID =
                                                                  A.CAR_CONFIG_ID
                                                              AND B.CAR_BRAND_CODE =
                                                                  A.CAR_BRAND_CODE
                                                              AND C.DLR_ID =
                                                                  A.DLR_ID
                                                              /*AND C.IS_ENABLE = '1'*/
                                                              AND A.IS_ENABLE = '1'");

            //销售查询所选专营负责的节套额
            if (dicParam.ContainsKey("SECTION") && !string.IsNullOrEmpty(dicParam["SECTION"]))
            {
                // As in the paged version, the SECTION list sits in the LEFT JOIN's ON clause, so
                // it narrows the joined quota rows without removing dealer and configuration
                // pairs.
                sqlPam.Sql("                       AND A.SECTION IN (" + CheckSqlList(dicParam["SECTION"]) + ")");
            }

            sqlPam.Sql(@"              WHERE 1=1         ");

            sqlPam.Sql("CAR_BRAND_CODE", "                       AND B.CAR_BRAND_CODE =@CAR_BRAND_CODE");//修改查询条件，防止关联时出现笛卡尔积

            //增加：查询人员数据权限
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                // Dealer scope follows the same order as the paged version: the given DLR_ID,
                // otherwise the dealers DCommonRule.QueryUserDealer returns for USER_ID.
                sqlPam.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "C.DLR_ID"));
            }
            else//查询人权限设定
            {
                IDictionary<string, string> condition = new Dictionary<string, string>();
                condition["USER_ID"] = dicParam["USER_ID"];
                DCommonRule commonRule = new DCommonRule();
                string dlrId = commonRule.QueryUserDealer(condition);

                sqlPam.Sql(StringHelper.GetQueryConditionUseOr(dlrId, "C.DLR_ID"));

            }
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                sqlPam.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "B.CAR_CONFIG_ID"));
            }
            if (dicParam.ContainsKey("SUPPLY_STATUS") && !string.IsNullOrEmpty(dicParam["SUPPLY_STATUS"]))
            {
                sqlPam.Sql(StringHelper.GetQueryConditionUseOr(dicParam["SUPPLY_STATUS"], "B.SUPPLY_STATUS"));               
            }

            // SECTION_SELECT has its quotes removed and is checked by CheckSqlList before it
            // becomes the PIVOT's IN list, exactly as in QueryDlrConfigure.
            sqlPam.Sql(@"                   )
             SELECT * FROM TEMP PIVOT(SUM(ASSIGN_QUOTA) FOR SECTION IN (" + CheckSqlList(dicParam["SECTION_SELECT"].Replace("'", "")) + ")");
            sqlPam.Sql(@")   ORDER BY BIG_AREA_NAME,DLR_ID,DLR_CODE,DLR_SHORT_NAME DESC
                                    
                        ");


            // Query returns the whole table in one call, so the result size depends only on the
            // filters above.
            DataTable df = sqlPam.Query(dicParam, null);
            IDictionary<string, object> N_dicRow = new Dictionary<string, object>();
            N_dicRow["DT_RESULT"] = df;
            N_dicRow["FLAG"] = "1";
            N_dicRow["USER_MSG"] = "查询车型节配额成功!";
            return N_dicRow;
        }

        /// <summary>
        /// 查询专营店系列节配额信息
        /// </summary>
        /// <param name="dicParam">参数表</param>
        /// <returns></returns>
        public IDictionary<string, object> QueryDlrSeriesConfigure(IDictionary<string, string> dicParam)
        {
            // Builds a dealer-by-base-series grid of monthly quotas: subquery A lists the base
            // series covered by each dealer's enabled authorisations, subquery B pivots
            // T_VE_DB_BASE_SERIES_QUOTA into twelve month columns, and the result is joined to
            // dealer data with ORG_TYPE '1' or '3'. Oracle names each PIVOT column after its
            // literal, quotes included, so the outer select lists them as double-quoted
            // identifiers such as "'01'".
            SqlQueryParser sqlPam = new SqlQueryParser();

            //方式三：行列转换，同时带出ID字段和CODE字段（为了查询用）
            sqlPam.Sql("SELECT C.BIG_AREA_NAME, C.DLR_CODE, C.DLR_SHORT_NAME, A.*, B.B_DLR_ID,B.B_BASE_SERIES_ID,NVL(B.IS_ENABLE,'0') IS_ENABLE,"
             + '"' + "'01'" + '"' + "," + '"' + "'02'" + '"' + "," + '"' + "'03'" + '"' + "," + '"' + "'04'" + '"' + "," + '"' + "'05'" + '"' + ", " + '"' + "'06'" + '"' + ", " + '"' + "'07'" + '"' + ", " + '"' + "'08'" + '"' + ", " + '"' + "'09'" + '"' + ", " + '"' + "'10'" + '"' + ", " + '"' + "'11'" + '"' + ", " + '"' + "'12'" + '"' + @"FROM (SELECT M.DLR_ID,B.CAR_BRAND_CODE,B.CAR_BRAND_CN, B.BASE_CAR_SERIES_CNCODE, B.BASE_SERIES_ID
                                  FROM T_VE_DB_VE_ORG_CAR_CONFIG M
                                 INNER JOIN V_VE_BASE_CARTYPECONFIG B ON B.CAR_CONFIG_ID =
                                                                         M.CAR_CONFIG_ID
                                 WHERE M.IS_ENABLE = '1'
                        ");

            // DLR_ID is tested through Length, so an empty value falls through to the user's
            // dealer scope, while a key holding null would raise NullReferenceException.
            if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].Length > 0)
            {
                sqlPam.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "M.DLR_ID"));
            }
            else//查询人权限设定
            {
                // Without a dealer id, USER_ID is required and the dealer list comes from
                // DCommonRule.QueryUserDealer.
                IDictionary<string, string> condition = new Dictionary<string, string>();

                condition["USER_ID"] = dicParam["USER_ID"];
                DCommonRule commonRule = new DCommonRule();
                string dlrId = commonRule.QueryUserDealer(condition);

                sqlPam.Sql(StringHelper.GetQueryConditionUseOr(dlrId, "M.DLR_ID"));
            }

            // The brand and base-series conditions land inside subquery A, ahead of its GROUP BY.
            sqlPam.Sql("CAR_BRAND_CODE", "           AND B.CAR_BRAND_CODE = @CAR_BRAND_CODE");

            //添加查询条件
            if (dicParam.ContainsKey("BASE_SERIES_ID") && dicParam["BASE_SERIES_ID"].Length > 0)
            {
                sqlPam.Sql(StringHelper.GetQueryConditionUseOr(dicParam["BASE_SERIES_ID"], "B.BASE_SERIES_ID"));
            }


            // GROUP BY collapses the many configurations of one base series into a single row per
            // dealer, base series and brand.
            sqlPam.Sql(@"         GROUP BY M.DLR_ID, B.BASE_CAR_SERIES_CNCODE, B.BASE_SERIES_ID,B.CAR_BRAND_CODE,B.CAR_BRAND_CN) A
                          LEFT JOIN(WITH TEMP AS (SELECT DISTINCT A.DLR_ID AS B_DLR_ID,
                                                                  A.BASE_SERIES_ID AS B_BASE_SERIES_ID,                                                                  
                                                                  A.ASSIGN_QUOTA,
                                                                  A.CUR_MONTH,
                                                                  NVL(A.IS_ENABLE,'0') IS_ENABLE
                                                    FROM T_VE_DB_BASE_SERIES_QUOTA A
                                                    LEFT JOIN V_VE_BASE_CARTYPECONFIG B ON A.BASE_SERIES_ID =
                                                                                           B.BASE_SERIES_ID
                                                  
                                                   WHERE 1=1
                                                     
                        ");
            // The CUR_MONTH list is checked by CheckSqlList and filters the pivot source inside
            // the LEFT JOIN, so dealers without quota rows for those months still appear, with
            // empty month columns.
            if (dicParam.ContainsKey("CUR_MONTH") && !string.IsNullOrEmpty(dicParam["CUR_MONTH"].ToString()))
            {
                sqlPam.Sql(@"                             AND A.CUR_MONTH in (" + CheckSqlList(dicParam["CUR_MONTH"].ToString()) + ") ");
            }
            
            // The pivot always lists the twelve months '01' to '12'; months excluded by CUR_MONTH
            // stay empty rather than disappearing.
            sqlPam.Sql(@")SELECT *
                          FROM TEMP PIVOT(SUM(ASSIGN_QUOTA) FOR CUR_MONTH IN ('01', '02', '03', '04', '05', '06', '07', '08', '09', '10', '11', '12'))) B ON A.DLR_ID =
                                                                                                                                                             B.B_DLR_ID
                                                                                                                                                         AND A.BASE_SERIES_ID =
                                                                                                                                                             B.B_BASE_SERIES_ID
                         INNER JOIN V_CYVATRA_DLR_ORG_VE C ON C.DLR_ID=A.DLR_ID AND C.ORG_TYPE IN ('1','3')");

            // The grid is returned in pages through QueryPage, without a transaction.
            return sqlPam.QueryPage(dicParam, null);
        }

        /// <summary>
        /// 不分页查询专营店系列节配额信息
        /// </summary>
        /// <param name="dicParam">参数表</param>
        /// <returns></returns>
        public DataTable QueryDlrBaseSeriesConfig(IDictionary<string, string> dicParam)
        {
            // Same SQL as QueryDlrSeriesConfigure; only the last call differs, returning the whole
            // DataTable instead of a page.
            SqlQueryParser sqlPam = new SqlQueryParser();

            //方式三：行列转换，同时带出ID字段和CODE字段（为了查询用）
            sqlPam.Sql("SELECT C.BIG_AREA_NAME, C.DLR_CODE, C.DLR_SHORT_NAME, A.*, B.B_DLR_ID,B.B_BASE_SERIES_ID,NVL(B.IS_ENABLE,'0') IS_ENABLE,"
             + '"' + "'01'" + '"' + "," + '"' + "'02'" + '"' + "," + '"' + "'03'" + '"' + "," + '"' + "'04'" + '"' + "," + '"' + "'05'" + '"' + ", " + '"' + "'06'" + '"' + ", " + '"' + "'07'" + '"' + ", " + '"' + "'08'" + '"' + ", " + '"' + "'09'" + '"' + ", " + '"' + "'10'" + '"' + ", " + '"' + "'11'" + '"' + ", " + '"' + "'12'" + '"' + @"FROM (SELECT M.DLR_ID,B.CAR_BRAND_CODE,B.CAR_BRAND_CN, B.BASE_CAR_SERIES_CNCODE, B.BASE_SERIES_ID
                                  FROM T_VE_DB_VE_ORG_CAR_CONFIG M
                                 INNER JOIN V_VE_BASE_CARTYPECONFIG B ON B.CAR_CONFIG_ID =
                                                                         M.CAR_CONFIG_ID
                                 WHERE M.IS_ENABLE = '1'
                        ");

            // The dealer-scope rules match the paged version: the given DLR_ID, or the dealers
            // DCommonRule.QueryUserDealer returns for USER_ID.
            if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].Length > 0)
            {
                sqlPam.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "M.DLR_ID"));
            }
            else//查询人权限设定
            {
                IDictionary<string, string> condition = new Dictionary<string, string>();

                condition["USER_ID"] = dicParam["USER_ID"];
                DCommonRule commonRule = new DCommonRule();
                string dlrId = commonRule.QueryUserDealer(condition);

                sqlPam.Sql(StringHelper.GetQueryConditionUseOr(dlrId, "M.DLR_ID"));
            }

            sqlPam.Sql("CAR_BRAND_CODE", "           AND B.CAR_BRAND_CODE = @CAR_BRAND_CODE");

            //添加查询条件
            if (dicParam.ContainsKey("BASE_SERIES_ID") && dicParam["BASE_SERIES_ID"].Length > 0)
            {
                sqlPam.Sql(StringHelper.GetQueryConditionUseOr(dicParam["BASE_SERIES_ID"], "B.BASE_SERIES_ID"));
            }


            sqlPam.Sql(@"         GROUP BY M.DLR_ID, B.BASE_CAR_SERIES_CNCODE, B.BASE_SERIES_ID,B.CAR_BRAND_CODE,B.CAR_BRAND_CN) A
                          LEFT JOIN(WITH TEMP AS (SELECT DISTINCT A.DLR_ID AS B_DLR_ID,
                                                                  A.BASE_SERIES_ID AS B_BASE_SERIES_ID,                                                                  
                                                                  A.ASSIGN_QUOTA,
                                                                  A.CUR_MONTH,
                                                                  NVL(A.IS_ENABLE,'0') IS_ENABLE
                                                    FROM T_VE_DB_BASE_SERIES_QUOTA A
                                                    LEFT JOIN V_VE_BASE_CARTYPECONFIG B ON A.BASE_SERIES_ID =
                                                                                           B.BASE_SERIES_ID
                                                  
                                                   WHERE 1=1
                                                     
                        ");
            // As in the paged version, the month filter goes through CheckSqlList and restricts
            // only the pivot source.
            if (dicParam.ContainsKey("CUR_MONTH") && !string.IsNullOrEmpty(dicParam["CUR_MONTH"].ToString()))
            {
                sqlPam.Sql(@"                             AND A.CUR_MONTH in (" + CheckSqlList(dicParam["CUR_MONTH"].ToString()) + ") ");
            }
            
            sqlPam.Sql(@")SELECT *
                          FROM TEMP PIVOT(SUM(ASSIGN_QUOTA) FOR CUR_MONTH IN ('01', '02', '03', '04', '05', '06', '07', '08', '09', '10', '11', '12'))) B ON A.DLR_ID =
                                                                                                                                                             B.B_DLR_ID
                                                                                                                                                         AND A.BASE_SERIES_ID =
                                                                                                                                                             B.B_BASE_SERIES_ID
                         INNER JOIN V_CYVATRA_DLR_ORG_VE C ON C.DLR_ID=A.DLR_ID AND C.ORG_TYPE IN ('1','3')");

            return sqlPam.Query(dicParam, null);
        }


        /// <summary>
        /// 查询车型节配额信息
        /// </summary>
        /// <param name="dicParam">参数表</param>
        public IDictionary<string, object> QueryDlrSection(IDictionary<string, string> dicParam)
        {
            // Reports, per dealer and configuration, the month's base-series quota, how much of it
            // is used and the remainder, followed by three columns for each of sections 1 to 10:
            // assigned, used and usable.
            IDictionary<string, object> dicRow = new Dictionary<string, object>();
            SqlQueryParser sqlPam = new SqlQueryParser();

            // 配额 comes from the current month's base-series quota, the used amount from
            // PACK_VE_BASE_DATA.FUN_GET_SECION_BASE_SERIES_QTY, and the usable amount is their
            // difference. Example for the section columns: a section '3' row with ASSIGN_QUOTA 5
            // and CAN_USE_SECTION 2 shows 5 assigned, 3 used and 2 usable, while rows of other
            // sections add 0 through DECODE.
            sqlPam.Sql(@"SELECT A.BIG_AREA_NAME,
                               A.DLR_CODE,
                               A.DLR_SHORT_NAME,
                               A.DLR_ID,
                               A.CAR_CONFIG_ID,
                               A.CAR_CONFIG_CODE,
                               A.CAR_SERIES_ID,
                               A.CAR_SERIES_CNCODE,
                               A.BASE_SERIES_ID,
                               A.BASE_SERIES_CNCODE,
                               A.SMALL_CAR_TYPE_CODE,
                               A.SMALL_CAR_TYPE_CN,
                               A.ADAPT_CLIMATE,
                               A.ADAPT_CLIMATE_CN,
                               A.CAR_BRAND_CODE,
                               A.CAR_BRAND_CN,
                               NVL(C.ASSIGN_QUOTA, 0) AS 配额,
                               PACK_VE_BASE_DATA.FUN_GET_SECION_BASE_SERIES_QTY(A.CAR_BRAND_CODE,
                                                        A.CAR_CONFIG_ID,
                                                        A.DLR_ID) AS 已用配额,
                                NVL(C.ASSIGN_QUOTA, 0) -
                               PACK_VE_BASE_DATA.FUN_GET_SECION_BASE_SERIES_QTY(A.CAR_BRAND_CODE,
                                                        A.CAR_CONFIG_ID,
                                                        A.DLR_ID) AS 可用配额, /* 增加可用配额 问题编号237160 modify by devuser 2015-7-2*/
                             
                               SUM(DECODE(A.SECTION, '1', NVL(A.ASSIGN_QUOTA, 0), 0)) AS 第一节配额,
                               SUM(DECODE(A.SECTION,
                                          '1',
                                          NVL(A.ASSIGN_QUOTA, 0) - NVL(A.CAN_USE_SECTION, 0),
                                          0)) AS 第一节已用配额,
                               SUM(DECODE(A.SECTION, '1', NVL(A.CAN_USE_SECTION, 0), 0)) AS 第一节可用配额,
                               SUM(DECODE(A.SECTION, '2', NVL(A.ASSIGN_QUOTA, 0), 0)) AS 第二节配额,
                               SUM(DECODE(A.SECTION,
                                          '2',
                                          NVL(A.ASSIGN_QUOTA, 0) - NVL(A.CAN_USE_SECTION, 0),
                                          0)) AS 第二节已用配额,
                               SUM(DECODE(A.SECTION, '2', NVL(A.CAN_USE_SECTION, 0), 0)) AS 第二节可用配额,
                               SUM(DECODE(A.SECTION, '3', NVL(A.ASSIGN_QUOTA, 0), 0)) AS 第三节配额,
                               SUM(DECODE(A.SECTION,
                                          '3',
                                          NVL(A.ASSIGN_QUOTA, 0) - NVL(A.CAN_USE_SECTION, 0),
                                          0)) AS 第三节已用配额,
                               SUM(DECODE(A.SECTION, '3', NVL(A.CAN_USE_SECTION, 0), 0)) AS 第三节可用配额,
                               SUM(DECODE(A.SECTION, '4', NVL(A.ASSIGN_QUOTA, 0), 0)) AS 第四节配额,
                               SUM(DECODE(A.SECTION,
                                          '4',
                                          NVL(A.ASSIGN_QUOTA, 0) - NVL(A.CAN_USE_SECTION, 0),
                                          0)) AS 第四节已用配额,
                               SUM(DECODE(A.SECTION, '4', NVL(A.CAN_USE_SECTION, 0), 0)) AS 第四节可用配额,
                               SUM(DECODE(A.SECTION, '5', NVL(A.ASSIGN_QUOTA, 0), 0)) AS 第五节配额,
                               SUM(DECODE(A.SECTION,
                                          '5',
                                          NVL(A.ASSIGN_QUOTA, 0) - NVL(A.CAN_USE_SECTION, 0),
                                          0)) AS 第五节已用配额,
                               SUM(DECODE(A.SECTION, '5', NVL(A.CAN_USE_SECTION, 0), 0)) AS 第五节可用配额,
                               SUM(DECODE(A.SECTION, '6', NVL(A.ASSIGN_QUOTA, 0), 0)) AS 第六节配额,
                               SUM(DECODE(A.SECTION,
                                          '6',
                                          NVL(A.ASSIGN_QUOTA, 0) - NVL(A.CAN_USE_SECTION, 0),
                                          0)) AS 第六节已用配额,
                               SUM(DECODE(A.SECTION, '6', NVL(A.CAN_USE_SECTION, 0), 0)) AS 第六节可用配额,
                               SUM(DECODE(A.SECTION, '7', NVL(A.ASSIGN_QUOTA, 0), 0)) AS 第七节配额,
                               SUM(DECODE(A.SECTION,
                                          '7',
                                          NVL(A.ASSIGN_QUOTA, 0) - NVL(A.CAN_USE_SECTION, 0),
                                          0)) AS 第七节已用配额,
                               SUM(DECODE(A.SECTION, '7', NVL(A.CAN_USE_SECTION, 0), 0)) AS 第七节可用配额,
                               SUM(DECODE(A.SECTION, '8', NVL(A.ASSIGN_QUOTA, 0), 0)) AS 第八节配额,
                               SUM(DECODE(A.SECTION,
                                          '8',
                                          NVL(A.ASSIGN_QUOTA, 0) - NVL(A.CAN_USE_SECTION, 0),
                                          0)) AS 第八节已用配额,
                               SUM(DECODE(A.SECTION, '8', NVL(A.CAN_USE_SECTION, 0), 0)) AS 第八节可用配额,
                               SUM(DECODE(A.SECTION, '9', NVL(A.ASSIGN_QUOTA, 0), 0)) AS 第九节配额,
                               SUM(DECODE(A.SECTION,
                                          '9',
                                          NVL(A.ASSIGN_QUOTA, 0) - NVL(A.CAN_USE_SECTION, 0),
                                          0)) AS 第九节已用配额,
                               SUM(DECODE(A.SECTION, '9', NVL(A.CAN_USE_SECTION, 0), 0)) AS 第九节可用配额,
                               SUM(DECODE(A.SECTION, '10', NVL(A.ASSIGN_QUOTA, 0), 0)) AS 第十节配额,
                               SUM(DECODE(A.SECTION,
                                          '10',
                                          NVL(A.ASSIGN_QUOTA, 0) - NVL(A.CAN_USE_SECTION, 0),
                                          0)) AS 第十节已用配额,
                               SUM(DECODE(A.SECTION, '10', NVL(A.CAN_USE_SECTION, 0), 0)) AS 第十节可用配额
                          FROM (SELECT DI.BIG_AREA_NAME,
                                       DI.DLR_CODE,
                                       DI.DLR_SHORT_NAME,
                                       A.DLR_ID,
                                       A.CAR_CONFIG_ID,
                                       B.CAR_CONFIG_CODE,
                                       B.CAR_SERIES_ID,
                                       B.CAR_SERIES_CNCODE,
                                       B.BASE_SERIES_ID,
                                       B.BASE_CAR_SERIES_CNCODE BASE_SERIES_CNCODE,
                                       B.SMALL_CAR_TYPE_CODE,
                                       B.SMALL_CAR_TYPE_CN,
                                       A.ASSIGN_QUOTA,
                                       A.SECTION,
                                       A.CAN_USE_SECTION,
                                       B.ADAPT_CLIMATE,
                                       B.ADAPT_CLIMATE_CN,
                                       B.CAR_BRAND_CODE,
                                       B.CAR_BRAND_CN
                                  FROM T_VE_DB_ASSING_QUOTA      A,
                                       V_VE_BASE_CARTYPECONFIG   B,
                                       V_CYVATRA_DLR_SALE_BRAND_INFO            DI,
                                       T_VE_DB_VE_ORG_CAR_CONFIG C
                                 WHERE A.IS_ENABLE = '1'
                                   AND A.CAR_CONFIG_ID = B.CAR_CONFIG_ID
                                   AND C.CAR_CONFIG_ID = A.CAR_CONFIG_ID
                                   AND C.DLR_ID = A.DLR_ID
                                   AND A.DLR_ID = DI.DLR_ID
                                   AND A.CAR_BRAND_CODE = B.CAR_BRAND_CODE
                                   AND A.CAR_BRAND_CODE = DI.CAR_SALE_BRAND_CODE
                        ");

            // The inner subquery keeps enabled quota rows whose configuration is authorised for
            // the dealer and whose brand matches both the configuration and the dealer's sale
            // brand; CAR_CONFIG_ID narrows it further when given.
            sqlPam.Sql("CAR_CONFIG_ID", "           AND A.CAR_CONFIG_ID=@CAR_CONFIG_ID");
            // CAR_BRAND_CODE_LIST is spliced as a literal list after CheckSqlList, for example
            // "'B1','B2'".
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                sqlPam.Sql("  AND A.CAR_BRAND_CODE IN (" + CheckSqlList(dicParam["CAR_BRAND_CODE_LIST"]) + ")");
            }


            // Dealer scope: DLR_ID_LIST wins, then a single DLR_ID, otherwise the dealers
            // DCommonRule.QueryUserDealer returns for USER_ID, narrowed by CAR_BRAND_CODE when
            // that key is present.
            if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"]))
            {
                sqlPam.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"], "A.DLR_ID"));
            }
            else if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].Length > 0)
            {
                sqlPam.Sql("DLR_ID", "           AND A.DLR_ID = @DLR_ID");
            }
            else//查询人权限设定
            {
                IDictionary<string, string> condition = new Dictionary<string, string>();
                condition["USER_ID"] = dicParam["USER_ID"];
                if (dicParam.ContainsKey("CAR_BRAND_CODE"))
                {
                    condition["CAR_BRAND_CODE"] = dicParam["CAR_BRAND_CODE"];
                }
                DCommonRule commonRule = new DCommonRule();
                string dlrId = commonRule.QueryUserDealer(condition);

                sqlPam.Sql(StringHelper.GetQueryConditionUseOr(dlrId, "A.DLR_ID"));
            }

            // SUPPLY_STATUS is spliced here as a literal list through CheckSqlList, whereas the
            // grid queries pass it to StringHelper.GetQueryConditionUseOr.
            if (dicParam.ContainsKey("SUPPLY_STATUS") && !string.IsNullOrEmpty(dicParam["SUPPLY_STATUS"]))
            {
                sqlPam.Sql("  AND B.SUPPLY_STATUS IN (" + CheckSqlList(dicParam["SUPPLY_STATUS"]) + ")");
            }





            // Base-series and configuration lists both use StringHelper.GetQueryConditionUseOr on
            // the inner query's columns.
            if (dicParam.ContainsKey("BASE_SERIES_ID_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_ID_LIST"]))
            {
                sqlPam.Sql(StringHelper.GetQueryConditionUseOr(dicParam["BASE_SERIES_ID_LIST"], "B.BASE_SERIES_ID"));
            }

            if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID_LIST"]))
            {
                sqlPam.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID_LIST"], "A.CAR_CONFIG_ID"));
            }

            // The base-series quota table is outer-joined with the Oracle (+) syntax for the
            // current month, TO_CHAR(SYSDATE, 'MM'), so dealers without a base-series quota this
            // month still appear, with 配额 0. C.ASSIGN_QUOTA is in the GROUP BY because it is
            // selected without aggregation.
            sqlPam.Sql(@"     ) A, (SELECT *
                                  FROM T_VE_DB_BASE_SERIES_QUOTA C
                                 WHERE C.CUR_MONTH = TO_CHAR(SYSDATE, 'MM')) C
                         WHERE A.BASE_SERIES_ID = C.BASE_SERIES_ID(+)
                           AND A.DLR_ID = C.DLR_ID(+)
                         GROUP BY A.BIG_AREA_NAME,
                                  A.DLR_CODE,
                                  A.DLR_SHORT_NAME,
                                  A.DLR_ID,
                                  A.CAR_CONFIG_ID,
                                  A.CAR_CONFIG_CODE,
                                  A.CAR_SERIES_ID,
                                  A.CAR_SERIES_CNCODE,
                                  A.BASE_SERIES_ID,
                                  A.BASE_SERIES_CNCODE,
                                  A.SMALL_CAR_TYPE_CODE,
                                  A.SMALL_CAR_TYPE_CN,
                                  A.ADAPT_CLIMATE,
                                  A.ADAPT_CLIMATE_CN,
                                  A.CAR_BRAND_CODE,
                                  A.CAR_BRAND_CN,
                                  C.ASSIGN_QUOTA
                                  ORDER BY A.BASE_SERIES_CNCODE
                        ");

            // The result is wrapped under DT_RESULT only, with no FLAG or message.
            dicRow["DT_RESULT"] = sqlPam.Query(dicParam, null);
            return dicRow;

        }

        /// <summary>
        /// 查询下线导出数据
        /// </summary>
        /// <param name="dicParam">参数表</param>
        public DataTable QueryXX(IDictionary<string, string> dicParam)
        {
            // Export variant that narrows only by DLR_ID and CAR_CONFIG_ID. Its used quota is the
            // sum over sections of ASSIGN_QUOTA minus CAN_USE_SECTION rather than the package
            // function: with one section at quota 5 and usable 2 and another at quota 4 and usable
            // 4, used is 3 and usable is the base-series quota minus 3.
            SqlQueryParser sqlPam = new SqlQueryParser();

            // Dealer data comes from V_CYVATRA_DLR_ORG_VE, with no condition tying the row's brand
            // to a dealer brand.
            sqlPam.Sql(@"SELECT A.BIG_AREA_NAME,
                               A.DLR_CODE,
                               A.DLR_SHORT_NAME,
                               A.DLR_ID,
                               A.CAR_CONFIG_ID,
                               A.CAR_CONFIG_CODE,
                               A.CAR_SERIES_ID,
                               A.CAR_SERIES_CNCODE,
                               A.BASE_SERIES_ID,
                               A.BASE_SERIES_CNCODE,
                               A.SMALL_CAR_TYPE_CODE,
                               A.SMALL_CAR_TYPE_CN,
                               A.ADAPT_CLIMATE,
                               A.ADAPT_CLIMATE_CN,
                               A.CAR_BRAND_CODE,
                               A.CAR_BRAND_CN,
                               NVL(C.ASSIGN_QUOTA, 0) AS 配额,
                               SUM(NVL(A.ASSIGN_QUOTA, 0) - NVL(A.CAN_USE_SECTION, 0)) AS 已用配额,
                               NVL(C.ASSIGN_QUOTA, 0) -
                                (SUM(NVL(A.ASSIGN_QUOTA, 0) - NVL(A.CAN_USE_SECTION, 0))) 可用配额, /* 增加可用配额 问题编号237160 modify by devuser 2015-7-2*/
                               SUM(DECODE(A.SECTION, '1', NVL(A.ASSIGN_QUOTA, 0), 0)) AS 第一节配额,
                               SUM(DECODE(A.SECTION,
                                          '1',
                                          NVL(A.ASSIGN_QUOTA, 0) - NVL(A.CAN_USE_SECTION, 0),
                                          0)) AS 第一节已用配额,
                               SUM(DECODE(A.SECTION, '1', NVL(A.CAN_USE_SECTION, 0), 0)) AS 第一节可用配额,
                               SUM(DECODE(A.SECTION, '2', NVL(A.ASSIGN_QUOTA, 0), 0)) AS 第二节配额,
                               SUM(DECODE(A.SECTION,
                                          '2',
                                          NVL(A.ASSIGN_QUOTA, 0) - NVL(A.CAN_USE_SECTION, 0),
                                          0)) AS 第二节已用配额,
                               SUM(DECODE(A.SECTION, '2', NVL(A.CAN_USE_SECTION, 0), 0)) AS 第二节可用配额,
                               SUM(DECODE(A.SECTION, '3', NVL(A.ASSIGN_QUOTA, 0), 0)) AS 第三节配额,
                               SUM(DECODE(A.SECTION,
                                          '3',
                                          NVL(A.ASSIGN_QUOTA, 0) - NVL(A.CAN_USE_SECTION, 0),
                                          0)) AS 第三节已用配额,
                               SUM(DECODE(A.SECTION, '3', NVL(A.CAN_USE_SECTION, 0), 0)) AS 第三节可用配额,
                               SUM(DECODE(A.SECTION, '4', NVL(A.ASSIGN_QUOTA, 0), 0)) AS 第四节配额,
                               SUM(DECODE(A.SECTION,
                                          '4',
                                          NVL(A.ASSIGN_QUOTA, 0) - NVL(A.CAN_USE_SECTION, 0),
                                          0)) AS 第四节已用配额,
                               SUM(DECODE(A.SECTION, '4', NVL(A.CAN_USE_SECTION, 0), 0)) AS 第四节可用配额,
                               SUM(DECODE(A.SECTION, '5', NVL(A.ASSIGN_QUOTA, 0), 0)) AS 第五节配额,
                               SUM(DECODE(A.SECTION,
                                          '5',
                                          NVL(A.ASSIGN_QUOTA, 0) - NVL(A.CAN_USE_SECTION, 0),
                                          0)) AS 第五节已用配额,
                               SUM(DECODE(A.SECTION, '5', NVL(A.CAN_USE_SECTION, 0), 0)) AS 第五节可用配额,
                               SUM(DECODE(A.SECTION, '6', NVL(A.ASSIGN_QUOTA, 0), 0)) AS 第六节配额,
                               SUM(DECODE(A.SECTION,
                                          '6',
                                          NVL(A.ASSIGN_QUOTA, 0) - NVL(A.CAN_USE_SECTION, 0),
                                          0)) AS 第六节已用配额,
                               SUM(DECODE(A.SECTION, '6', NVL(A.CAN_USE_SECTION, 0), 0)) AS 第六节可用配额,
                               SUM(DECODE(A.SECTION, '7', NVL(A.ASSIGN_QUOTA, 0), 0)) AS 第七节配额,
                               SUM(DECODE(A.SECTION,
                                          '7',
                                          NVL(A.ASSIGN_QUOTA, 0) - NVL(A.CAN_USE_SECTION, 0),
                                          0)) AS 第七节已用配额,
                               SUM(DECODE(A.SECTION, '7', NVL(A.CAN_USE_SECTION, 0), 0)) AS 第七节可用配额,
                               SUM(DECODE(A.SECTION, '8', NVL(A.ASSIGN_QUOTA, 0), 0)) AS 第八节配额,
                               SUM(DECODE(A.SECTION,
                                          '8',
                                          NVL(A.ASSIGN_QUOTA, 0) - NVL(A.CAN_USE_SECTION, 0),
                                          0)) AS 第八节已用配额,
                               SUM(DECODE(A.SECTION, '8', NVL(A.CAN_USE_SECTION, 0), 0)) AS 第八节可用配额,
                               SUM(DECODE(A.SECTION, '9', NVL(A.ASSIGN_QUOTA, 0), 0)) AS 第九节配额,
                               SUM(DECODE(A.SECTION,
                                          '9',
                                          NVL(A.ASSIGN_QUOTA, 0) - NVL(A.CAN_USE_SECTION, 0),
                                          0)) AS 第九节已用配额,
                               SUM(DECODE(A.SECTION, '9', NVL(A.CAN_USE_SECTION, 0), 0)) AS 第九节可用配额,
                               SUM(DECODE(A.SECTION, '10', NVL(A.ASSIGN_QUOTA, 0), 0)) AS 第十节配额,
                               SUM(DECODE(A.SECTION,
                                          '10',
                                          NVL(A.ASSIGN_QUOTA, 0) - NVL(A.CAN_USE_SECTION, 0),
                                          0)) AS 第十节已用配额,
                               SUM(DECODE(A.SECTION, '10', NVL(A.CAN_USE_SECTION, 0), 0)) AS 第十节可用配额
                          FROM (SELECT DI.BIG_AREA_NAME,
                                       DI.DLR_CODE,
                                       DI.DLR_SHORT_NAME,
                                       A.DLR_ID,
                                       A.CAR_CONFIG_ID,
                                       B.CAR_CONFIG_CODE,
                                       B.CAR_SERIES_ID,
                                       B.CAR_SERIES_CNCODE,
                                       B.BASE_SERIES_ID,
                                       B.BASE_CAR_SERIES_CNCODE BASE_SERIES_CNCODE,
                                       B.SMALL_CAR_TYPE_CODE,
                                       B.SMALL_CAR_TYPE_CN,
                                       A.ASSIGN_QUOTA,
                                       A.SECTION,
                                       A.CAN_USE_SECTION,
                                       B.ADAPT_CLIMATE,
                                       B.ADAPT_CLIMATE_CN,
                                       B.CAR_BRAND_CODE,
                                       B.CAR_BRAND_CN
                                  FROM T_VE_DB_ASSING_QUOTA      A,
                                       V_VE_BASE_CARTYPECONFIG   B,
                                       V_CYVATRA_DLR_ORG_VE            DI,
                                       T_VE_DB_VE_ORG_CAR_CONFIG C
                                 WHERE A.IS_ENABLE = '1'
                                   AND A.CAR_CONFIG_ID = B.CAR_CONFIG_ID
                                   AND C.CAR_CONFIG_ID = A.CAR_CONFIG_ID
                                   AND C.DLR_ID = A.DLR_ID
                                   AND A.DLR_ID = DI.DLR_ID
                        ");

            // Both filters are keyed fragments starting with AND, appended inside the inner
            // subquery before its closing parenthesis.
            sqlPam.Sql("DLR_ID", "           AND A.DLR_ID = @DLR_ID");
            sqlPam.Sql("CAR_CONFIG_ID", "           AND A.CAR_CONFIG_ID=@CAR_CONFIG_ID");

            // The current-month base-series quota is outer-joined the same way as in
            // QueryDlrSection.
            sqlPam.Sql(@"     ) A, (SELECT *
                                  FROM T_VE_DB_BASE_SERIES_QUOTA C
                                 WHERE C.CUR_MONTH = TO_CHAR(SYSDATE, 'MM')) C
                         WHERE A.BASE_SERIES_ID = C.BASE_SERIES_ID(+)
                           AND A.DLR_ID = C.DLR_ID(+)
                         GROUP BY A.BIG_AREA_NAME,
                                  A.DLR_CODE,
                                  A.DLR_SHORT_NAME,
                                  A.DLR_ID,
                                  A.CAR_CONFIG_ID,
                                  A.CAR_CONFIG_CODE,
                                  A.CAR_SERIES_ID,
                                  A.CAR_SERIES_CNCODE,
                                  A.BASE_SERIES_ID,
                                  A.BASE_SERIES_CNCODE,
                                  A.SMALL_CAR_TYPE_CODE,
                                  A.SMALL_CAR_TYPE_CN,
                                  A.ADAPT_CLIMATE,
                                  A.ADAPT_CLIMATE_CN,
                                  A.CAR_BRAND_CODE,
                                  A.CAR_BRAND_CN,
                                  C.ASSIGN_QUOTA
                        ");

            // The export is returned unpaged, without a transaction.
            return sqlPam.Query(dicParam, null);
        }

        /// <summary>
        /// 查询专营店节配额信息，带分页功能
        /// </summary>
        /// <param name="dicParam">参数表</param>
        public IDictionary<string, object> QueryDlrRemainSection(IDictionary<string, string> dicParam)
        {
            // Lists quota rows together with UPDATE_CONTROL_ID, the same token
            // QueryUpdateControlID reads; each filter is a keyed fragment starting with AND after
            // WHERE 1 = 1.
            SqlQueryParser sqlPam = new SqlQueryParser();

            sqlPam.Sql(@"SELECT A.ASSING_QUOTA_ID,
                               A.DLR_ID,
                               A.ASSIGN_QUOTA,
                               A.SECTION,
                               A.UPDATE_CONTROL_ID
                          FROM T_VE_DB_ASSING_QUOTA A
                         WHERE 1 = 1
                        ");

            sqlPam.Sql("DLR_ID", "   AND A.DLR_ID = @DLR_ID");
            sqlPam.Sql("CAR_CONFIG_ID", "   AND A.CAR_CONFIG_ID = @CAR_CONFIG_ID");
            sqlPam.Sql("SECTION", "   AND A.SECTION = @SECTION");

            

            // Results are paged through QueryPage.
            return sqlPam.QueryPage(dicParam, null); ;
        }

        /// <summary>
        /// 清空专营店配置节配额信息
        /// </summary>
        /// <param name="tran">数据库事务处理</param>
        /// <param name="dicParam">参数表</param>
        public void ClearDlrConfigureSection(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Sets the assigned quota of matching rows for one dealer, brand and section to zero
            // while keeping their waiting and assigned counters, so the usable quota becomes the
            // negative of what is already committed.
            IDictionary<string, string> dicParam1 = ObjectExtentions.DicConstruct(dicParam);
            string sUpdateControl = string.Empty;

            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DCarConfigureSection.UpdateDlrConfigureSection,专营店不能为空！");
            }

            if (!dicParam.ContainsKey("CAR_CONFIG_ID") || string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DCarConfigureSection.UpdateDlrConfigureSection,车型配置不能为空！");
            }

            // SECTION and ASSIGN_QUOTA must both pass StringHelper.IsSignlessInter, although the
            // bound ASSIGN_QUOTA is replaced by "0" below.
            if (!dicParam.ContainsKey("SECTION") || string.IsNullOrEmpty(dicParam["SECTION"]) || !StringHelper.IsSignlessInter(dicParam["SECTION"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DCarConfigureSection.UpdateDlrConfigureSection,节数必须为正整数！");
            }

            if (!dicParam.ContainsKey("ASSIGN_QUOTA") || string.IsNullOrEmpty(dicParam["ASSIGN_QUOTA"]) || !StringHelper.IsSignlessInter(dicParam["ASSIGN_QUOTA"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DCarConfigureSection.UpdateDlrConfigureSection,分配额必须为正整数！");
            }

            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DCarConfigureSection.UpdateDlrConfigureSection,用户ID不能为空！");
            }

            dicParam1["DLR_ID"] = dicParam["DLR_ID"];
            // ASSIGN_MODE and CAR_BRAND_CODE are read with the indexer and have no checks above,
            // so callers must supply both keys.
            dicParam1["ASSIGN_MODE"] = dicParam["ASSIGN_MODE"];
            dicParam1["SECTION"] = dicParam["SECTION"];
            // Setting ASSIGN_QUOTA to "0" drives both the log's NEW_ASSIGN_QUOTA and its
            // usable-quota formula. Example: waiting 1, original-type 2 and replacement-type 0 log
            // 0 - 1 - 2 - 0 = -3.
            dicParam1["ASSIGN_QUOTA"] = "0";
            dicParam1["USER_ID"] = dicParam["USER_ID"];
            dicParam1["CAR_BRAND_CODE"] = dicParam["CAR_BRAND_CODE"];
            dicParam1["REMARK"] = "清空专营店车型配置节配额";
            dicParam1["CAR_CONFIG_ID"] = dicParam["CAR_CONFIG_ID"];

            //插入专营店配置节配额日志
            string sqlLog = @"INSERT INTO T_VE_DB_ASSING_QUOTA_LOG /*分配数量设置日志*/
                (ASSING_QUOTA_LOG_ID,
                 DLR_ID,
                 CAR_CONFIG_ID,
                 SECTION,
                 NEW_ASSIGN_QUOTA,
                 OLD_ASSIGN_QUOTA,
                 WAIT_ASSIGN_QTY,
                 SOURCE_CARTYPE_ASSIGN_QTY,
                 REPLACE_CARTYPE_ASSIGN_QTY,
                 CAN_USE_SECTION,
                 CAR_BRAND_CODE,
                 CREATOR,
                 MODIFIER,
                 REMARK)
                SELECT SYS_GUID(),
                       A.DLR_ID,
                       A.CAR_CONFIG_ID,
                       A.SECTION,
                       @ASSIGN_QUOTA,
                       A.ASSIGN_QUOTA,
                       A.WAIT_ASSIGN_QTY,
                       A.SOURCE_CARTYPE_ASSIGN_QTY,
                       A.REPLACE_CARTYPE_ASSIGN_QTY,
                       TO_NUMBER(@ASSIGN_QUOTA) - NVL(A.WAIT_ASSIGN_QTY, 0) -
                       NVL(A.SOURCE_CARTYPE_ASSIGN_QTY, 0) -
                       NVL(A.REPLACE_CARTYPE_ASSIGN_QTY, 0),
                       A.CAR_BRAND_CODE,
                       @USER_ID,
                       @USER_ID,
                       @REMARK
                  FROM T_VE_DB_ASSING_QUOTA A
                 WHERE A.DLR_ID = @DLR_ID
                   AND A.CAR_CONFIG_ID = @CAR_CONFIG_ID
                   AND A.SECTION = @SECTION";

            // The log row is inserted for the single configuration id bound as @CAR_CONFIG_ID,
            // before the UPDATE whose configuration filter is built as text below.
            int irow1 = SqlQueryParser.Update(sqlLog, dicParam1, tran, new string[] { "ASSIGN_QUOTA", "USER_ID", "REMARK", "DLR_ID", "CAR_CONFIG_ID", "SECTION" });

            string sqlCarConfigId = string.Empty;
            string strCarConifgTEMP = string.Empty;
            #region 根据不同的分配条件，清空节配额信息
            // ASSIGN_MODE "0" limits the clear to configurations whose distribute mode is '0' or
            // null, and "1" to mode '1'; any other or empty value adds no mode condition.
            if (dicParam1.ContainsKey("ASSIGN_MODE") && !string.IsNullOrEmpty(dicParam1["ASSIGN_MODE"]))
            {
                if (dicParam1["ASSIGN_MODE"] == "0")
                {
                    strCarConifgTEMP = " AND G.CAR_CONFIG_ID IN (SELECT CAR_CONFIG_ID FROM T_VE_DB_CARCONFIG_DISMODE WHERE DISTRIBUTE_MODE ='0' OR DISTRIBUTE_MODE IS NULL)";
                }
                else if (dicParam1["ASSIGN_MODE"] == "1")
                {
                    strCarConifgTEMP = " AND G.CAR_CONFIG_ID IN (SELECT CAR_CONFIG_ID FROM T_VE_DB_CARCONFIG_DISMODE WHERE DISTRIBUTE_MODE ='1' )";
                }
            }
            // With CAR_CONFIG_ID given, the value passes through EscapeQuotedIdList and is placed
            // inside IN('...'), so "C1','C2" selects two configurations while any other quote is
            // doubled into the literal.
            if (dicParam1.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam1["CAR_CONFIG_ID"]))
            {
                sqlCarConfigId = "    AND CAR_CONFIG_ID IN ( SELECT \r\n" +
                                        "      B.CAR_CONFIG_ID\r\n" +
                                        "      FROM T_VE_DB_ASSING_QUOTA B ,\r\n" +
                                        "      V_VE_BASE_CARTYPECONFIG G  \r\n" +
                                        "      WHERE B.car_config_id(+)=G.car_config_id \r\n" +
                                        "      and  G.CAR_CONFIG_ID IN (SELECT CAR_CONFIG_ID FROM V_VE_BASE_CARTYPECONFIG WHERE CAR_CONFIG_ID IN('" + EscapeQuotedIdList(dicParam1["CAR_CONFIG_ID"]) + "') )" + strCarConifgTEMP + @" )";

            }
            else
            {
                    // Without CAR_CONFIG_ID the subquery spans every configuration in
                    // V_VE_BASE_CARTYPECONFIG, restricted only by the distribute-mode condition.
                    sqlCarConfigId = " AND CAR_CONFIG_ID IN \r\n " +
                      "(SELECT A.CAR_CONFIG_ID \r\n" +
                      " FROM  T_VE_DB_ASSING_QUOTA A,\r\n" +
                      " V_VE_BASE_CARTYPECONFIG G\r\n" +
                      "  WHERE A.CAR_CONFIG_ID(+)=G.CAR_CONFIG_ID" + strCarConifgTEMP + " )";          
            }

            #endregion

            // Example of the UPDATE: a row with waiting 1, original-type 2 and replacement-type 0
            // ends with ASSIGN_QUOTA 0 and CAN_USE_SECTION -3, and gets a new UPDATE_CONTROL_ID,
            // so any token read earlier for it no longer matches.
            string sql = @"       
               UPDATE T_VE_DB_ASSING_QUOTA A
                  SET A.ASSIGN_QUOTA      = 0,
                      A.CAN_USE_SECTION   = 0 - NVL(A.WAIT_ASSIGN_QTY, 0) -
                                            NVL(A.SOURCE_CARTYPE_ASSIGN_QTY, 0) -
                                            NVL(A.REPLACE_CARTYPE_ASSIGN_QTY, 0),
                      A.UPDATE_CONTROL_ID = SYS_GUID(),
                      A.MODIFIER          = @USER_ID
                WHERE A.DLR_ID = @DLR_ID
                  AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE
                  AND A.SECTION IN (@SECTION)" + sqlCarConfigId;

            // @SECTION is a single bound value, so the IN list holds exactly one section.
            int irow = SqlQueryParser.Update(sql, dicParam1, tran, new string[] { "USER_ID", "DLR_ID", "CAR_BRAND_CODE", "SECTION" });
            // No updated row raises a plain Exception whose message asks the user to check the
            // configuration and distribute-mode settings; this happens before the combined count
            // check.
            if (irow < 1)
            {
                throw new Exception("清零失败,请确认当前车型与分配模式设置是否正确!");
            }
            // Once at least one row was updated, this check fails only when exactly one row was
            // updated and the log inserted none.
            if (irow + irow1 < 2)
            {
                throw new ConcurrencyException("保存失败");
            }
        
        }

        /// <summary>
        /// 从Excel导入节配额时，查询专营店ID是否正确
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QeuryExistDlrEnable(IDictionary<string, string> dicParam)
        {
            // Every failure, including an absent DLR_CODE or a database error, is caught below and
            // reported as Result false, so callers see the same answer for an unknown dealer code
            // and a failed query.
            IDictionary<string, object> dicRow = new Dictionary<string, object>();
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(" SELECT *\r\n" +
                          "                 FROM T_MDM_ORG_DLR\r\n" +
                          "                WHERE DLR_CODE = @DLR_CODE\r\n" +
                          "                  AND IS_ENABLE = '1'  ");
                if (!dicParam.ContainsKey("DLR_CODE") || string.IsNullOrEmpty(dicParam["DLR_CODE"]))
                {
                    throw new Exception("参数DLR_CODE不存在");
                }
                IDictionary<string, string> par = new Dictionary<string, string>();
                
                par["DLR_CODE"] = dicParam["DLR_CODE"];
                // DBVairable.QueryDataByVairable receives only DLR_CODE; enabled dealers with that
                // code are returned in DT_RESULT alongside Result true.
                DataTable df = DBVairable.QueryDataByVairable(sb.ToString(), par);
                if (df.Rows.Count > 0)
                {
                    dicRow["Result"] = true;
                    
                    dicRow["DT_RESULT"] = df;
                }
                else
                {
                    dicRow["Result"] = false;
                }
                return dicRow;
            }
            catch (Exception)
            {

                dicRow["Result"] = false;
                return dicRow;
            }

        }

        /// <summary>
        /// 从Excel导入节配额时，验证当前专营店与车型是否有授权关系
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryAuthContent(IDictionary<string, string> dicParam)
        {
            // Checks that a dealer code and a configuration code are linked by an enabled
            // authorisation row for an enabled dealer; on success the first match's CAR_CONFIG_ID
            // and DLR_ID are returned as strings with Result true.
            IDictionary<string, object> dicRow = new Dictionary<string, object>();
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(@" SELECT DC.DLR_ID,DC.CAR_CONFIG_ID
                     FROM T_VE_DB_VE_ORG_CAR_CONFIG DC,
                          T_MDM_VE_CAR_CONFIG       CC,
                          T_MDM_ORG_DLR             OD
                    WHERE CC.CAR_CONFIG_ID = DC.CAR_CONFIG_ID
                      AND OD.DLR_ID = DC.DLR_ID
                      AND CC.CAR_CONFIG_CODE =@CAR_CONFIG_CODE
                      AND OD.DLR_CODE = @DLR_CODE
                      AND DC.IS_ENABLE = '1'
                      /*AND CC.IS_ENABLE = '1'*/
                      AND OD.IS_ENABLE = '1' ");
                IDictionary<string, string> par = new Dictionary<string, string>();
                // Each required code is checked just before it is added to par, so an absent code
                // throws before the query runs; the catch below turns that into Result false.
                if (!dicParam.ContainsKey("CAR_CONFIG_CODE") || string.IsNullOrEmpty(dicParam["CAR_CONFIG_CODE"]))
                {
                    throw new Exception("参数CAR_CONFIG_CODE不存在");
                }
                par["CAR_CONFIG_CODE"] = dicParam["CAR_CONFIG_CODE"];
                if (!dicParam.ContainsKey("DLR_CODE") || string.IsNullOrEmpty(dicParam["DLR_CODE"]))
                {
                    throw new Exception("参数DLR_CODE不存在");
                }
                par["DLR_CODE"] = dicParam["DLR_CODE"];
                DataTable df = DBVairable.QueryDataByVairable(sb.ToString(), par);
                if (df.Rows.Count > 0)
                {
                    dicRow["CAR_CONFIG_ID"] = df.Rows[0]["CAR_CONFIG_ID"].ToString();
                    dicRow["DLR_ID"] = df.Rows[0]["DLR_ID"].ToString();
                    dicRow["Result"] = true;                  
                }
                else
                {
                    dicRow["Result"] = false;
                }
                return dicRow;
            }
            catch (Exception)
            {

                // As in QeuryExistDlrEnable, absent parameters and query errors both end here as
                // Result false.
                dicRow["Result"] = false;
                return dicRow;
            }

        }

        #endregion

        #region 专营店基础车系节配额信息

        /// <summary>
        /// 专营店基础车系节配额信息是否存在
        /// </summary>
        /// <param name="tran">DbTransaction</param>
        /// <param name="dicParam">参数表</param>
        /// <returns></returns>
        public bool IsExistsDlrBaseSeriesConfigureSection(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Checks for a monthly base-series quota row matched on dealer, month, base series and
            // brand; WHERE rides on the DLR_ID fragment, so the AND fragments rely on DLR_ID being
            // given.
            SqlQueryParser sqlPam = new SqlQueryParser();
            sqlPam.Sql(@"SELECT *
                          FROM T_VE_DB_BASE_SERIES_QUOTA A
                        ");
            sqlPam.Sql("DLR_ID", " WHERE A.DLR_ID = @DLR_ID");
            sqlPam.Sql("CUR_MONTH", "   AND A.CUR_MONTH = @CUR_MONTH");
            sqlPam.Sql("BASE_SERIES_ID", "   AND A.BASE_SERIES_ID = @BASE_SERIES_ID");
            sqlPam.Sql("CAR_BRAND_CODE", "   AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE");

            DataTable dtbPam = sqlPam.Query(dicParam, tran);

            // One or more matching rows counts as existing.
            return dtbPam.Rows.Count == 0 ? false : true;
        }

        /// <summary>
        /// 查询基准车系ID是否存在
        /// </summary>     
        /// <returns></returns>
        public DataTable ExistBaseSeriesCarBrandCode(IDictionary<string, string> dicParam)
        {
            // Lists base-series rows filtered by id and brand; an empty table means that pairing
            // was not found.
            SqlQueryParser sqlPam = new SqlQueryParser();
            sqlPam.Sql(@"SELECT *
                          FROM V_VE_BASE_BASESERIES BB
                         WHERE 1 = 1
                        ");

            sqlPam.Sql("BASE_SERIES_ID", "   AND BB.BASE_SERIES_ID = @BASE_SERIES_ID");
            sqlPam.Sql("CAR_BRAND_CODE", "   AND BB.CAR_BRAND_CODE=@CAR_BRAND_CODE");

            return sqlPam.Query(dicParam, null);
        }

        /// <summary>
        /// 查询对应月份的基准车系节配额信息
        /// </summary>
        /// <param name="tran">DbTransaction</param>
        /// <param name="dicParam">参数表</param>
        /// <returns></returns>
        public IDictionary<string, object> QueryBaseSeriesConfigureMonthData(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Errors are not thrown: an absent DLR_ID, BASE_SERIES_ID or CUR_MONTH, or a failed
            // query, yields FLAG "0", a null DT_RESULT and the exception message in USER_MSG. On
            // success FLAG "1" comes with the table, which may be empty.
            IDictionary<string, object> dicRow = new Dictionary<string, object>();

            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(@" select *
                            from T_VE_DB_BASE_SERIES_QUOTA a
                           where a.base_series_id =@BASE_SERIES_ID
                             and a.cur_month =@CUR_MONTH
                             and a.dlr_id = @DLR_ID");

                IDictionary<string, string> par = new Dictionary<string, string>();
                if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
                {
                    throw new Exception("参数DLR_ID不存在");
                }
                par["DLR_ID"] = dicParam["DLR_ID"];
                if (!dicParam.ContainsKey("BASE_SERIES_ID") || string.IsNullOrEmpty(dicParam["BASE_SERIES_ID"]))
                {
                    throw new Exception("参数BASE_SERIES_ID不存在");
                }
                par["BASE_SERIES_ID"] = dicParam["BASE_SERIES_ID"];
                if (!dicParam.ContainsKey("CUR_MONTH") || string.IsNullOrEmpty(dicParam["CUR_MONTH"]))
                {
                    throw new Exception("参数CUR_MONTH不存在");
                }
                par["CUR_MONTH"] = dicParam["CUR_MONTH"];

                DataTable dt = DBVairable.QueryDataByVairable(sb.ToString(), par);
                dicRow["FLAG"] = "1";
                dicRow["DT_RESULT"] = dt;
                dicRow["USER_MSG"] = "查询对应月基准车系节配额数据成功!";
                return dicRow;

            }
            catch (Exception ex)
            {
                dicRow["FLAG"] = "0";
                dicRow["DT_RESULT"] = null;
                dicRow["USER_MSG"] = ex.Message;
                return dicRow;

            }
        }

        /// <summary>
        /// 查询专营店对应品牌下基准车系类型编码
        /// </summary>
        /// <param name="tran">DbTransaction</param>
        /// <param name="dicParam">参数表</param>
        public IDictionary<string, object> QueryBaseSeriesID(DbTransaction tran, IDictionary<string, string> dicParam)
        {

            // Unlike the month-data query, an absent BASE_SERIES_CODE escapes as an Exception;
            // only enabled base series are returned.
            StringBuilder stb = new StringBuilder();
            IDictionary<string, string> par = new Dictionary<string, string>();
            stb.Append("select * from V_VE_BASE_BASESERIES where BASE_SERIES_CODE=@BASE_SERIES_CODE  and is_enable='1'");
            if (!dicParam.ContainsKey("BASE_SERIES_CODE") || string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE"]))
            {
                throw new Exception("参数BASE_SERIES_CODE不存在");
            }
            par["BASE_SERIES_CODE"] = dicParam["BASE_SERIES_CODE"];


            DataTable dt = DBVairable.QueryDataByVairable(stb.ToString(), par);
            IDictionary<string, object> dicRow = new Dictionary<string, object>();
            dicRow["DT_RESULT"] = dt;
            dicRow["FLAG"] = "1";
            dicRow["USER_MSG"] = "查询基准车系信息成功!";
            return dicRow;

        }

        /// <summary>
        /// 查询专营店对应品牌下基准车系类型编码
        /// </summary>
        /// <param name="dicParam">参数表</param>
        public DataTable QueryBaseSeriesID_N(IDictionary<string, string> dicParam)
        {
            // Same lookup built with SqlQueryParser: base-series code and brand are keyed filters
            // after the fixed enabled condition.
            SqlQueryParser sqlPam = new SqlQueryParser();
            sqlPam.Sql("select * from V_VE_BASE_BASESERIES WHERE 1=1 AND IS_ENABLE='1' ");
            sqlPam.Sql("BASE_SERIES_CODE", "AND Base_series_code=@BASE_SERIES_CODE");
            sqlPam.Sql("CAR_BRAND_CODE", " and Car_brand_code=@CAR_BRAND_CODE ");
            return sqlPam.Query(dicParam, null);

        }

        /// <summary>
        /// 新增专营店基准车系配置节配额信息
        /// </summary>
        /// <param name="tran">数据库事务处理</param>
        /// <param name="dicParam">参数表</param>
        public IDictionary<string, object> AddDlrBaseSeriesSection(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // No key validation happens here; dicParam goes straight into both inserts, and the
            // lists passed to SqlQueryParser.Update name the keys each SQL text binds, IS_ENABLE
            // included for the quota row.
            IDictionary<string, object> dicRow = new Dictionary<string, object>();

            #region
            // The duplicate check uses dealer, month, base series and brand, the values that
            // identify the row about to be inserted.
            if (!IsExistsDlrBaseSeriesConfigureSection(tran, dicParam))
            {

                //插入专营店基础车型分配数量设置日志              
                string sqlLog = @"INSERT INTO T_VE_DB_BASE_SERIES_QUOTA_LOG /*分配数量设置日志*/
                (ASSING_QUOTA_ID,
                 DLR_ID,
                 BASE_SERIES_ID,
                 EXPROT_MONTH,
                 ASSIGN_QUOTA,
                 CAR_BRAND_CODE,
                 CREATOR,
                 MODIFIER)
                VALUES
                (SYS_GUID(),
                 @DLR_ID,
                 @BASE_SERIES_ID,
                 @CUR_MONTH,
                 @ASSIGN_QUOTA,
                 @CAR_BRAND_CODE,
                 @USER_ID,
                 @USER_ID)";

                //插入专营店基础车型分配数量
                string sql = @"INSERT INTO T_VE_DB_BASE_SERIES_QUOTA
                (ASSING_QUOTA_ID,
                 DLR_ID,
                 BASE_SERIES_ID,
                 CUR_MONTH,
                 ASSIGN_QUOTA,
                 CAR_BRAND_CODE,
                 CREATOR,
                 MODIFIER,
                 IS_ENABLE)
              VALUES
                (SYS_GUID(),
                 @DLR_ID,
                 @BASE_SERIES_ID,
                 @CUR_MONTH,
                 @ASSIGN_QUOTA,
                 @CAR_BRAND_CODE,
                 @USER_ID,
                 @USER_ID,
                 @IS_ENABLE)";

                // The log row stores the month in its EXPROT_MONTH column and gets its own
                // SYS_GUID() id, separate from the quota row's. Each insert adds one row, so a
                // total below two raises ConcurrencyException.
                int irow1 = SqlQueryParser.Update(sqlLog, dicParam, tran, new string[] { "DLR_ID", "BASE_SERIES_ID", "CUR_MONTH", "ASSIGN_QUOTA", "CAR_BRAND_CODE", "USER_ID"});
                int irow = SqlQueryParser.Update(sql, dicParam, tran, new string[] { "DLR_ID", "BASE_SERIES_ID", "CUR_MONTH", "ASSIGN_QUOTA", "CAR_BRAND_CODE", "USER_ID", "IS_ENABLE" });

                if (irow + irow1 < 2)
                {
                    throw new ConcurrencyException("保存失败");
                }
                dicRow["FLAG"] = "1";
                dicRow["USER_MSG"] = "新增专营店基准车系节配额信息成功!";
                return dicRow;
            }
            else
            {
                // A row for this dealer, month, base series and brand already exists;
                // UpdateBaseSeriesConfigureSection is the path that changes it.
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DCarConfigureSection.AddDlrBaseSeriesSection,专营店节配额信息已存在！");
            }
            #endregion

        }

        /// <summary>
        /// 修改专营店基准车系 节配额信息
        /// </summary>
        /// <param name="tran"> 数据库事务处理</param>
        /// <param name="dicParam">参数表</param>
        public IDictionary<string, object> UpdateBaseSeriesConfigureSection(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Logs the row's current quota, then overwrites ASSIGN_QUOTA and IS_ENABLE and issues
            // a new UPDATE_CONTROL_ID and LAST_UPDATED_DATE.
            IDictionary<string, object> dicRow = new Dictionary<string, object>();
            if (IsExistsDlrBaseSeriesConfigureSection(tran, dicParam))
            {

                #region

                //插入专营店配置节配额日志
                string sqlLog = @"INSERT INTO T_VE_DB_BASE_SERIES_QUOTA_LOG /*分配数量设置日志*/
                (ASSING_QUOTA_ID,
                 DLR_ID,
                 BASE_SERIES_ID,
                 EXPROT_MONTH,
                 ASSIGN_QUOTA,
                 CAR_BRAND_CODE,
                 CREATOR,
                 MODIFIER)
                SELECT SYS_GUID(),
                       A.DLR_ID,
                       A.BASE_SERIES_ID,
                       A.CUR_MONTH,
                       NVL(A.ASSIGN_QUOTA, 0),
                       A.CAR_BRAND_CODE,
                       @USER_ID,
                       @USER_ID
                  FROM T_VE_DB_BASE_SERIES_QUOTA A
                 WHERE A.DLR_ID = @DLR_ID
                   AND A.BASE_SERIES_ID = @BASE_SERIES_ID
                   AND A.CUR_MONTH = @CUR_MONTH";


                string sql = @"UPDATE T_VE_DB_BASE_SERIES_QUOTA
                 SET ASSIGN_QUOTA      = @ASSIGN_QUOTA,
                     UPDATE_CONTROL_ID = SYS_GUID(),
                     MODIFIER          = @USER_ID,
                     IS_ENABLE         =@IS_ENABLE,
                     LAST_UPDATED_DATE=SYSDATE
               WHERE DLR_ID = @DLR_ID
                 AND BASE_SERIES_ID = @BASE_SERIES_ID
                 AND CUR_MONTH = @CUR_MONTH
                 AND CAR_BRAND_CODE=@CAR_BRAND_CODE";

                // The log SELECT runs first and matches without brand, recording NVL(ASSIGN_QUOTA,
                // 0), the value before this update; the UPDATE additionally requires
                // CAR_BRAND_CODE.
                int irow1 = SqlQueryParser.Update(sqlLog, dicParam, tran, new string[] { "USER_ID", "DLR_ID", "BASE_SERIES_ID", "CUR_MONTH"});
                int irow = SqlQueryParser.Update(sql, dicParam, tran, new string[] { "ASSIGN_QUOTA", "USER_ID", "DLR_ID", "BASE_SERIES_ID", "CUR_MONTH", "IS_ENABLE", "CAR_BRAND_CODE" });

                #endregion
                dicRow["FLAG"] = "1";
                dicRow["USER_MSG"] = "更新专营店基准车系配置节配额成功!";
                return dicRow;
            }
            else
            {
                // Reached when no row exists for the given keys; AddDlrBaseSeriesSection is the
                // insert path.
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DCarConfigureSection.UpdateDlrBaseSeriesSection,专营店节配额信息不存在！");
            }
        }

        #endregion

        #region 查询当前节  查询节是否可用  手工配车
        /// <summary>
        /// 查询当前节  
        /// </summary>
        /// <param name="tran">数据库事务处理</param>
        /// <param name="dicParam">参数表</param>
        /// <returns></returns>
        public DataTable QueryCurrentSection(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Computes the current section and its first and last dates from SYSDATE alone,
            // binding nothing from dicParam. Days 1 to 24 fall into three-day sections 1 to 8, and
            // day 25 onward into section 9 or 10.
            SqlQueryParser sqlpam = new SqlQueryParser();
            // Example: day 14 gives section TRUNC(13 / 3) + 1 = 5, running from day 13 to day 15.
            // Outside February, days 25 to 27 are section 9 and day 28 onward section 10 up to
            // month end; in February every day from 25 is section 9, running to the last day.
            // OrderConfigureType, by contrast, puts February day 28 in section 10.
            sqlpam.Sql(
                     " SELECT V_SECTION,\r\n" +
                     "                                CASE\r\n" +
                     "                                  WHEN V_DAY <= 24 THEN\r\n" +
                     "                                   V_YEARMONTH * 100 + TO_CHAR(V_SECTION * 3 - 2)\r\n" +
                     "                                  ELSE\r\n" +
                     "                                   CASE\r\n" +
                     "                                  WHEN (V_MONTH = 2 AND V_DAY >= 25) THEN\r\n" +
                     "                                   V_YEARMONTH * 100 + 25\r\n" +
                     "                                  WHEN (V_MONTH <> 2 AND V_DAY >= 25 AND V_DAY <= 27) THEN\r\n" +
                     "                                   V_YEARMONTH * 100 + 25\r\n" +
                     "                                  ELSE\r\n" +
                     "                                   V_YEARMONTH * 100 + 28\r\n" +
                     "                                END END AS V_BEG_DATE,\r\n" +
                     "                                CASE\r\n" +
                     "                                  WHEN V_DAY <= 24 THEN\r\n" +
                     "                                   V_YEARMONTH * 100 + TO_CHAR(V_SECTION * 3)\r\n" +
                     "                                  ELSE\r\n" +
                     "                                   CASE\r\n" +
                     "                                  WHEN (V_MONTH = 2 AND V_DAY >= 25) THEN\r\n" +
                     "                                   V_YEARMONTH * 100 + TO_CHAR(LAST_DAY(SYSDATE), 'DD')\r\n" +
                     "                                  WHEN (V_MONTH <> 2 AND V_DAY >= 25 AND V_DAY <= 27) THEN\r\n" +
                     "                                   V_YEARMONTH * 100 + 27\r\n" +
                     "                                  ELSE\r\n" +
                     "                                   V_YEARMONTH * 100 + TO_CHAR(LAST_DAY(SYSDATE), 'DD')\r\n" +
                     "                                END END AS V_END_DATE\r\n" +
                     "                           FROM (SELECT V_YEARMONTH,\r\n" +
                     "                                        V_DAY,\r\n" +
                     "                                        V_MONTH,\r\n" +
                     "                                        CASE\r\n" +
                     "                                          WHEN V_DAY <= 24 THEN\r\n" +
                     "                                           TRUNC((V_DAY - 1) / 3) + 1\r\n" +
                     "                                          ELSE\r\n" +
                     "                                           CASE\r\n" +
                     "                                          WHEN (V_MONTH = 2 AND V_DAY >= 25) THEN\r\n" +
                     "                                           9\r\n" +
                     "                                          WHEN (V_MONTH <> 2 AND V_DAY >= 25 AND V_DAY <= 27) THEN\r\n" +
                     "                                           9\r\n" +
                     "                                          ELSE\r\n" +
                     "                                           10\r\n" +
                     "                                        END END AS V_SECTION\r\n" +
                     "                                   FROM (SELECT TO_CHAR(SYSDATE, 'YYYYMM') AS V_YEARMONTH,\r\n" +
                     "                                                TO_CHAR(SYSDATE, 'DD') AS V_DAY,\r\n" +
                     "                                                TO_CHAR(SYSDATE, 'MM') AS V_MONTH\r\n" +
                     "                                           FROM DUAL) TA) TB\r\n" +
                     "                        ");

            // Returns one row of V_SECTION, V_BEG_DATE and V_END_DATE, the dates as numbers of the
            // form YYYYMMDD built as YYYYMM * 100 plus the day.
            return sqlpam.Query(dicParam, tran);
        }

        /// <summary>
        /// 查询节是否可用
        /// </summary>
        /// <param name="tran">数据库事务处理</param>
        /// <param name="dicParam">参数表</param>
        public DataTable QueryDlrCanUseSection(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Returns NVL(CAN_USE_SECTION, 0) for enabled rows, so a row with a null value reads
            // as 0, while an absent row produces an empty table.
            SqlQueryParser sqlPam = new SqlQueryParser();
            sqlPam.Sql(@"SELECT NVL(AQ.CAN_USE_SECTION, 0) CAN_USE_SECTION
                          FROM T_VE_DB_ASSING_QUOTA AQ
                        ");

            // The WHERE keyword is carried by the CAR_CONFIG_ID fragment here, so the DLR_ID and
            // SECTION fragments and the fixed IS_ENABLE condition, all starting with AND, rely on
            // CAR_CONFIG_ID being given.
            sqlPam.Sql("CAR_CONFIG_ID", " WHERE AQ.CAR_CONFIG_ID = @CAR_CONFIG_ID");
            sqlPam.Sql("DLR_ID", "   AND AQ.DLR_ID = @DLR_ID");
            sqlPam.Sql("SECTION", "   AND AQ.SECTION = @SECTION");
            sqlPam.Sql(@"   AND AQ.IS_ENABLE = '1'
                        ");
            return sqlPam.Query(dicParam, tran);
        }
        #endregion

        #region 通过车型编码查询品牌编码

        /// <summary>
        /// 通过车型编码查询品牌编码
        /// </summary>
        /// <param name="dicParam">参数表</param>
        /// <returns></returns>
        public DataTable QueryAnswerCodeToCar_Brand_Code(IDictionary<string, string> dicParam)
        {
            // Looks up configurations by brand and configuration code; both are keyed filters
            // after WHERE 1 = 1.
            SqlQueryParser sqlPam = new SqlQueryParser();
            sqlPam.Sql(@"SELECT *
                          FROM V_VE_BASE_CARTYPECONFIG G
                         WHERE 1 = 1
                        ");

            sqlPam.Sql("CAR_BRAND_CODE", "   AND G.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            sqlPam.Sql("CAR_CONFIG_CODE", "   AND G.CAR_CONFIG_CODE = @CAR_CONFIG_CODE");

            return sqlPam.Query(dicParam, null);
        }
        #endregion

        #region 判断当前专营店下是否存在该车型编码
        /// <summary>
        /// 判断当前专营店下是否存在该车型编码
        /// </summary>
        /// <param name="dicParam">参数表</param>
        public DataTable ExistCAR_CONFIG_CODEANDDLR(IDictionary<string, string> dicParam)
        {
            // Returns one row per dealer, brand and base series covered by the dealer's enabled
            // authorisations; an empty result means the dealer has no enabled configuration in
            // that base series.
            SqlQueryParser sqlPam = new SqlQueryParser();
            sqlPam.Sql(@"SELECT M.DLR_ID,
                               B.CAR_BRAND_CODE,
                               B.CAR_BRAND_CN,
                               B.BASE_CAR_SERIES_CNCODE,
                               B.BASE_SERIES_ID
                          FROM T_VE_DB_VE_ORG_CAR_CONFIG M
                         INNER JOIN V_VE_BASE_CARTYPECONFIG B ON B.CAR_CONFIG_ID = M.CAR_CONFIG_ID
                         WHERE M.IS_ENABLE = '1'
                        ");
            sqlPam.Sql("DLR_ID", "   AND M.DLR_ID = @DLR_ID");
            sqlPam.Sql("CAR_BRAND_CODE", "   AND B.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            sqlPam.Sql("BASE_SERIES_ID", "   AND B.BASE_SERIES_ID = @BASE_SERIES_ID");
            sqlPam.Sql(@" GROUP BY M.DLR_ID,
                                  B.BASE_CAR_SERIES_CNCODE,
                                  B.BASE_SERIES_ID,
                                  B.CAR_BRAND_CODE,
                                  B.CAR_BRAND_CN
                        ");

            return sqlPam.Query(dicParam, null);
        }
        #endregion

        #region  查询专营店信息 ，查询当前月基础车系配额导出模板用

        /// <summary>
        /// 查询专营店信息 ，查询当前月基础车系配额导出模板用
        /// </summary>
        public DataTable QueryDlrForSection(IDictionary<string, string> dicParam)
        {
            // Supplies rows for a base-series quota template: one row per enabled dealer code and
            // base series, grouped from the dealer's enabled authorisations.
            SqlQueryParser sqlPam = new SqlQueryParser();
            sqlPam.Sql(@"SELECT M.DLR_ID,
                               D.DLR_CODE,
                               B.CAR_BRAND_CODE,
                               B.CAR_BRAND_CN,
                               B.BASE_CAR_SERIES_CNCODE,
                               B.BASE_SERIES_CODE,
                               B.BASE_SERIES_ID
                          FROM T_VE_DB_VE_ORG_CAR_CONFIG M
                         INNER JOIN V_VE_BASE_CARTYPECONFIG B ON B.CAR_CONFIG_ID = M.CAR_CONFIG_ID
                         INNER JOIN T_MDM_ORG_DLR D ON D.DLR_ID = M.DLR_ID
                         WHERE M.IS_ENABLE = '1' AND D.IS_ENABLE='1'
                        ");
            // Each filter is added only when ObjectExtentions.SafeGet returns a non-empty value
            // for its key.
            if (!StringHelper.IsNullOrEmpty(ObjectExtentions.SafeGet(dicParam, "BASE_SERIES_ID"))) sqlPam.Sql("BASE_SERIES_ID", "   AND B.BASE_SERIES_ID = @BASE_SERIES_ID");
            if (!StringHelper.IsNullOrEmpty(ObjectExtentions.SafeGet(dicParam, "CAR_BRAND_CODE"))) sqlPam.Sql("CAR_BRAND_CODE", "   AND B.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            if (!StringHelper.IsNullOrEmpty(ObjectExtentions.SafeGet(dicParam, "DLR_CODE"))) sqlPam.Sql("DLR_CODE", "   AND D.DLR_CODE = @DLR_CODE");

            sqlPam.Sql(@" GROUP BY M.DLR_ID,
                                  D.DLR_CODE,
                                  B.BASE_CAR_SERIES_CNCODE,
                                  B.BASE_SERIES_ID,
                                  B.BASE_SERIES_CODE,
                                  B.CAR_BRAND_CODE,
                                  B.CAR_BRAND_CN
                        ");

            return sqlPam.Query(dicParam, null);
        }

        #endregion

        #region  查询专营店信息车型编码 ，查询当前月车型配额导出模板用

        /// <summary>
        /// 通过基础车系查询专营店信息，查询当前月车型配额导出模板用
        /// </summary>
        public DataTable QueryCarConfigForSection(IDictionary<string, string> dicParam)
        {
            // Supplies rows for a configuration quota template: one row per enabled dealer and
            // authorised configuration.
            SqlQueryParser sqlPam = new SqlQueryParser();
            sqlPam.Sql(@"SELECT M.DLR_ID,
                               D.DLR_CODE,
                               B.CAR_BRAND_CODE,
                               B.CAR_BRAND_CN,
                               B.CAR_CONFIG_ID,
                               B.CAR_CONFIG_CODE
                          FROM T_VE_DB_VE_ORG_CAR_CONFIG M
                         INNER JOIN V_VE_BASE_CARTYPECONFIG B ON B.CAR_CONFIG_ID = M.CAR_CONFIG_ID
                         INNER JOIN T_MDM_ORG_DLR D ON D.DLR_ID = M.DLR_ID
                         WHERE M.IS_ENABLE = '1'
                           AND D.IS_ENABLE = '1'
                        ");

            // Dealer code and brand are keyed filters; the brand condition uses the value stored
            // on the authorisation row rather than the configuration's.
            sqlPam.Sql("DLR_CODE", "   AND D.DLR_CODE=@DLR_CODE");
            sqlPam.Sql("CAR_BRAND_CODE", "   AND M.CAR_BRAND_CODE=@CAR_BRAND_CODE");

            return sqlPam.Query(dicParam, null);
        }
        #endregion

        #region SQL列表参数校验

        /// <summary>
        /// 校验拼接到 IN 列表中的参数，只允许字面量或标识符组成的列表
        /// </summary>
        private static string CheckSqlList(string value)
        {
            // Null and empty values pass through unchanged; otherwise the whole value must match
            // SqlListPattern or DataAccessException is raised. The value is spliced as given, so
            // list items keep their own quotes, as in "'1','2'".
            if (string.IsNullOrEmpty(value) || SqlListPattern.IsMatch(value))
            {
                return value;
            }
            throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DCarConfigureSection,查询参数格式不正确！");
        }

        /// <summary>
        /// 处理拼接到单引号内的ID列表，非法内容中的单引号被转义
        /// </summary>
        private static string EscapeQuotedIdList(string value)
        {
            // A matching or empty value is returned as is, so its quote-comma-quote separators
            // keep splitting items; anything else has every single quote doubled and stays one
            // quoted item. Example: "A'B" becomes "A''B".
            if (string.IsNullOrEmpty(value) || QuotedIdListPattern.IsMatch(value))
            {
                return value;
            }
            return value.Replace("'", "''");
        }

        #endregion
    }
}
