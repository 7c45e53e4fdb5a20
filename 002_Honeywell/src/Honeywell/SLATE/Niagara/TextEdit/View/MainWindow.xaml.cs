/*
 * Code-behind for the main window; the constructor only loads its XAML-defined content.
 */
using Honeywell.SLATE.Common.WPF.View;
using Honeywell.SLATE.Common.WPF.ViewModel;

namespace Honeywell.SLATE.Niagara.TextEdit.View
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
