namespace RaldeRen.Driver
{
    /// <summary>
    /// Some information about the Item, depends om Driver type 
    /// </summary>
    public interface IItemInfo
    {
        /// <summary>
        /// Line for address, to enable multiline protocol
        /// </summary>
        int Line { get; set; }

        /// <summary>
        /// Variabel name
        /// </summary>
        string VarName { get; set; }

        /// <summary>
        /// Size of char array
        /// </summary>
        int ArraySize { get; set; }

        /// <summary>
        /// Length of string
        /// </summary>
        int StringLength { get; set; }

        /// <summary>
        /// Bit Number
        /// </summary>
        int BitNumber { get; set; }

        /// <summary>
        /// Size of struct or array element
        /// </summary>
        int ElementSize { get; set; }
    }
}
