// Stands in for fo-dicom (not served): DicomValidationException, thrown when a value breaks the rules of its VR.
namespace FellowOakDicom
{
    /// <summary>
    /// Thrown when a value breaks the rules of its VR.
    /// </summary>
    public class DicomValidationException : DicomException
    {
        public DicomValidationException(string message) : base(message)
        {
        }

        public DicomValidationException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
