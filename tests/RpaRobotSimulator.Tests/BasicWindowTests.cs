using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace RpaRobotSimulator.Tests
{
    /// <summary>
    /// The basic window, its case creation dialog and its activity log, against the server stand-in.
    /// </summary>
    public class BasicWindowTests
    {
        private const string ORDER_CHECKS = "BP-BankerPro-Work-OrderChecks";

        /// <summary>
        /// Later lookups of case types or queues depend on the list being filled, so every test
        /// that needs the server's data starts here.
        /// </summary>
        private static RobotSimulationBasicForm Loaded(StandIn standIn)
        {
            var form = standIn.Show(new RobotSimulationBasicForm());
            Ui.WaitFor(() => Ui.Find<ListBox>(form, "lstCaseTypes").Items.Count > 0, "the case types");
            return form;
        }

        /// <summary>
        /// The combo box item must match exactly, either a queue name such as OrderChecks or the
        /// placeholder. When maintain is true, the dialog uses the minimum and maximum fields. When
        /// it is false, it uses the single case count field, as the validation test shows.
        /// </summary>
        private static CaseForm Dialog(RobotSimulationBasicForm form, string workQueue, bool maintain)
        {
            var dialog = Ui.Show(new CaseForm(new QueueManagementInfo { CaseId = ORDER_CHECKS }, form));
            Ui.Find<ComboBox>(dialog, "cmbWorkQueue").SelectedItem = workQueue;
            Ui.Find<CheckBox>(dialog, "checkCaseLoad").Checked = maintain;
            return dialog;
        }

        [Fact]
        public void StartShowsProgressWhileTheCaseTypesAndWorkQueuesLoad() => Ui.Run(() =>
        {
            using (var standIn = new StandIn())
            {
                // The robot password is set to a wrong value so that the load must use the
                // operator account; the request count below checks this.
                Settings.RobotPassword = "not the queue account";
                var form = new RobotSimulationBasicForm();
                form.Show();
                // The progress form must be visible straight after Show, before loading has
                // finished.
                Assert.Contains(Application.OpenForms.Cast<Form>(), f => f is ProgressControl && f.Visible);
                Ui.WaitFor(() => Ui.Find<ListBox>(form, "lstCaseTypes").Items.Count > 0, "the case types");

                Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is ProgressControl);
                Assert.Equal(new[] { "BP-BankerPro-Work-AddressChange", "BP-BankerPro-Work-OpenAccount", ORDER_CHECKS, "BP-BankerPro-Work-DisputeCharge", "BP-BankerPro-Work-OrderNewCard" },
                    Ui.Find<ListBox>(form, "lstCaseTypes").Items.Cast<object>().Select(i => Ui.Find<ListBox>(form, "lstCaseTypes").GetItemText(i)));
                Assert.Equal(new[] { "AddressChange", "OpenAccount", "OrderChecks", "DisputeCharge", "OrderNewCard" }, form.Workbaskets.Skip(1));
                // Exactly two GETs are made as the operator: one for the case type list and one
                // for the work queue list.
                Assert.Equal(2, standIn.Requests("GET api/v1/", " operator ").Count);
                form.Close();
            }
        });

        [Fact]
        public void AServerThatIsDownIsReportedAndTheWindowStaysUsable() => Ui.Run(() =>
        {
            new StandIn().Dispose();
            using (var answer = new MessageBoxAnswer())
            {
                var form = Ui.Show(new RobotSimulationBasicForm());
                Ui.WaitFor(() => answer.Texts.Any(), "the failure message");

                // Single also proves that the failure was reported only once.
                Assert.StartsWith("Loading case types and work queues failed.", answer.Texts.Single());
                Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is ProgressControl);
                // The window must stay usable after the failure, so opening the activity log still
                // works.
                Ui.Click(form, "btnActivityLog");
                Assert.Contains(Application.OpenForms.Cast<Form>(), f => f is ActivityLog && f.Visible);
                Application.OpenForms.OfType<ActivityLog>().Last().Close();
                form.Close();
            }
        });

        [Fact]
        public void CreateCasesOpensTheDialogForTheChosenCaseType() => Ui.Run(() =>
        {
            using (var standIn = new StandIn())
            {
                var form = Loaded(standIn);
                Ui.Find<ListBox>(form, "lstCaseTypes").SelectedIndex = 2;
                string caseType = null;
                // The handler reads the case type and cancels the dialog. The assertion runs after
                // the click returns, so caseType has been set by then.
                using (new WhenShown<CaseForm>(dialog =>
                {
                    caseType = Ui.Find<TextBox>(dialog, "txtCaseType").Text;
                    Ui.Click(dialog, "btnCancel");
                }))
                {
                    Ui.Click(form, "btnCreateCases");
                }

                Assert.Equal(ORDER_CHECKS, caseType);
                form.Close();
            }
        });

        [Fact]
        public void OnDemandCreationAddsTheCasesAndKeepsTheDialogOpen() => Ui.Run(() =>
        {
            using (var standIn = new StandIn())
            using (var answer = new MessageBoxAnswer())
            {
                var form = Loaded(standIn);
                var dialog = Dialog(form, "OrderChecks", maintain: false);
                Ui.Find<TextBox>(dialog, "txtCaseCount").Text = "3";
                // Blank minimum and maximum fields must not block on-demand creation.
                Ui.Find<TextBox>(dialog, "txtMinCaseCount").Text = Ui.Find<TextBox>(dialog, "txtMaxCaseCount").Text = string.Empty;
                var start = Ui.Find<Button>(dialog, "btnStartCaseCreation");

                Ui.Click(dialog, "btnStartCaseCreation");
                // The start button is disabled while the three cases are posted and enabled again
                // when they are done.
                Assert.False(start.Enabled);
                Ui.WaitFor(() => start.Enabled, "the button to be enabled again");

                Assert.Empty(answer.Texts);
                Assert.Equal(3, standIn.Server.OpenAssignments("OrderChecks"));
                Assert.True(dialog.Visible);
                // On-demand creation leaves no entry in the queue management list, and the dialog
                // stays open for another run.
                Assert.Empty(form.BasicQueueManagementList);
                dialog.Close();
                form.Close();
            }
        });

        [Fact]
        public void AutomaticCreationKeepsTheQueueFilledAndRefusesASecondStart() => Ui.Run(() =>
        {
            using (var standIn = new StandIn())
            using (var answer = new MessageBoxAnswer())
            {
                var form = Loaded(standIn);
                var dialog = Dialog(form, "OrderChecks", maintain: true);
                Ui.Find<TextBox>(dialog, "txtMinCaseCount").Text = "2";
                Ui.Find<TextBox>(dialog, "txtMaxCaseCount").Text = "4";
                Ui.Click(dialog, "btnStartCaseCreation");
                // With minimum 2 and maximum 4 on an empty queue, creation fills the queue up to
                // 4. Starting automatic creation also disposes the dialog.
                Ui.WaitFor(() => standIn.Server.OpenAssignments("OrderChecks") == 4, "the queue to be filled");
                Assert.True(dialog.IsDisposed);

                var second = Dialog(form, "AddressChange", maintain: true);
                Ui.Find<TextBox>(second, "txtMinCaseCount").Text = "1";
                Ui.Find<TextBox>(second, "txtMaxCaseCount").Text = "2";
                Ui.Click(second, "btnStartCaseCreation");
                Ui.Pump(300);

                // A second automatic start, even for another queue, is refused with a message
                // naming the case type already running. The list still holds only the first queue.
                Assert.Equal(new[] { "Case creation is already running for " + ORDER_CHECKS }, answer.Texts);
                Assert.Equal("OrderChecks", form.BasicQueueManagementList.Single().QueueInfo.QueueName);
                second.Close();
                form.Close();
                // The first wait lets any poll already running finish. If the count stays the same
                // across the second 3.5 second wait, queue count polling stopped when the window
                // closed.
                Ui.Pump(3500);
                int counts = standIn.Requests("D_pxQueueCount").Count;
                Ui.Pump(3500);
                Assert.Equal(counts, standIn.Requests("D_pxQueueCount").Count);
            }
        });

        [Fact]
        public void CaseFormRefusesAMissingQueueABadRangeAndFieldsThatAreNotNumbers() => Ui.Run(() =>
        {
            using (var standIn = new StandIn())
            using (var answer = new MessageBoxAnswer())
            {
                var form = Loaded(standIn);
                // The placeholder is selected and minimum equals maximum. The first click is
                // refused for the missing queue. After a queue is chosen, the second click is
                // refused because 5 is not greater than 5.
                var dialog = Dialog(form, "-- Select work queue --", maintain: true);
                Ui.Find<TextBox>(dialog, "txtMinCaseCount").Text = "5";
                Ui.Find<TextBox>(dialog, "txtMaxCaseCount").Text = "5";
                Ui.Click(dialog, "btnStartCaseCreation");
                Ui.Find<ComboBox>(dialog, "cmbWorkQueue").SelectedItem = "OrderChecks";
                Ui.Click(dialog, "btnStartCaseCreation");
                Ui.Pump(300);
                Assert.Equal(new[] { "Please select work queue.", "Maximum case count must be greater than Minimum case count" }, answer.Texts);

                var minimum = Ui.Find<TextBox>(dialog, "txtMinCaseCount");
                var errors = Ui.Field<ErrorProvider>(dialog, "mErrField");
                // Both text that is not a number and an empty field fail validation with the same
                // Required Field error.
                minimum.Text = "five";
                Assert.False(dialog.ValidateChildren());
                Assert.Equal("Required Field", errors.GetError(minimum));
                minimum.Text = string.Empty;
                Assert.False(dialog.ValidateChildren());

                // In on-demand mode the minimum field is no longer validated, and only the case
                // count matters: x fails, while 2 passes and clears its error.
                Ui.Find<CheckBox>(dialog, "checkCaseLoad").Checked = false;
                Assert.True(dialog.ValidateChildren());
                Ui.Find<TextBox>(dialog, "txtCaseCount").Text = "x";
                Assert.False(dialog.ValidateChildren());
                Ui.Find<TextBox>(dialog, "txtCaseCount").Text = "2";
                Assert.True(dialog.ValidateChildren());
                Assert.Equal(string.Empty, errors.GetError(Ui.Find<TextBox>(dialog, "txtCaseCount")));

                Assert.Empty(standIn.Requests("POST"));
                dialog.Close();
                form.Close();
            }
        });

        [Fact]
        public void AFullActivityLogDropsOnlyItsOldestMessage() => Ui.Run(() =>
        {
            using (var standIn = new StandIn())
            {
                var form = Loaded(standIn);
                Ui.Click(form, "btnActivityLog");
                var log = Application.OpenForms.OfType<ActivityLog>().Last();
                var text = Ui.Find<RichTextBox>(log, "rtfActivityLog");
                // The queue manager's MessageGenerated delegate is read by reflection and called
                // directly, as if the manager had raised each message.
                var send = Ui.Field<SendMessageHandler>(form.QueueManager, "MessageGenerated");

                // 201 messages, every other one the same heartbeat text, the oldest among them.
                for (int i = 0; i <= 200; i++)
                {
                    // i runs from 0 to 200. Even values give 101 identical heartbeat lines and odd
                    // values give Case 1 to Case 199. The newest, i = 200, is shown first.
                    send(i % 2 == 0 ? @"@Heartbeat sent\line" : $@"@Case {i} worked\line", RobotMessageType.Registration);
                }
                Ui.WaitFor(() => text.Text.StartsWith("@Heartbeat sent\n@Case 199 worked"), "the last message");

                string[] lines = text.Text.Split('\n');
                // Of the 101 heartbeats, only the oldest (i = 0) was dropped, so repeated text is
                // not dropped as a duplicate. Case 1 becomes the oldest line left.
                Assert.Equal(100, lines.Count(l => l == "@Heartbeat sent"));
                Assert.Equal("@Case 1 worked", lines.Last(l => l.Length > 0));
                log.Close();
                form.Close();
            }
        });

        [Fact]
        public void ActivityLogShowsQueueMessagesNewestFirstAndStopsListeningWhenClosed() => Ui.Run(() =>
        {
            using (var standIn = new StandIn())
            {
                var form = Loaded(standIn);
                Ui.Click(form, "btnActivityLog");
                var log = Application.OpenForms.OfType<ActivityLog>().Last();
                var text = Ui.Find<RichTextBox>(log, "rtfActivityLog");
                Ui.Find<CheckBox>(log, "cbLogQueueManagement").Checked = true;

                form.AddCaseCreationService(new QueueManagementInfo { CaseId = ORDER_CHECKS, QueueName = "OrderChecks" }, 1, null);
                Ui.WaitFor(() => text.Text.Contains("Http post request was successfull"), "the queue management messages");
                // The log is newest first, so the success line, sent after the payload line,
                // appears above it.
                Assert.True(text.Text.IndexOf("Http post request was successfull") < text.Text.IndexOf("Add case request payload"));

                Ui.Click(log, "btnCopyAll");
                Assert.Equal(text.Text, Clipboard.GetText());
                Ui.Click(log, "btnClearAllMsg");
                Assert.Equal(string.Empty, text.Text);
                Ui.Click(log, "btnCopyAll");

                Ui.Find<CheckBox>(log, "cbLogQueueManagement").Checked = false;
                form.AddCaseCreationService(new QueueManagementInfo { CaseId = ORDER_CHECKS, QueueName = "OrderChecks" }, 1, null);
                // Two open assignments prove the second case was created while the unchecked box
                // kept it out of the log.
                Ui.WaitFor(() => standIn.Server.OpenAssignments("OrderChecks") == 2, "the second case");
                Ui.Pump(300);
                Assert.Equal(string.Empty, text.Text);

                Ui.Click(log, "btnClose");
                var listeners = Ui.Field<SendMessageHandler>(form.QueueManager, "MessageGenerated");
                // After Close, no MessageGenerated listener targets this log. A null delegate also
                // passes, because then no listeners are left at all.
                Assert.True(listeners == null || listeners.GetInvocationList().All(d => d.Target != log));
                form.Close();
            }
        });
    }
}
