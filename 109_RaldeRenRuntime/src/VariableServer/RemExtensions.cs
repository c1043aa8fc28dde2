/*
 * Converts unit classes and variable-tracking settings between project-file, diagnostic and
 * remote-service types. The two tracking methods are inverse enum casts of each other's filter
 * field.
 */
using RaldeRen.Runtime.Internals.Extensions;
using RaldeRen.RemoteService;
using RaldeRen.RuntimeManagement.Diagnostics;
using RaldeRen.ProjectFileModel;

namespace RaldeRen.Runtime.VariableServer
{
    public static class RemExtensions
    {
        /// <summary>
        /// The ID is IndexToId of the unit class index cast to int, and the Switch variable name
        /// becomes VariableName.
        /// </summary>
        public static RemUnitClass ToRemUnitClass(this UnitClass unitClassDef)
        {
            return new RemUnitClass
            {
                ID = (int)unitClassDef.Index.IndexToId(),
                Name = unitClassDef.Name,
                Type = unitClassDef.SwitchType.ToRemUnitClassSwitchType(),
                VariableName = unitClassDef.Switch
            };
        }

        /// <summary>
        /// The casts copy numeric values, so a flag keeps its meaning in either direction only
        /// while both enums give it the same number.
        /// </summary>
        public static VariableValueTracking ToVariableValueTracking(this VariableTrackingConfiguration config)
        {
            return new VariableValueTracking
            {
                VariableFullName = config.VariableFullName,
                TrackFilter = (VariableValueTrackingFilters)config.Configuration
            };
        }

        public static VariableTrackingConfiguration ToTrackingConfiguration(this VariableValueTracking config)
        {
            return new VariableTrackingConfiguration
            {
                VariableFullName = config.VariableFullName,
                Configuration = (TrackingConfigurations)config.TrackFilter
            };
        }

    }
}
