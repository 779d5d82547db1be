/*
 * Shows a borderless, draggable log window for messages from the parent form's robot simulator,
 * queue manager and service simulator. Each message is filtered by its type against four
 * checkboxes, then kept in a cache of at most 200 entries and in one string shown newest first.
 * The constructor subscribes to each source that is not null, and OnClosed unsubscribes from the
 * same parent properties, so they must still return the same instances when the window closes.
 * Each accepted message rebuilds the whole displayed text, posted to the UI thread with
 * BeginInvoke.
 */
namespace RpaRobotSimulator
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    public partial class ActivityLog : Form
    {
        /// <summary>
        /// Upper bound on cached messages; UpdateActivityRichTextBoxLog keeps the cache count at or
        /// below this.
        /// </summary>
        const int LOG_THRESHOLD = 200;

        /// <summary>
        /// The log's font, made once rather than for every message.
        /// </summary>
        static readonly Font LOG_FONT = new Font("Arial", 8F, FontStyle.Regular);

        /// <summary>
        /// All kept messages joined newest first with no separator; null until the first message
        /// and empty after a clear.
        /// </summary>
        string mLog;
        RobotSimulationBasicForm mParentForm;
        /// <summary>
        /// Same messages as mLog in the same order, index 0 newest, used to find the oldest text to
        /// cut out of mLog.
        /// </summary>
        List<string> mLogCache = new List<string>();

        public ActivityLog(RobotSimulationBasicForm form)
        {
            InitializeComponent();
            mParentForm = form;
            // The window has no border but shows a size grip, so a resize must repaint the whole
            // form.
            SetStyle(ControlStyles.ResizeRedraw, true);

            // A source that is null here is never subscribed, even if the parent sets it later.
            if (mParentForm.RobotSimulator != null)
            {
                mParentForm.RobotSimulator.MessageGenerated += MSimulator_MessageGenerated;
            }

            if (mParentForm.QueueManager != null)
            {
                mParentForm.QueueManager.MessageGenerated += MSimulator_MessageGenerated;
            }

            if (mParentForm.RpaServiceSimulator != null)
            {
                mParentForm.RpaServiceSimulator.MessageGenerated += MSimulator_MessageGenerated;
            }
        }

        /// <summary>
        /// Reports the top 32 pixels as caption so dragging there moves the window, and a 16 by 16
        /// square at the bottom-right as the resize corner; e.g. at 596 by 424, point (590, 420)
        /// resizes and (300, 10) drags. The caption test runs first.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            const int resizeAreaSize = 16;
            const int captionHeight = 32;
            switch (m.Msg)
            {
                case StyleHelper.WM_NCHITTEST:
                    // LParam holds screen coordinates; Point(int) takes the low 16 bits as X and
                    // the high 16 bits as Y.
                    var pos = new Point(m.LParam.ToInt32());
                    pos = PointToClient(pos);
                    if (pos.Y < captionHeight) { m.Result = (IntPtr)StyleHelper.HTCAPTION; return; }
                    if (pos.X >= ClientSize.Width - resizeAreaSize) { if (pos.Y >= ClientSize.Height - resizeAreaSize) { m.Result = (IntPtr)17; /*HTBOTTOMRIGHT*/ return; } }
                    break;
            }
            base.WndProc(ref m);

        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            StyleHelper.Style(this);
        }

        /// <summary>
        /// Unsubscribing here stops the sources from calling into a closed window.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            if (mParentForm.RobotSimulator != null)
            {
                mParentForm.RobotSimulator.MessageGenerated -= MSimulator_MessageGenerated;
            }

            if (mParentForm.QueueManager != null)
            {
                mParentForm.QueueManager.MessageGenerated -= MSimulator_MessageGenerated;
            }

            if (mParentForm.RpaServiceSimulator != null)
            {
                mParentForm.RpaServiceSimulator.MessageGenerated -= MSimulator_MessageGenerated;
            }
        }

        /// <summary>
        /// Any type not named in the switch is always logged.
        /// </summary>
        void MSimulator_MessageGenerated(string message, RobotMessageType type)
        {
            switch (type)
            {
                case RobotMessageType.Heartbeat:
                    if (!cbLogHeartbeat.Checked) return;
                    break;

                case RobotMessageType.Polling:
                    if (!cbLogPolling.Checked) return;
                    break;

                case RobotMessageType.Work:
                    if (!cbLogWork.Checked) return;
                    break;

                case RobotMessageType.QueueManagement:
                    if (!cbLogQueueManagement.Checked) return;
                    break;
            }
            UpdateActivityRichTextBoxLog(message);
        }

        void UpdateActivityRichTextBoxLog(string mess)
        {
            // At 200 cached messages, the oldest is removed before the new one goes in, so the
            // count stays at 200. The log is newest first, so the oldest is the last copy of its
            // text; a log cleared since no longer holds it.
            if (mLogCache.Count > LOG_THRESHOLD - 1)
            {
                string data = mLogCache[mLogCache.Count - 1];
                int oldest = mLog.LastIndexOf(data, StringComparison.Ordinal);
                mLog = oldest < 0 ? mLog : mLog.Remove(oldest, data.Length);
                mLogCache.RemoveAt(mLogCache.Count - 1);
            }
            // With 200 cached, a new message drops the last entry to 199, then this insert brings
            // the count back to 200.
            mLogCache.Insert(0, mess);
            // Any line break between messages must come from the message text itself.
            mLog = string.IsNullOrEmpty(mLog) ? mess : mess + mLog;

            // The lambda reads mLog when it runs, not when it is queued, so several queued updates
            // may all show the latest text.
            this.BeginInvoke(new System.Action(() =>
            {
                rtfActivityLog.Font = LOG_FONT;
                rtfActivityLog.SelectionColor = System.Drawing.Color.Black;
                // mLog is wrapped in a minimal RTF header and parsed as RTF, so backslashes and
                // braces in messages act as RTF markup.
                rtfActivityLog.Rtf = @"{\rtf1\ansi " + mLog + " }";
            }));
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void ActivityLog_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Settings.ReleaseCapture();
                Settings.SendMessage(this.Handle);
            }
        }

        /// <summary>
        /// Only the display and mLog are reset; mLogCache keeps its entries, so later eviction may
        /// find nothing to cut.
        /// </summary>
        private void btnClearAllMsg_Click(object sender, EventArgs e)
        {
            rtfActivityLog.Clear();
            mLog = string.Empty;
        }

        private void btnCopyAll_Click(object sender, EventArgs e)
        {
            // The clipboard refuses empty text, as in a cleared log.
            if (!string.IsNullOrEmpty(rtfActivityLog.Text))
            {
                Clipboard.SetText(rtfActivityLog.Text);
            }
        }

        private void btnMinimize_Click(object sender, EventArgs e)
        {
            WindowState = FormWindowState.Minimized;
        }
    }
}
