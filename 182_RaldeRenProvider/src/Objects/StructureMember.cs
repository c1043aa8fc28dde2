/*
 * Carries one structure member as settable properties with no logic; unset fields read back as
 * null or 0.
 */
using System.Collections.Generic;
using RaldeRen.MWin.BaseType;

namespace RaldeRen.Provider
{
    /// <summary>
    /// Structure member of a project, as its system hands it out.
    /// </summary>
    public class StructureMember
    {
        public string Name { get; set; }

        public VariableDataType DataType { get; set; }

        /// <summary>
        /// Limit fields are strings, unlike the int OrderNumber and BitNumber, and nothing here
        /// checks them.
        /// </summary>
        public string MaxVariable { get; set; }

        public string MinVariable { get; set; }

        public string UnitClassDisplayName { get; set; }

        public string UnitClassProcessName { get; set; }

        public string VariableStructureName { get; set; }

        public IEnumerable<TextInfo> TextInfos { get; set; }

        public int OrderNumber { get; set; }

        public int BitNumber { get; set; }
    }
}
