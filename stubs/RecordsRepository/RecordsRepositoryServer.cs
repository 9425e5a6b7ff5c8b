// Stand-in for a SharePoint records repository's Official File web service
// (/_vti_bin/officialfile.asmx), which these machines lack: a SOAP 1.1 server on 127.0.0.1 that
// keeps the files submitted to its record routings in folders under a store folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace Stubs.RecordsRepository
{
    public sealed class RecordsRepositoryServer : IDisposable
    {
        const string ServiceNamespace = "http://schemas.microsoft.com/sharepoint/soap/recordsrepository/";
        const string DropOffLibrary = "DropOffLibrary";
        static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        static readonly XNamespace Service = ServiceNamespace;

        readonly HttpListener _listener = new HttpListener();
        readonly string _siteUrl;
        readonly string _store;
        readonly List<string> _routings;

        /// <summary>Starts serving the record routings, each a folder under the store folder.</summary>
        public RecordsRepositoryServer(int port, string store, IEnumerable<string> routings)
        {
            _siteUrl = "http://127.0.0.1:" + port + "/";
            _store = store;
            _routings = routings.ToList();
            foreach (string routing in _routings)
            {
                Directory.CreateDirectory(Path.Combine(store, routing));
            }
            _listener.Prefixes.Add(_siteUrl);
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string Url => _siteUrl + "_vti_bin/officialfile.asmx";

        public void Dispose() => _listener.Close();

        static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: Stubs.RecordsRepository PORT STOREFOLDER [ROUTING ...]");
                return 2;
            }
            var server = new RecordsRepositoryServer(int.Parse(args[0]), args[1], args.Skip(2));
            Console.WriteLine("Records repository stand-in at " + server.Url + ", storing under " + Path.GetFullPath(args[1]));
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception) when (!_listener.IsListening)
                {
                    return;
                }
                Answer(context);
            }
        }

        void Answer(HttpListenerContext context)
        {
            XElement answer;
            try
            {
                if (context.Request.Url.AbsolutePath != "/_vti_bin/officialfile.asmx")
                {
                    context.Response.StatusCode = 404;
                    context.Response.Close();
                    return;
                }
                string action = (context.Request.Headers["SOAPAction"] ?? "").Trim('"');
                string operation = action.StartsWith(ServiceNamespace) ? action.Substring(ServiceNamespace.Length) : action;
                XElement request = XDocument.Load(context.Request.InputStream).Root.Element(Soap + "Body").Elements().First();
                answer = new XElement(Service + (operation + "Response"), new XElement(Service + (operation + "Result"), Operate(operation, request)));
            }
            catch (Exception e)
            {
                context.Response.StatusCode = 500;
                answer = new XElement(Soap + "Fault", new XElement("faultcode", "soap:Server"), new XElement("faultstring", e.Message));
            }
            context.Response.ContentType = "text/xml; charset=utf-8";
            byte[] body = new UTF8Encoding(false).GetBytes(new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap),
                new XElement(Soap + "Body", answer)).ToString(SaveOptions.DisableFormatting));
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        object Operate(string operation, XElement request)
        {
            switch (operation)
            {
                case "SubmitFile":
                    return Submit(request);
                case "GetFinalRoutingDestinationFolderUrl":
                    // The stub matches contentTypeName against routing names only, ignores the
                    // properties and original save location, and always reports
                    // AppendUniqueSuffixes. SharePoint chooses the destination through its content
                    // organizer rules instead.
                    string routing = _routings.FirstOrDefault(known => known == Value(request, "contentTypeName"));
                    return new[]
                    {
                        new XElement(Service + "CollisionSetting", "AppendUniqueSuffixes"),
                        new XElement(Service + "ResultType", routing != null ? "Success" : "SuccessToDropOffLibrary"),
                        new XElement(Service + "Url", FolderUrl(routing ?? DropOffLibrary))
                    };
                case "GetServerInfo":
                    // The stub gives this fixed server type and version 1.0, where SharePoint
                    // reports its own server type and version.
                    return Text(new XElement("ServerInfo", new XElement("ServerType", "Records repository stand-in"), new XElement("ServerVersion", "1.0")));
                case "GetRecordRoutingCollection":
                    return Text(new XElement("RecordRoutingCollection", _routings.Select(known => new XElement("RecordRouting", known))));
                case "GetRecordRouting":
                    string name = Value(request, "recordRouting");
                    return Text(_routings.Contains(name)
                        ? new XElement("RecordRouting", new XElement("Name", name), new XElement("Url", FolderUrl(name)))
                        : NotFound());
                default:
                    throw new NotSupportedException("Unknown SOAPAction: " + operation);
            }
        }

        /// <summary>
        /// Stores the file in the routing's folder under the last segment of its source URL, with a
        /// unique suffix when that name is taken, and its properties beside it as Name=Value lines.
        /// </summary>
        string Submit(XElement request)
        {
            string routing = Value(request, "recordRouting");
            if (!_routings.Contains(routing))
            {
                return Text(NotFound());
            }
            string folder = Path.Combine(_store, routing);
            string fileName = Uri.UnescapeDataString(Value(request, "sourceUrl").Split('/').Last());
            string stem = Path.GetFileNameWithoutExtension(fileName), extension = Path.GetExtension(fileName);
            for (int suffix = 1; File.Exists(Path.Combine(folder, fileName)); suffix++)
            {
                fileName = stem + "_" + suffix + extension;
            }
            File.WriteAllBytes(Path.Combine(folder, fileName), Convert.FromBase64String(Value(request, "fileToSubmit")));
            var properties = (request.Element(Service + "properties")?.Elements() ?? Enumerable.Empty<XElement>())
                .Select(property => Value(property, "Name") + "=" + Value(property, "Value"));
            File.WriteAllLines(Path.Combine(folder, fileName + ".properties"), properties);
            return Text(new XElement("ResultCode", "Success")) + Text(new XElement("ResultUrl", FolderUrl(routing) + "/" + Uri.EscapeDataString(fileName)));
        }

        string FolderUrl(string folder) => _siteUrl + Uri.EscapeDataString(folder);

        static XElement NotFound() => new XElement("ResultCode", "NotFound");

        static string Text(XElement result) => result.ToString(SaveOptions.DisableFormatting);

        static string Value(XElement parent, string name) => (string)parent.Element(Service + name) ?? "";
    }
}
