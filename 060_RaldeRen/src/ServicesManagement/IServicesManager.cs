/*
 * Async contract for reading and setting service configuration, switching autostart, and listing
 * service status. It also exposes events for configuration and status changes. The interface-level
 * attribute asks for the View role. Individual members add stricter roles or a Local requirement
 * through their own Authorize attributes.
 */
using System;
using System.Threading.Tasks;
using RaldeRen.Communication;
using RaldeRen.Communication.Authorization;

namespace RaldeRen.ServicesManagement
{
    [Authorize(Role = AuthorizationRoles.View)]
    public interface IServicesManager
    {
        // Local Service: Authorization: Benutzergruppe = View

        [Authorize(Role = AuthorizationRoles.View)]
        [Authorize(Local = true)]
        Task<string> GetConfigurationAsync(string serviceName);

        /// <summary>
        /// Requires the Config role, and carries no Local attribute.
        /// </summary>
        [Authorize(Role = AuthorizationRoles.Config)]
        Task<bool> SetConfigurationAsync(string serviceName, string propertyPath, object value);

        event EventHandler<RemServerConfigurationChangedEventArgs> ConfigurationChanged;

        // Local Service: Authorization: Benutzergruppe = Execute (Detail: Anlagenbediener)
        [Authorize(Role = AuthorizationRoles.Execute)]
        [Authorize(Local = true)]
        Task<bool> SetAutostartEnabledAsync(string serviceName, bool enabled);

        /// <summary>
        /// Carries no attribute of its own beyond the interface-level View role.
        /// </summary>
        Task<RemServiceStatus[]> GetAvailableServicesStatus();

        event EventHandler<RemStatusChangedEventArgs> StatusChanged;
    }
}
