using System;

namespace VELTALIX.Framework.Controls
{
    /// <summary>
    /// Picks the layout of the grid pager. Default is member zero and applies when nothing is set.
    /// </summary>
    public enum LYGridPagerStyle
    {
        /// <summary>
        /// 默认分页
        /// </summary>
        Default,
        /// <summary>
        /// 一排分页
        /// </summary>
        Single,
        /// <summary>
        /// 迷你分页
        /// </summary>
        Mini,
        Simple,
        Standard,
        Style1,
        TextOnly,
        All,
        AddIn_GoTo
    }
}
