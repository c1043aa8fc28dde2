/*
 * Looks up localized strings and fills dialog controls with text, either from the shared global
 * text source or from a resource set in this assembly whose name is the namespace prefix plus a
 * resource name. Every method is a stateless static wrapper over CText that adds
 * Assembly.GetExecutingAssembly() and that prefix.
 */
using System.Reflection;
using System.Windows.Forms;
using MelveLor.Development;

namespace MelveLor.PDB.Development.PropertyPages
{
    internal class GTH
    {
        /// <summary>
        /// The methods below spell this prefix as a literal rather than reading the constant, so
        /// editing the constant alone changes no lookup.
        /// </summary>
        public const string gscDefaultNameSpace = "MelveLor.PDB.Development.PropertyPages";

        #region MessageBox

        /// <summary>
        /// The definition name is passed as a format argument to the msgDefinitionExists entry of
        /// the Texts resource.
        /// </summary>
        public static string MessageDefinitionExists(string definitionname)
        {
            return CText.GetTextParams(Assembly.GetExecutingAssembly(), "MelveLor.PDB.Development.PropertyPages.Texts", "msgDefinitionExists", definitionname);
        }

        public static string MessageDefinitionExistsCaption
        {
            get
            {
                return CText.GetTextParams(Assembly.GetExecutingAssembly(), "MelveLor.PDB.Development.PropertyPages.Texts", "msgDefinitionExistsCaption");
            }
        }



        #endregion MessageBox

        #region Global Text

        public static string GetMyGlobalText(string name)
        {
            return CText.GetText(name);
        }

        /// <summary>
        /// resourceName is appended to the namespace, so "Texts" resolves to
        /// "MelveLor.PDB.Development.PropertyPages.Texts".
        /// </summary>
        public static string GetMyText(string resourceName, string name)
        {
            return CText.GetText(Assembly.GetExecutingAssembly(), "MelveLor.PDB.Development.PropertyPages." + resourceName, name);
        }

        public static string GetMyGlobalTextParams(string name, params object[] args)
        {
            return CText.GetTextParams(name, args);
        }

        public static string GetMyTextParams(string resourceName, string name, params object[] args)
        {
            return CText.GetTextParams(Assembly.GetExecutingAssembly(), "MelveLor.PDB.Development.PropertyPages." + resourceName, name, args);
        }

        #endregion Global Text

        #region Dialog Text

        /// <summary>
        /// Global texts load only when globalTexts is true, and before this assembly's resource
        /// named by resourceName.
        /// </summary>
        public static void LoadDialogTexts(string resourceName, Control rootControl, bool globalTexts)
        {
            if (globalTexts)
                CText.LoadTexts(rootControl);

            CText.LoadTexts(Assembly.GetExecutingAssembly(), "MelveLor.PDB.Development.PropertyPages." + resourceName, rootControl);
        }

        #endregion Dialog Text
    }
}
