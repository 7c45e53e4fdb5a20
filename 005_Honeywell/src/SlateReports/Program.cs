/*
 * Starts the program by running MainForm on a single-threaded apartment thread until the form
 * closes.
 */
using System;
using System.Windows.Forms;

namespace SlateReports
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new MainForm());
        }
    }
}
