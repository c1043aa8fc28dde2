using System;

namespace RaldeRen.RuntimeManagement.Diagnostics
{
    /// <summary>
    /// Defines the name of a variable and its value.
    /// </summary>
    public class DeviceDriverVariableValue
    {
        /// <summary>
        /// Contains the fully qualified name of a project variable.
        /// An example: <c>ImportantClass/ImportantStruct/MaybeAnArray</c>
        /// </summary>
        public String VariableFullName { get; set; }

        /// <summary>
        /// Contains the value.
        /// </summary>
        public Object Value { get; set; }
    }
}
