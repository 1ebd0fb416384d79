// Stands in for fo-dicom (not served): DicomPresentationContext, an abstract syntax with the transfer syntaxes proposed
// for it, and the peer's answer (PS3.8 9.3.2.2, 9.3.3.2).
namespace FellowOakDicom.Network
{
    public class DicomPresentationContext
    {
        public DicomPresentationContext(string abstractSyntax, params DicomTransferSyntax[] transferSyntaxes)
        {
            AbstractSyntax = abstractSyntax;
            TransferSyntaxes = transferSyntaxes.ToList();
        }

        /// <summary>The odd presentation context ID, given when the association is requested.</summary>
        public byte ID { get; internal set; }

        public string AbstractSyntax { get; }

        public IList<DicomTransferSyntax> TransferSyntaxes { get; }

        /// <summary>The peer's result: 0 acceptance; 1 user rejection; 2 no reason; 3 abstract syntax and 4 transfer syntaxes not supported.</summary>
        public byte Result { get; internal set; } = 2;

        public bool IsAccepted => Result == 0;

        public DicomTransferSyntax AcceptedTransferSyntax { get; internal set; }
    }
}
