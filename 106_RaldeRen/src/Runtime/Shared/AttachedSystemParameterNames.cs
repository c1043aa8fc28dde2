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
        Text
    }

}
