using C1.Win.C1Input;

namespace VELTALIX.Framework.Controls
{
    /// <summary>
    /// ToolTip状态
    /// </summary>
    public enum ToolTipState
    {
        /// <summary>
        /// 正确状态
        /// </summary>
        Right,
        /// <summary>
        /// 警告状态
        /// </summary>
        Warning,
        /// <summary>
        /// 错误状态
        /// </summary>
        Wrong
    }
}
