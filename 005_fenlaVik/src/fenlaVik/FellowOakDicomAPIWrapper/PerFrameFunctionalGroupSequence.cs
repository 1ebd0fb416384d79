using FellowOakDicom;

namespace FellowOakDicomAPIWrapper
{
    /// <summary>
    /// An item of the Per-Frame Functional Groups Sequence made on the fly for a frame: its Plane Position (Slide) Sequence
    /// and, where the frame names its optical path, its Optical Path Identification Sequence.
    /// </summary>
    public class PerFrameFunctionalGroupSequence : DicomDataset
    {
        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="XOffset">X Offset in Slide Coordinate System (DS)</param>
        /// <param name="YOffset">Y Offset in Slide Coordinate System (DS)</param>
        /// <param name="ZOffset">Z Offset in Slide Coordinate System (DS)</param>
        /// <param name="Column">Column Position In Total Image Pixel Matrix</param>
        /// <param name="Row">Row Position In Total Image Pixel Matrix</param>
        /// <param name="OpticalPath">Optical Path Identifier; empty if the frame names none</param>
        public PerFrameFunctionalGroupSequence(string XOffset, string YOffset, string ZOffset, int Column, int Row, string OpticalPath)
        {
            DicomDataset PlanePosition = new DicomDataset()
                .AddOrUpdate(DicomTag.ColumnPositionInTotalImagePixelMatrix, Column)
                .AddOrUpdate(DicomTag.RowPositionInTotalImagePixelMatrix, Row)
                .AddOrUpdate(DicomTag.XOffsetInSlideCoordinateSystem, XOffset)
                .AddOrUpdate(DicomTag.YOffsetInSlideCoordinateSystem, YOffset)
                .AddOrUpdate(DicomTag.ZOffsetInSlideCoordinateSystem, ZOffset);
            AddOrUpdate(new DicomSequence(DicomTag.PlanePositionSlideSequence, PlanePosition));

            if (!string.IsNullOrEmpty(OpticalPath))
            {
                DicomDataset OpticalPathIdentification = new DicomDataset().AddOrUpdate(DicomTag.OpticalPathIdentifier, OpticalPath);
                AddOrUpdate(new DicomSequence(DicomTag.OpticalPathIdentificationSequence, OpticalPathIdentification));
            }
        }
    }
}
