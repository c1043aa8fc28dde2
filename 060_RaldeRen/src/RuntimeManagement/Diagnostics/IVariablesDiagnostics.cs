/*
 * Synchronous queries over variables, channels, groups and structures, plus upkeep of variable
 * tracking configurations. Name lists come first, and each single-item getter then takes one of
 * those names.
 */
using RaldeRen.Communication;

namespace RaldeRen.RuntimeManagement.Diagnostics
{
    public interface IVariablesDiagnostics
    {
        string[] GetVariableNames(DiagnosticVariablesFilter filter);
        string[] GetChannelNames();
        string[] GetGroupNames();
        string[] GetStructureNames();

        DiagnosticVariableDefinition GetVariable(string variableName);
        DiagnosticChannelDefinition GetChannel(string channelName);
        DiagnosticDriverInfo GetDriverInfo(string channelName);
        DiagnosticGroupInfo GetGroup(string groupName);
        DiagnosticStructureDefinition GetStructure(string structureName);

        VariableTrackingConfiguration[] GetVariableTrackingConfigurations();
        /// <summary>
        /// Tracking is added as whole configuration objects but removed by variable full name
        /// alone.
        /// </summary>
        void AddVariableTrackingConfigurations(VariableTrackingConfiguration[] trackingConfiguration);
        void RemoveVariableTrackingConfigurations(string[] variableFullNames);
    }
}
