/*
 * Code-behind that only loads the XAML layout; WindowConfiguration maps the RegisterInfo key to
 * this window class.
 */
using Honeywell.SLATE.Common.WPF.View;

namespace Honeywell.SLATE.Niagara.ModuleConfig.View
{
    /// <summary>
    /// Interaction logic for RegisterInfoWindow.xaml
    /// </summary>
    public partial class RegisterInfoWindow : SlateWindow
    {
        public RegisterInfoWindow()
        {
            InitializeComponent();
        }
    }
}
