using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Text;
using DALNOVAN.TALVATIX.Plugins.SPOfficialFile;
using Stubs.RecordsRepository;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Calls the records repository client against the stand-in, started in this process on a free
    /// loopback port with the routings Contracts and Invoices.
    /// </summary>
    public class OfficialFileTests : IDisposable
    {
        /// <summary>
        /// A random name under the temp folder; Dispose deletes it recursively together with
        /// everything the server wrote into it.
        /// </summary>
        readonly string _store = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        readonly RecordsRepositoryServer _server;
        readonly RecordsRepositorySoapClient _client;

        public OfficialFileTests()
        {
            // Binding to port 0 lets the system choose a free loopback port; the listener is
            // stopped straight away so the server can bind that same port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _server = new RecordsRepositoryServer(port, _store, new[] { "Contracts", "Invoices" });
            // The client is pointed at the server's own Url, so tests can derive expected document
            // addresses from it.
            _client = new RecordsRepositorySoapClient(new BasicHttpBinding(), new EndpointAddress(_server.Url));
        }

        public void Dispose()
        {
            // The client is closed before the server is disposed, and the folder is deleted last,
            // once the server is gone.
            _client.Close();
            _server.Dispose();
            Directory.Delete(_store, true);
        }

        [Fact]
        public void SubmitFileStoresTheFileAndItsPropertiesInTheRoutingsFolder()
        {
            byte[] file = Encoding.UTF8.GetBytes("signed contract");
            var properties = new[] { new RecordsRepositoryProperty { Name = "Title", Value = "Lease" } };

            // An unknown routing answers NotFound, and the empty store shows that a refused
            // submission writes nothing.
            Assert.Contains("NotFound", _client.SubmitFile(file, properties, "Nowhere", "http://crm/docs/lease.txt", "ann"));
            Assert.Empty(Directory.GetFiles(_store, "*", SearchOption.AllDirectories));

            string result = _client.SubmitFile(file, properties, "Contracts", "http://crm/docs/lease.txt", "ann");
            Assert.Contains("Success", result);
            // The stored file's address is the service Url with its _vti_bin/officialfile.asmx
            // path replaced by the routing folder and the last segment of the source URL, here
            // Contracts/lease.txt.
            Assert.Contains(_server.Url.Replace("_vti_bin/officialfile.asmx", "Contracts/lease.txt"), result);
            Assert.Equal(file, File.ReadAllBytes(Path.Combine(_store, "Contracts", "lease.txt")));
            // The properties land beside the file in a .properties file, one Name=Value line for
            // each property.
            Assert.Equal(new[] { "Title=Lease" }, File.ReadAllLines(Path.Combine(_store, "Contracts", "lease.txt.properties")));
        }

        [Fact]
        public void GetFinalRoutingDestinationFolderUrlRoutesKnownContentTypesAndDropsOffTheRest()
        {
            // Invoices is one of the configured routings, so it resolves to its own folder with
            // AppendUniqueSuffixes as the collision setting.
            DocumentRoutingResult routed = _client.GetFinalRoutingDestinationFolderUrl(new RecordsRepositoryProperty[0], "Invoices", "");
            Assert.Equal(DocumentRoutingResultType.Success, routed.ResultType);
            Assert.EndsWith("/Invoices", routed.Url);
            Assert.Equal(DocumentRoutingCollisionSetting.AppendUniqueSuffixes, routed.CollisionSetting);

            // Memo names no routing, yet the answer is not NotFound but a success that points at
            // the DropOffLibrary.
            DocumentRoutingResult dropped = _client.GetFinalRoutingDestinationFolderUrl(new RecordsRepositoryProperty[0], "Memo", "");
            Assert.Equal(DocumentRoutingResultType.SuccessToDropOffLibrary, dropped.ResultType);
            Assert.EndsWith("/DropOffLibrary", dropped.Url);
        }

        [Fact]
        public void GetServerInfoAnswersTheServerTypeAndVersion()
        {
            Assert.Contains("<ServerType>Records repository stand-in</ServerType>", _client.GetServerInfo());
        }

        [Fact]
        public void GetRecordRoutingCollectionNamesEveryRouting()
        {
            string routings = _client.GetRecordRoutingCollection();
            Assert.Contains("Contracts", routings);
            Assert.Contains("Invoices", routings);
        }

        [Fact]
        public void GetRecordRoutingAnswersTheNamedRoutingOrNotFound()
        {
            // The lookup by name returns the routing's XML with its Name element, and a name with
            // no routing gives NotFound, as SubmitFile does.
            Assert.Contains("<Name>Contracts</Name>", _client.GetRecordRouting("Contracts"));
            Assert.Contains("NotFound", _client.GetRecordRouting("Nowhere"));
        }
    }
}
