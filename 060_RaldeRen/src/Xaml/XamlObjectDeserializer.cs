/*
 * Rebuilds object graphs from XAML-style XML. Deserialize reads the root element and passes it to
 * FromXElement, which works recursively. FromXElement creates each object, sets its attributes and
 * property elements through a PropertyInfoCache, and fills collections and arrays. An element's
 * namespace gives the CLR namespace and assembly of its type, resolved through an assembly cache
 * kept per instance. Errors go to XamlSerializer.OnUnhandledDeserializeException, and whatever was
 * built so far, possibly null, is returned.
 */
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
using System.Xml;
using System.Xml.Linq;
using RaldeRen.Runtime.Shared;

namespace RaldeRen.Xaml;

public class XamlObjectDeserializer
{
    /// <summary>
    /// Replaced on each Deserialize call and shared by the whole recursion of that call.
    /// </summary>
    private PropertyInfoCache propertyInfoCache;

    /// <summary>
    /// When true, a collection that implements ILazyInitializedCollection gets a value factory
    /// instead of being filled at once.
    /// </summary>
    public bool LazyCollectionInitializationEnabled { get; set; }

    /// <summary>
    /// Runs after the built-in handling has built an object, with its element, type and instance.
    /// </summary>
    public Action<XElement, Type, object> CustomDeserializationStep { get; set; }

    /// <summary>
    /// Tried before all other handling. A non-null result is returned as it is, which skips the
    /// built-in handling, collection filling and CustomDeserializationStep.
    /// </summary>
    public Func<XElement, Type, object> CustomObjektDeserialization { get; set; }

    /// <summary>
    /// Deserialize object of <paramref name="objectType"/> from XML in the <paramref name="objectXmlStream"/>
    /// </summary>
    /// <param name="objectXmlStream">Stream to read from</param>
    /// <param name="objectType">Object type to be expected</param>
    /// <returns>Deserialized object or null in the case of a problem - use <see cref="Serializer.UnhandledSerializeException"/>
    /// for full error handling</returns>
    public object Deserialize(Stream objectXmlStream, Type objectType)
    {
        return Deserialize(objectXmlStream, objectType, CancellationToken.None);
    }

    /// <summary>
    /// Deserialize object of <paramref name="objectType"/> from XML in the <paramref name="objectXmlStream"/>
    /// </summary>
    /// <param name="objectXmlStream">Stream to read from</param>
    /// <param name="objectType">Object type to be expected</param>
    /// <param name="cancellation">cancellation token</param>
    /// <returns>Deserialized object or null in the case of a problem - use <see cref="Serializer.UnhandledSerializeException"/>
    /// for full error handling</returns>
    public object Deserialize(Stream objectXmlStream, Type objectType, CancellationToken cancellation)
    {
        return Deserialize(objectXmlStream, objectType, cancellation, null);
    }

    /// <summary>
    /// Deserialize object of <paramref name="objectType"/> from XML in the <paramref name="objectXmlStream"/>
    /// </summary>
    /// <param name="objectXmlStream">Stream to read from</param>
    /// <param name="objectType">Object type to be expected</param>
    /// <param name="cancellation">cancellation token</param>
    /// <returns>Deserialized object or null in the case of a problem - use <see cref="Serializer.UnhandledSerializeException"/>
    /// for full error handling</returns>
    public object Deserialize(Stream objectXmlStream, Type objectType, CancellationToken cancellation, Version sourceFileVersion)
    {
        Guard.ThrowIfArgumentNull("serializedObject", objectXmlStream);
        Guard.ThrowIfArgumentNull(nameof(objectType), objectType);
        cancellation.ThrowIfCancellationRequested();

        // A new cache for each call, so migration choices match this stream's source file version.
        propertyInfoCache = new PropertyInfoCache(sourceFileVersion);

        // Note: we don't need a namespace reader
        var serializerSettings = new XmlReaderSettings { IgnoreWhitespace = true };
        var xmlReader = XmlReader.Create(objectXmlStream, serializerSettings);
        // MoveToContent skips the XML declaration, comments and whitespace, so ReadFrom reads the
        // root element's subtree.
        xmlReader.MoveToContent();
        var root = XNode.ReadFrom(xmlReader) as XElement;
        // Maps the requested type's assembly by simple name, so namespace lookups find it without
        // loading. The indexer overwrites an existing entry rather than throwing.
        this.assemblyCache[objectType.Assembly.GetName().Name] = objectType.Assembly;

