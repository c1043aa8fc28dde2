using FAST.UI.Runtime;
using System;

namespace FAST.UI.Service.Provider.Contracts.LEM
{
    /// <summary>
    /// Passed to native code by layout, so field order and types must not change; ComponentName is
    /// a pointer to unmanaged text that the caller owns.
    /// </summary>
    public struct LEMRegistrationInfo
    {


        /// <summary>
        /// Version of this data structure.
        /// </summary>
        public uint Version;

        /// <summary>
        /// The registration information.
        /// </summary>
        public IntPtr ComponentName;

        /// <summary>
        /// The Layer of component.
        /// </summary>
        public LEM_LAYER Layer;

        /// <summary>
        /// The TextRefID allows managing of multiple text lists. (TextListId addition)
        /// </summary>
        public ushort TextRefId;

        /// <summary>
        /// OUT Pointer to structure inluding additional component informations
        /// </summary>
        public uint AdditionalCmpInfos;
    }
}
