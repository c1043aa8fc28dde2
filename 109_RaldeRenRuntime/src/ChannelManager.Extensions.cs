/*
 * Provides the license bookkeeping helpers used when remote clients connect and disconnect.
 * CheckLicenseAsync asks a per-access-mode client-count license whether one more client fits,
 * traces the outcome, and maps a rejection to an error code through ToManyClients.
 * ReleaseClientLicenseAsync hands a slot back and traces the new count. ToInfoString builds the
 * client label that both trace messages use.
 */
namespace RaldeRen.Runtime
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;

    using RaldeRen.Runtime.Internals.License;
    using RaldeRen.RuntimeManagement;

    internal static class LicenseIntValueExtensions
    {
        /// <summary>
        /// Awaits the release before tracing, so the logged license value is the one after the slot
        /// was given back; runMembers is the caller's count of clients still holding this license
        /// type.
        /// </summary>
        public static async Task ReleaseClientLicenseAsync(this LicenseClientCountValue license, RemClientInformation clientInfo, int runMembers)
        {
            await license.ReleaseCurrentValueAsync(runMembers, clientInfo).ConfigureAwait(false);

            ProjectManager.TraceSource.TraceInformation(
                ProjectManagerTraceGroups.License,
                $"Released a '{clientInfo.AccessMode}' license request from client '{clientInfo.ToInfoString()}'. License {license.Value} clients allowed, {runMembers} connected.");
        }

        /// <summary>
        /// Gets a <see cref="LicenseErrorCode"/> based on the client which tries to connect.
        /// </summary>
        /// <param name="accessMode">The type of client which are we create the response for.</param>
        /// <returns><c>LicenseErrorCode</c> with the best matching client description.</returns>
        public static LicenseErrorCode ToManyClients(this RemClientAccessMode accessMode)
        {
            // Viewer and WebViewer share one viewer error, and OpcUaServer gets its own code;
            // every other mode, including Full and WebFull, falls back to the general
            // too-many-clients code.
            return accessMode switch
            {
                RemClientAccessMode.Viewer or
                RemClientAccessMode.WebViewer => LicenseErrorCode.ToManyViewers,
                RemClientAccessMode.OpcUaServer => LicenseErrorCode.OPCUANotAllowed,
                _ => LicenseErrorCode.ToManyClients,
            };
        }

        public static string ToInfoString(this RemClientInformation clientInfo)
        {
            // Produces text such as "Plant (2.1)[HMI01]" from a project named Plant, version 2.1
            // and machine HMI01.
            return clientInfo.ProjectName + " (" + clientInfo.Version + ")[" + clientInfo.MachineName + "]";
        }

        /// <summary>
        /// Returns a pair whose second element is LicenseErrorCode.Valid whenever the license
        /// accepted the client, even when the first element is a demo or test mode.
        /// </summary>
        public static async Task<(RemStartServerSuccess result, LicenseErrorCode license)> CheckLicenseAsync(this LicenseClientCountValue license, RemClientInformation clientInfo, int runMembers)
        {
            // The label is built once because several trace branches below use it.
            string clientInfoString = clientInfo.ToInfoString();

            var (result, accepted) = await license.ValidateClientValueAsync(runMembers, clientInfo).ConfigureAwait(false);

            if (accepted)
            {
                // Only these three results get an acceptance trace; any other accepted result is
                // returned without a log entry.
                switch (result)
                {
                    case RemStartServerSuccess.Valid:
                        ProjectManager.TraceSource.TraceInformation(
                            ProjectManagerTraceGroups.License,
                            $"Accepted a '{clientInfo.AccessMode}' license request from client '{clientInfoString}'. License {license.Value} clients allowed, {runMembers} connected.");
                        break;
                    case RemStartServerSuccess.DemoMode1H:
                        ProjectManager.TraceSource.TraceInformation(
                            ProjectManagerTraceGroups.License,
                            $"Accepted a '{clientInfo.AccessMode}' license request from client '{clientInfoString}'. License is demo 1h.");
                        break;
                    case RemStartServerSuccess.ClientServerTestMode4H:
                        ProjectManager.TraceSource.TraceInformation(
                            ProjectManagerTraceGroups.License,
                            $"Accepted a '{clientInfo.AccessMode}' license request from client '{clientInfoString}'. License is client/server test mode 4h.");
                        break;
                }

                return (result, LicenseErrorCode.Valid);
            }

            // A rejection is always reported as Failed, whatever result the license value
            // produced, and the error code depends only on the client's access mode.
            ProjectManager.TraceSource.TraceError(
                    ProjectManagerTraceGroups.License,
                    $"Rejected a '{clientInfo.AccessMode}' license request from client '{clientInfoString}'. Too many clients: {license.Value} clients allowed, {runMembers} connected.");
            return (RemStartServerSuccess.Failed, clientInfo.AccessMode.ToManyClients());
        }
    }
}
