using System.Drawing;
using System.Text;
using System.Text.Json;
using _fenlaVik;
using _fenlaVik.VRs;
using Dicom.TestShared;
using FellowOakDicomAPIWrapper;
using Tests.Shared;

namespace Dicom.Targets.Tests
{
    public sealed class AnnotationTests : IClassFixture<OrthancServer>, IDisposable
    {
        private readonly OrthancServer m_Orthanc;
        private readonly string m_Folder = Directory.CreateTempSubdirectory("annotations-").FullName;

        public AnnotationTests(OrthancServer orthanc)
        {
            m_Orthanc = orthanc;
            __WrapperFactory.Instance = new FellowOakDcmFactory();
        }

        public void Dispose() => Directory.Delete(m_Folder, true);

        /// <summary>The scanner's annotation XML (UAD): a flag, a ruler and a TMA core, at the native zoom level.</summary>
        private const string Annotations = @"<annotation_description>
  <source zoom_level=""0""/>
  <destination micrometer_per_pixel_x=""1"" micrometer_per_pixel_y=""1"">
    <annotations>
      <annotation name=""Spot"" color_bgr=""0000FF"" type=""flag"" guid=""spot-1"" description=""look here""><p x=""5"" y=""6""/></annotation>
      <annotation name=""Ruler"" color_bgr=""00FF00"" type=""measurement"" guid=""ruler-1""><p x=""1"" y=""2""/><p x=""20"" y=""2""/></annotation>
      <annotation name=""Core"" color_bgr=""FF0000"" type=""circle"" guid=""core-1"" x=""16"" y=""16"" r=""4"" r_outer=""6""/>
    </annotations>
  </destination>
</annotation_description>";

        /// <summary>Writes a slide of one zoom level of 2 x 2 tiles with its annotations, as the converter engine does.</summary>
        private static DicomWSIWriter WriteSlide(ITarget target, string annotations)
        {
            const int size = 2 * WsiTestSlide.TileSize;
            const double spacing = 0.001;
            var opticalPaths = new OpticalPathsCommonData(8);
            opticalPaths.Add(SNOMEDMicroscopyIlluminatorAndSensorColors.FullSpectrum, new[] { MicroscopyIlluminationMethods.BrightfieldIllumination }, "1");
            var common = new CommonWSIMetadata(Array.Empty<ExplicitDimensions>(), new WholeSlideMicroscopyImageCommonData(size * (float)spacing, size * (float)spacing, 0.001f),
                new EnhancedGeneralEquipmentData("AnnotationTests", EnhancedGeneralEquipmentData.c_Unknown), opticalPaths,
                new SpecimenCommonData(string.Empty, string.Empty), 0, WSITransferSyntaxes.ExplicitVRLittleEndian, string.Empty);
            var imageData = new WholeSlideMicroscopyImageData(0f, 0f, size * (float)spacing, size * (float)spacing, false, false, FocusMethods.AUTO, true, 1, 5);
            var measures = new PixelMeasuresData(spacing, spacing, 0.001);
            var navigation = new LocalizerInitData(common, imageData, measures, size, size, WsiTestSlide.Tile(0, 0, 0), 1, 1, size, size, 1, target, 1);
            var writer = new DicomWSIWriter(common, false, 1, WsiTestSlide.TileSize, WsiTestSlide.TileSize, 8, 3, "YBR_FULL", 0f, "JPEG",
                                            Encoding.UTF8.GetBytes(annotations), true, WSITransferSyntaxes.JPEGBaseline, navigation, false, false)
            {
                ConvertAnnotations = true
            };
            WSIZoomImage zoomImage = writer.CreateZoomImage(imageData, measures, size, size, WsiTestSlide.Tile(0, 0, 0));
            for (int y = 0; y < 2; y++)
            {
                for (int x = 0; x < 2; x++)
                {
                    zoomImage.AddFrameMetadata(new FunctionalGroupsData((float)(x * WsiTestSlide.TileSize * spacing), (float)(y * WsiTestSlide.TileSize * spacing), 0f,
                                                                        x * WsiTestSlide.TileSize + 1, y * WsiTestSlide.TileSize + 1, new[] { 0 }));
                }
            }
            writer.WriteZoomImage(zoomImage, target, (X, Y, Z, OpticalPath, Frame) =>
                new ByteStream(WsiTestSlide.Tile(0, (X - 1) / WsiTestSlide.TileSize, (Y - 1) / WsiTestSlide.TileSize)));
            writer.WaitForLocalizer();
            return writer;
        }

