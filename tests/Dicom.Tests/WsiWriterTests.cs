using _fenlaVik;
using _fenlaVik.Interfaces;
using _fenlaVik.VRs;
using System.Text.RegularExpressions;
using Dicom.TestShared;
using Tests.Shared;

namespace Dicom.Tests
{
    public sealed class WsiWriterTests : IClassFixture<SlideFolder>, IDisposable
    {
        private readonly SlideFolder _written;
        private readonly string _folder = Directory.CreateTempSubdirectory("WsiWriterTests").FullName;

        public WsiWriterTests(SlideFolder Written)
        {
            _written = Written;
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        /// <summary>The instance written of the given SOP Instance UID or image flavor, with its file (of the class's slide unless another is given).</summary>
        private (string File, IDcmDataSet Instance) Open(string UIDOrFlavor, WsiTestSlide Slide = null)
        {
            foreach (string file in (Slide ?? _written.Slide).Files)
            {
                IDcmDataSet instance = __WrapperFactory.Instance.NewDcmDataSet(file);
                if (instance.Get<string>(Keyword.SOPInstanceUID) == UIDOrFlavor || instance.GetValues<string>(Keyword.ImageType)[2] == UIDOrFlavor)
                {
                    return (file, instance);
                }
            }
            throw new FileNotFoundException(UIDOrFlavor);
        }

        private static byte[] Frame(IDcmDataSet Instance, int Number)
        {
            using var frame = new MemoryStream();
            Instance.GetPixelStream(Number).CopyTo(frame);
            return frame.ToArray();
        }

        [Fact]
        public void WritesThePyramidAsDicomFilesHoldingEachTileAtItsPosition()
        {
            WsiTestSlide slide = _written.Slide;
            Assert.Equal(7, slide.Files.Length);
            foreach (string file in slide.Files)
            {
                var (exitCode, output) = DcmDump.Run(file, "+E");
                Assert.True(exitCode == 0, output);
                Assert.DoesNotContain("E: ", output);
            }

            for (int level = 0; level < WsiTestSlide.Levels.Length; level++)
            {
                IDcmDataSet instance = Open(slide.ZoomInstanceUIDs[level]).Instance;
                Assert.Equal(TypeHelper.JPEGBaseline, instance.OriginalTS);
                Assert.Equal("VOLUME", instance.GetValues<string>(Keyword.ImageType)[2]);
                Assert.Equal(slide.StudyInstanceUID, instance.Get<string>(Keyword.StudyInstanceUID));
                Assert.Equal(slide.SeriesInstanceUID, instance.Get<string>(Keyword.SeriesInstanceUID));
                Assert.Equal((uint)WsiTestSlide.Levels[level].Columns, instance.Get<uint>(Keyword.TotalPixelMatrixColumns));
                Assert.Equal((uint)WsiTestSlide.Levels[level].Rows, instance.Get<uint>(Keyword.TotalPixelMatrixRows));

                var tiles = slide.Tiles.Where(Tile => Tile.Key.Level == level).ToList();
                Assert.Equal(tiles.Count, instance.Get<int>(Keyword.NumberOfFrames));
                IDcmSequence frames = instance.GetWrappedSequence(Keyword.PerFrameFunctionalGroupsSequence);
                var written = new Dictionary<(int, int, int), byte[]>();
                for (int i = 0; i < frames.Count; i++)
                {
                    IDcmDataSet position = frames[i].GetWrappedSequence(Keyword.PlanePositionSlideSequence)[0];
                    int x = (position.Get<int>(Keyword.ColumnPositionInTotalImagePixelMatrix) - 1) / WsiTestSlide.TileSize;
                    int y = (position.Get<int>(Keyword.RowPositionInTotalImagePixelMatrix) - 1) / WsiTestSlide.TileSize;
                    written.Add((level, x, y), Frame(instance, i + 1));
                }
                Assert.Equal(tiles.OrderBy(Tile => Tile.Key), written.OrderBy(Tile => Tile.Key));
            }
        }

        [Fact]
        public void WritesTheLabelAndTheOverviewImage()
        {
            IDcmDataSet label = Open(_written.Slide.LabelInstanceUID).Instance;
            Assert.Equal("LABEL", label.GetValues<string>(Keyword.ImageType)[2]);
            Assert.Equal(WsiTestSlide.Barcode, label.Get<string>(Keyword.BarcodeValue));
            Assert.Equal(_written.Slide.Label, Frame(label, 1));

            IDcmDataSet overview = Open(_written.Slide.OverviewInstanceUID).Instance;
            Assert.Equal("OVERVIEW", overview.GetValues<string>(Keyword.ImageType)[2]);
            Assert.Equal((ushort)48, overview.Get<ushort>(Keyword.Columns));
            Assert.Equal(_written.Slide.Overview, Frame(overview, 1));
        }

        [Fact]
        public void WritesTheLocalizerReferencingTheTilesAndTheThumbnailHoldingTheRegionMaps()
        {
            WsiTestSlide slide = _written.Slide;
            IDcmDataSet localizer = Open("LOCALIZER").Instance;
            Assert.Equal(TypeHelper.JPEG2000Lossless, localizer.OriginalTS);
            Assert.Equal(slide.Thumbnail, Frame(localizer, 1));
            IDcmSequence navigation = localizer.GetWrappedSequence(Keyword.ReferencedImageNavigationSequence);
            var referenced = Enumerable.Range(0, navigation.Count)
                .Select(i => (navigation[i].Get<string>(Keyword.ReferencedSOPInstanceUID), navigation[i].Get<int>(Keyword.ReferencedFrameNumber)));
            // each frame of the levels larger than the localizer
            var frames = slide.ZoomInstanceUIDs.Take(2)
                .SelectMany((UID, Level) => Enumerable.Range(1, slide.Tiles.Keys.Count(Tile => Tile.Level == Level)).Select(Frame => (UID, Frame)));
            Assert.Equal(frames.OrderBy(Frame => Frame), referenced.OrderBy(Frame => Frame));

            var (thumbnailFile, thumbnail) = Open("THUMBNAIL");
            Assert.Equal(TypeHelper.JPEG2000Lossless, thumbnail.OriginalTS);
            Assert.Equal(slide.Thumbnail, Frame(thumbnail, 1));
            var (_, dump) = DcmDump.Run(thumbnailFile);
            Assert.Contains("CALVONOR REGION MAPS", dump);
            Assert.All(slide.ZoomInstanceUIDs, UID => Assert.Contains(UID, dump));
        }

        [Fact]
        public void AJpegTileWithAJfifAndAJfxxApp0SegmentIsStoredWithoutBoth()
        {
            byte[] app0Segments = { 0xFF, 0xE0, 0, 16, (byte)'J', (byte)'F', (byte)'I', (byte)'F', 0, 1, 2, 0, 0, 1, 0, 1, 0, 0,
                                    0xFF, 0xE0, 0, 10, (byte)'J', (byte)'F', (byte)'X', (byte)'X', 0, 0x13, 0, 0 };

            WsiTestSlide slide = WsiTestSlide.Write(WsiTestSlide.Folder(_folder), TileSegments: app0Segments);

            Assert.Equal(slide.Tiles[(WsiTestSlide.Levels.Length - 1, 0, 0)], Frame(Open(slide.ZoomInstanceUIDs[^1], slide).Instance, 1));
        }

        [Fact]
        public void APaletteGivenToASecondOpticalPathAfterALevelWasWrittenIsWrittenBesideTheFirst()
        {
            WsiTestSlide slide = WsiTestSlide.Write(WsiTestSlide.Folder(_folder), BeforeLevel: (_, OpticalPaths, Level) =>
            {
                if (Level == 0)
                {
                    OpticalPaths.Add(SNOMEDMicroscopyIlluminatorAndSensorColors.FullSpectrum, new[] { MicroscopyIlluminationMethods.BrightfieldIllumination }, "2");
                }
                if (Level < 2)
                {
                    OpticalPaths.SetSegmentedLinearPalette(Level, 255, 0, 0);
                }
            });

            // the localizer holds all optical paths: the palette given after the first level was written is there beside the first one
            var (_, dump) = DcmDump.Run(Open("LOCALIZER", slide).File);
            Assert.Equal(2, Regex.Matches(dump, "SegmentedRedPaletteColorLookupTableData").Count);
        }

        [Fact]
        public void TheBreedOfAnAnimalPatientGivenBeforeALevelIsWrittenIsInItsFile()
        {
            WsiTestSlide slide = WsiTestSlide.Write(WsiTestSlide.Folder(_folder), BeforeLevel: (Common, _, _) =>
            {
                Common.PatientSpeciesCodeSequence = SNOMEDSpecies.Felinespecies;
                Common.PatientBreedDescription = "Siamese";
            });

            Assert.Equal("Siamese", Open(slide.ZoomInstanceUIDs[0], slide).Instance.Get<string>(Keyword.PatientBreedDescription));
        }

        [Fact]
        public unsafe void ATiledFullZoomLevelWhoseFrameMetadataCannotBeReadFailsInsteadOfBeingReportedAsWritten()
        {
            const int size = 2 * WsiTestSlide.TileSize;
            var opticalPaths = new OpticalPathsCommonData(8);
            opticalPaths.Add(SNOMEDMicroscopyIlluminatorAndSensorColors.FullSpectrum, new[] { MicroscopyIlluminationMethods.BrightfieldIllumination }, "1");
            var common = new CommonWSIMetadata(Array.Empty<ExplicitDimensions>(), new WholeSlideMicroscopyImageCommonData(size * 0.001f, size * 0.001f, 0.001f, true),
                new EnhancedGeneralEquipmentData("WsiWriterTests", EnhancedGeneralEquipmentData.c_Unknown), opticalPaths,
                new SpecimenCommonData(string.Empty, string.Empty), 0, WSITransferSyntaxes.ExplicitVRLittleEndian, string.Empty);
            var imageData = new WholeSlideMicroscopyImageData(0f, 0f, size * 0.001f, size * 0.001f, false, false, FocusMethods.AUTO, true, 1, 5);
            var measures = new PixelMeasuresData(0.001, 0.001, 0.001);
            FileTarget target = WsiTestSlide.Folder(_folder);
            var writer = new DicomWSIWriter(common, false, 1, WsiTestSlide.TileSize, WsiTestSlide.TileSize, 8, 3, "YBR_FULL", 0f, "JPEG", Array.Empty<byte>(), true,
                WSITransferSyntaxes.JPEGBaseline, new LocalizerInitData(common, imageData, measures, size, size, WsiTestSlide.Tile(0, 0, 0), 1, 1, size, size, 1, target, 1), false, false);
            WSIZoomImage zoomImage = writer.CreateZoomImage(0, imageData, measures, size, size, Frame => new ByteStream(WsiTestSlide.Tile(0, (Frame - 1) % 2, (Frame - 1) / 2)),
                (out float* OffsetX, out float* OffsetY, out float* OffsetZ, out int* PixelX, out int* PixelY, out int* OpticalPath, out int* OpticalPathCount,
                 out uint* DimensionIndexes, out bool* IsFillerTile, out int XYOffsetAccuracy, out int ZOffsetAccuracy, out bool IsLast) =>
                    throw new InvalidOperationException("The frame positions cannot be read!"), 0);

            var error = Assert.Throws<InvalidOperationException>(() => writer.WriteZoomImage(zoomImage, target, 4, 4));
            Assert.Equal("The frame positions cannot be read!", error.Message);
        }

        [Fact]
        public void AFailedWriteDeletesTheFilesTheWriterWrote()
        {
            // the second zoom level (instance number 4, after the localizer, the thumbnail and the first level) meets a file of its name
            string blocking = Path.Combine(_folder, "VOLUME_4.dcm");
            File.WriteAllText(blocking, "not to be overwritten");

            Assert.Throws<FilePathCollisionException>(() => WsiTestSlide.Write(WsiTestSlide.Folder(_folder)));

            Assert.Equal(new[] { blocking }, Directory.GetFiles(_folder));
            Assert.Equal("not to be overwritten", File.ReadAllText(blocking));
        }
    }
}
