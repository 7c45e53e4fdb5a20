// Replaces FarPoint.Win.Spread.FpSpread, the spreadsheet control of the SLATE Windows Forms programs, with its sheet
// collection, events and Excel export. It shows its first sheet in a Windows Forms DataGridView and keeps the two in
// step: what code sets on the sheet shows in the grid, what the user edits goes back into the sheet.
// Written from the callers only.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using FarPoint.Excel;
using FarPoint.Win.Spread.CellType;
using FarPoint.Win.Spread.Model;

namespace FarPoint.Win.Spread
{
    public class FpSpread : Control, ISupportInitialize
    {
        private readonly DataGridView grid;
        private readonly HashSet<Control> hookedEditors = new HashSet<Control>();
        private bool initializing;
        private int syncing;

        public FpSpread()
        {
            Sheets = new SheetViewCollection(this);
            grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AllowUserToResizeRows = false,
                EditMode = DataGridViewEditMode.EditOnEnter,
                ShowCellToolTips = true
            };
            grid.CellClick += (s, e) => OnGridClick(CellClick, e);
            grid.CellDoubleClick += (s, e) => OnGridClick(CellDoubleClick, e);
            grid.SelectionChanged += (s, e) =>
            {
                if (syncing == 0)
                {
                    SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
                }
            };
            grid.CellMouseEnter += OnGridCellMouseEnter;
            grid.CellValueChanged += OnGridCellValueChanged;
            grid.CurrentCellDirtyStateChanged += (s, e) =>
            {
                if (grid.IsCurrentCellDirty && grid.CurrentCell is DataGridViewComboBoxCell)
                {
                    grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
                }
            };
            grid.EditingControlShowing += OnGridEditingControlShowing;
            grid.DataError += (s, e) => e.ThrowException = false;
            Controls.Add(grid);
        }

        public SheetViewCollection Sheets { get; private set; }
        public TextTipPolicy TextTipPolicy { get; set; }
        /// <summary>
        /// TextTipDelay and ScrollBarTrackPolicy are only stored in this stub and change nothing in
        /// the grid, unlike FarPoint Spread, which uses them for the tip delay and for how
        /// scrolling tracks the thumb.
        /// </summary>
        public int TextTipDelay { get; set; }
        public ScrollBarTrackPolicy ScrollBarTrackPolicy { get; set; }

        public event CellClickEventHandler CellClick;
        public event CellClickEventHandler CellDoubleClick;
        public event SelectionChangedEventHandler SelectionChanged;
        public event TextTipFetchEventHandler TextTipFetch;
        /// <summary>Raised when a combo cell's list drops down; EditingControl is the FpCombo.</summary>
        public event EditorNotifyEventHandler ComboDropDown;
        /// <summary>Raised when the text of a cell being edited changes.</summary>
        public event EditorNotifyEventHandler EditChange;
        /// <summary>Raised after the user changes a cell's value.</summary>
        public event ChangeEventHandler Change;

        /// <summary>Scrolls so that the given row is the top row shown.</summary>
        public void SetViewportTopRow(int sheet, int rowViewportIndex, int row)
        {
            // The sheet and rowViewportIndex arguments are ignored here: the row is scrolled to in
            // the one grid, which always shows the first sheet, whereas FarPoint Spread scrolls
            // the given viewport of the given sheet.
            if (row >= 0 && row < grid.RowCount)
            {
                grid.FirstDisplayedScrollingRowIndex = row;
            }
        }

