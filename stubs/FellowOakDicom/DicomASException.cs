// Stands in for fo-dicom (not served): DicomASException, thrown when no presentation context offers an abstract syntax.
namespace FellowOakDicom
{
    /// <summary>
    /// Thrown when no presentation context offers an abstract syntax.
    /// </summary>
    public class DicomASException : DicomException
    {
        public DicomASException(string message) : base(message)
        {
        }

        public DicomASException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
