using System;
using System.Collections.Generic;

namespace Lanrovel.Engineering
{
    /// <summary>
    /// The command line arguments that are added when the entry assembly is started
    /// </summary>
    public static class StartArguments
    {
        /// <summary>
        /// All Command line arguments
        /// </summary>
        static readonly List<string> arguments = new List<string>();

        /// <summary>
        /// Gets the arguments.
        /// </summary>
        /// <value>The arguments.</value>
        public static ReadOnlyCollection<string> Arguments
        {
            // Each call returns a new snapshot; later calls to Add do not change a collection
            // already handed out.
            get { return new ReadOnlyCollection<string>(arguments); }
        }

        /// <summary>
        /// Adds the specified args to the model.
        /// </summary>
        /// <param name="args">The args.</param>
        public static void Add(string[] args)
        {
            // Add replaces earlier arguments rather than appending. A null array throws after the
            // clear and leaves the list empty.
            arguments.Clear();
            arguments.AddRange(args);
        }

        /// <summary>
        /// Determines whether the specified argument is available.
        /// </summary>
        /// <param name="argument">The argument.</param>
        /// <returns>
        ///   <c>true</c> if the instance contains the specified argument; otherwise, <c>false</c>.
        /// </returns>
        public static bool Contains(string argument)
        {
            return IndexOf(argument) >= 0;
        }

        /// <summary>
        /// Indexes the argument.
        /// </summary>
        /// <param name="argument">The argument.</param>
        /// <returns>The index</returns>
        public static int IndexOf(string argument)
        {
            for (int i = 0; i < arguments.Count; i++)
            {
                // Matching is ordinal and ignores case, and the first match wins, e.g. "/DEBUG"
                // finds "/debug".
                if (0 == string.Compare(arguments[i], argument, StringComparison.OrdinalIgnoreCase))
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// Gets the argument.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>The argument string</returns>
        public static string GetArgument(int index)
        {
            // Out-of-range indexes give null instead of throwing, so the result of IndexOf can be
            // passed in directly.
            if ((index < 0) || (index >= arguments.Count))
                return null;

            return arguments[index];
        }
    }
}
