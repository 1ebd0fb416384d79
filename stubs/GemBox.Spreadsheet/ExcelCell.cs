// Stand-in for GemBox.Spreadsheet (commercial, not served): a worksheet cell, held in memory. The licence check
// stays in force: no workbook holding it is ever created.
namespace GemBox.Spreadsheet
{
    public class ExcelCell
    {
        internal ExcelCell()
        {
            Style = new CellStyle();
        }

        /// <summary>
        /// The cell's value (text, number, date...), or null when the cell is empty.
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// The cell's formatting.
        /// </summary>
        public CellStyle Style { get; }
    }
}
