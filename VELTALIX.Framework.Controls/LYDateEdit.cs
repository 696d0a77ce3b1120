namespace VELTALIX.Framework.Controls
{
    /// <summary>
    /// 日期输入框（LYDateEdit2 的内部编辑框，也可单独放在界面上）
    /// </summary>
    public class LYDateEdit : LYDateTimePicker
    {
    }
}
