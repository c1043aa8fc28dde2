using System;

namespace FAST.UI.Runtime
{
    /// <summary>
    /// Text resources of the LEM components, referred to by <c>TextRefId</c> when a component registers
    /// with the error management (030 LMHServiceProvider). Only the member the code names.
    /// </summary>
    public enum LEM_RESOURCES : UInt16
    {
        LEM_CMP_RES_TORDATRA_DEV_LAM = 0,
    }
}
