/*
 * A combo box that fills itself with a CODE/NAME value list chosen by a lookup type code. Setting
 * LookupTypeCode or IsFromMDM to a new value, or calling ReBind, runs FetchDataSource.
 * FetchDataSource binds NAME as display and CODE as value, loads the table through
 * GetDataSourceByCode and selects the first row. GetDataSourceByCode resolves either the MDM or
 * the regular lookup service from the container, and AddEmptyItem prepends a placeholder row
 * according to EmptyItemDisplayStyle. Nothing is fetched in design mode.
 */
using System;
using System.ComponentModel;
using EVRILIO.Interface.Common;
using EVRILIO.Tools;
using System.Data;
using VELTALIX.TEC.Framework.Component.Container;
using VELTALIX.Framework.Controls;

namespace EVRILIO.UI.Common.Controls
{
    /// <summary>
    /// 值列表下拉控件
    /// </summary>
    [DefaultProperty("LookupTypeCode"),
    Description("值列表下拉控件"),
    System.Drawing.ToolboxBitmap(typeof(System.Windows.Forms.ComboBox))
    ]
    public class LookupValueControl : LYCombox2
    {
        /// <summary>
        /// 值列表是否来自MDM
        /// </summary>
        private bool isFromMDM = false;

        /// <summary>
        /// 值列表类型代码
        /// </summary>
        private string mLookupTypeCode = String.Empty;

        /// <summary>
        /// 值列表类型代码
        /// </summary>
        [Description("获取或设置值列表LookupTypeCode的值"),
        Category("MDS扩展"),
        DefaultValue("")]
        public string LookupTypeCode
        {
            get
            {
                return this.mLookupTypeCode;
            }
            set
            {
                // Compare before assigning so that setting the same code again does not query
                // twice. Setting a blank code stores it but keeps the current list.
                bool changed = value != this.mLookupTypeCode;
                this.mLookupTypeCode = value;
                if (changed && !string.IsNullOrWhiteSpace(value))
                {
                    FetchDataSource(value);
                }
            }
        }

        /// <summary>
        /// Changing this style does not reload. It takes effect on the next fetch, so set it before
        /// LookupTypeCode or call ReBind afterwards.
        /// </summary>
        private EmptyItemDisplayStyle mEmptyItemDisplayStyle = EmptyItemDisplayStyle.All;
        /// <summary>
        /// 获取或设置空项的显示方式
        /// </summary>
        [Category("MDS扩展"),
        DefaultValue(EmptyItemDisplayStyle.All),
        Description("获取或设置空项的显示方式，默认为All"),
        RefreshProperties(RefreshProperties.Repaint)]
        public EmptyItemDisplayStyle EmptyItemDisplayStyle
        {
            get
            {
                return this.mEmptyItemDisplayStyle;
            }
            set
            {
                this.mEmptyItemDisplayStyle = value;
            }
        }

        /// <summary>
        /// 获取或设置值列表是否来自MDM
        /// </summary>
        [Category("MDS扩展"),
        DefaultValue(false),
        Description("获取或设置值列表是否来自MDM，默认false")]
        public bool IsFromMDM
        {
            get
            {
                return this.isFromMDM;
            }
            set
            {
                // Switching the source reloads only when a code is already set. Otherwise the flag
                // is kept for the first fetch.
                bool changed = value != isFromMDM;
                this.isFromMDM = value;
                if (changed && !string.IsNullOrWhiteSpace(LookupTypeCode))
                {
                    FetchDataSource(LookupTypeCode);
                }
            }
        }
        /// <summary>
        /// 重新绑定控件
        /// </summary>
        public void ReBind()
        {
            // Reloads even when the code is unchanged. With an empty code, FetchDataSource clears
            // DataSource instead.
            this.FetchDataSource(this.LookupTypeCode);
        }

