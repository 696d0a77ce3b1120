/*
 * Small clickable image placed on a target control that empties the target's Text when clicked.
 * Initialize, which the target-taking constructor calls, stores the target, creates the
 * LYExtenderCtrlBind link, starts the button hidden and wires the click handler. SetLocation sizes
 * and places the button from the target's dimensions, and Reload just repeats it. SetLocation
 * reads _target, so Initialize must run first.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using System.ComponentModel;

namespace VELTALIX.Framework.Controls
{
    [ToolboxItem(false)]
    public class LYTextClearButton : PictureBox, IExtenderInit
    {
        private const int _length = 16;
        private Control _target;
        private LYExtenderCtrlBind _ctrlBind;
        private bool _closeTag;
        private bool _initTag = true;
        private object obj = new object();
        public LYTextClearButton()
            : base() { }
        public LYTextClearButton(Control target)
            : this()
        {
            this.Initialize(target);
        }
        #region IExtenderInit 成员

        public void Initialize(Control control)
        {
            bool lockTaken = false;
            try
            {
                // The lockTaken pattern makes the finally block release the monitor only if Enter
                // acquired it. Concurrent Initialize calls therefore run their setup one at a
                // time.
                Monitor.Enter(obj, ref lockTaken);
                if (_initTag)
                {
                    if (control == null)
                        throw new Exception("加载控件容器不能为空！");

                    _target = control;
                    this.BackColor = Color.AliceBlue;
                    _ctrlBind = new LYExtenderCtrlBind(control, this, true);

                    this.Visible = false;

                    this.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
                    this.Image = global::VELTALIX.Framework.Controls.Properties.Resource.TextClear;
                    this.Cursor = Cursors.Hand;
                    this.Click += new EventHandler(LYTextClearButton_Click);
                }
            }
            finally
            {
                if (lockTaken) Monitor.Exit(obj);
            }
        }
        #endregion

        void LYTextClearButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Text is set through reflection, so any target type with a Text property is
                // cleared and a target without one is left alone. Any exception from the setter is
                // discarded.
                PropertyInfo property = this._target.GetType().GetProperty("Text");
                if (property != null)
                {
                    property.SetValue(this._target, "", null);
                }
            }
            catch (Exception)
            {

            }
        }
        #region IExtenderInit 成员

        public void Reload()
        {

            this.SetLocation();
        }

        public void SetLocation()
        {
            // The button is a square two pixels smaller than the target's height. For example, a
            // 22-pixel-high target gives a 20 by 20 button, vertically centred at y = (22 - 20) /
            // 2 = 1.
            this.Size = new Size(_target.Height - 2, _target.Height - 2);
            if (_target is LYSelectWindow)
            {
                LYSelectWindow window = _target as LYSelectWindow;
                // For a select window, the right edge comes from TextBoxWidth instead of the full
                // Width. A TextBoxWidth of 120 and a button width of 20 give x = 120 - 20 - 1 =
                // 99.
                this.Location = new Point(window.TextBoxWidth - this.Width - 1, (_target.Height - this.Height) / 2);
            }
            else if (_target is LYCombox2 || _target is LYDropDownList2 || _target is LYDateEdit2)
            {
                // These control types get a 30-pixel inset from the right edge instead of the
                // default 4.
                this.Location = new Point(_target.Width - this.Width - 30, (_target.Height - this.Height) / 2);
            }
            else
            {
                this.Location = new Point(_target.Width - this.Width - 4, (_target.Height - this.Height) / 2);
            }
        }

        public bool CloseTag
        {
            get { return _closeTag; }
            set { _closeTag = value; }
        }

        #endregion
    }
}
