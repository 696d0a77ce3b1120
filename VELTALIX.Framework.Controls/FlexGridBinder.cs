/*
 * Configures a LYFlexGrid's columns, appearance and data source from a column definition and a
 * DataTable. Bind reads the definition from the grid's Tag, either as an object or as a parsed
 * string. It swaps in a saved definition from MemorizePath when IsSame returns true, then removes
 * and rebuilds every column. When no table is given, it supplies an empty table shaped by the
 * definition. The data source and checkbox columns are set inside Control.Binding, so the grid's
 * own event handlers stay detached while rows and check states change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Win.C1FlexGrid;
using System.Data;
using System.Windows.Forms;
using System.Drawing;

namespace VELTALIX.Framework.Controls
{
    internal class FlexGridBinder
    {
        public static void Bind(LYFlexGrid flexGrid, DataTable dt)
        {
            // A Tag is required. Bind throws when the Tag is missing or its text is empty.
            if (flexGrid.Tag == null || string.IsNullOrEmpty(flexGrid.Tag.ToString()))
            {
                throw new Exception(string.Format("请设置网格{0}的列定义，可以通过Tag或者NewColumnDefinition设置",
                    flexGrid.Name));
            }

            // Captured before dt may be replaced below. Checkbox setup therefore runs only for
            // caller-supplied data, never for the generated empty table.
            var isDataNull = dt == null;

            // 整个网格的定义
            var columnDef = flexGrid.Tag as FlexGridColumnDefinition;
            if (columnDef == null)
            {
                columnDef = FlexGridColumnDefinition.GetDefinitionFromTagString(flexGrid.Tag.ToString());
            }
            if (flexGrid.AutoAddRowNumber)
            {
                // When Tag holds a definition object, Insert changes that object in place. The
                // caption check keeps repeated Bind calls from adding a second row-number column.
                if (!columnDef.Columns.Exists(x=>x.Caption=="序号"))
                {
                    columnDef.Columns.Insert(0, FlexGridColumn.NewRowNoCol());
                }
            }
            var memoryDef = FlexGridColumnDefinition.GetDefinitionFromFile(flexGrid.MemorizePath);
            // The remembered definition is used only when IsSame returns true; otherwise the Tag's
            // definition stands.
            if (columnDef.IsSame(memoryDef))
            {
                columnDef = memoryDef;
            }
            flexGrid.ShowCellLabels = true;
            flexGrid.Cols.Fixed = 0;
            // Every existing column is removed, and all columns are recreated from columnDef in
            // the loop below, with no fixed columns.
            flexGrid.Cols.RemoveRange(0, flexGrid.Cols.Count);
            flexGrid.AutoGenerateColumns = false;

            flexGrid.AutoClipboard = true;
            flexGrid.EditOptions = EditFlags.All;
            flexGrid.AutoResize = false;
            flexGrid.AllowFreezing = AllowFreezingEnum.Both;
            flexGrid.AllowAddNew = false;
            flexGrid.AllowEditing = true;
            flexGrid.ExtendLastCol = true;
            //注掉允许删除
            flexGrid.AllowDelete = false;
            flexGrid.Rows.DefaultSize = 20;
            flexGrid.Styles.EmptyArea.BackColor = Color.White;
            flexGrid.SelectionMode = SelectionModeEnum.CellRange;
            flexGrid.ScrollBars = ScrollBars.Both;
            flexGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.FixedSingle;
            flexGrid.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.Solid;

            // SetGridStyle_1 changes nothing unless the grid reports at least one row at this
            // point.
            SetGridStyle_1(flexGrid);

            if (dt == null)
            {
                // 没有数据的时候，新建统一的空表， 用于外部进行convert等后续操作。（表的各列后续在设计器里赋值）
                dt = GenerateEmptyTable(columnDef.Columns);
            }

            // 添加序号，如果是AutoAddRowNumber,都添加序号列
            // 序号会在每次查询刷新数据时进行设置
            if (flexGrid.AutoAddRowNumber)
            {
                // Rows are numbered only when the column is new; a table that already has ROWNO
                // keeps its values. For example, three rows get 1, 2 and 3.
                if (!dt.Columns.Contains("ROWNO"))
                {
                    dt.Columns.Add("ROWNO", typeof(long));
                    ///添加序号
                    Int64 nIndex = 1;
                    foreach (DataRow objDR in dt.Rows)
                    {
                        objDR["ROWNO"] = nIndex++;
                    }
                }
            }

            // 检查内存中表的列和数据源是否一致
            CheckGridColNotExists(columnDef.Columns, dt, flexGrid);

            try
            {
                // 根据情况生成列
                foreach (var gridColumn in columnDef.Columns)
                {
                    var col = flexGrid.Cols.Add();
                    col.Caption = gridColumn.Caption;
                    //标记哪些列可输入
                    if (gridColumn.AllowEditing)
                    {
                        // The trailing "+" on the caption shows the user which columns accept
                        // input.
                        col.Caption = col.Caption + "+";
                    }
                    // Column names are stored upper-cased, whatever casing the definition uses.
                    col.Name = gridColumn.Name.ToUpper();
                    col.AllowEditing = gridColumn.AllowEditing;
                    col.Width = gridColumn.Width;
                    col.TextAlign = FlexGridColumnDefinition.ConvertToC1TextAlign(gridColumn.Alignment);
                    col.Visible = gridColumn.Visible;
                    if (!String.IsNullOrEmpty(gridColumn.CellFormat))
                    {
                        col.Style.Format = gridColumn.CellFormat;
                    }

                    // 只要接口传进来数据表对象，就需要按数据表的类型进行绑定
                    if (dt != null)
                    {
                        // Only bool, DateTime and Image types are copied to the grid column. For
                        // example, a decimal column keeps the grid's default type.
                        var types = new []{typeof(bool), typeof(DateTime), typeof(Image)};
                        if (types.Contains(dt.Columns[gridColumn.Name].DataType))
                        {
                            col.DataType = dt.Columns[gridColumn.Name].DataType;
                        }
                    }
                }

                // 绑定datasource，根据checkColumn添加checkBox
                flexGrid.Binding(
                   () =>
                   {
                       var dataSource = new BindingSource();
                       dataSource.DataSource = dt;
                       flexGrid.DataSource = dataSource;

                       flexGrid.Rows.Frozen = columnDef.FrozenRows;
                       flexGrid.Cols.Frozen = columnDef.FrozenCols;
                       // 是否显示选择的checkBox
                       if (!isDataNull)
                       {
                           // Each CheckBoxColumns entry whose key names an existing column is
                           // typed Boolean. When the entry's value is true and rows exist, cell
                           // (0, column) gets an unchecked box and the SelectedRowHeader style.
                           // That style object is shared, so realigning it affects every cell that
                           // uses it.
                           foreach (var kvp in flexGrid.CheckBoxColumns)
                           {
                               if (!flexGrid.Cols.Contains(kvp.Key))
                               {
                                   continue;
                               }
                               flexGrid.Cols[kvp.Key].DataType = typeof(Boolean);
                               var header = flexGrid.Styles.SelectedRowHeader;
                               header.ImageAlign = ImageAlignEnum.RightCenter;
                               header.TextAlign = TextAlignEnum.RightCenter;
                               if (kvp.Value && flexGrid.Rows.Count > 0)
                               {
                                   flexGrid.SetCellCheck(0, flexGrid.Cols[kvp.Key].Index, CheckEnum.Unchecked);
                                   flexGrid.SetCellStyle(0, flexGrid.Cols[kvp.Key].Index, header);
                               }
                           }
                       }
                   });
            }
            catch 
            {
                throw;
            }
        }

        /// <summary>
        /// Collects every definition column that is absent from dt and throws once with all the
        /// names joined by commas. For example, missing A and B produce "[A,B]".
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        private static void CheckGridColNotExists(List<FlexGridColumn> cols, DataTable dt, LYFlexGrid flexGrid)
        {
            if (dt == null)
            {
                throw new Exception(
                    string.Format("网格{0}数据源不能为null！",
                                  flexGrid.Name));
            }

            var lstNotExsit = new List<string>();
            foreach (var col in cols)
            {
                if (!dt.Columns.Contains(col.Name))
                {
                    lstNotExsit.Add(col.Name);
                }
            }

            if (lstNotExsit.Count > 0)
            {
                throw new Exception(
                    string.Format("网格{0}绑定失败！Tag中以下列[{1}]未在数据源中！", flexGrid.Name,
                                  string.Join(",", lstNotExsit)));
            }
        }
        /// <summary>
        /// Same steps as SetGridStyle_1, but with a different header colour, white header text and
        /// a different alternate-row colour. Does nothing on a grid without rows.
        /// </summary>
        private static void SetGridStyle_2(LYFlexGrid flexGrid)
        {
            if (flexGrid.Rows.Count < 1)
                return;
            const int lineWidth = 1;
            Color clrBorder = System.Drawing.Color.FromArgb(139, 180, 166);//border color
            //header setting
            flexGrid.Rows[0].TextAlign = TextAlignEnum.CenterCenter;
            flexGrid.Rows[0].Style.BackColor = System.Drawing.Color.FromArgb(75, 172, 198);
            flexGrid.Rows[0].Style.ForeColor = Color.White;
            flexGrid.Rows[0].Height = 20;
            C1.Win.C1FlexGrid.CellBorder headerBorder = flexGrid.Rows[0].Style.Border;
            flexGrid.Rows[0].Style.Border.Color = clrBorder;
            flexGrid.Rows[0].Style.Border.Width = lineWidth;
            //editor background color
            flexGrid.Styles.Editor.BackColor = System.Drawing.Color.FromArgb(253, 255, 0);
            //general cell setting
            flexGrid.Styles.Normal.Border.Color = clrBorder;
            flexGrid.Styles.Normal.Border.Width = lineWidth;

            flexGrid.Styles.Alternate.BackColor = System.Drawing.Color.FromArgb(218, 238, 243);
            flexGrid.Styles.Highlight.BackColor = System.Drawing.Color.FromArgb(60, 143, 234);
            flexGrid.Styles.Highlight.ForeColor = Color.White;
            flexGrid.Styles.EmptyArea.BackColor = Color.White;

        }

        /// <summary>
        /// Styles row 0 as the header and sets the grid-wide Editor, Normal, Alternate, Highlight
        /// and EmptyArea styles. Returns before any change when there are no rows.
        /// </summary>
        public static void SetGridStyle_1(LYFlexGrid flexGrid)
        {
            if (flexGrid.Rows.Count < 1)
                return;
            const int lineWidth = 1;
            Color clrBorder = System.Drawing.Color.FromArgb(139, 180, 166);//border color
            //header setting
            flexGrid.Rows[0].TextAlign = TextAlignEnum.CenterCenter;
            flexGrid.Rows[0].Style.BackColor = System.Drawing.Color.FromArgb(191, 210, 235);
            flexGrid.Rows[0].Height = 20;
            C1.Win.C1FlexGrid.CellBorder headerBorder = flexGrid.Rows[0].Style.Border;
            flexGrid.Rows[0].Style.Border.Color = clrBorder;
            flexGrid.Rows[0].Style.Border.Width = lineWidth;
            //editor background color
            flexGrid.Styles.Editor.BackColor = System.Drawing.Color.FromArgb(253, 255, 0);
            //general cell setting
            flexGrid.Styles.Normal.Border.Color = clrBorder;
            flexGrid.Styles.Normal.Border.Width = lineWidth;

            flexGrid.Styles.Alternate.BackColor = System.Drawing.Color.FromArgb(242, 247, 251);
            flexGrid.Styles.Highlight.BackColor = System.Drawing.Color.FromArgb(60, 143, 234);
            flexGrid.Styles.Highlight.ForeColor = Color.White;
            flexGrid.Styles.EmptyArea.BackColor = Color.White;

        }

        /// <summary>
        /// Builds a row-less table with one column per definition entry, using Name as the column
        /// name and copying Caption. ROWNO is added when absent. DataColumnCollection.Add(string)
        /// makes string columns, so this ROWNO is a string column, and Bind's numbering step skips
        /// it because the column already exists. A duplicate Name makes Add throw.
        /// </summary>
        private static DataTable GenerateEmptyTable(IEnumerable<FlexGridColumn> gridColums)
        {
            var dtIntelligentStat = new DataTable();
            foreach (var col in gridColums)
            {
                var colData = dtIntelligentStat.Columns.Add(col.Name);
                colData.Caption = col.Caption;
            }
            if (!dtIntelligentStat.Columns.Contains("ROWNO"))
            {
                dtIntelligentStat.Columns.Add("ROWNO");
            }
            return dtIntelligentStat;
        }
    }
}
