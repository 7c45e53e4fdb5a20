/*
 * Supplies the read-only detail texts for one register of the selected module. Each text is
 * computed from SelectedModule and SelectedRegister when read, so both must be set before the
 * window binds.
 */
namespace Honeywell.SLATE.Niagara.ModuleConfig.ViewModel
{
    using System.Text;
    using Common.Services;
    using Common.WPF.Service;
    using Common.WPF.ViewModel;
    using Configuration;
    using GalaSoft.MvvmLight.CommandWpf;

    public class RegisterInfoViewModel : ViewModelNiagaraDialogBase
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RegisterInfoViewModel" /> class.
        /// </summary>
        /// <param name="deviceService">The device service.</param>
        public RegisterInfoViewModel(SlateDeviceService deviceService, IWindowManager windowManager)
            : base(deviceService, windowManager)
        {
            // The close command is created once in the constructor rather than lazily.
            Close = new RelayCommand(CloseRegisterInfo);
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Module number 3 and register number 12 give "m3r12".
        /// </summary>
        public string Id => $"m{SelectedModule.ModuleNumber}r{SelectedRegister.DesignerRegisterNumber}";

        /// <summary>
        /// String registers limit characters rather than values, so the label changes with the
        /// type.
        /// </summary>
        public string MaxValueText => SelectedRegister.IsStringType ? "Max Characters:" : "Max Value:";

        public bool IsMaxValueVisible => !SelectedRegister.IsEnumType;

        /// <summary>
        /// Uses the singular only for exactly one byte: size 1 gives "1 byte", size 4 gives "4
        /// bytes".
        /// </summary>
        public string DataTypeSize => $"{SelectedRegister.DataType} / {SelectedRegister.SizeInBytes} {(SelectedRegister.SizeInBytes == 1 ? "byte" : "bytes")}";

        public string SafetyType => SelectedRegister.IsSafetyVerified ? "safety-verified" : "non-safety";

        public string EnumOptionsText
        {
            get
            {
                var sb = new StringBuilder();
                foreach (var enumItem in SelectedRegister.Enums)
                {
                    // Each option becomes a "[name] - description" line followed by a blank line;
                    // a register with no options gives an empty string.
                    sb.AppendLine($"[{enumItem.NameString.DesignerText}] - {enumItem.DescriptionString.DesignerText}");
                    sb.AppendLine();
                }

                return sb.ToString();
            }
        }
        #region Commands

        public RelayCommand Close { get; }

        #endregion Commands

        #endregion Public Properties

        #region Command Handlers

        private void CloseRegisterInfo()
        {
            WindowManager.CloseWindow(ModuleConfigWindow.RegisterInfo);
        }

        #endregion Command Handlers
    }
}
