using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using _fenlaVik;
using Dicom.TestShared;
using FellowOakDicomAPIWrapper;
using Tests.Shared;

namespace Dicom.Targets.Tests
{
    public sealed class TargetTests : IClassFixture<OrthancServer>
    {
        private const string CallingAET = "TESTSCU";

        /// <summary>Each STOW-RS transfer has an ID of its own: a new ID clears what the target kept of the one before.</summary>
        private static int s_WriteID = 100;

        private readonly OrthancServer m_Orthanc;

        public TargetTests(OrthancServer orthanc)
        {
            m_Orthanc = orthanc;
            __WrapperFactory.Instance = new FellowOakDcmFactory();
        }

        private static int PortWhereNothingListens()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private DicomNodeTarget Node(int Port, bool OmitBOT = false) =>
            new DicomNodeTarget(m_Orthanc.Host, Port, CallingAET, OrthancServer.AETitle, 2, false, OmitBOT, false, null);

        private DicomHttpTarget Http(string Url) => new DicomHttpTarget(++s_WriteID, Url, "user", "password");

        /// <summary>The instances Orthanc holds of a series: SOP Instance UID - simplified tags.</summary>
        private Dictionary<string, JsonElement> StoredInstances(string SeriesID) =>
            m_Orthanc.Get($"series/{SeriesID}").GetProperty("Instances").EnumerateArray()
                .Select(id => m_Orthanc.Get($"instances/{id.GetString()}/simplified-tags"))
                .ToDictionary(tags => tags.GetProperty("SOPInstanceUID").GetString());

        [Fact]
        public void EchoIsAnswered()
        {
            Assert.True(Node(m_Orthanc.DicomPort).C_Echo());
        }

        [Theory]
        [InlineData("C-STORE")]
        [InlineData("STOW-RS")]
        public void ASlideIsSent(string protocol)
        {
            ITarget target = protocol == "C-STORE" ? Node(m_Orthanc.DicomPort) : Http($"http://{m_Orthanc.Host}:{m_Orthanc.HttpPort}/dicom-web");

            WsiTestSlide slide = WsiTestSlide.Write(target);

            var found = Assert.Single(m_Orthanc.Post("tools/lookup", slide.SeriesInstanceUID).EnumerateArray());
            Assert.Equal("Series", found.GetProperty("Type").GetString());
            var stored = StoredInstances(found.GetProperty("ID").GetString());
            Assert.Equal(stored.Keys.Order(), target.GetSuccessfullySentSOPInstanceUIDs().Order());
            Assert.Superset(new HashSet<string>(slide.ZoomInstanceUIDs.Append(slide.LabelInstanceUID).Append(slide.OverviewInstanceUID)), stored.Keys.ToHashSet());
            Assert.Equal(slide.ZoomInstanceUIDs.Length + 4, stored.Count); // and the localizer and the thumbnail with the region maps
        }

        [Theory]
        [InlineData("C-STORE")]
        [InlineData("STOW-RS")]
        public void AnEnhancedCTSeriesIsSent(string protocol)
        {
            ITarget target = protocol == "C-STORE" ? Node(m_Orthanc.DicomPort, true) : Http($"http://{m_Orthanc.Host}:{m_Orthanc.HttpPort}/dicom-web");

            CTSeriesTests.WriteVolume(target, Parameters: CTSeriesTests.Configuration(5, $"<PatientID>{protocol}</PatientID>"));

            var series = Assert.Single(m_Orthanc.Post("tools/find", $"{{\"Level\":\"Series\",\"Query\":{{\"Modality\":\"CT\",\"PatientID\":\"{protocol}\"}}}}").EnumerateArray());
            var stored = StoredInstances(series.GetString()).Values.OrderBy(tags => tags.GetProperty("InConcatenationNumber").GetString()).ToList();
            Assert.Equal(new[] { "2", "2", "1" }, stored.Select(tags => tags.GetProperty("NumberOfFrames").GetString()));
            Assert.Single(stored.Select(tags => tags.GetProperty("ConcatenationUID").GetString()).Distinct());
        }

        [Theory]
        [InlineData("C-ECHO")]
        [InlineData("C-STORE")]
        [InlineData("STOW-RS")]
        public void SendingWhereNothingListensFails(string protocol)
        {
            int port = PortWhereNothingListens();
            ITarget target = protocol == "STOW-RS" ? Http($"http://{m_Orthanc.Host}:{port}/dicom-web") : Node(port);

            Exception error = Record.Exception(() =>
            {
                if (protocol == "C-ECHO")
                {
                    ((DicomNodeTarget)target).C_Echo();
                }
                else
                {
                    WsiTestSlide.Write(target);
                }
            });

            var refused = Assert.IsType<SocketException>(error as SocketException ?? error?.InnerException);
            Assert.Equal(SocketError.ConnectionRefused, refused.SocketErrorCode);
            if (protocol != "C-ECHO")
            {
                Assert.Empty(target.GetSuccessfullySentSOPInstanceUIDs());
            }
        }

        [Fact]
        public void AStowRSAnsweredWithAnHttpErrorFails()
        {
            DicomHttpTarget target = Http($"http://{m_Orthanc.Host}:{m_Orthanc.HttpPort}/no-dicom-web");

            var error = Assert.Throws<StowRSException>(() => WsiTestSlide.Write(target));

            Assert.Equal("404 Not Found", error.Message);
            Assert.Equal(StowRSException.E_CNV_ERROR_DCM_STOW_HTTP_RESPONSE_CODE, error.HResult);
            Assert.Empty(target.GetSuccessfullySentSOPInstanceUIDs());
        }
    }
}
