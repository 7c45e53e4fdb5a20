/*
 * Lists the wiresheet I/O blocks held by the main form in a five-column grid and can save that
 * grid as an .xls file. On load, it walks the main form's block list and keeps only blocks whose
 * type text matches one of seven fixed strings. For example, with blocks of type Modulating Input,
 * Network Setpoint and any other type, it fills two rows and skips the third. Physical I/O rows
 * take their resource and feature details from the block. Network rows show the fixed resource
 * "Network" and blank feature cells.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace SlateReports
{

    public class fBlockResource : System.Windows.Forms.Form
    {
        /// <summary>
        /// Must be set before the form loads. It supplies the block list, the block count and the
        /// device name used for the default export file name.
        /// </summary>
        public MainForm fMainForm;
        int iGridCellRows;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelErrorStatus;
        private System.Windows.Forms.Button buttonClose;
        private FarPoint.Win.Spread.FpSpread MainGrid;
        private FarPoint.Win.Spread.SheetView MainGrid_Sheet1;
        private System.Windows.Forms.Button buttonExport;

        /// <summary>
        /// These block type strings are matched exactly and case-sensitively. Changing one before
        /// Load changes which blocks are listed.
        /// </summary>
        public string PVID_SubType_AI = "Modulating Input";
        public string PVID_SubType_DI = "Binary Input";
        public string PVID_SubType_AO = "Modulating Output";
        public string PVID_SubType_DO = "Binary Output";
        public string PVID_SubType_NI = "Network Input";
        public string PVID_SubType_NO = "Network Output";
        public string PVID_SubType_NS = "Network Setpoint";

        public fBlockResource()
        {
            InitializeComponent();
        }

        private void fBlockResource_Load(System.Object sender, System.EventArgs e)
        {

            MainGrid.Sheets[0].ColumnCount = 5;
            MainGrid.Sheets[0].RowCount = 0;
            iGridCellRows = 0;
            int a;

            // The loop is bounded by iWireSheetBlockCount rather than by the list's own size, so
            // that count must not exceed the number of entries in listWiresheetBlocks.
            for (a = 0; a < fMainForm.iWireSheetBlockCount; a++)
            {
                // Modulating and binary inputs and outputs take their resource and feature columns
                // from the block itself.
                if (fMainForm.listWiresheetBlocks[a].sBlockType== PVID_SubType_AI || 
                    fMainForm.listWiresheetBlocks[a].sBlockType == PVID_SubType_DI ||
                    fMainForm.listWiresheetBlocks[a].sBlockType == PVID_SubType_AO || 
                    fMainForm.listWiresheetBlocks[a].sBlockType == PVID_SubType_DO )
                {
                    MainGrid.Sheets[0].RowCount = iGridCellRows + 1;
                    MainGrid.Sheets[0].Cells[iGridCellRows, 0].Text = fMainForm.listWiresheetBlocks[a].sBlockName;
                    MainGrid.Sheets[0].Cells[iGridCellRows, 2].Text = fMainForm.listWiresheetBlocks[a].sBlockResource;
                    // Columns are filled by index, not in written order. The layout is 0 name, 1
                    // type, 2 resource, 3 feature type, 4 feature name, matching the headers set
                    // in InitializeComponent.
                    MainGrid.Sheets[0].Cells[iGridCellRows, 1].Text = fMainForm.listWiresheetBlocks[a].sBlockType;
                    MainGrid.Sheets[0].Cells[iGridCellRows, 3].Text = fMainForm.listWiresheetBlocks[a].sBlockFeatureType;
                    MainGrid.Sheets[0].Cells[iGridCellRows, 4].Text = fMainForm.listWiresheetBlocks[a].sBlockFeatureName;
                    iGridCellRows += 1;
                }
                else if (fMainForm.listWiresheetBlocks[a].sBlockType == PVID_SubType_NI ||
                    fMainForm.listWiresheetBlocks[a].sBlockType == PVID_SubType_NO ||
                    fMainForm.listWiresheetBlocks[a].sBlockType == PVID_SubType_NS)
                {
                    MainGrid.Sheets[0].RowCount = iGridCellRows + 1;
                    MainGrid.Sheets[0].Cells[iGridCellRows, 0].Text = fMainForm.listWiresheetBlocks[a].sBlockName;
                    MainGrid.Sheets[0].Cells[iGridCellRows, 2].Text = "Network";
                    MainGrid.Sheets[0].Cells[iGridCellRows, 1].Text = fMainForm.listWiresheetBlocks[a].sBlockType;
                    MainGrid.Sheets[0].Cells[iGridCellRows, 3].Text = "";
                    MainGrid.Sheets[0].Cells[iGridCellRows, 4].Text = "";
                    iGridCellRows += 1;
                }
            }
        }

        private void buttonClose_Click(System.Object sender, System.EventArgs e)
        {
            this.Close();
        }

        private void buttonExport_Click(object sender, EventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "Excel Files (.xls)|*.xls|All Files (*.*)|*.*";
            dialog.Title = "Save I/O Block Resource Report";
            dialog.FileName = fMainForm.sDeviceName + "_IOResources.xls";

            string sDialogResult = dialog.ShowDialog().ToString();
            // The grid is written only when the user confirms the dialog with a non-empty file
            // name.
            if (dialog.FileName != "" && sDialogResult == "OK")
            {
                MainGrid.SaveExcel(dialog.FileName, FarPoint.Excel.ExcelSaveFlags.SaveAsFiltered);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            FarPoint.Win.Spread.CellType.TextCellType textCellType1 = new FarPoint.Win.Spread.CellType.TextCellType();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fBlockResource));
            this.labelErrorStatus = new System.Windows.Forms.Label();
            this.buttonClose = new System.Windows.Forms.Button();
            this.MainGrid = new FarPoint.Win.Spread.FpSpread();
            this.MainGrid_Sheet1 = new FarPoint.Win.Spread.SheetView();
            this.buttonExport = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.MainGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MainGrid_Sheet1)).BeginInit();
            this.SuspendLayout();
            // 
            // labelErrorStatus
            // 
            this.labelErrorStatus.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.labelErrorStatus.AutoSize = true;
            this.labelErrorStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelErrorStatus.Location = new System.Drawing.Point(298, 16);
            this.labelErrorStatus.Name = "labelErrorStatus";
            this.labelErrorStatus.Size = new System.Drawing.Size(230, 20);
            this.labelErrorStatus.TabIndex = 11;
            this.labelErrorStatus.Text = "Wiresheet I/O Block Resources";
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.buttonClose.Location = new System.Drawing.Point(356, 447);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(120, 29);
            this.buttonClose.TabIndex = 10;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // MainGrid
            // 
            this.MainGrid.AccessibleDescription = "MainGrid, Sheet1, Row 0, Column 0, ";
            this.MainGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.MainGrid.Location = new System.Drawing.Point(1, 45);
            this.MainGrid.Margin = new System.Windows.Forms.Padding(2);
            this.MainGrid.Name = "MainGrid";
            this.MainGrid.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
            this.MainGrid_Sheet1});
            this.MainGrid.Size = new System.Drawing.Size(844, 386);
            this.MainGrid.TabIndex = 12;
            // 
            // MainGrid_Sheet1
            // 
            this.MainGrid_Sheet1.Reset();
            this.MainGrid_Sheet1.SheetName = "Sheet1";
            this.MainGrid_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.R1C1;
            this.MainGrid_Sheet1.ColumnCount = 5;
            this.MainGrid_Sheet1.Cells.Get(0, 0).HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
            this.MainGrid_Sheet1.ColumnHeader.Cells.Get(0, 0).Value = "Block Name";
            this.MainGrid_Sheet1.ColumnHeader.Cells.Get(0, 1).Value = "Block Type";
            this.MainGrid_Sheet1.ColumnHeader.Cells.Get(0, 2).Value = "Resource";
            this.MainGrid_Sheet1.ColumnHeader.Cells.Get(0, 3).Value = "Feature Type";
            this.MainGrid_Sheet1.ColumnHeader.Cells.Get(0, 4).Value = "Feature Name";
            this.MainGrid_Sheet1.Columns.Get(0).HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.General;
            this.MainGrid_Sheet1.Columns.Get(0).Label = "Block Name";
            this.MainGrid_Sheet1.Columns.Get(0).Width = 217F;
            this.MainGrid_Sheet1.Columns.Get(1).CellType = textCellType1;
            this.MainGrid_Sheet1.Columns.Get(1).HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
            this.MainGrid_Sheet1.Columns.Get(1).Label = "Block Type";
            this.MainGrid_Sheet1.Columns.Get(1).Width = 217F;
            this.MainGrid_Sheet1.Columns.Get(2).HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
            this.MainGrid_Sheet1.Columns.Get(2).Label = "Resource";
            this.MainGrid_Sheet1.Columns.Get(2).Width = 138F;
            this.MainGrid_Sheet1.Columns.Get(3).HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
            this.MainGrid_Sheet1.Columns.Get(3).Label = "Feature Type";
            this.MainGrid_Sheet1.Columns.Get(3).Width = 216F;
            this.MainGrid_Sheet1.Columns.Get(4).HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
            this.MainGrid_Sheet1.Columns.Get(4).Label = "Feature Name";
            this.MainGrid_Sheet1.Columns.Get(4).Width = 362F;
            this.MainGrid_Sheet1.RowHeader.Columns.Default.Resizable = false;
            this.MainGrid_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.A1;
            // 
            // buttonExport
            // 
            this.buttonExport.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.buttonExport.Location = new System.Drawing.Point(580, 447);
            this.buttonExport.Name = "buttonExport";
            this.buttonExport.Size = new System.Drawing.Size(221, 29);
            this.buttonExport.TabIndex = 13;
            this.buttonExport.Text = "Save to Excel Spreadsheet .xls File";
            this.buttonExport.UseVisualStyleBackColor = true;
            this.buttonExport.Click += new System.EventHandler(this.buttonExport_Click);
            // 
            // fBlockResource
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(847, 503);
            this.Controls.Add(this.buttonExport);
            this.Controls.Add(this.MainGrid);
            this.Controls.Add(this.labelErrorStatus);
            this.Controls.Add(this.buttonClose);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "fBlockResource";
            this.Text = "Wiresheet I/O Block Resource Report";
            this.Load += new System.EventHandler(this.fBlockResource_Load);
            ((System.ComponentModel.ISupportInitialize)(this.MainGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MainGrid_Sheet1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
} 
