// Stand-in for GemBox.Spreadsheet (commercial, not served): the cells of a row, held in memory. The licence check
// stays in force: no workbook holding them is ever created.
using System.Collections;

namespace GemBox.Spreadsheet
{
    public class ExcelCellCollection : IEnumerable<ExcelCell>
    {
        private readonly List<ExcelCell> cells = new List<ExcelCell>();

        internal ExcelCellCollection()
        {
        }

        /// <summary>
        /// The cell at the zero-based column index; cells up to it are allocated (empty) when first used.
        /// </summary>
        public ExcelCell this[int index]
        {
            get
            {
                while (cells.Count <= index)
                {
                    cells.Add(new ExcelCell());
                }
                return cells[index];
            }
        }

        /// <summary>
        /// Enumerates the allocated cells in column order, from column 0.
        /// </summary>
        public IEnumerator<ExcelCell> GetEnumerator()
        {
            return cells.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
