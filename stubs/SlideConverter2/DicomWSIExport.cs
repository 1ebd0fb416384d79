// Stand-in for the native converter engine (SlideConverter2, a COM server on Windows): its DICOM export. As the
// engine does, it writes the DICOM whole slide image through the DICOM WSI library (fenlaVik) to a folder, a
// DICOM node or a STOW-RS service; the image is the JPEG input itself, as the one tile of a single zoom level.
using _fenlaVik;
using _fenlaVik.Interfaces;
using _fenlaVik.VRs;

namespace SlideConverter2.wrapper
{
    /// <summary>
    /// Writes a JPEG image as a DICOM whole slide image of one zoom level with one tile.
    /// </summary>
    public class DicomWSIExport
    {
        private const string c_strManufacturerModelName = "SlideConverter2";
        private const float c_fSliceThicknessInMm = 0.001f;

        private readonly ITarget m_Target;
        private DicomWSIWriter? m_Writer;

        /// <summary>
        /// Creates the export to a target of the DICOM WSI library.
        /// </summary>
        /// <param name="Target">A folder (<see cref="FileTarget"/>), a DICOM node (<see cref="DicomNodeTarget"/>) or a
        /// STOW-RS service (<see cref="DicomHttpTarget"/>).</param>
        public DicomWSIExport(ITarget Target)
        {
            m_Target = Target;
        }

        /// <summary>
        /// Series instance UID of the written slide.
        /// </summary>
        public string SeriesInstanceUID { get; private set; } = string.Empty;

        /// <summary>
        /// Study instance UID of the written slide.
        /// </summary>
        public string StudyInstanceUID { get; private set; } = string.Empty;

        /// <summary>
        /// Writes the image.
        /// </summary>
        /// <param name="Image">The JPEG image.</param>
        /// <param name="dPixelSpacingXInMm">Width of a pixel in millimetres.</param>
        /// <param name="dPixelSpacingYInMm">Height of a pixel in millimetres.</param>
        /// <param name="iPixelSizeAccuracyInDecimalDigits">Number of decimal digits of the pixel sizes.</param>
        /// <param name="iXYOffsetAccuracyInDecimalDigits">Number of decimal digits of the X and Y offsets.</param>
        /// <param name="iZOffsetAccuracyInDecimalDigits">Number of decimal digits of the Z offsets.</param>
        public void Write(JpegImage Image, double dPixelSpacingXInMm, double dPixelSpacingYInMm,
                          int iPixelSizeAccuracyInDecimalDigits, int iXYOffsetAccuracyInDecimalDigits, int iZOffsetAccuracyInDecimalDigits)
        {
            float fWidthInMm = (float)(Image.Width * dPixelSpacingXInMm);
            float fHeightInMm = (float)(Image.Height * dPixelSpacingYInMm);
            string strPhotometricInterpretation = Image.Components == 1 ? "MONOCHROME2" : (Image.IsChromaSubsampled ? "YBR_FULL_422" : "YBR_FULL");
            WSITransferSyntaxes eTransferSyntax = Image.IsBaseline ? WSITransferSyntaxes.JPEGBaseline : WSITransferSyntaxes.JPEGExtended;

            OpticalPathsCommonData OpticalPaths = new OpticalPathsCommonData((ushort)Image.BitsPerSample);
            OpticalPaths.Add(SNOMEDMicroscopyIlluminatorAndSensorColors.FullSpectrum,
                             new[] { MicroscopyIlluminationMethods.BrightfieldIllumination }, "1");

            CommonWSIMetadata CommonData = new CommonWSIMetadata(Array.Empty<ExplicitDimensions>(),
                new WholeSlideMicroscopyImageCommonData(fWidthInMm, fHeightInMm, c_fSliceThicknessInMm, true),
                new EnhancedGeneralEquipmentData(c_strManufacturerModelName, EnhancedGeneralEquipmentData.c_Unknown),
                OpticalPaths, new SpecimenCommonData(string.Empty, string.Empty), 0, WSITransferSyntaxes.ExplicitVRLittleEndian, string.Empty);
            SeriesInstanceUID = CommonData.SeriesUID;
            StudyInstanceUID = CommonData.StudyInstanceUID;

            WholeSlideMicroscopyImageData ImageData = new WholeSlideMicroscopyImageData(0f, 0f, fWidthInMm, fHeightInMm, false, false,
                FocusMethods.AUTO, true, 1, (ushort)iXYOffsetAccuracyInDecimalDigits);
            PixelMeasuresData Measures = new PixelMeasuresData(dPixelSpacingYInMm, dPixelSpacingXInMm, c_fSliceThicknessInMm);

            // One zoom level of one frame; the navigation data are made of it, no localizer image is needed.
            LocalizerInitData NavigationData = new LocalizerInitData(CommonData, ImageData, Measures, (uint)Image.Width, (uint)Image.Height, Image.Data,
                                                                     1, 1, (uint)Image.Width, (uint)Image.Height, 1, m_Target, 1);
            m_Writer = new DicomWSIWriter(CommonData, false, 1, Image.Width, Image.Height, Image.BitsPerSample, Image.Components,
                                          strPhotometricInterpretation, 0f, "JPEG", Array.Empty<byte>(), true, eTransferSyntax, NavigationData,
                                          false, false)
            {
                PixelSizeFractionalDigitNumber = iPixelSizeAccuracyInDecimalDigits
            };

            WSIZoomImage ZoomImage = m_Writer.CreateZoomImage(ImageData, Measures, (uint)Image.Width, (uint)Image.Height, Image.Data);
            // The frame at the top left corner, seen through the first optical path.
            ZoomImage.AddFrameMetadata(new FunctionalGroupsData(0f, 0f, 0f, FunctionalGroupsData.c_MinIndexValue, FunctionalGroupsData.c_MinIndexValue, new[] { 0 })
            {
                XYFractionalDigitNumber = iXYOffsetAccuracyInDecimalDigits,
                ZFractionalDigitNumber = iZOffsetAccuracyInDecimalDigits
            });

            m_Writer.WriteZoomImage(ZoomImage, m_Target, (X, Y, ZStack, OpticalPathID, FrameOrdinalNum) => new ByteStream(Image.Data));
            m_Writer.WaitForLocalizer();
        }

        /// <summary>
        /// Stops the writing.
        /// </summary>
        public void Stop()
        {
            m_Writer?.Stop();
        }
    }
}
