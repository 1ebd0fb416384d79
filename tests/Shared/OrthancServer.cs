// Test fixture shared by the test projects: runs Debian's Orthanc (/usr/sbin/Orthanc) with the DICOMweb plugin on
// free loopback ports, its storage in a temporary folder, answers questions to its REST API, and stops it on Dispose.
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;

namespace Tests.Shared
{
    public sealed class OrthancServer : IDisposable
    {
        public const string AETitle = "ORTHANC";

        private readonly string m_Folder;

        private readonly Process m_Process;

        private readonly StringBuilder m_Log = new StringBuilder();

        public OrthancServer()
        {
            m_Folder = Directory.CreateTempSubdirectory("orthanc-").FullName;
            (DicomPort, HttpPort) = FreePorts();
            string storage = Path.Combine(m_Folder, "storage");
            var config = new Dictionary<string, object>
            {
                ["Name"] = "Tests",
                ["StorageDirectory"] = storage,
                ["IndexDirectory"] = storage,
                ["DicomAet"] = AETitle,
                ["DicomPort"] = DicomPort,
                ["HttpPort"] = HttpPort,
                ["RemoteAccessAllowed"] = false,
                ["AuthenticationEnabled"] = false,
                ["DicomCheckCalledAet"] = false,
                ["DicomAlwaysAllowEcho"] = true,
                ["DicomAlwaysAllowStore"] = true,
                ["SaveJobs"] = false,
                ["Plugins"] = new[] { "/usr/share/orthanc/plugins/libOrthancDicomWeb.so" },
                ["DicomWeb"] = new Dictionary<string, object> { ["Enable"] = true, ["Root"] = "/dicom-web/" }
            };
            string configPath = Path.Combine(m_Folder, "orthanc.json");
            File.WriteAllText(configPath, JsonSerializer.Serialize(config));

            var start = new ProcessStartInfo("/usr/sbin/Orthanc", $"\"{configPath}\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            m_Process = Process.Start(start);
            m_Process.OutputDataReceived += (_, e) => { lock (m_Log) m_Log.AppendLine(e.Data); };
            m_Process.ErrorDataReceived += (_, e) => { lock (m_Log) m_Log.AppendLine(e.Data); };
            m_Process.BeginOutputReadLine();
            m_Process.BeginErrorReadLine();

            Http = new HttpClient { BaseAddress = new Uri($"http://{Host}:{HttpPort}/"), Timeout = TimeSpan.FromSeconds(60) };
            var stopwatch = Stopwatch.StartNew();
            while (!Answers())
            {
                if (m_Process.HasExited || stopwatch.Elapsed > TimeSpan.FromSeconds(60))
                {
                    Dispose();
                    throw new InvalidOperationException("Orthanc did not start:" + Environment.NewLine + Log);
                }
                Thread.Sleep(200);
            }
        }

        public string Host => "127.0.0.1";

        public int DicomPort { get; }

        public int HttpPort { get; }

        /// <summary>A client of the REST API (base address http://127.0.0.1:HttpPort/); DICOMweb is under dicom-web/.</summary>
        public HttpClient Http { get; }

        /// <summary>What Orthanc wrote to its console.</summary>
        public string Log
        {
            get
            {
                lock (m_Log)
                {
                    return m_Log.ToString();
                }
            }
        }

        /// <summary>GETs a REST resource as JSON, e.g. "instances" or "instances/{id}/tags?simplify".</summary>
        public JsonElement Get(string path)
        {
            using JsonDocument document = JsonDocument.Parse(Http.GetStringAsync(path).GetAwaiter().GetResult());
            return document.RootElement.Clone();
        }

        /// <summary>POSTs a body to a REST resource and returns the JSON answered.</summary>
        public JsonElement Post(string path, string body)
        {
            HttpResponseMessage response = Http.PostAsync(path, new StringContent(body)).GetAwaiter().GetResult();
            using JsonDocument document = JsonDocument.Parse(response.EnsureSuccessStatusCode().Content.ReadAsStringAsync().GetAwaiter().GetResult());
            return document.RootElement.Clone();
        }

        /// <summary>Orthanc's ID of a stored instance, by its SOP Instance UID (null if it is not stored).</summary>
        public string FindInstance(string sopInstanceUID)
        {
            return Post("tools/lookup", sopInstanceUID).EnumerateArray()
                .Where(found => found.GetProperty("Type").GetString() == "Instance")
                .Select(found => found.GetProperty("ID").GetString())
                .FirstOrDefault();
        }

        public void Dispose()
        {
            Http?.Dispose();
            if (!m_Process.HasExited)
            {
                m_Process.Kill();
                m_Process.WaitForExit(10000);
            }
            m_Process.Dispose();
            try
            {
                Directory.Delete(m_Folder, true);
            }
            catch (IOException)
            {
            }
        }

        private bool Answers()
        {
            try
            {
                return Http.GetAsync("system").GetAwaiter().GetResult().StatusCode == HttpStatusCode.OK;
            }
            catch (HttpRequestException)
            {
                return false;
            }
        }

        private static (int, int) FreePorts()
        {
            var first = new TcpListener(IPAddress.Loopback, 0);
            var second = new TcpListener(IPAddress.Loopback, 0);
            first.Start();
            second.Start();
            var ports = (((IPEndPoint)first.LocalEndpoint).Port, ((IPEndPoint)second.LocalEndpoint).Port);
            first.Stop();
            second.Stop();
            return ports;
        }
    }
}
