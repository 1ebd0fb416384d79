// Stand-in for GemBox.Spreadsheet (commercial, not served): the workbook. The licence check stays in force: no key
// is valid, so both creating and loading a workbook are refused with a SpreadsheetLicenseException; no file reader
// stands behind the check.
namespace GemBox.Spreadsheet
{
    public class ExcelFile
    {
        /// <summary>
        /// Creates an empty workbook; refused without a valid licence.
        /// </summary>
        /// <exception cref="SpreadsheetLicenseException">The licence key is missing or not valid.</exception>
        public ExcelFile()
        {
            SpreadsheetInfo.CheckLicense();
            Worksheets = new ExcelWorksheetCollection();
        }

        /// <summary>
        /// The worksheets of the workbook.
        /// </summary>
        public ExcelWorksheetCollection Worksheets { get; }

        /// <summary>
        /// Loads a workbook from a stream; refused without a valid licence.
        /// </summary>
        /// <exception cref="SpreadsheetLicenseException">The licence key is missing or not valid.</exception>
        public static ExcelFile Load(Stream stream, LoadOptions options)
        {
            SpreadsheetInfo.CheckLicense();
            throw new NotSupportedException("This stand-in for GemBox.Spreadsheet reads no spreadsheet files.");
        }
    }
}
