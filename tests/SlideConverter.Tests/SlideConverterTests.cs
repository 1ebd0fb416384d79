using System.Globalization;
using System.Text.RegularExpressions;
using SlideConverterManaged.XliffEnums;
using SlideConverterManagedInterface;
using Tests.Shared;

namespace SlideConverter.Tests
{
    public sealed class SlideConverterTests : IDisposable
    {
        private readonly string _directory = Directory.CreateTempSubdirectory("SlideConverterTests").FullName;

        public SlideConverterTests()
        {
            CultureInfo.CurrentUICulture = new CultureInfo("en-US");
        }

        public void Dispose()
        {
            Directory.Delete(_directory, true);
        }

        private static string Tag(string dump, string tag) =>
            Regex.Match(dump, $@"^\({tag}\) \w\w \[([^\]]*)\]", RegexOptions.Multiline).Groups[1].Value;

        [Fact]
        public void ConvertsAJpegIntoADicomWsiInAFolder()
        {
            string input = Path.Combine(_directory, "slide.jpg");
            File.WriteAllBytes(input, TestJpeg.Encode(24, 16, 3));
            string output = Path.Combine(_directory, "out", "slide");
            var events = new ConverterEvents();
            using var converter = ConverterSetup.Create(events, input, SlideFormat.JPG, output, SlideFormat.DICOM);

            Assert.True(converter.Start());

            Assert.Equal(new[] { "started", "successful" }, events.Flow);
            Assert.Equal(new[] { (0L, 0L) }, events.Results);
            Assert.Equal(100, events.Progress.Last());
            Assert.Empty(converter.ConversionIssueMessages);
            string seriesUID = converter.DicomLastSlideUID!;
            string studyUID = converter.DicomLastStudyInstanceUID!;
            Assert.Contains($"DICOM slide series UID: {seriesUID}", events.LocalizedMessages);
            Assert.Contains($"DICOM study instance UID: {studyUID}", events.LocalizedMessages);

            string[] files = Directory.GetFiles(output);
            Assert.NotEmpty(files);
            foreach (string file in files)
            {
                var (exitCode, dump) = DcmDump.Run(file, "+E");
                Assert.True(exitCode == 0, dump);
                Assert.Equal(seriesUID, Tag(dump, "0020,000e"));
                Assert.Equal(studyUID, Tag(dump, "0020,000d"));
            }
            string volume = Assert.Single(files, f => DcmDump.Run(f).Output.Contains("ORIGINAL\\PRIMARY\\VOLUME"));
            string volumeDump = DcmDump.Run(volume).Output;
            Assert.Matches(@"\(0048,0006\) UL 24 ", volumeDump);
            Assert.Matches(@"\(0048,0007\) UL 16 ", volumeDump);
            Assert.Equal("1.2.840.10008.1.2.4.50", Tag(DcmDump.Run(volume, "-Un").Output, "0002,0010"));
            Assert.Equal("YBR_FULL", Tag(volumeDump, "0028,0004"));
            Assert.Matches(@"\(0028,0030\) DS \[0.00025\\0.00025\]", volumeDump);
        }

        [Theory]
        [InlineData("slide.png", SlideFormat.PNG, SlideFormat.DICOM, SHAREDRESOURCES.E_CNV_ERROR_INVALID_SLIDE_FORMAT)]
        [InlineData("slide.jpg", SlideFormat.JPG, SlideFormat.TIFF, SHAREDRESOURCES.E_CNV_ERROR_INVALID_SLIDE_FORMAT)]
        [InlineData("missing.jpg", SlideFormat.JPG, SlideFormat.DICOM, SHAREDRESOURCES.E_CNV_ERROR_CANNOT_OPEN_SLIDE)]
        [InlineData("broken.jpg", SlideFormat.JPG, SlideFormat.DICOM, SHAREDRESOURCES.E_CNV_ERROR_CANNOT_OPEN_SLIDE)]
        public void AConversionTheEngineCannotDoEndsInAnErrorResult(string name, SlideFormat inputFormat, SlideFormat outputFormat, SHAREDRESOURCES key)
        {
            string input = Path.Combine(_directory, name);
            if (name != "missing.jpg")
            {
                File.WriteAllBytes(input, name == "broken.jpg" ? new byte[] { 0xFF, 0xD8, 0x00, 0x00, 0x00 } : TestJpeg.Encode(24, 16, 3));
            }
            var events = new ConverterEvents();
            using var converter = ConverterSetup.Create(events, input, inputFormat, Path.Combine(_directory, "out"), outputFormat);

            Assert.False(converter.Start());

            Assert.Equal(new[] { "started", "stopped" }, events.Flow);
            var (severity, hResult) = Assert.Single(events.Results);
            Assert.Equal(2, severity);
            Assert.True(hResult < 0);
            Assert.Equal(new[] { (ConverterSetup.CreateLocalizer().GetString(key).Value, hResult) }, events.ResultMessages);
            // The Converter finds the message of the error by the result code among the issues.
            var issue = Assert.Single(converter.ConversionIssueMessages);
            Assert.Equal((hResult, key.ToString()), (issue.Item1, issue.Item2));
            Assert.Null(converter.DicomLastSlideUID);
            Assert.False(Directory.Exists(Path.Combine(_directory, "out")));
        }
    }
}
