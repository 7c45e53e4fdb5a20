/*
 * Shows one device's module registers in a spreadsheet grid where the user sets each register's
 * hidden, read-only and password levels, then writes them to an XML file. The owner fMain form
 * must be assigned to fMainForm before the form loads; Load sets up the grid and starts a one-shot
 * timer, and the tick runs fMainForm's load chain before filling the grid from its sorted register
 * list. Each row keeps its list index in a hidden column, so saving still works after the user
 * re-sorts rows. The protect and multiple-select checkboxes switch the grid's operation mode and
 * exclude each other, and edits while unprotected set a modified flag that Save and Close read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace SlateNetworkVisibility
{
    public partial class fVisibility : Form
    {

        public fVisibility()
        {
            InitializeComponent();

        }

        /// <summary>
        /// Grid column indexes; 0 to 8 match the designer's column labels, and 9 is an extra hidden
        /// column that Load adds by setting the count to COL_Total.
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
        /// <summary>
        /// Holds the row's index into fMainForm.listModuleRegister as text, linking each row to its
        /// list entry however rows are sorted.
        /// </summary>
        public const int COL_ObjectIndex = 9;
        public const int COL_Total = 10;

        /// <summary>
        /// Shared owner that supplies the register list, sort order, version strings and file path;
        /// accessing it while null throws in Load.
        /// </summary>
        public fMain fMainForm;

        /// <summary>
        /// Number of rows filled by ShowNetworkAccessObjects; every bulk loop and the save loop run
        /// over this count, not over RowCount.
        /// </summary>
        int iGridCellRows;
        /// <summary>
        /// Set by grid and bulk-button actions while protect mode is off, and cleared only by a
        /// successful save; Close prompts to save only when it is set.
        /// </summary>
        bool bModifiedFlag;

        private void fVisibility_Load(object sender, EventArgs e)
        {
            MainGrid.Sheets[0].ColumnCount = COL_Total;
            MainGrid.Sheets[0].RowCount = 0;
            iGridCellRows = 0;

            // Setting this to true raises checkBoxProtectData_CheckedChanged, which puts the grid
            // in ReadOnly mode before any data arrives.
            checkBoxProtectData.Checked = true;

            this.buttonHiddenByDefault.Enabled = false;
            this.buttonHideAll.Enabled = false;
            this.buttonUnhideAll.Enabled = false;
            // Setting and Description stay loaded but hidden; Description feeds the text tips and
            // COL_ObjectIndex feeds save and the default-hidden button.
            this.MainGrid.Sheets[0].SetColumnVisible(COL_ObjectSetting, false);
            this.MainGrid.Sheets[0].SetColumnVisible(COL_ObjectDescription, false);
            this.MainGrid.Sheets[0].SetColumnVisible(COL_ObjectIndex, false);

            MainGrid.TextTipPolicy = FarPoint.Win.Spread.TextTipPolicy.Floating;
            MainGrid.TextTipDelay = 1000;

            // Reads fMainForm, so the caller must set it before the form is shown.
            this.Text = "SLATE Network Visibility Program - BACnet Configuration" + fMainForm.sVersion;
            txtDevice.Text = fMainForm.sStationName+":"+fMainForm.sDeviceName;

            // The 100 ms timer defers the slow loading until the form has been displayed.
            timer1.Interval = 100;
            timer1.Enabled = true;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Disabling the timer first makes the tick run the load exactly once.
            timer1.Enabled = false;
            fSplash.ShowSplashScreen();

            // The calls run in this order; ShowNetworkAccessObjects then reads the list and sort
            // dictionary these calls leave behind.
            fMainForm.ReadModuleRegisterListXML();
            fMainForm.CreateRegisterDataTypeTable();
            fMainForm.AssignObjectIDs();
            fMainForm.AssignObjectProperties();
            fMainForm.LoadSlateNetworkVisibilityXML();
            fMainForm.SortObjectList();

            ShowNetworkAccessObjects();

            fSplash.CloseForm();
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {

            // Without changes the form closes at once; choosing No discards the edits.
            if (bModifiedFlag)
            {
                if (MessageBox.Show("Do you want to save changes?", "Save Changes",
                                    MessageBoxButtons.YesNo) == DialogResult.Yes)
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
            // The dialog gets this form through fVisibilityForm and is disposed once it closes.
            fMultiSelectVisibility fVisibilitySelectDialog = new fMultiSelectVisibility();
            fVisibilitySelectDialog.fVisibilityForm = this;
            fVisibilitySelectDialog.StartPosition = FormStartPosition.CenterParent;
            fVisibilitySelectDialog.ShowDialog();
            fVisibilitySelectDialog.Dispose();
        }

        

        /// <summary>
        /// Clears the grid and adds one row per entry of dictSortModuleRegister, in that
        /// dictionary's enumeration order; each pair's value is the index into listModuleRegister.
        /// For example a pair with value 7 fills the next row from list entry 7 and writes "7" into
        /// the hidden index column.
        /// </summary>
        public void ShowNetworkAccessObjects()
        {
            MainGrid.Sheets[0].RowCount = 0;
            iGridCellRows = 0;

            int i;
            #region New Sorting
            foreach (KeyValuePair<string, int> pair in fMainForm.dictSortModuleRegister)
            {
                i = pair.Value;
                // Rows grow one at a time, so the row count equals the number of dictionary
                // entries when the loop ends.
                MainGrid.Sheets[0].RowCount = iGridCellRows + 1;
                MainGrid.Sheets[0].Cells[iGridCellRows, COL_ObjectResource].Text = fMainForm.listModuleRegister[i].sObjectResource;

                MainGrid.Sheets[0].Cells[iGridCellRows, COL_ObjectShortDescription].Text = fMainForm.listModuleRegister[i].sName;
                // A stored value of "none" shows as an empty cell, the blank choice in the
                // column's combo box; any other value is shown as stored.
                if (fMainForm.listModuleRegister[i].sHidden == "none") { MainGrid.Sheets[0].Cells[iGridCellRows, COL_ObjectHidden].Text = ""; }
                else {
                    MainGrid.Sheets[0].Cells[iGridCellRows, COL_ObjectHidden].Text = fMainForm.listModuleRegister[i].sHidden;
                }
                if (fMainForm.listModuleRegister[i].sReadOnly == "none") { MainGrid.Sheets[0].Cells[iGridCellRows, COL_ObjectReadOnly].Text = ""; }

                else
                {
                    MainGrid.Sheets[0].Cells[iGridCellRows, COL_ObjectReadOnly].Text = fMainForm.listModuleRegister[i].sReadOnly;
                }
                if (fMainForm.listModuleRegister[i].sPassword == "none") { MainGrid.Sheets[0].Cells[iGridCellRows, COL_ObjectPassword].Text = ""; }

                else
                {
                    MainGrid.Sheets[0].Cells[iGridCellRows, COL_ObjectPassword].Text = fMainForm.listModuleRegister[i].sPassword;
                }
                MainGrid.Sheets[0].Cells[iGridCellRows, COL_ObjectRangeMin].Text = fMainForm.listModuleRegister[i].sRangeMin;

                MainGrid.Sheets[0].Cells[iGridCellRows, COL_ObjectSetting].Text = fMainForm.listModuleRegister[i].sSetting;

                MainGrid.Sheets[0].Cells[iGridCellRows, COL_ObjectRangeMax].Text = fMainForm.listModuleRegister[i].sRangeMax;
                
                MainGrid.Sheets[0].Cells[iGridCellRows, COL_ObjectDescription].Text = fMainForm.listModuleRegister[i].sDescription;

                // Written last, after the visible cells; the buttons and save parse this text back
                // with Convert.ToInt32.
                MainGrid.Sheets[0].Cells[iGridCellRows, COL_ObjectIndex].Text = i.ToString();

                iGridCellRows++;
            }
            #endregion
        }

        private void MainGrid_SelectionChanged(object sender, FarPoint.Win.Spread.SelectionChangedEventArgs e)
        {
            // In multiple-select mode the Multi Selection button appears only while the sheet has
            // at least one selection.
            if (checkBoxMultipleSelect.Checked)
            {
                if (this.MainGrid.Sheets[0].GetSelections().Length > 0)
                {
                    this.buttonMultiSelect.Visible = true;
                }
                else
                {
                    this.buttonMultiSelect.Visible = false;
                }
            }
            // Any selection change while unprotected counts as a change, even without an edit.
            if (!checkBoxProtectData.Checked)
            {
                bModifiedFlag = true;
                buttonSave.Enabled = true;
            }
        }

        private void MainGrid_CellClick(object sender, FarPoint.Win.Spread.CellClickEventArgs e)
        {
            // Header clicks alternate the sort: no indicator or descending sorts ascending,
            // ascending sorts descending; the indicator SortRows shows is what the next click
            // reads.
            if (e.ColumnHeader)
            {
                if (MainGrid.Sheets[0].GetColumnSortIndicator(e.Column) == FarPoint.Win.Spread.Model.SortIndicator.None ||
                    MainGrid.Sheets[0].GetColumnSortIndicator(e.Column) == FarPoint.Win.Spread.Model.SortIndicator.Descending)
                {
                    MainGrid.Sheets[0].SortRows(e.Column, true, true);
                }
                else
                {
                    MainGrid.Sheets[0].SortRows(e.Column, false, true);
                }
            }
            // Any cell or header click while unprotected marks the data modified.
            if (!checkBoxProtectData.Checked)
            {
                bModifiedFlag = true;
                buttonSave.Enabled = true;
            }
        }

        private void MainGrid_ComboDropDown(object sender, FarPoint.Win.Spread.EditorNotifyEventArgs e)
        {
            // Each time a combo cell drops down, its list is replaced with a new light yellow
            // ListBox.
            FarPoint.Win.FpCombo Combo1 = (FarPoint.Win.FpCombo)e.EditingControl;
            ListBox ListBox1 = new ListBox();
            ListBox1.BackColor = Color.LightYellow;
            Combo1.ListControl = ListBox1;
        }


        private void MainGrid_TextTipFetch(object sender, FarPoint.Win.Spread.TextTipFetchEventArgs e)
        {
            // Tips appear only over the Resource, short description and Hidden columns, and never
            // over header or footer cells.
            if (e.Column > COL_ObjectHidden) { return; }

            if (e.ColumnFooter || e.ColumnHeader) { return; }

            // The tip text comes from the hidden Description column of the same row.
            e.TipText = MainGrid.Sheets[0].Cells[e.Row, COL_ObjectDescription].Text;

            if (e.TipText.Length == 0) { e.TipText = "No description available for this configuration item."; }

            e.ShowTip = true;
            e.TipWidth = 200;
            e.WrapText = true;

        }

        private void checkBoxProtectData_CheckedChanged(object sender, EventArgs e)
        {
            if (this.checkBoxProtectData.Checked)
            {
                // ReadOnly mode blocks editing in the grid; the bulk buttons are disabled as well.
                MainGrid.Sheets[0].OperationMode = FarPoint.Win.Spread.OperationMode.ReadOnly;
                // Protect mode and multiple select exclude each other. Unchecking here re-enters
                // checkBoxMultipleSelect_CheckedChanged, which then leaves ReadOnly in place.
                this.checkBoxMultipleSelect.Checked = false;
                this.buttonMultiSelect.Visible = false;
                this.buttonHiddenByDefault.Enabled = false;
                this.buttonHideAll.Enabled = false;
                this.buttonUnhideAll.Enabled = false;
            }
            else
            {
                // With protection off the mode depends on the other checkbox: ExtendedSelect for
                // multiple select, otherwise Normal with the Multi Selection button hidden.
                if (checkBoxMultipleSelect.Checked)
                {
                    MainGrid.Sheets[0].OperationMode = FarPoint.Win.Spread.OperationMode.ExtendedSelect;
                }
                else
                {
                    MainGrid.Sheets[0].OperationMode = FarPoint.Win.Spread.OperationMode.Normal;
                    this.buttonMultiSelect.Visible = false;
                }
                this.buttonHiddenByDefault.Enabled = true;
                this.buttonHideAll.Enabled = true;
                this.buttonUnhideAll.Enabled = true;
            }
        }

        private void checkBoxMultipleSelect_CheckedChanged(object sender, EventArgs e)
        {
            if (this.checkBoxMultipleSelect.Checked)
            {
                MainGrid.Sheets[0].OperationMode = FarPoint.Win.Spread.OperationMode.ExtendedSelect;
                // Clearing protect re-enters checkBoxProtectData_CheckedChanged, which sees
                // multiple select checked, keeps ExtendedSelect and enables the bulk buttons.
                this.checkBoxProtectData.Checked = false;
                this.buttonMultiSelect.Visible = true;
            }
            else
            {
                this.buttonMultiSelect.Visible = false;
                // Leaving multiple select falls back to Normal or ReadOnly according to the
                // protect checkbox.
                if (!checkBoxProtectData.Checked)
                {
                    MainGrid.Sheets[0].OperationMode = FarPoint.Win.Spread.OperationMode.Normal;
                }
                else
                {
                    MainGrid.Sheets[0].OperationMode = FarPoint.Win.Spread.OperationMode.ReadOnly;
                }
            }
        }

        private void buttonHideAll_Click(object sender, EventArgs e)
        {
            // Sets every filled row's Hidden cell to "Hidden" regardless of its previous value.
            for (int i = 0; i < iGridCellRows; i++){MainGrid.Sheets[0].Cells[i, COL_ObjectHidden].Text = "Hidden";}
            if (!checkBoxProtectData.Checked)
            {
                bModifiedFlag = true;
                buttonSave.Enabled = true;
            }
        }

        private void buttonUnhideAll_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < iGridCellRows; i++) { MainGrid.Sheets[0].Cells[i, COL_ObjectHidden].Text = ""; }
            if (!checkBoxProtectData.Checked)
            {
                bModifiedFlag = true;
                buttonSave.Enabled = true;
            }
        }

        private void buttonHiddenByDefault_Click(object sender, EventArgs e)
        {
            // Marks a row hidden only when its list entry has sVisibilityFlags of "1"; rows
            // without that flag keep their current Hidden value rather than being cleared.
            for (int i = 0; i < iGridCellRows; i++)
            {
                // The list index comes from the hidden column, so the lookup matches the row even
                // after the grid has been sorted.
                int index = Convert.ToInt32(this.MainGrid.Sheets[0].Cells[i, COL_ObjectIndex].Text);
                if(fMainForm.listModuleRegister[index].sVisibilityFlags == "1")
                {
                    MainGrid.Sheets[0].Cells[i, COL_ObjectHidden].Text = "Hidden";
                }
            }
            if (!checkBoxProtectData.Checked)
            {
                bModifiedFlag = true;
                buttonSave.Enabled = true;
            }
        }




        /// <summary>
        /// Builds a new XML document with a root element "doc", a "version" element holding the two
        /// tool versions, and one register_visibility element per grid row in the grid's current
        /// order. Name, module UUID, module number and register number come from the list entry;
        /// resource, hidden, readonly, password, range and setting come from the grid cells.
        /// </summary>
        public void SaveSlateNetworkVisibilityXML()
        {
            // With no rows nothing is written and the modified flag stays as it was.
            if (MainGrid.Sheets[0].RowCount == 0) { return; }

            try
            {
                XmlDocument doc = new XmlDocument();
                XmlNode docNode = doc.CreateElement("doc");
                doc.AppendChild(docNode);

                XmlNode versionNode = doc.CreateNode(XmlNodeType.Element, "version", null);
                XmlNode axtoolVersionNode = doc.CreateNode(XmlNodeType.Element, "axtool_version", null);
                axtoolVersionNode.InnerText = fMainForm.sAXToolVersion;
                XmlNode visibilityToolVersionNode = doc.CreateNode(XmlNodeType.Element, "visibility_tool_version", null);
                // The AX tool version is read from the fMainForm instance, while this version is
                // read from the fMain type itself.
                visibilityToolVersionNode.InnerText = fMain.sNetworkVisibilityToolVersion;
                versionNode.AppendChild(axtoolVersionNode);
                versionNode.AppendChild(visibilityToolVersionNode);
                docNode.AppendChild(versionNode);

                for (int iRow = 0; iRow < iGridCellRows; iRow++)
                {
                    int index = Convert.ToInt32(this.MainGrid.Sheets[0].Cells[iRow, COL_ObjectIndex].Text);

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
                    resourceNode.InnerText = this.MainGrid.Sheets[0].Cells[iRow, COL_ObjectResource].Text;
                    XmlNode hiddenNode = doc.CreateNode(XmlNodeType.Element, "hidden", null);
                    // Cells are written as displayed, so a blank Hidden, ReadOnly or Password cell
                    // is saved as empty text, not as "none".
                    hiddenNode.InnerText = this.MainGrid.Sheets[0].Cells[iRow, COL_ObjectHidden].Text;
                    XmlNode readOnlyNode = doc.CreateNode(XmlNodeType.Element, "readonly", null);
                    readOnlyNode.InnerText = this.MainGrid.Sheets[0].Cells[iRow, COL_ObjectReadOnly].Text;
                    XmlNode passwordNode = doc.CreateNode(XmlNodeType.Element, "password", null);
                    passwordNode.InnerText = this.MainGrid.Sheets[0].Cells[iRow, COL_ObjectPassword].Text;
                    XmlNode rangeMinNode = doc.CreateNode(XmlNodeType.Element, "rangemin", null);
                    rangeMinNode.InnerText = this.MainGrid.Sheets[0].Cells[iRow, COL_ObjectRangeMin].Text;
                    XmlNode settingNode = doc.CreateNode(XmlNodeType.Element, "setting", null);
                    settingNode.InnerText = this.MainGrid.Sheets[0].Cells[iRow, COL_ObjectSetting].Text;
                    XmlNode rangeMaxNode = doc.CreateNode(XmlNodeType.Element, "rangemax", null);
                    rangeMaxNode.InnerText = this.MainGrid.Sheets[0].Cells[iRow, COL_ObjectRangeMax].Text;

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

                    docNode.AppendChild(registerNode);
                }
                // The path is a plain concatenation, so sDevicePath must already end with a
                // directory separator.
                doc.Save(fMainForm.sDevicePath + fMainForm.sNetworkVisibilityDocName);
                // Flag and button are reset only after the file has been written; if anything
                // above throws, the catch keeps them set so Close will still offer to save.
                fMainForm.bNetworkVisibilityDocExists = true;
                bModifiedFlag = false;
                buttonSave.Enabled = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show("SaveSlateNetworkAccessXML XML Error : " + ex.Message);
            }
        }
    }
}
