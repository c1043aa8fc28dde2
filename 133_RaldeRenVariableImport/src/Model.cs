using System;
using System.Collections.Generic;
using RaldeRen.VariableImport.Model.Enums;

namespace RaldeRen.VariableImport.Model
{
    /// <summary>One node a parser reports: a folder or a variable of the data source.</summary>
    public class ParserVariable
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string FullPath { get; set; }
        /// <summary>What the parser needs to find the node again (for ParseNode); its own choice of value.</summary>
        public object Identifier { get; set; }
        public string PlcAddress { get; set; }
        public string AccessPath { get; set; }
        public NodeType NodeType { get; set; }
        public bool ReadRight { get; set; }
        public bool WriteRight { get; set; }
        /// <summary>Number of array elements; 0 for a single value.</summary>
        public int FieldSize { get; set; }
        public TypeCode DataType { get; set; }
        /// <summary>Name of the structure of a structured variable, else null.</summary>
        public string VariableStructureName { get; set; }
        public string Comment { get; set; }
    }
}

namespace RaldeRen.VariableImport.Model.Enums
{
    public enum NodeType
    {
        Folder,
        Variable,
    }
}

namespace RaldeRen.VariableImport.Model.Project
{
    /// <summary>What the import hands a parser on Initialize about the project it imports into.</summary>
    public class VariableImportInfoBase
    {
    }
}

namespace RaldeRen.VariableImport.Model.StructureData
{
    /// <summary>A structure (data type with members) of the data source.</summary>
    public class ParserStructure
    {
        public string Name { get; set; }
        public string Comment { get; set; }
        public List<ParserStructureMember> Members { get; } = new List<ParserStructureMember>();
    }

    /// <summary>One member of a structure.</summary>
    public class ParserStructureMember
    {
        public string Name { get; set; }
        /// <summary>Position of the member in its structure.</summary>
        public uint OrderNumber { get; set; }
        /// <summary>Number of array elements; 0 for a single value.</summary>
        public int FieldSize { get; set; }
        public TypeCode DataType { get; set; }
        /// <summary>Name of the structure of a structured member, else null.</summary>
        public string VariableStructureName { get; set; }
        public string Comment { get; set; }
    }
}
