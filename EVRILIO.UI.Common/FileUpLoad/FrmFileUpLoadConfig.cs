/*
 * Maintains upload-scene configuration records. The left half queries and lists scenes in a grid,
 * and the right half edits one scene. On load, lookup tables are fetched through
 * IFileUpLoadConfig, resolved from the container, and bound to the combo boxes. A double-click on
 * a grid row copies that row into the edit fields, stores it in drEdit and locks its identifying
 * fields. Save validates the fields, checks that the catalog name is unique, then saves and
 * refreshes the grid. Clear unlocks the fields and nulls drEdit, so the next Save sends an empty
 * SCENE_ID.
 */
using VELTALIX.Framework.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using EVRILIO.Tools.UIHelper;
using EVRILIO.Tools;
using VELTALIX.TEC.Framework.Component.Container;
using EVRILIO.Interface.Common.FileUpLoad;

namespace EVRILIO.UI.Common.FileUpLoad
{
    public partial class FrmFileUpLoadConfig : CYVATRA_BaseForm
    {
        /// <summary>
        /// Row last loaded by a grid double-click, or null when the edit panel holds a new scene;
        /// Save reads SCENE_ID from it and Clear resets it.
        /// </summary>
        DataRow drEdit = null;

        public FrmFileUpLoadConfig()
        {
            InitializeComponent();
        }

        private void FrmFileUpLoadConfig_Load(object sender, EventArgs e)
        {
            try
            {
                IDictionary<string, object> dic = DictionaryNew.CreateObjectDictionary();
                dic[StaticConstant.UNIQUE_FLAG] = this.form_GUID;//窗体GUID值，用于区分调用者
                //组件注入
                IFileUpLoadConfig Inter = ContainerContext.Container.Resolve<IFileUpLoadConfig>();
                // The result carries four lookup tables under the Chinese keys read below, and
                // each one is cast to DataTable.
                IDictionary<string, object> dicResult = Inter.InitFormInfo(dic);

                DataTable dtEnabled = (DataTable)dicResult["是否启用"];
                DataTable dtLink_module = (DataTable)dicResult["相关模块"];
                DataTable dtOrgType = (DataTable)dicResult["组织类别"];
                DataTable dtServer = (DataTable)dicResult["文件服务器"];

                //是否有效
                this.comb_IS_ENABLE.ValueMember = "CODE";
                this.comb_IS_ENABLE.DisplayMember = "NAME";
                // Query-side boxes pass 全部 as the last argument, matching their designer default
                // text, while each edit-side twin passes an empty string instead.
                this.BindCombox(this.comb_IS_ENABLE, dtEnabled, true, "全部");

                //是否有效
                this.comb2_IS_ENABLE.ValueMember = "CODE";
                this.comb2_IS_ENABLE.DisplayMember = "NAME";
                this.BindCombox(this.comb2_IS_ENABLE, dtEnabled, true, "");

                //关联模块
                this.comb_LINK_MODULE.ValueMember = "CODE";
                this.comb_LINK_MODULE.DisplayMember = "NAME";
                this.BindCombox(this.comb_LINK_MODULE, dtLink_module, true, "全部");

                //关联模块
                this.comb2_LINK_MODULE.ValueMember = "CODE";
                this.comb2_LINK_MODULE.DisplayMember = "NAME";
                this.BindCombox(this.comb2_LINK_MODULE, dtLink_module, true, "");

                //组织类型
                this.comb_ORG_TYPE.ValueMember = "CODE";
                this.comb_ORG_TYPE.DisplayMember = "NAME";
                this.BindCombox(this.comb_ORG_TYPE, dtOrgType, true, "全部");

                //组织类型
                this.comb2_ORG_TYPE.ValueMember = "CODE";
                this.comb2_ORG_TYPE.DisplayMember = "NAME";
                this.BindCombox(this.comb2_ORG_TYPE, dtOrgType, true, "");

                //文件服务器
                this.comb2_SERVER_M_ID.ValueMember = "SERVER_M_ID";
                this.comb2_SERVER_M_ID.DisplayMember = "SERVER_M_NAME";
                this.BindCombox(this.comb2_SERVER_M_ID, dtServer, true, "");

                //配置列显示
                this.lyFlexGrid1.Tag = "场景编码:SCENE_CODE:false:left:100:true,场景名称:SCENE_NAME:false:left:150:true,组织类型:ORG_TYPE_NAME:false:center:100:true,相关模块:LINK_MODULE_NAME:false:center:100:true,是否启用:ENABLE_NAME:false:center:80:true";
                this.lyFlexGrid1.Bind(null);
            }
            catch (Exception ex)
            {
                CYVATRA_FrmMsgBox.ShowException(ex);
            }
        }

