using System.Drawing;
using System.Windows.Forms;

namespace VELTALIX.Framework.Controls
{
    /// <summary>
    /// 树形列的单元格：文本前画所在列的节点图片
    /// </summary>
    public class LYTreeGridCell : DataGridViewTextBoxCell
    {
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState,
            object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            LYTreeGridColumn column = this.OwningColumn as LYTreeGridColumn;
            Image image = column == null ? null : column.DefaultNodeImage;
            if (image != null)
            {
                cellStyle.Padding = new Padding(image.Width + 4, 0, 0, 0);
            }
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
            if (image != null)
            {
                graphics.DrawImage(image, cellBounds.X + 2, cellBounds.Y + (cellBounds.Height - image.Height) / 2, image.Width, image.Height);
            }
        }
    }
}
