using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime.Internals.Extensions;
using RaldeRen.Runtime.StorageServer;

namespace RaldeRen.Runtime
{
    /// <summary>
    /// Represent a Runtime Component Collection where IRuntimeComponents List can be queried using the
    /// servicer name as key.
    /// </summary>
    /// <seealso cref="KeyedCollection{TKey,TItem}" />
    public class RuntimeComponentCollection : KeyedCollection<string, IRuntimeComponent>
    {
        /// <summary>
        /// Adds a module without a file manager (TFM = object).
        /// </summary>
        internal void AddNew<TSvr>(int startOrder, bool mandatory)
            where TSvr : IServerModule, new()
        {
            Add(new RuntimeComponent<TSvr, object> { StartOrder = startOrder, Mandatory = mandatory });
        }

        internal void AddNew<TSvr, TFM>(int startOrder, bool mandatory)
            where TSvr : IServerModule, new()
            where TFM : IStorageHandler, new()
        {
            Add(new RuntimeComponent<TSvr, TFM> { StartOrder = startOrder, Mandatory = mandatory });
        }

        /// <summary>
        /// When implemented in a derived class, extracts the key from the specified element.
        /// </summary>
        /// <param name="item">The element from which to extract the key.</param>
        /// <returns>
        /// The key for the specified element.
        /// </returns>
        protected override string GetKeyForItem(IRuntimeComponent item)
        {
            // Keyed by the module's type name, which is also the name custom components use to
            // override built-in ones.
            return RaldeRen.Runtime.Internals.Extensions.RuntimeComponentExtension.TypeName(item);
        }

        /// <summary>
        /// Gets the value associated with the specified key.
        /// </summary>
        /// <param name="key">The key of the value to get.</param>
        /// <param name="item">When this method returns, contains the value associated with the specified
        /// key, if the key is found; otherwise, the default value for the type of the value parameter.
        /// This parameter is passed uninitialized.</param>
        /// <returns><c>true</c> if the <see cref="T:System.Collections.Generic.IDictionary`2"/> contains
        /// an element with the specified key; otherwise, <c>false</c>.</returns>
        public bool TryGetValue(string key, out IRuntimeComponent item)
        {
            // Dictionary stays null until the collection holds items, so an empty collection
            // simply reports false.
            item = null;
            return Dictionary?.TryGetValue(key, out item) ?? false;
        }

        /// <summary>
        /// Existing names are updated in place; unknown names are appended after all others.
        /// </summary>
        public void MergeWith(IEnumerable<CustomServerComponent> customComponents)
        {
            foreach (CustomServerComponent component in customComponents)
            {
                Action<IRuntimeComponent> overrideSource = runtimeComponent =>
                {
                    // The file manager is always overwritten, even with null, which then clears
                    // it.
                    runtimeComponent.FileManagerTypeFullName = component.FileManagerTypeFullName;
                    // StartOrder 0 means "keep the current order".
                    if (component.StartOrder != 0)
                    {
                        runtimeComponent.StartOrder = component.StartOrder;
                    }
                };

                if (this.Contains(component.Name))
                {
                    overrideSource(this[component.Name]);
                }
                else
                {
                    // New components start 10 after the current highest order, e.g. a max of 80
                    // gives 90. Max throws when the collection is empty.
                    var serveCfg = new RuntimeComponent
                    {
                        StartOrder = this.Max(itm => itm.StartOrder) + 10,
                        TypeFullName = component.TypeFullName,
                    };

                    overrideSource(serveCfg);

                    this.Add(serveCfg);
                }
            }
        }
    }
}
