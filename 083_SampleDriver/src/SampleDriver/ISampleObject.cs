namespace SampleDriver
{
    using System;

    /// <summary>
    /// Implemented by all dynamic objects in the SampleDriver.
    /// The methods defined in this interface are simulated by <see cref="DynamicObjects.ProcessRequest(object, ItemResultEventArgs)"/>
    /// and <see cref="DynamicObjects.ProcessValue(object, ItemValueEventArgs)"/>.
    /// </summary>
    internal interface ISampleObject
    {
        /// <summary>
        /// Invoked by the <see cref="DynamicObjects"/> instance to trigger the result computation of a Read/WriteUnbuffered OPC item.
        /// </summary>
        /// <param name="sender">Unused in RaldeRen Samples.</param>
        /// <param name="args">Provides additional data about the OPC item (<see cref="ItemResultEventArgs.ItemPath"/>) as well as
        /// the buffer into which the current value, quality and timestamp are written (<see cref="ItemResultEventArgs.ItemValue"/>,
        /// <see cref="ItemResultEventArgs.Quality"/> and <see cref="ItemResultEventArgs.TimeStamp"/>).</param>
        void OnGetResult(object sender, ItemResultEventArgs args);

        /// <summary>
        ///  Invoked by the <see cref="DynamicObjects"/> instance to handle a write command.
        /// </summary>
        /// <param name="sender">Unused in RaldeRen Samples.</param>
        /// <param name="args">Provides additional data about the OPC item (Path) as well as the new to be written value.</param>
        void OnSetValue(object sender, ItemValueEventArgs args);


    }

    /// <summary>
    /// Flags used to declare the function a dynamic object is supporting.
    /// </summary>
    [Flags]
    internal enum SampleFunction
    {
        /// <summary>
        /// The static function is supported.
        /// </summary>
        Static = 0x1,

        /// <summary>
        /// The animated function is supported.
        /// </summary>
        Animated = 0x2,
        /// <summary>
        /// The data types function is supported.
        /// </summary>
        DataTypes = 0x4
    }
}
