// Stand-in for GemBox.Spreadsheet (commercial, not served): the worksheets of a workbook, held in memory. The
// licence check stays in force: no workbook holding them is ever created.
using System.Collections;

namespace GemBox.Spreadsheet
{
    public class ExcelWorksheetCollection : IEnumerable<ExcelWorksheet>
    {
        private readonly List<ExcelWorksheet> worksheets = new List<ExcelWorksheet>();

        internal ExcelWorksheetCollection()
        {
        }

        /// <summary>
        /// Adds an empty worksheet with the given name at the end of the workbook.
        /// </summary>
        public ExcelWorksheet Add(string name)
        {
            var worksheet = new ExcelWorksheet(name);
            worksheets.Add(worksheet);
            return worksheet;
        }

        public IEnumerator<ExcelWorksheet> GetEnumerator()
        {
            return worksheets.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
