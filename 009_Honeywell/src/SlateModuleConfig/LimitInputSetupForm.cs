/*
 * Edits the input cells of a limit module through MainForm's register store. Load lists the "Cell"
 * captions of register 202 and records in listInputIndex the zero-based input index behind each,
 * so a combo position maps to a block of registers. ShowInput fills the type, subtype, drive,
 * seven values and units while bLoading is set. Later edits enable Save, and SaveData validates
 * the numbers and drive before writing the non-empty fields and asking MainForm to save. The
 * subtype list, drive row and unit captions follow the selected type through LoadSubtypes and
 * ShowUnits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace SlateModuleConfig
{
	/// <summary>
	/// Limit module input setup: for one input cell, its I/O type and subtype, drive, input and
	/// output ranges, offset, sensor fault limits and output units. Saved to SlateModuleConfig.xml.
	/// </summary>
	public class LimitInputSetupForm : Form
	{
		#region Data

		/// <summary>
		/// Set by the caller before the form is shown; every register read and write goes through
		/// fMainForm for this module number.
		/// </summary>
		public MainForm fMainForm;
		public string sModuleNumber;

		// Register layout of the limit module: the inputs are the "Cell ..." entries of register
		// 202's enum (value 1 is the first input); input n owns 12 registers from 652 + n * 12.
		private const int CAPTIONS_REGISTER = 202;
		private const int INPUT_START = 652;
		private const int INPUT_OFFSET = 12;
		/// <summary>
		/// Offsets within an input block: the seven values take offsets 3 to 9 in sValueNames
		/// order, and units take offset 10.
		/// </summary>
		private const int INPUT_TYPE = 0;
		private const int INPUT_SUBTYPE = 1;
		private const int INPUT_DRIVE = 2;
		private const int INPUT_VALUES = 3;
		private const int INPUT_UNITS = 10;
		private static readonly string[] sValueNames = { "Input Low", "Input High", "Output Low", "Output High", "Output Offset", "Sensor Fault Low", "Sensor Fault High" };

		// I/O type values of the type register.
		private const int TYPE_POTENTIOMETER = 2;
		private const int TYPE_RTD = 16;
		private const int TYPE_BRIDGE = 17;

		// The subtypes offered for a type; other types have no subtype choice.
		private static readonly Dictionary<int, int[]> dictSubtypes = new Dictionary<int, int[]>
		{
			{ 4, new[] { 21, 22, 23, 24, 25 } },
			{ 20, new[] { 21, 22, 23, 24, 25 } },
			{ 3, new[] { 2, 3, 4 } },
			{ 19, new[] { 2 } },
			{ TYPE_RTD, new[] { 11, 13, 14 } },
		};

		/// <summary>
		/// The zero-based input index for each comboBoxInput item, in the same order.
		/// </summary>
		private List<int> listInputIndex = new List<int>();
		/// <summary>
		/// Stays -1 until an input is chosen; SaveData does nothing while it is.
		/// </summary>
		private int iInputIndex = -1;
		/// <summary>
		/// True while the form fills controls itself, so the handlers neither react nor mark
		/// changes.
		/// </summary>
		private bool bLoading;

		private Label[] labelValue = new Label[sValueNames.Length];
		private TextBox[] textBoxValue = new TextBox[sValueNames.Length];
		private Label[] labelValueUnits = new Label[sValueNames.Length];

		private IContainer components;
		private Label labelInput;
		private ComboBox comboBoxInput;
		private Label labelType;
		private ComboBox comboBoxType;
		private Label labelSubtype;
		private ComboBox comboBoxSubtype;
		private Label labelDrive;
		private TextBox textBoxDrive;
		private Label labelDriveUnits;
		private Label labelUnitsCategory;
		private ComboBox comboBoxUnitsCategory;
		private Label labelUnitsType;
		private ComboBox comboBoxUnitsType;
		private Button buttonSave;
		private Button buttonClose;

		#endregion

		#region Methods

		public LimitInputSetupForm()
		{
			InitializeComponent();
		}

		private void LimitInputSetupForm_Load(object sender, EventArgs e)
		{
			this.Text = "Limit Module Input Setup - Module " + sModuleNumber;
			// Covers the units category fill and the input list build, so their selection events
			// are ignored until the first input is picked.
			bLoading = true;
			fMainForm.LoadComboboxWithUnitsCategories(comboBoxUnitsCategory);
			MainForm.ModuleRegisterData objCaptions = fMainForm.GetModuleRegister(sModuleNumber, CAPTIONS_REGISTER);
			if (objCaptions != null)
			{
				fMainForm.LoadComboBoxEnums(comboBoxInput, objCaptions.RegisterEnum);
				// Walks backwards so that RemoveAt does not shift items not yet checked.
				for (int i = comboBoxInput.Items.Count - 1; i >= 0; i--)
				{
					if (!comboBoxInput.Items[i].ToString().StartsWith("Cell "))
					{
						comboBoxInput.Items.RemoveAt(i);
					}
				}
				foreach (object objCaption in comboBoxInput.Items)
				{
					// Example: a caption with enum value 3 gives input index 2, whose registers
					// start at 652 + 24 = 676.
					listInputIndex.Add(Convert.ToInt32(fMainForm.GetEnumValueFromEnumText(objCaptions.RegisterEnum, objCaption.ToString())) - 1);
				}
				// Cleared while still loading, so selecting item 0 below always raises a change
				// that loads the first input.
				comboBoxInput.SelectedIndex = -1;
			}
			bLoading = false;
			// With no register 202 or no "Cell" captions, nothing is selected and iInputIndex
			// stays -1.
			if (comboBoxInput.Items.Count > 0)
			{
				comboBoxInput.SelectedIndex = 0;
			}
		}

		private int InputRegister(int iOffset)
		{
			// Example: input index 1 with offset 5 (Output Low) gives 652 + 12 + 5 = 669.
			return INPUT_START + iInputIndex * INPUT_OFFSET + iOffset;
		}

		// An empty value leaves the register as it is.
		private void SetRegisterValue(int iRegister, string sValue)
		{
			if (sValue != "")
			{
				fMainForm.SetModuleRegisterValue(sModuleNumber, iRegister, sValue);
			}
		}

		private string GetRegisterValue(int iRegister)
		{
			MainForm.ModuleRegisterData objRegister = fMainForm.GetModuleRegister(sModuleNumber, iRegister);
			return (objRegister == null) ? "" : objRegister.RegisterValue;
		}

		private string GetRegisterEnum(int iRegister)
		{
			MainForm.ModuleRegisterData objRegister = fMainForm.GetModuleRegister(sModuleNumber, iRegister);
			return (objRegister == null) ? "~none~" : objRegister.RegisterEnum;
		}

		private int SelectedType()
		{
			string sValue = (comboBoxType.SelectedItem == null) ? "" : fMainForm.GetEnumValueFromEnumText(GetRegisterEnum(InputRegister(INPUT_TYPE)), comboBoxType.SelectedItem.ToString());
			// No selection or an empty value gives 0, which is not a dictSubtypes key and matches
			// no units case.
			return (sValue == "") ? 0 : Convert.ToInt32(sValue);
		}

		// Lists the subtypes the type allows and selects the first; a type without a choice keeps
		// the first subtype of the register with the list hidden.
		private void LoadSubtypes()
		{
			int iType = SelectedType();
			string sEnumID = GetRegisterEnum(InputRegister(INPUT_SUBTYPE));
			fMainForm.LoadComboBoxEnums(comboBoxSubtype, sEnumID);
			if (dictSubtypes.ContainsKey(iType))
			{
				for (int i = comboBoxSubtype.Items.Count - 1; i >= 0; i--)
				{
					// Keeps only the items whose register value is in the allowed list; for
					// example, type 3 keeps subtype values 2, 3 and 4.
					if (Array.IndexOf(dictSubtypes[iType], Convert.ToInt32(fMainForm.GetEnumValueFromEnumText(sEnumID, comboBoxSubtype.Items[i].ToString()))) < 0)
					{
						comboBoxSubtype.Items.RemoveAt(i);
					}
				}
				if (comboBoxSubtype.Items.Count > 0)
				{
					comboBoxSubtype.SelectedIndex = 0;
				}
			}
			// Set for every type, so switching to a type without a choice hides the list again.
			labelSubtype.Visible = dictSubtypes.ContainsKey(iType);
			comboBoxSubtype.Visible = dictSubtypes.ContainsKey(iType);
		}

		private void ShowUnits()
		{
			int iType = SelectedType();
			string sInputUnits = "";
			switch (iType)
			{
				// Maps type values to the units of the input range; any type not listed leaves
				// them empty.
				case TYPE_POTENTIOMETER: case 5: case TYPE_BRIDGE: sInputUnits = "Volts"; break;
				case 3: case 7: case TYPE_RTD: case 19: sInputUnits = "Ohms"; break;
				case 4: case 20: sInputUnits = "mV"; break;
				case 6: sInputUnits = "mA"; break;
				case 8: sInputUnits = "%DC"; break;
				case 9: sInputUnits = "pulse/Rev"; break;
			}
			string sOutputUnits = (comboBoxUnitsType.SelectedItem == null) ? "" : fMainForm.GetUnitsAbbrFromName(comboBoxUnitsType.SelectedItem.ToString());
			for (int i = 0; i < sValueNames.Length; i++)
			{
				// The first two rows (Input Low and Input High) show input units; the rest show
				// the output units chosen below.
				labelValueUnits[i].Text = (i < 2) ? sInputUnits : sOutputUnits;
			}
			// The drive row appears only for potentiometer, RTD and bridge; for RTD its caption
			// shows the allowed range instead of Volts.
			bool bDrive = (iType == TYPE_POTENTIOMETER) || (iType == TYPE_RTD) || (iType == TYPE_BRIDGE);
			labelDrive.Visible = bDrive;
			textBoxDrive.Visible = bDrive;
			labelDriveUnits.Visible = bDrive;
			labelDriveUnits.Text = (iType == TYPE_RTD) ? "1 - 10" : "Volts";
		}

		private void ShowInput()
		{
			bLoading = true;
			string sTypeEnum = GetRegisterEnum(InputRegister(INPUT_TYPE));
			fMainForm.LoadComboBoxEnums(comboBoxType, sTypeEnum);
			comboBoxType.SelectedItem = fMainForm.GetEnumFromValue(sTypeEnum, GetRegisterValue(InputRegister(INPUT_TYPE)));
			LoadSubtypes();
			string sSubtypeEnum = GetRegisterEnum(InputRegister(INPUT_SUBTYPE));
			// LoadSubtypes selected the first allowed subtype; the stored subtype is selected over
			// it here.
			comboBoxSubtype.SelectedItem = fMainForm.GetEnumFromValue(sSubtypeEnum, GetRegisterValue(InputRegister(INPUT_SUBTYPE)));
			textBoxDrive.Text = GetRegisterValue(InputRegister(INPUT_DRIVE));
			// With no drive register the box is disabled, and ValidateData then skips the drive
			// checks.
			textBoxDrive.Enabled = (fMainForm.GetModuleRegister(sModuleNumber, InputRegister(INPUT_DRIVE)) != null);
			for (int i = 0; i < sValueNames.Length; i++)
			{
				textBoxValue[i].Text = GetRegisterValue(InputRegister(INPUT_VALUES + i));
				textBoxValue[i].Enabled = (fMainForm.GetModuleRegister(sModuleNumber, InputRegister(INPUT_VALUES + i)) != null);
			}
			// The category handler returns early here because bLoading is set.
			fMainForm.SetUnitComboBoxValue(comboBoxUnitsCategory, comboBoxUnitsType, GetRegisterValue(InputRegister(INPUT_UNITS)));
			ShowUnits();
			buttonSave.Enabled = false;
			bLoading = false;
		}

		private bool ValidateData()
		{
			double dValue;
			for (int i = 0; i < sValueNames.Length; i++)
			{
				// Every enabled value must parse with the invariant culture; empty text fails as
				// well.
				if (textBoxValue[i].Enabled && !double.TryParse(textBoxValue[i].Text, NumberStyles.Any, NumberFormatInfo.InvariantInfo, out dValue))
				{
					MessageBox.Show(sValueNames[i] + " Is not a numeric value.");
					return false;
				}
			}
			if (!textBoxDrive.Enabled)
			{
				return true;
			}
			if (!double.TryParse(textBoxDrive.Text, NumberStyles.Any, NumberFormatInfo.InvariantInfo, out dValue))
			{
				MessageBox.Show("Drive Is not a numeric value.");
				return false;
			}
			// Only RTD limits the drive: 12 or 0.5 is refused for it, while other types accept any
			// number.
			if ((SelectedType() == TYPE_RTD) && ((dValue < 1) || (dValue > 10)))
			{
				MessageBox.Show("Input value is out of range (1 - 10)");
				return false;
			}
			return true;
		}

		private void SaveData()
		{
			// Nothing is saved before an input is chosen or when validation fails, and Save then
			// stays enabled.
			if (iInputIndex < 0 || !ValidateData())
			{
				return;
			}
			// Each combo is written only when it has a selection, so an empty one keeps its
			// register.
			if (comboBoxType.SelectedItem != null)
			{
				SetRegisterValue(InputRegister(INPUT_TYPE), fMainForm.GetEnumValueFromEnumText(GetRegisterEnum(InputRegister(INPUT_TYPE)), comboBoxType.SelectedItem.ToString()));
			}
			if (comboBoxSubtype.SelectedItem != null)
			{
				SetRegisterValue(InputRegister(INPUT_SUBTYPE), fMainForm.GetEnumValueFromEnumText(GetRegisterEnum(InputRegister(INPUT_SUBTYPE)), comboBoxSubtype.SelectedItem.ToString()));
			}
			// Written even while the drive row is hidden, because visibility does not disable the
			// box.
			SetRegisterValue(InputRegister(INPUT_DRIVE), textBoxDrive.Text);
			for (int i = 0; i < sValueNames.Length; i++)
			{
				SetRegisterValue(InputRegister(INPUT_VALUES + i), textBoxValue[i].Text);
			}
			if (comboBoxUnitsType.SelectedItem != null)
			{
				SetRegisterValue(InputRegister(INPUT_UNITS), fMainForm.GetUnitsNumberFromUnitsName(comboBoxUnitsType.SelectedItem.ToString()));
			}
			fMainForm.SaveModuleRegisterListToXML();
			buttonSave.Enabled = false;
		}

		private void AskToSave(string sWhen)
		{
			if (buttonSave.Enabled == true)
			{
				if (MessageBox.Show("Do you wish to save your changes" + sWhen, "Save Data Warning", MessageBoxButtons.YesNo) == DialogResult.Yes)
				{
					SaveData();
				}
				// Save is disabled whatever the answer, so the question comes up only once for
				// each set of edits.
				buttonSave.Enabled = false;
			}
		}

		private void comboBoxInput_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Ignores the selection changes made while Load builds the list.
			if (bLoading)
			{
				return;
			}
			// Asked before iInputIndex changes, so a save still writes the input being left.
			AskToSave(" before changing to another input?");
			iInputIndex = listInputIndex[comboBoxInput.SelectedIndex];
			ShowInput();
		}

		// A new type selects its first subtype and the drive default: 1 for RTD, otherwise 0.
		private void comboBoxType_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (bLoading)
			{
				return;
			}
			// bLoading keeps the subtype refill and the drive text from calling Control_Changed;
			// Save is enabled once at the end instead.
			bLoading = true;
			LoadSubtypes();
			textBoxDrive.Text = (SelectedType() == TYPE_RTD) ? "1" : "0";
			ShowUnits();
			bLoading = false;
			buttonSave.Enabled = true;
		}

		private void comboBoxUnitsCategory_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (bLoading)
			{
				return;
			}
			// Refills the output units list for the newly chosen category.
			fMainForm.LoadComboboxWithUnitsTypes(comboBoxUnitsCategory, comboBoxUnitsType);
		}

		private void Control_Changed(object sender, EventArgs e)
		{
			if (!bLoading)
			{
				// Refreshes the unit captions and drive row, since the units type or subtype may
				// have changed.
				ShowUnits();
				buttonSave.Enabled = true;
			}
		}

		private void buttonSave_Click(object sender, EventArgs e)
		{
			SaveData();
		}

		private void buttonClose_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void LimitInputSetupForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			AskToSave(" before closing?");
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Designer

		// The rows of the range, offset and fault values.
		private void CreateRows()
		{
			for (int i = 0; i < sValueNames.Length; i++)
			{
				this.labelValue[i] = new Label();
				this.labelValue[i].AutoSize = true;
				// Rows sit 27 pixels apart from y 120, so Sensor Fault High (index 6) has its box
				// at 120 + 162 = 282, above the units rows at 313.
				this.labelValue[i].Location = new Point(12, 123 + i * 27);
				this.labelValue[i].Text = sValueNames[i] + ":";
				this.textBoxValue[i] = new TextBox();
				this.textBoxValue[i].Location = new Point(130, 120 + i * 27);
				this.textBoxValue[i].Size = new Size(120, 20);
				this.textBoxValue[i].TextChanged += new EventHandler(this.Control_Changed);
				// A units caption to the right of each box, filled in by ShowUnits.
				this.labelValueUnits[i] = new Label();
				this.labelValueUnits[i].AutoSize = true;
				this.labelValueUnits[i].Location = new Point(260, 123 + i * 27);
				this.Controls.Add(this.labelValue[i]);
				this.Controls.Add(this.textBoxValue[i]);
				this.Controls.Add(this.labelValueUnits[i]);
			}
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(LimitInputSetupForm));
			this.labelInput = new Label();
			this.comboBoxInput = new ComboBox();
			this.labelType = new Label();
			this.comboBoxType = new ComboBox();
			this.labelSubtype = new Label();
			this.comboBoxSubtype = new ComboBox();
			this.labelDrive = new Label();
			this.textBoxDrive = new TextBox();
			this.labelDriveUnits = new Label();
			this.labelUnitsCategory = new Label();
			this.comboBoxUnitsCategory = new ComboBox();
			this.labelUnitsType = new Label();
			this.comboBoxUnitsType = new ComboBox();
			this.buttonSave = new Button();
			this.buttonClose = new Button();
			this.SuspendLayout();
			CreateRows();
			// 
			// labelInput
			// 
			this.labelInput.AutoSize = true;
			this.labelInput.Location = new Point(12, 15);
			this.labelInput.Name = "labelInput";
			this.labelInput.Text = "Input:";
			// 
			// comboBoxInput
			// 
			this.comboBoxInput.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxInput.Location = new Point(130, 12);
			this.comboBoxInput.Name = "comboBoxInput";
			this.comboBoxInput.Size = new Size(200, 21);
			this.comboBoxInput.TabIndex = 0;
			this.comboBoxInput.SelectedIndexChanged += new EventHandler(this.comboBoxInput_SelectedIndexChanged);
			// 
			// labelType
			// 
			this.labelType.AutoSize = true;
			this.labelType.Location = new Point(12, 42);
			this.labelType.Name = "labelType";
			this.labelType.Text = "Input Type:";
			// 
			// comboBoxType
			// 
			this.comboBoxType.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxType.Location = new Point(130, 39);
			this.comboBoxType.Name = "comboBoxType";
			this.comboBoxType.Size = new Size(200, 21);
			this.comboBoxType.TabIndex = 1;
			this.comboBoxType.SelectedIndexChanged += new EventHandler(this.comboBoxType_SelectedIndexChanged);
			// 
			// labelSubtype
			// 
			this.labelSubtype.AutoSize = true;
			this.labelSubtype.Location = new Point(12, 69);
			this.labelSubtype.Name = "labelSubtype";
			this.labelSubtype.Text = "Input Subtype:";
			// 
			// comboBoxSubtype
			// 
			this.comboBoxSubtype.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxSubtype.Location = new Point(130, 66);
			this.comboBoxSubtype.Name = "comboBoxSubtype";
			this.comboBoxSubtype.Size = new Size(200, 21);
			this.comboBoxSubtype.TabIndex = 2;
			this.comboBoxSubtype.SelectedIndexChanged += new EventHandler(this.Control_Changed);
			// 
			// labelDrive
			// 
			this.labelDrive.AutoSize = true;
			this.labelDrive.Location = new Point(12, 96);
			this.labelDrive.Name = "labelDrive";
			this.labelDrive.Text = "Drive:";
			// 
			// textBoxDrive
			// 
			this.textBoxDrive.Location = new Point(130, 93);
			this.textBoxDrive.Name = "textBoxDrive";
			this.textBoxDrive.Size = new Size(120, 20);
			this.textBoxDrive.TabIndex = 3;
			this.textBoxDrive.TextChanged += new EventHandler(this.Control_Changed);
			// 
			// labelDriveUnits
			// 
			this.labelDriveUnits.AutoSize = true;
			this.labelDriveUnits.Location = new Point(260, 96);
			this.labelDriveUnits.Name = "labelDriveUnits";
			// 
			// labelUnitsCategory
			// 
			this.labelUnitsCategory.AutoSize = true;
			this.labelUnitsCategory.Location = new Point(12, 316);
			this.labelUnitsCategory.Name = "labelUnitsCategory";
			this.labelUnitsCategory.Text = "Units Category:";
			// 
			// comboBoxUnitsCategory
			// 
			this.comboBoxUnitsCategory.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxUnitsCategory.Location = new Point(130, 313);
			this.comboBoxUnitsCategory.Name = "comboBoxUnitsCategory";
			this.comboBoxUnitsCategory.Size = new Size(200, 21);
			this.comboBoxUnitsCategory.TabIndex = 4;
			this.comboBoxUnitsCategory.SelectedIndexChanged += new EventHandler(this.comboBoxUnitsCategory_SelectedIndexChanged);
			// 
			// labelUnitsType
			// 
			this.labelUnitsType.AutoSize = true;
			this.labelUnitsType.Location = new Point(12, 343);
			this.labelUnitsType.Name = "labelUnitsType";
			this.labelUnitsType.Text = "Output Units:";
			// 
			// comboBoxUnitsType
			// 
			this.comboBoxUnitsType.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxUnitsType.Location = new Point(130, 340);
			this.comboBoxUnitsType.Name = "comboBoxUnitsType";
			this.comboBoxUnitsType.Size = new Size(200, 21);
			this.comboBoxUnitsType.TabIndex = 5;
			this.comboBoxUnitsType.SelectedIndexChanged += new EventHandler(this.Control_Changed);
			// 
			// buttonSave
			// 
			this.buttonSave.Enabled = false;
			this.buttonSave.Location = new Point(100, 380);
			this.buttonSave.Name = "buttonSave";
			this.buttonSave.Size = new Size(96, 29);
			this.buttonSave.TabIndex = 6;
			this.buttonSave.Text = "Save";
			this.buttonSave.UseVisualStyleBackColor = true;
			this.buttonSave.Click += new EventHandler(this.buttonSave_Click);
			// 
			// buttonClose
			// 
			this.buttonClose.Location = new Point(216, 380);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new Size(96, 29);
			this.buttonClose.TabIndex = 7;
			this.buttonClose.Text = "Close";
			this.buttonClose.UseVisualStyleBackColor = true;
			this.buttonClose.Click += new EventHandler(this.buttonClose_Click);
			// 
			// LimitInputSetupForm
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(412, 421);
			this.Controls.Add(this.buttonClose);
			this.Controls.Add(this.buttonSave);
			this.Controls.Add(this.comboBoxUnitsType);
			this.Controls.Add(this.labelUnitsType);
			this.Controls.Add(this.comboBoxUnitsCategory);
			this.Controls.Add(this.labelUnitsCategory);
			this.Controls.Add(this.labelDriveUnits);
			this.Controls.Add(this.textBoxDrive);
			this.Controls.Add(this.labelDrive);
			this.Controls.Add(this.comboBoxSubtype);
			this.Controls.Add(this.labelSubtype);
			this.Controls.Add(this.comboBoxType);
			this.Controls.Add(this.labelType);
			this.Controls.Add(this.comboBoxInput);
			this.Controls.Add(this.labelInput);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LimitInputSetupForm";
			this.Text = "Limit Module Input Setup";
			this.FormClosing += new FormClosingEventHandler(this.LimitInputSetupForm_FormClosing);
			this.Load += new EventHandler(this.LimitInputSetupForm_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
