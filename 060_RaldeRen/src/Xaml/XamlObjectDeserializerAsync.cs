/*
 * Rebuilds an object graph from an XML stream by reflection, turning elements into objects,
 * attributes into property values and "Owner.Property" child elements into property or collection
 * contents. DeserializeAsync sets up an async XmlReader and a fresh property cache, seeds the
 * assembly cache with the requested type's assembly, and hands the root element to
 * FromXmlReaderAsync. FromXmlReaderAsync recurses through DeserializeAttributes,
 * DeserializeListAsync and ArrayFromXmlReaderAsync, resolving concrete types from each element's
 * namespace through FindAssembly. Attribute text is converted by the TryGetValueFromAttribute
 * chain: enum, then IConvertible, then Nullable unwrapping, then TypeConverter. Errors while
 * building an object go to XamlSerializer.OnUnhandledDeserializeException, and the partly filled
 * object is still returned.
 */
#region using ...
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;

using RaldeRen.Runtime.Shared;
#endregion using ...

namespace RaldeRen.Xaml
{
    /// <summary>
    /// Tool set for deserialization of an serialized object from stream.
    /// </summary>
    public class XamlObjectDeserializerAsync
    {
        /// <summary>
        /// Keyed by the assembly name taken from the element namespace and kept for the life of the
        /// instance, so later calls reuse assemblies resolved earlier.
        /// </summary>
        private readonly ConcurrentDictionary<string, Assembly> assemblyCache = new ConcurrentDictionary<string, Assembly>();
        /// <summary>
        /// Replaced on every DeserializeAsync call and read by every nested step, so it holds the
        /// cache of the most recent call.
        /// </summary>
        private PropertyInfoCache propertyInfoTable;

        /// <summary>
        /// Deserializes an object from stream.
        /// </summary>
        /// <param name="objectXmlStream">The stream with the serialized object.</param>
        /// <exception cref="ArgumentNullException">Thrown if the serializedObject-stream or the type parameter are null.</exception>
        /// <exception cref="SerializationException">Thrown if the type parameter or the type within the serializedObject-stream are not instantiable or if any of the AdditionalAssemblies are invalid.</exception>
        /// <returns>The deserialized object</returns>
        public Task<object> DeserializeAsync(Stream objectXmlStream, Type objectType, CancellationToken cancellation = default(CancellationToken))
        {
            // Passes a null version, so the property cache is built without a source file version.
            return this.DeserializeAsync(objectXmlStream, objectType, null, cancellation);
        }

        /// <summary>
        /// Deserializes an object from stream.
        /// </summary>
        /// <param name="objectXmlStream">The stream with the serialized object.</param>
        /// <exception cref="ArgumentNullException">Thrown if the serializedObject-stream or the type parameter are null.</exception>
        /// <exception cref="SerializationException">Thrown if the type parameter or the type within the serializedObject-stream are not instantiable or if any of the AdditionalAssemblies are invalid.</exception>
        /// <returns>The deserialized object</returns>
        public async Task<object> DeserializeAsync(Stream objectXmlStream,
                                                   Type objectType,
                                                   Version sourceFileVersion,
                                                   CancellationToken cancellation = default(CancellationToken))
        {
            // The argument name reported in the exception is "serializedObject", not the
            // parameter's own name.
            Guard.ThrowIfArgumentNull("serializedObject", objectXmlStream);
            Guard.ThrowIfArgumentNull(nameof(objectType), objectType);

            // Async must be true or the reader's *Async methods throw, and ignoring whitespace
            // keeps the text-node checks below from seeing indentation.
            XmlReaderSettings readerSettings = new XmlReaderSettings { IgnoreWhitespace = true, Async = true };

            // Must happen before FromXmlReaderAsync, since all property lookups go through this
            // cache.
            this.propertyInfoTable = new PropertyInfoCache(sourceFileVersion);

            XmlReader reader = XmlReader.Create(objectXmlStream, readerSettings);

            // Skips the XML declaration, comments and whitespace so the reader sits on the root
            // start element whose LocalName is inspected next.
            await reader.MoveToContentAsync().ConfigureAwait(false);

            // TryAdd keeps an entry that is already cached, so this never replaces an assembly
            // resolved by an earlier call.
            assemblyCache.TryAdd(objectType.Assembly.GetName().Name, objectType.Assembly);

            return await this.FromXmlReaderAsync(reader, objectType, null, cancellation).ConfigureAwait(false);
        }

