/*
 * A messenger message carrying a tab index to select, defaulting to 0.
 */
using GalaSoft.MvvmLight.Messaging;

namespace Honeywell.SLATE.Common.WPF.Messages
{
    public class SelectTabControlMessage : MessageBase
    {
        public int SelectedIndex { get; set; } = 0;
    }
}
