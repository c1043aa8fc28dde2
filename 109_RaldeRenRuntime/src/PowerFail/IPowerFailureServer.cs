/*
 * Declares async registration and removal of power-failure callbacks, plus trace groups as bit
 * flags that combine by OR, e.g. SafeState | Initialization is 1 + 4 = 5.
 */
using System;
using System.Threading.Tasks;

namespace RaldeRen.Runtime.PowerFail
{
    public interface IPowerFailureServer
    {
        Task RegisterPowerFailureCallbackAsync(IPowerFailureCallback callback);
        Task UnregisterPowerFailureCallbackAsync(IPowerFailureCallback callback);
    }

    [Flags]
    public enum PowerFailTraceGroups : uint
    {
        SafeState        = 1u << 0,
        PowerFailThread  = 1u << 1,
        Initialization   = 1u << 2,
    }
}
