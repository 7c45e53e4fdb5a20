/*
 * View model for one limit block. Each block takes 12 consecutive registers starting at register
 * 200, and its zero-based index selects which slice it reads. The properties expose those
 * registers. The assignment register picks which one or two limit inputs (cells A–D, input indexes
 * 0–3) feed the block. RefreshCellInfo turns the assignment value into _firstCell and _secondCell;
 * both the constructor and the assignment setter call it, and the cell name, type and range
 * properties read those two fields.
 */
using System.Collections.Generic;
using System.Linq;
using Honeywell.SLATE.Common.DataLayer;
using Honeywell.SLATE.Common.DataTypes;
using Honeywell.SLATE.Common.DataTypesRegister;
using Honeywell.SLATE.Common.Services;
using Honeywell.SLATE.Common.WPF.View;
using Honeywell.SLATE.Common.WPF.ViewModel;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace Honeywell.SLATE.Niagara.ModuleConfig.ViewModel
{
    public class LimitBlockConfig : ViewModelSlateBase
    {
        public enum BlockEnableOptions
        {
            BurnerControlNotification = 3
        }

        /// <summary>
        /// Values match the numbers stored in the assignment register; options 1–4 use one cell,
        /// and options 5–10 combine a pair.
        /// </summary>
        enum AssignmentOptionsEnum
        {
            CellA = 1,
            CellB = 2,
            CellC = 3,
            CellD = 4,
            ClosestOfAandB = 5,
            AverageOfAandB = 6,
            ClosestOfCandD = 7,
            AverageOfCandD = 8,
            DualTrackingOfAandB = 9,
            DualTrackingOfCandD = 10
        };

        AssignmentOptionsEnum SelectedAssignmentOptionEnum
        {
            get
            {
                // Enum.Parse accepts the numeric text, so "6" gives AverageOfAandB. A number with
                // no named member still parses and falls to the switch's default branch, while
                // non-numeric text that matches no member name throws.
                return (AssignmentOptionsEnum)System.Enum.Parse(typeof(AssignmentOptionsEnum), AssignmentRegister.Value);
            }
        }

        /// <summary>
        /// This one enum holds the base address (StartRegister), the per-block stride (Next) and
        /// the field offsets within a block.
        /// </summary>
        enum RegisterOffset
        {
            StartRegister = 200,

            Next = 12, // size of single LimitBlock structure

            Name = 0,
            Enable = 1,
            Assignment = 2,
            Direction = 3,
            Threshold = 4,
            Hysteresis = 5,
            DetectionTime = 6,
            RecoveryTime = 7,
            BurnerControl = 8,
        }

        private readonly List<LimitInputConfig> _limitInputs;

        private LimitInputConfig _firstCell;
        private LimitInputConfig _secondCell;

        private void RefreshCellInfo()
        {
            // Cleared first so that single-cell options leave no stale second cell; every branch
            // below sets _firstCell.
            _secondCell = null;

            switch (SelectedAssignmentOptionEnum)
            {
                case AssignmentOptionsEnum.CellA:
                    // First throws if _limitInputs has no input with this index.
                    _firstCell = _limitInputs.First(i => i.Index == 0);
                    break;
                case AssignmentOptionsEnum.ClosestOfAandB:
                case AssignmentOptionsEnum.AverageOfAandB:
                case AssignmentOptionsEnum.DualTrackingOfAandB:
                    _firstCell = _limitInputs.First(i => i.Index == 0);
                    _secondCell = _limitInputs.First(i => i.Index == 1);
                    break;
                case AssignmentOptionsEnum.CellB:
                    _firstCell = _limitInputs.First(i => i.Index == 1);
                    break;
                case AssignmentOptionsEnum.CellC:
                    _firstCell = _limitInputs.First(i => i.Index == 2);
                    break;
                case AssignmentOptionsEnum.ClosestOfCandD:
                case AssignmentOptionsEnum.AverageOfCandD:
                case AssignmentOptionsEnum.DualTrackingOfCandD:
                    _firstCell = _limitInputs.First(i => i.Index == 2);
                    _secondCell = _limitInputs.First(i => i.Index == 3);
                    break;
                case AssignmentOptionsEnum.CellD:
                    _firstCell = _limitInputs.First(i => i.Index == 3);
                    break;
                default:
                    _firstCell = null;
                    _secondCell = null;
                    break;
            }
            // Only IsSecondCellActive is notified here; the assignment setter raises a full
            // refresh afterwards.
            RaisePropertyChanged(() => IsSecondCellActive);
        }

        readonly ISlateModuleDesigner _selectedModule;
        readonly uint _index;

        ISlateRegisterDesigner GetRegister(RegisterOffset offset)
        {
            // Address = 200 + index × 12 + offset; for example, block index 2's Threshold is 200 +
            // 24 + 4 = 228.
            return _selectedModule.GetDesignerRegister(
                (ulong) RegisterOffset.StartRegister + _index * (ulong) RegisterOffset.Next + (ulong) offset);
        }
        
        public uint BlockNumber
        {
            get
            {
                // One-based number used in the default name and ToString, so index 0 is block 1.
                return _index + 1;
            }
        }

        public ISlateRegisterDesigner ModuleNameRegister
        {
            get
            {
                return GetRegister(RegisterOffset.Name);
            }
        }

        public ISlateRegisterDesigner ModuleEnabledRegister
        {
            get
            {
                return GetRegister(RegisterOffset.Enable);
            }
        }

        public ISlateRegisterDesigner BurnerIdRegister
        {
            get
            {
                return GetRegister(RegisterOffset.BurnerControl);
            }
        }

        public ISlateRegisterDesigner AssignmentRegister
        {
            get
            {
                return GetRegister(RegisterOffset.Assignment);
            }
        }

        public LimitBlockConfig(ISlateModuleDesigner selectedModule, uint index)
        {
            _selectedModule = selectedModule;
            _index = index;

            _limitInputs = LimitInputConfig.GetLimitInputs(_selectedModule);

            // An empty or default name is replaced with "Block N" before the cells are resolved.
            if (ModuleNameRegister.Value == string.Empty || ModuleNameRegister.IsValueDefault)
            {
                ModuleNameRegister.Value = string.Format("Block {0}", BlockNumber);
            }
            // Resolves the cells from the assignment already stored in the module, so the cell
            // properties are valid right after construction.
            RefreshCellInfo();
        }
        
        public SlateEnumItem SelectedAssignmentOption
        {
            get
            {
                return AssignmentRegister.SelectedEnumItem;
            }
            set
            {
                var register = AssignmentRegister;

                // Null and unchanged selections are ignored, so no write or refresh happens.
                if (value == null || register.SelectedEnumItem == value)
                {
                    return;
                }

                // The register must be written before RefreshCellInfo, because that method
                // re-reads the assignment from this register.
                register.SetEnumValue(value);
                RefreshCellInfo();
                RaisePropertyChanged(string.Empty);
            }
        }

        public string FirstCellName
        {
            get
            {
                return _firstCell == null ? null : _firstCell.ToString();
            }
        }

        public string FirstCellType
        {
            get
            {
                // The display text of the cell's selected input type; null when no cell is
                // assigned.
                return _firstCell == null ? null : _firstCell.InputTypeRegister.SelectedEnumItem.NameString.DesignerText;
            }
        }

        public string FirstCellRange
        {
            get
            {
                if (_firstCell == null)
                {
                    return string.Empty;
                }
                // The output unit register holds a numeric unit id as text. The result reads, for
                // example, "0 - 100 [unit]", built from OutputLow, OutputHigh and the unit's short
                // name.
                var unit = SlateUnitsDataProvider.GetUnit(uint.Parse(_firstCell.OutputUnitRegister.Value));
                return string.Format("{0} - {1} [{2}]", _firstCell.OutputLow, _firstCell.OutputHigh, unit.ShortName);
            }
        }

        public string SecondCellName
        {
            get
            {
                return _secondCell == null ? null : _secondCell.ToString();
            }
        }

        public string SecondCellType
        {
            get
            {
                return _secondCell == null ? null : _secondCell.InputTypeRegister.SelectedEnumItem.NameString.DesignerText;
            }
        }

        public string SecondCellRange
        {
            get
            {
                if (_secondCell == null)
                {
                    return string.Empty;
                }
                // Same formatting as FirstCellRange, using the second cell.
                var unit = SlateUnitsDataProvider.GetUnit(uint.Parse(_secondCell.OutputUnitRegister.Value));
                return string.Format("{0} - {1} [{2}]", _secondCell.OutputLow, _secondCell.OutputHigh, unit.ShortName);
            }
        }

        public bool IsSecondCellActive
        {
            // True only for the paired options 5–10; it stays false when the assignment is
            // unrecognised.
            get { return _secondCell != null; }
        }

        public IEnumerable<SlateEnumItem> DirectionOptions
        {
            get
            {
                // The register is looked up again on each read; the options are its enum list.
                return GetRegister(RegisterOffset.Direction).Enums;
            }
        }

        public SlateEnumItem SelectedDirection
        {
            get
            {
                return GetRegister(RegisterOffset.Direction).SelectedEnumItem;
            }
            set
            {
                var register = GetRegister(RegisterOffset.Direction);

                // Null and unchanged directions are ignored; a change writes the register and then
                // refreshes all bindings.
                if (value == null || register.SelectedEnumItem == value)
                {
                    return;
                }

                register.SetEnumValue(value);
                RaisePropertyChanged(string.Empty);
            }
        }

        public int NumberOfCells
        {
            get
            {
                // Either 1 or 2, derived from whether a second cell is assigned; it also returns 1
                // when no cell is resolved.
                if (!IsSecondCellActive)
                {
                    return 1;
                }
                
                return 2;
            }
        }

        public ISlateRegisterDesigner ThresholdRegister
        {
            get
            {
                return GetRegister(RegisterOffset.Threshold);
            }
        }

        public ISlateRegisterDesigner HysteresisRegister
        {
            get
            {
                return GetRegister(RegisterOffset.Hysteresis);
            }
        }

        public ISlateRegisterDesigner DetectionTimeRegister
        {
            get
            {
                return GetRegister(RegisterOffset.DetectionTime);
            }
        }

        public ISlateRegisterDesigner RecoveryTimeRegister
        {
            get
            {
                return GetRegister(RegisterOffset.RecoveryTime);
            }
        }

        public override string ToString()
        {
            // Display text for the block, based on the one-based BlockNumber.
            return string.Format("Limit Block {0}", BlockNumber);
        }
    }
}
