using System;

namespace MelveLor.Development.Services
{
    public partial class Settings
    {
        /// <summary>
        /// Declares a global setting a class reads through GlobalSettings.GetValue: its section
        /// path, name and default, and how the settings editor shows it.
        /// </summary>
        [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
        public sealed class GlobalSettingAttribute : Attribute
        {
            public GlobalSettingAttribute(string path, string name, object defaultValue)
            {
                Path = path;
                Name = name;
                DefaultValue = defaultValue;
            }

            public string Path { get; private set; }
            public string Name { get; private set; }
            public object DefaultValue { get; private set; }
            public string Author { get; set; }
            public string DisplayName { get; set; }
            public string Description { get; set; }
            public string CompanyAndProduct { get; set; }
        }
    }
}
