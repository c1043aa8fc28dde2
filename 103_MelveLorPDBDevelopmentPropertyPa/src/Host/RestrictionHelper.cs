using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using MelveLor.PDB;

namespace MelveLor.Development.Restriction
{
    /// <summary>
    /// What a restriction allows for one field of a node type: whether it may be edited and shown.
    /// </summary>
    public class Parameter
    {
        public Parameter(string name, bool enabled, bool visible)
        {
            Name = name;
            Enabled = enabled;
            Visible = visible;
        }

        public string Name { get; }

        public bool Enabled { get; set; }

        public bool Visible { get; set; }

        /// <summary>
        /// The value a field that may not be edited is fixed to; null when it keeps its own.
        /// </summary>
        public string FixedValue { get; set; }

        /// <summary>
        /// Limits of a numeric field; null where the restriction sets none.
        /// </summary>
        public double? MinValue { get; set; }

        public double? MaxValue { get; set; }

        /// <summary>
        /// Locks the page's controls of the field when the restriction does not let it be edited,
        /// and hides them when it may not be shown.
        /// </summary>
        public void SetControlsRestrictions(System.Windows.Forms.Control[] controls, DataRowObjectBase dataRow)
        {
            foreach (System.Windows.Forms.Control control in controls)
            {
                if (control == null)
                {
                    continue;
                }
                if (!Enabled)
                {
                    control.Enabled = false;
                }
                if (!Visible)
                {
                    control.Visible = false;
                }
            }
        }
    }
}

namespace MelveLor.Development.Helper
{
    using MelveLor.Development.Restriction;

    /// <summary>
    /// The restrictions (an OEM's limits on what a project may change) of an open project: per
    /// system, node type and field, whether it may be edited and shown. A project without
    /// restrictions has no helper.
    /// </summary>
    public class RestrictionHelper
    {
        private static readonly ConditionalWeakTable<ICommunicator, RestrictionHelper> helpers = new ConditionalWeakTable<ICommunicator, RestrictionHelper>();

        private readonly Dictionary<string, Parameter> parameters = new Dictionary<string, Parameter>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The helper of the project behind the communicator, null when it has no restrictions.
        /// </summary>
        public static RestrictionHelper GetRestrictionHelper(ICommunicator communicator)
        {
            if (communicator == null)
            {
                return null;
            }
            helpers.TryGetValue(communicator, out RestrictionHelper helper);
            return helper;
        }

        /// <summary>
        /// Sets the restrictions of the project behind the communicator (the studio does, when it
        /// opens a restricted project).
        /// </summary>
        public static void SetRestrictionHelper(ICommunicator communicator, RestrictionHelper helper)
        {
            helpers.Remove(communicator);
            if (helper != null)
            {
                helpers.Add(communicator, helper);
            }
        }

        public void SetGroupParameter(SystemTypes systemType, NodeTypes nodeType, Parameter parameter)
        {
            parameters[Key(systemType, nodeType, parameter.Name)] = parameter;
        }

        /// <summary>
        /// The restriction of one field, null when the field is not restricted.
        /// </summary>
        public Parameter GetGroupParameter(SystemTypes systemType, NodeTypes nodeType, string name)
        {
            parameters.TryGetValue(Key(systemType, nodeType, name), out Parameter parameter);
            return parameter;
        }

        /// <summary>
        /// false when the field is restricted to read-only; an unrestricted field is enabled.
        /// </summary>
        public bool IsGroupParamterEnabled(SystemTypes systemType, NodeTypes nodeType, string name)
        {
            Parameter parameter = GetGroupParameter(systemType, nodeType, name);
            return parameter == null || parameter.Enabled;
        }

        private readonly Dictionary<SystemTypes, bool[]> systems = new Dictionary<SystemTypes, bool[]>();

        /// <summary>
        /// Restricts a whole system: whether it may be used and shown.
        /// </summary>
        public void SetSystem(SystemTypes systemType, bool allowed, bool visible)
        {
            systems[systemType] = new[] { allowed, visible };
        }

        public bool IsSystemAllowed(SystemTypes systemType)
        {
            return !systems.TryGetValue(systemType, out bool[] flags) || flags[0];
        }

        public bool IsSystemVisible(SystemTypes systemType)
        {
            return !systems.TryGetValue(systemType, out bool[] flags) || flags[1];
        }

        private static string Key(SystemTypes systemType, NodeTypes nodeType, string name)
        {
            return (int)systemType + "/" + (int)nodeType + "/" + name;
        }
    }
}
