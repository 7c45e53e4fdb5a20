/*
 * Code-behind for the BACnet report window, a SlateWindow whose constructor only loads its XAML
 * markup through the generated InitializeComponent.
 */
using System.Windows;
using Honeywell.SLATE.Common.WPF.View;

namespace Honeywell.SLATE.Niagara.Reports.View
{
    /// <summary>
    /// Interaction logic for BacNetReportWindow.xaml
    /// </summary>
    ///
    /// <seealso cref="T:Honeywell.SLATE.Common.WPF.View.SlateWindow"/>
    public partial class BacNetReportWindow : SlateWindow
    {
        public BacNetReportWindow()
        {
            InitializeComponent();
        }
    }
}
