// Stand-in for GemBox.Spreadsheet (commercial, not served): the kinds of cell fill. The licence check stays in
// force: no workbook is ever created.
namespace GemBox.Spreadsheet
{
    public enum FillPatternStyle
    {
        /// <summary>
        /// No background fill.
        /// </summary>
        None,

        /// <summary>
        /// A background filled with one colour.
        /// </summary>
        Solid
    }
}
