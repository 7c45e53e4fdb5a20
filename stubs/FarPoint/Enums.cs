// Replaces the FarPoint Spread enumerations and small value types that the SLATE Windows Forms programs name
// (FarPoint.Win, FarPoint.Win.Spread, FarPoint.Win.Spread.Model, FarPoint.Excel). Written from the callers only.
using System;

namespace FarPoint.Win
{
    /// <summary>Side of a combo cell's drop-down button (drawn by Windows Forms, so it has no visible effect).</summary>
    public enum ButtonAlign
    {
        Right
    }

    /// <summary>Visual style of headers and footers (designer setting, no visible effect).</summary>
    public enum VisualStyles
    {
        Auto,
        Off
    }
}

namespace FarPoint.Win.Spread
{
    /// <summary>What the user may do in a sheet.</summary>
    public enum OperationMode
    {
        /// <summary>Cells are edited, except in locked columns.</summary>
        Normal,
        /// <summary>Cells are selected but never edited.</summary>
        ReadOnly,
        /// <summary>Whole rows are selected, several at a time; no editing.</summary>
        MultiSelect,
        /// <summary>Whole rows are selected, several at a time with Shift and Ctrl; no editing.</summary>
        ExtendedSelect
    }

    public enum CellHorizontalAlignment
    {
        General,
        Left
    }

    public enum GridLines
    {
        Both
    }

    public enum ScrollBarTrackPolicy
    {
        Both
    }

    /// <summary>Whether TextTipFetch is asked for cell tips.</summary>
    public enum TextTipPolicy
    {
        Off,
        Floating
    }

    /// <summary>Look of a sheet (designer setting, kept but not drawn).</summary>
    public class SheetSkin
    {
        public SheetSkin(string name, params object[] settings)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}

namespace FarPoint.Win.Spread.Model
{
    public enum ReferenceStyle
    {
        A1,
        R1C1
    }

    public enum SortIndicator
    {
        None,
        Ascending,
        Descending
    }

    /// <summary>A block of selected cells: rows Row .. Row+RowCount-1, columns Column .. Column+ColumnCount-1.</summary>
    public class CellRange
    {
        public CellRange(int row, int column, int rowCount, int columnCount)
        {
            Row = row;
            Column = column;
            RowCount = rowCount;
            ColumnCount = columnCount;
        }

        public readonly int Row;
        public readonly int Column;
        public readonly int RowCount;
        public readonly int ColumnCount;
    }
}

namespace FarPoint.Excel
{
    /// <summary>Options of FpSpread.SaveExcel.</summary>
    [Flags]
    public enum ExcelSaveFlags
    {
        NoFlagsSet = 0,
        SaveAsFiltered = 8
    }
}
