/*
 * Maintains notification scenes and their recipients. The left side filters scenes into
 * gridSceneInfo, and the right side edits one scene and its recipient rows in gridAlertObject. On
 * load, Init defines the grid columns and Bind fills every combo from services or fixed tables.
 * Double-clicking a scene row stores it in scene_editingRow, which is the shared state the
 * handlers key on: null makes save insert a new scene, and a row makes save update it and gives
 * the detail save and delete handlers their SCENE_ID. Scene and detail operations go through
 * INotifySet, which is resolved lazily.
 */
using System;
using System.Windows.Forms;
using EVRILIO.Tools;
using VELTALIX.TEC.Framework.Component.Container;
using EVRILIO.Tools.UIHelper;
using C1.Win.C1FlexGrid;
using System.Collections.Generic;
using VELTALIX.TEC.SysBasic;
using EVRILIO.Interface.Common.NotifyManage;
using EVRILIO.Interface.Common.FileUpLoad;
using EVRILIO.UI.Common.Dialog;
using VELTALIX.Framework.Controls;
using System.Data;
using System.Linq;

namespace EVRILIO.UI.Common.NotifyManage
{
	public partial class FrmSysNotyfySet_PA : CYVATRA_BaseForm
	{
		/// <summary>
		/// Backing field for Inst_NotifySet; stays null until the property is first read.
		/// </summary>
		private INotifySet _inst_NotifySet;

		public FrmSysNotyfySet_PA()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Resolves INotifySet from the container on first access and returns the same instance
		/// afterwards.
		/// </summary>
		public INotifySet Inst_NotifySet
		{
			get
			{
				if (_inst_NotifySet == null)
				{
					_inst_NotifySet = ContainerContext.Container.Resolve<INotifySet>();
				}
				return _inst_NotifySet;
			}
		}

		/// <summary>
		/// Builds the filter dictionary from the left-hand query controls and adds only the
		/// criteria that are set. The scene name is wrapped in percent signs, so "abc" is sent as
		/// "%abc%". The service result is read back from the DT_RESULT key as a DataTable.
		/// </summary>
		private DataTable GetSceneSettings()
		{
			IDictionary<string, string> param = DictionaryNew.CreateStringDictionary(false);

			if (txt_SCENE_CODE.Text != string.Empty)
				param.Add("SCENE_CODE", txt_SCENE_CODE.Text.Trim());

			if (txt_SCENE_Name.Text != string.Empty)
				param.Add("ATTRIBUTE1", "%" + txt_SCENE_Name.Text.Trim() + "%");

			// 发送类型
			if (cbSendType.SelectedIndex > 0)
				param.Add("SEND_TYPE", cbSendType.SelectedValue.ToString());
			
			// The module filter is added when an entry after the first is chosen, or when the
			// selected value is non-blank even at index 0.
			if (cbModule.SelectedIndex > 0 || cbModule.SelectedValue.ToString().Trim() != "")
				param.Add("BELONGTO", cbModule.SelectedValue.ToString());

			if (cbEnabled.SelectedIndex > 0)
				param.Add("IS_ENABLE", (cbEnabled.SelectedValue == null) ? string.Empty : cbEnabled.SelectedValue.ToString());

			var outParam = Inst_NotifySet.GetSceneSettings(param);
			return (DataTable)outParam.SafeGet(StaticConstant.DT_RESULT);
		}

