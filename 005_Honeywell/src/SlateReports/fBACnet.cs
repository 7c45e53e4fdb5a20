/*
 * Shows the BACnet objects listed in a device's XML file as an eight-column grid and can save that
 * grid as an .xls file. The caller must set fMainForm before the form loads, because both the
 * loader and the export read the device path, file name and lookup tables from it. On load, the
 * grid is emptied and then filled with one row per BACnet_object node. Any error while reading
 * stops the fill and is shown in a message box.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Xml;

namespace SlateReports
{
    public class fBACnet : System.Windows.Forms.Form
    {
        /// <summary>
        /// Owning main form. It supplies the device path and name, the type and units lookups, and
        /// the enumeration text, so it must not be null when Load or Export runs.
        /// </summary>
        public MainForm fMainForm;
        /// <summary>
        /// Count of rows written so far, which is also the index of the next row to fill.
        /// </summary>
        int iGridCellRows;

        private System.ComponentModel.IContainer components = null;
        private FarPoint.Win.Spread.FpSpread MainGrid;
        private FarPoint.Win.Spread.SheetView MainGrid_Sheet1;
        private System.Windows.Forms.Button buttonExport;
        private System.Windows.Forms.Button buttonClose;

        public fBACnet()
        {
            InitializeComponent();
        }

        private void fBACnet_Load(object sender, EventArgs e)
        {

            // Reset to zero rows so the loader starts from an empty sheet and iGridCellRows
            // matches RowCount.
            MainGrid.Sheets[0].ColumnCount = 8;
            MainGrid.Sheets[0].RowCount = 0;
            iGridCellRows = 0;

            ShowBACnetObjects();

        }

        private void ShowBACnetObjects()
        {
            XmlDocument objDoc = new XmlDocument();

            try
            {

                // A missing file is not an error here: the method returns quietly and the grid
                // keeps zero rows.
                if (!File.Exists(fMainForm.sDevicePath + fMainForm.sBACnetObjectsDocName)) { return; }

                objDoc.Load(fMainForm.sDevicePath + fMainForm.sBACnetObjectsDocName);

                // Only BACnet_object elements directly under the root doc element are read. Each
                // one must have id, name, resource, BACnet_type, units, rangemin, rangemax and
                // enum_type children, because a missing child gives a null indexer result and
                // throws.
                XmlNodeList oNodes = objDoc.SelectNodes("/doc/BACnet_object");

                foreach (XmlNode oNode in oNodes)
                {
                    // The row is added before its cells are filled. A failure partway through
                    // leaves that row partly filled, no later nodes are read, and the error is shown.
                    MainGrid.Sheets[0].RowCount = iGridCellRows + 1;
                    MainGrid.Sheets[0].Cells[iGridCellRows, 0].Text = oNode["id"].InnerText;
                    MainGrid.Sheets[0].Cells[iGridCellRows, 1].Text = oNode["name"].InnerText;
                    MainGrid.Sheets[0].Cells[iGridCellRows, 2].Text = oNode["resource"].InnerText;

                    string sTypeNum = oNode["BACnet_type"].InnerText;
                    // The numeric type and units codes are turned into display text through the
                    // main form's lookups. A code with no entry throws and ends the fill.
                    MainGrid.Sheets[0].Cells[iGridCellRows, 3].Text = fMainForm.dictBACnetTypes[sTypeNum];

                    string sUnitsNum = oNode["units"].InnerText;
                    MainGrid.Sheets[0].Cells[iGridCellRows, 4].Text = fMainForm.dictUnits[sUnitsNum];

                    MainGrid.Sheets[0].Cells[iGridCellRows, 5].Text = oNode["rangemin"].InnerText;
                    MainGrid.Sheets[0].Cells[iGridCellRows, 6].Text = oNode["rangemax"].InnerText;

                    string sEnumTypeNum = oNode["enum_type"].InnerText;
                    MainGrid.Sheets[0].Cells[iGridCellRows, 7].Text = fMainForm.GetEnumList(sEnumTypeNum);

                    iGridCellRows += 1;
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("ShowBACnetObjects Error : " + ex.Message, "SLATE Reports Error");
            }
        }


        private void buttonClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void buttonExport_Click(object sender, EventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "Excel Files (.xls)|*.xls|All Files (*.*)|*.*";
            dialog.Title = "Save BACnet Interface Report";
            dialog.FileName = fMainForm.sDeviceName + "_BACnet.xls";

            string sDialogResult = dialog.ShowDialog().ToString();
            // ShowDialog's result is compared as text, so "OK" means the user confirmed the save.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fBACnet));
            this.MainGrid = new FarPoint.Win.Spread.FpSpread();
            this.MainGrid_Sheet1 = new FarPoint.Win.Spread.SheetView();
            this.buttonExport = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.MainGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MainGrid_Sheet1)).BeginInit();
            this.SuspendLayout();
            // 
            // MainGrid
            // 
            this.MainGrid.AccessibleDescription = "MainGrid, Sheet1, Row 0, Column 0, ";
            this.MainGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.MainGrid.Location = new System.Drawing.Point(1, 0);
            this.MainGrid.Margin = new System.Windows.Forms.Padding(2);
            this.MainGrid.Name = "MainGrid";
            this.MainGrid.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
            this.MainGrid_Sheet1});
            this.MainGrid.Size = new System.Drawing.Size(968, 383);
            this.MainGrid.TabIndex = 1;
            // 
            // MainGrid_Sheet1
            // 
            this.MainGrid_Sheet1.Reset();
            this.MainGrid_Sheet1.SheetName = "Sheet1";
            this.MainGrid_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.R1C1;
            this.MainGrid_Sheet1.ColumnCount = 8;
            this.MainGrid_Sheet1.Cells.Get(0, 0).HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
            this.MainGrid_Sheet1.ColumnHeader.Cells.Get(0, 0).Value = "Object ID";
            this.MainGrid_Sheet1.ColumnHeader.Cells.Get(0, 1).Value = "Object Name";
            this.MainGrid_Sheet1.ColumnHeader.Cells.Get(0, 2).Value = "Resource";
            this.MainGrid_Sheet1.ColumnHeader.Cells.Get(0, 3).Value = "BACnet Type";
            this.MainGrid_Sheet1.ColumnHeader.Cells.Get(0, 4).Value = "Units";
            this.MainGrid_Sheet1.ColumnHeader.Cells.Get(0, 5).Value = "Min Value";
            this.MainGrid_Sheet1.ColumnHeader.Cells.Get(0, 6).Value = "Max Value";
            this.MainGrid_Sheet1.ColumnHeader.Cells.Get(0, 7).Value = "Enumerations";
            this.MainGrid_Sheet1.Columns.Get(0).HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
            this.MainGrid_Sheet1.Columns.Get(0).Label = "Object ID";
            this.MainGrid_Sheet1.Columns.Get(0).Width = 90F;
            this.MainGrid_Sheet1.Columns.Get(1).CellType = textCellType1;
            this.MainGrid_Sheet1.Columns.Get(1).HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.General;
            this.MainGrid_Sheet1.Columns.Get(1).Label = "Object Name";
            this.MainGrid_Sheet1.Columns.Get(1).Width = 264F;
            this.MainGrid_Sheet1.Columns.Get(2).HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.General;
            this.MainGrid_Sheet1.Columns.Get(2).Label = "Resource";
            this.MainGrid_Sheet1.Columns.Get(2).Width = 108F;
            this.MainGrid_Sheet1.Columns.Get(3).HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
            this.MainGrid_Sheet1.Columns.Get(3).Label = "BACnet Type";
            this.MainGrid_Sheet1.Columns.Get(3).Width = 111F;
            this.MainGrid_Sheet1.Columns.Get(4).HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
            this.MainGrid_Sheet1.Columns.Get(4).Label = "Units";
            this.MainGrid_Sheet1.Columns.Get(4).Width = 92F;
            this.MainGrid_Sheet1.Columns.Get(5).HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
            this.MainGrid_Sheet1.Columns.Get(5).Label = "Min Value";
            this.MainGrid_Sheet1.Columns.Get(5).Width = 124F;
            this.MainGrid_Sheet1.Columns.Get(6).HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
            this.MainGrid_Sheet1.Columns.Get(6).Label = "Max Value";
            this.MainGrid_Sheet1.Columns.Get(6).Width = 122F;
            this.MainGrid_Sheet1.Columns.Get(7).HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
            this.MainGrid_Sheet1.Columns.Get(7).Label = "Enumerations";
            this.MainGrid_Sheet1.Columns.Get(7).Width = 237F;
            this.MainGrid_Sheet1.RowHeader.Columns.Default.Resizable = false;
            this.MainGrid_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.A1;
            // 
            // buttonExport
            // 
            this.buttonExport.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.buttonExport.Location = new System.Drawing.Point(588, 400);
            this.buttonExport.Name = "buttonExport";
            this.buttonExport.Size = new System.Drawing.Size(221, 29);
            this.buttonExport.TabIndex = 17;
            this.buttonExport.Text = "Save to Excel Spreadsheet .xls File";
            this.buttonExport.UseVisualStyleBackColor = true;
            this.buttonExport.Click += new System.EventHandler(this.buttonExport_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.buttonClose.Location = new System.Drawing.Point(367, 400);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(120, 29);
            this.buttonClose.TabIndex = 16;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // fBACnet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(969, 441);
            this.Controls.Add(this.buttonExport);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.MainGrid);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.Name = "fBACnet";
            this.Text = "BACnet Interface Report";
            this.Load += new System.EventHandler(this.fBACnet_Load);
            ((System.ComponentModel.ISupportInitialize)(this.MainGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MainGrid_Sheet1)).EndInit();
            this.ResumeLayout(false);
        }
    }
} 
