/*
 * Design-time extender provider that adds four Boolean properties to any Control: whether to show
 * a floating toolbar, and whether to use output, add and delete buttons. The designer finds each
 * property through a ProvideProperty attribute plus a matching Get/Set method pair. The show flag
 * is stored through the base class's append-value methods, and the three button flags through its
 * keyed property-value methods, using the same constant names as keys.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace VELTALIX.Framework.Controls.ExtenderControl
{
    [ProvideProperty(ShowFloatToolBar, typeof(Control))]
    [ProvideProperty(UseOutputButton, typeof(Control))]
    [ProvideProperty(UseAddButton, typeof(Control))]
    [ProvideProperty(UseDeleteButton, typeof(Control))]
    [ToolboxItem(true)]
    public class LYFloatToolBar : LYExtenderBase<Control, LYFloatToolBarView>
    {
        public LYFloatToolBar()
        {            
        }

        /// <summary>
        /// Designer-generated code uses this overload to pass in the form's components container.
        /// </summary>
        public LYFloatToolBar(IContainer cont)
            : base(cont)
        {
         
        }

        #region Extender Provider概念中的属性

        /// <summary>
        /// Each name appears both in a ProvideProperty attribute and as the key for the stored
        /// value. It must match the suffix of its Get/Set method pair, or the designer will not
        /// find the property.
        /// </summary>
        public const string ShowFloatToolBar = "ShowFloatToolBar";
        public const string UseOutputButton = "UseOutputButton";
        public const string UseAddButton = "UseAddButton";
        public const string UseDeleteButton = "UseDeleteButton";

        public void SetShowFloatToolBar(Control grid, bool showFloatToolBar)
        {
            // Unlike the three button flags, this value goes through the append-value methods
            // without a name key.
            SetAppendValue(grid, showFloatToolBar);
        }

        public bool GetShowFloatToolBar(Control grid)
        {
            return GetAppendValue(grid);
        }

        public void SetUseOutputButton(Control grid, bool useOutputButton)
        {
            SetPropertyValue(grid, useOutputButton, UseOutputButton);
        }

        public bool GetUseOutputButton(Control grid)
        {
            return GetPropertyValue(grid, UseOutputButton);
        }

        public void SetUseAddButton(Control grid, bool useAddButton)
        {
            SetPropertyValue(grid, useAddButton, UseAddButton);
        }

        public bool GetUseAddButton(Control grid)
        {
            return GetPropertyValue(grid, UseAddButton);
        }

        public void SetUseDeleteButton(Control grid, bool useDeleteButton)
        {
            SetPropertyValue(grid, useDeleteButton, UseDeleteButton);
        }

        public bool GetUseDeleteButton(Control grid)
        {
            return GetPropertyValue(grid, UseDeleteButton);
        }

        #endregion       
    }
}
