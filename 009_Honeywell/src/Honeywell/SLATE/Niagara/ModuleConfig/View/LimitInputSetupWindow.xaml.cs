/*
 * Only loads this window's XAML layout in its constructor; WindowConfiguration maps the
 * LimitInputSetup key to this window.
 */
using Honeywell.SLATE.Common.WPF.View;

namespace Honeywell.SLATE.Niagara.ModuleConfig.View
{
    /// <summary>
    /// Interaction logic for LimitInputSetupWindow.xaml
    /// </summary>
    public partial class LimitInputSetupWindow : SlateWindow
    {
        public LimitInputSetupWindow()
        {
            InitializeComponent();
        }
    }
}
