/*
 * Code-behind for the window mapped to DeviceInfoWindow.Main; it only loads its XAML.
 */
using Honeywell.SLATE.Common.WPF.View;

namespace Honeywell.SLATE.Niagara.DeviceInfo
{
    public partial class MainWindow : SlateMainNiagaraWindow
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
