/*
 * The remaining button handlers of the sample form, each one exercising a shared control or helper
 * with fixed or in-memory data. Grids are usually configured through a Tag string of
 * comma-separated column specs, or through a fluent column builder, and then bound. Pop-up
 * selectors are shown modally and their result properties copied back into the triggering control.
 * The report handlers share _dt, which only lyButton25 fills, so printing, Excel export and PDF
 * export do nothing until that query has run.
 */
using VELTALIX.Framework.Controls;
using EVRILIO.Interface.Common;
using EVRILIO.UI.Common.Dialog;
using EVRILIO.UI.Common.FileUpLoad;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using VELTALIX.TEC.Framework.Component.Container;

namespace EVRILIO.UI.Common.SystemManage
{
    /// <summary>
    /// 示例页面其余按钮的事件：数据绑定、公共弹出框、附件、导入导出、打印、条码、多维表头
    /// </summary>
    public partial class FrmExample
    {
        #region 数据绑定

        /// <summary>
        /// A two-row in-memory dealer table with code and name columns.
        /// </summary>
        private DataTable MockNetList()
        {
            return new DataTable
            {
                TableName = "网点",
                Columns = { "DLR_CODE", "DLR_NAME" },
                Rows = { new object[] { "V2321", "广州广大" }, new object[] { "V2322", "深圳广大" } }
            };
        }

        private void lyButton10_Click(object sender, EventArgs e)
        {
            // 按各控件的 Tag 取回绑定的值
            IDictionary<string, string> dic = BuildDicFormTag(lyGroupBox1);
            // Shows one "key=value" line per entry collected from the group box's controls.
            CYVATRA_FrmMsgBox.Show(string.Join("\r\n", dic.Select(x => x.Key + "=" + x.Value)), "信息提示", "");
        }

        private void lyButton11_Click(object sender, EventArgs e)
        {
            // Each spec is colon-separated and starts with header text and field name, followed by
            // flags, alignment and width.
            gridNoPage.Tag = "姓名:USERNAME:true:left:100:true,专营店编码:DLR_CODE:true:left:100:true,专营店名称:DLR_NAME:true:left:150:true";
            gridNoPage.Bind(MockGridData());
        }

        private void lyButton12_Click(object sender, EventArgs e)
        {
            DataTable dt = gridNoPage.FetchData();
            // A grid that returns no table or no rows gets a prompt instead of the first-row
            // display.
            if (dt == null || dt.Rows.Count == 0)
            {
                CYVATRA_FrmMsgBox.Show("请先绑定数据!", "信息提示", "");
                return;
            }
            CYVATRA_FrmMsgBox.Show(dt.Rows[0]["USERNAME"] + " " + dt.Rows[0]["DLR_NAME"], "信息提示", "");
        }

        private void gridNoPage_CellButtonClick(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            // Convert.ToString turns a null cell into an empty message.
            CYVATRA_FrmMsgBox.Show(Convert.ToString(gridNoPage[e.Row, e.Col]), "信息提示", "");
        }

        private void lyButton14_Click(object sender, EventArgs e)
        {
            // 分页条按当前页码与每页条数取专营店数据
            gridPage.Tag = "专营店编码:DLR_CODE:true:left:200:true,专营店名称:DLR_SHORT_NAME:true:left:200:true";
            lyGridPager1.FlexGrid = gridPage;
            // Runs each time the pager needs a page, re-reading all dealers and slicing locally.
            // For example, page 3 with a page size of 20 skips 40 rows and takes rows 41 to 60.
            // Clone copies only the schema, so ImportRow fills an empty table.
            lyGridPager1.PageDataQuery = () =>
            {
                DataTable all = ContainerContext.Container.Resolve<IDealerInfo>().GetDealerInfo(new Dictionary<string, string>());
                DataTable page = all.Clone();
                foreach (DataRow dr in all.Rows.Cast<DataRow>().Skip((lyGridPager1.CurrentPageNumer - 1) * lyGridPager1.PageSize).Take(lyGridPager1.PageSize))
                    page.ImportRow(dr);
                // The literal keys match StaticConstant.DT_RESULT and TOTAL_COUNT; TOTAL_COUNT is
                // the full row count, not the page count.
                return new Dictionary<string, object> { { "DT_RESULT", page }, { "TOTAL_COUNT", all.Rows.Count } };
            };
            // Resetting to page 1 before BindGrid makes each click start from the first page.
            lyGridPager1.CurrentPageNumer = 1;
            lyGridPager1.BindGrid();
        }

