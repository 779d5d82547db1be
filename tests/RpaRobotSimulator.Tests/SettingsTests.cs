/*
 * Checks how Settings builds endpoint paths from the chosen versions and authentication mode, how
 * the Settings tab saves and reloads settings.json, and how the proxy dialog writes
 * Settings.Proxy. Because Settings is static and shared by every test, each test that changes it
 * puts back what it changed, and the save test restores the settings file in a finally block.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace RpaRobotSimulator.Tests
{
    /// <summary>
    /// The settings file, the endpoint paths and the Settings tab of the main window.
    /// </summary>
    public class SettingsTests
    {
        /// <summary>
        /// settings.json sits beside the assembly that contains Settings, the file the save test
        /// overwrites and then restores.
        /// </summary>
        private static readonly string SettingsFilePath = Path.Combine(Path.GetDirectoryName(typeof(Settings).Assembly.Location), "settings.json");

        [Fact]
        public void EndpointPathsFollowTheVersionsAndTheAuthenticationMode()
        {
            // Runs without a window: only Settings' static values and SetEndpoints are exercised.
            Settings.AuthenticationMode = ServerAuthMode.Basic;
            // With every version at "1", registration, heartbeat, sign-off and profile all use the
            // case API path.
            Settings.EndpointVersionRegistration = Settings.EndpointVersionHeartbeat = Settings.EndpointVersionSignoff = Settings.EndpointVersionProfile = "1";
            Settings.SetEndpoints();
            Assert.Equal(new[] { "api/v1/cases", "api/v1/cases", "api/v1/cases", "api/v1/cases" },
                new[] { Settings.EndpointRegistration, Settings.EndpointHeartbeat, Settings.EndpointSignoff, Settings.EndpointRobotProfile });

            // Versions 5 and 6 move these calls to the robotics v1 paths under Basic
            // authentication.
            Settings.EndpointVersionRegistration = Settings.EndpointVersionHeartbeat = Settings.EndpointVersionSignoff = "5";
            Settings.EndpointVersionProfile = "6";
            Settings.SetEndpoints();
            Assert.Equal(new[] { "PRRestService/robotics/v1/register", "PRRestService/robotics/v1/heartbeat", "PRRestService/robotics/v1/signoff", "PRRestService/robotics/v1/profile", "PRRestService/robotics/v1/rpaservice/heartbeat" },
                new[] { Settings.EndpointRegistration, Settings.EndpointHeartbeat, Settings.EndpointSignoff, Settings.EndpointRobotProfile, Settings.EndpointRpaHeartbeat });

            // A cached endpoint replaces a path by its name; a name Settings does not know leaves
            // every path unchanged.
            Settings.LoadEndpointCache(new[] { new Endpoint { Name = "Heartbeat", Path = "cached/heartbeat" }, new Endpoint { Name = "Unknown", Path = "x" } });
            Assert.True(Settings.IsEndpointCacheLoaded);
            Assert.Equal("cached/heartbeat", Settings.EndpointHeartbeat);
            Assert.Equal("PRRestService/robotics/v1/signoff", Settings.EndpointSignoff);

            // Calling SetEndpoints again clears the cache and, under Kerberos, switches to the
            // roboticsSSO paths; getting next work stays on the assignments API.
            Settings.AuthenticationMode = ServerAuthMode.Kerberos;
            Settings.SetEndpoints();
            Assert.False(Settings.IsEndpointCacheLoaded);
            Assert.Equal(new[] { "PRRestService/roboticsSSO/v1/heartbeat", "PRRestService/roboticsSSO/v1/commandstatus", "PRRestService/roboticsSSO/v1/rpaservice/register", "api/v1/assignments/next" },
                new[] { Settings.EndpointHeartbeat, Settings.EndpointCommandStatus, Settings.EndpointRpaRegistration, Settings.EndpointGetNextWork });
            // Puts Basic back so later tests see the default mode.
            Settings.AuthenticationMode = ServerAuthMode.Basic;
        }

        [Fact]
        public void SaveSettingsWritesTheFileThatTheNextStartShows() => Ui.Run(() =>
        {
            // The file's text is kept so the finally block can restore it even if an assertion
            // fails.
            string shipped = File.ReadAllText(SettingsFilePath);
            try
            {
                using (var standIn = new StandIn())
                using (var answer = new MessageBoxAnswer())
                {
                    var form = standIn.Show(new MainForm());
                    Ui.Find<TextBox>(form, "textBoxUrlRpaService").Text = "http://127.0.0.1:9/rpa";
                    Ui.Find<TextBox>(form, "textBoxQueueUsername").Text = "queue";
                    Ui.Find<RadioButton>(form, "rbHeartbeatV5").Checked = true;
                    Ui.Find<RadioButton>(form, "rbSignoffV1").Checked = true;
                    Ui.Find<RadioButton>(form, "rbProfileV6").Checked = true;
                    Ui.Find<RadioButton>(form, "radioKerberos").Checked = true;
                    Ui.Click(form, "btnSaveSettings");
                    Ui.WaitFor(() => answer.Texts.Contains("Settings saved successfully."), "the saved message");

                    // Rerunning Settings' static constructor reloads the saved file, as the next
                    // start of the program would.
                    typeof(Settings).TypeInitializer.Invoke(null, null);
                    var next = standIn.Show(new MainForm());
                    Assert.Equal(Settings.RobotManagerUrl, Ui.Find<TextBox>(next, "textBoxUrl").Text);
                    Assert.Equal("http://127.0.0.1:9/rpa", Ui.Find<TextBox>(next, "textBoxUrlRpaService").Text);
                    Assert.Equal("queue", Ui.Find<TextBox>(next, "textBoxQueueUsername").Text);
                    // rbRegistrationV1 was not clicked, so its registration version 1 comes back
                    // from the file unchanged.
                    Assert.True(new[] { "rbRegistrationV1", "rbHeartbeatV5", "rbSignoffV1", "rbProfileV6", "radioKerberos" }.All(r => Ui.Find<RadioButton>(next, r).Checked));
                    // Heartbeat version 5 with Kerberos gives the SSO path; sign-off version 1
                    // gives the case API path.
                    Assert.Equal("PRRestService/roboticsSSO/v1/heartbeat", Settings.EndpointHeartbeat);
                    Assert.Equal("api/v1/cases", Settings.EndpointSignoff);
                }
            }
            finally
            {
                File.WriteAllText(SettingsFilePath, shipped);
            }
        });

        [Fact]
        public void VersionChoicesChangeThePathsAndBodiesTheRobotsSend() => Ui.Run(() =>
        {
            // Runs with endpointDetails off, and the paths below are checked against the version
            // choices made on the Settings tab.
            using (var standIn = new StandIn(endpointDetails: false))
            {
                var form = standIn.Show(new MainForm());
                foreach (string choice in new[] { "rbRegistrationV5", "rbHeartbeatV5", "rbSignoffV5", "rbProfileV6" })
                {
                    Ui.Find<RadioButton>(form, choice).Checked = true;
                }
                var grid = Ui.Front<DataGridView>(form, "dataGridViewSimulationDetail");
                RobotSimulationTests.Row(grid, 0, "Five");
                grid.Rows[0].Cells["isRunningDataGridViewCheckBoxColumn"].Value = true;
                Ui.WaitFor(() => standIn.Requests("heartbeat Five00").Any(), "the robot's heartbeat");
                grid.Rows[0].Cells["isRunningDataGridViewCheckBoxColumn"].Value = false;
                Ui.WaitFor(() => standIn.Requests("signoff Five00").Any(), "the robot to sign off");

                // Registration version 5 sends the robot name as RequestedOperatorID along with a
                // Workgroup field.
                Assert.Single(standIn.Requests("POST PRRestService/robotics/v1/register operator", "\"RequestedOperatorID\":\"Five00\"", "\"Workgroup\":"));
                Assert.NotEmpty(standIn.Requests("GET PRRestService/robotics/v1/profile Five00"));
                Assert.NotEmpty(standIn.Requests("POST PRRestService/robotics/v1/heartbeat Five00"));
                Assert.NotEmpty(standIn.Requests("POST PRRestService/robotics/v1/signoff Five00"));
                // With these versions, Five00 sends nothing to the case API.
                Assert.Empty(standIn.Requests("api/v1/cases Five00"));
            }
        });

        [Fact]
        public void ProxyDialogWritesTheProxySettings() => Ui.Run(() =>
        {
            using (var standIn = new StandIn())
            {
                var form = standIn.Show(new MainForm());
                // Its button is hidden today, so its click handler is called as the button would.
                Ui.Call(form, "btnProxy_Click", form, System.EventArgs.Empty);
                // The dialog is found among the application's open forms; Single fails if none or
                // more than one is open.
                var dialog = Application.OpenForms.OfType<NetworkProxyForm>().Single();
                Ui.Find<TextBox>(dialog, "txtProxyServer").Text = "proxy.local";
                Ui.Find<TextBox>(dialog, "txtProxyPort").Text = "3128";
                Ui.Click(dialog, "btnSave");

                // Saving closes and disposes the dialog.
                Assert.True(dialog.IsDisposed);
                Assert.Equal(new[] { "proxy.local", "3128" }, new[] { Settings.Proxy.ProxyServer, Settings.Proxy.Port });
                // Resets the shared proxy settings for the tests that follow.
                Settings.Proxy = new ProxySettings();
            }
        });
    }
}
