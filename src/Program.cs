using System;
using System.Linq;
using System.Windows.Forms;

namespace RpaRobotSimulator
{
    static class Program
    {
        /// <summary>
        /// Opens the main window, or the basic case creation window when started with /basic.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            if (args.Any(arg => arg.Equals("/basic", StringComparison.OrdinalIgnoreCase)))
            {
                Application.Run(new RobotSimulationBasicForm());
            }
            else
            {
                Application.Run(new MainForm());
            }
        }
    }
}
