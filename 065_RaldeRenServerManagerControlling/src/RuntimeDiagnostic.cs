/*
 * Wraps one diagnostics proxy for a running project and shares it with the alarm, variables, data
 * access and device driver diagnostic objects created in the constructor. The three name and info
 * queries start each proxy call on the thread pool through Task.Run. Task.Run unwraps the returned
 * task, so callers await the proxy's result directly and the call's synchronous part never runs on
 * the caller's thread.
 */
using System.Threading.Tasks;
using RaldeRen.RuntimeManagement.Diagnostics;

namespace RaldeRen.ServerManager.Controlling
{
    public class RuntimeDiagnostic
    {
        private readonly IServerProjectDiagnosticsAsync diagnostics;

        public RuntimeDiagnostic(IServerProjectDiagnosticsAsync proxy)
        {
            this.diagnostics = proxy;
            this.AlarmDiagnostic = new(proxy);
            this.VariablesDiagnostic = new(proxy);
            this.DataAccessDiagnostic = new(proxy);
            this.DeviceDriverDiagnostic = new(proxy);
        }

        public Task<string[]> GetServerModuleNamesAsync() => Task.Run(() => this.diagnostics.GetServerModuleNamesAsync());

        public Task<string[]> GetInterfaceNamesAsync() => Task.Run(() => this.diagnostics.GetInterfaceNamesAsync());
        public Task<DiagnosticServerModuleInfo> GetServerModuleInfoAsync(string serverModuleName) => Task.Run(() => this.diagnostics.GetServerModuleInfoAsync(serverModuleName));
        public RuntimeAlarmDiagnostic AlarmDiagnostic { get; }

        public RuntimeVariablesDiagnostic VariablesDiagnostic { get; }

        public RuntimeDataAccessDiagnostic DataAccessDiagnostic { get; }

        public RuntimeDeviceDriverDiagnostic DeviceDriverDiagnostic { get; }
    }
}
