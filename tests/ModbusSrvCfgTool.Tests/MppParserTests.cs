/*
 * Checks MppParser.ParseFile on a file that has lines before "##DATEN", a short line, an empty
 * description, a non-numeric address and a line after "##ENDE".
 */
using System.IO;
using System.Linq;
using MppParserUtils;
using Xunit;

namespace ModbusSrvCfgTool.Tests
{
    public class MppParserTests
    {
        [Fact]
        public void ParseFileReadsDataAfterTitleLineAndSkipsWhatDoesNotParse()
        {
            string mpp = Path.GetTempFileName();
            File.WriteAllLines(mpp, new[] {
                "##KOPF", "1\t1\t\t\t\tBefore data\t\t\t\t\tX",
                "##DATEN", "9\t9\t\t\t\tTitle line\t\t\t\t\tX",
                "5\t2\t\t\t\tShort",
                "6\t3\t\t\t\tNo description\t\t\t\t\t",
                "x\t1\t\t\t\tBad address\t\t\t\t\tY",
                "##ENDE",
                "7\t4\t\t\t\tFull\t\t\t\t\tDescription" });

            var parsed = MppParser.ParseFile(mpp).Select(p => new object[] { p.Address, p.SubAddress, p.ObjectName, p.Description });

            // Lines before the data marker and the title line after it are skipped, and so is the
            // "x" address. An absent or empty description falls back to the name. A line after
            // "##ENDE" is still read.
            Assert.Equal(new[] {
                new object[] { 5, 2, "Short", "Short" },
                new object[] { 6, 3, "No description", "No description" },
                new object[] { 7, 4, "Full", "Description" } }, parsed);
        }
    }
}
