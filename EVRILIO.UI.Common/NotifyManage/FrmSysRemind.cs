/*
 * Maintains the kinds of pending-task reminders, with a searchable grid on the left and an editor
 * on the right, reading and writing them through the resolved IMission and INotifyManage services.
 * Load binds the grid and the option lists, then double-clicking a row copies that record from
 * dtType into the editor and stores its id in remindID. Save sends the editor fields to
 * WriteMission, sending REMIND_ID only when remindID is set. It then reloads the grid and clears
 * the editor. The DLL, class and method combos cascade through reflection, and the chosen class
 * and method are copied into two text boxes that hold the values Save writes. Delete works on the
 * grid selection and refreshes dtType.
 */
using C1.Win.C1FlexGrid;
using C1.Win.C1List;
using VELTALIX.Framework.Controls;
using EVRILIO.Interface.Common.NotifyManage;
using EVRILIO.Tools;
using VELTALIX.TEC.Framework.Component.Container;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using Application = System.Windows.Forms.Application;
using FileDialog = System.Windows.Forms.FileDialog;
using MessageBox = System.Windows.Forms.MessageBox;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;
using Type = System.Type;

namespace EVRILIO.UI.Common.NotifyManage
{
    /// <summary>
    /// The form_GUID read in Load is not declared in this class, so it comes from the base form.
    /// </summary>
    public class FrmSysRemind : EVRILIO.UI.Common.CYVATRA_BaseForm
    {
        #region 定义变量

        private SplitContainer splitContainer1;
        private LYGroupBox lyGroupBox2;
        private LYGroupBox lyGroupBox3;
        /// <summary>
        /// Lists the reminder kinds. Its rows come from dtType, and row 0 is the header.
        /// </summary>
        private LYFlexGrid lyFlexGrid1;
        private LYTable lyTable1;
        private LYLabel lyLabel1;
        private LYLabel lyLabel2;
        /// <summary>
        /// Holds the kind's name, which Save limits to 10 characters.
        /// </summary>
        private LYTextBox2 lyTextBox21;
        private LYTextBox2 lyTextBox22;
        private LYLabel lyLabel3;
        /// <summary>
        /// Holds the menu id. It is read-only and filled by the form name lookup in
        /// lyTextBox25_Leave.
        /// </summary>
        private LYTextBox2 lyTextBox23;
        private LYLabel lyLabel4;
        /// <summary>
        /// Lists the DLLs. Its selection drives the class list in ClassName.
        /// </summary>
        private LYCombox2 lyCombox21;
        private LYLabel lyLabel5;
        /// <summary>
        /// Lists the public types of the chosen DLL, storing each type's full name as its value.
        /// </summary>
        private LYCombox2 lyCombox22;
        private LYLabel lyLabel6;
        /// <summary>
        /// Lists the method names of the chosen class.
        /// </summary>
        private LYCombox2 lyCombox23;
        private LYLabel lyLabel7;
        private LYTextBox2 lyTextBox24;
        private LYLabel lyLabel8;
        private LYLabel lyLabel10;
        private LYTable lyTable2;
        private LYButton lyButton2;
        private LYButton lyButton1;
        /// <summary>
        /// Multi-select list of positions, keyed by position_code. It is rebound whenever the
        /// position type in lyCombox24 changes.
        /// </summary>
        private LYDropDownList2 lyDropDownList21;
        private LYLabel lyLabel11;
        private LYPictureBox picIcon;
        private LYButton btnSelectIcon;
        private LYButton btnRemoveIcon;
        private LYButton lyButton3;
        private LYGroupBox lyGroupBox1;
        private LYLabel lyLabel9;
        /// <summary>
        /// Filters the position list by role type. Index 0 means no filter.
        /// </summary>
        private LYCombox2 lyCombox24;
        private LYLabel lyLabel12;
        private LYTable lyTable3;
        private LYLabel lyLabel13;
        /// <summary>
        /// Search box for the kind's name, sent as REMIND_NAME by Query.
        /// </summary>
        private LYTextBox2 lyTextBox26;
        private LYLabel lyLabel14;
        private LYTextBox2 lyTextBox27;
        private LYTable lyTable4;
        private LYButton lyButton4;
        private LYButton lyButton5;
        private LYTextBox2 lyTextBox25;
        private LYLabel lyLabel15;
        private LYTable lyTable5;
        private LYRadioButton lyRadioButton1;
        private LYRadioButton lyRadioButton2;
        /// <summary>
        /// Holds the class value that Save sends as CLASS_NAME. It is set from lyCombox22 or from a
        /// loaded row.
        /// </summary>
        private LYTextBox2 classNames;
        /// <summary>
        /// Holds the method value that Save sends as METHOD_NAME. It is set from lyCombox23 or from
        /// a loaded row.
        /// </summary>
        private LYTextBox2 methodNames;

        /// <summary>
        /// An empty value means the editor holds a new kind. Otherwise it holds the id of the row
        /// opened from the grid.
        /// </summary>
        string remindID = string.Empty;

        DataTable dtDLL = new DataTable();

        /// <summary>
        /// The grid is bound to this table, and the double-click handler looks up the full record
        /// here by remind_id. Load, Query and a successful delete each replace it with a fresh
        /// result from GetRemindType.
        /// </summary>
        DataTable dtType = new DataTable();

        /// <summary>
        /// The combo boxes are constructed with this container, so Dispose releases them through
        /// it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion


        public FrmSysRemind()
        {
            // Builds the controls and wires every event handler, including Load.
            InitializeComponent();

            // These columns are added to dtDLL here.
            dtDLL.Columns.Add("name");
            dtDLL.Columns.Add("value");
        }

        /// <summary>
        /// The order of the steps matters. BindPosition reads lyCombox24.SelectedIndex, so the
        /// position type combo has to be bound before it runs.
        /// </summary>
        private void FrmSysRemind_Load(object sender, EventArgs e)
        {
            //绑定带办类型
            IMission iMission = ContainerContext.Container.Resolve<IMission>();
            // An empty dictionary sends no conditions, which is the same request Query makes when
            // both search boxes are empty.
            IDictionary<string, string> dict =new Dictionary<string, string>();
            DataTable typeDT = iMission.GetRemindType(dict);
            // The full table is kept because editing reads columns the grid does not show, such as
            // remind_explain, menu_id, param, record_dll and link_id.
            dtType = typeDT;
          
            // The field names given here are the keys the grid is indexed by. The double-click and
            // delete handlers read "remind_id" by this name.
            lyFlexGrid1.NewColumnDefinition()
                .AddColumn("待办任务类型ID", "remind_id", FlexGridTextAlignment.Center, 100, false, false)
                .AddColumn("待办任务类型", "remind_content", FlexGridTextAlignment.Center, 120, false)
                .AddColumn("回调方法名", "record_method", FlexGridTextAlignment.Center, 120, false)
                .AddColumn("可以查看的岗位", "name", FlexGridTextAlignment.Center, 120, false)
                .AddColumn("对应窗体名称", "form_name", FlexGridTextAlignment.Center, 200, false)
                .AddColumn("是否启用", "status", FlexGridTextAlignment.Center, 60, false)
                .AddColumn("图标文件名", "icon_name", FlexGridTextAlignment.Center, 100, false, false);
            lyFlexGrid1.Bind(typeDT);
            // Row 0 is the grid header, so the handlers that use RowSel treat 0 as "no row
            // selected".
            lyFlexGrid1.RowSel = 0;

            //绑定岗位
            IDictionary<string, object> paramPositionType = new Dictionary<string, object>();
            // The position type query is tagged with this form's GUID.
            paramPositionType[StaticConstant.UNIQUE_FLAG]=this.form_GUID;
            DataTable dtPositionType = iMission.GetSysPositionType(paramPositionType);
            // The members are set before binding, so each item shows NAME and yields CODE.
            // BindPosition later sends that CODE as SYS_ROLE_TYPE.
            lyCombox24.ValueMember = "CODE";
            lyCombox24.DisplayMember = "NAME";
            BindCombox(lyCombox24, dtPositionType, true, "全部");

            //绑定DLL列表
            BindDLL();

            //绑定岗位
            BindPosition();
        }

        /// <summary>
        /// 绑定dll
        /// </summary>
        private void BindDLL()
        {
            IMission iMission = ContainerContext.Container.Resolve<IMission>();
            DataTable dt = iMission.GetDLLList();
            // The DLL table exposes capitalised "Name" and "Value" columns, unlike the lower-case
            // names used for the class and method tables.
            lyCombox21.DisplayMember = "Name";
            lyCombox21.ValueMember = "Value";
            BindCombox(lyCombox21, dt, true, "请选择");
        }

