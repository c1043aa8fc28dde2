// Stand-in for the service data types of UnifiedAutomation.UaBase (Unified Automation OPC UA .NET
// SDK, not available here): status codes, read/write/browse/call/history/event structures, the
// well-known node ids and the generic structure types, with the members 013's client calls.
using System;
using System.Collections.Generic;

namespace UnifiedAutomation.UaBase
{
    /// <summary>An OPC UA status code: the top two bits give good (00), uncertain (01) or bad (10).</summary>
    public struct StatusCode
    {
        public StatusCode(uint code) { Code = code; }

        public uint Code { get; }

        public bool IsGood() => (Code & 0xC0000000) == 0;
        public bool IsBad() => (Code & 0x80000000) != 0;
        public bool IsUncertain() => (Code & 0xC0000000) == 0x40000000;

        public static bool IsGood(StatusCode code) => code.IsGood();
        public static bool IsBad(StatusCode code) => code.IsBad();

        public string Message => StatusCodes.NameOf(Code);

        /// <summary>This code followed by its sub-codes; the stand-in carries no sub-codes.</summary>
        public List<StatusCode> Flattened => new List<StatusCode> { this };

        public static implicit operator StatusCode(uint code) => new StatusCode(code);
        public static bool operator ==(StatusCode a, StatusCode b) => a.Code == b.Code;
        public static bool operator !=(StatusCode a, StatusCode b) => a.Code != b.Code;
        public override bool Equals(object obj) => obj is StatusCode s && s.Code == Code;
        public override int GetHashCode() => (int)Code;
        public override string ToString() => Message;
    }

    /// <summary>The status codes the client and the server stand-in use.</summary>
    public static class StatusCodes
    {
        public const uint Good = 0;
        public const uint BadUnexpectedError = 0x80010000;
        public const uint BadCommunicationError = 0x80050000;
        public const uint BadServiceUnsupported = 0x800B0000;
        public const uint BadNotConnected = 0x808A0000;
        public const uint BadCertificateUntrusted = 0x801A0000;
        public const uint BadUserAccessDenied = 0x801F0000;
        public const uint BadIdentityTokenRejected = 0x80210000;
        public const uint BadNodeIdUnknown = 0x80340000;
        public const uint BadAttributeIdInvalid = 0x80350000;
        public const uint BadNotWritable = 0x803B0000;
        public const uint BadNotSupported = 0x803D0000;
        public const uint BadContinuationPointInvalid = 0x804A0000;
        public const uint BadTypeMismatch = 0x80740000;
        public const uint BadMethodInvalid = 0x80750000;
        public const uint BadArgumentsMissing = 0x80760000;
        public const uint BadInvalidArgument = 0x80AB0000;
        public const uint BadInvalidState = 0x80AF0000;

        public static string NameOf(uint code)
        {
            foreach (var field in typeof(StatusCodes).GetFields())
            {
                if (field.IsLiteral && (uint)field.GetValue(null) == code) return field.Name;
            }
            return "0x" + code.ToString("X8");
        }
    }

    /// <summary>Thrown when a service returns a bad status.</summary>
    public class StatusException : Exception
    {
        public StatusException(StatusCode statusCode) : this(statusCode, statusCode.Message) { }

        public StatusException(StatusCode statusCode, string message) : base(message) { StatusCode = statusCode; }

        public StatusCode StatusCode { get; }
    }

    /// <summary>The attribute ids of the address space model.</summary>
    public static class Attributes
    {
        public const uint NodeId = 1;
        public const uint NodeClass = 2;
        public const uint BrowseName = 3;
        public const uint DisplayName = 4;
        public const uint Value = 13;
        public const uint DataType = 14;
    }

