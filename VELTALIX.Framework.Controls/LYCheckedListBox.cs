using System.Drawing;
using System.Windows.Forms;

namespace VELTALIX.Framework.Controls
{
    /// <summary>
    /// 勾选列表
    /// </summary>
    [ToolboxBitmap(typeof(CheckedListBox))]
    public class LYCheckedListBox : CheckedListBox
    {
    }
}