        #region 私有函数
        /// <summary>
        /// 取得值对象单值列表
        /// </summary>
        /// <param name="lookupTypeCode"></param>
        private void FetchDataSource(string lookupTypeCode)
        {
            // Returning here leaves the designer with no bindings and no container lookups.
            if (DesignMode)
            {
                return;                
            }

            // These names must match the columns of the returned table.
            this.DisplayMember = "NAME";
            this.ValueMember = "CODE";
            if (!string.IsNullOrEmpty(lookupTypeCode))
            {
                this.DataSource = GetDataSourceByCode(lookupTypeCode);
            }
            else
            {
                // With no code the list is emptied and the column setup and first-row selection
                // are skipped.
                this.DataSource = null;
                return; //值列表代码无则退出
            }

            FormHelper.SetComboxDisplayColums(this);

            // DataSource is null here when the service returned null or the query threw.
            if (this.DataSource != null)
            {
                DataTable dt = this.DataSource as DataTable;
                // Selects row 0 only if the table has rows and a display column exists. With a
                // placeholder row this selects the empty CODE entry; with None it selects the
                // first real value.
                if (dt.Rows.Count > 0 && this.Splits.Count > 0 && this.Splits[0].DisplayColumns.Count > 0)
                {
                    this.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// 通过LookupTypeCode从Lookup中获取值列表
        /// </summary>
        /// <returns></returns>
        private DataTable GetDataSourceByCode(string lookupTypeCode)
        {
            if (DesignMode)
            {
                return null;
            }

            try
            {
                DataTable dataSource = null;
                // The flag is read on every fetch, so each call resolves the service that matches
                // its current value.
                if (IsFromMDM)
                {
                    IMDMLookupValue mdmLookupValue = ContainerContext.Container.Resolve<IMDMLookupValue>();
                    dataSource = mdmLookupValue.QuerySingleValueList(lookupTypeCode);
                }
                else
                {
                    ILookupValue lookupValue = ContainerContext.Container.Resolve<ILookupValue>();
                    dataSource = lookupValue.QuerySingleValueList(lookupTypeCode);
                }
                // A placeholder is added only to a non-null table, and it is added after the
                // query.
                if (dataSource != null)
                {
                    AddEmptyItem(dataSource);
                }
                return dataSource;
            }
            catch (Exception ex)
            {
                // Failures from resolving, querying or adding the placeholder go to the exception
                // handler, and null is returned. The control then ends up with no data source.
                ExceptionHelper.ExceptioinManage(ex);
                return null;
            }
        }

        /// <summary>
        /// 根据EmptyItemDisplayStyle值，在数据源首行（0）中插入一条空纪录
        /// </summary>
        /// <param name="dt"></param>
        private void AddEmptyItem(DataTable dt)
        {
            // The table must have CODE, NAME and LOOKUP_TYPE_CODE columns. A missing column throws
            // here, and that error is caught by GetDataSourceByCode.
            switch (EmptyItemDisplayStyle)
            {
                case EmptyItemDisplayStyle.All:
                    DataRow row1 = dt.NewRow();
                    row1["CODE"] = string.Empty;
                    row1["NAME"] = "全部";
                    row1["LOOKUP_TYPE_CODE"] = this.LookupTypeCode;
                    dt.Rows.InsertAt(row1, 0);
                    break;
                case EmptyItemDisplayStyle.Select:
                    DataRow row2 = dt.NewRow();
                    row2["CODE"] = string.Empty;
                    row2["NAME"] = "--请选择--";
                    row2["LOOKUP_TYPE_CODE"] = this.LookupTypeCode;
                    dt.Rows.InsertAt(row2, 0);
                    break;
                case EmptyItemDisplayStyle.None:
                    break;
                // Any other style value still inserts a row with an empty CODE and a blank NAME at
                // index 0.
                default:
                    DataRow row3 = dt.NewRow();
                    row3["CODE"] = string.Empty;
                    row3["NAME"] = string.Empty;
                    row3["LOOKUP_TYPE_CODE"] = this.LookupTypeCode;
                    dt.Rows.InsertAt(row3, 0);
                    break;
            }
        }

        #endregion
    }
}
