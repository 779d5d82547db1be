namespace RpaRobotSimulator
{
    partial class ActivityLog
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActivityLog));
            this.cbLogQueueManagement = new System.Windows.Forms.CheckBox();
            this.cbLogWork = new System.Windows.Forms.CheckBox();
            this.cbLogPolling = new System.Windows.Forms.CheckBox();
            this.cbLogHeartbeat = new System.Windows.Forms.CheckBox();
            this.btnCopyAll = new System.Windows.Forms.Button();
            this.btnClearAllMsg = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnMinimize = new System.Windows.Forms.Button();
            this.rtfActivityLog = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // cbLogQueueManagement
            // 
            this.cbLogQueueManagement.AutoSize = true;
            this.cbLogQueueManagement.Location = new System.Drawing.Point(184, 390);
            this.cbLogQueueManagement.Name = "cbLogQueueManagement";
            this.cbLogQueueManagement.Size = new System.Drawing.Size(141, 17);
            this.cbLogQueueManagement.TabIndex = 16;
            this.cbLogQueueManagement.Text = "Log queue management";
            this.cbLogQueueManagement.UseVisualStyleBackColor = true;
            // 
            // cbLogWork
            // 
            this.cbLogWork.AutoSize = true;
            this.cbLogWork.Location = new System.Drawing.Point(184, 368);
            this.cbLogWork.Margin = new System.Windows.Forms.Padding(2);
            this.cbLogWork.Name = "cbLogWork";
            this.cbLogWork.Size = new System.Drawing.Size(120, 17);
            this.cbLogWork.TabIndex = 15;
            this.cbLogWork.Text = "Log work messages";
            this.cbLogWork.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbLogWork.UseVisualStyleBackColor = true;
            // 
            // cbLogPolling
            // 
            this.cbLogPolling.AutoSize = true;
            this.cbLogPolling.Location = new System.Drawing.Point(184, 346);
            this.cbLogPolling.Margin = new System.Windows.Forms.Padding(2);
            this.cbLogPolling.Name = "cbLogPolling";
            this.cbLogPolling.Size = new System.Drawing.Size(127, 17);
            this.cbLogPolling.TabIndex = 14;
            this.cbLogPolling.Text = "Log polling messages";
            this.cbLogPolling.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbLogPolling.UseVisualStyleBackColor = true;
            // 
            // cbLogHeartbeat
            // 
            this.cbLogHeartbeat.AutoSize = true;
            this.cbLogHeartbeat.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.cbLogHeartbeat.Location = new System.Drawing.Point(184, 324);
            this.cbLogHeartbeat.Margin = new System.Windows.Forms.Padding(2);
            this.cbLogHeartbeat.Name = "cbLogHeartbeat";
            this.cbLogHeartbeat.Size = new System.Drawing.Size(142, 17);
            this.cbLogHeartbeat.TabIndex = 13;
            this.cbLogHeartbeat.Text = "Log heartbeat messages";
            this.cbLogHeartbeat.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbLogHeartbeat.UseVisualStyleBackColor = true;
            // 
            // btnCopyAll
            // 
            this.btnCopyAll.Location = new System.Drawing.Point(15, 355);
            this.btnCopyAll.Margin = new System.Windows.Forms.Padding(2);
            this.btnCopyAll.Name = "btnCopyAll";
            this.btnCopyAll.Size = new System.Drawing.Size(121, 23);
            this.btnCopyAll.TabIndex = 18;
            this.btnCopyAll.Text = "Copy All To Clipboard";
            this.btnCopyAll.UseVisualStyleBackColor = true;
            this.btnCopyAll.Click += new System.EventHandler(this.btnCopyAll_Click);
            // 
            // btnClearAllMsg
            // 
            this.btnClearAllMsg.Location = new System.Drawing.Point(15, 324);
            this.btnClearAllMsg.Margin = new System.Windows.Forms.Padding(2);
            this.btnClearAllMsg.Name = "btnClearAllMsg";
            this.btnClearAllMsg.Size = new System.Drawing.Size(121, 23);
            this.btnClearAllMsg.TabIndex = 17;
            this.btnClearAllMsg.Text = "Clear All Messages";
            this.btnClearAllMsg.UseVisualStyleBackColor = true;
            this.btnClearAllMsg.Click += new System.EventHandler(this.btnClearAllMsg_Click);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(12, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(72, 16);
            this.label1.TabIndex = 19;
            this.label1.Text = "Activity log";
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(558, 19);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(23, 23);
            this.btnClose.TabIndex = 20;
            this.btnClose.Text = "X";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnMinimize
            // 
            this.btnMinimize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnMinimize.Location = new System.Drawing.Point(529, 19);
            this.btnMinimize.Name = "btnMinimize";
            this.btnMinimize.Size = new System.Drawing.Size(23, 23);
            this.btnMinimize.TabIndex = 22;
            this.btnMinimize.Text = "-";
            this.btnMinimize.UseVisualStyleBackColor = true;
            this.btnMinimize.Click += new System.EventHandler(this.btnMinimize_Click);
            // 
            // rtfActivityLog
            // 
            this.rtfActivityLog.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.rtfActivityLog.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.rtfActivityLog.Location = new System.Drawing.Point(15, 52);
            this.rtfActivityLog.Name = "rtfActivityLog";
            this.rtfActivityLog.ReadOnly = true;
            this.rtfActivityLog.Size = new System.Drawing.Size(566, 262);
            this.rtfActivityLog.TabIndex = 0;
            this.rtfActivityLog.Text = "";
            // 
            // ActivityLog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(596, 424);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnMinimize);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.rtfActivityLog);
            this.Controls.Add(this.btnCopyAll);
            this.Controls.Add(this.btnClearAllMsg);
            this.Controls.Add(this.cbLogQueueManagement);
            this.Controls.Add(this.cbLogWork);
            this.Controls.Add(this.cbLogPolling);
            this.Controls.Add(this.cbLogHeartbeat);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ActivityLog";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Activity Log";
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ActivityLog_MouseDown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.CheckBox cbLogQueueManagement;
        private System.Windows.Forms.CheckBox cbLogWork;
        private System.Windows.Forms.CheckBox cbLogPolling;
        private System.Windows.Forms.CheckBox cbLogHeartbeat;
        private System.Windows.Forms.Button btnCopyAll;
        private System.Windows.Forms.Button btnClearAllMsg;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnMinimize;
        private System.Windows.Forms.RichTextBox rtfActivityLog;
    }
}
