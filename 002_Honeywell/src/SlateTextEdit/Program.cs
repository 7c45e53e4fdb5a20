using System;
using System.Windows.Forms;

namespace SlateTextEdit
{
    static class Program
    {
        /// <summary>
        /// MainForm's constructor handles -compile and -compileDB itself and exits.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.Run(new MainForm());
        }
    }
}
