// Stands in for fo-dicom (not served): DicomState, the kind of a DIMSE status (PS3.7 C).
namespace FellowOakDicom.Network
{
    public enum DicomState
    {
        Success,
        Warning,
        Failure,
        Cancel,
        Pending
    }
}
