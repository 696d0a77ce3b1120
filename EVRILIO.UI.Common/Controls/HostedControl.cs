/*
 * Keeps one control attached to one cell of a C1FlexGrid. The control joins the grid's own child
 * controls, and UpdatePosition copies the cell rectangle onto it, so callers must call it again
 * whenever the grid scrolls or resizes.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;

namespace EVRILIO.UI.Common.Controls
{
    /// <summary>
    /// 在网格单元格上承载一个编辑控件：控件加入网格，UpdatePosition 把它放到该单元格的位置
    /// </summary>
    public class HostedControl
    {
        private readonly C1FlexGrid flex;
        private readonly Control control;
        private readonly int row;
        private readonly int col;

        public HostedControl(C1FlexGrid flex, Control control, int row, int col)
        {
            this.flex = flex;
            this.control = control;
            this.row = row;
            this.col = col;
            flex.Controls.Add(control);
        }

        /// <summary>
        /// 控件放到单元格上并置于网格之上；单元格不在可见区时隐藏
        /// </summary>
        public void UpdatePosition()
        {
            // An empty rectangle means the cell is not visible; the control is then hidden rather
            // than left at a stale position.
            Rectangle r = flex.GetCellRect(row, col, false);
            control.Visible = !r.IsEmpty;
            control.Bounds = r;
            control.BringToFront();
        }
    }
}