        /// <summary>The annotations: identifier, graphic type, label and (for all but TMA cores) the coordinates.</summary>
        private static string[] Describe(WSIAnnotations Annotations)
        {
            Annotations.GetAnnotations(out _, out var ids, out var types, out _, out var labels, out _, out var coords, out _, out _, out _, out _, out _, out _, out _);
            return ids.Select((id, i) => $"{id} {types[i]} {labels[i]}" + (types[i] == GraphicType.TMA ? "" : " " + string.Join(",", coords[i])))
                      .Order().ToArray();
        }

        [Fact]
        public void AnnotationsWrittenWithTheSlideAreLoadedEditedWrittenAsANewVersionAndSent()
        {
            WriteSlide(WsiTestSlide.Folder(m_Folder), Annotations);

            var source = new DirectorySource(m_Folder);
            var written = Assert.Single(source.GetAnnotationVersions(out string path, out _, out _, out _, out _)).Value;
            WSIAnnotations annotations = WSIAnnotations.LoadTemplate(path, 1, 1, source);
            Assert.Equal(new[] { "core-1 TMA Core", "ruler-1 POLYLINE Ruler 1,2,20,2", "spot-1 POINT Spot 5,6" }, Describe(annotations));

            annotations.RemoveAnnotation("ruler-1");
            string added = annotations.CreateAndAddPointofInterest(10, 11, Color.Yellow, "Added");
            annotations.WriteNewVersion();

            source = new DirectorySource(m_Folder);
            var versions = Assert.Single(source.GetAnnotationVersions(out path, out _, out _, out _, out _)).Value;
            Assert.Equal(new[] { (written.Single().InstanceUID, 1), (annotations.SOPInstanceUID, 2) }, versions.Select(version => (version.InstanceUID, version.InstanceNumber)));
            WSIAnnotations newVersion = WSIAnnotations.LoadTemplate(path, 1, 1, source);
            string[] edited = { $"{added} POINT Added 10,11", "core-1 TMA Core", "spot-1 POINT Spot 5,6" };
            Assert.Equal(edited.Order(), Describe(newVersion));
            Assert.Equal(new[] { written.Single().InstanceUID }, newVersion.GetHistory().Select(version => version.InstanceUID));

            newVersion.SendNewVersion(m_Orthanc.Host, m_Orthanc.DicomPort, "TESTSCU", OrthancServer.AETitle);

            string id = m_Orthanc.FindInstance(newVersion.SOPInstanceUID);
            Assert.NotNull(id);
            JsonElement sent = m_Orthanc.Get($"instances/{id}/simplified-tags");
            Assert.Equal(WSIAnnotations.c_WholeSlideAnnotationsSOPClassUID, sent.GetProperty("SOPClassUID").GetString());
            Assert.Equal(new[] { "Added", "Core", "Spot" },
                         sent.GetProperty("AnnotationGroupSequence").EnumerateArray().Select(group => group.GetProperty("AnnotationGroupLabel").GetString()).Order());
            Assert.Contains(annotations.SOPInstanceUID, sent.GetProperty("ReferencedSeriesSequence").EnumerateArray()
                .SelectMany(series => series.GetProperty("ReferencedInstanceSequence").EnumerateArray()).Select(instance => instance.GetProperty("ReferencedSOPInstanceUID").GetString()));
        }

        [Fact]
        public void TheHistoryOfAThirdVersionIsOrderedByContentTime()
        {
            WriteSlide(WsiTestSlide.Folder(m_Folder), Annotations);
            var source = new DirectorySource(m_Folder);
            string first = Assert.Single(source.GetAnnotationVersions(out string path, out _, out _, out _, out _)).Value.Single().InstanceUID;
            WSIAnnotations second = WSIAnnotations.LoadTemplate(path, 1, 1, source);
            second.WriteNewVersion();
            source = new DirectorySource(m_Folder);
            source.GetAnnotationVersions(out path, out _, out _, out _, out _);
            WSIAnnotations third = WSIAnnotations.LoadTemplate(path, 1, 1, source);
            third.WriteNewVersion();

            source = new DirectorySource(m_Folder);
            source.GetAnnotationVersions(out path, out _, out _, out _, out _);
            WSIAnnotations loaded = WSIAnnotations.LoadTemplate(path, 1, 1, source);
            Assert.Equal(new[] { second.SOPInstanceUID, first }, loaded.GetHistory(IsToBeOrderedByContentTime: true, IsAscendingTime: false).Select(version => version.InstanceUID));
        }

