/*
 * Keeps settings as a flat dictionary of dotted keys. The segment after the last dot names an XML
 * attribute, and the segments before it name the nested elements below the root.
 * ConfigurationFactory.Load fills the dictionary from a file, and the getters and setters work
 * only on that dictionary. Save hands the instance back to the factory, which rebuilds the whole
 * document from the keys and writes it to FileName under an element named RootName.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;

namespace RaldeRen.Tools
{
    public class Configuration
    {
        /// <summary>
        /// Maps path.name to the attribute text; keys filled by Load leave out the root element's
        /// name.
        /// </summary>
        internal Dictionary<string, string> Values = new Dictionary<string, string>();
        public const char PathSeparator = '.';
        public string FileName;
        public string RootName;

        /// <summary>
        /// Returns defaultValue when the key is absent or the text does not convert. Enums go
        /// through Enum.Parse, other types through Convert.ChangeType with the invariant culture,
        /// so a stored "1.5" reads as 1.5 for a double under any thread culture.
        /// </summary>
        public T GetValue<T>(string path, string name, T defaultValue) where T : IConvertible
        {
            string value;
            string key = path + '.' + name;
            if (!Values.TryGetValue(key, out value))
            {
                return defaultValue;
            }
            try
            {
                if (typeof(T).IsEnum) return (T)Enum.Parse(typeof(T), value);
                // Konvertiert unabhängig der Kultur, damit invariante Datumsformate usw. konvertiert werden können
                return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);

            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Adds or overwrites the key; 1.5 is stored as "1.5" in every culture, the form GetValue
        /// reads back.
        /// </summary>
        public void SetValue<T>(string path, string name, T value) where T : IConvertible
        {
            string key = path + '.' + name;
            // Konvertiert unabhängig der Kultur, damit invariante Datumsformate usw. konvertiert werden können
            Values[key] = (string)Convert.ChangeType(value, typeof(string), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Splits each key at its last dot and keeps the names whose path equals path and that
        /// start with nameFilter; an empty filter matches all. Keys Window.Left and Window.Pos.X
        /// with path Window give only Left.
        /// </summary>
        public List<string> GetNames(string path, string nameFilter)
        {
            var names = new List<string>();
            foreach (var key in Values.Keys)
            {
                int index = key.LastIndexOf('.');
                string entryPath = key.Substring(0, index);
                string entryName = key.Substring(index + 1);
                if (entryPath == path && entryName.StartsWith(nameFilter))
                {
                    names.Add(entryName);
                }
            }
            return names;
        }

        /// <summary>
        /// Takes the second-last segment of each key whose parent path equals startPath and lists
        /// it once. Keys Window.Left and Window.Pos.X give Window for startPath "" (indexLast 6,
        /// indexFirst -1) and Pos for startPath Window (indexLast 10, indexFirst 6).
        /// </summary>
        public List<string> GetPaths(string startPath, string pathFilter)
        {
            var paths = new List<string>();
            foreach (var key in Values.Keys)
            {
                int indexLast = key.LastIndexOf('.');
                // Searching before indexLast finds the dot that ends the parent path, or -1 for
                // an element directly below the root.
                int indexFirst = key.LastIndexOf('.', indexLast - 1);
                string entryPath = indexFirst < 0 ? "" : key.Substring(0, indexFirst);
                string entryName = key.Substring(indexFirst + 1, indexLast - indexFirst - 1);
                if (entryPath == startPath && entryName.StartsWith(pathFilter))
                {
                    if (!paths.Contains(entryName))
                    {
                        paths.Add(entryName);
                    }
                }
            }
            return paths;
        }

        public void Remove(string path)
        {
            // ToList copies the keys first, because removing from a Dictionary while enumerating
            // its keys throws.
            foreach (var key in Values.Keys.ToList())
            {
                // Matches the direct attributes and all nested keys of path.
                if (key.StartsWith(path + '.'))
                {
                    Values.Remove(key);
                }
            }
        }

        public void Remove(string path, string name)
        {
            string key = path + '.' + name;
            Values.Remove(key);
        }

        public void Save()
        {
            ConfigurationFactory.Save(this);
        }
    }

    internal static class ConfigurationFactory
    {
        /// <summary>
        /// A missing file is not an error and gives an empty configuration under a new root named
        /// rootName. An unreadable file is reported through notification when one is given and also
        /// gives an empty one, which the next Save writes over the file.
        /// </summary>
        public static Configuration Load(string fileName, string rootName, INotification notification = null)
        {
            var configuration = new Configuration();
            configuration.FileName = fileName;
            configuration.RootName = rootName;
            var xDoc = new XmlDocument();
            // With no resolver, no external DTDs or entities are fetched while loading.
            xDoc.XmlResolver = null;
            if (File.Exists(fileName))
            {
                try
                {
                    xDoc.Load(fileName);
                }
                catch (Exception exception)
                {
                    if (notification != null)
                    {
                        notification.Journalize("Load error for configuration '" + fileName + "'", exception);
                    }
                    xDoc.AppendChild(xDoc.CreateElement(rootName));
                }
            }
            else
            {
                xDoc.AppendChild(xDoc.CreateElement(rootName));
            }
            ReadElement(configuration.Values, "", xDoc.DocumentElement);
            return configuration;
        }

        /// <summary>
        /// Adds each attribute under the dotted path of its elements, depth first:
        /// &lt;Root&gt;&lt;Window&gt;&lt;Pos X="3"/&gt;&lt;/Window&gt;&lt;/Root&gt; gives
        /// Window.Pos.X = "3". Dictionary.Add throws when two sibling elements of one name carry
        /// the same attribute, as both map to one key.
        /// </summary>
        static void ReadElement(Dictionary<string, string> dic, string path, XmlElement xElement)
        {
            if (!string.IsNullOrEmpty(path)) path += ".";
            foreach (XmlAttribute xAttribute in xElement.Attributes)
            {
                dic.Add(path + xAttribute.Name, xAttribute.Value);
            }
            // Non-element children, such as comments or text, are skipped.
            foreach (XmlElement xChild in xElement.ChildNodes.OfType<XmlElement>())
            {
                ReadElement(dic, path + xChild.Name, xChild);
            }
        }

        /// <summary>
        /// Rebuilds the document from the keys alone, so comments and attribute-less elements of
        /// the old file are not kept. For each key, every segment but the last is found as the
        /// first child element of that name or created, and the last segment becomes an attribute.
        /// </summary>
        public static void Save(Configuration configuration)
        {
            var xDoc = new XmlDocument();
            xDoc.AppendChild(xDoc.CreateElement(configuration.RootName));
            foreach (var entry in configuration.Values)
            {
                string[] names = entry.Key.Split(new char[] { Configuration.PathSeparator });
                XmlElement xElement = xDoc.DocumentElement;
                for (int i = 0; i < names.Length - 1; i++)
                {
                    var xElem = xElement[names[i]];
                    if (xElem == null) // Element nicht vorhanden, neu hinzufügen.
                    {
                        xElem = xDoc.CreateElement(names[i]);
                        xElement.AppendChild(xElem);
                    }
                    xElement = xElem;
                }
                XmlAttribute xAttribute = xElement.Attributes[names[names.Length - 1]];
                if (xAttribute == null)  // Attribut nicht vorhanden, neu hinzufügen.
                {
                    xAttribute = xDoc.CreateAttribute(names[names.Length - 1]);
                    xElement.Attributes.Append(xAttribute);
                }
                // Konvertiert unabhängig der Kultur, damit invariante Datumsformate usw. konvertiert werden können
                xAttribute.Value = (string)Convert.ChangeType(entry.Value, typeof(string), CultureInfo.InvariantCulture);
            }
            try
            {
                xDoc.Save(configuration.FileName);
            }
            catch (Exception)
            {
                // Fehler tritt auf, wenn die Zieldatei z.B. schreibgeschützt ist. Dann nur Save übergehen.
            }
        }
    }
}
