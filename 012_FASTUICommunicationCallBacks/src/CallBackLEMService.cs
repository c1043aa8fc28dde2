/*
 * Takes alarm and logging XML from native code through two pointer callbacks and passes each text
 * on to managed code. Each callback decodes a length-prefixed UTF-8 block, returns 1 for non-empty
 * text and -1 for empty text, and leaves the work to a property setter running off the calling
 * thread. Alarm texts go through a chain of continuations so their setters run one at a time in
 * arrival order, while logging texts go to separate Task.Run calls. Each setter logs the text and
 * calls its On...Changed method, which raises the matching event, and for alarms also forwards the
 * XML to the LEM provider when that provider reports itself active.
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
    /// <summary>
    /// Receives alarm and logging XML from the native engine; each call reads its length and data
    /// into buffers of its own.
    /// </summary>
    public class CallBackLEMService : ICallBackLEMService
    {
        /* ***************** LEMChangedCallBack ***************** */
        public class AlarmHandlingChangedEventArgs : EventArgs
        {
            public string XmlAlarmHandling { get; set; }
        }

        public class LoggingHandlingChangedEventArgs : EventArgs
        {
            public string XmlLoggingHandling { get; set; }
        }

        private string alarmHandling;
        /// <summary>
        /// Tail of the alarm continuation chain; it starts as a completed task so the first
        /// callback's setter is queued at once, and it is replaced under lock(this) so two
        /// callbacks cannot both extend the same tail.
        /// </summary>
        private Task alarmHandlingHandled = Task.CompletedTask;
        private string loggingHandling;

        private readonly ILogger _logger;
        public readonly ILEMServiceProvider _lemServiceProvider;

        public event EventHandler AlarmHandlingChanged;
        public event EventHandler LoggingHandlingChanged;

        public CallBackLEMService(ILogger logger, ILEMServiceProvider lemServiceProvider)
        {
            _logger = logger;
            _lemServiceProvider = lemServiceProvider;
        }


        /// <summary>
        /// pLength points at one int with the byte count at pData, e.g. 30 copies thirty bytes. The
        /// text goes to a local rather than the field, so alarmHandling only changes when the
        /// queued setter runs.
        /// </summary>
        public int CallBackAlarmHandlingFunction(IntPtr pLength, IntPtr pData)
        {
            int[] length = new int[1];
            Marshal.Copy(pLength, length, 0, length.Length);
            byte[] data = new byte[length[0]];
            Marshal.Copy(pData, data, 0, data.Length);
            var xml = Encoding.UTF8.GetString(data);
            // ContinueWith with default options runs the next setter after the previous one
            // finishes, whether it completed or threw, so one failing handler does not stop later
            // alarms.
            if (!string.IsNullOrEmpty(xml))
            {
                // The setter runs off the callback thread, each after the one before, in the order the
                // frame calls back, so event handlers and the provider call must not assume the native
                // caller's thread.
                lock (this) alarmHandlingHandled = alarmHandlingHandled.ContinueWith(_ => AlarmHandling = xml);
                return 1;
            }
            else
            {
                return -1;
            }
        }

        public string AlarmHandling
        {
            get { return alarmHandling; }
            set
            {
                alarmHandling = value;

                _logger.Log(" CallBackAlarmHandlingFunction xml: ----------------------begin------------------------------ ", LogType.DEBUG);
                _logger.Log(" CallBackAlarmHandlingFunction xml:\n\n " + alarmHandling + " \n");
                _logger.Log(" CallBackAlarmHandlingFunction xml: ----------------------end------------------------------ ", LogType.DEBUG);
                AlarmHandlingChangedEventArgs arg = new AlarmHandlingChangedEventArgs
                {
                    XmlAlarmHandling = alarmHandling
                };
                _logger.Log(" Property AlarmHandling Changed ", LogType.DEBUG);
                OnAlarmHandlingChanged(arg);
            }
        }

        protected virtual void OnAlarmHandlingChanged(AlarmHandlingChangedEventArgs arg)
        {
            _logger.Log(" OnAlarmHandlingChanged ", LogType.DEBUG);

            // Handlers get EventArgs.Empty; the XML is in AlarmHandling or in arg, which only the
            // provider call receives.
            AlarmHandlingChanged?.Invoke(this, EventArgs.Empty);
            // The setter always passes a non-null arg; the check matters for overrides or other
            // callers of this method.
            if (arg != null)
            {
                _logger.Log(" OnAlarmHandlingChanged LEMChangedAsyncFunction", LogType.DEBUG);
                if (_lemServiceProvider.LEMServiceActive)
                {
                    _lemServiceProvider?.LEMCurrentAlarmsChangedFunction(arg.XmlAlarmHandling);
                }
            }

        }


        public string LoggingHandling
        {
            get { return loggingHandling; }
            set
            {
                loggingHandling = value;
                _logger.Log(" CallBackLoggingHandlingFunction xml: ----------------------begin------------------------------ ", LogType.DEBUG);
                _logger.Log(" CallBackLoggingHandlingFunction xml: " + loggingHandling);
                _logger.Log(" CallBackLoggingHandlingFunction xml: ----------------------end------------------------------ ", LogType.DEBUG);
                LoggingHandlingChangedEventArgs arg = new LoggingHandlingChangedEventArgs
                {
                    XmlLoggingHandling = loggingHandling
                };
                _logger.Log(" Property AlarmHandling Changed ", LogType.DEBUG);
                OnLoggingHandlingChanged(arg);
            }
        }

        protected virtual void OnLoggingHandlingChanged(LoggingHandlingChangedEventArgs arg)
        {
            _logger.Log(" OnLoggingHandlingChanged ", LogType.DEBUG);

            // LoggingHandlingChanged is raised, but unlike the alarm path no provider call
            // follows.
            LoggingHandlingChanged?.Invoke(this, EventArgs.Empty);
            if (arg != null)
            {
                _logger.Log(" OnLoggingHandlingChanged LEMChangedAsyncFunction", LogType.DEBUG);
            }
        }


        public int CallBackLoggingHandlingFunction(IntPtr pLength, IntPtr pData)
        {
            int[] length = new int[1];
            Marshal.Copy(pLength, length, 0, length.Length);
            byte[] data = new byte[length[0]];
            Marshal.Copy(pData, data, 0, data.Length);
            // Here the decoded text is written to the field right away, and the thread-pool lambda
            // reads that field when it runs; separate calls start separate tasks with no ordering
            // between them.
            loggingHandling = Encoding.UTF8.GetString(data);
            if (!string.IsNullOrEmpty(loggingHandling))
            {
                Task.Run(() => LoggingHandling = loggingHandling);
                return 1;
            }
            else
            {
                return -1;
            }
        }
    }
}
