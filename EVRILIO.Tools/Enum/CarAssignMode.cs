namespace EVRILIO.Tools.Enum
{
    /// <summary>
    /// 分配方式
    /// </summary>
    public enum CarAssignMode
    {
        /// <summary>
        /// 实时
        /// </summary>
        实时分配,

        /// <summary>
        /// 批次
        /// </summary>
        批次分配,
        /// <summary>
        /// 手动
        /// </summary>
        手工分配,

    }
}
