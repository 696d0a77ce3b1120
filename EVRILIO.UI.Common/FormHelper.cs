/*
 * Gives WinForms screens a set of static helpers built on the LY-prefixed controls and C1FlexGrid
 * grids. Grid helpers read the IS_SELECTED flag, drive a check-all header, copy a grid's layout
 * and fill blank cells. Every combo binding path copies the DataTable, can insert a placeholder
 * first row, and ends in SetComboxDisplayColums. Control trees are walked recursively to reset,
 * validate or collect tagged values into a string dictionary, while GetControlsValue reads only
 * direct children by Name. Export methods check the grid, write a workbook file, and then restyle
 * it or let the user save or open it.
 */
using VELTALIX.Framework.Controls;
using EVRILIO.Tools;
using VELTALIX.TEC.Framework.Component.Container;
using EVRILIO.UI.Common.Dialog;
using System.IO;
using System.Data;
using C1.Win.C1FlexGrid;
using System;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;
using VELTALIX.TEC.Framework.Common;

namespace EVRILIO.UI.Common
{
    /// <summary>
    /// Holds only static members and keeps no state of its own; every method works on the controls,
    /// grids, tables or paths passed in.
    /// </summary>
    public class FormHelper
    {
        /// <summary>
        /// 获取已选择的数据行
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static DataTable GetGridSelectedDT(DataTable dt)
        {
            // Works on a copy so the caller's table keeps all its rows; with nothing selected the
            // result is an empty table that still has the source schema.
            DataTable resDt = dt.Copy();
            // Walks backwards so RemoveAt(i) only shifts rows already visited; for flags true,
            // false, true it removes index 1 and keeps indexes 0 and 2 without skipping a row.
            for (int i = resDt.Rows.Count - 1; i >= 0; i--)
            {
                // The table must have an IS_SELECTED column holding bool values; a DBNull there
                // makes the unboxing cast throw instead of counting as unselected.
                if (!(bool)resDt.Rows[i]["IS_SELECTED"])
                {
                    resDt.Rows.RemoveAt(i);
                }
            }
            return resDt;
        }


        /// <summary>
        /// 判断用户是否只 选择 一行数据
        /// </summary>
        /// <returns></returns>
        public static bool IsSelectOneRow(LYFlexGrid grid)
        {
            bool Result = true;
            int f = 0;
            // Stops at index 1 so row 0, the grid's header row, is never read as data, and counts
            // every flagged row because two or more must also give false.
            for (int i = grid.Rows.Count - 1; i >= 1; i--)
            {
                Row dr = grid.Rows[i];
                // Each data row needs a bool in IS_SELECTED; an empty cell makes the cast throw.
                if ((bool)dr["IS_SELECTED"])
                {
                    f += 1;
                }
            }

            // Exactly one flagged row passes; flags false, true, true give f = 2 and the result
            // false, and a grid with only its header gives f = 0 and false.
            if (f != 1)
            {
                Result = false;
            }

            return Result;
        }


        /// <summary>
        /// 判断用户是否选择一行数据以上
        /// </summary>
        /// <returns></returns>
        public static bool IsSelect(LYFlexGrid grid)
        {
            bool Result = true;
            int f = 0;
            // Same downward scan as IsSelectOneRow, but one hit is enough, so the break at the
            // first flagged row keeps f at 0 or 1.
            for (int i = grid.Rows.Count - 1; i >= 1; i--)
            {
                Row dr = grid.Rows[i];
                if ((bool)dr["IS_SELECTED"])
                {
                    f += 1;
                    break;
                }
            }

            // f stays 0 only when no data row is flagged, which includes a grid holding just its
            // header row.
            if (f == 0)
            {
                Result = false;
            }

            return Result;
        }


        /// <summary>
        /// 按Tag属性将控件value构建为字典
        /// </summary>
        /// <param name="controls"></param>
        /// <returns></returns>
        public static IDictionary<string, string> BuildDicFormTag(params Control[] controls)
        {
            // Collects the Tag/value pairs of all passed controls in one dictionary; when two
            // controls share a Tag, the one visited later overwrites the earlier value.
            Dictionary<string, string> conditions = new Dictionary<string, string>();
            foreach (Control ctrl in controls)
            {
                // BuildDicFromTag searches each control recursively, so passing a panel collects
                // every tagged input inside it.
                BuildDicFromTag(ctrl, conditions);
            }
            return conditions;
        }

        /// <summary>
        /// 绑定下拉框
        /// </summary>
        /// <param name="lyCombox">下拉框控件</param>
        /// <param name="dtSource">数据源</param>
        /// <param name="addEmptyRow">是否新增空行</param>
        /// <param name="emptyRowDesc">空行的描述（默认为“全部”）</param>
        public static void BindCombox(LYCombox2 lyCombox, DataTable dtSource, bool addEmptyRow = true,
            string emptyRowDesc = "全部")
        {
            if (dtSource == null)
            {
                throw new ArgumentNullException("dtSource");
            }
            if (dtSource.Columns.Count == 0)
            {
                throw new Exception("dtSource必须至少包含一列");
            }
            // Binds a copy so that inserting the placeholder row never adds a row to the caller's
            // table.
            DataTable dtCloned = dtSource.Copy();
            // Member names already set on the combo are kept; only empty ones fall back by
            // position: first column as value, second column as display text, or the first column
            // again for a one-column table.
            if (lyCombox.ValueMember.Length == 0)
            {
                lyCombox.ValueMember = dtCloned.Columns[0].ColumnName;
            }
            if (lyCombox.DisplayMember.Length == 0)
            {
                if (dtCloned.Columns.Count > 1)
                {
                    lyCombox.DisplayMember = dtCloned.Columns[1].ColumnName;
                }
                else
                {
                    lyCombox.DisplayMember = dtCloned.Columns[0].ColumnName;
                }
            }
            if (addEmptyRow)
            {
                // The placeholder goes in at index 0 so it is listed first and is the item
                // selected below.
                dtCloned.Rows.InsertAt(dtCloned.NewRow(), 0);
                dtCloned.Rows[0][lyCombox.ValueMember] = "";
                // With a single column, value and display member name the same column, so the
                // description is skipped and the "" value is kept; the placeholder then shows as
                // empty text.
                if (dtCloned.Columns.Count > 1) dtCloned.Rows[0][lyCombox.DisplayMember] = emptyRowDesc;
            }
            lyCombox.DataSource = dtCloned;
            // The first item is selected only when the combo has a split with at least one display
            // column; an empty table leaves the selection as it is.
            if (dtCloned.Rows.Count > 0 &&
                lyCombox.Splits.Count > 0 &&
                lyCombox.Splits[0].DisplayColumns.Count > 0) lyCombox.SelectedIndex = 0;
            // Runs after DataSource is set so it works on the columns of the bound copy.
            SetComboxDisplayColums(lyCombox);
        }

