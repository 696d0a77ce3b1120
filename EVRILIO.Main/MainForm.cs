/*
 * Builds an MDI main window whose Screens menu groups entries by area. Each screen entry holds a
 * factory that creates a new child form on every click, while the two member-pay entries run
 * dialogs through their helpers and show any message returned. The constructor builds the whole
 * menu once through AddMenu, AddScreen and AddDialog. The demo values from app.config and the
 * user's dealer data in UserBusiInfo are read only when an entry is clicked, not when the menu is
 * built.
 */
using System;
using System.Windows.Forms;
using EVRILIO.Tools;

namespace EVRILIO.Main
{
    /// <summary>
    /// The main window: its menu opens each screen of EVRILIO.UI.Common.
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>
        /// The user code is used only for the title. Everything else is built here, so adding a
        /// screen means one more AddScreen call under the right sub-menu.
        /// </summary>
        public MainForm(string userCode)
        {
            Text = "EVRILIO - " + userCode;
            Width = 1024;
            Height = 700;
            // Must be set before any child opens. AddScreen assigns this form as MdiParent, and
            // WinForms rejects an MdiParent that is not an MDI container.
            IsMdiContainer = true;
            MenuStrip menu = new MenuStrip();
            ToolStripMenuItem screens = new ToolStripMenuItem("Screens");
            // Exit closes this main window and, with it, every MDI child it holds.
            ToolStripMenuItem exit = new ToolStripMenuItem("Exit", null, (s, e) => Close());
            menu.Items.Add(screens);
            menu.Items.Add(exit);
            // MainMenuStrip marks the strip as the form's menu, which is where WinForms merges
            // child menus. Adding the strip to Controls is what makes it visible.
            MainMenuStrip = menu;
            Controls.Add(menu);
            // Entry texts are literal strings equal to the class names, so renaming a screen class
            // leaves its menu text unchanged.
            ToolStripMenuItem noticeMenu = AddMenu(screens, "公告与消息");
            AddScreen(noticeMenu, "FrmAnnouncement", () => new EVRILIO.UI.Common.NotifyManage.FrmAnnouncement());
            AddScreen(noticeMenu, "FrmMsgManage", () => new EVRILIO.UI.Common.NotifyManage.FrmMsgManage());
            AddScreen(noticeMenu, "FrmCertificateQuey", () => new EVRILIO.UI.Common.NotifyManage.FrmCertificateQuey());
            AddScreen(noticeMenu, "FrmReadedList", () => new EVRILIO.UI.Common.NotifyManage.FrmReadedList());
            AddScreen(noticeMenu, "FrmAnnounceView", () => new EVRILIO.UI.Common.NotifyManage.FrmAnnounceView());
            // From this menu the maintenance screen opens only in MaintainMode.Add.
            AddScreen(noticeMenu, "FrmAnnouncementMaintain", () => new EVRILIO.UI.Common.NotifyManage.FrmAnnouncementMaintain(EVRILIO.UI.Common.NotifyManage.MaintainMode.Add));
            ToolStripMenuItem notifyMenu = AddMenu(screens, "通知设置");
            AddScreen(notifyMenu, "FrmSysNotyfySet", () => new EVRILIO.UI.Common.NotifyManage.FrmSysNotyfySet());
            AddScreen(notifyMenu, "FrmSysNotyfySet_PA", () => new EVRILIO.UI.Common.NotifyManage.FrmSysNotyfySet_PA());
            AddScreen(notifyMenu, "FrmSysNotifyTemplateSet", () => new EVRILIO.UI.Common.NotifyManage.FrmSysNotifyTemplateSet());
            AddScreen(notifyMenu, "FrmSysNotyfyAccount", () => new EVRILIO.UI.Common.NotifyManage.FrmSysNotyfyAccount());
            AddScreen(notifyMenu, "FrmSysNotifySendSelect", () => new EVRILIO.UI.Common.NotifyManage.FrmSysNotifySendSelect());
            AddScreen(notifyMenu, "FrmSysNotifySendSelects", () => new EVRILIO.UI.Common.NotifyManage.FrmSysNotifySendSelects());
            AddScreen(notifyMenu, "FrmAutoSendConfig", () => new EVRILIO.UI.Common.NotifyManage.FrmAutoSendConfig());
            AddScreen(notifyMenu, "FrmAutoSendLog", () => new EVRILIO.UI.Common.NotifyManage.FrmAutoSendLog());
            AddScreen(notifyMenu, "FrmAutoSendReceiverSelect", () => new EVRILIO.UI.Common.NotifyManage.FrmAutoSendReceiverSelect());
            AddScreen(notifyMenu, "FrmSysRemind", () => new EVRILIO.UI.Common.NotifyManage.FrmSysRemind());
            // FrmContactInfo comes from the Controls namespace but is listed under notification
            // settings.
            AddScreen(notifyMenu, "FrmContactInfo", () => new EVRILIO.UI.Common.Controls.FrmContactInfo());
            ToolStripMenuItem cacheMenu = AddMenu(screens, "缓存管理");
            AddScreen(cacheMenu, "FrmCacheRefresh", () => new EVRILIO.UI.Common.CacheManage.FrmCacheRefresh());
            AddScreen(cacheMenu, "FrmCacheStats", () => new EVRILIO.UI.Common.CacheManage.FrmCacheStats());
            AddScreen(cacheMenu, "FrmRefresConfig", () => new EVRILIO.UI.Common.CacheManage.FrmRefresConfig());
            AddScreen(cacheMenu, "FrmCacheDetail", () => new EVRILIO.UI.Common.CacheManage.FrmCacheDetail());
            AddScreen(cacheMenu, "FrmCacheReview", () => new EVRILIO.UI.Common.CacheManage.FrmCacheReview());
            // The cache test screen lives in SystemManage but sits in the cache menu.
            AddScreen(cacheMenu, "CYVATRA_CacheTest", () => new EVRILIO.UI.Common.SystemManage.CYVATRA_CacheTest());
            ToolStripMenuItem attachmentMenu = AddMenu(screens, "附件");
            AddScreen(attachmentMenu, "FrmFileServerConfig", () => new EVRILIO.UI.Common.FileUpLoad.FrmFileServerConfig());
            AddScreen(attachmentMenu, "FrmFileUpLoadConfig", () => new EVRILIO.UI.Common.FileUpLoad.FrmFileUpLoadConfig());
            AddScreen(attachmentMenu, "FrmSceneMgr", () => new EVRILIO.UI.Common.FileUpLoad.FrmSceneMgr());
            AddScreen(attachmentMenu, "FrmFileUpLoadManage", () => new EVRILIO.UI.Common.FileUpLoad.FrmFileUpLoadManage());
            AddScreen(attachmentMenu, "FrmFileDownloadLog", () => new EVRILIO.UI.Common.FileUpLoad.FrmFileDownloadLog());
            AddScreen(attachmentMenu, "FrmSettingImage", () => new EVRILIO.UI.Common.FileUpLoad.FrmSettingImage());
            ToolStripMenuItem systemMenu = AddMenu(screens, "系统管理");
            AddScreen(systemMenu, "CYVATRA_OperLogQuery", () => new EVRILIO.UI.Common.SystemManage.CYVATRA_OperLogQuery());
            AddScreen(systemMenu, "CYVATRA_Log_D", () => new EVRILIO.UI.Common.SystemManage.CYVATRA_Log_D());
            AddScreen(systemMenu, "CYVATRA_SysSqlExecInfo", () => new EVRILIO.UI.Common.SystemManage.CYVATRA_SysSqlExecInfo());
            AddScreen(systemMenu, "CYVATRA_UserOnLine", () => new EVRILIO.UI.Common.SystemManage.CYVATRA_UserOnLine());
            AddScreen(systemMenu, "FrmVersionAdd", () => new EVRILIO.UI.Common.SystemManage.FrmVersionAdd());
            AddScreen(systemMenu, "FrmVersionAnnouce", () => new EVRILIO.UI.Common.SystemManage.FrmVersionAnnouce());
            AddScreen(systemMenu, "FrmVersionView", () => new EVRILIO.UI.Common.SystemManage.FrmVersionView());
            AddScreen(systemMenu, "ValueListsManage", () => new EVRILIO.UI.Common.SystemManage.ValueListsManage());
            AddScreen(systemMenu, "FrmReadConfigSet", () => new EVRILIO.UI.Common.FrmReadConfigSet());
            AddScreen(systemMenu, "FrmMenuSelectWindow", () => new EVRILIO.UI.Common.FrmMenuSelectWindow());
            AddScreen(systemMenu, "FrmExample", () => new EVRILIO.UI.Common.SystemManage.FrmExample());
            AddScreen(systemMenu, "SaleContractManage2", () => new EVRILIO.UI.Common.SystemManage.SaleContractManage2());
            // The calendar editor gets two empty strings, a range from the click time to an hour
            // later, and false. DateTime.Now is read when the entry is clicked, not when the menu
            // is built.
            AddScreen(systemMenu, "CYVATRACalenderEdit", () => new EVRILIO.UI.Common.CYVATRACalenderEdit(string.Empty, string.Empty, DateTime.Now, DateTime.Now.AddHours(1), false));
            ToolStripMenuItem smsMenu = AddMenu(screens, "短信");
            AddScreen(smsMenu, "FrmTinyMsgBaseUserSet", () => new EVRILIO.UI.Common.TinyMsg.FrmTinyMsgBaseUserSet());
            AddScreen(smsMenu, "FrmSetAccountDetail", () => new EVRILIO.UI.Common.TinyMsg.FrmSetAccountDetail());
            // The pay screen is filled from the current dealer's name and the demo values in
            // app.config. BusinessCode, BIIL_ID and PRODUCT_ID all receive the same DemoBillCode,
            // and a missing key leaves the property null, because Demo then returns null.
            AddScreen(smsMenu, "FrmTinyMsgPay", () => new EVRILIO.UI.Common.TinyMsg.FrmTinyMsgPay
            {
                CustName = UserBusiInfo.DLR_NAME, BusinessCode = Demo("DemoBillCode"), BIIL_ID = Demo("DemoBillCode"), PRODUCT_ID = Demo("DemoBillCode"),
                PayMoney = Demo("DemoBillAmount"), GOODS_BODY = "短信充值", SENCE = Demo("DemoSmsPayScene"), GatheringObjectCode = string.Empty
            });
            AddScreen(smsMenu, "FrmTinyMsgPayCheck", () => new EVRILIO.UI.Common.TinyMsg.FrmTinyMsgPayCheck());
            ToolStripMenuItem selectMenu = AddMenu(screens, "选择");
            AddScreen(selectMenu, "CYVATRA_DealerQuery", () => new EVRILIO.UI.Common.CYVATRA_DealerQuery());
            AddScreen(selectMenu, "CYVATRA_CityQuery", () => new EVRILIO.UI.Common.Dialog.CYVATRA_CityQuery());
            AddScreen(selectMenu, "CYVATRA_DealerProvince", () => new EVRILIO.UI.Common.Dialog.CYVATRA_DealerProvince());
            // Passes the logged-in brand code, read at click time.
            AddScreen(selectMenu, "CYVATRA_DealerQueryByArea", () => new EVRILIO.UI.Common.Dialog.CYVATRA_DealerQueryByArea(UserBusiInfo.BRAND_CODE));
            AddScreen(selectMenu, "CYVATRA_DealerQueryByProvince", () => new EVRILIO.UI.Common.Dialog.CYVATRA_DealerQueryByProvince());
            AddScreen(selectMenu, "CYVATRA_QueryEmployee", () => new EVRILIO.UI.Common.Dialog.CYVATRA_QueryEmployee());
            AddScreen(selectMenu, "FrmEmplyoeeSelect", () => new EVRILIO.UI.Common.Dialog.FrmEmplyoeeSelect("", false));
            AddScreen(selectMenu, "FrmOrgInfoSelect", () => new EVRILIO.UI.Common.Dialog.FrmOrgInfoSelect());
            AddScreen(selectMenu, "CYVATRA_PreGatherMoneyTransfer", () => new EVRILIO.UI.Common.Dialog.CYVATRA_PreGatherMoneyTransfer());
            ToolStripMenuItem memberPayMenu = AddMenu(screens, "会员支付");
            // The pay dialogs take a bill from the screen that settles it; no screen of 008 opens them, so the menu gives them the demo bill of app.config.
            AddDialog(memberPayMenu, "FrmMemberLogin + MemberPointPayList", () => EVRILIO.UI.Common.PayFormHelper.showPayForm(new EVRILIO.UI.Common.MemberEnterInfo
            {
                DlrId = UserBusiInfo.DLR_ID, DlrCode = UserBusiInfo.DLR_CODE, Ic_card_no = Demo("DemoMemberCardNo"), Scene = Demo("DemoPointScene"),
                Mainkey = Demo("DemoBillCode"), BusinessKey = Demo("DemoBillCode"), ReceiveMoney = Demo("DemoBillAmount"), MaintainMoney = "0"
            }).ErroMsg);
            // Unlike the point payment, this dialog reports through a UIInvokeResult, so the
            // lambda turns that result into the string AddDialog expects.
            AddDialog(memberPayMenu, "CreditCardPayment", () =>
            {
                // The amount comes from DemoBillAmount through double.Parse, which throws when the
                // key is missing (null) or not a number. For example, "158000.00" becomes 158000,
                // while an empty string throws.
                EVRILIO.UI.Common.DC.UIInvokeResult result = EVRILIO.UI.Common.DC.UICreditCardHelper.InvokeCreditCardPaymentForm(new EVRILIO.UI.Common.DC.CreditCardPaymentParams
                {
                    DlrId = UserBusiInfo.DLR_ID, DlrCode = UserBusiInfo.DLR_CODE, MemberCardNo = Demo("DemoMemberCardNo"), CurrentSceneType = Demo("DemoCreditCardScene"),
                    BALANCE_ORDER_CODE = Demo("DemoBillCode"), CreditCardTradeAmount = double.Parse(Demo("DemoBillAmount"))
                });
                // Only an Invalid result yields a message. Any other result returns null, so
                // AddDialog shows nothing.
                return result.Result == EVRILIO.UI.Common.DC.ReturnResult.Invalid ? result.Message : null;
            });
        }

