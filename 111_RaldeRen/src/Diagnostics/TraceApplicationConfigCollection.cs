/*
 * KeyedCollection of trace handlers indexed by their configuration's ApplicationId, so ids are
 * unique.
 */
using System.Collections.ObjectModel;

namespace RaldeRen.Diagnostics
{
    public class TraceApplicationConfigCollection : KeyedCollection<string, TraceConfigCallbackHandler>
    {
        protected override string GetKeyForItem(TraceConfigCallbackHandler item)
        {
            return item.Configuration.ApplicationId;
        }
    }
}