    public enum BuiltInType
    {
        Null = 0, Boolean = 1, SByte = 2, Byte = 3, Int16 = 4, UInt16 = 5, Int32 = 6, UInt32 = 7, Int64 = 8,
        UInt64 = 9, Float = 10, Double = 11, String = 12, DateTime = 13, Guid = 14, ByteString = 15,
        XmlElement = 16, NodeId = 17, ExpandedNodeId = 18, StatusCode = 19, QualifiedName = 20,
        LocalizedText = 21, ExtensionObject = 22, DataValue = 23, Variant = 24, DiagnosticInfo = 25
    }

    /// <summary>The built-in type of a value; the scalar instances are shared, so they compare by reference.</summary>
    public sealed class TypeInfo
    {
        private TypeInfo(BuiltInType builtInType) { BuiltInType = builtInType; }

        public BuiltInType BuiltInType { get; }

        public static class Scalars
        {
            public static readonly TypeInfo Null = new TypeInfo(BuiltInType.Null);
            public static readonly TypeInfo Boolean = new TypeInfo(BuiltInType.Boolean);
            public static readonly TypeInfo Byte = new TypeInfo(BuiltInType.Byte);
            public static readonly TypeInfo UInt16 = new TypeInfo(BuiltInType.UInt16);
            public static readonly TypeInfo Int32 = new TypeInfo(BuiltInType.Int32);
            public static readonly TypeInfo UInt32 = new TypeInfo(BuiltInType.UInt32);
            public static readonly TypeInfo UInt64 = new TypeInfo(BuiltInType.UInt64);
            public static readonly TypeInfo Float = new TypeInfo(BuiltInType.Float);
            public static readonly TypeInfo Double = new TypeInfo(BuiltInType.Double);
            public static readonly TypeInfo String = new TypeInfo(BuiltInType.String);
            public static readonly TypeInfo DateTime = new TypeInfo(BuiltInType.DateTime);
            public static readonly TypeInfo ByteString = new TypeInfo(BuiltInType.ByteString);
            public static readonly TypeInfo NodeId = new TypeInfo(BuiltInType.NodeId);
            public static readonly TypeInfo LocalizedText = new TypeInfo(BuiltInType.LocalizedText);
            public static readonly TypeInfo ExtensionObject = new TypeInfo(BuiltInType.ExtensionObject);
            public static readonly TypeInfo Variant = new TypeInfo(BuiltInType.Variant);
        }

        /// <summary>
        /// Only the CLR types listed map to their own built-in type. A long, short, sbyte, Guid,
        /// QualifiedName or StatusCode value falls to Variant here, and so does any array other
        /// than byte[]. OPC UA gives those scalars their own built-in types (Int64, Int16, SByte,
        /// Guid, QualifiedName, StatusCode).
        /// </summary>
        public static TypeInfo Of(object value)
        {
            switch (value)
            {
                case null: return Scalars.Null;
                case bool _: return Scalars.Boolean;
                case byte _: return Scalars.Byte;
                case ushort _: return Scalars.UInt16;
                case int _: return Scalars.Int32;
                case uint _: return Scalars.UInt32;
                case ulong _: return Scalars.UInt64;
                case float _: return Scalars.Float;
                case double _: return Scalars.Double;
                case string _: return Scalars.String;
                case DateTime _: return Scalars.DateTime;
                case byte[] _: return Scalars.ByteString;
                case NodeId _: return Scalars.NodeId;
                case LocalizedText _: return Scalars.LocalizedText;
                case ExtensionObject _: return Scalars.ExtensionObject;
                case EncodeableObject _: return Scalars.ExtensionObject;
                default: return Scalars.Variant;
            }
        }
    }

    public static class ValueRanks
    {
        public const int Scalar = -1;
        public const int OneDimension = 1;
    }

    /// <summary>Well-known objects of namespace 0.</summary>
    public static class ObjectIds
    {
        public static readonly NodeId Server = new NodeId(2253u, 0);
        public static readonly NodeId ObjectsFolder = new NodeId(85u, 0);
    }

    public static class ObjectTypeIds
    {
        public static readonly NodeId ConditionType = new NodeId(ObjectTypes.ConditionType, 0);
    }

