/*
 * Panel that attaches itself inside a target control as a thin strip holding a single button,
 * letting the user shrink the target to a 16-pixel sliver and restore it. Initialize wires the
 * target's resize, paint, location, parent, visibility and mouse-enter events. Layout goes through
 * setLocation, which docks the strip on the edge opposite the target's own dock or anchor, and
 * setImage picks the button picture from that edge and the current state. A click runs
 * controlParent, which toggles between Collapsed (full size) and Hide (shrunk), restoring the
 * width and height saved while Collapsed. The strip appears when the pointer enters the target and
 * disappears after a timer or when the pointer leaves it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using VELTALIX.Framework.Controls.Properties;

namespace VELTALIX.Framework.Controls
{
    /// <summary>
    /// Hidden from the designer toolbox. An instance only works once Initialize has been given a
    /// target, either directly or through the one-argument constructor.
    /// </summary>
    [ToolboxItem(false)]
    public class LYAutoIndentBar:Panel,IExtenderInit
    {
        #region 私有字段
        /// <summary>
        /// Thickness in pixels of the strip and of the button across it; the same 16 also appears
        /// as a literal in dockFill, dockNone and parentHide.
        /// </summary>
        const int _length = 16;
        /// <summary>
        /// Upper bound for the button's length along the strip; below it, the length is one third
        /// of the target's matching side.
        /// </summary>
        const int _maxLength = 36;
        /// <summary>
        /// Milliseconds the strip stays visible after the pointer enters the target, used as the
        /// timer interval.
        /// </summary>
        const int _stamp = 5000;
        System.Windows.Forms.Control _target;
        ButtonState _state;
        Button _bt;
        /// <summary>
        /// Target's Dock captured by parentHide so parentCollapsed can put a Fill dock back.
        /// </summary>
        DockStyle _oldDock;
        /// <summary>
        /// Created lazily by InitTimer on the first start or stop.
        /// </summary>
        Timer _t;
        bool _initTag = true;
        bool _closeTag;
        /// <summary>
        /// Lock object that serializes Initialize calls.
        /// </summary>
        object obj = new object();
        bool isSnapshotNow = false;

        /// <summary>
        /// Target size recorded while the state is Collapsed, and restored by parentCollapsed. Both
        /// start at zero, so a restore before any size has been recorded would give a 0×0 target.
        /// </summary>
        int _oldWidth=0;
        int _oldHeight=0;

        /// <summary>
        /// controlParent clears this during a toggle so that shrinking the target does not
        /// overwrite the saved size.
        /// </summary>
        bool _sizeTag=true;//false不获取控件的宽和高

        #endregion

        #region 公共接口
        public LYAutoIndentBar()
        {
        }
        /// <summary>
        /// Convenience constructor that creates the strip and immediately attaches it to target.
        /// </summary>
        public LYAutoIndentBar(System.Windows.Forms.Control target):this()
        {
            Initialize(target);
        }
        /// <summary>
        /// Makes the target the strip's parent, so the strip docks inside the target's own client
        /// area, and builds the button. The strip starts invisible until the pointer enters the
        /// target, and a null target throws.
        /// </summary>
        public void Initialize(System.Windows.Forms.Control control)
        {
            lock (obj)
            {
                if (_initTag)
                {
                    if (control == null)
                        throw new Exception("加载控件容器不能为空！");

                    _target = control;
                    this.Parent = control;
                    this.Visible = false;
                    _bt = new Button();
                    _bt.Parent = this;                    
                    _bt.UseVisualStyleBackColor = false;
                    _bt.FlatStyle = FlatStyle.Standard;
                    _bt.BackgroundImageLayout = ImageLayout.Stretch;
                    _bt.Click += new EventHandler(_bt_Click);
                    // Moving off the button onto the surrounding strip also raises MouseLeave, so
                    // the strip hides only when the pointer is outside the strip's client area as
                    // well.
                    _bt.MouseLeave += (s, ev) =>
                    {
                        if (!this.ClientRectangle.Contains(this.PointToClient(Control.MousePosition)))
                            this.Visible = false;
                    };
                    // New strips start in Collapsed, meaning the target is at full size.
                    _state = ButtonState.Collapsed;
                    // These target events keep the strip's placement, button image and saved size
                    // in step with the target.
                    _target.VisibleChanged += new EventHandler(_target_VisibleChanged);
                    _target.LocationChanged += new EventHandler(_target_LocationChanged);
                    _target.ParentChanged += new EventHandler(_target_ParentChanged);
                    _target.Paint += new PaintEventHandler(_target_Paint);
                    _target.MouseEnter += new EventHandler(_target_MouseEnter);
                    _target.Resize += new EventHandler(_target_Resize);

                    _bt.Cursor = Cursors.Hand;

                    // Double-buffered, owner-drawn painting reduces flicker, since the strip is
                    // invalidated on every target paint.
                    SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | 
                        ControlStyles.OptimizedDoubleBuffer, true);
                }                
            }
        }

        /// <summary>
        /// Re-lays out the strip on every target resize. The new size is recorded only when it is
        /// the full size: the state is Collapsed and no toggle is in progress.
        /// </summary>
        void _target_Resize(object sender, EventArgs e)
        {
            if (_target == null)
                return;

            if (_sizeTag && _state == ButtonState.Collapsed)
            {
                _oldHeight = _target.Height;
                _oldWidth = _target.Width;
            }

            setLocation(_target);
        }

        void _target_Paint(object sender, PaintEventArgs e)
        {
            // Repaints the strip together with the target unless a snapshot is in progress.
            if (!isSnapshotNow)
            {
                Invalidate();
            }           

            // Records the size here too, under the same conditions as in _target_Resize.
            if (_sizeTag && _state == ButtonState.Collapsed)
            {
                _oldHeight = _target.Height;
                _oldWidth = _target.Width;
            }
        }

        void _target_ParentChanged(object sender, EventArgs e)
        {
            reload();
        }

        void _target_LocationChanged(object sender, EventArgs e)
        {
            reload();
        }

        void _target_VisibleChanged(object sender, EventArgs e)
        {
            reload();
        }

        /// <summary>
        /// Shared by the visibility, location and parent handlers. It re-docks the strip and then
        /// picks the image; the order matters because setImage reads the Dock that setLocation
        /// assigns.
        /// </summary>
        private void reload()
        {
            if (_target == null)
                return;

            setLocation(_target);
            setImage();
        }

        /// <summary>
        /// 设置位置
        /// </summary>
        private void setLocation(System.Windows.Forms.Control target)
        {
            // The strip goes on the edge opposite the one the target is docked to, because the
            // target shrinks toward its docked edge; a Left-docked target, for example, gets the
            // strip on its right. Fill is laid out like Left.
            switch (target.Dock)
            {
                case DockStyle.Left:
                    dockRight(target);
                    break;
                case DockStyle.Right:
                    dockLeft(target);
                    break;
                case DockStyle.Top:
                    dockBottom(target);
                    break;
                case DockStyle.Bottom:
                    dockTop(target);
                    break;
                case DockStyle.Fill:
                    dockFill(target);
                    break;
                case DockStyle.None:
                    // Only these exact three-side anchor combinations are treated like a dock to
                    // the shared side. Any other anchor, including the default Top|Left, falls
                    // through to dockNone.
                    if (target.Anchor == (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right))
                    {
                        dockBottom(target);
                    }
                    else if (target.Anchor == (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left))
                    {
                        dockRight(target);
                    }
                    else if (target.Anchor == (AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right))
                    {
                        dockTop(target);
                    }
                    else if (target.Anchor == (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right))
                    {
                        dockLeft(target);
                    }
                    else
                    {
                        dockNone(target);
                    }
                   
                    break;                
            }
        }
        /// <summary>
        /// Vertical strip 16 wide spanning the target's height, with the button centred vertically.
        /// For example, height 90 gives length min(30, 36) = 30 at y = 30, and height 300 gives 36
        /// at y = 132.
        /// </summary>
        private void dockLeft(System.Windows.Forms.Control target)
        {
            int length = target.Height / 3 > _maxLength ? _maxLength : target.Height / 3;
            this.Size = new Size(_length, target.Height);
            _bt.Size=new Size(_length,length);
            _bt.Location = new Point(0, (target.Height - length) / 2);
            this.Dock = DockStyle.Left;

        }
        private void dockRight(System.Windows.Forms.Control target)
        {
            int length = target.Height / 3 > _maxLength ? _maxLength : target.Height / 3;
            this.Size = new Size(_length,target.Height);                      
            _bt.Size=new Size(_length,length);
            _bt.Location = new Point(0, (target.Height - length) / 2);
            this.Dock = DockStyle.Right;
        }
        /// <summary>
        /// Same layout as dockRight; the strip docks Right, so a Fill-docked target gets the
        /// right-edge images and is shrunk by width.
        /// </summary>
        private void dockFill(System.Windows.Forms.Control target)
        {
            int length = target.Height / 3 > _maxLength ? _maxLength : target.Height / 3;
            this.Size = new Size(_length,target.Height);
            _bt.Size=new Size(16,length);
            _bt.Location=new Point(0,(target.Height-length)/2);
            this.Dock = DockStyle.Right;

        }
        /// <summary>
        /// Horizontal counterpart: the button length is a third of the width, capped at 36, and
        /// centred horizontally; width 60, for example, gives length 20 at x = 20.
        /// </summary>
        private void dockTop(System.Windows.Forms.Control target)
        {
            int length = target.Width / 3 > _maxLength ? _maxLength : target.Width / 3;
            this.Size = new Size(target.Width,_length);
            _bt.Size=new Size(length,_length);
            _bt.Location = new Point((target.Width - length) / 2, 0);
            this.Dock = DockStyle.Top;
        }
        private void dockBottom(System.Windows.Forms.Control target)
        {
            int length = target.Width / 3 > _maxLength ? _maxLength : target.Width / 3;
            this.Size = new Size(target.Width,_length);
            _bt.Size = new Size(length,_length);
            _bt.Location = new Point((target.Width - length) / 2, 0);
            this.Dock = DockStyle.Bottom;
        }
        /// <summary>
        /// Without a usable dock or anchor, a 16×16 button sits undocked in the target's top-left
        /// corner.
        /// </summary>
        private void dockNone(System.Windows.Forms.Control target)
        {
            this.Dock = DockStyle.None;
            this.Size = new Size(16, 16);
            _bt.Size = new Size(16, 16);
            _bt.Location = new Point(0, 0);
            this.Location = new Point(0, 0);
        }

        /// <summary>
        /// 设置按钮背景图片
        /// </summary>
        private void setImage()
        {
            // Chooses the image from the strip's edge, not the target's, together with the state.
            // dockFill docks the strip Right, so a Fill-docked target gets the Right images.
            switch (this.Dock)
            {
                case DockStyle.Top:
                    if (_state == ButtonState.Collapsed)
                    {
                        _bt.BackgroundImage = GetUpCollapsed();
                    }
                    else if (_state == ButtonState.Hide)
                    {
                        _bt.BackgroundImage = GetUpHide();
                    }
                    break;
                case DockStyle.Bottom:
                    if (_state == ButtonState.Collapsed)
                    {
                        _bt.BackgroundImage = GetDownCollapsed();
                    }
                    else if (_state == ButtonState.Hide)
                    {
                        _bt.BackgroundImage = GetDownHide();
                    }
                    break;
                case DockStyle.Left:
                    if (_state == ButtonState.Collapsed)
                    {
                        _bt.BackgroundImage = GetLeftCollapsed();
                    }
                    else if (_state == ButtonState.Hide)
                    {
                        _bt.BackgroundImage = GetLeftHide();
                    }
                    break;
                case DockStyle.Right:
                    if (_state == ButtonState.Collapsed)
                    {
                        _bt.BackgroundImage = GetRightCollapsed();
                    }
                    else if (_state == ButtonState.Hide)
                    {
                        _bt.BackgroundImage = GetRightHide();
                    }
                    break;
                case DockStyle.Fill:
                    if (_state == ButtonState.Collapsed)
                    {
                        _bt.BackgroundImage = GetNoneCollapsed();
                    }
                    else if (_state == ButtonState.Hide)
                    {
                        _bt.BackgroundImage = GetNoneHide();
                    }
                    break;
                case DockStyle.None:
                    if (_state == ButtonState.Collapsed)
                    {
                        _bt.BackgroundImage = GetNoneCollapsed();
                    }
                    else if (_state == ButtonState.Hide)
                    {
                        _bt.BackgroundImage = GetNoneHide();
                    }
                    break;
            }          
            
            
        }
        #region 图片处理

        /// <summary>
        /// Up and Down make the same two ExtractImageV calls on the UpDown resource, with the first
        /// argument swapped between the two states; Left and Right do the same with ExtractImageH
        /// on LeftRight.
        /// </summary>
        private Image GetUpCollapsed()
        {
            Image tempimage= Resources.UpDown;
            return tempimage.ExtractImageV(2, 4);
        }
        private Image GetUpHide()
        {
            Image tempimage = Resources.UpDown;
            return tempimage.ExtractImageV(1, 4);
        }
        private Image GetDownCollapsed()
        {
            Image tempimage = Resources.UpDown;
            return tempimage.ExtractImageV(1, 4);
        }
        private Image GetDownHide()
        {
            Image tempimage = Resources.UpDown;
            return tempimage.ExtractImageV(2, 4);
        }
        private Image GetLeftCollapsed()
        {
            Image tempimage = Resources.LeftRight;
            return tempimage.ExtractImageH(2, 4);
        }
        private Image GetLeftHide()
        {
            Image tempimage = Resources.LeftRight;
            return tempimage.ExtractImageH(1, 4);           
        }
        private Image GetRightCollapsed()
        {
            Image tempimage = Resources.LeftRight;
            return tempimage.ExtractImageH(1, 4);
        }
        private Image GetRightHide()
        {
            Image tempimage = Resources.LeftRight;
            return tempimage.ExtractImageH(2, 4);            
        }
        /// <summary>
        /// Both None getters make the identical call, so the corner button looks the same in either
        /// state.
        /// </summary>
        private Image GetNoneCollapsed()
        {
            Image tempimage = Resources.LeftRight;
            return tempimage.ExtractImageH(1, 4);
        }
        private Image GetNoneHide()
        {
            Image tempimage = Resources.LeftRight;
            return tempimage.ExtractImageH(1, 4);
        }
        #endregion

        /// <summary>
        /// Collapsed means the target is at its full, saved size; Hide means it has been shrunk to
        /// the strip thickness.
        /// </summary>
        private enum ButtonState
        {
            /// <summary>
            /// 收起态
            /// </summary>
            Collapsed,
            /// <summary>
            /// 隐藏态
            /// </summary>
            Hide
        }

        

        /// <summary>
        /// Each click toggles the target between its two sizes.
        /// </summary>
        void _bt_Click(object sender, EventArgs e)
        {
            controlParent();            
        }

        /// <summary>
        /// 控制当前控件的状态
        /// </summary>
        private void controlParent()
        {
            if (_target == null)
                return;
            // Turned off for the whole toggle, because resizing the target raises Resize and Paint
            // while _state is still Collapsed. Without this, the shrunk size would overwrite the
            // saved full size.
            _sizeTag = false;
            if (_state == ButtonState.Collapsed)
            {
                parentHide();
                // The state changes only after the resize, which matches the Collapsed check in
                // the size recorders.
                _state = ButtonState.Hide;
            }
            else if (_state == ButtonState.Hide)
            {
                parentCollapsed();
                _state = ButtonState.Collapsed;
            }
            // The image is refreshed after the state flips, so it shows the new state.
            setImage();
            _sizeTag = true;
        }
        /// <summary>
        /// 显示控件，收缩态
        /// </summary>
        private void parentCollapsed()
        {
            // Gives a formerly Fill-docked target back the Fill dock that parentHide swapped for
            // Left.
            if (_oldDock == DockStyle.Fill)
                _target.Dock = _oldDock;

            // Restores the width and height recorded while Collapsed.
            _target.Size = new Size(_oldWidth, _oldHeight);
        }
        /// <summary>
        /// 隐藏控件，变成按钮
        /// </summary>
        private void parentHide()
        {
            // Captured before any change, so parentCollapsed knows whether to put Fill back.
            _oldDock = _target.Dock;
            if (_oldDock == DockStyle.Fill)
            {
                // A Fill-docked control takes its size from its parent, so it is docked Left to
                // let its width be reduced.
                _target.Dock = DockStyle.Left;
            }
            // Shrinks along the axis facing the strip: a Top or Bottom strip sets the height, a
            // side strip sets the width, and an undocked corner button makes the target 16×16.
            switch (this.Dock)
            {
                case DockStyle.Bottom:
                    _target.Height = 16;
                    break;
                case DockStyle.Top:
                    //解决当GroupBox的高度等于16时显示出问题
                    if (_target is GroupBox)
                    {
                        _target.Height = 32;
                    }
                    else
                    {
                        _target.Height = 16;
                    }
                    break;
                case DockStyle.Left:
                    _target.Width = 16;
                    break;
                case DockStyle.Right:
                    _target.Width = 16;
                    break;
                case DockStyle.Fill:
                    _target.Width = 16;
                    break;
                case DockStyle.None:
                    _target.Size = new Size(16, 16);
                    break;                
            }            
        }

        #region mouseenter、mouseleave事件，按钮短暂显示

        /// <summary>
        /// Creates the timer once; later calls reuse it.
        /// </summary>
        private void InitTimer()
        {
            if (_t == null)
            {
                _t = new Timer();
                _t.Interval = _stamp;
                _t.Tick += new EventHandler(_t_Tick);
            }
        }

        /// <summary>
        /// Each tick hides the strip; the timer is stopped only when the pointer enters the strip.
        /// </summary>
        void _t_Tick(object sender, EventArgs e)
        {
            this.Visible = false;
        }

        private void StartTimer()
        {
            InitTimer();
            _t.Start();
        }

        private void StopTimer()
        {
            InitTimer();
            _t.Stop();
        }

        /// <summary>
        /// Shows the strip when the pointer enters the target and starts the five-second countdown.
        /// </summary>
        void _target_MouseEnter(object sender, EventArgs e)
        {
            this.Visible = true;
            StartTimer();
        }
        /// <summary>
        /// Stopping the timer keeps the strip visible while the pointer is over it.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            StopTimer();
        }
        /// <summary>
        /// Moving onto the child button also counts as leaving the panel, so the strip hides only
        /// once the pointer is outside its client area.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (this.ClientRectangle.Contains(this.PointToClient(Control.MousePosition)))
                return;
            this.Visible = false;
        }
        #endregion

        #region IExtenderInit接口

        public void Reload()
        {
        }
        public void SetLocation()
        {
        }

        #endregion

        /// <summary>
        /// 是否关闭功能
        /// </summary>
        public Boolean CloseTag
        {
            get { return _closeTag; }
            set { _closeTag = value;}
        }

        #endregion
    }
}
