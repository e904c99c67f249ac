/*
 * Main window that collects a device address, user name and password and, on each button click,
 * passes them to a newly created variable-configuration or variable-test dialog shown modally over
 * this window. The offline check box is exposed to other code only through the read-only
 * OfflineMode property.
 */
using System;
using System.Windows.Forms;

namespace ModbusSrvCfgTool
{
    public partial class MainForm : Form
    {
        public bool OfflineMode
        {
            get { return chkOfflineMode.Checked; }
        }

        public MainForm()
        {
            InitializeComponent();
        }

        private void btnVarConfig_Click(object sender, EventArgs e)
        {
            // Disposing at the end of the using block matters because a form shown with ShowDialog
            // is hidden, not disposed, when it closes.
            using (frmFPAVarConfig frm = new frmFPAVarConfig())
            {
                frm.DeviceAddress = txtDeviceAddress.Text;
                frm.DeviceUser = txtDeviceUser.Text;
                frm.DevicePassword = txtDevicePassword.Text;
                frm.ShowDialog(this);
            }
        }

        private void btnVarTest_Click(object sender, EventArgs e)
        {
            using (frmFPAVarTest frm = new frmFPAVarTest())
            {
                frm.DeviceAddress = txtDeviceAddress.Text;
                frm.DeviceUser = txtDeviceUser.Text;
                frm.DevicePassword = txtDevicePassword.Text;
                frm.ShowDialog(this);
            }
        }
    }
}