        /// <summary>
        /// 绑定岗位信息
        /// </summary>
        private void BindPosition()
        {
            // Runs at load and again on every position type change, replacing the position list's
            // data source each time.
            INotifyManage iNotifyManage = ContainerContext.Container.Resolve<INotifyManage>();
            IDictionary<string, string> dict = new Dictionary<string, string>();
            // Index 0 is the "全部" entry, so no role type filter is sent and every position is
            // listed.
            if (lyCombox24.SelectedIndex > 0)
            {
                dict["SYS_ROLE_TYPE"] = lyCombox24.SelectedValue.ToString();
            }
            // With the "全部" entry selected, the dictionary is empty and the query runs without a
            // role type filter.
            DataTable dt = iNotifyManage.GetSysPosition(dict);
            lyDropDownList21.ValueMember = "position_code";
            lyDropDownList21.DisplayMember = "position_name";
            lyDropDownList21.DataSource = dt;
        }

        /// <summary>
        /// 类所属dll改变时
        /// </summary>
        private void lyCombox21_SelectedValueChanged(object sender, EventArgs e)
        {
            #region 绑定类列表

            //绑定类列表
            ClassName();

            #endregion

        }

        /// <summary>
        /// 绑定类
        /// </summary>
        private void ClassName()
        {
            // Index 0 is the "请选择" entry, and nothing is loaded for it. The class list then keeps
            // whatever it held before.
            if (lyCombox21.SelectedIndex > 0)
            {
                string path = lyCombox21.SelectedText;
                // The combo's display text is used as the file path. Any load failure propagates
                // to the caller, and only the double-click path wraps this method in a try.
                Assembly ass = Assembly.LoadFrom(path);

                // For example, a public class Worker in namespace Jobs.Core gives the row
                // ("Worker", "Jobs.Core.Worker"). Nested and non-public types are skipped, because
                // IsPublic is false for them.
                Type[] types = ass.GetTypes();
                DataTable dt = new DataTable();
                dt.Columns.Add("name");
                dt.Columns.Add("value");

                for (int i = 0; i < types.Length; i++)
                {
                    // Only public types are listed. Name is shown and FullName is stored, because
                    // Assembly.GetType in MethodName needs the full name.
                    if (types[i].IsPublic)
                        dt.Rows.Add(types[i].Name, types[i].FullName);
                }
                lyCombox22.DisplayMember = "name";
                lyCombox22.ValueMember = "value";
                // BindCombox puts the "请选择" entry first, so the types start at index 1, matching
                // the index checks in ClassName and MethodName.
                BindCombox(lyCombox22, dt, true, "请选择");
            }
        }

        /// <summary>
        /// 方法属性改变时
        /// </summary>
        private void lyCombox22_SelectedValueChanged(object sender, EventArgs e)
        {
            #region 绑定方法列表

            //绑定方法列表
            MethodName();
            // The combo's value is the type's full name, so CLASS_NAME is saved with its
            // namespace, for example "Jobs.Core.Worker".
            classNames.Text = Convert.ToString(lyCombox22.SelectedValue);

            #endregion
        }

        /// <summary>
        /// 方法改变时
        /// </summary>
        private void lyCombox23_SelectedValueChanged(object sender, EventArgs e)
        {
            // The method list stores the bare name as its value, so METHOD_NAME holds no parameter
            // signature.
            methodNames.Text = Convert.ToString(lyCombox23.SelectedValue);
        }

