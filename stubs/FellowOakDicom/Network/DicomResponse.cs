// Stands in for fo-dicom (not served): DicomResponse, a DIMSE response command (C-ECHO-RSP, C-STORE-RSP).
namespace FellowOakDicom.Network
{
    public class DicomResponse
    {
        internal DicomResponse(DicomDataset command)
        {
            Command = command;
        }

        public DicomDataset Command { get; }

        public DicomStatus Status => new DicomStatus(Command.GetSingleValue<ushort>(DicomTag.Status),
                                                     Command.TryGetString(DicomTag.ErrorComment, out string comment) ? comment : null);
    }
}
