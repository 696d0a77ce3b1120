/*
 * A message box with no buttons, or only a cancel button, that runs a delegate on a thread-pool
 * thread once it is shown. A 100 ms Windows Forms timer polls that delegate from the UI thread.
 * The worker writes only error and then done; the timer reads done, and on completion or timeout
 * it copies a result into Message and closes the form. OnFormClosed stops the timer and labels any
 * other close as cancelled, so callers read Message after ShowDialog returns, where empty means
 * the work finished without an exception.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace EVRILIO.UI.Common
{
    /// <summary>
    /// 等待框：显示提示信息，同时在后台线程执行任务；任务完成、超时或取消后关闭。
    /// Message 为任务的异常信息、超时或取消的说明，正常完成时为空
    /// </summary>
    public class CYVATRA_WaitingBox : CYVATRA_FrmMsgBox
    {
        /// <summary>
        /// Invoked on a pool thread with the box as sender, so it must not touch WinForms controls
        /// directly.
        /// </summary>
        private readonly EventHandler work;
        private readonly int timeoutSeconds;
        private readonly bool showElapsed;
        private readonly string waitMessage;
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        private DateTime started;
        /// <summary>
        /// Volatile so that the UI thread sees the worker's write. error is set before done, so
        /// once done reads true, error is final.
        /// </summary>
        private volatile bool done;
        private string error;

        /// <summary>不限时、不可取消地执行任务</summary>
        public CYVATRA_WaitingBox(EventHandler work)
            : this(work, 0, "正在处理，请稍候...", false, false)
        {
        }

        /// <param name="work">后台执行的任务</param>
        /// <param name="timeoutSeconds">最多等待的秒数，0 为不限</param>
        /// <param name="waitMessage">提示信息</param>
        /// <param name="canCancel">是否显示取消按钮</param>
        /// <param name="showElapsed">是否在提示后显示已等待的秒数</param>
        public CYVATRA_WaitingBox(EventHandler work, int timeoutSeconds, string waitMessage, bool canCancel, bool showElapsed)
        {
            this.work = work;
            this.timeoutSeconds = timeoutSeconds;
            this.waitMessage = waitMessage;
            this.showElapsed = showElapsed;
            Message = string.Empty;
            // With no title-bar close button, the box can close only through the timer or the
            // optional cancel button.
            ControlBox = false;
            SetInformation(waitMessage, "请稍候");
            if (canCancel)
            {
                // As the only button, it is both the Accept and the Cancel button, so Enter or Esc
                // also cancels; its DialogResult ends the modal loop.
                AddButton("取消", DialogResult.Cancel);
            }
            timer.Interval = 100;
            timer.Tick += Timer_Tick;
        }

        /// <summary>关闭后读取：异常、超时或取消的说明；正常完成为空</summary>
        public string Message { get; private set; }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Elapsed time counts from when the box is displayed, not from when it was
            // constructed.
            started = DateTime.Now;
            ThreadPool.QueueUserWorkItem(state =>
            {
                try
                {
                    work(this, EventArgs.Empty);
                }
                catch (Exception ex)
                {
                    // Only the message is kept; the stack trace is dropped.
                    error = ex.Message;
                }
                done = true;
            });
            timer.Start();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            double seconds = (DateTime.Now - started).TotalSeconds;
            if (done)
            {
                Message = error ?? string.Empty;
                Close();
            }
            else if (timeoutSeconds > 0 && seconds >= timeoutSeconds)
            {
                Message = string.Format("等待超过{0}秒，任务仍在后台执行", timeoutSeconds);
                Close();
            }
            else if (showElapsed)
            {
                // Seconds are truncated, so 2.9 s shows "正在处理，请稍候...（2秒）".
                SetInformation(string.Format("{0}（{1}秒）", waitMessage, (int)seconds), "请稍候");
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            timer.Stop();
            // An unfinished task with no timeout message means the box was closed some other way,
            // such as the cancel button.
            if (!done && string.IsNullOrEmpty(Message))
            {
                Message = "已取消";
            }
            base.OnFormClosed(e);
        }
    }
}
