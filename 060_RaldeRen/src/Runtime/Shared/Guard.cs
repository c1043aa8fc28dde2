/*
 * Argument checks that throw standard exceptions naming the offending parameter;
 * [DebuggerStepThrough] keeps the debugger from stepping into them.
 */
using System;
using System.Diagnostics;

namespace RaldeRen.Runtime.Shared
{
    public static class Guard
    {
        [DebuggerStepThrough]
        public static void ThrowIfArgumentNull(string parameterName, object parameter)
        {
            if (parameter == null)
                throw new ArgumentNullException(parameterName);
        }

        /// <summary>
        /// Throws NullReferenceException, with parameterName as its message, where
        /// ThrowIfArgumentNull throws ArgumentNullException.
        /// </summary>
        [DebuggerStepThrough]
        public static void ThrowIfReferenceNull(string parameterName, object parameter)
        {
            if (parameter == null)
                throw new System.NullReferenceException(parameterName);
        }

        /// <summary>
        /// Only null or empty strings throw, so a string of spaces passes.
        /// </summary>
        [DebuggerStepThrough]
        public static void ThrowIfStringIsNullOrWhitspace(string parameterName, string parameter)
        {
            if (string.IsNullOrEmpty(parameter))
                throw new ArgumentNullException(parameterName, "parameter is null or white space");
        }

        [DebuggerStepThrough]
        public static void ThrowIfGuidIsEmpty(string parameterName, Guid parameter)
        {
            if (parameter == Guid.Empty)
                throw new ArgumentException("parameter is Empty", parameterName);
        }


        /// <summary>
        /// The delegate returns true when the argument is invalid, and the message gets the prefix
        /// "Parameter Invalid: ".
        /// </summary>
        [DebuggerStepThrough]
        public static void ThrowIfArgumentInvalid(string parameterName, Func<bool> checkArgumentInvalid, string argumentInvalidMessage)
        {
            if (checkArgumentInvalid())
                throw new ArgumentException("Parameter Invalid: " + argumentInvalidMessage, parameterName);
        }

        /// <summary>
        /// A null value passes both this check and ThrowIfNotIsArray.
        /// </summary>
        [DebuggerStepThrough]
        public static void ThrowIfIsArray(object value, string message)
        {
            if (value != null && value.GetType().IsArray)
                throw new ArgumentException(message);
        }

        [DebuggerStepThrough]
        public static void ThrowIfNotIsArray(object value, string message)
        {
            if (value != null && !value.GetType().IsArray)
                throw new ArgumentException(message);
        }
    }
}
