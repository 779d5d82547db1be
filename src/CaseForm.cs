/*
 * Dialog that sets up case creation for one case type and passes the result to the owning
 * RobotSimulationBasicForm. The checkbox picks one of two modes. In automatic mode, a minimum and
 * maximum count are passed and the dialog closes with OK. In on-demand mode, a fixed count is
 * passed and the dialog stays open until the main form's callback re-enables the start button.
 * ToggleAutoLoadControls makes the inactive mode's text boxes read-only, and ValidateTextField
 * skips read-only boxes, so only the active mode's fields must hold integers. The work queue list
 * comes from the main form's Workbaskets.
 */
using System;
using System.Windows.Forms;
using System.Linq;
using System.ComponentModel;

namespace RpaRobotSimulator
{
    public class CaseForm : Form
    {
        /// <summary>
        /// Used for a new case: only the queue list is bound, so txtCaseType stays read-only and
        /// empty as the designer left it, and the checkbox starts unchecked.
        /// </summary>
        public CaseForm(RobotSimulationBasicForm main)
        {
            InitializeComponent();
            mFormMain = main;
            cmbWorkQueue.DataSource = main.Workbaskets;
        }


        /// <summary>
        /// Used to show an existing configuration. Setting Checked to true raises CheckedChanged,
        /// which runs ToggleAutoLoadControls so the minimum and maximum boxes become editable.
        /// </summary>
        public CaseForm(QueueManagementInfo caseInfo, RobotSimulationBasicForm main)
        {
            InitializeComponent();
            mFormMain = main;
            cmbWorkQueue.DataSource = main.Workbaskets;
            txtCaseType.Text = caseInfo.CaseId;
            txtMinCaseCount.Text = Convert.ToString(caseInfo.DesiredCaseCountMin);
            txtMaxCaseCount.Text = Convert.ToString(caseInfo.DesiredCaseCountMax);
            // The data source is bound first so the index refers to its items. IndexOf gives -1
            // when the queue name is not in Workbaskets, and Math.Max turns that into 0, the entry
            // the start button rejects as no selection: -1 becomes 0.
            cmbWorkQueue.SelectedIndex = Math.Max(0, main.Workbaskets.IndexOf(caseInfo.QueueName));
            checkCaseLoad.Checked = true;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            StyleHelper.Style(this);
        }

        /// <summary>
        /// Shows the error mark beside whichever text box last failed ValidateTextField; one
        /// provider serves all three boxes.
        /// </summary>
        private ErrorProvider mErrField = new ErrorProvider();

        /// <summary>
        /// Shared by the three Validating handlers. Read-only boxes belong to the inactive mode and
        /// are never parsed on start, so they pass unchecked.
        /// </summary>
        private void ValidateTextField(TextBox txtBox, CancelEventArgs e)
        {
            if (txtBox.ReadOnly)
            {
                return;
            }
            // Empty or non-integer text fails. Setting Cancel keeps focus in the box until the
            // text is corrected; the Cancel button does not validate, so it still closes the dialog.
            if (!int.TryParse(txtBox.Text, out _))
            {
                mErrField.SetError(txtBox, "Required Field");
                e.Cancel = true;
                return;
            }
            if (txtBox.Name == "txtFailPercent")
            {
                if (Convert.ToInt32(txtBox.Text) > 100 || Convert.ToInt32(txtBox.Text) < 0)
                {
                    mErrField.SetError(txtBox, "Required Field");
                    e.Cancel = true;
                    return;
                }
            }
            // An empty string removes a mark left by an earlier failed attempt.
            mErrField.SetError(txtBox, string.Empty);
        }

        private void txtMinCaseCount_Validating(object sender, CancelEventArgs e)
        {
            ValidateTextField(sender as TextBox, e);
        }

        private void txtMaxCaseCount_Validating(object sender, CancelEventArgs e)
        {
            ValidateTextField(sender as TextBox, e);
        }

