/*
 * Shows a DataTable in a grid, highlights the first row that contains the search text, and exports
 * the grid's table to an .xls file. The constructor that takes a table binds it to the grid. The
 * search handler walks dt but selects grid rows, so it relies on dt and the grid's data source
 * being the same table.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using VELTALIX.Framework.Controls;

namespace EVRILIO.UI.Common.CacheManage
{
	public class FrmCacheDetail : CYVATRA_BaseForm
	{
		private IContainer components = null;

		private DataTable dt = new DataTable();

		private LYGroupBox lyGroupBox1;

		private LYTable lyTable1;

		private LYLabel lyLabel1;

		private LYTextBox2 textBoxX1;

		private LYPanel lyPanel1;

		private LYButton button1;

		private LYGroupBox lyGroupBox2;

		private LYFlexGrid dataGridViewX1;

		public FrmCacheDetail()
		{
			InitializeComponent();
		}

		public FrmCacheDetail(DataTable dtTemp)
		{
			InitializeComponent();
			dt = dtTemp;
			dataGridViewX1.DataSource = dt;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			VELTALIX.Framework.Controls.EapControlSetting eapControlSetting = new VELTALIX.Framework.Controls.EapControlSetting();
			VELTALIX.Framework.Controls.EapControlSetting eapControlSetting2 = new VELTALIX.Framework.Controls.EapControlSetting();
			System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(FrmCacheDetail));
			this.lyGroupBox1 = new VELTALIX.Framework.Controls.LYGroupBox();
			this.lyPanel1 = new VELTALIX.Framework.Controls.LYPanel();
			this.button1 = new VELTALIX.Framework.Controls.LYButton();
			this.lyTable1 = new VELTALIX.Framework.Controls.LYTable();
			this.lyLabel1 = new VELTALIX.Framework.Controls.LYLabel();
			this.textBoxX1 = new VELTALIX.Framework.Controls.LYTextBox2();
			this.lyGroupBox2 = new VELTALIX.Framework.Controls.LYGroupBox();
			this.dataGridViewX1 = new VELTALIX.Framework.Controls.LYFlexGrid();
			this.lyGroupBox1.SuspendLayout();
			this.lyPanel1.SuspendLayout();
			this.lyTable1.SuspendLayout();
			this.lyGroupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.dataGridViewX1).BeginInit();
			base.SuspendLayout();
			this.lyGroupBox1.Controls.Add(this.lyPanel1);
			this.lyGroupBox1.Controls.Add(this.lyTable1);
			this.lyGroupBox1.Dock = System.Windows.Forms.DockStyle.Top;
			this.lyGroupBox1.Location = new System.Drawing.Point(0, 0);
			this.lyGroupBox1.Name = "lyGroupBox1";
			this.lyGroupBox1.Size = new System.Drawing.Size(1008, 70);
			this.lyGroupBox1.TabIndex = 0;
			this.lyGroupBox1.TabStop = false;
			this.lyGroupBox1.Text = "查询信息";
			this.lyPanel1.Controls.Add(this.button1);
			this.lyPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lyPanel1.Location = new System.Drawing.Point(3, 43);
			this.lyPanel1.Name = "lyPanel1";
			this.lyPanel1.Size = new System.Drawing.Size(1002, 24);
			this.lyPanel1.TabIndex = 1;
			this.button1.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.button1.Click_date = new DateTime(0L);
			this.button1.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
			eapControlSetting.FieldLength = -1;
			eapControlSetting.FieldName = "";
			eapControlSetting.FieldType = "";
			eapControlSetting.TableName = "";
			this.button1.EapControlSet = eapControlSetting;
			this.button1.Guid = "";
			this.button1.Location = new System.Drawing.Point(854, 2);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(75, 20);
			this.button1.TabIndex = 0;
			this.button1.Text = "导出(&E)";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
			this.button1.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
			this.button1.Click += new System.EventHandler(button1_Click);
			this.lyTable1.ColumnCount = 4;
			this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15f));
			this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 35f));
			this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15f));
			this.lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 35f));
			this.lyTable1.Controls.Add(this.lyLabel1, 0, 0);
			this.lyTable1.Controls.Add(this.textBoxX1, 1, 0);
			this.lyTable1.Dock = System.Windows.Forms.DockStyle.Top;
			this.lyTable1.Location = new System.Drawing.Point(3, 17);
			this.lyTable1.Name = "lyTable1";
			this.lyTable1.RowCount = 1;
			this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100f));
			this.lyTable1.Size = new System.Drawing.Size(1002, 26);
			this.lyTable1.TabIndex = 0;
			this.lyLabel1.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.lyLabel1.AutoSize = true;
			this.lyLabel1.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.None;
			eapControlSetting2.FieldLength = -1;
			eapControlSetting2.FieldName = "";
			eapControlSetting2.FieldType = "";
			eapControlSetting2.TableName = "";
			this.lyLabel1.EapControlSet = eapControlSetting2;
			this.lyLabel1.Location = new System.Drawing.Point(58, 7);
			this.lyLabel1.Name = "lyLabel1";
			this.lyLabel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lyLabel1.Size = new System.Drawing.Size(89, 12);
			this.lyLabel1.TabIndex = 0;
			this.lyLabel1.Text = "缓存内容查找：";
			this.lyLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lyLabel1.Value = "缓存内容查找：";
			this.textBoxX1.Anchor = (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.textBoxX1.Location = new System.Drawing.Point(153, 3);
			this.textBoxX1.Name = "textBoxX1";
			this.textBoxX1.ScrollBars = System.Windows.Forms.ScrollBars.None;
			this.textBoxX1.Size = new System.Drawing.Size(344, 20);
			this.textBoxX1.TabIndex = 1;
			this.textBoxX1.TextChanged += new System.EventHandler(textBoxX1_TextChanged);
			this.lyGroupBox2.Controls.Add(this.dataGridViewX1);
			this.lyGroupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lyGroupBox2.Location = new System.Drawing.Point(0, 70);
			this.lyGroupBox2.Name = "lyGroupBox2";
			this.lyGroupBox2.Size = new System.Drawing.Size(1008, 496);
			this.lyGroupBox2.TabIndex = 1;
			this.lyGroupBox2.TabStop = false;
			this.lyGroupBox2.Text = "详细内容";
			this.dataGridViewX1.ColumnInfo = "10,1,0,0,0,100,Columns:";
			this.dataGridViewX1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGridViewX1.GridPager = null;
			this.dataGridViewX1.IndexColName = null;
			this.dataGridViewX1.IsPaste = true;
			this.dataGridViewX1.Location = new System.Drawing.Point(3, 17);
			this.dataGridViewX1.Name = "dataGridViewX1";
			this.dataGridViewX1.Rows.DefaultSize = 20;
			this.dataGridViewX1.Size = new System.Drawing.Size(1002, 476);
			this.dataGridViewX1.StyleInfo = componentResourceManager.GetString("dataGridViewX1.StyleInfo");
			this.dataGridViewX1.TabIndex = 0;
			this.dataGridViewX1.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2010Blue;
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.ClientSize = new System.Drawing.Size(1008, 566);
			base.Controls.Add(this.lyGroupBox2);
			base.Controls.Add(this.lyGroupBox1);
			base.DoubleBuffered = true;
			base.Name = "FrmCacheDetail";
			this.Text = "FrmCacheDetail";
			this.lyGroupBox1.ResumeLayout(false);
			this.lyPanel1.ResumeLayout(false);
			this.lyTable1.ResumeLayout(false);
			this.lyTable1.PerformLayout();
			this.lyGroupBox2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)this.dataGridViewX1).EndInit();
			base.ResumeLayout(false);
		}

		private void textBoxX1_TextChanged(object sender, EventArgs e)
		{
			for (int i = 0; i < dt.Rows.Count; i++)
			{
				// Data row i is grid row i + 1, with grid row 0 as the header; for example, data
				// row 0 is grid row 1.
				dataGridViewX1.Rows[i + 1].Selected = false;
			}
			// Empty text only clears the selection.
			if (textBoxX1.Text != "")
			{
				for (int i = 0; i < dt.Rows.Count; i++)
				{
					for (int j = 0; j < dt.Columns.Count; j++)
					{
						string value = dt.Rows[i][j].ToString();
						if (value.Contains(textBoxX1.Text))
						{
							dataGridViewX1.Rows[i + 1].Selected = true;
							// The search goes row by row, then column by column. It stops at the
							// first case-sensitive substring match, so at most one row is
							// selected.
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
				SaveFileDialog saveFileDialog = new SaveFileDialog();
				saveFileDialog.Filter = "Execl files(*.xls)|*.xls";
				saveFileDialog.FilterIndex = 0;
				saveFileDialog.RestoreDirectory = true;
				saveFileDialog.Title = "导出Excel文件到";
				saveFileDialog.FileName = "缓存内容清单";
				if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					if (saveFileDialog.FileName.Trim() == "")
					{
						System.Windows.Forms.MessageBox.Show("请输入要保存的文件名", "提示");
						return;
					}
					string fileName = saveFileDialog.FileName.Trim();
					// Exports a copy of the grid's bound table. Any exception here or while
					// writing shows the failure message from the catch block.
					DataTable dataTable = ((DataTable)dataGridViewX1.DataSource).Copy();
					ExcelHandle excelHandle = new ExcelHandle();
					// FileMode.Create overwrites an existing file.
					using (FileStream fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
					{
						byte[] array = excelHandle.RenderToExcel(dataTable).ToArray();
						fileStream.Write(array, 0, array.Length);
						fileStream.Flush();
						array = null;
					}
					System.Windows.Forms.MessageBox.Show("导出成功");
				}
			}
			catch (Exception)
			{
				System.Windows.Forms.MessageBox.Show("导出失败");
			}
		}
	}
}
