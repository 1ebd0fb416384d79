// Stands in for fo-dicom (not served): DicomTranscoder, moving a data set to another transfer syntax. There is no image
// codec: where the pixel data stays as it is (no pixel data, the same syntax, or native to native) the data set is
// copied and relabelled; anything else throws DicomCodecException.
namespace FellowOakDicom.Imaging.Codec
{
    public class DicomTranscoder
    {
        public DicomTranscoder(DicomTransferSyntax inputSyntax, DicomTransferSyntax outputSyntax, DicomCodecParams inputCodecParams = null, DicomCodecParams outputCodecParams = null)
        {
            InputSyntax = inputSyntax;
            OutputSyntax = outputSyntax;
        }

        public DicomTransferSyntax InputSyntax { get; }

        public DicomTransferSyntax OutputSyntax { get; }

        public DicomDataset Transcode(DicomDataset dataset)
        {
            bool pixelsStay = InputSyntax == OutputSyntax || !dataset.Contains(DicomTag.PixelData) ||
                              (!InputSyntax.IsEncapsulated && !OutputSyntax.IsEncapsulated);
            if (!pixelsStay)
            {
                throw new DicomCodecException($"No codec to transcode pixel data from {InputSyntax} to {OutputSyntax}");
            }
            DicomDataset transcoded = dataset.Clone();
            transcoded.InternalTransferSyntax = OutputSyntax;
            return transcoded;
        }
    }
}
