// Stand-in for Microsoft.Windows.Design.Model (WPF designer editing model). The designer's model
// of the XAML document is not rebuilt: a ModelItem here is a plain stand-in that records the
// property values set on it, which is what a DefaultInitializer does to a dropped item.
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Windows.Design.Metadata;

namespace Microsoft.Windows.Design.Model
{
    /// <summary>Feature provider that sets the defaults of a newly created item.</summary>
    public class DefaultInitializer
    {
        public virtual void InitializeDefaults(ModelItem item) { }
    }

    /// <summary>One item of the editing model (stand-in: holds the values set on it).</summary>
    public class ModelItem
    {
        public ModelItem(Type itemType)
        {
            ItemType = itemType ?? throw new ArgumentNullException(nameof(itemType));
            Properties = new ModelPropertyCollection(this);
        }
        public Type ItemType { get; }
        public ModelPropertyCollection Properties { get; }
    }

    /// <summary>The properties of a model item, by name or by identifier.</summary>
    public class ModelPropertyCollection : IEnumerable<ModelProperty>
    {
        private readonly ModelItem parent;
        private readonly Dictionary<string, ModelProperty> properties = new Dictionary<string, ModelProperty>();
        internal ModelPropertyCollection(ModelItem parent) { this.parent = parent; }

        public ModelProperty this[string propertyName]
        {
            get
            {
                if (propertyName == null) throw new ArgumentNullException(nameof(propertyName));
                if (!properties.TryGetValue(propertyName, out var property)) properties[propertyName] = property = new ModelProperty(parent, propertyName);
                return property;
            }
        }

        public ModelProperty this[PropertyIdentifier propertyIdentifier] => this[propertyIdentifier.Name];

        public IEnumerator<ModelProperty> GetEnumerator()
        {
            foreach (var property in properties.Values) if (property.IsSet) yield return property;
        }
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>One property of a model item.</summary>
    public class ModelProperty
    {
        internal ModelProperty(ModelItem parent, string name) { Parent = parent; Name = name; }
        public ModelItem Parent { get; }
        public string Name { get; }
        public bool IsSet { get; private set; }
        public object ComputedValue { get; private set; }

        public void SetValue(object value) { ComputedValue = value; IsSet = true; }
        public void ClearValue() { ComputedValue = null; IsSet = false; }
    }
}
