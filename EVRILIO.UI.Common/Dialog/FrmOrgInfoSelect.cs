/*
 * Dialog for picking one organization. On load it asks the IOrganizationMgr service for the
 * organization types, fills the type combo and, if the caller set Org_Type beforehand, selects
 * that type and locks the combo. Query sends the code, name and type filters to QueryOrgInfo and
 * binds the returned table to the grid. Double-clicking a row or pressing confirm copies that
 * row's ID, code and name into the public properties and closes with DialogResult.OK, so the
 * caller reads them after ShowDialog returns OK.
 */
using System;
using System.Collections.Generic;
using System.Data;
using EVRILIO.Tools;
using VELTALIX.TEC.Framework.Component;
using EVRILIO.Interface.Common.OrgManage;

namespace EVRILIO.UI.Common.Dialog
{
    /// <summary>
    /// 功能描述:组织信息选择窗口
    /// </summary>
    public partial class FrmOrgInfoSelect : EVRILIO.UI.Common.CYVATRA_BaseForm
    {
        public FrmOrgInfoSelect()
        {
            InitializeComponent();
        }
        #region 页面参数

        /// <summary>
        /// 组织类型
        /// </summary>
        public string Org_Type { get; set; }

        /// <summary>
        /// 组织ORG_ID
        /// </summary>
        public string Org_ID { get; set; }

        /// <summary>
        /// 组织ORG_Code
        /// </summary>
        public string Org_Code { get; set; }

        /// <summary>
        /// 组织名称
        /// </summary>
        public string Org_Name { get; set; }
        #endregion
        #region 页面加载
        /// <summary>
        /// 页面加载
        /// </summary> 
        private void FrmOrgInfoSelect_Load(object sender, EventArgs e)
        {
            //初始化页面下拉框信息
            //参数字典
            IDictionary<string, object> ht = EVRILIO.Tools.UIHelper.DictionaryNew.CreateObjectDictionary(false);
            ht[StaticConstant.UNIQUE_FLAG] = this.form_GUID;
            //调用代码表服务
            IOrganizationMgr proxy = VELTALIX.TEC.Framework.Component.Container.ContainerContext.Container.Resolve<IOrganizationMgr>();
            IDictionary<string, object> outHt = proxy.InitOrgInfoSelect(ht);
            //组织类别
            DataTable dtORG_TYPE = (DataTable)outHt["组织类别"];
            // The type table must have CODE and NAME columns, and both members are set before
            // binding.
            comb_ORG_TYPE.ValueMember = "CODE";
            comb_ORG_TYPE.DisplayMember = "NAME";
            base.BindCombox(comb_ORG_TYPE, dtORG_TYPE, true, "");

            // Org_Type is only read here, so it must be set before the form loads; once set, the
            // user cannot query other types.
            if (!string.IsNullOrEmpty(Org_Type))
            {
                comb_ORG_TYPE.SelectedValue = Org_Type;
                comb_ORG_TYPE.Enabled = false;
            }
            //配置查询表格格式
            lyFlexGrid1.Tag = "组织编码:ORG_CODE:false:center:80:true," +
                              "组织名称:ORG_NAME:false:left:250:true," +
                              "组织类型:ORG_TYPE_NAME:false:center:80:true";
            this.lyFlexGrid1.Bind(null);
        }
        #endregion

        #region 页面基本事件
        /// <summary>
        /// 重置
        /// </summary>
        private void btn_Reset_Click(object sender, EventArgs e)
        {
            this.lyGroupBox1.Reset();
        }
        /// <summary>
        /// 查询
        /// </summary>
        private void btn_Query_Click(object sender, EventArgs e)
        {
            try
            {
                //参数字典
                IDictionary<string, object> ht = EVRILIO.Tools.UIHelper.DictionaryNew.CreateObjectDictionary(false);
                ht[StaticConstant.UNIQUE_FLAG] = this.btn_Query.Guid;
                ht["ORG_CODE"] = txt_ORG_CODE.Text.Trim();
                ht["ORG_NAME"] = txt_ORG_NAME.Text.Trim();
                // A null SelectedValue makes this throw, and the catch below shows the exception
                // instead of running the query.
                ht["ORG_TYPE"] = this.comb_ORG_TYPE.SelectedValue.ToString();
                //调用代码表服务
                IOrganizationMgr proxy = VELTALIX.TEC.Framework.Component.Container.ContainerContext.Container.Resolve<IOrganizationMgr>();
                IDictionary<string, object> outHt = proxy.QueryOrgInfo(ht);
                // The result table is read from the "DataTable" key. It needs ORG_CODE, ORG_NAME
                // and ORG_TYPE_NAME for the grid columns, and ORG_ID, ORG_CODE and ORG_NAME for
                // the double-click handler.
                DataTable dtBody = (DataTable)outHt["DataTable"];
                // Same column spec as in Load, set again before each bind.
                lyFlexGrid1.Tag = "组织编码:ORG_CODE:false:center:80:true," +
                                  "组织名称:ORG_NAME:false:left:250:true," +
                                  "组织类型:ORG_TYPE_NAME:false:center:80:true";
                this.BindControl(dtBody, this.lyFlexGrid1);
            }
            catch (Exception ex)
            {

                CYVATRA_FrmMsgBox.ShowException(ex);
            }
        }
        /// <summary>
        /// 确认
        /// </summary>
        private void lyButton1_Click(object sender, EventArgs e)
        {
            // Confirm reuses the double-click path; the null arguments are never read there.
            this.lyFlexGrid1_DoubleClick(null, null);
        }

        /// <summary>
        /// 双击事件
        /// </summary>
        private void lyFlexGrid1_DoubleClick(object sender, EventArgs e)
        {
            // Row -1 means no current row, so the dialog stays open and the properties keep their
            // values.
            if (lyFlexGrid1.Row == -1)
            {
                return;
            }
            // The row comes from the BindingSource's current item, not from the grid row index, so
            // DataSource must be a BindingSource over DataRowView items.
            DataRow dr = ((DataRowView)((System.Windows.Forms.BindingSource)this.lyFlexGrid1.DataSource).Current).Row;
            this.Org_ID = dr["ORG_ID"].ToString();
            this.Org_Code = dr["ORG_CODE"].ToString();
            this.Org_Name = dr["ORG_NAME"].ToString();
            //关闭返回
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            // DialogResult is set before Close, so the caller's ShowDialog returns OK.
            this.Close();
        }
        #endregion

    }
}
