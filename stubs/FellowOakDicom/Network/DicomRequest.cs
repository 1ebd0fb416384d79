// Stands in for fo-dicom (not served): DicomRequest, a DIMSE request an SCU sends (PS3.7 9.3): its command set, the
// transfer syntaxes its data set can go in, and the callback that gets its response.
namespace FellowOakDicom.Network
{
    public abstract class DicomRequest
    {
        protected DicomRequest(string sopClassUID)
        {
            SOPClassUID = sopClassUID;
        }

        /// <summary>The affected SOP class, the abstract syntax of the presentation context the request needs.</summary>
        public string SOPClassUID { get; }

        public ushort MessageID { get; internal set; }

        public Action<DicomRequest, DicomResponse> OnResponseReceived { get; set; }

        /// <summary>The transfer syntaxes the data set can be sent in, the one it is in first.</summary>
        internal abstract IList<DicomTransferSyntax> TransferSyntaxes { get; }

        internal abstract DicomDataset CreateCommand();

        internal virtual bool HasDataset => false;

        internal virtual void WriteDataset(Stream stream, DicomTransferSyntax syntax)
        {
        }
    }
}
