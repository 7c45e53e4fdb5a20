using System;
using System.Runtime.InteropServices;

namespace Honeywell.SLATE.Common.Helpers
{
    /// <summary>
    /// Win32 messages of the single-instance check: a second start broadcasts WM_SHOWME (or WM_SHOWME_MAIN) to every
    /// top-level window, and the running instance's main window comes forward.
    /// </summary>
    public static class NativeMethods
    {
        public const int HWND_BROADCAST = 0xFFFF;

        public static readonly int WM_SHOWME = RegisterWindowMessage("WM_SHOWME");

        public static readonly int WM_SHOWME_MAIN = RegisterWindowMessage("WM_SHOWME_MAIN");

        [DllImport("user32.dll")]
        public static extern bool PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int RegisterWindowMessage(string message);
    }
}
