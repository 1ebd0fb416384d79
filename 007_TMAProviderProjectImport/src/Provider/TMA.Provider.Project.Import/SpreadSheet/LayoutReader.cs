/*
 * Reads a block layout grid from a sheet into a BlockLayout. ReadLayout locates the sheet and
 * collects row and column headers into the two public dictionaries. ReadLayoutEntries then walks
 * every row header against every column header and adds one LayoutEntry per non-empty cell. The
 * cursor and headers are reset on each call, so one reader can serve several layouts in turn.
 */
using GemBox.Spreadsheet;
using System.Collections.Generic;
using TMA.Provider.Project.Import.SpreadSheet.Model;

namespace TMA.Provider.Project.Import.SpreadSheet
{
    public class LayoutReader
    {
        ExcelFile file;
        ExcelWorksheet layoutSheet;

        const int horizontalHeaderRowIndex = 0;
        const int verticalHeaderColumnIndex = 0;

        Cursor cursor;
        public Dictionary<string, AttributeHeader> horizontalHeaders;
        public Dictionary<string, AttributeHeader> verticalHeaders;

        public LayoutReader(ExcelFile file)
        {

            this.file = file;
            horizontalHeaders = new Dictionary<string, AttributeHeader>();
            verticalHeaders = new Dictionary<string, AttributeHeader>();
        }

        public void ReadLayout(BlockLayout layout)
        {
            // Resetting here keeps grid positions and headers from an earlier layout out of this
            // one.
            cursor = new Cursor();

            horizontalHeaders.Clear();
            verticalHeaders.Clear();

            SpreadSheetUtils.FindSheet(layout.GetSheetName(), out layoutSheet, file);


            // Donor layouts fall back to the master sheet name when their own sheet is missing;
            // core layouts have no fallback.
            if (layoutSheet == null && layout.Type == LayoutType.Donor)
            {
                SpreadSheetUtils.FindSheet(layout.GetSheetNameMaster(), out layoutSheet, file);
            }


            if (layoutSheet == null)
            {
                throw new System.Exception(
                    string.Format("Cannot find block layout sheet for block: {0}", (layout.Block.Id.ToString()))
                );
            }

            SpreadSheetUtils.CollectHorizontalHeaders(
                horizontalHeaderRowIndex + 1,
                verticalHeaderColumnIndex,
                horizontalHeaders,
                layoutSheet);

            SpreadSheetUtils.CollectVerticalHeaders(
                verticalHeaderColumnIndex + 1,
                horizontalHeaderRowIndex,
                verticalHeaders,
                layoutSheet);

            ReadLayoutEntries(layout);
        }

        public void ReadLayoutEntries(BlockLayout layout)
        {
            foreach (var verticalHeader in verticalHeaders.Values)
            {
                foreach (var horizontalHeader in horizontalHeaders.Values)
                {
                    object value;
                    // GetValue takes the row before the column, so the vertical header supplies
                    // the row index and the horizontal header the column.
                    SpreadSheetUtils.GetValue(out value, verticalHeader.Index, horizontalHeader.Index, layoutSheet);
                    if (SpreadSheetUtils.HasValue(value))
                    {
                        var valueStr = value.ToString();
                        var layoutEntry = new LayoutEntry();

                        layoutEntry.ColumnKey = horizontalHeader.Id;
                        layoutEntry.RowKey = verticalHeader.Id;

                        layoutEntry.Column = cursor.Column;
                        layoutEntry.Row = cursor.Row;

                        layoutEntry.Value = valueStr;

                        layout.AddEntry(layoutEntry);
                    }
                    // The cursor advances on empty cells too, so Column and Row are positions
                    // among the headers: the third column header under the second row header gives
                    // Column 3, Row 2, whatever the sheet indices are.
                    cursor.StepColumn();
                }
                cursor.StepRow();
            }
        }
    }
}
