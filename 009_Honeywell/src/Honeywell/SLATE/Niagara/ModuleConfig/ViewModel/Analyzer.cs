/*
 * Exposes one annunciator analyzer of a module as a bindable view model by mapping its fields onto
 * designer registers of that module. GetAnalyzers builds six instances indexed 0 to 5, and each
 * computes its register numbers from a base of 200 plus 24 per analyzer. Each instance builds its
 * fourteen annunciator inputs and seven diagnostic texts lazily on first access. Inputs pair a
 * per-analyzer configuration register with a name string chosen by input index alone, and
 * diagnostic texts read and write enum item names on the analyzer's status register.
 */
using System.Collections.Generic;
using System.Linq;
using Honeywell.SLATE.Common.DataTypes;
using Honeywell.SLATE.Common.DataTypesRegister;
using Honeywell.SLATE.Common.Strings;
using Honeywell.SLATE.Common.WPF.ViewModel;

namespace Honeywell.SLATE.Niagara.ModuleConfig.ViewModel
{
    public class Analyzer : ViewModelNiagaraDialogBase
    {
        private const string EnableText = "Enable";
        private const string DisableText = "Disable";
        private const uint MaxAnalyzers = 6;
        private const uint MaxAnalyzerInputs = 14; // Wiring terminal T6 through T19
        private const uint AnalyzerInputOffset = 6; // Offset needed to translate wiring terminal number to array index. T6 == 0, T7 = 1, ...
        
        /// <summary>
        /// These values are the enum item identifiers that DiagnosticText passes to GetEnumItem on
        /// the status register.
        /// </summary>
        public enum AnalyzerEnumStrings : ushort
        {
            JunctionA = 30,
            JunctionB = 31,
            ImpliedFinal = 32,
            AllOn = 33,
            Unknown = 34,
            Inactive = 35,
            ConfigError = 36
           
        }

        #region Nested type: AnalyzerOffset

        /// <summary>
        /// Start and Offset are a base and a per-analyzer stride, and the other members are added
        /// to them; for analyzer 2 the Enable register is 200 + 24*2 + 1 = 249.
        /// </summary>
        private enum AnalyzerOffset
        {
            Start = 200,
            Offset = 24, // Offset between registers of same type for each analyzer
            Name = 0, // Analyzer name
            Enable = 1, // Analyzer enable
            Status = 3, // Text string Junction A/B & Implied Final
            TriggerModule = 21, // Number of module that triggers the analyzer
            TriggerType = 22, // Type of trigger to look for ON/OFF
            ImpliedFinal = 23, // Enable disable implied final
        }

        #endregion

        #region Nested type: InputConfigOffset

        /// <summary>
        /// AnnunciatorInput combines these with the AnalyzerOffset stride, so each analyzer's input
        /// configuration registers begin 24 after the previous analyzer's.
        /// </summary>
        private enum InputConfigOffset
        {
            Start = 207, // First module configuration register is for Analyzer Input #1.
            Offset = 0x01, // Offset from one module configuration register to the next module.
        }

        #endregion

        #region Nested type: InputStateOffset

        /// <summary>
        /// These state registers are indexed by input only and do not depend on the analyzer.
        /// </summary>
        private enum InputStateOffset
        {
            Start = 101, // First state register refers is for Analyzer Input #1.
            Offset = 0x02, // Offset from one state register to the next state, they are 'null' between.
        }

        #endregion


        #region Nested type: AnnunciatorInput

        /// <summary>
        /// One wiring terminal input of an analyzer; its option comes from the analyzer's own
        /// configuration register, and its display name comes from a name string looked up by input
        /// index.
        /// </summary>
        public class AnnunciatorInput
        {