        /// <summary>
        /// Writes every sheet, its column labels and all its rows to an Excel 2003 XML spreadsheet (hidden columns stay
        /// in it, hidden). Returns false when the file cannot be written.
        /// </summary>
        public bool SaveExcel(string fileName, ExcelSaveFlags saveFlags)
        {
            // saveFlags is ignored and the file is always an Excel 2003 XML spreadsheet with a row
            // of column labels first, whereas FarPoint Spread writes an Excel workbook file and
            // uses the flags to choose what is saved and in which format.
            CommitEdit();
            const string ss = "urn:schemas-microsoft-com:office:spreadsheet";
            try
            {
                using (XmlWriter writer = XmlWriter.Create(fileName, new XmlWriterSettings { Indent = true }))
                {
                    writer.WriteStartDocument();
                    writer.WriteProcessingInstruction("mso-application", "progid=\"Excel.Sheet\"");
                    writer.WriteStartElement("Workbook", ss);
                    writer.WriteAttributeString("xmlns", "ss", null, ss);
                    for (int s = 0; s < Sheets.Count; s++)
                    {
                        SheetView sheet = Sheets[s];
                        writer.WriteStartElement("Worksheet", ss);
                        writer.WriteAttributeString("Name", ss, sheet.SheetName.Length > 0 ? sheet.SheetName : "Sheet" + (s + 1));
                        writer.WriteStartElement("Table", ss);
                        foreach (Column column in sheet.columns)
                        {
                            writer.WriteStartElement("Column", ss);
                            if (!column.Visible)
                            {
                                writer.WriteAttributeString("Hidden", ss, "1");
                            }
                            writer.WriteEndElement();
                        }
                        WriteExcelRow(writer, sheet.columns.Select(c => c.Label));
                        for (int r = 0; r < sheet.RowCount; r++)
                        {
                            WriteExcelRow(writer, Enumerable.Range(0, sheet.ColumnCount).Select(c => sheet.Cells[r, c].Text));
                        }
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                }
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }

        private static void WriteExcelRow(XmlWriter writer, IEnumerable<string> texts)
        {
            const string ss = "urn:schemas-microsoft-com:office:spreadsheet";
            double number;
            writer.WriteStartElement("Row", ss);
            foreach (string text in texts)
            {
                writer.WriteStartElement("Cell", ss);
                writer.WriteStartElement("Data", ss);
                bool isNumber = double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
                writer.WriteAttributeString("Type", ss, isNumber ? "Number" : "String");
                writer.WriteString(text);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        public void BeginInit()
        {
            initializing = true;
        }

        public void EndInit()
        {
            initializing = false;
            RebuildGrid();
        }

        private SheetView Shown
        {
            // Only the first sheet is ever shown in this stub, with no sheet tabs, unlike FarPoint
            // Spread, which shows its active sheet and lets the user switch sheets by tab.
            get { return Sheets.Count > 0 ? Sheets[0] : null; }
        }

        // ---- Keeping the grid in step with the shown sheet ----

        /// <summary>Builds the grid anew from the sheet: columns, rows, cells and edit mode.</summary>
        internal void RebuildGrid()
        {
            SheetView sheet = Shown;
            if (initializing || sheet == null)
            {
                return;
            }
            syncing++;
            try
            {
                grid.Rows.Clear();
                grid.Columns.Clear();
                for (int c = 0; c < sheet.ColumnCount; c++)
                {
                    grid.Columns.Add(new DataGridViewTextBoxColumn { SortMode = DataGridViewColumnSortMode.Programmatic, FillWeight = 1 });
                    ApplyColumn(c);
                }
                AddGridRows(sheet);
                ApplyOperationMode();
            }
            finally
            {
                syncing--;
            }
        }

        internal void RowCountChanged()
        {
            SheetView sheet = Shown;
            if (initializing || grid.ColumnCount == 0 || sheet == null)
            {
                return;
            }
            syncing++;
            try
            {
                if (sheet.RowCount == 0)
                {
                    grid.Rows.Clear();
                }
                while (grid.RowCount > sheet.RowCount)
                {
                    grid.Rows.RemoveAt(grid.RowCount - 1);
                }
                AddGridRows(sheet);
            }
            finally
            {
                syncing--;
            }
        }

        private void AddGridRows(SheetView sheet)
        {
            int first = grid.RowCount;
            if (sheet.RowCount > first && grid.ColumnCount > 0)
            {
                grid.Rows.Add(sheet.RowCount - first);
                for (int r = first; r < sheet.RowCount; r++)
                {
                    grid.Rows[r].HeaderCell.Value = (r + 1).ToString();
                    for (int c = 0; c < grid.ColumnCount; c++)
                    {
                        UpdateCell(sheet, r, c);
                    }
                }
            }
        }

        /// <summary>Shows every cell again (after rows moved).</summary>
        internal void RefreshCells()
        {
            SheetView sheet = Shown;
            if (initializing || sheet == null)
            {
                return;
            }
            syncing++;
            try
            {
                for (int r = 0; r < grid.RowCount; r++)
                {
                    for (int c = 0; c < grid.ColumnCount; c++)
                    {
                        UpdateCell(sheet, r, c);
                    }
                }
            }
            finally
            {
                syncing--;
            }
        }

        internal void CellChanged(int row, int column)
        {
            SheetView sheet = Shown;
            if (initializing || sheet == null)
            {
                return;
            }
            syncing++;
            try
            {
                UpdateCell(sheet, row, column);
            }
            finally
            {
                syncing--;
            }
        }

        internal void ColumnChanged(int column, bool cells)
        {
            if (initializing || column < 0 || column >= grid.ColumnCount)
            {
                return;
            }
            syncing++;
            try
            {
                ApplyColumn(column);
                for (int r = 0; cells && r < grid.RowCount; r++)
                {
                    UpdateCell(Shown, r, column);
                }
            }
            finally
            {
                syncing--;
            }
        }

        /// <summary>Makes the grid cell match the sheet cell: kind (text, combo, button), items, limits and text.</summary>
        private void UpdateCell(SheetView sheet, int row, int column)
        {
            if (row >= grid.RowCount || column >= grid.ColumnCount)
            {
                return;
            }
            BaseCellType type = sheet.CellTypeOf(row, column);
            DataGridViewCell cell = grid.Rows[row].Cells[column];
            DataGridViewCell wanted = cell;
            if (type is ComboBoxCellType)
            {
                wanted = cell as SpreadComboCell ?? new SpreadComboCell();
            }
            else if (type is ButtonCellType)
            {
                wanted = cell as DataGridViewButtonCell ?? new DataGridViewButtonCell();
            }
            else if (!(cell is DataGridViewTextBoxCell))
            {
                wanted = new DataGridViewTextBoxCell();
            }
            if (wanted != cell)
            {
                grid.Rows[row].Cells.RemoveAt(column);
                grid.Rows[row].Cells.Insert(column, wanted);
            }

            CellData data = sheet.GetData(row, column, false);
            string text = data != null && data.Text != null ? data.Text : "";
            ComboBoxCellType combo = type as ComboBoxCellType;
            ButtonCellType button = type as ButtonCellType;
            TextCellType textType = type as TextCellType;
            if (combo != null)
            {
                SpreadComboCell comboCell = (SpreadComboCell)wanted;
                comboCell.Items.Clear();
                comboCell.Items.AddRange(combo.Items ?? new string[0]);
                if (!comboCell.Items.Contains(text))
                {
                    comboCell.Items.Add(text);
                }
                comboCell.MaxDropDownItems = Math.Max(1, combo.MaxDrop);
            }
            else if (button != null)
            {
                text = button.Text;
            }
            else if (textType != null)
            {
                ((DataGridViewTextBoxCell)wanted).MaxInputLength = textType.MaxLength > 0 ? textType.MaxLength : 32767;
                if (textType.Static)
                {
                    wanted.ReadOnly = true;
                }
            }
            if (data != null && data.HorizontalAlignment.HasValue)
            {
                wanted.Style.Alignment = Alignment(data.HorizontalAlignment.Value);
            }
            wanted.Value = text;
            if (grid.IsCurrentCellInEditMode && grid.CurrentCell == wanted)
            {
                // The cell being edited shows the new text, so that ending the edit does not put the old one back
                grid.RefreshEdit();
            }
        }

        private void ApplyColumn(int column)
        {
            Column source = Shown.columns[column];
            DataGridViewColumn target = grid.Columns[column];
            target.HeaderText = source.Label;
            if (source.Width > 0)
            {
                target.Width = Math.Max(2, (int)source.Width);
            }
            target.Visible = source.Visible;
            target.DefaultCellStyle.Alignment = Alignment(source.HorizontalAlignment);
            if (!grid.ReadOnly)
            {
                target.ReadOnly = source.Locked;
            }
        }

        private static DataGridViewContentAlignment Alignment(CellHorizontalAlignment alignment)
        {
            return alignment == CellHorizontalAlignment.Left ? DataGridViewContentAlignment.MiddleLeft : DataGridViewContentAlignment.NotSet;
        }

        /// <summary>ReadOnly: no editing. Normal: editing except locked columns. MultiSelect, ExtendedSelect: whole rows, several at a time.</summary>
        internal void ApplyOperationMode()
        {
            SheetView sheet = Shown;
            if (initializing || sheet == null)
            {
                return;
            }
            syncing++;
            try
            {
                CommitEdit();
                OperationMode mode = sheet.OperationMode;
                bool rows = mode == OperationMode.MultiSelect || mode == OperationMode.ExtendedSelect;
                grid.SelectionMode = rows ? DataGridViewSelectionMode.FullRowSelect : DataGridViewSelectionMode.RowHeaderSelect;
                grid.MultiSelect = true;
                grid.ReadOnly = mode != OperationMode.Normal;
                if (mode == OperationMode.Normal)
                {
                    for (int c = 0; c < grid.ColumnCount; c++)
                    {
                        grid.Columns[c].ReadOnly = sheet.columns[c].Locked;
                    }
                }
            }
            finally
            {
                syncing--;
            }
        }

        internal void ShowSortIndicator(int column, SortIndicator indicator)
        {
            if (column >= 0 && column < grid.ColumnCount)
            {
                grid.Columns[column].HeaderCell.SortGlyphDirection = indicator == SortIndicator.Ascending ? SortOrder.Ascending
                    : indicator == SortIndicator.Descending ? SortOrder.Descending : SortOrder.None;
            }
        }

        internal void SetActiveRow(int row)
        {
            if (row < 0 || row >= grid.RowCount)
            {
                return;
            }
            DataGridViewColumn column = grid.Columns.GetFirstColumn(DataGridViewElementStates.Visible);
            if (column != null)
            {
                syncing++;
                try
                {
                    grid.CurrentCell = grid.Rows[row].Cells[column.Index];
                }
                finally
                {
                    syncing--;
                }
            }
        }

        internal int ActiveRow(int fallback)
        {
            return grid.CurrentCell != null ? grid.CurrentCell.RowIndex : fallback;
        }

        internal CellRange[] GetSelections()
        {
            return grid.SelectedCells.Cast<DataGridViewCell>()
                .Where(c => c.RowIndex >= 0 && c.ColumnIndex >= 0)
                .GroupBy(c => c.RowIndex)
                .OrderBy(g => g.Key)
                .Select(g => new CellRange(g.Key, g.Min(c => c.ColumnIndex), 1, g.Max(c => c.ColumnIndex) - g.Min(c => c.ColumnIndex) + 1))
                .ToArray();
        }

        /// <summary>The text being typed into the cell, while that cell is edited; else null.</summary>
        internal string EditingText(int row, int column)
        {
            if (grid.IsCurrentCellInEditMode && grid.EditingControl != null && grid.CurrentCell != null
                && grid.CurrentCell.RowIndex == row && grid.CurrentCell.ColumnIndex == column)
            {
                return grid.EditingControl.Text;
            }
            return null;
        }

        /// <summary>Takes a pending edit into the sheet.</summary>
        internal void CommitEdit()
        {
            if (grid.IsCurrentCellInEditMode)
            {
                grid.EndEdit();
            }
        }

        // ---- Grid events turned into the sheet's data and the spread's events ----

        private void OnGridClick(CellClickEventHandler handler, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex >= 0 && handler != null)
            {
                handler(this, new CellClickEventArgs(Math.Max(e.RowIndex, 0), e.ColumnIndex, e.RowIndex < 0));
            }
        }

        private void OnGridCellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            SheetView sheet = Shown;
            if (syncing == 0 && sheet != null && sheet.Contains(e.RowIndex, e.ColumnIndex) && !(sheet.CellTypeOf(e.RowIndex, e.ColumnIndex) is ButtonCellType))
            {
                object value = grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                sheet.GetData(e.RowIndex, e.ColumnIndex, true).Text = value == null ? "" : value.ToString();
                Change?.Invoke(this, new ChangeEventArgs(e.RowIndex, e.ColumnIndex));
            }
        }

        private void OnGridCellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (TextTipPolicy == TextTipPolicy.Off || e.ColumnIndex < 0 || TextTipFetch == null)
            {
                return;
            }
            TextTipFetchEventArgs args = new TextTipFetchEventArgs(Math.Max(e.RowIndex, 0), e.ColumnIndex, e.RowIndex < 0);
            TextTipFetch(this, args);
            DataGridViewCell cell = e.RowIndex < 0 ? (DataGridViewCell)grid.Columns[e.ColumnIndex].HeaderCell : grid.Rows[e.RowIndex].Cells[e.ColumnIndex];
            cell.ToolTipText = args.ShowTip ? args.TipText : "";
        }

        private void OnGridEditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            Control editor = e.Control;
            FpCombo combo = editor as FpCombo;
            if (combo != null)
            {
                ComboBoxCellType type = Shown.CellTypeOf(grid.CurrentCell.RowIndex, grid.CurrentCell.ColumnIndex) as ComboBoxCellType;
                combo.DropDownStyle = type != null && type.Editable ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
            }
            if (hookedEditors.Add(editor))
            {
                if (combo != null)
                {
                    combo.DropDown += (s, a) => ComboDropDown?.Invoke(this, new EditorNotifyEventArgs(combo, grid.CurrentCell.RowIndex, grid.CurrentCell.ColumnIndex));
                }
                editor.TextChanged += (s, a) =>
                {
                    if (syncing == 0 && grid.IsCurrentCellInEditMode)
                    {
                        EditChange?.Invoke(this, new EditorNotifyEventArgs(editor, grid.CurrentCell.RowIndex, grid.CurrentCell.ColumnIndex));
                    }
                };
            }
        }

        /// <summary>A grid combo cell edited by an FpCombo.</summary>
        private class SpreadComboCell : DataGridViewComboBoxCell
        {
            public override Type EditType
            {
                get { return typeof(FpCombo); }
            }
        }
    }

    /// <summary>The sheets of an FpSpread; the first one is shown.</summary>
    public class SheetViewCollection
    {
        private readonly FpSpread owner;
        private readonly List<SheetView> sheets = new List<SheetView>();

        internal SheetViewCollection(FpSpread owner)
        {
            this.owner = owner;
        }

        public SheetView this[int index]
        {
            get { return sheets[index]; }
        }

        public int Count
        {
            get { return sheets.Count; }
        }

        public void AddRange(SheetView[] sheetViews)
        {
            foreach (SheetView sheet in sheetViews)
            {
                sheet.Owner = owner;
                sheets.Add(sheet);
            }
            owner.RebuildGrid();
        }
    }
}
