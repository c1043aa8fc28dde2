/*
 * Finds hierarchical items by localizable key through the project file's LanguageSystem and caches
 * each one it finds in two dictionaries: one keyed by localizable key, one keyed by the item's
 * hierarchical item key. A key with no match is not cached, so each later lookup for it queries
 * the language system again. projectFile must be set before any lookup misses the cache.
 */
using System.Collections.Generic;
using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;
using RaldeRen.Runtime;

namespace RaldeRen.Runtime
{
    public class ProjectFileModelObjectService : IProjectFileModelObjectService
    {
        private ProjectFile projectFile;
        private void Initialize(ProjectFile projectFile)
        {
            this.projectFile = projectFile;
        }

        private Dictionary<string, IHierarchicalItem> projectFileModelObjects = new Dictionary<string, IHierarchicalItem>();
        private Dictionary<string, IHierarchicalItem> localizableKeyObjects = new Dictionary<string, IHierarchicalItem>();

        public IHierarchicalItem GetProjectFileModelObjectByLocalizableKey(string localizableKey)
        {
            if (localizableKeyObjects.ContainsKey(localizableKey))
            {
                return localizableKeyObjects[localizableKey];
            }

            var system = this.projectFile.GetSystemOrDefault<LanguageSystem>();
            // Without a language system the result is null and nothing is cached.
            if (system == null)
            {
                return null;
            }

            var item = system.GetHierarchicalItemByLocalizableKey(localizableKey);

            if (item != null)
            {
                localizableKeyObjects.Add(localizableKey, item);
                var id = item.GetHierarchicalItemKey();
                // Several localizable keys can lead to the same item, so only the first one is
                // stored under its id; a second Add would throw.
                if (!projectFileModelObjects.ContainsKey(id))
                {
                    projectFileModelObjects.Add(id, item);
                }
            }
            return item;
        }
    }
}
