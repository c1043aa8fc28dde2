using System;

namespace RaldeRen.RuntimeManagement.RuntimeArgumentsExtensions
{
    /// <summary>
    /// Contains RuntimeArguments related extensions.
    /// </summary>
    public static class RuntimeArgumentsExtensions
    {
        /// <summary>
        /// Formats a value for a specific argument.
        /// </summary>
        /// <param name="argumentName">the name of the argument.</param>
        /// <param name="value">the value of the argument in compliance with the desired argument's type.</param>
        /// <returns>the created string for the argument value.</returns>
        public static string FormatValue(this String argumentName, Object value)
        {
            // Produces "name:value". A null value gives "name:" because string.Format writes null
            // as empty text.
            return string.Format("{0}:{1}", argumentName, value);
        }
    }
}
