/*
 * Maps Chinese-named fields to the English keys that vehicle bill dictionaries use, so
 * VehicleDataType.客户ID yields "CUST_ID". The fields are static readonly, not const. Their values
 * are therefore read at run time and not copied into other assemblies, so a change here needs no
 * rebuild of callers. They also cannot be used as switch case labels or attribute arguments, which
 * require constants. They are set only by their initializers.
 */
namespace EVRILIO.DataAccess.Vehicle.Bill
{
    /// <summary>
    /// 整车单据参数键（字典KEY）
    /// </summary>
    public class VehicleDataType
    {
        public static readonly string 采购单标识 = "PUR_ORDER_ID";

        public static readonly string 采购单编码 = "PUR_ORDER_CODE";

        public static readonly string 采购单类型ID = "PURCHASE_ORDER_TYPE_ID";

        public static readonly string 采购数量 = "PUR_QTY";

        public static readonly string 采购日期 = "PUR_DATE";

        public static readonly string 采购单明细标识 = "PUR_ORDER_D_ID";

        public static readonly string 采购单明细单编码 = "PUR_ORDER_D_CODE";

        /// <summary>
        /// Shares its text with Constant.DataField.DLR_ID and VehicleBaseData.DLR_ID, so a value
        /// stored through any of them is found through the others.
        /// </summary>
        public static readonly string 专营店ID = "DLR_ID";

        public static readonly string 供应商ID = "SUPPLY_ID";

        public static readonly string 资金类型ID = "CASH_TYPE_ID";

        /// <summary>
        /// CASH_TYPE_ID, OLD_CASH_TYPE_ID and MAKE_CASH_TYPE_ID are three separate entries; setting
        /// one leaves the other two unchanged.
        /// </summary>
        public static readonly string 原资金类型ID = "OLD_CASH_TYPE_ID";

        public static readonly string 下单资金类型ID = "MAKE_CASH_TYPE_ID";

        public static readonly string 送货方式ID = "DELIVER_MODE_ID";

        public static readonly string 制单人ID = "MAKE_EMP_ID";

        public static readonly string 人员标识 = "EMP_ID";

        public static readonly string 用户ID = "USER_ID";

        public static readonly string 特殊采购原因 = "SPECIAL_REASON";

        public static readonly string 并发控制ID = "UPDATE_CONTROL_ID";

        public static readonly string 关联单标识 = "LINK_ORDER_ID";

        public static readonly string 关联单编码 = "LINK_ORDER_CODE";

        public static readonly string 销售单单号 = "SALE_ORDER_CODE";

        public static readonly string 客户ID = "CUST_ID";

        public static readonly string 客户证件号 = "CUST_CERT_NO";

        public static readonly string 产品采购价 = "CAR_PRODUCT_PRICE";

        public static readonly string 车身价 = "CAR_PRICE";

        public static readonly string 车身颜色价 = "CAR_COLOR_PRICE";

        public static readonly string 内饰颜色价 = "CAR_INCOLOR_PRICE";

        public static readonly string 配置采购价 = "CAR_CONFIG_PRICE";

        public static readonly string 是否参与在线分配 = "IS_ONLINE_ASSIGN";

        public static readonly string 是否参与NO2分配 = "IS_TWO_ASSING";

        public static readonly string 分配模式 = "ASSIGN_MODE";

        public static readonly string 搬入仓库ID = "RECEIVE_SH_ID";

        public static readonly string 发送仓库ID = "SEND_SH_ID";

        public static readonly string 车型配置ID = "CAR_CONFIG_ID";

        public static readonly string 车身颜色ID = "CAR_COLOR_ID";

        public static readonly string 内饰ID = "CAR_INCOLOR_ID";

        public static readonly string 品牌编码 = "CAR_BRAND_CODE";

        public static readonly string 单据类型 = "BILL_TYPE";

        public static readonly string 单据标识 = "BILL_ID";

        public static readonly string 单据编码 = "BILL_CODE";

        public static readonly string 变更前状态 = "BEFORE_STATUS";

        public static readonly string 变更后状态 = "AFTER_STATUS";

        public static readonly string 备注 = "REMARK";
    }
}
