using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using RaldeRen.Runtime.Shared;
#pragma warning disable SXS301

namespace RaldeRen.Xaml
{
    /// <summary>
    /// The XAML xobject serializer and deserializer. XamlSerializer is a static class which creates serializer instances.
    /// </summary>
    public static partial class XamlSerializer
    {
        /// <summary>
        /// Shared instance used by the obsolete static members. Once created it is never replaced,
        /// so settings made through those members persist.
        /// </summary>
        private static XamlObjectSerializer serializer;

        /// <summary>
        /// Use this to inform all objects about serialization errors which occures inside the serializer instances.
        /// </summary>
        public static event EventHandler<UnhandledSerializeExceptionEventArgs> UnhandledSerializeException;
        /// <summary>
        /// Use this to inform all objects about deserialization errors which occures inside the serializer instances.
        /// </summary>
        public static event EventHandler<UnhandledDeserializeExceptionEventArgs> UnhandledDeserializeException;

        /// <summary>
        /// Obsolete with error set, so any call fails to compile.
        /// </summary>
        [Obsolete("Deprecate use serializer instance instead!", true)]
        public static CollectionItemComparer ItemNamesComparer { get => Serializer.ItemNamesComparer; set => Serializer.ItemNamesComparer = value; }
        [Obsolete("Deprecate use serializer instance instead!", true)]
        public static OrderedStringComparer PropertyNamesComparer { get => Serializer.PropertyNamesComparer; set => Serializer.PropertyNamesComparer = value; }

        static private XamlObjectSerializer Serializer => serializer ?? (serializer = new XamlObjectSerializer());

        /// <summary>
        /// Serialize a object instance into an XML document
        /// </summary>
        /// <param name="targetStream">target XML document stream</param>
        /// <param name="obj">object state to serialize into document</param>
        /// <param name="customSerializationStep">Use this method to provide custom serialization functionality. If overriden use the result object to continue default serialization. 
        /// Example: For <see cref="Version"/> Class the default serialization writes all Properties in an XML element. If Version.ToString() should be used to store the version in one property attribute 'Version', 
        /// return <paramref name="objectElement"/> with XAttribute to avoid routine of property reflection. If customSerializationStep returns null the XML element will be empty else 
        /// the default serialization routine performs reflection on <paramref name="obj"/> and store the property values as child elements of <paramref name="objectElement"/>.</param>
        [Obsolete("Deprecate use serializer instance instead!", true)]
        public static void Serialize(XmlWriter targetStream, object obj, Func<object, XElement, XElement> customSerializationStep)
        {
            // The step stays on the shared instance for later calls.
            Serializer.CustomSerializationStep = customSerializationStep;
            Serializer.Serialize(targetStream, obj);
        }

        /// <summary>
        /// Serialize a object related property into the Xml target. The specified property indicates the containment within a parent object instance.
        /// </summary>
        /// <param name="objectElement">Parent Xml target element where property belongs to and will be serialized into.</param>
        /// <param name="value">The objects current property value. </param>
        /// <param name="publicGetSetProperty">The property to serialize</param>
        /// <param name="defaultObject">The property resides in an object instance of this type.</param>
        /// <param name="customSerializationStep">Use this method to provide custom serialization functionality. If overriden use the result object to continue default serialization. 
        /// Example: For <see cref="Version"/> Class the default serialization writes all Properties in an XML element. If Version.ToString() should be used to store the version in one property attribute 'Version', 
        /// return <paramref name="objectElement"/> with XAttribute to avoid routine of property reflection. If customSerializationStep returns null the XML element will be empty else 
        /// the default serialization routine performs reflection on <paramref name="value"/> and store the property values as child elements of <paramref name="objectElement"/>.</param>
        [Obsolete("Deprecate use serializer instance instead!", true)]
        public static void SerializeProperty(XElement objectElement, object value, PropertyInfo publicGetSetProperty, object defaultObject, Func<object, XElement, XElement> customSerializationStep)
        {
            Serializer.CustomSerializationStep = customSerializationStep;
            Serializer.SerializeProperty(objectElement, value, publicGetSetProperty, defaultObject);
        }

