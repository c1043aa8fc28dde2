/*
 * Gives this assembly's dialogs and messages their localized texts by passing lookups to CText.
 * "Global" methods use CText's shared texts. The other methods read a resource in the executing
 * assembly, named by appending a resource name to this namespace. Parameterized variants pass
 * their arguments on so the text can be filled in.
 */
using System.Reflection;
using System.Windows.Forms;

namespace MelveLor.PDB.Development.PropertyPages
{
    /// <summary>
    /// global text helper class
    /// </summary>
    internal class GTH
    {
        public const string gscDefaultNameSpace = "MelveLor.PDB.Development.PropertyPages";

        /// <summary>
        /// Reads "msgDefinitionExists" from the Texts resource, with the definition name as its
        /// parameter, for example to fill the message text when a duplicate definition name is
        /// entered.
        /// </summary>
        public static string MessageDefinitionExists(string definitionname)
        {
            return MelveLor.Development.CText.GetTextParams(Assembly.GetExecutingAssembly(), "MelveLor.PDB.Development.PropertyPages.Texts", "msgDefinitionExists", definitionname);
        }

        public static string MessageDefinitionExistsCaption => MelveLor.Development.CText.GetTextParams(Assembly.GetExecutingAssembly(), "MelveLor.PDB.Development.PropertyPages.Texts", "msgDefinitionExistsCaption");

        #region my global texts

        public static string GetMyGlobalText(string name)
        {
            return MelveLor.Development.CText.GetText(name);
        }

        /// <summary>
        /// The resource name is appended to the namespace; for example, "Texts" gives
        /// "MelveLor.PDB.Development.PropertyPages.Texts".
        /// </summary>
        public static string GetMyText(string resourceName, string name)
        {
			return MelveLor.Development.CText.GetText(Assembly.GetExecutingAssembly(), $"MelveLor.PDB.Development.PropertyPages.{resourceName}", name);
        }

        public static string GetMyGlobalTextParams(string name, params object[] args)
        {
            return MelveLor.Development.CText.GetTextParams(name, args);
        }

        public static string GetMyTextParams(string resourceName, string name, params object[] args)
        {
            return MelveLor.Development.CText.GetTextParams(Assembly.GetExecutingAssembly(), $"MelveLor.PDB.Development.PropertyPages.{resourceName}", name, args);
        }

        /// <summary>
        /// When globalTexts is true, the shared texts are loaded into the control tree first and
        /// this assembly's resource second, so the resource texts are applied after the global
        /// ones; when false, only the resource is used.
        /// </summary>
        public static void LoadDialogTexts(string resourceName, Control rootControl, bool globalTexts)
        {
            if (globalTexts)
            {
                MelveLor.Development.CText.LoadTexts(rootControl);
            }
            MelveLor.Development.CText.LoadTexts(Assembly.GetExecutingAssembly(), $"MelveLor.PDB.Development.PropertyPages.{resourceName}", rootControl);
        }

        #endregion

    }
}
