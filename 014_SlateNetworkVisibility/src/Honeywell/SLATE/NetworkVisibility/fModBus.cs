/*
 * Shows the current device's Modbus register numbers in a grid, lets the user change or resequence
 * them, and writes them to an XML file in the device folder. Load starts a one-shot timer. Its
 * tick has fMainForm read and prepare its register lists, then fills the grid with the registers
 * that are not hidden, in fMainForm's sorted order. Each row stores the register's position in
 * fMainForm.listModuleRegister in a hidden column, so rows can be re-sorted and still be mapped
 * back. Edits and resequencing set a modified flag that enables Save, and saving checks the
 * numbers for format, duplicates and overlaps before writing.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;

using System.Xml;

using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;

namespace Honeywell.SLATE.NetworkVisibility
{
    public partial class fModBus : System.Windows.Forms.Form
    {
        /// <summary>
        /// Must be assigned before the form is shown, because Load and the timer tick read it
        /// without a null check.
        /// </summary>
        public fMain fMainForm;
        /// <summary>
        /// Grid column indexes. Columns 5 and 6 both get the register description, and Load hides
        /// columns 6 and 7.
        /// </summary>
        public const int COL_ObjectID = 0;
        public const int COL_ObjectSize = 1;
        public const int COL_ObjectType = 2;
        public const int COL_ObjectName = 3;
        public const int COL_ObjectResource = 4;
        public const int COL_ObjectShortDescription = 5;
        public const int COL_ObjectDescription = 6;
        public const int COL_ObjectIndex = 7;
        /// <summary>
        /// Load sets the sheet's column count to this value, which drops the 497 columns set in the
        /// designer to 8.
        /// </summary>
        public const int COL_Total = 8;
        /// <summary>
        /// Number of rows filled by ShowNetworkAccessObjects. The save checks loop up to this count
        /// rather than the sheet's RowCount.
        /// </summary>
        private int iGridCellRows = 0;
        /// <summary>
        /// Set by grid edits in unprotected mode and by a successful resequence. Cleared only by a
        /// successful save, and read by Close to decide whether to prompt.
        /// </summary>
        private bool bModifiedFlag = false;

        public fModBus()
        {
            InitializeComponent();
        }

        private void fModBus_Load(object sender, EventArgs e)
        {
            MainGrid.Sheets[0].ColumnCount = COL_Total;
            MainGrid.Sheets[0].RowCount = 0;
            iGridCellRows = 0;
            // Checking the box runs checkBoxProtectData_CheckedChanged, which makes the sheet
            // read-only before any data arrives.
            checkBoxProtectData.Checked = true;
            MainGrid.Sheets[0].SetColumnVisible(COL_ObjectDescription, false);
            MainGrid.Sheets[0].SetColumnVisible(COL_ObjectIndex, false);

            MainGrid.TextTipPolicy = FarPoint.Win.Spread.TextTipPolicy.Floating;
            MainGrid.TextTipDelay = 1000;

            // Appends fMainForm.sVersion directly after the title with no separator.
            this.Text = "SLATE Network Visibility Program - Modbus Configuration" + fMainForm.sVersion;
            txtDevice.Text = fMainForm.sStationName + ":" + fMainForm.sDeviceName;

            // The heavy loading happens on the first tick, after Load has returned, rather than
            // inside Load itself.
            timer1.Interval = 100;
            timer1.Enabled = true;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // The timer is disabled first so the load sequence runs only once.
            timer1.Enabled = false;
            fSplash.ShowSplashScreen();
            // These calls run in a fixed order: read the register list and build the data-type
            // table, load both XML files, assign Modbus numbers and properties, then sort. The
            // grid fill then walks the sorted dictionary that the last call produces.
            fMainForm.ReadModuleRegisterListXML();
            fMainForm.CreateRegisterDataTypeTable();
            fMainForm.LoadSlateNetworkVisibilityXML();
            fMainForm.LoadSlateNetworkVisibilityModbusXML();
            fMainForm.AssignModbusRegisterNumbers();
            fMainForm.AssignObjectProperties();
            fMainForm.SortObjectList();
            ShowNetworkAccessObjects();
            fSplash.CloseForm();
            // Resequence stays disabled until Protect Mode is unchecked. Re-checking the box keeps
            // the sheet read-only after loading.
            buttonResequence.Enabled = false;
            checkBoxProtectData.Checked = true;
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            // Prompts only when there are unsaved edits. A save that fails validation or writing
            // keeps the form open.
            if (bModifiedFlag == true)
            {
                DialogResult dlgResult = MessageBox.Show("Do you want to save changes?", "Save Changes", MessageBoxButtons.YesNo);
                if (dlgResult == DialogResult.Yes)
                {
                    if (SaveSlateNetworkVisibilityModbusXML() == false)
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
        /// Appends one row per register whose sHidden is not "Hidden", starting at the current
        /// iGridCellRows. It is meant to run once on a cleared sheet, so calling it again would add
        /// the rows a second time.
        /// </summary>
        public void ShowNetworkAccessObjects()
        {
            foreach (KeyValuePair<string, int> kvModuleRegister in fMainForm.dictSortModuleRegister)
            {
                int iModuleRegister = kvModuleRegister.Value;

                if (fMainForm.listModuleRegister[iModuleRegister].sHidden != "Hidden")
                {
                    // The row count grows one row at a time, so after the loop RowCount equals
                    // iGridCellRows.
                    MainGrid.Sheets[0].RowCount = (iGridCellRows + 1);
                    MainGrid.Sheets[0].Cells[iGridCellRows, COL_ObjectID].Text = fMainForm.listModuleRegister[iModuleRegister].iObjectID.ToString();
                    // Throws if sSize is not an integer. Nothing here catches that, so it would
                    // escape the timer tick.
                    int iObjectSize = Convert.ToInt32(fMainForm.listModuleRegister[iModuleRegister].sSize);
                    // Shows the raw size followed by the register count rounded up to pairs. For
                    // example, sSize "3" gives (3+1)/2 = 2 and displays "3 (2)", and "4" displays
                    // "4 (2)". The overlap check later parses the number inside the parentheses.
                    MainGrid.Sheets[0].Cells[iGridCellRows, COL_ObjectSize].Text = fMainForm.listModuleRegister[iModuleRegister].sSize + " (" + ((iObjectSize+1)/2) + ")";
                    MainGrid.Sheets[0].Cells[iGridCellRows, COL_ObjectType].Text = fMainForm.GetDataTypeName(fMainForm.listModuleRegister[iModuleRegister].sDataType);
                    MainGrid.Sheets[0].Cells[iGridCellRows, COL_ObjectName].Text = fMainForm.listModuleRegister[iModuleRegister].sObjectName;
                    MainGrid.Sheets[0].Cells[iGridCellRows, COL_ObjectResource].Text = fMainForm.listModuleRegister[iModuleRegister].sObjectResource;
                    MainGrid.Sheets[0].Cells[iGridCellRows, COL_ObjectShortDescription].Text = fMainForm.listModuleRegister[iModuleRegister].sDescription;
                    MainGrid.Sheets[0].Cells[iGridCellRows, COL_ObjectDescription].Text = fMainForm.listModuleRegister[iModuleRegister].sDescription;
                    // The hidden link back to listModuleRegister, which the save and the
                    // resequence steps use after sorting.
                    MainGrid.Sheets[0].Cells[iGridCellRows, COL_ObjectIndex].Text = iModuleRegister.ToString();
                    iGridCellRows++;
                }
            }
            // With no visible registers, Resequence is left disabled.
            if (iGridCellRows < 1)
            {
                buttonResequence.Enabled = false;
            }
        }

        private void MainGrid_SelectionChanged(object sender, FarPoint.Win.Spread.SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// A header click sorts ascending unless the column is already sorted ascending, in which
        /// case it sorts descending. The loop then clears the sort arrow on every other column so
        /// only one arrow shows.
        /// </summary>
        private void MainGrid_CellClick(object sender, FarPoint.Win.Spread.CellClickEventArgs e)
        {
            if (e.ColumnHeader == true)
            {
                if (MainGrid.Sheets[0].GetColumnSortIndicator(e.Column) == FarPoint.Win.Spread.Model.SortIndicator.None || MainGrid.Sheets[0].GetColumnSortIndicator(e.Column) == FarPoint.Win.Spread.Model.SortIndicator.Descending)
                {
                    MainGrid.Sheets[0].SortRows(e.Column, true, true);
                }
                else
                {
                    MainGrid.Sheets[0].SortRows(e.Column, false, true);
                }
                for (int i = 0; i < COL_Total; i++)
                {
                    if (i != e.Column)
                    {
                        MainGrid.Sheets[0].SetColumnSortIndicator(i, FarPoint.Win.Spread.Model.SortIndicator.None);
                    }
                }
            }
        }

        /// <summary>
        /// This handler only shows a hint. The read-only operation mode is what actually blocks
        /// editing.
        /// </summary>
        private void MainGrid_CellDoubleClick(object sender, FarPoint.Win.Spread.CellClickEventArgs e)
        {
            if (checkBoxProtectData.Checked == true)
            {
                MessageBox.Show("Uncheck the 'Protect Mode' checkbox in the lower left corner of the window to change value.");
            }
        }

        /// <summary>
        /// On each drop-down, replaces the combo's list with a new light-yellow ListBox.
        /// </summary>
        private void MainGrid_ComboDropDown(object sender, EditorNotifyEventArgs e)
        {
            FarPoint.Win.FpCombo cbo = (FarPoint.Win.FpCombo)e.EditingControl;
            System.Windows.Forms.ListBox lb = new System.Windows.Forms.ListBox();
            lb.BackColor = System.Drawing.Color.LightYellow;
            cbo.ListControl = lb;
        }

        private void MainGrid_TextTipFetch(object sender, TextTipFetchEventArgs e)
        {
        }

        /// <summary>
        /// Unchecked switches the sheet to Normal mode so cells can be edited, and turns on
        /// Resequence. Checked reverses both.
        /// </summary>
        private void checkBoxProtectData_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxProtectData.Checked == true)
            {
                MainGrid.Sheets[0].OperationMode = FarPoint.Win.Spread.OperationMode.ReadOnly;
                buttonResequence.Enabled = false;
            }
            else
            {
                MainGrid.Sheets[0].OperationMode = FarPoint.Win.Spread.OperationMode.Normal;
                buttonResequence.Enabled = true;
            }
        }

        /// <summary>
        /// Returns true when the file is written, or when the grid has no rows, in which case
        /// nothing is written. Returns false when a check fails or an exception occurs, which
        /// buttonClose_Click uses to keep the form open. The three checks run in order, and the
        /// first one that fails stops the save.
        /// </summary>
        public bool SaveSlateNetworkVisibilityModbusXML()
        {
            if (MainGrid.Sheets[0].RowCount == 0)
            {
                return true;
            }
            try
            {
                // Check for modbus number in right format
                bool bErrFlag = false;
                // Each bad row becomes the active row in turn, so the last invalid row ends up
                // selected.
                for (int iGridRow = 0; iGridRow < iGridCellRows; iGridRow++)
                {
                    string modbusNumberStr = MainGrid.Sheets[0].Cells[iGridRow, COL_ObjectID].Text;
                    try
                    {
                        int modbusNumber = Convert.ToInt32(modbusNumberStr);
                    }
                    catch
                    {
                        MainGrid.Sheets[0].ActiveRowIndex = iGridRow;
                        bErrFlag = true;
                    }
                }
                if (bErrFlag)
                {
                    MessageBox.Show("Error: Modbus Register is not a valid number.");
                    return false;
                }

                // Check for duplicate numbers
                Dictionary<string, string> dictModbusNumber = new Dictionary<string, string>();
                bool bDuplicate = false;
                int iDuplicateRow = -1;

                string sModbusNumber = "";
                for (int iGridRow = 0; iGridRow < iGridCellRows; iGridRow++)
                {
                    if (dictModbusNumber.ContainsKey(MainGrid.Sheets[0].Cells[iGridRow, COL_ObjectID].Text))
                    {
                        bDuplicate = true;
                        if(iDuplicateRow == -1)
                        {
                            iDuplicateRow = iGridRow;
                        }
   
                        sModbusNumber = MainGrid.Sheets[0].Cells[iGridRow, COL_ObjectID].Text;
                    }
                    else
                    {
                        dictModbusNumber.Add(MainGrid.Sheets[0].Cells[iGridRow, COL_ObjectID].Text, iGridRow.ToString());
                    }
                }
                if (bDuplicate)
                {
                    MessageBox.Show("Error: Multiple Modbus Registers have the same Modbus Register Number.  All registers should use unique numbers. Check register - " + sModbusNumber);
                    if (iDuplicateRow != -1)
                    {
                        MainGrid.Sheets[0].ActiveRowIndex = iDuplicateRow;
                    }
                    return false;
                }

                // Check for overlapping addresses
                dictModbusNumber.Clear();
                bool bOverlap = false;
                int iOverlapRow = -1;
                sModbusNumber = "";
                // Marks every register address each row occupies. For example, a row at 100 with
                // "4 (2)" takes 100 and 101, so a row starting at 101 is reported as an overlap.
                // The earlier checks guarantee that Convert succeeds here.
                for(int iGridRow = 0; iGridRow < iGridCellRows; iGridRow++)
                {
                    string sModbusStartRegister = MainGrid.Sheets[0].Cells[iGridRow, COL_ObjectID].Text;
                    string sModbusRegisterSize = MainGrid.Sheets[0].Cells[iGridRow, COL_ObjectSize].Text;
                    int iModbusStartRegister = Convert.ToInt32(sModbusStartRegister);
                    // Relies on the "size (count)" format written by ShowNetworkAccessObjects. A
                    // size cell without parentheses would throw and end up in the catch below.
                    int iModbusRegisterSize = Convert.ToInt32( sModbusRegisterSize.Split('(')[1].Split(')')[0]);

                    for (int i = 0; i < iModbusRegisterSize; i++)
                    {
                        int key = iModbusStartRegister + i;
                        if (dictModbusNumber.ContainsKey(key.ToString()))
                        {
                            bOverlap = true;
                            if (iOverlapRow == -1)
                            {
                                iOverlapRow = iGridRow;
                            }

                            sModbusNumber = MainGrid.Sheets[0].Cells[iGridRow, COL_ObjectID].Text;
                        }
                        else
                        {
                           dictModbusNumber.Add(key.ToString(), iGridRow.ToString());
                        }
                    }
                }
                if (bOverlap)
                {
                    MessageBox.Show("Error: At least two Modbus Registers are overlapping because of register size.  Check register - " + sModbusNumber);
                    if (iOverlapRow != -1)
                    {
                        MainGrid.Sheets[0].ActiveRowIndex = iOverlapRow;
                    }
                    return false;
                }

                // Build the XML file
                XmlDocument xmlDoc = new XmlDocument();

                //add the root element(s)
                XmlNode xmlNode_rootNode = xmlDoc.CreateElement("doc");
                xmlDoc.AppendChild(xmlNode_rootNode);

                // Version Nodes
                XmlNode xmlNode_versionNode = xmlDoc.CreateNode(XmlNodeType.Element, "version", null);
                XmlNode xmlNode_axtoolVersion = xmlDoc.CreateNode(XmlNodeType.Element, "axtool_version", null);
                xmlNode_axtoolVersion.InnerText = fMainForm.AXToolVersion;
                XmlNode xmlNode_visibilityToolVersion = xmlDoc.CreateNode(XmlNodeType.Element, "visibility_tool_version", null);
                xmlNode_visibilityToolVersion.InnerText = fMain.sNetworkVisibilityToolVersion;
                xmlNode_versionNode.AppendChild(xmlNode_axtoolVersion);
                xmlNode_versionNode.AppendChild(xmlNode_visibilityToolVersion);
                xmlNode_rootNode.AppendChild(xmlNode_versionNode);

                for (int iGridRow = 0; iGridRow < iGridCellRows; iGridRow++)
                {
                    // The rows are written in the grid's current display order. Name, resource and
                    // number come from the cells, while the other name, module UUID and numbers
                    // come from the listModuleRegister entry found through the hidden index.
                    int iGridRowObject = Convert.ToInt32(MainGrid.Sheets[0].Cells[iGridRow, COL_ObjectIndex].Text);

                    XmlNode xmlNode_modbusRegister = xmlDoc.CreateNode(XmlNodeType.Element, "modbus_register", null);
                    XmlNode xmlNode_modbusRegisterNumber = xmlDoc.CreateNode(XmlNodeType.Element, "number", null);
                    xmlNode_modbusRegisterNumber.InnerText = MainGrid.Sheets[0].Cells[iGridRow, COL_ObjectID].Text;
                    XmlNode xmlNode_modbusRegisterName = xmlDoc.CreateNode(XmlNodeType.Element, "name", null);
                    xmlNode_modbusRegisterName.InnerText = MainGrid.Sheets[0].Cells[iGridRow, COL_ObjectName].Text;
                    XmlNode xmlNode_modbusRegisterOriginalName = xmlDoc.CreateNode(XmlNodeType.Element, "original_name", null);
                    xmlNode_modbusRegisterOriginalName.InnerText = fMainForm.listModuleRegister[iGridRowObject].sName;


                    XmlNode xmlNode_moduleUUID = xmlDoc.CreateNode(XmlNodeType.Element, "moduleUUID", null);
                    xmlNode_moduleUUID.InnerText = fMainForm.listModuleRegister[iGridRowObject].sModuleUUID;
                    XmlNode xmlNode_moduleNumber = xmlDoc.CreateNode(XmlNodeType.Element, "module_number", null);
                    xmlNode_moduleNumber.InnerText = fMainForm.listModuleRegister[iGridRowObject].iModuleNumber.ToString();
                    XmlNode xmlNode_registerNumber = xmlDoc.CreateNode(XmlNodeType.Element, "register_number", null);
                    xmlNode_registerNumber.InnerText = fMainForm.listModuleRegister[iGridRowObject].iRegisterNumber.ToString();
                    XmlNode xmlNode_modbusRegisterResource = xmlDoc.CreateNode(XmlNodeType.Element, "resource", null);
                    xmlNode_modbusRegisterResource.InnerText = MainGrid.Sheets[0].Cells[iGridRow, COL_ObjectResource].Text;

                    xmlNode_modbusRegister.AppendChild(xmlNode_modbusRegisterNumber);
                    xmlNode_modbusRegister.AppendChild(xmlNode_modbusRegisterName);
                    xmlNode_modbusRegister.AppendChild(xmlNode_modbusRegisterOriginalName);

                    xmlNode_modbusRegister.AppendChild(xmlNode_moduleUUID);
                    xmlNode_modbusRegister.AppendChild(xmlNode_moduleNumber);
                    xmlNode_modbusRegister.AppendChild(xmlNode_registerNumber);
                    xmlNode_modbusRegister.AppendChild(xmlNode_modbusRegisterResource);
                    xmlNode_rootNode.AppendChild(xmlNode_modbusRegister);
                }
                // Saving overwrites the file in sDevicePath. The modified flag and the Save button
                // are reset only after the write succeeds.
                xmlDoc.Save(fMainForm.sDevicePath + "SlateNetworkConfigModbus.xml");
                bModifiedFlag = false;
                buttonSave.Enabled = false;
            }
            catch (Exception exp)
            {
                string sError = exp.Message;
                MessageBox.Show("SaveSlateNetworkVisibilityModbusXML XML Error : " + sError);
                return false;
            }
            return true;
        }

        private void buttonResequence_Click(object sender, EventArgs e)
        {
            // Passes both this form and fMainForm to the modal dialog. The grid is not refreshed
            // here after the dialog closes.
            fModbusResequence frm = new fModbusResequence();
            frm.fMainForm = fMainForm;
            frm.fModbusForm = this;
            frm.StartPosition = FormStartPosition.CenterParent;
            frm.ShowDialog();
        }

        /// <summary>
        /// Rows are 1-based and inclusive here. For example, rows 3 to 5 collect the addresses of
        /// 0-based rows 0–1 and 5 through the last row, which excludes the range being renumbered.
        /// </summary>
        private List<int> getAddressRangeInUse(int startingRow, int endingRow)
        {
            int numRows = MainGrid.Sheets[0].RowCount;
            List<int> addressesInUse = new List<int>();

            // Set addresses before startingRow 
            setAddressRangeInUse(addressesInUse, 0, startingRow - 1);

            // Set addresses after endingRow
            setAddressRangeInUse(addressesInUse, endingRow, numRows ); 

            return addressesInUse; 
        }

        /// <summary>
        /// startingRow is inclusive and endingRow exclusive, both 0-based. Each row adds all the
        /// addresses it covers, from (sSize+1)/2 taken from listModuleRegister rather than from the
        /// size cell. The register cell must hold an integer, or Convert throws.
        /// </summary>
        private void setAddressRangeInUse(List<int> addressesInUse, int startingRow, int endingRow)
        {
            for (int row = startingRow; row < endingRow; row++)
            {
                int iModbusStartRegister = Convert.ToInt32(MainGrid.Sheets[0].Cells[row, COL_ObjectID].Text);
                int iGridRowObject = Convert.ToInt32(MainGrid.Sheets[0].Cells[row, COL_ObjectIndex].Text);
                int iRegisterSize = Convert.ToInt32(fMainForm.listModuleRegister[iGridRowObject].sSize);
                iRegisterSize = (iRegisterSize + 1) / 2;
                for (int i = 0; i < iRegisterSize; i++)
                {
                    addressesInUse.Add(iModbusStartRegister + i);
                }
            }
        }


        /// <summary>
        /// Renumbers 1-based rows startingRow to endingRow in display order, placing them back to
        /// back from startingRegisterAddress. For example, starting at 100 with sizes 4 and 1 gives
        /// 100 and 102. Rows in the range are checked only against addresses outside it, since
        /// packing them end to end keeps them from overlapping each other.
        /// </summary>
        public bool ResequenceRegisters(int startingRegisterAddress, int startingRow, int endingRow)
        {
            // Get the addresses in use outside the range
            List<int> addressesInUse = getAddressRangeInUse(startingRow, endingRow);

            // Check for conflicts in the range
            int modbusRegisterNumber = startingRegisterAddress;
            // First pass checks only. Because it returns on the first conflict, no cell has been
            // changed when it fails.
            for (int iGridRow = startingRow - 1; iGridRow < endingRow; iGridRow++)
            {
                int iGridRowObject = Convert.ToInt32(MainGrid.Sheets[0].Cells[iGridRow, COL_ObjectIndex].Text);
                int iRegisterSize = Convert.ToInt32(fMainForm.listModuleRegister[iGridRowObject].sSize);
                iRegisterSize = (iRegisterSize + 1) / 2;
                for (int i = 0; i < iRegisterSize; i++)
                {
                    if (addressesInUse.Contains(modbusRegisterNumber + i))
                    {
                        string register = MainGrid.Sheets[0].Cells[iGridRow, COL_ObjectID].Text;
                        MessageBox.Show("Error: At least two Modbus Registers are overlapping.\n\nCannot resequence register \"" + register + "\" to \"" + modbusRegisterNumber + "\"");
                        return false;
                    }
                }
                // Advances past this row's registers whether or not they are checked, so the next
                // row's address is the same in both passes.
                modbusRegisterNumber += iRegisterSize;
            }

            // Reset the register ranges, no conflicts
            modbusRegisterNumber = startingRegisterAddress;
            // Second pass writes the addresses the first pass has already checked.
            for (int iGridRow = startingRow - 1; iGridRow < endingRow; iGridRow++)
            {   
                int iGridRowObject = Convert.ToInt32(MainGrid.Sheets[0].Cells[iGridRow, COL_ObjectIndex].Text);
                int iRegisterSize = Convert.ToInt32(fMainForm.listModuleRegister[iGridRowObject].sSize);
                iRegisterSize = (iRegisterSize + 1) / 2;
                MainGrid.Sheets[0].Cells[iGridRow, COL_ObjectID].Text = modbusRegisterNumber.ToString();
                modbusRegisterNumber += iRegisterSize;
            }
            bModifiedFlag = true;
            buttonSave.Enabled = true;

            return true;
        }

        /// <summary>
        /// Marks the form modified only in unprotected mode. In read-only mode no edits happen, so
        /// the check mainly guards the flag.
        /// </summary>
        private void MainGrid_EditChange(object sender, EditorNotifyEventArgs e)
        {
            if (checkBoxProtectData.Checked == false)
            {
                bModifiedFlag = true;
                buttonSave.Enabled = true;
            }
        }
    }
}
