namespace EVRILIO.UI.Common.Controls
{
    /// <summary>
    /// 下拉控件首行空项的显示方式
    /// </summary>
    public enum EmptyItemDisplayStyle
    {
        /// <summary>首行"全部"</summary>
        All,
        /// <summary>首行"--请选择--"</summary>
        Select,
        /// <summary>无空项</summary>
        None
    }

    /// <summary>
    /// 车辆品牌的显示方式
    /// </summary>
    public enum CarBrandDisplayStyle
    {
        /// <summary>主品牌及其他</summary>
        MainBrandAndOther
    }
}
