/*
 * Sends one command to the records repository client, built from its default endpoint
 * configuration, and prints the answer. The command is chosen from the first argument, and each
 * case also checks the exact argument count. A wrong command or count prints the usage text and
 * exits with 2.
 */
using System;
using System.IO;
using System.Linq;
using DALNOVAN.TALVATIX.Plugins.SPOfficialFile;

namespace OfficialFile
{
    /// <summary>
    /// Calls the records repository named in App.config with one command and prints its answer.
    /// </summary>
    static class Program
    {
        const string Usage = "usage: OfficialFile info | routings | routing NAME | destination CONTENTTYPE | submit FILE ROUTING [Name=Value ...]";

        static int Main(string[] args)
        {
            var client = new RecordsRepositorySoapClient();
            // With no arguments FirstOrDefault gives null, which matches no case and falls to the
            // usage message.
            switch (args.FirstOrDefault())
            {
                case "info" when args.Length == 1:
                    Console.WriteLine(client.GetServerInfo());
                    return 0;
                case "routings" when args.Length == 1:
                    Console.WriteLine(client.GetRecordRoutingCollection());
                    return 0;
                case "routing" when args.Length == 2:
                    Console.WriteLine(client.GetRecordRouting(args[1]));
                    return 0;
                case "destination" when args.Length == 2:
                    // Only the content type is sent; the property list is empty and the original
                    // save location is an empty string.
                    DocumentRoutingResult result = client.GetFinalRoutingDestinationFolderUrl(new RecordsRepositoryProperty[0], args[1], "");
                    Console.WriteLine(result.ResultType + " " + result.Url + " (" + result.CollisionSetting + ")");
                    return 0;
                case "submit" when args.Length >= 3:
                    // Each pair is split at its first '=' only, so "Title=a=b" gives Name "Title"
                    // and Value "a=b", and "Draft" gives an empty Value.
                    var properties = args.Skip(3).Select(pair => pair.Split(new[] { '=' }, 2))
                        .Select(pair => new RecordsRepositoryProperty { Name = pair[0], Value = pair.Length > 1 ? pair[1] : "" })
                        .ToArray();
                    string source = new Uri(Path.GetFullPath(args[1])).AbsoluteUri;
                    Console.WriteLine(client.SubmitFile(File.ReadAllBytes(args[1]), properties, args[2], source, Environment.UserName));
                    return 0;
                default:
                    Console.Error.WriteLine(Usage);
                    return 2;
            }
        }
    }
}
