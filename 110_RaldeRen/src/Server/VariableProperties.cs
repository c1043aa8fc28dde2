namespace RaldeRen.Server
{
    /// <summary>
    /// Identifies various properties of a variable.
    /// </summary>
    internal enum VariableProperties
    {
        /// <summary>
        /// Represents the default value of a variable.
        /// </summary>
        DefaultValue,
        /// <summary>
        /// Represents the display unit ID of a variable.
        /// </summary>
        UnitID,
        /// <summary>
        /// Represents the number of decimal places of a variable.
        /// </summary>
        DecPoint,
        /// <summary>
        /// Represents the display unit of a variable.
        /// </summary>
        Unit,
        /// <summary>
        /// Represents the comment of a variable.
        /// </summary>
        Comment,
        /// <summary>
        /// Represents the maximum value of a variable.
        /// </summary>
        MaxValueItem,
        /// <summary>
        /// Represents the minimum value of a variable.
        /// </summary>
        MinValueItem,
        /// <summary>
        /// Represents the access rights of the user to a variable.
        /// </summary>
        AccessRights,
        /// <summary>
        /// Represents the address of a variable.
        /// </summary>
        Address,
    }
}
