/*
 * Manages file server entries: a left panel searches and lists servers, a right panel edits one
 * entry and saves it. Each action builds a string-keyed dictionary, resolves IFileServerConfig
 * from the container, and reads results back from the returned dictionary. A double-click on a
 * result row copies that row into the edit panel and stores it in drEdit, so the next save sends
 * its SERVER_M_ID. Clearing the edit panel resets drEdit, and later saves send an empty id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using EVRILIO.Tools;
using EVRILIO.Interface.Common.FileUpLoad;
using EVRILIO.Tools.UIHelper;
using VELTALIX.TEC.Framework.Component.Container;
namespace EVRILIO.UI.Common.FileUpLoad
{
    public partial class FrmFileServerConfig : CYVATRA_BaseForm
    {
        /// <summary>
        /// Row loaded by a grid double-click; null means no row is being edited. Read by
        /// btn_Save_Click to choose the SERVER_M_ID it sends.
        /// </summary>
        DataRow drEdit = null;
        public FrmFileServerConfig()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmFileServerConfig_Load(object sender, EventArgs e)
        {
            try
            {
                IDictionary<string, object> dicData = DictionaryNew.CreateObjectDictionary();
                // Load tags its request with the form GUID, while query and save use their
                // button's Guid.
                dicData[StaticConstant.UNIQUE_FLAG] = this.form_GUID;

                IFileServerConfig iFileServerConfig = ContainerContext.Container.Resolve<IFileServerConfig>();
                IDictionary<string, object> oRetDatas = iFileServerConfig.InitFormInfo(dicData);

                // Both enable combos are filled from this one table, using its CODE and NAME
                // columns.
                DataTable dtENABLE = (DataTable)oRetDatas["是否启用"];

                this.comb_IS_ENABLE.ValueMember = "CODE";
                this.comb_IS_ENABLE.DisplayMember = "NAME";
                // The query combo passes "全部" and the edit combo passes an empty string; otherwise
                // the two bindings match.
                this.BindCombox(this.comb_IS_ENABLE, dtENABLE, true, "全部");//启用

                this.comb2_IS_ENABLE.ValueMember = "CODE";
                this.comb2_IS_ENABLE.DisplayMember = "NAME";
                this.BindCombox(this.comb2_IS_ENABLE, dtENABLE, true, "");

                // Each comma-separated entry pairs a caption with a data column, then lists
                // further colon-separated settings. For example,
                // "IP地址:SERVER_M_IPADDR:false:center:120:true" shows SERVER_M_IPADDR under the
                // caption IP地址. The same string is set again in btn_Query_Click, so the two copies
                // must be changed together.
                this.lyFlexGrid1.Tag = "服务器编码:SERVER_M_CODE:false:left:100:true,服务器名称:SERVER_M_NAME:false:left:120:true,IP地址:SERVER_M_IPADDR:false:center:120:true,是否启用:ENABLE_NAME:false:center:80:true";
                // Binds no rows, so the grid starts empty until the first query.
                this.lyFlexGrid1.Bind((DataTable)null);
            }
            catch (Exception ex)
            {
                CYVATRA_FrmMsgBox.ShowException(ex);
            }
        }

        /// <summary>
        /// 按条件查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Query_Click(object sender, EventArgs e)
        {
            try
            {
                IDictionary<string, object> dicData = DictionaryNew.CreateObjectDictionary();
                dicData[StaticConstant.UNIQUE_FLAG] = this.btn_Query.Guid;
                // Search text is trimmed, and empty fields are still sent as empty strings.
                dicData["SERVER_M_CODE"] = this.txt_SERVER_M_CODE.Text.Trim();
                dicData["SERVER_M_NAME"] = this.txt_SERVER_M_NAME.Text.Trim();
                dicData["SERVER_M_IPADDR"] = this.txt_SERVER_M_IPADDR.Text.Trim();
                dicData["IS_ENABLE"] = this.comb_IS_ENABLE.SelectedValue.ToString();//启用

                IFileServerConfig iFileServerConfig = ContainerContext.Container.Resolve<IFileServerConfig>();
                IDictionary<string, object> oRetDatas = iFileServerConfig.QueryInfo(dicData);

                // The result table must contain the column names used in the grid Tag. It must
                // also contain the fields read in lyFlexGrid1_DoubleClick.
                DataTable dt = (DataTable)oRetDatas["DataTable"];

                this.lyFlexGrid1.Tag = "服务器编码:SERVER_M_CODE:false:left:100:true,服务器名称:SERVER_M_NAME:false:left:120:true,IP地址:SERVER_M_IPADDR:false:center:120:true,是否启用:ENABLE_NAME:false:center:80:true";
                this.BindControl(dt, this.lyFlexGrid1);
            }
            catch (Exception ex)
            {
                CYVATRA_FrmMsgBox.ShowException(ex);
            }
        }

        /// <summary>
        /// 查询条件重置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Reset_Click(object sender, EventArgs e)
        {
            this.lyGroupBox1.Reset();
        }

        private void btn_Clear_Click(object sender, EventArgs e)
        {
            // Unlocks the four fields that the double-click handler locks when a row is loaded.
            this.txt2_SERVER_M_CODE.Enabled = this.txt2_SERVER_M_NAME.Enabled = this.txt2_SERVER_M_IPADDR.Enabled = this.txt2_SERVER_M_PORT.Enabled = true;
            this.lyGroupBox4.Reset();
            // Without this reset, the next save would still send the old row's SERVER_M_ID.
            drEdit = null;
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Save_Click(object sender, EventArgs e)
        {
            try
            {
                // Checks the edit group box; the designer marks code, name, IP, port, user and
                // password as Required.
                if(this.VerifyControls(true,this.lyGroupBox4)==false) return;

                IDictionary<string, object> dicData = DictionaryNew.CreateObjectDictionary();
                dicData[StaticConstant.UNIQUE_FLAG] = this.btn_Save.Guid;
                dicData["SERVER_M_CODE"] = this.txt2_SERVER_M_CODE.Text.Trim();
                dicData["SERVER_M_NAME"] = this.txt2_SERVER_M_NAME.Text.Trim();
                dicData["SERVER_M_IPADDR"] = this.txt2_SERVER_M_IPADDR.Text.Trim();
                dicData["SERVER_M_PORT"] = this.txt2_SERVER_M_PORT.Text.Trim();
                dicData["SERVER_M_USER"] = this.txt2_SERVER_M_USER.Text.Trim();
                dicData["SERVER_M_PAWD"] = this.txt2_SERVER_M_PAWD.Text.Trim();
                dicData["IS_ENABLE"] = this.comb2_IS_ENABLE.SelectedValue.ToString();//启用
              
                // An edit sends the loaded row's SERVER_M_ID, and a new entry sends an empty
                // string.
                if (drEdit != null)
                {
                    dicData["SERVER_M_ID"] = this.drEdit["SERVER_M_ID"].ToString();
                }
                else
                {
                    dicData["SERVER_M_ID"] = "";
                }

                IFileServerConfig iFileServerConfig = ContainerContext.Container.Resolve<IFileServerConfig>();
                IDictionary<string, object> rtnData = iFileServerConfig.SaveData(dicData);

                // Only a return flag of exactly "1" counts as success; any other value shows the
                // whole returned dictionary as text.
                if (rtnData[MessageType.消息返回标记].ToString() == "1")
                {
                    CYVATRA_FrmMsgBox.Show("保存成功！");
                    // Reruns the search with the current criteria so the grid shows the saved
                    // data. The edit panel is then cleared, which also resets drEdit.
                    btn_Query_Click(null, null);
                    this.btn_Clear_Click(null,null);
                }
                else
                {
                    CYVATRA_FrmMsgBox.Show(rtnData.ToStringDict());
                }
            }
            catch (Exception ex)
            {
                CYVATRA_FrmMsgBox.ShowException(ex);
            }
        }

        /// <summary>
        /// 双击查询列表带出数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lyFlexGrid1_DoubleClick(object sender, EventArgs e)
        {
            // A Row of -1 means no row is selected, so nothing is copied.
            if (this.lyFlexGrid1.Row == -1) return;

            // Assumes the grid's DataSource is a BindingSource over DataRowView items and takes
            // its current row.
            DataRow dr = ((DataRowView)((BindingSource)this.lyFlexGrid1.DataSource).Current).Row;
            this.drEdit = dr;
            this.txt2_SERVER_M_CODE.Text = dr["SERVER_M_CODE"].ToString();
            this.txt2_SERVER_M_NAME.Text = dr["SERVER_M_NAME"].ToString();
            this.txt2_SERVER_M_IPADDR.Text = dr["SERVER_M_IPADDR"].ToString();
            this.txt2_SERVER_M_PORT.Text = dr["SERVER_M_PORT"].ToString();
            this.txt2_SERVER_M_USER.Text = dr["SERVER_M_USER"].ToString();
            this.txt2_SERVER_M_PAWD.Text = dr["SERVER_M_PAWD"].ToString();
            // Selects the combo item whose CODE matches the row's IS_ENABLE.
            this.comb2_IS_ENABLE.SelectedValue = dr["IS_ENABLE"].ToString();

            // Code, name, IP and port stay read-only while a row is loaded; user, password and the
            // enable flag remain editable.
            this.txt2_SERVER_M_CODE.Enabled = this.txt2_SERVER_M_NAME.Enabled = this.txt2_SERVER_M_IPADDR.Enabled = this.txt2_SERVER_M_PORT.Enabled = false;
        }
    }
}
