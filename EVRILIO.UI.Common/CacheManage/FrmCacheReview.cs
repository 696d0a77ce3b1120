/*
 * Shows a grid of cached data categories and lets the user drill into any of them. On load it
 * lists either a table handed to the constructor or the category table stored in the cache under
 * "CacheDataManage", reshaped into name, key, update time and size columns. Double-clicking a row
 * reads that row's key from the cache and opens a detail form, or a nested instance of this form
 * for categories that hold further categories. Typing in the search box selects the first matching
 * row, and the export button writes the grid's table to an .xls file.
 */
using VELTALIX.Framework.Controls;
using EVRILIO.CacheData;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;

namespace EVRILIO.UI.Common.CacheManage
{
	/// <summary>
	/// 功能名称:缓存查看
	/// 功能描述:缓存查看
	/// </summary>
	public partial class FrmCacheReview : CYVATRA_BaseForm
	{
		/// <summary>
		/// Table passed by the second constructor; when it has no rows, which includes the
		/// parameterless constructor's empty table, the load handler falls back to the cache.
		/// </summary>
		private DataTable dtNew = new DataTable();
		private int enumFlag = 0;
		public FrmCacheReview()
		{
			InitializeComponent();
		}
		/// <summary>
		/// Used for drill-down: the caller passes a table it already fetched so this form lists
		/// those rows instead of the top-level category table.
		/// </summary>
		public FrmCacheReview( DataTable dt,int eFlag)
		{
			this.dtNew = dt;
			this.enumFlag = eFlag;
			InitializeComponent();
		}

		private void FrmCacheReview_Load(object sender, EventArgs e)
		{
			try
			{
				EVRILIO.Caching.CacheClient cacheClient = new EVRILIO.Caching.CacheClient();

				DataTable dt1 = new DataTable();
				// With no supplied rows the top-level table comes from the cache; if that entry is
				// missing, dt1 stays empty and the grid shows no rows.
				if(dtNew.Rows.Count==0)
				{
					object obj = cacheClient.Get("CacheDataManage");
					if(obj!=null)
					{
						dt1 = (DataTable)obj;
					}
				}
				else
				{
					dt1 = dtNew;
				}

                // Fixed four-column layout for the grid; only SIZE gets an explicit type, Double,
                // while the other columns keep the default string type.
                DataTable dtTemp = new DataTable();
                DataColumn colName = new DataColumn();
                colName.ColumnName = "TYPE_NAME";
                dtTemp.Columns.Add(colName);
                DataColumn colValue = new DataColumn();
                colValue.ColumnName = "TYPE_VALUE";
                dtTemp.Columns.Add(colValue);
                DataColumn colTime = new DataColumn();
                colTime.ColumnName = "UPDATE_TIME";
                dtTemp.Columns.Add(colTime);
                DataColumn colSize = new DataColumn();
                colSize.ColumnName = "SIZE";
                colSize.DataType = Type.GetType("System.Double"); 
                dtTemp.Columns.Add(colSize);
			
				// Source rows are read by position, column 0 becoming TYPE_NAME and column 1
				// TYPE_VALUE, so any source table with at least two columns works whatever its
				// column names are.
				for (int i = 0; i < dt1.Rows.Count; i++)
				{
                    double value = 0;
					if (dt1.Rows[i][0].ToString() == "值列表信息" || dt1.Rows[i][0].ToString() == "质检员列表" 
						|| dt1.Rows[i][0].ToString() == "服务专员列表" || dt1.Rows[i][0].ToString() == "维修技师列表" 
						|| dt1.Rows[i][0].ToString() == "保险专员列表" || dt1.Rows[i][0].ToString() == "维修班组"
						|| dt1.Rows[i][0].ToString() == "清洁班组"|| dt1.Rows[i][0].ToString() == "专营店部门"
						|| dt1.Rows[i][0].ToString() == "MDM值列表")
					{
						double dtBinaryLength = 0;
						value = Math.Round(dtBinaryLength * 1024, 0);
					}

                    dtTemp.Rows.Add(new Object[] { dt1.Rows[i][0], dt1.Rows[i][1].ToString(), "", value });
				}

                // The captions are bound to the dtTemp column names, so renaming a column above
                // needs the same change here.
                this.dataGridViewX1.NewColumnDefinition()
                   .AddColumn("缓存类别名称", "TYPE_NAME", FlexGridTextAlignment.LeftCenter, 200)
                    .AddColumn("类别Key值", "TYPE_VALUE", FlexGridTextAlignment.LeftCenter, 200)
                    .AddColumn("上次刷新时间", "UPDATE_TIME", FlexGridTextAlignment.LeftCenter, 250)
                    .AddColumn("存储内容大小(KB)", "SIZE", FlexGridTextAlignment.LeftCenter, 100);
                this.dataGridViewX1.Bind(dtTemp);
			}
			catch (Exception)
			{
			}
		}

