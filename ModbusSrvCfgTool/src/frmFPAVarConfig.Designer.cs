namespace ModbusSrvCfgTool
{
    partial class frmFPAVarConfig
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
            System.Windows.Forms.DataGridViewCellStyle addressCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle subAddressCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmFPAVarConfig));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.grdVariable = new System.Windows.Forms.DataGridView();
            this.Address = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FPAAddress = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FPASubAddress = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.canControl = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.DeviceName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DeviceDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.opfMppSelect = new System.Windows.Forms.OpenFileDialog();
            this.opfXMLSelect = new System.Windows.Forms.OpenFileDialog();
            this.sfdSaveXML = new System.Windows.Forms.SaveFileDialog();
            this.btnLoadXML = new System.Windows.Forms.Button();
            this.btnSaveXML = new System.Windows.Forms.Button();
            this.btnImportConfig = new System.Windows.Forms.Button();
            this.btnDeleteRow = new System.Windows.Forms.Button();
            this.btnAddRow = new System.Windows.Forms.Button();
            this.pnlWait = new System.Windows.Forms.Panel();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.grdVariable)).BeginInit();
            this.pnlWait.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(645, 45);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(83, 24);
            this.btnCancel.TabIndex = 15;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(645, 12);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(83, 27);
            this.btnOk.TabIndex = 14;
            this.btnOk.Text = "O&K";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // grdVariable
            // 
            this.grdVariable.AllowUserToAddRows = false;
            this.grdVariable.AllowUserToDeleteRows = false;
            this.grdVariable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grdVariable.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Address,
            this.FPAAddress,
            this.FPASubAddress,
            this.canControl,
            this.DeviceName,
            this.DeviceDescription});
            this.grdVariable.Location = new System.Drawing.Point(12, 12);
            this.grdVariable.Name = "grdVariable";
            this.grdVariable.Size = new System.Drawing.Size(559, 452);
            this.grdVariable.TabIndex = 16;
            // 
            // Address
            // 
            this.Address.DataPropertyName = "VariableAddress";
            this.Address.HeaderText = "Modbus address";
            this.Address.Name = "Address";
            this.Address.ReadOnly = true;
            // 
            // FPAAddress
            // 
            this.FPAAddress.DataPropertyName = "FPAAddress";
            addressCellStyle.Format = "N0";
            addressCellStyle.NullValue = "0";
            this.FPAAddress.DefaultCellStyle = addressCellStyle;
            this.FPAAddress.HeaderText = "FPA Address";
            this.FPAAddress.Name = "FPAAddress";
            // 
            // FPASubAddress
            // 
            this.FPASubAddress.DataPropertyName = "FPASubAddress";
            subAddressCellStyle.Format = "N0";
            this.FPASubAddress.DefaultCellStyle = subAddressCellStyle;
            this.FPASubAddress.HeaderText = "FPASubAddress";
            this.FPASubAddress.Name = "FPASubAddress";
            // 
            // canControl
            // 
            this.canControl.HeaderText = "Can control";
            this.canControl.Name = "canControl";
            this.canControl.Visible = false;
            // 
            // DeviceName
            // 
            this.DeviceName.HeaderText = "Device Name";
            this.DeviceName.Name = "DeviceName";
            // 
            // DeviceDescription
            // 
            this.DeviceDescription.HeaderText = "Device Description";
            this.DeviceDescription.Name = "DeviceDescription";
            // 
            // opfMppSelect
            // 
            this.opfMppSelect.Filter = "File Mpp (*.mpp)|*.mpp";
            // 
            // opfXMLSelect
            // 
            this.opfXMLSelect.Filter = "File XML (*.xml)|*.xml";
            // 
            // sfdSaveXML
            // 
            this.sfdSaveXML.DefaultExt = "xml";
            this.sfdSaveXML.Filter = "File XML (*.xml)|*.xml";
            // 
            // btnLoadXML
            // 
            this.btnLoadXML.Image = global::ModbusSrvCfgTool.Properties.Resources.openHS;
            this.btnLoadXML.Location = new System.Drawing.Point(577, 170);
            this.btnLoadXML.Name = "btnLoadXML";
            this.btnLoadXML.Size = new System.Drawing.Size(32, 27);
            this.btnLoadXML.TabIndex = 21;
            this.btnLoadXML.UseVisualStyleBackColor = true;
            this.btnLoadXML.Click += new System.EventHandler(this.btnLoadXML_Click);
            // 
            // btnSaveXML
            // 
            this.btnSaveXML.Image = global::ModbusSrvCfgTool.Properties.Resources.saveHS;
            this.btnSaveXML.Location = new System.Drawing.Point(577, 140);
            this.btnSaveXML.Name = "btnSaveXML";
            this.btnSaveXML.Size = new System.Drawing.Size(32, 27);
            this.btnSaveXML.TabIndex = 20;
            this.btnSaveXML.UseVisualStyleBackColor = true;
            this.btnSaveXML.Click += new System.EventHandler(this.btnSaveXML_Click);
            // 
            // btnImportConfig
            // 
            this.btnImportConfig.Image = global::ModbusSrvCfgTool.Properties.Resources.ImportXMLHS;
            this.btnImportConfig.Location = new System.Drawing.Point(577, 72);
            this.btnImportConfig.Name = "btnImportConfig";
            this.btnImportConfig.Size = new System.Drawing.Size(32, 27);
            this.btnImportConfig.TabIndex = 19;
            this.btnImportConfig.UseVisualStyleBackColor = true;
            this.btnImportConfig.Click += new System.EventHandler(this.btnImportConfig_Click);
            // 
            // btnDeleteRow
            // 
            this.btnDeleteRow.Image = global::ModbusSrvCfgTool.Properties.Resources.DeleteHS;
            this.btnDeleteRow.Location = new System.Drawing.Point(577, 42);
            this.btnDeleteRow.Name = "btnDeleteRow";
            this.btnDeleteRow.Size = new System.Drawing.Size(32, 27);
            this.btnDeleteRow.TabIndex = 18;
            this.btnDeleteRow.UseVisualStyleBackColor = true;
            this.btnDeleteRow.Click += new System.EventHandler(this.btnDeleteRow_Click);
            // 
            // btnAddRow
            // 
            this.btnAddRow.Image = global::ModbusSrvCfgTool.Properties.Resources.DataContainer_NewRecordHS;
            this.btnAddRow.Location = new System.Drawing.Point(577, 12);
            this.btnAddRow.Name = "btnAddRow";
            this.btnAddRow.Size = new System.Drawing.Size(32, 27);
            this.btnAddRow.TabIndex = 17;
            this.btnAddRow.UseVisualStyleBackColor = true;
            this.btnAddRow.Click += new System.EventHandler(this.btnAddRow_Click);
            // 
            // pnlWait
            // 
            this.pnlWait.Controls.Add(this.label1);
            this.pnlWait.Controls.Add(this.progressBar1);
            this.pnlWait.Location = new System.Drawing.Point(245, 211);
            this.pnlWait.Name = "pnlWait";
            this.pnlWait.Size = new System.Drawing.Size(251, 54);
            this.pnlWait.TabIndex = 22;
            this.pnlWait.Visible = false;
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(14, 26);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(225, 17);
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar1.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(11, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(114, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Upload configuration...";
            // 
            // frmFPAVarConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(740, 476);
            this.Controls.Add(this.pnlWait);
            this.Controls.Add(this.btnLoadXML);
            this.Controls.Add(this.btnSaveXML);
            this.Controls.Add(this.btnImportConfig);
            this.Controls.Add(this.btnDeleteRow);
            this.Controls.Add(this.btnAddRow);
            this.Controls.Add(this.grdVariable);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmFPAVarConfig";
            this.Text = "FPA - Modbus ";
            this.Load += new System.EventHandler(this.frmFPAVarConfig_Load);
            ((System.ComponentModel.ISupportInitialize)(this.grdVariable)).EndInit();
            this.pnlWait.ResumeLayout(false);
            this.pnlWait.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.DataGridView grdVariable;
        private System.Windows.Forms.Button btnAddRow;
        private System.Windows.Forms.Button btnDeleteRow;
        private System.Windows.Forms.Button btnImportConfig;
        private System.Windows.Forms.OpenFileDialog opfMppSelect;
        private System.Windows.Forms.Button btnSaveXML;
        private System.Windows.Forms.Button btnLoadXML;
        private System.Windows.Forms.OpenFileDialog opfXMLSelect;
        private System.Windows.Forms.SaveFileDialog sfdSaveXML;
        private System.Windows.Forms.DataGridViewTextBoxColumn Address;
        private System.Windows.Forms.DataGridViewTextBoxColumn FPAAddress;
        private System.Windows.Forms.DataGridViewTextBoxColumn FPASubAddress;
        private System.Windows.Forms.DataGridViewCheckBoxColumn canControl;
        private System.Windows.Forms.DataGridViewTextBoxColumn DeviceName;
        private System.Windows.Forms.DataGridViewTextBoxColumn DeviceDescription;
        private System.Windows.Forms.Panel pnlWait;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ProgressBar progressBar1;
    }
}
