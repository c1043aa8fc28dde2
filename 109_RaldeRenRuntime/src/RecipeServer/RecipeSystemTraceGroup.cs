/*
 * Declares recipe enums for the source of a value change, the default mode for member errors, and
 * trace groups.
 */
using System;

namespace RaldeRen.Runtime.RecipeServer
{
    public enum RecipeValueChangeSource
    {
        Application,
        File,
        Process
    }

    public enum RecipeMemberErrorDefaultMode
    {
        DataType,
        Variable,
        Recipe
    }

    /// <summary>
    /// Each trace group owns one bit from 0 to 15, so groups combine by OR; Errors | Load is 32 +
    /// 4096 = 4128.
    /// </summary>
    [Flags]
    public enum RecipeSystemTraceGroups : uint
    {
        Orders                 = 1u << 0,
        OrderMembers           = 1u << 1,
        LockStates             = 1u << 2,
        FunctionCalls          = 1u << 3,
        CyclicFunctionCalls    = 1u << 4,
        Errors                 = 1u << 5,
        Initialization         = 1u << 6,
        Changes                = 1u << 7,
        Notes                  = 1u << 8,
        Send                   = 1u << 9,
        Get                    = 1u << 10,
        Set                    = 1u << 11,
        Load                   = 1u << 12,
        Save                   = 1u << 13,
        Configuration          = 1u << 14,
        ValueChange            = 1u << 15,
    }
}
