/*
 * Resolves which servers, and which default server, a client uses for a given server system. It
 * uses the per-system entry in MultipleServerSystemConfigs when one applies. It falls back to the
 * client-wide default when multiple servers are off or no entry applies.
 */
using System.Collections.Generic;
using System.Linq;
using RaldeRen.ProjectFileModel;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime
{
    public static class MultiServerExtensions
    {
        /// <summary>
        /// Entries are matched against the enum's ToString name; SingleOrDefault returns null when
        /// none matches and throws if two entries share that name.
        /// </summary>
        internal static MultipleServerSystemConfig GetMultipleServerSystemConfig(this ClientConfig clientConfig, RemRaldeRenServers system)
        {
            var systemName = system.ToString();
            if (!clientConfig.MultipleServerEnabled || clientConfig.MultipleServerSystemConfigs == null)
            {
                return null;
            }

            return clientConfig.MultipleServerSystemConfigs.SingleOrDefault(svrcfg => svrcfg.SystemName == systemName);
        }

        /// <summary>
        /// Fallback order is the per-system default, then the client default through
        /// GetDefaultServerName, which turns a null name into an empty string.
        /// </summary>
        public static string GetDefaultSystemServerName(this ClientConfig clientConfig, RemRaldeRenServers system)
        {
            if (!clientConfig.MultipleServerEnabled)
            {
                return clientConfig.DefaultServerName;
            }

            var cfg = clientConfig.GetMultipleServerSystemConfig(system);

            if (cfg == null || string.IsNullOrWhiteSpace(cfg.DefaultServerName))
            {
                return clientConfig.GetDefaultServerName();
            }
            else
            {
                return cfg.DefaultServerName;
            }
        }

        /// <summary>
        /// Never returns null: a null config, or a null or empty name, yields an empty string.
        /// </summary>
        public static string GetDefaultServerName(this ClientConfig clientConfig)
        {
            if (clientConfig == null)
            {
                return string.Empty;
            }
            return !string.IsNullOrEmpty(clientConfig.DefaultServerName) ? clientConfig.DefaultServerName : string.Empty;
        }

        /// <summary>
        /// Example: configured names A, B and C with enabled names B, C and D give B and C, in
        /// configured order. With no configured names, all enabled names are returned.
        /// </summary>
        public static string[] GetServerNames(this ClientConfig clientConfig, RemRaldeRenServers system, IList<string> enabledServerNames)
        {
            if (!clientConfig.MultipleServerEnabled)
            {
                return new[] { clientConfig.DefaultServerName };
            }

            var cfg = clientConfig.GetMultipleServerSystemConfig(system);

            if (cfg == null || cfg.ServerNames == null || cfg.ServerNames.Count == 0)
            {
                return enabledServerNames.ToArray();
            }

            return cfg.ServerNames.Where(name => enabledServerNames.Contains(name)).ToArray();
        }

        /// <summary>
        /// A null sequence yields an empty array.
        /// </summary>
        public static string[] GetNames(this IEnumerable<ServerProjectConfig> serverProjectConfigs)
        {
            return serverProjectConfigs?.Select(spc => spc.Name).ToArray() ?? new string[0];
        }
    }
}
