/*
 * Tests the variable-configuration dialog through the Ui helpers. Each test opens MainForm online
 * or offline, opens the dialog from its button, and works the grid grdVariable by clicking buttons
 * or calling private methods by reflection. Grid contents are compared as rows of strings with
 * mapping files read through Expected. Online tests first reset the device, so its mapping and
 * uploaded copy start from a known state.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace ModbusSrvCfgTool.Tests
{
    public class ConfigTests
    {
        private static DataGridView Grid(Form f)
        {
            return Ui.Field<DataGridView>(f, "grdVariable");
        }

        /// <summary>
        /// Convert.ToString turns a null cell into "" and a check cell into "True" or "False",
        /// which is the form Expected produces.
        /// </summary>
        private static string[][] Rows(DataGridView grid)
        {
            return grid.Rows.Cast<DataGridViewRow>()
                .Select(r => r.Cells.Cast<DataGridViewCell>().Select(c => System.Convert.ToString(c.Value)).ToArray()).ToArray();
        }

        /// <summary>The rows that a mapping file should give in the grid, canControl read as a number.</summary>
        private static string[][] Expected(string xmlPath)
        {
            // A missing canControl gives a null int?, and null > 0 is false, so the row reads
            // "False". A value of "5" reads "True". Attributes are read in grid column order.
            return XDocument.Load(xmlPath).Root.Elements("Variable").Select(v => new[] {
                (string)v.Attribute("VariableAddress"), (string)v.Attribute("FPAAddress"), (string)v.Attribute("FPASubAddress"),
                ((int?)v.Attribute("canControl") > 0).ToString(), (string)v.Attribute("FPADeviceName"), (string)v.Attribute("FPADeviceDescription") }).ToArray();
        }

        /// <summary>
        /// Per the add-row test, btnAddRow leaves the new row's FPA address cell in edit mode.
        /// EndEdit closes that editor before cells 1 and 2 are set directly.
        /// </summary>
        private static void AddRow(DataGridView grid, Form f, string address, string subAddress)
        {
            Ui.Click(f, "btnAddRow");
            grid.EndEdit();
            grid.Rows[grid.Rows.Count - 1].Cells[1].Value = address;
            grid.Rows[grid.Rows.Count - 1].Cells[2].Value = subAddress;
        }

        [Fact]
        public void DownloadFillsGridFromDeviceOrShowsConnectionError()
        {
            // Restores the device's mapping, so the download must equal the repository's vars.xml.
            Ui.ResetDevice();
            string[][] rows = null;
            using (MainForm main = Ui.OpenMain(offline: false))
                Ui.InDialog<frmFPAVarConfig>(main, "btnVarConfig", f => rows = Rows(Grid(f)));
            Assert.Equal(Expected(Path.Combine(Ui.RepoRoot, "stubs/device/vars.xml")), rows);

            var boxes = new List<string>();
            using (MainForm main = Ui.OpenMain(offline: false, password: "wrong"))
            {
                // The watcher is armed before the dialog opens because the error box appears while
                // the dialog loads. InDialog defers its check until that box is answered.
                Ui.AnswerBox(DialogResult.OK, boxes);
                Ui.InDialog<frmFPAVarConfig>(main, "btnVarConfig", f => rows = Rows(Grid(f)));
            }
            Assert.Equal(new[] { "Error on download variable configuration. Connection error" }, boxes);
            // After a failed download the grid is expected to stay empty rather than keep partial
            // rows.
            Assert.Empty(rows);
        }

        [Fact]
        public void AddRowTakesNextAddressAndStartsEditingFpaAddress()
        {
            using (MainForm main = Ui.OpenMain(offline: true))
                Ui.InDialog<frmFPAVarConfig>(main, "btnVarConfig", f =>
                {
                    DataGridView grid = Grid(f);
                    Ui.Click(f, "btnAddRow");
                    // On an empty grid the first row takes variable address 3, its canControl cell
                    // starts false, and editing starts on column 1.
                    Assert.Equal("3", grid.Rows[0].Cells[0].Value.ToString());
                    Assert.Equal(false, grid.Rows[0].Cells[3].Value);
                    Assert.Equal(1, grid.CurrentCell.ColumnIndex);
                    Assert.True(grid.IsCurrentCellInEditMode);
                    grid.EndEdit();
                    // After the first address is changed to 9, the next two rows take 10 and 11.
                    // Each new row becomes the current row.
                    grid.Rows[0].Cells[0].Value = "9";
                    Ui.Click(f, "btnAddRow");
                    Ui.Click(f, "btnAddRow");
                    Assert.Equal(new[] { "9", "10", "11" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value.ToString()));
                    Assert.Equal(2, grid.CurrentCell.RowIndex);
                });
        }

        [Fact]
        public void DeleteRowRemovesSelectedRowOnlyAfterYes()
        {
            using (MainForm main = Ui.OpenMain(offline: true))
                Ui.InDialog<frmFPAVarConfig>(main, "btnVarConfig", f =>
                {
                    DataGridView grid = Grid(f);
                    for (int i = 0; i < 3; i++)
                        Ui.Click(f, "btnAddRow");
                    grid.EndEdit();
                    // Row 1 holds address 4. "No" keeps all three rows; "Yes" removes only that
                    // row and leaves 3 and 5 unrenumbered.
                    grid.CurrentCell = grid.Rows[1].Cells[4];
                    var boxes = new List<string>();
                    Ui.AnswerBox(DialogResult.No, boxes);
                    Ui.Click(f, "btnDeleteRow");
                    Assert.Equal(3, grid.Rows.Count);
                    Ui.AnswerBox(DialogResult.Yes, boxes);
                    Ui.Click(f, "btnDeleteRow");
                    Assert.Equal(new[] { "Delete row?", "Delete row?" }, boxes);
                    Assert.Equal(new[] { "3", "5" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value.ToString()));
                });
        }

        [Fact]
        public void ImportMppReplacesGridWithParsedEntries()
        {
            string mpp = Path.GetTempFileName();
            // Tab-separated fields: address at index 0, sub-address at 1, name at 5 and
            // description at 10. The line right after "##DATEN" is a title and is not imported.
            File.WriteAllLines(mpp, new[] {
                "##DATEN", "Adr\tSub\t2\t3\t4\tName",
                "12\t1\t\t\t\tDetector A\t\t\t\t\tHall",
                "12\t2\t\t\t\tDetector B\t\t\t\t\tStairs",
                "30\t4\t\t\t\tSounder\t\t\t\t\tYard" });
            using (MainForm main = Ui.OpenMain(offline: true))
                Ui.InDialog<frmFPAVarConfig>(main, "btnVarConfig", f =>
                {
                    // The row added first shows that the import replaces the grid instead of
                    // appending. Imported rows are numbered again from 3, with canControl false.
                    Ui.Click(f, "btnAddRow");
                    f.ImportFile(mpp);
                    Assert.Equal(new[] {
                        new[] { "3", "12", "1", "False", "Detector A", "Hall" },
                        new[] { "4", "12", "2", "False", "Detector B", "Stairs" },
                        new[] { "5", "30", "4", "False", "Sounder", "Yard" } }, Rows(Grid(f)));
                });
        }

        [Fact]
        public void LoadXmlReplacesGridAndReadsCanControlAsNonZeroNumber()
        {
            string xml = Path.GetTempFileName();
            File.WriteAllText(xml, "<Variables>" +
                "<Variable VariableAddress='3' FPAAddress='1' FPASubAddress='2' FPADeviceName='A' FPADeviceDescription='a' />" +
                "<Variable VariableAddress='4' FPAAddress='1' FPASubAddress='3' canControl='yes' FPADeviceName='B' FPADeviceDescription='b' />" +
                "<Variable VariableAddress='7' FPAAddress='2' FPASubAddress='1' canControl='5' FPADeviceName='C' FPADeviceDescription='c' /></Variables>");
            using (MainForm main = Ui.OpenMain(offline: true))
                Ui.InDialog<frmFPAVarConfig>(main, "btnVarConfig", f =>
                {
                    Ui.Click(f, "btnAddRow");
                    // ImportFile is public, while ImportFileXML is private and is reached by
                    // reflection.
                    Ui.Call(f, "ImportFileXML", xml);
                    // Addresses come from the file, so 7 stays 7. canControl is true only for a
                    // nonzero number: missing and "yes" both give False.
                    Assert.Equal(new[] {
                        new[] { "3", "1", "2", "False", "A", "a" },
                        new[] { "4", "1", "3", "False", "B", "b" },
                        new[] { "7", "2", "1", "True", "C", "c" } }, Rows(Grid(f)));
                });
        }

        [Fact]
        public void SaveXmlWritesEveryRowAndStopsOnRowWithoutAddress()
        {
            string xml = Path.GetTempFileName();
            var boxes = new List<string>();
            using (MainForm main = Ui.OpenMain(offline: true))
                Ui.InDialog<frmFPAVarConfig>(main, "btnVarConfig", f =>
                {
                    DataGridView grid = Grid(f);
                    AddRow(grid, f, "12", "1");
                    AddRow(grid, f, "30", "4");
                    grid.Rows[1].Cells[3].Value = true;
                    grid.Rows[1].Cells[4].Value = "Sounder";
                    Ui.Call(f, "SaveXMLFile", xml);
                    // Reading the file back must equal the grid. Cells left empty therefore have
                    // to be saved as empty attributes, since a missing one would make Expected
                    // give null where Rows gives "".
                    Assert.Equal(Rows(grid), Expected(xml));

                    // The third row takes address 5 and has no FPA address. The save must report
                    // it and keep the file's "old" text, so no row is written once one fails.
                    File.WriteAllText(xml, "old");
                    Ui.Click(f, "btnAddRow");
                    Ui.AnswerBox(DialogResult.OK, boxes);
                    Ui.Call(f, "SaveXMLFile", xml);
                });
            Assert.Equal(new[] { "Invalid value for address 5" }, boxes);
            Assert.Equal("old", File.ReadAllText(xml));
        }

        [Fact]
        public void UploadWritesGridToDeviceTmpWhichTheNextDownloadShows()
        {
            Ui.ResetDevice();
            string[][] uploaded = null, shown = null;
            bool waitShown = false;
            using (MainForm main = Ui.OpenMain(offline: false))
            {
                // The watcher is set before the click because clicking the main window's button
                // blocks until the modal dialog closes.
                Ui.When(f => f is frmFPAVarConfig, f =>
                {
                    AddRow(Grid(f), f, "40", "2");
                    uploaded = Rows(Grid(f));
                    Ui.Click(f, "btnOk");
                    // The wait panel is already visible right after the OK click, while the upload
                    // is still running.
                    waitShown = Ui.Field<Panel>(f, "pnlWait").Visible;
                });
                Ui.Click(main, "btnVarConfig");
                Ui.InDialog<frmFPAVarConfig>(main, "btnVarConfig", f => shown = Rows(Grid(f)));
            }
            Assert.True(waitShown);
            // The upload lands in the device's tmp/fpamodbus copy. The next download must show
            // exactly the uploaded rows.
            Assert.Equal(uploaded, Expected(Path.Combine(Ui.DeviceRoot, "tmp/fpamodbus/vars.xml")));
            Assert.Equal(uploaded, shown);
        }

        [Fact]
        public void UploadStopsOnRowWithoutAddressAndDoesNothingOffline()
        {
            Ui.ResetDevice();
            var boxes = new List<string>();
            var boxThreads = new List<Thread>();
            bool stayedOpen = false;
            using (MainForm main = Ui.OpenMain(offline: false))
            {
                Ui.When(f => f is frmFPAVarConfig, f =>
                {
                    // This row follows the downloaded rows, takes address 6, and has no FPA
                    // address.
                    Ui.Click(f, "btnAddRow");
                    Ui.AnswerBox(DialogResult.OK, boxes, boxThreads);
                    Ui.Click(f, "btnOk");
                    // This matches only after the box is answered and the wait panel is hidden
                    // again, which proves the dialog stayed open after the refused upload.
                    Ui.When(g => g == f && boxes.Count == 1 && !Ui.Field<Panel>(f, "pnlWait").Visible, g =>
                    {
                        stayedOpen = true;
                        g.Close();
                    });
                });
                Ui.Click(main, "btnVarConfig");
            }
            Assert.Equal(new[] { "Invalid value for address 6" }, boxes);
            // The box is shown on the dialog's own thread, not on the upload worker.
            Assert.Equal(new[] { Thread.CurrentThread }, boxThreads);
            Assert.True(stayedOpen);
            // A refused upload must not create the device's tmp/fpamodbus directory.
            Assert.False(Directory.Exists(Path.Combine(Ui.DeviceRoot, "tmp/fpamodbus")));

            using (MainForm main = Ui.OpenMain(offline: true))
                Ui.InDialog<frmFPAVarConfig>(main, "btnVarConfig", f =>
                {
                    AddRow(Grid(f), f, "40", "2");
                    Ui.Click(f, "btnOk");
                    // Messages are pumped around a pause so anything the OK click started has time
                    // to run. Offline, the dialog must stay open and no wait panel may appear.
                    Application.DoEvents();
                    Thread.Sleep(500);
                    Application.DoEvents();
                    Assert.True(f.Visible);
                    Assert.False(Ui.Field<Panel>(f, "pnlWait").Visible);
                });
        }
    }
}
