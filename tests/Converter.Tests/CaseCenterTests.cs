using ClCHand.wrapper;
using ConverterService;

namespace Converter.Tests
{
    // The CaseCenter server is the ClCHand stand-in's local folder server; the server name points at this machine.
    public class CaseCenterTests
    {
        private const string Server = "127.0.0.1";

        private static string SessionOf(SeClientConnectionHandler client)
        {
            ClCHandlerConnectionType type = default;
            string server = null, session = null, user = null;
            bool secure = false;
            client.GetConnectionParams(ref type, ref server, ref secure, ref session, ref user);
            return session;
        }

        [Fact]
        public void ThePoolKeepsOneConnectionPerServerAndUserAndAttachesToSavedSessions()
        {
            var pool = new ConnectionPool();
            SeClientConnectionHandler client = pool.ConnectServer(Server, "pathologist", "secret", false, 0, out _, out _, out var result);
            Assert.Equal(ConnectionPool.ConnectionResult.Ok, result);
            Assert.Same(client, pool.ConnectServer(Server, "pathologist", "secret", false, 0, out _, out string session, out _));
            Assert.Equal(SessionOf(client), session);
            Assert.Same(client, pool.GetConnection(Server, "pathologist", false, 0));

            // a job of the saved queue comes back with the session it had
            SeClientConnectionHandler attached = new ConnectionPool().AttachSession(session, Server, false, 0);
            Assert.Equal("pathologist", attached.GetCurrentUser());

            // when the session ends, the pool hands out a new connection
            attached.DisconnectFromServer();
            SeClientConnectionHandler again = pool.ConnectServer(Server, "pathologist", "secret", false, 0, out _, out _, out result);
            Assert.NotSame(client, again);
            Assert.Equal((ConnectionPool.ConnectionResult.Ok, "pathologist"), (result, again.GetCurrentUser()));
            Assert.Null(new ConnectionPool().AttachSession(session, Server, false, 0));
        }

        [Fact]
        public void ABrandNewConnectionFromThePoolHandsOutItsSession()
        {
            SeClientConnectionHandler client = new ConnectionPool().ConnectServer(Server, "pathologist", "secret", false, 0, out _, out string session, out _);
            Assert.Equal(SessionOf(client), session);
        }

        [Fact]
        public void ASlideOnTheServerGetsItsNameMetadataAndPath()
        {
            SeClientConnectionHandler client = ConnectionPoolSingleton.Instance.ConnectServer(Server, "pathologist", "secret", false, 0, out _, out _, out _);
            string folder = ((ISeClientConnectionHandler8)client).CreateFolder2("ROOTFOLDERGUID", "Cases", "", "", "", 1, "all cases");
            var layers = new object[2, 2]
            {
                { (int)ConstLayerParams.LAYERPARAM_DESCRIPTION, (int)ConstLayerParams.LAYERPARAM_SMBARCODE },
                { "biopsy", "B-1" }
            };
            client.CreateSlide(folder, "Slide 1", 41, "", "biopsy", 0, 0, layers, null, 0, out string id);

            var slide = new SlideData { id = id, servername = Server, sessionid = SessionOf(client) };
            Assert.Equal(0, ServerSlideHandling.GetSlideAndFolderParams(client, slide));

            string root = Path.GetFileName(Environment.GetEnvironmentVariable("CASECENTER_ROOT"));
            Assert.Equal(("Slide 1", "pathologist", "biopsy", "B-1", "http://" + Server + "/" + root + "/Cases/Slide 1"),
                (slide.name, slide.username, slide.ccdata.description, slide.ccdata.barcode, slide.path));
        }

        [Fact]
        public void TheOutputFolderIsReadAfterReconnectingWhenTheSessionExpired()
        {
            var connection = new ServerConnection { server = Server, username = "pathologist", password = "secret", utilization = 0 };
            connection.client = ConnectionPoolSingleton.Instance.ConnectServer(Server, connection.username, connection.password, false, 0, out _, out _, out _);
            string folder = ((ISeClientConnectionHandler8)connection.client).CreateFolder2("ROOTFOLDERGUID", "Output", "", "", "", 1, "");
            SeClientConnectionHandler expired = connection.client;
            expired.DisconnectFromServer();

            FolderData output = ServerSlideHandling.GetDefaultFolder(connection, folder);

            Assert.Equal(("Output", folder), (output.name, output.id));
            Assert.NotSame(expired, connection.client);
            Assert.Equal("pathologist", connection.client.GetCurrentUser());
        }
    }
}
