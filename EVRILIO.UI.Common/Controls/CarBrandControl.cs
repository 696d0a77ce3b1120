/*
 * Combo box that offers a fixed list of car brands. Bind builds a three-column table (code,
 * Chinese name, English name) and lets AddEmptyItem put an optional blank-code row at the top,
 * chosen by EmptyItemDisplayStyle. It then adds two sample brands and an "其他" entry with code -1,
 * and binds the table with the code as value and the Chinese name as text. EmptyItemDisplayStyle
 * is read only inside Bind, so it must be set before Bind is called; a later change has no effect
 * until Bind runs again.
 */
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace EVRILIO.UI.Common.Controls
{
    /// <summary>
    /// 车辆品牌下拉控件
    /// </summary>
    [Description("车辆品牌下拉控件")]
    [ToolboxBitmap(typeof(ComboBox))]
    public class CarBrandControl : VELTALIX.Framework.Controls.LYCombox2
    {
        /// <summary>
        /// With the default All, index 0 of the bound list is a "全部" row whose code is an empty
        /// string.
        /// </summary>
        private EmptyItemDisplayStyle mEmptyItemDisplayStyle = EmptyItemDisplayStyle.All;
        /// <summary>
        /// 获取或设置空项的显示方式，默认为All
        /// </summary>
        [Description("获取或设置空项的显示方式，默认为All")]
        [DefaultValue(typeof(EmptyItemDisplayStyle), "All")]
        [Category("MDS扩展")]
        public EmptyItemDisplayStyle EmptyItemDisplayStyle
        {
            get
            {
                return mEmptyItemDisplayStyle;
            }
            set
            {
                mEmptyItemDisplayStyle = value;
            }
        }

        private CarBrandDisplayStyle mBrandDisplayStyle = CarBrandDisplayStyle.MainBrandAndOther;
        /// <summary>
        /// 获取或设置车辆品牌的显示方式，默认为MainBrandAndOther
        /// </summary>
        [Category("MDS扩展")]
        [Description("获取或设置车辆品牌的显示方式，默认为MainBrandAndOther")]
        [DefaultValue(typeof(CarBrandDisplayStyle), "MainBrandAndOther")]
        public CarBrandDisplayStyle BrandDisplayStyle
        {
            get
            {
                return mBrandDisplayStyle;
            }
            set
            {
                if (mBrandDisplayStyle != value)
                {
                    mBrandDisplayStyle = value;
                }
            }
        }

        /// <summary>
        /// 绑定数据
        /// </summary>
        public void Bind()
        {
            DataTable dt = new DataTable();
            // These column names must match the ValueMember and DisplayMember strings set below
            // and the keys AddEmptyItem writes.
            dt.Columns.Add("CAR_BRAND_CODE");
            dt.Columns.Add("CAR_BRAND_CN");
            dt.Columns.Add("CAR_BRAND_EN");

            // AddEmptyItem inserts at index 0, so its row ends up first regardless of when the
            // brand rows are added.
            AddEmptyItem(dt);

            dt.Rows.Add("1", "示例汽车-甲品牌", "BRANDA");
            dt.Rows.Add("2", "示例汽车-乙品牌", "BRANDB");
            //其他品牌
            dt.Rows.Add("-1", "其他", "OTHER");
         
            this.ValueMember = "CAR_BRAND_CODE";
            this.DisplayMember = "CAR_BRAND_CN";
            // ValueMember and DisplayMember are assigned before DataSource so the binding uses the
            // code as value and the Chinese name as text from the start.
            this.DataSource = dt;
            FormHelper.SetComboxDisplayColums(this);

            if (DataSource != null)
            {
                DataTable _dt = DataSource as DataTable;
                // The first row is selected only when the table has rows and the base control
                // reports at least one split with display columns; this check runs after
                // FormHelper.SetComboxDisplayColums. Example: with All the rows are 全部, 1, 2, -1
                // and index 0 is 全部; with None index 0 is brand 1.
                if (_dt.Rows.Count > 0 && Splits.Count > 0 && Splits[0].DisplayColumns.Count > 0)
                {
                    SelectedIndex = 0;
                }
            }
        }

        private void AddEmptyItem(DataTable dt)
        {
            // Each branch except None builds a row with empty code and English name and inserts it
            // at index 0. Only the shown text differs: 全部 for All, --请选择-- for Select, and an
            // empty string for any other value.
            switch (EmptyItemDisplayStyle)
            {
                case EmptyItemDisplayStyle.All:
                    DataRow newSelectRow = dt.NewRow();
                    newSelectRow["CAR_BRAND_CODE"] = string.Empty;
                    newSelectRow["CAR_BRAND_CN"] = "全部";
                    newSelectRow["CAR_BRAND_EN"] = string.Empty;
                    dt.Rows.InsertAt(newSelectRow, 0);
                    break;
                case EmptyItemDisplayStyle.Select:
                    DataRow newAllRow = dt.NewRow();
                    newAllRow["CAR_BRAND_CODE"] = string.Empty;
                    newAllRow["CAR_BRAND_CN"] = "--请选择--";
                    newAllRow["CAR_BRAND_EN"] = string.Empty;
                    dt.Rows.InsertAt(newAllRow, 0);
                    break;
                case EmptyItemDisplayStyle.None:
                    break;
                default:
                    DataRow newRow = dt.NewRow();
                    newRow["CAR_BRAND_CODE"] = string.Empty;
                    newRow["CAR_BRAND_CN"] = string.Empty;
                    newRow["CAR_BRAND_EN"] = string.Empty;
                    dt.Rows.InsertAt(newRow, 0);
                    break;
            }
        }

    }
}
