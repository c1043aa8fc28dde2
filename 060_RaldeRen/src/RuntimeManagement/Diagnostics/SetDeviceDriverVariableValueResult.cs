namespace RaldeRen.RuntimeManagement.Diagnostics
{
    /// <summary>
    /// Contains the result of SetDeviceDriverVariableValue command.
    /// </summary>
    public class SetDeviceDriverVariableValueResult
    {
        /// <summary>
        /// Contains the result of the command.
        /// If the result string is empty, everything is ok.
        /// </summary>
        public string Result { get; set; }

        /// <summary>
        /// Contains the value of the variable after executing the command.
        /// </summary>
        public object Value { get; set; }
    }
}
