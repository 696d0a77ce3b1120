/*
 * Lets the designer show an EapControlSetting as an expandable property and round-trip it through
 * a string. ConvertTo joins the four fields with commas, and ConvertFrom splits such a string back
 * into a new object. Other types, and strings that fail to parse, go to the base converter.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace VELTALIX.Framework.Controls
{
  public class ExpandConverter : ExpandableObjectConverter
  {
    public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
    {
      if (destinationType == typeof (EapControlSetting))
        return true;
      else
        return base.CanConvertTo(context, destinationType);
    }

    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
      EapControlSetting eapControlSetting = value as EapControlSetting;
      // Example: table Orders, field Id, type int and length 4 become "Orders,Id,int,4".
      if (destinationType == typeof (string) && eapControlSetting != null)
        return (object) (eapControlSetting.TableName + "," + eapControlSetting.FieldName + "," + eapControlSetting.FieldType + "," + (object) eapControlSetting.FieldLength);
      else
        return base.ConvertTo(context, culture, value, destinationType);
    }

    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
      if (sourceType == typeof (string))
        return true;
      else
        return base.CanConvertFrom(context, sourceType);
    }

    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
    {
      // A null value yields a fresh setting with empty names and length -1.
      if (value == null)
        return (object) new EapControlSetting();
      if (value is string)
      {
        string str = value.ToString();
        // A string without a comma skips parsing and goes straight to the base converter.
        if (str.IndexOf(",") != -1)
        {
          try
          {
            // Fewer than four parts, or a length that is not an integer, throws inside the try and
            // falls back to the base converter. Parts beyond the fourth are ignored.
            string[] strArray = str.Split(',');
            string tableName = strArray[0];
            string fieldName = strArray[1];
            string fieldType = strArray[2];
            string fieldLength = strArray[3];
            return (object) new EapControlSetting()
            {
              TableName = tableName,
              FieldName = fieldName,
              FieldType = fieldType,
              FieldLength = Convert.ToInt32(fieldLength)
            };
          }
          catch
          {
            return base.ConvertFrom(context, culture, value);
          }
        }
      }
      return base.ConvertFrom(context, culture, value);
    }
  }
}
