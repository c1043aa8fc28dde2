/*
 * Event data carrying value changes; the sequence is kept as passed, so a lazy query re-runs on
 * each enumeration.
 */
using System.Collections.Generic;

namespace RaldeRen.ServerManager.Controlling
{
    public class ValuesChangedEventArgs : EventArgs
    {
        internal ValuesChangedEventArgs(IEnumerable<ValueChange> changes)
        {
            Values = changes;
        }

        public IEnumerable<ValueChange> Values { get; }
    }
}
