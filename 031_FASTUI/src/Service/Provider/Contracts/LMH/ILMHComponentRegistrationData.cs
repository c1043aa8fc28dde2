using System;

using FAST.UI.Runtime;

namespace FAST.UI.Service.Provider.Contracts.LMH
{
    /// <summary>
    /// Describes one component registering with the module host. Its DataHeader Size must cover the
    /// whole serialized record.
    /// </summary>
    public interface ILMHComponentRegistrationData
    {
        ILMHDataHeader DataHeader { get; set; }

        LMH_COMPONENT_TYPE ComponentType { get; set; }

        LEM_LAYER Layer { get; set; }

        /// <summary>
        /// A single byte flag whose meaning is not fixed by a bool, so any nonzero value is passed
        /// through unchanged.
        /// </summary>
        byte Active { get; set; }

        /// <summary>
        /// Const char * null terminated string containing the modules name. (Max. length: 16 byte)
        /// </summary>
        IntPtr ComponentName { get; set; }

        /// <summary>
        /// Const char * null terminated string containing the instance path from the LeanXpert installation dir as root(Max. length: 128 byte) 
        /// </summary>
        IntPtr InstancePath { get; set; }

        /// <summary>
        /// SizeOfRegistrationData(unsigned int)  The serialized size of the Registration data in byte
        /// </summary>
        Int32 ServiceRegistrationDataSize { get; set; }

        /// <summary>
        /// Must describe the same data whose byte count is given in ServiceRegistrationDataSize. If
        /// the two disagree, the serialized layout read by the receiver will be wrong.
        /// </summary>
        ILMHServiceRegistrationData ServiceRegistrationData { get; set; }

        /// <summary>
        /// instanceId(Unique ID for each process on each CPU)
        /// </summary>
        IntPtr InstanceId { get; set; }


    }
}
