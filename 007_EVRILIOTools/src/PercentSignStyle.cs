namespace EVRILIO.Tools
{
    /// <summary>
    /// 数据库查询时like百分比的样式
    /// </summary>
    public enum PercentSignStyle : int
    {
        /// <summary>
        /// Where the % wildcard goes in a like pattern; values 0 to 3 follow member order.
        /// </summary>
        Both,
        Left,
        Right,
        None,
    }

}
