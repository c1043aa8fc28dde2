/*
 * Event data carrying the current LEM alarms after they change.
 */
using FAST.UI.LEM.Contracts;

namespace FAST.UI.Service.Provider.Contracts
{
    public class LEMCurrentAlarmsChangedEventArgs : System.EventArgs
    {
        public ILEM LEMCurrentAlarms { get; set; }
    }
}
