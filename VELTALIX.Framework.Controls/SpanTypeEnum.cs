namespace VELTALIX.Framework.Controls
{
    /// <summary>
    /// 上下个控件合并方式
    /// </summary>
    public enum SpanTypeEnum
    {
        /// <summary>
        /// 不需要合并
        /// </summary>
        None,
        /// <summary>
        /// 根据数据合并
        /// </summary>
        Identical,
        /// <summary>
        /// 根据逻辑合并
        /// </summary>
        Mandatory
    }
}
