/*
 * Lists the LLM command codes 0 to 8 as 32-bit values; LLM_COMMAND_max, at 9, is one past the last
 * command.
 */
using System;


using FAST.UI.Runtime;

namespace FAST.UI.Service.Provider.Contracts.LLM
{
    public enum LLM_COMMAND : UInt32
    {
        LLM_COMMAND_NOCOMMAND = 0x0,
        LLM_COMMAND_WRITE_COMPONENTLIST_TO_FILE = 0x1,
        LLM_COMMAND_GET_APPLICATION_CREDIT = 0x2,
        LLM_COMMAND_GET_TOTAL_APPLICATION_CREDIT = 0x3,
        LLM_COMMAND_ACTIVATE_APPLICATION_CREDIT = 0x4,
        LLM_COMMAND_GET_LAST_MODIFICATION_TIME = 0x5,
        LLM_COMMAND_DEACTIVATE_APPLICATION_CREDIT = 0x6,
        LLM_COMMAND_GET_LICENSE_KEY = 0x7,
        LLM_COMMAND_RETURN_LICENSE_KEY = 0x8,
        LLM_COMMAND_max = 0x9,

        // names the service providers (030) use
        LLMGetComponentList = LLM_COMMAND_WRITE_COMPONENTLIST_TO_FILE,
        LLMGetTotalAppCred = LLM_COMMAND_GET_TOTAL_APPLICATION_CREDIT,
        LLMGetLicenseData = LLM_COMMAND_GET_LICENSE_KEY,
        LLMReturnLicenseKey = LLM_COMMAND_RETURN_LICENSE_KEY
    }
}
