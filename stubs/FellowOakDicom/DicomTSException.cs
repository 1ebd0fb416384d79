// Stands in for fo-dicom (not served): DicomTSException, thrown for a transfer syntax that cannot be read or written.
namespace FellowOakDicom
{
    /// <summary>
    /// Thrown for a transfer syntax that cannot be read or written.
    /// </summary>
    public class DicomTSException : DicomException
    {
        public DicomTSException(string message) : base(message)
        {
        }

        public DicomTSException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
