/*
 * Backs the module configuration window, which pages through the selected module's configurable
 * register categories one screen at a time. _categoryNumber holds the current screen index. The
 * previous and next commands, or the Left and Right keys, move it with wrap-around. Until a
 * category is chosen, SelectedCategory falls back to the first one, and Registers shows only the
 * registers of that category. While open, the window listens for ShowRegisterInfoMessage to open
 * the register details window; on closing it offers to save unsaved module settings and then
 * unregisters from the messenger. Protect mode is on by default and keeps import disabled.
 */
namespace Honeywell.SLATE.Niagara.ModuleConfig.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using Common.DataLayer;
    using Common.DataTypes;
    using Common.DataTypesRegister;
    using Common.Services;
    using Common.WPF.Messages;
    using Common.WPF.Service;
    using Common.WPF.ViewModel;
    using Configuration;
    using GalaSoft.MvvmLight.CommandWpf;
    using Messages;

    public class ModuleConfigurationViewModel : ViewModelNiagaraDialogBase
    {
        #region Private Fields

        /// <summary>
        /// Null means no explicit choice; the getter then falls back to the first category.
        /// </summary>
        private RegisterCategory _selectedCategory;
        /// <summary>
        /// Zero-based index of the current screen within Categories, kept in step with
        /// _selectedCategory by the navigation commands.
        /// </summary>
        private int _categoryNumber;
        private RelayCommand _close;
        private RelayCommand _goToNext;
        private RelayCommand _goToPrevious;
        private RelayCommand<EventArgs> _keyDown;
        private RelayCommand _importConfig;
        private RelayCommand _exportConfig;
        /// <summary>
        /// Starts true, so IsEditEnabled and the import command start out disabled.
        /// </summary>
        private bool _isProtectModeActive = true;

        #endregion Private Fields

        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the ModuleConfigurationViewModel class.
        /// </summary>
        public ModuleConfigurationViewModel(SlateDeviceService deviceService, IWindowManager windowManager)
            : base(deviceService, windowManager)
        {
        }

        #endregion Constructors

        #region Public Overrides

        public override void Loaded(object sender, RoutedEventArgs eventArgs)
        {
            // This registration is paired with the Unregister call in Closing.
            MessengerInstance.Register<ShowRegisterInfoMessage>(this, ShowRegisterInfo);
            // Returns to the first screen; if the value was already null, the setter returns early
            // and no refresh happens.
            SelectedCategory = null;
        }

        public override void Closing(object sender, CancelEventArgs eventArgs)
        {
            // SelectedModule is read without a null check, so a module must be selected whenever
            // this window closes.
            if (!SelectedModule.IsSettingsSaved)
            {
                if (WindowManager.ShowDialog(DialogTypes.YesNo, "Do you wish to save your changes before closing?") ==
                    MessageBoxResult.Yes)
                {
                    Save.Execute(null);
                }
                else
                {
                    try
                    {
                        // Choosing No reloads the device configuration instead of saving; a reload
                        // failure is reported through the messenger and does not stop the close.
                        DeviceService.ReloadConfiguration();
                    }
                    catch (Exception ex)
                    {
                        MessengerInstance.Send(new ShowDialogMessage(DialogTypes.Error, $"Configuration error. {ex.Message}"));
                    }
                }
            }

            // The close is never cancelled here, and every messenger registration of this instance
            // is removed whichever answer was given.
            MessengerInstance.Unregister(this);
        }

        #endregion Public Overrides

        #region Private Methods

        private void ShowRegisterInfo(ShowRegisterInfoMessage message)
        {
            // Set before the window opens so the register details window has the register carried
            // by the message.
            SelectedRegister = message.SelectedRegister;
            WindowManager.ShowModalWindow(ModuleConfigWindow.RegisterInfo, ModuleConfigWindow.ModuleConfig);
        }

        #endregion Private Methods

        #region Public Properties

        private RegisterCategory[] Categories => SelectedModule.ConfigurableCategories;

        private RegisterCategory SelectedCategory
        {
            get
            {
                // Null when the module has no configurable categories.
                return _selectedCategory ?? Categories.FirstOrDefault();
            }

            set
            {
                if (_selectedCategory == value)
                {
                    return;
                }

                _selectedCategory = value;

                // Only a null choice resets the index; for a real category the navigation commands
                // have already set _categoryNumber.
                if (value == null)
                {
                    _categoryNumber = 0;
                }

                // Registers and SelectedCategoryText are computed on read, so the view needs this
                // refresh to show the new category.
                RefreshBindings();
            }
        }

        /// <summary>
        /// Filtered afresh on every read, comparing each register's category to SelectedCategory
        /// with ==.
        /// </summary>
        public IEnumerable<ISlateRegisterDesigner> Registers => SelectedModule.ConfigurableRegisters.Where(r => r.Category == SelectedCategory);

        public string NavigationText { get { return $"{Device.StationName} : {Device.DeviceName} : {SelectedModule}"; } }
        /// <summary>
        /// Shown one-based: with index 2 and five categories the text reads "Configuration Screen 3
        /// of 5: " followed by the category.
        /// </summary>
        public string SelectedCategoryText { get { return $"Configuration Screen {_categoryNumber + 1} of {Categories.Length}: {SelectedCategory}"; } }

        public RelayCommand Close => _close ?? (_close = new RelayCommand(CloseModuleConfiguration));

        public bool IsProtectModeActive
        {
            get
            {
                return _isProtectModeActive;
            }

            set
            {
                if (_isProtectModeActive == value)
                {
                    return;
                }

                _isProtectModeActive = value;
                // The empty name refreshes every binding, and IsEditEnabled is also raised by
                // name.
                RaisePropertyChanged(string.Empty);
                RaisePropertyChanged(nameof(IsEditEnabled));
            }
        }

        public bool IsEditEnabled => !IsProtectModeActive;

        /// <summary>
        /// Enabled only when a module is selected and it has at least one configurable category;
        /// with no module, null compared with 0 is false.
        /// </summary>
        public RelayCommand GoToPrevious => _goToPrevious ?? (_goToPrevious = new RelayCommand(() =>
        {
            // Wraps backward: with five categories, index 0 goes to 4, and any other index steps
            // down by one.
            _categoryNumber = _categoryNumber == 0 ? Categories.Length - 1 : _categoryNumber - 1;
            SelectedCategory = Categories[_categoryNumber];
        }, () => SelectedModule?.ConfigurableCategories.Length > 0));

        public RelayCommand GoToNext => _goToNext ?? (_goToNext = new RelayCommand(() =>
        {
            // Wraps from the last screen to the first; with 5 categories, index 4 goes to 0. With
            // no categories neither command runs, keys included.
            _categoryNumber = (_categoryNumber + 1) % Categories.Length;
            SelectedCategory = Categories[_categoryNumber];
        }, () => SelectedModule?.ConfigurableCategories.Length > 0));

        public RelayCommand<EventArgs> KeyDown => _keyDown ?? (_keyDown = new RelayCommand<EventArgs>(args =>
        {
            // The parameter is cast to KeyEventArgs, so the command expects key events; keys other
            // than Left and Right are ignored.
            switch (((KeyEventArgs)args).Key)
            {
                case Key.Left:
                    GoToPrevious.Execute(null);
                    break;
                case Key.Right:
                    GoToNext.Execute(null);
                    break;
            }
        }));

        /// <summary>
        /// Import changes registers, so it is enabled only while protect mode is off; export stays
        /// available regardless.
        /// </summary>
        public RelayCommand ImportConfig => _importConfig ?? (_importConfig = new RelayCommand(ImportModuleConfiguration, () => IsEditEnabled));

        public RelayCommand ExportConfig => _exportConfig ?? (_exportConfig = new RelayCommand(ExportModuleConfiguration));

        #endregion Public Properties

        #region Command Handlers

        private void CloseModuleConfiguration()
        {
            WindowManager.CloseWindow(ModuleConfigWindow.ModuleConfig);
        }

        private void ImportModuleConfiguration()
        {
            var filePath = WindowManager.ShowOpenFileDialog("Module Configuration Files (.cfg)|*.cfg|All Files (*.*)|*.*");
            // A null or empty path means the dialog was cancelled.
            if (string.IsNullOrEmpty(filePath))
            {
                return;
            }

            try
            {
                // The returned count of updated registers is reported to the user.
                var importCount = SlateDeviceDataProvider.ImportModuleConfiguration(SelectedModule, filePath);

                WindowManager.ShowDialog(DialogTypes.Information, $"Configuration import successful. Number of updated registers: {importCount}.");
            }
            catch (Exception ex)
            {
                WindowManager.ShowDialog(DialogTypes.Warning, $"Configuration import error. {ex.Message}");
            }
            finally
            {
                // Runs after success and failure alike, so the screen shows whatever register
                // changes the import made before any error.
                RefreshBindings();
            }
        }

        private void ExportModuleConfiguration()
        {
            // The suggested file name joins module name and version, with slashes and dots
            // replaced by underscores: name "A/B" and version "2.1" give "A_B_2_1".
            var filePath = WindowManager.ShowSaveFileDialog("Export Module Configuration Changes", "Module Configuration Files (.cfg)|*.cfg|All Files (*.*)|*.*",
                $"{SelectedModule.Name}_{SelectedModule.ModuleVersion}".Replace('/', '_').Replace('.', '_'));

            if (string.IsNullOrEmpty(filePath))
            {
                return;
            }

            try
            {
                SlateDeviceDataProvider.ExportModuleConfiguration(SelectedModule, filePath);
                WindowManager.ShowDialog(DialogTypes.Information, "Configuration export successful.");
            }
            catch (Exception ex)
            {
                // Export errors go through the messenger, whereas import errors use WindowManager
                // directly.
                MessengerInstance.Send(new ShowDialogMessage(DialogTypes.Warning, $"Module configuration export error. {ex.Message}"));
            }
        }

        #endregion Command Handlers
    }
}
