namespace Honeywell.SLATE.Niagara.ModuleConfig.ViewModel
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;

    using Common.DataTypes;
    using Common.DataTypesRegister;
    using Common.Services;
    using Common.WPF.Service;
    using Common.WPF.ViewModel;

    using Configuration;

    using GalaSoft.MvvmLight.CommandWpf;
    using GalaSoft.MvvmLight.Messaging;

    /// <summary>
    /// Represents a view model for module block window in Limit Module Wizard.
    /// </summary>
    public class LimitModuleBlockSetupViewModel : ViewModelNiagaraDialogBase
    {
        #region fields
        /// <summary>
        /// The block tabs are fixed at 12, indexed 0 to 11, regardless of module content.
        /// </summary>
        private const int BlocksCount = 12;

        private IEnumerable<LimitBlockConfig> _limitBlocks;
        private LimitBlockConfig _selectedLimitBlock;

        private RelayCommand _close;
        #endregion
        public override void Loaded(object sender, RoutedEventArgs eventArgs)
        {
            // Clearing the caches on each load makes the tabs rebuild from the module's current
            // registers rather than a previously opened window.
            _limitBlocks = null;
            _selectedLimitBlock = null;
            RefreshBindings();
        }

        /// <summary>
        /// Method called before a window is closed.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="eventArgs">The event arguments</param>
        public override void Closing(object sender, CancelEventArgs eventArgs)
        {
            SaveChangesDialog("Do you wish to save your changes before closing?");
        }

        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="LimitModuleBlockSetupViewModel"/> class.
        /// </summary>
        /// <param name="deviceService">The device service.</param>
        /// <param name="windowManager">The window manager.</param>
        public LimitModuleBlockSetupViewModel(SlateDeviceService deviceService, IWindowManager windowManager)
            : base(deviceService, windowManager)
        {
        }
        #endregion

        #region properties
        /// <summary>
        /// Gets the limit blocks.
        /// </summary>
        public IEnumerable<LimitBlockConfig> LimitBlocks
        {
            get { return _limitBlocks ?? (_limitBlocks = GetLimitBlocks()); }
        }

        /// <summary>
        /// Gets or sets the selected limit block.
        /// </summary>
        public LimitBlockConfig SelectedLimitBlock
        {
            get
            {
                return _selectedLimitBlock ?? (_selectedLimitBlock = LimitBlocks.FirstOrDefault());
            }

            set
            {
                if (_selectedLimitBlock == value)
                {
                    return;
                }

                _selectedLimitBlock = value;
                RefreshBindings();
            }
        }

        /// <summary>
        /// Gets a value indicating whether module enabled register is at "Trigger burner" option.
        /// </summary>
        public bool IsBurnerSelectorVisible
        {
            get
            {
                // Enable option value 3 is the one that links the block to a burner, matching the
                // check in SelectedEnableOption.
                return SelectedEnableOption.Value == (int)LimitBlockConfig.BlockEnableOptions.BurnerControlNotification;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Module is enabled.
        /// </summary>
        public SlateEnumItem SelectedEnableOption
        {
            get
            {
                return SelectedLimitBlock.ModuleEnabledRegister.SelectedEnumItem;
            }

            set
            {
                if (value == null || SelectedLimitBlock.ModuleEnabledRegister.SelectedEnumItem == value)
                {
                    return;
                }

                SelectedLimitBlock.ModuleEnabledRegister.SetEnumValue(value);
                // Choosing option 3 links the first burner at once; any other option resets the
                // burner register so no stale link stays behind. If there are no burners, null is
                // passed and the register is reset.
                if (value.Value == (int)LimitBlockConfig.BlockEnableOptions.BurnerControlNotification)
                {
                    SelectedBurner = Burners.FirstOrDefault();
                }
                else
                {
                    SelectedBurner = null;
                }

                RaisePropertyChanged();
                RaisePropertyChanged(() => IsBurnerSelectorVisible);
            }
        }

        /// <summary>
        /// Gets all available burners.
        /// </summary>
        public IEnumerable<ISlateModuleDesigner> Burners
        {
            get
            {
                return Device.DesignerModules.Where(m => m.ModuleType == ModuleTypes.Burner);
            }
        }

        /// <summary>
        /// Gets or sets the selected burner.
        /// </summary>
        public ISlateModuleDesigner SelectedBurner
        {
            get
            {
                // The burner register stores the module number as text; no match, including after
                // a reset, gives null.
                return Device.DesignerModules.FirstOrDefault(m => m.ModuleNumber.ToString() == SelectedLimitBlock.BurnerIdRegister.Value);
            }

            set
            {
                var burnerRegister = SelectedLimitBlock.BurnerIdRegister;
                if (value == null)
                {
                    burnerRegister.Reset();
                }
                else
                {
                    // Equal values return early, so no change notification is raised.
                    if (burnerRegister.Value == value.ModuleNumber.ToString())
                    {
                        return;
                    }

                    burnerRegister.Value = value.ModuleNumber.ToString();
                }

                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Gets the command for closing the window.
        /// </summary>
        public RelayCommand Close
        {
            get
            {
                // The block window closes without a save prompt here; the prompt comes from
                // Closing.
                return _close ?? (_close = new RelayCommand(() => WindowManager.CloseWindow(ModuleConfigWindow.LimitBlockSetup), false));
            }
        }
        #endregion

        /// <summary>
        /// Gets all 12 block tabs.
        /// </summary>
        /// <returns>The collection of all block tabs.</returns>
        private IEnumerable<LimitBlockConfig> GetLimitBlocks()
        {
            var result = new List<LimitBlockConfig>();
            for (uint i = 0; i < BlocksCount; i++)
            {
                result.Add(new LimitBlockConfig(SelectedModule, i));
            }

            return result;
        }
    }
}
