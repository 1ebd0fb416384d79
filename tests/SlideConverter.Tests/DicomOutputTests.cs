using System.Globalization;
using System.Net;
using System.Net.Sockets;
using SlideConverterManagedInterface;
using Tests.Shared;

namespace SlideConverter.Tests
{
    public sealed class DicomOutputTests : IClassFixture<OrthancServer>, IDisposable
    {
        private const string CallingAET = "SLIDECONVERTER";

        private readonly OrthancServer _orthanc;
        private readonly string _directory = Directory.CreateTempSubdirectory("DicomOutputTests").FullName;

        public DicomOutputTests(OrthancServer orthanc)
        {
            _orthanc = orthanc;
            CultureInfo.CurrentUICulture = new CultureInfo("en-US");
        }

        public void Dispose()
        {
            Directory.Delete(_directory, true);
        }

        private static int PortWhereNothingListens()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Theory]
        [InlineData("C-STORE")]
        [InlineData("STOW-RS")]
        public void SendsTheDicomWsiToTheServer(string protocol)
        {
            string input = Path.Combine(_directory, "slide.jpg");
            File.WriteAllBytes(input, TestJpeg.Encode(24, 16, 3));
            var events = new ConverterEvents();
            using var converter = protocol == "C-STORE"
                ? ConverterSetup.Create(events, input, SlideFormat.JPG, _orthanc.Host, SlideFormat.DICOM, _orthanc.DicomPort, CallingAET, OrthancServer.AETitle)
                : ConverterSetup.Create(events, input, SlideFormat.JPG, $"http://{_orthanc.Host}:{_orthanc.HttpPort}/dicom-web", SlideFormat.DICOM, 0, "user", "password");

            Assert.True(converter.Start(), string.Join(Environment.NewLine, events.Messages));

            Assert.Equal(new[] { (0L, 0L) }, events.Results);
            var found = Assert.Single(_orthanc.Post("tools/lookup", converter.DicomLastSlideUID!).EnumerateArray());
            Assert.Equal("Series", found.GetProperty("Type").GetString());
            var series = _orthanc.Get($"series/{found.GetProperty("ID").GetString()}");
            Assert.Equal(2, series.GetProperty("Instances").GetArrayLength());
            var study = _orthanc.Get($"studies/{series.GetProperty("ParentStudy").GetString()}");
            Assert.Equal(converter.DicomLastStudyInstanceUID, study.GetProperty("MainDicomTags").GetProperty("StudyInstanceUID").GetString());
        }

        [Theory]
        [InlineData("C-STORE")]
        [InlineData("STOW-RS")]
        public void SendingWhereNothingListensEndsInAConnectionRefusedError(string protocol)
        {
            string input = Path.Combine(_directory, "slide.jpg");
            File.WriteAllBytes(input, TestJpeg.Encode(24, 16, 3));
            int port = PortWhereNothingListens();
            var events = new ConverterEvents();
            using var converter = protocol == "C-STORE"
                ? ConverterSetup.Create(events, input, SlideFormat.JPG, _orthanc.Host, SlideFormat.DICOM, port, CallingAET, OrthancServer.AETitle)
                : ConverterSetup.Create(events, input, SlideFormat.JPG, $"http://{_orthanc.Host}:{port}/dicom-web", SlideFormat.DICOM, 0, "user", "password");

            Assert.False(converter.Start());

            Assert.Equal(new[] { "started", "stopped" }, events.Flow);
            var (severity, hResult) = Assert.Single(events.Results);
            Assert.Equal(2, severity);
            Assert.Equal(new[] { ("The connection was refused.", hResult) }, events.ResultMessages);
            Assert.Equal("E_CNV_ERROR_CONNECTION_REFUSED", Assert.Single(converter.ConversionIssueMessages).Item2);
            Assert.Null(converter.DicomLastSlideUID);
        }

        [Fact]
        public void DicomCEchoAnswersForTheServerAndFailsWhereNothingListens()
        {
            Assert.True(SlideConverterManaged.SlideConverter.DicomCEcho(_orthanc.Host, CallingAET, OrthancServer.AETitle, _orthanc.DicomPort, 1, out long status, out string error), error);
            Assert.Equal(0, status);

            Assert.False(SlideConverterManaged.SlideConverter.DicomCEcho(_orthanc.Host, CallingAET, OrthancServer.AETitle, PortWhereNothingListens(), 1, out _, out error));
            Assert.NotEmpty(error);
        }
    }
}
