/*
 * Holds the database table, field name, field type and field length a control is bound to, shown
 * as designer properties in the 数据 category. The designer edits it through ExpandConverter, which
 * writes these four values as one comma-separated string and reads them back into a new instance.
 */
using System.ComponentModel;

namespace VELTALIX.Framework.Controls
{
  public class EapControlSetting : IDataBinding
  {
    private string tableName = string.Empty;
    private string fieldName = string.Empty;
    private string fieldType = string.Empty;
    /// <summary>
    /// Stays -1 until a length is assigned, including when the converter builds an empty setting
    /// from null.
    /// </summary>
    private int fieldLength = -1;

    /// <summary>
    /// 数据表名称
    /// </summary>
    [Category("数据")]
    [Browsable(true)]
    [Description("数据表名")]
    public string TableName
    {
      get
      {
        return this.tableName;
      }
      set
      {
        this.tableName = value;
      }
    }

    /// <summary>
    /// 数据字段名称
    /// </summary>
    [Category("数据")]
    [Description("数据字段名")]
    [Browsable(true)]
    public string FieldName
    {
      get
      {
        return this.fieldName;
      }
      set
      {
        this.fieldName = value;
      }
    }

    /// <summary>
    /// 数据字段类型
    /// </summary>
    [Description("数据字段类型")]
    [Category("数据")]
    [Browsable(true)]
    public string FieldType
    {
      get
      {
        return this.fieldType;
      }
      set
      {
        this.fieldType = value;
      }
    }

    /// <summary>
    /// 数据字段长度
    /// </summary>
    [Category("数据")]
    [Browsable(true)]
    [Description("数据字段长度")]
    public int FieldLength
    {
      get
      {
        return this.fieldLength;
      }
      set
      {
        this.fieldLength = value;
      }
    }
  }
}
