// Stands in for fo-dicom (not served): DicomCodecException, thrown when pixel data would have to be transcoded: the stand-in has no image codec.
namespace FellowOakDicom.Imaging.Codec
{
    /// <summary>
    /// Thrown when pixel data would have to be transcoded: the stand-in has no image codec.
    /// </summary>
    public class DicomCodecException : DicomException
    {
        public DicomCodecException(string message) : base(message)
        {
        }

        public DicomCodecException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
