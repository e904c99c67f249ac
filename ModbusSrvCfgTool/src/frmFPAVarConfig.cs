/*
 * Edits a table that maps Modbus addresses to an FPA address, sub-address, control flag, device
 * name and description, held in the grid grdVariable. When the owning MainForm is not offline,
 * Load fetches vars.xml over SFTP (the /tmp copy if present, else the /etc one) and fills the
 * grid. Rows can be added or deleted, replaced from an .mpp file parsed by MppParser or from a
 * local XML file, and saved as local XML. OK builds the same XML on a BackgroundWorker and uploads
 * it to /tmp/fpamodbus/vars.xml, closing the dialog only when the upload succeeds. Load and OK
 * both cast Owner to MainForm, so the form must be shown with one as owner.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;


using Renci.SshNet;

using MppParserUtils;

namespace ModbusSrvCfgTool
{
    public partial class frmFPAVarConfig : Form
    {
        /// <summary>
        /// Connection settings for the SFTP client used by both Load and the upload; the
        /// constructor does not take them, so they must be set before the form is shown online.
        /// </summary>
        public string DeviceAddress { get; set; }
        public string DeviceUser { get; set; }
        public string DevicePassword { get; set; }

        public frmFPAVarConfig()
        {
            InitializeComponent();
        }

        private void frmFPAVarConfig_Load(object sender, EventArgs e)
        {
            // This cast sits outside the try block, so an Owner that is not a MainForm makes Load
            // itself throw.
            if (!((MainForm) Owner).OfflineMode)
            {
                try
                {
                    // The whole file is buffered in memory, so the SFTP session can be closed
                    // before the XML is parsed.
                    MemoryStream vf = new MemoryStream();
                    SftpClient client = null;
                    // A connection failure gets its own message and leaves the grid empty; the
                    // client may still be null if the constructor threw, which is why Dispose is
                    // null-conditional.
                    try
                    {
                        client = new SftpClient(DeviceAddress, DeviceUser, DevicePassword);
                        client.Connect();
                    }

                    catch (Exception)
                    {
                        MessageBox.Show("Error on download variable configuration. Connection error");
                        client?.Dispose();
                        return;
                    }

                    try
                    {
                        // The /tmp path is where SendVariableConfiguration uploads, so a file sent
                        // earlier is shown in preference to the one under /etc.
                        if (client.Exists("/tmp/fpamodbus/vars.xml"))
                        {
                            client.DownloadFile("/tmp/fpamodbus/vars.xml", vf);
                        }
                        else
                        {
                            client.DownloadFile("/etc/fpamodbus/vars.xml", vf);
                        }
                    }

                    catch (Exception)
                    {
                        MessageBox.Show("Error on download variable configuration!");
                        client.Disconnect();
                        client.Dispose();
                        return;
                    }

                    client.Disconnect();
                    client.Dispose();
                    // DownloadFile leaves the stream positioned at its end, so it is rewound
                    // before XDocument.Load reads it.
                    vf.Seek(0, SeekOrigin.Begin);
                    XDocument vDoc = XDocument.Load(vf);
                    vf.Close();

                    foreach (XElement e2 in vDoc.Root.Elements("Variable"))
                    {
                        // A missing attribute means false. Any non-zero integer means true, so "2"
                        // gives true. A non-numeric value fails TryParse, which leaves cC at 0, so
                        // "yes" gives false.
                        var canControl = false;
                        int cC;
                        if (e2.Attribute("canControl") != null)
                        {
                            int.TryParse(e2.Attribute("canControl").Value, out cC);
                            if (cC != 0)
                            {
                                canControl = true;
                            }
                        }

                        // Each of these attributes must exist, or .Value throws; the outer catch
                        // then reports the error, and the rows already added stay. The array order
                        // matches the grid columns, so Rows.Add puts each value in its column.
                        object[] o = { e2.Attribute("VariableAddress").Value,
                                e2.Attribute("FPAAddress").Value,
                                e2.Attribute("FPASubAddress").Value,
                                canControl,
                                e2.Attribute("FPADeviceName").Value,
                                e2.Attribute("FPADeviceDescription").Value
                            };
                        grdVariable.Rows.Add(o);
                    }
                }

                catch (Exception ex)
                {
                    MessageBox.Show("Error while downloading configuration file. Try again later.\nError Details:\n" + ex.Message,
                        "Telvato Modbus Converter Configuration Tools",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// The new row's Modbus address is one above the largest address in the grid, not one above
        /// the previous row: with rows 3, 7 and 5, the new row gets 8. The first row of an empty
        /// grid gets 3.
        /// </summary>
        private void btnAddRow_Click(object sender, EventArgs e)
        {

            int rowNew = grdVariable.Rows.Add();
            if (rowNew != 0)
            {
                // get the highest address ...
                int maxValue = 0;
                foreach (DataGridViewRow r in grdVariable.Rows)
                {
                    // The freshly added row still has a null address and is skipped here, so it
                    // does not count toward the maximum.
                    if (r.Cells[0].Value != null)
                    {
                        int actualValue = int.Parse(r.Cells[0].Value.ToString());
                        if (actualValue > maxValue)
                        {
                            maxValue = actualValue;
                        }
                    }
                }
                // ... and take the next modbus value
                grdVariable.Rows[rowNew].Cells[0].Value = (maxValue + 1).ToString();
            }
            else
            {
                // set base values
                grdVariable.Rows[rowNew].Cells[0].Value = 3;
            }
            // Cell 3 must hold a bool, because SendVariableConfiguration and SaveXMLFile cast it
            // with (bool) and a null there would throw.
            grdVariable.Rows[rowNew].Cells[3].Value = false;
            // Editing starts at the FPA address, since the Modbus address column is read-only.
            grdVariable.CurrentCell = grdVariable.Rows[rowNew].Cells[1];
            grdVariable.BeginEdit(true);
        }

        /// <summary>
        /// Only the row of the first selected cell is removed, even when cells of several rows are
        /// selected.
        /// </summary>
        private void btnDeleteRow_Click(object sender, EventArgs e)
        {
            if (grdVariable.SelectedCells.Count > 0)
            {
                // Chiede conferma prima di eliminare la riga
                if (MessageBox.Show("Delete row?",
                        "FPA Variable configuration",
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    grdVariable.Rows.RemoveAt(grdVariable.SelectedCells[0].RowIndex);
                }
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (!((MainForm)Owner).OfflineMode)
            {
                // The completed handler closes the dialog once the file is sent, or hides the wait
                // panel again. In offline mode OK does nothing.
                pnlWait.Visible = true;
                // A new worker is created on each online click, with both handlers attached before
                // RunWorkerAsync starts it.
                BackgroundWorker cfgUploader = new BackgroundWorker();
                cfgUploader.DoWork += cfgUploader_DoWork;
                cfgUploader.RunWorkerCompleted += cfgUploader_RunWorkerCompleted;

                cfgUploader.RunWorkerAsync();
            }

        }

        private void cfgUploader_DoWork(object sender, DoWorkEventArgs e)
        {
            // This runs on the worker thread; SendVariableConfiguration reads grdVariable and
            // shows its message boxes on the UI thread, and tells whether the file was sent.
            e.Result = SendVariableConfiguration();
        }

        private void cfgUploader_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The dialog closes with OK only when the file was sent. After an invalid row, a
            // connection error or an exception, the wait panel goes and the grid stays for another
            // try.
            if (e.Error == null && (bool)e.Result)
            {
                DialogResult = System.Windows.Forms.DialogResult.OK;
            }
            else
            {
                if (e.Error != null)
                {
                    MessageBox.Show("Error on upload variable configuration!\nError Details:\n" + e.Error.Message,
                        "FPA Variable configuration",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                }
                pnlWait.Visible = false;
            }
        }

        /// <summary>
        /// Returns false at the first row lacking an FPA address or sub-address, on a connection
        /// failure, or on a failed upload. It returns true only after the file is written. An
        /// invalid row stops the build, so nothing is sent.
        /// </summary>
        private bool SendVariableConfiguration()
        {
            XDocument vDoc = new XDocument();

            vDoc.Add(new XElement("Variables"));

            XElement eVar;
            // The delegate captures valid, and Invoke blocks until the delegate finishes, so the
            // value checked after it is final.
            bool valid = true;

            // The grid belongs to the UI thread, so it is read there, at once, and an invalid row
            // is reported there.
            Invoke((MethodInvoker)delegate
            {
                for (int i = 0; i < grdVariable.Rows.Count; i++)
                {
                    eVar = new XElement("Variable");
                    eVar.Add(new XAttribute("VariableAddress", grdVariable.Rows[i].Cells[0].Value));

                    if (grdVariable.Rows[i].Cells[1].Value != null && grdVariable.Rows[i].Cells[2].Value != null)
                    {
                        eVar.Add(new XAttribute("FPAAddress", grdVariable.Rows[i].Cells[1].Value));
                        eVar.Add(new XAttribute("FPASubAddress", grdVariable.Rows[i].Cells[2].Value));
                        eVar.Add(new XAttribute("canControl", ((bool)grdVariable.Rows[i].Cells[3].Value) ? 1 : 0));
                        eVar.Add(new XAttribute("FPADeviceName", string.IsNullOrEmpty(Convert.ToString(grdVariable.Rows[i].Cells[4].Value)) ? "" : grdVariable.Rows[i].Cells[4].Value));
                        eVar.Add(new XAttribute("FPADeviceDescription", string.IsNullOrEmpty(Convert.ToString(grdVariable.Rows[i].Cells[5].Value)) ? "" : grdVariable.Rows[i].Cells[5].Value));
                        // A copy of eVar is added to the root.
                        vDoc.Root.Add(new XElement(eVar));
                    }
                    else
                    {
                        MessageBox.Show("Invalid value for address " + grdVariable.Rows[i].Cells[0].Value,
                            "FPA Variable configuration",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Hand);
                        valid = false;
                        // This return leaves only the delegate, not SendVariableConfiguration;
                        // valid carries the result out of the delegate.
                        return;
                    }
                }
            });
            if (!valid)
            {
                return false;
            }

            SftpClient client = null;
            try
            {
                client = new SftpClient(DeviceAddress, DeviceUser, DevicePassword);
                client.Connect();
            }

            catch (Exception)
            {
                Invoke((MethodInvoker)delegate { MessageBox.Show("Error on download variable configuration. Connection error"); });
                client?.Dispose();
                return false;
            }

            try
            {
                // The target directory is created when absent, so the upload to vars.xml has a
                // parent directory.
                if (!client.Exists("/tmp/fpamodbus"))
                {
                    client.CreateDirectory("/tmp/fpamodbus");
                }

                MemoryStream vf = new MemoryStream();
                // With ASCII encoding, any non-ASCII character in a name or description is written
                // as '?'. Lines end with LF. XDocument.ToString emits no XML declaration.
                StreamWriter sr = new StreamWriter(vf, Encoding.ASCII) { NewLine = "\n" };
                sr.Write(vDoc.ToString());
                sr.Flush();
                // The stream is rewound after writing so UploadFile reads it from the start.
                vf.Seek(0, SeekOrigin.Begin);
                client.UploadFile(vf, "/tmp/fpamodbus/vars.xml");

                sr.Close();
            }

            catch (Exception)
            {
                Invoke((MethodInvoker)delegate { MessageBox.Show("Error on download variable configuration!"); });
                client.Disconnect();
                client.Dispose();
                return false;
            }

            client.Disconnect();
            client.Dispose();
            return true;
        }


        /// <summary>
        /// Cancelling either the warning or the file dialog leaves the grid unchanged.
        /// </summary>
        private void btnImportConfig_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Warning: the old configuration will be lost.",
                    "Loading new configuration file - Telvato Modbus Converter Configuration Tools",
                    MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Asterisk) == DialogResult.OK && opfMppSelect.ShowDialog() == DialogResult.OK)
            {
                var fileName = opfMppSelect.FileName;
                ImportFile(fileName);
            }
        }

        /// <summary>
        /// The file is parsed before the grid is cleared, so a parse exception leaves the current
        /// rows untouched. Addresses are numbered in parse order from 3, each one above the
        /// previous row: three parsed entries give 3, 4 and 5. Every imported row starts with
        /// control disabled.
        /// </summary>
        public void ImportFile(string fileName)
        {

            var lst = MppParser.ParseFile(fileName);
            grdVariable.Rows.Clear();
            int rnew;

            foreach (MppParsedInfo p in lst)
            {
                rnew = grdVariable.Rows.Add();
                if (rnew != 0)
                {
                    // The previous row's address is read back as text, because rows after the
                    // first store a string while the first row stores the int 3.
                    grdVariable.Rows[rnew].Cells[0].Value = (int.Parse(grdVariable.Rows[rnew - 1].Cells[0].Value.ToString()) + 1).ToString();

                }
                else
                {
                    grdVariable.Rows[rnew].Cells[0].Value = 3;
                }
                grdVariable.Rows[rnew].Cells[1].Value = p.Address;
                grdVariable.Rows[rnew].Cells[2].Value = p.SubAddress;
                grdVariable.Rows[rnew].Cells[3].Value = false;
                grdVariable.Rows[rnew].Cells[4].Value = p.ObjectName;
                grdVariable.Rows[rnew].Cells[5].Value = p.Description;
            }
        }

        private void btnLoadXML_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Warning: the old configuration will be lost.",
                    "Loading new configuration file - Telvato Modbus Converter Configuration Tools",
                    MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Asterisk) == DialogResult.OK && opfXMLSelect.ShowDialog() == DialogResult.OK)
            {
                var fileName = opfXMLSelect.FileName;
                ImportFileXML(fileName);
            }
        }
        /// <summary>
        /// Unlike ImportFile, this method clears the grid before the file is read. Each Variable
        /// element needs the same five attributes that Load requires.
        /// </summary>
        private void ImportFileXML(string fileName)
        {
            grdVariable.Rows.Clear();

            foreach (XElement e2 in XDocument.Load(fileName).Root.Elements("Variable"))
            {
                var canControl = false;
                int cC;
                if (e2.Attribute("canControl") != null)
                {
                    // This follows the same rule as in Load: a missing or non-numeric value gives
                    // false, and any non-zero integer gives true.
                    int.TryParse(e2.Attribute("canControl").Value, out cC);
                    if (cC != 0)
                    {
                        canControl = true;
                    }
                }
                object[] o = { e2.Attribute("VariableAddress").Value,
                                e2.Attribute("FPAAddress").Value,
                                e2.Attribute("FPASubAddress").Value,
                                canControl,
                                e2.Attribute("FPADeviceName").Value,
                                e2.Attribute("FPADeviceDescription").Value
                            };
                grdVariable.Rows.Add(o);
            }
        }

        private void btnSaveXML_Click(object sender, EventArgs e)
        {
            if (sfdSaveXML.ShowDialog() == DialogResult.OK)
            {
                SaveXMLFile(sfdSaveXML.FileName);
            }
        }
        /// <summary>
        /// Builds the same elements as SendVariableConfiguration, with canControl written last
        /// instead of third. An invalid row shows a message and returns before Save, so no file is
        /// written.
        /// </summary>
        private void SaveXMLFile(string filePath)
        {
            XDocument vDoc = new XDocument();

            vDoc.Add(new XElement("Variables"));

            XElement eVar;

            for (int i = 0; i < grdVariable.Rows.Count; i++)
            {
                eVar = new XElement("Variable");
                eVar.Add(new XAttribute("VariableAddress", grdVariable.Rows[i].Cells[0].Value));

                if (grdVariable.Rows[i].Cells[1].Value != null && grdVariable.Rows[i].Cells[2].Value != null)
                {
                    eVar.Add(new XAttribute("FPAAddress", grdVariable.Rows[i].Cells[1].Value));
                    eVar.Add(new XAttribute("FPASubAddress", grdVariable.Rows[i].Cells[2].Value));
                    eVar.Add(new XAttribute("FPADeviceName", string.IsNullOrEmpty(Convert.ToString(grdVariable.Rows[i].Cells[4].Value)) ? "" : grdVariable.Rows[i].Cells[4].Value));
                    eVar.Add(new XAttribute("FPADeviceDescription", string.IsNullOrEmpty(Convert.ToString(grdVariable.Rows[i].Cells[5].Value)) ? "" : grdVariable.Rows[i].Cells[5].Value));
                    // This cast needs cell 3 to hold a bool, as the add, import and load paths all
                    // store.
                    eVar.Add(new XAttribute("canControl", ((bool)grdVariable.Rows[i].Cells[3].Value) ? 1 : 0));
                    vDoc.Root.Add(new XElement(eVar));
                }
                else
                {
                    MessageBox.Show("Invalid value for address " + grdVariable.Rows[i].Cells[0].Value,
                        "FPA Variable configuration",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                    return;
                }
            }

            // Save writes an XML declaration, which the uploaded text lacks; XDocument.Load reads
            // both forms.
            vDoc.Save(filePath);
        }
    }
}