		private void Init()
		{
			// The raw code columns (BELONGTO, SEND_TYPE, IS_ENABLE) and SCENE_ID and
			// UPDATE_CONTROL_ID are read back by gridSceneInfo_DoubleClick and btnSave_Click.
			// Their field names must match the columns GetSceneSettings returns.
			gridSceneInfo.NewColumnDefinition()
				.AddColumn("pk", "SCENE_ID", FlexGridTextAlignment.Left, 100, false, false)
				.AddColumn("场景编码", "SCENE_CODE", FlexGridTextAlignment.Left,100, false, true)
				.AddColumn("场景名称", "ATTRIBUTE1", FlexGridTextAlignment.Left, 200, false, true)
				.AddColumn("业务模块", "BELONGTO", FlexGridTextAlignment.Left, 80, false, false)
				.AddColumn("发送类型", "SEND_TYPE", FlexGridTextAlignment.Left, 80, false, false)
				.AddColumn("是否启用", "IS_ENABLE", FlexGridTextAlignment.Left, 100, false, false)
				.AddColumn("业务模块", "BELONGTO_N", FlexGridTextAlignment.CenterCenter, 80, false, true)
				.AddColumn("发送类型", "SEND_TYPE_N", FlexGridTextAlignment.CenterCenter, 80, false, true)
				.AddColumn("是否启用", "IS_ENABLE_N", FlexGridTextAlignment.CenterCenter, 50, false, true)
				.AddColumn("并发控制id", "UPDATE_CONTROL_ID", FlexGridTextAlignment.Left, 100, false, false)
				;
			gridSceneInfo.Bind(null);


			// IS_SELECTED is the checkbox column that btnDelete2_Click scans. BindAlertObject adds
			// it to each fetched table, because the service result does not carry it.
			gridAlertObject.NewColumnDefinition()
				.AddColumn("pk", "SCENE_DETAIL_ID", FlexGridTextAlignment.Left, 100, false, false)
				.AddColumn("选择", "IS_SELECTED", FlexGridTextAlignment.CenterCenter, 80, true, true)
				.AddColumn("收件人", "RECEIVER", FlexGridTextAlignment.Left, 200, false, false)
				.AddColumn("收件人", "RECEIVER_N", FlexGridTextAlignment.Left, 120, false, true)
				.AddColumn("收件类型", "RECEIVER_TYPE_N", FlexGridTextAlignment.CenterCenter, 100, false, true)
				.AddColumn("收件类型", "RECEIVER_TYPE", FlexGridTextAlignment.CenterCenter, 90, false, false)
				.AddColumn("外键", "RECEIVE_OBJ", FlexGridTextAlignment.Left, 100, false, false)
				.AddColumn("是否启用", "IS_ENABLE", FlexGridTextAlignment.Left,100, false, false)
				.AddColumn("是否启用", "IS_ENABLE_N", FlexGridTextAlignment.CenterCenter, 100, false, true)
				.AddColumn("并发控制id", "UPDATE_CONTROL_ID", FlexGridTextAlignment.Left, 100, false, false)
				;
			gridAlertObject.AddCheckBoxCol("IS_SELECTED", true);
			gridAlertObject.Bind(null);
			// Typing the column as bool makes a checked cell's ToString return "True", which the
			// delete loop tests for alongside "1".
			gridAlertObject.Cols["IS_SELECTED"].DataType = typeof(bool);
		}

