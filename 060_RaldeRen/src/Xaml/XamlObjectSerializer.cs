#region using ...
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using RaldeRen.Runtime.Shared;
#endregion using ...

namespace RaldeRen.Xaml
{
    /// <summary>
    /// Tool set for serialization of an object into xml stream.
    /// </summary>
    public class XamlObjectSerializer
    {
        // mscorlib assembly is always well known
        private static readonly Assembly mscorelibAssembly = typeof(Array).Assembly;
        /// <summary>
        /// Property lists per type, selected for the target file version given at construction.
        /// </summary>
        private readonly TypePropertyCache propertyInfoTable;
        /// <summary>
        /// Filled lazily by GetClrNamespace. An assembly mapping added after a type is cached does
        /// not change that type's entry.
        /// </summary>
        private readonly Dictionary<Type, XamlSerializer.ClrNamespace> clrNamespaceCache = new Dictionary<Type, XamlSerializer.ClrNamespace>();
        /// <summary>
        /// Types from these assemblies get the well-known namespace form; the core library is
        /// always included.
        /// </summary>
        private readonly HashSet<Assembly> wellKnownAssemblies = new HashSet<Assembly>(new[] { mscorelibAssembly });
        private readonly Dictionary<Assembly, string> assemblyMapping = new Dictionary<Assembly, string>();

        public XamlObjectSerializer()
        {
            propertyInfoTable = new TypePropertyCache(null);
        }

        public XamlObjectSerializer(Version targetFileVersion)
        {
            propertyInfoTable = new TypePropertyCache(targetFileVersion);
        }

        public XamlSerializer.CollectionItemComparer ItemNamesComparer { get; set; }

        public XamlSerializer.OrderedStringComparer PropertyNamesComparer { get; set; }

        public Func<object, XElement, XElement> CustomSerializationStep { get; set; }

        public void Serialize(XmlWriter targetStream, object obj)
        {
            Guard.ThrowIfArgumentNull(nameof(obj), obj);

            // The root object's assembly becomes well known, so its types are written in the
            // shorter namespace form.
            AddWellKnownAssembly(obj.GetType().Assembly);

            XElement serializedXElement = ToXElement(obj);
            if (serializedXElement != null)
            {
                // Declares the sys prefix on the root only, after the tree is built, so
                // core-library namespaces anywhere below can use it.
                serializedXElement.SetAttributeValue(XNamespace.Xmlns + "sys", XamlSerializer.ClrNamespace.MscoreLibSystemNamespace.Namespace);

                serializedXElement.Save(targetStream);
            }
        }

        public async Task SerializeAsync(XmlWriter targetStream, object obj, CancellationToken cancellationToken)
        {
            Guard.ThrowIfArgumentNull(nameof(obj), obj);

            AddWellKnownAssembly(obj.GetType().Assembly);

            XElement serializedXElement = await ToXElementAsync(obj, cancellationToken).ConfigureAwait(false);
            if (serializedXElement != null)
            {
                serializedXElement.SetAttributeValue(XNamespace.Xmlns + "sys", XamlSerializer.ClrNamespace.MscoreLibSystemNamespace.Namespace);

                // Save is synchronous, so it runs on the thread pool. The token is not observed
                // while saving.
                await Task.Run(() =>
                {
                    serializedXElement.Save(targetStream);
                }).ConfigureAwait(false);
            }
        }

        public XElement ToXElement(object obj)
        {
            return this.ToXElementAsync(obj, CancellationToken.None).Result;
        }

