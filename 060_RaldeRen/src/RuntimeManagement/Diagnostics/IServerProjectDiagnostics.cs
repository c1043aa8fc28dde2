/*
 * Joins variable, data access, alarm and device driver diagnostics into one synchronous contract,
 * and adds queries for server module names, interface names and module details.
 */
using RaldeRen.Communication;

namespace RaldeRen.RuntimeManagement.Diagnostics
{
    public interface IServerProjectDiagnostics
        : IVariablesDiagnostics, IDataAccessDiagnostics, IAlarmDiagnostics, IDeviceDriverDiagnostics
    {
        string[] GetServerModuleNames();
        string[] GetInterfaceNames();
        DiagnosticServerModuleInfo GetServerModuleInfo(string serverModuleName);
    }
}
