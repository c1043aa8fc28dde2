/*
 * Base for configuration providers that keep named sections of name/value settings in a concurrent
 * map and expose them through IConfigurationProvider. InitializeAsync seeds the map from
 * OnGetInitialSections. Any other section is built on first request by OnCreateDictionary and then
 * cached. Value, name and section lookups all go through OnGetDictionary, which yields null when
 * building a section fails. Subclasses supply the client information and project path properties.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Collections.Concurrent;
using RaldeRen.Diagnostics;
using RaldeRen.Runtime.Shared;
using RaldeRen.RuntimeManagement;
using RaldeRen.ProjectServerExtension.Runtime;
using RaldeRen.ProjectServerExtension.Provider;

namespace RaldeRen.ProjectServerExtension.Base
{
    public abstract class ConfigurationProviderBase : IConfigurationProvider
    {
        /// <summary>
        /// Keyed by section name, each value mapping setting names to values; seeding, lazy
        /// creation and the section list all share it.
        /// </summary>
        private readonly ConcurrentDictionary<string, IDictionary<string, object>> sections = new ConcurrentDictionary<string, IDictionary<string, object>>();

       protected abstract IDictionary<string, object> OnCreateDictionary(string sectionName);

        protected abstract RemClientInformation? OnGetExtensionClientInformation();

        protected abstract IEnumerable<RemSpecialFolderValue> OnGetProjectPathProperties();
        
        RemClientInformation? IConfigurationProvider.ExtensionClient => OnGetExtensionClientInformation();

        public virtual Task InitializeAsync()
        {
            foreach (var (sectionName, items) in OnGetInitialSections())
                sections.TryAdd(sectionName, items.ToDictionary(i => i.name, i => i.value));
            return Task.CompletedTask;
        }

        /// <summary>
        /// By default nothing is seeded, so every section comes from OnCreateDictionary on first
        /// request.
        /// </summary>
        protected virtual IEnumerable<(string name, IEnumerable<(string name, object value)> items)> OnGetInitialSections() => Array.Empty<(string name, IEnumerable<(string name, object value)> items)>();
        
        RemSpecialFolderValue[] IConfigurationProvider.GetProjectPathProperties() => OnGetProjectPathProperties().ToArray();

        string[] IConfigurationProvider.GetSections() => OnGetSections().ToArray();

        object IConfigurationProvider.GetValue(string section, string name)
        {
            object value = null;
            // ?? binds tighter than ?:, so a section that cannot be built and a missing name both
            // give null, as does a stored null.
            return OnGetDictionary(section)?.TryGetValue(name, out value) ?? false ? value : null;
        }

        /// <summary>
        /// A section that cannot be built yields an empty array rather than null.
        /// </summary>
        string[] IConfigurationProvider.GetValueNames(string sectionName) => OnGetDictionary(sectionName)?.Keys.ToArray() ?? Array.Empty<string>();

        /// <summary>
        /// Unlike GetValueNames, passes null through when the section cannot be built.
        /// </summary>
        IDictionary<string, object> IConfigurationProvider.GetValues(string sectionName) => OnGetDictionary(sectionName);

        protected virtual IDictionary<string, object> OnGetDictionary(string sectionName)
        {
            try
            {
                // Builds and stores a missing section. Under concurrent first requests the factory
                // may run more than once, but only one result is kept. Any exception, including
                // one for a null sectionName, is traced and yields null with nothing cached, so
                // the next request tries again.
                return sections.GetOrAdd(sectionName, OnCreateDictionary);
            }
            catch (Exception e)
            {
                ExtensionManager.TraceSource.Write(e);
                return null;
            }
        }

        /// <summary>
        /// Lists only sections already in the map: the seeded ones plus those requested so far.
        /// </summary>
        protected virtual IEnumerable<string> OnGetSections() => sections.Keys;
    }
}
