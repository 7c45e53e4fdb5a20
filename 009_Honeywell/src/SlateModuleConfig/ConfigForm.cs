/*
 * Shows one category of a module's configuration registers at a time in a spreadsheet grid, lets
 * the user edit them, and writes the edits back into the register list held by the main form.
 * ShowModuleFeatureConfigItems fills the grid from fMainForm.listModuleRegisterData with the
 * registers whose UUID starts with sModuleUUID and whose category matches the current screen.
 * SaveData runs ValidateData, copies the grid values back into that same list and asks the main
 * form to persist it. The Save button's enabled state serves as the unsaved-changes flag: a grid
 * click in unprotected mode sets it, and the navigation, close and save paths test it and clear
 * it. Help requests pass from the cell click to a short timer, so the help dialog opens after the
 * click handler has returned. Nothing here assigns fMainForm, the module fields or the screen
 * counters, so the caller sets them before calling UpdateControls and UpdateScreenTitle.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;
using System.ComponentModel;

using System.Xml;
using System.Globalization;

using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;

namespace SlateModuleConfig
{
	public class ConfigForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Holder of the shared register list, lookup dictionary, enum document and persistence
		/// calls; every read and write of register data in this form goes through it.
		/// </summary>
		public MainForm fMainForm;
		public string sModuleName;
		public string sModuleType;
		/// <summary>
		/// Goes into the ID column as "m" + number + register ID, and replaces the value of
		/// register r1.
		/// </summary>
		public string sModuleNumber;		// configure by objtype + instance #
		/// <summary>
		/// Matched as a prefix of each register's ModuleUUID, so every register whose UUID begins
		/// with this value is shown.
		/// </summary>
		public string sModuleUUID;

		/// <summary>
		/// 1-based number of the screen shown, from 1 to iTotalScreens; passed to
		/// GetCategoryNamefromIndex to pick the category.
		/// </summary>
		public int iScreenIndex;
		public int iTotalScreens;

		/// <summary>
		/// Grid row whose Help button was last clicked; read by timer1_Tick when it opens the help
		/// dialog.
		/// </summary>
		private int iHelpRow;

		/// <summary>
		/// Number of grid rows filled by the last ShowModuleFeatureConfigItems call; ValidateData
		/// and SaveData walk rows 0 to iGridCellRows - 1.
		/// </summary>
		public int iGridCellRows;

		/// <summary>
		/// Set and cleared together with buttonSave.Enabled, which is the value the save prompts in
		/// this form actually test.
		/// </summary>
		public bool bModifiedFlag;

		private System.Windows.Forms.Panel panelControl;
		private System.Windows.Forms.Button buttonNext;
		private System.Windows.Forms.Button buttonPrevious;
		private System.Windows.Forms.Button buttonClose;
		private FarPoint.Win.Spread.FpSpread MainGrid;
		private FarPoint.Win.Spread.SheetView MainGrid_Sheet1;
		private System.Windows.Forms.Label txtCategory;
		private System.Windows.Forms.CheckBox checkBoxProtectData;
		private System.Windows.Forms.Button buttonSave;
		private System.Windows.Forms.Label txtDeviceName;
		private System.Windows.Forms.Button buttonExport;
		private System.Windows.Forms.Button buttonImport;
		private System.Windows.Forms.Timer timer1;
		private System.ComponentModel.IContainer components;

		public ConfigForm()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();

		}

		private void ConfigForm_Load(object sender, System.EventArgs e)
		{
			// The designer leaves the box unchecked, so setting it here raises CheckedChanged,
			// which puts the sheet in read-only mode and disables Import.
			this.checkBoxProtectData.Checked = true;

			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

			// 50 ms delay between a Help cell click and the help dialog opening; the timer stays
			// off until such a click.
			this.timer1.Interval = 50;
			this.timer1.Enabled = false;
		}

		public void UpdateScreenTitle()
		{
			// With 3 screens, screen 1 disables Previous and screen 3 disables Next; a single
			// screen disables both.
			if (this.iScreenIndex == 1)
			{
				this.buttonPrevious.Enabled = false;
			}
			else
			{
				this.buttonPrevious.Enabled = true;
			}

			if (this.iScreenIndex == this.iTotalScreens)
			{
				this.buttonNext.Enabled = false;
			}
			else
			{
				buttonNext.Enabled = true;
			}

			// ShowModuleFeatureConfigItems copies this label's text into the window title.
			this.txtDeviceName.Text = fMainForm.sStationName + ":" + fMainForm.sDeviceName + ":" + sModuleName;
		}

        private void ConfigForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// buttonSave.Enabled is the unsaved-changes flag. A "No" clears it and drops the grid
			// edits; a save that validation refuses leaves it set and keeps the form open.
			if (buttonSave.Enabled == true)
			{
				DialogResult dialogResult;
				dialogResult = MessageBox.Show("Do you wish to save your changes" + " before closing?",
					"Save Data Warning",MessageBoxButtons.YesNo);

				if (dialogResult == DialogResult.Yes)
				{
					// save our work
					SaveData();
					if (buttonSave.Enabled == true)
					{
						e.Cancel = true;
						return;
					}
				}

				buttonSave.Enabled = false;
				this.bModifiedFlag = false;
			}
		}

		// close the form
		private void buttonClose_Click(object sender, System.EventArgs e)
		{
			// Same prompt as FormClosing. A refused save returns without closing; a completed save
			// or a No clears the flag first, so the FormClosing handler raised by Close does not
			// ask again.
			if (buttonSave.Enabled == true)
			{
				DialogResult dialogResult;
				dialogResult = MessageBox.Show("Do you wish to save your changes" + " before closing?",
					"Save Data Warning",MessageBoxButtons.YesNo);

				if (dialogResult == DialogResult.Yes)
				{
					// save our work
					SaveData();
					if (buttonSave.Enabled == true)
					{
						return;
					}
				}

				buttonSave.Enabled = false;
				this.bModifiedFlag = false;
			}

			this.Close();
		}

		// change to the previous page
		private void buttonPrevious_Click(object sender, System.EventArgs e)
		{
			// Yes with a failed validation keeps the user on this screen. No drops the grid edits,
			// because UpdateControls rebuilds the grid from the register list, which SaveData is
			// the step that updates.
			if (buttonSave.Enabled == true)
			{
				DialogResult dialogResult;
				dialogResult = MessageBox.Show("Do you wish to save your changes" + " before changing to another screen?",
					"Save Data Warning",MessageBoxButtons.YesNo);

				if (dialogResult == DialogResult.Yes)
				{
					// save our work
					SaveData();
					if (buttonSave.Enabled == true)
					{
						return;
					}
				}

				buttonSave.Enabled = false;
				this.bModifiedFlag = false;
			}

			// The bounds check keeps iScreenIndex at 1 or more, and the grid is rebuilt only when
			// the index actually moves.
			if (this.iScreenIndex > 1)
			{
				this.iScreenIndex--;
				UpdateControls();
			}

			UpdateScreenTitle();
		}

		// change to the next page
		private void buttonNext_Click(object sender, System.EventArgs e)
		{
			// Mirrors buttonPrevious_Click, moving forward and stopping at iTotalScreens.
			if (buttonSave.Enabled == true)
			{
				DialogResult dialogResult;
				dialogResult = MessageBox.Show("Do you wish to save your changes" + " before changing to another screen?",
					"Save Data Warning",MessageBoxButtons.YesNo);

				if (dialogResult == DialogResult.Yes)
				{
					// save our work
					SaveData();
					if (buttonSave.Enabled == true)
					{
						return;
					}
				}

				buttonSave.Enabled = false;
				this.bModifiedFlag = false;
			}

			if (this.iScreenIndex < this.iTotalScreens)
			{
				this.iScreenIndex++;
				UpdateControls();
			}

			UpdateScreenTitle();
		}

		// handle the protect data check changed event
		private void checkBoxProtectData_CheckedChanged(object sender, System.EventArgs e)
		{
			// A read-only sheet blocks cell edits, and Import is disabled along with it, so
			// neither grid edits nor imports are possible while protection is on.
			if (this.checkBoxProtectData.Checked == true)
			{
				this.MainGrid.Sheets[0].OperationMode = FarPoint.Win.Spread.OperationMode.ReadOnly;
				this.buttonImport.Enabled = false;
			}
			else
			{
				this.MainGrid.Sheets[0].OperationMode = FarPoint.Win.Spread.OperationMode.Normal;
				this.buttonImport.Enabled = true;
			}
		}

		// Save Button Click
		private void buttonSave_Click(object sender, System.EventArgs e)
		{
			SaveData();
		}

		// update all the data in the controls
		public void UpdateControls()
		{
			// Rebuilds the grid for iScreenIndex from the register list, replacing any unsaved
			// text in the filled rows.
			this.ShowModuleFeatureConfigItems();
		}

		public void ControlsAction()
		{
			System.Windows.Forms.TextBox oTemp;

			oTemp = (System.Windows.Forms.TextBox)this.Controls["TextControl1"];
		}

		// show the module features
		private void ShowModuleFeatureConfigItems()
		{
			// Fills one grid row per matching register: column 0 name, 1 display ID, 2 editable
			// setting, 3 Help button, 4 hidden description text, 5 hidden index into
			// listModuleRegisterData. Any exception is reported through ShowError and stops the
			// fill at the row that threw.
			String sCategory;
			String sCategoryTitle;

			try
			{
				// get the currently selected category name
				sCategory = this.fMainForm.GetCategoryNamefromIndex(iScreenIndex);
				sCategoryTitle = sCategory;
				// Strips the display prefix, e.g. "CAT_General" is shown as "General", while the
				// unmodified name is still used for matching below.
				if (sCategoryTitle.StartsWith("CAT_") == true)
				{
					sCategoryTitle = sCategoryTitle.Substring(4);
				}

				this.Text = this.txtDeviceName.Text + " Configuration Screen " + iScreenIndex.ToString() + " of "
					+ iTotalScreens.ToString() + " - " + sCategoryTitle;
				this.txtCategory.Text = "Configuration Screen : " + sCategoryTitle;

				// Restarting the count at 0 makes this call overwrite from the top row; RowCount
				// is set to the number of rows filled so far as each register is added.
				this.iGridCellRows = 0;

				int iMRDindex;
				MainForm.ModuleRegisterData ModuleRegisterDataRow;

				for (iMRDindex = 0; iMRDindex < fMainForm.listModuleRegisterData.Count; iMRDindex++)
				{
					// A register is shown when its UUID starts with sModuleUUID and its category
					// equals the raw, unstripped category name.
					ModuleRegisterDataRow = fMainForm.listModuleRegisterData[iMRDindex];

					// search for this module instance only
					if ((ModuleRegisterDataRow.ModuleUUID.StartsWith(sModuleUUID) == true) &&
						(ModuleRegisterDataRow.RegisterCategory == sCategory))
					{
						string sRegisterName;
						string sRegisterType;

						sRegisterName = ModuleRegisterDataRow.RegisterName;
						string[] sArray = sRegisterName.Split(':');
						sRegisterType = sArray[0];

						this.MainGrid.Sheets[0].RowCount = iGridCellRows + 1;
						this.MainGrid.Sheets[0].Cells[iGridCellRows, 0].Text = sRegisterName;
						// Display ID, e.g. module number "2" and register "r5" give "m2r5";
						// ValidateData and SaveData look this string up in dictModuleRegisterData.
						this.MainGrid.Sheets[0].Cells[iGridCellRows, 1].Text = "m" + sModuleNumber + ModuleRegisterDataRow.RegisterID;
					
						// A new button cell for each row, labelled with the register ID;
						// MainGrid_CellClick recognises clicks on it by column 3.
						ButtonCellType helpCellType = new ButtonCellType();
                        helpCellType.Text = "   " + ModuleRegisterDataRow.RegisterID + " - Help";
						this.MainGrid.Sheets[0].Cells[iGridCellRows, 3].CellType = helpCellType;

						this.MainGrid.Sheets[0].Cells[iGridCellRows, 4].Text = ModuleRegisterDataRow.RegisterDescription;

						// check for serial number
						if (ModuleRegisterDataRow.RegisterID == "r1")
						{
							// this is the serial number, update with the correct module #
							ModuleRegisterDataRow.RegisterValue = sModuleNumber;
							// Register r1 always shows sModuleNumber as its value, its text cell
							// is made static below, and SaveData skips it.
							this.MainGrid.Sheets[0].Cells[iGridCellRows, 4].Text = ModuleRegisterDataRow.RegisterDescription + " - Not Editable";
						}
						
						// "~none~" marks a free-value register edited as text; any other value
						// names the enum list behind a drop-down.
						if (ModuleRegisterDataRow.RegisterEnum == "~none~")
						{
							TextCellType cellType = new TextCellType();

							if (ModuleRegisterDataRow.RegisterID == "r1")
							{
								cellType.Static = true;
							}

							// string
							if (ModuleRegisterDataRow.RegisterDataType == "String" || ModuleRegisterDataRow.RegisterDataType == "UTF8")
							{
								// String and UTF8 cells are limited to RegisterMaxSize characters,
								// and int.Parse throws on a non-numeric size, which the catch
								// below reports. Numeric types get a fixed 16-character limit.
								cellType.MaxLength = int.Parse(ModuleRegisterDataRow.RegisterMaxSize);
							}
							else
							{
								cellType.MaxLength = 16;
							}
							this.MainGrid.Sheets[0].Cells[iGridCellRows, 2].CellType = cellType;
							this.MainGrid.Sheets[0].Cells[iGridCellRows, 2].Text = ModuleRegisterDataRow.RegisterValue;

							// display module register info on the form
							if (ModuleRegisterDataRow.RegisterDataType == "String" || ModuleRegisterDataRow.RegisterDataType == "UTF8")
							{
								// The info block appended to the hidden description is what the
								// tooltip and the help dialog later show.
								this.MainGrid.Sheets[0].Cells[iGridCellRows, 4].Text += "" +
									System.Environment.NewLine + System.Environment.NewLine +
									"Configuration Value Info:" +
									System.Environment.NewLine + System.Environment.NewLine;

								this.MainGrid.Sheets[0].Cells[iGridCellRows, 4].Text += "" +
									"Maximum Value Length = " + ModuleRegisterDataRow.RegisterMaxValue + " Characters" +
									System.Environment.NewLine + System.Environment.NewLine;
							}
							else
							{
								this.MainGrid.Sheets[0].Cells[iGridCellRows, 4].Text += "" +
									System.Environment.NewLine + System.Environment.NewLine +
									"Configuration Value Info:" +
									System.Environment.NewLine + System.Environment.NewLine;

								this.MainGrid.Sheets[0].Cells[iGridCellRows, 4].Text += "" +
									"Minimum Value = " + ModuleRegisterDataRow.RegisterMinValue + System.Environment.NewLine +
									"Maximum Value = " + ModuleRegisterDataRow.RegisterMaxValue + System.Environment.NewLine +
									System.Environment.NewLine +
									"Units = " + ModuleRegisterDataRow.RegisterUnits + System.Environment.NewLine +
									"Units Code = " + ModuleRegisterDataRow.RegisterUnitsCode + System.Environment.NewLine +
									System.Environment.NewLine;
							}

							// Free-value registers have no enum display text, so it is reset to
							// empty on the shared row.
							ModuleRegisterDataRow.RegisterEnumTextValue = "";
						}
						else
						{
							// get the combobox items
							String sText;
                            ComboBoxCellType cellType;

							sText = "";

							// get the combo box values
							cellType = new ComboBoxCellType();

							String sCurrentValue = ModuleRegisterDataRow.RegisterValue;
							String sHelp = "";
                            // Returns the drop-down items and, through the out parameters, the
                            // display text for the current value and a help block listing the
                            // options.
                            cellType.Items = fMainForm.GetComboBoxEnums(ModuleRegisterDataRow.RegisterEnum, sCurrentValue, out sText, out sHelp);

							// A non-editable combo lets the user pick only listed items, so
							// SaveData can map the chosen text back with GetEnumValueFromEnumText.
							cellType.Editable = false;
							cellType.MaxDrop = 4;

							// Assign permanent CellType back to cell
							this.MainGrid.Sheets[0].Cells[iGridCellRows, 2].CellType = cellType;
							this.MainGrid.Sheets[0].Cells[iGridCellRows, 2].Text = sText;

							// The shown text and the help block are also stored on the shared
							// register row next to its value.
							ModuleRegisterDataRow.RegisterEnumTextValue = sText;

							// display module register info on the form
							this.MainGrid.Sheets[0].Cells[iGridCellRows, 4].Text += "" +
										System.Environment.NewLine + System.Environment.NewLine +
										"Configuration Options:" +
										System.Environment.NewLine + System.Environment.NewLine +
										sHelp +
										System.Environment.NewLine;

							ModuleRegisterDataRow.RegisterEnumHelp = sHelp;
						}

                        String sDataSize = "";
                        // Singular only for a size of exactly "1", e.g. "1 byte" versus "4 bytes".
                        if (ModuleRegisterDataRow.RegisterMaxSize == "1")
                        {
                            sDataSize = ModuleRegisterDataRow.RegisterMaxSize + " byte";
                        }
                        else
                        {
                            sDataSize = ModuleRegisterDataRow.RegisterMaxSize + " bytes";
                        }

						this.MainGrid.Sheets[0].Cells[iGridCellRows, 4].Text += "" +
							"Data Type/Size = " + ModuleRegisterDataRow.RegisterDataType + " / " + sDataSize +
							System.Environment.NewLine;
						// Only the exact string "False" counts as non-safety; any other value,
						// including empty, is shown as safety-verified.
						if (ModuleRegisterDataRow.RegisterSafetyVerified == "False")
						{
							this.MainGrid.Sheets[0].Cells[iGridCellRows, 4].Text += "Saftey Type = non-safety";
						}
						else
						{
							this.MainGrid.Sheets[0].Cells[iGridCellRows, 4].Text += "Saftey Type = safety-verified";
						}

						// Hidden index of the register in listModuleRegisterData; timer1_Tick
						// passes it to the help dialog.
						this.MainGrid.Sheets[0].Cells[iGridCellRows, 5].Text = iMRDindex.ToString();
						this.iGridCellRows++;
					}
				}

				// Keeps the description column hidden; its text is reached through the tooltip and
				// the Help button.
				this.MainGrid.Sheets[0].SetColumnVisible(4, false);

				// Floating tooltips appear after a 1 s hover and use the text supplied by
				// MainGrid_TextTipFetch.
				this.MainGrid.TextTipPolicy = TextTipPolicy.Floating;
				this.MainGrid.TextTipDelay = 1000;		// 1 seconds
			}
			catch(System.Exception ex)
			{
				this.fMainForm.ShowError("ShowModuleFeatureConfigItems XML Error : " + ex.Message);
			}
		}


		// get the enum value from the enum text
		private string GetEnumValueFromEnumText(String sEnumID, String sEnumText)
		{
			// Returns the E_Value of the first Enum node whose E_EnumID and E_Name both match. No
			// enum document, no matching node or an exception each give an empty string.
			String sRetVal = "";

			if (this.fMainForm.xmlSlateEnumDoc == null)
			{
				return "";
			}

			try
			{
				// search the enum for the current value
				XmlNodeList enumNodeList;

				enumNodeList = this.fMainForm.xmlSlateEnumDoc.SelectNodes("/doc/data/Enum");
				Int32 iNodeCount = enumNodeList.Count;

				foreach (XmlNode oEnumNode in enumNodeList)
				{
					// A node missing E_EnumID or E_Name makes the indexer return null and throws,
					// which ends the search through the catch below.
					if (oEnumNode["E_EnumID"].InnerText == sEnumID && oEnumNode["E_Name"].InnerText == sEnumText)
					{
						return oEnumNode["E_Value"].InnerText;
					}
				}
			}
			catch(System.Exception ex)
			{
				this.fMainForm.ShowError("GetEnumValueFromEnumText Error : " + ex.Message);
			}

			return sRetVal;
		}

		private bool ValidateData()
		{
			// for every data row 
			for (int i = 0; i < iGridCellRows; i++)
			{
                // is this a config item with a predefined range?
                string sIndex = this.MainGrid.Sheets[0].Cells[i, 1].Text;
                // Kept as the grid text for messages, since sIndex may be rewritten below.
                string sRegDisplay = this.MainGrid.Sheets[0].Cells[i, 1].Text;

                int iMRDindex = -1;

                // Module 1 rows are looked up first by their own ID and then under the m0 form,
                // e.g. "m1r5" falls back to "m0r5"; other modules use their own ID only.
                if (sModuleNumber == "1")
                {
                    // first try the user name to find the variable
                    if (false == fMainForm.dictModuleRegisterData.TryGetValue(sIndex, out iMRDindex))
                    {
                        sIndex = "m0" + sIndex.Substring(2);        // try a default name
                        fMainForm.dictModuleRegisterData.TryGetValue(sIndex, out iMRDindex);
                    }
                }
                else
                {
                    // check for the zero address
                    fMainForm.dictModuleRegisterData.TryGetValue(sIndex, out iMRDindex);
                }

				// check to see if we found the module register ok
				if (iMRDindex >= 0 &&
					(fMainForm.listModuleRegisterData[iMRDindex].RegisterEnum == "~none~"))
				{
					//Validation for data types
					String sValue = this.MainGrid.Sheets[0].Cells[i, 2].Text;
					String sDataType = fMainForm.listModuleRegisterData[iMRDindex].RegisterDataType;
					String sMinValue = fMainForm.listModuleRegisterData[iMRDindex].RegisterMinValue;
					String sMaxValue = fMainForm.listModuleRegisterData[iMRDindex].RegisterMaxValue;

					double dValue = 0;
					double dMinValue = 0;
					double dMaxValue = 0;

					bool bSuccess;

					switch (sDataType)
					{
						case "U8":
						case "S8":
						case "U16":
						case "S16":
						case "U32":
						case "S32":
						case "F32":
							// Numeric types must parse under the invariant culture, so a period is
							// the decimal separator; the first failure stops validation with a
							// message.
							bSuccess = double.TryParse(sValue, NumberStyles.Any, NumberFormatInfo.InvariantInfo, out dValue);
							if (bSuccess == false)
							{
								System.Windows.Forms.MessageBox.Show("Register " + sRegDisplay +
									" Is not a numeric value.");
								return false;
							}
							break;
						// Other data types, such as String, skip the parse and leave dValue at 0
						// for the range check below.
						default:
							//ignore the checking
							break;
					}
					
					// A bound that fails to parse is reported but stays 0, and the check goes on
					// with it.
					bSuccess = double.TryParse(sMinValue, NumberStyles.Any, NumberFormatInfo.InvariantInfo, out dMinValue);
					if (bSuccess == false)
					{
						this.fMainForm.ShowError("Internal Module MinValue XML Error : " + sIndex);
					}
					
					bSuccess = double.TryParse(sMaxValue, NumberStyles.Any, NumberFormatInfo.InvariantInfo, out dMaxValue);
					if (bSuccess == false)
					{
						this.fMainForm.ShowError("Internal Module MaxValue XML Error : " + sIndex);
					}
					
					// Inclusive range: with bounds 0 and 100, a value of 100 passes and 100.5
					// fails.
					if ((dValue < dMinValue) ||
						(dValue > dMaxValue))
					{
						System.Windows.Forms.MessageBox.Show("Register " + sRegDisplay +
							" Is out of range.  Range = " + sMinValue + " to " + sMaxValue);
						return false;
					}
				}
			}

			return true;
		}

		// Save the Data in the Grid
		private void SaveData()
		{
			// first validate the data
			if (ValidateData() == false)
			{
				// Nothing is written when any row fails, and buttonSave stays enabled, which is
				// how the callers tell that a save was refused.
				return;
			}

			// for every data row 
			for (int i = 0; i < iGridCellRows; i++)
			{
				// is this a config item with a predefined range?
				string sIndex = this.MainGrid.Sheets[0].Cells[i, 1].Text;
				int iMRDindex = -1;

                if (sModuleNumber == "1")
                {
                    // first try the user name to find the variable
                    if (false == fMainForm.dictModuleRegisterData.TryGetValue(sIndex, out iMRDindex))
                    {
                        // Same m0 fallback as in ValidateData, so both resolve a row to the same
                        // register.
                        sIndex = "m0" + sIndex.Substring(2);        // try a default name
                        fMainForm.dictModuleRegisterData.TryGetValue(sIndex, out iMRDindex);
                    }
                }
                else
                {
                    // check for the zero address
                    fMainForm.dictModuleRegisterData.TryGetValue(sIndex, out iMRDindex);
                }

				// check to see if we found the module register ok
				if (iMRDindex >= 0)
				{
					// not an enum configuration item?
					if (fMainForm.listModuleRegisterData[iMRDindex].RegisterEnum == "~none~")
					{
						// don't change a read only configuration item
						if (fMainForm.listModuleRegisterData[iMRDindex].RegisterID != "r1")
						{
							// get the new value
							String sNewValue = this.MainGrid.Sheets[0].Cells[i, 2].Text;

							// is the new value the same as the default value?
							if (fMainForm.listModuleRegisterData[iMRDindex].RegisterValueDefault != sNewValue)
							{
								// RegisterValueChanged holds the new value only when it differs
								// from RegisterValueDefault; otherwise the else branch stores
								// MainForm.sValueNotChanged.
								fMainForm.listModuleRegisterData[iMRDindex].RegisterValue = sNewValue;
								fMainForm.listModuleRegisterData[iMRDindex].RegisterValueChanged = sNewValue;
							}
							else
							{
								fMainForm.listModuleRegisterData[iMRDindex].RegisterValue = sNewValue;
								fMainForm.listModuleRegisterData[iMRDindex].RegisterValueChanged = MainForm.sValueNotChanged;
							}
						}
					}
					else
					{
						String sNewText = this.MainGrid.Sheets[0].Cells[i, 2].Text;		// index as value and not enum value?
						// The combo shows enum names, so the chosen text is turned back into its
						// E_Value before comparing it with the default; an unmatched text yields
						// an empty value.
						String sNewValue = GetEnumValueFromEnumText(fMainForm.listModuleRegisterData[iMRDindex].RegisterEnum, sNewText);

						// get the new value
						if (fMainForm.listModuleRegisterData[iMRDindex].RegisterValueDefault != sNewValue)
						{
							fMainForm.listModuleRegisterData[iMRDindex].RegisterValue = sNewValue;
							fMainForm.listModuleRegisterData[iMRDindex].RegisterValueChanged = sNewValue;		// not longer a * changed value
							fMainForm.listModuleRegisterData[iMRDindex].RegisterEnumTextValue = sNewText;
						}
						else
						{
							fMainForm.listModuleRegisterData[iMRDindex].RegisterValue = sNewValue;
							fMainForm.listModuleRegisterData[iMRDindex].RegisterValueChanged = MainForm.sValueNotChanged;		// not longer a * changed value
							fMainForm.listModuleRegisterData[iMRDindex].RegisterEnumTextValue = sNewText;
						}
					}
				}
				else
				{
					this.fMainForm.ShowError("SaveData Error - Register Not Found : " + sIndex);
				}
			}

			// update the xml
			fMainForm.SaveModuleRegisterListToXML();

			// change the save button to grey
			this.buttonSave.Enabled = false;
			// Export becomes available again once the grid and the register list agree.
			this.buttonExport.Enabled = true;
			this.bModifiedFlag = false;
		}

		private void MainGrid_CellClick(object sender, FarPoint.Win.Spread.CellClickEventArgs e)
		{
			// change the save button to green
			if (this.checkBoxProtectData.Checked == false)
			{
				// Any click with protection off, even one that changes nothing, marks the screen
				// as modified and blocks Export until SaveData runs.
				this.buttonSave.Enabled = true;
				this.buttonExport.Enabled = false;
				this.bModifiedFlag = true;
			}

			// check for help button click
			if (e.Column == 3)
			{
				// The help dialog is opened by timer1_Tick about 50 ms later, after this handler
				// has returned.
				iHelpRow = e.Row;
				this.timer1.Enabled = true;
			}
		}

		private void MainGrid_CellDoubleClick(object sender, FarPoint.Win.Spread.CellClickEventArgs e)
		{
			// check for missbehaving users that double click on the readonly text box
			if (e.Column == 2 && checkBoxProtectData.Checked == true)
			{
				MessageBox.Show("Uncheck the 'Protect Mode' checkbox in the lower left corner of the window to change value.");					
			}
		}

		private void MainGrid_TextTipFetch(object sender, FarPoint.Win.Spread.TextTipFetchEventArgs e)
		{
			// is the mouse over the index column
			if (e.Column > 1)
			{
				return;
			}

			// get out of here if the column is the header or footer
			if (e.ColumnFooter || e.ColumnHeader == true)
			{
				return;
			}

			e.TipText = this.MainGrid.Sheets[0].Cells[e.Row, 4].Text;

			if (e.TipText.Length == 0)
			{
				e.TipText = "No description available for this configuration item.";
			}

			e.ShowTip = true;
			e.TipWidth = 200;
			e.WrapText = true;
		}

		private void MainGrid_ComboDropDown(object sender, FarPoint.Win.Spread.EditorNotifyEventArgs e)
		{
			// Each drop-down swaps the combo's list for a new light-yellow ListBox.
			FarPoint.Win.FpCombo fpCombo = (FarPoint.Win.FpCombo)e.EditingControl;

			System.Windows.Forms.ListBox list_box = new System.Windows.Forms.ListBox();
			list_box.BackColor = System.Drawing.Color.LightYellow;
			// Change the ListControl to a Listbox
			fpCombo.ListControl = list_box;
		}

		// import the configuration
		private void buttonImport_Click(object sender, System.EventArgs e)
		{
			// import all the settings
			OpenFileDialog openFileDialog = new OpenFileDialog();  
			
			openFileDialog.Filter = "Module Configuration Files (.cfg)|*.cfg|All Files (*.*)|*.*";  
			openFileDialog.FilterIndex = 1;  
			openFileDialog.Multiselect = false;  

			String sResult = openFileDialog.ShowDialog().ToString();
			if (sResult == "OK")
			{
				// Import is reachable only with protection off. On success the register list is
				// persisted and the grid rebuilt from it, replacing unsaved cell text on this
				// screen, while the Save and Export states are left as they were.
				if (fMainForm.ImportModuleRegisterListToXML(sModuleType, sModuleNumber, openFileDialog.FileName) == true)
				{
					fMainForm.SaveModuleRegisterListToXML();
					this.ShowModuleFeatureConfigItems();
					MessageBox.Show("Module Configuration Imported Successfully","SLATE Module Import Configuration");
				}
				else
				{
					MessageBox.Show("Module Configuration Import FAILED!","SLATE Module Import Configuration");
				}
			}
		}


		private void buttonExport_Click(object sender, System.EventArgs e)
		{
			// export all the settings
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.Filter = "Module Configuration Files (.cfg)|*.cfg|All Files (*.*)|*.*";
			saveFileDialog.Title = "Export Module Configuration Changes";
			// Default name is module name, underscore, module type and ".cfg", with every '/'
			// turned into '_', e.g. "A/B" and "T" give "A_B_T.cfg".
			saveFileDialog.FileName = this.sModuleName + "_" + this.sModuleType + ".cfg";
			saveFileDialog.FileName = saveFileDialog.FileName.Replace('/', '_');

			String sResult = saveFileDialog.ShowDialog().ToString();
			if ((saveFileDialog.FileName != "") && (sResult == "OK"))
			{
                // Only the module number and the chosen path are passed; the grid itself is not
                // read here.
                fMainForm.ExportModuleRegisterListToXML(sModuleNumber, saveFileDialog.FileName);
			}
		}


		private void timer1_Tick(object sender, System.EventArgs e)
		{
			// Disabled first, so the timer fires once per Help click and does not fire again while
			// the modal dialog is open.
			this.timer1.Enabled = false;

			// Column 5 holds the register's index in listModuleRegisterData, set when the row was
			// filled.
			String sRegisterIndex = this.MainGrid.Sheets[0].Cells[iHelpRow, 5].Text;

			ConfigHelpForm helpForm = new ConfigHelpForm();
			helpForm.fMainForm = fMainForm;
			helpForm.fConfigForm = this;
			helpForm.sRegisterIndex = sRegisterIndex;
			helpForm.sRegisterID = this.MainGrid.Sheets[0].Cells[iHelpRow, 1].Text;
			helpForm.sRegisterName = this.MainGrid.Sheets[0].Cells[iHelpRow, 0].Text;
			helpForm.sHelp = this.MainGrid.Sheets[0].Cells[iHelpRow, 4].Text;
			helpForm.StartPosition = FormStartPosition.CenterParent;
			helpForm.ShowDialog();
			// Disposed right after the modal dialog closes, because ShowDialog does not dispose
			// the form on its own.
			helpForm.Dispose();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// components owns timer1, so disposing it also releases the timer along with the form.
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigForm));
			this.panelControl = new System.Windows.Forms.Panel();
			this.buttonExport = new System.Windows.Forms.Button();
			this.buttonImport = new System.Windows.Forms.Button();
			this.checkBoxProtectData = new System.Windows.Forms.CheckBox();
			this.buttonSave = new System.Windows.Forms.Button();
			this.buttonClose = new System.Windows.Forms.Button();
			this.buttonNext = new System.Windows.Forms.Button();
			this.buttonPrevious = new System.Windows.Forms.Button();
			this.MainGrid = new FarPoint.Win.Spread.FpSpread();
			this.MainGrid_Sheet1 = new FarPoint.Win.Spread.SheetView();
			this.txtCategory = new System.Windows.Forms.Label();
			this.txtDeviceName = new System.Windows.Forms.Label();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.panelControl.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.MainGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.MainGrid_Sheet1)).BeginInit();
			this.SuspendLayout();
			// 
			// panelControl
			// 
			this.panelControl.Anchor = (((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.panelControl.AutoScroll = true;
			this.panelControl.Controls.Add(this.buttonExport);
			this.panelControl.Controls.Add(this.buttonImport);
			this.panelControl.Controls.Add(this.checkBoxProtectData);
			this.panelControl.Controls.Add(this.buttonSave);
			this.panelControl.Controls.Add(this.buttonClose);
			this.panelControl.Controls.Add(this.buttonNext);
			this.panelControl.Controls.Add(this.buttonPrevious);
			this.panelControl.Location = new System.Drawing.Point(0, 466);
			this.panelControl.Name = "panelControl";
			this.panelControl.Size = new System.Drawing.Size(986, 78);
			this.panelControl.TabIndex = 4;
			// 
			// buttonExport
			// 
			this.buttonExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonExport.Location = new System.Drawing.Point(168, 41);
			this.buttonExport.Name = "buttonExport";
			this.buttonExport.Size = new System.Drawing.Size(132, 23);
			this.buttonExport.TabIndex = 9;
			this.buttonExport.Text = "Export Config";
			this.buttonExport.UseVisualStyleBackColor = true;
			this.buttonExport.Click += new System.EventHandler(this.buttonExport_Click);
			// 
			// buttonImport
			// 
			this.buttonImport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonImport.Location = new System.Drawing.Point(168, 13);
			this.buttonImport.Name = "buttonImport";
			this.buttonImport.Size = new System.Drawing.Size(132, 23);
			this.buttonImport.TabIndex = 8;
			this.buttonImport.Text = "Import Config";
			this.buttonImport.UseVisualStyleBackColor = true;
			this.buttonImport.Click += new System.EventHandler(this.buttonImport_Click);
			// 
			// checkBoxProtectData
			// 
			this.checkBoxProtectData.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.checkBoxProtectData.AutoSize = true;
			this.checkBoxProtectData.Location = new System.Drawing.Point(27, 47);
			this.checkBoxProtectData.Name = "checkBoxProtectData";
			this.checkBoxProtectData.Size = new System.Drawing.Size(90, 17);
			this.checkBoxProtectData.TabIndex = 7;
			this.checkBoxProtectData.Text = "Protect Mode";
			this.checkBoxProtectData.UseVisualStyleBackColor = true;
			this.checkBoxProtectData.CheckedChanged += new System.EventHandler(this.checkBoxProtectData_CheckedChanged);
			// 
			// buttonSave
			// 
			this.buttonSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonSave.Enabled = false;
			this.buttonSave.Location = new System.Drawing.Point(322, 41);
			this.buttonSave.Name = "buttonSave";
			this.buttonSave.Size = new System.Drawing.Size(96, 23);
			this.buttonSave.TabIndex = 6;
			this.buttonSave.Text = "Save";
			this.buttonSave.UseVisualStyleBackColor = true;
			this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
			// 
			// buttonClose
			// 
			this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonClose.Location = new System.Drawing.Point(439, 41);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new System.Drawing.Size(91, 23);
			this.buttonClose.TabIndex = 5;
			this.buttonClose.Text = "Close";
			this.buttonClose.UseVisualStyleBackColor = true;
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// buttonNext
			// 
			this.buttonNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonNext.Location = new System.Drawing.Point(725, 41);
			this.buttonNext.Name = "buttonNext";
			this.buttonNext.Size = new System.Drawing.Size(82, 23);
			this.buttonNext.TabIndex = 4;
			this.buttonNext.Text = "Next >>";
			this.buttonNext.UseVisualStyleBackColor = true;
			this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
			// 
			// buttonPrevious
			// 
			this.buttonPrevious.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonPrevious.Location = new System.Drawing.Point(624, 41);
			this.buttonPrevious.Name = "buttonPrevious";
			this.buttonPrevious.Size = new System.Drawing.Size(84, 23);
			this.buttonPrevious.TabIndex = 3;
			this.buttonPrevious.Text = "<< Previous";
			this.buttonPrevious.UseVisualStyleBackColor = true;
			this.buttonPrevious.Click += new System.EventHandler(this.buttonPrevious_Click);
			// 
			// MainGrid
			// 
			this.MainGrid.AccessibleDescription = "MainGrid, Sheet1, Row 0, Column 0, ";
			this.MainGrid.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.MainGrid.Location = new System.Drawing.Point(0, 47);
			this.MainGrid.Name = "MainGrid";
			this.MainGrid.ScrollBarTrackPolicy = FarPoint.Win.Spread.ScrollBarTrackPolicy.Both;
			this.MainGrid.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
            this.MainGrid_Sheet1});
			this.MainGrid.Size = new System.Drawing.Size(986, 414);
			this.MainGrid.TabIndex = 5;
			this.MainGrid.TextTipFetch += new FarPoint.Win.Spread.TextTipFetchEventHandler(this.MainGrid_TextTipFetch);
			this.MainGrid.CellClick += new FarPoint.Win.Spread.CellClickEventHandler(this.MainGrid_CellClick);
			this.MainGrid.CellDoubleClick += new FarPoint.Win.Spread.CellClickEventHandler(this.MainGrid_CellDoubleClick);
			this.MainGrid.ComboDropDown += new FarPoint.Win.Spread.EditorNotifyEventHandler(this.MainGrid_ComboDropDown);
			// 
			// MainGrid_Sheet1
			// 
			this.MainGrid_Sheet1.Reset();
			this.MainGrid_Sheet1.SheetName = "Sheet1";
			// Formulas and custom names must be loaded with R1C1 reference style
			this.MainGrid_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.R1C1;
			this.MainGrid_Sheet1.ColumnCount = 6;
			this.MainGrid_Sheet1.ActiveSkin = new FarPoint.Win.Spread.SheetSkin("CustomSkin1", System.Drawing.SystemColors.Control, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.LightGray, FarPoint.Win.Spread.GridLines.Both, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.WhiteSmoke, System.Drawing.Color.Empty, false, false, false, false, false, true, false, true, "ColumnHeaderEnhanced", "ColumnFooterEnhanced", "RowHeaderEnhanced", "DataAreaDefault", "CornerEnhanced");
			this.MainGrid_Sheet1.ColumnFooter.Columns.Default.VisualStyles = FarPoint.Win.VisualStyles.Off;
			this.MainGrid_Sheet1.ColumnFooter.DefaultStyle.NoteIndicatorColor = System.Drawing.Color.Red;
			this.MainGrid_Sheet1.ColumnFooter.DefaultStyle.Parent = "ColumnFooterEnhanced";
			this.MainGrid_Sheet1.ColumnFooter.Rows.Default.VisualStyles = FarPoint.Win.VisualStyles.Off;
			this.MainGrid_Sheet1.ColumnFooterSheetCornerStyle.NoteIndicatorColor = System.Drawing.Color.Red;
			this.MainGrid_Sheet1.ColumnFooterSheetCornerStyle.Parent = "CornerEnhanced";
			this.MainGrid_Sheet1.ColumnHeader.Cells.Get(0, 0).Value = "Name";
			this.MainGrid_Sheet1.ColumnHeader.Cells.Get(0, 1).Value = "ID";
			this.MainGrid_Sheet1.ColumnHeader.Cells.Get(0, 2).Value = "Setting";
			this.MainGrid_Sheet1.ColumnHeader.Cells.Get(0, 3).Value = "Help";
			this.MainGrid_Sheet1.ColumnHeader.Cells.Get(0, 4).Value = "Description";
			this.MainGrid_Sheet1.ColumnHeader.Cells.Get(0, 5).Value = "Index";
			this.MainGrid_Sheet1.ColumnHeader.Columns.Default.VisualStyles = FarPoint.Win.VisualStyles.Off;
			this.MainGrid_Sheet1.ColumnHeader.DefaultStyle.NoteIndicatorColor = System.Drawing.Color.Red;
			this.MainGrid_Sheet1.ColumnHeader.DefaultStyle.Parent = "ColumnHeaderEnhanced";
			this.MainGrid_Sheet1.ColumnHeader.Rows.Default.VisualStyles = FarPoint.Win.VisualStyles.Off;
			this.MainGrid_Sheet1.Columns.Get(0).HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
			this.MainGrid_Sheet1.Columns.Get(0).Label = "Name";
			this.MainGrid_Sheet1.Columns.Get(0).Locked = true;
			this.MainGrid_Sheet1.Columns.Get(0).Width = 281F;
			this.MainGrid_Sheet1.Columns.Get(1).HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
			this.MainGrid_Sheet1.Columns.Get(1).Label = "ID";
			this.MainGrid_Sheet1.Columns.Get(1).Locked = true;
			this.MainGrid_Sheet1.Columns.Get(1).Width = 72F;
			this.MainGrid_Sheet1.Columns.Get(2).HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
			this.MainGrid_Sheet1.Columns.Get(2).Label = "Setting";
			this.MainGrid_Sheet1.Columns.Get(2).Width = 209F;
			this.MainGrid_Sheet1.Columns.Get(3).HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
			this.MainGrid_Sheet1.Columns.Get(3).Label = "Help";
			this.MainGrid_Sheet1.Columns.Get(3).Locked = true;
			this.MainGrid_Sheet1.Columns.Get(3).Width = 92F;
			this.MainGrid_Sheet1.Columns.Get(4).Label = "Description";
			this.MainGrid_Sheet1.Columns.Get(4).Visible = false;
			this.MainGrid_Sheet1.Columns.Get(4).Width = 212F;
			this.MainGrid_Sheet1.Columns.Get(5).Label = "Index";
			this.MainGrid_Sheet1.Columns.Get(5).Visible = false;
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
			this.MainGrid_Sheet1.ZoomFactor = 1.4F;
			this.MainGrid_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.A1;
			// 
			// txtCategory
			// 
			this.txtCategory.AutoSize = true;
			this.txtCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtCategory.Location = new System.Drawing.Point(305, 15);
			this.txtCategory.Name = "txtCategory";
			this.txtCategory.Size = new System.Drawing.Size(75, 16);
			this.txtCategory.TabIndex = 6;
			this.txtCategory.Text = "txtCategory";
			// 
			// txtDeviceName
			// 
			this.txtDeviceName.AutoSize = true;
			this.txtDeviceName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtDeviceName.Location = new System.Drawing.Point(12, 15);
			this.txtDeviceName.Name = "txtDeviceName";
			this.txtDeviceName.Size = new System.Drawing.Size(100, 16);
			this.txtDeviceName.TabIndex = 7;
			this.txtDeviceName.Text = "txtDeviceName";
			// 
			// timer1
			// 
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// ConfigForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(988, 544);
			this.Controls.Add(this.txtDeviceName);
			this.Controls.Add(this.txtCategory);
			this.Controls.Add(this.MainGrid);
			this.Controls.Add(this.panelControl);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "ConfigForm";
			this.Text = "ConfigForm";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ConfigForm_FormClosing);
			this.Load += new System.EventHandler(this.ConfigForm_Load);
			this.panelControl.ResumeLayout(false);
			this.panelControl.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.MainGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.MainGrid_Sheet1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
