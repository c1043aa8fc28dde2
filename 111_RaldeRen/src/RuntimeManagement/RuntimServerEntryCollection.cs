/*
 * Loads the project server entry descriptions into a collection keyed by each entry's Key. A file
 * in the common data directory takes the place of the embedded default.
 */
using System.Collections.ObjectModel;
using System.IO;
using RaldeRen.ProjectFileModel;
using RaldeRen.Resources;
using RaldeRen.Xaml;

namespace RaldeRen.RuntimeManagement
{
    public class RuntimServerEntryCollection : KeyedCollection<string, ProjectServerEntryDescription>
    {
        /// <summary>
        /// KeyedCollection throws on a duplicate key when an item is added.
        /// </summary>
        protected override string GetKeyForItem(ProjectServerEntryDescription item)
        {
            return item.Key;
        }

        internal static RuntimServerEntryCollection Load(string commonDataDirectory)
        {
            var fileName = "ProjectServerConfiguration.xaml";
            var fileLocation = Path.Combine(commonDataDirectory, fileName);

            // The stream is disposed once deserialization ends, whichever source it came from.
            using (Stream fs = File.Exists(fileLocation) ? File.OpenRead(fileLocation) : EmbeddedResources.GetResourceFile(fileName))
            {
                return (RuntimServerEntryCollection)new XamlObjectDeserializer
                {
                    LazyCollectionInitializationEnabled = false,
                }.Deserialize(fs, typeof(RuntimServerEntryCollection));
            }
        }
    }
}
