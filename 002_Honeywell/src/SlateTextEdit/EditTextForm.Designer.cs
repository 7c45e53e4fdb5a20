namespace SlateTextEdit
{
    partial class EditTextForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            FarPoint.Win.Spread.CellType.TextCellType textCellType1 = new FarPoint.Win.Spread.CellType.TextCellType();
            FarPoint.Win.Spread.CellType.TextCellType textCellType2 = new FarPoint.Win.Spread.CellType.TextCellType();
            FarPoint.Win.Spread.CellType.TextCellType textCellType3 = new FarPoint.Win.Spread.CellType.TextCellType();
            FarPoint.Win.Spread.CellType.TextCellType textCellType4 = new FarPoint.Win.Spread.CellType.TextCellType();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditTextForm));
            this.panelControl = new System.Windows.Forms.Panel();
            this.buttonClearAllText = new System.Windows.Forms.Button();
            this.buttonExportText = new System.Windows.Forms.Button();
            this.buttonImportText = new System.Windows.Forms.Button();
            this.checkBoxProtectData = new System.Windows.Forms.CheckBox();
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.MainGrid = new FarPoint.Win.Spread.FpSpread();
            this.MainGrid_Sheet1 = new FarPoint.Win.Spread.SheetView();
            this.labelModuleName = new System.Windows.Forms.Label();
            this.panelControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MainGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MainGrid_Sheet1)).BeginInit();
            this.SuspendLayout();
            // 
            // panelControl
            // 
            this.panelControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelControl.AutoScroll = true;
            this.panelControl.Controls.Add(this.buttonClearAllText);
            this.panelControl.Controls.Add(this.buttonExportText);
            this.panelControl.Controls.Add(this.buttonImportText);
            this.panelControl.Controls.Add(this.checkBoxProtectData);
            this.panelControl.Controls.Add(this.buttonSave);
            this.panelControl.Controls.Add(this.buttonClose);
            this.panelControl.Location = new System.Drawing.Point(0, 483);
            this.panelControl.Name = "panelControl";
            this.panelControl.Size = new System.Drawing.Size(1291, 55);
            this.panelControl.TabIndex = 4;
            // 
            // buttonClearAllText
            // 
            this.buttonClearAllText.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.buttonClearAllText.Location = new System.Drawing.Point(1170, 14);
            this.buttonClearAllText.Name = "buttonClearAllText";
            this.buttonClearAllText.Size = new System.Drawing.Size(101, 29);
            this.buttonClearAllText.TabIndex = 9;
            this.buttonClearAllText.Text = "Clear All Text";
            this.buttonClearAllText.UseVisualStyleBackColor = true;
            this.buttonClearAllText.Click += new System.EventHandler(this.buttonClearAllText_Click);
            // 
            // buttonExportText
            // 
            this.buttonExportText.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.buttonExportText.Location = new System.Drawing.Point(1000, 14);
            this.buttonExportText.Name = "buttonExportText";
            this.buttonExportText.Size = new System.Drawing.Size(86, 29);
            this.buttonExportText.TabIndex = 8;
            this.buttonExportText.Text = "Export Text...";
            this.buttonExportText.UseVisualStyleBackColor = true;
            this.buttonExportText.Click += new System.EventHandler(this.buttonExportText_Click);
            // 
            // buttonImportText
            // 
            this.buttonImportText.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.buttonImportText.Location = new System.Drawing.Point(896, 14);
            this.buttonImportText.Name = "buttonImportText";
            this.buttonImportText.Size = new System.Drawing.Size(86, 29);
            this.buttonImportText.TabIndex = 7;
            this.buttonImportText.Text = "Import Text...";
            this.buttonImportText.UseVisualStyleBackColor = true;
            this.buttonImportText.Click += new System.EventHandler(this.buttonImportText_Click);
            // 
            // checkBoxProtectData
            // 
            this.checkBoxProtectData.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxProtectData.AutoSize = true;
            this.checkBoxProtectData.Location = new System.Drawing.Point(21, 21);
            this.checkBoxProtectData.Name = "checkBoxProtectData";
            this.checkBoxProtectData.Size = new System.Drawing.Size(90, 17);
            this.checkBoxProtectData.TabIndex = 6;
            this.checkBoxProtectData.Text = "Protect Mode";
            this.checkBoxProtectData.UseVisualStyleBackColor = true;
            this.checkBoxProtectData.CheckedChanged += new System.EventHandler(this.checkBoxProtectData_CheckedChanged);
            // 
            // buttonSave
            // 
            this.buttonSave.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.buttonSave.Enabled = false;
            this.buttonSave.Location = new System.Drawing.Point(529, 14);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(86, 29);
            this.buttonSave.TabIndex = 6;
            this.buttonSave.Text = "Save";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.buttonClose.Location = new System.Drawing.Point(642, 14);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(86, 29);
            this.buttonClose.TabIndex = 5;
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
            this.MainGrid.Location = new System.Drawing.Point(0, 40);
            this.MainGrid.Name = "MainGrid";
            this.MainGrid.ScrollBarTrackPolicy = FarPoint.Win.Spread.ScrollBarTrackPolicy.Both;
            this.MainGrid.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
            this.MainGrid_Sheet1});
            this.MainGrid.Size = new System.Drawing.Size(1291, 445);
            this.MainGrid.TabIndex = 5;
            this.MainGrid.CellClick += new FarPoint.Win.Spread.CellClickEventHandler(this.MainGrid_CellClick);
            this.MainGrid.CellDoubleClick += new FarPoint.Win.Spread.CellClickEventHandler(this.MainGrid_CellDoubleClick);
            // 
            // MainGrid_Sheet1
            // 
            this.MainGrid_Sheet1.Reset();
            this.MainGrid_Sheet1.SheetName = "Sheet1";
            // Formulas and custom names must be loaded with R1C1 reference style
            this.MainGrid_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.R1C1;
            this.MainGrid_Sheet1.ColumnCount = 7;
            this.MainGrid_Sheet1.ActiveSkin = new FarPoint.Win.Spread.SheetSkin("CustomSkin1", System.Drawing.SystemColors.Control, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.LightGray, FarPoint.Win.Spread.GridLines.Both, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.WhiteSmoke, System.Drawing.Color.Empty, false, false, false, false, false, true, false, true, "ColumnHeaderEnhanced", "ColumnFooterEnhanced", "RowHeaderEnhanced", "DataAreaDefault", "CornerEnhanced");
            this.MainGrid_Sheet1.ColumnFooter.Columns.Default.VisualStyles = FarPoint.Win.VisualStyles.Auto;
            this.MainGrid_Sheet1.ColumnFooter.DefaultStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.MainGrid_Sheet1.ColumnFooter.DefaultStyle.Parent = "ColumnFooterEnhanced";
            this.MainGrid_Sheet1.ColumnFooter.Rows.Default.VisualStyles = FarPoint.Win.VisualStyles.Auto;
            this.MainGrid_Sheet1.ColumnFooterSheetCornerStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.MainGrid_Sheet1.ColumnFooterSheetCornerStyle.Parent = "CornerEnhanced";
            this.MainGrid_Sheet1.ColumnHeader.Cells.Get(0, 0).Value = "Register";
            this.MainGrid_Sheet1.ColumnHeader.Cells.Get(0, 1).Value = "Register Type";
            this.MainGrid_Sheet1.ColumnHeader.Cells.Get(0, 2).Value = "Default Text";
            this.MainGrid_Sheet1.ColumnHeader.Cells.Get(0, 4).Value = "Modified Text";
            this.MainGrid_Sheet1.ColumnHeader.Cells.Get(0, 5).Value = "Text Index";
            this.MainGrid_Sheet1.ColumnHeader.Cells.Get(0, 6).Value = "Text Key";
            this.MainGrid_Sheet1.ColumnHeader.Columns.Default.VisualStyles = FarPoint.Win.VisualStyles.Auto;
            this.MainGrid_Sheet1.ColumnHeader.DefaultStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.MainGrid_Sheet1.ColumnHeader.DefaultStyle.Parent = "ColumnHeaderEnhanced";
            this.MainGrid_Sheet1.ColumnHeader.Rows.Default.VisualStyles = FarPoint.Win.VisualStyles.Auto;
            this.MainGrid_Sheet1.Columns.Get(0).CellType = textCellType1;
            this.MainGrid_Sheet1.Columns.Get(0).HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
            this.MainGrid_Sheet1.Columns.Get(0).Label = "Register";
            this.MainGrid_Sheet1.Columns.Get(0).Locked = true;
            this.MainGrid_Sheet1.Columns.Get(0).Width = 80F;
            this.MainGrid_Sheet1.Columns.Get(1).CellType = textCellType2;
            this.MainGrid_Sheet1.Columns.Get(1).Label = "Register Type";
            this.MainGrid_Sheet1.Columns.Get(1).Locked = true;
            this.MainGrid_Sheet1.Columns.Get(1).Width = 134F;
            this.MainGrid_Sheet1.Columns.Get(2).CellType = textCellType3;
            this.MainGrid_Sheet1.Columns.Get(2).Label = "Default Text";
            this.MainGrid_Sheet1.Columns.Get(2).Width = 370F;
            this.MainGrid_Sheet1.Columns.Get(3).Visible = false;
            this.MainGrid_Sheet1.Columns.Get(3).Width = 165F;
            this.MainGrid_Sheet1.Columns.Get(4).Label = "Modified Text";
            this.MainGrid_Sheet1.Columns.Get(4).Width = 395F;
            this.MainGrid_Sheet1.Columns.Get(5).CellType = textCellType4;
            this.MainGrid_Sheet1.Columns.Get(5).Label = "Text Index";
            this.MainGrid_Sheet1.Columns.Get(5).Width = 165F;
            this.MainGrid_Sheet1.Columns.Get(6).Label = "Text Key";
            this.MainGrid_Sheet1.Columns.Get(6).Visible = false;
            this.MainGrid_Sheet1.Columns.Get(6).Width = 155F;
            this.MainGrid_Sheet1.FilterBar.DefaultStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.MainGrid_Sheet1.FilterBar.DefaultStyle.Parent = "FilterBarEnhanced";
            this.MainGrid_Sheet1.FilterBarHeaderStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.MainGrid_Sheet1.FilterBarHeaderStyle.Parent = "RowHeaderEnhanced";
            this.MainGrid_Sheet1.RowHeader.Columns.Default.Resizable = false;
            this.MainGrid_Sheet1.RowHeader.Columns.Default.VisualStyles = FarPoint.Win.VisualStyles.Auto;
            this.MainGrid_Sheet1.RowHeader.DefaultStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.MainGrid_Sheet1.RowHeader.DefaultStyle.Parent = "RowHeaderEnhanced";
            this.MainGrid_Sheet1.RowHeader.Rows.Default.VisualStyles = FarPoint.Win.VisualStyles.Auto;
            this.MainGrid_Sheet1.SheetCornerStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.MainGrid_Sheet1.SheetCornerStyle.Parent = "CornerEnhanced";
            this.MainGrid_Sheet1.ZoomFactor = 1.25F;
            this.MainGrid_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.A1;
            // 
            // labelModuleName
            // 
            this.labelModuleName.AutoSize = true;
            this.labelModuleName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelModuleName.Location = new System.Drawing.Point(18, 9);
            this.labelModuleName.Name = "labelModuleName";
            this.labelModuleName.Size = new System.Drawing.Size(45, 16);
            this.labelModuleName.TabIndex = 6;
            this.labelModuleName.Text = "label1";
            // 
            // EditTextForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1293, 541);
            this.Controls.Add(this.labelModuleName);
            this.Controls.Add(this.MainGrid);
            this.Controls.Add(this.panelControl);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "EditTextForm";
            this.Text = "Module Edit Text";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EditTextForm_FormClosing);
            this.Load += new System.EventHandler(this.EditTextForm_Load);
            this.panelControl.ResumeLayout(false);
            this.panelControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MainGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MainGrid_Sheet1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel panelControl;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Button buttonSave;
        private FarPoint.Win.Spread.FpSpread MainGrid;
        private FarPoint.Win.Spread.SheetView MainGrid_Sheet1;
        private System.Windows.Forms.CheckBox checkBoxProtectData;
        private System.Windows.Forms.Label labelModuleName;
        private System.Windows.Forms.Button buttonExportText;
        private System.Windows.Forms.Button buttonImportText;
        private System.Windows.Forms.Button buttonClearAllText;
    }
}
