using System;

namespace RaldeRen.RuntimeManagement.Diagnostics
{
    /// <summary>
    /// Contains a variable definition.
    /// </summary>
    public class DiagnosticVariableDefinition
    {
        /// <summary>
        /// Contains information about the access rights of the variable.
        /// </summary>
        public string AccessRightInfo { get; set; }

        /// <summary>
        /// If set, contains the array info.
        /// </summary>
        public DiagnosticArrayInfo ArrayInfo { get; set; }

        /// <summary>
        /// Contains the Address, if the given variable represents an address variable.
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// Contains the (optional) canonical Data Type of the variable.
        /// The CanonicalDataType is the un-Formated Data Type of the variable.
        /// </summary>
        public TypeCode CanonicalDataType { get; set; }

        /// <summary>
        /// Contains the value, that is set if variable is reset.
        /// </summary>
        public Object DefaultValue { get; set; }

        /// <summary>
        /// Contains the Data Type of array elements or the simple variable.
        /// </summary>
        public TypeCode DataType { get; set; }

        /// <summary>
        /// Contains the full name of the variable.
        /// E. g. MyClass.MyStructOrMyArray[3]
        /// </summary>
        public string FullName { get; set; }

        /// <summary>
        /// Contains the name of the variables group.
        /// </summary>
        public string GroupName { get; set; }

        /// <summary>
        /// If <c>true</c>, the variable is an Array of the given <c>DataType</c>;
        /// otherwise the variable is a simple variable.
        /// </summary>
        public bool IsArray { get; set; }

        /// <summary>
        /// If <c>true</c>, the variable is a structure; otherwise the variable is a simple variable.
        /// </summary>
        public bool IsStructure { get; set; }

        /// <summary>
        /// Contains the localizable text of the variable.
        /// </summary>
        public string LocalizableText { get; set; }

        /// <summary>
        /// Contains the maximum value of the given <c>DataType</c>, if type is not a sequence.
        /// </summary>
        public double MaximumValue { get; set; }

        /// <summary>
        /// Contains the minimum value of the given <c>DataType</c>, if type is not a sequence.
        /// </summary>
        public double MinimumValue { get; set; }

        /// <summary>
        /// Contains the class name of a process unit, if this is the variable's base.
        /// </summary>
        public string ProcessUnitClassName { get; set; }

        /// <summary>
        /// Contains the structures name, if the variable is a structure or a structure array.
        /// </summary>
        public string StructureName { get; set; }
    }
}
