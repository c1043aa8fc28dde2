/*
 * Declares the license manager service that callers query for the device ID, the device license
 * and its configuration, and per-project license data; reads are marked with the Read role, while
 * the two setters are marked Local with the Write role.
 */
#nullable enable
using System;
using System.Threading.Tasks;
using RaldeRen.Communication.Authorization;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.LicenseManagement
{
    /// <summary>
    /// Two separate Authorize attributes mark the whole interface: one with the Read role, one for
    /// local callers.
    /// </summary>
    [Authorize(Role = AuthorizationRoles.Read)]
    [Authorize(Local = true)]
    public interface ILicenseManager
    {
        [Authorize(Role = AuthorizationRoles.Read)]
        Task<string> GetDeviceIdAsync();

        [Authorize(Role = AuthorizationRoles.Read)]
        Task<JsonLicense> GetDeviceLicenseAsync();

        /// <summary>
        /// The host-handling default combines two flags with bitwise OR: the current session's host
        /// and a redirect to the service host.
        /// </summary>
        [Authorize(Role = AuthorizationRoles.Read)]
        Task<JsonLicense> GetProjectLicenseInfoAsync(string projectName, string version, ProjectHostHandling hostHandling = ProjectHostHandling.CurrentSessionHost | ProjectHostHandling.RedirectToServiceHost); 

        /// <summary>
        /// Is used by ProjectHosts to read the Project License Values and transform them into License Options
        /// </summary>
        [Authorize(Role = AuthorizationRoles.Read)]
        Task<LicenseValuesResult> GetProjectLicenseValuesAsync(string projectName, string version, ProjectHostHandling hostHandling = ProjectHostHandling.CurrentSessionHost | ProjectHostHandling.RedirectToServiceHost);

        /// <summary>
        /// Takes the license as JSON text and answers with a ValidationResult; marked for local
        /// callers holding the Write role.
        /// </summary>
        [Authorize(Local = true, Role = AuthorizationRoles.Write)]
        Task<ValidationResult> SetDeviceLicenseAsync(string jsonData);

        [Authorize(Role = AuthorizationRoles.Read)]
        Task<string> GetDeviceLicenseConfigurationAsync();

        /// <summary>
        /// Is used by ProjectHosts to get the License.Device.Config as Part of the Project Configuration
        /// </summary>
        [Authorize(Role = AuthorizationRoles.Read)]
        Task<string> GetProjectLicenseConfigurationAsync(string projectName, string version, ProjectHostHandling hostHandling = ProjectHostHandling.CurrentSessionHost | ProjectHostHandling.RedirectToServiceHost);

        [Authorize(Local = true, Role = AuthorizationRoles.Write)]
        Task SetDeviceLicenseConfigurationAsync(string config);

        [Authorize(Role = AuthorizationRoles.Read)]
        event EventHandler<LicenseEventArgs>? LicenseChanged;
    }
}
