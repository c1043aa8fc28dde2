/*
 * Carries a single DiagEventTypes value as event data; because the constructor and EventType are
 * internal, only this assembly can create it or read the value.
 */
using System;
using RaldeRen.Driver.Internal;
using RaldeRen.Driver.Diagnostic;


namespace RaldeRen.Driver.Diagnostic
{
    public class DataChangedEventArgs : EventArgs
    {
        #region constructor

        internal DataChangedEventArgs(RaldeRen.Driver.Internal.DiagEventTypes value)
        {
            EventType = value;
        }

        #endregion constructor

        #region internal

        internal DiagEventTypes EventType { get; private set; }

        #endregion internal
    }
}
