namespace RaldeRen.Runtime
{
    /// <summary>
    /// Values are explicit, 0 to 7, and are not flags: each value names exactly one parameter type.
    /// ILocalizableValueParameter is 0 and therefore the default of an unset ParameterType.
    /// </summary>
    public enum ParameterType : int
    {
        /// <summary>
        /// Parameter type ILocalizableValueParameter
        /// </summary>
        ILocalizableValueParameter = 0,

        /// <summary>
        /// Parameter type IFixedValueParameter
        /// </summary>
        IFixedValueParameter = 1,

        /// <summary>
        /// Parameter type IVariableParameter
        /// </summary>
        IVariableParameter = 2,

        /// <summary>
        /// Parameter type IVariableTextParameter
        /// </summary>
        IVariableTextParameter = 3,

        /// <summary>
        /// Parameter type ILocalizableEnumerationParameter
        /// </summary>
        ILocalizableEnumerationParameter = 4,

        /// <summary>
        /// Parameter type ISystemTimeParameter
        /// </summary>
        ISystemTimeParameter = 5,

        /// <summary>
        /// Parameter type ILocalizableTextParameter
        /// </summary>
        ILocalizableTextParameter = 6,

        /// <summary>
        /// Parameter type IObjectTextParameter
        /// </summary>
        IObjectTextParameter = 7,
        // Used by the project runtime (109).
        GlobalText = 8,
        VariableTextGlobal = 9,
        DefinedText = 10,
        StaticText = 11,
        VariableBitLabel = 12,
    }
}
