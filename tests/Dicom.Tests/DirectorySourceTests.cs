using _fenlaVik;
using _fenlaVik.VRs;
using Dicom.TestShared;

namespace Dicom.Tests
{
    public sealed class DirectorySourceTests : IClassFixture<SlideFolder>, IDisposable
    {
        private readonly SlideFolder _written;
        private readonly string _folder = Directory.CreateTempSubdirectory("DirectorySourceTests").FullName;

        public DirectorySourceTests(SlideFolder Written)
        {
            _written = Written;
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void ReadsTheMetadataAndTheZoomLevelsOfAWrittenSlide()
        {
            var source = new DirectorySource(_written.Path);

            WSIZoomImage slide = source.GetSlideMetadata(out int zoomLevel);

            Assert.Equal(0, zoomLevel);
            Assert.Equal(_written.Slide.ZoomInstanceUIDs[0], slide.InstanceUID);
            Assert.Equal(_written.Slide.StudyInstanceUID, slide.StudyInstanceUID);
            Assert.Equal(_written.Slide.SeriesInstanceUID, slide.SeriesUID);
            Assert.Equal((64u, 48u), (slide.TotalPixelMatrixColumns, slide.TotalPixelMatrixRows));
            Assert.Equal((ushort)WsiTestSlide.TileSize, slide.Columns);
            Assert.Equal(0.001, slide.AdjacentColPixelSpacing);
            Assert.Equal(WSITransferSyntaxes.JPEGBaseline, slide.TransferSyntax);
            Assert.Equal(1, source.GetOpticalPaths().Count);
            Assert.Equal(_written.Slide.ZoomInstanceUIDs[0], source.GetOneOfLargestZoomimagesUIDFromSlideDescriptor());
            Assert.Equal(_written.Slide.ZoomInstanceUIDs, Enumerable.Range(0, 3).Select(Level => Assert.Single(source.GetZoomInstanceUIDs(Level))));
            Assert.Null(source.GetZoomInstanceUIDs(3));
        }

        /// <summary>The tiles are found through the region maps of the thumbnail: rectangles of tiles for a row by row order, a quad tree for the Morton order.</summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ReadsEachTileAsGivenAndTheMissingTileAsAbsent(bool MortonOrder)
        {
            WsiTestSlide slide = WsiTestSlide.Write(WsiTestSlide.Folder(_folder), MortonOrder);
            var source = new DirectorySource(_folder);
            Assert.Equal(MortonOrder, source.IsIncrementalMortonCode());

            var read = new Dictionary<(int, int, int), byte[]>();
            for (int level = 0; level < WsiTestSlide.Levels.Length; level++)
            {
                var zoomLevel = new WSIZoomImage();
                Assert.True(zoomLevel.OpenZoomLevel(source, false, level));
                byte[] scanmap = zoomLevel.GetScanmap(out long width, out long height);
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        byte[] tile = zoomLevel.ReadEncodedTile(0, x, y, 0, out _);
                        Assert.Equal(tile == null ? 0 : 0xFF, scanmap[y * width + x]);
                        if (tile != null)
                        {
                            read.Add((level, x, y), tile);
                        }
                    }
                }
            }

            Assert.Equal(slide.Tiles.OrderBy(Tile => Tile.Key), read.OrderBy(Tile => Tile.Key));
            Assert.DoesNotContain((0, WsiTestSlide.MissingTile.X, WsiTestSlide.MissingTile.Y), read.Keys);
        }

        [Fact]
        public void ReadsTheLabelAndTheOverviewImage()
        {
            var source = new DirectorySource(_written.Path);

            Assert.True(source.GetLabelImage(out byte[] label, out WSITransferSyntaxes transferSyntax, out ushort samples, out _, out ushort width, out ushort height, out string barcode));
            Assert.Equal(_written.Slide.Label, label);
            Assert.Equal((WSITransferSyntaxes.JPEGBaseline, (ushort)3, (ushort)32, (ushort)16, WsiTestSlide.Barcode), (transferSyntax, samples, width, height, barcode));

            Assert.True(source.GetGeneratedPreviewImage(out byte[] overview, out _, out _, out _, out width, out _));
            Assert.Equal(_written.Slide.Overview, overview);
            Assert.Equal((ushort)48, width);
        }

        [Fact]
        public void AMissingFolderIsNotOpened()
        {
            Assert.Throws<DirectoryNotFoundException>(() => new DirectorySource(Path.Combine(_folder, "missing")));
        }

        [Fact]
        public void AFolderWithoutAWholeSlideImageHasNoSlideAndNoLabel()
        {
            string text = Path.Combine(_folder, "notes.txt");
            File.WriteAllText(text, "not DICOM");
            var source = new DirectorySource(_folder);

            Assert.False(source.TryRegisterKnownFile(text));
            Assert.Empty(source.InstanceUIDFilePathPairs);
            Assert.Null(source.GetOneOfLargestZoomimagesUIDFromSlideDescriptor());
            Assert.Throws<InvalidOperationException>(() => source.GetSlideMetadata(out _));
            Assert.False(source.GetLabelImage(out _, out _, out _, out _, out _, out _, out _));
        }

        [Fact]
        public void ASparseSlideWhoseThumbnailIsMissingHasNoTileMap()
        {
            foreach (string file in _written.Slide.Files.Where(File => !Path.GetFileName(File).StartsWith("THUMBNAIL")))
            {
                File.Copy(file, Path.Combine(_folder, Path.GetFileName(file)));
            }
            var source = new DirectorySource(_folder);
            var zoomLevel = new WSIZoomImage();

            Assert.True(zoomLevel.OpenZoomLevel(source, false, 0, false));
            Assert.Throws<DicomMicroscopyPrivateContentException>(() => zoomLevel.ReadEncodedTile(0, 0, 0, 0, out _));
        }
    }
}
