/*
 * Holds compile-time string constants: two 32-character hexadecimal identifiers for work centers,
 * and short codes for warehouse task types.
 */
namespace EVRILIO.Tools.ConstantHandle.PartLogistic
{
    public class WorkCenterConst
    {
        /// <summary>
        /// 物流中心WDHAC_YIT
        /// </summary>
        public const string GARLALIN_YIT = "05D859C9002974B2E0530100007FEDE5";

        /// <summary>
        /// 物流中心WDHAC_CHD
        /// </summary>
        public const string GARLALIN_CHD = "05D859C9002B74B2E0530100007FEDE5";
    }

    /// <summary>
    /// Each code is two or three uppercase letters; being const, the values are copied into calling
    /// assemblies at compile time, so changing one means rebuilding the callers.
    /// </summary>
    public class Task_Type 
    {
        public const string PICKING = "PIK";//拣货
        public const string PACKING = "PAK"; //复合
        public const string LOADING = "LOD";//装载
        public const string CONSOLIDAT = "CON";//集货
        public const string SHIPPING = "SHP";//出货
        public const string KITTING = "KIT";//虚拟包装
        public const string PUTAWAY = "PA";//上架
        public const string CYCOUNT = "CC";//循环盘点
        public const string REPLENISH = "REP";//动态备货
    }
}
