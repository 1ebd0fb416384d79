// Stands in for fo-dicom (not served): DicomFileException, thrown when a file is not a DICOM Part-10 file.
namespace FellowOakDicom
{
    /// <summary>
    /// Thrown when a file is not a DICOM Part-10 file.
    /// </summary>
    public class DicomFileException : DicomException
    {
        public DicomFileException(string message) : base(message)
        {
        }

        public DicomFileException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
