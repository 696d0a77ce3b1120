/*
 * A C1Combo that narrows its drop-down to one chosen visible column when clicked. In the EAPSilver
 * style, it also paints an image border over the control after the base window procedure runs.
 * Mouse and focus overrides set ControlsStatus, and WndProc passes that status to
 * ControlsComm.GetImage to choose the border images. The colour behind the corners comes from the
 * nearest ancestor whose BackColor is not transparent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using C1.Win.C1List;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace VELTALIX.Framework.Controls
{
    #region

    [ToolboxItem(false)]
    [Category("Eap公共控件")]
    [Description("显示项下拉列表的WINDOWS控件")]
    [ToolboxBitmap(typeof(C1Combo))]
    public class LYCombox : C1Combo
    {
        #region

        [DllImport("User32.dll")]
        static extern IntPtr GetWindowDC(IntPtr hWnd);
        [DllImport("user32.dll", EntryPoint = "ReleaseDC")]
        extern static int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        #endregion
        public LYCombox()
        {
            #region
            this.AutoSize = false;
            //设置外观
            //c1Combo设置外观的时候必须在这里设置，否则无效
            this.Width = 140;
            this.Height = 20;
            this.VisualStyle = VisualStyle.Office2007Blue;
            if (LYControlsStyle == ControlsComm.ControlsStyle.EAPSilver)
            {
                this.BorderStyle = BorderStyle.Fixed3D;
                if (this.Height < 23)
                {
                    this.Height = 23;
                }
            }
            #endregion
        }

        int showColCount = 1;

        public int ShowColCount
        {
            get { return showColCount; }
            set { showColCount = value; }
        }
        /// <summary>
        /// Zero-based index into the visible DisplayColumns, used only when DisplayMember is empty and more
        /// than ShowColIndex columns are visible.
        /// </summary>
        int showColIndex = 1;

        public int ShowColIndex
        {
            get { return showColIndex; }
            set { showColIndex = value; }
        }
        /// <summary>
        /// When true, OnClick hides all but one visible display column before the base click
        /// handling runs.
        /// </summary>
        bool isSetShowAreaCol = true;


        public bool IsSetShowAreaCol
        {
            get { return isSetShowAreaCol; }
            set { isSetShowAreaCol = value; }
        }

        /// <summary>
        /// Chooses the column to keep: the DisplayMember column when one is set, else visible
        /// column ShowColIndex when it is in range, else the first visible column. The kept column
        /// is widened to the control width minus 17, and every other visible column is hidden. For
        /// example, with visible A, B, C, ShowColIndex 1 and no DisplayMember, B is kept. The
        /// hidden columns stay hidden, so a later click finds only B visible and keeps it again.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            if (this.IsSetShowAreaCol == true)
            {
                List<C1.Win.C1List.C1DisplayColumn> columns = new List<C1DisplayColumn>();
                C1.Win.C1List.C1DisplayColumn item;
                foreach (C1.Win.C1List.C1DisplayColumn c1Column in this.Splits[0].DisplayColumns)
                {
                    item = c1Column;
                    if (item.Visible)
                    {
                        columns.Add(item);
                    }
                }
                if (columns.Count > 0)
                {
                    //选择的需要显示的列号 默认为绑定的第一列
                    C1.Win.C1List.C1DisplayColumn choicedColumn = columns[0];
                    if (this.DisplayMember != null && this.DisplayMember != "")
                    {
                        choicedColumn = this.Splits[0].DisplayColumns[this.DisplayMember];
                    }
                    else if (columns.Count > this.ShowColIndex)
                    {
                        // Indexes the visible list, so hidden columns do not count toward the
                        // position.
                        choicedColumn = columns[this.ShowColIndex];
                    }
                    foreach (C1.Win.C1List.C1DisplayColumn c1Col in columns)
                    {
                        item = c1Col;
                        if (item.Equals(choicedColumn))
                        {
                            item.Visible = true;
                            item.Width = this.Size.Width - 17;
                        }
                        else
                        {
                            item.Visible = false;
                        }
                    }
                }
            }


            base.OnClick(e);
        }

        [Category("数据库关联信息")]
        [ReadOnly(false)]
        [TypeConverter(typeof(ExpandConverter))]
        public EapControlSetting EapControlSet { set; get; } = new EapControlSetting();
        /// <summary>
        /// Empty override: base.OnMouseMove is not called, so MouseMove subscribers are not raised
        /// through this path.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
        }
        protected override void OnMouseEnter(EventArgs e)
        {
            // Status 2 selects the hover images on the next paint; OnMouseLeave and OnLostFocus
            // set it back to 1.
            ControlsStatus = 2;
            base.OnMouseEnter(e);
        }
        protected override void OnMouseLeave(EventArgs e)
        {
            ControlsStatus = 1;
            this.CreateControl();

            base.OnMouseLeave(e);
        }
        protected override void OnGotFocus(EventArgs e)
        {
            // Status 3 selects the focused images until focus or mouse-leave resets it.
            ControlsStatus = 3;
            base.OnGotFocus(e);
        }
        /// <summary>
        /// Resets the border status, then calls base.OnLostFocus so LostFocus handlers fire.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            ControlsStatus = 1;
            this.CreateControl();
            base.OnLostFocus(e);
        }
        #region


        /// <summary>
        /// Defaults to Custom. Only EAPSilver turns on the custom border painting in WndProc.
        /// </summary>
        ControlsComm.ControlsStyle mLYControlsStyle = ControlsComm.ControlsStyle.Custom;

        public ControlsComm.ControlsStyle LYControlsStyle
        {
            set
            {
                mLYControlsStyle = value;
            }
            get
            {
                return mLYControlsStyle;
            }
        }

        /// <summary>
        /// Border-image state read by WndProc: 1 after leave or focus loss, 2 on mouse enter, 3 on
        /// focus, 4 while disabled.
        /// </summary>
        int ControlsStatus = 1;

        /// <summary>
        /// Checks up to four ancestor levels for a non-transparent BackColor, then falls back to
        /// the form's BackColor.
        /// </summary>
        private Color GetParentBackColor
        {
            get
            {
                if (Parent != null && Parent.BackColor != Color.Transparent)
                {
                    return Parent.BackColor;
                }
                else if (Parent.Parent != null && Parent.Parent.BackColor != Color.Transparent)
                {
                    return Parent.Parent.BackColor;
                }
                else if (Parent.Parent.Parent != null && Parent.Parent.Parent.BackColor != Color.Transparent)
                {
                    return Parent.Parent.Parent.BackColor;
                }
                else if (Parent.Parent.Parent.Parent != null && Parent.Parent.Parent.Parent.BackColor != Color.Transparent)
                {
                    return Parent.Parent.Parent.Parent.BackColor;
                }
                else
                {
                    return FindForm().BackColor;
                }
            }
        }
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {

            base.WndProc(ref m);
            // Runs after base processing, so the drawn border lies on top. For the two messages
            // handled here, the window DC is fetched, drawn on only in the EAPSilver style, and
            // released afterwards.
            if (m.Msg == 0xf || m.Msg == 0x133)
            {
                IntPtr hdc = VELTALIX.Framework.Controls.LYCombox.GetWindowDC(m.HWnd);
                // A zero handle means there is nothing to draw on or release.
                if (hdc.ToInt32() == 0)
                {
                    return;
                }
                if (LYControlsStyle == ControlsComm.ControlsStyle.EAPSilver)
                {
                    try
                    {
                        // In editable mode, the child edit control (Controls[0]) is moved to the
                        // padding origin and sized to leave 22 pixels free on the right.
                        if (ComboStyle == ComboStyleEnum.Editable)
                        {
                            
                            Controls[0].Location = new Point(Padding.Left, Padding.Top);

                            Controls[0].Height = EditorFont.Height - 2;
                            Controls[0].Width = Width - 22 - Padding.Left;
                        }
                        // A single column fills the control width minus 3.
                        if (Columns.Count == 1)
                            ColumnWidth = Width - 3;
                        Graphics g = Graphics.FromHdc(hdc);
                        SolidBrush backBrush = new SolidBrush(GetParentBackColor);
                        // A disabled control switches to status 4 here and keeps it until a mouse
                        // or focus handler sets another value.
                        if (!this.Enabled)
                            ControlsStatus = 4;
                        g.SmoothingMode = SmoothingMode.AntiAlias;
                        
                        // Covers the four corners and the top and left one-pixel lines with the
                        // ancestor background, so the pieces drawn next sit on a matching
                        // backdrop.
                        g.FillRectangle(backBrush, 0, 0, 5, 5);
                        g.FillRectangle(backBrush, Width - 7, 0, 7, 7);
                        g.FillRectangle(backBrush, 0, Height - 5, 5, 5);
                        g.FillRectangle(backBrush, Width - 5, Height - 5, 5, 5);

                        //画一条白线跟上下的线段隔开
                        g.FillRectangle(backBrush, 0, 0, Width, 1);
                        g.FillRectangle(backBrush, 0, 0, 1, Height);

                        // Each call passes ControlsStatus and a source rectangle to GetImage, and
                        // the returned piece is drawn into the target rectangle, so strips
                        // stretch. For example, at Width 140 the 100-by-4 top piece spans 127
                        // pixels starting at x = 7.
                        g.DrawImage(ControlsComm.GetImage(ControlsComm.ControlType.LYCombox, ControlsStatus, 0, 0, 4, 4), 0, 0, 4, 4);
                        g.DrawImage(ControlsComm.GetImage(ControlsComm.ControlType.LYCombox, ControlsStatus, 0, 4, 3, 3), 0, 4, 3, 3);
                        g.DrawImage(ControlsComm.GetImage(ControlsComm.ControlType.LYCombox, ControlsStatus, 4, 0, 3, 4), 4, 0, 3, 4);
                        g.DrawImage(ControlsComm.GetImage(ControlsComm.ControlType.LYCombox, ControlsStatus, 8, 0, 100, 4), 7, 0, Width - 13, 4);

                        g.DrawImage(ControlsComm.GetImage(ControlsComm.ControlType.LYCombox, ControlsStatus, 0, 7, 2, 10), 0, 7, 2, Height-10); 
                        g.DrawImage(ControlsComm.GetImage(ControlsComm.ControlType.LYCombox, ControlsStatus, 198, 7, 2, 10), Width - 2, 7, 2, Height-10);


                        g.DrawImage(ControlsComm.GetImage(ControlsComm.ControlType.LYCombox, ControlsStatus, 0, 20, 2, 2), 0, Height - 5, 2, 2);
                        g.DrawImage(ControlsComm.GetImage(ControlsComm.ControlType.LYCombox, ControlsStatus, 0, 22, 3, 3), 0, Height - 3, 3, 3);
                        g.DrawImage(ControlsComm.GetImage(ControlsComm.ControlType.LYCombox, ControlsStatus, 3, 23, 2, 2), 3, Height - 2, 2, 2);
                        g.DrawImage(ControlsComm.GetImage(ControlsComm.ControlType.LYCombox, ControlsStatus, 8, 23, 100, 2), 5, Height - 2,Width - 9, 2);
                        // The right-hand 25-pixel piece is stretched to the full control height.
                        g.DrawImage(ControlsComm.GetImage(ControlsComm.ControlType.LYCombox, ControlsStatus, 175, 0, 25, 25), Width - 25, 0, 25, Height);
                        g.Dispose();
                    }
                    catch { }
                }
                m.Result = System.IntPtr.Zero;
                ReleaseDC(m.HWnd, hdc);

            }

        }
        #endregion


        #region 组件设计器生成的代码
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
              
            // components is only created by InitializeComponent. While it is null, only the base
            // dispose runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left)));
        }
        #endregion
        #endregion

    }
    #endregion
}
