/*
 * Adds LYFlexGrid extension methods. One builds the multi-row header and binds a DataTable through
 * GridMulitHeadExtender; the other merges vertical runs of equal values in chosen data columns.
 */
using System;
using System.Linq;
using System.Drawing;
using VELTALIX.Framework.Controls;

namespace EVRILIO.UI.Common
{
    public static class LYFlexGridMulitHeadExtender
    {
        /// <summary>
        /// Creates a new extender on each call, so no state is shared between grids.
        /// </summary>
        public static void BindMulitHeader(this LYFlexGrid grid, System.Data.DataTable sourceTable)
        {
            new GridMulitHeadExtender() { Grid = grid, SourceTable = sourceTable }.Bind();
        }

        public static void MergeColumn(this LYFlexGrid Grid, params string[] colnames)
        {
            foreach (string colname in colnames)
            {
                int j = Grid.Cols[colname].Index;
                Grid.Cols[colname].AllowMerging = true;

                // Starts at the first row below the fixed header rows and leaves header merging to
                // the header builder.
                for (int i = Grid.Rows.Fixed; i < Grid.Rows.Count; i++)
                {
                    Point p1 = new Point(i, j);
                    Point p2 = p1;

                    if (i + 1 < Grid.Rows.Count)
                    {
                        // For values A, A, B, the first pass adds one range over the two A rows
                        // and sets i to the second A row. The next pass then handles B on its own
                        // with a single-cell range.
                        if (Grid.Rows[i][j].ToString() == Grid.Rows[i + 1][j].ToString())
                        {
                            p2 = new Point(i + 1, j);
                            int mTemp = 0;
                            for (int k = i + 1; k < Grid.Rows.Count; k++)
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
        }
    }
}
