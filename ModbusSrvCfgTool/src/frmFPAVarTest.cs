/*
 * Downloads a variable list over SFTP from a device and shows one list view row per variable, plus
 * a leading connection-status row. It then polls each row's holding register over Modbus TCP on a
 * background thread. LoadData runs from the form's Load event: it builds the rows and the shared
 * item list, creates the Modbus master and starts the worker via InitThreads. The worker reads
 * registers in a loop and passes each result to WriteOnList through BeginInvoke, so list view text
 * is changed on the UI thread. Closing the form signals the stop event, joins the worker and then
 * disconnects the master.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Xml.Linq;
using System.Drawing;
using System.IO;
using Renci.SshNet;
using System.Net.Sockets;
using Modbus;
using System.Windows.Forms;

namespace ModbusSrvCfgTool
{
    public class frmFPAVarTest : Form
    {
        /// <summary>
        /// Signature used to marshal one register read from the worker thread to WriteOnList on the
        /// UI thread.
        /// </summary>
        public delegate void WriteOnListDelegate(ListViewItem lstItem, ushort[] RowInfo);

        /// <summary>
        /// Set by TerminateThreads; the worker checks it before each pass and before each register
        /// read. Static, so every instance of this form shares it.
        /// </summary>
        private static ManualResetEvent hStopEvent;
        /// <summary>
        /// Worker running VarTest; null until InitThreads runs and again after TerminateThreads,
        /// which uses null to skip the stop sequence.
        /// </summary>
        private static Thread hEventNotifierThread;
        private static Mutex hEventNotifierMutex;
        /// <summary>
        /// Rows the worker iterates, in display order; index 0 is the synthetic connection-status
        /// row with address "1".
        /// </summary>
        private List<ListViewItem> lstElencoItemList;
        private IContainer components;
        private ListView lstElenco;
        private ColumnHeader ModbusAddress;
        private ColumnHeader DeviceDescription;
        private ColumnHeader HexdecimalValue;
        private ColumnHeader Meaning;
        private ColumnHeader ScanDateTime;
        /// <summary>
        /// Created in LoadData only after the configuration parsed; connected on the worker thread,
        /// and left null if loading failed.
        /// </summary>
        private ModbusMasterTCP tcpMaster;

        public string DeviceAddress { get; set; }
        public string DeviceUser { get; set; }
        public string DevicePassword { get; set; }

        public frmFPAVarTest() => this.InitializeComponent();

        /// <summary>
        /// Each failure path here shows a message and returns before InitThreads, so no polling
        /// starts and tcpMaster may stay null.
        /// </summary>
        public void LoadData()
        {
            try
            {
                ListViewItem    lstItem;
                ListViewItem.ListViewSubItem    subItem;
                SftpClient      scpClient = null;
                MemoryStream    TmpStream = new MemoryStream();

                try
                {
                    scpClient = new SftpClient(this.DeviceAddress, this.DeviceUser, this.DevicePassword);
                    scpClient.Connect();
                }
                catch (Exception)
                {
                    MessageBox.Show("Error on download variable configuration. Connection error");
                    scpClient?.Dispose();
                    return;
                }

                try
                {
                    // The XML is read fully into memory so the SFTP session can be closed before
                    // parsing.
                    scpClient.DownloadFile("/etc/fpamodbus/vars.xml", TmpStream);
                }
                catch (Exception)
                {
                    MessageBox.Show("Error on download variable configuration!");
                    scpClient.Disconnect();
                    scpClient.Dispose();
                    return;
                }

                scpClient.Disconnect();
                scpClient.Dispose();
                // DownloadFile leaves the stream positioned at its end; without rewinding,
                // XDocument.Load would read nothing.
                TmpStream.Seek(0, SeekOrigin.Begin);

                XDocument xmlDoc = XDocument.Load(TmpStream);
                TmpStream.Close();

                // The first row is not from the file: it reads register at address 1, whose value
                // WriteOnList maps to a connection state. Its last two sub-items are added in the
                // opposite order to the variable rows, but WriteOnList writes by index, so display
                // follows position, not name.
                subItem = new ListViewItem.ListViewSubItem();
                subItem.Name = "HeaxadecimalValue";
                subItem.Text = "";

                lstItem = this.lstElenco.Items.Add("1");
                lstItem.SubItems.Add("Connection Status");
                lstItem.SubItems.Add(subItem);

                subItem = new ListViewItem.ListViewSubItem();
                subItem.Name = "LastScan";
                subItem.Text = "";
                lstItem.SubItems.Add(subItem);

                subItem = new ListViewItem.ListViewSubItem();
                subItem.Name = "Meaning";
                subItem.Text = "";
                lstItem.SubItems.Add(subItem);

                lstElencoItemList = new List<ListViewItem>();
                lstElencoItemList.Add(lstItem);

                // Each Variable element must carry VariableAddress and FPADeviceDescription
                // attributes; if one is missing, .Value throws, the outer catch reports it, rows
                // already added stay, and polling never starts.
                foreach (XElement varXML in xmlDoc.Root.Elements("Variable"))
                {
                    subItem = new ListViewItem.ListViewSubItem();
                    subItem.Name = "HeaxadecimalValue";
                    subItem.Text = "";

                    lstItem = this.lstElenco.Items.Add(varXML.Attribute("VariableAddress").Value);
                    lstItem.SubItems.Add(varXML.Attribute("FPADeviceDescription").Value);
                    lstItem.SubItems.Add(subItem);

                    subItem = new ListViewItem.ListViewSubItem();
                    subItem.Name = "Meaning";
                    subItem.Text = "";
                    lstItem.SubItems.Add(subItem);

                    subItem = new ListViewItem.ListViewSubItem();
                    subItem.Name = "LastScan";
                    subItem.Text = "";
                    lstItem.SubItems.Add(subItem);

                    lstElencoItemList.Add(lstItem);
                }

                // Port 502 is the standard Modbus TCP port; the SFTP host is reused as the Modbus
                // host.
                this.tcpMaster = new ModbusMasterTCP(this.DeviceAddress, 502);

                InitThreads();
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Error while downloading configuration file. Try again later.\nError Details:\n{ex.Message}", "Telvato Modbus Converter Configuration Tools", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void frmFPAVarTest_Load(object sender, EventArgs e) => this.LoadData();

        /// <summary>
        /// The stop event must exist before the thread starts, because VarTest waits on it
        /// immediately after connecting.
        /// </summary>
        private void InitThreads()
        {
            hEventNotifierMutex = new Mutex(false);
            hStopEvent = new ManualResetEvent(false);
            hEventNotifierThread = new Thread(new ThreadStart(VarTest));
            hEventNotifierThread.Start();
        }

        /// <summary>
        /// Set must come before Join: the worker only leaves its loops after seeing the event, so
        /// joining first would block the UI thread.
        /// </summary>
        public void TerminateThreads()
        {
            if (hEventNotifierThread == null)
                return;
            hStopEvent.Set();
            hEventNotifierThread.Join();
            hStopEvent.Close();
            hEventNotifierThread = null;
        }

        /// <summary>
        /// A failed connect ends the thread quietly after the message, and the stop event is then
        /// never waited on.
        /// </summary>
        private void VarTest()
        {
            try
            {
                this.tcpMaster.Connect();
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Device connection error.\nError Details:\n{ex.Message}", "Telvato Modbus Converter Configuration Tools", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            try
            {
                // Each pass waits 100 ms, and each row waits another 100 ms before its read, so N
                // rows take at least (N+1)×100 ms per refresh; for example 10 rows give about 1.1
                // s.
                while (!hStopEvent.WaitOne(100, false))
                {
                    foreach (ListViewItem mItem in this.lstElencoItemList)
                    {
                        // Throwing lets a stop request leave both loops mid-pass; the dedicated
                        // catch below swallows it.
                        if (hStopEvent.WaitOne(100, false))
                            throw new StopCycleElementException();
                        // List addresses are 1-based and the read offset is 0-based: "40" reads
                        // offset 39. Text "0" wraps to 65535 through the unchecked cast, and
                        // non-numeric text throws FormatException, ending the loop via the generic
                        // catch.
                        ushort startAddress = (ushort)(ushort.Parse(mItem.Text) - 1);
                        // Reads one register from unit id 1.
                        ushort[] registers = this.tcpMaster.ReadHoldingRegisters(1, startAddress, 1);
                        // Always true on this worker thread; BeginInvoke queues the update without
                        // waiting for the UI.
                        if (this.InvokeRequired)
                        {
                            this.BeginInvoke(new WriteOnListDelegate(this.WriteOnList), mItem, registers);
                        }
                    }
                }
            }
            catch (SocketException ex)
            {
                MessageBox.Show($"Error while testing variable configuration file (socket error).\nError Details:\n{ex.Message}", "Telvato Modbus Converter Configuration Tools", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                this.tcpMaster.Disconnect();
            }
            catch (StopCycleElementException){
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Error while testing variable configuration file.\nError Details:\n{ex.Message}", "Telvato Modbus Converter Configuration Tools", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Columns by index: 2 gets the raw register value as decimal text, 3 its meaning, 4 the
        /// local time of this update. A null result marks both value cells with "???", and the time
        /// is still stamped.
        /// </summary>
        public void WriteOnList(ListViewItem lstItem, ushort[] RowInfo)
        {
            if (RowInfo != null)
            {
                lstItem.SubItems[2].Text = RowInfo[0].ToString();
                string text = "";
                // Only the status row, address "1", uses this 0/1/2 connection-state mapping;
                // every other row uses GetHexadecimalValueMeaning.
                if (lstItem.Text == "1")
                {
                    switch (RowInfo[0])
                    {
                        case 0:
                            text = "Waiting FPA connection";
                            break;
                        case 1:
                            text = "Connected";
                            break;
                        case 2:
                            text = "Connection lost";
                            break;
                        default:
                            text = "???";
                            break;
                    }
                }
                else
                    text = GetHexadecimalValueMeaning(RowInfo[0]);
                lstItem.SubItems[3].Text = text;
            }
            else
            {
                lstItem.SubItems[2].Text = "???";
                lstItem.SubItems[3].Text = "???";
            }
            lstItem.SubItems[4].Text = DateTime.Now.ToLongTimeString();
        }

        /// <summary>
        /// Maps a register value to a fixed label, comparing the decimal value despite the
        /// parameter name; several codes share a label (5 and 24 both give "Normal"), and any
        /// unlisted value gives "Unknown".
        /// </summary>
        public string GetHexadecimalValueMeaning(ushort hex)
        {
            string str;
            switch (hex)
            {
                case 0:
                    str = "No Alarm";
                    break;
                case 3:
                    str = "Bypass";
                    break;
                case 31:
                    str = "Blocked";
                    break;
                case 59:
                    str = "Warning, Threshold";
                    break;
                case 20:
                    str = "Tamper";
                    break;
                case 30:
                    str = "Alarm investigation";
                    break;
                case 16:
                    str = "Fire";
                    break;
                case 15:
                    str = "Fire pre alarm";
                    break;
                case 14:
                    str = "Fire day mode";
                    break;
                case 5:
                    str = "Normal";
                    break;
                case 12:
                    str = "Trouble";
                    break;
                case 90:
                    str = "Trouble light";
                    break;
                case 13:
                    str = "Supervisory, Monitor, Water";
                    break;
                case 11:
                    str = "Off";
                    break;
                case 10:
                    str = "On";
                    break;
                case 92:
                    str = "Paper out";
                    break;
                case 24:
                    str = "Normal";
                    break;
                case 27:
                    str = "Trouble";
                    break;
                case 28:
                    str = "Powerfail";
                    break;
                case 29:
                    str = "Trouble";
                    break;
                case 7:
                    str = "Activated";
                    break;
                case 69:
                    str = "Pollution";
                    break;
                case 68:
                    str = "Pollution light";
                    break;
                case 48:
                    str = "Walktest Fire";
                    break;
                case 37:
                    str = "Walktest Normel";
                    break;
                case 44:
                    str = "Walktest Trouble";
                    break;
                case 38:
                    str = "Walktest Trouble";
                    break;
                case 43:
                    str = "Walktest Off";
                    break;
                case 42:
                    str = "Walktest On";
                    break;
                case 39:
                    str = "Walktest Activation";
                    break;
                default:
                    str = "Unknown";
                    break;
            }
            return str;
        }

        private void frmFPAVarTest_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        /// <summary>
        /// Stopping the worker first means no register read is in progress when the connection is
        /// closed; tcpMaster is null if LoadData failed early.
        /// </summary>
        private void frmFPAVarTest_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.TerminateThreads();
            if (this.tcpMaster == null)
                return;
            this.tcpMaster.Disconnect();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Column order here must match the sub-item indexes WriteOnList writes: address,
        /// description, value, meaning, last update.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmFPAVarTest));
            this.lstElenco = new ListView();
            this.ModbusAddress = new ColumnHeader();
            this.DeviceDescription = new ColumnHeader();
            this.HexdecimalValue = new ColumnHeader();
            this.Meaning = new ColumnHeader();
            this.ScanDateTime = new ColumnHeader();
            this.SuspendLayout();
            this.lstElenco.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lstElenco.Columns.AddRange(new ColumnHeader[5]
            {
        this.ModbusAddress,
        this.DeviceDescription,
        this.HexdecimalValue,
        this.Meaning,
        this.ScanDateTime
            });
            this.lstElenco.FullRowSelect = true;
            this.lstElenco.Location = new Point(12, 12);
            this.lstElenco.Name = "lstElenco";
            this.lstElenco.Size = new Size(735, 416);
            this.lstElenco.TabIndex = 0;
            this.lstElenco.UseCompatibleStateImageBehavior = false;
            this.lstElenco.View = View.Details;
            this.ModbusAddress.Text = "Modbus address";
            this.ModbusAddress.Width = 105;
            this.DeviceDescription.Text = "Device description";
            this.DeviceDescription.Width = 183;
            this.HexdecimalValue.Text = "Hexadecimal value";
            this.HexdecimalValue.TextAlign = HorizontalAlignment.Center;
            this.HexdecimalValue.Width = 107;
            this.Meaning.Text = "Meaning";
            this.Meaning.TextAlign = HorizontalAlignment.Center;
            this.Meaning.Width = 183;
            this.ScanDateTime.Text = "Last update";
            this.ScanDateTime.TextAlign = HorizontalAlignment.Center;
            this.ScanDateTime.Width = 150;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(759, 440);
            this.Controls.Add(this.lstElenco);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.Name = "frmFPAVarTest";
            this.Text = "Telvato Modbus Converter Configuration Tools - Test";
            this.FormClosing += new FormClosingEventHandler(this.frmFPAVarTest_FormClosing);
            this.FormClosed += new FormClosedEventHandler(this.frmFPAVarTest_FormClosed);
            this.Load += new EventHandler(this.frmFPAVarTest_Load);
            this.ResumeLayout(false);
        }
    }
}
