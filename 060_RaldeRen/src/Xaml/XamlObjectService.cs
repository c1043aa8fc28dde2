using System;
using System.IO;
using System.Xml;

namespace RaldeRen.Xaml
{
    /// <summary>
    /// Blocking helpers built on the synchronous serializer and deserializer.
    /// </summary>
    public static class XamlObjectService
    {
        /// <summary>
        /// Load the object with the complete object-graph from a Xaml file
        /// </summary>
        /// <typeparam name="T">Type of root node of the existing Xaml file</typeparam>
        /// <param name="fileName">Name of the file including its absolute path</param>
        /// <returns>Hydrate object graph with data from file</returns>
        public static T Load<T>(string fileName)
        {
            // A missing file returns default(T), which is null for reference types. A root of
            // another type throws InvalidCastException at the cast.
            if (File.Exists(fileName))
            {
                using (FileStream readStream = File.OpenRead(fileName))
                {
                    return (T)XamlSerializer.CreateDeserializer().Deserialize(readStream, typeof(T));
                }
            }
            return default(T);
        }

        /// <summary>
        /// Create or overwrite a XAML file containing the data from current object-graph
        /// </summary>
        /// <param name="fileName">Name of the file including its absolute path</param>
        /// <param name="objectInstance">Root object to serialize</param>
        public static void Save(string fileName, object objectInstance)
        {
            // This indents with tabs, unlike SerializeAsync, which uses one space.
            // XmlWriter.Create overwrites an existing file.
            var settings = new XmlWriterSettings(); settings.Indent = true; settings.IndentChars = "\t";
            using (var writeStream = XmlWriter.Create(fileName, settings))
            {
                XamlSerializer.CreateSerializer().Serialize(writeStream, objectInstance);
            }
        }

    }
}
