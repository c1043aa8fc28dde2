/*
 * Bitwise flags where Default equals Itself (1) and WithMembers equals 3.
 */
using System;

namespace Lanrovel.Engineering.Annotations
{
    [Flags]
    public enum ImplicitUseTargetFlags
    {
        Default = Itself,
        Itself = 1,
        Members = 2,
        WithMembers = Itself | Members
    }
}