        return FromXElement(root, objectType, cancellation);
    }

    private object FromXElement(XElement serializedObjectElement, Type objectType, CancellationToken cancellation)
    {
        cancellation.ThrowIfCancellationRequested();

        object newObject = null;
        try
        {
            // when a custom deserialization is in place, try this first
            if (CustomObjektDeserialization is not null)
            {
                newObject = CustomObjektDeserialization(serializedObjectElement, objectType);
            }

            if (newObject is null)
            {
                // An element named "Array" always takes the array path, whatever objectType is.
                if (serializedObjectElement.Name.LocalName == typeof(Array).Name)
                {
                    newObject = ArrayFromXElement(serializedObjectElement, cancellation);
                }
                else
                {
                    // For object or abstract targets, the concrete type is built from the
                    // element's namespace and local name. A failed lookup throws, and the catch
                    // below reports it.
                    if (objectType == typeof(object) || objectType.IsAbstract)
                    {
                        // find the real object type
                        var clrns = new XamlSerializer.ClrNamespace(serializedObjectElement.Name.NamespaceName);
                        var type = FindAssembly(clrns.AssemblyName).GetType(clrns.ClrNamespaceName + '.' + serializedObjectElement.Name.LocalName);
                        if (type is object)
                        {
                            objectType = type;
                        }
                        else
                        {
                            throw new SerializationException($"Cannot get type of objectElement '{serializedObjectElement.Name}' with base type '{objectType.Name}'");
                        }
                    }

                    if (objectType == typeof(string))
                    {
                        newObject = serializedObjectElement.Value;
                    }
                    else if (XamlSerializer.IsConvertibleType(objectType))
                    {
                        // Empty text leaves the result null instead of attempting a conversion.
                        if (!string.IsNullOrEmpty(serializedObjectElement.Value))
                            newObject = ((IConvertible)serializedObjectElement.Value).ToType(objectType, CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // The type must be registered before its attributes and property elements
                        // can be looked up.
                        this.propertyInfoCache.AddType(objectType);

                        newObject = objectType.CreateInstanceOrDefault();

                        // deserialize all xmlatts accordingly
                        DeserializeAttributes(serializedObjectElement, objectType, newObject);

                        foreach (var childElement in serializedObjectElement.Elements())
                        {
                            // Property elements look like "Owner.Property". A name with no dot, or
                            // with more than one dot, is skipped. The lookup uses objectType, not
                            // the Owner prefix.
                            var items = childElement.Name.LocalName.Split('.');
                            if (items is null || items.Length != 2)
                                continue;

                            var propertyName = items[1];

                            if (this.propertyInfoCache.TryGetValue(objectType, propertyName, out var propertyInfo))
                            {
                                var value = propertyInfo.GetValue(newObject);
                                // An existing non-null collection is filled in place. Otherwise a
                                // writable property is set from the element, and a read-only
                                // property holding null is left alone.
                                if (value is null || !TryDeserializeList(childElement, value, value.GetType(), cancellation))
                                {
                                    if (propertyInfo.CanWrite)
                                        DeserializePropertyValue(newObject, childElement, propertyInfo, cancellation);
                                }
                            }
                        }
                    }
                }

                // handling collections with base type or derived from IEnumerable
                TryDeserializeList(serializedObjectElement, newObject, objectType, cancellation);

                if (CustomDeserializationStep is not null)
                {
                    // additional deserialization
                    CustomDeserializationStep(serializedObjectElement, objectType, newObject);
                }
            }
        }
        catch (Exception ex)
        {
            // The exception is reported, and the partly built object, or null, is still returned.
            XamlSerializer.OnUnhandledDeserializeException(this, ex, serializedObjectElement, objectType);
        }

        return newObject;
    }

