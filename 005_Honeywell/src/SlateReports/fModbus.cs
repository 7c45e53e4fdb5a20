/*
 * Loads register definitions from an XML file into a nine-column grid and can save that grid as an
 * .xls file. The owner must set fMainForm before showing the form, since it supplies the file
 * path, the device name and the lookups used for display text. On Load the sheet is emptied, then
 * ShowModbusRegisters adds one row for each /doc/modbus_register node, using iGridCellRows as the
 * next free row. Data type and units codes are mapped through the main form's dictionaries, and
 * enumeration names go through its GetEnumList.
 */
namespace SlateReports
{
    using FarPoint.Excel;
    using FarPoint.Win.Spread;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using System.Xml;

    public class fModbus : Form
    {
        private IContainer components = null;
        private FpSpread MainGrid;
        private SheetView MainGrid_Sheet1;
        private Button buttonExport;
        private Button buttonClose;
        /// <summary>
        /// Read only in ShowModbusRegisters and buttonExport_Click. If it is null, the load throws
        /// inside the try block and the failure is shown as an error message.
        /// </summary>
        public MainForm fMainForm;
        /// <summary>
        /// Counts the rows filled so far, which is also the index of the next row to write. It has
        /// to stay equal to the sheet's RowCount.
        /// </summary>
        private int iGridCellRows;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            FarPoint.Win.Spread.CellType.TextCellType textcelltype = new FarPoint.Win.Spread.CellType.TextCellType();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fModbus));
            this.MainGrid = new FarPoint.Win.Spread.FpSpread();
            this.MainGrid_Sheet1 = new FarPoint.Win.Spread.SheetView();
            this.buttonExport = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.MainGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MainGrid_Sheet1)).BeginInit();
            base.SuspendLayout();
            this.MainGrid.AccessibleDescription = "MainGrid, Sheet1, Row 0, Column 0, ";
            this.MainGrid.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right;
            this.MainGrid.Location = new System.Drawing.Point(-3, -1);
            this.MainGrid.Margin = new System.Windows.Forms.Padding(2);
            this.MainGrid.Name = "MainGrid";
            this.MainGrid.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] { this.MainGrid_Sheet1 });
            this.MainGrid.Size = new System.Drawing.Size(1024, 381);
            this.MainGrid.TabIndex = 0;
            this.MainGrid.SetViewportTopRow(0, 0, 3);
            this.MainGrid_Sheet1.Reset();
            this.MainGrid_Sheet1.SheetName = "Sheet1";
            this.MainGrid_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.R1C1;
            this.MainGrid_Sheet1.ColumnCount = 9;
            this.MainGrid_Sheet1.Cells.Get(0, 0).HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
            this.MainGrid_Sheet1.ColumnHeader.Cells.Get(0, 0).Value = "Registers";
            this.MainGrid_Sheet1.ColumnHeader.Cells.Get(0, 1).Value = "Register Name";
            this.MainGrid_Sheet1.ColumnHeader.Cells.Get(0, 2).Value = "Resource";
            this.MainGrid_Sheet1.ColumnHeader.Cells.Get(0, 3).Value = "Data Type";
            this.MainGrid_Sheet1.ColumnHeader.Cells.Get(0, 4).Value = "Data Size";
            this.MainGrid_Sheet1.ColumnHeader.Cells.Get(0, 5).Value = "Units";
            this.MainGrid_Sheet1.ColumnHeader.Cells.Get(0, 6).Value = "Min Value";
            this.MainGrid_Sheet1.ColumnHeader.Cells.Get(0, 7).Value = "Max Value";
            this.MainGrid_Sheet1.ColumnHeader.Cells.Get(0, 8).Value = "Enumerations";
            this.MainGrid_Sheet1.Columns.Get(0).HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
            this.MainGrid_Sheet1.Columns.Get(0).Label = "Registers";
            this.MainGrid_Sheet1.Columns.Get(0).Width = 90f;
            this.MainGrid_Sheet1.Columns.Get(1).CellType = textcelltype;
            this.MainGrid_Sheet1.Columns.Get(1).HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.General;
            this.MainGrid_Sheet1.Columns.Get(1).Label = "Register Name";
            this.MainGrid_Sheet1.Columns.Get(1).Width = 264f;
            this.MainGrid_Sheet1.Columns.Get(2).HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.General;
            this.MainGrid_Sheet1.Columns.Get(2).Label = "Resource";
            this.MainGrid_Sheet1.Columns.Get(2).Width = 108f;
            this.MainGrid_Sheet1.Columns.Get(3).HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
            this.MainGrid_Sheet1.Columns.Get(3).Label = "Data Type";
            this.MainGrid_Sheet1.Columns.Get(3).Width = 111f;
            this.MainGrid_Sheet1.Columns.Get(4).HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
            this.MainGrid_Sheet1.Columns.Get(4).Label = "Data Size";
            this.MainGrid_Sheet1.Columns.Get(4).Width = 67f;
            this.MainGrid_Sheet1.Columns.Get(5).HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
            this.MainGrid_Sheet1.Columns.Get(5).Label = "Units";
            this.MainGrid_Sheet1.Columns.Get(5).Width = 86f;
            this.MainGrid_Sheet1.Columns.Get(6).HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
            this.MainGrid_Sheet1.Columns.Get(6).Label = "Min Value";
            this.MainGrid_Sheet1.Columns.Get(6).Width = 122f;
            this.MainGrid_Sheet1.Columns.Get(7).HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
            this.MainGrid_Sheet1.Columns.Get(7).Label = "Max Value";
            this.MainGrid_Sheet1.Columns.Get(7).Width = 121f;
            this.MainGrid_Sheet1.Columns.Get(8).HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
            this.MainGrid_Sheet1.Columns.Get(8).Label = "Enumerations";
            this.MainGrid_Sheet1.Columns.Get(8).Width = 250f;
            this.MainGrid_Sheet1.RowHeader.Columns.Default.Resizable = false;
            this.MainGrid_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.A1;
            this.buttonExport.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.buttonExport.Location = new System.Drawing.Point(619, 396);
            this.buttonExport.Name = "buttonExport";
            this.buttonExport.Size = new System.Drawing.Size(221, 29);
            this.buttonExport.TabIndex = 15;
            this.buttonExport.Text = "Save to Excel Spreadsheet .xls File";
            this.buttonExport.UseVisualStyleBackColor = true;
            this.buttonExport.Click += new System.EventHandler(this.buttonExport_Click);
            this.buttonClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.buttonClose.Location = new System.Drawing.Point(392, 396);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(120, 29);
            this.buttonClose.TabIndex = 14;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.ClientSize = new System.Drawing.Size(1018, 437);
            base.Controls.Add(this.buttonExport);
            base.Controls.Add(this.buttonClose);
            base.Controls.Add(this.MainGrid);
            base.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            base.Margin = new System.Windows.Forms.Padding(2);
            base.Name = "fModbus";
            this.Text = "Modbus Interface Report";
            base.Load += new System.EventHandler(this.fModbus_Load);
            ((System.ComponentModel.ISupportInitialize)(this.MainGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MainGrid_Sheet1)).EndInit();
            base.ResumeLayout(false);
        }

        public fModbus()
        {
            this.InitializeComponent();
        }

        private void fModbus_Load(object sender, EventArgs e)
        {
            // Resetting both the row count and the counter means a repeated Load starts from an
            // empty grid instead of adding more rows.
            this.MainGrid.Sheets[0].ColumnCount = 9;
            this.MainGrid.Sheets[0].RowCount = 0;
            this.iGridCellRows = 0;
            this.ShowModbusRegisters();
        }

        private void ShowModbusRegisters()
        {
            XmlDocument document = new XmlDocument();
            try
            {
                // If the file is missing, the grid stays empty and no message is shown.
                if (File.Exists(this.fMainForm.sDevicePath + this.fMainForm.sModbusRegistersDocName))
                {
                    document.Load(this.fMainForm.sDevicePath + this.fMainForm.sModbusRegistersDocName);
                    foreach (XmlNode node in document.SelectNodes("/doc/modbus_register"))
                    {
                        // The sheet is grown by one row before any cell is written, so the index
                        // iGridCellRows is always in range.
                        this.MainGrid.Sheets[0].RowCount = this.iGridCellRows + 1;
                        string sRegisterNumber = node["number"].InnerText;
                        int iRegisterNumber = Convert.ToInt32(sRegisterNumber);
                        int iDataSize = Convert.ToInt32(node["data_size"].InnerText);
                        // Half the data size, rounded up. For example, size 4 gives (4+1)/2 = 2,
                        // so number 100 shows as "100 - 101". Size 0 gives 0, which the clamp
                        // below raises to 1, so it shows as "100 - 100".
                        int iRegisterCount = (iDataSize + 1) / 2;
                        if (iRegisterCount < 1)
                        {
                            iRegisterCount = 1;
                        }
                        this.MainGrid.Sheets[0].Cells[this.iGridCellRows, 0].Text = sRegisterNumber + " - " + (iRegisterNumber + iRegisterCount - 1);
                        this.MainGrid.Sheets[0].Cells[this.iGridCellRows, 1].Text = node["name"].InnerText;
                        this.MainGrid.Sheets[0].Cells[this.iGridCellRows, 2].Text = node["resource"].InnerText;
                        string key = node["data_type"].InnerText;
                        this.MainGrid.Sheets[0].Cells[this.iGridCellRows, 3].Text = this.fMainForm.dictRegisterDataTypes[key];
                        this.MainGrid.Sheets[0].Cells[this.iGridCellRows, 4].Text = node["data_size"].InnerText;
                        key = node["units"].InnerText;
                        this.MainGrid.Sheets[0].Cells[this.iGridCellRows, 5].Text = this.fMainForm.dictUnits[key];
                        this.MainGrid.Sheets[0].Cells[this.iGridCellRows, 6].Text = node["rangemin"].InnerText;
                        this.MainGrid.Sheets[0].Cells[this.iGridCellRows, 7].Text = node["rangemax"].InnerText;
                        // The enum_type element is optional. When it is absent, "None" is passed
                        // to GetEnumList.
                        string sEnum = "None";
                        if (node["enum_type"] != null)
                        {
                            sEnum = node["enum_type"].InnerText;
                        }
                        this.MainGrid.Sheets[0].Cells[this.iGridCellRows, 8].Text = this.fMainForm.GetEnumList(sEnum);
                        // The counter only moves on after every cell in the row is set. A row that
                        // fails partway is left in place but partly blank.
                        this.iGridCellRows++;
                    }
                }
            }
            catch (Exception exception)
            {
                // Any bad entry stops the load here. Causes include a missing element, a
                // non-numeric number or size, or a key absent from either dictionary. Rows already
                // added stay visible and the error is shown.
                MessageBox.Show("ShowModbusRegisters Error : " + exception.Message, "SLATE Reports Error");
            }
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        private void buttonExport_Click(object sender, EventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "Excel Files (.xls)|*.xls|All Files (*.*)|*.*";
            dialog.Title = "Save Modbus Interface Report";
            dialog.FileName = this.fMainForm.sDeviceName + "_Modbus.xls";
            // The dialog result is compared by its name, "OK", so cancelling never saves.
            string sDialogResult = dialog.ShowDialog().ToString();
            if ((dialog.FileName != "") && (sDialogResult == "OK"))
            {
                this.MainGrid.SaveExcel(dialog.FileName, ExcelSaveFlags.SaveAsFiltered);
            }
        }
    }
}