		/// <summary>
		/// Fills every combo: modules from the file-upload config, fixed send-type, enable and
		/// receiver-type tables, and positions returned by SendInit for the current employee.
		/// </summary>
		private void Bind()
		{
			var inParam = DictionaryNew.CreateObjectDictionary(false);
			IFileUpLoadConfig inst_FileUpLoadConfig = ContainerContext.Container.Resolve<IFileUpLoadConfig>();
			var comboxData = inst_FileUpLoadConfig.InitFormInfo(inParam);
			var dt = (DataTable)comboxData["相关模块"];
			// Keeps only module rows whose CODE is PA. CopyToDataTable throws
			// InvalidOperationException when no row matches.
			dt = dt.Select("CODE='PA'").CopyToDataTable();

			// 查询条件
			BindCombox(cbModule, dt, false, "全部");

			// 右侧模块
			BindCombox(cbModule2, dt, false, "全部");

			// The send-type codes "0", "1" and "2" are what the save stores as SEND_TYPE and what
			// the query sends as its filter.
			var dtSend = new DataTable();
			dtSend.Columns.Add("val");
			dtSend.Columns.Add("text");
			dtSend.Rows.Add(new string[] { "0", "PC消息" });
			dtSend.Rows.Add(new string[] { "1", "短信" });
			dtSend.Rows.Add(new string[] { "2", "邮件" });
			cbSendType.DisplayMember = cbSendType2.DisplayMember = "text";
			cbSendType.ValueMember = cbSendType2.ValueMember = "val";

			BindCombox(cbSendType, dtSend, true, "全部");
			BindCombox(cbSendType2, dtSend, false, "全部");

			var dtEnable = new DataTable();
			dtEnable.Columns.Add("val");
			dtEnable.Columns.Add("text");
			dtEnable.Rows.Add(new string[] { "1", "是" });
			dtEnable.Rows.Add(new string[] { "0", "否" });
			cbEnabled2.DisplayMember = cbEnabled.DisplayMember = "text";
			cbEnabled2.ValueMember = cbEnabled.ValueMember = "val";
			BindCombox(cbEnabled, dtEnable, true, "全部");
			BindCombox(cbEnabled2, dtEnable, false, "全部");

			var dtReceiverType = new DataTable();
			dtReceiverType.Columns.Add("val");
			dtReceiverType.Columns.Add("text");
			dtReceiverType.Rows.Add(new string[] { "0", "用户" });
			dtReceiverType.Rows.Add(new string[] { "1", "岗位" });

			cbRECEIVER_TYPE.ValueMember = "val";
			cbRECEIVER_TYPE.DisplayMember = "text";
			BindCombox(cbRECEIVER_TYPE, dtReceiverType, false, "全部");



			// The position list feeds ddlReceiverPos. Its position_code values become RECEIVER
			// entries when the receiver type is not 用户.
			INotifyManage notifyManageInst = ContainerContext.Container.Resolve<INotifyManage>();
			var queryParam = new Dictionary<string, string>();
			queryParam["EMP_ID"] = UserBusiInfo.EMP_ID;
			var objOut = notifyManageInst.SendInit(queryParam);
			var dtPos = (DataTable)objOut["PositionList"];
			
			ddlReceiverPos.ValueMember = "position_code";
			ddlReceiverPos.DisplayMember = "position_name";
			ddlReceiverPos.DataSource = dtPos;
			// Stays disabled until cbRECEIVER_TYPE_SelectedValueChanged sees a type other than 用户.
			ddlReceiverPos.Enabled = false;
		}

		/// <summary>
		/// Clears the scene edit fields and unlocks the code box, which the double-click handler
		/// locks. It does not clear scene_editingRow; its callers do that separately.
		/// </summary>
		private void ResetRight()
		{
			cbModule2.SelectedIndex = cbSendType2.SelectedIndex = cbEnabled2.SelectedIndex = 0;
			txt_SCENE_CODE2.Text = txt_SCENE_Name2.Text = string.Empty;
			txt_SCENE_CODE2.Enabled = true;
		}

		/// <summary>
		/// Loads the recipient rows whose RECEIVE_OBJ equals the given scene id. Each row gets an
		/// unchecked IS_SELECTED flag before binding.
		/// </summary>
		private void BindAlertObject(string fk_val)
		{
			var inParam = DictionaryNew.CreateStringDictionary(false);
			inParam.Add("RECEIVE_OBJ", fk_val);
			var outParam = Inst_NotifySet.GetSceneSettingsDetail(inParam);
			var dt = (outParam.SafeGet(StaticConstant.DT_RESULT)) as DataTable;
			dt.Columns.Add("IS_SELECTED", typeof(bool));
			foreach (DataRow r in dt.Rows)
			{
				r["IS_SELECTED"] = false;
			}
			gridAlertObject.Bind(dt);
		}

		private void FrmSysNotyfySet_PA_Load(object sender, EventArgs e)
		{
			Init();
			Bind();
		}

		/// <summary>
		/// Clears only the filter controls; the grid keeps its rows until the next query.
		/// </summary>
		private void btn_Reset_Click(object sender, EventArgs e)
		{
			cbModule.SelectedIndex = cbSendType.SelectedIndex = cbEnabled.SelectedIndex = 0;
			txt_SCENE_CODE.Text = txt_SCENE_Name.Text = string.Empty;
		}

