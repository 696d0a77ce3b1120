namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    /// <summary>
    /// 采购订单确认枚举
    /// </summary>
    public enum PurchaseOrderConfirmType
    {
        /// <summary>
        /// 基型系列
        /// </summary>
        BaseSeries = 0,

        /// <summary>
        /// 车辆配置
        /// </summary>
        CarConfig = 1
    }
}
