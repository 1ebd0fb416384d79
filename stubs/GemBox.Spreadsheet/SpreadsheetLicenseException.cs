// Stand-in for GemBox.Spreadsheet (commercial, not served): the error of a refused licence. The licence check
// stays in force: no key is valid, so loading or creating a workbook always ends in this exception.
namespace GemBox.Spreadsheet
{
    /// <summary>
    /// Thrown when a workbook is loaded or created without a valid licence key.
    /// </summary>
    public class SpreadsheetLicenseException : Exception
    {
        public SpreadsheetLicenseException(string message) : base(message)
        {
        }
    }
}
