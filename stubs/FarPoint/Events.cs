// Replaces the FarPoint Spread event handlers and event arguments that the SLATE Windows Forms programs handle
// (namespace FarPoint.Win.Spread). Written from the callers only.
using System;
using System.Windows.Forms;

namespace FarPoint.Win.Spread
{
    public delegate void CellClickEventHandler(object sender, CellClickEventArgs e);
    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);
    public delegate void TextTipFetchEventHandler(object sender, TextTipFetchEventArgs e);
    public delegate void EditorNotifyEventHandler(object sender, EditorNotifyEventArgs e);
    public delegate void ChangeEventHandler(object sender, ChangeEventArgs e);

    /// <summary>A click on a cell or, with ColumnHeader set, on a column header.</summary>
    public class CellClickEventArgs : EventArgs
    {
        public CellClickEventArgs(int row, int column, bool columnHeader)
        {
            Row = row;
            Column = column;
            ColumnHeader = columnHeader;
        }

        public int Row { get; private set; }
        public int Column { get; private set; }
        public bool ColumnHeader { get; private set; }
    }

    public class SelectionChangedEventArgs : EventArgs
    {
    }

    /// <summary>Asks for the tip of the cell under the mouse; the handler fills TipText and sets ShowTip.</summary>
    public class TextTipFetchEventArgs : EventArgs
    {
        public TextTipFetchEventArgs(int row, int column, bool columnHeader)
        {
            Row = row;
            Column = column;
            ColumnHeader = columnHeader;
            TipText = "";
        }

        public int Row { get; private set; }
        public int Column { get; private set; }
        public bool ColumnHeader { get; private set; }
        public bool ColumnFooter { get; private set; }
        public string TipText { get; set; }
        public bool ShowTip { get; set; }
        public int TipWidth { get; set; }
        public bool WrapText { get; set; }
    }

    /// <summary>Tells about the control that edits a cell (an FpCombo for combo cells).</summary>
    public class EditorNotifyEventArgs : EventArgs
    {
        public EditorNotifyEventArgs(Control editingControl, int row, int column)
        {
            EditingControl = editingControl;
            Row = row;
            Column = column;
        }

        public Control EditingControl { get; private set; }
        public int Row { get; private set; }
        public int Column { get; private set; }
    }

    /// <summary>The user changed a cell's value.</summary>
    public class ChangeEventArgs : EventArgs
    {
        public ChangeEventArgs(int row, int column)
        {
            Row = row;
            Column = column;
        }

        public int Row { get; private set; }
        public int Column { get; private set; }
    }
}
