// Stands in for fo-dicom (not served): FileReference, a file on disk named by its path.
namespace FellowOakDicom
{
    public class FileReference : IFileReference
    {
        public FileReference(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