        /// <summary>
        /// Turns the comma-separated id string held by the dealer query form into a list of quoted
        /// literals in dlrid, and copies the form's name string into text; dlrTableAlia is used
        /// only when the list is split into groups.
        /// </summary>
        public static void GetDLRId(CYVATRA_DealerQueryByProvince Frm, string dlrTableAlia, out string dlrid, out string text)
        {
            // Both outputs start empty, so an empty resDlrID yields dlrid "" while text still
            // receives resDlrName.
            dlrid = text = string.Empty;
            List<string> strArray = new List<string>();

            if (Frm.resDlrID.Length > 0)
            {
                string[] dlrIdArray = Frm.resDlrID.Split(',');
                // Lists of more than 100 ids are cut into groups joined by "') or alias.DLR_ID
                // in('", so the finished string, placed inside an in(...), reads as several
                // in-lists joined by or.
                if (dlrIdArray.Length > 100)
                {
                    StringBuilder sbr = new StringBuilder();
                    int f = 0;
                    foreach (string dlrId in dlrIdArray)
                    {
                        // The joiner is added when f reaches 101, so each full group holds 101
                        // ids; resetting f to 0 also stops a comma from following the joiner
                        // directly.
                        if (f > 100)
                        {
                            f = 0;
                            sbr.AppendFormat("') or {0}.DLR_ID in('", dlrTableAlia);
                        }
                        if (sbr.Length > 0 && f > 0)
                        {
                            sbr.Append(",");
                        }
                        // Single quotes inside an id are doubled so they stay literal within the
                        // quoted list.
                        sbr.Append(dlrId.Replace("'", "''"));
                        f++;
                    }
                    // Every comma left in the builder separates two ids of one group, since the
                    // joiner contains none, so replacing it with "','" and wrapping the whole in
                    // quotes gives 'A','B',...,'K') or t.DLR_ID in('L',...,'Z'.
                    dlrid = "'" + sbr.ToString().Replace(",", "','") + "'";
                }
                else
                {
                    // Short path: "A,B,C" becomes 'A','B','C'; quotes are doubled before commas
                    // are replaced, so the added quotes are not doubled.
                    dlrid = "'" + Frm.resDlrID.Replace("'", "''").Replace(",", "','") + "'";
                }
            }
            text = Frm.resDlrName;
        }

        /// <summary>
        /// 绑定下拉框
        /// </summary>
        /// <param name="lyCombox">下拉框控件</param>
        /// <param name="dtSource">数据源</param>
        /// <param name="addEmptyRow">是否新增空行</param>
        /// <param name="fit">空行的描述（默认为“全部”）</param>
        public static void BindCombox(LYCombox2 lyCombox, DataTable dtSource,
            string ValueColumName, string TextColumName,
            bool addEmptyRow = true,
            DDL_First_Item_Type fit = DDL_First_Item_Type.All, C1.Win.C1List.ComboStyleEnum cse = C1.Win.C1List.ComboStyleEnum.DropdownList)
        {
            if (dtSource == null)
            {
                throw new ArgumentNullException("dtSource");
            }
            if (dtSource.Columns.Count == 0)
            {
                throw new Exception("dtSource必须至少包含一列");
            }
            // Unlike the first overload, the member names always come from the arguments and are
            // not checked against the table; a name the table lacks makes the write into the
            // placeholder row throw.
            DataTable dtCloned = dtSource.Copy();
            lyCombox.ValueMember = ValueColumName;
            lyCombox.DisplayMember = TextColumName;
            if (addEmptyRow)
            {
                dtCloned.Rows.InsertAt(dtCloned.NewRow(), 0);
                // Only the display column of the placeholder row is filled; its value column keeps
                // the new row's default, which is DBNull unless the column defines another
                // default.
                switch (fit)
                {
                    case DDL_First_Item_Type.Empty:
                        dtCloned.Rows[0][lyCombox.DisplayMember] = "";
                        break;
                    case DDL_First_Item_Type.All:
                        dtCloned.Rows[0][lyCombox.DisplayMember] = "全部";
                        break;
                    case DDL_First_Item_Type.Select:
                        dtCloned.Rows[0][lyCombox.DisplayMember] = "--请选择--";
                        break;
                    default:
                        dtCloned.Rows[0][lyCombox.DisplayMember] = "";
                        break;
                }

            }
            lyCombox.DataSource = dtCloned;
            if (dtCloned.Rows.Count > 0 &&
                lyCombox.Splits.Count > 0 &&
                lyCombox.Splits[0].DisplayColumns.Count > 0) lyCombox.SelectedIndex = 0;
            SetComboxDisplayColums(lyCombox);
            // ComboStyle is set last, after binding and column setup; callers that pass nothing
            // get DropdownList.
            lyCombox.ComboStyle = cse;
        }

        public static void BindCombox(LYCombox2 lyCombox, DataTable dtSource, bool addEmptyRow, DDL_First_Item_Type fit)
        {
            // Maps the enum to a placeholder text and hands off to the first overload, so members
            // not set on the combo fall back to the table's first columns; unlisted enum values
            // behave like Empty.
            switch (fit)
            {
                case DDL_First_Item_Type.Empty:
                    BindCombox(lyCombox, dtSource, addEmptyRow, "");
                    break;
                case DDL_First_Item_Type.All:
                    BindCombox(lyCombox, dtSource, addEmptyRow, "全部");
                    break;
                case DDL_First_Item_Type.Select:
                    BindCombox(lyCombox, dtSource, addEmptyRow, "--请选择--");
                    break;
                default:
                    BindCombox(lyCombox, dtSource, addEmptyRow, "");
                    break;
            }

        }

        /// <summary>
        /// 显示或隐藏下拉框列
        /// </summary>
        /// <param name="lyCombox"></param>
        public static void SetComboxDisplayColums(LYCombox2 lyCombox)
        {
            // Does nothing when the combo has no split; otherwise hides every column of the first
            // split and then shows only the one named by DisplayMember, so the drop-down lists a
            // single column.
            if (lyCombox.Splits.Count > 0)
            {
                for (int i = 0; i < lyCombox.Splits[0].DisplayColumns.Count; i++)
                {
                    lyCombox.Splits[0].DisplayColumns[i].Visible = false;
                }
                //显示选中的列
                if (lyCombox.Splits[0].DisplayColumns.Count > 0) lyCombox.Splits[0].DisplayColumns[lyCombox.DisplayMember].Visible = true;
            }
        }

        /// <summary>
        /// 清空控件
        /// </summary>
        /// <param name="ctrl"></param>
        public static void ResetControl(Control ctrl)
        {
            // A null control is ignored, so callers may pass an optional control.
            if (ctrl == null)
            {
                return;
            }
            // A control implementing IResettable clears itself and its children are not visited
            // here; only plain containers are walked.
            if (ctrl is IResettable)
            {
                ((IResettable)ctrl).Reset();
            }
            else if (ctrl.HasChildren)
            {
                // ResetControls and ResetControl call each other, so nested panels are cleared to
                // any depth.
                ResetControls(ctrl.Controls);
            }
        }

        /// <summary>
        /// 清空控件集合
        /// </summary>
        /// <param name="controls"></param>
        private static void ResetControls(Control.ControlCollection controls)
        {
            foreach (Control innerCtrl in controls)
            {
                ResetControl(innerCtrl);
            }
        }
        /// <summary>
        /// Reads one control into dic under its Tag; the type tests run in order and the first
        /// match wins, so an input control that has children is read as one value and never
        /// searched into, and a LYFlexGrid is skipped together with everything inside it.
        /// </summary>
        public static void BuildDicFromTag(Control ctrl, IDictionary<string, string> dic)
        {
            if (ctrl is LYTextBox2 || ctrl is TextBox)
            {
                AddTagToDic(dic, ctrl.Tag, ctrl.Text.Trim());
            }
            else if (ctrl is LYMoneyEdit)
            {
                // The money edit's Value is stored through ToString, and a null Value becomes "".
                AddTagToDic(dic, ctrl.Tag, ((LYMoneyEdit)ctrl).Value);
            }
            else if (ctrl is LYDateEdit2 || ctrl is DateTimePicker)
            {
                // Date controls contribute their displayed text, so the stored format is whatever
                // the control shows.
                AddTagToDic(dic, ctrl.Tag, ctrl.Text.Trim());
            }
            else if (ctrl is LYCombox2 || ctrl is ComboBox)
            {
                if (ctrl is LYCombox2)
                {
                    // Combos contribute SelectedValue rather than the shown text, so the
                    // placeholder added by BindCombox gives "" whether its value is "" or DBNull.
                    AddTagToDic(dic, ctrl.Tag, ((LYCombox2)ctrl).SelectedValue);
                }
                else if (ctrl is ComboBox)
                {
                    AddTagToDic(dic, ctrl.Tag, ((ComboBox)ctrl).SelectedValue);
                }
            }
            else if (ctrl is LYSelectWindow)
            {
                LYSelectWindow win = (LYSelectWindow)ctrl;
                // Select windows use their own overload, which can write two entries from a single
                // Tag.
                AddTagToDic(dic, win);
            }
            else if (ctrl is LYCheckBox || ctrl is CheckBox)
            {
                if (ctrl is LYCheckBox)
                {
                    // The checked state becomes "1" or "0"; an unchecked box still adds "0" rather
                    // than leaving the key out.
                    AddTagToDic(dic, ctrl.Tag, ((CheckBox)(LYCheckBox)ctrl).Checked ? "1" : "0");
                }
                else if (ctrl is CheckBox)
                {
                    AddTagToDic(dic, ctrl.Tag, ((CheckBox)ctrl).Checked ? "1" : "0");
                }
            }
            else if (ctrl is LYFlexGrid)
            {
                //暂时不支持从Grid中获取值
            }
            else if (ctrl.HasChildren)
            {
                // Containers that matched none of the types above are searched recursively, so
                // their leaf controls reach the final branch.
                foreach (Control innerCtrl in ctrl.Controls)
                {
                    BuildDicFromTag(innerCtrl, dic);
                }
            }
            else
            {
                // Any other leaf, such as a label, contributes its trimmed Text, but only when it
                // carries a Tag.
                AddTagToDic(dic, ctrl.Tag, ctrl.Text.Trim());
            }
        }

