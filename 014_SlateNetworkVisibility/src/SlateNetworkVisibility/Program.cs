using System;
using System.Windows.Forms;

namespace SlateNetworkVisibility
{
    static class Program
    {
        /// <summary>
        /// Opens the main window; fMain's constructor handles the -compile argument itself.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.Run(new fMain());
        }
    }
}
