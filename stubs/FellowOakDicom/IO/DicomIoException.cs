// Stands in for fo-dicom (not served): DicomIoException, thrown when a byte source cannot be read.
namespace FellowOakDicom.IO
{
    /// <summary>
    /// Thrown when a byte source cannot be read.
    /// </summary>
    public class DicomIoException : DicomException
    {
        public DicomIoException(string message) : base(message)
        {
        }

        public DicomIoException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
