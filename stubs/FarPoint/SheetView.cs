// Replaces FarPoint.Win.Spread.SheetView and the cell, column and header objects reached through it, as the SLATE
// Windows Forms programs use them. The sheet holds the data; the FpSpread that shows it keeps its grid in step.
// Written from the callers only.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using FarPoint.Win.Spread.CellType;
using FarPoint.Win.Spread.Model;

namespace FarPoint.Win.Spread
{
    /// <summary>One sheet: rows of cells under a row of column headers.</summary>
    public class SheetView : ISupportInitialize
    {
        internal readonly List<Dictionary<int, CellData>> rows = new List<Dictionary<int, CellData>>();
        internal readonly List<Column> columns = new List<Column>();
        private readonly Dictionary<int, SortIndicator> sortIndicators = new Dictionary<int, SortIndicator>();
        private OperationMode operationMode;
        private int activeRowIndex;

        /// <summary>The FpSpread that shows this sheet, once added to it.</summary>
        internal FpSpread Owner;

        public SheetView()
        {
            Cells = new Cells(this);
            Columns = new Columns(this);
            ColumnHeader = new SheetHeader(this);
            // The column footer, row header and filter bar get no sheet, so their header cells
            // read null and drop any value set on them, unlike FarPoint, where these areas keep
            // their own cell values.
            ColumnFooter = new SheetHeader(null);
            RowHeader = new SheetHeader(null);
            FilterBar = new SheetHeader(null);
            ColumnFooterSheetCornerStyle = new StyleInfo();
            SheetCornerStyle = new StyleInfo();
            FilterBarHeaderStyle = new StyleInfo();
            SheetName = "";
            ZoomFactor = 1F;
        }

        public Cells Cells { get; private set; }
        public Columns Columns { get; private set; }
        public SheetHeader ColumnHeader { get; private set; }
        public SheetHeader ColumnFooter { get; private set; }
        public SheetHeader RowHeader { get; private set; }
        public SheetHeader FilterBar { get; private set; }
        public StyleInfo ColumnFooterSheetCornerStyle { get; private set; }
        public StyleInfo SheetCornerStyle { get; private set; }
        public StyleInfo FilterBarHeaderStyle { get; private set; }
        public string SheetName { get; set; }
        public ReferenceStyle ReferenceStyle { get; set; }
        public SheetSkin ActiveSkin { get; set; }
        public float ZoomFactor { get; set; }

        /// <summary>Empties the sheet: no rows, no columns, editable.</summary>
        public void Reset()
        {
            rows.Clear();
            columns.Clear();
            sortIndicators.Clear();
            operationMode = OperationMode.Normal;
            Owner?.RebuildGrid();
        }

        /// <summary>Rows beyond a smaller count are dropped; new rows are empty.</summary>
        public int RowCount
        {
            get { return rows.Count; }
            set
            {
                if (value < rows.Count)
                {
                    rows.RemoveRange(value, rows.Count - value);
                }
                while (rows.Count < value)
                {
                    rows.Add(new Dictionary<int, CellData>());
                }
                Owner?.RowCountChanged();
            }
        }

        /// <summary>Columns (and their cells) beyond a smaller count are dropped.</summary>
        public int ColumnCount
        {
            get { return columns.Count; }
            set
            {
                if (value < columns.Count)
                {
                    columns.RemoveRange(value, columns.Count - value);
                    foreach (Dictionary<int, CellData> row in rows)
                    {
                        foreach (int column in row.Keys.Where(c => c >= value).ToList())
                        {
                            row.Remove(column);
                        }
                    }
                }
                while (columns.Count < value)
                {
                    columns.Add(new Column(this));
                }
                Owner?.RebuildGrid();
            }
        }

        public OperationMode OperationMode
        {
            get { return operationMode; }
            set
            {
                operationMode = value;
                Owner?.ApplyOperationMode();
            }
        }

        /// <summary>The row of the active cell; setting it moves the active cell to that row.</summary>
        public int ActiveRowIndex
        {
            get { return Owner != null ? Owner.ActiveRow(activeRowIndex) : activeRowIndex; }
            set
            {
                activeRowIndex = value;
                Owner?.SetActiveRow(value);
            }
        }

        public void SetColumnVisible(int column, bool visible)
        {
            Columns.Get(column).Visible = visible;
        }

