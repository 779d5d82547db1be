/*
 * Drives the main window's File menu end to end. Each test shows a MainForm through a StandIn,
 * edits the objects bound to its grids, and fires menu items with PerformClick. It then checks the
 * JSON written to Settings.SimDataFilePath, or to a chosen file, and the rows a second window
 * reads back. Tests that write the shared data file delete it first and again in a finally block,
 * so no test starts from another's saved profiles. Items reads rows back and Click fires a menu
 * item.
 */
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace RpaRobotSimulator.Tests
{
    /// <summary>
    /// The main window's File menu and its save prompt on close.
    /// </summary>
    public class FileMenuTests
    {
        /// <summary>
        /// Returns the bound item of every data row in the named grid, cast to T. The row with
        /// IsNewRow set has no bound item and is skipped. The returned objects are the ones bound
        /// to the rows, so setting their properties is how the tests change row values without
        /// typing into cells.
        /// </summary>
        private static T[] Items<T>(MainForm form, string grid)
        {
            return Ui.Front<DataGridView>(form, grid).Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => (T)r.DataBoundItem).ToArray();
        }

        /// <summary>
        /// Looks up the form's ToolStripMenuItem field by name and calls PerformClick, which raises
        /// its Click event as a user click would. It then calls Ui.Pump(200) before the caller
        /// inspects the outcome.
        /// </summary>
        private static void Click(MainForm form, string menuItem)
        {
            Ui.Field<ToolStripMenuItem>(form, menuItem).PerformClick();
            Ui.Pump(200);
        }

        [Fact]
        public void SaveWritesAllThreeSectionsAndTheNextStartLoadsThem() => Ui.Run(() =>
        {
            using (var standIn = new StandIn())
            {
                // With no data file present, the window must still show at least one row in each
                // grid, because the [0] indexing below depends on it.
                File.Delete(Settings.SimDataFilePath);
                try
                {
                    var form = standIn.Show(new MainForm());
                    // The test sets properties that must be saved (name, credentials, heartbeat
                    // interval, application status) and ones that must not be (ServerUrl,
                    // SessionPassword). The JSON check below can then tell the two groups apart.
                    Items<RobotSimulationInfo>(form, "dataGridViewSimulationDetail")[0].RobotNamePrefix = "Saved";
                    var service = Items<RPAServiceInfo>(form, "dataGridViewRPA")[0];
                    service.RPAServiceName = "SVC";
                    service.RegOpUsername = "reg";
                    service.RegOpPassword = "pw";
                    service.HeartbeatInterval = 45;
                    service.ApplicationStatus = false;
                    service.ServerUrl = "http://elsewhere/";
                    service.SessionPassword = "secret";
                    Items<QueueManagementInfo>(form, "dataGridViewQueueManagement")[0].QueueName = "SavedQueue";

                    Click(form, "tsmiSave");

                    // The saved file is one JSON object whose RobotSimulation, RobotService and
                    // QueueManagement properties are arrays of rows.
                    var json = JObject.Parse(File.ReadAllText(Settings.SimDataFilePath));
                    var savedService = (JObject)json["RobotService"][0];
                    Assert.Equal("Saved", (string)json["RobotSimulation"][0]["RobotNamePrefix"]);
                    Assert.Equal(new JValue("SVC"), savedService["RPAServiceName"]);
                    Assert.Equal(new JValue("pw"), savedService["RegOpPassword"]);
                    Assert.Equal(new JValue(false), savedService["ApplicationStatus"]);
                    // Each of these properties must be absent from the saved service, not just
                    // empty. The JObject indexer returns C# null only for a missing property; an
                    // explicit JSON null comes back as a JValue of type Null and would fail
                    // Assert.Null.
                    foreach (string ignored in new[] { "Parent", "ServerUrl", "RowIndex", "SessionPassword", "ServiceState", "Robots" })
                    {
                        Assert.Null(savedService[ignored]);
                    }
                    Assert.Equal("SavedQueue", (string)json["QueueManagement"][0]["QueueName"]);

                    // A second MainForm is created while the file exists and must load all three
                    // sections. Its loaded service must have Parent set to the new form that read
                    // it.
                    var next = standIn.Show(new MainForm());
                    var loadedService = Items<RPAServiceInfo>(next, "dataGridViewRPA")[0];
                    Assert.Equal("Saved", Items<RobotSimulationInfo>(next, "dataGridViewSimulationDetail")[0].RobotNamePrefix);
                    // Comparing two object arrays checks five values in one assertion. The 45 is a
                    // boxed int, so HeartbeatInterval must also be an int for the elements to
                    // compare equal.
                    Assert.Equal(new object[] { "SVC", "reg", 45, false, next }, new object[] { loadedService.RPAServiceName, loadedService.RegOpUsername, loadedService.HeartbeatInterval, loadedService.ApplicationStatus, loadedService.Parent });
                    Assert.Equal("SavedQueue", Items<QueueManagementInfo>(next, "dataGridViewQueueManagement")[0].QueueName);
                }
                finally
                {
                    // Deleting in finally means a failed assertion does not leave the saved
                    // profile for the next MainForm to load.
                    File.Delete(Settings.SimDataFilePath);
                }
            }
        });

        [Fact]
        public void RowsSavedWhileOnAreLoadedOffAndStartWhenSwitchedOn() => Ui.Run(() =>
        {
            // Each tuple names a grid, its On/Off check box column, and a request text that shows
            // the row has started.
            var rows = new[]
            {
                ("dataGridViewSimulationDetail", "isRunningDataGridViewCheckBoxColumn", "robotics/v1/register operator"),
                ("dataGridViewQueueManagement", "isRunningDataGridViewCheckBoxColumnQueueMng", "POST api/v1/cases operator"),
            };
            File.Delete(Settings.SimDataFilePath);
            try
            {
                // The first pass starts with no data file, switches both rows on and saves while
                // they run. The second pass loads that file; each row must come back Off, and
                // switching it on must still start it.
                foreach (bool saving in new[] { true, false })
                {
                    using (var standIn = new StandIn())
                    {
                        var form = standIn.Show(new MainForm());
                        foreach (var (grid, onOff, started) in rows)
                        {
                            var cell = Ui.Front<DataGridView>(form, grid).Rows[0].Cells[onOff];
                            // In the second pass, this false is the check that rows saved while On
                            // are loaded Off.
                            Assert.False((bool)cell.Value);
                            // The row is switched on by setting the cell's Value, not the bound
                            // property; the start request awaited next shows this is what starts
                            // it.
                            cell.Value = true;
                            Ui.WaitFor(() => standIn.Requests(started).Any(), "the row to start");
                        }
                        if (saving)
                        {
                            Click(form, "tsmiSave");
                        }
                    }
                }
            }
            finally
            {
                File.Delete(Settings.SimDataFilePath);
            }
        });

        [Fact]
        public void AStartFileWithoutRobotServicesKeepsItsRobotSimulations() => Ui.Run(() =>
        {
            using (var standIn = new StandIn())
            {
                // The file holds only a RobotSimulation array. RobotService and QueueManagement
                // are missing, so loading must cope with absent sections.
                File.WriteAllText(Settings.SimDataFilePath, "{\"RobotSimulation\":[{\"RobotCount\":1,\"RobotNamePrefix\":\"Kept\",\"WorkBasket\":\"Banking\"}]}");
                try
                {
                    var form = standIn.Show(new MainForm());
                    Assert.Equal("Kept", Items<RobotSimulationInfo>(form, "dataGridViewSimulationDetail").Single().RobotNamePrefix);
                    // A missing RobotService section loads as no service rows at all.
                    Assert.Empty(Items<RPAServiceInfo>(form, "dataGridViewRPA"));
                }
                finally
                {
                    File.Delete(Settings.SimDataFilePath);
                }
            }
        });

        [Fact]
        public void SaveAsOpenEmptyOpenTemplateAndOpenFileReplaceTheRows() => Ui.Run(() =>
        {
            using (var standIn = new StandIn())
            {
                // A unique name in the temp folder keeps repeated or parallel runs from sharing a
                // file.
                string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".sim");
                try
                {
                    var form = standIn.Show(new MainForm());
                    Items<RobotSimulationInfo>(form, "dataGridViewSimulationDetail")[0].RobotNamePrefix = "Mine";
                    // The using scope limits FileDialogAnswer to this one click. Finding "Mine" in
                    // the file at path afterwards shows Save As wrote there.
                    using (new FileDialogAnswer(path))
                    {
                        Click(form, "tsmiSaveAs");
                    }
                    Assert.Contains("\"Mine\"", File.ReadAllText(path));

                    // Open Empty leaves no simulation rows.
                    Click(form, "tsmiOpenEmpty");
                    Assert.Empty(Items<RobotSimulationInfo>(form, "dataGridViewSimulationDetail"));

                    // Open Template loads 4 simulations and 3 services. None of them has the Mine
                    // prefix, so the rows were replaced, not appended to.
                    Click(form, "tsmiOpenTemplate");
                    Assert.Equal(4, Items<RobotSimulationInfo>(form, "dataGridViewSimulationDetail").Length);
                    Assert.DoesNotContain(Items<RobotSimulationInfo>(form, "dataGridViewSimulationDetail"), r => r.RobotNamePrefix == "Mine");
                    Assert.Equal(3, Items<RPAServiceInfo>(form, "dataGridViewRPA").Length);

                    // Reopening the file saved by Save As brings back Mine as the first
                    // simulation. The 5 queue rows also come from that file, so it must have held
                    // 5 queue rows.
                    using (new FileDialogAnswer(path))
                    {
                        Click(form, "tsmiOpenFile");
                    }
                    Assert.Equal("Mine", Items<RobotSimulationInfo>(form, "dataGridViewSimulationDetail")[0].RobotNamePrefix);
                    Assert.Equal(5, Items<QueueManagementInfo>(form, "dataGridViewQueueManagement").Length);
                }
                finally
                {
                    File.Delete(path);
                }
            }
        });

        [Fact]
        public void ClosingAsksToSaveCancelKeepsTheWindowAndYesSaves() => Ui.Run(() =>
        {
            using (var standIn = new StandIn())
            {
                File.Delete(Settings.SimDataFilePath);
                try
                {
                    // The FormClosed removal below finds the private MainForm_FormClosed by name
                    // and builds a delegate bound to this form. Delegate equality compares target
                    // and method, so the removal detaches the handler the form registered.
                    var form = standIn.Show(new MainForm());
                    // The program ends the process once the window has closed; that last step is
                    // taken out so that the tests go on.
                    form.FormClosed -= (FormClosedEventHandler)Delegate.CreateDelegate(typeof(FormClosedEventHandler), form, "MainForm_FormClosed");

                    // The close prompt is answered Cancel. Cancel must stop the close, so the form
                    // stays visible and no data file is written.
                    using (var answer = new MessageBoxAnswer("Cancel"))
                    {
                        form.Close();
                        Assert.Equal(new[] { "Do you want to save all simulation profiles?" }, answer.Texts);
                    }
                    Assert.True(form.Visible);
                    Assert.False(File.Exists(Settings.SimDataFilePath));

                    // Answering Yes saves, then closes. The form ends up disposed, and the file
                    // holds a JSON object with exactly 3 properties, one per section.
                    using (new MessageBoxAnswer("Yes"))
                    {
                        form.Close();
                    }
                    Assert.True(form.IsDisposed);
                    Assert.Equal(3, JObject.Parse(File.ReadAllText(Settings.SimDataFilePath)).Count);
                }
                finally
                {
                    File.Delete(Settings.SimDataFilePath);
                }
            }
        });
    }
}
