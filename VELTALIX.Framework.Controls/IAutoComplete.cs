/*
 * Exposes the standard auto-complete mode, source and custom string list, plus an AutoCompletion
 * switch, so controls can be configured uniformly.
 */
namespace VELTALIX.Framework.Controls
{
    using System.Windows.Forms;

    /// <summary>
    /// 自动完成接口
    /// </summary>
    public interface IAutoComplete
    {
        bool AutoCompletion
        { get; set; }

        AutoCompleteStringCollection AutoCompleteCustomSource
        { get; set; }

        AutoCompleteMode AutoCompleteMode
        { get; set; }

        AutoCompleteSource AutoCompleteSource
        { get; set; }
    }
}
