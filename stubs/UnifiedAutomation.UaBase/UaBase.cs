// Stand-in for the data types of UnifiedAutomation.UaBase (Unified Automation OPC UA .NET SDK, not
// available here). The FAST UI contracts (014, 031) only name these types in their signatures; the
// OPC UA client (013) adds the members it calls.
namespace UnifiedAutomation.UaBase
{
    /// <summary>An OPC UA value of any built-in type.</summary>
    public class Variant
    {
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
    }
}
