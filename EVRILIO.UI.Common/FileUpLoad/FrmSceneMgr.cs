/*
 * Lists upload scenes in a grid, lets the user add a new scene, and hands a picked scene back to
 * whoever opened the form. On load, Bind fills the four combo boxes from a single InitFormInfo
 * call, and Grid_Query then loads the scene list into the grid. The add button checks the three
 * text fields and asks the config service whether the catalog name is already taken before saving,
 * then refreshes the grid and clears the inputs. Double-clicking a data row sets DialogResult to
 * OK and copies that row's code and name into SCENE_CODE and SCENE_NAME, so a caller that shows
 * this form as a dialog can read them after it closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using VELTALIX.Framework.Controls;
using EVRILIO.Tools;
using VELTALIX.TEC.Framework.Component;
using EVRILIO.Interface.Common.FileUpLoad;
using STD = VELTALIX.Framework.Controls.ControlsComm.StaticTools;
using DictionaryNew = EVRILIO.Tools.UIHelper.DictionaryNew;
using ContainerContext = VELTALIX.TEC.Framework.Component.Container.ContainerContext;
using System.Linq;

namespace EVRILIO.UI.Common.FileUpLoad
{
    public partial class FrmSceneMgr : CYVATRA_BaseForm
    {
        public FrmSceneMgr()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set only through the properties below, which grid_scene_DoubleClick writes; both stay
        /// null until a row is double-clicked.
        /// </summary>
        private string _sceneCode;
        private string _sceneName;

        #region --参数定义

        public string SCENE_CODE
        {
            get { return _sceneCode; }
            set { _sceneCode = value; }
        }

        public string SCENE_NAME
        {
            get { return _sceneName; }
            set { _sceneName = value; }
        }

        #endregion

        #region --加载各类数据

        private void Bind()
        {
            // One InitFormInfo call, tagged with form_GUID, returns every lookup table at once,
            // keyed by the Chinese captions read below.
            IDictionary<string, object> dict = DictionaryNew.CreateObjectDictionary(false);
            dict[StaticConstant.UNIQUE_FLAG] = form_GUID;
            IFileUpLoadConfig iConfig = null;
            iConfig = ContainerContext.Container.Resolve<IFileUpLoadConfig>();
            IDictionary<string, object> dictDS = iConfig.InitFormInfo(dict);
            DataTable _Enable = dictDS["是否启用"] as DataTable;
            DataTable _Module = dictDS["相关模块"] as DataTable;
            DataTable _Org = dictDS["组织类别"] as DataTable;
            DataTable _FileServer = dictDS["文件服务器"] as DataTable;
            com_enable.ValueMember = "CODE";
            com_enable.DisplayMember = "NAME";
            // Sorts the enable options by CODE descending before binding, so for example "1" is
            // listed before "0"; CopyToDataTable throws if the table has no rows.
            _Enable = _Enable.AsEnumerable().OrderByDescending(r=>r["CODE"]).CopyToDataTable();
            BindCombox(com_enable, _Enable, false, "全部");
            com_module.ValueMember = "CODE";
            com_module.DisplayMember = "NAME";
            BindCombox(com_module, _Module, false, "全部");
            com_orgtype.ValueMember = "CODE";
            com_orgtype.DisplayMember = "NAME";
            BindCombox(com_orgtype, _Org, false, "全部");
            // The server list uses its own id and name columns, unlike the other three combos,
            // which bind CODE and NAME.
            com_server.ValueMember = "SERVER_M_ID";
            com_server.DisplayMember = "SERVER_M_NAME";
            BindCombox(com_server, _FileServer, false, "全部");
        }
        private void Grid_Query()
        {
            IFileUpLoadConfig iConfig = ContainerContext.Container.Resolve<IFileUpLoadConfig>();
            IDictionary<string, object> dict = null;
            dict = DictionaryNew.CreateObjectDictionary(false);
            // An empty ORG_TYPE is passed as the query filter, and the rows are read from the
            // "DataTable" entry of the result.
            dict["ORG_TYPE"] = string.Empty;
            IDictionary<string, object> dictDs = iConfig.QueryInfo(dict);
            DataTable dtDs = dictDs["DataTable"] as DataTable;
            // Comma-separated column layout, one entry per column, as
            // caption:field:flag:alignment:width:flag; it is placed in Tag before BindControl
            // receives the grid.
            grid_scene.Tag = "场景编码:SCENE_CODE:false:left:100:true,"
              + "场景名称:SCENE_NAME:false:left:150:true,"
              + "组织类型:ORG_TYPE_NAME:false:left:70:true,"
              + "相关模块:LINK_MODULE_NAME:false:left:70:true,"
              + "是否启用:ENABLE_NAME:false:center:60:true";
            BindControl(dtDs, grid_scene);
        }
        #endregion

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmSceneMgr_Load(object sender, EventArgs e)
        {
            Bind();
            Grid_Query();
        }
        /// <summary>
        /// 新增场景信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_add_Click(object sender, EventArgs e)
        {
            try
            {
                IFileUpLoadConfig iConfig = ContainerContext.Container.Resolve<IFileUpLoadConfig>();
                if (string.IsNullOrWhiteSpace(txt_scenecode.Text))
                {
                    CYVATRA_FrmMsgBox.Show("场景编码不能为空", "信息提示");
                    return;
                }
                if (string.IsNullOrWhiteSpace(txt_scenename.Text))
                {
                    CYVATRA_FrmMsgBox.Show("场景名称不能为空", "信息提示");
                    return;
                }
                if (string.IsNullOrWhiteSpace(txt_catalog.Text))
                {
                    CYVATRA_FrmMsgBox.Show("场景目录名不能为空", "信息提示");
                    return;
                }
                IDictionary<string, object> ds = DictionaryNew.CreateObjectDictionary(false);
                // The catalog is the selected module code joined to the trimmed text, e.g. module
                // "M01" and text " img " give "M01_img"; the same value is saved below, so the
                // check and the save agree.
                ds["SCENE_CATALOG"] = String.Format("{0}_{1}", com_module.SelectedValue.ToString(), txt_catalog.Text.Trim());
                ds["SCENE_CODE"] = txt_scenecode.Text.Trim();
                IDictionary<string, object> checkmsg = iConfig.CheckSceneCatalogExist(ds);
                // Any return flag other than "0" counts as a duplicate and stops the save.
                if (! "0".Equals(checkmsg.SafeGet(MessageType.消息返回标记).ToString()))
                {
                    CYVATRA_FrmMsgBox.Show("场景目录名重复，请重新填写", "信息提示");
                    return;
                }
                IDictionary<string, object> dict = DictionaryNew.CreateObjectDictionary(false);
                // The save is tagged with the button's Guid, whereas Bind uses form_GUID.
                dict[StaticConstant.UNIQUE_FLAG] = btn_add.Guid;
                dict["SCENE_CODE"] = txt_scenecode.Text.Trim();
                dict["SCENE_NAME"] = txt_scenename.Text.Trim();
                dict["ORG_TYPE"] = com_orgtype.SelectedValue.ToString();
                dict["LINK_MODULE"] = com_module.SelectedValue.ToString();
                dict["SERVER_M_ID"] = com_server.SelectedValue.ToString();
                // Each checkbox is stored as "1" when checked and "0" otherwise.
                dict["IS_BRAND_FILE"] = ck_bybrand.Checked ? "1" : "0";
                dict["IS_ORG_FILE"] = ck_byorg.Checked ? "1" : "0";
                dict["IS_DATE_FILE"] = ck_bydate.Checked ? "1" : "0";
                dict["SCENE_CATALOG"] = String.Format("{0}_{1}", com_module.SelectedValue.ToString(), txt_catalog.Text.Trim());
                dict["IS_ENABLE"] = com_enable.SelectedValue.ToString();
                dict["SCENE_ID"] = string.Empty;
                IDictionary<string, object> ret = iConfig.SaveData(dict);
                // Here only a flag of "1" means success; any other reply is shown to the user as
                // the whole returned dictionary.
                if (ret[MessageType.消息返回标记].ToString() == "1")
                {
                    CYVATRA_FrmMsgBox.Show("添加成功！", "信息提示");
                    Grid_Query();
                    // Reuses the reset handler to clear the inputs; it ignores its arguments, so
                    // nulls are passed.
                    btn_reset_Click(null, null);
                }
                else
                {
                    CYVATRA_FrmMsgBox.Show(ret.ToStringDict(), "信息提示");
                }
            }
            catch (Exception ex)
            {
                CYVATRA_FrmMsgBox.ShowException(ex);
            }
        }
        /// <summary>
        /// 重置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_reset_Click(object sender, EventArgs e)
        {
            grp_maintain.Reset();
            // After the group box reset, the three checkboxes are explicitly set back to
            // unchecked.
            ck_byorg.Checked = ck_bybrand.Checked = ck_bydate.Checked = false;
        }
        /// <summary>
        /// 双击选中场景
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void grid_scene_DoubleClick(object sender, EventArgs e)
        {
            // A RowSel of 0 or less is ignored, which skips the grid's first row and the
            // no-selection case.
            if (grid_scene.RowSel > 0)
            {
                // On a modally shown form, setting DialogResult closes it once this handler
                // returns, and the caller then reads SCENE_CODE and SCENE_NAME.
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                C1.Win.C1FlexGrid.Row dr = grid_scene.Rows[grid_scene.RowSel];
                this.SCENE_CODE = dr["SCENE_CODE"].ToString();
                this.SCENE_NAME = dr["SCENE_NAME"].ToString();
            }
        }
    }
}