        [Fact]
        public void ASimplePolygonIsWrittenWithTheSlideAndASelfIntersectingOneIsReportedAsIgnored()
        {
            DicomWSIWriter writer = WriteSlide(WsiTestSlide.Folder(m_Folder), Annotations.Replace("</annotations>",
                @"<annotation name=""Square"" color_bgr=""00FFFF"" type=""polygon"" guid=""square-1""><p x=""2"" y=""2""/><p x=""2"" y=""12""/><p x=""12"" y=""12""/><p x=""12"" y=""2""/><p x=""2"" y=""2""/></annotation>
      <annotation name=""Bow-tie"" color_bgr=""FFFF00"" type=""polygon"" guid=""bowtie-1""><p x=""2"" y=""2""/><p x=""12"" y=""12""/><p x=""12"" y=""2""/><p x=""2"" y=""12""/><p x=""2"" y=""2""/></annotation>
    </annotations>"));

            var source = new DirectorySource(m_Folder);
            Assert.Single(source.GetAnnotationVersions(out string path, out _, out _, out _, out _));
            Assert.Equal(new[] { "core-1 TMA Core", "ruler-1 POLYLINE Ruler 1,2,20,2", "spot-1 POINT Spot 5,6", "square-1 POLYGON Square 2,2,2,12,12,12,12,2,2,2" },
                         Describe(WSIAnnotations.LoadTemplate(path, 1, 1, source)));
            Assert.Equal(new[] { "Bow-tie" }, writer.GetIgnoredAnnotations());
        }

        [Fact]
        public void AGroupOfPolylinesAndAPointWithTwoMeasurementsAreWrittenAsANewVersionAndLoaded()
        {
            WriteSlide(WsiTestSlide.Folder(m_Folder), Annotations);

            var source = new DirectorySource(m_Folder);
            source.GetAnnotationVersions(out string path, out _, out _, out _, out _);
            WSIAnnotations annotations = WSIAnnotations.LoadTemplate(path, 1, 1, source);
            annotations.GetAnnotations(out _, out _, out _, out _, out _, out _, out _, out _, out _, out _, out _, out _, out _, out var codes);
            var lines = new AnnotationGroup("Lines", Color.Blue, ID: "lines-1", GroupCodes: codes[0]);
            lines.AddOpenPolygon(new double[] { 1, 1, 5, 1, 5, 5 }, Color.Blue);
            lines.AddOpenPolygon(new double[] { 10, 10, 20, 10 }, Color.Blue);
            annotations.AddAnnotationGroup(lines);
            var micrometer = new CodeSequence("UCUM", "um", "micrometer");
            annotations.AddPointofInterest("measured-1", 7, 8, Color.Yellow, "Measured", Measurements: new[] {
                new Measurement(new CodeSequence("DCM", "111001", "Area"), micrometer, new[] { 40.0 }, false),
                new Measurement(new CodeSequence("DCM", "111002", "Perimeter"), micrometer, new[] { 50.0 }, false) });
            annotations.WriteNewVersion();

            source = new DirectorySource(m_Folder);
            source.GetAnnotationVersions(out path, out _, out _, out _, out _);
            Assert.Equal(new[] { "core-1 TMA Core", "lines-1 POLYLINE Lines 1,1,5,1,5,5", "lines-1 POLYLINE Lines 10,10,20,10", "measured-1 POINT Measured 7,8",
                                 "ruler-1 POLYLINE Ruler 1,2,20,2", "spot-1 POINT Spot 5,6" }, Describe(WSIAnnotations.LoadTemplate(path, 1, 1, source)));
            string output = DcmDump.Run(path).Output;
            Assert.Contains("(0008,0100) SH [111002]", output);
            Assert.Contains("(0066,0125) OF 50", output);
        }

        [Fact]
        public void AnnotationsNotInNativeZoomLevelCoordinatesFailTheSlide()
        {
            var error = Assert.Throws<InvalidOperationException>(() => WriteSlide(WsiTestSlide.Folder(m_Folder), Annotations.Replace("zoom_level=\"0\"", "zoom_level=\"1\"")));

            Assert.Equal("Annotation processing error!\nThe native zoom level coordinates are needed!", error.Message);
            Assert.Empty(Directory.GetFiles(m_Folder));
        }

        [Fact]
        public void AMissingAnnotationFileIsNotLoaded()
        {
            WriteSlide(WsiTestSlide.Folder(m_Folder), Annotations);

            Assert.Throws<FileNotFoundException>(() => WSIAnnotations.LoadTemplate(Path.Combine(m_Folder, "Marks2"), 1, 1, new DirectorySource(m_Folder)));
        }
    }
}
