namespace EVRILIO.UI.Common
{
    /// <summary>
    /// 枚举绑定的下拉框中的首项
    /// </summary>
    public enum DDL_First_Item_Type
    {
        #region 枚举绑定的下拉框中的首项
        /// <summary>
        /// 绑定一个空行
        /// </summary>
        Empty = 1,

        /// <summary>
        /// 绑类似
        /// </summary>
        All = 2,

        /// <summary>
        /// 绑请选择
        /// </summary>
        Select = 3
        #endregion
    }
}
