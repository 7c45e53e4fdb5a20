using GalaSoft.MvvmLight.Ioc;
using CommonServiceLocator;
using Honeywell.SLATE.Common.DataLayer;
using Honeywell.SLATE.Common.Helpers;
using Honeywell.SLATE.Common.Services;
using Honeywell.SLATE.Common.WPF.Configuration;
using Honeywell.SLATE.Common.WPF.Service;

namespace Honeywell.SLATE.Niagara.Reports.ViewModel
{
    /// <summary>
    /// <para>
    /// View model locator class is used for resolving a specific view model
    /// instance. This in turn, is used for binding to a relevant view.
    /// </para>
    /// <para>
    /// This class acts as a simple IOC based dependency injection container,
    /// enabling the resolution and injection of dependencies into a specific
    /// view model and ultimately a view. 
    /// </para>
    /// </summary>
    /// <remarks>
    /// This is an IOC container for resolving view models. The locator
    /// defines a property for each view model type, which resolves the
    /// instance requested. The instance is then passed on to the view
    /// by DataBinding.
    /// </remarks>
    public class ViewModelLocator
    {
        private readonly IServiceLocator _locator;

        public ViewModelLocator()
        {
            // The provider must be set before ServiceLocator.Current is read on the next line.
            RegisterServices();
            _locator = CommonServiceLocator.ServiceLocator.Current;
        }

        #region Setup
        /// <summary>
        /// Registers the application level services.
        /// </summary>
        private void RegisterServices()
        {
            CommonServiceLocator.ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);
            SimpleIoc.Default.Register<IWindowConfiguration, WindowConfiguration>();
            // Passing true creates the window manager immediately instead of on first request.
            SimpleIoc.Default.Register<IWindowManager, WindowManager>(true);
            SimpleIoc.Default.Register<SlateCommandLineHelper>();
            SimpleIoc.Default.Register<SlateDeviceDataProvider>();
            SimpleIoc.Default.Register<SlateStringsProvider>();
            // The view models receive this service through their constructors, so it has to be
            // registered alongside them. SimpleIoc returns the same instance for every view model.
            SimpleIoc.Default.Register<SlateDeviceService>();
            SimpleIoc.Default.Register<MainViewModel>();
            SimpleIoc.Default.Register<SystemErrorViewModel>();
            SimpleIoc.Default.Register<BlockResourceReportViewModel>();
            SimpleIoc.Default.Register<BacNetReportViewModel>();
            SimpleIoc.Default.Register<ModbusReportViewModel>();
        }
        #endregion Setup

        #region Properties
        /// <summary>
        /// SimpleIoc caches default instances, so each property returns the same view model every
        /// time.
        /// </summary>
        public MainViewModel MainViewModel => _locator.GetInstance<MainViewModel>();

        public SystemErrorViewModel SystemErrorViewModel => _locator.GetInstance<SystemErrorViewModel>();

        public BlockResourceReportViewModel BlockResourceReportViewModel => _locator.GetInstance<BlockResourceReportViewModel>();

        public BacNetReportViewModel BacNetReportViewModel => _locator.GetInstance<BacNetReportViewModel>();

        public ModbusReportViewModel ModbusReportViewModel => _locator.GetInstance<ModbusReportViewModel>();

        #endregion Properties

        #region Methods
        public static void Cleanup()
        { }
        #endregion Methods
    }
}
