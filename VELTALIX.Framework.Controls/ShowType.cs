using System.ComponentModel;

namespace VELTALIX.Framework.Controls
{
    /// <summary>
    /// 动态显示窗体显示方式
    /// </summary>
    public enum ShowType
    {
        /// <summary>
        /// 自左向右滚动窗体动画效果
        /// </summary>
        [Description("自左向右滚动窗体动画效果")]
        RollLeftToRight = 0,
        /// <summary>
        /// 自右向左滚动窗体动画效果
        /// </summary>
        [Description("自右向左滚动窗体动画效果")]
        RollRightToLeft = 1,
        /// <summary>
        /// 自上向下滚动窗体动画效果
        /// </summary>
        [Description("自上向下滚动窗体动画效果")]
        RollUpToDown = 2,
        /// <summary>
        /// 自下向上滚动窗体动画效果
        /// </summary>
        [Description("自下向上滚动窗体动画效果")]
        RollDownToUp = 3,
        /// <summary>
        /// 自左向右滑动窗体动画效果
        /// </summary>
        [Description("自左向右滑动窗体动画效果")]
        GlideLeftToRight = 4,
        /// <summary>
        /// 自右向左滑动窗体动画效果
        /// </summary>
        [Description("自右向左滑动窗体动画效果")]
        GlideRightToLeft = 5,
        /// <summary>
        /// 自上向下滑动窗体动画效果
        /// </summary>
        [Description("自上向下滑动窗体动画效果")]
        GlideUpToDown = 6,
        /// <summary>
        /// 自下向上滑动窗体动画效果
        /// </summary>
        [Description("自下向上滑动窗体动画效果")]
        GlideDownToUp = 7,
        /// <summary>
        /// 向外扩展窗体动画效果
        /// </summary>
        [Description("向外扩展窗体动画效果")]
        Extend = 8,
        /// <summary>
        /// 淡入窗体动画效果
        /// </summary>
        [Description("淡入窗体动画效果")]
        HideIn = 9,
        /// <summary>
        /// Show and Closed are the only members with no Description attribute, so code that reads
        /// Description finds nothing for them. All values are numbered explicitly, which keeps
        /// stored or cast integers stable. Insert new members only with new numbers.
        /// </summary>
        Show = 10,
        Closed = 11

    }
}
