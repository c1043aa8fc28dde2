using System;

namespace FAST.UI.Communication.CallBacks.Contracts
{
    /// <summary>
    /// Receives the alarm and logging XML of the native LEM. The callbacks get a pointer to the
    /// byte length and a pointer to the UTF-8 data.
    /// </summary>
    public interface ICallBackLEMService
    {
        string AlarmHandling { get; set; }
        string LoggingHandling { get; set; }

        event EventHandler AlarmHandlingChanged;
        event EventHandler LoggingHandlingChanged;

        int CallBackAlarmHandlingFunction(IntPtr pLength, IntPtr pData);
        int CallBackLoggingHandlingFunction(IntPtr pLength, IntPtr pData);
    }
}
