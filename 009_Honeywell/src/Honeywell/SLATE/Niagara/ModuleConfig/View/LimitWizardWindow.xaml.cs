/*
 * The constructor loads the XAML layout and nothing else; WindowConfiguration maps the LimitWizard
 * key to this window.
 */
using Honeywell.SLATE.Common.WPF.View;

namespace Honeywell.SLATE.Niagara.ModuleConfig.View
{
    /// <summary>
    /// Interaction logic for LimitWizardWindow.xaml
    /// </summary>
    public partial class LimitWizardWindow : SlateWindow
    {
        public LimitWizardWindow()
        {
            InitializeComponent();
        }
    }
}
