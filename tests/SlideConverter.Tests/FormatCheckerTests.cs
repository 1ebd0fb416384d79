using SlideConverterManaged;
using SlideConverterManagedInterface;

namespace SlideConverter.Tests
{
    public sealed class FormatCheckerTests : IDisposable
    {
        private readonly string _directory = Directory.CreateTempSubdirectory("FormatCheckerTests").FullName;

        public void Dispose()
        {
            Directory.Delete(_directory, true);
        }

        private string Path(string name) => System.IO.Path.Combine(_directory, name);

        private static Dictionary<ushort, object> Tags(params (ushort Tag, object Value)[] tags)
        {
            var directory = new Dictionary<ushort, object> { [256] = 24, [257] = 16 };
            foreach (var (tag, value) in tags)
            {
                directory[tag] = value;
            }
            return directory;
        }

        private static string Ome(params string[] images) =>
            "<?xml version=\"1.0\" encoding=\"UTF-8\"?><OME xmlns=\"http://www.openmicroscopy.org/Schemas/OME/2016-06\">"
            + string.Concat(images) + "</OME>";

        private static string OmeImage(params string[] files) =>
            "<Image><Pixels>" + string.Concat(files.Select(f => f == null ? "<TiffData/>" : $"<TiffData><UUID FileName=\"{f}\">urn:uuid:0</UUID></TiffData>")) + "</Pixels></Image>";

        [Theory]
        [InlineData("simple", SlideFormat.SIMPLE_TIFF)]
        [InlineData("tiled", SlideFormat.TIFF)]
        [InlineData("pyramid", SlideFormat.TIFF)]
        [InlineData("aperio", SlideFormat.SVS)]
        [InlineData("hamamatsu", SlideFormat.NDPI)]
        [InlineData("roche", SlideFormat.ROCHE)]
        [InlineData("ome", SlideFormat.OME_TIFF)]
        [InlineData("jpeg", SlideFormat.NOT_IMPLEMENTED)]
        public void TellsTheKindOfATiffFile(string kind, SlideFormat expected)
        {
            string file = Path("slide.tif");
            switch (kind)
            {
                case "simple": TestTiff.Write(file, Tags((TestTiff.ImageDescription, "scanned"))); break;
                case "tiled": TestTiff.Write(file, Tags((TestTiff.TileWidth, 16))); break;
                case "pyramid": TestTiff.Write(file, Tags(), Tags()); break;
                case "aperio": TestTiff.Write(file, Tags((TestTiff.ImageDescription, "Aperio Image Library v12.0.5 |AppMag = 40")), Tags()); break;
                case "hamamatsu": TestTiff.Write(file, Tags((TestTiff.NdpiFormatFlag, 1)), Tags()); break;
                case "roche": TestTiff.Write(file, Tags((TestTiff.Xmp, "<?xml version=\"1.0\"?><EncodeInfo><SlideInfo><iScan Magnification=\"40\"/></SlideInfo></EncodeInfo>")), Tags()); break;
                case "ome": TestTiff.Write(file, Tags((TestTiff.ImageDescription, Ome(OmeImage((string)null!)))), Tags()); break;
                case "jpeg": File.WriteAllBytes(file, TestJpeg.Encode(24, 16, 3)); break;
            }

            using var checker = new FormatChecker();
            checker.FastFormatChecking(false);
            Assert.Equal(expected, checker.GetTiffFormat(file));
        }

