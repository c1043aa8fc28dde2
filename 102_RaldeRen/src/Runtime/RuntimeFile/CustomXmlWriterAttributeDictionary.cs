/*
 * Keeps a list of name/value attributes for each object and writes them back during serialization
 * through an XmlWriter-based async serializer. Entries come from deserialization
 * (OnPropertiesDeserialized) or from AddPropertyValue and SetRuntimeStorableObjectState, and each
 * name is kept only once per object. The lazily created SerializerAsync calls
 * SerializeCustomAttributesAsync for each object it writes. That method finds the object's list by
 * identity or by a matching hierarchical item key and writes every entry as an attribute.
 * Enumerating the dictionary as IChangedPropertiesInfo turns each list into a state plus the
 * entries that carry a PropertyInfo.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.CFInteroperability;
using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;
using RaldeRen.Xaml;
using Internal = RaldeRen.ProjectFileModel.Internals;
using Xaml = RaldeRen.Xaml;

namespace RaldeRen.Runtime.RuntimeFile
{
    public static class CustomXmlWriterAttributeExtensions
    {
        /// <summary>
        /// Null entries are skipped, and only the first state marker counts. The result is false
        /// for an empty list or a list with no marker.
        /// </summary>
        public static bool IsMarkedAsModified(this IEnumerable<CustomXmlWriterAttributeDictionary.XmlWriterAttribute> elements)
        {
            foreach (var attribute in elements)
            {
                if (attribute != null)
                {
                    var xmlWriterAttribute = attribute as CustomXmlWriterAttributeDictionary.XmlWriterAttribute;
                    if (xmlWriterAttribute.Name == "RuntimeStorableObject.State")
                    {
                        // The value may be a RuntimeStorableObjectState or its string form,
                        // so it is parsed by name.
                        return ParseHelper.EnumParse<RuntimeStorableObjectState>(xmlWriterAttribute.Value.ToString()) == RuntimeStorableObjectState.Modified;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The rule is the same as in IsMarkedAsModified, but the parsed state is compared with
        /// Removed.
        /// </summary>
        public static bool IsMarkedAsRemoved(this IEnumerable<CustomXmlWriterAttributeDictionary.XmlWriterAttribute> elements)
        {
            foreach (var attribute in elements)
            {
                if (attribute != null && attribute.Name == "RuntimeStorableObject.State")
                {
                    return ParseHelper.EnumParse<RuntimeStorableObjectState>(attribute.Value.ToString()) == RuntimeStorableObjectState.Removed;
                }
            }
            return false;
        }
    }
    /// <summary>
    /// A variant that writes through an XmlWriter, storing name/value pairs instead of XObjects;
    /// an entry replaces an earlier one of the same name.
    /// </summary>
    public class CustomXmlWriterAttributeDictionary : Dictionary<object, IList<CustomXmlWriterAttributeDictionary.XmlWriterAttribute>>, ICustomAttributeDictionary, IEnumerable<IChangedPropertiesInfo>
    {
        /// <summary>
        /// Created on first use of SerializerAsync and reused for every later save.
        /// </summary>
        XamlObjectSerializerAsync serializerAsync;
        public XamlObjectSerializerAsync SerializerAsync
        {
            get
            {
                if (serializerAsync == null)
                {
                    // The hook closes over this instance, so each object the serializer writes
                    // gets this dictionary's entries for it.
                    serializerAsync = new XamlObjectSerializerAsync()
                    {
                        // Set the function to serialize also custom attributes of an item.
                        CustomSerializationStepAsync = (obj, clrNamespace, xmlWriter) => SerializeCustomAttributesAsync(obj, clrNamespace, xmlWriter)
                    };
                    // Add the assembly of the relevant objects 
                    serializerAsync.AddWellKnownAssembly(typeof(ProjectFile).Assembly);
                }
                return serializerAsync;
            }
        }
        /// <summary>
        /// Value is kept as an object and only turned into text when written, through
        /// XamlObjectSerializerAsync.GetStringValue.
        /// </summary>
        public class XmlWriterAttribute
        {
            public XmlWriterAttribute(string propertyName, object value)
            {
                Name = propertyName;
                Value = value;
            }
            public string Name { get; }
            public object Value { get; }
        }
        /// <summary>
        /// Carries the PropertyInfo of a property that was deserialized normally. This lets
        /// ChangedPropertyHandler report it as a changed property, while plain XmlWriterAttribute
        /// entries are left out.
        /// </summary>
        public class XmlWriterPropertyAttribute : XmlWriterAttribute, IPropertyAttribute
        {
            public XmlWriterPropertyAttribute(Xaml.XmlPropertyAttribute attribute) : base(attribute.Name, attribute.Value)
            {
                PropertyInfo = attribute.PropertyInfo;
            }
            public PropertyInfo PropertyInfo { get; }
        }
        /// <summary>
        /// store a property/attribute that is unknown (unsupported) to the corresponding serialized elemnt.
        /// This shall ensure, that the attribute isn't lost in the following serialization.
        /// </summary>
        public void AddPropertyValue(object element, string propertyName, object value)
        {
            Shared.Guard.ThrowIfArgumentNull(nameof(element), element);
            Shared.Guard.ThrowIfStringIsNullOrWhitspace("attributeName", propertyName);

            // SingleOrDefault throws if the element's type exposes more than one public property
            // with this name.
            var isAttributeProperty = Xaml.XamlObjectSerializerAsync.IsAttributeProperty(element, element.GetType().GetProperties().SingleOrDefault(pi => pi.Name == propertyName));
            // A null result stores nothing. True stores the value as an attribute of the element.
            // False means the value is written as an object of its own.
            if (!isAttributeProperty.HasValue) return;

            if (!isAttributeProperty.Value)
            {
                // In that case the value object itself is marked as Modified instead of being
                // stored under the element. A value that already has entries is left as it is.
                if(!ContainsKey(value))
                {
                    SetRuntimeStorableObjectState(value, RuntimeStorableObjectState.Modified);
                }
            }
            else
            {
                AddCustomAttribute(element, new XmlWriterAttribute(propertyName, value));
            }
        }

        /// <summary>
        /// store a custom attribute for the corresponding serialized element.
        /// This shall ensure, that the attribute isn't lost in the following serialization.
        /// </summary>
        /// <param name="element">the element for which the attribute is to be used during serialization</param>
        /// <param name="attribute">attribute to reinsert into serialized element</param>
        void AddCustomAttribute(object element, XmlWriterAttribute attribute)
        {
            Shared.Guard.ThrowIfArgumentNull(nameof(element), element);
            Shared.Guard.ThrowIfArgumentNull(nameof(attribute), attribute);

            // if there are already custom attributes defined for the given element, we add to them
            if (ContainsKey(element))
            {
                // One entry per name: a new entry replaces the old one of the same name and is
                // appended at the end. Example: [State=Modified, Text="a"] plus Text="b" becomes
                // [State=Modified, Text="b"].
                var existing = this[element].FirstOrDefault(itm => itm.Name == attribute.Name);
                if (existing != null) this[element].Remove(existing);
                this[element].Add(attribute);
            }
            else
            {
                // The new list belongs to the dictionary, and later additions change it in place.
                Add(element, new List<XmlWriterAttribute>() { attribute });
            }
        }
        public void SetRuntimeStorableObjectState(object element, RuntimeStorableObjectState stateValue)
        {
            Shared.Guard.ThrowIfArgumentNull(nameof(element), element);

            // Stores the enum value, not its text. Readers of the marker parse Value.ToString() by
            // name, so both forms work.
            AddCustomAttribute(element, new XmlWriterAttribute("RuntimeStorableObject.State", stateValue));
        }

        public Task SaveAsync(StreamWriter stream, ProjectFile runtimeProjectFile, CancellationToken fileOperationPowerfailToken)
        {
            return SerializerAsync.SerializeAsync(stream, runtimeProjectFile, fileOperationPowerfailToken);
        }

        /// <summary>
        /// Stores something only if at least one unknown attribute name contains a dot, such as
        /// RuntimeStorableObject.State. The unknown attributes come first in the list, followed by
        /// every deserialized known property. Dictionary.Add throws if newObject already has an
        /// entry.
        /// </summary>
        public void OnPropertiesDeserialized(IEnumerable<Xaml.XmlPropertyAttribute> propertiesDeserialized, IEnumerable<Xaml.XmlAttributeUnknown> unknownAttributes, object newObject)
        {
            // Materialized once because the attributes are enumerated twice, once by Any and once
            // by Select.
            var unknownAttributes_ = unknownAttributes as Xaml.XmlAttributeUnknown[] ?? unknownAttributes.ToArray();
            if (unknownAttributes_.Any(attribute => attribute.Name.Contains('.')))
            {
                var writerAttributes = unknownAttributes_.Select(itm => new XmlWriterAttribute(itm.Name, itm.Value)).ToList();
                writerAttributes.AddRange(propertiesDeserialized.Select(itm => new XmlWriterPropertyAttribute(itm)));
                Add(newObject, writerAttributes);
            }
        }
        /// <summary>
        /// Looks up the object itself first. Otherwise, for an IHierarchicalItem, it looks for the
        /// one stored key whose hierarchical item key is equal, so a different instance of the same
        /// item finds the stored entries. It returns null when nothing matches, and SingleOrDefault
        /// throws if two stored keys share that key.
        /// </summary>
        IEnumerable<XmlWriterAttribute> GetWriterAttributes(object obj)
        {
            if (ContainsKey(obj))
            {
                return this[obj];
            }
            else
            {
                if (obj is Internal::IHierarchicalItem)
                {
                    var itemToSerialize = obj as Internal::IHierarchicalItem;

                    // try to find another object in that dictionary that equals the hierarchical item 
                    // of the referenced hierarchical item
                    var itemToSerailizeKey = itemToSerialize.GetHierarchicalItemKey();
                    var storedObject = Keys.SingleOrDefault(itm =>
                    {
                        var storedKeysItem = itm as Internal::IHierarchicalItem;
                        if (storedKeysItem == null)
                        {
                            return false;
                        }
                        return storedKeysItem.GetHierarchicalItemKey() == itemToSerailizeKey;
                    });
                    if (storedObject != null && TryGetValue(storedObject, out var customAttributes))
                    {
                        return customAttributes;
                    }
                }
            }
            return null;
        }
        async Task<bool> SerializeCustomAttributesAsync(object obj, Xaml.XamlSerializer.ClrNamespace clrNamespace, XmlWriter xmlWriter)
        {
            var elementType = obj.GetType();

            var customAttributes = GetWriterAttributes(obj);
            // An object with no entries writes nothing and returns true to the serializer.
            if (customAttributes == null) return true;

            var nameProperty = elementType.GetNameProperty();
            string namePropertyName = nameProperty == null ? null : nameProperty.Name;

            //custom attributes
            var continueAttributes = true;
            var writerAttributes = customAttributes as XmlWriterAttribute[] ?? customAttributes.ToArray();
            // A Modified or Removed marker makes the method return false to the serializer, after
            // the attributes have still been written.
            if (writerAttributes.IsMarkedAsModified() || writerAttributes.IsMarkedAsRemoved())
            {
                continueAttributes = false;
            }

            // Every entry is written, including the state marker and known properties. XmlWriter
            // only accepts attributes after a start element has been written and before any
            // content.
            foreach (var attr in writerAttributes)
            {
                // The namespace URI is passed only when the prefix is non-empty. With prefix "x"
                // the attribute is qualified by the CLR namespace; with "" or null it is written
                // unqualified.
                await xmlWriter.WriteAttributeStringAsync(clrNamespace.Prefix, attr.Name,
                    string.IsNullOrEmpty(clrNamespace.Prefix) ? null : clrNamespace.Namespace.NamespaceName, Xaml.XamlObjectSerializerAsync.GetStringValue(attr.Value)).ConfigureAwait(false);
            }
            return continueAttributes;
        }

        IEnumerator<IChangedPropertiesInfo> IEnumerable<IChangedPropertiesInfo>.GetEnumerator()
        {
            foreach (var pair in this)
            {
                yield return new ChangedPropertyHandler(pair.Key, pair.Value);
            }
        }

        /// <summary>
        /// Changed properties and state of a stored element.
        /// </summary>
        class ChangedPropertyHandler : IChangedPropertiesInfo
        {
            /// <summary>
            /// A null list leaves State as Unchanged and ChangedProperties as null.
            /// </summary>
            public ChangedPropertyHandler(object item, IEnumerable<XmlWriterAttribute> xObjects)
            {
                HierarchicalItem = item as Internal::IHierarchicalItem;
                if (xObjects == null)
                {
                    State = RuntimeStorableObjectState.Unchanged;
                }
                else
                {
                    // ToArray runs the iterator at once, which also sets State as a side effect.
                    // Without it, State would stay at its default until ChangedProperties was
                    // enumerated.
                    ChangedProperties = GetChangedProperties(xObjects).ToArray();
                }
            }

            public RuntimeStorableObjectState State { get; private set; }

            public Internal::IHierarchicalItem HierarchicalItem { get; private set; }

            public IEnumerable<IPropertyAttribute> ChangedProperties { get; private set; }

            IEnumerable<IPropertyAttribute> GetChangedProperties(IEnumerable<XmlWriterAttribute> attributes)
            {
                foreach (var attr in attributes)
                {
                    // If there are several markers (which is possible for lists from
                    // OnPropertiesDeserialized), the last one parsed sets State.
                    if (attr.Name == "RuntimeStorableObject.State")
                    {
                        State = ParseHelper.EnumParse<RuntimeStorableObjectState>(attr.Value.ToString());
                        continue;
                    }
                    // Only XmlWriterPropertyAttribute entries pass here, so unknown attributes
                    // from deserialization are not reported.
                    if (attr is IPropertyAttribute)
                    {
                        yield return attr as IPropertyAttribute;
                    }
                }
            }
       }
    }
}