    public static class ObjectTypes
    {
        public const uint ConditionType = 2782;
        public const uint AlarmConditionType = 2915;
    }

    public static class MethodIds
    {
        public static readonly NodeId ConditionType_ConditionRefresh = new NodeId(3875u, 0);
        public static readonly NodeId AcknowledgeableConditionType_Acknowledge = new NodeId(9111u, 0);
    }

    /// <summary>Well-known reference types of namespace 0.</summary>
    public static class ReferenceTypeIds
    {
        public static readonly NodeId References = new NodeId(31u, 0);
        public static readonly NodeId HierarchicalReferences = new NodeId(33u, 0);
        public static readonly NodeId Organizes = new NodeId(35u, 0);
        public static readonly NodeId HasProperty = new NodeId(46u, 0);
        public static readonly NodeId HasComponent = new NodeId(47u, 0);
    }

    public enum BrowseDirection
    {
        Forward = 0,
        Inverse = 1,
        Both = 2
    }

    /// <summary>A value with its status and time stamps.</summary>
    public class DataValue
    {
        public DataValue() { }

        public DataValue(Variant value) { WrappedValue = value; }

        public Variant WrappedValue { get; set; }

        public object Value
        {
            get => WrappedValue?.Value;
            set => WrappedValue = new Variant(value);
        }

        public StatusCode StatusCode { get; set; }

        public DateTime SourceTimestamp { get; set; }

        public DateTime ServerTimestamp { get; set; }

        public override string ToString() => StatusCode.IsBad() ? StatusCode.ToString() : WrappedValue?.ToString() ?? "(null)";
    }

    public class DataValueCollection : List<DataValue> { }

    public class VariantCollection : List<Variant> { }

    public class ReadValueId
    {
        public NodeId NodeId { get; set; }
        public uint AttributeId { get; set; } = Attributes.Value;
        public string IndexRange { get; set; }
        /// <summary>Caller data carried with the request, not sent to the server.</summary>
        public object UserData { get; set; }
    }

    public class WriteValue
    {
        public NodeId NodeId { get; set; }
        public uint AttributeId { get; set; } = Attributes.Value;
        public string IndexRange { get; set; }
        public DataValue Value { get; set; }
    }

    public class RelativePathElement
    {
        public NodeId ReferenceTypeId { get; set; }
        public bool IsInverse { get; set; }
        public bool IncludeSubtypes { get; set; }
        public QualifiedName TargetName { get; set; }
    }

    public class RelativePath
    {
        public List<RelativePathElement> Elements { get; } = new List<RelativePathElement>();
    }

    public class BrowsePath
    {
        public NodeId StartingNode { get; set; }
        public RelativePath RelativePath { get; set; } = new RelativePath();
    }

    public class BrowsePathTarget
    {
        public ExpandedNodeId TargetId { get; set; }
        public uint RemainingPathIndex { get; set; } = uint.MaxValue;
    }

    public class BrowsePathResult
    {
        public StatusCode StatusCode { get; set; }
        public List<BrowsePathTarget> Targets { get; set; } = new List<BrowsePathTarget>();
    }

    public class CallMethodRequest
    {
        public NodeId ObjectId { get; set; }
        public NodeId MethodId { get; set; }
        public VariantCollection InputArguments { get; set; } = new VariantCollection();
    }

    public class CallMethodResult
    {
        public StatusCode StatusCode { get; set; }
        public List<StatusCode> InputArgumentResults { get; set; } = new List<StatusCode>();
        public VariantCollection OutputArguments { get; set; } = new VariantCollection();
    }

    // ---- history ----

    public class HistoryReadValueId
    {
        public NodeId NodeId { get; set; }
        public string IndexRange { get; set; }
        public byte[] ContinuationPoint { get; set; }
    }

    public class HistoryReadValueIdCollection : List<HistoryReadValueId> { }

    public enum TimestampsToReturn
    {
        Source = 0,
        Server = 1,
        Both = 2,
        Neither = 3
    }

