/*
 * Edits a personal notification recipient template: a grid of employees, each with a notify
 * channel and contact details, that can be loaded from a saved template, saved under a name, or
 * deleted. Load builds the mode combo, fetches the channel list and the starting recipients
 * through INotifySendSelect, and binds them with BingFlexGridInfo, which every reload goes
 * through. Choosing a mode either lists the user's saved templates through INotifyManage or clears
 * the grid, and picking a saved template loads its employees. The public moduleID field is shared
 * state: the constructor sets it, and template selection, save, delete and the new-template mode
 * all overwrite it. Save validates the rows and sends them through SaveDatas, while delete records
 * the removed id in moduleIDDel.
 */
using System;
using System.Collections.Generic;
using System.Data;
using C1.Win.C1FlexGrid;
using EVRILIO.Interface.Common.NotifyManage;
using EVRILIO.Tools;
using EVRILIO.UI.Common.Dialog;
using VELTALIX.TEC.Framework.Component.Container;
using VELTALIX.Framework.Controls;
using DialogResult = System.Windows.Forms.DialogResult;

namespace EVRILIO.UI.Common.NotifyManage
{
	/// <summary>
	/// Dialog that edits a personal notification recipient template: a grid of employees, each with
	/// a notify channel, which can be loaded from a saved template, saved under a name, or deleted.
	/// </summary>
	public class FrmSysNotifySendSelects : CYVATRA_BaseForm
	{
		#region 字段
		/// <summary>
		/// Sent as FORM_ID when the user's saved templates are listed. It stays empty when the
		/// parameterless constructor is used.
		/// </summary>
		private string formMenuID = string.Empty;
		List<string> listEmp = new List<string>();
		
		/// <summary>
		/// Filled in Load from the "通知方式" reply entry. Its CODE and NAME columns become the TYPE
		/// column's display map, so Load fills it before the first bind.
		/// </summary>
		DataTable dtNotifyWay = new DataTable();
		DataTable dtModule = new DataTable();
		/// <summary>
		/// 模块ID
		/// </summary>
		public string moduleID = string.Empty;
		/// <summary>
		/// 模块名称
		/// </summary>
		public string moduleText = string.Empty;

        public List<string> moduleIDDel = new List<string>();

		#endregion

		#region 构造

		/// <summary>
		/// Leaves moduleID empty, so Load opens in new-template mode.
		/// </summary>
		public FrmSysNotifySendSelects()
		{
			InitializeComponent();
		}
		/// <summary>
		/// A non-empty moduleIDIn opens the dialog in saved-template mode and is sent to the
		/// service as SENDING_LINK_ID. moduleName fills the template name box.
		/// </summary>
		public FrmSysNotifySendSelects(string formID, string moduleIDIn, string moduleName)
		{
			InitializeComponent();
			formMenuID = formID;
			moduleID = moduleIDIn;
			moduleText = moduleName;
		}
		#endregion
		#region 属性
        private string _Link_Id;  
        public string Link_Id  
        {  
                get { return _Link_Id; }  
                set { _Link_Id = value; }  
		}  
        private string _Link_Code;  
        public string Link_Code  
        {  
                get { return _Link_Code; }  
                set { _Link_Code = value; }  
        }  
 
        #endregion



