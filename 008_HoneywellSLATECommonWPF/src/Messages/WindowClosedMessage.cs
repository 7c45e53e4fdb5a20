using GalaSoft.MvvmLight.Messaging;
using System.Windows;

namespace Honeywell.SLATE.Common.WPF.Messages
{
    /// <summary>
    /// Message used when the window is being closed
    /// </summary>
    public class WindowClosedMessage : MessageBase
    {
        public WindowClosedMessage(Window windowToClose)
        {
            WindowToClose = windowToClose;
        }

        /// <summary>
        /// The window that raised Closed; receivers match it by type only.
        /// </summary>
        public Window WindowToClose { get; private set; }
    }
}
