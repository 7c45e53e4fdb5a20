namespace Honeywell.SLATE.Niagara.ModuleConfig.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Common.DataLayer;
    using Common.DataTypes;
    using Common.Exceptions;
    using Common.Helpers;
    using Common.DataTypesRegister;

    /// <summary>
    /// Represents a single limit input in the Limit Module.
    /// </summary>
    public class LimitInputConfig : GalaSoft.MvvmLight.ViewModelBase
    {
        #region fields
        private readonly ISlateModuleDesigner _selectedModule;
        private readonly string _caption;

        private const ulong CaptionsRegisterNumber = 202;
        #endregion

        #region register fields

        /// <summary>
        /// Gets the register of module for limit input.
        /// </summary>
        /// <param name="offset">The offset of register.</param>
        /// <returns>
        /// The <see cref="ISlateRegisterDesigner"/>.
        /// </returns>
        private ISlateRegisterDesigner GetRegister(LimitRegisterOffset offset)
        {
            // Each limit input owns a block of Next (12) consecutive registers starting at
            // StartRegister, so the address is 0x28C + Index * 0xC + offset; for example input 2's
            // Units register is 0x28C + 0x18 + 0xA = 0x2AE.
            return _selectedModule.GetDesignerRegister((ulong)((uint)LimitRegisterOffset.StartRegister + Index * (uint)LimitRegisterOffset.Next + (uint)offset));
        }

        /// <summary>
        /// Gets the limit register of module by its index and offset.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <param name="limitIndex">Index of the limit.</param>
        /// <param name="offset">The register offset.</param>
        /// <returns>The register.</returns>
        public static ISlateRegisterDesigner GetLimitRegister(ISlateModuleDesigner module, uint limitIndex, LimitRegisterOffset offset)
        {
            // Same addressing as GetRegister, usable without an instance; keep both formulas in
            // step or the two paths will read different registers.
            return module.GetDesignerRegister((ulong)((uint)LimitRegisterOffset.StartRegister + limitIndex * (uint)LimitRegisterOffset.Next + (uint)offset));
        }
        #endregion

        #region constructor
        /// <summary>
        /// Instances are only built by GetLimitInputs, which supplies the zero-based index and the
        /// caption from the captions register.
        /// </summary>
        private LimitInputConfig(ISlateModuleDesigner selectedModule, ushort index, string caption)
        {
            Index = index;
            _selectedModule = selectedModule;
            _caption = caption;

            // An input whose type register still holds its default gets the default output unit
            // written, so SelectedOutputUnitsType can always parse the units register as a number.
            if (InputTypeRegister.IsValueDefault)
            {
                OutputUnitRegister.Value = SlateUnitsDataProvider.DefaultUnit.BacNetCode.ToString();
            }
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        [JetBrains.Annotations.NotNull]
        public override string ToString()
        {
            return _caption;
        }
        #endregion

        #region Registers
        /// <summary>
        /// Gets the input I/O type register.
        /// </summary>
        [JetBrains.Annotations.NotNull]
        public ISlateRegisterDesigner InputTypeRegister
        {
            get
            {
                return GetRegister(LimitRegisterOffset.Type);
            }
        }

        /// <summary>
        /// Gets the input I/O subtype register.
        /// </summary>
        [JetBrains.Annotations.NotNull]
        public ISlateRegisterDesigner InputSubtypeRegister
        {
            get
            {
                return GetRegister(LimitRegisterOffset.Subtype);
            }
        }

        /// <summary>
        /// Gets the output units register.
        /// </summary>
        [JetBrains.Annotations.NotNull]
        public ISlateRegisterDesigner OutputUnitRegister
        {
            get
            {
                return GetRegister(LimitRegisterOffset.Units);
            }
        }


        /// <summary>
        /// Gets the available subtypes of selected I/O type.
        /// </summary>
        [JetBrains.Annotations.NotNull]
        public IEnumerable<SlateEnumItem> InputSubtypes
        {
            get
            {
                var result = new List<SlateEnumItem>();
                // Only subtypes listed in SubtypesMap for the current type are offered; a type
                // without an entry yields an empty list, which hides the subtype selector.
                var subtypes = GetRegister(LimitRegisterOffset.Subtype).Enums;
                if (SubtypesMap.ContainsKey(InputType))
                {
                    // The register's enum order is kept, not the order of the map's array.
                    result.AddRange(subtypes.Where(e => SubtypesMap[InputType].Contains((uint)e.Value)));
                }

                return result;
            }
        }

        /// <summary>
        /// Gets the first subtype from map.
        /// </summary>
        /// <returns>The enum item representing subtype.</returns>
        [JetBrains.Annotations.NotNull]
        public SlateEnumItem GetFirstSubtype()
        {
            // Returns the subtype matching the first code in the map for this type; First throws
            // if the register has no enum with that code.
            var subtypes = GetRegister(LimitRegisterOffset.Subtype).Enums;
            if (SubtypesMap.ContainsKey(InputType))
            {
                return subtypes.First(e => e.Value == SubtypesMap[InputType].First());
            }

            // Types absent from the map fall back to the register's first enum, which throws if
            // the register has no enums.
            return subtypes.First();
        }

        /// <summary>
        /// Gets current I/O type of the limit input.
        /// </summary>
        /// <returns>I/O type of limit input.</returns>
        public LimitIoTypes InputType
        {
            get
            {
                // The register value must be the enum's name or its numeric text; any other string
                // makes Enum.Parse throw.
                return (LimitIoTypes)Enum.Parse(typeof(LimitIoTypes), InputTypeRegister.Value);
            }
        }

        /// <summary>
        /// Gets input unit depending on selected I/O type.
        /// </summary>
        [JetBrains.Annotations.NotNull]
        public string InputUnit
        {
            get
            {
                switch (InputType)
                {
                    case LimitIoTypes.PoweredPotentiometerInput:
                    case LimitIoTypes.VoltageInput:
                    case LimitIoTypes.BridgeInput:
                         return "Volts";
                    case LimitIoTypes.NtcSensorInput:
                    case LimitIoTypes.ResistiveInput:
                    case LimitIoTypes.RtdInput:
                    case LimitIoTypes.ThreeWireNtcInputWithTesting:
                         return "Ohms";
                    case LimitIoTypes.ThermocoupleInput:
                    case LimitIoTypes.ThermocoupleWithExternalNtc:
                         return "mV";
                    case LimitIoTypes.CurrentInput:
                         return "mA";
                    case LimitIoTypes.PwmInput:
                         return "%DC";
                    case LimitIoTypes.TachometerInput:
                         return "pulse/Rev";
                    // Disabled and any value without a case show no input unit.
                    default:
                         return string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets or sets input low.
        /// </summary>
        public float InputLow
        {
            get
            {
                return SlateConvert.ToSingle(GetRegister(LimitRegisterOffset.InputLow).Value);
            }
            set
            {
                // Float registers are written in US number format so a comma decimal separator in
                // the user's locale never reaches the register.
                GetRegister(LimitRegisterOffset.InputLow).Value = value.ToUsString();
            }
        }

        /// <summary>
        /// Gets or sets input high.
        /// </summary>
        public float InputHigh
        {
            get
            {
                return SlateConvert.ToSingle(GetRegister(LimitRegisterOffset.InputHigh).Value);
            }
            set
            {
                GetRegister(LimitRegisterOffset.InputHigh).Value = value.ToUsString();
            }
        }

        /// <summary>
        /// Gets or sets output low.
        /// </summary>
        public float OutputLow
        {
            get
            {
                return SlateConvert.ToSingle(GetRegister(LimitRegisterOffset.OutputLow).Value);
            }
            set
            {
                GetRegister(LimitRegisterOffset.OutputLow).Value = value.ToUsString();
            }
        }

        /// <summary>
        /// Gets or sets output high.
        /// </summary>
        public float OutputHigh
        {
            get
            {
                return SlateConvert.ToSingle(GetRegister(LimitRegisterOffset.OutputHigh).Value);
            }
            set
            {
                GetRegister(LimitRegisterOffset.OutputHigh).Value = value.ToUsString();
            }
        }

        /// <summary>
        /// Gets or sets output offset.
        /// </summary>
        public float OutputOffset
        {
            get
            {
                return SlateConvert.ToSingle(GetRegister(LimitRegisterOffset.Offset).Value);
            }
            set
            {
                GetRegister(LimitRegisterOffset.Offset).Value = value.ToUsString();
            }
        }

        /// <summary>
        /// Gets or sets sensor low / maximum fault value.
        /// </summary>
        public float FaultLow
        {
            get
            {
                return SlateConvert.ToSingle(GetRegister(LimitRegisterOffset.SensorLow).Value);
            }
            set
            {
                GetRegister(LimitRegisterOffset.SensorLow).Value = value.ToUsString();
            }
        }

        /// <summary>
        /// Gets or sets sensor high / minimum fault value.
        /// </summary>
        public float FaultHigh
        {
            get
            {
                return SlateConvert.ToSingle(GetRegister(LimitRegisterOffset.SensorHigh).Value);
            }
            set
            {
                GetRegister(LimitRegisterOffset.SensorHigh).Value = value.ToUsString();
            }
        }

        /// <summary>
        /// Gets or sets the value of powered potentiometer drive or three wire sensing.
        /// </summary>
        public float DriveValue
        {
            get
            {
                return SlateConvert.ToSingle(GetRegister(LimitRegisterOffset.Drive).Value);
            }
            set
            {
                // The 1 to 10 range is enforced only for RTD inputs; other types accept any value,
                // and the register is left unchanged when this throws.
                if (InputType == LimitIoTypes.RtdInput && (value < 1 || value > 10))
                {
                    throw new ArgumentException("Input value is out of range (1 - 10)");
                }

                GetRegister(LimitRegisterOffset.Drive).Value = value.ToUsString();
            }
        }
        #endregion

        /// <summary>
        /// Gets the collection of limit inputs of Limit Module.
        /// </summary>
        /// <param name="selectedModule">The current module.</param>
        /// <returns>Collection of limit inputs.</returns>
        public static List<LimitInputConfig> GetLimitInputs(ISlateModuleDesigner selectedModule)
        {
            var captionsRegister = selectedModule.GetDesignerRegister(CaptionsRegisterNumber);
            if (captionsRegister == null)
            {
                throw new SlateException(string.Format("Register {0} does not exists in {1}", CaptionsRegisterNumber, selectedModule));
            }

            // Only caption entries whose default text starts with "Cell " become inputs; their
            // enum values are one-based, so value 1 maps to index 0. A value of 0 would wrap the
            // ushort cast to 65535.
            return captionsRegister.Enums.Where(e => e.NameString.DefaultText.StartsWith("Cell ")).Select(item =>
                new LimitInputConfig(selectedModule, (ushort)(item.Value - 1), item.NameString.DesignerText)).ToList();
        }

        /// <summary>
        /// Gets the index of limit input.
        /// </summary>
        [JetBrains.Annotations.NotNull]
        public uint Index { get; }

        /// <summary>
        /// Subtype codes permitted per I/O type; types missing here have no subtype choice.
        /// </summary>
        private static readonly Dictionary<LimitIoTypes, IEnumerable<uint>> SubtypesMap = new Dictionary<LimitIoTypes, IEnumerable<uint>>
        {
            { LimitIoTypes.ThermocoupleInput, new [] { 21u, 22u, 23u, 24u, 25u} },
            { LimitIoTypes.ThermocoupleWithExternalNtc, new [] { 21u, 22u, 23u, 24u, 25u } },
            { LimitIoTypes.NtcSensorInput, new[] { 2u, 3u, 4u} },
            { LimitIoTypes.ThreeWireNtcInputWithTesting, new[] { 2u} },
            { LimitIoTypes.RtdInput, new[] { 11u, 13u, 14u} },
        };

        /// <summary>
        /// Limit I/O type.
        /// </summary>
        public enum LimitIoTypes
        {
            /// <summary>
            /// Numbers match the values stored in the type register, so gaps such as 10 to 15 must
            /// stay as they are.
            /// </summary>
            Disabled = 1,
            PoweredPotentiometerInput = 2,
            NtcSensorInput = 3,
            ThermocoupleInput = 4,
            VoltageInput = 5,
            CurrentInput = 6,
            ResistiveInput = 7,
            PwmInput = 8,
            TachometerInput = 9,
            RtdInput = 16,
            BridgeInput = 17,
            ThreeWireNtcInputWithTesting = 19,
            ThermocoupleWithExternalNtc = 20,
        }

        /// <summary>
        /// Register offset representing properties of limit input.
        /// </summary>
        public enum LimitRegisterOffset : uint
        {
            /// <summary>
            /// StartRegister and Next are address parts, not field offsets; field offsets must stay
            /// below Next (0xC) or they would overlap the following input.
            /// </summary>
            StartRegister = 0x28C,
            Next = 0xC,
            Type = 0x0,
            Subtype = 0x1,
            Drive = 0x2,
            InputLow = 0x3,
            InputHigh = 0x4,
            OutputLow = 0x5,
            OutputHigh = 0x6,
            Offset = 0x7,
            SensorLow = 0x8,
            SensorHigh = 0x9,
            Units = 0xA,
        }
    }
}
