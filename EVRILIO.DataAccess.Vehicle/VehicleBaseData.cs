/*
 * Holds the parameter key strings for bank and bank-account data; each value is the same text as
 * its constant's name. As const values they are compiled into every caller, so changing one
 * requires rebuilding those callers.
 */
namespace EVRILIO.DataAccess.Vehicle
{
    /// <summary>
    /// 整车基础数据的参数名（DBankInfo 的银行、银行账户）
    /// </summary>
    public static class VehicleBaseData
    {
        public const string BANK_ID = "BANK_ID";
        public const string BANK_CODE = "BANK_CODE";
        public const string BANK_NAME = "BANK_NAME";
        public const string BANK_ADDR = "BANK_ADDR";
        public const string ORDER_NO = "ORDER_NO";
        public const string BANK_TYPE_ID = "BANK_TYPE_ID";
        public const string FINANCE_ORG_TYPE_ID = "FINANCE_ORG_TYPE_ID";
        public const string DLR_ID = "DLR_ID";
        public const string IS_ENABLE = "IS_ENABLE";
        public const string BANK_ACCOUNT_ID = "BANK_ACCOUNT_ID";
        public const string ACCOUNT_CODE = "ACCOUNT_CODE";
        public const string ACCOUNT_TYPE_ID = "ACCOUNT_TYPE_ID";
        public const string ACCOUNT_USE = "ACCOUNT_USE";
    }
}
