namespace RpaRobotSimulator {
	partial class MainForm {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.dataGridViewSimulationDetail = new System.Windows.Forms.DataGridView();
			this.robotCountDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.robotNamePrefixDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.workBasketDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.procTimeMinDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.procTimeMaxDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.failurePercentageDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.startupPackageDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.startupConfigDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.switchingTimeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.isReadyForWorkDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.isRunningDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.robotSimulationInfoBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.toolStripMain = new System.Windows.Forms.ToolStrip();
			this.tsBtnFile = new System.Windows.Forms.ToolStripDropDownButton();
			this.tsmiOpenFile = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmiOpenEmpty = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmiOpenTemplate = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmiSave = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmiSaveAs = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmiExit = new System.Windows.Forms.ToolStripMenuItem();
			this.labelRobotCount = new System.Windows.Forms.Label();
			this.labelRobotMessages = new System.Windows.Forms.Label();
			this.tabControlMain = new System.Windows.Forms.TabControl();
			this.tabRPAPage = new System.Windows.Forms.TabPage();
			this.cbSynchronousProcess = new System.Windows.Forms.CheckBox();
			this.lblRPAServiceCount = new System.Windows.Forms.Label();
			this.allOffRPAService = new System.Windows.Forms.Button();
			this.allOnRPAService = new System.Windows.Forms.Button();
			this.dataGridViewRPA = new System.Windows.Forms.DataGridView();
			this.colRpaServiceName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colRobotNamePrefix = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colRobotCount = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colWorkBasket = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colHeartbeatInterval = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colProcessTimeMin = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colProcessTimeMax = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colFailurePercentage = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colRegOpUsername = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colRegOpPassword = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colApplicationStatus = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.colOnOff = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.rpaSimulationBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.tabPageConfig = new System.Windows.Forms.TabPage();
			this.btnAllOff = new System.Windows.Forms.Button();
			this.btnAllOn = new System.Windows.Forms.Button();
			this.tabPageQueueManager = new System.Windows.Forms.TabPage();
			this.labelAddCaseResult = new System.Windows.Forms.Label();
			this.btnAddFive = new System.Windows.Forms.Button();
			this.btnAddOne = new System.Windows.Forms.Button();
			this.labelQueueName = new System.Windows.Forms.Label();
			this.textBoxQueueName = new System.Windows.Forms.TextBox();
			this.labelQuickAdd = new System.Windows.Forms.Label();
			this.dataGridViewQueueManagement = new System.Windows.Forms.DataGridView();
			this.caseIdDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.queueNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.desiredCaseCountMinDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.desiredCaseCountMaxDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.currentCaseCountDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.isRunningDataGridViewCheckBoxColumnQueueMng = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.queueManagementInfoBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.tabPageLog = new System.Windows.Forms.TabPage();
			this.cbLogAutoScroll = new System.Windows.Forms.CheckBox();
			this.rtbRobotMessages = new System.Windows.Forms.RichTextBox();
			this.cbLogQueueManagement = new System.Windows.Forms.CheckBox();
			this.cbLogWork = new System.Windows.Forms.CheckBox();
			this.cbLogPolling = new System.Windows.Forms.CheckBox();
			this.cbLogHeartbeat = new System.Windows.Forms.CheckBox();
			this.btnCopyAll = new System.Windows.Forms.Button();
			this.btnClearAllMsg = new System.Windows.Forms.Button();
			this.tabPageSettings = new System.Windows.Forms.TabPage();
			this.gbProfile = new System.Windows.Forms.GroupBox();
			this.rbProfileV1 = new System.Windows.Forms.RadioButton();
			this.rbProfileV6 = new System.Windows.Forms.RadioButton();
			this.textBoxUrlRpaService = new System.Windows.Forms.TextBox();
			this.lblRpaServiceUrl = new System.Windows.Forms.Label();
			this.cbUseProxy = new System.Windows.Forms.CheckBox();
			this.btnProxy = new System.Windows.Forms.Button();
			this.grpAuthMode = new System.Windows.Forms.GroupBox();
			this.radioKerberos = new System.Windows.Forms.RadioButton();
			this.radioBasicAuth = new System.Windows.Forms.RadioButton();
			this.btnSaveSettings = new System.Windows.Forms.Button();
			this.gnHeartbeat = new System.Windows.Forms.GroupBox();
			this.rbHeartbeatV5 = new System.Windows.Forms.RadioButton();
			this.rbHeartbeatV1 = new System.Windows.Forms.RadioButton();
			this.gbSignoff = new System.Windows.Forms.GroupBox();
			this.rbSignoffV5 = new System.Windows.Forms.RadioButton();
			this.rbSignoffV1 = new System.Windows.Forms.RadioButton();
			this.gbRegistration = new System.Windows.Forms.GroupBox();
			this.rbRegistrationV1 = new System.Windows.Forms.RadioButton();
			this.rbRegistrationV5 = new System.Windows.Forms.RadioButton();
			this.lblAPIVersions = new System.Windows.Forms.Label();
			this.textBoxQueuePassword = new System.Windows.Forms.TextBox();
			this.lblQueuePassword = new System.Windows.Forms.Label();
			this.textBoxQueueUsername = new System.Windows.Forms.TextBox();
			this.lblQueueUsername = new System.Windows.Forms.Label();
			this.textBoxRobotPassword = new System.Windows.Forms.TextBox();
			this.lblRobotPassword = new System.Windows.Forms.Label();
			this.textBoxRobotUsername = new System.Windows.Forms.TextBox();
			this.lblRobotUsername = new System.Windows.Forms.Label();
			this.textBoxUrl = new System.Windows.Forms.TextBox();
			this.lblCreds = new System.Windows.Forms.Label();
			this.lblUrl = new System.Windows.Forms.Label();
			this.btnExit = new System.Windows.Forms.Button();
			this.labelTitle = new System.Windows.Forms.Label();
			this.btnMinimize = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewSimulationDetail)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.robotSimulationInfoBindingSource)).BeginInit();
			this.toolStripMain.SuspendLayout();
			this.tabControlMain.SuspendLayout();
			this.tabRPAPage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewRPA)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rpaSimulationBindingSource)).BeginInit();
			this.tabPageConfig.SuspendLayout();
			this.tabPageQueueManager.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewQueueManagement)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.queueManagementInfoBindingSource)).BeginInit();
			this.tabPageLog.SuspendLayout();
			this.tabPageSettings.SuspendLayout();
			this.gbProfile.SuspendLayout();
			this.grpAuthMode.SuspendLayout();
			this.gnHeartbeat.SuspendLayout();
			this.gbSignoff.SuspendLayout();
			this.gbRegistration.SuspendLayout();
			this.SuspendLayout();
			// 
			// dataGridViewSimulationDetail
			// 
			this.dataGridViewSimulationDetail.AutoGenerateColumns = false;
			this.dataGridViewSimulationDetail.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.dataGridViewSimulationDetail.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridViewSimulationDetail.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.robotCountDataGridViewTextBoxColumn,
            this.robotNamePrefixDataGridViewTextBoxColumn,
            this.workBasketDataGridViewTextBoxColumn,
            this.procTimeMinDataGridViewTextBoxColumn,
            this.procTimeMaxDataGridViewTextBoxColumn,
            this.failurePercentageDataGridViewTextBoxColumn,
            this.startupPackageDataGridViewTextBoxColumn,
            this.startupConfigDataGridViewTextBoxColumn,
            this.switchingTimeDataGridViewTextBoxColumn,
            this.isReadyForWorkDataGridViewCheckBoxColumn,
            this.isRunningDataGridViewCheckBoxColumn});
			this.dataGridViewSimulationDetail.DataSource = this.robotSimulationInfoBindingSource;
			this.dataGridViewSimulationDetail.Location = new System.Drawing.Point(5, 40);
			this.dataGridViewSimulationDetail.Margin = new System.Windows.Forms.Padding(2);
			this.dataGridViewSimulationDetail.Name = "dataGridViewSimulationDetail";
			this.dataGridViewSimulationDetail.RowTemplate.Height = 24;
			this.dataGridViewSimulationDetail.Size = new System.Drawing.Size(759, 302);
			this.dataGridViewSimulationDetail.TabIndex = 0;
			this.dataGridViewSimulationDetail.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dataGridViewSimulationDetail_CellBeginEdit);
			this.dataGridViewSimulationDetail.CellMouseUp += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridViewSimulationDetail_CellMouseUp);
			this.dataGridViewSimulationDetail.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewSimulationDetail_CellValueChanged);
			this.dataGridViewSimulationDetail.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dataGridViewSimulationDetail_RowsAdded);
			this.dataGridViewSimulationDetail.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this.dataGridViewSimulationDetail_RowsRemoved);
			// 
			// robotCountDataGridViewTextBoxColumn
			// 
			this.robotCountDataGridViewTextBoxColumn.DataPropertyName = "RobotCount";
			this.robotCountDataGridViewTextBoxColumn.HeaderText = "Robot Count";
			this.robotCountDataGridViewTextBoxColumn.Name = "robotCountDataGridViewTextBoxColumn";
			// 
			// robotNamePrefixDataGridViewTextBoxColumn
			// 
			this.robotNamePrefixDataGridViewTextBoxColumn.DataPropertyName = "RobotNamePrefix";
			this.robotNamePrefixDataGridViewTextBoxColumn.HeaderText = "Robot Name Prefix";
			this.robotNamePrefixDataGridViewTextBoxColumn.Name = "robotNamePrefixDataGridViewTextBoxColumn";
			// 
			// workBasketDataGridViewTextBoxColumn
			// 
			this.workBasketDataGridViewTextBoxColumn.DataPropertyName = "WorkBasket";
			this.workBasketDataGridViewTextBoxColumn.HeaderText = "Work Group";
			this.workBasketDataGridViewTextBoxColumn.Name = "workBasketDataGridViewTextBoxColumn";
			// 
			// procTimeMinDataGridViewTextBoxColumn
			// 
			this.procTimeMinDataGridViewTextBoxColumn.DataPropertyName = "ProcTimeMin";
			this.procTimeMinDataGridViewTextBoxColumn.HeaderText = "Processing Time Min (s)";
			this.procTimeMinDataGridViewTextBoxColumn.Name = "procTimeMinDataGridViewTextBoxColumn";
			// 
			// procTimeMaxDataGridViewTextBoxColumn
			// 
			this.procTimeMaxDataGridViewTextBoxColumn.DataPropertyName = "ProcTimeMax";
			this.procTimeMaxDataGridViewTextBoxColumn.HeaderText = "Processing Time Max (s)";
			this.procTimeMaxDataGridViewTextBoxColumn.Name = "procTimeMaxDataGridViewTextBoxColumn";
			// 
			// failurePercentageDataGridViewTextBoxColumn
			// 
			this.failurePercentageDataGridViewTextBoxColumn.DataPropertyName = "FailurePercentage";
			this.failurePercentageDataGridViewTextBoxColumn.HeaderText = "Failure Percentage (%)";
			this.failurePercentageDataGridViewTextBoxColumn.Name = "failurePercentageDataGridViewTextBoxColumn";
			// 
			// startupPackageDataGridViewTextBoxColumn
			// 
			this.startupPackageDataGridViewTextBoxColumn.DataPropertyName = "StartupPackage";
			this.startupPackageDataGridViewTextBoxColumn.HeaderText = "PackageID";
			this.startupPackageDataGridViewTextBoxColumn.Name = "startupPackageDataGridViewTextBoxColumn";
			this.startupPackageDataGridViewTextBoxColumn.ToolTipText = "[PackageID!Version]";
			// 
			// startupConfigDataGridViewTextBoxColumn
			// 
			this.startupConfigDataGridViewTextBoxColumn.DataPropertyName = "StartupConfig";
			this.startupConfigDataGridViewTextBoxColumn.HeaderText = "ConfigID";
			this.startupConfigDataGridViewTextBoxColumn.Name = "startupConfigDataGridViewTextBoxColumn";
			this.startupConfigDataGridViewTextBoxColumn.ToolTipText = "[Optional]";
			// 
			// switchingTimeDataGridViewTextBoxColumn
			// 
			this.switchingTimeDataGridViewTextBoxColumn.DataPropertyName = "SwitchingTime";
			this.switchingTimeDataGridViewTextBoxColumn.HeaderText = "Switching Time (s)";
			this.switchingTimeDataGridViewTextBoxColumn.Name = "switchingTimeDataGridViewTextBoxColumn";
			// 
			// isReadyForWorkDataGridViewCheckBoxColumn
			// 
			this.isReadyForWorkDataGridViewCheckBoxColumn.DataPropertyName = "RobotApplicationStatus";
			this.isReadyForWorkDataGridViewCheckBoxColumn.HeaderText = "Application Status";
			this.isReadyForWorkDataGridViewCheckBoxColumn.Name = "isReadyForWorkDataGridViewCheckBoxColumn";
			// 
			// isRunningDataGridViewCheckBoxColumn
			// 
			this.isRunningDataGridViewCheckBoxColumn.DataPropertyName = "IsRunning";
			this.isRunningDataGridViewCheckBoxColumn.HeaderText = "On/Off";
			this.isRunningDataGridViewCheckBoxColumn.Name = "isRunningDataGridViewCheckBoxColumn";
			// 
			// robotSimulationInfoBindingSource
			// 
			this.robotSimulationInfoBindingSource.DataSource = typeof(RpaRobotSimulator.RobotSimulationInfo);
			// 
			// toolStripMain
			// 
			this.toolStripMain.BackColor = System.Drawing.SystemColors.Control;
			this.toolStripMain.Dock = System.Windows.Forms.DockStyle.None;
			this.toolStripMain.ImageScalingSize = new System.Drawing.Size(20, 20);
			this.toolStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsBtnFile});
			this.toolStripMain.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
			this.toolStripMain.Location = new System.Drawing.Point(9, 7);
			this.toolStripMain.Name = "toolStripMain";
			this.toolStripMain.Padding = new System.Windows.Forms.Padding(0);
			this.toolStripMain.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.toolStripMain.Size = new System.Drawing.Size(49, 25);
			this.toolStripMain.TabIndex = 1;
			// 
			// tsBtnFile
			// 
			this.tsBtnFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.tsBtnFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiOpenFile,
            this.tsmiOpenEmpty,
            this.tsmiOpenTemplate,
            this.tsmiSave,
            this.tsmiSaveAs,
            this.tsmiExit});
			this.tsBtnFile.Image = ((System.Drawing.Image)(resources.GetObject("tsBtnFile.Image")));
			this.tsBtnFile.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsBtnFile.Name = "tsBtnFile";
			this.tsBtnFile.Size = new System.Drawing.Size(38, 22);
			this.tsBtnFile.Text = "File";
			// 
			// tsmiOpenFile
			// 
			this.tsmiOpenFile.Name = "tsmiOpenFile";
			this.tsmiOpenFile.Size = new System.Drawing.Size(187, 22);
			this.tsmiOpenFile.Text = "Open File";
			this.tsmiOpenFile.Click += new System.EventHandler(this.tsmiOpen_Click);
			// 
			// tsmiOpenEmpty
			// 
			this.tsmiOpenEmpty.Name = "tsmiOpenEmpty";
			this.tsmiOpenEmpty.Size = new System.Drawing.Size(187, 22);
			this.tsmiOpenEmpty.Text = "Open Empty";
			this.tsmiOpenEmpty.Click += new System.EventHandler(this.tsmiOpenEmpty_Click);
			// 
			// tsmiOpenTemplate
			// 
			this.tsmiOpenTemplate.Name = "tsmiOpenTemplate";
			this.tsmiOpenTemplate.Size = new System.Drawing.Size(187, 22);
			this.tsmiOpenTemplate.Text = "Open Template";
			this.tsmiOpenTemplate.Click += new System.EventHandler(this.tsmiOpenTemplate_Click);
			// 
			// tsmiSave
			// 
			this.tsmiSave.Name = "tsmiSave";
			this.tsmiSave.Size = new System.Drawing.Size(187, 22);
			this.tsmiSave.Text = "Save Simulation(s)";
			this.tsmiSave.Click += new System.EventHandler(this.tsmiSave_Click);
			// 
			// tsmiSaveAs
			// 
			this.tsmiSaveAs.Name = "tsmiSaveAs";
			this.tsmiSaveAs.Size = new System.Drawing.Size(187, 22);
			this.tsmiSaveAs.Text = "Save Simulation(s) As";
			this.tsmiSaveAs.Click += new System.EventHandler(this.tsmiSaveAs_Click);
			// 
			// tsmiExit
			// 
			this.tsmiExit.Name = "tsmiExit";
			this.tsmiExit.Size = new System.Drawing.Size(187, 22);
			this.tsmiExit.Text = "Exit";
			this.tsmiExit.Click += new System.EventHandler(this.tsmiExit_Click);
			// 
			// labelRobotCount
			// 
			this.labelRobotCount.AutoSize = true;
			this.labelRobotCount.Location = new System.Drawing.Point(3, 350);
			this.labelRobotCount.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.labelRobotCount.Name = "labelRobotCount";
			this.labelRobotCount.Size = new System.Drawing.Size(56, 13);
			this.labelRobotCount.TabIndex = 4;
			this.labelRobotCount.Text = "0 Robot(s)";
			// 
			// labelRobotMessages
			// 
			this.labelRobotMessages.AutoSize = true;
			this.labelRobotMessages.Location = new System.Drawing.Point(2, 11);
			this.labelRobotMessages.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.labelRobotMessages.Name = "labelRobotMessages";
			this.labelRobotMessages.Size = new System.Drawing.Size(90, 13);
			this.labelRobotMessages.TabIndex = 6;
			this.labelRobotMessages.Text = "Robot Messages:";
			// 
			// tabControlMain
			// 
			this.tabControlMain.Controls.Add(this.tabRPAPage);
			this.tabControlMain.Controls.Add(this.tabPageConfig);
			this.tabControlMain.Controls.Add(this.tabPageQueueManager);
			this.tabControlMain.Controls.Add(this.tabPageLog);
			this.tabControlMain.Controls.Add(this.tabPageSettings);
			this.tabControlMain.Location = new System.Drawing.Point(9, 37);
			this.tabControlMain.Margin = new System.Windows.Forms.Padding(2);
			this.tabControlMain.Name = "tabControlMain";
			this.tabControlMain.SelectedIndex = 0;
			this.tabControlMain.Size = new System.Drawing.Size(779, 427);
			this.tabControlMain.TabIndex = 7;
			// 
			// tabRPAPage
			// 
			this.tabRPAPage.Controls.Add(this.cbSynchronousProcess);
			this.tabRPAPage.Controls.Add(this.lblRPAServiceCount);
			this.tabRPAPage.Controls.Add(this.allOffRPAService);
			this.tabRPAPage.Controls.Add(this.allOnRPAService);
			this.tabRPAPage.Controls.Add(this.dataGridViewRPA);
			this.tabRPAPage.Location = new System.Drawing.Point(4, 22);
			this.tabRPAPage.Margin = new System.Windows.Forms.Padding(2);
			this.tabRPAPage.Name = "tabRPAPage";
			this.tabRPAPage.Size = new System.Drawing.Size(771, 401);
			this.tabRPAPage.TabIndex = 4;
			this.tabRPAPage.Text = "Robot Service";
			this.tabRPAPage.UseVisualStyleBackColor = true;
			// 
			// cbSynchronousProcess
			// 
			this.cbSynchronousProcess.AutoSize = true;
			this.cbSynchronousProcess.Checked = true;
			this.cbSynchronousProcess.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbSynchronousProcess.Location = new System.Drawing.Point(550, 346);
			this.cbSynchronousProcess.Name = "cbSynchronousProcess";
			this.cbSynchronousProcess.Size = new System.Drawing.Size(143, 17);
			this.cbSynchronousProcess.TabIndex = 10;
			this.cbSynchronousProcess.Text = "Synchronous Processing";
			this.cbSynchronousProcess.UseVisualStyleBackColor = true;
			this.cbSynchronousProcess.CheckedChanged += new System.EventHandler(this.synchronousProcess_CheckedChanged);
			// 
			// lblRPAServiceCount
			// 
			this.lblRPAServiceCount.AutoSize = true;
			this.lblRPAServiceCount.Location = new System.Drawing.Point(3, 350);
			this.lblRPAServiceCount.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.lblRPAServiceCount.Name = "lblRPAServiceCount";
			this.lblRPAServiceCount.Size = new System.Drawing.Size(56, 13);
			this.lblRPAServiceCount.TabIndex = 9;
			this.lblRPAServiceCount.Text = "0 Robot(s)";
			// 
			// allOffRPAService
			// 
			this.allOffRPAService.Location = new System.Drawing.Point(708, 6);
			this.allOffRPAService.Margin = new System.Windows.Forms.Padding(2);
			this.allOffRPAService.Name = "allOffRPAService";
			this.allOffRPAService.Size = new System.Drawing.Size(56, 26);
			this.allOffRPAService.TabIndex = 8;
			this.allOffRPAService.Text = "All Off";
			this.allOffRPAService.UseVisualStyleBackColor = true;
			this.allOffRPAService.Click += new System.EventHandler(this.allOffRPAService_Click);
			// 
			// allOnRPAService
			// 
			this.allOnRPAService.Location = new System.Drawing.Point(637, 6);
			this.allOnRPAService.Margin = new System.Windows.Forms.Padding(2);
			this.allOnRPAService.Name = "allOnRPAService";
			this.allOnRPAService.Size = new System.Drawing.Size(56, 26);
			this.allOnRPAService.TabIndex = 7;
			this.allOnRPAService.Text = "All On";
			this.allOnRPAService.UseVisualStyleBackColor = true;
			this.allOnRPAService.Click += new System.EventHandler(this.allOnRPAService_Click);
			// 
			// dataGridViewRPA
			// 
			this.dataGridViewRPA.AutoGenerateColumns = false;
			this.dataGridViewRPA.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.dataGridViewRPA.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridViewRPA.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colRpaServiceName,
            this.colRobotNamePrefix,
            this.colRobotCount,
            this.colWorkBasket,
            this.colHeartbeatInterval,
            this.colProcessTimeMin,
            this.colProcessTimeMax,
            this.colFailurePercentage,
            this.colRegOpUsername,
            this.colRegOpPassword,
            this.colApplicationStatus,
            this.colOnOff});
			this.dataGridViewRPA.DataSource = this.rpaSimulationBindingSource;
			this.dataGridViewRPA.Location = new System.Drawing.Point(5, 40);
			this.dataGridViewRPA.Margin = new System.Windows.Forms.Padding(2);
			this.dataGridViewRPA.Name = "dataGridViewRPA";
			this.dataGridViewRPA.RowTemplate.Height = 24;
			this.dataGridViewRPA.Size = new System.Drawing.Size(759, 302);
			this.dataGridViewRPA.TabIndex = 1;
			this.dataGridViewRPA.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dataGridViewRPA_CellBeginEdit);
			this.dataGridViewRPA.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewRPA_CellContentClick);
			this.dataGridViewRPA.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewRPA_CellValueChanged);
			this.dataGridViewRPA.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dataGridViewRPA_RowsAdded);
			this.dataGridViewRPA.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this.dataGridViewRPA_RowsRemoved);
			// 
			// colRpaServiceName
			// 
			this.colRpaServiceName.DataPropertyName = "RPAServiceName";
			this.colRpaServiceName.HeaderText = "RPA Service Name";
			this.colRpaServiceName.Name = "colRpaServiceName";
			// 
			// colRobotNamePrefix
			// 
			this.colRobotNamePrefix.DataPropertyName = "RobotNamePrefix";
			this.colRobotNamePrefix.HeaderText = "Robot Name Prefix";
			this.colRobotNamePrefix.Name = "colRobotNamePrefix";
			// 
			// colRobotCount
			// 
			this.colRobotCount.DataPropertyName = "RobotCount";
			this.colRobotCount.HeaderText = "Robot Count";
			this.colRobotCount.Name = "colRobotCount";
			// 
			// colWorkBasket
			// 
			this.colWorkBasket.DataPropertyName = "WorkBasket";
			this.colWorkBasket.HeaderText = "Work Group";
			this.colWorkBasket.Name = "colWorkBasket";
			// 
			// colHeartbeatInterval
			// 
			this.colHeartbeatInterval.DataPropertyName = "HeartbeatInterval";
			this.colHeartbeatInterval.HeaderText = "Heartbeat Interval (sec)";
			this.colHeartbeatInterval.Name = "colHeartbeatInterval";
			// 
			// colProcessTimeMin
			// 
			this.colProcessTimeMin.DataPropertyName = "ProcTimeMin";
			this.colProcessTimeMin.HeaderText = "Processing Time Min (s)";
			this.colProcessTimeMin.Name = "colProcessTimeMin";
			// 
			// colProcessTimeMax
			// 
			this.colProcessTimeMax.DataPropertyName = "ProcTimeMax";
			this.colProcessTimeMax.HeaderText = "Processing Time Max (s)";
			this.colProcessTimeMax.Name = "colProcessTimeMax";
			// 
			// colFailurePercentage
			// 
			this.colFailurePercentage.DataPropertyName = "FailurePercentage";
			this.colFailurePercentage.HeaderText = "Failure Percentage (%)";
			this.colFailurePercentage.Name = "colFailurePercentage";
			// 
			// colRegOpUsername
			// 
			this.colRegOpUsername.DataPropertyName = "RegOpUsername";
			this.colRegOpUsername.HeaderText = "User Name";
			this.colRegOpUsername.Name = "colRegOpUsername";
			// 
			// colRegOpPassword
			// 
			this.colRegOpPassword.DataPropertyName = "RegOpPassword";
			this.colRegOpPassword.HeaderText = "Password";
			this.colRegOpPassword.Name = "colRegOpPassword";
			// 
			// colApplicationStatus
			// 
			this.colApplicationStatus.DataPropertyName = "ApplicationStatus";
			this.colApplicationStatus.HeaderText = "Application Status";
			this.colApplicationStatus.Name = "colApplicationStatus";
			// 
			// colOnOff
			// 
			this.colOnOff.DataPropertyName = "IsRunning";
			this.colOnOff.HeaderText = "On/Off";
			this.colOnOff.Name = "colOnOff";
			this.colOnOff.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			// 
			// rpaSimulationBindingSource
			// 
			this.rpaSimulationBindingSource.DataSource = typeof(RpaRobotSimulator.RPAServiceInfo);
			// 
			// tabPageConfig
			// 
			this.tabPageConfig.Controls.Add(this.btnAllOff);
			this.tabPageConfig.Controls.Add(this.btnAllOn);
			this.tabPageConfig.Controls.Add(this.dataGridViewSimulationDetail);
			this.tabPageConfig.Controls.Add(this.labelRobotCount);
			this.tabPageConfig.Location = new System.Drawing.Point(4, 22);
			this.tabPageConfig.Margin = new System.Windows.Forms.Padding(2);
			this.tabPageConfig.Name = "tabPageConfig";
			this.tabPageConfig.Padding = new System.Windows.Forms.Padding(2);
			this.tabPageConfig.Size = new System.Drawing.Size(771, 401);
			this.tabPageConfig.TabIndex = 0;
			this.tabPageConfig.Text = "Robot Simulation";
			this.tabPageConfig.UseVisualStyleBackColor = true;
			// 
			// btnAllOff
			// 
			this.btnAllOff.Location = new System.Drawing.Point(708, 6);
			this.btnAllOff.Margin = new System.Windows.Forms.Padding(2);
			this.btnAllOff.Name = "btnAllOff";
			this.btnAllOff.Size = new System.Drawing.Size(56, 26);
			this.btnAllOff.TabIndex = 6;
			this.btnAllOff.Text = "All Off";
			this.btnAllOff.UseVisualStyleBackColor = true;
			this.btnAllOff.Click += new System.EventHandler(this.btnAllOff_Click);
			// 
			// btnAllOn
			// 
			this.btnAllOn.Location = new System.Drawing.Point(637, 6);
			this.btnAllOn.Margin = new System.Windows.Forms.Padding(2);
			this.btnAllOn.Name = "btnAllOn";
			this.btnAllOn.Size = new System.Drawing.Size(56, 26);
			this.btnAllOn.TabIndex = 5;
			this.btnAllOn.Text = "All On";
			this.btnAllOn.UseVisualStyleBackColor = true;
			this.btnAllOn.Click += new System.EventHandler(this.btnAllOn_Click);
			// 
			// tabPageQueueManager
			// 
			this.tabPageQueueManager.Controls.Add(this.labelAddCaseResult);
			this.tabPageQueueManager.Controls.Add(this.btnAddFive);
			this.tabPageQueueManager.Controls.Add(this.btnAddOne);
			this.tabPageQueueManager.Controls.Add(this.labelQueueName);
			this.tabPageQueueManager.Controls.Add(this.textBoxQueueName);
			this.tabPageQueueManager.Controls.Add(this.labelQuickAdd);
			this.tabPageQueueManager.Controls.Add(this.dataGridViewQueueManagement);
			this.tabPageQueueManager.Location = new System.Drawing.Point(4, 22);
			this.tabPageQueueManager.Margin = new System.Windows.Forms.Padding(2);
			this.tabPageQueueManager.Name = "tabPageQueueManager";
			this.tabPageQueueManager.Padding = new System.Windows.Forms.Padding(2);
			this.tabPageQueueManager.Size = new System.Drawing.Size(771, 401);
			this.tabPageQueueManager.TabIndex = 2;
			this.tabPageQueueManager.Text = "Queue Management";
			this.tabPageQueueManager.UseVisualStyleBackColor = true;
			// 
			// labelAddCaseResult
			// 
			this.labelAddCaseResult.AutoSize = true;
			this.labelAddCaseResult.Location = new System.Drawing.Point(71, 350);
			this.labelAddCaseResult.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.labelAddCaseResult.Name = "labelAddCaseResult";
			this.labelAddCaseResult.Size = new System.Drawing.Size(0, 13);
			this.labelAddCaseResult.TabIndex = 6;
			// 
			// btnAddFive
			// 
			this.btnAddFive.Location = new System.Drawing.Point(184, 310);
			this.btnAddFive.Margin = new System.Windows.Forms.Padding(2);
			this.btnAddFive.Name = "btnAddFive";
			this.btnAddFive.Size = new System.Drawing.Size(95, 26);
			this.btnAddFive.TabIndex = 5;
			this.btnAddFive.Text = "Add 5 Cases";
			this.btnAddFive.UseVisualStyleBackColor = true;
			this.btnAddFive.Click += new System.EventHandler(this.btnAddFive_Click);
			// 
			// btnAddOne
			// 
			this.btnAddOne.Location = new System.Drawing.Point(74, 310);
			this.btnAddOne.Margin = new System.Windows.Forms.Padding(2);
			this.btnAddOne.Name = "btnAddOne";
			this.btnAddOne.Size = new System.Drawing.Size(95, 26);
			this.btnAddOne.TabIndex = 4;
			this.btnAddOne.Text = "Add 1 Case";
			this.btnAddOne.UseVisualStyleBackColor = true;
			this.btnAddOne.Click += new System.EventHandler(this.btnAddOne_Click);
			// 
			// labelQueueName
			// 
			this.labelQueueName.AutoSize = true;
			this.labelQueueName.Location = new System.Drawing.Point(5, 278);
			this.labelQueueName.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.labelQueueName.Name = "labelQueueName";
			this.labelQueueName.Size = new System.Drawing.Size(48, 13);
			this.labelQueueName.TabIndex = 3;
			this.labelQueueName.Text = "Case ID:";
			// 
			// textBoxQueueName
			// 
			this.textBoxQueueName.Location = new System.Drawing.Point(74, 275);
			this.textBoxQueueName.Margin = new System.Windows.Forms.Padding(2);
			this.textBoxQueueName.Name = "textBoxQueueName";
			this.textBoxQueueName.Size = new System.Drawing.Size(207, 20);
			this.textBoxQueueName.TabIndex = 2;
			// 
			// labelQuickAdd
			// 
			this.labelQuickAdd.AutoSize = true;
			this.labelQuickAdd.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelQuickAdd.Location = new System.Drawing.Point(4, 243);
			this.labelQuickAdd.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.labelQuickAdd.Name = "labelQuickAdd";
			this.labelQuickAdd.Size = new System.Drawing.Size(154, 17);
			this.labelQuickAdd.TabIndex = 1;
			this.labelQuickAdd.Text = "Case Creation Shortcut";
			// 
			// dataGridViewQueueManagement
			// 
			this.dataGridViewQueueManagement.AutoGenerateColumns = false;
			this.dataGridViewQueueManagement.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridViewQueueManagement.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.caseIdDataGridViewTextBoxColumn,
            this.queueNameDataGridViewTextBoxColumn,
            this.desiredCaseCountMinDataGridViewTextBoxColumn,
            this.desiredCaseCountMaxDataGridViewTextBoxColumn,
            this.currentCaseCountDataGridViewTextBoxColumn,
            this.isRunningDataGridViewCheckBoxColumnQueueMng});
			this.dataGridViewQueueManagement.DataSource = this.queueManagementInfoBindingSource;
			this.dataGridViewQueueManagement.Location = new System.Drawing.Point(4, 20);
			this.dataGridViewQueueManagement.Margin = new System.Windows.Forms.Padding(2);
			this.dataGridViewQueueManagement.Name = "dataGridViewQueueManagement";
			this.dataGridViewQueueManagement.RowTemplate.Height = 24;
			this.dataGridViewQueueManagement.Size = new System.Drawing.Size(763, 204);
			this.dataGridViewQueueManagement.TabIndex = 0;
			this.dataGridViewQueueManagement.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dataGridViewQueueManagement_CellBeginEdit);
			this.dataGridViewQueueManagement.CellMouseUp += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridViewQueueManagement_CellMouseUp);
			this.dataGridViewQueueManagement.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewQueueManagement_CellValueChanged);
			// 
			// caseIdDataGridViewTextBoxColumn
			// 
			this.caseIdDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.caseIdDataGridViewTextBoxColumn.DataPropertyName = "CaseId";
			this.caseIdDataGridViewTextBoxColumn.HeaderText = "Case ID";
			this.caseIdDataGridViewTextBoxColumn.Name = "caseIdDataGridViewTextBoxColumn";
			// 
			// queueNameDataGridViewTextBoxColumn
			// 
			this.queueNameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.queueNameDataGridViewTextBoxColumn.DataPropertyName = "QueueName";
			this.queueNameDataGridViewTextBoxColumn.HeaderText = "Workbasket ID";
			this.queueNameDataGridViewTextBoxColumn.Name = "queueNameDataGridViewTextBoxColumn";
			// 
			// desiredCaseCountMinDataGridViewTextBoxColumn
			// 
			this.desiredCaseCountMinDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.desiredCaseCountMinDataGridViewTextBoxColumn.DataPropertyName = "DesiredCaseCountMin";
			this.desiredCaseCountMinDataGridViewTextBoxColumn.HeaderText = "Case Count Min";
			this.desiredCaseCountMinDataGridViewTextBoxColumn.Name = "desiredCaseCountMinDataGridViewTextBoxColumn";
			this.desiredCaseCountMinDataGridViewTextBoxColumn.Width = 83;
			// 
			// desiredCaseCountMaxDataGridViewTextBoxColumn
			// 
			this.desiredCaseCountMaxDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.desiredCaseCountMaxDataGridViewTextBoxColumn.DataPropertyName = "DesiredCaseCountMax";
			this.desiredCaseCountMaxDataGridViewTextBoxColumn.HeaderText = "Case Count Max";
			this.desiredCaseCountMaxDataGridViewTextBoxColumn.Name = "desiredCaseCountMaxDataGridViewTextBoxColumn";
			this.desiredCaseCountMaxDataGridViewTextBoxColumn.Width = 83;
			// 
			// currentCaseCountDataGridViewTextBoxColumn
			// 
			this.currentCaseCountDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.currentCaseCountDataGridViewTextBoxColumn.DataPropertyName = "CurrentCaseCount";
			this.currentCaseCountDataGridViewTextBoxColumn.HeaderText = "Current Count";
			this.currentCaseCountDataGridViewTextBoxColumn.Name = "currentCaseCountDataGridViewTextBoxColumn";
			this.currentCaseCountDataGridViewTextBoxColumn.ReadOnly = true;
			this.currentCaseCountDataGridViewTextBoxColumn.Width = 89;
			// 
			// isRunningDataGridViewCheckBoxColumnQueueMng
			// 
			this.isRunningDataGridViewCheckBoxColumnQueueMng.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.isRunningDataGridViewCheckBoxColumnQueueMng.DataPropertyName = "IsRunning";
			this.isRunningDataGridViewCheckBoxColumnQueueMng.HeaderText = "On/Off";
			this.isRunningDataGridViewCheckBoxColumnQueueMng.Name = "isRunningDataGridViewCheckBoxColumnQueueMng";
			this.isRunningDataGridViewCheckBoxColumnQueueMng.Width = 46;
			// 
			// queueManagementInfoBindingSource
			// 
			this.queueManagementInfoBindingSource.DataSource = typeof(RpaRobotSimulator.QueueManagementInfo);
			// 
			// tabPageLog
			// 
			this.tabPageLog.Controls.Add(this.cbLogAutoScroll);
			this.tabPageLog.Controls.Add(this.rtbRobotMessages);
			this.tabPageLog.Controls.Add(this.cbLogQueueManagement);
			this.tabPageLog.Controls.Add(this.cbLogWork);
			this.tabPageLog.Controls.Add(this.cbLogPolling);
			this.tabPageLog.Controls.Add(this.cbLogHeartbeat);
			this.tabPageLog.Controls.Add(this.btnCopyAll);
			this.tabPageLog.Controls.Add(this.btnClearAllMsg);
			this.tabPageLog.Controls.Add(this.labelRobotMessages);
			this.tabPageLog.Location = new System.Drawing.Point(4, 22);
			this.tabPageLog.Margin = new System.Windows.Forms.Padding(2);
			this.tabPageLog.Name = "tabPageLog";
			this.tabPageLog.Padding = new System.Windows.Forms.Padding(2);
			this.tabPageLog.Size = new System.Drawing.Size(771, 401);
			this.tabPageLog.TabIndex = 1;
			this.tabPageLog.Text = "Activity Log";
			this.tabPageLog.UseVisualStyleBackColor = true;
			// 
			// cbLogAutoScroll
			// 
			this.cbLogAutoScroll.AutoSize = true;
			this.cbLogAutoScroll.Checked = true;
			this.cbLogAutoScroll.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbLogAutoScroll.FlatAppearance.BorderColor = System.Drawing.Color.White;
			this.cbLogAutoScroll.Location = new System.Drawing.Point(370, 305);
			this.cbLogAutoScroll.Margin = new System.Windows.Forms.Padding(2);
			this.cbLogAutoScroll.Name = "cbLogAutoScroll";
			this.cbLogAutoScroll.Size = new System.Drawing.Size(77, 17);
			this.cbLogAutoScroll.TabIndex = 14;
			this.cbLogAutoScroll.Text = "Auto Scroll";
			this.cbLogAutoScroll.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.cbLogAutoScroll.UseVisualStyleBackColor = true;
			// 
			// rtbRobotMessages
			// 
			this.rtbRobotMessages.Location = new System.Drawing.Point(5, 40);
			this.rtbRobotMessages.Name = "rtbRobotMessages";
			this.rtbRobotMessages.Size = new System.Drawing.Size(761, 243);
			this.rtbRobotMessages.TabIndex = 13;
			this.rtbRobotMessages.Text = "";
			// 
			// cbLogQueueManagement
			// 
			this.cbLogQueueManagement.AutoSize = true;
			this.cbLogQueueManagement.Location = new System.Drawing.Point(176, 372);
			this.cbLogQueueManagement.Name = "cbLogQueueManagement";
			this.cbLogQueueManagement.Size = new System.Drawing.Size(144, 17);
			this.cbLogQueueManagement.TabIndex = 12;
			this.cbLogQueueManagement.Text = "Log Queue Management";
			this.cbLogQueueManagement.UseVisualStyleBackColor = true;
			// 
			// cbLogWork
			// 
			this.cbLogWork.AutoSize = true;
			this.cbLogWork.Location = new System.Drawing.Point(176, 349);
			this.cbLogWork.Margin = new System.Windows.Forms.Padding(2);
			this.cbLogWork.Name = "cbLogWork";
			this.cbLogWork.Size = new System.Drawing.Size(124, 17);
			this.cbLogWork.TabIndex = 11;
			this.cbLogWork.Text = "Log Work Messages";
			this.cbLogWork.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.cbLogWork.UseVisualStyleBackColor = true;
			// 
			// cbLogPolling
			// 
			this.cbLogPolling.AutoSize = true;
			this.cbLogPolling.Location = new System.Drawing.Point(176, 327);
			this.cbLogPolling.Margin = new System.Windows.Forms.Padding(2);
            this.cbLogPolling.Name = "cbLogPolling";
			this.cbLogPolling.Size = new System.Drawing.Size(129, 17);
			this.cbLogPolling.TabIndex = 10;
			this.cbLogPolling.Text = "Log Polling Messages";
			this.cbLogPolling.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.cbLogPolling.UseVisualStyleBackColor = true;
			// 
			// cbLogHeartbeat
			// 
			this.cbLogHeartbeat.AutoSize = true;
			this.cbLogHeartbeat.FlatAppearance.BorderColor = System.Drawing.Color.White;
			this.cbLogHeartbeat.Location = new System.Drawing.Point(176, 305);
			this.cbLogHeartbeat.Margin = new System.Windows.Forms.Padding(2);
			this.cbLogHeartbeat.Name = "cbLogHeartbeat";
			this.cbLogHeartbeat.Size = new System.Drawing.Size(145, 17);
			this.cbLogHeartbeat.TabIndex = 9;
			this.cbLogHeartbeat.Text = "Log Heartbeat Messages";
			this.cbLogHeartbeat.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.cbLogHeartbeat.UseVisualStyleBackColor = true;
			// 
			// btnCopyAll
			// 
			this.btnCopyAll.Location = new System.Drawing.Point(4, 336);
			this.btnCopyAll.Margin = new System.Windows.Forms.Padding(2);
			this.btnCopyAll.Name = "btnCopyAll";
			this.btnCopyAll.Size = new System.Drawing.Size(124, 23);
			this.btnCopyAll.TabIndex = 8;
			this.btnCopyAll.Text = "Copy All To Clipboard";
			this.btnCopyAll.UseVisualStyleBackColor = true;
			this.btnCopyAll.Click += new System.EventHandler(this.btnCopyAll_Click);
			// 
			// btnClearAllMsg
			// 
			this.btnClearAllMsg.Location = new System.Drawing.Point(4, 305);
			this.btnClearAllMsg.Margin = new System.Windows.Forms.Padding(2);
			this.btnClearAllMsg.Name = "btnClearAllMsg";
			this.btnClearAllMsg.Size = new System.Drawing.Size(124, 23);
			this.btnClearAllMsg.TabIndex = 7;
			this.btnClearAllMsg.Text = "Clear All Messages";
			this.btnClearAllMsg.UseVisualStyleBackColor = true;
			this.btnClearAllMsg.Click += new System.EventHandler(this.btnClearAllMsg_Click);
			// 
			// tabPageSettings
			// 
			this.tabPageSettings.Controls.Add(this.gbProfile);
			this.tabPageSettings.Controls.Add(this.textBoxUrlRpaService);
			this.tabPageSettings.Controls.Add(this.lblRpaServiceUrl);
			this.tabPageSettings.Controls.Add(this.cbUseProxy);
			this.tabPageSettings.Controls.Add(this.btnProxy);
			this.tabPageSettings.Controls.Add(this.grpAuthMode);
			this.tabPageSettings.Controls.Add(this.btnSaveSettings);
			this.tabPageSettings.Controls.Add(this.gnHeartbeat);
			this.tabPageSettings.Controls.Add(this.gbSignoff);
			this.tabPageSettings.Controls.Add(this.gbRegistration);
			this.tabPageSettings.Controls.Add(this.lblAPIVersions);
			this.tabPageSettings.Controls.Add(this.textBoxQueuePassword);
			this.tabPageSettings.Controls.Add(this.lblQueuePassword);
			this.tabPageSettings.Controls.Add(this.textBoxQueueUsername);
			this.tabPageSettings.Controls.Add(this.lblQueueUsername);
			this.tabPageSettings.Controls.Add(this.textBoxRobotPassword);
			this.tabPageSettings.Controls.Add(this.lblRobotPassword);
			this.tabPageSettings.Controls.Add(this.textBoxRobotUsername);
			this.tabPageSettings.Controls.Add(this.lblRobotUsername);
			this.tabPageSettings.Controls.Add(this.textBoxUrl);
			this.tabPageSettings.Controls.Add(this.lblCreds);
			this.tabPageSettings.Controls.Add(this.lblUrl);
			this.tabPageSettings.Location = new System.Drawing.Point(4, 22);
			this.tabPageSettings.Name = "tabPageSettings";
			this.tabPageSettings.Padding = new System.Windows.Forms.Padding(3);
			this.tabPageSettings.Size = new System.Drawing.Size(771, 401);
			this.tabPageSettings.TabIndex = 3;
			this.tabPageSettings.Text = "Settings";
			this.tabPageSettings.UseVisualStyleBackColor = true;
			// 
			// gbProfile
			// 
			this.gbProfile.Controls.Add(this.rbProfileV1);
			this.gbProfile.Controls.Add(this.rbProfileV6);
			this.gbProfile.Location = new System.Drawing.Point(442, 187);
			this.gbProfile.Name = "gbProfile";
			this.gbProfile.Size = new System.Drawing.Size(292, 68);
			this.gbProfile.TabIndex = 22;
			this.gbProfile.TabStop = false;
			this.gbProfile.Text = "Profile";
			// 
			// rbProfileV1
			// 
			this.rbProfileV1.AutoSize = true;
			this.rbProfileV1.Location = new System.Drawing.Point(6, 15);
			this.rbProfileV1.Name = "rbProfileV1";
			this.rbProfileV1.Size = new System.Drawing.Size(115, 17);
			this.rbProfileV1.TabIndex = 15;
			this.rbProfileV1.TabStop = true;
			this.rbProfileV1.Text = "/api/v1/cases (v1)";
			this.rbProfileV1.UseVisualStyleBackColor = true;
			this.rbProfileV1.CheckedChanged += new System.EventHandler(this.rbProfileV1_CheckedChanged);
			// 
			// rbProfileV6
			// 
			this.rbProfileV6.AutoSize = true;
			this.rbProfileV6.Location = new System.Drawing.Point(6, 38);
			this.rbProfileV6.Name = "rbProfileV6";
			this.rbProfileV6.Size = new System.Drawing.Size(216, 17);
			this.rbProfileV6.TabIndex = 16;
			this.rbProfileV6.TabStop = true;
			this.rbProfileV6.Text = "/PRRestService/robotics/v1/profile (v6)";
			this.rbProfileV6.UseVisualStyleBackColor = true;
			this.rbProfileV6.CheckedChanged += new System.EventHandler(this.rbProfileV6_CheckedChanged);
			// 
			// textBoxUrlRpaService
			// 
			this.textBoxUrlRpaService.Location = new System.Drawing.Point(173, 47);
			this.textBoxUrlRpaService.Name = "textBoxUrlRpaService";
			this.textBoxUrlRpaService.Size = new System.Drawing.Size(561, 20);
			this.textBoxUrlRpaService.TabIndex = 28;
			// 
			// lblRpaServiceUrl
			// 
			this.lblRpaServiceUrl.AutoSize = true;
			this.lblRpaServiceUrl.Location = new System.Drawing.Point(25, 49);
			this.lblRpaServiceUrl.Name = "lblRpaServiceUrl";
			this.lblRpaServiceUrl.Size = new System.Drawing.Size(121, 13);
			this.lblRpaServiceUrl.TabIndex = 27;
			this.lblRpaServiceUrl.Text = "RPA Service Server Url:";
			// 
			// cbUseProxy
			// 
			this.cbUseProxy.AutoSize = true;
			this.cbUseProxy.Location = new System.Drawing.Point(126, 375);
			this.cbUseProxy.Margin = new System.Windows.Forms.Padding(2);
			this.cbUseProxy.Name = "cbUseProxy";
			this.cbUseProxy.Size = new System.Drawing.Size(15, 14);
			this.cbUseProxy.TabIndex = 26;
			this.cbUseProxy.UseVisualStyleBackColor = true;
			this.cbUseProxy.Visible = false;
			this.cbUseProxy.CheckedChanged += new System.EventHandler(this.cbUseProxy_CheckedChanged);
			// 
			// btnProxy
			// 
			this.btnProxy.Enabled = false;
			this.btnProxy.Location = new System.Drawing.Point(152, 369);
			this.btnProxy.Margin = new System.Windows.Forms.Padding(2);
			this.btnProxy.Name = "btnProxy";
			this.btnProxy.Size = new System.Drawing.Size(106, 23);
			this.btnProxy.TabIndex = 25;
			this.btnProxy.Text = "Use Proxy...";
			this.btnProxy.UseVisualStyleBackColor = true;
			this.btnProxy.Visible = false;
			this.btnProxy.Click += new System.EventHandler(this.btnProxy_Click);
			// 
			// grpAuthMode
			// 
			this.grpAuthMode.Controls.Add(this.radioKerberos);
			this.grpAuthMode.Controls.Add(this.radioBasicAuth);
			this.grpAuthMode.Location = new System.Drawing.Point(120, 128);
			this.grpAuthMode.Name = "grpAuthMode";
			this.grpAuthMode.Size = new System.Drawing.Size(614, 48);
			this.grpAuthMode.TabIndex = 24;
			this.grpAuthMode.TabStop = false;
			this.grpAuthMode.Text = "Authentication Mode";
			// 
			// radioKerberos
			// 
			this.radioKerberos.AutoSize = true;
			this.radioKerberos.Location = new System.Drawing.Point(147, 19);
			this.radioKerberos.Name = "radioKerberos";
			this.radioKerberos.Size = new System.Drawing.Size(67, 17);
			this.radioKerberos.TabIndex = 1;
			this.radioKerberos.TabStop = true;
			this.radioKerberos.Text = "Kerberos";
			this.radioKerberos.UseVisualStyleBackColor = true;
			this.radioKerberos.CheckedChanged += new System.EventHandler(this.radioKerberos_CheckedChanged);
			// 
			// radioBasicAuth
			// 
			this.radioBasicAuth.AutoSize = true;
			this.radioBasicAuth.Location = new System.Drawing.Point(6, 19);
			this.radioBasicAuth.Name = "radioBasicAuth";
			this.radioBasicAuth.Size = new System.Drawing.Size(51, 17);
			this.radioBasicAuth.TabIndex = 0;
			this.radioBasicAuth.TabStop = true;
			this.radioBasicAuth.Text = "Basic";
			this.radioBasicAuth.UseVisualStyleBackColor = true;
			this.radioBasicAuth.CheckedChanged += new System.EventHandler(this.radioBasicAuth_CheckedChanged);
			// 
			// btnSaveSettings
			// 
			this.btnSaveSettings.Location = new System.Drawing.Point(609, 369);
			this.btnSaveSettings.Margin = new System.Windows.Forms.Padding(2);
			this.btnSaveSettings.Name = "btnSaveSettings";
			this.btnSaveSettings.Size = new System.Drawing.Size(125, 24);
			this.btnSaveSettings.TabIndex = 11;
			this.btnSaveSettings.Text = "Save Settings";
			this.btnSaveSettings.UseVisualStyleBackColor = true;
			this.btnSaveSettings.Click += new System.EventHandler(this.btnSaveSettings_Click);
			// 
			// gnHeartbeat
			// 
			this.gnHeartbeat.Controls.Add(this.rbHeartbeatV5);
			this.gnHeartbeat.Controls.Add(this.rbHeartbeatV1);
			this.gnHeartbeat.Location = new System.Drawing.Point(442, 274);
			this.gnHeartbeat.Name = "gnHeartbeat";
			this.gnHeartbeat.Size = new System.Drawing.Size(292, 68);
			this.gnHeartbeat.TabIndex = 23;
			this.gnHeartbeat.TabStop = false;
			this.gnHeartbeat.Text = "Heartbeat";
			// 
			// rbHeartbeatV5
			// 
			this.rbHeartbeatV5.AutoSize = true;
			this.rbHeartbeatV5.Location = new System.Drawing.Point(7, 42);
			this.rbHeartbeatV5.Name = "rbHeartbeatV5";
			this.rbHeartbeatV5.Size = new System.Drawing.Size(233, 17);
			this.rbHeartbeatV5.TabIndex = 20;
			this.rbHeartbeatV5.TabStop = true;
			this.rbHeartbeatV5.Text = "/PRRestService/robotics/v1/heartbeat (v5)";
			this.rbHeartbeatV5.UseVisualStyleBackColor = true;
			this.rbHeartbeatV5.CheckedChanged += new System.EventHandler(this.rbHeartbeatV5_CheckedChanged);
			// 
			// rbHeartbeatV1
			// 
			this.rbHeartbeatV1.AutoSize = true;
			this.rbHeartbeatV1.Location = new System.Drawing.Point(6, 19);
			this.rbHeartbeatV1.Name = "rbHeartbeatV1";
			this.rbHeartbeatV1.Size = new System.Drawing.Size(115, 17);
			this.rbHeartbeatV1.TabIndex = 19;
			this.rbHeartbeatV1.TabStop = true;
			this.rbHeartbeatV1.Text = "/api/v1/cases (v1)";
			this.rbHeartbeatV1.UseVisualStyleBackColor = true;
			this.rbHeartbeatV1.CheckedChanged += new System.EventHandler(this.rbHeartbeatV1_CheckedChanged);
			// 
			// gbSignoff
			// 
			this.gbSignoff.Controls.Add(this.rbSignoffV5);
			this.gbSignoff.Controls.Add(this.rbSignoffV1);
			this.gbSignoff.Location = new System.Drawing.Point(120, 274);
			this.gbSignoff.Name = "gbSignoff";
			this.gbSignoff.Size = new System.Drawing.Size(292, 68);
			this.gbSignoff.TabIndex = 22;
			this.gbSignoff.TabStop = false;
			this.gbSignoff.Text = "Signoff";
			// 
			// rbSignoffV5
			// 
			this.rbSignoffV5.AutoSize = true;
			this.rbSignoffV5.Location = new System.Drawing.Point(6, 42);
			this.rbSignoffV5.Name = "rbSignoffV5";
			this.rbSignoffV5.Size = new System.Drawing.Size(219, 17);
			this.rbSignoffV5.TabIndex = 18;
			this.rbSignoffV5.TabStop = true;
			this.rbSignoffV5.Text = "/PRRestService/robotics/v1/signoff (v5)";
			this.rbSignoffV5.UseVisualStyleBackColor = true;
			this.rbSignoffV5.CheckedChanged += new System.EventHandler(this.rbSignoffV5_CheckedChanged);
			// 
			// rbSignoffV1
			// 
			this.rbSignoffV1.AutoSize = true;
			this.rbSignoffV1.Location = new System.Drawing.Point(6, 19);
			this.rbSignoffV1.Name = "rbSignoffV1";
			this.rbSignoffV1.Size = new System.Drawing.Size(115, 17);
			this.rbSignoffV1.TabIndex = 17;
			this.rbSignoffV1.TabStop = true;
			this.rbSignoffV1.Text = "/api/v1/cases (v1)";
			this.rbSignoffV1.UseVisualStyleBackColor = true;
			this.rbSignoffV1.CheckedChanged += new System.EventHandler(this.rbSignoffV1_CheckedChanged);
			// 
			// gbRegistration
			// 
			this.gbRegistration.Controls.Add(this.rbRegistrationV1);
			this.gbRegistration.Controls.Add(this.rbRegistrationV5);
			this.gbRegistration.Location = new System.Drawing.Point(120, 187);
			this.gbRegistration.Name = "gbRegistration";
			this.gbRegistration.Size = new System.Drawing.Size(292, 68);
			this.gbRegistration.TabIndex = 21;
			this.gbRegistration.TabStop = false;
			this.gbRegistration.Text = "Registration";
			// 
			// rbRegistrationV1
			// 
			this.rbRegistrationV1.AutoSize = true;
			this.rbRegistrationV1.Location = new System.Drawing.Point(6, 15);
			this.rbRegistrationV1.Name = "rbRegistrationV1";
			this.rbRegistrationV1.Size = new System.Drawing.Size(115, 17);
			this.rbRegistrationV1.TabIndex = 15;
			this.rbRegistrationV1.TabStop = true;
			this.rbRegistrationV1.Text = "/api/v1/cases (v1)";
			this.rbRegistrationV1.UseVisualStyleBackColor = true;
			this.rbRegistrationV1.CheckedChanged += new System.EventHandler(this.rbRegistrationV1_CheckedChanged);
			// 
			// rbRegistrationV5
			// 
			this.rbRegistrationV5.AutoSize = true;
			this.rbRegistrationV5.Location = new System.Drawing.Point(6, 38);
			this.rbRegistrationV5.Name = "rbRegistrationV5";
			this.rbRegistrationV5.Size = new System.Drawing.Size(222, 17);
			this.rbRegistrationV5.TabIndex = 16;
			this.rbRegistrationV5.TabStop = true;
			this.rbRegistrationV5.Text = "/PRRestService/robotics/v1/register (v5)";
			this.rbRegistrationV5.UseVisualStyleBackColor = true;
			this.rbRegistrationV5.CheckedChanged += new System.EventHandler(this.rbRegistrationV5_CheckedChanged);
			// 
			// lblAPIVersions
			// 
			this.lblAPIVersions.AutoSize = true;
			this.lblAPIVersions.Location = new System.Drawing.Point(25, 187);
			this.lblAPIVersions.Name = "lblAPIVersions";
			this.lblAPIVersions.Size = new System.Drawing.Size(65, 13);
			this.lblAPIVersions.TabIndex = 11;
			this.lblAPIVersions.Text = "API Version:";
			// 
			// textBoxQueuePassword
			// 
			this.textBoxQueuePassword.Location = new System.Drawing.Point(554, 102);
			this.textBoxQueuePassword.Name = "textBoxQueuePassword";
			this.textBoxQueuePassword.PasswordChar = '*';
			this.textBoxQueuePassword.Size = new System.Drawing.Size(180, 20);
			this.textBoxQueuePassword.TabIndex = 10;
			this.textBoxQueuePassword.TextChanged += new System.EventHandler(this.textBoxQueuePassword_TextChanged);
			// 
			// lblQueuePassword
			// 
			this.lblQueuePassword.AutoSize = true;
			this.lblQueuePassword.Location = new System.Drawing.Point(440, 104);
			this.lblQueuePassword.Name = "lblQueuePassword";
			this.lblQueuePassword.Size = new System.Drawing.Size(91, 13);
			this.lblQueuePassword.TabIndex = 9;
			this.lblQueuePassword.Text = "Queue Password:";
			// 
			// textBoxQueueUsername
			// 
			this.textBoxQueueUsername.Location = new System.Drawing.Point(233, 102);
			this.textBoxQueueUsername.Name = "textBoxQueueUsername";
			this.textBoxQueueUsername.Size = new System.Drawing.Size(180, 20);
			this.textBoxQueueUsername.TabIndex = 8;
			this.textBoxQueueUsername.TextChanged += new System.EventHandler(this.textBoxQueueUsername_TextChanged);
			// 
			// lblQueueUsername
			// 
			this.lblQueueUsername.AutoSize = true;
			this.lblQueueUsername.Location = new System.Drawing.Point(118, 104);
			this.lblQueueUsername.Name = "lblQueueUsername";
			this.lblQueueUsername.Size = new System.Drawing.Size(93, 13);
			this.lblQueueUsername.TabIndex = 7;
			this.lblQueueUsername.Text = "Queue Username:";
			// 
			// textBoxRobotPassword
			// 
			this.textBoxRobotPassword.Location = new System.Drawing.Point(554, 78);
			this.textBoxRobotPassword.Name = "textBoxRobotPassword";
			this.textBoxRobotPassword.PasswordChar = '*';
			this.textBoxRobotPassword.Size = new System.Drawing.Size(180, 20);
			this.textBoxRobotPassword.TabIndex = 6;
			this.textBoxRobotPassword.TextChanged += new System.EventHandler(this.textBoxRobotPassword_TextChanged);
			// 
			// lblRobotPassword
			// 
			this.lblRobotPassword.AutoSize = true;
			this.lblRobotPassword.Location = new System.Drawing.Point(440, 80);
			this.lblRobotPassword.Name = "lblRobotPassword";
			this.lblRobotPassword.Size = new System.Drawing.Size(88, 13);
			this.lblRobotPassword.TabIndex = 5;
			this.lblRobotPassword.Text = "Robot Password:";
			// 
			// textBoxRobotUsername
			// 
			this.textBoxRobotUsername.Location = new System.Drawing.Point(233, 78);
			this.textBoxRobotUsername.Name = "textBoxRobotUsername";
			this.textBoxRobotUsername.Size = new System.Drawing.Size(180, 20);
			this.textBoxRobotUsername.TabIndex = 4;
			this.textBoxRobotUsername.TextChanged += new System.EventHandler(this.textBoxRobotUsername_TextChanged);
			// 
			// lblRobotUsername
			// 
			this.lblRobotUsername.AutoSize = true;
			this.lblRobotUsername.Location = new System.Drawing.Point(118, 80);
			this.lblRobotUsername.Name = "lblRobotUsername";
			this.lblRobotUsername.Size = new System.Drawing.Size(90, 13);
			this.lblRobotUsername.TabIndex = 3;
			this.lblRobotUsername.Text = "Robot Username:";
			// 
			// textBoxUrl
			// 
			this.textBoxUrl.Location = new System.Drawing.Point(173, 18);
			this.textBoxUrl.Name = "textBoxUrl";
			this.textBoxUrl.Size = new System.Drawing.Size(561, 20);
			this.textBoxUrl.TabIndex = 2;
			this.textBoxUrl.TextChanged += new System.EventHandler(this.textBoxUrl_TextChanged);
			// 
			// lblCreds
			// 
			this.lblCreds.AutoSize = true;
			this.lblCreds.Location = new System.Drawing.Point(25, 80);
			this.lblCreds.Name = "lblCreds";
			this.lblCreds.Size = new System.Drawing.Size(62, 13);
			this.lblCreds.TabIndex = 1;
			this.lblCreds.Text = "Credentials:";
			// 
			// lblUrl
			// 
			this.lblUrl.AutoSize = true;
			this.lblUrl.Location = new System.Drawing.Point(25, 20);
			this.lblUrl.Name = "lblUrl";
			this.lblUrl.Size = new System.Drawing.Size(57, 13);
			this.lblUrl.TabIndex = 0;
			this.lblUrl.Text = "Server Url:";
			// 
			// btnExit
			// 
			this.btnExit.Location = new System.Drawing.Point(751, 11);
			this.btnExit.Margin = new System.Windows.Forms.Padding(2);
			this.btnExit.Name = "btnExit";
			this.btnExit.Size = new System.Drawing.Size(22, 24);
			this.btnExit.TabIndex = 8;
			this.btnExit.Text = "X";
			this.btnExit.UseVisualStyleBackColor = true;
			this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
			// 
			// labelTitle
			// 
			this.labelTitle.AutoSize = true;
			this.labelTitle.Location = new System.Drawing.Point(573, 16);
			this.labelTitle.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(110, 13);
			this.labelTitle.TabIndex = 9;
			this.labelTitle.Text = "Torrovio Robot Simulator";
			// 
			// btnMinimize
			// 
			this.btnMinimize.Location = new System.Drawing.Point(717, 11);
			this.btnMinimize.Margin = new System.Windows.Forms.Padding(2);
			this.btnMinimize.Name = "btnMinimize";
			this.btnMinimize.Size = new System.Drawing.Size(22, 24);
			this.btnMinimize.TabIndex = 10;
			this.btnMinimize.Text = "_";
			this.btnMinimize.UseVisualStyleBackColor = true;
			this.btnMinimize.Click += new System.EventHandler(this.btnMinimize_Click);
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(797, 475);
			this.Controls.Add(this.btnMinimize);
			this.Controls.Add(this.labelTitle);
			this.Controls.Add(this.btnExit);
			this.Controls.Add(this.tabControlMain);
			this.Controls.Add(this.toolStripMain);
			this.Margin = new System.Windows.Forms.Padding(2);
			this.Name = "MainForm";
			this.Text = "TorrovioWorld RoboSim";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RobotSimulationUtilityForm_FormClosing);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
			this.Shown += new System.EventHandler(this.MainForm_Shown);
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewSimulationDetail)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.robotSimulationInfoBindingSource)).EndInit();
			this.toolStripMain.ResumeLayout(false);
			this.toolStripMain.PerformLayout();
			this.tabControlMain.ResumeLayout(false);
			this.tabRPAPage.ResumeLayout(false);
			this.tabRPAPage.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewRPA)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rpaSimulationBindingSource)).EndInit();
			this.tabPageConfig.ResumeLayout(false);
			this.tabPageConfig.PerformLayout();
			this.tabPageQueueManager.ResumeLayout(false);
			this.tabPageQueueManager.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewQueueManagement)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.queueManagementInfoBindingSource)).EndInit();
			this.tabPageLog.ResumeLayout(false);
			this.tabPageLog.PerformLayout();
			this.tabPageSettings.ResumeLayout(false);
			this.tabPageSettings.PerformLayout();
			this.gbProfile.ResumeLayout(false);
			this.gbProfile.PerformLayout();
			this.grpAuthMode.ResumeLayout(false);
			this.grpAuthMode.PerformLayout();
			this.gnHeartbeat.ResumeLayout(false);
			this.gnHeartbeat.PerformLayout();
			this.gbSignoff.ResumeLayout(false);
			this.gbSignoff.PerformLayout();
			this.gbRegistration.ResumeLayout(false);
			this.gbRegistration.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.DataGridView dataGridViewSimulationDetail;
		private System.Windows.Forms.BindingSource robotSimulationInfoBindingSource;
		private System.Windows.Forms.ToolStrip toolStripMain;
		private System.Windows.Forms.ToolStripDropDownButton tsBtnFile;
		private System.Windows.Forms.ToolStripMenuItem tsmiOpenFile;
		private System.Windows.Forms.ToolStripMenuItem tsmiOpenTemplate;
		private System.Windows.Forms.ToolStripMenuItem tsmiSave;
		private System.Windows.Forms.ToolStripMenuItem tsmiSaveAs;
		private System.Windows.Forms.ToolStripMenuItem tsmiExit;
		private System.Windows.Forms.Label labelRobotCount;
		private System.Windows.Forms.RichTextBox rtbRobotMessages;
		private System.Windows.Forms.Label labelRobotMessages;
		private System.Windows.Forms.TabControl tabControlMain;
		private System.Windows.Forms.TabPage tabPageConfig;
		private System.Windows.Forms.TabPage tabPageLog;
		private System.Windows.Forms.CheckBox cbLogWork;
		private System.Windows.Forms.CheckBox cbLogPolling;
		private System.Windows.Forms.CheckBox cbLogHeartbeat;
		private System.Windows.Forms.Button btnCopyAll;
		private System.Windows.Forms.Button btnClearAllMsg;
		private System.Windows.Forms.Button btnExit;
		private System.Windows.Forms.ToolStripMenuItem tsmiOpenEmpty;
		private System.Windows.Forms.Button btnAllOff;
		private System.Windows.Forms.Button btnAllOn;
		private System.Windows.Forms.TabPage tabPageQueueManager;
		private System.Windows.Forms.DataGridView dataGridViewQueueManagement;
		private System.Windows.Forms.BindingSource queueManagementInfoBindingSource;
		private System.Windows.Forms.Button btnAddFive;
		private System.Windows.Forms.Button btnAddOne;
		private System.Windows.Forms.Label labelQueueName;
		private System.Windows.Forms.TextBox textBoxQueueName;
		private System.Windows.Forms.Label labelQuickAdd;
		private System.Windows.Forms.Label labelAddCaseResult;
		private System.Windows.Forms.Label labelTitle;
		private System.Windows.Forms.Button btnMinimize;
		private System.Windows.Forms.DataGridViewTextBoxColumn caseIdDataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn queueNameDataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn desiredCaseCountMinDataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn desiredCaseCountMaxDataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn currentCaseCountDataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewCheckBoxColumn isRunningDataGridViewCheckBoxColumnQueueMng;
		private System.Windows.Forms.TabPage tabPageSettings;
		private System.Windows.Forms.TextBox textBoxUrl;
		private System.Windows.Forms.Label lblCreds;
		private System.Windows.Forms.Label lblUrl;
		private System.Windows.Forms.TextBox textBoxQueuePassword;
		private System.Windows.Forms.Label lblQueuePassword;
		private System.Windows.Forms.TextBox textBoxQueueUsername;
		private System.Windows.Forms.Label lblQueueUsername;
		private System.Windows.Forms.TextBox textBoxRobotPassword;
		private System.Windows.Forms.Label lblRobotPassword;
		private System.Windows.Forms.TextBox textBoxRobotUsername;
		private System.Windows.Forms.Label lblRobotUsername;
		private System.Windows.Forms.RadioButton rbHeartbeatV5;
		private System.Windows.Forms.RadioButton rbHeartbeatV1;
		private System.Windows.Forms.RadioButton rbSignoffV5;
		private System.Windows.Forms.RadioButton rbSignoffV1;
		private System.Windows.Forms.RadioButton rbRegistrationV5;
		private System.Windows.Forms.RadioButton rbRegistrationV1;
		private System.Windows.Forms.Label lblAPIVersions;
		private System.Windows.Forms.GroupBox gnHeartbeat;
		private System.Windows.Forms.GroupBox gbSignoff;
		private System.Windows.Forms.GroupBox gbRegistration;
		private System.Windows.Forms.Button btnSaveSettings;
		private System.Windows.Forms.TabPage tabRPAPage;
		private System.Windows.Forms.DataGridView dataGridViewRPA;
		private System.Windows.Forms.BindingSource rpaSimulationBindingSource;
		private System.Windows.Forms.Button allOffRPAService;
		private System.Windows.Forms.Button allOnRPAService;
		private System.Windows.Forms.Label lblRPAServiceCount;
		private System.Windows.Forms.GroupBox grpAuthMode;
		private System.Windows.Forms.RadioButton radioKerberos;
		private System.Windows.Forms.RadioButton radioBasicAuth;
		private System.Windows.Forms.CheckBox cbSynchronousProcess;
		private System.Windows.Forms.CheckBox cbLogQueueManagement;
		private System.Windows.Forms.CheckBox cbUseProxy;
		private System.Windows.Forms.Button btnProxy;
		private System.Windows.Forms.TextBox textBoxUrlRpaService;
		private System.Windows.Forms.Label lblRpaServiceUrl;
		private System.Windows.Forms.DataGridViewTextBoxColumn colRpaServiceName;
		private System.Windows.Forms.DataGridViewTextBoxColumn colRobotNamePrefix;
		private System.Windows.Forms.DataGridViewTextBoxColumn colRobotCount;
		private System.Windows.Forms.DataGridViewTextBoxColumn colWorkBasket;
		private System.Windows.Forms.DataGridViewTextBoxColumn colHeartbeatInterval;
		private System.Windows.Forms.DataGridViewTextBoxColumn colProcessTimeMin;
		private System.Windows.Forms.DataGridViewTextBoxColumn colProcessTimeMax;
		private System.Windows.Forms.DataGridViewTextBoxColumn colFailurePercentage;
		private System.Windows.Forms.DataGridViewTextBoxColumn colRegOpUsername;
		private System.Windows.Forms.DataGridViewTextBoxColumn colRegOpPassword;
		private System.Windows.Forms.DataGridViewCheckBoxColumn colApplicationStatus;
		private System.Windows.Forms.DataGridViewCheckBoxColumn colOnOff;
		private System.Windows.Forms.CheckBox cbLogAutoScroll;
		private System.Windows.Forms.GroupBox gbProfile;
		private System.Windows.Forms.RadioButton rbProfileV1;
        private System.Windows.Forms.RadioButton rbProfileV6;
        private System.Windows.Forms.DataGridViewTextBoxColumn robotCountDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn robotNamePrefixDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn workBasketDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn procTimeMinDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn procTimeMaxDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn failurePercentageDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn startupPackageDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn startupConfigDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn switchingTimeDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn isReadyForWorkDataGridViewCheckBoxColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn isRunningDataGridViewCheckBoxColumn;
    }
}
