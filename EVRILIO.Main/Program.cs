/*
 * Starts the Windows Forms client: it turns on visual styles, maps each service interface to its
 * class in the shared container, signs in the user named by the UserCode app setting, and then
 * opens MainForm with that code. The order matters. Registration and sign-in both finish before
 * Application.Run. As a result, the login table, the user object and the enabled menu table are
 * already stored on UserBusiInfo and WinUILoader.Instance when MainForm is constructed. A failure
 * in sign-in, such as an unknown user code, throws out of Main before any window opens.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Windows.Forms;
using EVRILIO.Interface.Common;
using EVRILIO.Interface.Common.BaseData;
using EVRILIO.Interface.Common.FileUpLoad;
using EVRILIO.Interface.Common.NotifyManage;
using EVRILIO.Interface.Common.OrgManage;
using EVRILIO.Interface.Common.TinyMsg;
using EVRILIO.Interface.Vehicle.Finance;
using EVRILIO.Service.BaseData;
using EVRILIO.Service.Common;
using EVRILIO.Service.FileUpLoad;
using EVRILIO.Service.NotifyManage;
using EVRILIO.Service.OrgManage;
using EVRILIO.Service.TinyMsg;
using EVRILIO.Service.Vehicle.Finance;
using EVRILIO.Tools;
using VELTALIX.TEC.Framework.Component.Container;
using VELTALIX.TEC.Public.Common.ParaEntity;
using VELTALIX.TEC.SysBasic;

namespace EVRILIO.Main
{
    /// <summary>
    /// The program's start: reads app.config, registers the services, signs the configured user in and opens the main window.
    /// </summary>
    public static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // This has to run before the first window is created, so it comes ahead of everything
            // that could build a form.
            Application.SetCompatibleTextRenderingDefault(false);
            // The mappings go in before anything is resolved from the container, and that includes
            // the forms opened later.
            RegisterServices();
            // If the key is missing, this gives null, and the null is passed on unchanged as the
            // user name to match.
            string userCode = ConfigurationManager.AppSettings["UserCode"];
            SignIn(userCode);
            // Blocks until the main form closes; when it returns, the program ends.
            Application.Run(new MainForm(userCode));
        }

        /// <summary>Registers every service class under the interface the screens resolve.</summary>
        public static void RegisterServices()
        {
            // Each Register call below pairs one interface with the class that implements it, all
            // in the single container shared through ContainerContext.
            var c = ContainerContext.Container;
            c.Register<IAreaInfo, AreaInfoService>();
            c.Register<IBrandInfo, BrandInfoService>();
            c.Register<ICacheManage, CacheManageService>();
            c.Register<ICompLoad, CompLoadService>();
            c.Register<IDealerInfo, DealerInfoService>();
            c.Register<IEmployeeInfo, EmployeeInfoService>();
            c.Register<ILookupValue, LookupValueService>();
            c.Register<IMDMLookupValue, MDMLookupValueService>();
            c.Register<IMDS_BaseForm, MDS_BaseFormService>();
            c.Register<IMemberHelperService, MemberHelperService>();
            c.Register<IReadConfigSet, ReadConfigSetService>();
            c.Register<IAutoSend, AutoSendService>();
            c.Register<IMission, MissionService>();
            c.Register<INotifyManage, NotifyManageService>();
            c.Register<INotifySendSelect, NotifySendSelectService>();
            c.Register<INotifySet, NotifySetService>();
            c.Register<INotifyTemplateSet, NotifyTemplateSetService>();
            c.Register<INotyfyAccount, NotyfyAccountService>();
            c.Register<IFileServerConfig, FileServerConfigService>();
            c.Register<IFileUpLoadConfig, FileUpLoadConfigService>();
            c.Register<IFileUpLoadManage, FileUpLoadManageService>();
            c.Register<IOperLog, OperLogService>();
            c.Register<ISchedule, ScheduleService>();
            c.Register<IValueListsManage, ValueListsManageService>();
            c.Register<IEmployeeMgr, EmployeeMgrService>();
            c.Register<IOrganizationMgr, OrganizationMgrService>();
            c.Register<ITinyMsgBaseUserSet, TinyMsgBaseUserSetService>();
            c.Register<ITinyMsgPay, TinyMsgPayService>();
            c.Register<ITinyMsgPayCheck, TinyMsgPayCheckService>();
            c.Register<IDLRCustAccount, DLRCustAccountService>();
        }

        /// <summary>Signs the user in with its row from the database: user, employee, department and dealer.</summary>
        public static void SignIn(string userCode)
        {
            // The key USER_NAME binds to the @USER_NAME parameter in the query below.
            IDictionary<string, string> param = new Dictionary<string, string>();
            param["USER_NAME"] = userCode;
            // Employee and dealer use inner joins, so a user with no matching employee or dealer
            // gets no row. Department, parent dealer and company use left joins and can come back
            // as DBNull. HEAD_MANAGER and BUSIROOT are fixed empty strings. LOGIN_TIME comes from
            // the database clock (SYSDATE), not from this machine.
            DataTable login = DBVairable.QueryDataByVairable(@"SELECT U.USER_ID, U.USER_NAME, E.EMP_ID, E.EMP_NAME, P.DEPT_ID, P.DEPT_NAME,
                       D.DLR_ID, D.DLR_CODE, D.DLR_SHORT_NAME AS DLR_NAME, F.DLR_ID AS PARENT_DLR_ID, F.DLR_CODE AS PARENT_DLR_CODE,
                       F.DLR_SHORT_NAME AS PARENT_DLR_NAME, D.ORG_TYPE, D.DLR_TYPE, D.CAR_BRAND_CODE AS BRAND_CODE,
                       C.DLR_ID AS COMPANY_ID, C.DLR_CODE AS COMPANY_CODE, C.DLR_SHORT_NAME AS COMPANY_NAME, '' AS HEAD_MANAGER, '' AS BUSIROOT, SYSDATE AS LOGIN_TIME
                  FROM T_EAP_SYS_USER U
                  JOIN T_MDM_ORG_EMPLOYEE E ON E.EMP_ID = U.EMP_ID
                  LEFT JOIN T_MDM_ORG_DEPT P ON P.DEPT_ID = U.DEPT_ID
                  JOIN T_MDM_ORG_DLR D ON D.DLR_ID = U.DLR_ID
                  LEFT JOIN T_MDM_ORG_DLR F ON F.DLR_ID = D.PARENT_DLR_ID
                  LEFT JOIN T_MDM_ORG_DLR C ON C.DLR_ID = D.COMPANY_ID
                 WHERE U.USER_NAME = @USER_NAME", param, null, null);
            IDictionary<string, object> info = new Dictionary<string, object>();
            info["LOGIN_INFO"] = login;
            // If no row matched, Rows[0] throws IndexOutOfRangeException before any login info is
            // stored. If several rows match, the whole table goes under LOGIN_INFO, but the login
            // time and user come from the first row only.
            info["LOGIN_TIME"] = login.Rows[0]["LOGIN_TIME"];
            UserBusiInfo.SetLoginUerInfo(info);
            // Every enabled menu is loaded, with no filter by user, so the user's MenuPurview is
            // the full enabled menu set.
            DataTable menus = DBVairable.QueryDataByVairable(@"SELECT MENU_ID, MENU_NAME, PARENT_MENU_ID, MENU_ORDER, MENU_TYPE
                  FROM T_EAP_SYS_MENU WHERE IS_ENABLE = '1'", new Dictionary<string, string>(), null, null);
            DataRow user = login.Rows[0];
            // DBNull.ToString() gives an empty string, so a dealer with no parent gets "" for the
            // three ParentOrg fields, not null.
            WinUILoader.Instance.UserInfo = new User
            {
                UserID = user["USER_ID"].ToString(),
                UserName = user["USER_NAME"].ToString(),
                OrgCode = user["DLR_CODE"].ToString(),
                ParentOrgID = user["PARENT_DLR_ID"].ToString(),
                ParentOrgCode = user["PARENT_DLR_CODE"].ToString(),
                ParentOrgName = user["PARENT_DLR_NAME"].ToString(),
                MenuPurview = menus
            };
            // This is the same DataTable object as MenuPurview, so a change made through either
            // reference shows in both.
            WinUILoader.Instance.AllMenuTable = menus;
        }
    }
}