        /// <summary>
        /// These four buttons copy between the phone box's Text and Value in both directions, so
        /// the two properties can be compared.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            phonetextTest.Text = phoneText.Text;
        }

        private void button2_Click(object sender, EventArgs e)
        {
            phonetextTest.Text = phoneText.Value;
        }

        private void button3_Click(object sender, EventArgs e)
        {
            phoneText.Text = phonetextTest.Text;
        }

        private void button4_Click(object sender, EventArgs e)
        {
            phoneText.Value = phonetextTest.Text;
        }

        #endregion

        #region 性能监控

        private void lyButton13_Click(object sender, EventArgs e)
        {
            // Measures only the synchronous run of the other handler.
            System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();
            lyButton7_Click(sender, e);
            CYVATRA_FrmMsgBox.Show("按钮事件耗时" + sw.ElapsedMilliseconds + "毫秒", "信息提示", "");
        }

        private void lyButton15_Click(object sender, EventArgs e)
        {
            // 销售合同示例在加载时显示各段耗时
            new SaleContractManage2().Show();
        }

        #endregion

        #region 公共弹出框

        private void lySelectWindow4_Click(object sender, EventArgs e)
        {
            // Passes the area, type, current value and organisation type; the result properties
            // are read after the dialog returns, whatever button closed it.
            CYVATRA_DealerQueryByArea frm = new CYVATRA_DealerQueryByArea(lyTextBox218.Text.Trim(), txtTType2.Text.Trim(),
                Convert.ToString(lySelectWindow4.Value), tbxOrgType.Text.Trim());
            frm.ShowDialog();
            lySelectWindow4.Text = frm.resText;
            lySelectWindow4.Value = frm.resValue;
        }

        private void lySw_ShowProvinceDlr_Click(object sender, EventArgs e)
        {
            int colCount;
            // Any non-numeric input falls back to 4 columns, so "abc" gives 4 and "6" gives 6;
            // other numbers are passed on unchecked.
            if (!int.TryParse(txt_ColCount.Text, out colCount))
                colCount = 4;
            CYVATRA_DealerQueryByProvince frm = new CYVATRA_DealerQueryByProvince(txt_Dlr_Brand.Text.Trim(),
                lyShowWareHouse.Checked, lyShowZone.Checked, colCount);
            frm.ShowDialog();
            lySw_ShowProvinceDlr.Text = frm.resDlrName;
            lySw_ShowProvinceDlr.Value = frm.resDlrID;
        }

        private void lySelectWindow5_Click(object sender, EventArgs e)
        {
            CYVATRA_CityQuery frm = new CYVATRA_CityQuery(Convert.ToString(lySelectWindow5.Value));
            frm.ShowDialog();
            lySelectWindow5.Text = frm.resText;
            lySelectWindow5.Value = frm.resValue;
        }

        private void lySelectWindow6_Click(object sender, EventArgs e)
        {
            // 对象类型为城市时弹出城市选择，其余按省份选择专营店
            if (lyTextBox219.Text.Trim() == "城市")
            {
                // Reuses the city handler, which also updates lySelectWindow5, and then copies its
                // result across.
                lySelectWindow5_Click(sender, e);
                lySelectWindow6.Text = lySelectWindow5.Text;
                lySelectWindow6.Value = lySelectWindow5.Value;
                return;
            }
            CYVATRA_DealerProvince frm = new CYVATRA_DealerProvince(txt_Dlr_Brand.Text.Trim(), null);
            frm.ShowDialog();
            lySelectWindow6.Text = frm.resText;
            lySelectWindow6.Value = frm.resValue;
        }

        #endregion

        #region 附件上传下载

