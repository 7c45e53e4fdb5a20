/*
 * Code-behind that only loads the window's XAML layout; WindowConfiguration maps the
 * AnnunciatorEditText key to this window.
 */
using Honeywell.SLATE.Common.WPF.View;

namespace Honeywell.SLATE.Niagara.ModuleConfig.View
{
    /// <summary>
    /// Interaction logic for AnnunciatorEditTextWindow.xaml
    /// </summary>
    public partial class AnnunciatorEditTextWindow : SlateWindow
    {
        public AnnunciatorEditTextWindow()
        {
            InitializeComponent();
        }
    }
}
