/*
 * Centres the first message box that opens on the owner form's thread over that form. The
 * constructor queues FindDialog on the owner's message loop with BeginInvoke, so it runs after the
 * modal box exists. Each run walks the thread's windows through CenterIfDialog and queues itself
 * again while no box was found, tries remain and the object is not disposed. Dispose only sets a
 * flag that later runs check.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace RpaRobotSimulator
{
    /// <summary>
    /// While alive, centres the next message box of the form's thread over the form. The box
    /// opens after the constructor returns, so the search is queued on the form's message loop
    /// and repeated a few times until the box is there.
    /// </summary>
    public class CenterWinDialog : IDisposable
    {
        private const string DIALOG_CLASS_NAME = "#32770";
        /// <summary>
        /// Counts FindDialog runs, the first included: run k raises mTries to k and queues another
        /// only while k &lt; 10, so at most ten runs happen.
        /// </summary>
        private const int MAX_TRIES = 10;

        private readonly Form mOwner;
        private int mTries;
        private bool mIsDisposed;

        public CenterWinDialog(Form owner)
        {
            mOwner = owner;
            // With no owner, or no window handle yet, nothing is queued and the object does
            // nothing.
            if (owner != null && owner.IsHandleCreated)
            {
                owner.BeginInvoke(new MethodInvoker(FindDialog));
            }
        }

        public void Dispose()
        {
            mIsDisposed = true;
        }

        private void FindDialog()
        {
            if (mIsDisposed)
            {
                return;
            }

            // EnumThreadWindows returns true when the callback never stopped it, i.e. no box yet.
#pragma warning disable 618
            bool notFound = EnumThreadWindows(AppDomain.GetCurrentThreadId(), CenterIfDialog, IntPtr.Zero);
#pragma warning restore 618
            // A false result means CenterIfDialog stopped the walk at a box, and no further run is
            // queued; the owner check keeps BeginInvoke off a form that is already disposed.
            if (notFound && ++mTries < MAX_TRIES && !mOwner.IsDisposed)
            {
                mOwner.BeginInvoke(new MethodInvoker(FindDialog));
            }
        }

        private bool CenterIfDialog(IntPtr hWnd, IntPtr lParam)
        {
            var className = new StringBuilder(64);
            GetClassName(hWnd, className, className.Capacity);
            if (className.ToString() != DIALOG_CLASS_NAME)
            {
                return true;
            }

            // Example: owner Left 100, Width 600 and box width 300 give left 100 + 300 / 2 = 250;
            // a box wider than the form gets a negative offset and starts left of it.
            if (GetWindowRect(hWnd, out RECT dialog))
            {
                int width = dialog.Right - dialog.Left;
                int height = dialog.Bottom - dialog.Top;
                int left = mOwner.Left + (mOwner.Width - width) / 2;
                int top = mOwner.Top + (mOwner.Height - height) / 2;
                MoveWindow(hWnd, left, top, width, height, true);
            }
            // Stopping the walk here, even when GetWindowRect failed, makes FindDialog treat the
            // box as found and stop retrying.
            return false;
        }

        #region Windows Native Functions
        private delegate bool EnumThreadWndProc(IntPtr hWnd, IntPtr lParam);

        [StructLayout(LayoutKind.Sequential)]
        private struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        [DllImport("user32.dll")]
        private static extern bool EnumThreadWindows(int dwThreadId, EnumThreadWndProc lpfn, IntPtr lParam);

        [DllImport("user32.dll", EntryPoint = "GetClassNameW", CharSet = CharSet.Unicode)]
        private static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);

        [DllImport("user32.dll")]
        private static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);

        [DllImport("user32.dll")]
        private static extern bool MoveWindow(IntPtr hWnd, int x, int y, int nWidth, int nHeight, bool bRepaint);
        #endregion
    }
}
