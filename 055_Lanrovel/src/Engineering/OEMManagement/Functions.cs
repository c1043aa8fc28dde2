/*
 * Holds per-name add and remove flags for functions, read from a Functions element with Remove and
 * Add children. Read builds one object per element. Add merges another object in while keeping any
 * name already present. The IsFunction queries answer false for any unknown name. OEMSettings
 * builds its merged view by calling Add on a fresh instance once for each source, in priority
 * order.
 */
using System.Collections.Generic;
using System.Xml;

namespace Lanrovel.Engineering.OEMManagement
{
    /// <summary>
    /// Represents a collection of functions that should be added or removed.
    /// </summary>
    public class Functions
    {
        /// <summary>
        /// Keyed by the Name attribute with default string comparison, so names that differ only in
        /// case are separate entries.
        /// </summary>
        private readonly Dictionary<string, Function> functions = new Dictionary<string, Function>();

        /// <summary>
        /// Determines whether the function is added.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>
        ///   <c>true</c> if the function is added; otherwise, <c>false</c>.
        /// </returns>
        public bool IsFunctionAdded(string name)
        {
            if (functions.ContainsKey(name))
                return functions[name].IsAdded;

            return false;
        }

        /// <summary>
        /// Determines whether the function is removed.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>
        ///   <c>true</c> if the function is removed; otherwise, <c>false</c>.
        /// </returns>
        public bool IsFunctionRemoved(string name)
        {
            if (functions.ContainsKey(name))
                return functions[name].IsRemoved;

            return false;
        }

        /// <summary>
        /// Remove entries are read before Add entries, so a name listed in both ends up as one
        /// object with both IsRemoved and IsAdded true. A name repeated inside Remove makes
        /// Dictionary.Add throw ArgumentException, while a repeat inside Add only sets IsAdded
        /// again.
        /// </summary>
        internal static Functions Read(XmlElement parentElement)
        {
            var funcs = new Functions();

            // A missing parent or Functions element gives an empty instance, whose queries all
            // return false.
            if (parentElement == null)
                return funcs;

            var functionsElement = parentElement["Functions"];
            if (functionsElement == null)
                return funcs;

            var removeElement = functionsElement["Remove"];
            if (removeElement != null)
            {
                var removeFunctions = ReadFunctions(removeElement);
                foreach (var func in removeFunctions)
                {
                    func.IsRemoved = true;
                    funcs.functions.Add(func.Name, func);
                }
            }

            var addElement = functionsElement["Add"];
            if (addElement != null)
            {
                var addFunctions = ReadFunctions(addElement);
                foreach (var func in addFunctions)
                {
                    if (funcs.functions.ContainsKey(func.Name))
                    {
                        var existingFunc = funcs.functions[func.Name];
                        existingFunc.IsAdded = true;
                    }
                    else
                    {
                        func.IsAdded = true;
                        funcs.functions.Add(func.Name, func);
                    }
                }
            }

            return funcs;
        }

        /// <summary>
        /// The first source wins: a name already present keeps its entry and the incoming one is
        /// ignored, even if its flags differ. For example, if this object removes Export and funcs
        /// adds Export, the result keeps only the removing entry.
        /// </summary>
        internal void Add(Functions funcs)
        {
            // A null source is skipped, such as PackageManagerSettings.Functions when no
            // PackageManagement element was read.
            if (funcs == null)
                return;

            foreach (var func in funcs.functions)
            {
                if (!functions.ContainsKey(func.Key))
                    functions.Add(func.Key, func.Value);
            }
        }

        /// <summary>
        /// Collects one Function per Function child, in document order, with no duplicate check;
        /// Read sets the flags afterwards.
        /// </summary>
        private static IEnumerable<Function> ReadFunctions(XmlElement parentElement)
        {
            var returnFunctions = new List<Function>();
            var functionNodes = parentElement.SelectNodes("Function");

            if (functionNodes != null)
            {
                foreach (XmlElement functionNode in functionNodes)
                {
                    var name = functionNode.GetAttribute("Name");
                    returnFunctions.Add(new Function(name));
                }
            }

            return returnFunctions;
        }
    }
}
