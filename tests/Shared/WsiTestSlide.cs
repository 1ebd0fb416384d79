// Test helper shared by the test projects: writes a small DICOM whole slide image through the DICOM WSI library
// (fenlaVik's DicomWSIWriter with the fo-dicom wrapper), as the converter engine drives the writer: three zoom levels
// of 16x16 baseline JPEG tiles, each tile of its own flat colour (the largest level sparse: one tile left out), a label
// and an overview image, the localizer and the thumbnail holding the region maps (both the size of the smallest level).
using _fenlaVik;
using _fenlaVik.VRs;
using FellowOakDicomAPIWrapper;

namespace Dicom.TestShared
{
    public sealed class WsiTestSlide
    {
        public const int TileSize = 16;
        public const string Barcode = "BC-0042";

        /// <summary>The zoom levels written, the largest first: size in pixels and pixel spacing in mm.</summary>
        public static readonly (int Columns, int Rows, double Spacing)[] Levels = { (64, 48, 0.001), (32, 32, 0.002), (16, 16, 0.004) };

        /// <summary>The tile of the largest level that is left out (column, row).</summary>
        public static readonly (int X, int Y) MissingTile = (3, 2);

        public string StudyInstanceUID { get; private set; }
        public string SeriesInstanceUID { get; private set; }

        /// <summary>The SOP Instance UID of each zoom level, the largest first.</summary>
        public string[] ZoomInstanceUIDs { get; private set; }
        public string LabelInstanceUID { get; private set; }
        public string OverviewInstanceUID { get; private set; }

        /// <summary>The tiles given, by zoom level and tile column and row (from 0).</summary>
        public Dictionary<(int Level, int X, int Y), byte[]> Tiles { get; } = new Dictionary<(int, int, int), byte[]>();
        public byte[] Label { get; } = Jpeg(32, 16, 200, 90, 160);
        public byte[] Overview { get; } = Jpeg(48, 16, 120, 160, 100);

        /// <summary>The image of the localizer and of the thumbnail (the size of the smallest level; JPEG 2000 as they are written).</summary>
        public byte[] Thumbnail { get; } = Jpeg2000Grey(Levels[^1].Columns, Levels[^1].Rows);

        /// <summary>The files written when the target is a folder.</summary>
        public string[] Files { get; private set; } = Array.Empty<string>();

        /// <summary>A folder target as the converter engine makes one.</summary>
        public static FileTarget Folder(string Path)
        {
            return new FileTarget(false, false, Path) { UseImageFlavorName = true, UseInstanceNumber = true };
        }

