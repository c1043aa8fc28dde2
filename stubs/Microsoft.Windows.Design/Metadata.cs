// Stand-in for Microsoft.Windows.Design.Metadata (WPF designer extensibility, not served by any
// registry): an attribute table keyed by System.Type, built through AttributeTableBuilder and read
// by the designer host. Callbacks run once, the first time the host reads a type.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Windows.Design.Metadata
{
    /// <summary>Implemented by a design-time assembly to hand its attribute table to the designer.</summary>
    public interface IProvideAttributeTable
    {
        AttributeTable AttributeTable { get; }
    }

    /// <summary>Names the class of a design-time assembly that implements IProvideAttributeTable.</summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ProvideMetadataAttribute : Attribute
    {
        public ProvideMetadataAttribute(Type metadataProviderType) { MetadataProviderType = metadataProviderType; }
        public Type MetadataProviderType { get; }
    }

    public delegate void AttributeCallback(AttributeCallbackBuilder builder);

    /// <summary>Identifies a property by its declaring type and name.</summary>
    public struct PropertyIdentifier
    {
        public PropertyIdentifier(Type declaringType, string name)
        {
            if (name == null) throw new ArgumentNullException(nameof(name));
            DeclaringType = declaringType;
            Name = name;
        }
        public Type DeclaringType { get; }
        public string Name { get; }
    }

    /// <summary>Collects attributes per type and per member; the table is made by CreateTable.</summary>
    public class AttributeTableBuilder
    {
        private readonly AttributeStore store = new AttributeStore();

        public void AddCallback(Type type, AttributeCallback callback)
        {
            if (callback == null) throw new ArgumentNullException(nameof(callback));
            store.Entry(type).Callbacks.Add(callback);
        }

        public void AddCustomAttributes(Type type, params Attribute[] attributes) => store.Entry(type).Add(null, attributes);

        public void AddCustomAttributes(Type ownerType, string memberName, params Attribute[] attributes)
        {
            if (memberName == null) throw new ArgumentNullException(nameof(memberName));
            store.Entry(ownerType).Add(memberName, attributes);
        }

        public AttributeTable CreateTable() => new AttributeTable(store.Copy());
    }

    /// <summary>Handed to a callback to add the attributes of the type it was registered for.</summary>
    public sealed class AttributeCallbackBuilder
    {
        private readonly TypeEntry entry;
        internal AttributeCallbackBuilder(Type callbackType, TypeEntry entry) { CallbackType = callbackType; this.entry = entry; }
        public Type CallbackType { get; }
        public void AddCustomAttributes(params Attribute[] attributes) => entry.Add(null, attributes);
        public void AddCustomAttributes(string memberName, params Attribute[] attributes) => entry.Add(memberName, attributes);
    }

    /// <summary>The read-only table the designer queries.</summary>
    public sealed class AttributeTable
    {
        private readonly AttributeStore store;
        internal AttributeTable(AttributeStore store) { this.store = store; }

        public IEnumerable<Type> AttributedTypes => store.Types;

        public IEnumerable<Attribute> GetCustomAttributes(Type type) => store.Resolved(type)?.TypeAttributes ?? Enumerable.Empty<Attribute>();

        public IEnumerable<Attribute> GetCustomAttributes(Type ownerType, string memberName)
        {
            var entry = store.Resolved(ownerType);
            return entry != null && entry.Members.TryGetValue(memberName, out var list) ? list : Enumerable.Empty<Attribute>();
        }
    }

    internal sealed class TypeEntry
    {
        public readonly List<Attribute> TypeAttributes = new List<Attribute>();
        public readonly Dictionary<string, List<Attribute>> Members = new Dictionary<string, List<Attribute>>();
        public readonly List<AttributeCallback> Callbacks = new List<AttributeCallback>();

        public void Add(string memberName, Attribute[] attributes)
        {
            if (attributes == null) throw new ArgumentNullException(nameof(attributes));
            List<Attribute> list = TypeAttributes;
            if (memberName != null && !Members.TryGetValue(memberName, out list)) Members[memberName] = list = new List<Attribute>();
            list.AddRange(attributes);
        }

        public TypeEntry Copy()
        {
            var copy = new TypeEntry();
            copy.TypeAttributes.AddRange(TypeAttributes);
            foreach (var member in Members) copy.Members[member.Key] = new List<Attribute>(member.Value);
            copy.Callbacks.AddRange(Callbacks);
            return copy;
        }
    }

    internal sealed class AttributeStore
    {
        private readonly Dictionary<Type, TypeEntry> entries = new Dictionary<Type, TypeEntry>();
        private readonly List<Type> order = new List<Type>();

        public IEnumerable<Type> Types => order;

        public TypeEntry Entry(Type type)
        {
            if (type == null) throw new ArgumentNullException(nameof(type));
            if (!entries.TryGetValue(type, out var entry))
            {
                entries[type] = entry = new TypeEntry();
                order.Add(type);
            }
            return entry;
        }

        /// <summary>Runs the type's pending callbacks, then gives its entry (null when the type has none).</summary>
        public TypeEntry Resolved(Type type)
        {
            if (type == null) throw new ArgumentNullException(nameof(type));
            if (!entries.TryGetValue(type, out var entry)) return null;
            while (entry.Callbacks.Count > 0)
            {
                var callback = entry.Callbacks[0];
                entry.Callbacks.RemoveAt(0);
                callback(new AttributeCallbackBuilder(type, entry));
            }
            return entry;
        }

        public AttributeStore Copy()
        {
            var copy = new AttributeStore();
            foreach (var type in order) { copy.entries[type] = entries[type].Copy(); copy.order.Add(type); }
            return copy;
        }
    }
}
