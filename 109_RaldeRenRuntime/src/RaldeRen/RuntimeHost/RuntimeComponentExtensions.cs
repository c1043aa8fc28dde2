/*
 * Registers server modules in a RuntimeComponentCollection with rising start orders, and merges
 * component settings from the application configuration file. Each Add call passes the current
 * value of a static counter that starts at 10 and grows by 10 per call, so the order of
 * registration sets the start order. UpdateFromAppConfig reads the "projectServer" section. For
 * each configured component, it either overwrites the file manager type and start order of a
 * component already registered under the same type name, or adds the component as new.
 */
using System.Configuration;
using System.Runtime.ExceptionServices;
using RaldeRen.Runtime;
using RaldeRen.Runtime.StorageServer;
using RaldeRen.Runtime.Internals.Extensions;

namespace RaldeRen.RuntimeHost
{
    public static class RuntimeComponentExtensions
    {
        public static RuntimeComponentCollection Add<TSvr>(this RuntimeComponentCollection collection) where TSvr : IServerModule, new()
        {
            return Add<TSvr>(collection, false);
        }

        public static RuntimeComponentCollection Add<TSvr>(this RuntimeComponentCollection collection, bool mandatory) where TSvr : IServerModule, new()
        {
            collection.AddNew<TSvr>(startOrder, mandatory);
            // Example: three Add calls in a row get start orders 10, 20 and 30. The counter is
            // static, so it continues across collections and is never reset.
            startOrder += 10;
            return collection;
        }

        public static RuntimeComponentCollection Add<TSvr, TFM>(this RuntimeComponentCollection collection) where TSvr : IServerModule, new() where TFM : IStorageHandler, new()
        {
            return Add<TSvr, TFM>(collection, false);
        }

        public static RuntimeComponentCollection Add<TSvr, TFM>(this RuntimeComponentCollection collection, bool mandatory) where TSvr : IServerModule, new() where TFM : IStorageHandler, new()
        {
            collection.AddNew<TSvr, TFM>(startOrder, mandatory);
            startOrder += 10;
            return collection;
        }

        public static RuntimeComponentCollection UpdateFromAppConfig(this RuntimeComponentCollection collection)
        {
            var configSection = ConfigurationManager.GetSection("projectServer") as ProjectServerConfigurationSection;
            if (configSection == null || configSection.Components.Count == 0)
                return collection;

            foreach (RuntimeComponent config in configSection.Components)
            {
                IRuntimeComponent component;
                if (collection.TryGetValue(RuntimeComponentExtension.TypeName(config), out component))
                {
                    if (component.FileManagerTypeFullName != config.FileManagerTypeFullName)
                    {
                        component.FileManagerTypeFullName = config.FileManagerTypeFullName;
                    }
                    // The start order from the configuration always replaces the one that Add
                    // assigned.
                    component.StartOrder = config.StartOrder;
                }
                else
                {
                    collection.Add(config);
                }
            }

            return collection;
        }

        private static int startOrder = 10;
    }
}
