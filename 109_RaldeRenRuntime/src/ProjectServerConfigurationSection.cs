/*
 * Maps the "components" element of an app config section to a collection of runtime component
 * entries edited with add, remove and clear. As the default collection, its entries may sit
 * directly inside the section.
 */
using System.Configuration;

using RaldeRen.Runtime.Shared;

namespace RaldeRen.Runtime
{
    public class ProjectServerConfigurationSection : ConfigurationSection
    {
        [ConfigurationProperty("components", IsDefaultCollection = true)]
        [ConfigurationCollection(
            typeof(RuntimeComponentsCollection),
            AddItemName = "add",
            ClearItemsName = "clear",
            RemoveItemName = "remove")]
        public RuntimeComponentsCollection Components
        {
            get => (RuntimeComponentsCollection)this["components"];
        }
    }
}
