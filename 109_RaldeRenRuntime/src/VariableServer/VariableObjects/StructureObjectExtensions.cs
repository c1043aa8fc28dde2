namespace RaldeRen.Runtime.VariableServer.VariableObjects
{
    using RaldeRen.Runtime.Internals;

    /// <summary>
    /// This class wraps extension methods for the internal <see cref="IStructureObject"/>
    /// interface. This is necessary as the internal interface is not included in the public
    /// API (by intention).
    /// </summary>
    public static class StructureObjectExtensions
    {
        internal static (IVariableValueObject vo, VariableAddressInfo memberAccess) SelectSingleMember(this IStructureObject structureObject, string memberAccess)
        {
            // Each loop step goes down one path level, so nesting deeper than 100 levels returns
            // no member.
            const int MaxLoops = 100; //this is to prevent an infinite loop with corrupted downloaded data
            for (var i = 0; i < MaxLoops; i++)
            {
                if (string.IsNullOrEmpty(memberAccess))
                {
                    return (null, null);
                }

                var (memberAddressInfo, rest) = MemberAddressInfo.Create(memberAccess);

                var member = structureObject.SelectSingleMember(memberAddressInfo.VariableAddressInfo);

                // Stops at a leaf member or when the path is used up, returning the address of the
                // last segment.
                if (!(member is IStructureObject subObject) || string.IsNullOrEmpty(rest))
                {
                    return (vo: member, memberAddressInfo.VariableAddressInfo);
                }

                structureObject = subObject;
                memberAccess = rest;
            }
            return (null, null);
        }
    }
}
