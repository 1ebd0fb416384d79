// Stands in for fo-dicom (not served): DicomAssociationRejectedException, thrown when the peer answers A-ASSOCIATE-RJ.
namespace FellowOakDicom.Network
{
    /// <summary>
    /// Thrown when the called application entity rejects the association.
    /// </summary>
    public class DicomAssociationRejectedException : DicomNetworkException
    {
        public DicomAssociationRejectedException(bool permanent, DicomRejectReason reason)
            : base($"Association rejected ({(permanent ? "permanent" : "transient")}): {reason}")
        {
            IsPermanent = permanent;
            RejectReason = reason;
        }

        public bool IsPermanent { get; }

        public DicomRejectReason RejectReason { get; }
    }
}
