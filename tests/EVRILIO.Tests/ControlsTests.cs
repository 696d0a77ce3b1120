/*
 * Tests the WinForms helpers: ID-number and comparison checks, the checked drop-down list and car
 * panel, the flex-grid binder, the pager, cross-tab ("exchange") binding, header and cell merging,
 * the data-bind extender, and the NPOI-based Excel import and export. Many tests build a small
 * DataTable, often with Cars or Sales, bind it to a control, and assert on grid cells, captions or
 * merged ranges. Excel tests write to paths from TempFile, which first removes any earlier file,
 * and read single cells back with Text. Each test builds its own controls, so no state is shared
 * between tests.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using EVRILIO.UI.Common;
using VELTALIX.Framework.Controls;
using Xunit;

namespace EVRILIO.Tests
{
    public class ControlsTests
    {
        /// <summary>
        /// Builds rows coded C{from} to C{from+count-1}, with AMOUNT equal to 100 times the index
        /// and a constant H. Cars(1, 3) gives C1/100, C2/200, C3/300. Because each code carries its
        /// absolute index, a page built from any offset can be checked by code alone.
        /// </summary>
        private static DataTable Cars(int from, int count)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("CODE");
            dt.Columns.Add("AMOUNT", typeof(decimal));
            dt.Columns.Add("H");
            for (int i = from; i < from + count; i++)
                dt.Rows.Add("C" + i, 100m * i, "x");
            return dt;
        }

        [Fact]
        public void DataValidationChecksIdNumbersAndCompares()
        {
            // per15To18 widens the 15-digit number to 18 characters, and the widened number must
            // then pass IsCid.
            string id18 = DataValidation.per15To18("110105710923582");
            Assert.Equal(18, id18.Length);
            Assert.True(DataValidation.IsCid(id18));
            // The replacement always differs from the real last character, so the corrupted number
            // cannot match by chance.
            char wrong = id18[17] == '1' ? '2' : '1';
            // A wrong last character makes IsCid throw rather than return false.
            Assert.ThrowsAny<Exception>(() => DataValidation.IsCid(id18.Substring(0, 17) + wrong));
            // Validation compares its first argument against its second with the given operator: 2
            // January is greater than or equal to 1 January, and 3 not-equal-to 3 is false.
            Assert.True(DataValidation.Validation(new DateTime(2020, 1, 2), new DateTime(2020, 1, 1), CompareSymbol.大于等于));
            Assert.False(DataValidation.Validation(3, 3, CompareSymbol.不等于));
        }

        [Fact]
        public void DropDownListChecksAnItemWhoseTextIsANumber()
        {
            using (Form form = new Form())
            {
                LYDropDownList2 years = new LYDropDownList2();
                form.Controls.Add(years);
                DataTable dt = new DataTable();
                dt.Columns.Add("CODE");
                dt.Columns.Add("YEAR", typeof(int));
                dt.Rows.Add("Y25", 2025);
                dt.Rows.Add("Y26", 2026);
                // Items are keyed by the string CODE but shown by the integer YEAR, so checking by
                // key must find the row and render the number as text.
                years.ValueMember = "CODE";
                years.DisplayMember = "YEAR";
                years.DataSource = dt;

                // Checking by the key Y26 shows the display text "2026" and reports the key
                // through Values.
                years.SetCheckedItems(new List<object> { "Y26" });
                Assert.Equal("2026", years.Text);
                Assert.Equal("Y26", years.Values);
                // The rows read from CheckedItems, assigned back, check the same items.
                List<object> rows = years.CheckedItems;
                years.UnCheckAll();
                years.CheckedItems = rows;
                Assert.Equal("Y26", years.Values);
            }
        }

        [Fact]
        public void CarPanelCheckedItemsAssignedBackChecksTheSameItems()
        {
            // The panel becomes the DropDownForm of an owning C1DropDownControl; both are disposed
            // when the test ends.
            using (LYCarPanel panel = new LYCarPanel())
            using (C1.Win.C1Input.C1DropDownControl owner = new C1.Win.C1Input.C1DropDownControl { DropDownForm = panel })
            {
                // Binds C1 to C3; items are then identified by their CODE value, as CheckedValues
                // shows.
                panel.BindingData(Cars(1, 3), "AMOUNT", "CODE");
                panel.SetCheckeItems(new List<object> { "C2" });
                List<object> rows = panel.CheckedItems;
                // Clearing everything and assigning the saved rows back must leave exactly C2
                // checked.
                panel.UnCheckAll();
                panel.CheckedItems = rows;
                Assert.Equal(new object[] { "C2" }, panel.CheckedValues);
            }
        }

        [Fact]
        public void FlexGridBinderBuildsColumnsFromTagAndNumbersRows()
        {
            LYFlexGrid grid = new LYFlexGrid();
            // Each comma-separated entry reads caption:column:editable:alignment:width:visible, as
            // the assertions confirm for AMOUNT (editable, right, 120) and H (hidden).
            grid.Tag = "编码:CODE:false:left:80:true,金额:AMOUNT:true:right:120:true,隐藏:H:false:center:50:false";
            grid.Bind(Cars(1, 3));

            // Bind inserts a ROWNO column first, then the tag columns in tag order.
            Assert.Equal(new[] { "ROWNO", "CODE", "AMOUNT", "H" }, new[] { grid.Cols[0].Name, grid.Cols[1].Name, grid.Cols[2].Name, grid.Cols[3].Name });
            Assert.Equal("序号", grid.Cols["ROWNO"].Caption);
            // The editable AMOUNT column shows a "+" after its caption.
            Assert.Equal("金额+", grid.Cols["AMOUNT"].Caption);
            Assert.True(grid.Cols["AMOUNT"].AllowEditing);
            Assert.False(grid.Cols["CODE"].AllowEditing);
            Assert.Equal(TextAlignEnum.RightCenter, grid.Cols["AMOUNT"].TextAlign);
            Assert.Equal(120, grid.Cols["AMOUNT"].Width);
            Assert.False(grid.Cols["H"].Visible);
            Assert.Equal(1 + 3, grid.Rows.Count);
            Assert.Equal("C2", grid[2, "CODE"]);
            // One fixed header row sits above the data, so grid row 3 is the third data row and
            // its ROWNO reads as the long 3.
            Assert.Equal(3L, grid[3, "ROWNO"]);

            // A fresh column definition takes over from the tag. Binding null then leaves only the
            // header row, and CODE keeps the alignment set in the definition.
            grid.NewColumnDefinition().AddColumn("编码", "CODE", FlexGridTextAlignment.LEFT, 80);
            grid.Bind(null);
            Assert.Equal(TextAlignEnum.LeftCenter, grid.Cols["CODE"].TextAlign);
            Assert.Equal(1, grid.Rows.Count);
        }

        [Fact]
        public void DataBindExtenderBindsRowToControlsAndBack()
        {
            using (Form form = new Form())
            {
                TextBox name = new TextBox();
                CheckBox flag = new CheckBox();
                LYSelectWindow dealer = new LYSelectWindow();
                form.Controls.AddRange(new Control[] { name, flag, dealer });
                LYDataBindExtender extender = new LYDataBindExtender();
                // Each control is mapped to a column. The select window takes a pair: DLR_ID feeds
                // its Value and DLR_NAME its Text, as the asserts after binding show.
                extender.SetDataMember(name, "NAME");
                extender.SetDataMember(flag, "FLAG");
                extender.SetDataMember(dealer, "DLR_ID:DLR_NAME");

                DataTable dt = new DataTable();
                dt.Columns.Add("NAME");
                dt.Columns.Add("FLAG", typeof(bool));
                dt.Columns.Add("DLR_ID");
                dt.Columns.Add("DLR_NAME");
                dt.Rows.Add("张三", true, "D01", "北京一店");
                extender.BindData(dt);
                form.Show();

                Assert.Equal("张三", name.Text);
                Assert.True(flag.Checked);
                Assert.Equal("D01", dealer.Value);
                Assert.Equal("北京一店", dealer.Text);

                // WriteValue on each control's first binding pushes the edit into the row, so no
                // focus change or validation is needed.
                name.Text = "李四";
                name.DataBindings[0].WriteValue();
                flag.Checked = false;
                flag.DataBindings[0].WriteValue();
                // FetchData returns the very table that was bound, now holding the edited values.
                Assert.Same(dt, extender.FetchData());
                Assert.Equal("李四", dt.Rows[0]["NAME"]);
                Assert.Equal(false, dt.Rows[0]["FLAG"]);

                // Remapping a control to a column the table lacks makes the next BindData throw.
                extender.SetDataMember(name, "MISSING");
                Assert.ThrowsAny<Exception>(() => extender.BindData(dt));
            }
        }

        [Fact]
        public void GridPagerQueriesEachPageAndBindsIt()
        {
            LYFlexGrid grid = new LYFlexGrid();
            grid.NewColumnDefinition().AddColumn("编码", "CODE", FlexGridTextAlignment.Left, 80).AddColumn("金额", "AMOUNT", FlexGridTextAlignment.Right, 80);
            // Two rows per page over five rows in all gives pages of 2, 2 and 1.
            LYGridPager pager = new LYGridPager { FlexGrid = grid, PageSize = 2 };
            List<int> asked = new List<int>();
            int changed = 0;
            pager.PageChanged += (s, e) => changed++;
            // Runs with CurrentPageNumer already set and records which page was asked for. It
            // returns that page's rows under DT_RESULT and the overall count under TOTAL_COUNT.
            pager.PageDataQuery = () =>
            {
                asked.Add(pager.CurrentPageNumer);
                // Rows left for the page: page 1 gives min(2, 5 - 0) = 2, and page 3 gives min(2,
                // 5 - 4) = 1.
                int size = Math.Min(pager.PageSize, 5 - (pager.CurrentPageNumer - 1) * pager.PageSize);
                // The first code on a page is (page - 1) × 2 + 1, so page 3 starts at C5.
                return new Dictionary<string, object> { { "DT_RESULT", Cars((pager.CurrentPageNumer - 1) * pager.PageSize + 1, size) }, { "TOTAL_COUNT", 5 } };
            };

            pager.BindGrid();
            Assert.Equal(1 + 2, grid.Rows.Count);
            Assert.Equal("C1", grid[1, "CODE"]);

            // Jumping straight to page 3 queries only that page. As a result, asked holds 1 and 3,
            // PageChanged has fired twice, and the grid shows the header plus C5.
            pager.CurrentPageNumer = 3;
            pager.BindGrid();
            Assert.Equal(new[] { 1, 3 }, asked.ToArray());
            Assert.Equal(2, changed);
            Assert.Equal(1 + 1, grid.Rows.Count);
            Assert.Equal("C5", grid[1, "CODE"]);
            Assert.Same(pager, grid.GridPager);
        }

        /// <summary>
        /// Returns a path in the temp folder after deleting any file left there; File.Delete does
        /// not throw when the file is absent.
        /// </summary>
        private static string TempFile(string name)
        {
            string path = Path.Combine(Path.GetTempPath(), name);
            File.Delete(path);
            return path;
        }

        /// <summary>
        /// Opens the workbook with WorkbookFactory, which reads .xls and .xlsx alike. Returns null
        /// when the row is absent, and an empty string when only the cell is absent, since
        /// Convert.ToString of null gives empty. Callers add ?? "" to treat both as blank.
        /// </summary>
        private static string Text(string path, int row, int col)
        {
            using (FileStream fs = File.OpenRead(path))
            {
                NPOI.SS.UserModel.IRow r = NPOI.SS.UserModel.WorkbookFactory.Create(fs).GetSheetAt(0).GetRow(row);
                return r == null ? null : Convert.ToString(r.GetCell(col));
            }
        }

        [Fact]
        public void Excel2007ExportWritesDatesAndEmptyGridCells()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("CODE");
            dt.Columns.Add("DAY", typeof(DateTime));
            dt.Rows.Add("C1", new DateTime(2026, 12, 1));
            // The second row's date is DBNull and must come out as a blank cell.
            dt.Rows.Add("C2", DBNull.Value);
            ExcelFor2007 excel = new ExcelFor2007();
            string plain = TempFile("controls-dates.xlsx"), merged = TempFile("controls-merged.xlsx"), fromGrid = TempFile("controls-grid.xlsx");

            // With the text arguments T and D, the first data row lands on sheet row 3 (0-based),
            // and the date is written as yyyy-MM-dd.
            Assert.True(excel.ExportExcelByPath(dt, plain, "T", "D"));
            Assert.Equal(new[] { "2026-12-01", "" }, new[] { Text(plain, 3, 1), Text(plain, 4, 1) ?? "" });
            Assert.True(excel.ExportExcelByPath(dt, merged, "T", "D", null, new List<mergedCells>()));

            LYFlexGrid grid = new LYFlexGrid();
            // When a grid is passed, its cells are exported: grid row 1 lands on sheet row 3 and
            // the never-set cell (1, 1) comes out blank. Row 2's x follows on sheet row 4.
            grid.Cols.Count = 2;
            grid.Rows.Count = 3;
            grid[0, 0] = "编码";
            grid[0, 1] = "备注";
            grid[1, 0] = "C1";
            grid[2, 0] = "C2";
            grid[2, 1] = "x";
            Assert.True(excel.ExportExcelByPath(dt, fromGrid, "T", "D", grid));
            Assert.Equal(new[] { "C1", "", "x" }, new[] { Text(fromGrid, 3, 0), Text(fromGrid, 3, 1) ?? "", Text(fromGrid, 4, 1) });
        }

        [Fact]
        public void ExcelHandleReadsABinaryXlsAndReportsABadHeader()
        {
            // Builds an HSSF (.xls) workbook in memory with the header VIN, QTY and one data row,
            // V1 and 3.
            NPOI.HSSF.UserModel.HSSFWorkbook book = new NPOI.HSSF.UserModel.HSSFWorkbook();
            NPOI.SS.UserModel.ISheet sheet = book.CreateSheet("S");
            sheet.CreateRow(0).CreateCell(0).SetCellValue("VIN");
            sheet.GetRow(0).CreateCell(1).SetCellValue("QTY");
            sheet.CreateRow(1).CreateCell(0).SetCellValue("V1");
            sheet.GetRow(1).CreateCell(1).SetCellValue(3);
            string xls = TempFile("controls-binary.xls"), bad = TempFile("controls-bad.xls");
            using (FileStream fs = File.Create(xls)) book.Write(fs);
            // The bad copy adds NOTE in column 3 and leaves header column 2 empty; both import
            // methods must throw on that file.
            sheet.GetRow(0).CreateCell(3).SetCellValue("NOTE");
            using (FileStream fs = File.Create(bad)) book.Write(fs);
            ExcelHandle handle = new ExcelHandle();

            Assert.Equal("V1", handle.ImportExcelByPath(xls).Rows[0]["VIN"]);
            Assert.Equal("V1", handle.ImportExcelByPathToDataSet(xls, 1).Tables[0].Rows[0]["VIN"]);
            Assert.ThrowsAny<Exception>(() => handle.ImportExcelByPath(bad));
            Assert.ThrowsAny<Exception>(() => handle.ImportExcelByPathToDataSet(bad, 1));
        }

        [Fact]
        public void ExcelHandleRenderShowsTheRowFontOnItsBorderedCells()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("VIN");
            dt.Columns.Add("FONTCOLOR");
            dt.Columns.Add("FONTBOLD");
            dt.Rows.Add("V1", "RED", "1");
            // RenderToExcel returns a stream; its bytes are reopened as an XSSF (.xlsx) workbook
            // for inspection.
            NPOI.SS.UserModel.IWorkbook book = new NPOI.XSSF.UserModel.XSSFWorkbook(new MemoryStream(new ExcelHandle().RenderToExcel(dt).ToArray()));
            NPOI.SS.UserModel.ICellStyle style = book.GetSheetAt(0).GetRow(1).GetCell(0).CellStyle;

            // The first data cell carries the row's font colour and bold weight, and it keeps its
            // thin border.
            Assert.Equal(10, style.GetFont(book).Color);
            Assert.True(style.GetFont(book).IsBold);
            Assert.Equal(NPOI.SS.UserModel.BorderStyle.Thin, style.BorderTop);
        }

        [Fact]
        public void ExcelHelper2ExportsTwiceUnderOneName()
        {
            // The expected copy under the application's Template folder is deleted in finally,
            // whether or not the assertion passes.
            string copy = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Template", "controls-twice.xls");
            try
            {
                new ExcelHelper2("controls-twice", false);
                new ExcelHelper2("controls-twice", false);
                Assert.True(File.Exists(copy));
            }
            finally
            {
                File.Delete(copy);
            }
        }

        /// <summary>
        /// Holds three rows: one with an empty AREA, one whose name contains an apostrophe, and one
        /// name repeated across two rows.
        /// </summary>
        private static DataTable Sales()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("NAME");
            dt.Columns.Add("AREA");
            dt.Columns.Add("QTY", typeof(decimal));
            dt.Rows.Add("Smith", "", 1m);
            dt.Rows.Add("O'Brien", "East", 2m);
            dt.Rows.Add("Smith", "West", 3m);
            return dt;
        }

        private static LYFlexGrid ExchangeGrid(DataTable source)
        {
            // Every source column becomes a tag entry with its own name as caption: read-only,
            // centred, width 80 and visible.
            return new LYFlexGrid { Tag = string.Join(",", source.Columns.Cast<DataColumn>().Select(c => c.ColumnName + ":" + c.ColumnName + ":false:center:80:true")) };
        }

        private static int RowOf(C1FlexGrid grid, string col, string value)
        {
            // Single throws unless exactly one non-fixed row has the value in col, so each lookup
            // also proves the label appears once.
            return Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed).Single(r => Convert.ToString(grid[r, col]) == value);
        }

        [Fact]
        public void ExchangeBindsARowLabelWithAnApostropheUnderTheGroupsShown()
        {
            LYFlexGrid grid = ExchangeGrid(Sales());
            // NAME labels the rows, and each AREA value becomes a column named AREA_{n}_QTY that
            // QTY fills. Here _0 is East and _1 is West.
            grid.BindExchangeColumn(Sales(), "NAME", "AREA", "QTY");
            Assert.Equal(new[] { "East", "West" }, new[] { grid.Cols["AREA_0_QTY"].Caption, grid.Cols["AREA_1_QTY"].Caption });
            // The apostrophe label still gets its 2 under East, and the repeated name its 3 under
            // West.
            Assert.Equal(2m, Convert.ToDecimal(grid[RowOf(grid, "NAME", "O'Brien"), "AREA_0_QTY"]));
            Assert.Equal(3m, Convert.ToDecimal(grid[RowOf(grid, "NAME", "Smith"), "AREA_1_QTY"]));

            DataTable flagged = Sales();
            // Adds a constant expression column SUMBYROW_FLAG and passes a TOTAL argument; the
            // apostrophe label must still bind its value the same way.
            flagged.Columns.Add("SUMBYROW_FLAG", typeof(string), "'MARLOW'");
            grid = ExchangeGrid(flagged);
            grid.BindExchangeColumn(flagged, "NAME", "AREA", "QTY", "TOTAL");
            Assert.Equal(2m, Convert.ToDecimal(grid[RowOf(grid, "NAME", "O'Brien"), "AREA_0_QTY"]));
        }

        [Fact]
        public void ExchangeRowSumTotalsEveryRowOnceWithTwoSubtotalLevels()
        {
            DataTable source = new DataTable();
            source.Columns.Add("A");
            source.Columns.Add("B");
            source.Columns.Add("V");
            source.Columns.Add("QTY", typeof(decimal));
            source.Rows.Add("a1", "b1", "X", 1.5m);
            source.Rows.Add("a1", "b2", "X", 2m);
            source.Rows.Add("a2", "b3", "X", 4m);

            LYFlexGrid grid = ExchangeGrid(source);
            // Groups rows by A and B with subtotals on both. The grand-total row labelled 合计 must
            // read 1.5 + 2 + 4 = 7.5, so each source row is counted once and not again through its
            // subtotals.
            grid.BindExchangeColumnRowSum(source, "A,B", "V", "QTY", "A,B", null, "TOTAL");
            Assert.Equal(7.5m, Convert.ToDecimal(grid[RowOf(grid, "A", "合计"), "V_0_QTY"]));

            grid = ExchangeGrid(source);
            grid.BindExchangeColumnRowSum_Feat(source, "A,B", "V", "QTY", "A,B", null, "TOTAL");
            Assert.Equal(7.5m, Convert.ToDecimal(grid[RowOf(grid, "A", "合计"), "V_0_QTY"]));
        }

        private static int RangesHolding(C1FlexGrid grid, int row, int col)
        {
            // Counts the merged ranges that cover a cell; 1 means the cell is merged and not in
            // overlapping ranges.
            return grid.MergedRanges.Cast<CellRange>().Count(r => r.Contains(row, col));
        }

        [Fact]
        public void MultiHeaderBindsPlainCaptionsAndMergesARunAtTheLastColumnOnce()
        {
            LYFlexGrid plain = new LYFlexGrid { Tag = "编码:CODE:false:left:80:true,金额:AMOUNT:false:right:80:true" };
            // Captions without "|" give one header row, so data starts at grid row 1 and C2 sits
            // on row 2.
            plain.BindMulitHeader(Cars(1, 2));
            Assert.Equal(1, plain.Rows.Fixed);
            Assert.Equal("C2", plain[2, "CODE"]);

            LYFlexGrid grouped = new LYFlexGrid { Tag = "合计|编码:CODE:false:left:80:true,合计|金额:AMOUNT:false:right:80:true,合计|隐藏:H:false:center:50:true" };
            grouped.BindMulitHeader(Cars(1, 2));
            Assert.Equal(2, grouped.Rows.Fixed);
            // The shared 合计| prefix adds a second header level, and its run reaches the last
            // column, whose top cell must lie in exactly one merged range.
            Assert.Equal(1, RangesHolding(grouped, 0, grouped.Cols.Count - 1));
        }

        [Fact]
        public void MergeContentCellsJoinsStackedRunsAndARunAtTheLastColumnOnce()
        {
            LYFlexGrid grid = new LYFlexGrid();
            grid.Cols.Count = 5;
            grid.Rows.Count = 2;
            // Row 0 is A A B C E and row 1 is A A D D D: the A block is 2 × 2, and the D run ends
            // at the last column.
            string[][] cells = { new[] { "A", "A", "B", "C", "E" }, new[] { "A", "A", "D", "D", "D" } };
            for (int r = 0; r < 2; r++)
                for (int c = 0; c < 5; c++)
                    grid[r, c] = cells[r][c];

            LYFlexGridExchageExtentsion.MergeContentCells(grid, 2, 5);
            // The stacked A runs join into one range from (0, 0) to (1, 1).
            Assert.Contains(grid.MergedRanges.Cast<CellRange>(), r => r.r1 == 0 && r.c1 == 0 && r.r2 == 1 && r.c2 == 1);
            // Cell (1, 0) and the D at (1, 3) must each lie in exactly one range.
            Assert.Equal(1, RangesHolding(grid, 1, 0));
            Assert.Equal(1, RangesHolding(grid, 1, 3));
        }
    }
}