        /// <summary>Sorts whole rows by the text of one column, keeping the order of equal rows.</summary>
        public void SortRows(int column, bool ascending, bool showIndicator)
        {
            Owner?.CommitEdit();
            List<Dictionary<int, CellData>> sorted = ascending
                ? rows.OrderBy(r => TextOf(r, column), StringComparer.CurrentCulture).ToList()
                : rows.OrderByDescending(r => TextOf(r, column), StringComparer.CurrentCulture).ToList();
            rows.Clear();
            rows.AddRange(sorted);
            if (showIndicator)
            {
                SetColumnSortIndicator(column, ascending ? SortIndicator.Ascending : SortIndicator.Descending);
            }
            Owner?.RefreshCells();
        }

        public SortIndicator GetColumnSortIndicator(int column)
        {
            SortIndicator indicator;
            return sortIndicators.TryGetValue(column, out indicator) ? indicator : SortIndicator.None;
        }

        public void SetColumnSortIndicator(int column, SortIndicator indicator)
        {
            sortIndicators[column] = indicator;
            Owner?.ShowSortIndicator(column, indicator);
        }

        /// <summary>The selected blocks of cells, one per selected row.</summary>
        public CellRange[] GetSelections()
        {
            return Owner != null ? Owner.GetSelections() : new CellRange[0];
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        internal bool Contains(int row, int column)
        {
            return row >= 0 && row < rows.Count && column >= 0 && column < columns.Count;
        }

        internal CellData GetData(int row, int column, bool create)
        {
            CellData data;
            if (!rows[row].TryGetValue(column, out data) && create)
            {
                data = new CellData();
                rows[row][column] = data;
            }
            return data;
        }

        /// <summary>The cell type that rules a cell: its own, else its column's.</summary>
        internal BaseCellType CellTypeOf(int row, int column)
        {
            CellData data = GetData(row, column, false);
            return data != null && data.CellType != null ? data.CellType : columns[column].CellType;
        }

        private static string TextOf(Dictionary<int, CellData> row, int column)
        {
            CellData data;
            return row.TryGetValue(column, out data) && data.Text != null ? data.Text : "";
        }
    }

    internal class CellData
    {
        public string Text;
        public BaseCellType CellType;
        public CellHorizontalAlignment? HorizontalAlignment;
    }

    /// <summary>The cells of a sheet, by row and column.</summary>
    public class Cells
    {
        private readonly SheetView sheet;

        internal Cells(SheetView sheet)
        {
            this.sheet = sheet;
        }

        public Cell this[int row, int column]
        {
            get { return new Cell(sheet, row, column); }
        }

        public Cell Get(int row, int column)
        {
            return new Cell(sheet, row, column);
        }
    }

    /// <summary>One cell. Outside the sheet's rows and columns it reads empty and ignores what is set.</summary>
    public class Cell
    {
        private readonly SheetView sheet;
        private readonly int row;
        private readonly int column;

        internal Cell(SheetView sheet, int row, int column)
        {
            this.sheet = sheet;
            this.row = row;
            this.column = column;
        }

        /// <summary>The cell's text, "" when empty; while the cell is being edited, the text typed so far.</summary>
        public string Text
        {
            get
            {
                if (!sheet.Contains(row, column))
                {
                    return "";
                }
                string editing = sheet.Owner?.EditingText(row, column);
                if (editing != null)
                {
                    return editing;
                }
                CellData data = sheet.GetData(row, column, false);
                return data != null && data.Text != null ? data.Text : "";
            }
            set
            {
                if (sheet.Contains(row, column))
                {
                    sheet.GetData(row, column, true).Text = value;
                    sheet.Owner?.CellChanged(row, column);
                }
            }
        }

        public BaseCellType CellType
        {
            get { return sheet.Contains(row, column) ? sheet.CellTypeOf(row, column) : null; }
            set
            {
                if (sheet.Contains(row, column))
                {
                    sheet.GetData(row, column, true).CellType = value;
                    sheet.Owner?.CellChanged(row, column);
                }
            }
        }

        public CellHorizontalAlignment HorizontalAlignment
        {
            get
            {
                CellData data = sheet.Contains(row, column) ? sheet.GetData(row, column, false) : null;
                return data != null && data.HorizontalAlignment.HasValue ? data.HorizontalAlignment.Value : CellHorizontalAlignment.General;
            }
            set
            {
                if (sheet.Contains(row, column))
                {
                    sheet.GetData(row, column, true).HorizontalAlignment = value;
                    sheet.Owner?.CellChanged(row, column);
                }
            }
        }
    }

