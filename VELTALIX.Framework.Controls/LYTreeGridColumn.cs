/*
 * Text-box grid column whose cell template is an LYTreeGridCell and which holds an optional
 * default node image that survives cloning.
 */
using System.Windows.Forms;
using System.Drawing;

namespace VELTALIX.Framework.Controls
{
    public class LYTreeGridColumn : DataGridViewTextBoxColumn
    {
        internal Image _defaultNodeImage;

        public LYTreeGridColumn()
            : base()
        {
            this.CellTemplate = new LYTreeGridCell();
        }

        public override object Clone()
        {
            LYTreeGridColumn newColumn = (LYTreeGridColumn)base.Clone();
            // base.Clone copies only what the base column types know, so this field is copied by
            // hand; both columns then share one Image object.
            newColumn._defaultNodeImage = this._defaultNodeImage;
            return newColumn;
        }


        public Image DefaultNodeImage
        {
            get
            {
                return this._defaultNodeImage;
            }
            set
            {
                this._defaultNodeImage = value;
            }
        }

    }
}
