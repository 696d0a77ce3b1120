namespace EVRILIO.Tools.ConstantHandle.PartLogistic
{
    /// <summary>
    /// These are const fields, so their values are copied into every calling assembly at compile
    /// time. Changing one means rebuilding every caller, or the callers keep the old value.
    /// </summary>
    public class PurchaseConst
    {
        /// <summary>
        /// 武汉仓库
        /// </summary>
        public const string WAREHOUSE_WH = "F401925B5F084F21E0430100007FAB01";
        /// <summary>
        /// 广州仓库
        /// </summary>
        public const string WAREHOUSE_GZ = "F401925B5F044F21E0430100007FAB01";
        /// <summary>
        /// 上海仓库
        /// </summary>
        public const string WAREHOUSE_SH = "F401925B5F0A4F21E0430100007FAB01";
        /// <summary>
        /// 北京仓库
        /// </summary>
        public const string WAREHOUSE_BJ = "F401925B5F124F21E0430100007FAB01";
        /// <summary>
        /// 大中心仓库
        /// </summary>
        public const string WAREHOUSE_CENTER = "F401925B5F064F21E0430100007FAB01";

        #region 订单类型常量

        /// <summary>
        /// 正常订单
        /// </summary>
        public const string ORDER_TYPE_C = "C";
        /// <summary>
        /// 紧急订单
        /// </summary>
        public const string ORDER_TYPE_O = "O";
        /// <summary>
        /// 化学品订单
        /// </summary>
        public const string ORDER_TYPE_H = "H";
        /// <summary>
        /// 大单
        /// </summary>
        public const string ORDER_TYPE_D = "D";
        /// <summary>
        /// 退货
        /// </summary>
        public const string ORDER_TYPE_R = "R";

        #endregion 

        #region 供应商生产基地类型
        /// <summary>
        /// 生产基地类型--有形
        /// </summary>
        public const string SUPPLIER_B_TYPE_CODE_M = "1";
        /// <summary>
        /// 生产基地类型--无形
        /// </summary>
        public const string SUPPLIER_B_TYPE_CODE_B = "2";
        #endregion

        /// <summary>
        /// 供应商生产基地区域属性
        /// </summary>
        public const string PRODUCE_AREA_PROPERTY_H = "H";
        /// <summary>
        /// Falls under the area-property summary above; H and O are the only two values defined for
        /// it here.
        /// </summary>
        public const string PRODUCE_AREA_PROPERTY_O = "O";

        /// <summary>
        /// 订单状态
        /// </summary>
        public const string ORDER_STATUS_M = "OM";
        /// <summary>
        /// 订单状态-正常打印
        /// </summary>
        public const string ORDER_STATUS_P = "OP";
        /// <summary>
        /// 订单状态-正常已导出
        /// </summary>
        public const string ORDER_STATUS_E = "OE";
    }
}
