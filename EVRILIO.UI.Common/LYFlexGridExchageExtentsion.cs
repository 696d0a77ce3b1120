/*
 * Pivots and lays out LYFlexGrid data. Four extension methods pass a source table, field lists and
 * total settings to a GridExchangeExtender and run one of its Bind variants. Three static merge
 * routines then group equal neighbouring cell texts into merged ranges. Each routine makes two
 * passes over the same block: a row-by-row pass joins equal cells to the right and stacks
 * identical runs from rows above, then a column-by-column pass joins equal cells downward and
 * skips cells already covered. Both passes read and write Grid.MergedRanges, so the horizontal
 * pass must run first for the vertical skip to see its ranges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Win.C1FlexGrid;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using VELTALIX.Framework.Controls;

namespace EVRILIO.UI.Common
{
    /// <summary>
    /// LYFlexGrid交换类（行列转换）
    /// </summary>
    public static class LYFlexGridExchageExtentsion
    {
        /// <summary>
        /// 给LYFlexGrid绑定数据
        /// </summary>
        /// <param name="grid">要绑定的LYFlexGrid控件</param>
        /// <param name="sourceTable">数据源</param>
        /// <param name="horizontal">行显示字段（横,需统一排序 用逗号隔开）</param>
        /// <param name="vertical">列显示字段（纵，需统一排序 用逗号隔开）</param>
        /// <param name="calculate">聚合字段</param>
        /// <param name="ShowCalcColName">是否显示聚合字段</param>
        public static void BindExchangeColumn(this LYFlexGrid grid, DataTable sourceTable, string horizontal, string vertical, string calculate, Boolean ShowCalcColName = false)
        {

            // All settings go in through the initializer before Bind runs; SumByRow, HorizontalSum
            // and VerticalSum are not assigned here.
            GridExchangeExtender extender = new GridExchangeExtender()
            {
                Grid = grid,
                SourceTable = sourceTable,
                Horizontal = horizontal,
                Vertical = vertical,
                Calculate = calculate,
                ShowCalcColName = ShowCalcColName
            };

            extender.Bind();
        }

        public static void BindExchangeColumn(this LYFlexGrid grid, DataTable sourceTable, string horizontal, string vertical, string calculate, String sumByRow)
        {

            // Same settings as the overload above, except that a SumByRow string replaces the
            // calculated-column flag and Bind2 runs; ShowCalcColName is not set.
            GridExchangeExtender extender = new GridExchangeExtender()
            {
                Grid = grid,
                SourceTable = sourceTable,
                Horizontal = horizontal,
                Vertical = vertical,
                Calculate = calculate,
                SumByRow = sumByRow
            };

            extender.Bind2();
        }

        public static void BindExchangeColumnRowSum(this LYFlexGrid grid, DataTable sourceTable, string horizontal, string vertical, string calculate, string HorizontalSum, string VerticalSum, String sumByRow)
        {

            // Adds the horizontal and vertical total settings to those the other overloads pass,
            // then runs Bind3.
            GridExchangeExtender extender = new GridExchangeExtender()
            {
                Grid = grid,
                SourceTable = sourceTable,
                Horizontal = horizontal,
                Vertical = vertical,
                Calculate = calculate,
                HorizontalSum = HorizontalSum,
                VerticalSum = VerticalSum,
                SumByRow = sumByRow
            };

            extender.Bind3();
        }

        public static void BindExchangeColumnRowSum_Feat(this LYFlexGrid grid, DataTable sourceTable, string horizontal, string vertical, string calculate, string HorizontalSum, string VerticalSum, String sumByRow)
        {

            // Takes the same settings as BindExchangeColumnRowSum; this method differs from it
            // only in running Bind3_Feat.
            GridExchangeExtender extender = new GridExchangeExtender()
            {
                Grid = grid,
                SourceTable = sourceTable,
                Horizontal = horizontal,
                Vertical = vertical,
                Calculate = calculate,
                HorizontalSum = HorizontalSum,
                VerticalSum = VerticalSum,
                SumByRow = sumByRow
            };

            extender.Bind3_Feat();
        }

        /// <summary>
        /// 合并单元格 按照Renge
        /// </summary>
        /// <param name="Grid"></param>
        /// <param name="Rows">特征编码列数</param>
        /// <param name="cols"></param>
        public static void MergeContentCells_Feat(LYFlexGrid Grid, int Rows, int cols)
        {
            // Horizontal pass. Point holds the row in X and the column in Y, so point_00 is the
            // start cell and point_01 the end cell of the run being built.
            for (int r = 0; r < Rows; r++)
            {
                for (int c = 0; c < cols; c++)
                {
                    Point point_00 = new Point(r, c);
                    System.Drawing.Point point_01 = new Point(r, c);
                    // The right-hand bound is Grid.Cols.Count, not cols, so a run that starts
                    // inside the block can reach past column cols - 1.
                    if (c + 1 < Grid.Cols.Count)//向右
                    {
                        if (Grid.Rows[r][c].ToString() == Grid.Rows[r][c + 1].ToString())
                        {
                            point_01 = new Point(r, c + 1);
                            // Walks right while the text still matches the start cell; on the
                            // first mismatch at column i, the run ends at i - 1.
                            for (int i = c + 1; i < Grid.Cols.Count; i++)
                            {
                                if (Grid.Rows[r][c].ToString() == Grid.Rows[r][i].ToString())//如果存在相同
                                {
                                    point_01 = new Point(r, i);
                                }
                                else//如果不存在相同
                                {
                                    c = i - 1;
                                    break;
                                }
                            }
                            // Moving c to the run's last column makes the outer loop's c++ resume
                            // at the first cell after the run, so no cell in the run starts a
                            // second one. Example: row text A,A,A,B gives columns 0..2, and the
                            // next check starts at column 3.
                            c = point_01.Y;
                        }
                    }
                    if (point_00 != point_01)
                    {
                        // Looks for an earlier range with the same text covering exactly the same
                        // columns, which is the same run in a row above. When one is found, its
                        // top row becomes the new start and it is removed, so the new range
                        // replaces it as one taller block. Example: "X" in columns 1–3 of rows 0
                        // and 1 first gives (0,1)-(0,3), then row 1 swaps it for (0,1)-(1,3).
                        for (int i = 0; i < Grid.MergedRanges.Count; i++)
                        {
                            CellRange temp_cellrange = Grid.MergedRanges[i];
                            if (temp_cellrange.DataDisplay == Grid.Rows[point_00.X][point_00.Y].ToString() && temp_cellrange.c1 == point_00.Y && temp_cellrange.c2 == point_01.Y)
                            {
                                point_00.X = temp_cellrange.r1;
                                point_00.Y = temp_cellrange.c1;
                                Grid.MergedRanges.Remove(temp_cellrange);
                            }
                        }
                        // Cells whose text contains any of the five listed place names get no
                        // horizontal range in this variant; any matching earlier range found above
                        // has already been removed by this point.
                        if (!Grid.Rows[r][c].ToString().Contains("北京") && !Grid.Rows[r][c].ToString().Contains("重庆")
                            && !Grid.Rows[r][c].ToString().Contains("天津") && !Grid.Rows[r][c].ToString().Contains("上海") && !Grid.Rows[r][c].ToString().Contains("吉林"))
                        {
                            Grid.MergedRanges.Add(Grid.GetCellRange(point_00.X, point_00.Y, point_01.X, point_01.Y));
                        }
                    }
                }
            }
            // Vertical pass, column by column, limited to the first Rows rows.
            for (int c = 0; c < cols; c++)
            {
                for (int r = 0; r < Rows; r++)
                {
                    //======根据已经存在的合并进行跳整（Range）
                    CheckMergedRanges(Grid, ref r, ref c);
                    // By here CheckMergedRanges has moved r below any cell already covered by a
                    // merged range, including the horizontal ones, so a cell joined across columns
                    // is not also joined downward.
                    Point point_00 = new Point(r, c);
                    Point point_01 = new Point(r, c);
                    // Unlike the horizontal walk, the downward walk stops at Rows rather than at
                    // the grid's row count.
                    if (r + 1 < Rows)//向下
                    {
                        if (Grid.Rows[r][c].ToString() == Grid.Rows[r + 1][c].ToString())
                        {
                            point_01 = new Point(r + 1, c);
                            int rr = 0;
                            // rr records the last matching row; assigning it to r makes the outer
                            // r++ continue at the first row after the run. Example: column text
                            // A,A,B in rows 0–2 gives (0,c)-(1,c), and the next check starts at
                            // row 2.
                            for (int i = r + 1; i < Rows; i++)
                            {
                                if (Grid.Rows[r][c].ToString() == Grid.Rows[i][c].ToString())//如果存在相同
                                {
                                    point_01 = new Point(i, c);
                                    rr = i;
                                }
                                else//如果不存在相同
                                {
                                    r = i - 1;
                                    break;
                                }
                            }
                            r = rr;
                        }
                    }
                    // A range is added even when nothing below matched, so every visited cell that
                    // is not skipped ends up in some merged range, possibly covering a single
                    // cell.
                    Grid.MergedRanges.Add(Grid.GetCellRange(point_00.X, point_00.Y, point_01.X, point_01.Y));
                }
            }

        }

        /// <summary>
        /// 合并单元格 按照Renge
        /// </summary>
        /// <param name="Grid"></param>
        /// <param name="Rows"></param>
        /// <param name="cols"></param>
        public static void MergeContentCells(LYFlexGrid Grid, int Rows, int cols)
        {
            // Same two passes as MergeContentCells_Feat, but every horizontal run is added with no
            // text filter.
            for (int r = 0; r < Rows; r++)
            {
                for (int c = 0; c < cols; c++)
                {
                    Point point_00 = new Point(r, c);
                    System.Drawing.Point point_01 = new Point(r, c);
                    if (c + 1 < Grid.Cols.Count)//向右
                    {
                        if (Grid.Rows[r][c].ToString() == Grid.Rows[r][c + 1].ToString())
                        {
                            point_01 = new Point(r, c + 1);
                            for (int i = c + 1; i < Grid.Cols.Count; i++)
                            {
                                if (Grid.Rows[r][c].ToString() == Grid.Rows[r][i].ToString())//如果存在相同
                                {
                                    point_01 = new Point(r, i);
                                }
                                else//如果不存在相同
                                {
                                    c = i - 1;
                                    break;
                                }
                            }
                            // c jumps to the run's end so the loop resumes just after it.
                            c = point_01.Y;
                        }
                    }
                    if (point_00 != point_01)
                    {
                        // An earlier range with the same text and the same start and end columns
                        // is absorbed: the new range starts at that range's top row and replaces
                        // it.
                        for (int i = 0; i < Grid.MergedRanges.Count; i++)
                        {
                            CellRange temp_cellrange = Grid.MergedRanges[i];
                            if (temp_cellrange.DataDisplay == Grid.Rows[point_00.X][point_00.Y].ToString() && temp_cellrange.c1 == point_00.Y && temp_cellrange.c2 == point_01.Y)
                            {
                                point_00.X = temp_cellrange.r1;
                                point_00.Y = temp_cellrange.c1;
                                Grid.MergedRanges.Remove(temp_cellrange);
                            }
                        }
                        Grid.MergedRanges.Add(Grid.GetCellRange(point_00.X, point_00.Y, point_01.X, point_01.Y));
                    }
                }
            }
            // Vertical pass; the ranges from the horizontal pass must already be in MergedRanges
            // so that the skip below leaves their cells alone.
            for (int c = 0; c < cols; c++)
            {
                for (int r = 0; r < Rows; r++)
                {
                    //======根据已经存在的合并进行跳整（Range）
                    CheckMergedRanges(Grid, ref r, ref c);
                    Point point_00 = new Point(r, c);
                    Point point_01 = new Point(r, c);
                    if (r + 1 < Rows)//向下
                    {
                        // The downward run is bounded by Rows; after r = rr, the loop's r++
                        // resumes at the first row whose text differs.
                        if (Grid.Rows[r][c].ToString() == Grid.Rows[r + 1][c].ToString())
                        {
                            point_01 = new Point(r + 1, c);
                            int rr = 0;
                            for (int i = r + 1; i < Rows; i++)
                            {
                                if (Grid.Rows[r][c].ToString() == Grid.Rows[i][c].ToString())//如果存在相同
                                {
                                    point_01 = new Point(i, c);
                                    rr = i;
                                }
                                else//如果不存在相同
                                {
                                    r = i - 1;
                                    break;
                                }
                            }
                            r = rr;
                        }
                    }
                    // One-cell ranges are added too when the cell below differs.
                    Grid.MergedRanges.Add(Grid.GetCellRange(point_00.X, point_00.Y, point_01.X, point_01.Y));
                }
            }

        }

        /// <summary>
        /// 检查MergedRanges 改变r，c位置
        /// </summary>
        /// <param name="Grid"></param>
        /// <param name="r"></param>
        /// <param name="c"></param>
        private static void CheckMergedRanges(LYFlexGrid Grid, ref int r, ref int c)
        {
            // b records whether any range covered the current cell during this scan.
            bool b = false;
            foreach (CellRange item in Grid.MergedRanges)
            {
                // Each containing range moves r down one row; c is passed by ref but is never
                // changed here.
                if (item.Contains(r, c))
                {
                    r = r + 1;
                    b = true;
                }
            }
            // Rescans until the current cell lies in no range, and returns r unchanged when
            // MergedRanges is empty. Example: with a single range over rows 0–2 of column 0, r
            // goes from 0 to 1, 2 and 3, one row per scan, and ends at the first uncovered row.
            if (b) CheckMergedRanges(Grid, ref r, ref c);
        }

        /// <summary>
        /// 合并单元格 按照Renge
        /// </summary>
        /// <param name="Grid"></param>
        /// <param name="startRow"></param>
        /// <param name="Rows"></param>
        /// <param name="startCol"></param>
        /// <param name="cols"></param>
        public static void MergeContentCells(LYFlexGrid Grid,int startRow, int Rows,int startCol, int cols)
        {
            // Same algorithm limited to a block. startRow and startCol are the first row and
            // column, and Rows and cols are exclusive end indices, not counts. Example: startRow 2
            // and Rows 5 cover rows 2, 3 and 4.
            for (int r = startRow; r < Rows; r++)
            {
                for (int c = startCol; c < cols; c++)
                {
                    Point point_00 = new Point(r, c);
                    System.Drawing.Point point_01 = new Point(r, c);
                    // The rightward walk still runs to the grid's last column, past cols.
                    if (c + 1 < Grid.Cols.Count)//向右
                    {
                        if (Grid.Rows[r][c].ToString() == Grid.Rows[r][c + 1].ToString())
                        {
                            point_01 = new Point(r, c + 1);
                            for (int i = c + 1; i < Grid.Cols.Count; i++)
                            {
                                if (Grid.Rows[r][c].ToString() == Grid.Rows[r][i].ToString())//如果存在相同
                                {
                                    point_01 = new Point(r, i);
                                }
                                else//如果不存在相同
                                {
                                    c = i - 1;
                                    break;
                                }
                            }
                            c = point_01.Y;
                        }
                    }
                    if (point_00 != point_01)
                    {
                        // Stacking rule as in the other overloads: a range in a row above with the
                        // same text and column span is removed, and the new range starts at its
                        // top row.
                        for (int i = 0; i < Grid.MergedRanges.Count; i++)
                        {
                            CellRange temp_cellrange = Grid.MergedRanges[i];
                            if (temp_cellrange.DataDisplay == Grid.Rows[point_00.X][point_00.Y].ToString() && temp_cellrange.c1 == point_00.Y && temp_cellrange.c2 == point_01.Y)
                            {
                                point_00.X = temp_cellrange.r1;
                                point_00.Y = temp_cellrange.c1;
                                Grid.MergedRanges.Remove(temp_cellrange);
                            }
                        }
                        Grid.MergedRanges.Add(Grid.GetCellRange(point_00.X, point_00.Y, point_01.X, point_01.Y));
                    }
                }
            }
            // Vertical pass over the same block; the downward walk starts at startRow, but
            // CheckMergedRanges may move r further down.
            for (int c = startCol; c < cols; c++)
            {
                for (int r = startRow; r < Rows; r++)
                {
                    //======根据已经存在的合并进行跳整（Range）
                    CheckMergedRanges(Grid, ref r, ref c);
                    Point point_00 = new Point(r, c);
                    Point point_01 = new Point(r, c);
                    if (r + 1 < Rows)//向下
                    {
                        if (Grid.Rows[r][c].ToString() == Grid.Rows[r + 1][c].ToString())
                        {
                            point_01 = new Point(r + 1, c);
                            // rr ends as the last matching row, so the loop's r++ continues after
                            // the run.
                            int rr = 0;
                            for (int i = r + 1; i < Rows; i++)
                            {
                                if (Grid.Rows[r][c].ToString() == Grid.Rows[i][c].ToString())//如果存在相同
                                {
                                    point_01 = new Point(i, c);
                                    rr = i;
                                }
                                else//如果不存在相同
                                {
                                    r = i - 1;
                                    break;
                                }
                            }
                            r = rr;
                        }
                    }
                    // As in the other overloads, a range is added for every visited cell, one-cell
                    // ranges included.
                    Grid.MergedRanges.Add(Grid.GetCellRange(point_00.X, point_00.Y, point_01.X, point_01.Y));
                }
            }

        }
    }
}
