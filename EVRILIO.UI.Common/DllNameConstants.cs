namespace EVRILIO.UI.Common
{
    public class DllNameConstants
    {
        /// <summary>
        /// File names of module libraries, kept in one place so callers share the same spelling.
        /// </summary>
        public const string DLL_PA_COMMON = "EVRILIO.UI.PA.Common.dll";

        /// <summary>
        /// 售后通用组件 dll
        /// </summary>
        public const string DLL_SE_COMMON = "EVRILIO.UI.SE.Common.dll";

        /// <summary>
        /// 预约入厂 dll
        /// </summary>
        public const string DLL_SE_REPAIR_RESERVE = "EVRILIO.UI.SE.Repair.Reserve.dll";

        /// <summary>
        /// 召回工单dll
        /// </summary>
        public const string DLL_SE_RecallCase = "EVRILIO.UI.SE.RecallCase.dll";

        /// <summary>
        /// 保养与维修服务 dll
        /// </summary>
        public const string DLL_SE_REPAIR_MAINTAIN = "EVRILIO.UI.SE.Repair.Maintain.dll";

        /// <summary>
        /// 保险通用组件 dll
        /// </summary>
        public const string DLL_AI_COMMON = "EVRILIO.UI.AI.Common.dll";

        /// <summary>
        /// 保险接单 dll
        /// </summary>
        public const string DLL_AI_InsureAccept = "EVRILIO.UI.AI.InsuranceAccept.dll";

        /// <summary>
        /// 商机 dll
        /// </summary>
        public const string DLL_MDM_INTENTION = "EVRILIO.UI.MDM.Business.Intention.dll";

        /// <summary>
        /// 客户档案 dll
        /// </summary>
        public const string DLL_MDM_CUSTOMER_MANAGE = "EVRILIO.UI.MDM.Customer.CustomerManage.dll";

        /// <summary>
        /// 理赔报案申请 dll
        /// </summary>
        public const string DLL_SE_REPORT_CLAIM = "EVRILIO.UI.SE.Report.Claim.dll";
        /// <summary>
        /// 车辆产品 dll
        /// </summary>
        public const string DLL_VE_CarProduct = "EVRILIO.UI.VE.CarProductInfo.dll";
        /// <summary>
        /// 车辆销售 dll
        /// </summary>
        public const string DLL_VE_CAR_SALE = "EVRILIO.UI.VE.Sale.dll";

        /// <summary>
        /// 车辆公共 dll
        /// </summary>
        public const string DLL_VE_COMMON = "EVRILIO.UI.VE.Common.dll";

        /// <summary>
        /// 二手车销售 dll
        /// </summary>
        public const string DLL_UC_SALE = "EVRILIO.UI.UC.Sale.dll";

        /// <summary>
        /// 二手车收购 dll
        /// </summary>
        public const string DLL_UC_PURCHASE = "EVRILIO.UI.UC.Purchase.dll";
    }
}
