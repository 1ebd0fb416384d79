// Stands in for fo-dicom (not served): DicomDataException, thrown for a missing or unconvertible value or an item that is already there.
namespace FellowOakDicom
{
    /// <summary>
    /// Thrown for a missing or unconvertible value or an item that is already there.
    /// </summary>
    public class DicomDataException : DicomException
    {
        public DicomDataException(string message) : base(message)
        {
        }

        public DicomDataException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
