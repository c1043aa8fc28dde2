namespace FAST.UI.Communication.CallBacks.Contracts
{
    /// <summary>
    /// Opens the callback interfaces of the native FAST frame library and registers the callback
    /// services with it. Each runtime module starts and stops its own part.
    /// </summary>
    public interface ICallBackService
    {
        void InitLEMCallBackService();
        void InitLMHCallBackService();
        void InitLLMCallBackService();
        void InitLAMCallBackService();
        void InitLoggingCallBackService();

        int OpenCallBackInterface();
        int CloseCallBackInterface();
        int OpenLoggingCallBackInterface();
        int CloseLoggingCallBackInterface();

        void UnRegisterLEMCallBacks();
        void UnRegisterLMHCallBacks();
        void UnRegisterLLMCallBacks();
        void UnRegisterLAMCallBacks();
        void UnRegisterLoggingCallBacks();
    }
}