    /// <summary>
    /// Arrays expect an "Array" child in the mscorlib System namespace. Convertible types parse the
    /// element text with the invariant culture. Any other type deserializes the first child node as
    /// the declared property type, but only when that node is an element; text or no content leaves
    /// the property unset.
    /// </summary>
    private void DeserializePropertyValue(object newObject, XElement element, PropertyInfo propertyInfo, CancellationToken cancellation)
    {
        if (propertyInfo.PropertyType.IsArray)
        {
            var clrns = XamlSerializer.ClrNamespace.MscoreLibSystemNamespace;
            var serializedArrayElement = element.Element(clrns.Namespace + typeof(Array).Name);
            var value = ArrayFromXElement(serializedArrayElement, cancellation);
            propertyInfo.SetValue(newObject, value, null);
            return;
        }

        if (XamlSerializer.IsConvertibleType(propertyInfo.PropertyType))
        {
            propertyInfo.SetValue(newObject, ((IConvertible)element.Value).ToType(propertyInfo.PropertyType, CultureInfo.InvariantCulture), null);
            return;
        }

        if (element.FirstNode is XElement serializedValueElement)
        {
            var value = FromXElement(serializedValueElement, propertyInfo.PropertyType, cancellation);
            propertyInfo.SetValue(newObject, value, null);
        }
    }

    /// <summary>
    /// Returns false only when the type is not a collection. True means the children were consumed,
    /// either now or through a lazy factory.
    /// </summary>
    private bool TryDeserializeList(XElement element, object listValue, Type listType, CancellationToken cancellation)
    {
        if (!listType.IsCollection())
            return false;

        var childElements = element.Elements().ToArray();
        if (listValue is ILazyInitializedCollection lazyCollection && this.LazyCollectionInitializationEnabled)
        {
            // The children were already copied into the array, so RemoveNodes detaches them from
            // the tree without losing them. The later fill runs without the caller's cancellation
            // token.
            element.RemoveNodes();
            lazyCollection.ValueFactory = new LazyChildElements(childElements, (list, childElements) => this.FillList(list, childElements, CancellationToken.None));
        }
        else
        {
            FillList(listValue, childElements, cancellation);
        }

        return true;
    }

    private void DeserializeAttributes(XElement serializedObjectElement, Type objectType, object newObject)
    {
        // Attributes whose local name maps to no writable property are ignored. A failed
        // conversion leaves the property at its current value, because SetValue runs only on
        // success.
        foreach (var att in serializedObjectElement.Attributes())
        {
            if (this.propertyInfoCache.TryGetValue(objectType, att.Name.LocalName, out var propertyInfo) && propertyInfo.CanWrite)
            {
                object propertyValue = att.Value;
                if (TryGetValueFromAttribute(att, propertyInfo, ref propertyValue))
                {
                    propertyInfo.SetValue(newObject, propertyValue);
                }
            }
        }
    }

    /// <summary>
    /// Tries PropertyType first, then each optional custom modifier. For a
    /// TransformationPropertyInfo these are the real type and then As, so a migrated attribute can
    /// still be read as the real type.
    /// </summary>
    private bool TryGetValueFromAttribute(XAttribute attribute, PropertyInfo propertyInfo, ref object propertyValue)
    {
        if (TryGetValueFromAttribute(attribute, propertyInfo.PropertyType, ref propertyValue))
            return true;

        foreach (var optional in propertyInfo.GetOptionalCustomModifiers())
        {
            if (TryGetValueFromAttribute(attribute, optional, ref propertyValue))
                return true;
        }

        return false;
    }

