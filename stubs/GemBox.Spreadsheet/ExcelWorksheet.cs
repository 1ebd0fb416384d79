// Stand-in for GemBox.Spreadsheet (commercial, not served): a worksheet, held in memory. The licence check stays
// in force: no workbook holding it is ever created.
namespace GemBox.Spreadsheet
{
    public class ExcelWorksheet
    {
        internal ExcelWorksheet(string name)
        {
            Name = name;
            Rows = new ExcelRowCollection();
        }

        /// <summary>
        /// The name shown on the worksheet's tab.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// The rows of the worksheet, by zero-based index.
        /// </summary>
        public ExcelRowCollection Rows { get; }
    }
}
