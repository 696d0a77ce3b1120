/*
 * Keeps per-dealer monthly transfer quota rows in T_VE_DB_ALLOTMAXTAGETINFO and dealer audit
 * settings in T_VE_DB_AUTOOTHERINFO, with every statement running inside the caller's
 * DbTransaction. Each UPDATE matches on UPDATE_CONTROL_ID and replaces it with SYS_GUID(), so a
 * caller must re-read a row to get its new token before updating it again. UpdateDlrTransferAmount
 * changes a quota by disabling the current row, inserting a replacement under a new M_ID and
 * writing an old/new row to T_VE_DB_ALLOTMAXTAGETINFO_LOG. AddUsedNum inserts a row with the
 * values the caller passes, and UpdateUsedNum adds one to a single used counter. Missing inputs
 * raise DataAccessException, and an UPDATE or main INSERT that touches no row raises
 * ConcurrencyException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    /// <summary>
    /// 共用操作Access层
    /// </summary>
    public partial class DTransferConfigure
    {
        /// <summary>
        /// Adds one to one used counter on the enabled quota row for a DLR_ID, year and month. The
        /// keys it checks are wrapped in '#', as in "#TYPE#". The counter is not compared with the
        /// quota here, so the caller must check the remaining amount before calling.
        /// </summary>
        public string UpdateUsedNum(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            IDictionary<string, object> retInfo = new Dictionary<string, object>();
            // Each required key must be present and non-empty. The checks run in a fixed order, so
            // only the first missing key is reported, and nothing has been written when one of
            // them throws.
            if (!dicParam.ContainsKey("#TYPE#") || string.IsNullOrEmpty(dicParam["#TYPE#"]))
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.UpdateUsedNum,调拨类型不能为空！");
            if (!dicParam.ContainsKey("#DLR_ID#") || string.IsNullOrEmpty(dicParam["#DLR_ID#"]))
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.UpdateUsedNum,专营店不能为空！");
            if (!dicParam.ContainsKey("#YEAR#") || string.IsNullOrEmpty(dicParam["#YEAR#"]))
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.UpdateUsedNum,年份不能为空！");
            if (!dicParam.ContainsKey("#MONTH#") || string.IsNullOrEmpty(dicParam["#MONTH#"]))
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.UpdateUsedNum,月份不能为空！");
            if (!dicParam.ContainsKey("#USERID#") || string.IsNullOrEmpty(dicParam["#USERID#"]))
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.UpdateUsedNum,用户ID不能为空！");
            if (!dicParam.ContainsKey("#UPDATE_CONTROL_ID#") || string.IsNullOrEmpty(dicParam["#UPDATE_CONTROL_ID#"]))
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.UpdateUsedNum,并发控制ID不能为空！");
            int result = 0;
            // "#TYPE#" selects the column: "1" increments USETARGET_VALUES1, "2" increments
            // USETARGET_VALUES2 and "3" increments USETARGET_VALUES3. Any other value throws
            // before the database is touched.
            switch (dicParam["#TYPE#"])
            {
                case "1":
                    result = SqlQueryParser.Update(@"UPDATE T_VE_DB_ALLOTMAXTAGETINFO A
                 SET A.USETARGET_VALUES1 = A.USETARGET_VALUES1 + 1,
                     A.LAST_UPDATED_DATE = SYSDATE,
                     A.MODIFIER          = @USERID,
                     A.UPDATE_CONTROL_ID = SYS_GUID()
               WHERE A.IS_ENABLE = '1'
                 AND A.DLR_ID = @DLR_ID
                 AND A.TV_YEAR = @YEAR
                 AND A.TV_MONTH = @MONTH
                 AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID", dicParam, tran, "USERID", "DLR_ID", "YEAR", "MONTH", "UPDATE_CONTROL_ID");
                    break;
                case "2":
                    result = SqlQueryParser.Update(@"UPDATE T_VE_DB_ALLOTMAXTAGETINFO A
                 SET A.USETARGET_VALUES2 = A.USETARGET_VALUES2 + 1,
                     A.LAST_UPDATED_DATE = SYSDATE,
                     A.MODIFIER          = @USERID,
                     A.UPDATE_CONTROL_ID = SYS_GUID()
               WHERE A.IS_ENABLE = '1'
                 AND A.DLR_ID = @DLR_ID
                 AND A.TV_YEAR = @YEAR
                 AND A.TV_MONTH = @MONTH
                 AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID", dicParam, tran, "USERID", "DLR_ID", "YEAR", "MONTH", "UPDATE_CONTROL_ID");
                    break;
                case "3":
                    result = SqlQueryParser.Update(@"UPDATE T_VE_DB_ALLOTMAXTAGETINFO A
                 SET A.USETARGET_VALUES3 = A.USETARGET_VALUES3 + 1,
                     A.LAST_UPDATED_DATE = SYSDATE,
                     A.MODIFIER          = @USERID,
                     A.UPDATE_CONTROL_ID = SYS_GUID()
               WHERE A.IS_ENABLE = '1'
                 AND A.DLR_ID = @DLR_ID
                 AND A.TV_YEAR = @YEAR
                 AND A.TV_MONTH = @MONTH
                 AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID", dicParam, tran, "USERID", "DLR_ID", "YEAR", "MONTH", "UPDATE_CONTROL_ID");
                    break;
                default:
                    throw new DataAccessException("不支持的调拨类型");
            }
            // Zero rows means the token is stale, or no enabled row exists for that DLR_ID, year
            // and month. All of these raise the same ConcurrencyException.
            if (result <= 0)
                throw new ConcurrencyException("保存失败");
            // The only value returned is "1". Every failure is reported by an exception.
            return "1";
        }

        /// <summary>
        /// 完成调拨量更新操作
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicParam">更新条件</param>
        /// <returns>成功返回1</returns>
        public IDictionary<string, object> UpdateDlrTransferAmount(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            IDictionary<string, object> retInfo = new Dictionary<string, object>();
            // Only USER_ID is validated. M_ID, TARGET_VALUE, MAXTARGET_VALUES1-3,
            // UPDATE_CONTROL_ID and the insert fields are read without a check, so a missing key
            // fails on the dictionary lookup instead of raising a DataAccessException.
            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
                    throw new DataAccessException("用户ID不能为空");

            #region 如果记录调拨量设置日志所需数据

            IDictionary<string, string> dicParamlog = new Dictionary<string, string>();
            dicParamlog["M_ID"] = dicParam["M_ID"].ToString();
            dicParamlog["USER_ID"] = dicParam["USER_ID"].ToString();
            // Looks up the stored values for the incoming M_ID. Whether a row comes back decides
            // if the log records real previous values or zeros.
            DataTable dtt = QueryTransferCountsAll(tran, dicParamlog);

            // The first branch runs when the configuration already exists, that is, a row was
            // found and M_ID is non-empty. In that branch the caller's USETARGET_VALUES1-3 are
            // carried into the new row unchanged, so usage already consumed this month is kept.
            if (dtt.Rows.Count > 0 && !string.IsNullOrEmpty(dicParam["M_ID"].ToString()))
            {
                // Each quota is TARGET_VALUE times its rate percentage, rounded up. For example,
                // TARGET_VALUE 37 with MAXTARGET_VALUES1 15 gives 37*15/100 = 5.55, and
                // Math.Ceiling turns that into "6". Only TARGET_VALUE is trimmed before parsing.
                dicParam["TARGET_VALUEOLD1"] = Convert.ToString(Math.Ceiling(Convert.ToDouble(Convert.ToDouble(dicParam["TARGET_VALUE"].ToString().Trim()) * Convert.ToDouble(dicParam["MAXTARGET_VALUES1"]) / 100.0)));
                dicParam["TARGET_VALUEOLD2"] = Convert.ToString(Math.Ceiling(Convert.ToDouble(Convert.ToDouble(dicParam["TARGET_VALUE"].ToString().Trim()) * Convert.ToDouble(dicParam["MAXTARGET_VALUES2"]) / 100.0)));
                dicParam["TARGET_VALUEOLD3"] = Convert.ToString(Math.Ceiling(Convert.ToDouble(Convert.ToDouble(dicParam["TARGET_VALUE"].ToString().Trim()) * Convert.ToDouble(dicParam["MAXTARGET_VALUES3"]) / 100.0)));
                // The log's old values come from the first row returned, and its new values are
                // the quotas just computed and the rates passed in. The three quotas follow the
                // same pattern.
                dicParam["TARGET_VALUEOLD1_LOG"] = dtt.Rows[0]["TARGET_VALUEOLD1"].ToString();
                dicParam["TARGET_VALUENEW1_LOG"] = dicParam["TARGET_VALUEOLD1"];
                dicParam["MAXTARGET_VALUEOLD1_LOG"] = dtt.Rows[0]["MAXTARGET_VALUES1"].ToString();
                dicParam["MAXTARGET_VALUENEW1_LOG"] = dicParam["MAXTARGET_VALUES1"];
                dicParam["TARGET_VALUEOLD2_LOG"] = dtt.Rows[0]["TARGET_VALUEOLD2"].ToString();
                dicParam["TARGET_VALUENEW2_LOG"] = dicParam["TARGET_VALUEOLD2"];
                dicParam["MAXTARGET_VALUEOLD2_LOG"] = dtt.Rows[0]["MAXTARGET_VALUES2"].ToString();
                dicParam["MAXTARGET_VALUENEW2_LOG"] = dicParam["MAXTARGET_VALUES2"];
                dicParam["TARGET_VALUEOLD3_LOG"] = dtt.Rows[0]["TARGET_VALUEOLD3"].ToString();
                dicParam["TARGET_VALUENEW3_LOG"] = dicParam["TARGET_VALUEOLD3"];
                dicParam["MAXTARGET_VALUEOLD3_LOG"] = dtt.Rows[0]["MAXTARGET_VALUES3"].ToString();
                dicParam["MAXTARGET_VALUENEW3_LOG"] = dicParam["MAXTARGET_VALUES3"];
            }
            else
            {
                // When there is no prior row, the new configuration starts with all three used
                // counters at zero, whatever values the caller supplied.
                dicParam["USETARGET_VALUES1"] = "0";
                dicParam["USETARGET_VALUES2"] = "0";
                dicParam["USETARGET_VALUES3"] = "0";
                dicParam["TARGET_VALUEOLD1"] = Convert.ToString(Math.Ceiling(Convert.ToDouble(Convert.ToDouble(dicParam["TARGET_VALUE"].ToString().Trim()) * Convert.ToDouble(dicParam["MAXTARGET_VALUES1"]) / 100.0)));
                dicParam["TARGET_VALUEOLD2"] = Convert.ToString(Math.Ceiling(Convert.ToDouble(Convert.ToDouble(dicParam["TARGET_VALUE"].ToString().Trim()) * Convert.ToDouble(dicParam["MAXTARGET_VALUES2"]) / 100.0)));
                dicParam["TARGET_VALUEOLD3"] = Convert.ToString(Math.Ceiling(Convert.ToDouble(Convert.ToDouble(dicParam["TARGET_VALUE"].ToString().Trim()) * Convert.ToDouble(dicParam["MAXTARGET_VALUES3"]) / 100.0)));
                // With no prior configuration, every old value in the log is written as "0".
                dicParam["TARGET_VALUEOLD1_LOG"] = "0";
                dicParam["TARGET_VALUENEW1_LOG"] = dicParam["TARGET_VALUEOLD1"];
                dicParam["MAXTARGET_VALUEOLD1_LOG"] = "0";
                dicParam["MAXTARGET_VALUENEW1_LOG"] = dicParam["MAXTARGET_VALUES1"];
                dicParam["TARGET_VALUEOLD2_LOG"] = "0";
                dicParam["TARGET_VALUENEW2_LOG"] = dicParam["TARGET_VALUEOLD2"];
                dicParam["MAXTARGET_VALUEOLD2_LOG"] = "0";
                dicParam["MAXTARGET_VALUENEW2_LOG"] = dicParam["MAXTARGET_VALUES2"];
                dicParam["TARGET_VALUEOLD3_LOG"] = "0";
                dicParam["TARGET_VALUENEW3_LOG"] = dicParam["TARGET_VALUEOLD3"];
                dicParam["MAXTARGET_VALUEOLD3_LOG"] = "0";
                dicParam["MAXTARGET_VALUENEW3_LOG"] = dicParam["MAXTARGET_VALUES3"];
            }
            #endregion

            // This soft-disables the current record rather than deleting it. It matches on both
            // M_ID and the concurrency token, so a record someone else changed since it was read
            // is left alone, and the save fails when the record passed in matched nothing.
            int result = SqlQueryParser.Update(@"UPDATE T_VE_DB_ALLOTMAXTAGETINFO A /*专营店月调拨量*/
                 SET A.MODIFIER          = @USER_ID, /*最后更新人员*/
                     A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                     A.IS_ENABLE         = '0', /*是否可用*/
                     A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
               WHERE A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                 AND A.M_ID = @M_ID", dicParam, tran, "USER_ID", "UPDATE_CONTROL_ID","M_ID");
            // When M_ID is empty, as for a brand-new configuration, matching no row is expected
            // and the code goes on to the insert.
            if (result <= 0 && !string.IsNullOrEmpty(dicParam["M_ID"].ToString()))
                throw new ConcurrencyException("保存失败");

            // The caller's dictionary is changed in place. After the call it holds the new M_ID
            // and all the computed and *_LOG keys, and the old M_ID is lost.
            string result1 = StringHelper.GetGUID();
            dicParam["M_ID"] = result1;
            #region 插入主信息表
            List<string> fields = new List<string>();

            // The replacement row takes the recomputed TARGET_VALUEOLDn quotas. IS_ENABLE and
            // UPDATE_CONTROL_ID are not listed, and UpdateUsedNum only matches rows where both are
            // set, so later increments depend on the values this row ends up with.
            int result2 = SqlQueryParser.Update(@" INSERT INTO T_VE_DB_ALLOTMAXTAGETINFO
                 (M_ID,
                  TV_YEAR,
                  TV_MONTH,
                  DLR_ID,
                  TARGET_VALUEOLD1,
                  MAXTARGET_VALUES1,
                  USETARGET_VALUES1,
                  TARGET_VALUEOLD2,
                  MAXTARGET_VALUES2,
                  USETARGET_VALUES2,
                  TARGET_VALUEOLD3,
                  MAXTARGET_VALUES3,
                  USETARGET_VALUES3,
                  CAR_BRAND_CODE,
                  CREATOR,
                  MODIFIER,
                  IS_SHARE)
               VALUES
                 (@M_ID, /*M_ID:ID*/
                  @TV_YEAR, /*TV_YEAR:年份*/
                  @TV_MONTH, /*TV_MONTH:月份*/
                  @DLR_ID, /*DLR_ID:专营店ID*/
                  @TARGET_VALUEOLD1, /*TARGET_VALUEOLD1:跨市占率调拨量*/
                  @MAXTARGET_VALUES1, /*MAXTARGET_VALUES1:跨市占率调拨率*/
                  @USETARGET_VALUES1, /*USETARGET_VALUES1:跨市占率已用调拨量*/
                  @TARGET_VALUEOLD2, /*TARGET_VALUEOLD2:同市占率且同集团调拨量*/
                  @MAXTARGET_VALUES2, /*MAXTARGET_VALUES2:同市占率且同集团调拨率*/
                  @USETARGET_VALUES2, /*USETARGET_VALUES2:同市占率且同集团已用调拨量*/
                  @TARGET_VALUEOLD3, /*TARGET_VALUEOLD3:同市占率且非集团调拨量*/
                  @MAXTARGET_VALUES3, /*MAXTARGET_VALUES3:同市占率且非集团调拨率*/
                  @USETARGET_VALUES3, /*USETARGET_VALUES3:同市占率且非集团已用调拨量*/
                  @CAR_BRAND_CODE,
                  @USER_ID, /*CREATOR:创建人*/
                  @USER_ID, /*MODIFIER:最后更新人员*/
                  @IS_SHARE)", dicParam, tran, "M_ID", "TV_YEAR", "TV_MONTH", "DLR_ID", "TARGET_VALUEOLD1", "MAXTARGET_VALUES1", "USETARGET_VALUES1", "TARGET_VALUEOLD2", "MAXTARGET_VALUES2", "USETARGET_VALUES2",
                                                 "TARGET_VALUEOLD3", "MAXTARGET_VALUES3", "USETARGET_VALUES3", "CAR_BRAND_CODE", "USER_ID", "IS_SHARE");
            // A failed insert is reported with the same ConcurrencyException as a stale update, so
            // callers cannot tell the two apart by exception type.
            if (result2 <= 0)
                throw new ConcurrencyException("保存失败");
            #endregion 插入主信息表

            #region 插入子信息表(调拨量变更记录)
            // The log insert reads IS_SHARE_TARGET, while the main insert reads IS_SHARE, so the
            // caller must supply both keys. The log row also sets IS_ENABLE and UPDATE_CONTROL_ID
            // explicitly.
            string resultLog = @"INSERT INTO T_VE_DB_ALLOTMAXTAGETINFO_LOG
              (ALLOTMAXTAGETINFO_LOG_ID,
              TV_YEAR,
              TV_MONTH,
              DLR_ID,
              TARGET_VALUEOLD1,
              TARGET_VALUENEW1,
              MAXTARGET_VALUEOLD1,
              MAXTARGET_VALUENEW1,
              TARGET_VALUEOLD2,
              TARGET_VALUENEW2,
              MAXTARGET_VALUEOLD2,
              MAXTARGET_VALUENEW2,
              TARGET_VALUEOLD3,
              TARGET_VALUENEW3,
              MAXTARGET_VALUEOLD3,
              MAXTARGET_VALUENEW3,
              CREATOR,
              CREATED_DATE,
              MODIFIER,
              LAST_UPDATED_DATE,
              IS_ENABLE,
              UPDATE_CONTROL_ID,
              CAR_BRAND_CODE,
              IS_SHARE_TARGET)
              VALUES
              (
              SYS_GUID(),
              @TV_YEAR,
              @TV_MONTH,
              @DLR_ID,
              @TARGET_VALUEOLD1_LOG,
              @TARGET_VALUENEW1_LOG,
              @MAXTARGET_VALUEOLD1_LOG,
              @MAXTARGET_VALUENEW1_LOG,
              @TARGET_VALUEOLD2_LOG,
              @TARGET_VALUENEW2_LOG,
              @MAXTARGET_VALUEOLD2_LOG,
              @MAXTARGET_VALUENEW2_LOG,
              @TARGET_VALUEOLD3_LOG,
              @TARGET_VALUENEW3_LOG,
              @MAXTARGET_VALUEOLD3_LOG,
              @MAXTARGET_VALUENEW3_LOG,
              @USER_ID,
              SYSDATE,
              @USER_ID,
              SYSDATE,
              '1',
              SYS_GUID(),
              @CAR_BRAND_CODE,
              @IS_SHARE_TARGET
              )";

            // M_ID is not bound here, so a log row is tied to its quota row only by DLR_ID, year,
            // month and brand.
            int resultLogrow = SqlQueryParser.Update(resultLog, dicParam, tran, "TV_YEAR", "TV_MONTH", "DLR_ID", "TARGET_VALUEOLD1_LOG", "TARGET_VALUENEW1_LOG", "MAXTARGET_VALUEOLD1_LOG", "MAXTARGET_VALUENEW1_LOG", "TARGET_VALUEOLD2_LOG",
                                                "TARGET_VALUENEW2_LOG", "MAXTARGET_VALUEOLD2_LOG", "MAXTARGET_VALUENEW2_LOG", "TARGET_VALUEOLD3_LOG", "TARGET_VALUENEW3_LOG", "MAXTARGET_VALUEOLD3_LOG", "MAXTARGET_VALUENEW3_LOG", "USER_ID", "CAR_BRAND_CODE", "IS_SHARE_TARGET");
            // A failed log insert raises a plain Exception rather than a DataAccessException or
            // ConcurrencyException.
            if (resultLogrow < 1)
                throw new Exception("记录调拨量设置日志失败!");
            #endregion 插入子信息表(调拨量变更记录)

            // The dictionary returned is always empty. Success is signalled only by the absence of
            // an exception.
            return retInfo;
        }

        /// <summary>
        /// Inserts a quota row under a freshly generated M_ID. Unlike UpdateDlrTransferAmount, it
        /// stores the target, rate and used values exactly as given, computes nothing and writes no
        /// log row. Only five keys are validated; the other insert fields are read without a check.
        /// </summary>
        public string AddUsedNum(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.AddUsedNum,专营店ID不能为空");
            if (!dicParam.ContainsKey("TV_YEAR") || string.IsNullOrEmpty(dicParam["TV_YEAR"]))
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.AddUsedNum,年份不能为空");
            if (!dicParam.ContainsKey("TV_MONTH") || string.IsNullOrEmpty(dicParam["TV_MONTH"]))
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.AddUsedNum,月份不能为空");
            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.AddUsedNum,用户ID不能为空");
            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.AddUsedNum,品牌不能为空");

            string GUID = StringHelper.GetGUID();
            // The new M_ID is written into the caller's dictionary and also returned, so the
            // caller can refer to the row it just created.
            dicParam["M_ID"] = GUID;
            int result2 = SqlQueryParser.Update(@"INSERT INTO T_VE_DB_ALLOTMAXTAGETINFO
                (M_ID,
                 TV_YEAR,
                 TV_MONTH,
                 DLR_ID,
                 TARGET_VALUEOLD1,
                 MAXTARGET_VALUES1,
                 USETARGET_VALUES1,
                 TARGET_VALUEOLD2,
                 MAXTARGET_VALUES2,
                 USETARGET_VALUES2,
                 TARGET_VALUEOLD3,
                 MAXTARGET_VALUES3,
                 USETARGET_VALUES3,
                 CAR_BRAND_CODE,
                 CREATOR,
                 MODIFIER,
                 IS_SHARE)
              VALUES
                (@M_ID, /*M_ID:ID*/
                 @TV_YEAR, /*TV_YEAR:年份*/
                 @TV_MONTH, /*TV_MONTH:月份*/
                 @DLR_ID, /*DLR_ID:专营店ID*/
                 @TARGET_VALUEOLD1, /*TARGET_VALUEOLD1:跨市占率调拨量*/
                 @MAXTARGET_VALUES1, /*MAXTARGET_VALUES1:跨市占率调拨率*/
                 @USETARGET_VALUES1, /*USETARGET_VALUES1:跨市占率已用调拨量*/
                 @TARGET_VALUEOLD2, /*TARGET_VALUEOLD2:同市占率且同集团调拨量*/
                 @MAXTARGET_VALUES2, /*MAXTARGET_VALUES2:同市占率且同集团调拨率*/
                 @USETARGET_VALUES2, /*USETARGET_VALUES2:同市占率且同集团已用调拨量*/
                 @TARGET_VALUEOLD3, /*TARGET_VALUEOLD3:同市占率且非集团调拨量*/
                 @MAXTARGET_VALUES3, /*MAXTARGET_VALUES3:同市占率且非集团调拨率*/
                 @USETARGET_VALUES3, /*USETARGET_VALUES3:同市占率且非集团已用调拨量*/
                 @CAR_BRAND_CODE,
                 @USER_ID, /*CREATOR:创建人*/
                 @USER_ID, /*MODIFIER:最后更新人员*/
                 @IS_SHARE)", dicParam, tran, "M_ID", "TV_YEAR", "TV_MONTH", "DLR_ID", "TARGET_VALUEOLD1", "MAXTARGET_VALUES1", "USETARGET_VALUES1", "TARGET_VALUEOLD2", "MAXTARGET_VALUES2", "USETARGET_VALUES2",
                                                 "TARGET_VALUEOLD3", "MAXTARGET_VALUES3", "USETARGET_VALUES3", "CAR_BRAND_CODE", "USER_ID", "IS_SHARE");
            // Zero inserted rows raises ConcurrencyException, as in UpdateDlrTransferAmount.
            if (result2 <= 0)
                throw new ConcurrencyException("保存失败");
            return GUID;
        }

        /// <summary>
        /// Sets the three ASSESS values for one DLR_ID, guarded by the concurrency token. All six
        /// keys are required and non-empty. There is no year or month filter, so the matching row
        /// is chosen by DLR_ID and token alone.
        /// </summary>
        public string UpdateDlrAuditSet(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.UpdateDlrAuditSet,专营店ID不能为空");
            if (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.UpdateDlrAuditSet,并发控制ID不能为空");
            if (!dicParam.ContainsKey("ASSESS1") || string.IsNullOrEmpty(dicParam["ASSESS1"]))
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.UpdateDlrAuditSet,跨市占率考核辖区不能为空");
            if (!dicParam.ContainsKey("ASSESS2") || string.IsNullOrEmpty(dicParam["ASSESS2"]))
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.UpdateDlrAuditSet,同市占率考核辖区且同集团不能为空");
            if (!dicParam.ContainsKey("ASSESS3") || string.IsNullOrEmpty(dicParam["ASSESS3"]))
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.UpdateDlrAuditSet,同市占率考核辖区且非集团不能为空");
            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.UpdateDlrAuditSet,用户ID不能为空");
            int result = SqlQueryParser.Update(@"UPDATE T_VE_DB_AUTOOTHERINFO A /*专营店调拨自动审核设置表*/
                 SET A.ASSESS1           = @ASSESS1, /*跨市占率考核辖区*/
                     A.ASSESS2           = @ASSESS2, /*同市占率考核辖区且同集团*/
                     A.ASSESS3           = @ASSESS3, /*同市占率考核辖区且非集团*/
                     A.MODIFIER          = @USER_ID, /*最后更新人员*/
                     A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                     A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
               WHERE 1 = 1
                 AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                 AND A.DLR_ID = @DLR_ID", dicParam, tran, "ASSESS1", "ASSESS2", "ASSESS3", "USER_ID", "UPDATE_CONTROL_ID", "DLR_ID");
            // A stale token or a DLR_ID with no settings row leaves zero rows changed and raises
            // ConcurrencyException. On success the method returns "1".
            if (result <= 0)
                throw new ConcurrencyException("保存失败");
            return "1";
        }
    }
}
