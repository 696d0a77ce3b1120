/*
 * Reset modes sit on distinct bits, and zero, the default value, matches neither member.
 */
namespace VELTALIX.Framework.Controls
{
    public enum TextBoxResetFormat
    {
        ResetEditable = 0x1, //重设文本框的可编辑格式。
        ResetALL = 0x2 //重设文本框的所有格式。
    }

}