        public async Task<XElement> ToXElementAsync(object obj, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            try
            {
                Guard.ThrowIfArgumentNull(nameof(obj), obj);

                Type objectType = obj.GetType();
                // Non-public types yield no element. Add ignores null, so such values vanish from
                // the output.
                if (objectType?.IsNotPublic ?? true)
                {
                    return null;
                }

                XamlSerializer.ClrNamespace cNamespace = GetClrNamespace(objectType);
                XElement objectElement = new XElement(cNamespace.Namespace + objectType.Name);

                // Convertible values such as strings, numbers and enums become the element's text.
                if (obj is IConvertible)
                {
                    objectElement.SetValue(obj);
                }
                else
                {
                    // A fresh instance serves as the baseline; properties still equal to its
                    // values are omitted.
                    object defaultObject = objectType.CreateInstanceOrDefault();

                    // iterate all properties
                    var properties = this.propertyInfoTable.GetProperties(objectType, this.PropertyNamesComparer);
                    foreach (var prop in properties)
                    {
                        object value = prop.GetValueOrDefault(obj);
                        await SerializePropertyAsync(objectElement, value, prop, defaultObject, cancellationToken).ConfigureAwait(false);
                    }

                    // if object contains a list -> add list items
                    if (!TryStoreFromLazyData(objectElement, obj as ILazyInitializedCollection, null))
                    {
                        // Items are written only when the type has an Add method, so reading can
                        // add them back.
                        if (obj is IEnumerable serializedEnumerable && objectType.HasAddMethod())
                        {
                            foreach (object item in serializedEnumerable)
                            {
                                XElement element = await ToXElementAsync(item, cancellationToken).ConfigureAwait(false);
                                objectElement.Add(element);
                            }
                        }
                    }
                }

                if (this.CustomSerializationStep != null)
                {
                    // The hook may replace the element; its return value becomes the result.
                    objectElement = this.CustomSerializationStep.Invoke(obj, objectElement);
                }

                return objectElement;
            }
            catch (Exception ex) when (!(ex is OperationCanceledException && cancellationToken.IsCancellationRequested))
            {
                XamlSerializer.OnUnhandledSerializeException(this, ex, obj);
                return null;
            }
        }

