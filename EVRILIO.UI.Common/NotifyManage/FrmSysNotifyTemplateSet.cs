/*
 * Drives the notification template screen through the container-resolved INotifyTemplateSet
 * service. On load, InitFormInfo returns the enable-flag and business-module lookup tables, which
 * feed the query combos and the editor combos, and the grid's column layout is set with no rows.
 * Query sends the filter fields to QueryInfo and rebinds the grid. Double-clicking a grid row
 * copies it into the editor and keeps its MODULE_ID in str_module_id. Save sends the editor fields
 * plus that id to SaveData, then re-runs the query and clears the editor. Clear empties
 * str_module_id, so the next save sends an empty MODULE_ID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using VELTALIX.Framework.Controls;
using EVRILIO.Interface.Common.NotifyManage;
using EVRILIO.Tools;
using VELTALIX.TEC.Framework.Common;
using VELTALIX.TEC.Framework.Component;
using VELTALIX.TEC.Framework.Component.Container;
using EVRILIO.Tools.UIHelper;
using DictionaryNew = EVRILIO.Tools.UIHelper.DictionaryNew;
namespace EVRILIO.UI.Common.NotifyManage
{
    /// <summary>
    /// 通知模板设置
    /// </summary>
    public partial class FrmSysNotifyTemplateSet : CYVATRA_BaseForm
    {
        /// <summary>
        /// 模板ID
        /// </summary>
        private string str_module_id = "";
                
        /// <summary>
        /// 构造函数
        /// </summary>
        public FrmSysNotifyTemplateSet()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 窗体加载
        /// </summary>
        private void FrmSysNotifyTemplateSet_Load(object sender, EventArgs e)
        {
            IDictionary<string, object> dict_In = DictionaryNew.CreateObjectDictionary();
            // Load tags its request with the form's GUID, while Query and Save pass their button's
            // Guid instead.
            dict_In[StaticConstant.UNIQUE_FLAG] = form_GUID;
            INotifyTemplateSet INotifyTemplateSet1 = ContainerContext.Container.Resolve<INotifyTemplateSet>();
            IDictionary<string, object> returnDic = INotifyTemplateSet1.InitFormInfo(dict_In);

            // Both keys must be in InitFormInfo's result, or the casts fail before the form is
            // usable; each table is bound to two combos.
            DataTable dt_IS_ENABLE = (DataTable)returnDic["是否启用"];
            DataTable dt_BELONGTO = (DataTable)returnDic["业务模块"];

            comb_IS_ENABLE.ValueMember = "CODE";
            comb_IS_ENABLE.DisplayMember = "NAME";
            // Query combos are bound with "全部" and editor combos with an empty string as the last
            // argument, matching the designer's initial "全部" text on the query side.
            BindCombox(comb_IS_ENABLE, dt_IS_ENABLE, true, "全部");

            comb_BELONGTO.ValueMember = "CODE";
            comb_BELONGTO.DisplayMember = "NAME";
            BindCombox(comb_BELONGTO, dt_BELONGTO, true, "全部");


            comb2_IS_ENABLE.ValueMember = "CODE";
            comb2_IS_ENABLE.DisplayMember = "NAME";
            BindCombox(comb2_IS_ENABLE, dt_IS_ENABLE, true, "");

            comb2_BELONGTO.ValueMember = "CODE";
            comb2_BELONGTO.DisplayMember = "NAME";
            BindCombox(comb2_BELONGTO, dt_BELONGTO, true, "");


            // Each comma-separated entry is colon-separated, starting with the caption and the
            // DataTable column it shows; Bind(null) lays out these columns with no data.
            lyFlexGrid1.Tag = "模板编码:MODULE_CODE:false:left:100:true,"
             + "模板名称:MODULE_NAME:false:left:150:true,"
             + "业务模块:BELONGTO_NAME:false:left:80:true,"
             + "是否启用:ENABLE_NAME:false:left:80:true";
            lyFlexGrid1.Bind(null);

            txt_Example.Text = @"支持替换的内容：[对象]，[单据编号]，[服务人员]，[服务电话]，[时长]
样例：尊敬的[对象]，[服务人员]已经出车，请耐心等待！服务人员的电话是：[服务电话]，预计[时长]分钟后到达。
尊敬的[对象],您的爱车已经回厂交付车间检查，负责的业代：[服务业代]，联系电话：[业代电话]，请知悉！";
            txt_Example.ReadOnly = true;
        }

        /// <summary>
        /// 查询按钮事件
        /// </summary>
        private void btn_Query_Click(object sender, EventArgs e)
        {
            try
            {
                IDictionary<string, object> dict_In = DictionaryNew.CreateObjectDictionary();
                dict_In[StaticConstant.UNIQUE_FLAG] = btn_Query.Guid;
                dict_In["MODULE_CODE"] = txt_MODULE_CODE.Text.Trim();
                dict_In["MODULE_NAME"] = txt_MODULE_NAME.Text.Trim();
                dict_In["BELONGTO_CODE"] = (comb_BELONGTO.SelectedValue).ToString();
                dict_In["IS_ENABLE"] = (comb_IS_ENABLE.SelectedValue).ToString();
                INotifyTemplateSet iptd = ContainerContext.Container.Resolve<INotifyTemplateSet>();
                IDictionary<string, object> dict_return = iptd.QueryInfo(dict_In);
                DataTable dt = (DataTable)dict_return["DataTable"];

                // The Tag is set again before binding; the last two entries use center where the
                // load-time layout used left.
                lyFlexGrid1.Tag = "模板编码:MODULE_CODE:false:left:100:true,"
                 + "模板名称:MODULE_NAME:false:left:150:true,"
                 + "业务模块:BELONGTO_NAME:false:center:80:true,"
                 + "是否启用:ENABLE_NAME:false:center:80:true";

                BindControl(dt, new Control[] {lyFlexGrid1});
                
            }
            catch (Exception ex)
            {
                CYVATRA_FrmMsgBox.ShowException(ex);
            }
        }

        /// <summary>
        /// 重置按钮事件
        /// </summary>
        private void btn_Reset_Click(object sender, EventArgs e)
        {
            // Only the query inputs are reset; grid contents stay as they are.
            lyTable1.Reset();
        }

        /// <summary>
        /// 清空按钮事件
        /// </summary>
        private void btn_Clear_Click(object sender, EventArgs e)
        {
            lyTable3.Reset();
            // Dropping the id means a later Save no longer carries the last double-clicked row's
            // MODULE_ID.
            str_module_id = "";
        }

        /// <summary>
        /// 保存按钮事件
        /// </summary>
        private void btn_Save_Click(object sender, EventArgs e)
        {
            try
            {
                //验证控件赋值
                if (!VerifyControls(true, new Control[] { lyGroupBox4 })) { return; }
                // The limit is checked with GetByteLength on the untrimmed title, while the
                // trimmed title is what gets sent.
                if (EVRILIO.Tools.ObjectExtentions.GetByteLength(txt2_TITLE_MODULE.Text) > 50)
                {
                    CYVATRA_FrmMsgBox.Show("标题过长，请控制在50个字符以内！", "信息提示");
                    return;
                }
                IDictionary<string, object> dict_In = DictionaryNew.CreateObjectDictionary();
                dict_In[StaticConstant.UNIQUE_FLAG] = btn_Save.Guid;
                dict_In["MODULE_CODE"] = txt2_MODULE_CODE.Text.Trim();
                dict_In["MODULE_NAME"] = txt2_MODULE_NAME.Text.Trim();
                dict_In["BELONGTO_CODE"] = (comb2_BELONGTO.SelectedValue).ToString();
                dict_In["IS_ENABLE"] = (comb2_IS_ENABLE.SelectedValue).ToString();
                dict_In["TITLE_MODULE"] = txt2_TITLE_MODULE.Text.Trim();
                dict_In["CONTENT_MODULE"] = txt2_CONTENT_MODULE.Text.Trim();
                // Holds the MODULE_ID of the last double-clicked row, or "" at startup and after
                // Clear.
                dict_In["MODULE_ID"] = str_module_id;

                INotifyTemplateSet iptd = ContainerContext.Container.Resolve<INotifyTemplateSet>();
                IDictionary<string, object> dict_return = iptd.SaveData(dict_In);
                // Success is recognized only when the return flag's string form is exactly "1";
                // any other value shows the whole returned dictionary as text.
                if (dict_return[MessageType.消息返回标记].ToString() == "1")
                {
                    CYVATRA_FrmMsgBox.Show("保存成功！", "信息提示");
                    // Order matters: the grid is refreshed with the current query filters first,
                    // then the editor and str_module_id are cleared. Handlers are called directly
                    // with null sender and args.
                    btn_Query_Click(null, null);
                    btn_Clear_Click(null, null);
                }
                else
                {
                    CYVATRA_FrmMsgBox.Show(dict_return.ToStringDict(), "信息提示");
                }
            }
            catch (Exception ex)
            {
                CYVATRA_FrmMsgBox.ShowException(ex);
            }
        }

        /// <summary>
        /// 双击左侧列表显示
        /// </summary>
        private void lyFlexGrid1_DoubleClick(object sender, EventArgs e)
        {
            // Row -1 means no row is selected, so the editor is left untouched.
            if (lyFlexGrid1.Row != -1)
            {
                // Values come from the BindingSource's current item, not from lyFlexGrid1.Row, so
                // the grid's DataSource has to be a BindingSource over DataRowViews.
                DataRow row = ((DataRowView)((BindingSource)lyFlexGrid1.DataSource).Current).Row;
                // Kept so that the next Save sends this row's id.
                str_module_id = row["MODULE_ID"].ToString();
                txt2_MODULE_CODE.Text = row["MODULE_CODE"].ToString();
                txt2_MODULE_NAME.Text = row["MODULE_NAME"].ToString();
                comb2_BELONGTO.SelectedValue = row["BELONGTO_CODE"].ToString();
                txt2_TITLE_MODULE.Text = row["TITLE_MODULE"].ToString();
                txt2_CONTENT_MODULE.Text = row["CONTENT_MODULE"].ToString();
                comb2_IS_ENABLE.SelectedValue = row["IS_ENABLE"].ToString();
            }
        }
    }
}
