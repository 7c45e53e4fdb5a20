using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Honeywell.SLATE.Common.WPF.Controls
{
    /// <summary>
    ///     This listview is intended to be used with GridViewColumnEnhanced. The column occupying the remaining space need to
    ///     be a gridviewenhanced column
    /// </summary>
    public class ListViewEnhanced : ListView
    {
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);

            // Only width changes alter the split; a height-only change leaves the columns as they
            // are.
            if (!sizeInfo.WidthChanged) //ignore
                return;

            var gridView = View as GridView;

            if (gridView == null) //ignore
                return;

            //Collect list of gridenhanced columns that does not need to change its width and set their width to fixed width
            //the 'AutoSize' to false, also eliminates the need for this class to be used
            var columnsToResize = new List<GridViewColumn>();

            var totalFixedWidth = 0d;
            foreach (GridViewColumn column in gridView.Columns)
            {
                var gridViewColumnEnhanced = column as GridViewColumnEnhanced;
                // A column counts as fixed only when it is a GridViewColumnEnhanced with
                // FixedWidth set and AutoSize off; its current ActualWidth, not FixedWidth, is
                // subtracted.
                if (gridViewColumnEnhanced != null && !double.IsNaN(gridViewColumnEnhanced.FixedWidth) && !gridViewColumnEnhanced.AutoSize)
                {
                    totalFixedWidth += gridViewColumnEnhanced.ActualWidth;
                }
                else
                {
                    columnsToResize.Add(column);
                }
            }

            // Every other column gets an equal share of what is left: a 500 wide list with fixed
            // columns of 100 and 150 gives two other columns 125 each.
            foreach (var column in columnsToResize)
            {
                //Set the width to take the remaining space
                var newWidth = (ActualWidth - totalFixedWidth) / columnsToResize.Count;
                //A negative width cannot be assigned to Width, therefore we need to check for that
                if (newWidth >= 0)
                {
                    column.Width = newWidth;
                }
            }
        }
    }
}