        [Fact]
        public void TellsTheFormatOfASlideFromItsFilesAndFromTheirNamesWhenChecksAreFast()
        {
            File.WriteAllBytes(Path("grey.jpg"), TestJpeg.Encode(24, 16, 1));
            TestTiff.Write(Path("named.jpg"), Tags((TestTiff.ImageDescription, "Aperio Image Library")), Tags());
            TestTiff.Write(Path("scan.svs"), Tags((TestTiff.ImageDescription, "Aperio Image Library")), Tags());
            Directory.CreateDirectory(Path("mirax"));
            File.WriteAllText(Path("mirax/Slidedat.ini"), "[GENERAL]\nSLIDE_VERSION = 1.9\n");
            File.WriteAllText(Path("mirax.mrxs"), "");
            Directory.CreateDirectory(Path("dicom"));
            File.WriteAllBytes(Path("dicom/level0"), new byte[128].Concat("DICM"u8.ToArray()).ToArray());
            Directory.CreateDirectory(Path("philips"));
            File.WriteAllText(Path("philips/scan.isyntax"), "<DataObject ObjectType=\"DPUfsImport\">");
            Directory.CreateDirectory(Path("empty"));

            using var checker = new FormatChecker();
            checker.FastFormatChecking(false);
            Assert.Equal(SlideFormat.JPG, checker.GetSlideFormat(Path("grey.jpg")));
            Assert.Equal(SlideFormat.SVS, checker.GetSlideFormat(Path("named.jpg")));
            Assert.Equal(SlideFormat.SVS, checker.GetSlideFormat(Path("scan.svs")));
            Assert.Equal(SlideFormat.MRXS, checker.GetSlideFormat(Path("mirax")));
            Assert.Equal(SlideFormat.MRXS, checker.GetSlideFormat(Path("mirax.mrxs")));
            Assert.Equal(SlideFormat.DICOM, checker.GetSlideFormat(Path("dicom")));
            Assert.Equal(SlideFormat.ISYNTAX, checker.GetSlideFormat(Path("philips")));
            Assert.Equal(SlideFormat.NOT_IMPLEMENTED, checker.GetSlideFormat(Path("empty")));
            Assert.Equal(SlideFormat.NOT_IMPLEMENTED, checker.GetSlideFormat(Path("missing.jpg")));

            checker.FastFormatChecking(true);
            Assert.Equal(SlideFormat.JPG, checker.GetSlideFormat(Path("named.jpg")));
            Assert.Equal(SlideFormat.NOT_IMPLEMENTED, checker.GetSlideFormat(Path("dicom")));

            checker.FormatCheckFocus(SlideFormat.MRXS);
            Assert.Equal(SlideFormat.MRXS, checker.GetSlideFormat(Path("mirax")));
            Assert.Equal(SlideFormat.NOT_IMPLEMENTED, checker.GetSlideFormat(Path("grey.jpg")));
        }

        [Theory]
        [InlineData("hamamatsu.vms", true, SlideFormat.NDPI)]
        [InlineData("hamamatsu.ndpis", false, SlideFormat.NDPI)]
        [InlineData("image.png", false, SlideFormat.JPG)]
        [InlineData("image.tif", false, SlideFormat.JPG)]
        [InlineData("ome", true, SlideFormat.OME_TIFF)]
        [InlineData("volume.raw", false, SlideFormat.MICRO_CT)]
        [InlineData("orphan.raw", true, SlideFormat.NOT_IMPLEMENTED)]
        public void AnswersTheFormatThatStandsForTheInputGroupOfASlide(string slide, bool fast, SlideFormat expected)
        {
            string path = Path(slide);
            switch (slide)
            {
                case "hamamatsu.vms": File.WriteAllText(path, "[Virtual Microscope Specimen]\nNoLayers=1\n"); break;
                case "hamamatsu.ndpis": File.WriteAllText(path, "[NanoZoomer Digital Pathology Image Set]\nNoImages=1\n"); break;
                case "image.png": File.WriteAllBytes(path, new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 0x0D, 0x0A, 0x1A, 0x0A, 0, 0 }); break;
                case "image.tif": TestTiff.Write(path, Tags()); break;
                case "ome":
                    Directory.CreateDirectory(path);
                    TestTiff.Write(System.IO.Path.Combine(path, "tissue.ome.tif"), Tags((TestTiff.ImageDescription, Ome(OmeImage((string)null!)))), Tags());
                    break;
                case "volume.raw":
                    File.WriteAllBytes(path, new byte[16]);
                    File.WriteAllText(Path("volume.xml"), "<MicroCT><Organ>lung</Organ></MicroCT>");
                    break;
                case "orphan.raw": File.WriteAllBytes(path, new byte[16]); break;
            }