        /// <summary>
        /// Deserialize an object instance from a written Xml document.
        /// </summary>
        /// <param name="objectXmlStream">Stream of objects Xml document.</param>
        /// <param name="objectType">Root object type within Xml document.</param>
        /// <returns>De-serialized object instance.</returns>
        /// <param name="customDeserializationStep">Use this method to provide custom deserialization functionality. If overriden use the result object to continue default deserialization. 
        /// Example: <see cref="Version"/> Class default deserialization is based on populating all properties in an object instance. If a Version Property should be based on one attribute with content: 'Version', 
        /// return <paramref name="objectInstance"/>.Assign) with value of type <paramref name="objectType"/> to avoid routine of property reflection. Exception: The 'Version' property remains empty if 
        /// customDeserializationStep returns null.</param>
        [Obsolete("Deprecate use deserializer instance instead!")]
        public static object Deserialize(Stream objectXmlStream, Type objectType, Action<XElement, Type, object> customDeserializationStep)
        {
            // Passes false, so collections load eagerly.
            return Deserialize(objectXmlStream, objectType, false, customDeserializationStep);
        }

        /// <summary>
        /// Deserialize an object instance from a written Xml document.
        /// </summary>
        /// <param name="objectXmlStream">Stream of objects Xml document.</param>
        /// <param name="objectType">Root object type within Xml document.</param>
        /// <param name="lazyCollectionInitializationEnabled">Advanced loading behavior for large data structures. [Default = false; Postpones loading of List-Data] </param>
        /// <param name="customDeserializationStep">Use this method to provide custom deserialization functionality. If overriden use the result object to continue default deserialization. 
        /// Example: <see cref="Version"/> Class default deserialization is based on populating all properties in an object instance. If a Version Property should be based on one attribute with content: 'Version', 
        /// return <paramref name="objectInstance"/>.Assign) with value of type <paramref name="objectType"/> to avoid routine of property reflection. Exception: The 'Version' property remains empty if 
        /// customDeserializationStep returns null.</param>
        /// <returns>De-serialized object instance.</returns>
        [Obsolete("Deprecate use deserializer instance instead!")]
        public static object Deserialize(Stream objectXmlStream, Type objectType, bool lazyCollectionInitializationEnabled, Action<XElement, Type, object> customDeserializationStep)
        {
            // A new deserializer per call, so no settings carry over.
            var deserializer = new XamlObjectDeserializer()
            {
                LazyCollectionInitializationEnabled = lazyCollectionInitializationEnabled,
                CustomDeserializationStep = customDeserializationStep
            };
            return deserializer.Deserialize(objectXmlStream, objectType);
        }

        /// <summary>
        /// Tests the declared type: int gives true, but int? gives false because
        /// Nullable&lt;int&gt; does not implement IConvertible.
        /// </summary>
        public static bool IsConvertibleType(Type parameterType)
        {
            return typeof(IConvertible).IsAssignableFrom(parameterType);
        }

        public static XamlObjectSerializer CreateSerializer(Func<object, XElement, XElement> customSerializationStep = null)
        {
            var serializer = new XamlObjectSerializer();
            serializer.CustomSerializationStep = customSerializationStep;
            return serializer;
        }

        /// <summary>
        /// Returns a new instance each time. Use one per document, since its namespace caches are
        /// never reset.
        /// </summary>
        public static XamlObjectSerializerAsync CreateAsyncSerializer(Func<object, ClrNamespace, XmlWriter, Task<bool>> customSerializationStep = null)
        {
            var serializer = new XamlObjectSerializerAsync();
            serializer.CustomSerializationStepAsync = customSerializationStep;
            return serializer;
        }

        /// <summary>
        /// A literal null as the second argument fits both this overload and the one below, so the
        /// call is ambiguous and does not compile. Cast the null to the intended delegate type.
        /// </summary>
        public static XamlObjectDeserializer CreateDeserializer(bool lazyCollectionInitializationEnabled=false, Action<XElement, Type, object> customDeserializationStep=null)
        {
            var deserializer = new XamlObjectDeserializer();
            deserializer.LazyCollectionInitializationEnabled = lazyCollectionInitializationEnabled;
            deserializer.CustomDeserializationStep = customDeserializationStep;
            return deserializer;
        }

        /// <summary>
        /// This sets CustomObjektDeserialization, not CustomDeserializationStep.
        /// </summary>
        public static XamlObjectDeserializer CreateDeserializer(bool lazyCollectionInitializationEnabled, Func<XElement,Type, object> customObjectDeserialization)
        {
            var deserializer = new XamlObjectDeserializer();
            deserializer.LazyCollectionInitializationEnabled = lazyCollectionInitializationEnabled;
            deserializer.CustomObjektDeserialization = customObjectDeserialization;
            return deserializer;
        }

        public static XamlObjectDeserializerAsync CreateAsyncDeserializer(Action<IEnumerable<XmlPropertyAttribute>, IEnumerable<XmlAttributeUnknown>, object> propertiesDeserializedAction = null)
        {
            var deserializer = new XamlObjectDeserializerAsync();
            deserializer.OnPropertiesDeserializedAction = propertiesDeserializedAction;
            return deserializer;
        }

    }
}
