/*
 * Task-based version of the variable diagnostics queries and tracking configuration upkeep,
 * covering the same channel, group and structure lookups.
 */
using RaldeRen.Communication;
using System.Threading.Tasks;

namespace RaldeRen.RuntimeManagement.Diagnostics
{
    public interface IVariablesDiagnosticsAsync
    {
        /// <summary>
        /// Named differently from the synchronous variable-name query but takes the same filter
        /// type.
        /// </summary>
        Task<string[]> GetDiagnosticVariableNamesAsync(DiagnosticVariablesFilter filter);
        Task<string[]> GetChannelNamesAsync();
        Task<string[]> GetGroupNamesAsync();
        Task<string[]> GetStructureNamesAsync();

        /// <summary>
        /// Takes an array of names and returns an array of definitions, unlike the synchronous
        /// getter, which handles one variable per call.
        /// </summary>
        Task<DiagnosticVariableDefinition[]> GetVariablesAsync(string[] variableName);
        Task<DiagnosticChannelDefinition> GetChannelAsync(string channelName);
        Task<DiagnosticDriverInfo> GetDriverInfoAsync(string channelName);
        Task<DiagnosticGroupInfo> GetGroupAsync(string groupName);
        Task<DiagnosticStructureDefinition> GetStructureAsync(string structureName);

        Task<VariableTrackingConfiguration[]> GetVariableTrackingConfigurationsAsync();
        Task AddVariableTrackingConfigurationsAsync(VariableTrackingConfiguration[] trackingConfiguration);
        Task RemoveVariableTrackingConfigurationsAsync(string[] variableFullNames);
    }
}
