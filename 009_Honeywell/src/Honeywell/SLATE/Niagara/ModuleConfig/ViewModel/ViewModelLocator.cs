/*
 * Makes the MvvmLight SimpleIoc container the common service locator and registers the shared
 * services and each view model of the module configuration tool. Each view model is then exposed
 * as a property that XAML bindings resolve through the locator. SimpleIoc builds a registered type
 * by constructor injection on first request and returns that same instance on later requests, so
 * every binding to a property shares one view model. Cleanup resets the container.
 */
namespace Honeywell.SLATE.Niagara.ModuleConfig.ViewModel
{
    using Common.DataLayer;
    using Common.Helpers;
    using Common.Services;
    using Common.WPF.Configuration;
    using Common.WPF.Service;
    using Configuration;
    using GalaSoft.MvvmLight.Ioc;
    using CommonServiceLocator;

    /// <summary>
    /// This class contains static references to all the view models in the
    /// application and provides an entry point for the bindings.
    /// </summary>
    public class ViewModelLocator
    {
        #region Private Fields

        /// <summary>
        /// Read after registration, so it points at the SimpleIoc container configured in
        /// RegisterServices.
        /// </summary>
        private readonly IServiceLocator _locator;

        #endregion Private Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewModelLocator"/> class.
        /// </summary>
        public ViewModelLocator()
        {
            // Must run before ServiceLocator.Current is read, because it installs the provider
            // that Current returns.
            RegisterServices();

            _locator = ServiceLocator.Current;
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Gets the <see cref="MainViewModel"/> instance.
        /// </summary>
        public MainViewModel MainViewModel => _locator.GetInstance<MainViewModel>();

        public AnnunciatorWizardViewModel AnnunciatorWizardViewModel => _locator.GetInstance<AnnunciatorWizardViewModel>();

        public AnnunciatorWizardTextViewModel AnnunciatorWizardTextViewModel => _locator.GetInstance<AnnunciatorWizardTextViewModel>();

        public ModuleConfigurationViewModel ModuleConfigurationViewModel => _locator.GetInstance<ModuleConfigurationViewModel>();

        public RegisterInfoViewModel RegisterInfoViewModel => _locator.GetInstance<RegisterInfoViewModel>();

        public LimitWizardViewModel LimitWizardViewModel => _locator.GetInstance<LimitWizardViewModel>();

        public LimitModuleBlockSetupViewModel LimitModuleBlockSetupViewModel => _locator.GetInstance<LimitModuleBlockSetupViewModel>();

        public LimitModuleInputSetupViewModel LimitModuleInputSetupViewModel => _locator.GetInstance<LimitModuleInputSetupViewModel>();

        #endregion Public Properties

        #region Private Methods

        private void RegisterServices()
        {
            // Routes ServiceLocator.Current to SimpleIoc.Default.
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);

            // The view model constructors receive SlateDeviceService and IWindowManager from these
            // registrations.
            SimpleIoc.Default.Register<SlateCommandLineHelper>();
            SimpleIoc.Default.Register<SlateDeviceDataProvider>();
            SimpleIoc.Default.Register<SlateStringsProvider>();
            SimpleIoc.Default.Register<SlateDeviceService>();
            SimpleIoc.Default.Register<IWindowConfiguration, WindowConfiguration>();
            // The true argument makes SimpleIoc create the window manager at registration instead
            // of on first request.
            SimpleIoc.Default.Register<IWindowManager, WindowManager>(true);

            SimpleIoc.Default.Register<MainViewModel>();
            SimpleIoc.Default.Register<AnnunciatorWizardViewModel>();
            SimpleIoc.Default.Register<AnnunciatorWizardTextViewModel>();
            SimpleIoc.Default.Register<ModuleConfigurationViewModel>();
            SimpleIoc.Default.Register<RegisterInfoViewModel>();
            SimpleIoc.Default.Register<LimitWizardViewModel>();
            SimpleIoc.Default.Register<LimitModuleBlockSetupViewModel>();
            SimpleIoc.Default.Register<LimitModuleInputSetupViewModel>();
        }

        /// <summary>
        /// Cleans up all the resources.
        /// </summary>
        public static void Cleanup()
        {
            // Drops all registrations and created instances from the shared default container, so
            // the view models must be registered again before the locator properties are used.
            SimpleIoc.Default.Reset();
        }

        #endregion Private Methods
    }
}
