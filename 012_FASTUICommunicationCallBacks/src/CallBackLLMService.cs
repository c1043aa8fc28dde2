/*
 * Receives license-manager XML from native code and forwards it. CallBackLicenseManagerFunction
 * decodes a length-prefixed UTF-8 block into the licenseManager field and, for non-empty text,
 * starts the LicenseManager setter on a thread-pool task and returns 1 at once; empty text returns
 * -1. The setter logs the text and calls OnLicenseManagerChanged, which raises
 * LicenseManagerChanged and passes the XML to the LLM provider when that provider is active.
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
    public class CallBackLLMService : ICallBackLLMService
    {
        /* ***************** LLM ChangedCallBack ***************** */
        public class LicenseManagerChangedEventArgs : EventArgs
        {
            public string XmlLicenseManager { get; set; }
        }

        private string licenseManager;

        private readonly ILogger _logger;
        public readonly ILLMServiceProvider _llmServiceProvider;

        public event EventHandler LicenseManagerChanged;

        public CallBackLLMService(ILogger logger, ILLMServiceProvider llmServiceProvider)
        {
            _logger = logger;
            _llmServiceProvider = llmServiceProvider;
        }

        /// <summary>
        /// pLength points at one int giving the number of bytes read from pData, e.g. 40 gives a
        /// 40-byte copy. A zero count yields empty text and -1, and a negative count makes the
        /// allocation throw.
        /// </summary>
        public int CallBackLicenseManagerFunction(IntPtr pLength, IntPtr pData)
        {
            int[] length = new int[1];
            Marshal.Copy(pLength, length, 0, length.Length);
            byte[] data = new byte[length[0]];
            Marshal.Copy(pData, data, 0, data.Length);
            licenseManager = Encoding.UTF8.GetString(data);
            if (!string.IsNullOrEmpty(licenseManager))
            {
                // The field is already set here, so the getter returns the new text before
                // handlers run; each call starts its own task with no ordering between them.
                Task.Run(() => LicenseManager = licenseManager);
                return 1;
            }
            else
            {
                return -1;

            }
        }

        public string LicenseManager
        {
            get { return licenseManager; }
            set
            {
                licenseManager = value;
                _logger.Log(" CallBackLicenseManagerFunction xml: ----------------------begin------------------------------ ", LogType.DEBUG);
                _logger.Log(" CallBackLicenseManagerFunction xml:\n\n " + licenseManager + " \n");
                _logger.Log(" CallBackLicenseManagerFunction xml: ----------------------end------------------------------ ", LogType.DEBUG);
                LicenseManagerChangedEventArgs arg = new LicenseManagerChangedEventArgs
                {
                    XmlLicenseManager = licenseManager
                };
                _logger.Log(" Property LicenseManager Changed ", LogType.DEBUG);
                OnLicenseManagerChanged(arg);
            }
        }

        protected virtual void OnLicenseManagerChanged(LicenseManagerChangedEventArgs arg)
        {
            _logger.Log(" OnLicenseManagerChanged ", LogType.DEBUG);

            if (LicenseManagerChanged != null)
            {
                // Listeners get EventArgs.Empty and read LicenseManager for the text; only the
                // provider receives arg's XML.
                LicenseManagerChanged(this, EventArgs.Empty);

            }
            _logger.Log(" OnLicenseManagerChanged LLMChangedAsyncFunction", LogType.DEBUG);
            if (_llmServiceProvider.LLMServiceActive)
            {
                _llmServiceProvider.LLMChangedFunction(arg.XmlLicenseManager);
            }
        }
    }
}
