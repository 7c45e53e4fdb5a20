/*
 * Replaces WPF's generated entry point so the single-instance check runs before any window exists.
 * A second launch broadcasts WM_SHOWME and exits with code 0. Otherwise it builds App, loads its
 * XAML and runs the message loop, and Startup then installs crash handling.
 */
using System;
using System.Threading;
using System.Windows;
using GalaSoft.MvvmLight.Threading;
using Honeywell.Common;
using Honeywell.SLATE.Common.Helpers;

namespace Honeywell.SLATE.Niagara.DeviceInfo
{
    internal static class EntryPoint
    {
        /// <summary>
        /// A named mutex is visible to other processes, so this name is what identifies "the same
        /// app" across launches.
        /// </summary>
        private static readonly Mutex AppMutex = new Mutex(true, "{NiagaraDialog-82F54E6BD18F}");

        [STAThread]
        public static void Main(string[] args)
        {
            if (!Bootstrap.CheckSingleInstance(AppMutex, NativeMethods.WM_SHOWME))
            {
                Environment.Exit(0);
            }
            else
            {
                var app = new App();
                app.InitializeComponent();
                app.Run();
            }
        }
    }

    public partial class App
    {
        public App()
        {
            // Subscribing in the constructor ensures the handler is attached before Run raises
            // Startup.
            Startup += App_Startup;
        }

        private void App_Startup(object sender, StartupEventArgs e)
        {
            // As the other Niagara dialogs do: unhandled exceptions are logged and shown, and
            // DispatcherHelper takes the UI thread's dispatcher.
            Bootstrap.InitApp();
            DispatcherHelper.Initialize();
        }
    }
}
