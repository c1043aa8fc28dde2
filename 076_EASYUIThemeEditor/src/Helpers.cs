/*
 * Holds two groups of helpers: reflection and WPF visual-tree utilities, and an editor for a JSON
 * settings file. ToDictionary maps an object's component-model properties to a name-to-value table
 * filtered by type, and FindVisualChildren walks a visual tree lazily. JSONHelper reads the file
 * both as a loose JObject and as a typed AppSettings.Rootobject, edits the typed copy, then merges
 * it over the loose one, so keys the typed model lacks are kept when the file is rewritten.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System;
using System.Windows.Media;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace EASY.UI.ThemeEditor
{
    public static class ObjectToDictionaryHelper
    {
        public static IDictionary<string, object> ToDictionary(this object source)
        {
            // Passes T = object, so every property is kept except those whose value is null,
            // because null never satisfies "is object".
            return source.ToDictionary<object>();
        }

        public static IDictionary<string, T> ToDictionary<T>(this object source)
        {
            if (source == null)
                ThrowExceptionWhenSourceArgumentIsNull();

            var dictionary = new Dictionary<string, T>();
            // TypeDescriptor returns all properties, including those marked Browsable(false), so a
            // Theme with T = Color yields its hidden colors too; a getter that throws aborts the
            // whole call.
            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(source))
                AddPropertyToDictionary<T>(property, source, dictionary);
            return dictionary;
        }

        private static void AddPropertyToDictionary<T>(PropertyDescriptor property, object source, Dictionary<string, T> dictionary)
        {
            object value = property.GetValue(source);
            if (IsOfType<T>(value))
                dictionary.Add(property.Name, (T)value);
        }

        private static bool IsOfType<T>(object value)
        {
            return value is T;
        }

        private static void ThrowExceptionWhenSourceArgumentIsNull()
        {
            throw new ArgumentNullException("source", "Unable to convert object to a dictionary. The source object is null.");
        }

        public static IEnumerable<T> FindVisualChildren<T>(DependencyObject depObj) where T : DependencyObject
        {
            if (depObj != null)
            {
                // Pre-order and depth first: a match is yielded before its descendants, and
                // recursion also enters non-matching children. Nothing runs until enumeration, and
                // a null root yields an empty sequence.
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                    if (child != null && child is T)
                        yield return (T)child;

                    foreach (T childOfChild in FindVisualChildren<T>(child))
                        yield return childOfChild;
                }
            }
        }
    }

    public class JSONHelper
    {
        public static void FillAppSettings(string pathOfJsonFile, string runTimeTheme, string designTimeTheme, bool isCheckedRuntimeTheme, bool isCheckDesignTimeTheme)
        {
            if (File.Exists(pathOfJsonFile))
            {
                string jsonString = File.ReadAllText(pathOfJsonFile);
                JObject jsonObject = JObject.Parse(jsonString);
                AppSettings.Rootobject appSettings = new AppSettings.Rootobject();

                appSettings = JsonConvert.DeserializeObject<AppSettings.Rootobject>(jsonString);

                // Theme names are written only when the file already lists at least one theme and
                // the matching flag is set; otherwise both keep their file values.
                if (appSettings.UI.Themes != null && appSettings.UI.Themes.Count > 0)
                {
                    if (isCheckedRuntimeTheme)
                        appSettings.UI.RunTimeTheme = runTimeTheme;
                    if (isCheckDesignTimeTheme)
                        appSettings.UI.DesignTimeTheme = designTimeTheme;
                }

                // removeUri becomes true only when WebSocketUriParameter is null or empty and the
                // port's text is not; in every other case WebSocketPort is dropped instead. The
                // key is removed only from the object merged in, so the file keeps its existing
                // value for it.
                bool removeUri = false;
                if (string.IsNullOrEmpty(appSettings.WebSocketPort.ToString()) && !string.IsNullOrEmpty(appSettings.WebSocketUriParameter))
                    removeUri = false;
                else if (string.IsNullOrEmpty(appSettings.WebSocketUriParameter) && !string.IsNullOrEmpty(appSettings.WebSocketPort.ToString()))
                    removeUri = true;

                JObject newAppSettingsObject = JObject.FromObject(appSettings);
                string removePropertyName = removeUri ? "WebSocketUriParameter" : "WebSocketPort";
                newAppSettingsObject.Remove(removePropertyName);

                // Replace swaps whole arrays instead of merging them index by index, and Merge
                // lets null values from the typed copy overwrite existing file values.
                jsonObject.Merge(newAppSettingsObject,
                    new JsonMergeSettings()
                    {
                        MergeArrayHandling = MergeArrayHandling.Replace,
                        MergeNullValueHandling = MergeNullValueHandling.Merge,
                    });
                File.WriteAllText(pathOfJsonFile, (jsonObject).ToString(Formatting.Indented));
            }
        }

        public static void BackupAppSettings(string pathOfJsonFile)
        {
            if (!File.Exists(pathOfJsonFile))
                return;

            // Writes the copy as the file name plus .bak, overwriting any earlier backup; a
            // missing source file is a silent no-op.
            File.Copy(pathOfJsonFile, pathOfJsonFile + ".bak", true);
        }
    }
}
