using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.CFInteroperability;
using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;
using RaldeRen.Xaml;
using Internal = RaldeRen.ProjectFileModel.Internals;
using Xaml = RaldeRen.Xaml;
using Reflection = System.Reflection;

namespace RaldeRen.Runtime.RuntimeFile
{
    /// <summary>
    /// Maps each loaded object to the XML attributes and sub-elements the loader could not bind, so
    /// serialization can write them back; also enumerable as per-object change information.
    /// </summary>
    public class CustomAttributeDictionary : Dictionary<object, IEnumerable<XObject>>, ICustomAttributeDictionary, IEnumerable<IChangedPropertiesInfo>
    {
        /// <summary>
        /// Determine is any custom attribute of this element 
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public bool HasCustomAttributes(object element)
        {
            Shared.Guard.ThrowIfArgumentNull(nameof(element), element);
            // Only a stored, non-empty list counts; an object that was added with an empty
            // sequence reports false.
            return TryGetValue(element, out var list) && list.Count() > 0;
        }
        /// <summary>
        /// Returns the custom attribute list of this element or none if not found.
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public IEnumerable<XObject> GetCustomAttributes(object element)
        {
            Shared.Guard.ThrowIfArgumentNull(nameof(element), element);
            if (TryGetValue(element, out var list))
            {
                return list;
            }
            // An unknown object yields an empty sequence, never null, so callers can enumerate
            // without checking.
            return Enumerable.Empty<XAttribute>();
        }

        Xaml.XamlObjectSerializer serializer;
        public Xaml.XamlObjectSerializer Serializer
        {
            get
            {
                // Created lazily and reused, so the custom step and the well-known assembly are
                // registered only once.
                if (serializer == null)
                {
                    serializer = new Xaml.XamlObjectSerializer()
                    {
                        // Set the function to serialize also custom attributes of an item.
                        CustomSerializationStep = (obj, element) => SerializeCustomAttributes(obj, element)
                    };
                    // Add the assembly of the relevant objects 
                    serializer.AddWellKnownAssembly(typeof(ProjectFile).Assembly);
                }
                return serializer;
            }
        }
        /// <summary>
        /// Custom attribute DTO to support deserialization.
        /// </summary>
        class PropertyAttribute : IPropertyAttribute
        {
            public string Name { get; internal set; }
            public object Value { get; internal set; }
            public System.Reflection.PropertyInfo PropertyInfo { get; internal set; }
        }

        /// <summary>
        /// store a property/attribute that is unknown (unsupported) to the corresponding serialized elemnt.
        /// This shall ensure, that the attribute isn't lost in the following serialization.
        /// </summary>
        public void AddPropertyValue(object element, string propertyName, object value)
        {
            Shared.Guard.ThrowIfArgumentNull(nameof(element), element);
            Shared.Guard.ThrowIfStringIsNullOrWhitspace("attributeName", propertyName);

            // Null and IConvertible values (strings, numbers, enums) become attributes; anything
            // else becomes a sub-element.
            var isComplexValue = !(value == null || value is IConvertible); //special case: Enum is IConvertible as well (and should be stored as attribute instead of SubElement).

            Reflection.PropertyInfo property = null;
            if (!(value == null || isComplexValue))
            {
                property = element.GetType().GetProperties().SingleOrDefault(pi => pi.Name == propertyName);
                if (property != null)
                {
                    // A property typed as object is serialized as a sub-element even when its
                    // value is convertible, so the element keeps the type information.
                    isComplexValue = (property.PropertyType == typeof(object)); //special case: PointerFunctionTable.ExportList is a list of well-known types (e.g. VLine)
                }
            }

            if (isComplexValue)
            {
                var elementType = element.GetType();
                // A temporary element named after the owner type, used only as a container for the
                // serialized property.
                var valueElement = new XElement(Serializer.GetClrNamespace(elementType).Namespace + elementType.Name);
                if (property == null)
                {
                    property = element.GetType().GetProperties().SingleOrDefault(pi => pi.Name == propertyName);
                }
                // Empty collections are written so that an empty list round-trips as empty instead
                // of disappearing.
                Serializer.SerializeProperty(valueElement, value, property, elementType.CreateInstanceOrDefault(), new Xaml.SerializationOptions { SerializeEmptyCollections = true }); //special case: PointerFunctionTable.ExportList may be empty list (instead of null) to be persisted
                // If the property wrote nothing, nothing is stored.
                if (valueElement.FirstNode != null)
                {
                    AddSubElement(element, valueElement.FirstNode as XElement);
                }
            }
            else
            {
                // A null value on the attribute path is dropped silently.
                if (value != null) AddCustomAttribute(element, new XAttribute(propertyName, value));
            }
        }
        /// <summary>
        /// store a sub element that is unknown (unsupported) to the corresponding serialized element.
        /// This could be base element (e.g. RuntimeStorableObject) or really a unknown element.
        /// This shall ensure, that the element isn't lost in the following serialization.
        /// </summary>
        public void AddSubElement(object element, XElement subElement)
        {
            Shared.Guard.ThrowIfArgumentNull(nameof(element), element);
            Shared.Guard.ThrowIfArgumentNull(nameof(subElement), subElement);
            // if there are already custom attributes defined for the given element, we merge them
            if (TryGetValue(element, out var list))
            {
                // The comparer matches by XML name only, so an existing entry with the same name
                // is kept and the new one is ignored.
                this[element] = list.Union(new[] { subElement }, XObjectEqualityComparer.Default);
            }
            else
            {
                Add(element, new[] { subElement });
            }
        }

