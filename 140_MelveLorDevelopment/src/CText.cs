using System.Collections.Generic;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace MelveLor.Development
{
    /// <summary>
    /// The studio's text lookup: reads named texts from the resource tables embedded in the calling
    /// assembly, in the studio's language (MelveLorSettings.Instance.Culture). A text that no table
    /// holds comes back as its name.
    /// </summary>
    public static class CText
    {
        /// <summary>
        /// The studio's own table, read by the overloads without an assembly.
        /// </summary>
        private const string GlobalResourceName = "MelveLor.Development.Resources.Texts";

        private static readonly Dictionary<string, ResourceManager> resourceManagers = new Dictionary<string, ResourceManager>();

        public static string GetText(Assembly assembly, string resourceName, string name)
        {
            return Lookup(assembly, resourceName, name) ?? name;
        }

        public static string GetTextParams(Assembly assembly, string resourceName, string name, params object[] args)
        {
            string text = GetText(assembly, resourceName, name);
            return args == null || args.Length == 0 ? text : string.Format(text, args);
        }

        public static string GetText(string name)
        {
            return GetText(typeof(CText).Assembly, GlobalResourceName, name);
        }

        public static string GetTextParams(string name, params object[] args)
        {
            return GetTextParams(typeof(CText).Assembly, GlobalResourceName, name, args);
        }

        /// <summary>
        /// Sets the Text of the control and of every control inside it whose Name the table holds;
        /// the others keep their designer text.
        /// </summary>
        public static void LoadTexts(Assembly assembly, string resourceName, Control control)
        {
            if (!string.IsNullOrEmpty(control.Name))
            {
                string text = Lookup(assembly, resourceName, control.Name);
                if (text != null)
                {
                    control.Text = text;
                }
            }

            foreach (Control child in control.Controls)
            {
                LoadTexts(assembly, resourceName, child);
            }
        }

        public static void LoadTexts(Control control)
        {
            LoadTexts(typeof(CText).Assembly, GlobalResourceName, control);
        }

        private static string Lookup(Assembly assembly, string resourceName, string name)
        {
            if (assembly == null || string.IsNullOrEmpty(resourceName) || string.IsNullOrEmpty(name))
            {
                return null;
            }

            ResourceManager resourceManager;
            string key = assembly.FullName + "|" + resourceName;
            lock (resourceManagers)
            {
                if (!resourceManagers.TryGetValue(key, out resourceManager))
                {
                    resourceManager = new ResourceManager(resourceName, assembly);
                    resourceManagers.Add(key, resourceManager);
                }
            }

            try
            {
                return resourceManager.GetString(name, MelveLorSettings.Instance.Culture);
            }
            catch (MissingManifestResourceException)
            {
                return null;
            }
        }
    }
}
