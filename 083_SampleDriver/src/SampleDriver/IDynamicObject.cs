namespace SampleDriver
{
    /// <summary>
    /// Implemented by all dynamic objects in the SampleDriver.
    /// </summary>
    internal interface IDynamicObject
    {
        /// <summary>
        ///  Invoked by the <see cref="DynamicObjects"/> instance to trigger a running calculation within a dynamic objects.
        /// </summary>
        /// <param name="updateRate">Update Rate of a Job.</param>
        void Run(int updateRate);


        /// <summary>
        ///  Invoked when Driver change into Inactive.
        /// </summary>
        void Stop();
    }
}
