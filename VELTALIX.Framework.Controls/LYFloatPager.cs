/*
 * Extender component that gives every Control a ShowFloatPager property and three button switches.
 * Setting ShowFloatPager to true attaches a LYFloatPagerView through the base class, and setting
 * it to false closes that view. The button switches are passed to the view by name, and they are
 * dropped or read as false while no view is attached.
 */
using System.Windows.Forms;
using System.ComponentModel;

namespace VELTALIX.Framework.Controls
{
    /// <summary>
    /// 表格页面上拉任务栏
    /// </summary>
    [ToolboxItem(true)]
    [ProvideProperty(LYFloatPager.UseOutputButton, typeof(Control))]
    [ProvideProperty(LYFloatPager.UseAddButton, typeof(Control))]
    [ProvideProperty(LYFloatPager.UseDeleteButton, typeof(Control))]
    [ProvideProperty("ShowFloatPager", typeof(Control))]
    public class LYFloatPager : LYExtenderBase<Control, LYFloatPagerView>
    {
        public LYFloatPager() : base() { }
        public LYFloatPager(IContainer cont) : base(cont) { }

        /// <summary>
        /// Adds or removes the view for this control; it should be set before the button switches,
        /// which need the view to exist.
        /// </summary>
        public void SetShowFloatPager(Control grid, bool showFloatPager)
        {
            SetAppendValue(grid, showFloatPager);
        }

        public bool GetShowFloatPager(Control grid)
        {
            return GetAppendValue(grid);
        }

        /// <summary>
        /// These constants serve both as ProvideProperty names, which must match the Get and Set
        /// method suffixes, and as the keys passed to the view.
        /// </summary>
        public const string UseOutputButton = "UseOutputButton";
        public void SetUseOutputButton(Control grid, bool useOutputButton)
        {
            SetPropertyValue(grid, useOutputButton, LYFloatPager.UseOutputButton);
        }

        public bool GetUseOutputButton(Control grid)
        {
            return GetPropertyValue(grid, LYFloatPager.UseOutputButton);
        }

        public const string UseAddButton = "UseAddButton";
        public void SetUseAddButton(Control grid, bool useAddButton)
        {
            SetPropertyValue(grid, useAddButton, LYFloatPager.UseAddButton);
        }

        public bool GetUseAddButton(Control grid)
        {
            return GetPropertyValue(grid, LYFloatPager.UseAddButton);
        }

        public const string UseDeleteButton = "UseDeleteButton";
        public void SetUseDeleteButton(Control grid, bool useDeleteButton)
        {
            SetPropertyValue(grid, useDeleteButton, LYFloatPager.UseDeleteButton);
        }

        public bool GetUseDeleteButton(Control grid)
        {
            return GetPropertyValue(grid, LYFloatPager.UseDeleteButton);
        }
    }
}
