using System.Windows.Forms;

namespace VELTALIX.Framework.Controls
{
    /// <summary>
    /// 按钮绘图
    /// </summary>
    public delegate void UpDownButtonPaintEventHandler(object sender, UpDownButtonPaintEventArgs e);
}
