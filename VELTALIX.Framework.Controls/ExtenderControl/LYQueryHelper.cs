/*
 * Extends any WinForms control with three designer properties, then turns the marked controls into
 * a map from column name to value for a query. Each control whose CanQueryHelp is set true gets an
 * entry in one dictionary keyed by the control. The DBColumnName and PropertyName setters only
 * fill in an entry that already exists, so CanQueryHelp must be set true first. GetQueryContent
 * walks the entries, reads each control's chosen property (or its Text) as a string and keys it by
 * the column name.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace VELTALIX.Framework.Controls.ExtenderControl
{
    /// <summary>
    /// 为控件添加QueryHelper提供器
    /// </summary>
    [ProvideProperty(LYQueryHelper.CanQueryHelp, typeof(System.Windows.Forms.Control))
    , ProvideProperty(LYQueryHelper.DBColumnName, typeof(System.Windows.Forms.Control))
    , ProvideProperty(LYQueryHelper.PropertyName, typeof(System.Windows.Forms.Control))
    , ToolboxItem(true)
    ]
    public class LYQueryHelper : Component, IExtenderProvider
    {
        #region PropertyNames
        /// <summary>
        /// 获取或设置是否可以查询
        /// </summary>
        public const string CanQueryHelp = "CanQueryHelp";

        /// <summary>
        /// 数据库的列名
        /// </summary>
        public const string DBColumnName = "DBColumnName";

        /// <summary>
        /// 属性名
        /// </summary>
        public const string PropertyName = "PropertyName";

        #endregion

        /// <summary>
        /// Settings for one control; both fields stay null until their setters run, because
        /// SetCanQueryHelp creates the entry empty.
        /// </summary>
        private class QueryInfo
        {
            public string PropertyName;
            public string DBColumnName;
        }

        /// <summary>
        /// Holds only the controls that are currently marked queryable; whether a key is present is
        /// exactly what GetCanQueryHelp reports.
        /// </summary>
        Dictionary<Control, QueryInfo> _controllist;

        #region core
        public LYQueryHelper()
        {
            _controllist = new Dictionary<Control, QueryInfo>();
        }
        /// <summary>
        /// 构造器
        /// </summary>
        /// <param name="cont"></param>
        public LYQueryHelper(IContainer cont)
            : this()
        {
            // Registering with the container lets the container dispose this component together
            // with its owner.
            cont.Add(this);
        }
        #region IExtenderProvider 成员
        /// <summary>
        /// CanQueryHelp属性
        /// </summary>
        /// <param name="ctrl"></param>
        /// <param name="canQueryHelp"></param>
        public void SetCanQueryHelp(Control ctrl, bool canQueryHelp)
        {
            if (_controllist == null) return;
            // Setting true on a control that is already marked keeps its names; setting false
            // removes the entry, so its column and property names are lost and must be set again
            // after re-enabling.
            if (_controllist.ContainsKey(ctrl))
            {
                if (!canQueryHelp)
                {
                    _controllist.Remove(ctrl);
                }
            }
            else
            {
                if (canQueryHelp)
                {
                    QueryInfo info = new QueryInfo();
                    _controllist.Add(ctrl, info);
                }
            }
        }

        /// <summary>
        /// CanQueryHelp属性
        /// </summary>
        /// <param name="ctrl"></param>
        /// <returns></returns>
        public bool GetCanQueryHelp(Control ctrl)
        {
            return _controllist.ContainsKey(ctrl);
        }

        /// <summary>
        /// DBColumnName属性
        /// </summary>
        /// <param name="ctrl"></param>
        /// <param name="dbColumnName"></param>
        public void SetDBColumnName(Control ctrl, string dbColumnName)
        {
            // Ignored for a control that is not marked, so the value is dropped unless
            // CanQueryHelp was set true before this call.
            if (_controllist.ContainsKey(ctrl))
            {
                _controllist[ctrl].DBColumnName = dbColumnName;
            }
        }

        /// <summary>
        /// DBColumnName属性
        /// </summary>
        /// <param name="ctrl"></param>
        /// <returns></returns>
        public string GetDBColumnName(Control ctrl)
        {
            // An unmarked control gives an empty string rather than null; a marked control whose
            // column name was never set gives null.
            if (_controllist.ContainsKey(ctrl))
            {
                return _controllist[ctrl].DBColumnName;
            }
            return "";
        }

        /// <summary>
        /// PropertyName
        /// </summary>
        /// <param name="ctrl"></param>
        /// <param name="propertyName"></param>
        public void SetPropertyName(Control ctrl, string propertyName)
        {
            if (_controllist.ContainsKey(ctrl))
            {
                _controllist[ctrl].PropertyName = propertyName;
            }
        }

        public string GetPropertyName(Control ctrl)
        {
            if (_controllist.ContainsKey(ctrl))
            {
                return _controllist[ctrl].PropertyName;
            }
            return "";
        }
        #endregion
        #endregion
        #region 公共方法
        public IDictionary<string, string> GetQueryContent()
        {
            // Returns null, not an empty dictionary, when no control is marked.
            if (_controllist == null || _controllist.Count < 1) return null;
            Dictionary<string, string> dictValues = new Dictionary<string, string>();
            foreach (KeyValuePair<Control, QueryInfo> info in _controllist)
            {
                // Dictionary.Add throws if two marked controls share a column name or a column
                // name is null, so each marked control needs its own DBColumnName. Example: a
                // TextBox with column "Name" and no PropertyName yields the entry Name mapped to
                // its Text.
                dictValues.Add(info.Value.DBColumnName, GetPropertyVale(info.Key, info.Value.PropertyName));
            }
            return dictValues;
        }

        #endregion
        #region 私有方法
        private string GetPropertyVale(Control ctrl, string propertyName)
        {
            // An unset property name means the control's Text is read.
            if (string.IsNullOrEmpty(propertyName)) propertyName = "Text";
            object val = ctrl.GetPropertyValue(propertyName);
            if (val == null)
            {
                // A null from the named property falls back to Text, and a null there too becomes
                // an empty string, so the result is never null.
                val = ctrl.GetPropertyValue("Text");
            }
            if (val == null) return "";
            return val.ToString();
        }
        #endregion
        #region IExtenderProvider 成员

        public bool CanExtend(object extendee)
        {
            // Any Control can be extended; other components get none of the three properties.
            return extendee is Control;
        }

        #endregion
    }
}
