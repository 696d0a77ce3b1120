/*
 * Lists cache categories in a grid with their last refresh time and an update action, and lets the
 * user refresh a category or view its cached data. Each use resolves ICacheManage from the
 * container. LoadData copies the category table into a new table, leaving out one category by
 * name, adds an action column and binds the result. A click on an action cell refreshes the
 * category named in grid column 1 and reloads the grid. A double-click opens FrmCacheDetail with
 * that category's data.
 */
using VELTALIX.Framework.Controls;
using EVRILIO.Interface.Common;
using VELTALIX.TEC.Framework.Component.Container;
using System;
using System.Windows.Forms;
using System.Data;

namespace EVRILIO.UI.Common.CacheManage
{
    public partial class FrmCacheRefresh : CYVATRA_BaseForm
    {
        #region construction

        public FrmCacheRefresh()
        {
            InitializeComponent();
        }

        #endregion construction

        #region event handler

        /// <summary>
        /// 功能:     加载数据
        /// </summary>
        private void FrmCacheRefresh_Load(object sender, EventArgs e)
        {
            LoadData();
        }

        /// <summary>
        /// Rebuilds the bound table on every call, so it also serves as the refresh after an
        /// update. If GetCategory returns null, dtAll stays empty and the grid shows no rows.
        /// </summary>
        private void LoadData()
        {
            try
            {
                DataTable dtAll = new DataTable();
                ICacheManage service = ContainerContext.Container.Resolve<ICacheManage>();
                DataTable dt = service.GetRefreshRecord();
                DataTable category = service.GetCategory();
                if (category != null)
                {
                    dtAll = category;
                }
                DataTable dtCloned = new DataTable();
                DataColumn dc = new DataColumn();
                dc.ColumnName = "TYPE_NAME";
                dtCloned.Columns.Add(dc);

                DataColumn dc2 = new DataColumn();
                dc2.ColumnName = "UPDATE_TIME";
                dtCloned.Columns.Add(dc2);

                DataColumn dc3 = new DataColumn();
                dc3.ColumnName = "TYPE_VALUE";
                dtCloned.Columns.Add(dc3);

                // Exactly one category name is left out; every other row is copied, with its time
                // and value turned into strings.
                for (int j = 0; j <= dtAll.Rows.Count - 1; j++)
                {
                    if (dtAll.Rows[j]["TYPE_NAME"].ToString() == "员工岗位信息")
                    {
                        // do nothing
                    }
                    else
                    {
                        dtCloned.Rows.Add(dtAll.Rows[j]["TYPE_NAME"],
                                                   dtAll.Rows[j]["UPDATE_TIME"].ToString(),
                                                   dtAll.Rows[j]["TYPE_VALUE"].ToString()
                                                   );
                    }
                }

                // Two columns share the same caption, so the caption test in the click handler
                // matches a click on either of them.
                this.dataGridViewX1.NewColumnDefinition()
                     .AddColumn("缓存类别名称", "TYPE_NAME", FlexGridTextAlignment.CenterCenter, 250, false, true, "")
                     .AddColumn("上次刷新时间", "UPDATE_TIME", FlexGridTextAlignment.CenterCenter, 250, false, true, "")
                     .AddColumn("操作", "TYPE_VALUE", FlexGridTextAlignment.CenterCenter, 250, false, false, "")
                     .AddColumn("操作", "OPERATION", FlexGridTextAlignment.CenterCenter, 100, false, true, "");
                dtCloned.Columns.Add("OPERATION");

                foreach (DataRow rows in dtCloned.Rows)
                {
                    rows["OPERATION"] = "更新";
                }

                this.dataGridViewX1.Bind(dtCloned);
                this.dataGridViewX1.Cols["OPERATION"].Style.ForeColor = System.Drawing.Color.Blue;
            }
            catch (Exception ex)
            {
                MessageBox.Show("加载失败：" + ex.Message);
            }
        }

        private void dataGridViewX1_Click(object sender, EventArgs e)
        {
            // Row 0 is the header row, so only selections from row 1 on are handled.
            int row = this.dataGridViewX1.RowSel;
            int col = this.dataGridViewX1.ColSel;
            try
            {
                if (row >= 1)
                {
                    string colName = string.Empty;
                    // Column 0 leaves colName empty, so clicking there never triggers a refresh.
                    if (col >= 1)
                    {
                        colName = this.dataGridViewX1.Cols[col].Caption;
                    }
                    // Column 1 holds the category name used as the refresh key; an empty cell
                    // prompts for a row with data.
                    if (this.dataGridViewX1.Rows[row][1].ToString() != "")
                    {
                        string categoryName = this.dataGridViewX1.Rows[row][1].ToString();
                        if (colName == "操作")
                        {
                            // The grid is reloaded after the refresh so the shown update time is
                            // current; any exception is reported by the handler in a message
                            // box.
                            ExcuteRefreshMethod(categoryName);
                            LoadData();
                            MessageBox.Show("刷新成功");
                        }
                    }
                    else
                    {
                        MessageBox.Show("请选择有数据的行");
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("刷新失败：" + ex.Message);
            }
        }

        /// <summary>
        /// Resolves the service on each call and passes the displayed category name as the key.
        /// </summary>
        private void ExcuteRefreshMethod(string categoryName)
        {
            ICacheManage service = ContainerContext.Container.Resolve<ICacheManage>();
            service.RefreshCategoryData(categoryName);
        }
        #endregion event handler

        /// <summary>
        /// Opens the detail form modally at a fixed height with the data returned for the row's
        /// category. A service or form error is reported as a failed query.
        /// </summary>
        private void dataGridViewX1_DoubleClick(object sender, EventArgs e)
        {
            ICacheManage service = ContainerContext.Container.Resolve<ICacheManage>();
            int row = this.dataGridViewX1.RowSel;
            try
            {
                if (row >= 1)
                {
                    if (this.dataGridViewX1.Rows[row][1].ToString() != "")
                    {
                        DataTable dt = new DataTable();
                        // The initial empty table is replaced by whatever GetCacheData returns for
                        // the name in column 1.
                        dt = service.GetCacheData(this.dataGridViewX1.Rows[row][1].ToString());
                        FrmCacheDetail frmC = new FrmCacheDetail(dt) { Height = 600 };
                        frmC.ShowDialog();
                    }
                    else
                    {
                        MessageBox.Show("请选择有数据的行");
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("查询失败：" + ex.Message);
            }
        }

        
    }
}
