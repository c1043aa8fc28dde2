/*
 * Tracks the remote clients of a project server in a concurrent dictionary keyed by client id, and
 * ties each client to one of five client-count licenses chosen by its access mode. A client is
 * first registered with AddOnce. AttachStartInfoAsync then checks the license against the number
 * of same-mode clients and records the start info, and HasLicense later reads that stored result.
 * RemoveAsync drops the entry and releases the license slot using the count that remains.
 * Enumeration yields only the client information, so callers never see the stored start info.
 */
namespace RaldeRen.Runtime
{
    using System.Collections;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    using RaldeRen.IniFile;
    using RaldeRen.Runtime.Internals.License;
    using RaldeRen.RuntimeManagement;

    /// <summary>
    /// Imitates an <see cref="IEnumerable"/> of <see cref="RemClientInformation"/>.
    /// Contains all remote clients connected to a <see cref="ProjectServer"/>.
    /// </summary>
    internal class ConnectedClientCollection : IEnumerable<RemClientInformation?>
    {
        /// <summary>
        /// The client id is the key, so each client id appears at most once.
        /// </summary>
        private readonly ConcurrentDictionary<System.Guid, ConnectedClientInformation> connectedClients = new ConcurrentDictionary<System.Guid, ConnectedClientInformation>();
        private readonly IRuntimeHost runtimeHost;
        /// <summary>
        /// One license value per access mode; GetClientCountLicense picks among them, and
        /// EnumLicValues exposes them.
        /// </summary>
        private readonly LicenseClientCountValue maxClientsLicValue = new LicenseClientCountValue(LicenseKey.MaxClients);
        private readonly LicenseClientCountValue maxWebClientsLicValue = new LicenseClientCountValue(LicenseKey.MaxWebClients);
        private readonly LicenseClientCountValue maxViewerLicValue = new LicenseClientCountValue(LicenseKey.MaxViewer);
        private readonly LicenseClientCountValue maxWebViewerLicValue = new LicenseClientCountValue(LicenseKey.MaxWebViewer);
        private readonly LicenseClientCountValue maxOpcUaServerLicValue = new LicenseClientCountValue(LicenseKey.MaxOPCUAServer);
        private bool demoModeExpired = false;

        public ConnectedClientCollection(IRuntimeHost host)
        {
            runtimeHost = host;
        }

        public int Count => connectedClients.Count;

        /// <summary>
        /// Yields the five license values in a fixed order: full, web full, viewer, web viewer, OPC
        /// UA server.
        /// </summary>
        internal IEnumerable<ILicenseValue> EnumLicValues()
        {
            yield return this.maxClientsLicValue;
            yield return this.maxWebClientsLicValue;
            yield return this.maxViewerLicValue;
            yield return this.maxWebViewerLicValue;
            yield return this.maxOpcUaServerLicValue;
        }

        public RemClientInformation? GetRaldeRenClient(System.Guid clientId)
        {
            // SingleOrDefault cannot find two matches for entries added by AddOnce, because the
            // dictionary key is the same client id; it returns null when the client is absent.
            return this.SingleOrDefault(itm => itm != null && itm.Value.ClientId == clientId);
        }

        internal void AddOnce(RemClientInformation clientInfo)
        {
            // TryAdd leaves an existing entry in place, so a second call with the same id keeps
            // the first information and its start info.
            this.connectedClients.TryAdd(clientInfo.ClientId, new ConnectedClientInformation { ClientInformation = clientInfo });
        }

        internal async Task RemoveAsync(RemClientInformation clientInfo)
        {
            // The license is released only if this call actually removed the entry, so a repeated
            // removal does not release a slot twice.
            if (this.connectedClients.TryRemove(clientInfo.ClientId, out ConnectedClientInformation _))
            {
                // The count is taken after removal; for example, two Viewer entries minus the one
                // removed gives 1. Entries flagged IsSingleLocalClient are not counted.
                var nonLocalClientsCount = this.connectedClients.Values.Count(itm => { return itm.ClientInformation?.AccessMode == clientInfo.AccessMode && itm.IsSingleLocalClient == false; });
                var licenseValue = this.GetClientCountLicense(clientInfo.AccessMode);
                // Modes without a license value yield null here, and the completed task lets the
                // await go ahead without releasing anything.
                await (licenseValue?.ReleaseClientLicenseAsync(clientInfo, nonLocalClientsCount)
                    ?? Task.CompletedTask).ConfigureAwait(false);
            }
        }

