/*
 * Static pass-through helpers that forward handler removal, re-adding and temporary unbinding to
 * BindingExtension and the control's Binding method, adding no checks or logic of their own.
 */
namespace VELTALIX.Framework.Controls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Reflection;
    using System.Windows.Forms;

    /// <summary>
    /// 控件删除/添加Handler帮助类
    /// </summary>
    [Obsolete("建议使用Extension\\BindExtension.cs提供的方法")]
    public class ControlHandlerHelper
    {
        /// <summary>
        /// 移除Handler
        /// </summary>
        /// <param name="deleGate"></param>
        /// <param name="control"></param>
        public static void RemoveHandler(IDictionary<object, IList<Delegate>> deleGate, Control control)
        {
            // Passes the caller's dictionary and control through unchanged, so a later AddHandler
            // call with the same dictionary and control reaches BindingExtension with identical
            // arguments.
            BindingExtension.RemoveHandler(deleGate, control);
        }

        /// <summary>
        /// 添加Handler
        /// </summary>
        /// <param name="deleGate"></param>
        /// <param name="control"></param>
        public static void AddHandler(IDictionary<object, IList<Delegate>> deleGate, Control control)
        {
            // Counterpart of RemoveHandler: it only forwards, with no null or empty check here.
            BindingExtension.AddHandler(deleGate, control);
        }

        /// <summary>
        /// 暂时取消Handler绑定
        /// </summary>
        /// <param name="control"></param>
        /// <param name="bindingAction"></param>
        public static void HandleBinding(Control control, Action bindingAction)
        {
            // Hands bindingAction to Binding on the control.
            control.Binding(bindingAction);
        }
    }
}
