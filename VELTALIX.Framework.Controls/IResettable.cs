using System.Windows.Forms;

namespace VELTALIX.Framework.Controls
{
    /// <summary>
    /// 重新设置控件初始值接口
    /// </summary>
    public interface IResettable
    {
        /// <summary>
        /// 重新设置控件为其默认的初始值
        /// </summary>
        void Reset();
    }

    /// <summary>
    /// 当combox重置时提供的设置项
    /// </summary>
    /// <remarks>
    /// 1.ResetEditable:
    /// 重置内容为空，并且"锁定"combox的可编辑
    /// 2.ResetAll：
    /// 重置内容为空，不锁定
    /// 3.NotReset:
    /// 不重置，这样设置就保留用户的Form_Load（或者其它adapter的赋值方法）时的值到了Closing事件。
    /// </remarks>
    public enum ComboBoxResetFormat
    {
        /// <summary>
        /// Values start at 1, so an uninitialised 0 matches no member.
        /// </summary>
        ResetEditable = 1,
        ResetAll = 2,
        NotReset = 3
    }

    /// <summary>
    /// DateTime的重置方式
    /// </summary>
    public enum DateTimeResetFormat
    {
        /// <summary>
        /// The Editable and All variants follow the same meaning as ComboBoxResetFormat.
        /// </summary>
        ResetToNullEditable = 1,
        ResetToTodayEditable,
        ResetToNowEditable,
        ResetToNullAll,
        ResetToTodayAll,
        ResetToNowAll
    }
}
