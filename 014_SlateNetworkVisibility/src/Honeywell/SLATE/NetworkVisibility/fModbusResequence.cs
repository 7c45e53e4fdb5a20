/*
 * Collects three numbers for a register renumbering, checks them against the grid of the Modbus
 * form it was handed, and passes them to that form. The Load handler fills the fields from the
 * grid, and only a successful renumbering closes the window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Honeywell.SLATE.NetworkVisibility
{
    /// <summary>
    /// Dialog of the Modbus form's Resequence button: asks for a starting register address and the first and last
    /// grid rows (numbered from 1), then renumbers those rows through fModbusForm.ResequenceRegisters. The dialog
    /// stays open when the rows cannot be renumbered. fModbusForm must be assigned before it is shown.
    /// </summary>
    public class fModbusResequence : Form
    {
        public fMain fMainForm;
        public fModBus fModbusForm;

        private TextBox textBoxStartAddress;
        private TextBox textBoxFirstRow;
        private TextBox textBoxLastRow;
        private Button buttonResequence;
        private Button buttonCancel;

        public fModbusResequence()
        {
            InitializeComponent();
        }

        private void fModbusResequence_Load(object sender, EventArgs e)
        {
            // The ObjectID text of the first row proposes the start, so input left unchanged
            // renumbers from the grid's current first value.
            textBoxStartAddress.Text = fModbusForm.MainGrid.Sheets[0].Cells[0, fModBus.COL_ObjectID].Text;
            textBoxFirstRow.Text = "1";
            // With 12 rows the default range is 1 to 12, the whole grid.
            textBoxLastRow.Text = fModbusForm.MainGrid.Sheets[0].RowCount.ToString();
        }

        private void buttonResequence_Click(object sender, EventArgs e)
        {
            int rowCount = fModbusForm.MainGrid.Sheets[0].RowCount;
            int startAddress, firstRow, lastRow;
            // All three must parse as integers and satisfy 1 <= first <= last <= row count; with
            // 12 rows, first 3 and last 15 is refused, while the start address has no range check
            // here.
            if (!Int32.TryParse(textBoxStartAddress.Text, out startAddress) || !Int32.TryParse(textBoxFirstRow.Text, out firstRow) ||
                !Int32.TryParse(textBoxLastRow.Text, out lastRow) || firstRow < 1 || firstRow > lastRow || lastRow > rowCount)
            {
                MessageBox.Show("Enter a starting register address, and a first and last row from 1 to " + rowCount + ".");
                return;
            }

            // On false the fields keep their text so the user can correct them and try again.
            if (fModbusForm.ResequenceRegisters(startAddress, firstRow, lastRow))
            {
                Close();
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            Label labelStartAddress = new Label { Text = "Starting Register Address", Location = new Point(12, 15), AutoSize = true };
            Label labelFirstRow = new Label { Text = "First Row", Location = new Point(12, 45), AutoSize = true };
            Label labelLastRow = new Label { Text = "Last Row", Location = new Point(12, 75), AutoSize = true };
            textBoxStartAddress = new TextBox { Location = new Point(170, 12), Width = 80 };
            textBoxFirstRow = new TextBox { Location = new Point(170, 42), Width = 80 };
            textBoxLastRow = new TextBox { Location = new Point(170, 72), Width = 80 };
            buttonResequence = new Button { Text = "Resequence", Location = new Point(60, 110), Size = new Size(90, 23) };
            buttonCancel = new Button { Text = "Cancel", Location = new Point(160, 110), Size = new Size(90, 23) };
            buttonResequence.Click += new EventHandler(buttonResequence_Click);
            buttonCancel.Click += new EventHandler(buttonCancel_Click);

            ClientSize = new Size(265, 145);
            Controls.AddRange(new Control[] { labelStartAddress, labelFirstRow, labelLastRow, textBoxStartAddress, textBoxFirstRow, textBoxLastRow, buttonResequence, buttonCancel });
            AcceptButton = buttonResequence;
            CancelButton = buttonCancel;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            Text = "Resequence Modbus Registers";
            Load += new EventHandler(fModbusResequence_Load);
        }
    }
}
