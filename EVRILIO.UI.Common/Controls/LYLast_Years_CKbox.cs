/*
 * Provides a check box that picks a read-configuration flag for a query and checks that the linked
 * begin and end date controls fall on the right side of a year cutoff. Validate finds the two date
 * controls by the names held in BeginQueryDate and EndQueryDate, loads the read configuration for
 * the current menu or form, and branches on whether the box is checked. The cutoff comes from the
 * server time through the cached dTimeLastThreeYears, shifted by YearNum. On success Validate
 * writes the flag into the caller's dictionary and returns an empty string; on failure it returns
 * a message and leaves the dictionary unchanged.
 */
using VELTALIX.Framework.Controls;
using EVRILIO.Interface.Common;
using EVRILIO.Tools;
using VELTALIX.TEC.Framework.Component.Container;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Framework = VELTALIX.Framework;

namespace EVRILIO.UI.Common.Controls
{
    public class LYLast_Years_CKbox : LYCheckBox
    {
        private LYCheckBox lyCheckBox1;
        private ToolTip toolTip1;
        private string fr;
        private string fs;
        private string ft;
        /// <summary>
        /// Resolved by the field initializer, so each instance gets it during construction, before
        /// either constructor body runs.
        /// </summary>
        private IReadConfigSet _iReadConfigSet = ContainerContext.Container.Resolve<IReadConfigSet>();
        /// <summary>
        /// Cache for the cutoff date text; empty means it has not been computed yet.
        /// </summary>
        private string _dTimeLastThreeYears = string.Empty;
        /// <summary>
        /// Years added to January 1 of the server's year; the default of -3 puts the cutoff three
        /// years back.
        /// </summary>
        private int _yearNum = -3;

        public LYLast_Years_CKbox()
        {
            this.InitializeComponent();
        }

        public LYLast_Years_CKbox(System.ComponentModel.IContainer container)
        {
            container.Add(this);
            this.InitializeComponent();
            // Only this constructor attaches the tooltip; the parameterless one leaves the box
            // without it.
            this.toolTip1.SetToolTip(this, "勾选只能查询三年前的归档数据,例如当前是2016年,可查看的数据为2013年1月1之前数据");
        }

