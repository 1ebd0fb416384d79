// Stands in for fo-dicom (not served): IFileReference, the file a DicomFile was read from or saved to.
namespace FellowOakDicom
{
    public interface IFileReference
    {
        /// <summary>The file's path.</summary>
        string Name { get; }
    }
}
