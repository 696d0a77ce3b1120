/*
 * Extends the C1 text box with binding settings, a 140×21 starting size and an optional rounded
 * border drawn by hand. Text assignments go to both BaseText and Value of the base control. After
 * the base window procedure handles either of the two tested messages, WndProc takes the window's
 * device context. In EAPSilver style it fills the four corners with the nearest opaque ancestor
 * color, then pieces a border together from slices of a shared image chosen by ControlsStatus.
 * Clearing ReadOnly sets that state to 4.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using VELTALIX.Framework.Controls;

namespace VELTALIX.Framework.Controls
{
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(System.Windows.Forms.TextBox))]
    [Description("文本框控件")]
    [Category("Eap公共控件")]

    public class LYTextBox :C1.Win.C1Input.C1TextBox ,IControlDataBinding
	{
        /// <summary>
        /// GetWindowDC covers the whole window, so the border coordinates in WndProc are measured
        /// from the window's top-left corner.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern IntPtr GetWindowDC(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

		private System.ComponentModel.IContainer components = null;

        //子类化系统支持
        private EapControlSetting eapControlSet = new EapControlSetting();

        private bool _Required = false;
        private bool _IsShowThousandSymbol = false;
        private ConnectPropertyType connectPropertyType = ConnectPropertyType.Text;
        private bool _isFormat = false;

        private ControlsComm.ControlsStyle mLYControlsStyle = ControlsComm.ControlsStyle.Custom; 

        /// <summary>
        /// 创建新文本框控件
        /// </summary>
		public LYTextBox()
		{
			// AutoSize is off so the explicit 140×21 size set next is kept.
			this.AutoSize=false;
			this.Width =140;
			this.Height=21;

            if (LYControlsStyle == ControlsComm.ControlsStyle.EAPSilver)
            {
                BorderStyle = BorderStyle.None;
            }
		}

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.Anchor = System.Windows.Forms.AnchorStyles.Left;
        }


        [System.ComponentModel.TypeConverter(typeof(ExpandConverter))]
        [Category("数据库关联信息"), ReadOnly(false)]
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
        /// Reading returns base.Text, while writing never calls the base Text setter; the value
        /// goes to BaseText and Value instead.
        /// </summary>
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                //在绑定时有问题，将原值赋为BaseText
                base.BaseText = value;
                base.Value = value;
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

        public bool IsFormat
        {
            get
            {
                return this._isFormat;
            }
            set
            {
                this._isFormat = value;
            }
        }

        protected override void OnKeyUp(System.Windows.Forms.KeyEventArgs e)
        {

            base.OnKeyUp(e);
        }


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
            // Walks Parent up to four levels and returns the first BackColor that is not
            // Transparent; if all four are transparent it uses the owning form's BackColor.
            // WndProc uses it to paint the corners outside the rounded border.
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

        

        /// <summary>
        ///  只读属性
        /// </summary>
        public new bool ReadOnly
        {
            get
            {
                return base.ReadOnly;
            }
            set
            {
                base.ReadOnly = value;
                // Only turning read-only off changes the drawing state; turning it on leaves
                // ControlsStatus as it was.
                if (!value)
                {
                    ControlsStatus = 4;
                    AlreadyReDrawing = false;
                }
            }
        }

        /// <summary>
        /// State index for ControlsComm.GetImage; starts at 1 and is set to 4 by the ReadOnly
        /// setter or while painting a disabled or editable box.
        /// </summary>
        int ControlsStatus = 1;
        /// <summary>
        /// Set true after a full EAPSilver border has been drawn, and false again when ReadOnly is
        /// cleared.
        /// </summary>
        bool AlreadyReDrawing = false;

        protected override void WndProc(ref Message m)
        {
            // Base handling runs first so the border is drawn over the base output rather than
            // painted over by it.
            base.WndProc(ref m);

            if (m.Msg == 0xf || m.Msg == 0x133)
            {
               

                IntPtr hdc = GetWindowDC(m.HWnd);
                // No context means nothing to draw or release, so the base message result is left
                // as it is.
                if (hdc.ToInt32() == 0)
                {
                    return;
                }
                if (LYControlsStyle == ControlsComm.ControlsStyle.EAPSilver)
                {

                    // Any exception while drawing is swallowed; the remaining pieces are skipped,
                    // but Result is still cleared and the context released below.
                    try
                    {
                        
                        Graphics g = Graphics.FromHdc(hdc);
                        // The brush color comes from the nearest opaque ancestor, so the filled
                        // corners blend with what lies behind the control.
                        SolidBrush sb = new SolidBrush(GetParentBackColor);
                        // State 4 is chosen when the control is disabled or not read-only, so an
                        // ordinary editable box is also drawn with state 4.
                        if ((!Enabled) || (!ReadOnly)) ControlsStatus = 4;


                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                        // The top-left and both bottom squares are 5×5 and the top-right is 7×7;
                        // they cover the base corners before the rounded pieces go on top.
                        g.FillRectangle(sb, 0, 0, 5, 5);
                        g.FillRectangle(sb, this.Width - 7, 0, 7, 7);
                        g.FillRectangle(sb, 0, this.Height - 5, 5, 5);
                        g.FillRectangle(sb, this.Width - 5, this.Height - 5, 5, 5);

                        g.DrawImage(ControlsComm.GetImage(ControlsComm.ControlType.LYTextBox, ControlsStatus, 0, 0, 4, 4), 0, 0, 4, 4);
                        g.DrawImage(ControlsComm.GetImage(ControlsComm.ControlType.LYTextBox, ControlsStatus, 0, 4, 3, 3), 0, 4, 3, 3);
                        g.DrawImage(ControlsComm.GetImage(ControlsComm.ControlType.LYTextBox, ControlsStatus, 4, 0, 3, 4), 4, 0, 3, 4);
                        // The 100×4 top slice is stretched to Width - 13 from x = 7; with Width
                        // 140 it spans 127 pixels, up to x = 134, where the right-hand corner
                        // pieces at Width - 7 and Width - 4 take over.
                        g.DrawImage(ControlsComm.GetImage(ControlsComm.ControlType.LYTextBox, ControlsStatus, 8, 0, 100, 4), 7, 0, this.Width - 13, 4);
                        g.DrawImage(ControlsComm.GetImage(ControlsComm.ControlType.LYTextBox, ControlsStatus, 193, 0, 3, 3), this.Width - 7, 0, 3, 3);
                        g.DrawImage(ControlsComm.GetImage(ControlsComm.ControlType.LYTextBox, ControlsStatus, 196, 0, 4, 4), this.Width - 4, 0, 4, 4);
                        g.DrawImage(ControlsComm.GetImage(ControlsComm.ControlType.LYTextBox, ControlsStatus, 197, 4, 3, 3), this.Width - 3, 4, 3, 3);


                        // The side edges stretch a 2×10 slice to Height - 10 from y = 7; with
                        // Height 21 they span 11 pixels, from y = 7 up to 18.
                        g.DrawImage(ControlsComm.GetImage(ControlsComm.ControlType.LYTextBox, ControlsStatus, 0, 7, 2, 10), 0, 7, 2, this.Height - 10);
                        g.DrawImage(ControlsComm.GetImage(ControlsComm.ControlType.LYTextBox, ControlsStatus, 198, 7, 2, 10), this.Width - 2, 7, 2, this.Height - 10);

                        // The bottom-left corner is built from five one-pixel rows, 2 to 6 pixels
                        // wide, at Height - 5 through Height - 1, giving a stepped curve.
                        g.DrawImage(ControlsComm.GetImage(ControlsComm.ControlType.LYTextBox, ControlsStatus, 0, 20, 2, 1), 0, this.Height - 5, 2, 1);
                        g.DrawImage(ControlsComm.GetImage(ControlsComm.ControlType.LYTextBox, ControlsStatus, 0, 21, 3, 1), 0, this.Height - 4, 3, 1);
                        g.DrawImage(ControlsComm.GetImage(ControlsComm.ControlType.LYTextBox, ControlsStatus, 0, 22, 4, 1), 0, this.Height - 3, 4, 1);
                        g.DrawImage(ControlsComm.GetImage(ControlsComm.ControlType.LYTextBox, ControlsStatus, 0, 23, 5, 1), 0, this.Height - 2, 5, 1);
                        g.DrawImage(ControlsComm.GetImage(ControlsComm.ControlType.LYTextBox, ControlsStatus, 0, 24, 6, 1), 0, this.Height - 1, 6, 1);
                        // The bottom edge stretches a 100×2 slice to Width - 9 from x = 5; with
                        // Width 140 it reaches x = 135, the first column of the 5×5 bottom-right
                        // piece drawn next.
                        g.DrawImage(ControlsComm.GetImage(ControlsComm.ControlType.LYTextBox, ControlsStatus, 8, 23, 100, 2), 5, this.Height - 2, this.Width - 9, 2);
                        g.DrawImage(ControlsComm.GetImage(ControlsComm.ControlType.LYTextBox, ControlsStatus, 195, 20, 5, 5), this.Width - 5, this.Height - 5, 5, 5);

                        sb.Dispose();
                        g.Dispose();
                        AlreadyReDrawing = true;
                    }
                    catch {; }



                }
                // Result is cleared and the context released for both tested messages, whatever
                // the style.
                m.Result = IntPtr.Zero;
                ReleaseDC(m.HWnd, hdc);
                //风格开关
                return;
            }


        }

	
	}
}
