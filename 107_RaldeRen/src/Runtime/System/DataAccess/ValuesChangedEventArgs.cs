using System;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.System.DataAccess
{
    /// <summary>
    /// EventArgs for data changed event.
    /// </summary>
    public class ValuesChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Holds several value changes delivered together in one event.
        /// </summary>
        public VariableValueChange[] ValueChanges { get; set; }
    }
}
