namespace SlateNetworkVisibility
{
    partial class fVisibility
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            FarPoint.Win.Spread.CellType.ComboBoxCellType comboBoxCellType1 = new FarPoint.Win.Spread.CellType.ComboBoxCellType();
            FarPoint.Win.Spread.CellType.ComboBoxCellType comboBoxCellType2 = new FarPoint.Win.Spread.CellType.ComboBoxCellType();
            FarPoint.Win.Spread.CellType.ComboBoxCellType comboBoxCellType3 = new FarPoint.Win.Spread.CellType.ComboBoxCellType();
            FarPoint.Win.Spread.CellType.ComboBoxCellType comboBoxCellType4 = new FarPoint.Win.Spread.CellType.ComboBoxCellType();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fVisibility));
            this.MainGrid = new FarPoint.Win.Spread.FpSpread();
            this.MainGrid_Sheet1 = new FarPoint.Win.Spread.SheetView();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonMultiSelect = new System.Windows.Forms.Button();
            this.checkBoxMultipleSelect = new System.Windows.Forms.CheckBox();
            this.checkBoxProtectData = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtDevice = new System.Windows.Forms.Label();
            this.buttonHiddenByDefault = new System.Windows.Forms.Button();
            this.buttonUnhideAll = new System.Windows.Forms.Button();
            this.buttonHideAll = new System.Windows.Forms.Button();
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
            this.MainGrid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MainGrid.Location = new System.Drawing.Point(0, 28);
            this.MainGrid.Name = "MainGrid";
            this.MainGrid.ScrollBarTrackPolicy = FarPoint.Win.Spread.ScrollBarTrackPolicy.Both;
            this.MainGrid.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
            this.MainGrid_Sheet1});
            this.MainGrid.Size = new System.Drawing.Size(1044, 545);
            this.MainGrid.TabIndex = 3;
            this.MainGrid.SelectionChanged += new FarPoint.Win.Spread.SelectionChangedEventHandler(this.MainGrid_SelectionChanged);
            this.MainGrid.TextTipFetch += new FarPoint.Win.Spread.TextTipFetchEventHandler(this.MainGrid_TextTipFetch);
            this.MainGrid.CellClick += new FarPoint.Win.Spread.CellClickEventHandler(this.MainGrid_CellClick);
            this.MainGrid.ComboDropDown += new FarPoint.Win.Spread.EditorNotifyEventHandler(this.MainGrid_ComboDropDown);
            this.MainGrid.SetViewportTopRow(0, 0, 28);
            // 
            // MainGrid_Sheet1
            // 
            this.MainGrid_Sheet1.Reset();
            this.MainGrid_Sheet1.SheetName = "Sheet1";
            this.MainGrid_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.R1C1;
            this.MainGrid_Sheet1.ColumnCount = 499;
            this.MainGrid_Sheet1.ActiveSkin = new FarPoint.Win.Spread.SheetSkin("CustomSkin1", System.Drawing.SystemColors.Control, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.LightGray, FarPoint.Win.Spread.GridLines.Both, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.WhiteSmoke, System.Drawing.Color.Empty, false, false, false, false, false, true, false, true, "ColumnHeaderEnhanced", "ColumnFooterEnhanced", "RowHeaderEnhanced", "DataAreaDefault", "CornerEnhanced");
            comboBoxCellType1.ButtonAlign = FarPoint.Win.ButtonAlign.Right;
            comboBoxCellType1.Items = new string[] {
        "",
        "ReadOnly"};
            this.MainGrid_Sheet1.Cells.Get(0, 3).CellType = comboBoxCellType1;
            this.MainGrid_Sheet1.ColumnFooter.Columns.Default.VisualStyles = FarPoint.Win.VisualStyles.Off;
            this.MainGrid_Sheet1.ColumnFooter.DefaultStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.MainGrid_Sheet1.ColumnFooter.DefaultStyle.Parent = "ColumnFooterEnhanced";
            this.MainGrid_Sheet1.ColumnFooter.Rows.Default.VisualStyles = FarPoint.Win.VisualStyles.Off;
            this.MainGrid_Sheet1.ColumnFooterSheetCornerStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.MainGrid_Sheet1.ColumnFooterSheetCornerStyle.Parent = "CornerEnhanced";
            this.MainGrid_Sheet1.ColumnHeader.Cells.Get(0, 0).Value = "Resource";
            this.MainGrid_Sheet1.ColumnHeader.Cells.Get(0, 1).Value = "Description";
            this.MainGrid_Sheet1.ColumnHeader.Cells.Get(0, 2).Value = "Hidden";
            this.MainGrid_Sheet1.ColumnHeader.Cells.Get(0, 3).Value = "ReadOnly";
            this.MainGrid_Sheet1.ColumnHeader.Cells.Get(0, 4).Value = "Password";
            this.MainGrid_Sheet1.ColumnHeader.Cells.Get(0, 5).Value = "Range Minimum";
            this.MainGrid_Sheet1.ColumnHeader.Cells.Get(0, 6).Value = "Setting";
            this.MainGrid_Sheet1.ColumnHeader.Cells.Get(0, 7).Value = "Range Maximum";
            this.MainGrid_Sheet1.ColumnHeader.Cells.Get(0, 8).Value = "Description";
            this.MainGrid_Sheet1.ColumnHeader.Columns.Default.VisualStyles = FarPoint.Win.VisualStyles.Off;
            this.MainGrid_Sheet1.ColumnHeader.DefaultStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.MainGrid_Sheet1.ColumnHeader.DefaultStyle.Parent = "ColumnHeaderEnhanced";
            this.MainGrid_Sheet1.ColumnHeader.Rows.Default.VisualStyles = FarPoint.Win.VisualStyles.Off;
            this.MainGrid_Sheet1.Columns.Get(0).Label = "Resource";
            this.MainGrid_Sheet1.Columns.Get(0).Locked = true;
            this.MainGrid_Sheet1.Columns.Get(0).Width = 81F;
            this.MainGrid_Sheet1.Columns.Get(1).Label = "Description";
            this.MainGrid_Sheet1.Columns.Get(1).Locked = true;
            this.MainGrid_Sheet1.Columns.Get(1).Width = 192F;
            comboBoxCellType2.ButtonAlign = FarPoint.Win.ButtonAlign.Right;
            comboBoxCellType2.Items = new string[] {
        "",
        "Hidden"};
            this.MainGrid_Sheet1.Columns.Get(2).CellType = comboBoxCellType2;
            this.MainGrid_Sheet1.Columns.Get(2).Label = "Hidden";
            this.MainGrid_Sheet1.Columns.Get(2).Width = 97F;
            comboBoxCellType3.ButtonAlign = FarPoint.Win.ButtonAlign.Right;
            comboBoxCellType3.Items = new string[] {
        "",
        "Read Only"};
            this.MainGrid_Sheet1.Columns.Get(3).CellType = comboBoxCellType3;
            this.MainGrid_Sheet1.Columns.Get(3).Label = "ReadOnly";
            this.MainGrid_Sheet1.Columns.Get(3).Width = 91F;
            comboBoxCellType4.ButtonAlign = FarPoint.Win.ButtonAlign.Right;
            comboBoxCellType4.Items = new string[] {
        "",
        "Operator",
        "Installer",
        "Designer"};
            this.MainGrid_Sheet1.Columns.Get(4).CellType = comboBoxCellType4;
            this.MainGrid_Sheet1.Columns.Get(4).Label = "Password";
            this.MainGrid_Sheet1.Columns.Get(4).Width = 92F;
            this.MainGrid_Sheet1.Columns.Get(5).Label = "Range Minimum";
            this.MainGrid_Sheet1.Columns.Get(5).Width = 112F;
            this.MainGrid_Sheet1.Columns.Get(6).Label = "Setting";
            this.MainGrid_Sheet1.Columns.Get(6).Width = 99F;
            this.MainGrid_Sheet1.Columns.Get(7).Label = "Range Maximum";
            this.MainGrid_Sheet1.Columns.Get(7).Width = 115F;
            this.MainGrid_Sheet1.Columns.Get(8).Label = "Description";
            this.MainGrid_Sheet1.Columns.Get(8).Width = 393F;
            this.MainGrid_Sheet1.FilterBar.DefaultStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.MainGrid_Sheet1.FilterBar.DefaultStyle.Parent = "FilterBarEnhanced";
            this.MainGrid_Sheet1.FilterBarHeaderStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.MainGrid_Sheet1.FilterBarHeaderStyle.Parent = "RowHeaderEnhanced";
            this.MainGrid_Sheet1.RowHeader.Columns.Default.Resizable = false;
            this.MainGrid_Sheet1.RowHeader.Columns.Default.VisualStyles = FarPoint.Win.VisualStyles.Off;
            this.MainGrid_Sheet1.RowHeader.DefaultStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.MainGrid_Sheet1.RowHeader.DefaultStyle.Parent = "RowHeaderEnhanced";
            this.MainGrid_Sheet1.RowHeader.Rows.Default.VisualStyles = FarPoint.Win.VisualStyles.Off;
            this.MainGrid_Sheet1.SheetCornerStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.MainGrid_Sheet1.SheetCornerStyle.Parent = "CornerEnhanced";
            this.MainGrid_Sheet1.ZoomFactor = 1.25F;
            this.MainGrid_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.A1;
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // buttonSave
            // 
            this.buttonSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonSave.Enabled = false;
            this.buttonSave.Location = new System.Drawing.Point(353, 620);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(96, 23);
            this.buttonSave.TabIndex = 8;
            this.buttonSave.Text = "Save";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonClose.Location = new System.Drawing.Point(467, 620);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(90, 23);
            this.buttonClose.TabIndex = 9;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // buttonMultiSelect
            // 
            this.buttonMultiSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonMultiSelect.Location = new System.Drawing.Point(135, 620);
            this.buttonMultiSelect.Name = "buttonMultiSelect";
            this.buttonMultiSelect.Size = new System.Drawing.Size(157, 23);
            this.buttonMultiSelect.TabIndex = 12;
            this.buttonMultiSelect.Text = "Multi Selection";
            this.buttonMultiSelect.UseVisualStyleBackColor = true;
            this.buttonMultiSelect.Visible = false;
            this.buttonMultiSelect.Click += new System.EventHandler(this.buttonMultiSelect_Click);
            // 
            // checkBoxMultipleSelect
            // 
            this.checkBoxMultipleSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxMultipleSelect.AutoSize = true;
            this.checkBoxMultipleSelect.Location = new System.Drawing.Point(135, 595);
            this.checkBoxMultipleSelect.Name = "checkBoxMultipleSelect";
            this.checkBoxMultipleSelect.Size = new System.Drawing.Size(125, 17);
            this.checkBoxMultipleSelect.TabIndex = 11;
            this.checkBoxMultipleSelect.Text = "Multiple Select Mode";
            this.checkBoxMultipleSelect.UseVisualStyleBackColor = true;
            this.checkBoxMultipleSelect.CheckedChanged += new System.EventHandler(this.checkBoxMultipleSelect_CheckedChanged);
            // 
            // checkBoxProtectData
            // 
            this.checkBoxProtectData.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxProtectData.AutoSize = true;
            this.checkBoxProtectData.Location = new System.Drawing.Point(13, 595);
            this.checkBoxProtectData.Name = "checkBoxProtectData";
            this.checkBoxProtectData.Size = new System.Drawing.Size(90, 17);
            this.checkBoxProtectData.TabIndex = 10;
            this.checkBoxProtectData.Text = "Protect Mode";
            this.checkBoxProtectData.UseVisualStyleBackColor = true;
            this.checkBoxProtectData.CheckedChanged += new System.EventHandler(this.checkBoxProtectData_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(497, 5);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(181, 20);
            this.label1.TabIndex = 14;
            this.label1.Text = "SLATE Network Visibility";
            // 
            // txtDevice
            // 
            this.txtDevice.AutoSize = true;
            this.txtDevice.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDevice.Location = new System.Drawing.Point(10, 9);
            this.txtDevice.Name = "txtDevice";
            this.txtDevice.Size = new System.Drawing.Size(51, 16);
            this.txtDevice.TabIndex = 15;
            this.txtDevice.Text = "Device";
            // 
            // buttonHiddenByDefault
            // 
            this.buttonHiddenByDefault.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonHiddenByDefault.Location = new System.Drawing.Point(880, 589);
            this.buttonHiddenByDefault.Name = "buttonHiddenByDefault";
            this.buttonHiddenByDefault.Size = new System.Drawing.Size(122, 23);
            this.buttonHiddenByDefault.TabIndex = 17;
            this.buttonHiddenByDefault.Text = "Hidden by Default";
            this.buttonHiddenByDefault.UseVisualStyleBackColor = true;
            this.buttonHiddenByDefault.Click += new System.EventHandler(this.buttonHiddenByDefault_Click);
            // 
            // buttonUnhideAll
            // 
            this.buttonUnhideAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonUnhideAll.Location = new System.Drawing.Point(755, 618);
            this.buttonUnhideAll.Name = "buttonUnhideAll";
            this.buttonUnhideAll.Size = new System.Drawing.Size(106, 23);
            this.buttonUnhideAll.TabIndex = 18;
            this.buttonUnhideAll.Text = "Unhide All";
            this.buttonUnhideAll.UseVisualStyleBackColor = true;
            this.buttonUnhideAll.Click += new System.EventHandler(this.buttonUnhideAll_Click);
            // 
            // buttonHideAll
            // 
            this.buttonHideAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonHideAll.Location = new System.Drawing.Point(755, 589);
            this.buttonHideAll.Name = "buttonHideAll";
            this.buttonHideAll.Size = new System.Drawing.Size(106, 23);
            this.buttonHideAll.TabIndex = 19;
            this.buttonHideAll.Text = "Hide All";
            this.buttonHideAll.UseVisualStyleBackColor = true;
            this.buttonHideAll.Click += new System.EventHandler(this.buttonHideAll_Click);
            // 
            // fVisibility
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1045, 664);
            this.Controls.Add(this.buttonHideAll);
            this.Controls.Add(this.buttonUnhideAll);
            this.Controls.Add(this.buttonHiddenByDefault);
            this.Controls.Add(this.txtDevice);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonMultiSelect);
            this.Controls.Add(this.checkBoxMultipleSelect);
            this.Controls.Add(this.checkBoxProtectData);
            this.Controls.Add(this.MainGrid);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "fVisibility";
            this.Text = "fBACnet";
            this.Load += new System.EventHandler(this.fVisibility_Load);
            ((System.ComponentModel.ISupportInitialize)(this.MainGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MainGrid_Sheet1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public FarPoint.Win.Spread.FpSpread MainGrid;
        private FarPoint.Win.Spread.SheetView MainGrid_Sheet1;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Button buttonMultiSelect;
        private System.Windows.Forms.CheckBox checkBoxMultipleSelect;
        private System.Windows.Forms.CheckBox checkBoxProtectData;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label txtDevice;
        private System.Windows.Forms.Button buttonHiddenByDefault;
        private System.Windows.Forms.Button buttonUnhideAll;
        private System.Windows.Forms.Button buttonHideAll;
    }
}
