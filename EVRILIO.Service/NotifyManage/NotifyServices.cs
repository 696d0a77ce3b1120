/*
 * Service classes for notices, notification senders, scene settings, templates, accounts,
 * auto-send configuration and reminder missions. Each holds its own data-access object and mostly
 * passes the caller's dictionary straight through. Where a screen needs more than one call, the
 * service combines them. Send-selection forms merge a template's recipients with the saved sender
 * rows. Saves stamp the signed-in employee and run multi-row writes inside
 * ServiceHelper.InTransaction. Dropdown lists come from ServiceHelper.LookupByName, and results go
 * back either as raw DataTables or as ServiceHelper result dictionaries carrying the success flag
 * and message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.DataAccess.Common.NotifyManage;
using EVRILIO.Interface.Common.NotifyManage;
using EVRILIO.Tools;

namespace EVRILIO.Service.NotifyManage
{
    /// <summary>公告、站内消息</summary>
    public class NotifyManageService : INotifyManage
    {
        /// <summary>
        /// One data-access instance per service object, shared by all its methods; the same
        /// DNotifyManage class also backs NotifySendSelectService below.
        /// </summary>
        private readonly DNotifyManage da = new DNotifyManage();

        public void DeleteModule(IDictionary<string, object> dic) { da.DeleteModule(dic); }
        public int DeleteNotice(IDictionary<string, object> dic) { return da.DeleteNotice(dic); }
        public IDictionary<string, object> GetALLMsg(IDictionary<string, object> dic) { return da.GetALLMsg(dic); }
        /// <summary>
        /// Unlike its neighbours, this query is wrapped by ServiceHelper.Table, so the attachments
        /// reach the caller under both result-table keys together with a success flag.
        /// </summary>
        public IDictionary<string, object> GetAnnounceAttachments(IDictionary<string, object> dic) { return ServiceHelper.Table(da.GetAnnounceAttachments(dic)); }
        public DataTable GetCertifyMsg(IDictionary<string, string> dic) { return da.GetCertifyMsg(dic); }
        public DataTable GetModulIDList(IDictionary<string, string> dic) { return da.GetModulIDList(dic); }
        public DataTable GetModuleEmpList(IDictionary<string, string> dic) { return da.GetModuleEmpList(dic); }
        public IDictionary<string, object> GetNoticeList(IDictionary<string, object> dic) { return da.GetNoticeList(dic); }
        public DataTable GetReadedList(IDictionary<string, object> dic) { return da.GetReadedList(dic); }
        /// <summary>
        /// The interface name differs from the data method: positions come from GetDLRSysPosition,
        /// the same query SendInit uses.
        /// </summary>
        public DataTable GetSysPosition(IDictionary<string, string> dic) { return da.GetDLRSysPosition(dic); }
        public int ResendMsg(IDictionary<string, object> dic) { return da.ResendMsg(dic); }
        public int SaveNotice(IDictionary<string, object> dic) { return da.SaveNotice(dic); }

        public IDictionary<string, object> SendInit(IDictionary<string, string> dic)
        {
            // The flag is always success; PositionList is added beside the flag and message keys.
            IDictionary<string, object> result = ServiceHelper.Flag(true, "查询成功！");
            result["PositionList"] = da.GetDLRSysPosition(dic);
            return result;
        }
    }

    /// <summary>通知发送人选择</summary>
    public class NotifySendSelectService : INotifySendSelect
    {
        private readonly DNotifyManage da = new DNotifyManage();

        public void DeleteModule(IDictionary<string, object> dic) { da.DeleteModule(dic); }
        public DataTable GetModulIDList(IDictionary<string, string> dic) { return da.GetModulIDList(dic); }
        public DataTable GetModuleEmpList(IDictionary<string, string> dic) { return da.GetModuleEmpList(dic); }

        /// <summary>
        /// 通知发送信息：模板与联系人界面的表格按 EMP_NAME/EMP_ID/TYPE/MOBILE/EMAIL 显示（GetModuleEmpList 以 MODULE_ID 查出），
        /// 单个发送人界面读保存的发送人的 SEND_USER_ID/SEND_TYPE/SENDING_LINK_ID/ATTRIBUTE1-3（QueryNotifySendSelect），按 EMP_ID 并入
        /// </summary>
        public IDictionary<string, object> InitFormInfo(IDictionary<string, object> dic)
        {
            // The result starts from the lookup values of the notify-method type, so the dropdown
            // is filled even when no template is open.
            IDictionary<string, object> result = ServiceHelper.LookupByName("通知方式");
            // Without SENDING_LINK_ID, as for a new template, no recipient table is added to the
            // result.
            if (dic.ContainsKey("SENDING_LINK_ID"))
            {
                DataTable recipients = da.GetModuleEmpList(new Dictionary<string, string> { { "MODULE_ID", Convert.ToString(dic["SENDING_LINK_ID"]) } });
                DataTable saved = da.QueryNotifySendSelect(dic);
                // Dropping the saved copy of EMP_NAME keeps the recipient's name from being
                // overwritten by the merge; Remove throws if the saved query returns no such
                // column.
                saved.Columns.Remove("EMP_NAME");
                // With EMP_ID as key, Merge updates matching recipient rows with the saved sender
                // columns, which are added to the schema if missing. It appends saved rows whose
                // EMP_ID has no recipient: recipients A, B and saved B, C give rows A, B (with
                // saved values) and C.
                recipients.PrimaryKey = new[] { recipients.Columns["EMP_ID"] };
                recipients.Merge(saved);
                // Setting the key also made EMP_ID non-nullable; after the key is dropped, nulls
                // are allowed again so the screen can add rows without an employee.
                recipients.PrimaryKey = null;
                recipients.Columns["EMP_ID"].AllowDBNull = true;
                result["通知发送信息"] = recipients;
            }
            return result;
        }

        /// <summary>单个发送人：界面以 SENDING_LINK_ID/LINK_CODE/MOBLIE 传入，数据层读 MODULE_ID/MODULE_NAME/MOBILE</summary>
        public IDictionary<string, object> SaveData(IDictionary<string, object> dic)
        {
            // Copies the single-sender form's keys to the names SaveDatas and the data layer read;
            // MOBLIE is the form's own spelling. The original keys stay in the dictionary.
            dic["MODULE_ID"] = dic["SENDING_LINK_ID"];
            dic["MODULE_NAME"] = dic["LINK_CODE"];
            dic["MOBILE"] = dic["MOBLIE"];
            return SaveDatas(dic);
        }

        /// <summary>发送人模板：一个新模板（无 MODULE_ID）得新编号；MODULE_INFO（EMP_ID/TYPE/MOBILE/EMAIL，界面表格）每个职员一行，无则为单个发送人</summary>
        public IDictionary<string, object> SaveDatas(IDictionary<string, object> dic)
        {
            // A template without MODULE_ID gets a GUID, written back into dic so every row written
            // in the loop and the returned MODULE_ID share it.
            if (Convert.ToString(dic.SafeGet("MODULE_ID")) == string.Empty) dic["MODULE_ID"] = StringHelper.GetGUID();
            // EMP_ID is the signed-in employee doing the save, not a recipient; recipients go
            // under SEND_EMP_ID.
            dic["EMP_ID"] = UserBusiInfo.EMP_ID;
            ServiceHelper.InTransaction(tran =>
            {
                // Existing rows are looked up by module and UNIQUE_FLAG, so dic must carry
                // UNIQUE_FLAG; this read does not use the transaction. Saving replaces rather than
                // appends: old rows are cleared before the new ones are written.
                if (da.QueryNotifySendSelect(new Dictionary<string, object> { { "SENDING_LINK_ID", dic["MODULE_ID"] }, { StaticConstant.UNIQUE_FLAG, dic[StaticConstant.UNIQUE_FLAG] } }).Rows.Count > 0)
                {
                    da.ClearNotifySendSelect(dic, tran);
                }
                // No MODULE_INFO grid means one row written from dic's own fields, as SaveData
                // prepares them.
                if (!dic.ContainsKey("MODULE_INFO")) da.UpdateNotifySendSelect(dic, tran);
                else foreach (DataRow row in ((DataTable)dic["MODULE_INFO"]).Select("EMP_ID <> ''"))
                {
                    // dic is reused for every grid row, so these four keys are overwritten on each
                    // pass. Blank rows left in the grid are filtered out by the Select above.
                    dic["SEND_EMP_ID"] = row["EMP_ID"];
                    dic["SEND_TYPE"] = row["TYPE"];
                    dic["MOBILE"] = row["MOBILE"];
                    dic["EMAIL"] = row["EMAIL"];
                    da.UpdateNotifySendSelect(dic, tran);
                }
                // The constant return only satisfies InTransaction's result type; a throw anywhere
                // inside rolls back the clear and all the writes together.
                return 1;
            });
            IDictionary<string, object> result = ServiceHelper.Flag(true, "保存成功！");
            // Returned so the screen can keep editing the template it has just created.
            result["MODULE_ID"] = dic["MODULE_ID"];
            return result;
        }
    }

    /// <summary>通知场景设置</summary>
    public class NotifySetService : INotifySet
    {
        private readonly DNotifySet da = new DNotifySet();

        public bool CheckSceneCodeExist(IDictionary<string, string> dic) { return da.CheckSceneCodeExist(dic); }
        /// <summary>
        /// Saved turns the affected-row count into the flag, so a delete or insert touching zero
        /// rows reads as failure.
        /// </summary>
        public IDictionary<string, object> DeleteSceneSettings(IDictionary<string, string> dic) { return ServiceHelper.Saved(da.DeleteSceneSettings(dic)); }
        public IDictionary<string, object> DeleteSceneSettingsDetail(IDictionary<string, string> dic) { return ServiceHelper.Saved(da.DeleteSceneSettingsDetail(dic)); }
        public IDictionary<string, object> GetSceneSettings(IDictionary<string, string> dic) { return ServiceHelper.Table(da.GetSceneSettings(dic)); }
        public IDictionary<string, object> GetSceneSettingsDetail(IDictionary<string, string> dic) { return ServiceHelper.Table(da.GetSceneSettingsDetail(dic)); }
        public IDictionary<string, object> InsertSceneSettings(IDictionary<string, string> dic) { return ServiceHelper.Saved(da.InsertSceneSettings(dic)); }
        /// <summary>收件人：数据层以 DLR_ID（写入 ATTRIBUTE1）结束语句，界面不带，取登录人的专营店</summary>
        public IDictionary<string, object> InsertSceneSettingsDetail(IDictionary<string, string> dic)
        {
            // A DLR_ID from the caller is kept; otherwise the signed-in user's dealer is used.
            if (!dic.ContainsKey("DLR_ID")) dic["DLR_ID"] = UserBusiInfo.DLR_ID;
            return ServiceHelper.Saved(da.InsertSceneSettingsDetail(dic));
        }
        public IDictionary<string, object> UpdateSceneSettings(IDictionary<string, string> dic) { return ServiceHelper.Saved(da.UpdateSceneSettings(dic)); }
    }

    /// <summary>通知模板</summary>
    public class NotifyTemplateSetService : INotifyTemplateSet
    {
        private readonly DNotifyTemplate da = new DNotifyTemplate();

        public IDictionary<string, object> InitFormInfo(IDictionary<string, object> dic) { return ServiceHelper.LookupByName("业务模块", "是否启用"); }
        public IDictionary<string, object> QueryInfo(IDictionary<string, object> dic) { return ServiceHelper.Table(da.QueryNotifyTemp(dic)); }

        public IDictionary<string, object> SaveData(IDictionary<string, object> dic)
        {
            // New means no MODULE_ID key or an empty value. Only new templates are checked for a
            // duplicate code, so editing an existing one never gets that message.
            bool isNew = !dic.ContainsKey("MODULE_ID") || dic["MODULE_ID"].ToString() == string.Empty;
            if (isNew && da.CheckModuleCode(dic) > 0)
            {
                return ServiceHelper.Flag(false, "模板编码已存在！");
            }
            // The signed-in employee is recorded as USER_ID; the success result does not depend on
            // what UpdateNotifyTemp returns.
            dic["USER_ID"] = UserBusiInfo.EMP_ID;
            da.UpdateNotifyTemp(dic);
            return ServiceHelper.Flag(true, "保存成功！");
        }
    }

    /// <summary>通知账户</summary>
    public class NotyfyAccountService : INotyfyAccount
    {
        private readonly DNotyfyAccount da = new DNotyfyAccount();

        public IDictionary<string, object> InitFormInfo(IDictionary<string, object> dic) { return ServiceHelper.LookupByName("是否启用", "组织类别"); }
        public IDictionary<string, object> QueryInfo(IDictionary<string, object> dic) { return ServiceHelper.Table(da.QueryNotifyAccount(dic)); }

        public IDictionary<string, object> SaveData(IDictionary<string, object> dic)
        {
            // Same shape as the template save: duplicate account names are checked only when
            // SEND_ACC_ID is missing or empty.
            bool isNew = !dic.ContainsKey("SEND_ACC_ID") || dic["SEND_ACC_ID"].ToString() == string.Empty;
            if (isNew && da.CheckAccountName(dic) > 0)
            {
                return ServiceHelper.Flag(false, "账户已存在！");
            }
            dic["USER_ID"] = UserBusiInfo.EMP_ID;
            da.UpdateNotifyAccount(dic);
            return ServiceHelper.Flag(true, "保存成功！");
        }
    }

    /// <summary>自动发送配置</summary>
    public class AutoSendService : IAutoSend
    {
        private readonly DAutoSend da = new DAutoSend();

        public IDictionary<string, object> QueryConfig(IDictionary<string, object> dic) { return da.QueryConfig(dic); }
        public IDictionary<string, object> QueryReceivers(IDictionary<string, object> dic) { return ServiceHelper.Table(da.QueryReceivers(dic)); }
        public bool ConfigCodeExist(IDictionary<string, object> dic) { return da.ConfigCodeExist(dic); }
        public int UpdateConfig(IDictionary<string, object> dic) { return da.UpdateConfig(dic); }
        public int WriteSendLog(IDictionary<string, object> dic) { return da.WriteSendLog(dic); }
        public IDictionary<string, object> QuerySendLog(IDictionary<string, object> dic) { return da.QuerySendLog(dic); }
    }

    /// <summary>提醒任务</summary>
    public class MissionService : IMission
    {
        /// <summary>岗位类型（组织类型 ORG_TYPE，CODE/NAME）：界面以其过滤 GetSysPosition 的 SYS_ROLE_TYPE</summary>
        public DataTable GetSysPositionType(IDictionary<string, object> dic) { return new EVRILIO.DataAccess.Common.OrgManage.MpFrameworkInfo().GetMpOrgType(dic); }
        private readonly DMission daMission = new DMission();

        /// <summary>
        /// The delete runs in its own transaction, committed before its row count is returned.
        /// </summary>
        public int DeleteMission(IDictionary<string, string> dic) { return ServiceHelper.InTransaction(tran => daMission.DeleteMission(dic, tran)); }
        public DataTable GetMenuID(IDictionary<string, string> dic) { return daMission.GetMenuID(dic); }
        public DataTable GetRemindType(IDictionary<string, string> dic) { return daMission.GetRemindType(dic); }

        public int WriteMission(IDictionary<string, string> dic, DbTransaction tran)
        {
            // A caller's transaction is used as is, leaving the commit to the caller; with null,
            // the write gets its own transaction and is committed here.
            return tran == null ? ServiceHelper.InTransaction(t => daMission.WriteMission(dic, t)) : daMission.WriteMission(dic, tran);
        }

        /// <summary>程序目录下的程序集（回调方法所在的 dll）：Name、Value 均为文件名</summary>
        public DataTable GetDLLList()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Name");
            dt.Columns.Add("Value");
            // Only the top level of the application base directory is listed, and each row holds
            // just the file name in both columns.
            foreach (string file in System.IO.Directory.GetFiles(System.AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
                dt.Rows.Add(System.IO.Path.GetFileName(file), System.IO.Path.GetFileName(file));
            return dt;
        }
    }
}
