/*
 * Bitwise flag values; Default sets bits 1, 2 and 4, giving 7, and leaves bit 8 unset.
 */
using System;

namespace Lanrovel.Engineering.Annotations
{
    [Flags]
    public enum ImplicitUseKindFlags
    {
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
        Access = 1,
        Assign = 2,
        InstantiatedWithFixedConstructorSignature = 4,
        InstantiatedNoFixedConstructorSignature = 8
    }
}