		#region 方法
		/// <summary>
		/// Order matters here: the mode combo is bound and set first, then dtNotifyWay is filled
		/// before BingFlexGridInfo, because the TYPE map is built from that table.
		/// </summary>
		private void FrmSysNotifySendSelects_Load(object sender, EventArgs e)
		{
			DataTable dtTemp = new DataTable();
			dtTemp.Columns.Add("Name");
			dtTemp.Columns.Add("Value");

			// The values "1" and "3" are the codes that lyCombox21_SelectedValueChanged branches
			// on.
			dtTemp.Rows.Add(new Object[] {"用户历史模板", "1"});
			dtTemp.Rows.Add(new Object[] {"自定义新模板", "3"});

            lyCombox21.DisplayMember = "Name";
            lyCombox21.ValueMember = "Value";
            BindCombox(lyCombox21, dtTemp, false, "全部");

            // Opening with a known template id starts in saved-template mode, and opening without
            // one starts in new-template mode.
            if( moduleID != string.Empty )
                lyCombox21.SelectedValue = "1";
            else
                lyCombox21.SelectedValue = "3";

			// Selects the entry in the template list whose value equals moduleID.
			lyCombox22.SelectedValue = moduleID;

			// The request carries form_GUID under UNIQUE_FLAG and moduleID as SENDING_LINK_ID. The
			// reply holds both the channel table and the recipient table.
			IDictionary<string, object> dictIn = EVRILIO.Tools.UIHelper.DictionaryNew.CreateObjectDictionary(false);
			dictIn[StaticConstant.UNIQUE_FLAG] = form_GUID;
			dictIn["SENDING_LINK_ID"] = moduleID;
			INotifySendSelect servImpl = ContainerContext.Container.Resolve<INotifySendSelect>();
			IDictionary<string, object> dictReturn = servImpl.InitFormInfo(dictIn);
			dtNotifyWay = (DataTable) dictReturn["通知方式"];

			BingFlexGridInfo((DataTable) dictReturn["通知发送信息"]);

			// The name box is filled only when a template id came in through the constructor.
			if (moduleID != string.Empty)
			{
				lyTextBox21.Text = moduleText;
			}
		}
		/// <summary>
		/// Rebinds the grid to the given table after making sure it ends in one blank row, then
		/// sets the column layout and the TYPE display map. dtFlex itself is changed by the added
		/// row.
		/// </summary>
		private void BingFlexGridInfo(DataTable dtFlex)
		{
			// Clone copies only the schema, so dtModule stays an empty table with the grid's
			// columns; other handlers pass it back in to clear the grid.
			dtModule = dtFlex.Clone();
			if (dtFlex.Rows.Count > 0)
			{
				// The grid always ends in one blank row. The cell-button handler inserts new
				// employees just above it, so this row must stay last.
				if (dtFlex.Rows[dtFlex.Rows.Count - 1]["EMP_NAME"].ToString().Trim() != "")
				{
					dtFlex.Rows.Add(dtFlex.NewRow());
				}
			}
			else
			{
				dtFlex.Rows.Add(dtFlex.NewRow());
			}

			// Five comma-separated entries, one per grid column, each naming a caption and a data
			// column followed by settings that BindControl reads.
			lyFlexGrid1.Tag = "职员ID:EMP_ID:false:left:100:false,通知对象:EMP_NAME:true:left:100:true,通知方式:TYPE:true:left:100:true,手机号:MOBILE:true:left:120:true,EMAIL:EMAIL:true:left:100:true";
			lyFlexGrid1.AutoAddRowNumber = false;
			BindControl(dtFlex, lyFlexGrid1);
			Dictionary<string, string> dictTemp = new Dictionary<string, string>();
			foreach (DataRow dr in dtNotifyWay.Rows)
			{
				dictTemp[dr["CODE"].ToString()] = dr["NAME"].ToString();
			}
			// Shows each stored CODE as its NAME. If two channel rows share a CODE, the later NAME
			// wins, because dictTemp is written in row order.
			lyFlexGrid1.Cols["TYPE"].DataMap = dictTemp;
			// The "..." combo list gives EMP_NAME cells an ellipsis button, and clicking it raises
			// CellButtonClick.
			lyFlexGrid1.Cols["EMP_NAME"].ComboList = "...";
		}
		/// <summary>
		/// Opens the employee picker for the user's organisation. The selected rows are merged into
		/// the bound table by emp_id instead of being written into the clicked cell.
		/// </summary>
		private void lyFlexGrid1_CellButtonClick(object sender, RowColEventArgs e)
		{
			FrmEmplyoeeSelect frmEmplyoeeSelect = new FrmEmplyoeeSelect(UserBusiInfo.ORG_ID, true, false);
			if (frmEmplyoeeSelect.ShowDialog() == DialogResult.OK)
			{
				// The current row is used only to reach the bound DataTable. Its own values are
				// not changed here.
				DataRow drInfo = ((DataRowView) ((System.Windows.Forms.BindingSource) lyFlexGrid1.DataSource).Current).Row;
				DataTable dtInfo = drInfo.Table;
				DataRow[] drSelectRows = frmEmplyoeeSelect.drSelectRows;
				foreach (DataRow drTemp in drSelectRows)
				{
					// Single quotes are doubled so an id containing a quote still forms a valid
					// DataTable.Select filter.
					DataRow[] drRepeat = dtInfo.Select("EMP_ID='" + drTemp["emp_id"].ToString().Replace("'", "''") + "'");
					// An employee who is already listed has their name, mobile and e-mail
					// refreshed, and their TYPE is left alone. This way a second pick never adds a
					// duplicate row.
					if (drRepeat.Length > 0)
					{
						drRepeat[0]["EMP_ID"] = drTemp["emp_id"].ToString();
						drRepeat[0]["EMP_NAME"] = drTemp["emp_name"].ToString();
						drRepeat[0]["MOBILE"] = drTemp["mobile"].ToString();
						drRepeat[0]["EMAIL"] = drTemp["email"].ToString();
					}
					else
					{
						DataRow drNew = dtInfo.NewRow();
						drNew["EMP_ID"] = drTemp["emp_id"].ToString();
						drNew["EMP_NAME"] = drTemp["emp_name"].ToString();
						
						// Newly picked employees start with channel code "1". Save checks a mobile
						// number only for "2" and an e-mail only for "3".
						drNew["TYPE"] = "1";
						drNew["MOBILE"] = drTemp["mobile"].ToString();
						drNew["EMAIL"] = drTemp["email"].ToString();
						// Inserting at Count - 1 keeps the blank row at the end. For example, with
						// 3 filled rows plus the blank one, the new row goes in at index 3 and the
						// blank row moves to index 4.
						dtInfo.Rows.InsertAt(drNew, dtInfo.Rows.Count - 1);
					}
				}
			}
		}
		/// <summary>
		/// Runs after each cell edit and checks only the current row of the binding source.
		/// </summary>
		private void lyFlexGrid1_AfterEdit(object sender, RowColEventArgs e)
		{
			DataRow drInfo = ((DataRowView) ((System.Windows.Forms.BindingSource) lyFlexGrid1.DataSource).Current).Row;
			// A row that has lost its id or name is blanked in every column except ROWNO, so
			// Save's validation treats it as empty.
			if (drInfo["EMP_ID"].ToString().Trim() == "" || drInfo["EMP_NAME"].ToString().Trim() == "")
			{
				foreach (DataColumn item in drInfo.Table.Columns)
				{
                    if( item.ColumnName != "ROWNO")
					    drInfo[item.ColumnName] = "";
				}
				lyFlexGrid1.EndUpdate();
			}
		}
		/// <summary>
		/// Steps run in order: check the name, decide on MODULE_ID, validate the rows, then send.
		/// Any failed check shows a message and returns, and the dialog stays open.
		/// </summary>
		private void btn_Save_Click(object sender, EventArgs e)
		{
			try
			{
				IDictionary<string, object> dictTemp2 = new Dictionary<string, object>();
				// An empty name box stops the save before anything is sent.
				if (lyTextBox21.Text == string.Empty)
				{
					CYVATRA_FrmMsgBox.Show("请填写模板名称", "信息提示");
					return;
				}
				// Index 0 is treated as "no template chosen". When no template is chosen,
				// MODULE_ID is not sent and the service receives a new template.
				if (lyCombox22.SelectedIndex > 0)
				{
					// If the name was edited, Yes sends the current MODULE_ID so the template is
					// replaced. No leaves MODULE_ID out, so the list is saved as a new template.
					if (lyCombox22.SelectedText != lyTextBox21.Text)
					{
						if (CYVATRA_FrmMsgBox.Show("模板名称已发生改变，是否替换本模板？若选否则另存为新模板", "系统提示", CYVATRA_FrmMsgBox.MyButtons.YesNo) == DialogResult.Yes)
						{
							dictTemp2["MODULE_ID"] = lyCombox22.SelectedValue.ToString();
						}
					}
					else
					{
						dictTemp2["MODULE_ID"] = lyCombox22.SelectedValue.ToString();
					}
				}

				// The BindingSource wraps the table bound by BingFlexGridInfo, and that whole
				// table, including its blank trailing row, is sent as MODULE_INFO.
				DataTable dtFlex = (DataTable) ((System.Windows.Forms.BindingSource) lyFlexGrid1.DataSource).DataSource;
				dtFlex.AcceptChanges();
				for (int i = 0; i < dtFlex.Rows.Count; i++)
				{
					// Rows with a blank id or name, including the trailing blank row, are not
					// validated.
					if (dtFlex.Rows[i]["EMP_ID"].ToString() != "" && dtFlex.Rows[i]["EMP_NAME"].ToString() != "")
					{
						// For example, a row with EMP_ID and EMP_NAME set, TYPE "3" and an empty
						// EMAIL stops the save with the e-mail message, and the rows after it are
						// not checked.
						if (dtFlex.Rows[i]["TYPE"].ToString() == "")
						{
							CYVATRA_FrmMsgBox.Show("通知方式不能为空！", "信息提示");
							return;
						}
						// Channel "2" requires a mobile number and channel "3" requires an e-mail
						// address. Other codes need neither.
						if (dtFlex.Rows[i]["TYPE"].ToString() == "2" && dtFlex.Rows[i]["MOBILE"].ToString() == "")
						{
							CYVATRA_FrmMsgBox.Show("手机号不能为空！", "信息提示");
							return;
						}
						if (dtFlex.Rows[i]["TYPE"].ToString() == "3" && dtFlex.Rows[i]["EMAIL"].ToString() == "")
						{
							CYVATRA_FrmMsgBox.Show("EMAIL不能为空！", "信息提示");
							return;
						}
					}
				}
				for (int i = 0; i < dtFlex.Rows.Count; i++)
				{
					if (dtFlex.Rows[i].RowState == DataRowState.Modified)
					{
						dtFlex.Rows[i].Delete();
						i--;
						dtFlex.Rows[i].AcceptChanges();
					}
				}
				dtFlex.AcceptChanges();

				// The save button's Guid goes under UNIQUE_FLAG, whereas Load sends form_GUID
				// under the same key.
				dictTemp2[StaticConstant.UNIQUE_FLAG] = this.lyButton3.Guid;
			    dictTemp2["MODULE_INFO"] = dtFlex;
				dictTemp2["MODULE_NAME"] = lyTextBox21.Text;
				// EMP_ID is the current user's id, naming the template's owner, not any grid row.
				dictTemp2["EMP_ID"] = UserBusiInfo.EMP_ID;
				INotifySendSelect servImpl = ContainerContext.Container.Resolve<INotifySendSelect>();
				IDictionary<string, object> ret = servImpl.SaveDatas(dictTemp2);
				// A return flag of "1" means success. The service's MODULE_ID is copied back into
				// the public field, where the caller can read it after DialogResult.OK.
				if (ret[MessageType.消息返回标记].ToString() == "1")
				{
					moduleID = ret["MODULE_ID"].ToString(); ;
					moduleText = lyTextBox21.Text;
					DialogResult = DialogResult.OK;
					Close();
				}
				else
				{
					// On failure the reply dictionary is shown as text, and moduleID and
					// moduleText keep their old values.
					CYVATRA_FrmMsgBox.Show(ret.ToStringDict(), "信息提示");
				}
			}
			catch (Exception ex)
			{
				// Exceptions are shown and the dialog stays open.
				CYVATRA_FrmMsgBox.ShowException(ex);
			}
		}
		/// <summary>
		/// Closes without setting DialogResult, but moduleID and moduleIDDel may already have
		/// changed through template selection or deletion.
		/// </summary>
		private void btn_Reset_Click(object sender, EventArgs e)
		{
			Close();
		}
		/// <summary>
		/// Only the Delete key is handled, and only after the user confirms.
		/// </summary>
		private void lyFlexGrid1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == System.Windows.Forms.Keys.Delete)
			{
				if (CYVATRA_FrmMsgBox.Show("是否删除？", "系统提示", CYVATRA_FrmMsgBox.MyButtons.YesNo, CYVATRA_FrmMsgBox.MyIcon.Question) == DialogResult.Yes)
				{
					DataRow drTemp = ((DataRowView) ((System.Windows.Forms.BindingSource) lyFlexGrid1.DataSource).Current).Row;
                    // Deletion goes ahead unless the current row is the empty trailing row. This
                    // keeps the placeholder row in place.
                    if (drTemp["EMP_ID"].ToString() != "" || drTemp.Table.Rows.IndexOf(drTemp) != drTemp.Table.Rows.Count - 1)
					{
						// The loop starts at 1 to skip the grid's header row. The i-- that follows
						// a removal makes sure the row that slides into the same index is still
						// checked.
						for (int i = 1; i < lyFlexGrid1.Rows.Count; i++)
						{
							if (lyFlexGrid1.Rows[i].Selected)
							{
								lyFlexGrid1.Rows.Remove(lyFlexGrid1.Rows[i]);
								i--;
							}
						}
						lyFlexGrid1.EndUpdate();
						drTemp.Table.AcceptChanges();
					}
					// Rebinding restores the trailing blank row whether or not anything was
					// removed.
					BingFlexGridInfo(drTemp.Table);
				}
			}
		}
		/// <summary>
		/// Switches the dialog between listing saved templates ("1" and "2") and starting a new
		/// template ("3"). Exceptions are caught and ignored, so a failed lookup leaves the
		/// controls as they were.
		/// </summary>
		private void lyCombox21_SelectedValueChanged(object sender, EventArgs e)
		{
			try
			{
				if (lyCombox21.SelectedValue == "1")
				{
                    // The template combo is reset before it is rebound, so the old list and
                    // selection do not carry over into the new load.
                    lyCombox22.Reset();
					lyLabel2.Visible = true;
					lyCombox22.Visible = true;

					// Asks for the templates owned by the current user for this form. The list is
					// bound with a "请选择" placeholder, which the other handlers treat as index 0,
					// meaning no template.
					INotifyManage servImpl = ContainerContext.Container.Resolve<INotifyManage>();
					IDictionary<string, string> dictIn = new Dictionary<string, string>();
					dictIn["OWN_MODULE"] = "1";
					dictIn["EMP_ID"] = UserBusiInfo.EMP_ID;
					dictIn["FORM_ID"] = formMenuID;
					DataTable dt = servImpl.GetModulIDList(dictIn);
					lyCombox22.DisplayMember = "NAME";
					lyCombox22.ValueMember = "ID";
					BindCombox(lyCombox22,dt, true, "请选择");
				}
                else if (lyCombox21.SelectedValue == "2")
                {
                    lyLabel2.Visible = true;
                    lyCombox22.Visible = true;

                    INotifyManage servImpl = ContainerContext.Container.Resolve<INotifyManage>();
                    IDictionary<string, string> dictIn = new Dictionary<string, string>();
                    dictIn["OWN_MODULE"] = "1";
                    dictIn["EMP_ID"] = UserBusiInfo.EMP_ID;
                    dictIn["FORM_ID"] = formMenuID;
                    DataTable dt = servImpl.GetModulIDList(dictIn);
                    lyCombox22.DisplayMember = "NAME";
                    lyCombox22.ValueMember = "ID";
                    if (dt.Rows.Count != 0)
                        BindCombox(lyCombox22, dt, true, "请选择");
                    else
                    {
                        DataTable dtTemp = new DataTable();
                        dtTemp.Columns.Add("NAME");
                        dtTemp.Columns.Add("ID");
                        BindCombox(lyCombox22, dtTemp, true, "请选择");
                    }
                }
				else if (lyCombox21.SelectedValue == "3")
				{
					lyLabel2.Visible = false;
					lyCombox22.Visible = false;
					// Clearing moduleID here also makes the delete button do nothing until a
					// template is chosen again.
					lyTextBox21.Text = string.Empty;
					moduleID = string.Empty;
					// Passing the empty schema clone clears the grid, leaving only its blank row,
					// for a new template.
					BingFlexGridInfo(dtModule);
				}
			}
            catch
            {
			}
		}
		/// <summary>
		/// Loads the employees of the chosen template into the grid and makes that template the
		/// current one.
		/// </summary>
		private void lyCombox22_SelectedValueChanged(object sender, EventArgs e)
		{
			try
			{
				// The placeholder at index 0 loads nothing. Choosing a real entry also makes it
				// the current moduleID, which the delete button acts on.
				if (lyCombox22.SelectedIndex > 0)
				{
					IDictionary<string, string> dictIn = new Dictionary<string, string>();
					dictIn["MODULE_ID"] = lyCombox22.SelectedValue.ToString();
					moduleID = lyCombox22.SelectedValue.ToString();
					INotifyManage servImpl = ContainerContext.Container.Resolve<INotifyManage>();
					DataTable dt = servImpl.GetModuleEmpList(dictIn);
					// The name box takes the entry's text, so Save treats the name as unchanged
					// unless the user edits it.
					lyTextBox21.Text = lyCombox22.SelectedText;
					BingFlexGridInfo(dt);
				}
			}
			catch
			{
			}
		}
		/// <summary>
		/// Deletes the current template through the service, then resets the selection, the name
		/// box and the grid.
		/// </summary>
		private void lyButton4_Click(object sender, EventArgs e)
		{
			try
			{
				// Nothing is deleted until a template has been loaded or passed in, because
				// moduleID is empty until then.
				if (moduleID != string.Empty)
				{
					IDictionary<string, object> dictIn = new Dictionary<string, object>();
					dictIn["MODULE_ID"] = moduleID;
					dictIn[StaticConstant.UNIQUE_FLAG] = this.lyButton4.Guid;
					INotifyManage servImpl = ContainerContext.Container.Resolve<INotifyManage>();
					servImpl.DeleteModule(dictIn);
					// Setting index 0 raises the template combo's change handler, which loads
					// nothing for the placeholder, so the grid is cleared only by the next line.
					lyCombox22.SelectedIndex = 0;
					lyTextBox21.Text = string.Empty;
					BingFlexGridInfo(dtModule);
				    // Deleted ids are collected in moduleIDDel, a public list that the caller can
				    // read after the dialog closes.
				    moduleIDDel.Add(moduleID);
				    moduleID = string.Empty;
					CYVATRA_FrmMsgBox.Show("删除成功", "信息提示");
				}
			}
			catch (Exception)
			{
			}
		}
		#endregion

		#region 窗体设计器生成的代码

		private System.ComponentModel.IContainer components = null;

		private VELTALIX.Framework.Controls.LYGroupBox lyGroupBox1;
		private VELTALIX.Framework.Controls.LYTable lyTable1;
		private VELTALIX.Framework.Controls.LYLabel lyLabel1;
		/// <summary>
		/// Mode combo; its selected value drives lyCombox21_SelectedValueChanged.
		/// </summary>
		private VELTALIX.Framework.Controls.LYCombox2 lyCombox21;
		private VELTALIX.Framework.Controls.LYLabel lyLabel2;
		/// <summary>
		/// Saved-template list, hidden until a listing mode is chosen. Its values are template ids.
		/// </summary>
		private VELTALIX.Framework.Controls.LYCombox2 lyCombox22;
		private VELTALIX.Framework.Controls.LYLabel lyLabel3;
		/// <summary>
		/// Template name; Save requires it and sends it as MODULE_NAME.
		/// </summary>
		private VELTALIX.Framework.Controls.LYTextBox2 lyTextBox21;
		private VELTALIX.Framework.Controls.LYTable lyTable2;
		private VELTALIX.Framework.Controls.LYButton lyButton2;
		private VELTALIX.Framework.Controls.LYButton lyButton1;
		private VELTALIX.Framework.Controls.LYGroupBox lyGroupBox2;
		private VELTALIX.Framework.Controls.LYFlexGrid lyFlexGrid1;
		private VELTALIX.Framework.Controls.LYButton btnConfirm;
		private VELTALIX.Framework.Controls.LYButton btnDel;
		/// <summary>
		/// Wired to btn_Save_Click; its Guid is sent as UNIQUE_FLAG when saving.
		/// </summary>
		private VELTALIX.Framework.Controls.LYButton lyButton3;
		/// <summary>
		/// Wired to lyButton4_Click; its Guid is sent as UNIQUE_FLAG when deleting.
		/// </summary>
		private VELTALIX.Framework.Controls.LYButton lyButton4;

		/// <summary>
		/// Disposes the components container that owns both combos, then the base form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Puts the filter group with the mode combo, template combo, name box and the two action
		/// buttons above the grid group. It then wires the grid's AfterEdit, CellButtonClick and
		/// KeyDown events and the form's Load event to the handlers above.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			VELTALIX.Framework.Controls.EapControlSetting eapControlSetting1 = new VELTALIX.Framework.Controls.EapControlSetting();
			VELTALIX.Framework.Controls.EapControlSetting eapControlSetting2 = new VELTALIX.Framework.Controls.EapControlSetting();
			VELTALIX.Framework.Controls.EapControlSetting eapControlSetting3 = new VELTALIX.Framework.Controls.EapControlSetting();
			VELTALIX.Framework.Controls.EapControlSetting eapControlSetting4 = new VELTALIX.Framework.Controls.EapControlSetting();
			VELTALIX.Framework.Controls.EapControlSetting eapControlSetting5 = new VELTALIX.Framework.Controls.EapControlSetting();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmSysNotifySendSelects));
			VELTALIX.Framework.Controls.EapControlSetting eapControlSetting6 = new VELTALIX.Framework.Controls.EapControlSetting();
			VELTALIX.Framework.Controls.EapControlSetting eapControlSetting7 = new VELTALIX.Framework.Controls.EapControlSetting();
			this.lyGroupBox1 = new VELTALIX.Framework.Controls.LYGroupBox();
			this.lyTable1 = new VELTALIX.Framework.Controls.LYTable();
			this.lyLabel1 = new VELTALIX.Framework.Controls.LYLabel();
			this.lyCombox21 = new VELTALIX.Framework.Controls.LYCombox2(this.components);
			this.lyLabel2 = new VELTALIX.Framework.Controls.LYLabel();
			this.lyCombox22 = new VELTALIX.Framework.Controls.LYCombox2(this.components);
			this.lyLabel3 = new VELTALIX.Framework.Controls.LYLabel();
			this.lyTextBox21 = new VELTALIX.Framework.Controls.LYTextBox2();
			this.lyTable2 = new VELTALIX.Framework.Controls.LYTable();
			this.lyButton3 = new VELTALIX.Framework.Controls.LYButton();
			this.lyButton4 = new VELTALIX.Framework.Controls.LYButton();
			this.lyGroupBox2 = new VELTALIX.Framework.Controls.LYGroupBox();
			this.lyFlexGrid1 = new VELTALIX.Framework.Controls.LYFlexGrid();
			this.btnConfirm = new VELTALIX.Framework.Controls.LYButton();
			this.btnDel = new VELTALIX.Framework.Controls.LYButton();
			this.lyGroupBox1.SuspendLayout();
			this.lyTable1.SuspendLayout();
			this.lyTable2.SuspendLayout();
			this.lyGroupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.lyFlexGrid1)).BeginInit();
			this.SuspendLayout();
			// 
			// lyGroupBox1
			// 
			this.lyGroupBox1.Controls.Add(this.lyTable1);
			this.lyGroupBox1.Dock = System.Windows.Forms.DockStyle.Top;
			this.lyGroupBox1.Location = new System.Drawing.Point(0, 0);
			this.lyGroupBox1.Name = "lyGroupBox1";
			this.lyGroupBox1.Size = new System.Drawing.Size(690, 72);
			this.lyGroupBox1.TabIndex = 0;
			this.lyGroupBox1.TabStop = false;
			this.lyGroupBox1.Text = "查询条件";
			// 
			// lyTable1
			// 
			this.lyTable1.ColumnCount = 4;
			this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 18F));
			this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 32F));
			this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 18F));
			this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 32F));
			this.lyTable1.Controls.Add(this.lyLabel1, 0, 0);
			this.lyTable1.Controls.Add(this.lyCombox21, 1, 0);
			this.lyTable1.Controls.Add(this.lyLabel2, 2, 0);
			this.lyTable1.Controls.Add(this.lyCombox22, 3, 0);
			this.lyTable1.Controls.Add(this.lyLabel3, 0, 1);
			this.lyTable1.Controls.Add(this.lyTextBox21, 1, 1);
			this.lyTable1.Controls.Add(this.lyTable2, 2, 1);
			this.lyTable1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lyTable1.Location = new System.Drawing.Point(3, 17);
			this.lyTable1.Name = "lyTable1";
			this.lyTable1.RowCount = 2;
			this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
			this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
			this.lyTable1.Size = new System.Drawing.Size(684, 52);
			this.lyTable1.TabIndex = 0;
			// 
			// lyLabel1
			// 
			this.lyLabel1.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.lyLabel1.AutoSize = true;
			this.lyLabel1.ConnectProperty = default(VELTALIX.Framework.Controls.ConnectPropertyType);
			eapControlSetting1.FieldLength = -1;
			eapControlSetting1.FieldName = "";
			eapControlSetting1.FieldType = "";
			eapControlSetting1.TableName = "";
			this.lyLabel1.EapControlSet = eapControlSetting1;
			this.lyLabel1.Location = new System.Drawing.Point(31, 7);
			this.lyLabel1.Name = "lyLabel1";
			this.lyLabel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lyLabel1.Size = new System.Drawing.Size(89, 12);
			this.lyLabel1.TabIndex = 0;
			this.lyLabel1.Text = "模板类型选择：";
			this.lyLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lyLabel1.Value = "模板类型选择：";
			// 
			// lyCombox21
			// 
			this.lyCombox21.AutoCompletion = true;
			this.lyCombox21.AutoSelect = false;
			this.lyCombox21.DataSource = null;
			this.lyCombox21.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lyCombox21.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Default;
			this.lyCombox21.ImageVisibility = VELTALIX.Framework.Controls.ImageVisibility.Hidden;
			this.lyCombox21.IsValueDefault = false;
			this.lyCombox21.Location = new System.Drawing.Point(126, 3);
			this.lyCombox21.Name = "lyCombox21";
			this.lyCombox21.Size = new System.Drawing.Size(212, 20);
			this.lyCombox21.TabIndex = 1;
			this.lyCombox21.SelectedValueChanged += new System.EventHandler(this.lyCombox21_SelectedValueChanged);
			// 
			// lyLabel2
			// 
			this.lyLabel2.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.lyLabel2.AutoSize = true;
			this.lyLabel2.ConnectProperty = default(VELTALIX.Framework.Controls.ConnectPropertyType);
			eapControlSetting2.FieldLength = -1;
			eapControlSetting2.FieldName = "";
			eapControlSetting2.FieldType = "";
			eapControlSetting2.TableName = "";
			this.lyLabel2.EapControlSet = eapControlSetting2;
			this.lyLabel2.Location = new System.Drawing.Point(396, 7);
			this.lyLabel2.Name = "lyLabel2";
			this.lyLabel2.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lyLabel2.Size = new System.Drawing.Size(65, 12);
			this.lyLabel2.TabIndex = 2;
			this.lyLabel2.Text = "模板选择：";
			this.lyLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lyLabel2.Value = "模板选择：";
			this.lyLabel2.Visible = false;
			// 
			// lyCombox22
			// 
			this.lyCombox22.AutoCompletion = true;
			this.lyCombox22.AutoSelect = false;
			this.lyCombox22.DataSource = null;
			this.lyCombox22.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lyCombox22.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Default;
			this.lyCombox22.IsValueDefault = false;
			this.lyCombox22.Location = new System.Drawing.Point(467, 3);
			this.lyCombox22.Name = "lyCombox22";
			this.lyCombox22.Size = new System.Drawing.Size(214, 20);
			this.lyCombox22.TabIndex = 3;
			this.lyCombox22.Visible = false;
			this.lyCombox22.SelectedValueChanged += new System.EventHandler(this.lyCombox22_SelectedValueChanged);
			// 
			// lyLabel3
			// 
			this.lyLabel3.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.lyLabel3.AutoSize = true;
			this.lyLabel3.ConnectProperty = default(VELTALIX.Framework.Controls.ConnectPropertyType);
			eapControlSetting3.FieldLength = -1;
			eapControlSetting3.FieldName = "";
			eapControlSetting3.FieldType = "";
			eapControlSetting3.TableName = "";
			this.lyLabel3.EapControlSet = eapControlSetting3;
			this.lyLabel3.Location = new System.Drawing.Point(55, 33);
			this.lyLabel3.Name = "lyLabel3";
			this.lyLabel3.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lyLabel3.Size = new System.Drawing.Size(65, 12);
			this.lyLabel3.TabIndex = 4;
			this.lyLabel3.Text = "模板名称：";
			this.lyLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lyLabel3.Value = "模板名称：";
			// 
			// lyTextBox21
			// 
			this.lyTextBox21.DisplayName = "模板名称";
			this.lyTextBox21.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lyTextBox21.Location = new System.Drawing.Point(126, 29);
			this.lyTextBox21.Name = "lyTextBox21";
			this.lyTextBox21.Required = true;
			this.lyTextBox21.ScrollBars = System.Windows.Forms.ScrollBars.None;
			this.lyTextBox21.Size = new System.Drawing.Size(212, 20);
			this.lyTextBox21.TabIndex = 5;
			// 
			// lyTable2
			// 
			this.lyTable2.ColumnCount = 4;
			this.lyTable1.SetColumnSpan(this.lyTable2, 2);
			this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
			this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
			this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
			this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
			this.lyTable2.Controls.Add(this.lyButton3, 2, 0);
			this.lyTable2.Controls.Add(this.lyButton4, 3, 0);
			this.lyTable2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lyTable2.Location = new System.Drawing.Point(341, 26);
			this.lyTable2.Margin = new System.Windows.Forms.Padding(0);
			this.lyTable2.Name = "lyTable2";
			this.lyTable2.RowCount = 1;
			this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.lyTable2.Size = new System.Drawing.Size(343, 26);
			this.lyTable2.TabIndex = 6;
			// 
			// lyButton3
			// 
			this.lyButton3.Click_date = new System.DateTime(0L);
			this.lyButton3.ConnectProperty = default(VELTALIX.Framework.Controls.ConnectPropertyType);
			this.lyButton3.Dock = System.Windows.Forms.DockStyle.Fill;
			eapControlSetting4.FieldLength = -1;
			eapControlSetting4.FieldName = "";
			eapControlSetting4.FieldType = "";
			eapControlSetting4.TableName = "";
			this.lyButton3.EapControlSet = eapControlSetting4;
			this.lyButton3.Guid = "";
			this.lyButton3.Location = new System.Drawing.Point(173, 3);
			this.lyButton3.Name = "lyButton3";
			this.lyButton3.Size = new System.Drawing.Size(79, 20);
			this.lyButton3.TabIndex = 0;
			this.lyButton3.Text = "确定选择(&C)";
			this.lyButton3.UseVisualStyleBackColor = true;
			this.lyButton3.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
			this.lyButton3.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
			this.lyButton3.Click += new System.EventHandler(this.btn_Save_Click);
			// 
			// lyButton4
			// 
			this.lyButton4.Click_date = new System.DateTime(0L);
			this.lyButton4.ConnectProperty = default(VELTALIX.Framework.Controls.ConnectPropertyType);
			this.lyButton4.Dock = System.Windows.Forms.DockStyle.Fill;
			eapControlSetting5.FieldLength = -1;
			eapControlSetting5.FieldName = "";
			eapControlSetting5.FieldType = "";
			eapControlSetting5.TableName = "";
			this.lyButton4.EapControlSet = eapControlSetting5;
			this.lyButton4.Guid = "";
			this.lyButton4.Location = new System.Drawing.Point(258, 3);
			this.lyButton4.Name = "lyButton4";
			this.lyButton4.Size = new System.Drawing.Size(82, 20);
			this.lyButton4.TabIndex = 1;
			this.lyButton4.Text = "删除模板(&D)";
			this.lyButton4.UseVisualStyleBackColor = true;
			this.lyButton4.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
			this.lyButton4.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
			this.lyButton4.Click += new System.EventHandler(this.lyButton4_Click);
			// 
			// lyGroupBox2
			// 
			this.lyGroupBox2.Controls.Add(this.lyFlexGrid1);
			this.lyGroupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lyGroupBox2.Location = new System.Drawing.Point(0, 72);
			this.lyGroupBox2.Name = "lyGroupBox2";
			this.lyGroupBox2.Size = new System.Drawing.Size(690, 262);
			this.lyGroupBox2.TabIndex = 1;
			this.lyGroupBox2.TabStop = false;
			this.lyGroupBox2.Text = "人员列表";
			// 
			// lyFlexGrid1
			// 
			this.lyFlexGrid1.ColumnInfo = "10,1,0,0,0,100,Columns:";
			this.lyFlexGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lyFlexGrid1.GridPager = null;
			this.lyFlexGrid1.IndexColName = null;
			this.lyFlexGrid1.IsPaste = true;
			this.lyFlexGrid1.Location = new System.Drawing.Point(3, 17);
			this.lyFlexGrid1.Name = "lyFlexGrid1";
			this.lyFlexGrid1.Rows.DefaultSize = 20;
			this.lyFlexGrid1.Size = new System.Drawing.Size(684, 242);
			this.lyFlexGrid1.StyleInfo = resources.GetString("lyFlexGrid1.StyleInfo");
			this.lyFlexGrid1.TabIndex = 0;
			this.lyFlexGrid1.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2010Blue;
			this.lyFlexGrid1.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.lyFlexGrid1_AfterEdit);
			this.lyFlexGrid1.CellButtonClick += new C1.Win.C1FlexGrid.RowColEventHandler(this.lyFlexGrid1_CellButtonClick);
			this.lyFlexGrid1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lyFlexGrid1_KeyDown);
			// 
			// btnConfirm
			// 
			this.btnConfirm.Click_date = new System.DateTime(0L);
			this.btnConfirm.ConnectProperty = default(VELTALIX.Framework.Controls.ConnectPropertyType);
			this.btnConfirm.Dock = System.Windows.Forms.DockStyle.Fill;
			eapControlSetting6.FieldLength = -1;
			eapControlSetting6.FieldName = "";
			eapControlSetting6.FieldType = "";
			eapControlSetting6.TableName = "";
			this.btnConfirm.EapControlSet = eapControlSetting6;
			this.btnConfirm.Guid = "";
			this.btnConfirm.Location = new System.Drawing.Point(177, 3);
			this.btnConfirm.Name = "btnConfirm";
			this.btnConfirm.Size = new System.Drawing.Size(81, 20);
			this.btnConfirm.TabIndex = 1;
			this.btnConfirm.Text = "确定选择(&C)";
			this.btnConfirm.UseVisualStyleBackColor = true;
			this.btnConfirm.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
			this.btnConfirm.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
			// 
			// btnDel
			// 
			this.btnDel.Click_date = new System.DateTime(0L);
			this.btnDel.ConnectProperty = default(VELTALIX.Framework.Controls.ConnectPropertyType);
			this.btnDel.Dock = System.Windows.Forms.DockStyle.Fill;
			eapControlSetting7.FieldLength = -1;
			eapControlSetting7.FieldName = "";
			eapControlSetting7.FieldType = "";
			eapControlSetting7.TableName = "";
			this.btnDel.EapControlSet = eapControlSetting7;
			this.btnDel.Guid = "";
			this.btnDel.Location = new System.Drawing.Point(264, 3);
			this.btnDel.Name = "btnDel";
			this.btnDel.Size = new System.Drawing.Size(81, 20);
			this.btnDel.TabIndex = 2;
			this.btnDel.Text = "删除模板(&D)";
			this.btnDel.UseVisualStyleBackColor = true;
			this.btnDel.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
			this.btnDel.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
			// 
			// FrmSysNotifySendSelects
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(690, 334);
			this.Controls.Add(this.lyGroupBox2);
			this.Controls.Add(this.lyGroupBox1);
			this.DoubleBuffered = true;
			this.Name = "FrmSysNotifySendSelects";
			this.Text = "系统通知发送对象选择";
			this.Load += new System.EventHandler(this.FrmSysNotifySendSelects_Load);
			this.lyGroupBox1.ResumeLayout(false);
			this.lyTable1.ResumeLayout(false);
			this.lyTable1.PerformLayout();
			this.lyTable2.ResumeLayout(false);
			this.lyGroupBox2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.lyFlexGrid1)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