        /// <summary>
        /// store a custom attribute for the corresponding serialized element.
        /// This shall ensure, that the attribute isn't lost in the following serialization.
        /// </summary>
        /// <param name="element">the element for which the attribute is to be used during serialization</param>
        /// <param name="attribute">attribute to reinsert into serialized element</param>
        public void AddCustomAttribute(object element, XAttribute attribute)
        {
            Shared.Guard.ThrowIfArgumentNull(nameof(element), element);
            Shared.Guard.ThrowIfArgumentNull(nameof(attribute), attribute);
            // if there are already custom attributes defined for the given element, we merge them
            if (TryGetValue(element, out var list))
            {
                // Union keeps the first attribute with a given name, so a later value for the same
                // name is discarded, including a second state marker.
                this[element] = list.Union(new[] { attribute }, XObjectEqualityComparer.Default);
            }
            else
            {
                Add(element, new[] { attribute });
            }
        }

        public void AddCustomAttributeRange(object element, IEnumerable<XAttribute> attributeRange)
        {
            Shared.Guard.ThrowIfArgumentNull(nameof(element), element);
            Shared.Guard.ThrowIfArgumentNull(nameof(attributeRange), attributeRange);
            foreach (var attribute in attributeRange)
            {
                AddCustomAttribute(element, attribute);
            }
        }

        public void SetRuntimeStorableObjectState(object element, RuntimeStorableObjectState state)
        {
            Shared.Guard.ThrowIfArgumentNull(nameof(element), element);

            // Stored as a plain attribute; the marker name contains a dot, which the reading code
            // uses to recognise entries that are not properties.
            AddCustomAttribute(element, new XAttribute("RuntimeStorableObject.State", state.ToString()));
        }

        public async Task SaveAsync(StreamWriter stream, ProjectFile runtimeProjectFile, CancellationToken cancellationToken)
        {
            var settings = new XmlWriterSettings
            {
                Indent = true,
                IndentChars = "\t"
            };
            // Disposing the writer flushes it after the awaited serialization finishes.
            using (var fileStream = XmlWriter.Create(stream, settings))
            {
                await Serializer.SerializeAsync(fileStream, runtimeProjectFile, cancellationToken).ConfigureAwait(false);
            }
        }

        // Called while serializing individual elements/objects, not RuntimeProjectFile.
        public XElement SerializeCustomAttributes(object obj, XElement objectElement)
        {
            var elementType = obj.GetType();
            IEnumerable<XObject> customAttributes;

            // Lookup is by reference first; a hierarchical item can also match a different stored
            // object with an equal key.
            if (ContainsKey(obj))
            {
                customAttributes = this[obj];
            }
            else
            {
                if (obj is Internal::IHierarchicalItem itemToSerailize)
                {
                    // try to find another object in that dictionary that equals the hierarchical item 
                    // of the referenced hierarchical item
                    var itemToSerialzeKey = itemToSerailize.GetHierarchicalItemKey();
                    // SingleOrDefault throws if two stored objects share the same hierarchical
                    // key.
                    var storedObject = Keys.SingleOrDefault(itm =>
                    {
                        var storedKeysItem = itm as Internal::IHierarchicalItem;
                        if (storedKeysItem == null)
                        {
                            return false;
                        }
                        return storedKeysItem.GetHierarchicalItemKey() == itemToSerialzeKey;
                    });
                    if (storedObject == null || !TryGetValue(storedObject, out customAttributes))
                    {
                        return objectElement;
                    }
                }
                else
                {
                    return objectElement;
                }
            }

            if (customAttributes != null)
            {
                var nameProperty = elementType.GetNameProperty();
                string namePropertyName = nameProperty == null ? null : nameProperty.Name;

                // Modified or removed objects are written only from the stored data, keeping the
                // name attribute so the item can still be identified.
                if (customAttributes.IsMarkedAsModified() || customAttributes.IsMarkedAsRemoved())
                {
                    // Remove all attributes but the name attribute, and all sub elements.
                    objectElement.RemoveAttributes(attr => attr.Name != namePropertyName); //necessary for further change/modification of "cloned" items, because the clone can than "grab" the originalGuid - which in this case has value of new storedObject (with markerAttribute)
                    // Without this, the state attribute and child elements would be written twice.
                    objectElement.RemoveNodes(); //remove all sub elements (e.g. "Button") on MarkerAttribute of "MarkedAsModified/MarkedAsRemoved" (otherwise a duplicate RuntimeStorableObject.State is created and possible sub elements are stored redundantly)
                }

                objectElement.AddXObjects(customAttributes);

            }
            return objectElement;
        }