        /// <summary>
        /// Serializes the specified Public Property.
        /// </summary>
        /// <param name="objectElement">XElement containing the builded tree.</param>
        /// <param name="value">The value to Serialize.</param>
        /// <param name="publicGetSetProperty">PropertyInfo of the Value.</param>
        /// <param name="defaultObject">Used as reference to compare changed values.</param>
        public void SerializeProperty(XElement objectElement, object value, PropertyInfo publicGetSetProperty, object defaultObject)
        {
            SerializePropertyAsync(objectElement, value, publicGetSetProperty, defaultObject, CancellationToken.None).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Serializes the specified Public Property.
        /// </summary>
        /// <param name="objectElement">XElement containing the builded tree.</param>
        /// <param name="value">The value to Serialize.</param>
        /// <param name="publicGetSetProperty">PropertyInfo of the Value.</param>
        /// <param name="defaultObject">Used as reference to compare changed values.</param>
        /// <param name="options">Optional serialization options reference</param>
        ///
        public void SerializeProperty(XElement objectElement, object value, PropertyInfo publicGetSetProperty, object defaultObject, SerializationOptions options)
        {
            SerializePropertyAsync(objectElement, value, publicGetSetProperty, defaultObject, options, CancellationToken.None).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Serializes the specified Public Property.
        /// </summary>
        /// <param name="objectElement">XElement containing the builded tree.</param>
        /// <param name="value">The value to Serialize.</param>
        /// <param name="publicGetSetProperty">PropertyInfo of the Value.</param>
        /// <param name="defaultObject">Used as reference to compare changed values.</param>
        public Task SerializePropertyAsync(XElement objectElement, object value, PropertyInfo publicGetSetProperty, object defaultObject, CancellationToken cancellationToken)
        {
            return this.SerializePropertyAsync(objectElement, value, publicGetSetProperty, defaultObject, null, cancellationToken);
        }

        /// <summary>
        /// Serializes the specified Public Property.
        /// </summary>
        /// <param name="objectElement">XElement containing the builded tree.</param>
        /// <param name="value">The value to Serialize.</param>
        /// <param name="publicGetSetProperty">PropertyInfo of the Value.</param>
        /// <param name="defaultObject">Used as reference to compare changed values.</param>
        /// <param name="options">Serialization options reference to compare for special serialization</param>
        public async Task SerializePropertyAsync(XElement objectElement, object value, PropertyInfo publicGetSetProperty, object defaultObject, SerializationOptions options, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            // A collection is written as a property element "Owner.Property" holding one element
            // per item, e.g. <Shape.Points><Point/></Shape.Points>.
            if (value is ICollection serializedCollection)
            {
                ILazyInitializedCollection valueAsLazyData = value as ILazyInitializedCollection;
                if (TryStoreFromLazyData(objectElement, valueAsLazyData, publicGetSetProperty))
                {
                    return;
                }

                // Empty collections are omitted unless the options ask for them; on reading, the
                // property keeps its default.
                if (!(options?.SerializeEmptyCollections ?? false) && serializedCollection.Count == 0)
                {
                    // no serializing of empty collections
                    return;
                }

                XElement collectionElement = new XElement(objectElement.Name?.ToString() + "." + publicGetSetProperty.Name);
                objectElement.Add(collectionElement);
                // Arrays are wrapped in <sys:Array Type="FullName"> for ArrayFromXmlReaderAsync,
                // and only when the property has a public setter, because an array has to be
                // assigned on reading.
                if (value is Array array)
                {
                    // extra handling for array-types
                    if (!publicGetSetProperty.CanWrite || publicGetSetProperty.GetSetMethod() == null)
                    {
                        // no default constructor => can't instantiate
                        return;
                    }

                    XElement arrayElement = new XElement(XamlSerializer.ClrNamespace.MscoreLibSystemNamespace.Namespace + typeof(System.Array).Name);
                    Type arrayItemType = array.GetType().GetElementType();
                    arrayElement.Add(new XAttribute("Type", arrayItemType.FullName));
                    collectionElement.Add(arrayElement);
                    collectionElement = arrayElement;
                }

                // The comparer is copied per call. SortedList.Add throws ArgumentException when
                // two items share an ID, and that exception propagates.
                if (this.ItemNamesComparer != null && this.ItemNamesComparer.IsSortable(publicGetSetProperty.Name))
                {
                    // sort the collection items by ID before serializing.
                    XamlSerializer.CollectionItemComparer cachedComparer = this.ItemNamesComparer.Copy<XamlSerializer.CollectionItemComparer>();
                    SortedList<string, object> sortedValues = new SortedList<string, object>(cachedComparer);
                    foreach (object collItem in serializedCollection)
                    {
                        sortedValues.Add(cachedComparer.GetID(collItem), collItem);
                    }

                    foreach (object collvalue in sortedValues.Values)
                    {
                        XElement collItemElement = await ToXElementAsync(collvalue, cancellationToken).ConfigureAwait(false);
                        collectionElement.Add(collItemElement);
                    }
                }
                else
                {
                    foreach (object collValue in serializedCollection)
                    {
                        XElement collItemElement = await ToXElementAsync(collValue, cancellationToken).ConfigureAwait(false);
                        collectionElement.Add(collItemElement);
                    }
                }
            }
            else
            {
                // check if value is serializable
                if (!publicGetSetProperty.CanWrite || publicGetSetProperty.GetSetMethod() == null)
                {
                    // no default constructor => can't instantiate and write
                    return;
                }

                object defaultValue = publicGetSetProperty.GetValueOrDefault(defaultObject);

                // dont serialize properties with default values.
                if (value != null && !value.Equals(defaultValue))
                {
                    IConvertible convertedValue = value as IConvertible;
                    // Properties typed object are written as elements, so the value's type name is
                    // kept in the element name.
                    if (convertedValue != null && (publicGetSetProperty.PropertyType != typeof(object)))
                    {
                        // the value type is convertible to string then it is serialized as XAttribute
                        objectElement.Add(new XAttribute(publicGetSetProperty.Name, convertedValue.ToString(CultureInfo.InvariantCulture)));
                    }
                    else
                    {
                        XElement propertyValueElement = await ToXElementAsync(value, cancellationToken).ConfigureAwait(false);

                        // A value element with neither content nor attributes is not written; a
                        // TypeConverter attribute is tried instead.
                        if (propertyValueElement != null && (!propertyValueElement.IsEmpty || propertyValueElement.HasAttributes))
                        {
                            XElement propertyElement = new XElement(objectElement.Name?.ToString() + "." + publicGetSetProperty.Name);
                            objectElement.Add(propertyElement);
                            propertyElement.Add(propertyValueElement);
                        }
                        else
                        {
                            TypeConverter converter = TypeDescriptor.GetConverter(publicGetSetProperty.PropertyType);
                            // converter isn't TypeConverter -> check if converter can convert to string
                            if (converter.GetType() != typeof(TypeConverter) && converter.CanConvertTo(typeof(string)))
                            {
                                objectElement.Add(new XAttribute(publicGetSetProperty.Name, converter.ConvertToInvariantString(value) ?? string.Empty));
                            }
                        }
                    }
                }
            }
        }

        private bool IsWellKnown(Type type)
        {
            return this.wellKnownAssemblies.Contains(type.Assembly);
        }

        /// <summary>
        /// Add an assembly to the well-known-list. Types of this assemblies get no longer the fully-qualified name during serialization.
        /// </summary>
        /// <param name="assembly">Assembly to add</param>
        public void AddWellKnownAssembly(Assembly assembly)
        {
            wellKnownAssemblies.Add(assembly);
        }

        /// <summary>
        /// Gets the CLR namespace infos for the specified type.
        /// </summary>
        /// <param name="type">The type info to get CLR namespace info for.</param>
        /// <returns>The CLR namespace info for the specified type.</returns>
        public XamlSerializer.ClrNamespace GetClrNamespace(Type type)
        {
            // Namespaces are cached per type for the life of this instance.
            if (clrNamespaceCache.ContainsKey(type))
            {
                return clrNamespaceCache[type];
            }

            XamlSerializer.ClrNamespace cNamespace = IsWellKnown(type)
                ? XamlSerializer.ClrNamespace.CreateWellKnownNamespace(type)
                : XamlSerializer.ClrNamespace.CreateNamespace(type);


            // The mapped name replaces the real assembly name, and FindAssembly on the reading
            // side loads by that name.
            if (assemblyMapping.TryGetValue(type.Assembly, out var assemblyName))
            {
                cNamespace.AssemblyName = assemblyName;
            }

            clrNamespaceCache.Add(type, cNamespace);

            return cNamespace;
        }

        /// <summary>
        /// Add a mapped assemblies which types get the specified name for serialization.
        /// </summary>
        /// <param name="assembly">The XRuntime assembly.</param>
        /// <param name="mappingName">Name used for mapping</param>
        public void AddAssemblyMapping(Assembly assembly, string mappingName)
        {
            if (assembly != null)
            {
                // A null assembly is ignored. A second mapping for the same assembly throws
                // ArgumentException from Dictionary.Add.
                assemblyMapping.Add(assembly, mappingName);
            }
        }

        /// <summary>
        /// Re-emits the stored child elements of a LazyChildElements-backed collection unchanged.
        /// They go under "Owner.Property" when a property is given, otherwise directly into
        /// objectElement.
        /// </summary>
        private bool TryStoreFromLazyData(XElement objectElement, ILazyInitializedCollection lazyData, PropertyInfo publicGetSetProperty)
        {
            if (lazyData != null)
            {
                if (lazyData.ValueFactory is XamlObjectDeserializer.LazyChildElements childElements)
                {
                    if (publicGetSetProperty != null)
                    {
                        XElement element = new XElement(objectElement.Name?.ToString() + "." + publicGetSetProperty.Name);
                        objectElement.Add(element);
                        objectElement = element;
                    }

                    objectElement.Add(childElements.ChildElements);
                    return true;
                }
            }

            return false;
        }
    }
}
