// Stand-in for GemBox.Spreadsheet (commercial, not served): the charts namespace, which the TMA import names in a
// using directive and calls nothing from. The licence check stays in force (see SpreadsheetInfo).
namespace GemBox.Spreadsheet.Charts
{
    /// <summary>
    /// Workbook charts. No chart type is used, so the namespace holds only this description.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
