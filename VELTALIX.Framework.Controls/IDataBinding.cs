namespace VELTALIX.Framework.Controls
{
    using System.Data.SqlClient;

    /// <summary>
    /// 数据绑定单一属性接口
    /// </summary>
    public interface IDataBinding
    {
        /// <summary>
        /// 控件绑定的数据name
        /// </summary>
        /// <value>The name of the table.</value>
        string TableName
        { get; set; }

        /// <summary>
        /// 控件绑定的数据字段
        /// </summary>
        /// <value>The name of the field.</value>
        string FieldName
        { get; set; }

        /// <summary>
        /// 控件绑定的数据类型
        /// </summary>
        /// <value>The type of the field.</value>
        string FieldType
        { get; set; }

        /// <summary>
        /// 控件绑定的字段 长度
        /// </summary>
        /// <value>The length of the field.</value>
        int FieldLength
        { get; set; }
    }

    /// <summary>
    /// 集合数据绑定接口
    /// </summary>
    public interface ICollectionDataBinding
    {
        /// <summary>
        /// Settings for several bound controls.
        /// </summary>
        ControlSetCollection EapControlSets
        { get; set; }
    }

    /// <summary>
    /// 单个控件数据绑定接口
    /// </summary>
    public interface IControlDataBinding
    {
        /// <summary>
        /// Binding settings for one control.
        /// </summary>
        EapControlSetting EapControlSet
        { get; set; }
    }
}
