/*
 * A C1 date editor subclass that adds data-binding settings, a string Text setter that parses
 * dates, and an optional skin painted over the window. The mouse and focus overrides keep
 * ControlsStatus at normal, hover, focus or disabled. When LYControlsStyle is EAPSilver, WndProc
 * uses that state to pick which slices of the skin images to draw. After the drop-down closes, the
 * value is set again from the text, or from the value captured at construction when the text is
 * blank.
 */
using System;
using C1.Win.C1Input;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace VELTALIX.Framework.Controls
{
    /// <summary>
    /// 时间控件
    /// </summary>
    [Category("Eap公共控件"), Description("时间控件"), ToolboxItem(false)]
    [ToolboxBitmap(typeof(DateTimePicker))]    
    public class LYDateTimePicker : C1DateEdit, IControlDataBinding
    {
        /// <summary>
        /// Required component name.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Value captured at construction; OnDropDownClosed restores it when the text is left
        /// blank.
        /// </summary>
        private object objValue = null;
        /// <summary>
        /// Binding settings edited in the designer through ExpandConverter; the setter replaces the
        /// whole object.
        /// </summary>
        private EapControlSetting eapControlSet = new EapControlSetting();

        bool _Required = false;
        bool _IsShowThousandSymbol = false;
        ConnectPropertyType connectPropertyType = ConnectPropertyType.Text;

        /// <summary>
        /// Creates new LYDateTimePicker
        /// </summary>
        public LYDateTimePicker()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            // The size is fixed at 155 by 20, with AutoSize turned off so it stays that way.
            this.AutoSize = false;
            this.Width = 155;
            this.Height = 20;
            if (this.LYControlsStyle == ControlsComm.ControlsStyle.EAPSilver)
            {
                this.ButtonWidth = 25;
                this.VisibleButtons = DropDownControlButtonFlags.DropDown;
                this.VisualStyle = VisualStyle.Office2007Blue;
                this.BorderStyle = BorderStyle.None;
                this.BackColor = Color.White;
            }
            objValue = this.Value;
        }

        #region 扩展属性
        /// <summary>
        /// 文本，赋值时解析为日期
        /// </summary>
        public new string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                // Null or empty text clears the box; DateTime.Parse throws FormatException on
                // other text that is not a date.
                if (string.IsNullOrEmpty(value))
                {
                    this.Value = DBNull.Value;
                }
                else
                {
                    this.Value = DateTime.Parse(value);
                }
            }
        }

        /// <summary>
        /// 匹配属性
        /// </summary>
        [Category("数据库关联信息"), ReadOnly(false), TypeConverter(typeof(ExpandConverter))]
        public EapControlSetting EapControlSet
        {
            get
            {
                return eapControlSet;
            }
            set
            {
                eapControlSet = value;
            }
        }

        /// <summary>
        /// 设置控制必填
        /// </summary>
        public bool Required
        {
            get
            {
                return _Required;
            }
            set
            {
                _Required = value;
            }
        }

        /// <summary>
        /// 设置是否显示千分位符号
        /// </summary>
        public bool IsShowThousandSymbol
        {
            get
            {
                return _IsShowThousandSymbol;
            }
            set
            {
                _IsShowThousandSymbol = value;
            }
        }




        /// <summary>
        /// 数据绑定是控件中的属性
        /// </summary>
        [Category("数据库关联信息"), Description("数据字段关联控件属性")]
        public ConnectPropertyType ConnectProperty
        {
            get
            {
                return connectPropertyType;
            }
            set
            {
                connectPropertyType = value;
            }
        }
        #endregion


        #region  事件整理
        /// <summary>
        /// The empty override skips the base handler, so MouseMove handlers are not raised through
        /// it.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            // The hover state selects the hover slices of the skin on the next paint.
            ControlsStatus = 2;//ControlsComm.Hover
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            // A focused control keeps its focus look when the pointer leaves.
            if (this.Focused == false)
            {
                ControlsStatus = 1;//ControlsComm.Normal
            }
            base.OnMouseLeave(e);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            ControlsStatus = 3;//ControlsComm.Focus
            base.OnGotFocus(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            ControlsStatus = 1;//ControlsComm.Normal
            base.OnLostFocus(e);
        }

        #endregion

        #region 控件皮肤整理
        /// <summary>
        /// Shared by the mouse, focus and paint code; WndProc passes it to GetImage to pick the
        /// slices for the current state.
        /// </summary>
        private int ControlsStatus = 1;//ControlsComm.Normal;

        /// <summary>
        /// 皮肤风格
        /// </summary>
        private ControlsComm.ControlsStyle mLYControlsStyle = ControlsComm.ControlsStyle.Custom;
        /// <summary>
        /// 皮肤风格
        /// </summary>
        public ControlsComm.ControlsStyle LYControlsStyle
        {
            get
            {
                return this.mLYControlsStyle;
            }
            set
            {
                this.mLYControlsStyle = value;
            }
        }

        /// <summary>
        /// Checks up to four ancestors for the first BackColor that is not transparent and
        /// otherwise uses the form's. The result fills the corners that the rounded skin leaves
        /// uncovered.
        /// </summary>
        private Color GetParentBackColor
        {
            get
            {
                if (this.Parent != null && this.Parent.BackColor != Color.Transparent)
                {
                    return this.Parent.BackColor;
                }
                else if (this.Parent.Parent != null && this.Parent.Parent.BackColor != Color.Transparent)
                {
                    return this.Parent.Parent.BackColor;
                }
                else if (this.Parent.Parent.Parent != null && this.Parent.Parent.Parent.BackColor != Color.Transparent)
                {
                    return this.Parent.Parent.Parent.BackColor;
                }
                else if (this.Parent.Parent.Parent.Parent != null && this.Parent.Parent.Parent.Parent.BackColor != Color.Transparent)
                {
                    return this.Parent.Parent.Parent.Parent.BackColor;
                }
                else//窗体的背景
                {
                    return this.FindForm().BackColor;
                }
            }
        }

        /// <summary>
        /// GetWindowDC gives a drawing context for the whole window, so painting can cover the
        /// border as well as the client area; each context obtained is paired with ReleaseDC.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern IntPtr GetWindowDC(IntPtr hWnd);


        [DllImport("user32.dll")]
        private static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);//释放设备DC。

        protected override void WndProc(ref Message m)
        {
            // The base paints first, so the skin is drawn over the editor's own output.
            base.WndProc(ref m);

            if (m.Msg == 0x000F || m.Msg == 0x0133)
            {

                IntPtr hDC = GetWindowDC(m.HWnd);//获取设备DC。
                // A zero handle means no context was obtained; returning here leaves nothing to
                // release.
                if (hDC.ToInt32() == 0) //处理当hDC为零时GetWindowDC失败的情况。
                {
                    return;
                }

                if (this.LYControlsStyle == ControlsComm.ControlsStyle.EAPSilver)
                {
                    // Any exception while painting the skin is swallowed by the empty catch, so
                    // the message still completes and the context is still released.
                    try
                    {

                        #region 皮肤整理
                        // A disabled control uses state 4 for every slice drawn below.
                        if (!(this.Enabled))
                            ControlsStatus = 4;//ControlsComm.Disable
                        // The drop-down button image is taken again from the shared sprite for the
                        // current state on every paint.
                        this.ButtonImages.DropImage = (Image)ControlsComm.GetImage(ControlsComm.ControlType.AllImag, ControlsStatus, 600, 198, 25, 20);

                        Graphics g = Graphics.FromHdc(hDC);
                        SolidBrush sb = new SolidBrush(GetParentBackColor);
                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                        //平滑模式，填补四个角透明的问题  

                        g.FillRectangle(sb, 0, 0, 5, 5);
                        // The corners are filled with the background colour before the skin images
                        // are drawn, so transparent pixels in the rounded corners show the
                        // parent's colour.
                        g.FillRectangle(sb, this.Width - 7, 0, 7, 7);
                        g.FillRectangle(sb, 0, this.Height - 5, 5, 5);
                        g.FillRectangle(sb, this.Width - 5, this.Height - 5, 5, 5);

                        // Eight slices are drawn: four corners at fixed size, top and bottom edges
                        // stretched across the width, and both sides stretched down the height.
                        // Example: a width of 155 and a height of 20 give a top edge at x 7 that
                        // is 142 wide, a top-right corner at x 148, and side strips at y 7 that
                        // are 10 tall.
                        g.DrawImage((Image)ControlsComm.GetImage(ControlsComm.ControlType.LYDateTime, ControlsStatus, 0, 0, 7, 7), 0, 0, 7, 7);
                        g.DrawImage((Image)ControlsComm.GetImage(ControlsComm.ControlType.LYDateTime, ControlsStatus, 8, 0, 100, 4), 7, 0, this.Width - 13, 4);
                        g.DrawImage((Image)ControlsComm.GetImage(ControlsComm.ControlType.LYDateTime, ControlsStatus, 193, 0, 7, 7), this.Width - 7, 0, 7, 7);
                        g.DrawImage((Image)ControlsComm.GetImage(ControlsComm.ControlType.LYDateTime, ControlsStatus, 0, 7, 2, 10), 0, 7, 2, this.Height - 10);
                        g.DrawImage((Image)ControlsComm.GetImage(ControlsComm.ControlType.LYDateTime, ControlsStatus, 198, 7, 2, 10), this.Width - 2, 7, 2, this.Height - 10);
                        g.DrawImage((Image)ControlsComm.GetImage(ControlsComm.ControlType.LYDateTime, ControlsStatus, 0, 20, 5, 5), 0, this.Height - 5, 5, 5);
                        g.DrawImage((Image)ControlsComm.GetImage(ControlsComm.ControlType.LYDateTime, ControlsStatus, 8, 23, 100, 2), 5, this.Height - 2, this.Width - 9, 2);
                        g.DrawImage((Image)ControlsComm.GetImage(ControlsComm.ControlType.LYDateTime, ControlsStatus, 195, 20, 5, 5), this.Width - 5, this.Height - 5, 5, 5);
                        sb.Dispose();
                        g.Dispose();
                        #endregion 皮肤整理
                    }
                    catch { }
                }


                // The result is cleared and the context released for both messages, whether or not
                // the skin was drawn.
                m.Result = IntPtr.Zero;
                ReleaseDC(m.HWnd, hDC);//释放设备DC。
            }
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
        }

        #endregion

        #region 公共方法
        /// <summary>
        /// Returns an empty string in every case.
        /// </summary>
        public string GetSystemDataTimeStr()
        {
            string strDateTime = string.Empty;
            return strDateTime;
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the container that Dispose releases, and anchors the control to the left.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Anchor = AnchorStyles.Left;
        }

        #endregion

        #region override
        protected override void OnDropDownClosed(DropDownClosedEventArgs e)
        {
            base.OnDropDownClosed(e);


            // Blank text, including text of only spaces, restores the value captured at
            // construction instead of writing an empty string.
            if (string.IsNullOrEmpty(this.Text.Trim()))
            {
                //空值绑定STRING类型时会报错，需要改成NULL类型
                this.Value = objValue;
            }
            else
            {
                // Otherwise the displayed string itself is assigned to Value.
                this.Value = this.Text;
            }
        }
        #endregion override
    }

}
