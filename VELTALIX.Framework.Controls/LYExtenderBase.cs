/*
 * Generic base for designer extender providers that attaches one helper control of type TItmCtrl
 * to each source control of type TSrcCtrl and keeps the pairs in _controllist. Turning the append
 * flag on creates the helper, calls Initialize with the source control and stores it. Turning the
 * flag off closes the helper and removes it. Further named boolean options reach the helper only
 * when it implements IMutliProperty, and they read back as false otherwise. Derived classes expose
 * all of this through ProvideProperty Get and Set pairs.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;

namespace VELTALIX.Framework.Controls
{
    [ToolboxItem(false)]
    public abstract class LYExtenderBase<TSrcCtrl, TItmCtrl> :  System.ComponentModel.Component, IExtenderProvider
        where TSrcCtrl : Control
        where TItmCtrl : Control, IExtenderInit, new()
    {
        /// <summary>
        /// Keyed by source control, with at most one helper for each control.
        /// </summary>
        public Dictionary<TSrcCtrl, LYExtenderItemBase<TItmCtrl>> _controllist = new Dictionary<TSrcCtrl, LYExtenderItemBase<TItmCtrl>>();

        public LYExtenderBase() { }
        public LYExtenderBase(IContainer cont) { cont.Add(this); }

        /// <summary>
        /// Setting true when a helper exists, or false when none exists, does nothing, so every
        /// stored entry has Prop set to true.
        /// </summary>
        protected virtual void SetAppendValue(TSrcCtrl control, bool appendValue)
        {
            //判断控件是否存在，如果存在那么只修改参数
            if (_controllist.ContainsKey(control))
            {
                //判断是否显示
                if (!appendValue)
                {
                    //如果关闭就直接释放
                    _controllist[control].Close();
                    //从集合中移除
                    _controllist.Remove(control);
                }
            }
            else
            {
                //判断是否显示
                if (appendValue)
                {
                    //如果显示，那么就创建一个显示控件
                    LYExtenderItemBase<TItmCtrl> item = new LYExtenderItemBase<TItmCtrl>
                    {
                        Prop = appendValue,
                        Ctrl = new TItmCtrl()
                    };
                    //初始化 
                    item.Ctrl.Initialize(control);
                    //加入集合
                    _controllist.Add(control, item);
                }
            }
        }
        /// <summary>
        /// Because stored entries always hold true, this amounts to asking whether a helper is
        /// attached.
        /// </summary>
        protected virtual bool GetAppendValue(TSrcCtrl control)
        {
            if (_controllist.ContainsKey(control))
            {
                return _controllist[control].Prop;
            }
            else
                return false;
        }

        /// <summary>
        /// A value set before the helper exists is dropped, and so is any value for a helper that
        /// does not implement IMutliProperty.
        /// </summary>
        protected void SetPropertyValue(TSrcCtrl control, bool propertyValue, string propertyName)
        {
            if (_controllist.ContainsKey(control))
            {
                var item = _controllist[control];
                if (item != null)
                {
                    if (item.Ctrl is IMutliProperty)
                    {
                        (item.Ctrl as IMutliProperty).SetPropertyValue(propertyName, propertyValue);
                    }
                }
            }
        }

        protected bool GetPropertyValue(TSrcCtrl control, string propertyName)
        {
            if (_controllist.ContainsKey(control))
            {
                var item = _controllist[control];
                if (item != null)
                {
                    if (item.Ctrl is IMutliProperty)
                    {
                        return (item.Ctrl as IMutliProperty).GetPropertyValue(propertyName);
                    }
                }
            }
            // False whenever there is no helper or the helper does not implement IMutliProperty.
            return false;
        }

        /// <summary>
        /// The designer offers the provided properties only on controls of type TSrcCtrl.
        /// </summary>
        public bool CanExtend(object extendee)
        {
            // The properties are offered only on controls of type TSrcCtrl.
            return extendee is TSrcCtrl;
        }

        public TItmCtrl GetControl(TSrcCtrl parentControl)
        {
            if (_controllist.ContainsKey(parentControl))
                return _controllist[parentControl].Ctrl;
            // Null when no helper is attached to this control.
            return null;
        }
    }
}
