// Stand-in for the data types of UnifiedAutomation.UaBase (Unified Automation OPC UA .NET SDK, not
// available here). The FAST UI contracts (014, 031) only name these types in their signatures; the
// OPC UA client (013) adds the members it calls.
using System;

namespace UnifiedAutomation.UaBase
{
    /// <summary>An OPC UA value of any built-in type.</summary>
    public class Variant
    {
        public Variant(object value) { Value = value; }

        /// <summary>The value held: a scalar, a byte[] (byte string) or a Variant[] (array).</summary>
        public object Value { get; }

        public byte[] ToByteArray()
        {
            return Value as byte[] ?? (Value is ByteString b ? b.Data : null);
        }

        public Variant[] ToVariantArray()
        {
            return Value as Variant[] ?? Array.Empty<Variant>();
        }

        public static implicit operator Variant(byte[] value) => new Variant(value);
    }

    /// <summary>The identifier of a node in an OPC UA address space.</summary>
    public class NodeId
    {
    }

    /// <summary>A reference returned by a browse of the address space.</summary>
    public class ReferenceDescription
    {
    }

    /// <summary>An OPC UA byte string (for example a DER-encoded certificate).</summary>
    public class ByteString
    {
        public ByteString(byte[] data) { Data = data; }

        public byte[] Data { get; }

        public static explicit operator byte[](ByteString value) => value?.Data;
    }
}
