/*
 * Loads the language selection window, then hides it from the taskbar and keeps it above other
 * windows, overriding any XAML values.
 */
using Honeywell.SLATE.Common.WPF.View;
using Honeywell.SLATE.Common.WPF.ViewModel;

namespace Honeywell.SLATE.Niagara.TextEdit.View
{
    /// <summary>
    /// Interaction logic for SelectNewLanguageWindow.xaml
    /// </summary>
    public partial class SelectNewLanguageWindow
    {
        public SelectNewLanguageWindow()
        {
            InitializeComponent();
            ShowInTaskbar = false;
            Topmost = true;
        }
    }
}
