/*
 * Drives the main module list window. When the view loads, a thread-pool work item copies the
 * device's designer modules into a private list, clears the loading flag and raises a change on
 * Modules; if that fails, it posts an error dialog and a shutdown notification back on the UI
 * thread. Choosing a module through SelectedModule updates which wizard buttons are visible. The
 * commands reload the device configuration before opening the module configuration window, the
 * annunciator wizard or the limit wizard as a modal window. Each command is created on first
 * access and the same instance is reused afterwards.
 */
namespace Honeywell.SLATE.Niagara.ModuleConfig.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Threading;
    using System.Windows;
    using Common.DataTypes;
    using Common.Services;
    using Common.WPF.Messages;
    using Common.WPF.Service;
    using Common.WPF.ViewModel;
    using Configuration;
    using GalaSoft.MvvmLight.CommandWpf;
    using GalaSoft.MvvmLight.Messaging;
    using GalaSoft.MvvmLight.Threading;
    using Messages;

    /// <summary>
    ///     This class contains properties that the main View can data bind to.
    /// </summary>
    public class MainViewModel : ViewModelNiagaraDialogBase
    {
        #region Private Fields

        private RelayCommand _moduleConfigCommand;
        private RelayCommand _annunciatorWizardOpenCommand;
        private RelayCommand _closeCommand;
        private RelayCommand _limitWizardOpenCommand;
        /// <summary>
        /// Filled only by ModuleDataLoadedCallback; Modules hands out copies of this list rather
        /// than the list itself.
        /// </summary>
        private List<ISlateModuleDesigner> _modules = new List<ISlateModuleDesigner>();
        /// <summary>
        /// Starts true so the view shows its loading state until the background load finishes.
        /// </summary>
        private bool _isDataLoading = true;

        #endregion Private Fields

        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the MainViewModel class.
        /// </summary>
        public MainViewModel(SlateDeviceService deviceService, IWindowManager windowManager)
            : base(deviceService, windowManager)
        {
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Each read wraps a new ObservableCollection around a copy of the list, so adding to
        /// _modules alone does not update the view; the view only sees loaded modules after a
        /// PropertyChanged for Modules makes it read the property again.
        /// </summary>
        public ObservableCollection<ISlateModuleDesigner> Modules =>
            new ObservableCollection<ISlateModuleDesigner>(_modules ?? (_modules = new List<ISlateModuleDesigner>()));
        
        #endregion Public Properties

        #region Private Methods

        private void ModuleDataLoadedCallback(object state)
        {
            try
            {
                // Runs on a thread-pool thread, so Device.DesignerModules is read off the UI
                // thread.
                foreach (var module in Device.DesignerModules)
                {
                    _modules.Add(module);
                }
                IsDataLoading = false;
                RaisePropertyChanged(nameof(Modules));
            }
            catch (Exception exc)
            {
                // Errors are reported on the UI thread, with the error dialog sent first and then
                // the shutdown request, so a failed load ends in a shutdown notification rather
                // than an empty list.
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    MessengerInstance.Send(new ShowDialogMessage(DialogTypes.Error, exc.Message));
                    MessengerInstance.Send(new NotificationMessage(Notifications.NotifyShutdown));
                });
            }
        }

        #endregion Private Methods

        #region Public Overrides

        public override ISlateModuleDesigner SelectedModule
        {
            get
            {
                return base.SelectedModule;
            }
            set
            {
                // Returning on an unchanged value avoids raising the two visibility notifications
                // for nothing.
                if (base.SelectedModule == value)
                {
                    return;
                }

                base.SelectedModule = value;
                // Both visibility flags are derived from SelectedModule, so they must be raised
                // again whenever it changes.
                RaisePropertyChanged(nameof(IsAnnunciatorWizardVisible));
                RaisePropertyChanged(nameof(IsLimitWizardVisible));
            }
        }

        #endregion Public Overrides

        #region Public Properties

        /// <summary>
        /// With no module selected the null-conditional yields null, which never equals an enum
        /// value, so the flag is false.
        /// </summary>
        public bool IsAnnunciatorWizardVisible => SelectedModule?.ModuleType == ModuleTypes.Annunciator;

        public bool IsLimitWizardVisible => SelectedModule?.ModuleType == ModuleTypes.Limit;

        public RelayCommand AnnunciatorWizardOpenCommand =>
            _annunciatorWizardOpenCommand ??
            (_annunciatorWizardOpenCommand = new RelayCommand(OpenAnnunciatorWizard));

        public RelayCommand CloseCommand => _closeCommand ?? (_closeCommand = new RelayCommand(() =>
        {
            MessengerInstance.Send(new NotificationMessage(Notifications.NotifyShutdown));
        }));

        /// <summary>
        /// The command can run only while a module is selected.
        /// </summary>
        public RelayCommand ModuleConfigCommand => 
            _moduleConfigCommand ??
            (_moduleConfigCommand = new RelayCommand(OpenModuleConfigurationWindow, () => SelectedModule != null));

        /// <summary>
        /// Returns the same command instance as ModuleConfigCommand, so clicking a module and the
        /// configure action behave identically.
        /// </summary>
        public RelayCommand ModuleClickCommand => ModuleConfigCommand;

        public RelayCommand LimitWizardOpenCommand =>
            _limitWizardOpenCommand ??
            (_limitWizardOpenCommand = new RelayCommand(OpenLimitWizard));

        public bool IsDataLoading {
            get { return _isDataLoading; }
            set {
                if (_isDataLoading == value) return;
                _isDataLoading = value;
                // An empty property name tells WPF bindings that every property of the view model
                // changed, so all bindings refresh when loading ends.
                RaisePropertyChanged(string.Empty);
            }
        }

        public override void Loaded(object sender, RoutedEventArgs e)
        {
            // Queues the module load on the thread pool so the Loaded handler returns without
            // waiting for it.
            ThreadPool.QueueUserWorkItem(ModuleDataLoadedCallback);
            base.Loaded(sender, e);
        }

        #endregion Public Properties

        #region Command Handlers

        private void OpenAnnunciatorWizard()
        {
            // Reloading first makes the language check below read the current device
            // configuration.
            DeviceService.ReloadConfiguration();
            // With no language defined, the user is told to add one and the wizard is not opened.
            if (Device.Languages.Length == 0)
            {
                WindowManager.ShowDialog(DialogTypes.Information, "No profile language is defined. Please add a new language using \"Text Configuration\" tool.");
                return;
            }

            WindowManager.ShowModalWindow(ModuleConfigWindow.AnnunciatorWizard, ModuleConfigWindow.Main);
        }

        private void OpenModuleConfigurationWindow()
        {
            DeviceService.ReloadConfiguration();
            WindowManager.ShowModalWindow(ModuleConfigWindow.ModuleConfig, ModuleConfigWindow.Main);
        }

        private void OpenLimitWizard()
        {
            DeviceService.ReloadConfiguration();
            WindowManager.ShowModalWindow(ModuleConfigWindow.LimitWizard, ModuleConfigWindow.Main);
        }

        #endregion Command Handlers
    }
}
