using System;
using System.Linq;

namespace RaldeRen.Runtime.System.Helper
{
    /// <summary>
    /// Builds and splits names that carry a server part ("Server:Name"), as the language manager's
    /// SplitLocalizableText reads them.
    /// </summary>
    public static class ServerTools
    {
        public const char ServerSeparator = ':';

        /// <summary>
        /// Puts the server part in front of a text key, after its leading '@' and '$' markers.
        /// </summary>
        public static string BuildTextKey(string serverName, string textKey)
        {
            if (string.IsNullOrEmpty(serverName) || textKey == null)
                return textKey;

            var markers = new string(textKey.TakeWhile(c => c == '@' || c == '$').ToArray());
            return markers + serverName + ServerSeparator + textKey.Substring(markers.Length);
        }

        /// <summary>
        /// Splits a text key into its server part and the key without it.
        /// </summary>
        public static (string serverName, string textKey) SplitTextKey(string textKey)
        {
            if (string.IsNullOrEmpty(textKey))
                return (string.Empty, textKey);

            var markers = new string(textKey.TakeWhile(c => c == '@' || c == '$').ToArray());
            var rest = textKey.Substring(markers.Length);
            var index = rest.IndexOf(ServerSeparator);
            return index < 0 ? (string.Empty, textKey) : (rest.Substring(0, index), markers + rest.Substring(index + 1));
        }

        /// <summary>
        /// "Server:Local.Sub"; empty parts are left out.
        /// </summary>
        public static string BuildAddress(string serverName, string localName, string subName = "")
        {
            var address = string.IsNullOrEmpty(serverName) ? localName ?? string.Empty : serverName + ServerSeparator + localName;
            return string.IsNullOrEmpty(subName) ? address : address + "." + subName;
        }

        public static bool HasServerPart(string name)
        {
            return !string.IsNullOrEmpty(name) && name.IndexOf(ServerSeparator) > 0;
        }

        public static string SplitLocalPart(string name)
        {
            if (string.IsNullOrEmpty(name))
                return name;

            var index = name.IndexOf(ServerSeparator);
            return index < 0 ? name : name.Substring(index + 1);
        }
    }
}
