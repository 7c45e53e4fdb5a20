/*
 * Lists module registers in a grid, lets the user renumber them, checks the numbers and writes
 * them to an XML file. fMainForm must be assigned before the form loads, because Load and every
 * later step read its lists and paths. Load only prepares the grid and starts a timer; the first
 * tick does the loading through fMainForm and fills the grid. The Protect Mode checkbox switches
 * the grid between read-only and editable and gates the Resequence button. Edits and resequencing
 * set bModifiedFlag and enable Save. Save validates every row, then writes the XML file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using System.Xml;


using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using FarPoint.Win.Spread.Model;


namespace SlateNetworkVisibility
{
    public partial class fModBus : Form
    {
        /// <summary>
        /// Grid column positions. COL_Total resizes the sheet at load. COL_ObjectIndex holds each
        /// row's index into fMainForm.listModuleRegister, which ties a row back to its list entry
        /// after the grid is sorted.
        /// </summary>
        public const int COL_ObjectID = 0; 
        public const int COL_ObjectSize = 1; 
        public const int COL_ObjectType = 2;
        public const int COL_ObjectName = 3;
        public const int COL_ObjectResource = 4; 
        public const int COL_ObjectShortDescription = 5; 
        public const int COL_ObjectDescription = 6; 
        public const int COL_ObjectIndex = 7;
        public const int COL_Total = 8;

        public fMain fMainForm;

        /// <summary>
        /// Rows appended so far by ShowNetworkAccessObjects, which adds rows starting at this
        /// count; the save loops iterate up to it rather than up to RowCount.
        /// </summary>
        int iGridCellRows;

        /// <summary>
        /// Set by grid edits made while unprotected and by ResequenceRegisters; cleared only after
        /// a successful save. Close asks whether to save while it is set.
        /// </summary>
        bool bModifiedFlag;

        public fModBus()
        {
            InitializeComponent();
        }

        private void fModBus_Load(object sender, EventArgs e)
        {
            MainGrid.Sheets[0].ColumnCount = COL_Total;
            MainGrid.Sheets[0].RowCount = 0;
            iGridCellRows = 0;

            // The designer leaves this unchecked, so setting it raises CheckedChanged, which makes
            // the grid read-only and disables Resequence.
            checkBoxProtectData.Checked = true;

            // Both hidden columns still hold data; the save and resequence code read the index
            // column.
            MainGrid.Sheets[0].SetColumnVisible(COL_ObjectDescription, false);
            MainGrid.Sheets[0].SetColumnVisible(COL_ObjectIndex, false);

            MainGrid.TextTipPolicy = TextTipPolicy.Floating;
            MainGrid.TextTipDelay = 1000;

            this.Text = "SLATE Network Visibility Program - Modbus Configuration" + fMainForm.sVersion;
            txtDevice.Text = fMainForm.sStationName + ":" + fMainForm.sDeviceName;

            // Loading is deferred to the timer so that Load can return and the form can be shown
            // before the slow work starts.
            timer1.Interval = 100;
            timer1.Enabled = true;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Disabled first, so the tick runs only once.
            timer1.Enabled = false;
            fSplash.ShowSplashScreen();

            // These calls build dictSortModuleRegister and listModuleRegister, which
            // ShowNetworkAccessObjects reads; it must run after them.
            fMainForm.ReadModuleRegisterListXML();
            fMainForm.CreateRegisterDataTypeTable();
            fMainForm.LoadSlateNetworkVisibilityXML();
            fMainForm.LoadSlateNetworkVisibilityModbusXML();
            fMainForm.AssignRegisterNumbers();
            fMainForm.AssignObjectProperties();
            fMainForm.SortObjectList();

            ShowNetworkAccessObjects();

            fSplash.CloseForm();

            // Checked is already true, so setting it again raises no CheckedChanged; Resequence
            // therefore has to be disabled explicitly here.
            buttonResequence.Enabled = false;
            checkBoxProtectData.Checked = true;
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            // Answering No closes and discards the edits. Answering Yes keeps the form open if the
            // save fails, so the user can correct the highlighted row.
            if(bModifiedFlag)
            {
                if(MessageBox.Show("Do you want to save changes?", "Save Changes", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    if(!SaveSlateNetworkVisibilityModbusXML())
                    {
                        return;
                    }
                }
            }
            this.Close();
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            SaveSlateNetworkVisibilityModbusXML();
        }

        /// <summary>
        /// Appends one row per register in dictSortModuleRegister enumeration order. Each value
        /// indexes listModuleRegister, and entries whose sHidden is exactly "Hidden" are skipped.
        /// </summary>
        public void ShowNetworkAccessObjects()
        {
            int iObjectListIndex;
            int iObjectSize;

            foreach(KeyValuePair<string, int> pair in fMainForm.dictSortModuleRegister)
            {
                iObjectListIndex = pair.Value;

                if(fMainForm.listModuleRegister[iObjectListIndex].sHidden != "Hidden")
                {
                    MainGrid.Sheets[0].RowCount = iGridCellRows + 1;

                    MainGrid.Sheets[0].Cells[iGridCellRows, COL_ObjectID].Text = fMainForm.listModuleRegister[iObjectListIndex].iObjectID.ToString();

                    // The Modbus register count is the size halved and rounded up: size 1 shows "1
                    // (1)", 3 shows "3 (2)" and 4 shows "4 (2)". Save parses the number in
                    // parentheses back out, so this format must stay.
                    iObjectSize = Convert.ToInt32(fMainForm.listModuleRegister[iObjectListIndex].sSize);
                    MainGrid.Sheets[0].Cells[iGridCellRows, COL_ObjectSize].Text = fMainForm.listModuleRegister[iObjectListIndex].sSize + " (" + ((iObjectSize+1)/2).ToString() + ")";
                    MainGrid.Sheets[0].Cells[iGridCellRows, COL_ObjectType].Text = fMainForm.GetDataTypeName(fMainForm.listModuleRegister[iObjectListIndex].sDataType);

                    MainGrid.Sheets[0].Cells[iGridCellRows, COL_ObjectName].Text = fMainForm.listModuleRegister[iObjectListIndex].sObjectName;
                    MainGrid.Sheets[0].Cells[iGridCellRows, COL_ObjectResource].Text = fMainForm.listModuleRegister[iObjectListIndex].sObjectResource;
                    MainGrid.Sheets[0].Cells[iGridCellRows, COL_ObjectShortDescription].Text = fMainForm.listModuleRegister[iObjectListIndex].sDescription;
                    // The same description fills both the visible short column and the hidden full
                    // column.
                    MainGrid.Sheets[0].Cells[iGridCellRows, COL_ObjectDescription].Text = fMainForm.listModuleRegister[iObjectListIndex].sDescription;
                    MainGrid.Sheets[0].Cells[iGridCellRows, COL_ObjectIndex].Text = iObjectListIndex.ToString();

                    iGridCellRows++;
                }
            }

            // With no visible registers, there is nothing to resequence.
            if (iGridCellRows < 1)
            {
                buttonResequence.Enabled = false;
            }
        }

        private void MainGrid_SelectionChanged(object sender, FarPoint.Win.Spread.SelectionChangedEventArgs e)
        {

        }

        /// <summary>
        /// A header click toggles the sort. A column showing no indicator or a descending one sorts
        /// ascending; an ascending column sorts descending. The displayed row order is also the
        /// order that Save writes and that ResequenceRegisters numbers.
        /// </summary>
        private void MainGrid_CellClick(object sender, FarPoint.Win.Spread.CellClickEventArgs e)
        {
            if (e.ColumnHeader)
            {
                if(MainGrid.Sheets[0].GetColumnSortIndicator(e.Column) == SortIndicator.None ||
                    MainGrid.Sheets[0].GetColumnSortIndicator(e.Column) == SortIndicator.Descending)
                {
                    MainGrid.Sheets[0].SortRows(e.Column, true, true);
                }
                else
                {
                    MainGrid.Sheets[0].SortRows(e.Column, false, true);
                }

                // Indicators on the other columns are cleared, so the next click on any of them
                // starts with an ascending sort.
                for (int i = 0; i < COL_Total; i++)
                {
                    if (i != e.Column)
                    {
                        MainGrid.Sheets[0].SetColumnSortIndicator(i, SortIndicator.None);
                    }
                }
            }
        }

        private void MainGrid_CellDoubleClick(object sender, FarPoint.Win.Spread.CellClickEventArgs e)
        {
            // Protect Mode makes the grid read-only, so a double-click only explains how to enable
            // editing.
            if (checkBoxProtectData.Checked)
            {
                MessageBox.Show("Uncheck the 'Protect Mode' checkbox in the lower left corner of the window to change value.");
            }
        }

        /// <summary>
        /// Each drop-down swaps the combo editor's list for a new light-yellow ListBox. The cast
        /// assumes the editing control is an FpCombo.
        /// </summary>
        private void MainGrid_ComboDropDown(object sender, FarPoint.Win.Spread.EditorNotifyEventArgs e)
        {
            FarPoint.Win.FpCombo combo = (FarPoint.Win.FpCombo)e.EditingControl;
            ListBox listbox = new ListBox();
            listbox.BackColor = System.Drawing.Color.LightYellow;
            combo.ListControl = listbox;
        }

        private void MainGrid_TextTipFetch(object sender, FarPoint.Win.Spread.TextTipFetchEventArgs e)
        {

        }

        private void checkBoxProtectData_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxProtectData.Checked)
            {
                MainGrid.Sheets[0].OperationMode = OperationMode.ReadOnly;
                buttonResequence.Enabled = false;
            }
            else
            {
                MainGrid.Sheets[0].OperationMode = OperationMode.Normal;
                buttonResequence.Enabled = true;
            }
        }

        /// <summary>
        /// Returns true without writing a file when the grid is empty. Otherwise it runs three
        /// checks in order: numbers parse, no duplicates, no overlaps. The first failing check
        /// shows a message, selects a row and returns false; true means the file was written.
        /// </summary>
        public bool SaveSlateNetworkVisibilityModbusXML()
        {
            if(MainGrid.Sheets[0].RowCount == 0)
            {
                return true;
            }

            try
            {
                bool bError = false;
                int iPropertyRow;
                
                // Every row is checked before reporting. With several bad rows, the active row
                // ends on the last of them.
                for(iPropertyRow = 0; iPropertyRow < iGridCellRows; iPropertyRow++)
	            {
                    string sRegisterValue = MainGrid.Sheets[0].Cells[iPropertyRow, COL_ObjectID].Text;
                    try
                    {
                        Convert.ToInt32(sRegisterValue);
                    }
                    catch
                    {
                        MainGrid.Sheets[0].ActiveRowIndex = iPropertyRow;
                        bError = true;
                    }
                }
                if(bError)
                {
                    MessageBox.Show("Error: Modbus Register is not a valid number.");
                    return false;
                }

                // check for duplicate Register numbers
                Dictionary<string, string> dictCheckOverlap = new Dictionary<string, string>();
                // Duplicates are compared as cell text. The first repeated row is selected, but
                // the message names the last repeated register. "010" and "10" are not matched
                // here; the overlap pass below catches them as integers.
                bool bDuplicateValue = false;
                int iDuplicateRow = -1;
                string sDuplicateRegister = "";

                for(iPropertyRow = 0; iPropertyRow < iGridCellRows; iPropertyRow++)
	            {
                    if(dictCheckOverlap.ContainsKey(MainGrid.Sheets[0].Cells[iPropertyRow, COL_ObjectID].Text))
                    {
                        bDuplicateValue = true;
                        if(iDuplicateRow == -1)
                        {
                            iDuplicateRow = iPropertyRow;
                        }
                        sDuplicateRegister = MainGrid.Sheets[0].Cells[iPropertyRow, COL_ObjectID].Text;
                            }
                    else
                    {
                        dictCheckOverlap.Add(MainGrid.Sheets[0].Cells[iPropertyRow, COL_ObjectID].Text, iPropertyRow.ToString());
                    }
                }
                if(bDuplicateValue)
                {
                    MessageBox.Show("Error: Multiple Modbus Registers have the same Modbus Register Number.  All registers should use unique numbers. Check register - " + sDuplicateRegister);
                    if(iDuplicateRow != -1)
                    {
                        MainGrid.Sheets[0].ActiveRowIndex = iDuplicateRow;
                    }
                    return false;
                }
                // The dictionary is reused for the overlap pass, keyed by integer register
                // numbers.
                dictCheckOverlap.Clear();


                // check for register number overlaps due to multiple registers and larger data type sizes
                bool bOverlapValue = false;
                // Each row claims the registers from its number to its number plus its count minus
                // one. A row at 100 with size 4 claims 100 and 101, so a row numbered 101 overlaps
                // it. The earliest clashing row is selected.
                int iOverlapRow = -1;
                string sOverlapRegister = "";

                for(iPropertyRow = 0; iPropertyRow < iGridCellRows; iPropertyRow++)
	            {
                    string sRegisterValue = MainGrid.Sheets[0].Cells[iPropertyRow, COL_ObjectID].Text;
                    string sDataSize = MainGrid.Sheets[0].Cells[iPropertyRow, COL_ObjectSize].Text;
                    int iRegisterValue = Convert.ToInt32(sRegisterValue);
                    // "3 (2)" splits on '(' to "3 " and "2)", then on ')' to "2". Size text
                    // without '(' throws IndexOutOfRangeException here, which is reported by the
                    // outer catch.
                    string[] sSize = sDataSize.Split('(');
                    string[] sRegisters = sSize[1].Split(')');
                    string sRegisterCount = sRegisters[0];
                    int iRegisterCount = Convert.ToInt32(sRegisterCount);

                    for(int j = 0; j < iRegisterCount; j++)
                    {
                        int iCheck = iRegisterValue + j;

                        if(dictCheckOverlap.ContainsKey(iCheck.ToString()))
                        {
                            bOverlapValue = true;
                            if(iOverlapRow == -1)
                            {
                                iOverlapRow = iPropertyRow;
                            }
                            sOverlapRegister = MainGrid.Sheets[0].Cells[iPropertyRow, COL_ObjectID].Text;
                            
                        }
                        else
                        {
                            dictCheckOverlap.Add(iCheck.ToString(), iPropertyRow.ToString());
                        }
                    }
                }
                if(bOverlapValue)
                {
                    MessageBox.Show("Error: At least two Modbus Registers are overlapping because of register size.  Check register - " + sOverlapRegister);
                    if(iOverlapRow != -1)
                    {
                        MainGrid.Sheets[0].ActiveRowIndex = iOverlapRow;
                    }
                    return false;
                }

                // The root element is doc. It holds a version element with the two tool versions,
                // followed by one modbus_register element per grid row in the current display
                // order.
                XmlDocument docRegistry = new XmlDocument();
                XmlNode docNode = docRegistry.CreateElement("doc");
                docRegistry.AppendChild(docNode);

                XmlNode versionNode = docRegistry.CreateNode(XmlNodeType.Element, "version", null);
                XmlNode axtoolVersionNode = docRegistry.CreateNode(XmlNodeType.Element, "axtool_version", null);
                axtoolVersionNode.InnerText = fMainForm.sAXToolVersion;
                XmlNode visibilityToolVersionNode = docRegistry.CreateNode(XmlNodeType.Element, "visibility_tool_version", null);
                visibilityToolVersionNode.InnerText = fMain.sNetworkVisibilityToolVersion;

                versionNode.AppendChild(axtoolVersionNode);
                versionNode.AppendChild(visibilityToolVersionNode);
                docNode.AppendChild(versionNode);
                
                for (iPropertyRow = 0; iPropertyRow < iGridCellRows; iPropertyRow++)
                {
                    // Create an XML node for this property.
                    int iObjectListIndex = Convert.ToInt32(MainGrid.Sheets[0].Cells[iPropertyRow, COL_ObjectIndex].Text);
                    // The register number, name and resource come from the grid cells, which the
                    // user may have edited. The original name and the module fields come from the
                    // list entry that the hidden index column points to.
                    XmlNode parameterNode = docRegistry.CreateNode(XmlNodeType.Element, "modbus_register", null);
                    XmlNode registerNode = docRegistry.CreateNode(XmlNodeType.Element, "number", null);
                    registerNode.InnerText = MainGrid.Sheets[0].Cells[iPropertyRow, COL_ObjectID].Text;

                    XmlNode objectNode = docRegistry.CreateNode(XmlNodeType.Element, "name", null);
                    objectNode.InnerText = MainGrid.Sheets[0].Cells[iPropertyRow, COL_ObjectName].Text;
                    XmlNode originalNameNode = docRegistry.CreateNode(XmlNodeType.Element, "original_name", null);
                    originalNameNode.InnerText = fMainForm.listModuleRegister[iObjectListIndex].sName;

                    // Module UUID
                    XmlNode moduleUUIDNode = docRegistry.CreateNode(XmlNodeType.Element, "moduleUUID", null);
                    moduleUUIDNode.InnerText = fMainForm.listModuleRegister[iObjectListIndex].sModuleUUID;
                    XmlNode moduleNumberNode = docRegistry.CreateNode(XmlNodeType.Element, "module_number", null);
                    moduleNumberNode.InnerText = fMainForm.listModuleRegister[iObjectListIndex].iModuleNumber.ToString();
                    XmlNode register_numberNode = docRegistry.CreateNode(XmlNodeType.Element, "register_number", null);
                    register_numberNode.InnerText = fMainForm.listModuleRegister[iObjectListIndex].iRegisterNumber.ToString();

                    // sResource
                    XmlNode sResourceNode = docRegistry.CreateNode(XmlNodeType.Element, "resource", null);
                    sResourceNode.InnerText = MainGrid.Sheets[0].Cells[iPropertyRow, COL_ObjectResource].Text;

                    parameterNode.AppendChild(registerNode);
                    parameterNode.AppendChild(objectNode);
                    parameterNode.AppendChild(originalNameNode);
                    parameterNode.AppendChild(moduleUUIDNode);
                    parameterNode.AppendChild(moduleNumberNode);
                    parameterNode.AppendChild(register_numberNode);
                    parameterNode.AppendChild(sResourceNode);
                    docNode.AppendChild(parameterNode);
                }
                // Save to file
                docRegistry.Save(fMainForm.sDevicePath + fMainForm.sNetworkVisibilityModbusDocName);
                // The path is a plain concatenation of sDevicePath and the document name, with no
                // separator added. The modified state is cleared only after the write succeeds.
                bModifiedFlag = false;
                buttonSave.Enabled = false;
            }
            catch (Exception ex)
            {
                // Any parse or write failure lands here and leaves bModifiedFlag set, so Close
                // still prompts.
                MessageBox.Show("SaveSlateNetworkVisibilityModbusXML XML Error : " + ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Opens the resequence dialog modally and passes it both this form and the main form.
        /// </summary>
        private void buttonResequence_Click(object sender, EventArgs e)
        {
            fModbusResequence fModbusReseq = new fModbusResequence();

            fModbusReseq.fMainForm = fMainForm;
            fModbusReseq.fModbusForm = this;
            fModbusReseq.StartPosition = FormStartPosition.CenterParent;
            fModbusReseq.ShowDialog();
        }

        /// <summary>
        /// iFirstRow is 1-based. Rows from there to the end, in current display order, get
        /// consecutive numbers that advance by each register's count. For example, a start of 100
        /// with sizes 2, 4 and 1 (counts 1, 2 and 1) gives 100, 101 and 103.
        /// </summary>
        public void ResequenceRegisters(int iStartingRegister, int iFirstRow)
        {
            int iOutputRegister = iStartingRegister;

            for(int iCurrentRow = iFirstRow-1; iCurrentRow < MainGrid.Sheets[0].RowCount; iCurrentRow++)
            {
                int iObjectListIndex = Convert.ToInt32(MainGrid.Sheets[0].Cells[iCurrentRow, COL_ObjectIndex].Text);
                // The count is recomputed from the list entry's size, not parsed from the grid's
                // size text.
                int iObjectSize = Convert.ToInt32(fMainForm.listModuleRegister[iObjectListIndex].sSize);
                iObjectSize = (iObjectSize + 1) / 2;

                MainGrid.Sheets[0].Cells[iCurrentRow, COL_ObjectID].Text = iOutputRegister.ToString();
                iOutputRegister += iObjectSize;
            }

            bModifiedFlag = true;
            buttonSave.Enabled = true;
        }

        private void MainGrid_EditChange(object sender, FarPoint.Win.Spread.EditorNotifyEventArgs e)
        {
            // In Protect Mode the grid is read-only, so only unprotected edits mark the data as
            // changed.
            if(!checkBoxProtectData.Checked)
            {
                bModifiedFlag = true;
                buttonSave.Enabled = true;
            }
        }
    }
}