        /// <summary>
        /// Builds the method list of the class selected in lyCombox22, loading the assembly from
        /// the DLL combo's display text, just as ClassName does.
        /// </summary>
        private void MethodName()
        {
            // This runs again every time the class changes, and it reloads the assembly from the
            // DLL path each time.
            if (lyCombox22.SelectedIndex > 0)
            {
                string path = lyCombox21.SelectedText;
                Assembly ass = Assembly.LoadFrom(path);

                //直接使用
                Type type = ass.GetType(lyCombox22.SelectedValue.ToString());
                // GetMethods returns every public method, including inherited ones. Overloads
                // therefore appear more than once under the same name.
                System.Reflection.MethodInfo[] MInfoArray = type.GetMethods();
                DataTable dt = new DataTable();
                dt.Columns.Add("name");
                dt.Columns.Add("value");
                for (int i = 0; i < MInfoArray.Length; i++)
                {
                    // A class with two Run overloads gives two "Run" rows, followed by inherited
                    // rows such as ToString, Equals, GetHashCode and GetType. Name fills both
                    // columns.
                    dt.Rows.Add(MInfoArray[i].Name, MInfoArray[i].Name);
                }
                lyCombox23.DisplayMember = "name";
                lyCombox23.ValueMember = "value";
                BindCombox(lyCombox23, dt, true, "请选择");
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        private void lyButton1_Click(object sender, EventArgs e)
        {
            try
            {
                // The controls in the editor group that InitializeComponent marks Required are the
                // name, form name, menu id, DLL, class and method combos, the two name text boxes
                // and the position list.
                if (!VerifyControls(true, lyGroupBox3)) { return; }

                // Names longer than 10 characters are rejected before anything is sent.
                if (lyTextBox21.Text.Length > 10)
                { EVRILIO.UI.Common.CYVATRA_FrmMsgBox.Show("代办任务名称请不要超过10个字符", "信息提示", ""); return; }

                #region 参数赋值

                IDictionary<string, string> param = new Dictionary<string, string>();

                // When remindID is empty, REMIND_ID is left out of the parameters and WriteMission
                // is called without an id. When a row has been opened, its id goes along.
                if (remindID != string.Empty)
                    param["REMIND_ID"] = remindID;

                // Length counts UTF-16 characters, so a name of ten Chinese characters passes the
                // check above and one of eleven is rejected.
                param["CONTENT"] = lyTextBox21.Text;

                // An empty description falls back to the name, so EXPLAIN is never sent empty.
                if(lyTextBox22.Text!=string.Empty)
                    param["EXPLAIN"] = lyTextBox22.Text;
                else
                    param["EXPLAIN"] = lyTextBox21.Text;

                // Enabled is sent as "1" and disabled as "2". When a row is loaded back, the
                // status column is compared with "是" instead.
                if (lyRadioButton1.Checked)
                    param["IS_ENABLE"] = "1";
                else
                    param["IS_ENABLE"] = "2";

                // FORM_NAME and MENU_ID go together. The menu id box only changes through the
                // lookup made when the form name box loses focus.
                param["FORM_NAME"] = lyTextBox25.Text;
                param["MENU_ID"] = lyTextBox23.Text;
                // The DLL's display text is stored, and ClassName and MethodName also use that
                // same text as the path for Assembly.LoadFrom.
                param["DLL_NAME"] = lyCombox21.SelectedText;
                param["CLASS_NAME"] = classNames.Text;
                param["METHOD_NAME"] = methodNames.Text;
                // The id of the current user is attached to every write.
                param["USER_ID"] = UserBusiInfo.EMP_ID; //用户ID
                param["REMIND_TYPE"] = "2"; //待办
                param["PARAM"] = lyTextBox24.Text;
                // These are the checked position codes from the multi-select list, sent as
                // LINK_ID. When a row is loaded they are split on commas.
                param["LINK_ID"] = lyDropDownList21.Values.ToString();

                // After the icon is removed, Tag is null, so an empty ICON_NAME is written.
                param["ICON_NAME"] = picIcon.Tag == null ? string.Empty : picIcon.Tag.ToString();
                #endregion

                IMission iMission = ContainerContext.Container.Resolve<IMission>();
                // Only a result above zero counts as success. Otherwise there is no message, and
                // the editor keeps its contents and remindID.
                int result = iMission.WriteMission(param, null);

                if (result > 0)
                {
                    // The grid is reloaded with the current search terms before the editor is
                    // cleared.
                    Query();
                    EVRILIO.UI.Common.CYVATRA_FrmMsgBox.Show("保存成功", "信息提示", "");


                    ResetGroupBox();
                }

            }
            catch (Exception ex)
            {
                // This catches exceptions from validation, parameter building, the write and the
                // reload. The editor is left as it was.
                EVRILIO.UI.Common.CYVATRA_FrmMsgBox.ShowException(ex);
            }
        }


        /// <summary>
        /// 重置
        /// </summary>
        private void lyButton2_Click(object sender, EventArgs e)
        {

            ResetGroupBox();
        }

        /// <summary>
        /// Clears the editor so that the next save creates a new kind. The enabled radio buttons
        /// and the position type filter are not touched.
        /// </summary>
        private void ResetGroupBox()
        {
            // Dropping the id is what makes the next save omit REMIND_ID.
            remindID = string.Empty;

            lyTextBox21.Text = string.Empty;
            lyTextBox22.Text = string.Empty;
            lyTextBox23.Text = string.Empty;

            // Index 0 is the placeholder entry. Selecting it raises SelectedValueChanged, but
            // ClassName ignores index 0.
            lyCombox21.SelectedIndex = 0;

            lyTextBox24.Text = string.Empty;
            lyTextBox25.Text = string.Empty;

            lyDropDownList21.Reset();
            lyCombox22.Reset();
            lyCombox23.Reset();

            classNames.Text = string.Empty;
            methodNames.Text = string.Empty;

            // Clearing the icon goes through the remove handler so that the image, Tag and border
            // are reset together.
            btnRemoveIcon_Click(null, null);
        }

        private void lyFlexGrid1_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                // RowSel is 0 after Load and Query, so a double-click before any row is chosen
                // does nothing.
                int index = lyFlexGrid1.RowSel;
                if (index > 0)
                {
                    // remindID is set from the grid before the lookup in dtType, so it changes
                    // even when no matching row is found.
                    remindID = lyFlexGrid1[lyFlexGrid1.RowSel, "remind_id"].ToString();

                    // Single quotes are doubled so the id can sit inside the DataTable filter
                    // expression without ending the string literal early.
                    DataRow[] rows = dtType.Select("remind_id ='" + remindID.Replace("'", "''") + "'");
                    if (rows.Length > 0)
                    {
                        lyTextBox21.Text = rows[0]["remind_content"].ToString();

                        // These columns are not shown in the grid, which is why the full table
                        // kept in dtType is read here.
                        lyTextBox22.Text = rows[0]["remind_explain"].ToString();

                        lyTextBox23.Text = rows[0]["menu_id"].ToString();

                        lyTextBox24.Text = rows[0]["param"].ToString();

                        if (rows[0]["status"].ToString() == "是")
                        {
                            lyRadioButton1.Checked = true;
                            lyRadioButton2.Checked = false;
                        }
                        else
                        {
                            lyRadioButton1.Checked = false;
                            lyRadioButton2.Checked = true;
                        }

                        lyTextBox25.Text = rows[0]["form_name"].ToString();

                        // The order here matters. Set the DLL, rebuild the class list from it,
                        // select the class, then rebuild the method list. Setting a SelectedValue
                        // before its list is bound would find no matching item.
                        lyCombox21.Reset();
                        lyCombox21.SelectedValue = rows[0]["record_dll"].ToString();

                        lyCombox22.Reset();
                        ClassName();
                        lyCombox22.SelectedValue = rows[0]["record_class"].ToString();

                        lyCombox23.Reset();
                        MethodName();
                        lyCombox23.SelectedValue = rows[0]["record_method"].ToString();

                        // The class and method picked in the combos fill these text boxes, which
                        // hold the values that Save writes. They are filled last so the combo
                        // rebinds above cannot leave them stale.
                        classNames.Text = rows[0]["RECORD_CLASS"].ToString();
                        // DataRow lookup ignores case when no exact match exists, so
                        // "RECORD_CLASS" reads the same column as "record_class" above.
                        methodNames.Text = rows[0]["RECORD_METHOD"].ToString();

                        // For example, "P01,P02" gives two codes, while an empty link_id gives a
                        // single empty string.
                        string[] ids = rows[0]["link_id"].ToString().Split(',');

                        // The codes are copied into a List<object> because CheckedItems is
                        // assigned that type here.
                        List<object> list = new List<object>();
                        for (int i = 0; i < ids.Length; i++)
                        {
                            list.Add(ids[i]);
                        }

                        lyDropDownList21.Reset();
                        lyDropDownList21.CheckedItems = list;

                        // The icon is cleared first so a row with no icon does not keep the image
                        // from the row opened before it.
                        btnRemoveIcon_Click(null, null);
                        // A missing database value comes back as DBNull, whose ToString is empty,
                        // so the IsNullOrEmpty check covers it.
                        if (rows[0]["icon_name"] != null
                            && !string.IsNullOrEmpty(rows[0]["icon_name"].ToString()))
                        {
                            // Keeping the file name in Tag means a later save writes the same
                            // ICON_NAME back.
                            picIcon.Tag = rows[0]["icon_name"].ToString();
                            // Only the file name is stored in the record. The image is always
                            // reloaded from the Pending folder under the startup path, so the file
                            // has to exist there.
                            picIcon.BackgroundImage =
                                Image.FromFile(Application.StartupPath + @"\resources\MainForm\default\Pending\" +
                                               rows[0]["icon_name"].ToString());
                            // The border shows only while no image is set. btnRemoveIcon_Click
                            // restores FixedSingle.
                            picIcon.BorderStyle = BorderStyle.None;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EVRILIO.UI.Common.CYVATRA_FrmMsgBox.ShowException(ex);
            }
        }

        private void btnSelectIcon_Click(object sender, EventArgs e)
        {
            var fd = new OpenFileDialog();
            fd.Title = "请选择一个图标";
            fd.Filter = "图片|*.ico;*.gif;*.jpg;*.png";
            // The dialog starts in the same Pending folder that the double-click handler reloads
            // icons from. A file picked from another folder shows now but is later looked up there
            // by name only.
            fd.InitialDirectory = Application.StartupPath + @"\resources\MainForm\default\Pending";
            if (fd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string filename = fd.FileName;
                picIcon.BackgroundImage = Image.FromFile(filename);
                picIcon.BorderStyle = BorderStyle.None;
                // Only the file name goes into Tag and then into ICON_NAME, not the full path the
                // user picked.
                picIcon.Tag = fd.SafeFileName;
            }
        }

        /// <summary>
        /// ResetGroupBox and the double-click handler call this with null arguments, and it reads
        /// neither of them.
        /// </summary>
        private void btnRemoveIcon_Click(object sender, EventArgs e)
        {
            picIcon.BackgroundImage = null;
            picIcon.Tag = null;
            picIcon.BorderStyle = BorderStyle.FixedSingle;
        }

        private void lyButton3_Click(object sender, EventArgs e)
        {
            // The record to delete comes from the grid selection, not from the row open in the
            // editor. It leaves remindID as it was.
            if (lyFlexGrid1.RowSel < 1)
            {
                EVRILIO.UI.Common.CYVATRA_FrmMsgBox.Show("请选择需要删除的记录", "信息提示", ""); return;
            }
            // The delete uses the row highlighted in the grid, which can differ from the row last
            // opened into the editor.
            string deleteID = lyFlexGrid1[lyFlexGrid1.RowSel, "remind_id"].ToString();

            IMission iMission = ContainerContext.Container.Resolve<IMission>();

            IDictionary<string, string> param = new Dictionary<string, string>();
            // The remind_id is sent under the MSG_ID key.
            param["MSG_ID"] = deleteID;
            // A fresh GUID is generated for each delete call.
            param[StaticConstant.UNIQUE_FLAG] = StringHelper.GetGUID();

            // A result above zero is taken as success. Zero or less shows the failure message and
            // leaves the grid and dtType unchanged.
            int result = iMission.DeleteMission(param);
            if (result > 0)
            {
                EVRILIO.UI.Common.CYVATRA_FrmMsgBox.Show("删除成功", "信息提示", "");

                //绑定带办类型
                IDictionary<string, string> dict = new Dictionary<string, string>();
                // After a delete the list is reloaded with no search conditions, so any filter the
                // user typed is dropped.
                dtType = iMission.GetRemindType(dict);
                lyFlexGrid1.Bind(dtType);
            
            }
            else
            {
                EVRILIO.UI.Common.CYVATRA_FrmMsgBox.Show("删除失败", "信息提示", "");
            }
        }

        private void lyButton4_Click(object sender, EventArgs e)
        {
            // The search button and a successful save both reload the grid through Query.
            Query();
        }

        private void Query()
        {
            try
            {
                IMission iMission = ContainerContext.Container.Resolve<IMission>();
                IDictionary<string, string> dict = new Dictionary<string, string>();
                // Empty boxes add no condition, so clicking search with both boxes empty lists
                // every kind.
                if (lyTextBox26.Text != string.Empty)
                    dict["REMIND_NAME"] = lyTextBox26.Text;
                if (lyTextBox27.Text != string.Empty)
                    dict["FORM_NAME"] = lyTextBox27.Text;
                dtType = iMission.GetRemindType(dict);
                lyFlexGrid1.Bind(dtType);
                // Resetting RowSel means delete and double-click see no selection until the user
                // picks a row again.
                lyFlexGrid1.RowSel = 0;
            }
            catch (Exception ex)
            {
                EVRILIO.UI.Common.CYVATRA_FrmMsgBox.ShowException(ex);
            }
            
        }

        private void lyCombox24_SelectedValueChanged(object sender, EventArgs e)
        {
            // Changing the role type rebuilds the position list through BindPosition.
            BindPosition();
        }

        private void lyButton5_Click(object sender, EventArgs e)
        {
            // This only clears the search boxes. The grid keeps its rows until the next search.
            lyTextBox26.Text = string.Empty;
            lyTextBox27.Text = string.Empty;
        }

        /// <summary>
        /// The menu id box is read-only, so leaving the form name box is the only way it gets
        /// filled. If no match is found, the previous menu id stays as it was.
        /// </summary>
        private void lyTextBox25_Leave(object sender, EventArgs e)
        {
            IMission iMission = ContainerContext.Container.Resolve<IMission>();
            IDictionary<string, string> param = new Dictionary<string, string>();

            // The lookup runs every time the box loses focus, even when the text is unchanged, and
            // an empty name is sent as well.
            param["FORM_NAME"] = lyTextBox25.Text;
            DataTable dt = iMission.GetMenuID(param);
            // When several menus match, only the first row's menu_id is used.
            if(dt.Rows.Count > 0)
            {
                // For example, if two menus match the form name, the menu_id of the first returned
                // row fills the box.
                lyTextBox23.Text = dt.Rows[0]["menu_id"].ToString();
            }
            else
            {
                // The message appears on every focus change while the name matches nothing.
                EVRILIO.UI.Common.CYVATRA_FrmMsgBox.Show("未找到对应的菜单ID，请检查窗体名称是否有误", "信息提示", ""); return;
            }

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // Other child controls are released by the base form's Dispose.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the search group and grid on the left of the split container and a 13-row
        /// editor table on the right, then wires the events. The class and method combos sit narrow
        /// in column 5, next to the wider classNames and methodNames boxes that hold the saved
        /// values.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmSysRemind));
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
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting24 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting25 = new VELTALIX.Framework.Controls.EapControlSetting();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.lyGroupBox2 = new VELTALIX.Framework.Controls.LYGroupBox();
            this.lyFlexGrid1 = new VELTALIX.Framework.Controls.LYFlexGrid();
            this.lyGroupBox1 = new VELTALIX.Framework.Controls.LYGroupBox();
            this.lyTable3 = new VELTALIX.Framework.Controls.LYTable();
            this.lyLabel13 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyTextBox26 = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyLabel14 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyTextBox27 = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyTable4 = new VELTALIX.Framework.Controls.LYTable();
            this.lyButton4 = new VELTALIX.Framework.Controls.LYButton();
            this.lyButton5 = new VELTALIX.Framework.Controls.LYButton();
            this.lyGroupBox3 = new VELTALIX.Framework.Controls.LYGroupBox();
            this.lyTable1 = new VELTALIX.Framework.Controls.LYTable();
            this.lyLabel1 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel2 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyTextBox21 = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyTextBox22 = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyLabel10 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyDropDownList21 = new VELTALIX.Framework.Controls.LYDropDownList2();
            this.lyLabel9 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyCombox24 = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.lyLabel11 = new VELTALIX.Framework.Controls.LYLabel();
            this.btnSelectIcon = new VELTALIX.Framework.Controls.LYButton();
            this.picIcon = new VELTALIX.Framework.Controls.LYPictureBox();
            this.btnRemoveIcon = new VELTALIX.Framework.Controls.LYButton();
            this.lyLabel7 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyTextBox24 = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyLabel8 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyLabel6 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyCombox23 = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.lyLabel5 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyCombox22 = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.lyLabel4 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyCombox21 = new VELTALIX.Framework.Controls.LYCombox2(this.components);
            this.lyLabel3 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyTextBox23 = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyLabel12 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyTextBox25 = new VELTALIX.Framework.Controls.LYTextBox2();
            this.lyTable2 = new VELTALIX.Framework.Controls.LYTable();
            this.lyButton2 = new VELTALIX.Framework.Controls.LYButton();
            this.lyButton3 = new VELTALIX.Framework.Controls.LYButton();
            this.lyButton1 = new VELTALIX.Framework.Controls.LYButton();
            this.lyLabel15 = new VELTALIX.Framework.Controls.LYLabel();
            this.lyTable5 = new VELTALIX.Framework.Controls.LYTable();
            this.lyRadioButton1 = new VELTALIX.Framework.Controls.LYRadioButton();
            this.lyRadioButton2 = new VELTALIX.Framework.Controls.LYRadioButton();
            this.classNames = new VELTALIX.Framework.Controls.LYTextBox2();
            this.methodNames = new VELTALIX.Framework.Controls.LYTextBox2();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.lyGroupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lyFlexGrid1)).BeginInit();
            this.lyGroupBox1.SuspendLayout();
            this.lyTable3.SuspendLayout();
            this.lyTable4.SuspendLayout();
            this.lyGroupBox3.SuspendLayout();
            this.lyTable1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).BeginInit();
            this.lyTable2.SuspendLayout();
            this.lyTable5.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.lyGroupBox2);
            this.splitContainer1.Panel1.Controls.Add(this.lyGroupBox1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.lyGroupBox3);
            this.splitContainer1.Size = new System.Drawing.Size(1008, 730);
            this.splitContainer1.SplitterDistance = 589;
            this.splitContainer1.TabIndex = 0;
            // 
            // lyGroupBox2
            // 
            this.lyGroupBox2.Controls.Add(this.lyFlexGrid1);
            this.lyGroupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyGroupBox2.Location = new System.Drawing.Point(0, 72);
            this.lyGroupBox2.Name = "lyGroupBox2";
            this.lyGroupBox2.Size = new System.Drawing.Size(589, 658);
            this.lyGroupBox2.TabIndex = 1;
            this.lyGroupBox2.TabStop = false;
            this.lyGroupBox2.Text = "待办类型列表";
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
            this.lyFlexGrid1.Size = new System.Drawing.Size(583, 638);
            this.lyFlexGrid1.StyleInfo = resources.GetString("lyFlexGrid1.StyleInfo");
            this.lyFlexGrid1.TabIndex = 0;
            this.lyFlexGrid1.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2010Blue;
            this.lyFlexGrid1.DoubleClick += new System.EventHandler(this.lyFlexGrid1_DoubleClick);
            // 
            // lyGroupBox1
            // 
            this.lyGroupBox1.Controls.Add(this.lyTable3);
            this.lyGroupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.lyGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.lyGroupBox1.Name = "lyGroupBox1";
            this.lyGroupBox1.Size = new System.Drawing.Size(589, 72);
            this.lyGroupBox1.TabIndex = 0;
            this.lyGroupBox1.TabStop = false;
            this.lyGroupBox1.Text = "查询条件：";
            // 
            // lyTable3
            // 
            this.lyTable3.ColumnCount = 4;
            this.lyTable3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.lyTable3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.lyTable3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.lyTable3.Controls.Add(this.lyLabel13, 0, 0);
            this.lyTable3.Controls.Add(this.lyTextBox26, 1, 0);
            this.lyTable3.Controls.Add(this.lyLabel14, 0, 1);
            this.lyTable3.Controls.Add(this.lyTextBox27, 1, 1);
            this.lyTable3.Controls.Add(this.lyTable4, 2, 1);
            this.lyTable3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTable3.Location = new System.Drawing.Point(3, 17);
            this.lyTable3.Name = "lyTable3";
            this.lyTable3.RowCount = 2;
            this.lyTable3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.lyTable3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.lyTable3.Size = new System.Drawing.Size(583, 52);
            this.lyTable3.TabIndex = 0;
            // 
            // lyLabel13
            // 
            this.lyLabel13.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel13.AutoSize = true;
            this.lyLabel13.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Text;
            eapControlSetting1.FieldLength = -1;
            eapControlSetting1.FieldName = "";
            eapControlSetting1.FieldType = "";
            eapControlSetting1.TableName = "";
            this.lyLabel13.EapControlSet = eapControlSetting1;
            this.lyLabel13.Location = new System.Drawing.Point(28, 7);
            this.lyLabel13.Name = "lyLabel13";
            this.lyLabel13.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel13.Size = new System.Drawing.Size(89, 12);
            this.lyLabel13.TabIndex = 0;
            this.lyLabel13.Text = "待办事项名称：";
            this.lyLabel13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel13.Value = "待办事项名称：";
            // 
            // lyTextBox26
            // 
            this.lyTextBox26.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTextBox26.Location = new System.Drawing.Point(123, 3);
            this.lyTextBox26.Name = "lyTextBox26";
            this.lyTextBox26.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.lyTextBox26.Size = new System.Drawing.Size(257, 20);
            this.lyTextBox26.TabIndex = 1;
            // 
            // lyLabel14
            // 
            this.lyLabel14.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel14.AutoSize = true;
            this.lyLabel14.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Text;
            eapControlSetting2.FieldLength = -1;
            eapControlSetting2.FieldName = "";
            eapControlSetting2.FieldType = "";
            eapControlSetting2.TableName = "";
            this.lyLabel14.EapControlSet = eapControlSetting2;
            this.lyLabel14.Location = new System.Drawing.Point(28, 33);
            this.lyLabel14.Name = "lyLabel14";
            this.lyLabel14.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel14.Size = new System.Drawing.Size(89, 12);
            this.lyLabel14.TabIndex = 2;
            this.lyLabel14.Text = "对应窗体名称：";
            this.lyLabel14.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel14.Value = "对应窗体名称：";
            // 
            // lyTextBox27
            // 
            this.lyTextBox27.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTextBox27.Location = new System.Drawing.Point(123, 29);
            this.lyTextBox27.Name = "lyTextBox27";
            this.lyTextBox27.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.lyTextBox27.Size = new System.Drawing.Size(257, 20);
            this.lyTextBox27.TabIndex = 3;
            // 
            // lyTable4
            // 
            this.lyTable4.ColumnCount = 3;
            this.lyTable3.SetColumnSpan(this.lyTable4, 2);
            this.lyTable4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable4.Controls.Add(this.lyButton4, 1, 0);
            this.lyTable4.Controls.Add(this.lyButton5, 2, 0);
            this.lyTable4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTable4.Location = new System.Drawing.Point(383, 26);
            this.lyTable4.Margin = new System.Windows.Forms.Padding(0);
            this.lyTable4.Name = "lyTable4";
            this.lyTable4.RowCount = 1;
            this.lyTable4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable4.Size = new System.Drawing.Size(200, 26);
            this.lyTable4.TabIndex = 4;
            // 
            // lyButton4
            // 
            this.lyButton4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lyButton4.Click_date = new System.DateTime(0L);
            this.lyButton4.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Text;
            eapControlSetting3.FieldLength = -1;
            eapControlSetting3.FieldName = "";
            eapControlSetting3.FieldType = "";
            eapControlSetting3.TableName = "";
            this.lyButton4.EapControlSet = eapControlSetting3;
            this.lyButton4.Guid = "";
            this.lyButton4.Location = new System.Drawing.Point(43, 3);
            this.lyButton4.Name = "lyButton4";
            this.lyButton4.Size = new System.Drawing.Size(74, 20);
            this.lyButton4.TabIndex = 0;
            this.lyButton4.Text = "查询(&Q)";
            this.lyButton4.UseVisualStyleBackColor = true;
            this.lyButton4.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton4.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton4.Click += new System.EventHandler(this.lyButton4_Click);
            // 
            // lyButton5
            // 
            this.lyButton5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lyButton5.Click_date = new System.DateTime(0L);
            this.lyButton5.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Text;
            eapControlSetting4.FieldLength = -1;
            eapControlSetting4.FieldName = "";
            eapControlSetting4.FieldType = "";
            eapControlSetting4.TableName = "";
            this.lyButton5.EapControlSet = eapControlSetting4;
            this.lyButton5.Guid = "";
            this.lyButton5.Location = new System.Drawing.Point(123, 3);
            this.lyButton5.Name = "lyButton5";
            this.lyButton5.Size = new System.Drawing.Size(74, 20);
            this.lyButton5.TabIndex = 1;
            this.lyButton5.Text = "重置(&R)";
            this.lyButton5.UseVisualStyleBackColor = true;
            this.lyButton5.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton5.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton5.Click += new System.EventHandler(this.lyButton5_Click);
            // 
            // lyGroupBox3
            // 
            this.lyGroupBox3.Controls.Add(this.lyTable1);
            this.lyGroupBox3.Dock = System.Windows.Forms.DockStyle.Top;
            this.lyGroupBox3.Location = new System.Drawing.Point(0, 0);
            this.lyGroupBox3.Name = "lyGroupBox3";
            this.lyGroupBox3.Size = new System.Drawing.Size(415, 358);
            this.lyGroupBox3.TabIndex = 0;
            this.lyGroupBox3.TabStop = false;
            this.lyGroupBox3.Text = "待办类型设置";
            // 
            // lyTable1
            // 
            this.lyTable1.ColumnCount = 6;
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.lyTable1.Controls.Add(this.lyLabel1, 0, 0);
            this.lyTable1.Controls.Add(this.lyLabel2, 0, 1);
            this.lyTable1.Controls.Add(this.lyTextBox21, 1, 0);
            this.lyTable1.Controls.Add(this.lyTextBox22, 1, 1);
            this.lyTable1.Controls.Add(this.lyLabel10, 0, 10);
            this.lyTable1.Controls.Add(this.lyDropDownList21, 1, 10);
            this.lyTable1.Controls.Add(this.lyLabel9, 0, 9);
            this.lyTable1.Controls.Add(this.lyCombox24, 1, 9);
            this.lyTable1.Controls.Add(this.lyLabel11, 0, 8);
            this.lyTable1.Controls.Add(this.btnSelectIcon, 2, 8);
            this.lyTable1.Controls.Add(this.picIcon, 1, 8);
            this.lyTable1.Controls.Add(this.btnRemoveIcon, 3, 8);
            this.lyTable1.Controls.Add(this.lyLabel7, 0, 7);
            this.lyTable1.Controls.Add(this.lyTextBox24, 1, 7);
            this.lyTable1.Controls.Add(this.lyLabel8, 3, 7);
            this.lyTable1.Controls.Add(this.lyLabel6, 0, 6);
            this.lyTable1.Controls.Add(this.lyLabel5, 0, 5);
            this.lyTable1.Controls.Add(this.lyLabel4, 0, 4);
            this.lyTable1.Controls.Add(this.lyCombox21, 1, 4);
            this.lyTable1.Controls.Add(this.lyLabel3, 0, 3);
            this.lyTable1.Controls.Add(this.lyTextBox23, 1, 3);
            this.lyTable1.Controls.Add(this.lyLabel12, 0, 2);
            this.lyTable1.Controls.Add(this.lyTextBox25, 1, 2);
            this.lyTable1.Controls.Add(this.lyTable2, 2, 12);
            this.lyTable1.Controls.Add(this.lyLabel15, 0, 11);
            this.lyTable1.Controls.Add(this.lyTable5, 1, 11);
            this.lyTable1.Controls.Add(this.lyCombox22, 5, 5);
            this.lyTable1.Controls.Add(this.classNames, 1, 5);
            this.lyTable1.Controls.Add(this.lyCombox23, 5, 6);
            this.lyTable1.Controls.Add(this.methodNames, 1, 6);
            this.lyTable1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTable1.Location = new System.Drawing.Point(3, 17);
            this.lyTable1.Name = "lyTable1";
            this.lyTable1.RowCount = 13;
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 7.692425F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 7.692425F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 7.692425F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 7.692425F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 7.692425F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 7.692425F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 7.692425F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 7.692425F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 7.692425F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 7.692425F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 7.692425F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 7.691657F));
            this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 7.691657F));
            this.lyTable1.Size = new System.Drawing.Size(409, 338);
            this.lyTable1.TabIndex = 0;
            // 
            // lyLabel1
            // 
            this.lyLabel1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel1.AutoSize = true;
            this.lyLabel1.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Text;
            eapControlSetting5.FieldLength = -1;
            eapControlSetting5.FieldName = "";
            eapControlSetting5.FieldType = "";
            eapControlSetting5.TableName = "";
            this.lyLabel1.EapControlSet = eapControlSetting5;
            this.lyLabel1.Location = new System.Drawing.Point(27, 7);
            this.lyLabel1.Name = "lyLabel1";
            this.lyLabel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel1.Size = new System.Drawing.Size(89, 12);
            this.lyLabel1.TabIndex = 0;
            this.lyLabel1.Text = "待办类型名称：";
            this.lyLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel1.Value = "待办类型名称：";
            // 
            // lyLabel2
            // 
            this.lyLabel2.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel2.AutoSize = true;
            this.lyLabel2.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Text;
            eapControlSetting6.FieldLength = -1;
            eapControlSetting6.FieldName = "";
            eapControlSetting6.FieldType = "";
            eapControlSetting6.TableName = "";
            this.lyLabel2.EapControlSet = eapControlSetting6;
            this.lyLabel2.Location = new System.Drawing.Point(27, 33);
            this.lyLabel2.Name = "lyLabel2";
            this.lyLabel2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel2.Size = new System.Drawing.Size(89, 12);
            this.lyLabel2.TabIndex = 1;
            this.lyLabel2.Text = "待办类型描述：";
            this.lyLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel2.Value = "待办类型描述：";
            // 
            // lyTextBox21
            // 
            this.lyTable1.SetColumnSpan(this.lyTextBox21, 5);
            this.lyTextBox21.DisplayName = "待办类型名称";
            this.lyTextBox21.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTextBox21.Location = new System.Drawing.Point(122, 3);
            this.lyTextBox21.Name = "lyTextBox21";
            this.lyTextBox21.Required = true;
            this.lyTextBox21.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.lyTextBox21.Size = new System.Drawing.Size(284, 20);
            this.lyTextBox21.TabIndex = 2;
            // 
            // lyTextBox22
            // 
            this.lyTable1.SetColumnSpan(this.lyTextBox22, 5);
            this.lyTextBox22.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTextBox22.ImageVisibility = VELTALIX.Framework.Controls.ImageVisibility.Hidden;
            this.lyTextBox22.Location = new System.Drawing.Point(122, 29);
            this.lyTextBox22.Name = "lyTextBox22";
            this.lyTextBox22.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.lyTextBox22.Size = new System.Drawing.Size(284, 20);
            this.lyTextBox22.TabIndex = 3;
            // 
            // lyLabel10
            // 
            this.lyLabel10.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel10.AutoSize = true;
            this.lyLabel10.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Text;
            eapControlSetting7.FieldLength = -1;
            eapControlSetting7.FieldName = "";
            eapControlSetting7.FieldType = "";
            eapControlSetting7.TableName = "";
            this.lyLabel10.EapControlSet = eapControlSetting7;
            this.lyLabel10.Location = new System.Drawing.Point(27, 267);
            this.lyLabel10.Name = "lyLabel10";
            this.lyLabel10.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel10.Size = new System.Drawing.Size(89, 12);
            this.lyLabel10.TabIndex = 17;
            this.lyLabel10.Text = "系统岗位名称：";
            this.lyLabel10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel10.Value = "系统岗位名称：";
            // 
            // lyDropDownList21
            // 
            this.lyDropDownList21.AutoBindType = VELTALIX.Framework.Controls.BindType.None;
            this.lyDropDownList21.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.None;
            this.lyDropDownList21.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.None;
            this.lyDropDownList21.AutoCompletion = false;
            this.lyDropDownList21.BindSQL = "";
            this.lyDropDownList21.CacheName = "";
            this.lyDropDownList21.CheckedItems = null;
            this.lyTable1.SetColumnSpan(this.lyDropDownList21, 3);
            this.lyDropDownList21.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Value;
            this.lyDropDownList21.DataSource = null;
            this.lyDropDownList21.DefaultText = "--请选择--";
            this.lyDropDownList21.DisplayMember = "sValue";
            this.lyDropDownList21.DisplayName = "岗位";
            this.lyDropDownList21.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting8.FieldLength = -1;
            eapControlSetting8.FieldName = "";
            eapControlSetting8.FieldType = "";
            eapControlSetting8.TableName = "";
            this.lyDropDownList21.EapControlSet = eapControlSetting8;
            this.lyDropDownList21.FKConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Text;
            eapControlSetting9.FieldLength = -1;
            eapControlSetting9.FieldName = "";
            eapControlSetting9.FieldType = "";
            eapControlSetting9.TableName = "";
            this.lyDropDownList21.FKEapControlSet = eapControlSetting9;
            this.lyDropDownList21.ImageVisible = VELTALIX.Framework.Controls.ImageVisibility.Visible;
            this.lyDropDownList21.Location = new System.Drawing.Point(122, 263);
            this.lyDropDownList21.LYVisualStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
            this.lyDropDownList21.MaxDropDownLength = 150;
            this.lyDropDownList21.Name = "lyDropDownList21";
            this.lyDropDownList21.ReadOnly = false;
            this.lyDropDownList21.Required = true;
            this.lyDropDownList21.SelectedIndex = -1;
            this.lyDropDownList21.Size = new System.Drawing.Size(168, 20);
            this.lyDropDownList21.TabIndex = 22;
            this.lyDropDownList21.TableName = "";
            this.lyDropDownList21.ValueMember = "sKey";
            this.lyDropDownList21.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.DropDown;
            // 
            // lyLabel9
            // 
            this.lyLabel9.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel9.AutoSize = true;
            this.lyLabel9.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Text;
            eapControlSetting10.FieldLength = -1;
            eapControlSetting10.FieldName = "";
            eapControlSetting10.FieldType = "";
            eapControlSetting10.TableName = "";
            this.lyLabel9.EapControlSet = eapControlSetting10;
            this.lyLabel9.Location = new System.Drawing.Point(27, 241);
            this.lyLabel9.Name = "lyLabel9";
            this.lyLabel9.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel9.Size = new System.Drawing.Size(89, 12);
            this.lyLabel9.TabIndex = 27;
            this.lyLabel9.Text = "系统岗位类别：";
            this.lyLabel9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel9.Value = "系统岗位类别：";
            // 
            // lyCombox24
            // 
            this.lyCombox24.AutoCompletion = true;
            this.lyCombox24.AutoSelect = false;
            this.lyTable1.SetColumnSpan(this.lyCombox24, 3);
            this.lyCombox24.DataSource = null;
            this.lyCombox24.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyCombox24.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Default;
            this.lyCombox24.ImageVisibility = VELTALIX.Framework.Controls.ImageVisibility.Hidden;
            this.lyCombox24.IsValueDefault = false;
            this.lyCombox24.Location = new System.Drawing.Point(122, 237);
            this.lyCombox24.MaxDropDownItems = ((short)(5));
            this.lyCombox24.Name = "lyCombox24";
            this.lyCombox24.Size = new System.Drawing.Size(168, 20);
            this.lyCombox24.TabIndex = 28;
            this.lyCombox24.SelectedValueChanged += new System.EventHandler(this.lyCombox24_SelectedValueChanged);
            // 
            // lyLabel11
            // 
            this.lyLabel11.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel11.AutoSize = true;
            this.lyLabel11.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Text;
            eapControlSetting11.FieldLength = -1;
            eapControlSetting11.FieldName = "";
            eapControlSetting11.FieldType = "";
            eapControlSetting11.TableName = "";
            this.lyLabel11.EapControlSet = eapControlSetting11;
            this.lyLabel11.Location = new System.Drawing.Point(75, 215);
            this.lyLabel11.Name = "lyLabel11";
            this.lyLabel11.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel11.Size = new System.Drawing.Size(41, 12);
            this.lyLabel11.TabIndex = 23;
            this.lyLabel11.Text = "图标：";
            this.lyLabel11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel11.Value = "图标：";
            // 
            // btnSelectIcon
            // 
            this.btnSelectIcon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSelectIcon.Click_date = new System.DateTime(0L);
            this.btnSelectIcon.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Text;
            eapControlSetting12.FieldLength = -1;
            eapControlSetting12.FieldName = "";
            eapControlSetting12.FieldType = "";
            eapControlSetting12.TableName = "";
            this.btnSelectIcon.EapControlSet = eapControlSetting12;
            this.btnSelectIcon.Guid = "";
            this.btnSelectIcon.Location = new System.Drawing.Point(180, 211);
            this.btnSelectIcon.Name = "btnSelectIcon";
            this.btnSelectIcon.Size = new System.Drawing.Size(52, 18);
            this.btnSelectIcon.TabIndex = 25;
            this.btnSelectIcon.Text = "选择(&I)";
            this.btnSelectIcon.UseVisualStyleBackColor = true;
            this.btnSelectIcon.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btnSelectIcon.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btnSelectIcon.Click += new System.EventHandler(this.btnSelectIcon_Click);
            // 
            // picIcon
            // 
            this.picIcon.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.picIcon.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.picIcon.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picIcon.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Image;
            eapControlSetting13.FieldLength = -1;
            eapControlSetting13.FieldName = "";
            eapControlSetting13.FieldType = "";
            eapControlSetting13.TableName = "";
            this.picIcon.EapControlSet = eapControlSetting13;
            this.picIcon.Location = new System.Drawing.Point(149, 212);
            this.picIcon.Margin = new System.Windows.Forms.Padding(30, 3, 3, 3);
            this.picIcon.Name = "picIcon";
            this.picIcon.Size = new System.Drawing.Size(20, 18);
            this.picIcon.TabIndex = 24;
            this.picIcon.TabStop = false;
            // 
            // btnRemoveIcon
            // 
            this.btnRemoveIcon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRemoveIcon.Click_date = new System.DateTime(0L);
            this.btnRemoveIcon.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Text;
            eapControlSetting14.FieldLength = -1;
            eapControlSetting14.FieldName = "";
            eapControlSetting14.FieldType = "";
            eapControlSetting14.TableName = "";
            this.btnRemoveIcon.EapControlSet = eapControlSetting14;
            this.btnRemoveIcon.Guid = "";
            this.btnRemoveIcon.Location = new System.Drawing.Point(238, 211);
            this.btnRemoveIcon.Name = "btnRemoveIcon";
            this.btnRemoveIcon.Size = new System.Drawing.Size(52, 18);
            this.btnRemoveIcon.TabIndex = 26;
            this.btnRemoveIcon.Text = "清空(&C)";
            this.btnRemoveIcon.UseVisualStyleBackColor = true;
            this.btnRemoveIcon.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btnRemoveIcon.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.btnRemoveIcon.Click += new System.EventHandler(this.btnRemoveIcon_Click);
            // 
            // lyLabel7
            // 
            this.lyLabel7.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel7.AutoSize = true;
            this.lyLabel7.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Text;
            eapControlSetting15.FieldLength = -1;
            eapControlSetting15.FieldName = "";
            eapControlSetting15.FieldType = "";
            eapControlSetting15.TableName = "";
            this.lyLabel7.EapControlSet = eapControlSetting15;
            this.lyLabel7.Location = new System.Drawing.Point(51, 189);
            this.lyLabel7.Name = "lyLabel7";
            this.lyLabel7.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel7.Size = new System.Drawing.Size(65, 12);
            this.lyLabel7.TabIndex = 12;
            this.lyLabel7.Text = "方法参数：";
            this.lyLabel7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel7.Value = "方法参数：";
            // 
            // lyTextBox24
            // 
            this.lyTable1.SetColumnSpan(this.lyTextBox24, 2);
            this.lyTextBox24.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTextBox24.Location = new System.Drawing.Point(122, 185);
            this.lyTextBox24.Name = "lyTextBox24";
            this.lyTextBox24.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.lyTextBox24.Size = new System.Drawing.Size(110, 20);
            this.lyTextBox24.TabIndex = 13;
            // 
            // lyLabel8
            // 
            this.lyLabel8.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lyLabel8.AutoSize = true;
            this.lyTable1.SetColumnSpan(this.lyLabel8, 3);
            this.lyLabel8.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Text;
            eapControlSetting16.FieldLength = -1;
            eapControlSetting16.FieldName = "";
            eapControlSetting16.FieldType = "";
            eapControlSetting16.TableName = "";
            this.lyLabel8.EapControlSet = eapControlSetting16;
            this.lyLabel8.Location = new System.Drawing.Point(238, 183);
            this.lyLabel8.Name = "lyLabel8";
            this.lyLabel8.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel8.Size = new System.Drawing.Size(161, 24);
            this.lyLabel8.TabIndex = 14;
            this.lyLabel8.Text = "(参数名：参数值)多个以分号分隔";
            this.lyLabel8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel8.Value = "(参数名：参数值)多个以分号分隔";
            // 
            // lyLabel6
            // 
            this.lyLabel6.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel6.AutoSize = true;
            this.lyLabel6.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Text;
            eapControlSetting17.FieldLength = -1;
            eapControlSetting17.FieldName = "";
            eapControlSetting17.FieldType = "";
            eapControlSetting17.TableName = "";
            this.lyLabel6.EapControlSet = eapControlSetting17;
            this.lyLabel6.Location = new System.Drawing.Point(39, 163);
            this.lyLabel6.Name = "lyLabel6";
            this.lyLabel6.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel6.Size = new System.Drawing.Size(77, 12);
            this.lyLabel6.TabIndex = 10;
            this.lyLabel6.Text = "回调方法名：";
            this.lyLabel6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel6.Value = "回调方法名：";
            // 
            // lyCombox23
            // 
            this.lyCombox23.AutoCompletion = true;
            this.lyCombox23.AutoSelect = false;
            this.lyCombox23.DataSource = null;
            this.lyCombox23.DisplayMember = "回调方法名";
            this.lyCombox23.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Default;
            this.lyCombox23.IsValueDefault = false;
            this.lyCombox23.Location = new System.Drawing.Point(354, 159);
            this.lyCombox23.MaxDropDownItems = ((short)(5));
            this.lyCombox23.Name = "lyCombox23";
            this.lyCombox23.Required = true;
            this.lyCombox23.Size = new System.Drawing.Size(52, 20);
            this.lyCombox23.TabIndex = 11;
            this.lyCombox23.SelectedValueChanged += new System.EventHandler(this.lyCombox23_SelectedValueChanged);
            // 
            // lyLabel5
            // 
            this.lyLabel5.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel5.AutoSize = true;
            this.lyLabel5.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Text;
            eapControlSetting18.FieldLength = -1;
            eapControlSetting18.FieldName = "";
            eapControlSetting18.FieldType = "";
            eapControlSetting18.TableName = "";
            this.lyLabel5.EapControlSet = eapControlSetting18;
            this.lyLabel5.Location = new System.Drawing.Point(3, 137);
            this.lyLabel5.Name = "lyLabel5";
            this.lyLabel5.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel5.Size = new System.Drawing.Size(113, 12);
            this.lyLabel5.TabIndex = 8;
            this.lyLabel5.Text = "回调方法所属类名：";
            this.lyLabel5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel5.Value = "回调方法所属类名：";
            // 
            // lyCombox22
            // 
            this.lyCombox22.AutoCompletion = true;
            this.lyCombox22.AutoSelect = false;
            this.lyCombox22.DataSource = null;
            this.lyCombox22.DisplayMember = "回调方法所属类名";
            this.lyCombox22.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Default;
            this.lyCombox22.IsValueDefault = false;
            this.lyCombox22.Location = new System.Drawing.Point(354, 133);
            this.lyCombox22.MaxDropDownItems = ((short)(5));
            this.lyCombox22.Name = "lyCombox22";
            this.lyCombox22.Required = true;
            this.lyCombox22.Size = new System.Drawing.Size(52, 20);
            this.lyCombox22.TabIndex = 9;
            this.lyCombox22.SelectedValueChanged += new System.EventHandler(this.lyCombox22_SelectedValueChanged);
            // 
            // lyLabel4
            // 
            this.lyLabel4.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel4.AutoSize = true;
            this.lyLabel4.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Text;
            eapControlSetting19.FieldLength = -1;
            eapControlSetting19.FieldName = "";
            eapControlSetting19.FieldType = "";
            eapControlSetting19.TableName = "";
            this.lyLabel4.EapControlSet = eapControlSetting19;
            this.lyLabel4.Location = new System.Drawing.Point(9, 111);
            this.lyLabel4.Name = "lyLabel4";
            this.lyLabel4.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel4.Size = new System.Drawing.Size(107, 12);
            this.lyLabel4.TabIndex = 6;
            this.lyLabel4.Text = "回调方法所属DLL：";
            this.lyLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel4.Value = "回调方法所属DLL：";
            // 
            // lyCombox21
            // 
            this.lyCombox21.AutoCompletion = true;
            this.lyCombox21.AutoSelect = false;
            this.lyTable1.SetColumnSpan(this.lyCombox21, 3);
            this.lyCombox21.DataSource = null;
            this.lyCombox21.DisplayMember = "回调方法所属DLL";
            this.lyCombox21.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyCombox21.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.Default;
            this.lyCombox21.IsValueDefault = false;
            this.lyCombox21.Location = new System.Drawing.Point(122, 107);
            this.lyCombox21.MaxDropDownItems = ((short)(5));
            this.lyCombox21.Name = "lyCombox21";
            this.lyCombox21.Required = true;
            this.lyCombox21.Size = new System.Drawing.Size(168, 20);
            this.lyCombox21.TabIndex = 7;
            this.lyCombox21.SelectedValueChanged += new System.EventHandler(this.lyCombox21_SelectedValueChanged);
            // 
            // lyLabel3
            // 
            this.lyLabel3.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel3.AutoSize = true;
            this.lyLabel3.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Text;
            eapControlSetting20.FieldLength = -1;
            eapControlSetting20.FieldName = "";
            eapControlSetting20.FieldType = "";
            eapControlSetting20.TableName = "";
            this.lyLabel3.EapControlSet = eapControlSetting20;
            this.lyLabel3.Location = new System.Drawing.Point(39, 85);
            this.lyLabel3.Name = "lyLabel3";
            this.lyLabel3.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel3.Size = new System.Drawing.Size(77, 12);
            this.lyLabel3.TabIndex = 4;
            this.lyLabel3.Text = "对应菜单ID：";
            this.lyLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel3.Value = "对应菜单ID：";
            // 
            // lyTextBox23
            // 
            this.lyTable1.SetColumnSpan(this.lyTextBox23, 3);
            this.lyTextBox23.DisplayName = "功能菜单ID";
            this.lyTextBox23.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTextBox23.Location = new System.Drawing.Point(122, 81);
            this.lyTextBox23.LYVisualStyle = C1.Win.C1Input.VisualStyle.Custom;
            this.lyTextBox23.Name = "lyTextBox23";
            this.lyTextBox23.ReadOnly = true;
            this.lyTextBox23.Required = true;
            this.lyTextBox23.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.lyTextBox23.Size = new System.Drawing.Size(168, 20);
            this.lyTextBox23.TabIndex = 5;
            // 
            // lyLabel12
            // 
            this.lyLabel12.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel12.AutoSize = true;
            this.lyLabel12.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Text;
            eapControlSetting21.FieldLength = -1;
            eapControlSetting21.FieldName = "";
            eapControlSetting21.FieldType = "";
            eapControlSetting21.TableName = "";
            this.lyLabel12.EapControlSet = eapControlSetting21;
            this.lyLabel12.Location = new System.Drawing.Point(51, 59);
            this.lyLabel12.Name = "lyLabel12";
            this.lyLabel12.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel12.Size = new System.Drawing.Size(65, 12);
            this.lyLabel12.TabIndex = 29;
            this.lyLabel12.Text = "窗体名称：";
            this.lyLabel12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel12.Value = "窗体名称：";
            // 
            // lyTextBox25
            // 
            this.lyTable1.SetColumnSpan(this.lyTextBox25, 3);
            this.lyTextBox25.DisplayName = "窗体名称";
            this.lyTextBox25.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTextBox25.Location = new System.Drawing.Point(122, 55);
            this.lyTextBox25.Name = "lyTextBox25";
            this.lyTextBox25.Required = true;
            this.lyTextBox25.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.lyTextBox25.Size = new System.Drawing.Size(168, 20);
            this.lyTextBox25.TabIndex = 30;
            this.lyTextBox25.Leave += new System.EventHandler(this.lyTextBox25_Leave);
            // 
            // lyTable2
            // 
            this.lyTable2.ColumnCount = 5;
            this.lyTable1.SetColumnSpan(this.lyTable2, 4);
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable2.Controls.Add(this.lyButton2, 3, 0);
            this.lyTable2.Controls.Add(this.lyButton3, 4, 0);
            this.lyTable2.Controls.Add(this.lyButton1, 2, 0);
            this.lyTable2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyTable2.Location = new System.Drawing.Point(177, 311);
            this.lyTable2.Margin = new System.Windows.Forms.Padding(0);
            this.lyTable2.Name = "lyTable2";
            this.lyTable2.RowCount = 1;
            this.lyTable2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable2.Size = new System.Drawing.Size(232, 27);
            this.lyTable2.TabIndex = 21;
            // 
            // lyButton2
            // 
            this.lyButton2.Click_date = new System.DateTime(0L);
            this.lyButton2.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Text;
            this.lyButton2.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting22.FieldLength = -1;
            eapControlSetting22.FieldName = "";
            eapControlSetting22.FieldType = "";
            eapControlSetting22.TableName = "";
            this.lyButton2.EapControlSet = eapControlSetting22;
            this.lyButton2.Guid = "";
            this.lyButton2.Location = new System.Drawing.Point(75, 3);
            this.lyButton2.Name = "lyButton2";
            this.lyButton2.Size = new System.Drawing.Size(74, 21);
            this.lyButton2.TabIndex = 19;
            this.lyButton2.Text = "重置(&R)";
            this.lyButton2.UseVisualStyleBackColor = true;
            this.lyButton2.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton2.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton2.Click += new System.EventHandler(this.lyButton2_Click);
            // 
            // lyButton3
            // 
            this.lyButton3.Click_date = new System.DateTime(0L);
            this.lyButton3.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Text;
            this.lyButton3.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting23.FieldLength = -1;
            eapControlSetting23.FieldName = "";
            eapControlSetting23.FieldType = "";
            eapControlSetting23.TableName = "";
            this.lyButton3.EapControlSet = eapControlSetting23;
            this.lyButton3.Guid = "";
            this.lyButton3.Location = new System.Drawing.Point(155, 3);
            this.lyButton3.Name = "lyButton3";
            this.lyButton3.Size = new System.Drawing.Size(74, 21);
            this.lyButton3.TabIndex = 20;
            this.lyButton3.Text = "删除(&D)";
            this.lyButton3.UseVisualStyleBackColor = true;
            this.lyButton3.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton3.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton3.Click += new System.EventHandler(this.lyButton3_Click);
            // 
            // lyButton1
            // 
            this.lyButton1.Click_date = new System.DateTime(0L);
            this.lyButton1.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Text;
            this.lyButton1.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting24.FieldLength = -1;
            eapControlSetting24.FieldName = "";
            eapControlSetting24.FieldType = "";
            eapControlSetting24.TableName = "";
            this.lyButton1.EapControlSet = eapControlSetting24;
            this.lyButton1.Guid = "";
            this.lyButton1.Location = new System.Drawing.Point(-5, 3);
            this.lyButton1.Name = "lyButton1";
            this.lyButton1.Size = new System.Drawing.Size(74, 21);
            this.lyButton1.TabIndex = 18;
            this.lyButton1.Text = "保存(&S)";
            this.lyButton1.UseVisualStyleBackColor = true;
            this.lyButton1.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton1.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton1.Click += new System.EventHandler(this.lyButton1_Click);
            // 
            // lyLabel15
            // 
            this.lyLabel15.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lyLabel15.AutoSize = true;
            this.lyLabel15.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.Text;
            eapControlSetting25.FieldLength = -1;
            eapControlSetting25.FieldName = "";
            eapControlSetting25.FieldType = "";
            eapControlSetting25.TableName = "";
            this.lyLabel15.EapControlSet = eapControlSetting25;
            this.lyLabel15.Location = new System.Drawing.Point(51, 292);
            this.lyLabel15.Name = "lyLabel15";
            this.lyLabel15.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lyLabel15.Size = new System.Drawing.Size(65, 12);
            this.lyLabel15.TabIndex = 31;
            this.lyLabel15.Text = "是否启用：";
            this.lyLabel15.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lyLabel15.Value = "是否启用：";
            // 
            // lyTable5
            // 
            this.lyTable5.ColumnCount = 3;
            this.lyTable1.SetColumnSpan(this.lyTable5, 3);
            this.lyTable5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.lyTable5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable5.Controls.Add(this.lyRadioButton1, 0, 0);
            this.lyTable5.Controls.Add(this.lyRadioButton2, 1, 0);
            this.lyTable5.Location = new System.Drawing.Point(119, 286);
            this.lyTable5.Margin = new System.Windows.Forms.Padding(0);
            this.lyTable5.Name = "lyTable5";
            this.lyTable5.RowCount = 1;
            this.lyTable5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.lyTable5.Size = new System.Drawing.Size(174, 25);
            this.lyTable5.TabIndex = 32;
            // 
            // lyRadioButton1
            // 
            this.lyRadioButton1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lyRadioButton1.AutoSize = true;
            this.lyRadioButton1.Location = new System.Drawing.Point(3, 4);
            this.lyRadioButton1.Name = "lyRadioButton1";
            this.lyRadioButton1.Size = new System.Drawing.Size(35, 16);
            this.lyRadioButton1.TabIndex = 0;
            this.lyRadioButton1.TabStop = true;
            this.lyRadioButton1.Text = "是";
            this.lyRadioButton1.UseVisualStyleBackColor = true;
            // 
            // lyRadioButton2
            // 
            this.lyRadioButton2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lyRadioButton2.AutoSize = true;
            this.lyRadioButton2.Location = new System.Drawing.Point(83, 4);
            this.lyRadioButton2.Name = "lyRadioButton2";
            this.lyRadioButton2.Size = new System.Drawing.Size(35, 16);
            this.lyRadioButton2.TabIndex = 1;
            this.lyRadioButton2.TabStop = true;
            this.lyRadioButton2.Text = "否";
            this.lyRadioButton2.UseVisualStyleBackColor = true;
            // 
            // classNames
            // 
            this.lyTable1.SetColumnSpan(this.classNames, 3);
            this.classNames.Dock = System.Windows.Forms.DockStyle.Fill;
            this.classNames.Location = new System.Drawing.Point(122, 133);
            this.classNames.Name = "classNames";
            this.classNames.Required = true;
            this.classNames.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.classNames.Size = new System.Drawing.Size(168, 20);
            this.classNames.TabIndex = 33;
            // 
            // methodNames
            // 
            this.lyTable1.SetColumnSpan(this.methodNames, 3);
            this.methodNames.Dock = System.Windows.Forms.DockStyle.Fill;
            this.methodNames.Location = new System.Drawing.Point(122, 159);
            this.methodNames.Name = "methodNames";
            this.methodNames.Required = true;
            this.methodNames.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.methodNames.Size = new System.Drawing.Size(168, 20);
            this.methodNames.TabIndex = 34;
            // 
            // FrmSysRemind
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1008, 730);
            this.Controls.Add(this.splitContainer1);
            this.DoubleBuffered = true;
            this.Name = "FrmSysRemind";
            this.Text = "待办任务类型设置";
            this.Load += new System.EventHandler(this.FrmSysRemind_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.lyGroupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lyFlexGrid1)).EndInit();
            this.lyGroupBox1.ResumeLayout(false);
            this.lyTable3.ResumeLayout(false);
            this.lyTable3.PerformLayout();
            this.lyTable4.ResumeLayout(false);
            this.lyGroupBox3.ResumeLayout(false);
            this.lyTable1.ResumeLayout(false);
            this.lyTable1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).EndInit();
            this.lyTable2.ResumeLayout(false);
            this.lyTable5.ResumeLayout(false);
            this.lyTable5.PerformLayout();
            this.ResumeLayout(false);

        }


    }
}
