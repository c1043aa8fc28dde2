namespace RaldeRen.Runtime.FormatingText
{
    /// <summary>
    /// Only Empty and ParameterName are explicit. The rest count on from 1, giving ParameterIndex
    /// 2, ErrorMissingParameter 3 and ErrorParameterIndex 4.
    /// </summary>
    public enum TextSegmentParameterType
    {
        /// <summary>
        /// No parameter available
        /// </summary>
        Empty = 0,

        /// <summary>
        /// Use the parameter name
        /// </summary>
        ParameterName = 1,

        /// <summary>
        /// Use the parameter index
        /// </summary>
        ParameterIndex,

        /// <summary>
        /// Indicates an error in the original configuration. No parameter available
        /// </summary>
        ErrorMissingParameter,

        /// <summary>
        /// Indicates an error in the original configuration. No parameter available
        /// </summary>
        ErrorParameterIndex
    }

}
