using System.Reflection;
using MelveLor.Development;

namespace RaldeRen.AssetService
{
    /// <summary>
    /// Text lookup against resources embedded in this assembly.
    /// </summary>
    internal class GTH
    {
        /// <summary>
        /// Resource names are built as this namespace plus "." plus the name, e.g.
        /// "RaldeRen.AssetService.Resources.Texts". They must match the embedded resource names
        /// exactly.
        /// </summary>
        private static string _rootNameSpace = "RaldeRen.AssetService";
        private static string _globalResourceName = "Resources.Texts";

        #region method from GTH

        /// <summary>
        /// Gets the Resourcetext for a res file.
        /// </summary>
        /// <param name="resourceName">
        /// The resource file.
        /// </param>
        /// <param name="name">
        /// The Nametext in the resource file.
        /// </param>
        /// <returns>
        /// Text from the resource file
        /// </returns>
        public static string GetResourceText(string resourceName, string name)
        {
            // Looks up the text in the named resource file; the one-argument overloads below use
            // Resources.Texts instead.
            return CText.GetText(Assembly.GetExecutingAssembly(), _rootNameSpace + "." + resourceName, name);
        }

        /// <summary>
        /// Gets the Resourcetext for a res file with parameters.
        /// </summary>
        /// <param name="resourceName">
        /// The resource file.
        /// </param>
        /// <param name="name">
        /// The Nametext in the resource file.
        /// </param>
        /// <param name="param">Array of the parameters for the text</param>
        /// <returns>Text from the resource file</returns>
        public static string GetResourceText(string resourceName, string name, params object[] param)
        {
            return CText.GetTextParams(Assembly.GetExecutingAssembly(), _rootNameSpace + "." + resourceName, name, param);
        }

        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <returns>
        /// the text
        /// </returns>
        public static string GetText(string name)
        {
            // A call with only a name binds to this overload rather than the params overload
            // below.
            return CText.GetText(Assembly.GetExecutingAssembly(), _rootNameSpace + "." + _globalResourceName, name);
        }

        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="param">Array of the parameters for the text</param>
        /// <returns>
        /// the text
        /// </returns>
        public static string GetText(string name, params object[] param)
        {
            // The parameters are passed through to CText.GetTextParams for filling the text.
            return CText.GetTextParams(Assembly.GetExecutingAssembly(), _rootNameSpace + "." + _globalResourceName, name, param);
        }
        #endregion
    }
}