            private readonly SlateStringBase _nameString;
            private readonly ISlateRegisterDesigner _valueRegister;
            public AnnunciatorInput(ISlateModuleDesigner module, uint inputIndex, uint analyzerIndex)
            {
                InputIndex = inputIndex;
                // Example: analyzer 1, input 3 gives register 207 + 1*24 + 3 = 234.
                _valueRegister = module.GetDesignerRegister((ulong) ((byte) InputConfigOffset.Start + analyzerIndex*(uint) AnalyzerOffset.Offset + InputIndex));
                // Example: input 3 reads register 101 + 3*2 = 107, the same register for every
                // analyzer, so editing this name changes it for all analyzers; the first string of
                // type Name is used, or null when the register or string is absent.
                _nameString = module.GetDesignerRegister((ulong) ((byte) InputStateOffset.Start + InputIndex*(byte) InputStateOffset.Offset))?.RegisterStrings.FirstOrDefault(s => s.StringType == SlateStringTypes.Name);
            }

            public string Text
            {
                get { return _nameString.DesignerText; }
                set { _nameString.DesignerText = value; }
            }

            public SlateEnumItem[] Options
            {
                get { return _valueRegister.Enums; }
            }

            public SlateEnumItem SelectedOption
            {
                get { return _valueRegister.SelectedEnumItem; }
                set { _valueRegister.SetEnumValue(value); }
            }

            private uint InputIndex { get; set; }

            public string TerminalId
            {
                // Input 0 shows as "T6:" and input 13 as "T19:".
                get { return $"T{InputIndex + AnalyzerInputOffset}:"; }
            }
        }
        
        #endregion

        #region Nested type: DiagnosticText

        /// <summary>
        /// One labelled line of text that edits the name string of a single enum item on the
        /// analyzer's status register.
        /// </summary>
        public class DiagnosticText
        {
            private readonly AnalyzerEnumStrings _stringType;
            private readonly ISlateRegisterDesigner _statusRegister;
            private readonly string _labelText;

            public DiagnosticText(ISlateRegisterDesigner statusRegister, string labelText, AnalyzerEnumStrings stringType, bool checkboxVisible = false)
            {
                CheckboxVisible = checkboxVisible;
                _statusRegister = statusRegister;
                _labelText = labelText;
                _stringType = stringType;
            }

            public string Text
            {
                get { return GetEnumString(_stringType); }
                set
                {
                    // When the text is unchanged, the write is skipped.
                    if (GetEnumString(_stringType) == value)
                        return;

                    SetEnumString(_stringType, value);
                }
            }

            public string LabelText
            {
                get { return _labelText + ":"; }
            }

            /// <summary>
            /// GetDiagnosticTexts sets this to true only for the Implied Final entry.
            /// </summary>
            public bool CheckboxVisible { get; private set; }

            private string GetEnumString(AnalyzerEnumStrings index)
            {
                return _statusRegister.GetEnumItem((ushort) index).NameString.DesignerText;
            }

            private void SetEnumString(AnalyzerEnumStrings index, string text)
            {
                _statusRegister.GetEnumItem((ushort) index).NameString.DesignerText = text;
            }
        }

        #endregion

        private readonly ISlateModuleDesigner _module;
        private AnnunciatorInput[] _inputs;
        private DiagnosticText[] _diagnosticTexts;


        #region Constructors
        

        /// <summary>
        /// Instances come only from GetAnalyzers. The name and status registers are resolved once
        /// here, while the enable and trigger registers are looked up again on each property
        /// access.
        /// </summary>
        private Analyzer(ISlateModuleDesigner module, uint analyzerIndex) : base(null, null)
        {
            _module = module;
            Index = analyzerIndex;
            _nameRegister = _module.GetDesignerRegister(GetAnalyzerRegisterNumber(AnalyzerOffset.Name));
            _statusRegister = _module.GetDesignerRegister(GetAnalyzerRegisterNumber(AnalyzerOffset.Status));
        }

        #endregion

        #region Public properties

        public ISlateRegisterDesigner EnableRegister
        {
            get { return _module.GetDesignerRegister(GetAnalyzerRegisterNumber(AnalyzerOffset.Enable)); }
        }

        public ISlateRegisterDesigner TriggerModuleRegister
        {
            get { return _module.GetDesignerRegister(GetAnalyzerRegisterNumber(AnalyzerOffset.TriggerModule)); }
        }

