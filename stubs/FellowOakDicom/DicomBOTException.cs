// Stands in for fo-dicom (not served): DicomBOTException, thrown when a basic or extended offset table cannot be made.
namespace FellowOakDicom
{
    /// <summary>
    /// Thrown when a basic or extended offset table cannot be made.
    /// </summary>
    public class DicomBOTException : DicomException
    {
        public DicomBOTException(string message) : base(message)
        {
        }

        public DicomBOTException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
