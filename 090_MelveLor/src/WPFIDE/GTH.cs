/*
 * Looks up localized text through CText in the assembly that contains this class, with the
 * resource base name built from a fixed root namespace plus either a caller-given resource name or
 * the shared "Resources.Texts" table.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using MelveLor.Development;

namespace MelveLor.WPFIDE
{
    internal class GTH
    {
        /// <summary>
        /// Prefix joined with a dot to every resource name, so "Resources.Texts" becomes
        /// "MelveLor.DeviceCommunicator.ServerManager.Resources.Texts".
        /// </summary>
        private static string _rootNameSpace = "MelveLor.DeviceCommunicator.ServerManager";
        private static string _globalResourceName = "Resources.Texts";

        public static string GetResourceText(string resourceName, string name)
        {
            return CText.GetText(Assembly.GetExecutingAssembly(), _rootNameSpace + "." + resourceName, name);
        }

        public static string GetResourceText(string resourceName, string name, params object[] param)
        {
            return CText.GetTextParams(Assembly.GetExecutingAssembly(), _rootNameSpace + "." + resourceName, name, param);
        }

        public static string GetText(string name)
        {
            return CText.GetText(Assembly.GetExecutingAssembly(), _rootNameSpace + "." + _globalResourceName, name);
        }

        /// <summary>
        /// Same lookup as the one-argument overload, but the arguments go to CText.GetTextParams
        /// together with the text.
        /// </summary>
        public static string GetText(string name, params object[] param)
        {
            return CText.GetTextParams(Assembly.GetExecutingAssembly(), _rootNameSpace + "." + _globalResourceName, name, param);
        }
    }
}
