namespace Honeywell.SLATE.NetworkVisibility
{
    partial class fModBus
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fModBus));
            this.MainGrid = new FarPoint.Win.Spread.FpSpread();
            this.MainGrid_Sheet1 = new FarPoint.Win.Spread.SheetView();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.txtDevice = new System.Windows.Forms.Label();
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.checkBoxProtectData = new System.Windows.Forms.CheckBox();
            this.buttonResequence = new System.Windows.Forms.Button();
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
            this.MainGrid.Location = new System.Drawing.Point(2, 32);
            this.MainGrid.Name = "MainGrid";
            this.MainGrid.ScrollBarTrackPolicy = FarPoint.Win.Spread.ScrollBarTrackPolicy.Both;
            this.MainGrid.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
            this.MainGrid_Sheet1});
            this.MainGrid.Size = new System.Drawing.Size(1199, 567);
            this.MainGrid.TabIndex = 3;
            this.MainGrid.SelectionChanged += new FarPoint.Win.Spread.SelectionChangedEventHandler(this.MainGrid_SelectionChanged);
            this.MainGrid.TextTipFetch += new FarPoint.Win.Spread.TextTipFetchEventHandler(this.MainGrid_TextTipFetch);
            this.MainGrid.CellClick += new FarPoint.Win.Spread.CellClickEventHandler(this.MainGrid_CellClick);
            this.MainGrid.CellDoubleClick += new FarPoint.Win.Spread.CellClickEventHandler(this.MainGrid_CellDoubleClick);
            this.MainGrid.ComboDropDown += new FarPoint.Win.Spread.EditorNotifyEventHandler(this.MainGrid_ComboDropDown);
            this.MainGrid.EditChange += new FarPoint.Win.Spread.EditorNotifyEventHandler(this.MainGrid_EditChange);
            // 
            // MainGrid_Sheet1
            // 
            this.MainGrid_Sheet1.Reset();
            this.MainGrid_Sheet1.SheetName = "Sheet1";
            this.MainGrid_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.R1C1;
            this.MainGrid_Sheet1.ColumnCount = 497;
            this.MainGrid_Sheet1.ActiveSkin = new FarPoint.Win.Spread.SheetSkin("CustomSkin1", System.Drawing.SystemColors.Control, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.LightGray, FarPoint.Win.Spread.GridLines.Both, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.WhiteSmoke, System.Drawing.Color.Empty, false, false, false, false, false, true, false, true, "ColumnHeaderEnhanced", "ColumnFooterEnhanced", "RowHeaderEnhanced", "DataAreaDefault", "CornerEnhanced");
            this.MainGrid_Sheet1.ColumnFooter.Columns.Default.VisualStyles = FarPoint.Win.VisualStyles.Auto;
            this.MainGrid_Sheet1.ColumnFooter.DefaultStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.MainGrid_Sheet1.ColumnFooter.DefaultStyle.Parent = "ColumnFooterEnhanced";
            this.MainGrid_Sheet1.ColumnFooter.Rows.Default.VisualStyles = FarPoint.Win.VisualStyles.Auto;
            this.MainGrid_Sheet1.ColumnFooterSheetCornerStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.MainGrid_Sheet1.ColumnFooterSheetCornerStyle.Parent = "CornerEnhanced";
            this.MainGrid_Sheet1.ColumnHeader.Cells.Get(0, 0).Value = "Register";
            this.MainGrid_Sheet1.ColumnHeader.Cells.Get(0, 1).Value = "Data Size(Registers)";
            this.MainGrid_Sheet1.ColumnHeader.Cells.Get(0, 2).Value = "Data Type";
            this.MainGrid_Sheet1.ColumnHeader.Cells.Get(0, 3).Value = "Register Name";
            this.MainGrid_Sheet1.ColumnHeader.Cells.Get(0, 4).Value = "Resource";
            this.MainGrid_Sheet1.ColumnHeader.Cells.Get(0, 5).Value = "Description";
            this.MainGrid_Sheet1.ColumnHeader.Cells.Get(0, 6).Value = "Description";
            this.MainGrid_Sheet1.ColumnHeader.Cells.Get(0, 7).Value = "Index";
            this.MainGrid_Sheet1.ColumnHeader.Columns.Default.VisualStyles = FarPoint.Win.VisualStyles.Auto;
            this.MainGrid_Sheet1.ColumnHeader.DefaultStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.MainGrid_Sheet1.ColumnHeader.DefaultStyle.Parent = "ColumnHeaderEnhanced";
            this.MainGrid_Sheet1.ColumnHeader.Rows.Default.VisualStyles = FarPoint.Win.VisualStyles.Auto;
            this.MainGrid_Sheet1.Columns.Get(0).HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
            this.MainGrid_Sheet1.Columns.Get(0).Label = "Register";
            this.MainGrid_Sheet1.Columns.Get(0).Width = 68F;
            this.MainGrid_Sheet1.Columns.Get(1).HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
            this.MainGrid_Sheet1.Columns.Get(1).Label = "Data Size(Registers)";
            this.MainGrid_Sheet1.Columns.Get(1).Locked = true;
            this.MainGrid_Sheet1.Columns.Get(1).Width = 130F;
            this.MainGrid_Sheet1.Columns.Get(2).HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
            this.MainGrid_Sheet1.Columns.Get(2).Label = "Data Type";
            this.MainGrid_Sheet1.Columns.Get(2).Locked = true;
            this.MainGrid_Sheet1.Columns.Get(2).Width = 119F;
            this.MainGrid_Sheet1.Columns.Get(3).Label = "Register Name";
            this.MainGrid_Sheet1.Columns.Get(3).Locked = true;
            this.MainGrid_Sheet1.Columns.Get(3).Width = 204F;
            this.MainGrid_Sheet1.Columns.Get(4).Label = "Resource";
            this.MainGrid_Sheet1.Columns.Get(4).Locked = true;
            this.MainGrid_Sheet1.Columns.Get(4).Width = 81F;
            this.MainGrid_Sheet1.Columns.Get(5).Label = "Description";
            this.MainGrid_Sheet1.Columns.Get(5).Locked = true;
            this.MainGrid_Sheet1.Columns.Get(5).Width = 307F;
            this.MainGrid_Sheet1.Columns.Get(6).Label = "Description";
            this.MainGrid_Sheet1.Columns.Get(6).Width = 393F;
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
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(301, 5);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(138, 20);
            this.label1.TabIndex = 15;
            this.label1.Text = "Modbus Registers";
            // 
            // txtDevice
            // 
            this.txtDevice.AutoSize = true;
            this.txtDevice.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDevice.Location = new System.Drawing.Point(13, 9);
            this.txtDevice.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.txtDevice.Name = "txtDevice";
            this.txtDevice.Size = new System.Drawing.Size(51, 16);
            this.txtDevice.TabIndex = 16;
            this.txtDevice.Text = "Device";
            // 
            // buttonSave
            // 
            this.buttonSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonSave.Enabled = false;
            this.buttonSave.Location = new System.Drawing.Point(256, 616);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(96, 23);
            this.buttonSave.TabIndex = 20;
            this.buttonSave.Text = "Save";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonClose.Location = new System.Drawing.Point(368, 616);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(90, 23);
            this.buttonClose.TabIndex = 21;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // checkBoxProtectData
            // 
            this.checkBoxProtectData.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxProtectData.AutoSize = true;
            this.checkBoxProtectData.Location = new System.Drawing.Point(16, 618);
            this.checkBoxProtectData.Name = "checkBoxProtectData";
            this.checkBoxProtectData.Size = new System.Drawing.Size(90, 17);
            this.checkBoxProtectData.TabIndex = 22;
            this.checkBoxProtectData.Text = "Protect Mode";
            this.checkBoxProtectData.UseVisualStyleBackColor = true;
            this.checkBoxProtectData.CheckedChanged += new System.EventHandler(this.checkBoxProtectData_CheckedChanged);
            // 
            // buttonResequence
            // 
            this.buttonResequence.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonResequence.Location = new System.Drawing.Point(484, 616);
            this.buttonResequence.Name = "buttonResequence";
            this.buttonResequence.Size = new System.Drawing.Size(117, 23);
            this.buttonResequence.TabIndex = 23;
            this.buttonResequence.Text = "Resequence";
            this.buttonResequence.UseVisualStyleBackColor = true;
            this.buttonResequence.Click += new System.EventHandler(this.buttonResequence_Click);
            // 
            // fModBus
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1201, 651);
            this.Controls.Add(this.buttonResequence);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.checkBoxProtectData);
            this.Controls.Add(this.txtDevice);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.MainGrid);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "fModBus";
            this.Text = "fBACnet";
            this.Load += new System.EventHandler(this.fModBus_Load);
            ((System.ComponentModel.ISupportInitialize)(this.MainGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MainGrid_Sheet1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public FarPoint.Win.Spread.FpSpread MainGrid;
        private FarPoint.Win.Spread.SheetView MainGrid_Sheet1;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label txtDevice;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.CheckBox checkBoxProtectData;
        private System.Windows.Forms.Button buttonResequence;
    }
}
