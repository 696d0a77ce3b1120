namespace EVRILIO.UI.Common.NotifyManage
{
    /// <summary>
    /// 维护界面的打开方式
    /// </summary>
    public enum MaintainMode
    {
        /// <summary>新增</summary>
        Add,
        /// <summary>修改</summary>
        Modify
    }
}