        // Called while deserializing individual elements/objects, not RuntimeProjectFile.
        public void DeserializeCustomAttributes(XElement serializedObjectElement, Type objectType,  object newObject)
        {
            // Attributes that are not properties. Might include custom properties of base classes.
            if (serializedObjectElement.Attributes().Any(attribute => attribute.Name.LocalName.Contains('.')))
            {
                AddSubElement(newObject, serializedObjectElement);
            }
        }

        IEnumerator<IChangedPropertiesInfo> IEnumerable<IChangedPropertiesInfo>.GetEnumerator()
        {
            foreach (var pair in this)
            {
                // Each stored object is reported with its state and the properties that have
                // changed.
                yield return new ChangedPropertyHandler(pair.Key, pair.Value);
            }
        }

        /// <summary>
        /// Changed properties and state of a stored element.
        /// </summary>
        class ChangedPropertyHandler : IChangedPropertiesInfo
        {
            public ChangedPropertyHandler(object item, IEnumerable<XObject> xObjects)
            {
                HierarchicalItem = item as Internal::IHierarchicalItem;
                if (xObjects == null)
                {
                    // With no stored objects, ChangedProperties stays null.
                    State = RuntimeStorableObjectState.Unchanged;
                    return;
                }
                var objects = xObjects as XObject[] ?? xObjects.ToArray();
                var firstElement = objects.FirstOrDefault() as XElement;
                // When the first entry is an element, only that element is read; otherwise every
                // entry must be an attribute or the cast throws.
                var attributes = firstElement?.Attributes() ?? objects.Cast<XAttribute>();
                var subElements = firstElement == null ? null : firstElement.Elements();
                // ToArray runs the iterator now, so State is set before the constructor returns.
                ChangedProperties = GetChangedProperties(attributes, subElements).ToArray();
            }

            public RuntimeStorableObjectState State { get; private set; }

            public Internal::IHierarchicalItem HierarchicalItem { get; private set; }

            public IEnumerable<IPropertyAttribute> ChangedProperties { get; private set; }

            IEnumerable<IPropertyAttribute> GetChangedProperties(IEnumerable<XAttribute> attributes, IEnumerable<XElement> subElements)
            {
                // Throws if the key is not an IHierarchicalItem, because HierarchicalItem is then
                // null.
                var modifiedItemType = HierarchicalItem.GetType();
                foreach (var attribute in attributes.Where(xAttribute => xAttribute != null))
                {
                    if (attribute.Name == "RuntimeStorableObject.State")
                    {
                        State = ParseHelper.EnumParse<RuntimeStorableObjectState>(attribute.Value);
                        continue;
                    }
                    var property = modifiedItemType.GetProperty(attribute.Name.LocalName, Reflection.BindingFlags.Instance | Reflection.BindingFlags.Public);
                    // Only public instance properties with a public setter are reported; other
                    // attributes are ignored.
                    if (property != null && property.CanWrite && property.GetSetMethod() != null)
                    {
                        var value = property.GetValueOrDefault(HierarchicalItem);
                        yield return new PropertyAttribute { Name = attribute.Name.LocalName, PropertyInfo = property, Value = value };
                    }
                }
                // Sub-elements count only for Modified; this relies on the state attribute coming
                // before them in the list.
                if (State == RuntimeStorableObjectState.Modified && subElements != null)
                {
                    foreach (var subElement in subElements.Where(xe => xe != null))
                    {
                        // A name such as "Owner.Property" is reduced to "Property".
                        var propertyName = subElement.Name.LocalName.Split('.').Last();
                        var property = modifiedItemType.GetProperty(propertyName, Reflection.BindingFlags.Instance | Reflection.BindingFlags.Public);
                        if (property != null && property.CanRead)
                        {
                            var value = property.GetValueOrDefault(HierarchicalItem);
                            yield return new PropertyAttribute { Name = propertyName, PropertyInfo = property, Value = value };
                        }
                    }
                }
            }
        }

        class XObjectEqualityComparer : IEqualityComparer<XObject>
        {
            static readonly XObjectEqualityComparer defaultInstance = new XObjectEqualityComparer();

            public static XObjectEqualityComparer Default
            {
                get { return defaultInstance; }
            }

            public bool Equals(XObject x, XObject y)
            {
                // Two objects are equal when they have the same node type and XML name; their
                // values are not compared.
                if (x.NodeType != y.NodeType)
                {
                    return false;
                }
                if (x.NodeType == XmlNodeType.Attribute)
                {
                    return ((XAttribute)x).Name == ((XAttribute)y).Name;
                }
                return x.NodeType == XmlNodeType.Element && ((XElement)x).Name == ((XElement)y).Name;
            }

            public int GetHashCode(XObject x)
            {
                if (x.NodeType == XmlNodeType.Attribute)
                {
                    return ((XAttribute)x).Name.GetHashCode();
                }
                if (x.NodeType == XmlNodeType.Element)
                {
                    return ((XElement)x).Name.GetHashCode();
                }
                // Other node types fall back to the comparer's own hash, so they rarely end up in
                // the same bucket.
                return GetHashCode();
            }
        }
    }
}
