/*
 * Runs the app as a single instance. A named mutex is created, and Bootstrap.CheckSingleInstance
 * decides whether to continue. Otherwise the process exits before the WPF App is built or run.
 */
using System;
using System.Threading;
using Honeywell.Common;
using Honeywell.SLATE.Common.Helpers;

namespace Honeywell.SLATE.Niagara.TextEdit
{
    static class EntryPoint
    {
        private static readonly Mutex AppMutex = new Mutex(true, "{NiagaraDialog-82F54E6BD18F}");

        [STAThread]
        public static void Main(string[] args)
        {
            if (!Bootstrap.CheckSingleInstance(AppMutex, NativeMethods.WM_SHOWME))
            {
                Environment.Exit(0);
            }

            var app = new App();
            app.InitializeComponent();
            app.Run();
        }
    }
}
