using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using FarPoint.Win;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;

// Shared by both Network Visibility programs: the older one (namespace SlateNetworkVisibility) links this file
// and defines SLATE_NETVIS_OLD.
#if SLATE_NETVIS_OLD
namespace SlateNetworkVisibility
#else
namespace Honeywell.SLATE.NetworkVisibility
#endif
{
    /// <summary>
    /// Grid view of the module register list for one device, saved to SlateNetworkConfigBACnet.xml
    /// under fMainForm.sDevicePath.
    /// </summary>
    public class fBACnet : Form
    {
        // Main form class object
        public fMain fMainForm;

        // Local class definitions
        #region Local class definitions

        private const int COL_ObjectID = 0;
        private const int COL_ObjectName = 1;
        private const int COL_ObjectResource = 2;
        private const int COL_ObjectShortDescription = 3;
        private const int COL_ObjectDescription = 4;
        /// <summary>
        /// Hidden column holding each row's index into fMainForm.listModuleRegister, so a row still
        /// maps back to its entry after the user sorts the grid.
        /// </summary>
        private const int COL_ObjectIndex = 5;
        /// <summary>
        /// Load sets ColumnCount to this, cutting the designer's 495 columns down to these six.
        /// </summary>
        private const int COL_Total = 6;   // Total number of columns

        #endregion

        // Local variable definitions
        #region Local variable definitions

        private int iGridCellRows;              // Main grid cell rows
        /// <summary>
        /// Set by any selection or click while the grid is unprotected, even with no edit; cleared
        /// only by a successful save.
        /// </summary>
        private bool bModifiedFlag;             // Change in the main grid data
        
        #endregion

        // Form controls
        #region Form controls

        private System.ComponentModel.IContainer components;
        public FarPoint.Win.Spread.FpSpread MainGrid;
        private FarPoint.Win.Spread.SheetView MainGrid_Sheet1;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.CheckBox checkBoxProtectData;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label txtDevice;

        #endregion

        // Constructor
        #region public fBACnet()
        public fBACnet()
        {
            InitializeComponent();
        }
        #endregion

        // Form events
        #region void fBACnet_Load(object sender, EventArgs e)
        private void fBACnet_Load(object sender, EventArgs e)
        {
            // Initialize
            MainGrid.Sheets[0].ColumnCount = COL_Total;
            MainGrid.Sheets[0].RowCount = 0;
            iGridCellRows = 0;
            
            // The designer leaves the box unchecked, so this raises CheckedChanged and puts the
            // sheet into ReadOnly mode.
            checkBoxProtectData.Checked = true;

            // Hide some columns on the grid
            MainGrid.Sheets[0].SetColumnVisible(COL_ObjectDescription, false);
            // The description column stays filled while hidden, because the text tips read it.
            MainGrid.Sheets[0].SetColumnVisible(COL_ObjectIndex, false);

            // Allow cell tool tip text display
            MainGrid.TextTipPolicy = TextTipPolicy.Floating;
            MainGrid.TextTipDelay = 1000;

            // Set the title
            this.Text = "SLATE Network Visibility Program - BACnet Configuration" + fMainForm.sVersion;

            // Display the device
            txtDevice.Text = fMainForm.sStationName + ":" + fMainForm.sDeviceName;

            // Load screen data
            timer1.Interval = 100;
            // The grid is filled in the timer tick, which runs only after this Load handler
            // returns.
            timer1.Enabled = true;
        }
        #endregion
        #region private void timer1_Tick(object sender, EventArgs e)
        private void timer1_Tick(object sender, EventArgs e)
        {
            // Disabled first so the load runs once per tick start.
            timer1.Enabled = false;

            // Show the splash screen
            fSplash.ShowSplashScreen();

            // Perform initializations
            fMainForm.ReadModuleRegisterListXML();
            fMainForm.CreateRegisterDataTypeTable();
            fMainForm.AssignObjectIDs();
            fMainForm.AssignObjectProperties();
            fMainForm.LoadSlateNetworkVisibilityXML();
            fMainForm.LoadSlateNetworkVisibilityBACnetXML();
            fMainForm.SortObjectList();

            // Display BACnet objects
            ShowNetworkAccessObjects();

            // Close the splash screen
            fSplash.CloseForm();
        }
        #endregion

        // Form buttons
        #region private void buttonClose_Click(object sender, EventArgs e)
        private void buttonClose_Click(object sender, EventArgs e)
        {
            // Check to see if there are changes that were not saved
            if( bModifiedFlag == true )
            {
                // Answering No closes without saving; Yes with a duplicate or invalid ID keeps the form open.
                if( MessageBox.Show( "Do you want to save changes?", "Save Changes", MessageBoxButtons.YesNo ) == DialogResult.Yes )
                {
                    // Save the BACnet XML program file
                    if( SaveSlateNetworkVisibilityBACnetXML() == false )
                        return;
                }
            }

            // Close the Form
            this.Close();
        }
        #endregion
        #region private void buttonSave_Click(object sender, EventArgs e)
        /// <summary>
        /// The return value is ignored, so a refused save leaves the button enabled.
        /// </summary>
        private void buttonSave_Click(object sender, EventArgs e)
        {
            // Save the BACnet observable values XML file
            SaveSlateNetworkVisibilityBACnetXML();
        }
        #endregion

        // Form nonbutton events
        #region private void ShowNetworkAccessObjects()
        private void ShowNetworkAccessObjects()
        {
            // Initialize
            MainGrid.Sheets[0].RowCount = 0;
            iGridCellRows = 0;

            // Add all objects
            foreach( KeyValuePair<string, int> kvp in fMainForm.dictSortModuleRegister )
            {
                // Entries with sHidden exactly "Hidden" are skipped, so row numbers and list
                // indexes differ: if entry 2 is hidden, row 2 shows entry 3.
                int i = kvp.Value;
                if (fMainForm.listModuleRegister[i].sHidden == "Hidden") continue;

                // Create a new row
                MainGrid.Sheets[0].RowCount = iGridCellRows + 1;

                // Add cells
                MainGrid.Sheets[0].Cells[iGridCellRows, COL_ObjectID].Text = fMainForm.listModuleRegister[i].iObjectID.ToString();
                MainGrid.Sheets[0].Cells[iGridCellRows, COL_ObjectName].Text = fMainForm.listModuleRegister[i].sObjectName;
                MainGrid.Sheets[0].Cells[iGridCellRows, COL_ObjectResource].Text = fMainForm.listModuleRegister[i].sObjectResource;
                MainGrid.Sheets[0].Cells[iGridCellRows, COL_ObjectShortDescription].Text = fMainForm.listModuleRegister[i].sName;
                MainGrid.Sheets[0].Cells[iGridCellRows, COL_ObjectDescription].Text = fMainForm.listModuleRegister[i].sDescription;
                MainGrid.Sheets[0].Cells[iGridCellRows, COL_ObjectIndex].Text = i.ToString();

                // After the loop iGridCellRows equals RowCount; the save loops rely on this.
                iGridCellRows++;
            }
        }
        #endregion

        // Main grid events
        #region private void MainGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        private void MainGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Was this a click on the Protect Data checkbox
            if( checkBoxProtectData.Checked == false )
            {
                // Show a "save file" is required
                bModifiedFlag = true;
                // Any selection change counts as a change while unprotected.
                buttonSave.Enabled = true;
            }
        }
        #endregion
        #region private void MainGrid_CellClick(object sender, CellClickEventArgs e)
        private void MainGrid_CellClick(object sender, CellClickEventArgs e)
        {
            // Was a column header just clicked
            if( e.ColumnHeader == true )
            {
                // Is the column sorted
                if ((MainGrid.Sheets[0].GetColumnSortIndicator(e.Column) == FarPoint.Win.Spread.Model.SortIndicator.None) ||
                    (MainGrid.Sheets[0].GetColumnSortIndicator(e.Column) == FarPoint.Win.Spread.Model.SortIndicator.Descending))
                    { MainGrid.Sheets[0].SortRows(e.Column, true, true); }
                else
                {
                    MainGrid.Sheets[0].SortRows(e.Column, false, true);
                }
            }

            // Was this a click on the protect data checkbox?
            if (checkBoxProtectData.Checked == false)
            {
                // Show "save" is required
                bModifiedFlag = true;
                buttonSave.Enabled = true;
            }
        }
        #endregion
        #region private void MainGrid_CellDoubleClick(object sender, CellClickEventArgs e)
        private void MainGrid_CellDoubleClick(object sender, CellClickEventArgs e)
        {
            // Check for protect mode
            if( checkBoxProtectData.Checked == true )
            {
                // In unprotected mode a double click does nothing here; editing is left to the
                // grid.
                MessageBox.Show("Uncheck the 'Protect Mode' checkbox in the lower left corner of the window to change value.");
                return;
            }
        }
        #endregion

        // Combo box control in the grid
        #region private void MainGrid_ComboDropDown(object sender, EditorNotifyEventArgs e)
        private void MainGrid_ComboDropDown(object sender, EditorNotifyEventArgs e)
        {
            // Change the color of the dropped down list
            FpCombo listControl = (FpCombo)e.EditingControl;
            // A new ListBox is made on every drop-down.
            ListBox listBox = new ListBox();
            listBox.BackColor = Color.LightYellow;
            listControl.ListControl = listBox;
        }
        #endregion

        #region private void MainGrid_TextTipFetch(object sender, TextTipFetchEventArgs e)
        private void MainGrid_TextTipFetch(object sender, TextTipFetchEventArgs e)
        {
            // Tips cover columns 0 to 4, so the hidden index column never gets one.
            if (e.Column > COL_ObjectDescription) return;
            if (e.ColumnFooter || e.ColumnHeader) return;

            // Show the description for the selected object
            e.TipText = MainGrid.Sheets[0].Cells[e.Row, COL_ObjectDescription].Text;

            // An empty description still shows a tip, with this fallback text.
            if (e.TipText.Length == 0)
            {
                e.TipText = "No description available for this configuration item.";
            }

            e.ShowTip = true;
            e.TipWidth = 200;
            e.WrapText = true;
        }
        #endregion

        #region private void checkBoxProtectData_CheckedChanged(object sender, EventArgs e)
        private void checkBoxProtectData_CheckedChanged(object sender, EventArgs e)
        {
            // Only this handler changes OperationMode.
            if( checkBoxProtectData.Checked == true )
            {
                // Protect the grid against data changes
                MainGrid.Sheets[0].OperationMode = OperationMode.ReadOnly;
            }
            else
            {
                // Allow changes to the screen configuration data
                MainGrid.Sheets[0].OperationMode = OperationMode.Normal;
            }
        }
        #endregion

        // XML saving
        #region private bool SaveSlateNetworkVisibilityBACnetXML()
        private bool SaveSlateNetworkVisibilityBACnetXML()
        {
            // Is there any configuration data
            if (MainGrid.Sheets[0].RowCount == 0)
            {
                // An empty grid writes no file and leaves bModifiedFlag as it was.
                return true;
            }

            // Check for duplicate object ID's
            List<int> ids = new List<int>();
            for (int i = 0; i < iGridCellRows; i++)
            {
                // Empty or non-numeric text is refused like a repeated ID.
                int objectID;
                if( !Int32.TryParse(MainGrid.Sheets[0].Cells[i, COL_ObjectID].Text, out objectID) )
                {
                    MessageBox.Show("Object ID \"" + MainGrid.Sheets[0].Cells[i, COL_ObjectID].Text + "\" on row #" + (i+1) + " is not a valid number.");
                    return false;
                }
                if( ids.Contains( objectID ) )
                {
                    // The later of the two rows is reported, numbered from 1: a clash on i = 4
                    // shows "row #5".
                    MessageBox.Show("Object ID "+
                                    "\""+ objectID + "\""+
                                    " on row #" + (i+1) + " is already used.\n\n" +
                                    "Cannot save multiple rows with the same Object ID.");
                    // Returning false keeps buttonClose from closing the form.
                    return false;
                }
                ids.Add( objectID );
            }

            // Failures in this block are shown in a message and the method returns false.
            try
            {
                // Create the xml file
                XmlDocument xmlDoc = new XmlDocument();

                // Create root node
                XmlNode rootNode = xmlDoc.CreateElement("doc");
                xmlDoc.AppendChild(rootNode);

                // Create version nodes
                XmlNode versionNode = xmlDoc.CreateNode(XmlNodeType.Element, "version", null);
                XmlNode verNode = xmlDoc.CreateNode(XmlNodeType.Element, "axtool_version", null);
#if SLATE_NETVIS_OLD
                verNode.InnerText = fMainForm.sAXToolVersion;
#else
                verNode.InnerText = fMainForm.AXToolVersion;
#endif
                XmlNode NetVisNode = xmlDoc.CreateNode(XmlNodeType.Element, "visibility_tool_version", null);
                NetVisNode.InnerText = fMain.sNetworkVisibilityToolVersion;
                versionNode.AppendChild(verNode);
                versionNode.AppendChild(NetVisNode);
                rootNode.AppendChild(versionNode);

                // Create BACnet nodes
                for (int i = 0; i < iGridCellRows; i++)
                {
                    // Get the object reference index
                    int arrayIndex = Convert.ToInt32(MainGrid.Sheets[0].Cells[i, COL_ObjectIndex].Text);

                    // id, name and resource come from the grid cells, which may be edited;
                    // original_name, moduleUUID, module_number and register_number come from the
                    // register entry through the hidden index.
                    XmlNode bacnetNode = xmlDoc.CreateNode(XmlNodeType.Element, "bacnet_object", null);

                    XmlNode objectIDNode = xmlDoc.CreateNode(XmlNodeType.Element, "id", null);
                    objectIDNode.InnerText = MainGrid.Sheets[0].Cells[i, COL_ObjectID].Text;

                    XmlNode objectNameNode = xmlDoc.CreateNode(XmlNodeType.Element, "name", null);
                    objectNameNode.InnerText = MainGrid.Sheets[0].Cells[i, COL_ObjectName].Text;

                    XmlNode originalNameNode = xmlDoc.CreateNode(XmlNodeType.Element, "original_name", null);
                    // sName is taken from the list, not from the grid's short description cell.
                    originalNameNode.InnerText = fMainForm.listModuleRegister[arrayIndex].sName;

                    XmlNode moduleUUIDNode = xmlDoc.CreateNode(XmlNodeType.Element, "moduleUUID", null);
                    moduleUUIDNode.InnerText = fMainForm.listModuleRegister[arrayIndex].sModuleUUID;

                    XmlNode moduleNumberNode = xmlDoc.CreateNode(XmlNodeType.Element, "module_number", null);
                    moduleNumberNode.InnerText = fMainForm.listModuleRegister[arrayIndex].iModuleNumber.ToString();

                    XmlNode RegisterNumberNode = xmlDoc.CreateNode(XmlNodeType.Element, "register_number", null);
                    RegisterNumberNode.InnerText = fMainForm.listModuleRegister[arrayIndex].iRegisterNumber.ToString();

                    XmlNode resourceNode = xmlDoc.CreateNode(XmlNodeType.Element, "resource", null);
                    resourceNode.InnerText = MainGrid.Sheets[0].Cells[i, COL_ObjectResource].Text;

                    // Append order sets the element order in the saved file.
                    bacnetNode.AppendChild(objectIDNode);
                    bacnetNode.AppendChild(objectNameNode);
                    bacnetNode.AppendChild(originalNameNode);
                    bacnetNode.AppendChild(moduleUUIDNode);
                    bacnetNode.AppendChild(moduleNumberNode);
                    bacnetNode.AppendChild(RegisterNumberNode);
                    bacnetNode.AppendChild(resourceNode);

                    rootNode.AppendChild(bacnetNode);
                }

                // Save xml document
                xmlDoc.Save( fMainForm.sDevicePath + "SlateNetworkConfigBACnet.xml");

                // Reset save file flag
                bModifiedFlag = false;
                // Reached only when the file write did not throw.
                buttonSave.Enabled = false;
            }
            catch (Exception ex)
            {
                // Show the resulting error message
                MessageBox.Show("SaveSlateNetworkAccessXML XML Error : " + ex.Message);
                return false;
            }

            // Return success
            return true;
        }
        #endregion

        // Form designer code
        #region protected override void Dispose(bool disposing)
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region private void InitializeComponent()
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fBACnet));
            this.MainGrid = new FarPoint.Win.Spread.FpSpread();
            this.MainGrid_Sheet1 = new FarPoint.Win.Spread.SheetView();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.checkBoxProtectData = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtDevice = new System.Windows.Forms.Label();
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
            this.MainGrid.Size = new System.Drawing.Size(750, 573);
            this.MainGrid.TabIndex = 3;
            this.MainGrid.SelectionChanged += new FarPoint.Win.Spread.SelectionChangedEventHandler(this.MainGrid_SelectionChanged);
            this.MainGrid.TextTipFetch += new FarPoint.Win.Spread.TextTipFetchEventHandler(this.MainGrid_TextTipFetch);
            this.MainGrid.CellClick += new FarPoint.Win.Spread.CellClickEventHandler(this.MainGrid_CellClick);
            this.MainGrid.CellDoubleClick += new FarPoint.Win.Spread.CellClickEventHandler(this.MainGrid_CellDoubleClick);
            this.MainGrid.ComboDropDown += new FarPoint.Win.Spread.EditorNotifyEventHandler(this.MainGrid_ComboDropDown);
            this.MainGrid.SetViewportTopRow(0, 0, 28);
            // 
            // MainGrid_Sheet1
            // 
            this.MainGrid_Sheet1.Reset();
            this.MainGrid_Sheet1.SheetName = "Sheet1";
            this.MainGrid_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.R1C1;
            this.MainGrid_Sheet1.ColumnCount = 495;
            this.MainGrid_Sheet1.ActiveSkin = new FarPoint.Win.Spread.SheetSkin("CustomSkin1", System.Drawing.SystemColors.Control, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.LightGray, FarPoint.Win.Spread.GridLines.Both, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.WhiteSmoke, System.Drawing.Color.Empty, false, false, false, false, false, true, false, true, "ColumnHeaderEnhanced", "ColumnFooterEnhanced", "RowHeaderEnhanced", "DataAreaDefault", "CornerEnhanced");
            this.MainGrid_Sheet1.ColumnFooter.Columns.Default.VisualStyles = FarPoint.Win.VisualStyles.Off;
            this.MainGrid_Sheet1.ColumnFooter.DefaultStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.MainGrid_Sheet1.ColumnFooter.DefaultStyle.Parent = "ColumnFooterEnhanced";
            this.MainGrid_Sheet1.ColumnFooter.Rows.Default.VisualStyles = FarPoint.Win.VisualStyles.Off;
            this.MainGrid_Sheet1.ColumnFooterSheetCornerStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.MainGrid_Sheet1.ColumnFooterSheetCornerStyle.Parent = "CornerEnhanced";
            this.MainGrid_Sheet1.ColumnHeader.Cells.Get(0, 0).Value = "Object ID";
            this.MainGrid_Sheet1.ColumnHeader.Cells.Get(0, 1).Value = "Object Name";
            this.MainGrid_Sheet1.ColumnHeader.Cells.Get(0, 2).Value = "Resource";
            this.MainGrid_Sheet1.ColumnHeader.Cells.Get(0, 3).Value = "Description";
            this.MainGrid_Sheet1.ColumnHeader.Cells.Get(0, 4).Value = "Description";
            this.MainGrid_Sheet1.ColumnHeader.Columns.Default.VisualStyles = FarPoint.Win.VisualStyles.Off;
            this.MainGrid_Sheet1.ColumnHeader.DefaultStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.MainGrid_Sheet1.ColumnHeader.DefaultStyle.Parent = "ColumnHeaderEnhanced";
            this.MainGrid_Sheet1.ColumnHeader.Rows.Default.VisualStyles = FarPoint.Win.VisualStyles.Off;
            this.MainGrid_Sheet1.Columns.Get(0).HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
            this.MainGrid_Sheet1.Columns.Get(0).Label = "Object ID";
            this.MainGrid_Sheet1.Columns.Get(0).Width = 68F;
            this.MainGrid_Sheet1.Columns.Get(1).Label = "Object Name";
            this.MainGrid_Sheet1.Columns.Get(1).Width = 204F;
            this.MainGrid_Sheet1.Columns.Get(2).Label = "Resource";
            this.MainGrid_Sheet1.Columns.Get(2).Locked = true;
            this.MainGrid_Sheet1.Columns.Get(2).Width = 81F;
            this.MainGrid_Sheet1.Columns.Get(3).Label = "Description";
            this.MainGrid_Sheet1.Columns.Get(3).Locked = true;
            this.MainGrid_Sheet1.Columns.Get(3).Width = 192F;
            this.MainGrid_Sheet1.Columns.Get(4).Label = "Description";
            this.MainGrid_Sheet1.Columns.Get(4).Width = 393F;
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
            this.buttonSave.Location = new System.Drawing.Point(282, 620);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(92, 23);
            this.buttonSave.TabIndex = 8;
            this.buttonSave.Text = "Save";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonClose.Location = new System.Drawing.Point(396, 620);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(86, 23);
            this.buttonClose.TabIndex = 9;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // checkBoxProtectData
            // 
            this.checkBoxProtectData.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxProtectData.AutoSize = true;
            this.checkBoxProtectData.Location = new System.Drawing.Point(13, 624);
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
            this.label1.Location = new System.Drawing.Point(323, 5);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(123, 20);
            this.label1.TabIndex = 14;
            this.label1.Text = "BACnet Objects";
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
            // fBACnet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(753, 664);
            this.Controls.Add(this.txtDevice);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.checkBoxProtectData);
            this.Controls.Add(this.MainGrid);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "fBACnet";
            this.Text = "fBACnet";
            this.Load += new System.EventHandler(this.fBACnet_Load);
            ((System.ComponentModel.ISupportInitialize)(this.MainGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MainGrid_Sheet1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
