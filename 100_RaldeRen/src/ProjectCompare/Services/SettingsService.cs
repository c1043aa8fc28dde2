using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Xml;
using RaldeRen.Localization;

namespace RaldeRen.ProjectCompare.Services;

/// <summary>
/// Implements the settings service.
/// </summary>
public class SettingsService : ISettingsService
{
    private string fileName;
    private string rootName;

    /// <summary>
    /// Keys are full dotted paths such as "Window.Main.Width"; the part after the last dot is the
    /// value name, the rest is its path.
    /// </summary>
    private Dictionary<string, string> values = new Dictionary<string, string>();
    public char PathSeparator => '.';

    /// <summary>
    /// Gets a value for an specific path and name.
    /// </summary>
    /// <typeparam name="T">Type of the value. String or "convertible to string"</typeparam>
    /// <param name="path">The path string using "about" a 'dot' as path separator</param>
    /// <param name="name">Value name</param>
    /// <param name="defaultValue">The default value returned if the value is not available</param>
    /// <returns>A value, if this does't exist it returns a default value</returns>
    public T GetValue<T>(string path, string name, T defaultValue) where T : IConvertible
    {
        // With an empty path the key becomes ".name", which differs from the "name" key that
        // loading writes for root attributes.
        string pathName = path + PathSeparator + name;
        if (!values.TryGetValue(pathName, out string? value))
        {
            return defaultValue;
        }
        try
        {
            // Enums are parsed by name; other types use invariant culture so stored numbers read
            // the same on every locale.
            return typeof(T).IsEnum
                ? (T)Enum.Parse(typeof(T), value)
                : (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }
        catch
        {
            // Any parse or conversion failure falls back to the default rather than throwing to
            // the caller.
            return defaultValue;
        }
    }

    /// <summary>
    /// Sets a value for an specific path and name.
    /// </summary>
    /// <typeparam name="T">Type of the value. String or "convertible to string"</typeparam>
    /// <param name="path">The path string using "about" a 'dot' as path separator</param>
    /// <param name="name">Value name</param>
    /// <param name="value">The value</param>
    public void SetValue<T>(string path, string name, T value) where T : IConvertible
    {
        var fullPath = path + PathSeparator + name;
        // Converted with invariant culture so that GetValue can read the string back on any
        // locale.
        values[fullPath] = (string)Convert.ChangeType(
            value,
            typeof(string),
            CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Returns all names in the specified path that starts with the name filter.
    /// </summary>
    /// <param name="path">The configuration path to check</param>
    /// <param name="nameFilter">The filter all returned names</param>
    /// <returns>A list of the found names.</returns>
    public List<string> GetNames(string path, string nameFilter)
    {
        var names = new List<string>();
        foreach (string pathName in values.Keys)
        {
            // A key without a separator gives -1 here, and Substring then throws.
            int sepIndex = pathName.LastIndexOf(PathSeparator);
            string pathPart = pathName.Substring(0, sepIndex);
            string namePart = pathName.Substring(sepIndex + 1);
            // Only direct names are matched; a key under a deeper path has a different path part
            // and is skipped.
            if (pathPart == path && namePart.StartsWith(nameFilter))
            {
                names.Add(namePart);
            }
        }
        return names;
    }

    /// <summary>
    /// Gets all direct children configuration paths of the specified path.
    /// </summary>
    /// <param name="startPath">The configuration path to check</param>
    /// <param name="pathFilter">The filter all returned sub paths</param>
    /// <returns>A list of the found paths.</returns>
    public List<string> GetPaths(string startPath, string pathFilter)
    {
        var paths = new List<string>();
        foreach (string pathName in values.Keys)
        {
            int sepIndex = pathName.LastIndexOf(PathSeparator);
            // Finds the dot before the last path segment; for "A.B.c" the segments give path "A"
            // and subPath "B".
            int sepIndex2 = pathName.LastIndexOf(PathSeparator, sepIndex - 1);
            // A key with only one dot has no parent path, so its parent is taken as the empty
            // string.
            string path = sepIndex2 == -1 ? string.Empty : pathName.Substring(0, sepIndex2);
            string subPath = pathName.Substring(sepIndex2 + 1, sepIndex - sepIndex2 - 1);
            string path2 = path + PathSeparator + subPath;
            // Several values under the same sub path would otherwise add the same path repeatedly.
            if (path == startPath && subPath.StartsWith(pathFilter) && !paths.Contains(path2))
            {
                paths.Add(path2);
            }
        }
        return paths;
    }

    /// <summary>
    /// Removes a whole configuration path.
    /// </summary>
    /// <param name="path">The configuration path to remove.</param>
    public void Remove(string path)
    {
        foreach (string key in values.Keys.ToList())
        {
            // The prefix must be followed by a separator, so only keys below the path are removed.
            if (key.StartsWith(path + PathSeparator))
            {
                values.Remove(key);
            }
        }
    }

    /// <summary>
    /// Removes configuration value for a specific name.
    /// </summary>
    /// <param name="path">The configuration path of the name to remove.</param>
    /// <param name="name">The name to remove.</param>
    public void Remove(string path, string name)
    {
        var fullName = path + PathSeparator + name;
        values.Remove(fullName);
    }

    /// <summary>
    /// Loads configuration from XML file.
    /// </summary>
    /// <param name="fileName">XML file name where the configuration is stored.</param>
    /// <param name="rootName">The name of the root tag.</param>
    public void Load(string fileName, string rootName, Tools.INotification? notification = null)
    {
        // File and root names are kept so that Save writes back to the same file with the same
        // root tag.
        this.fileName = fileName;
        this.rootName = rootName;
        var xmlDoc = new XmlDocument();
        if (File.Exists(fileName))
        {
            try
            {
                xmlDoc.Load(fileName);
            }
            catch (Exception ex)
            {
                // Without a notification the load error is swallowed silently and defaults are
                // used.
                if (notification != null)
                {
                    notification.Journalize($"Load error for configuration '{fileName}'", ex);
                    string? product = Assembly.GetEntryAssembly()!.GetCustomAttributes(typeof(AssemblyProductAttribute)).OfType<AssemblyProductAttribute>().FirstOrDefault()?.Product;
                    _ = MessageBox.Show(
                      TextRes.GetText("MsgLoadErrorConfiguration", fileName, notification.LogFileName),
                      product,
                      MessageBoxButton.OK,
                      MessageBoxImage.Warning);
                }
                // A corrupt file is replaced by an empty root, so all values fall back to their
                // defaults.
                _ = xmlDoc.AppendChild(xmlDoc.CreateElement(rootName));
            }
        }
        else
        {
            _ = xmlDoc.AppendChild(xmlDoc.CreateElement(rootName));
        }
        // Values are added to the existing dictionary; loading twice with the same keys makes Add
        // throw.
        ReadElement(values, "", xmlDoc.DocumentElement!);
    }

    // recursive method
    private static void ReadElement(Dictionary<string, string> dic, string path, XmlElement xElement)
    {
        if (!string.IsNullOrEmpty(path))
        {
            // The root element contributes no path segment, so its attributes become keys without
            // a leading dot.
            path += ".";
        }
        foreach (XmlAttribute xAttrib in xElement.Attributes)
        {
            // Attributes become values; element names become path segments.
            dic.Add(path + xAttrib.Name, xAttrib.Value);
        }
        // Only element nodes are read; text or comment nodes are skipped.
        foreach (XmlElement xChildElement in xElement.ChildNodes.OfType<XmlElement>())
        {
            ReadElement(dic, path + xChildElement.Name, xChildElement);
        }
    }

    /// <summary>
    /// Save configuration to XML file.
    /// </summary>
    public void Save()
    {
        var xmlDoc = new XmlDocument();
        _ = xmlDoc.AppendChild(xmlDoc.CreateElement(rootName));
        foreach (KeyValuePair<string, string> entry in values)
        {
            // Every segment but the last is an element, the last is an attribute; "A.B.c" becomes
            // <A><B c="..."/></A> below the root.
            string[] nameParts = entry.Key.Split(new char[] { PathSeparator });

            var xElem = xmlDoc.DocumentElement!;
            for (var i = 0; i < nameParts.Length - 1; i++)
            {
                // An existing child element is reused, so keys sharing a path end up in one
                // element.
                var xe = xElem[nameParts[i]];
                if (xe == null)
                {
                    xe = xmlDoc.CreateElement(nameParts[i]);
                    _ = xElem.AppendChild(xe);
                }
                xElem = xe;
            }
            var xAttrib = xElem.Attributes[nameParts[nameParts.Length - 1]];
            if (xAttrib == null)
            {
                xAttrib = xmlDoc.CreateAttribute(nameParts[nameParts.Length - 1]);
                _ = xElem.Attributes.Append(xAttrib);
            }
            xAttrib.Value = (string)Convert.ChangeType(entry.Value, typeof(string), CultureInfo.InvariantCulture);
        }

        // A save failure is only shown to the user; the in-memory values stay unchanged.
        try
        {
            xmlDoc.Save(fileName);
        }
        catch (Exception ex)
        {
            string? product = Assembly.GetEntryAssembly()!.GetCustomAttributes(typeof(AssemblyProductAttribute)).OfType<AssemblyProductAttribute>().FirstOrDefault()?.Product;
            _ = MessageBox.Show(
                TextRes.GetText("exSaveConfiguration", fileName, ex.Message),
                product,
                MessageBoxButton.OK,
                MessageBoxImage.Warning);
        }
    }
}
