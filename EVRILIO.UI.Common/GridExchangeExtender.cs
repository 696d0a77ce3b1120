/*
 * Turns a DataTable into a cross-tab for an LYFlexGrid. Each distinct combination of the Vertical
 * fields becomes a band of columns, each distinct combination of the Horizontal fields becomes a
 * row, and each cell holds a Compute aggregate of a Calculate field filtered to that row and band.
 * A Bind method first runs its header builder, which adds grid columns named "{first Vertical
 * field}_{group index}_{calc field}" and writes deeper levels into fixed rows. It then runs the
 * matching table builder, whose column names must equal those grid names and whose filters read
 * captions and header cells back from the grid. The third variants add SUM_{value}_{index}
 * subtotal columns, 小计 subtotal rows and a closing 合计 row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using System.Data;
using VELTALIX.Framework.Controls;


namespace EVRILIO.UI.Common
{
    /// <summary>
    /// 横列变化
    /// </summary>
    public class GridExchangeExtender
    {
        /// <summary>
        /// The table being pivoted. Distinct group and row keys are read from its DefaultView,
        /// while the Compute and Select calls run on the table itself.
        /// </summary>
        private DataTable sourceTable;//数据源
        /// <summary>
        /// Comma-separated column names whose distinct value combinations become column bands. The
        /// first name is the top header level and prefixes every data column name; later names fill
        /// the deeper fixed header rows in order.
        /// </summary>
        private string vertical;//要变成纵向的栏位
        /// <summary>
        /// Comma-separated column names whose distinct value combinations become the output rows.
        /// These columns lead the result table and each one adds an equality term to the filter of
        /// every cell in its row.
        /// </summary>
        private string horizontal;//要作为横栏位的栏位
        /// <summary>
        /// Comma-separated names of the value columns aggregated in each band; every band gets one
        /// column per name. ExchangeTable3_Feat passes the whole string to Sum and into the column
        /// name, so that path works with a single name.
        /// </summary>
        private string calculate;//计算值
        /// <summary>
        /// Comma-separated Horizontal fields. When one of them changes between consecutive output
        /// rows, the third variants insert a 小计 row for the previous value and append closing ones
        /// after the last row. Its entry count also sets the divisor in the grand-total step.
        /// </summary>
        private string horizontalSum;//横栏 横向合计
        /// <summary>
        /// Comma-separated Vertical fields. A change in one of them between consecutive groups adds
        /// a subtotal column for the previous group, and the last group always gets one per field;
        /// columns are named SUM_{value}_{group index}.
        /// </summary>
        private string verticalSum; //横栏 纵向合计
        /// <summary>
        /// Name of the row-total column. It serves both as the result table's column name and as
        /// the grid column's name and caption.
        /// </summary>
        private string sumByRow;//行和
        /// <summary>
        /// Target grid. Besides receiving the result, it is read back: GetFilterString and
        /// GetFilterString3 take level-0 values from column captions and deeper values from the
        /// fixed header rows.
        /// </summary>
        private LYFlexGrid grid;

        /// <summary>
        /// 是否在表头显示计算项
        /// </summary>
        public bool ShowCalcColName = false;

        /// <summary>
        /// 初始化GridExchangeExtender对象
        /// </summary>
        public GridExchangeExtender()
        {
        }

        /// <summary>
        /// 初始化GridExchangeExtender对象
        /// </summary>
        /// <param name="grid">LYFlexGrid控件</param>
        /// <param name="sourceTable">数据表</param>
        /// <param name="horizontal">要作为横栏位的栏位</param>
        /// <param name="vertical">要变成纵向的栏位</param>
        /// <param name="calculate">计算值</param>
        public GridExchangeExtender(LYFlexGrid grid, DataTable sourceTable, string horizontal, string vertical, string calculate)
        {
            // Values are stored through the properties. The parameterless constructor leaves every
            // list null, so Grid, SourceTable, Horizontal, Vertical and Calculate must be assigned
            // before any Bind call, since their values are split or dereferenced there.
            this.Grid = grid;
            this.SourceTable = sourceTable;
            this.Horizontal = horizontal;
            this.Vertical = vertical;
            this.Calculate = calculate;
        }

        /// <summary>
        /// 数据源
        /// </summary>
        public DataTable SourceTable
        {
            get
            {
                return sourceTable;
            }
            set
            {
                sourceTable = value;
            }
        }

        /// <summary>
        /// 总列头深度
        /// </summary>
        int HeaderDeep
        {
            get 
            {
                // Split keeps empty entries, so "REGION,KIND" gives 2 and a trailing comma would
                // count one more level. The count sets the number of fixed header rows and bounds
                // the level loops in the header builders and in GetFilterString and
                // GetFilterString3.
                return this.Vertical.Split(',').Length;
            }
        }

       

        /// <summary>
        /// 纵向栏位
        /// </summary>
        public string Vertical
        {
            get
            {
                return vertical;
            }
            set
            {
                vertical = value;
            }
        }

        /// <summary>
        /// 横栏栏位
        /// </summary>
        public string Horizontal
        {
            get
            {
                return horizontal;
            }
            set
            {
                horizontal = value;
            }
        }

        /// <summary>
        /// 计算值
        /// </summary>
        public string Calculate
        {
            get
            {
                return calculate;
            }
            set
            {
                calculate = value;
            }
        }

        /// <summary>
        /// 横栏 横向合计
        /// </summary>
        public string HorizontalSum
        {
            get
            {
                return horizontalSum;
            }
            set
            {
                horizontalSum = value;
            }
        }

        /// <summary>
        /// 横栏 纵向合计
        /// </summary>
        public string VerticalSum
        {
            get
            {
                return verticalSum;
            }
            set
            {
                verticalSum = value;
            }
        }

        /// <summary>
        /// 行和
        /// </summary>
        public string SumByRow
        {
            get
            {
                return sumByRow;
            }
            set
            {
                sumByRow = value;
            }
        }

        /// <summary>
        /// LYFlexGrid控件
        /// </summary>
        public LYFlexGrid Grid
        {
            get
            {
                return grid;
            }
            set
            {
                grid = value;
            }
        }

        /// <summary>
        /// 得到分组后的数据表
        /// </summary>
        /// <returns></returns>
        private DataTable GetGroupTable()
        {
            // An empty Vertical means there is nothing to group by. The source table itself is
            // returned rather than a distinct list.
            if (this.Vertical == "")
                return sourceTable;

            DataTable retTable = new DataTable("TABLE");
            DataTable resultTable = new DataTable("");
            // ToTable with distinct set to true keeps one row per unique combination of the
            // Vertical columns, in DefaultView order, with the columns in the order listed.
            // Whenever rows come back, Columns[0] is therefore the first Vertical field, which the
            // column-name builders depend on.
            retTable = sourceTable.DefaultView.ToTable("TABLE", true, this.Vertical.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
            string filterString = " 1=1";
            foreach (string item in this.Vertical.Split(','))
            {
                filterString += string.Format(" And {0} {1}", item, "IS NOT NULL");
                // Rows whose value for this field prints as empty are removed; this includes
                // DBNull, whose ToString gives "". The loop runs backwards so that removing a row
                // does not shift a row that is still to be checked.
                for (int i = retTable.Rows.Count - 1; i >= 0; i--)
                {
                    if (string.IsNullOrEmpty(retTable.Rows[i][item].ToString()))
                    {
                        retTable.Rows.Remove(retTable.Rows[i]);
                    }
                }
            }
            // After the removals every remaining row already passes the IS NOT NULL terms, so
            // Select returns the remaining rows. CopyToDataTable then builds a new table from
            // them.
            DataRow[] rows = retTable.Select(filterString);
            // CopyToDataTable throws on an empty array. When no group survives, the empty,
            // column-less table created above is returned instead, and loops over its rows do
            // nothing.
            if (rows != null && rows.Length > 0)
            {
                resultTable = rows.CopyToDataTable();
            }
            return resultTable;
        }

        /// <summary>
        /// 得到分组后的数据表
        /// </summary>
        /// <returns></returns>
        private DataTable GetGroupTable_Feat()
        {
            // Builds the same distinct, non-empty group list as GetGroupTable but returns the
            // ToTable result directly, so even an empty result keeps the Vertical columns.
            // ExchangeTable3_Feat and AutoGenerateHeadColumn3_Feat both use it, which keeps their
            // group indexes aligned.
            if (this.Vertical == "")
                return sourceTable;

            DataTable retTable = new DataTable("TABLE");
            retTable = sourceTable.DefaultView.ToTable("TABLE", true, this.Vertical.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
            string filterString = " 1=1";
            foreach (string item in this.Vertical.Split(','))
            {
                filterString += string.Format(" And {0} {1}", item, "IS NOT NULL");
                for (int i = retTable.Rows.Count - 1; i >= 0; i--)
                {
                    if (string.IsNullOrEmpty(retTable.Rows[i][item].ToString()))
                    {
                        retTable.Rows.Remove(retTable.Rows[i]);
                    }
                }
            }
            return retTable;
        }

        /// <summary>
        /// 取条件
        /// </summary>
        /// <param name="columnName"></param>
        /// <param name="CommonTable"></param>
        /// <param name="row"></param>
        /// <returns></returns>
        private string GetFilterString(string columnName, DataTable CommonTable = null, int row = 0)
        {
            //纵栏-行
            string filterString = "1=1 ";
            // Level 0 compares against the column's caption, which the header builders set to the
            // group's first Vertical value; level i compares against the grid's fixed row i in
            // that column. For Vertical "REGION,KIND", a column captioned North with A in row 1
            // yields "1=1  And REGION='North' And KIND='A'". The header must therefore be built
            // before any cell is computed.
            for (int i = 0; i < this.HeaderDeep; i++)
            {
                if (i == 0)
                    filterString += string.Format(" And {0}='{1}'", this.Vertical.Split(',')[i], Grid.Cols[columnName].Caption);
                else
                {
                    filterString += string.Format(" And {0}='{1}'", this.Vertical.Split(',')[i], Grid.Rows[i][columnName]);
                }
            }
            //横栏-列
            if (CommonTable != null)
            {
                // With no CommonTable only the band terms remain, so the sum spans the whole band
                // across all output rows; the single-row branch of each table builder uses it that
                // way.
                string item = string.Empty;
                // Horizontal is split without dropping empty entries, so every listed name must be
                // a column of CommonTable for the row lookup to succeed.
                foreach (var s in this.Horizontal.Split(','))
                {
                    item = s;
                    // Values are quoted as text, with any apostrophe doubled.
                    filterString += string.Format(" And {0}='{1}'", item, CommonTable.Rows[row][item].ToString().Replace("'", "''"));
                }
            }
            return filterString;
        }
        
        /// <summary>
        /// 取条件
        /// </summary>
        /// <param name="CommonTable"></param>
        /// <param name="row"></param>
        /// <returns></returns>
        private string GetFilterString2(DataTable CommonTable = null, int row = 0)
        {
            //纵栏-行
           string filterString = " SUMBYROW_FLAG = 'MARLOW'";
            //横栏-列
            if (CommonTable != null)
            {
                // The filter starts from a fixed equality on a SUMBYROW_FLAG column, so Compute
                // counts only source rows holding that literal and cannot evaluate the filter if
                // the source has no such column. No band terms are added, so the total spans all
                // groups.
                string item = string.Empty;
                foreach (var s in this.Horizontal.Split(','))
                {
                    item = s;
                    // One term per Horizontal field of the given row, quoted with apostrophes
                    // doubled as in GetFilterString.
                    filterString += string.Format(" And {0}='{1}'", item, CommonTable.Rows[row][item].ToString().Replace("'", "''"));
                }
            }
            return filterString;
        }

        /// <summary>
        /// 取横分类条件
        /// </summary>
        /// <param name="columnName"></param>
        /// <param name="CommonTable"></param>
        /// <param name="row"></param>
        /// <returns></returns>
        private string GetFilterString3(string columnName, string sumCol, DataTable CommonTable = null, int row = 0)
        {
            //纵栏-行
            string filterString = "1=1 ";
            // The band terms are built exactly as in GetFilterString, from the column caption and
            // the fixed header rows; only the row side below differs.
            for (int i = 0; i < this.HeaderDeep; i++)
            {
                if (i == 0)
                    filterString += string.Format(" And {0}='{1}'", this.Vertical.Split(',')[i], Grid.Cols[columnName].Caption);
                else
                {
                    filterString += string.Format(" And {0}='{1}'", this.Vertical.Split(',')[i], Grid.Rows[i][columnName]);
                }
            }
            //横栏-列
            if (CommonTable != null)
            {
                // Only the single subtotal field sumCol is matched, so the sum covers every output
                // row sharing that field's value, which is what a 小计 row needs. With sumCol DEPT
                // and value Sales this adds " And DEPT='Sales'" and ignores the other Horizontal
                // fields.
                filterString += string.Format(" And {0}='{1}'", sumCol, CommonTable.Rows[row][sumCol].ToString().Replace("'", "''"));
            }
            return filterString;
        }

        /// <summary>
        /// 取横统计
        /// </summary>
        /// <param name="row"></param>
        /// <param name="CommonTable"></param>
        /// <param name="row1"></param>
        /// <param name="sumColName"></param>
        /// <returns></returns>
        private string GetFilterString4(DataTable temp,int row, DataTable CommonTable, int row1, string sumColName)
        {
            string filterString = "1=1 ";
            if (!string.IsNullOrEmpty(this.VerticalSum))
            {
                // IndexOf finds sumColName by character position in the VerticalSum text, and
                // Substring keeps that name and every name listed after it. With VerticalSum
                // "REGION,KIND", KIND gives index 7 and just "KIND", while REGION gives index 0
                // and both names. A name that is not found gives -1, and Substring then throws
                // ArgumentOutOfRangeException.
                int index = this.VerticalSum.IndexOf(sumColName);
                string sumColumnNames = this.VerticalSum.Substring(index);
                if (temp != null)
                {
                    // Each kept field is matched to its value in row row of temp, the group table
                    // passed in, so the subtotal is limited to that group's values for those
                    // fields.
                    for (int j = 0; j < sumColumnNames.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Length; j++)
                    {
                        filterString += string.Format(" AND {0}='{1}'", sumColumnNames.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)[j], temp.Rows[row][sumColumnNames.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)[j]].ToString());
                    }
                }
            }
            //横栏-列
            if (CommonTable != null)
            {
                // Every Horizontal field is then matched to output row row1, so each subtotal cell
                // belongs to one output row.
                for (int i = 0; i < this.Horizontal.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Length; i++)
                {
                    filterString += string.Format(" And {0}='{1}'", Horizontal.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)[i], CommonTable.Rows[row1][Horizontal.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)[i]].ToString().Replace("'", "''"));
                }

            }
            return filterString;
        }

        /// <summary>
        /// 取纵统计
        /// </summary>
        /// <param name="row"></param>
        /// <param name="CommonTable"></param>
        /// <param name="row1"></param>
        /// <param name="sumcolName"></param>
        /// <param name="sumRowName"></param>
        /// <returns></returns>
        private string GetFilterString5(DataTable temp, int row, DataTable CommonTable, int row1, string sumcolName, string sumRowName)
        {
            string filterString = "1=1 ";
            //纵栏-列
            if (!string.IsNullOrEmpty(this.VerticalSum))
            {
                // The band terms are chosen the same way as in GetFilterString4, from sumcolName
                // onward, but they are only added when HorizontalSum is also set. With either list
                // empty the filter stays "1=1 " and Compute sums every source row.
                int index = this.VerticalSum.IndexOf(sumcolName);
                string sumColumnName = this.VerticalSum.Substring(index);
                //行
                if (!string.IsNullOrEmpty(this.HorizontalSum))
                {
                    // Row terms come from sumRowName onward in HorizontalSum instead of the full
                    // Horizontal list, giving the cell where a 小计 row meets a subtotal column. For
                    // HorizontalSum "AREA,DEPT", AREA keeps both names and DEPT keeps only DEPT.
                    int index2 = this.HorizontalSum.IndexOf(sumRowName);
                    string sumRowNameS = this.HorizontalSum.Substring(index2);
                    if (temp != null)
                    {
                        for (int j = 0; j < sumColumnName.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Length; j++)
                        {
                            filterString += string.Format(" AND {0}='{1}'", sumColumnName.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)[j], temp.Rows[row][sumColumnName.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)[j]].ToString());
                        }
                    }
                    if (CommonTable != null)
                    {
                        for (int i = 0; i < sumRowNameS.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Length; i++)
                        {
                            filterString += string.Format(" AND {0}='{1}'", sumRowNameS.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)[i], CommonTable.Rows[row1][sumRowNameS.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)[i]].ToString().Replace("'", "''"));
                        }
                    }
                }
            }
            return filterString;
        }

        /// <summary>
        /// 取条件
        /// </summary>
        /// <param name="CommonTable"></param>
        /// <param name="row"></param>
        /// <returns></returns>
        private string GetFilterString6(DataTable CommonTable = null, int row = 0)
        {
            // Matches every Horizontal field of the given row and no band, so the sum is the row's
            // total across all groups. With no CommonTable it stays " 1=1" and matches every
            // source row.
            string filterString = " 1=1";
            //横栏-列
            if (CommonTable != null)
            {
                string item = string.Empty;
                foreach (var s in this.Horizontal.Split(','))
                {
                    item = s;
                    filterString += string.Format(" And {0}='{1}'", item, CommonTable.Rows[row][item].ToString().Replace("'", "''"));
                }
            }
            return filterString;
        }

        /// <summary>
        /// 取条件
        /// </summary>
        /// <param name="CommonTable"></param>
        /// <param name="row"></param>
        /// <returns></returns>
        private string GetFilterString7(string sumRowName, DataTable CommonTable = null, int row = 0)
        {
            string filterString = " 1=1";
            //表头纵向合计
            if (!string.IsNullOrEmpty(this.HorizontalSum))
            {
                // Keeps sumRowName and the HorizontalSum names after it, as GetFilterString5 does,
                // but adds no band terms; it filters the SumByRow cell of a 小计 row. An empty
                // HorizontalSum or a null CommonTable leaves " 1=1".
                int index2 = this.HorizontalSum.IndexOf(sumRowName);
                string sumRowNameS = this.HorizontalSum.Substring(index2);
                //横栏-列
                if (CommonTable != null)
                {
                    string item = string.Empty;
                    foreach (var s in sumRowNameS.Split(','))
                    {
                        item = s;
                        filterString += string.Format(" And {0}='{1}'", item, CommonTable.Rows[row][item].ToString().Replace("'", "''"));
                    }
                }
            }
            return filterString;
        }

        /// <summary>
        /// 行列变化
        /// </summary>
        private DataTable ExchangeTable()
        {
            // Without Vertical fields the source table is handed back unchanged, and Bind then
            // binds it as it is.
            if (this.Vertical == "")
                return sourceTable;

            // Columns added by name alone default to the string type, so every cell of this table,
            // including the sums, is stored as text.
            DataTable newTable = new DataTable("TABLE");

            //把要作为横栏位的栏位转成列

            foreach (string item in this.Horizontal.Split(new char[]{','},StringSplitOptions.RemoveEmptyEntries))
            {
                newTable.Columns.Add(item);
            }
            //取需要转换成纵栏位的值的种类
            // Distinct values are read from DefaultView, so any sort or RowFilter set on the
            // source changes both the group order and the data that is counted.
            DataTable dtDistinctValues = GetGroupTable();

            //循环，产生于需要纵向变成横向的栏位数乘以计算项数目相应的栏位名字 采用vertical_columnvalue
            for (int i = 0; i < dtDistinctValues.Rows.Count; i++)
            {
                foreach (string item in this.Calculate.Split(','))
                {
                    // One column per group and calculation, named from the first Vertical field,
                    // the group's index and the calculation field. With three groups and Calculate
                    // "AMT,QTY" this adds REGION_0_AMT, REGION_0_QTY, REGION_1_AMT and so on
                    // through REGION_2_QTY, the names AutoGenerateHeadColumn gives the grid
                    // columns.
                    string columnName = string.Format("{0}_{1}_{2}", dtDistinctValues.Columns[0].ColumnName, i, item);
                    newTable.Columns.Add(columnName);//栏位名称
                }
            }
            if (!string.IsNullOrEmpty(this.Horizontal))
            {
                //开始对栏位的数据进行处理 对于横栏的数据做循环
                DataView dv1 = sourceTable.DefaultView;
                // Each distinct Horizontal combination in the DefaultView becomes one output row,
                // in view order; its key values are copied into the row's leading columns.
                DataTable dtDistinctValues1 = dv1.ToTable("TABLE", true, this.Horizontal.Split(','));
                for (int i = 0; i < dtDistinctValues1.Rows.Count; i++)
                {  //添加横栏维度数据到新栏位中
                    DataRow newRow = newTable.NewRow();
                    for (int j = 0; j < dtDistinctValues1.Columns.Count; j++)
                    {
                        newRow[dtDistinctValues1.Columns[j].ColumnName] = dtDistinctValues1.Rows[i][dtDistinctValues1.Columns[j].ColumnName];
                    }

                    for (int j = 0; j < dtDistinctValues.Rows.Count; j++)
                    {//对需要计算的值循环 rowindex={横栏维度}-{纵栏维度}-{计算项}
                        foreach (string item in this.Calculate.Split(','))
                        {
                            // The column name comes back from the grid lookup rather than from
                            // newTable, so the grid header must already contain the column.
                            // GetFilterString then reads that column's caption and header cells to
                            // build the band terms.
                            string colName = this.Grid.Cols[string.Format("{0}_{1}_{2}", dtDistinctValues.Columns[0].ColumnName, j, item)].Name;
                            object value = null;
                            // A text value column cannot be summed, so it takes the Max of the
                            // matching rows; any other type is summed. A cell with no matching
                            // source row receives DBNull from Compute.
                            if (sourceTable.Columns[item].DataType == typeof(string))
                            {
                                value = sourceTable.Compute(string.Format("Max({0})", item), this.GetFilterString(colName, dtDistinctValues1, i));
                            }
                            else
                            {
                                value = sourceTable.Compute(string.Format("Sum({0})", item), this.GetFilterString(colName, dtDistinctValues1, i));
                            }
                            newRow[colName] = value;
                        }
                    }
                    newTable.Rows.Add(newRow);
                }
            }
            else
            {
                //由于表头深度为1,故直接显示全部数据
                DataRow newRow = newTable.NewRow();
                // Without Horizontal fields a single row holds each band's total over the whole
                // source. This branch always uses Sum, even for text value columns.
                for (int j = 0; j < dtDistinctValues.Rows.Count; j++)
                {//对需要计算的值循环 rowindex={横栏维度}-{纵栏维度}-{计算项}
                    foreach (string item in this.Calculate.Split(','))
                    {
                        string colName = this.Grid.Cols[string.Format("{0}_{1}_{2}", dtDistinctValues.Columns[0].ColumnName, j, item)].Name;
                        object value = sourceTable.Compute(string.Format("Sum({0})", item), this.GetFilterString(colName, null, 0));
                        newRow[colName] = value;
                    }
                }
                newTable.Rows.Add(newRow);
            }
            
            return newTable;
        }

        /// <summary>
        /// 行列变化（带行合计）
        /// </summary>
        private DataTable ExchangeTable2()
        {
            if (this.Vertical == "")
                return sourceTable;

            DataTable newTable = new DataTable("TABLE");

            //把要作为横栏位的栏位转成列

            foreach (string item in this.Horizontal.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                newTable.Columns.Add(item);
            }
            // The row-total column sits right after the key columns. Both branches below write it
            // without checking SumByRow, so Bind2 needs SumByRow set.
            if (!string.IsNullOrEmpty(this.SumByRow))
            {
                newTable.Columns.Add(this.SumByRow);
            }
            //取需要转换成纵栏位的值的种类
            DataTable dtDistinctValues = GetGroupTable();


            //循环，产生于需要纵向变成横向的栏位数乘以计算项数目相应的栏位名字 采用vertical_columnvalue
            for (int i = 0; i < dtDistinctValues.Rows.Count; i++)
            {
                foreach (string item in this.Calculate.Split(','))
                {
                    string columnName = string.Format("{0}_{1}_{2}", dtDistinctValues.Columns[0].ColumnName, i, item);
                    newTable.Columns.Add(columnName);//栏位名称
                }
            }

            if (!string.IsNullOrEmpty(this.Horizontal))
            {
                //开始对栏位的数据进行处理 对于横栏的数据做循环
                DataView dv1 = sourceTable.DefaultView;
                DataTable dtDistinctValues1 = dv1.ToTable("TABLE", true, this.Horizontal.Split(','));
                for (int i = 0; i < dtDistinctValues1.Rows.Count; i++)
                {  //添加横栏维度数据到新栏位中
                    DataRow newRow = newTable.NewRow();
                    for (int j = 0; j < dtDistinctValues1.Columns.Count; j++)
                    {
                        newRow[dtDistinctValues1.Columns[j].ColumnName] = dtDistinctValues1.Rows[i][dtDistinctValues1.Columns[j].ColumnName];
                    }

                    for (int j = 0; j < dtDistinctValues.Rows.Count; j++)
                    {//对需要计算的值循环 rowindex={横栏维度}-{纵栏维度}-{计算项}
                        foreach (string item in this.Calculate.Split(','))
                        {
                            string colName = this.Grid.Cols[string.Format("{0}_{1}_{2}", dtDistinctValues.Columns[0].ColumnName, j, item)].Name;
                            // Band values are always summed here; unlike ExchangeTable there is no
                            // Max branch for text columns.
                            object value = sourceTable.Compute(string.Format("Sum({0})", item), this.GetFilterString(colName, dtDistinctValues1, i));
                            newRow[colName] = value;
                            // The row total is recomputed for every group and calculation and
                            // overwritten each time. The stored value is therefore the last
                            // Calculate item's sum over the source rows that pass GetFilterString2
                            // for this output row.
                            newRow[this.SumByRow] = sourceTable.Compute(string.Format("Sum({0})", item), this.GetFilterString2(dtDistinctValues1, i));
                        }
                    }
                    newTable.Rows.Add(newRow);
                }
            }
            else
            {
                //由于表头深度为1,故直接显示全部数据
                DataRow newRow = newTable.NewRow();
                for (int j = 0; j < dtDistinctValues.Rows.Count; j++)
                {//对需要计算的值循环 rowindex={横栏维度}-{纵栏维度}-{计算项}
                    foreach (string item in this.Calculate.Split(','))
                    {
                        string colName = this.Grid.Cols[string.Format("{0}_{1}_{2}", dtDistinctValues.Columns[0].ColumnName, j, item)].Name;
                        object value = sourceTable.Compute(string.Format("Sum({0})", item), this.GetFilterString(colName, null, 0));
                        newRow[colName] = value;
                        // Same overwrite pattern as above but with no row terms, so the single
                        // row's total covers every flagged source row.
                        newRow[this.SumByRow] = sourceTable.Compute(string.Format("Sum({0})", item), this.GetFilterString2(null, 0));
                    }
                }
                newTable.Rows.Add(newRow);
            }
            return newTable;
        }

        /// <summary>
        /// 行列变化（不带行合计）
        /// </summary>
        private DataTable ExchangeTable3_Feat()
        {
            if (this.Vertical == "")
                return sourceTable;

            // Set once any 小计 row is added. It ends true whenever both Horizontal and
            // HorizontalSum are set and at least one output row exists, because the closing 小计
            // rows are always appended; otherwise the grand total is the plain column sum.
            bool isLoop = false;
            #region 创建表
  
            DataTable newTable = new DataTable("TABLE");
            //把要作为横栏位的栏位转成列
            foreach (string item in this.Horizontal.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                newTable.Columns.Add(item);
            }
            if (!string.IsNullOrEmpty(this.SumByRow))
            {
                newTable.Columns.Add(this.SumByRow);
                // Decimal typing, here and on every band and subtotal column, lets the grand-total
                // step Sum the columns numerically; only the Horizontal key columns remain text.
                newTable.Columns[newTable.Columns.Count - 1].DataType = typeof(decimal);
            }
            //取需要转换成纵栏位的值的种类
            DataTable dtDistinctValues = GetGroupTable_Feat();
            List<int> needsumColumnIndex = new List<int>();
            //循环，产生于需要纵向变成横向的栏位数乘以计算项数目相应的栏位名字 采用vertical_columnvalue
            for (int i = 0; i < dtDistinctValues.Rows.Count; i++)
            {
                for (int n = 0; n < this.Calculate.Split(new char[] {','}, StringSplitOptions.RemoveEmptyEntries).Length; n++ )
                {
                    // Before the last calculation column of group i, one subtotal column is added
                    // for each VerticalSum field whose value differs from group i-1. It closes
                    // group i-1 and carries that group's value and index. With one calculation
                    // AMT, VerticalSum REGION and groups (North,A), (North,B), (South,A), the
                    // order is REGION_0_AMT, REGION_1_AMT, SUM_North_1, REGION_2_AMT, SUM_South_2.
                    if (i > 0 && n == this.Calculate.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Length - 1)
                    {
                        if (!string.IsNullOrEmpty(this.VerticalSum))
                        {
                            foreach (string itemNameSum in this.VerticalSum.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))//纵栏位的变化方向
                            {
                                string itemSum = itemNameSum;
                                if (dtDistinctValues.Rows[i][itemSum].ToString() != dtDistinctValues.Rows[i - 1][itemSum].ToString())
                                {
                                    string columnNameSum = string.Format("{0}_{1}_{2}", "SUM", dtDistinctValues.Rows[i - 1][itemSum].ToString(), i-1);
                                    newTable.Columns.Add(columnNameSum);//栏位名称
                                    newTable.Columns[newTable.Columns.Count - 1].DataType = typeof(decimal);
                                    needsumColumnIndex.Add(newTable.Columns.Count - 1);
                                }
                            }
                        }
                    }
                    string columnName = string.Format("{0}_{1}_{2}", dtDistinctValues.Columns[0].ColumnName, i, this.Calculate.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)[n]);
                    newTable.Columns.Add(columnName);//栏位名称
                    newTable.Columns[newTable.Columns.Count - 1].DataType = typeof(decimal);
                
                  
                    // After the final group's last calculation column, every VerticalSum field
                    // gets a closing subtotal column whether or not its value changed, so the last
                    // group is always closed.
                    if (i == dtDistinctValues.Rows.Count - 1 && n == this.Calculate.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Length - 1)
                    {
                        if (!string.IsNullOrEmpty(this.VerticalSum))
                        {
                            foreach (string itemNameSum in this.VerticalSum.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))//纵栏位的变化方向
                            {
                                string itemSum = itemNameSum;
                                string columnNameSum = string.Format("{0}_{1}_{2}", "SUM", dtDistinctValues.Rows[i][itemSum].ToString(), i);
                                newTable.Columns.Add(columnNameSum);//栏位名称
                                newTable.Columns[newTable.Columns.Count - 1].DataType = typeof(decimal);
                                needsumColumnIndex.Add(newTable.Columns.Count - 1);
                            }
                        }
                    }
                }
            }
            #endregion
            
            #region 插入数据
            if (!string.IsNullOrEmpty(this.Horizontal))
            {
                //开始对栏位的数据进行处理 对于横栏的数据做循环
                DataView dv1 = sourceTable.DefaultView;
                DataTable dtDistinctValues1 = dv1.ToTable("TABLE", true, this.Horizontal.Split(','));
                for (int i = 0; i < dtDistinctValues1.Rows.Count; i++)
                {  //添加横栏维度数据到新栏位中
                    DataRow newRow = newTable.NewRow();
                    // filterStr selects this output row's source records, with one term per
                    // non-empty Horizontal value. An empty value adds no term, so such a row
                    // matches records with any value in that field.
                    string filterStr = " 1 = 1 ";
                    string str2 = dtDistinctValues.Columns[0].ColumnName;
                    for (int j = 0; j < dtDistinctValues1.Columns.Count; j++)
                    {
                        newRow[dtDistinctValues1.Columns[j].ColumnName] = dtDistinctValues1.Rows[i][dtDistinctValues1.Columns[j].ColumnName];
                        //通过小计统计时的条件
                        if (!string.IsNullOrEmpty(dtDistinctValues1.Rows[i][dtDistinctValues1.Columns[j].ColumnName].ToString()))
                        filterStr += "AND " + dtDistinctValues1.Columns[j].ColumnName + "='" + dtDistinctValues1.Rows[i][dtDistinctValues1.Columns[j].ColumnName].ToString().Replace("'", "''") + "' ";
                    }
                    // The matching records are copied once, so the later Compute calls for this
                    // row scan only them. CopyToDataTable throws if Select finds no record.
                    DataTable temp = sourceTable.Select(filterStr).CopyToDataTable();

                    List<string> sumColumnNames = null;
                    #region 获取分开行合计的列名
                        if (!string.IsNullOrEmpty(VerticalSum))
                        {
                            sumColumnNames = this.VerticalSum.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                        }
                    #endregion
                    
                    for (int j = 0; j < dtDistinctValues.Rows.Count; j++)
                    {//对需要计算的值循环 rowindex={横栏维度}-{纵栏维度}-{计算项}
                            // The whole Calculate string is used as one field name, both in the
                            // column name and in Sum. With Calculate "AMT" and group 1 this is
                            // REGION_1_AMT and Sum(AMT).
                            var calcolumnName = string.Format("{0}_{1}_{2}", str2, j, this.Calculate);
                            //小计值
                            string filter = filterStr;
                            // Each non-empty group value adds a trimmed equality term. Nothing is
                            // read from the grid here; the band values come straight from the
                            // group table.
                            for (int n = 0; n < dtDistinctValues.Columns.Count; ++n)
                            {
                                if (!string.IsNullOrEmpty(dtDistinctValues.Rows[j][n].ToString().Trim()))
                                {
                                    filter += " AND " + dtDistinctValues.Columns[n].ColumnName + "='" + dtDistinctValues.Rows[j][n].ToString().Trim() + "' ";
                                }
                            }
                            var value = temp.Compute(string.Format("Sum({0})", this.Calculate), filter);
                            newRow[calcolumnName] = value;
                            if (!string.IsNullOrEmpty(this.SumByRow))
                            {
                                // The row total sums all of this row's records regardless of
                                // group. It is rewritten with the same value on every group pass.
                                newRow[this.SumByRow] = temp.Compute(string.Format("Sum({0})", this.Calculate), filterStr);
                            }
                    }
                    // Fills the subtotal columns created in the column pass: a change of a
                    // VerticalSum field between groups m-1 and m closes group m-1, and the last
                    // group is always closed.
                    for (int m = 0; m < dtDistinctValues.Rows.Count; m++)
                    {
                        if (m > 0)
                        {
                            if (!string.IsNullOrEmpty(this.VerticalSum))
                            {
                                foreach (string itemNameSum in sumColumnNames)//纵栏位的变化方向
                                {
                                    string itemSum = itemNameSum;
                                    if (dtDistinctValues.Rows[m][itemSum].ToString() != dtDistinctValues.Rows[m - 1][itemSum].ToString())
                                    {
                                        var sumcolumnName = string.Format("{0}_{1}_{2}", "SUM", dtDistinctValues.Rows[m - 1][itemSum].ToString(), m - 1);
                                        // The subtotal filter adds only the one VerticalSum field.
                                        // With VerticalSum REGION, the SUM_North_1 cell sums every
                                        // record of this row whose REGION is North.
                                        var sumfilter = filterStr + " AND " + itemSum + " = '" + dtDistinctValues.Rows[m - 1][itemSum].ToString() + "' ";
                                        var sumvalue = temp.Compute(string.Format("Sum({0})", this.Calculate), sumfilter);
                                        newRow[sumcolumnName] = sumvalue;
                                    }
                                }
                            }
                        }
                        if (m == dtDistinctValues.Rows.Count - 1)
                        {
                            if (!string.IsNullOrEmpty(this.VerticalSum))
                            {
                                foreach (string itemNameSum in sumColumnNames)//纵栏位的变化方向
                                {
                                    string itemSum = itemNameSum;
                                    var sumcolumnName = string.Format("{0}_{1}_{2}", "SUM", dtDistinctValues.Rows[m][itemSum].ToString(), m);
                                    var sumfilter = filterStr + " AND " + itemSum + " = '" + dtDistinctValues.Rows[m][itemSum].ToString() + "' ";
                                    var sumvalue = temp.Compute(string.Format("Sum({0})", this.Calculate), sumfilter);
                                    newRow[sumcolumnName] = sumvalue;
                                }
                            }
                        }
                    }
                    // From the second row on, a change of a HorizontalSum field inserts a 小计 row
                    // for the previous value. It is added before the current row, so it follows
                    // the rows it summarises. With HorizontalSum AREA and rows (East,x), (East,y),
                    // (West,z), reaching (West,z) inserts the East 小计 row ahead of it.
                    if (i > 0)
                    {
                        //从第二行开始，把横向的值相同的行进行合计
                        if (!string.IsNullOrEmpty(this.HorizontalSum))
                        {
                            List<string> columnNames = this.HorizontalSum.Split(new char[]{','},StringSplitOptions.RemoveEmptyEntries).ToList();
                            foreach (var item in columnNames)
                            {
                                if (dtDistinctValues1.Rows[i][item].ToString() != dtDistinctValues1.Rows[i - 1][item].ToString())
                                {
                                    DataRow horizontalRow = newTable.NewRow();
                                    string horizontalFilter = " 1=1 ";
                                    horizontalFilter += " AND " + item + "='" + dtDistinctValues1.Rows[i - 1][item].ToString().Trim().Replace("'", "''") + "' ";
                                    // tempTable holds every source record that has the previous
                                    // value in this one field, across all other Horizontal values.
                                    // CopyToDataTable throws if none match.
                                    DataTable tempTable = sourceTable.Select(horizontalFilter).CopyToDataTable();
                                    for (int j = 0; j < dtDistinctValues.Rows.Count; j++)
                                    {
                                        var calcolumnName = string.Format("{0}_{1}_{2}", str2, j, this.Calculate);
                                        string filter = horizontalFilter;
                                        // Key columns: the subtotal field keeps its previous value
                                        // and every other Horizontal column shows 小计. This runs
                                        // once per group and rewrites the same values each time.
                                        for (int m = 0; m < dtDistinctValues1.Columns.Count; m++)
                                        {
                                            if (dtDistinctValues1.Columns[m].ColumnName == item)
                                            {
                                                horizontalRow[dtDistinctValues1.Columns[m].ColumnName] = dtDistinctValues1.Rows[i - 1][item];
                                            }
                                            else
                                            {
                                                horizontalRow[dtDistinctValues1.Columns[m].ColumnName] = "小计";
                                            }
                                        }
                                        for (int n = 0; n < dtDistinctValues.Columns.Count; ++n)
                                        {
                                            if (!string.IsNullOrEmpty(dtDistinctValues.Rows[j][n].ToString().Trim()))
                                            {
                                                filter += " AND " + dtDistinctValues.Columns[n].ColumnName + "='" + dtDistinctValues.Rows[j][n].ToString().Trim() + "' ";
                                            }
                                        }
                                        // Sums the field's records for group j, using the same
                                        // trimmed, non-empty group terms as the detail cells.
                                        var value = tempTable.Compute(string.Format("Sum({0})", this.Calculate), filter);
                                        horizontalRow[calcolumnName] = value;
                                    }
                                    for (int m = 0; m < dtDistinctValues.Rows.Count; m++)
                                    {
                                        if (m > 0)
                                        {
                                            if (!string.IsNullOrEmpty(this.VerticalSum))
                                            {
                                                foreach (string itemNameSum in sumColumnNames)//纵栏位的变化方向
                                                {
                                                    string itemSum = itemNameSum;
                                                    if (dtDistinctValues.Rows[m][itemSum].ToString() != dtDistinctValues.Rows[m - 1][itemSum].ToString())
                                                    {
                                                        var sumcolumnName = string.Format("{0}_{1}_{2}", "SUM", dtDistinctValues.Rows[m - 1][itemSum].ToString(), m - 1);
                                                        // Subtotal-column cells of the 小计 row combine the
                                                        // subtotal field's filter with the one VerticalSum
                                                        // field, as for the detail rows.
                                                        var sumfilter = horizontalFilter + " AND " + itemSum + " = '" + dtDistinctValues.Rows[m - 1][itemSum].ToString() + "' ";
                                                        var sumvalue = tempTable.Compute(string.Format("Sum({0})", this.Calculate), sumfilter);
                                                        horizontalRow[sumcolumnName] = sumvalue;
                                                    }
                                                }
                                            }
                                        }
                                        if (m == dtDistinctValues.Rows.Count - 1)
                                        {
                                            if (!string.IsNullOrEmpty(this.VerticalSum))
                                            {
                                                foreach (string itemNameSum in sumColumnNames)//纵栏位的变化方向
                                                {
                                                    string itemSum = itemNameSum;
                                                    var sumcolumnName = string.Format("{0}_{1}_{2}", "SUM", dtDistinctValues.Rows[m][itemSum].ToString(), m);
                                                    var sumfilter = horizontalFilter + " AND " + itemSum + " = '" + dtDistinctValues.Rows[m][itemSum].ToString() + "' ";
                                                    var sumvalue = tempTable.Compute(string.Format("Sum({0})", this.Calculate), sumfilter);
                                                    horizontalRow[sumcolumnName] = sumvalue;
                                                }
                                            }
                                        }
                                    }
                                    // The 小计 row's total matches the subtotal field and any
                                    // HorizontalSum names after it, read from the previous output
                                    // row, and is summed over tempTable.
                                    horizontalRow[this.SumByRow] = tempTable.Compute(string.Format("Sum({0})", this.Calculate), GetFilterString7(item, dtDistinctValues1, i-1));
                                    // This records that subtotal rows exist, which makes the
                                    // grand-total step divide its sums by the subtotal levels.
                                    isLoop = true;
                                    newTable.Rows.Add(horizontalRow);
                                }
                            }
                        }
                    }
                    newTable.Rows.Add(newRow);
                    // After the last output row, one closing 小计 row per HorizontalSum field is
                    // appended, covering that field's last value.
                    if (i == dtDistinctValues1.Rows.Count - 1)
                    {
                        if (!string.IsNullOrEmpty(this.HorizontalSum))
                        {
                            //把横行合计
                            List<string> columnNames = this.HorizontalSum.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                            foreach (var item in columnNames)
                            {
                                DataRow horizontalRow = newTable.NewRow();
                                for (int j = 0; j < dtDistinctValues.Rows.Count; j++)
                                {//对需要计算的值循环 rowindex={横栏维度}-{纵栏维度}-{计算项}
                                    foreach (string v in this.Calculate.Split(','))
                                    {
                                        // This block looks up column names in the grid and filters
                                        // sourceTable through the shared builders. The grid header
                                        // levels must therefore hold the group values for
                                        // GetFilterString3 to match.
                                        var calcolumnName = Grid.Cols[string.Format("{0}_{1}_{2}", str2, j, v)].Name;
                                        for (int m = 0; m < dtDistinctValues1.Columns.Count; m++)
                                        {
                                            if (dtDistinctValues1.Columns[m].ColumnName == item)
                                            {
                                                horizontalRow[dtDistinctValues1.Columns[m].ColumnName] = dtDistinctValues1.Rows[i][item];
                                            }
                                            else
                                            {
                                                horizontalRow[dtDistinctValues1.Columns[m].ColumnName] = "小计";
                                            }
                                        }
                                        // GetFilterString3 matches the band through the grid
                                        // header and only this one subtotal field's value in the
                                        // last output row.
                                        var value = sourceTable.Compute(string.Format("Sum({0})", v), GetFilterString3(calcolumnName,item,dtDistinctValues1, i));
                                        horizontalRow[calcolumnName] = value;
                                        for (int m = 0; m < dtDistinctValues.Rows.Count; m++)
                                        {
                                            if (m > 0)
                                            {
                                                if (!string.IsNullOrEmpty(this.VerticalSum))
                                                {
                                                    foreach (string itemNameSum in this.VerticalSum.Split(new char[] { ','}, StringSplitOptions.RemoveEmptyEntries))//纵栏位的变化方向
                                                    {
                                                        string itemSum = itemNameSum;
                                                        if (dtDistinctValues.Rows[m][itemSum].ToString() != dtDistinctValues.Rows[m - 1][itemSum].ToString())
                                                        {
                                                            var sumcolumnName = string.Format("{0}_{1}_{2}", "SUM", dtDistinctValues.Rows[m - 1][itemSum].ToString(), m - 1);
                                                            // GetFilterString5 joins the VerticalSum field
                                                            // onward with the HorizontalSum field onward, giving
                                                            // the cell where the closing 小计 row meets a subtotal
                                                            // column.
                                                            var sumvalue = sourceTable.Compute(string.Format("Sum({0})", v), GetFilterString5(dtDistinctValues, m - 1,dtDistinctValues1, i, itemSum,item));
                                                            horizontalRow[sumcolumnName] = sumvalue;
                                                        }
                                                    }
                                                }
                                            }
                                            if (m == dtDistinctValues.Rows.Count - 1)
                                            {
                                                if (!string.IsNullOrEmpty(this.VerticalSum))
                                                {
                                                    foreach (string itemNameSum in this.VerticalSum.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))//纵栏位的变化方向
                                                    {
                                                        string itemSum = itemNameSum;
                                                        var sumcolumnName = string.Format("{0}_{1}_{2}", "SUM", dtDistinctValues.Rows[m][itemSum].ToString(), m);
                                                        var sumvalue = sourceTable.Compute(string.Format("Sum({0})", v), GetFilterString5(dtDistinctValues, m, dtDistinctValues1, i, itemSum,item));
                                                        horizontalRow[sumcolumnName] = sumvalue;
                                                    }
                                                }
                                            }
                                        }
                                        // Rewritten for each group and calculation, so the last
                                        // Calculate item's sum remains.
                                        horizontalRow[this.SumByRow] = sourceTable.Compute(string.Format("Sum({0})", v), GetFilterString7(item,dtDistinctValues1, i));
                                    }
                                }
                                isLoop = true;
                                newTable.Rows.Add(horizontalRow);
                            }
                        }
                    }        
                    #endregion
                }
            }
            else
            {
                //由于表头深度为1,故直接显示全部数据
                DataRow newRow = newTable.NewRow();
                for (int j = 0; j < dtDistinctValues.Rows.Count; j++)
                {//对需要计算的值循环 rowindex={横栏维度}-{纵栏维度}-{计算项}
                    foreach (string item in this.Calculate.Split(','))
                    {
                        string colName = this.Grid.Cols[string.Format("{0}_{1}_{2}", dtDistinctValues.Columns[0].ColumnName, j, item)].Name;
                        object value = sourceTable.Compute(string.Format("Sum({0})", item), this.GetFilterString(colName, null, 0));
                        newRow[colName] = value;
                        newRow[this.SumByRow] = sourceTable.Compute(string.Format("Sum({0})", item), this.GetFilterString2(null, 0));

                    }
                }
                newTable.Rows.Add(newRow);
            }
            //总计
            DataRow sumRow = newTable.NewRow();
            // The grand-total row shows 合计 in every key column. Each later column is summed over
            // all rows already in the table, 小计 rows included.
            foreach (var item in this.Horizontal.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                sumRow[item] = "合计";
            }
            // Starting at the first column after the Horizontal keys covers SumByRow when present,
            // then every band and subtotal column.
            for (var j = this.Horizontal.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Length; j < newTable.Columns.Count; j++)//纵栏位的变化方向
            {
                
                // Brackets let Compute accept column names containing spaces or other characters
                // an expression would otherwise split on; the empty filter sums every row.
                object sumvalue = newTable.Compute(string.Format("Sum([{0}])", newTable.Columns[j].ColumnName), "");
                // A column with no non-null value gives DBNull from Compute, and its cell in the
                // total row is left empty.
                if (sumvalue != null && sumvalue != DBNull.Value)
                {
                    // Example with HorizontalSum "AREA", where each AREA value's rows are adjacent
                    // and the detail rows of a column sum to 100: the 小计 rows also sum to 100, so
                    // the column sum is 200 and the stored total is 200 / (1 + 1) = 100.
                    decimal totalValue = Convert.ToDecimal(sumvalue);
                    if (isLoop)
                    {
                        // When any subtotal row was added, each HorizontalSum level repeats the
                        // data once more, so the column total over all rows is divided by the
                        // number of levels plus one before it is stored.
                        totalValue = totalValue / (this.HorizontalSum.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Length + 1);
                    }
                    sumRow[newTable.Columns[j].ColumnName] = totalValue;
                }
            }    
            newTable.Rows.Add(sumRow);
            return newTable;
        }

        /// <summary>
        /// 行列变化（不带行合计）
        /// </summary>
        private DataTable ExchangeTable3()
        {
            if (this.Vertical == "")
                return sourceTable;

            // Becomes true once a 小计 row is added; the grand-total step then divides by the
            // HorizontalSum entry count plus one.
            bool isLoop = false;
            #region 创建表

            DataTable newTable = new DataTable("TABLE");
            //把要作为横栏位的栏位转成列
            foreach (string item in this.Horizontal.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                newTable.Columns.Add(item);
            }
            // SumByRow is placed right after the Horizontal keys and before all band columns, and
            // it is decimal so the grand total can sum it.
            if (!string.IsNullOrEmpty(this.SumByRow))
            {
                newTable.Columns.Add(this.SumByRow);
                newTable.Columns[newTable.Columns.Count - 1].DataType = typeof(decimal);
            }
            //取需要转换成纵栏位的值的种类
            DataTable dtDistinctValues = GetGroupTable();
            List<int> needsumColumnIndex = new List<int>();
            //循环，产生于需要纵向变成横向的栏位数乘以计算项数目相应的栏位名字 采用vertical_columnvalue
            for (int i = 0; i < dtDistinctValues.Rows.Count; i++)
            {
                for (int n = 0; n < this.Calculate.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Length; n++)
                {
                    // Subtotal columns are placed exactly where AutoGenerateHeadColumn3 inserted
                    // the matching grid columns, and under the same SUM_{value}_{index} names, so
                    // each cell finds its grid column.
                    if (i > 0 && n == this.Calculate.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Length - 1)
                    {
                        if (!string.IsNullOrEmpty(this.VerticalSum))
                        {
                            foreach (string itemNameSum in this.VerticalSum.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))//纵栏位的变化方向
                            {
                                string itemSum = itemNameSum;
                                if (dtDistinctValues.Rows[i][itemSum].ToString() != dtDistinctValues.Rows[i - 1][itemSum].ToString())
                                {
                                    string columnNameSum = string.Format("{0}_{1}_{2}", "SUM", dtDistinctValues.Rows[i - 1][itemSum].ToString(), i - 1);
                                    newTable.Columns.Add(columnNameSum);//栏位名称
                                    newTable.Columns[newTable.Columns.Count - 1].DataType = typeof(decimal);
                                    needsumColumnIndex.Add(newTable.Columns.Count - 1);
                                }
                            }
                        }
                    }
                    string columnName = string.Format("{0}_{1}_{2}", dtDistinctValues.Columns[0].ColumnName, i, this.Calculate.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)[n]);
                    newTable.Columns.Add(columnName);//栏位名称
                    newTable.Columns[newTable.Columns.Count - 1].DataType = typeof(decimal);


                    if (i == dtDistinctValues.Rows.Count - 1 && n == this.Calculate.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Length - 1)
                    {
                        if (!string.IsNullOrEmpty(this.VerticalSum))
                        {
                            foreach (string itemNameSum in this.VerticalSum.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))//纵栏位的变化方向
                            {
                                string itemSum = itemNameSum;
                                string columnNameSum = string.Format("{0}_{1}_{2}", "SUM", dtDistinctValues.Rows[i][itemSum].ToString(), i);
                                newTable.Columns.Add(columnNameSum);//栏位名称
                                newTable.Columns[newTable.Columns.Count - 1].DataType = typeof(decimal);
                                needsumColumnIndex.Add(newTable.Columns.Count - 1);
                            }
                        }
                    }
                }
            }
            #endregion

            #region 插入数据
            if (!string.IsNullOrEmpty(this.Horizontal))
            {
                //开始对栏位的数据进行处理 对于横栏的数据做循环
                DataView dv1 = sourceTable.DefaultView;
                // Output rows follow the distinct Horizontal combinations of the DefaultView, in
                // view order.
                DataTable dtDistinctValues1 = dv1.ToTable("TABLE", true, this.Horizontal.Split(','));
                for (int i = 0; i < dtDistinctValues1.Rows.Count; i++)
                {  //添加横栏维度数据到新栏位中
                    DataRow newRow = newTable.NewRow();
                    for (int j = 0; j < dtDistinctValues1.Columns.Count; j++)
                    {
                        newRow[dtDistinctValues1.Columns[j].ColumnName] = dtDistinctValues1.Rows[i][dtDistinctValues1.Columns[j].ColumnName];
                    }
                    for (int j = 0; j < dtDistinctValues.Rows.Count; j++)
                    {//对需要计算的值循环 rowindex={横栏维度}-{纵栏维度}-{计算项}
                        foreach (string item in this.Calculate.Split(','))
                        {
                            // The column name comes through the grid, which must already carry the
                            // column built by AutoGenerateHeadColumn3.
                            var calcolumnName = Grid.Cols[string.Format("{0}_{1}_{2}", dtDistinctValues.Columns[0].ColumnName, j, item)].Name;
                            //小计值
                            var value = sourceTable.Compute(string.Format("Sum({0})", item), this.GetFilterString(calcolumnName, dtDistinctValues1, i));
                            newRow[calcolumnName] = value;
                            if (!string.IsNullOrEmpty(this.SumByRow))
                            {
                                // Row total via GetFilterString6: all of this row's Horizontal
                                // terms and no band terms. It is overwritten on each pass, so the
                                // last Calculate item's sum stays.
                                newRow[this.SumByRow] = sourceTable.Compute(string.Format("Sum({0})", item), this.GetFilterString6(dtDistinctValues1, i));

                            }
                            // The subtotal loop sits inside the group and calculation loops, so
                            // every subtotal cell is recomputed on each pass and finally holds the
                            // sum for the last Calculate item.
                            for (int m = 0; m < dtDistinctValues.Rows.Count; m++)
                            {
                                if (m > 0)
                                {
                                    if (!string.IsNullOrEmpty(this.VerticalSum))
                                    {
                                        foreach (string itemNameSum in this.VerticalSum.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))//纵栏位的变化方向
                                        {
                                            string itemSum = itemNameSum;
                                            if (dtDistinctValues.Rows[m][itemSum].ToString() != dtDistinctValues.Rows[m - 1][itemSum].ToString())
                                            {
                                                var sumcolumnName = string.Format("{0}_{1}_{2}", "SUM", dtDistinctValues.Rows[m - 1][itemSum].ToString(), m - 1);
                                                // GetFilterString4 matches the changed VerticalSum
                                                // field and the names after it, using group m-1's
                                                // values, plus all Horizontal fields of this row.
                                                var sumvalue = sourceTable.Compute(string.Format("Sum({0})", item), GetFilterString4(dtDistinctValues,m-1,dtDistinctValues1, i, itemSum));
                                                newRow[sumcolumnName] = sumvalue;
                                            }
                                        }
                                    }
                                }
                                if (m == dtDistinctValues.Rows.Count - 1)
                                {
                                    if (!string.IsNullOrEmpty(this.VerticalSum))
                                    {
                                        foreach (string itemNameSum in this.VerticalSum.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))//纵栏位的变化方向
                                        {
                                            string itemSum = itemNameSum;
                                            var sumcolumnName = string.Format("{0}_{1}_{2}", "SUM", dtDistinctValues.Rows[m][itemSum].ToString(), m);
                                            var sumvalue = sourceTable.Compute(string.Format("Sum({0})", item), GetFilterString4(dtDistinctValues,m,dtDistinctValues1, i, itemSum));
                                            newRow[sumcolumnName] = sumvalue;
                                        }
                                    }
                                }
                            }
                           
                        }
                    }
                    // From the second row on, a change of any HorizontalSum field between rows i-1
                    // and i inserts a 小计 row for row i-1's value before row i is added.
                    if(i > 0)
                    {
                        //从第二行开始，把横向的值相同的行进行合计
                        if (!string.IsNullOrEmpty(this.HorizontalSum))
                        {
                            List<string> columnNames = this.HorizontalSum.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                            foreach (var item in columnNames)
                            {
                                if (dtDistinctValues1.Rows[i][item].ToString() != dtDistinctValues1.Rows[i - 1][item].ToString())
                                {
                                    DataRow horizontalRow = newTable.NewRow();
                                    for (int j = 0; j < dtDistinctValues.Rows.Count; j++)
                                    {//对需要计算的值循环 rowindex={横栏维度}-{纵栏维度}-{计算项}
                                        foreach (string item3 in this.Calculate.Split(','))
                                        {
                                            // Each subtotal cell is keyed by the grid's column
                                            // name for group j and calculation item3, as in the
                                            // detail rows.
                                            var calcolumnName = Grid.Cols[string.Format("{0}_{1}_{2}", dtDistinctValues.Columns[0].ColumnName, j, item3)].Name;
                                            //小计值
                                            for (int m = 0; m < dtDistinctValues1.Columns.Count; m++)
                                            {
                                                if (dtDistinctValues1.Columns[m].ColumnName == item)
                                                {
                                                    horizontalRow[dtDistinctValues1.Columns[m].ColumnName] = dtDistinctValues1.Rows[i - 1][item];
                                                }
                                                else
                                                {
                                                    horizontalRow[dtDistinctValues1.Columns[m].ColumnName] = "小计";
                                                }
                                            }
                                            // Filtered through GetFilterString3 with row i-1: the
                                            // band from the grid header plus only this subtotal
                                            // field's previous value.
                                            var value = sourceTable.Compute(string.Format("Sum({0})", item3), GetFilterString3(calcolumnName, item, dtDistinctValues1, i-1));
                                            horizontalRow[calcolumnName] = value;
                                            for (int m = 0; m < dtDistinctValues.Rows.Count; m++)
                                            {
                                                if (m > 0)
                                                {
                                                    if (!string.IsNullOrEmpty(this.VerticalSum))
                                                    {
                                                        foreach (string itemNameSum in this.VerticalSum.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))//纵栏位的变化方向
                                                        {
                                                            string itemSum = itemNameSum;
                                                            if (dtDistinctValues.Rows[m][itemSum].ToString() != dtDistinctValues.Rows[m - 1][itemSum].ToString())
                                                            {
                                                                var sumcolumnName = string.Format("{0}_{1}_{2}", "SUM", dtDistinctValues.Rows[m - 1][itemSum].ToString(), m - 1);
                                                                // GetFilterString5 joins the subtotal column's
                                                                // fields and the subtotal row's fields, taken from
                                                                // group m-1 and output row i-1.
                                                                var sumvalue = sourceTable.Compute(string.Format("Sum({0})", item3), GetFilterString5(dtDistinctValues, m - 1, dtDistinctValues1, i-1, itemSum, item));
                                                                horizontalRow[sumcolumnName] = sumvalue;
                                                            }
                                                        }
                                                    }
                                                }
                                                if (m == dtDistinctValues.Rows.Count - 1)
                                                {
                                                    if (!string.IsNullOrEmpty(this.VerticalSum))
                                                    {
                                                        foreach (string itemNameSum in this.VerticalSum.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))//纵栏位的变化方向
                                                        {
                                                            string itemSum = itemNameSum;
                                                            var sumcolumnName = string.Format("{0}_{1}_{2}", "SUM", dtDistinctValues.Rows[m][itemSum].ToString(), m);
                                                            var sumvalue = sourceTable.Compute(string.Format("Sum({0})", item3), GetFilterString5(dtDistinctValues, m, dtDistinctValues1, i-1, itemSum, item));
                                                            horizontalRow[sumcolumnName] = sumvalue;
                                                        }
                                                    }
                                                }
                                            }
                                            // GetFilterString7 keeps this field and the
                                            // HorizontalSum names after it; the last calculation's
                                            // sum remains.
                                            horizontalRow[this.SumByRow] = sourceTable.Compute(string.Format("Sum({0})", item3), GetFilterString7(item, dtDistinctValues1, i-1));
                                        }
                                    }
                                    isLoop = true;
                                    newTable.Rows.Add(horizontalRow);
                                }
                            }
                        }
                    }
                    newTable.Rows.Add(newRow);
                    // Closing 小计 rows for the last output row are appended after it, one per
                    // HorizontalSum field and built from row i.
                    if (i == dtDistinctValues1.Rows.Count - 1)
                    {
                        if (!string.IsNullOrEmpty(this.HorizontalSum))
                        {
                            //把横行合计
                            List<string> columnNames = this.HorizontalSum.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                            foreach (var item in columnNames)
                            {
                                DataRow horizontalRow = newTable.NewRow();
                                for (int j = 0; j < dtDistinctValues.Rows.Count; j++)
                                {//对需要计算的值循环 rowindex={横栏维度}-{纵栏维度}-{计算项}
                                    foreach (string v in this.Calculate.Split(','))
                                    {
                                        var calcolumnName = Grid.Cols[string.Format("{0}_{1}_{2}", dtDistinctValues.Columns[0].ColumnName, j, v)].Name;
                                        for (int m = 0; m < dtDistinctValues1.Columns.Count; m++)
                                        {
                                            if (dtDistinctValues1.Columns[m].ColumnName == item)
                                            {
                                                horizontalRow[dtDistinctValues1.Columns[m].ColumnName] = dtDistinctValues1.Rows[i][item];
                                            }
                                            else
                                            {
                                                horizontalRow[dtDistinctValues1.Columns[m].ColumnName] = "小计";
                                            }
                                        }
                                        // Uses the current, last output row, so the closing
                                        // subtotal covers that row's value of the field.
                                        var value = sourceTable.Compute(string.Format("Sum({0})", v), GetFilterString3(calcolumnName, item, dtDistinctValues1, i));
                                        horizontalRow[calcolumnName] = value;
                                        for (int m = 0; m < dtDistinctValues.Rows.Count; m++)
                                        {
                                            if (m > 0)
                                            {
                                                if (!string.IsNullOrEmpty(this.VerticalSum))
                                                {
                                                    foreach (string itemNameSum in this.VerticalSum.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))//纵栏位的变化方向
                                                    {
                                                        string itemSum = itemNameSum;
                                                        if (dtDistinctValues.Rows[m][itemSum].ToString() != dtDistinctValues.Rows[m - 1][itemSum].ToString())
                                                        {
                                                            var sumcolumnName = string.Format("{0}_{1}_{2}", "SUM", dtDistinctValues.Rows[m - 1][itemSum].ToString(), m - 1);
                                                            var sumvalue = sourceTable.Compute(string.Format("Sum({0})", v), GetFilterString5(dtDistinctValues, m - 1, dtDistinctValues1, i, itemSum, item));
                                                            horizontalRow[sumcolumnName] = sumvalue;
                                                        }
                                                    }
                                                }
                                            }
                                            if (m == dtDistinctValues.Rows.Count - 1)
                                            {
                                                if (!string.IsNullOrEmpty(this.VerticalSum))
                                                {
                                                    foreach (string itemNameSum in this.VerticalSum.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))//纵栏位的变化方向
                                                    {
                                                        string itemSum = itemNameSum;
                                                        var sumcolumnName = string.Format("{0}_{1}_{2}", "SUM", dtDistinctValues.Rows[m][itemSum].ToString(), m);
                                                        var sumvalue = sourceTable.Compute(string.Format("Sum({0})", v), GetFilterString5(dtDistinctValues, m, dtDistinctValues1, i, itemSum, item));
                                                        horizontalRow[sumcolumnName] = sumvalue;
                                                    }
                                                }
                                            }
                                        }
                                        horizontalRow[this.SumByRow] = sourceTable.Compute(string.Format("Sum({0})", v), GetFilterString7(item, dtDistinctValues1, i));
                                    }
                                }
                                isLoop = true;
                                newTable.Rows.Add(horizontalRow);
                            }
                        }
                    }
                    #endregion
                }
            }
            else
            {
                //由于表头深度为1,故直接显示全部数据
                DataRow newRow = newTable.NewRow();
                // With no Horizontal fields a single row holds each band's total, and SumByRow
                // comes from GetFilterString2 with no row terms.
                for (int j = 0; j < dtDistinctValues.Rows.Count; j++)
                {//对需要计算的值循环 rowindex={横栏维度}-{纵栏维度}-{计算项}
                    foreach (string item in this.Calculate.Split(','))
                    {
                        string colName = this.Grid.Cols[string.Format("{0}_{1}_{2}", dtDistinctValues.Columns[0].ColumnName, j, item)].Name;
                        object value = sourceTable.Compute(string.Format("Sum({0})", item), this.GetFilterString(colName, null, 0));
                        newRow[colName] = value;
                        newRow[this.SumByRow] = sourceTable.Compute(string.Format("Sum({0})", item), this.GetFilterString2(null, 0));

                    }
                }
                newTable.Rows.Add(newRow);
            }
            //总计
            DataRow sumRow = newTable.NewRow();
            foreach (var item in this.Horizontal.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                sumRow[item] = "合计";
            }
            // Same grand-total rule as in ExchangeTable3_Feat: sum every non-key column over all
            // rows, then divide when 小计 rows exist. With HorizontalSum "AREA,DEPT" the divisor is
            // 3.
            for (var j = this.Horizontal.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Length; j < newTable.Columns.Count; j++)//纵栏位的变化方向
            {

                object sumvalue = newTable.Compute(string.Format("Sum([{0}])", newTable.Columns[j].ColumnName), "");
                if (sumvalue != null && sumvalue != DBNull.Value)
                {
                    decimal totalValue = Convert.ToDecimal(sumvalue);
                    if (isLoop)
                    {
                        // When any subtotal row was added, each HorizontalSum level repeats the
                        // data once more, so the column total over all rows is divided by the
                        // number of levels plus one before it is stored.
                        totalValue = totalValue / (this.HorizontalSum.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Length + 1);
                    }
                    sumRow[newTable.Columns[j].ColumnName] = totalValue;
                }
            }    
            newTable.Rows.Add(sumRow);
            return newTable;
        }

        /// <summary>
        /// 绑定行列变化后的值
        /// </summary>
        public void Bind()
        {
            //生成标题列
            AutoGenerateHeadColumn();
            //生成数据
            DataTable DT = ExchangeTable();
            // The header is built first because ExchangeTable looks up grid columns and reads the
            // captions and header cells just created. Row numbers start at 1 and are added only
            // when the grid asks for them and the table lacks ROWNO. With an empty Vertical the
            // source table itself is returned, so this adds the column to the caller's table.
            if (this.Grid.AutoAddRowNumber)
            {
                if (!DT.Columns.Contains("ROWNO"))
                {
                    DT.Columns.Add("ROWNO", typeof(Int64));
                    Int64 i = 1;
                    foreach (DataRow dr in DT.Rows)
                    {
                        dr["ROWNO"] = i++;
                    }
                }
            }
            // Binding is handed to BindingExtension.Binding as an action; each call wraps the
            // table in a new BindingSource.
            BindingExtension.Binding(this.Grid, () =>
                {
                    BindingSource bs = new BindingSource();
                    bs.DataSource = DT;
                    this.Grid.DataSource = bs;
                });
        }

        /// <summary>
        /// 绑定行列变化后的值（包含行合计）
        /// </summary>
        public void Bind2()
        {
            //生成标题列
            AutoGenerateHeadColumn();
            //生成数据
            DataTable DT = ExchangeTable2();
            // Same sequence as Bind, but with ExchangeTable2, which adds the SumByRow column. The
            // header builder used here creates no grid column for SumByRow.
            if (this.Grid.AutoAddRowNumber)
            {
                if (!DT.Columns.Contains("ROWNO"))
                {
                    DT.Columns.Add("ROWNO", typeof(Int64));
                    Int64 i = 1;
                    foreach (DataRow dr in DT.Rows)
                    {
                        dr["ROWNO"] = i++;
                    }
                }
            }
            BindingExtension.Binding(this.Grid, () =>
            {
                BindingSource bs = new BindingSource();
                bs.DataSource = DT;
                this.Grid.DataSource = bs;
            });
        }


        /// <summary>
        /// 绑定行列变化后的值（不包含行合计）
        /// </summary>
        public void Bind3()
        {
            //生成标题列
            AutoGenerateHeadColumn3();
            //生成数据
            DataTable DT = ExchangeTable3();
            // Pairs AutoGenerateHeadColumn3 with ExchangeTable3. Both create the subtotal columns
            // in the same order and under the same names, so table columns line up with grid
            // columns. Row numbers also count the 小计 and 合计 rows.
            if (this.Grid.AutoAddRowNumber)
            {
                if (!DT.Columns.Contains("ROWNO"))
                {
                    DT.Columns.Add("ROWNO", typeof(Int64));
                    Int64 i = 1;
                    foreach (DataRow dr in DT.Rows)
                    {
                        dr["ROWNO"] = i++;
                    }
                }
            }
            BindingExtension.Binding(this.Grid, () =>
            {
                BindingSource bs = new BindingSource();
                bs.DataSource = DT;
                this.Grid.DataSource = bs;
            });
        }


        /// <summary>
        /// 绑定行列变化后的值（不包含行合计）
        /// </summary>
        public void Bind3_Feat()
        {
            //生成标题列
            AutoGenerateHeadColumn3_Feat();
            //生成数据
            DataTable DT = ExchangeTable3_Feat();
            // Pairs the _Feat header and table builders. Both read GetGroupTable_Feat, so their
            // group indexes and subtotal names agree.
            if (this.Grid.AutoAddRowNumber)
            {
                if (!DT.Columns.Contains("ROWNO"))
                {
                    DT.Columns.Add("ROWNO", typeof(Int64));
                    Int64 i = 1;
                    foreach (DataRow dr in DT.Rows)
                    {
                        dr["ROWNO"] = i++;
                    }
                }
            }
            BindingExtension.Binding(this.Grid, () =>
            {
                BindingSource bs = new BindingSource();
                bs.DataSource = DT;
                this.Grid.DataSource = bs;
            });
        }

        /// <summary>
        /// 生成标题
        /// </summary>
        public void AutoGenerateHeadColumn()
        {
            Grid.AllowMerging = AllowMergingEnum.RestrictRows;
            Grid.AllowSorting = AllowSortingEnum.None;
            // One fixed row per Vertical level, plus one more for calculation names when
            // ShowCalcColName is set.
            if (ShowCalcColName)
            {
                Grid.Rows.Fixed = HeaderDeep + 1;
            }
            else
            {
                Grid.Rows.Fixed = HeaderDeep;
            }
            // All column names are collected first and the columns are then removed by name, which
            // keeps the removals out of the loop walking Grid.Cols.
            string str = string.Empty;
            foreach (C1.Win.C1FlexGrid.Column item in Grid.Cols)
            {
                str += item.Name + ",";
            }
            foreach (var item in str.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                Grid.Cols.Remove(item);
            }

            // With no Vertical fields the grid is left without columns and nothing else is built.
            if (this.Vertical == "")
                return;

            Grid.Bind(null as DataTable);

            // Columns named after a Vertical or Calculate field are removed here; those fields
            // appear only through the pivot columns added below.
            foreach (var item in this.Vertical.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (Grid.Cols.Contains(item))
                    Grid.Cols.Remove(item);
            }
            foreach (var item in this.Calculate.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (Grid.Cols.Contains(item))//栏位的变化方向
                    Grid.Cols.Remove(item);
            }

            // The remaining columns allow merging, so their text, repeated in each header row, can
            // join vertically.
            for (int i = 0; i < Grid.Cols.Count; i++)
            {
                Grid.Cols[i].AllowMerging = true;
            }

            for (int i = 0; i < this.HeaderDeep; i++)
            {
                Grid.Rows[i].AllowMerging = true;
                // Each header row takes row 0's style, and the remaining columns copy their row-0
                // text into row i, so equal cells stack across levels.
                Grid.Rows[i].Style = Grid.Rows[0].Style;
                for (int j = 0; j < Grid.Cols.Count; j++)
                {
                    Grid.Rows[i][j] = Grid.Rows[0][j];
                    if (ShowCalcColName)
                    {
                        Grid.Rows[i + 1][j] = Grid.Rows[0][j];
                    }
                }
                // The group list is rebuilt at every level; each level walks the same groups in
                // the same order, so column names agree between levels.
                DataTable dtDistinctValues = GetGroupTable();
                for (int j = 0; j < dtDistinctValues.Rows.Count; j++)
                {
                    string colName = this.Vertical.Split(',')[i];
                    foreach (string calculate in this.Calculate.Split(','))
                    {
                        // Level 0 creates the column, with the group's first Vertical value as
                        // caption and the name ExchangeTable looks up. Deeper levels write their
                        // value into fixed row i of that column. Groups (North,A), (North,B) with
                        // Calculate AMT give REGION_0_AMT and REGION_1_AMT, both captioned North,
                        // with A and B in row 1.
                        if (i == 0)
                        {
                            C1.Win.C1FlexGrid.Column dataColumn = Grid.Cols.Add();
                            dataColumn.Caption = dtDistinctValues.Rows[j][colName].ToString();
                            dataColumn.Name = string.Format("{0}_{1}_{2}", colName, j, calculate);
                            dataColumn.Width = 80;
                            dataColumn.TextAlign = TextAlignEnum.CenterCenter;
                            dataColumn.Visible = true;
                        }
                        else
                        {
                            //非第一层数据
                            string columnName = string.Format("{0}_{1}_{2}", this.Vertical.Split(',')[0], j, calculate);
                            Grid.Rows[i][columnName] = dtDistinctValues.Rows[j][colName].ToString();
                        }
                        // Row i+1 gets the calculation name. For every level but the last, the
                        // next level overwrites it, so only row HeaderDeep keeps the names.
                        if (ShowCalcColName)
                        {
                            //下一行显示计算项
                            string calculateColumnName = string.Format("{0}_{1}_{2}", this.Vertical.Split(',')[0], j, calculate);
                            Grid.Rows[i + 1][calculateColumnName] = calculate;
                        }

                    }
                }
            }
            if (ShowCalcColName)
            {
                //当表头深度大于1时，第二行显示计算项
                Grid.Rows[HeaderDeep].AllowMerging = true;
                Grid.Rows[HeaderDeep].Style = Grid.Rows[0].Style;
            }
        }

        /// <summary>
        /// 生成标题
        /// </summary>
        public void AutoGenerateHeadColumn3_Feat()
        {
            // With Custom merging, only the ranges added to MergedRanges below are merged.
            Grid.AllowMerging = AllowMergingEnum.Custom;
            Grid.AllowSorting = AllowSortingEnum.None;
            // Exactly one fixed row per Vertical level; this variant has no calculation-name row.
            Grid.Rows.Fixed = HeaderDeep;
            string str = string.Empty;
            foreach (C1.Win.C1FlexGrid.Column item in Grid.Cols)
            {
                str += item.Name + ",";
            }
            foreach (var item in str.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                Grid.Cols.Remove(item);
            }

            if (this.Vertical == "")
                return;

            Grid.Bind(null as DataTable);
            foreach (var item in this.Vertical.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (Grid.Cols.Contains(item))
                    Grid.Cols.Remove(item);
            }
            foreach (var item in this.Calculate.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (Grid.Cols.Contains(item))//栏位的变化方向
                    Grid.Cols.Remove(item);
            }

            for (int i = 0; i < Grid.Cols.Count; i++)
            {
                Grid.Cols[i].AllowMerging = true;
            }
            List<int> needsumColumnIndex = new List<int>();

            // Built from GetGroupTable_Feat, the list ExchangeTable3_Feat also uses, so group
            // indexes match.
            DataTable dtDistinctValues = GetGroupTable_Feat();

            for (int j = 0; j < this.HeaderDeep; j++)
            {
                Grid.Rows[j].AllowMerging = true;
                Grid.Rows[j].Style = Grid.Rows[0].Style;
                for (int i = 0; i < Grid.Cols.Count; i++)
                {
                    Grid.Rows[j][i] = Grid.Rows[0][i];
                }
                for (int i = 0; i < dtDistinctValues.Rows.Count; i++)
                {
                    string colName = this.Vertical.Split(',')[j];
                    for (int n = 0; n < this.Calculate.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Length; n++)
                    {
                        if (j == 0)
                        {
                            if (i > 0 && n == this.Calculate.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Length - 1)
                            {
                                if (!string.IsNullOrEmpty(this.VerticalSum))
                                {
                                    foreach (string itemNameSum in this.VerticalSum.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))//纵栏位的变化方向
                                    {
                                        string itemSum = itemNameSum;
                                        // A VerticalSum field that changes from group i-1 to i
                                        // appends a subtotal column before group i's last
                                        // calculation column, named like the matching table
                                        // column. Its caption is 小计 when IndexOf places the field
                                        // at position 0 of the Vertical text; otherwise it is the
                                        // previous group's level-0 value.
                                        if (dtDistinctValues.Rows[i][itemSum].ToString() != dtDistinctValues.Rows[i - 1][itemSum].ToString())
                                        {
                                            C1.Win.C1FlexGrid.Column dataColumnSum = Grid.Cols.Insert(Grid.Cols.Count);
                                            dataColumnSum.Name = string.Format("{0}_{1}_{2}", "SUM", dtDistinctValues.Rows[i - 1][itemSum].ToString(), i - 1);
                                            //每次添加一个新柱子的小计
                                            int headindex = this.Vertical.IndexOf(itemSum);
                                            if (headindex == 0)
                                            {
                                                dataColumnSum.Caption = ("小计");
                                            }
                                            else
                                            {
                                                dataColumnSum.Caption = (dtDistinctValues.Rows[i - 1][colName].ToString());
                                            }
                                            dataColumnSum.Width = 60;
                                            dataColumnSum.Visible = true;
                                            dataColumnSum.AllowEditing = false;
                                            dataColumnSum.TextAlign = TextAlignEnum.CenterCenter;
                                            // needsumColumnIndex records each subtotal column's
                                            // grid index for filling the deeper header rows below.
                                            needsumColumnIndex.Add(Grid.Cols.Count - 1);
                                        }
                                    }
                                }
                            }
                            C1.Win.C1FlexGrid.Column dataColumn = Grid.Cols.Add();
                            dataColumn.Caption = dtDistinctValues.Rows[i][colName].ToString();
                            dataColumn.Name = string.Format("{0}_{1}_{2}", colName, i, this.Calculate.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)[n]);
                            dataColumn.Width = 120;
                            dataColumn.TextAlign = TextAlignEnum.CenterCenter;
                            dataColumn.Visible = true;
                            dataColumn.AllowEditing = false;

                            // The last group always gets one closing subtotal column per
                            // VerticalSum field. Here an IndexOf result of 0 or 1 gives the
                            // caption 小计.
                            if (i == dtDistinctValues.Rows.Count - 1 && n == this.Calculate.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Length - 1)
                            {
                                if (!string.IsNullOrEmpty(this.VerticalSum))
                                {
                                    foreach (string itemNameSum in this.VerticalSum.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))//纵栏位的变化方向
                                    {
                                        string itemSum = itemNameSum;
                                        C1.Win.C1FlexGrid.Column dataColumnSum = Grid.Cols.Insert(Grid.Cols.Count);
                                        dataColumnSum.Name = string.Format("{0}_{1}_{2}", "SUM", dtDistinctValues.Rows[i][itemSum].ToString(), i);
                                        //每次添加一个新柱子的小计
                                        int headindex = this.Vertical.IndexOf(itemSum);
                                        if (headindex == 0 || headindex == 1)
                                        {
                                            dataColumnSum.Caption = ("小计");
                                        }
                                        else
                                        {
                                            dataColumnSum.Caption = (dtDistinctValues.Rows[i][colName].ToString());
                                        }
                                        dataColumnSum.Width = 60;
                                        dataColumnSum.Visible = true;
                                        dataColumnSum.TextAlign = TextAlignEnum.CenterCenter;
                                        dataColumnSum.AllowEditing = false;
                                        needsumColumnIndex.Add(Grid.Cols.Count - 1);
                                    }
                                }
                            }
                        }
                        else
                        {
                            //非第一层数据
                            string columnName = string.Format("{0}_{1}_{2}", this.Vertical.Split(',')[0], i, this.Calculate.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)[n]);
                            // Deeper levels only write text into fixed row j of the column level 0
                            // created for group i and calculation n.
                            Grid.Rows[j][columnName] = dtDistinctValues.Rows[i][colName].ToString();
                        }

                    }
                }
                // In deeper rows a subtotal cell first copies the text of the column to its left,
                // so it can join that merge. In row 1, a subtotal column directly after another
                // subtotal column shows 小计 instead.
                if (j > 0)
                {
                    for (int m = 0; m < needsumColumnIndex.Count; m++)
                    {
                        int index = needsumColumnIndex[m];
                        Grid.Rows[j][index] = Grid.Rows[j][index - 1];
                        if (j == 1)
                        {
                            if (m > 0 && needsumColumnIndex[m] - needsumColumnIndex[m - 1] == 1)
                            {
                                Grid.Rows[j][index] = "小计";
                            }
                        }
                    }
                }
                // From row 2 down every subtotal cell reads 小计, replacing the copy made above.
                if (j > 1)
                {
                    foreach (var item in needsumColumnIndex)
                    {
                        int index = item;
                        Grid.Rows[j][index] = ("小计");
                    }
                }
                // The SumByRow column is created once at level 0, at the far right. Deeper rows
                // repeat its name so the vertical pass joins it into one tall cell.
                if (j == 0)
                {
                    C1.Win.C1FlexGrid.Column dataColumnSum = Grid.Cols.Add();
                    dataColumnSum.Caption = (SumByRow);
                    dataColumnSum.Name = SumByRow;
                    dataColumnSum.Width = 80;
                    dataColumnSum.TextAlign = TextAlignEnum.CenterCenter;
                    dataColumnSum.Visible = true;
                    dataColumnSum.AllowEditing = false;
                }
                else
                {
                    Grid.Rows[j][SumByRow] = (SumByRow);
                }
            }
            // Horizontal pass: in each header row, runs of adjacent cells with equal text become
            // one range. A run matching an existing range's text and column span is joined to it,
            // stretching up to that range's first row. North over columns 3 and 4 in rows 0 and 1
            // becomes a single range covering rows 0 to 1 and columns 3 to 4.
            Grid.MergedRanges.Clear();
            for (int i = 0; i < HeaderDeep; i++)//行的合并
            {
                for (int j = 0; j < Grid.Cols.Count; j++)
                {
                    // Points are used as (row, column): X holds the row and Y the column.
                    Point start = new Point(i, j);
                    Point end = new Point(i, j);
                    if (j + 1 < Grid.Cols.Count)
                    {
                        // The run is extended while the text matches; j then jumps to the run's
                        // last column, so the loop resumes at the next differing cell.
                        if (Grid.Rows[i][j].ToString() == Grid.Rows[i][j + 1].ToString())
                        {
                            end = new Point(i, j + 1);
                            for (int n = j + 1; n < Grid.Cols.Count; n++)
                            {
                                if (Grid.Rows[i][j].ToString() == Grid.Rows[i][n].ToString())
                                {
                                    end = new Point(i, n);
                                }
                                else
                                {
                                    j = n - 1;
                                    break;
                                }
                            }
                            j = end.Y;
                        }
                    }
                    if (start != end)
                    {
                        for (int n = 0; n < Grid.MergedRanges.Count; n++)
                        {
                            CellRange crt = Grid.MergedRanges[n];
                            //只有行名跟header在同一列上且开始和结束编辑索引一致时才合并，否则取消为标题合并
                            if (crt.DataDisplay == Grid.Rows[start.X][start.Y].ToString() && crt.c1 == start.Y && crt.c2 == end.Y)
                            {
                                start.X = crt.r1;
                                start.Y = crt.c1;
                                Grid.MergedRanges.Remove(crt);
                            }
                        }
                        // Runs of 小计 text are not added, so adjacent subtotal cells are not merged
                        // across columns.
                        if (Grid.Rows[i][j].ToString() != "小计")
                        {
                            Grid.MergedRanges.Add(Grid.GetCellRange(start.X, start.Y, end.X, end.Y));
                        }
                    }
                }
            }
            // Vertical pass, column by column. Rows already inside a range are skipped through
            // CheckMergedRanges, then runs of equal text going down become one range, and a cell
            // with no equal neighbour below is added as a single-cell range.
            for (int i = 0; i < Grid.Cols.Count; i++)
            {
                for (int j = 0; j < HeaderDeep; j++)
                {
                    CheckMergedRanges(ref j, ref i);
                    Point start = new Point(j, i);
                    Point end = new Point(j, i);
                    if (j + 1 < HeaderDeep)
                    {
                        if (Grid.Rows[j][i].ToString() == Grid.Rows[j + 1][i].ToString())
                        {
                            end = new Point(j + 1, i);
                            int index = 0;
                            for (int n = j + 1; n < HeaderDeep; n++)
                            {
                                if (Grid.Rows[j][i].ToString() == Grid.Rows[n][i].ToString())
                                {
                                    end = new Point(n, i);
                                    index = n;
                                }
                                else
                                {
                                    j = n - 1;
                                    break;
                                }
                            }
                            // j is set to the run's last row, so the loop continues below the run.
                            j = index;
                        }
                    }
                    Grid.MergedRanges.Add(Grid.GetCellRange(start.X, start.Y, end.X, end.Y));
                }
            }
        }

        /// <summary>
        /// 生成标题
        /// </summary>
        public void AutoGenerateHeadColumn3()
        {
            // Same header layout as AutoGenerateHeadColumn3_Feat, but its groups come from
            // GetGroupTable, matching ExchangeTable3.
            Grid.AllowMerging = AllowMergingEnum.Custom;
            Grid.AllowSorting = AllowSortingEnum.None;
            Grid.Rows.Fixed = HeaderDeep;
            string str = string.Empty;
            foreach (C1.Win.C1FlexGrid.Column item in Grid.Cols)
            {
                str += item.Name + ",";
            }
            foreach (var item in str.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                Grid.Cols.Remove(item);
            }

            if (this.Vertical == "")
                return;

            Grid.Bind(null as DataTable);
            foreach (var item in this.Vertical.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (Grid.Cols.Contains(item))
                    Grid.Cols.Remove(item);
            }
            foreach (var item in this.Calculate.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (Grid.Cols.Contains(item))//栏位的变化方向
                    Grid.Cols.Remove(item);
            }

            for (int i = 0; i < Grid.Cols.Count; i++)
            {
                Grid.Cols[i].AllowMerging = true;
            }
            List<int> needsumColumnIndex = new List<int>();

            // The group list is built once and shared by all levels; ExchangeTable3 builds the
            // same list, so indexes and subtotal names agree.
            DataTable dtDistinctValues = GetGroupTable();

            for (int j = 0; j < this.HeaderDeep; j++)
            {
                Grid.Rows[j].AllowMerging = true;
                Grid.Rows[j].Style = Grid.Rows[0].Style;
                for (int i = 0; i < Grid.Cols.Count; i++)
                {
                    Grid.Rows[j][i] = Grid.Rows[0][i];
                }
                for (int i = 0; i < dtDistinctValues.Rows.Count; i++)
                {
                    string colName = this.Vertical.Split(',')[j];
                    for (int n = 0; n < this.Calculate.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Length; n++)
                    {
                        if (j == 0)
                        {
                            if (i > 0 && n == this.Calculate.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Length - 1)
                            {
                                if (!string.IsNullOrEmpty(this.VerticalSum))
                                {
                                    foreach (string itemNameSum in this.VerticalSum.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))//纵栏位的变化方向
                                    {
                                        string itemSum = itemNameSum;
                                        // A change of a VerticalSum field from group i-1 to i
                                        // appends a subtotal column before group i's last
                                        // calculation column. Its caption is 小计 when IndexOf gives
                                        // 0, otherwise the previous group's level-0 value.
                                        if (dtDistinctValues.Rows[i][itemSum].ToString() != dtDistinctValues.Rows[i - 1][itemSum].ToString())
                                        {
                                            C1.Win.C1FlexGrid.Column dataColumnSum = Grid.Cols.Insert(Grid.Cols.Count);
                                            dataColumnSum.Name = string.Format("{0}_{1}_{2}", "SUM", dtDistinctValues.Rows[i - 1][itemSum].ToString(), i - 1);
                                            //每次添加一个新柱子的小计
                                            int headindex = this.Vertical.IndexOf(itemSum);
                                            if (headindex == 0)
                                            {
                                                dataColumnSum.Caption = ("小计");
                                            }
                                            else
                                            {
                                                dataColumnSum.Caption = (dtDistinctValues.Rows[i - 1][colName].ToString());
                                            }
                                            dataColumnSum.Width = 60;
                                            dataColumnSum.Visible = true;
                                            dataColumnSum.AllowEditing = false;
                                            dataColumnSum.TextAlign = TextAlignEnum.CenterCenter;
                                            needsumColumnIndex.Add(Grid.Cols.Count - 1);
                                        }
                                    }
                                }
                            }
                            C1.Win.C1FlexGrid.Column dataColumn = Grid.Cols.Add();
                            dataColumn.Caption = dtDistinctValues.Rows[i][colName].ToString();
                            dataColumn.Name = string.Format("{0}_{1}_{2}", colName, i, this.Calculate.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)[n]);
                            dataColumn.Width = 120;
                            dataColumn.TextAlign = TextAlignEnum.CenterCenter;
                            dataColumn.Visible = true;
                            dataColumn.AllowEditing = false;

                            // Closing subtotal columns for the last group, one per VerticalSum
                            // field, captioned 小计 when IndexOf gives 0 or 1.
                            if (i == dtDistinctValues.Rows.Count - 1 && n == this.Calculate.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Length - 1)
                            {
                                if (!string.IsNullOrEmpty(this.VerticalSum))
                                {
                                    foreach (string itemNameSum in this.VerticalSum.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))//纵栏位的变化方向
                                    {
                                        string itemSum = itemNameSum;
                                        C1.Win.C1FlexGrid.Column dataColumnSum = Grid.Cols.Insert(Grid.Cols.Count);
                                        dataColumnSum.Name = string.Format("{0}_{1}_{2}", "SUM", dtDistinctValues.Rows[i][itemSum].ToString(), i);
                                        //每次添加一个新柱子的小计
                                        int headindex = this.Vertical.IndexOf(itemSum);
                                        if (headindex == 0 || headindex == 1)
                                        {
                                            dataColumnSum.Caption = ("小计");
                                        }
                                        else
                                        {
                                            dataColumnSum.Caption = (dtDistinctValues.Rows[i][colName].ToString());
                                        }
                                        dataColumnSum.Width = 60;
                                        dataColumnSum.Visible = true;
                                        dataColumnSum.TextAlign = TextAlignEnum.CenterCenter;
                                        dataColumnSum.AllowEditing = false;
                                        needsumColumnIndex.Add(Grid.Cols.Count - 1);
                                    }
                                }
                            }
                        }
                        else
                        {
                            //非第一层数据
                            string columnName = string.Format("{0}_{1}_{2}", this.Vertical.Split(',')[0], i, this.Calculate.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)[n]);
                            // Deeper levels write their group value into fixed row j of the column
                            // level 0 created.
                            Grid.Rows[j][columnName] = dtDistinctValues.Rows[i][colName].ToString();
                        }

                    }
                }
                // Deeper header cells of subtotal columns copy their left neighbour's text. In row
                // 1, a subtotal directly after another subtotal shows 小计 instead.
                if (j > 0)
                {
                    for (int m = 0; m < needsumColumnIndex.Count; m++)
                    {
                        int index = needsumColumnIndex[m];
                        Grid.Rows[j][index] = Grid.Rows[j][index - 1];
                        if (j == 1)
                        {
                            if (m > 0 && needsumColumnIndex[m] - needsumColumnIndex[m - 1] == 1)
                            {
                                Grid.Rows[j][index] = "小计";
                            }
                        }
                    }
                }
                // Rows 2 and below show 小计 in every subtotal column.
                if (j > 1)
                {
                    foreach (var item in needsumColumnIndex)
                    {
                        int index = item;
                        Grid.Rows[j][index] = ("小计");
                    }
                }
                // The row-total column is added once on the right, and its name is repeated in
                // deeper rows so it merges into one tall header cell.
                if (j == 0)
                {
                    C1.Win.C1FlexGrid.Column dataColumnSum = Grid.Cols.Add();
                    dataColumnSum.Caption = (SumByRow);
                    dataColumnSum.Name = SumByRow;
                    dataColumnSum.Width = 80;
                    dataColumnSum.TextAlign = TextAlignEnum.CenterCenter;
                    dataColumnSum.Visible = true;
                    dataColumnSum.AllowEditing = false;
                }
                else
                {
                    Grid.Rows[j][SumByRow] = (SumByRow);
                }
            }
            // The horizontal merge pass: equal adjacent cells in a header row form a range, and a
            // range with the same text and span in the row above is absorbed, growing the new
            // range upward.
            Grid.MergedRanges.Clear();
            for (int i = 0; i < HeaderDeep; i++)//行的合并
            {
                for (int j = 0; j < Grid.Cols.Count; j++)
                {
                    Point start = new Point(i, j);
                    Point end = new Point(i, j);
                    if (j + 1 < Grid.Cols.Count)
                    {
                        if (Grid.Rows[i][j].ToString() == Grid.Rows[i][j + 1].ToString())
                        {
                            end = new Point(i, j + 1);
                            for (int n = j + 1; n < Grid.Cols.Count; n++)
                            {
                                if (Grid.Rows[i][j].ToString() == Grid.Rows[i][n].ToString())
                                {
                                    end = new Point(i, n);
                                }
                                else
                                {
                                    j = n - 1;
                                    break;
                                }
                            }
                            j = end.Y;
                        }
                    }
                    if (start != end)
                    {
                        for (int n = 0; n < Grid.MergedRanges.Count; n++)
                        {
                            CellRange crt = Grid.MergedRanges[n];
                            //只有行名跟header在同一列上且开始和结束编辑索引一致时才合并，否则取消为标题合并
                            if (crt.DataDisplay == Grid.Rows[start.X][start.Y].ToString() && crt.c1 == start.Y && crt.c2 == end.Y)
                            {
                                start.X = crt.r1;
                                start.Y = crt.c1;
                                Grid.MergedRanges.Remove(crt);
                            }
                        }
                        if (Grid.Rows[i][j].ToString() != "小计")
                        {
                            Grid.MergedRanges.Add(Grid.GetCellRange(start.X, start.Y, end.X, end.Y));
                        }
                    }
                }
            }
            // The vertical merge pass skips rows already covered, merges equal cells downward and
            // adds lone cells as one-cell ranges.
            for (int i = 0; i < Grid.Cols.Count; i++)
            {
                for (int j = 0; j < HeaderDeep; j++)
                {
                    CheckMergedRanges(ref j, ref i);
                    Point start = new Point(j, i);
                    Point end = new Point(j, i);
                    if (j + 1 < HeaderDeep)
                    {
                        if (Grid.Rows[j][i].ToString() == Grid.Rows[j + 1][i].ToString())
                        {
                            end = new Point(j + 1, i);
                            int index = 0;
                            for (int n = j + 1; n < HeaderDeep; n++)
                            {
                                if (Grid.Rows[j][i].ToString() == Grid.Rows[n][i].ToString())
                                {
                                    end = new Point(n, i);
                                    index = n;
                                }
                                else
                                {
                                    j = n - 1;
                                    break;
                                }
                            }
                            j = index;
                        }
                    }
                    Grid.MergedRanges.Add(Grid.GetCellRange(start.X, start.Y, end.X, end.Y));
                }
            }

        }

        /// <summary>
        /// 检查合并单元格集合范围
        /// </summary>
        /// <param name="r"></param>
        /// <param name="c"></param>
        private void CheckMergedRanges(ref int r, ref int c)
        {
            // Moves r down past every merged range that contains (r, c), repeating until a pass
            // finds none; the caller's loop variable advances through ref. With ranges covering
            // rows 0 to 1 and row 2 of column c, r goes from 0 to 1, then 2, then 3.
            bool isMerging = false;
            foreach (CellRange item in Grid.MergedRanges)
            {
                if (item.Contains(r, c))
                {
                    r = r + 1;
                    isMerging = true;
                }
                
            }
            if (isMerging)
                CheckMergedRanges(ref r, ref c);
        }

        /// <summary>
        /// 取最大值
        /// </summary>
        /// <param name="lst"></param>
        /// <returns></returns>
        public int GetMaxValue(List<int> lst)
        {
            // Sorts the caller's list in place, so its order changes, then returns the last and
            // largest element. An empty list throws ArgumentOutOfRangeException.
            lst.Sort();
            return lst[lst.Count - 1];
        }

        /// <summary>
        /// 合并Grid中有重复值的单元格
        /// </summary>
        /// <param name="Grid">Grid控件</param>
        /// <param name="columnName">要合并的列的名称</param>
        private void MergeContentCells(LYFlexGrid Grid, string columnName)
        {
            // Merges runs of equal text down one column. The parameter Grid hides the property of
            // the same name, and the scan starts at row 0, so fixed header rows take part in the
            // comparison.
            Grid.Cols[columnName].AllowMerging = true;
            for (int i = 0; i < Grid.Rows.Count; i++)
            {
                int NameIndex = Grid.Cols[columnName].Index;
                Point Start = new Point(i, NameIndex);//开始编辑索引
                Point End = new Point(i, NameIndex);//结束编辑索引
                // A row equal to the next one starts a run; End is pushed down while later rows
                // keep the same text.
                if (i + 1 < Grid.Rows.Count)
                {
                    //如果本行的行名等于下一行行名时,endpoint进入循环判断过程
                    if (Grid.Rows[i][NameIndex].ToString() == Grid.Rows[i + 1][NameIndex].ToString())
                    {

                        End = new Point(i + 1, NameIndex);
                        for (int j = i + 1; j < Grid.Rows.Count; j++)
                        {
                            //只要行名等于初始行值,不断将结束编辑索引向下推移
                            if (Grid.Rows[i][NameIndex].ToString() == Grid.Rows[j][NameIndex].ToString())
                            {
                                End = new Point(j, NameIndex);
                            }
                            else
                            {
                                // i jumps to the run's last row, so the loop resumes at the first
                                // differing row.
                                i = j - 1;
                                break;
                            }
                        }
                    }
                }

                // Every visited row adds a range: a whole run, or a single cell when the next row
                // differs.
                Grid.MergedRanges.Add(Grid.GetCellRange(Start.X, Start.Y, End.X, End.Y));
            }
        }


    }
}
