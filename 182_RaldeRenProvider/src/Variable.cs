using System.Collections.Generic;
using RaldeRen.MWin.BaseType;

namespace RaldeRen.Provider
{
    /// <summary>
    /// A process variable of a channel: one row of the channel's item table.
    /// </summary>
    public class Variable
    {
        public string Name { get; set; }

        /// <summary>
        /// The data type as the project stores it, e.g. VT_R8.
        /// </summary>
        public string Type { get; set; }

        public string Text { get; set; }

        public VariableDataType DataType { get; set; }

        public string GroupName { get; set; }

        public string MaxVariable { get; set; }

        public string MinVariable { get; set; }

        public IEnumerable<TextInfo> TextInfos { get; set; }

        public string UnitClassDisplayName { get; set; }

        public string UnitClassProcessName { get; set; }

        public string VariableStructureName { get; set; }

        public VariableAccessRight AccessRight { get; set; }

        public bool ClientIntern { get; set; }

        public string Comment { get; set; }

        public string DefaultValue { get; set; }

        public bool InsertIntoVariable { get; set; }

        public string PLCAddress { get; set; }

        public bool SendOnStartup { get; set; }

        public int FieldSize { get; set; }
    }
}
