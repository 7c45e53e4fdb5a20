using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.IO;

namespace SlateTextEdit
{
  public partial class EditTextForm : Form
  {
      // column indices
      public const int COL_TextRegister     = 0 ;                     
      public const int COL_TextRegType      = 1 ;
      public const int COL_TextDefault      = 2 ;
      /// <summary>
      /// Column 3 is skipped. The designer hides it, and no code here writes to it.
      /// </summary>
      public const int COL_TextModified     = 4 ;
      public const int COL_TextID           = 5 ;
      public const int COL_TextKEY          = 6 ;
      public const int COL_Total            = 7 ;

      public MainForm fMainForm;
      public string sModuleName;
      public string sModuleType;
      public string sModuleNumber;

      public string sModuleTextXMLFileName;
      bool bModifiedFlag;
      /// <summary>
      /// This is the number of rows filled by ShowModuleTextStrings. Save, import, export and clear
      /// loop up to it rather than up to RowCount.
      /// </summary>
      int iGridCellRows;

      /// <summary>
      /// This dictionary maps string_id to value from the last imported file and is cleared at the
      /// start of each import.
      /// </summary>
      public Dictionary<string, string> dictImportText = new Dictionary<string, string>();

      #region Form Code

      public EditTextForm()
    {
        InitializeComponent();
    }

    private void EditTextForm_Load(object sender, EventArgs e)
    {
        Cursor.Current = Cursors.WaitCursor;

        // Resetting the counts lets a repeated load start from an empty grid with the expected
        // seven columns.
        MainGrid.Sheets[0].ColumnCount = COL_Total;
        MainGrid.Sheets[0].RowCount = 0;
        iGridCellRows = 0;

        // fMainForm must be assigned before the form is shown, because Load and every save
        // dereference it.
        labelModuleName.Text = fMainForm.sStationName + ":"  + fMainForm.sDeviceName + ":" + sModuleName; 

        ShowModuleTextStrings();

        // Initial the buttons and checkbox
        buttonImportText.Enabled = false;
        buttonClearAllText.Enabled = false;
        buttonSave.Enabled = false;
        // The designer leaves this box unchecked, so setting it here raises CheckedChanged, which
        // puts the grid in read-only mode.
        checkBoxProtectData.Checked = true;

        Cursor.Current = Cursors.Default;
    }

    #endregion

    #region Control Event Code

    private void buttonSave_Click(object sender, EventArgs e)
    {
        SaveSlateModuleTextXML();

        // The main form is marked modified even if the XML write reported an error.
        fMainForm.bModified = true;

    }

    private void buttonClose_Click(object sender, EventArgs e)
    {
        Close();
    }

