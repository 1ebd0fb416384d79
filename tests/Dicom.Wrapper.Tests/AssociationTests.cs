using _fenlaVik;
using _fenlaVik.AbstarctionFW.Interfaces;
using _fenlaVik.Interfaces;
using _fenlaVik.VRs;
using System.Net;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Text.Json;
using Tests.Shared;

namespace Dicom.Wrapper.Tests
{
    public class AssociationTests : IClassFixture<OrthancServer>, IDisposable
    {
        private const string Verification = "1.2.840.10008.1.1";

        private readonly OrthancServer m_Orthanc;

        private readonly string m_Folder = Directory.CreateTempSubdirectory("dcm-").FullName;

        public AssociationTests(OrthancServer orthanc)
        {
            m_Orthanc = orthanc;
        }

        public void Dispose() => Directory.Delete(m_Folder, true);

        private IDcmAssociation Open(int port)
        {
            IDcmAssociation association = TestInstance.Factory.NewDcmAssociation();
            association.AddPresentationContext(Verification, TypeHelper.ExplicitVRLittleEndian);
            association.OpenAssociation(m_Orthanc.Host, port, "TESTSCU", OrthancServer.AETitle);
            return association;
        }

        [Fact]
        public void EchoIsAnswered()
        {
            IDcmAssociation association = Open(m_Orthanc.DicomPort);
            Assert.True(association.C_Echo());
            association.Close();
            association.Dispose();
        }

        [Fact]
        public void EchoToAPortWhereNothingListensThrows()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            var error = Assert.Throws<SocketException>(() => Open(port).C_Echo());
            Assert.Equal(SocketError.ConnectionRefused, error.SocketErrorCode);
        }

        [Fact]
        public void FilesAndDataSetsAreStoredAndTheSentFilesDeleted()
        {
            var file = new TestInstance();
            string path = Path.Combine(m_Folder, "file.tmp");
            file.DataSet.Write(path, TypeHelper.JPEGBaseline, false, false, true);
            var streamed = new TestInstance();
            long progress = 0;

            IDcmAssociation association = Open(m_Orthanc.DicomPort);
            association.ProgressCallback += (client, fullSize, cumulativeSent, lastSent) => { progress = cumulativeSent; return true; };
            association.SendInstances(new List<IDcmFileNameWithAbstractSyntax> { new FileToSend(path) }, TempFileDelete.FilesOnly, false);
            association.PreferredTS = TypeHelper.JPEGBaseline;
            association.SendInstances(streamed.DataSet);
            association.Close();
            association.Dispose();

            Assert.False(File.Exists(path));
            Assert.Equal(new[] { file.InstanceUID, streamed.InstanceUID }, association.SuccessFullySentSOPInstanceUIDs);
            Assert.True(progress > 0);
            foreach (var instance in new[] { file, streamed })
            {
                string id = m_Orthanc.FindInstance(instance.InstanceUID);
                JsonElement tags = m_Orthanc.Get($"instances/{id}/tags?simplify");
                Assert.Equal("3", tags.GetProperty("NumberOfFrames").GetString());
                string creator = m_Orthanc.Http.GetStringAsync($"instances/{id}/content/0009-0010").GetAwaiter().GetResult();
                Assert.Equal(TestInstance.Creator, creator.TrimEnd(' ', '\0'));
                byte[] frame = m_Orthanc.Http.GetByteArrayAsync($"instances/{id}/frames/1/raw").GetAwaiter().GetResult();
                Assert.Equal(TestInstance.Stored(1), frame);
            }
        }

        [Fact]
        public void AnInstanceOfAnUnknownSOPClassIsRefused()
        {
            IDcmAssociation association = Open(m_Orthanc.DicomPort);

            var error = Assert.Throws<DicomWrapperException>(() => association.SendInstances(new TestInstance("1.2.3.4.5").DataSet));
            Assert.Equal(DicomWrapperException.E_CNV_ERROR_DCM_ABSTRACT_NUMBER, error.HResult);
            Assert.Empty(association.SuccessFullySentSOPInstanceUIDs);
        }

        [Fact]
        public void StowResponseListsTheStoredInstance()
        {
            var instance = new TestInstance();
            string path = Path.Combine(m_Folder, "stow.dcm");
            instance.DataSet.Write(path, TypeHelper.JPEGBaseline, false, false, true);
            var content = new MultipartContent("related");
            content.Headers.ContentType.Parameters.Add(new NameValueHeaderValue("type", "\"application/dicom\""));
            var part = new ByteArrayContent(File.ReadAllBytes(path));
            part.Headers.ContentType = new MediaTypeHeaderValue("application/dicom");
            content.Add(part);
            var request = new HttpRequestMessage(HttpMethod.Post, "dicom-web/studies") { Content = content };
            request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/dicom+json"));
            string json = m_Orthanc.Http.Send(request).Content.ReadAsStringAsync().GetAwaiter().GetResult();

            IDcmUtilities utilities = TestInstance.Factory.Utilities;
            Assert.Equal(new[] { instance.InstanceUID }, utilities.GetSuccessfullyUploadedInstanceUIDListFromJson(json));
            Assert.Contains(instance.InstanceUID, utilities.GetRetriveURLListFromJson(json).Single());
            Assert.Null(utilities.GetFailUploadedInstanceUIDListFromJson(json));
        }

        private class FileToSend : IDcmFileNameWithAbstractSyntax
        {
            public FileToSend(string fileName)
            {
                FileName = fileName;
                AbstractSyntax = TestInstance.WholeSlideMicroscopyImageStorage;
            }

            public string FileName { get; set; }

            public string AbstractSyntax { get; set; }
        }
    }
}
