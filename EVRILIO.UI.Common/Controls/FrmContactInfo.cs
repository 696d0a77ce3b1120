/*
 * Lets the user edit a notification template: a named list of employees, each with a notify-way
 * code, mobile and email, shown in a flex grid. On load, the template ID given to the constructor
 * goes to INotifySendSelect.InitFormInfo, which returns the notify-way lookup table and the
 * template's rows. The grid is bound to those rows with a blank-name row kept at the bottom, and
 * employees are added through an employee picker opened from the name cell's button. Saving checks
 * the rows and calls SaveDatas; on success it sets moduleID and moduleText and closes with
 * DialogResult.OK. Deleting calls INotifyManage.DeleteModule and resets the grid to an empty table
 * with the same columns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using VELTALIX.Framework.Controls;
using EVRILIO.Tools;
using EVRILIO.UI.Common.Dialog;
using VELTALIX.TEC.Framework.Component.Container;
using EVRILIO.Interface.Common.NotifyManage;
using UIHelper = EVRILIO.Tools.UIHelper;


namespace EVRILIO.UI.Common.Controls
{
    public partial class FrmContactInfo : CYVATRA_BaseForm
    {
        #region 默认构造函数
        /// <summary>
        /// Leaves moduleIDIn empty, so Load sends an empty SENDING_LINK_ID and saving never sends a
        /// MODULE_ID, which makes the template a new one.
        /// </summary>
        public FrmContactInfo()
        {
            InitializeComponent();
        }
        #endregion

        #region 全局变量
        /// <summary>
        /// 模块ID
        /// </summary>
        private string moduleIDIn = string.Empty;

        /// <summary>
        /// 模块名
        /// </summary>
        private string moduleName = string.Empty;

        /// <summary>
        /// 职员ID
        /// </summary>
        private List<string> listEmp = new List<string>();

        /// <summary>
        /// 通知方式
        /// </summary>
        DataTable dtNotifyWay = new DataTable();

        /// <summary>
        /// Column layout of the bound table with no rows, taken in BingFlexGridInfo and used by the
        /// delete button to show an empty grid.
        /// </summary>
        private DataTable dtModule = new DataTable();

        /// <summary>
        /// Set only after a successful save, from the MODULE_ID the service returns; callers read
        /// it once the dialog returns OK.
        /// </summary>
        public string moduleID = string.Empty;

        /// <summary>
        /// Set together with moduleID on a successful save to the template name that was saved.
        /// </summary>
        public string moduleText = string.Empty;
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="text"></param>
        public FrmContactInfo(string ID, string text)
        {
            InitializeComponent();
            // An existing template's ID; save reuses it as MODULE_ID unless the user renames the
            // template and chooses to save a copy.
            moduleIDIn = ID;
            // The name at open time; save compares it with the text box to detect a rename.
            moduleName = text;
        }
        #endregion

        #region 窗口的Load事件
        /// <summary>
        /// 窗口的Load事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmContactInfo_Load(object sender, EventArgs e)
        {
            IDictionary<string, object> dictionary = UIHelper.DictionaryNew.CreateObjectDictionary(false);
            dictionary[StaticConstant.UNIQUE_FLAG] = this.form_GUID;
            dictionary["SENDING_LINK_ID"] = moduleIDIn;

            INotifySendSelect objHandler = ContainerContext.Container.Resolve<INotifySendSelect>();
            // The result must carry the tables "通知方式" and "通知发送信息"; a missing key makes the
            // indexers below throw.
            var dictionaryResult = objHandler.InitFormInfo(dictionary);

            // Must be assigned before BingFlexGridInfo runs, because that method builds the TYPE
            // column's code-to-name map from this table.
            dtNotifyWay = (DataTable)dictionaryResult["通知方式"];

            BingFlexGridInfo((DataTable)dictionaryResult["通知发送信息"]);

            this.lyTextBox21.Text = moduleName;
        }
        #endregion

        #region 绑定FlexGrid的数据
        /// <summary>
        /// 绑定FlexGrid的数据
        /// </summary>
        /// <param name="dtFlex"></param>
        private void BingFlexGridInfo(DataTable dtFlex)
        {
            // The clone holds only the columns, and it is taken before the blank row is added, so
            // dtModule stays empty even when dtModule itself is passed in.
            dtModule = dtFlex.Clone();

            if (dtFlex.Rows.Count > 0)
            {
                // A blank row is added only when the last row has a name. Example: rows named A
                // and B get a third, empty row; if the last name is only spaces, Trim makes it ""
                // and nothing is added.
                if (dtFlex.Rows[dtFlex.Rows.Count - 1]["EMP_NAME"].ToString().Trim() != "")
                {
                    dtFlex.Rows.Add(dtFlex.NewRow());
                }
            }
            else
            {
                dtFlex.Rows.Add(dtFlex.NewRow());
            }

            // Comma-separated column specs for BindControl, each caption:field followed by four
            // settings; EMP_ID is listed with false flags, the other four with true.
            lyFlexGrid1.Tag = "职员ID:EMP_ID:false:left:100:false,通知对象:EMP_NAME:true:left:100:true,通知方式:TYPE:true:left:100:true,手机号:MOBILE:true:left:120:true,EMAIL:EMAIL:true:left:100:true";
            lyFlexGrid1.AutoAddRowNumber = false;
            BindControl(dtFlex, this.lyFlexGrid1);

            Dictionary<string, string> dictionaryFlex = new Dictionary<string, string>();
            foreach (DataRow item in dtNotifyWay.Rows)
            {
                // Maps each CODE to its NAME so the grid stores codes in TYPE but shows names; a
                // repeated CODE keeps the last NAME.
                dictionaryFlex[item["CODE"].ToString()] = item["NAME"].ToString();
            }
            this.lyFlexGrid1.Cols["TYPE"].DataMap = dictionaryFlex;
            // In C1FlexGrid "..." gives the cell an ellipsis button, whose click raises
            // CellButtonClick and opens the employee picker.
            this.lyFlexGrid1.Cols["EMP_NAME"].ComboList = "...";
        }
        #endregion

        #region FlexGrid的CellButtonClick事件
        /// <summary>
        /// FlexGrid的CellButtonClick事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lyFlexGrid1_CellButtonClick(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            FrmEmplyoeeSelect frmEmplyoeeSelect = new FrmEmplyoeeSelect(UserBusiInfo.ORG_ID, true, false);
            if (frmEmplyoeeSelect.ShowDialog() == DialogResult.OK)
            {
                // The clicked row is used only to reach its table; picked employees are matched by
                // EMP_ID, not written into this row.
                DataRow drValue = ((this.lyFlexGrid1.DataSource as BindingSource).Current as DataRowView).Row;
                DataTable dtValue = drValue.Table;
                DataRow[] drSelectRows = frmEmplyoeeSelect.drSelectRows;

                foreach (var dr in drSelectRows)
                {
                    // Single quotes are doubled so an ID containing ' still forms a valid Select
                    // filter.
                    DataRow[] drNew = dtValue.Select("EMP_ID='" + dr["emp_id"].ToString().Replace("'", "''") + "'");
                    if (drNew.Length > 0)
                    {
                        // An employee already listed gets name, mobile and email refreshed, while
                        // the chosen TYPE is kept.
                        drNew[0]["EMP_ID"] = dr["emp_id"].ToString();
                        drNew[0]["EMP_NAME"] = dr["emp_name"].ToString();
                        drNew[0]["MOBILE"] = dr["mobile"].ToString();
                        drNew[0]["EMAIL"] = dr["email"].ToString();
                    }
                    else
                    {
                        DataRow dr1 = dtValue.NewRow();
                        dr1["EMP_ID"] = dr["emp_id"].ToString();
                        dr1["EMP_NAME"] = dr["emp_name"].ToString();
                        // New employees default to notify-way code "1".
                        dr1["TYPE"] = "1";
                        dr1["MOBILE"] = dr["mobile"].ToString();
                        dr1["EMAIL"] = dr["email"].ToString();
                        // Inserting at Count - 1 puts the row just above the trailing blank row.
                        // Example: with one employee plus the blank row, Count is 2 and the new
                        // row goes to index 1.
                        dtValue.Rows.InsertAt(dr1, dtValue.Rows.Count - 1);
                    }
                }
            }
        }
        #endregion

        #region FlexGrid的AfterEdit事件
        /// <summary>
        /// FlexGrid的AfterEdit事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lyFlexGrid1_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            DataRow drValue = ((this.lyFlexGrid1.DataSource as BindingSource).Current as DataRowView).Row;
            //职员ID或职员名为空则清空这一行的数据
            if (drValue["EMP_ID"].ToString().Trim() == "" || drValue["EMP_NAME"].ToString().Trim() == "")
            {

                foreach (DataColumn item in drValue.Table.Columns)
                {
                    // ROWNO is left as it is while every other column is set to an empty string.
                    if (item.ColumnName!="ROWNO")
                    drValue[item.ColumnName] = "";
                }
                this.lyFlexGrid1.EndUpdate();
            }
        }
        #endregion

        #region 保存模块数据
        /// <summary>
        /// 保存模块数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Save_Click(object sender, EventArgs e)
        {
            try
            {
                IDictionary<string, object> dictionary = new Dictionary<string, Object>();

                #region 非空判断
                if (this.lyTextBox21.Text == string.Empty)
                {
                    CYVATRA_FrmMsgBox.Show("请填写模板名称", "信息提示");
                    return;
                }
                #endregion

                // Without an incoming ID no MODULE_ID is sent and the template is saved as new. A
                // rename followed by No also leaves MODULE_ID out, saving a copy under the new
                // name.
                if (moduleIDIn != string.Empty)
                {
                    if (this.moduleName != this.lyTextBox21.Text)
                    {
                        if (CYVATRA_FrmMsgBox.Show("模板名称已发生改变，是否替换本模板？若选否则另存为新模板", "系统提示", CYVATRA_FrmMsgBox.MyButtons.YesNo) == DialogResult.Yes)
                        {
                            dictionary["MODULE_ID"] = moduleIDIn;
                        }
                    }
                    else
                    {
                        dictionary["MODULE_ID"] = moduleIDIn;
                    }

                }

                // The grid's BindingSource wraps the same table that BingFlexGridInfo bound, so
                // edits made in the grid are read here.
                DataTable dtFlex = (this.lyFlexGrid1.DataSource as BindingSource).DataSource as DataTable;

                dtFlex.AcceptChanges();
                for (int i = 0; i < dtFlex.Rows.Count; i++)
                {
                    #region 非空判断

                    // Rows lacking an ID or name, such as the trailing blank row, skip the checks.
                    // Code "2" needs a mobile and "3" an email; the first failing row stops the
                    // save with a message.
                    if (dtFlex.Rows[i]["EMP_ID"].ToString() != "" && dtFlex.Rows[i]["EMP_NAME"].ToString() != "")
                    {
                        if (dtFlex.Rows[i]["TYPE"].ToString() == "")
                        {
                            CYVATRA_FrmMsgBox.Show("通知方式不能为空！", "信息提示");
                            return;
                        }
                        if ((dtFlex.Rows[i]["TYPE"].ToString() == "2" && (dtFlex.Rows[i]["MOBILE"].ToString() == "")))
                        {
                            CYVATRA_FrmMsgBox.Show("手机号不能为空！", "信息提示");
                            return;
                        }
                        if ((dtFlex.Rows[i]["TYPE"].ToString() == "3" && (dtFlex.Rows[i]["EMAIL"].ToString() == "")))
                        {
                            CYVATRA_FrmMsgBox.Show("EMAIL不能为空！", "信息提示");
                            return;
                        }
                    }
                    #endregion
                }

                for (int i = 0; i < dtFlex.Rows.Count; i++)
                {
                    #region 处理修改时修改的数据行改为新增状态
                    if (dtFlex.Rows[i].RowState == DataRowState.Modified)
                    {
                        dtFlex.Rows[i].Delete();
                        i--;
                        dtFlex.Rows[i].AcceptChanges();
                    }
                    #endregion
                }
                dtFlex.AcceptChanges();

                // Each button carries its own Guid, passed as the request's unique flag.
                dictionary[StaticConstant.UNIQUE_FLAG] = lyButton1.Guid;
                dictionary["MODULE_INFO"] = dtFlex;
                dictionary["MODULE_NAME"] = this.lyTextBox21.Text;
                // The current user's employee ID, not any ID from the grid rows.
                dictionary["EMP_ID"] = UserBusiInfo.EMP_ID;

                INotifySendSelect objNotifyManageOfficer = ContainerContext.Container.Resolve<INotifySendSelect>();
                var dictionaryReval = objNotifyManageOfficer.SaveDatas(dictionary);

                // The return flag "1" means success; any other value shows the whole returned
                // dictionary as text and leaves the form open.
                if (dictionaryReval[MessageType.消息返回标记].ToString() == "1")
                {
                    CYVATRA_FrmMsgBox.Show("保存成功！", "信息提示");
                    moduleID = dictionaryReval["MODULE_ID"].ToString();
                    moduleText = this.lyTextBox21.Text;
                    // Setting DialogResult before Close lets the caller tell a saved template from
                    // a cancelled one.
                    DialogResult = DialogResult.OK;
                    this.Close();
                }
                else
                {
                    CYVATRA_FrmMsgBox.Show(dictionaryReval.ToStringDict(), "信息提示");
                }
            }
            catch (Exception ex)
            {
                CYVATRA_FrmMsgBox.ShowException(ex);
            }
        }

        #endregion

        #region FlexGrid的KeyDown事件
        /// <summary>
        /// FlexGrid的KeyDown事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lyFlexGrid1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                if (CYVATRA_FrmMsgBox.Show("是否删除？", "系统提示", CYVATRA_FrmMsgBox.MyButtons.YesNo, CYVATRA_FrmMsgBox.MyIcon.Question) == DialogResult.Yes)
                {
                    DataRow drValue = ((this.lyFlexGrid1.DataSource as BindingSource).Current as DataRowView).Row;
                    // Rows are removed unless the current row is the blank last row with no
                    // EMP_ID. The grid is rebuilt in either case.
                    if (drValue["EMP_ID"].ToString()!="" || drValue.Table.Rows.IndexOf(drValue) != drValue.Table.Rows.Count-1)
                    {
                        // Starts at 1 so the grid's first row, its header by default, is never
                        // removed; i-- keeps the next row from being skipped after a removal
                        // shifts the rows up.
                        for (int i = 1; i < this.lyFlexGrid1.Rows.Count; i++)
                        {
                            if (this.lyFlexGrid1.Rows[i].Selected)
                            {
                                this.lyFlexGrid1.Rows.Remove(this.lyFlexGrid1.Rows[i]);
                                i--;
                            }
                        }
                        this.lyFlexGrid1.EndUpdate();
                        // Commits what the removals changed in the table before it is bound again.
                        drValue.Table.AcceptChanges();
                    }
                    // Rebinding restores the trailing blank row and the column settings after rows
                    // are removed.
                    BingFlexGridInfo(drValue.Table);

                }
            }
        }
        #endregion

        #region 删除模块信息
        /// <summary>
        /// 删除模块信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lyButton2_Click(object sender, EventArgs e)
        {
            try
            {
                // Uses the ID passed to the constructor; it stays the same after deletion, and the
                // service's return value is not checked.
                string strValue = moduleIDIn;
                IDictionary<string, object> dictionary = new Dictionary<string, object>();
                dictionary["MODULE_ID"] = strValue;
                dictionary[StaticConstant.UNIQUE_FLAG] = this.lyButton2.Guid;
                INotifyManage notifyManage = ContainerContext.Container.Resolve<INotifyManage>();
                notifyManage.DeleteModule(dictionary);
                this.lyTextBox21.Text = string.Empty;
                // dtModule has no rows, so the grid shows only one blank row.
                BingFlexGridInfo(dtModule);
                CYVATRA_FrmMsgBox.Show("删除成功", "信息提示");
            }
            catch (Exception)
            {

            }
        }
        #endregion
    }
}
