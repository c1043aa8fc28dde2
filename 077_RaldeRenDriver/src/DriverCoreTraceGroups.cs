namespace RaldeRen.Driver
{
    using System;

    /// <summary>
    /// Specifies the different trace flags that can be used by a driver to trace its own actions like 
    /// initialization, communication, value change etc. 
    /// </summary>
    /// <remarks>
    /// The trace flags can be combined via the bitwise or operator.
    /// </remarks>
    [Flags]
    public enum DriverCoreTraceGroups : uint
    {
        /// <summary>
        /// Trace the initialization of the driver.
        /// </summary>
        Initialisation = 0x1,

        /// <summary>
        /// Trace the exit of the driver.
        /// </summary>
        Exit = 0x2,

        /// <summary>
        /// Trace all starts of data acquisition from the controller.
        /// </summary>
        Start = 0x4,

        /// <summary>
        /// Trace all stops of data acquisition from the controller.
        /// </summary>
        Stop = 0x8,

        /// <summary>
        /// Trace all invocations of methods from the namespace interface.
        /// </summary>
        ItemNamespace = 0x10,

        /// <summary>
        /// Trace communication with the device.
        /// </summary>
        Communication = 0x20,

        /// <summary>
        /// Trace all activations of items.
        /// </summary>
        ItemActivation = 0x40,

        /// <summary>
        /// Trace all reads of items.
        /// </summary>
        ReadItems = 0x80,

        /// <summary>
        /// Trace all writes of items.
        /// </summary>
        WriteItems = 0x100,

        /// <summary>
        /// Trace all cyclic read requests or results.
        /// </summary>
        CyclicRead = 0x200,

        /// <summary>
        /// Trace client change request.
        /// </summary>
        ClientValuesChange = 0x400
    }
}
