/*
 * Edits one annunciator module through the main form, which owns the register list, enum lookups
 * and module texts; this form only reads and writes through it. Choosing an analyzer fills every
 * control from that analyzer's registers and texts, with bLoading set so the fills are not counted
 * as edits. Any user change enables Save, and that button also serves as the unsaved-changes flag:
 * switching analyzer or closing asks to save first. Saving writes the registers and changed texts,
 * saves both files and refreshes the analyzer list so a renamed analyzer shows its new name.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SlateModuleConfig
{
	/// <summary>
	/// Annunciator module wizard: for one of the six analyzers, its name, enable, trigger and
	/// implied-final registers, the option of each of its fourteen inputs, the inputs' names and
	/// the analyzer's diagnostic texts. Registers go to SlateModuleConfig.xml, texts to the
	/// module text file (SlateStrings_OEM.xml).
	/// </summary>
	public class AnnunciatorWizardForm : Form
	{
		#region Data

		/// <summary>
		/// Must be set, together with the module fields below, before the form is shown, because
		/// Load uses them.
		/// </summary>
		public MainForm fMainForm;
		public string sModuleName;
		public string sModuleType;
		/// <summary>
		/// Module number as text. ShowAnalyzer and SaveData convert it to int for text lookups, so
		/// it must be numeric.
		/// </summary>
		public string sModuleNumber;
		public string sModuleUUID;

		// Register layout of the annunciator module: six analyzers of 24 registers from 200, the
		// analyzer's inputs from its register 7 on; the input names are the Name texts of the
		// state registers 101, 103, ... The diagnostic texts are the texts of the status
		// register's enums 30 to 36.
		private const int ANALYZER_COUNT = 6;
		private const int ANALYZER_START = 200;
		private const int ANALYZER_OFFSET = 24;
		private const int ANALYZER_ENABLE = 1;
		private const int ANALYZER_STATUS = 3;
		private const int ANALYZER_INPUT = 7;
		private const int ANALYZER_TRIGGER_MODULE = 21;
		private const int ANALYZER_TRIGGER_TYPE = 22;
		private const int ANALYZER_IMPLIED_FINAL = 23;
		private const int INPUT_COUNT = 14;
		private const int INPUT_STATE_START = 101;
		private const int TEXT_TYPE_NAME = 1;
		private const int TEXT_TYPE_ENUM = 10;
		private const int DIAGNOSTIC_ENUM_START = 30;
		private static readonly string[] sDiagnosticLabels = { "Junction A", "Junction B", "Implied Final", "When all are on", "When unknown", "When inactive", "Configuration error" };

		/// <summary>
		/// Index of the analyzer whose registers the controls show. It is -1 until the first
		/// selection, and AnalyzerRegister is only called after that.
		/// </summary>
		private int iAnalyzerIndex = -1;
		/// <summary>
		/// True while code fills the controls, so their change events neither enable Save nor run
		/// the analyzer switch.
		/// </summary>
		private bool bLoading;

		private Label[] labelInput = new Label[INPUT_COUNT];
		private TextBox[] textBoxInput = new TextBox[INPUT_COUNT];
		private ComboBox[] comboBoxInput = new ComboBox[INPUT_COUNT];
		private Label[] labelText = new Label[sDiagnosticLabels.Length];
		private TextBox[] textBoxText = new TextBox[sDiagnosticLabels.Length];

		private IContainer components;
		private Label labelAnalyzer;
		private ComboBox comboBoxAnalyzer;
		private Label labelName;
		private TextBox textBoxName;
		private Label labelEnable;
		private ComboBox comboBoxEnable;
		private Label labelTriggerModule;
		private ComboBox comboBoxTriggerModule;
		private Label labelTriggerType;
		private ComboBox comboBoxTriggerType;
		private CheckBox checkBoxImpliedFinal;
		private GroupBox groupBoxInputs;
		private GroupBox groupBoxTexts;
		private Button buttonSave;
		private Button buttonClose;

		#endregion

		#region Methods

		public AnnunciatorWizardForm()
		{
			InitializeComponent();
		}

		private void AnnunciatorWizardForm_Load(object sender, EventArgs e)
		{
			this.Text = "Annunciator Configuration Wizard - " + sModuleName;
			// The texts must be loaded before ShowAnalyzer reads the input names and diagnostic
			// texts.
			fMainForm.ReadModuleEditStringsListXML(fMainForm.sModuleTextXMLFileName);

			// Item 0 is None and item i+1 is listSelectedModuleData[i]; ShowAnalyzer and SaveData
			// rely on this offset of one.
			comboBoxTriggerModule.Items.Add("None");
			foreach (MainForm.ModuleData objModule in fMainForm.listSelectedModuleData)
			{
				comboBoxTriggerModule.Items.Add(objModule.iModuleNumber.ToString() + " - " + objModule.sModuleName);
			}
			FillAnalyzerList();
			// Raises SelectedIndexChanged with bLoading false, which shows analyzer 1. Save is
			// still disabled, so no prompt appears.
			comboBoxAnalyzer.SelectedIndex = 0;
		}

		private void FillAnalyzerList()
		{
			bLoading = true;
			comboBoxAnalyzer.Items.Clear();
			for (int i = 0; i < ANALYZER_COUNT; i++)
			{
				// Register 200 + 24i holds analyzer i's name (200, 224, up to 320). A missing
				// register shows an empty name.
				MainForm.ModuleRegisterData objName = fMainForm.GetModuleRegister(sModuleNumber, ANALYZER_START + i * ANALYZER_OFFSET);
				comboBoxAnalyzer.Items.Add((i + 1).ToString() + " - " + (objName == null ? "" : objName.RegisterValue));
			}
			bLoading = false;
		}

		private int AnalyzerRegister(int iOffset)
		{
			// For example, the third analyzer (index 2) with trigger type offset 22 gives 200 + 48
			// + 22 = 270.
			return ANALYZER_START + iAnalyzerIndex * ANALYZER_OFFSET + iOffset;
		}

		private void ShowEnumRegister(ComboBox objComboBox, int iRegister)
		{
			MainForm.ModuleRegisterData objRegister = fMainForm.GetModuleRegister(sModuleNumber, iRegister);
			objComboBox.Items.Clear();
			// If the register does not exist, the list is left empty and disabled;
			// SaveEnumRegister then receives null and writes nothing.
			objComboBox.Enabled = (objRegister != null);
			if (objRegister != null)
			{
				fMainForm.LoadComboBoxEnums(objComboBox, objRegister.RegisterEnum);
				objComboBox.SelectedItem = fMainForm.GetEnumFromValue(objRegister.RegisterEnum, objRegister.RegisterValue);
			}
		}

		// An enum text without a value ("") leaves the register as it is.
		private void SaveEnumRegister(int iRegister, string sEnumText)
		{
			MainForm.ModuleRegisterData objRegister = fMainForm.GetModuleRegister(sModuleNumber, iRegister);
			if ((objRegister != null) && (sEnumText != null))
			{
				string sValue = fMainForm.GetEnumValueFromEnumText(objRegister.RegisterEnum, sEnumText);
				if (sValue != "")
				{
					fMainForm.SetModuleRegisterValue(sModuleNumber, iRegister, sValue);
				}
			}
		}

		private void ShowAnalyzer()
		{
			bLoading = true;
			int iModule = Convert.ToInt32(sModuleNumber);

			MainForm.ModuleRegisterData objRegister = fMainForm.GetModuleRegister(sModuleNumber, AnalyzerRegister(0));
			textBoxName.Enabled = (objRegister != null);
			textBoxName.Text = (objRegister == null) ? "" : objRegister.RegisterValue;
			ShowEnumRegister(comboBoxEnable, AnalyzerRegister(ANALYZER_ENABLE));
			ShowEnumRegister(comboBoxTriggerType, AnalyzerRegister(ANALYZER_TRIGGER_TYPE));

			objRegister = fMainForm.GetModuleRegister(sModuleNumber, AnalyzerRegister(ANALYZER_TRIGGER_MODULE));
			comboBoxTriggerModule.Enabled = (objRegister != null);
			// Defaults to None, so a stored module number that matches no selected module also
			// shows None.
			comboBoxTriggerModule.SelectedIndex = 0;
			for (int i = 0; (objRegister != null) && (i < fMainForm.listSelectedModuleData.Count); i++)
			{
				if (fMainForm.listSelectedModuleData[i].iModuleNumber.ToString() == objRegister.RegisterValue)
				{
					comboBoxTriggerModule.SelectedIndex = i + 1;
				}
			}

			objRegister = fMainForm.GetModuleRegister(sModuleNumber, AnalyzerRegister(ANALYZER_IMPLIED_FINAL));
			checkBoxImpliedFinal.Enabled = (objRegister != null);
			// Checked only when the stored value's enum text is exactly "Enable"; any other value
			// shows unchecked.
			checkBoxImpliedFinal.Checked = (objRegister != null) &&
				(fMainForm.GetEnumFromValue(objRegister.RegisterEnum, objRegister.RegisterValue) == "Enable");

			for (int i = 0; i < INPUT_COUNT; i++)
			{
				// Input i's name is the Name text of register 101 + 2i, so the fifth input (i = 4)
				// uses 109. Input registers themselves run at offsets 7 to 20, just below the
				// trigger module at offset 21.
				textBoxInput[i].Text = fMainForm.GetSlateTextString(iModule, INPUT_STATE_START + i * 2, TEXT_TYPE_NAME, 0);
				ShowEnumRegister(comboBoxInput[i], AnalyzerRegister(ANALYZER_INPUT + i));
			}
			for (int i = 0; i < sDiagnosticLabels.Length; i++)
			{
				// For example, the third label, Implied Final, is enum text 32 of this analyzer's
				// status register.
				textBoxText[i].Text = fMainForm.GetSlateTextString(iModule, AnalyzerRegister(ANALYZER_STATUS), TEXT_TYPE_ENUM, DIAGNOSTIC_ENUM_START + i);
			}

			// Clears any pending-edit state left from the previous analyzer, now that the controls
			// match the stored values.
			buttonSave.Enabled = false;
			bLoading = false;
		}

		private void SaveData()
		{
			int iModule = Convert.ToInt32(sModuleNumber);

			if (textBoxName.Enabled)
			{
				// A disabled name box means the register is missing, so nothing is written.
				fMainForm.SetModuleRegisterValue(sModuleNumber, AnalyzerRegister(0), textBoxName.Text);
			}
			SaveEnumRegister(AnalyzerRegister(ANALYZER_ENABLE), (string)comboBoxEnable.SelectedItem);
			SaveEnumRegister(AnalyzerRegister(ANALYZER_TRIGGER_TYPE), (string)comboBoxTriggerType.SelectedItem);
			if (comboBoxTriggerModule.SelectedIndex > 0)
			{
				fMainForm.SetModuleRegisterValue(sModuleNumber, AnalyzerRegister(ANALYZER_TRIGGER_MODULE), fMainForm.listSelectedModuleData[comboBoxTriggerModule.SelectedIndex - 1].iModuleNumber.ToString());
			}
			else
			{
				// None is stored as module number 0.
				fMainForm.SetModuleRegisterValue(sModuleNumber, AnalyzerRegister(ANALYZER_TRIGGER_MODULE), "0");
			}
			// Written as enum text; SaveEnumRegister translates it back to the register's value.
			SaveEnumRegister(AnalyzerRegister(ANALYZER_IMPLIED_FINAL), checkBoxImpliedFinal.Checked ? "Enable" : "Disable");

			// Only texts that differ from the current ones are set, so the shipped defaults are not
			// copied into the module text file.
			for (int i = 0; i < INPUT_COUNT; i++)
			{
				SaveEnumRegister(AnalyzerRegister(ANALYZER_INPUT + i), (string)comboBoxInput[i].SelectedItem);
				if (textBoxInput[i].Text != fMainForm.GetSlateTextString(iModule, INPUT_STATE_START + i * 2, TEXT_TYPE_NAME, 0))
				{
					fMainForm.SetSlateTextString(iModule, INPUT_STATE_START + i * 2, TEXT_TYPE_NAME, 0, textBoxInput[i].Text);
				}
			}
			for (int i = 0; i < sDiagnosticLabels.Length; i++)
			{
				if (textBoxText[i].Text != fMainForm.GetSlateTextString(iModule, AnalyzerRegister(ANALYZER_STATUS), TEXT_TYPE_ENUM, DIAGNOSTIC_ENUM_START + i))
				{
					fMainForm.SetSlateTextString(iModule, AnalyzerRegister(ANALYZER_STATUS), TEXT_TYPE_ENUM, DIAGNOSTIC_ENUM_START + i, textBoxText[i].Text);
				}
			}

			fMainForm.SaveModuleRegisterListToXML();
			fMainForm.SaveSlateModuleTextXML(fMainForm.sModuleTextXMLFileName);
			buttonSave.Enabled = false;

			// FillAnalyzerList clears the items and with them the selection. The selection is
			// restored with bLoading set, so the switch handler does not run and prompt again.
			int iSelected = comboBoxAnalyzer.SelectedIndex;
			FillAnalyzerList();
			bLoading = true;
			comboBoxAnalyzer.SelectedIndex = iSelected;
			bLoading = false;
		}

		private void AskToSave(string sWhen)
		{
			// An enabled Save button is the only record of unsaved edits.
			if (buttonSave.Enabled == true)
			{
				if (MessageBox.Show("Do you wish to save your changes" + sWhen, "Save Data Warning", MessageBoxButtons.YesNo) == DialogResult.Yes)
				{
					SaveData();
				}
				// Answering No discards the edits: the flag is cleared, and then either the next
				// analyzer is shown or the form closes.
				buttonSave.Enabled = false;
			}
		}

		private void comboBoxAnalyzer_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (bLoading)
			{
				return;
			}
			// Runs before iAnalyzerIndex changes, so answering Yes saves into the analyzer being
			// left.
			AskToSave(" before changing to another analyzer?");
			iAnalyzerIndex = comboBoxAnalyzer.SelectedIndex;
			ShowAnalyzer();
		}

		private void Control_Changed(object sender, EventArgs e)
		{
			if (!bLoading)
			{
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

		private void AnnunciatorWizardForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Closing always goes ahead; the prompt can save the edits but cannot cancel the
			// close.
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

		// The rows of the inputs and of the diagnostic texts.
		private void CreateRows()
		{
			// Rows are 26 pixels apart, with row i at y = 20 + 26i, so the last input row sits at
			// 358 inside the 385-pixel-high group box.
			for (int i = 0; i < INPUT_COUNT; i++)
			{
				this.labelInput[i] = new Label();
				this.labelInput[i].AutoSize = true;
				this.labelInput[i].Location = new Point(10, 23 + i * 26);
				// Input labels start at T6: index 0 is T6 and index 13 is T19.
				this.labelInput[i].Text = "T" + (i + 6).ToString() + ":";
				this.textBoxInput[i] = new TextBox();
				this.textBoxInput[i].Location = new Point(50, 20 + i * 26);
				this.textBoxInput[i].Size = new Size(150, 20);
				this.textBoxInput[i].TextChanged += new EventHandler(this.Control_Changed);
				this.comboBoxInput[i] = new ComboBox();
				this.comboBoxInput[i].DropDownStyle = ComboBoxStyle.DropDownList;
				this.comboBoxInput[i].Location = new Point(210, 20 + i * 26);
				this.comboBoxInput[i].Size = new Size(150, 21);
				this.comboBoxInput[i].SelectedIndexChanged += new EventHandler(this.Control_Changed);
				this.groupBoxInputs.Controls.Add(this.labelInput[i]);
				this.groupBoxInputs.Controls.Add(this.textBoxInput[i]);
				this.groupBoxInputs.Controls.Add(this.comboBoxInput[i]);
			}
			for (int i = 0; i < sDiagnosticLabels.Length; i++)
			{
				this.labelText[i] = new Label();
				this.labelText[i].AutoSize = true;
				this.labelText[i].Location = new Point(10, 23 + i * 26);
				this.labelText[i].Text = sDiagnosticLabels[i] + ":";
				this.textBoxText[i] = new TextBox();
				this.textBoxText[i].Location = new Point(130, 20 + i * 26);
				this.textBoxText[i].Size = new Size(200, 20);
				this.textBoxText[i].TextChanged += new EventHandler(this.Control_Changed);
				this.groupBoxTexts.Controls.Add(this.labelText[i]);
				this.groupBoxTexts.Controls.Add(this.textBoxText[i]);
			}
		}

		/// <summary>
		/// CreateRows runs right after the group boxes are created, because it adds its rows to
		/// them.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(AnnunciatorWizardForm));
			this.labelAnalyzer = new Label();
			this.comboBoxAnalyzer = new ComboBox();
			this.labelName = new Label();
			this.textBoxName = new TextBox();
			this.labelEnable = new Label();
			this.comboBoxEnable = new ComboBox();
			this.labelTriggerModule = new Label();
			this.comboBoxTriggerModule = new ComboBox();
			this.labelTriggerType = new Label();
			this.comboBoxTriggerType = new ComboBox();
			this.checkBoxImpliedFinal = new CheckBox();
			this.groupBoxInputs = new GroupBox();
			this.groupBoxTexts = new GroupBox();
			this.buttonSave = new Button();
			this.buttonClose = new Button();
			this.SuspendLayout();
			CreateRows();
			// 
			// labelAnalyzer
			// 
			this.labelAnalyzer.AutoSize = true;
			this.labelAnalyzer.Location = new Point(12, 15);
			this.labelAnalyzer.Name = "labelAnalyzer";
			this.labelAnalyzer.Text = "Analyzer:";
			// 
			// comboBoxAnalyzer
			// 
			this.comboBoxAnalyzer.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxAnalyzer.Location = new Point(110, 12);
			this.comboBoxAnalyzer.Name = "comboBoxAnalyzer";
			this.comboBoxAnalyzer.Size = new Size(200, 21);
			this.comboBoxAnalyzer.TabIndex = 0;
			this.comboBoxAnalyzer.SelectedIndexChanged += new EventHandler(this.comboBoxAnalyzer_SelectedIndexChanged);
			// 
			// labelName
			// 
			this.labelName.AutoSize = true;
			this.labelName.Location = new Point(12, 42);
			this.labelName.Name = "labelName";
			this.labelName.Text = "Name:";
			// 
			// textBoxName
			// 
			this.textBoxName.Location = new Point(110, 39);
			this.textBoxName.Name = "textBoxName";
			this.textBoxName.Size = new Size(200, 20);
			this.textBoxName.TabIndex = 1;
			this.textBoxName.TextChanged += new EventHandler(this.Control_Changed);
			// 
			// labelEnable
			// 
			this.labelEnable.AutoSize = true;
			this.labelEnable.Location = new Point(12, 69);
			this.labelEnable.Name = "labelEnable";
			this.labelEnable.Text = "Enable:";
			// 
			// comboBoxEnable
			// 
			this.comboBoxEnable.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxEnable.Location = new Point(110, 66);
			this.comboBoxEnable.Name = "comboBoxEnable";
			this.comboBoxEnable.Size = new Size(200, 21);
			this.comboBoxEnable.TabIndex = 2;
			this.comboBoxEnable.SelectedIndexChanged += new EventHandler(this.Control_Changed);
			// 
			// labelTriggerModule
			// 
			this.labelTriggerModule.AutoSize = true;
			this.labelTriggerModule.Location = new Point(350, 15);
			this.labelTriggerModule.Name = "labelTriggerModule";
			this.labelTriggerModule.Text = "Trigger Module:";
			// 
			// comboBoxTriggerModule
			// 
			this.comboBoxTriggerModule.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxTriggerModule.Location = new Point(450, 12);
			this.comboBoxTriggerModule.Name = "comboBoxTriggerModule";
			this.comboBoxTriggerModule.Size = new Size(200, 21);
			this.comboBoxTriggerModule.TabIndex = 3;
			this.comboBoxTriggerModule.SelectedIndexChanged += new EventHandler(this.Control_Changed);
			// 
			// labelTriggerType
			// 
			this.labelTriggerType.AutoSize = true;
			this.labelTriggerType.Location = new Point(350, 42);
			this.labelTriggerType.Name = "labelTriggerType";
			this.labelTriggerType.Text = "Trigger Type:";
			// 
			// comboBoxTriggerType
			// 
			this.comboBoxTriggerType.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxTriggerType.Location = new Point(450, 39);
			this.comboBoxTriggerType.Name = "comboBoxTriggerType";
			this.comboBoxTriggerType.Size = new Size(200, 21);
			this.comboBoxTriggerType.TabIndex = 4;
			this.comboBoxTriggerType.SelectedIndexChanged += new EventHandler(this.Control_Changed);
			// 
			// checkBoxImpliedFinal
			// 
			this.checkBoxImpliedFinal.AutoSize = true;
			this.checkBoxImpliedFinal.Location = new Point(450, 68);
			this.checkBoxImpliedFinal.Name = "checkBoxImpliedFinal";
			this.checkBoxImpliedFinal.TabIndex = 5;
			this.checkBoxImpliedFinal.Text = "Implied Final";
			this.checkBoxImpliedFinal.CheckedChanged += new EventHandler(this.Control_Changed);
			// 
			// groupBoxInputs
			// 
			this.groupBoxInputs.Location = new Point(12, 100);
			this.groupBoxInputs.Name = "groupBoxInputs";
			this.groupBoxInputs.Size = new Size(372, 385);
			this.groupBoxInputs.TabIndex = 6;
			this.groupBoxInputs.Text = "Inputs";
			// 
			// groupBoxTexts
			// 
			this.groupBoxTexts.Location = new Point(396, 100);
			this.groupBoxTexts.Name = "groupBoxTexts";
			this.groupBoxTexts.Size = new Size(342, 205);
			this.groupBoxTexts.TabIndex = 7;
			this.groupBoxTexts.Text = "Diagnostic Texts";
			// 
			// buttonSave
			// 
			this.buttonSave.Enabled = false;
			this.buttonSave.Location = new Point(520, 455);
			this.buttonSave.Name = "buttonSave";
			this.buttonSave.Size = new Size(96, 29);
			this.buttonSave.TabIndex = 8;
			this.buttonSave.Text = "Save";
			this.buttonSave.UseVisualStyleBackColor = true;
			this.buttonSave.Click += new EventHandler(this.buttonSave_Click);
			// 
			// buttonClose
			// 
			this.buttonClose.Location = new Point(642, 455);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new Size(96, 29);
			this.buttonClose.TabIndex = 9;
			this.buttonClose.Text = "Close";
			this.buttonClose.UseVisualStyleBackColor = true;
			this.buttonClose.Click += new EventHandler(this.buttonClose_Click);
			// 
			// AnnunciatorWizardForm
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(752, 497);
			this.Controls.Add(this.buttonClose);
			this.Controls.Add(this.buttonSave);
			this.Controls.Add(this.groupBoxTexts);
			this.Controls.Add(this.groupBoxInputs);
			this.Controls.Add(this.checkBoxImpliedFinal);
			this.Controls.Add(this.comboBoxTriggerType);
			this.Controls.Add(this.labelTriggerType);
			this.Controls.Add(this.comboBoxTriggerModule);
			this.Controls.Add(this.labelTriggerModule);
			this.Controls.Add(this.comboBoxEnable);
			this.Controls.Add(this.labelEnable);
			this.Controls.Add(this.textBoxName);
			this.Controls.Add(this.labelName);
			this.Controls.Add(this.comboBoxAnalyzer);
			this.Controls.Add(this.labelAnalyzer);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AnnunciatorWizardForm";
			this.Text = "Annunciator Configuration Wizard";
			this.FormClosing += new FormClosingEventHandler(this.AnnunciatorWizardForm_FormClosing);
			this.Load += new EventHandler(this.AnnunciatorWizardForm_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
