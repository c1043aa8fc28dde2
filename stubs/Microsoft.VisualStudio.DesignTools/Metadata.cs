// Stand-in for Microsoft.VisualStudio.DesignTools.Extensibility.Metadata (Visual Studio 2022 XAML
// designer, not served by any registry). The designer runs apart from the control library, so
// types are named by their full-name strings. The table is built through AttributeTableBuilder and
// read by the designer host; callbacks run once, the first time the host reads a type.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.VisualStudio.DesignTools.Extensibility.Metadata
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

    /// <summary>A type of the control library as the designer sees it: by name only.</summary>
    public sealed class TypeDefinition
    {
        public TypeDefinition(string fullName)
        {
            if (string.IsNullOrEmpty(fullName)) throw new ArgumentNullException(nameof(fullName));
            FullName = fullName;
        }
        public string FullName { get; }
        public string Name => FullName.Substring(FullName.LastIndexOf('.') + 1);
        public override string ToString() => FullName;
    }

    /// <summary>Identifies a property by its declaring type and name.</summary>
    public struct PropertyIdentifier
    {
        public PropertyIdentifier(TypeDefinition declaringType, string name)
        {
            if (name == null) throw new ArgumentNullException(nameof(name));
            DeclaringType = declaringType;
            Name = name;
        }
        public TypeDefinition DeclaringType { get; }
        public string Name { get; }
    }

    /// <summary>Collects attributes per type name and per member; the table is made by CreateTable.</summary>
    public class AttributeTableBuilder
    {
        private readonly AttributeStore store = new AttributeStore();

        public void AddCallback(string typeName, AttributeCallback callback)
        {
            if (callback == null) throw new ArgumentNullException(nameof(callback));
            store.Entry(typeName).Callbacks.Add(callback);
        }

        public void AddCustomAttributes(string typeName, params Attribute[] attributes) => store.Entry(typeName).Add(null, attributes);

        public void AddCustomAttributes(string typeName, string memberName, params Attribute[] attributes)
        {
            if (memberName == null) throw new ArgumentNullException(nameof(memberName));
            store.Entry(typeName).Add(memberName, attributes);
        }

        public AttributeTable CreateTable() => new AttributeTable(store.Copy());
    }

    /// <summary>Handed to a callback to add the attributes of the type it was registered for.</summary>
    public sealed class AttributeCallbackBuilder
    {
        private readonly TypeEntry entry;
        internal AttributeCallbackBuilder(string callbackType, TypeEntry entry) { CallbackType = callbackType; this.entry = entry; }
        public string CallbackType { get; }
        public void AddCustomAttributes(params Attribute[] attributes) => entry.Add(null, attributes);
        public void AddCustomAttributes(string memberName, params Attribute[] attributes) => entry.Add(memberName, attributes);
    }

    /// <summary>The read-only table the designer queries.</summary>
    public sealed class AttributeTable
    {
        private readonly AttributeStore store;
        internal AttributeTable(AttributeStore store) { this.store = store; }

        public IEnumerable<string> AttributedTypes => store.Types;

        public IEnumerable<Attribute> GetCustomAttributes(string typeName) => store.Resolved(typeName)?.TypeAttributes ?? Enumerable.Empty<Attribute>();

        public IEnumerable<Attribute> GetCustomAttributes(string typeName, string memberName)
        {
            var entry = store.Resolved(typeName);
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
        private readonly Dictionary<string, TypeEntry> entries = new Dictionary<string, TypeEntry>();
        private readonly List<string> order = new List<string>();

        public IEnumerable<string> Types => order;

        public TypeEntry Entry(string typeName)
        {
            if (string.IsNullOrEmpty(typeName)) throw new ArgumentNullException(nameof(typeName));
            if (!entries.TryGetValue(typeName, out var entry))
            {
                entries[typeName] = entry = new TypeEntry();
                order.Add(typeName);
            }
            return entry;
        }

        /// <summary>Runs the type's pending callbacks, then gives its entry (null when the type has none).</summary>
        public TypeEntry Resolved(string typeName)
        {
            if (typeName == null) throw new ArgumentNullException(nameof(typeName));
            if (!entries.TryGetValue(typeName, out var entry)) return null;
            while (entry.Callbacks.Count > 0)
            {
                var callback = entry.Callbacks[0];
                entry.Callbacks.RemoveAt(0);
                callback(new AttributeCallbackBuilder(typeName, entry));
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
