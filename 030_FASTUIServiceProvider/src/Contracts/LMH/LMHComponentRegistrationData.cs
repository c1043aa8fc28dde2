using FAST.UI.Runtime;
using System;

namespace FAST.UI.Service.Provider.Contracts.LMH
{
    /// <summary>
    /// InstanceId is filled in by native code on registration and must be kept for service calls
    /// and for unregistering.
    /// </summary>
    public struct LMHComponentRegistrationData
    {


        public LMHDataHeader DataHeader;

        public LMH_COMPONENT_TYPE ComponentType;

        public LEM_LAYER Layer;

        public byte Active;

        public IntPtr ComponentName;

        public IntPtr InstancePath;

        public int ServiceRegistrationDataSize;

        public IntPtr ServiceRegistrationData;

        /// <summary>
        /// OUT: The HMI has to store the LMH instance ID for testing whether
        /// the component was successfully registered at LMH or for service function calling.
        /// </summary>
        public IntPtr InstanceId;
    }
}