        /// <summary>
        /// The checks run in order. Index 0 counts as no queue chosen. In automatic mode the
        /// minimum must then be strictly below the maximum: 5 and 5 fail, 5 and 6 pass. A parse
        /// failure from Convert.ToInt32 lands in the catch and is shown as a message.
        /// </summary>
        private void btnStartCaseCreation_Click(object sender, EventArgs e)
        {

            try
            {
                //if work queue is not selected
                if (0 == cmbWorkQueue.SelectedIndex)
                {
                    MessageBoxEx.Show(this, "Please select work queue.", "RPA Simulator Case Creation", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                //check max and min case values
                if (checkCaseLoad.Checked && (Convert.ToInt32(txtMinCaseCount.Text) >= Convert.ToInt32(txtMaxCaseCount.Text)))
                {
                    MessageBoxEx.Show(this, "Maximum case count must be greater than Minimum case count", "RPA Simulator Case Creation", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                //check if case creation is possible
                if (cmbWorkQueue.SelectedIndex < 0)
                {
                    MessageBoxEx.Show(this, "Cannot create cases. No workbasket available.", "RPA Simulator Case Creation", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                
                QueueManagementInfo caseInfo = new QueueManagementInfo();
                caseInfo.CaseId = txtCaseType.Text;
                caseInfo.QueueName = cmbWorkQueue.SelectedItem.ToString();
                // The counts are read only in automatic mode; on demand they are not used.
                caseInfo.DesiredCaseCountMin = checkCaseLoad.Checked ? Convert.ToInt32(txtMinCaseCount.Text) : 0;
                caseInfo.DesiredCaseCountMax = checkCaseLoad.Checked ? Convert.ToInt32(txtMaxCaseCount.Text) : 0;

                //add to automatic case inflow
                if (checkCaseLoad.Checked)
                {
                    // Only one automatic inflow is allowed per case type: an existing entry with
                    // the same CaseId stops the request, whatever queue it uses.
                    QueueManagementBasicInfo maintainedInfo = mFormMain.BasicQueueManagementList.FirstOrDefault(q => q.QueueInfo.CaseId == caseInfo.CaseId);
                    if (null != maintainedInfo)
                    {
                        MessageBoxEx.Show(this, "Case creation is already running for " + txtCaseType.Text, "RPA Simulator Case Creation", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    // No fixed count and no callback are passed in automatic mode.
                    mFormMain.AddCaseCreationService(caseInfo, null, null);
                    DialogResult = DialogResult.OK;
                    Close();
                }
                else//on demand case creation
                {
                    // The button stays disabled until the main form calls back, so no second
                    // on-demand request can start from this dialog meanwhile.
                    btnStartCaseCreation.Enabled = false;
                    mFormMain.AddCaseCreationService(caseInfo, Convert.ToInt32(txtCaseCount.Text), () =>
                    {
                        // Invoke runs the re-enable on the thread that owns the form's handle, so
                        // the callback may come from any thread.
                        Invoke(new Action(() =>
                        {
                            btnStartCaseCreation.Enabled = true;
                        }));
                    });
                }
            }
            catch (Exception ex)
            {
                MessageBoxEx.Show(this, ex.Message, "RPA Simulator Case Creation", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void checkCaseLoad_CheckedChanged(object sender, EventArgs e)
        {
            ToggleAutoLoadControls();
        }

        /// <summary>
        /// Only one mode's count boxes are editable at a time, and that choice also decides which
        /// boxes ValidateTextField checks.
        /// </summary>
        private void ToggleAutoLoadControls()
        {
            if (checkCaseLoad.Checked)
            {
                txtCaseCount.ReadOnly = true;
                txtMinCaseCount.ReadOnly = false;
                txtMaxCaseCount.ReadOnly = false;                
            }
            else
            {
                txtCaseCount.ReadOnly = false;
                txtMinCaseCount.ReadOnly = true;
                txtMaxCaseCount.ReadOnly = true;
                txtCaseCount.Focus();
            }
        }

        private void txtCaseCount_Validating(object sender, CancelEventArgs e)
        {
            ValidateTextField(sender as TextBox, e);
        }

        /// <summary>
        /// Only the left button is handled; ReleaseCapture is called before SendMessage receives
        /// this form's handle.
        /// </summary>
        private void CaseForm_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Settings.ReleaseCapture();
                Settings.SendMessage(Handle);
            }
        }

        #region Designer code
        /// <summary>
        /// Disposes the designer container when one exists, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CaseForm));
            this.label1 = new System.Windows.Forms.Label();
            this.txtMaxCaseCount = new System.Windows.Forms.TextBox();
            this.lblMaxCaseCount = new System.Windows.Forms.Label();
            this.txtMinCaseCount = new System.Windows.Forms.TextBox();
            this.lblMinCaseCount = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.btnStartCaseCreation = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.label8 = new System.Windows.Forms.Label();
            this.txtCaseCount = new System.Windows.Forms.TextBox();
            this.lblCaseCount = new System.Windows.Forms.Label();
            this.checkCaseLoad = new System.Windows.Forms.CheckBox();
            this.label11 = new System.Windows.Forms.Label();
            this.cmbWorkQueue = new System.Windows.Forms.ComboBox();
            this.txtCaseType = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(37, 168);
            this.label1.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(157, 25);
            this.label1.TabIndex = 0;
            this.label1.Text = "Assignment type";
            // 
            // txtMaxCaseCount
            // 
            this.txtMaxCaseCount.Location = new System.Drawing.Point(583, 439);
            this.txtMaxCaseCount.Margin = new System.Windows.Forms.Padding(6);
            this.txtMaxCaseCount.Name = "txtMaxCaseCount";
            this.txtMaxCaseCount.Size = new System.Drawing.Size(211, 29);
            this.txtMaxCaseCount.TabIndex = 4;
            this.txtMaxCaseCount.Validating += new System.ComponentModel.CancelEventHandler(this.txtMaxCaseCount_Validating);
            // 
            // lblMaxCaseCount
            // 
            this.lblMaxCaseCount.AutoSize = true;
            this.lblMaxCaseCount.Location = new System.Drawing.Point(37, 445);
            this.lblMaxCaseCount.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.lblMaxCaseCount.Name = "lblMaxCaseCount";
            this.lblMaxCaseCount.Size = new System.Drawing.Size(197, 25);
            this.lblMaxCaseCount.TabIndex = 2;
            this.lblMaxCaseCount.Text = "Maximum case count";
            // 
            // txtMinCaseCount
            // 
            this.txtMinCaseCount.Location = new System.Drawing.Point(583, 384);
            this.txtMinCaseCount.Margin = new System.Windows.Forms.Padding(6);
            this.txtMinCaseCount.Name = "txtMinCaseCount";
            this.txtMinCaseCount.Size = new System.Drawing.Size(211, 29);
            this.txtMinCaseCount.TabIndex = 3;
            this.txtMinCaseCount.Validating += new System.ComponentModel.CancelEventHandler(this.txtMinCaseCount_Validating);
            // 
            // lblMinCaseCount
            // 
            this.lblMinCaseCount.AutoSize = true;
            this.lblMinCaseCount.Location = new System.Drawing.Point(37, 390);
            this.lblMinCaseCount.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.lblMinCaseCount.Name = "lblMinCaseCount";
            this.lblMinCaseCount.Size = new System.Drawing.Size(191, 25);
            this.lblMinCaseCount.TabIndex = 8;
            this.lblMinCaseCount.Text = "Minimum case count";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(37, 330);
            this.label6.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(119, 25);
            this.label6.TabIndex = 10;
            this.label6.Text = "Work queue";
            // 
            // btnStartCaseCreation
            // 
            this.btnStartCaseCreation.Location = new System.Drawing.Point(583, 579);
            this.btnStartCaseCreation.Margin = new System.Windows.Forms.Padding(6);
            this.btnStartCaseCreation.Name = "btnStartCaseCreation";
            this.btnStartCaseCreation.Size = new System.Drawing.Size(214, 42);
            this.btnStartCaseCreation.TabIndex = 8;
            this.btnStartCaseCreation.Text = "Start Case Creation";
            this.btnStartCaseCreation.UseVisualStyleBackColor = true;
            this.btnStartCaseCreation.Click += new System.EventHandler(this.btnStartCaseCreation_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(42, 579);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(6);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(214, 42);
            this.btnCancel.TabIndex = 9;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.CausesValidation = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label8.Location = new System.Drawing.Point(37, 96);
            this.label8.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(267, 29);
            this.label8.TabIndex = 16;
            this.label8.Text = "Configure case creation";
            // 
            // txtCaseCount
            // 
            this.txtCaseCount.Location = new System.Drawing.Point(583, 498);
            this.txtCaseCount.Margin = new System.Windows.Forms.Padding(6);
            this.txtCaseCount.Name = "txtCaseCount";
            this.txtCaseCount.ReadOnly = true;
            this.txtCaseCount.Size = new System.Drawing.Size(211, 29);
            this.txtCaseCount.TabIndex = 18;
            this.txtCaseCount.Text = "15";
            this.txtCaseCount.Validating += new System.ComponentModel.CancelEventHandler(this.txtCaseCount_Validating);
            // 
            // lblCaseCount
            // 
            this.lblCaseCount.AutoSize = true;
            this.lblCaseCount.Location = new System.Drawing.Point(37, 504);
            this.lblCaseCount.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.lblCaseCount.Name = "lblCaseCount";
            this.lblCaseCount.Size = new System.Drawing.Size(149, 25);
            this.lblCaseCount.TabIndex = 19;
            this.lblCaseCount.Text = "Cases to create";
            // 
            // checkCaseLoad
            // 
            this.checkCaseLoad.AutoSize = true;
            this.checkCaseLoad.Location = new System.Drawing.Point(42, 270);
            this.checkCaseLoad.Margin = new System.Windows.Forms.Padding(6);
            this.checkCaseLoad.Name = "checkCaseLoad";
            this.checkCaseLoad.Size = new System.Drawing.Size(319, 29);
            this.checkCaseLoad.TabIndex = 20;
            this.checkCaseLoad.Text = "Maintain case load automatically";
            this.checkCaseLoad.UseVisualStyleBackColor = true;
            this.checkCaseLoad.CheckedChanged += new System.EventHandler(this.checkCaseLoad_CheckedChanged);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label11.Location = new System.Drawing.Point(22, 17);
            this.label11.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(328, 29);
            this.label11.TabIndex = 23;
            this.label11.Text = "RPA Simulator Case Creation";
            // 
            // cmbWorkQueue
            // 
            this.cmbWorkQueue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbWorkQueue.FormattingEnabled = true;
            this.cmbWorkQueue.Location = new System.Drawing.Point(202, 325);
            this.cmbWorkQueue.Margin = new System.Windows.Forms.Padding(6);
            this.cmbWorkQueue.Name = "cmbWorkQueue";
            this.cmbWorkQueue.Size = new System.Drawing.Size(592, 32);
            this.cmbWorkQueue.TabIndex = 25;
            // 
            // txtCaseType
            // 
            this.txtCaseType.Location = new System.Drawing.Point(42, 209);
            this.txtCaseType.Margin = new System.Windows.Forms.Padding(6);
            this.txtCaseType.Name = "txtCaseType";
            this.txtCaseType.ReadOnly = true;
            this.txtCaseType.Size = new System.Drawing.Size(752, 29);
            this.txtCaseType.TabIndex = 26;
            // 
            // CaseForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 24F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(843, 686);
            this.Controls.Add(this.txtCaseType);
            this.Controls.Add(this.cmbWorkQueue);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.checkCaseLoad);
            this.Controls.Add(this.txtCaseCount);
            this.Controls.Add(this.lblCaseCount);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnStartCaseCreation);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.txtMinCaseCount);
            this.Controls.Add(this.lblMinCaseCount);
            this.Controls.Add(this.txtMaxCaseCount);
            this.Controls.Add(this.lblMaxCaseCount);
            this.Controls.Add(this.label1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(6);
            this.Name = "CaseForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "RPA Simulator Case Creation";
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CaseForm_MouseDown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtMaxCaseCount;
        private System.Windows.Forms.Label lblMaxCaseCount;
        private System.Windows.Forms.TextBox txtMinCaseCount;
        private System.Windows.Forms.Label lblMinCaseCount;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button btnStartCaseCreation;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtCaseCount;
        private System.Windows.Forms.Label lblCaseCount;
        private System.Windows.Forms.CheckBox checkCaseLoad;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.ComboBox cmbWorkQueue;
        private System.Windows.Forms.TextBox txtCaseType;
        private RobotSimulationBasicForm mFormMain;
        #endregion
    }
}
