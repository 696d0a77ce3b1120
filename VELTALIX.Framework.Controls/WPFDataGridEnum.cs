using System.Collections.Generic;

namespace VELTALIX.Framework.Controls
{
    /// <summary>
    /// 定义DataGrid绑定的列的枚举类型
    /// </summary>
    public enum LYWpfColumnType
    {
        /// <summary>
        /// Default is member zero, so an unset column type falls back to it.
        /// </summary>
        Default,
        Text,
        CheckBox,
        ComboBox,
        Hyperlink
    }
    /// <summary>
    /// 定义分页的模式
    /// </summary>
    public enum LYWpfPageModel
    {
        /// <summary>
        /// 使用内部的分页按钮来进行分页的查询
        /// </summary>
        Internal,
        /// <summary>
        /// 使用外部控件来进行分页的查询
        /// </summary>
        Out
    }

    /// <summary>
    /// Called to supply query parameters by name when a page of data is fetched. Returning null
    /// gives no parameters.
    /// </summary>
    public delegate System.Collections.Generic.IDictionary<string, object> PageDataQueryHandler();
}
