/*
 * Task-based counterpart of the synchronous server project contract. It joins the four async
 * diagnostics interfaces and adds queries for module names, interface names and module info.
 */
using System.Threading.Tasks;
using RaldeRen.Communication;
using RaldeRen.RuntimeManagement.Diagnostics;

namespace RaldeRen.RuntimeManagement.Diagnostics
{
    public interface IServerProjectDiagnosticsAsync : IVariablesDiagnosticsAsync, IDataAccessDiagnosticsAsync, IAlarmDiagnosticsAsync, IDeviceDriverDiagnosticsAsync
    {
        Task<string[]> GetServerModuleNamesAsync();
        Task<string[]> GetInterfaceNamesAsync();
        /// <summary>
        /// Returns details for one named module; names come from the module-name query above.
        /// </summary>
        Task<DiagnosticServerModuleInfo> GetServerModuleInfoAsync(string serverModuleName);
    }
}
