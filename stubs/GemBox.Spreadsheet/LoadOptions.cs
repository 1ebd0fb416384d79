// Stand-in for GemBox.Spreadsheet (commercial, not served): the file formats a workbook is loaded from. The
// licence check stays in force: loading is refused before any format is read.
namespace GemBox.Spreadsheet
{
    public class LoadOptions
    {
        private LoadOptions()
        {
        }

        /// <summary>
        /// Microsoft Excel 97-2003 workbook (*.xls).
        /// </summary>
        public static LoadOptions XlsDefault { get; } = new LoadOptions();

        /// <summary>
        /// Microsoft Excel 2007 and later workbook (*.xlsx).
        /// </summary>
        public static LoadOptions XlsxDefault { get; } = new LoadOptions();

        /// <summary>
        /// OpenDocument spreadsheet (*.ods).
        /// </summary>
        public static LoadOptions OdsDefault { get; } = new LoadOptions();

        /// <summary>
        /// Comma-separated values (*.csv).
        /// </summary>
        public static LoadOptions CsvDefault { get; } = new LoadOptions();
    }
}
