using System;

namespace FAST.UI.Communication.CallBacks.Contracts
{
    /// <summary>
    /// Receives the function view (device tree) XML of the native LMH.
    /// </summary>
    public interface ICallBackLMHService
    {
        string FunctionView { get; set; }

        event EventHandler FunctionViewChanged;

        int CallBackFunctionViewFunction(IntPtr pLength, IntPtr pData);
    }
}
