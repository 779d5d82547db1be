/*
 * Edits the proxy server and port. The boxes start from Settings.Proxy, Save writes the trimmed
 * text back into that object and closes with OK, and Cancel closes with nothing changed. The
 * values stay in memory until Settings.SaveSettings copies Proxy into settings.json, and UseProxy
 * is not touched here.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace RpaRobotSimulator
{
    /// <summary>
    /// Dialog for the proxy server and port; Save writes them to Settings.Proxy.
    /// </summary>
    public class NetworkProxyForm : Form
    {
        public NetworkProxyForm()
        {
            InitializeComponent();
            txtProxyServer.Text = Settings.Proxy.ProxyServer;
            txtProxyPort.Text = Settings.Proxy.Port;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            StyleHelper.Style(this);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            Settings.Proxy.ProxyServer = txtProxyServer.Text.Trim();
            // Trim drops spaces around the values, and empty boxes store empty strings.
            Settings.Proxy.Port = txtProxyPort.Text.Trim();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            // Leaves Settings.Proxy as it was, whatever the boxes hold.
            Close();
        }

        #region Designer code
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
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblProxyServer = new System.Windows.Forms.Label();
            this.txtProxyServer = new System.Windows.Forms.TextBox();
            this.lblProxyPort = new System.Windows.Forms.Label();
            this.txtProxyPort = new System.Windows.Forms.TextBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Location = new System.Drawing.Point(12, 9);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(82, 13);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Tag = "Header1";
            this.lblTitle.Text = "Network Proxy";
            // 
            // lblProxyServer
            // 
            this.lblProxyServer.AutoSize = true;
            this.lblProxyServer.Location = new System.Drawing.Point(12, 44);
            this.lblProxyServer.Name = "lblProxyServer";
            this.lblProxyServer.Size = new System.Drawing.Size(70, 13);
            this.lblProxyServer.TabIndex = 1;
            this.lblProxyServer.Text = "Proxy Server:";
            // 
            // txtProxyServer
            // 
            this.txtProxyServer.Location = new System.Drawing.Point(100, 41);
            this.txtProxyServer.Name = "txtProxyServer";
            this.txtProxyServer.Size = new System.Drawing.Size(220, 20);
            this.txtProxyServer.TabIndex = 2;
            // 
            // lblProxyPort
            // 
            this.lblProxyPort.AutoSize = true;
            this.lblProxyPort.Location = new System.Drawing.Point(12, 74);
            this.lblProxyPort.Name = "lblProxyPort";
            this.lblProxyPort.Size = new System.Drawing.Size(29, 13);
            this.lblProxyPort.TabIndex = 3;
            this.lblProxyPort.Text = "Port:";
            // 
            // txtProxyPort
            // 
            this.txtProxyPort.Location = new System.Drawing.Point(100, 71);
            this.txtProxyPort.Name = "txtProxyPort";
            this.txtProxyPort.Size = new System.Drawing.Size(80, 20);
            this.txtProxyPort.TabIndex = 4;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(245, 108);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 5;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(15, 108);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // NetworkProxyForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(334, 145);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.lblProxyServer);
            this.Controls.Add(this.txtProxyServer);
            this.Controls.Add(this.lblProxyPort);
            this.Controls.Add(this.txtProxyPort);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancel);
            this.Name = "NetworkProxyForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Network Proxy";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private IContainer components;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblProxyServer;
        private System.Windows.Forms.TextBox txtProxyServer;
        private System.Windows.Forms.Label lblProxyPort;
        private System.Windows.Forms.TextBox txtProxyPort;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnCancel;
        #endregion
    }
}
