namespace RaldeRen.Runtime.Shared
{
    /// <summary>
    /// Names of the attached system parameters.
    /// </summary>
    public enum AttachedSystemParameterNames
    {
        /// <summary>
        /// Implicit values run 0 to 5, from Param1 through Text, in declaration order.
        /// </summary>
        Param1,
        Param2,
        EventVariableName,
        EventVariableBitNumber,
        Comment,
        Text,
        // The earlier model's names, still used by the XAML data layer (098).
        Param01Name = 20,
        Param02Name = 21,
        // Used by the MDB project runtime (110).
        EvenId,
        // Used by the project runtime (109).
        NameTextId = 23,
    }

}
