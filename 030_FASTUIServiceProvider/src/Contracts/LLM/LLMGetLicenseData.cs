using FAST.UI.Runtime;
using System;

namespace FAST.UI.Service.Provider.Contracts.LLM
{
    /// <summary>
    /// FillBytes is padding: header 8 + type 4 + subtype 4 + client 4 = 20, plus 4 = 24, which
    /// keeps LicenseKey on an 8-byte boundary. LicenseKey is written by native code.
    /// </summary>
    public struct LLMGetLicenseData
    {


        /// <summary>
        /// Structure version.
        /// </summary>
        public LLMDataHeader DataHeader;

        /// <summary>
        /// Type of HMI. This type has at leat to correspond to an option in the license file.
        /// </summary>
        public LMH_COMPONENT_TYPE ComponentType;

        /// <summary>
        /// Sub Type of HMI. This type has at least to be unequal LMH_STYPE_UI_UNKNOWN.
        /// </summary>
        public LMH_SUBTYPE_UI_RUNTIME ComponentSubType;

        /// <summary>
        /// Registration number of the client with LMH.
        /// </summary>
        public uint ClientNumber;

        /// <summary>
        /// Filled bytes for alignment.
        /// </summary>
        public uint FillBytes;

        /// <summary>
        ///OUT: Returns the license key.
        /// </summary>
        public IntPtr LicenseKey;
    }
}
