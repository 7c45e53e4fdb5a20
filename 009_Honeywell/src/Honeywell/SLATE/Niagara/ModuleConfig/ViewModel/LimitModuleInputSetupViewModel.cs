/*
 * Backs the limit input setup dialog. It lists the selected module's limit inputs, tracks one
 * chosen input, and maps the bound fields onto that input's type, subtype, drive and output-unit
 * registers. The input list and the selection are built lazily and cleared in Loaded, so each
 * opening of the window reads the module again. Changing the input type cascades: it writes the
 * type register, picks the first allowed subtype, resets the drive value and then refreshes every
 * binding. The units category lives only in this view model: it is derived from the unit register
 * until the user picks one, and picking a category selects that category's first unit.
 */
namespace Honeywell.SLATE.Niagara.ModuleConfig.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;

    using Common.DataLayer;
    using Common.DataTypes;
    using Common.DataTypesRegister;
    using Common.Services;
    using Common.WPF.Service;
    using Common.WPF.ViewModel;

    using Configuration;

    using GalaSoft.MvvmLight.CommandWpf;
    using GalaSoft.MvvmLight.Messaging;

    /// <summary>
    /// Represents a view model for input window in Limit Module Wizard.
    /// </summary>
    public sealed class LimitModuleInputSetupViewModel : ViewModelNiagaraDialogBase
    {
        #region fields
        /// <summary>
        /// Drive value written when the type switches to RTD. LimitInputConfig.DriveValue throws
        /// for RTD values outside 1 to 10, so this default must stay in that range.
        /// </summary>
        private const float RtdDriveDefaultValue = 1.0f;
        /// <summary>
        /// Drive value written when the type switches to any type other than RTD.
        /// </summary>
        private const float VoltageDriveDefaultValue = 0;

        private IEnumerable<LimitInputConfig> _limitInputs;
        private LimitInputConfig _selectedLimitInput;
        /// <summary>
        /// Cached units category. Null means it is derived again from the selected input's unit
        /// register on the next read.
        /// </summary>
        private string _selectedUnitsCategory;

        private RelayCommand _close;
        #endregion

        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="LimitModuleInputSetupViewModel"/> class.
        /// </summary>
        /// <param name="deviceService">The device service.</param>
        /// <param name="windowManager">The window manager.</param>
        public LimitModuleInputSetupViewModel(SlateDeviceService deviceService, IWindowManager windowManager)
            : base(deviceService, windowManager)
        {
        }
        /// <summary>
        /// Clears the cached inputs, selection and category so the next binding reads rebuild them
        /// from SelectedModule. RefreshBindings then makes the view pull those fresh values.
        /// </summary>
        public override void Loaded(object sender, RoutedEventArgs eventArgs)
        {
            _limitInputs = null;
            _selectedLimitInput = null;
            _selectedUnitsCategory = null;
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
        #endregion

        #region input properties
        /// <summary>
        /// Gets the limit inputs.
        /// </summary>
        public IEnumerable<LimitInputConfig> LimitInputs
        {
            get
            {
                // Built once per Loaded. GetLimitInputs throws a SlateException when the module
                // lacks its captions register.
                return _limitInputs ?? (_limitInputs = LimitInputConfig.GetLimitInputs(SelectedModule));
            }
        }

        /// <summary>
        /// Gets or sets the selected limit input.
        /// </summary>
        public LimitInputConfig SelectedLimitInput
        {
            get
            {
                // The first time it is read, the selection defaults to the first listed input.
                return _selectedLimitInput ?? (_selectedLimitInput = LimitInputs.FirstOrDefault());
            }

            set
            {
                if (_selectedLimitInput == value)
                {
                    return;
                }

                // The save prompt runs before the field changes, so it covers edits made to the
                // input being left.
                SaveChangesDialog("Do you wish to save your changes before changing to another input?");

                _selectedLimitInput = value;
                // Forces the category to be derived again from the newly selected input's unit
                // register.
                _selectedUnitsCategory = null;
                RefreshBindings();
            }
        }

        /// <summary>
        /// Gets the input types.
        /// </summary>
        public IEnumerable<SlateEnumItem> InputTypes
        {
            get
            {
                return SelectedLimitInput.InputTypeRegister.Enums;
            }
        }

        /// <summary>
        /// Gets or sets the selected type.
        /// </summary>
        public SlateEnumItem SelectedInputType
        {
            get
            {
                return SelectedLimitInput.InputTypeRegister.SelectedEnumItem;
            }

            set
            {
                var register = SelectedLimitInput.InputTypeRegister;
                // Reselecting the current type returns early, so the subtype and drive are not
                // reset.
                if (register.SelectedEnumItem == value)
                {
                    return;
                }

                // The type register must be written first, because GetFirstSubtype and InputType
                // both read it. For example, choosing NtcSensorInput gives subtype 2, the first
                // entry in its subtype map, while a type with no map entry gets the register's
                // first enum item.
                register.Value = value.Value.ToString();
                SelectedInputSubtype = SelectedLimitInput.GetFirstSubtype();
                // The drive setter below skips the write when the new value is within 0.0001 of
                // the stored one.
                if (SelectedLimitInput.InputType == LimitInputConfig.LimitIoTypes.RtdInput)
                {
                    DriveValue = RtdDriveDefaultValue;
                }
                else
                {
                    DriveValue = VoltageDriveDefaultValue;
                }

                // Updates everything that depends on the type: the subtype list and its
                // visibility, the input unit, and the drive visibility and units.
                RefreshBindings();
            }
        }

        /// <summary>
        /// Gets the input subtypes.
        /// </summary>
        public IEnumerable<SlateEnumItem> InputSubtypes
        {
            get
            {
                return SelectedLimitInput.InputSubtypes;
            }
        }

        /// <summary>
        /// Gets or sets the selected subtype.
        /// </summary>
        public SlateEnumItem SelectedInputSubtype
        {
            get
            {
                return SelectedLimitInput.InputSubtypeRegister.SelectedEnumItem;
            }

            set
            {
                // A null value is ignored, which leaves the register unchanged.
                if (value == null || SelectedLimitInput.InputSubtypeRegister.SelectedEnumItem == value)
                {
                    return;
                }

                SelectedLimitInput.InputSubtypeRegister.Value = value.Value.ToString();
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Gets a value indicating whether subtype selector should be visible.
        /// </summary>
        public bool IsSubtypeVisible
        {
            get
            {
                // True only for types that have an entry in the subtype map: the two thermocouple
                // types, NTC, three-wire NTC and RTD.
                return SelectedLimitInput.InputSubtypes.Any();
            }
        }
        #endregion

        #region output properties
        /// <summary>
        /// Gets the possible unit categories.
        /// </summary>
        public IEnumerable<string> UnitsCategories
        {
            get
            {
                return SlateUnitsDataProvider.UnitsCategories;
            }
        }

        /// <summary>
        /// Gets or sets the selected units category.
        /// </summary>
        public string SelectedOutputUnitsCategory
        {
            get
            {
                // Derived from the BACnet code that is currently stored in the unit register.
                return _selectedUnitsCategory ?? (_selectedUnitsCategory = SlateUnitsDataProvider.GetCategory(SelectedOutputUnitsType.BacNetCode));
            }

            set
            {
                if (_selectedUnitsCategory == value)
                {
                    return;
                }

                // Stores the category and announces the new unit list before picking its first
                // unit, so the unit register follows the category change.
                _selectedUnitsCategory = value;
                RaisePropertyChanged();
                RaisePropertyChanged(() => OutputUnitsTypes);
                SelectedOutputUnitsType = OutputUnitsTypes.FirstOrDefault();
            }
        }

        /// <summary>
        /// Gets the possible units depending on selected category.
        /// </summary>
        public IEnumerable<SlateUnit> OutputUnitsTypes
        {
            get
            {
                return SlateUnitsDataProvider.GetUnits(SelectedOutputUnitsCategory);
            }
        }

        /// <summary>
        /// Gets or sets the selected units type.
        /// </summary>
        public SlateUnit SelectedOutputUnitsType
        {
            get
            {
                // The register holds the BACnet code as a decimal string. uint.Parse throws if the
                // stored text is not numeric.
                return SlateUnitsDataProvider.GetUnit(uint.Parse(SelectedLimitInput.OutputUnitRegister.Value));
            }

            set
            {
                // The comparison is on the code's string form, so selecting the current unit again
                // writes nothing.
                if (value == null || SelectedLimitInput.OutputUnitRegister.Value == value.BacNetCode.ToString())
                {
                    return;
                }

                SelectedLimitInput.OutputUnitRegister.Value = value.BacNetCode.ToString();
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Gets input units depending on selected input type.
        /// </summary>
        public string InputUnit
        {
            get
            {
                return SelectedLimitInput.InputUnit;
            }
        }
        #endregion

        /// <summary>
        /// Gets the command for closing the window.
        /// </summary>
        public RelayCommand Close
        {
            get
            {
                return _close ?? (_close = new RelayCommand(() =>
                {
                    // Order on close: offer to save, stop receiving messenger messages, then close
                    // the window.
                    SaveChangesDialog("Do you wish to save your changes before closing?");
                    MessengerInstance.Unregister(this);
                    WindowManager.CloseWindow(ModuleConfigWindow.LimitInputSetup);
                }, false));
            }
        }

        public bool IsDriveVisible
        {
            get
            {
                var type = SelectedLimitInput.InputType;
                // Only these three types expose a drive setting. Powered potentiometer and bridge
                // inputs show it in volts.
                return type == LimitInputConfig.LimitIoTypes.PoweredPotentiometerInput ||
                       type == LimitInputConfig.LimitIoTypes.RtdInput || type == LimitInputConfig.LimitIoTypes.BridgeInput;
            }
        }

        public string DriveUnits
        {
            get
            {
                // For RTD inputs the drive is a 1 to 10 setting rather than a voltage.
                if (SelectedLimitInput.InputType == LimitInputConfig.LimitIoTypes.RtdInput)
                {
                    return "1 - 10";
                }
                else
                {
                    return "Volts";
                }
            }
        }

        public float DriveValue
        {
            get
            {
                return SelectedLimitInput.DriveValue;
            }
            set
            {
                // Values within 0.0001 of the stored one count as unchanged, so float rounding
                // causes no register write or notification.
                if (Math.Abs(SelectedLimitInput.DriveValue - value) < 0.0001)
                {
                    return;
                }

                // For RTD inputs this throws an ArgumentException when the value is outside 1 to
                // 10.
                SelectedLimitInput.DriveValue = value;
                RaisePropertyChanged();
            }
        }
    }
}
