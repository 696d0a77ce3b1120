/*
 * Builds a multi-row column header for a LYFlexGrid from column captions split on '|', then binds
 * a DataTable to the grid. Bind calls AutoGenerateHeadColumn first. That method reads the column
 * definition from the grid's Tag, sizes the fixed header rows, writes each caption segment into
 * its rows, and records merged ranges, horizontal ones first and vertical ones second. Grid and
 * SourceTable must be set before Bind. HeaderDeep is computed during header generation and read by
 * the merge loops.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VELTALIX.Framework.Controls;
using System.Data;
using System.Drawing;
using C1.Win.C1FlexGrid;
using System.Windows.Forms;
namespace EVRILIO.UI.Common
{
    public class GridMulitHeadExtender
    {
        public DataTable SourceTable { get; set; }

        /// <summary>
        /// Number of fixed header rows, set to the least common multiple of the caption segment
        /// counts so that every caption divides the header evenly.
        /// </summary>
        private int HeaderDeep { get; set; }

        public LYFlexGrid Grid { get; set; }


        /// <summary>
        /// Copies the arguments into a list and delegates to the list overload.
        /// </summary>
        private int GetLeastCommonMultiple(params int[] nums)
        {
            List<int> lst = new List<int>();
            foreach (int num in nums)
            {
                lst.Add(num);
            }
            return GetLeastCommonMultiple(lst);
        }

        /// <summary>
        /// Tries each positive integer in turn and returns the first one divisible by every entry,
        /// so {2, 3} gives 6. With an empty list no test fails and the result is 1. Sorting changes
        /// the caller's list in place.
        /// </summary>
        private int GetLeastCommonMultiple(List<int> lst)
        {
            lst.Sort();

            for (int i = 1; i < int.MaxValue; i++)
            {
                bool find = true;
                foreach (int num in lst)
                {
                    find = find & (i % num == 0);
                }

                if (find)
                    return i;
            }

            return 0;
        }

        /// <summary>
        /// Moves r down while any merged range contains the cell (r, c), repeating until the cell
        /// is not covered, so the vertical merge starts below header cells that earlier ranges
        /// already cover; c is not changed.
        /// </summary>
        private  void CheckMergedRanges(ref int r, ref int c)
        {
            bool find = false;
            foreach (CellRange item in Grid.MergedRanges)
            {
                if (item.Contains(r, c))
                {
                    r = r + 1;
                    find = true;
                }
            }

            if (find)
                CheckMergedRanges(ref r, ref c);
        }

        /// <summary>
        /// Returns the largest entry by sorting the list in place and taking the last item; the
        /// caller only passes a non-empty list.
        /// </summary>
        public int GetMaxValue(List<int> lst)
        {
            lst.Sort();
            return lst[lst.Count - 1];
        }

        public void Bind()
        {
            // Header generation runs before the data source is assigned, so the fixed rows and
            // merged ranges exist before the data is bound.
            AutoGenerateHeadColumn();

            if (Grid.AutoAddRowNumber)
            {
                // Adds the ROWNO column and numbers it from 1 in row order only when it is absent,
                // so calling Bind again keeps the existing numbers.
                if (!SourceTable.Columns.Contains("ROWNO"))
                {
                    SourceTable.Columns.Add("ROWNO", typeof(long));
                    long i = 1;
                    foreach (DataRow row in SourceTable.Rows)
                    {
                        row["ROWNO"] = i++;
                    }
                }
            }

            // The data source is assigned inside the delegate passed to Grid.Binding, wrapped in a
            // new BindingSource over SourceTable.
            Grid.Binding(() =>
            {
                BindingSource binding = new BindingSource();
                binding.DataSource = SourceTable;
                Grid.DataSource = binding;
            });
        }

        /// <summary>
        /// 合并单元格内容一致的单元格
        /// </summary>
        /// <param name="Grid"></param>
        /// <param name="columnName"></param>
        private void MergeContentCells(LYFlexGrid Grid, string columnName)
        {
            Grid.Cols[columnName].AllowMerging = true;
            // Walks every row of the column. When the following rows hold the same text, the run
            // is extended and i is set so the loop resumes at the first different row; otherwise a
            // single-cell range is added.
            for (int i = 0; i < Grid.Rows.Count; i++)
            {
                int j = Grid.Cols[columnName].Index;
                Point p1 = new Point(i, j);
                Point p2 = new Point(i, j);

                if (i + 1 < Grid.Rows.Count)
                {
                    if (Grid.Rows[i][j].ToString() == Grid.Rows[i + 1][j].ToString())
                    {
                        p2 = new Point(i + 1, j);
                        for (int k = i + 1; k < Grid.Rows.Count; k++)
                        {
                            if (Grid.Rows[i][j].ToString() == Grid.Rows[k][j].ToString())
                            {
                                p2 = new Point(k, j);
                            }
                            else
                            {
                                i = k - 1;
                                break;
                            }
                        }
                    }
                }

                Grid.MergedRanges.Add(Grid.GetCellRange(p1.X, p1.Y, p2.X, p2.Y));
            }
        }

        /// <summary>
        /// 自动生成表头
        /// </summary>
        public void AutoGenerateHeadColumn()
        {
            Grid.AllowMerging = AllowMergingEnum.Custom;
            Grid.AllowSorting = AllowSortingEnum.None;

            Grid.Bind(null);

            // The Tag may hold a definition object directly or a string that is parsed into one.
            FlexGridColumnDefinition entity = this.Grid.Tag as FlexGridColumnDefinition;
            if (entity == null)
            {
                entity = FlexGridColumnDefinition.GetDefinitionFromTagString(this.Grid.Tag.ToString());
            }

            // Inserts a row-number column at position 0 unless a column with that caption already
            // exists.
            if (Grid.AutoAddRowNumber && !entity.Columns.Exists(x => x.Caption == "序号"))
            {
                entity.Columns.Insert(0, FlexGridColumn.NewRowNoCol());
            }

            //所有列的最大嵌套数
            List<int> headColCounts = new List<int>();
            foreach (FlexGridColumn item in entity.Columns)
            {
                FlexGridColumn col = item as FlexGridColumn;

                // Only captions with '|' after the first character count as nested, and empty
                // segments are dropped when counting.
                if (col.Caption.IndexOf('|') > 0)
                {
                    int count = col.Caption.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries).Length;
                    headColCounts.Add(count);
                }
            }

            //表头的最大行数
            HeaderDeep = GetLeastCommonMultiple(headColCounts);

            //表头的数量
            Grid.Rows.Fixed = HeaderDeep;

            for (int i = 0; i < HeaderDeep; i++)
            {
                Grid.Rows[i].AllowMerging = true;
                // Each header row copies the style of row 0.
                Grid.Rows[i].Style = Grid.Rows[0].Style;

                foreach (FlexGridColumn item in entity.Columns)
                {
                    //表头显示列
                    FlexGridColumn col = item as FlexGridColumn;
                    string[] captions = col.Caption.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

                    if (captions.Length > 1)
                    {
                        // Integer division maps header row i to a segment. With HeaderDeep 6 and
                        // three segments, each segment spans 2 rows, so rows 0–1 show the first,
                        // 2–3 the second and 4–5 the third. Captions with a single segment fill
                        // every header row.
                        string caption = captions[(int)Math.Ceiling((double)(i / (HeaderDeep / captions.Length)))];

                        Grid.Rows[i][col.Name] = caption;
                    }
                    else
                    {
                        Grid.Rows[i][col.Name] = col.Caption;
                    }
                }
            }

            // Clears earlier ranges so that repeated generation starts from an empty set.
            Grid.MergedRanges.Clear();

            //合并单元格横向单元格
            for (int i = 0; i < HeaderDeep; i++)
            {
                for (int j = 0; j < Grid.Cols.Count; j++)
                {
                    Point p1D1 = new Point(i, j);
                    Point p2D2 = new Point(i, j);

                    if (j + 1 < Grid.Cols.Count)
                    {
                        // Finds a run of equal text in adjacent columns of row i and moves j to
                        // the run's last column.
                        if (Grid.Rows[i][j].ToString() == Grid.Rows[i][j + 1].ToString())
                        {
                            p2D2 = new Point(i, j + 1);
                            for (int k = j + 1; k < Grid.Cols.Count; k++)
                            {
                                if (Grid.Rows[i][j].ToString() == Grid.Rows[i][k].ToString())
                                {
                                    p2D2 = new Point(i, k);
                                }
                                else
                                {
                                    j = k - 1;
                                    break;
                                }
                            }
                            j = p2D2.Y;
                        }
                    }

                    if (p1D1 != p2D2)
                    {
                        for (int k = 0; k < Grid.MergedRanges.Count; k++)
                        {
                            CellRange cr = Grid.MergedRanges[k];
                            // If the row above already has a range with the same text over the
                            // same columns, that range is removed and the new one starts from its
                            // top row, so the block grows downward as one range.
                            if (cr.DataDisplay == Grid.Rows[p1D1.X][p1D1.Y].ToString() && cr.c1 == p1D1.Y && cr.c2 == p2D2.Y)
                            {
                                p1D1.X = cr.r1;
                                p1D1.Y = cr.c1;
                                Grid.MergedRanges.Remove(cr);
                            }
                        }
                        Grid.MergedRanges.Add(Grid.GetCellRange(p1D1.X, p1D1.Y, p2D2.X, p2D2.Y));
                    }
                }
            }

            //合并纵向单元格
            for (int j = 0; j < Grid.Cols.Count; j++)
            {
                for (int i = 0; i < HeaderDeep; i++)
                {
                    // Skips rows already covered by a merged range; i and j are passed by
                    // reference, so the loop variable itself moves.
                    CheckMergedRanges(ref i, ref j);

                    Point p1 = new Point(i, j);
                    Point p2 = new Point(i, j);

                    if (i + 1 < HeaderDeep)
                    {
                        // Extends a run of equal text down the column, then sets i to the run's
                        // last row so the loop continues after it; cells without a match get a
                        // single-cell range.
                        if (Grid.Rows[i][j].ToString() == Grid.Rows[i + 1][j].ToString())
                        {
                            p2 = new Point(i + 1, j);
                            int mTemp = 0;
                            for (int k = i + 1; k < HeaderDeep; k++)
                            {
                                if (Grid.Rows[i][j].ToString() == Grid.Rows[k][j].ToString())
                                {
                                    p2 = new Point(k, j);
                                    mTemp = k;
                                }
                                else
                                {
                                    i = k - 1;
                                    break;
                                }
                            }
                            i = mTemp;
                        }
                    }

                    Grid.MergedRanges.Add(Grid.GetCellRange(p1.X, p1.Y, p2.X, p2.Y));
                }
            }

            //调整行高
            int maxRowHeight = (headColCounts.Count > 0 ? GetMaxValue(headColCounts) : 1) * 20 / HeaderDeep;
            // Height per row is the largest segment count times 20, divided by HeaderDeep. Counts
            // {2, 3} give HeaderDeep 6 and 3 * 20 / 6 = 10; with no nested captions the height is
            // 1 * 20 / 1 = 20.
            for (int i = 0; i < HeaderDeep; i++)
            {
                Grid.Rows[i].Height = maxRowHeight;
            }
        }
    }
}
