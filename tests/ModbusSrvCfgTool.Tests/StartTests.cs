/*
 * Checks that in offline mode the configuration button opens a dialog owned by the main window,
 * since ShowDialog(this) sets Owner. The grid must start empty because nothing is downloaded.
 */
using System.Windows.Forms;
using Xunit;

namespace ModbusSrvCfgTool.Tests
{
    public class StartTests
    {
        [Fact]
        public void OfflineConfigurationButtonOpensDialogOwnedByMainWindowWithEmptyGrid()
        {
            using (MainForm main = Ui.OpenMain(offline: true))
            {
                Form owner = null;
                int rows = -1;
                Ui.InDialog<frmFPAVarConfig>(main, "btnVarConfig", f =>
                {
                    owner = f.Owner;
                    rows = Ui.Field<DataGridView>(f, "grdVariable").Rows.Count;
                });
                Assert.Same(main, owner);
                Assert.Equal(0, rows);
            }
        }
    }
}