        /// <summary>The demo bill's value <paramref name="key"/> in app.config.</summary>
        private static string Demo(string key)
        {
            // AppSettings returns null for an absent key, so every caller must cope with a null
            // string. Demo is called again on each click, since it runs only inside the menu
            // lambdas.
            return System.Configuration.ConfigurationManager.AppSettings[key];
        }

        /// <summary>Adds a menu entry that runs a dialog through its helper and shows the refusal the helper gives back.</summary>
        private static void AddDialog(ToolStripMenuItem parent, string text, Func<string> run)
        {
            // Each click calls run directly and then checks the text it returned.
            parent.DropDownItems.Add(new ToolStripMenuItem(text, null, (s, e) =>
            {
                string message = run();
                // Null and empty both mean there is nothing to report; any other text appears in a
                // message box.
                if (!string.IsNullOrEmpty(message)) EVRILIO.UI.Common.CYVATRA_FrmMsgBox.Show(message, "系统提示", "");
            }));
        }

        /// <summary>Adds a sub-menu of screens under <paramref name="parent"/>.</summary>
        private static ToolStripMenuItem AddMenu(ToolStripMenuItem parent, string text)
        {
            // The item is returned so the caller can hang screens under it; it has no click
            // handler of its own.
            ToolStripMenuItem item = new ToolStripMenuItem(text);
            parent.DropDownItems.Add(item);
            return item;
        }

        /// <summary>Adds a menu entry that opens the screen that <paramref name="create"/> makes.</summary>
        public void AddScreen(ToolStripMenuItem parent, string text, Func<Form> create)
        {
            // An instance method, unlike the other helpers, because the handler makes this form
            // the child's MdiParent.
            parent.DropDownItems.Add(new ToolStripMenuItem(text, null, (s, e) =>
            {
                // A new form is created on every click, so clicking an entry twice opens two
                // independent windows of the same screen.
                Form form = create();
                // Needs IsMdiContainer set in the constructor; otherwise WinForms throws when
                // MdiParent is assigned.
                form.MdiParent = this;
                // Show is modeless, so the handler returns at once and the child stays inside the
                // main window until closed.
                form.Show();
            }));
        }
    }
}
