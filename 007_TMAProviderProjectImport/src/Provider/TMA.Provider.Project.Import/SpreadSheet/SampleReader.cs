/*
 * Reads core records row by row from the Lookup sheet. The constructor locates the sheet and
 * collects its headers up front, throwing if the sheet is absent; readingRowIndex starts below the
 * header row. SampleSerializer reads one row by calling ReadAttribute for each known column,
 * CollectDynamicAttributes for the rest and EndReadElement to move on. AtEnd tells it when a blank
 * row is reached. Headers found on demand are cached by normalised key, so later rows skip the
 * search.
 */
using GemBox.Spreadsheet;
using System.Collections.Generic;
using System.Linq;
using System;
using TMA.Provider.Project.Import.SpreadSheet.Model;
using System.Data;
using System.Diagnostics.CodeAnalysis;

namespace TMA.Provider.Project.Import.SpreadSheet
{
    public class SampleReader : IDocumentReader<TMA.Provider.Project.Import.SpreadSheet.Model.Core>
    {
        // Fields
        ExcelFile file;

        private const string lookUpSheetName = "Lookup";

        ExcelWorksheet lookUpSheet;

        private const int headerRowIndex = 0;

        /// <summary>
        /// Header cache; ReadAttribute adds entries under the trimmed, lower-case attribute key.
        /// </summary>
        private Dictionary<string, AttributeHeader> headers;

        bool initialized;

        /// <summary>
        /// Current data row as a 0-based sheet index; row 0 holds the headers.
        /// </summary>
        int readingRowIndex = 1;

        public SampleReader(ExcelFile file)
        {
            this.file = file;
            this.headers = new Dictionary<string, AttributeHeader>();
            Initialize();
        }

        public void BeginReadElement()
        {
            if (!initialized)
            {
                Initialize();
            }
        }

        void Initialize()
        {
            SpreadSheetUtils.FindSheet(lookUpSheetName, out lookUpSheet, file);

            if (lookUpSheet == null)
            {
                throw new SpreadSheetValidationException(
                    "Cannot find lookup sheet in the file!"
                );
            }

            SpreadSheetUtils.CollectHorizontalHeaders(
                headerRowIndex + 1,
                0,
                headers,
                lookUpSheet);

            initialized = true;
        }

        public string ReadAttribute(CoreAttribute attribute)
        {
            var required = attribute.Type == AttributeType.Required;

            // The cache is looked up with the trimmed, lower-case key, so " Block ID " is looked
            // up as "block id".
            var attrKeyNorm = attribute.Key.Trim().ToLower();

            if (!headers.ContainsKey(attrKeyNorm))
            {
                var foundIndex = 0;
                // On a cache miss the header row is searched for the key, and the column found is
                // cached for every later row.
                if (!SpreadSheetUtils.FindCellValue(lookUpSheet.Rows[headerRowIndex], attrKeyNorm, ref foundIndex))
                {
                    // A missing header is fatal for Required and RequiredHeader attributes; any
                    // other type just yields null.
                    if (attribute.Type == AttributeType.Required || attribute.Type == AttributeType.RequiredHeader)
                    {
                        throw new SpreadSheetValidationException(
                        string.Format("Cannot find required column header {0}", attribute.Key)
                        );
                    }

                    return null;
                }

                var attrHeader = new AttributeHeader(foundIndex, attrKeyNorm);
                headers.Add(attrHeader.Id, attrHeader);

                // Annotation Color is taken from the cell's fill rather than its value, and this
                // check compares the key exactly, without normalising it.
                if (attribute.Key == "Annotation Color")
                {
                    var attrCell = lookUpSheet.Rows[(readingRowIndex)].Cells[headers[attrKeyNorm].Index];
                    return GetColorHex(attrCell);
                }
                else
                {
                    var value = lookUpSheet.Rows[readingRowIndex].Cells[headers[attrKeyNorm].Index].Value;
                    if (value != null)
                    {
                        return value.ToString();
                    }
                    else
                    {
                        // Required needs a value in this row, while RequiredHeader only needs the
                        // column, so its empty cell returns null.
                        if (required)
                        {
                        throw new SpreadSheetValidationException(
                        string.Format("Cannot find required {0} value at row {1}", attribute.Key, readingRowIndex)
                        );
                        }
                    }
                }

            }
            else
            {
                // Same reading as above, for a header that is already cached.
                if (attribute.Key == "Annotation Color")
                {
                    var attrCell = lookUpSheet.Rows[(readingRowIndex)].Cells[headers[attrKeyNorm].Index];
                    return GetColorHex(attrCell);
                }
                else
                {
                    var value = lookUpSheet.Rows[readingRowIndex].Cells[headers[attrKeyNorm].Index].Value;
                    if (value != null)
                    {
                        return value.ToString();
                    }
                    else
                    {
                        if (required)
                        {
                            throw new SpreadSheetValidationException(
                            string.Format("Cannot find required {0} value at row {1}", attribute.Key, readingRowIndex)
                            );
                        }
                    }
                }
            }

            return null;
        }

        public bool EndReadElement()
        {
            readingRowIndex++;
            // This always returns false, so callers rely on AtEnd to stop.
            return false;
        }

        public bool AtEnd
        {
            get
            {
                // A row with no non-null cell ends reading, even when filled rows follow it.
                return !HasMoreDataRow();
            }
        }

        string GetColorHex(ExcelCell cell)
        {
            // A cell with no fill gives null; otherwise the result is the foreground ARGB as eight
            // uppercase hex digits, so opaque red gives "FFFF0000".
            if (cell.Style.FillPattern.PatternStyle != FillPatternStyle.None)
            {
                var value = cell.Style.FillPattern.PatternForegroundColor.ToArgb();
                return value.ToString("X8");
            }
            return null;
        }

        private bool HasMoreDataRow()
        {
            foreach (var cell in lookUpSheet.Rows[readingRowIndex].Cells)
            {
                if (cell.Value != null)
                {
                    return true;
                }
            }
            return false;
        }

        internal void CollectDynamicAttributes(List<Model.DynamicAttribute> list, Dictionary<string, Model.CoreAttribute> staticAttributes)
        {
            // Every cached header that is outside the static map and has a value in the current
            // row becomes a DynamicAttribute, so this must run before EndReadElement moves the
            // row.
            foreach (var header in headers.Values)
            {
                // The header ID is normalised the same way as the map's keys before the check.
                if (!staticAttributes.ContainsKey(header.Id.Trim().ToLower()))
                {
                    object value = null;
                    SpreadSheetUtils.GetValue(out value, readingRowIndex, header.Index, lookUpSheet);
                    if (SpreadSheetUtils.HasValue(value))
                    {
                        var attribute = new TMA.Provider.Project.Import.SpreadSheet.Model.DynamicAttribute(header.Id, value.ToString());
                        list.Add(attribute);
                    }

                }
            }
        }
    }
}
