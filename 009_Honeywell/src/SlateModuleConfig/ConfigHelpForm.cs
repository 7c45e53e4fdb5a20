/*
 * Shows a read-only help dialog for one register. The caller fills the public fields, and Load
 * copies them into the window title, the bold heading label and the multiline text box. The Close
 * button and the Enter key, which is bound to it as AcceptButton, only close the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SlateModuleConfig
{
	/// <summary>
	/// Help for one register of the configuration screen: its ID, name and the help text that
	/// ConfigForm keeps in the row's hidden description column.
	/// </summary>
	public class ConfigHelpForm : Form
	{
		#region Data

		/// <summary>
		/// The caller must set these before the form is shown, because Load reads them only once
		/// and later changes are not displayed.
		/// </summary>
		public MainForm fMainForm;
		public ConfigForm fConfigForm;
		public string sRegisterIndex;
		public string sRegisterID;
		public string sRegisterName;
		public string sHelp;

		private IContainer components;
		private Label labelRegisterName;
		private TextBox textBoxHelp;
		private Button buttonClose;

		#endregion

		#region Methods

		public ConfigHelpForm()
		{
			InitializeComponent();
		}

		private void ConfigHelpForm_Load(object sender, EventArgs e)
		{
			this.Text = "Register " + sRegisterID + " - Help";
			this.labelRegisterName.Text = sRegisterID + " : " + sRegisterName;
			this.textBoxHelp.Text = sHelp;
			this.textBoxHelp.SelectionStart = 0;
		}

		private void buttonClose_Click(object sender, EventArgs e)
		{
			this.Close();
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

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ConfigHelpForm));
			this.labelRegisterName = new Label();
			this.textBoxHelp = new TextBox();
			this.buttonClose = new Button();
			this.SuspendLayout();
			// 
			// labelRegisterName
			// 
			this.labelRegisterName.AutoSize = true;
			this.labelRegisterName.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			this.labelRegisterName.Location = new Point(12, 12);
			this.labelRegisterName.Name = "labelRegisterName";
			this.labelRegisterName.Size = new Size(100, 16);
			this.labelRegisterName.TabIndex = 0;
			this.labelRegisterName.Text = "labelRegisterName";
			// 
			// textBoxHelp
			// 
			this.textBoxHelp.Location = new Point(12, 40);
			this.textBoxHelp.Multiline = true;
			this.textBoxHelp.Name = "textBoxHelp";
			this.textBoxHelp.ReadOnly = true;
			this.textBoxHelp.ScrollBars = ScrollBars.Vertical;
			this.textBoxHelp.Size = new Size(460, 300);
			this.textBoxHelp.TabIndex = 1;
			// 
			// buttonClose
			// 
			this.buttonClose.Location = new Point(186, 352);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new Size(112, 29);
			this.buttonClose.TabIndex = 2;
			this.buttonClose.Text = "Close";
			this.buttonClose.UseVisualStyleBackColor = true;
			this.buttonClose.Click += new EventHandler(this.buttonClose_Click);
			// 
			// ConfigHelpForm
			// 
			this.AcceptButton = this.buttonClose;
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(484, 393);
			this.Controls.Add(this.buttonClose);
			this.Controls.Add(this.textBoxHelp);
			this.Controls.Add(this.labelRegisterName);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ConfigHelpForm";
			this.Text = "Register Help";
			this.Load += new EventHandler(this.ConfigHelpForm_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
