/*
 * Presents device information from DeviceInfoDataProvider to the main window and tracks unsaved
 * edits with one flag. TextChanged sets the flag. Save writes the config file, clears the flag,
 * and can run only while the flag is set. Close asks about saving when the flag is set, then
 * closes the window through the window manager.
 */
using System.Collections.Generic;
using System.Windows;
using GalaSoft.MvvmLight.CommandWpf;
using Honeywell.SLATE.Common.DataLayer;
using Honeywell.SLATE.Common.DataTypes;
using Honeywell.SLATE.Common.WPF.Service;
using Honeywell.SLATE.Common.WPF.ViewModel;

namespace Honeywell.SLATE.Niagara.DeviceInfo.ViewModel
{
    public class MainViewModel : ViewModelSlateWindowBase
    {
        private readonly DeviceInfoDataProvider _dataProvider;
        private RelayCommand _save;
        private RelayCommand _textChanged;
        /// <summary>
        /// Set only by TextChanged and cleared only by Save. It drives both Save's availability and
        /// the close prompt.
        /// </summary>
        private bool _isTextChanged;

        public MainViewModel(IWindowManager windowManager, DeviceInfoDataProvider dataProvider) : base(windowManager)
        {
            _dataProvider = dataProvider;
        }

        #region Properties

        /// <summary>
        /// Read on every binding evaluation, so the title follows the provider's current internal
        /// name.
        /// </summary>
        public string Title { get { return "SLATE Device Information - " + _dataProvider.DeviceInternalName; } }
        public IEnumerable<DeviceInfoItem> WiresheetDesignFields { get { return _dataProvider.WiresheetInfo; } }
        public IEnumerable<DeviceInfoItem> WebDesignFields { get { return _dataProvider.WebProjectInfo; } }
        
        #endregion Properties

        #region Commands

        public RelayCommand Close
        {
            get
            {
                // Unlike Save and TextChanged, this command is not cached, so each read of Close
                // returns a new instance.
                return new RelayCommand(() =>
                {
                    if (_isTextChanged)
                    {
                        var result = WindowManager.ShowDialog(DialogTypes.YesNo, "Do you wish to save your changes before closing?");
                        if (result == MessageBoxResult.Yes)
                        {
                            // The flag is true at this point, so Save's can-execute condition
                            // holds. Any answer other than Yes closes without saving.
                            Save.Execute(null);
                        }
                    }
                    WindowManager.CloseWindow(DeviceInfoWindow.Main);
                });
            }
        }

        public RelayCommand Save
        {
            get
            {
                return _save ?? 
                    (_save = new RelayCommand(
                        () =>
                            {
                                _dataProvider.SaveConfigFile();
                                // Clearing the flag after a successful write disables Save and
                                // stops the close prompt. If SaveConfigFile throws, the flag stays
                                // set.
                                _isTextChanged = false;
                            },
                        () => (_isTextChanged))
                            );

            }
        }

        public RelayCommand TextChanged
        {
            get { return _textChanged ?? (_textChanged = new RelayCommand(() => _isTextChanged = true)); }
        }
        #endregion
    }
}
