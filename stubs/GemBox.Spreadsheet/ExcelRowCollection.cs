// Stand-in for GemBox.Spreadsheet (commercial, not served): the rows of a worksheet, held in memory. The licence
// check stays in force: no workbook holding them is ever created.
using System.Collections;

namespace GemBox.Spreadsheet
{
    public class ExcelRowCollection : IEnumerable<ExcelRow>
    {
        private readonly List<ExcelRow> rows = new List<ExcelRow>();

        internal ExcelRowCollection()
        {
        }

        /// <summary>
        /// The row at the zero-based index; rows up to it are allocated (empty) when first used.
        /// </summary>
        public ExcelRow this[int index]
        {
            get
            {
                while (rows.Count <= index)
                {
                    rows.Add(new ExcelRow());
                }
                return rows[index];
            }
        }

        /// <summary>
        /// Enumerates the allocated rows in order, from index 0.
        /// </summary>
        public IEnumerator<ExcelRow> GetEnumerator()
        {
            return rows.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
