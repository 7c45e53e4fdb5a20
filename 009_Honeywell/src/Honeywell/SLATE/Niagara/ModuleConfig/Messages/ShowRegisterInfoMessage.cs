using GalaSoft.MvvmLight.Messaging;
using Honeywell.SLATE.Common.DataTypesRegister;

namespace Honeywell.SLATE.Niagara.ModuleConfig.Messages
{
    /// <summary>
    /// Asks the module configuration view model to show the information window of a register.
    /// </summary>
    public class ShowRegisterInfoMessage : MessageBase
    {
        public ShowRegisterInfoMessage(SlateRegisterBase selectedRegister)
        {
            SelectedRegister = selectedRegister;
        }

        public SlateRegisterBase SelectedRegister { get; }
    }
}
