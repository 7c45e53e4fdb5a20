/*
 * Code-behind of the main window, a SlateMainNiagaraWindow whose content is declared in its XAML.
 */
using Honeywell.SLATE.Common.WPF.View;

namespace Honeywell.SLATE.Niagara.ModuleConfig.View
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : SlateMainNiagaraWindow
    {
        public MainWindow()
        {
            // Loads the XAML markup; without this call the window has none of its declared
            // controls.
            InitializeComponent();
        }
    }
}
