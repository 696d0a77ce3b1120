/*
 * Temporarily detaches every event handler stored in a control's internal event list, runs a
 * caller-supplied action, then re-attaches the same handlers. Binding creates a dictionary keyed
 * by event-key object. RemoveHandler fills it while unsubscribing, and AddHandler reads it back,
 * so the two must run in that order with the same dictionary and control. Event keys are found by
 * reflection: the values of the non-public static fields of the control's runtime type and all its
 * base types.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.ComponentModel;
using System.Windows.Forms;

namespace VELTALIX.Framework.Controls
{
    public static class BindingExtension
    {
        #region 取消CheckBoxColumn中checkBox的check事件=》因为action执行Reset操作会触发check事件，而check和text之间有依赖关系
        /// <summary>
        /// Stores each key's handlers in deleGate and removes them from the control. A static field
        /// whose value is not a registered key gets null from the EventHandlerList indexer and is
        /// skipped.
        /// </summary>
        internal static void RemoveHandler(IDictionary<object, IList<Delegate>> deleGate, Control control)
        {
            PropertyInfo properties = control.GetType().GetProperty("Events",
                                      BindingFlags.NonPublic | BindingFlags.Instance);

            EventHandlerList list = (EventHandlerList)properties.GetValue(control, null);
            // Every non-public static field of the runtime type and its base classes is tried as an event key.
            FieldInfo[] fields = GetStaticFields(control.GetType());

            for (int i = 0; i < fields.Length; ++i)
            {
                FieldInfo info = fields[i];

                Delegate del = list[info.GetValue(null)];

                if (del != null)
                {
                    // A fresh list is made for each key. Handlers are removed as soon as they are
                    // stored, so a later field holding the same key object finds no delegate and
                    // cannot overwrite this entry.
                    deleGate[info.GetValue(null)] = new List<Delegate>();
                    Delegate[] subDelegates = del.GetInvocationList();

                    for (int j = 0; j < subDelegates.Length; ++j)
                    {
                        deleGate[info.GetValue(null)].Add(subDelegates[j]);
                        list.RemoveHandler(info.GetValue(null), subDelegates[j]);
                    }
                }
            }
        }
        /// <summary>
        /// Re-adds the handlers in stored order, which is their original invocation order, because
        /// EventHandlerList.AddHandler appends to any delegate already under the key.
        /// </summary>
        internal static void AddHandler(IDictionary<object, IList<Delegate>> deleGate, Control control)
        {
            PropertyInfo properties = control.GetType().GetProperty("Events",
                                      BindingFlags.NonPublic | BindingFlags.Instance);

            EventHandlerList list = (EventHandlerList)properties.GetValue(control, null);
            FieldInfo[] fields = GetStaticFields(control.GetType());

            for (int i = 0; i < fields.Length; ++i)
            {
                FieldInfo info = fields[i];

                if (deleGate.ContainsKey(info.GetValue(null)))
                {
                    for (int j = 0; j < deleGate[info.GetValue(null)].Count; ++j)
                    {
                        list.AddHandler(info.GetValue(null), deleGate[info.GetValue(null)][j]);

                    }
                }
            }
        }
        private static FieldInfo[] GetStaticFields(Type type)
        {
            List<FieldInfo> fields = new List<FieldInfo>();
            // Walks the hierarchy up to System.Object. DeclaredOnly keeps each level to its own
            // fields, so no field is collected twice.
            for (; type != null; type = type.BaseType)
                fields.AddRange(type.GetFields(BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.DeclaredOnly));
            return fields.ToArray();
        }
        #endregion

        /// <summary>
        /// The handlers are re-attached even if bindingAction throws.
        /// </summary>
        public static void Binding(this Control control, System.Action bindingAction)
        {
            var deleGate = new Dictionary<object, IList<Delegate>>();
            RemoveHandler(deleGate, control);
            try
            {
                bindingAction.Invoke();
            }
            finally
            {
                AddHandler(deleGate, control);
            }
        }
    }
}
