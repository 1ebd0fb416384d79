using GemBox.Spreadsheet;
using TMA.Provider.Project.Import;
using TMA.Provider.Project.Import.Model;

namespace Tma.Tests
{
    public class ProjectImportTests
    {
        [Fact]
        public void ImportStopsAtTheSpreadsheetLicenceCheck()
        {
            // The start of an xlsx (zip) file; the licence is refused before anything is read.
            var spreadsheet = new byte[] { 0x50, 0x4B, 0x03, 0x04 };

            var refused = Assert.Throws<SpreadsheetLicenseException>(
                () => new ProjectImporter().Import(spreadsheet, Format.EXCEL_XLSX));

            Assert.Contains("YOUR-GEMBOX-LICENSE-KEY", refused.Message);
        }
    }
}
