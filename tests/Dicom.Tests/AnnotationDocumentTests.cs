using System.Text;
using _fenlaVik;
using _fenlaVik.Interfaces;
using Tests.Shared;

namespace Dicom.Tests
{
    public sealed class AnnotationDocumentTests : IClassFixture<SlideFolder>, IDisposable
    {
        private readonly SlideFolder _written;
        private readonly string _folder = Directory.CreateTempSubdirectory("AnnotationDocumentTests").FullName;

        public AnnotationDocumentTests(SlideFolder Written)
        {
            _written = Written;
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        /// <summary>Annotations in the universal annotation description, on the native zoom level at 1 µm a pixel.</summary>
        private static byte[] Description(int ZoomLevel, string Annotations)
        {
            return Encoding.UTF8.GetBytes($"<slide><source zoom_level=\"{ZoomLevel}\"/>" +
                "<destination micrometer_per_pixel_x=\"1\" micrometer_per_pixel_y=\"1\">" +
                $"<annotations>{Annotations}</annotations></destination></slide>");
        }

        private AnnotationDocument NewDocument()
        {
            return new AnnotationDocument(new DirectorySource(_written.Path).GetSlideMetadata(out _));
        }

        [Fact]
        public void WritesTheAnnotationsOfASlideAsAStructuredReport()
        {
            AnnotationDocument document = NewDocument();
            Assert.True(document.CreateAnnotations(Description(0,
                "<annotation name=\"Flag\" type=\"flag\" guid=\"guid-flag\" color_bgr=\"0000FF\" direction=\"2\"><p x=\"10\" y=\"20\"/></annotation>" +
                "<annotation name=\"Ruler\" type=\"measurement\" guid=\"guid-ruler\" color_bgr=\"00FF00\"><p x=\"0\" y=\"0\"/><p x=\"30\" y=\"40\"/></annotation>" +
                "<annotation name=\"Area\" type=\"polygon\" guid=\"guid-area\" color_bgr=\"FF0000\">" +
                "<p x=\"0\" y=\"0\"/><p x=\"10\" y=\"0\"/><p x=\"10\" y=\"10\"/><p x=\"0\" y=\"10\"/><p x=\"0\" y=\"0\"/></annotation>")));

            Assert.True(document.Write(new FileTarget(false, false, _folder) { BaseFileName = "Report" }));

            string file = Assert.Single(Directory.GetFiles(_folder));
            var (exitCode, dump) = DcmDump.Run(file, "+E");
            Assert.True(exitCode == 0, dump);
            IDcmDataSet report = __WrapperFactory.Instance.NewDcmDataSet(file);
            Assert.Equal(ExtensibleSR.c_ExtensibleSRSOPClassUID, report.Get<string>(Keyword.SOPClassUID));
            Assert.Equal("SR", report.Get<string>(Keyword.Modality));
            Assert.Equal(_written.Slide.StudyInstanceUID, report.Get<string>(Keyword.StudyInstanceUID));
            // the slide's zoom level, its annotations by their identifiers, the ruler's length (50 µm) and the square's area (100 µm²) and perimeter (40 µm)
            Assert.Contains(_written.Slide.ZoomInstanceUIDs[0], dump);
            Assert.All(new[] { "[guid-flag]", "[guid-ruler]", "[guid-area]", "[Ruler]", "DS [50]", "DS [100]", "DS [40]" }, Text => Assert.Contains(Text, dump));
        }

        [Fact]
        public void ATissueMicroarrayCoreCircleIsWrittenWithItsOuterAndInnerRadiusNotItsDiameter()
        {
            AnnotationDocument document = NewDocument();
            Assert.True(document.CreateAnnotations(Description(0,
                "<annotation name=\"Core\" type=\"circle\" guid=\"guid-core\" color_bgr=\"FF0000\" x=\"16\" y=\"16\" r=\"4\" r_outer=\"6\"><p x=\"16\" y=\"16\"/></annotation>")));

            Assert.True(document.Write(new FileTarget(false, false, _folder) { BaseFileName = "Report" }));

            var (_, dump) = DcmDump.Run(Assert.Single(Directory.GetFiles(_folder)));
            // the centre and the point on the outer (6 px) and on the inner circle (4 px)
            Assert.All(new[] { @"16\16\22\16", @"16\16\20\16", "DS [12]", "DS [8]" }, Text => Assert.Contains(Text, dump));
        }

        [Fact]
        public void AnnotationsAreTakenOnlyOnTheNativeZoomLevelAndOnlyIfThereAreAny()
        {
            Assert.Throws<InvalidOperationException>(() => NewDocument().CreateAnnotations(Description(1, "<annotation type=\"flag\"><p x=\"1\" y=\"1\"/></annotation>")));
            Assert.False(NewDocument().CreateAnnotations(Encoding.UTF8.GetBytes(
                "<slide><source zoom_level=\"0\"/><destination micrometer_per_pixel_x=\"1\" micrometer_per_pixel_y=\"1\"><annotations/></destination></slide>")));
        }
    }
}
