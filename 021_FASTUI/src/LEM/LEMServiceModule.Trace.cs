/*
 * Declares the LEM service's trace groups as an unsigned enumeration marked for bitwise
 * combination.
 */
using System;

namespace FAST.UI.LEM
{
    #region enums
    /// <summary>
    /// Flags lets several groups be joined with bitwise OR into one value.
    /// </summary>
    [Flags]
    public enum LEMServiceTraceGroups : uint
    {
        Initialization = 1,
        Informational = 2,
        Error = 3
    };
    #endregion

    #region interfaces
    #endregion

    #region constants
    #endregion

    #region static classes
    #endregion

}
