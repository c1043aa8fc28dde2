namespace RaldeRen.NetCommands;

/// <summary>
/// Position of a property or field on the wire: the NetCommand serializer writes and reads the
/// public members of a data type in ascending order of this value (members without it count as 0).
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
public sealed class OrderAttribute : Attribute
{
    public OrderAttribute(int order)
    {
        Order = order;
    }

    public int Order { get; }
}
