using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using FarPoint.Win.Spread.Model;

// Shared by both Network Visibility programs: the older one (namespace SlateNetworkVisibility) links this file
// and defines SLATE_NETVIS_OLD.
#if SLATE_NETVIS_OLD
namespace SlateNetworkVisibility
#else
namespace Honeywell.SLATE.NetworkVisibility
#endif
{
    /// <summary>
    /// Dialog of the visibility form's Multi Selection button: sets Hidden, ReadOnly and Password, each when its box is
    /// ticked, on every row selected in the visibility grid. fVisibilityForm must be assigned before the dialog is shown.
    /// </summary>
    public class fMultiSelectVisibility : Form
    {
        public fVisibility fVisibilityForm;

        private CheckBox checkBoxHidden;
        private CheckBox checkBoxReadOnly;
        private CheckBox checkBoxPassword;
        private ComboBox comboBoxHidden;
        private ComboBox comboBoxReadOnly;
        private ComboBox comboBoxPassword;
        private Label labelRows;
        private Button buttonApply;
        private Button buttonCancel;

        public fMultiSelectVisibility()
        {
            InitializeComponent();
        }

        private void fMultiSelectVisibility_Load(object sender, EventArgs e)
        {
            // The choices are those of the grid's own combo columns.
            FillChoices(comboBoxHidden, fVisibility.COL_ObjectHidden);
            FillChoices(comboBoxReadOnly, fVisibility.COL_ObjectReadOnly);
            FillChoices(comboBoxPassword, fVisibility.COL_ObjectPassword);
            labelRows.Text = SelectedRows().Count + " rows selected";
        }

        private void FillChoices(ComboBox comboBox, int column)
        {
            ComboBoxCellType cellType = fVisibilityForm.MainGrid.Sheets[0].Columns.Get(column).CellType as ComboBoxCellType;
            if (cellType != null)
            {
                comboBox.Items.AddRange(cellType.Items);
                comboBox.SelectedIndex = comboBox.Items.Count - 1;
            }
        }

        private List<int> SelectedRows()
        {
            List<int> rows = new List<int>();
            foreach (CellRange range in fVisibilityForm.MainGrid.Sheets[0].GetSelections())
            {
                for (int row = range.Row; row < range.Row + range.RowCount; row++)
                {
                    if (!rows.Contains(row))
                        rows.Add(row);
                }
            }
            return rows;
        }

        private void buttonApply_Click(object sender, EventArgs e)
        {
            SheetView sheet = fVisibilityForm.MainGrid.Sheets[0];
            foreach (int row in SelectedRows())
            {
                if (checkBoxHidden.Checked)
                    sheet.Cells[row, fVisibility.COL_ObjectHidden].Text = comboBoxHidden.Text;
                if (checkBoxReadOnly.Checked)
                    sheet.Cells[row, fVisibility.COL_ObjectReadOnly].Text = comboBoxReadOnly.Text;
                if (checkBoxPassword.Checked)
                    sheet.Cells[row, fVisibility.COL_ObjectPassword].Text = comboBoxPassword.Text;
            }
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            checkBoxHidden = new CheckBox { Text = "Hidden", Location = new Point(12, 15), AutoSize = true };
            checkBoxReadOnly = new CheckBox { Text = "ReadOnly", Location = new Point(12, 45), AutoSize = true };
            checkBoxPassword = new CheckBox { Text = "Password", Location = new Point(12, 75), AutoSize = true };
            comboBoxHidden = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(110, 12), Width = 140 };
            comboBoxReadOnly = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(110, 42), Width = 140 };
            comboBoxPassword = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(110, 72), Width = 140 };
            labelRows = new Label { Location = new Point(12, 105), AutoSize = true };
            buttonApply = new Button { Text = "Apply", Location = new Point(60, 130), Size = new Size(90, 23) };
            buttonCancel = new Button { Text = "Cancel", Location = new Point(160, 130), Size = new Size(90, 23) };
            buttonApply.Click += new EventHandler(buttonApply_Click);
            buttonCancel.Click += new EventHandler(buttonCancel_Click);

            ClientSize = new Size(265, 165);
            Controls.AddRange(new Control[] { checkBoxHidden, checkBoxReadOnly, checkBoxPassword, comboBoxHidden, comboBoxReadOnly, comboBoxPassword, labelRows, buttonApply, buttonCancel });
            AcceptButton = buttonApply;
            CancelButton = buttonCancel;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            Text = "Multi Selection";
            Load += new EventHandler(fMultiSelectVisibility_Load);
        }
    }
}