        /// <param name="MortonOrder">The tiles of a level are given in Morton (Z) order, else row by row.</param>
        /// <param name="TileSegments">JPEG segments given after the start of image marker of each tile (the tiles in <see cref="Tiles"/> are without them).</param>
        /// <param name="BeforeLevel">Called with the slide's metadata and optical paths and the zoom level before each zoom level is created and written.</param>
        public static WsiTestSlide Write(ITarget Target, bool MortonOrder = false, WSITransferSyntaxes TransferSyntax = WSITransferSyntaxes.JPEGBaseline,
                                         byte[] TileSegments = null, Action<CommonWSIMetadata, OpticalPathsCommonData, int> BeforeLevel = null)
        {
            __WrapperFactory.Instance = new FellowOakDcmFactory();
            WsiTestSlide slide = new WsiTestSlide();
            float width = (float)(Levels[0].Columns * Levels[0].Spacing), height = (float)(Levels[0].Rows * Levels[0].Spacing);

            OpticalPathsCommonData opticalPaths = new OpticalPathsCommonData(8);
            opticalPaths.Add(SNOMEDMicroscopyIlluminatorAndSensorColors.FullSpectrum, new[] { MicroscopyIlluminationMethods.BrightfieldIllumination }, "1");
            CommonWSIMetadata common = new CommonWSIMetadata(Array.Empty<ExplicitDimensions>(),
                new WholeSlideMicroscopyImageCommonData(width, height, 0.001f),
                new EnhancedGeneralEquipmentData("WsiTestSlide", EnhancedGeneralEquipmentData.c_Unknown),
                opticalPaths, new SpecimenCommonData(string.Empty, string.Empty), 0, WSITransferSyntaxes.ExplicitVRLittleEndian, string.Empty);
            slide.StudyInstanceUID = common.StudyInstanceUID;
            slide.SeriesInstanceUID = common.SeriesUID;

            var (smallColumns, smallRows, smallSpacing) = Levels[^1];
            WholeSlideMicroscopyImageData smallImageData = ImageData(false, width, height);
            PixelMeasuresData smallMeasures = new PixelMeasuresData(smallSpacing, smallSpacing, 0.001);
            LocalizerInitData navigation = new LocalizerInitData(common, smallImageData, smallMeasures, (uint)smallColumns, (uint)smallRows,
                Tile(Levels.Length - 1, 0, 0), (uint)Levels.Length, (uint)Levels.Length, (uint)smallColumns, (uint)smallRows, 1, Target, 1);
            DicomWSIWriter writer = new DicomWSIWriter(common, false, 1, TileSize, TileSize, 8, 3, "YBR_FULL", 0f, "JPEG",
                                                       Array.Empty<byte>(), true, TransferSyntax, navigation);

            slide.ZoomInstanceUIDs = new string[Levels.Length];
            for (int level = 0; level < Levels.Length; level++)
            {
                BeforeLevel?.Invoke(common, opticalPaths, level);
                var (columns, rows, spacing) = Levels[level];
                WholeSlideMicroscopyImageData imageData = level == Levels.Length - 1 ? smallImageData : ImageData(level == 0, width, height);
                PixelMeasuresData measures = level == Levels.Length - 1 ? smallMeasures : new PixelMeasuresData(spacing, spacing, 0.001);
                WSIZoomImage zoomImage = writer.CreateZoomImage(imageData, measures, (uint)columns, (uint)rows, Tile(level, 0, 0));
                slide.ZoomInstanceUIDs[level] = zoomImage.InstanceUID;
                var tiles = Enumerable.Range(0, (rows + TileSize - 1) / TileSize)
                    .SelectMany(y => Enumerable.Range(0, (columns + TileSize - 1) / TileSize).Select(x => (X: x, Y: y)))
                    .Where(tile => level != 0 || tile != MissingTile);
                foreach (var (x, y) in MortonOrder ? tiles.OrderBy(tile => MortonCode(tile.X, tile.Y)) : tiles)
                {
                    slide.Tiles[(level, x, y)] = Tile(level, x, y);
                    zoomImage.AddFrameMetadata(new FunctionalGroupsData((float)(x * TileSize * spacing), (float)(y * TileSize * spacing), 0f,
                                                                        x * TileSize + 1, y * TileSize + 1, new[] { 0 }));
                }
                int writtenLevel = level;
                writer.WriteZoomImage(zoomImage, Target, (X, Y, Z, OpticalPath, Frame) =>
                {
                    byte[] tile = slide.Tiles[(writtenLevel, (X - 1) / TileSize, (Y - 1) / TileSize)];
                    return new ByteStream(TileSegments == null ? tile : tile[..2].Concat(TileSegments).Concat(tile[2..]).ToArray());
                });
            }

            WSILabelImage label = writer.CreateLabelImage(ImageData(false, width, height), new PixelMeasuresData(0.1, 0.1, 0.001),
                new FunctionalGroupsData(0f, 0f, 0f, 1, 1, new[] { 0 }), slide.Label, Barcode, 32, 16, 8, 3, "YBR_FULL", WSITransferSyntaxes.JPEGBaseline, 0f);
            writer.WriteLabelImage(label, Target);
            slide.LabelInstanceUID = label.InstanceUID;
            WSIOverviewImage overview = writer.CreateOverviewImage(ImageData(false, width, height), new PixelMeasuresData(0.1, 0.1, 0.001),
                new FunctionalGroupsData(0f, 0f, 0f, 1, 1, new[] { 0 }), slide.Overview, 48, 16, 8, 3, "YBR_FULL", WSITransferSyntaxes.JPEGBaseline, 0f);
            writer.WriteOverviewImage(overview, Target);
            slide.OverviewInstanceUID = overview.InstanceUID;
            writer.WriteLocalizerImage(slide.Thumbnail, smallColumns, smallRows, 8, 3, "YBR_FULL", WSITransferSyntaxes.JPEG2000LosslessOnly);
            writer.WriteThumbnailImage(slide.Thumbnail, smallColumns, smallRows, 8, 3, "YBR_FULL", WSITransferSyntaxes.JPEG2000LosslessOnly);
            writer.WaitForLocalizer();

            if (Target is FileTarget folder)
            {
                slide.Files = Directory.GetFiles(folder.BasePath);
            }
            return slide;
        }

        /// <summary>The tile of a zoom level at a tile column and row: a colour of its own.</summary>
        public static byte[] Tile(int Level, int X, int Y)
        {
            return Jpeg(TileSize, TileSize, (byte)(40 + 60 * Level + 12 * X), (byte)(60 + 30 * Y), (byte)(100 + 10 * X));
        }

        private static int MortonCode(int X, int Y)
        {
            int code = 0;
            for (int bit = 0; bit < 8; bit++)
            {
                code |= ((X >> bit) & 1) << (2 * bit) | ((Y >> bit) & 1) << (2 * bit + 1);
            }
            return code;
        }

        private static WholeSlideMicroscopyImageData ImageData(bool IsOriginal, float Width, float Height)
        {
            return new WholeSlideMicroscopyImageData(0f, 0f, Width, Height, false, false, FocusMethods.AUTO, IsOriginal, 1, 5);
        }

