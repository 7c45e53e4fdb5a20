/*
 * Gathers a starting register and a first row, checks them against the Modbus form's grid, and
 * passes them to that form, closing afterwards. Load fills the fields from the grid's first row.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SlateNetworkVisibility
{
    /// <summary>
    /// Dialog of the Modbus form's Resequence button: asks for a starting register and the first grid row (numbered
    /// from 1), then renumbers the rows from there to the end through fModbusForm.ResequenceRegisters. fModbusForm
    /// must be assigned before it is shown.
    /// </summary>
    public class fModbusResequence : Form
    {
        public fMain fMainForm;
        public fModBus fModbusForm;

        private TextBox textBoxStartRegister;
        private TextBox textBoxFirstRow;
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
            textBoxStartRegister.Text = fModbusForm.MainGrid.Sheets[0].Cells[0, fModBus.COL_ObjectID].Text;
            textBoxFirstRow.Text = "1";
        }

        private void buttonResequence_Click(object sender, EventArgs e)
        {
            int rowCount = fModbusForm.MainGrid.Sheets[0].RowCount;
            int startRegister, firstRow;
            // The first row must lie in 1..row count: with 8 rows, 9 is refused, and an empty grid
            // refuses every first row because no value is both >= 1 and <= 0.
            if (!Int32.TryParse(textBoxStartRegister.Text, out startRegister) || !Int32.TryParse(textBoxFirstRow.Text, out firstRow) ||
                firstRow < 1 || firstRow > rowCount)
            {
                MessageBox.Show("Enter a starting register, and a first row from 1 to " + rowCount + ".");
                return;
            }

            // No result is checked, so the dialog closes after this call in every case.
            fModbusForm.ResequenceRegisters(startRegister, firstRow);
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            Label labelStartRegister = new Label { Text = "Starting Register", Location = new Point(12, 15), AutoSize = true };
            Label labelFirstRow = new Label { Text = "First Row", Location = new Point(12, 45), AutoSize = true };
            textBoxStartRegister = new TextBox { Location = new Point(170, 12), Width = 80 };
            textBoxFirstRow = new TextBox { Location = new Point(170, 42), Width = 80 };
            buttonResequence = new Button { Text = "Resequence", Location = new Point(60, 80), Size = new Size(90, 23) };
            buttonCancel = new Button { Text = "Cancel", Location = new Point(160, 80), Size = new Size(90, 23) };
            buttonResequence.Click += new EventHandler(buttonResequence_Click);
            buttonCancel.Click += new EventHandler(buttonCancel_Click);

            ClientSize = new Size(265, 115);
            Controls.AddRange(new Control[] { labelStartRegister, labelFirstRow, textBoxStartRegister, textBoxFirstRow, buttonResequence, buttonCancel });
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
