// Stands in for fo-dicom (not served): DicomStatus, the status of a DIMSE response and its kind (PS3.7 C).
namespace FellowOakDicom.Network
{
    public class DicomStatus
    {
        public DicomStatus(ushort code, string errorComment = null)
        {
            Code = code;
            ErrorComment = errorComment;
        }

        public ushort Code { get; }

        public string ErrorComment { get; }

        /// <summary>0000 success; 0001, 0107, 0116, Bxxx warning; FE00 cancel; FF00, FF01 pending; anything else failure.</summary>
        public DicomState State => Code switch
        {
            0x0000 => DicomState.Success,
            0x0001 or 0x0107 or 0x0116 => DicomState.Warning,
            >= 0xB000 and <= 0xBFFF => DicomState.Warning,
            0xFE00 => DicomState.Cancel,
            0xFF00 or 0xFF01 => DicomState.Pending,
            _ => DicomState.Failure
        };

        public override string ToString() => $"{State} [{Code:X4}]" + (string.IsNullOrEmpty(ErrorComment) ? "" : ": " + ErrorComment);
    }
}