		private void dataGridViewX1_DoubleClick_1(object sender, EventArgs e)
		{
			// RowSel is the selected grid row; row 0 is the header, so the check below ignores
			// clicks on it and the case of no selection.
			int rowIndex = dataGridViewX1.RowSel;
			try
			{
				if (rowIndex > 0)
				{
					// Column 1 holds the category name and column 2 its cache key, in the order
					// Load added them; a row with a blank name only shows a prompt.
					if (dataGridViewX1.Rows[rowIndex][1].ToString() != "")
					{
						DataTable TmpDt = new DataTable();
						EVRILIO.Caching.CacheClient cacheClient = new EVRILIO.Caching.CacheClient();

						// The category name decides both how the cached value is cast and which
						// form displays it.
						switch (dataGridViewX1.Rows[rowIndex][1].ToString())
						{
							case "值列表信息"://原缓存值列表
								TmpDt = (DataTable)cacheClient.Get(dataGridViewX1.Rows[rowIndex][2].ToString());
								TmpDt.Columns[0].ColumnName = "TYPE_VALUE";
								FrmCacheReview cacheReview = new FrmCacheReview(TmpDt, 1);
								cacheReview.Height = 600;
								cacheReview.ShowDialog();
								break;
							case "专营店信息":
								TmpDt = (DataTable)cacheClient.Get(dataGridViewX1.Rows[rowIndex][2].ToString());
								FrmCacheDetail frmCacheDetail = new FrmCacheDetail(TmpDt);
								frmCacheDetail.Height = 600;
								frmCacheDetail.ShowDialog();
								break;
							case "大区信息":
								string largeAreaKey = dataGridViewX1.Rows[rowIndex][2].ToString();
								TmpDt = (DataTable)cacheClient.Get(largeAreaKey);
								frmCacheDetail = new FrmCacheDetail(TmpDt);
								frmCacheDetail.Height = 600;
								frmCacheDetail.ShowDialog();
								break;
							case "小区信息":
								string smallAreaKey = dataGridViewX1.Rows[rowIndex][2].ToString();
								TmpDt = (DataTable)cacheClient.Get(smallAreaKey);
								frmCacheDetail = new FrmCacheDetail(TmpDt);
								frmCacheDetail.Height = 600;
								frmCacheDetail.ShowDialog();
								break;
                            // These two categories hold a table of further categories, so a new
                            // FrmCacheReview lists it and can itself be drilled into.
                            case "专营店部门":
                            case "活动列表":
								string key = dataGridViewX1.Rows[rowIndex][2].ToString();
								TmpDt = (DataTable)cacheClient.Get(key);
								cacheReview = new FrmCacheReview(TmpDt, 0);
								cacheReview.Height = 600;
								cacheReview.ShowDialog();
								break;
							case "在线用户列表"://在线用户信息
								key = dataGridViewX1.Rows[rowIndex][2].ToString();
                                // The key yields a list of user ids; each id is appended to
                                // CacheTypeHead.OnLineUserList to fetch that user's record.
                                List<string> list = (List<string>)cacheClient.Get(key);
                                DataTable TemDt = new DataTable();
                                TemDt.Columns.Add("用户名");
                                TemDt.Columns.Add("用户所属组织");
                                TemDt.Columns.Add("IP地址");
                                TemDt.Columns.Add("最后在线时间");
                                foreach (string keyItem in list)
                                {
                                    object[] loginUser = (object[])cacheClient.Get(CacheTypeHead.OnLineUserList + keyItem);
                                    DateTime dt = (DateTime)loginUser[2];
                                    // The record is an object array ordered name, IP, last-online
                                    // time, organisation; it is reordered to fit the columns name,
                                    // organisation, IP, time, and the time is formatted as
                                    // year-month-day with 24-hour clock.
                                    TemDt.Rows.Add(new object[] {  (string)loginUser[0], (string)loginUser[3], (string)loginUser[1], dt.ToString("yyyy-MM-dd HH:mm:ss") });
                                    
                                }
								frmCacheDetail = new FrmCacheDetail(TemDt);  
								frmCacheDetail.ShowDialog();
								break;
							case "地区信息":
								TmpDt = (DataTable)cacheClient.Get(dataGridViewX1.Rows[rowIndex][2].ToString());
								frmCacheDetail = new FrmCacheDetail(TmpDt);
								frmCacheDetail.Height = 600;
								frmCacheDetail.ShowDialog();
								break;
							case "品牌信息":
								// Brand data is read from the fixed CacheTypeHead.BrandInfo key,
								// not from the row's key column.
								string str = CacheTypeHead.BrandInfo;
								TmpDt = (DataTable)cacheClient.Get(str);
								frmCacheDetail = new FrmCacheDetail(TmpDt);
								frmCacheDetail.Height = 600;
								frmCacheDetail.ShowDialog();
								break;
							default:
								string strMK = dataGridViewX1.Rows[rowIndex][1].ToString();
								// Any other category is looked up by CacheTypeHead.LookupType
								// followed by its name, so a row named X reads the key LookupType
								// + "X".
								strMK = CacheTypeHead.LookupType + strMK;
								TmpDt = (DataTable)cacheClient.Get(strMK);
								frmCacheDetail = new FrmCacheDetail(TmpDt);
								frmCacheDetail.Height = 600;
								frmCacheDetail.ShowDialog();
								break;
						}
					}
					else
					{
						MessageBox.Show("请选择有数据的行");
						return;
					}
				}
			}
			catch (Exception)
			{
			}
		}

