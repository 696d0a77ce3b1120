using System;

namespace VELTALIX.Framework.Controls
{
    /// <summary>
    /// Required here mirrors IRequireValidation.Required. UpdateState refreshes the tooltip display
    /// after ImageVisible or Required changes.
    /// </summary>
    public interface IToolTip
    {
        ImageVisibility ImageVisible { get; set; }

        Boolean Required { get; set; }

        /// <summary>
        /// 初始化控件
        /// </summary>
        void InitToolTip();

        void UpdateState();
    }

    /// <summary>
    /// 图片可见性
    /// </summary>
    public enum ImageVisibility
    {
        /// <summary>
        /// 隐藏
        /// </summary>
        Hide,
        /// <summary>
        /// 显示
        /// </summary>
        Show,
        Hidden = Hide,
        None = Hide,
        No = Hide,
        Visible = Show,
        True = Show
    }
}
