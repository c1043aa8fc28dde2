using System;

namespace FAST.UI.Communication.CallBacks.Contracts
{
    /// <summary>
    /// Receives the asset manager XML of the native LAM.
    /// </summary>
    public interface ICallBackLAMService
    {
        string AssetManager { get; set; }

        event EventHandler AssetManagerChanged;

        int CallBackAssetManagerFunction(IntPtr pLength, IntPtr pData);
    }
}
