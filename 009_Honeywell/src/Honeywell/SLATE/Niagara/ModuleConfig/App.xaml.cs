/*
 * Hooks WPF startup so that Bootstrap.InitApp runs first and the MVVM Light dispatcher helper is
 * initialized before any view-model messaging runs.
 */
using System.Windows;
using Honeywell.Common;
using GalaSoft.MvvmLight.Threading;

namespace Honeywell.SLATE.Niagara.ModuleConfig
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App
    {
        public App()
        {
            Startup += App_Startup;
        }

        private void App_Startup(object sender, StartupEventArgs startupEventArgs)
        {
            Bootstrap.InitApp();

            // init messenger
            DispatcherHelper.Initialize();
        }
    }
}
