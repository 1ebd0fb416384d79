// Stands in for fo-dicom (not served): DicomRejectReason, why an A-ASSOCIATE-RJ refused an association (PS3.8 9.3.4).
namespace FellowOakDicom.Network
{
    /// <summary>
    /// The reason of an association rejection; the low byte is the reason code, the high byte the source (PS3.8 Table 9-21).
    /// </summary>
    public enum DicomRejectReason
    {
        NoReason = 0x0101,
        ApplicationContextNotSupported = 0x0102,
        CallingAE = 0x0103,
        CalledAE = 0x0107,
        ProtocolVersionNotSupported = 0x0202,
        TemporaryCongestion = 0x0301,
        LocalLimitExceeded = 0x0302
    }
}
