/*
 * Lets a user query, add, edit and delete notification scenarios and attach or remove their
 * recipients, with every read and write going through the INotifySet service taken from the
 * container. The left query panel turns its inputs into a string dictionary, the service answers
 * with a DataTable under StaticConstant.DT_RESULT, and that table is bound to the scene grid.
 * Double-clicking a scene row copies it into the right-hand edit panel, keeps it in
 * scene_editingRow and loads that scene's recipients into the second grid. Save, delete and the
 * recipient actions all read scene_editingRow: null makes Save insert a new scene, and recipients
 * can only be added once a scene is open. Every write is judged by the string "1" under
 * MessageType.消息返回标记; scene writes then clear the edit panel and re-run the query, and recipient
 * writes reload the recipient grid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using VELTALIX.Framework.Controls;
using EVRILIO.Interface.Common.NotifyManage;
using EVRILIO.Interface.Vehicle;
using EVRILIO.Tools;
using EVRILIO.Tools.UIHelper;
using VELTALIX.TEC.Framework.Component.Container;
using EVRILIO.Interface.Common.BaseData;
using EVRILIO.Interface.Common.FileUpLoad;
using EVRILIO.UI.Common.Dialog;

namespace EVRILIO.UI.Common.NotifyManage
{
    /// <summary>
    /// Settings form for notification scenarios: the left half queries and lists scenarios, the
    /// right half edits one scenario and its recipients. scene_editingRow being null means "adding
    /// a new scenario"; non-null means "editing that row".
    /// </summary>
    public class FrmSysNotyfySet : CYVATRA_BaseForm
    {
        //场景编辑行
        C1.Win.C1FlexGrid.Row scene_editingRow = null;
        //通知信息编辑行
        C1.Win.C1FlexGrid.Row alert_editingRow = null;

        /// <summary>
        /// The constructor only builds the controls; no data is loaded and no service is resolved
        /// until the Load handler runs.
        /// </summary>
        public FrmSysNotyfySet()
        {
            InitializeComponent();
        }

        #region InstanceSetting
        /// <summary>
        /// Resolved from the container on first use of Inst_NotifySet and then reused for the life
        /// of the form.
        /// </summary>
        private INotifySet _inst_NotifySet;
        public INotifySet Inst_NotifySet
        {
            get
            {
                if (this._inst_NotifySet == null)
                {
                    // The container is asked only while the field is still null, so every later
                    // call in this form reuses the same INotifySet instance.
                    _inst_NotifySet = ContainerContext.Container.Resolve<INotifySet>();
                }
                return _inst_NotifySet;
            }
        }
        #endregion

        #region 查询
        /// <summary>
        /// 业务逻辑查询
        /// </summary>
        private DataTable GetSceneSettings()
        {
            //获得查询参数集合
            IDictionary<string, string> queryParams = EVRILIO.Tools.UIHelper.DictionaryNew.CreateStringDictionary();

            //场景编码
            if (this.txt_SCENE_CODE.Text != string.Empty)
                queryParams.Add("SCENE_CODE", this.txt_SCENE_CODE.Text.Trim());
            //场景名称
            if (this.txt_SCENE_Name.Text != string.Empty)
                queryParams.Add("ATTRIBUTE1", "%"+this.txt_SCENE_Name.Text.Trim()+"%");
            //发送类型
            if (this.cbSendType.SelectedIndex>0)
                queryParams.Add("SEND_TYPE", this.cbSendType.SelectedValue.ToString());
            //模块
            if (this.cbModule.SelectedIndex >0||this.cbModule.SelectedValue.ToString().Trim() != "")
                queryParams.Add("BELONGTO", this.cbModule.SelectedValue.ToString());
            //是否启用
            if (this.cbEnabled.SelectedIndex > 0)
                queryParams.Add("IS_ENABLE", this.cbEnabled.SelectedValue == null ? string.Empty:this.cbEnabled.SelectedValue.ToString());

            //根据查询参数获得数据信息
            IDictionary<string, object> result = Inst_NotifySet.GetSceneSettings(queryParams);
            //获得数据集合
            return result.SafeGet(StaticConstant.DT_RESULT) as DataTable;
        }

        /// <summary>
        /// 初始化GRID列
        /// </summary>
        private void Init()
        {
            // Each code column (BELONGTO, SEND_TYPE, IS_ENABLE) has a display twin ending in _N;
            // the code columns are the ones read back when a row is edited.
            FlexGridColumnDefinition columndefinitionGridSceneInfo = gridSceneInfo.NewColumnDefinition();
            // Every column carries false as its fifth flag here; the last flag is false for
            // SCENE_ID, the three code columns and UPDATE_CONTROL_ID, and true for SCENE_CODE,
            // ATTRIBUTE1 and the _N display twins.
            columndefinitionGridSceneInfo.AddColumn("pk", "SCENE_ID", FlexGridTextAlignment.LeftCenter, 100, false, false).AddColumn("场景编码", "SCENE_CODE", FlexGridTextAlignment.LeftCenter, 100, false, true).AddColumn("场景名称", "ATTRIBUTE1", FlexGridTextAlignment.LeftCenter, 200, false, true).AddColumn("业务模块", "BELONGTO", FlexGridTextAlignment.LeftCenter, 80, false, false).AddColumn("发送类型", "SEND_TYPE", FlexGridTextAlignment.LeftCenter, 80, false, false).AddColumn("是否启用", "IS_ENABLE", FlexGridTextAlignment.LeftCenter, 100, false, false).AddColumn("业务模块", "BELONGTO_N", FlexGridTextAlignment.CenterCenter, 80, false, true).AddColumn("发送类型", "SEND_TYPE_N", FlexGridTextAlignment.CenterCenter, 80, false, true).AddColumn("是否启用", "IS_ENABLE_N", FlexGridTextAlignment.CenterCenter, 50, false, true).AddColumn("并发控制id", "UPDATE_CONTROL_ID", FlexGridTextAlignment.LeftCenter, 100, false, false);
            // Binding null leaves the grid with its defined columns and no data rows until the
            // first query.
            gridSceneInfo.Bind(null);

            // IS_SELECTED is the only editable column; btnDelete2_Click reads it to find the
            // recipients to delete.
            FlexGridColumnDefinition columndefinitionGridAlertObject = gridAlertObject.NewColumnDefinition();
            // RECEIVER and RECEIVER_TYPE hold the stored codes, while RECEIVER_N and
            // RECEIVER_TYPE_N are the text shown to the user; RECEIVE_OBJ holds the owning
            // SCENE_ID.
            columndefinitionGridAlertObject.AddColumn("pk", "SCENE_DETAIL_ID", FlexGridTextAlignment.LeftCenter, 100, false, false).AddColumn("选择", "IS_SELECTED", FlexGridTextAlignment.CenterCenter, 80, true, true).AddColumn("收件人", "RECEIVER", FlexGridTextAlignment.LeftCenter, 200, false, false).AddColumn("收件人", "RECEIVER_N", FlexGridTextAlignment.LeftCenter, 120, false, true).AddColumn("收件类型", "RECEIVER_TYPE_N", FlexGridTextAlignment.CenterCenter, 100, false, true).AddColumn("收件类型", "RECEIVER_TYPE", FlexGridTextAlignment.CenterCenter, 90, false, false).AddColumn("外键", "RECEIVE_OBJ", FlexGridTextAlignment.LeftCenter, 100, false, false).AddColumn("是否启用", "IS_ENABLE", FlexGridTextAlignment.LeftCenter, 100, false, false).AddColumn("是否启用", "IS_ENABLE_N", FlexGridTextAlignment.CenterCenter, 100, false, true).AddColumn("并发控制id", "UPDATE_CONTROL_ID", FlexGridTextAlignment.LeftCenter, 100, false, false);
            // The check box column is registered before Bind so that the empty grid already shows
            // it.
            gridAlertObject.AddCheckBoxCol("IS_SELECTED", true);
            gridAlertObject.Bind(null);
            // The column is forced to bool after binding so the check box reads and writes
            // true/false.
            gridAlertObject.Cols["IS_SELECTED"].DataType = typeof(bool);
        }

        /// <summary>
        /// 下拉框绑定
        /// </summary>
        private void Bind()
        {
            // An empty object dictionary is passed, so InitFormInfo returns its default form data.
            IDictionary<string, object> dicQuery = EVRILIO.Tools.UIHelper.DictionaryNew.CreateObjectDictionary();
            IFileUpLoadConfig inst_IFileUpLoadConfig = ContainerContext.Container.Resolve<IFileUpLoadConfig>();
            IDictionary<string, object> dic = inst_IFileUpLoadConfig.InitFormInfo(dicQuery);
            // Only the "相关模块" entry of that reply is used, and the same table feeds both the query
            // and the edit module combos.
            DataTable dtModule = (DataTable)dic["相关模块"];
            // The query combos get the "全部" entry, the edit combos do not, so every edit combo
            // value is a real code.
            BindCombox(cbModule, dtModule, true, "全部");
            BindCombox(cbModule2, dtModule, false, "全部");

            // Send type codes stored in SEND_TYPE: "0" PC message, "1" SMS, "2" e-mail.
            DataTable dtSendType = new DataTable();
            dtSendType.Columns.Add("val");
            dtSendType.Columns.Add("text");
            dtSendType.Rows.Add(new string[] { "0", "PC消息" });
            dtSendType.Rows.Add(new string[] { "1", "短信" });
            dtSendType.Rows.Add(new string[] { "2", "邮件" });
            // Value and display members are set before BindCombox so both send type combos show
            // the text and return the val code.
            cbSendType.ValueMember = cbSendType2.ValueMember = "val";
            cbSendType.DisplayMember = cbSendType2.DisplayMember = "text";
            BindCombox(cbSendType, dtSendType, true, "全部");
            BindCombox(cbSendType2, dtSendType, false, "全部");

            // Enabled codes stored in IS_ENABLE: "1" yes, "0" no.
            DataTable dtEnable = new DataTable();
            dtEnable.Columns.Add("val");
            dtEnable.Columns.Add("text");
            dtEnable.Rows.Add(new string[] { "1", "是" });
            dtEnable.Rows.Add(new string[] { "0", "否" });
            cbEnabled.ValueMember = cbEnabled2.ValueMember = "val";
            cbEnabled2.DisplayMember = cbEnabled2.DisplayMember = "text";
            BindCombox(cbEnabled, dtEnable, true, "全部");
            BindCombox(cbEnabled2, dtEnable, false, "全部");

            // Receiver type codes stored in RECEIVER_TYPE: "0" user, "1" position.
            // btnSaveDetail_Click and cbRECEIVER_TYPE_SelectedValueChanged tell them apart by the
            // display text "用户", so renaming that text changes their behaviour.
            DataTable dt = new DataTable();
            dt.Columns.Add("val");
            dt.Columns.Add("text");
            dt.Rows.Add(new string[] { "0", "用户" });
            dt.Rows.Add(new string[] { "1", "岗位" });
            cbRECEIVER_TYPE.ValueMember = "val";
            cbRECEIVER_TYPE.DisplayMember = "text";
            BindCombox(cbRECEIVER_TYPE, dt, false, "全部");

            // Positions for the recipient list come from a separate INotifyManage service, looked
            // up for the signed-in employee's EMP_ID.
            INotifyManage Inst_INotifyManage = ContainerContext.Container.Resolve<INotifyManage>();
            IDictionary<string, string> queryParams = new Dictionary<string, string>();
            queryParams["EMP_ID"] = UserBusiInfo.EMP_ID;
            IDictionary<string, object> DataSourceSend = Inst_INotifyManage.SendInit(queryParams);
            // The "PositionList" table is cast directly, so the reply must hold a DataTable under
            // that key.
            DataTable dtPosition = (DataTable)DataSourceSend["PositionList"];
            // These replace the sKey and sValue members set in InitializeComponent, so the list
            // returns position_code values and shows position_name.
            ddlReceiverPos.ValueMember = "position_code";
            ddlReceiverPos.DisplayMember = "position_name";
            ddlReceiverPos.DataSource = dtPosition;
            // Stays disabled until a receiver type other than "用户" is picked; see
            // cbRECEIVER_TYPE_SelectedValueChanged.
            ddlReceiverPos.Enabled = false;
        }
        #endregion

        #region 通用处理
        /// <summary>
        /// 重置Right
        /// </summary>
        private void ResetRight()
        {
            // Only the edit panel is cleared; scene_editingRow is left as it is, so callers that
            // leave edit mode must null it themselves, as btnReset2_Click and btnSave_Click do.
            txt_SCENE_CODE2.Text = txt_SCENE_Name2.Text = string.Empty;
            // Re-enables the code box, which is locked while an existing scenario is being edited.
            txt_SCENE_CODE2.Enabled = true;
            // The edit combos have no "全部" entry, so index 0 is the first real row of each table.
            cbEnabled2.SelectedIndex = cbModule2.SelectedIndex = cbSendType2.SelectedIndex = 0;
        }
        /// <summary>
        /// 绑定收件对象
        /// </summary>
        /// <param name="fk_val"></param>
        private void BindAlertObject(string fk_val)
        {
            // Recipients are linked to their scenario by RECEIVE_OBJ = SCENE_ID.
            IDictionary<string, string> queryparams = EVRILIO.Tools.UIHelper.DictionaryNew.CreateStringDictionary();
            // The scene ID string is passed as given; callers take it from the SCENE_ID cell of
            // scene_editingRow.
            queryparams.Add("RECEIVE_OBJ", fk_val);

            // The reply is unpacked the same way as the scene query: the DataTable under
            // DT_RESULT.
            IDictionary<string, object> datasource = Inst_NotifySet.GetSceneSettingsDetail(queryparams);
            DataTable dtResult = datasource.SafeGet(StaticConstant.DT_RESULT) as DataTable;

            // The service result has no selection column, so one is added and every row starts
            // unticked; the grid's check box column binds to it.
            dtResult.Columns.Add("IS_SELECTED", typeof(bool));
            foreach (DataRow row in dtResult.Rows)
            {
                row["IS_SELECTED"] = false;
            }
            // Binding the new table replaces whatever recipients were shown for a previous scene.
            gridAlertObject.Bind(dtResult);
        }
        #endregion

        #region 事件

        /// <summary>
        /// 窗体加载
        /// </summary>
        private void FrmSysNotyfySet_Load(object sender, EventArgs e)
        {
            // Columns must be defined before Bind fills the combos and any data reaches the grids.
            Init();
            Bind();
        }

        /// <summary>
        /// 查询重置
        /// </summary>
        private void btn_Reset_Click(object sender, EventArgs e)
        {
            // Only the query inputs are cleared; the scene grid keeps its rows until the next
            // query.
            this.txt_SCENE_CODE.Text = this.txt_SCENE_Name.Text = string.Empty;
            // Index 0 is the "全部" entry added to each query combo in Bind.
            this.cbEnabled.SelectedIndex = this.cbSendType.SelectedIndex = this.cbModule.SelectedIndex = 0;
        }

        #region Right
        /// <summary>
        /// 场景双击
        /// </summary>
        private void gridSceneInfo_DoubleClick(object sender, EventArgs e)
        {
            // Row 0 is the grid header, so a double click on it or with no selection does nothing.
            int index = gridSceneInfo.RowSel;
            if (index <= 0)
                return;

            // The Row object is kept rather than copied, so later reads of SCENE_ID and
            // UPDATE_CONTROL_ID come from this grid row until the grid is rebound.
            scene_editingRow = gridSceneInfo.Rows[index];

            this.txt_SCENE_CODE2.Text = scene_editingRow["SCENE_CODE"].ToString();
            // The code is locked while editing, so an update keeps the scenario's code.
            this.txt_SCENE_CODE2.Enabled = false;
            this.txt_SCENE_Name2.Text = scene_editingRow["ATTRIBUTE1"].ToString();
            // The code columns, not the _N twins, are used because the edit combos match on val;
            // e.g. SEND_TYPE "2" selects 邮件 and IS_ENABLE "0" selects 否.
            this.cbModule2.SelectedValue = scene_editingRow["BELONGTO"].ToString();
            this.cbEnabled2.SelectedValue = scene_editingRow["IS_ENABLE"].ToString();
            this.cbSendType2.SelectedValue = scene_editingRow["SEND_TYPE"].ToString();

            // Loads this scenario's recipients and clears the recipient input boxes, so an unsaved
            // pick from another scenario is not added here.
            this.BindAlertObject(scene_editingRow["SCENE_ID"].ToString());

            btnReset3_Click(null,null);
        }

        /// <summary>
        /// 查询场景信息
        /// </summary>
        private void btn_Query_Click(object sender, EventArgs e)
        {
            // The query reads the left panel as it stands, so after a save the refreshed list
            // still follows the current filters.
            DataTable dt = GetSceneSettings();
            // Binding replaces the grid rows; a scene row held in scene_editingRow from the
            // earlier data is not cleared here.
            gridSceneInfo.Bind(dt);

            // The recipient grid is emptied on every query.
            gridAlertObject.Bind(null);
        }

        /// <summary>
        /// 保存场景信息
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            // Both values are read untrimmed for the blank check and trimmed only when added to
            // the parameters.
            string SCENE_CODE = this.txt_SCENE_CODE2.Text;
            string ATTRIBUTE1 = this.txt_SCENE_Name2.Text;

            // A code of only spaces counts as blank, e.g. "   " stops here with the message.
            if (string.IsNullOrWhiteSpace(SCENE_CODE) || string.IsNullOrWhiteSpace(ATTRIBUTE1))
            {
                CYVATRA_FrmMsgBox.Show("场景编码和场景名称不能为空", "信息提示", "");
                return;
            }

            // These come from the edit combos, which hold only real codes; the trimmed text boxes
            // are capped at 10 and 20 characters by their MaxLength.
            string SEND_TYPE = this.cbSendType2.SelectedValue.ToString();
            string BELONGTO = this.cbModule2.SelectedValue.ToString();
            string IS_ENABLE = this.cbEnabled2.SelectedValue.ToString();

            IDictionary<string, string> InsertParams = EVRILIO.Tools.UIHelper.DictionaryNew.CreateStringDictionary();
            InsertParams.Add("SCENE_CODE", SCENE_CODE.Trim());
            InsertParams.Add("ATTRIBUTE1", ATTRIBUTE1.Trim());
            InsertParams.Add("SEND_TYPE", SEND_TYPE);
            InsertParams.Add("BELONGTO", BELONGTO);
            InsertParams.Add("IS_ENABLE", IS_ENABLE);
            // Both CREATOR and MODIFIER are set to the current user on insert and on update alike.
            InsertParams.Add("CREATOR", EVRILIO.Tools.UserBusiInfo.USER_ID);
            InsertParams.Add("MODIFIER", EVRILIO.Tools.UserBusiInfo.USER_ID);

            IDictionary<string, object> InsertResult;
            // A new scenario gets a fresh GUID as SCENE_ID. The code-exists check runs before the
            // ID is added to the parameters.
            if (scene_editingRow == null)//添加
            {
                //验证场景编码 SCENE_CODE
                if (Inst_NotifySet.CheckSceneCodeExist(InsertParams))
                {
                    CYVATRA_FrmMsgBox.Show("场景编码已经存在", "信息提示", "");
                    return;
                }
                // Guid.ToString() gives the 36-character hyphenated form, which becomes the new
                // scene's SCENE_ID.
                InsertParams.Add("SCENE_ID", Guid.NewGuid().ToString());
                InsertResult = Inst_NotifySet.InsertSceneSettings(InsertParams);
            }
            else//更新
            {
                // On update SCENE_ID is in the parameters when the code-exists check runs, and
                // UPDATE_CONTROL_ID from the loaded row is sent with the update.
                InsertParams.Add("SCENE_ID", scene_editingRow["SCENE_ID"].ToString());

                //验证场景编码 SCENE_CODE
                if (Inst_NotifySet.CheckSceneCodeExist(InsertParams))
                {
                    CYVATRA_FrmMsgBox.Show("场景编码已经存在", "信息提示", "");
                    return;
                }

                // The UPDATE_CONTROL_ID value comes from the row as loaded by the last query, so
                // it reflects the data at that time.
                InsertParams.Add("UPDATE_CONTROL_ID", scene_editingRow["UPDATE_CONTROL_ID"].ToString());
                InsertResult = Inst_NotifySet.UpdateSceneSettings(InsertParams);
            }

            // The service reports success as the string "1" under 消息返回标记; anything else is shown
            // as failure.
            if (InsertResult[MessageType.消息返回标记].ToString().Equals("1"))
            {
                // Success clears the edit state and refreshes the list; on failure the inputs are
                // left filled so the user can retry.
                CYVATRA_FrmMsgBox.Show("操作成功", "信息提示", "");
                // Cleared before the reset and re-query, so the next save is treated as an add.
                scene_editingRow = null;
                ResetRight();
                // Passing nulls is fine because btn_Query_Click ignores its arguments; it also
                // empties the recipient grid.
                btn_Query_Click(null, null);
            }
            else
            {
                // The failure path keeps scene_editingRow, so a retried save stays an update.
                CYVATRA_FrmMsgBox.Show("操作失败", "信息提示", "");
            }
        }
        /// <summary>
        /// 重置场景信息
        /// </summary>
        private void btnReset2_Click(object sender, EventArgs e)
        {
            // After this the next save inserts a new scene, since scene_editingRow is null.
            ResetRight();
            scene_editingRow = null;
        }
        #endregion

        #region Button
        /// <summary>
        /// 收件对象双击
        /// </summary>
        private void gridAlertObject_DoubleClick(object sender, EventArgs e)
        {
            // Row 0 is the header. The row is only remembered here; the reset below clears it.
            int index = gridAlertObject.RowSel;
            if (index <= 0)
                return;

            // The selected recipient row is kept but no other handler here reads it.
            alert_editingRow = gridAlertObject.Rows[index];
        }

        /// <summary>
        /// 重置收件对象
        /// </summary>
        private void btnReset3_Click(object sender, EventArgs e)
        {
            // Resetting the type combo, the picker and the position list returns the recipient
            // inputs to their starting state; alert_editingRow is dropped as well.
            cbRECEIVER_TYPE.Reset();
            // Both the ID list in Value and the names in Text are cleared, since
            // btnSaveDetail_Click reads both.
            this.winReceiver.Value = this.winReceiver.Text = string.Empty;
            this.ddlReceiverPos.Text = string.Empty;
            this.ddlReceiverPos.Reset();
            alert_editingRow = null;
        }

        /// <summary>
        /// 保存明细
        /// </summary>
        private void btnSaveDetail_Click(object sender, EventArgs e)
        {
            // Recipients need a saved scenario to attach to, which is the row picked by double
            // click.
            if (scene_editingRow == null)
            {
                // The user is told to pick a scene first and nothing is sent.
                CYVATRA_FrmMsgBox.Show("请先选择通知信息", "信息提示", "");
                return;
            }

            // i counts only inserts that the service confirmed.
            int i = 0;
            IDictionary<string, string> detailParams;
            IDictionary<string, object> InsertResult;
            string[] receivers;
            // Employee picks hold comma-separated IDs in winReceiver.Value and names in Text;
            // position picks come from Values. Either way one row is inserted per entry, e.g.
            // "E1,E2,E3" gives three rows.
            if (string.Equals(cbRECEIVER_TYPE.SelectedText, "用户"))
            {
                // An empty picker ends the method silently, with no message.
                if (string.IsNullOrWhiteSpace(winReceiver.Text))
                    return;

                // Value is converted to a string before splitting, so it must not be null when
                // Text is filled.
                receivers = winReceiver.Value.ToString().Split(',');
            }
            else
            {
                if (string.IsNullOrWhiteSpace(ddlReceiverPos.Text))
                    return;

                // Values is split the same way, e.g. "P1,P2" gives two rows.
                receivers = ddlReceiverPos.Values.Split(',');
            }
            // Entries are sent exactly as split, with no comparison against recipient rows already
            // shown in the grid.
            foreach (string receiver in receivers)
            {
                detailParams = EVRILIO.Tools.UIHelper.DictionaryNew.CreateStringDictionary();
                // Each recipient row gets its own GUID and is created enabled.
                detailParams.Add("SCENE_DETAIL_ID", Guid.NewGuid().ToString());
                detailParams.Add("RECEIVER", receiver);
                // The stored receiver type is the combo's val code, "0" for 用户 or "1" for 岗位.
                detailParams.Add("RECEIVER_TYPE", cbRECEIVER_TYPE.SelectedValue.ToString());
                // RECEIVE_OBJ links each new recipient to the open scene, matching the key
                // BindAlertObject queries by.
                detailParams.Add("RECEIVE_OBJ", scene_editingRow["SCENE_ID"].ToString());
                detailParams.Add("CREATOR", EVRILIO.Tools.UserBusiInfo.USER_ID);
                detailParams.Add("MODIFIER", EVRILIO.Tools.UserBusiInfo.USER_ID);
                detailParams.Add("IS_ENABLE", "1");

                // One service call per entry means a failure on one entry does not stop the rest.
                InsertResult = Inst_NotifySet.InsertSceneSettingsDetail(detailParams);
                // Only inserts that return "1" are counted, so the message shows how many of the
                // entries were actually added.
                if (System.Object.Equals(InsertResult.SafeGet(EVRILIO.Tools.MessageType.消息返回标记), "1"))
                    i++;
            }

            // E.g. three entries with two confirmed inserts shows "成功添加2条记录"; the message is shown
            // even when i is 0.
            CYVATRA_FrmMsgBox.Show(string.Format("成功添加{0}条记录", i), "信息提示", "");
            // The grid is reloaded after every attempt so it shows the rows that actually exist.
            this.BindAlertObject(scene_editingRow["SCENE_ID"].ToString());
            btnReset3_Click(null, null);
        }

        /// <summary>
        /// Opens the employee picker; Text receives the names and Value the IDs that
        /// btnSaveDetail_Click splits on commas.
        /// </summary>
        private void winReceiver_Click(object sender, EventArgs e)
        {
            // The picker is modal; its results are read only when it closes with OK.
            FrmEmplyoeeSelect selectForm = new FrmEmplyoeeSelect("", true, false);
            selectForm.ShowDialog();
            if (selectForm.DialogResult == DialogResult.OK)
            {
                // Text gets the names for display and Value the IDs that btnSaveDetail_Click
                // splits.
                this.winReceiver.Text = selectForm.selEmpName;
                this.winReceiver.Value = selectForm.selEmpID;
            }
        }

        /// <summary>
        /// 删除通知
        /// </summary>
        private void btmDelete_Click(object sender, EventArgs e)
        {
            // Works only on a scenario opened by double click; the user must confirm before
            // anything is deleted.
            if (scene_editingRow == null)
                return;

            // Any answer other than Yes leaves everything unchanged.
            if (CYVATRA_FrmMsgBox.Show("确认要删除吗", "信息提示", CYVATRA_FrmMsgBox.MyButtons.YesNo, CYVATRA_FrmMsgBox.MyIcon.Question, "") != DialogResult.Yes)
                return;

            IDictionary<string, string> delParam = EVRILIO.Tools.UIHelper.DictionaryNew.CreateStringDictionary();
            // Only the scene ID is sent; the form does not delete the recipient rows itself.
            delParam.Add("SCENE_ID", scene_editingRow["SCENE_ID"].ToString());

            // The reply is read with SafeGet and compared as an object to "1".
            IDictionary<string, object> result = Inst_NotifySet.DeleteSceneSettings(delParam);
            if (System.Object.Equals(result.SafeGet(EVRILIO.Tools.MessageType.消息返回标记), "1"))
            {
                CYVATRA_FrmMsgBox.Show("删除成功", "信息提示", "");
                // This clears the edit panel and nulls scene_editingRow before the grids are
                // refreshed.
                btnReset2_Click(null, null);

                // Both editing rows are dropped and the recipient grid emptied, since the deleted
                // scenario's rows are no longer shown.
                scene_editingRow = alert_editingRow = null;
                // The recipient grid is emptied here and again by the query that follows.
                gridAlertObject.Bind(null);
                btn_Query_Click(null, null);
            }
            else
            {
                // On failure the scene stays open in the edit panel.
                CYVATRA_FrmMsgBox.Show("删除失败", "信息提示", "");
            }
        }

        /// <summary>
        /// 收件类型改变
        /// </summary>
        private void cbRECEIVER_TYPE_SelectedValueChanged(object sender, EventArgs e)
        {
            // Only one recipient input is active at a time: the employee picker for "用户", the
            // position list otherwise.
            winReceiver.Enabled = string.Equals(cbRECEIVER_TYPE.SelectedText, "用户");
            // The position list is enabled exactly when the picker is disabled, so both never take
            // input at once.
            ddlReceiverPos.Enabled = !winReceiver.Enabled;
        }

        /// <summary>
        /// 删除明细
        /// </summary>
        private void btnDelete2_Click(object sender, EventArgs e)
        {
            // The question is asked before the rows are checked, so confirming with nothing ticked
            // simply ends with no message.
            if (CYVATRA_FrmMsgBox.Show("确认要删除吗", "信息提示", CYVATRA_FrmMsgBox.MyButtons.YesNo, CYVATRA_FrmMsgBox.MyIcon.Question, "") != DialogResult.Yes)
                return;

            int i = 0;
            // Starts at 1 to skip the header row. A ticked cell can read "True" or "1", so both
            // count as selected.
            for (int K = 1; K < gridAlertObject.Rows.Count; K++)
            {
                // Rows are read through the grid, so the ticks the user set in the check box
                // column are what decide deletion.
                C1.Win.C1FlexGrid.Row row = gridAlertObject.Rows[K];
                if (row["IS_SELECTED"].ToString().Equals("True") || row["IS_SELECTED"].ToString().Equals("1"))
                {
                    IDictionary<string, string> delParam = EVRILIO.Tools.UIHelper.DictionaryNew.CreateStringDictionary();
                    // Each recipient is deleted by its own SCENE_DETAIL_ID.
                    delParam.Add("SCENE_DETAIL_ID", row["SCENE_DETAIL_ID"].ToString());

                    // The loop keeps going after a failed delete, so the rest of the ticked rows
                    // are still tried.
                    IDictionary<string, object> result = Inst_NotifySet.DeleteSceneSettingsDetail(delParam);
                    // Each ticked recipient is deleted with its own call; i counts only those the
                    // service reports as "1".
                    if (System.Object.Equals(result.SafeGet(EVRILIO.Tools.MessageType.消息返回标记).ToString(), "1"))
                        i++;
                }
            }
            // The grid is reloaded only when something was deleted, and only while a scenario is
            // open.
            if (i > 0)
            {
                // E.g. four ticked rows with three confirmed deletes shows "成功删除3条数据".
                CYVATRA_FrmMsgBox.Show(string.Format("成功删除{0}条数据", i), "信息提示", "");
                if (scene_editingRow != null)
                    this.BindAlertObject(scene_editingRow["SCENE_ID"].ToString());
            }
        }
        #endregion

        #endregion

        #region Windows 窗体设计器生成的代码

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The combos and the receiver picker were created with this.components, so disposing that
        /// container releases them together with the form.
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
        /// Builds the split layout: the left panel holds the query group above the scene grid, and
        /// the right panel holds the scene edit group above the recipient group with its type
        /// combo, receiver picker, position list and buttons. It also wires the grid double clicks,
        /// every button click, the picker click, the receiver type change and the form Load event.
        /// Layout is suspended while controls are added and resumed at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmSysNotyfySet));
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting1 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting2 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting3 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting4 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting5 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting6 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting7 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting8 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting9 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting10 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting11 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting12 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting13 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting14 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting15 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting16 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting17 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting18 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting19 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting20 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting21 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting22 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting23 = new VELTALIX.Framework.Controls.EapControlSetting();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.lyGroupBox2 = new VELTALIX.Framework.Controls.LYGroupBox();
            this.gridSceneInfo = new VELTALIX.Framework.Controls.LYFlexGrid();
            this.gbQuery = new VELTALIX.Framework.Controls.LYGroupBox();
            this.lyPanel1 = new VELTALIX.Framework.Controls.LYPanel();
            this.btn_Query = new VELTALIX.Framework.Controls.LYButton();
            this.btn_Reset = new VELTALIX.Framework.Controls.LYButton();
            this.lyTable1 = new VELTALIX.Framework.Controls.LYTable();
            this.cbSendType = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.lyLabel9 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel7 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel2 = new VELTALIX.Framework.Controls.LYLabel();
            this.txt_SCENE_CODE = new VELTALIX.Framework.Controls.LYTextBox2();
            this.txt_SCENE_Name = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyLabel3 = new VELTALIX.Framework.Controls.LYLabel();
            this.cbModule = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.lyLabel1 = new VELTALIX.Framework.Controls.LYLabel();
            this.cbEnabled = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.lyGroupBox3 = new VELTALIX.Framework.Controls.LYGroupBox();
            this.lyPanel3 = new VELTALIX.Framework.Controls.LYPanel();
            this.btnDelete2 = new VELTALIX.Framework.Controls.LYButton();
            this.btnReset3 = new VELTALIX.Framework.Controls.LYButton();
            this.btnSaveDetail = new VELTALIX.Framework.Controls.LYButton();
            this.lyTable6 = new VELTALIX.Framework.Controls.LYTable();
            this.ddlReceiverPos = new VELTALIX.Framework.Controls.LYDropDownList2();
            this.lyLabel12 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyTable5 = new VELTALIX.Framework.Controls.LYTable();
            this.winReceiver = new VELTALIX.Framework.Controls.LYSelectWindow(this.components);
            this.lyLabel14 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyTable4 = new VELTALIX.Framework.Controls.LYTable();
            this.txt = new VELTALIX.Framework.Controls.LYLabel();
            this.cbRECEIVER_TYPE = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.gridAlertObject = new VELTALIX.Framework.Controls.LYFlexGrid();
            this.gbMainTain = new VELTALIX.Framework.Controls.LYGroupBox();
            this.lyPanel2 = new VELTALIX.Framework.Controls.LYPanel();
            this.btmDelete = new VELTALIX.Framework.Controls.LYButton();
            this.btnSave = new VELTALIX.Framework.Controls.LYButton();
            this.btnReset2 = new VELTALIX.Framework.Controls.LYButton();
            this.lyTable3 = new VELTALIX.Framework.Controls.LYTable();
            this.cbSendType2 = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.lyLabel10 = new VELTALIX.Framework.Controls.LYLabel();
            this.txt_SCENE_Name2 = new VELTALIX.Framework.Controls.LYTextBox2();
            this.txt_SCENE_CODE2 = new VELTALIX.Framework.Controls.LYTextBox2();
            this.cbModule2 = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.lyLabel6 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel5 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel4 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel8 = new VELTALIX.Framework.Controls.LYLabel();
            this.cbEnabled2 = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.lyTextBox21 = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyTextBox22 = new VELTALIX.Framework.Controls.LYTextBox2();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.lyGroupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridSceneInfo)).BeginInit();
            this.gbQuery.SuspendLayout();
            this.lyPanel1.SuspendLayout();
            this.lyTable1.SuspendLayout();
            this.lyGroupBox3.SuspendLayout();
            this.lyPanel3.SuspendLayout();
            this.lyTable6.SuspendLayout();
            this.lyTable5.SuspendLayout();
            this.lyTable4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridAlertObject)).BeginInit();
            this.gbMainTain.SuspendLayout();
            this.lyPanel2.SuspendLayout();
            this.lyTable3.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.lyGroupBox2);
            this.splitContainer1.Panel1.Controls.Add(this.gbQuery);
            this.splitContainer1.Panel2.Controls.Add(this.lyGroupBox3);
            this.splitContainer1.Panel2.Controls.Add(this.gbMainTain);
            this.splitContainer1.Size = new System.Drawing.Size(1008, 730);
            this.splitContainer1.SplitterDistance = 555;
            this.splitContainer1.TabIndex = 0;
            // 
            // lyGroupBox2
            // 
            this.lyGroupBox2.Controls.Add(this.gridSceneInfo);
            this.lyGroupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyGroupBox2.Location = new System.Drawing.Point(0, 124);
            this.lyGroupBox2.Name = "lyGroupBox2";
            this.lyGroupBox2.Size = new System.Drawing.Size(555, 606);
            this.lyGroupBox2.TabIndex = 1;
            this.lyGroupBox2.TabStop = false;
            this.lyGroupBox2.Text = "通知信息显示";
            // 
            // gridSceneInfo
            // 
            this.gridSceneInfo.ColumnInfo = "10,1,0,0,0,100,Columns:";
            this.gridSceneInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridSceneInfo.GridPager = null;
            this.gridSceneInfo.IndexColName = null;
            this.gridSceneInfo.IsPaste = true;
            this.gridSceneInfo.Location = new System.Drawing.Point(3, 17);
            this.gridSceneInfo.Name = "gridSceneInfo";
            this.gridSceneInfo.Rows.DefaultSize = 20;
            this.gridSceneInfo.Size = new System.Drawing.Size(549, 586);
            this.gridSceneInfo.StyleInfo = resources.GetString("gridSceneInfo.StyleInfo");
            this.gridSceneInfo.TabIndex = 1;
            this.gridSceneInfo.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2010Blue;
            this.gridSceneInfo.DoubleClick += new System.EventHandler(this.gridSceneInfo_DoubleClick);
            // 
            // gbQuery
            // 
            this.gbQuery.Controls.Add(this.lyPanel1);
            this.gbQuery.Controls.Add(this.lyTable1);
            this.gbQuery.Dock = System.Windows.Forms.DockStyle.Top;
            this.gbQuery.Location = new System.Drawing.Point(0, 0);
            this.gbQuery.Name = "gbQuery";
            this.gbQuery.Size = new System.Drawing.Size(555, 124);
            this.gbQuery.TabIndex = 0;
            this.gbQuery.TabStop = false;
            this.gbQuery.Text = "通知信息查询";
            // 
            // lyPanel1
            // 
            this.lyPanel1.Controls.Add(this.btn_Query);
            this.lyPanel1.Controls.Add(this.btn_Reset);
            this.lyPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyPanel1.Location = new System.Drawing.Point(3, 95);
            this.lyPanel1.Name = "lyPanel1";
            this.lyPanel1.Size = new System.Drawing.Size(549, 26);
            this.lyPanel1.TabIndex = 2;
            // 
            // btn_Query
            // 
            this.btn_Query.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Query.Click_date = new System.DateTime(0L);
            this.btn_Query.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting1.FieldLength = -1;
            eapControlSetting1.FieldName = "";
            eapControlSetting1.FieldType = "";
            eapControlSetting1.TableName = "";
            this.btn_Query.EapControlSet = eapControlSetting1;
            this.btn_Query.Guid = "";
            this.btn_Query.Location = new System.Drawing.Point(392, 3);
            this.btn_Query.Name = "btn_Query";
            this.btn_Query.Size = new System.Drawing.Size(74, 20);
            this.btn_Query.TabIndex = 0;
            this.btn_Query.Text = "查询(&Q)";
            this.btn_Query.UseVisualStyleBackColor = true;
            this.btn_Query.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Query.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Query.Click += new System.EventHandler(this.btn_Query_Click);
            // 
            // btn_Reset
            // 
            this.btn_Reset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Reset.Click_date = new System.DateTime(0L);
            this.btn_Reset.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting2.FieldLength = -1;
            eapControlSetting2.FieldName = "";
            eapControlSetting2.FieldType = "";
            eapControlSetting2.TableName = "";
            this.btn_Reset.EapControlSet = eapControlSetting2;
            this.btn_Reset.Guid = "";
            this.btn_Reset.Location = new System.Drawing.Point(472, 3);
            this.btn_Reset.Name = "btn_Reset";
            this.btn_Reset.Size = new System.Drawing.Size(74, 20);
            this.btn_Reset.TabIndex = 1;
            this.btn_Reset.Text = "重置(&R)";
            this.btn_Reset.UseVisualStyleBackColor = true;
            this.btn_Reset.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Reset.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btn_Reset.Click += new System.EventHandler(this.btn_Reset_Click);
            // 
            // lyTable1
            // 
            this.lyTable1.ColumnCount = 4;
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.lyTable1.Controls.Add(this.cbSendType, 3, 1);
            this.lyTable1.Controls.Add(this.lyLabel9, 2, 1);
            this.lyTable1.Controls.Add(this.lyLabel7, 2, 0);
            this.lyTable1.Controls.Add(this.lyLabel2, 0, 0);
            this.lyTable1.Controls.Add(this.txt_SCENE_CODE, 1, 0);
            this.lyTable1.Controls.Add(this.txt_SCENE_Name, 3, 0);
            this.lyTable1.Controls.Add(this.lyLabel3, 0, 1);
            this.lyTable1.Controls.Add(this.cbModule, 1, 1);
            this.lyTable1.Controls.Add(this.lyLabel1, 0, 2);
            this.lyTable1.Controls.Add(this.cbEnabled, 1, 2);
            this.lyTable1.Dock = System.Windows.Forms.DockStyle.Top;
            this.lyTable1.Location = new System.Drawing.Point(3, 17);
            this.lyTable1.Name = "lyTable1";
            this.lyTable1.RowCount = 3;
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.lyTable1.Size = new System.Drawing.Size(549, 78);
            this.lyTable1.TabIndex = 1;
            // 
            // cbSendType
            // 
            this.cbSendType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.cbSendType.AutoCompletion = true;
            this.cbSendType.AutoSelect = false;
            this.cbSendType.DataSource = null;
            this.cbSendType.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Default;
            this.cbSendType.IsValueDefault = false;
            this.cbSendType.Location = new System.Drawing.Point(385, 29);
            this.cbSendType.MaxDropDownItems = ((short)(5));
            this.cbSendType.Name = "cbSendType";
            this.cbSendType.Size = new System.Drawing.Size(161, 20);
            this.cbSendType.TabIndex = 27;
            this.cbSendType.Text = "全部";
            // 
            // lyLabel9
            // 
            this.lyLabel9.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel9.AutoSize = true;
            this.lyLabel9.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting3.FieldLength = -1;
            eapControlSetting3.FieldName = "";
            eapControlSetting3.FieldType = "";
            eapControlSetting3.TableName = "";
            this.lyLabel9.EapControlSet = eapControlSetting3;
            this.lyLabel9.Location = new System.Drawing.Point(314, 33);
            this.lyLabel9.Name = "lyLabel9";
            this.lyLabel9.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel9.Size = new System.Drawing.Size(65, 12);
            this.lyLabel9.TabIndex = 26;
            this.lyLabel9.Text = "发送类型：";
            this.lyLabel9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel9.Value = "发送类型：";
            // 
            // lyLabel7
            // 
            this.lyLabel7.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel7.AutoSize = true;
            this.lyLabel7.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting4.FieldLength = -1;
            eapControlSetting4.FieldName = "";
            eapControlSetting4.FieldType = "";
            eapControlSetting4.TableName = "";
            this.lyLabel7.EapControlSet = eapControlSetting4;
            this.lyLabel7.Location = new System.Drawing.Point(314, 7);
            this.lyLabel7.Name = "lyLabel7";
            this.lyLabel7.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel7.Size = new System.Drawing.Size(65, 12);
            this.lyLabel7.TabIndex = 15;
            this.lyLabel7.Text = "场景名称：";
            this.lyLabel7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel7.Value = "场景名称：";
            // 
            // lyLabel2
            // 
            this.lyLabel2.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel2.AutoSize = true;
            this.lyLabel2.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting5.FieldLength = -1;
            eapControlSetting5.FieldName = "";
            eapControlSetting5.FieldType = "";
            eapControlSetting5.TableName = "";
            this.lyLabel2.EapControlSet = eapControlSetting5;
            this.lyLabel2.Location = new System.Drawing.Point(41, 7);
            this.lyLabel2.Name = "lyLabel2";
            this.lyLabel2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel2.Size = new System.Drawing.Size(65, 12);
            this.lyLabel2.TabIndex = 2;
            this.lyLabel2.Text = "场景编码：";
            this.lyLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel2.Value = "场景编码：";
            // 
            // txt_SCENE_CODE
            // 
            this.txt_SCENE_CODE.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txt_SCENE_CODE.Location = new System.Drawing.Point(112, 3);
            this.txt_SCENE_CODE.Name = "txt_SCENE_CODE";
            this.txt_SCENE_CODE.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txt_SCENE_CODE.Size = new System.Drawing.Size(158, 20);
            this.txt_SCENE_CODE.TabIndex = 14;
            // 
            // txt_SCENE_Name
            // 
            this.txt_SCENE_Name.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txt_SCENE_Name.Location = new System.Drawing.Point(385, 3);
            this.txt_SCENE_Name.Name = "txt_SCENE_Name";
            this.txt_SCENE_Name.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txt_SCENE_Name.Size = new System.Drawing.Size(161, 20);
            this.txt_SCENE_Name.TabIndex = 16;
            // 
            // lyLabel3
            // 
            this.lyLabel3.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel3.AutoSize = true;
            this.lyLabel3.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting6.FieldLength = -1;
            eapControlSetting6.FieldName = "";
            eapControlSetting6.FieldType = "";
            eapControlSetting6.TableName = "";
            this.lyLabel3.EapControlSet = eapControlSetting6;
            this.lyLabel3.Location = new System.Drawing.Point(41, 33);
            this.lyLabel3.Name = "lyLabel3";
            this.lyLabel3.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel3.Size = new System.Drawing.Size(65, 12);
            this.lyLabel3.TabIndex = 24;
            this.lyLabel3.Text = "业务模块：";
            this.lyLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel3.Value = "业务模块：";
            // 
            // cbModule
            // 
            this.cbModule.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.cbModule.AutoCompletion = true;
            this.cbModule.AutoSelect = false;
            this.cbModule.DataSource = null;
            this.cbModule.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Default;
            this.cbModule.IsValueDefault = false;
            this.cbModule.Location = new System.Drawing.Point(112, 29);
            this.cbModule.MaxDropDownItems = ((short)(5));
            this.cbModule.Name = "cbModule";
            this.cbModule.Size = new System.Drawing.Size(158, 20);
            this.cbModule.TabIndex = 25;
            this.cbModule.Text = "全部";
            // 
            // lyLabel1
            // 
            this.lyLabel1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel1.AutoSize = true;
            this.lyLabel1.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting7.FieldLength = -1;
            eapControlSetting7.FieldName = "";
            eapControlSetting7.FieldType = "";
            eapControlSetting7.TableName = "";
            this.lyLabel1.EapControlSet = eapControlSetting7;
            this.lyLabel1.Location = new System.Drawing.Point(41, 59);
            this.lyLabel1.Name = "lyLabel1";
            this.lyLabel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel1.Size = new System.Drawing.Size(65, 12);
            this.lyLabel1.TabIndex = 17;
            this.lyLabel1.Text = "是否启用：";
            this.lyLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel1.Value = "是否启用：";
            // 
            // cbEnabled
            // 
            this.cbEnabled.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.cbEnabled.AutoCompletion = true;
            this.cbEnabled.AutoSelect = false;
            this.cbEnabled.DataSource = null;
            this.cbEnabled.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Default;
            this.cbEnabled.IsValueDefault = false;
            this.cbEnabled.Location = new System.Drawing.Point(112, 55);
            this.cbEnabled.MaxDropDownItems = ((short)(5));
            this.cbEnabled.Name = "cbEnabled";
            this.cbEnabled.Size = new System.Drawing.Size(158, 20);
            this.cbEnabled.TabIndex = 23;
            this.cbEnabled.Text = "全部";
            // 
            // lyGroupBox3
            // 
            this.lyGroupBox3.Controls.Add(this.lyPanel3);
            this.lyGroupBox3.Controls.Add(this.lyTable6);
            this.lyGroupBox3.Controls.Add(this.lyTable5);
            this.lyGroupBox3.Controls.Add(this.lyTable4);
            this.lyGroupBox3.Controls.Add(this.gridAlertObject);
            this.lyGroupBox3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyGroupBox3.Location = new System.Drawing.Point(0, 124);
            this.lyGroupBox3.Name = "lyGroupBox3";
            this.lyGroupBox3.Size = new System.Drawing.Size(449, 606);
            this.lyGroupBox3.TabIndex = 3;
            this.lyGroupBox3.TabStop = false;
            this.lyGroupBox3.Text = "通知提醒对象设置";
            // 
            // lyPanel3
            // 
            this.lyPanel3.Controls.Add(this.btnDelete2);
            this.lyPanel3.Controls.Add(this.btnReset3);
            this.lyPanel3.Controls.Add(this.btnSaveDetail);
            this.lyPanel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.lyPanel3.Location = new System.Drawing.Point(3, 404);
            this.lyPanel3.Name = "lyPanel3";
            this.lyPanel3.Size = new System.Drawing.Size(443, 26);
            this.lyPanel3.TabIndex = 23;
            // 
            // btnDelete2
            // 
            this.btnDelete2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDelete2.Click_date = new System.DateTime(0L);
            this.btnDelete2.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting8.FieldLength = -1;
            eapControlSetting8.FieldName = "";
            eapControlSetting8.FieldType = "";
            eapControlSetting8.TableName = "";
            this.btnDelete2.EapControlSet = eapControlSetting8;
            this.btnDelete2.Guid = "";
            this.btnDelete2.Location = new System.Drawing.Point(343, 3);
            this.btnDelete2.Name = "btnDelete2";
            this.btnDelete2.Size = new System.Drawing.Size(80, 20);
            this.btnDelete2.TabIndex = 5;
            this.btnDelete2.Text = "删除选中(&D)";
            this.btnDelete2.UseVisualStyleBackColor = true;
            this.btnDelete2.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btnDelete2.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btnDelete2.Click += new System.EventHandler(this.btnDelete2_Click);
            // 
            // btnReset3
            // 
            this.btnReset3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnReset3.Click_date = new System.DateTime(0L);
            this.btnReset3.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting9.FieldLength = -1;
            eapControlSetting9.FieldName = "";
            eapControlSetting9.FieldType = "";
            eapControlSetting9.TableName = "";
            this.btnReset3.EapControlSet = eapControlSetting9;
            this.btnReset3.Guid = "";
            this.btnReset3.Location = new System.Drawing.Point(252, 3);
            this.btnReset3.Name = "btnReset3";
            this.btnReset3.Size = new System.Drawing.Size(80, 20);
            this.btnReset3.TabIndex = 4;
            this.btnReset3.Text = "重置(&R)";
            this.btnReset3.UseVisualStyleBackColor = true;
            this.btnReset3.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btnReset3.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btnReset3.Click += new System.EventHandler(this.btnReset3_Click);
            // 
            // btnSaveDetail
            // 
            this.btnSaveDetail.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSaveDetail.Click_date = new System.DateTime(0L);
            this.btnSaveDetail.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting10.FieldLength = -1;
            eapControlSetting10.FieldName = "";
            eapControlSetting10.FieldType = "";
            eapControlSetting10.TableName = "";
            this.btnSaveDetail.EapControlSet = eapControlSetting10;
            this.btnSaveDetail.Guid = "";
            this.btnSaveDetail.Location = new System.Drawing.Point(161, 3);
            this.btnSaveDetail.Name = "btnSaveDetail";
            this.btnSaveDetail.Size = new System.Drawing.Size(80, 20);
            this.btnSaveDetail.TabIndex = 3;
            this.btnSaveDetail.Text = "保存明细(&S)";
            this.btnSaveDetail.UseVisualStyleBackColor = true;
            this.btnSaveDetail.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btnSaveDetail.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btnSaveDetail.Click += new System.EventHandler(this.btnSaveDetail_Click);
            // 
            // lyTable6
            // 
            this.lyTable6.ColumnCount = 2;
            this.lyTable6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.lyTable6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 80F));
            this.lyTable6.Controls.Add(this.ddlReceiverPos, 0, 0);
            this.lyTable6.Controls.Add(this.lyLabel12, 0, 0);
            this.lyTable6.Dock = System.Windows.Forms.DockStyle.Top;
            this.lyTable6.Location = new System.Drawing.Point(3, 380);
            this.lyTable6.Name = "lyTable6";
            this.lyTable6.RowCount = 1;
            this.lyTable6.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable6.Size = new System.Drawing.Size(443, 24);
            this.lyTable6.TabIndex = 22;
            // 
            // ddlReceiverPos
            // 
            this.ddlReceiverPos.AutoBindType = VELTALIX.Framework.Controls.BindType.None;
            this.ddlReceiverPos.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.None;
            this.ddlReceiverPos.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.None;
            this.ddlReceiverPos.AutoCompletion = false;
            this.ddlReceiverPos.BindSQL = "";
            this.ddlReceiverPos.CacheName = "";
            this.ddlReceiverPos.CheckedItems = null;
            this.ddlReceiverPos.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.SelectedValue;
            this.ddlReceiverPos.DataSource = null;
            this.ddlReceiverPos.DefaultText = "--请选择--";
            this.ddlReceiverPos.DisplayMember = "sValue";
            this.ddlReceiverPos.DisplayName = "";
            this.ddlReceiverPos.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting11.FieldLength = -1;
            eapControlSetting11.FieldName = "";
            eapControlSetting11.FieldType = "";
            eapControlSetting11.TableName = "";
            this.ddlReceiverPos.EapControlSet = eapControlSetting11;
            this.ddlReceiverPos.FKConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting12.FieldLength = -1;
            eapControlSetting12.FieldName = "";
            eapControlSetting12.FieldType = "";
            eapControlSetting12.TableName = "";
            this.ddlReceiverPos.FKEapControlSet = eapControlSetting12;
            this.ddlReceiverPos.ImageVisible = VELTALIX.Framework.Controls.ImageVisibility.Hidden;
            this.ddlReceiverPos.Location = new System.Drawing.Point(91, 3);
            this.ddlReceiverPos.LYVisualStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
            this.ddlReceiverPos.MaxDropDownLength = 150;
            this.ddlReceiverPos.Name = "ddlReceiverPos";
            this.ddlReceiverPos.ReadOnly = false;
            this.ddlReceiverPos.Required = false;
            this.ddlReceiverPos.SelectedIndex = -1;
            this.ddlReceiverPos.Size = new System.Drawing.Size(349, 20);
            this.ddlReceiverPos.TabIndex = 28;
            this.ddlReceiverPos.TableName = "";
            this.ddlReceiverPos.ValueMember = "sKey";
            this.ddlReceiverPos.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.DropDown;
            // 
            // lyLabel12
            // 
            this.lyLabel12.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel12.AutoSize = true;
            this.lyLabel12.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting13.FieldLength = -1;
            eapControlSetting13.FieldName = "";
            eapControlSetting13.FieldType = "";
            eapControlSetting13.TableName = "";
            this.lyLabel12.EapControlSet = eapControlSetting13;
            this.lyLabel12.Location = new System.Drawing.Point(20, 7);
            this.lyLabel12.Name = "lyLabel12";
            this.lyLabel12.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel12.Size = new System.Drawing.Size(65, 12);
            this.lyLabel12.TabIndex = 27;
            this.lyLabel12.Text = "收件岗位：";
            this.lyLabel12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel12.Value = "收件岗位：";
            // 
            // lyTable5
            // 
            this.lyTable5.ColumnCount = 2;
            this.lyTable5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.lyTable5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 80F));
            this.lyTable5.Controls.Add(this.winReceiver, 1, 0);
            this.lyTable5.Controls.Add(this.lyLabel14, 0, 0);
            this.lyTable5.Dock = System.Windows.Forms.DockStyle.Top;
            this.lyTable5.Location = new System.Drawing.Point(3, 356);
            this.lyTable5.Name = "lyTable5";
            this.lyTable5.RowCount = 1;
            this.lyTable5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable5.Size = new System.Drawing.Size(443, 24);
            this.lyTable5.TabIndex = 20;
            // 
            // winReceiver
            // 
            this.winReceiver.Dock = System.Windows.Forms.DockStyle.Fill;
            this.winReceiver.Location = new System.Drawing.Point(91, 3);
            this.winReceiver.LYControlsStyle = VELTALIX.Framework.Controls.ControlsComm.ControlsStyle.Default;
            this.winReceiver.Name = "winReceiver";
            this.winReceiver.Required = true;
            this.winReceiver.Size = new System.Drawing.Size(349, 20);
            this.winReceiver.TabIndex = 24;
            this.winReceiver.Value = null;
            this.winReceiver.Click += new System.EventHandler(this.winReceiver_Click);
            // 
            // lyLabel14
            // 
            this.lyLabel14.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel14.AutoSize = true;
            this.lyLabel14.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting14.FieldLength = -1;
            eapControlSetting14.FieldName = "";
            eapControlSetting14.FieldType = "";
            eapControlSetting14.TableName = "";
            this.lyLabel14.EapControlSet = eapControlSetting14;
            this.lyLabel14.Location = new System.Drawing.Point(32, 7);
            this.lyLabel14.Name = "lyLabel14";
            this.lyLabel14.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel14.Size = new System.Drawing.Size(53, 12);
            this.lyLabel14.TabIndex = 27;
            this.lyLabel14.Text = "收件人：";
            this.lyLabel14.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel14.Value = "收件人：";
            // 
            // lyTable4
            // 
            this.lyTable4.ColumnCount = 2;
            this.lyTable4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.lyTable4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 80F));
            this.lyTable4.Controls.Add(this.txt, 0, 0);
            this.lyTable4.Controls.Add(this.cbRECEIVER_TYPE, 1, 0);
            this.lyTable4.Dock = System.Windows.Forms.DockStyle.Top;
            this.lyTable4.Location = new System.Drawing.Point(3, 332);
            this.lyTable4.Name = "lyTable4";
            this.lyTable4.RowCount = 1;
            this.lyTable4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable4.Size = new System.Drawing.Size(443, 24);
            this.lyTable4.TabIndex = 18;
            // 
            // txt
            // 
            this.txt.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.txt.AutoSize = true;
            this.txt.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting15.FieldLength = -1;
            eapControlSetting15.FieldName = "";
            eapControlSetting15.FieldType = "";
            eapControlSetting15.TableName = "";
            this.txt.EapControlSet = eapControlSetting15;
            this.txt.Location = new System.Drawing.Point(44, 7);
            this.txt.Name = "txt";
            this.txt.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.txt.Size = new System.Drawing.Size(41, 12);
            this.txt.TabIndex = 26;
            this.txt.Text = "类型：";
            this.txt.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.txt.Value = "类型：";
            // 
            // cbRECEIVER_TYPE
            // 
            this.cbRECEIVER_TYPE.AutoCompletion = true;
            this.cbRECEIVER_TYPE.AutoSelect = false;
            this.cbRECEIVER_TYPE.DataSource = null;
            this.cbRECEIVER_TYPE.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbRECEIVER_TYPE.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Default;
            this.cbRECEIVER_TYPE.ImageVisibility = VELTALIX.Framework.Controls.ImageVisibility.Hidden;
            this.cbRECEIVER_TYPE.IsValueDefault = false;
            this.cbRECEIVER_TYPE.Location = new System.Drawing.Point(91, 3);
            this.cbRECEIVER_TYPE.MaxDropDownItems = ((short)(5));
            this.cbRECEIVER_TYPE.Name = "cbRECEIVER_TYPE";
            this.cbRECEIVER_TYPE.Required = true;
            this.cbRECEIVER_TYPE.Size = new System.Drawing.Size(349, 20);
            this.cbRECEIVER_TYPE.TabIndex = 46;
            this.cbRECEIVER_TYPE.SelectedValueChanged += new System.EventHandler(this.cbRECEIVER_TYPE_SelectedValueChanged);
            // 
            // gridAlertObject
            // 
            this.gridAlertObject.ColumnInfo = "10,1,0,0,0,100,Columns:";
            this.gridAlertObject.Dock = System.Windows.Forms.DockStyle.Top;
            this.gridAlertObject.GridPager = null;
            this.gridAlertObject.IndexColName = null;
            this.gridAlertObject.IsPaste = true;
            this.gridAlertObject.Location = new System.Drawing.Point(3, 17);
            this.gridAlertObject.Name = "gridAlertObject";
            this.gridAlertObject.Rows.DefaultSize = 20;
            this.gridAlertObject.Size = new System.Drawing.Size(443, 315);
            this.gridAlertObject.StyleInfo = resources.GetString("gridAlertObject.StyleInfo");
            this.gridAlertObject.TabIndex = 2;
            this.gridAlertObject.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2010Blue;
            this.gridAlertObject.DoubleClick += new System.EventHandler(this.gridAlertObject_DoubleClick);
            // 
            // gbMainTain
            // 
            this.gbMainTain.Controls.Add(this.lyPanel2);
            this.gbMainTain.Controls.Add(this.lyTable3);
            this.gbMainTain.Dock = System.Windows.Forms.DockStyle.Top;
            this.gbMainTain.Location = new System.Drawing.Point(0, 0);
            this.gbMainTain.Name = "gbMainTain";
            this.gbMainTain.Size = new System.Drawing.Size(449, 124);
            this.gbMainTain.TabIndex = 2;
            this.gbMainTain.TabStop = false;
            this.gbMainTain.Text = "通知信息设置";
            // 
            // lyPanel2
            // 
            this.lyPanel2.Controls.Add(this.btmDelete);
            this.lyPanel2.Controls.Add(this.btnSave);
            this.lyPanel2.Controls.Add(this.btnReset2);
            this.lyPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyPanel2.Location = new System.Drawing.Point(3, 95);
            this.lyPanel2.Name = "lyPanel2";
            this.lyPanel2.Size = new System.Drawing.Size(443, 26);
            this.lyPanel2.TabIndex = 1;
            // 
            // btmDelete
            // 
            this.btmDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btmDelete.Click_date = new System.DateTime(0L);
            this.btmDelete.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting16.FieldLength = -1;
            eapControlSetting16.FieldName = "";
            eapControlSetting16.FieldType = "";
            eapControlSetting16.TableName = "";
            this.btmDelete.EapControlSet = eapControlSetting16;
            this.btmDelete.Guid = "";
            this.btmDelete.Location = new System.Drawing.Point(366, 3);
            this.btmDelete.Name = "btmDelete";
            this.btmDelete.Size = new System.Drawing.Size(74, 20);
            this.btmDelete.TabIndex = 2;
            this.btmDelete.Text = "删除(&D)";
            this.btmDelete.UseVisualStyleBackColor = true;
            this.btmDelete.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btmDelete.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btmDelete.Click += new System.EventHandler(this.btmDelete_Click);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Click_date = new System.DateTime(0L);
            this.btnSave.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting17.FieldLength = -1;
            eapControlSetting17.FieldName = "";
            eapControlSetting17.FieldType = "";
            eapControlSetting17.TableName = "";
            this.btnSave.EapControlSet = eapControlSetting17;
            this.btnSave.Guid = "";
            this.btnSave.Location = new System.Drawing.Point(206, 3);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(74, 20);
            this.btnSave.TabIndex = 0;
            this.btnSave.Text = "保存(&S)";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btnSave.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnReset2
            // 
            this.btnReset2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnReset2.Click_date = new System.DateTime(0L);
            this.btnReset2.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting18.FieldLength = -1;
            eapControlSetting18.FieldName = "";
            eapControlSetting18.FieldType = "";
            eapControlSetting18.TableName = "";
            this.btnReset2.EapControlSet = eapControlSetting18;
            this.btnReset2.Guid = "";
            this.btnReset2.Location = new System.Drawing.Point(286, 3);
            this.btnReset2.Name = "btnReset2";
            this.btnReset2.Size = new System.Drawing.Size(74, 20);
            this.btnReset2.TabIndex = 1;
            this.btnReset2.Text = "重置(&R)";
            this.btnReset2.UseVisualStyleBackColor = true;
            this.btnReset2.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btnReset2.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btnReset2.Click += new System.EventHandler(this.btnReset2_Click);
            // 
            // lyTable3
            // 
            this.lyTable3.ColumnCount = 4;
            this.lyTable3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.lyTable3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.lyTable3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.lyTable3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.lyTable3.Controls.Add(this.cbSendType2, 3, 1);
            this.lyTable3.Controls.Add(this.lyLabel10, 2, 1);
            this.lyTable3.Controls.Add(this.txt_SCENE_Name2, 3, 0);
            this.lyTable3.Controls.Add(this.txt_SCENE_CODE2, 1, 0);
            this.lyTable3.Controls.Add(this.cbModule2, 1, 1);
            this.lyTable3.Controls.Add(this.lyLabel6, 0, 1);
            this.lyTable3.Controls.Add(this.lyLabel5, 2, 0);
            this.lyTable3.Controls.Add(this.lyLabel4, 0, 0);
            this.lyTable3.Controls.Add(this.lyLabel8, 0, 2);
            this.lyTable3.Controls.Add(this.cbEnabled2, 1, 2);
            this.lyTable3.Dock = System.Windows.Forms.DockStyle.Top;
            this.lyTable3.Location = new System.Drawing.Point(3, 17);
            this.lyTable3.Name = "lyTable3";
            this.lyTable3.RowCount = 3;
            this.lyTable3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.lyTable3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.lyTable3.Size = new System.Drawing.Size(443, 78);
            this.lyTable3.TabIndex = 0;
            // 
            // cbSendType2
            // 
            this.cbSendType2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.cbSendType2.AutoCompletion = true;
            this.cbSendType2.AutoSelect = false;
            this.cbSendType2.DataSource = null;
            this.cbSendType2.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Default;
            this.cbSendType2.ImageVisibility = VELTALIX.Framework.Controls.ImageVisibility.Hidden;
            this.cbSendType2.IsValueDefault = false;
            this.cbSendType2.Location = new System.Drawing.Point(311, 29);
            this.cbSendType2.MaxDropDownItems = ((short)(5));
            this.cbSendType2.Name = "cbSendType2";
            this.cbSendType2.Required = true;
            this.cbSendType2.Size = new System.Drawing.Size(129, 20);
            this.cbSendType2.TabIndex = 45;
            this.cbSendType2.Text = "全部";
            // 
            // lyLabel10
            // 
            this.lyLabel10.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel10.AutoSize = true;
            this.lyLabel10.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting19.FieldLength = -1;
            eapControlSetting19.FieldName = "";
            eapControlSetting19.FieldType = "";
            eapControlSetting19.TableName = "";
            this.lyLabel10.EapControlSet = eapControlSetting19;
            this.lyLabel10.Location = new System.Drawing.Point(240, 33);
            this.lyLabel10.Name = "lyLabel10";
            this.lyLabel10.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel10.Size = new System.Drawing.Size(65, 12);
            this.lyLabel10.TabIndex = 44;
            this.lyLabel10.Text = "发送类型：";
            this.lyLabel10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel10.Value = "发送类型：";
            // 
            // txt_SCENE_Name2
            // 
            this.txt_SCENE_Name2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txt_SCENE_Name2.Location = new System.Drawing.Point(311, 3);
            this.txt_SCENE_Name2.MaxLength = 20;
            this.txt_SCENE_Name2.Name = "txt_SCENE_Name2";
            this.txt_SCENE_Name2.Required = true;
            this.txt_SCENE_Name2.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txt_SCENE_Name2.Size = new System.Drawing.Size(129, 20);
            this.txt_SCENE_Name2.TabIndex = 42;
            // 
            // txt_SCENE_CODE2
            // 
            this.txt_SCENE_CODE2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txt_SCENE_CODE2.Location = new System.Drawing.Point(91, 3);
            this.txt_SCENE_CODE2.MaxLength = 10;
            this.txt_SCENE_CODE2.Name = "txt_SCENE_CODE2";
            this.txt_SCENE_CODE2.Required = true;
            this.txt_SCENE_CODE2.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txt_SCENE_CODE2.Size = new System.Drawing.Size(126, 20);
            this.txt_SCENE_CODE2.TabIndex = 26;
            // 
            // cbModule2
            // 
            this.cbModule2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.cbModule2.AutoCompletion = true;
            this.cbModule2.AutoSelect = false;
            this.cbModule2.DataSource = null;
            this.cbModule2.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Default;
            this.cbModule2.ImageVisibility = VELTALIX.Framework.Controls.ImageVisibility.Hidden;
            this.cbModule2.IsValueDefault = false;
            this.cbModule2.Location = new System.Drawing.Point(91, 29);
            this.cbModule2.MaxDropDownItems = ((short)(5));
            this.cbModule2.Name = "cbModule2";
            this.cbModule2.Required = true;
            this.cbModule2.Size = new System.Drawing.Size(126, 20);
            this.cbModule2.TabIndex = 26;
            // 
            // lyLabel6
            // 
            this.lyLabel6.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel6.AutoSize = true;
            this.lyLabel6.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting20.FieldLength = -1;
            eapControlSetting20.FieldName = "";
            eapControlSetting20.FieldType = "";
            eapControlSetting20.TableName = "";
            this.lyLabel6.EapControlSet = eapControlSetting20;
            this.lyLabel6.Location = new System.Drawing.Point(20, 33);
            this.lyLabel6.Name = "lyLabel6";
            this.lyLabel6.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel6.Size = new System.Drawing.Size(65, 12);
            this.lyLabel6.TabIndex = 26;
            this.lyLabel6.Text = "业务模块：";
            this.lyLabel6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel6.Value = "业务模块：";
            // 
            // lyLabel5
            // 
            this.lyLabel5.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel5.AutoSize = true;
            this.lyLabel5.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting21.FieldLength = -1;
            eapControlSetting21.FieldName = "";
            eapControlSetting21.FieldType = "";
            eapControlSetting21.TableName = "";
            this.lyLabel5.EapControlSet = eapControlSetting21;
            this.lyLabel5.Location = new System.Drawing.Point(240, 7);
            this.lyLabel5.Name = "lyLabel5";
            this.lyLabel5.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel5.Size = new System.Drawing.Size(65, 12);
            this.lyLabel5.TabIndex = 26;
            this.lyLabel5.Text = "场景名称：";
            this.lyLabel5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel5.Value = "场景名称：";
            // 
            // lyLabel4
            // 
            this.lyLabel4.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel4.AutoSize = true;
            this.lyLabel4.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting22.FieldLength = -1;
            eapControlSetting22.FieldName = "";
            eapControlSetting22.FieldType = "";
            eapControlSetting22.TableName = "";
            this.lyLabel4.EapControlSet = eapControlSetting22;
            this.lyLabel4.Location = new System.Drawing.Point(20, 7);
            this.lyLabel4.Name = "lyLabel4";
            this.lyLabel4.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel4.Size = new System.Drawing.Size(65, 12);
            this.lyLabel4.TabIndex = 26;
            this.lyLabel4.Text = "场景编码：";
            this.lyLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel4.Value = "场景编码：";
            // 
            // lyLabel8
            // 
            this.lyLabel8.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel8.AutoSize = true;
            this.lyLabel8.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
            eapControlSetting23.FieldLength = -1;
            eapControlSetting23.FieldName = "";
            eapControlSetting23.FieldType = "";
            eapControlSetting23.TableName = "";
            this.lyLabel8.EapControlSet = eapControlSetting23;
            this.lyLabel8.Location = new System.Drawing.Point(20, 59);
            this.lyLabel8.Name = "lyLabel8";
            this.lyLabel8.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel8.Size = new System.Drawing.Size(65, 12);
            this.lyLabel8.TabIndex = 26;
            this.lyLabel8.Text = "是否启用：";
            this.lyLabel8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel8.Value = "是否启用：";
            // 
            // cbEnabled2
            // 
            this.cbEnabled2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.cbEnabled2.AutoCompletion = true;
            this.cbEnabled2.AutoSelect = false;
            this.cbEnabled2.DataSource = null;
            this.cbEnabled2.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Default;
            this.cbEnabled2.ImageVisibility = VELTALIX.Framework.Controls.ImageVisibility.Hidden;
            this.cbEnabled2.IsValueDefault = false;
            this.cbEnabled2.Location = new System.Drawing.Point(91, 55);
            this.cbEnabled2.MaxDropDownItems = ((short)(5));
            this.cbEnabled2.Name = "cbEnabled2";
            this.cbEnabled2.Required = true;
            this.cbEnabled2.Size = new System.Drawing.Size(126, 20);
            this.cbEnabled2.TabIndex = 26;
            // 
            // lyTextBox21
            // 
            this.lyTextBox21.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lyTextBox21.Location = new System.Drawing.Point(117, 3);
            this.lyTextBox21.Name = "lyTextBox21";
            this.lyTextBox21.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.lyTextBox21.Size = new System.Drawing.Size(165, 20);
            this.lyTextBox21.TabIndex = 26;
            // 
            // lyTextBox22
            // 
            this.lyTextBox22.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lyTextBox22.Location = new System.Drawing.Point(402, 3);
            this.lyTextBox22.Name = "lyTextBox22";
            this.lyTextBox22.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.lyTextBox22.Size = new System.Drawing.Size(168, 20);
            this.lyTextBox22.TabIndex = 26;
            // 
            // FrmSysNotyfySet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1008, 730);
            this.Controls.Add(this.splitContainer1);
            this.DoubleBuffered = true;
            this.Name = "FrmSysNotyfySet";
            this.Text = "系统通知设置";
            this.Load += new System.EventHandler(this.FrmSysNotyfySet_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.lyGroupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridSceneInfo)).EndInit();
            this.gbQuery.ResumeLayout(false);
            this.lyPanel1.ResumeLayout(false);
            this.lyTable1.ResumeLayout(false);
            this.lyTable1.PerformLayout();
            this.lyGroupBox3.ResumeLayout(false);
            this.lyPanel3.ResumeLayout(false);
            this.lyTable6.ResumeLayout(false);
            this.lyTable6.PerformLayout();
            this.lyTable5.ResumeLayout(false);
            this.lyTable5.PerformLayout();
            this.lyTable4.ResumeLayout(false);
            this.lyTable4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridAlertObject)).EndInit();
            this.gbMainTain.ResumeLayout(false);
            this.lyPanel2.ResumeLayout(false);
            this.lyTable3.ResumeLayout(false);
            this.lyTable3.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.SplitContainer splitContainer1;
        private VELTALIX.Framework.Controls.LYGroupBox lyGroupBox2;
        private VELTALIX.Framework.Controls.LYGroupBox gbQuery;
        private VELTALIX.Framework.Controls.LYTable lyTable1;
        private VELTALIX.Framework.Controls.LYCombox2 cbEnabled;
        private VELTALIX.Framework.Controls.LYLabel lyLabel1;
        private VELTALIX.Framework.Controls.LYLabel lyLabel7;
        private VELTALIX.Framework.Controls.LYLabel lyLabel2;
        /// <summary>
        /// Query filter for scene code, read by GetSceneSettings; its edit panel counterpart is
        /// txt_SCENE_CODE2.
        /// </summary>
        private VELTALIX.Framework.Controls.LYTextBox2 txt_SCENE_CODE;
        private VELTALIX.Framework.Controls.LYTextBox2 txt_SCENE_Name;
        private VELTALIX.Framework.Controls.LYButton btn_Reset;
        private VELTALIX.Framework.Controls.LYButton btn_Query;
        private VELTALIX.Framework.Controls.LYLabel lyLabel3;
        private VELTALIX.Framework.Controls.LYCombox2 cbModule;
        /// <summary>
        /// Lists the scenes returned by the last query; double clicking a row opens it for editing.
        /// </summary>
        private VELTALIX.Framework.Controls.LYFlexGrid gridSceneInfo;
        private VELTALIX.Framework.Controls.LYTable lyTable3;
        private VELTALIX.Framework.Controls.LYCombox2 cbEnabled2;
        private VELTALIX.Framework.Controls.LYLabel lyLabel8;
        private VELTALIX.Framework.Controls.LYCombox2 cbModule2;
        private VELTALIX.Framework.Controls.LYLabel lyLabel6;
        private VELTALIX.Framework.Controls.LYLabel lyLabel5;
        private VELTALIX.Framework.Controls.LYLabel lyLabel4;
        private VELTALIX.Framework.Controls.LYTextBox2 lyTextBox21;
        private VELTALIX.Framework.Controls.LYTextBox2 lyTextBox22;
        private VELTALIX.Framework.Controls.LYTextBox2 txt_SCENE_Name2;
        /// <summary>
        /// Edit panel scene code, locked while an existing scene is open.
        /// </summary>
        private VELTALIX.Framework.Controls.LYTextBox2 txt_SCENE_CODE2;
        private VELTALIX.Framework.Controls.LYGroupBox lyGroupBox3;
        private VELTALIX.Framework.Controls.LYGroupBox gbMainTain;
        private VELTALIX.Framework.Controls.LYButton btnSave;
        private VELTALIX.Framework.Controls.LYButton btnReset2;
        /// <summary>
        /// Shows the recipients of the open scene, with a check box column used for deletion.
        /// </summary>
        private VELTALIX.Framework.Controls.LYFlexGrid gridAlertObject;
        private VELTALIX.Framework.Controls.LYLabel lyLabel9;
        private VELTALIX.Framework.Controls.LYCombox2 cbSendType;
        private VELTALIX.Framework.Controls.LYCombox2 cbSendType2;
        private VELTALIX.Framework.Controls.LYLabel lyLabel10;
        private VELTALIX.Framework.Controls.LYPanel lyPanel1;
        private VELTALIX.Framework.Controls.LYPanel lyPanel2;
        private VELTALIX.Framework.Controls.LYLabel txt;
        /// <summary>
        /// Chooses between user and position recipients; its display text decides which input is
        /// enabled and read.
        /// </summary>
        private VELTALIX.Framework.Controls.LYCombox2 cbRECEIVER_TYPE;
        private VELTALIX.Framework.Controls.LYButton btmDelete;
        private VELTALIX.Framework.Controls.LYTable lyTable4;
        private VELTALIX.Framework.Controls.LYPanel lyPanel3;
        private VELTALIX.Framework.Controls.LYButton btnDelete2;
        private VELTALIX.Framework.Controls.LYButton btnReset3;
        private VELTALIX.Framework.Controls.LYButton btnSaveDetail;
        private VELTALIX.Framework.Controls.LYTable lyTable6;
        /// <summary>
        /// Position recipient list, filled in Bind and read through its Values string.
        /// </summary>
        private VELTALIX.Framework.Controls.LYDropDownList2 ddlReceiverPos;
        private VELTALIX.Framework.Controls.LYLabel lyLabel12;
        private VELTALIX.Framework.Controls.LYTable lyTable5;
        private VELTALIX.Framework.Controls.LYLabel lyLabel14;
        /// <summary>
        /// Employee picker whose Value holds the comma-separated IDs and whose Text holds the
        /// names.
        /// </summary>
        private VELTALIX.Framework.Controls.LYSelectWindow winReceiver;

        #endregion
    }
}
