/*
 * Shows the case types read from the server and creates cases of the chosen type. On load a worker
 * thread fetches the case types and work queue names and posts them back to the UI thread with
 * BeginInvoke. Create Cases opens CaseForm with the chosen type and this form.
 * AddCaseCreationService starts either a thread that runs the queue manager's continuous mode or
 * one that adds a fixed number of cases. Closing the window stops the shared queue manager.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace RpaRobotSimulator
{
    /// <summary>
    /// The basic window: lists the server's case types and creates cases of the chosen type, on
    /// demand or kept between a minimum and maximum in a work queue.
    /// </summary>
    public class RobotSimulationBasicForm : BaseForm
    {
        #region Constants
        /// <summary>
        /// Paths are relative to Settings.RobotManagerUrl and are joined with UrlCombine in
        /// GetServerData.
        /// </summary>
        private const string CASE_TYPES_PATH = "api/v1/casetypes";
        private const string WORKBASKETS_PATH = "api/v1/data/D_WorkBasketList";
        private const string SELECT_WORK_QUEUE = "-- Select work queue --";
        private const string TITLE = "RPA Simulator Case Creation";
        #endregion

        #region Private variables
        private readonly List<QueueManagementBasicInfo> mBasicQueueManagementList = new List<QueueManagementBasicInfo>();
        /// <summary>
        /// Index 0 always holds the prompt. LoadServerData swaps in a new list instead of filling
        /// this one, so a reader that kept the old reference still sees only the prompt.
        /// </summary>
        private List<string> mWorkbaskets = new List<string> { SELECT_WORK_QUEUE };
        #endregion

        public RobotSimulationBasicForm()
        {
            InitializeComponent();
        }

        #region Public Members
        /// <summary>
        /// The work queue names, behind a select prompt at index 0.
        /// </summary>
        public List<string> Workbaskets
        {
            get { return mWorkbaskets; }
        }

        /// <summary>
        /// The automatic case creations running.
        /// </summary>
        public List<QueueManagementBasicInfo> BasicQueueManagementList
        {
            get { return mBasicQueueManagementList; }
        }

        /// <summary>
        /// Without a count the queue is kept between its minimum and maximum; with a count that many
        /// cases are added once and onFinished is called.
        /// </summary>
        public void AddCaseCreationService(QueueManagementInfo info, int? caseCount, Action onFinished)
        {
            // A null count means continuous mode. The info is recorded in the list, and
            // AddQueueManagementInfo runs on its own thread with info as the thread argument.
            if (caseCount == null)
            {
                mBasicQueueManagementList.Add(new QueueManagementBasicInfo { QueueInfo = info });
                Thread t = new Thread(mQueueManager.AddQueueManagementInfo);
                t.Start(info);
            }
            else
            {
                // onFinished runs on this worker thread after the cases are added, so a caller
                // that touches controls must marshal back to the UI thread itself.
                Thread t = new Thread(() =>
                {
                    mQueueManager.AddCaseToQueue(info.CaseId, caseCount.Value);
                    onFinished?.Invoke();
                });
                t.Start();
            }
        }
        #endregion

        #region Form events
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            StyleHelper.Style(this);
            LoadServerData();
        }

        protected override void OnClosed(EventArgs e)
        {
            mQueueManager.Stop();
            StyleHelper.StopStyling(this);
            base.OnClosed(e);
        }

        private void btnCreateCases_Click(object sender, EventArgs e)
        {
            // With nothing selected, or an item that is not CaseData, the click does nothing; the
            // using block disposes CaseForm once its modal loop returns.
            if (lstCaseTypes.SelectedItem is CaseData caseType)
            {
                using (var caseForm = new CaseForm(new QueueManagementInfo { CaseId = caseType.Id }, this))
                {
                    caseForm.ShowDialog(this);
                }
            }
        }

        private void btnActivityLog_Click(object sender, EventArgs e)
        {
            new ActivityLog(this).Show();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnMinimize_Click(object sender, EventArgs e)
        {
            WindowState = FormWindowState.Minimized;
        }
        #endregion

        #region Server data
        /// <summary>
        /// Reads the case types and work queues off the UI thread while the progress window shows.
        /// </summary>
        private void LoadServerData()
        {
            // The progress window is owned by this form and is closed on the UI thread in both
            // outcomes.
            var progress = new ProgressControl();
            progress.Show(this);

            Thread t = new Thread(() =>
            {
                CaseData[] caseTypes = null;
                Workbasket[] workbaskets = null;
                string error = null;
                try
                {
                    // Both reads share one try: if the case types fail, the work queues are not
                    // requested, and neither list changes.
                    caseTypes = GetServerData<CaseDataDTO>(CASE_TYPES_PATH).CaseTypes;
                    workbaskets = GetServerData<WorkbasketDTO>(WORKBASKETS_PATH).Workbaskets;
                }
                catch (Exception ex)
                {
                    // A blocking .Result wraps the real failure in an AggregateException, so its
                    // inner message is shown when there is one.
                    error = ex.InnerException?.Message ?? ex.Message;
                }

                // Controls may only be touched on the thread that created them, so the results are
                // posted back with BeginInvoke.
                BeginInvoke((Action)(() =>
                {
                    progress.Close();
                    if (error != null)
                    {
                        MessageBoxEx.Show(this, "Loading case types and work queues failed.\n" + error, TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    mWorkbaskets = new List<string> { SELECT_WORK_QUEUE };
                    mWorkbaskets.AddRange(workbaskets.Select(w => w.Name));
                    lstCaseTypes.Items.AddRange(caseTypes);
                }));
            });
            t.Start();
        }

        private static T GetServerData<T>(string path)
        {
            // This blocks on the request, so it is called only from the worker thread; it sends
            // the queue user name and password.
            var response = RobotClient.HttpGet(Settings.UrlCombine(Settings.RobotManagerUrl, path), Settings.QueueUsername, Settings.QueuePassword);
            // A non-success status becomes an HttpRequestException, which LoadServerData reports
            // in its message box.
            response.EnsureSuccessStatusCode();
            return JsonConvert.DeserializeObject<T>(response.Content.ReadAsStringAsync().Result);
        }
        #endregion

        #region Designer code
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The list box starts empty, and the two small buttons at the top right close and minimise
        /// the window through their handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblTitle = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnMinimize = new System.Windows.Forms.Button();
            this.lblCaseTypes = new System.Windows.Forms.Label();
            this.lstCaseTypes = new System.Windows.Forms.ListBox();
            this.btnCreateCases = new System.Windows.Forms.Button();
            this.btnActivityLog = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Location = new System.Drawing.Point(12, 9);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(150, 13);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Tag = "Header1";
            this.lblTitle.Text = "Torrovio Robot Simulator";
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(368, 6);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(24, 23);
            this.btnClose.TabIndex = 6;
            this.btnClose.Text = "X";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnMinimize
            // 
            this.btnMinimize.Location = new System.Drawing.Point(338, 6);
            this.btnMinimize.Name = "btnMinimize";
            this.btnMinimize.Size = new System.Drawing.Size(24, 23);
            this.btnMinimize.TabIndex = 5;
            this.btnMinimize.Text = "_";
            this.btnMinimize.UseVisualStyleBackColor = true;
            this.btnMinimize.Click += new System.EventHandler(this.btnMinimize_Click);
            // 
            // lblCaseTypes
            // 
            this.lblCaseTypes.AutoSize = true;
            this.lblCaseTypes.Location = new System.Drawing.Point(12, 44);
            this.lblCaseTypes.Name = "lblCaseTypes";
            this.lblCaseTypes.Size = new System.Drawing.Size(64, 13);
            this.lblCaseTypes.TabIndex = 1;
            this.lblCaseTypes.Text = "Case types:";
            // 
            // lstCaseTypes
            // 
            this.lstCaseTypes.FormattingEnabled = true;
            this.lstCaseTypes.Location = new System.Drawing.Point(15, 64);
            this.lstCaseTypes.Name = "lstCaseTypes";
            this.lstCaseTypes.Size = new System.Drawing.Size(377, 212);
            this.lstCaseTypes.TabIndex = 2;
            // 
            // btnCreateCases
            // 
            this.btnCreateCases.Location = new System.Drawing.Point(267, 290);
            this.btnCreateCases.Name = "btnCreateCases";
            this.btnCreateCases.Size = new System.Drawing.Size(125, 27);
            this.btnCreateCases.TabIndex = 3;
            this.btnCreateCases.Text = "Create Cases";
            this.btnCreateCases.UseVisualStyleBackColor = true;
            this.btnCreateCases.Click += new System.EventHandler(this.btnCreateCases_Click);
            // 
            // btnActivityLog
            // 
            this.btnActivityLog.Location = new System.Drawing.Point(15, 290);
            this.btnActivityLog.Name = "btnActivityLog";
            this.btnActivityLog.Size = new System.Drawing.Size(125, 27);
            this.btnActivityLog.TabIndex = 4;
            this.btnActivityLog.Text = "Activity Log";
            this.btnActivityLog.UseVisualStyleBackColor = true;
            this.btnActivityLog.Click += new System.EventHandler(this.btnActivityLog_Click);
            // 
            // RobotSimulationBasicForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(404, 330);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.btnMinimize);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lblCaseTypes);
            this.Controls.Add(this.lstCaseTypes);
            this.Controls.Add(this.btnCreateCases);
            this.Controls.Add(this.btnActivityLog);
            this.Name = "RobotSimulationBasicForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Torrovio Robot Simulator";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private IContainer components;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnMinimize;
        private System.Windows.Forms.Label lblCaseTypes;
        private System.Windows.Forms.ListBox lstCaseTypes;
        private System.Windows.Forms.Button btnCreateCases;
        private System.Windows.Forms.Button btnActivityLog;
        #endregion
    }
}
