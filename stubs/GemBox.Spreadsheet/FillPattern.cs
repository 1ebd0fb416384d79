// Stand-in for GemBox.Spreadsheet (commercial, not served): a cell's background fill. The licence check stays in
// force: no workbook holding it is ever created.
using System.Drawing;

namespace GemBox.Spreadsheet
{
    public class FillPattern
    {
        internal FillPattern()
        {
            PatternStyle = FillPatternStyle.None;
        }

        /// <summary>
        /// The kind of fill; <see cref="FillPatternStyle.None"/> when the cell has no background.
        /// </summary>
        public FillPatternStyle PatternStyle { get; set; }

        /// <summary>
        /// The colour of the fill.
        /// </summary>
        public Color PatternForegroundColor { get; set; }
    }
}
