/*
 * Lets the user query and edit notification account records for organizations. Each handler
 * resolves INotyfyAccount from the container: load fills the four combo boxes from InitFormInfo,
 * query sends the left panel's filters to QueryInfo and binds the result to the grid, and save
 * sends the right panel's fields plus str_sendAccID to SaveData. Double-clicking a grid row copies
 * it into the edit panel, records its SEND_ACC_ID and locks the organization fields.
 * btn_Clear_Click unlocks those fields and empties the ID. After a successful save the grid is
 * queried again and then the edit panel is cleared.
 */
using System;
using System.Collections.Generic;
using EVRILIO.Tools;
using VELTALIX.TEC.Framework.Component.Container;
using EVRILIO.Interface.Common.NotifyManage;
using System.Data;
using EVRILIO.UI.Common.Dialog;
using UIHelper = EVRILIO.Tools.UIHelper;

namespace EVRILIO.UI.Common.NotifyManage
{
    public partial class FrmSysNotyfyAccount : CYVATRA_BaseForm
    {
        public FrmSysNotyfyAccount()
        {
            InitializeComponent();
        }

        //当前编辑的短信账户ID
        string str_sendAccID = "";

        private void FrmSysNotyfyAccount_Load(object sender, EventArgs e)
        {
            //条件[查询控件显示]数据
            IDictionary<string, object> _DictPara = UIHelper.DictionaryNew.CreateObjectDictionary(false);
            // Load passes form_GUID as the unique flag, while query and save pass the Guid of
            // their own button.
            _DictPara[StaticConstant.UNIQUE_FLAG] = form_GUID;
            INotyfyAccount _INotyfyAccount = ContainerContext.Container.Resolve<INotyfyAccount>();//模块：短信账户管理
            IDictionary<string, object> _DictRes = _INotyfyAccount.InitFormInfo(_DictPara);
            // These keys must match the ones InitFormInfo returns. Each table feeds two combos,
            // one for querying and one for editing.
            DataTable _DT1 = (DataTable)_DictRes["是否启用"];
            DataTable _DT2 = (DataTable)_DictRes["组织类别"];

            // 查询绑定下拉列表数据
            comb_IS_ENABLE.ValueMember = "CODE";
            comb_IS_ENABLE.DisplayMember = "NAME";
            // Query combos get "全部" as the last argument and edit combos get an empty string.
            // sel2_ORG_CODE_Click treats an empty organization type as nothing chosen.
            this.BindCombox(comb_IS_ENABLE, _DT1, true, "全部");

            this.comb_ORG_TYPE.ValueMember = "CODE";
            this.comb_ORG_TYPE.DisplayMember = "NAME";
            this.BindCombox(this.comb_ORG_TYPE, _DT2, true, "全部");

            // 录入绑定下拉列表数据
            comb2_IS_ENABLE.ValueMember = "CODE";
            comb2_IS_ENABLE.DisplayMember = "NAME";
            this.BindCombox(comb2_IS_ENABLE, _DT1, true, "");

            this.comb2_ORG_TYPE.ValueMember = "CODE";
            this.comb2_ORG_TYPE.DisplayMember = "NAME";
            this.BindCombox(this.comb2_ORG_TYPE, _DT2, true, "");

            //添加FlexGrid数据
            lyFlexGrid1.Tag = "组织编码:ORG_CODE:false:left:100:true,组织名称:ORG_NAME:false:left:150:true,组织类型:ORG_TYPE_NAME:false:left:80:true,账户名称:USER_NAME:false:left:80:true,是否启用:ENABLE_NAME:false:left:80:true";
            this.lyFlexGrid1.Bind((DataTable)null);
        }
        
