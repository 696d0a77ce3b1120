namespace VELTALIX.Framework.Controls
{
    using System.ComponentModel;

    /// <summary>
    /// None is -1, so it stays clear of the implicit 0, 1 and 2 values of the other members.
    /// </summary>
    public enum BindType
    {
        缓存绑定,
        数据表绑定,
        SQL语句绑定,
        None = -1
    }

    /// <summary>
    /// 接口ILYCheckList的值，用于控件LYCheckList
    /// </summary>
    public enum ILYCheckListType
    {
        /// <summary>
        /// 单选接口
        /// </summary>
        Single = 0,

        /// <summary>
        /// 多选接口
        /// </summary>
        Mutli = 1
    }

    /// <summary>
    /// EAP中扩展属性的类型
    /// </summary>
    public enum ConnectPropertyType
    {
        /// <summary>
        /// Text
        /// </summary>
        [Description("Text")]
        Text = 0,

        /// <summary>
        /// Name
        /// </summary>
        [Description("Name")]
        Name,

        /// <summary>
        /// Value
        /// </summary>
        [Description("Value")]
        Value,

        /// <summary>
        /// ImageLocation
        /// </summary>
        [Description("ImageLocation")]
        ImageLocation,

        /// <summary>
        /// SetDate
        /// </summary>
        [Description("SetDate")]
        SetDate,

        /// <summary>
        /// None
        /// </summary>
        [Description("None")]
        None,

        // 界面设计器写下的其他取值
        NONE = None,
        无 = None,
        空 = None,
        no = None,
        Unknow = None,
        SelectedValue,
        Image,
        Table,
        Other,
        Common,
        Both,
        AutoConnect,
        BindProperty,
        ConstConnection,
        ConnectReadByID,
        QUERY_NORMAL
    }

    /// <summary>
    /// Table is 0 and so is the default value; None is the last member, not a sentinel.
    /// </summary>
    public enum FormAreaType
    {
        Table = 0,
        Button,
        Grid,
        ToolStrip,
        None
    }
}
