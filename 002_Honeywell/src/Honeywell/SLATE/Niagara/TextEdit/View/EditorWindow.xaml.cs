/*
 * Builds the editor window and listens for SelectTabControlMessage on the default messenger. Each
 * message's index is queued through Dispatcher.BeginInvoke, so a sender on any thread changes
 * RegistersEnumsTabControl's tab on the window's thread.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Honeywell.SLATE.Common.WPF.Messages;
using Honeywell.SLATE.Common.WPF.View;
using Honeywell.SLATE.Common.WPF.ViewModel;

namespace Honeywell.SLATE.Niagara.TextEdit.View
{
    /// <summary>
    /// Interaction logic for EditorWindow.xaml
    /// </summary>
    public partial class EditorWindow : SlateWindow
    {
        public EditorWindow()
        {
            InitializeComponent();

            Messenger.Default.Register<SelectTabControlMessage>(
                this,
                message => Dispatcher.BeginInvoke(
                    new System.Action(() => RegistersEnumsTabControl.SelectedIndex = message.SelectedIndex)));
        }
    }
}
