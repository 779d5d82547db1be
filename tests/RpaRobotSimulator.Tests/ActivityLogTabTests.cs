using System.Windows.Forms;
using Xunit;

namespace RpaRobotSimulator.Tests
{
    /// <summary>
    /// The Activity Log tab of the main window.
    /// </summary>
    public class ActivityLogTabTests
    {
        [Fact]
        public void MessagesFollowTheirCheckBoxesAndCanBeClearedAndCopied() => Ui.Run(() =>
        {
            using (var standIn = new StandIn())
            {
                var form = standIn.Show(new MainForm());
                var log = Ui.Find<RichTextBox>(form, "rtbRobotMessages");
                var queueName = Ui.Find<TextBox>(form, "textBoxQueueName");
                var result = Ui.Find<Label>(form, "labelAddCaseResult");
                queueName.Text = RobotSimulationTests.ADDRESS_CHANGE;

                Ui.Click(form, "btnAddOne");
                Ui.WaitFor(() => result.Text.StartsWith("Added"), "the case");
                Assert.DoesNotContain("Queue Management", log.Text);

                Ui.Find<CheckBox>(form, "cbLogQueueManagement").Checked = true;
                // Waiting for the first result to clear keeps the second click's outcome apart
                // from the first case's.
                Ui.WaitFor(() => result.Text == string.Empty, "the result to be hidden");
                Ui.Click(form, "btnAddOne");
                Ui.WaitFor(() => log.Text.Contains("CaseId: " + RobotSimulationTests.ADDRESS_CHANGE + " Added"), "the queue management message");

                Ui.Click(form, "btnCopyAll");
                Assert.Equal(log.Text, Clipboard.GetText());

                Ui.Click(form, "btnClearAllMsg");
                Assert.Equal(string.Empty, log.Text);
                // Copying an empty log is clicked with no assertion, so the test asserts nothing
                // about the clipboard for an empty log.
                Ui.Click(form, "btnCopyAll");
            }
        });
    }
}