		/// <summary>
		/// Loads the double-clicked scene into the edit panel. RowSel values of 0 or below (the
		/// header row or no selection) are ignored.
		/// </summary>
		private void gridSceneInfo_DoubleClick(object sender, EventArgs e)
		{
			var rowIndex = gridSceneInfo.RowSel;

			if (rowIndex <= 0)
				return;
	
			scene_editingRow = gridSceneInfo.Rows[rowIndex];
			txt_SCENE_CODE2.Text = scene_editingRow["SCENE_CODE"].ToString();
			// Locks the code while editing, so the update keeps the scene's existing code;
			// ResetRight unlocks it.
			txt_SCENE_CODE2.Enabled = false;
			txt_SCENE_Name2.Text = scene_editingRow["ATTRIBUTE1"].ToString();
			cbModule2.SelectedValue = scene_editingRow["BELONGTO"].ToString();
			cbEnabled2.SelectedValue = scene_editingRow["IS_ENABLE"].ToString();
			cbSendType2.SelectedValue = scene_editingRow["SEND_TYPE"].ToString();

			BindAlertObject(scene_editingRow["SCENE_ID"].ToString());

			// Clears any half-entered recipient input left over from the previously selected
			// scene.
			btnReset3_Click(null, null);
		}

		/// <summary>
		/// Re-queries the scenes and empties the recipient grid. scene_editingRow is left
		/// unchanged.
		/// </summary>
		private void btn_Query_Click(object sender, EventArgs e)
		{
			var dt_rst = GetSceneSettings();
			gridSceneInfo.Bind(dt_rst);
			gridAlertObject.Bind(null);
		}

		/// <summary>
		/// null means the next save inserts a new scene; otherwise it holds the grid row being
		/// edited.
		/// </summary>
		Row scene_editingRow = null;

		/// <summary>
		/// 添加或编辑场景配置
		/// </summary>
		private void btnSave_Click(object sender, EventArgs e)
		{
			if (string.IsNullOrWhiteSpace(txt_SCENE_CODE2.Text) || string.IsNullOrWhiteSpace(txt_SCENE_Name2.Text))
			{
				CYVATRA_FrmMsgBox.Show("场景编码和场景名称不能为空");
				return;
			}



			var inParam = DictionaryNew.CreateStringDictionary(false);
			inParam.Add("SCENE_CODE", txt_SCENE_CODE2.Text.Trim());
			inParam.Add("ATTRIBUTE1", txt_SCENE_Name2.Text.Trim());
			inParam.Add("SEND_TYPE", cbSendType2.SelectedValue.ToString());
			inParam.Add("BELONGTO", cbModule2.SelectedValue.ToString());
			inParam.Add("IS_ENABLE", cbEnabled2.SelectedValue.ToString());
			inParam.Add("CREATOR", UserBusiInfo.USER_ID);
			inParam.Add("MODIFIER", UserBusiInfo.USER_ID);

			// existInParam and inParam are the same dictionary. In the add path the duplicate
			// check runs without SCENE_ID, and the new Guid is added only afterwards for the
			// insert.
			if (scene_editingRow == null)
			{
				// 添加
				var existInParam = inParam;

				if (Inst_NotifySet.CheckSceneCodeExist(existInParam))
				{
					CYVATRA_FrmMsgBox.Show("场景编码已经存在");
					return;
				}

				inParam.Add("SCENE_ID", Guid.NewGuid().ToString());
				var outParam1 = Inst_NotifySet.InsertSceneSettings(inParam);

				// The operation counts as successful only when the return flag equals "1". On
				// success, edit mode ends and the grid is re-queried.
				if (outParam1[MessageType.消息返回标记].ToString().Equals("1"))
				{
					CYVATRA_FrmMsgBox.Show("操作成功");
					scene_editingRow = null;
					ResetRight();
					btn_Query_Click(null, null);
				}
				else
				{
					CYVATRA_FrmMsgBox.Show("操作失败");
				}
			}
			else
			{
				// 编辑
				var existInParam = inParam;
				// Because the dictionary is shared, this SCENE_ID reaches both the duplicate check
				// and the update.
				existInParam.Add("SCENE_ID", scene_editingRow["SCENE_ID"].ToString());

				if (Inst_NotifySet.CheckSceneCodeExist(existInParam))
				{
					CYVATRA_FrmMsgBox.Show("场景编码已经存在");
					return;
				}

				// Passes the UPDATE_CONTROL_ID read by the last query along with the scene fields
				// to UpdateSceneSettings.
				inParam.Add("UPDATE_CONTROL_ID", scene_editingRow["UPDATE_CONTROL_ID"].ToString());
				var outParam1 = Inst_NotifySet.UpdateSceneSettings(inParam);

				if (outParam1[MessageType.消息返回标记].ToString().Equals("1"))
				{
					CYVATRA_FrmMsgBox.Show("操作成功");
					scene_editingRow = null;
					ResetRight();
					btn_Query_Click(null, null);
				}
				else
				{
					CYVATRA_FrmMsgBox.Show("操作失败");
				}
			}
		}

