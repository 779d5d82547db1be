using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace RpaRobotSimulator {
	/// <summary>
	/// Robot simulator is used to create a certain number of Robots that will work
	/// on adding processing to the Torrovio Server.
	/// </summary>
	public partial class MainForm : BaseForm
	{
		#region "Windows Native Constants - Scroll Bars"
		/// <summary>
		/// These are Win32 values passed to the native scroll calls below.
		/// </summary>
		private const int SB_HORZ = 0x0;
		private const int SB_VERT = 0x1;
		private const int WM_HSCROLL = 0x0114;
		private const int WM_VSCROLL = 0x0115;
		private const int SB_THUMBPOSITION = 4;
		private const int WM_SETREDRAW = 0x000B;
		private const int WM_USER = 0x400;
		private const int EM_GETEVENTMASK = (WM_USER + 59);
		private const int EM_SETEVENTMASK = (WM_USER + 69);
		#endregion

		/// <summary>
		/// The log's font, made once rather than for every message.
		/// </summary>
		private static readonly System.Drawing.Font LOG_FONT = new System.Drawing.Font("Arial", 8.0f, System.Drawing.FontStyle.Regular);

		/// <summary>
		/// Constructor: Primarily calls the main designer form initialization and sets up any simulation defaults.
		/// </summary>
		public MainForm() {
			// Solves handshake issue due to TLS 1.1 and TLS 1.2 not being enabled
			System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

			// Bypasses the fact that Torrovio's default HTTPS doesn't contain a valid security certificate from a 
			// known CA - as we're purely testing functionality here, we don't need to validate the cert.
			System.Net.ServicePointManager.ServerCertificateValidationCallback = delegate { return true; };

			// The controls must exist before the handlers, lists and settings below touch them.
			InitializeComponent();
			mRand = new Random();

			//Handle Robot simulator
			mRobotSimulator = new RobotSimulator(this);
			// All three sources share one handler, so their messages pass through the same type
			// filter and log.
			mRobotSimulator.MessageGenerated += new SendMessageHandler(ProcessRobotMessage);
			//Handle Queue management
			mQueueManager = new QueueManager();
			mQueueManager.MessageGenerated += new SendMessageHandler(ProcessRobotMessage);
			mQueueManager.QueueCaseCountReported += new UpdateCaseCountHandler(UpdateQueueCaseCount);
			mQueueManager.AddCaseFinished += new ReportAddCaseResultHandler(ReportAddCaseResult);
			//Handle Rpa Service Simulator
			mRpaServiceSimulator = new RPAServiceSimulator(this);
			mRpaServiceSimulator.MessageGenerated += new SendMessageHandler(ProcessRobotMessage);

			LoadJsonFile(mDefaultSimFile);
			// The robot and RPA lists come from one template, so if either was loaded, both are
			// kept as loaded.
			if(mRobotSimList.Count == 0 && mRpaServiceSimList.Count == 0)
			{
				OpenNewTemplate();
			}
			if(mQueueManagementList.Count == 0) 
			{
				OpenNewQueueManagementTemplate();
			}
			// Binding happens only after the lists are filled. See BindGrids.
			BindGrids();
			UpdateAllRobotsCount();
			UpdateAllRPAServiceCount();
			// Assigning these controls raises their TextChanged and CheckedChanged handlers, which
			// write the same values back into Settings and recompute the endpoints.
			LoadSettings();
			// Mono answers InvokeRequired from the control's own handle, and robots log from their threads
			// while the log's tab may never have been shown, so the log's handle is made now.
			IntPtr logHandle = rtbRobotMessages.Handle;
		}

		private void SaveSettings()
        {
			String url = textBoxUrl.Text;
			String urlRpaService = textBoxUrlRpaService.Text;
			String username = textBoxRobotUsername.Text;
			String password = textBoxRobotPassword.Text;
			String queueUsername = textBoxQueueUsername.Text;
			String queuePassword = textBoxQueuePassword.Text;

			Settings.SaveSettings(
				url, urlRpaService, username, password, queueUsername, queuePassword,
				Settings.AuthenticationMode.ToString(), rbRegistrationV1.Checked ? "1" : "5",
				 rbHeartbeatV1.Checked ? "1" : "5", rbSignoffV1.Checked ? "1" : "5", rbProfileV1.Checked ? "1" : "6");
			// BeginInvoke shows the box only after the click handler has returned.
			this.BeginInvoke((Action)(() => {
				MessageBoxEx.Show(this, "Settings saved successfully.", "Settings");
			}));
		}

		private void LoadSettings()
        {
			textBoxUrl.Text = Settings.RobotManagerUrl;
			textBoxUrlRpaService.Text = Settings.RobotManagerUrlRpaService;
			textBoxRobotUsername.Text = Settings.RobotUsername;
			textBoxRobotPassword.Text = Settings.RobotPassword;
			textBoxQueueUsername.Text = Settings.QueueUsername;
			textBoxQueuePassword.Text = Settings.QueuePassword;
			cbUseProxy.Checked = Settings.Proxy.UseProxy;
			// Any mode other than Kerberos shows as Basic.
			switch (Settings.AuthenticationMode)
			{
				case ServerAuthMode.Basic:
					radioBasicAuth.Checked = true;
					break;
				case ServerAuthMode.Kerberos:
					radioKerberos.Checked = true;
					break;
				default:
					radioBasicAuth.Checked = true;
					break;
			}
			String version = Settings.EndpointVersionRegistration;
			if (version == "5")
			{
				rbRegistrationV5.Checked = true;
			}
			else
			{
				rbRegistrationV1.Checked = true;
			}

			version = Settings.EndpointVersionSignoff;
			if (version == "5")
			{
				rbSignoffV5.Checked = true;
			}
			else
			{
				rbSignoffV1.Checked = true;
			}

			version = Settings.EndpointVersionHeartbeat;
			if (version == "5")
			{
				rbHeartbeatV5.Checked = true;
			}
			else
			{
				rbHeartbeatV1.Checked = true;
			}

			version = Settings.EndpointVersionProfile;
			if (version == "6")
			{
				rbProfileV6.Checked = true;
			}
			else
			{
				rbProfileV1.Checked = true;
			}
		}
		/// <summary>
		/// Handle the form closing event - i.e. make sure all robot simulations are stopped.
		/// </summary>
		private void RobotSimulationUtilityForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e) {
			//Give the user the option to cancel exiting the application or save the current sim profiles.
			System.Windows.Forms.DialogResult result = MessageBoxEx.Show(this, "Do you want to save all simulation profiles?", "Confirmation", System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Question);
			// Cancel keeps the form open and running. No still stops every simulation and only
			// skips the save.
			if (result == System.Windows.Forms.DialogResult.Cancel) {
				e.Cancel = true;
				return;
			}
			
			//Stop Robot Simulations
			if (mRobotSimulator != null) {
				// A handler is removed by an equal new delegate, since delegates compare by target
				// and method. Unhooking before shutdown keeps shutdown messages out of the log of
				// a closing form.
				mRobotSimulator.MessageGenerated -= new SendMessageHandler(ProcessRobotMessage);
				mRobotSimulator.Shutdown();
			}

			//Stop Queue Management
			if (mQueueManager != null) {
				mQueueManager.MessageGenerated -= new SendMessageHandler(ProcessRobotMessage);
				mQueueManager.AddCaseFinished -= new ReportAddCaseResultHandler(ReportAddCaseResult);
				mQueueManager.QueueCaseCountReported -= new UpdateCaseCountHandler(UpdateQueueCaseCount);
				mQueueManager.Stop();
			}

			//Stop Rpa Service Simulator
			if (mRpaServiceSimulator != null)
			{
				mRpaServiceSimulator.MessageGenerated -= new SendMessageHandler(ProcessRobotMessage);
				mRpaServiceSimulator.StopSimulations(mRpaServiceSimList.ToArray());
			}

			//Save if Yes clicked.
			if (result == System.Windows.Forms.DialogResult.Yes) {
				// The save runs after the stops, so the saved state follows the stopped
				// simulations.
				SaveJsonFile(mDefaultSimFile);
			}
		}

		/// <summary>
		/// Open a new template - destroys previous data.
		/// </summary>
		private void OpenNewTemplate() {
			//Get rid of any previous simulations
			mRobotSimList.Clear();
			//Create some default robots
			this.mRobotSimList.Add(new RobotSimulationInfo { RobotCount = 1, RobotNamePrefix = "A" + mRand.Next(0, 1000).ToString("000"), WorkBasket = "Credit card applications", ProcTimeMin = 5, ProcTimeMax = 15, FailurePercentage = 0 });
			this.mRobotSimList.Add(new RobotSimulationInfo { RobotCount = 1, RobotNamePrefix = "B" + mRand.Next(0, 1000).ToString("000"), WorkBasket = "Banking", ProcTimeMin = 5, ProcTimeMax = 15, FailurePercentage = 10 });
			this.mRobotSimList.Add(new RobotSimulationInfo { RobotCount = 1, RobotNamePrefix = "C" + mRand.Next(0, 1000).ToString("000"), WorkBasket = "Customer Service", ProcTimeMin = 5, ProcTimeMax = 15, FailurePercentage = 15 });
			this.mRobotSimList.Add(new RobotSimulationInfo { RobotCount = 1, RobotNamePrefix = "R" + mRand.Next(0, 1000).ToString("000"), WorkBasket = "Rewards", ProcTimeMin = 5, ProcTimeMax = 15, FailurePercentage = 20 });
			//Create some default rpa services
			this.mRpaServiceSimList.Clear();
			// RPA prefixes are not padded: Next returning 7 gives "A7". Every service starts off
			// and points back to this form.
			this.mRpaServiceSimList.Add(new RPAServiceInfo { Parent = this, RobotCount = 1, RPAServiceName = "", WorkBasket = "Banking", RobotNamePrefix = "A" + mRand.Next(0, 1000), HeartbeatInterval = 30, ProcTimeMin = 5, ProcTimeMax = 15, FailurePercentage = 10, IsRunning = false });
			this.mRpaServiceSimList.Add(new RPAServiceInfo { Parent = this, RobotCount = 1, RPAServiceName = "", WorkBasket = "Customer Service", RobotNamePrefix = "B" + mRand.Next(0, 1000), HeartbeatInterval = 30, ProcTimeMin = 5, ProcTimeMax = 15, FailurePercentage = 15, IsRunning = false });
			this.mRpaServiceSimList.Add(new RPAServiceInfo { Parent = this, RobotCount = 1, RPAServiceName = "", WorkBasket = "Rewards", RobotNamePrefix = "C" + mRand.Next(0, 1000), HeartbeatInterval = 30, ProcTimeMin = 5, ProcTimeMax = 15, FailurePercentage = 20, IsRunning = false });
		}

		private void OpenNewQueueManagementTemplate() {
			//Get rid of any previous simulations
			mQueueManagementList.Clear();
			//Create some default queues
			this.mQueueManagementList.Add(new QueueManagementInfo { QueueName = "AddressChange", DesiredCaseCountMin = 5, DesiredCaseCountMax = 15, CaseId = "BP-BankerPro-Work-AddressChange" });
			this.mQueueManagementList.Add(new QueueManagementInfo { QueueName = "OpenAccount", DesiredCaseCountMin = 5, DesiredCaseCountMax = 15, CaseId = "BP-BankerPro-Work-OpenAccount" });
			this.mQueueManagementList.Add(new QueueManagementInfo { QueueName = "OrderChecks", DesiredCaseCountMin = 5, DesiredCaseCountMax = 15, CaseId = "BP-BankerPro-Work-OrderChecks" });
			this.mQueueManagementList.Add(new QueueManagementInfo { QueueName = "DisputeCharge", DesiredCaseCountMin = 5, DesiredCaseCountMax = 15, CaseId = "BP-BankerPro-Work-DisputeCharge" });
			this.mQueueManagementList.Add(new QueueManagementInfo { QueueName = "OrderNewCard", DesiredCaseCountMin = 5, DesiredCaseCountMax = 15, CaseId = "BP-BankerPro-Work-OrderNewCard" });
		}

		/// <summary>
		/// Callback to process messages from the robot simulation 
		/// </summary>
		private void ProcessRobotMessage(string message, RobotMessageType type) {
			switch(type)
            {
				case RobotMessageType.Heartbeat:
					// A message whose type box is unchecked is dropped before any thread switch.
					// Types not listed are always logged.
					if (!cbLogHeartbeat.Checked)
						return;
					break;
				case RobotMessageType.Polling:
					if (!cbLogPolling.Checked)
						return;
					break;
				case RobotMessageType.Work:
					if (!cbLogWork.Checked)
						return;
					break;
				case RobotMessageType.QueueManagement:
					if (!cbLogQueueManagement.Checked)
						return;
					break;

			}
			// Invoke blocks the sending thread until the line is written, so a robot waits on the
			// window's thread.
			if (rtbRobotMessages.InvokeRequired) {
				rtbRobotMessages.Invoke((Action)(() => {
					UpdateActivityRichTextBoxLog(message);
				}));
			} else {
				UpdateActivityRichTextBoxLog(message);
			}

		}

		/// <summary>
		/// Update the rich edit log on the Window 
		/// </summary>
		private void UpdateActivityRichTextBoxLog(string msg) {
			// Native Windows functions... tried other options but worked with these for some reason.
			// No resources on this issue are up to date and I've the issue on other windows
			// This stackoverflow helped resolve my issue: https://stackoverflow.com/questions/371877/how-to-maintain-vertical-scroll-position-in-richtextbox-while-appending-text-to
			int InternalGetScrollVPos() {
				return GetScrollPos((int)rtbRobotMessages.Handle, SB_VERT);
			}

			void InternalSetScrollVPos(int y) {
				SetScrollPos(rtbRobotMessages.Handle, SB_VERT, y, true);
				// SetScrollPos only moves the bar, so WM_VSCROLL is posted to scroll the text
				// itself. The low word holds SB_THUMBPOSITION and the high word holds the
				// position: for y = 37 that is 4 + 37 * 65536 = 2424836. The high word holds only
				// 16 bits.
				PostMessageA(rtbRobotMessages.Handle, WM_VSCROLL, SB_THUMBPOSITION + 0x10000 * y, 0);
			}

			//Used if only auto-scroll is turned off
			int prevScrollY = 0;

			//Setup scroll attributes
			if (cbLogAutoScroll.Checked) {
				// Putting the caret at the end makes SelectedRtf append rather than replace
				// whatever the user had selected.
				rtbRobotMessages.SelectionStart = rtbRobotMessages.TextLength;
			} else {
				//Only actually resubscribe scroll pos if not autoscrolling.
				prevScrollY = InternalGetScrollVPos();
				// The caret is moved only after the scroll position is read, because moving it can
				// scroll the box.
				rtbRobotMessages.SelectionStart = rtbRobotMessages.TextLength;
			}

			//Set text attributes; the font is set only when it differs, as Mono formats the whole log again on each set
			if (!LOG_FONT.Equals(rtbRobotMessages.Font)) {
				rtbRobotMessages.Font = LOG_FONT;
			}
			rtbRobotMessages.SelectionColor = System.Drawing.Color.Black;

			//Finally set text. Mono keeps a closing \line inside the line it ends, and the log would grow as one
			//ever longer and slower line, so that line break is added as text.
			bool endsLine = msg.EndsWith(@"\line");
			// The message is wrapped in its own RTF group, so msg must already be RTF body text,
			// and any brace or backslash in it acts as RTF. The 5 removed characters are the
			// closing \line: "Started\line" inserts {\rtf1\ansi Started} and then a plain "\n".
			rtbRobotMessages.SelectedRtf = @"{\rtf1\ansi " + (endsLine ? msg.Substring(0, msg.Length - 5) : msg) + @"}";
			if (endsLine) {
				// AppendText always adds at the end, after the text just inserted.
				rtbRobotMessages.AppendText("\n");
			}

			//Reset prev scroll if not auto scrolling
			if (cbLogAutoScroll.Checked) {
				rtbRobotMessages.ScrollToCaret();
			} else {
				InternalSetScrollVPos(prevScrollY);
			}
		}

		/// <summary>
		/// Work out the total number of robots in the list and update main GUI
		/// </summary>
		private void UpdateAllRobotsCount() {
			if (mRobotSimList == null)
				return;

			// This is the sum of each row's RobotCount, not the number of rows: rows of 1, 3 and 2
			// show "6 Robot(s)".
			int count = 0;
			foreach (RobotSimulationInfo info in this.mRobotSimList) {
				count += info.RobotCount;
			}

			labelRobotCount.Text = count + " Robot(s)";
		}

		/// <summary>
		/// Update the row editability based on a flag, and a list of column to enable editing for.
		/// </summary>
		private void UpdateRowEditabilityRobotConfig(System.Windows.Forms.DataGridView control, Boolean enabled, int rowIndex, params int[] columnNumberToEnableEditing) {
			// Each cell is set on its own, as Mono keeps every cell of a read-only row read-only.
			foreach (System.Windows.Forms.DataGridViewCell cell in control.Rows[rowIndex].Cells) {
				// A cell is read-only only when the row is locked and its column is not listed.
				// This keeps the On/Off box clickable, so a running row can still be turned off.
				cell.ReadOnly = !enabled && !columnNumberToEnableEditing.Contains(cell.ColumnIndex);
			}
		}

		/// <summary>
		/// Ends the edit of a clicked box. Under Mono a new row (*) whose box was clicked is still the new row, and
		/// EndEdit there adds a further new row that the grid then fails to leave; so the grid is bound anew instead.
		/// On Windows the clicked box has already made its row an ordinary one.
		/// </summary>
		private void EndCheckBoxEdit(System.Windows.Forms.DataGridView control, int columnIndex, int rowIndex, params int[] columnNumberToEnableEditing) {
			// Ordinary rows, or cells not being edited, just end their edit. Only a new row being
			// edited is rebound.
			if (!control.IsCurrentCellInEditMode || !control.Rows[rowIndex].IsNewRow) {
				control.EndEdit();
				return;
			}
			BindGridAnew(control, columnIndex, rowIndex, columnNumberToEnableEditing);
		}

		/// <summary>
		/// Begins the edit of a cell typed into in the new row (*). Mono adds the row's item to the grid's list when the
		/// row is entered, and its own commit of that row at the end of the edit fails (it enters a further new row and
		/// loses the item); so the item is added for good and the grid bound anew first, and the edit begins in the row,
		/// now an ordinary one. On Windows the new row has no item before its edit, and nothing is done here.
		/// </summary>
		private void BeginNewRowEdit(System.Windows.Forms.DataGridView control, System.Windows.Forms.DataGridViewCellCancelEventArgs e, params int[] columnNumberToEnableEditing) {
			// Only a typed cell in the new row is handled, and only once Mono has given that row
			// an item. Check box cells have no EditType and go through EndCheckBoxEdit instead.
			if (!control.Rows[e.RowIndex].IsNewRow || control.Rows[e.RowIndex].DataBoundItem == null || control.CurrentCell.EditType == null) {
				return;
			}
			// The grid's own edit is cancelled because the rebinding below replaces the row it
			// would edit. The edit is begun again at the end.
			e.Cancel = true;
			((System.ComponentModel.ICancelAddNew)control.DataSource).EndNew(e.RowIndex);
			BindGridAnew(control, e.ColumnIndex, e.RowIndex, columnNumberToEnableEditing);
			// This runs after CurrentCell is restored, so the edit opens in the same cell, now in
			// an ordinary row.
			control.BeginEdit(true);
		}

		/// <summary>
		/// Binds a grid anew through DataMember (Mono does that without a further new row), which ends its edit and
		/// keeps the new row's item as an ordinary row. The given cell is made current again, and the rows whose On/Off
		/// box (the first column given) is set are locked again.
		/// </summary>
		private void BindGridAnew(System.Windows.Forms.DataGridView control, int columnIndex, int rowIndex, params int[] columnNumberToEnableEditing) {
			// Clearing the member first makes the empty-string assignment a real change, so the
			// grid binds again to the list itself.
			control.DataMember = null;
			control.DataMember = string.Empty;
			// The indexer takes the column first and then the row. Rebinding moves the current
			// cell, so it is put back.
			control.CurrentCell = control[columnIndex, rowIndex];
			foreach (System.Windows.Forms.DataGridViewRow row in control.Rows) {
				// true.Equals is used because a cell's value may be null in a new row, where a
				// cast would throw. Only the first column given is read as the On/Off box, so
				// callers pass it first.
				if (true.Equals(row.Cells[columnNumberToEnableEditing[0]].Value)) {
					UpdateRowEditabilityRobotConfig(control, false, row.Index, columnNumberToEnableEditing);
				}
			}
		}

		/// <summary>
		/// Binds the grids to their lists. Mono's DataGridView fails when a bound, empty list gets its
		/// first item, so the grids are bound once the lists are filled, and detached while they are refilled.
		/// </summary>
		private void BindGrids() {
			dataGridViewSimulationDetail.DataSource = this.mRobotSimList;
			dataGridViewQueueManagement.DataSource = this.mQueueManagementList;
			dataGridViewRPA.DataSource = this.mRpaServiceSimList;
		}

		/// <summary>
		/// The grids are detached while refill runs and are bound again afterwards, even for a
		/// refill that empties the lists.
		/// </summary>
		private void RefillLists(Action refill) {
			dataGridViewSimulationDetail.DataSource = null;
			dataGridViewQueueManagement.DataSource = null;
			dataGridViewRPA.DataSource = null;
			refill();
			BindGrids();
		}

		private void tsmiOpenTemplate_Click(object sender, EventArgs e) {
			RefillLists(OpenNewTemplate);
		}

		private void tsmiOpen_Click(object sender, EventArgs e) {
			System.Windows.Forms.OpenFileDialog fileDialog = new System.Windows.Forms.OpenFileDialog();
			fileDialog.InitialDirectory = System.IO.Directory.GetCurrentDirectory();
			fileDialog.Filter = "sim files (*.sim)|*.sim";
			fileDialog.RestoreDirectory = true;
			if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
				//Load the file
				RefillLists(() => LoadJsonFile(fileDialog.FileName));
			}
		}

		private void tsmiOpenEmpty_Click(object sender, EventArgs e) {
			// Only the robot list is cleared. The queue and RPA lists stay as they are.
			this.mRobotSimList.Clear();
		}

		private void tsmiSave_Click(object sender, EventArgs e) {
			SaveJsonFile(mDefaultSimFile);
		}

		private void tsmiSaveAs_Click(object sender, EventArgs e) {
			System.Windows.Forms.SaveFileDialog fileDialog = new System.Windows.Forms.SaveFileDialog();
			fileDialog.InitialDirectory = System.IO.Directory.GetCurrentDirectory();
			fileDialog.Filter = "sim files (*.sim)|*.sim";
			fileDialog.RestoreDirectory = true;
			if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
				SaveJsonFile(fileDialog.FileName);
			}
		}

		private void tsmiExit_Click(object sender, EventArgs e) {
			// Environment.Exit ends the process at once. FormClosing does not run, so there is no
			// save prompt and no stopping of simulations.
			Environment.Exit(0);
		}

		private void btnExit_Click(object sender, EventArgs e) {
			Environment.Exit(0);
		}

		private void btnClearAllMsg_Click(object sender, EventArgs e) {
			rtbRobotMessages.Clear();
		}

		private void btnCopyAll_Click(object sender, EventArgs e) {
			// The clipboard refuses empty text, as in a cleared log.
			if (!string.IsNullOrEmpty(rtbRobotMessages.Text)) {
				System.Windows.Forms.Clipboard.SetText(rtbRobotMessages.Text);
			}
		}

		private void btnMinimize_Click(object sender, EventArgs e) {
			this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
		}

		private void btnAllOn_Click(object sender, EventArgs e) {
			int rowIndex = 0;
			// rowIndex follows list order, so grid rows must be in list order. Rows that are not
			// ready are skipped and left unlocked.
			foreach (RobotSimulationInfo info in this.mRobotSimList) {
				if (info.IsReady()) {
					info.IsRunning = true;
					UpdateRowEditabilityRobotConfig(dataGridViewSimulationDetail, false, rowIndex, isRunningDataGridViewCheckBoxColumn.Index);
				}
				rowIndex++;
			}
			// Every row that is now running is passed on, including rows that were already
			// running.
			mRobotSimulator.StartSimulations(mRobotSimList.Where(info => info.IsRunning).ToArray(), this);
			dataGridViewSimulationDetail.Refresh();
		}

		private void btnAllOff_Click(object sender, EventArgs e) {
			int rowIndex = 0;
			foreach (RobotSimulationInfo info in this.mRobotSimList) {
				info.IsRunning = false;
				// Every row is unlocked, whether or not it was running.
				UpdateRowEditabilityRobotConfig(dataGridViewSimulationDetail, true, rowIndex, isRunningDataGridViewCheckBoxColumn.Index);
				rowIndex++;
			}
			//Stop the simulations
			mRobotSimulator.StopSimulations(mRobotSimList.ToArray());
			dataGridViewSimulationDetail.Refresh();
		}

		private void dataGridViewSimulationDetail_CellValueChanged(object sender, System.Windows.Forms.DataGridViewCellEventArgs e) {
			//Check which column and row was edited
			if (e.ColumnIndex == isRunningDataGridViewCheckBoxColumn.Index && e.RowIndex != -1) {
				// The grid row index is used as the list index.
				RobotSimulationInfo info = mRobotSimList[e.RowIndex];
				if (info.IsReady()) {
					if (info.IsRunning) {
						UpdateRowEditabilityRobotConfig(dataGridViewSimulationDetail, false, e.RowIndex, isRunningDataGridViewCheckBoxColumn.Index, isReadyForWorkDataGridViewCheckBoxColumn.Index);
						mRobotSimulator.StartSimulation(info, this, 0);
					} else {
						UpdateRowEditabilityRobotConfig(dataGridViewSimulationDetail, true, e.RowIndex, isRunningDataGridViewCheckBoxColumn.Index, isReadyForWorkDataGridViewCheckBoxColumn.Index);
						mRobotSimulator.StopSimulation(info);
					}
				} else {
					// A row that is not ready has its box set back to off.
					info.IsRunning = false;
					MessageBoxEx.Show(this, "Please fill all required fields before starting simulation.\nRow Number: " + (e.RowIndex + 1));
					return;
				}
			}else if (e.ColumnIndex == isReadyForWorkDataGridViewCheckBoxColumn.Index && e.RowIndex != -1)
            {
				RobotSimulationInfo info = mRobotSimList[e.RowIndex];
				mRobotSimulator.UpdateApplicationStatus(info);
			}
			UpdateAllRobotsCount();
		}

		/// <summary>
		/// On mouse up, check if it was IsRunning or IsReadyForWork checkbox
		/// If so invoke End edit
		/// </summary>
		private void dataGridViewSimulationDetail_CellMouseUp(object sender, System.Windows.Forms.DataGridViewCellMouseEventArgs e) {
			if (e.ColumnIndex == isRunningDataGridViewCheckBoxColumn.Index || e.ColumnIndex == isReadyForWorkDataGridViewCheckBoxColumn.Index) {
				if (e.RowIndex != -1) {
					EndCheckBoxEdit(dataGridViewSimulationDetail, e.ColumnIndex, e.RowIndex, isRunningDataGridViewCheckBoxColumn.Index, isReadyForWorkDataGridViewCheckBoxColumn.Index);
				}
			}
		}

		private void dataGridViewSimulationDetail_CellBeginEdit(object sender, System.Windows.Forms.DataGridViewCellCancelEventArgs e) {
			BeginNewRowEdit(dataGridViewSimulationDetail, e, isRunningDataGridViewCheckBoxColumn.Index, isReadyForWorkDataGridViewCheckBoxColumn.Index);
		}

		/// <summary>
		/// Rows added event - triggers the robot simulator calc
		/// </summary>
		private void dataGridViewSimulationDetail_RowsAdded(object sender, System.Windows.Forms.DataGridViewRowsAddedEventArgs e) {
			UpdateAllRobotsCount();
		}

		/// <summary>
		/// Rows removed event - triggers the robot simulator calc
		/// </summary>
		private void dataGridViewSimulationDetail_RowsRemoved(object sender, System.Windows.Forms.DataGridViewRowsRemovedEventArgs e) {
			UpdateAllRobotsCount();
		}

		private void dataGridViewQueueManagement_CellValueChanged(object sender, System.Windows.Forms.DataGridViewCellEventArgs e) {
			//Check which column and row was edited
			if (e.ColumnIndex == isRunningDataGridViewCheckBoxColumnQueueMng.Index && e.RowIndex != -1) {
				QueueManagementInfo info = mQueueManagementList[e.RowIndex];
				if (info.IsReady()) {
					if (info.IsRunning) {
						UpdateRowEditabilityRobotConfig(dataGridViewQueueManagement, false, e.RowIndex, isRunningDataGridViewCheckBoxColumnQueueMng.Index);
						// Adding and removing queues runs on its own thread, so the window does
						// not wait on it.
						System.Threading.Thread t = new System.Threading.Thread(mQueueManager.AddQueueManagementInfo);
						t.Start(info);
					} else {
						UpdateRowEditabilityRobotConfig(dataGridViewQueueManagement, true, e.RowIndex, isRunningDataGridViewCheckBoxColumnQueueMng.Index);
						System.Threading.Thread t = new System.Threading.Thread(mQueueManager.RemoveQueueManagementInfo);
						t.Start(info);
					}
				} else {
					info.IsRunning = false;
					MessageBoxEx.Show(this, "Please fill all required fields before starting simulation.\nRow Number: " + (e.RowIndex + 1));
				}
			}
		}

		private void dataGridViewQueueManagement_CellMouseUp(object sender, System.Windows.Forms.DataGridViewCellMouseEventArgs e) {
			if (e.ColumnIndex == isRunningDataGridViewCheckBoxColumnQueueMng.Index && e.RowIndex != -1) {
				EndCheckBoxEdit(dataGridViewQueueManagement, e.ColumnIndex, e.RowIndex, isRunningDataGridViewCheckBoxColumnQueueMng.Index);
			}
		}

		private void dataGridViewQueueManagement_CellBeginEdit(object sender, System.Windows.Forms.DataGridViewCellCancelEventArgs e) {
			BeginNewRowEdit(dataGridViewQueueManagement, e, isRunningDataGridViewCheckBoxColumnQueueMng.Index);
		}

		private void UpdateQueueCaseCount(string queueName, int curCount) {
			foreach (QueueManagementInfo info in mQueueManagementList) {
				// Names match exactly and case-sensitively, and only the first matching queue is
				// updated. An unknown name changes nothing, but the grid still refreshes.
				if (info.QueueName.Equals(queueName)) {
					info.CurrentCaseCount = curCount;
					break;
				}
			}
			if (dataGridViewQueueManagement.InvokeRequired) {
				dataGridViewQueueManagement.Invoke((MethodInvoker)(() => {
					dataGridViewQueueManagement.Refresh();
				}));
			} else {
				dataGridViewQueueManagement.Refresh();
			}
		}

		private void btnAddOne_Click(object sender, EventArgs e) {
			if (string.IsNullOrWhiteSpace(textBoxQueueName.Text)) {
				MessageBoxEx.Show(this, "Queue Name Cannot Be Empty");
				return;
			}
			System.Threading.Thread t = new System.Threading.Thread(mQueueManager.AddOneCase);
			// The name is trimmed before use. A name that is empty or only spaces never gets here.
			t.Start(textBoxQueueName.Text.Trim());
			labelAddCaseResult.Text = "Adding 1 Case";
		}

		private void btnAddFive_Click(object sender, EventArgs e) {
			if (string.IsNullOrWhiteSpace(textBoxQueueName.Text)) {
				MessageBoxEx.Show(this, "Queue Name Cannot Be Empty");
				return;
			}
			System.Threading.Thread t = new System.Threading.Thread(mQueueManager.AddFiveCase);
			t.Start(textBoxQueueName.Text.Trim());
			labelAddCaseResult.Text = "Adding 5 Cases";
		}

		private void ReportAddCaseResult(string message) {
			// Invoke is called without checking InvokeRequired, and HideAddCaseResultLabel then
			// sleeps on the calling thread. Called from the window's thread, this freezes the
			// window for the pause.
			this.labelAddCaseResult.Invoke((MethodInvoker)(() => {
				this.labelAddCaseResult.Text = message;
			}));
			HideAddCaseResultLabel();
		}

		private void HideAddCaseResultLabel() {
			// The result stays on the label for 2000 ms before it is cleared.
			System.Threading.Thread.Sleep(2000);
			this.labelAddCaseResult.Invoke((MethodInvoker)(() => {
				this.labelAddCaseResult.Text = "";
			}));
		}

		private void btnSaveSettings_Click(object sender, EventArgs e)
        {
			// SaveSettings reads the controls, so it runs on the window's own thread.
			SaveSettings();
        }

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			StyleHelper.Style(this);
		}

		protected override void OnClosed(EventArgs e)
		{
			StyleHelper.StopStyling(this);
			base.OnClosed(e);
		}

		protected override void WndProc(ref System.Windows.Forms.Message message)
		{
			// The base runs first so Result holds the normal hit test. Reporting client hits as
			// caption hits lets a borderless window be dragged by its body.
			base.WndProc(ref message);

			if (FormBorderStyle != System.Windows.Forms.FormBorderStyle.None)
			{
				return;
			}

			if ((message.Msg == StyleHelper.WM_NCHITTEST) &&
				((int)message.Result == StyleHelper.HTCLIENT))
			{
				message.Result = (IntPtr)StyleHelper.HTCAPTION;
			}
			else
			{
				return;
			}
		}

		private void dataGridViewRPA_CellValueChanged(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
		{
			//Check which column and row was edited
			if (e.ColumnIndex == colOnOff.Index && e.RowIndex != -1)
			{
				RPAServiceInfo info = mRpaServiceSimList[e.RowIndex];
				if (!info.IsReady())
				{
					info.IsRunning = false;
					MessageBoxEx.Show(this, "Please fill all required fields before starting simulation.\nRow Number: " + (e.RowIndex + 1));
					return;
				}
                else
                {
					// While a service is stopping, the box cannot be turned on again.
					if (info.ServiceState == RPAServiceState.Stopping)
					{
						info.IsRunning = false;
						MessageBoxEx.Show(this, "Service is currently busy with stop operation.");
						dataGridViewRPA.RefreshEdit();
						return;
					}
					// After the toggle, IsRunning holds the new value. Only a Stopped service
					// turning on, or a non-stopped service turning off, goes further.
					if ((info.ServiceState == RPAServiceState.Stopped && info.IsRunning == false)
						|| (info.ServiceState != RPAServiceState.Stopped && info.IsRunning == true))
                    {
						MessageBoxEx.Show(this, "Internal error condition.");
						dataGridViewRPA.RefreshEdit();
						return;
					}
					if (info.IsRunning)
					{
						UpdateRowEditabilityRobotConfig(dataGridViewRPA, false, e.RowIndex, colOnOff.Index, colApplicationStatus.Index);
                        // Row credentials are kept only when both are set. Otherwise both are
                        // replaced by the global robot login.
                        if (String.IsNullOrEmpty(info.RegOpUsername) || String.IsNullOrEmpty(info.RegOpPassword))
                        {
							info.RegOpUsername = textBoxRobotUsername.Text;
							info.RegOpPassword = textBoxRobotPassword.Text;
						}
						// The server URL always comes from the main box. RowIndex lets the service
						// find its row again for editability and tooltips.
						info.ServerUrl = textBoxUrl.Text;
						info.RowIndex = e.RowIndex;
						info.Parent = this;
						mRpaServiceSimulator.StartSimulator(info);
					}
					else
					{
						mRpaServiceSimulator.StopSimulation(info);

						UpdateRowEditabilityRobotConfig(dataGridViewRPA, true, e.RowIndex, colOnOff.Index, colApplicationStatus.Index);
					}
				}
				UpdateAllRPAServiceCount();
			}else if (e.ColumnIndex == colApplicationStatus.Index && e.RowIndex != -1)
			{
				RPAServiceInfo info = mRpaServiceSimList[e.RowIndex];
				mRpaServiceSimulator.UpdateApplicationStatus(info);
			}
		}

		public override void UpdateRowEditability(int rowIndex)
        {
			// The grid may already be disposed when a service reports late. Invoke also works from
			// the window's own thread.
			if (!dataGridViewRPA.IsDisposed)
			{
				dataGridViewRPA.Invoke((MethodInvoker)(() => UpdateRowEditabilityRobotConfig(dataGridViewRPA, true,
					rowIndex, colOnOff.Index, colApplicationStatus.Index)));
			}
		}

		private void dataGridViewRPA_CellContentClick(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
		{
			// EndEdit rather than CommitEdit: Mono raises CellValueChanged a second time after a CommitEdit here.
			EndCheckBoxEdit(dataGridViewRPA, e.ColumnIndex, e.RowIndex, colOnOff.Index, colApplicationStatus.Index);
		}

		private void dataGridViewRPA_CellBeginEdit(object sender, System.Windows.Forms.DataGridViewCellCancelEventArgs e)
		{
			BeginNewRowEdit(dataGridViewRPA, e, colOnOff.Index, colApplicationStatus.Index);
		}

		private void allOnRPAService_Click(object sender, EventArgs e)
		{
			int rowIndex = 0;
			// A running service is left as it is: starting it again would register it a second time.
			var stoppedInfos = new List<RPAServiceInfo>();
			foreach (RPAServiceInfo info in this.mRpaServiceSimList)
			{
				if (info.IsReady() && !info.IsRunning)
				{
					stoppedInfos.Add(info);
					info.IsRunning = true;
					if(String.IsNullOrEmpty(info.RegOpUsername) || String.IsNullOrEmpty(info.RegOpPassword))
                    {
						info.RegOpUsername = textBoxRobotUsername.Text;
						info.RegOpPassword = textBoxRobotPassword.Text;
					}
					info.ServerUrl = textBoxUrl.Text;
					info.RowIndex = rowIndex;
					info.Parent = this;
					UpdateRowEditabilityRobotConfig(dataGridViewRPA, false, rowIndex, colOnOff.Index, colApplicationStatus.Index);
				}
				rowIndex++;
			}
			// Only services started by this click are passed on.
			mRpaServiceSimulator.StartSimulations(stoppedInfos.ToArray());
			dataGridViewRPA.Refresh();
		}

		private void allOffRPAService_Click(object sender, EventArgs e)
		{
			//Stop the simulations
			mRpaServiceSimulator.StopSimulations(mRpaServiceSimList.ToArray());
		}

		private void dataGridViewRPA_RowsAdded(object sender, System.Windows.Forms.DataGridViewRowsAddedEventArgs e)
		{
			UpdateAllRPAServiceCount();
		}

		/// <summary>
		/// Rows removed event - triggers the robot simulator calc
		/// </summary>
		private void dataGridViewRPA_RowsRemoved(object sender, System.Windows.Forms.DataGridViewRowsRemovedEventArgs e)
		{
			UpdateAllRPAServiceCount();
		}

		private void UpdateAllRPAServiceCount()
		{
			if (mRpaServiceSimList == null)
				return;
			// Unlike the robot label, this counts rows and ignores each row's RobotCount.
			lblRPAServiceCount.Text = mRpaServiceSimList.Count + " Robot(s)";
		}

		public override void UpdateRPAGrid()
		{
			if (dataGridViewRPA.InvokeRequired)
			{
				dataGridViewRPA.Invoke((MethodInvoker)(() =>
				{
					dataGridViewRPA.Update();
					dataGridViewRPA.Refresh();
				}));
			}
			else
			{
				dataGridViewRPA.Update();
				dataGridViewRPA.Refresh();
			}
		}

		public override void UpdateToolTip(int rowIndex, Dictionary<string, string> data)
        {
			// A row index past the last row is ignored.
			if(rowIndex >= dataGridViewRPA.Rows.Count)
            {
				return;
            }
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
            foreach (KeyValuePair<string, string> entry in data)
            {
				// Each pair becomes "key: value, ", and the trailing separator is trimmed.
				// {"State":"Ready","Id":"7"} gives "State: Ready, Id: 7". Commas or spaces that
				// end the last value are trimmed too.
				builder.Append(entry.Key + ": " + entry.Value + ", ");
			}

			dataGridViewRPA.Rows[rowIndex].Cells[colRobotCount.Index].ToolTipText = builder.ToString().TrimEnd(',', ' ');
		}

		private void rbRegistrationV5_CheckedChanged(object sender, EventArgs e)
		{
			Settings.EndpointVersionRegistration = "5";
			Settings.SetEndpoints();
		}

		private void rbSignoffV5_CheckedChanged(object sender, EventArgs e)
		{
			Settings.EndpointVersionSignoff = "5";
			Settings.SetEndpoints();
		}

		private void rbHeartbeatV5_CheckedChanged(object sender, EventArgs e)
		{
			Settings.EndpointVersionHeartbeat = "5";
			Settings.SetEndpoints();
		}

		private void rbRegistrationV1_CheckedChanged(object sender, EventArgs e)
		{
			Settings.EndpointVersionRegistration = "1";
			Settings.SetEndpoints();
		}

		private void rbSignoffV1_CheckedChanged(object sender, EventArgs e)
		{
			Settings.EndpointVersionSignoff = "1";
			Settings.SetEndpoints();
		}

		private void rbHeartbeatV1_CheckedChanged(object sender, EventArgs e)
		{
			Settings.EndpointVersionHeartbeat = "1";
			Settings.SetEndpoints();
		}

		private void textBoxUrl_TextChanged(object sender, EventArgs e)
		{
			Settings.RobotManagerUrl = textBoxUrl.Text;
		}

		private void textBoxRobotUsername_TextChanged(object sender, EventArgs e)
		{
			Settings.RobotUsername = textBoxRobotUsername.Text;
		}

		private void textBoxRobotPassword_TextChanged(object sender, EventArgs e)
		{
			Settings.RobotPassword = textBoxRobotPassword.Text;
		}

		private void textBoxQueueUsername_TextChanged(object sender, EventArgs e)
		{
			Settings.QueueUsername = textBoxQueueUsername.Text;
		}

		private void textBoxQueuePassword_TextChanged(object sender, EventArgs e)
		{
			Settings.QueuePassword = textBoxQueuePassword.Text;
		}

		private void radioBasicAuth_CheckedChanged(object sender, EventArgs e)
		{
			Settings.AuthenticationMode = ServerAuthMode.Basic;
			Settings.SetEndpoints();
		}

		private void radioKerberos_CheckedChanged(object sender, EventArgs e)
		{
			Settings.AuthenticationMode = ServerAuthMode.Kerberos;
			Settings.SetEndpoints();
		}

		private void rbProfileV1_CheckedChanged(object sender, EventArgs e)
		{
			Settings.EndpointVersionProfile = "1";
			Settings.SetEndpoints();
		}

		private void rbProfileV6_CheckedChanged(object sender, EventArgs e)
		{
			Settings.EndpointVersionProfile = "6";
			Settings.SetEndpoints();
		}

		private void synchronousProcess_CheckedChanged(object sender, EventArgs e)
        {
			Settings.IsSynchronous = cbSynchronousProcess.Checked;
        }

		private void btnProxy_Click(object sender, EventArgs e)
		{
			NetworkProxyForm dlgNWProxy = new NetworkProxyForm();
			dlgNWProxy.Show();
		}

		private void cbUseProxy_CheckedChanged(object sender, EventArgs e)
		{
			// The proxy button is usable only while the proxy is on.
			if (cbUseProxy.Checked)
			{
				btnProxy.Enabled = true;
				Settings.Proxy.UseProxy = true;
			}
			else
			{
				btnProxy.Enabled = false;
				Settings.Proxy.UseProxy = false;
			}
		}

        /// <summary>
        /// Exiting here also ends the foreground worker threads started by this form, which would
        /// otherwise keep the process alive.
        /// </summary>
        private void MainForm_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e) => Environment.Exit(0);

        private void MainForm_Shown(object sender, EventArgs e)
		{
			// This brings the window to the front once it is first shown.
			SetForegroundWindow(this.Handle);
		}

		#region Windows Native Functions
		/// <summary>
		/// hWnd is declared as int here, which is why the handle is cast to int when this is
		/// called.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "GetScrollPos", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
		static extern int GetScrollPos(int hWnd, int nBar);

		[System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SetScrollPos")]
		static extern int SetScrollPos(IntPtr hWnd, int nBar, int nPos, bool bRedraw);

		/// <summary>
		/// The parameter named nBar carries the message id, here WM_VSCROLL.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "PostMessageA")]
		static extern bool PostMessageA(IntPtr hWnd, int nBar, int wParam, int lParam);

		[System.Runtime.InteropServices.DllImport("user32.dll")]
		static extern bool SetForegroundWindow(IntPtr hWnd);
        #endregion
    }
}
