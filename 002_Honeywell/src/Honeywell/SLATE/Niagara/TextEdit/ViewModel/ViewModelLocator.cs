using GalaSoft.MvvmLight.Ioc;
using Honeywell.SLATE.Common.Helpers;
using Honeywell.SLATE.Common.DataLayer;
using Honeywell.SLATE.Common.Services;
using Honeywell.SLATE.Common.WPF.Configuration;
using Honeywell.SLATE.Common.WPF.Service;
using Honeywell.SLATE.Niagara.TextEdit.Configuration;
using Honeywell.SLATE.Niagara.TextEdit.Services;

using CommonServiceLocator;

namespace Honeywell.SLATE.Niagara.TextEdit.ViewModel
{
    /// <summary>
    /// This class contains static references to all the view models in the
    /// application and provides an entry point for the bindings.
    /// <para>
    /// See http://www.galasoft.ch/mvvm
    /// </para>
    /// </summary>
    public class ViewModelLocator
    {
        /// <summary>
        /// Captured once in the constructor, so RegisterServices must have set the locator provider
        /// before the first locator instance is created; a later provider change is not seen by
        /// this instance.
        /// </summary>
        private readonly IServiceLocator _locator;

        /// <summary>Initializes a new instance of the ViewModelLocator class.</summary>
        public ViewModelLocator()
        {
            _locator = ServiceLocator.Current;
        }

        /// <summary>
        /// Static constructor that handles Design time initialization
        /// </summary>
        static ViewModelLocator()
        {
            // Design time initialization of all the services
            if (GalaSoft.MvvmLight.ViewModelBase.IsInDesignModeStatic)
            {
                // Design Mode doesn't take in command line arguments.
                // Need to setup default.
                RegisterServices();
            }
        }
 
        /// <summary>Gets the MainViewModel property.</summary>
        public MainViewModel MainViewModel
        {
            // Each getter resolves through SimpleIoc, which returns the same cached instance for a
            // type on every call unless another key is used.
            get { return _locator.GetInstance<MainViewModel>(); }
        }

        /// <summary>Gets the EditorViewModel property.</summary>
        public EditorViewModel EditorViewModel
        {
            get { return _locator.GetInstance<EditorViewModel>(); }
        }

        /// <summary>Gets the SelectNewLanguageViewModel property.</summary>
        public SelectNewLanguageViewModel SelectNewLanguageViewModel
        {
            get { return _locator.GetInstance<SelectNewLanguageViewModel>(); }
        }

        /// <summary>Gets the ImportViewModel property.</summary>
        public ImportViewModel ImportViewModel
        {
            get { return _locator.GetInstance<ImportViewModel>(); }
        }

        /// <summary>Registration of all services used by the view models</summary>
        public static void RegisterServices()
        {
            // Must run before any ServiceLocator.Current access, because the instance constructor
            // reads Current.
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);

            // Helpers
            SimpleIoc.Default.Register<SlateCommandLineHelper>();

            
            // Data layer
            // Device Data Provider
            SimpleIoc.Default.Register<SlateDeviceDataProvider>();
            // Strings Data Provider
            SimpleIoc.Default.Register<SlateStringsProvider>();

            // Services
            SimpleIoc.Default.Register<SlateDeviceService>();
            SimpleIoc.Default.Register<IWindowConfiguration, WindowConfiguration>();
            // The true argument creates the window manager immediately at registration instead of
            // on first request, so its dependencies above must already be registered.
            SimpleIoc.Default.Register<IWindowManager, WindowManager>(true);
            SimpleIoc.Default.Register<FileSelectionService>();
            // The view models are registered after the services they may take in their
            // constructors, although SimpleIoc resolves constructor arguments only when an
            // instance is created.
            SimpleIoc.Default.Register<EditorViewModel>();

            SimpleIoc.Default.Register<MainViewModel>();
            SimpleIoc.Default.Register<SelectNewLanguageViewModel>();
            SimpleIoc.Default.Register<ImportViewModel>();
        }

        /// <summary>Cleanup method -- put the application to a known state</summary>
        public static void Cleanup()
        {
        }
    }
}
