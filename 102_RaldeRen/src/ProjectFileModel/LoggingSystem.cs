/*
 * A logging system that owns one configuration plus two lazily created collections, one of
 * categories and one of storage-handler configurations. Categories form a tree that is searched by
 * hierarchical full name through each group's nested Categories. An event is found by name inside
 * the category it resolves to. Localizable keys prefixed "@LoggingSystem.Categories." or
 * "@LoggingSystem.Events." are reduced to a full name and resolved against that same category
 * tree.
 */
using System;
using System.Linq;
using RaldeRen.ProjectFileModel.Internals;

namespace RaldeRen.ProjectFileModel
{
    public class LoggingSystem : SystemBase
    {
        private LoggingConfig config;
        private CategoryCollection categories;
        private StorageHandlerConfigurationCollection storageHandlerConfigurations;

        public LoggingSystem()
        {
            this.Config = new LoggingConfig();
        }

        public LoggingConfig Config
        {
            get { return this.config; }
            // Assigning a value reparents the new config to this system under the name "Config". A
            // null value is stored without calling SetParent.
            set
            {
                this.config = value;
                this.config?.SetParent(this, nameof(Config));
            }
        }

        public CategoryCollection Categories
        {
            // Created on first access with this system as owner, so the getter never returns null.
            get { return this.categories ?? (this.categories = new CategoryCollection(this)); }
        }

        public StorageHandlerConfigurationCollection StorageHandlerConfigurations
        {
            get { return this.storageHandlerConfigurations ?? (this.storageHandlerConfigurations = new StorageHandlerConfigurationCollection(this)); }
        }

        public EventItem GetEvent(string categoryFullName, string eventName)
        {
            var category = this.GetCategory(categoryFullName);
            if (category == null)
            {
                return null;
            }

            // Returns null when the category is missing or holds no event with exactly this name.
            // With duplicate names, the first match wins.
            return category.Events.FirstOrDefault(e => e.Name == eventName);
        }

        public Category GetCategory(string categoryFullName)
        {
            return this.Categories.FindHierarchicalGroupByFullName(categoryFullName, category => category.Categories);
        }

        public override bool TryGetHierarchicalItemByLocalizableName(string localizableKey, out IHierarchicalItem hierarchicalItem)
        {
            hierarchicalItem = null;
            // Keys without the system prefix are rejected before any prefix stripping is tried.
            if (!localizableKey.StartsWith("@LoggingSystem"))
            {
                return false;
            }

            if (localizableKey.TryGetFullName("@LoggingSystem.Categories.", out string fullName))
            {
                hierarchicalItem = this.Categories.FindHierarchicalGroupByFullName(fullName, grp => grp.Categories);
                // Returns true once the prefix matches, even when no group is found, so a true
                // result can come with a null hierarchicalItem.
                return true;
            }

            if (localizableKey.TryGetFullName("@LoggingSystem.Events.", out fullName))
            {
                hierarchicalItem = this.Categories.FindHierarchicalItemByFullName(fullName, grp => grp.Categories, grp => grp.Events);
                return true;
            }

            return false;
        }
    }
}