        private static void AddTagToDic(IDictionary<string, string> dic, object tag, object val)
        {
            // A null Tag, or one whose string is empty, is ignored; this keeps untagged controls
            // out of the dictionary.
            if (tag == null || tag.ToString().Length == 0)
            {
                return;
            }
            string d = string.Format("{0}", tag);
            // Assigns through the indexer so a repeated key overwrites instead of throwing; a null
            // value is stored as "".
            dic[d] = val == null ? string.Empty : val.ToString();
        }
        private static void AddTagToDic(IDictionary<string, string> dic, LYSelectWindow selectWindow)
        {
            if (selectWindow.Tag == null || selectWindow.Tag.ToString().Length == 0)
            {
                return;
            }

            string tag = selectWindow.Tag.ToString();
            // A Tag of the form "ID:NAME" stores Value under ID and Text under NAME; a Tag without
            // a colon stores only Value.
            if (tag.Contains(":"))
            {
                // Both parts must be non-empty: RemoveEmptyEntries turns "ID:" into a single
                // entry, and reading tags[1] then throws; anything after a second colon is
                // ignored.
                string[] tags = tag.Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                AddTagToDic(dic, tags[0].Trim(), selectWindow.Value);
                AddTagToDic(dic, tags[1].Trim(), selectWindow.Text);
            }
            else
            {
                AddTagToDic(dic, tag, selectWindow.Value);
            }

        }

        /// <summary>
        /// 下载Excel标准模板
        /// </summary>
        /// <param name="fileDirectory">文件目录</param>
        /// <param name="fileName">文件名(带扩展名)</param>
        /// <param name="askOpen">是否询问打开文件</param>
        public static void DownloadExcelModel(string fileDirectory, string fileName, bool askOpen = true)
        {

            // A missing directory or name shows the same message as a missing source file, and no
            // dialog opens.
            if (string.IsNullOrEmpty(fileDirectory) || string.IsNullOrEmpty(fileName))
            {
                CYVATRA_FrmMsgBox.Show("下载的文件不存在，请联系系统管理员！", "信息提示");
            }
            else
            {
                var dlog = new SaveFileDialog();
                try
                {
                    dlog.FileName = fileName; //设置文件名;
                    dlog.Filter = "Excel 97-2003(*.xls)|*.xls|Excel 工作薄(*.xlsx)|*.xlsx";
                    dlog.Title = "模板保存";
                    // Cancelling the dialog leaves without copying anything or showing a message.
                    if (dlog.ShowDialog() == DialogResult.OK)
                    {
                        // The source is fileDirectory joined with fileName, and the dialog was
                        // primed with the same name, so the saved copy defaults to the template's
                        // own name.
                        FileInfo fi = new FileInfo(System.IO.Path.Combine(fileDirectory, fileName)); //获取服务器上文件文件         
                        if (fi.Exists)
                        {
                            // Passing true overwrites a file already at the chosen path.
                            fi.CopyTo(dlog.FileName, true); //保存文件 
                            // askOpen true offers to open the copy with the program registered for
                            // its type; false only reports success.
                            if (askOpen)
                            {
                                if (CYVATRA_FrmMsgBox.Show("文件下载成功，是否立即打开？", "提示信息", CYVATRA_FrmMsgBox.MyButtons.YesNo) == DialogResult.Yes)
                                {
                                    //调用系统应用打开该文件

                                    System.Diagnostics.Process.Start(dlog.FileName);
                                }
                            }
                            else
                            {
                                CYVATRA_FrmMsgBox.Show("文件下载成功！", "信息提示");
                            }

                        }
                        else
                        {
                            CYVATRA_FrmMsgBox.Show("下载的文件不存在，请联系系统管理员！", "信息提示");
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Copy and launch failures are caught here and shown with the exception
                    // message instead of reaching the caller.
                    CYVATRA_FrmMsgBox.Show("文件下载失败，原因是：" + ex.Message + "！", "信息提示");
                }
                finally
                {
                    // Disposing in finally releases the dialog on every path, including a failed
                    // copy.
                    dlog.Dispose();
                }
            }

        }

        /// <summary>
        /// 设置FlexGrid列为CheckBox列
        /// </summary>
        /// <param name="grid">网格对象</param>
        /// <param name="colName">列名</param>
        /// <param name="showCheckAll">是否显示列的全选CheckBox</param>
        public static void SetGridColCheckbox(LYFlexGrid grid, string colName, bool showCheckAll = true)
        {
            // A bool column is drawn with check boxes by the grid; sorting is turned off for it.
            grid.Cols[colName].DataType = typeof(bool);
            grid.Cols[colName].AllowSorting = false;
            if (showCheckAll)
            {
                // Puts an unchecked box into header row 0 of the column, which FlexGridCheckAll
                // later reads as the check-all state.
                grid.SetCellCheck(0, grid.Cols[colName].Index, CheckEnum.Unchecked);
            }
        }

        /// <summary>
        /// 网格全选
        /// </summary>
        /// <param name="grid">网格对象</param>
        /// <param name="colName">列名</param>
        public static void FlexGridCheckAll(LYFlexGrid grid, string colName)
        {
            // Acts only when the grid has at least one data row and row 1 of the column is a check
            // box; otherwise nothing changes.
            int colIndex = grid.Cols[colName].Index;
            if (grid.Rows.Count > 1)
            {
                if (grid.IsCellCheckBox(1, colIndex))
                {
                    // Writes into the bound DataTable instead of the grid cells, so DataSource
                    // must be a BindingSource whose DataSource is a DataTable; anything else
                    // leaves source null and the loop throws.
                    DataTable source = (grid.DataSource as System.Windows.Forms.BindingSource).DataSource as DataTable;
                    foreach (DataRow dr in source.Rows)
                    {
                        // Every row of the table takes the header state, including rows a filter
                        // on the binding source hides: Checked gives true, any other state gives
                        // false.
                        dr[colName] = grid.GetCellCheck(0, colIndex) == CheckEnum.Checked ? true : false;
                    }
                }
            }
        }

        /// <summary>
        /// 绑定下拉框
        /// </summary>
        /// <param name="lyCombox">下拉框对象</param>
        /// <param name="dicKeyValue">条件为键值对的字典</param>
        /// <param name="addEmptyRow">是否加上空行，值为""</param>
        /// <param name="emptyRowDesc">空行描述，默认为"全部"</param>
        public static void BindDemoDropdownList(LYCombox2 lyCombox, IDictionary<string, string> dicKeyValue, bool addEmptyRow = true, string emptyRowDesc = "全部")
        {
            // Builds a two-column CODE/NAME table with one row per dictionary entry, in the
            // dictionary's enumeration order.
            DataTable dtSource = new DataTable();
            dtSource.Columns.Add("CODE");
            dtSource.Columns.Add("NAME");
            var dicEnumerator = dicKeyValue.GetEnumerator();
            while (dicEnumerator.MoveNext())
            {
                string key = dicEnumerator.Current.Key;
                dtSource.Rows.Add(key, dicKeyValue[key]);
            }
            // The members are set before binding, so BindCombox keeps them instead of choosing
            // columns by position.
            lyCombox.ValueMember = "CODE";
            lyCombox.DisplayMember = "NAME";
            BindCombox(lyCombox, dtSource, addEmptyRow, emptyRowDesc);
        }


        /// <summary>
        /// DI占位器
        /// 使用 private Lazy&lt;IUnitTestService&gt; _unitTestService = FormHelper.LazyResolve&lt;IUnitTestService&gt;();
        /// 调用 _unitTestService.Value....
        /// </summary>
        public static Lazy<T> LazyResolve<T>()
        {
            // ContainerContext.Container is read only when Value is first used, so this can run in
            // a field initializer before the container is ready; that Lazy then returns the same
            // instance on every later read.
            return new Lazy<T>(() => ContainerContext.Container.Resolve<T>());
        }
        /// <summary>
        /// 带Key的DI占位器
        /// </summary>
        public static Lazy<T> LazyResolve<T>(string key)
        {
            // Same deferred lookup, with key passed on to Resolve.
            return new Lazy<T>(() => ContainerContext.Container.Resolve<T>(key));
        }

        /// <summary>
        /// Flexgrid表格内容导出Excel
        /// </summary>
        /// <param name="flex"></param>
        public static void ExportGridToExcel(LYFlexGrid flex, string fileName)
        {
            // Rows.Count includes fixed rows, so a grid showing only its headers has nothing to
            // export.
            if (flex.Rows.Count <= flex.Rows.Fixed)
            {
                CYVATRA_FrmMsgBox.Show("没有需要导出的数据！", "信息提示");
                return;
            }
            else if (flex.Rows.Count > 65535)
            {
                // The 65535-row and 255-column limits are checked against the grid totals, fixed
                // rows and columns included, before any dialog opens.
                CYVATRA_FrmMsgBox.Show("无法导出，原因：超出Excel支持的最大行数：65535！", "信息提示");
                return;
            }
            else if (flex.Cols.Count > 255)
            {
                CYVATRA_FrmMsgBox.Show("无法导出，原因：超出Excel支持的最大列数：255！", "信息提示");
                return;
            }
            try
            {


                SaveFileDialog dialog = new SaveFileDialog();
                dialog.Title = "数据导出";
                dialog.Filter = "Excel 97-2003(*.xls)|*.xls";

                dialog.FileName = fileName;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        // The move of an existing file onto its own path runs inside a try; any
                        // exception there is reported as the file being in use and ends the export
                        // before anything is written.
                        if (File.Exists(dialog.FileName))
                        {
                            File.Move(dialog.FileName, dialog.FileName);
                        }
                    }
                    catch
                    {
                        CYVATRA_FrmMsgBox.Show("导出失败，文件已打开(占用)，请关闭后重试！", "信息提示");
                        return;
                    }

                    // Saves fixed cells, merged ranges and cell styles as displayed into the
                    // chosen file; fileName also becomes the sheet name.
                    flex.SaveExcel(dialog.FileName, fileName, FileFlags.IncludeMergedRanges | FileFlags.IncludeCellStyles | FileFlags.IncludeFixedCells | FileFlags.AsDisplayed);

                    // The success message appears before the border pass, so a failure in
                    // SetExcelBorderStyle is reported by the catch below after that message.
                    CYVATRA_FrmMsgBox.Show("导出成功！", "信息提示");
                    //将表格线换成黑线
                    SetExcelBorderStyle(dialog.FileName);
                }
            }
            catch (Exception ex)
            {
                CYVATRA_FrmMsgBox.ShowException("导出失败！", ex);
            }
        }

