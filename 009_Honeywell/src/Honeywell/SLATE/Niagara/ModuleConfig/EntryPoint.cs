using System;
using System.Threading;
using System.Windows;
using Honeywell.Common;
using Honeywell.SLATE.Common.Helpers;

namespace Honeywell.SLATE.Niagara.ModuleConfig
{
    /// <summary>
    /// Entry point, allowing only single instance of application. Uses <see cref="Bootstrap.CheckSingleInstance"/> 
    /// at the beginning of the application runtime to check, if applications isn't already/parallel running.
    /// If so, send an WM-message (<see cref="NativeMethods.WM_SHOWME"/>) to the other instance of application, 
    /// then switch focus to this extant window and shutdown this program.
    /// </summary>
    internal static class EntryPoint
    {
        /// <summary>
        /// Created with initial ownership, so the first process to start holds the named mutex for
        /// its whole lifetime; the name must stay identical across builds for the single-instance
        /// check to match.
        /// </summary>
        private static readonly Mutex AppMutex = new Mutex(true, "{NiagaraDialog-82F54E6BD18F}");

        /// <summary>
        /// Main entry point.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            // When another instance already owns the mutex, this one exits with code zero before
            // any WPF object is created.
            if (!Bootstrap.CheckSingleInstance(AppMutex, NativeMethods.WM_SHOWME))
            {
                Environment.Exit(0);
                return;
            }

            // App is built here rather than through a generated Main, so the single-instance check
            // always runs first.
            var application = new App();
            application.InitializeComponent();
            application.Run();
        }
    }
}