        [Description("验证数据")]
        public string Validate(IDictionary<string, string> param)
        {
            string result = string.Empty;
            if (StringHelper.IsNullOrEmpty(this.BeginQueryDate))
            {
                return this.Text + "控件的BeginQueryDate属性不能为空！";
            }
            if (StringHelper.IsNullOrEmpty(this.EndQueryDate))
            {
                return this.Text + "控件的EndQueryDate属性不能为空！";
            }
            // Find with true also searches nested containers, and only the first match is used
            // later. The search starts from FindForm, so the control has to sit on a form.
            var _beginQueryDate = this.FindForm().Controls.Find(this.BeginQueryDate, true);
            if (_beginQueryDate.Length <= 0)
            {
                return this.Text + "控件的BeginQueryDate属性设置有误！";
            }
            var _endQueryDate = this.FindForm().Controls.Find(this.EndQueryDate, true);
            if (_endQueryDate.Length <= 0)
            {
                return this.Text + "控件的EndQueryDate属性设置有误！";
            }
            // A null Value counts as unchecked and takes the else branch.
            if (this.Value != null && (bool)this.Value)
            {
                IDictionary<string, string> sqlParam = new Dictionary<string, string>();
                // The menu id from the caller is preferred; the form's Name is the fallback key
                // for the configuration lookup.
                if (param.ContainsKey("SYS_FUNCTION_MENU_ID") && !string.IsNullOrEmpty(param["SYS_FUNCTION_MENU_ID"]))
                {
                    sqlParam["CONFIG_FUNCTION"] = param["SYS_FUNCTION_MENU_ID"];
                }
                else
                {
                    sqlParam["CONFIG_FUNCTION"] = this.FindForm().Name;
                }
                // Only the first row is read. An empty table leaves result empty, and validation
                // still succeeds with an empty flag.
                var dt = this._iReadConfigSet.QueryDBReadConfig(sqlParam)[StaticConstant.DT_RESULT] as DataTable;
                if (dt.Rows.Count > 0)
                {
                    // In the checked branch the choice is driven by CONFIG_TYPE_AGO; a value other
                    // than "1" or "2" leaves result empty.
                    if (dt.Rows[0]["CONFIG_TYPE_AGO"].ToString() == "1")
                    {
                        // A module code not listed here leaves result empty.
                        switch (dt.Rows[0]["MODULE_ID"].ToString())
                        {
                            case "PA":
                                result = "sdpdbread_p";
                                break;
                            case "VE":
                                result = "sdpdbread_v";
                                break;
                            case "SE":
                                result = "sdpdbread_s";
                                break;
                            case "MDM":
                                result = "sdpdbread_mdm";
                                break;
                            case "AI":
                                result = "sdpdbread_ai";
                                break;
                            case "UC":
                                result = "sdpdbread_uc";
                                break;
                        }
                    }
                    else if (dt.Rows[0]["CONFIG_TYPE_AGO"].ToString() == "2")
                    {
                        // Dates are checked only when CONFIG_TYPE is "0". The begin date may equal
                        // the cutoff, but the end date must be strictly earlier: with a cutoff of
                        // January 1 of year Y, an end date on that same day is rejected.
                        if (dt.Rows[0]["CONFIG_TYPE"].ToString() == "0")
                        {
                            if (!StringHelper.IsNullOrEmpty(_beginQueryDate[0].Text))
                            {
                                // Convert.ToDateTime throws FormatException when the control's
                                // text does not parse as a date.
                                if (Convert.ToDateTime(_beginQueryDate[0].Text) > Convert.ToDateTime(this.dTimeLastThreeYears))
                                {
                                    return this.BindControlTagName + "起始时间不在三年前时间范围！";
                                }
                            }
                            if (!StringHelper.IsNullOrEmpty(_endQueryDate[0].Text))
                            {
                                if (Convert.ToDateTime(_endQueryDate[0].Text) >= Convert.ToDateTime(this.dTimeLastThreeYears))
                                {
                                    return this.BindControlTagName + "截止时间不在三年前时间范围！";
                                }
                            }
                        }
                        // Set whether or not the date checks ran, as long as they did not return a
                        // message.
                        result = "sdpdbread_his";
                    }
                }
            }
            else
            {
                IDictionary<string, string> sqlParam = new Dictionary<string, string>();
                if (param.ContainsKey("SYS_FUNCTION_MENU_ID") && !string.IsNullOrEmpty(param["SYS_FUNCTION_MENU_ID"]))
                {
                    sqlParam["CONFIG_FUNCTION"] = param["SYS_FUNCTION_MENU_ID"];
                }
                else
                {
                    sqlParam["CONFIG_FUNCTION"] = this.FindForm().Name;
                }
                var dt = this._iReadConfigSet.QueryDBReadConfig(sqlParam)[StaticConstant.DT_RESULT] as DataTable;
                if (dt.Rows.Count > 0)
                {
                    // In the unchecked branch the choice is driven by CONFIG_TYPE instead of
                    // CONFIG_TYPE_AGO.
                    if (dt.Rows[0]["CONFIG_TYPE"].ToString() == "1")
                    {
                        switch (dt.Rows[0]["MODULE_ID"].ToString())
                        {
                            case "PA":
                                result = "sdpdbread_p";
                                break;
                            case "VE":
                                result = "sdpdbread_v";
                                break;
                            case "SE":
                                result = "sdpdbread_s";
                                break;
                            case "MDM":
                                result = "sdpdbread_mdm";
                                break;
                            case "AI":
                                result = "sdpdbread_ai";
                                break;
                            case "UC":
                                result = "sdpdbread_uc";
                                break;
                        }
                    }
                    else if (dt.Rows[0]["CONFIG_TYPE"].ToString() == "2")
                    {
                        result = "sdpdbread_his";
                    }
                    else if(dt.Rows[0]["CONFIG_TYPE"].ToString() == "0")
                    {
                        // The mirror of the checked case: both dates must be on or after the
                        // cutoff. This path only validates and leaves result empty.
                        if (dt.Rows[0]["CONFIG_TYPE_AGO"].ToString() == "2")
                        {
                            if (!StringHelper.IsNullOrEmpty(_beginQueryDate[0].Text))
                            {
                                if (Convert.ToDateTime(_beginQueryDate[0].Text) < Convert.ToDateTime(this.dTimeLastThreeYears))
                                {
                                    return this.BindControlTagName + "起始时间不在三年内时间范围！";
                                }
                            }
                            if (!StringHelper.IsNullOrEmpty(_endQueryDate[0].Text))
                            {
                                if (Convert.ToDateTime(_endQueryDate[0].Text) < Convert.ToDateTime(this.dTimeLastThreeYears))
                                {
                                    return this.BindControlTagName + "截止时间不在三年内时间范围！";
                                }
                            }
                        }
                    }
                }
            }
            // Reached only when no message was returned, so the caller's dictionary changes only
            // on success.
            param["DB_SYS_CONFIG_FLAG"] = result;
            return string.Empty;
        }

