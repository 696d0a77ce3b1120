/*
 * A drop-down of message modules for one menu, paired with a button. BindingModule loads the
 * modules for a user and menu and puts an empty-ID "未发送消息" row first. The button opens
 * FrmSysNotifySendSelects, then adds, renames or removes rows in the bound table to match what the
 * dialog returns. Every change goes through BindData, which binds the table and shows only the
 * NAME column. The selection properties are copies that only moduleList_SelectedValueChanged
 * refreshes. Setting them does not change the drop-down.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using EVRILIO.Interface.Common.NotifyManage;
using EVRILIO.UI.Common.NotifyManage;
using VELTALIX.TEC.Framework.Component.Container;

namespace EVRILIO.UI.Common.Controls
{
    /// <summary>
    /// 消息发送模块选择控件
    /// </summary>
    public partial class MsgSendControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public MsgSendControl()
        {
            InitializeComponent();
        }

        #region 属性

        /// <summary>
        /// 选择值
        /// </summary>
        public object selectedValue
        {
            get
            {
                return this.selValue;
            }
            set
            {
                if (this.selValue != value)
                {
                    this.selValue = value;
                }
            }
        }

        /// <summary>
        /// 选择文本
        /// </summary>
        public string selectedText
        {
            get
            {
                return this.selText;
            }
            set
            {
                if (this.selText != value)
                {
                    this.selText = value;
                }
            }
        }

        /// <summary>
        /// 索引
        /// </summary>
        public int selecteIndex
        {
            get
            {
                return this.selIndex;
            }
            set
            {
                if (this.selIndex != value)
                {
                    this.selIndex = value;
                }
            }
        }
        /// <summary>
        /// 菜单ID
        /// </summary>
        public string MenuID
        {
            get
            {
                return this.menuID;
            }
            set
            {
                if (this.menuID != value)
                {
                    this.menuID = value;
                }
            }
        }

        /// <summary>
        /// 数据源
        /// </summary>
        public DataTable DataSource
        {
            get
            {
                return this._dataSource;
            }
            set
            {
                if (this._dataSource != value)
                {
                    // The field is stored before BindData runs. BindData assigns DataSource again
                    // with the same table, so that nested call sees equal values and does not
                    // recurse.
                    this._dataSource = value;
                    this.BindData(value);
                }
            }
        }

        #endregion

        #region 公有方法

        /// <summary>
        /// 绑定模块
        /// </summary>
        /// <param name="empID">人员ID</param>
        /// <param name="menuID">菜单ID</param>
        public void BindingModule(string empID, string menuID)
        {
            INotifyManage notify = ContainerContext.Container.Resolve<INotifyManage>();
            IDictionary<string, string> condition = new Dictionary<string, string>();
            condition["OWN_MODULE"] = "1";
            condition["EMP_ID"] = empID;
            condition["FORM_ID"] = menuID;
            this.menuID = menuID;
            // The placeholder row is inserted at index 0, so after this the table has at least one
            // row and selecting index 0 picks "no message sent".
            DataTable dt = notify.GetModulIDList(condition);
            DataRow row = dt.NewRow();
            row["ID"] = string.Empty;
            row["NAME"] = "未发送消息";
            dt.Rows.InsertAt(row, 0);
            this.BindData(dt);
            if (dt != null && dt.Rows.Count > 0)
            {
                this.moduleList.SelectedIndex = 0;
            }
        }

        #endregion

        #region 私有变量

        private DataTable _dataSource;
        private object selValue = null;
        private string selText = "";
        private int selIndex = 0;
        private string menuID = string.Empty;
        #endregion

        #region 私有方法

        /// <summary>
        /// 绑定数据
        /// </summary>
        /// <param name="data">数据源</param>
        private void BindData(DataTable data)
        {
            // A null or empty table is ignored, so the drop-down keeps its previous binding. The
            // placeholder row keeps the tables built in this class from being empty.
            if (this.moduleList != null && data != null && data.Rows.Count > 0 )
            {
                this.moduleList.DisplayMember = "NAME";
                this.moduleList.ValueMember = "ID";
                this.moduleList.DataSource = data;
                this.DataSource = data;
                if (this.moduleList.Splits.Count > 0)
                {
                    // All columns are hidden, then the NAME column is shown again, so the
                    // drop-down lists only names.
                    for (int i = 0; i < this.moduleList.Splits[0].DisplayColumns.Count; i++)
                    {
                        this.moduleList.Splits[0].DisplayColumns[i].Visible = false;
                    }
                    if(this.moduleList.Splits[0].DisplayColumns.Count>0)
                      this.moduleList.Splits[0].DisplayColumns[this.moduleList.DisplayMember].Visible = true;
                }
            }
        }
        #endregion

        #region 事件
        
        private void lyButton1_Click(object sender, EventArgs e)
        {
            string id=string.Empty;
            string Name=string.Empty;
            // With nothing selected, the dialog opens with an empty ID and name.
            if (this.moduleList.SelectedValue != null)
            {
                id= this.moduleList.SelectedValue.ToString();
                Name = this.moduleList.Text;
            }
            FrmSysNotifySendSelects sms = new FrmSysNotifySendSelects(this.menuID, id, Name);
          
            sms.ShowDialog();
            if (sms.DialogResult == DialogResult.OK)
            {
                // If the dialog returns an ID other than the current selection, it is treated as a
                // new module and added. If it returns the same ID, only that row's NAME is
                // updated.
                if (id != sms.moduleID)//新增   
                {
                    DataTable dt = new DataTable();
                    if (this._dataSource != null)
                    {
                        // This is the same table object that is already bound, so the new row goes
                        // into the current table rather than a copy.
                        dt = this._dataSource;
                    }
                    else
                    {
                        // With no table yet, a new one is built with the same ID/NAME shape and
                        // the placeholder row first, so the new module lands at index 1.
                        dt.Columns.Add("ID");
                        dt.Columns.Add("NAME");
                        DataRow row = dt.NewRow();
                        row["ID"] =string.Empty;
                        row["NAME"] = "未发送消息";
                        dt.Rows.InsertAt(row, 0);
                        this.moduleList.SelectedIndex = 0;
                    }
                    dt.Rows.Add(new object[] { sms.moduleID, sms.moduleText});
                    this.BindData(dt);
                    this.moduleList.SelectedValue = sms.moduleID;
                    this.moduleList.SelectedText = sms.moduleText;
                }
                else//修改
                {
                    DataTable dt = (DataTable)this.moduleList.DataSource;
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        if (dt.Rows[i]["ID"].ToString() == sms.moduleID)
                        {
                            if (dt.Rows[i]["NAME"].ToString() == sms.moduleText)
                            { break; }
                            else
                            {
                                dt.Rows[i]["NAME"] = sms.moduleText;
                                break;
                            }
                        }
                    }
                    this.BindData(dt);
                }
            }
            //如果存在需删除的模块，则删除
            if (sms.moduleIDDel.Count > 0)
            {
 
                DataTable dt = (DataTable)this.moduleList.DataSource;
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    if (sms.moduleIDDel.Contains(dt.Rows[i]["ID"].ToString()))
                    {
                        dt.Rows.RemoveAt(i);
                        // Stepping back keeps the next row from being skipped. For rows [A, B, C]
                        // with A and B to delete: removing index 0 leaves [B, C], and i returns to
                        // 0 so B is checked next.
                        i--;
                    }
                }
                this.BindData(dt);
            }
        }
        #endregion



        private void moduleList_SelectedValueChanged(object sender, EventArgs e)
        {
            // These fields are the only place where selectedValue, selectedText and selecteIndex
            // get values from the drop-down.
            this.selValue = this.moduleList.SelectedValue;
            this.selText = this.moduleList.SelectedText;
            this.selIndex = this.moduleList.SelectedIndex;

        }
    }
}