        private void lyButton17_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                    lyTextBox211.Text = dialog.FileName;
            }
        }

        private void lyButton18_Click(object sender, EventArgs e)
        {
            // An empty or wrong path fails File.Exists and only prompts.
            if (!File.Exists(lyTextBox211.Text))
            {
                CYVATRA_FrmMsgBox.Show("请选择附件!", "信息提示", "");
                return;
            }
            string uploadId = AttachmentHelper.Upload(txt_att_brand_code.Text, txt_att_link_code.Text, txt_att_scene_code.Text, lyTextBox211.Text);
            // An empty or null upload id is reported as a failure.
            CYVATRA_FrmMsgBox.Show(string.IsNullOrEmpty(uploadId) ? "上传失败!" : "上传成功!", "信息提示", "");
        }

        private void lyButton19_Click(object sender, EventArgs e)
        {
            // Downloads by link code alone.
            AttachmentHelper.DownLoad(txt_att_link_code.Text);
        }

        private void btn_attachment_upload_Click(object sender, EventArgs e)
        {
            new FrmFileUpLoadDetail(txt_att_brand_code.Text, txt_att_link_code.Text, txt_att_scene_code.Text).ShowDialog();
        }

        private void btn_attachment_download_Click(object sender, EventArgs e)
        {
            new FrmFileDownload(txt_att_brand_code.Text, txt_att_link_code.Text, txt_att_scene_code.Text).ShowDialog();
        }

        #endregion

        #region 导入导出

        private void lyButton21_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = "Excel|*.xls;*.xlsx" })
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                    lyFlexGrid2.Bind(new ExcelHandle().ImportExcelByPath(dialog.FileName));
            }
        }

        private void lyButton22_Click(object sender, EventArgs e)
        {
            new ExcelHandle().ExportExcelByDialog(lyFlexGrid2.FetchData(), "备件查询");
        }

        private void lyButton31_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = "TXT|*.txt" })
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                    lyTextBox214.Text = dialog.FileName;
            }
        }

        private void lyButton29_Click(object sender, EventArgs e)
        {
            // 首行为列名，各列以制表符分隔
            DataTable dt = lyFlexGrid2.FetchData();
            using (SaveFileDialog dialog = new SaveFileDialog { Filter = "TXT|*.txt", FileName = "备件查询.txt" })
            {
                // With no table, the method returns before any dialog is shown, because the null
                // check is evaluated first.
                if (dt == null || dialog.ShowDialog() != DialogResult.OK)
                    return;
                List<string> lines = new List<string> { string.Join("\t", dt.Columns.Cast<DataColumn>().Select(c => c.ColumnName)) };
                // string.Join over ItemArray calls ToString on each value, so DBNull becomes an
                // empty field.
                lines.AddRange(dt.Rows.Cast<DataRow>().Select(r => string.Join("\t", r.ItemArray)));
                File.WriteAllLines(dialog.FileName, lines);
            }
        }

        private void lyButton30_Click(object sender, EventArgs e)
        {
            if (!File.Exists(lyTextBox214.Text))
            {
                CYVATRA_FrmMsgBox.Show("请选择文件!", "信息提示", "");
                return;
            }
            // The first line supplies the column names, so an empty file makes First() throw. A
            // later line with more fields than columns makes Rows.Add throw, and one with fewer
            // fields leaves the remaining columns empty.
            string[] lines = File.ReadAllLines(lyTextBox214.Text);
            DataTable dt = new DataTable();
            foreach (string name in lines.First().Split('\t'))
                dt.Columns.Add(name);
            foreach (string line in lines.Skip(1))
                dt.Rows.Add(line.Split('\t'));
            lyFlexGrid2.Bind(dt);
        }

        #endregion

        #region 浮动分页

        private void button5_Click(object sender, EventArgs e)
        {
            // 浮动分页条挂在网格上，新增、删除按钮作用于绑定的表
            lyFlexGrid3.Tag = "姓名:USERNAME:true:left:100:true,专营店编码:DLR_CODE:true:left:100:true,专营店名称:DLR_NAME:true:left:150:true";
            lyFlexGrid3.Bind(MockGridData());
            // Attaches the floating pager to this grid and turns on its add, delete and output
            // buttons.
            lyFloatPager1.SetShowFloatPager(lyFlexGrid3, true);
            lyFloatPager1.SetUseAddButton(lyFlexGrid3, true);
            lyFloatPager1.SetUseDeleteButton(lyFlexGrid3, true);
            lyFloatPager1.SetUseOutputButton(lyFlexGrid3, true);
        }

        private void button6_Click(object sender, EventArgs e)
        {
            // The fluent builder defines the columns in code instead of through a Tag string.
            lyFlexGrid3.NewColumnDefinition()
                .AddColumn("姓名", "USERNAME", FlexGridTextAlignment.LEFT, 100, true)
                .AddColumn("专营店编码", "DLR_CODE", FlexGridTextAlignment.CENTER, 100)
                .AddColumn("专营店名称", "DLR_NAME", FlexGridTextAlignment.LEFT, 150);
            lyFlexGrid3.Bind(MockGridData());
        }

        private void button7_Click(object sender, EventArgs e)
        {
            // Assigns the table directly, bypassing Bind and its column definitions.
            lyFlexGrid3.DataSource = MockGridData();
        }

        private void button8_Click(object sender, EventArgs e)
        {
            // 浮动分页条的按钮点击后提示所点的按钮
            LYFloatPagerView view = lyFloatPager1.GetControl(lyFlexGrid3);
            // No view exists until a floating pager is attached to this grid, as button5 does.
            if (view == null)
                return;
            foreach (Control button in view.Controls)
                button.Click += (s, args) => CYVATRA_FrmMsgBox.Show(((Control)s).Text, "信息提示", "");
        }

        #endregion

        #region 复合列头

        private void lyButton23_Click(object sender, EventArgs e)
        {
            // The text before '|' is the upper header; the two 专营店 columns share it.
            lyFlexGrid4.Tag = "用户|姓名:USERNAME:true:left:100:true,专营店|编码:DLR_CODE:true:left:100:true,专营店|名称:DLR_NAME:true:left:150:true";
            lyFlexGrid4.BindMulitHeader(MockGridData());
        }

        private void lyButton24_Click(object sender, EventArgs e)
        {
            lyFlexGrid4.Tag = "姓名:USERNAME:true:left:100:true,专营店编码:DLR_CODE:true:left:100:true,专营店名称:DLR_NAME:true:left:150:true";
            lyFlexGrid4.Bind(MockGridData());
        }

        #endregion

        #region 报表

        private void lyButton25_Click(object sender, EventArgs e)
        {
            // 按输入的专营店编码（空为全部）查询，供打印与导出
            DataTable dt = ContainerContext.Container.Resolve<IDealerInfo>().GetDealerInfo(new Dictionary<string, string>());
            _dt = dt.Clone();
            _dt.TableName = "专营店信息";
            foreach (DataRow dr in dt.Rows)
            {
                // StartsWith with an empty filter matches every row, and "V23" keeps both V2321
                // and V2322.
                if (dr["DLR_CODE"].ToString().StartsWith(lyTextBox212.Text.Trim()))
                    _dt.ImportRow(dr);
            }
            CYVATRA_FrmMsgBox.Show("共" + _dt.Rows.Count + "条", "信息提示", "");
        }

        private void lyButton26_Click(object sender, EventArgs e)
        {
            if (_dt != null)
                new PrintBatch().SetReportName("专营店信息").AddDataSource(_dt).PrintData();
        }

        private void lyButton27_Click(object sender, EventArgs e)
        {
            if (_dt != null)
                new ExcelHandle().ExportExcelByDialog(_dt, "专营店信息");
        }

        private void lyButton28_Click(object sender, EventArgs e)
        {
            if (_dt == null)
                return;
            using (SaveFileDialog dialog = new SaveFileDialog { Filter = "PDF|*.pdf", FileName = "专营店信息.pdf" })
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                    return;
                iTextSharp.text.Document doc = new iTextSharp.text.Document();
                iTextSharp.text.pdf.PdfWriter.GetInstance(doc, new FileStream(dialog.FileName, FileMode.Create));
                doc.Open();
                // The font path comes from the WatermarkFont setting or the fixed fallback.
                // IDENTITY_H with EMBEDDED writes Unicode glyphs, so Chinese names render in the
                // PDF.
                iTextSharp.text.pdf.BaseFont baseFont = iTextSharp.text.pdf.BaseFont.CreateFont(System.Configuration.ConfigurationManager.AppSettings["WatermarkFont"] ?? @"C:\WINDOWS\Fonts\SIMFANG.TTF", iTextSharp.text.pdf.BaseFont.IDENTITY_H, iTextSharp.text.pdf.BaseFont.EMBEDDED);
                iTextSharp.text.Font font = new iTextSharp.text.Font(baseFont, 10);
                foreach (DataRow dr in _dt.Rows)
                    doc.Add(new iTextSharp.text.Paragraph(dr["DLR_CODE"] + "  " + dr["DLR_SHORT_NAME"], font));
                doc.Close();
            }
        }

        #endregion

        #region 打印与条码

        private void lyButton20_Click(object sender, EventArgs e)
        {
            new PrintBatch().SetReportName("数据绑定").AddDataSource(MockData()).PrintData();
        }

        private void lyTextBox215_TextChanged_1(object sender, EventArgs e)
        {
            lyBarCode1.Text = lyTextBox215.Text;
        }

        private void lyTextBox216_TextChanged(object sender, EventArgs e)
        {
            lyqrCode1.Text = lyTextBox216.Text;
        }

        private void lyButton32_Click(object sender, EventArgs e)
        {
            PrintBatch batch = new PrintBatch().SetReportName("条码");
            // The barcode image comes from GetBarcode under the name BARCODE, and the QR text is
            // passed as the QRCODE parameter.
            batch.AddParameter(batch.GetBarcode(lyTextBox215.Text, "BARCODE")).AddParameter("QRCODE", lyTextBox216.Text).PrintData();
        }

        #endregion

        #region 多维表头绑定

        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            // 列名与横向、纵向、计算字段的输入一致
            DT_MUTILHEAD = new DataTable
            {
                TableName = "销量",
                Columns = { "品牌", "专营店", "车系", "基准车系", "车型", "数量", "价格" },
                Rows =
                {
                    new object[] { "A", "广州广大", "轿车", "S1", "S1-1.6", 2, 200000 },
                    new object[] { "A", "广州广大", "SUV", "X1", "X1-2.0", 1, 260000 },
                    new object[] { "A", "深圳广大", "轿车", "S1", "S1-1.6", 3, 300000 }
                }
            };
            dataGridView1.DataSource = DT_MUTILHEAD;
        }

        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            // Refills the sample only when the table holds no rows.
            if (DT_MUTILHEAD.Rows.Count == 0)
                toolStripButton1_Click(sender, e);
            // Every column gets its own name as header, for example "品牌:品牌:false:center:80:true".
            lyFlexGrid5.Tag = string.Join(",", DT_MUTILHEAD.Columns.Cast<DataColumn>().Select(c => c.ColumnName + ":" + c.ColumnName + ":false:center:80:true"));
            lyFlexGrid5.BindExchangeColumn(DT_MUTILHEAD, txtHorizontal.Text, txtVertical.Text, txtCalculate.Text);
        }

        #endregion

        #region 标签页

        private void lyTabControl1_TabPageClosing(object sender, PageClosingEventArgs e)
        {
            // Only an explicit 是 lets the tab close; any other answer cancels.
            e.Cancel = CYVATRA_FrmMsgBox.Show("是否关闭" + e.Page.Text + "？", "信息提示", CYVATRA_FrmMsgBox.MyButtons.YesNo, CYVATRA_FrmMsgBox.MyIcon.Question, "") != DialogResult.Yes;
        }

        private void lyTabControl1_TabPageClosed(object sender, EventArgs e, int index)
        {
            // Selects the tab that took the closed one's place, clamped to the last one. Closing
            // index 2 of 3 leaves 2 tabs and selects index 1, and when none remain the index
            // becomes -1.
            lyTabControl1.SelectedIndex = Math.Min(index, lyTabControl1.TabCount - 1);
        }

        #endregion
    }
}
