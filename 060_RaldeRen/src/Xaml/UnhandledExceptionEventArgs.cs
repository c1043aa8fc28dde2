/*
 * Event payloads that XamlSerializer's static handlers fill when serialization or deserialization
 * catches an exception and a handler is subscribed. Only this assembly can set their properties.
 */
using System;
using System.Xml.Linq;

namespace RaldeRen.Xaml
{
    public class UnhandledDeserializeExceptionEventArgs : EventArgs
    {
        public XElement SerializedObjectElement { get; internal set; }
        public Type ObjectType { get; internal set; }
        public Exception Exception { get; internal set; }
    }

    public class UnhandledSerializeExceptionEventArgs : EventArgs
    {
        public object Object { get; internal set; }
        public Exception Exception { get; internal set; }
    }
}