        private bool CheckIfLocal(RemClientInformation clientInfo)
        {
            if (this.runtimeHost?.ChannelManagerClient == null)
            {
                return true;
            }

            Communication.ChannelClient host = this.runtimeHost.ChannelManagerClient;
            return host.ClientInfo.MachineName == host.GetClientInfo(clientInfo.ClientId)?.MachineName;
        }

        public async Task AttachStartInfoAsync(RemClientInformation clientInfo, RemProjectStartInfo startInfo)
        {
            // Start info for a client that was never added, or was already removed, is dropped
            // without a license check.
            if (!this.connectedClients.TryGetValue(clientInfo.ClientId, out var connectedClient))
            {
                return;
            }

            // The client is still in the dictionary, so unless it is flagged as local it counts
            // itself: a first Viewer passes 1.
            var nonLocalClientsCount = this.connectedClients.Values.Count(itm => { return itm.ClientInformation?.AccessMode == clientInfo.AccessMode && itm.IsSingleLocalClient == false; });
            // These defaults are what an access mode without a license value ends up with: Failed
            // and RemoteAccessNotAllowed.
            var success = RemStartServerSuccess.Failed;
            var license = LicenseErrorCode.RemoteAccessNotAllowed;

            var licenseValue = this.GetClientCountLicense(clientInfo.AccessMode);
            if (licenseValue != null)
            {
                (success, license) = await licenseValue.CheckLicenseAsync(clientInfo, nonLocalClientsCount).ConfigureAwait(false);
            }

            // On Valid the caller's start info keeps its own Success and License values. Demo,
            // test and failed results overwrite both.
            if (success != RemStartServerSuccess.Valid)
            {
                startInfo.Success = success;
                startInfo.License = (int)license;
            }

            // Stored even on failure, so HasLicense can report the outcome later.
            connectedClient.StartInfo = startInfo;
        }

        private LicenseClientCountValue GetClientCountLicense(RemClientAccessMode accessMode)
        {
            // Returns null for any mode outside the five listed. Callers test for null before
            // using the result.
            return accessMode switch
            {
                RemClientAccessMode.Full => this.maxClientsLicValue,
                RemClientAccessMode.Viewer => this.maxViewerLicValue,
                RemClientAccessMode.WebFull => this.maxWebClientsLicValue,
                RemClientAccessMode.WebViewer => this.maxWebViewerLicValue,
                RemClientAccessMode.OpcUaServer => this.maxOpcUaServerLicValue,
                _ => null
            };
        }

        public bool HasLicense(RemClientInformation clientInfo)
        {
            // A client that is not registered, or that has no start info attached yet, counts as
            // unlicensed.
            if (!this.connectedClients.TryGetValue(clientInfo.ClientId, out var connectedClient) || connectedClient.StartInfo == null)
            {
                return false;
            }

            // The result depends on the Success stored on the start info, so a Valid check counts
            // only if the caller's start info already held an accepted value.
            return connectedClient.StartInfo.Success == RemStartServerSuccess.Valid
                || connectedClient.StartInfo.Success == RemStartServerSuccess.DemoMode1H
                || connectedClient.StartInfo.Success == RemStartServerSuccess.ClientServerTestMode4H;
        }

        public IEnumerator<RemClientInformation?> GetEnumerator()
        {
            // The query runs over the dictionary's Values snapshot, so clients added or removed
            // during enumeration do not disturb it.
            return this.connectedClients.Values.Select(ci => ci.ClientInformation).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public void Clear()
        {
            // Removes every entry without releasing the license slots that RemoveAsync would
            // release.
            this.connectedClients.Clear();
        }

        /// <summary>
        /// Per-client record that pairs the client's information with the start info and the local
        /// flag that is read when counting clients.
        /// </summary>
        private class ConnectedClientInformation
        {
            public RemClientInformation? ClientInformation { get; set; }

            public RemProjectStartInfo StartInfo { get; set; }

            public bool IsSingleLocalClient { get; set; }
        }
    }
}
