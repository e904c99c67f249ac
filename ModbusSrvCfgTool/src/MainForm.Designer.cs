namespace ModbusSrvCfgTool
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblDeviceAddress = new System.Windows.Forms.Label();
            this.txtDeviceAddress = new System.Windows.Forms.TextBox();
            this.lblDeviceUser = new System.Windows.Forms.Label();
            this.txtDeviceUser = new System.Windows.Forms.TextBox();
            this.lblDevicePassword = new System.Windows.Forms.Label();
            this.txtDevicePassword = new System.Windows.Forms.TextBox();
            this.chkOfflineMode = new System.Windows.Forms.CheckBox();
            this.btnVarConfig = new System.Windows.Forms.Button();
            this.btnVarTest = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblDeviceAddress
            // 
            this.lblDeviceAddress.AutoSize = true;
            this.lblDeviceAddress.Location = new System.Drawing.Point(12, 15);
            this.lblDeviceAddress.Name = "lblDeviceAddress";
            this.lblDeviceAddress.Text = "Device address";
            // 
            // txtDeviceAddress
            // 
            this.txtDeviceAddress.Location = new System.Drawing.Point(110, 12);
            this.txtDeviceAddress.Name = "txtDeviceAddress";
            this.txtDeviceAddress.Size = new System.Drawing.Size(160, 20);
            this.txtDeviceAddress.TabIndex = 0;
            // 
            // lblDeviceUser
            // 
            this.lblDeviceUser.AutoSize = true;
            this.lblDeviceUser.Location = new System.Drawing.Point(12, 41);
            this.lblDeviceUser.Name = "lblDeviceUser";
            this.lblDeviceUser.Text = "User";
            // 
            // txtDeviceUser
            // 
            this.txtDeviceUser.Location = new System.Drawing.Point(110, 38);
            this.txtDeviceUser.Name = "txtDeviceUser";
            this.txtDeviceUser.Size = new System.Drawing.Size(160, 20);
            this.txtDeviceUser.TabIndex = 1;
            // 
            // lblDevicePassword
            // 
            this.lblDevicePassword.AutoSize = true;
            this.lblDevicePassword.Location = new System.Drawing.Point(12, 67);
            this.lblDevicePassword.Name = "lblDevicePassword";
            this.lblDevicePassword.Text = "Password";
            // 
            // txtDevicePassword
            // 
            this.txtDevicePassword.Location = new System.Drawing.Point(110, 64);
            this.txtDevicePassword.Name = "txtDevicePassword";
            this.txtDevicePassword.Size = new System.Drawing.Size(160, 20);
            this.txtDevicePassword.TabIndex = 2;
            this.txtDevicePassword.UseSystemPasswordChar = true;
            // 
            // chkOfflineMode
            // 
            this.chkOfflineMode.AutoSize = true;
            this.chkOfflineMode.Location = new System.Drawing.Point(110, 92);
            this.chkOfflineMode.Name = "chkOfflineMode";
            this.chkOfflineMode.TabIndex = 3;
            this.chkOfflineMode.Text = "Offline mode";
            this.chkOfflineMode.UseVisualStyleBackColor = true;
            // 
            // btnVarConfig
            // 
            this.btnVarConfig.Location = new System.Drawing.Point(12, 122);
            this.btnVarConfig.Name = "btnVarConfig";
            this.btnVarConfig.Size = new System.Drawing.Size(125, 27);
            this.btnVarConfig.TabIndex = 4;
            this.btnVarConfig.Text = "Variable &configuration";
            this.btnVarConfig.UseVisualStyleBackColor = true;
            this.btnVarConfig.Click += new System.EventHandler(this.btnVarConfig_Click);
            // 
            // btnVarTest
            // 
            this.btnVarTest.Location = new System.Drawing.Point(145, 122);
            this.btnVarTest.Name = "btnVarTest";
            this.btnVarTest.Size = new System.Drawing.Size(125, 27);
            this.btnVarTest.TabIndex = 5;
            this.btnVarTest.Text = "Variable &test";
            this.btnVarTest.UseVisualStyleBackColor = true;
            this.btnVarTest.Click += new System.EventHandler(this.btnVarTest_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 161);
            this.Controls.Add(this.lblDeviceAddress);
            this.Controls.Add(this.txtDeviceAddress);
            this.Controls.Add(this.lblDeviceUser);
            this.Controls.Add(this.txtDeviceUser);
            this.Controls.Add(this.lblDevicePassword);
            this.Controls.Add(this.txtDevicePassword);
            this.Controls.Add(this.chkOfflineMode);
            this.Controls.Add(this.btnVarConfig);
            this.Controls.Add(this.btnVarTest);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.Text = "ModbusSrvCfgTool";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblDeviceAddress;
        private System.Windows.Forms.TextBox txtDeviceAddress;
        private System.Windows.Forms.Label lblDeviceUser;
        private System.Windows.Forms.TextBox txtDeviceUser;
        private System.Windows.Forms.Label lblDevicePassword;
        private System.Windows.Forms.TextBox txtDevicePassword;
        private System.Windows.Forms.CheckBox chkOfflineMode;
        private System.Windows.Forms.Button btnVarConfig;
        private System.Windows.Forms.Button btnVarTest;
    }
}