        //查询
        private void btn_Query_Click(object sender, EventArgs e)
        {
            try
            {
                IDictionary<string, object> _DictPara = UIHelper.DictionaryNew.CreateObjectDictionary(false);
                //静态参数配置项主键值
                _DictPara[StaticConstant.UNIQUE_FLAG] = btn_Query.Guid;
                //查询条件
                _DictPara["ORG_CODE"] = txt_ORG_CODE.Text.Trim();
                _DictPara["ORG_NAME"] = txt_ORG_NAME.Text.Trim();
                // This relies on a selected value. A null SelectedValue raises
                // NullReferenceException, which is caught below and shown.
                _DictPara["ORG_TYPE"] = comb_ORG_TYPE.SelectedValue.ToString();
                _DictPara["USER_NAME"] = txt_ACCOUNT_NAME.Text.Trim();
                _DictPara["IS_ENABLE"] = comb_IS_ENABLE.SelectedValue.ToString();

                INotyfyAccount _INotyfyAccount = ContainerContext.Container.Resolve<INotyfyAccount>();//模块：短信账户管理
                IDictionary<string, object> _DictRes = _INotyfyAccount.QueryInfo(_DictPara);
                DataTable _DT = (DataTable)_DictRes["DataTable"];

                lyFlexGrid1.Tag = "组织编码:ORG_CODE:false:left:100:true,组织名称:ORG_NAME:false:left:150:true,组织类型:ORG_TYPE_NAME:false:left:80:true,账户名称:USER_NAME:false:left:80:true,是否启用:ENABLE_NAME:false:left:80:true";
                BindControl(_DT, lyFlexGrid1);
            }
            catch (Exception ex)
            {
                CYVATRA_FrmMsgBox.ShowException(ex);
            }
        }

        //查询重置按钮
        private void btn_Reset_Click(object sender, EventArgs e)
        {
            this.lyGroupBox1.Reset();
        }

        //更新重置
        private void btn_Clear_Click(object sender, EventArgs e)
        {
            // The fields locked by a grid double-click are re-enabled before the reset. Afterwards
            // txt2_ORG_NAME is disabled again, because it is filled by the picker or a grid row
            // rather than typed.
            sel2_ORG_CODE.Enabled = true;
            txt2_ORG_NAME.Enabled = true;
            comb2_ORG_TYPE.Enabled = true;

            //子窗体重置按钮执行的逻辑
            this.lyGroupBox4.Reset();
            txt2_ORG_NAME.Enabled = false;
            // Emptying the ID detaches the panel from the last loaded row, so the next save sends
            // an empty SEND_ACC_ID.
            str_sendAccID = "";
        }

        //更新保存
        private void btn_Save_Click(object sender, EventArgs e)
        {
            try
            {
                // Only lyGroupBox4 is verified; the designer marks its input fields as Required.
                if (!this.VerifyControls(true, new System.Windows.Forms.Control[] { this.lyGroupBox4}))
                {
                    return;
                }

                //声明主要变量
                IDictionary<string, object> _DictPara = UIHelper.DictionaryNew.CreateObjectDictionary(false);
                //静态参数配置项主键值
                _DictPara[StaticConstant.UNIQUE_FLAG] = btn_Save.Guid;
                //更新条件
                _DictPara["ORG_CODE"] = sel2_ORG_CODE.Text.Trim();
                // Value holds the organization ID set by the picker or a grid row, while Text
                // holds the code.
                _DictPara["ORG_ID"] = sel2_ORG_CODE.Value.ToString().Trim();
                _DictPara["ORG_NAME"] = txt2_ORG_NAME.Text.Trim();
                _DictPara["ORG_TYPE"] = comb2_ORG_TYPE.SelectedValue.ToString();
                _DictPara["USER_NAME"] = txt2_ACCOUNT_NAME.Text.Trim();
                _DictPara["USER_PASSWORD"] = txt2_PSWD.Text.Trim();
                _DictPara["SERVER_IP_ADDR"] = txt2_IP_ADDR.Text.Trim();
                _DictPara["SERVER_PORT"] = txt2_PORT.Text.Trim();
                _DictPara["IS_ENABLE"] = comb2_IS_ENABLE.SelectedValue.ToString();

                // This is empty after a clear, or the SEND_ACC_ID of the row last double-clicked.
                _DictPara["SEND_ACC_ID"] = str_sendAccID;

                INotyfyAccount _INotyfyAccount = ContainerContext.Container.Resolve<INotyfyAccount>();//模块：短信账户管理
                IDictionary<string, object> _DictRes = _INotyfyAccount.SaveData(_DictPara);

                // Only a return flag of "1" counts as success. Any other result shows the whole
                // result dictionary as text.
                if (_DictRes[MessageType.消息返回标记].ToString() == "1")
                {
                    CYVATRA_FrmMsgBox.Show("保存成功！", "信息提示");
                    // The grid is re-queried before clearing; the query uses the left panel's
                    // filters, which the clear does not touch. Neither handler reads its
                    // arguments, so passing nulls is fine.
                    btn_Query_Click(null, null);
                    btn_Clear_Click(null, null);
                }
                else
                {
                    CYVATRA_FrmMsgBox.Show(_DictRes.ToStringDict(), "信息提示");
                }
            }
            catch (Exception ex)
            {
                CYVATRA_FrmMsgBox.ShowException(ex);
            }
        }

