// Stand-in for GemBox.Spreadsheet (commercial, not served): a cell's formatting, only its fill. The licence check
// stays in force: no workbook holding it is ever created.
namespace GemBox.Spreadsheet
{
    public class CellStyle
    {
        internal CellStyle()
        {
            FillPattern = new FillPattern();
        }

        /// <summary>
        /// The cell's background fill.
        /// </summary>
        public FillPattern FillPattern { get; }
    }
}
