using System;

using FAST.UI.Runtime;

namespace FAST.UI.Service.Provider.Contracts.LMH
{
    /// <summary>
    /// Describes one service block: the registration input goes in, and the status and result
    /// buffer come back.
    /// </summary>
    public interface ILMHServiceRegistrationData
    {
        /// <summary>
        /// Its Size covers this header plus the structure and both payloads. Changing
        /// SizeOfRegistrationData or SizeOfResultData means this value must also be updated.
        /// </summary>
        ILMHDataHeader DataHeader { get; set; }

        /// <summary>
        /// SI ServiceId (LMH_SI_SERVICE_ID or LMH_SA_SERVICE_ID) 
        /// </summary>
        LMH_SERVICE_ID ServiceId { get; set; }

        /// <summary>
        /// The serialized size of the Registration data in byte
        /// </summary>
        Int32 SizeOfRegistrationData { get; set; }

        /// <summary>
        /// SafeRegistrationData * to a serialised form of the drivers registration data. The format depends on the IOM (see the comments in the implementation of the IOMs for more details)
        /// </summary>
        IntPtr RegistrationData { get; set; }

        /// <summary>
        /// uint32 (bool)  If TRUE, the driver is available for registration by the safety app, otherwise the driver is NOT available.
        /// </summary>
        UInt32 ServiceAvailable { get; set; }

        /// <summary>
        /// uint32: Required version of the SAM module
        /// </summary>
        UInt32 ServiceVersion { get; set; }

        /// <summary>
        /// uint32: Error code of the registration. Never use the value 0x8731 (No error). In case of an error use the corresponding LMH_ERROR_CODES value like LMH_ERROR_CODES::E_LMH_REGISTRATION_FAILED
        /// </summary>
        LMH_ERROR_CODES RegistrationStatus { get; set; }

        /// <summary>
        /// unsigned int
        /// </summary>
        Int32 SizeOfResultData { get; set; }

        /// <summary>
        /// The serialized output data of the service
        /// </summary>
        IntPtr ResultData { get; set; }
    }
}
