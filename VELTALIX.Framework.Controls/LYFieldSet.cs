/*
 * A bordered panel that can fold down to a short strip and expand again. On its first paint it
 * adds a picture-box toggle button and a title label, and records its expanded height, its anchor
 * and its parent's height. Folding shrinks it to Fold_Height, hides its other children, and moves
 * every sibling whose top lies lower up by the freed space. Bottom-anchored sibling panels grow to
 * fill that space, and expanding reverses all of these steps. OnSizeChanged keeps the stored
 * expanded height current, and Reset passes down to child controls that can be reset.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Drawing2D;

using System.Drawing.Imaging;
using System.Drawing.Design;
using System.Resources;

namespace VELTALIX.Framework.Controls
{
    /// <summary>
    /// 折叠面板控件
    /// </summary>
    [ToolboxBitmap(typeof(GroupBox))]
    [DefaultProperty("Title")]
    [Description("折叠面板控件，可以设置分组标题、显示更多和重置等")]
    public class LYFieldSet : Panel,VELTALIX.Framework.Controls.IResettable
    {
        /// <summary>
        /// Stays true until the first paint runs AddCont. Until then, IsFold only records the
        /// wanted state, and AddCont applies it.
        /// </summary>
        private bool _first = true;
        /// <summary>
        /// The expanded height that Expand restores. Folding and resizing of neighbouring panels
        /// adjust it even while this panel is folded.
        /// </summary>
        private int _height;
        /// <summary>
        /// The parent's height from the last resize. It lets a folded, bottom-anchored panel add
        /// the parent's growth to its expanded height.
        /// </summary>
        private int _parentHeight;
        /// <summary>
        /// The anchor captured at first paint. Fold removes Bottom from the live Anchor, and this
        /// copy lets Expand put it back.
        /// </summary>
        private AnchorStyles _anchorstyles;
        PictureBox hiddeButton = new PictureBox();
        Label lbTitle = new Label();
        //图片按钮的位置
        int _pic_weight = 13;
        /// <summary>
        /// The top offset of the button. The web-style line is drawn 6 pixels below it.
        /// </summary>
        int _pic_height = 0;
        //分组名称
        string _title = "";
        //是否折叠
        bool _isFold = false;
        //网页样式更多信息
        bool _isWebStyle = false;
        //展开是否显示标题
        bool _isShowTitle = false;
        //折叠的高度
        int fold_height = 20;
        //折叠后是否隐藏控件
        bool fold_isVisible = true;
        //显示按钮图片
        Image _showImage = Properties.Resource.TS;
        //隐藏按钮图片
        Image _hiddenImage = Properties.Resource.TT;
        //边框颜色
        Color _lineColor = System.Drawing.Color.LightBlue;
        private System.ComponentModel.IContainer components = null;
        private ToolTip aTT;

        /// <summary>
        /// 构造函数，设置顶端距离和背景色
        /// </summary>
        public LYFieldSet()
        {
            // The 15-pixel top padding keeps docked children clear of the band where the button
            // and title sit.
            this.Padding = new Padding(0, 15, 0, 0);
            this.BackColor = Color.White;
        }

        /// <summary>
        /// 展开和隐藏时产生的事件
        /// </summary>
        [Description("折叠展开和收缩时触发事件"), Category("PropertyChanged"), Browsable(true)]
        public event EventHandler FoldChanged;

        /// <summary>
        /// 是否增加滚动条
        /// </summary>
        [Browsable(false)]
        public new AutoScaleMode AutoScroll
        {
            // Hidden from the designer and read-only, so the inherited scrolling setting cannot be
            // changed through this member.
            get
            {
                return AutoScaleMode.None;
            }
        }

        /// <summary>
        /// 组名
        /// </summary>
        [DefaultValue("")]
        [Description("分组名称")]
        public string Title
        {
            get { return _title; }
            set
            {
                // After the first paint, a new title reaches only the tooltip, which reads _title
                // on each mouse enter. The label text is copied just once, in AddCont.
                if (_title != value)
                {
                    _title = value;
                }
            }
        }

        /// <summary>
        /// 是否自动调整大小
        /// </summary>
        [Browsable(false)]
        public new bool AutoSize
        {
            get { return false; }
        }
        
        /// <summary>
        /// 是否折叠
        /// </summary>
        [DefaultValue(false)]
        [Description("是否折叠")]
        public bool IsFold
        {
            get { return _isFold; }
            set
            {
                if (_isFold != value)
                {
                    // Before the first paint this only stores the flag. After that, a differing
                    // value runs HiddeClick, which flips the panel into that state. FoldChanged is
                    // not raised on this path.
                    if (_first)
                        _isFold = value;
                    else
                        HiddeClick();
                }
            }
        }

        /// <summary>
        /// 是否网页样式风格
        /// </summary>
        [Description("是否网页更多信息风格")]
        [DefaultValue(false)]
        public bool IS_WebStyle
        {
            get { return this._isWebStyle; }
            set
            {
                if (_isWebStyle != value)
                {
                    _isWebStyle = value;
                }
            }
        }

        /// <summary>
        /// 是否显示标题
        /// </summary>
        [Description("展开时是否显示分组名称")]
        [DefaultValue(false)]
        public bool IsShowTitle
        {
            get { return this._isShowTitle; }
            set
            {
                if (_isShowTitle != value)
                {
                    _isShowTitle = value;
                }
            }
        }

        /// <summary>
        /// 折叠的高度
        /// </summary>
        [DefaultValue(20)]
        [Description("折叠的高度")]
        public int Fold_Height
        {
            // OnSizeChanged treats a height equal to this value as the folded state. A panel whose
            // expanded height matches it therefore never updates its stored expanded height.
            get { return this.fold_height; }
            set
            {
                if (fold_height != value)
                {
                    fold_height = value;
                }
            }
        }

        /// <summary>
        /// 折叠后是否隐藏
        /// </summary>
        [DefaultValue(true)]
        [Description("折叠后是否隐藏控件")]
        public bool Fold_IsVisible
        {
            // When true, Fold hides every child except the button and the title, and shows the
            // title.
            get { return this.fold_isVisible; }
            set
            {
                if (this.fold_isVisible != value)
                {
                    fold_isVisible = value;
                }
            }
        }

        /// <summary>
        /// 显示按钮图片
        /// </summary>
        [DefaultValue(typeof(Image), "")]
        [Description("分组显示按钮图片")]
        public Image ImageShow
        {
            get { return this._showImage; }
            set
            {
                if (_showImage != value)
                {
                    _showImage = value;
                    //按钮样式发生变化之后，重画图标
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// 隐藏按钮图片
        /// </summary>
        [DefaultValue(typeof(Image), "")]
        [Description("分组折叠按钮图片")]
        public Image ImageHidden
        {
            get { return this._hiddenImage; }
            set
            {
                if (_hiddenImage != value)
                {
                    _hiddenImage = value;
                    //按钮样式发生变化之后，重画图标
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// 分组框边框颜色
        /// </summary>
        [DefaultValue(typeof(Color), "LightBlue")]
        [Description("边框颜色")]
        public System.Drawing.Color LineColor
        {
            get { return this._lineColor; }
            set
            {
                if (_lineColor != value)
                {
                    _lineColor = value;
                    //边框颜色发生变化之后，重画边框
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// 重画函数
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Web style replaces the button images and the right offset on every paint, so
            // ImageShow and ImageHidden have no effect in this mode. When folded, the line is
            // painted in the background colour, which covers any line drawn earlier.
            if (_isWebStyle)
            {
                lbTitle.Text = "";
                _showImage = Properties.Resource.T_ZD;
                _hiddenImage = Properties.Resource.T_SQ;
                _pic_weight = 50;

                Graphics g = e.Graphics;
                if (!_isFold)
                {
                    g.DrawLine(new Pen(_lineColor, (float)0.5), new Point(15, _pic_height + 6), new Point(this.Width - _pic_weight, _pic_height + 6));
                }
                else
                {
                    g.DrawLine(new Pen(this.BackColor, (float)0.5), new Point(15, _pic_height + 6), new Point(this.Width - _pic_weight, _pic_height + 6));
                }
            }
            // Setup is put off until the first paint, when Parent and the designed size are in
            // place.
            if (_first)
            {
                AddCont(e);
            }
            // Draws the rounded border over the whole client area; see CreatePath for the inset.
            if (!_isWebStyle)
            {
                Graphics g = e.Graphics;
                g.SmoothingMode = SmoothingMode.AntiAlias;
                Rectangle rect = new Rectangle(0, 0, this.Width, this.Height);
                GraphicsPath pth = CreatePath(rect, 10);
                g.DrawPath(new Pen(_lineColor), pth);
            }
            base.OnPaint(e);
        }

        /// <summary>
        /// 折叠和展开按钮的点击事件
        /// </summary>
        private void hiddeButton_Click(object sender, EventArgs e)
        {
            HiddeClick();
            // Raised only for clicks on the button. Programmatic calls to HiddeClick or IsFold do
            // not raise it.
            if (FoldChanged != null)
                FoldChanged(this, e);
        }

        /// <summary>
        /// 实现收缩和展开的函数
        /// </summary>
        public void HiddeClick()
        {
            if (!_isFold) //达到折叠的效果
            {
                Fold();
            }
            else  //达到展开的效果
            {
                Expand();
            }
            // Repaints so the border or web-style line follows the new height and state.
            this.Invalidate();
        }

        /// <summary>
        /// 折叠函数
        /// </summary>
        private void Fold()
        {
            // Example: with _height 100 and fold_height 20, a sibling at Y=150 moves to Y=70. A
            // bottom-anchored LYFieldSet below grows by 80, and its stored height does too. A
            // folded sibling only has its stored height raised, so its later Expand fills the
            // space.
            this.Height = fold_height;
            hiddeButton.Image = _showImage;
            _isFold = true;
            if (fold_isVisible)
            {
                lbTitle.Location = new Point(12, 23);
                lbTitle.Visible = true;
            }
            // The flags are tested through their names. Dropping Bottom keeps a resize of the
            // parent from stretching the folded strip.
            if (_anchorstyles.ToString().Contains("Bottom"))
            {
                AnchorStyles anchorstyles = AnchorStyles.None;
                if (_anchorstyles.ToString().Contains("Left"))
                    anchorstyles |= AnchorStyles.Left;
                if (_anchorstyles.ToString().Contains("Top"))
                    anchorstyles |= AnchorStyles.Top;
                if (_anchorstyles.ToString().Contains("Right"))
                    anchorstyles |= AnchorStyles.Right;
                this.Anchor = anchorstyles;
            }
            foreach (Control ctl in this.Parent.Controls)
            {
                // Any sibling whose top is lower than this panel's top moves, including ones off
                // to the side. This panel itself never matches.
                if (ctl.Location.Y > this.Location.Y)
                {
                    ctl.Location = new System.Drawing.Point(ctl.Location.X, ctl.Location.Y - this._height + fold_height);

                    if (ctl is LYFieldSet)
                    {
                        LYFieldSet ctlt = (LYFieldSet)ctl;
                        if (ctlt._anchorstyles.ToString().Contains("Bottom"))
                        {
                            ctlt._height = ctlt._height + _height - fold_height;
                            if (ctlt._isFold == false)
                                ctlt.Height = ctlt.Height + _height - fold_height;
                        }
                    }
                }
            }
            for (int i = 0; i < this.Controls.Count; i++)
            {
                // The button and title are picked out by the names AddCont gives them.
                if (this.Controls[i].Name != "hiddeButton" && this.Controls[i].Name != "lbTitle" && fold_isVisible)
                    this.Controls[i].Visible = false;
            }
        }

        /// <summary>
        /// 展开函数
        /// </summary>
        private void Expand()
        {
            // The anchor is only restored if it included Bottom, because Fold changes the anchor
            // only in that case.
            this.Height = _height;
            hiddeButton.Image = _hiddenImage;

            if (_anchorstyles.ToString().Contains("Bottom"))
            {
                this.Anchor = _anchorstyles;
            }
            foreach (Control ctl in this.Parent.Controls)
            {
                if (ctl.Location.Y > this.Location.Y)
                {
                    ctl.Location = new System.Drawing.Point(ctl.Location.X, ctl.Location.Y + this._height - fold_height);
                    if (ctl is LYFieldSet)
                    {
                        LYFieldSet ctlt = (LYFieldSet)ctl;
                        if (ctlt._anchorstyles.ToString().Contains("Bottom"))
                        {
                            ctlt._height = ctlt._height - _height + fold_height;
                            if (ctlt._isFold == false)
                                ctlt.Height = ctlt.Height - _height + fold_height;
                        }
                    }

                }
            }
            // The state flips after siblings are moved back. Then every child is shown, and the
            // title is hidden again unless IsShowTitle is set.
            _isFold = false;
            for (int i = 0; i < this.Controls.Count; i++)
            {
                this.Controls[i].Visible = true;
            }
            lbTitle.Location = new Point(12, 6);
            if (!_isShowTitle)
                lbTitle.Visible = false;
        }

        /// <summary>
        /// 添加所需的控件
        /// </summary>
        /// <param name="paniorEventArgs"></param>
        private void AddCont(PaintEventArgs paniorEventArgs)
        {
            // Runs once. Because _first is cleared here, the click handler is attached a single
            // time.
            hiddeButton.Name = "hiddeButton";
            hiddeButton.Image = _hiddenImage;
            hiddeButton.Location = new System.Drawing.Point(this.Width - _pic_weight, _pic_height);
            hiddeButton.Click += new EventHandler(hiddeButton_Click);
            // A panel that fills its parent gets no visible toggle.
            if (this.Dock == DockStyle.Fill)
                hiddeButton.Visible = false;
            this.Controls.Add(hiddeButton);
            _first = false;
            // The expanded height is captured before the Fold call below, so a panel that starts
            // folded still knows its designed height.
            _height = this.Height;
            _anchorstyles = this.Anchor;
            _parentHeight = this.Parent.Height;
            lbTitle.BackColor = this.BackColor;
            lbTitle.Name = "lbTitle";
            lbTitle.Text = _title;
            lbTitle.AutoSize = true;
            lbTitle.Padding = new Padding(1, 0, 1, 0);
            lbTitle.Location = new System.Drawing.Point(12, 6);
            lbTitle.Visible = _isShowTitle;
            this.Controls.Add(lbTitle);
            if (_isFold)
            {
                Fold();
            }

            //相邻控件调整
            if (_anchorstyles.ToString().Contains("Bottom"))
            {
                foreach (Control ctl in this.Parent.Controls)
                {
                    if (ctl is LYFieldSet)
                    {
                        LYFieldSet ctlt = (LYFieldSet)ctl;
                        if (ctlt.IsFold && ctlt != this)
                        {
                            if (this.Height == this.fold_height)
                                _height = _height + ctlt._height - fold_height;
                            if (!_isFold)
                                this.Height = this.Height + ctlt._height - fold_height;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 鼠标放入折叠按钮上显示提示信息
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseEnter(EventArgs e)
        {
            //鼠标放上显示提示文字
            if (aTT == null)
                aTT = new ToolTip();
            // The tooltip is created on first use and refreshed with the current title on every
            // mouse enter.
            aTT.SetToolTip(this.hiddeButton, _title);
            base.OnMouseEnter(e);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            // Keeps the button pinned to the right edge after any resize.
            hiddeButton.Location = new System.Drawing.Point(this.Width - _pic_weight, _pic_height);
            // Any height other than the folded height is taken as the new expanded height.
            if (this.Height != fold_height && _height != this.Height)
            {
                _height = this.Height;
            }
            // While folded and bottom-anchored, a change in the parent's height is added to the
            // expanded height. Example: the parent grows from 400 to 450, so _height goes from 100
            // to 150.
            if (this.Height == fold_height && _anchorstyles.ToString().Contains("Bottom") && this.Parent.Height != _parentHeight)
            {
                _height = _height + this.Parent.Height - _parentHeight;
            }
            if (this.Parent != null)
                _parentHeight = this.Parent.Height;

            this.Invalidate();
            base.OnSizeChanged(e);
        }

        /// <summary>
        /// The top edge is moved down 10 pixels to leave a band for the button and title. Width and
        /// height are cut by 1 so the right and bottom strokes stay inside the control. The radius
        /// is used as the arc's bounding-box size. The final arc repeats the first so the outline
        /// closes.
        /// </summary>
        private GraphicsPath CreatePath(Rectangle rect, int radius)
        {
            GraphicsPath path = new GraphicsPath();
            rect = new Rectangle(rect.X, rect.Y + 10, rect.Width - 1, rect.Height - 11);
            path.AddArc(rect.X, rect.Y, radius, radius, 180, 90);
            path.AddArc(rect.Right - radius, rect.Y, radius, radius, 270, 90);
            path.AddArc(rect.Right - radius, rect.Bottom - radius, radius, radius, 0, 90);
            path.AddArc(rect.X, rect.Bottom - radius, radius, radius, 90, 90);
            path.AddArc(rect.X, rect.Y, radius, radius, 180, 90);
            return path;
        }

        /// <summary>
        /// Only direct children are reached. Resettable controls inside a non-resettable container
        /// are skipped.
        /// </summary>
        public void Reset()
        {
            foreach (Control ctl in this.Controls)
            {
                if (ctl is VELTALIX.Framework.Controls.IResettable)
                {
                    ((VELTALIX.Framework.Controls.IResettable)ctl).Reset();
                }
            }
        }

        #region IResettable 成员
        /// <summary>
        /// The explicit interface member forwards to the public Reset.
        /// </summary>
        void VELTALIX.Framework.Controls.IResettable.Reset()
        {
            Reset();
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // The tooltip is created lazily and is not part of components, so it is disposed on
            // its own.
            if (disposing && aTT != null)
            {
                aTT.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

    }
}
