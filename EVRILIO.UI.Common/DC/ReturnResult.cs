namespace EVRILIO.UI.Common.DC
{
    /// <summary>
    /// 界面调用结果
    /// </summary>
    public enum ReturnResult
    {
        /// <summary>无效</summary>
        Invalid,
        /// <summary>成功</summary>
        Success,
        /// <summary>失败</summary>
        Fail,
        /// <summary>取消</summary>
        Cancel
    }
}
