/*
 * Edits the twelve blocks of a limit module one at a time, through MainForm's register store for
 * module sModuleNumber. Choosing a block sets iBlockIndex, from which BlockRegister derives every
 * register address, and ShowBlock fills the controls while bLoading mutes their change handlers.
 * Any later edit enables Save. SaveData checks the four numeric values, writes back the non-empty
 * fields and asks MainForm to save the register list. Switching blocks or closing while Save is
 * enabled first offers to save the block on screen.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace SlateModuleConfig
{
	/// <summary>
	/// Limit module block setup: for one of the twelve limit blocks, its name, enable option (with
	/// the burner it notifies), the input cells it watches, direction, threshold, hysteresis and
	/// times. Saved to SlateModuleConfig.xml.
	/// </summary>
	public class LimitBlockSetupForm : Form
	{
		#region Data

		/// <summary>
		/// Set by the caller before the form is shown, since Load and every register read go
		/// through fMainForm for this module number.
		/// </summary>
		public MainForm fMainForm;
		public string sModuleNumber;

		// Register layout of the limit module: twelve blocks of 12 registers from 200; the inputs
		// (cells) are those of the input setup, 12 registers each from 652, named by register
		// 202's enum.
		private const int BLOCK_COUNT = 12;
		/// <summary>
		/// Offsets within a block: the name sits at offset 0, and the four values take offsets 4 to
		/// 7 in the order of sValueNames.
		/// </summary>
		private const int BLOCK_START = 200;
		private const int BLOCK_OFFSET = 12;
		private const int BLOCK_ENABLE = 1;
		private const int BLOCK_ASSIGNMENT = 2;
		private const int BLOCK_DIRECTION = 3;
		private const int BLOCK_VALUES = 4;
		private const int BLOCK_BURNER = 8;
		/// <summary>
		/// The enable value that shows the burner list and keeps the burner register on save.
		/// </summary>
		private const string ENABLE_BURNER_CONTROL_NOTIFICATION = "3";
		private const int CAPTIONS_REGISTER = 202;
		private const int INPUT_START = 652;
		private const int INPUT_OFFSET = 12;
		private const int INPUT_TYPE = 0;
		private const int INPUT_OUTPUT_LOW = 5;
		private const int INPUT_OUTPUT_HIGH = 6;
		private const int INPUT_UNITS = 10;
		private static readonly string[] sValueNames = { "Threshold", "Hysteresis", "Detection Time", "Recovery Time" };
		// The cells (input indexes) of each assignment value 1 to 10: cell A, B, C, D, then
		// closest, average and dual tracking of A and B or of C and D.
		private static readonly int[][] iAssignmentCells = { new[] { 0 }, new[] { 1 }, new[] { 2 }, new[] { 3 },
			new[] { 0, 1 }, new[] { 0, 1 }, new[] { 2, 3 }, new[] { 2, 3 }, new[] { 0, 1 }, new[] { 2, 3 } };

		/// <summary>
		/// Stays -1 until Load picks the first block; the AskToSave that runs first does nothing
		/// then, because Save starts disabled.
		/// </summary>
		private int iBlockIndex = -1;
		/// <summary>
		/// True while ShowBlock fills the controls, so their change events neither refresh nor mark
		/// the block as edited.
		/// </summary>
		private bool bLoading;

		/// <summary>
		/// One label and text box per sValueNames entry, built in CreateRows; entry i maps to
		/// register offset BLOCK_VALUES + i.
		/// </summary>
		private Label[] labelValue = new Label[sValueNames.Length];
		private TextBox[] textBoxValue = new TextBox[sValueNames.Length];

		private IContainer components;
		private Label labelBlock;
		private ComboBox comboBoxBlock;
		private Label labelName;
		private TextBox textBoxName;
		private Label labelEnable;
		private ComboBox comboBoxEnable;
		private Label labelBurner;
		private ComboBox comboBoxBurner;
		private Label labelAssignment;
		private ComboBox comboBoxAssignment;
		private Label labelCells;
		private Label labelDirection;
		private ComboBox comboBoxDirection;
		private Button buttonSave;
		private Button buttonClose;

		#endregion

		#region Methods

		public LimitBlockSetupForm()
		{
			InitializeComponent();
		}

		private void LimitBlockSetupForm_Load(object sender, EventArgs e)
		{
			this.Text = "Limit Module Block Setup - Module " + sModuleNumber;
			// The burner items follow the order of listSelectedModuleData, so a combo index maps
			// straight to a module in ShowBlock and SaveData.
			foreach (MainForm.ModuleData objModule in fMainForm.listSelectedModuleData)
			{
				comboBoxBurner.Items.Add(objModule.iModuleNumber.ToString() + " - " + objModule.sModuleName);
			}
			for (int i = 0; i < BLOCK_COUNT; i++)
			{
				comboBoxBlock.Items.Add("Limit Block " + (i + 1).ToString());
			}
			// Raises SelectedIndexChanged, which loads block 1 into the controls.
			comboBoxBlock.SelectedIndex = 0;
		}

		private int BlockRegister(int iOffset)
		{
			// Example: block index 2 with offset 4 gives 200 + 2 * 12 + 4 = 228.
			return BLOCK_START + iBlockIndex * BLOCK_OFFSET + iOffset;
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
			// A missing register reads as an empty string, so its text box shows blank.
			MainForm.ModuleRegisterData objRegister = fMainForm.GetModuleRegister(sModuleNumber, iRegister);
			return (objRegister == null) ? "" : objRegister.RegisterValue;
		}

		private string GetRegisterEnum(int iRegister)
		{
			MainForm.ModuleRegisterData objRegister = fMainForm.GetModuleRegister(sModuleNumber, iRegister);
			return (objRegister == null) ? "~none~" : objRegister.RegisterEnum;
		}

		private void ShowEnumRegister(ComboBox objComboBox, int iRegister)
		{
			fMainForm.LoadComboBoxEnums(objComboBox, GetRegisterEnum(iRegister));
			objComboBox.SelectedItem = fMainForm.GetEnumFromValue(GetRegisterEnum(iRegister), GetRegisterValue(iRegister));
		}

		private string SelectedEnumValue(ComboBox objComboBox, int iRegister)
		{
			// Maps the shown text back to its register value. With nothing selected this gives "",
			// which SetRegisterValue skips, so the register keeps its value.
			return (objComboBox.SelectedItem == null) ? "" : fMainForm.GetEnumValueFromEnumText(GetRegisterEnum(iRegister), objComboBox.SelectedItem.ToString());
		}

		// Shows the type and output range of the cells that the selected assignment watches.
		private void ShowCells()
		{
			string sAssignment = SelectedEnumValue(comboBoxAssignment, BlockRegister(BLOCK_ASSIGNMENT));
			// Assignments outside 1 to 10, including no selection, leave the cell text empty.
			int iAssignment = (sAssignment == "") ? 0 : Convert.ToInt32(sAssignment);
			labelCells.Text = "";
			if ((iAssignment < 1) || (iAssignment > iAssignmentCells.Length))
			{
				return;
			}
			// Example: assignment 6 maps to cells 0 and 1, so the label gets two lines, one for
			// the input registers from 652 and one for those from 664.
			foreach (int iCell in iAssignmentCells[iAssignment - 1])
			{
				int iInput = INPUT_START + iCell * INPUT_OFFSET;
				// Each line holds the cell caption from register 202's enum (value cell + 1), its
				// input type text, output low to high, and the units abbreviation.
				labelCells.Text += fMainForm.GetEnumFromValue(GetRegisterEnum(CAPTIONS_REGISTER), (iCell + 1).ToString()) + ": " +
					fMainForm.GetEnumFromValue(GetRegisterEnum(iInput + INPUT_TYPE), GetRegisterValue(iInput + INPUT_TYPE)) + ", " +
					GetRegisterValue(iInput + INPUT_OUTPUT_LOW) + " - " + GetRegisterValue(iInput + INPUT_OUTPUT_HIGH) +
					" [" + fMainForm.GetUnitsAbbrFromNumber(GetRegisterValue(iInput + INPUT_UNITS)) + "]" + System.Environment.NewLine;
			}
		}

		private void ShowBurner()
		{
			bool bBurner = (SelectedEnumValue(comboBoxEnable, BlockRegister(BLOCK_ENABLE)) == ENABLE_BURNER_CONTROL_NOTIFICATION);
			labelBurner.Visible = bBurner;
			comboBoxBurner.Visible = bBurner;
		}

		private void ShowBlock()
		{
			bLoading = true;
			// A block without a name of its own is named "Block <n>".
			MainForm.ModuleRegisterData objName = fMainForm.GetModuleRegister(sModuleNumber, BlockRegister(0));
			// Counts as unnamed when the register is missing, empty, or marked with
			// MainForm.sValueNotChanged.
			textBoxName.Text = ((objName == null) || (objName.RegisterValue == "") || (objName.RegisterValueChanged == MainForm.sValueNotChanged)) ?
				"Block " + (iBlockIndex + 1).ToString() : objName.RegisterValue;
			ShowEnumRegister(comboBoxEnable, BlockRegister(BLOCK_ENABLE));
			ShowEnumRegister(comboBoxAssignment, BlockRegister(BLOCK_ASSIGNMENT));
			ShowEnumRegister(comboBoxDirection, BlockRegister(BLOCK_DIRECTION));
			// Cleared first, so a stored burner that matches no selected module leaves nothing
			// selected.
			comboBoxBurner.SelectedIndex = -1;
			for (int i = 0; i < fMainForm.listSelectedModuleData.Count; i++)
			{
				// Module numbers are compared as strings with the stored burner value; if several
				// match, the last one wins.
				if (fMainForm.listSelectedModuleData[i].iModuleNumber.ToString() == GetRegisterValue(BlockRegister(BLOCK_BURNER)))
				{
					comboBoxBurner.SelectedIndex = i;
				}
			}
			for (int i = 0; i < sValueNames.Length; i++)
			{
				textBoxValue[i].Text = GetRegisterValue(BlockRegister(BLOCK_VALUES + i));
				// A value whose register the module lacks is disabled, and SaveData then skips its
				// numeric check.
				textBoxValue[i].Enabled = (fMainForm.GetModuleRegister(sModuleNumber, BlockRegister(BLOCK_VALUES + i)) != null);
			}
			// These run while bLoading is still true, so the burner visibility and cell text
			// follow the loaded values without marking an edit.
			ShowBurner();
			ShowCells();
			// Marks the freshly loaded block as unedited.
			buttonSave.Enabled = false;
			bLoading = false;
		}

		private void SaveData()
		{
			double dValue;
			for (int i = 0; i < sValueNames.Length; i++)
			{
				// Every enabled value must parse with the invariant culture before any register is
				// written; empty text fails too, and one failure leaves all registers unchanged.
				if (textBoxValue[i].Enabled && !double.TryParse(textBoxValue[i].Text, NumberStyles.Any, NumberFormatInfo.InvariantInfo, out dValue))
				{
					MessageBox.Show(sValueNames[i] + " Is not a numeric value.");
					return;
				}
			}
			// An empty name is not written, so clearing the box keeps the stored name.
			SetRegisterValue(BlockRegister(0), textBoxName.Text);
			SetRegisterValue(BlockRegister(BLOCK_ENABLE), SelectedEnumValue(comboBoxEnable, BlockRegister(BLOCK_ENABLE)));
			SetRegisterValue(BlockRegister(BLOCK_ASSIGNMENT), SelectedEnumValue(comboBoxAssignment, BlockRegister(BLOCK_ASSIGNMENT)));
			SetRegisterValue(BlockRegister(BLOCK_DIRECTION), SelectedEnumValue(comboBoxDirection, BlockRegister(BLOCK_DIRECTION)));
			for (int i = 0; i < sValueNames.Length; i++)
			{
				SetRegisterValue(BlockRegister(BLOCK_VALUES + i), textBoxValue[i].Text);
			}
			// Only the burner-control notification keeps a burner; otherwise the register is reset.
			MainForm.ModuleRegisterData objBurner = fMainForm.GetModuleRegister(sModuleNumber, BlockRegister(BLOCK_BURNER));
			if (comboBoxBurner.Visible && (comboBoxBurner.SelectedIndex >= 0))
			{
				// The selected index maps into listSelectedModuleData, the list the combo was
				// filled from.
				SetRegisterValue(BlockRegister(BLOCK_BURNER), fMainForm.listSelectedModuleData[comboBoxBurner.SelectedIndex].iModuleNumber.ToString());
			}
			else if (objBurner != null)
			{
				SetRegisterValue(BlockRegister(BLOCK_BURNER), objBurner.RegisterValueDefault);
			}
			// Runs once, after all of this block's registers are set.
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

		private void comboBoxBlock_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Asked before iBlockIndex changes, so a save still writes the registers of the block
			// being left.
			AskToSave(" before changing to another block?");
			iBlockIndex = comboBoxBlock.SelectedIndex;
			ShowBlock();
		}

		// Choosing the burner-control notification selects the first burner.
		private void comboBoxEnable_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (bLoading)
			{
				return;
			}
			ShowBurner();
			if (comboBoxBurner.Visible && (comboBoxBurner.SelectedIndex < 0) && (comboBoxBurner.Items.Count > 0))
			{
				comboBoxBurner.SelectedIndex = 0;
			}
			buttonSave.Enabled = true;
		}

		/// <summary>
		/// Shared handler for the name, value boxes, burner, assignment and direction. It refreshes
		/// the cell text because the assignment may have changed.
		/// </summary>
		private void Control_Changed(object sender, EventArgs e)
		{
			if (!bLoading)
			{
				ShowCells();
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

		private void LimitBlockSetupForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Closing always goes ahead; answering Yes saves first.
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

		// The rows of the threshold, hysteresis and time values.
		private void CreateRows()
		{
			// Rows sit 27 pixels apart from y 228, so Detection Time (index 2) has its box at 228
			// + 2 * 27 = 282.
			for (int i = 0; i < sValueNames.Length; i++)
			{
				this.labelValue[i] = new Label();
				this.labelValue[i].AutoSize = true;
				this.labelValue[i].Location = new Point(12, 231 + i * 27);
				this.labelValue[i].Text = sValueNames[i] + ":";
				this.textBoxValue[i] = new TextBox();
				this.textBoxValue[i].Location = new Point(130, 228 + i * 27);
				this.textBoxValue[i].Size = new Size(120, 20);
				this.textBoxValue[i].TextChanged += new EventHandler(this.Control_Changed);
				this.Controls.Add(this.labelValue[i]);
				this.Controls.Add(this.textBoxValue[i]);
			}
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(LimitBlockSetupForm));
			this.labelBlock = new Label();
			this.comboBoxBlock = new ComboBox();
			this.labelName = new Label();
			this.textBoxName = new TextBox();
			this.labelEnable = new Label();
			this.comboBoxEnable = new ComboBox();
			this.labelBurner = new Label();
			this.comboBoxBurner = new ComboBox();
			this.labelAssignment = new Label();
			this.comboBoxAssignment = new ComboBox();
			this.labelCells = new Label();
			this.labelDirection = new Label();
			this.comboBoxDirection = new ComboBox();
			this.buttonSave = new Button();
			this.buttonClose = new Button();
			this.SuspendLayout();
			CreateRows();
			// 
			// labelBlock
			// 
			this.labelBlock.AutoSize = true;
			this.labelBlock.Location = new Point(12, 15);
			this.labelBlock.Name = "labelBlock";
			this.labelBlock.Text = "Block:";
			// 
			// comboBoxBlock
			// 
			this.comboBoxBlock.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxBlock.Location = new Point(130, 12);
			this.comboBoxBlock.Name = "comboBoxBlock";
			this.comboBoxBlock.Size = new Size(200, 21);
			this.comboBoxBlock.TabIndex = 0;
			this.comboBoxBlock.SelectedIndexChanged += new EventHandler(this.comboBoxBlock_SelectedIndexChanged);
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
			this.textBoxName.Location = new Point(130, 39);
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
			this.comboBoxEnable.Location = new Point(130, 66);
			this.comboBoxEnable.Name = "comboBoxEnable";
			this.comboBoxEnable.Size = new Size(200, 21);
			this.comboBoxEnable.TabIndex = 2;
			this.comboBoxEnable.SelectedIndexChanged += new EventHandler(this.comboBoxEnable_SelectedIndexChanged);
			// 
			// labelBurner
			// 
			this.labelBurner.AutoSize = true;
			this.labelBurner.Location = new Point(12, 96);
			this.labelBurner.Name = "labelBurner";
			this.labelBurner.Text = "Burner:";
			// 
			// comboBoxBurner
			// 
			this.comboBoxBurner.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxBurner.Location = new Point(130, 93);
			this.comboBoxBurner.Name = "comboBoxBurner";
			this.comboBoxBurner.Size = new Size(200, 21);
			this.comboBoxBurner.TabIndex = 3;
			this.comboBoxBurner.SelectedIndexChanged += new EventHandler(this.Control_Changed);
			// 
			// labelAssignment
			// 
			this.labelAssignment.AutoSize = true;
			this.labelAssignment.Location = new Point(12, 123);
			this.labelAssignment.Name = "labelAssignment";
			this.labelAssignment.Text = "Assignment:";
			// 
			// comboBoxAssignment
			// 
			this.comboBoxAssignment.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxAssignment.Location = new Point(130, 120);
			this.comboBoxAssignment.Name = "comboBoxAssignment";
			this.comboBoxAssignment.Size = new Size(200, 21);
			this.comboBoxAssignment.TabIndex = 4;
			this.comboBoxAssignment.SelectedIndexChanged += new EventHandler(this.Control_Changed);
			// 
			// labelCells
			// 
			this.labelCells.Location = new Point(130, 147);
			this.labelCells.Name = "labelCells";
			this.labelCells.Size = new Size(300, 44);
			// 
			// labelDirection
			// 
			this.labelDirection.AutoSize = true;
			this.labelDirection.Location = new Point(12, 204);
			this.labelDirection.Name = "labelDirection";
			this.labelDirection.Text = "Direction:";
			// 
			// comboBoxDirection
			// 
			this.comboBoxDirection.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxDirection.Location = new Point(130, 201);
			this.comboBoxDirection.Name = "comboBoxDirection";
			this.comboBoxDirection.Size = new Size(200, 21);
			this.comboBoxDirection.TabIndex = 5;
			this.comboBoxDirection.SelectedIndexChanged += new EventHandler(this.Control_Changed);
			// 
			// buttonSave
			// 
			this.buttonSave.Enabled = false;
			this.buttonSave.Location = new Point(120, 350);
			this.buttonSave.Name = "buttonSave";
			this.buttonSave.Size = new Size(96, 29);
			this.buttonSave.TabIndex = 6;
			this.buttonSave.Text = "Save";
			this.buttonSave.UseVisualStyleBackColor = true;
			this.buttonSave.Click += new EventHandler(this.buttonSave_Click);
			// 
			// buttonClose
			// 
			this.buttonClose.Location = new Point(236, 350);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new Size(96, 29);
			this.buttonClose.TabIndex = 7;
			this.buttonClose.Text = "Close";
			this.buttonClose.UseVisualStyleBackColor = true;
			this.buttonClose.Click += new EventHandler(this.buttonClose_Click);
			// 
			// LimitBlockSetupForm
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(452, 391);
			this.Controls.Add(this.buttonClose);
			this.Controls.Add(this.buttonSave);
			this.Controls.Add(this.comboBoxDirection);
			this.Controls.Add(this.labelDirection);
			this.Controls.Add(this.labelCells);
			this.Controls.Add(this.comboBoxAssignment);
			this.Controls.Add(this.labelAssignment);
			this.Controls.Add(this.comboBoxBurner);
			this.Controls.Add(this.labelBurner);
			this.Controls.Add(this.comboBoxEnable);
			this.Controls.Add(this.labelEnable);
			this.Controls.Add(this.textBoxName);
			this.Controls.Add(this.labelName);
			this.Controls.Add(this.comboBoxBlock);
			this.Controls.Add(this.labelBlock);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LimitBlockSetupForm";
			this.Text = "Limit Module Block Setup";
			this.FormClosing += new FormClosingEventHandler(this.LimitBlockSetupForm_FormClosing);
			this.Load += new EventHandler(this.LimitBlockSetupForm_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
