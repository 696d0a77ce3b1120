using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace VELTALIX.Framework.Controls
{
    /// <summary>
    /// LYTextBox2 按 TextDataType 校验输入文本
    /// </summary>
    public static class ValidationHelper
    {
        /// <summary>
        /// 不含特殊字符（引号、尖括号、百分号、分号、与号、反斜杠）
        /// </summary>
        public static bool IsValidChar(string text)
        {
            return !Regex.IsMatch(text, "['\"<>%;&\\\\]");
        }

        public static bool IsInt(string text)
        {
            int value;
            return int.TryParse(text, NumberStyles.Integer, CultureInfo.CurrentCulture, out value);
        }

        public static bool IsDouble(string text)
        {
            double value;
            return double.TryParse(text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out value);
        }

        public static bool IsDecimal(string text)
        {
            decimal value;
            return decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out value);
        }

        public static bool IsEmail(string text)
        {
            return DataValidation.IsEmail(text);
        }

        /// <summary>
        /// 11 位、1 开头的手机号
        /// </summary>
        public static bool IsMobile(string text)
        {
            return Regex.IsMatch(text, @"^1\d{10}$");
        }

        /// <summary>
        /// 15 位或 18 位身份证号
        /// </summary>
        public static bool IsIDCardNo(string text)
        {
            if (text.Length == 15)
            {
                return DataValidation.IsIDNum15(text);
            }
            try
            {
                return DataValidation.IsCid(text);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