        //选择组织
        private void sel2_ORG_CODE_Click(object sender, EventArgs e)
        {
            // An organization type is required because the picker is limited to it through
            // Org_Type.
            if (comb2_ORG_TYPE.SelectedValue != null && comb2_ORG_TYPE.SelectedValue.ToString() != "")
            {
                FrmOrgInfoSelect _Form = new FrmOrgInfoSelect();
                _Form.Org_Type = comb2_ORG_TYPE.SelectedValue.ToString();
                // The code, ID and name are copied only on OK; cancelling leaves the current
                // values.
                if (_Form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    this.sel2_ORG_CODE.Text = _Form.Org_Code;
                    this.sel2_ORG_CODE.Value = _Form.Org_ID;
                    this.txt2_ORG_NAME.Text = _Form.Org_Name;
                }
            }
            else
            {
                CYVATRA_FrmMsgBox.Show("请选择组织类型！", "信息提示");
            }
        }

        private void lyFlexGrid1_DoubleClick(object sender, EventArgs e)
        {
            // Row -1 means no grid row is current.
            if (lyFlexGrid1.Row != -1)
            {
                // The row comes from the BindingSource's Current item, so the cast needs
                // DataSource to be a BindingSource over DataRowView items.
                DataRow _DR = ((DataRowView)((System.Windows.Forms.BindingSource)lyFlexGrid1.DataSource).Current).Row;
                str_sendAccID = _DR["SEND_ACC_ID"].ToString();
                // The type is set first because its SelectedValueChanged handler clears the code,
                // ID and name. Setting it after them would wipe the values just loaded.
                comb2_ORG_TYPE.SelectedValue = _DR["ORG_TYPE"].ToString();
                sel2_ORG_CODE.Text = _DR["ORG_CODE"].ToString();
                sel2_ORG_CODE.Value = _DR["ORG_ID"].ToString();
                txt2_ORG_NAME.Text = _DR["ORG_NAME"].ToString();
                txt2_ACCOUNT_NAME.Text = _DR["USER_NAME"].ToString();
                txt2_PSWD.Text = _DR["USER_PASSWORD"].ToString();
                txt2_IP_ADDR.Text = _DR["SERVER_IP_ADDR"].ToString();
                txt2_PORT.Text = _DR["SERVER_PORT"].ToString();
                comb2_IS_ENABLE.SelectedValue = _DR["IS_ENABLE"].ToString();

                // Locking these fields keeps the edited account tied to its organization until
                // btn_Clear_Click unlocks them.
                sel2_ORG_CODE.Enabled = false;
                txt2_ORG_NAME.Enabled = false;
                comb2_ORG_TYPE.Enabled = false;
            }
        }

        /// <summary>
        /// A change of type drops the chosen organization, so a code picked under another type is
        /// not kept.
        /// </summary>
        private void comb2_ORG_TYPE_SelectedValueChanged(object sender, EventArgs e)
        {
            sel2_ORG_CODE.Text = "";
            sel2_ORG_CODE.Value = "";
            txt2_ORG_NAME.Text = "";
        }
    }
}