        /// <summary>
        /// Encodes a baseline JPEG image of one flat colour (Y, Cb, Cr; no subsampling) of an even number of bytes:
        /// unit quantization, the standard DC luminance code table for all components, an AC table holding only the end
        /// of block; the first block of a component carries the DC value, the others a zero difference.
        /// </summary>
        public static byte[] Jpeg(int Width, int Height, byte Y, byte Cb, byte Cr)
        {
            byte[] dcCounts = { 0, 1, 5, 1, 1, 1, 1, 1, 1, 0, 0, 0, 0, 0, 0, 0 };
            var jpeg = new List<byte> { 0xFF, 0xD8 };
            Segment(jpeg, 0xDB, new byte[] { 0x00 }.Concat(Enumerable.Repeat((byte)1, 64)));
            Segment(jpeg, 0xC0, new byte[] { 8, (byte)(Height >> 8), (byte)Height, (byte)(Width >> 8), (byte)Width, 3, 1, 0x11, 0, 2, 0x11, 0, 3, 0x11, 0 });
            Segment(jpeg, 0xC4, new byte[] { 0x00 }.Concat(dcCounts).Concat(Enumerable.Range(0, 12).Select(i => (byte)i)));
            Segment(jpeg, 0xC4, new byte[] { 0x10, 1 }.Concat(new byte[15]).Append((byte)0));
            Segment(jpeg, 0xDA, new byte[] { 3, 1, 0x00, 2, 0x00, 3, 0x00, 0, 63, 0 });

            // canonical codes of the DC table: category → (code, length)
            var dcCodes = new (int Code, int Length)[12];
            for (int length = 1, code = 0, symbol = 0; length <= 16; length++, code <<= 1)
            {
                for (int i = 0; i < dcCounts[length - 1]; i++)
                {
                    dcCodes[symbol++] = (code++, length);
                }
            }

            int bits = 0;
            int bitCount = 0;
            void Put(int Value, int Length)
            {
                for (int i = Length - 1; i >= 0; i--)
                {
                    bits = (bits << 1) | ((Value >> i) & 1);
                    if (++bitCount == 8)
                    {
                        jpeg.Add((byte)bits);
                        if ((byte)bits == 0xFF)
                        {
                            jpeg.Add(0);
                        }
                        bits = bitCount = 0;
                    }
                }
            }

            int blocks = ((Width + 7) / 8) * ((Height + 7) / 8);
            byte[] levels = { Y, Cb, Cr };
            for (int block = 0; block < blocks; block++)
            {
                foreach (byte level in levels)
                {
                    // DC coefficient of a flat block: 8 times the level shifted by 128
                    int diff = block == 0 ? 8 * (level - 128) : 0;
                    int category = diff == 0 ? 0 : (int)Math.Log2(Math.Abs(diff)) + 1;
                    Put(dcCodes[category].Code, dcCodes[category].Length);
                    Put(diff >= 0 ? diff : diff - 1 + (1 << category), category);
                    Put(0, 1); // end of block
                }
            }
            Put(0x7F, (8 - bitCount) % 8);
            jpeg.AddRange(new byte[] { 0xFF, 0xD9 });
            if (jpeg.Count % 2 == 1)
            {
                // a one byte comment: DICOM pads odd frames, the tile is read back as given
                jpeg.InsertRange(2, new byte[] { 0xFF, 0xFE, 0, 3, 0 });
            }
            return jpeg.ToArray();
        }

        /// <summary>
        /// A lossless JPEG 2000 codestream of a mid-grey image (Y, Cb, Cr at 128): no wavelet decomposition, the
        /// reversible 5-3 filter, and for each component one empty packet, as the level-shifted samples are all zero.
        /// </summary>
        public static byte[] Jpeg2000Grey(int Width, int Height)
        {
            var j2k = new List<byte> { 0xFF, 0x4F };
            var siz = new List<byte> { 0, 0 };
            foreach (int value in new[] { Width, Height, 0, 0, Width, Height, 0, 0 })
            {
                siz.AddRange(new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value });
            }
            siz.AddRange(new byte[] { 0, 3, 7, 1, 1, 7, 1, 1, 7, 1, 1 });
            Segment(j2k, 0x51, siz);
            Segment(j2k, 0x52, new byte[] { 0, 0, 0, 1, 0, 0, 4, 4, 0, 1 });
            Segment(j2k, 0x5C, new byte[] { 0x40, 0x48 });
            Segment(j2k, 0x90, new byte[] { 0, 0, 0, 0, 0, 17, 0, 1 });
            j2k.AddRange(new byte[] { 0xFF, 0x93, 0, 0, 0, 0xFF, 0xD9 });
            return j2k.ToArray();
        }

        private static void Segment(List<byte> Jpeg, byte Marker, IEnumerable<byte> Body)
        {
            byte[] data = Body.ToArray();
            Jpeg.AddRange(new byte[] { 0xFF, Marker, (byte)((data.Length + 2) >> 8), (byte)(data.Length + 2) });
            Jpeg.AddRange(data);
        }
    }
}
