/*
 * Carries the web server's start-up settings as command-line arguments in both directions.
 * OnAddArgumentsToList writes each set property under its switch name, and
 * OnSetPropertyFromArgument maps a switch name and value back onto the property, so what one side
 * writes the other reads back.
 */
using System;
using System.Collections.Generic;
using RaldeRen.Runtime;
using RaldeRen.RuntimeManagement.RuntimeArgumentsExtensions;

namespace RaldeRen.WebHosting
{
    /// <summary>
    /// Command line of the web server process: the Server Manager writes it when it starts a web
    /// server ("/directory:&lt;dir&gt; /port:&lt;n&gt; /guid:&lt;id&gt; ..."), and the web server reads it back
    /// from its arguments.
    /// </summary>
    public class WebServerProcessParameters : ProcessParameters, IWebHostParameters
    {
        const string DirectoryArgument = "/directory";
        const string PortArgument = "/port";
        const string GuidArgument = "/guid";
        const string DisableCacheArgument = "/disablecache";
        const string CertificateThumbprintArgument = "/certificatethumbprint";

        public WebServerProcessParameters()
        {
        }

        public WebServerProcessParameters(string[] args) : base(args)
        {
        }

        public string Directory { get; set; }

        public int Port { get; set; }

        public string CertificateThumbprint { get; set; }

        public bool DisableCache { get; set; }

        /// <summary>
        /// The id the web server registers with at the Server Manager; empty when it runs alone.
        /// </summary>
        public string Guid { get; set; }

        /// <summary>
        /// An empty, missing or malformed id string yields Guid.Empty instead of throwing, so a
        /// server running alone reads as Guid.Empty.
        /// </summary>
        Guid IWebHostParameters.Guid => System.Guid.TryParse(Guid, out var guid) ? guid : System.Guid.Empty;

        protected override bool OnSetPropertyFromArgument(string argument, string value)
        {
            // Lowercasing lets "/Port" or "/PORT" match the lowercase constants; any other name
            // returns false to tell the caller the argument is not one of these.
            switch (argument.ToLowerInvariant())
            {
                case DirectoryArgument:
                    Directory = value;
                    break;
                case PortArgument:
                    // int.Parse throws on a missing or non-numeric value such as abc.
                    Port = int.Parse(value);
                    break;
                case GuidArgument:
                    Guid = value;
                    break;
                case DisableCacheArgument:
                    // A bare switch with no value turns caching off; otherwise bool.Parse accepts
                    // true or false in any case and throws on other text such as 1.
                    DisableCache = string.IsNullOrEmpty(value) || bool.Parse(value);
                    break;
                case CertificateThumbprintArgument:
                    CertificateThumbprint = value;
                    break;
                default:
                    return false;
            }

            return true;
        }

        protected override void OnAddArgumentsToList(IList<string> arguments)
        {
            // A directory containing a space is wrapped in quotes, e.g. C:\My Site becomes "C:\My
            // Site"; tabs and other whitespace are not checked.
            if (!string.IsNullOrEmpty(Directory))
                arguments.Add(DirectoryArgument.FormatValue(Directory.Contains(" ") ? $"\"{Directory}\"" : Directory));
            // Port is always written, even when it is 0, while the other settings are left out
            // when empty or false.
            arguments.Add(PortArgument.FormatValue(Port));
            if (!string.IsNullOrEmpty(Guid))
                arguments.Add(GuidArgument.FormatValue(Guid));
            if (DisableCache)
                arguments.Add(DisableCacheArgument.FormatValue(true));
            if (!string.IsNullOrEmpty(CertificateThumbprint))
                arguments.Add(CertificateThumbprintArgument.FormatValue(CertificateThumbprint));
        }
    }
}
