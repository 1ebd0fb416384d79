// Stand-in for GemBox.Spreadsheet (commercial, not served): a worksheet row, held in memory. The licence check
// stays in force: no workbook holding it is ever created.
namespace GemBox.Spreadsheet
{
    public class ExcelRow
    {
        internal ExcelRow()
        {
            Cells = new ExcelCellCollection();
        }

        /// <summary>
        /// The cells of the row, by zero-based column index.
        /// </summary>
        public ExcelCellCollection Cells { get; }
    }
}
