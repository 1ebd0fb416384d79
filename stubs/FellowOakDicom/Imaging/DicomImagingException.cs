// Stands in for fo-dicom (not served): DicomImagingException, thrown when pixel data or a frame is missing or malformed.
namespace FellowOakDicom.Imaging
{
    /// <summary>
    /// Thrown when pixel data or a frame is missing or malformed.
    /// </summary>
    public class DicomImagingException : DicomException
    {
        public DicomImagingException(string message) : base(message)
        {
        }

        public DicomImagingException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
