/*
 * Drives the Robot Simulation grid of MainForm against StandIn and checks the robots' behaviour
 * only through the requests StandIn records and the message box texts MessageBoxAnswer collects.
 * Each test opens its own StandIn in a using block so its server and recorded requests belong to
 * that test alone. Tests first set a row through Row, then toggle its On/Off cell, and then wait
 * on request text with Ui.WaitFor, because the robots work off the UI thread. Ui.Pump lets the
 * window process events for a fixed time where the point of a check is that nothing more happens.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace RpaRobotSimulator.Tests
{
    /// <summary>
    /// The Robot Simulation tab of the main window against the server stand-in.
    /// </summary>
    public class RobotSimulationTests
    {
        /// <summary>
        /// Queue name passed to QueueManager.AddCaseToQueue and typed into queue rows; public so
        /// other test classes can reuse the same queue.
        /// </summary>
        public const string ADDRESS_CHANGE = "BP-BankerPro-Work-AddressChange";
        /// <summary>
        /// Column name of the simulation grid's On/Off checkbox; setting its Value is how these
        /// tests start and stop a row.
        /// </summary>
        private const string ON_OFF = "isRunningDataGridViewCheckBoxColumn";

        /// <summary>
        /// Fills a row's bound RobotSimulationInfo and returns it so a caller can set further
        /// fields, such as SwitchingTime or StartupPackage, before switching the row on. Processing
        /// time is held to 0–1 so cases finish quickly. An empty prefix leaves the row missing a
        /// required field, which the refusal tests rely on. Robot names are the prefix plus a
        /// two-digit index: prefix "App" with robotCount 3 gives App00, App01 and App02.
        /// </summary>
        public static RobotSimulationInfo Row(DataGridView grid, int index, string prefix, int robotCount = 1, int failurePercentage = 0)
        {
            var info = (RobotSimulationInfo)grid.Rows[index].DataBoundItem;
            info.RobotNamePrefix = prefix;
            info.RobotCount = robotCount;
            info.ProcTimeMin = 0;
            info.ProcTimeMax = 1;
            info.FailurePercentage = failurePercentage;
            return info;
        }

        private static DataGridView Grid(MainForm form)
        {
            // Ui.Front returns the grid by name; the name must match the designer's control name
            // exactly.
            return Ui.Front<DataGridView>(form, "dataGridViewSimulationDetail");
        }

        [Fact]
        public void RowSwitchedOnWorksCasesByItsFailurePercentageAndSignsOffWhenSwitchedOff() => Ui.Run(() =>
        {
            using (var standIn = new StandIn())
            {
                var form = standIn.Show(new MainForm());
                var grid = Grid(form);
                Row(grid, 0, "Ok", failurePercentage: 0);
                Row(grid, 1, "Bad", failurePercentage: 100);

                // One case is queued before the row starts, so the robot's first poll has work to
                // find.
                form.QueueManager.AddCaseToQueue(ADDRESS_CHANGE, 1);
                grid.Rows[0].Cells[ON_OFF].Value = true;
                // While a row runs, its robot count is locked but its On/Off stays editable so the
                // row can be stopped.
                Assert.True(grid.Rows[0].Cells["robotCountDataGridViewTextBoxColumn"].ReadOnly);
                Assert.False(grid.Rows[0].Cells[ON_OFF].ReadOnly);
                // The case counts as worked once StandIn's server has no open AddressChange
                // assignment left.
                Ui.WaitFor(() => standIn.Server.OpenAssignments("AddressChange") == 0, "the case to be worked");
                grid.Rows[0].Cells[ON_OFF].Value = false;
                // Request text is matched by substring: "signoff Ok00" finds the sign-off sent by
                // the row's only robot.
                Ui.WaitFor(() => standIn.Requests("signoff Ok00").Any(), "the robot to sign off");
                // Once the robot has signed off, the count column is editable again.
                Assert.False(grid.Rows[0].Cells["robotCountDataGridViewTextBoxColumn"].ReadOnly);

                form.QueueManager.AddCaseToQueue(ADDRESS_CHANGE, 1);
                // With 100 percent failure, the second row's robot takes the second case but does
                // not report it as Completed.
                grid.Rows[1].Cells[ON_OFF].Value = true;
                Ui.WaitFor(() => standIn.Server.OpenAssignments("AddressChange") == 0, "the second case to be worked");
                grid.Rows[1].Cells[ON_OFF].Value = false;
                Ui.WaitFor(() => standIn.Requests("signoff Bad00").Any(), "the second robot to sign off");

                // A single registration shows that switching the row off and waiting for its case
                // does not make the robot register again.
                Assert.Single(standIn.Requests("register operator", "\"robotName\":\"Ok00\""));
                Assert.NotEmpty(standIn.Requests("commandstatus Ok00", "\"success\":\"true\""));
                Assert.NotEmpty(standIn.Requests("profile Ok00"));
                Assert.NotEmpty(standIn.Requests("heartbeat Ok00"));
                Assert.NotEmpty(standIn.Requests("GET api/v1/assignments/next Ok00"));
                Assert.NotEmpty(standIn.Requests("GET api/v1/cases/C-1 Ok00"));
                // A-1 is the first case's assignment; only the 0 percent row reports it as
                // Completed.
                Assert.Single(standIn.Requests("POST api/v1/assignments/A-1 Ok00", "\"caseResult\":\"Completed\""));
                Assert.Single(standIn.Requests("POST api/v1/assignments/A-2 Bad00"));
                // The failing robot posted a result for A-2, but never one with caseResult
                // Completed.
                Assert.Empty(standIn.Requests("POST api/v1/assignments/A-2 Bad00", "\"caseResult\":\"Completed\""));
            }
        });

        [Fact]
        public void AllOnStartsEveryReadyRowAndAllOffSignsThemOff() => Ui.Run(() =>
        {
            using (var standIn = new StandIn())
            {
                var form = standIn.Show(new MainForm());
                var grid = Grid(form);
                // Row 2 gets an empty prefix, so All On must skip it while it starts the rows
                // around it.
                Row(grid, 2, string.Empty);

                // Robot names for rows 0, 1 and 3 are built from whatever prefixes those rows
                // already carry; each row runs one robot, hence the "00" suffix.
                var robots = new[] { 0, 1, 3 }.Select(i => ((RobotSimulationInfo)grid.Rows[i].DataBoundItem).RobotNamePrefix + "00").ToList();

                Ui.Click(form, "btnAllOn");
                // A heartbeat from every expected robot shows that all three rows started.
                Ui.WaitFor(() => robots.All(r => standIn.Requests("heartbeat " + r).Any()), "three rows' robots");
                Ui.Click(form, "btnAllOff");
                Ui.WaitFor(() => robots.All(r => standIn.Requests("signoff " + r).Any()), "all robots to sign off");

                // Exactly three registrations, one per complete row; the skipped row registered
                // nothing.
                Assert.Equal(3, standIn.Requests("Torrovio-Robot-Register").Count);
                // The incomplete row's model was never switched on.
                Assert.False(((RobotSimulationInfo)grid.Rows[2].DataBoundItem).IsRunning);
            }
        });

        [Fact]
        public void RowsMissingARequiredFieldAreRefusedWithTheirMessage() => Ui.Run(() =>
        {
            // MessageBoxAnswer answers and records each message box, so refusals do not block the
            // test.
            using (var standIn = new StandIn())
            using (var answer = new MessageBoxAnswer())
            {
                var form = standIn.Show(new MainForm());
                var grid = Grid(form);
                // One incomplete row in each of the three grids: here an empty robot name prefix.
                var info = Row(grid, 0, string.Empty);
                grid.Rows[0].Cells[ON_OFF].Value = true;

                var queueGrid = Ui.Front<DataGridView>(form, "dataGridViewQueueManagement");
                ((QueueManagementInfo)queueGrid.Rows[1].DataBoundItem).QueueName = " ";
                queueGrid.Rows[1].Cells["isRunningDataGridViewCheckBoxColumnQueueMng"].Value = true;

                var serviceGrid = Ui.Front<DataGridView>(form, "dataGridViewRPA");
                ((RPAServiceInfo)serviceGrid.Rows[2].DataBoundItem).WorkBasket = string.Empty;
                serviceGrid.Rows[2].Cells["colOnOff"].Value = true;
                // Gives the refusal handlers time to run before the collected texts are checked.
                Ui.Pump(500);

                // Row numbers are one-based: index 0, 1 and 2 in their grids are reported as rows
                // 1, 2 and 3, one message per refused row.
                Assert.Equal(new[]
                {
                    "Please fill all required fields before starting simulation.\nRow Number: 1",
                    "Please fill all required fields before starting simulation.\nRow Number: 2",
                    "Please fill all required fields before starting simulation.\nRow Number: 3"
                }, answer.Texts);
                Assert.False(info.IsRunning);
                // No refused row sent any request to the server.
                Assert.Empty(standIn.Server.Requests);
            }
        });

        [Fact]
        public void NewAndIncompleteRowsSwitchedOnByMouseAreRefusedOnceAndTheNextRowStarts() => Ui.Run(() =>
        {
            using (var standIn = new StandIn())
            using (var answer = new MessageBoxAnswer())
            {
                var form = standIn.Show(new MainForm());
                var service = Ui.Front<DataGridView>(form, "dataGridViewRPA");
                var simulation = Grid(form);
                var queue = Ui.Front<DataGridView>(form, "dataGridViewQueueManagement");
                // In each grid, rows 0 and 1 are complete and row 2 is left incomplete.
                Row(service, 0, "Svc0");
                Row(service, 1, "Svc1");
                Row(service, 2, string.Empty);
                Row(simulation, 0, "Sim0");
                Row(simulation, 1, "Sim1");
                Row(simulation, 2, string.Empty);
                ((QueueManagementInfo)queue.Rows[2].DataBoundItem).QueueName = " ";
                // Each tuple holds a grid, its On/Off column, a column that locks while the row
                // runs, and request text followed by the texts that mark row 0 and row 1 as
                // started.
                var grids = new[]
                {
                    (service, "colOnOff", "colRobotCount", new[] { "rpaservice/register", "\"SVC0_", "\"SVC1_" }),
                    (simulation, ON_OFF, "robotCountDataGridViewTextBoxColumn", new[] { "robotics/v1/register operator", "\"Sim000\"", "\"Sim100\"" }),
                    (queue, "isRunningDataGridViewCheckBoxColumnQueueMng", "queueNameDataGridViewTextBoxColumn", new[] { "POST api/v1/cases operator", ADDRESS_CHANGE, "BP-BankerPro-Work-OpenAccount" }),
                };

                foreach (var (grid, onOff, locked, started) in grids)
                {
                    // Scrolled to the On/Off column first, as a person would.
                    Ui.Front<DataGridView>(form, grid.Name).CurrentCell = grid.Rows[0].Cells[onOff];
                    // The count includes the grid's new-row placeholder, so the placeholder sits
                    // at index rows - 1.
                    int rows = grid.Rows.Count;
                    Ui.Click(grid, 0, onOff);
                    Ui.WaitFor(() => standIn.Requests(started[0], started[1]).Any(), "the first row to start");
                    // Clicking On/Off in the placeholder commits it as a real row that lacks
                    // required fields, so it is refused and stays off.
                    Ui.Click(grid, grid.NewRowIndex, onOff);
                    Assert.True(grid.Rows[0].Cells[locked].ReadOnly);
                    Assert.False(grid.Rows[0].Cells[onOff].ReadOnly);
                    // Committing the placeholder adds one row; the former placeholder at rows - 1
                    // is now an ordinary row.
                    Assert.Equal(rows + 1, grid.Rows.Count);
                    Assert.False(grid.Rows[rows - 1].IsNewRow);
                    Assert.Equal(false, grid.Rows[rows - 1].Cells[onOff].Value);

                    // The incomplete row 2 is refused; row 1, clicked next, must still start.
                    Ui.Click(grid, 2, onOff);
                    Ui.Click(grid, 1, onOff);
                    Ui.WaitFor(() => standIn.Requests(started[0], started[2]).Any(), "the next row to start");
                    // Clicking the running rows again switches both off.
                    Ui.Click(grid, 0, onOff);
                    Ui.Click(grid, 1, onOff);
                    Assert.Equal(new object[] { false, false }, new[] { grid.Rows[0].Cells[onOff].Value, grid.Rows[1].Cells[onOff].Value });
                }
                // Two refusals per grid: first the committed placeholder, then row 2, reported as
                // row 3. The placeholder's number is its one-based index, rows, so 4, 5 and 6 show
                // that the three grids start with 3, 4 and 5 data rows.
                Assert.Equal(new[] { 4, 3, 5, 3, 6, 3 }.Select(row => "Please fill all required fields before starting simulation.\nRow Number: " + row), answer.Texts);
            }
        });

        [Fact]
        public void ARowTypedIntoTheNewRowStaysAsOneRowAndStarts() => Ui.Run(() =>
        {
            using (var standIn = new StandIn())
            {
                var form = standIn.Show(new MainForm());
                // Each tuple holds a grid, its On/Off column, the first column to type into, the
                // values for consecutive columns, and texts that together mark the typed row as
                // started. Example: in the simulation grid, robot count 2 and prefix Q1 give
                // robots Q100 and Q101, and the registration for Q101 shows that the count was
                // taken as typed.
                var grids = new[]
                {
                    ("dataGridViewSimulationDetail", ON_OFF, "robotCountDataGridViewTextBoxColumn", new[] { "2", "Q1", "Banking", "1", "2" }, new[] { "robotics/v1/register operator", "\"Q101\"" }),
                    ("dataGridViewRPA", "colOnOff", "colRobotNamePrefix", new[] { "Typed", "1", "Banking" }, new[] { "rpaservice/register", "\"TYPED00\"" }),
                    ("dataGridViewQueueManagement", "isRunningDataGridViewCheckBoxColumnQueueMng", "caseIdDataGridViewTextBoxColumn", new[] { ADDRESS_CHANGE, "AddressChange", "1", "2" }, new[] { "POST api/v1/cases operator", ADDRESS_CHANGE }),
                };

                foreach (var (name, onOff, first, values, started) in grids)
                {
                    var grid = Ui.Front<DataGridView>(form, name);
                    int rows = grid.Rows.Count;
                    // Typing begins in the placeholder row at the first column; each value lands
                    // in the next column.
                    Ui.Click(grid, grid.NewRowIndex, first);
                    foreach (string value in values)
                    {
                        Ui.Type(grid, value);
                    }

                    // The typed values form exactly one new row at rows - 1, followed by a fresh
                    // placeholder.
                    Assert.Equal(rows + 1, grid.Rows.Count);
                    Assert.True(grid.Rows[rows].IsNewRow);
                    var row = grid.Rows[rows - 1];
                    // FormattedValue is compared so the check matches what the cell shows for
                    // numeric columns too.
                    Assert.Equal(values, values.Select((value, i) => row.Cells[grid.Columns[first].Index + i].FormattedValue));
                    row.Cells[onOff].Value = true;
                    // Requests is given the whole array, so a match needs a request that contains
                    // every text.
                    Ui.WaitFor(() => standIn.Requests(started).Any(), "the typed row to start");
                    row.Cells[onOff].Value = false;
                }
            }
        });

        [Fact]
        public void ApplicationStatusOffStopsEveryRobotOfTheRowPolling() => Ui.Run(() =>
        {
            using (var standIn = new StandIn())
            {
                var form = standIn.Show(new MainForm());
                var grid = Grid(form);
                Row(grid, 0, "App", robotCount: 3);
                grid.Rows[0].Cells[ON_OFF].Value = true;
                // All three robots must be polling before the application status is turned off.
                Ui.WaitFor(() => new[] { "App00", "App01", "App02" }.All(r => standIn.Requests("assignments/next " + r).Any()), "all robots polling");

                // Clearing the ready-for-work cell turns the row's application status off.
                grid.Rows[0].Cells["isReadyForWorkDataGridViewCheckBoxColumn"].Value = false;
                // Polls already under way may still finish, so the count is taken only after this
                // wait.
                Ui.Pump(1500);
                int polls = standIn.Requests("assignments/next App").Count;
                Ui.Pump(3000);

                // No robot polls again during the following three seconds.
                Assert.Equal(polls, standIn.Requests("assignments/next App").Count);
                Assert.NotEmpty(standIn.Requests("heartbeat App02", "\"applicationStatus\":false"));
                grid.Rows[0].Cells[ON_OFF].Value = false;
                // "signoff App" matches every robot of the row, so a count of three means each one
                // signed off.
                Ui.WaitFor(() => standIn.Requests("signoff App").Count == 3, "the robots to sign off");
            }
        });

        [Fact]
        public void HeartbeatCommandsStopProfileAndChangePackage() => Ui.Run(() =>
        {
            using (var standIn = new StandIn())
            {
                var form = standIn.Show(new MainForm());
                var grid = Grid(form);
                // Four robots, each given a different command before the row starts: stop,
                // stop_now, profile, and a package change.
                var info = Row(grid, 0, "Cmd", robotCount: 4);
                info.SwitchingTime = 1;
                info.StartupPackage = "PkgA!1";
                standIn.Server.SetRobotCommand("Cmd00", "stop");
                standIn.Server.SetRobotCommand("Cmd01", "stop_now");
                standIn.Server.SetRobotCommand("Cmd02", "profile");
                standIn.Server.SetRobotPackage("Cmd03", "PkgB!2", null);
                grid.Rows[0].Cells[ON_OFF].Value = true;

                Ui.WaitFor(() => standIn.Requests("signoff Cmd00").Any() && standIn.Requests("signoff Cmd01").Any(), "the stopped robots to sign off");
                // The spaces around each name keep a match to requests that carry the robot name
                // as its own word; the count is taken once both stopped robots have signed off.
                int stoppedRequests = standIn.Requests(" Cmd00 ").Count + standIn.Requests(" Cmd01 ").Count;
                // A package change makes Cmd03 sign off and register a second time with the new
                // package.
                Ui.WaitFor(() => standIn.Requests("register operator", "Cmd03").Count == 2, "the package change to register again");
                Ui.WaitFor(() => standIn.Requests("heartbeat Cmd03", "\"packageId\":\"PkgB!2\"").Any(), "the new package in the heartbeat");
                // Gives time for any further request from the stopped robots to appear.
                Ui.Pump(2000);

                Assert.NotEmpty(standIn.Requests("commandstatus Cmd00", "\"code\":\"stop\""));
                // stop_now is acknowledged with code "stop" as well.
                Assert.NotEmpty(standIn.Requests("commandstatus Cmd01", "\"code\":\"stop\""));
                // After signing off, the stopped robots send no further requests.
                Assert.Equal(stoppedRequests, standIn.Requests(" Cmd00 ").Count + standIn.Requests(" Cmd01 ").Count);
                // The profile command makes Cmd02 fetch its profile again, beyond the fetch at
                // start.
                Assert.True(standIn.Requests("profile Cmd02").Count >= 2);
                Assert.Single(standIn.Requests("signoff Cmd03"));
                // Only the package change caused a sign-off while the row stayed on; the profile
                // command did not.
                Assert.Empty(standIn.Requests("signoff Cmd02"));

                grid.Rows[0].Cells[ON_OFF].Value = false;
                // Switching off signs off Cmd02 for the first time and Cmd03 for the second.
                Ui.WaitFor(() => standIn.Requests("signoff Cmd02").Any() && standIn.Requests("signoff Cmd03").Count == 2, "the others to sign off");
            }
        });

        [Fact]
        public void AProfileCommandDuringACaseLetsTheCaseBeReported() => Ui.Run(() =>
        {
            using (var standIn = new StandIn())
            {
                var form = standIn.Show(new MainForm());
                var grid = Grid(form);
                var info = Row(grid, 0, "Busy");
                // Setting both bounds to 5 keeps the case in progress while the profile command
                // arrives.
                info.ProcTimeMin = info.ProcTimeMax = 5;
                form.QueueManager.AddCaseToQueue(ADDRESS_CHANGE, 1);
                grid.Rows[0].Cells[ON_OFF].Value = true;
                Ui.WaitFor(() => standIn.Requests("GET api/v1/cases/C-1 Busy00").Any(), "the case to start");

                standIn.Server.SetRobotCommand("Busy00", "profile");
                // Two profile requests: the one at start and the one the command caused.
                Ui.WaitFor(() => standIn.Requests("profile Busy00").Count == 2, "the profile command");
                // The case in progress is still reported after the profile reload.
                Ui.WaitFor(() => standIn.Requests("POST api/v1/assignments/A-1 Busy00").Any(), "the case to be reported", seconds: 10);
                grid.Rows[0].Cells[ON_OFF].Value = false;
                Ui.WaitFor(() => standIn.Requests("signoff Busy00").Any(), "the robot to sign off");
            }
        });

        [Fact]
        public void SwitchingOffWhileARobotHoldsAStopSignsOffEveryRobot() => Ui.Run(() =>
        {
            using (var standIn = new StandIn())
            {
                var form = standIn.Show(new MainForm());
                var grid = Grid(form);
                // A SwitchingTime of 30 keeps the stopped robot holding for longer than the test
                // runs.
                Row(grid, 0, "Hold", robotCount: 2).SwitchingTime = 30;
                grid.Rows[0].Cells[ON_OFF].Value = true;
                Ui.WaitFor(() => standIn.Requests("heartbeat Hold01").Any(), "both robots' heartbeats");

                int heartbeats = standIn.Requests("heartbeat Hold00").Count;
                standIn.Server.SetRobotCommand("Hold00", "stop");
                // Two more heartbeats from Hold00 show that the stop arrived and the robot is
                // still alive while holding.
                Ui.WaitFor(() => standIn.Requests("heartbeat Hold00").Count > heartbeats + 1, "the stop to reach the robot");
                grid.Rows[0].Cells[ON_OFF].Value = false;

                // Switching off signs off the holding robot as well as the running one.
                Ui.WaitFor(() => standIn.Requests("signoff Hold00").Any() && standIn.Requests("signoff Hold01").Any(), "both robots to sign off");
                Assert.NotEmpty(standIn.Requests("commandstatus Hold00", "\"code\":\"stop\""));
            }
        });

        [Fact]
        public void AServerErrorForNoWorkHoldsUpNoOtherRobot() => Ui.Run(() =>
        {
            // A 4-second polling interval, with every no-work poll answered by HTTP 500.
            using (var standIn = new StandIn(pollingSeconds: 4))
            {
                standIn.Server.NoWorkStatus = 500;
                var form = standIn.Show(new MainForm());
                var grid = Grid(form);
                Row(grid, 0, "Err", robotCount: 2);
                grid.Rows[0].Cells[ON_OFF].Value = true;
                Ui.WaitFor(() => standIn.Requests("assignments/next Err01").Any(), "the second robot's poll");

                // "heartbeat Err0" counts the heartbeats of both Err00 and Err01 together.
                int heartbeats = standIn.Requests("heartbeat Err0").Count;
                Ui.Pump(4000);

                // At least four heartbeats in four seconds across both robots show that the
                // failing polls hold up neither robot's heartbeats.
                Assert.True(standIn.Requests("heartbeat Err0").Count - heartbeats >= 4, "heartbeats while the polls wait");
                grid.Rows[0].Cells[ON_OFF].Value = false;
            }
        });

        [Fact]
        public void FailedEndpointRetrievalLogsTheResponseBody() => Ui.Run(() =>
        {
            using (var standIn = new StandIn())
            {
                var messages = new List<string>();
                var form = standIn.Show(new MainForm());
                // The handler may run on robot threads, so the list is locked both here and where
                // it is read.
                form.RobotSimulator.MessageGenerated += (message, type) => { lock (messages) messages.Add(type + " " + message); };
                // A wrong robot password makes the endpoint retrieval fail.
                Ui.Find<TextBox>(form, "textBoxRobotPassword").Text = "wrong";
                var grid = Grid(form);
                Row(grid, 0, "Denied");
                grid.Rows[0].Cells[ON_OFF].Value = true;

                Ui.WaitFor(() => { lock (messages) return messages.Any(m => m.StartsWith("GetEndpoints") && m.Contains("FAILED")); }, "the failed endpoint retrieval");
                grid.Rows[0].Cells[ON_OFF].Value = false;
                // Lets the robot finish stopping before the logged message is inspected.
                Ui.Pump(1500);

                string failure;
                lock (messages) failure = messages.First(m => m.StartsWith("GetEndpoints") && m.Contains("FAILED"));
                // The log keeps the server's response body text rather than a System.Net.Http
                // exception message.
                Assert.Contains("Unknown operator or wrong password", failure);
                Assert.DoesNotContain("System.Net.Http", failure);
            }
        });
    }
}
