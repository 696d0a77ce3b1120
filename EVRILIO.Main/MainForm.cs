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
        public MainForm(string userCode)
        {
            Text = "EVRILIO - " + userCode;
            Width = 1024;
            Height = 700;
            IsMdiContainer = true;
            MenuStrip menu = new MenuStrip();
            ToolStripMenuItem screens = new ToolStripMenuItem("Screens");
            ToolStripMenuItem exit = new ToolStripMenuItem("Exit", null, (s, e) => Close());
            menu.Items.Add(screens);
            menu.Items.Add(exit);
            MainMenuStrip = menu;
            Controls.Add(menu);
            ToolStripMenuItem m0 = AddMenu(screens, "公告与消息");
            AddScreen(m0, "FrmAnnouncement", () => new EVRILIO.UI.Common.NotifyManage.FrmAnnouncement());
            AddScreen(m0, "FrmMsgManage", () => new EVRILIO.UI.Common.NotifyManage.FrmMsgManage());
            AddScreen(m0, "FrmCertificateQuey", () => new EVRILIO.UI.Common.NotifyManage.FrmCertificateQuey());
            AddScreen(m0, "FrmReadedList", () => new EVRILIO.UI.Common.NotifyManage.FrmReadedList());
            AddScreen(m0, "FrmAnnounceView", () => new EVRILIO.UI.Common.NotifyManage.FrmAnnounceView());
            AddScreen(m0, "FrmAnnouncementMaintain", () => new EVRILIO.UI.Common.NotifyManage.FrmAnnouncementMaintain(EVRILIO.UI.Common.NotifyManage.MaintainMode.Add));
            ToolStripMenuItem m7 = AddMenu(screens, "通知设置");
            AddScreen(m7, "FrmSysNotyfySet", () => new EVRILIO.UI.Common.NotifyManage.FrmSysNotyfySet());
            AddScreen(m7, "FrmSysNotyfySet_PA", () => new EVRILIO.UI.Common.NotifyManage.FrmSysNotyfySet_PA());
            AddScreen(m7, "FrmSysNotifyTemplateSet", () => new EVRILIO.UI.Common.NotifyManage.FrmSysNotifyTemplateSet());
            AddScreen(m7, "FrmSysNotyfyAccount", () => new EVRILIO.UI.Common.NotifyManage.FrmSysNotyfyAccount());
            AddScreen(m7, "FrmSysNotifySendSelect", () => new EVRILIO.UI.Common.NotifyManage.FrmSysNotifySendSelect());
            AddScreen(m7, "FrmSysNotifySendSelects", () => new EVRILIO.UI.Common.NotifyManage.FrmSysNotifySendSelects());
            AddScreen(m7, "FrmAutoSendConfig", () => new EVRILIO.UI.Common.NotifyManage.FrmAutoSendConfig());
            AddScreen(m7, "FrmAutoSendLog", () => new EVRILIO.UI.Common.NotifyManage.FrmAutoSendLog());
            AddScreen(m7, "FrmAutoSendReceiverSelect", () => new EVRILIO.UI.Common.NotifyManage.FrmAutoSendReceiverSelect());
            AddScreen(m7, "FrmSysRemind", () => new EVRILIO.UI.Common.NotifyManage.FrmSysRemind());
            AddScreen(m7, "FrmContactInfo", () => new EVRILIO.UI.Common.Controls.FrmContactInfo());
            ToolStripMenuItem m19 = AddMenu(screens, "缓存管理");
            AddScreen(m19, "FrmCacheRefresh", () => new EVRILIO.UI.Common.CacheManage.FrmCacheRefresh());
            AddScreen(m19, "FrmCacheStats", () => new EVRILIO.UI.Common.CacheManage.FrmCacheStats());
            AddScreen(m19, "FrmRefresConfig", () => new EVRILIO.UI.Common.CacheManage.FrmRefresConfig());
            AddScreen(m19, "FrmCacheDetail", () => new EVRILIO.UI.Common.CacheManage.FrmCacheDetail());
            AddScreen(m19, "FrmCacheReview", () => new EVRILIO.UI.Common.CacheManage.FrmCacheReview());
            AddScreen(m19, "CYVATRA_CacheTest", () => new EVRILIO.UI.Common.SystemManage.CYVATRA_CacheTest());
            ToolStripMenuItem m26 = AddMenu(screens, "附件");
            AddScreen(m26, "FrmFileServerConfig", () => new EVRILIO.UI.Common.FileUpLoad.FrmFileServerConfig());
            AddScreen(m26, "FrmFileUpLoadConfig", () => new EVRILIO.UI.Common.FileUpLoad.FrmFileUpLoadConfig());
            AddScreen(m26, "FrmSceneMgr", () => new EVRILIO.UI.Common.FileUpLoad.FrmSceneMgr());
            AddScreen(m26, "FrmFileUpLoadManage", () => new EVRILIO.UI.Common.FileUpLoad.FrmFileUpLoadManage());
            AddScreen(m26, "FrmFileDownloadLog", () => new EVRILIO.UI.Common.FileUpLoad.FrmFileDownloadLog());
            AddScreen(m26, "FrmSettingImage", () => new EVRILIO.UI.Common.FileUpLoad.FrmSettingImage());
            ToolStripMenuItem m34 = AddMenu(screens, "系统管理");
            AddScreen(m34, "CYVATRA_OperLogQuery", () => new EVRILIO.UI.Common.SystemManage.CYVATRA_OperLogQuery());
            AddScreen(m34, "CYVATRA_Log_D", () => new EVRILIO.UI.Common.SystemManage.CYVATRA_Log_D());
            AddScreen(m34, "CYVATRA_SysSqlExecInfo", () => new EVRILIO.UI.Common.SystemManage.CYVATRA_SysSqlExecInfo());
            AddScreen(m34, "CYVATRA_UserOnLine", () => new EVRILIO.UI.Common.SystemManage.CYVATRA_UserOnLine());
            AddScreen(m34, "FrmVersionAdd", () => new EVRILIO.UI.Common.SystemManage.FrmVersionAdd());
            AddScreen(m34, "FrmVersionAnnouce", () => new EVRILIO.UI.Common.SystemManage.FrmVersionAnnouce());
            AddScreen(m34, "FrmVersionView", () => new EVRILIO.UI.Common.SystemManage.FrmVersionView());
            AddScreen(m34, "ValueListsManage", () => new EVRILIO.UI.Common.SystemManage.ValueListsManage());
            AddScreen(m34, "FrmReadConfigSet", () => new EVRILIO.UI.Common.FrmReadConfigSet());
            AddScreen(m34, "FrmMenuSelectWindow", () => new EVRILIO.UI.Common.FrmMenuSelectWindow());
            AddScreen(m34, "FrmExample", () => new EVRILIO.UI.Common.SystemManage.FrmExample());
            AddScreen(m34, "SaleContractManage2", () => new EVRILIO.UI.Common.SystemManage.SaleContractManage2());
            AddScreen(m34, "CYVATRACalenderEdit", () => new EVRILIO.UI.Common.CYVATRACalenderEdit(string.Empty, string.Empty, DateTime.Now, DateTime.Now.AddHours(1), false));
            ToolStripMenuItem m50 = AddMenu(screens, "短信");
            AddScreen(m50, "FrmTinyMsgBaseUserSet", () => new EVRILIO.UI.Common.TinyMsg.FrmTinyMsgBaseUserSet());
            AddScreen(m50, "FrmSetAccountDetail", () => new EVRILIO.UI.Common.TinyMsg.FrmSetAccountDetail());
            AddScreen(m50, "FrmTinyMsgPay", () => new EVRILIO.UI.Common.TinyMsg.FrmTinyMsgPay
            {
                CustName = UserBusiInfo.DLR_NAME, BusinessCode = Demo("DemoBillCode"), BIIL_ID = Demo("DemoBillCode"), PRODUCT_ID = Demo("DemoBillCode"),
                PayMoney = Demo("DemoBillAmount"), GOODS_BODY = "短信充值", SENCE = Demo("DemoSmsPayScene"), GatheringObjectCode = string.Empty
            });
            AddScreen(m50, "FrmTinyMsgPayCheck", () => new EVRILIO.UI.Common.TinyMsg.FrmTinyMsgPayCheck());
            ToolStripMenuItem m55 = AddMenu(screens, "选择");
            AddScreen(m55, "CYVATRA_DealerQuery", () => new EVRILIO.UI.Common.CYVATRA_DealerQuery());
            AddScreen(m55, "CYVATRA_CityQuery", () => new EVRILIO.UI.Common.Dialog.CYVATRA_CityQuery());
            AddScreen(m55, "CYVATRA_DealerProvince", () => new EVRILIO.UI.Common.Dialog.CYVATRA_DealerProvince());
            AddScreen(m55, "CYVATRA_DealerQueryByArea", () => new EVRILIO.UI.Common.Dialog.CYVATRA_DealerQueryByArea(UserBusiInfo.BRAND_CODE));
            AddScreen(m55, "CYVATRA_DealerQueryByProvince", () => new EVRILIO.UI.Common.Dialog.CYVATRA_DealerQueryByProvince());
            AddScreen(m55, "CYVATRA_QueryEmployee", () => new EVRILIO.UI.Common.Dialog.CYVATRA_QueryEmployee());
            AddScreen(m55, "FrmEmplyoeeSelect", () => new EVRILIO.UI.Common.Dialog.FrmEmplyoeeSelect("", false));
            AddScreen(m55, "FrmOrgInfoSelect", () => new EVRILIO.UI.Common.Dialog.FrmOrgInfoSelect());
            AddScreen(m55, "CYVATRA_PreGatherMoneyTransfer", () => new EVRILIO.UI.Common.Dialog.CYVATRA_PreGatherMoneyTransfer());
            ToolStripMenuItem m65 = AddMenu(screens, "会员支付");
            // The pay dialogs take a bill from the screen that settles it; no screen of 008 opens them, so the menu gives them the demo bill of app.config.
            AddDialog(m65, "FrmMemberLogin + MemberPointPayList", () => EVRILIO.UI.Common.PayFormHelper.showPayForm(new EVRILIO.UI.Common.MemberEnterInfo
            {
                DlrId = UserBusiInfo.DLR_ID, DlrCode = UserBusiInfo.DLR_CODE, Ic_card_no = Demo("DemoMemberCardNo"), Scene = Demo("DemoPointScene"),
                Mainkey = Demo("DemoBillCode"), BusinessKey = Demo("DemoBillCode"), ReceiveMoney = Demo("DemoBillAmount"), MaintainMoney = "0"
            }).ErroMsg);
            AddDialog(m65, "CreditCardPayment", () =>
            {
                EVRILIO.UI.Common.DC.UIInvokeResult result = EVRILIO.UI.Common.DC.UICreditCardHelper.InvokeCreditCardPaymentForm(new EVRILIO.UI.Common.DC.CreditCardPaymentParams
                {
                    DlrId = UserBusiInfo.DLR_ID, DlrCode = UserBusiInfo.DLR_CODE, MemberCardNo = Demo("DemoMemberCardNo"), CurrentSceneType = Demo("DemoCreditCardScene"),
                    BALANCE_ORDER_CODE = Demo("DemoBillCode"), CreditCardTradeAmount = double.Parse(Demo("DemoBillAmount"))
                });
                return result.Result == EVRILIO.UI.Common.DC.ReturnResult.Invalid ? result.Message : null;
            });
        }

        /// <summary>The demo bill's value <paramref name="key"/> in app.config.</summary>
        private static string Demo(string key)
        {
            return System.Configuration.ConfigurationManager.AppSettings[key];
        }

        /// <summary>Adds a menu entry that runs a dialog through its helper and shows the refusal the helper gives back.</summary>
        private static void AddDialog(ToolStripMenuItem parent, string text, Func<string> run)
        {
            parent.DropDownItems.Add(new ToolStripMenuItem(text, null, (s, e) =>
            {
                string message = run();
                if (!string.IsNullOrEmpty(message)) EVRILIO.UI.Common.CYVATRA_FrmMsgBox.Show(message, "系统提示", "");
            }));
        }

        /// <summary>Adds a sub-menu of screens under <paramref name="parent"/>.</summary>
        private static ToolStripMenuItem AddMenu(ToolStripMenuItem parent, string text)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(text);
            parent.DropDownItems.Add(item);
            return item;
        }

        /// <summary>Adds a menu entry that opens the screen that <paramref name="create"/> makes.</summary>
        public void AddScreen(ToolStripMenuItem parent, string text, Func<Form> create)
        {
            parent.DropDownItems.Add(new ToolStripMenuItem(text, null, (s, e) =>
            {
                Form form = create();
                form.MdiParent = this;
                form.Show();
            }));
        }
    }
}
