/*
 * Receives asset-manager XML from native code through a pointer callback, stores it, and passes it
 * on to managed listeners. CallBackAssetManagerFunction reads a byte count and a UTF-8 byte block,
 * keeps the decoded text in a field, and hands it to the AssetManager setter on a thread-pool
 * task. The setter logs the text and calls OnAssetManagerChanged, which raises AssetManagerChanged
 * and then checks whether the LAM provider is active.
 */
using FAST.UI.Communication.CallBacks.Contracts;
using FAST.UI.Logging.Contracts;
using FAST.UI.Service.Provider.Contracts;
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;

namespace FAST.UI.Communication.CallBacks
{

    public class CallBackLAMService : ICallBackLAMService
    {
        /* ***************** LAM ChangedCallBack ***************** */
        public class AssetManagerChangedEventArgs : EventArgs
        {
            public string XmlAssetManager { get; set; }
        }

        private string assetManager;

        private readonly ILogger _logger;
        public readonly ILAMServiceProvider _lamServiceProvider;

        public event EventHandler AssetManagerChanged;

        public CallBackLAMService(ILogger logger, ILAMServiceProvider lamServiceProvider)
        {
            _logger = logger;
            _lamServiceProvider = lamServiceProvider;
        }

        /// <summary>
        /// pLength must point at one 32-bit int giving the byte count of the buffer at pData; for
        /// 12, twelve bytes are copied and decoded. A zero count yields an empty string and -1, and
        /// a negative count makes the array allocation throw.
        /// </summary>
        public int CallBackAssetManagerFunction(IntPtr pLength, IntPtr pData)
        {
            int[] length = new int[1];
            Marshal.Copy(pLength, length, 0, length.Length);
            byte[] data = new byte[length[0]];
            Marshal.Copy(pData, data, 0, data.Length);
            assetManager = Encoding.UTF8.GetString(data);
            if (!string.IsNullOrEmpty(assetManager))
            {

                // The lambda reads the field when it runs, and the method returns 1 before the
                // setter, its logging or any handler has run; the getter already returns the new
                // text at that point.
                Task.Run(() => AssetManager = assetManager);
                return 1;
            }
            else
            {
                return -1;
            }
        }

        public string AssetManager
        {
            get { return assetManager; }
            set
            {
                assetManager = value;
                _logger.Log(" CallBackAssetManagerFunction xml: ----------------------begin------------------------------ ", LogType.DEBUG);
                _logger.Log(" CallBackAssetManagerFunction xml:\n\n " + assetManager + " \n");
                _logger.Log(" CallBackAssetManagerFunction xml: ----------------------end------------------------------ ", LogType.DEBUG);
                AssetManagerChangedEventArgs arg = new AssetManagerChangedEventArgs
                {
                    XmlAssetManager = assetManager
                };
                _logger.Log(" Property AssetManager Changed ", LogType.DEBUG);
                OnAssetManagerChanged(arg);
            }
        }

        protected virtual void OnAssetManagerChanged(AssetManagerChangedEventArgs arg)
        {
            _logger.Log(" OnAssetManagerChanged ", LogType.DEBUG);

            if (AssetManagerChanged != null)
            {
                // Handlers get EventArgs.Empty, not arg, so they must read AssetManager for the
                // text.
                AssetManagerChanged(this, EventArgs.Empty);

            }
            _logger.Log(" OnAssetManagerChanged LAMChangedAsyncFunction", LogType.DEBUG);
            if (_lamServiceProvider.LAMServiceActive)
            {

            }

        }
    }
}
