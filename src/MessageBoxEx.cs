/*
 * Shows standard message boxes while a CenterWinDialog built for the given form is alive. Each
 * overload creates it in a using block, so it is disposed as soon as MessageBox.Show returns the
 * user's choice.
 */
using System.Windows.Forms;

namespace RpaRobotSimulator
{
    public class MessageBoxEx
    {
        public static DialogResult Show(Form form, string msg, string title, MessageBoxButtons button, MessageBoxIcon icon)
        {
            using (var window = new CenterWinDialog(form))
            {
                return MessageBox.Show(msg, title, button, icon);
            }
        }

        public static DialogResult Show(Form form, string msg, string title)
        {
            using (var window = new CenterWinDialog(form))
            {
                return MessageBox.Show(msg, title);
            }
        }

        public static DialogResult Show(Form form, string msg)
        {
            using (var window = new CenterWinDialog(form))
            {
                return MessageBox.Show(msg);
            }
        }
    }
}
