using System;
using System.Windows.Forms;

namespace Honeywell.SLATE.NetworkVisibility
{
    static class Program
    {
        /// <summary>
        /// Opens the main window; the device folder is the first argument (read by SlateCommandLineHelper).
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.Run(new fMain());
        }
    }
}
