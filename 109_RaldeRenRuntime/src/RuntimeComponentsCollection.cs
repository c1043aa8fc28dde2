/*
 * Lets an app config section hold RuntimeComponent entries keyed by their type attribute, edited
 * with add, remove and clear, and exposes them typed as RuntimeComponent.
 */
using System.Collections.Generic;
using System.Configuration;

namespace RaldeRen.Runtime
{
    public class RuntimeComponentsCollection : ConfigurationElementCollection, IEnumerable<RuntimeComponent>
    {
        public override ConfigurationElementCollectionType CollectionType => ConfigurationElementCollectionType.AddRemoveClearMap;

        protected override ConfigurationElement CreateNewElement()
        {
            return new RuntimeComponent();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((RuntimeComponent)element).TypeFullName;
        }

        protected override void BaseAdd(ConfigurationElement element)
        {
            // Passes throwIfExists false, so adding an element whose type key is already present
            // does not throw.
            BaseAdd(element, false);
        }

        public void Add(RuntimeComponent element)
        {
            BaseAdd(element);
        }

        private IEnumerable<RuntimeComponent> EnumerateElements()
        {
            foreach (var e in this)
            {
                // CreateNewElement and Add both supply RuntimeComponent instances, so this cast
                // holds for elements added by this class.
                yield return (RuntimeComponent)e;
            }
        }

        IEnumerator<RuntimeComponent> IEnumerable<RuntimeComponent>.GetEnumerator()
        {
            return EnumerateElements().GetEnumerator();
        }
    }
}