        /// <summary>
        /// Expects the reader on a start element; objectType may be abstract or object, in which
        /// case the element's namespace and name choose the concrete type, and propDeserialized,
        /// when given, receives the final value for the properties-deserialized callback.
        /// </summary>
        private async Task<object> FromXmlReaderAsync(XmlReader serializedObjectElement, Type objectType, XmlPropertyAttribute propDeserialized, CancellationToken cancellation)
        {
            // Checked once per object before the try, so a cancellation here propagates to the
            // caller; inside nested calls it is thrown within the parent's try and ends in the
            // catch below.
            cancellation.ThrowIfCancellationRequested();
            object newObject = null;

            try
            {
                // The element name alone decides this branch, whatever objectType says, so a
                // property typed object can still receive an array.
                if (serializedObjectElement.LocalName == typeof(Array).Name)
                {
                    newObject = await this.ArrayFromXmlReaderAsync(serializedObjectElement, cancellation).ConfigureAwait(false);

                    if (propDeserialized != null)
                    {
                        propDeserialized.Value = newObject;
                    }

                    return newObject;
                }

                // For an abstract target the concrete type is "ClrNamespaceName.LocalName" from
                // the element; for example namespace "My.Shapes" and element "Circle" give
                // "My.Shapes.Circle", which must exist in the named assembly or the thrown
                // exception goes to the catch below.
                if (objectType.IsAbstract)
                {
                    XamlSerializer.ClrNamespace cNamespace = new XamlSerializer.ClrNamespace(serializedObjectElement.NamespaceURI);
                    Assembly serializedAssembly = FindAssembly(cNamespace.AssemblyName);
                    objectType = serializedAssembly.GetType(cNamespace.ClrNamespaceName + "." + serializedObjectElement.LocalName) ??
                                  throw new SerializationException($"Cannot get type of objectElement '{serializedObjectElement.Name}' with base type '{objectType.Name}'");
                }
                else if (objectType == typeof(object))
                {
                    // A target typed object is resolved the same way; a non-convertible type
                    // restarts this method with the concrete type, while convertible or unresolved
                    // types fall through to text handling.
                    XamlSerializer.ClrNamespace cNamespace = new XamlSerializer.ClrNamespace(serializedObjectElement.NamespaceURI);
                    Assembly serializedAssembly = FindAssembly(cNamespace.AssemblyName);
                    Type serializedObjectType = serializedAssembly.GetType(cNamespace.ClrNamespaceName + "." + serializedObjectElement.LocalName);

                    if (serializedObjectType != null && !XamlSerializer.IsConvertibleType(serializedObjectType))
                    {
                        return await this.FromXmlReaderAsync(serializedObjectElement, serializedObjectType, propDeserialized, cancellation).ConfigureAwait(false);
                    }

                    // Moves from the start element onto its content, which must be a single text
                    // node for a value to be produced.
                    await serializedObjectElement.ReadAsync().ConfigureAwait(false);
                    if (serializedObjectElement.NodeType == XmlNodeType.Text && XamlSerializer.IsConvertibleType(serializedObjectType))
                    {
                        string serializedValue = serializedObjectElement.Value;
                        if (!string.IsNullOrEmpty(serializedValue))
                        {
                            // Converts with the invariant culture, so "1.5" becomes the double 1.5
                            // regardless of the current culture; empty text leaves newObject null.
                            newObject = ((IConvertible)serializedValue).ToType(serializedObjectType, CultureInfo.InvariantCulture);
                        }

                        if (propDeserialized != null)
                        {
                            propDeserialized.Value = newObject;
                        }
                    }

                    // Returns null when the content is not text or the type is not convertible.
                    return newObject;
                }

                // Mono compatible handling for 'String'
                if (objectType == typeof(string))
                {
                    // When nothing follows the start element null is returned and propDeserialized
                    // is left untouched.
                    if (await serializedObjectElement.ReadAsync().ConfigureAwait(false))
                    {
                        newObject = await serializedObjectElement.ReadContentAsStringAsync().ConfigureAwait(false);

                        if (propDeserialized != null)
                        {
                            propDeserialized.Value = newObject;
                        }

                        return newObject;
                    }

                    return null;
                }

                // The subtree reader confines reading to this element; disposing it leaves the
                // outer reader on this element's end tag, which lets callers loop on to the next
                // sibling.
                using (XmlReader serializedObjectSubtree = serializedObjectElement.ReadSubtree())
                {
                    // The instance exists before any attribute or child is read so that values can
                    // be set straight onto it, and AddType registers its properties for the name
                    // lookups below.
                    newObject = objectType.CreateInstanceOrDefault();
                    this.propertyInfoTable.AddType(objectType);

                    // move to first element
                    await serializedObjectSubtree.ReadAsync().ConfigureAwait(false);

                    // deserialize XAttributes as properties
                    var propertiesDeserialized = this.DeserializeAttributes(serializedObjectSubtree, objectType, newObject);

                    // process elements
                    while (await serializedObjectSubtree.ReadAsync().ConfigureAwait(false))
                    {
                        if (serializedObjectSubtree.IsStartElement())
                        {
                            // A child named like "Person.Address" splits into two parts and
                            // selects property "Address"; the owner part is not compared with
                            // objectType, and names with no dot or several dots are not treated as
                            // property elements.
                            string[] splitted = serializedObjectSubtree.LocalName.Split('.');
                            if (splitted.Length == 2)
                            {
                                // property element
                                PropertyInfo propertyInfo;
                                string propertyName = splitted[1];
                                // Unknown property names are passed over, and the loop then
                                // continues into that element's children.
                                if (this.propertyInfoTable.TryGetValue(objectType, propertyName, out propertyInfo))
                                {
                                    // An existing collection value is filled in place instead of
                                    // replaced, so getter-only collection properties still receive
                                    // their items.
                                    object propertyValue = propertyInfo.GetValue(newObject, null);

                                    if (propertyValue != null && propertyValue.GetType().IsCollection())
                                    {
                                        // add to list-value
                                        await this.DeserializeListAsync(serializedObjectSubtree, propertyValue, propertyValue.GetType(), cancellation).ConfigureAwait(false);
                                    }
                                    else if (propertyInfo.CanWrite)
                                    {
                                        // new list-value (array or generic collection)
                                        if (propertyInfo.PropertyType.IsArray)
                                        {
                                            // array
                                            if (await serializedObjectSubtree.ReadAsync().ConfigureAwait(false) &&
                                                serializedObjectElement.NodeType == XmlNodeType.Element && serializedObjectElement.LocalName == "Array")
                                            {
                                                // Builds the array from the "Array" child and
                                                // assigns it, replacing whatever the property held.
                                                Array arrayValue = await ArrayFromXmlReaderAsync(serializedObjectSubtree, cancellation).ConfigureAwait(false);
                                                propertyInfo.SetValue(newObject, arrayValue, null);
                                            }
                                        }
                                        else
                                        {
                                            // For a convertible property an empty element converts
                                            // string.Empty, so "<Obj.Count>5</Obj.Count>" yields
                                            // the Int32 5, while an empty element for a numeric
                                            // type throws and lands in the catch below.
                                            if (XamlSerializer.IsConvertibleType(propertyInfo.PropertyType))
                                            {
                                                // simple type
                                                string text = string.Empty;
                                                if (!serializedObjectSubtree.IsEmptyElement &&
                                                    await serializedObjectSubtree.ReadAsync().ConfigureAwait(false) &&
                                                    serializedObjectSubtree.NodeType == XmlNodeType.Text)
                                                {
                                                    text = serializedObjectSubtree.Value;
                                                }

                                                propertyValue = ((IConvertible)text).ToType(propertyInfo.PropertyType, CultureInfo.InvariantCulture);
                                                propertyInfo.SetValue(newObject, propertyValue, null);
                                            }
                                            else
                                            {
                                                // check end of parent
                                                await serializedObjectSubtree.ReadAsync().ConfigureAwait(false);
                                                // If the property element is followed directly by
                                                // the owning object's end tag, the object is
                                                // returned at once, so OnPropertiesDeserialized is
                                                // not invoked for it.
                                                if (serializedObjectSubtree.NodeType == XmlNodeType.EndElement && serializedObjectSubtree.LocalName == objectType.Name)
                                                {
                                                    // Element is empty -> e.g. <Object.Property />
                                                    return newObject;
                                                }

                                                // A second subtree isolates the single value element
                                                // inside the property element.
                                                using (XmlReader elementSubtree = serializedObjectSubtree.ReadSubtree())
                                                {
                                                    // move to first element
                                                    await elementSubtree.ReadAsync().ConfigureAwait(false);

                                                    if (elementSubtree.IsStartElement())
                                                    {
                                                        // The holder is only created when callback lists
                                                        // exist, and the recursive call fills its Value.
                                                        XmlPropertyAttribute propertyAttribute = null;
                                                        if (propertiesDeserialized?.Item1 != null && propertiesDeserialized?.Item2 != null)
                                                        {
                                                            propertyAttribute = new XmlPropertyAttribute { Name = propertyInfo.Name, PropertyInfo = propertyInfo };
                                                        }

                                                        // deserialize sub object
                                                        propertyValue = await this.FromXmlReaderAsync(elementSubtree, propertyInfo.PropertyType, propertyAttribute, cancellation).ConfigureAwait(false);

                                                        // Only non-null values are recorded for the
                                                        // callback, while the property is assigned even when
                                                        // the value is null.
                                                        if (propertyAttribute?.Value != null)
                                                        {
                                                            propertiesDeserialized.Item1.Add(propertyAttribute);
                                                        }

                                                        propertyInfo.SetValue(newObject, propertyValue, null);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else if (objectType.IsCollection() && serializedObjectSubtree.IsStartElement())
                            {
                                // add to list-value
                                await this.DeserializeListAsync(serializedObjectSubtree, newObject, objectType, cancellation).ConfigureAwait(false);
                            }
                        }
                    }

                    // Runs after every attribute and child has been applied, so the callback sees
                    // the fully built object.
                    OnPropertiesDeserialized(serializedObjectSubtree, propertiesDeserialized, newObject);
                }
            }
            catch (Exception ex)
            {
                // Errors are forwarded, including cancellation raised by nested calls, and the
                // partly built object is still returned below.
                XamlSerializer.OnUnhandledDeserializeException(this, ex, null, objectType);
            }

            return newObject;
        }

        /// <summary>
        /// Reads the collection element's subtree and adds each child whose type resolves from its
        /// namespace and name, calling the collection's Add method for that item type.
        /// </summary>
        private async Task DeserializeListAsync(XmlReader element, object listValue, Type listType, CancellationToken cancellation)
        {
            // The first node read is the collection element itself; its "Owner.Property" name
            // normally resolves to no type and so adds nothing.
            using (XmlReader elementSubtree = element.ReadSubtree())
            {
                while (await elementSubtree.ReadAsync().ConfigureAwait(false))
                {
                    cancellation.ThrowIfCancellationRequested();
                    // Elements whose type does not resolve are skipped and the loop walks into
                    // their children; resolved items are consumed by FromXmlReaderAsync, whose
                    // subtree disposal moves the reader past them.
                    if (elementSubtree.IsStartElement())
                    {
                        var clrNamespace = new XamlSerializer.ClrNamespace(elementSubtree.NamespaceURI);
                        Assembly serializedAssembly = FindAssembly(clrNamespace.AssemblyName);

                        Type serializedListItemType = serializedAssembly.GetType(clrNamespace.ClrNamespaceName + "." + elementSubtree.LocalName);
                        if (serializedListItemType != null)
                        {
                            // The Add overload is chosen by the item's type, not by the
                            // collection's declared element type.
                            var addMethod = listValue.GetType().GetAddMethod(serializedListItemType);

                            object item = await this.FromXmlReaderAsync(elementSubtree, serializedListItemType, null, cancellation).ConfigureAwait(false);
                            // Null items from failed conversions are passed to Add as well.
                            addMethod.Invoke(listValue, new[] { item });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies each matching attribute to the object and, when a callback is set, sorts
        /// attributes into recognised and unknown lists; without a callback it returns null, so
        /// callers must use null-conditional access.
        /// </summary>
        private Tuple<IList<XmlPropertyAttribute>, IList<XmlAttributeUnknown>> DeserializeAttributes(XmlReader xmlReader, Type objectType, object newObject)
        {
            Tuple<IList<XmlPropertyAttribute>, IList<XmlAttributeUnknown>> propertiesDeserialized = this.OnPropertiesDeserializedAction != null
                ? new Tuple<IList<XmlPropertyAttribute>, IList<XmlAttributeUnknown>>(new List<XmlPropertyAttribute>(), new List<XmlAttributeUnknown>())
                : null;

            if (xmlReader.MoveToFirstAttribute())
            {
                do
                {
                    // lookup property name
                    PropertyInfo propertyInfo;
                    // Namespace declarations are attributes too, so "xmlns:sys" is looked up as
                    // "sys" and lands in the unknown list unless such a property exists.
                    if (this.propertyInfoTable.TryGetValue(objectType, xmlReader.LocalName, out propertyInfo))
                    {
                        object propertyValue = xmlReader.Value;
                        // propertyValue starts as the raw string and is replaced only by a
                        // successful conversion; a failed conversion is listed as unknown rather
                        // than thrown.
                        if (TryGetValueFromAttribute(xmlReader, propertyInfo, ref propertyValue))
                        {
                            propertiesDeserialized?.Item1.Add(new XmlPropertyAttribute { Name = xmlReader.LocalName, Value = propertyValue, PropertyInfo = propertyInfo });
                            propertyInfo.SetValue(newObject, propertyValue, null);

                            // In a do-while, continue still evaluates MoveToNextAttribute, so the
                            // next attribute is processed and the unknown-list line is skipped.
                            continue;
                        }
                    }

                    propertiesDeserialized?.Item2.Add(new XmlAttributeUnknown { Name = xmlReader.LocalName, Value = xmlReader.Value });
                }
                while (xmlReader.MoveToNextAttribute());
            }

            // move position back, so following nodes will be processed
            xmlReader.MoveToElement();

            // The reader is back on the element, so the caller's next read starts with the
            // element's children.
            return propertiesDeserialized;
        }

        /// <summary>
        /// Must be assigned before deserializing, since DeserializeAttributes only allocates the
        /// lists when it is set; it receives the recognised attributes, the unknown ones and the
        /// built object.
        /// </summary>
        public Action<IEnumerable<XmlPropertyAttribute>, IEnumerable<XmlAttributeUnknown>, object> OnPropertiesDeserializedAction { get; set; }

        /// <summary>
        /// Overridable hook; the base ignores xmlReader, and both lists are null when no callback
        /// was set.
        /// </summary>
        protected virtual void OnPropertiesDeserialized(XmlReader xmlReader, Tuple<IList<XmlPropertyAttribute>, IList<XmlAttributeUnknown>> propertiesDeserialized, object newObject)
        {
            this.OnPropertiesDeserializedAction?.Invoke(propertiesDeserialized?.Item1, propertiesDeserialized?.Item2, newObject);
        }

        /// <summary>
        /// Tries the declared property type first and then each optional custom modifier on the
        /// property's signature, stopping at the first type that converts.
        /// </summary>
        private bool TryGetValueFromAttribute(XmlReader attribute, PropertyInfo propertyInfo, ref object propertyValue)
        {
            // try to convert to normal type..
            if (TryGetValueFromAttribute(attribute, propertyInfo.PropertyType, ref propertyValue))
            {
                return true;
            }

            // ..or use optional modifiers
            foreach (Type modifier in propertyInfo.GetOptionalCustomModifiers())
            {
                if (TryGetValueFromAttribute(attribute, modifier, ref propertyValue))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Conversion order is enum, IConvertible, Nullable&lt;T&gt; and finally TypeConverter; for
        /// an int? property "7" unwraps to Int32 and yields 7, and a conversion error yields false
        /// with propertyValue unchanged.
        /// </summary>
        private bool TryGetValueFromAttribute(XmlReader attribute, Type dataType, ref object propertyValue)
        {
            if (dataType.IsEnum)
            {
                try
                {
                    // Parsing is case-sensitive, so "red" does not match an enum member Red; flag
                    // combinations like "A, B" are accepted by Enum.Parse.
                    propertyValue = Enum.Parse(dataType, attribute.Value, false);
                }
                catch (FormatException)
                {
                    return false;
                }
                catch (InvalidCastException)
                {
                    return false;
                }
                catch (ArgumentException)
                {
                    return false;
                }
            }
            else if (XamlSerializer.IsConvertibleType(dataType))
            {
                try
                {
                    // Converts the string through its IConvertible implementation with the
                    // invariant culture.
                    propertyValue = ((IConvertible)attribute.Value).ToType(dataType, CultureInfo.InvariantCulture);
                }
                catch (FormatException)
                {
                    return false;
                }
                catch (InvalidCastException)
                {
                    return false;
                }
            }
            else
            {
                if (dataType.IsGenericType && dataType.GetGenericTypeDefinition() == typeof(Nullable<>))
                {
                    // nullable type
                    Type genericType = dataType.GetGenericArguments()[0];
                    return TryGetValueFromAttribute(attribute, genericType, ref propertyValue);
                }
                else
                {
                    // Successful is not listed in the switch, so it falls through to return true.
                    var parsed = TryParseValueFromAttribute(attribute.Value, dataType, ref propertyValue);
                    switch (parsed)
                    {
                        case ParseValueFromAttribute.FormatException:
                            return false;
                        case ParseValueFromAttribute.InvalidCastException:
                            return false;
                        case ParseValueFromAttribute.Invalid:
                            return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Null or empty text, or a converter that cannot read strings, gives Invalid without
        /// touching propertyValue.
        /// </summary>
        private ParseValueFromAttribute TryParseValueFromAttribute(string attributeString, Type dataType, ref object propertyValue)
        {
            if (string.IsNullOrEmpty(attributeString))
            {
                return ParseValueFromAttribute.Invalid;
            }

            TypeConverter converter = TypeDescriptor.GetConverter(dataType);

            if (!converter.CanConvertFrom(typeof(string)))
            {
                return ParseValueFromAttribute.Invalid;
            }

            try
            {
                // Uses the invariant culture, matching the IConvertible path; only FormatException
                // and InvalidCastException are mapped to results.
                propertyValue = converter.ConvertFromInvariantString(attributeString);
            }
            catch (FormatException)
            {
                return ParseValueFromAttribute.FormatException;
            }
            catch (InvalidCastException)
            {
                return ParseValueFromAttribute.InvalidCastException;
            }

            return ParseValueFromAttribute.Successful;
        }

        /// <summary>
        /// Reports a failed conversion with a message naming the parent element, the attribute and
        /// its value, then returns false.
        /// </summary>
        private bool ExecuteDeserializeFormatException(XAttribute attribute, Type dataType)
        {
            XamlSerializer.OnUnhandledDeserializeException(this, new FormatException($"Cannot convert '{attribute.Parent?.Name.LocalName}.{attribute.Name}'," +
                                                                                      $" value='{attribute.Value}' to type '{dataType}'"), attribute.Parent, dataType);

            return false;
        }

        /// <summary>
        /// Same as the format report but wraps an InvalidCastException.
        /// </summary>
        private bool ExecuteDeserializeInvalidCastException(XAttribute attribute, Type dataType)
        {
            XamlSerializer.OnUnhandledDeserializeException(this, new InvalidCastException($"Cannot cast '{attribute.Parent?.Name.LocalName}.{attribute.Name}'," +
                                                                                           $" value='{attribute.Value}' to type '{dataType}'"), attribute.Parent, dataType);

            return false;
        }

        /// <summary>
        /// Reports an enum value that did not parse, wrapped as a FormatException.
        /// </summary>
        private bool ExecuteDeserializeArgumentException(XAttribute attribute, Type dataType)
        {
            XamlSerializer.OnUnhandledDeserializeException(this, new FormatException($"Cannot convert '{attribute.Parent?.Name.LocalName}.{attribute.Name}'," +
                                                                                       $" EnumValue='{attribute.Value}' to Enum '{dataType}'"), attribute.Parent, dataType);

            return false;
        }

        /// <summary>
        /// The suppression covers CA2202 for the subtree reader disposed by the using block.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "https://connect.microsoft.com/VisualStudio/feedback/details/630100/code-analysis-spurious-ca2202-warning-call-stack-doesn-t-include-unreachable-code")]
        private async Task<Array> ArrayFromXmlReaderAsync(XmlReader serializedArrayElement, CancellationToken cancellation)
        {
            // get type of Array items
            serializedArrayElement.MoveToAttribute("Type");
            // The "Type" attribute holds the item type name; MoveToElement returns the reader to
            // the "Array" element before reading its subtree.
            string serializedItemType = serializedArrayElement.Value;
            serializedArrayElement.MoveToElement();

            // Type.GetType finds names without an assembly qualifier only in the calling assembly
            // and the core library, so "System.Int32" resolves while other names fall back to
            // object and items are resolved from their own element namespaces.
            Type arrayItemType = Type.GetType(serializedItemType) ?? typeof(object);

            // Items are gathered in an untyped list because their count is not known until the
            // subtree has been read.
            ArrayList newArray = new ArrayList();

            using (XmlReader serializedArrayElementSubtree = serializedArrayElement.ReadSubtree())
            {
                // move to "Array" element
                await serializedArrayElementSubtree.ReadAsync().ConfigureAwait(false);
                // The first read lands on the "Array" element itself; only its child start
                // elements become items.
                if (serializedArrayElementSubtree.IsStartElement())
                {
                    // move to 1. element
                    while (await serializedArrayElementSubtree.ReadAsync().ConfigureAwait(false))
                    {
                        // Each item call consumes its element, so the next read moves on to the
                        // following sibling.
                        if (serializedArrayElementSubtree.IsStartElement())
                        {
                            object o = await this.FromXmlReaderAsync(serializedArrayElementSubtree, arrayItemType, null, cancellation).ConfigureAwait(false);

                            newArray.Add(o);
                        }
                    }
                }
            }

            // Copies the items into an array of arrayItemType; every item must be assignable to
            // that type, and null items are kept as null entries.
            return newArray.ToArray(arrayItemType);
        }

        /// <summary>
        /// Find the sfAssemblyName.
        /// </summary>
        /// <param name="sfAssemblyName">The sfAssemblyName name.</param>
        /// <returns>The sfAssemblyName, or null if not found.</returns>
        private Assembly FindAssembly(string sfAssemblyName)
        {
            // Resolves an assembly by simple name through the cache, looking first among
            // assemblies already loaded and otherwise loading it; a load failure that is an
            // IOException (such as file not found) returns null and caches nothing, so a later
            // lookup tries again.
            try
            {
                return assemblyCache.GetOrAdd(sfAssemblyName, asmName =>
                {
                    // special case mscorlib (mapped to System.Runtime)
                    if (asmName == "mscorlib")
                    {
                        // The cache key stays "mscorlib" while the value is the System.Runtime
                        // assembly.
                        asmName = "System.Runtime";
                    }

                    Assembly[] loadedAssemblies = AppDomain.CurrentDomain.GetAssemblies();

                    try
                    {
                        // SingleOrDefault throws when two loaded assemblies share the name, which
                        // is why the catch below falls back to Assembly.Load.
                        return loadedAssemblies.SingleOrDefault(ass => ass.GetName().Name == asmName) ?? Assembly.Load(asmName);
                    }
                    catch
                    {
                        ; // multiple assemblies loaded with same name => do it the hard way
                    }

                    return Assembly.Load(asmName);
                });
            }
            catch (IOException)
            {
                // assembly not loaded or unknown
                return null;
            }
        }

        /// <summary>
        /// Outcome of a TypeConverter parse; Invalid is zero so it is also the default value.
        /// </summary>
        private enum ParseValueFromAttribute
        {
            Invalid = 0,
            Successful = 1,
            FormatException = 2,
            InvalidCastException = 3,
        }
    }
}
