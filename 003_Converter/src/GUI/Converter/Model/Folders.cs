/*
 * Pairs a numeric id with one FolderData entry.
 */
namespace Converter
{
    public class FolderHierarchy
    {
        public int id { get; set; }
        public FolderData folder { get; set; }
    }
}
