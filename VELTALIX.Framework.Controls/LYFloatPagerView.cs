using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace VELTALIX.Framework.Controls
{
    /// <summary>
    /// 浮在网格右下角的工具条：导出、新增行、删除行按钮，按 UseOutputButton/UseAddButton/UseDeleteButton 显示
    /// </summary>
    public class LYFloatPagerView : FlowLayoutPanel, IExtenderInit, IMutliProperty
    {
        private Control _target;
        private readonly Dictionary<string, Button> _buttons = new Dictionary<string, Button>();

        public LYFloatPagerView()
        {
            this.AutoSize = true;
            this.WrapContents = false;
            this.BackColor = Color.AliceBlue;
            AddButton(LYFloatPager.UseOutputButton, "导出", Output);
            AddButton(LYFloatPager.UseAddButton, "新增", AddRow);
            AddButton(LYFloatPager.UseDeleteButton, "删除", DeleteRow);
        }

        private void AddButton(string name, string text, EventHandler click)
        {
            Button button = new Button();
            button.Text = text;
            button.AutoSize = true;
            button.Visible = false;
            button.Click += click;
            _buttons[name] = button;
            this.Controls.Add(button);
        }

        public bool CloseTag { get; set; }

        public void Initialize(Control control)
        {
            if (control == null)
                throw new Exception("加载控件容器不能为空！");
            _target = control;
            control.Controls.Add(this);
            control.Resize += (s, e) => SetLocation();
            SetLocation();
        }

        public void Reload()
        {
            SetLocation();
        }

        public void SetLocation()
        {
            if (_target != null)
            {
                this.Location = new Point(Math.Max(_target.Width - this.Width - 20, 0), Math.Max(_target.Height - this.Height - 20, 0));
                this.BringToFront();
            }
        }

        public void SetPropertyValue(string propertyName, bool value)
        {
            Button button;
            if (_buttons.TryGetValue(propertyName, out button))
            {
                button.Visible = value;
                SetLocation();
            }
        }

        public bool GetPropertyValue(string propertyName)
        {
            Button button;
            return _buttons.TryGetValue(propertyName, out button) && button.Visible;
        }

        private DataTable Table
        {
            get
            {
                LYFlexGrid grid = _target as LYFlexGrid;
                return grid == null ? null : grid.FetchData();
            }
        }

        private void Output(object sender, EventArgs e)
        {
            C1.Win.C1FlexGrid.C1FlexGrid grid = _target as C1.Win.C1FlexGrid.C1FlexGrid;
            if (grid == null)
                return;
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = "Excel|*.xls";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    grid.SaveExcel(dialog.FileName, C1.Win.C1FlexGrid.FileFlags.IncludeFixedCells);
                }
            }
        }

        private void AddRow(object sender, EventArgs e)
        {
            DataTable table = Table;
            if (table != null)
                table.Rows.Add(table.NewRow());
        }

        private void DeleteRow(object sender, EventArgs e)
        {
            LYFlexGrid grid = _target as LYFlexGrid;
            DataTable table = Table;
            if (grid == null || table == null || grid.Row < grid.Rows.Fixed)
                return;
            DataRowView view = grid.Rows[grid.Row].DataSource as DataRowView;
            if (view != null)
                view.Row.Delete();
        }
    }

    /// <summary>
    /// LYFloatToolBar 挂到控件上的工具条，同 LYFloatPagerView
    /// </summary>
    public class LYFloatToolBarView : LYFloatPagerView
    {
    }
}