    /// <summary>
    /// The order is enum, then IConvertible, then Nullable&lt;T&gt; unwrapped to T (int? is retried
    /// as int), then a TypeConverter. A true result always means propertyValue was set. Reported
    /// failures return false.
    /// </summary>
    private bool TryGetValueFromAttribute(XAttribute attribute, Type dataType, ref object propertyValue)
    {
        if (dataType.IsEnum)
        {
            try
            {
                // The match is case-sensitive, so "red" does not match a member named Red.
                propertyValue = Enum.Parse(dataType, attribute.Value, false);
            }
            catch (FormatException)
            {
                return ExecuteDeserializeFormatException(attribute, dataType);
            }
            catch (InvalidCastException)
            {
                return ExecuteDeserializeInvalidCastException(attribute, dataType);
            }
            catch (ArgumentException)
            {
                // Enum.Parse throws ArgumentException for an unknown name, and that is reported as
                // a FormatException.
                return ExecuteDeserializeArgumentException(attribute, dataType);
            }
        }
        else if (XamlSerializer.IsConvertibleType(dataType))
        {
            try
            {
                IConvertible value = attribute.Value;
                propertyValue = value.ToType(dataType, CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                return ExecuteDeserializeFormatException(attribute, dataType);
            }
            catch (InvalidCastException)
            {
                return ExecuteDeserializeInvalidCastException(attribute, dataType);
            }
        }
        else
        {
            if (dataType.IsGenericType && dataType.GetGenericTypeDefinition() == typeof(Nullable<>))
            {
                var genericArgumentsType = dataType.GetGenericArguments()[0];
                return TryGetValueFromAttribute(attribute, genericArgumentsType, ref propertyValue);
            }

            // else try to parse from string
            switch (TryParseValueFromAttribute(attribute.Value, dataType, ref propertyValue))
            {
                // format
                case ParseValueFromAttribute.FormatException:
                    return ExecuteDeserializeFormatException(attribute, dataType);

                // invalid cast
                case ParseValueFromAttribute.InvalidCastException:
                    return ExecuteDeserializeInvalidCastException(attribute, dataType);

                case ParseValueFromAttribute.Invalid:
                    return false;
            }
        }

        return true;
    }

    private enum ParseValueFromAttribute
    {
        Invalid,
        Successful,
        FormatException,
        InvalidCastException
    }

    /// <summary>
    /// Null or empty text, or a converter that cannot read strings, gives Invalid. The caller then
    /// returns false without reporting anything. Exception types other than the two caught here
    /// propagate up to FromXElement's handler.
    /// </summary>
    private ParseValueFromAttribute TryParseValueFromAttribute(string attributeString, Type dataType, ref object propertyValue)
    {
        if (string.IsNullOrEmpty(attributeString))
        {
            return ParseValueFromAttribute.Invalid;
        }

        var converter = TypeDescriptor.GetConverter(dataType);
        if (!converter.CanConvertFrom(typeof(string)))
        {
            return ParseValueFromAttribute.Invalid;
        }

        try
        {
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
    /// Reports the failure with "Element.attribute" and the value as context, then returns false so
    /// the caller skips setting the property.
    /// </summary>
    private bool ExecuteDeserializeFormatException(XAttribute attribute, Type dataType)
    {
        XamlSerializer.OnUnhandledDeserializeException(this, new FormatException($"Cannot convert '{attribute.Parent?.Name.LocalName}.{attribute.Name}', value='{attribute.Value}' to type '{dataType}'"), attribute.Parent, dataType);

        return false;
    }

    private bool ExecuteDeserializeInvalidCastException(XAttribute attribute, Type dataType)
    {
        XamlSerializer.OnUnhandledDeserializeException(this, new InvalidCastException($"Cannot cast '{attribute.Parent?.Name.LocalName}.{attribute.Name}', value='{attribute.Value}' to type '{dataType}'"), attribute.Parent, dataType);

        return false;
    }

    private bool ExecuteDeserializeArgumentException(XAttribute attribute, Type dataType)
    {
        XamlSerializer.OnUnhandledDeserializeException(this, new FormatException($"Cannot convert '{attribute.Parent?.Name.LocalName}.{attribute.Name}', EnumValue='{attribute.Value}' to Enum '{dataType}'"), attribute.Parent,
            dataType);
        return false;
    }

    /// <summary>
    /// The element type comes from the "Type" attribute through Type.GetType. Each child is
    /// deserialized as that type, so three children give an array of length 3.
    /// </summary>
    private Array ArrayFromXElement(XElement serializedArrayElement, CancellationToken cancellation)
    {
        var elementType = Type.GetType(serializedArrayElement.Attribute("Type").Value);
        var serializedElements = serializedArrayElement.Elements().ToArray();
        var length = serializedElements.Length;

        var array = Array.CreateInstance(elementType, length);
        for (var i = 0; i < length; i++)
        {
            var serializedElement = serializedElements[i];
            var val = FromXElement(serializedElement, elementType, cancellation);
            array.SetValue(val, i);
        }

        return array;
    }

    /// <summary>
    /// Looks in the cache first, then in assemblies already loaded whose simple name matches, then
    /// tries Assembly.Load. If two loaded assemblies share the name, SingleOrDefault throws; that
    /// is ignored and Load is tried. An IOException, such as a missing file, yields null. Null
    /// results are not cached, so the lookup repeats next time.
    /// </summary>
    private Assembly FindAssembly(string sfAssemblyName)
    {
        if (assemblyCache.ContainsKey(sfAssemblyName))
        {
            return assemblyCache[sfAssemblyName];
        }

        Assembly result = null;
        try
        {
            var loadedAssemblies = AppDomain.CurrentDomain.GetAssemblies();
            try
            {
                result = loadedAssemblies.SingleOrDefault(ass => ass.GetName().Name == sfAssemblyName);
            }
            catch
            {
                /* ignore this */
            }

            if (result is null)
                result = Assembly.Load(sfAssemblyName);
        }
        catch (IOException)
        {
        }

        if (result is object)
        {
            assemblyCache.Add(sfAssemblyName, result);
        }

        return result;
    }

    /// <summary>
    /// Lets callers map a namespace's assembly name to a specific assembly. Dictionary.Add throws
    /// ArgumentException when the name is already cached, including from an earlier lookup.
    /// </summary>
    public void AddAssemblyMapping(string sfAssemblyName, Assembly assembly)
    {
        if (assembly is object)
        {
            assemblyCache.Add(sfAssemblyName, assembly);
        }
    }

    /// <summary>
    /// Keys are simple assembly names as they appear in element namespaces.
    /// </summary>
    private readonly Dictionary<string, Assembly> assemblyCache = new();

    /// <summary>
    /// Presets Capacity through reflection wherever a writable Capacity exists. It then resolves
    /// each child's type from its namespace, reports and skips children whose type cannot be found,
    /// and passes each deserialized child to the Add method matched to its type.
    /// </summary>
    private void FillList(object list, XElement[] childElements, CancellationToken ct)
    {
        Guard.ThrowIfArgumentNull(nameof(list), list);
        Guard.ThrowIfArgumentNull(nameof(childElements), childElements);

        // set internal capacity in case of List<T> or ObservableCollection<T>
        var capacityProperty = list.GetType().GetProperty("Capacity");
        if (capacityProperty is not null && capacityProperty.CanWrite)
            capacityProperty.SetValue(list, childElements.Length, null);

        foreach (var childElement in childElements)
        {
            var clrns = new XamlSerializer.ClrNamespace(childElement.Name.NamespaceName);
            var type = FindAssembly(clrns.AssemblyName).GetType(clrns.ClrNamespaceName + '.' + childElement.Name.LocalName);
            if (type is null)
            {
                XamlSerializer.OnUnhandledDeserializeException(this, new SerializationException($"Cannot get type of objectElement '{childElement.Name.LocalName} ns={childElement.Name.NamespaceName}' of list '{list.GetType().Name}'"), childElement, list.GetType().GetElementType());
                continue;
            }

            // use the add method so internal mechanisms are executed
            list.GetType().GetAddMethod(type).Invoke(list, new object[] { FromXElement(childElement, type, ct) });
        }
    }

    /// <summary>
    /// On the first read of Value, the factory fills a new ArrayList through the callback. Passing
    /// true makes Lazy run the factory only once, even when Value is read concurrently.
    /// ChildElements keeps the raw elements.
    /// </summary>
    internal class LazyChildElements : Lazy<ICollection>
    {
        public XElement[] ChildElements { get; private set; }

        public LazyChildElements(XElement[] childElements, Action<object, XElement[]> fillChildElementsAction)
            : base(() =>
            {
                ArrayList list = new ArrayList();
                fillChildElementsAction(list, childElements);
                return list;
            }, true)
        {
            ChildElements = childElements;
        }
    }
}
