using System;
using System.Threading;
using System.Windows;
using Honeywell.Common;
using Honeywell.SLATE.Common.Helpers;
using GalaSoft.MvvmLight.Threading;

namespace Honeywell.SLATE.Niagara.Reports
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    ///
    /// <seealso cref="T:System.Windows.Application"/>
    public partial class App
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public App()
        {
            Startup += this.App_Startup;
        }

        /// <summary>
        /// Initialise the application and catch all unhandled exceptions
        /// </summary>
        ///
        /// <param name="sender">      Source of the event. </param>
        /// <param name="startupEventArgs">Event information to send to registered event handlers. </param>
        private void App_Startup(object sender, StartupEventArgs startupEventArgs)
        {
            // Handlers are attached at startup. Exceptions thrown before this point, such as in
            // the App constructor or in Main, do not reach them.
            Bootstrap.InitApp();
            // DispatcherHelper captures the UI dispatcher, so it has to run on the UI thread.
            DispatcherHelper.Initialize();
        }
    }



    internal static class EntryPoint
    {
        /// <summary>
        /// Passing true for initiallyOwned makes the static initializer try to own the mutex. The
        /// later WaitOne then decides which launch counts as the first instance.
        /// </summary>
        private static readonly Mutex AppMutex = new Mutex(true, "{NiagaraDialog-82F54E6BD18F}");

        /// <summary>
        /// WPF requires a single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            var firstInstance = Bootstrap.CheckSingleInstance(AppMutex, NativeMethods.WM_SHOWME);
            // A second launch exits with code 0 after signalling the first instance through the
            // broadcast.
            if (!firstInstance)
                Environment.Exit(0);
            var application = new App();
            application.InitializeComponent();
            application.Run();
        }
    }
}
