/*
 * Its constructor only loads the XAML layout; WindowConfiguration maps the AnnunciatorWizard key
 * to this window class.
 */
using Honeywell.SLATE.Common.WPF.View;

namespace Honeywell.SLATE.Niagara.ModuleConfig.View
{
    /// <summary>
    /// Interaction logic for AnnunciatorWizardWindow.xaml
    /// </summary>
    public partial class AnnunciatorWizardWindow : SlateWindow
    {
        public AnnunciatorWizardWindow()
        {
            InitializeComponent();
        }
    }
}
