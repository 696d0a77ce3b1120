using System;
using System.Collections.Generic;

namespace VELTALIX.Framework.Controls
{
    /// <summary>
    /// <c1:c1flexgrid> 列配置
    /// </summary>
    public class FlexGridColumn
    {
        private string name = null;
        /// <summary>
        /// 列名
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private string caption = null;
        /// <summary>
        /// 列标题
        /// </summary>
        public string Caption
        {
            get { return caption; }
            set { caption = value; }
        }

        private bool mAllowEditing = false;
        /// <summary>
        /// 允许编辑
        /// </summary>
        public bool AllowEditing
        {
            get { return mAllowEditing; }
            set { mAllowEditing = value; }
        }

        private FlexGridTextAlignment mAlignment = FlexGridTextAlignment.Left;
        /// <summary>
        /// 列对齐方式
        /// </summary>
        public FlexGridTextAlignment Alignment
        {
            get { return mAlignment; }
            set { mAlignment = value; }
        }

        private int mWidth = 100;
        /// <summary>
        /// 列宽度
        /// </summary>
        public int Width
        {
            get { return mWidth; }
            set 
            { 
                // Negative widths are clamped, so -5 is stored as 0.
                if(value < 0)
                {
                    mWidth= 0;
                }
                else
                {
                    mWidth = value; 
                }
            }
        }

        private bool mVisible = true;
        /// <summary>
        /// 列可见性
        /// </summary>
        public bool Visible
        {
            get { return mVisible; }
            set { mVisible = value; }
        }

        private string mCellFormat = string.Empty;
        public string CellFormat
        {
            get { return mCellFormat; }
            set { mCellFormat = value; }
        }
        public override string ToString()
        {
            List<string> lv_cols = new List<string>();
            lv_cols.Add(this.Caption);
            lv_cols.Add(this.Name);
            lv_cols.Add(this.AllowEditing.ToString());
            lv_cols.Add(this.Alignment.ToString());
            lv_cols.Add(this.Width.ToString());
            lv_cols.Add(this.Visible.ToString());
            lv_cols.Add(this.CellFormat ?? string.Empty);
            // Field order must match the indexes read in FromString. An empty CellFormat leaves a
            // trailing colon, e.g. "No:ROWNO:False:Center:40:True:". That reads back as seven
            // fields, and the format stays empty.
            return string.Join(":", lv_cols);
        }

        /// <summary>
        /// 判断当前列是否按钮列
        /// </summary>
        public bool IsButtonColumn
        {
            // Only an exact, case-sensitive match on the name marks a button column.
            get { return Name == "按钮"; }
        }

        public static FlexGridColumn FromString(string text)
        {
            FlexGridColumn lv_Result = new FlexGridColumn();
            // Fields are read by position after splitting on colons, with empty entries kept; the
            // format field takes the rest of the text. At least five fields are needed; the
            // visibility and format fields are optional. Tags pad fields with spaces, e.g.
            // "序号:ROWNUM   :false: left:80:true", so every field but the format is trimmed.
            string[] lv_cols = text.Split(new char[] { ':' }, 7);
            if(lv_cols.Length < 5)
            {
                throw new ArgumentException("不是有效的网格列字符串");
            }
            for (int i = 0; i < lv_cols.Length && i < 6; i++)
            {
                lv_cols[i] = lv_cols[i].Trim();
            }
            lv_Result.Caption = lv_cols[0];
            lv_Result.Name =lv_cols[1];
            lv_Result.AllowEditing = lv_cols[2].ToUpper() == "TRUE";
            string lv_align = lv_cols[3];
            if (string.Equals(lv_align, FlexGridTextAlignment.Center.ToString(), StringComparison.CurrentCultureIgnoreCase))
            {
                lv_Result.Alignment = FlexGridTextAlignment.Center;
            }
            else if (string.Equals(lv_align, FlexGridTextAlignment.Left.ToString(), StringComparison.CurrentCultureIgnoreCase))
            {
                lv_Result.Alignment = FlexGridTextAlignment.Left;
            }
            else
            {
                // Any text other than Center or Left, in any case, falls back to Right.
                lv_Result.Alignment = FlexGridTextAlignment.Right;
            }

            int lv_Width = 0;
            // A failed parse leaves 0, so an unreadable width gives a zero-width column.
            int.TryParse(lv_cols[4],out lv_Width);
            lv_Result.Width = lv_Width;
            // Visible keeps its default of true when the field is absent.
            if (lv_cols.Length > 5)
            {
                lv_Result.Visible = lv_cols[5].ToUpper() == "TRUE";
            }
            if (lv_cols.Length > 6)
            {
                lv_Result.CellFormat = lv_cols[6];
            }
            return lv_Result;
        }

        /// <summary>
        /// 生成序号列参数
        /// </summary>
        /// <returns></returns>
        public static FlexGridColumn NewRowNoCol()
        {
            FlexGridColumn lv_ColumnArg = new FlexGridColumn();
            lv_ColumnArg.Caption = "序号"; lv_ColumnArg.Name = "ROWNO";
            lv_ColumnArg.AllowEditing = false;
            lv_ColumnArg.Width = 40;
            lv_ColumnArg.Alignment = FlexGridTextAlignment.Center;
            lv_ColumnArg.Visible = true;
            return lv_ColumnArg;
        }
    }
}