        private void btn_Query_Click(object sender, EventArgs e)
        {
            try
            {
                IDictionary<string, object> dic = DictionaryNew.CreateObjectDictionary();
                dic[StaticConstant.UNIQUE_FLAG] = this.btn_Query.Guid;
                dic["SCENE_CODE"] = this.txt_SCENE_CODE.Text.Trim();
                dic["SCENE_NAME"] = this.txt_SCENE_NAME.Text.Trim();
                // If a combo has no selection, SelectedValue is null and ToString throws; the
                // catch below reports it.
                dic["ORG_TYPE"] = this.comb_ORG_TYPE.SelectedValue.ToString();
                dic["LINK_MODULE"] = this.comb_LINK_MODULE.SelectedValue.ToString();
                dic["IS_ENABLE"] = this.comb_IS_ENABLE.SelectedValue.ToString();

                //组件注入
                IFileUpLoadConfig Inter = ContainerContext.Container.Resolve<IFileUpLoadConfig>();
                IDictionary<string, object> dicResult = Inter.QueryInfo(dic);
                // The service returns the matching rows under the key "DataTable".
                DataTable dt = (DataTable)dicResult["DataTable"];

                //配置列显示
                this.lyFlexGrid1.Tag = "场景编码:SCENE_CODE:false:left:100:true,场景名称:SCENE_NAME:false:left:150:true,组织类型:ORG_TYPE_NAME:false:center:100:true,相关模块:LINK_MODULE_NAME:false:center:100:true,是否启用:ENABLE_NAME:false:center:80:true";

                this.BindControl(dt, this.lyFlexGrid1);
            }
            catch (Exception em)
            {
                CYVATRA_FrmMsgBox.ShowException(em);
            }
        }

        private void btn_Reset_Click(object sender, EventArgs e)
        {
            this.lyGroupBox1.Reset();
        }

        private void btn_Clear_Click(object sender, EventArgs e)
        {
            // Re-enables every field that lyFlexGrid1_DoubleClick disables.
            this.txt2_SCENE_CODE.Enabled = this.comb2_ORG_TYPE.Enabled = this.comb2_LINK_MODULE.Enabled =
                this.comb2_SERVER_M_ID.Enabled = this.ched2_IS_BRAND_FILE.Enabled = this.ched2_IS_ORG_FILE.Enabled =
                this.chd2_IS_DATE_FILE.Enabled = this.txt2_SCENE_CATALOG.Enabled = true;

            this.ched2_IS_ORG_FILE.Checked = this.chd2_IS_DATE_FILE.Checked = this.ched2_IS_BRAND_FILE.Checked = false;

            // drEdit is cleared too, so a later Save creates a new scene.
            this.drEdit = null;
            this.lyGroupBox4.Reset();
        }

        /// <summary>
        /// 保存
        /// </summary>
        private void btn_Save_Click(object sender, EventArgs e)
        {
            try
            {
                //验证主体信息
                if (!this.VerifyControls(false, this.lyGroupBox4))
                {//组件验证不通过
                    return;
                }

                //组件注入
                IFileUpLoadConfig Inter = ContainerContext.Container.Resolve<IFileUpLoadConfig>();

                IDictionary<string, object> dicSceneCata = DictionaryNew.CreateObjectDictionary();
                // The stored catalog name is the link-module code, an underscore, then the typed
                // name; for example, module M1 with name photo gives M1_photo. The double-click
                // handler strips this prefix again.
                dicSceneCata["SCENE_CATALOG"] = string.Format("{0}_{1}", this.comb2_LINK_MODULE.SelectedValue.ToString(), this.txt2_SCENE_CATALOG.Text.Trim());
                dicSceneCata["SCENE_CODE"] = this.txt2_SCENE_CODE.Text.Trim();

                IDictionary<string, object> dicCatalogExist = Inter.CheckSceneCatalogExist(dicSceneCata);

                // Only a return flag of "0" lets the save continue; any other value stops with the
                // duplicate-name message.
                if (!string.Equals(dicCatalogExist.SafeGet(MessageType.消息返回标记).ToString(), "0"))
                {
                    CYVATRA_FrmMsgBox.Show("场景目录名重复，请重新填写", "信息提示");
                    return;
                }

                //入参变量声明
                IDictionary<string, object> dic = DictionaryNew.CreateObjectDictionary();
                dic[StaticConstant.UNIQUE_FLAG] = this.btn_Save.Guid;

                dic["SCENE_CODE"] = this.txt2_SCENE_CODE.Text.Trim();
                dic["SCENE_NAME"] = this.txt2_SCENE_NAME.Text.Trim();
                dic["ORG_TYPE"] = this.comb2_ORG_TYPE.SelectedValue.ToString();
                dic["LINK_MODULE"] = this.comb2_LINK_MODULE.SelectedValue.ToString();
                dic["SERVER_M_ID"] = this.comb2_SERVER_M_ID.SelectedValue.ToString();
                dic["IS_BRAND_FILE"] = this.ched2_IS_BRAND_FILE.Checked ? "1" : "0";
                dic["IS_ORG_FILE"] = this.ched2_IS_ORG_FILE.Checked ? "1" : "0";
                dic["IS_DATE_FILE"] = this.chd2_IS_DATE_FILE.Checked ? "1" : "0";
                // Built the same way as the value just checked, so the uniqueness check and the
                // save use the same string.
                dic["SCENE_CATALOG"] = string.Format("{0}_{1}", this.comb2_LINK_MODULE.SelectedValue.ToString(), this.txt2_SCENE_CATALOG.Text.Trim());
                dic["IS_ENABLE"] = this.comb2_IS_ENABLE.SelectedValue.ToString();
                // A row loaded by double-click supplies its SCENE_ID; otherwise an empty SCENE_ID
                // is sent.
                if (this.drEdit != null)
                {
                    dic["SCENE_ID"] = this.drEdit["SCENE_ID"].ToString();
                }
                else
                {
                    dic["SCENE_ID"] = "";
                }

                IDictionary<string, object> dicResult = Inter.SaveData(dic);

                //注入验证
                if (dicResult[MessageType.消息返回标记].ToString() == "1")
                {
                    CYVATRA_FrmMsgBox.Show("保存成功！", "信息提示");
                    // The grid is refreshed with the current query filters first; Clear then
                    // empties the edit panel and drEdit, so the next save starts a new scene.
                    this.btn_Query_Click(null, null);
                    this.btn_Clear_Click(null, null);
                }
                else
                {
                    CYVATRA_FrmMsgBox.Show(dicResult.ToStringDict(), "信息提示");
                }
            }
            catch (Exception em)
            {
                CYVATRA_FrmMsgBox.ShowException(em);
            }
        }

