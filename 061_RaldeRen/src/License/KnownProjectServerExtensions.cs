/*
 * Maps version text to a KnownProjectServer value, and maps each value to the string key under
 * which its limits are stored in LicenseFile.RaldeRenCPS. Any version other than 7.3 or 7.4 falls
 * onto the shared V7xx entry.
 */
using System;

namespace RaldeRen.License
{
    public static class KnownProjectServerExtensions
    {
        public static KnownProjectServer FromVersion(this string versionString)
        {
            // Dotted text goes through System.Version. "7.3.1" gives major 7 and minor 3, so it
            // maps to V703, while "8.1" falls through to V7xx. Text such as "7.a" makes the
            // Version constructor throw.
            if (versionString.Contains('.'))
            {
                var version = new Version(versionString);

                if (version.Major == 7)
                {
                    switch (version.Minor)
                    {
                        case 3:
                            return KnownProjectServer.RaldeRenCps_V703;
                        case 4:
                            return KnownProjectServer.RaldeRenCps_V704;
                    }
                }
            }
            else
            {
                // Undotted text is read as one number. "704" maps to V704, while "7" or
                // non-numeric text falls through to V7xx.
                if (int.TryParse(versionString, out var val))
                {
                    switch (val)
                    {
                        case 703:
                            return KnownProjectServer.RaldeRenCps_V703;
                        case 704:
                            return KnownProjectServer.RaldeRenCps_V704;
                    }
                }
            }

            return KnownProjectServer.RaldeRenCps_V7xx;
        }

        /// <summary>
        /// These strings are the RaldeRenCPS dictionary keys in the JSON and segments of value
        /// paths. Changing one stops existing files from matching.
        /// </summary>
        public static string ToKey(this KnownProjectServer knownProjectServer)
        {
            switch (knownProjectServer)
            {
                case KnownProjectServer.RaldeRenCps_V703:
                    return "V7.3";
                case KnownProjectServer.RaldeRenCps_V704:
                    return "V7.4";
                case KnownProjectServer.RaldeRenCps_V7xx:
                    return "V7.x";
                default:
                    throw new ArgumentOutOfRangeException(nameof(knownProjectServer), knownProjectServer, null);
            }
        }
    }
}
