/*
 * Wires the app's object graph into SimpleIoc's default container and points ServiceLocator at it.
 * Resolving MainViewModel makes the container build its constructor dependencies, the window
 * manager and DeviceInfoDataProvider, from these registrations.
 */
using GalaSoft.MvvmLight.Ioc;
using Honeywell.SLATE.Common.DataLayer;
using Honeywell.SLATE.Common.Helpers;
using Honeywell.SLATE.Common.WPF.Configuration;
using Honeywell.SLATE.Common.WPF.Service;
using CommonServiceLocator;

namespace Honeywell.SLATE.Niagara.DeviceInfo.ViewModel
{
    public class ViewModelLocator
    {
        public ViewModelLocator()
        {
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);
            SimpleIoc.Default.Register<IWindowConfiguration, WindowConfiguration>();
            // The true argument makes SimpleIoc create the window manager now, rather than on
            // first request.
            SimpleIoc.Default.Register<IWindowManager, WindowManager>(true);
            SimpleIoc.Default.Register<SlateCommandLineHelper>();
            SimpleIoc.Default.Register<SlateDeviceDataProvider>();
            SimpleIoc.Default.Register<DeviceInfoDataProvider>();
            SimpleIoc.Default.Register<MainViewModel>();
        }

        /// <summary>
        /// SimpleIoc caches the default instance per type, so every read of this property returns
        /// the same view model.
        /// </summary>
        public MainViewModel MainViewModel { get { return ServiceLocator.Current.GetInstance<MainViewModel>(); } }

        public static void Cleanup()
        {
        }
    }
}
