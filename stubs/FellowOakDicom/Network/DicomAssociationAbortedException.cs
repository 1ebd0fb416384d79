// Stands in for fo-dicom (not served): DicomAssociationAbortedException, thrown when an association is aborted (A-ABORT).
namespace FellowOakDicom.Network
{
    /// <summary>
    /// Thrown when an association is aborted (A-ABORT).
    /// </summary>
    public class DicomAssociationAbortedException : DicomException
    {
        public DicomAssociationAbortedException(string message) : base(message)
        {
        }

        public DicomAssociationAbortedException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
