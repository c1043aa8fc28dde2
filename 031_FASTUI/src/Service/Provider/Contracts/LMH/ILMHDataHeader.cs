using System;

using FAST.UI.Runtime;

namespace FAST.UI.Service.Provider.Contracts.LMH
{
    /// <summary>
    /// This interface is used to stores LMH_COMPONENT_REGISTRATION_DATA.
    /// </summary>
    public interface ILMHDataHeader
    {
        /// <summary>
        /// Data format
        /// </summary>
        UInt32 Version { get; set; }

        /// <summary>
        /// Total size of LMH_COMPONENT_REGISTRATION_DATA (dataHeader itself + dataStruct + data)
        /// </summary>
        Int32 Size { get; set; }

    }
}
