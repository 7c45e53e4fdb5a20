namespace SlateReports
{
    partial class MainForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.buttonBACnet = new System.Windows.Forms.Button();
            this.buttonModbus = new System.Windows.Forms.Button();
            this.buttonBlockResource = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // buttonBACnet
            // 
            this.buttonBACnet.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonBACnet.Location = new System.Drawing.Point(130, 38);
            this.buttonBACnet.Name = "buttonBACnet";
            this.buttonBACnet.Size = new System.Drawing.Size(262, 52);
            this.buttonBACnet.TabIndex = 9;
            this.buttonBACnet.Text = "BACnet Interface Report";
            this.buttonBACnet.UseVisualStyleBackColor = true;
            this.buttonBACnet.Click += new System.EventHandler(this.buttonBACnet_Click);
            // 
            // buttonModbus
            // 
            this.buttonModbus.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonModbus.Location = new System.Drawing.Point(130, 122);
            this.buttonModbus.Name = "buttonModbus";
            this.buttonModbus.Size = new System.Drawing.Size(262, 52);
            this.buttonModbus.TabIndex = 10;
            this.buttonModbus.Text = "Modbus Interface Report";
            this.buttonModbus.UseVisualStyleBackColor = true;
            this.buttonModbus.Click += new System.EventHandler(this.buttonModbus_Click);
            // 
            // buttonBlockResource
            // 
            this.buttonBlockResource.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonBlockResource.Location = new System.Drawing.Point(130, 206);
            this.buttonBlockResource.Name = "buttonBlockResource";
            this.buttonBlockResource.Size = new System.Drawing.Size(262, 52);
            this.buttonBlockResource.TabIndex = 11;
            this.buttonBlockResource.Text = "Wiresheet I/O Block Resource Report";
            this.buttonBlockResource.UseVisualStyleBackColor = true;
            this.buttonBlockResource.Click += new System.EventHandler(this.buttonBlockResource_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonClose.Location = new System.Drawing.Point(196, 291);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(122, 37);
            this.buttonClose.TabIndex = 12;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(522, 366);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonBlockResource);
            this.Controls.Add(this.buttonModbus);
            this.Controls.Add(this.buttonBACnet);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MainForm";
            this.Text = "SLATE Reports";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Button buttonBACnet;
        private System.Windows.Forms.Button buttonModbus;
        private System.Windows.Forms.Button buttonBlockResource;
        private System.Windows.Forms.Button buttonClose;
    }
}
