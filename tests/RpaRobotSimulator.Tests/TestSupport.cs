using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Collections.Concurrent;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RpaRobotSimulator.Tests
{
    /// <summary>
    /// The server stand-in on a free loopback port, with the simulator's settings pointed at it.
    /// </summary>
    public sealed class StandIn : IDisposable
    {
        public const string OPERATOR = "operator";
        public const string PASSWORD = "password";

        public StandIn(bool endpointDetails = true, int heartbeatSeconds = 1, int pollingSeconds = 1)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            Server = new TorrovioServer.TorrovioServer(port, new Dictionary<string, string> { { OPERATOR, PASSWORD } }, heartbeatSeconds, pollingSeconds, endpointDetails);
            Server.Start();

            Settings.RobotManagerUrl = $"http://127.0.0.1:{port}/";
            Settings.RobotManagerUrlRpaService = string.Empty;
            Settings.RobotUsername = Settings.QueueUsername = OPERATOR;
            Settings.RobotPassword = Settings.QueuePassword = PASSWORD;
            Settings.AuthenticationMode = ServerAuthMode.Basic;
            Settings.EndpointVersionRegistration = Settings.EndpointVersionHeartbeat = "1";
            Settings.EndpointVersionSignoff = Settings.EndpointVersionProfile = "1";
            Settings.IsSynchronous = true;
            Settings.SetEndpoints();
        }

        private readonly List<BaseForm> mForms = new List<BaseForm>();

        public TorrovioServer.TorrovioServer Server { get; }

        /// <summary>
        /// Shows a window of the simulator; whatever it still runs is stopped before the stand-in.
        /// </summary>
        public T Show<T>(T form) where T : BaseForm
        {
            mForms.Add(form);
            return Ui.Show(form);
        }

        /// <summary>
        /// Requests whose line contains every one of the given parts.
        /// </summary>
        public List<string> Requests(params string[] parts)
        {
            return Server.Requests.Where(r => parts.All(r.Contains)).ToList();
        }

        public void Dispose()
        {
            foreach (var form in mForms)
            {
                form.RobotSimulator?.Shutdown();
                form.QueueManager.Stop();
                foreach (var service in Ui.Field<BindingList<RPAServiceInfo>>(form, "mRpaServiceSimList").Where(i => i.IsRunning || i.ServiceState != RPAServiceState.Stopped))
                {
                    form.RpaServiceSimulator?.StopSimulation(service);
                }
                if (!form.IsDisposed)
                {
                    form.Hide();
                }
            }
            Ui.Pump(mForms.Count > 0 ? 1500 : 0);
            // A thread that outlives the test, such as a registration retry, no longer writes to its
            // window: one waiting on a window whose thread has ended would keep the process alive.
            foreach (var form in mForms)
            {
                foreach (object source in new object[] { form.RobotSimulator, form.QueueManager, form.RpaServiceSimulator }.Where(o => o != null))
                {
                    foreach (var handler in source.GetType().GetEvents())
                    {
                        source.GetType().GetField(handler.Name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(source, null);
                    }
                }
            }
            Server.Dispose();
        }
    }

    /// <summary>
    /// Drives forms on the test thread: waits while pumping their messages, finds controls, and
    /// answers message boxes.
    /// </summary>
    public static class Ui
    {
        private static readonly BlockingCollection<Action> sWork = new BlockingCollection<Action>();
        private static Thread sThread;

        /// <summary>
        /// Runs a test body on the one thread that owns every form of the tests, and keeps that
        /// thread pumping messages between tests.
        /// </summary>
        public static void Run(Action body)
        {
            lock (sWork)
            {
                if (sThread == null)
                {
                    sThread = new Thread(() =>
                    {
                        while (true)
                        {
                            if (sWork.TryTake(out Action work, 20))
                            {
                                work();
                            }
                            Application.DoEvents();
                        }
                    }) { IsBackground = true };
                    sThread.SetApartmentState(ApartmentState.STA);
                    sThread.Start();
                }
            }

            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                sWork.Add(() =>
                {
                    try { body(); }
                    catch (Exception ex) { error = ex; }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            if (error != null)
            {
                ExceptionDispatchInfo.Capture(error).Throw();
            }
        }

        public static void WaitFor(Func<bool> condition, string what, int seconds = 40)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.Elapsed.TotalSeconds < seconds, "Timed out waiting for " + what);
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        public static void Pump(int milliseconds)
        {
            var watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        public static T Find<T>(Control root, string name) where T : Control
        {
            return (T)root.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Finds a control and brings its tab to the front, as a person would before using it.
        /// </summary>
        public static T Front<T>(Control root, string name) where T : Control
        {
            var control = Find<T>(root, name);
            for (Control parent = control.Parent; parent != null; parent = parent.Parent)
            {
                if (parent is TabPage page)
                {
                    ((TabControl)page.Parent).SelectedTab = page;
                }
            }
            Pump(100);
            return control;
        }

        public static void Click(Control root, string name)
        {
            Front<Button>(root, name).PerformClick();
        }

        /// <summary>
        /// Clicks a cell with the left button as the window system hands the click to the grid, so the grid's own
        /// mouse handling (current cell, new row, edit, content click) runs before the window's handlers.
        /// </summary>
        public static void Click(DataGridView grid, int rowIndex, string column)
        {
            var bounds = grid.GetCellDisplayRectangle(grid.Columns[column].Index, rowIndex, false);
            var point = (IntPtr)((bounds.Y + bounds.Height / 2) << 16 | (bounds.X + bounds.Width / 2));
            const int WM_LBUTTONDOWN = 0x201, WM_LBUTTONUP = 0x202, MK_LBUTTON = 1;
            Send(grid, WM_LBUTTONDOWN, (IntPtr)MK_LBUTTON, point);
            Send(grid, WM_LBUTTONUP, IntPtr.Zero, point);
            Pump(300);
        }

        /// <summary>
        /// Types a value into the current cell of a grid and presses Tab, as the window system hands keys to it: each
        /// character to the grid, which begins the edit and passes it to its editing control, and Tab to that control.
        /// </summary>
        public static void Type(DataGridView grid, string value)
        {
            const int WM_KEYDOWN = 0x100, WM_CHAR = 0x102;
            foreach (char c in value)
            {
                Send(grid, WM_CHAR, (IntPtr)c, IntPtr.Zero);
            }
            var tab = Message.Create(grid.EditingControl.Handle, WM_KEYDOWN, (IntPtr)Keys.Tab, IntPtr.Zero);
            grid.EditingControl.PreProcessMessage(ref tab);
            Pump(100);
        }

        /// <summary>
        /// Hands a window message to a control's own message handling.
        /// </summary>
        private static void Send(Control control, int message, IntPtr wParam, IntPtr lParam)
        {
            typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { Message.Create(control.Handle, message, wParam, lParam) });
        }

        public static T Field<T>(object target, string name)
        {
            for (Type type = target.GetType(); ; type = type.BaseType)
            {
                var field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
                if (field != null)
                {
                    return (T)field.GetValue(target);
                }
            }
        }

        public static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
        }

        public static T Show<T>(T form) where T : Form
        {
            form.Show();
            Pump(200);
            return form;
        }
    }

    /// <summary>
    /// While alive, answers every message box that opens with the given button and keeps its text.
    /// </summary>
    public sealed class MessageBoxAnswer : IDisposable
    {
        private readonly System.Windows.Forms.Timer mTimer = new System.Windows.Forms.Timer { Interval = 50 };
        private readonly HashSet<Form> mAnswered = new HashSet<Form>();

        public MessageBoxAnswer(string button = "OK")
        {
            mTimer.Tick += (sender, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm" && f.Visible).ToList())
                {
                    if (mAnswered.Add(box))
                    {
                        Texts.Add(Ui.Field<string>(box, "msgbox_text"));
                        Ui.Field<Button[]>(box, "buttons").First(b => b != null && b.Text.Replace("&", "") == button).PerformClick();
                    }
                }
            };
            mTimer.Start();
        }

        public List<string> Texts { get; } = new List<string>();

        public void Dispose()
        {
            mTimer.Dispose();
        }
    }

    /// <summary>
    /// While alive, answers every file dialog that opens with the given path.
    /// </summary>
    public sealed class FileDialogAnswer : IDisposable
    {
        private readonly System.Windows.Forms.Timer mTimer = new System.Windows.Forms.Timer { Interval = 100 };

        public FileDialogAnswer(string path)
        {
            mTimer.Tick += (sender, e) =>
            {
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "DialogForm" && f.Visible).ToList())
                {
                    dialog.Controls.OfType<ComboBox>().Single(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                    dialog.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == "Open" || b.Text.Replace("&", "") == "Save").PerformClick();
                }
            };
            mTimer.Start();
        }

        public void Dispose()
        {
            mTimer.Dispose();
        }
    }

    /// <summary>
    /// While alive, runs the action once on the first visible form of the type that opens.
    /// </summary>
    public sealed class WhenShown<T> : IDisposable where T : Form
    {
        private readonly System.Windows.Forms.Timer mTimer = new System.Windows.Forms.Timer { Interval = 100 };

        public WhenShown(Action<T> action)
        {
            mTimer.Tick += (sender, e) =>
            {
                var form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form != null)
                {
                    mTimer.Stop();
                    action(form);
                }
            };
            mTimer.Start();
        }

        public void Dispose()
        {
            mTimer.Dispose();
        }
    }
}
