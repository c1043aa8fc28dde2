using System;
using System.Xml.Linq;
using RaldeRen.Xaml;

namespace RaldeRen.Xaml
{
    public static partial class XamlSerializer
    {
        /// <summary>
        /// Handle encountered exceptions. This method encapsulates any try/catch loop within the serializer class via an event.
        /// </summary>
        /// <param name="sender">source of event</param>
        /// <param name="ex">encountered exception</param>
        /// <param name="obj">current object instance</param>
        internal static void OnUnhandledSerializeException(object sender, Exception ex, object obj)
        {
            // Once any handler is attached, errors are only reported and the serializer carries
            // on. With none attached, the exception is rethrown. Since the event is static, one
            // subscriber changes this for every instance.
            if (UnhandledSerializeException != null)
                UnhandledSerializeException(sender, new UnhandledSerializeExceptionEventArgs { Exception = ex, Object = obj });
            else
                throw ex;
        }

        /// <summary>
        /// Handle encountered deserialization exceptions via an event.
        /// </summary>
        /// <param name="sender">source of event</param>
        /// <param name="ex">encountered exception</param>
        /// <param name="serializedObjectElement">serialized content of current xml element</param>
        /// <param name="objectType">current deserialized type</param>
        internal static void OnUnhandledDeserializeException(object sender, Exception ex, XElement serializedObjectElement, Type objectType)
        {
            // Same rule for deserialization errors.
            if (UnhandledDeserializeException != null)
                UnhandledDeserializeException(sender, new UnhandledDeserializeExceptionEventArgs { Exception = ex, SerializedObjectElement = serializedObjectElement, ObjectType = objectType });
            else
                throw ex;
        }

    }
}
