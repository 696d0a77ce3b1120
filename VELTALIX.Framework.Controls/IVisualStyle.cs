/*
 * Declares an object-typed LYVisualStyle property that its attributes make browsable in the
 * designer, with category, description and default.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace VELTALIX.Framework.Controls
{
    public interface IVisualStyle
    {
        [Browsable(true)]
        [Category("MDS扩展")]
        [Description("设置控件的样式")]
        [DefaultValue(typeof(object), "Office2007Blue")]
        object LYVisualStyle { get; set; }
    }
}
