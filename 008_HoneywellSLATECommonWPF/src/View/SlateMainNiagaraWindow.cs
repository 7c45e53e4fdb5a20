using System;
using System.Diagnostics;
using System.Windows;
using Honeywell.SLATE.Common.Helpers;

namespace Honeywell.SLATE.Common.WPF.View
{
    /// <summary>
    /// Main Window for Niagara Slate Tool, adds single app functionality
    /// </summary>
    public class SlateMainNiagaraWindow : SlateMainWindow
    {
        [DebuggerStepThrough]
        protected override IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // Only WM_SHOWME is handled here, replacing the base check for WM_SHOWME_MAIN; handled
            // is never set, so the message still reaches the default window procedure.
            if (msg == NativeMethods.WM_SHOWME)
            {
                ShowMe();
            }
            return IntPtr.Zero;
        }
    }
}
