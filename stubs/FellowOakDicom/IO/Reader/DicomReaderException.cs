// Stands in for fo-dicom (not served): DicomReaderException, thrown when a data set's encoding cannot be parsed.
namespace FellowOakDicom.IO.Reader
{
    /// <summary>
    /// Thrown when a data set's encoding cannot be parsed.
    /// </summary>
    public class DicomReaderException : DicomException
    {
        public DicomReaderException(string message) : base(message)
        {
        }

        public DicomReaderException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
