namespace RaldeRen.WebGateway.Commands.Subclasses
{
    /// <summary>
    /// Represents a server object member with its value and optionally a bit number if the value 
    /// represents only one bit of a number
    /// </summary>
    public class NameValue
    {
        public string Name { get; set; }
        public object Value { get; set; }
        /// <summary>
        /// -1 means the value stands for the whole member and not a single bit.
        /// </summary>
        public int BitNumber { get; set; } = -1;
    }
}
