namespace RaldeRen.WebGateway.Commands.Subclasses
{
    /// <summary>
    /// Represents the change of one recipe member
    /// </summary>
    public class RecipeChange
    {
        /// <summary>
        /// The member name
        /// </summary>
        public string VariableName { get; set; }

        /// <summary>
        /// The time of the write access in milliseconds according to UNIX epoch
        /// </summary>
        public long Timestamp { get; set; }
        
        /// <summary>
        /// The time of the write access in UTC in milliseconds according to UNIX epoch
        /// </summary>
        public long UtcTimestamp { get; set; }

        /// <summary>
        /// The user name of the account which did the change
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// The name of the machine where the change was done from
        /// </summary>
        public string MachineName { get; set; }

        /// <summary>
        /// The previous value of the member
        /// </summary>
        public object PreviousValue { get; set; }

        /// <summary>
        /// The new value of the member
        /// </summary>
        public object NewValue { get; set; }
        /// <summary>
        /// The data type of the value (member) changed
        /// </summary>
        public string DataType { get; set; }
    }
}
