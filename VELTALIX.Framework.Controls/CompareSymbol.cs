namespace VELTALIX.Framework.Controls
{
    /// <summary>
    /// 查询条件的比较符，DataValidation.Validation 读作 "m 比较符 n"
    /// </summary>
    public enum CompareSymbol
    {
        任意,
        等于,
        不等于,
        大于,
        大于等于,
        小于,
        小于等于
    }
}
