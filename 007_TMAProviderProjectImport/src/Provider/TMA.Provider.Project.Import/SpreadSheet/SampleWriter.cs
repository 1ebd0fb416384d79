/*
 * Writes core records into a Lookup sheet, one row per element below a header row. BeginElement
 * finds or creates the sheet on first use. WriteAttribute places each value under its key's column
 * and adds the header to row 0 when the key is new. EndElement moves to the next row.
 */
using GemBox.Spreadsheet;
using System.Collections.Generic;
using System.Linq;
using System;

namespace TMA.Provider.Project.Import.SpreadSheet
{
    public class SampleWriter : IDocumentWriter<Model.Core>
    {
        // Constants
        private const string lookUpSheetname = "Lookup";
        // Fields
        ExcelFile file;

        ExcelWorksheet lookUpSheet;

        bool initialized;

        int headerRowIndex = 0;

        private Dictionary<string, AttributeHeader> headers;

        int writingRowIndex = 1;

        public SampleWriter(ExcelFile file)
        {
            this.file = file;
            this.headers = new Dictionary<string, AttributeHeader>();

        }

        public void BeginElement()
        {
            if (!initialized)
            {
                Initialize();
            }
        }

        public void EndElement()
        {
            writingRowIndex++;
        }

        public void WriteAttribute(string value, Model.CoreAttribute attribute)
        {

            int? foundIndex = 0;

            // Keys are cached exactly as given, unlike SampleReader's trimmed, lower-case keys.
            if (headers.ContainsKey(attribute.Key))
            {
                foundIndex = headers[attribute.Key].Index;
            }

            else
            {
                // A new key takes the column after the highest one in use, so headers at 0 and 1
                // put it at 2; the first key goes to column 0.
                if (headers.Count > 0)
                {
                    foundIndex = headers.Values.Max(header => header.Index) + 1;
                }
                else
                {
                    foundIndex = 0;
                }
                lookUpSheet.Rows[headerRowIndex].Cells[foundIndex.Value].Value = attribute.Key;

                headers.Add(attribute.Key, new AttributeHeader(foundIndex.Value, attribute.Key));
            }

            // BeginElement must run first, because lookUpSheet is unset until Initialize.
            lookUpSheet.Rows[writingRowIndex].Cells[foundIndex.Value].Value = value;
        }

        public void Initialize()
        {
            SpreadSheetUtils.FindOrCreateSheet(lookUpSheetname, out lookUpSheet, file);
            initialized = true;
        }
    }
}
