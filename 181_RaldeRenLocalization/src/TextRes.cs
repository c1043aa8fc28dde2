using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace RaldeRen.Localization
{
    /// <summary>
    /// The texts of the tools' user interfaces, looked up by key. They are read once from the
    /// embedded table Texts.txt (one "key=text" a line, {0}.. for the arguments). A key without a
    /// text gives the key itself, followed by its arguments.
    /// </summary>
    public static class TextRes
    {
        private static readonly Dictionary<string, string> Texts = Read();

        private static Dictionary<string, string> Read()
        {
            var texts = new Dictionary<string, string>(StringComparer.Ordinal);
            using (var stream = typeof(TextRes).Assembly.GetManifestResourceStream("RaldeRen.Localization.Texts.txt"))
            using (var reader = new StreamReader(stream))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    int index = line.IndexOf('=');
                    if (index <= 0 || line.StartsWith("#")) continue;
                    texts[line.Substring(0, index)] = line.Substring(index + 1).Replace("\\n", Environment.NewLine);
                }
            }
            return texts;
        }

        public static string GetText(string key, params object[] args)
        {
            if (key != null && Texts.TryGetValue(key, out string text))
            {
                return args == null || args.Length == 0 ? text : string.Format(CultureInfo.CurrentCulture, text, args);
            }
            return args == null || args.Length == 0 ? key : key + ": " + string.Join(", ", args);
        }

        /// <summary>
        /// Sets the texts of a form's controls that have one under "FormName.ControlName".
        /// </summary>
        public static void LoadTexts(Control form)
        {
            LoadTexts(form.Name, form.Controls);
        }

        private static void LoadTexts(string formName, Control.ControlCollection controls)
        {
            foreach (Control control in controls)
            {
                if (!string.IsNullOrEmpty(control.Name) && Texts.TryGetValue(formName + "." + control.Name, out string text))
                {
                    control.Text = text;
                }
                LoadTexts(formName, control.Controls);
            }
        }
    }
}
