namespace TMA.Provider.Project.Import.SpreadSheet.Model
{
    public class LayoutEntry
    {
        public string ColumnKey { get; set; }
        public string RowKey { get; set; }

        public int Column { get; set; }
        public int Row { get; set; }

        public string Value { get; set; }
    }
}
