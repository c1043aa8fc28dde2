// Stand-in for the data types of UnifiedAutomation.UaBase (Unified Automation OPC UA .NET SDK, not
// available here). The FAST UI contracts (014, 031) name these types in their signatures; the
// OPC UA client (013) calls the members below.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnifiedAutomation.UaBase
{
    /// <summary>An OPC UA value of any built-in type.</summary>
    public class Variant
    {
        public Variant(object value) { Value = value is Variant v ? v.Value : value; }

        /// <summary>The value held: a scalar, a byte[] (byte string) or a Variant[] (array).</summary>
        public object Value { get; }

        public BuiltInType DataType => TypeInfo.BuiltInType;

        /// <summary>
        /// Every array or list reports OneDimension here, whatever its rank, while OPC UA gives a
        /// multi-dimensional array its own rank, such as 2 for a matrix.
        /// </summary>
        public int ValueRank => Value is Array && !(Value is byte[]) || Value is IList && !(Value is byte[]) ? ValueRanks.OneDimension : ValueRanks.Scalar;

        public TypeInfo TypeInfo => TypeInfo.Of(Value);

        public byte[] ToByteArray()
        {
            return Value as byte[] ?? (Value is ByteString b ? b.Data : null);
        }

        public byte[] ToByteString() => ToByteArray();

        public Variant[] ToVariantArray()
        {
            if (Value is Variant[] variants) return variants;
            if (Value is IEnumerable items && !(Value is string) && !(Value is byte[]))
            {
                var list = new List<Variant>();
                foreach (object item in items) list.Add(new Variant(item));
                return list.ToArray();
            }
            return Array.Empty<Variant>();
        }

        public uint ToUInt32() => Convert.ToUInt32(Value);
        public int ToInt32() => Convert.ToInt32(Value);
        public ulong ToUInt64() => Convert.ToUInt64(Value);
        public ushort ToUInt16() => Convert.ToUInt16(Value);
        public bool ToBoolean() => Convert.ToBoolean(Value);
        public DateTime ToDateTime() => Convert.ToDateTime(Value);
        public NodeId ToNodeId() => Value as NodeId ?? (Value is ExpandedNodeId e ? (NodeId)e : null);
        public LocalizedText ToLocalizedText() => Value as LocalizedText ?? new LocalizedText(Value?.ToString());
        public ExtensionObject ToExtensionObject() => Value as ExtensionObject ?? new ExtensionObject(Value);

        public ExtensionObject[] ToExtensionObjectArray()
        {
            var list = new List<ExtensionObject>();
            foreach (Variant item in ToVariantArray()) list.Add(item.ToExtensionObject());
            return list.ToArray();
        }

        public T GetValue<T>(T defaultValue)
        {
            if (Value is T typed) return typed;
            if (Value is ExtensionObject e && e.Body is T body) return body;
            return defaultValue;
        }

        public override string ToString() => Value is byte[] bytes ? BitConverter.ToString(bytes) : Value?.ToString() ?? "(null)";

        public static implicit operator Variant(byte[] value) => new Variant(value);
        public static implicit operator Variant(int value) => new Variant(value);
        public static implicit operator Variant(uint value) => new Variant(value);
        public static implicit operator Variant(string value) => new Variant(value);
    }

    /// <summary>How the identifier of a NodeId is held.</summary>
    public enum IdType
    {
        Numeric = 0,
        String = 1,
        Guid = 2,
        Opaque = 3
    }

    /// <summary>The identifier of a node in an OPC UA address space.</summary>
    public class NodeId : IComparable<NodeId>, IComparable
    {
        public NodeId() { IdType = IdType.Numeric; Identifier = 0u; }

        public NodeId(IdType idType, object identifier, ushort namespaceIndex)
        {
            IdType = idType;
            Identifier = idType == IdType.Numeric ? Convert.ToUInt32(identifier) : identifier;
            NamespaceIndex = namespaceIndex;
        }

        public NodeId(uint identifier, ushort namespaceIndex) : this(IdType.Numeric, identifier, namespaceIndex) { }

        public NodeId(string identifier, ushort namespaceIndex) : this(IdType.String, identifier, namespaceIndex) { }

        public IdType IdType { get; set; }

        public object Identifier { get; set; }

        public ushort NamespaceIndex { get; set; }

        public int CompareTo(NodeId other)
        {
            if (other is null) return 1;
            int c = NamespaceIndex.CompareTo(other.NamespaceIndex);
            if (c != 0) return c;
            c = IdType.CompareTo(other.IdType);
            if (c != 0) return c;
            if (IdType == IdType.Numeric) return Convert.ToUInt32(Identifier).CompareTo(Convert.ToUInt32(other.Identifier));
            return string.CompareOrdinal(IdentifierText, other.IdentifierText);
        }

        public int CompareTo(object obj) => CompareTo(obj as NodeId);

        private string IdentifierText => Identifier is byte[] b ? Convert.ToBase64String(b) : Identifier?.ToString();

        public override bool Equals(object obj) => obj is NodeId other && CompareTo(other) == 0;

        public override int GetHashCode() => HashCode.Combine(NamespaceIndex, IdType, IdentifierText);

        public static bool operator ==(NodeId a, NodeId b) => a is null ? b is null : a.Equals(b);

        public static bool operator !=(NodeId a, NodeId b) => !(a == b);

        public override string ToString()
        {
            string prefix = NamespaceIndex == 0 ? "" : "ns=" + NamespaceIndex + ";";
            switch (IdType)
            {
                case IdType.Numeric: return prefix + "i=" + Identifier;
                case IdType.String: return prefix + "s=" + Identifier;
                case IdType.Guid: return prefix + "g=" + Identifier;
                default: return prefix + "b=" + IdentifierText;
            }
        }
    }

    /// <summary>A NodeId that names its namespace by URI (and may point to another server).</summary>
    public class ExpandedNodeId
    {
        public ExpandedNodeId(IdType idType, object identifier, string namespaceUri, uint serverIndex)
        {
            InnerNodeId = new NodeId(idType, identifier, 0);
            NamespaceUri = namespaceUri;
            ServerIndex = serverIndex;
        }

        public ExpandedNodeId(uint identifier, ushort namespaceIndex)
        {
            InnerNodeId = new NodeId(identifier, namespaceIndex);
        }

        public ExpandedNodeId(NodeId nodeId)
        {
            InnerNodeId = nodeId;
        }

        public NodeId InnerNodeId { get; }

        public string NamespaceUri { get; }

        public uint ServerIndex { get; }

        /// <summary>Resolves the namespace URI (if any) to its index in the given table.</summary>
        public NodeId ToNodeId(NamespaceTable namespaceUris)
        {
            if (string.IsNullOrEmpty(NamespaceUri)) return InnerNodeId;
            int index = namespaceUris?.IndexOf(NamespaceUri) ?? -1;
            if (index < 0) return null;
            return new NodeId(InnerNodeId.IdType, InnerNodeId.Identifier, (ushort)index);
        }

        public static explicit operator NodeId(ExpandedNodeId value) => value?.InnerNodeId;

        public static implicit operator ExpandedNodeId(NodeId value) => value == null ? null : new ExpandedNodeId(value);

        /// <summary>
        /// ServerIndex is left out of the text here. The OPC UA string form starts with
        /// svr=&lt;index&gt;; when the index is not zero.
        /// </summary>
        public override string ToString() => string.IsNullOrEmpty(NamespaceUri) ? InnerNodeId.ToString() : "nsu=" + NamespaceUri + ";" + InnerNodeId;
    }

    /// <summary>The namespace URIs of a server, in index order.</summary>
    public class NamespaceTable : List<string>
    {
        public NamespaceTable() { }

        public NamespaceTable(IEnumerable<string> uris) : base(uris) { }
    }

    /// <summary>A name qualified by a namespace index.</summary>
    public class QualifiedName
    {
        public QualifiedName(string name) : this(name, 0) { }

        public QualifiedName(string name, ushort namespaceIndex) { Name = name; NamespaceIndex = namespaceIndex; }

        public string Name { get; }

        public ushort NamespaceIndex { get; }

        public override bool Equals(object obj) => obj is QualifiedName q && q.Name == Name && q.NamespaceIndex == NamespaceIndex;

        public override int GetHashCode() => HashCode.Combine(Name, NamespaceIndex);

        public override string ToString() => NamespaceIndex == 0 ? Name : NamespaceIndex + ":" + Name;

        public static implicit operator QualifiedName(string name) => new QualifiedName(name);
    }

    public class QualifiedNameCollection : List<QualifiedName> { }

    /// <summary>A text with its locale.</summary>
    public class LocalizedText
    {
        public LocalizedText(string text) : this(null, text) { }

        public LocalizedText(string locale, string text) { Locale = locale; Text = text; }

        public string Locale { get; }

        public string Text { get; }

        public override string ToString() => Text;
    }

    /// <summary>The class of a node.</summary>
    public enum NodeClass
    {
        Unspecified = 0,
        Object = 1,
        Variable = 2,
        Method = 4,
        ObjectType = 8,
        VariableType = 16,
        ReferenceType = 32,
        DataType = 64,
        View = 128
    }

    /// <summary>A reference returned by a browse of the address space.</summary>
    public class ReferenceDescription
    {
        public NodeId ReferenceTypeId { get; set; }

        public bool IsForward { get; set; }

        public ExpandedNodeId NodeId { get; set; }

        public QualifiedName BrowseName { get; set; }

        public LocalizedText DisplayName { get; set; }

        public NodeClass NodeClass { get; set; }

        public ExpandedNodeId TypeDefinition { get; set; }

        public override string ToString() => DisplayName + " (" + NodeId + ")";
    }

    /// <summary>An OPC UA byte string (for example a DER-encoded certificate).</summary>
    public class ByteString
    {
        public ByteString(byte[] data) { Data = data; }

        public byte[] Data { get; }

        /// <summary>The null byte string.</summary>
        public static readonly ByteString Null = new ByteString(null);

        public static explicit operator byte[](ByteString value) => value?.Data;
    }
}
