// Replaces the FarPoint Spread cell types that the SLATE Windows Forms programs set on columns and cells
// (namespace FarPoint.Win.Spread.CellType). Written from the callers only.

namespace FarPoint.Win.Spread.CellType
{
    /// <summary>What every cell type shares; a cell or column without one is a plain text cell.</summary>
    public abstract class BaseCellType
    {
    }

    /// <summary>Edited as text; Static cells are not edited, MaxLength (when above 0) limits the typed length.</summary>
    public class TextCellType : BaseCellType
    {
        public bool Static { get; set; }
        public int MaxLength { get; set; }
    }

    /// <summary>Edited by choosing one of Items (or typing, when Editable).</summary>
    public class ComboBoxCellType : BaseCellType
    {
        public ComboBoxCellType()
        {
            Items = new string[0];
            MaxDrop = 8;
        }

        public string[] Items { get; set; }
        public bool Editable { get; set; }
        public int MaxDrop { get; set; }
        public ButtonAlign ButtonAlign { get; set; }
    }

    /// <summary>A push button showing Text; a press raises the sheet's CellClick.</summary>
    public class ButtonCellType : BaseCellType
    {
        public ButtonCellType()
        {
            Text = "";
        }

        public string Text { get; set; }
    }
}
