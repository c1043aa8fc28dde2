using System.Collections.Generic;
using System.Reflection;

namespace RaldeRen.Runtime
{
    /// <summary>
    /// Builds the settings dictionary of a configuration section (ProjectServerConfigurationProvider)
    /// from the objects that make up the section: each public readable property of each object is
    /// one entry, and a later object's property replaces an earlier one of the same name.
    /// </summary>
    internal static class ConfigurationDictionaryExtensions
    {
        public static IDictionary<string, object> ToDictionary(this IEnumerable<object> sources)
        {
            var dictionary = new Dictionary<string, object>();
            foreach (var source in sources)
            {
                if (source == null)
                {
                    continue;
                }

                foreach (var property in source.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (property.CanRead && property.GetIndexParameters().Length == 0)
                    {
                        dictionary[property.Name] = property.GetValue(source);
                    }
                }
            }

            return dictionary;
        }
    }
}
