using System;
using System.Security.Principal;
using System.Xml.XPath;
using Microsoft.Win32;

namespace RaldeRen.Tools {
    /// <summary>
    /// Allgemeine Zeichenfolgenkonstanten.
    /// </summary>
    internal static class RaldeRenConstants {

        internal static class RegistryKeys {
            public const string RaldeRen = "Software\\TORREREL GmbH\\RaldeRen";
            /// <summary>
            /// Registry key one level below RaldeRen, used for settings of version 7.0.
            /// </summary>
            public const string RaldeRenAllVersions = "Software\\TORREREL GmbH\\RaldeRen\\7.0";
        }
    }


    /// <summary>
    /// Allgemeine Zeichenfolgenkonstanten.
    /// </summary>
    internal static class RaldeRenVersions {
        public const string MainVersion = "7";
        public const string SubVersion = "0";
        /// <summary>
        /// Built at compile time from both parts, giving "7.0".
        /// </summary>
        public const string Version = MainVersion + "." + SubVersion;
    }
}