    /// <summary>
    /// The prompt appears only when bModifiedFlag is set. Answering No discards changes, and the
    /// close is never cancelled.
    /// </summary>
    private void EditTextForm_FormClosing(object sender, FormClosingEventArgs e)
    {
        if (bModifiedFlag)
        {
            if (MessageBox.Show("Do you want to save changes?", "Save Changes", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                SaveSlateModuleTextXML();

                fMainForm.bModified = true;
            }
        }
    }

    public void ShowModuleTextStrings()
    {
        // scan all of the strings, find all module names and descriptions. for fbe device modules, also find and replace the hardcoded 'n+1; string
        for (int i = 0; i < fMainForm.iModuleStringsCount; i++)
        {
            string sModuleID = fMainForm.listDefaultModuleStrings[i].sModuleID;
            // continue unless total module id is the same as the module type or an SBp module type is shown with FBEp strings
            if (sModuleID == sModuleType || (sModuleType.StartsWith("SBp") && sModuleID.StartsWith("FBEp")))
            {
                // Only these string types get a row. Any other type is passed over without
                // affecting the row count.
                int iStringType = fMainForm.listDefaultModuleStrings[i].iStringType;
                switch (iStringType)
                {
                    case MainForm.KEY_REGISTER_NAME:
                    case MainForm.KEY_REGISTER_SHORT_NAME:
                    case MainForm.KEY_REGISTER_DESCRIPTION:

                    case MainForm.KEY_REGISTER_DATA_TYPE:
                    case MainForm.KEY_REGISTER_UNITS_NAME:
                    case MainForm.KEY_REGISTER_UNITS_SHORT_NAME:

                    case MainForm.KEY_REGISTER_ENUM_NAME:
                    case MainForm.KEY_REGISTER_ENUM_DESCRIPTION:

                    case MainForm.KEY_MODULE_EVENTS:
                    case MainForm.KEY_MODULE_ALERTS:
                        // internal strings enclosed in '@' are not shown
                        string sDefaultValue = fMainForm.listDefaultModuleStrings[i].sStringValue;
                        // Default texts enclosed in '@' are internal and get no row. A lone "@"
                        // also starts and ends with '@', so it is skipped too.
                        bool bAddString = !(sDefaultValue.StartsWith("@") && sDefaultValue.EndsWith("@"));

                        if (bAddString)
                        {

                            // set the name and description of the module
                            string sType = "unknown";
                            // is either a list of enums, events, or alerts
                            bool bListStyle = false;
                            switch (fMainForm.listDefaultModuleStrings[i].iStringType)
                            {
                                case MainForm.KEY_REGISTER_NAME:
                                    sType = "Name";
                                    bListStyle = false;
                                    break;
                                case MainForm.KEY_REGISTER_SHORT_NAME:
                                    sType = "Short Name";
                                    bListStyle = false;
                                    break;
                                case MainForm.KEY_REGISTER_DESCRIPTION:
                                    sType = "Description";
                                    bListStyle = false;
                                    break;

                                case MainForm.KEY_REGISTER_DATA_TYPE:
                                    sType = "Data Type";
                                    bListStyle = false;
                                    break;
                                case MainForm.KEY_REGISTER_UNITS_NAME:
                                    sType = "Units Name";
                                    bListStyle = false;
                                    break;
                                case MainForm.KEY_REGISTER_UNITS_SHORT_NAME:
                                    sType = "Short Units Name";
                                    bListStyle = false;
                                    break;

                                case MainForm.KEY_REGISTER_ENUM_NAME:
                                    sType = "Enum";
                                    bListStyle = true;
                                    break;
                                case MainForm.KEY_REGISTER_ENUM_DESCRIPTION:
                                    sType = "Enum Description";
                                    bListStyle = true;
                                    break;

                                case MainForm.KEY_MODULE_EVENTS:
                                    sType = "Event";
                                    bListStyle = true;
                                    break;

                                case MainForm.KEY_MODULE_ALERTS:
                                    sType = "Alert";
                                    bListStyle = true;
                                    break;


                            }

                            // The grid grows one row at a time, so iGridCellRows is always the
                            // index of the row being filled.
                            MainGrid.Sheets[0].RowCount = iGridCellRows + 1;
                            if (sModuleID.StartsWith("FBEp"))
                            {
                                // added to support the new way FBEp
                                string sRegisterBase = fMainForm.listDefaultModuleStrings[i].sStringID.Substring(0, 4);
                                // For FBEp strings the first four characters of the ID are read as
                                // a register base, and bases 0 to 49 are moved up by 50. For
                                // example, "0012000005" becomes base 62 and shows as "0062000005",
                                // with list suffix "005". Convert.ToInt32 throws on non-digits,
                                // and the Substring calls need IDs of at least 10 characters.
                                int iRegisterBase = Convert.ToInt32(sRegisterBase);
                                if (iRegisterBase >= 0 && iRegisterBase <= 49)
                                {
                                    iRegisterBase += 50;
                                }

                                string sRegisterRest = fMainForm.listDefaultModuleStrings[i].sStringID.Substring(4, 6);
                                sRegisterBase = iRegisterBase.ToString("D4");
                                // For FBEp rows, the Text Index column holds the rebased ID while
                                // the key keeps the original ID. Import and export match on this
                                // column, but saving writes the original ID from the key.
                                MainGrid.Sheets[0].Cells[iGridCellRows, COL_TextID].Text = sRegisterBase + sRegisterRest;
                                MainGrid.Sheets[0].Cells[iGridCellRows, COL_TextRegister].Text = sRegisterBase;

                                // added this section so that type description can contain the base register for the module type
                                string sStringID = fMainForm.listDefaultModuleStrings[i].sStringID.Substring(7, 3);
                                if (bListStyle)
                                {
                                    MainGrid.Sheets[0].Cells[iGridCellRows, COL_TextRegType].Text = sType + " " + sStringID;
                                }
                                else
                                {
                                    MainGrid.Sheets[0].Cells[iGridCellRows, COL_TextRegType].Text = sType;
                                }
                            }
                            else
                            {
                                string sRegisterBase = fMainForm.listDefaultModuleStrings[i].sStringID.Substring(0, 4);
                                MainGrid.Sheets[0].Cells[iGridCellRows, COL_TextID].Text = fMainForm.listDefaultModuleStrings[i].sStringID;
                                MainGrid.Sheets[0].Cells[iGridCellRows, COL_TextRegister].Text = sRegisterBase;

                                // added this section so that type description can contain the base register for the module type
                                string sStringID = fMainForm.listDefaultModuleStrings[i].sStringID.Substring(7, 3);
                                if (bListStyle)
                                {
                                    MainGrid.Sheets[0].Cells[iGridCellRows, COL_TextRegType].Text = sType + " " + sStringID;
                                }
                                else
                                {
                                    MainGrid.Sheets[0].Cells[iGridCellRows, COL_TextRegType].Text = sType;
                                }
                            }

                            MainGrid.Sheets[0].Cells[iGridCellRows, COL_TextDefault].Text = fMainForm.listDefaultModuleStrings[i].sStringValue;

                            string sKey = "";
                            if (sModuleID.StartsWith("FBEp"))
                            {
                                // FBEp keys always use module number 0. When such a row is saved
                                // as a new entry, dictSelectedModuleDatabyNumber must hold an
                                // entry for 0, or the lookup throws.
                                sKey = "0" + "$" + fMainForm.listDefaultModuleStrings[i].sStringID;
                            }
                            else
                            {
                                sKey = sModuleNumber + "$" + fMainForm.listDefaultModuleStrings[i].sStringID;
                            }
                            MainGrid.Sheets[0].Cells[iGridCellRows, COL_TextKEY].Text = sKey;
                            // The override column shows the stored value for this key, or stays
                            // empty when none exists.
                            if (fMainForm.dictEditModuleStrings.ContainsKey(sKey))
                            {
                                int iEditIndex = fMainForm.dictEditModuleStrings[sKey];
                                MainGrid.Sheets[0].Cells[iGridCellRows, COL_TextModified].Text = fMainForm.listEditModuleStrings[iEditIndex].sStringValue;
                            }
                            else
                            {
                                MainGrid.Sheets[0].Cells[iGridCellRows, COL_TextModified].Text = "";
                            }
                            // Rows are sorted by Text Index after filling. Later loops read each
                            // row's own key, so row order does not matter to them.
                            iGridCellRows++;
                        }
                        break;
                }
            }
        }
        // sort by instance just to sort by module number
        MainGrid.Sheets[0].SortRows(COL_TextID, true, false);
    }

    /// <summary>
    /// Any click while unprotected marks the form modified and enables Save, even if nothing was
    /// changed.
    /// </summary>
    private void MainGrid_CellClick(object sender, FarPoint.Win.Spread.CellClickEventArgs e)
    {
        // if in modify mode, enable save button
        if (!checkBoxProtectData.Checked)
        {
            bModifiedFlag = true;
            buttonSave.Enabled = true;

        }


    }

    private void MainGrid_CellDoubleClick(object sender, FarPoint.Win.Spread.CellClickEventArgs e)
    {
        if (checkBoxProtectData.Checked)
        {
            MessageBox.Show("Uncheck the 'Protect Mode' checkbox in the lower left corner of the window to change value.");
        }
    }

    /// <summary>
    /// Protect mode makes the sheet read-only and disables import and clear. Export stays available
    /// in both modes.
    /// </summary>
    private void checkBoxProtectData_CheckedChanged(object sender, EventArgs e)
    {
        if (checkBoxProtectData.Checked)
        {
            MainGrid.Sheets[0].OperationMode = FarPoint.Win.Spread.OperationMode.ReadOnly;
            buttonImportText.Enabled = false;
            buttonClearAllText.Enabled = false;
        }
        else
        {
            MainGrid.Sheets[0].OperationMode = FarPoint.Win.Spread.OperationMode.Normal;
            buttonImportText.Enabled = true;
            buttonClearAllText.Enabled = true;
        }
    }
      #endregion

    private void SaveSlateModuleTextXML()
    {
        // get the instance size
        int iModuleNumber = Convert.ToInt32(sModuleNumber);

        // save the module text for dirty grid values
        for (int i = 0; i < iGridCellRows; i++)
        {
            string sModuleString = MainGrid.Sheets[0].Cells[i, COL_TextModified].Text;
            string sStringRegister = MainGrid.Sheets[0].Cells[i, COL_TextID].Text;

            // Get ModuleNumber and StringID from key
            string sKey = MainGrid.Sheets[0].Cells[i, COL_TextKEY].Text;
            // Keys have the form "<module number>$<string id>", as built in ShowModuleTextStrings.
            // Convert.ToInt32 throws if the part before '$' is not numeric.
            string[] sArrayCellText = sKey.Split('$');
            string sStringModuleNumber = sArrayCellText[0];
            int iStringModuleNumber = Convert.ToInt32(sStringModuleNumber);

            // if the string length is greater than 0, save the data
            if (sModuleString.Length > 0)
            {
                // if we find a 'new' string, it may exist in the import file and thus ok
                if (fMainForm.dictEditModuleStrings.ContainsKey(sKey))
                {
                    int iStringIndex = fMainForm.dictEditModuleStrings[sKey];
                    fMainForm.listEditModuleStrings[iStringIndex].sStringValue = sModuleString;
                }
                else
                {
                    // if we don't find a string in the xml file, need to insert it.
                    int iStringIndex = fMainForm.listEditModuleStrings.Count;
                    // The new index is the list count taken before Add, which keeps each
                    // dictionary index equal to the entry's position in listEditModuleStrings.
                    MainForm.EditModuleStringData editModuleStringData = new MainForm.EditModuleStringData();
                    editModuleStringData.sStringID = sArrayCellText[1];
                    editModuleStringData.sStringValue = sModuleString;
                    editModuleStringData.iModuleIndex = fMainForm.dictSelectedModuleDatabyNumber[iStringModuleNumber];
                    fMainForm.listEditModuleStrings.Add(editModuleStringData);
                    fMainForm.dictEditModuleStrings.Add(sKey, iStringIndex);
                }
            }
            else
            {
                // if we find an 'empty' string and one exists, set it to empty
                if (fMainForm.dictEditModuleStrings.ContainsKey(sKey))
                {
                    int iStringIndex = fMainForm.dictEditModuleStrings[sKey];
                    // A cleared override is blanked in place rather than removed, so the indices
                    // stored in dictEditModuleStrings stay valid. SaveSlateModuleTextXML2 skips
                    // empty values, so the string drops out of the file.
                    fMainForm.listEditModuleStrings[iStringIndex].sStringValue = sModuleString;
                }
            }
        }
        // write the edit array into the new XML file
        SaveSlateModuleTextXML2();
        
        // un-modify the buttons
        bModifiedFlag = false;
        buttonSave.Enabled = false;
    }

    // need to do a new save to write out the xml file rather than go through the grid again.
    // this could cause a loss of data in the grid if the user switches devices during an edit session
    private void SaveSlateModuleTextXML2()
    {
        // An empty grid writes nothing. The caller still clears the modified flag afterwards.
        if (MainGrid.Sheets[0].RowCount == 0)
        {
            return;
        }
        Cursor.Current = Cursors.WaitCursor;

        try
        {
            // create a new XML document
            XmlDocument xmlEdit = new XmlDocument();
            XmlNode editDocument = xmlEdit.CreateElement("doc");
            xmlEdit.AppendChild(editDocument);

            // create all of the module informations first
            int iTotalModules = fMainForm.listSelectedModuleData.Count;
            // The file is rewritten from the main form's full lists, covering every selected
            // module and every stored override, not only the rows shown in this grid.
            for (int i = 0; i < iTotalModules; i++)
            {
                // create a new node
                XmlNode moduleNode = xmlEdit.CreateNode(XmlNodeType.Element, "module", null);
                XmlNode childNode = xmlEdit.CreateNode(XmlNodeType.Element, "module_name", null);
                childNode.InnerText = fMainForm.listSelectedModuleData[i].sModuleName;
                XmlNode child2Node = xmlEdit.CreateNode(XmlNodeType.Element, "module_id", null);
                child2Node.InnerText = fMainForm.listSelectedModuleData[i].sModuleUUID;
                XmlNode child3Node = xmlEdit.CreateNode(XmlNodeType.Element, "module_type", null);
                child3Node.InnerText = fMainForm.listSelectedModuleData[i].sModuleType;
                XmlNode child4Node = xmlEdit.CreateNode(XmlNodeType.Element, "module_number", null);
                child4Node.InnerText = fMainForm.listSelectedModuleData[i].iModuleNumber.ToString();


                moduleNode.AppendChild(childNode);
                moduleNode.AppendChild(child2Node);
                moduleNode.AppendChild(child3Node);
                moduleNode.AppendChild(child4Node);
                
                editDocument.AppendChild(moduleNode);
            }

            // create all of the string informations
            int iTotalStrings = fMainForm.listEditModuleStrings.Count;
            for (int i = 0; i < iTotalStrings; i++)
            {
                // don't write out the empty strings
                if (fMainForm.listEditModuleStrings[i].sStringValue.Length > 0)
                {

                    // create a new node
                    XmlNode stringNode = xmlEdit.CreateNode(XmlNodeType.Element, "string", null);
                    XmlNode childNode = xmlEdit.CreateNode(XmlNodeType.Element, "module_number", null);
                    // iModuleIndex is a position in listSelectedModuleData, so that list must not
                    // be reordered between insert and save.
                    childNode.InnerText = fMainForm.listSelectedModuleData[fMainForm.listEditModuleStrings[i].iModuleIndex].iModuleNumber.ToString();
                    XmlNode child2Node = xmlEdit.CreateNode(XmlNodeType.Element, "string_id", null);
                    child2Node.InnerText = fMainForm.listEditModuleStrings[i].sStringID;
                    XmlNode child3Node = xmlEdit.CreateNode(XmlNodeType.Element, "string_value", null);
                    child3Node.InnerText = fMainForm.listEditModuleStrings[i].sStringValue;

                    stringNode.AppendChild(childNode);
                    stringNode.AppendChild(child2Node);
                    stringNode.AppendChild(child3Node);

                    editDocument.AppendChild(stringNode);

                }
            }
            xmlEdit.Save(fMainForm.sDevicePath + sModuleTextXMLFileName);

            // reset the buttons
            bModifiedFlag = false;
            buttonSave.Enabled = false;

        }
        catch (Exception e)
        {
            // Errors are only shown, not rethrown, so both callers go on to set
            // fMainForm.bModified after a failed write.
            MessageBox.Show("SaveSlateModuleTextXML2 XML Error : " + e.Message);
        }

        Cursor.Current = Cursors.Default;
    }


    private void buttonImportText_Click(object sender, EventArgs e)
    {
        // clear out the items
        dictImportText.Clear();

        // create an file OPEN dialog
        OpenFileDialog openFileDialog1 = new OpenFileDialog();

        // set the contents of the browse window, this determines the file types shown.
        openFileDialog1.Filter = "Module Text Files (.mtx)|*.mtx|All Files (*.*)|*.*";
        openFileDialog1.FilterIndex = 1;
        openFileDialog1.Multiselect = false;

        // read either a module or device file
        string sResult = openFileDialog1.ShowDialog().ToString();
        if (sResult == "OK")
        {
            XmlDocument xmlReadRegisters = new XmlDocument();
            // A null resolver stops the chosen file from pulling in external DTDs or entities
            // during Load.
            xmlReadRegisters.XmlResolver = null;
            Cursor.Current = Cursors.WaitCursor;

            // if first load XML from the file succeeds, then we consider it to be a valid XML file
            try
            {
                // load the entire file
                xmlReadRegisters.Load(openFileDialog1.FileName);

                // get the module type, make sure that you are importing data for the correct module type
                // module number is ignored here.  
                XmlNodeList moduleTypeList = xmlReadRegisters.SelectNodes("/doc/module");
                foreach (XmlNode moduleTypeNode in moduleTypeList)
                {
                    // Every module node in the file must pass this check. The check compares only
                    // the part of sModuleType before the first '.', using containment rather than
                    // equality. A file with no module nodes passes.
                    string sModuleTypeImport = moduleTypeNode["module_type"].InnerText;
                    string[] sImportArr = sModuleType.Split('.');
                    if (sModuleTypeImport.Contains(sImportArr[0]) == false)
                    {
                        MessageBox.Show("The import file type ( " + sModuleTypeImport + " ) does not match the Module Type ( " + sModuleType + " ) ");
                        // This returns before any string is applied, so the grid is left
                        // unchanged.
                        return;
                    }
                }

                // get the string nodes
                XmlNodeList moduleStringsList = xmlReadRegisters.SelectNodes("/doc/string");
                foreach (XmlNode moduleStringsNode in moduleStringsList)
                {
                    string sStringKey = moduleStringsNode["string_id"].InnerText;
                    string sStringValue = moduleStringsNode["string_value"].InnerText;

                    // check to see if the added instance exists in the dictionary already
                    if (dictImportText.ContainsKey(sStringKey) == false)
                    {
                        // When a string_id appears more than once, the first value in the file
                        // wins and later ones are ignored.
                        dictImportText.Add(sStringKey, sStringValue);
                    }


                }

                // import the text for all entries found
                for (int i = 0; i < iGridCellRows; i++)
                {
                    // Matching is on the Text Index column, not the hidden key, so the import file
                    // must use the IDs as displayed.
                    string sStringKey = MainGrid.Sheets[0].Cells[i, COL_TextID].Text;
                    if (dictImportText.ContainsKey(sStringKey))
                    {
                        MainGrid.Sheets[0].Cells[i, COL_TextModified].Text = dictImportText[sStringKey];
                        // The flag is set only when at least one row matched, so an import that
                        // matches nothing leaves Save disabled.
                        bModifiedFlag = true;
                    }
                }

            }
            catch (Exception oe)
            {
                string sReadError = oe.Message;
                // A missing module_type, string_id or string_value element also lands here. Rows
                // updated before the failure keep their imported text.
                MessageBox.Show("The import file is not a valid Module Text File");
            }

            // reset the cursor
            Cursor.Current = Cursors.Default;

            // if we have any changes, enable the save button
            if (bModifiedFlag)
            {
                buttonSave.Enabled = true;
            }
        }
    }

    private void buttonExportText_Click(object sender, EventArgs e)
    {
        // create a new browse window
        SaveFileDialog fileDialog = new SaveFileDialog();
        fileDialog.Filter = "Module Text Files (.mtx)|*.mtx|All Files (*.*)|*.*";
        fileDialog.Title = "Export Module Text Changes";
        fileDialog.FileName = sModuleName + "_" + sModuleType + ".mtx";
        // A '/' in the module name or type would act as a path separator in the suggested file
        // name.
        fileDialog.FileName = fileDialog.FileName.Replace('/', '_');           // Replace invalid char with '_'
        string sResult = fileDialog.ShowDialog().ToString();

        // don't open a new file if none is specified
        if (fileDialog.FileName != "")
        {
            if (sResult == "OK")
            {
                // set the cursor
                Cursor.Current = Cursors.WaitCursor;

                // create a new XML document
                XmlDocument xmlLocalFiles = new XmlDocument();
                XmlNode localHeader = xmlLocalFiles.CreateElement("doc");
                xmlLocalFiles.AppendChild(localHeader);

                try
                {
                    // create a module node
                    XmlNode moduleNode = xmlLocalFiles.CreateNode(XmlNodeType.Element, "module", null);

                    // create the module type node and add it to module node
                    XmlNode moduleTypeNode = xmlLocalFiles.CreateNode(XmlNodeType.Element, "module_type", null);
                    moduleTypeNode.InnerText = sModuleType;
                    moduleNode.AppendChild(moduleTypeNode);

                    // add module node to the header
                    localHeader.AppendChild(moduleNode);

                    // write out the changes
                    for (int i = 0; i < iGridCellRows; i++)
                    {
                        // only write out changed rows
                        if (MainGrid.Sheets[0].Cells[i, COL_TextModified].Text.Trim().Length > 0)
                        {
                            // create a new node
                            XmlNode textNode = xmlLocalFiles.CreateNode(XmlNodeType.Element, "string", null);

                            // create a key child node, add it to the text node
                            XmlNode child2Node = xmlLocalFiles.CreateNode(XmlNodeType.Element, "string_id", null);
                            // Only module_type is written for the module node, without
                            // module_number, which is all the import check reads.
                            child2Node.InnerText = MainGrid.Sheets[0].Cells[i, COL_TextID].Text;
                            textNode.AppendChild(child2Node);

                            // create a value child node, add it to the text node
                            XmlNode child3Node = xmlLocalFiles.CreateNode(XmlNodeType.Element, "string_value", null);
                            // Export writes the trimmed text, while Save stores the cell text
                            // untrimmed. Whitespace-only overrides are not exported.
                            child3Node.InnerText = MainGrid.Sheets[0].Cells[i, COL_TextModified].Text.Trim();
                            textNode.AppendChild(child3Node);

                            // add the text node to the header
                            localHeader.AppendChild(textNode);
                        }
                    }
                    // save the file name with the proper subpath
                    xmlLocalFiles.Save(fileDialog.FileName);

                }
                catch (Exception oe)
                {
                    string sErrorString = oe.Message;
                    MessageBox.Show("buttonExportText XML Error : " + sErrorString);
                }

                // reset the cursor
                Cursor.Current = Cursors.Default;
            }
        }
    }

    /// <summary>
    /// Clearing only empties the override cells. The stored strings are blanked when Save runs, so
    /// closing without saving keeps them.
    /// </summary>
    private void buttonClearAllText_Click(object sender, EventArgs e)
    {
        // confirm first
        if (MessageBox.Show("Do you want to clear all of the modified text entries?", "Clear Text", MessageBoxButtons.YesNo) == DialogResult.Yes)
        {
            // set the modified string in all cells to ""
            for (int i = 0; i < iGridCellRows; i++)
            {
                MainGrid.Sheets[0].Cells[i, COL_TextModified].Text = "";
            }

            // enable the save button
            bModifiedFlag = true;
            buttonSave.Enabled = true;
        }
    }
     


  }
}
