namespace VELTALIX.Framework.Controls
{
    /// <summary>
    /// 文本框内容格式（DataValidation.Validation 按此校验）
    /// </summary>
    public enum DataTypeEnum
    {
        ANY,
        Email,
        IDCARD,
        TEL,
        URL,
        ZIP,
        LetterToUpper
    }
}