    public class ReadRawModifiedDetails
    {
        public bool IsReadModified { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public uint NumValuesPerNode { get; set; }
        public bool ReturnBounds { get; set; }
    }

    public class ReadEventDetails
    {
        public uint NumValuesPerNode { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public EventFilter Filter { get; set; }
    }

    public class HistoryDataReadResult
    {
        public StatusCode StatusCode { get; set; }
        public byte[] ContinuationPoint { get; set; }
        public DataValueCollection DataValues { get; set; }
    }

    public class HistoryEventFieldList
    {
        public VariantCollection EventFields { get; set; } = new VariantCollection();
    }

    public class HistoryEventReadResult
    {
        public StatusCode StatusCode { get; set; }
        public byte[] ContinuationPoint { get; set; }
        public List<HistoryEventFieldList> Events { get; set; } = new List<HistoryEventFieldList>();
    }

    public enum PerformUpdateType
    {
        Insert = 1,
        Replace = 2,
        Update = 3,
        Remove = 4
    }

    public class UpdateDataDetails
    {
        public NodeId NodeId { get; set; }
        public PerformUpdateType PerformInsertReplace { get; set; }
        public DataValueCollection UpdateValues { get; set; }
    }

    public class HistoryDataUpdateResult
    {
        public StatusCode StatusCode { get; set; }
    }

    // ---- events and filters ----

    public class SimpleAttributeOperand
    {
        public NodeId TypeDefinitionId { get; set; } = new NodeId(2041u, 0);
        public QualifiedNameCollection BrowsePath { get; set; } = new QualifiedNameCollection();
        public uint AttributeId { get; set; } = Attributes.Value;
        public string IndexRange { get; set; }
    }

    public class SimpleAttributeOperandCollection : List<SimpleAttributeOperand> { }

    public class EventFilter
    {
        public SimpleAttributeOperandCollection SelectClauses { get; set; } = new SimpleAttributeOperandCollection();
    }

    public class LiteralOperand
    {
        public Variant Value { get; set; }
    }

    /// <summary>
    /// The numbers of Equals, IsNull, GreaterThan, LessThan, Like and Not are each one above their
    /// OPC UA values. In OPC UA, Equals is 0, IsNull 1, GreaterThan 2, LessThan 3, Like 6 and Not
    /// 7. And (10), Or (11) and OfType (14) match OPC UA.
    /// </summary>
    public enum FilterOperator
    {
        Equals = 1,
        IsNull = 2,
        GreaterThan = 3,
        LessThan = 4,
        Like = 7,
        Not = 8,
        OfType = 14,
        And = 10,
        Or = 11
    }

    public enum DeadbandType
    {
        None = 0,
        Absolute = 1,
        Percent = 2
    }

    /// <summary>The fields of one event, in the order of the select clauses.</summary>
    public class EventFieldList
    {
        public uint ClientHandle { get; set; }
        public VariantCollection EventFields { get; set; } = new VariantCollection();
    }

    /// <summary>Builds browse paths such as "AckedState/Id" for select clauses.</summary>
    public static class AbsoluteName
    {
        public static string ToString(params string[] names) => string.Join("/", names);
    }

    // ---- extension objects and generic structures ----

    public enum ExtensionObjectEncoding
    {
        None = 0,
        Binary = 1,
        Xml = 2,
        EncodeableObject = 3
    }

    /// <summary>A structure value carried in a Variant.</summary>
    public class ExtensionObject
    {
        public ExtensionObject(object body)
        {
            Body = body;
            Encoding = body is byte[] ? ExtensionObjectEncoding.Binary : body is string ? ExtensionObjectEncoding.Xml : ExtensionObjectEncoding.EncodeableObject;
        }

        public ExtensionObjectEncoding Encoding { get; }

        public object Body { get; }

        public override string ToString() => Body?.ToString();
    }

    public class ExtensionObjectCollection : List<ExtensionObject>
    {
        public static explicit operator ExtensionObjectCollection(ExtensionObject[] values)
        {
            var collection = new ExtensionObjectCollection();
            if (values != null) collection.AddRange(values);
            return collection;
        }
    }

