// Stands in for fo-dicom (not served): DicomException, the base of the toolkit's exceptions.
namespace FellowOakDicom
{
    /// <summary>
    /// The base of the toolkit's exceptions.
    /// </summary>
    public class DicomException : Exception
    {
        public DicomException(string message) : base(message)
        {
        }

        public DicomException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
