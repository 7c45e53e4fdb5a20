/*
 * Serves as the base for dialog view models that edit device configuration through a shared
 * SlateDeviceService. Selection, the designer device and the data provider all live in the
 * service, so view models sharing it see the same state. It offers a Save command and a
 * save-or-reload prompt, and the command's save failures and the reload failures are reported as
 * dialogs.
 */
using GalaSoft.MvvmLight.CommandWpf;
using Honeywell.SLATE.Common.DataLayer;
using Honeywell.SLATE.Common.DataTypes;
using Honeywell.SLATE.Common.DataTypesRegister;
using Honeywell.SLATE.Common.Services;
using Honeywell.SLATE.Common.WPF.Messages;
using Honeywell.SLATE.Common.WPF.Service;
using System;
using System.Windows;

namespace Honeywell.SLATE.Common.WPF.ViewModel
{
    public abstract class ViewModelNiagaraDialogBase : ViewModelSlateWindowBase
    {
        protected readonly SlateDeviceService DeviceService;
        private RelayCommand _save;

        protected ViewModelNiagaraDialogBase(SlateDeviceService deviceService, IWindowManager windowManager) : base(windowManager)
        {
            DeviceService = deviceService;
        }

        protected ISlateDeviceDesigner Device => DeviceService.ActualDesignerDevice;

        public virtual ISlateModuleDesigner SelectedModule
        {
            get { return DeviceService?.SelectedModule; }
            set
            {
                // Assigning the value already held raises no change notification.
                if (DeviceService.SelectedModule == value)
                    return;

                DeviceService.SelectedModule = value;
                RaisePropertyChanged();
            }
        }

        public virtual ISlateRegisterDesigner SelectedRegister
        {
            get { return DeviceService.SelectedRegister; }
            set
            {
                if (DeviceService.SelectedRegister == value)
                    return;

                DeviceService.SelectedRegister = value;
                RaisePropertyChanged();
            }
        }

        protected SlateDeviceDataProvider DataProvider => DeviceService.DataProvider;

        /// <summary>
        /// Precondition: SelectedModule must be non-null. Nothing happens when its settings are
        /// already saved. Yes saves; any other result, including None when no dialog handler
        /// answered, reloads the configuration.
        /// </summary>
        protected void SaveChangesDialog(string text)
        {
            if (SelectedModule.IsSettingsSaved) return;

            var result = WindowManager.ShowDialog(DialogTypes.Question, text);
            if (result == MessageBoxResult.Yes)
            {
                // Exceptions from this save reach the caller; only the reload below is wrapped.
                DeviceService.SaveUserModuleConfig();
            }
            else
            {
                try
                {
                    DeviceService.ReloadConfiguration();
                }
                catch (Exception e)
                {
                    // Sent through MessengerInstance, which reaches SlateMainWindow's handler when
                    // it is the default messenger.
                    MessengerInstance.Send(new ShowDialogMessage(DialogTypes.Error, "Configuration error. " + e.Message));
                }
            }
        }

        public virtual RelayCommand Save
        {
            get
            {
                // Created once and cached, so bindings always get the same command instance.
                return _save ?? (_save = new RelayCommand(
                           () =>
                           {
                               try
                               {
                                   DeviceService.SaveUserModuleConfig();
                               }
                               catch (Exception e)
                               {
                                   MessengerInstance.Send(new ShowDialogMessage(DialogTypes.Warning,
                                       "Configuration was not saved. " + e.Message));
                               }
                           },
                           () =>
                           {
                               // The designer always sees the command enabled. At run time it is
                               // enabled only when a module is selected and its settings are
                               // unsaved; a null module makes the comparison false.
                               if (IsInDesignMode)
                                   return true;
                               return SelectedModule?.IsSettingsSaved == false;
                           }));
            }
        }
    }
}