        /// <summary>
        /// Write-only. It must be set before the cutoff is first read, because the cached text is
        /// never recomputed afterwards.
        /// </summary>
        public int YearNum
        {
            set
            {
                this._yearNum = value;
            }
        }

        private string dTimeLastThreeYears
        {
            get
            {
                if (StringHelper.IsNullOrEmpty(this._dTimeLastThreeYears))
                {
                    string serviceTime = this._iReadConfigSet.GetServiceTime();
                    // The first four characters of the server time are taken as the year. For a
                    // server year Y and the default -3, the cutoff is January 1 of Y minus 3.
                    DateTime _start = DateTime.Parse(serviceTime.Substring(0, 4) + "-01-01").AddYears(this._yearNum);
                    // Stored as a short date string in the current culture and parsed back by
                    // Convert.ToDateTime in the same culture.
                    this._dTimeLastThreeYears = _start.ToShortDateString();
                }
                return this._dTimeLastThreeYears;
            }
        }
        /// <summary>
        /// 开始时间
        /// </summary>
        [Description("开始时间关联控件")]
        public string BeginQueryDate
        {
            // Holds the Name of the begin date control, not a date value.
            get { return fr; }
            set { fr = value; }
        }
        /// <summary>
        /// 截止时间
        /// </summary>
        [Description("截止时间关联控件")]
        public string EndQueryDate
        {
            // Holds the Name of the end date control, searched the same way as the begin control.
            get { return fs; }
            set { fs = value; }
        }
        [Description("绑定控件文本提示")]
        public string BindControlTagName
        {
            // Prefixed to the date-range messages that Validate returns.
            get { return ft; }
            set { ft = value; }
        }

        #region 组件设计器生成的代码
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // components owns the tooltip, so disposing it also releases the tooltip.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting1 = new VELTALIX.Framework.Controls.EapControlSetting();
            this.lyCheckBox1 = new VELTALIX.Framework.Controls.LYCheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // lyCheckBox1
            // 
            this.lyCheckBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lyCheckBox1.ConnectProperty = Framework.Controls.ConnectPropertyType.Value;
            eapControlSetting1.FieldLength = -1;
            eapControlSetting1.FieldName = "";
            eapControlSetting1.FieldType = "";
            eapControlSetting1.TableName = "";
            this.lyCheckBox1.EapControlSet = eapControlSetting1;
            this.lyCheckBox1.IsShowThousandSymbol = false;
            this.lyCheckBox1.Location = new System.Drawing.Point(0, 0);
            this.lyCheckBox1.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.WhiteStyle;
            this.lyCheckBox1.Name = "lyCheckBox1";
            this.lyCheckBox1.Required = false;
            this.lyCheckBox1.Size = new System.Drawing.Size(104, 24);
            this.lyCheckBox1.TabIndex = 0;
            this.lyCheckBox1.Text = "lyCheckBox1";
            this.lyCheckBox1.Value = null;
            this.ResumeLayout(false);

        }
        #endregion
    }
}
