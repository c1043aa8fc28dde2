/*
 * Looks up localized texts through CText, passing the executing assembly and a resource table name
 * built on the fixed root "MelveLor.IDE.Shared". The GetResourceText overloads take a table name
 * relative to that root. The GetText overloads always read the Resources.Texts table. Overloads
 * with params forward the arguments to CText.GetTextParams; the others call CText.GetText.
 */
using System.Reflection;

using MelveLor.Development;

namespace RaldeRen.IDE
{
    internal class GTH
    {
        /// <summary>
        /// Both fields are joined with "." into the table name, for example "MelveLor.IDE.Shared" +
        /// "." + "Resources.Texts".
        /// </summary>
        private static string _rootNameSpace = "MelveLor.IDE.Shared";
        private static string _globalResourceName = "Resources.Texts";

        /// <summary>
        /// resourceName is relative to the root namespace. For example, "Gui.Texts" becomes
        /// "MelveLor.IDE.Shared.Gui.Texts".
        /// </summary>
        public static string GetResourceText(string resourceName, string name)
        {
            // The assembly is the one containing GTH, so tables are looked up there whichever
            // assembly the caller is in.
            return CText.GetText(Assembly.GetExecutingAssembly(), _rootNameSpace + "." + resourceName, name);
        }

        public static string GetResourceText(string resourceName, string name, params object[] param)
        {
            return CText.GetTextParams(Assembly.GetExecutingAssembly(), _rootNameSpace + "." + resourceName, name, param);
        }

        /// <summary>
        /// Reads from the shared table "MelveLor.IDE.Shared.Resources.Texts".
        /// </summary>
        public static string GetText(string name)
        {
            return CText.GetText(Assembly.GetExecutingAssembly(), _rootNameSpace + "." + _globalResourceName, name);
        }

        public static string GetText(string name, params object[] param)
        {
            return CText.GetTextParams(Assembly.GetExecutingAssembly(), _rootNameSpace + "." + _globalResourceName, name, param);
        }
    }
}
