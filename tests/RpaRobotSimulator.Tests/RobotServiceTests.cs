/*
 * Runs the Robot Service tab against a StandIn server. Switching a row's colOnOff cell registers
 * an RPA service operator, fetches its profile, sends heartbeats and runs the robots the server
 * starts; each robot registers, polls for assignments and signs off when stopped. The tests check
 * this through the request strings StandIn records, the bound RPAServiceInfo, the robot count
 * cell's tooltip and read-only flag, and the messages RpaServiceSimulator raises. Messages must be
 * called before a row is switched on to catch every message.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace RpaRobotSimulator.Tests
{
    /// <summary>
    /// The Robot Service tab of the main window against the server stand-in.
    /// </summary>
    public class RobotServiceTests
    {
        /// <summary>
        /// Name of the On/Off check box column in the service grid. Setting its cell Value starts
        /// or stops the row.
        /// </summary>
        private const string ON_OFF = "colOnOff";

        /// <summary>
        /// Prepares row 0 through RobotSimulationTests.Row and returns it cast to RPAServiceInfo.
        /// Names follow from the prefix: robots are the upper-cased prefix plus 00, 01, …, and the
        /// service operator is the upper-cased prefix plus _RPASERVICEOPERATOR. For example, Cmd
        /// with 4 robots gives CMD00 to CMD03.
        /// </summary>
        private static RPAServiceInfo Row(DataGridView grid, string prefix, int robotCount = 1)
        {
            return (RPAServiceInfo)RobotSimulationTests.Row(grid, 0, prefix, robotCount);
        }

        private static DataGridView Grid(MainForm form)
        {
            return Ui.Front<DataGridView>(form, "dataGridViewRPA");
        }

        /// <summary>
        /// The tooltip lists each robot as "name: state", separated by a comma and a space, e.g.
        /// "CMD00: Running, CMD01: Stopped". The tests watch it for robot states.
        /// </summary>
        private static string RobotsToolTip(DataGridView grid)
        {
            return grid.Rows[0].Cells["colRobotCount"].ToolTipText;
        }

        /// <summary>
        /// Subscribes to MessageGenerated and stores each message as type, a space, then the
        /// message text. The handler can run on other threads, so the handler and every reader lock
        /// the list. Only messages raised after this call are caught.
        /// </summary>
        private static List<string> Messages(MainForm form)
        {
            var messages = new List<string>();
            form.RpaServiceSimulator.MessageGenerated += (message, type) => { lock (messages) messages.Add(type + " " + message); };
            return messages;
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void RowSwitchedOnRunsTheRobotsTheServerStartsUntilSwitchedOff(bool synchronous) => Ui.Run(() =>
        {
            using (var standIn = new StandIn())
            {
                var form = standIn.Show(new MainForm());
                var messages = Messages(form);
                // The test runs once with the synchronous check box on and once with it off, so
                // both modes must produce the same traffic.
                Ui.Find<CheckBox>(form, "cbSynchronousProcess").Checked = synchronous;
                var grid = Grid(form);
                string prefix = synchronous ? "Sync" : "Async";
                string robot = prefix.ToUpperInvariant() + "00";
                string service = prefix.ToUpperInvariant() + "_RPASERVICEOPERATOR";
                var info = Row(grid, prefix);
                // One ADDRESS_CHANGE case is queued so the started robot has an assignment, A-1,
                // to work.
                form.QueueManager.AddCaseToQueue(RobotSimulationTests.ADDRESS_CHANGE, 1);

                // While the row is On, its robot count cell is read-only, but its On/Off cell
                // stays editable so the row can be switched off.
                grid.Rows[0].Cells[ON_OFF].Value = true;
                Assert.True(grid.Rows[0].Cells["colRobotCount"].ReadOnly);
                Assert.False(grid.Rows[0].Cells[ON_OFF].ReadOnly);
                Ui.WaitFor(() => standIn.Server.OpenAssignments("AddressChange") == 0, "the started robot to work the case");
                Ui.WaitFor(() => RobotsToolTip(grid) == robot + ": Running", "the robot shown running");

                // The service registers once, with both the service operator id and the robot id.
                // It must then have fetched its profile, sent heartbeats and reported the start
                // command as delivered.
                Assert.Single(standIn.Requests("POST PRRestService/robotics/v1/rpaservice/register operator", "\"service_operator_id\":\"" + service + "\"", "\"robot_id\":\"" + robot + "\""));
                Assert.NotEmpty(standIn.Requests("GET PRRestService/robotics/v1/rpaservice/profile " + service));
                Assert.NotEmpty(standIn.Requests("POST PRRestService/robotics/v1/rpaservice/heartbeat " + service));
                Assert.NotEmpty(standIn.Requests("rpaservice/commandstatus " + service, "\"command\":\"start\"", "\"status\":\"delivered\""));
                Assert.Single(standIn.Requests("register operator", "\"robotName\":\"" + robot + "\""));
                Assert.Single(standIn.Requests("POST api/v1/assignments/A-1 " + robot, "\"caseResult\":\"Completed\""));
                // After the profile fetch, HeartbeatInterval is 1 in both the bound object and the
                // grid cell.
                Assert.Equal(1, info.HeartbeatInterval);
                Assert.Equal("1", grid.Rows[0].Cells["colHeartbeatInterval"].FormattedValue);
                // Logged messages must show the password as eight asterisks and must never contain
                // the session password.
                lock (messages)
                {
                    Assert.Contains(messages, m => m.Contains("\"password\":\"********\""));
                    Assert.DoesNotContain(messages, m => m.Contains(info.SessionPassword));
                }

                // Switching off signs the robot off. The heartbeat count is taken at that point
                // and must be unchanged after Ui.Pump(2500). The row ends Stopped, with no robots
                // and an editable robot count.
                grid.Rows[0].Cells[ON_OFF].Value = false;
                Ui.WaitFor(() => standIn.Requests("signoff " + robot).Any(), "the robot to sign off");
                int heartbeats = standIn.Requests("rpaservice/heartbeat " + service).Count;
                Ui.Pump(2500);

                Assert.Equal(heartbeats, standIn.Requests("rpaservice/heartbeat " + service).Count);
                Assert.Equal(RPAServiceState.Stopped, info.ServiceState);
                Assert.Empty(info.Robots);
                Assert.False(grid.Rows[0].Cells["colRobotCount"].ReadOnly);
            }
        });

        [Fact]
        public void AllOnStartsTheServicesNotRunningAndAllOffStopsThem() => Ui.Run(() =>
        {
            using (var standIn = new StandIn())
            {
                var form = standIn.Show(new MainForm());
                var grid = Grid(form);
                var infos = grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => (RPAServiceInfo)r.DataBoundItem).ToList();
                var robots = infos.Select(i => i.RobotNamePrefix.ToUpperInvariant() + "00").ToList();
                // Row 0 is switched on first, so All On meets one service that is already running.
                grid.Rows[0].Cells[ON_OFF].Value = true;
                Ui.WaitFor(() => standIn.Requests("heartbeat " + robots[0]).Any(), "the first service's robot");

                // All On must start the remaining services, so every service's robot sends a
                // heartbeat.
                Ui.Click(form, "allOnRPAService");
                Ui.WaitFor(() => robots.All(r => standIn.Requests("heartbeat " + r).Any()), "every service's robot");
                // The service that was already On keeps its heartbeats going, from one registration.
                int heartbeats = standIn.Requests("rpaservice/heartbeat " + infos[0].RPAServiceName).Count;
                Ui.Pump(2500);
                Assert.True(standIn.Requests("rpaservice/heartbeat " + infos[0].RPAServiceName).Count > heartbeats);
                // Row 0 still has its one robot and one service registration, so All On did not
                // start it a second time.
                Assert.Equal(new[] { robots[0] }, infos[0].Robots.Select(r => r.Name));
                Assert.Single(standIn.Requests("rpaservice/register", infos[0].RPAServiceName));
                Ui.Click(form, "allOffRPAService");
                Ui.WaitFor(() => robots.All(r => standIn.Requests("signoff " + r).Any()), "every robot to sign off");

                // Each service registered once, so the total of 3 matches the three service rows.
                Assert.Equal(3, standIn.Requests("rpaservice/register").Count);
                Assert.All(infos, info => Assert.False(info.IsRunning));
            }
        });

        [Fact]
        public void StopSignsTheRobotOffWhileKillAndStopNowDropIt() => Ui.Run(() =>
        {
            using (var standIn = new StandIn())
            {
                var form = standIn.Show(new MainForm());
                var grid = Grid(form);
                // Four robots, CMD00 to CMD03, one for each command case below.
                var info = Row(grid, "Cmd", robotCount: 4);
                grid.Rows[0].Cells[ON_OFF].Value = true;
                Ui.WaitFor(() => RobotsToolTip(grid) == "CMD00: Running, CMD01: Running, CMD02: Running, CMD03: Running", "the robots running");
                // A robot is listed as running once started, and has an account to sign off once registered.
                Ui.WaitFor(() => info.Robots.All(form.RobotSimulator.IsRobotRunning), "the robots registered");

                // The first robot of the answer comes without a command; the others' still apply.
                standIn.Server.SetServiceRobotCommand("CMD00", null);
                standIn.Server.SetServiceRobotCommand("CMD01", "stop");
                standIn.Server.SetServiceRobotCommand("CMD02", "kill");
                standIn.Server.SetServiceRobotCommand("CMD03", "stop_now");
                Ui.WaitFor(() => RobotsToolTip(grid) == "CMD00: Running, CMD01: Stopped, CMD02: Stopped, CMD03: Stopped", "the robots stopped");

                // Only stop sends a signoff; kill and stop_now stop the robot without one. CMD00
                // got no command and never signs off.
                Assert.Single(standIn.Requests("signoff CMD01"));
                Assert.Empty(standIn.Requests("signoff CMD00"));
                Assert.Empty(standIn.Requests("signoff CMD02"));
                Assert.Empty(standIn.Requests("signoff CMD03"));
                grid.Rows[0].Cells[ON_OFF].Value = false;
                Ui.Pump(500);
            }
        });

        [Fact]
        public void EachServiceKeepsTheHeartbeatIntervalOfItsOwnProfile() => Ui.Run(() =>
        {
            using (var standIn = new StandIn())
            {
                var form = standIn.Show(new MainForm());
                var grid = Grid(form);
                var slow = (RPAServiceInfo)RobotSimulationTests.Row(grid, 0, "Slow");
                var fast = (RPAServiceInfo)RobotSimulationTests.Row(grid, 1, "Fast");
                grid.Rows[0].Cells[ON_OFF].Value = true;
                grid.Rows[1].Cells[ON_OFF].Value = true;
                Ui.WaitFor(() => standIn.Requests("rpaservice/heartbeat SLOW_").Any() && standIn.Requests("rpaservice/heartbeat FAST_").Any(), "both services' heartbeats");

                // Only SLOW gets a pending profile, with interval 30. A second profile fetch from
                // SLOW shows it picked this up.
                standIn.Server.SetServiceProfilePending("SLOW_RPASERVICEOPERATOR", 30);
                Ui.WaitFor(() => standIn.Requests("rpaservice/profile SLOW_").Count == 2, "the slow service's new profile");
                Ui.Pump(500);
                // FAST's heartbeats are counted from here. At least 2 more must follow, showing
                // FAST kept its interval of 1 rather than taking SLOW's 30; the final intervals
                // must be 30 and 1.
                int heartbeats = standIn.Requests("rpaservice/heartbeat FAST_").Count;
                Ui.Pump(3000);

                Assert.True(standIn.Requests("rpaservice/heartbeat FAST_").Count - heartbeats >= 2, "the fast service's heartbeats");
                Assert.Equal(new[] { 30, 1 }, new[] { slow.HeartbeatInterval, fast.HeartbeatInterval });
                grid.Rows[0].Cells[ON_OFF].Value = false;
                grid.Rows[1].Cells[ON_OFF].Value = false;
            }
        });

        [Fact]
        public void ShutdownSignsOffTheRobotsTheServerStartedAndEndsTheirLoop() => Ui.Run(() =>
        {
            using (var standIn = new StandIn())
            {
                var form = standIn.Show(new MainForm());
                var grid = Grid(form);
                Row(grid, "Down");
                grid.Rows[0].Cells[ON_OFF].Value = true;
                Ui.WaitFor(() => standIn.Requests("heartbeat DOWN00").Any(), "the robot's heartbeat");

                // Shutdown is called on the robot simulator, not through the row's switch. It must
                // still sign DOWN00 off and end the thread held in the private mRPARobotWorker
                // field.
                form.RobotSimulator.Shutdown();
                Ui.WaitFor(() => standIn.Requests("signoff DOWN00").Any(), "the robot to sign off");
                Ui.WaitFor(() => !Ui.Field<Thread>(form.RobotSimulator, "mRPARobotWorker").IsAlive, "the robots' loop to end");
                grid.Rows[0].Cells[ON_OFF].Value = false;
            }
        });

        [Fact]
        public void ApplicationStatusOfTheRowReachesItsRobots() => Ui.Run(() =>
        {
            using (var standIn = new StandIn())
            {
                var form = standIn.Show(new MainForm());
                var grid = Grid(form);
                Row(grid, "App", robotCount: 2);
                grid.Rows[0].Cells[ON_OFF].Value = true;
                Ui.WaitFor(() => standIn.Requests("assignments/next APP00").Any() && standIn.Requests("assignments/next APP01").Any(), "both robots polling");

                // Clearing colApplicationStatus must stop both robots from polling assignments.
                // The poll count taken after Ui.Pump(1500) must not grow during Ui.Pump(3000).
                grid.Rows[0].Cells["colApplicationStatus"].Value = false;
                Ui.Pump(1500);
                int polls = standIn.Requests("assignments/next APP").Count;
                Ui.Pump(3000);

                Assert.Equal(polls, standIn.Requests("assignments/next APP").Count);
                grid.Rows[0].Cells[ON_OFF].Value = false;
                // Both robots must still sign off when the row is switched off while the status is
                // false.
                Ui.WaitFor(() => standIn.Requests("signoff APP").Count == 2, "the robots to sign off");
            }
        });

        [Fact]
        public void StoppingDuringRegistrationIsLoggedUnderRegistration() => Ui.Run(() =>
        {
            using (var standIn = new StandIn())
            {
                var form = standIn.Show(new MainForm());
                var messages = Messages(form);
                var grid = Grid(form);
                var info = Row(grid, "Denied");
                // The test operator's name with a wrong password makes the service registration
                // fail.
                info.RegOpUsername = StandIn.OPERATOR;
                info.RegOpPassword = "wrong";

                grid.Rows[0].Cells[ON_OFF].Value = true;
                Ui.WaitFor(() => { lock (messages) return messages.Any(m => m.Contains("Registration Failed on POST")); }, "the refused registration");
                grid.Rows[0].Cells[ON_OFF].Value = false;

                // The stop is logged with the Registration type, because the service never got
                // past registering. It sent no heartbeats, and its robot count is editable again.
                lock (messages)
                {
                    Assert.Contains(messages, m => m.StartsWith("Registration ") && m.Contains("DENIED_RPASERVICEOPERATOR -- Stopped"));
                }
                Assert.False(grid.Rows[0].Cells["colRobotCount"].ReadOnly);
                Assert.Empty(standIn.Requests("rpaservice/heartbeat"));
            }
        });

        [Fact]
        public void EndpointsAreRetrievedOnceOrFallBackToTheConfiguredPaths() => Ui.Run(() =>
        {
            foreach (bool endpointDetails in new[] { true, false })
            {
                // StandIn is built once with endpoint details and once without, and the robots
                // must reach their heartbeats either way.
                using (var standIn = new StandIn(endpointDetails))
                {
                    var form = standIn.Show(new MainForm());
                    var grid = Grid(form);
                    Row(grid, "Ends", robotCount: 2);
                    grid.Rows[0].Cells[ON_OFF].Value = true;
                    // The substrings "eartbeat" and "ignoff" match both heartbeat and Heartbeat,
                    // and both signoff and Signoff.
                    Ui.WaitFor(() => standIn.Requests(" ENDS00 ", "eartbeat").Any() && standIn.Requests(" ENDS01 ", "eartbeat").Any(), "both robots' heartbeats");
                    grid.Rows[0].Cells[ON_OFF].Value = false;
                    Ui.WaitFor(() => standIn.Requests(" ENDS0", "ignoff").Count == 2, "the robots to sign off");

                    if (endpointDetails)
                    {
                        // With details, RM/details is requested once, and both robots register on
                        // the PRRestService robotics route.
                        Assert.Single(standIn.Requests("RM/details"));
                        Assert.Equal(2, standIn.Requests("POST PRRestService/robotics/v1/register operator").Count);
                    }
                    else
                    {
                        // Without details, RM/details is requested 3 times for a service with 2
                        // robots. Each robot registers through a case post carrying
                        // Torrovio-Robot-Register, while the service still registers on its own
                        // route.
                        Assert.Equal(3, standIn.Requests("RM/details").Count);
                        Assert.Equal(2, standIn.Requests("POST api/v1/cases operator", "Torrovio-Robot-Register").Count);
                        Assert.Single(standIn.Requests("POST PRRestService/robotics/v1/rpaservice/register operator"));
                    }
                }
            }
        });

        [Fact]
        public void KerberosModeUsesTheSsoRoutesAndNamesTheOperatorWithoutAPassword() => Ui.Run(() =>
        {
            using (var standIn = new StandIn())
            {
                var form = standIn.Show(new MainForm());
                // In Kerberos mode, every request must be tagged [kerberos] and use the
                // roboticsSSO routes. The robot's registration is recorded with an empty operator
                // part, which gives the two spaces before [kerberos].
                Ui.Find<RadioButton>(form, "radioKerberos").Checked = true;
                var grid = Grid(form);
                Row(grid, "Sso");
                grid.Rows[0].Cells[ON_OFF].Value = true;
                Ui.WaitFor(() => standIn.Requests("heartbeat SSO00 [kerberos]").Any(), "the robot's heartbeat");
                grid.Rows[0].Cells[ON_OFF].Value = false;
                Ui.WaitFor(() => standIn.Requests("signoff SSO00").Any(), "the robot to sign off");

                Assert.Single(standIn.Requests("GET api/roboticsSSO/v1/RM/details operator [kerberos]"));
                Assert.Single(standIn.Requests("POST PRRestService/roboticsSSO/v1/rpaservice/register operator [kerberos]"));
                Assert.NotEmpty(standIn.Requests("POST PRRestService/roboticsSSO/v1/rpaservice/heartbeat SSO_RPASERVICEOPERATOR [kerberos]"));
                Assert.Single(standIn.Requests("POST PRRestService/roboticsSSO/v1/register  [kerberos]", "SSO00"));
                Assert.DoesNotContain(standIn.Server.Requests, r => !r.Contains("[kerberos]"));
            }
        });
    }
}
