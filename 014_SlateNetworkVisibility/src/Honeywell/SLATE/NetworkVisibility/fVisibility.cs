/*
 * Shows, edits and saves per-register visibility settings (hidden, read-only, password level,
 * range) in a FarPoint Spread grid. Load sizes the grid, turns on Protect Mode and starts a 100 ms
 * timer; the first tick stops the timer, runs fMainForm's loading steps in a fixed order and fills
 * the grid through ShowNetworkAccessObjects. Each row is tied back to its
 * fMainForm.listModuleRegister entry by the hidden Index column, which Hidden by Default and the
 * save both read. Clicks, selection changes and the bulk buttons set bModifiedFlag only while
 * Protect Mode is unchecked. Saving writes the rows to SlateNetworkVisibility.xml in the device
 * folder and clears the flag.
 */
using FarPoint.Win;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using FarPoint.Win.Spread.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace Honeywell.SLATE.NetworkVisibility
{
    /// <summary>
    /// Needs fMainForm set before it is shown, because Load and the timer tick use it without a
    /// null check.
    /// </summary>
    public class fVisibility : Form
    {
        #region Constructor
        public fVisibility()
        {
            InitializeComponent();
        }
        #endregion

        #region Variables

        #region Constants
        #region Column Helpers
        /// <summary>
        /// Column indexes into sheet 0. The designer labels columns 0 to 8 in this same order.
        /// Setting, Description and Index are hidden at load, and COL_Total (10) becomes the column
        /// count, cutting the designer's 499 columns down.
        /// </summary>
        public const int COL_ObjectResource = 0;
        public const int COL_ObjectShortDescription = 1;
        public const int COL_ObjectHidden = 2;
        public const int COL_ObjectReadOnly = 3;
        public const int COL_ObjectPassword = 4;
        public const int COL_ObjectRangeMin = 5;
        public const int COL_ObjectSetting = 6;
        public const int COL_ObjectRangeMax = 7;
        public const int COL_ObjectDescription = 8;
        public const int COL_ObjectIndex = 9;
        public const int COL_Total = 10;
        #endregion
        #endregion

        /// <summary>
        /// Owns the register list, the sort dictionary, the device path and the version strings
        /// that this form reads and writes against.
        /// </summary>
        public fMain fMainForm;

        /// <summary>
        /// Counts the rows filled by ShowNetworkAccessObjects. The bulk buttons and the save loop
        /// up to this value, so rows added any other way would be skipped.
        /// </summary>
        int iGridCellRows;

        /// <summary>
        /// Set by grid interaction and the bulk buttons only when the grid is unprotected. It is
        /// cleared only after a successful save, and Close offers to save while it is true.
        /// </summary>
        bool bModifiedFlag;
        
        #endregion

        #region Actions
        private void fVisibility_Load(object sender, EventArgs e)
        {
            // RowCount stays 0 until the timer tick loads data, so a save before then returns
            // without writing anything.
            MainGrid.Sheets[0].ColumnCount = COL_Total;
            MainGrid.Sheets[0].RowCount = 0;

            iGridCellRows = 0;

            // A new CheckBox starts unchecked, so this assignment raises CheckedChanged, and that
            // handler puts the grid into ReadOnly mode.
            checkBoxProtectData.Checked = true;
            buttonHiddenByDefault.Enabled = false;
            buttonHideAll.Enabled = false;
            buttonUnhideAll.Enabled = false;

            // The hidden columns still hold data: Description feeds the tooltips and Index maps
            // each row to its register.
            MainGrid.Sheets[0].SetColumnVisible(COL_ObjectSetting, false);
            MainGrid.Sheets[0].SetColumnVisible(COL_ObjectDescription, false);
            MainGrid.Sheets[0].SetColumnVisible(COL_ObjectIndex, false);

            //tool tip
            MainGrid.TextTipPolicy = TextTipPolicy.Floating;
            // The delay is in milliseconds, so a tip appears after one second of hovering.
            MainGrid.TextTipDelay = 1000;

            this.Text = "SLATE Network Visibility Program - BACnet Configuration" + fMainForm.sVersion;
            txtDevice.Text = fMainForm.sStationName + ":" + fMainForm.sDeviceName;

            // The loading work runs on the first tick after Load returns, not inside Load itself.
            timer1.Interval = 100;
            timer1.Enabled = true;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // The timer is disabled first so the loading sequence runs only once.
            timer1.Enabled = false;

            // Show splash screen image while the grid data is being loaded
            fSplash.ShowSplashScreen();

            // ShowNetworkAccessObjects reads dictSortModuleRegister and listModuleRegister, so it
            // has to come after these fMainForm steps.
            fMainForm.ReadModuleRegisterListXML();
            fMainForm.CreateRegisterDataTypeTable();
            fMainForm.AssignObjectIDs();
            fMainForm.AssignObjectProperties();
            fMainForm.LoadSlateNetworkVisibilityXML();
            fMainForm.SortObjectList();
            ShowNetworkAccessObjects();

            //Close the splash screen after data has been loaded
            fSplash.CloseForm();
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            // Answering No still closes the form, and any unsaved grid changes are dropped.
            if (bModifiedFlag == true)
            {
                if (MessageBox.Show("Do you want to save changes?", "Save Changes", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    SaveSlateNetworkVisibilityXML();
                }
            }

            this.Close();
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            SaveSlateNetworkVisibilityXML();
        }

        private void buttonMultiSelect_Click(object sender, EventArgs e)
        {
            // The dialog gets a back-reference to this form and is disposed once its modal loop
            // returns.
            fMultiSelectVisibility fMultiSelect = new fMultiSelectVisibility();
            fMultiSelect.fVisibilityForm = this;
            fMultiSelect.StartPosition = FormStartPosition.CenterParent;
            fMultiSelect.ShowDialog();
            fMultiSelect.Dispose();
        }
     
        /// <summary>
        /// Sizes the sheet to the sort dictionary, then fills one row per dictionary value in the
        /// dictionary's enumeration order. Each value is an index into listModuleRegister. For
        /// example, if the values enumerate as 7 then 2, row 0 shows register 7 with "7" in the
        /// Index column, and row 1 shows register 2.
        /// </summary>
        public void ShowNetworkAccessObjects()
        {
            iGridCellRows = 0;
            MainGrid.Sheets[0].RowCount = fMainForm.dictSortModuleRegister.Count;

            foreach (int key in fMainForm.dictSortModuleRegister.Values)
            {
                fMain.ModuleRegisterData data = fMainForm.listModuleRegister[key];

                // The Setting column is never filled here, so the save writes whatever text that
                // hidden cell holds, which is blank unless something else set it.
                MainGrid.Sheets[0].Cells[iGridCellRows, COL_ObjectResource].Text = data.sObjectResource;
                MainGrid.Sheets[0].Cells[iGridCellRows, COL_ObjectShortDescription].Text = data.sName;

                // A Hidden, ReadOnly or Password value of "none" shows as a blank cell.
                if (data.sHidden == "none")
                    MainGrid.Sheets[0].Cells[iGridCellRows, COL_ObjectHidden].Text = "";
                else
                    MainGrid.Sheets[0].Cells[iGridCellRows, COL_ObjectHidden].Text = data.sHidden;

                // The same "none" to blank mapping as for Hidden.
                if (data.sReadOnly == "none")
                    MainGrid.Sheets[0].Cells[iGridCellRows, COL_ObjectReadOnly].Text = "";
                else
                    MainGrid.Sheets[0].Cells[iGridCellRows, COL_ObjectReadOnly].Text = data.sReadOnly;

                if (data.sPassword == "none")
                    MainGrid.Sheets[0].Cells[iGridCellRows, COL_ObjectPassword].Text = "";
                else
                    MainGrid.Sheets[0].Cells[iGridCellRows, COL_ObjectPassword].Text = data.sPassword;

                MainGrid.Sheets[0].Cells[iGridCellRows, COL_ObjectRangeMin].Text = data.sRangeMin;
                MainGrid.Sheets[0].Cells[iGridCellRows, COL_ObjectRangeMax].Text = data.sRangeMax;
                MainGrid.Sheets[0].Cells[iGridCellRows, COL_ObjectDescription].Text = data.sDescription;
                // Because the index is stored as text in the row itself, the mapping stays correct
                // after a header click re-sorts the rows.
                MainGrid.Sheets[0].Cells[iGridCellRows, COL_ObjectIndex].Text = key.ToString();

                iGridCellRows++;
            }
        }

        private void MainGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The Multi Selection button is shown only while multiple-select mode is on and the
            // sheet has at least one selection.
            if (checkBoxMultipleSelect.Checked == true)
            {
                if (MainGrid.Sheets[0].GetSelections().Length > 0)
                    buttonMultiSelect.Visible = true;
                else    
                    buttonMultiSelect.Visible = false;
            }

            // Any selection change counts as a modification when unprotected, even if no cell
            // value changed.
            if (checkBoxProtectData.Checked == false)
            {
                bModifiedFlag = true;
                buttonSave.Enabled = true;
            }
        }

        private void MainGrid_CellClick(object sender, CellClickEventArgs e)
        {
            if (e.ColumnHeader == true)
            {
                // A header click toggles the sort: a column with no indicator or a descending one
                // sorts ascending, and an ascending one sorts descending. The indicator shown by
                // SortRows is what the next click reads.
                if (this.MainGrid.Sheets[0].GetColumnSortIndicator(e.Column) == FarPoint.Win.Spread.Model.SortIndicator.None || this.MainGrid.Sheets[0].GetColumnSortIndicator(e.Column) == FarPoint.Win.Spread.Model.SortIndicator.Descending)
                {
                    this.MainGrid.Sheets[0].SortRows(e.Column, true, true);
                }
                else
                {
                    this.MainGrid.Sheets[0].SortRows(e.Column, false, true);
                }
            }

            // Any cell or header click marks the data modified when unprotected, including a click
            // that only sorts.
            if (checkBoxProtectData.Checked == false)
            {
                bModifiedFlag = true;
                buttonSave.Enabled = true;
            }
        }

        private void MainGrid_ComboDropDown(object sender, EditorNotifyEventArgs e)
        {
            // Each time a combo opens, its list is replaced with a new light-yellow ListBox.
            FarPoint.Win.FpCombo cb = (FarPoint.Win.FpCombo)e.EditingControl;
            System.Windows.Forms.ListBox lb = new System.Windows.Forms.ListBox();

            lb.BackColor = Color.LightYellow;

            cb.ListControl = lb;
        }

        private void MainGrid_TextTipFetch(object sender, FarPoint.Win.Spread.TextTipFetchEventArgs e)
        {
          int iColumn = e.Column;

          // Tips show only for columns 0 to 2 (Resource, Description, Hidden).
          if (iColumn > COL_ObjectHidden)
          {
            //dont show tooltip
            return;
          }

          // Don't display tooltip for header rows
          if (e.ColumnFooter || e.ColumnHeader)
          {
            return;
          }

          // The tip text comes from the hidden Description column of the hovered row.
          e.TipText = MainGrid.Sheets[0].Cells[e.Row, COL_ObjectDescription].Text;

          if (e.TipText.Length == 0)
          {
            e.TipText = "No description available for this configuration item.";
          }
          // Setting a Tip to be displayed
          e.ShowTip = true;
          // Setting a width for the tip
          e.TipWidth = 200;
          // Word wrapping the tool tip text
          e.WrapText = true;
        }

        /// <summary>
        /// With protection on, the grid becomes read-only and multiple select and the bulk buttons
        /// are turned off. With protection off, the grid mode follows the multiple-select box and
        /// the bulk buttons are enabled.
        /// </summary>
        private void checkBoxProtectData_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxProtectData.Checked == true)
            {
                MainGrid.Sheets[0].OperationMode = OperationMode.ReadOnly;

                // Unchecking this box raises its own CheckedChanged. Protect is already checked at
                // that point, so that handler sets ReadOnly again.
                checkBoxMultipleSelect.Checked = false;
                buttonMultiSelect.Visible = false;

                buttonHiddenByDefault.Enabled = false;
                buttonHideAll.Enabled = false;
                buttonUnhideAll.Enabled = false;
            }
            else
            {
                if (checkBoxMultipleSelect.Checked == true)
                {
                    MainGrid.Sheets[0].OperationMode = OperationMode.MultiSelect;
                }
                else
                {
                    MainGrid.Sheets[0].OperationMode = OperationMode.Normal;
                    buttonMultiSelect.Visible = false;
                }

                buttonHiddenByDefault.Enabled = true;
                buttonHideAll.Enabled = true;
                buttonUnhideAll.Enabled = true;
            }
        }

        private void checkBoxMultipleSelect_CheckedChanged(object sender, EventArgs e)
        {
            // Turning multiple select on forces protection off. The protect handler then sees
            // multiple select checked, keeps MultiSelect mode and enables the bulk buttons.
            if (checkBoxMultipleSelect.Checked == true)
            {
                MainGrid.Sheets[0].OperationMode = OperationMode.MultiSelect;

                checkBoxProtectData.Checked = false;
                buttonMultiSelect.Visible = true;
            }
            else
            {
                buttonMultiSelect.Visible = false;

                // Turning multiple select off returns the grid to the mode that the protect box
                // calls for.
                if (checkBoxProtectData.Checked == false)
                {
                    MainGrid.Sheets[0].OperationMode = OperationMode.Normal;
                }
                else
                {
                    MainGrid.Sheets[0].OperationMode = OperationMode.ReadOnly;
                }
            }
        }

        private void buttonHideAll_Click(object sender, EventArgs e)
        {
            // Writes "Hidden", the same text as the Hidden column's combo item, into every loaded
            // row.
            for (int i = 0; i < iGridCellRows; i++)
            {
                MainGrid.Sheets[0].Cells[i, COL_ObjectHidden].Text = "Hidden";
            }

            if (checkBoxProtectData.Checked == false)
            {
                bModifiedFlag = true;
                buttonSave.Enabled = true;
            }
        }

        private void buttonUnhideAll_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < iGridCellRows; i++)
            {
                // A blank cell means not hidden, the same blank that a "none" value shows as at
                // load.
                MainGrid.Sheets[0].Cells[i, COL_ObjectHidden].Text = "";
            }

            if (checkBoxProtectData.Checked == false)
            {
                bModifiedFlag = true;
                buttonSave.Enabled = true;
            }
        }

        /// <summary>
        /// Marks only the rows whose register has sVisibilityFlags equal to "1". Other rows keep
        /// their current Hidden text and are not cleared. For example, a row already blank with
        /// flag "0" stays blank.
        /// </summary>
        private void buttonHiddenByDefault_Click(object sender, EventArgs e)
        {
            int index = 0;

            for (int i = 0; i < iGridCellRows; i++)
            {
                // Parses the stored register index back from the row, so the lookup is right even
                // after sorting.
                index = Convert.ToInt32(MainGrid.Sheets[0].Cells[i, COL_ObjectIndex].Text);

                if (fMainForm.listModuleRegister[index].sVisibilityFlags == "1")
                {
                    MainGrid.Sheets[0].Cells[i, COL_ObjectHidden].Text = "Hidden";
                }
            }

            if (checkBoxProtectData.Checked == false)
            {
                bModifiedFlag = true;
                buttonSave.Enabled = true;
            }
        }
        #endregion

        #region Functions
        /// <summary>
        /// Returns without writing when the grid has no rows. Otherwise it builds a root doc
        /// element with a version block, then one register_visibility element per row in the
        /// current on-screen order. Name, UUID, module number and register number come from the
        /// register list; the resource, hidden, readonly, password, range and setting values come
        /// from the grid cell text, so blank cells are written as empty elements and not as "none".
        /// </summary>
        public void SaveSlateNetworkVisibilityXML()
        {
            int index = 0;

            if (MainGrid.Sheets[0].RowCount == 0)
                return;

            try
            {
                XmlDocument doc = new XmlDocument();

                XmlNode root = doc.CreateElement("doc");
                doc.AppendChild(root);

                XmlNode version_node = doc.CreateNode(XmlNodeType.Element, "version", null);

                //version node
                XmlNode version_axtool_node = doc.CreateNode(XmlNodeType.Element, "axtool_version", null);
                version_axtool_node.InnerText = fMainForm.AXToolVersion;
                XmlNode version_visibility_node = doc.CreateNode(XmlNodeType.Element, "visibility_tool_version", null);
                version_visibility_node.InnerText = fMain.sNetworkVisibilityToolVersion;

                version_node.AppendChild(version_axtool_node);
                version_node.AppendChild(version_visibility_node);

                root.AppendChild(version_node);

                // Only the first iGridCellRows rows are written.
                for (int i = 0; i < iGridCellRows; i++)
                {
                    index = Convert.ToInt32(MainGrid.Sheets[0].Cells[i, COL_ObjectIndex].Text);

                    XmlNode registerNode = doc.CreateNode(XmlNodeType.Element, "register_visibility", null);

                    XmlNode nameNode = doc.CreateNode(XmlNodeType.Element, "name", null);
                    nameNode.InnerText = fMainForm.listModuleRegister[index].sName;

                    XmlNode moduleUUIDNode = doc.CreateNode(XmlNodeType.Element, "moduleUUID", null);
                    moduleUUIDNode.InnerText = fMainForm.listModuleRegister[index].sModuleUUID;

                    XmlNode moduleNumberNode = doc.CreateNode(XmlNodeType.Element, "module_number", null);
                    moduleNumberNode.InnerText = fMainForm.listModuleRegister[index].iModuleNumber.ToString();

                    XmlNode registerNumberNode = doc.CreateNode(XmlNodeType.Element, "register_number", null);
                    registerNumberNode.InnerText = fMainForm.listModuleRegister[index].iRegisterNumber.ToString();

                    XmlNode resourceNode = doc.CreateNode(XmlNodeType.Element, "resource", null);
                    resourceNode.InnerText = MainGrid.Sheets[0].Cells[i, COL_ObjectResource].Text;

                    XmlNode hiddenNode = doc.CreateNode(XmlNodeType.Element, "hidden", null);
                    hiddenNode.InnerText = MainGrid.Sheets[0].Cells[i, COL_ObjectHidden].Text;

                    XmlNode readOnlyNode = doc.CreateNode(XmlNodeType.Element, "readonly", null);
                    readOnlyNode.InnerText = MainGrid.Sheets[0].Cells[i, COL_ObjectReadOnly].Text;

                    XmlNode passwordNode = doc.CreateNode(XmlNodeType.Element, "password", null);
                    passwordNode.InnerText = MainGrid.Sheets[0].Cells[i, COL_ObjectPassword].Text;

                    XmlNode rangeMinNode = doc.CreateNode(XmlNodeType.Element, "rangemin", null);
                    rangeMinNode.InnerText = MainGrid.Sheets[0].Cells[i, COL_ObjectRangeMin].Text;

                    XmlNode settingNode = doc.CreateNode(XmlNodeType.Element, "setting", null);
                    settingNode.InnerText = MainGrid.Sheets[0].Cells[i, COL_ObjectSetting].Text;

                    XmlNode rangeMaxNode = doc.CreateNode(XmlNodeType.Element, "rangemax", null);
                    rangeMaxNode.InnerText = MainGrid.Sheets[0].Cells[i, COL_ObjectRangeMax].Text;

                    registerNode.AppendChild(nameNode);
                    registerNode.AppendChild(moduleUUIDNode);
                    registerNode.AppendChild(moduleNumberNode);
                    registerNode.AppendChild(registerNumberNode);
                    registerNode.AppendChild(resourceNode);
                    registerNode.AppendChild(hiddenNode);
                    registerNode.AppendChild(readOnlyNode);
                    registerNode.AppendChild(passwordNode);
                    registerNode.AppendChild(rangeMinNode);
                    registerNode.AppendChild(settingNode);
                    registerNode.AppendChild(rangeMaxNode);

                    root.AppendChild(registerNode);
                }

                // The file name is appended directly to sDevicePath, so that path must end with a
                // separator. An existing file is overwritten.
                doc.Save(fMainForm.sDevicePath + "SlateNetworkVisibility.xml");

                // These run only when the save succeeds. On an exception the message is shown, and
                // the flag and the Save button stay as they were.
                bModifiedFlag = false;
                buttonSave.Enabled = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show("SaveSlateNetworkAccessXML XML Error : " + ex.Message);    
            }
        }

        public void MainGrid_Change(object sender, ChangeEventArgs e)
        {        
            FpSpread fpSpread1 = (FpSpread)sender;
            
            if ( COL_ObjectHidden > e.Column || e.Column > COL_ObjectRangeMax)
                return;

            switch (e.Column)
            {
                case COL_ObjectRangeMin:
                case COL_ObjectSetting:
                case COL_ObjectRangeMax:
                    try
                    {
                        Convert.ToDouble(fpSpread1.Sheets[0].Cells[e.Row, e.Column].Text);
                    }
                    catch(Exception)
                    {
                        MessageBox.Show("Invalid value entered: " + fpSpread1.Sheets[0].Cells[e.Row, e.Column].Text, "Validation Error", MessageBoxButtons.OK);
                        fpSpread1.Sheets[0].Cells[e.Row, e.Column].Text = "0";
                        // The handler is re-run on the reset cell; "0" parses, so the recursion
                        // ends after one extra call.
                        MainGrid_Change(sender, e);
                    }

                    break;
                default:
                    break;
            }
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Holds components such as timer1 that the Dispose override disposes.
        /// </summary>
        private System.ComponentModel.IContainer components;
        public FarPoint.Win.Spread.FpSpread MainGrid;
        private FarPoint.Win.Spread.SheetView MainGrid_Sheet1;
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
        private System.Windows.Forms.Timer timer1;

        /// <summary>
        /// Disposes the container's components before the base form disposes its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and wires every event handler used above. Combo cell types limit the
        /// Hidden, ReadOnly and Password columns to a blank entry or their listed choices. The
        /// Resource and Description columns are locked, and the sheet is zoomed to 1.25.
        /// </summary>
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
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.MainGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MainGrid_Sheet1)).BeginInit();
            this.SuspendLayout();
            // 
            // MainGrid
            // 
            this.MainGrid.AccessibleDescription = "MainGrid, Sheet1, Row 0, Column 0, ";
            this.MainGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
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
            this.MainGrid.Change += new FarPoint.Win.Spread.ChangeEventHandler(this.MainGrid_Change);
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
            this.MainGrid_Sheet1.ColumnFooter.Columns.Default.VisualStyles = FarPoint.Win.VisualStyles.Auto;
            this.MainGrid_Sheet1.ColumnFooter.DefaultStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.MainGrid_Sheet1.ColumnFooter.DefaultStyle.Parent = "ColumnFooterEnhanced";
            this.MainGrid_Sheet1.ColumnFooter.Rows.Default.VisualStyles = FarPoint.Win.VisualStyles.Auto;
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
            this.MainGrid_Sheet1.ColumnHeader.Columns.Default.VisualStyles = FarPoint.Win.VisualStyles.Auto;
            this.MainGrid_Sheet1.ColumnHeader.DefaultStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.MainGrid_Sheet1.ColumnHeader.DefaultStyle.Parent = "ColumnHeaderEnhanced";
            this.MainGrid_Sheet1.ColumnHeader.Rows.Default.VisualStyles = FarPoint.Win.VisualStyles.Auto;
            this.MainGrid_Sheet1.Columns.Get(0).Label = "Resource";
            this.MainGrid_Sheet1.Columns.Get(0).Locked = true;
            this.MainGrid_Sheet1.Columns.Get(0).Width = 75F;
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
            this.MainGrid_Sheet1.RowHeader.Columns.Get(0).Width = 43F;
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
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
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
    }
}