		private void textBoxX1_TextChanged(object sender, EventArgs e)
		{
            // Data row i of this table is grid row i+1, because grid row 0 is the header.
            DataTable dt = (DataTable)dataGridViewX1.FetchData();
			// Every selection is cleared first so only the new match stays highlighted.
			for (int i = 0; i < dt.Rows.Count; i++)
			{
				this.dataGridViewX1.Rows[i + 1].Selected = false;
			}
			// An empty search box leaves nothing selected.
			if (this.textBoxX1.Text != "")
			{
				for (int i = 0; i < dt.Rows.Count; i++)
				{
					for (int j = 0; j < dt.Columns.Count; j++)
					{
						string a = dt.Rows[i][j].ToString();
						// Contains is case-sensitive; the return stops at the first matching cell,
						// so only the first matching row, scanning rows then columns, is selected.
						if (a.Contains(this.textBoxX1.Text))
						{
							this.dataGridViewX1.Rows[i + 1].Selected = true; 
							return;
						}
					}
				}
			}
		}

        private void button1_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog saveDialog = new SaveFileDialog();
                saveDialog.Filter = "Execl files(*.xls)|*.xls";
                saveDialog.FilterIndex = 0;
                saveDialog.RestoreDirectory = true;
                saveDialog.Title = "导出Excel文件到";
                DateTime now = DateTime.Now;
                saveDialog.FileName = "缓存清单";
                if (saveDialog.ShowDialog() == DialogResult.OK)
                {
                    if (saveDialog.FileName.Trim() == "")
                    {
                        MessageBox.Show("请输入要保存的文件名", "提示");
                        return;
                    }
                    else
                    {
                        string filename = saveDialog.FileName.Trim();
                        // The copy leaves the grid's own bound table untouched while ExcelHandle
                        // renders it.
                        DataTable table = ((DataTable)this.dataGridViewX1.DataSource).Copy();
                        ExcelHandle handle = new ExcelHandle();
                        // FileMode.Create overwrites an existing file of the same name.
                        using (FileStream fileStream = new FileStream(filename, FileMode.Create, FileAccess.Write))
                        {
                            byte[] buffer = handle.RenderToExcel(table).ToArray();
                            fileStream.Write(buffer, 0, buffer.Length);
                            fileStream.Flush();
                            buffer = null;
                        }
                        MessageBox.Show("导出成功");
                    }
                }
            }
            catch (Exception)
            {
                // Any failure in the dialog, the rendering or the write ends here with a single
                // failure message.
                MessageBox.Show("导出失败");
            }
        }
	}
}
