/*
 * Code-behind for the import window; its constructor only loads the XAML-defined content.
 */
using Honeywell.SLATE.Common.WPF.View;
using Honeywell.SLATE.Common.WPF.ViewModel;

namespace Honeywell.SLATE.Niagara.TextEdit.View
{
    /// <summary>
    /// Interaction logic for ImportWindow.xaml
    /// </summary>
    public partial class ImportWindow : SlateWindow
    {
        public ImportWindow()
        {
            InitializeComponent();
        }
    }
}
