/*
 * A modal prompt form built entirely in code, with a centred message label, an optional read-only
 * detail box and a right-to-left row of buttons. Every static Show overload fills in defaults and
 * ends in the five-argument Show. That method builds a fresh box, prefixes the message for the
 * icon, reveals the detail area only when detail text is given, adds the buttons and returns the
 * ShowDialog result. The timed Show, the dictionary Show and ShowException all route to that same
 * method. An instance can also be shown with no buttons and updated through SetInformation, which
 * is how the waiting box derived from it works.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using EVRILIO.Tools;

namespace EVRILIO.UI.Common
{
    /// <summary>
    /// 系统提示框：提示信息、按钮、图标，以及可展开的详细信息；也可作为不带按钮的等待框使用
    /// </summary>
    public class CYVATRA_FrmMsgBox : Form
    {
        /// <summary>按钮组合</summary>
        public enum MyButtons { OK, OKCancel, YesNo }

        /// <summary>图标</summary>
        public enum MyIcon { Information, Question, Error }

        /// <summary>
        /// Holds the message text, including the one-character icon prefix that Show puts in front
        /// of it.
        /// </summary>
        private readonly Label lblMessage;
        private readonly TextBox txtDetail;
        private readonly FlowLayoutPanel pnlButtons;

        public CYVATRA_FrmMsgBox()
        {
            Text = "系统提示";
            StartPosition = FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            // The default compact size; Show enlarges it to 400x240 when a detail text must fit in
            // the 80-pixel detail box.
            ClientSize = new Size(400, 160);
            lblMessage = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Padding = new Padding(10) };
            // Stays hidden until a non-empty detail is passed, so plain messages keep the compact
            // layout.
            txtDetail = new TextBox { Dock = DockStyle.Bottom, Multiline = true, ReadOnly = true, Height = 80, ScrollBars = ScrollBars.Vertical, Visible = false };
            pnlButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            // The order of the Add calls matters, because WinForms docks the last-added control
            // first. pnlButtons therefore takes the very bottom, txtDetail sits above it, and
            // lblMessage fills whatever space is left.
            Controls.Add(lblMessage);
            Controls.Add(txtDetail);
            Controls.Add(pnlButtons);
        }

        /// <summary>等待框：设置提示信息与标题</summary>
        public void SetInformation(string message, string caption)
        {
            // Refresh repaints at once, so a waiting message changes on screen even before the
            // message loop gets to run again.
            lblMessage.Text = message;
            Text = caption;
            Refresh();
        }

        /// <summary>
        /// The first button added becomes the Enter (Accept) button, and every call reassigns
        /// CancelButton, so the last button added answers Esc. With a single button, both keys
        /// press it. Because the panel flows right to left, the first button added sits rightmost.
        /// </summary>
        protected void AddButton(string text, DialogResult result)
        {
            Button button = new Button { Text = text, DialogResult = result };
            pnlButtons.Controls.Add(button);
            if (AcceptButton == null)
            {
                AcceptButton = button;
            }
            CancelButton = button;
        }

        public static DialogResult Show(string message)
        {
            return Show(message, "信息提示", MyButtons.OK, MyIcon.Information, string.Empty);
        }

        public static DialogResult Show(string message, string caption)
        {
            return Show(message, caption, MyButtons.OK, MyIcon.Information, string.Empty);
        }

        public static DialogResult Show(string message, string caption, string detail)
        {
            return Show(message, caption, MyButtons.OK, MyIcon.Information, detail);
        }

        public static DialogResult Show(string message, string caption, MyButtons buttons)
        {
            return Show(message, caption, buttons, MyIcon.Information, string.Empty);
        }

        public static DialogResult Show(string message, string caption, MyButtons buttons, string detail)
        {
            return Show(message, caption, buttons, MyIcon.Information, detail);
        }

        public static DialogResult Show(string message, string caption, MyButtons buttons, MyIcon icon)
        {
            return Show(message, caption, buttons, icon, string.Empty);
        }

        /// <summary>
        /// Each call creates and disposes its own box, so nothing is shared between prompts; the
        /// caller gets the DialogResult of the button that closed it.
        /// </summary>
        public static DialogResult Show(string message, string caption, MyButtons buttons, MyIcon icon, string detail)
        {
            using (CYVATRA_FrmMsgBox box = new CYVATRA_FrmMsgBox())
            {
                box.Text = caption;
                // Question adds "? ", Error adds "× " and Information adds nothing. For example,
                // Error with "保存失败" shows "× 保存失败".
                box.lblMessage.Text = (icon == MyIcon.Question ? "? " : icon == MyIcon.Error ? "× " : string.Empty) + message;
                // A null or empty detail leaves the box hidden and the form at 400x160.
                if (!string.IsNullOrEmpty(detail))
                {
                    box.txtDetail.Text = detail;
                    box.txtDetail.Visible = true;
                    box.ClientSize = new Size(400, 240);
                }
                switch (buttons)
                {
                    // The cancelling choice is added first, so it ends up rightmost. Controls[1]
                    // is the second button added, so the affirmative choice (确定 or 是) replaces the
                    // Enter button that AddButton had picked.
                    case MyButtons.OKCancel:
                        box.AddButton("取消", DialogResult.Cancel);
                        box.AddButton("确定", DialogResult.OK);
                        box.AcceptButton = box.pnlButtons.Controls[1] as Button;
                        break;
                    case MyButtons.YesNo:
                        box.AddButton("否", DialogResult.No);
                        box.AddButton("是", DialogResult.Yes);
                        box.AcceptButton = box.pnlButtons.Controls[1] as Button;
                        break;
                    default:
                        box.AddButton("确定", DialogResult.OK);
                        break;
                }
                return box.ShowDialog();
            }
        }

        /// <summary>提示框在 milliseconds 毫秒后自动关闭</summary>
        public static DialogResult Show(int milliseconds, string message, string caption, string detail)
        {
            // A Windows Forms timer ticks on the UI thread, so its Tick runs inside the modal loop
            // of the box that Show opens below; the Interval must be at least 1. The timer starts
            // before Show because Show blocks until the box closes, and the using block disposes
            // it after Show returns, whether it fired or the user closed the box first.
            using (Timer timer = new Timer { Interval = milliseconds })
            {
                timer.Tick += (s, e) =>
                {
                    // Stopping first makes the tick act only once.
                    timer.Stop();
                    // Closes the first modal message box found among the open forms, then stops
                    // searching.
                    foreach (Form form in Application.OpenForms)
                    {
                        if (form is CYVATRA_FrmMsgBox && form.Modal)
                        {
                            form.Close();
                            break;
                        }
                    }
                };
                timer.Start();
                return Show(message, caption, detail);
            }
        }

        /// <summary>服务返回的结果：用户提醒信息为提示，原始异常信息为详细信息</summary>
        public static DialogResult Show(IDictionary<string, string> result)
        {
            return Show(result, "信息提示", string.Empty);
        }

        public static DialogResult Show(IDictionary<string, string> result, string caption)
        {
            return Show(result, caption, string.Empty);
        }

        /// <summary>
        /// A missing 用户提醒信息 becomes an empty message, and a non-empty 原始异常信息 replaces the detail
        /// argument. For example, {用户提醒信息: "保存失败", 原始异常信息: "timeout"} shows "保存失败" with "timeout"
        /// in the detail box.
        /// </summary>
        public static DialogResult Show(IDictionary<string, string> result, string caption, string detail)
        {
            string message;
            string exception;
            result.TryGetValue(MessageType.用户提醒信息, out message);
            if (result.TryGetValue(MessageType.原始异常信息, out exception) && !string.IsNullOrEmpty(exception))
            {
                detail = exception;
            }
            return Show(message ?? string.Empty, caption, MyButtons.OK, MyIcon.Information, detail);
        }

        public static DialogResult ShowException(Exception ex)
        {
            return ShowException("系统出现异常,请联系管理员!", ex);
        }

        public static DialogResult ShowException(string message)
        {
            return Show(message, "系统异常", MyButtons.OK, MyIcon.Error, string.Empty);
        }

        public static DialogResult ShowException(string message, Exception ex)
        {
            // ex.ToString() carries the exception type, message and stack trace into the detail
            // box.
            return Show(message, "系统异常", MyButtons.OK, MyIcon.Error, ex.ToString());
        }
    }
}