    /// <summary>Base of the structure values.</summary>
    public abstract class EncodeableObject
    {
        public static implicit operator Variant(EncodeableObject value) => new Variant(new ExtensionObject(value));
    }

    public enum GenericDataTypeClass
    {
        Simple = 0,
        Enumeration = 1,
        Structure = 2
    }

    public class GenericStructureDataTypeField
    {
        public string Name { get; set; }
        public int ValueRank { get; set; } = ValueRanks.Scalar;
        public GenericStructureDataType TypeDescription { get; set; }
    }

    /// <summary>The description of a structure (or enumeration / simple) data type.</summary>
    public class GenericStructureDataType
    {
        public GenericStructureDataType(QualifiedName name, GenericDataTypeClass typeClass, TypeInfo scalarType = null)
        {
            Name = name;
            TypeClass = typeClass;
            ScalarType = scalarType;
        }

        public QualifiedName Name { get; }
        public GenericDataTypeClass TypeClass { get; }
        /// <summary>For simple types, the built-in type of the values.</summary>
        public TypeInfo ScalarType { get; }
        public List<GenericStructureDataTypeField> Fields { get; } = new List<GenericStructureDataTypeField>();
        public int Count => Fields.Count;
        public GenericStructureDataTypeField this[int index] => Fields[index];
    }

    /// <summary>A structure value described by a GenericStructureDataType.</summary>
    public class GenericEncodeableObject : EncodeableObject
    {
        private readonly Variant[] m_values;

        public GenericEncodeableObject(GenericStructureDataType typeDefinition)
        {
            TypeDefinition = typeDefinition;
            m_values = new Variant[typeDefinition.Count];
            for (int ii = 0; ii < m_values.Length; ii++)
            {
                m_values[ii] = new Variant(DefaultOf(typeDefinition[ii].TypeDescription?.ScalarType));
            }
        }

        public GenericStructureDataType TypeDefinition { get; }

        /// <summary>A field's value; an unset field carries the default of its declared type.</summary>
        public Variant this[int index]
        {
            get => m_values[index];
            set => m_values[index] = value;
        }

        private static object DefaultOf(TypeInfo type)
        {
            if (type == TypeInfo.Scalars.String) return "";
            if (type == TypeInfo.Scalars.UInt16) return (ushort)0;
            if (type == TypeInfo.Scalars.Float) return 0f;
            if (type == TypeInfo.Scalars.Double) return 0d;
            if (type == TypeInfo.Scalars.Int32) return 0;
            if (type == TypeInfo.Scalars.UInt32) return 0u;
            if (type == TypeInfo.Scalars.Boolean) return false;
            return null;
        }
    }

    // ---- discovery and identity ----

    public enum MessageSecurityMode
    {
        Invalid = 0,
        None = 1,
        Sign = 2,
        SignAndEncrypt = 3
    }

    public enum ApplicationType
    {
        Server = 0,
        Client = 1,
        ClientAndServer = 2,
        DiscoveryServer = 3
    }

    public class ApplicationDescription
    {
        public string ApplicationUri { get; set; }
        public string ProductUri { get; set; }
        public LocalizedText ApplicationName { get; set; }
        public ApplicationType ApplicationType { get; set; }
        public List<string> DiscoveryUrls { get; set; } = new List<string>();
    }

    public class EndpointDescription
    {
        public string EndpointUrl { get; set; }
        public ApplicationDescription Server { get; set; }
        public MessageSecurityMode SecurityMode { get; set; }
        public string SecurityPolicyUri { get; set; }
        public byte SecurityLevel { get; set; }
    }

    public enum UserIdentityType
    {
        Anonymous = 0,
        UserName = 1,
        Certificate = 2,
        IssuedToken = 3
    }

    public class UserIdentity
    {
        public UserIdentityType IdentityType { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
    }
}