        /// <summary>
        /// Flexgrid表格内容导出Excel(牌证核验用)
        /// </summary>
        /// <param name="flex"></param>
        public static void ExportGridToExcel2(LYFlexGrid flex, string fileName)
        {
            if (flex.Rows.Count <= flex.Rows.Fixed)
            {
                CYVATRA_FrmMsgBox.Show("没有需要导出的数据！", "信息提示");
                return;
            }
            else if (flex.Rows.Count > 65535)
            {
                CYVATRA_FrmMsgBox.Show("无法导出，原因：超出Excel支持的最大行数：65535！", "信息提示");
                return;
            }
            else if (flex.Cols.Count > 255)
            {
                CYVATRA_FrmMsgBox.Show("无法导出，原因：超出Excel支持的最大列数：255！", "信息提示");
                return;
            }
            try
            {


                SaveFileDialog dialog = new SaveFileDialog();
                dialog.Title = "数据导出";
                dialog.Filter = "Excel 97-2003(*.xls)|*.xls";

                dialog.FileName = fileName;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        if (File.Exists(dialog.FileName))
                        {
                            File.Move(dialog.FileName, dialog.FileName);
                        }
                    }
                    catch
                    {
                        CYVATRA_FrmMsgBox.Show("导出失败，文件已打开(占用)，请关闭后重试！", "信息提示");
                        return;
                    }

                    // Same flow as ExportGridToExcel except the border pass at the end, which
                    // reopens the file with NPOI's XSSF workbook reader instead of HSSF.
                    flex.SaveExcel(dialog.FileName, fileName, FileFlags.IncludeMergedRanges | FileFlags.IncludeCellStyles | FileFlags.IncludeFixedCells | FileFlags.AsDisplayed);

                    CYVATRA_FrmMsgBox.Show("导出成功！", "信息提示");
                    //将表格线换成黑线
                    SetExcelBorderStyle2(dialog.FileName);
                }
            }
            catch (Exception ex)
            {
                CYVATRA_FrmMsgBox.ShowException("导出失败！", ex);
            }
        }

        /// <summary>
        /// Flexgrid表格内容导出Excel
        /// </summary>
        /// <param name="flex"></param>
        public static void ExportGridToExcel(LYFlexGrid flex, string fileName, DataTable dt)
        {
            if (flex.Rows.Count <= flex.Rows.Fixed)
            {
                CYVATRA_FrmMsgBox.Show("没有需要导出的数据！", "信息提示");
                return;
            }
            else if (flex.Rows.Count > 65535)
            {
                CYVATRA_FrmMsgBox.Show("无法导出，原因：超出Excel支持的最大行数：65535！", "信息提示");
                return;
            }
            else if (flex.Cols.Count > 255)
            {
                CYVATRA_FrmMsgBox.Show("无法导出，原因：超出Excel支持的最大列数：255！", "信息提示");
                return;
            }
            try
            {
                // The size checks above ran against the grid as it was on entry; flex.Bind(dt) is
                // called only after them.
                flex.Bind(dt);

                SaveFileDialog dialog = new SaveFileDialog();
                dialog.Title = "数据导出";
                dialog.Filter = "Excel 97-2003(*.xls)|*.xls";

                dialog.FileName = fileName;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        if (File.Exists(dialog.FileName))
                        {
                            File.Move(dialog.FileName, dialog.FileName);
                        }
                    }
                    catch
                    {
                        CYVATRA_FrmMsgBox.Show("导出失败，文件已打开(占用)，请关闭后重试！", "信息提示");
                        return;
                    }

                    // Unlike the two-argument overload, the catch at the end of this method shows
                    // nothing, so a failure in Bind, the save or the border pass ends the method
                    // without a message.
                    flex.SaveExcel(dialog.FileName, fileName, FileFlags.IncludeMergedRanges | FileFlags.IncludeCellStyles | FileFlags.IncludeFixedCells | FileFlags.AsDisplayed);

                    CYVATRA_FrmMsgBox.Show("导出成功！", "信息提示");
                    //将表格线换成黑线
                    SetExcelBorderStyle(dialog.FileName);
                }

            }
            catch (Exception)
            {

            }
        }

        public static void SetFlexGridValue(LYFlexGrid grid, int rowNum)
        {
            // From rowNum to the last row, every blank or whitespace cell in every column, fixed
            // columns included, is set to 0; pass the first data row index to leave headers alone,
            // and note that ToString is called on each cell, so no cell may be null.
            for (int i = rowNum; i < grid.Rows.Count; i++)
            {
                for (int j = 0; j < grid.Cols.Count; j++)
                {
                    if (string.IsNullOrEmpty(grid.Rows[i][j].ToString().Trim()))
                    {
                        grid.Rows[i][j] = 0;
                    }
                }
            }
        }
        /// <summary>
        /// Flexgrid表格内容导出Excel(只用于需求：8E013整车产品入库统计表用)
        /// </summary>
        /// <param name="flex"></param>
        public static void ExportGridToExcelforVE(LYFlexGrid flex, string fileName, bool askOpen)
        {
            // Writes the grid to a working file first and only then offers to move it elsewhere;
            // no row or column limit is checked here.
            if (flex.Rows.Count <= flex.Rows.Fixed)
            {
                CYVATRA_FrmMsgBox.Show("没有需要导出的数据！", "信息提示");
                return;
            }
            // The path uses the working directory as it is on entry, before the switch to the
            // startup folder below, so calls after that switch place the file under the startup
            // folder.
            string OutFileExcel = Directory.GetCurrentDirectory() + @"\" + fileName;//Excel文件存放的位置
            try
            {
                string path = System.Windows.Forms.Application.StartupPath;
                Directory.SetCurrentDirectory(path);
                FileInfo fi = new FileInfo(System.IO.Path.Combine(new string[] { OutFileExcel })); //获取服务器上文件文件 
                // Clears the read-only flag that the "No" branch below puts on the working file
                // before opening it; without this the save could not overwrite the file from an
                // earlier run.
                if (File.Exists(OutFileExcel)) File.SetAttributes(OutFileExcel, FileAttributes.Normal);
                flex.SaveExcel(OutFileExcel, fileName, FileFlags.IncludeMergedRanges | FileFlags.IncludeCellStyles | FileFlags.IncludeFixedCells | FileFlags.AsDisplayed);
                // Borders are applied to the working file before the user is asked anything.
                SetExcelBorderStyle(OutFileExcel);
                if (fi.Exists)
                {
                    if (askOpen)
                    {
                        // Yes moves the working file to a path the user picks; No opens the
                        // working file where it is.
                        if (CYVATRA_FrmMsgBox.Show("文件下载成功，是否另存为？", "提示信息", CYVATRA_FrmMsgBox.MyButtons.YesNo) == DialogResult.Yes)
                        {
                            SaveFileDialog dialog = new SaveFileDialog();
                            dialog.Title = "数据导出";
                            dialog.Filter = "Microsoft Excel 97-2003(*.xls)|*.xls|Microsoft Excel 2007/2010文件（*.xlsx）|*.xlsx|" +
       "Microsoft Excel 2007/2010启用宏的工作薄（*.xlsm）|*.xlsm|CSV（*.csv）|*.csv|文本文件(*.txt)|*.txt|所有文件(*.*)|*.*";
                            dialog.FileName = fileName;
                            if (dialog.ShowDialog() == DialogResult.OK)
                            {
                                try
                                {
                                    if (File.Exists(OutFileExcel))
                                    {
                                        // An existing file at the target is deleted first, unless
                                        // it is the working file itself by full path ignoring
                                        // case, because File.Move does not overwrite an existing
                                        // file.
                                        if (File.Exists(dialog.FileName) && !string.Equals(Path.GetFullPath(dialog.FileName), Path.GetFullPath(OutFileExcel), StringComparison.OrdinalIgnoreCase)) File.Delete(dialog.FileName);
                                        File.Move(OutFileExcel, dialog.FileName);
                                    }
                                }
                                catch
                                {
                                    CYVATRA_FrmMsgBox.Show("导出失败，文件已打开(占用)，请关闭后重试！", "信息提示");
                                    return;
                                }
                            }
                        }
                        else
                        {
                            // The file is set read-only before it is opened, so the program that
                            // opens it cannot save over it in place; the next export clears the
                            // flag before writing.
                            System.IO.File.SetAttributes(OutFileExcel, System.IO.FileAttributes.ReadOnly);
                            //调用系统应用打开该文件
                            System.Diagnostics.Process.Start(OutFileExcel);
                        }
                    }
                    else
                    {
                        CYVATRA_FrmMsgBox.Show("文件下载成功！", "信息提示");
                    }

                }
                else
                {
                    CYVATRA_FrmMsgBox.Show("下载的文件不存在，请联系系统管理员！", "信息提示");
                }
            }
            catch (Exception ex)
            {
                CYVATRA_FrmMsgBox.ShowException("导出失败！", ex);
            }
        }

        /// <summary>
        /// Flexgrid表格内容导出Excel(只用于需求：8E013整车产品入库统计表用)
        /// </summary>
        /// <param name="flex"></param>
        public static void ExportGridToExcelforVE(LYFlexGrid flex, string fileName, bool askOpen, string fileTitle, string fileDesc)
        {
            if (flex.Rows.Count <= flex.Rows.Fixed)
            {
                CYVATRA_FrmMsgBox.Show("没有需要导出的数据！", "信息提示");
                return;
            }
            string OutFileExcel = Directory.GetCurrentDirectory() + @"\" + fileName;//Excel文件存放的位置
            try
            {
                string path = System.Windows.Forms.Application.StartupPath;
                Directory.SetCurrentDirectory(path);
                FileInfo fi = new FileInfo(System.IO.Path.Combine(new string[] { OutFileExcel })); //获取服务器上文件文件 
                if (File.Exists(OutFileExcel)) File.SetAttributes(OutFileExcel, FileAttributes.Normal);
                flex.SaveExcel(OutFileExcel, fileName, FileFlags.IncludeMergedRanges | FileFlags.IncludeCellStyles | FileFlags.IncludeFixedCells | FileFlags.AsDisplayed);
                SetExcelBorderStyle(OutFileExcel);
                // Same flow as the three-argument overload, plus a call that hands fileTitle,
                // fileDesc and the grid's column count to ExcelHandle.AddTitle after the border
                // pass.
                ExcelHandle eh = new ExcelHandle();
                eh.AddTitle(OutFileExcel, fileTitle, fileDesc, flex.Cols.Count);

                if (fi.Exists)
                {
                    if (askOpen)
                    {
                        if (CYVATRA_FrmMsgBox.Show("文件下载成功，是否另存为？", "提示信息", CYVATRA_FrmMsgBox.MyButtons.YesNo) == DialogResult.Yes)
                        {
                            SaveFileDialog dialog = new SaveFileDialog();
                            dialog.Title = "数据导出";
                            dialog.Filter = "Microsoft Excel 97-2003(*.xls)|*.xls|Microsoft Excel 2007/2010文件（*.xlsx）|*.xlsx|" +
       "Microsoft Excel 2007/2010启用宏的工作薄（*.xlsm）|*.xlsm|CSV（*.csv）|*.csv|文本文件(*.txt)|*.txt|所有文件(*.*)|*.*";
                            dialog.FileName = fileName;
                            if (dialog.ShowDialog() == DialogResult.OK)
                            {
                                try
                                {
                                    if (File.Exists(OutFileExcel))
                                    {
                                        if (File.Exists(dialog.FileName) && !string.Equals(Path.GetFullPath(dialog.FileName), Path.GetFullPath(OutFileExcel), StringComparison.OrdinalIgnoreCase)) File.Delete(dialog.FileName);
                                        File.Move(OutFileExcel, dialog.FileName);
                                    }
                                }
                                catch
                                {
                                    CYVATRA_FrmMsgBox.Show("导出失败，文件已打开(占用)，请关闭后重试！", "信息提示");
                                    return;
                                }
                            }
                        }
                        else
                        {
                            System.IO.File.SetAttributes(OutFileExcel, System.IO.FileAttributes.ReadOnly);
                            //调用系统应用打开该文件
                            System.Diagnostics.Process.Start(OutFileExcel);
                        }
                    }
                    else
                    {
                        CYVATRA_FrmMsgBox.Show("文件下载成功！", "信息提示");
                    }

                }
                else
                {
                    CYVATRA_FrmMsgBox.Show("下载的文件不存在，请联系系统管理员！", "信息提示");
                }
            }
            catch (Exception ex)
            {
                CYVATRA_FrmMsgBox.ShowException("导出失败！", ex);
            }
        }

        /// <summary>
        /// FOR-2784 对NPOI POI POI.HSSF 导出EXCEL超过65535行的问题
        /// Flexgrid表格内容导出Excel(只用于需求：使用NPOI导出EXCEL客户重复率统计查询用)
        /// </summary>
        /// <param name="flex">flex对象</param>
        /// <param name="fileName">导出EXCEL名称</param>
        /// <param name="askOpen">是否弹出提示框</param>
        /// <param name="fileTitle">EXCEL表名</param>
        /// <param name="fileDesc">描述</param>
        public static void ExportGridToExcelNew(LYFlexGrid flex, string fileName, bool askOpen, string fileTitle, string fileDesc)
        {
            if (flex.Rows.Count <= flex.Rows.Fixed)
            {
                CYVATRA_FrmMsgBox.Show("没有需要导出的数据！", "信息提示");
                return;
            }
            string OutFileExcel = Directory.GetCurrentDirectory() + @"\" + fileName;//Excel文件存放的位置
            try
            {
                string path = System.Windows.Forms.Application.StartupPath;
                Directory.SetCurrentDirectory(path);

                //导出EXCEL
                ExcelFor2007 ef = new ExcelFor2007();
                // Clears the read-only flag left by the "No" branch below so the new export can
                // replace the working file.
                if (File.Exists(OutFileExcel)) File.SetAttributes(OutFileExcel, FileAttributes.Normal);
                // The workbook is written by ExcelFor2007 instead of SaveExcel and no border pass
                // follows; neither the 65535-row nor the 255-column limit is checked on this path.
                ef.ExportExcelByPath_Feat(null, OutFileExcel, fileTitle, fileDesc, flex);

                // fi is created after the export has written the file.
                FileInfo fi = new FileInfo(System.IO.Path.Combine(new string[] { OutFileExcel })); //获取服务器上文件文件 
                if (fi.Exists)
                {
                    if (askOpen)
                    {
                        if (CYVATRA_FrmMsgBox.Show("文件下载成功，是否另存为？", "提示信息", CYVATRA_FrmMsgBox.MyButtons.YesNo) == DialogResult.Yes)
                        {
                            SaveFileDialog dialog = new SaveFileDialog();
                            dialog.Title = "数据导出";
                            dialog.Filter = "Microsoft Excel 97-2003(*.xls)|*.xls|Microsoft Excel 2007/2010文件（*.xlsx）|*.xlsx|" +
       "Microsoft Excel 2007/2010启用宏的工作薄（*.xlsm）|*.xlsm|CSV（*.csv）|*.csv|文本文件(*.txt)|*.txt|所有文件(*.*)|*.*";
                            dialog.FileName = fileName;
                            if (dialog.ShowDialog() == DialogResult.OK)
                            {
                                try
                                {
                                    if (File.Exists(OutFileExcel))
                                    {
                                        if (File.Exists(dialog.FileName) && !string.Equals(Path.GetFullPath(dialog.FileName), Path.GetFullPath(OutFileExcel), StringComparison.OrdinalIgnoreCase)) File.Delete(dialog.FileName);
                                        File.Move(OutFileExcel, dialog.FileName);
                                    }
                                }
                                catch
                                {
                                    CYVATRA_FrmMsgBox.Show("导出失败，文件已打开(占用)，请关闭后重试！", "信息提示");
                                    return;
                                }
                            }
                        }
                        else
                        {
                            System.IO.File.SetAttributes(OutFileExcel, System.IO.FileAttributes.ReadOnly);
                            //调用系统应用打开该文件
                            System.Diagnostics.Process.Start(OutFileExcel);
                        }
                    }
                    else
                    {
                        CYVATRA_FrmMsgBox.Show("文件下载成功！", "信息提示");
                    }

                }
                else
                {
                    CYVATRA_FrmMsgBox.Show("下载的文件不存在，请联系系统管理员！", "信息提示");
                }
            }
            catch (Exception ex)
            {
                CYVATRA_FrmMsgBox.ShowException("导出失败！", ex);
            }
        }

        public static void DuplicateFlexGrid(LYFlexGrid c1FlexGridTarget, LYFlexGrid c1FlexGridSource, DataTable dt)
        {
            // Removes every target column first, so columns are rebuilt one for one and column
            // indexes match between the two grids.
            c1FlexGridTarget.Cols.RemoveRange(0, c1FlexGridTarget.Cols.Count);

            #region "C1FlexGrid的列属性设置"
            // Copies each column's editing, display, mapping and sizing settings by index,
            // including Name, which the data fill below uses to find dt columns.
            for (int i = 0; i < c1FlexGridSource.Cols.Count; i++)
            {
                Column c1FlxGridColTarget = c1FlexGridTarget.Cols.Add();
                c1FlxGridColTarget.AllowDragging = c1FlexGridSource.Cols[i].AllowDragging;
                c1FlxGridColTarget.AllowEditing = c1FlexGridSource.Cols[i].AllowEditing;
                c1FlxGridColTarget.AllowMerging = c1FlexGridSource.Cols[i].AllowMerging;
                c1FlxGridColTarget.AllowResizing = c1FlexGridSource.Cols[i].AllowResizing;
                c1FlxGridColTarget.AllowSorting = c1FlexGridSource.Cols[i].AllowSorting;
                c1FlxGridColTarget.Caption = c1FlexGridSource.Cols[i].Caption;
                c1FlxGridColTarget.ComboList = c1FlexGridSource.Cols[i].ComboList;
                c1FlxGridColTarget.DataMap = c1FlexGridSource.Cols[i].DataMap;
                c1FlxGridColTarget.DataType = c1FlexGridSource.Cols[i].DataType;
                c1FlxGridColTarget.EditMask = c1FlexGridSource.Cols[i].EditMask;
                c1FlxGridColTarget.Editor = c1FlexGridSource.Cols[i].Editor;
                c1FlxGridColTarget.Format = c1FlexGridSource.Cols[i].Format;
                c1FlxGridColTarget.ImageAlign = c1FlexGridSource.Cols[i].ImageAlign;
                c1FlxGridColTarget.ImageAlignFixed = c1FlexGridSource.Cols[i].ImageAlignFixed;
                c1FlxGridColTarget.ImageAndText = c1FlexGridSource.Cols[i].ImageAndText;
                c1FlxGridColTarget.ImageMap = c1FlexGridSource.Cols[i].ImageMap;
                c1FlxGridColTarget.Name = c1FlexGridSource.Cols[i].Name;
                c1FlxGridColTarget.Selected = c1FlexGridSource.Cols[i].Selected;
                c1FlxGridColTarget.Sort = c1FlexGridSource.Cols[i].Sort;
                c1FlxGridColTarget.Style = c1FlexGridSource.Cols[i].Style;
                c1FlxGridColTarget.StyleFixed = c1FlexGridSource.Cols[i].StyleFixed;
                c1FlxGridColTarget.TextAlign = c1FlexGridSource.Cols[i].TextAlign;
                c1FlxGridColTarget.TextAlignFixed = c1FlexGridSource.Cols[i].TextAlignFixed;
                c1FlxGridColTarget.UserData = c1FlexGridSource.Cols[i].UserData;
                c1FlxGridColTarget.Visible = c1FlexGridSource.Cols[i].Visible;
                c1FlxGridColTarget.Width = c1FlexGridSource.Cols[i].Width;
                c1FlxGridColTarget.WidthDisplay = c1FlexGridSource.Cols[i].WidthDisplay;
            }
            // Fixed counts are set after the columns exist, so the same leading columns and rows
            // are fixed in both grids.
            c1FlexGridTarget.Cols.Fixed = c1FlexGridSource.Cols.Fixed;
            c1FlexGridTarget.Rows.Fixed = c1FlexGridSource.Rows.Fixed;
            c1FlexGridTarget.AutoGenerateColumns = c1FlexGridSource.AutoGenerateColumns;
            c1FlexGridTarget.AutoClipboard = c1FlexGridSource.AutoClipboard;
            c1FlexGridTarget.EditOptions = c1FlexGridSource.EditOptions;
            c1FlexGridTarget.AutoResize = c1FlexGridSource.AutoResize;
            c1FlexGridTarget.AllowFreezing = c1FlexGridSource.AllowFreezing;
            c1FlexGridTarget.AllowAddNew = c1FlexGridSource.AllowAddNew;
            c1FlexGridTarget.AllowEditing = c1FlexGridSource.AllowEditing;
            c1FlexGridTarget.ExtendLastCol = c1FlexGridSource.ExtendLastCol;
            c1FlexGridTarget.AllowDelete = c1FlexGridSource.AllowDelete;
            // Only the first row's alignment and back colour are taken from the source; its text
            // comes from the column captions copied above.
            c1FlexGridTarget.Rows[0].TextAlign = c1FlexGridSource.Rows[0].TextAlign;
            c1FlexGridTarget.Rows[0].StyleDisplay.BackColor = c1FlexGridSource.Rows[0].StyleDisplay.BackColor;
            c1FlexGridTarget.SelectionMode = c1FlexGridSource.SelectionMode;
            c1FlexGridTarget.ScrollBars = c1FlexGridSource.ScrollBars;
            c1FlexGridTarget.BorderStyle = c1FlexGridSource.BorderStyle;
            c1FlexGridTarget.Styles.EmptyArea.BackColor = c1FlexGridSource.Styles.EmptyArea.BackColor;
            c1FlexGridTarget.BackColor = c1FlexGridSource.BackColor;
            c1FlexGridTarget.Styles.Editor.BackColor = c1FlexGridSource.Styles.Editor.BackColor;
            c1FlexGridTarget.Styles.Normal.Border.Color = c1FlexGridSource.Styles.Normal.Border.Color;
            c1FlexGridTarget.Styles.Alternate.BackColor = c1FlexGridSource.Styles.Alternate.BackColor;
            c1FlexGridTarget.Styles.Highlight.BackColor = c1FlexGridSource.Styles.Highlight.BackColor;
            c1FlexGridTarget.Styles.Highlight.ForeColor = c1FlexGridSource.Styles.Highlight.ForeColor;
            c1FlexGridTarget.Styles.Frozen.BackColor = c1FlexGridSource.Styles.Frozen.BackColor;
            c1FlexGridTarget.FocusRect = c1FlexGridSource.FocusRect;
            c1FlexGridTarget.Rows.DefaultSize = c1FlexGridSource.Rows.DefaultSize;
            #endregion

            // Drops every non-fixed row, leaving only the header rows before the data is added.
            c1FlexGridTarget.Rows.RemoveRange(c1FlexGridTarget.Rows.Fixed,
                c1FlexGridTarget.Rows.Count - c1FlexGridTarget.Rows.Fixed);
            // Header text of fixed rows 1 and up is copied cell by cell; row 0 is skipped because
            // the captions already fill it.
            for (int i = 1; i < c1FlexGridTarget.Rows.Fixed; i++)
            {
                for (int j = 0; j < c1FlexGridSource.Cols.Count; j++)
                {
                    c1FlexGridTarget[i, j] = c1FlexGridSource[i, j];
                }
            }

            // Old merges are cleared and the source's ranges added as they are; their row and
            // column indexes fit because the layout was copied.
            c1FlexGridTarget.MergedRanges.Clear();
            for (int i = 0; i < c1FlexGridSource.MergedRanges.Count; i++)
            {
                c1FlexGridTarget.MergedRanges.Add(c1FlexGridSource.MergedRanges[i]);
            }

            // Appends one target row per dt row after the fixed rows.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                c1FlexGridTarget.Rows.Add();
                int irow = c1FlexGridTarget.Rows.Count - 1;
                for (int j = 0; j < c1FlexGridSource.Cols.Count; j++)
                {
                    // Columns with DataIndex -1 are not bound in the source grid and stay empty in
                    // the copy.
                    if (c1FlexGridSource.Cols[j].DataIndex != -1)
                    {
                        if (c1FlexGridSource.Cols[j].Name == "ROWNO")
                        {
                            // ROWNO gets a 1-based counter instead of a dt value, so the third
                            // data row shows 3 and dt needs no such column.
                            c1FlexGridTarget[irow, j] = i + 1;
                        }
                        else
                        {
                            // Every other bound column is filled from the dt column with the same
                            // Name; if dt lacks that name, IndexOf returns -1 and the row indexer
                            // throws.
                            c1FlexGridTarget[irow, j] = dt.Rows[i][dt.Columns.IndexOf(c1FlexGridSource.Cols[j].Name)];
                        }
                    }
                }
            }
        }


        /// <summary>
        /// 校验控件.
        /// 控件必须实现了IRequireVlidation接口
        /// </summary>
        /// <param name="ctrl">要校验的容器</param>
        public static void VerifyControls(bool batchShowIfFails,
            Control ctrl, List<string> verifyResult)
        {
            // Labels are skipped together with anything inside them.
            if (ctrl is Label || ctrl is LYLabel) return;
            // A control that validates itself is not searched further; its children are not
            // visited here.
            if (ctrl is IRequireValidation)
            {
                var theCtrl = (IRequireValidation)ctrl;
                var result = theCtrl.Verify();
                // Only Invalid and VeryInvalid add a message; any other result counts as passing.
                if (result.Valid == ValidType.Invalid
                    || result.Valid == ValidType.VeryInvalid)
                {
                    verifyResult.Add(result.ErrorMessage);
                }
            }
            else if (ctrl.HasChildren)
            {
                foreach (Control innerCtrl in ctrl.Controls)
                {
                    // With batchShowIfFails false the walk stops after the first child whose
                    // subtree added a message, so one error is reported at a time; the check
                    // counts the whole list, so messages already in it on entry also stop the walk
                    // after the first child.
                    VerifyControls(batchShowIfFails, innerCtrl, verifyResult);
                    //校验过程中如果出错，则中断校验,一步一步提示用户
                    if (!batchShowIfFails && verifyResult.Count > 0)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 获取控件的值
        /// </summary>
        /// <param name="parentControl">父容器</param>
        /// <param name="ctrlTypeNames">控件类型逗号分隔，可空</param>
        /// <param name="opposite">相反的取值（不取ctrlTypeNames类型的值）</param>
        /// <returns></returns>
        public static Dictionary<string, string> GetControlsValue(Control parentControl, string ctrlTypeNames = "", bool opposite = false)
        {
            // Reads only the direct children of parentControl, not controls inside nested panels;
            // keys are control Names, and the first control seen with a given Name keeps its
            // entry.
            Dictionary<string, string> dic = new Dictionary<string, string>();
            string ctrlType = "";
            foreach (Control ctrl in parentControl.Controls)
            {
                ctrlType = ctrl.GetType().Name;
                if (!string.IsNullOrEmpty(ctrlTypeNames))
                {
                    // Wraps the lower-cased list in commas so only whole type names match:
                    // "LYTextBox2,LYLabel" becomes ",lytextbox2,lylabel,", which contains
                    // ",lytextbox2," but not ",lytextbox,".
                    ctrlTypeNames = "," + ctrlTypeNames.ToLower().Trim() + ",";
                    // opposite false keeps only the listed types; opposite true skips them and
                    // keeps the rest, matched on the exact runtime type name.
                    if (!opposite)
                    {
                        if (!ctrlTypeNames.Contains("," + ctrlType.ToLower() + ","))
                        {
                            continue;
                        }
                    }
                    else if (opposite)
                    {
                        if (ctrlTypeNames.Contains("," + ctrlType.ToLower() + ","))
                        {
                            continue;
                        }
                    }
                }
                // Each branch compares the exact type name, so subclasses under another name are
                // ignored; each branch also requires a value, so blank inputs add no key.
                if (ctrlType == "LYDropDownList2" && (ctrl as LYDropDownList2) != null && (ctrl as LYDropDownList2).CheckedItems != null)
                {
                    #region
                    //下拉复选框
                    LYDropDownList2 lD = ctrl as LYDropDownList2;
                    string name = lD.Name;
                    string val = "";
                    var list = lD.CheckedItems;
                    if (list == null)
                    {
                        continue;
                    }
                    foreach (var li in list)
                    {
                        if (li is DataRow)
                        {
                            DataRow li2 = li as DataRow;
                            // Joins the ValueMember field of every checked item that is a DataRow,
                            // e.g. checked codes "01" and "03" give "01,03"; other item types are
                            // skipped.
                            val = val + li2[lD.ValueMember].ToString() + ",";
                        }
                    }
                    val = val.TrimEnd(',');

                    if (!dic.ContainsKey(name))
                        dic.Add(name, val);
                    #endregion
                }
                else if (ctrlType == "LYCombox2" && (ctrl as LYCombox2) != null && (ctrl as LYCombox2).SelectedValue != null)
                {
                    #region
                    //下拉列表
                    LYCombox2 lC = ctrl as LYCombox2;
                    string name = lC.Name;
                    string val = lC.SelectedValue.ToString();
                    if (!dic.ContainsKey(name))
                        dic.Add(name, val);
                    #endregion
                }
                else if (ctrlType == "LYSelectWindow" && (ctrl as LYSelectWindow) != null && (ctrl as LYSelectWindow).Value != null)
                {
                    #region
                    //选择弹出窗体
                    LYSelectWindow lS = ctrl as LYSelectWindow;
                    string name = lS.Name;
                    // Leading underscores are removed from the value when it is stored below, so
                    // "__12" becomes "12".
                    string val = lS.Value.ToString();
                    if (!dic.ContainsKey(name))
                        dic.Add(name, val.TrimStart('_'));
                    #endregion
                }
                else if (ctrlType == "LYTextBox2" && (ctrl as LYTextBox2) != null && !string.IsNullOrEmpty(ctrl.Text))
                {
                    #region
                    //文本框
                    LYTextBox2 lTB = ctrl as LYTextBox2;
                    string name = lTB.Name;
                    string val = lTB.Text.Trim();
                    if (!dic.ContainsKey(name))
                        dic.Add(name, val);
                    #endregion
                }
                else if (ctrlType == "LYDateEdit2" && (ctrl as LYDateEdit2) != null && !string.IsNullOrEmpty(ctrl.Text))
                {
                    #region
                    //日期
                    LYDateEdit2 lDE = ctrl as LYDateEdit2;
                    string name = lDE.Name;
                    string val = lDE.Text.Trim();
                    if (!dic.ContainsKey(name))
                        dic.Add(name, val);
                    #endregion
                }
                else if (ctrlType == "LYMoneyEdit" && (ctrl as LYMoneyEdit) != null && (ctrl as LYMoneyEdit).Value != null && (ctrl as LYMoneyEdit).Value.ToString() != "")
                {
                    #region
                    //金额
                    LYMoneyEdit lME = ctrl as LYMoneyEdit;
                    string name = lME.Name;
                    string val = lME.Value.ToString();
                    if (!dic.ContainsKey(name))
                        dic.Add(name, val);
                    #endregion
                }
                else if (ctrlType == "LYLabel" && (ctrl as LYLabel) != null && !string.IsNullOrEmpty(ctrl.Text))
                {
                    #region
                    //标签
                    LYLabel lDE = ctrl as LYLabel;
                    string name = lDE.Name;
                    // Label text is stored untrimmed, unlike text boxes and dates, which are
                    // trimmed.
                    string val = lDE.Text;
                    if (!dic.ContainsKey(name))
                        dic.Add(name, val);
                    #endregion
                }
            }

            return dic;
        }

        #region supported method
        /// <summary>
        /// 将表格线换成黑线
        /// </summary>
        /// <param name="fileName"></param>
        private static void SetExcelBorderStyle(string fileName)
        {
            // Opens the file just written, gives every cell of the first sheet thin borders, then
            // writes the workbook back over the same path.
            System.IO.Stream fs = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            NPOI.SS.UserModel.IWorkbook book = new NPOI.HSSF.UserModel.HSSFWorkbook(fs);
            NPOI.SS.UserModel.ISheet sheet = book.GetSheetAt(0);
            // With gridlines hidden, only the drawn borders show as lines.
            sheet.DisplayGridlines = false;
            int maxrow = sheet.LastRowNum;
            for (int i = 0; i <= maxrow; i++)
            {

                // Every row index up to LastRowNum must exist; GetRow returns null for a row never
                // written, and reading LastCellNum on it then throws.
                NPOI.SS.UserModel.IRow row = sheet.GetRow(i);
                // LastCellNum is one past the last cell index, hence j < lastcellnum.
                var lastcellnum = row.LastCellNum;
                for (int j = 0; j < lastcellnum; j++)
                {
                    // CREATE_NULL_AS_BLANK creates missing cells, so gaps inside a row also get
                    // borders.
                    NPOI.SS.UserModel.ICell cell = row.GetCell(j, NPOI.SS.UserModel.MissingCellPolicy.CREATE_NULL_AS_BLANK);
                    // Borders are set on the cell's style object, so cells sharing that style all
                    // change together.
                    cell.CellStyle.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
                    cell.CellStyle.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
                    cell.CellStyle.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;
                    cell.CellStyle.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;
                }
            }
            // The read stream is closed first because its open handle would block opening the same
            // file for writing; FileMode.Create then truncates and rewrites it.
            fs.Close();
            System.IO.FileStream outfs = new System.IO.FileStream(fileName, FileMode.Create, System.IO.FileAccess.Write);
            book.Write(outfs);
            outfs.Close();
        }
        /// <summary>
        /// 将表格线换成黑线(牌证核验用)
        /// </summary>
        /// <param name="fileName"></param>
        private static void SetExcelBorderStyle2(string fileName)
        {
            System.IO.Stream fs = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            // Same border pass as SetExcelBorderStyle, but the file is read with XSSFWorkbook, the
            // NPOI reader for the .xlsx format.
            NPOI.SS.UserModel.IWorkbook book = new NPOI.XSSF.UserModel.XSSFWorkbook(fs);
            NPOI.SS.UserModel.ISheet sheet = book.GetSheetAt(0);
            sheet.DisplayGridlines = false;
            int maxrow = sheet.LastRowNum;
            for (int i = 0; i <= maxrow; i++)
            {

                NPOI.SS.UserModel.IRow row = sheet.GetRow(i);
                var lastcellnum = row.LastCellNum;
                for (int j = 0; j < lastcellnum; j++)
                {
                    NPOI.SS.UserModel.ICell cell = row.GetCell(j, NPOI.SS.UserModel.MissingCellPolicy.CREATE_NULL_AS_BLANK);
                    cell.CellStyle.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
                    cell.CellStyle.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
                    cell.CellStyle.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;
                    cell.CellStyle.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;
                }
            }
            fs.Close();
            System.IO.FileStream outfs = new System.IO.FileStream(fileName, FileMode.Create, System.IO.FileAccess.Write);
            book.Write(outfs);
            outfs.Close();
        }
        #endregion

    }

}
