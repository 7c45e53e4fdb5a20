using Honeywell.Common;
using Honeywell.SLATE.Niagara.TextEdit.ViewModel;
using GalaSoft.MvvmLight.Threading;

namespace Honeywell.SLATE.Niagara.TextEdit
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App
    {
        public App()
        {
            // Startup work is deferred to the event so it runs after the application object
            // exists, not during construction.
            Startup += App_Startup;
        }

        private void App_Startup(object sender, System.Windows.StartupEventArgs e)
        {
            // Runs before view model registration, so the app is initialised before any services
            // are registered.
            Bootstrap.InitApp();

            // Register view model locator
            ViewModelLocator.RegisterServices();

            // forces MVVM light dispatcher start on UI thread 
            // in order to get dispatcher correctly in design mode
            DispatcherHelper.Initialize();
        }
    }
}
