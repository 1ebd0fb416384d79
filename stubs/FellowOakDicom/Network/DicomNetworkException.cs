// Stands in for fo-dicom (not served): DicomNetworkException, thrown for a protocol error or a failed DIMSE status on an association.
namespace FellowOakDicom.Network
{
    /// <summary>
    /// Thrown for a protocol error or a failed DIMSE status on an association.
    /// </summary>
    public class DicomNetworkException : DicomException
    {
        public DicomNetworkException(string message) : base(message)
        {
        }

        public DicomNetworkException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
