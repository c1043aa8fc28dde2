/*
 * Exposes variable diagnostics from a proxy as tasks over this namespace's own definition classes.
 * Every method hands its work to Task.Run, awaits the matching proxy call and converts the result
 * with a To... extension method, mapping arrays element by element. Adding tracking configurations
 * converts in the other direction before sending. The name-list methods return the proxy's strings
 * unchanged, while the per-item getters take one name and return a converted definition. The
 * classes below are the plain property bags these methods return or accept.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.RuntimeManagement.Diagnostics;

namespace RaldeRen.ServerManager.Controlling
{
    public class RuntimeVariablesDiagnostic
    {
        readonly IVariablesDiagnosticsAsync variablesDiagnostics;

        /// <summary>
        /// The proxy is not checked for null here. A null proxy only shows up when a method's task
        /// runs, as a fault of that task.
        /// </summary>
        public RuntimeVariablesDiagnostic(IVariablesDiagnosticsAsync proxy)
        {
            this.variablesDiagnostics = proxy;
        }

        public Task<string[]> GetDiagnosticVariableNamesAsync(DiagnosticVariablesFilter filter)
        {
            // Because the call runs inside Task.Run, exceptions from the proxy, including ones
            // thrown before its task starts, reach the caller through the returned task and are
            // not thrown from this method.
            return Task.Run(async () =>
            {
                return await variablesDiagnostics.GetDiagnosticVariableNamesAsync(filter);
            });
        }

        public Task<string[]> GetChannelNamesAsync()
        {
            return Task.Run(async () =>
            {
                return await variablesDiagnostics.GetChannelNamesAsync();
            });
        }

        public Task<string[]> GetGroupNamesAsync()
        {
            return Task.Run(async () =>
            {
                return await variablesDiagnostics.GetGroupNamesAsync();
            });
        }

        public Task<string[]> GetStructureNamesAsync()
        {
            return Task.Run(async () =>
            {
                return await variablesDiagnostics.GetStructureNamesAsync();
            });
        }

        public Task<DiagnosticVariableDefinition[]> GetVariablesAsync(string[] variableNames)
        {
            return Task.Run(async () =>
            {
                // Select throws on a null source, so a null reply from the proxy faults the task.
                // An empty reply gives an empty array.
                return (await variablesDiagnostics.GetVariablesAsync(variableNames)).Select(x => x.ToDiagnosticVariableDefinition()).ToArray();
            });
        }

        public Task<DiagnosticChannelDefinition> GetChannelAsync(string channelName)
        {
            return Task.Run(async () =>
            {
                // Unlike the array methods, the single result is passed straight to its conversion
                // with no Select step.
                return (await variablesDiagnostics.GetChannelAsync(channelName)).ToDiagnosticChannelDefinition();
            });
        }

        public Task<DiagnosticDriverInfo> GetDriverInfoAsync(string channelName)
        {
            return Task.Run(async () =>
            {
                return (await variablesDiagnostics.GetDriverInfoAsync(channelName)).ToDiagnosticDriverInfo();
            });
        }

        public Task<DiagnosticGroupInfo> GetGroupAsync(string groupName)
        {
            return Task.Run(async () =>
            {
                return (await variablesDiagnostics.GetGroupAsync(groupName)).ToDiagnosticGroupInfo();
            });
        }

        public Task<DiagnosticStructureDefinition> GetStructureAsync(string structureName)
        {
            return Task.Run(async () =>
            {
                return (await variablesDiagnostics.GetStructureAsync(structureName)).ToDiagnosticStructureDefinition();
            });
        }

        public Task<VariableTrackingConfiguration[]> GetVariableTrackingConfigurationsAsync()
        {
            return Task.Run(async () =>
            {
                return (await variablesDiagnostics.GetVariableTrackingConfigurationsAsync()).Select(x => x.ToVariableTrackingConfiguration()).ToArray();
            });
        }

        public Task AddVariableTrackingConfigurationsAsync(VariableTrackingConfiguration[] trackingConfigurations)
        {
            return Task.Run(async () =>
            {
                // The conversion runs on the pool thread. So a null trackingConfigurations faults
                // the returned task with ArgumentNullException and does not throw from this call.
                await variablesDiagnostics.AddVariableTrackingConfigurationsAsync(trackingConfigurations.Select(x => x.ToRemVariableTrackingConfiguration()).ToArray());
            });
        }

        public Task RemoveVariableTrackingConfigurationsAsync(string[] variableFullNames)
        {
            return Task.Run(async () =>
            {
                // The names go to the proxy unconverted, unlike the add path, which converts each
                // configuration first.
                await variablesDiagnostics.RemoveVariableTrackingConfigurationsAsync(variableFullNames);
            });
        }
    }

    /// <summary>
    /// Variable description that GetVariablesAsync returns, one for each entry of the proxy's
    /// reply.
    /// </summary>
    public class DiagnosticVariableDefinition
    {
        public string AccessRightInfo { get; set; }

        public object DefaultValue { get; set; }

        public string Address { get; set; }

        public string FullName { get; set; }

        public System.TypeCode DataType { get; set; }

        public bool IsArray { get; set; }

        public bool IsStructure { get; set; }

        public System.TypeCode CanonicalDataType { get; set; }

        public string ProcessUnitClassName { get; set; }

        public string LocalizableText { get; set; }

        public double MinimumValue { get; set; }

        public double MaximumValue { get; set; }

        public string GroupName { get; set; }

        public string StructureName { get; set; }

        public DiagnosticArrayInfo ArrayInfo { get; set; }
    }
    /// <summary>
    /// Describes an array as a list of dimensions, each one an Offset and Length pair.
    /// </summary>
    public class DiagnosticArrayInfo
    {
        public DiagnosticArrayDimension[] ArrayDimensions { get; set; }
    }
    public class DiagnosticArrayDimension
    {
        public int Offset { get; set; }

        public int Length { get; set; }
    }
    /// <summary>
    /// Group state that GetGroupAsync returns for one group name.
    /// </summary>
    public class DiagnosticGroupInfo
    {
        public string Name { get; set; }

        public bool Active { get; set; }

        public int UpdateRate { get; set; }

        public int ActiveVariables { get; set; }
    }

    /// <summary>
    /// Channel settings that GetChannelAsync returns for one channel name.
    /// </summary>
    public class DiagnosticChannelDefinition
    {
        public string Name { get; set; }
        public bool Enabled { get; set; }
        public string Comment { get; set; }
        public string ComputerName { get; set; }
        public string DriverName { get; set; }

    }
    public class DiagnosticStructureDefinition
    {
        public string Name { get; set; }
        /// <summary>
        /// Members holds plain strings, not nested definitions.
        /// </summary>
        public string[] Members { get; set; }
    }
    /// <summary>
    /// Capability flags of a channel's driver, which GetDriverInfoAsync returns when given a
    /// channel name.
    /// </summary>
    public class DiagnosticDriverInfo
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string Version { get; set; }
        public bool WriteArrayElements { get; set; }
        public bool WriteStructElements { get; set; }
        public bool WriteStructBranches { get; set; }
        public bool WriteBits { get; set; }
        public bool ReadArrayElements { get; set; }
        public bool ReadStructElements { get; set; }
        public bool ReadStructBranches { get; set; }
        public bool SupportMultiThreading { get; set; }
        public bool SupportStructures { get; set; }
    }
    /// <summary>
    /// Pairs a variable's full name with its tracking setting. Arrays of these are read by
    /// GetVariableTrackingConfigurationsAsync and written by
    /// AddVariableTrackingConfigurationsAsync.
    /// </summary>
    public class VariableTrackingConfiguration
    {
        public string VariableFullName { get; set; }
        public TrackingConfigurations Configuration { get; set; }
    }
}
