/*
 * Writes an object graph asynchronously as XAML-style XML through an XmlWriter. Each object
 * becomes an element in a clr-namespace XML namespace, and its public settable properties become
 * attributes or Type.Property child elements. SerializeAsync first seeds the namespace tables
 * through InitialiseClrNamespace. ToXmlWriterAsync then recurses: IsAttributeProperty decides how
 * each property is stored, SerializePropertyAsync writes attributes before child elements, and
 * nested objects and collection items are handled by further calls. Prefixes are assigned once per
 * CLR namespace and cached per type in instance dictionaries, so one instance carries state across
 * the whole write. Exceptions inside an element go to
 * XamlSerializer.OnUnhandledSerializeException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using RaldeRen.Runtime.Shared;
#pragma warning disable SX001,SX901,SX904

namespace RaldeRen.Xaml
{
    public class XamlObjectSerializerAsync
    {
        private readonly TypePropertyCache propertyInfoTable;
        /// <summary>
        /// Maps each type to the ClrNamespace, with its prefix, used for that type's elements, so
        /// the prefix lookup runs once per type.
        /// </summary>
        private readonly Dictionary<Type, XamlSerializer.ClrNamespace> clrNamespaceCache = new Dictionary<Type, XamlSerializer.ClrNamespace>();
        /// <summary>
        /// Maps a CLR namespace name to its XML prefix, where a null value marks the document's
        /// default namespace. Its Count drives the numbering of new prefixes in GetClrNamespace.
        /// </summary>
        private readonly Dictionary<string, string> namespacePrefixCache = new Dictionary<string, string>();
        /// <summary>
        /// Types from these assemblies get namespaces that carry only the short assembly name.
        /// mscorelibAssembly is static, so it is already set when this instance initializer runs,
        /// even though it is declared at the end of the class.
        /// </summary>
        private readonly HashSet<Assembly> wellKnownAssemblies = new HashSet<Assembly>(new[] { mscorelibAssembly });

        public XamlObjectSerializerAsync()
        {
            this.propertyInfoTable = new TypePropertyCache(null);
        }
        public XamlObjectSerializerAsync(Version targetFileVersion)
        {
            this.propertyInfoTable = new TypePropertyCache(targetFileVersion);
        }

        /// <summary>
        /// Sorts the items of collection properties in GetStorableCollectionOfItems; when null,
        /// items keep their enumeration order.
        /// </summary>
        public XamlSerializer.CollectionItemComparer ItemNamesComparer { get; set; }
        /// <summary>
        /// Passed to propertyInfoTable.GetProperties; the later GroupBy keeps the order it returns
        /// within the attribute group and within the element group.
        /// </summary>
        public XamlSerializer.OrderedStringComparer PropertyNamesComparer { get; set; }
        /// <summary>
        /// Called for every non-convertible object after its start element and the root's namespace
        /// declarations are written. Returning false skips property reflection, while IConvertible
        /// values and collection items are still written.
        /// </summary>
        public Func<object, XamlSerializer.ClrNamespace, XmlWriter, Task<bool>> CustomSerializationStepAsync { get; set; }

        public async Task SerializeAsync(StreamWriter targetStream, object obj, CancellationToken cancellationToken)
        {
            Guard.ThrowIfArgumentNull(nameof(obj), obj);

            // Async must be true for the awaited Write*Async calls. OmitDuplicates drops namespace
            // declarations that are already in scope.
            var settings = new XmlWriterSettings();
            settings.Async = true;
            settings.Indent = true;
            settings.IndentChars = " ";
            settings.Encoding = Encoding.UTF8;
            settings.OmitXmlDeclaration = false;
            settings.NamespaceHandling = NamespaceHandling.OmitDuplicates;
            var objectType = obj.GetType();
            // Must run before any GetClrNamespace call, because it registers the sys prefix and
            // marks the root type's namespace as the prefix-free default.
            var defaultclrNamespace = InitialiseClrNamespace(objectType);

            using XmlWriter targetXmlStream = XmlWriter.Create(targetStream, settings);
            await targetXmlStream.WriteStartDocumentAsync().ConfigureAwait(false);
            // Only the root receives initial namespaces. The default one has no prefix and is
            // skipped, so only xmlns:sys is declared explicitly, and the root element itself
            // carries the default namespace.
            await ToXmlWriterAsync(targetXmlStream, obj, new [] { defaultclrNamespace, XamlSerializer.ClrNamespace.MscoreLibSystemNamespace }, cancellationToken).ConfigureAwait(false);
            await targetXmlStream.FlushAsync().ConfigureAwait(false);
        }

        private async Task ToXmlWriterAsync(XmlWriter targetStream, object obj, IEnumerable<XamlSerializer.ClrNamespace> initialNamespaces, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            try
            {
                Guard.ThrowIfArgumentNull(nameof(obj), obj);
                Type objectType = obj.GetType();
                // Objects whose type reports IsNotPublic produce no element at all.
                if (objectType?.IsNotPublic ?? true)
                    return;

                XamlSerializer.ClrNamespace newClrNamespace = GetClrNamespace(objectType);
                
                await targetStream.WriteStartElementAsync(objectType.Name, newClrNamespace ).ConfigureAwait(false);

                // Non-null only for the root. Nested calls pass null and rely on declarations
                // already in scope, or on those the writer adds for new prefixes.
                if (initialNamespaces is not null)
                {
                    foreach (var ns in initialNamespaces)
                    {
                        if (!string.IsNullOrEmpty(ns.Prefix))
                            await targetStream.WriteAttributeStringAsync("xmlns", ns.Prefix, System.Xml.Linq.XNamespace.Xmlns.NamespaceName, ns.Namespace.NamespaceName).ConfigureAwait(false);
                    }
                }

                var storable = true;

                if (CustomSerializationStepAsync != null)
                    storable = await CustomSerializationStepAsync(obj, newClrNamespace, targetStream).ConfigureAwait(false);
                
                // IConvertible objects, such as numbers, strings and enums, become element text
                // through WriteValue whatever the custom step returned. All other objects go
                // through property and collection handling.
                switch (obj)
                {
                    case IConvertible value:
                        targetStream.WriteValue(value);
                        break;
                    default: 
                        {
                            if (storable)
                            {
                                // The property values of this instance serve as defaults;
                                // properties equal to them are omitted.
                                object defaultObject = objectType.CreateInstanceOrDefault();
                                // Each property gets one entry holding its value and string form.
                                // Properties for which IsAttributeProperty returns null are
                                // dropped. The flag is inverted so that key false means attribute,
                                // and OrderBy puts attributes first, which XmlWriter requires
                                // because attributes cannot follow child content.
                                var itemsHavingAttributes = propertyInfoTable.GetProperties(objectType, PropertyNamesComparer).
                                    Select(getSetProp =>
                                    {
                                        object value = getSetProp.GetValueOrDefault(obj);
                                        var isAttribute = IsAttributeProperty(value, getSetProp, out string valuestring);
                                        if (isAttribute.HasValue)
                                            return new { value, getSetProp, isAttributeProp = !isAttribute.Value, valuestring }; // flip IsAttribute to IsElementProperty
                                        return null;
                                    }).
                                    Where(itm => itm != null).
                                    GroupBy(grp => grp.isAttributeProp).OrderBy(grp => grp.Key);
                                foreach (var serializeGroup in itemsHavingAttributes)
                                {
                                    foreach (var itm in serializeGroup)
                                        await SerializePropertyAsync(targetStream, objectType.Name, itm.value, itm.getSetProp, defaultObject, newClrNamespace, !serializeGroup.Key, itm.valuestring, cancellationToken).ConfigureAwait(false);
                                }
                            }

                            // A lazily loaded collection whose factory still holds its source
                            // XElements is written back from those elements. Only otherwise is an
                            // enumerable with an Add method enumerated, each item becoming a
                            // nested element without namespace declarations.
                            if (!TryStoreFromLazyData(targetStream, obj as ILazyInitializedCollection))
                            {
                                if (obj is IEnumerable enumerable && objectType.HasAddMethod())
                                {
                                    foreach (object item in enumerable)
                                        await ToXmlWriterAsync(targetStream, item, null, cancellationToken).ConfigureAwait(false);
                                }                            
                            }
                        }
                        break;
                }

                await targetStream.WriteEndElementAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // Exceptions, including cancellation raised in nested calls, go to the static
                // handler, which rethrows them when no one subscribes to
                // UnhandledSerializeException.
                XamlSerializer.OnUnhandledSerializeException(this, ex, obj);
            }
        }

        [Obsolete("Use IsAttributeProperty with out parameter stringValue")]
        public static bool? IsAttributeProperty(object value, PropertyInfo publicGetSetProperty)
        {
            return IsAttributeProperty(value, publicGetSetProperty, out _);
        }

        /// <summary>
        /// Decides how one property is stored: true means an attribute with stringValue set, false
        /// means a child element, and null means the property is not stored.
        /// </summary>
        public static bool? IsAttributeProperty(object value, PropertyInfo publicGetSetProperty, out string stringValue)
        {
            stringValue = null;

            // Collections are always elements. This is checked before the setter, so read-only
            // collection properties are still stored.
            if (value is ICollection)
                return false;

            // Non-collection values without a public setter are skipped.
            if (!publicGetSetProperty.CanWrite || publicGetSetProperty.GetSetMethod() == null)
                return null;

            if (publicGetSetProperty.PropertyType == typeof(string))
            {
                // Wert als Attribut setzen, hier macht es keinen Sinn über einen TypeConverter 
                // zu gehen -> performance, besonders bei strings zu beachten! TypeConverter reicht hier nur für die value-typen.
                stringValue = value?.ToString();
                return true;
            }

            // unterstützte Typen für die number (double, int ...) etc.
            if (value is IConvertible &&
                publicGetSetProperty.PropertyType != typeof(object))
            {
                // The invariant culture keeps numbers culture-independent, so double 1.5 becomes
                // 1.5 rather than 1,5. Properties typed object skip this branch and fall through
                // to the converter check.
                stringValue = ((IConvertible)value).ToString(CultureInfo.InvariantCulture);
                return true;
            }

            // A converter of exactly the base TypeConverter class offers no string form, so the
            // value becomes an element.
            var converter = TypeDescriptor.GetConverter(publicGetSetProperty.PropertyType);
            if (converter.GetType() == typeof(TypeConverter))
                return false;

            // A null or empty conversion result also falls back to element storage.
            stringValue = converter.ConvertToInvariantString(value);
            if (!string.IsNullOrEmpty(stringValue))
                return true;

            return false;
        }

        private Task SerializePropertyAsync(XmlWriter targetStream, string objectElementName, object value, PropertyInfo publicGetSetProperty, object defaultObject, XamlSerializer.ClrNamespace clrNamespace, bool serializeAttribute, string valueAsString, CancellationToken cancellationToken)
        {
            // Passes null options, so SerializationOptions defaults apply on this path.
            return SerializePropertyAsync(targetStream, objectElementName, value, publicGetSetProperty, defaultObject, clrNamespace, serializeAttribute, valueAsString, null, cancellationToken);
        }
        private async Task SerializePropertyAsync(XmlWriter targetStream, string objectElementName, object value, PropertyInfo publicGetSetProperty, object defaultObject, XamlSerializer.ClrNamespace clrNamespace, bool serializeAttribute, string valueAsString, SerializationOptions options, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();

            // An attribute is written only when valueAsString and value are non-null and value is
            // not Equals to the default instance's value.
            if (serializeAttribute)
            {
                if (!publicGetSetProperty.CanWrite || publicGetSetProperty.GetSetMethod() == null)
                    return;

                object defaultValue = publicGetSetProperty.GetValueOrDefault(defaultObject);
                if (valueAsString != null && value != null && !value.Equals(defaultValue))
                    await targetStream.WriteAttributeStringAsync(publicGetSetProperty.Name, clrNamespace, valueAsString ).ConfigureAwait(false);
            }
            else if (value is ICollection collectionProperty)
            {
                // options is null when reached through the overload above, so empty collections
                // are skipped on that path.
                if (!(options?.SerializeEmptyCollections ?? false) && collectionProperty.Count == 0)
                    return;
                    
                // Arrays without a public setter are skipped; other collections are written even
                // when read-only.
                if (value is Array && (!publicGetSetProperty.CanWrite || publicGetSetProperty.GetSetMethod() == null))
                    return;

                // The property element is named Type.Property, for example Order.Items, and lives
                // in the owner's namespace.
                await targetStream.WriteStartElementAsync(objectElementName + "." + publicGetSetProperty.Name, clrNamespace ).ConfigureAwait(false);

                if (value is Array objValueArray)
                {
                    // Arrays get an extra sys:Array wrapper whose sys:Type attribute holds the
                    // element type's full name, for example System.Int32 for int[].
                    await targetStream.WriteStartElementAsync(typeof(Array).Name, XamlSerializer.ClrNamespace.MscoreLibSystemNamespace ).ConfigureAwait(false);
                    Type arrayType = objValueArray.GetType().GetElementType();
                    await targetStream.WriteAttributeStringAsync("Type", XamlSerializer.ClrNamespace.MscoreLibSystemNamespace, arrayType.FullName ).ConfigureAwait(false);
                }
                foreach (object item in GetStorableCollectionOfItems(collectionProperty, publicGetSetProperty.Name))
                    await ToXmlWriterAsync(targetStream, item, null, cancellationToken).ConfigureAwait(false);
                // Closes the Array wrapper before closing the property element.
                if (value is Array)
                    await targetStream.WriteEndElementAsync().ConfigureAwait(false);
                await targetStream.WriteEndElementAsync().ConfigureAwait(false);
            }
            else
            {
                if (!publicGetSetProperty.CanWrite || publicGetSetProperty.GetSetMethod() == null)
                    return;

                object defaultValue = publicGetSetProperty.GetValueOrDefault(defaultObject);
                // A complex value is written only when it is non-null and not Equals to the
                // default; the property element wraps a full nested object element.
                if (value != null && !value.Equals(defaultValue))
                {
                    await targetStream.WriteStartElementAsync(objectElementName + "." + publicGetSetProperty.Name, clrNamespace ).ConfigureAwait(false);
                    await ToXmlWriterAsync(targetStream, value, null, cancellationToken).ConfigureAwait(false);
                    await targetStream.WriteEndElementAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Converts primitives to XML schema forms through XmlConvert. For example, true becomes
        /// lowercase true instead of True, and a DateTime keeps its Kind. Other values use
        /// ToString, and a null value reaching the last arm throws.
        /// </summary>
        public static string GetStringValue(object value)
        {
            return value switch
            {
                string str  => str,
                double dVal => XmlConvert.ToString(dVal),
                float fVal => XmlConvert.ToString(fVal),
                decimal decVal => XmlConvert.ToString(decVal),
                bool  bVal =>  XmlConvert.ToString(bVal),
                DateTime dtVal => XmlConvert.ToString(dtVal, XmlDateTimeSerializationMode.RoundtripKind),
                DateTimeOffset dtOffsetVal => XmlConvert.ToString(dtOffsetVal),
                TimeSpan tsVal => XmlConvert.ToString(tsVal),
                _ => value.ToString()
            };
        }

        /// <summary>
        /// Returns the items sorted by ItemNamesComparer unless no comparer is set or the property
        /// name is ignored. Each call makes a copy of the comparer that shares the priority table
        /// and the ignored names. SortedList.Add throws when the comparer returns 0 for a new key,
        /// for example when two item IDs are registered with the same priority.
        /// </summary>
        private IEnumerable GetStorableCollectionOfItems(ICollection collectionProperty, string propertyName)
        {
            if (this.ItemNamesComparer != null && this.ItemNamesComparer.IsSortable(propertyName))
            {
                XamlSerializer.CollectionItemComparer sortComparer = ItemNamesComparer.Copy<XamlSerializer.CollectionItemComparer>();
                SortedList<string, object> storableItems = new SortedList<string, object>(sortComparer);
                foreach (object item in collectionProperty)
                    storableItems.Add(sortComparer.GetID(item), item);
                return storableItems.Values;
            }
            return collectionProperty;
        }

        private bool IsWellKnown(Type type)
        {
            return this.wellKnownAssemblies.Contains(type.Assembly);
        }

        /// <summary>
        /// Assemblys for wich no namespace reference should be used in xaml document.
        /// If an assembly is marked as well known, classes are serialized as clr-namespace=Objektnamsraum;assembly=Assemblyname.
        /// Eg: &lt;Root xmlns="clr-namespace=TestEntity; assembly=TestEntity"&gt;
        /// </summary>
        public void AddWellKnownAssembly(Assembly assembly)
        {
            // Adding an assembly does not change namespaces already cached in clrNamespaceCache.
            this.wellKnownAssemblies.Add(assembly);
        }

        /// <summary>
        /// Initialisiert die Namespaceliste für die Standard-Namespaces!  Der Default-Namespace MUSS am ende hinzugefügt werdenn !
        /// </summary>
        private XamlSerializer.ClrNamespace InitialiseClrNamespace(Type type)
        {
            // initialises the Mscorelib-System-Namespace for additional Elements (List<>, Array etc.)
            namespacePrefixCache.Add(XamlSerializer.ClrNamespace.MscoreLibSystemNamespace.ClrNamespaceName, XamlSerializer.ClrNamespace.MscoreLibSystemNamespace.Prefix);
            // The root type's assembly becomes well-known, so its namespace uses the short
            // assembly name.
            AddWellKnownAssembly(type.Assembly);
            XamlSerializer.ClrNamespace clrNamespace = IsWellKnown(type) ? XamlSerializer.ClrNamespace.CreateWellKnownNamespace(type) : XamlSerializer.ClrNamespace.CreateNamespace(type);
            // One namespace is used as Xml default and must not carry a prefix, 
            // because properties and value items will be rendered with a namespace
            // that is only declared ones!
            namespacePrefixCache.Add(clrNamespace.ClrNamespaceName, null);
            // The returned object keeps a null Prefix, so SerializeAsync skips it when declaring
            // namespaces. Because Dictionary.Add rejects repeated keys, a second SerializeAsync on
            // the same instance throws in this method.
            return clrNamespace;
        }

        /// <summary>
        /// Reuses the prefix already assigned to the CLR namespace name; otherwise the new prefix
        /// is ns followed by the table size. After InitialiseClrNamespace the table holds two
        /// entries, so the first new namespace gets ns2 and the next ns3.
        /// </summary>
        public XamlSerializer.ClrNamespace GetClrNamespace(Type type)
        {
            if (this.clrNamespaceCache.ContainsKey(type))
            {
                return clrNamespaceCache[type];
            }
            XamlSerializer.ClrNamespace newClrNamespace = IsWellKnown(type) ? XamlSerializer.ClrNamespace.CreateWellKnownNamespace(type) : XamlSerializer.ClrNamespace.CreateNamespace(type);

            // Do not create more than one prefix for one namespace!
            if (namespacePrefixCache.ContainsKey(newClrNamespace.ClrNamespaceName))
            {
                newClrNamespace.Prefix = namespacePrefixCache[newClrNamespace.ClrNamespaceName];
            } 
            else
            {
                newClrNamespace.Prefix = $"ns{this.namespacePrefixCache.Count}";
                this.namespacePrefixCache.Add(newClrNamespace.ClrNamespaceName, newClrNamespace.Prefix);
            }
            this.clrNamespaceCache.Add(type, newClrNamespace);
            return newClrNamespace;
        }

        /// <summary>
        /// Writes a lazily loaded collection back from the XElements kept by its LazyChildElements
        /// factory. It returns true whenever such a factory is present, even if nothing was
        /// written, so the caller does not enumerate the collection.
        /// </summary>
        private bool TryStoreFromLazyData(XmlWriter objectElement, ILazyInitializedCollection lazyData, PropertyInfo publicGetSetProperty = null)
        {
            if (lazyData != null && lazyData.ValueFactory is XamlObjectDeserializer.LazyChildElements lazyChildElements)
            {
                // When a property is given, the children are wrapped in an element named after the
                // property's declaring type.
                if (publicGetSetProperty != null) // handle lazy-factory ref
                {
                    objectElement.WriteStartElement(publicGetSetProperty.DeclaringType.Name);
                    foreach (var item in lazyChildElements.ChildElements)
                        item.Save(objectElement);
                    objectElement.WriteEndElement();
                    return true;
                }
                if(lazyChildElements.ChildElements.Any(a=> a != null))
                {
                    foreach (var item in lazyChildElements.ChildElements)
                        item.Save(objectElement);
                }
                return true;
            }
            return false;
        }

        private static readonly Assembly mscorelibAssembly = typeof(Array).Assembly;
    }

    internal static class XmlWriterExtensions
    {
        public static Task WriteStartElementAsync(this XmlWriter targetStream, string name, XamlSerializer.ClrNamespace clrNamespace)
        {
            // Passing the prefix together with the namespace lets the writer declare the prefix
            // automatically when it is not yet in scope.
            return targetStream.WriteStartElementAsync(clrNamespace.Prefix, name, clrNamespace.Namespace.NamespaceName);
        }

        public static Task WriteAttributeStringAsync(this XmlWriter targetStream, string name, XamlSerializer.ClrNamespace clrNamespace, string value)
        {
            // An empty prefix means no namespace for the attribute, because unprefixed XML
            // attributes never take the default namespace; properties of the root type therefore
            // appear as plain Name=value attributes.
            return targetStream.WriteAttributeStringAsync(clrNamespace.Prefix, name, string.IsNullOrEmpty(clrNamespace.Prefix) ? null : clrNamespace.Namespace.NamespaceName, value);
        }
    }
}
