// Stand-in for GemBox.Spreadsheet (commercial, not served): the licence entry point. The licence check stays in
// force: this stand-in holds no valid key, so every key is refused and no workbook is ever loaded or created.
namespace GemBox.Spreadsheet
{
    public static class SpreadsheetInfo
    {
        private static string licenseKey;

        /// <summary>
        /// Sets the licence key that loading and creating workbooks are checked against.
        /// </summary>
        public static void SetLicense(string licenseKey)
        {
            SpreadsheetInfo.licenseKey = licenseKey;
        }

        /// <summary>
        /// Checks the licence key set by <see cref="SetLicense"/>. No key is valid for this stand-in, so the
        /// check always fails.
        /// </summary>
        /// <exception cref="SpreadsheetLicenseException">Always: the key is missing or not valid.</exception>
        internal static void CheckLicense()
        {
            if (licenseKey == null)
            {
                throw new SpreadsheetLicenseException(
                    "No GemBox.Spreadsheet licence key is set: call SpreadsheetInfo.SetLicense first.");
            }
            throw new SpreadsheetLicenseException(
                string.Format("The GemBox.Spreadsheet licence key \"{0}\" is not valid.", licenseKey));
        }
    }
}
