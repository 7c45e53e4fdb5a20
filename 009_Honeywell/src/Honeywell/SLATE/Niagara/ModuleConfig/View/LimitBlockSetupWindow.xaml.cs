/*
 * Code-behind whose constructor just loads the XAML; the LimitBlockSetup key maps to this window
 * in WindowConfiguration.
 */
using Honeywell.SLATE.Common.WPF.View;

namespace Honeywell.SLATE.Niagara.ModuleConfig.View
{
    /// <summary>
    /// Interaction logic for LimitBlockSetupWindow.xaml
    /// </summary>
    public partial class LimitBlockSetupWindow : SlateWindow
    {
        public LimitBlockSetupWindow()
        {
            InitializeComponent();
        }
    }
}
