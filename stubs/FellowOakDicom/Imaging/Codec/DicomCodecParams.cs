// Stands in for fo-dicom (not served): DicomCodecParams, the base of codec parameters (the stand-in has no codec).
namespace FellowOakDicom.Imaging.Codec
{
    public abstract class DicomCodecParams
    {
    }
}
