namespace Honeywell.SLATE.NetworkVisibility
{
    partial class fMain
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fMain));
            this.buttonBACnet = new System.Windows.Forms.Button();
            this.buttonModBus = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonRegisterVisibility = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // buttonBACnet
            // 
            this.buttonBACnet.Location = new System.Drawing.Point(130, 122);
            this.buttonBACnet.Name = "buttonBACnet";
            this.buttonBACnet.Size = new System.Drawing.Size(262, 52);
            this.buttonBACnet.TabIndex = 9;
            this.buttonBACnet.Text = "Configure BACnet Objects";
            this.buttonBACnet.UseVisualStyleBackColor = true;
            this.buttonBACnet.Click += new System.EventHandler(this.buttonBACnet_Click);
            // 
            // buttonModBus
            // 
            this.buttonModBus.Location = new System.Drawing.Point(130, 206);
            this.buttonModBus.Name = "buttonModBus";
            this.buttonModBus.Size = new System.Drawing.Size(262, 52);
            this.buttonModBus.TabIndex = 10;
            this.buttonModBus.Text = "Configure Modbus Registers";
            this.buttonModBus.UseVisualStyleBackColor = true;
            this.buttonModBus.Click += new System.EventHandler(this.buttonModBus_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.Location = new System.Drawing.Point(196, 291);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(122, 37);
            this.buttonClose.TabIndex = 11;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // buttonRegisterVisibility
            // 
            this.buttonRegisterVisibility.Location = new System.Drawing.Point(130, 38);
            this.buttonRegisterVisibility.Name = "buttonRegisterVisibility";
            this.buttonRegisterVisibility.Size = new System.Drawing.Size(262, 52);
            this.buttonRegisterVisibility.TabIndex = 13;
            this.buttonRegisterVisibility.Text = "Configure Network Visibility";
            this.buttonRegisterVisibility.UseVisualStyleBackColor = true;
            this.buttonRegisterVisibility.Click += new System.EventHandler(this.buttonRegisterVisibility_Click);
            // 
            // fMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(556, 366);
            this.Controls.Add(this.buttonRegisterVisibility);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonModBus);
            this.Controls.Add(this.buttonBACnet);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "fMain";
            this.Text = "fMain";
            this.Load += new System.EventHandler(this.fMain_Load);
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Button buttonBACnet;
        private System.Windows.Forms.Button buttonModBus;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Button buttonRegisterVisibility;
    }
}
