using System.Windows.Controls;

namespace Honeywell.SLATE.Common.WPF.Controls
{
    /// <summary>
    /// A GridView column that ListViewEnhanced leaves at its width when FixedWidth is set and AutoSize is off.
    /// </summary>
    public class GridViewColumnEnhanced : GridViewColumn
    {
        public double FixedWidth { get; set; } = double.NaN;

        public bool AutoSize { get; set; }
    }
}
