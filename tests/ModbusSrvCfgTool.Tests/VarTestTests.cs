/*
 * Tests the variable-test window, which lists the device's variables and polls their registers on
 * a separate thread. PollOnce opens the window online and waits until every row shows a poll time.
 * It then reads each row's texts and the polling thread on the window's own thread and closes the
 * window. The expected rows come from the device's registers.txt and vars.xml. A separate
 * frmFPAVarTest instance is used only to decode values.
 */
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace ModbusSrvCfgTool.Tests
{
    public class VarTestTests
    {
        /// <summary>Opens the test window from the main window, waits until every row has been
        /// polled, and returns the rows' texts and the polling thread before closing it.</summary>
        private static string[][] PollOnce(out Thread poller)
        {
            string[][] rows = null;
            Thread thread = null;
            using (MainForm main = Ui.OpenMain(offline: false))
            {
                // The match is checked from the watcher thread, so a list read mid-change counts
                // as no match and the check is retried.
                Ui.When(f => f is frmFPAVarTest && AllPolled(Ui.Field<ListView>(f, "lstElenco")), f =>
                {
                    rows = Ui.Field<ListView>(f, "lstElenco").Items.Cast<ListViewItem>()
                        .Select(i => i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray()).ToArray();
                    // The polling thread is taken before Close so the test can check afterwards
                    // that it has ended.
                    thread = Ui.Field<Thread>(f, "hEventNotifierThread");
                    f.Close();
                });
                Ui.Click(main, "btnVarTest");
            }
            poller = thread;
            return rows;
        }

        /// <summary>Polling starts once Load has listed every row, so rows that all show a time
        /// are the whole list.</summary>
        private static bool AllPolled(ListView list)
        {
            ListViewItem[] items = list.Items.Cast<ListViewItem>().ToArray();
            // A row counts as polled when it has five subitems and the fifth, the time, is
            // non-empty. An empty list never counts.
            return items.Length > 0 && items.All(i => i.SubItems.Count == 5 && i.SubItems[4].Text != "");
        }

        [Fact]
        public void TestWindowPollsEveryRegisterAndStopsOnClose()
        {
            Ui.ResetDevice();
            // Each non-comment line reads "address=value". An address missing from this file is
            // expected to read 0.
            var registers = File.ReadLines(Path.Combine(Ui.RepoRoot, "stubs/device/registers.txt"))
                .Where(l => !l.StartsWith("#")).Select(l => l.Split('=')).ToDictionary(p => p[0], p => ushort.Parse(p[1]));
            var variables = XDocument.Load(Path.Combine(Ui.RepoRoot, "stubs/device/vars.xml")).Root.Elements("Variable");
            string[] links = { "Waiting FPA connection", "Connected", "Connection lost" };

            Thread poller;
            string[][] rows = PollOnce(out poller);

            // The first row is the fixed address 1 "Connection Status". Its register value indexes
            // the links array: for example, 1 shows "Connected".
            Assert.Equal(new[] { "1", "Connection Status", registers["1"].ToString(), links[registers["1"]] }, rows[0].Take(4));
            var frm = new frmFPAVarTest();
            Assert.Equal(variables.Select(v =>
            {
                string address = (string)v.Attribute("VariableAddress");
                ushort value = registers.ContainsKey(address) ? registers[address] : (ushort)0;
                return new[] { address, (string)v.Attribute("FPADeviceDescription"), value.ToString(), frm.GetHexadecimalValueMeaning(value) };
            }), rows.Skip(1).Select(r => r.Take(4)));
            Assert.NotNull(poller);
            // Closing the window must have ended the polling thread.
            Assert.False(poller.IsAlive);
        }

        [Fact]
        public void RegisterThatDeviceRefusesShowsQuestionMarks()
        {
            Ui.ResetDevice();
            // One past the highest address in registers.txt is a register the device refuses.
            int pastBlock = File.ReadLines(Path.Combine(Ui.RepoRoot, "stubs/device/registers.txt"))
                .Where(l => !l.StartsWith("#")).Max(l => int.Parse(l.Split('=')[0])) + 1;
            File.WriteAllText(Path.Combine(Ui.DeviceRoot, "etc/fpamodbus/vars.xml"),
                "<Variables><Variable VariableAddress='" + pastBlock + "' FPADeviceDescription='Missing' /></Variables>");
            Thread poller;
            string[][] rows = PollOnce(out poller);
            // The device is reset before the assertion, so a failing assert does not leave the
            // rewritten mapping behind.
            Ui.ResetDevice();
            // A refused read shows "???" in both the value and meaning columns.
            Assert.Equal(new[] { pastBlock.ToString(), "Missing", "???", "???" }, rows[1].Take(4));
        }

        [Fact]
        public void WriteOnListDecodesLinkStateForRowOneAndAlarmStateOtherwise()
        {
            var frm = new frmFPAVarTest();
            string Meaning(string row, ushort value)
            {
                // A bare five-subitem row: WriteOnList writes the value to subitem 2, the meaning
                // to 3 and a time to 4.
                var item = new ListViewItem(new[] { row, "", "", "", "" });
                frm.WriteOnList(item, new[] { value });
                Assert.Equal(value.ToString(), item.SubItems[2].Text);
                Assert.NotEqual("", item.SubItems[4].Text);
                return item.SubItems[3].Text;
            }
            // Row "1" decodes link states, and 16 is outside them, so it shows "???". Any other
            // row decodes alarm states, and 1000 gives "Unknown".
            Assert.Equal(new[] { "Waiting FPA connection", "Connected", "Connection lost", "???" },
                new ushort[] { 0, 1, 2, 16 }.Select(v => Meaning("1", v)));
            Assert.Equal(new[] { "No Alarm", "Fire", "Unknown" }, new ushort[] { 0, 16, 1000 }.Select(v => Meaning("3", v)));
        }
    }
}
