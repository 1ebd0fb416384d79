// Stands in for fo-dicom (not served): DicomCEchoRequest, the C-ECHO-RQ of the Verification service (PS3.7 9.3.5).
namespace FellowOakDicom.Network
{
    public class DicomCEchoRequest : DicomRequest
    {
        public DicomCEchoRequest() : base(DicomUID.Verification.UID)
        {
        }

        internal override IList<DicomTransferSyntax> TransferSyntaxes { get; } =
            new[] { DicomTransferSyntax.ExplicitVRLittleEndian, DicomTransferSyntax.ImplicitVRLittleEndian };

        internal override DicomDataset CreateCommand()
        {
            return new DicomDataset(DicomTransferSyntax.ImplicitVRLittleEndian)
                .AddOrUpdate(DicomTag.AffectedSOPClassUID, SOPClassUID)
                .AddOrUpdate(DicomTag.CommandField, (ushort)0x0030)
                .AddOrUpdate(DicomTag.MessageID, MessageID)
                .AddOrUpdate(DicomTag.CommandDataSetType, (ushort)0x0101);
        }
    }
}
