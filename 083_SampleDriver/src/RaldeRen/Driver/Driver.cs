using SampleDriver;
using System.Collections.Generic;

namespace RaldeRen.Driver
{
    /// <summary>
    /// Implementation of the driver.
    /// </summary>
    public class Driver : DriverBase
    {
        /// <summary>
        /// Stores an object list of the SampleDriver-Assembly for ISampleObject.<br/>
        /// Needed to set the values with signals.  
        /// </summary>
        SampleObjectList sampleObjects = new SampleObjectList();

        /// <summary>
        /// Gets an object list of the SampleDriver-Assembly for ISampleObject.<br/>
        /// Needed to set the values with signals.
        /// </summary>
        internal SampleObjectList Objects { get { return sampleObjects; } }

        /// <summary>
        /// Stores an see water distillation Device for ProtocolFactory.
        /// Needed to call a method of the SampleDriver-Assembly for SeeWaterDD.
        /// </summary>
        SampleDriver.SeeWaterDD.DistillationDevice distDevice = 
            new SampleDriver.SeeWaterDD.DistillationDevice();

        /// <summary>
        /// Gets an see water distillation Device for ProtocolFactory.
        /// Needed to call a method of the SampleDriver-Assembly for SeeWaterDD.
        /// </summary>
        internal SampleDriver.SeeWaterDD.DistillationDevice DistDevice { get { return distDevice; } }

        /// <summary>
        /// Creates a new instance of the protocol factory providing access to the used protocol.
        /// </summary>
        /// <returns>
        /// A new instance of the driver' protocol factory.
        /// </returns>
        protected override IProtocolFactory CreateDriverFactory()
        {
            // The same list and device instances held by this driver are handed to the factory, so
            // changes made through Objects or DistDevice are seen by the protocol, and anything
            // the factory does to them is seen here. A second instance would break that link.
            return new SampleDriver.ProtocolFactory(sampleObjects, distDevice, logger);
        }
    }

    /// <summary>
    /// Inherits the Dictionary
    /// </summary>
    class SampleObjectList : Dictionary<string, SampleDriver.ISampleObject> { }
}
