using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using MelveLor.Development.Services;

namespace MelveLor.Development
{
    public partial class SettingsSection
    {
        public SettingsSection GetSection(string path)
        {
            return GetSection(path, false);
        }

        /// <summary>
        /// The value converted to T (invariant culture); the default when it is missing.
        /// </summary>
        public T GetValue<T>(string name, T defaultValue)
        {
            string value = GetValue(name, null);
            return value == null ? defaultValue : (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(value);
        }

        public void SetValue<T>(string name, T value)
        {
            XElement valueElement = element.Elements(ValueElement).FirstOrDefault(e => (string)e.Attribute(NameAttribute) == name);
            if (valueElement == null)
            {
                valueElement = new XElement(ValueElement, new XAttribute(NameAttribute, name));
                element.Add(valueElement);
            }
            valueElement.Value = value == null ? "" : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Removes the section under the '/'-separated path with everything in it.
        /// </summary>
        public void DeleteSection(string path)
        {
            int last = path.LastIndexOf('/');
            SettingsSection parent = last < 0 ? this : GetSection(path.Substring(0, last), false);
            if (parent == null)
            {
                return;
            }
            string name = path.Substring(last + 1);
            parent.element.Elements(SectionElement).Where(e => (string)e.Attribute(NameAttribute) == name).Remove();
        }

        /// <summary>
        /// The value under the section path; with create, a missing value is stored as the default.
        /// </summary>
        public T GetValue<T>(string path, string name, T defaultValue, bool create)
        {
            SettingsSection section = GetSection(path, create);
            if (section == null)
            {
                return defaultValue;
            }
            if (create && section.GetValue(name, null) == null)
            {
                section.SetValue(name, defaultValue);
            }
            return section.GetValue(name, defaultValue);
        }

        public void SetValue<T>(string path, string name, T value)
        {
            GetSection(path, true).SetValue(name, value);
        }
    }

    /// <summary>
    /// The settings file of one project, &lt;project folder&gt;\&lt;project name&gt;.settings: the studio's
    /// settings that belong to the project (channel browser settings, system data options). It is
    /// written back whenever one of its values changes.
    /// </summary>
    public class SettingsFile : SettingsSection
    {
        private readonly XDocument document;
        private readonly string fileName;

        private SettingsFile(XDocument document, string fileName)
            : base(document.Root)
        {
            this.document = document;
            this.fileName = fileName;
            document.Changed += (sender, e) => Save();
        }

        public static SettingsFile Load(string fileName)
        {
            XDocument document = File.Exists(fileName) ? XDocument.Load(fileName) : new XDocument(new XElement("Settings"));
            return new SettingsFile(document, fileName);
        }

        public void Save()
        {
            document.Save(fileName);
        }
    }
}

namespace MelveLor.Development.Services
{
    public partial class Settings
    {
        private static readonly Dictionary<string, SettingsFile> projectSettings = new Dictionary<string, SettingsFile>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The settings file of a project, opened once per process.
        /// </summary>
        public static SettingsFile GetProjectSettings(MelveLor.PDB.IProjectInfo projectInfo)
        {
            string fileName = Path.Combine(projectInfo.ProjectPath ?? "", projectInfo.ProjectName + ".settings");
            lock (projectSettings)
            {
                SettingsFile file;
                if (!projectSettings.TryGetValue(fileName, out file))
                {
                    file = SettingsFile.Load(fileName);
                    projectSettings.Add(fileName, file);
                }
                return file;
            }
        }

        /// <summary>
        /// The studio's global settings on this computer, read from the fixed settings file.
        /// </summary>
        public static class GlobalSettings
        {
            /// <summary>
            /// The company and product the development environment's global settings are kept under.
            /// </summary>
            public const string VisionDevEnvCompanyAndProduct = "RaldeRen/Development";

            public static T GetValue<T>(string path, string name, T defaultValue, bool create = false)
            {
                SettingsSection root = GlobalSettingsFixed;
                return root == null ? defaultValue : root.GetValue(path, name, defaultValue, create);
            }
        }
    }
}
