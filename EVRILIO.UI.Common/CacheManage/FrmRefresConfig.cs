/*
 * Builds the cache settings screen. On load it lists each cache category with its refresh period
 * in hours and sets the trace switch and trace text. On save it sends the edited table and the
 * trace settings back through the resolved ICacheManage service. The grid is bound to a table that
 * is built locally, so edits made in the grid go straight into the table that the save handler
 * reads back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using EVRILIO.Interface.Common;
using VELTALIX.TEC.Framework.Component.Container;

namespace EVRILIO.UI.Common.CacheManage
{
    public partial class FrmRefresConfig : CYVATRA_BaseForm
    {
        public FrmRefresConfig()
        {
            InitializeComponent();
        }

        private void FrmRefresConfig_Load(object sender, EventArgs e)
        {
            try
            {
                ICacheManage obj = ContainerContext.Container.Resolve<ICacheManage>();
                DataTable CategoryDt = obj.GetCategory();
                // The display table has two columns, Type_Name and Period. Every category starts
                // with an empty Period, which stays empty when QueryPeriod has no matching row.
                DataTable dt = new DataTable();
                DataColumn dc1 = new DataColumn();
                dc1.ColumnName = "Type_Name";
                dt.Columns.Add(dc1);

                DataColumn dc2 = new DataColumn();
                dc2.ColumnName = "Period";
                dt.Columns.Add(dc2);

                if (CategoryDt != null)
                {
                    for (int i = 0; i < CategoryDt.Rows.Count; i++)
                    {
                        dt.Rows.Add(CategoryDt.Rows[i][0].ToString(), "");
                    }
                }
                DataTable curDt = obj.QueryPeriod();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Single quotes are doubled for the DataTable filter syntax, so a category
                    // named A'B becomes category_name = 'A''B'. Only the first match's second
                    // column is used.
                    DataRow[] dr = curDt.Select("category_name = '" + dt.Rows[i][0].ToString().Replace("'", "''") + "'");
                    if (dr.Length > 0)
                        dt.Rows[i][1] = dr[0][1].ToString();
                }

                System.Collections.Generic.IDictionary<string, string> dic = obj.GetTraceFlag();
                if (dic.ContainsKey("TRACE_FLAG") && dic["TRACE_FLAG"] == "1")
                {
                    // Checking a radio button raises its CheckedChanged handler, so choosing
                    // radioButton1 here also enables txt_info.
                    radioButton1.Checked = true;
                }
                else
                {
                    radioButton2.Checked = true;
                }
                if (dic.ContainsKey("TRACE_TXT") && dic["TRACE_TXT"] != "")
                {
                    txt_info.Text = dic["TRACE_TXT"];
                }
                dataGridViewX1.DataSource = dt;
                // Column 0 of the flex grid is its fixed header column, so the two data columns
                // are at indexes 1 and 2.
                dataGridViewX1.Cols[1].Caption = "缓存类别";
                dataGridViewX1.Cols[2].Caption = "周期(小时)";
                dataGridViewX1.AutoSizeCols(20);
            }
            catch (Exception ex)
            {
                CYVATRA_FrmMsgBox.Show("加载失败：" + ex.Message, "信息提示", "");
            }
        }

        private void buttonX1_Click(object sender, EventArgs e)
        {
            try
            {
                IDictionary<string, object> dic = new Dictionary<string, object>();
                ICacheManage obj = ContainerContext.Container.Resolve<ICacheManage>();
                if (radioButton1.Checked)
                { dic["TRACE_FLAG"] = "1"; }
                if (radioButton2.Checked)
                    dic["TRACE_FLAG"] = "0";

                dic["TRACE_TXT"] = txt_info.Text.Trim();
                DataTable newDt = (DataTable)dataGridViewX1.DataSource;
                // The grid's bound table is passed as is, with any Period values the user typed. A
                // return value above zero counts as success.
                dic["DT_SOURCE"] = newDt;
                int result = obj.SavePeriod(dic);
                if (result > 0)
                    CYVATRA_FrmMsgBox.Show("设置成功", "信息提示", "");
                else
                    CYVATRA_FrmMsgBox.Show("设置失败", "信息提示", "");
            }
            catch (Exception ex)
            {
                CYVATRA_FrmMsgBox.Show("设置失败：" + ex.Message, "信息提示", "");
            }
            
        }

        private void radioButton2_CheckedChanged(object sender, EventArgs e)
        {
            txt_info.Enabled = false;
        }

        private void radioButton1_CheckedChanged(object sender, EventArgs e)
        {
            txt_info.Enabled = true;
        }
    }
}
