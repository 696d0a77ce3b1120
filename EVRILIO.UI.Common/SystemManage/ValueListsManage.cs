/*
 * Maintains value lists, which are lookup types and the values under each type, by calling the
 * resolved IValueListsManage service. Filters in the query panel fill lyFlexGrid1 with types.
 * Double-clicking a type stores its row in drSelect and loads that type's values into lyFlexGrid2.
 * Double-clicking a value fills the edit fields and switches to edit mode, while Clear switches to
 * add mode, and _addFlag holds which mode is active. Save reads drSelect, so a type must be
 * double-clicked before any save.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using VELTALIX.Framework.Controls;
using EVRILIO.Interface.Common.BaseData;
using EVRILIO.Tools;
using EVRILIO.Tools.UIHelper;
using VELTALIX.TEC.Framework.Component.Container;

#endregion

namespace EVRILIO.UI.Common.SystemManage
{
    public partial class ValueListsManage : CYVATRA_BaseForm
    {
        #region 自定义变量

        /// <summary>
        /// Set only by lyFlexGrid1_DoubleClick; Save takes LOOKUP_TYPE_CODE from it and Clear reads
        /// its IS_SYSTEM flag, so it stays null until a type is chosen.
        /// </summary>
        private DataRow drSelect; //选中的值列表行

        /// <summary>
        /// True after Clear (add), false after a value row is double-clicked (edit); it starts
        /// false, and it decides both IS_ADD and whether the duplicate-code check runs.
        /// </summary>
        private bool _addFlag;

        #endregion

        public ValueListsManage()
        {
            InitializeComponent();
        }


        private void ValueListsManage_Load(object sender, EventArgs e)
        {
            try
            {
                // The form's GUID is sent as the unique flag; the returned dictionary must hold a
                // brand table and an enable-status table under the two keys read below.
                IDictionary<string, object> inDict = DictionaryNew.CreateObjectDictionary();
                inDict[StaticConstant.UNIQUE_FLAG] = form_GUID;

                var sysUserAuthoritySer = ContainerContext.Container.Resolve<IValueListsManage>();
                IDictionary<string, object> lRetDict = sysUserAuthoritySer.InitFormInfo(inDict);

                DataTable dtCarBrand = (DataTable)lRetDict["品牌信息"];
                DataTable dtIsEnabled = (DataTable)lRetDict["是否启用"];

                //绑定组合框
                comb2_BRAND.ValueMember = "CAR_BRAND_CODE";
                comb2_BRAND.DisplayMember = "CAR_BRAND_CN";
                BindCombox(comb2_BRAND, dtCarBrand, true, "共用");

                comb_IS_ENABLE.ValueMember = "CODE";
                comb_IS_ENABLE.DisplayMember = "NAME";
                BindCombox(comb_IS_ENABLE, dtIsEnabled, true, "全部");

                // Only organisation type "1" may choose a brand; for any other type the brand
                // combo stays locked, and Clear re-enables it under the same test.
                if (UserBusiInfo.ORG_TYPE == "1")//公司组织时可操作品牌
                {
                    comb2_BRAND.Enabled = true;
                }
                else//经销商组织类型
                {
                    comb2_BRAND.Enabled = false;
                }


                //初始化表格
                lyFlexGrid1.Tag = "值列表编码:LOOKUP_TYPE_CODE:false:center:100:true,值列表名称:LOOKUP_TYPE_NAME:false:left:150:true,是否启用:ENABLE_STATUS:false:center:80:true,是否内置:BUILT_IN_NAME:false:center:80:true";
                lyFlexGrid1.Bind(null);


                lyFlexGrid2.Tag = "值列表编码:LOOKUP_VALUE_CODE:false:center:100:true,值列表名称:LOOKUP_VALUE_NAME:false:left:200:true,品牌:BRAND_NAME:false:left:130:true,是否启用:ENABLE_STATUS:false:center:80:true";
                lyFlexGrid2.Bind(null);
                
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
                IDictionary<string, object> inDict = DictionaryNew.CreateObjectDictionary();
                inDict[StaticConstant.UNIQUE_FLAG] = btn_Query.Guid;

                inDict["LOOKUP_TYPE_CODE"] = txt_TYPE_CODE.Text.Trim();
                inDict["LOOKUP_TYPE_NAME"] = txt_TYPE_NAME.Text.Trim();
                // If no enable status is selected, SelectedValue is null and the resulting
                // exception is shown by the catch below.
                inDict["IS_ENABLE"] = comb_IS_ENABLE.SelectedValue.ToString();
                // The checkbox always sends "1" or "0", never an empty filter.
                inDict["IS_SYSTEM"] = chd1_IS_SYSTEM.Checked ? "1" : "0";

                var serv = ContainerContext.Container.Resolve<IValueListsManage>();
                IDictionary<string, object> lRetDict = serv.QueryInfo(inDict);

                DataTable dtResult = (DataTable)lRetDict["DataTable"];
                lyFlexGrid1.Tag = "值列表编码:LOOKUP_TYPE_CODE:false:center:100:true,值列表名称:LOOKUP_TYPE_NAME:false:left:150:true,是否启用:ENABLE_STATUS:false:center:80:true,是否内置:BUILT_IN_NAME:false:center:80:true";
                BindControl(dtResult, lyFlexGrid1);

            }
            catch (Exception ex)
            {
                CYVATRA_FrmMsgBox.ShowException(ex);
            }
        }

        #region 代码执行 清空 保存 函数体

        private void btn_Reset_Click(object sender, EventArgs e)
        {
            // Clears only the query fields; the grids and the edit fields keep their contents.
            lyGroupBox1.Reset();
        }

        /// <summary>
        /// 执行清空
        /// </summary>
        private void btn_Clear_Click(object sender, EventArgs e)
        {
            // Undoes the locks set by a value double-click. Save is re-enabled only when a type is
            // selected and its IS_SYSTEM is "0"; with no type selected, Save keeps its current
            // state.
            if (UserBusiInfo.ORG_TYPE == "1")
                comb2_BRAND.Enabled = true;
            txt2_TYPE_CODE.ReadOnly = false;
            chd2_IS_ENABLE.Enabled = true;
            if (drSelect != null && drSelect["IS_SYSTEM"].ToString() == "0")
                btn_Save.Enabled = true;
            lyGroupBox3.Reset();
            _addFlag = true;
        }

        /// <summary>
        /// 执行保存
        /// </summary>
        private void btn_Save_Click(object sender, EventArgs e)
        {
            try
            {
                // Checks the edit group, where the designer marks the value code and value name as
                // required.
                if (VerifyControls(true, lyGroupBox3) == false)
                {
                    return;
                }
                if (_addFlag) //新增时，不允许编码相同
                {
                    // Only in add mode, the trimmed code is checked against the values already
                    // loaded for the selected type. Single quotes are doubled for the filter
                    // expression, so O'K is matched as 'O''K'.
                    DataTable dtTemp = (DataTable)((BindingSource)lyFlexGrid2.DataSource).DataSource;
                    DataRow[] drTemps =
                        dtTemp.Select("LOOKUP_VALUE_CODE='" + txt2_TYPE_CODE.Text.Trim().Replace("'", "''") + "'");
                    if (drTemps.Length > 0)
                    {
                        CYVATRA_FrmMsgBox.Show("值编码重复，请重新输入！", "信息提示", "");
                        txt2_TYPE_CODE.Focus();
                        return;
                    }
                }

                IDictionary<string, object> inDict = DictionaryNew.CreateObjectDictionary();
                inDict[StaticConstant.UNIQUE_FLAG] = btn_Save.Guid;
                if (_addFlag) inDict["IS_ADD"] = "1"; else inDict["IS_ADD"] = "0";
                // Organisation type "2" stores its own dealer id as the owner; every other type
                // stores "HOST".
                if (UserBusiInfo.ORG_TYPE == "2") inDict["HOST_ID"] = UserBusiInfo.DLR_ID; else inDict["HOST_ID"] = "HOST";
                inDict["LOOKUP_TYPE_CODE"] = drSelect["LOOKUP_TYPE_CODE"].ToString();
                inDict["LOOKUP_VALUE_CODE"] = txt2_TYPE_CODE.Text.Trim();
                inDict["LOOKUP_VALUE_NAME"] = txt2_TYPE_NAME.Text.Trim();
                inDict["IS_ENABLE"] = chd2_IS_ENABLE.Checked ? "1" : "0";
                inDict["CAR_BRAND_CODE"] = comb2_BRAND.SelectedValue.ToString();

                var serv = ContainerContext.Container.Resolve<IValueListsManage>();
                IDictionary<string, object> lRetDict = serv.SaveData(inDict);

                // A flag of "1" means success. The value grid is then reloaded by rerunning the
                // type double-click on lyFlexGrid1's current row, and the form is returned to add
                // mode.
                if (lRetDict[MessageType.消息返回标记].ToString() == "1")
                {
                    CYVATRA_FrmMsgBox.Show("保存成功！", "信息提示", "");
                    lyFlexGrid1_DoubleClick(null, null);
                    btn_Clear_Click(null, null);
                }
                else
                {
                    CYVATRA_FrmMsgBox.Show(lRetDict.ToStringDict(),"信息提示","");
                }
            }
            catch (Exception ex)
            {
                CYVATRA_FrmMsgBox.ShowException(ex);
            }
        }

        #endregion

        #region 表格双击选中一行执行函数体

        private void lyFlexGrid1_DoubleClick(object sender, EventArgs e) //值列表信息表格
        {
            // The grid reports row -1 when it holds no data, so there is no row to read.
            if ((this.lyFlexGrid1.Row == -1)) return;//如果行数为-1是因为数据为空引发的
            drSelect = ((DataRowView)((BindingSource)lyFlexGrid1.DataSource).Current).Row;
            // Built-in types (IS_SYSTEM "1") cannot be saved to.
            if (drSelect["IS_SYSTEM"].ToString() == "1")
            {
                btn_Save.Enabled = false;
            }
            else
            {
                btn_Save.Enabled = true;
            }
            // Runs after drSelect is updated, so Clear tests the new type's IS_SYSTEM and leaves
            // the form in add mode.
            btn_Clear_Click(null, null);

            IDictionary<string, object> inDict = DictionaryNew.CreateObjectDictionary();
            inDict["LOOKUP_TYPE_CODE"] = drSelect["LOOKUP_TYPE_CODE"].ToString();
            var serv = ContainerContext.Container.Resolve<IValueListsManage>();
            // Unlike QueryInfo, this call returns the values table directly, without a result
            // dictionary.
            DataTable dt = serv.QueryInfoDetail(inDict);
            lyFlexGrid2.Tag = "值列表编码:LOOKUP_VALUE_CODE:false:center:100:true,值列表名称:LOOKUP_VALUE_NAME:false:left:200:true,品牌:BRAND_NAME:false:left:130:true,是否启用:ENABLE_STATUS:false:center:80:true";
            BindControl(dt, lyFlexGrid2);
        }

        private void lyFlexGrid2_DoubleClick(object sender, EventArgs e)   //值列表值信息表格
        {
            if (this.lyFlexGrid2.Row == -1) return;//如果行数为-1是因为数据为空引发的

            DataRow dr = ((DataRowView)((BindingSource)lyFlexGrid2.DataSource).Current).Row;
            // Brand and code are locked because they identify the value being edited; only the
            // name and enable status can change.
            comb2_BRAND.Enabled = false;
            txt2_TYPE_CODE.ReadOnly = true;
            txt2_TYPE_CODE.Text = dr["LOOKUP_VALUE_CODE"].ToString();
            txt2_TYPE_NAME.Text = dr["LOOKUP_VALUE_NAME"].ToString();
            comb2_BRAND.SelectedValue = dr["CAR_BRAND_CODE"].ToString();
            chd2_IS_ENABLE.Checked = (dr["IS_ENABLE"].ToString() == "1" ? true : false);

            // A built-in value locks both Save and the enable checkbox.
            if (dr["IS_SYSTEM"].ToString() == "1")
            {
                btn_Save.Enabled = false;
                chd2_IS_ENABLE.Enabled = false;
            }
            else
            {
                btn_Save.Enabled = true;
                chd2_IS_ENABLE.Enabled = true;
            }

            // For organisation type "2" this overrides the built-in rule: Save depends only on the
            // row's DLR_ID, and is disabled when the value is owned by "HOST".
            if (UserBusiInfo.ORG_TYPE == "2")
            {
                if (dr["DLR_ID"].ToString() != "HOST")
                {
                    btn_Save.Enabled = true;
                }
                else
                {
                    btn_Save.Enabled = false;
                }
            }
            _addFlag = false;
        }
        #endregion
    }
}
