using System.Windows;
using Honeywell.SLATE.Common.WPF.View;

namespace Honeywell.SLATE.Niagara.Reports.View
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    ///
    /// <seealso cref="T:Honeywell.SLATE.Common.WPF.View.SlateMainNiagaraWindow"/>
    public partial class MainWindow : SlateMainNiagaraWindow
    {
        /// <summary>
        /// Markup-only window; the view model is bound from the XAML.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