		/// <summary>
		/// The designer hides this button. btmDelete_Click reuses it to clear the whole right side.
		/// </summary>
		private void btnReset2_Click(object sender, EventArgs e)
		{
			ResetRight();
			scene_editingRow = null;
			gridAlertObject.Bind(null);
		}

		/// <summary>
		/// Set by double-clicking a recipient row and cleared by btnReset3_Click and
		/// btmDelete_Click.
		/// </summary>
		Row alert_editingRow = null;

		private void gridAlertObject_DoubleClick(object sender, EventArgs e)
		{
			var rowIndex = gridAlertObject.RowSel;

			if (rowIndex <= 0)
				return;

			alert_editingRow = gridAlertObject.Rows[rowIndex];
		}

		/// <summary>
		/// Clears the receiver type, the employee picker (both value and text) and the position
		/// list.
		/// </summary>
		private void btnReset3_Click(object sender, EventArgs e)
		{
			cbRECEIVER_TYPE.Reset();
			winReceiver.Value = winReceiver.Text = string.Empty;
			ddlReceiverPos.Text = string.Empty;
			ddlReceiverPos.Reset();

			alert_editingRow = null;
		}

		/// <summary>
		/// Inserts one recipient row per id. The ids come from winReceiver.Value when the type text
		/// is 用户, and from ddlReceiverPos.Values otherwise. For example, a Value of "E1,E2" gives
		/// two inserts, each with its own SCENE_DETAIL_ID, and reports 成功添加2条记录 if both return "1".
		/// </summary>
		private void btnSaveDetail_Click(object sender, EventArgs e)
		{
			if (scene_editingRow == null)
			{
				CYVATRA_FrmMsgBox.Show("请先选择通知信息");
				return;
			}

			var cnt = 0;

			string[] receivers;
			if (string.Equals(cbRECEIVER_TYPE.SelectedText, "用户"))
			{
				// Returns silently when no receiver is chosen; no message is shown.
				if (string.IsNullOrWhiteSpace(winReceiver.Text))
				{
					return;
				}
				receivers = winReceiver.Value.ToString().Split(',');
			}
			else
			{
				if (string.IsNullOrWhiteSpace(ddlReceiverPos.Text))
				{
					return;
				}
				receivers = ddlReceiverPos.Values.Split(',');
			}

			foreach (var receiver in receivers)
			{
				var inParam = DictionaryNew.CreateStringDictionary(false);
				inParam.Add("SCENE_DETAIL_ID", Guid.NewGuid().ToString());
				inParam.Add("RECEIVER", receiver);
				inParam.Add("RECEIVER_TYPE", cbRECEIVER_TYPE.SelectedValue.ToString());
				inParam.Add("RECEIVE_OBJ", scene_editingRow["SCENE_ID"].ToString());
				inParam.Add("CREATOR", UserBusiInfo.USER_ID);
				inParam.Add("MODIFIER", UserBusiInfo.USER_ID);
				inParam.Add("IS_ENABLE", "1");

				var outParam = Inst_NotifySet.InsertSceneSettingsDetail(inParam);
				// A row counts only when the flag object equals the string "1".
				if (object.Equals(outParam.SafeGet(MessageType.消息返回标记), "1"))
					cnt++;
			}

			CYVATRA_FrmMsgBox.Show(string.Format("成功添加{0}条记录", cnt));

			// Reloads the recipient rows for the scene and clears the inputs for the next entry.
			BindAlertObject(scene_editingRow["SCENE_ID"].ToString());

			btnReset3_Click(null, null);
		}
		