            // the group's format is what the callers focus on and queue the slide as
            using var checker = new FormatChecker();
            checker.FastFormatChecking(fast);
            checker.FormatCheckFocus(expected);
            Assert.Equal(expected, checker.GetSlideFormat(path));
        }

        [Fact]
        public void FindsTheTimeSeriesOfOmeTiffMasterFilesAndTheirFiles()
        {
            File.WriteAllText(Path("cells.companion.ome"), Ome(OmeImage("cells_t0.ome.tif", "cells_t0.ome.tif"), OmeImage("cells_t1.ome.tif")));
            string binaryOnly = Ome() .Replace("</OME>", "<BinaryOnly MetadataFile=\"cells.companion.ome\" UUID=\"urn:uuid:0\"/></OME>");
            TestTiff.Write(Path("cells_t0.ome.tif"), Tags((TestTiff.ImageDescription, binaryOnly)));
            TestTiff.Write(Path("cells_t1.ome.tif"), Tags((TestTiff.ImageDescription, binaryOnly)));
            TestTiff.Write(Path("tissue.ome.tif"), Tags((TestTiff.ImageDescription, Ome(OmeImage((string)null!)))), Tags());

            using var checker = new FormatChecker();
            Assert.Equal(SlideFormat.OME_TIFF, checker.GetTiffFormat(_directory));

            checker.GetMasterFilesOfSlidesInDirectory(_directory, SlideFormat.OME_TIFF, true, out object dedicated);
            Assert.Equal(new object[,] { { 0, 1 }, { "cells.companion.ome", "cells.companion.ome" } }, (object[,])dedicated);
            checker.GetInvolvedFilesOfMasterFileInDirectory(_directory, "cells.companion.ome", 0, SlideFormat.OME_TIFF, out object files);
            Assert.Equal(new[] { "cells_t0.ome.tif" }, (string[])files);
            checker.GetInvolvedFilesOfMasterFileInDirectory(_directory, "cells.companion.ome", 1, SlideFormat.OME_TIFF, out files);
            Assert.Equal(new[] { "cells_t1.ome.tif" }, (string[])files);

            checker.GetMasterFilesOfSlidesInDirectory(_directory, SlideFormat.OME_TIFF, false, out object inTiff);
            Assert.Equal(new object[,] { { 0 }, { "tissue.ome.tif" } }, (object[,])inTiff);
            checker.GetInvolvedFilesOfMasterFileInDirectory(_directory, "tissue.ome.tif", 0, SlideFormat.OME_TIFF, out files);
            Assert.Equal(new[] { "tissue.ome.tif" }, (string[])files);
        }

        [Fact]
        public void FindsMiraxSlidesAndTheFilesOfTheirDataDirectory()
        {
            Directory.CreateDirectory(Path("mirax"));
            File.WriteAllText(Path("mirax/Slidedat.ini"), "[GENERAL]\n");
            File.WriteAllBytes(Path("mirax/Data0000.dat"), new byte[4]);
            File.WriteAllText(Path("mirax.mrxs"), "");
            File.WriteAllText(Path("orphan.mrxs"), "");

            using var checker = new FormatChecker();
            checker.GetMasterFilesOfSlidesInDirectory(_directory, SlideFormat.MRXS, true, out object masters);
            Assert.Equal(new object[,] { { 0 }, { "mirax.mrxs" } }, (object[,])masters);
            checker.GetInvolvedFilesOfMasterFileInDirectory(_directory, "mirax.mrxs", 0, SlideFormat.MRXS, out object files);
            Assert.Equal(new[] { "mirax.mrxs", System.IO.Path.Combine("mirax", "Data0000.dat"), System.IO.Path.Combine("mirax", "Slidedat.ini") }, (string[])files);
        }
    }
}
