/*
 * Pairs a sheet column or row index with its header ID for the readers and the writer.
 */
namespace TMA.Provider.Project.Import.SpreadSheet
{
    public class AttributeHeader
    {
        public int Index { get; set; }
        public string Id { get; set; }

        public AttributeHeader(int index, string id)
        {
            Index = index;
            Id = id;
        }
    }
}
