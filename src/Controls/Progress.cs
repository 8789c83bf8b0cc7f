/*
 * A sign-in wait dialog: once shown, it runs the constructor's delegate on a background thread and
 * starts a 15-second timer, then closes with whichever result comes first. Done, called by the
 * worker, sets OK only if no result is set yet. The cancel button gives Cancel and the timer gives
 * Abort. On close, any result other than OK aborts the worker thread.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace mideVio.Controls
{
    /// <summary>
    /// 登录进度：显示后在工作线程上运行work。Done()时返回OK，取消时返回Cancel，超时返回Abort。
    /// </summary>
    public class Progress : Form
    {
        /// <summary>
        /// In milliseconds: 15000 gives the worker 15 seconds from OnShown before the timer's Tick
        /// sets Abort.
        /// </summary>
        private const int TimeLimit = 15000;
        private ThreadStart work;
        private Thread thread;
        private System.Windows.Forms.Timer timer;

        public Progress(ThreadStart work)
        {
            this.work = work;
            Label label = new Label();
            label.Text = "正在登录，请稍候…";
            label.Dock = DockStyle.Fill;
            label.TextAlign = ContentAlignment.MiddleCenter;
            Button cancel = new Button();
            cancel.Text = "取消";
            cancel.Dock = DockStyle.Bottom;
            cancel.DialogResult = DialogResult.Cancel;
            Controls.Add(label);
            Controls.Add(cancel);
            CancelButton = cancel;
            ClientSize = new Size(240, 90);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "提示信息";
            timer = new System.Windows.Forms.Timer();
            timer.Interval = TimeLimit;
            timer.Tick += delegate { DialogResult = DialogResult.Abort; };
        }

        /// <summary>
        /// 工作完成，从任何线程调用
        /// </summary>
        public void Done()
        {
            try
            {
                // Done runs on the worker thread, so the result is posted to the UI thread with
                // BeginInvoke, which returns at once; the check inside runs later, on the UI
                // thread.
                BeginInvoke(new MethodInvoker(delegate
                {
                    // A cancelled or timed-out dialog keeps its result.
                    if (DialogResult == DialogResult.None)
                    {
                        DialogResult = DialogResult.OK;
                    }
                }));
            }
            catch (InvalidOperationException)
            {
                // The dialog is already gone: it was cancelled or timed out.
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // The worker starts here rather than in the constructor, so the window handle already
            // exists when it calls Done and BeginInvoke has a target.
            thread = new Thread(work);
            thread.IsBackground = true;
            thread.Start();
            timer.Start();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            timer.Dispose();
            // A cancelled or timed-out sign-in must not finish later behind the user's back.
            if (DialogResult != DialogResult.OK)
            {
                thread.Abort();
            }
            base.OnFormClosed(e);
        }
    }
}
