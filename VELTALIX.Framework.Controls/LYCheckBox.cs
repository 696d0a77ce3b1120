/*
 * Extends the C1 check box with data-binding settings and an optional hand-drawn box. Mouse-enter,
 * focus and their reverse events record an integer visual state in ControlsStatus. After the base
 * window procedure handles either of the two tested messages, WndProc takes the window's device
 * context. When LYControlsStyle is EAPSilver, it then draws a 15×15 box image for that state and,
 * if checked, a check-mark image over it, on the side chosen by RightToLeft. The binding settings
 * (EapControlSet, ConnectProperty, Required, IsShowThousandSymbol) are only stored here for other
 * code to read.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;


namespace VELTALIX.Framework.Controls
{
    /// <summary>
    /// 公共控件多选框
    /// </summary>
    [Description("多选框控件")]
    [ToolboxBitmap(typeof(System.Windows.Forms.CheckBox))]

    public class LYCheckBox : C1.Win.C1Input.C1CheckBox, IControlDataBinding
    {
        private System.ComponentModel.IContainer components = null;

        //子类化系统支持
        private EapControlSetting eapControlSet = new EapControlSetting();

        private bool _Required = false;
        private bool _IsShowThousandSymbol = false;
        /// <summary>
        /// Defaults to Text unless a designer or caller sets another ConnectPropertyType.
        /// </summary>
        private ConnectPropertyType connectPropertyType = ConnectPropertyType.Text;

        /// <summary>
        /// Starts as Custom, so the drawing in WndProc stays off until LYControlsStyle is set to
        /// EAPSilver.
        /// </summary>
        private ControlsComm.ControlsStyle mLYControlsStyle = ControlsComm.ControlsStyle.Custom;

        /// <summary>
        /// State passed to ControlsComm.GetImage: 1 after mouse leave or focus loss, 2 on mouse
        /// enter, 3 on focus, 4 when the control is found disabled while painting.
        /// </summary>
        int ControlsStatus = 1;
        /// <summary>
        /// 公共控件多选框
        /// </summary>
        public LYCheckBox()
        {
           
           // AutoSize is turned off so the control keeps the size its container or designer gives
           // it.
           this.AutoSize = false;
            if (LYControlsStyle == ControlsComm.ControlsStyle.EAPSilver)
            {
                this.BorderStyle = BorderStyle.None;
            }
        }

        [ReadOnly(false)]
        [Category("数据库关联信息")]
        [TypeConverter(typeof(ExpandConverter))]
        public EapControlSetting EapControlSet
        {
            get
            {
                return this.eapControlSet;
            }
            set
            {
                this.eapControlSet = value;
            }
        }

        /// <summary>
        /// 判断是否非空
        /// </summary>
        public bool Required
        {
            get
            { return this._Required; }
            set
            { this._Required = value; }
        }

        /// <summary>
        /// 是否显示千分位符号
        /// </summary>
        public bool IsShowThousandSymbol
        {
            get
            {
                return this._IsShowThousandSymbol;
            }
            set
            {
                this._IsShowThousandSymbol = value;
            }
        }


        /// <summary>
        /// 数据关联属性[绑定属性,默认是Text文本控件]
        /// </summary>
        [Category("数据库关联信息")]
        [Description("数据字段关联控件属性")]
        public ConnectPropertyType ConnectProperty
        {
            set
            {
                this.connectPropertyType = value;
            }
            get
            {
                return this.connectPropertyType;
            }
        }

        #region 状态调整
        /// <summary>
        /// Empty and does not call base, so the base mouse-move handling is skipped; ControlsStatus
        /// changes only on enter, leave and focus events.
        /// </summary>
        protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
        {
         
        }

        protected override void OnMouseEnter(System.EventArgs e)
        {
            ControlsStatus = 2;
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
                 // Mouse leave and focus loss both return to state 1, so moving the mouse away
                 // from a focused box also drops the focus state.
                 ControlsStatus = 1;            
                base.OnMouseLeave(e);
        }

        protected override void OnGotFocus(System.EventArgs e)
        {
            ControlsStatus = 3;
            base.OnGotFocus(e);
        }

        protected override void OnLostFocus(System.EventArgs e)
        {
            ControlsStatus = 1;
            base.OnLostFocus(e);
        }

        /// <summary>
        /// GetWindowDC covers the whole window, non-client area included, so drawing coordinates
        /// start at the window's top-left corner; each context obtained must be handed back with
        /// ReleaseDC.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern IntPtr GetWindowDC(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        /// <summary>
        /// 重画模式
        /// </summary>
        public ControlsComm.ControlsStyle LYControlsStyle
        {
            set { mLYControlsStyle = value; }
            get { return mLYControlsStyle; }
        }

        /// <summary>
        /// 得当父窗体的背景色
        /// </summary>
        private Color GetParentBackColor
        {
            // Walks up to four ancestors and returns the first BackColor that is not Transparent,
            // falling back to the owning form's BackColor.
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
        
        

        protected override void WndProc(ref Message m)
        {
            // The base class handles every message first, so for the two tested messages the
            // custom box is painted on top of what the base control drew.
            base.WndProc(ref m);

            if (m.Msg == 0xf || m.Msg == 0x133)
            {
                IntPtr hdc = GetWindowDC(m.HWnd);
                // With no context there is nothing to draw or release, so it returns and m.Result
                // keeps the base value.
                if (hdc.ToInt32() == 0)
                {
                    return;
                }
                //启用风格
                if (LYControlsStyle == ControlsComm.ControlsStyle.EAPSilver)
                {
                    // State 4 replaces hover or focus while disabled; it stays until the next
                    // enter, leave or focus event sets another value.
                    if (!Enabled) ControlsStatus = 4;
                    Graphics g = Graphics.FromHdc(hdc);

                   
                    if (this.RightToLeft == RightToLeft.No)
                    {
                        // The 25×25 source image is scaled into a 15×15 bitmap and drawn at
                        // Padding.Left, centred vertically: with Height 21, y = (21 - 15) / 2 = 3.
                        Bitmap nImage = new Bitmap(ControlsComm.GetImage(ControlsComm.ControlType.LYCheckBox, ControlsStatus, 0, 0, 25, 25), new System.Drawing.Size(15, 15));

                        g.DrawImage(nImage, this.Padding.Left, (this.Height - 15) / 2, 15, 15);
                        nImage.Dispose();
                        // The check mark is a second image drawn over the box at the same spot, so
                        // an unchecked box shows only the frame.
                        if (this.Checked)
                        {
                            nImage = new Bitmap(ControlsComm.GetImage(ControlsComm.ControlType.AllImag, ControlsStatus, 900 , 200 , 25, 25), new System.Drawing.Size(15, 15));
                            g.DrawImage(nImage, this.Padding.Left, (this.Height - 15) / 2, 15, 15);
                            nImage.Dispose();
                        }
                    }
                    else
                    {
                        // Right-to-left moves the box to the right edge: Width 100 and
                        // Padding.Right 2 give x = 100 - 15 - 2 = 83; here DrawImage scales the
                        // 25×25 image to 15×15 without a temporary bitmap.
                        g.DrawImage(ControlsComm.GetImage(ControlsComm.ControlType.LYCheckBox, ControlsStatus, 0, 0, 25, 25), this.Width - 15 - this.Padding.Right, (this.Height - 15) / 2, 15, 15);
                        if (this.Checked)
                        {
                            g.DrawImage(ControlsComm.GetImage(ControlsComm.ControlType.AllImag, ControlsStatus, 900 , 200 , 25, 25), this.Width - 15 - this.Padding.Right, (this.Height - 15) / 2, 15, 15);
                        }
                    }
                    g.Dispose();

                }
                // Result is cleared and the context released for both tested messages, whatever
                // the style.
                m.Result = IntPtr.Zero;
                ReleaseDC(m.HWnd, hdc);
                //风格开关
                return;
            }


        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit dispose, and only once
            // InitializeComponent has created it.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Anchor = System.Windows.Forms.AnchorStyles.Left;
        }
    }
}
