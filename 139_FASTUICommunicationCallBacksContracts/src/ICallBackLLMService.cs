using System;

namespace FAST.UI.Communication.CallBacks.Contracts
{
    /// <summary>
    /// Receives the licence manager XML of the native LLM.
    /// </summary>
    public interface ICallBackLLMService
    {
        string LicenseManager { get; set; }

        event EventHandler LicenseManagerChanged;

        int CallBackLicenseManagerFunction(IntPtr pLength, IntPtr pData);
    }
}
