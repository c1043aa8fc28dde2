/*
 * Checks port availability, hosts from a configuration, and removes or looks up hosts by
 * directory, port or owner. A WebHostChanged event reports changes.
 */
using System;

namespace RaldeRen.WebHosting
{
    public interface IWebHostService
    {
        bool IsPortAvailable(int port);

        bool Host(WebHostConfig config);
        void UnhostByDirectory(string directory);
        void UnhostByPort(int port);
        void UnhostByOwner(string owner);

        WebHostInfo[] GetHostingInfosByDirectory(string directory);
        /// <summary>
        /// Takes an unsigned port, unlike IsPortAvailable and UnhostByPort, which take int.
        /// </summary>
        WebHostInfo GetHostingInfoByPort(uint port);
        WebHostInfo[] GetHostingInfosByOwner(string owner);
        WebHostInfo[] GetHostingInfos();

        event EventHandler<WebHostChangedEventArgs> WebHostChanged;
    }
}
