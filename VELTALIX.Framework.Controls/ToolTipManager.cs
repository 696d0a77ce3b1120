/*
 * Hangs a 16x16 status icon inside a host control and shows a hover tooltip with a message next to
 * it. Required and ImageVisibility decide whether the icon is visible. Required and State decide
 * which picture it shows. Stick docks the icon to the host's right edge. Mouse enter and leave on
 * the icon show and hide the tip, which appears only for a required field whose state is not
 * Right.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace VELTALIX.Framework.Controls {
    public class ToolTipManager {
        private ToolTip _tip;
        private string _message;

        #region checklabel
        /// <summary>
        /// Every helper here dereferences this label, so InitImageLabel must run before SetLabel,
        /// SetImage or Stick.
        /// </summary>
        private LYLabel lb_img;
        private Image _checkOKImage = Properties.Resource.T_right;
        private Image _checkNoPutImage = Properties.Resource.T_warning;
        private Image _checkWrongImage = Properties.Resource.T_wrong;
        private ImageVisibility _imageVisibility = ImageVisibility.Show;
        private bool _required = false;
        private ToolTipState _state = ToolTipState.Warning;

        /// <summary>
        /// Assigning State = Warning equals the field default, so its setter skips SetImage and the
        /// label keeps the warning picture set in InitImageLabel.
        /// </summary>
        public ToolTipManager() {
            InitImageLabel();
            _tip = new ToolTip();
            _message = string.Empty;
            SetLabel();
            State = ToolTipState.Warning;
        }

        public ToolTipManager(Control ctrl, ImageVisibility visible, bool required)
            : this() {
            this.Stick(ctrl);
            ImageVisibility = visible;
            Required = required;
            // Called explicitly because the setters refresh only on change; with required false,
            // the unchanged default would otherwise leave the warning picture showing.
            SetImage();
        }

        private void InitImageLabel() {
            lb_img = new LYLabel();
            lb_img.Size = new System.Drawing.Size(16, 16);
            lb_img.Margin = new System.Windows.Forms.Padding(0);
            lb_img.RightToLeft = System.Windows.Forms.RightToLeft.No;
            lb_img.AutoSize = false;
            lb_img.Image = _checkNoPutImage;
            // Hovering the icon is the only path here that opens the tip; leaving it closes the
            // tip again.
            lb_img.MouseEnter += new EventHandler(lb_img_MouseEnter);
            lb_img.MouseLeave += new EventHandler(lb_img_MouseLeave);
        }

        private void lb_img_MouseLeave(object sender, EventArgs e) {
            HideToolTip();
        }

        private void lb_img_MouseEnter(object sender, EventArgs e) {
            ShowToolTip();
        }

        /// <summary>
        /// Returns the instance that ShowToolTip and HideToolTip use, which the constructor
        /// creates; it is rebuilt only if it was set to null.
        /// </summary>
        public ToolTip Tip {
            get {
                if (_tip == null) {
                    _tip = new ToolTip();
                }
                return _tip;
            }
        }

        public string Message {
            get { return _message; }
            set {
                if (_message != value)
                    _message = value;
            }
        }

        public LYLabel ImageLabel {
            get {
                if (lb_img == null) {
                    InitImageLabel();
                }
                return lb_img;
            }
        }

        /// <summary>
        /// Changing this refreshes only visibility, never the picture.
        /// </summary>
        public ImageVisibility ImageVisibility {
            get { return _imageVisibility; }
            set {
                if (value != _imageVisibility) {
                    _imageVisibility = value;
                    SetLabel();
                }
            }
        }

        public bool Required {
            get { return _required; }
            set {
                if (_required != value) {
                    _required = value;
                    SetLabel();
                    SetImage();
                }
            }
        }

        public ToolTipState State {
            get { return _state; }
            set {
                if (_state != value) {
                    _state = value;
                    SetImage();
                }
            }
        }

        private void SetLabel() {
            // The label hides only when the field is not required and visibility is Hide; required
            // true keeps it visible even with Hide set.
            if (false == _required && _imageVisibility == Controls.ImageVisibility.Hide) {
                lb_img.Visible = false;
            } else {
                lb_img.Visible = true;
            }
        }

        private void SetImage() {
            // A non-required field shows no picture, yet the label stays visible when
            // ImageVisibility is Show.
            if (_required == false) {
                lb_img.Image = null;
            } else {
                switch (_state) {
                    case ToolTipState.Right:
                        lb_img.Image = _checkOKImage;
                        break;
                    case ToolTipState.Warning:
                        lb_img.Image = _checkNoPutImage;
                        break;
                    case ToolTipState.Wrong:
                        lb_img.Image = _checkWrongImage;
                        break;
                }
            }
        }

        public void Stick(Control ctrl) {
            // Docking right places the icon at the host's right edge once it becomes one of the
            // host's child controls.
            lb_img.Dock = DockStyle.Right;
            ctrl.Controls.Add(lb_img as Control);
        }

        public void ShowToolTip() {
            if (this.Required) {
                // Off any form (a designer setting Required) Windows shows no tip; Mono's ToolTip.Show throws there.
                if (_state != ToolTipState.Right && lb_img.FindForm() != null) {
                    _tip.UseAnimation = true;
                    _tip.UseFading = true;
                    // The tip appears over the icon and closes itself after 2000 milliseconds
                    // unless HideToolTip closes it first.
                    _tip.Show(this.Message, lb_img, 2000);
                }
            }
        }

        /// <summary>
        /// Sets State through its setter and writes the message directly, so the icon picture
        /// follows the new state.
        /// </summary>
        public void ShowToolTip(ToolTipState state, string message) {
            State = state;
            _message = message;
            ShowToolTip();
        }
        public void HideToolTip()
        {
            // Closes only the tip tied to the icon label and leaves the message and state
            // unchanged.
            _tip.Hide(lb_img);
        }


        #endregion
    }
}