        private void lyFlexGrid1_DoubleClick(object sender, EventArgs e)
        {
            // Row is -1 when no grid row is current, and then nothing is loaded.
            if (this.lyFlexGrid1.Row == -1)
            {
                return;
            }

            // The cast requires the grid's DataSource to be a BindingSource whose current item is
            // a DataRowView.
            DataRow drCurrent = ((DataRowView)((BindingSource)this.lyFlexGrid1.DataSource).Current).Row;
            drEdit = drCurrent;
            this.txt2_SCENE_CODE.Text = drCurrent["SCENE_CODE"].ToString();
            this.txt2_SCENE_NAME.Text = drCurrent["SCENE_NAME"].ToString();

            this.comb2_ORG_TYPE.SelectedValue = drCurrent["ORG_TYPE"].ToString();
            this.comb2_LINK_MODULE.SelectedValue = drCurrent["LINK_MODULE"].ToString();
            this.comb2_SERVER_M_ID.SelectedValue = drCurrent["SERVER_M_ID"].ToString();
            // Only the string "1" checks a box; any other value, including an empty one, leaves it
            // unchecked.
            this.ched2_IS_BRAND_FILE.Checked = drCurrent["IS_BRAND_FILE"].ToString() == "1" ? true : false;
            this.ched2_IS_ORG_FILE.Checked = drCurrent["IS_ORG_FILE"].ToString() == "1" ? true : false;
            this.chd2_IS_DATE_FILE.Checked = drCurrent["IS_DATE_FILE"].ToString() == "1" ? true : false;

            var sceneCatalogName = drCurrent["SCENE_CATALOG"].ToString();
            // The prefix runs through the first underscore; for M1_photo_a it is M1_, so the box
            // shows photo_a. Without an underscore, IndexOf gives -1, the prefix is empty and the
            // whole name is shown.
            var sceneCatalogPrefix = sceneCatalogName.Substring(0, sceneCatalogName.IndexOf("_") + 1);

            this.txt2_SCENE_CATALOG.Text = sceneCatalogName.Substring(sceneCatalogPrefix.Length, sceneCatalogName.Length - sceneCatalogPrefix.Length);
            this.comb2_IS_ENABLE.SelectedValue = drCurrent["IS_ENABLE"].ToString();

            // Code, org type, module, server, folder flags and catalog are locked for a loaded
            // row, so only the name and the enabled flag can change before Save; btn_Clear_Click
            // unlocks them.
            this.txt2_SCENE_CODE.Enabled = this.comb2_ORG_TYPE.Enabled = this.comb2_LINK_MODULE.Enabled =
                this.comb2_SERVER_M_ID.Enabled = this.ched2_IS_BRAND_FILE.Enabled = this.ched2_IS_ORG_FILE.Enabled =
                this.chd2_IS_DATE_FILE.Enabled = this.txt2_SCENE_CATALOG.Enabled = false;
        }
    }
}
