using System;

namespace FAST.UI.LEM
{
    /// <summary>
    /// Trace enum for LEM service
    /// This has FAST codinig guidelines naming convention
    /// </summary>
    [Flags]
    public enum LEMServiceTraceGroups : uint
    {
        /// <summary>
        /// Use this flag to turn follow tracing for all functions on or off. Use this only for testing. 
        /// The product should not be compiled with this flag on because of the high amount of messages and the needed time to handle this.
        /// </summary>
        All = 0x00000000,

        /// <summary>
        /// Use this flag for tracing Expected states, like function entering.
        /// </summary>
        FuncIn = 0x00000001,

        /// <summary>
        /// Use this flag for tracing Expected states, like function exiting.
        /// </summary>
        FuncOut = 0x00000002,

        /// <summary>
        /// Use this flag to do verbose tracing. Verbose tracing are messages to report small state changes or exceptional states.
        /// </summary>
        Verbose = 0x00000003,

        /// <summary>
        /// Use this flag to do informational tracing. An information trace must be something that will or could lead to unexpected behavior.
        /// for example if the sequence of events when setting a variable remotely changed from last change.
        /// </summary>
        Informational = 0x00000004,

        /// <summary>
        /// Use this flag to do error level tracing. More critical than the Informational Trace
        /// The class isn't able to do a operation. With exceeding from the trace operation, the class must not be in non working mode.
        /// </summary>
        Error = 0x00000005,

        /// <summary>
        /// Use this flag to do critical error level tracing. More critical than the Error Trace.
        /// use this flag to do a trace whenever a class fails or if a exceptional failure is ocurring.
        /// </summary>
        Exception = 0x00000006,

        /// <summary>
        /// Use the flag to switch off tracing for the LEM service.
        /// </summary>
        Nothing = 0x00000007,

        /// <summary>
        /// Use this flag for tracing special activation codings.
        /// </summary>
        Activation = 0x0000000a,

        /// <summary>
        /// Use this flag for tracing special activation codings.
        /// </summary>
        Running = 0x00000014,

        /// <summary>
        /// Use this flag for tracing special activation codings.
        /// </summary>
        Exit = 0x0000001e,

        /// <summary>
        /// Use this flag for tracing special activation codings.
        /// </summary>
        Initialization = 0x00000028
    }
}