        public ISlateRegisterDesigner TriggerTypeRegister
        {
            get { return _module.GetDesignerRegister(GetAnalyzerRegisterNumber(AnalyzerOffset.TriggerType)); }
        }

        private readonly ISlateRegisterDesigner _nameRegister;
        private readonly ISlateRegisterDesigner _statusRegister;

        public string Name
        {
            get
            {
                return _nameRegister.Value;
            }
            set
            {
                if (_nameRegister.Value == value)
                    return;

                _nameRegister.Value = value;

                // An empty property name tells WPF bindings that every property of this object
                // changed.
                RaisePropertyChanged(string.Empty);
            }
        }

        public uint Index { get; private set; }

        public AnnunciatorInput[] Inputs
        {
            // The list is built once on first read and cached, so later reads return the same
            // fourteen inputs.
            get { return _inputs ?? (_inputs = GetInputs()); }
        }

        public bool IsImpliedFinal
        {
            get
            {
                // This is true only when the selected option's name text is exactly "Enable".
                return _module.GetDesignerRegister(GetAnalyzerRegisterNumber(AnalyzerOffset.ImpliedFinal))
                       .SelectedEnumItem.NameString
                       .DesignerText == EnableText;
            }
            set
            {
                var optionText = value ? EnableText : DisableText;
                var register = _module.GetDesignerRegister(GetAnalyzerRegisterNumber(AnalyzerOffset.ImpliedFinal));
                // Selects the first option whose name text equals "Enable" or "Disable"; if none
                // matches, the selected item becomes null.
                register.SelectedEnumItem = register.Enums.FirstOrDefault(e => e.NameString.DesignerText == optionText);
            }
        }

        public IEnumerable<DiagnosticText> DiagnosticTexts
        {
            get { return _diagnosticTexts ?? (_diagnosticTexts = GetDiagnosticTexts()); }
        }

        #endregion

        #region Object properties overrides

        /// <summary>
        ///     Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        ///     A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Index is zero-based, so analyzer 0 named Burner shows as "1 - Burner".
            return $"{Index + 1} - {Name}";
        }

        #endregion

        #region Public methods

        public static Analyzer[] GetAnalyzers(ISlateModuleDesigner module)
        {
            var analyzers = new List<Analyzer>();
            for (uint i = 0; i < MaxAnalyzers; i++)
            {
                analyzers.Add(new Analyzer(module, i));
            }

            return analyzers.ToArray();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// The register number is 200 + 24 * Index + offset; for analyzer 5 and TriggerType this
        /// gives 200 + 120 + 22 = 342.
        /// </summary>
        private ulong GetAnalyzerRegisterNumber(AnalyzerOffset offset)
        {
            return (ulong) AnalyzerOffset.Start + (ulong) AnalyzerOffset.Offset*Index + (ulong) offset;
        }

        private AnnunciatorInput[] GetInputs()
        {
            var inputs = new List<AnnunciatorInput>();
            for (uint i = 0; i < MaxAnalyzerInputs; i++)
                inputs.Add(new AnnunciatorInput(_module, i, Index));

            return inputs.ToArray();
        }

        /// <summary>
        /// All seven entries share this analyzer's status register and differ only in label and
        /// enum item id.
        /// </summary>
        private DiagnosticText[] GetDiagnosticTexts()
        {
            return new List<DiagnosticText>
            {
                new DiagnosticText(_statusRegister, "Junction A", AnalyzerEnumStrings.JunctionA),
                new DiagnosticText(_statusRegister, "Junction B", AnalyzerEnumStrings.JunctionB),
                new DiagnosticText(_statusRegister, "Implied Final", AnalyzerEnumStrings.ImpliedFinal, true),
                new DiagnosticText(_statusRegister, "When all are on", AnalyzerEnumStrings.AllOn),
                new DiagnosticText(_statusRegister, "When unknown", AnalyzerEnumStrings.Unknown),
                new DiagnosticText(_statusRegister, "When inactive", AnalyzerEnumStrings.Inactive),
                new DiagnosticText(_statusRegister, "Configuration error", AnalyzerEnumStrings.ConfigError)
            }.ToArray();
        }
        
        #endregion
    }
}
