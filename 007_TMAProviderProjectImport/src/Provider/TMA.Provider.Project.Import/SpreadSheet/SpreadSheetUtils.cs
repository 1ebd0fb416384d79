using GemBox.Spreadsheet;
using System;
using System.Collections.Generic;

namespace TMA.Provider.Project.Import.SpreadSheet
{
    public static class SpreadSheetUtils
    {
        public static void FindSheet(string sheetName, out ExcelWorksheet sheet, ExcelFile file)
        {
            sheet = null;
            foreach (var worksheet in file.Worksheets)
            {
                if (string.Equals(worksheet.Name, sheetName, StringComparison.OrdinalIgnoreCase))
                {
                    sheet = worksheet;
                    return;
                }
            }
        }

        public static void FindOrCreateSheet(string sheetName, out ExcelWorksheet sheet, ExcelFile file)
        {
            FindSheet(sheetName, out sheet, file);
            if (sheet == null)
            {
                sheet = file.Worksheets.Add(sheetName);
            }
        }

        // The headers stand in the row above dataRowIndex, from firstColumnIndex on.
        public static void CollectHorizontalHeaders(
                                                    int dataRowIndex,
                                                    int firstColumnIndex,
                                                    Dictionary<string, AttributeHeader> headers,
                                                    ExcelWorksheet sheet)
        {
            var columnIndex = 0;
            foreach (var cell in sheet.Rows[dataRowIndex - 1].Cells)
            {
                if (columnIndex >= firstColumnIndex)
                {
                    AddHeader(cell.Value, columnIndex, headers);
                }
                columnIndex++;
            }
        }

        // The headers stand in the column left of dataColumnIndex, from firstRowIndex on.
        public static void CollectVerticalHeaders(
                                                  int dataColumnIndex,
                                                  int firstRowIndex,
                                                  Dictionary<string, AttributeHeader> headers,
                                                  ExcelWorksheet sheet)
        {
            var rowIndex = 0;
            foreach (var row in sheet.Rows)
            {
                if (rowIndex >= firstRowIndex)
                {
                    AddHeader(row.Cells[dataColumnIndex - 1].Value, rowIndex, headers);
                }
                rowIndex++;
            }
        }

        public static void GetValue(out object value, int rowIndex, int columnIndex, ExcelWorksheet sheet)
        {
            value = sheet.Rows[rowIndex].Cells[columnIndex].Value;
        }

        public static bool HasValue(object value)
        {
            return value != null && !string.IsNullOrWhiteSpace(value.ToString());
        }

        // Looks for the value (trimmed, lower case) in the row from index on; index gets the column found.
        public static bool FindCellValue(ExcelRow row, string value, ref int index)
        {
            var key = value.Trim().ToLower();
            var columnIndex = 0;
            foreach (var cell in row.Cells)
            {
                if (columnIndex >= index && HasValue(cell.Value) && cell.Value.ToString().Trim().ToLower() == key)
                {
                    index = columnIndex;
                    return true;
                }
                columnIndex++;
            }
            return false;
        }

        // Headers are looked up by their trimmed, lower case text; the header keeps the trimmed text as its id.
        static void AddHeader(object value, int index, Dictionary<string, AttributeHeader> headers)
        {
            if (HasValue(value))
            {
                var text = value.ToString().Trim();
                headers.TryAdd(text.ToLower(), new AttributeHeader(index, text));
            }
        }
    }
}
