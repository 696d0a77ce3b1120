/*
 * Three shared parameter keys. Each is a const whose text equals its name and is compiled into its
 * callers.
 */
namespace EVRILIO.DataAccess.Vehicle
{
    /// <summary>
    /// 整车数据共用的参数名
    /// </summary>
    public static class VehicleData
    {
        public const string USER_ID = "USER_ID";
        public const string IS_ENABLE = "IS_ENABLE";
        public const string UPDATE_CONTROL_ID = "UPDATE_CONTROL_ID";
    }
}
