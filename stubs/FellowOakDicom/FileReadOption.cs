// Stands in for fo-dicom (not served): FileReadOption, how values are read from a file.
namespace FellowOakDicom
{
    public enum FileReadOption
    {
        /// <summary>Values up to the large object size are read at once, larger ones when asked for (while the file stays open).</summary>
        Default
    }
}
