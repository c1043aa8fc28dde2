/*
 * Receives function-view XML from native code and forwards it. CallBackFunctionViewFunction
 * decodes a length-prefixed UTF-8 block into a local, returns -1 if it is empty, and otherwise
 * appends a FunctionView setter call to a continuation chain and returns 1. The chain runs setters
 * one after another in callback order, off the native thread. Each setter stores and logs the
 * text, then OnFunctionViewChanged raises FunctionViewChanged and hands the XML to the LMH
 * provider when it is active.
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
    public class CallBackLMHService : ICallBackLMHService
    {
        /* ***************** LMH ChangedCallBack ***************** */
        public class FunctionViewChangedEventArgs : EventArgs
        {
            public string XmlFunctionView { get; set; }
        }

        private string functionView;
        /// <summary>
        /// Tail of the continuation chain; it starts completed so the first setter runs without
        /// waiting, and it is swapped under lock(this) so concurrent callbacks each extend the
        /// latest tail.
        /// </summary>
        private Task functionViewHandled = Task.CompletedTask;

        private readonly ILogger _logger;
        public readonly ILMHServiceProvider _lmhServiceProvider;

        public event EventHandler FunctionViewChanged;

        public CallBackLMHService(ILogger logger, ILMHServiceProvider lmhServiceProvider)
        {
            _logger = logger;
            _lmhServiceProvider = lmhServiceProvider;
        }

        public int CallBackFunctionViewFunction(IntPtr pLength, IntPtr pData)
        {
            int[] length = new int[1];
            Marshal.Copy(pLength, length, 0, length.Length);
            byte[] data = new byte[length[0]];
            Marshal.Copy(pData, data, 0, data.Length);
            var xml = Encoding.UTF8.GetString(data);
            // Default ContinueWith options run the next setter even when the one before threw, so
            // a failing handler does not block later views. The functionView field changes only
            // when the queued setter runs.
            if (!string.IsNullOrEmpty(xml))
            {
                // Handled off the callback thread, each after the one before, in the order the frame
                // calls back.
                lock (this) functionViewHandled = functionViewHandled.ContinueWith(_ => FunctionView = xml);
                return 1;
            }
            else
            {
                return -1;
            }
        }

        public string FunctionView
        {
            get { return functionView; }
            set
            {
                functionView = value;
                _logger.Log(" CallBackFunctionViewFunction xml: ----------------------begin------------------------------ ", LogType.DEBUG);
                _logger.Log(" CallBackFunctionViewFunction xml:\n\n " + functionView + " \n");
                _logger.Log(" CallBackFunctionViewFunction xml: ----------------------end------------------------------ ", LogType.DEBUG);
                FunctionViewChangedEventArgs arg = new FunctionViewChangedEventArgs
                {
                    XmlFunctionView = functionView
                };
                _logger.Log(" Property FunctionView Changed ", LogType.DEBUG);
                OnFunctionViewChanged(arg);
            }
        }

        protected virtual void OnFunctionViewChanged(FunctionViewChangedEventArgs arg)
        {
            _logger.Log(" OnFunctionViewChanged ", LogType.DEBUG);

            if (FunctionViewChanged != null)
            {
                // Handlers get EventArgs.Empty and must read FunctionView; only the provider gets
                // arg's XML.
                FunctionViewChanged(this, EventArgs.Empty);

            }
            _logger.Log(" OnFunctionViewChanged LMHChangedAsyncFunction", LogType.DEBUG);
            if (_lmhServiceProvider.LMHServiceActive)
            {
                _lmhServiceProvider.LMHChangedFunction(arg.XmlFunctionView);
            }
        }
    }
}