    /// <summary>The columns of a sheet.</summary>
    public class Columns
    {
        private readonly SheetView sheet;

        internal Columns(SheetView sheet)
        {
            this.sheet = sheet;
        }

        /// <summary>A column of the sheet; beyond ColumnCount a loose column whose settings are not kept.</summary>
        public Column Get(int column)
        {
            return column >= 0 && column < sheet.columns.Count ? sheet.columns[column] : new Column(null);
        }
    }

    /// <summary>One column: header label, width, visibility, lock and the cell type of its cells.</summary>
    public class Column
    {
        private readonly SheetView sheet;
        private string label = "";
        private float width;
        private bool visible = true;
        private bool locked;
        private BaseCellType cellType;
        private CellHorizontalAlignment horizontalAlignment;

        internal Column(SheetView sheet)
        {
            this.sheet = sheet;
        }

        public string Label
        {
            get { return label; }
            set { label = value ?? ""; Changed(false); }
        }

        public float Width
        {
            get { return width; }
            set { width = value; Changed(false); }
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; Changed(false); }
        }

        /// <summary>Locked cells are not edited in OperationMode.Normal.</summary>
        public bool Locked
        {
            get { return locked; }
            set { locked = value; Changed(false); }
        }

        public BaseCellType CellType
        {
            get { return cellType; }
            set { cellType = value; Changed(true); }
        }

        public CellHorizontalAlignment HorizontalAlignment
        {
            get { return horizontalAlignment; }
            set { horizontalAlignment = value; Changed(false); }
        }

        private void Changed(bool cells)
        {
            if (sheet != null && sheet.Owner != null)
            {
                sheet.Owner.ColumnChanged(sheet.columns.IndexOf(this), cells);
            }
        }
    }

    /// <summary>A header or footer area of a sheet (column header, row header, column footer, filter bar).</summary>
    public class SheetHeader
    {
        internal SheetHeader(SheetView sheet)
        {
            Cells = new HeaderCells(sheet);
            Columns = new HeaderLines();
            Rows = new HeaderLines();
            DefaultStyle = new StyleInfo();
        }

        /// <summary>Header cells; in the column header, a cell's Value is its column's Label.</summary>
        public HeaderCells Cells { get; private set; }
        public HeaderLines Columns { get; private set; }
        public HeaderLines Rows { get; private set; }
        public StyleInfo DefaultStyle { get; private set; }
    }

    public class HeaderCells
    {
        private readonly SheetView sheet;

        internal HeaderCells(SheetView sheet)
        {
            this.sheet = sheet;
        }

        /// <summary>
        /// The row argument is ignored in this stub, so every header row of a column reads and
        /// writes that column's single Label, while FarPoint keeps a separate cell for each header
        /// row.
        /// </summary>
        public HeaderCell Get(int row, int column)
        {
            return new HeaderCell(sheet, column);
        }
    }

    public class HeaderCell
    {
        private readonly SheetView sheet;
        private readonly int column;

        internal HeaderCell(SheetView sheet, int column)
        {
            this.sheet = sheet;
            this.column = column;
        }

        public object Value
        {
            get { return sheet != null ? sheet.Columns.Get(column).Label : null; }
            set
            {
                if (sheet != null)
                {
                    sheet.Columns.Get(column).Label = value == null ? "" : value.ToString();
                }
            }
        }
    }

    /// <summary>The rows or columns of a header area (designer settings, kept but not drawn).</summary>
    public class HeaderLines
    {
        private readonly Dictionary<int, HeaderLine> lines = new Dictionary<int, HeaderLine>();

        internal HeaderLines()
        {
            Default = new HeaderLine();
        }

        public HeaderLine Default { get; private set; }

        public HeaderLine Get(int index)
        {
            HeaderLine line;
            if (!lines.TryGetValue(index, out line))
            {
                line = new HeaderLine();
                lines[index] = line;
            }
            return line;
        }
    }

    public class HeaderLine
    {
        public FarPoint.Win.VisualStyles VisualStyles { get; set; }
        public bool Resizable { get; set; }
        public float Width { get; set; }
    }

    /// <summary>Style of a header area (designer setting, kept but not drawn).</summary>
    public class StyleInfo
    {
        public Color NoteIndicatorColor { get; set; }
        public string Parent { get; set; }
    }
}
