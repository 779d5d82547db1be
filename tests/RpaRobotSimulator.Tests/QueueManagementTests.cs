/*
 * Checks the queue manager behind the Queue Management tab. A row switched On keeps its server
 * queue between DesiredCaseCountMin and DesiredCaseCountMax; a row whose count read fails adds
 * nothing; a restart right after Stop leaves one polling loop; and the Add One / Add Five shortcut
 * creates cases of a typed case type. WorkOff finishes assignments on the StandIn server so the
 * manager sees the queue shrink. The tests count recorded requests by substring to learn how many
 * cases were posted and how often the count was read.
 */
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace RpaRobotSimulator.Tests
{
    /// <summary>
    /// The Queue Management tab of the main window against the server stand-in.
    /// </summary>
    public class QueueManagementTests
    {
        /// <summary>
        /// Posts an empty JSON body to api/v1/assignments/A-{id} for each id, with the test
        /// operator's credentials. A robot finishes an assignment on this same route, so each call
        /// removes one case from the open count. The callers take ids to follow creation order, so
        /// 1, 2, 3 are the first three cases.
        /// </summary>
        private static void WorkOff(StandIn standIn, params int[] assignments)
        {
            foreach (int id in assignments)
            {
                RobotClient.HttpPost(Settings.UrlCombine(Settings.RobotManagerUrl, "api/v1/assignments/A-" + id), "{}", StandIn.OPERATOR, StandIn.PASSWORD);
            }
        }

        [Fact]
        public void RowSwitchedOnKeepsItsQueueBetweenMinAndMaxUntilSwitchedOff() => Ui.Run(() =>
        {
            using (var standIn = new StandIn())
            {
                var form = standIn.Show(new MainForm());
                var grid = Ui.Front<DataGridView>(form, "dataGridViewQueueManagement");
                var info = (QueueManagementInfo)grid.Rows[0].DataBoundItem;
                // With min 2 and max 4, the manager must fill the empty queue to 4.
                info.DesiredCaseCountMin = 2;
                info.DesiredCaseCountMax = 4;

                grid.Rows[0].Cells["isRunningDataGridViewCheckBoxColumnQueueMng"].Value = true;
                Ui.WaitFor(() => "4".Equals(grid.Rows[0].Cells["currentCaseCountDataGridViewTextBoxColumn"].FormattedValue), "the count of a filled queue");
                Assert.Equal(4, standIn.Server.OpenAssignments("AddressChange"));

                // Working off 1, 2 and 3 leaves 1 open, below the min of 2. The manager must then
                // add 3 to reach the max of 4, making 4 + 3 = 7 case posts in all.
                WorkOff(standIn, 1, 2, 3);
                Ui.WaitFor(() => standIn.Requests("POST api/v1/cases operator").Count == 7, "the queue to be topped up");
                Ui.WaitFor(() => info.CurrentCaseCount == 4, "the count of the topped up queue");

                // After the row is switched Off, working off 4, 5 and 6 drops the queue to 1,
                // below the min. The test then expects still 7 case posts and 1 open case (A-7),
                // showing the row no longer tops up.
                grid.Rows[0].Cells["isRunningDataGridViewCheckBoxColumnQueueMng"].Value = false;
                Ui.Pump(3500);
                WorkOff(standIn, 4, 5, 6);
                Ui.Pump(4000);

                Assert.Equal(7, standIn.Requests("POST api/v1/cases operator").Count);
                Assert.Equal(1, standIn.Server.OpenAssignments("AddressChange"));
                // Every case post must carry RobotSimulationTests.ADDRESS_CHANGE, the case type of
                // this row.
                Assert.All(standIn.Requests("POST api/v1/cases operator"), r => Assert.Contains(RobotSimulationTests.ADDRESS_CHANGE, r));
            }
        });

        [Fact]
        public void ARowWhoseQueueCountCannotBeReadAddsNoCases() => Ui.Run(() =>
        {
            using (var standIn = new StandIn())
            {
                var form = standIn.Show(new MainForm());
                var grid = Ui.Front<DataGridView>(form, "dataGridViewQueueManagement");
                ((QueueManagementInfo)grid.Rows[0].DataBoundItem).QueueName = "NoSuchQueue";

                grid.Rows[0].Cells["isRunningDataGridViewCheckBoxColumnQueueMng"].Value = true;
                // NoSuchQueue makes the count read fail. Two D_pxQueueCount requests mean at least
                // two passes ran, so cases added after a failed read would have shown up below.
                Ui.WaitFor(() => standIn.Requests("D_pxQueueCount").Count >= 2, "two passes");

                Assert.Empty(standIn.Requests("POST api/v1/cases"));
                // The count cell shows -1 when the count could not be read.
                Assert.Equal("-1", grid.Rows[0].Cells["currentCaseCountDataGridViewTextBoxColumn"].FormattedValue);
            }
        });

        [Fact]
        public void AQueueAddedRightAfterAStopIsPolledByOneLoop() => Ui.Run(() =>
        {
            using (var standIn = new StandIn())
            {
                var form = standIn.Show(new MainForm());
                var info = new QueueManagementInfo { QueueName = "OpenAccount", CaseId = "BP-BankerPro-Work-OpenAccount", DesiredCaseCountMin = 1, DesiredCaseCountMax = 1 };
                // A full queue, so that each pass asks for its count once.
                form.QueueManager.AddCaseToQueue(info.CaseId, 1);
                // The call runs on a new Thread with info passed through Start.
                // AddQueueManagementInfo therefore takes one object parameter, and the test does
                // not wait for it to return.
                new Thread(form.QueueManager.AddQueueManagementInfo).Start(info);
                Ui.WaitFor(() => standIn.Requests("D_pxQueueCount").Count == 1, "the first pass");

                // Stop is followed at once by a second add for the same info. The total of 3 to 4
                // count reads, counting the first, is what the test allows for a single loop; a
                // loop still running from before Stop would push it past that bound.
                form.QueueManager.Stop();
                new Thread(form.QueueManager.AddQueueManagementInfo).Start(info);
                Ui.Pump(7000);

                Assert.InRange(standIn.Requests("D_pxQueueCount").Count, 3, 4);
            }
        });

        [Fact]
        public void CaseCreationShortcutAddsCasesOfTheTypedCaseType() => Ui.Run(() =>
        {
            using (var standIn = new StandIn())
            using (var answer = new MessageBoxAnswer())
            {
                var form = standIn.Show(new MainForm());
                var caseType = Ui.Find<TextBox>(form, "textBoxQueueName");
                var result = Ui.Find<Label>(form, "labelAddCaseResult");

                // The spaces around the case type check that it is trimmed before use. The 6 open
                // OpenAccount assignments afterwards are 1 + 5 from the two buttons.
                caseType.Text = " BP-BankerPro-Work-OpenAccount ";
                Ui.Click(form, "btnAddOne");
                Ui.WaitFor(() => result.Text == "Added 1 Case Successfully", "one case");
                Ui.Click(form, "btnAddFive");
                Ui.WaitFor(() => result.Text == "Added 5 Cases Successfully", "five cases");
                Assert.Equal(6, standIn.Server.OpenAssignments("OpenAccount"));

                // An unknown case type is reported in the result label, not in a message box: the
                // box texts checked below hold only the empty-name message.
                caseType.Text = "Unknown-Type";
                Ui.Click(form, "btnAddOne");
                Ui.WaitFor(() => result.Text == "Incorrect CaseID: Unknown-Type", "the unknown case type");

                // A single space counts as empty: a message box is shown and nothing is posted.
                // The 7 case posts are 1 + 5 + 1 for the attempted Unknown-Type case.
                caseType.Text = " ";
                Ui.Click(form, "btnAddFive");
                Ui.Pump(300);
                Assert.Equal(new[] { "Queue Name Cannot Be Empty" }, answer.Texts);
                Assert.Equal(7, standIn.Requests("POST api/v1/cases").Count);
                // After the refused attempt, the result label must end up empty.
                Ui.WaitFor(() => result.Text == string.Empty, "the result to be hidden");
            }
        });
    }
}
