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
            // Reads the private Events list of Component. Each static non-public field of the
            // runtime type and its base types is treated as an event key, and matching handlers
            // are moved into deleGate.
            PropertyInfo propertyInfo = control.GetType().GetProperty("Events", BindingFlags.NonPublic | BindingFlags.Instance);

            var eventHandlerList = (EventHandlerList)propertyInfo.GetValue(control, null);
            var invokerFields = GetInvokerFields(control.GetType());
            for (int i = 0; i < invokerFields.Length; i++)
            {
                var invokerField = invokerFields[i];
                Delegate invoker = eventHandlerList[invokerField.GetValue(null)];

                if (invoker != null)
                {
                    // Overwrites any handlers stored earlier under the same key, so deleGate
                    // should start empty.
                    deleGate[invokerField.GetValue(null)] = new List<Delegate>();

                    var ds = invoker.GetInvocationList();
                    for (int j = 0; j < ds.Length; j++)
                    {
                        deleGate[invokerField.GetValue(null)].Add(ds[j]);
                        eventHandlerList.RemoveHandler(invokerField.GetValue(null), ds[j]);
                    }
                }
            }
        }

        /// <summary>
        /// 添加Handler
        /// </summary>
        /// <param name="deleGate"></param>
        /// <param name="control"></param>
        public static void AddHandler(IDictionary<object, IList<Delegate>> deleGate, Control control)
        {
            PropertyInfo propertyInfo = control.GetType().GetProperty("Events", BindingFlags.NonPublic | BindingFlags.Instance);

            var eventHandlerList = (EventHandlerList)propertyInfo.GetValue(control, null);
            var invokerFields = GetInvokerFields(control.GetType());
            for (int i = 0; i < invokerFields.Length; i++)
            {
                var invokerField = invokerFields[i];

                if (deleGate.ContainsKey(invokerField.GetValue(null)))
                {
                    for (int j = 0; j < deleGate[invokerField.GetValue(null)].Count; j++)
                        eventHandlerList.AddHandler(invokerField.GetValue(null), deleGate[invokerField.GetValue(null)][j]);
                }
            }
        }

        /// <summary>
        /// 暂时取消Handler绑定
        /// </summary>
        /// <param name="control"></param>
        /// <param name="bindingAction"></param>
        public static void HandleBinding(Control control, Action bindingAction)
        {
            IDictionary<object, IList<Delegate>> deleGate = new Dictionary<object, IList<Delegate>>();
            ControlHandlerHelper.RemoveHandler(deleGate, control);
            try
            {
                bindingAction.Invoke();
            }
            finally
            {
                ControlHandlerHelper.AddHandler(deleGate, control);
            }
        }

        internal static FieldInfo[] GetInvokerFields(Type type)
        {
            var fields = new List<FieldInfo>();
            for (; type != null; type = type.BaseType)
                fields.AddRange(type.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
            return fields.ToArray();
        }
    }
}