		/// <summary>
		/// On OK, the dialog's names go to Text and its ids to Value. btnSaveDetail_Click splits
		/// Value on commas.
		/// </summary>
		private void winReceiver_Click(object sender, EventArgs e)
		{
			var wind = new FrmEmplyoeeSelect("", true, false);
			wind.ShowDialog();
			if (wind.DialogResult == DialogResult.OK)
			{
				winReceiver.Text = wind.selEmpName;
				winReceiver.Value = wind.selEmpID;
			}
		}

		/// <summary>
		/// The designer hides this button. It deletes the current scene after a Yes confirmation
		/// and, on success, clears all edit state and re-queries.
		/// </summary>
		private void btmDelete_Click(object sender, EventArgs e)
		{
			if (scene_editingRow == null)
				return;

			if (CYVATRA_FrmMsgBox.Show("确认要删除吗", "信息提示", CYVATRA_FrmMsgBox.MyButtons.YesNo, CYVATRA_FrmMsgBox.MyIcon.Question) != DialogResult.Yes)
				return;

			var inParam = DictionaryNew.CreateStringDictionary(false);
			inParam.Add("SCENE_ID", scene_editingRow["SCENE_ID"].ToString());
			var outParam = Inst_NotifySet.DeleteSceneSettings(inParam);

			if (object.Equals(outParam.SafeGet(MessageType.消息返回标记), "1"))
			{
				CYVATRA_FrmMsgBox.Show("删除成功");
				btnReset2_Click(null, null);
				scene_editingRow = alert_editingRow = null;
				gridAlertObject.Bind(null);
				btn_Query_Click(null, null);
			}
			else
			{
				CYVATRA_FrmMsgBox.Show("删除失败");
			}
		}

		/// <summary>
		/// Any selection other than 用户, including the reset state, enables the position list and
		/// disables the employee picker.
		/// </summary>
		private void cbRECEIVER_TYPE_SelectedValueChanged(object sender, EventArgs e)
		{
			if (string.Equals(cbRECEIVER_TYPE.SelectedText, "用户"))
			{
				winReceiver.Enabled = true;
				ddlReceiverPos.Enabled = false;
			}
			else
			{
				winReceiver.Enabled = false;
				ddlReceiverPos.Enabled = true;
			}
		}

		/// <summary>
		/// Deletes each checked recipient row after a Yes confirmation. The loop starts at 1 to
		/// skip the header row.
		/// </summary>
		private void btnDelete2_Click(object sender, EventArgs e)
		{
			if (CYVATRA_FrmMsgBox.Show("确认要删除吗", "信息提示", CYVATRA_FrmMsgBox.MyButtons.YesNo, CYVATRA_FrmMsgBox.MyIcon.Question) != DialogResult.Yes)
				return;
			
			var cnt = 0;
			for (var i = 1; i < gridAlertObject.Rows.Count; i++)
			{
				var r = gridAlertObject.Rows[i];
				if (r["IS_SELECTED"].ToString().Equals("True") ||
					r["IS_SELECTED"].ToString().Equals("1"))
				{
					var inParam = DictionaryNew.CreateStringDictionary(false);
					inParam.Add("SCENE_DETAIL_ID", r["SCENE_DETAIL_ID"].ToString());
					var outParam = Inst_NotifySet.DeleteSceneSettingsDetail(inParam);
					if (outParam.SafeGet(MessageType.消息返回标记).ToString().Equals("1"))
						cnt++;
				}
			}

			// When nothing is deleted, no message is shown and the grid is not reloaded, so
			// checked rows stay as they were.
			if (cnt > 0)
			{
				CYVATRA_FrmMsgBox.Show(string.Format("成功删除{0}条数据", cnt));
				BindAlertObject(scene_editingRow["SCENE_ID"].ToString());
			}
					
		}
	}
}
