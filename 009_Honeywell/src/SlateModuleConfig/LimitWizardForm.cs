/*
 * Shows a small menu dialog whose two buttons each open a modal setup form, passing it the main
 * form reference and module number from this form's public fields. The setup form is disposed once
 * it closes. Callers set those fields before showing this form, and each click copies their
 * current values.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SlateModuleConfig
{
	public class LimitWizardForm : Form
	{
		#region Data

		public MainForm fMainForm;
		public string sModuleName;
		public string sModuleType;
		public string sModuleNumber;
		public string sModuleUUID;

		private IContainer components;
		private Button buttonLimitInputSetup;
		private Button buttonLimitBlockSetup;
		private Button buttonClose;

		#endregion

		#region Methods

		public LimitWizardForm()
		{
			InitializeComponent();
		}

		private void buttonClose_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void buttonLimitInputSetup_Click(object sender, EventArgs e)
		{
			LimitInputSetupForm limitInputSetupForm = new LimitInputSetupForm();
			limitInputSetupForm.fMainForm = this.fMainForm;
			limitInputSetupForm.sModuleNumber = this.sModuleNumber;
			limitInputSetupForm.StartPosition = FormStartPosition.CenterParent;
			// ShowDialog blocks until the setup form closes, and a form shown modally is not
			// disposed on close, so the Dispose call that follows releases it.
			limitInputSetupForm.ShowDialog();
			limitInputSetupForm.Dispose();
		}

		private void buttonLimitBlockSetup_Click(object sender, EventArgs e)
		{
			LimitBlockSetupForm limitBlockSetupForm = new LimitBlockSetupForm();
			limitBlockSetupForm.fMainForm = this.fMainForm;
			limitBlockSetupForm.sModuleNumber = this.sModuleNumber;
			limitBlockSetupForm.StartPosition = FormStartPosition.CenterParent;
			limitBlockSetupForm.ShowDialog();
			limitBlockSetupForm.Dispose();
		}

		protected override void Dispose(bool disposing)
		{
			// InitializeComponent never assigns components, so it stays null and the check skips
			// it.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Designer

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(LimitWizardForm));
			this.buttonLimitInputSetup = new Button();
			this.buttonLimitBlockSetup = new Button();
			this.buttonClose = new Button();
			this.SuspendLayout();
			// 
			// buttonLimitInputSetup
			// 
			this.buttonLimitInputSetup.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.buttonLimitInputSetup.Location = new Point(83, 53);
			this.buttonLimitInputSetup.Name = "buttonLimitInputSetup";
			this.buttonLimitInputSetup.Size = new Size(221, 41);
			this.buttonLimitInputSetup.TabIndex = 0;
			this.buttonLimitInputSetup.Text = "Limit Module Input Setup";
			this.buttonLimitInputSetup.UseVisualStyleBackColor = true;
			this.buttonLimitInputSetup.Click += new EventHandler(this.buttonLimitInputSetup_Click);
			// 
			// buttonLimitBlockSetup
			// 
			this.buttonLimitBlockSetup.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.buttonLimitBlockSetup.Location = new Point(83, 118);
			this.buttonLimitBlockSetup.Name = "buttonLimitBlockSetup";
			this.buttonLimitBlockSetup.Size = new Size(221, 41);
			this.buttonLimitBlockSetup.TabIndex = 1;
			this.buttonLimitBlockSetup.Text = "Limit Module Block Setup";
			this.buttonLimitBlockSetup.UseVisualStyleBackColor = true;
			this.buttonLimitBlockSetup.Click += new EventHandler(this.buttonLimitBlockSetup_Click);
			// 
			// buttonClose
			// 
			this.buttonClose.Location = new Point(117, 195);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new Size(158, 29);
			this.buttonClose.TabIndex = 2;
			this.buttonClose.Text = "Close";
			this.buttonClose.UseVisualStyleBackColor = true;
			this.buttonClose.Click += new EventHandler(this.buttonClose_Click);
			// 
			// LimitWizardForm
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(392, 286);
			this.Controls.Add(this.buttonClose);
			this.Controls.Add(this.buttonLimitBlockSetup);
			this.Controls.Add(this.buttonLimitInputSetup);
			this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LimitWizardForm";
			this.Text = "Limit Module Wizard";
			this.ResumeLayout(false);
		}

		#endregion
	}
}
