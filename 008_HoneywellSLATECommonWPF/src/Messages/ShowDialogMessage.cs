/*
 * Carries a dialog request through the messenger. The sender sets the type and text, and
 * SlateMainWindow's handler shows a message box and writes Result, which the sender reads after
 * Send returns.
 */
using GalaSoft.MvvmLight.Messaging;
using Honeywell.SLATE.Common.WPF.Service;
using System.Windows;

namespace Honeywell.SLATE.Common.WPF.Messages
{
    /// <summary>
    /// Message used to request showing dialogs
    /// </summary>
    public class ShowDialogMessage : MessageBase
    {
        public ShowDialogMessage(DialogTypes type, string messageText)
        {
            Text = messageText;
            DialogType = type;
        }

        public MessageBoxResult Result { get; set; }

        public DialogTypes DialogType { get; }

        public string Text { get; private set; }
    }
}
