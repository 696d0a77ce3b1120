/*
 * Holds the dictionary keys used by the vehicle bill code, grouped in DataField; each value is the
 * same text as its constant's name. Being const, the values are compiled into every assembly that
 * uses them, so changing one means rebuilding those callers. A misspelled key string elsewhere is
 * not caught by the compiler, which is why callers reach keys through these names.
 */
namespace EVRILIO.DataAccess.Vehicle.Bill
{
    /// <summary>
    /// 常量
    /// </summary>
    public static class Constant
    {
        /// <summary>
        /// 数据字段名（字典KEY）
        /// </summary>
        public static class DataField
        {
            /// <summary>
            /// Entries are kept in ordinal order, where "ACCESSORY_" sorts before "ACCE_" because
            /// 'S' precedes '_'. New keys go in their sorted place.
            /// </summary>
            public const string ACCESSORY_PRICE = "ACCESSORY_PRICE";
            public const string ACCESSORY_QTY = "ACCESSORY_QTY";
            public const string ACCE_CODE = "ACCE_CODE";
            public const string ACCE_ORDER_CODE = "ACCE_ORDER_CODE";
            public const string ACCE_ORDER_STATE = "ACCE_ORDER_STATE";
            public const string ADAPT_CAR_TYPE_CODE = "ADAPT_CAR_TYPE_CODE";
            public const string ADDR = "ADDR";
            public const string ADVICE_PRICE = "ADVICE_PRICE";
            public const string AMOUNT_TOTAL = "AMOUNT_TOTAL";
            public const string BUY_CUST_ID = "BUY_CUST_ID";
            public const string BUY_DATE = "BUY_DATE";
            public const string CAN_PRESENT_AMOUNT = "CAN_PRESENT_AMOUNT";
            public const string CAR_BRAND_CODE = "CAR_BRAND_CODE";
            public const string CAR_ID = "CAR_ID";
            public const string COST_AMOUNT = "COST_AMOUNT";
            public const string CUST_CAR_RELATION_CODE = "CUST_CAR_RELATION_CODE";
            public const string DISCOUNT = "DISCOUNT";
            public const string DLR_ID = "DLR_ID";
            public const string DLR_ID_LIST = "DLR_ID_LIST";
            public const string FACT_AMOUNT = "FACT_AMOUNT";
            public const string INSURE_DUE_AMOUNT = "INSURE_DUE_AMOUNT";
            public const string INSURE_PRESENT_AMOUNT = "INSURE_PRESENT_AMOUNT";
            public const string INSURE_SALE_ORDER_ID = "INSURE_SALE_ORDER_ID";
            public const string INSURE_TOTAL_AMOUNT = "INSURE_TOTAL_AMOUNT";
            public const string IS_ENABLE = "IS_ENABLE";
            public const string IS_FIX = "IS_FIX";
            public const string IS_PRESENT = "IS_PRESENT";
            public const string IS_RECOMMEND = "IS_RECOMMEND";
            public const string LEAST_SALE_QTY = "LEAST_SALE_QTY";
            public const string LINK_MAN_TEL = "LINK_MAN_TEL";
            public const string LOWEST_PRICE = "LOWEST_PRICE";
            public const string OUT_QTY = "OUT_QTY";
            public const string PART_NAME = "PART_NAME";
            public const string PART_NO = "PART_NO";
            public const string PART_SOURCE = "PART_SOURCE";
            public const string PERSENT_AMOUNT = "PERSENT_AMOUNT";
            public const string PRE_AMOUNT = "PRE_AMOUNT";
            public const string REMARK = "REMARK";
            public const string RETURN_QTY = "RETURN_QTY";
            public const string SALE_AMOUNT = "SALE_AMOUNT";
            public const string SALE_DISCOUNT = "SALE_DISCOUNT";
            public const string SALE_EMP_ID = "SALE_EMP_ID";
            public const string SALE_ORDER_ACCE_CODE = "SALE_ORDER_ACCE_CODE";
            public const string SALE_ORDER_ACCE_D_ID = "SALE_ORDER_ACCE_D_ID";
            public const string SALE_ORDER_ACCE_ID = "SALE_ORDER_ACCE_ID";
            public const string SALE_ORDER_ACCE_WI_ID = "SALE_ORDER_ACCE_WI_ID";
            public const string SALE_ORDER_D_ID = "SALE_ORDER_D_ID";
            public const string SALE_PRICE = "SALE_PRICE";
            public const string SALE_QTY = "SALE_QTY";
            public const string SALE_WI_QTY = "SALE_WI_QTY";
            public const string SUM_DUE_AMOUNT = "SUM_DUE_AMOUNT";
            /// <summary>
            /// UPDATE_CONTROL_ID and USER_ID are the same text as the like-named keys in
            /// VehicleData, and as VehicleDataType's 并发控制ID and 用户ID. A dictionary filled through
            /// one class's constant is therefore read through another's. The same holds for DLR_ID,
            /// IS_ENABLE, CAR_BRAND_CODE and REMARK.
            /// </summary>
            public const string UPDATE_CONTROL_ID = "UPDATE_CONTROL_ID";
            public const string USER_ID = "USER_ID";
            public const string VIN = "VIN";
            public const string WI_CODE = "WI_CODE";
            public const string WI_NAME = "WI_NAME";
        }
    }
}
